/*
 * Declares a creatable COM class for a plugin event whose single member, Delete, is an extern call
 * the runtime forwards to the COM object under DispId 2.
 */
namespace SKYPE4COMLib {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Microsoft.Win32;

    [ComImport, Guid("9D073235-D787-497D-8D1F-929559F1C621"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class PluginEventClass : IPluginEvent, PluginEvent {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Delete();
    }
}
