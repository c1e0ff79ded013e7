/*
 * Typed wrapper over BaseCollection for TableKeySchema items, whose indexer returns null for an
 * empty slot or an entry of another type.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Strongly typed collection of TableKeySchema objects.
	/// </summary>
	[Serializable()]
	public class TableKeySchemaCollection : BaseCollection {
		public TableKeySchemaCollection(): base () {}
		/// <summary>
		/// Lets the runtime deserialize the collection through the base's serialization
		/// constructor.
		/// </summary>
		public TableKeySchemaCollection(SerializationInfo info, StreamingContext context) : base( info, context) {}

		public void Add(TableKeySchema obj) {
			this.Add(0, obj);
		}

		public new TableKeySchema this[int index] {
			get { 
				Object obj = Get(index);
				if(obj==null) return null;
				return (obj as TableKeySchema);
			}
			set { Set(index, value); }
		}
	}
}
