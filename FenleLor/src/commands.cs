/*
 * Collects the integer codes used to talk to the editor as constants on one class, grouped by
 * region: message numbers, function group codes, per-group command codes, GUI setting codes,
 * program interface commands and report stage values. The WMP_ and MSGWPDLL_ values are computed
 * from WMP_DLLBASE, so they move together with it, while the other groups are literal numbers.
 * Every value is a compile-time constant, and the public ones are copied into any assembly that
 * uses them, so changing one needs those assemblies rebuilt. The class holds no state and no
 * methods.
 */
namespace FenleLor
{
    /// <summary>
    /// All definitions related to the dll handling
    /// </summary>
    public class commands
    {
        #region Message definitions
        /// <summary>
        /// Base value 1029 for every WMP_ and MSGWPDLL_ constant below, each of which adds a fixed
        /// offset to it. Changing it shifts all of them at once: WMP_EXCOMMAND is 1030 and
        /// MSGWPDLL_FOCUS is 1062 with the current base.
        /// </summary>
        internal const int WMP_DLLBASE     = 1024+5;
		internal const int WMP_EXCOMMAND   = WMP_DLLBASE+1;
		/// <summary>
		/// Public although its base is internal. Its value, 1031, is still usable outside the
		/// assembly because the constant is evaluated at compile time.
		/// </summary>
		public  const int WMP_SETIPROP     = WMP_DLLBASE+2;
		/// <summary>
		/// Property codes for the first editor run from 1 to 17 without gaps. The ED2 set below
		/// repeats the same order with 100 added.
		/// </summary>
		public  const int WIPR_ED1_PAGE_WIDTH    = 1;
		public  const int WIPR_ED1_PAGE_HEIGHT   = 2;
		public  const int WIPR_ED1_PAGE_LEFT_MARGIN  = 3;
		public  const int WIPR_ED1_PAGE_RIGHT_MARGIN = 4;
		public  const int WIPR_ED1_PAGE_TOP_MARGIN   = 5;
		public  const int WIPR_ED1_PAGE_BOTTOM_MARGIN= 6;
		public  const int WIPR_ED1_PAGE_HEADER_MARGIN   = 7;
		public  const int WIPR_ED1_PAGE_FOOTER_MARGIN   = 8;
		public  const int WIPR_ED1_PAGE_DRAW_MODE   = 9;
		public  const int WIPR_ED1_PAGE_LINE_MODE   = 10;
		public  const int WIPR_ED1_PAGE_LINEOFFSET_LEFT   = 11;
		public  const int WIPR_ED1_PAGE_LINEOFFSET_RIGHT   = 12;
		public  const int WIPR_ED1_PAGE_LINEOFFSET_TOP   = 13;
		public  const int WIPR_ED1_PAGE_LINEOFFSET_BOTTOM   = 14;
		public  const int WIPR_ED1_PAGES_MINCOUNT    = 15;
		public  const int WIPR_ED1_PAGES_MAXCOUNT    = 16;
		public  const int WIPR_ED1_PAGES_COUNT    = 17;
		/// <summary>
		/// Each second-editor code is the matching ED1 code plus 100. For example,
		/// WIPR_ED2_PAGE_TOP_MARGIN is 5 + 100 = 105, so adding a property to only one list breaks
		/// that pattern.
		/// </summary>
		public  const int WIPR_ED2_PAGE_WIDTH    = 101;
		public  const int WIPR_ED2_PAGE_HEIGHT   = 102;
		public  const int WIPR_ED2_PAGE_LEFT_MARGIN  = 103;
		public  const int WIPR_ED2_PAGE_RIGHT_MARGIN = 104;
		public  const int WIPR_ED2_PAGE_TOP_MARGIN   = 105;
		public  const int WIPR_ED2_PAGE_BOTTOM_MARGIN= 106;
		public  const int WIPR_ED2_PAGE_HEADER_MARGIN   = 107;
		public  const int WIPR_ED2_PAGE_FOOTER_MARGIN   = 108;
		public  const int WIPR_ED2_PAGE_DRAW_MODE   = 109;
		public  const int WIPR_ED2_PAGE_LINE_MODE   = 110;
		public  const int WIPR_ED2_PAGE_LINEOFFSET_LEFT   = 111;
		public  const int WIPR_ED2_PAGE_LINEOFFSET_RIGHT   = 112;
		public  const int WIPR_ED2_PAGE_LINEOFFSET_TOP   = 113;
		public  const int WIPR_ED2_PAGE_LINEOFFSET_BOTTOM   = 114;
		public  const int WIPR_ED2_PAGES_MINCOUNT    = 115;
		public  const int WIPR_ED2_PAGES_MAXCOUNT    = 116;
		public  const int WIPR_ED2_PAGES_COUNT    = 117;

