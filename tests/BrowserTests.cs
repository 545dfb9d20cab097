/*
 * Runs the menu pages in headless chromium and checks the result through the page's own script.
 * Number, Rect and Visible read one value each from the live page, usually a pixel edge from
 * getBoundingClientRect or the computed visibility. Each test opens Default.aspx with query
 * settings, acts with Selenium Actions, and asserts on positions in small pixel windows. Host.Wait
 * pauses let the menu's timed expand and collapse finish.
 */
using System;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Interactions;
using Xunit;

namespace ASPnetMenu.Tests
{
	/// <summary>
	/// Drives Debian's chromium against the host: the IE4 scripts with the MSIE 6.0 user agent,
	/// the NN6 scripts with the Netscape 7 one.
	/// </summary>
	[Collection("host")]
	public class BrowserTests
	{
		/// <summary>
		/// Takes the shared Host of the "host" collection, whose servers Host.Open reaches.
		/// </summary>
		public BrowserTests(Host host)
		{
		}

		private static double Number(IWebDriver browser, string script)
		{
			return Convert.ToDouble(((IJavaScriptExecutor)browser).ExecuteScript("return " + script));
		}

		private static double Rect(IWebDriver browser, string id, string side)
		{
			return Number(browser, "document.getElementById('" + id + "').getBoundingClientRect()." + side);
		}

		private static bool Visible(IWebDriver browser, string id)
		{
			return (string)((IJavaScriptExecutor)browser).ExecuteScript(
				"return getComputedStyle(document.getElementById('" + id + "')).visibility") == "visible";
		}

		[Theory]
		[InlineData(Host.IE6)]
		[InlineData(Host.Netscape7)]
		public void HoverOpensSubgroupAndClickPostsBack(string userAgent)
		{
			using ChromeDriver browser = Host.Browser(userAgent);
			Host.Open(browser, "Default.aspx?ExpandDelay=1000");
			IWebElement products = browser.FindElement(By.Id("Menu1i2"));
			((IJavaScriptExecutor)browser).ExecuteScript("var select = document.createElement('select');" +
				"select.id = 'Choice'; select.style.position = 'absolute'; select.style.left = arguments[0].getBoundingClientRect().left + 'px';" +
				"select.style.top = (arguments[0].getBoundingClientRect().bottom + 5) + 'px'; document.body.appendChild(select);", products);
			new Actions(browser).MoveToElement(products).Perform();
			Assert.False(Visible(browser, "Menu1g2"));
			Host.Wait(1200);
			Assert.True(Visible(browser, "Menu1g2"));
			// The group must open 1 to 5 px below the item's bottom edge and 3 to 7 px right of
			// its left edge.
			Assert.InRange(Rect(browser, "Menu1g2", "top") - Rect(browser, "Menu1i2", "bottom"), 1, 5);
			Assert.InRange(Rect(browser, "Menu1g2", "left") - Rect(browser, "Menu1i2", "left"), 3, 7);
			// The select placed just under the item must be hidden while the open group covers it.
			Assert.False(Visible(browser, "Choice"));

			new Actions(browser).MoveToElement(browser.FindElement(By.Id("Menu1i6"))).Perform();
			Host.Wait(1200);
			// Moving onto Menu1i6 keeps Menu1g2 open after the delay.
			Assert.True(Visible(browser, "Menu1g2"));

			new Actions(browser).MoveToElement(browser.FindElement(By.Id("Target"))).Perform();
			// Leaving the menu does not close the group at once; it is gone only after the wait,
			// and the select shows again.
			Assert.True(Visible(browser, "Menu1g2"));
			Host.Wait(1200);
			Assert.False(Visible(browser, "Menu1g2"));
			Assert.True(Visible(browser, "Choice"));

			new Actions(browser).MoveToElement(products).Perform();
			Host.Wait(1200);
			browser.FindElement(By.Id("Menu1i6")).Click();
			// Polls at most 50 times, 100 ms apart (about 5 s), for the postback page before
			// asserting on the Picked span.
			for (int i = 0; i < 50 && !browser.PageSource.Contains("Selected kits Kits"); i++)
				Host.Wait(100);
			Assert.Contains("<span id=\"Picked\">Selected kits Kits</span>", browser.PageSource);
		}

		[Fact]
		public void FreeStyleOpensTheGroupInItsDirection()
		{
			using ChromeDriver browser = Host.Browser(Host.Netscape7);
			Host.Open(browser, "Default.aspx?MenuStyle=FreeStyle");
			new Actions(browser).MoveToElement(browser.FindElement(By.Id("Menu1i2"))).Perform();
			Host.Wait(500);
			Assert.True(Visible(browser, "Menu1g2"));
			Assert.InRange(Rect(browser, "Menu1g2", "top") - Rect(browser, "Menu1i2", "bottom"), 1, 5);
			// In FreeStyle the group's right edge sits 3 to 7 px right of the item's right edge.
			Assert.InRange(Rect(browser, "Menu1g2", "right") - Rect(browser, "Menu1i2", "right"), 3, 7);
		}

