using System.Xml;

namespace ALSARO.WebControls.Navigation
{
	/// <summary>
	/// One MenuItem element of the menu's XML. Every property reads the attribute of its own name
	/// and writes it back, so changes go straight into the menu document.
	/// </summary>
	public class MenuItem
	{
		/// <summary>
		/// The MenuItem element behind this item.
		/// </summary>
		public readonly XmlElement ItemNode;

		/// <summary>
		/// The group that holds this item.
		/// </summary>
		public readonly MenuGroup ParentGroup;

		/// <summary>
		/// The menu the item belongs to.
		/// </summary>
		public readonly ASPnetMenu Menu;

		/// <summary>
		/// Wraps the item element; nothing is read until a property is.
		/// </summary>
		public MenuItem(XmlElement node, MenuGroup parentGroup, ASPnetMenu menu)
		{
			ItemNode = node;
			ParentGroup = parentGroup;
			Menu = menu;
		}

		/// <summary>
		/// ID of the item, passed back to the server when the item is clicked.
		/// </summary>
		public string ID
		{
			get { return GetAttribute("ID"); }
			set { SetAttribute("ID", value); }
		}

		/// <summary>
		/// Text or HTML shown in the item.
		/// </summary>
		public string Label
		{
			get { return GetAttribute("Label"); }
			set { SetAttribute("Label", value); }
		}

		/// <summary>
		/// Tooltip of the item.
		/// </summary>
		public string Alt
		{
			get { return GetAttribute("Alt"); }
			set { SetAttribute("Alt", value); }
		}

		/// <summary>
		/// URL the item navigates to; BaseURL is added where it is used unless URLAbsolute is true.
		/// </summary>
		public string URL
		{
			get { return GetAttribute("URL"); }
			set { SetAttribute("URL", value); }
		}

		/// <summary>
		/// Whether URL is used as it is, without BaseURL.
		/// </summary>
		public bool URLAbsolute
		{
			get { return GetBool("URLAbsolute", false); }
			set { SetAttribute("URLAbsolute", value.ToString()); }
		}

		/// <summary>
		/// Target frame or window of URL; the menu's DefaultTarget when not set.
		/// </summary>
		public string URLTarget
		{
			get { return GetAttribute("URLTarget", Menu.DefaultTarget); }
			set { SetAttribute("URLTarget", value); }
		}

		/// <summary>
		/// Client script run on click instead of navigating or posting back.
		/// </summary>
		public string ClientSideOnClick
		{
			get { return GetAttribute("ClientSideOnClick"); }
			set { SetAttribute("ClientSideOnClick", value); }
		}

		/// <summary>
		/// Whether a click runs page validation first; the menu's CausesValidation when not set.
		/// </summary>
		public bool CausesValidation
		{
			get { return GetBool("CausesValidation", Menu.CausesValidation); }
			set { SetAttribute("CausesValidation", value.ToString()); }
		}

		/// <summary>
		/// Kind of item; 'grip' makes the item a handle that moves the menu.
		/// </summary>
		public string ItemType
		{
			get { return GetAttribute("ItemType"); }
			set { SetAttribute("ItemType", value); }
		}

		/// <summary>
		/// Whether the label is kept on one line.
		/// </summary>
		public bool NoWrap
		{
			get { return GetBool("NoWrap", false); }
			set { SetAttribute("NoWrap", value.ToString()); }
		}

		/// <summary>
		/// Horizontal alignment of the label.
		/// </summary>
		public string TextAlign
		{
			get { return GetAttribute("TextAlign"); }
			set { SetAttribute("TextAlign", value); }
		}

		/// <summary>
		/// Width of the item.
		/// </summary>
		public string Width
		{
			get { return GetAttribute("Width"); }
			set { SetAttribute("Width", value); }
		}

		/// <summary>
		/// Height of the item.
		/// </summary>
		public string Height
		{
			get { return GetAttribute("Height"); }
			set { SetAttribute("Height", value); }
		}

		/// <summary>
		/// Client-side ID given to the item when the menu renders.
		/// </summary>
		public string ClientSideID
		{
			get { return GetAttribute("ClientSideID"); }
		}

