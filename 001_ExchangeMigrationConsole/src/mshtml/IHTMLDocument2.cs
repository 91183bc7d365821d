/*
 * Declares the COM IDispatch document interface so managed code can call its write method with a
 * variable number of arguments.
 */
using System;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        [DispId(1054)]
        void write([In()] params object[] psarray);
    }
}
