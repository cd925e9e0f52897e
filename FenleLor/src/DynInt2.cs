/*
 * Declares three COM interfaces for managed use: IWPNumberStyle, IWPPageSize and IWPPageSizeList.
 * Each carries ComImport and a GUID, so casting a runtime-callable wrapper to one makes the
 * runtime query the COM object for that interface ID. Every member is InternalCall with no managed
 * body, so the runtime routes each call to the native object. Early-bound calls go through the
 * vtable, which means member declaration order, not DispId, decides which native slot each call
 * reaches, and reordering members misroutes calls.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleLor
{
    /// <summary>
    /// The dual flags let the same object be called early-bound through this vtable or late-bound
    /// through IDispatch using the DispIds. Late-bound callers find members by DispId alone, so
    /// each DispId must keep matching the native type library.
    /// </summary>
    [ComImport]
    [Guid("C0084898-160F-4B43-8C7B-C1B9A18B36AF")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IWPNumberStyle
    {
        /// <summary>
        /// A getter and setter share one DispId, and IDispatch tells them apart by the property-get
        /// versus property-put invocation flag. Each accessor still takes its own vtable slot,
        /// getter first, so the accessor order must stay as declared.
        /// </summary>
        [DispId(201)]
        string TextA
        {
            // BStr marshalling converts between a managed string and a native BSTR on each call,
            // and the runtime manages the temporary BSTR allocation around the call. A null
            // managed string goes across as a null BSTR.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(201)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(202)]
        string TextB
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Int properties cross the boundary as plain 32-bit values, and no range is enforced on
        /// the managed side.
        /// </summary>
        [DispId(203)]
        int Mode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(203)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(203)]
            [param: In]
            set;
        }

        [DispId(204)]
        string Font
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(204)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(205)]
        int Color
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(205)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(205)]
            [param: In]
            set;
        }

        /// <summary>
        /// Size marshals as a 4-byte single-precision value, so a double must be narrowed before it
        /// is assigned here.
        /// </summary>
        [DispId(206)]
        float Size
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(206)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(206)]
            [param: In]
            set;
        }

        /// <summary>
        /// Level, ID and Group declare only a getter, so assigning to them fails at compile time,
        /// and each uses a single vtable slot.
        /// </summary>
        [DispId(207)]
        int Level
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(207)]
            get;
        }

        [DispId(208)]
        int ID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(208)]
            get;
        }

        /// <summary>
        /// PreserveSig is not set, so a failing HRESULT from this or any other member here is
        /// thrown as an exception instead of being returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(209)]
        void ASet([In] int WPAT_Code, [In] int Value);

        /// <summary>
        /// The ref parameter is marshalled both ways: the caller's current value is sent, and
        /// whatever the native call writes back replaces it. The bool result uses the default COM
        /// marshalling as VARIANT_BOOL, where zero becomes false and nonzero becomes true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(210)]
        bool AGet([In] int WPAT_Code, [In] [Out] ref int Value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(211)]
        void ADel([In] int WPAT_Code);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(212)]
        void DeleteStyle();

        [DispId(213)]
        string wpcss
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(213)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(213)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(214)]
        void SelectStyle();

        /// <summary>
        /// The parameter named ID is a plain argument, separate from the read-only ID property. The
        /// int result is the native retval, because the runtime consumes the HRESULT itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(215)]
        int Command([In] int ID, [In] int param);

        [DispId(216)]
        int Group
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(216)]
            get;
        }

        /// <summary>
        /// The bool setter also sends a VARIANT_BOOL, so true crosses as all bits set rather than
        /// as 1.
        /// </summary>
        [DispId(217)]
        bool LegalNumbering
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(217)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(217)]
            [param: In]
            set;
        }

        [DispId(218)]
        int Indent
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(218)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(218)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// Uses the same dual early-bound and late-bound layout as the interface above, under its own
    /// interface ID. Its DispIds can repeat numbers used there because DispIds are scoped to each
    /// interface.
    /// </summary>
    [ComImport]
    [Guid("00CBDEC6-0659-484C-8E9A-79EEE052CE8D")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IWPPageSize
    {
        /// <summary>
        /// All six arguments are int, so swapped arguments still compile. Call sites must keep the
        /// order: width, height, left, right, top, bottom.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(201)]
        bool SetPageWH([In] int WidthTW, [In] int HeightTW, [In] int MargL, [In] int MargR, [In] int MargT, [In] int MargB);

        [DispId(202)]
        int PageWidth
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            [param: In]
            set;
        }

        [DispId(203)]
        int PageHeight
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(203)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(203)]
            [param: In]
            set;
        }

        [DispId(204)]
        int LeftMargin
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(204)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(204)]
            [param: In]
            set;
        }

        [DispId(205)]
        int RightMargin
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(205)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(205)]
            [param: In]
            set;
        }

        [DispId(206)]
        int TopMargin
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(206)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(206)]
            [param: In]
            set;
        }

        [DispId(207)]
        int BottomMargin
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(207)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(207)]
            [param: In]
            set;
        }

        [DispId(208)]
        int MarginHeader
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(208)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(208)]
            [param: In]
            set;
        }

        [DispId(209)]
        int MarginFooter
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(209)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(209)]
            [param: In]
            set;
        }

        [DispId(210)]
        bool Landscape
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(210)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(210)]
            [param: In]
            set;
        }

        [DispId(211)]
        bool MarginMirror
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(211)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(211)]
            [param: In]
            set;
        }

        /// <summary>
        /// SetProp and GetProp pass the ID through unchecked. The managed declaration does not
        /// restrict which IDs can be sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(212)]
        void SetProp([In] int ID, [In] int Value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(213)]
        int GetProp([In] int ID);

        /// <summary>
        /// MakeDefault and ReadDefault use DispIds 1 and 2 even though they are declared last.
        /// Late-bound calls use those numbers, while early-bound calls use the slots after GetProp,
        /// so neither method can be moved without breaking one path.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void MakeDefault();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void ReadDefault();
    }

    /// <summary>
    /// Uses the same dual early-bound and late-bound layout as the interfaces above, under a third
    /// interface ID.
    /// </summary>
    [ComImport]
    [Guid("03859513-A634-4C7F-AB33-0FB46BC027BA")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IWPPageSizeList
    {
        /// <summary>
        /// Count is read-only. Delete below takes an Index, but nothing here checks it against
        /// Count or fixes whether it starts at zero or one.
        /// </summary>
        [DispId(201)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(201)]
            get;
        }

        [DispId(202)]
        bool Active
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            [param: In]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(203)]
        void Delete([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(204)]
        void Add([In] int Width, [In] int Height);

        /// <summary>
        /// AddEx takes its six ints in the same order as SetPageWH: width, height, left, right,
        /// top, bottom.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(205)]
        void AddEx([In] int Width, [In] int Height, [In] int MargLeft, [In] int MargRight, [In] int MargTop, [In] int MargBottom);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(206)]
        void Clear();

        [DispId(207)]
        int Resolution
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(207)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(207)]
            [param: In]
            set;
        }

        [DispId(208)]
        bool LastPageMaxHeight
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(208)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(208)]
            [param: In]
            set;
        }

        /// <summary>
        /// Unlike LastPageMaxHeight above, LastPageHeight declares only a getter, so managed code
        /// can read it but not assign it.
        /// </summary>
        [DispId(209)]
        int LastPageHeight
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(209)]
            get;
        }

        /// <summary>
        /// AsString is a BSTR property with both accessors, so assigning null sends a null BSTR to
        /// the native setter.
        /// </summary>
        [DispId(210)]
        string AsString
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(210)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(210)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