        /// <summary>
        /// Offsets 11 to 15 give 1040 to 1044. Offsets 3 to 10 are not used by any constant in this
        /// class.
        /// </summary>
        public const int WMP_EDCOMMAND     = WMP_DLLBASE+11;
        public const int WMP_EDbCOMMAND    = WMP_DLLBASE+12;
        public const int WMP_EDCOMMANDSTR  = WMP_DLLBASE+13;
        public const int WMP_EDbCOMMANDSTR = WMP_DLLBASE+14;
        public const int WMP_EDUCOMMANDSTR = WMP_DLLBASE+15;
        /// <summary>
        /// Offset 16 is skipped, so these three are 1046, 1047 and 1048.
        /// </summary>
        internal const int WMP_EDCOMMAND_COMINT = WMP_DLLBASE+17;
        internal const int WMP_SYS_DETACH_DATA = WMP_DLLBASE+18;
        internal const int WMP_SYS_ATTACH_DATA = WMP_DLLBASE+19;
        /// <summary>
        /// Offsets 32 and 33 give 1061 and 1062, well apart from the other offset constants.
        /// </summary>
        internal const int MSGWPDLL_NOTIFY=WMP_DLLBASE+32;
        internal const int MSGWPDLL_FOCUS=WMP_DLLBASE+33;
		/// <summary>
		/// MSGID_ values are small literal numbers, not offsets from WMP_DLLBASE. Values 14 and 17
		/// to 24 are not defined here, and only some of these IDs are public.
		/// </summary>
		public const int MSGID_CtrlSpaceKey = 12;
		public const int MSGID_ShiftCtrlTab = 13;
		internal const int MSGID_Click = 15;
		internal const int MSGID_DblClick = 16;
		internal const int MSGID_QueryDrag_DoIt = 25;
		internal const int MSGID_QueryDrag_DontDoIt = 26;
		public const int MSGID_ChangeLastFileName = 27;
		public const int MSGID_ChangeModified = 28;
        #endregion

        #region Function code definitions
        /// <summary>
        /// Group codes step through 10, 100, 1000 and 9000. WPDLL_COM has the same value, 9000, as
        /// WPDLL_COM_REFORMAT, the first program interface command.
        /// </summary>
        internal const int WPDLL_SYS   = 10;
        internal const int WPDLL_DATA  = 100;
        internal const int WPDLL_GUI   = 1000;
        internal const int WPDLL_COM   = 9000;
        #endregion

        #region WPDLL_SYS commands
        /// <summary>
        /// System command codes start at 13 and leave 21 to 25, 32, 34, 35 and 46 undefined here.
        /// WPSYS_WPAppServerMode and WPSYS_SETMSGWINDOW are the only public ones.
        /// </summary>
        internal const int WPSYS_VERSION         = 13;
        internal const int WPSYS_PDFVERSION      = 14;
        internal const int WPSYS_POSSIBILITIES   = 15;
        internal const int WPSYS_SETLICNAME      = 16;
        internal const int WPSYS_SETLICKEY       = 17;
        internal const int WPSYS_SETLICCODE      = 18;
        internal const int WPSYS_SETLICFLAGS     = 19;
        internal const int WPSYS_SETEVENTS       = 20;
        internal const int WPSYS_ABOUTBOX        = 26;
        internal const int WPSYS_CLEAR           = 27;
        internal const int WPSYS_SETLANGUAGE     = 28;
        internal const int WPSYS_SETSPLITTERPOS  = 29;
        internal const int WPSYS_GETSHOWHINT     = 30;
        internal const int WPSYS_SETSHOWHINT     = 31;
        internal const int WPSYS_SETBORDERWIDTH  = 33;
        internal const int WPSYS_GETATTRHELPER   = 36;
        internal const int WPSYS_AddLicense      = 37;
        internal const int WPSYS_WPAGETFLAGS     = 38;
        internal const int WPSYS_WPASETFLAGS     = 39;
        internal const int WPSYS_GETITEMLIST      = 40;
        internal const int WPSYS_FLDLST_CLEAR     = 41;
        internal const int WPSYS_FLDLST_ADD       = 42;
        public const int WPSYS_WPAppServerMode   = 43;
        public const int WPSYS_SETMSGWINDOW      = 44;
        internal const int WPSYS_SetQueryDragDoIt = 45;
        internal const int WPSYS_GETINTERFACE      = 47;
        internal const int WPSYS_GETEVENTINTERFACE = 48;

