/*
 * Declares for .NET a COM dual interface over a collection of User objects. Users can be added,
 * removed by index or cleared, and walked with foreach; the DispIds fix each member's dispatch
 * number for late-bound callers.
 */
namespace SKYPE4COMLib {
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Microsoft.Win32;

    [Guid("EC163200-44EB-483B-907F-A8C1CF56B8EE")]
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IUserCollection : IEnumerable {
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] User pUser);

        [DispId(3)]
        void Remove([In] int Index);

        [DispId(4)]
        void RemoveAll();

        /// <summary>
        /// DispId -4 is the COM enumerator slot, which foreach reaches through IEnumerable; the
        /// marshaler adapts the COM enumerator into an IEnumerator.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }
}
