<%@ Page Language="C#" Inherits="SmartCodeGen.Examples.Web.DefaultPage" %>
<html>
<head><title>SmartCodeGen example</title></head>
<body>
  <form id="Main" runat="server">
    <h1>Generate a class for a table</h1>
    <asp:PlaceHolder ID="Properties" runat="server" />
    <p><asp:Button ID="Generate" runat="server" Text="Generate" /></p>
    <p><asp:Literal ID="Written" runat="server" /></p>
    <pre id="output"><asp:Literal ID="Output" runat="server" /></pre>
  </form>
</body>
</html>
