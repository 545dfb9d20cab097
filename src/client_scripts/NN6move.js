// Movable menus: while a grip item is held, the menu follows the pointer.
var aspnm_dragMenu = null;
var aspnm_dragX = 0;
var aspnm_dragY = 0;
var aspnm_dragFloating = _is_floating_menu_;

function aspnm_startDragging(menuId, event)
{
	aspnm_dragMenu = document.getElementById(menuId);
	aspnm_dragX = event.pageX - aspnm_dragMenu.offsetLeft;
	aspnm_dragY = event.pageY - aspnm_dragMenu.offsetTop;
	aspnm_hideAllGroups();
	document.onmousemove = aspnm_drag;
	document.onmouseup = aspnm_stopDragging;
	event.preventDefault();
}

// A floating menu keeps floating from where it is dropped.
function aspnm_drag(event)
{
	aspnm_dragMenu.style.left = (event.pageX - aspnm_dragX) + 'px';
	aspnm_dragMenu.style.top = (event.pageY - aspnm_dragY) + 'px';
	if (aspnm_dragFloating)
	{
		aspnm_floatAlignment = 'topleft';
		aspnm_floatX = event.clientX - aspnm_dragX;
		aspnm_floatY = event.clientY - aspnm_dragY;
	}
	return false;
}

function aspnm_stopDragging(event)
{
	aspnm_dragMenu = null;
	document.onmousemove = null;
	document.onmouseup = null;
}
