// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// SQL Server's catalog views, computed from SQLite's own schema after each DDL statement and
    /// kept as tables in the attached databases INFORMATION_SCHEMA and sys.
    /// </summary>
    public class Catalog
    {
        #region Schema
        private const string Text = "nvarchar(128) COLLATE NOCASE";
        private static readonly string[] Tables = new string[] {
            "INFORMATION_SCHEMA.TABLES(TABLE_CATALOG " + Text + ", TABLE_SCHEMA " + Text + ", TABLE_NAME " + Text + ", TABLE_TYPE varchar(10) COLLATE NOCASE)",
            "INFORMATION_SCHEMA.COLUMNS(TABLE_CATALOG " + Text + ", TABLE_SCHEMA " + Text + ", TABLE_NAME " + Text + ", COLUMN_NAME " + Text + ", ORDINAL_POSITION int, COLUMN_DEFAULT nvarchar(4000), IS_NULLABLE varchar(3) COLLATE NOCASE, DATA_TYPE " + Text + ", CHARACTER_MAXIMUM_LENGTH int, NUMERIC_PRECISION tinyint, NUMERIC_SCALE int, CHARACTER_SET_NAME " + Text + ", COLLATION_NAME " + Text + ")",
            "INFORMATION_SCHEMA.TABLE_CONSTRAINTS(CONSTRAINT_CATALOG " + Text + ", CONSTRAINT_SCHEMA " + Text + ", CONSTRAINT_NAME " + Text + ", TABLE_CATALOG " + Text + ", TABLE_SCHEMA " + Text + ", TABLE_NAME " + Text + ", CONSTRAINT_TYPE varchar(11) COLLATE NOCASE, IS_DEFERRABLE varchar(2), INITIALLY_DEFERRED varchar(2))",
            "INFORMATION_SCHEMA.KEY_COLUMN_USAGE(CONSTRAINT_CATALOG " + Text + ", CONSTRAINT_SCHEMA " + Text + ", CONSTRAINT_NAME " + Text + ", TABLE_CATALOG " + Text + ", TABLE_SCHEMA " + Text + ", TABLE_NAME " + Text + ", COLUMN_NAME " + Text + ", ORDINAL_POSITION int)",
            "INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS(CONSTRAINT_CATALOG " + Text + ", CONSTRAINT_SCHEMA " + Text + ", CONSTRAINT_NAME " + Text + ", UNIQUE_CONSTRAINT_CATALOG " + Text + ", UNIQUE_CONSTRAINT_SCHEMA " + Text + ", UNIQUE_CONSTRAINT_NAME " + Text + ", MATCH_OPTION varchar(7), UPDATE_RULE varchar(11), DELETE_RULE varchar(11))",
            "INFORMATION_SCHEMA.VIEWS(TABLE_CATALOG " + Text + ", TABLE_SCHEMA " + Text + ", TABLE_NAME " + Text + ", VIEW_DEFINITION nvarchar(4000) COLLATE NOCASE, CHECK_OPTION varchar(7), IS_UPDATABLE varchar(2))",
            "INFORMATION_SCHEMA.ROUTINES(ROUTINE_CATALOG " + Text + ", ROUTINE_SCHEMA " + Text + ", ROUTINE_NAME " + Text + ", ROUTINE_TYPE nvarchar(20), ROUTINE_DEFINITION nvarchar(4000), CREATED datetime, LAST_ALTERED datetime)",
            "INFORMATION_SCHEMA.PARAMETERS(SPECIFIC_CATALOG " + Text + ", SPECIFIC_SCHEMA " + Text + ", SPECIFIC_NAME " + Text + ", ORDINAL_POSITION int, PARAMETER_MODE nvarchar(10) COLLATE NOCASE, IS_RESULT nvarchar(10), PARAMETER_NAME " + Text + ", DATA_TYPE " + Text + ", CHARACTER_MAXIMUM_LENGTH int, NUMERIC_PRECISION tinyint, NUMERIC_SCALE int)",
            "sys.sysobjects(name " + Text + ", id int, xtype char(2), uid smallint, crdate datetime, refdate datetime)",
            "sys.extended_properties(class tinyint, class_desc nvarchar(60), major_id int, minor_id int, name " + Text + ", value nvarchar(4000))"
        };
        #endregion

        #region Members
        /// <summary>The catalog of the running server, which OBJECT_ID and COLUMNPROPERTY read.</summary>
        private static Catalog current;

        private string database;
        private Dictionary<string, int> objectIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, DateTime> created = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, int> columnIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private HashSet<string> identityColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> viewTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, StoredProcedure> procedures = new Dictionary<string, StoredProcedure>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, bool> columnNullable = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        /// <summary>dbo, kept in SQLite's main database, then each schema that CREATE SCHEMA attached.</summary>
        private List<string> schemas = new List<string>(new string[] { "dbo" });
        #endregion

        #region Properties
        public static Catalog Current { get { return current; } }
        public Dictionary<string, string> ViewTexts { get { return viewTexts; } }
        public Dictionary<string, StoredProcedure> Procedures { get { return procedures; } }
        public HashSet<string> IdentityColumns { get { return identityColumns; } }
        #endregion

        public Catalog(SqliteConnection connection, string database)
        {
            this.database = database;
            current = this;
            Run(connection, "ATTACH ':memory:' AS INFORMATION_SCHEMA; ATTACH ':memory:' AS sys", null);
            foreach (string table in Tables) Run(connection, "CREATE TABLE " + table, null);
        }

        #region Lookups
        /// <summary>OBJECT_ID: the id of a table, view, procedure or constraint, or null.</summary>
        public object ObjectId(string name)
        {
            int id;
            // Only a leading dbo. and square brackets are stripped, so a name qualified with a
            // database, such as Db.dbo.T, gives null here, where SQL Server's OBJECT_ID resolves
            // it.
            if (name != null && objectIds.TryGetValue(Regex.Replace(name, @"^(\[?dbo\]?\.)|[\[\]]", ""), out id)) return id;
            return DBNull.Value;
        }

        /// <summary>COLUMNPROPERTY: 'IsIdentity' and 'ColumnId' of a table's column, or null.</summary>
        public object ColumnProperty(object objectId, string column, string property)
        {
            foreach (KeyValuePair<string, int> entry in objectIds)
            {
                if (objectId == null || !entry.Value.Equals(Convert.ToInt32(objectId))) continue;
                string key = entry.Key + "." + column;
                if (!columnIds.ContainsKey(key)) return DBNull.Value;
                if (string.Equals(property, "IsIdentity", StringComparison.OrdinalIgnoreCase)) return identityColumns.Contains(key) ? 1 : 0;
                // Any other property name gives null here, while SQL Server's COLUMNPROPERTY also
                // answers ones such as AllowsNull and Precision.
                if (string.Equals(property, "ColumnId", StringComparison.OrdinalIgnoreCase)) return columnIds[key];
            }
            return DBNull.Value;
        }

        /// <summary>SCHEMA_ID: 1 for dbo, 5 on for the schemas created after it, or null.</summary>
        public object SchemaId(string name)
        {
            int index = schemas.FindIndex(delegate(string schema) { return schema.Equals(name, StringComparison.OrdinalIgnoreCase); });
            // SQL Server also gives ids to its built-in schemas, guest 2, INFORMATION_SCHEMA 3 and
            // sys 4; here those names give null.
            if (index < 0) return DBNull.Value;
            return index == 0 ? 1 : 4 + index;
        }

        /// <summary>Null when the table has no such column.</summary>
        public bool? IsNullable(string table, string column)
        {
            bool nullable;
            if (columnNullable.TryGetValue(table + "." + column, out nullable)) return nullable;
            return null;
        }

        /// <summary>
        /// How the lookups know an object: its name in dbo, schema.name elsewhere.
        /// </summary>
        public static string QualifiedName(string schema, string name)
        {
            return schema == "dbo" ? name : schema + "." + name;
        }

        private int Id(string name, DateTime now)
        {
            // Ids here are 1000 plus the number of names already known, e.g. the third name gets
            // 1002; SQL Server assigns its own object ids.
            if (!objectIds.ContainsKey(name)) objectIds[name] = 1000 + objectIds.Count;
            if (!created.ContainsKey(name)) created[name] = now;
            return objectIds[name];
        }
        #endregion

        #region Schemas
        /// <summary>
        /// CREATE SCHEMA: a new SQLite database attached under the schema's name.
        /// </summary>
        public void AddSchema(SqliteConnection connection, string name)
        {
            Run(connection, "ATTACH ':memory:' AS " + name, null);
            schemas.Add(name);
            Refresh(connection);
        }
        #endregion

        #region Extended properties
        /// <summary>
        /// sp_addextendedproperty: on the database, or on an object (level 1) and its column
        /// (level 2).
        /// </summary>
        public void AddExtendedProperty(SqliteConnection connection, IDictionary<string, object> args)
        {
            // Only the level-1 and level-2 names are read. The level types and @level0name are
            // ignored, so the schema can come only from level1name. A duplicate property is
            // inserted again, where SQL Server raises an error.
            object level1 = Arg(args, "@level1name");
            object level2 = Arg(args, "@level2name");
            int major = 0, minor = 0;
            if (level1 != DBNull.Value)
            {
                object id = ObjectId(level1.ToString());
                if (id == DBNull.Value) throw new InvalidOperationException("Object is invalid. Extended properties are not permitted on '" + level1 + "'.");
                major = (int)id;
                if (level2 != DBNull.Value)
                {
                    object column = ColumnProperty(major, level2.ToString(), "ColumnId");
                    if (column == DBNull.Value) throw new InvalidOperationException("Object is invalid. Extended properties are not permitted on '" + level1 + "." + level2 + "'.");
                    minor = (int)column;
                }
            }
            // The value is stored in an nvarchar(4000) column here, where SQL Server's
            // sys.extended_properties holds a sql_variant.
            Run(connection, "INSERT INTO sys.extended_properties VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                new object[] { major == 0 ? 0 : 1, major == 0 ? "DATABASE" : "OBJECT_OR_COLUMN", major, minor, Arg(args, "@name"), Arg(args, "@value") });
        }

        private static object Arg(IDictionary<string, object> args, string name)
        {
            object value;
            return args.TryGetValue(name, out value) && value != null ? value : DBNull.Value;
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Rebuilds every catalog table from sqlite_master and the table_info, index_list,
        /// index_info and foreign_key_list pragmas.
        /// </summary>
        public void Refresh(SqliteConnection connection)
        {
            DateTime now = DateTime.Now;
            // Extended properties are kept: only sp_addextendedproperty writes them.
            foreach (string table in Tables)
                if (!table.StartsWith("sys.extended_properties")) Run(connection, "DELETE FROM " + table.Substring(0, table.IndexOf('(')), null);
            columnIds.Clear();
            columnNullable.Clear();

            DataTable objects = new DataTable();
            foreach (string schema in schemas)
                objects.Merge(Query(connection, "SELECT " + Quote(schema) + " AS owner, type, name, sql FROM " + (schema == "dbo" ? "main" : schema) + ".sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%' ORDER BY rowid"));
            Dictionary<string, List<string[]>> keys = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in objects.Rows)
            {
                string owner = (string)row["owner"];
                string pragma = "PRAGMA " + (owner == "dbo" ? "main" : owner) + ".";
                string name = (string)row["name"];
                string qualified = QualifiedName(owner, name);
                bool isView = (string)row["type"] == "view";
                int id = Id(qualified, now);
                Run(connection, "INSERT INTO INFORMATION_SCHEMA.TABLES VALUES (@p0, @p3, @p1, @p2)", new object[] { database, name, isView ? "VIEW" : "BASE TABLE", owner });
                Run(connection, "INSERT INTO sys.sysobjects VALUES (@p0, @p1, @p2, @p4, @p3, @p3)", new object[] { name, id, isView ? "V" : "U", created[qualified], SchemaId(owner) });
                if (isView)
                {
                    string text;
                    if (!viewTexts.TryGetValue(qualified, out text)) text = (string)row["sql"];
                    // CHECK_OPTION is always NONE here, while SQL Server reports CASCADE for a
                    // view made WITH CHECK OPTION.
                    Run(connection, "INSERT INTO INFORMATION_SCHEMA.VIEWS VALUES (@p0, @p3, @p1, @p2, 'NONE', 'NO')", new object[] { database, name, text, owner });
                }

                List<string> primaryKey = new List<string>();
                foreach (DataRow column in Query(connection, pragma + "table_info(" + Quote(name) + ")").Rows)
                {
                    string columnName = (string)column["name"];
                    int ordinal = Convert.ToInt32(column["cid"]) + 1;
                    bool inKey = Convert.ToInt32(column["pk"]) > 0;
                    if (inKey) primaryKey.Add(columnName);
                    bool nullable = Convert.ToInt32(column["notnull"]) == 0 && !inKey;
                    SqlType type = SqlType.Parse(column["type"] as string) ?? SqlType.Parse("nvarchar(4000)");
                    columnIds[qualified + "." + columnName] = ordinal;
                    columnNullable[qualified + "." + columnName] = nullable;
                    // COLLATION_NAME is fixed for every character column here, where SQL Server
                    // reports the column's own collation.
                    Run(connection, "INSERT INTO INFORMATION_SCHEMA.COLUMNS VALUES (@p0, @p12, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                        new object[] { database, name, columnName, ordinal, column["dflt_value"], nullable ? "YES" : "NO", type.Name,
                            type.CharacterMaximumLength, type.NumericPrecision, type.NumericScale,
                            type.IsCharacter ? (type.Name.StartsWith("n") ? "UNICODE" : "iso_1") : null,
                            type.IsCharacter ? "SQL_Latin1_General_CP1_CI_AS" : null, owner });
                }
                if (isView) continue;

                // Only primary key, unique and foreign key constraints are listed; SQL Server also
                // lists CHECK constraints in TABLE_CONSTRAINTS.
                List<string[]> tableKeys = new List<string[]>();
                // Unnamed constraints get names such as PK_table here; SQL Server makes up names
                // that end in a generated suffix.
                if (primaryKey.Count > 0) tableKeys.Add(Key("PRIMARY KEY", ConstraintName((string)row["sql"], "PRIMARY\\s+KEY", primaryKey, "PK_" + name), primaryKey));
                foreach (DataRow index in Query(connection, pragma + "index_list(" + Quote(name) + ")").Rows)
                {
                    if ((string)index["origin"] != "u") continue;
                    List<string> columns = new List<string>();
                    foreach (DataRow member in Query(connection, pragma + "index_info(" + Quote((string)index["name"]) + ")").Rows) columns.Add((string)member["name"]);
                    tableKeys.Add(Key("UNIQUE", ConstraintName((string)row["sql"], "UNIQUE", columns, "UQ_" + name + "_" + string.Join("_", columns.ToArray())), columns));
                }
                keys[qualified] = tableKeys;
            }

            foreach (DataRow row in objects.Rows)
            {
                string owner = (string)row["owner"];
                string name = (string)row["name"];
                if (!keys.ContainsKey(QualifiedName(owner, name))) continue;
                List<string[]> tableKeys = keys[QualifiedName(owner, name)];
                Dictionary<long, List<DataRow>> foreignKeys = new Dictionary<long, List<DataRow>>();
                foreach (DataRow member in Query(connection, "PRAGMA " + (owner == "dbo" ? "main" : owner) + ".foreign_key_list(" + Quote(name) + ")").Rows)
                {
                    long fk = Convert.ToInt64(member["id"]);
                    if (!foreignKeys.ContainsKey(fk)) foreignKeys[fk] = new List<DataRow>();
                    foreignKeys[fk].Add(member);
                }
                foreach (List<DataRow> members in foreignKeys.Values)
                {
                    string referenced = QualifiedName(owner, (string)members[0]["table"]);
                    List<string> from = new List<string>(), to = new List<string>();
                    foreach (DataRow member in members)
                    {
                        from.Add((string)member["from"]);
                        if (member["to"] is string) to.Add((string)member["to"]);
                    }
                    string unique = null;
                    if (keys.ContainsKey(referenced))
                        foreach (string[] key in keys[referenced])
                            if ((to.Count == 0 && key[0] == "PRIMARY KEY") || string.Join(",", key, 2, key.Length - 2).Equals(string.Join(",", to.ToArray()), StringComparison.OrdinalIgnoreCase))
                            {
                                unique = key[1];
                                break;
                            }
                    string[] foreignKey = Key("FOREIGN KEY", ConstraintName((string)row["sql"], "FOREIGN\\s+KEY", from, "FK_" + name + "_" + (string)members[0]["table"]), from);
                    tableKeys.Add(foreignKey);
                    // UPDATE_RULE and DELETE_RULE are always NO ACTION here, even for a key
                    // declared ON DELETE CASCADE, which SQL Server reports as CASCADE.
                    Run(connection, "INSERT INTO INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS VALUES (@p0, @p3, @p1, @p0, @p3, @p2, 'SIMPLE', 'NO ACTION', 'NO ACTION')", new object[] { database, foreignKey[1], unique, owner });
                }
                foreach (string[] key in tableKeys)
                {
                    string constraint = QualifiedName(owner, key[1]);
                    Run(connection, "INSERT INTO INFORMATION_SCHEMA.TABLE_CONSTRAINTS VALUES (@p0, @p4, @p1, @p0, @p4, @p2, @p3, 'NO', 'NO')", new object[] { database, key[1], name, key[0], owner });
                    Run(connection, "INSERT INTO sys.sysobjects VALUES (@p0, @p1, @p2, @p4, @p3, @p3)",
                        new object[] { key[1], Id(constraint, now), key[0] == "PRIMARY KEY" ? "PK" : key[0] == "UNIQUE" ? "UQ" : "F", created[constraint], SchemaId(owner) });
                    for (int i = 2; i < key.Length; i++)
                        Run(connection, "INSERT INTO INFORMATION_SCHEMA.KEY_COLUMN_USAGE VALUES (@p0, @p5, @p1, @p0, @p5, @p2, @p3, @p4)", new object[] { database, key[1], name, key[i], i - 1, owner });
                }
            }

            foreach (StoredProcedure procedure in procedures.Values)
            {
                // Every procedure is put in dbo with LAST_ALTERED equal to CREATED; SQL Server
                // keeps the procedure's own schema and updates LAST_ALTERED on ALTER.
                Run(connection, "INSERT INTO INFORMATION_SCHEMA.ROUTINES VALUES (@p0, 'dbo', @p1, 'PROCEDURE', @p2, @p3, @p3)", new object[] { database, procedure.Name, procedure.Text, procedure.Created });
                Run(connection, "INSERT INTO sys.sysobjects VALUES (@p0, @p1, 'P', 1, @p2, @p2)", new object[] { procedure.Name, Id(procedure.Name, procedure.Created), procedure.Created });
                for (int i = 0; i < procedure.Parameters.Count; i++)
                {
                    ProcedureParameter parameter = procedure.Parameters[i];
                    Run(connection, "INSERT INTO INFORMATION_SCHEMA.PARAMETERS VALUES (@p0, 'dbo', @p1, @p2, @p3, 'NO', @p4, @p5, @p6, @p7, @p8)",
                        new object[] { database, procedure.Name, i + 1, parameter.IsOutput ? "INOUT" : "IN", parameter.Name, parameter.Type.Name,
                            parameter.Type.CharacterMaximumLength, parameter.Type.NumericPrecision, parameter.Type.NumericScale });
                }
            }
        }

        private static string[] Key(string type, string name, List<string> columns)
        {
            List<string> key = new List<string>();
            key.Add(type);
            key.Add(name);
            key.AddRange(columns);
            return key.ToArray();
        }

        /// <summary>
        /// The name that "CONSTRAINT name &lt;kind&gt; (columns)" gives in the DDL, for these
        /// columns; else the fallback. A column's own PRIMARY KEY has no name in the DDL.
        /// </summary>
        private static string ConstraintName(string ddl, string kind, List<string> columns, string fallback)
        {
            string pattern = @"CONSTRAINT\s+\[?(\w+)\]?\s+" + kind + @"\s*\(([^)]*)\)";
            foreach (Match m in Regex.Matches(ddl ?? string.Empty, pattern, RegexOptions.IgnoreCase))
            {
                string listed = Regex.Replace(m.Groups[2].Value, @"[\s\[\]]|\b(ASC|DESC)\b", "", RegexOptions.IgnoreCase);
                if (listed.Equals(string.Join(",", columns.ToArray()), StringComparison.OrdinalIgnoreCase)) return m.Groups[1].Value;
            }
            Match single = Regex.Match(ddl ?? string.Empty, @"CONSTRAINT\s+\[?(\w+)\]?\s+" + kind + @"\b(?!\s*\()", RegexOptions.IgnoreCase);
            return single.Success && columns.Count == 1 ? single.Groups[1].Value : fallback;
        }
        #endregion

        #region SQLite
        private static string Quote(string name)
        {
            return "'" + name.Replace("'", "''") + "'";
        }

        private static DataTable Query(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                DataTable table = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i), typeof(object));
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
                return table;
            }
        }

        private static void Run(SqliteConnection connection, string sql, object[] values)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                for (int i = 0; values != null && i < values.Length; i++) command.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
                command.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
