/*
 * Declares for .NET a COM dual interface over a collection of SmsTarget objects. Items can be
 * added, removed by index or cleared, and walked with foreach; the DispIds fix each member's
 * dispatch number for late-bound callers.
 */
namespace SKYPE4COMLib {
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Microsoft.Win32;

    [Guid("A2365EF3-4805-4DD3-A9D4-1A8AE3E17D84")]
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISmsTargetCollection : IEnumerable {
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] SmsTarget pItem);

        [DispId(3)]
        void Remove([In] int Index);

        [DispId(4)]
        void RemoveAll();

        /// <summary>
        /// DispId -4 marks the standard COM enumerator member; the custom marshaler wraps the
        /// returned IEnumVARIANT as a .NET IEnumerator.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }
}
