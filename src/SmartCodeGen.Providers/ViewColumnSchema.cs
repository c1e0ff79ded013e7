/*
 * Describes one column of a view. Its type details go in the fields of DataObjectBase, and it
 * takes the connection string, provider and database from the view.
 */
using System;
using System.Data;

namespace SmartCodeGen.Providers {
	[Serializable()]
	public class ViewColumnSchema : DataObjectBase {
		private ViewSchema view;

		/// <summary>
		/// Leaves allowDBNull at its default of false; the overload that takes allowDBNull sets it.
		/// </summary>
		public ViewColumnSchema(ViewSchema view, string name, DbType dataType, string nativeType, int size, byte precision, int scale) {
			this.connectionString = view.ConnectionString;
			this.databaseSchemaProvider = view.DatabaseSchemaProvider;
			this.database = view.Database;
			this.view = view;
			this.name = name;
			this.dataType = dataType;
			this.nativeType = nativeType;
			this.size = size;
			this.precision = precision;
			this.scale = scale;
		}

		/// <summary>
		/// Assigns every field itself, then also sets allowDBNull.
		/// </summary>
		public ViewColumnSchema(ViewSchema view, string name, DbType dataType, string nativeType, int size, byte precision, int scale, bool allowDBNull) {
			this.connectionString = view.ConnectionString;
			this.databaseSchemaProvider = view.DatabaseSchemaProvider;
			this.database = view.Database;
			this.view = view;
			this.name = name;
			this.dataType = dataType;
			this.nativeType = nativeType;
			this.size = size;
			this.precision = precision;
			this.scale = scale;
			this.allowDBNull = allowDBNull;
		}

		/// <summary>
		/// Chains to the constructor without allowDBNull, then stores the supplied properties.
		/// ExtendedProperties then returns them without loading from DBSchema, unless null was
		/// passed.
		/// </summary>
		public ViewColumnSchema(ViewSchema view, string name, DbType dataType, string nativeType, int size, byte precision, int scale, ExtendedPropertyCollection extendedProperties)
			: this (view,  name,  dataType,  nativeType,  size,  precision,  scale) {
				this.extendedProperties = extendedProperties;
		}

		/// <summary>
		/// Same as the overload above, but also keeps the given allowDBNull through the chained
		/// constructor.
		/// </summary>
		public ViewColumnSchema(ViewSchema view, string name, DbType dataType, string nativeType, int size, byte precision, int scale, bool allowDBNull, ExtendedPropertyCollection extendedProperties)
			: this (view,  name,  dataType,  nativeType,  size,  precision,  scale,  allowDBNull) {
				this.extendedProperties = extendedProperties;
		}

		public ViewSchema View { 
			get { return view; }
		}
	}
}
