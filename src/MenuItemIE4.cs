/*
 * Renders one menu item as HTML for the IE4 client scripts in one of three forms: a plain CSS
 * cell, an icon cell holding a nested table with optional left and right icons, or an image cell.
 * Each form builds JavaScript strings for mouse over, out, down and up from the item's class, icon
 * and image variants. It appends the subgroup expand and collapse calls from
 * generateSubGroupExpand and generateSubGroupCollapse and attaches the click command. Grip items
 * also start and stop dragging and set the menu's IsMovable flag. Icon ids come from a counter on
 * the menu, and icon columns take the parent group's maximum icon widths.
 */
namespace ALSARO.WebControls.Navigation {
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Xml;

	internal class MenuItemIE4 : MenuItemRenderBase {

		public MenuItemIE4(XmlElement node, MenuGroup parentGroup, ASPnetMenu menu) : base(node, parentGroup, menu) {}

		public override void RenderCssItem(HtmlTextWriter output){
			
			// The plain class is also the state that the out script restores when there is an over
			// class.
			output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			if(Alt != null)
				output.AddAttribute(HtmlTextWriterAttribute.Title, Alt);

			string overscript = "";
			string outscript = "";
			string downscript = "";
			string upscript = "";
			string command;
			
			if(CssClassOver != null){
				// For example, CssClass 'a' and CssClassOver 'b' give an over script of
				// this.className='b'; and an out script of this.className='a';, and the subgroup
				// scripts are appended to both.
				overscript += "this.className='"+ CssClassOver +"';";
				outscript += "this.className='"+ CssClass +"';";
			}
			overscript += generateSubGroupExpand();
			outscript += generateSubGroupCollapse();
			// A grip item shows a move cursor and, on mouse down, starts dragging the whole menu,
			// identified by its ClientID.
			if(ItemType == "grip"){
				overscript += "this.style.cursor='move';";
				downscript = "aspnm_startDragging('" + Menu.ClientID + "');";
				output.AddAttribute("onmouseup", "aspnm_stopDragging();");
				Menu.IsMovable = true;
			}
			// Out is attached only together with over, so an item with neither an over class, a
			// subgroup nor a grip gets no hover handlers.
			if(overscript != ""){
				output.AddAttribute("onmouseover", overscript);
				output.AddAttribute("onmouseout", outscript);
			}
			// Mouse up returns to the over class, since the pointer is still over the cell on
			// release, or to the plain class when there is no over class.
			if(CssClassDown != null){
				downscript += "this.className='" + CssClassDown + "';";
				upscript += "this.className='" + (CssClassOver != null ? CssClassOver : CssClass) + "';";
			}
			if(downscript != ""){
				output.AddAttribute("onmousedown", downscript);
				output.AddAttribute("onmouseup", upscript);
			}
			// Returning false from these handlers cancels the browser's default action for moves
			// and double clicks on the cell.
			output.AddAttribute("onmousemove", "return false;");
			output.AddAttribute("ondblclick", "return false;");
				
			command = generateClickCommand();
			if(command != "")
				output.AddAttribute(HtmlTextWriterAttribute.Onclick, command);
			
			if(Width != null)
				output.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
			
			if(Height != null)
				output.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
				
			if(ClientSideID != null)
				output.AddAttribute(HtmlTextWriterAttribute.Id, ClientSideID);
			if(TextAlign != null)
				output.AddAttribute(HtmlTextWriterAttribute.Align, TextAlign);

			output.RenderBeginTag(HtmlTextWriterTag.Td);

			// NoWrap wraps the label in nobr to keep it on one line.
			if(NoWrap){
				output.Write("<nobr>"+Label+"</nobr>");
			}else{
				output.Write(Label);
			}
			
			output.RenderEndTag();
		}
		
		public override void RenderIconItem(HtmlTextWriter output){
			// Size and tooltip go on the outer cell. Everything queued after RenderBeginTag(Td)
			// attaches to the nested table, which fills the cell and carries the class, id and
			// every mouse handler.
			if(Width != null)
				output.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
			
			if(Height != null)
				output.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());

			if(Alt != null)
				output.AddAttribute(HtmlTextWriterAttribute.Title, Alt);

			output.RenderBeginTag(HtmlTextWriterTag.Td);

