// IWPAttrInterface.cs

using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace FenleLor
{
	/// <summary>
	/// Declares a COM dual interface to an external COM object that reads and writes character
	/// attributes. ComImport with this Guid lets the runtime cast that object to the interface, and
	/// DispIds route late-bound calls. Because the interface is dual, declaration order also fixes
	/// each member's vtable slot, so reordering members changes early-bound calls. Setters push one
	/// value. Getters return a Boolean and hand the value back through a ref argument. Strings
	/// cross the boundary as BSTRs.
	/// </summary>
	[ComImport()]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("EE1F5982-43C0-4CCC-A57D-44355A439B8B")]
	public interface IWPAttrInterface
	{
		[DispId(201)]
		int ColorToNr([In, MarshalAs(UnmanagedType.BStr)] string ColorName);

		[DispId(202)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string NrToColor([In] int NrToColor);

		/// <summary>
		/// Styles is marshalled in and out, so the caller's starting value reaches the COM side and
		/// the result comes back in the same variable. Check the returned Boolean before trusting
		/// it.
		/// </summary>
		[DispId(203)]
		Boolean GetStyles(
			[In, Out] ref int Styles);

		[DispId(204)]
		void SetStyles([In] int Value);

		[DispId(205)]
		void IncludeStyles([In] int Element);

		[DispId(206)]
		void ExcludeStyles([In] int Element);

		[DispId(207)]
		void SetFontface([In, MarshalAs(UnmanagedType.BStr)] string FontName);

		[DispId(208)]
		Boolean GetFontface([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FontName);

		[DispId(209)]
		Boolean GetFontCharset([In, Out] ref int Charset);

		[DispId(210)]
		void SetFontCharset([In] int Charset);

		[DispId(211)]
		Boolean GetCharWidth([In, Out] ref int CharWidthPC);

		[DispId(212)]
		void SetCharWidth([In] int CharWidthPC);

		/// <summary>
		/// Font size crosses as a 32-bit float, while every other numeric attribute here is an int.
		/// </summary>
		[DispId(213)]
		void SetFontSize([In] float Size);

		[DispId(214)]
		Boolean GetFontSize([In, Out] ref float FontSize);

		[DispId(215)]
		void SetColorNr([In] int ColorNr);

		[DispId(216)]
		void SetColor([In] int Color);

		[DispId(217)]
		Boolean GetColorNr([In, Out] ref int ColorNr);

		[DispId(218)]
		Boolean GetColor([In, Out] ref int Color);

		[DispId(219)]
		void SetBGColorNr([In] int ColorNr);

		[DispId(220)]
		void SetBGColor([In] int Color);

		[DispId(222)]
		Boolean GetBGColorNr([In, Out] ref int ColorNr);

		[DispId(223)]
		Boolean GetBGColor([In, Out] ref int Color);

		[DispId(224)]
		Boolean GetTextLanguage([In, Out] ref int Mode);

		[DispId(225)]
		void SetTextLanguage([In] int Mode);

		[DispId(226)]
		Boolean GetUnderlineMode([In, Out] ref int Mode);

		[DispId(227)]
		void SetUnderlineMode([In] int Mode);

		[DispId(228)]
		void SetUnderlineColorNr([In] int ColorNr);

		[DispId(229)]
		void SetUnderlineColor([In] int Color);

		[DispId(230)]
		Boolean GetUnderlineColorNr([In, Out] ref int ColorNr);

		[DispId(231)]
		Boolean GetUnderlineColor([In, Out] ref int Color);

		[DispId(232)]
		Boolean GetCharStyleSheet([In, Out, MarshalAs(UnmanagedType.BStr)] ref string StyleName);

		[DispId(233)]
		void SetCharStyleSheet([In, MarshalAs(UnmanagedType.BStr)] string Name);

		/// <summary>
		/// Returns the string as the call result rather than through a ref argument, so unlike
		/// GetCharStyleSheet there is no success flag.
		/// </summary>
		[DispId(234)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetWPCSS();

		[DispId(235)]
		void SetWPCSS([In, MarshalAs(UnmanagedType.BStr)] string wpcss);

		/// <summary>
		/// Picks the attribute by a WPAT_Code number instead of by method; AttrGET and AttrDel take
		/// the same code.
		/// </summary>
		[DispId(236)]
		void AttrSET(
			[In] int WPAT_Code,
			[In] int Value);

		[DispId(237)]
		Boolean AttrGET(
			[In] int WPAT_Code,
			[In, Out] ref int Value);

		[DispId(238)]
		void Clear();

		[DispId(239)]
		void BeginUpdate();

		[DispId(240)]
		Boolean EndUpdate();

		/// <summary>
		/// Declared after EndUpdate, yet its DispId 221 fills the gap between 220 and 222.
		/// Late-bound calls follow the DispId, while early-bound calls follow this position in the
		/// declaration.
		/// </summary>
		[DispId(221)]
		void AttrDel(
			[In] int WPAT_Code);

		/// <summary>
		/// Both accessors share DispId 241, and the setter's value is marshalled in only.
		/// </summary>
		[DispId(241)]
		int CharAttrIndex { get; [param: In] set; }

		[DispId(242)]
		void ToggleStyle([In] int Element);
	}
}
