/*
 * Plain data holder pairing a Type with a string for the UI used for properties of that type; the
 * parameterless constructor leaves both null until the setters run.
 */
using System;

namespace SmartCodeGen.WebUtil.Objects
{
    public class PropertyTypeAndPropertyUIMap
    {
        private Type propertyType;
        private string propertyUI;
        public PropertyTypeAndPropertyUIMap() { }
        public PropertyTypeAndPropertyUIMap(Type propertyType, string propertyUI)
        {
            this.propertyUI = propertyUI;
            this.propertyType = propertyType;
        }
        public Type PropertyType
        {
            get { return propertyType; }
            set { propertyType = value; }
        }
        public string PropertyUI
        {
            get { return propertyUI; }
            set { propertyUI = value; }
        }
    }
}
