/*
 * Property value that describes a database source: a connection string and a schema provider name,
 * plus the loaded table schemas and the selected table. The two schema members carry XmlIgnore, so
 * XML serialization writes only the two strings.
 */
using System;
using System.Web.UI;
using System.Xml.Serialization;
using ProviderUtil = SmartCodeGen.WebUtil.Util;
using PropertyCollection = SmartCodeGen.WebUtil.PropTypes;

namespace SmartCodeGen.WebUtil.PropTypes
{
    [Serializable]
    public class ScSqlTablesProperty
    {
        private string connectionString;
        private Providers.TableSchemaCollection tableSchemaCollection;
        private Providers.TableSchema currentTableSchema;
        /// <summary>
        /// Starts as an empty string, unlike connectionString, which stays null until it is set.
        /// </summary>
        private string databaseSchemaProvider = string.Empty;

        public ScSqlTablesProperty()
        {
        }

        public ScSqlTablesProperty(string connectionString, string databaseSchemaProvider)
        {
            this.connectionString = connectionString;
            this.databaseSchemaProvider = databaseSchemaProvider;
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public string DatabaseSchemaProvider
        {
            get { return databaseSchemaProvider; }
            set { databaseSchemaProvider = value; }
        }

        /// <summary>
        /// Kept out of XML output, so after XML deserialization it is null until set again.
        /// </summary>
        [XmlIgnore]
        public Providers.TableSchemaCollection TableSchemaCollection
        {
            get { return tableSchemaCollection; }
            set { tableSchemaCollection = value; }
        }

        [XmlIgnore]
        public Providers.TableSchema CurrentTableSchema
        {
            get { return currentTableSchema; }
            set { currentTableSchema = value; }
        }
    }

}
