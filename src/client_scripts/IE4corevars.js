// Settings of the IE 4+ core script; the server rewrites them from the menu's properties.
var aspnm_hideSelectElems = true;
var aspnm_overlayWindowed = false;
var aspnm_shadowEnabled = false;
var aspnm_shadowColor = '#777777';
var aspnm_shadowOffest = 4;
var aspnm_mac = false;
