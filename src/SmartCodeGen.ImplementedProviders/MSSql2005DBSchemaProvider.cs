using System;
using System.Collections.Specialized;
using System.Collections;
using System.Data;
using SmartCodeGen.Providers;
using System.Data.SqlClient;

namespace SmartCodeGen.ImplementedProviders
{	
	/// <summary>
	/// Transact-SQL database schema provider
	/// </summary>
	public class MSSql2005DBSchemaProvider : DBSchemaProvider
	{
        private Hashtable sqlTypes = null;

        /// <summary>
        /// Constructor
        /// </summary>
		public MSSql2005DBSchemaProvider()
		{
		}

        /// <summary>
        /// Returns the name of this DBSchemaProvider
        /// </summary>
        /// <returns>MSSql2005DBSchemaProvider (using System.Data.SqlClient namespace)</returns>
        public override string GetName()
        {
            return "MSSql2005DBSchemaProvider (using System.Data.SqlClient namespace)";
        }

        /// <summary>
        /// This method returns the description of this DBSchemaProvider
        /// </summary>
        /// <returns>MS SQL 2005 schema provider using System.Data.SqlClient namespace.</returns>
        public override string GetDescription()
        {
            return "MS SQL 2005 schema provider using System.Data.SqlClient namespace. Written by Jane Doe jane.doe@mail.example to fit SmartCodeGenerator.";
        }

        /// <summary>
        /// Returns the name of the target DatabaseSchema database
        /// </summary>
        /// <param name="database">The DatabaseSchema</param>
        /// <returns>The name of the target DatabaseSchema database</returns>
        public override string GetDatabaseName(DatabaseSchema database)
        {
            using (SqlConnection connection = new SqlConnection(database.ConnectionString))
            {
                // Open connection
                connection.Open();
                return connection.Database;
            }
        }

		/// <summary>
		/// This method transform the System type in a corresponding DBType
		/// </summary>
		/// <param name="type">The System type of the parameter</param>
		/// <returns>Returns the corresponding DBType</returns>
		private DbType GetDbTypeFromSystemType(Type type)
		{	
			if (type == typeof(string))
			{
				return DbType.String;
			}
			else if (type == typeof(bool))
			{
				return DbType.Boolean;
			}
			else if (type == typeof(byte))
			{
				return DbType.Byte;
			}
			else if (type == typeof(sbyte))
			{
				return DbType.SByte;
			}
			else if (type == typeof(short))
			{
				return DbType.Int16;
			}
			else if (type == typeof(ushort))
			{
				return DbType.UInt16;
			}
			else if (type == typeof(int))
			{
				return DbType.Int32;
			}
			else if (type == typeof(uint))
			{
				return DbType.UInt32;
			}
			else if (type == typeof(long))
			{
				return DbType.Int64;
			}
			else if (type == typeof(ulong))
			{
				return DbType.UInt64;
			}
			else if (type == typeof(float))
			{
				return DbType.Single;
			}
			else if (type == typeof(double))
			{
				return DbType.Double;
			}
			else if (type == typeof(decimal))
			{
				return DbType.Decimal;
			}
			else if (type == typeof(DateTime))
			{
				return DbType.DateTime;
			}
			else if (type == typeof(byte[]))
			{
				return DbType.Binary;
			}
			else if (type == typeof(Guid))
			{
				return DbType.Guid;
			}
			else 
			{
				throw new NotSupportedException(String.Format("Conversion of System type '{0}' to a corresponding DbType is unhandled.", type.ToString()));
			}
		}

