/*
 * Renders one menu group as an HTML table for the IE4 client scripts, built from an XML group node
 * whose MenuItem child elements become the items. RenderHorizontal and RenderVertical both open
 * the table with RenderStart, pass each MenuItem element to RenderItem, and close the table with
 * RenderEnd, so those two calls must stay paired. The start group sits in the page flow. Any other
 * group is written hidden and absolutely positioned, and when the menu is enabled it gets mouse
 * scripts that name its parent item and that item's group.
 */
namespace ALSARO.WebControls.Navigation {
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Xml;

	/// <summary>
	/// Renderer class of the ASPnetMenu for IE4.
	/// </summary>
	internal class MenuGroupIE4 : MenuGroupRenderBase {
	
		public MenuGroupIE4(XmlElement node, ASPnetMenu menu) : base(node, menu) {}
		
		public override void RenderHorizontal(HtmlTextWriter output){
			RenderStart(output);

			// All items share this one row, and whitespace, comments and other non-element
			// children are skipped.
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
			
			for(int i=0; i<GroupNode.ChildNodes.Count; i++){
				// Unlike the horizontal layout, a row opens for every child node, so any child
				// that is not a rendered MenuItem leaves an empty row.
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
			if(useDefaultStyle()){
				output.AddAttribute(HtmlTextWriterAttribute.Class, "aspnmG");
			}else if(CssClass != null){
				output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			}
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, ItemSpacing.ToString());

			if(ClientSideID != null)
				output.AddAttribute(HtmlTextWriterAttribute.Id, ClientSideID);

			// Subgroups are written hidden and absolutely positioned at 0,0, so they take no space
			// in the page flow.
			if(!IsStartGroup())
				output.AddAttribute(HtmlTextWriterAttribute.Style, 
				"position:absolute;visibility:hidden;z-index:999;left:0px;top:0px;");
				
			// When the menu control has an explicit width, the start group fills it at 100%.
			// Otherwise the group's own Width is used, if set. Height below follows the same rule.
			if( IsStartGroup() && !Menu.Width.IsEmpty){
				output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
			}else if(Width != null){
				output.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
			}
				
			if( IsStartGroup() && !Menu.Height.IsEmpty){
				output.AddAttribute(HtmlTextWriterAttribute.Height, "100%");
			}else if(Height != null){
				output.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
			}

			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			
			string overscript, outscript;
			if(!IsStartGroup()){
				overscript = "aspnm_groupMsOver('"+
						ClientSideID + "')";
				// A subgroup's parent node is its owning MenuItem, and the grandparent is that
				// item's group. Both need a ClientSideID attribute, or the attribute lookup
				// returns null and reading Value throws.
				outscript = "if (document.readyState == 'complete') aspnm_groupMsOut('"+
						ClientSideID + "', '" +
						GroupNode.ParentNode.Attributes["ClientSideID"].Value + "', '" +
						GroupNode.ParentNode.ParentNode.Attributes["ClientSideID"].Value + "', "+
						Menu.ExpandDelay.ToString() + ", " + 
						getCollapseEffect() +");";
				if(Menu.Enabled){
					output.AddAttribute("onmouseover", overscript);
					output.AddAttribute("onmouseout", outscript);
				}
			}else{
				// The start group has no parent item, so null is passed for both parent ids and no
				// collapse effect is given.
				outscript = "if (document.readyState == 'complete') aspnm_groupMsOut('"+
					ClientSideID + "', null, null, " + Menu.ExpandDelay + ");";
				if(Menu.Enabled){
					output.AddAttribute("onmouseout", outscript);
				}
			}
			output.AddStyleAttribute("z-index", "999");
			output.RenderBeginTag("table");
		}
	
		/// <summary>
		/// Return a parameter for the subgroup collapse function.
		/// Must be one (or null) of the available effect functions.
		/// </summary>
		/// <returns>parameter for the subgroup collapse function</returns>
		protected string getCollapseEffect(){
			return "null";
		}
		
		public override void RenderEnd(System.Web.UI.HtmlTextWriter output){
			output.RenderEndTag();
		}
		public override void RenderItem(HtmlTextWriter output, XmlNode itemNode){
			// A new item renderer is built for each item node on every render. Hidden items write
			// nothing, though in vertical layout their row stays.
			MenuItemIE4 item = new MenuItemIE4((XmlElement)itemNode, this, Menu);
			if(item.IsVisible){
				item.Render(output);
			}
		}
	
	}
}
