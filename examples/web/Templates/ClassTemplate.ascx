<%@ Control Language="C#" Inherits="SmartCodeGen.Examples.Web.ClassTemplate" %>
<%@ Import Namespace="SmartCodeGen.Providers" %>
namespace <%= Namespace %>
{
    <%= Modifier %> class <%= SchemaHelper.GetClassName(Table) %>
    {
<% foreach (ColumnSchema column in Table.Columns) { %>        private <%= column.SystemType %> _<%= SchemaHelper.GetPropertyName(column) %> = <%= SchemaHelper.GetCSDefaultByType(column) %>;
        public <%= column.SystemType %> <%= SchemaHelper.GetPropertyName(column) %> { get { return _<%= SchemaHelper.GetPropertyName(column) %>; } set { _<%= SchemaHelper.GetPropertyName(column) %> = value; } }
<% } %>    }
}