			if(CssClass != null){
				output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			}
			output.AddAttribute(HtmlTextWriterAttribute.Id, ClientSideID);
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
			output.AddAttribute(HtmlTextWriterAttribute.Height, "100%");
			
			string leftIconID;
			// Each icon increments Menu.IconCount before building its id, so ids differ across the
			// menu. For example, with ClientID 'm' and the counter at 4, a left and a right icon
			// get 'm_icon_5' and 'm_icon_6'. Each id keeps its single quotes so it can go straight
			// into a script call, and a missing icon becomes the bare word null.
			if(LeftIcon != null){
				Menu.IconCount++;
				leftIconID = "'" + Menu.ClientID + "_icon_" + Menu.IconCount + "'";
			}else{
				leftIconID = "null";
			}

			string rightIconID;
			if(RightIcon != null){
				Menu.IconCount++;
				rightIconID = "'" + Menu.ClientID + "_icon_" + Menu.IconCount + "'";
			}else{
				rightIconID = "null";
			}
			
			string overscript = "";
			string outscript = "";
			
			// The class and icon URLs are always single-quoted. Because concatenating a null
			// string yields an empty one, an unset variant is passed as ''.
			if(CssClassOver != null || LeftIconOver != null || RightIconOver != null){
				overscript = "if (document.readyState == 'complete') aspnm_updateCell('" +
					ClientSideID + "', '" +
					CssClassOver + "', " +
					leftIconID + ", '" +
					LeftIconOver + "', " +
					rightIconID + ", '" +
					RightIconOver + "', 'over');";
				outscript = "if (document.readyState == 'complete') aspnm_updateCell('" +
					ClientSideID + "', '" +
					CssClass + "', " +
					leftIconID + ", '" +
					LeftIcon + "', " +
					rightIconID + ", '" +
					RightIcon + "', 'out');";
			}
			
			
			
			// The subgroup calls are appended after the cell update, so both run on each hover.
			overscript += generateSubGroupExpand();
			outscript += generateSubGroupCollapse();
			
			string downscript = "";
			string upscript = "";
			
			// Setting any one of the three down variants enables both the down and the up script.
			if(CssClassDown != null || LeftIconDown != null || RightIconDown != null){
				downscript = "if (document.readyState == 'complete') aspnm_updateCell('" +
					ClientSideID + "', '" +
					CssClassDown + "', " +
					leftIconID + ", '" +
					LeftIconDown + "', " +
					rightIconID + ", '" +
					RightIconDown + "', 'down');";
				// Mouse up restores the over state of the class and both icons.
				upscript = "if (document.readyState == 'complete') aspnm_updateCell('" +
					ClientSideID + "', '" +
					CssClassOver + "', " +
					leftIconID + ", '" +
					LeftIconOver + "', " +
					rightIconID + ", '" +
					RightIconOver + "', 'down');";
			}
			
			// For grip items, dragging is appended to the down script so it runs after any cell
			// update.
			if(ItemType == "grip"){
				overscript += "this.style.cursor='move';";
				downscript += "aspnm_startDragging('" + Menu.ClientID + "');";
				output.AddAttribute("onmouseup", "aspnm_stopDragging();");
				Menu.IsMovable = true;
			}
			
			if(overscript != ""){
				output.AddAttribute("onmouseover", overscript);
				output.AddAttribute("onmouseout", outscript);
			}
			
			if(downscript != null){
				output.AddAttribute("onmousedown", downscript);
				output.AddAttribute("onmouseup", upscript);
			}
			
			output.AddAttribute("onmousemove", "return false;");
			output.AddAttribute("ondblclick", "return false;");
			
			string command = generateClickCommand();
			
			if(command != ""){
				output.AddAttribute(HtmlTextWriterAttribute.Onclick, command);
			}

			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			
			// The left icon column uses the group's widest left icon width, so the labels of all
			// items start at the same offset. An item without a left icon still writes an empty
			// cell of that width whenever the width is non-zero.
			if(LeftIcon != null){
				output.Write("<td style=\"padding:0;\" width=" + ParentGroup.MaxLeftIconWidth +
					"><img id=" + leftIconID + 
					" src=\"" + LeftIcon + "\" border=0");

				// Width and height are written only when the item's XML node carries the attribute
				// itself.
				if(ItemNode.Attributes["LeftIconWidth"] !=  null)
					output.Write(" width=" + LeftIconWidth);
				if(ItemNode.Attributes["LeftIconHeight"] !=  null)
					output.Write(" height=" + LeftIconHeight);

				output.Write("></td>");
			}else if(ParentGroup.MaxLeftIconWidth != 0){
				output.Write("<td style=\"padding:0;\" width=" + ParentGroup.MaxLeftIconWidth + "></td>");			
			}
			