		/// <summary>
		/// Whether the item is disabled.
		/// </summary>
		public bool IsDisabled
		{
			get { return GetBool("IsDisabled", false); }
			set { SetAttribute("IsDisabled", value.ToString()); }
		}

		/// <summary>
		/// Whether the item is rendered.
		/// </summary>
		public bool IsVisible
		{
			get { return GetBool("IsVisible", true); }
			set { SetAttribute("IsVisible", value.ToString()); }
		}

		/// <summary>
		/// Whether this is the selected item.
		/// </summary>
		public bool IsSelected
		{
			get { return GetBool("IsSelected", false); }
		}

		/// <summary>
		/// Whether an item below this one is selected.
		/// </summary>
		public bool IsChildSelected
		{
			get { return GetBool("IsChildSelected", false); }
		}

		/// <summary>
		/// Whether this is the force highlighted item.
		/// </summary>
		public bool IsForceHighlighted
		{
			get { return GetBool("IsForceHighlighted", false); }
		}

		/// <summary>
		/// Whether an item below this one is force highlighted.
		/// </summary>
		public bool IsChildForceHighlighted
		{
			get { return GetBool("IsChildForceHighlighted", false); }
		}

		/// <summary>
		/// Width of the left icon, in pixels.
		/// </summary>
		public int LeftIconWidth
		{
			get { return GetInt("LeftIconWidth"); }
			set { SetAttribute("LeftIconWidth", value.ToString()); }
		}

		/// <summary>
		/// Height of the left icon, in pixels.
		/// </summary>
		public int LeftIconHeight
		{
			get { return GetInt("LeftIconHeight"); }
			set { SetAttribute("LeftIconHeight", value.ToString()); }
		}

		/// <summary>
		/// Width of the right icon, in pixels.
		/// </summary>
		public int RightIconWidth
		{
			get { return GetInt("RightIconWidth"); }
			set { SetAttribute("RightIconWidth", value.ToString()); }
		}

		/// <summary>
		/// Height of the right icon, in pixels.
		/// </summary>
		public int RightIconHeight
		{
			get { return GetInt("RightIconHeight"); }
			set { SetAttribute("RightIconHeight", value.ToString()); }
		}

		/// <summary>
		/// CSS class; the menu's DefaultItemCssClass when not set.
		/// </summary>
		public virtual string CssClass
		{
			get { return GetAttribute("CssClass", Menu.DefaultItemCssClass); }
			set { SetAttribute("CssClass", value); }
		}

		/// <summary>
		/// CSS class on mouse over; the menu's DefaultItemCssClassOver when not set.
		/// </summary>
		public virtual string CssClassOver
		{
			get { return GetAttribute("CssClassOver", Menu.DefaultItemCssClassOver); }
			set { SetAttribute("CssClassOver", value); }
		}

		/// <summary>
		/// CSS class on mouse down; the menu's DefaultItemCssClassDown when not set.
		/// </summary>
		public virtual string CssClassDown
		{
			get { return GetAttribute("CssClassDown", Menu.DefaultItemCssClassDown); }
			set { SetAttribute("CssClassDown", value); }
		}

		/// <summary>
		/// CSS class of the selected item; the menu's DefaultItemSelectedCssClass when not set.
		/// </summary>
		public string SelectedCssClass
		{
			get { return GetAttribute("SelectedCssClass", Menu.DefaultItemSelectedCssClass); }
			set { SetAttribute("SelectedCssClass", value); }
		}

		/// <summary>
		/// CSS class of the selected item on mouse over; the menu's DefaultItemSelectedCssClassOver when not set.
		/// </summary>
		public string SelectedCssClassOver
		{
			get { return GetAttribute("SelectedCssClassOver", Menu.DefaultItemSelectedCssClassOver); }
			set { SetAttribute("SelectedCssClassOver", value); }
		}

		/// <summary>
		/// CSS class of the selected item on mouse down; the menu's DefaultItemSelectedCssClassDown when not set.
		/// </summary>
		public string SelectedCssClassDown
		{
			get { return GetAttribute("SelectedCssClassDown", Menu.DefaultItemSelectedCssClassDown); }
			set { SetAttribute("SelectedCssClassDown", value); }
		}

