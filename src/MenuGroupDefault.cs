/*
 * Renders a menu group as an HTML table. RenderStart opens the table with class, spacing, id,
 * position and size attributes. The horizontal or vertical pass then writes the rows, and
 * RenderItem hands each MenuItem element to a MenuItemDefault, which writes its own cells.
 * RenderEnd closes the table. Attributes are queued on the writer before RenderBeginTag, which
 * attaches them to the tag it opens.
 */
using System.Web;
using System.Web.UI;
using System.Xml;

namespace ALSARO.WebControls.Navigation
{
	internal class MenuGroupDefault
	: MenuGroupRenderBase
	{
		public MenuGroupDefault (XmlElement node, ASPnetMenu menu)
        : base (node, menu)
		{
		}

		public override void RenderHorizontal(HtmlTextWriter output)
		{
			RenderStart(output);
			// Horizontal layout puts every item in this one row.
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			for(int i = 0; i < GroupNode.ChildNodes.Count; i++)
			{
				if (GroupNode.ChildNodes[i].NodeType == XmlNodeType.Element && GroupNode.ChildNodes[i].Name == "MenuItem")
				{
					RenderItem(output, GroupNode.ChildNodes[i]);
				}
			}
					
			output.RenderEndTag();	// </tr>
			RenderEnd(output);
		}

		public override void RenderVertical(HtmlTextWriter output)
		{
			RenderStart(output);

			for(int i = 0; i < GroupNode.ChildNodes.Count; i++)
			{
				// Vertical layout gives each child node its own row.
				output.RenderBeginTag(HtmlTextWriterTag.Tr);

				if (GroupNode.ChildNodes[i].NodeType == XmlNodeType.Element && GroupNode.ChildNodes[i].Name == "MenuItem")
				{
					RenderItem(output, GroupNode.ChildNodes[i]);
				}

				output.RenderEndTag();	// </tr>
			}
			RenderEnd(output);
		}

		public override void RenderStart(HtmlTextWriter output)
		{
			if(useDefaultStyle())
				output.AddAttribute(HtmlTextWriterAttribute.Class, "aspnmG");
			else if(CssClass != null)
				output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);

			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, ItemSpacing.ToString());

			if(ClientSideID != null)
				output.AddAttribute(HtmlTextWriterAttribute.Id, ClientSideID);

			// Any group other than the start group is written hidden and placed absolutely at the
			// origin.
			if(IsStartGroup() == false)		// This is set dynamically.
				output.AddAttribute(HtmlTextWriterAttribute.Style, "position:absolute;visibility:hidden;z-index:999;left:0px;top:0px;");

			// A start group fills the control when the menu has a width. Otherwise the group's own
			// width is used, if it has one. Height follows the same rule below.
			if(IsStartGroup() == true && Menu.Width.IsEmpty == false)
				output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
			else if(Width != null)
				output.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());

			if(IsStartGroup() == true && Menu.Height.IsEmpty == false)
				output.AddAttribute(HtmlTextWriterAttribute.Height, "100%");
			else if(Height != null)
				output.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());

			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			output.RenderBeginTag(HtmlTextWriterTag.Table);	// <table>
		}

		public override void RenderEnd(HtmlTextWriter output)
		{
			output.RenderEndTag();	// </table>
		}

		public override void RenderItem(HtmlTextWriter output, XmlNode itemNode)
		{
			MenuItemDefault item = new MenuItemDefault((XmlElement)itemNode, this, Menu);
			// An item whose IsVisible is false writes nothing, not even an empty cell.
			if(item.IsVisible)
				item.Render(output);
		}
	}
}
