/*
 * Holds the state that every schema object shares: name, description, owning database, connection
 * string, provider name and extended properties. Derived constructors fill the protected fields
 * directly, copying the connection details from their parent object.
 */
using System;
using System.ComponentModel;

namespace SmartCodeGen.Providers {
	[Serializable()]
	public abstract class SchemaBase {

		protected DatabaseSchema database;
		protected String description;
		protected ExtendedPropertyCollection extendedProperties;
		protected String name;
		protected string connectionString;
		protected string databaseSchemaProvider = string.Empty;

		/// <summary>
		/// Name and description start empty rather than null, and extended properties start
		/// unloaded.
		/// </summary>
		public SchemaBase() {
			name = String.Empty;
			description = String.Empty;
			extendedProperties = null;
		}

		public virtual void Refresh() {
			this.extendedProperties = null;
		}

		[Browsable(false)]
		public virtual DatabaseSchema Database {
			get { return database; }
		}

		/// <summary>
		/// On first read, loads the properties through DBSchema.GetExtendedProperties and caches
		/// them. Refresh clears the cache, so the next read fetches them again.
		/// </summary>
		public virtual ExtendedPropertyCollection ExtendedProperties {
			get {
				if (extendedProperties == null) {
					if (this.extendedProperties == null ) {
						extendedProperties = DBSchema.GetExtendedProperties(this);
					}else {
						ExtendedPropertyCollection tempExtendedProperties = DBSchema.GetExtendedProperties(this);

						for(int index=0; index < tempExtendedProperties.Count; index++)
						{
							int nameIndex = this.extendedProperties.IndexOf(tempExtendedProperties[index].Name);

							if(nameIndex >= 0)
							{
								this.extendedProperties[nameIndex] = tempExtendedProperties[index];
							}
							else
							{
								this.extendedProperties.Add(tempExtendedProperties[index]);
							}
						}
					}
				}
				return extendedProperties;
			}
		}

		public virtual String Name {
			get { return name; }
		}

		/// <summary>
		/// Child schema constructors copy this value, and the provider name, from their parent.
		/// </summary>
		public string ConnectionString
		{
			get { return this.connectionString; }
			set { this.connectionString = value; }
		}

		public string DatabaseSchemaProvider
		{
			get { return databaseSchemaProvider; }
			set { this.databaseSchemaProvider = value; }
		}
	}
}
