// Core script of the menu for IE 4 and later: opens and closes subgroups as the pointer moves
// over the menu. Elements are found through document.all.

// Subgroups open now, in order: each one was opened from an item of the group before it.
var aspnm_openGroups = new Array();
var aspnm_expandTimer = null;
var aspnm_collapseTimer = null;

function aspnm_itemMsOver(item, subGroup, direction, offsetX, offsetY, delay, effect)
{
	clearTimeout(aspnm_collapseTimer);
	clearTimeout(aspnm_expandTimer);
	aspnm_expandTimer = setTimeout(function () { aspnm_showGroup(item, subGroup, direction, offsetX, offsetY, effect); }, delay);
}

function aspnm_itemMsOut(item, group, subGroup, delay, effect)
{
	clearTimeout(aspnm_expandTimer);
	aspnm_groupMsOut(subGroup, item, group, delay, effect);
}

function aspnm_groupMsOver(group)
{
	clearTimeout(aspnm_collapseTimer);
}

// Every mouseover on the menu cancels the timer again, so the groups close only once the pointer
// has left all of them.
function aspnm_groupMsOut(group, parentItem, parentGroup, delay, effect)
{
	clearTimeout(aspnm_collapseTimer);
	aspnm_collapseTimer = setTimeout('aspnm_hideAllGroups()', delay);
}

function aspnm_hideAllGroups()
{
	clearTimeout(aspnm_expandTimer);
	clearTimeout(aspnm_collapseTimer);
	aspnm_closeGroups(0);
}

// Closes the open groups from the given level on.
function aspnm_closeGroups(level)
{
	while (aspnm_openGroups.length > level)
	{
		var group = document.all[aspnm_openGroups.pop()];
		group.style.visibility = 'hidden';
		aspnm_layer(group, '_shadow', false);
		aspnm_layer(group, '_overlay', false);
	}
	aspnm_updateSelects();
}

// The level of the open group that holds the element, 0 for the start group.
function aspnm_groupLevel(element)
{
	for (; element != null; element = element.parentElement)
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
function aspnm_showGroup(item, subGroup, direction, offsetX, offsetY, effect)
{
	var cell = document.all[item];
	var group = document.all[subGroup];
	var level = aspnm_groupLevel(cell);
	if (aspnm_openGroups[level] == subGroup)
	{
		aspnm_closeGroups(level + 1);
		return;
	}
	aspnm_closeGroups(level);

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

	if (effect != null && group.filters && !aspnm_mac)
	{
		group.style.filter = effect;
		group.filters[0].Apply();
		group.style.visibility = 'visible';
		group.filters[0].Play();
	}
	else
	{
		group.style.visibility = 'visible';
	}
	aspnm_openGroups[level] = subGroup;
	if (aspnm_shadowEnabled)
		aspnm_layer(group, '_shadow', true);
	if (aspnm_overlayWindowed)
		aspnm_layer(group, '_overlay', true);
	aspnm_updateSelects();
}

// A shadow, or a transparent frame that covers windowed elements, just under an open group.
function aspnm_layer(group, kind, show)
{
	var layer = document.all[group.id + kind];
	if (layer == null)
	{
		if (!show)
			return;
		group.insertAdjacentHTML('beforeBegin', kind == '_shadow' ?
			'<div id="' + group.id + kind + '" style="position:absolute;background-color:' + aspnm_shadowColor + '"></div>' :
			'<iframe id="' + group.id + kind + '" src="javascript:false" frameborder=0 scrolling=no style="position:absolute;filter:alpha(opacity=0)"></iframe>');
		layer = document.all[group.id + kind];
	}
	var offset = kind == '_shadow' ? aspnm_shadowOffest : 0;
	layer.style.left = (group.offsetLeft + offset) + 'px';
	layer.style.top = (group.offsetTop + offset) + 'px';
	layer.style.width = group.offsetWidth + 'px';
	layer.style.height = group.offsetHeight + 'px';
	layer.style.zIndex = 998;
	layer.style.visibility = show ? 'visible' : 'hidden';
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
			if (aspnm_overlaps(selects[i], document.all[aspnm_openGroups[j]]))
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

// Sets the class of an icon item and the sources of its icons; empty values and null icon ids
// are left alone.
function aspnm_updateCell(cell, className, leftIcon, leftSrc, rightIcon, rightSrc, state)
{
	if (className != '')
		document.all[cell].className = className;
	if (leftIcon != null && leftSrc != '')
		document.all[leftIcon].src = leftSrc;
	if (rightIcon != null && rightSrc != '')
		document.all[rightIcon].src = rightSrc;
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
