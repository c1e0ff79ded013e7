using System;
using System.Runtime.Serialization;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Strongly typed collection of ColumnSchema objects.
	/// </summary>
	[Serializable()]
	public class ColumnSchemaCollection: BaseCollection {

		public ColumnSchemaCollection(): base ()  { }
		public ColumnSchemaCollection(SerializationInfo info, StreamingContext context) : base(info, context) {}

		/// <summary>
		/// Add this obj item to the collection.
		/// </summary>
		/// <param name="obj">The ColumnSchema to add to the collection.</param>
		public void Add(ColumnSchema obj) {
			// Appends without checking names, so duplicate columns are kept in order.
			this.Add(0,obj);
		}

		public  new ColumnSchema this[int index] {
			get { 
				Object obj = Get(index);
				if(obj==null) return null;
				return (obj as ColumnSchema);
			}
			set { Set(index, value); }
		}

		/// <summary>
		/// Exact, case-sensitive match; returns the first hit or null. Contains and IndexOf ignore
		/// case, so Contains("ID") can be true while this["ID"] returns null for a column named
		/// "Id".
		/// </summary>
		public new ColumnSchema this[string name] 
		{
			get
			{
				foreach (ColumnSchema obj in this)
					if (obj.Name == name)
						return obj;
				return null;
			}
		}

		/// <summary>
		/// Get if the collection the column.
		/// </summary>
		/// <param name="name">The name of the column to be found.</param>
		/// <returns>The column is belong to the collection.</returns>
		public bool Contains(string name)
		{
			return this.IndexOf(name) >= 0;
		}

		/// <summary>
		/// Get the index of the column in the collection.
		/// </summary>
		/// <param name="name">The name of the column to be searched.</param>
		/// <returns>The index of the column if founded or -1.</returns>
		public int IndexOf(string name)
		{
			// A linear scan where the first match wins. Returns -1 for an empty collection.
			for (int i = 0; i < this.Count; i++)
				if (String.Compare(this[i].Name, name, true) == 0)
				{
					return i;
				}
			return -1;
		}
	}
}
