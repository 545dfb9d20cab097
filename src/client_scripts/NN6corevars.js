// Settings of the Netscape 6+ core script; the server rewrites them from the menu's properties.
var aspnm_hideSelectElems = true;
var aspnm_overlayWindowed = false;
