// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// One column of a result set, as COLMETADATA describes it.
    /// </summary>
    public class ResultColumn
    {
        #region Members
        private string name;
        private SqlType type;
        private bool allowDBNull = true;
        private bool isIdentity;
        private bool isUpdatable;
        private string tableName;
        #endregion

        #region Properties
        public string Name { get { return name; } set { name = value; } }
        public SqlType Type { get { return type; } set { type = value; } }
        public bool AllowDBNull { get { return allowDBNull; } set { allowDBNull = value; } }
        public bool IsIdentity { get { return isIdentity; } set { isIdentity = value; } }
        /// <summary>True for a table's column that can be written; false for a computed value.</summary>
        public bool IsUpdatable { get { return isUpdatable; } set { isUpdatable = value; } }
        public string TableName { get { return tableName; } set { tableName = value; } }
        #endregion
    }
}
