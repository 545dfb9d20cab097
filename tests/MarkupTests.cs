/*
 * These tests send HTTP requests through a Host to Default.aspx. Each query string sets a menu
 * property or picks a code path, and each request carries a browser identity. The tests then check
 * the returned markup with substring and regex assertions. The Chrome identity gets plain
 * down-level tables. The IE6 and Netscape7 identities get hidden groups driven by aspnm_ script
 * calls. In the postback test, the view state comes from a first GET and is posted back so the
 * server can rebuild the menu.
 */
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace ASPnetMenu.Tests
{
	/// <summary>
	/// Requests tests/site's Default.aspx through the host and reads the markup the control writes.
	/// </summary>
	[Collection("host")]
	public class MarkupTests
	{
		/// <summary>
		/// Set once in the constructor; each test sends all of its requests through it.
		/// </summary>
		private readonly Host host;

		public MarkupTests(Host host)
		{
			this.host = host;
		}

		[Fact]
		public void MenuDataRendersForEachBrowser()
		{
			// Down-level output is one plain table plus its style rule; Kits, an item of a
			// submenu, is absent.
			string downLevel = host.Get("Default.aspx", Host.Chrome);
			Assert.Contains("<table class=\"aspnmG\"", downLevel);
			Assert.Contains(".aspnmG td", downLevel);
			Assert.Contains(">Products</td>", downLevel);
			Assert.DoesNotContain("Kits", downLevel);

			string ie = host.Get("Default.aspx", Host.IE6);
			// On IE6 the submenu group Menu1g2 is emitted hidden, and item Menu1i2's mouse-over
			// call names that group. &#39; is the encoded apostrophe around each string argument.
			Assert.Matches("<table [^>]*id=\"Menu1g2\"[^>]*visibility:hidden", ie);
			Assert.Contains("aspnm_itemMsOver(&#39;Menu1i2&#39;, &#39;Menu1g2&#39;, &#39;belowleft&#39;, 5, 3, 200, null)", ie);
			Assert.Contains("function aspnm_itemMsOver", ie);

			string netscape = host.Get("Default.aspx", Host.Netscape7);
			// Netscape gets the same group as a div, not a table.
			Assert.Contains("<div id=\"Menu1g2\"", netscape);
			Assert.Contains("aspnm_itemMsOut(&#39;Menu1i4&#39;, &#39;Menu1g2&#39;, &#39;Menu1g3&#39;, 200, event)", netscape);
			Assert.Contains("function aspnm_itemMsOver", netscape);
		}

		[Fact]
		public void DisabledMenuAndIncludeFileRenderDownLevel()
		{
			// With Enabled=false, IE6 also gets down-level output: no group ids and no script
			// calls.
			string disabled = host.Get("Default.aspx?Enabled=false", Host.IE6);
			Assert.Contains(">Products</td>", disabled);
			Assert.DoesNotContain("Menu1g2", disabled);
			Assert.DoesNotContain("aspnm_itemMsOver", disabled);

			// The include file's content replaces the menu entirely, so no item label appears.
			string included = host.Get("Default.aspx?DownLevelIncludeFile=downlevel.htm", Host.Chrome);
			Assert.Contains("Plain links for old browsers", included);
			Assert.DoesNotContain("Products", included);
		}

		[Fact]
		public void MenuBuiltInCodeRenders()
		{
			string page = host.Get("Default.aspx?do=build&DefaultItemSpacing=4", Host.Chrome);
			Assert.Matches("Whiskey</td><td [^>]*>Xray</td><td [^>]*>Yankee</td>\\s*</tr>", page);
			Assert.DoesNotContain(">Old<", page);
			Assert.DoesNotContain("gone", page);
			// The query sets spacing 4, and the table shows 4. The serialized data asserted next
			// still reads DefaultItemSpacing 2.
			Assert.Contains("cellspacing=\"4\"", page);
			// The built item ids, then the menu data serialized as XML and HTML-encoded into the
			// page.
			Assert.Contains(">w x y &lt;MenuData DefaultItemSpacing=&quot;2&quot;&gt;&lt;MenuGroup ID=&quot;main&quot;&gt;&lt;MenuItem ID=&quot;w&quot; Label=&quot;Whiskey&quot; /&gt;&lt;MenuItem ID=&quot;x&quot; Label=&quot;Xray&quot; /&gt;", page);

			string found = host.Get("Default.aspx?do=find", Host.Chrome);
			// The trailing space is expected after the last found id.
			Assert.Contains("<span id=\"Saved\">home products </span>", found);
			Assert.DoesNotContain("Other", found);
		}

		[Fact]
		public void PostbackRaisesMenuItemSelectedAndKeepsTheMenu()
		{
			string page = host.Get("Default.aspx?do=build", Host.Chrome);
			// If the hidden field is missing, Groups[1].Value is an empty string, and that empty
			// value is posted.
			string viewState = Regex.Match(page, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
			HttpResponseMessage response = host.Send(() =>
			{
				HttpRequestMessage request = Host.Request(HttpMethod.Post, "Default.aspx?do=build", Host.Chrome);
				// These three fields imitate __doPostBack: Menu1 is the target and the item id y
				// is the argument.
				request.Content = new FormUrlEncodedContent(new[]
				{
					new System.Collections.Generic.KeyValuePair<string, string>("__VIEWSTATE", viewState),
					new System.Collections.Generic.KeyValuePair<string, string>("__EVENTTARGET", "Menu1"),
					new System.Collections.Generic.KeyValuePair<string, string>("__EVENTARGUMENT", "y"),
				});
				return request;
			}, out string posted);
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			// The event reports both the id and the label of the chosen item. The rebuilt menu
			// marks Yankee with the sel class.
			Assert.Contains("Selected y Yankee", posted);
			Assert.Contains(">Whiskey</td>", posted);
			Assert.Contains("<td class=\"sel\">Yankee</td>", posted);
		}

		[Fact]
		public void SelectionAndHighlightFollowTheRules()
		{
			string selected = host.Get("Default.aspx?SelectedItemID=kits", Host.IE6);
			Assert.Matches("<td class=\"sel\"[^>]*>Kits</td>", selected);
			// The parent of a selected item gets csel.
			Assert.Matches("<td class=\"csel\"[^>]*>Products</td>", selected);

			string wrapped = host.Get("Default.aspx?SelectedItemID=kits&do=next", Host.IE6);
			// With do=next, selection moves from Kits to Parts, so Kits loses sel.
			Assert.Matches("<td class=\"sel\"[^>]*>Parts</td>", wrapped);
			Assert.DoesNotMatch("<td class=\"sel\"[^>]*>Kits</td>", wrapped);

			string highlighted = host.Get("Default.aspx?ForceHighlightedItemID=bolts", Host.IE6);
			Assert.Matches("<td class=\"sel\"[^>]*>Bolts</td>", highlighted);
			Assert.Matches("<td class=\"csel\"[^>]*>Parts</td>", highlighted);

			string current = host.Get("Default.aspx?page=home", Host.Chrome);
			// Without any SelectedItemID, the item whose link matches the requested URL is marked
			// sel.
			Assert.Contains("<td class=\"sel\"><a href=\"Default.aspx?page=home\">", current);

			// Selecting the item for Other.aspx answers with a 302 whose Location ends in
			// Other.aspx. The body is discarded.
			HttpResponseMessage redirect = host.Send(() => Host.Request(HttpMethod.Get, "Default.aspx?SelectedItemID=other", Host.Chrome), out _);
			Assert.Equal(HttpStatusCode.Found, redirect.StatusCode);
			Assert.EndsWith("Other.aspx", redirect.Headers.Location.ToString());
		}

		[Fact]
		public void ClicksFollowTheItemAndMenuSettings()
		{
			string page = host.Get("Default.aspx?BaseURL=/b/&DefaultTarget=_blank&CausesValidation=true", Host.IE6);
			// BaseURL is prefixed to the link, and DefaultTarget turns navigation into window.open
			// after all groups are hidden. CausesValidation makes the postback wait on
			// Page_ClientValidate.
			Assert.Contains("onclick=\"aspnm_hideAllGroups();window.open(&#39;/b/Other.aspx&#39;,&#39;_blank&#39;);\"", page);
			Assert.Contains("Page_ClientValidate()) __doPostBack(&#39;Menu1&#39;,&#39;kits&#39;)", page);
		}

		[Fact]
		public void IconItemsSwapTheirIcons()
		{
			string page = host.Get("Default.aspx?do=icons&ImagesBaseURL=/img/", Host.IE6);
			Assert.Contains("src=\"/img/ls.gif\"", page);
			// A press swaps in the down icon on the right, and release restores both icons. All
			// paths take the ImagesBaseURL prefix.
			Assert.Contains("onmousedown=\"if (document.readyState == &#39;complete&#39;) aspnm_updateCell(&#39;Menu1i8&#39;, &#39;&#39;, &#39;Menu1_icon_1&#39;, &#39;&#39;, &#39;Menu1_icon_2&#39;, &#39;/img/rd.gif&#39;, &#39;down&#39;);\"", page);
			Assert.Contains("onmouseup=\"if (document.readyState == &#39;complete&#39;) aspnm_updateCell(&#39;Menu1i8&#39;, &#39;&#39;, &#39;Menu1_icon_1&#39;, &#39;/img/lo.gif&#39;, &#39;Menu1_icon_2&#39;, &#39;/img/ro.gif&#39;, &#39;down&#39;);\"", page);
			// The down-state image is also written at zero size.
			Assert.Contains("<img src=\"/img/ro.gif\" width=0 height=0>", page);
		}

		[Fact]
		public void StructureFollowsTheProperties()
		{
			string vertical = host.Get("Default.aspx?MenuStyle=ClassicVertical&DefaultItemSpacing=4", Host.IE6);
			// A vertical style changes the expand direction to rightdown. Spacing lands on the top
			// group Menu1g1.
			Assert.Contains("aspnm_itemMsOver(&#39;Menu1i2&#39;, &#39;Menu1g2&#39;, &#39;rightdown&#39;, 5, 3", vertical);
			Assert.Contains("cellspacing=\"4\" id=\"Menu1g1\"", vertical);

			string pressed = host.Get("Default.aspx?DefaultItemCssClass=item&DefaultItemCssClassDown=down", Host.IE6);
			// With both classes set, press and release swap className between them.
			Assert.Contains("onmousedown=\"this.className=&#39;down&#39;;\" onmouseup=\"this.className=&#39;item&#39;;\"", pressed);

			string start = host.Get("Default.aspx?RenderStartGroupID=productsGroup", Host.IE6);
			// Rendering starts at productsGroup, so the top-level Home item is left out.
			Assert.Contains(">Kits</td>", start);
			Assert.DoesNotContain(">Home</td>", start);

			string shallow = host.Get("Default.aspx?RenderDrillDownDepth=2", Host.IE6);
			// Depth 2 keeps the second-level group but drops the third level. Bolts and the
			// handler that opens it are therefore missing.
			Assert.Contains("id=\"Menu1g2\"", shallow);
			Assert.DoesNotContain("Bolts", shallow);
			Assert.DoesNotContain("aspnm_itemMsOver(&#39;Menu1i4&#39;", shallow);
		}

		[Fact]
		public void SiteWithoutKeyGetsTheLicenceError()
		{
			// Host.Example points to a site lacking a key. The request must fail with status 500
			// and show a LicenseException.
			string page = host.Get(Host.Example + "Default.aspx", Host.Chrome, HttpStatusCode.InternalServerError);
			Assert.Contains("System.ComponentModel.LicenseException", page);
		}

		[Fact]
		public void ScriptSettingsFollowTheProperties()
		{
			string plain = host.Get("Default.aspx?HideSelectElements=false", Host.IE6);
			// Both script flags are written as false here; the shadow flag is false without being
			// set in the query.
			Assert.Contains("var aspnm_hideSelectElems = false", plain);
			Assert.Contains("var aspnm_shadowEnabled = false", plain);

			string covered = host.Get("Default.aspx?ShadowEnabled=true&OverlayWindowedElements=true", Host.IE6);
			Assert.Contains("var aspnm_shadowEnabled = true", covered);
			Assert.Contains("var aspnm_overlayWindowed = true", covered);

			string linked = host.Get("Default.aspx?ClientScriptLocation=scripts/", Host.IE6);
			// A ClientScriptLocation links the core script file instead of writing its functions
			// inline.
			Assert.Contains("src=\"scripts/IE4core.js\"", linked);
			Assert.DoesNotContain("function aspnm_itemMsOver", linked);
		}

		[Fact]
		public void ImageItemKeepsItsTitleOnNetscape()
		{
			string page = host.Get("Default.aspx?do=image", Host.Netscape7);
			Assert.Matches("<td title=\"Picture\"[^>]*><a [^>]*><img src=\"pic.gif\"", page);
			// On Netscape the title stays on the image item's own cell and is not copied to the
			// following After cell.
			Assert.DoesNotMatch("<td [^>]*title=\"Picture\"[^>]*>After", page);

			string ie = host.Get("Default.aspx?do=image", Host.IE6);
			// On IE6 the image itself swaps its src on press and release.
			Assert.Contains("onmousedown=\"this.src='down.gif';\" onmouseup=\"this.src='pic.gif';\"", ie);
		}

		[Fact]
		public void DownLevelLinksTakeBaseURL()
		{
			string page = host.Get("Default.aspx?do=image&BaseURL=/base/", Host.Chrome);
			// Down-level links also take the BaseURL prefix, both for the plain item and for the
			// image item.
			Assert.Contains("<a href=\"/base/Other.aspx\">", page);
			Assert.Contains("<a href=\"/base/pic.aspx\">", page);
		}
	}
}
