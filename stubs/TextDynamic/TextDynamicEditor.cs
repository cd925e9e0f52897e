// Stand-in for the word-processor engine (the TextDynamic DLL whose path WPDLLInt reads from
// HKCU\Software\EvteMex\TextDynamic\path). One object is one editor: it keeps the text it is
// given as plain text, loads and saves it, counts it, and raises the text events on the
// wrapper's event sink. Layout, printing, dialogs, styles and objects are the real engine's
// work: those calls keep their settings or answer empty.
namespace TextDynamic
{
    using System;
    using System.IO;
    using System.Text;
    using FenleLor;

    /// <summary>
    /// Keeps one editor's text as a plain string, and every change made through Text, SelText or
    /// the Load methods goes through ChangeText. ChangeText lets the event sink veto the change
    /// through OnChangingText, then stores the text, sets Modified and raises OnChangeText.
    /// LoadFromFile also records LastFileName, clears Modified and raises OnLoadText. A whole-text
    /// SaveToFile records the name and clears Modified too, while Clear empties the text without
    /// asking the sink first.
    /// </summary>
    public class TextDynamicEditor : IWPMemoInt
    {
        private readonly int intEditor;
        private readonly IWPDLLIntEvents objEvents;
        private string strText = "";

        public TextDynamicEditor(int Editor, IWPDLLIntEvents Events)
        {
            intEditor = Editor;
            objEvents = Events;
            TextReadFormat = "AUTO";
            TextWriteFormat = "AUTO";
            DefaultIOFormat = "AUTO";
            LastFileName = "";
            InitialDir = "";
            Zooming = 100;
            WordWrap = true;
        }

        #region Text

        /// <summary>
        /// Replaces (or, with Insert, appends to) the text, asking the wrapper first and telling
        /// it afterwards, as the engine does for every change.
        /// </summary>
        private bool ChangeText(string Value, bool Insert)
        {
            bool blnAllow = true;
            objEvents.OnChangingText(intEditor, ref blnAllow);
            if (!blnAllow)
                return false;
            strText = Insert ? strText + (Value ?? "") : (Value ?? "");
            Modified = true;
            objEvents.OnChangeText(intEditor);
            return true;
        }

        public string Text
        {
            get { return strText; }
            set { ChangeText(value, false); }
        }

        /// <summary>
        /// The stand-in has no selection: the cursor stands at the end of the text.
        /// </summary>
        public string SelText
        {
            get { return ""; }
            set { ChangeText(value, true); }
        }

        public bool LoadFromString(string Data, bool Insert, string FormatStr)
        {
            // FormatStr is ignored in this stub: the data is kept as given instead of being read
            // in the named format as the engine does. Insert appends at the end of the text
            // because there is no cursor.
            return ChangeText(Data, Insert);
        }

        public string SaveToString(bool OnlySelection, string FormatStr)
        {
            return OnlySelection ? "" : strText;
        }

        public bool LoadFromVar(object Data, bool Insert, string FormatStr)
        {
            if (Data is byte[])
                return ChangeText(Encoding.UTF8.GetString((byte[])Data), Insert);
            return Data != null && ChangeText(Data.ToString(), Insert);
        }

        public object SaveToVar(bool OnlySelection, string FormatStr)
        {
            return Encoding.UTF8.GetBytes(SaveToString(OnlySelection, FormatStr));
        }

        public bool LoadFromFile(string filename, bool Insert, string FormatStr)
        {
            if (!File.Exists(filename) || !ChangeText(File.ReadAllText(filename), Insert))
                return false;
            LastFileName = filename;
            Modified = false;
            objEvents.OnLoadText(intEditor, filename);
            return true;
        }

        public bool SaveToFile(string filename, bool OnlySelection, string FormatStr)
        {
            bool blnAbort = false;
            if (File.Exists(filename))
                objEvents.OnBeforeOverwriteFile(intEditor, filename, OnlySelection, ref blnAbort);
            if (blnAbort)
                return false;
            // FormatStr is ignored here as well, so the file gets the plain text whatever format
            // is named.
            File.WriteAllText(filename, SaveToString(OnlySelection, FormatStr));
            if (!OnlySelection)
            {
                LastFileName = filename;
                Modified = false;
            }
            return true;
        }

        public void Clear(bool KeepHeaderFooter, bool KeepStyles)
        {
            // KeepHeaderFooter and KeepStyles are ignored in this stub, which holds neither
            // headers, footers nor styles.
            strText = "";
            Modified = false;
            objEvents.OnClear(intEditor);
        }

        public void AppendOtherText(int Mode) { }
        public void DeleteTrailingSpaces(bool EmptyFields) { }
        public void DeleteLeadingSpace(bool EmptyFields, bool InFirstPar) { }
        public void DeleteParWithCondition(int Condition) { }
        public void DeletePage(int PageNr) { }
        public void MergeText(string FieldName) { }