        // LW=2 Control
        internal const int WPDLL_SET_INITXML      = 101;
        /// <summary>
        /// Editor setup codes continue from 101 up to 108 with no gaps.
        /// </summary>
        internal const int WPDLL_GET_INITXML      = 102;
        internal const int WPDLL_EDITORMODE       = 103;
        internal const int WPDLL_EDITOREXTENSION  = 104;
        internal const int WPDLL_XEDITMODE        = 105;
        internal const int WPDLL_EDITOROPTION     = 106;
        internal const int WPDLL_EDITORGUIPASSWD  = 107;
        internal const int WPDLL_EDITOR_SETLAYOUT = 108;

        /// <summary>
        /// Codes 109 to 115 follow straight on, and the data codes resume at 116. Together they
        /// form one run from 101 to 121, with only 120 missing.
        /// </summary>
        internal const int WPDLL_EDITORAPPENDIMGPACK   = 109;
        internal const int WPDLL_EDITORLOADXMLPACK     = 110;
        internal const int WPDLL_EDITORLOADXMLFromIMGPack = 111;
        internal const int WPDLL_EDITORLOADXMLFromString  = 112;
        internal const int WPDLL_EDITORSETXMLPATH      = 113;
        internal const int WPDLL_EDITORSELECTXML       = 114;
        internal const int WPDLL_EDITORSELECTXMLEd2    = 115;
        #endregion

        #region WPDLL_DATA
        internal const int WPDLL_DATA_GETSTRING    = 116;	// <- NIL
        internal const int WPDLL_DATA_GETSTRINGW   = 117;	// <- NIL
        internal const int WPDLL_DATA_GETXML       = 118;	// <- NIL
        internal const int WPDLL_DATA_SETXML       = 119;	// -> 2 bytes < STREAM >
        /// <summary>
        /// Value 120, between WPDLL_DATA_SETXML and this code, is not defined here.
        /// </summary>
        internal const int WPDLL_DATA_XMLUPDATE    = 121;	// <- 2 bytes < STREAM >

        /// <summary>
        /// Codes 141 to 147 run without gaps. The three WPDLL_COM_ names here lie in the 100 range,
        /// not among the 9000 program interface codes.
        /// </summary>
        internal const int WPDLL_LOAD_BITMAP1      = 141;	
        internal const int WPDLL_LOAD_BITMAP2      = 142;	
        internal const int WPDLL_LOAD_WATERMARK    = 143;	
        internal const int WPDLL_COM_CurrMemo      = 144;
        internal const int WPDLL_COM_Memo1         = 145;
        internal const int WPDLL_COM_Memo2         = 146;
        internal const int WPDLL_COM_Report        = 147;
        /// <summary>
        /// The only public codes in this region, 906 and 907, lie well outside the 100 to 147 run.
        /// </summary>
        public const int WPDLL_SetEDITORGUI        = 906;
        public const int WPDLL_SetCUSTOMSPELL_EVENT= 907;
        #endregion

		#region Definitions for the standard GUI
		/// <summary>
		/// Codes 1001 to 1007 sit just above WPDLL_GUI (1000), and 1002, 1003 and 1005 are not
		/// defined here.
		/// </summary>
		internal const int WPDLL_EDITORGUI = 1001;			// -> unsigned integer with one of the following bit values
		internal const int WPDLL_EDITORGUILAYOUTMODE = 1004;// -> byte mode -1=loose, 0=1piece, 1=3 pieces
		internal const int WPDLL_EDITOR_DISABLEOPTIONS = 1006;	// -> unsigned integer with one of the following bit values
		internal const int WPDLL_EDITOR_ENABLEOPTIONS = 1007;// -> unsigned integer with one of the following bit values
		#endregion

