using System;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// A foreign key: its own columns on the foreign key table, and the columns of the primary key
	/// table that they refer to.
	/// </summary>
	[Serializable()]
	public class TableKeySchema : SchemaBase {
		private string[] foreignKeyMemberColumns;
		private string foreignKeyTable;
		private string[] primaryKeyMemberColumns;
		private string primaryKeyTable;

		public TableKeySchema(DatabaseSchema database, string name, string[] foreignKeyMemberColumns, string foreignKeyTable, string[] primaryKeyMemberColumns, string primaryKeyTable) {
			this.connectionString = database.ConnectionString;
			this.databaseSchemaProvider = database.DatabaseSchemaProvider;
			this.database = database;
			this.name = name;
			this.foreignKeyMemberColumns = foreignKeyMemberColumns;
			this.foreignKeyTable = foreignKeyTable;
			this.primaryKeyMemberColumns = primaryKeyMemberColumns;
			this.primaryKeyTable = primaryKeyTable;
		}

		public string[] ForeignKeyMemberColumns {
			get { return foreignKeyMemberColumns; }
		}

		public string ForeignKeyTable {
			get { return foreignKeyTable; }
		}

		public string[] PrimaryKeyMemberColumns {
			get { return primaryKeyMemberColumns; }
		}

		public string PrimaryKeyTable {
			get { return primaryKeyTable; }
		}
	}
}