        /// <summary>
        /// Counts the plain text; there is one page, and no tables or images.
        /// </summary>
        public void Statistic(int Mode, out int Pages, out int Paragraphs, out int Lines, out int Tables, out int Rows, out int Images, out int Words, out int Letters, out int Characters)
        {
            // Mode is ignored in this stub. Each line break starts a paragraph, so text ending in
            // a break counts one more, empty, paragraph.
            string[] arrPars = strText.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
            Pages = 1;
            Paragraphs = arrPars.Length;
            // Nothing wraps in this stub, so Lines always equals Paragraphs, unlike the engine,
            // which counts the lines of its layout.
            Lines = arrPars.Length;
            Tables = 0;
            Rows = 0;
            Images = 0;
            Words = strText.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
            Letters = 0;
            foreach (char c in strText)
                if (char.IsLetterOrDigit(c))
                    Letters++;
            Characters = strText.Length;
        }

        public bool Modified { get; set; }
        public bool Readonly { get; set; }
        public string LastFileName { get; set; }
        public string TextReadFormat { get; set; }
        public string TextWriteFormat { get; set; }
        public string DefaultIOFormat { get; set; }
        public string InitialDir { get; set; }

        #endregion

        #region Settings kept for the wrapper

        public LayoutMode LayoutMode { get; set; }
        public AutoZoom AutoZoom { get; set; }
        public bool Hidden { get; set; }
        public bool Focussed { get; set; }
        public int EditingMode { get; set; }
        public int Zooming { get; set; }
        public int CurrentZooming { get { return Zooming; } }
        public EditorGUI GUIMode { get; set; }
        public int TopOffset { get; set; }
        public int ColorPaper { get; set; }
        public int ColorDesktop { get; set; }
        public int ColorHighlight { get; set; }
        public int ColorHighlightText { get; set; }
        public bool ShowFields { get; set; }
        public bool WordWrap { get; set; }
        public bool FormCompletion { get; set; }

        private readonly System.Collections.Generic.Dictionary<string, string> dicRTFVariables = new System.Collections.Generic.Dictionary<string, string>();
        private readonly System.Collections.Generic.Dictionary<int, string> dicInitialPaths = new System.Collections.Generic.Dictionary<int, string>();

        public string GetRTFVariable(string Name)
        {
            string strValue;
            return dicRTFVariables.TryGetValue(Name, out strValue) ? strValue : "";
        }

        public void SetRTFVariable(string Name, string Value) { dicRTFVariables[Name] = Value; }

        public string GetInitialPath(int ID)
        {
            string strValue;
            return dicInitialPaths.TryGetValue(ID, out strValue) ? strValue : "";
        }

        public void SetInitialPath(int ID, string Value) { dicInitialPaths[ID] = Value; }

        #endregion

        #region Engine work the stand-in does not do

        // Paragraphs, attributes, objects, blocks, reports and pages: the stand-in has none.
        public IWPTextCursor TextCursor { get { return null; } }
        public IWPParInterface CurrPar { get { return null; } }
        public IWPAttrInterface CurrParAttr { get { return null; } }
        public IWPAttrInterface CurrAttr { get { return null; } }
        public IWPAttrInterface CurrSelAttr { get { return null; } }
        public IWPParInterface CurrStyle { get { return null; } }
        public IWPAttrInterface CurrStyleAttr { get { return null; } }
        public IWPPageSize PageSize { get { return null; } }
        public IWPTextObj CurrObj { get { return null; } }
        public IWPTextObj CurrSelObj { get { return null; } }
        public IWPPrintParameter PrintParameter { get { return null; } }
        public IWPDataBlock ActiveText { get { return null; } }
        public IWPLabelDef LabelDef { get { return null; } }
        public IWPPageSizeList PageSizeList { get { return null; } }
        public IWPAttrInterface DefaultAttr { get { return null; } }
        public IWPReportBand CurrBand { get { return null; } }
        public IWPReportBand CurrGroup { get { return null; } }
        public IWPCharacterAttr SpecialTextAttr(SpecialTextSel Select) { return null; }
        public IWPDataBlock BlockFind(DataBlockKind Kind, DataBlockRange Range, string Name, int SectionID) { return null; }
        public IWPDataBlock BlockAdd(DataBlockKind Kind, DataBlockRange Range, string Name, int SectionID) { return null; }
        public IWPDataBlock BlockAppend(DataBlockKind Kind) { return null; }
        public IWPTextObj GetObjAtXY(int X, int Y, int TypeMask, int Mode) { return null; }
        public IWPNumberStyle GetNumberStyle(int ID, int Mode, int Level) { return null; }
        public int FindHeader(int Range, string Name) { return -1; }
        public bool SelectFirstParGlobal() { return false; }
        public void SelectStyle(string StyleName) { }
        public void DeleteStyle(string StyleName) { }
        public void RTFDataAdd(string Name, string Caption) { }
        public bool RTFDataSelect(string Name) { return false; }
        public void RTFDataDelete(string Name) { }
        public void RTFDataAppendTo(string Name, int Options) { }
        public void EnumParagraphs(bool OnlyActiveText, int EventParam) { }
        public void EnumSelParagraphs(bool OnlyCompletePars, bool ControlParsToo, int EventParam) { }
        public void EnumParStyles(int EventParam) { }
        public int EnumTextObj(TextObjTypes ObjType, bool OnlyActiveText, string NameStartsWith, int EventParam) { return 0; }
        public void EnumParSiblings(bool FromStart, int EventParam) { }
        public void Tables_WidthPC(bool Enable) { }
        public void Tables_WidthFixed() { }

