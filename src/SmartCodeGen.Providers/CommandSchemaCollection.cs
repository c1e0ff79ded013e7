/*
 * Typed wrapper over BaseCollection for CommandSchema items.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Strongly typed collection of CommandSchema objects.
	/// </summary>
	[Serializable()]
	public class CommandSchemaCollection : BaseCollection {
		public CommandSchemaCollection(): base () {}
		public CommandSchemaCollection(SerializationInfo info, StreamingContext context) : base( info, context) {}

		public void Add(CommandSchema obj) {
			this.Add(0, obj);
		}

		/// <summary>
		/// Reads go through Get and cast with as, so an entry of another type comes back as null
		/// rather than throwing; writes accept only a CommandSchema at compile time.
		/// </summary>
		public new CommandSchema this[int index] {
			get { 
				Object obj = Get(index);
				if(obj==null) return null;
				return (obj as CommandSchema);
			}
			set { Set(index, value); }
		}
	}
}
