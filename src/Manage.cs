/*
 * Wraps the menu's XML tree in two collection views. MenuGroups walks the tree once from the
 * menu's top group node and caches each MenuGroup element in document order, along with a map from
 * its ID attribute to its list position. UpdateGroups must run again after the XML changes, or the
 * cache goes stale. MenuItems keeps no cache: each indexer, count, add or remove reads or edits
 * the group element's child nodes directly, and builds a fresh MenuItem wrapper over the node.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Xml;

namespace ALSARO.WebControls.Navigation
{
	#region Menu Items Collections
	public class MenuGroups
	: ICollection
	{
		private ASPnetMenu _menu;
		/// <summary>
		/// _groupIDs maps an ID to an index in this list, so the two are always cleared and
		/// refilled together.
		/// </summary>
		private ArrayList _groups;
		private Hashtable _groupIDs;

		public MenuGroups(ASPnetMenu Menu)
		{
			_menu = Menu;
			_groups = new ArrayList();
			_groupIDs = new Hashtable();
			UpdateGroups();
		}

		[CLSCompliant(false)]
		public MenuGroup this[string key]
		{	get 
			{
				// An unknown ID, or a group without an ID attribute, gives null rather than an
				// exception.
				if (_groupIDs.ContainsKey(key))
					return (MenuGroup)_groups[(int)_groupIDs[key]];
				else
					return null;
			}
		}

		public MenuGroup this[int index]
		{	get 
			{
				if (0 <= index && index < _groups.Count)
					return (MenuGroup)_groups[index];
				else 
					return null;
			}
		}

		internal void UpdateGroups()
		{
			// Clearing first keeps a rebuild from appending duplicates. Two groups sharing an ID
			// in the XML still make Hashtable.Add in AddGroup throw.
			_groups.Clear();
			_groupIDs.Clear();
			AddMenuGroups (_menu.TopGroupNode);	
		}

		/// <summary>
		/// Depth-first pre-order walk, so a parent group always gets a lower index than the groups
		/// nested in it. Only children that themselves have child nodes are visited, so an empty
		/// MenuGroup element below the top node is never recorded.
		/// </summary>
		private void AddMenuGroups(XmlNode curGroupNode)
		{
			if(curGroupNode == null)
				return;

			if(curGroupNode.Name == "MenuGroup")
			{
				AddGroup(curGroupNode);
			}
				
			foreach(XmlNode childNode in curGroupNode.ChildNodes)
			{
				if(childNode.HasChildNodes)
				{
					AddMenuGroups(childNode);
				}
			}
		}

		private void AddGroup(XmlNode groupNode)
		{
			_groups.Add(new MenuGroup((XmlElement)groupNode, _menu));
			// The group was just appended, so its index is Count - 1. For example, with two groups
			// stored, the third group's ID maps to 2.
			string id = groupNode.Attributes["ID"] == null ? null : groupNode.Attributes["ID"].Value;
			if(id != null)
				_groupIDs.Add(id, _groups.Count - 1);
		}		

		#region ICollection Members

		public int Count
		{
			get
			{
				return _groups.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return _groups.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
                return _groups.SyncRoot;
			}
		}

		public void CopyTo(Array array, int index)
		{
			_groups.CopyTo(array, index);
        }

		#endregion


		#region IEnumerable Members

		public GroupEnumerator GetEnumerator()
		{
			return new GroupEnumerator(_groups);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	
		/// <summary>
		/// Holds the same ArrayList as the collection, so an UpdateGroups call during enumeration
		/// changes what it yields.
		/// </summary>
		public class GroupEnumerator
        : IEnumerator
		{
			private int index;
			ArrayList _groups;

			public GroupEnumerator(ArrayList groups)
			{
				this._groups = groups;
				this.index = -1;
			}

			#region IEnumerator Members

			public void Reset()
			{
				index = -1;
			}

			public bool MoveNext()
			{
				index++;
				if (index >= _groups.Count)
					return false;

				return true;
			}

			public MenuGroup Current
			{
				get
				{
					return (MenuGroup)_groups[index];
				}
			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					return this.Current;
				}
			}

			#endregion
		}   
		#endregion
    }
     
	public class MenuItems
	: ICollection
	{
		private MenuGroup _parentGroup;
		private ASPnetMenu _menu;

		/// <summary>
		/// Builds a new MenuGroup over the given element, so every change made here goes straight
		/// into that element's document.
		/// </summary>
		public MenuItems(XmlElement GroupNode, ASPnetMenu Menu)
		{
			_menu = Menu;
			_parentGroup = new MenuGroup(GroupNode, Menu);
		}

		public MenuItem this[string key]
		{	get 
			{
				XmlElement childNode = FindChildByID(key);
				if(childNode != null)
					return MenuItemFromChildNode(childNode);
				else
					return null;
			}
		}

		public MenuItem this[int index]
		{	get 
			{
				// Indexes count every child node, including comments and whitespace text, not only
				// MenuItem elements.
				if (0 <= index && index < _parentGroup.GroupNode.ChildNodes.Count)
					return MenuItemFromChildNode(_parentGroup.GroupNode.ChildNodes[index]);
				else 
					return null;
			}
		}
        
		public MenuItem Add()
		{
			XmlElement newItemNode = _parentGroup.GroupNode.OwnerDocument.CreateElement("MenuItem");
			_parentGroup.GroupNode.AppendChild(newItemNode);
			return MenuItemFromChildNode(newItemNode);
		}

		public MenuItem AddAt(int index)
		{
			// Valid positions run from 0 to the child count inclusive. With 3 children, 3 appends
			// through Add and 4 returns null.
			if(index < 0 || _parentGroup.GroupNode.ChildNodes.Count < index )
				return null;

			if(_parentGroup.GroupNode.ChildNodes.Count == index)
				return Add();

			XmlElement newItemNode = _parentGroup.GroupNode.OwnerDocument.CreateElement("MenuItem");
			// The node at that position may be an item, a comment or text.
			XmlNode nodeAtIndex = _parentGroup.GroupNode.ChildNodes[index];
			_parentGroup.GroupNode.InsertBefore(newItemNode, nodeAtIndex);
			return MenuItemFromChildNode(newItemNode);
		}

		public void Clear()
		{
			// Count is read once because each Remove(0) shrinks the list. With 4 children, a loop
			// on the live Count would remove only 2.
			int count = Count;
			for(int i = 0; i < count; i++)
                Remove(0);
		}

		public void Remove(string key)
		{
			XmlElement	elem = FindChildByID(key);
			if(elem != null)
				_parentGroup.GroupNode.RemoveChild(elem);
		}

		public void Remove(int index)
		{
			if (0 <= index && index < _parentGroup.GroupNode.ChildNodes.Count)
				_parentGroup.GroupNode.RemoveChild(_parentGroup.GroupNode.ChildNodes[index]);
		}

		private MenuItem MenuItemFromChildNode(XmlNode childNode)
		{
			return new MenuItem((XmlElement)childNode, _parentGroup, _menu);
		}

		/// <summary>
		/// Scans direct children only. Non-element nodes are ruled out before Attributes is read,
		/// since comments and text have no attribute collection.
		/// </summary>
		private XmlElement FindChildByID(string ItemID) 
        {
			foreach(XmlNode childNode in _parentGroup.GroupNode.ChildNodes)
			{
				if(childNode.NodeType == XmlNodeType.Element && childNode.Attributes["ID"] != null && childNode.Attributes["ID"].Value == ItemID)
					return (XmlElement)childNode;
			}
			return null;
		}

		#region ICollection Members

		public int Count
		{
			get
			{
				return _parentGroup.GroupNode.ChildNodes.Count;
			}
		}
		
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
		
		public object SyncRoot
		{
			get
			{
				return _parentGroup.GroupNode;
			}
		}
		
		public void CopyTo(Array array, int index)
		{
			for(int i = 0; i < _parentGroup.GroupNode.ChildNodes.Count; i++)
				array.SetValue(MenuItemFromChildNode(_parentGroup.GroupNode.ChildNodes[i]), i + index);
        }
		
		#endregion


		#region IEnumerable Members

		public ItemEnumerator GetEnumerator()
		{
			return new ItemEnumerator(_parentGroup, _menu);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	
		public class ItemEnumerator
        : IEnumerator
		{
			private int index; 
			private ASPnetMenu _menu;
			private MenuGroup _parentGroup;
			/// <summary>
			/// ChildNodes is a live list, so nodes added or removed during enumeration shift the
			/// positions being walked.
			/// </summary>
			private XmlNodeList _items;

			public ItemEnumerator(MenuGroup parentGroup, ASPnetMenu menu)
			{
				this._menu = menu;
				this._parentGroup = parentGroup;
				this._items = parentGroup.GroupNode.ChildNodes;
				this.index = -1;
			}

			#region IEnumerator Members

			public void Reset()
			{
				index = -1;
			}

			public bool MoveNext()
			{
				// Comments and text between the items are passed over.
				do
					index++;
				while (index < _items.Count && _items[index].NodeType != XmlNodeType.Element);
				if (index >= _items.Count)
					return false;
				
				return true;
			}

			public MenuItem Current
			{
				get
				{
					// Each read builds a new wrapper, so two reads give different objects over the
					// same element.
					return new MenuItem((XmlElement)_items[index], _parentGroup, _menu);
				}
			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					return this.Current;
				}
			}

			#endregion
		}
		#endregion
	}
    #endregion
}
