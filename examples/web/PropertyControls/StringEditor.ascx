<%@ Control Language="C#" Inherits="SmartCodeGen.Examples.Web.StringEditor" %>
<br />