			// An item with an Image renders its image cell in this row in place of the label cell.
			if(Image != null){
				RenderImageItem(output);
			}else{
				output.Write("<td");
				
				if(TextAlign != null)
					output.Write(" align="+TextAlign);

				if(NoWrap){
					output.Write("><nobr>"+Label+"</nobr></td>");
				}else{
					output.Write(">"+Label+"</td>");
				}
			}

			if(RightIcon != null){
				// The right icon column mirrors the left one, using the group's widest right icon
				// width.
				output.Write("<td align=right style=\"padding:0;\" width=" + ParentGroup.MaxRightIconWidth +
					"><img id=" + rightIconID + 
					" src=\"" + RightIcon + "\" border=0");

				if(ItemNode.Attributes["RightIconWidth"] !=  null)
					output.Write(" width=" + RightIconWidth);
				if(ItemNode.Attributes["RightIconHeight"] !=  null)
					output.Write(" height=" + RightIconHeight);

				output.Write("></td>");
			}else if(ParentGroup.MaxRightIconWidth != 0){
				output.Write("<td align=right style=\"padding:0;\" width=" + ParentGroup.MaxRightIconWidth + "></td>");			
			}
			// Closes the row, the nested table and the outer cell, in the reverse of the order
			// they were opened.
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
		}

		public override void RenderImageItem(HtmlTextWriter output){
			
			// Builds the whole cell as one string and writes it once at the end. The cell carries
			// the subgroup scripts, an optional javascript: link carries the click command, and
			// the img carries image swaps, class changes and grip dragging.
			string itemHtml = "<td";

			if(Width != null)
				itemHtml += " width=" + Width;
			if(Height != null)
				itemHtml += " height=" + Height;
			if(ClientSideID != null)
				itemHtml += " id=" + ClientSideID;

			string overscript = "";
			string outscript = "";
			string downscript = "";
			string upscript = "";
			
			// Subgroup expand and collapse go on the td so that hovering anywhere in the cell
			// triggers them.
			overscript = generateSubGroupExpand();
			outscript = generateSubGroupCollapse();
			
			if(overscript != ""){
				itemHtml += " onmouseover=\"" + overscript + "\"";
				itemHtml += " onmouseout=\"" + outscript + "\"";
			}
			
			itemHtml += ">";
			
			string command = generateClickCommand();

			if(command != ""){
				// A click command wraps the image in a javascript: link instead of an onclick
				// handler.
				itemHtml += "<a href=javascript:" + command + ">";
			}
			
			itemHtml += "<img src=\"" + Image + "\" border=0";
			
			if(Width != null)
				itemHtml += " width=" + Width;
			if(Height != null)
				itemHtml += " height=" + Height;
			if(CssClass != null)
				itemHtml += " class=" + CssClass;
			if(Alt != null)
				itemHtml += " alt=\"" + Alt + "\"";
			// The subgroup scripts are already on the cell, so the img handlers hold only image,
			// class and grip actions.
			overscript = "";
			outscript = "";
			if(ImageOver != null){
				// For example, Image 'a.gif' and ImageOver 'b.gif' give this.src='b.gif'; on over
				// and this.src='a.gif'; on out.
				overscript = "this.src='" + ImageOver + "';";
				outscript = "this.src='" + Image + "';";
			}
			if(CssClassOver != null){
				overscript += "this.className='"+ CssClassOver +"';";
				outscript += "this.className='"+ CssClass +"';";
			}
			if(ItemType == "grip"){ // When grip, add mouse over/out attribute of its <img> tag.
				overscript += "this.style.cursor='move';";
				downscript = "aspnm_startDragging('" + Menu.ClientID + "');";
				upscript = "aspnm_stopDragging();";
				Menu.IsMovable = true;
			}				

			if(overscript != ""){
				itemHtml += " onmouseover=\"" + overscript + "\"";
				itemHtml += " onmouseout=\"" + outscript + "\"";
			}
			// Mouse up returns to the over image when there is one, else to the normal image. For
			// example, with Image 'a.gif', ImageOver 'b.gif' and ImageDown 'c.gif', down gives
			// this.src='c.gif'; and up gives this.src='b.gif';. For grip items these swaps follow
			// the dragging calls.
			if(ImageDown != null){
				downscript += "this.src='" + ImageDown + "';";
				upscript += "this.src='" + (ImageOver != null ? ImageOver : Image) + "';";
			}
			if(CssClassDown != null){
				downscript += "this.className='" + CssClassDown + "';";
			}
			if(downscript != "")
				itemHtml += " onmousedown=\"" + downscript + "\"";
			if(upscript != "")
				itemHtml += " onmouseup=\"" + upscript + "\"";
			
			itemHtml += " onmousemove=\"return false;\"";
			itemHtml += " ondblclick=\"return false;\"";
			output.AddAttribute("onmousemove", "return false;");
			itemHtml += ">";
			
			if(command != ""){
				itemHtml += "</a>";
			}
				
			itemHtml += "</td>";

			output.Write(itemHtml);
		}
	
