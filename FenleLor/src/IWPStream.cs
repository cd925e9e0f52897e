/*
 * Declares a COM interface for a stream object implemented outside managed code. Managed callers
 * reach it through the runtime's COM interop, which forwards each method by its dispatch ID.
 */
namespace FenleLor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("6E876673-C4DF-46B2-A6BF-0CD2EAD934B2"), TypeLibType(0x1040)]
    [ComImport]
    public interface IWPStream
    {
        /// <summary>
        /// Both arguments are passed by reference in and out, so the COM object can overwrite the
        /// caller's values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void MakeBuffer([In, Out] ref int DataPtr, [In, Out] ref int DataMax);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        int ReadData([In] int Len);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        int WriteData([In] int Len);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void Close();
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        int Seek([In] int Offset, [In] int Origin);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        int GetSize();
        /// <summary>
        /// The returned BSTR is marshaled into a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xc9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetExceptionText();
        [DispId(0xca), MethodImpl(MethodImplOptions.InternalCall)]
        int GetHGlobal();
    }
}
