<%@ Control Language="C#" Inherits="SmartCodeGen.Examples.Web.EnumEditor" %>
<br />
