// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using Mono.Data.Sqlite;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// SCHEMA_ID(name) for SQLite, from the catalog.
    /// </summary>
    [SqliteFunction(Name = "SCHEMA_ID", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class SchemaIdFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return Catalog.Current.SchemaId(args[0] as string);
        }
    }
}
