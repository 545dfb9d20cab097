using System;
using System.Xml;

namespace ALSARO.WebControls.Navigation
{
	/// <summary>
	/// One MenuGroup element of the menu's XML; its properties read the attributes of their own
	/// names.
	/// </summary>
	public class MenuGroup
	{
		/// <summary>
		/// The MenuGroup element behind this group.
		/// </summary>
		public readonly XmlElement GroupNode;

		/// <summary>
		/// The menu the group belongs to.
		/// </summary>
		public readonly ASPnetMenu Menu;

		private string _Orientation;

		/// <summary>
		/// Wraps the group element and takes its Orientation attribute.
		/// </summary>
		public MenuGroup(XmlElement node, ASPnetMenu menu)
		{
			GroupNode = node;
			Menu = menu;
			_Orientation = GetAttribute("Orientation", null);
		}

		/// <summary>
		/// The items of the group.
		/// </summary>
		public MenuItems Items
		{
			get { return new MenuItems(GroupNode, Menu); }
		}

		/// <summary>
		/// "horizontal" or "vertical", from the Orientation attribute. Setting it changes only this
		/// object, as the menu does for the one rendering, not the document.
		/// </summary>
		public string Orientation
		{
			get { return _Orientation; }
			set { _Orientation = value; }
		}

		/// <summary>
		/// CSS class of the group; the menu's DefaultGroupCssClass when not set.
		/// </summary>
		public virtual string CssClass
		{
			get { return GetAttribute("CssClass", Menu.DefaultGroupCssClass); }
		}

		/// <summary>
		/// CSS class of the group that holds the selected item; the menu's DefaultGroupSelectedCssClass when not set.
		/// </summary>
		public string SelectedCssClass
		{
			get { return GetAttribute("SelectedCssClass", Menu.DefaultGroupSelectedCssClass); }
		}

		/// <summary>
		/// CSS class of a group whose descendent item is selected; the menu's DefaultGroupChildSelectedCssClass when not set.
		/// </summary>
		public string ChildSelectedCssClass
		{
			get { return GetAttribute("ChildSelectedCssClass", Menu.DefaultGroupChildSelectedCssClass); }
		}

		/// <summary>
		/// Space between the items; the menu's DefaultItemSpacing when not set.
		/// </summary>
		public int ItemSpacing
		{
			get { return GroupNode.Attributes["ItemSpacing"] == null ? Menu.DefaultItemSpacing : int.Parse(GroupNode.Attributes["ItemSpacing"].Value); }
		}

		/// <summary>
		/// Width of the group.
		/// </summary>
		public string Width
		{
			get { return GetAttribute("Width", null); }
		}

		/// <summary>
		/// Height of the group.
		/// </summary>
		public string Height
		{
			get { return GetAttribute("Height", null); }
		}

		/// <summary>
		/// Client-side ID given to the group when the menu renders.
		/// </summary>
		public string ClientSideID
		{
			get { return GetAttribute("ClientSideID", null); }
		}

		/// <summary>
		/// Whether the group holds the selected item.
		/// </summary>
		public bool IsSelected
		{
			get { return GetBool("IsSelected"); }
		}

		/// <summary>
		/// Whether an item below the group is selected.
		/// </summary>
		public bool IsChildSelected
		{
			get { return GetBool("IsChildSelected"); }
		}

		/// <summary>
		/// Whether the group holds the force highlighted item.
		/// </summary>
		public bool IsForceHighlighted
		{
			get { return GetBool("IsForceHighlighted"); }
		}

		/// <summary>
		/// Whether an item below the group is force highlighted.
		/// </summary>
		public bool IsChildForceHighlighted
		{
			get { return GetBool("IsChildForceHighlighted"); }
		}

		/// <summary>
		/// The widest LeftIconWidth among the group's items.
		/// </summary>
		public int MaxLeftIconWidth
		{
			get { return MaxItemValue("LeftIconWidth"); }
		}

		/// <summary>
		/// The widest RightIconWidth among the group's items.
		/// </summary>
		public int MaxRightIconWidth
		{
			get { return MaxItemValue("RightIconWidth"); }
		}

		/// <summary>
		/// Whether rendering starts at this group.
		/// </summary>
		public bool IsStartGroup()
		{
			return GroupNode == Menu.StartGroupNode;
		}

		private int MaxItemValue(string name)
		{
			int max = 0;
			foreach (XmlNode childNode in GroupNode.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Element)
				{
					max = Math.Max(max, int.Parse(AttributeValue((XmlElement)childNode, name, "0")));
				}
			}
			return max;
		}

		private string GetAttribute(string name, string defaultValue)
		{
			return AttributeValue(GroupNode, name, defaultValue);
		}

		private bool GetBool(string name)
		{
			return bool.Parse(GetAttribute(name, "False"));
		}

		internal static string AttributeValue(XmlElement element, string name, string defaultValue)
		{
			XmlAttribute attribute = element.Attributes[name];
			return attribute == null ? defaultValue : attribute.Value;
		}
	}
}
