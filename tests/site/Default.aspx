<%@ Page Language="C#" %>
<%@ Import Namespace="System.ComponentModel" %>
<%@ Register TagPrefix="aspnm" Namespace="ALSARO.WebControls.Navigation" Assembly="ASPnetMenu" %>
<script runat="server">
	// Each query parameter named as a menu property sets it; "do" runs one of the steps below.
	void Page_Load(object sender, EventArgs e)
	{
		foreach (string key in Request.QueryString)
		{
			PropertyDescriptor property = key == null ? null : TypeDescriptor.GetProperties(Menu1)[key];
			if (property != null)
				property.SetValue(Menu1, property.Converter.ConvertFromInvariantString(Request.QueryString[key]));
		}
		ALSARO.WebControls.Navigation.MenuItem item;
		switch (IsPostBack ? null : Request.QueryString["do"])
		{
			case "build":
				Menu1.LoadMenuData("<MenuData DefaultItemSpacing='2'><MenuGroup ID='main'><MenuItem ID='old' Label='Old' /></MenuGroup></MenuData>");
				Menu1.Groups["main"].Items.Clear();
				Menu1.Groups[0].Items.Add().ID = "x";
				item = Menu1.TopGroup.Items.Add();
				item.ID = "y";
				item.Label = "Yankee";
				item = Menu1.TopGroup.Items.AddAt(0);
				item.ID = "w";
				item.Label = "Whiskey";
				Menu1.TopGroup.Items["x"].Label = "Xray";
				Menu1.TopGroup.Items.Add().ID = "gone";
				Menu1.TopGroup.Items.Remove("gone");
				Menu1.TopGroup.Items.Add();
				Menu1.TopGroup.Items.Remove(3);
				foreach (ALSARO.WebControls.Navigation.MenuItem each in Menu1.TopGroup.Items)
					Saved.Text += each.ID + " ";
				Saved.Text += Server.HtmlEncode(Menu1.SaveMenuData());
				break;
			case "find":
				Menu1.TopGroup.Items.Remove("other");
				foreach (ALSARO.WebControls.Navigation.MenuItem each in Menu1.TopGroup.Items)
					Saved.Text += each.ID + " ";
				break;
			case "next":
				Menu1.GoNextInGroup(true);
				break;
			case "image":
				item = Menu1.TopGroup.Items.Add();
				item.ID = "pic";
				item.Image = "pic.gif";
				item.Alt = "Picture";
				item.ImageDown = "down.gif";
				item.URL = "pic.aspx";
				Menu1.TopGroup.Items.Add().Label = "After";
				break;
			case "icons":
				item = Menu1.TopGroup.Items.Add();
				item.ID = "icons";
				item.Label = "Icons";
				item.LeftIcon = "l.gif";
				item.LeftIconOver = "lo.gif";
				item.SelectedLeftIcon = "ls.gif";
				item.RightIcon = "r.gif";
				item.RightIconOver = "ro.gif";
				item.RightIconDown = "rd.gif";
				Menu1.SelectedItemID = "icons";
				break;
			case "grip":
				item = Menu1.TopGroup.Items.AddAt(0);
				item.Label = "::";
				item.ItemType = "grip";
				break;
		}
	}

	void Menu1_MenuItemSelected(object sender, MenuItemSelectedEventArgs e)
	{
		Picked.Text = "Selected " + e.ItemID + " " + e.Item.Label;
	}
</script>
<html>
<body>
<form runat="server">
	<aspnm:ASPnetMenu ID="Menu1" runat="server" MenuData="menu.xml" ExpandDelay="200" OnMenuItemSelected="Menu1_MenuItemSelected" />
	<p><asp:Label ID="Picked" runat="server" /> <asp:Label ID="Saved" runat="server" /></p>
	<div id="Target" style="width:200px;height:100px;background:#ddd">Target</div>
	<div style="height:3000px"></div>
</form>
</body>
</html>
