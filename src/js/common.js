// Shared functions that the transport pages' script and the HTML their code returns call.

// Resizes the iframe that holds this page, when the page is shown inside one; else does nothing.
function ResizeIFrame()
{
    try
    {
        var frame = window.frameElement;
        if (frame == null || window.parent == window)
            return;
        var height = Math.max(document.body.scrollHeight, document.documentElement.scrollHeight);
        frame.style.height = (height + 20) + "px";
    }
    catch (e) { }
}

// Prints the element with the given id (default tblReport) in a new window with the stylesheet.
function PrintPanel(id)
{
    var panel = document.getElementById(id || "tblReport");
    if (panel == null)
    {
        alert("Nothing to print");
        return;
    }
    var links = "";
    $("link[rel='stylesheet']").each(function ()
    {
        links += "<link href='" + this.href + "' rel='stylesheet' type='text/css' />";
    });
    var win = window.open("", "_blank", "width=900,height=650,scrollbars=yes,resizable=yes");
    if (win == null)
        return;
    win.document.open();
    win.document.write("<html><head><title>" + document.title + "</title>" + links + "</head><body>"
        + panel.outerHTML + "</body></html>");
    win.document.close();
    win.focus();
    setTimeout(function () { win.print(); }, 500);
}

// The checkbox in column colIndex of the row, or null.
function _rowCheckBox(row, colIndex)
{
    var cell = row.cells[colIndex];
    return cell == null ? null : $(cell).find("input:checkbox")[0] || null;
}

// Header checkbox of table tableId: checks or clears the checkbox in column colIndex of every row.
function OnClickHeaderCheckBox(tableId, colIndex, headerCheckbox)
{
    var table = document.getElementById(tableId);
    if (table == null)
        return;
    for (var i = 0; i < table.rows.length; i++)
    {
        var box = _rowCheckBox(table.rows[i], colIndex);
        if (box != null && box != headerCheckbox)
            box.checked = headerCheckbox.checked;
    }
}

// Row checkbox of table tableId: the header box (column colIndex of the first row) is checked
// only when every row's box in that column is.
function OnClickRowCheckBox(tableId, colIndex)
{
    var table = document.getElementById(tableId);
    if (table == null || table.rows.length == 0)
        return;
    var header = _rowCheckBox(table.rows[0], colIndex);
    if (header == null)
        return;
    var all = true;
    for (var i = 1; i < table.rows.length; i++)
    {
        var box = _rowCheckBox(table.rows[i], colIndex);
        if (box != null && !box.checked)
            all = false;
    }
    header.checked = all;
}
