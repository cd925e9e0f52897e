/*
 * Declares a COM interface through which managed code reads and sets character formatting held by
 * an external COM object: visibility, bold, italic, underline, double underline, strike-out,
 * super- and subscript, several colors, a hot effect and one text-setting call. No managed body
 * exists; the runtime forwards each property accessor and the method to the COM object that
 * implements this GUID.
 */
namespace FenleLor
{
	using Microsoft.Win32;
	using System;
	using System.Drawing.Drawing2D;
	using System.ComponentModel.Design;
	using System.Reflection.Emit;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	/// <summary>
	/// TypeLibType 0x1040 combines the dual and dispatchable flags, so callers can reach members
	/// through the vtable or through IDispatch; with ComImport, member declaration order fixes the
	/// vtable slots, so reordering, inserting or removing members would invoke the wrong native
	/// function.
	/// </summary>
	[ComImport, Guid("3AD3823E-F98F-45C5-8C6A-63C759CEF115"), TypeLibType(0x1040)]
	public interface IWPCharacterAttr
	{
		/// <summary>
		/// Dispatch identifiers run consecutively from 0xc9 (201) to 0xd7 (215), one per member;
		/// late-bound callers locate members by these numbers, so each must stay paired with its
		/// property.
		/// </summary>
		[DispId(0xc9)]
		bool Hidden { [DispId(0xc9), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xc9), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xca)]
		ThreeState Bold { [DispId(0xca), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xca), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xcb)]
		ThreeState Italic { [DispId(0xcb), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xcb), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xcc)]
		ThreeState Underline { [DispId(0xcc), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xcc), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xcd)]
		bool DoubleUnderline { [DispId(0xcd), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xcd), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xce)]
		ThreeState StrikeOut { [DispId(0xce), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xce), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xcf)]
		ThreeState SuperScript { [DispId(0xcf), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xcf), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xd0)]
		ThreeState SubScript { [DispId(0xd0), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xd0), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xd1)]
		int CodeTextColor { [DispId(0xd1), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xd1), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		/// <summary>
		/// 210 is written in decimal but equals 0xd2, so the sequence stays unbroken between
		/// CodeTextColor at 0xd1 and UnderlineColor at 0xd3.
		/// </summary>
		[DispId(210)]
		int TextColor { [DispId(210), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(210), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xd3)]
		int UnderlineColor { [DispId(0xd3), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xd3), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xd4)]
		int BackgroundColor { [DispId(0xd4), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xd4), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xd5)]
		int HotTextColor { [DispId(0xd5), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xd5), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		[DispId(0xd6)]
		int HotEffect { [DispId(0xd6), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0xd6), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
		/// <summary>
		/// Both arguments are marshaled explicitly: Select as a 32-bit integer and Text as a BSTR,
		/// the length-prefixed string type that COM automation uses.
		/// </summary>
		[DispId(0xd7), MethodImpl(MethodImplOptions.InternalCall)]
		void SetCodeText([In, MarshalAs(UnmanagedType.I4)] int Select, [In, MarshalAs(UnmanagedType.BStr)] string Text);
	}
}
