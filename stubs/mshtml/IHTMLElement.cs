// Stand-in for the MSHTML interop interface mshtml.IHTMLElement, implemented over HtmlAgilityPack
// (see HTMLDocument.cs).
namespace mshtml
{
    /// <summary>
    /// One element of an HTMLDocument.
    /// </summary>
    public interface IHTMLElement
    {
        /// <summary>
        /// The element's content as HTML; setting it parses the new content.
        /// </summary>
        string innerHTML { get; set; }

        /// <summary>
        /// The element's content as text; setting it replaces the content with that text, line
        /// breaks becoming &lt;br&gt;.
        /// </summary>
        string innerText { get; set; }

        /// <summary>
        /// The class attribute.
        /// </summary>
        string className { get; set; }

        /// <summary>
        /// The element itself with its content, as HTML.
        /// </summary>
        string outerHTML { get; }
    }
}