        /// <summary>
        /// This method returns the tables of the provided database
        /// </summary>
        /// <param name="database">The parent database of the table <see cref="DatabaseSchema "/></param>
        /// <returns>The tables collection of the provided database. <see cref="TableSchemaCollection "/></returns>
        /// <remarks>
        /// This method returns a collection of <see cref="TableSchema "/>
        /// </remarks>
        public override TableSchemaCollection GetTables(DatabaseSchema database)
        {
            TableSchemaCollection tables = new TableSchemaCollection();
            TableSchema table;

            // The join to sysobjects matches on the object name and its schema. sysobjects supplies
            // REFDATE, which becomes the create time. Tables in different schemas that share a name
            // each give one row.
            string sqlCommand =
@"Select TABLE_NAME, TABLE_SCHEMA OWNER, REFDATE CREATE_TIME  
            FROM INFORMATION_SCHEMA.TABLES , sysobjects
            where Table_Name = sysobjects.[name] 
            and sysobjects.uid = SCHEMA_ID(TABLE_SCHEMA)
            and TABLE_CATALOG = @catalog AND TABLE_TYPE = 'BASE TABLE' ORDER BY 1";

            SqlConnection connection = new SqlConnection(database.ConnectionString);
            SqlCommand command = new SqlCommand(sqlCommand, connection);
            AddTextParameter(command, "@catalog", database.Name);

            SqlDataReader reader = null;
            try
            {
                connection.Open();
                // CloseConnection ties the connection's lifetime to the reader, so closing the
                // reader in the finally block also releases the connection; the connection is
                // closed there as well when ExecuteReader throws and no reader was made.
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    // These ordinal reads depend on the column order in the SELECT above: name,
                    // owner, then date.
                    table = new TableSchema(database, reader.GetString(0), reader.GetString(1), reader.GetDateTime(2));
                    tables.Add(table);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return tables;
        }

        /// <summary>
        /// This method returns the indexes of a certain table.
        /// </summary>
        /// <param name="table">The parent table of the indexed</param>
        /// <returns>All indexes of the provided table.</returns>
        /// <remarks>
        /// This method returns a collection of <see cref="IndexSchema "/>
        /// </remarks>
        public override IndexSchemaCollection GetTableIndexes(TableSchema table)
        {
            IndexSchemaCollection indexes = new IndexSchemaCollection();
            IndexSchema index = null;

            // Only PRIMARY KEY and UNIQUE constraints are read. Plain indexes that back no
            // constraint are never listed.
            string sqlCommand1 = 
@"select * from INFORMATION_SCHEMA.TABLE_CONSTRAINTS
            where TABLE_NAME =@tableName
            and TABLE_CATALOG=@catalog
            and TABLE_SCHEMA = @schema
            and CONSTRAINT_TYPE in('PRIMARY KEY', 'UNIQUE')";

            SqlConnection connection = new SqlConnection(table.ConnectionString);
            SqlCommand command = new SqlCommand(sqlCommand1, connection);
            AddTextParameter(command, "@tableName", table.Name);
            AddTextParameter(command, "@catalog", table.Database.Name);
            AddTextParameter(command, "@schema", table.Owner);

            SqlDataReader reader = null;
            
            // All constraint names are collected first and the reader is closed before the
            // per-constraint queries run. The constraints are then walked one by one, each on a
            // fresh connection.
            IndexKeyInfoCollection indexKeyColumns = new IndexKeyInfoCollection();

            string name, type;
            IndexKeyInfo key;
            try
            {
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    name = (string)reader["CONSTRAINT_NAME"];
                    type = (string)reader["CONSTRAINT_TYPE"];
                    key = new IndexKeyInfo( name, type);
                    indexKeyColumns.Add(key);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }

            ArrayList al = null;
            foreach(IndexKeyInfo indexKeyInfo in indexKeyColumns)
            {
                al = new ArrayList();
                string sqlCommand2 = 
                        @"select kcu.TABLE_SCHEMA, kcu.TABLE_NAME, kcu.CONSTRAINT_NAME, tc.CONSTRAINT_TYPE, kcu.COLUMN_NAME, kcu.ORDINAL_POSITION 
                from INFORMATION_SCHEMA.TABLE_CONSTRAINTS as tc 
                join INFORMATION_SCHEMA.KEY_COLUMN_USAGE as kcu 
                on kcu.CONSTRAINT_SCHEMA = tc.CONSTRAINT_SCHEMA 
                and kcu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME 
                and kcu.TABLE_SCHEMA = tc.TABLE_SCHEMA 
                and kcu.TABLE_NAME = tc.TABLE_NAME 
                where tc.TABLE_CATALOG=@catalog
                and tc.TABLE_NAME =@tableName
                and tc.CONSTRAINT_NAME =@constraintName
                order by kcu.TABLE_SCHEMA, kcu.TABLE_NAME, tc.CONSTRAINT_TYPE, kcu.CONSTRAINT_NAME, kcu.ORDINAL_POSITION
                ";
                SqlConnection conn2 = new SqlConnection(table.ConnectionString);
                SqlCommand cmd2 = new SqlCommand(sqlCommand2, conn2);
                AddTextParameter(cmd2, "@catalog", table.Database.Name);
                AddTextParameter(cmd2, "@tableName", table.Name);
                AddTextParameter(cmd2, "@constraintName", indexKeyInfo.ConstraintName);
                SqlDataReader reader2 = null;
                try
                {
                    conn2.Open();
                    reader2 = cmd2.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader2.Read())
                    {
                        string cName = (string)reader2["COLUMN_NAME"];
                        al.Add(cName);
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (reader2 != null)
                        reader2.Close();
                    conn2.Close();
                }
                string[] columns = (string[])al.ToArray(typeof(string));
                // The fifth argument is always false here.
                index = new IndexSchema(table, indexKeyInfo.ConstraintName, indexKeyInfo.IsPrimaryKey, indexKeyInfo.IsUnique, false, columns);
                indexes.Add(index);
            }
            return indexes;
        }

        /// <summary>
        /// This method returns the columns from a certain table
        /// </summary>
        /// <param name="table">The parent table of the columns</param>
        /// <returns>The columns collection of the provided table.</returns>
        /// <remarks>
        /// This method returns a collection of <see cref="ColumnSchema "/>
        /// </remarks>
        public override ColumnSchemaCollection GetTableColumns(TableSchema table)
        {
            ColumnSchemaCollection columns = new ColumnSchemaCollection();
            ColumnSchema column = null;

            // OBJECT_ID is given the bare table name, so it resolves through the caller's default
            // schema. IS_IDENTITY is selected but never read.
            string sqlCommand = 
                @"Select COLUMN_NAME, DATA_TYPE, IS_NULLABLE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, CHARACTER_SET_NAME, COLLATION_NAME, TABLE_NAME, COLUMNPROPERTY(OBJECT_ID(TABLE_NAME), COLUMN_NAME, 'IsIdentity') as IS_IDENTITY
                 from  INFORMATION_SCHEMA.COLUMNS
                 where Table_Name = @tableName
                 and Table_Schema =@schema
                 order by ORDINAL_POSITION";

            SqlConnection connection = new SqlConnection(table.ConnectionString);
            SqlCommand command = new SqlCommand(sqlCommand, connection);
            AddTextParameter(command, "@tableName", table.Name);
            AddTextParameter(command, "@schema", table.Owner);
            SqlDataReader reader = null;

            try
            {
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    string name = (string)reader["COLUMN_NAME"];
                    string nativeType = reader["DATA_TYPE"].ToString();
                    DbType type = GetDbType(nativeType);
                    AdditionalColumnInfo info = GetAdditionalColumnInfo(reader);

                    column = new ColumnSchema(table, name, type, nativeType, info.Size, info.Precision, info.Scale, info.AllowDbNull);
                    columns.Add(column);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return columns;
        }

        /// <summary>
        /// This method returns the keys of the provided table.
        /// </summary>
        /// <param name="table">The parent table to extract the keys</param>
        /// <returns>The key collection in the provided table. <see cref="TableKeySchemaCollection "/></returns>
        /// <remarks>
        /// This method returns a collection of <see cref="TableKeySchema "/>
        /// </remarks>
        public override TableKeySchemaCollection GetTableKeys(TableSchema table)
        {
            TableKeySchemaCollection keys = new TableKeySchemaCollection();
            TableKeySchema key = null;

            string sqlCommand1 =
                @"select * from INFORMATION_SCHEMA.TABLE_CONSTRAINTS
            where TABLE_NAME =@tableName
            and TABLE_CATALOG=@catalog
            and TABLE_SCHEMA = @schema
            and CONSTRAINT_TYPE in('FOREIGN KEY')";

            SqlConnection connection = new SqlConnection(table.ConnectionString);
            SqlCommand command = new SqlCommand(sqlCommand1, connection);
            AddTextParameter(command, "@tableName", table.Name);
            AddTextParameter(command, "@catalog", table.Database.Name);
            AddTextParameter(command, "@schema", table.Owner);

            SqlDataReader reader = null;

            TableKeyInfoCollection tableKeyColumns = new TableKeyInfoCollection();

            string constraintName;
            TableKeyInfo foreignKeyInfo;
            try
            {
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    constraintName = (string)reader["CONSTRAINT_NAME"];
                    // Only the constraint name and the owning table are known at this step. The
                    // column fields stay empty until the later queries fill them.
                    foreignKeyInfo = new TableKeyInfo(constraintName, "", 0, table.Name);
                    tableKeyColumns.Add(foreignKeyInfo);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }

            foreach (TableKeyInfo foreignKey in tableKeyColumns)
            {
                ArrayList al = new ArrayList();
                string sqlCommand2 = 
                        @"select kcu.TABLE_SCHEMA, kcu.TABLE_NAME, kcu.CONSTRAINT_NAME, tc.CONSTRAINT_TYPE, kcu.COLUMN_NAME, kcu.ORDINAL_POSITION 
                from INFORMATION_SCHEMA.TABLE_CONSTRAINTS as tc 
                join INFORMATION_SCHEMA.KEY_COLUMN_USAGE as kcu 
                on kcu.CONSTRAINT_SCHEMA = tc.CONSTRAINT_SCHEMA 
                and kcu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME 
                and kcu.TABLE_SCHEMA = tc.TABLE_SCHEMA 
                and kcu.TABLE_NAME = tc.TABLE_NAME 
                where tc.TABLE_CATALOG=@catalog
                and tc.TABLE_NAME =@tableName
                and tc.CONSTRAINT_NAME =@constraintName
                order by kcu.TABLE_SCHEMA, kcu.TABLE_NAME, tc.CONSTRAINT_TYPE, kcu.CONSTRAINT_NAME, kcu.ORDINAL_POSITION
                ";
                SqlConnection conn2 = new SqlConnection(table.ConnectionString);
                SqlCommand cmd2 = new SqlCommand(sqlCommand2, conn2);
                AddTextParameter(cmd2, "@catalog", table.Database.Name);
                AddTextParameter(cmd2, "@tableName", table.Name);
                AddTextParameter(cmd2, "@constraintName", foreignKey.ConstraintName);
                SqlDataReader reader2 = null;
                try
                {
                    conn2.Open();
                    reader2 = cmd2.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader2.Read())
                    {
                        string cName = (string)reader2["COLUMN_NAME"];
                        al.Add(cName);
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (reader2 != null)
                        reader2.Close();
                    conn2.Close();
                }
                string[] sourceColumns = (string[])al.ToArray(typeof(string));

                // The foreign key is linked through its referenced unique constraint, matched by
                // name only. Ordering by Ordinal_Position lines the destination columns up with
                // the source columns.
                string sqlCommand3 = 
                        @"select t1.CONSTRAINT_NAME, t1.COLUMN_NAME, t1.ORDINAL_POSITION, t1.TABLE_NAME
                from Information_Schema.Key_Column_Usage t1, Information_Schema.Referential_constraints t2                
                where t2.Constraint_name = @constraintName
                and t2.Unique_Constraint_Name = t1.Constraint_Name
                and table_Catalog = @catalog
                order by Ordinal_Position";
                TableKeyInfoCollection tableReferenceColumns = new TableKeyInfoCollection();

                SqlConnection conn3 = new SqlConnection(table.ConnectionString);
                SqlCommand cmd3 = new SqlCommand(sqlCommand3, conn3);
                AddTextParameter(cmd3, "@constraintName", foreignKey.ConstraintName);
                AddTextParameter(cmd3, "@catalog", table.Database.Name);
                SqlDataReader reader3 = null;
                try
                {
                    conn3.Open();
                    reader3 = cmd3.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader3.Read())
                    {
                        constraintName = (string)reader3["CONSTRAINT_NAME"];
                        string cName = reader3["COLUMN_NAME"].ToString();
                        // ORDINAL_POSITION is an int column, so a direct unbox is valid here.
                        int columnPosition = (int)reader3["ORDINAL_POSITION"];
                        string tablename = reader3["TABLE_NAME"].ToString();

                        TableKeyInfo keyRef = new TableKeyInfo(constraintName, cName, columnPosition, tablename);
                        tableReferenceColumns.Add(keyRef);
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (reader3 != null)
                        reader3.Close();
                    conn3.Close();
                }
                // The array is sized from the rows read above. A foreign key whose unique
                // constraint could not be resolved yields an empty array.
                string[] destinationColumns = new string[tableReferenceColumns.Count];
                int n = 0;
                string destinationTableName = string.Empty;

                foreach (TableKeyInfo keyInfo in tableReferenceColumns)
                {
                    // The destination table is taken from the first row only, and every later row
                    // is assumed to name the same table.
                    if(destinationTableName == string.Empty)
                    destinationTableName = keyInfo.TableName;
                    destinationColumns[n] = keyInfo.ColumnName;
                    n++;
                }

                key = new TableKeySchema(table.Database,
                                    foreignKey.ConstraintName,
                                    sourceColumns,
                                    foreignKey.TableName,
                                    destinationColumns,
                                    destinationTableName);
                keys.Add(key);
            }
            return keys;
        }

        /// <summary>
        /// This method returns the primary keys of the provided table.
        /// </summary>
        /// <param name="table">The parent table to extract the primary key</param>
        /// <returns>The primary key of the provided table. <see cref="PrimaryKeySchema "/></returns>
        public override PrimaryKeySchema GetTablePrimaryKey(TableSchema table)
        {
            PrimaryKeySchema primaryKey = null;

            string sqlCommand1 =
                @"select * from INFORMATION_SCHEMA.TABLE_CONSTRAINTS
            where TABLE_NAME =@tableName
            and TABLE_CATALOG=@catalog
            and TABLE_SCHEMA = @schema
            and CONSTRAINT_TYPE in('PRIMARY KEY')";

            SqlConnection connection = new SqlConnection(table.ConnectionString);
            SqlCommand command = new SqlCommand(sqlCommand1, connection);
            AddTextParameter(command, "@tableName", table.Name);
            AddTextParameter(command, "@catalog", table.Database.Name);
            AddTextParameter(command, "@schema", table.Owner);

            SqlDataReader reader = null;

            TableKeyInfoCollection tableKeyColumns = new TableKeyInfoCollection();

            string constraintName;
            TableKeyInfo key;
            try
            {
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    constraintName = (string)reader["CONSTRAINT_NAME"];
                    key = new TableKeyInfo(constraintName, "", 0, table.Name);
                    tableKeyColumns.Add(key);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }

            // A table has at most one primary key, so the loop runs zero or one time. When it runs
            // zero times the method returns null.
            foreach (TableKeyInfo primaryKeyInfo in tableKeyColumns)
            {
                ArrayList al = new ArrayList();
                string sqlCommand2 = 
                        @"select kcu.TABLE_SCHEMA, kcu.TABLE_NAME, kcu.CONSTRAINT_NAME, tc.CONSTRAINT_TYPE, kcu.COLUMN_NAME, kcu.ORDINAL_POSITION 
                from INFORMATION_SCHEMA.TABLE_CONSTRAINTS as tc 
                join INFORMATION_SCHEMA.KEY_COLUMN_USAGE as kcu 
                on kcu.CONSTRAINT_SCHEMA = tc.CONSTRAINT_SCHEMA 
                and kcu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME 
                and kcu.TABLE_SCHEMA = tc.TABLE_SCHEMA 
                and kcu.TABLE_NAME = tc.TABLE_NAME 
                where tc.TABLE_CATALOG=@catalog
                and tc.TABLE_NAME =@tableName
                and tc.CONSTRAINT_NAME =@constraintName
                order by kcu.TABLE_SCHEMA, kcu.TABLE_NAME, tc.CONSTRAINT_TYPE, kcu.CONSTRAINT_NAME, kcu.ORDINAL_POSITION
                ";
                SqlConnection conn2 = new SqlConnection(table.ConnectionString);
                SqlCommand cmd2 = new SqlCommand(sqlCommand2, conn2);
                AddTextParameter(cmd2, "@catalog", table.Database.Name);
                AddTextParameter(cmd2, "@tableName", table.Name);
                AddTextParameter(cmd2, "@constraintName", primaryKeyInfo.ConstraintName);
                SqlDataReader reader2 = null;
                try
                {
                    conn2.Open();
                    reader2 = cmd2.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader2.Read())
                    {
                        string cName = (string)reader2["COLUMN_NAME"];
                        al.Add(cName);
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (reader2 != null)
                        reader2.Close();
                    conn2.Close();
                }
                string[] keyColumns = (string[])al.ToArray(typeof(string));
                primaryKey = new PrimaryKeySchema(table, primaryKeyInfo.ConstraintName, keyColumns);
            }
            return primaryKey;

        }

        /// <summary>
        /// This method returns the data of the provided table.
        /// </summary>
        /// <param name="table">The target table</param>
        /// <returns>A data table. <see cref="DataTable "/></returns>
        public override DataTable GetTableData(TableSchema table)
        {
            // The owner and name are quoted rather than passed as parameters, because T-SQL cannot
            // take an object name as a parameter.
            string sqlCommand = string.Format("SELECT * FROM {0}.{1}", QuoteIdentifier(table.Owner), QuoteIdentifier(table.Name));

            using (SqlConnection conn = new SqlConnection(table.ConnectionString))
            {
                try
                {
                    SqlDataAdapter da = new SqlDataAdapter();
                    DataSet DS = new DataSet();

                    da.SelectCommand = new SqlCommand(sqlCommand, conn);
                    // Fill opens and closes the connection by itself when it finds it closed, so
                    // the code never opens it here.
                    da.Fill(DS);

                    // A SELECT fills exactly one table, so index 0 always exists once Fill has
                    // returned.
                    return DS.Tables[0];
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// This method returns the views of the provided database
        /// </summary>
        /// <param name="database">The parent database of the view <see cref="DatabaseSchema "/></param>
        /// <returns>The views collection of the provided database. <see cref="ViewSchemaCollection "/></returns>
        /// <remarks>
        /// This method returns a collection of <see cref="ViewSchema "/>
        /// </remarks>
        public override ViewSchemaCollection GetViews(DatabaseSchema database)
        {
            ViewSchemaCollection views = new ViewSchemaCollection();
            ViewSchema view;

            // Every view of the catalog is listed, whatever its stored text begins with, and also
            // when VIEW_DEFINITION is null because the text exceeds its length limit or the view is
            // encrypted.
            string sqlCommand =
@"Select TABLE_NAME, TABLE_SCHEMA OWNER, REFDATE CREATE_TIME 
            FROM INFORMATION_SCHEMA.VIEWS , sysobjects
            where Table_Name = sysobjects.[name] 
            and sysobjects.uid = SCHEMA_ID(TABLE_SCHEMA)
            and TABLE_CATALOG = @catalog   
            ORDER BY 1";

            SqlConnection connection = new SqlConnection(database.ConnectionString);
            SqlCommand command = new SqlCommand(sqlCommand, connection);
            AddTextParameter(command, "@catalog", database.Name);

            SqlDataReader reader = null;
            try
            {
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    view = new ViewSchema(database, reader.GetString(0), reader.GetString(1), reader.GetDateTime(2));
                    views.Add(view);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return views;
        }

        /// <summary>
        /// This method returns the text of the provided view
        /// </summary>
        /// <param name="view">The parent view of the text</param>
        /// <returns>The T-SQL text of the provided view.</returns>
        public override string GetViewText(ViewSchema view)
        {
            string sqlCommand = 
                     @"select VIEW_DEFINITION from INFORMATION_SCHEMA.VIEWS
            where Table_Name = @tableName
            and Table_catalog =@catalog 
            and Table_Schema =@schema";

            SqlConnection connection = new SqlConnection(view.ConnectionString);
            SqlCommand command = new SqlCommand(sqlCommand, connection);
            AddTextParameter(command, "@tableName", view.Name);
            AddTextParameter(command, "@catalog", view.Database.Name);
            AddTextParameter(command, "@schema", view.Owner);
            SqlDataReader reader = null;

            string text = string.Empty;
            try
            {
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    // If several rows match, the last one wins. If no row matches, or the view is
                    // encrypted and VIEW_DEFINITION is null, the method returns an empty string.
                    text = reader.IsDBNull(0) ? string.Empty : reader.GetString(0);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return text;
        }

        /// <summary>
        /// This method returns the columns from a certain view
        /// </summary>
        /// <param name="view">The parent view of the columns</param>
        /// <returns>The columns collection of the provided view.</returns>
        /// <remarks>
        /// This method returns a collection of <see cref="ViewColumnSchema "/>
        /// </remarks>
        public override ViewColumnSchemaCollection GetViewColumns(ViewSchema view)
        {
            ViewColumnSchemaCollection columns = new ViewColumnSchemaCollection();
            ViewColumnSchema column = null;

            string sqlCommand = 
                @"Select COLUMN_NAME, DATA_TYPE, IS_NULLABLE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, CHARACTER_SET_NAME, COLLATION_NAME, TABLE_NAME, COLUMNPROPERTY(OBJECT_ID(TABLE_NAME), COLUMN_NAME, 'IsIdentity') as IS_IDENTITY
                 from  INFORMATION_SCHEMA.COLUMNS
                 where Table_Name = @tableName
                 and Table_Schema =@schema
                 order by ORDINAL_POSITION";

            SqlConnection connection = new SqlConnection(view.ConnectionString);
            SqlCommand command = new SqlCommand(sqlCommand, connection);
            AddTextParameter(command, "@tableName", view.Name);
            AddTextParameter(command, "@schema", view.Owner);
            SqlDataReader reader = null;

            try
            {
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    string name = (string)reader["COLUMN_NAME"];
                    string nativeType = reader["DATA_TYPE"].ToString();
                    DbType type = GetDbType(nativeType);
                    AdditionalColumnInfo info = GetAdditionalColumnInfo(reader);

                    column = new ViewColumnSchema(view, name, type, nativeType, info.Size, info.Precision, info.Scale, info.AllowDbNull);
                    columns.Add(column);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return columns;
        }

        /// <summary>
        /// This method returns the data of the provided view.
        /// </summary>
        /// <param name="view">The target view</param>
        /// <returns>A data table. <see cref="DataTable "/></returns>
        public override DataTable GetViewData(ViewSchema view)
        {
            string sqlCommand = string.Format("SELECT * FROM {0}.{1}", QuoteIdentifier(view.Owner), QuoteIdentifier(view.Name));

            DataSet DS = null;
            using (SqlConnection conn = new SqlConnection(view.ConnectionString))
            {
                try
                {
                    SqlDataAdapter da = new SqlDataAdapter();
                    DS = new DataSet();

                    da.SelectCommand = new SqlCommand(sqlCommand, conn);
                    da.Fill(DS);
                }
                catch
                {
                    throw;
                }
            }
            // DS is assigned before Fill runs, and any failure is rethrown, so DS is never null
            // when this line is reached.
            return DS.Tables[0];
        }

        /// <summary>
        /// This method returns the commands of the provided database
        /// </summary>
        /// <param name="database">The parent database of the table <see cref="DatabaseSchema "/></param>
        /// <returns>The commands collection of the provided database. <see cref="CommandSchemaCollection "/></returns>
        /// <remarks>
        /// This method returns a collection of <see cref="CommandSchema "/>
        /// </remarks>
        public override CommandSchemaCollection GetCommands(DatabaseSchema database)
        {
            CommandSchemaCollection commands = new CommandSchemaCollection();
            CommandSchema command;

            string sqlCommand =
@"select ROUTINE_NAME, ROUTINE_SCHEMA,CREATED
            from INFORMATION_SCHEMA.ROUTINES
            where ROUTINE_CATALOG = @catalog               
            ORDER BY 1";

            SqlConnection connection = new SqlConnection(database.ConnectionString);
            SqlCommand command1 = new SqlCommand(sqlCommand, connection);
            AddTextParameter(command1, "@catalog", database.Name);

            SqlDataReader reader = null;
            try
            {
                connection.Open();                
                reader = command1.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    // CREATED is a datetime, so GetDateTime(2) reads it directly.
                    command = new CommandSchema(database, reader.GetString(0), reader.GetString(1), reader.GetDateTime(2));
                    commands.Add(command);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return commands;
        }

        /// <summary>
        /// This method returns the text of the provided command
        /// </summary>
        /// <param name="command">The parent command of the text</param>
        /// <returns>The T-SQL text of the provided command.</returns>
        public override string GetCommandText(CommandSchema command)
        {
            // Only the catalog and the routine name are matched, not the schema, so routines with
            // the same name in different schemas all match, and the last row read wins.
            string sqlCommand = 
                @"select ROUTINE_DEFINITION
            from INFORMATION_SCHEMA.ROUTINES
            where ROUTINE_CATALOG = @catalog
            and ROUTINE_NAME=@routineName
            ORDER BY 1";

            SqlConnection connection = new SqlConnection(command.ConnectionString);
            SqlCommand command1 = new SqlCommand(sqlCommand, connection);
            AddTextParameter(command1, "@catalog", command.Database.Name);
            AddTextParameter(command1, "@routineName", command.Name);

            SqlDataReader reader = null;

            string text = string.Empty;
            try
            {
                connection.Open();
                reader = command1.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    // ROUTINE_DEFINITION is null for encrypted routines, which then give an empty
                    // string.
                    text = reader.IsDBNull(0) ? string.Empty : reader.GetString(0) ; 
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return text;
        }

        /// <summary>
        /// This method returns the parameters of the provided command
        /// </summary>
        /// <param name="command">The parent command of the parameters</param>
        /// <returns>The parameters collection of the provided command, in ordinal order. <see cref="ParameterSchemaCollection "/></returns>
        public override ParameterSchemaCollection GetCommandParameters(CommandSchema command)
        {
            ParameterSchemaCollection parameters = new ParameterSchemaCollection();
            ParameterSchema parameter = null;

            // IS_NULLABLE is not a column of PARAMETERS; every parameter takes NULL, and the
            // column reader reads it from here.
            string sqlCommand =
                @"select PARAMETER_NAME, PARAMETER_MODE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, 'YES' as IS_NULLABLE
            from INFORMATION_SCHEMA.PARAMETERS
            where SPECIFIC_CATALOG = @catalog
            and SPECIFIC_SCHEMA = @schema
            and SPECIFIC_NAME = @routineName
            order by ORDINAL_POSITION";

            SqlConnection connection = new SqlConnection(command.ConnectionString);
            SqlCommand command1 = new SqlCommand(sqlCommand, connection);
            AddTextParameter(command1, "@catalog", command.Database.Name);
            AddTextParameter(command1, "@schema", command.Owner);
            AddTextParameter(command1, "@routineName", command.Name);

            SqlDataReader reader = null;
            try
            {
                connection.Open();
                reader = command1.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    string name = (string)reader["PARAMETER_NAME"];
                    string nativeType = reader["DATA_TYPE"].ToString();
                    DbType type = GetDbType(nativeType);
                    AdditionalColumnInfo info = GetAdditionalColumnInfo(reader);

                    ParameterDirection direction = ParameterDirection.Input;
                    string mode = reader["PARAMETER_MODE"].ToString().ToUpper();
                    if (mode == "OUT")
                        direction = ParameterDirection.Output;
                    else if (mode == "INOUT")
                        direction = ParameterDirection.InputOutput;

                    parameter = new ParameterSchema(command, name, direction, type, nativeType, info.Size, info.Precision, info.Scale, info.AllowDbNull);
                    parameters.Add(parameter);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return parameters;
        }

        /// <summary>
        /// This method returns the result sets of the provided command
        /// </summary>
        /// <param name="command">The command</param>
        /// <returns>One result schema for each result set that the command returns. <see cref="CommandResultSchemaCollection "/></returns>
        /// <remarks>
        /// The procedure runs with CommandBehavior.SchemaOnly and every parameter set to DBNull, so
        /// only the column metadata comes back.
        /// </remarks>
        public override CommandResultSchemaCollection GetCommandResultSchemas(CommandSchema command)
        {
            CommandResultSchemaCollection results = new CommandResultSchemaCollection();
            ParameterSchemaCollection parameters = GetCommandParameters(command);

            SqlConnection connection = new SqlConnection(command.ConnectionString);
            SqlCommand command1 = new SqlCommand(QuoteIdentifier(command.Owner) + "." + QuoteIdentifier(command.Name), connection);
            command1.CommandType = CommandType.StoredProcedure;
            foreach (ParameterSchema parameter in parameters)
                command1.Parameters.AddWithValue(parameter.Name, DBNull.Value);

            SqlDataReader reader = null;
            try
            {
                connection.Open();
                reader = command1.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.CloseConnection);
                do
                {
                    DataTable schemaTable = reader.GetSchemaTable();
                    if (schemaTable == null)
                        continue;

                    CommandResultColumnSchemaCollection columns = new CommandResultColumnSchemaCollection();
                    foreach (DataRow row in schemaTable.Rows)
                    {
                        columns.Add(new CommandResultColumnSchema(command,
                                            (string)row["ColumnName"],
                                            GetDbTypeFromSystemType((Type)row["DataType"]),
                                            (string)row["DataTypeName"],
                                            (int)row["ColumnSize"],
                                            Convert.ToByte(row["NumericPrecision"]),
                                            Convert.ToInt32(row["NumericScale"]),
                                            (bool)row["AllowDBNull"]));
                    }
                    results.Add(new CommandResultSchema(command, String.Format("{0}Result{1}", command.Name, results.Count + 1), columns));
                } while (reader.NextResult());
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return results;
        }

        /// <summary>
        /// This method returns the extended properties of the provided schema object
        /// </summary>
        /// <param name="schemaObject">The database, table, view, command, constraint or column</param>
        /// <returns>The extended properties collection of the provided object. <see cref="ExtendedPropertyCollection "/></returns>
        public override ExtendedPropertyCollection GetExtendedProperties(SchemaBase schemaObject)
        {
            ExtendedPropertyCollection properties = new ExtendedPropertyCollection();

            // The database's own properties have class 0; an object's have its id and minor id 0,
            // and a column's its table's id and the column id.
            string sqlCommand;
            string objectName = schemaObject.Name;
            string columnName = null;
            if (schemaObject is DatabaseSchema)
            {
                sqlCommand = @"select name, value from sys.extended_properties where class = 0";
            }
            else if (schemaObject is ColumnSchema || schemaObject is ViewColumnSchema)
            {
                sqlCommand =
                    @"select name, value from sys.extended_properties
            where major_id = OBJECT_ID(@objectName)
            and minor_id = COLUMNPROPERTY(OBJECT_ID(@objectName), @columnName, 'ColumnId')";
                columnName = schemaObject.Name;
                objectName = schemaObject is ColumnSchema ? ((ColumnSchema)schemaObject).Table.Name : ((ViewColumnSchema)schemaObject).View.Name;
            }
            else
            {
                sqlCommand =
                    @"select name, value from sys.extended_properties
            where major_id = OBJECT_ID(@objectName)
            and minor_id = 0";
            }

            SqlConnection connection = new SqlConnection(schemaObject.ConnectionString);
            SqlCommand command = new SqlCommand(sqlCommand, connection);
            AddTextParameter(command, "@objectName", objectName);
            if (columnName != null)
                AddTextParameter(command, "@columnName", columnName);

            SqlDataReader reader = null;
            try
            {
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    object value = reader["value"];
                    properties.Add(new ExtendedProperty((string)reader["name"], value, GetDbTypeFromSystemType(value.GetType())));
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
            return properties;
        }

        private Hashtable _SqlTypes
        {
            get
            {
                // The table is built lazily on first use and kept for the life of the instance.
                // The unguarded check assumes one thread at a time.
                if (sqlTypes == null)
                {
                    // The capacity of 30 is only a sizing hint. More entries than that are still
                    // accepted.
                    sqlTypes = new Hashtable(30);
                    sqlTypes.Add("bigint", DbType.Int64);
                    sqlTypes.Add("bit", DbType.Boolean);
                    sqlTypes.Add("binary", DbType.Binary);
                    sqlTypes.Add("char", DbType.AnsiStringFixedLength);
                    sqlTypes.Add("datetime", DbType.DateTime);
                    sqlTypes.Add("decimal", DbType.Decimal);
                    sqlTypes.Add("float", DbType.Double);
                    sqlTypes.Add("int", DbType.Int32);
                    // DATA_TYPE from INFORMATION_SCHEMA never carries a length suffix or an
                    // identity marker. Keys such as this one and the "(max)" forms are therefore
                    // only reached by callers that pass such names in directly.
                    sqlTypes.Add("int identity", DbType.Int32);
                    sqlTypes.Add("image", DbType.Binary);
                    sqlTypes.Add("money", DbType.Currency);
                    sqlTypes.Add("nvarchar", DbType.String);
                    sqlTypes.Add("nvarchar(max)", DbType.String);
                    sqlTypes.Add("numeric", DbType.Decimal);
                    sqlTypes.Add("ntext", DbType.String);
                    sqlTypes.Add("nchar", DbType.StringFixedLength);
                    sqlTypes.Add("real", DbType.Single);
                    sqlTypes.Add("smalldatetime", DbType.DateTime);
                    sqlTypes.Add("smallint", DbType.Int16);
                    sqlTypes.Add("sysname", DbType.String);
                    sqlTypes.Add("smallmoney", DbType.Currency);
                    sqlTypes.Add("sql_variant", DbType.Object);
                    sqlTypes.Add("text", DbType.String);
                    sqlTypes.Add("timestamp", DbType.Binary);
                    sqlTypes.Add("tinyint", DbType.Byte);
                    sqlTypes.Add("uniqueidentifier", DbType.Guid);
                    sqlTypes.Add("varchar", DbType.AnsiString);
                    sqlTypes.Add("varchar(max)", DbType.String);
                    sqlTypes.Add("varbinary", DbType.Binary);
                    sqlTypes.Add("varbinary(max)", DbType.Binary);
                    sqlTypes.Add("xml", DbType.Xml);
                }

                return sqlTypes;
            }
        }
        
        /// <summary>
		/// This method transform the underlying native record into a DBType
		/// </summary>
		/// <param name="nativeType">The native SQL type</param>
		/// <returns>The corresponding DBType</returns>
		private DbType GetDbType(string nativeType)
		{
            // The key is lower-cased first, because the table is keyed in lower case and Hashtable
            // compares keys with case. A type that is missing from the table returns null, and
            // unboxing that null to DbType throws a NullReferenceException. A user-defined type
            // name fails the same way.
            return (DbType)_SqlTypes[nativeType.ToLower()];			
		}
        /// <summary>
        /// This method extracts some column information from the provided data reader.
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <returns>Some column additional information</returns>
        private AdditionalColumnInfo GetAdditionalColumnInfo(SqlDataReader reader)
        {
            AdditionalColumnInfo info = new AdditionalColumnInfo(
                                0,
                                0,
                                0,
                                false);

            string nativeType = reader["DATA_TYPE"].ToString();
            if (nativeType == "varchar" || nativeType == "char" || nativeType == "nvarchar" || nativeType == "nchar"
                || nativeType == "varbinary" || nativeType == "binary")
            {
                // CHARACTER_MAXIMUM_LENGTH holds a character count, so for nvarchar it is half the
                // byte length. A max-length column reports -1, which is stored here unchanged. The
                // cast to int assumes the value is never DBNull for the six types listed.
                info.Size = (int)(reader["CHARACTER_MAXIMUM_LENGTH"]);
            }
            if (nativeType == "bigint" || nativeType == "decimal" || nativeType == "int" || nativeType == "money" 
                || nativeType == "numeric" || nativeType == "smallint" || nativeType == "smallmoney"
                || nativeType == "tinyint")
            {
                // NUMERIC_PRECISION comes back as tinyint, so it has to be unboxed as byte.
                // Unboxing it as int would throw an InvalidCastException.
                info.Precision = (byte)reader["NUMERIC_PRECISION"];
                // NUMERIC_SCALE comes back as int, unlike precision, so the two unbox casts differ
                // on purpose. For decimal(10,2) the result is Precision 10 and Scale 2.
                info.Scale = (int)(reader["NUMERIC_SCALE"]);
            }
            // Only the precision is read for float and real, because these types carry no scale
            // and NUMERIC_SCALE is null for them. Casting that null to int would throw.
            if (nativeType == "float" || nativeType == "real")
            {
                info.Precision = (byte)reader["NUMERIC_PRECISION"];
            }
            if (reader["IS_NULLABLE"] != System.DBNull.Value)
            {
                string isNullable = (string)(reader["IS_NULLABLE"]);
                // IS_NULLABLE holds "YES" or "NO". The comparison ignores case, so either "YES" or
                // "yes" sets AllowDbNull to true.
                info.AllowDbNull = ("yes" == isNullable.ToLower());
            }
            return info;
        }

        /// <summary>
        /// Adds a text parameter to the provided command.
        /// </summary>
        /// <param name="command">The command</param>
        /// <param name="name">The parameter name</param>
        /// <param name="value">The parameter value</param>
        private static void AddTextParameter(SqlCommand command, string name, string value)
        {
            // A null value is sent as an empty string, because AddWithValue with a null value
            // sends no value at all and the command fails. The empty string then simply matches no
            // rows.
            command.Parameters.AddWithValue(name, value ?? string.Empty);
        }

        /// <summary>
        /// Quotes the provided object name for use in a T-SQL statement.
        /// </summary>
        /// <param name="name">The object name</param>
        /// <returns>The quoted object name</returns>
        private static string QuoteIdentifier(string name)
        {
            // Each closing bracket is doubled, so a name such as a]b becomes [a]]b], and a name
            // containing brackets or spaces still reads as one identifier.
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Initializes the schema provider
        /// </summary>
        /// <param name="name">The provider name</param>
        /// <param name="configValue">The configuration values</param>
        public override void Initialize(string name, NameValueCollection configValue)
        {
        }

        /// <summary>
        /// Gets the name of this schema provider
        /// </summary>
        public override string Name
        {
            get { return "MSSql2005DBSchemaProvider"; }
        }
    }
}
