/*
 * Declares a minimal set of MSHTML COM interop types for a browser document: element tag and text,
 * the document's execCommand, the click event object and the document click event. TypeIdentifier
 * marks them as local equivalents of the MSHTML types, matched by GUID, so only the members
 * declared here are callable through them. A handler added to HTMLDocumentEvents2_Event.onclick
 * receives an IHTMLEventObj, whose srcElement gives the clicked element.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace mshtml
{

    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
  [TypeIdentifier]
    public interface IHTMLElement
    {
        /// <summary>
        /// The DispId values must match the COM type's dispatch IDs exactly, or the call reaches
        /// the wrong member or fails.
        /// </summary>
        string tagName { [DispId(-2147417108)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        string innerText { [DispId(-2147417085)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(-2147417085)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
  [TypeIdentifier]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        [DispId(1065)]
        bool execCommand([In, MarshalAs(UnmanagedType.BStr)] string cmdID, [Optional, In, DefaultParameterValue(false)] bool showUI, [Optional, In, MarshalAs(UnmanagedType.Struct)] object value);
    }

  [ComImport, Guid("3050F32D-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLEventObj
    {
        IHTMLElement srcElement { [DispId(1001)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// ComEventInterface links this .NET event interface to the HTMLDocumentEvents2 source
    /// interface. Adding or removing an onclick handler then hooks or unhooks the document's click
    /// events.
    /// </summary>
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_Event")]
    [ComImport]
    [Guid("3050F613-98B5-11CF-BB82-00AA00BDCE0B")]
    [ComEventInterface(typeof(HTMLDocumentEvents2), typeof(HTMLDocumentEvents2))]
    public interface HTMLDocumentEvents2_Event
    {
      event HTMLDocumentEvents2_onclickEventHandler onclick;
    }

    [Guid("3050F613-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    [TypeIdentifier]
    public interface HTMLDocumentEvents2
    {
      /// <summary>
      /// PreserveSig returns the bool to the caller unchanged, instead of converting the result as
      /// an HRESULT.
      /// </summary>
      [DispId(-600)]
      [MethodImpl(MethodImplOptions.PreserveSig)]
      bool onclick([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
    }

    /// <summary>
    /// The handler's bool result is what the event source receives as the click handler's return
    /// value.
    /// </summary>
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_onclickEventHandler")]
    public delegate bool HTMLDocumentEvents2_onclickEventHandler([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
}
