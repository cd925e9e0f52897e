/*
 * Declares a creatable COM class for a participant collection, implementing IParticipantCollection
 * and ParticipantCollection. Each member is extern and marked InternalCall, so it has no managed
 * body and the runtime forwards the call to the underlying COM object.
 */
namespace SKYPE4COMLib {
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Microsoft.Win32;

    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so callers reach the members
    /// only through the implemented interfaces.
    /// </summary>
    [ComImport, Guid("E1BC9147-C3E3-4E8A-8304-5E6B5C1C0774"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ParticipantCollectionClass : IParticipantCollection, ParticipantCollection, IEnumerable {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] Participant pParticipant);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void Remove([In] int Index);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAll();
        /// <summary>
        /// DispId -4 exposes the COM enumerator, and the marshaler wraps it so foreach works over
        /// participants.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}
