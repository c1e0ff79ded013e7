/*
 * Describes one index of a table: its primary-key, unique and clustered flags and the table's own
 * column objects that it covers, in the order the names were given. Nothing can be changed after
 * construction.
 */
using System;

namespace SmartCodeGen.Providers {
	[Serializable()]
	public class IndexSchema : SchemaBase {
		private ColumnSchemaCollection memberColumns;
		private TableSchema table;
		private bool isPrimaryKey;
		private bool isUnique;
		private bool isClustered;

		/// <summary>
		/// The table's connection string, provider and database are copied here, so the index
		/// reports the same settings as its table.
		/// </summary>
		public IndexSchema(TableSchema table, string name, bool isPrimaryKey, bool isUnique, bool isClustered, string[] memberColumns) {
			this.connectionString = table.ConnectionString;
			this.databaseSchemaProvider = table.DatabaseSchemaProvider;
			this.database = table.Database;
			this.table = table;
			this.name = name;
			this.isPrimaryKey = isPrimaryKey;
			this.isUnique = isUnique;
			this.isClustered = isClustered;

			// Each name is looked up through Table, so the table field must already be set; a null
			// name array throws in the foreach.
			ColumnSchemaCollection cols = new ColumnSchemaCollection();
			foreach (String col in memberColumns) {
				cols.Add(Table.Columns[col]);
			}
			this.memberColumns = cols;
		}

		public ColumnSchemaCollection MemberColumns {
			get { return memberColumns; }
		}

		public TableSchema Table {
			get { return table; }
		}

		public bool IsPrimaryKey {
			get { return isPrimaryKey; }
		}

		public bool IsUnique {
			get { return isUnique; }
		}

		public bool IsClustered {
			get { return isClustered; }
		}
	}
}
