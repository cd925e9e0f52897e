/*
 * Declares a COM interface whose properties describe one page: width, height, four margins and a
 * column count, plus a read-only page number and a settable Changed flag. Each accessor is
 * InternalCall, so every read and write goes straight to the COM object that holds the values.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleLor
{
    /// <summary>
    /// The Guid must match the interface ID the COM object exposes, or the query for this interface
    /// fails.
    /// </summary>
    [ComImport]
    [Guid("AE5DC437-13B8-4570-B51E-5782DB781372")]
    [TypeLibType(4160)]
    public interface IWPMeasurePageParam
    {
        /// <summary>
        /// Settable from managed code, so callers can both read and set this flag on the COM
        /// object.
        /// </summary>
        [DispId(201)]
        bool Changed
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(201)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(201)]
            [param: In]
            set;
        }

        /// <summary>
        /// DispIds 203 and 202 appear out of numeric order; declaration order, not DispId, fixes
        /// the vtable slot, so this order must stay as declared.
        /// </summary>
        [DispId(203)]
        int PageNr
        {
            // Only a getter exists, so the page number cannot be set through this interface.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(203)]
            get;
        }

        [DispId(202)]
        int Width
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            [param: In]
            set;
        }

        [DispId(204)]
        int Height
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
        int MarginLeft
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
        int MarginRight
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
        int MarginTop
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
        int MarginBottom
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
        /// Plain int with no check on this side; zero or negative values are passed through
        /// unchanged.
        /// </summary>
        [DispId(209)]
        int ColCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(209)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(209)]
            [param: In]
            set;
        }
    }
}
