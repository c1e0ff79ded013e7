// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// One declared parameter of a stored procedure.
    /// </summary>
    public class ProcedureParameter
    {
        #region Members
        private string name;
        private SqlType type;
        private bool isOutput;
        private object defaultValue;
        #endregion

        #region Properties
        public string Name { get { return name; } set { name = value; } }
        public SqlType Type { get { return type; } set { type = value; } }
        public bool IsOutput { get { return isOutput; } set { isOutput = value; } }
        /// <summary>The value when a call leaves the parameter out; null where none is declared.</summary>
        public object DefaultValue { get { return defaultValue; } set { defaultValue = value; } }
        #endregion
    }
}
