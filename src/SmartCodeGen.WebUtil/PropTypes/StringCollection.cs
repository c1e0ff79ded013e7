/*
 * Typed list of strings built on BaseCollection.
 */
using System;
using System.Runtime.Serialization;
using SCG = SmartCodeGen;
using SCGBase = SmartCodeGen.WebUtil.Base;

namespace SmartCodeGen.WebUtil.PropTypes
{
	[Serializable()]
	public class StringCollection :
		SCGBase.BaseCollection
	{
		public StringCollection() : base()
		{
		}

		public StringCollection( SerializationInfo info, StreamingContext context ) : base(  info, context )
		{
		}

		public void Add( string obj )
		{
			Add(0 , obj );
		}

		/// <summary>
		/// Appends the strings in array order; a null array adds nothing.
		/// </summary>
		public void AddStrings(string[] objs)
		{
			if (objs != null)
			{
				for(int i=0; i<objs.Length;i++)
					Add(0 , objs[i] );
			}
		}

		/// <summary>
		/// Hides the object indexer; a stored non-string reads as null because of the as cast.
		/// </summary>
		public new string this[ int index ]  
		{
			get  
			{ 
				object obj = Get( index );
				if ( obj == null )
					return null;
				else
					return obj as string;
			}
			set { Set( index, value ); } 
		}
	}
}
