// Movable menus: while a grip item is held, the menu follows the pointer.
var aspnm_dragMenu = null;
var aspnm_dragX = 0;
var aspnm_dragY = 0;
var aspnm_dragFloating = _is_floating_menu_;

function aspnm_startDragging(menuId)
{
	var view = aspnm_view();
	aspnm_dragMenu = document.all[menuId];
	aspnm_dragX = window.event.clientX + view.x - aspnm_dragMenu.offsetLeft;
	aspnm_dragY = window.event.clientY + view.y - aspnm_dragMenu.offsetTop;
	aspnm_hideAllGroups();
	document.onmousemove = aspnm_drag;
	document.onmouseup = aspnm_stopDragging;
}

// A floating menu keeps floating from where it is dropped.
function aspnm_drag()
{
	var view = aspnm_view();
	aspnm_dragMenu.style.left = (window.event.clientX + view.x - aspnm_dragX) + 'px';
	aspnm_dragMenu.style.top = (window.event.clientY + view.y - aspnm_dragY) + 'px';
	if (aspnm_dragFloating)
	{
		aspnm_floatAlignment = 'topleft';
		aspnm_floatX = window.event.clientX - aspnm_dragX;
		aspnm_floatY = window.event.clientY - aspnm_dragY;
	}
	return false;
}

function aspnm_stopDragging()
{
	aspnm_dragMenu = null;
	document.onmousemove = null;
	document.onmouseup = null;
}
