/*
 * Declares a managed view of a COM interface whose members are implemented by a COM object outside
 * the runtime: string properties hold subject, sender, recipient, body and attachment text, bool
 * and int properties hold options, and methods add recipients or files, clear, send or run
 * commands. Every member carries InternalCall and has no C# body, so each call goes straight to
 * the COM object, with strings marshaled as BSTRs. The interface holds no state of its own; all
 * values live in the COM object between calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleLor
{
    /// <summary>
    /// ComImport with this Guid makes the runtime query the COM object for exactly this interface
    /// ID, so the Guid must match the one the server exposes; TypeLibType 4160 combines the FDual
    /// and FDispatchable flags, so the interface can be reached through its vtable as well as
    /// through IDispatch by DispId.
    /// </summary>
    [ComImport]
    [Guid("FCD93E2C-09F6-429D-B77A-DD52DB5F7202")]
    [TypeLibType(4160)]
    public interface IWPMapi
    {
        /// <summary>
        /// Declaration order sets the vtable slot each member maps to, so members must not be
        /// reordered, added or removed unless the COM side changes to match; the DispId is the
        /// number used for late-bound calls.
        /// </summary>
        [DispId(201)]
        string Subject
        {
            // The returned BSTR is converted into a managed string by the BStr marshaling on the
            // return value.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(201)]
            [return:
                MarshalAs(UnmanagedType.BStr)]
            get;
            // With In and BStr, the managed string is copied into a BSTR for the call only;
            // changes made on the COM side are not copied back.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(201)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(202)]
        string FromName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            [return:
                MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(203)]
        string FromAddress
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(203)]
            [return:
                MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(203)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(204)]
        string Recipients
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(204)]
            [return:
                MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(204)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(205)]
        string CCList
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(205)]
            [return:
                MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(205)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(206)]
        string BCCList
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(206)]
            [return:
                MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(206)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(207)]
        string Body
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(207)]
            [return:
                MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(207)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Without a MarshalAs, bool on a COM interface member is marshaled as a VARIANT_BOOL by
        /// default.
        /// </summary>
        [DispId(208)]
        bool AddHTML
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
        bool AddPDF
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(209)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(209)]
            [param: In]
            set;
        }

        /// <summary>
        /// Takes no arguments, so it can only act on state already held by the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(210)]
        void Clear();

        /// <summary>
        /// The int result is handed back unchanged from the COM call; its meaning is set by the COM
        /// object, not by this declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(211)]
        int Send();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(212)]
        int Send2();

        /// <summary>
        /// Returns void, so a failure HRESULT from the COM side surfaces as a managed exception
        /// rather than a return code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(213)]
        void AppendFile([In] [MarshalAs(UnmanagedType.BStr)] string filename,
            [In] [MarshalAs(UnmanagedType.BStr)] string DisplayName);

        /// <summary>
        /// Name and address go across as two separate BSTRs per call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(214)]
        void AddRecipient([In] [MarshalAs(UnmanagedType.BStr)] string Name,
            [In] [MarshalAs(UnmanagedType.BStr)] string EMAIL);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(215)]
        void AddCCRecipient([In] [MarshalAs(UnmanagedType.BStr)] string Name,
            [In] [MarshalAs(UnmanagedType.BStr)] string EMAIL);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(216)]
        void AddBCCRecipient([In] [MarshalAs(UnmanagedType.BStr)] string Name,
            [In] [MarshalAs(UnmanagedType.BStr)] string EMAIL);

        /// <summary>
        /// Plain int with no range check on this side; any value is passed through to the COM
        /// object.
        /// </summary>
        [DispId(217)]
        int MAPIFlags
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(217)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(217)]
            [param: In]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(218)]
        void SetAppHandle([In] int aHandle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(219)]
        void SetTEMPDir([In] [MarshalAs(UnmanagedType.BStr)] string Dir);

        /// <summary>
        /// Both arguments are plain ints passed in by value; their valid values are decided by the
        /// COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(220)]
        void Prepare([In] int Editor,
            [In] int Options);

        /// <summary>
        /// Readable and writable, unlike the Append and Add methods, which only send values in.
        /// </summary>
        [DispId(221)]
        string AttachmentList
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(221)]
            [return:
                MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(221)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// An integer ID plus two BSTR parameters, with the int result returned straight from the
        /// COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(222)]
        int Command([In] int ID,
            [In] [MarshalAs(UnmanagedType.BStr)] string param,
            [In] [MarshalAs(UnmanagedType.BStr)] string Param2);

        /// <summary>
        /// Both strings are copied in as BSTRs and the int result is passed back without
        /// interpretation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(223)]
        int InitEmailDLL([In] [MarshalAs(UnmanagedType.BStr)] string DLLName,
            [In] [MarshalAs(UnmanagedType.BStr)] string param);
    }
}
