/*
 * Sits at the top of the schema tree, with a connection string and the tables that
 * FillSqlDatabaseSchema walks. TableSchemas starts null, so it must be set before filling.
 */
using System;

namespace SmartCodeGen.WebUtil.Objects
{
	[Serializable()]
	public class DatabaseSchema : SchemaBase
	{
        private string _ConnectionString = string.Empty;
		public string ConnectionString
		{
			get{return _ConnectionString;}
			set{_ConnectionString=value;}
		}

		private TableSchemaCollection _TableSchemas ;
		public TableSchemaCollection TableSchemas
		{
			get{return _TableSchemas;}
			set{_TableSchemas = value;}
		}
	}
}
