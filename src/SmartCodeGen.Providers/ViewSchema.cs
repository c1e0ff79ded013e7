using System;

namespace SmartCodeGen.Providers {
	[Serializable()]
	public class ViewSchema : TabularBase {
		private string owner;
		private DateTime dateCreated;

		/// <summary>
		/// The database's connection string and provider are copied here, so DBSchema reaches the
		/// same provider for the view.
		/// </summary>
		public ViewSchema(DatabaseSchema database, string name, string owner, DateTime dateCreated) {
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
	}
}
