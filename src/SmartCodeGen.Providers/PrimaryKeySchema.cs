/*
 * Describes a table's primary key: its name and the columns it covers. Each column is looked up by
 * name in the owning table's Columns, in the order given.
 */
using System;

namespace SmartCodeGen.Providers {
	[Serializable()]
	public class PrimaryKeySchema : SchemaBase {
		private ColumnSchemaCollection memberColumns;		
		private TableSchema table;

		public PrimaryKeySchema(TableSchema table, String name, String[] memberColumns) {
			this.connectionString = table.ConnectionString;
			this.databaseSchemaProvider = table.DatabaseSchemaProvider;
			this.database = table.Database;
			// The table must be stored before the loop, because the column lookup reads it through
			// the Table property.
			this.table = table;
			this.name = name;

			ColumnSchemaCollection cols = new ColumnSchemaCollection();
			foreach (String col in memberColumns) {
				cols.Add(Table.Columns[col]);
			}
			this.memberColumns = cols;
		}

		public PrimaryKeySchema(TableSchema table, String name, String[] memberColumns, ExtendedPropertyCollection extendedProperties) : this (table, name, memberColumns) { 
			this.extendedProperties = extendedProperties;
		}


		public ColumnSchemaCollection MemberColumns {
			get { return memberColumns; }
		}

		public TableSchema Table {
			get { return table; }
		}

	}
}
