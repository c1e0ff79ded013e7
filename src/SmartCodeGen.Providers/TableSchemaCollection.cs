/*
 * Stores TableSchema objects and finds them by reference, by name, or by owner and name.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Strongly typed collection of TableSchema objects.
	/// </summary>
	[Serializable()]
	public class TableSchemaCollection : BaseCollection {
		public TableSchemaCollection(): base () {}
		public TableSchemaCollection(SerializationInfo info, StreamingContext context) : base( info, context) {}

		public void Add(TableSchema obj) {
			this.Add(0, obj);
		}

		public new TableSchema this[int index] {
			get { 
				Object obj = Get(index);
				if(obj==null) return null;
				return (obj as TableSchema);
			}
			set { Set(index, value); }
		}

		/// <summary>
		/// Compares names with ==, so the match is exact and case-sensitive, unlike
		/// IndexOf(string), which ignores case. Returns the first match or null.
		/// </summary>
		public TableSchema this[string name] {
			get {
				foreach(TableSchema table in this) {
					if(table.Name == name) return table; 
				}
				return null;
			}
		}
		public TableSchema this[string owner, string name] {
			get {
				int index = IndexOf(owner, name);
				if (index >= 0) return this[index];
				else return null;
			}
		}

		public virtual bool Contains(TableSchema value) { return IndexOf(value) >= 0; }		
		/// <summary>
		/// Searches a copy of the list made by ToArray, matching with Equals, and returns -1 when
		/// the table is absent.
		/// </summary>
		public virtual int IndexOf(TableSchema value) {
			return System.Array.IndexOf(Table.ToArray(), value, 0, Count);
		}

		/// <summary>
		/// Owner and name must both match, ignoring case. For example, owner "DBO" and name
		/// "orders" find dbo.Orders, and the first such table wins.
		/// </summary>
		public int IndexOf(string owner, string name) {
			for (int i = 0; i < Count; i ++)
				if (String.Compare(this[i].Owner, owner, true) == 0
					&& String.Compare(this[i].Name, name, true) == 0) {
					return i;
				}
			return -1;
		}

		public int IndexOf(string name) {
			for(int index=0; index < this.Count; index++)
				if(String.Compare(this[index].Name, name, true) == 0)
				{
					return index;
				}
			return -1;
		}

	}//end class
}
