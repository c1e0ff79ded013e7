using System;
using System.Data;

namespace SmartCodeGen.Providers {
	[Serializable()]
	public class ColumnSchema : DataObjectBase {
		private TableSchema table;

		/// <summary>
		/// The table's connection string, provider and database are copied here, as for the
		/// table's other members.
		/// </summary>
		public ColumnSchema(TableSchema table, string name, DbType dataType, string nativeType, int size, byte precision, int scale, bool allowDBNull) {
			this.connectionString = table.ConnectionString;
			this.databaseSchemaProvider = table.DatabaseSchemaProvider;
			this.database = table.Database;
			this.table = table;
			this.name = name;
			this.dataType = dataType;
			this.nativeType = nativeType;
			this.size = size;
			this.precision = precision;
			this.scale = scale;
			this.allowDBNull = allowDBNull;
		}

		public TableSchema Table {
			get { return table; }
		}
	}
}
