/*
 * Typed wrapper over BaseCollection for ViewSchema items.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Strongly typed collection of ViewSchema objects.
	/// </summary>
	[Serializable()]
	public class ViewSchemaCollection : BaseCollection {
		public ViewSchemaCollection(): base () {}
		public ViewSchemaCollection(SerializationInfo info, StreamingContext context) : base( info, context) {}

		public void Add(ViewSchema obj) {
			this.Add(0, obj);
		}

		/// <summary>
		/// Only code that sees the collection as ViewSchemaCollection gets this typed indexer;
		/// through BaseCollection the base one is used.
		/// </summary>
		public new ViewSchema this[int index] {
			get { 
				Object obj = Get(index);
				if(obj==null) return null;
				return (obj as ViewSchema);
			}
			set { Set(index, value); }
		}
	}
}
