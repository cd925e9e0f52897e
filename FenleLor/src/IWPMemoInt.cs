namespace FenleLor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The engine's interface to one editor (1 or 2), as IWPMemo calls it. Under Mono the engine
    /// object is handed over by WPDLLInt itself, so no type library binding is declared here.
    /// </summary>
    public interface IWPMemoInt
    {
        IWPTextCursor TextCursor { get; }
        int FindHeader(int Range, string Name);
        void GetXY(int Mode, ref int X, ref int Y);
        bool SavePageAsMetafile(int PageNr, string filename, int Options, int BackgroundColor);
        string GetRTFVariable(string Name);
        void SetRTFVariable(string Name, string Value);
        void SelectStyle(string StyleName);
        void DeleteStyle(string StyleName);
        IWPParInterface CurrPar { get; }
        IWPAttrInterface CurrParAttr { get; }
        IWPAttrInterface CurrAttr { get; }
        IWPAttrInterface CurrSelAttr { get; }
        IWPParInterface CurrStyle { get; }
        IWPAttrInterface CurrStyleAttr { get; }
        string Text { get; set; }
        string SelText { get; set; }
        string TextReadFormat { get; set; }
        string TextWriteFormat { get; set; }
        int SetBProp(BPropSel Group, int ID, int Value);
        bool LoadFromFile(string filename, bool Insert, string FormatStr);
        bool SaveToFile(string filename, bool OnlySelection, string FormatStr);
        bool LoadFromStream(object Stream, bool Insert, string FormatStr);
        bool SaveToStream(object Stream, bool OnlySelection, string FormatStr);
        bool LoadFromString(string Data, bool Insert, string FormatStr);
        string SaveToString(bool OnlySelection, string FormatStr);
        void ReformatAll(bool InitAll, bool Repaint);
        void Clear(bool KeepHeaderFooter, bool KeepStyles);
        IWPPageSize PageSize { get; }
        void Reformat();
        IWPTextObj CurrObj { get; }
        IWPTextObj CurrSelObj { get; }
        IWPCharacterAttr SpecialTextAttr(SpecialTextSel Select);
        int TextCommand(int ComID, int paramA, int paramB);
        string TextCommandStr(int ComID, int param, string StrParam);
        int PtrCommand(int PtrComID, int PtrValue, int param, string StrParam);
        void CopyToClipboard();
        void CutToClipboard();
        void PasteFromClipboard();
        void AppendOtherText(int Mode);
        void DeletePage(int PageNr);
        void DeleteParWithCondition(int Condition);
        void DeleteTrailingSpaces(bool EmptyFields);
        void DeleteLeadingSpace(bool EmptyFields, bool InFirstPar);
        void MergeText(string FieldName);
        string LastFileName { get; set; }
        void Tables_WidthPC(bool Enable);
        void Tables_WidthFixed();
        bool wpaProcess(string wpaName, string param);
        int SetIProp(int ID, int Value);
        void DebugShowParProps();
        void RTFDataAdd(string Name, string Caption);
        bool RTFDataSelect(string Name);
        void RTFDataDelete(string Name);
        void RTFDataAppendTo(string Name, int Options);
        IWPDataBlock BlockFind(DataBlockKind Kind, DataBlockRange Range, string Name, int SectionID);
        IWPDataBlock BlockAdd(DataBlockKind Kind, DataBlockRange Range, string Name, int SectionID);
        IWPDataBlock BlockAppend(DataBlockKind Kind);
        IWPPrintParameter PrintParameter { get; }
        IWPDataBlock ActiveText { get; }
        void EnumParagraphs(bool OnlyActiveText, int EventParam);
        void EnumSelParagraphs(bool OnlyCompletePars, bool ControlParsToo, int EventParam);
        void EnumParStyles(int EventParam);
        int EnumTextObj(TextObjTypes ObjType, bool OnlyActiveText, string NameStartsWith, int EventParam);
        void EnumParSiblings(bool FromStart, int EventParam);
        void Statistic(int Mode, out int Pages, out int Paragraphs, out int Lines, out int Tables, out int Rows, out int Images, out int Words, out int Letters, out int Characters);
        IWPTextObj GetObjAtXY(int X, int Y, int TypeMask, int Mode);
        int GetMouseXY(out int PageNr, out int PageX, out int PageY);
        bool GetPosAtXY([In] int X, [In] int Y, [In] int Mode, out int CPPos);
        IWPNumberStyle GetNumberStyle(int ID, int Mode, int Level);
        IWPLabelDef LabelDef { get; }
        bool LoadFromVar(object Data, bool Insert, string FormatStr);
        object SaveToVar(bool OnlySelection, string FormatStr);
        int GetPageAsMetafile(int PageNr, int Options);
        IWPPageSizeList PageSizeList { get; }
        bool SelectFirstParGlobal();
        IWPAttrInterface DefaultAttr { get; }
        LayoutMode LayoutMode { get; set; }
        AutoZoom AutoZoom { get; set; }
        bool Hidden { get; set; }
        bool Focussed { get; set; }
        int EditingMode { get; set; }
        int Zooming { get; set; }
        EditorGUI GUIMode { get; set; }
        int TopOffset { get; set; }
        void ClientToScreen(ref int X, ref int Y);
        void ScreenToClient(ref int X, ref int Y);
        bool Modified { get; set; }
        /// <summary>
        /// The four colors are Win32 COLORREF values (red in the low byte).
        /// </summary>
        int ColorPaper { get; set; }
        int ColorDesktop { get; set; }
        int ColorHighlight { get; set; }
        int ColorHighlightText { get; set; }
        int CurrentZooming { get; }
        void Activate();
        bool Readonly { get; set; }
        bool Load(string InitPath, string Filter);
        bool Save(string InitPath, string Filter);
        bool SaveAs(string InitPath, string Filter);
        bool LoadEx(string InitPath, string Filter);
        bool InsertGraphicDialog(string InitPath, string Filter, bool AsLink, int PositionMode);
        string DefaultIOFormat { get; set; }
        string InitialDir { get; set; }
        bool ShowDialog(DialogID DialogID, string Param1, string Param2);
        int wpaCheck(string WPA);
        int wpaGetID(string Name);
        bool wpaExec(int wpaID, string param);
        bool wpaGetCaption(int wpaID, ref string Name, ref string Caption, ref string Hint);
        bool wpaSetCaption(int wpaID, string Caption, string Hint);
        /// <summary>
        /// One character a wpa action, indexed by its ID: bit 0 enabled, bit 1 checked.
        /// </summary>
        string wpaGetFlags();
        void wpaSetFlags(int Start, int Count, string AllFlags);
        bool ShowFields { get; set; }
        IWPReportBand CurrBand { get; }
        IWPReportBand CurrGroup { get; }
        void Print();
        void PrintPages(int FromPage, int ToPage);
        bool WordWrap { get; set; }
        bool FormCompletion { get; set; }
        int GetPageAsBitmap(int PageNr, string filename, int Xres, int Yres, int Mode);
        void SaveStyleSheet(string filename);
        int LoadStyleSheet(string filename);
        int PrepareAttachmentList(int Mode, string Path);
        string GetAttachment(int Index);
        void SaveNumberStyles(string filename);
        int LoadNumberStyles(string filename, int Mode);
        void SetInitialPath(int ID, string Value);
        string GetInitialPath(int ID);
        int SetXMLSchema(string Value, int Mode);
        string GetXMLTags(int Mode);
        int ActivateSyntaxHighlighter(int Mode, string param);
        int ShowContextMenu(int Mode);
        void InitHTMLMode(int Mode, string ParamStr, int param);
        int UpdateDialog(int DialogID, int ParmID, int IntValue, string StrValue, int Mode);
        void SetWYSIWYGMode(int Mode);
    }
}
