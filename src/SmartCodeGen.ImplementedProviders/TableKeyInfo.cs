/*
 * Records one column's part in a named key constraint (the constraint, the column, its ordinal
 * position and the owning table), with every value settable after construction.
 */
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.ImplementedProviders
{
    internal class TableKeyInfo : BaseObject
    {
        private string constraintName;
        private string columnName;
        /// <summary>
        /// Position of the column within the constraint, kept exactly as the caller gives it, with
        /// no range or order check.
        /// </summary>
        private int ordinalPosition;
        private string tableName;

        /// <summary>
        /// Arguments are stored unchanged, with no null or range checks.
        /// </summary>
        public TableKeyInfo(string constraintName, string columnName, int ordinalPosition, string tableName)
        {
            this.constraintName = constraintName;
            this.columnName = columnName;
            this.ordinalPosition = ordinalPosition;
            this.tableName = tableName;
        }

        public string ConstraintName
        {
            get { return constraintName; }
            set { constraintName = value; }
        }

        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        public int OrdinalPosition
        {
            get { return ordinalPosition; }
            set { ordinalPosition = value; }
        }

        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }
    }
}
