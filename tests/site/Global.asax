<%@ Application Language="C#" %>
<script runat="server">
	// The test site is a licensed application: it stores its key when it starts.
	void Application_Start(object sender, EventArgs e)
	{
		Application["ASPnetMenuLicenseKey"] = "This edition of ASP.NET Menu is licensed for the XYZ application only.";
	}
</script>
