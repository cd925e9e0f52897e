/*
 * Declares a creatable COM class for a plugin menu item whose single member, Delete, is an extern
 * call forwarded to the COM object under DispId 5.
 */
namespace SKYPE4COMLib {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Microsoft.Win32;

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("3F06DCD2-3A04-463D-A08B-1FFED02C4D4C"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class PluginMenuItemClass : IPluginMenuItem, PluginMenuItem {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void Delete();
    }
}
