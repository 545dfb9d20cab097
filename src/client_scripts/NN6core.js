// Core script of the menu for Netscape 6 and later: opens and closes subgroups as the pointer
// moves over the menu. Elements are found through getElementById.

// Subgroups open now, in order: each one was opened from an item of the group before it.
var aspnm_openGroups = new Array();
var aspnm_expandTimer = null;
var aspnm_collapseTimer = null;

function aspnm_itemMsOver(item, subGroup, direction, offsetX, offsetY, delay)
{
	clearTimeout(aspnm_collapseTimer);
	clearTimeout(aspnm_expandTimer);
	aspnm_expandTimer = setTimeout(function () { aspnm_showGroup(item, subGroup, direction, offsetX, offsetY); }, delay);
}

function aspnm_itemMsOut(item, group, subGroup, delay, event)
{
	clearTimeout(aspnm_expandTimer);
	aspnm_groupMsOut(subGroup, item, group, delay, event);
}

function aspnm_groupMsOver(group)
{
	clearTimeout(aspnm_collapseTimer);
}

// Every mouseover on the menu cancels the timer again, so the groups close only once the pointer
// has left all of them.
function aspnm_groupMsOut(group, parentItem, parentGroup, delay, event)
{
	clearTimeout(aspnm_collapseTimer);
	aspnm_collapseTimer = setTimeout('aspnm_hideAllGroups()', delay);
}

function aspnm_hideAllGroups()
{
	clearTimeout(aspnm_expandTimer);
	clearTimeout(aspnm_collapseTimer);
	while (aspnm_openGroups.length > 0)
		aspnm_closeGroup();
	aspnm_updateSelects();
}

function aspnm_closeGroup()
{
	document.getElementById(aspnm_openGroups.pop()).style.visibility = 'hidden';
}

// The level of the open group that holds the element, 0 for the start group.
function aspnm_groupLevel(element)
{
	for (; element != null; element = element.parentNode)
	{
		for (var i = 0; i < aspnm_openGroups.length; i++)
		{
			if (element.id == aspnm_openGroups[i])
				return i + 1;
		}
	}
	return 0;
}

// Opens the subgroup beside its item; the groups opened from other items of the item's own
// group close, the groups above it stay.
function aspnm_showGroup(item, subGroup, direction, offsetX, offsetY)
{
	var cell = document.getElementById(item);
	var group = document.getElementById(subGroup);
	var level = aspnm_groupLevel(cell);
	var open = aspnm_openGroups[level] == subGroup;
	while (aspnm_openGroups.length > level + (open ? 1 : 0))
		aspnm_closeGroup();
	if (!open)
	{
		var pos = aspnm_pagePos(cell);
		var base = aspnm_pagePos(group.offsetParent);
		var x = pos.x - base.x, y = pos.y - base.y;
		if (direction.indexOf('right') == 0)
			x += cell.offsetWidth;
		else if (direction.indexOf('left') == 0)
			x -= group.offsetWidth;
		else if (direction.indexOf('right') > 0)
			x += cell.offsetWidth - group.offsetWidth;
		if (direction.indexOf('below') == 0)
			y += cell.offsetHeight;
		else if (direction.indexOf('above') == 0)
			y -= group.offsetHeight;
		else if (direction.indexOf('up') > 0)
			y += cell.offsetHeight - group.offsetHeight;
		group.style.left = (x + offsetX) + 'px';
		group.style.top = (y + offsetY) + 'px';
		group.style.visibility = 'visible';
		aspnm_openGroups[level] = subGroup;
	}
	aspnm_updateSelects();
}

// Hides the select elements that an open group covers, and shows the others again.
function aspnm_updateSelects()
{
	if (!aspnm_hideSelectElems)
		return;
	var selects = document.getElementsByTagName('select');
	for (var i = 0; i < selects.length; i++)
	{
		var covered = false;
		for (var j = 0; j < aspnm_openGroups.length; j++)
		{
			if (aspnm_overlaps(selects[i], document.getElementById(aspnm_openGroups[j])))
				covered = true;
		}
		selects[i].style.visibility = covered ? 'hidden' : '';
	}
}

function aspnm_overlaps(a, b)
{
	var pa = aspnm_pagePos(a), pb = aspnm_pagePos(b);
	return pa.x < pb.x + b.offsetWidth && pb.x < pa.x + a.offsetWidth &&
		pa.y < pb.y + b.offsetHeight && pb.y < pa.y + a.offsetHeight;
}

function aspnm_pagePos(element)
{
	var pos = { x: 0, y: 0 };
	for (; element != null; element = element.offsetParent)
	{
		pos.x += element.offsetLeft;
		pos.y += element.offsetTop;
	}
	return pos;
}

// The scroll position and size of the window.
function aspnm_view()
{
	var e = document.compatMode == 'CSS1Compat' ? document.documentElement : document.body;
	return { x: e.scrollLeft, y: e.scrollTop, width: e.clientWidth, height: e.clientHeight };
}

// Puts the menu at the corner or middle of the window named by alignment ('topleft' ...
// 'bottomright'), the offsets away from that edge.
function aspnm_positionMenu(element, alignment, offsetX, offsetY)
{
	var view = aspnm_view();
	var x = offsetX, y = offsetY;
	if (alignment.indexOf('middle') > 0)
		x = (view.width - element.offsetWidth) / 2 + offsetX;
	else if (alignment.indexOf('right') > 0)
		x = view.width - element.offsetWidth - offsetX;
	if (alignment.indexOf('bottom') == 0)
		y = view.height - element.offsetHeight - offsetY;
	element.style.left = (view.x + x) + 'px';
	element.style.top = (view.y + y) + 'px';
}
