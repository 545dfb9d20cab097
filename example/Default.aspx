<%@ Page Language="C#" %>
<%@ Register TagPrefix="aspnm" Namespace="ALSARO.WebControls.Navigation" Assembly="ASPnetMenu" %>
<script runat="server">
	void Menu_MenuItemSelected(object sender, MenuItemSelectedEventArgs e)
	{
		Picked.Text = "You picked " + e.Item.Label + ".";
	}
</script>
<html>
<body>
<form runat="server">
	<aspnm:ASPnetMenu ID="Menu" runat="server" MenuData="menu.xml" ExpandDelay="250" OnMenuItemSelected="Menu_MenuItemSelected" />
	<p><asp:Label ID="Picked" runat="server" /></p>
</form>
</body>
</html>
