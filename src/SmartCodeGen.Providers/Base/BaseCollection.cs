/*
 * Wraps an ArrayList to give typed schema collections one shared IList implementation, binary
 * serialization, and lookup by the ID of BaseObject elements. Every member reaches the list
 * through the Table property, which creates it on first use. Derived collections add typed Add
 * methods and indexers that call the protected Add, Get and Set helpers. Serialization stores only
 * the list under the name "_table", and the deserialization constructor reads it back.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace SmartCodeGen.Providers.Base
{
	/// <summary>
	/// Base class for the strongly typed schema collections.
	/// </summary>
	[Serializable()]
	public abstract class BaseCollection : System.IDisposable, System.Collections.IList, System.Runtime.Serialization.ISerializable {
		#region Data members
		public int VirtualCount;
		protected ArrayList _table;
		#endregion

		#region Constructor
		public BaseCollection() : base() { }

		public BaseCollection(SerializationInfo info, StreamingContext context) : base() {
			this._table = (ArrayList)info.GetValue("_table",typeof(ArrayList));
		}
		#endregion

		#region Serialization
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("_table",this._table);
		}
		#endregion

		#region Functions
		/// <summary>
		/// Creates an empty list on first read, so a collection made by the default constructor, or
		/// one used after Dispose, works without setup.
		/// </summary>
		protected ArrayList Table {
			get {
				if(_table == null) _table = new ArrayList();
				return _table;
			}
			set { _table = value; }
		}

		public int Count {
			get { return Table.Count; }
		}

		public void AddRange(BaseCollection list) {
			Table.AddRange(list);
		}

		protected void Add(Object key, Object value) {
				Table.Add(value);
		}

		protected Object Get(int index) {
			return Table[index];
		}

		protected void Set(int index, Object obj) {
			Table[index] = obj;
		}

		/// <summary>
		/// Scans in order, casting each element to BaseObject, and returns the first one whose ID
		/// matches, or null if none does.
		/// </summary>
		protected Object GetByKey(int ID) {
			foreach(BaseObject obj in Table){
				if(obj.ID == ID) return obj;
			}
			return null;
		}

		/// <summary>
		/// Returns the element after the first match. For example, with IDs 5, 7 and 9, asking for
		/// 7 gives the element with ID 9, while asking for 9 or for a missing ID gives null.
		/// </summary>
		protected Object GetNextByKey(int ID) {
			for(int i=0;i<Table.Count;i++) {
				BaseObject obj = Table[i] as BaseObject;
				if(obj.ID == ID) {
					if(i+1 < Table.Count) return Table[i+1] as BaseObject; 
					return null;
				}
			}
			return null;
		}

		protected Object GetPreviousByKey(int ID) {
			for(int i=0;i<Table.Count;i++) {
				BaseObject obj = Table[i] as BaseObject;
				if(obj.ID == ID) {
					if(i-1 >= 0) return Table[i-1] as BaseObject; 
					return null;
				}
			}
			return null;
		}

		public virtual bool Contains(int ID) {
			foreach(BaseObject obj in Table){
				if(obj.ID == ID) return true;
			}
			return false;
		}

		public virtual void Clear() {
			Table.Clear();
		}

		/// <summary>
		/// Empties the list and drops it; any later access through Table starts a fresh empty one.
		/// </summary>
		public virtual void Dispose() {
			Clear();
			Table = null;
		}

		public virtual IEnumerator GetEnumerator() {
			return Table.GetEnumerator();
		}

		public void CopyTo(Array array, int index) {
			Table.CopyTo(array,index);
		}

		public bool IsSynchronized {
			get { return Table.IsSynchronized; }
		}

		public Object SyncRoot {
			get { return Table.SyncRoot; }
		}

		public int Add(Object value) {
			return Table.Add(value);
		}

		public bool Contains(Object value) {
			return Table.Contains(value);
		}

		public int IndexOf(Object value) {
			return Table.IndexOf(value);
		}

		public void Insert(int index, Object value) {
			Table.Insert(index,value);
		}

		public void Remove(Object value) {
			Table.Remove(value);
		}

		public void RemoveAt(int index) {
			Table.RemoveAt(index);
		}

		public bool IsFixedSize {
			get { return Table.IsFixedSize; }
		}

		public bool IsReadOnly {
			get { return Table.IsReadOnly; }
		}

		public virtual Object this[int index] {
			get { return  Table[index]; }
			set { Table[index] = value; }
		}

		public void Sort() {
			Table.Sort();
		}
		#endregion
	}
}
