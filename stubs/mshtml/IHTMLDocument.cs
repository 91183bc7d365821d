// Stand-in for the MSHTML interop interface mshtml.IHTMLDocument (base of the console's own
// IHTMLDocument2). A plain managed interface: the stand-in document is a managed object, not COM.
namespace mshtml
{
    /// <summary>
    /// Root document interface; the console calls nothing on it directly.
    /// </summary>
    public interface IHTMLDocument
    {
    }
}
