/*
 * Shows the property's name and a text box, filling the box from Value on the first request only
 * and writing the text back into Value on every load, the first included.
 */
using System;
using System.Reflection;
using System.Web.UI.WebControls;

namespace SmartCodeGen.Examples.Web
{
    /// <summary>
    /// Edits a string property in a text box.
    /// </summary>
    public class StringEditor : PropertyEditorBase
    {
        private TextBox text = new TextBox();

        public StringEditor()
        {
        }

        public StringEditor(PropertyInfo property) : base(property)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            text.ID = "Value";
            Controls.Add(new Label { Text = Property.Name + ": " });
            Controls.Add(text);
            // The cast throws if the edited property is not a string.
            if (!Page.IsPostBack) text.Text = (string)Value;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Value = text.Text;
        }
    }
}
