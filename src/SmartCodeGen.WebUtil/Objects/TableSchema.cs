/*
 * Describes one table through its name, column list, owning database, alias and description. The
 * column list starts empty, and FillSqlTableSchema replaces it whole and points each new column
 * back at this table. ClassName and AbstractClassName are worked out from TableName on every read,
 * so "Orders" gives "Orders" and "OrdersBase".
 */
using System;


namespace SmartCodeGen.WebUtil.Objects
{
	[Serializable()]
	public class TableSchema:SchemaBase
	{
		#region Variables
		
		private string _TableName = string.Empty;
			
		private ColumnSchemaCollection  _ColumnSchemas = new ColumnSchemaCollection();
		
		/// <summary>
		/// Each table starts with its own new DatabaseSchema, and FillSqlTableSchema does not
		/// change this link.
		/// </summary>
		private  DatabaseSchema _DataBaseSchema = new DatabaseSchema();
		
		private string _TableAliasName = string.Empty;
		
		private string _Description = string.Empty;
		#endregion

		#region Constructors
	
		public TableSchema()
		{
		}

		#endregion
		
		#region properties

		
		public string TableName
		{
			get{ return _TableName;}
			set{ _TableName=value;}
		}
		
		public ColumnSchemaCollection  ColumnSchemas
		{
			get{return _ColumnSchemas;}
			set{_ColumnSchemas=value;}
		}
	
	
		public DatabaseSchema DatabaseSchema
		{
			get{return _DataBaseSchema;}
			set{_DataBaseSchema=value;}
		}
		
		public string TableAliasName
		{
			get{return _TableAliasName;}
			set{_TableAliasName=value;}
		}
				
		public string ClassName
		{
			get{return DatabaseSchemaHelper.GetClassName(this);}
		}
        public string AbstractClassName
        {
            get { return DatabaseSchemaHelper.GetAbstractClassName(this); }
        }
		
		
		
		public string Description
		{
			get{return _Description;}
			set{_Description=value;}
		}
		#endregion
	}
}
