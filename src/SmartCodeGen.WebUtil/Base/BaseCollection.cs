/*
 * Abstract list that keeps its items in an ArrayList created on first use and forwards the IList
 * members to it. It also offers protected helpers that typed subclasses use, plus lookups by
 * BaseObject.ID. Subclasses add typed Add overloads and indexers on top of the protected Add, Get
 * and Set. Binary serialization stores and restores only the list, under the name "_table".
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SmartCodeGen.WebUtil.Base
{
	[Serializable]
	public abstract class BaseCollection :
		IDisposable,
		IList,
		ISerializable
	{
		/// <summary>
		/// Not read anywhere in this library, and independent of Count.
		/// </summary>
		public int VirtualCount = 0;

		protected ArrayList _table;

		public BaseCollection() : base()
		{
		}

		/// <summary>
		/// Serialization constructor: restores the list that GetObjectData wrote under the same
		/// "_table" name.
		/// </summary>
		public BaseCollection(
			SerializationInfo info,
			StreamingContext context)
		{
			_table = ( ArrayList )info.GetValue( "_table" , typeof( ArrayList ) );
		}

		public void GetObjectData(
			SerializationInfo info,
			StreamingContext context)
		{
			info.AddValue( "_table" , _table );
		}

		/// <summary>
		/// Every member reaches the list through this property, so a null list, after construction
		/// or after Dispose, is replaced by an empty one on first use.
		/// </summary>
		protected ArrayList Table
		{
			get
			{
				if ( _table == null ) _table = new ArrayList();
				return _table;
			}

			set
			{
				_table = value;
			}
		}

		public int Count
		{
			get
			{
				return Table.Count;
			}
		}

		public void AddRange( BaseCollection list  )
		{
			Table.AddRange( list );
		}

		/// <summary>
		/// The key is not stored and the value is appended, so typed Add overloads that pass 0
		/// simply add to the end.
		/// </summary>
		protected void Add( object key , object value )
		{
			Table.Add( value );
		}

		protected object Get( int index )
		{
			return Table[ index ];
		}

		protected void Set( int index , object obj )
		{
			Table[ index ] = obj;
		}

		/// <summary>
		/// Linear search that returns the first item with a matching ID, or null if none matches;
		/// each item must be a BaseObject, because foreach casts it.
		/// </summary>
		protected object GetByKey( int ID )
		{
			foreach( BaseObject o in Table )
			{
				if ( o.ID == ID ) return o;
			}
			return null;
		}

		/// <summary>
		/// Returns the item after the first one whose ID matches; e.g. with IDs 5, 7, 9 and ID 9,
		/// the match is last, so the result is null.
		/// </summary>
		protected object GetNextByKey( int ID )
		{
			for ( int i = 0 ; i < Table.Count ; i++ )
			{
				BaseObject o = Table[ i ] as BaseObject;
				if ( o.ID == ID )
				{
					if ( i + 1 < Table.Count )
						return Table[ i + 1 ] as BaseObject;
					else
						return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Mirror of GetNextByKey: with IDs 5, 7, 9 and ID 5, the match is at index 0, so the
		/// result is null.
		/// </summary>
		protected object GetPreviousByKey( int ID )
		{
			for ( int i = 0 ; i < Table.Count ; i++ )
			{
				BaseObject o = Table[ i ] as BaseObject;
				if ( o.ID == ID )
				{
					if ( i - 1 >= 0 )
						return Table[ i - 1 ] as BaseObject;
					else
						return null;
				}
			}
			return null;
		}

		public virtual bool Contains( int ID )
		{
			foreach( BaseObject o in Table )
			{
				if ( o.ID == ID ) return true;
			}
			return false;
		}

		public virtual void Clear()
		{
			Table.Clear();
		}

		/// <summary>
		/// Empties and drops the list; the Table getter makes a new empty one if the collection is
		/// used again.
		/// </summary>
		public virtual void Dispose()
		{
			Clear();
			Table = null;
		}

		public virtual IEnumerator GetEnumerator()
		{
			return Table.GetEnumerator();
		}

		public void CopyTo( Array array , int index )
		{
			Table.CopyTo( array , index );
		}

		public bool IsSynchronized
		{
			get
			{
				return Table.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return Table.SyncRoot;
			}
		}

		public int Add(Object value)
		{
			return Table.Add(value);
		}

		public bool Contains(Object value)
		{
			return Table.Contains(value);
		}

		public int IndexOf(Object value)
		{
			return Table.IndexOf(value);
		}

		public void Insert(int index, Object value)
		{
			Table.Insert(index, value);
		}

		public void Remove(Object value)
		{
			Table.Remove(value);
		}

		public void RemoveAt(int index)
		{
			Table.RemoveAt(index);
		}

		public bool IsFixedSize
		{
			get
			{
				return Table.IsFixedSize;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return Table.IsReadOnly;
			}
		}



		public virtual object this[int index]
		{
            get
            {
                return Table[index];
            }
            set
            {
                Table[index] = value;
            }
		}

		/// <summary>
		/// Sorting relies on the items' IComparable implementations, so all items must be
		/// comparable with each other.
		/// </summary>
		public void Sort()
		{
			Table.Sort();
		}

	}
}