        // Commands and properties by number: none is known to the stand-in.
        public int SetBProp(BPropSel Group, int ID, int Value) { return 0; }
        public int SetIProp(int ID, int Value) { return 0; }
        public int TextCommand(int ComID, int paramA, int paramB) { return 0; }
        public string TextCommandStr(int ComID, int param, string StrParam) { return ""; }
        public int PtrCommand(int PtrComID, int PtrValue, int param, string StrParam) { return 0; }

        // Actions (wpa): the stand-in offers none, so every name is unknown (-1).
        public int wpaCheck(string WPA) { return -1; }
        public int wpaGetID(string Name) { return -1; }
        public bool wpaExec(int wpaID, string param) { return false; }
        public bool wpaProcess(string wpaName, string param) { return false; }
        public bool wpaGetCaption(int wpaID, ref string Name, ref string Caption, ref string Hint) { return false; }
        public bool wpaSetCaption(int wpaID, string Caption, string Hint) { return false; }
        public string wpaGetFlags() { return ""; }
        public void wpaSetFlags(int Start, int Count, string AllFlags) { }

        // Screen, layout, clipboard, printing, dialogs and files other than text.
        public void GetXY(int Mode, ref int X, ref int Y) { }
        public void ClientToScreen(ref int X, ref int Y) { }
        public void ScreenToClient(ref int X, ref int Y) { }
        public int GetMouseXY(out int PageNr, out int PageX, out int PageY) { PageNr = 0; PageX = 0; PageY = 0; return 0; }
        public bool GetPosAtXY(int X, int Y, int Mode, out int CPPos) { CPPos = 0; return false; }
        public void ReformatAll(bool InitAll, bool Repaint) { }
        public void Reformat() { }
        public void Activate() { }
        public void DebugShowParProps() { }
        public void CopyToClipboard() { }
        public void CutToClipboard() { }
        public void PasteFromClipboard() { }
        public void Print() { }
        public void PrintPages(int FromPage, int ToPage) { }
        public bool Load(string InitPath, string Filter) { return false; }
        public bool Save(string InitPath, string Filter) { return false; }
        public bool SaveAs(string InitPath, string Filter) { return false; }
        public bool LoadEx(string InitPath, string Filter) { return false; }
        public bool InsertGraphicDialog(string InitPath, string Filter, bool AsLink, int PositionMode) { return false; }
        public bool ShowDialog(DialogID DialogID, string Param1, string Param2) { return false; }
        public int UpdateDialog(int DialogID, int ParmID, int IntValue, string StrValue, int Mode) { return 0; }
        public int ShowContextMenu(int Mode) { return 0; }
        public bool LoadFromStream(object Stream, bool Insert, string FormatStr) { return false; }
        public bool SaveToStream(object Stream, bool OnlySelection, string FormatStr) { return false; }
        public bool SavePageAsMetafile(int PageNr, string filename, int Options, int BackgroundColor) { return false; }
        public int GetPageAsMetafile(int PageNr, int Options) { return 0; }
        public int GetPageAsBitmap(int PageNr, string filename, int Xres, int Yres, int Mode) { return 0; }
        public void SaveStyleSheet(string filename) { }
        public int LoadStyleSheet(string filename) { return 0; }
        public void SaveNumberStyles(string filename) { }
        public int LoadNumberStyles(string filename, int Mode) { return 0; }
        public int PrepareAttachmentList(int Mode, string Path) { return 0; }
        public string GetAttachment(int Index) { return ""; }
        public int SetXMLSchema(string Value, int Mode) { return 0; }
        public string GetXMLTags(int Mode) { return ""; }
        public int ActivateSyntaxHighlighter(int Mode, string param) { return 0; }
        public void InitHTMLMode(int Mode, string ParamStr, int param) { }
        public void SetWYSIWYGMode(int Mode) { }

        #endregion
    }
}
