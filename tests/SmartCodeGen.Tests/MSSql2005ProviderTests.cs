using System;
using System.Data;
using SmartCodeGen.Providers;
using Xunit;

namespace SmartCodeGen.Tests
{
    /// <summary>
    /// Every DBSchema lookup through MSSql2005DBSchemaProvider, the default provider of the test
    /// configuration, against the stand-in loaded with examples/sample.sql and sales.sql.
    /// </summary>
    public class MSSql2005ProviderTests
    {
        #region Helpers
        /// <summary>
        /// A new DatabaseSchema is built on every call, so no two lookups or tests share one schema
        /// instance.
        /// </summary>
        private static DatabaseSchema Database()
        {
            return new DatabaseSchema(StandIn.ConnectionString, string.Empty);
        }

        /// <summary>
        /// The two-part indexer ignores case and gives null when nothing matches, as ProvidersTests
        /// shows. A mistyped name therefore fails later, at the first use of the result, rather
        /// than here.
        /// </summary>
        private static TableSchema Table(string owner, string name)
        {
            return DBSchema.GetTables(Database())[owner, name];
        }

        /// <summary>
        /// Unlike the table lookup, this compares Owner and Name with ==, so it is case-sensitive.
        /// It returns null when no view matches, which the NotNull checks below depend on.
        /// </summary>
        private static ViewSchema View(string owner, string name)
        {
            foreach (ViewSchema view in DBSchema.GetViews(Database()))
                if (view.Owner == owner && view.Name == name) return view;
            return null;
        }

        /// <summary>
        /// Takes the first command. CommandsComeWithTheirText shows that the sample has exactly
        /// one, ProductsByCategory, so every command test below works on that procedure.
        /// </summary>
        private static CommandSchema Command()
        {
            return DBSchema.GetCommands(Database())[0];
        }
        #endregion

        [Fact]
        public void DatabaseNameIsTheCatalog()
        {
            Assert.Equal("Northwind", Database().Name);
        }

        [Fact]
        public void TablesComeWithOwnerAndCreateTime()
        {
            TableSchemaCollection tables = DBSchema.GetTables(Database());

            // The four tables span both owners, and dbo and sales each own a Products table, so
            // the name alone does not identify one. Indexes 0 and 3 rely on the order in which the
            // provider lists the tables.
            Assert.Equal(4, tables.Count);
            Assert.Equal("Categories", tables[0].Name);
            Assert.NotNull(tables["sales", "Products"]);
            Assert.Equal("dbo", tables[3].Owner);
            // The check only requires a creation time within the last day, so it holds whenever
            // the scripts were loaded shortly before the test run.
            Assert.True(tables[3].DateCreated > DateTime.Now.AddDays(-1));
        }

        [Fact]
        public void TableColumnsCarryTypesSizesAndNullability()
        {
            ColumnSchemaCollection columns = Table("dbo", "Products").Columns;

            Assert.Equal(9, columns.Count);
            Assert.Equal(DbType.Int32, columns["ProductId"].DataType);
            Assert.False(columns["ProductId"].AllowDBNull);
            Assert.Equal(40, columns["ProductName"].Size);
            Assert.Equal(DbType.String, columns["ProductName"].DataType);
            Assert.Equal("decimal", columns["UnitPrice"].NativeType);
            Assert.Equal(10, columns["UnitPrice"].Precision);
            Assert.Equal(2, columns["UnitPrice"].Scale);
            Assert.True(columns["UnitPrice"].AllowDBNull);
            Assert.Equal(DbType.Byte, columns["ReorderLevel"].DataType);
            Assert.Equal(typeof(byte), columns["ReorderLevel"].SystemType);
            // Code maps to AnsiString while ProductName maps to String, and SupplierCode below
            // maps to StringFixedLength, so the provider must tell Ansi from Unicode and fixed
            // from variable length.
            Assert.Equal(DbType.AnsiString, columns["Code"].DataType);
            Assert.Equal(DbType.DateTime, columns["AddedOn"].DataType);

            columns = Table("dbo", "Suppliers").Columns;
            Assert.Equal(DbType.StringFixedLength, columns["SupplierCode"].DataType);
            Assert.Equal(5, columns["SupplierCode"].Size);
            Assert.Equal(4, columns["TaxId"].Size);
            Assert.Equal(DbType.Binary, columns["Logo"].DataType);
            Assert.Equal(DbType.DateTime, columns["UpdatedOn"].DataType);
            Assert.Equal(DbType.Binary, columns["RowVersion"].DataType);
        }

