<%@ Control Language="C#" Inherits="SmartCodeGen.Examples.Web.SqlTablesEditor" %>
<br />
