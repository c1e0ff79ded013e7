/*
 * Dumps the schema of the database that the "Northwind" connection string names to the console. A
 * DatabaseSchema built from that string is passed to DBSchema's static methods, which return its
 * tables, views and commands. Each of these is printed with its columns and other details, and
 * deeper levels are indented further. Print writes extended properties, and Names joins a column
 * collection's names with commas.
 */
using System;
using System.Configuration;
using SmartCodeGen.Providers;

namespace SmartCodeGen.Examples
{
    /// <summary>
    /// Prints the database that the "Northwind" connection string names, as DBSchema reads it
    /// through the default provider of App.config.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // If App.config has no "Northwind" entry, the indexer returns null and this line
            // throws before anything is printed.
            DatabaseSchema database = new DatabaseSchema(ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString, string.Empty);
            // Name asks the provider for the catalog name on its first read and keeps the answer.
            Console.WriteLine("Database: {0}", database.Name);
            Console.WriteLine("Provider: {0}", DBSchema.GetName());
            Console.WriteLine("Description: {0}", DBSchema.GetDescription());
            Print(database.ExtendedProperties, "  ");

            foreach (TableSchema table in DBSchema.GetTables(database))
            {
                Console.WriteLine();
                Console.WriteLine("Table {0}.{1} (created {2})", table.Owner, table.Name, table.DateCreated);
                Print(table.ExtendedProperties, "  ");
                // Columns is read from the provider on first use and then kept, so later reads of
                // this table's columns make no further provider call.
                foreach (ColumnSchema column in table.Columns)
                {
                    Console.WriteLine("  {0} {1} DbType={2} Size={3} Precision={4} Scale={5} {6}", column.Name, column.NativeType, column.DataType, column.Size, column.Precision, column.Scale, column.AllowDBNull ? "NULL" : "NOT NULL");
                    Print(column.ExtendedProperties, "    ");
                }
                PrimaryKeySchema primaryKey = DBSchema.GetTablePrimaryKey(table);
                // A table without a primary key gets a null here and prints no key line.
                if (primaryKey != null)
                    Console.WriteLine("  Primary key {0} ({1})", primaryKey.Name, Names(primaryKey.MemberColumns));
                // Foreign key members are plain string arrays, so String.Join handles them
                // directly; primary key and index members are column collections and go through
                // Names.
                foreach (TableKeySchema key in DBSchema.GetTableKeys(table))
                    Console.WriteLine("  Foreign key {0}: {1}({2}) -> {3}({4})", key.Name, key.ForeignKeyTable, String.Join(", ", key.ForeignKeyMemberColumns), key.PrimaryKeyTable, String.Join(", ", key.PrimaryKeyMemberColumns));
                foreach (IndexSchema index in DBSchema.GetTableIndexes(table))
                    Console.WriteLine("  Index {0} ({1}) primary key={2} unique={3}", index.Name, Names(index.MemberColumns), index.IsPrimaryKey, index.IsUnique);
                Console.WriteLine("  Rows: {0}", DBSchema.GetTableData(table).Rows.Count);
            }

            foreach (ViewSchema view in DBSchema.GetViews(database))
            {
                Console.WriteLine();
                Console.WriteLine("View {0}.{1} (created {2})", view.Owner, view.Name, view.DateCreated);
                foreach (ViewColumnSchema column in DBSchema.GetViewColumns(view))
                    Console.WriteLine("  {0} {1} DbType={2} Size={3} Precision={4} Scale={5}", column.Name, column.NativeType, column.DataType, column.Size, column.Precision, column.Scale);
                Console.WriteLine("  Text: {0}", DBSchema.GetViewText(view));
                Console.WriteLine("  Rows: {0}", DBSchema.GetViewData(view).Rows.Count);
            }

            foreach (CommandSchema command in DBSchema.GetCommands(database))
            {
                Console.WriteLine();
                Console.WriteLine("Command {0}.{1} (created {2})", command.Owner, command.Name, command.DateCreated);
                Console.WriteLine("  Text: {0}", DBSchema.GetCommandText(command));
                foreach (ParameterSchema parameter in DBSchema.GetCommandParameters(command))
                    Console.WriteLine("  Parameter {0} {1} {2}", parameter.Name, parameter.NativeType, parameter.Direction);
                foreach (CommandResultSchema result in DBSchema.GetCommandResultSchemas(command))
                    foreach (CommandResultColumnSchema column in result.Columns)
                        Console.WriteLine("  {0} column {1} {2} DbType={3}", result.Name, column.Name, column.NativeType, column.DataType);
            }
        }

        static void Print(ExtendedPropertyCollection properties, string indent)
        {
            // An empty collection prints nothing, so objects without extended properties add no
            // lines.
            foreach (ExtendedProperty property in properties)
                Console.WriteLine("{0}[{1}] = {2}", indent, property.Name, property.Value);
        }

        static string Names(ColumnSchemaCollection columns)
        {
            string names = string.Empty;
            foreach (ColumnSchema column in columns)
                names += (names.Length > 0 ? ", " : "") + column.Name;
            return names;
        }
    }
}