        [Fact]
        public void PrimaryKeyNamesItsColumns()
        {
            PrimaryKeySchema key = DBSchema.GetTablePrimaryKey(Table("dbo", "Products"));

            Assert.Equal("PK_Products", key.Name);
            Assert.Single(key.MemberColumns);
            Assert.Equal("ProductId", key.MemberColumns[0].Name);
        }

        [Fact]
        public void ForeignKeysNameBothEnds()
        {
            TableKeySchemaCollection keys = DBSchema.GetTableKeys(Table("dbo", "Products"));

            // Only keys where Products is the referencing table are listed. Categories, the
            // referenced end, gets an empty collection, so GetTableKeys does not report incoming
            // keys.
            Assert.Single(keys);
            Assert.Equal("FK_Products_Categories", keys[0].Name);
            Assert.Equal("Products", keys[0].ForeignKeyTable);
            Assert.Equal(new string[] { "CategoryId" }, keys[0].ForeignKeyMemberColumns);
            Assert.Equal("Categories", keys[0].PrimaryKeyTable);
            Assert.Equal(new string[] { "CategoryId" }, keys[0].PrimaryKeyMemberColumns);
            Assert.Empty(DBSchema.GetTableKeys(Table("dbo", "Categories")));
        }

        [Fact]
        public void IndexesArePrimaryKeyAndUniqueConstraints()
        {
            IndexSchemaCollection indexes = DBSchema.GetTableIndexes(Table("dbo", "Categories"));

            // The primary-key index comes first and reports IsUnique as false. IsUnique is
            // therefore true only for the unique constraint, not for every index whose values are
            // unique.
            Assert.Equal(2, indexes.Count);
            Assert.True(indexes[0].IsPrimaryKey);
            Assert.False(indexes[0].IsUnique);
            Assert.Equal("UQ_Categories_CategoryName", indexes[1].Name);
            Assert.True(indexes[1].IsUnique);
            Assert.Equal("CategoryName", indexes[1].MemberColumns[0].Name);
        }

        [Fact]
        public void TableDataHasTheRows()
        {
            DataTable data = DBSchema.GetTableData(Table("dbo", "Products"));

            // Row order is assumed stable. Row 2 has a null UnitsInStock, which must arrive as
            // DBNull.Value rather than null.
            Assert.Equal(3, data.Rows.Count);
            Assert.Equal("Chai", data.Rows[0]["ProductName"]);
            Assert.Equal(18.00m, data.Rows[0]["UnitPrice"]);
            Assert.Equal(DBNull.Value, data.Rows[2]["UnitsInStock"]);
            // The sales-owned Products table gives different rows, Ikura first, so GetTableData
            // has to qualify the table by its owner and not by its name alone.
            Assert.Equal("Ikura", DBSchema.GetTableData(Table("sales", "Products")).Rows[0]["ProductName"]);
        }

        [Fact]
        public void ViewsAreListedWhateverTheirTextStartsWith()
        {
            ViewSchemaCollection views = DBSchema.GetViews(Database());

            // There are three views, two of them named CurrentProducts under different owners. The
            // dbo one begins with a comment, as ViewColumnsTextAndData shows, yet it is still
            // listed.
            Assert.Equal(3, views.Count);
            Assert.Equal("CategoryNames", views[0].Name);
            Assert.NotNull(View("dbo", "CurrentProducts"));
            Assert.NotNull(View("sales", "CurrentProducts"));
        }

