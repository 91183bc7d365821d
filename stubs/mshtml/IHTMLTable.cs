// Stand-in for the MSHTML interop interface mshtml.IHTMLTable (the row editing part).
namespace mshtml
{
    /// <summary>
    /// Row editing of a table element. Rows count across thead, tbody and tfoot, as in the DOM.
    /// </summary>
    public interface IHTMLTable
    {
        /// <summary>
        /// Inserts an empty row before row index; -1 (the default) appends one.
        /// </summary>
        IHTMLTableRow insertRow(int index = -1);

        /// <summary>
        /// Removes row index; -1 (the default) removes the last row.
        /// </summary>
        void deleteRow(int index = -1);
    }
}
