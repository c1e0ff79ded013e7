/*
 * Shows the property's name and a drop-down of its enum names. The first request fills the list
 * and selects the current value. Every request then parses the selected name back into Value.
 */
using System;
using System.Reflection;
using System.Web.UI.WebControls;

namespace SmartCodeGen.Examples.Web
{
    /// <summary>
    /// Edits any public enum property with a list of its names.
    /// </summary>
    public class EnumEditor : PropertyEditorBase
    {
        private DropDownList list = new DropDownList();

        public EnumEditor()
        {
        }

        public EnumEditor(PropertyInfo property) : base(property)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // A fixed ID lets ASP.NET match the posted selection and view state to this list on
            // each postback.
            list.ID = "Value";
            Controls.Add(new Label { Text = Property.Name + ": " });
            Controls.Add(list);
            // On postbacks the items come back from view state, and rebinding here would overwrite
            // the user's choice with the stored value.
            if (!Page.IsPostBack)
            {
                list.DataSource = Enum.GetNames(Property.PropertyType);
                list.DataBind();
                list.SelectedValue = Value.ToString();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Value = Enum.Parse(Property.PropertyType, list.SelectedValue);
        }
    }
}