        [Fact]
        public void ViewColumnsTextAndData()
        {
            ViewSchema view = View("dbo", "CurrentProducts");

            ViewColumnSchemaCollection columns = DBSchema.GetViewColumns(view);
            Assert.Equal(3, columns.Count);
            Assert.Equal("UnitPrice", columns[2].Name);
            Assert.Equal(DbType.Decimal, columns[2].DataType);
            Assert.Equal(2, columns[2].Scale);
            Assert.StartsWith("-- Products that are still sold", DBSchema.GetViewText(view));
            // The dbo view returns 2 of the 3 dbo products and the sales view returns 1 row, so
            // view data, like table data, is read per owner.
            Assert.Equal(2, DBSchema.GetViewData(view).Rows.Count);
            Assert.Equal(1, DBSchema.GetViewData(View("sales", "CurrentProducts")).Rows.Count);
        }

        [Fact]
        public void CommandsComeWithTheirText()
        {
            CommandSchemaCollection commands = DBSchema.GetCommands(Database());

            Assert.Single(commands);
            Assert.Equal("ProductsByCategory", commands[0].Name);
            Assert.Equal("dbo", commands[0].Owner);
            Assert.Contains("WHERE CategoryId = @CategoryId", DBSchema.GetCommandText(commands[0]));
        }

        [Fact]
        public void CommandParametersHaveDirections()
        {
            ParameterSchemaCollection parameters = DBSchema.GetCommandParameters(Command());

            Assert.Equal(2, parameters.Count);
            // Parameter names keep their @ prefix. The second parameter is reported as InputOutput
            // rather than Input, so the direction has to be taken from the procedure's definition.
            Assert.Equal("@CategoryId", parameters[0].Name);
            Assert.Equal(ParameterDirection.Input, parameters[0].Direction);
            Assert.Equal(DbType.Int32, parameters[0].DataType);
            Assert.Equal(ParameterDirection.InputOutput, parameters[1].Direction);
        }

        [Fact]
        public void CommandResultSchemasDescribeTheResultSet()
        {
            CommandResultSchemaCollection results = DBSchema.GetCommandResultSchemas(Command());

            // The result schema is read without the caller supplying parameter values. It has a
            // single result set of three columns, and for the middle column both the DbType and
            // the native type name are checked.
            Assert.Single(results);
            CommandResultColumnSchemaCollection columns = results[0].Columns;
            Assert.Equal(3, columns.Count);
            Assert.Equal("ProductName", columns[1].Name);
            Assert.Equal(DbType.String, columns[1].DataType);
            Assert.Equal("nvarchar", columns[1].NativeType);
            Assert.Equal(DbType.Decimal, columns[2].DataType);
        }

        [Fact]
        public void ExtendedPropertiesOfTableAndColumn()
        {
            TableSchema table = Table("dbo", "Products");

            // Extended properties are looked up by name and carry both a value and a DbType. A
            // table or column without any properties gives an empty collection, not null.
            Assert.Equal("Goods for sale", table.ExtendedProperties["MS_Description"].Value);
            Assert.Equal(DbType.String, table.ExtendedProperties["MS_Description"].DataType);
            Assert.Equal("Price of one unit", table.Columns["UnitPrice"].ExtendedProperties["MS_Description"].Value);
            Assert.Empty(table.Columns["ProductName"].ExtendedProperties);
            Assert.Empty(Table("dbo", "Categories").ExtendedProperties);
        }

        [Fact]
        public void LookupsRouteToTheNamedOrTheDefaultProvider()
        {
            // Passes the name "Second" instead of the default. The table it returns records that
            // provider name, which shows that later lookups on it go back to the same provider.
            DatabaseSchema named = new DatabaseSchema(StandIn.ConnectionString, "Second");

            TableSchema table = DBSchema.GetTables(named)[0];
            Assert.Equal("Second", table.DatabaseSchemaProvider);
            Assert.Equal(3, table.Columns.Count);
            // Instance() with no name gives the very same object as Instance("MSSql2005"), while
            // "Second" is a separate instance. That instance still reports
            // MSSql2005DBSchemaProvider as its Name, so two configured entries can share one
            // provider class.
            Assert.Same(DBSchemaProvider.Instance(), DBSchemaProvider.Instance("MSSql2005"));
            Assert.NotSame(DBSchemaProvider.Instance(), DBSchemaProvider.Instance("Second"));
            Assert.Equal("MSSql2005DBSchemaProvider", DBSchemaProvider.Instance("Second").Name);
        }
    }
}
