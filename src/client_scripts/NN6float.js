// Floating menu: kept at its window corner while the page loads and scrolls and the window
// resizes.
var aspnm_floatMenu = _floating_menu_;
var aspnm_floatAlignment = _floating_alignment;
var aspnm_floatX = _floating_offsetX;
var aspnm_floatY = _floating_offsetY;

function aspnm_float()
{
	var menu = document.getElementById(aspnm_floatMenu);
	aspnm_positionMenu(menu, aspnm_floatAlignment, aspnm_floatX, aspnm_floatY);
	menu.style.visibility = 'visible';
}

aspnm_float();
setInterval(aspnm_float, 100);
