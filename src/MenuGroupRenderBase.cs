/*
 * Base for group renderers. The constructor resolves the active CSS class from selection state
 * once. Render then dispatches to a horizontal or vertical pass, which subclasses build from
 * RenderStart, RenderItem and RenderEnd.
 */
using System.Web;
using System.Web.UI;
using System.Xml;

namespace ALSARO.WebControls.Navigation
{
	internal abstract class MenuGroupRenderBase
	: MenuGroup
	{
		abstract public void RenderHorizontal(HtmlTextWriter output);
		abstract public void RenderVertical(HtmlTextWriter output);
		abstract public void RenderStart(HtmlTextWriter output);
		abstract public void RenderEnd(HtmlTextWriter output);
		abstract public void RenderItem(HtmlTextWriter output, XmlNode itemNode);

		public MenuGroupRenderBase (XmlElement node, ASPnetMenu menu)
		: base (node, menu)
		{
			AssignPropertyValues ();
		}

		public override string CssClass
		{	get
			{
				return this._CssClass;
			}
		}

		public void Render(HtmlTextWriter output)
		{
			// The match is case-sensitive. Any value other than "horizontal", null included,
			// renders vertically.
			switch(Orientation)
			{
				case "horizontal":
					RenderHorizontal(output);
					break;
				case "vertical":
					RenderVertical(output);
					break;
				default:
					RenderVertical(output);
					break;
			}
		}

		/// <summary>
		/// Default styling is kept only when neither the menu, the group nor any MenuItem child
		/// sets a CSS class or image. When it is kept, the menu's useDefaultStyle flag is also set;
		/// this method never clears it.
		/// </summary>
		protected bool useDefaultStyle()
		{
			bool result = true;
			if(Menu.DefaultGroupCssClass != null 
				|| Menu.DefaultItemCssClass != null 
				|| CssClass != null)
				result = false;

			for(int i = 0; i < GroupNode.ChildNodes.Count; i++)
			{
				if (GroupNode.ChildNodes[i].NodeType == XmlNodeType.Element && GroupNode.ChildNodes[i].Name == "MenuItem")
				{
                    if (GroupNode.ChildNodes[i].Attributes["CssClass"] != null || GroupNode.ChildNodes[i].Attributes["Image"] != null)
						result = false;
				}
			}
			if (result)
				Menu.useDefaultStyle = true;

			return result;
		}

		private bool groupIsSelected;
		private bool groupOrItsChildIsSelected;

        /// <summary>
        /// Precedence runs from the selected value to the child-selected value to the default, and
        /// a null falls through. For example, with the group selected, SelectedCssClass null and
        /// ChildSelectedCssClass "x", the result is "x".
        /// </summary>
        string ActivePropertyValue(string selectedValue, string childSelectedValue, string defaultValue)
		{
			if(groupIsSelected && selectedValue != null)
				return selectedValue;
			if(groupOrItsChildIsSelected && childSelectedValue != null)
				return childSelectedValue;

			return defaultValue;
		}

		void AssignPropertyValues()
		{
			// When the menu has a selected item, real selection decides. Otherwise the
			// forced-highlight flags take its place.
			if(Menu.SelectedItem != null)
			{
				groupIsSelected = IsSelected;
				groupOrItsChildIsSelected = IsSelected || IsChildSelected;
			}
			else
			{
				groupIsSelected = IsForceHighlighted;
				groupOrItsChildIsSelected = IsForceHighlighted || IsChildForceHighlighted;
			}
			_CssClass 		= ActivePropertyValue(SelectedCssClass		, ChildSelectedCssClass			, base.CssClass);
		}

		private string _CssClass;
	}
}
