/*
 * Typed wrapper over BaseCollection for IndexSchema items.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Strongly typed collection of IndexSchema objects.
	/// </summary>
	[Serializable()]
	public class IndexSchemaCollection : BaseCollection {
		public IndexSchemaCollection(): base () {}
		public IndexSchemaCollection(SerializationInfo info, StreamingContext context) : base( info, context) {}

		public void Add(IndexSchema obj) {
			// The 0 and the item go unchanged to BaseCollection's two-argument Add, which decides
			// what the 0 means.
			this.Add(0, obj);
		}

		public new IndexSchema this[int index] {
			get { 
				Object obj = Get(index);
				if(obj==null) return null;
				return (obj as IndexSchema);
			}
			set { Set(index, value); }
		}
	}
}
