/*
 * Base for item renderers. The constructor first resolves every style and image property from
 * selection state into private fields, which the overridden getters return. It then registers the
 * over and down images with the menu. Render picks the image, icon or CSS layout.
 * generateClickCommand and getExpandEffect build JavaScript text for the client-side menu.
 */
using System;
using System.Web;
using System.Web.Util;
using System.Web.UI;
using System.Xml;
using System.Globalization;

namespace ALSARO.WebControls.Navigation
{
	internal abstract class MenuItemRenderBase
	: MenuItem
	{
		abstract public void RenderCssItem(HtmlTextWriter output);
		abstract public void RenderImageItem(HtmlTextWriter output);
		abstract public void RenderIconItem(HtmlTextWriter output);

		public MenuItemRenderBase (XmlElement node, MenuGroup parentGroup, ASPnetMenu menu)
		: base (node, parentGroup, menu)
		{
			AssignPropertyValues ();
			AddPreloadImagesToImageList();
		}

		public override string CssClass
		{	get
			{
				return this._CssClass;
			}
		}
		public override string CssClassDown
		{	get
			{
				return this._CssClassDown;
			}
		}
		public override string CssClassOver
		{	get
			{
				return this._CssClassOver;
			}
		}
		public override string Image
		{	get
			{
				return this._Image;
			}
		}
		public override string ImageDown
		{
			get
			{
				return this._ImageDown;
			}
		}
		public override string ImageOver
		{	get
			{
				return this._ImageOver;
			}
		}
		public override string LeftIcon
		{	get
			{
				return this._LeftIcon;
			}
		}
		public override string LeftIconDown
		{	get
			{
				return this._LeftIconDown;
			}
		}
		public override string LeftIconOver
		{	get
			{
				return this._LeftIconOver;
			}
		}
		public override string RightIcon
		{	get
			{
				return this._RightIcon;
			}
		}
		public override string RightIconDown
		{	get
			{
				return this._RightIconDown;
			}
		}
		public override string RightIconOver
		{	get
			{
				return this._RightIconOver;
			}
		}

		public void Render(HtmlTextWriter output)
		{
			// Layout priority: an image first, then any icon, then icon layout in a vertical group
			// with icon widths, else plain CSS. An item with both Image and LeftIcon renders as an
			// image, with no icon.
			if(Image != null)
			{
				RenderImageItem(output);
				return;
			}

			if(LeftIcon != null || RightIcon != null)
			{
				RenderIconItem(output);
				return;
			}

			// An item with no icons of its own still uses icon layout in such a group, so it gets
			// spacer cells and lines up with the items that have icons.
			if((ParentGroup.MaxLeftIconWidth > 0 || ParentGroup.MaxRightIconWidth > 0) && ParentGroup.Orientation == "vertical")
			{
				RenderIconItem(output);
				return;
			}

			RenderCssItem(output);
		}

		protected string generateClickCommand()
		{
			string cmd = "", navigateCommand = "", itemURL = "";

			// A disabled item gets an empty command, so clicking it runs nothing.
			if(IsDisabled)
				return "";

			// A client-side handler replaces any navigation or postback. It runs right after the
			// open groups are hidden.
			if(ClientSideOnClick != null)
			{
				cmd = "aspnm_hideAllGroups();" + ClientSideOnClick;
				return cmd;
			}

			if(URL != null)
			{
				if(URLAbsolute)
					itemURL = URL;
				else
					itemURL = Menu.BaseURL + URL;

				// With a target, the URL opens through window.open in that window. Without one,
				// the current page navigates.
				if(URLTarget != null)
					navigateCommand = "aspnm_hideAllGroups();window.open('" +itemURL + "','" + URLTarget + "');";
				else
					navigateCommand = "aspnm_hideAllGroups();document.location.href='" + itemURL +"';";
			}

			// A URL alone navigates. An ID alone posts back to the menu with the ID as the
			// argument. With both, the item posts back when the URL is the current page and
			// navigates otherwise. With neither, cmd stays empty.
			if(URL != null && ID == null)
			{	
                cmd = navigateCommand;
			}
			else if(URL == null && ID != null)
			{
				cmd = Menu.Page.GetPostBackClientHyperlink(Menu, ID);
			}
			else if(URL != null && ID != null)
			{
				if(Menu.IsCurrentURL(itemURL))	// Same URL, must postback
					cmd = Menu.Page.GetPostBackClientHyperlink(Menu, ID);
				else
					cmd = navigateCommand;
			}

			// Postback hyperlinks start with "javascript:", which is stripped so the text can run
			// as a handler. Only postbacks therefore get the validation wrapper.
			if(cmd.StartsWith("javascript:"))
			{
				cmd = cmd.Replace("javascript:", "");
				// The postback runs only if the page has no Page_ClientValidate function or that
				// function returns true.
				if(CausesValidation)
					cmd = "{aspnm_hideAllGroups(); if (typeof(Page_ClientValidate) != 'function' || Page_ClientValidate()) " + cmd + "}";
			}
			
			return cmd;
		}

        /// <summary>
        /// Always returns the JavaScript literal null.
        /// </summary>
        protected string getCollapseEffect()
        {
            return "null";
        }

		protected string getExpandEffect()
		{
            string txt = "null";
			string effectName="";
			// Formatted with the invariant culture, so 500 gives "0.5" and never "0,5".
			string durationStr = (Menu.EffectDuration / 1000f).ToString(NumberFormatInfo.InvariantInfo);

			// When the menu reports no effect support, the result stays "null" whatever the
			// settings.
			if(Menu.supportEffects())
			{
                // An ExpandEffect attribute on the item's first child node overrides the menu-wide
                // setting. The name is compared in lower case, and an unlisted name leaves "null".
                if(((XmlElement)ItemNode.ChildNodes[0]).Attributes["ExpandEffect"] != null)
				{
					effectName = ((XmlElement)ItemNode.ChildNodes[0]).Attributes["ExpandEffect"].Value.ToLower();
					switch(effectName)
					{
						case "none":
							txt = "null";
							break;
						case "dissolve":
							txt = "'revealTrans(transition=12, duration=" + durationStr + ")'";
							break;
						case "fade":
							txt = "'progid:DXImageTransform.Microsoft.Fade(overlap=1.0, duration=" + durationStr + ")'";
							break;
						case "inset":
							txt = "'progid:DXImageTransform.Microsoft.Inset(duration=" + durationStr + ")'";
							break;
						case "pixelate":
							txt ="'progid:DXImageTransform.Microsoft.Pixelate(maxsquare=15, duration=" + durationStr + ")'";
							break;
						case "random":
							txt = "'revealTrans(transition=24, duration=" + durationStr + ")'";
							break;
						case "squareiris":
							txt = "'revealTrans(transition=1, duration=" + durationStr + ")'";
							break;
						case "stretchleftright": 
							txt ="'progid:DXImageTransform.Microsoft.Stretch(duration=" + durationStr + ")'";
							break;
						case "stretchtopdown":
							txt ="'revealTrans(transition=16, duration=" + durationStr + ")'";
							break;
					}

				}
				else
				{
					// Menu-wide fallback that maps the same effects by enum value. Unlisted values
					// leave "null".
					switch(Menu.ExpandEffect)
					{
						case ASPnetMenuEffect.None:
							txt = "null";
							break;
						case ASPnetMenuEffect.Dissolve:
							txt = "'revealTrans(transition=12, duration=" + durationStr + ")'";
							break;
						case ASPnetMenuEffect.Fade:
							txt ="'progid:DXImageTransform.Microsoft.Fade(overlap=1.0, duration=" + durationStr + ")'";
							break;
						case ASPnetMenuEffect.Inset:
							txt ="'progid:DXImageTransform.Microsoft.Inset(duration=" + durationStr + ")'";
							break;
						case ASPnetMenuEffect.Pixelate:
							txt ="'progid:DXImageTransform.Microsoft.Pixelate(maxsquare=15, duration=" + durationStr + ")'";
							break;
						case ASPnetMenuEffect.Random:
							txt ="'revealTrans(transition=24, duration=" + durationStr + ")'";
							break;
						case ASPnetMenuEffect.SquareIris:
							txt ="'revealTrans(transition=1, duration=" + durationStr + ")'";
							break;
						case ASPnetMenuEffect.StretchLeftRight:
							txt ="'progid:DXImageTransform.Microsoft.Stretch(duration=" + durationStr + ")'";
							break;
						case ASPnetMenuEffect.StretchTopDown:
							txt ="'revealTrans(transition=16, duration=" + durationStr + ")'";
							break;
					}
				}
			}

			return txt;
		}

		/// <summary>
		/// Returns the selected value, then the child-selected value, then the base default, and a
		/// null falls through. For example, a selected item with SelectedImage null and
		/// ChildSelectedImage "b.gif" gets "b.gif".
		/// </summary>
		private string ActivePropertyValue(string selectedValue, string childSelectedValue, string defaultValue)
		{
			if(itemIsSelected && selectedValue != null)
				return selectedValue;
			if(itemOrItsChildIsSelected && childSelectedValue != null)
				return childSelectedValue;

			return defaultValue;
		}

		void AssignPropertyValues()
		{
			// Real selection is used when the menu has a selected item. Otherwise forced
			// highlighting plays that role.
			if(Menu.SelectedItem != null)
			{
				itemIsSelected = IsSelected;
				itemOrItsChildIsSelected = IsSelected || IsChildSelected;
			}
			else
			{

				itemIsSelected = IsForceHighlighted;
				itemOrItsChildIsSelected = IsForceHighlighted || IsChildForceHighlighted;
			}

			// Must run before anything reads the overridden getters, since they return these
			// fields. This is why the constructor calls it before AddPreloadImagesToImageList.
			_CssClass 		= ActivePropertyValue(SelectedCssClass 		, ChildSelectedCssClass			, base.CssClass);
			_CssClassDown 	= ActivePropertyValue(SelectedCssClassDown	, ChildSelectedCssClassDown		, base.CssClassDown);
			_CssClassOver 	= ActivePropertyValue(SelectedCssClassOver	, ChildSelectedCssClassOver		, base.CssClassOver);
			_Image 			= ActivePropertyValue(SelectedImage			, ChildSelectedImage			, base.Image);
			_ImageDown 		= ActivePropertyValue(SelectedImageDown		, ChildSelectedImageDown		, base.ImageDown);
			_ImageOver 		= ActivePropertyValue(SelectedImageOver		, ChildSelectedImageOver		, base.ImageOver);
			_LeftIcon 		= ActivePropertyValue(SelectedLeftIcon		, ChildSelectedLeftIcon			, base.LeftIcon);
			_LeftIconDown 	= ActivePropertyValue(SelectedLeftIconDown	, ChildSelectedLeftIconDown		, base.LeftIconDown);
			_LeftIconOver 	= ActivePropertyValue(SelectedLeftIconOver	, ChildSelectedLeftIconOver		, base.LeftIconOver);
			_RightIcon 		= ActivePropertyValue(SelectedRightIcon		, ChildSelectedRightIcon		, base.RightIcon);
			_RightIconDown 	= ActivePropertyValue(SelectedRightIconDown	, ChildSelectedRightIconDown	, base.RightIconDown);
			_RightIconOver 	= ActivePropertyValue(SelectedRightIconOver	, ChildSelectedRightIconOver	, base.RightIconOver);
		}

		/// <summary>
		/// Only the over and down variants go into the menu's image list, and null values are
		/// skipped.
		/// </summary>
		private void AddPreloadImagesToImageList()
		{
			if(ImageOver != null)
				Menu.AddToImageList(ImageOver);
			if(ImageDown != null)
				Menu.AddToImageList(ImageDown);
			if(LeftIconOver != null)
				Menu.AddToImageList(LeftIconOver);
			if(LeftIconDown != null)
				Menu.AddToImageList(LeftIconDown);
			if(RightIconOver != null)
				Menu.AddToImageList(RightIconOver);
			if(RightIconDown != null)
				Menu.AddToImageList(RightIconDown);
		}

		private string _CssClass;
		private string _CssClassOver;
		private string _CssClassDown;
		private string _Image;
		private string _ImageOver;
		private string _ImageDown;
		private string _LeftIcon;
		private string _LeftIconOver;
		private string _LeftIconDown;
		private string _RightIcon;
		private string _RightIconOver;
		private string _RightIconDown;
		/// <summary>
		/// Computed once in the constructor and read by ActivePropertyValue.
		/// </summary>
		private bool itemIsSelected;
		private bool itemOrItsChildIsSelected;
	}
}
