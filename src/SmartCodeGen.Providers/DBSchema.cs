/*
 * Sends schema queries about databases, tables, views and stored commands to a schema provider
 * chosen for each object. Each static method on DBSchema reads the argument's
 * DatabaseSchemaProvider name and asks DBSchemaProvider.Instance for that named provider, or for
 * the default provider when the name is null or empty. It then returns that provider's answer
 * unchanged. The file also declares a typed, serializable collection of parameters and the
 * parameter schema object. Each parameter takes the connection string, provider name and database
 * of the command that owns it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers
{
    /// <summary>
    /// Every lookup method here follows one rule: a non-empty provider name on the argument selects
    /// that provider, otherwise the default one answers. A null argument throws
    /// NullReferenceException when its DatabaseSchemaProvider is read, before any provider is
    /// reached.
    /// </summary>
    public class DBSchema
    {
        #region Exposed Methods

        /// <summary>
        /// Resolves the provider from the command itself, so two commands that name different
        /// providers can be answered by different back ends in the same run.
        /// </summary>
        public static ParameterSchemaCollection GetCommandParameters(CommandSchema command)
        {
            // The Length check makes an empty name behave like null. "X" calls Instance("X"),
            // while "" and null both fall through to Instance().
            if (command.DatabaseSchemaProvider != null && command.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(command.DatabaseSchemaProvider).GetCommandParameters(command);
            else
                return DBSchemaProvider.Instance().GetCommandParameters(command);
        }

        /// <summary>
        /// Uses the same provider choice as GetCommandParameters, so parameters and result sets for
        /// one command come from one provider.
        /// </summary>
        public static CommandResultSchemaCollection GetCommandResultSchemas(CommandSchema command)
        {
            if (command.DatabaseSchemaProvider != null && command.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(command.DatabaseSchemaProvider).GetCommandResultSchemas(command);
            else
                return DBSchemaProvider.Instance().GetCommandResultSchemas(command);
        }

        /// <summary>
        /// The provider is taken from the database object, not from any command, because no command
        /// exists yet when commands are listed.
        /// </summary>
        public static CommandSchemaCollection GetCommands(DatabaseSchema database)
        {
            if (database.DatabaseSchemaProvider != null && database.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(database.DatabaseSchemaProvider).GetCommands(database);
            else
                return DBSchemaProvider.Instance().GetCommands(database);
        }

        public static string GetCommandText(CommandSchema command)
        {
            if (command.DatabaseSchemaProvider != null && command.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(command.DatabaseSchemaProvider).GetCommandText(command);
            else
                return DBSchemaProvider.Instance().GetCommandText(command);
        }

        public static string GetDatabaseName(DatabaseSchema database)
        {
            if (database.DatabaseSchemaProvider != null && database.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(database.DatabaseSchemaProvider).GetDatabaseName(database);
            else
                return DBSchemaProvider.Instance().GetDatabaseName(database);
        }
        
		/// <summary>
		/// Takes the base type SchemaBase, so extended properties of any object deriving from it go
		/// through this one method.
		/// </summary>
		public static ExtendedPropertyCollection GetExtendedProperties(SchemaBase schemaObject)
		{
			if (schemaObject.DatabaseSchemaProvider != null && schemaObject.DatabaseSchemaProvider.Length > 0)
				return DBSchemaProvider.Instance(schemaObject.DatabaseSchemaProvider).GetExtendedProperties(schemaObject);
			else
				return DBSchemaProvider.Instance().GetExtendedProperties(schemaObject);
		}

		/// <summary>
		/// Column, index, key and primary-key lookups below all dispatch on the table's own
		/// provider name. They return whatever the chosen provider builds.
		/// </summary>
		public static ColumnSchemaCollection GetTableColumns(TableSchema table)
        {
            if (table.DatabaseSchemaProvider != null && table.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(table.DatabaseSchemaProvider).GetTableColumns(table);
            else
                return DBSchemaProvider.Instance().GetTableColumns(table);
        }

        /// <summary>
        /// Returns the table's rows as a DataTable built by the chosen provider, not schema
        /// metadata.
        /// </summary>
        public static DataTable GetTableData(TableSchema table)
        {
            if (table.DatabaseSchemaProvider != null && table.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(table.DatabaseSchemaProvider).GetTableData(table);
            else
                return DBSchemaProvider.Instance().GetTableData(table);
        }

        public static IndexSchemaCollection GetTableIndexes(TableSchema table)
        {
            if (table.DatabaseSchemaProvider != null && table.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(table.DatabaseSchemaProvider).GetTableIndexes(table);
            else
                return DBSchemaProvider.Instance().GetTableIndexes(table);
        }

        public static TableKeySchemaCollection GetTableKeys(TableSchema table)
        {
            if (table.DatabaseSchemaProvider != null && table.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(table.DatabaseSchemaProvider).GetTableKeys(table);
            else
                return DBSchemaProvider.Instance().GetTableKeys(table);
        }
        public static PrimaryKeySchema GetTablePrimaryKey(TableSchema table)
        {
            if (table.DatabaseSchemaProvider != null && table.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(table.DatabaseSchemaProvider).GetTablePrimaryKey(table);
            else
                return DBSchemaProvider.Instance().GetTablePrimaryKey(table);
        }

        /// <summary>
        /// Tables, views and commands for one database all use the database's provider name.
        /// Objects built from them can carry that name forward.
        /// </summary>
        public static TableSchemaCollection GetTables(DatabaseSchema database)
        {
            if (database.DatabaseSchemaProvider != null && database.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(database.DatabaseSchemaProvider).GetTables(database);
            else
                return DBSchemaProvider.Instance().GetTables(database);
        }

        public static ViewColumnSchemaCollection GetViewColumns(ViewSchema view)
        {
            if (view.DatabaseSchemaProvider != null && view.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(view.DatabaseSchemaProvider).GetViewColumns(view);
            else
                return DBSchemaProvider.Instance().GetViewColumns(view);
        }

        /// <summary>
        /// The view counterpart of GetTableData. It returns row data from the provider as a
        /// DataTable.
        /// </summary>
        public static DataTable GetViewData(ViewSchema view)
        {
            if (view.DatabaseSchemaProvider != null && view.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(view.DatabaseSchemaProvider).GetViewData(view);
            else
                return DBSchemaProvider.Instance().GetViewData(view);
        }

        public static ViewSchemaCollection GetViews(DatabaseSchema database)
        {
            if (database.DatabaseSchemaProvider != null && database.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(database.DatabaseSchemaProvider).GetViews(database);
            else
                return DBSchemaProvider.Instance().GetViews(database);
        }

        public static string GetViewText(ViewSchema view)
        {
            if (view.DatabaseSchemaProvider != null && view.DatabaseSchemaProvider.Length > 0)
                return DBSchemaProvider.Instance(view.DatabaseSchemaProvider).GetViewText(view);
            else
                return DBSchemaProvider.Instance().GetViewText(view);
        }
        #endregion

        #region Provider Methods

        /// <summary>
        /// Unlike the lookup methods, this always asks the parameterless Instance(), so it
        /// describes only the default provider and never a per-object one.
        /// </summary>
        public static string GetDescription()
        {
            return DBSchemaProvider.Instance().GetDescription();
        }

        public static string GetName()
        {
            return DBSchemaProvider.Instance().GetName();
        }

        #endregion
    }

    #region Strongly-Typed Collections

    #region ParameterSchemaCollection

    /// <summary>
    /// The constructor taking SerializationInfo and StreamingContext passes deserialization on to
    /// BaseCollection, which holds the stored items.
    /// </summary>
    [Serializable]
    public class ParameterSchemaCollection : BaseCollection
    {
        public ParameterSchemaCollection() { }
        public ParameterSchemaCollection(SerializationInfo info, StreamingContext context): base(info, context) {}

        /// <summary>
        /// Forwards to the two-argument base Add overload with 0 as its first argument.
        /// </summary>
        public void Add(ParameterSchema obj){ Add(0, obj); }

        public ParameterSchema this[int index]
        {
            // Get returns an object. A null slot gives null, and the "as" cast also gives null for
            // any element that is not a ParameterSchema instead of throwing.
            get { object temp = Get(index); if (temp == null) return null; else return temp as ParameterSchema; }
            set { this.Set(index, value); }
        }
    }
    #endregion

    #endregion

    #region ParameterSchema Class
    [Serializable]
    public class ParameterSchema : DataObjectBase
    {
        /// <summary>
        /// Takes ConnectionString, DatabaseSchemaProvider and Database from the command so later
        /// lookups for this parameter use the same connection and provider as the command. A null
        /// command throws NullReferenceException on the first line.
        /// </summary>
        public ParameterSchema(CommandSchema command, string name, ParameterDirection direction, DbType dataType, string nativeType, int size, byte precision, int scale, bool allowDBNull)
        {
            // These three fields are not declared in this class. They are set here from the
            // command before the parameter's own values.
            connectionString = command.ConnectionString;
            databaseSchemaProvider = command.DatabaseSchemaProvider;
            database = command.Database;
            this.command = command;
            this.name = name;
            this.direction = direction;
            this.dataType = dataType;
            this.nativeType = nativeType;
            this.size = size;
            this.precision = precision;
            this.scale = scale;
            this.allowDBNull = allowDBNull;
        }

        /// <summary>
        /// Chains to the constructor above so all shared fields are set first, then adds the
        /// supplied extended properties. Without this overload that field keeps whatever value it
        /// had after the first constructor.
        /// </summary>
        public ParameterSchema(CommandSchema command, string name, ParameterDirection direction, DbType dataType, string nativeType, int size, byte precision, int scale, bool allowDBNull, ExtendedPropertyCollection extendedProperties):this(command, name, direction, dataType, nativeType, size, precision, scale, allowDBNull)
        {
            this.extendedProperties = extendedProperties;
        }
        #region Public Properties

        /// <summary>
        /// No setter exists, so the owning command is fixed once the parameter is constructed.
        /// </summary>
        public CommandSchema Command
        {
            get { return command; }
        }

        /// <summary>
        /// Returns the ParameterDirection passed at construction. The provider that built the
        /// parameter decides whether it is input, output or return value.
        /// </summary>
        public ParameterDirection Direction
        {
            get { return direction; }
        }

        #endregion

        #region State Variables

        /// <summary>
        /// Both fields are assigned only in the constructor and exposed read-only, so a parameter
        /// never changes command or direction after creation.
        /// </summary>
        CommandSchema command;
        ParameterDirection direction;
        #endregion
    }
    #endregion
}
