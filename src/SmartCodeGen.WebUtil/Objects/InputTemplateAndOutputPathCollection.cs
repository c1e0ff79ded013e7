/*
 * Typed list of template/output pairs, stored in BaseCollection's ArrayList and walked by
 * SmartCodeGenUtil.GenerateOutputAsFiles.
 */
using System;
using System.Runtime.Serialization;
using SmartCodeGen.WebUtil.Base;

namespace SmartCodeGen.WebUtil.Objects
{
	[Serializable()]
	public class InputTemplateAndOutputPathCollection :
		SmartCodeGen.WebUtil.Base.BaseCollection
	{
		public InputTemplateAndOutputPathCollection() : base()
		{
		}

		public InputTemplateAndOutputPathCollection( SerializationInfo info, StreamingContext context ) : base(info, context)
		{
		}

		/// <summary>
		/// 0 is a placeholder key that BaseCollection ignores, so the pair is appended.
		/// </summary>
		public void Add( InputTemplateAndOutputPath obj )
		{
			Add(0 , obj );
		}
		/// <summary>
		/// Hides the object indexer; an item of another type reads as null because of the as cast.
		/// </summary>
		public new InputTemplateAndOutputPath this[ int index ]  
		{
			get  
			{ 
				object obj = Get( index );
				if ( obj == null )
					return null;
				else
					return obj as InputTemplateAndOutputPath;
			}
			set { Set( index, value ); } 
		}
	}
}
