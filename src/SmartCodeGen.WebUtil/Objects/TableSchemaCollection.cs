/*
 * Wraps BaseCollection so it holds TableSchema items. Add passes 0 and the item to the base Add.
 * The indexer casts stored objects back and gives null for an empty slot or an item that is not a
 * TableSchema.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.WebUtil.Base;

namespace SmartCodeGen.WebUtil.Objects
{
	[Serializable()]
	public class TableSchemaCollection : BaseCollection
	{
        public TableSchemaCollection()
		{
		}
		
		public TableSchemaCollection(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public void Add(TableSchema obj)
		{ 
			this.Add(0,obj);
		}
		public TableSchema this[int index]
		{
			get
			{
				object obj = this.Get(index);
				if(obj==null)
					return null;
				else
					return obj as TableSchema;
			}set
			{
				this.Set(index, value);
			}
		}

	}
}