		[Theory]
		[InlineData(Host.IE6)]
		[InlineData(Host.Netscape7)]
		public void FloatingMenuStaysAtItsCorner(string userAgent)
		{
			using ChromeDriver browser = Host.Browser(userAgent);
			Host.Open(browser, "Default.aspx?FloatingAlignment=BottomRight&FloatingOffsetX=10&FloatingOffsetY=20");
			((IJavaScriptExecutor)browser).ExecuteScript("window.scrollTo(0, 500)");
			Host.Wait(300);
			Assert.True(Visible(browser, "Menu1"));
			// After scrolling 500 px the menu still keeps the offsets from the bottom-right
			// corner: with a body clientHeight of 600, its bottom must lie between 578 and 582.
			Assert.InRange(Number(browser, "document.body.clientHeight") - 20 - Rect(browser, "Menu1", "bottom"), -2, 2);
			Assert.InRange(Number(browser, "document.body.clientWidth") - 10 - Rect(browser, "Menu1", "right"), -2, 2);
		}

		[Theory]
		[InlineData(Host.IE6)]
		[InlineData(Host.Netscape7)]
		public void RightClickShowsContextMenuAtThePointer(string userAgent)
		{
			using ChromeDriver browser = Host.Browser(userAgent);
			Host.Open(browser, "Default.aspx?IsContextMenu=true");
			Assert.False(Visible(browser, "Menu1"));
			// Selenium offsets are taken from the element's center, so this right-clicks 150 px
			// below Target's center.
			new Actions(browser).MoveToElement(browser.FindElement(By.Id("Target")), 0, 150).ContextClick().Perform();
			Assert.True(Visible(browser, "Menu1"));
			// The menu opens at the pointer, its top about 100 px below Target's bottom.
			Assert.InRange(Rect(browser, "Menu1", "top") - Rect(browser, "Target", "bottom"), 98, 102);
			new Actions(browser).MoveToElement(browser.FindElement(By.Id("Target"))).Click().Perform();
			Assert.False(Visible(browser, "Menu1"));

			Host.Open(browser, "Default.aspx?IsContextMenu=true&ContextControlID=Target");
			new Actions(browser).MoveToElement(browser.FindElement(By.Id("Target")), 0, 150).ContextClick().Perform();
			// With ContextControlID set, a right-click away from Target shows nothing; one on
			// Target shows the menu at the pointer.
			Assert.False(Visible(browser, "Menu1"));
			new Actions(browser).MoveToElement(browser.FindElement(By.Id("Target")), -50, 0).ContextClick().Perform();
			Assert.True(Visible(browser, "Menu1"));
			Assert.InRange(Rect(browser, "Menu1", "left") - Rect(browser, "Target", "left"), 48, 52);
		}

		[Theory]
		[InlineData(Host.IE6)]
		[InlineData(Host.Netscape7)]
		public void GripMovesTheMenuAndItFloatsFromThere(string userAgent)
		{
			using ChromeDriver browser = Host.Browser(userAgent);
			Host.Open(browser, "Default.aspx?do=grip&FloatingAlignment=TopLeft&FloatingOffsetX=50&FloatingOffsetY=50");
			Assert.InRange(Rect(browser, "Menu1", "left"), 48, 52);
			// Dragging the item Menu1i1 by (100, 60) moves the menu from (50, 50) to about (150,
			// 110).
			new Actions(browser).ClickAndHold(browser.FindElement(By.Id("Menu1i1"))).MoveByOffset(100, 60).Release().Perform();
			Assert.InRange(Rect(browser, "Menu1", "left"), 148, 152);
			Assert.InRange(Rect(browser, "Menu1", "top"), 108, 112);

			((IJavaScriptExecutor)browser).ExecuteScript("window.scrollTo(0, 300)");
			Host.Wait(300);
			// Floating keeps the dragged position in the view, so the top is still about 110 after
			// scrolling.
			Assert.InRange(Rect(browser, "Menu1", "top"), 108, 112);
		}

		[Fact]
		public void AlignmentPutsTheMenuAtItsCorner()
		{
			using ChromeDriver browser = Host.Browser(Host.Netscape7);
			Host.Open(browser, "Default.aspx?Alignment=TopLeft&OffsetX=20&OffsetY=30");
			Assert.True(Visible(browser, "Menu1"));
			Assert.InRange(Rect(browser, "Menu1", "left"), 18, 22);
			Assert.InRange(Rect(browser, "Menu1", "top"), 28, 32);
		}
	}
}
