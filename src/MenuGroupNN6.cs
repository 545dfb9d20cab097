/*
 * Renders one menu group for the NN6 client scripts from an XML group node. It follows the same
 * sequence as the IE4 group: RenderStart, then RenderItem for each MenuItem element, then
 * RenderEnd, in both horizontal and vertical layouts. The start group becomes a plain table in the
 * page flow. Every other group is wrapped in a div written as raw text, which carries the id,
 * class, hidden absolute positioning and mouse handlers, with the table inside it. The mouse
 * scripts also pass the browser's event object to the client functions.
 */
namespace ALSARO.WebControls.Navigation {
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Xml;
using System.Xml.Xsl;

	/// <summary>
	/// Renderer class of the ASPnetMenu for NN6.
	/// </summary>
	internal class MenuGroupNN6 : MenuGroupRenderBase {
	
		public MenuGroupNN6(XmlElement node, ASPnetMenu menu) : base(node, menu) {}
		
		public override void RenderHorizontal(HtmlTextWriter output){
			RenderStart(output);

			// Every MenuItem element shares this single row, and non-element children are skipped.
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			for(int i=0; i<GroupNode.ChildNodes.Count; i++){
				if(GroupNode.ChildNodes[i].NodeType != XmlNodeType.Element)
					continue;
				if(GroupNode.ChildNodes[i].Name == "MenuItem"){
					RenderItem(output, GroupNode.ChildNodes[i]);
				}
			}
			output.RenderEndTag();

			RenderEnd(output);
		}
		
		public override void RenderVertical(HtmlTextWriter output){
			RenderStart(output);
			
			// A row opens for every child node, so children that are not rendered MenuItems
			// produce empty rows.
			for(int i=0; i<GroupNode.ChildNodes.Count; i++){
				output.RenderBeginTag(HtmlTextWriterTag.Tr);
				
				if(GroupNode.ChildNodes[i].NodeType == XmlNodeType.Element &&
					GroupNode.ChildNodes[i].Name == "MenuItem"){
					RenderItem(output, GroupNode.ChildNodes[i]);
				}
				output.RenderEndTag();
			}
			RenderEnd(output);
		}
		
		public override void RenderStart(HtmlTextWriter output){
			if(IsStartGroup()){
				// The start group writes its id without the null check the IE4 group uses.
				output.AddAttribute(HtmlTextWriterAttribute.Id, ClientSideID);
		
				if(useDefaultStyle()){
					output.AddAttribute(HtmlTextWriterAttribute.Class, "aspnmG");
				}else if(CssClass != null){
					output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
				}

				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, ItemSpacing.ToString());
				if(Width != null)
					output.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
				if(Height != null)
					output.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				// The start group has no parent item, so null is passed for both parent ids,
				// followed by the delay and the event object.
				string outscript = "aspnm_groupMsOut('"+
					ClientSideID + "', null, null, " + Menu.ExpandDelay + ", event);";
				if(Menu.Enabled)
					output.AddAttribute("onmouseout", outscript);
				
				output.RenderBeginTag(HtmlTextWriterTag.Table);
			}else{
				// The div is written as raw text rather than with RenderBeginTag, so the writer's
				// tag stack holds only the table. RenderEnd therefore pops the table and then
				// writes the closing div itself.
				output.Write("<div ");
				output.Write("id=\"" + ClientSideID + "\" ");

				if(useDefaultStyle()){
					output.Write("class=\"aspnmG\" ");
				}else if(CssClass != null){
					output.Write("class=\"" + CssClass + "\" ");
				}
				
				string overscript = "aspnm_groupMsOver('"+
					ClientSideID + "')";
				// The parent node is the owning MenuItem and the grandparent is its group. Both
				// need a ClientSideID attribute, or the lookup returns null and reading Value
				// throws.
				string outscript = "aspnm_groupMsOut('"+
					ClientSideID + "', '" +
					GroupNode.ParentNode.Attributes["ClientSideID"].Value + "', '" +
					GroupNode.ParentNode.ParentNode.Attributes["ClientSideID"].Value + "', " +
					Menu.ExpandDelay + ", event)";
				
				// set default style if no stylesheet is loaded:
				output.Write("style=\"position:absolute;visibility:hidden;z-index:999;top:0px;left:0px;\" ");				
				
				if(Menu.Enabled){
					output.Write("onmouseover=\"" + overscript + "\" ");
					output.Write("onmouseout=\"" + outscript + "\" ");
				}
				output.Write(">");
				
				// These attributes are queued only after the div text is written, so they attach
				// to the table opened below and not to the div.
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, ItemSpacing.ToString());
				if(Width != null)
					output.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
				if(Height != null)
					output.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.RenderBeginTag(HtmlTextWriterTag.Table);
			}
		}
	
		public override void RenderEnd(System.Web.UI.HtmlTextWriter output){
			if(IsStartGroup()){
				output.RenderEndTag();
			}else{
				// Closes the table through the tag stack first, then closes the raw div by hand,
				// mirroring the order in which RenderStart opened them.
				output.RenderEndTag();
				output.Write("</div>");
			}
		}
	
		
		public override void RenderItem(HtmlTextWriter output, XmlNode itemNode){
			// Only visible items are rendered. In vertical layout a hidden item still leaves its
			// empty row.
			MenuItemNN6 item = new MenuItemNN6((XmlElement)itemNode, this, Menu);
			if(item.IsVisible){
				item.Render(output);
			}
		}
	
	}
}
