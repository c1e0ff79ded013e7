/*
 * Typed wrapper over BaseCollection for CommandResultSchema items; the deserializing constructor
 * passes the SerializationInfo straight to the base.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Strongly typed collection of CommandResultSchema objects.
	/// </summary>
	[Serializable()]
	public class CommandResultSchemaCollection : BaseCollection {
		public CommandResultSchemaCollection(): base () {}
		public CommandResultSchemaCollection(SerializationInfo info, StreamingContext context) : base( info, context) {}

		public void Add(CommandResultSchema obj) {
			this.Add(0, obj);
		}

		/// <summary>
		/// new hides the base indexer, so a caller holding this collection as a BaseCollection gets
		/// the untyped one.
		/// </summary>
		public new CommandResultSchema this[int index] {
			get { 
				Object obj = Get(index);
				if(obj==null) return null;
				return (obj as CommandResultSchema);
			}
			set { Set(index, value); }
		}
	}
}
