/*
 * Renders one menu item as HTML in three forms: a text cell, an icon row that places optional left
 * and right icons around a label or image, and an image cell. Each form fills its mouse handlers
 * with script: class or image swaps, calls from generateSubGroupExpand and
 * generateSubGroupCollapse that open and close the item's subgroup, and drag calls for grip items.
 * The forms also update the shared Menu, setting IsMovable for grips and advancing IconCount to
 * name icons, and RenderIconItem hands items with an Image to RenderImageItem.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Drawing;
using System.Xml;

namespace ALSARO.WebControls.Navigation 
{
	internal class MenuItemNN6 : MenuItemRenderBase
	{
		/// <summary>
		/// Constructor for MenuItem
		/// </summary>
		/// <param name="node">XML node</param>
		/// <param name="parentGroup">Parent MenuGroup</param> 
		/// <param name="menu">Menu</param>
		public MenuItemNN6(XmlElement node, MenuGroupRenderBase parentGroup, ASPnetMenu menu) : base(node, parentGroup, menu)
		{
			// Do nothing
		}

		/// <summary>
		/// Method for rendering menu item in CSS mode
		/// </summary>
		/// <param name="output">Output writer</param>
		public override void RenderCssItem(HtmlTextWriter output)
		{
			// Attributes queued with AddAttribute attach to the next RenderBeginTag, so everything
			// added before the td is opened lands on that one cell.
			output.AddAttribute("class", CssClass);
			if (Alt!=null)
			{
				output.AddAttribute("title", Alt);
			}
			string eventMouseOver = "";
			string eventMouseOut = "";
			string eventMouseDown = "";
			string eventClick = "";
			output.AddAttribute("style","cursor:default;border-style:none;");
	
			// The class swap comes first and the subgroup script is appended after it, so both run
			// in one handler.
			if (CssClassOver!=null)
			{
				eventMouseOver = "this.className='"+CssClassOver+"';";
				eventMouseOut = "this.className='"+CssClass+"';";
			}


			eventMouseOver += generateSubGroupExpand();
			eventMouseOut += generateSubGroupCollapse();

			// A grip item acts as the drag handle: hover shows a move cursor, mouse down starts
			// dragging the menu by its ClientID, mouse up stops it, and the shared menu is flagged
			// movable.
			if (ItemType=="grip")
			{
				eventMouseOver += "this.style.cursor='move';";
				eventMouseDown = "aspnm_startDragging('"+Menu.ClientID+"', event);";
				output.AddAttribute("onmouseup", "aspnm_stopDragging(event);");
				Menu.IsMovable = true;
			}
			// Mouse out can only be non-empty when mouse over is, because CssClassOver and the
			// subgroup condition fill both, so one test covers the pair.
			if (eventMouseOver!="")
			{
				output.AddAttribute("onmouseover", eventMouseOver);
				output.AddAttribute("onmouseout", eventMouseOut);
			}
			// The down class is appended after any drag start, so a grip item both starts dragging
			// and shows its pressed style.
			if (CssClassDown != null)
				eventMouseDown = eventMouseDown + "this.className='" + CssClassDown + "';";

			if (eventMouseDown != null)
				output.AddAttribute("onmousedown", eventMouseDown);

			eventClick = generateClickCommand();
			if (eventClick !="")
			{
				output.AddAttribute("onclick", eventClick);
			}
			if (Width!=null)
			{
				output.AddAttribute("width",Width.ToString());
			}
			if (Height!=null)
			{
				output.AddAttribute("height",Height.ToString());
			}
			if (ClientSideID!=null)
			{
				output.AddAttribute("id", ClientSideID);
			}
			if (TextAlign!=null)
			{
				output.AddAttribute("align", TextAlign);
			}
			output.RenderBeginTag("td");

			if (NoWrap)
			{
				output.Write("<nobr>" + Label + "</nobr>");
			}
			else
			{
				output.Write(Label);
			}
			output.RenderEndTag();
		}

		/// <summary>
		/// Method for rendering item with left and/or right image 
		/// in CSS style group 
		/// </summary>
		/// <param name="output">HTML output writer</param>
		public override void RenderIconItem(HtmlTextWriter output)
		{
			// Width, height and title go on the outer cell; the attributes queued after it is
			// opened belong to the inner table.
			if (Width!=null)
			{
				output.AddAttribute("width", Width.ToString());
			}
			if (Height!=null)
			{
				output.AddAttribute("height", Height.ToString());
			}
			if (Alt!=null)
			{
				output.AddAttribute("title",Alt);
			}
			output.RenderBeginTag("td");

			output.AddAttribute("style","cursor:default;");
			output.AddAttribute("id",ClientSideID);

			output.AddAttribute("cellpadding","0");
			output.AddAttribute("cellspacing","0");
			output.AddAttribute("border","0");

			// Without an item width, the inner table stretches to the full cell.
			if (Width!=null)
			{
				output.AddAttribute("width", Width.ToString());
			}
			else
			{
				output.AddAttribute("width", "100%");
			}
			if (Height!=null)
			{
				output.AddAttribute("height", Height.ToString());
			}

			string leftIconID;
			// IconCount is shared by the whole menu and is raised before use, so icon ids count
			// from 1 across all items. For example, with ClientID m, an item with both icons gets
			// 'm_icon_1' and 'm_icon_2', and the next icon gets 'm_icon_3'.
			if (LeftIcon!=null)
			{
				Menu.IconCount++;
				leftIconID = "'" + Menu.ClientID+"_icon_"+Menu.IconCount.ToString() + "'";
			}
			else
			{
				leftIconID = "null";
			}
			string rightIconID;
			if (RightIcon!=null)
			{
				Menu.IconCount++;
				rightIconID = "'" + Menu.ClientID+"_icon_"+Menu.IconCount.ToString() + "'";
			}
			else
			{
				rightIconID = "null";
			}

			// Subgroup and drag handlers go on the inner table, while the class and hover swap
			// queued after the table opens land on the tr row.
			string eventMouseOver = "";
			string eventMouseOut = "";
			eventMouseOver += generateSubGroupExpand();
			eventMouseOut += generateSubGroupCollapse();

			string eventMouseDown = "";
			if (ItemType=="grip")
			{
				eventMouseOver += "this.style.cursor='move';";
				eventMouseDown = eventMouseDown +"aspnm_startDragging('"+Menu.ClientID+"', event);";
				output.AddAttribute("onmouseup", "aspnm_stopDragging(event);");
				Menu.IsMovable = true;
			}
			if(eventMouseOver!="")
			{
				output.AddAttribute("onmouseover", eventMouseOver);
				output.AddAttribute("onmouseout", eventMouseOut);
			}
			if (eventMouseDown!=null)
			{
				output.AddAttribute("onmousedown", eventMouseDown);
			}

			string eventClick = generateClickCommand();
			if (eventClick!="")
			{
				output.AddAttribute("onclick", eventClick);
			}

			output.RenderBeginTag("table");

			if (CssClass!=null)
			{
				output.AddAttribute("class", CssClass);
			}

			if (CssClassOver!=null)
			{
				output.AddAttribute("onmouseover","this.className='"+CssClassOver+"';");
				output.AddAttribute("onmouseout","this.className='"+CssClass+"';");
			}

			output.RenderBeginTag("tr");

			// The left column takes the group's MaxLeftIconWidth so labels line up. Without a left
			// icon, a nonzero MaxLeftIconWidth still produces an empty cell of that width, whose
			// 1px font keeps the filler from adding height.
			if (LeftIcon!=null)
			{
				output.Write("<td style=\"padding:0;\" width=" + ParentGroup.MaxLeftIconWidth + "><img id=" + leftIconID 
					+ " src=\"" + LeftIcon + "\" border=0");
					// Explicit icon sizes are written only when the XML node carries the
					// attribute.
					if (ItemNode.Attributes["LeftIconWidth"]!=null)
					{
						output.Write(" width=" + LeftIconWidth.ToString());
					}
					if (ItemNode.Attributes["LeftIconHeight"]!=null)
					{
						output.Write(" height=" + LeftIconHeight.ToString());
					}
					output.Write(">");
				output.Write("</td>");
			}
			else if (ParentGroup.MaxLeftIconWidth!=0)
			{
				output.Write("<td style=\"padding:0;\" width=" + ParentGroup.MaxLeftIconWidth 
					+ "><span style=\"font-size:1px;\">&nbsp;</span></td>");
			}

			// RenderImageItem writes its own complete td, so the image takes the label's place in
			// the row.
			if (Image!=null)
			{
				RenderImageItem(output);
			}
			else
			{
				// The label cell repeats the class and hover swap so the text restyles along with
				// the row.
				output.Write("<td style=\"border-style:none;\" class=\"" + CssClass + "\" ");
				if (CssClassOver!=null)
				{
					output.Write("onmouseover=\"this.className='" + CssClassOver 
						+ "';\" onmouseout=\"this.className='" + CssClass 
						+ "';\"");
				}
				if (TextAlign!=null)
				{
					output.Write(" align=" + TextAlign);
				}
				if (NoWrap)
				{
					output.Write("><nobr>" + Label + "</nobr></td>");
				}
				else
				{
					output.Write(">" + Label + "</td>");
				}
			}

			if (RightIcon!=null)
			{
				output.Write("<td align=right style=\"padding:0;\" width=" + ParentGroup.MaxRightIconWidth + "><img id=" + rightIconID 
					+ " src=\"" + RightIcon + "\" border=0");
					if (ItemNode.Attributes["RightIconWidth"]!=null)
					{
						output.Write(" width=" + RightIconWidth.ToString());
					}
					if (ItemNode.Attributes["RightIconHeight"]!=null)
					{
						output.Write(" height=" + RightIconHeight.ToString());
					}
					output.Write(">");
				output.Write("</td>");
			}
			else if (ParentGroup.MaxRightIconWidth!=0)
			{
				output.Write("<td align=right style=\"padding:0;\" width=" + ParentGroup.MaxRightIconWidth 
					+ "><span style=\"font-size:1px;\">&nbsp;</span></td>");
			}

			// Closes tr, table and the outer td, in reverse of the order they were opened.
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
		}

		/// <summary>
		/// Method for rendering menu item as image
		/// </summary>
		/// <param name="output">Output writer</param>
		public override void RenderImageItem(HtmlTextWriter output)
		{
			// Builds the whole cell as one string, the title attribute included.
			string strImgTag = "<td";
		
			if (Width!=null)
			{
				strImgTag = strImgTag + " width=\"" + Width.ToString() + "\"";
			}
		
			if (Height!=null)
			{
				strImgTag = strImgTag + " height=\"" + Height.ToString() + "\"";
			}
			if (Alt!=null)
			{
				strImgTag = strImgTag + " title=\"" + Alt + "\"";
			}
			if (ClientSideID!=null)
			{
				strImgTag = strImgTag + " id=\"" + ClientSideID + "\"";
			}

			string eventMouseOver = "";
			string eventMouseOut = "";
			string eventMouseDown = "";
			string eventMouseUp = "";

			// Subgroup script goes on the td, while image and class swaps go on the img below.
			eventMouseOver = generateSubGroupExpand();
			eventMouseOut = generateSubGroupCollapse();

			if (eventMouseOver!="")
			{
				strImgTag = strImgTag + " onmouseover=\"" + eventMouseOver + "\"";
				strImgTag = strImgTag + " onmouseout=\"" + eventMouseOut + "\"";
			}

			strImgTag = strImgTag + ">";

			string eventClick = generateClickCommand();
			if (eventClick!="")
			{
				// A click command becomes a javascript: link wrapped around the img and closed
				// after it.
				strImgTag = strImgTag + "<a href=\"javascript:" + eventClick + "\">";
			}
			
			strImgTag = strImgTag + "<img src=\"" + Image + "\" border=\"0\"";
			if (Width!=null)
			{
				strImgTag = strImgTag + " width=\"" + Width.ToString() + "\"";
			}
			if (Height!=null)
			{
				strImgTag = strImgTag + " height=\"" + Height.ToString() + "\"";
			}
			if (CssClass!=null)
			{
				strImgTag = strImgTag + " class=\"" + CssClass + "\"";
			}
			if (Alt!=null)
			{
				strImgTag = strImgTag + " alt =\"" + Alt + "\"";
			}

						
			// The expansion script is already on the td, so the img handlers start empty.
			eventMouseOver = "";
			eventMouseOut = "";
			// Hover swaps the source to ImageOver and mouse out restores Image; a class swap is
			// appended when CssClassOver is set.
			if (ImageOver!=null)
			{
				eventMouseOver = "this.src='" + ImageOver + "';";
				eventMouseOut = "this.src='" + Image + "';";
			}

			if (CssClassOver!=null)
			{
				eventMouseOver = eventMouseOver + "this.className='" + CssClassOver + "';";
				eventMouseOut = eventMouseOut + "this.className='" + CssClass + "';";
			}

			if (ItemType=="grip")
			{
				eventMouseOver += "this.style.cursor='move';";
				eventMouseDown = "aspnm_startDragging('"+Menu.ClientID+"', event);";
				eventMouseUp = "aspnm_stopDragging(event);";
				Menu.IsMovable = true;
			}

			if (eventMouseOver!="")
			{
				strImgTag = strImgTag + " onmouseover=\"" + eventMouseOver + "\"";
				strImgTag = strImgTag + " onmouseout=\"" + eventMouseOut + "\"";
			}

			// The pressed image and pressed class are appended after any drag start, so all of
			// them run in one onmousedown.
			if (ImageDown!=null)
				eventMouseDown = eventMouseDown + "this.src='" + ImageDown + "';";

			if (CssClassDown!=null)
				eventMouseDown = eventMouseDown + "this.className='" + CssClassDown + "';";

			if (eventMouseDown!="")
			{
				strImgTag = strImgTag + " onmousedown=\"" + eventMouseDown + "\"";
			}
			if(eventMouseUp!="")
			{
				strImgTag = strImgTag + " onmouseup=\"" + eventMouseUp + "\"";
			}
				
			
			strImgTag = strImgTag + ">";

			if (eventClick!="")
			{
				strImgTag = strImgTag + "</a>";
			}
			strImgTag = strImgTag + "</td>";

			output.Write(strImgTag);
		}

		/// <summary>
		/// Builds the hover call for the subgroup held in the item node's first child, or returns
		/// an empty string when the node has no children, the menu is disabled or the rendering
		/// level is 0. The child must carry a ClientSideID attribute. For item i1, child g2, no
		/// direction or offset attributes, a vertical menu and ExpandDelay 300, it yields "
		/// aspnm_itemMsOver('i1', 'g2', 'rightdown', 0, 0, 300);".
		/// </summary>
		protected string generateSubGroupExpand()
		{
			string result = "";
			if ((ItemNode.HasChildNodes) && (Menu.Enabled==true) && (Menu.CurrentRenderingLevel!=0))
			{
				string expandDirection;
				// An XML direction is used, lowercased, only in FreeStyle. Otherwise, items
				// directly under the start group of a ClassicHorizontal menu open belowleft and
				// all others open rightdown.
				if ((ItemNode.ChildNodes[0].Attributes["ExpandDirection"]!=null) 
					&& Menu.MenuStyle==ASPnetMenuStyle.FreeStyle)
				{
					expandDirection = ItemNode.ChildNodes[0].Attributes["ExpandDirection"].Value.ToLower();
				}
				else
				{
					if ((ItemNode.ParentNode==Menu.StartGroupNode) 
						&& (Menu.MenuStyle==ASPnetMenuStyle.ClassicHorizontal))
					{
						expandDirection = "belowleft";
					}
					else
					{
						expandDirection = "rightdown";
					}
				}
				// Offsets default to 0 and are inserted unquoted, as bare script arguments.
				string offsetX = "0";
				if (ItemNode.ChildNodes[0].Attributes["ExpandOffsetX"]!=null)
				{
					offsetX = ItemNode.ChildNodes[0].Attributes["ExpandOffsetX"].Value;
				}
				string offsetY = "0";
				if (ItemNode.ChildNodes[0].Attributes["ExpandOffsetY"]!=null)
				{
					offsetY = ItemNode.ChildNodes[0].Attributes["ExpandOffsetY"].Value;
				}
				getExpandEffect();
				result = " aspnm_itemMsOver('" + ClientSideID + "', '";
				result = result + ItemNode.ChildNodes[0].Attributes["ClientSideID"].Value + "', '";
				result = result + expandDirection + "', ";
				result = result + offsetX + ", ";
				result = result + offsetY + ", ";
				result = result + Menu.ExpandDelay.ToString() + ");";
			}
			return result;
		}

		/// <summary>
		/// Builds the matching mouse-out call under the same three conditions. For item i1 in group
		/// g1 with subgroup g2 and delay 300, it gives "aspnm_itemMsOut('i1', 'g1', 'g2', 300,
		/// event);".
		/// </summary>
		protected string generateSubGroupCollapse()
		{
			string result = "";
			if ((ItemNode.HasChildNodes) && (Menu.Enabled==true) && (Menu.CurrentRenderingLevel!=0))
			{
				result = "aspnm_itemMsOut('" + ClientSideID + "', '";
				result = result + ParentGroup.ClientSideID + "', '";
				result = result + ItemNode.ChildNodes[0].Attributes["ClientSideID"].Value + "', ";
				result = result + Menu.ExpandDelay.ToString() + ", event);";
			}
			return result;
		}
	}
}
