using System;
using System.Collections;
using System.Configuration;
using System.Xml;

namespace SmartCodeGen.Providers {
	/// <summary>
	/// Reads the dbSchemaProviders section of the application's configuration file:
	/// &lt;dbSchemaProviders defaultProvider="name"&gt;&lt;providers&gt;&lt;add name="name" type="Namespace.Class, Assembly" /&gt;&lt;/providers&gt;&lt;/dbSchemaProviders&gt;
	/// </summary>
	public class DBSchemaProviderConfiguration : IConfigurationSectionHandler {
		public const string SectionName = "dbSchemaProviders";

		private string defaultProvider;
		private Hashtable providers = new Hashtable();

		#region IConfigurationSectionHandler
		/// <summary>
		/// Makes one Provider for each add element, keyed by its name.
		/// </summary>
		public object Create(object parent, object configContext, XmlNode section) {
			DBSchemaProviderConfiguration config = new DBSchemaProviderConfiguration();
			XmlAttribute defaultAttribute = section.Attributes["defaultProvider"];
			if (defaultAttribute != null) config.defaultProvider = defaultAttribute.Value;

			foreach (XmlNode node in section.SelectNodes("providers/add")) {
				Provider provider = new Provider(node.Attributes);
				config.providers[provider.Name] = provider;
			}
			return config;
		}
		#endregion

		#region Properties
		public string DefaultProvider {
			get { return defaultProvider; }
		}

		public Hashtable Providers {
			get { return providers; }
		}
		#endregion

		/// <summary>
		/// The section of the running application's configuration file, or null when it has none.
		/// </summary>
		public static DBSchemaProviderConfiguration GetConfig() {
			return ConfigurationManager.GetSection(SectionName) as DBSchemaProviderConfiguration;
		}
	}
}
