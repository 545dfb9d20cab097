/*
 * Renders a navigation menu from an XML tree in which a MenuData root holds a MenuGroup, each
 * MenuGroup holds MenuItem elements, and an item's first child is its nested MenuGroup. The tree
 * is loaded from a file path, an XML string or view state, or built in code. Each load runs
 * InitMenuDataProperties, which fills unset settings from root attributes and restores selection
 * from marker attributes that the control writes back into the XML. On GET requests, the item
 * whose URL matches the request becomes selected. RenderContents picks down-level or rich output
 * by browser, numbers groups and items with client-side IDs, recurses through groups to a
 * drill-down depth and emits per-page client scripts. A postback carries an item ID that selects
 * that item and raises MenuItemSelected.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Collections;
using System.Drawing.Imaging;

namespace ALSARO.WebControls.Navigation
{
	/// <summary>
	/// Powerful, flexible ASP.NET Web control for creating navigation menus.
	/// </summary>
	[
	DefaultProperty("MenuData"),
	DefaultEvent("MenuItemSelected"),
	ToolboxData("<{0}:ASPnetMenu runat=server></{0}:ASPnetMenu>"),
	ToolboxBitmap(typeof(ASPnetMenu), "ALSARO.WebControls.Navigation.ASPnetMenu.bmp"),
	LicenseProvider(typeof(ALSARO.Licensing.LicenseProvider))
	]
	public class ASPnetMenu : WebControl, IPostBackEventHandler
	{
		/// <summary>
		/// Holds the license returned by LicenseManager.Validate in the constructor, so Dispose can
		/// release it; Dispose then sets it to null so a second call does nothing.
		/// </summary>
		private License license = null;

		/// <summary>
		/// Running counters used by AddClientSideIDs to number groups and items. They belong to the
		/// instance and are only ever incremented, so each numbering pass on the same control
		/// continues from the previous values.
		/// </summary>
		private int groupCount = 0;
		private int itemCount = 0;
		internal int IconCount = 0;

		/// <summary>
		/// Image URLs to preload. AddToImageList adds them without duplicates, and
		/// RenderRolloverImages writes them out after the menu markup.
		/// </summary>
		protected ArrayList ImageList = new ArrayList();

		/// <summary>
		/// When true, RenderContents calls Page.Validate as its last step, after all menu output
		/// has been written.
		/// </summary>
		internal bool PerformPageValidate = false;
		/// <summary>
		/// When true, rich rendering appends the embedded default style sheet after the menu
		/// markup. The down-level path writes that style sheet whether or not this is set.
		/// </summary>
		internal bool useDefaultStyle = false;


		/// <summary>
		/// Backing store for the setting properties, keyed by property name. A missing key means
		/// the getter's built-in default, so an explicitly stored default and an unset value are
		/// only told apart by ContainsKey. The whole table is saved into view state as one object,
		/// and LoadViewState replaces it wholesale.
		/// </summary>
		internal Hashtable Properties = new Hashtable();
		/// <summary>
		/// The first child of the MenuData root, i.e. the outermost MenuGroup. ID lookups, marker
		/// clearing and the floating script all start from here, whatever RenderStartGroupID says.
		/// </summary>
		public XmlElement TopGroupNode;

		/// <summary>
		/// The loaded menu XML, which stays null until the MenuData setter, LoadMenuData,
		/// LoadViewState or the TopGroup getter creates it. The control writes its own attributes
		/// into this document, including IsSelected, IsChildSelected, IsForceHighlighted and
		/// ClientSideID.
		/// </summary>
		internal XmlDocument MenuDataDoc;
		internal string PostBackItemID;
		/// <summary>
		/// Countdown that RenderSubGroups decrements on entry and restores on exit; recursion into
		/// nested groups stops when it reaches zero. RenderMenu explains how the starting value
		/// maps to a depth.
		/// </summary>
		internal int CurrentRenderingLevel;

		/// <summary>
		/// The group rendering starts from: TopGroupNode, or the group named by RenderStartGroupID.
		/// It is recomputed in InitMenuDataProperties, in the RenderStartGroupID setter and again
		/// in OnPreRender.
		/// </summary>
		internal XmlElement StartGroupNode = null;

		/// <summary>
		/// Cached wrapper for the selected item. What survives across requests is the IsSelected
		/// attribute in the XML, which the SelectedItem setter rewrites and InitMenuDataProperties
		/// reads back.
		/// </summary>
		private MenuItem _SelectedItem = null;
		private MenuItem _ForceHighlightedItem = null;

		/// <summary>
		/// Raised after a new XML structure has been loaded and InitMenuDataProperties has run.
		/// That happens when the MenuData setter runs with a context, when LoadMenuData is called,
		/// and when view state restores the XML.
		/// </summary>
		public event EventHandler MenuStructureCreated;

		/// <summary>
		/// Fires after a menu item is selected.
		/// </summary>
		[
		Category("Menu Events"),
		Description("Fires after a menu item is selected.")
		]
		public event MenuItemSelectedEvent MenuItemSelected;

		/// <summary>
		/// Signature for MenuItemSelected event handler.
		/// </summary>
		public delegate void MenuItemSelectedEvent(object sender, MenuItemSelectedEventArgs e);

		/// <summary>
		/// Test that FindMenuItemNode applies to each element child it visits. IsSelectedMenuItem
		/// and IsForceHighlightedMenuItem are the implementations used here.
		/// </summary>
		private delegate bool XmlNodeConditionDelegate(XmlNode node);

		/// <summary>
		/// The base tag is span, so Render wraps the menu in a span that RenderSubGroups closes and
		/// reopens. LicenseManager.Validate throws LicenseException when no valid license is
		/// granted, so construction then fails before Groups is created.
		/// </summary>
		public ASPnetMenu() : base("span")
		{
			license = LicenseManager.Validate(typeof(ASPnetMenu), this);
			Groups = new MenuGroups(this);
		}


		public override void Dispose() 
		{
			if (license != null) 
			{
				license.Dispose();
				license = null;
			}
			base.Dispose();
		}


		//New to 1.1
		public MenuGroup TopGroup
		{
			// Creates a minimal document with one empty MenuGroup when nothing has been loaded
			// yet, so items can be built entirely in code. The getter returns a fresh MenuGroup
			// wrapper over TopGroupNode on each call, so two reads yield two wrapper objects over
			// the same element.
			get
			{
				if (MenuDataDoc == null)
				{
					MenuDataDoc = new XmlDocument();
					MenuDataDoc.InnerXml = @"<MenuData><MenuGroup></MenuGroup></MenuData>";
					TopGroupNode = (XmlElement)MenuDataDoc.ChildNodes[0].ChildNodes[0];
				}
				return new MenuGroup(TopGroupNode, this);
			}
		}

		//New to 1.1
		public MenuGroups Groups;					

        /// <summary>
        /// Use this property to align the menu to a specific corner of the page.
		/// Allowed values: "None", "TopLeft", "TopRight", "TopMiddle", "BottomLeft", "BottomMiddle", "BottomRight"
        /// </summary>
		[
		Category("Advanced Positioning"),
		Description("Use this property to align the menu to a specific corner of the page.")
		]
		public ASPnetMenuAlignment Alignment
		{
			// Every setting property follows this pattern: the getter returns a fixed default when
			// the key is absent, otherwise it casts the stored value. Enum settings are stored as
			// their int value, and unboxing that int straight into the enum works because the
			// enum's underlying type is int.
			get 
			{
				if (!Properties.ContainsKey("Alignment"))
				{
				    return ASPnetMenuAlignment.None;
				}
				return (ASPnetMenuAlignment)Properties["Alignment"];
			}
			set 
			{
                Properties["Alignment"] = (int)value;
			}
		}

		/// <summary>
		/// Base URL for all relative URLs. If specified, this value will override the BaseURL defined in the MenuData XML file.
		/// </summary>
		[
		Category("MenuData"),
		Description("If specified, this value will be used as the prefix for all MenuItem URL attributes")
		]
		public string BaseURL
		{
			// Default is null. MenuItemRedirectURL prefixes this to every item URL not marked
			// URLAbsolute. InitMenuDataProperties copies the root BaseURL attribute only while
			// this is still null, so a value set before loading takes precedence.
			get 
			{
				if (!Properties.ContainsKey("BaseURL"))
				{
				    return null;
				}
				return (string)Properties["BaseURL"];
			}
			set 
			{
                Properties["BaseURL"] = value;
			}
		}

		/// <summary>
		/// Whether a menu item click causes validation to fire. You can override this property using the 'CausesValidation' attribute for individual menu items.
		/// </summary>
		[
		Category("Behavior"),
		Description("Whether the menu causes validation to fire. You can override this property using the CausesValidation attribute for individual menu items.")
		]
		public bool CausesValidation
		{
			// Defaults to false when never set. This class only stores the value and returns it;
			// nothing here reads it.
			get 
			{
				if (!Properties.ContainsKey("CausesValidation"))
				{
				    return false;
				}
				return (bool)Properties["CausesValidation"];
			}
			set 
			{
                Properties["CausesValidation"] = value;
			}
		}

		/// <summary>
		/// Directory where ASPnetMenu.js, JScriptLibrary.js and ASPnetMenu.css are located.
		/// </summary>
		[
		Category("Menu Structure"),
		Description("Directory where all ASP.NET Menu client scripts are stored. ")
		]
		public string ClientScriptLocation
		{
			// getCoreScript appends the script file name directly to this value, so it needs its
			// trailing slash: "/scripts/" gives "/scripts/IE4core.js". When it is null, or the
			// mapped file does not exist, the embedded script is written inline instead.
			get 
			{
				if (!Properties.ContainsKey("ClientScriptLocation"))
				{
				    return null;
				}
				return (string)Properties["ClientScriptLocation"];
			}
			set 
			{
                Properties["ClientScriptLocation"] = value;
			}
		}

		/// <summary>
		/// Client-side ID of the control for which this context menu will be used
		/// </summary>
		[
		Category("Advanced Positioning"),
		Description("Client-side ID of the control for which this context menu will be used.")
		]
		public string ContextControlID
		{
			// When null, the shared context script gets this menu's ClientID in place of its
			// placeholder. When set, the rich scripts instead append this menu and this client
			// element to the page-level context arrays.
			get 
			{
				if (!Properties.ContainsKey("ContextControlID"))
				{
				    return null;
				}
				return (string)Properties["ContextControlID"];
			}
			set 
			{
                Properties["ContextControlID"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used for menu groups whose descendent item is selected.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used for menu groups whose descendent item is selected.")
		]
		public string DefaultGroupChildSelectedCssClass
		{
			// This and the other Default* CSS class settings fall back to an attribute of the same
			// name on the MenuData root. InitMenuDataProperties copies that attribute only while
			// the property is still null.
			get 
			{
				if (!Properties.ContainsKey("DefaultGroupChildSelectedCssClass"))
				{
				    return null;
				}
				return (string)Properties["DefaultGroupChildSelectedCssClass"];
			}
			set 
			{
                Properties["DefaultGroupChildSelectedCssClass"] = value;
			}
		}

		/// <summary>
		/// Default menu group CSS class.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used for all menu groups.")
		]
		public string DefaultGroupCssClass
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultGroupCssClass"))
				{
				    return null;
				}
				return (string)Properties["DefaultGroupCssClass"];
			}
			set 
			{
                Properties["DefaultGroupCssClass"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used for the menu group containig a selected item.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used for the menu group which contains a selected item.")
		]
		public string DefaultGroupSelectedCssClass
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultGroupSelectedCssClass"))
				{
				    return null;
				}
				return (string)Properties["DefaultGroupSelectedCssClass"];
			}
			set 
			{
                Properties["DefaultGroupSelectedCssClass"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used for menu items whose descendent item is selected.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used for menu items whose descendent item is selected.")
		]
		public string DefaultItemChildSelectedCssClass
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultItemChildSelectedCssClass"))
				{
				    return null;
				}
				return (string)Properties["DefaultItemChildSelectedCssClass"];
			}
			set 
			{
                Properties["DefaultItemChildSelectedCssClass"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used on mouse down for menu items whose descendent item is selected.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used on mouse down for menu items whose descendent item is selected.")
		]
		public string DefaultItemChildSelectedCssClassDown
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultItemChildSelectedCssClassDown"))
				{
				    return null;
				}
				return (string)Properties["DefaultItemChildSelectedCssClassDown"];
			}
			set 
			{
                Properties["DefaultItemChildSelectedCssClassDown"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used on mouse over for menu items whose descendent item is selected.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used on mouse over for menu items whose descendent item is selected.")
		]
		public string DefaultItemChildSelectedCssClassOver
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultItemChildSelectedCssClassOver"))
				{
				    return null;
				}
				return (string)Properties["DefaultItemChildSelectedCssClassOver"];
			}
			set 
			{
                Properties["DefaultItemChildSelectedCssClassOver"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used for all menu items.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used for all menu items.")
		]
		public string DefaultItemCssClass
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultItemCssClass"))
				{
				    return null;
				}
				return (string)Properties["DefaultItemCssClass"];
			}
			set 
			{
                Properties["DefaultItemCssClass"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used for all menu items on mouse down.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used for all menu items on mouse down.")
		]
		public string DefaultItemCssClassDown
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultItemCssClassDown"))
				{
				    return null;
				}
				return (string)Properties["DefaultItemCssClassDown"];
			}
			set 
			{
                Properties["DefaultItemCssClassDown"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used for all menu items on mouse over.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used for all menu items on mouse over.")
		]
		public string DefaultItemCssClassOver
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultItemCssClassOver"))
				{
				    return null;
				}
				return (string)Properties["DefaultItemCssClassOver"];
			}
			set 
			{
                Properties["DefaultItemCssClassOver"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used for the selected menu item.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used for the selected menu item.")
		]
		public string DefaultItemSelectedCssClass
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultItemSelectedCssClass"))
				{
				    return null;
				}
				return (string)Properties["DefaultItemSelectedCssClass"];
			}
			set 
			{
                Properties["DefaultItemSelectedCssClass"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used on mouse down for the selected menu item.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used on mouse down for the selected menu item.")
		]
		public string DefaultItemSelectedCssClassDown
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultItemSelectedCssClassDown"))
				{
				    return null;
				}
				return (string)Properties["DefaultItemSelectedCssClassDown"];
			}
			set 
			{
                Properties["DefaultItemSelectedCssClassDown"] = value;
			}
		}

		/// <summary>
		/// Default CSS class to be used on mouse over for the selected menu item.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default CSS class to be used on mouse over for the selected menu item.")
		]
		public string DefaultItemSelectedCssClassOver
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultItemSelectedCssClassOver"))
				{
				    return null;
				}
				return (string)Properties["DefaultItemSelectedCssClassOver"];
			}
			set 
			{
                Properties["DefaultItemSelectedCssClassOver"] = value;
			}
		}

		/// <summary>
		/// Default item spacing.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default item spacing to be used for all menu groups.")
		]
		public int DefaultItemSpacing
		{
			// Zero is both the default and a meaningful spacing. So InitMenuDataProperties checks
			// Properties for the key, not the value, before copying the root attribute, and an
			// explicitly set 0 is kept.
			get 
			{
				if (!Properties.ContainsKey("DefaultItemSpacing"))
				{
				    return 0;
				}
				return (int)Properties["DefaultItemSpacing"];
			}
			set 
			{
                Properties["DefaultItemSpacing"] = value;
			}
		}

		/// <summary>
		/// Default target frame.
		/// </summary>
		[
		Category("MenuData"),
		Description("Default target frame.")
		]
		public string DefaultTarget
		{
			get 
			{
				if (!Properties.ContainsKey("DefaultTarget"))
				{
				    return null;
				}
				return (string)Properties["DefaultTarget"];
			}
			set 
			{
                Properties["DefaultTarget"] = value;
			}
		}

		/// <summary>
		/// File containing the content to be sent to down-level browsers. If specified, it will override the default down-level rendering.
		/// </summary>
		[
		Category("Menu Structure"),
		Description("File containing the content to be sent to down-level browsers. If specified, it will override the default down-level rendering.")
		]
		public string DownLevelIncludeFile
		{
			// When set and the browser is down-level, RenderContents writes this file's text
			// verbatim instead of any generated menu markup.
			get 
			{
				if (!Properties.ContainsKey("DownLevelIncludeFile"))
				{
				    return null;
				}
				return (string)Properties["DownLevelIncludeFile"];
			}
			set 
			{
                Properties["DownLevelIncludeFile"] = value;
			}
		}

		/// <summary>
		/// Effect duration in milliseconds.
		/// </summary>
		[
		Category("Expand/Collapse"),
		Description("Effect duration in milliseconds."),
		DefaultValue(250)
		]
		public int EffectDuration
		{
			// The fallback of 250 equals the DefaultValue attribute above, so the designer treats
			// an unset value and 250 alike.
			get 
			{
				if (!Properties.ContainsKey("EffectDuration")) 
				{
					return 250;
				}
				else 
				{
					return (int)Properties["EffectDuration"];
				}
			}
			set 
			{
				Properties["EffectDuration"] = value;
			}
		}

		/// <summary>
		/// Number of milliseconds before showing a menu subgroup. Recommended <b>250ms</b> for comfortable menu navigation.
		/// </summary>
		[
		Category("Expand/Collapse"),
		Description("Number of milliseconds before a subgroup is expanded. Recommended value for comfortable menu navigation is 250.")
		]
		public int ExpandDelay
		{
			get 
			{
				if (!Properties.ContainsKey("ExpandDelay"))
				{
				    return 0;
				}
				return (int)Properties["ExpandDelay"];
			}
			set 
			{
                Properties["ExpandDelay"] = value;
			}
		}

		/// <summary>
		/// Transition effect used for group expand/collapse. Use only with IE5.5+
		/// </summary>
		[
		Category("Expand/Collapse"),
		Description("Transition effect used for group expand.")
		]
		public ASPnetMenuEffect ExpandEffect
		{
			get 
			{
				if (!Properties.ContainsKey("ExpandEffect"))
				{
				    return ASPnetMenuEffect.None;
				}
				return (ASPnetMenuEffect)Properties["ExpandEffect"];
			}
			set 
			{
                Properties["ExpandEffect"] = (int)value;
			}
		}

		/// <summary>
		/// Use this property to create floating menus.
		/// </summary>
		[
		Category("Advanced Positioning"),
		Description("Use this property to create floating menus.")
		]
		public ASPnetMenuAlignment FloatingAlignment
		{
			// Any value other than None makes Render write the control initially hidden and
			// absolutely positioned. It also adds the floating script with FloatingOffsetX and
			// FloatingOffsetY, and sets the move script's floating flag to true.
			get 
			{
				if (!Properties.ContainsKey("FloatingAlignment"))
				{
				    return ASPnetMenuAlignment.None;
				}
				return (ASPnetMenuAlignment)Properties["FloatingAlignment"];
			}
			set 
			{
                Properties["FloatingAlignment"] = (int)value;
			}
		}

		/// <summary>
		/// Horizontal offset from the window coner specified in the FloatingAlignment property.
		/// </summary>
		[
		Category("Advanced Positioning"),
		Description("Horizontal offset from the window corner specified in the FloatingAlignment property.")
		]
		public int FloatingOffsetX
		{
			get 
			{
				if (!Properties.ContainsKey("FloatingOffsetX"))
				{
				    return 0;
				}
				return (int)Properties["FloatingOffsetX"];
			}
			set 
			{
                Properties["FloatingOffsetX"] = value;
			}
		}

		/// <summary>
		/// Vertical offset from the window corner specified in the FloatingAlignment property.
		/// </summary>
		[
		Category("Advanced Positioning"),
		Description("Vertical offset from the window corner specified in the FloatingAlignment property.")
		]
		public int FloatingOffsetY
		{
			get 
			{
				if (!Properties.ContainsKey("FloatingOffsetY"))
				{
				    return 0;
				}
				return (int)Properties["FloatingOffsetY"];
			}
			set 
			{
                Properties["FloatingOffsetY"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the force highlighted MenuItem.
		/// </summary> 
		[Category("Menu Data"), Description("Gets or sets the force highlighted MenuItem.")]
		public MenuItem ForceHighlightedItem
		{
			get 
			{
				return _ForceHighlightedItem; 
			}
			// Assigning clears IsForceHighlighted and IsChildForceHighlighted from the whole tree,
			// then marks the new item, its group and each ancestor item and group. Those marks
			// persist in the XML through view state; assigning null only clears.
			set 
			{
				_ForceHighlightedItem = value;
				SetForceHighlightedAttributes(value == null ? null : value.ItemNode);
			}
		}

		/// <summary>
		/// Gets the ID of ForceHighlightedItem or sets the ForceHighlightedItem by its ID.
		/// </summary> 
		[Category("Menu Data"), Description("Gets the ID of ForceHighlightedItem or sets the ForceHighlightedItem by its ID.")]
		public string ForceHighlightedItemID
		{
			get 
			{
				if (ForceHighlightedItem != null) 
				{
					return ForceHighlightedItem.ID; 
				}
				return null;
			}
			// The ID is searched for under TopGroupNode, not StartGroupNode. An unknown or null ID
			// resolves to null, which clears the highlight.
			set 
			{
				ForceHighlightedItem = GetMenuItemByID(value);
			}
		}

		/// <summary>
		/// Whether to hide select elements on group expand.
		/// </summary>
		[
		Category("Expand/Collapse"), 
		DefaultValue(true),
		Browsable(true),
		Description("Whether to hide HTML <select> elements on group expand.")
		]
		public bool HideSelectElements
		{
			// Defaults to true. shouldHideSelectElements combines this with the browser checks and
			// with overlay mode before the core script's flag is set.
			get 
			{
				if (!Properties.ContainsKey("HideSelectElements")) 
				{
					return true;
				}
				else 
				{
					return (bool)Properties["HideSelectElements"];
				}
			}
			set 
			{
				Properties["HideSelectElements"] = value;
			}
		}

		/// <summary>
		/// Base URL for all relative image URLs. If specified, this value will override the BaseURL defined in the MenuData XML file and also the BaseURL property.
		/// </summary>
		[
		Category("MenuData"),
		Description("If specified, this value will be used as the prefix for all MenuItem Image attributes.")
		]
		public string ImagesBaseURL
		{
			get 
			{
				if (!Properties.ContainsKey("ImagesBaseURL"))
				{
				    return null;
				}
				return (string)Properties["ImagesBaseURL"];
			}
			set 
			{
                Properties["ImagesBaseURL"] = value;
			}
		}

		/// <summary>
		/// Whether this is a context menu.
		/// </summary>
		[
		Category("Advanced Positioning"),
		Description("Whether this is a context menu.")
		]
		public bool IsContextMenu
		{
			// True makes Render write the control initially hidden and positioned absolutely, and
			// it adds the context-menu script to the rich output.
			get 
			{
				if (!Properties.ContainsKey("IsContextMenu"))
				{
				    return false;
				}
				return (bool)Properties["IsContextMenu"];
			}
			set 
			{
                Properties["IsContextMenu"] = value;
			}
		}

		/// <summary>
		/// Whether the menu is movable.
		/// </summary>
		[
		Category("Advanced Positioning"),
		Description("To make the menu movable, you must specify at least one 'Grip' item in the MenuData XML file, as well as use initial absolute positioning.")
		]
		public bool IsMovable
		{
			// True adds the move script once per page. That script's floating flag is chosen from
			// FloatingAlignment.
			get 
			{
				if (!Properties.ContainsKey("IsMovable"))
				{
				    return false;
				}
				return (bool)Properties["IsMovable"];
			}
			set 
			{
                Properties["IsMovable"] = value;
			}
		}

		/// <summary>
		/// Path to the XML file containing the menu structure.
		/// </summary>
		[
		Editor(typeof(System.Web.UI.Design.XmlUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Menu Structure"),
		Description("Path to the XML file containing the menu structure.")
		]
		public string MenuData 
		{
			get 
			{
				if (!Properties.ContainsKey("MenuData"))
				{
				    return null;
				}
				return (string)Properties["MenuData"];
			}
			// The path is stored at once but loaded only when a request context exists; without a
			// context the setter just keeps the string. The file is found through Server.MapPath
			// and loaded with XmlResolver set to null, so no external DTDs or entities are
			// fetched. InitMenuDataProperties runs before MenuStructureCreated is raised, so
			// handlers see the populated groups and selection.
			set 
			{
                Properties["MenuData"] = value;
				if(this.Context != null) 
				{
					MenuDataDoc = new XmlDocument();
					MenuDataDoc.XmlResolver = null;
					MenuDataDoc.Load(Context.Server.MapPath(value));

					InitMenuDataProperties();

					if (MenuStructureCreated != null) 
					{
						MenuStructureCreated(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Page menuStyle.
		/// </summary>
		[
		Category("Menu Structure"),
		Description("Drawing style.")
		]
		public ASPnetMenuStyle MenuStyle
		{
			// Defaults to ClassicHorizontal. AdjustGroupOrientation uses this to decide whether
			// the start group lays out horizontally or vertically, and leaves orientation alone
			// under FreeStyle.
			get 
			{
				if (!Properties.ContainsKey("MenuStyle"))
				{
				    return ASPnetMenuStyle.ClassicHorizontal;
				}
				return (ASPnetMenuStyle)Properties["MenuStyle"];
			}
			set 
			{
                Properties["MenuStyle"] = (int)value;
			}
		}

		/// <summary>
		/// Horizontal offset from the window coner specified in the Alignment property.
		/// </summary>
		[
		Category("Advanced Positioning"),
		Description("Horizontal offset from the window corner specified in the Alignment property.")
		]
		public int OffsetX
		{
			get 
			{
				if (!Properties.ContainsKey("OffsetX"))
				{
				    return 0;
				}
				return (int)Properties["OffsetX"];
			}
			set 
			{
                Properties["OffsetX"] = value;
			}
		}

		/// <summary>
		/// Vertical offset from the window coner specified in the Alignment property.
		/// </summary>
		[
		Category("Advanced Positioning"),
		Description("Vertical offset from the window corner specified in the Alignment property.")
		]
		public int OffsetY
		{
			get 
			{
				if (!Properties.ContainsKey("OffsetY"))
				{
				    return 0;
				}
				return (int)Properties["OffsetY"];
			}
			set 
			{
                Properties["OffsetY"] = value;
			}
		}

		/// <summary>
		/// Whether to overlay windowed elements such as select objects on group expand (IE 5.5+ only).
		/// </summary>
		[
		Category("Expand/Collapse"), 
		DefaultValue(false),
		Browsable(true),
		Description("Whether to partially overlay windowed controls such as HTML <select> elements on group expand.")
		]
		public bool OverlayWindowedElements 
		{
			// Takes effect only on IE 6 or later on a non-Mac platform; see
			// shouldOverlayWindowedElements. When in effect, it also disables select hiding.
			get 
			{
				if (!Properties.ContainsKey("OverlayWindowedElements")) 
				{
					return false;
				}
				else 
				{
					return (bool)Properties["OverlayWindowedElements"];
				}
			}
			set 
			{
				Properties["OverlayWindowedElements"] = value;
			}
		}

		/// <summary>
		/// Maximum nesting depth of menu groups. Zero (default) indicates no limit.
		/// </summary>
		[
		Category("Menu Structure"),
		Description("Maximum nesting depth of menu groups. Zero (default) indicates no limit.")
		]
		public int RenderDrillDownDepth
		{
			// Read by RenderMenu as the starting countdown. For example, 0 means no limit and 1
			// renders only the start group.
			get 
			{
				if (!Properties.ContainsKey("RenderDrillDownDepth"))
				{
				    return 0;
				}
				return (int)Properties["RenderDrillDownDepth"];
			}
			set 
			{
                Properties["RenderDrillDownDepth"] = value;
			}
		}

		/// <summary>
		/// ID of the menu group from which the menu hierarchy should be rendered
		/// </summary>
		[
		Category("Menu Structure"),
		Description("ID of the menu group from which the menu hierarchy should be rendered.  null (default) indicates top group.")
		]
		public string RenderStartGroupID
		{
			get 
			{
				if (!Properties.ContainsKey("RenderStartGroupID"))
				{
				    return null;
				}
				return (string)Properties["RenderStartGroupID"];
			}
			set 
			{
                // The start group is resolved at once through the Groups indexer. On GET requests
                // the selection is then recomputed, because FindCurrentMenuItem only searches
                // below StartGroupNode. Both steps use the request context, so this setter needs a
                // live request.
                Properties["RenderStartGroupID"] = value;
				StartGroupNode = GetStartGroupNode();
				// If this is `first` rendering, reinit the SelectedItem
				if (Context.Request.HttpMethod == "GET")
				{
					SelectedItem = FindCurrentMenuItem();
				}
			}

		}

		/// <summary>
		/// Gets or sets the currently selected MenuItem.
		/// </summary> 
		[Category("Menu Data"), Description("Gets or sets the currently selected MenuItem.")]
		public MenuItem SelectedItem
		{
			get 
			{
				return _SelectedItem; 
			}
			set 
			{
				//redirect to the selected item URL
				if (value != null && value.URL != null && !IsCurrentURL(MenuItemRedirectURL(value.ItemNode)))
				{
                    Context.Response.Redirect(MenuItemRedirectURL(value.ItemNode));
				}
				_SelectedItem = value;
				SetSelectedAttributes(value == null ? null : value.ItemNode);
			}
		}

		/// <summary>
		/// Gets the ID of SelectedItem or sets the SelectedItem by its ID.
		/// </summary> 
		[Category("Menu Data"), Description("Gets the ID of SelectedItem or sets the SelectedItem by its ID.")]
		public string SelectedItemID
		{
			get 
			{
				if (SelectedItem != null) 
				{
					return SelectedItem.ID; 
				}
				return null;
			}
			set 
			{
				// The ID is searched for under TopGroupNode. An unknown ID gives null, which
				// clears the selection without redirecting.
				SelectedItem = GetMenuItemByID(value);
			}
		}

		/// <summary>
		/// Shadow(s) base color.
		/// </summary>
		[
		Category("Drop Shadow"),
		Description("Shadow base color.")
		]
		public Color ShadowColor
		{
			// Written into the IE core script as an HTML colour through ColorTranslator.ToHtml,
			// and only when ShadowEnabled is true and supportShadows passes.
			get 
			{
				if (!Properties.ContainsKey("ShadowColor"))
				{
				    return Color.DimGray;
				}
				return (Color)Properties["ShadowColor"];
			}
			set 
			{
                Properties["ShadowColor"] = value;
			}
		}

		/// <summary>
		/// Enable/disable shadows.
		/// </summary>
		[
		Category("Drop Shadow"),
		Description("Please use this feature carefully when combined with the ExpandEffect property. Only Fade, Pixelate and Dissolve effects are recommended.")
		]
		public bool ShadowEnabled
		{
			get 
			{
				if (!Properties.ContainsKey("ShadowEnabled"))
				{
				    return false;
				}
				return (bool)Properties["ShadowEnabled"];
			}
			set 
			{
                Properties["ShadowEnabled"] = value;
			}
		}

		/// <summary>
		/// Ofset for bottom and right shadow.
		/// </summary>
		[
		Category("Drop Shadow"),
		Description("Shadow distance from the expanded menu group."),
		DefaultValue(4)
		]
		public int ShadowOffset
		{
			// Falls back to 4 when unset, matching the DefaultValue attribute. It is written into
			// the IE script in place of the script's own offset of 4.
			get 
			{
				if (!Properties.ContainsKey("ShadowOffset"))
				{
				    return 4;
				}
				return (int)Properties["ShadowOffset"];
			}
			set 
			{
                Properties["ShadowOffset"] = value;
			}
		}


		/// <summary>
		/// Makes the first item in the current group the selected item.
		/// </summary>
		public void GoFirstInGroup()
		{
			// Needs a current selection and otherwise does nothing. Walks the selected item's
			// group from its first child and selects the first child that IsItemServerClickable
			// accepts. Non-element nodes become null in MenuItemFromElement and are skipped. If no
			// child qualifies, the selection is unchanged. Because selection goes through the
			// SelectedItem setter, picking an item whose URL is not the current page redirects.
			if (SelectedItem == null)
			{
				return;
			}
			for (XmlNode curNode = SelectedItem.ParentGroup.GroupNode.FirstChild; curNode != null; curNode = curNode.NextSibling)
			{
				MenuItem curItem = MenuItemFromElement(curNode as XmlElement);
				if (IsItemServerClickable(curItem)) 
				{
					SelectedItem = curItem;
					break;
				}
			}
		}

		/// <summary>
		/// Makes the last item in the current group the selected item.
		/// </summary>
		public void GoLastInGroup()
		{
			if (SelectedItem == null)
			{
				return;
			}
			// Mirror of GoFirstInGroup, walking backwards from the group's last child.
			for (XmlNode curNode = SelectedItem.ParentGroup.GroupNode.LastChild; curNode != null; curNode = curNode.PreviousSibling)
			{
				MenuItem curItem = MenuItemFromElement(curNode as XmlElement);
				if (IsItemServerClickable(curItem)) 
				{
					SelectedItem = curItem;
					break;
				}
			}
		}

		/// <summary>
		/// Makes the previous item in the current group the selected item. Does not wrap.
		/// </summary>
		public void GoPreviousInGroup()
		{
			GoPreviousInGroup(false);
		}

		/// <summary>
		/// Makes the previous item in the current group the selected item. Optionally wraps to the end of the group.
		/// </summary>
		public void GoPreviousInGroup(bool wrap)
		{
			if (SelectedItem == null)
			{
				return;
			}
			// Walks backwards from the selected item. For example, with items A, B (disabled) and
			// C and C selected, B is skipped and A is selected. With A selected and wrap true the
			// loop finds nothing and GoLastInGroup picks C. If A is the only clickable item, it is
			// selected again.
			for (XmlNode curNode = SelectedItem.ItemNode.PreviousSibling; curNode != null; curNode = curNode.PreviousSibling)
			{
				MenuItem curItem = MenuItemFromElement(curNode as XmlElement);
				if (IsItemServerClickable(curItem)) 
				{
					SelectedItem = curItem;
					return;
				}
			}
			if (wrap) 
			{
				GoLastInGroup();
			}
		}

		/// <summary>
		/// Makes the next item in the current group the selected item. Does not wrap.
		/// </summary>
		public void GoNextInGroup()
		{
			GoNextInGroup(false);
		}

		/// <summary>
		/// Makes the next item in the current group the selected item. Optionally wraps to the beginning of the group.
		/// </summary>
		public void GoNextInGroup(bool wrap)
		{
			if (SelectedItem == null)
			{
				return;
			}
			// Walks forwards from the selected item. If nothing after it is clickable and wrap is
			// true, GoFirstInGroup restarts from the group's first child, which may be the current
			// item itself.
			for (XmlNode curNode = SelectedItem.ItemNode.NextSibling; curNode != null; curNode = curNode.NextSibling)
			{
				MenuItem curItem = MenuItemFromElement(curNode as XmlElement);
				if (IsItemServerClickable(curItem)) 
				{
					SelectedItem = curItem;
					return;
				}
			}
			if (wrap) 
			{
				GoFirstInGroup();
			}
		}

		/// <summary>
		/// Loads a menu structure from an XML string.
		/// </summary>
		public void LoadMenuData(string MenuDataXml)
		{
			// Replaces any existing document. XmlResolver is set to null so no external resources
			// are fetched, and the same initialisation and event as the MenuData setter follow.
			MenuDataDoc = new XmlDocument();
			MenuDataDoc.XmlResolver = null;
			MenuDataDoc.LoadXml(MenuDataXml);

			InitMenuDataProperties();

			if (MenuStructureCreated != null) 
			{
				MenuStructureCreated(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns the current menu structure serialized to XML.
		/// </summary>		
		public string SaveMenuData()
		{
			// Returns the XML including the attributes the control has written, such as IsSelected
			// and IsChildSelected and, after rendering, ClientSideID. So the result can be loaded
			// again with its selection state intact.
			return MenuDataDoc.InnerXml;
		}

		public void RaisePostBackEvent(string eventArgument) 
		{
			MenuItemSelectedEventArgs args = new MenuItemSelectedEventArgs();
			// The argument is the item's ID as posted back by the client script. It is kept in
			// PostBackItemID and then looked up anywhere under TopGroupNode.
			args.ItemID = PostBackItemID = eventArgument;
			// Assignment goes through the SelectedItem setter. When the item has a URL that is not
			// the current page, the response is redirected and ended, so OnMenuItemSelected is
			// reached only when no redirect occurs. An unknown ID gives a null Item and clears the
			// selection.
			args.Item = SelectedItem =  GetMenuItemByID(eventArgument);
			OnMenuItemSelected(args);
        }


		protected override object SaveViewState() 
		{
			object baseState = base.SaveViewState();
            // Slot 0 holds the base state, slot 1 the XML text (null when no document exists), and
            // slot 2 the Properties table. LoadViewState reads the slots by these positions.
            object[] allStates = new object[3];
            allStates[0] = baseState;
			if (MenuDataDoc != null) 
			{
                allStates[1] = MenuDataDoc.InnerXml;
			}
			allStates[2] = Properties;
			return allStates;
		}

		protected override void LoadViewState(object savedState) 
		{
			if (savedState != null) 
			{
                object[] allStates = (object[])savedState;
				if (allStates[0] != null) 
				{
					base.LoadViewState(allStates[0]);
				}
				if (allStates[1] != null) 
				{
					// Reloading through LoadMenuData runs InitMenuDataProperties against the
					// current Properties. Selection comes back from the IsSelected and
					// IsForceHighlighted attributes saved in the XML, and MenuStructureCreated is
					// raised again.
					LoadMenuData((string)allStates[1]);
				}
				if (allStates[2] != null) 
				{
					// Replaces the table as a whole after the reload, so values copied from root
					// attributes during LoadMenuData give way to the saved settings.
					Properties = (Hashtable)allStates[2];
				}
			}
		}

		internal bool RunningInDesignMode()
		{
			return (Site != null) && Site.DesignMode;
		}
                    
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
			// Recomputed here so that a start group set or data loaded during event handling is
			// used by rendering.
			StartGroupNode = GetStartGroupNode();
		}

		protected override void Render(HtmlTextWriter output)
		{
			//output floating menus hidden to avoid FOUC
			if (FloatingAlignment != ASPnetMenuAlignment.None || Alignment != ASPnetMenuAlignment.None || IsContextMenu)
			{
				Attributes["style"] = "position:absolute;visibility:hidden;z-index:111;";
			}
			base.Render (output);
		}
		

		protected override void RenderContents(HtmlTextWriter output) 
		{
			// The checks run in order and each writes a message or alternative output and stops:
			// design mode first, then the random demo notice, then a down-level include file, then
			// missing menu data.
			if (RunningInDesignMode())
			{
				RenderMessage(output, "Please run the page to see the output.");
				return;
			}
			if (warn()) 
			{
				RenderMessage(output, "Demo version. Purchase the full version <a href=http://www.vendor.example/pricing.aspx target=_blank><font color=silver>here</font></a>.");
				return;
			}
			if (IsDownLevelBrowser() && DownLevelIncludeFile != null) 
			{
				RenderDownLevelOutput(output);
				return;
			}
			if (MenuData==null & MenuDataDoc == null) 
			{
				RenderMessage(output, "Please specify the <b>MenuData</b> XML file property.");
				return;
			}

			// Disabled menus and down-level browsers get the default styles and only the start
			// group through RenderMenuDownLevel, with no client IDs and no scripts.
			if (!Enabled || IsDownLevelBrowser()) 
			{
				RenderDefaultStyleDefinitions(output);
				RenderMenuDownLevel(output);
			}
			else
			{
				// Client-side IDs are assigned to the start group's subtree before any markup or
				// script is written. The floating script reads the ClientSideID of TopGroupNode.
				AddClientSideIDs(StartGroupNode);
				RenderMenu(output);

				RenderRolloverImages(output);

				if (useDefaultStyle)
				{
					RenderDefaultStyleDefinitions(output);
				}
				RenderClientScript(output);
			}
			// Runs after all output, including down-level output, but not after the early returns
			// above.
			if (PerformPageValidate) 
			{
				Page.Validate();
			}
		}

        #region rendering methods
		/// <summary>
		/// Detects the XmlElement corresponding to the menu group specified in the RenderStartGroupID property
		/// </summary>
		internal XmlElement GetStartGroupNode()
		{
			// Null means the whole tree from TopGroupNode. Otherwise the ID goes through the
			// Groups indexer and its group element is returned.
			if (RenderStartGroupID == null) 
			{
				return TopGroupNode;
			}
			else 
			{
				return Groups[RenderStartGroupID].GroupNode;
			}
		}

		protected void RenderMenu(HtmlTextWriter output) 
		{
			// The countdown starts at RenderDrillDownDepth and RenderSubGroups decrements it on
			// entry. Depth 2 gives 1 inside the start group and 0 in its subgroups, so two levels
			// render. Depth 0 goes to -1 and never reaches 0, so every level renders.
			CurrentRenderingLevel = RenderDrillDownDepth;
			RenderSubGroups(output, StartGroupNode);
			
			// Mac IE hack to fix opacity on nested groups
			if (IsBrowserMacIE())
			{
				output.Write(@"<table style='display:none'><tr><td></td></tr></table>");
				output.RenderEndTag();
				output.RenderBeginTag("span");
			}
		}

		internal void AdjustGroupOrientation(ref MenuGroupRenderBase group)
		{
			// FreeStyle leaves every orientation as it is. Otherwise the start group is vertical
			// only under ClassicVertical and horizontal for the other styles, and nested groups
			// without an orientation default to vertical.
			if (MenuStyle == ASPnetMenuStyle.FreeStyle)
			{
				return;
			}
			if (group.GroupNode == StartGroupNode)
			{
				if (MenuStyle == ASPnetMenuStyle.ClassicVertical)
				{
					group.Orientation = "vertical";
				}
				else
				{
					group.Orientation = "horizontal";
				}
			}
			else
			{
				if (group.Orientation == null)
				{
					group.Orientation = "vertical";
				}
			}
		}

		protected void RenderMenuDownLevel(HtmlTextWriter output)
		{
			// Starting at 1, the countdown reaches 0 inside the start group, so down-level output
			// holds only the start group and none of its nested groups.
			CurrentRenderingLevel = 1;
			RenderSubGroups(output, StartGroupNode);
		}

		/// <summary>
		/// Recursively renders the <MenuGroup> and its siblings
		/// </summary>
		protected void RenderSubGroups(HtmlTextWriter output, XmlElement groupNode)
		{			
			CurrentRenderingLevel = CurrentRenderingLevel - 1;
			// getMenuGroup picks the renderer class from the browser. The orientation is settled
			// before Render writes the group.
			MenuGroupRenderBase group = getMenuGroup(groupNode);
				
			AdjustGroupOrientation(ref group);
			group.Render(output);
			
			// Right after the start group's markup, the control's outer span from the base Render
			// is closed and a new span is opened. Every nested group lands in this second span,
			// which the base end tag closes. On Mac IE that span gets the ID ClientID plus "subgs"
			// and starts hidden, for the Mac script to move.
			if (groupNode == this.StartGroupNode)
			{
				output.RenderEndTag();
				if (this.IsBrowserMacIE()) 
				{
					output.AddAttribute("id", ClientID + "subgs");
					output.AddStyleAttribute("visibility", "hidden");
				}
				output.RenderBeginTag("span");
			}
			if (CurrentRenderingLevel != 0)
			{
				for(int i=0; i<groupNode.ChildNodes.Count; i++)
				{
					if (groupNode.ChildNodes[i].HasChildNodes)
					{
						// Takes an item's first child to be its nested MenuGroup element. The loop
						// visits every child with children, in document order.
						RenderSubGroups(output, (XmlElement) groupNode.ChildNodes[i].ChildNodes[0]);
					}
				}
			}
			// Restores the level on the way out so sibling groups start from the same value.
			CurrentRenderingLevel = CurrentRenderingLevel + 1;
		}
		#endregion

		#region Other Methods
		private string AssemblyVersionIdentifier()
		{
			// Builds two words: a fixed title, then the title joined by an underscore to the
			// assembly file version with its dots turned into underscores. For example, a version
			// a.b.c.d yields the suffix "_a_b_c_d".
			Assembly assembly = Assembly.GetAssembly(GetType());
			FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
			string title = "ALSAROASPnetMenu";

			return title + " " + title + "_" + myFileVersionInfo.FileVersion.Replace(".", "_");
		}
		#endregion

		#region Down-Level rendering methods

		/// <summary>
		/// Adds rollover images to the images cached for the selected menu menuItems
		/// </summary>		
		protected void RenderRolloverImages(HtmlTextWriter output)
		{
			// Writes a hidden table with one zero-size img per ImageList entry, so the browser has
			// fetched rollover images before the pointer reaches an item.
			output.Write("<table style=\"position:absolute;top:0px;left:0px;visibility:hidden;\"><tr><td>");
			for(int i=0; i<ImageList.Count; i++)
			{
				output.Write("<img src=\"" + ImageList[i] + "\" width=0 height=0>");
			}
			output.Write("</td></tr></table>");
		}

		private MenuGroupRenderBase getMenuGroup(XmlElement groupNode)
		{
			MenuGroupRenderBase group;
			// Uses the same browser tests as IsDownLevelBrowser: IE 4 or later, Netscape 5 or
			// later, and everything else through the default renderer.
			if (Context.Request.Browser.Browser == "IE" && Context.Request.Browser.MajorVersion >= 4)
			{
				group = new MenuGroupIE4 (groupNode, this);
			}
			else if (Context.Request.Browser.Browser == "Netscape" && Context.Request.Browser.MajorVersion >= 5)
			{
				group = new MenuGroupNN6 (groupNode, this);
			}
			else
			{
				group = new MenuGroupDefault (groupNode, this);
			}

			return group;
		}
		#endregion

		#region Attributes Management Methods
		
		private void RenderMessage(HtmlTextWriter output, string Message)
		{
			// Writes an inline-styled notice span. It gets 100% height in the designer and 100%
			// width when Width is set, then the message text, which may contain markup, is
			// appended as is.
			output.Write("<span style=\"background-color:#3F3F3F;border:1px;border-style:solid;border-bottom-color:black;border-right-color:black;border-left-color:lightslategray;border-top-color:lightslategray;color:cornsilk;padding:2px;font-family:verdana;font-size:12px;");
			
			if(RunningInDesignMode())
			{
				output.Write("height:100%;");
			}
			if (Width.IsEmpty) 
			{
				output.Write("\">");
			}
			else 
			{
				output.Write("width:100%\">");
			}
			output.Write("<b>ASP.NET Menu</b> :: " + Message + "</span>");
		}

		internal void InitMenuDataProperties()
		{
			int i = 0;
			// Skips leading nodes such as the XML declaration and comments until it reaches the
			// element named MenuData.
			while(!(MenuDataDoc.ChildNodes[i].NodeType == XmlNodeType.Element && MenuDataDoc.ChildNodes[i].Name == "MenuData"))
			{
				i++;
			}
			XmlNode MenuDocContainer = MenuDataDoc.ChildNodes[i];
			// The root's first child must be the MenuGroup element. XmlDocument drops
			// insignificant whitespace by default, but a comment in that position would make this
			// cast throw.
			TopGroupNode = (XmlElement)MenuDocContainer.ChildNodes[0];
			
			//create the groups automatically
			Groups.UpdateGroups();

			// Handle BaseURL, ImagesBaseURL, CssClass attributes in MenuData, if not already set
			if (MenuDocContainer.Attributes["BaseURL"] != null && BaseURL == null) 
			{
				BaseURL = MenuDocContainer.Attributes["BaseURL"].Value;
			}
			if (MenuDocContainer.Attributes["ImagesBaseURL"] != null && ImagesBaseURL == null) 
			{
				ImagesBaseURL = MenuDocContainer.Attributes["ImagesBaseURL"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultGroupChildSelectedCssClass"] != null && DefaultGroupChildSelectedCssClass == null)
			{
				DefaultGroupChildSelectedCssClass = MenuDocContainer.Attributes["DefaultGroupChildSelectedCssClass"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultGroupCssClass"] != null && DefaultGroupCssClass == null)
			{
				DefaultGroupCssClass = MenuDocContainer.Attributes["DefaultGroupCssClass"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultGroupSelectedCssClass"] != null && DefaultGroupSelectedCssClass == null)
			{
				DefaultGroupSelectedCssClass = MenuDocContainer.Attributes["DefaultGroupSelectedCssClass"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemChildSelectedCssClass"] != null && DefaultItemChildSelectedCssClass == null)
			{
				DefaultItemChildSelectedCssClass = MenuDocContainer.Attributes["DefaultItemChildSelectedCssClass"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemChildSelectedCssClassDown"] != null && DefaultItemChildSelectedCssClassDown == null)
			{
				DefaultItemChildSelectedCssClassDown = MenuDocContainer.Attributes["DefaultItemChildSelectedCssClassDown"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemChildSelectedCssClassOver"] != null && DefaultItemChildSelectedCssClassOver == null)
			{
				DefaultItemChildSelectedCssClassOver = MenuDocContainer.Attributes["DefaultItemChildSelectedCssClassOver"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemCssClass"] != null && DefaultItemCssClass == null)
			{
				DefaultItemCssClass = MenuDocContainer.Attributes["DefaultItemCssClass"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemCssClassOver"] != null && DefaultItemCssClassOver == null)
			{
				DefaultItemCssClassOver = MenuDocContainer.Attributes["DefaultItemCssClassOver"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemCssClassDown"] != null && DefaultItemCssClassDown == null)
			{
				DefaultItemCssClassDown = MenuDocContainer.Attributes["DefaultItemCssClassDown"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemSelectedCssClass"] != null && DefaultItemSelectedCssClass == null)
			{
				DefaultItemSelectedCssClass = MenuDocContainer.Attributes["DefaultItemSelectedCssClass"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemSelectedCssClassDown"] != null && DefaultItemSelectedCssClassDown == null)
			{
				DefaultItemSelectedCssClassDown = MenuDocContainer.Attributes["DefaultItemSelectedCssClassDown"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemSelectedCssClassOver"] != null && DefaultItemSelectedCssClassOver == null)
			{
				DefaultItemSelectedCssClassOver = MenuDocContainer.Attributes["DefaultItemSelectedCssClassOver"].Value;
			}
			if (MenuDocContainer.Attributes["DefaultItemSpacing"] != null && !Properties.ContainsKey("DefaultItemSpacing"))
			{
				// int.Parse throws FormatException when the attribute is not a whole number.
				DefaultItemSpacing = int.Parse(MenuDocContainer.Attributes["DefaultItemSpacing"].Value);
			}
			if (MenuDocContainer.Attributes["DefaultTarget"] != null && DefaultTarget == null)
			{
				DefaultTarget = MenuDocContainer.Attributes["DefaultTarget"].Value;
			}
			//fetch the force highlighted and selected items
			_ForceHighlightedItem = FindForceHighlightedMenuItem();
			_SelectedItem = FindSelectedMenuItem();
			
			// Must come before FindCurrentMenuItem, which searches only under StartGroupNode.
			StartGroupNode = GetStartGroupNode();
			
			// If this is `first` rendering, reinit the SelectedItem
			if (Context.Request.HttpMethod == "GET")
			{
				// An item found here already matches the request URL, so the setter's redirect
				// does not fire. Finding none assigns null, which clears the IsSelected marks.
				// FindCurrentMenuItem may also set ForceHighlightedItem as a side effect.
				SelectedItem = FindCurrentMenuItem();
			}
		}

		private void ClearAttributeFromAll(string attributeName)
		{
			if (TopGroupNode != null) 
			{
				ClearAttributeFromAll(attributeName, TopGroupNode);
			}
		}

		private void ClearAttributeFromAll(string attributeName, XmlNode curNode)
		{
			// Only elements carry attributes; text and comment nodes are still descended into,
			// although they have no children.
			if (curNode.NodeType == XmlNodeType.Element)
				curNode.Attributes.RemoveNamedItem(attributeName);
			for(int i=0; i<curNode.ChildNodes.Count; i++)
			{
				ClearAttributeFromAll(attributeName, curNode.ChildNodes[i]);
			}
		}

		private void SetSelectedAttributes(XmlNode selectedItem)
		{
			// Both marks are cleared from the whole tree first, so at most one item is selected.
			// For item X in group G under item P, X and G get IsSelected, and P and P's group get
			// IsChildSelected, continuing upwards.
			ClearAttributeFromAll("IsSelected");
			ClearAttributeFromAll("IsChildSelected");
			if (selectedItem == null)
			{
				return;
			}
			((XmlElement) selectedItem).SetAttribute("IsSelected", true.ToString());
			((XmlElement) selectedItem.ParentNode).SetAttribute("IsSelected", true.ToString());
			SetChildSelectedAttributes(selectedItem.ParentNode.ParentNode);
		}

		private void SetChildSelectedAttributes(XmlNode curItem)
		{
			// The walk climbs two levels at a time, from item to group to item, and stops once it
			// reaches the MenuData root, whose name is not MenuItem.
			if (curItem.Name != "MenuItem")
			{
				return;
			}
			((XmlElement) curItem).SetAttribute("IsChildSelected", true.ToString());
			((XmlElement) curItem.ParentNode).SetAttribute("IsChildSelected", true.ToString());
			SetChildSelectedAttributes(curItem.ParentNode.ParentNode);
		}

		private void SetForceHighlightedAttributes(XmlNode selectedItem)
		{
			// Mirrors SetSelectedAttributes with the force-highlight marks, so a highlighted item
			// and a selected item can be different elements.
			ClearAttributeFromAll("IsForceHighlighted");
			ClearAttributeFromAll("IsChildForceHighlighted");
			if (selectedItem == null)
			{
				return;
			}
			((XmlElement) selectedItem).SetAttribute("IsForceHighlighted", true.ToString());
			((XmlElement) selectedItem.ParentNode).SetAttribute("IsForceHighlighted", true.ToString());
			SetChildForceHighlightedAttributes(selectedItem.ParentNode.ParentNode);
		}

		private void SetChildForceHighlightedAttributes(XmlNode curItem)
		{
			if (curItem.Name != "MenuItem")
			{
				return;
			}
			((XmlElement) curItem).SetAttribute("IsChildForceHighlighted", true.ToString());
			((XmlElement) curItem.ParentNode).SetAttribute("IsChildForceHighlighted", true.ToString());
			SetChildForceHighlightedAttributes(curItem.ParentNode.ParentNode);						
		}

		private void AddClientSideIDs(XmlNode curGroup)
		{
			// Numbers depth first. For ClientID "m1", the start group becomes m1g1 and its first
			// item m1i1. If m1i1 has a subgroup, that group becomes m1g2 and its items continue as
			// m1i2 and so on before the next sibling of m1i1 is numbered.
			groupCount++;
			SetClientSideID((XmlElement) curGroup, this.ClientID + "g" + groupCount.ToString());
			for(int i=0; i<curGroup.ChildNodes.Count; i++)
			{
				// Skips non-element children so text or comment nodes do not use up an item
				// number.
				if (curGroup.ChildNodes[i].NodeType != XmlNodeType.Element)
					continue;
				itemCount++;
				SetClientSideID((XmlElement) curGroup.ChildNodes[i], this.ClientID + "i" + itemCount.ToString());
				if (curGroup.ChildNodes[i].HasChildNodes)
				{
					AddClientSideIDs(curGroup.ChildNodes[i].ChildNodes[0]);
				}
			}
		}

		private void SetClientSideID(XmlElement element, string newValue)
		{
			element.SetAttribute("ClientSideID", newValue);
		}
		#endregion

		#region Client Script Rendering Methods
		protected void RenderClientScript(HtmlTextWriter output)
		{
			// RenderContents calls this only on the rich path, that is, for IE 4 or later and
			// Netscape 5 or later. The Netscape 4 and Opera 6 methods write nothing.
			switch (Context.Request.Browser.Browser)
			{
				case "IE":
					if (Context.Request.Browser.MajorVersion >= 4)
					{
						RenderClientScriptIE4(output);
					}
					break;
				case "Netscape":
					if (Context.Request.Browser.MajorVersion >= 5)
					{
						RenderClientScriptNN6(output);
					}
					else if (Context.Request.Browser.MajorVersion == 4)
					{
						RenderClientScriptNN4(output);
					}
					break;
				case "Opera":
					if (Context.Request.Browser.MajorVersion == 6)
					{
						RenderClientScriptOpera6(output);
					}
					break;
			}
		}

		protected void RenderClientScriptIE4(HtmlTextWriter output)
		{
			string userScript;
			// The core script is written once per page. Registering it under this key makes
			// IsClientScriptBlockRegistered report it, so a second menu on the same page skips
			// this block.
			if (!Page.IsClientScriptBlockRegistered("aspnm_core_script"))
			{
				userScript = "";				

				//RENDER CORE SCRIPT
				userScript += getCoreScript("IE4");
				
				userScript += "<script language=javascript>";
				//RENDER IE4 CORE VARIABLES
				userScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.IE4corevars.js");
				
				//RENDER HIDESELECTELEM
				if (shouldHideSelectElements() == false) 
				{	
					userScript = userScript.Replace("aspnm_hideSelectElems = true", "aspnm_hideSelectElems = false");
				}
				
				//RENDER OVERLAYWINDOWEDEMEMENTS
				if (shouldOverlayWindowedElements())
				{
					userScript = userScript.Replace("aspnm_overlayWindowed = false", "aspnm_overlayWindowed = true");
				}

				// Shadow colour and offset replace the script's built-in values only when shadows
				// are enabled and the browser is IE 5 or later on a non-Mac platform.
				if (ShadowEnabled && supportShadows()) 
				{
					userScript = userScript.Replace("var aspnm_shadowEnabled = false", "var aspnm_shadowEnabled = true");
					userScript = userScript.Replace("var aspnm_shadowColor = '#777777'", "var aspnm_shadowColor = '" + System.Drawing.ColorTranslator.ToHtml(ShadowColor) + "'");
					userScript = userScript.Replace("var aspnm_shadowOffest = 4", "var aspnm_shadowOffest = " + ShadowOffset);
				}
				
				// Runs after the earlier replacements, so on Mac IE select hiding and overlay end
				// up off whatever the settings say.
				if (IsBrowserMacIE()) 
				{
					userScript = userScript.Replace("var aspnm_mac = false", "var aspnm_mac = true");
					userScript = userScript.Replace("aspnm_hideSelectElems = true", "aspnm_hideSelectElems = false");
					userScript = userScript.Replace("aspnm_overlayWindowed = true", "aspnm_overlayWindowed = false");
				}
				userScript += "</script>";

				output.Write(userScript);

				Page.RegisterClientScriptBlock("aspnm_core_script", userScript);
			} 
			if (IsMovable && !Page.IsClientScriptBlockRegistered("aspnm_menu_move"))     //render MOVABLE MENU script
			{
				//RENDER MOVE SCRIPT
				userScript = "<script language=javascript>";
				userScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.IE4move.js");

				if (FloatingAlignment != ASPnetMenuAlignment.None)
				{
					userScript = userScript.Replace("_is_floating_menu_", "true");
				}
				else
				{
					userScript = userScript.Replace("_is_floating_menu_", "false");
				}

				userScript += "</script>";

				output.Write(userScript);

				Page.RegisterClientScriptBlock("aspnm_menu_move", userScript);

			}
			if (IsContextMenu && !Page.IsClientScriptBlockRegistered("aspnm_menu_context"))     //render CONTEXT MENU script
			{
				//RENDER CONTEXT SCRIPT
				userScript = "<script language=javascript>";
				userScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.IE4context.js");
				// The context script is registered once per page. Without a ContextControlID, the
				// first such menu's ClientID replaces the placeholder.
				if (ContextControlID == null) 
				{
					userScript = userScript.Replace("_context_menu_", ClientID);
				}
				userScript += "</script>";

				output.Write(userScript);

				Page.RegisterClientScriptBlock("aspnm_menu_context", userScript);

			}
			// Each menu bound to a specific client element appends itself to the page-level
			// context arrays. This happens per menu, not once per page.
			if (IsContextMenu && ContextControlID != null)     //render initialize context control for this menu
			{
				//user is rendering a context menu (running a context menu in control mode)
				userScript = "<script language=javascript>";
				userScript += "aspnm_contextMenus[aspnm_contextMenuCount] = '" + ClientID + "'; ";
				userScript += "aspnm_contextControls[aspnm_contextMenuCount] = '" + ContextControlID + "'; ";
				userScript += "aspnm_contextMenuCount++; ";
				userScript += "</script>";

				output.Write(userScript);
			}
			// Floating and fixed alignment are exclusive on IE: with a floating alignment,
			// Alignment is ignored here. The float script is also registered once per page, so
			// only the first floating menu's values are used.
			if (FloatingAlignment != ASPnetMenuAlignment.None && !Page.IsClientScriptBlockRegistered("aspnm_menu_float"))     //render FLOATING MENU script
			{
				string userScriptAlignment = getAlignmentString(FloatingAlignment);
				userScript = "<script language=javascript>";
				userScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.IE4float.js");
				userScript = userScript.Replace("_floating_offsetX", FloatingOffsetX.ToString());
				userScript = userScript.Replace("_floating_offsetY", FloatingOffsetY.ToString());
				userScript = userScript.Replace("_floating_alignment", "'" + userScriptAlignment + "'");
				userScript = userScript.Replace("_floating_menu_", "'" + this.ClientID + "'");

				// Reads the ClientSideID that AddClientSideIDs wrote; the top group carries that
				// attribute only when it was numbered.
				userScript = userScript.Replace("_main_group_", "'" + TopGroupNode.Attributes["ClientSideID"].Value + "'");
				
				userScript += "</script>";
				output.Write(userScript);
				Page.RegisterClientScriptBlock("aspnm_menu_float", userScript);
			}
			else if (Alignment != ASPnetMenuAlignment.None)   //render page alignment script
			{
				string userScriptAlignment = getAlignmentString(Alignment);
				
				string alignmentScript = "aspnm_positionMenu(document.all['" + this.ClientID + "'], '" + userScriptAlignment + "', " + OffsetX.ToString() + ", " + OffsetY.ToString() + ");";
				alignmentScript += "document.all['" + this.ClientID + "'].style.visibility='visible';";
				// Runs the positioning once at load and again from a window.onresize handler, so
				// the menu keeps its corner when the window is resized.
				string alignmentScriptBlock = "<script language=javascript>" + alignmentScript + "function window.onresize(){" + alignmentScript + "}</script>";
				
				output.Write(alignmentScriptBlock);
			}
			//Mac IE hack to fix opacity on nested groups
			if (IsBrowserMacIE())
			{
				// Moves the hidden nested-groups span's markup to the start of the body and
				// empties the original, matching the span set up in RenderSubGroups and
				// RenderMenu.
				string macSubGroupsID = this.ClientID + "subgs" ;
				string macIEHack = "<script language=javascript>";
				macIEHack += "document.body.insertAdjacentHTML('afterBegin', document.all['" + macSubGroupsID + "'].innerHTML);";
				macIEHack += "document.all['" + macSubGroupsID + "'].innerHTML = '';";
				macIEHack += "</script>";			
				output.Write(macIEHack);
			}
		}

		protected void RenderClientScriptNN6(HtmlTextWriter output)
		{
			// Same structure as the IE version, with the NN6 scripts and getElementById. There are
			// no shadow or Mac replacements, no resize handler, and the alignment script runs even
			// when a floating alignment is set.
			string userScript;
			if (!Page.IsClientScriptBlockRegistered("aspnm_core_script"))
			{
				userScript = "";
				
				//RENDER CORE SCRIPT
				userScript += getCoreScript("NN6");
				
				userScript += "<script language=javascript>";
				//RENDER NN6 CORE VARIABLES
				userScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.NN6corevars.js");
				
				//RENDER HIDESELECTELEM
				if (shouldHideSelectElements() == false) 
				{	
					userScript = userScript.Replace("aspnm_hideSelectElems = true", "aspnm_hideSelectElems = false");
				}
				
				//RENDER OVERLAYWINDOWEDEMEMENTS
				if (shouldOverlayWindowedElements())
				{
					userScript = userScript.Replace("aspnm_overlayWindowed = false", "aspnm_overlayWindowed = true");
				}
				
				userScript += "</script>";
				output.Write(userScript);
				Page.RegisterClientScriptBlock("aspnm_core_script", userScript);
			} 
			
			if (IsMovable && !Page.IsClientScriptBlockRegistered("aspnm_menu_move"))     //render MOVABLE MENU script
			{
				//RENDER MOVE SCRIPT
				userScript = "<script language=javascript>";
				userScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.NN6move.js");

				if (FloatingAlignment != ASPnetMenuAlignment.None)
				{
					userScript = userScript.Replace("_is_floating_menu_", "true");
				}
				else
				{
					userScript = userScript.Replace("_is_floating_menu_", "false");
				}

				userScript += "</script>";

				output.Write(userScript);

				Page.RegisterClientScriptBlock("aspnm_menu_move", userScript);

			}

			if (IsContextMenu && !Page.IsClientScriptBlockRegistered("aspnm_menu_context"))     //render CONTEXT MENU script
			{
				//RENDER CONTEXT SCRIPT
				userScript = "<script language=javascript>";
				userScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.NN6context.js");
				if (ContextControlID == null) 
				{
					userScript = userScript.Replace("_context_menu_", ClientID);
				}
				userScript += "</script>";
				output.Write(userScript);
				Page.RegisterClientScriptBlock("aspnm_menu_context", userScript);
			}

			if (IsContextMenu && ContextControlID != null)     //render initialize context control for this menu
			{
				//user is rendering a context menu (running a context menu in control mode)
				userScript = "<script language=javascript>";
				userScript += "aspnm_contextMenus[aspnm_contextMenuCount] = '" + ClientID + "'; ";
				userScript += "aspnm_contextControls[aspnm_contextMenuCount] = '" + ContextControlID + "'; ";
				userScript += "aspnm_contextMenuCount++; ";
				userScript += "</script>";

				output.Write(userScript);
			}

			if (FloatingAlignment != ASPnetMenuAlignment.None && !Page.IsClientScriptBlockRegistered("aspnm_menu_float"))     //render FLOATING MENU script
			{
				string userScriptAlignment = getAlignmentString(FloatingAlignment);
				userScript = "<script language=javascript>";
				userScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.NN6float.js");
				userScript = userScript.Replace("_floating_offsetX", FloatingOffsetX.ToString());
				userScript = userScript.Replace("_floating_offsetY", FloatingOffsetY.ToString());
				userScript = userScript.Replace("_floating_alignment", "'" + userScriptAlignment + "'");
				userScript = userScript.Replace("_floating_menu_", "'" + this.ClientID + "'");

				userScript = userScript.Replace("_main_group_", "'" + TopGroupNode.Attributes["ClientSideID"].Value + "'");

				userScript += "</script>";
				output.Write(userScript);

				Page.RegisterClientScriptBlock("aspnm_menu_float", userScript);
			}

			if (Alignment != ASPnetMenuAlignment.None)   //render page alignment script
			{
				string userScriptAlignment = getAlignmentString(Alignment);
				userScript = "<script language=javascript>";

				userScript += "aspnm_positionMenu(document.getElementById('" + this.ClientID + "'), '" + userScriptAlignment + "', " + OffsetX.ToString() + ", " + OffsetY.ToString() + ");";

				userScript += "document.getElementById('" + this.ClientID + "').style.visibility='visible';";
				userScript += "</script>";

				output.Write(userScript);
			}			
		}

		protected void RenderClientScriptNN4(HtmlTextWriter output)
		{
		}

		protected void RenderClientScriptOpera6(HtmlTextWriter output)
		{
		}


		#endregion
		#region Client Script Rendering Utility Methods
		private string getResourceContent(string resourceID)
		{
			// The resource name must match an embedded resource exactly. Otherwise
			// GetManifestResourceStream returns null and the StreamReader constructor throws
			// ArgumentNullException.
			Stream readerStream = Assembly.GetAssembly(GetType()).GetManifestResourceStream(resourceID);
			StreamReader sReader = new StreamReader(readerStream);
			string readerStr = sReader.ReadToEnd();
			sReader.Close();
			return readerStr;

		}

		private string getCoreScript(string CoreScriptID)
		{
			// "IE4" and "NN6" prefer a script file under ClientScriptLocation when it exists on
			// disk, and otherwise inline the embedded copy. Any other ID returns an empty string.
			string coreScript = "";
			switch(CoreScriptID) 
			{
				case "IE4": //include core for IE4 core
					if (ClientScriptLocation != null && File.Exists(this.Context.Server.MapPath(this.ClientScriptLocation + "IE4core.js")))
					{
						coreScript = @"<script language=""javascript"" src=""" + ClientScriptLocation + @"IE4core.js"" type=""text/javascript""></script>";
					}
					else
					{
						coreScript = "<script language=javascript>";
						coreScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.IE4core.js");
						coreScript += "</script>";
					}
					break;
				case "NN6": //include core for NN6 core
					if (ClientScriptLocation != null && File.Exists(this.Context.Server.MapPath(this.ClientScriptLocation + "NN6core.js")))
					{
						coreScript = @"<script language=javascript src=""" + ClientScriptLocation + @"NN6core.js"" type=""text/javascript""></script>";
					}
					else
					{
						coreScript = "<script language=javascript>";
						coreScript += getResourceContent("ALSARO.WebControls.Navigation.client_scripts.NN6core.js");
						coreScript += "</script>";
					}
					break;
			}
			return coreScript;
		}
		#endregion

		#region Miscellaneous rendering methods
		protected void RenderDefaultStyleDefinitions(HtmlTextWriter output)
		{
			// Reads the embedded style sheet on each call and writes it inside a style element.
			string defaultStyles = "<style>";
			defaultStyles += getResourceContent("ALSARO.WebControls.Navigation.defaultStyle.css");
			defaultStyles += "</style>";
			output.Write(defaultStyles);
		}
		#endregion

		#region Browser Detection Methods
		internal void AddToImageList(string ImageName)
		{
			// Uses ArrayList.Contains, so identical URL strings are stored once, and the preload
			// table writes them in insertion order.
			if (!ImageList.Contains(ImageName))
			{
				ImageList.Add(ImageName);
			}
		}

		internal bool supportEffects()
		{
			// Returns false for NT 4 user agents and Mac platforms. It returns true only for IE 6
			// or later, or IE 5.5 and later 5.x versions; every other browser gets false.
			if (Context.Request.Headers["User-Agent"].IndexOf("NT 4") > 0)
				return false;
			if (Context.Request.Browser.Platform.StartsWith("Mac"))
				return false;
			if (Context.Request.Browser.Browser=="IE" && Context.Request.Browser.MajorVersion >= 6)
				return true;
			if (Context.Request.Browser.Browser=="IE" && Context.Request.Browser.MajorVersion == 5 && Context.Request.Browser.MinorVersion >= 5)
				return true;

			return false;
		}

		internal bool supportShadows()
		{
			// True only for IE 5 or later on a non-Mac platform.
			return (Context.Request.Browser.Browser=="IE" && Context.Request.Browser.MajorVersion >= 5 && !IsBrowserMacIE());
		}

		internal bool shouldOverlayWindowedElements()
		{
			// Overlay needs IE 6 or later on a non-Mac platform, and only then does the
			// OverlayWindowedElements setting decide.
			if (Context.Request.Browser.Browser != "IE")
			{
				return false;
			}

			if(IsBrowserMacIE())
			{
				return false;
			}

			if (Context.Request.Browser.Browser=="IE" && Context.Request.Browser.MajorVersion < 6)
			{
				return false;
			}

			return OverlayWindowedElements;

		}

		internal bool shouldHideSelectElements()
		{
			// Non-IE browsers use HideSelectElements directly, and Mac IE never hides. On other
			// IE, overlay wins: with both settings true on IE 6, hiding is off and overlay is on.
			if (Context.Request.Browser.Browser != "IE")
			{
				return HideSelectElements;
			}

			if(IsBrowserMacIE())
			{
				return false;
			} 

			return HideSelectElements && !shouldOverlayWindowedElements();
		}

		internal bool IsDownLevelBrowser()
		{
			// Everything other than IE 4 or later and Netscape 5 or later counts as down-level,
			// including browsers whose name is reported differently.
			if (Context.Request.Browser.Browser == "IE" && Context.Request.Browser.MajorVersion >= 4)
			{
				return false;
			}
			if (Context.Request.Browser.Browser == "Netscape" && Context.Request.Browser.MajorVersion >= 5)
			{
				return false;
			}
			return true;
		}

		internal bool IsBrowserMacIE()
		{
			// The platform check ignores case, so any platform string beginning with "Mac" counts.
			return Context.Request.Browser.Browser == "IE" && Context.Request.Browser.Platform.ToUpper().StartsWith("MAC");	
		}
		#endregion

		protected void RenderDownLevelOutput(HtmlTextWriter output)
		{
			// Maps DownLevelIncludeFile to a physical path and writes the whole file unchanged.
			// The file must exist, or opening it throws.
			FileStream fin = new FileStream(Context.Server.MapPath(DownLevelIncludeFile), FileMode.Open, FileAccess.Read);
			StreamReader din = new StreamReader(fin);
			output.Write(din.ReadToEnd());
			fin.Close();
		}

		private string getAlignmentString(ASPnetMenuAlignment Alignment)
		{
			// None, and any value not listed, gives an empty string.
			string userScriptAlignment = "";
			switch (Alignment)
			{
				case ASPnetMenuAlignment.TopLeft:
					userScriptAlignment = "topleft";
					break;
				case ASPnetMenuAlignment.TopRight:
					userScriptAlignment = "topright";
					break;
				case ASPnetMenuAlignment.TopMiddle:
					userScriptAlignment = "topmiddle";
					break;
				case ASPnetMenuAlignment.BottomLeft:
					userScriptAlignment = "bottomleft";
					break;
				case ASPnetMenuAlignment.BottomMiddle:
					userScriptAlignment = "bottommiddle";
					break;
				case ASPnetMenuAlignment.BottomRight:
					userScriptAlignment = "bottomright";
					break;
			}
			return userScriptAlignment;
		}
		#region MenuItem Look Methods
		private MenuItem GetMenuItemByID(string ItemID)
		{
			// Searches the entire tree from TopGroupNode. No match yields null, because
			// MenuItemFromElement accepts null.
			return MenuItemFromElement(FindMenuItemElement(TopGroupNode, ItemID));
		}
	
		private MenuItem MenuItemFromElement(XmlElement itemElement)
		{
			// Only MenuItem elements become MenuItem objects. The parent group is wrapped in a new
			// MenuGroup each time.
			if (itemElement == null || itemElement.NodeType != XmlNodeType.Element || itemElement.Name != "MenuItem")
			{
				return null;
			}
			MenuGroup parentGroup = new MenuGroup((XmlElement) itemElement.ParentNode, this);
			return new MenuItem(itemElement, parentGroup, this);
		}

		private XmlElement FindMenuItemElement(XmlNode curGroupNode, string ItemID)
		{
			
			if (curGroupNode == null)
			{
				return null;
			}
			XmlElement item = null;
			for (int i=0; i<curGroupNode.ChildNodes.Count; i++)
			{
				if (curGroupNode.ChildNodes[i].NodeType == XmlNodeType.Element && curGroupNode.ChildNodes[i].Attributes["ID"] != null && curGroupNode.ChildNodes[i].Attributes["ID"].Value == ItemID)
				{
					item = (XmlElement) curGroupNode.ChildNodes[i];
				}
			}
			for (int i=0; i<curGroupNode.ChildNodes.Count; i++)
			{
				if (curGroupNode.ChildNodes[i].HasChildNodes && item == null)
				{
					item = FindMenuItemElement(curGroupNode.ChildNodes[i].ChildNodes[0], ItemID);
				}
			}
			return item;
		}

		private XmlNode FindMenuItemNode(XmlNode curGroupNode, XmlNodeConditionDelegate MenuItemCondition)
		{
			// Returns the first element child at this level that passes the test, and only then
			// searches nested groups depth first in document order.
			if (curGroupNode == null)
				return null;

			for (int i=0; i<curGroupNode.ChildNodes.Count; i++)
			{
				if (curGroupNode.ChildNodes[i].NodeType == XmlNodeType.Element && MenuItemCondition(curGroupNode.ChildNodes[i]))
				{
					return curGroupNode.ChildNodes[i];
				}
			}
			for (int i=0; i<curGroupNode.ChildNodes.Count; i++)
			{
				if (curGroupNode.ChildNodes[i].HasChildNodes)
				{
					XmlNode selectedNode = FindMenuItemNode(curGroupNode.ChildNodes[i].ChildNodes[0], MenuItemCondition);
					if (selectedNode != null)
					{
						return selectedNode;
					}
				}
			}
			return null;
		}

		private MenuItem FindSelectedMenuItem()
		{
			return MenuItemFromElement((XmlElement) FindSelectedMenuItemNode());
		}

		private XmlNode FindSelectedMenuItemNode()
		{
			return FindMenuItemNode(TopGroupNode, new XmlNodeConditionDelegate(IsSelectedMenuItem));
		}

		internal bool IsSelectedMenuItem(XmlNode menuItemNode)
		{
			// The value must parse as a boolean; markers written by the control are "True", and
			// any other text makes bool.Parse throw.
			return menuItemNode.Attributes["IsSelected"] != null && bool.Parse(menuItemNode.Attributes["IsSelected"].Value);
		}

		private MenuItem FindForceHighlightedMenuItem()
		{
			return MenuItemFromElement((XmlElement) FindForceHighlightedMenuItemNode());
		}

		private XmlNode FindForceHighlightedMenuItemNode()
		{
			return FindMenuItemNode(TopGroupNode, new XmlNodeConditionDelegate(IsForceHighlightedMenuItem));
		}

		internal bool IsForceHighlightedMenuItem(XmlNode menuItemNode)
		{
			return menuItemNode.Attributes["IsForceHighlighted"] != null && bool.Parse(menuItemNode.Attributes["IsForceHighlighted"].Value);
		}

		internal bool IsCurrentURL(string url)
		{
			return IsCurrentURL(url, false, true);
		}

		private bool IsCurrentURL(string url, bool requirePath, bool matchQuery)
		{
			// The item URL is resolved against the request URL first. For a request to
			// /app/page.aspx?a=1, "page.aspx?a=1" matches on both path and query. "?a=1" counts as
			// a path match only when requirePath is false. With matchQuery false, "page.aspx"
			// matches but "page.aspx?b=2" does not.
			if (url == null)
			{
				return false;
			}
            Uri contextURI = Context.Request.Url;
			Uri urlURI = new Uri(contextURI, url);
			bool queryOK = contextURI.Query.Equals(urlURI.Query);
			bool pathOK = contextURI.AbsolutePath.ToLower().Equals(urlURI.AbsolutePath.ToLower());
			if (url.StartsWith("?"))
			{// from RFC 2396: "When embedded in a relative URI, the '/', ';', and '?' characters are used to delimit the parameters and are otherwise unreserved."
				if (requirePath)
				{// only allow a URI with the same path and matching query ("http://example.org/path/?query")
					return false;
				}
				pathOK = true; // include the URI with just a matching query ("?query")
			}
			if (matchQuery) 
			{
				return (pathOK && queryOK); // both query and path should match
			} 
			else 
			{
				return (pathOK && !urlURI.Query.StartsWith("?")); //path must match, query is unconstrained
			}
		}

		private MenuItem FindCurrentMenuItem() 
		{
			// Three passes. The first needs the same path and query and rejects URLs that are only
			// a query. The second also accepts "?query" URLs. If neither finds an item and nothing
			// is force-highlighted yet, a path-only match on a URL with no query becomes
			// ForceHighlightedItem rather than the selection.
			XmlNode curMenuItemNode = FindCurrentMenuItemNode(StartGroupNode, true, true);
			if (curMenuItemNode != null) 
			{ 
				return MenuItemFromElement((XmlElement) curMenuItemNode);
			}
			curMenuItemNode = FindCurrentMenuItemNode(StartGroupNode, false, true);
			if (curMenuItemNode != null) 
			{ 
				return MenuItemFromElement((XmlElement) curMenuItemNode);
			}
			if (ForceHighlightedItem == null) 
			{
				curMenuItemNode = FindCurrentMenuItemNode(StartGroupNode, true, false);
				if (curMenuItemNode != null) 
				{ 
					ForceHighlightedItem = MenuItemFromElement((XmlElement) curMenuItemNode);
				}
			}
			// No match found
			return null;
		}

		/// <summary>
		/// Search order matches FindMenuItemNode: same-level items first, then nested groups depth
		/// first. Items without a URL never match, because IsCurrentURL returns false for null.
		/// </summary>
		private XmlNode FindCurrentMenuItemNode(XmlNode curGroupNode, bool requirePath, bool matchQuery)
		{
			if (curGroupNode == null)
			{
				return null;
			}
			for (int i=0; i < curGroupNode.ChildNodes.Count; i++)
			{
				if (curGroupNode.ChildNodes[i].NodeType == XmlNodeType.Element && IsCurrentURL(MenuItemRedirectURL(curGroupNode.ChildNodes[i]), requirePath, matchQuery)) 
				{
					return curGroupNode.ChildNodes[i];
				}
			}
			for (int i = 0; i < curGroupNode.ChildNodes.Count; i++)
			{
				if (curGroupNode.ChildNodes[i].HasChildNodes)
				{
					XmlNode selectedNode = FindCurrentMenuItemNode(curGroupNode.ChildNodes[i].ChildNodes[0], requirePath, matchQuery);
					if (selectedNode != null)
					{
						return selectedNode;
					}
				}
			}
			return null;
		}

		private string MenuItemRedirectURL(XmlNode curItem)
		{
			// Items without a URL give null. URLAbsolute="true" returns the URL untouched.
			// Otherwise BaseURL is prefixed, and a null BaseURL adds nothing: "/site/" plus
			// "about.aspx" gives "/site/about.aspx".
			string curURL = (curItem.Attributes["URL"] != null) ? curItem.Attributes["URL"].Value : null;
			if (curURL == null)
				return null;
			bool isAbsolute = curItem.Attributes["URLAbsolute"] != null ? bool.Parse(curItem.Attributes["URLAbsolute"].Value) : false;
			if (isAbsolute) 
			{
				return curURL;
			}
			return BaseURL + curURL;
		}

		private bool IsItemServerClickable(MenuItem item)
		{
            // An item counts as server-clickable when it is not disabled and has either a URL or
            // an ID; null is rejected, which lets the navigation loops skip non-element nodes.
            return item != null && !item.IsDisabled && (item.URL != null || item.ID != null);
		}

		#endregion

		private bool warn() 
		{
			// A new Random on every call gives a number from 0 to 29, so about one render in
			// thirty shows the demo notice instead of the menu.
			Random r = new Random();
			int i = r.Next(30);
			if (i == 15)
			{
				return true;
			}
			return false;
		}

		protected virtual void OnMenuItemSelected(MenuItemSelectedEventArgs e)
		{
			// Raised only after SelectedItem has been updated in RaisePostBackEvent, so handlers
			// see the new selection.
			if (MenuItemSelected != null)
				MenuItemSelected(this, e);
		}
	}
}
