/*
 * Exercises the SmartCodeGen.WebUtil library directly. It checks XML round trips through
 * SmartCodeGenUtil, schema reading through DataSchemaHelper against the shared StandIn server, and
 * the collection types. Serialization tests write to unique temp files and load back into a fresh
 * instance of the same type. The schema test fills twice and expects no duplicated columns. It
 * then checks that a failed fill gives its pooled connection back.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using SmartCodeGen.WebUtil.Objects;
using SmartCodeGen.WebUtil.PropTypes;
using SmartCodeGen.WebUtil.Util;
using Providers = SmartCodeGen.Providers;
using Xunit;

namespace SmartCodeGen.Tests
{
    /// <summary>
    /// SmartCodeGen.WebUtil outside the web host: serialization, the SQL Server schema helper and
    /// the collections.
    /// </summary>
    public class WebUtilTests
    {
        #region Helpers
        private static string TempFile()
        {
            // The GUID name is never created here, which the missing-file assertion relies on.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        }
        #endregion

        [Fact]
        public void SqlTablesPropertyKeepsConnectionAndProviderButNotSchemas()
        {
            SmartCodeGenUtil util = new SmartCodeGenUtil();
            ScSqlTablesProperty property = new ScSqlTablesProperty("Data Source=127.0.0.1,1", "MSSql2005");
            Providers.DatabaseSchema database = new Providers.DatabaseSchema(property.ConnectionString, property.DatabaseSchemaProvider);
            property.TableSchemaCollection = new Providers.TableSchemaCollection();
            property.CurrentTableSchema = new Providers.TableSchema(database, "Orders", "dbo", DateTime.Now);
            property.TableSchemaCollection.Add(property.CurrentTableSchema);
            string path = TempFile();

            util.SerializeObjectToFile(property, path);
            ScSqlTablesProperty loaded = (ScSqlTablesProperty)util.LoadSerializedObjectFromFile(new ScSqlTablesProperty(), path);

            Assert.Equal("Data Source=127.0.0.1,1", loaded.ConnectionString);
            Assert.Equal("MSSql2005", loaded.DatabaseSchemaProvider);
            // The schema objects are not written to the XML, so they load back null while both
            // strings survive.
            Assert.Null(loaded.TableSchemaCollection);
            Assert.Null(loaded.CurrentTableSchema);
        }

        [Fact]
        public void PropertyMapRoundTripsAndFirstMatchWins()
        {
            SmartCodeGenUtil util = new SmartCodeGenUtil();
            PropertyTypeAndUIPropertyMapCollection maps = new PropertyTypeAndUIPropertyMapCollection();
            maps.Add(new PropertyTypeAndUIPropertyMap("System.String", "StringEditor.ascx"));
            maps.Add(new PropertyTypeAndUIPropertyMap("ScEnum", "EnumEditor.ascx"));
            // The same type name is added a second time with another editor, so lookup order
            // decides which one comes back.
            maps.Add(new PropertyTypeAndUIPropertyMap("System.String", "OtherEditor.ascx"));
            string path = TempFile();

            util.SerializeObjectToFile(maps, path);
            PropertyTypeAndUIPropertyMapCollection loaded = (PropertyTypeAndUIPropertyMapCollection)util.LoadSerializedObjectFromFile(new PropertyTypeAndUIPropertyMapCollection(), path);

            // All three entries, the duplicate included, survive the round trip.
            Assert.Equal(3, loaded.Count);
            Assert.Equal("StringEditor.ascx", loaded.GetByTypeName("System.String").PropertyUI);
            Assert.Equal("EnumEditor.ascx", loaded.GetByTypeName("ScEnum").PropertyUI);
            // The lookup is case-sensitive: lower-case system.string finds nothing.
            Assert.Null(loaded.GetByTypeName("system.string"));
            // Loading from a path that does not exist throws instead of returning the passed
            // instance.
            Assert.Throws<FileNotFoundException>(() => util.LoadSerializedObjectFromFile(maps, TempFile()));
        }

        [Fact]
        public void FillSqlDatabaseSchemaReadsColumnsOnceEach()
        {
            DataSchemaHelper helper = new DataSchemaHelper();
            DatabaseSchema database = new DatabaseSchema();
            database.ConnectionString = StandIn.ConnectionString;
            database.TableSchemas = new TableSchemaCollection();
            TableSchema products = new TableSchema();
            products.TableName = "Products";
            database.TableSchemas.Add(products);

            helper.FillSqlDatabaseSchema(database);
            // The second fill on the same database must not append the columns again; otherwise
            // the count below would be eighteen, not nine.
            helper.FillSqlDatabaseSchema(database);

            ColumnSchemaCollection columns = products.ColumnSchemas;
            Assert.Equal(9, columns.Count);
            Assert.Equal("ProductId", columns[0].ColumnName);
            Assert.True(columns[0].IsAutoIncrement);
            Assert.False(columns[0].AllowDBNull);
            Assert.Equal("System.Int32", columns[0].CSType);
            // CSDefaultByType is the C# literal text for a column's default, for example "0" for
            // this Int32 and "String.Empty" for the nvarchar column. Further down come "null",
            // "false" and "DateTime.Now" for other columns.
            Assert.Equal("0", columns[0].CSDefaultByType);
            Assert.Equal(typeof(string), columns[1].DataType);
            Assert.Equal(40, columns[1].ColumnSize);
            Assert.Equal("nvarchar", columns[1].NativeType);
            Assert.Equal("String.Empty", columns[1].CSDefaultByType);
            Assert.True(columns[3].AllowDBNull);
            Assert.Equal("decimal", columns[3].NativeType);
            Assert.Equal("null", columns[5].CSDefaultByType);
            Assert.Equal("false", columns[6].CSDefaultByType);
            Assert.Equal("DateTime.Now", columns[8].CSDefaultByType);
            // ClassName is the table name, and AbstractClassName adds Base to it: Products gives
            // ProductsBase.
            Assert.Equal("Products", columns[0].TableSchema.ClassName);
            Assert.Equal("ProductsBase", products.AbstractClassName);

            // A failed fill gives its connection back, so a pool of one still serves the next.
            string pooled = StandIn.ConnectionString + ";Max Pool Size=1;Connect Timeout=5";
            TableSchema missing = new TableSchema();
            missing.TableName = "NoSuchTable";
            // With Max Pool Size=1, a connection kept by this failed call would make the next fill
            // wait out the 5-second connect timeout and fail.
            Assert.ThrowsAny<SqlException>(() => helper.FillSqlTableSchema(missing, pooled));
            helper.FillSqlTableSchema(products, pooled);
            // Refilling a table that already has columns still gives nine, not a sum.
            Assert.Equal(9, products.ColumnSchemas.Count);
        }

        [Fact]
        public void CollectionsWorkWhenNew()
        {
            StringCollection strings = new StringCollection();
            // The object overloads are called on a collection that has never held an item:
            // Contains gives false and IndexOf gives -1.
            Assert.False(strings.Contains((object)"a"));
            Assert.Equal(-1, strings.IndexOf((object)"a"));
            Assert.False(strings.IsReadOnly);
            Assert.Equal(0, strings.Add((object)"a"));
            strings.Insert(0, "b");
            // Reads through the BaseCollection indexer, where b sits before a after the insert at
            // 0.
            Assert.Equal("b", ((SmartCodeGen.WebUtil.Base.BaseCollection)strings)[0]);
            strings.Remove("b");
            // After b is removed, a is back at index 0.
            strings.RemoveAt(0);
            Assert.Empty(strings);

            // A null array adds nothing and does not throw, while null items inside an array are
            // kept, so x and null give a count of two.
            strings.AddStrings(null);
            Assert.Empty(strings);
            strings.AddStrings(new string[] { "x", null });
            Assert.Equal(2, strings.Count);
            Assert.Null(strings[1]);
        }
    }
}
