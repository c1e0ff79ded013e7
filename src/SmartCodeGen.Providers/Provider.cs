/*
 * Describes one provider read from the attributes of an XML element. The "name" and "type"
 * attributes become properties, and every other attribute is kept in a name/value collection.
 */
using System;
using System.Xml;
using System.Collections.Specialized;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.Providers {
    public class Provider {
        private String name;
        private String providerType;
        private NameValueCollection providerAttributes = new NameValueCollection();
        /// <summary>
        /// Both attributes must be present: for a missing one the indexer returns null, and reading
        /// Value then throws.
        /// </summary>
        public Provider(XmlAttributeCollection attributes) {
            this.name = attributes["name"].Value;
            this.providerType = attributes["type"].Value;
            foreach (XmlAttribute attr in attributes) {
                if (attr.Name != "name" && attr.Name != "type")
                    this.providerAttributes.Add(attr.Name, attr.Value);
            }

        }
        public String Name {
            get { return this.name; }
        }

        public String Type {
            get { return this.providerType; }
        }

        public NameValueCollection Attributes {
            get { return this.providerAttributes; }
        }
    }

}
