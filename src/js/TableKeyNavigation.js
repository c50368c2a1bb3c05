// Key handling helpers that ExpenditureHeads.aspx and ExpenditureReport.aspx call from their
// document.onkeydown handlers.

// The element that raised the key event.
function getsrc(e)
{
    e = e || window.event;
    return e == null ? null : (e.target || e.srcElement);
}

// The row after the given table row, as a jQuery object (empty after the last row).
function getNextCell(row)
{
    return $(row).next("tr");
}

// The row before the given table row, as a jQuery object (empty before the first row).
function getPrevCell(row)
{
    return $(row).prev("tr");
}

// Called on every key press with the element that has the keyboard ('' when there is none).
// It moves focus between a grid row's text boxes; the grids of these pages have none, so it
// has nothing to do.
function roweditevents(src)
{
}
