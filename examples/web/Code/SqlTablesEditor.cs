/*
 * Shows a connection-string box and a table list. Each load copies the box into the property,
 * reloads the tables through DBSchema, fills the list once and sets the current table to the
 * selected name.
 */
using System;
using System.Reflection;
using System.Web.UI.WebControls;
using SmartCodeGen.Providers;
using SmartCodeGen.WebUtil.PropTypes;

namespace SmartCodeGen.Examples.Web
{
    /// <summary>
    /// Edits a ScSqlTablesProperty: its connection string, the tables that DBSchema lists for it,
    /// and the table the user picks.
    /// </summary>
    public class SqlTablesEditor : PropertyEditorBase
    {
        private TextBox connectionString = new TextBox();
        private DropDownList tables = new DropDownList();

        public SqlTablesEditor()
        {
        }

        public SqlTablesEditor(PropertyInfo property) : base(property)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            connectionString.ID = "ConnectionString";
            connectionString.Columns = 80;
            tables.ID = "Table";
            Controls.Add(new Label { Text = Property.Name + ": " });
            Controls.Add(connectionString);
            Controls.Add(tables);
            // Only the connection string is restored here; the list is filled in OnLoad, once the
            // tables are known.
            if (!Page.IsPostBack) connectionString.Text = ((ScSqlTablesProperty)Value).ConnectionString;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ScSqlTablesProperty property = (ScSqlTablesProperty)Value;
            property.ConnectionString = connectionString.Text;
            property.TableSchemaCollection = DBSchema.GetTables(new DatabaseSchema(property.ConnectionString, property.DatabaseSchemaProvider));
            // The list is empty only on the first request. On postbacks its items come back from
            // view state, so it keeps the names first loaded even after the connection string
            // changes.
            if (tables.Items.Count == 0)
                foreach (TableSchema table in property.TableSchemaCollection)
                    tables.Items.Add(table.Name);
            // On the first request nothing has been chosen yet, so a DropDownList's SelectedValue
            // is the first table's name.
            property.CurrentTableSchema = property.TableSchemaCollection[tables.SelectedValue];
        }
    }
}
