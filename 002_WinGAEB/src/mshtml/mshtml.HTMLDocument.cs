using System.Runtime.InteropServices;

namespace mshtml
{
    // the base interface of IHTMLDocument2 (mshtml.cs)
    [ComImport, Guid("626FC520-A41E-11CF-A731-00A0C9082637")]
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.IHTMLDocument")]
    public interface IHTMLDocument
    {
    }

    // the document of the WebBrowser control (DispHTMLDocument), called through IDispatch
    [ComImport, Guid("3050F55F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocument")]
    public interface HTMLDocument
    {
        /// <summary>
        /// The interface is called through IDispatch, so the getter is reached by DispId 1005 and
        /// not by its position in the interface.
        /// </summary>
        IHTMLElement activeElement { [DispId(1005)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