		/// <summary>
		/// CSS class of an item whose descendent item is selected; the menu's DefaultItemChildSelectedCssClass when not set.
		/// </summary>
		public string ChildSelectedCssClass
		{
			get { return GetAttribute("ChildSelectedCssClass", Menu.DefaultItemChildSelectedCssClass); }
			set { SetAttribute("ChildSelectedCssClass", value); }
		}

		/// <summary>
		/// CSS class of an item whose descendent item is selected on mouse over; the menu's DefaultItemChildSelectedCssClassOver when not set.
		/// </summary>
		public string ChildSelectedCssClassOver
		{
			get { return GetAttribute("ChildSelectedCssClassOver", Menu.DefaultItemChildSelectedCssClassOver); }
			set { SetAttribute("ChildSelectedCssClassOver", value); }
		}

		/// <summary>
		/// CSS class of an item whose descendent item is selected on mouse down; the menu's DefaultItemChildSelectedCssClassDown when not set.
		/// </summary>
		public string ChildSelectedCssClassDown
		{
			get { return GetAttribute("ChildSelectedCssClassDown", Menu.DefaultItemChildSelectedCssClassDown); }
			set { SetAttribute("ChildSelectedCssClassDown", value); }
		}

		/// <summary>
		/// Image, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public virtual string Image
		{
			get { return GetImage("Image"); }
			set { SetAttribute("Image", value); }
		}

		/// <summary>
		/// Image on mouse over, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public virtual string ImageOver
		{
			get { return GetImage("ImageOver"); }
			set { SetAttribute("ImageOver", value); }
		}

		/// <summary>
		/// Image on mouse down, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public virtual string ImageDown
		{
			get { return GetImage("ImageDown"); }
			set { SetAttribute("ImageDown", value); }
		}

		/// <summary>
		/// Image of the selected item, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string SelectedImage
		{
			get { return GetImage("SelectedImage"); }
			set { SetAttribute("SelectedImage", value); }
		}

		/// <summary>
		/// Image of the selected item on mouse over, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string SelectedImageOver
		{
			get { return GetImage("SelectedImageOver"); }
			set { SetAttribute("SelectedImageOver", value); }
		}

		/// <summary>
		/// Image of the selected item on mouse down, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string SelectedImageDown
		{
			get { return GetImage("SelectedImageDown"); }
			set { SetAttribute("SelectedImageDown", value); }
		}

		/// <summary>
		/// Image of an item whose descendent item is selected, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string ChildSelectedImage
		{
			get { return GetImage("ChildSelectedImage"); }
			set { SetAttribute("ChildSelectedImage", value); }
		}

		/// <summary>
		/// Image of an item whose descendent item is selected on mouse over, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string ChildSelectedImageOver
		{
			get { return GetImage("ChildSelectedImageOver"); }
			set { SetAttribute("ChildSelectedImageOver", value); }
		}

		/// <summary>
		/// Image of an item whose descendent item is selected on mouse down, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string ChildSelectedImageDown
		{
			get { return GetImage("ChildSelectedImageDown"); }
			set { SetAttribute("ChildSelectedImageDown", value); }
		}

		/// <summary>
		/// Left icon, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public virtual string LeftIcon
		{
			get { return GetImage("LeftIcon"); }
			set { SetAttribute("LeftIcon", value); }
		}

		/// <summary>
		/// Left icon on mouse over, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public virtual string LeftIconOver
		{
			get { return GetImage("LeftIconOver"); }
			set { SetAttribute("LeftIconOver", value); }
		}

		/// <summary>
		/// Left icon on mouse down, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public virtual string LeftIconDown
		{
			get { return GetImage("LeftIconDown"); }
			set { SetAttribute("LeftIconDown", value); }
		}

		/// <summary>
		/// Left icon of the selected item, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string SelectedLeftIcon
		{
			get { return GetImage("SelectedLeftIcon"); }
			set { SetAttribute("SelectedLeftIcon", value); }
		}

		/// <summary>
		/// Left icon of the selected item on mouse over, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string SelectedLeftIconOver
		{
			get { return GetImage("SelectedLeftIconOver"); }
			set { SetAttribute("SelectedLeftIconOver", value); }
		}

		/// <summary>
		/// Left icon of the selected item on mouse down, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string SelectedLeftIconDown
		{
			get { return GetImage("SelectedLeftIconDown"); }
			set { SetAttribute("SelectedLeftIconDown", value); }
		}

