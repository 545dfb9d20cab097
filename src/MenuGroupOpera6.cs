using System.Web;
using System.Web.UI;
using System.Xml;

namespace ALSARO.WebControls.Navigation 
{
	/// <summary>
	/// Placeholder group renderer for Opera 6; it writes only its class name for the menu body and
	/// nothing for the start, the end or items.
	/// </summary>
	internal class MenuGroupOpera6 : MenuGroupRenderBase
	{
		/// <summary>
		/// Constructor for MenuGroup for Opera 6
		/// </summary>
		/// <param name="node">XML node</param>
		/// <param name="menu">Menu</param>
		public MenuGroupOpera6(XmlElement node, ASPnetMenu menu) : base(node, menu)
		{
			// Do nothing
		}

		/// <summary>
		/// Method which creates code for rendering horizontal menu
		/// in Opera 6
		/// </summary>
		/// <param name="output">HTML and CSS output writer</param>
		public override void RenderHorizontal(HtmlTextWriter output)
		{
			// The literal text shows up in the page where a menu would be.
			output.Write("MenuGroupOpera6");
		}

		/// <summary>
		/// Method which creates code for rendering vertical menu in Opera 6
		/// </summary>
		/// <param name="output">HTML and CSS output writer</param>
		public override void RenderVertical(HtmlTextWriter output)
		{
			output.Write("MenuGroupOpera6");
		}

		/// <summary>
		/// Method which creates code for rendering start of new menu
		/// </summary>
		/// <param name="output">HTML and CSS output writer</param>
		public override void RenderStart(HtmlTextWriter output)
		{
			output.Write("");
		}

		/// <summary>
		/// Method which creates code for rendering end of menu
		/// </summary>
		/// <param name="output">HTML and CSS output writer</param>
		public override void RenderEnd(HtmlTextWriter output)
		{
			output.Write("");
		}

		/// <summary>
		/// Method for rendering item in menu
		/// </summary>
		/// <param name="output">HTML and CSS output writer</param>
		/// <param name="itemNode">XML node</param>
		public override void RenderItem(HtmlTextWriter output, XmlNode itemNode)
		{
			output.Write("");
		}
	}
}
