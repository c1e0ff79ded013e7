/*
 * One entry of the map file: PropertyType is compared with a property's full type name (or with
 * "ScEnum" for enums), and PropertyUI is the control file name under ~/PropertyControls/. The
 * parameterless constructor is the one XmlSerializer needs.
 */
using System;
using SmartCodeGen.WebUtil.Base;

namespace SmartCodeGen.WebUtil.Objects
{
    [Serializable]
    public class PropertyTypeAndUIPropertyMap
    {
        private string propertyType;
        public string PropertyType { get { return propertyType;  } set { propertyType = value; } }

        private string propertyUI;
        public string PropertyUI { get { return propertyUI;  } set { propertyUI = value; } }

        public PropertyTypeAndUIPropertyMap()
        {
        }

        public PropertyTypeAndUIPropertyMap(string propertyType , string propertyUI)
        {
            this.propertyUI = propertyUI;
            this.propertyType = propertyType;
        }
    }
}
