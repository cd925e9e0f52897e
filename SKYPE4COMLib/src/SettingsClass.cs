/*
 * Declares a creatable COM class for settings that exposes two accessors keyed by an Id string,
 * reading a ringtone status and setting a ringtone. Both are extern calls forwarded to the COM
 * object.
 */
namespace SKYPE4COMLib {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Microsoft.Win32;

    [ComImport, Guid("B0FE88F0-C92F-46D6-878F-31599BEA944C"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SettingsClass : ISettings, Settings {
        /// <summary>
        /// SpecialName with the get_ prefix marks this as a property getter; when Id is omitted,
        /// the string "1" is passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6), SpecialName]
        public virtual extern bool get_RingToneStatus([In, Optional, DefaultParameterValue("1"), MarshalAs(UnmanagedType.BStr)] string Id);
        /// <summary>
        /// This is an indexed property setter: Id selects the entry (default "1") and p1 carries
        /// the new value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7), SpecialName]
        public virtual extern void set_RingTone([In, Optional, DefaultParameterValue("1"), MarshalAs(UnmanagedType.BStr)] string Id, [In, MarshalAs(UnmanagedType.BStr)] string p1);
    }
}
