/*
 * Checks the parts of SmartCodeGen.Providers that need no server. These are SchemaHelper's type
 * mappings and its generated C# names and defaults, the case rules of the schema collections'
 * indexers, Contains and IndexOf, how Provider splits a configuration element's attributes, and
 * the failure for a provider name that is not configured. Schema objects are built directly with
 * their constructors instead of being read from a database.
 */
using System;
using System.Configuration.Provider;
using System.Data;
using System.Xml;
using SmartCodeGen.Providers;
using Xunit;

namespace SmartCodeGen.Tests
{
    /// <summary>
    /// The rules of SmartCodeGen.Providers that hold without a database.
    /// </summary>
    public class ProvidersTests
    {
        #region Helpers
        /// <summary>
        /// The data source is only given so that tables have a parent schema. None of the helpers
        /// below needs data read through it.
        /// </summary>
        private static DatabaseSchema Database()
        {
            return new DatabaseSchema("Data Source=127.0.0.1", string.Empty);
        }

        /// <summary>
        /// Only the DbType and native type vary between calls. The column is always Col of a
        /// dbo.Orders table, which the name assertions below rely on.
        /// </summary>
        private static ColumnSchema Column(DbType type, string nativeType)
        {
            TableSchema table = new TableSchema(Database(), "Orders", "dbo", DateTime.Now);
            return new ColumnSchema(table, "Col", type, nativeType, 4, 10, 2, true);
        }
        #endregion

        [Fact]
        public void SchemaHelperMapsTypesNamesAndDefaults()
        {
            Assert.Equal(typeof(long), SchemaHelper.GetSystemType(DbType.Int64));
            Assert.Equal(typeof(string), SchemaHelper.GetSystemType(DbType.AnsiStringFixedLength));
            // Xml maps to object in both the DbType and the SqlDbType overloads, while Timestamp
            // maps to byte[] and Money to decimal.
            Assert.Equal(typeof(object), SchemaHelper.GetSystemType(DbType.Xml));
            Assert.Equal(typeof(byte), SchemaHelper.GetSystemType(SqlDbType.TinyInt));
            Assert.Equal(typeof(decimal), SchemaHelper.GetSystemType(SqlDbType.Money));
            Assert.Equal(typeof(byte[]), SchemaHelper.GetSystemType(SqlDbType.Timestamp));
            Assert.Equal(typeof(object), SchemaHelper.GetSystemType(SqlDbType.Xml));

            // Defaults are C# source text, not values. DateTime, String and Boolean columns get an
            // expression, but a Byte column gets "null", so not every value type gets a non-null
            // default.
            Assert.Equal("DateTime.Now", SchemaHelper.GetCSDefaultByType(Column(DbType.DateTime, "datetime")));
            Assert.Equal("String.Empty", SchemaHelper.GetCSDefaultByType(Column(DbType.String, "nvarchar")));
            Assert.Equal("false", SchemaHelper.GetCSDefaultByType(Column(DbType.Boolean, "bit")));
            Assert.Equal("null", SchemaHelper.GetCSDefaultByType(Column(DbType.Byte, "tinyint")));

            ColumnSchema column = Column(DbType.Decimal, "decimal");
            Assert.Equal("decimal", SchemaHelper.GetNativeType(column));
            Assert.Equal("Col", SchemaHelper.GetPropertyName(column));
            Assert.Equal("Orders", SchemaHelper.GetClassName(column.Table));
            // The abstract class name is the class name plus Base, and here both keep the table
            // name Orders unchanged.
            Assert.Equal("OrdersBase", SchemaHelper.GetAbstractClassName(column.Table));
        }

        [Fact]
        public void CollectionLookupsFollowTheirCaseRules()
        {
            DatabaseSchema database = Database();
            TableSchemaCollection tables = new TableSchemaCollection();
            tables.Add(new TableSchema(database, "Orders", "dbo", DateTime.Now));
            tables.Add(new TableSchema(database, "Orders", "sales", DateTime.Now));

            // The single-name indexer is case-sensitive, since "orders" gives null, while IndexOf
            // ignores case. With two tables named Orders, a name alone finds the first one, index
            // 0.
            Assert.Null(tables["orders"]);
            Assert.Same(tables[0], tables["Orders"]);
            Assert.Equal(0, tables.IndexOf("ORDERS"));
            // The owner-and-name indexer ignores case on both parts and returns null when the
            // owner does not match.
            Assert.Same(tables[1], tables["SALES", "orders"]);
            Assert.Null(tables["other", "Orders"]);

            ColumnSchemaCollection columns = new ColumnSchemaCollection();
            columns.Add(new ColumnSchema(tables[0], "Id", DbType.Int32, "int", 4, 10, 0, false));
            // Contains ignores case but the indexer does not, so a true from Contains does not
            // mean that the indexer will return the column.
            Assert.True(columns.Contains("ID"));
            Assert.Null(columns["ID"]);
            Assert.Equal(-1, columns.IndexOf("Name"));

            ExtendedPropertyCollection properties = new ExtendedPropertyCollection();
            properties.Add(new ExtendedProperty("MS_Description", "first", DbType.String));
            properties.Add(new ExtendedProperty("ms_description", "second", DbType.String));
            // The lookup ignores case and, of two names that differ only by case, returns the one
            // added first. A name that is absent gives null.
            Assert.Equal("first", properties["MS_DESCRIPTION"].Value);
            Assert.Null(properties["Caption"]);
        }

        [Fact]
        public void ProviderKeepsNameAndTypeOutOfAttributes()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<add name='Sql' type='A.B, C' connectionStringName='main' />");

            Provider provider = new Provider(doc.DocumentElement.Attributes);

            // The name and type attributes move to their own properties and are removed from
            // Attributes, which keeps only the rest, here connectionStringName.
            Assert.Equal("Sql", provider.Name);
            Assert.Equal("A.B, C", provider.Type);
            Assert.Single(provider.Attributes);
            Assert.Equal("main", provider.Attributes["connectionStringName"]);
        }

        [Fact]
        public void UnknownProviderNameFails()
        {
            // An unknown provider name throws ProviderException both when asked for directly and
            // when a schema object carries that name into a lookup.
            Assert.Throws<ProviderException>(() => DBSchemaProvider.Instance("NoSuchProvider"));
            TableSchema table = new TableSchema(new DatabaseSchema("x", "NoSuchProvider"), "T", "dbo", DateTime.Now);
            Assert.Throws<ProviderException>(() => DBSchema.GetTableColumns(table));
        }
    }
}
