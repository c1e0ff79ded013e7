/*
 * Wraps BaseCollection for CommandResultColumnSchema. Add hands the item on with 0 as the first
 * argument of the base Add, and the indexer casts with as, so an entry of another type reads as
 * null.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Strongly typed collection of CommandResultColumnSchema objects.
	/// </summary>
	[Serializable()]
	public class CommandResultColumnSchemaCollection : BaseCollection {
		public CommandResultColumnSchemaCollection(): base () {}
		public CommandResultColumnSchemaCollection(SerializationInfo info, StreamingContext context) : base( info, context) {}

		public void Add(CommandResultColumnSchema obj) {
			this.Add(0, obj);
		}

		public new CommandResultColumnSchema this[int index] {
			get { 
				Object obj = Get(index);
				if(obj==null) return null;
				return (obj as CommandResultColumnSchema);
			}
			set { Set(index, value); }
		}
	}
}
