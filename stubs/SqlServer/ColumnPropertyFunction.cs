// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System;
using Mono.Data.Sqlite;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// COLUMNPROPERTY(id, column, property) for SQLite, from the catalog.
    /// </summary>
    [SqliteFunction(Name = "COLUMNPROPERTY", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class ColumnPropertyFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return DBNull.Value;
            return Catalog.Current.ColumnProperty(args[0], args[1] as string, args[2] as string);
        }
    }
}
