using System;
using System.Runtime.InteropServices;

namespace ShellLib
{
    //This interface is available after the User has been used GAEB90 and was then updated to a
    //newer Windows Version. Old references to the program remain in the JumpList and the
    //IApplicationDestinations can remove them(and the cached jump list data in the Register) or change
    //the appID that we assigned explizit.
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("12337D35-94C6-48A0-BCE7-6A9C69D4D600")]
    internal interface IApplicationDestinations
    {
        /// <summary>
        /// Method order must match the native vtable of this IUnknown interface; inserting or
        /// reordering members makes calls land in the wrong slot.
        /// </summary>
        void SetAppID([MarshalAs(UnmanagedType.LPWStr)]string pszAppID);
        void RemoveDestination([MarshalAs(UnmanagedType.Interface)]object pvObject);
        void RemoveAllDestinations();
    }
}
