/*
 * Declares a COM IDispatch interface for looking up HTML elements by id or by tag name. Strings
 * are marshalled as BSTR, and results come back as COM interfaces.
 */
using System;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport()]
    [Guid("3050F485-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument3
    {
        [DispId(1088)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElement getElementById([In()] [MarshalAs(UnmanagedType.BStr)] string v);

        [DispId(1087)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElementCollection getElementsByTagName([In()] [MarshalAs(UnmanagedType.BStr)] string v);
    }
}
