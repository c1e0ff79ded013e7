/*
 * Turns schema objects into names and C# default values for generated code, and fills table column
 * lists from SQL Server. Filling runs from the top down: FillSqlDatabaseSchema hands the
 * database's connection string to every table in TableSchemas. Each table then gets a fresh column
 * list built from the schema table of a SELECT, with one ColumnSchema for each schema row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SmartCodeGen.WebUtil.Objects;

namespace SmartCodeGen.WebUtil.Util
{
	public class DataSchemaHelper
	{
		public DataSchemaHelper()
		{
		}

		#region ColumnSchema Helper
		public string GetCSType(ColumnSchema cschema)
		{
			return cschema.DataType.ToString();
		}

		public string GetCSDefaultByType(ColumnSchema cschema)
		{
			// Types are matched exactly, so any type not listed, such as Guid, Double or byte[],
			// falls through to the literal "null".
			if(cschema.DataType==typeof(System.String))
				return "String.Empty";
			else if(cschema.DataType==typeof(System.Int16))
				return "0";
			else if(cschema.DataType==typeof(System.Int32))
				return "0";
			else if(cschema.DataType==typeof(System.Int64))
				return "0";
			else if(cschema.DataType==typeof(System.Decimal))
				return "0";
			else if(cschema.DataType==typeof(System.Boolean))
				return "false";
			else if(cschema.DataType==typeof(System.DateTime))
				return "DateTime.Now";
			else
				return "null";
		}
		public string GetPropertyName(ColumnSchema cschema)
		{
			return cschema.ColumnName;
		}

		public string GetNativeType(ColumnSchema cschema)
		{
			return cschema.DataTypeName;
		}
		#endregion

		#region TableSchema Helper
		public string GetClassName(TableSchema tschema)
		{
			return tschema.TableName;
		}
        public string GetAbstractClassName(TableSchema tschema)
        {
            return string.Format("{0}Base", tschema.TableName);
        }
		#endregion

		#region Database Schema Helper

		#region Sqlserver
		public void FillSqlDatabaseSchema(DatabaseSchema schema)
		{
			// TableSchemas must not be null, because the loop below walks it directly.
			FillSqlTableSchemaCollection(schema.TableSchemas,schema.ConnectionString);
		}
		public void FillSqlTableSchemaCollection(TableSchemaCollection tSchemaCollection,string connectionString)
		{
			foreach (TableSchema tSchema in tSchemaCollection)
				FillSqlTableSchema(tSchema,connectionString);
		}

		public void FillSqlTableSchema(TableSchema tSchema,string connectionString)
		{	
			// The column list is replaced first so that filling the same table again does not add
			// to its old columns. If the query fails, the table is left with an empty list.
			tSchema.ColumnSchemas=new ColumnSchemaCollection();

			SqlConnection scn = new SqlConnection(connectionString);
			// Doubling every "]" keeps the name as one bracketed identifier, so "a]b" becomes
			// [a]]b]. A null name gives "[]".
			string tableName = tSchema.TableName == null ? string.Empty : tSchema.TableName.Replace("]", "]]");
			SqlCommand scmd = new SqlCommand(string.Format("SELECT * FROM [{0}]",tableName),scn);
			
			SqlDataReader sdr = null;
			try
			{
				scn.Open();

				sdr = scmd.ExecuteReader();
				// Each row of the schema table describes one result column, and no data rows are
				// read.
				DataTable dtSchema = sdr.GetSchemaTable();

				ColumnSchema cschema;
				foreach(DataRow dr in dtSchema.Rows)
				{
				
					cschema = new ColumnSchema();
					cschema.ColumnName = dr["ColumnName"].ToString();
					cschema.DataType = dr["DataType"] as System.Type;
					cschema.DataTypeName = dr["DataTypeName"].ToString();
					// These direct casts expect the schema table to hold non-null values in these
					// fields.
					cschema.ColumnSize = (int)dr["ColumnSize"];
					cschema.IsAutoIncrement = (bool)dr["IsAutoIncrement"];
					cschema.AllowDBNull = (bool)dr["AllowDBNull"];
					cschema.IsReadOnly = (bool)dr["IsReadOnly"];
					cschema.IsUnique = (bool)dr["IsUnique"];
					// A non-bool value such as DBNull counts as not a key.
					cschema.IsKey = dr["IsKey"] is bool && (bool)dr["IsKey"];
					cschema.TableSchema =  tSchema;
					tSchema.ColumnSchemas.Add(cschema);
				}
			}
			finally
			{
				// The reader and connection are closed even when a step above throws.
				if (sdr != null)
					sdr.Close();
				scn.Close();
			}
		}

		#endregion

		#endregion
	}
}
