/*
 * Typed collection of ExtendedProperty objects that adds lookup by name on top of BaseCollection.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	[Serializable()]
	public class ExtendedPropertyCollection : BaseCollection {
		public ExtendedPropertyCollection()
			: base() { }
        
		public ExtendedPropertyCollection(SerializationInfo info, StreamingContext context) : base(info, context) {}

		/// <summary>
		/// Add this property to the collection.
		/// </summary>
		/// <param name="obj">The property to add to the collection.</param>
		public void Add(ExtendedProperty obj) {
			Add(0,obj);
		}

		public new ExtendedProperty this[int index] {
			get {
				Object obj = this.Get(index);
				if (obj == null) return null;
				return (obj as ExtendedProperty);
			}
			set { this.Set(index, value); }
		}

		/// <summary>
		/// Returns the first property whose name matches, ignoring case, or null when none does.
		/// </summary>
		public ExtendedProperty this[string name] {
			get {
				int index = this.IndexOf(name);
				if (index >= 0) return this[index];
				else return null;
			}
		}

		/// <summary>
		/// Ignores case, so "ms_description" finds "MS_Description". Returns -1 when the name is
		/// absent or the collection is empty.
		/// </summary>
		public int IndexOf(string name) {
			for(int index=0; index < this.Count; index++)
				if(String.Compare(this[index].Name, name, true) == 0)
				{
					return index;
				}
			return -1;
		}
	}
}
