using System;

namespace SmartCodeGen.Providers {
	[Serializable()]
	public class TableSchema : TabularBase {
		private string owner;
		private DateTime dateCreated;
		private ColumnSchemaCollection columns;

		/// <summary>
		/// The database's connection string and provider are copied here, so DBSchema reaches the
		/// same provider for the table.
		/// </summary>
		public TableSchema(DatabaseSchema database, string name, string owner, DateTime dateCreated) {
			this.connectionString = database.ConnectionString;
			this.databaseSchemaProvider = database.DatabaseSchemaProvider;
			this.database = database;
			this.name = name;
			this.owner = owner;
			this.dateCreated = dateCreated;
		}

		public string Owner {
			get { return owner; }
		}

		public DateTime DateCreated {
			get { return dateCreated; }
		}

		/// <summary>
		/// Read from the provider on first use and kept.
		/// </summary>
		public ColumnSchemaCollection Columns {
			get {
				if (columns == null) columns = DBSchema.GetTableColumns(this);
				return columns;
			}
		}
	}
}
