using System.Reflection;
using SmartCodeGen.WebUtil.Base;

namespace SmartCodeGen.Examples.Web
{
    /// <summary>
    /// Base of the example's property editors: the page hands each one the PropertyInfo that it
    /// edits on the page's TheProperties.
    /// </summary>
    public abstract class PropertyEditorBase : ScUIPropertyBase
    {
        private PropertyInfo property;

        protected PropertyEditorBase()
        {
        }

        protected PropertyEditorBase(PropertyInfo property)
        {
            this.property = property;
        }

        public PropertyInfo Property
        {
            get { return property; }
        }

        /// <summary>The edited property's value on the page's TheProperties.</summary>
        protected object Value
        {
            get { return property.GetValue(ParentPage.TheProperties, null); }
            set { property.SetValue(ParentPage.TheProperties, value, null); }
        }
    }
}
