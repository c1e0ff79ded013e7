/*
 * Gives each schema object its own DataSchemaHelper, which is created the first time
 * DatabaseSchemaHelper is read and reused after that.
 */
using SmartCodeGen.WebUtil.Util;

namespace SmartCodeGen.WebUtil.Objects
{
	public abstract class SchemaBase
	{
		protected SchemaBase()
		{
		}
		private DataSchemaHelper _DataBaseSchemaHelper;

		protected DataSchemaHelper DatabaseSchemaHelper
		{
			get{
				if(_DataBaseSchemaHelper==null)
					_DataBaseSchemaHelper=new DataSchemaHelper();
				return _DataBaseSchemaHelper;
				}
		}
	}
}
