// ReferencedEnums.cs

using System;

namespace FenleLor
{
	/// <summary>
	/// Defines the option sets for choosing dialogs and configuring an editor. DialogID and
	/// EditorMode hold single choices with explicit numbers, so reordering members leaves their
	/// values unchanged. The four [Flags] enums use power-of-two values meant to be combined with
	/// bitwise OR and tested with AND.
	/// </summary>
	public enum DialogID
	{
		/// <summary>
		/// Numbers do not follow declaration order. For example, Print is 1 and Find is 3, though
		/// both appear further down the list.
		/// </summary>
		Bullet = 14,
		BulletOutlines = 15,
		DocInfo = 35,
		DocVariable = 36,
		ExportToPDF = 22,
		ExportToWord = 21,
		Find = 3,
		INSBookmark = 29,
		INSFields = 30,
		INSGRAPHIC = 25,
		INSGRAPHICLINK = 26,
		INSHyperlink = 28,
		INSSymbol = 23,
		INSTable = 24,
		INSTextBox = 27,
		MessageBox = 39,
		OneStyle = 18,
		Open = 5,
		PageProp = 9,
		PagePropPaperNames =10,
		PagePropPaperTray = 40,
		ParagraphBorder = 16,
		ParagraphProp = 12,
		PDFProperties = 32,
		Preview = 8,
		Print = 1,
		PrintBooklet =34,
		PrinterSetup = 2,
		PrintLabels = 33,
		Replace = 4,
		ReportBands = 31,
		Save = 6,
		SaveAs = 7,
		SectionProp = 11,
		Spellcheck = 19,
		SpellOptions = 20,
		StyleSheet = 17,
		Tabstops = 13,
		WPAbout = 37,
		WPDebug = 38
	}

	/// <summary>
	/// Bits combine, so wpoptNoCopy | wpoptNoPaste gives 16 + 32 = 48. The value 256 is skipped
	/// between wpoptNoPasteRTF and wpoptNoEditHeader, so no member names that bit.
	/// </summary>
	[Flags]
	public enum EditorDisableOpt
	{
		wpoptNoEdit = 1,
		wpoptNoSelect = 2,
		wpoptNoFileDrop = 4, // allow/refuse droppping of files
		wpoptNoDragDrop = 8,
		wpoptNoCopy = 16,
		wpoptNoPaste = 32,
		wpoptNoPasteIMG = 64,
		wpoptNoPasteRTF = 128,
		wpoptNoEditHeader = 512,
		wpoptNoResizeImages = 1024,	// disallow resizing of images with mouse
		wpoptNoResizeTables = 2048,	// disallow resizing of tables/frames with mouse
		wpoptNoResizeColumns = 4096, // disallow resizing of columns with mouse
		wpoptNoResizeRows = 8192
	}

	[Flags]
	public enum EditorEnableOpt
	{
		wpoptDropImgCreatesLinkedImage = 1,
		wpoptDropImgCreatesMovableParObject = 2,
		wpoptDropImgCreatesMovablePageObject = 4,
		wpoptDropImgCreatesNoWrapImage = 8,
		wpoptFormularMode = 16,
		wpoptAllowCreateTableInTable = 32,
		wpoptShowSpecialChars = 64
	}

	/// <summary>
	/// wpguiDontSet occupies bit 1 like the display bits, so it can be OR-ed together with them.
	/// </summary>
	[Flags]
	public enum EditorGUI
	{
		wpguiDontSet = 1,
		wpguiRuler = 2,
		wpguiVertScrollBar = 4,
		wpguiHorzScrollBar = 8,
		wpguiVertRuler = 16,
		wpguiGutter = 32,
		wpguiPanelV1 = 64,
		wpguiPanelV2 = 128,
		wpguiPanelH1 = 256,
		wpguiPanelH2 = 512,
		wpguiUnitsAreInch = 1024
	}

	/// <summary>
	/// Not marked Flags, so the values 0 to 7 are distinct modes to compare for equality, not to
	/// combine.
	/// </summary>
	public enum EditorMode
	{
		wpmodSingleEditor = 0,
		wpmodDoubleEditor = 1,
		wpmodSplitEditor = 2,
		wpmodSplitThumbnails = 3,
		wpmodSplitThumbnailsHorz = 4,
		wpmodDoubleEditorVert = 5,
		wpmodSplitThumbnailsHorz2 = 6,
		wpmodDoubleEditorVert2 = 7,
	}

	/// <summary>
	/// Each bit from 1 to 128 is separate, so all eight set together give 255.
	/// </summary>
	[Flags]
	public enum EditorXMode
	{
		wpmodexToolbar = 1,
		wpmodexToolbarLG = 2,
		wpmodexSpellcheck = 4,
		wpmodexTables = 8,
		wpmodexPDFExport = 16,
		wpmodexReporting = 32,
		wpmodexPremium = 64,
		wpmodexServer = 128
	}
}
