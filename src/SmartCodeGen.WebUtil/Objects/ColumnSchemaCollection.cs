/*
 * Wraps BaseCollection so it holds ColumnSchema items. Add passes 0 and the item to the base Add.
 * The indexer casts stored objects back and gives null for an empty slot or an item that is not a
 * ColumnSchema.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.WebUtil.Base;

namespace SmartCodeGen.WebUtil.Objects
{
	[Serializable()]
	public class ColumnSchemaCollection : BaseCollection
	{
		public ColumnSchemaCollection()
		{
		}

		/// <summary>
		/// This is the serialization constructor, and it leaves all the work to BaseCollection.
		/// </summary>
		public ColumnSchemaCollection(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public void Add(ColumnSchema obj)
		{ 
			this.Add(0,obj);
		}
		public ColumnSchema this[int index]
		{
			get
			{
				object obj = this.Get(index);
				if(obj==null)
					return null;
				else
					return obj as ColumnSchema;
			}set
			{
				this.Set(index, value);
			}
		}

	}
}
