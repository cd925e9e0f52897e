/*
 * Declares the managed side of a COM boundary: integer-backed enums, two imported COM interfaces
 * whose calls the runtime forwards to a native object, and two sequential structs. No code here
 * creates these objects; callers get an IWPTextObj or IWPTextWriter from the component, then read
 * or set its properties and call its methods, with every string crossing as a BSTR. Some
 * IWPTextObj ints go back in through other members, such as values named like GetPtr's result,
 * which SetPtr and MakeEndTag take as ObjectPtr or PtrOfStartTag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleLor
{

/// <summary>
/// Every member has an explicit value, so adding or reordering names never shifts the numbers. A
/// zero-initialized ParagraphType reads as STDPar.
/// </summary>
public enum ParagraphType : int
{
  STDPar = 0,
  HTML_DIV = 1,
  HTML_LI = 2,
  HTML_CODE = 3,
  XMLTag = 4,
  XMLComment = 5,
  Table = 6,
  TableRow = 7,
  XMLTopLevel =	8,
  XMLSubLevel =	9,
  XMLDataLevel = 10,
  ReportGroup =	11,
  ReportHeaderBand = 12,
  ReportDataBand = 13,
  ReportFooterBand = 14,
  HTML_UOL = 15
};

/// <summary>
/// Values are fixed integers. The mixed wplay and wp prefixes are real member names, so code that
/// refers to them must spell them exactly.
/// </summary>
public enum LayoutMode : int
{
  wplayNormal = 0,
  wpWordWrapView = 1,
  wplayShowManualPageBreaks = 2,
  wplayPageGap = 3,
  wplayExtendedPageGap = 4,
  wplayShrunkenLayout = 5,
  wplayLayout = 6,
  wplayFullLayout = 7,
  wpDualPageView = 8,
  wpThumbNailView = 9
};

/// <summary>
/// Default is 0, so a field of this type left uninitialized reads as Default rather than None.
/// </summary>
public enum MemoCursor : int
{
  Default = 0,
  None	= 1,
  Arrow = 2,
  Cross	= 3,
  IBeam	= 4,
  SizeNESW = 5,
  Undef	= 6,
  SizeNS = 7,
  SizeNWSE = 8,
  SizeWE = 9,
  UpArrow = 10,
  HourGlass = 11,
  Drag = 12,
  NoDrop = 13,
  HSplit = 14,
  VSplit = 15,
  MultiDrag = 16,
  SQLWait = 17,
  No = 18,
  AppStart = 19,
  Help = 20,
  HandPoint = 21,
  Size = 22
};

/// <summary>
/// Numbered from 0 to 11 with no gaps, so a loop from wpHiddenText to wpFieldTextObjects visits
/// every member once.
/// </summary>
public enum SpecialTextSel : int
{ 
  wpHiddenText = 0,
  wpFootnote = 1,
  wpInsertpoints = 2,
  wpHyperlink = 3,
  wpSPANStyle = 4,
  wpAutomaticText = 5,
  wpProtectedText = 6,
  wpBookmarkedText = 7,
  wpInsertedText = 8,
  wpDeletedText = 9,
  wpWordHighlight = 10,
  wpFieldTextObjects = 11
};

	/// <summary>
	/// The Guid is the interface id the runtime uses when querying the native object, so changing
	/// it breaks every cast to this interface.
	/// </summary>
	[ComImport,
	Guid("68402602-9579-4833-ACCF-87C08445D09D"),
	TypeLibType(0x1040)]

	public interface IWPTextObj
	{
		/// <summary>
		/// InternalCall marks a member with no managed body. The runtime forwards the call to the
		/// COM object, and because PreserveSig is absent, a failing HRESULT is thrown as an
		/// exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(201)]
		void _SetObjType([In] int Value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(202)]
		void MoveCursor([In] int Mode);

		/// <summary>
		/// The DispId appears on the property and on both accessors. Get and set share id 203, so
		/// late-bound callers choose the direction through invoke flags.
		/// </summary>
		[DispId(203)]
		string EmbeddedText
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(203)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(203)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(204)]
		string StyleName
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
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(205)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(205)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(206)]
		string Command
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(206)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(206)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Stream is marshaled as a bare IUnknown, so any COM object can be passed. As with the
		/// other bool members, the result is marshaled as VARIANT_BOOL by default for COM methods.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(207)]
		bool LoadFromStream(
			[In] [MarshalAs(UnmanagedType.BStr)] string FileExt,
			[In] [MarshalAs(UnmanagedType.IUnknown)] object Stream);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(208)]
		bool LoadFromFile([In] [MarshalAs(UnmanagedType.BStr)] string filename);

		[DispId(209)]
		int Width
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
		int Height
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
		int RelX
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(211)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(211)]
			[param: In]
			set;
		}

		[DispId(212)]
		int RelY
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(212)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(212)]
			[param: In]
			set;
		}

		[DispId(213)]
		int PositionMode
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(213)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(213)]
			[param: In]
			set;
		}

		[DispId(214)]
		int Wrap
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(214)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(214)]
			[param: In]
			set;
		}

		[DispId(215)]
		int Frame
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(215)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(215)]
			[param: In]
			set;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(216)]
		void Select([In] int Mode);

		[DispId(217)]
		string Params
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(217)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(217)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(218)]
		int Mode
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(218)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(218)]
			[param: In]
			set;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(219)]
		int Contents_Width();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(220)]
		int Contents_Height();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(221)]
		bool Contents_Edit();

		/// <summary>
		/// Returns a string rather than void. The returned BSTR is converted to a managed string
		/// and freed by the marshaler.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(222)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Contents_SaveToFile([In] [MarshalAs(UnmanagedType.BStr)] string filename);

		[DispId(223)]
		string Contents_Filename
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(223)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(223)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// ID is a plain int. No enum in this namespace is tied to it, so its values come from the
		/// component's own numbering, and GetProp below reads by the same ID.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(224)]
		void SetProp(
			[In] int ID,
			[In] [MarshalAs(UnmanagedType.BStr)] string Value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(225)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetProp([In] int ID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(226)]
		void ScaleSize(
			[In] int BestWidth,
			[In] int BestHeight,
			[In] int Percent);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(227)]
		bool MoveToPage(
			[In] int PageNr,
			[In] int X,
			[In] int Y);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(229)]
		void Clear();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(230)]
		int GetPtr();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(231)]
		bool MakeEndTag([In] int PtrOfStartTag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(232)]
		bool SetPtr([In] int ObjectPtr);

		/// <summary>
		/// Data is in/out. The current string is sent as a BSTR and the variable may be replaced by
		/// the one the call returns, so pass an initialized string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(233)]
		void GetEmbText(
			[In] [MarshalAs(UnmanagedType.BStr)] string Format,
			[In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Data);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(234)]
		void SetEmbText(
			[In] [MarshalAs(UnmanagedType.BStr)] string Data,
			[In] [MarshalAs(UnmanagedType.BStr)] string Format);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(235)]
		int GetParentParPtr();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(236)]
		int GetParentParPos();

		[DispId(237)]
		string wpcss
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(237)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(237)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Read-only. The int from the native side is cast to TextObjTypes without checking it, so
		/// a value outside 0 to 13 arrives as an unnamed enum value.
		/// </summary>
		[DispId(238)]
		TextObjTypes ObjType
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(238)]
			get;
		}
			
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(239)]
		void ShowHint([In] int Mode, [In] [MarshalAs(UnmanagedType.BStr)] string Text);

		[DispId(240)]
		int IntParam
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(240)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(240)]
			[param: In]
			set;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(241)]
		void DeleteObj();

		/// <summary>
		/// Id 228 is declared here, after 241. For direct vtable calls the declaration position,
		/// not the DispId, picks the slot, so members of these interfaces must not be reordered or
		/// removed.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(228)]
		int GetContentsID();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(242)]
		bool SetContentsID([In] int ID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(243)]
		void SetFieldProp(
			[In] int ID,
			[In] [MarshalAs(UnmanagedType.BStr)] string Text);

		/// <summary>
		/// Returns a bool alongside the in/out Value, so callers should check the bool before
		/// trusting whatever Value holds afterwards.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(244)]
		bool GetFieldProp(
			[In] int ID,
			[In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Value);

		/// <summary>
		/// One entry point takes an int ID, an int param and a string, so each command chooses
		/// which of the two arguments it reads.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(245)]
		bool ObjCommand(
			[In] int ID,
			[In] int param,
			[In] [MarshalAs(UnmanagedType.BStr)] string StrParam);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(246)]
		bool Contents_LoadFromFile([In] [MarshalAs(UnmanagedType.BStr)] string filename);
	}
	/// <summary>
	/// Zero is named undefined, so a zero-initialized MemoIProp is distinguishable from the three
	/// real choices.
	/// </summary>
	public enum MemoIProp : int
	{
		undefined = 0,
		TextCursor = 1,
		HyperlinkCursor = 2,
		TextObjectCursor = 3
	};

	/// <summary>
	/// ObjType returns values of this enum. wpobjCustom is 0, so default(TextObjTypes) equals
	/// wpobjCustom.
	/// </summary>
	public enum TextObjTypes : int
	{
		wpobjCustom = 0,
		wpobjMergeField = 1,
		wpobjHyperlink = 2,
		wpobjBookmark = 3,
		wpobjTextProtection	= 4,
		wpobjSPANStyle = 5,
		wpobjCode = 6,
		wpobjTextObject = 7,
		wpobjReference = 8,
		wpobjPageSize = 9,
		wpobjPageProps = 10,
		wpobjFootnote = 11,
		wpobjImage = 12,
		wpobjHorizontalLine	= 13
	};

	/// <summary>
	/// Three states instead of bool. tsIgnore is 0, so a zero-initialized value leaves a setting
	/// alone rather than forcing true or false.
	/// </summary>
	public enum ThreeState : int
	{
		tsIgnore = 0,
		tsTrue = 1,
		tsFalse = 2
	};


	/// <summary>
	/// Same attribute pattern as IWPTextObj. Only the Guid differs, and that Guid decides which
	/// interface the cast requests.
	/// </summary>
	[ComImport,
	Guid("E67714A5-920B-4D7C-ADC9-E69771B837AF"),
	TypeLibType(0x1040)]

	public interface IWPTextWriter
	{
		/// <summary>
		/// Format has only a getter, so callers can read it but cannot set it through this
		/// interface.
		/// </summary>
		[DispId(201)]
		string Format
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(201)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(202)]
		string SavePath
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

		[DispId(203)]
		string SaveName
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(203)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;

			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(203)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Text is copied into a new BSTR for the call, so changes the callee makes are not seen in
		/// the managed string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(204)]
		void WriteString([In] [MarshalAs(UnmanagedType.BStr)] string Text);

		/// <summary>
		/// Both arguments are passed by value as 32-bit integers, and the call returns nothing to
		/// report failure except through an HRESULT exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(205)]

		void WriteData([In] uint Data, [In] int DataLen);
	}

	/// <summary>
	/// Sequential layout keeps fields in declared order, so this order must match the native record
	/// field for field.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct TCOMEditDataCommand
	{
		public int ComID;
		public int Param;
		public int Param2;
		public int Param3;
		public uint UParam;
		public int BufType;
		public int BufSize;
		public int Buffer;
		public int Editor;
		public int GUIElement;
		public int BufType2;
		public int BufSize2;
		public int Buffer2;
		public int ResultValue;
		public WPErrNr ErrorCode;
		public int Options;
	};

	/// <summary>
	/// Four 4-byte fields with no padding make this 16 bytes in declared order: magic at offset 0,
	/// olddata at 4, A at 8 and B at 12.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct TEditClassParam
	{
		public int magic;
		public uint olddata;
		public uint A;
		public uint B;
	};
}
