<%@ Control Language="C#" Inherits="SmartCodeGen.Examples.Web.MandatoryStringEditor" %>
<br />