        #region command/program interface
        /// <summary>
        /// Program interface commands start at the WPDLL_COM value 9000 and are all internal up to
        /// 9119.
        /// </summary>
        internal const int WPDLL_COM_REFORMAT= 9000;
        internal const int WPDLL_COM_TEXT_CLEAR = 9015;
        internal const int WPDLL_COM_TEXT_CLEARBODY = 9016;
        internal const int WPDLL_COM_TEXT_BACKUP = 9017;
        internal const int WPDLL_COM_TEXT_RESTORE = 9018;
        internal const int WPDLL_COM_TEXT_BEGINENDPRINT = 9021;
        internal const int WPDLL_COM_TEXT_PRINT = 9022;
        internal const int WPDLL_COM_TEXT_SELECTPRINTER = 9023;
        internal const int WPDLL_COM_TEXT_PRINTDIA = 9024;
        internal const int WPDLL_COM_TEXT_DIALOG = 9025;
        internal const int WPDLL_COM_TEXT_LOADFILE = 9026;
        internal const int WPDLL_COM_TEXT_SAVEFILE = 9027;
        internal const int WPDLL_COM_TEXT_LOADSTR = 9028;
        internal const int WPDLL_COM_TEXT_SAVESTR = 9029;
        internal const int WPDLL_COM_CurrPar = 9039;
        internal const int WPDLL_COM_CurrParAttr = 9040;
        internal const int WPDLL_COM_CurrAttr = 9041;
        internal const int WPDLL_COM_CurrSelAttr = 9042;
        internal const int WPDLL_COM_CurrTextstyle = 9043;
        internal const int WPDLL_COM_CurrTextstyleAttr = 9044;
        internal const int WPDLL_COM_GetPageSize = 9045;
        internal const int WPDLL_COM_GetCurrObj = 9046;
        internal const int WPDLL_COM_GetCurrSelObj = 9047;
        internal const int WPDLL_COM_SpecialTextAttr = 9048;
        internal const int WPDLL_COM_SELECTEDITOR = 9050;
        internal const int WPDLL_COM_MERGETEXT = 9052;
        internal const int WPDLL_COM_ProcessWPA = 9056;
        internal const int WPDLL_COM_CheckWPA = 9057;
        internal const int WPDLL_COM_TextCursor = 9062;
        internal const int WPDLL_COM_PDFCreator = 9063;
        internal const int WPDLL_COM_TextAttr = 9064;
        internal const int WPDLL_COM_GetIDWPA = 9065;
        internal const int WPDLL_COM_GetExceptionList = 9066;
        internal const int WPDLL_COM_GetMAPI = 9067;
        internal const int WPDLL_COM_GetSPELL = 9068;
        /// <summary>
        /// Numbering jumps here from 9068 to 9108, then again to 9111 and to 9119.
        /// </summary>
        internal const int WPDLL_COM_DrawToHDC = 9108;
        internal const int WPDLL_COM_DrawToBitmap = 9109;
        internal const int WPDLL_COM_CreateReport = 9111;
        internal const int WPDLL_COM_GETINTERFACE = 9112;

        // LW=2 : protected Text
        internal const int WPDLL_COM_PROTECTEDTEXT = 9119;

        // New in 1.50 , Spellmanager is now accessable via command
        public const int WPDLL_COM_SPELLCTRL = 9500;
		/// <summary>
		/// Together with WPDLL_COM_SPELLCTRL these public codes run from 9500 to 9506 without gaps,
		/// apart from the internal commands below 9120.
		/// </summary>
		public const int WPDLL_COM_DialogBackground = 9501;
		public const int WPDLL_COM_ToolbarDesign = 9502;
		public const int WPDLL_COM_ToolBarColorFrom = 9503;
		public const int WPDLL_COM_ToolBarColorTo = 9504;
		public const int WPDLL_COM_SetHorzBack = 9505;
		public const int WPDLL_COM_SetVertBack = 9506;
        #endregion

        #region data structures
		/// <summary>
		/// Report stage values are 0, 1, 3, 5, 6 and 8. Values 2, 4 and 7 are not defined here, so
		/// code must not assume the stages are consecutive.
		/// </summary>
		public const int REP_BeforeProcessGroup = 0;
		public const int REP_PrepareText = 1;
		public const int REP_PrepareHeader = 3;
		public const int REP_AfterProcessGroupData = 5;
		public const int REP_PrepareFooter = 6;
		public const int REP_AfterProcessGroup = 8;
        #endregion
    }// class commands
}// FenleLor
