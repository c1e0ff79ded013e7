/*
 * Base class of the database schema providers, plus a static registry that builds each configured
 * provider by reflection on first request and then returns that same object to every caller.
 * Subclasses supply a name and a description and one lookup per kind of schema object, each taking
 * the parent object it describes. The registry keeps its cache in a Hashtable guarded by one lock.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Configuration.Provider;
using System.Data;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Base of the schema providers that DBSchema hands its lookups to. Providers are configured
	/// in the dbSchemaProviders section (see DBSchemaProviderConfiguration) and made once each.
	/// </summary>
	public abstract class DBSchemaProvider : ProviderBase {
		/// <summary>
		/// Cache of created providers keyed by configured name; read and written only inside the
		/// lock on padlock.
		/// </summary>
		private static Hashtable providers = new Hashtable();
		private static object padlock = new object();

		#region Instance
		/// <summary>
		/// The provider that the section's defaultProvider names.
		/// </summary>
		public static DBSchemaProvider Instance() {
			DBSchemaProviderConfiguration config = GetConfiguration();
			return Instance(config.DefaultProvider);
		}

		/// <summary>
		/// The provider configured under this name, created from its type and initialized with its
		/// attributes on first use. An unknown name throws.
		/// </summary>
		public static DBSchemaProvider Instance(string name) {
			lock (padlock) {
				// A null name is looked up under the empty key. On a miss it goes on to throw
				// below, since a null name never reaches the configuration.
				DBSchemaProvider instance = providers[name ?? string.Empty] as DBSchemaProvider;
				if (instance != null) return instance;

				DBSchemaProviderConfiguration config = GetConfiguration();
				Provider provider = name == null ? null : config.Providers[name] as Provider;
				if (provider == null)
					throw new ProviderException(String.Format("The schema provider '{0}' is not configured in the {1} section.", name, DBSchemaProviderConfiguration.SectionName));

				// throwOnError is true, so a type name that cannot be resolved throws here, before
				// anything is cached, and the next call tries again.
				Type type = Type.GetType(provider.Type, true);
				// The type needs a public parameterless constructor; one not derived from
				// DBSchemaProvider throws InvalidCastException.
				instance = (DBSchemaProvider)Activator.CreateInstance(type);
				instance.Initialize(provider.Name, provider.Attributes);
				// Cached only after Initialize succeeds, so a provider whose setup failed is never
				// handed out.
				providers[name] = instance;
				return instance;
			}
		}

		private static DBSchemaProviderConfiguration GetConfiguration() {
			DBSchemaProviderConfiguration config = DBSchemaProviderConfiguration.GetConfig();
			if (config == null)
				throw new ConfigurationErrorsException(String.Format("The configuration file has no {0} section.", DBSchemaProviderConfiguration.SectionName));
			return config;
		}
		#endregion

		#region Provider Methods
		public abstract string GetName();
		public abstract string GetDescription();
		#endregion

		#region Schema Lookups
		public abstract ParameterSchemaCollection GetCommandParameters(CommandSchema command);
		public abstract CommandResultSchemaCollection GetCommandResultSchemas(CommandSchema command);
		public abstract CommandSchemaCollection GetCommands(DatabaseSchema database);
		public abstract string GetCommandText(CommandSchema command);
		public abstract string GetDatabaseName(DatabaseSchema database);
		public abstract ExtendedPropertyCollection GetExtendedProperties(SchemaBase schemaObject);
		public abstract ColumnSchemaCollection GetTableColumns(TableSchema table);
		public abstract DataTable GetTableData(TableSchema table);
		public abstract IndexSchemaCollection GetTableIndexes(TableSchema table);
		public abstract TableKeySchemaCollection GetTableKeys(TableSchema table);
		public abstract PrimaryKeySchema GetTablePrimaryKey(TableSchema table);
		public abstract TableSchemaCollection GetTables(DatabaseSchema database);
		public abstract ViewColumnSchemaCollection GetViewColumns(ViewSchema view);
		public abstract DataTable GetViewData(ViewSchema view);
		public abstract ViewSchemaCollection GetViews(DatabaseSchema database);
		public abstract string GetViewText(ViewSchema view);
		#endregion
	}
}
