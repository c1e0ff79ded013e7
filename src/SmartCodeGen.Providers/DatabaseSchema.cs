using System;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// The database behind a connection string, read through the named provider, or through the
	/// default provider when the name is empty.
	/// </summary>
	[Serializable()]
	public class DatabaseSchema : SchemaBase {

		public DatabaseSchema(string connectionString, string databaseSchemaProvider) {
			this.connectionString = connectionString;
			this.databaseSchemaProvider = databaseSchemaProvider ?? string.Empty;
		}

		/// <summary>
		/// The catalog name, asked of the provider on first read.
		/// </summary>
		public override String Name {
			get {
				if (name.Length == 0) name = DBSchema.GetDatabaseName(this);
				return name;
			}
		}

		public override DatabaseSchema Database {
			get { return this; }
		}
	}
}
