// Context menus: a right-click shows the menu at the pointer instead of the browser's own menu;
// a click elsewhere hides it. Menus with a ContextControlID are listed in the arrays below.
var aspnm_contextMenus = new Array();
var aspnm_contextControls = new Array();
var aspnm_contextMenuCount = 0;
// The menu for right-clicks anywhere on the page, when it has no ContextControlID.
var aspnm_pageContextMenu = '_context_menu_';

document.oncontextmenu = function (event)
{
	var menu = document.getElementById(aspnm_pageContextMenu);
	for (var i = 0; i < aspnm_contextMenuCount; i++)
	{
		if (aspnm_within(event.target, aspnm_contextControls[i]))
			menu = document.getElementById(aspnm_contextMenus[i]);
	}
	if (menu == null)
		return true;
	aspnm_hideContextMenus(null);
	menu.style.left = event.pageX + 'px';
	menu.style.top = event.pageY + 'px';
	menu.style.visibility = 'visible';
	return false;
};

document.onclick = function (event)
{
	aspnm_hideContextMenus(event.target);
};

function aspnm_hideContextMenus(target)
{
	var menus = aspnm_contextMenus.concat(aspnm_pageContextMenu);
	for (var i = 0; i < menus.length; i++)
	{
		var menu = document.getElementById(menus[i]);
		if (menu != null && menu.style.visibility == 'visible' && !aspnm_within(target, menus[i]))
		{
			menu.style.visibility = 'hidden';
			aspnm_hideAllGroups();
		}
	}
}

function aspnm_within(element, id)
{
	for (; element != null; element = element.parentNode)
	{
		if (element.id == id)
			return true;
	}
	return false;
}
