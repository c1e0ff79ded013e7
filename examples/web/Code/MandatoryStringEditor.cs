/*
 * Shows the property's name, a text box and a server-side required validator. The first request
 * fills the box from the wrapped string, and each load writes the box back into that same object.
 */
using System;
using System.Reflection;
using System.Web.UI.WebControls;
using SmartCodeGen.WebUtil.PropTypes;

namespace SmartCodeGen.Examples.Web
{
    /// <summary>
    /// Edits a ScMandatoryStringProperty; a value is required.
    /// </summary>
    public class MandatoryStringEditor : PropertyEditorBase
    {
        private TextBox text = new TextBox();

        public MandatoryStringEditor()
        {
        }

        public MandatoryStringEditor(PropertyInfo property) : base(property)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            text.ID = "Value";
            // Client script is off, so an empty box is caught only on the server, when the page
            // validates after Load. OnLoad has already copied the empty text by then, so callers
            // must check Page.IsValid.
            RequiredFieldValidator required = new RequiredFieldValidator();
            required.ControlToValidate = text.ID;
            required.ErrorMessage = Property.Name + " is required.";
            required.EnableClientScript = false;
            Controls.Add(new Label { Text = Property.Name + ": " });
            Controls.Add(text);
            Controls.Add(required);
            if (!Page.IsPostBack) text.Text = ((ScMandatoryStringProperty)Value).MandatoryString;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ((ScMandatoryStringProperty)Value).MandatoryString = text.Text;
        }
    }
}
