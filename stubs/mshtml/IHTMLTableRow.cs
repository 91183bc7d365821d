// Stand-in for the MSHTML interop interface mshtml.IHTMLTableRow (the cell editing part).
namespace mshtml
{
    /// <summary>
    /// Cell editing of a tr element.
    /// </summary>
    public interface IHTMLTableRow
    {
        /// <summary>
        /// Inserts an empty td before cell index (-1 appends) and returns it; it is an IHTMLElement.
        /// </summary>
        object insertCell(int index = -1);
    }
}
