// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// Runs T-SQL batches on one in-memory SQLite database: what SQLite can run is handed on, after
    /// the few rewrites it needs; CREATE PROCEDURE, CREATE SCHEMA, EXEC and SET FMTONLY are handled here.
    /// </summary>
    public class SqlEngine
    {
        #region Members
        private string databaseName;
        private SqliteConnection connection;
        private Catalog catalog;
        #endregion

        #region Properties
        public string DatabaseName { get { return databaseName; } }
        #endregion

        public SqlEngine(string databaseName)
        {
            this.databaseName = databaseName;
            SqliteFunction.RegisterFunction(typeof(ObjectIdFunction));
            SqliteFunction.RegisterFunction(typeof(ColumnPropertyFunction));
            SqliteFunction.RegisterFunction(typeof(SchemaIdFunction));
            connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            catalog = new Catalog(connection, databaseName);
            catalog.Refresh(connection);
        }

        /// <summary>
        /// Runs a script whose batches are split at GO lines; the first failing batch throws.
        /// </summary>
        public void RunScript(string path)
        {
            bool fmtOnly = false;
            foreach (string batch in Regex.Split(File.ReadAllText(path), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length > 0) Execute(batch, null, ref fmtOnly);
            }
        }

        #region Execute
        /// <summary>
        /// One batch, with the parameters that sp_executesql binds.
        /// </summary>
        public List<ResultSet> Execute(string batch, IDictionary<string, object> parameters, ref bool fmtOnly)
        {
            lock (this)
            {
                string sql = SetOptions(batch, ref fmtOnly);
                string statement = Regex.Replace(sql, @"^(\s+|--[^\n]*\n|/\*.*?\*/)*", "", RegexOptions.Singleline);
                Match create = Regex.Match(statement, @"^CREATE\s+(PROC|PROCEDURE|VIEW)\s+(?:\[?(\w+)\]?\.)?\[?(\w+)\]?", RegexOptions.IgnoreCase);
                if (create.Success && create.Groups[1].Value.ToUpperInvariant().StartsWith("PROC"))
                {
                    // Procedures are keyed by bare name and any schema in CREATE PROCEDURE is
                    // dropped, so same-named procedures of two schemas replace each other, where
                    // SQL Server keeps one per schema.
                    StoredProcedure procedure = ParseProcedure(create.Groups[3].Value, sql.Trim(), statement.Substring(create.Length));
                    catalog.Procedures[procedure.Name] = procedure;
                    catalog.Refresh(connection);
                    return new List<ResultSet>();
                }
                if (create.Success) catalog.ViewTexts[Catalog.QualifiedName(create.Groups[2].Success ? create.Groups[2].Value : "dbo", create.Groups[3].Value)] = sql.Trim();
                Match schema = Regex.Match(statement, @"^CREATE\s+SCHEMA\s+\[?(\w+)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
                if (schema.Success)
                {
                    catalog.AddSchema(connection, schema.Groups[1].Value);
                    return new List<ResultSet>();
                }

                Match exec = Regex.Match(statement, @"^EXEC(UTE)?\s+(\[?dbo\]?\.)?\[?(\w+)\]?\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (exec.Success)
                {
                    List<KeyValuePair<string, object>> args = ParseArguments(exec.Groups[4].Value);
                    if (!exec.Groups[3].Value.Equals("sp_addextendedproperty", StringComparison.OrdinalIgnoreCase))
                        return RunProcedure(exec.Groups[3].Value, args, fmtOnly);
                    Dictionary<string, object> named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    foreach (KeyValuePair<string, object> arg in args) named[arg.Key] = arg.Value;
                    catalog.AddExtendedProperty(connection, named);
                    return new List<ResultSet>();
                }

                if (statement.Trim().Length == 0) return new List<ResultSet>();
                List<ResultSet> results = Run(Translate(sql), parameters, fmtOnly);
                if (Regex.IsMatch(statement, @"\b(CREATE|ALTER|DROP)\s+(TABLE|VIEW|INDEX|UNIQUE)\b", RegexOptions.IgnoreCase))
                    catalog.Refresh(connection);
                return results;
            }
        }

        /// <summary>
        /// A stored procedure called over RPC, with positional or named arguments.
        /// </summary>
        public List<ResultSet> ExecuteProcedure(string name, List<KeyValuePair<string, object>> args, bool fmtOnly)
        {
            lock (this)
            {
                return RunProcedure(Regex.Replace(name, @"^(\[?dbo\]?\.)|[\[\]]", ""), args, fmtOnly);
            }
        }

        private List<ResultSet> RunProcedure(string name, List<KeyValuePair<string, object>> args, bool fmtOnly)
        {
            StoredProcedure procedure;
            if (!catalog.Procedures.TryGetValue(name, out procedure))
                throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
            Dictionary<string, object> bound = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < procedure.Parameters.Count; i++)
            {
                ProcedureParameter parameter = procedure.Parameters[i];
                // A parameter with no default and no argument is bound to NULL here, where SQL
                // Server fails the call for a missing parameter; OUTPUT parameters are never
                // passed back to the caller.
                object value = parameter.DefaultValue;
                for (int a = 0; a < args.Count; a++)
                    if ((args[a].Key.Length == 0 && a == i) || args[a].Key.Equals(parameter.Name, StringComparison.OrdinalIgnoreCase)) value = args[a].Value;
                bound[parameter.Name] = value;
            }
            return Run(Translate(SetOptions(procedure.Body, ref fmtOnly)), bound, fmtOnly);
        }
        #endregion

        #region SQLite
        /// <summary>
        /// Runs on SQLite and reads every result; under FMTONLY only the columns come back.
        /// </summary>
        private List<ResultSet> Run(string sql, IDictionary<string, object> parameters, bool fmtOnly)
        {
            List<ResultSet> results = new List<ResultSet>();
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                if (parameters != null)
                    foreach (KeyValuePair<string, object> parameter in parameters)
                        if (Regex.IsMatch(sql, Regex.Escape(parameter.Key) + @"\b", RegexOptions.IgnoreCase))
                            command.Parameters.Add(new SqliteParameter(parameter.Key, parameter.Value ?? DBNull.Value));
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount == 0) continue;
                        ResultSet result = new ResultSet();
                        while (reader.Read())
                        {
                            object[] values = new object[reader.FieldCount];
                            reader.GetValues(values);
                            // Under FMTONLY the statement still runs and its rows are read, only
                            // not kept, so an INSERT, UPDATE or DELETE still changes data; SQL
                            // Server under SET FMTONLY ON returns only metadata without running
                            // the statements.
                            if (!fmtOnly) result.Rows.Add(values);
                        }
                        DataTable schema = reader.GetSchemaTable();
                        for (int i = 0; i < reader.FieldCount; i++) result.Columns.Add(Describe(reader, schema.Rows[i], i, result.Rows));
                        results.Add(result);
                    } while (reader.NextResult());
                    if (results.Count == 0)
                    {
                        ResultSet count = new ResultSet();
                        count.RowsAffected = reader.RecordsAffected;
                        results.Add(count);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// The column's declared type, or the type of its first value; nullability, identity and
        /// updatability from the table column it comes from.
        /// </summary>
        private ResultColumn Describe(SqliteDataReader reader, DataRow schema, int ordinal, List<object[]> rows)
        {
            ResultColumn column = new ResultColumn();
            column.Name = reader.GetName(ordinal);
            column.Type = SqlType.Parse(reader.GetDataTypeName(ordinal));
            foreach (object[] row in rows)
                if (column.Type == null && row[ordinal] != null && !(row[ordinal] is DBNull)) column.Type = SqlType.FromValue(row[ordinal]);
            if (column.Type == null) column.Type = SqlType.Parse("nvarchar(4000)");

            string table = schema["BaseTableName"] as string;
            string source = schema["BaseColumnName"] as string;
            if (!string.IsNullOrEmpty(table) && schema["BaseCatalogName"] as string != "main") table = schema["BaseCatalogName"] + "." + table;
            bool? nullable = string.IsNullOrEmpty(table) ? null : catalog.IsNullable(table, source);
            if (nullable.HasValue)
            {
                column.TableName = table;
                column.AllowDBNull = nullable.Value;
                column.IsIdentity = catalog.IdentityColumns.Contains(table + "." + source);
                column.IsUpdatable = !column.IsIdentity;
            }
            return column;
        }
        #endregion

        #region T-SQL
        /// <summary>
        /// Takes the SET option statements off the start and end of a batch; FMTONLY is kept, the
        /// others have no effect here.
        /// </summary>
        private static string SetOptions(string batch, ref bool fmtOnly)
        {
            // Every SET option but FMTONLY is removed and ignored, where SQL Server applies it
            // (NOCOUNT, ANSI_NULLS and the like); only options at the very start or end of the
            // batch are seen, and others are passed on to SQLite.
            Regex option = new Regex(@"^\s*SET\s+(\w+)\s+(ON|OFF)\s*;?|SET\s+(\w+)\s+(ON|OFF)\s*;?\s*$", RegexOptions.IgnoreCase);
            for (Match m = option.Match(batch); m.Success; m = option.Match(batch))
            {
                string name = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Value;
                string value = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[4].Value;
                if (name.Equals("FMTONLY", StringComparison.OrdinalIgnoreCase)) fmtOnly = value.Equals("ON", StringComparison.OrdinalIgnoreCase);
                batch = batch.Remove(m.Index, m.Length);
            }
            return batch;
        }

        /// <summary>
        /// N'' literals, the dbo schema, IDENTITY columns (kept as SQLite's INTEGER key) and
        /// (NON)CLUSTERED, which SQLite does not take.
        /// </summary>
        private string Translate(string sql)
        {
            StringBuilder text = new StringBuilder();
            bool inString = false;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'') inString = !inString;
                if (!inString && (c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'' && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_')) continue;
                text.Append(c);
            }
            sql = Regex.Replace(text.ToString(), @"(\[dbo\]|\bdbo)\s*\.\s*", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\b(NON)?CLUSTERED\b", "", RegexOptions.IgnoreCase);
            Match table = Regex.Match(sql, @"CREATE\s+TABLE\s+((?:\[?\w+\]?\.)?\[?\w+\]?)", RegexOptions.IgnoreCase);
            if (table.Success)
            {
                foreach (Match m in Regex.Matches(sql, @"\[?(\w+)\]?\s+int\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", RegexOptions.IgnoreCase))
                    catalog.IdentityColumns.Add(Regex.Replace(table.Groups[1].Value, @"[\[\]]", "") + "." + m.Groups[1].Value);
                // The seed and increment are dropped and only int IDENTITY is rewritten, where SQL
                // Server starts and steps the identity by them and also takes other integer types.
                sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "INTEGER", RegexOptions.IgnoreCase);
            }
            return sql;
        }

        /// <summary>
        /// "@p type [= default] [OUTPUT], ... AS body" after CREATE PROCEDURE name.
        /// </summary>
        private static StoredProcedure ParseProcedure(string name, string text, string rest)
        {
            StoredProcedure procedure = new StoredProcedure();
            procedure.Name = name;
            procedure.Text = text;
            procedure.Created = DateTime.Now;
            Match m = Regex.Match(rest, @"^(.*?)\bAS\b(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success) throw new InvalidOperationException("Incorrect syntax near '" + name + "': AS expected.");
            procedure.Body = m.Groups[2].Value.Trim();
            string declarations = m.Groups[1].Value.Trim().TrimStart('(').TrimEnd(')');
            foreach (Match p in Regex.Matches(declarations, @"(@\w+)\s+(\w+(?:\s*\([^)]*\))?)(?:\s*=\s*('[^']*'|[\w.-]+))?(\s+(OUT|OUTPUT))?", RegexOptions.IgnoreCase))
            {
                ProcedureParameter parameter = new ProcedureParameter();
                parameter.Name = p.Groups[1].Value;
                parameter.Type = SqlType.Parse(p.Groups[2].Value);
                parameter.DefaultValue = p.Groups[3].Success ? Literal(p.Groups[3].Value) : DBNull.Value;
                parameter.IsOutput = p.Groups[4].Success;
                procedure.Parameters.Add(parameter);
            }
            return procedure;
        }

        /// <summary>
        /// EXEC arguments: "@name = literal" or "literal", separated by commas.
        /// </summary>
        private static List<KeyValuePair<string, object>> ParseArguments(string text)
        {
            List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>();
            foreach (Match m in Regex.Matches(text, @"(?:(@\w+)\s*=\s*)?(N?'(?:[^']|'')*'|[^,;\s]+)\s*(?:OUTPUT|OUT)?\s*(,|;|$)", RegexOptions.IgnoreCase))
                args.Add(new KeyValuePair<string, object>(m.Groups[1].Value, Literal(m.Groups[2].Value)));
            return args;
        }

        private static object Literal(string text)
        {
            Match quoted = Regex.Match(text, @"^N?'((?:[^']|'')*)'$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (quoted.Success) return quoted.Groups[1].Value.Replace("''", "'");
            if (text.Equals("NULL", StringComparison.OrdinalIgnoreCase)) return DBNull.Value;
            long integer;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer)) return integer;
            decimal number;
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number)) return number;
            return text;
        }
        #endregion
    }
}
