/*
 * Typed wrapper over BaseCollection for ViewColumnSchema items.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Strongly typed collection of ViewColumnSchema objects.
	/// </summary>
	[Serializable()]
	public class ViewColumnSchemaCollection : BaseCollection {
		public ViewColumnSchemaCollection(): base () {}
		public ViewColumnSchemaCollection(SerializationInfo info, StreamingContext context) : base( info, context) {}

		public void Add(ViewColumnSchema obj) {
			this.Add(0, obj);
		}

		/// <summary>
		/// Hides the base indexer with new; the as cast turns an entry of another type into null
		/// instead of an exception.
		/// </summary>
		public new ViewColumnSchema this[int index] {
			get { 
				Object obj = Get(index);
				if(obj==null) return null;
				return (obj as ViewColumnSchema);
			}
			set { Set(index, value); }
		}
	}
}
