/*
 * Typed list of map entries, which ScPageBase reads from PropertyAndUIPropertyMaps.xml; it adds a
 * lookup by type name to the BaseCollection members.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.WebUtil.Base;

namespace SmartCodeGen.WebUtil.Objects
{
	[Serializable()] 
    public class PropertyTypeAndUIPropertyMapCollection : BaseCollection
	{
        public PropertyTypeAndUIPropertyMapCollection() : base()
		{
		}

        public PropertyTypeAndUIPropertyMapCollection(SerializationInfo info, StreamingContext context) : base(info, context)
		{
        }

        /// <summary>
        /// Appends the entry; BaseCollection ignores the 0 key.
        /// </summary>
        public void Add(PropertyTypeAndUIPropertyMap obj)
		{
			Add(0 , obj );
		}
        public new PropertyTypeAndUIPropertyMap this[ int index ]  
        {
            get  
            { 
                object obj = Get( index );
                if ( obj == null )
                    return null;
                else
                    return obj as PropertyTypeAndUIPropertyMap;
            }
            set { Set( index, value ); } 
        }
 
        /// <summary>
        /// Linear, case-sensitive search that returns the first entry whose PropertyType equals
        /// typeName, or null if none does; e.g. "ScEnum" finds the entry used for enum properties.
        /// Every item must be a map entry, because foreach casts each one.
        /// </summary>
        public PropertyTypeAndUIPropertyMap GetByTypeName(string typeName)
		{
			foreach(PropertyTypeAndUIPropertyMap item in this)
			{
				if(item.PropertyType == typeName)
				{
					return item;
				}
			}
			return null;
		}

	}
}
