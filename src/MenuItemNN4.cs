using System.Web;
using System.Web.UI;
using System.Drawing;
using System.Xml;

namespace ALSARO.WebControls.Navigation 
{
	/// <summary>
	/// Placeholder item renderer for Netscape 4; each mode writes a fixed text that names the mode.
	/// </summary>
	internal class MenuItemNN4 : MenuItemRenderBase
	{
		/// <summary>
		/// Constructor for MenuItem
		/// </summary>
		/// <param name="node">XML node</param>
		/// <param name="parentGroup">Parent MenuGroup</param> 
		/// <param name="menu">Menu</param>
		public MenuItemNN4(XmlElement node, MenuGroupRenderBase parentGroup, ASPnetMenu menu) : base(node, parentGroup, menu)
		{
			// Do nothing
		}

		/// <summary>
		/// Method for rendering menu item in CSS mode
		/// </summary>
		/// <param name="output">Output writer</param>
		public override void RenderCssItem(HtmlTextWriter output)
		{
			output.Write("MenuItemNN4 - CSS");
		}

		/// <summary>
		/// Method for rendering menu item as image
		/// </summary>
		/// <param name="output">Output writer</param>
		public override void RenderImageItem(HtmlTextWriter output)
		{
			output.Write("MenuItemNN4 - Image");
		}

		/// <summary>
		/// Method for rendering item with left and/or right image
		/// </summary>
		/// <param name="output">HTML output writer</param>
		public override void RenderIconItem(HtmlTextWriter output)
		{
			output.Write("MenuItemNN4 - Icon");
		}
	}
}
