// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System.Collections.Generic;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// What one statement answers: columns and rows, or only a count of affected rows.
    /// </summary>
    public class ResultSet
    {
        #region Members
        private List<ResultColumn> columns = new List<ResultColumn>();
        private List<object[]> rows = new List<object[]>();
        private int rowsAffected = -1;
        #endregion

        #region Properties
        public List<ResultColumn> Columns { get { return columns; } }
        public List<object[]> Rows { get { return rows; } }
        /// <summary>-1 where no count is given.</summary>
        public int RowsAffected { get { return rowsAffected; } set { rowsAffected = value; } }
        #endregion
    }
}
