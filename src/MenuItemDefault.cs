/*
 * Writes one menu item as table cells. RenderCssItem writes a text cell, wrapped in a link when
 * there is a URL. RenderImageItem builds the cell and image markup as a single string.
 * RenderIconItem nests a full-size table holding a left icon cell, the text or image cell, and a
 * right icon cell. The icon cells take the parent group's maximum icon widths, so columns line up
 * across items.
 */
using System.Web;
using System.Web.UI;
using System.Xml;

namespace ALSARO.WebControls.Navigation
{
	internal class MenuItemDefault
	: MenuItemRenderBase
	{
		public MenuItemDefault (XmlElement node, MenuGroup parentGroup, ASPnetMenu menu)
		: base (node, parentGroup, menu)
		{}

		public override void RenderCssItem(HtmlTextWriter output)
		{
			output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			if(Width != null)
				output.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
			if(Height != null)
				output.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
			if(ClientSideID != null)
				output.AddAttribute(HtmlTextWriterAttribute.Id, ClientSideID);

			output.RenderBeginTag(HtmlTextWriterTag.Td);

			if(URL != null)
			{
				// A relative URL gets the menu's BaseURL prepended. For example, "/app/" and
				// "home.aspx" give "/app/home.aspx".
				output.AddAttribute(HtmlTextWriterAttribute.Href, URLAbsolute ? URL : Menu.BaseURL + URL);
				if(URLTarget != null)
					output.AddAttribute(HtmlTextWriterAttribute.Target, URLTarget);
				output.RenderBeginTag(HtmlTextWriterTag.A);

				// The label inside the link is wrapped in a font element carrying the item class,
				// so the class applies to the link text as well as to the cell.
				output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
				output.RenderBeginTag(HtmlTextWriterTag.Font);
			}

			output.Write(Label);

			if(URL != null)
			{
				output.RenderEndTag();		// </font>
				output.RenderEndTag();		// </a>
			}

			output.RenderEndTag();	// </td>
		}

		public override void RenderImageItem(HtmlTextWriter output)
		{
			// The markup is concatenated by hand rather than through the writer's attribute queue.
			// The same Width and Height go on both the cell and the image.
			string strImage = "<td";

			if(Width != null)
				strImage += " width=" + Width.ToString();
			if(Height != null)
				strImage += " height=" + Height.ToString();
			if(ClientSideID != null)
				strImage += " id=" + ClientSideID;

			strImage += ">";

			if(URL != null)
			{
				strImage += "<a href=\"" + (URLAbsolute ? URL : Menu.BaseURL + URL) + "\"";

				if(URLTarget != null)
					strImage += " target=" + URLTarget;
				strImage += ">";
			}
					
			strImage += "<img src=\"" + Image + "\" border=0";
			if(Width != null)
				strImage += " width=" + Width.ToString();
			if(Height != null)
				strImage += " height=" + Height.ToString();
			if(CssClass != null)
				strImage += " class=" + CssClass;
			strImage += ">";

			if(URL != null)
				strImage += "</a>";

			strImage += "</td>";
			output.Write(strImage);
		}

		public override void RenderIconItem(HtmlTextWriter output)
		{
			if(Width != null)
				output.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
			if(Height != null)
				output.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
			if(Alt != null)
				output.AddAttribute(HtmlTextWriterAttribute.Title, Alt);

			output.RenderBeginTag(HtmlTextWriterTag.Td);

			if(CssClass != null)
				output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			output.AddAttribute(HtmlTextWriterAttribute.Id, ClientSideID);
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
			output.AddAttribute(HtmlTextWriterAttribute.Height, "100%");
			output.RenderBeginTag(HtmlTextWriterTag.Table);
	
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			if(LeftIcon != null)
			{
				// The cell takes the group's widest left icon width. The image keeps its own size
				// only when the item sets the LeftIconWidth or LeftIconHeight attribute.
				output.Write("<td style=\"padding:0;\" width=" + ParentGroup.MaxLeftIconWidth + "><img src=\"" + LeftIcon + "\" border=0");
                
				if(ItemNode.Attributes["LeftIconWidth"] != null)
					output.Write(" width=" + LeftIconWidth.ToString());
				if(ItemNode.Attributes["LeftIconHeight"] != null)
					output.Write(" height=" + LeftIconHeight.ToString());
				output.Write("></td>");
			}
			else
			{
				// An item without a left icon still gets an empty spacer cell when the group's
				// MaxLeftIconWidth is non-zero, which keeps the text columns aligned.
				if(ParentGroup.MaxLeftIconWidth != 0)
					output.Write("<td style=\"padding:0;\" width=" + ParentGroup.MaxLeftIconWidth + "></td>");
			}

			// The middle cell comes from the same methods used for items without icons.
			if(Image != null)
				RenderImageItem(output);
			else
				RenderCssItem(output);

			if(RightIcon != null)
			{
				output.Write("<td style=\"padding:0;\" width=" + ParentGroup.MaxRightIconWidth + "><img src=\"" + RightIcon + "\" border=0");
                
				if(ItemNode.Attributes["RightIconWidth"] != null)
					output.Write(" width=" + RightIconWidth.ToString());
				if(ItemNode.Attributes["RightIconHeight"] != null)
					output.Write(" height=" + RightIconHeight.ToString());
				output.Write("></td>");
			}
			else
			{
				if(ParentGroup.MaxRightIconWidth != 0)
					output.Write("<td align=right style=\"padding:0;\" width=" + ParentGroup.MaxRightIconWidth + "></td>");
			}

			// Closes the row, the inner table and the outer cell, in the reverse of the order they
			// were opened.
			output.RenderEndTag();	// </tr>
			output.RenderEndTag();	// </table>
			output.RenderEndTag();	// </td>
		}
	}
}
