/*
 * Declares for .NET a COM dual interface over a collection of Voicemail objects. Items can be
 * added, removed by index or cleared, and walked with foreach; each DispId is the dispatch number
 * that late-bound callers use.
 */
namespace SKYPE4COMLib {
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Microsoft.Win32;

    [Guid("21494848-BBD5-4192-BE32-57D1A19D8E94")]
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVoicemailCollection : IEnumerable {
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] Voicemail pItem);

        [DispId(3)]
        void Remove([In] int Index);

        [DispId(4)]
        void RemoveAll();

        /// <summary>
        /// DispId -4 is the COM enumerator slot; the custom marshaler turns the returned COM
        /// enumerator into an IEnumerator so foreach can consume it.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }
}