		/// <summary>
		/// Generate subgroup expand script.
		/// </summary>
		/// <returns>subgroup expand script</returns>
		protected string generateSubGroupExpand(){
		
			string script = "";
			
			// A script is produced only for items with child nodes, and only when the menu is
			// enabled and the current rendering level is not 0. The first child node is taken as
			// the subgroup.
			if(ItemNode.HasChildNodes && Menu.Enabled && Menu.CurrentRenderingLevel != 0){

				string expDir;
				// A subgroup's own ExpandDirection counts only in FreeStyle; in ClassicHorizontal
				// style top-level items open below and left, all others right and down.
				if(ItemNode.ChildNodes[0].Attributes["ExpandDirection"] != null &&
					Menu.MenuStyle == ASPnetMenuStyle.FreeStyle){
					
					// The value is lower-cased, so 'LeftUp' is passed as 'leftup'.
					expDir = ItemNode.ChildNodes[0].Attributes["ExpandDirection"].Value.ToLower();
				}else if(ItemNode.ParentNode == Menu.StartGroupNode &&
					Menu.MenuStyle == ASPnetMenuStyle.ClassicHorizontal){
					
					expDir = "belowleft";
				}else{
					expDir = "rightdown";
				}
				
				// Offsets default to 0 and are inserted unquoted, so attribute values end up as
				// bare script expressions.
				string offsetX = "0";
				string offsetY = "0";

				if(ItemNode.ChildNodes[0].Attributes["ExpandOffsetX"] !=  null)
					offsetX = ItemNode.ChildNodes[0].Attributes["ExpandOffsetX"].Value;
				if(ItemNode.ChildNodes[0].Attributes["ExpandOffsetY"] !=  null)
					offsetY = ItemNode.ChildNodes[0].Attributes["ExpandOffsetY"].Value;
				
				string expEffect = getExpandEffect();
				// The subgroup node must carry a ClientSideID attribute, or reading Value throws.
				// The expand effect is inserted unquoted as a script expression.
				script = "if (document.readyState == 'complete') aspnm_itemMsOver('" +
					ClientSideID + "', '" +
					ItemNode.ChildNodes[0].Attributes["ClientSideID"].Value + "', '"+
					expDir + "', "+
					offsetX + ", "+
					offsetY + ", "+
					Menu.ExpandDelay + ", "+
					expEffect + ");";
			}
			return script;
		}
		
		/// <summary>
		/// Generate subgroup collapse script.
		/// </summary>
		/// <returns>subgroup collapse script</returns>
		protected string generateSubGroupCollapse(){	
			string script = "";
			
			// The conditions match generateSubGroupExpand, so an item gets both scripts or
			// neither. The call names the item, its group and the subgroup, in that order, then
			// the delay and the collapse effect.
			if(ItemNode.HasChildNodes && Menu.Enabled && Menu.CurrentRenderingLevel != 0){
				script = "if (document.readyState == 'complete') aspnm_itemMsOut('" +
					ClientSideID + "', '" +
					ParentGroup.ClientSideID + "', '" +
					ItemNode.ChildNodes[0].Attributes["ClientSideID"].Value + "', " +
					Menu.ExpandDelay + ", "+
					getCollapseEffect() +");";
			}
			return script;
		}	
	}
}
