// Stand-in for the MSHTML interop interface mshtml.IHTMLElementCollection.
namespace mshtml
{
    /// <summary>
    /// Elements in document order.
    /// </summary>
    public interface IHTMLElementCollection
    {
        /// <summary>
        /// An int gives the element at that position, a string the first element with that id or
        /// name; null when there is none.
        /// </summary>
        object item(object name);
    }
}
