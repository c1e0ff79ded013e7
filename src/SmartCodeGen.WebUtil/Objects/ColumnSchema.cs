/*
 * Holds the metadata of one database column, which DataSchemaHelper.FillSqlTableSchema sets from a
 * SQL Server schema table, along with a link back to the TableSchema that owns it. CSType,
 * CSDefaultByType, PropertyName and NativeType are not stored. Each read asks the helper that
 * SchemaBase supplies, so these values follow later changes to DataType, ColumnName or
 * DataTypeName.
 */
using System;

namespace SmartCodeGen.WebUtil.Objects
{
	[Serializable()]
	public class ColumnSchema : SchemaBase
	{
		#region Variables
		
		private string _ColumnName = string.Empty;
		/// <summary>
		/// CSType and CSDefaultByType read this, so it must be set before they are used.
		/// </summary>
		private System.Type _DataType;
		private int _ColumnSize = 0;
		private bool _IsAutoIncrement;
		private bool _IsIdentity;
		private bool _AllowDBNull;
		private bool _IsReadOnly;
		private bool _IsUnique;
		private bool _IsKey;
		private string _Description = string.Empty;
		private TableSchema _TableSchema;
		/// <summary>
		/// Unlike the other string fields, this one starts as null rather than empty.
		/// </summary>
		private string _ColumnAliasName;
		private string _DataTypeName = string.Empty;
		#endregion

		#region Constructors


		public ColumnSchema()
		{
		}
		#endregion

		#region properties

		public string ColumnName{
			get{return _ColumnName;}
			set{_ColumnName=value;}
			}
		public System.Type DataType{
			get{return _DataType;}
			set{_DataType=value;}
		}
		public int ColumnSize{
			get{return _ColumnSize;}
			set{_ColumnSize=value;}
		}
		public bool IsAutoIncrement{
			get{return _IsAutoIncrement;}
			set{_IsAutoIncrement=value;}
		}
		public bool IsIdentity{
			get{return _IsIdentity;}
			set{_IsIdentity=value;}
		}
		public bool AllowDBNull{
			get{return _AllowDBNull;}
			set{_AllowDBNull=value;}
		}
		public bool IsReadOnly{
			get{return _IsReadOnly;}
			set{_IsReadOnly=value;}
		}
		public bool IsUnique{
			get{return _IsUnique;}
			set{_IsUnique=value;}
		}
		public bool IsKey{
			get{return _IsKey;}
			set{_IsKey=value;}
		}
		public string Description{
			get{return _Description;}
			set{_Description=value;}
		}

		public 	TableSchema TableSchema
		{
			get{return _TableSchema;}
			set{_TableSchema=value;}
		}
		public string CSType
		{
			// This is the type's full name, such as "System.Int32" for an int column.
			get{return DatabaseSchemaHelper.GetCSType(this);}
		}
		public string CSDefaultByType
		{
			// This is C# source text, such as "0" for Int32, "String.Empty" for String, or the
			// literal "null" for types the helper does not list.
			get{return DatabaseSchemaHelper.GetCSDefaultByType(this);}
		}

		/// <summary>
		/// The column's SQL type name, such as "nvarchar", which NativeType gives.
		/// </summary>
		public string DataTypeName
		{
			get{return _DataTypeName;}
			set{_DataTypeName=value;}
		}

		public string ColumnAliasName
		{
			get{return _ColumnAliasName;}
			set{_ColumnAliasName=value;}
		}

		public string PropertyName
		{
			// At present this is the column name unchanged.
			get{return DatabaseSchemaHelper.GetPropertyName(this);}
		}
		
		public string NativeType
		{
			get{return DatabaseSchemaHelper.GetNativeType(this);}

		}
		#endregion
	}
}