		/// <summary>
		/// Left icon of an item whose descendent item is selected, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string ChildSelectedLeftIcon
		{
			get { return GetImage("ChildSelectedLeftIcon"); }
			set { SetAttribute("ChildSelectedLeftIcon", value); }
		}

		/// <summary>
		/// Left icon of an item whose descendent item is selected on mouse over, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string ChildSelectedLeftIconOver
		{
			get { return GetImage("ChildSelectedLeftIconOver"); }
			set { SetAttribute("ChildSelectedLeftIconOver", value); }
		}

		/// <summary>
		/// Left icon of an item whose descendent item is selected on mouse down, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string ChildSelectedLeftIconDown
		{
			get { return GetImage("ChildSelectedLeftIconDown"); }
			set { SetAttribute("ChildSelectedLeftIconDown", value); }
		}

		/// <summary>
		/// Right icon, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public virtual string RightIcon
		{
			get { return GetImage("RightIcon"); }
			set { SetAttribute("RightIcon", value); }
		}

		/// <summary>
		/// Right icon on mouse over, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public virtual string RightIconOver
		{
			get { return GetImage("RightIconOver"); }
			set { SetAttribute("RightIconOver", value); }
		}

		/// <summary>
		/// Right icon on mouse down, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public virtual string RightIconDown
		{
			get { return GetImage("RightIconDown"); }
			set { SetAttribute("RightIconDown", value); }
		}

		/// <summary>
		/// Right icon of the selected item, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string SelectedRightIcon
		{
			get { return GetImage("SelectedRightIcon"); }
			set { SetAttribute("SelectedRightIcon", value); }
		}

		/// <summary>
		/// Right icon of the selected item on mouse over, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string SelectedRightIconOver
		{
			get { return GetImage("SelectedRightIconOver"); }
			set { SetAttribute("SelectedRightIconOver", value); }
		}

		/// <summary>
		/// Right icon of the selected item on mouse down, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string SelectedRightIconDown
		{
			get { return GetImage("SelectedRightIconDown"); }
			set { SetAttribute("SelectedRightIconDown", value); }
		}

		/// <summary>
		/// Right icon of an item whose descendent item is selected, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string ChildSelectedRightIcon
		{
			get { return GetImage("ChildSelectedRightIcon"); }
			set { SetAttribute("ChildSelectedRightIcon", value); }
		}

		/// <summary>
		/// Right icon of an item whose descendent item is selected on mouse over, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string ChildSelectedRightIconOver
		{
			get { return GetImage("ChildSelectedRightIconOver"); }
			set { SetAttribute("ChildSelectedRightIconOver", value); }
		}

		/// <summary>
		/// Right icon of an item whose descendent item is selected on mouse down, below ImagesBaseURL (else BaseURL).
		/// </summary>
		public string ChildSelectedRightIconDown
		{
			get { return GetImage("ChildSelectedRightIconDown"); }
			set { SetAttribute("ChildSelectedRightIconDown", value); }
		}

		private string GetAttribute(string name)
		{
			return MenuGroup.AttributeValue(ItemNode, name, null);
		}

		private string GetAttribute(string name, string defaultValue)
		{
			return MenuGroup.AttributeValue(ItemNode, name, defaultValue);
		}

		private bool GetBool(string name, bool defaultValue)
		{
			string value = GetAttribute(name);
			return value == null ? defaultValue : bool.Parse(value);
		}

		private int GetInt(string name)
		{
			string value = GetAttribute(name);
			return value == null ? 0 : int.Parse(value);
		}

		/// <summary>
		/// Image and icon paths are taken below ImagesBaseURL, or below BaseURL when that is not set.
		/// </summary>
		private string GetImage(string name)
		{
			string image = GetAttribute(name);
			if (image == null)
			{
				return null;
			}
			return (Menu.ImagesBaseURL != null ? Menu.ImagesBaseURL : Menu.BaseURL) + image;
		}

		/// <summary>
		/// A null value removes the attribute, so the menu-wide default applies again.
		/// </summary>
		private void SetAttribute(string name, string value)
		{
			if (value == null)
			{
				ItemNode.RemoveAttribute(name);
			}
			else
			{
				ItemNode.SetAttribute(name, value);
			}
		}
	}
}
