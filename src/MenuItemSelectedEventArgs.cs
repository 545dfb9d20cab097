/*
 * Event data holding a menu item's ID and its MenuItem wrapper.
 */
using System;

namespace ALSARO.WebControls.Navigation
{
	public class MenuItemSelectedEventArgs
	: EventArgs
	{
		public	string		ItemID;
		public	MenuItem	Item;
	}
}
