/*
 * Declares three COM interfaces imported from an unmanaged component so that managed code can call
 * its objects directly: a report variable, a report band and a spell checker. No managed
 * implementation exists for them, so each call is forwarded to the COM object, and strings cross
 * as BSTRs. IWPReportBand connects the types. It hands out its variables as IWPReportVar through
 * GetVar and FindVar, and its child and parent bands as further IWPReportBand objects, so callers
 * can walk a band tree and reach each band's variables from it.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleLor
{
/// <summary>
/// No InterfaceType attribute is given, so the runtime treats each interface as dual. Early-bound
/// calls use vtable slots taken from declaration order, so moving a member shifts every later slot
/// even though its DispId stays the same.
/// </summary>
[ComImport]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("D5522CFE-7289-47E8-9980-AE5A684842C4")]

public interface IWPReportVar
{
    [DispId(201)]
    string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(201)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] [DispId(201)] set; }
    [DispId(202)]
    double Value { [DispId(202)] get; [param: In] [DispId(202)] set; }
    [DispId(203)]
    string StartFormula { [return: MarshalAs(UnmanagedType.BStr)] [DispId(203)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] [DispId(203)] set; }
    [DispId(204)]
    string LoopFormula { [return: MarshalAs(UnmanagedType.BStr)] [DispId(204)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] [DispId(204)] set; }
    [DispId(205)]
    string Title { [return: MarshalAs(UnmanagedType.BStr)] [DispId(205)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] [DispId(205)] set; }
    [DispId(206)]
    string Format { [return: MarshalAs(UnmanagedType.BStr)] [DispId(206)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] [DispId(206)] set; }
    [DispId(207)]
    string Description { [return: MarshalAs(UnmanagedType.BStr)] [DispId(207)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] [DispId(207)] set; }
    [DispId(208)]
    int Mode { [DispId(208)] get; [param: In] [DispId(208)] set; }
    /// <summary>
    /// ElementsClear, ElementsAdd and ElementsCount manage a list whose entries each hold a text, a
    /// double and an int color, and ElementsGet reads one entry back.
    /// </summary>
    [DispId(209)]
    void ElementsClear();
    [DispId(210)]
    void ElementsAdd([In] [MarshalAs(UnmanagedType.BStr)] string Text, [In] double Value, [In] int Color);
    [DispId(211)]
    int ElementsCount();
    /// <summary>
    /// ElementsGet returns the entry's text and writes its number and color into the ref arguments,
    /// so callers must pass assigned variables. The valid Index range is set by the COM object, not
    /// by this declaration.
    /// </summary>
    [DispId(212)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string ElementsGet([In] int Index, [In][Out] ref double Value, [In] [Out] ref int Color);
    [DispId(214)]
    string ParStyle { [return: MarshalAs(UnmanagedType.BStr)][DispId(214)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)][DispId(214)] set; }
    [DispId(215)]
    int WidthTW { [DispId(215)] get; [param: In] [DispId(215)] set; }
    [DispId(216)]
    string GetTextFormula { [return: MarshalAs(UnmanagedType.BStr)][DispId(216)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)][DispId(216)] set; }
    /// <summary>
    /// Text carries DispId 213 but is declared after WidthTW and GetTextFormula, so its vtable slot
    /// follows theirs, while late-bound callers find it by DispId alone.
    /// </summary>
    [DispId(213)]
    string Text { [return: MarshalAs(UnmanagedType.BStr)][DispId(213)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)][DispId(213)] set; }
}
        [ComImport]
        [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
        [Guid("229A4D15-EDC5-49E1-88F0-537AFB9E5545")]
        public interface IWPReportBand
        {
            [DispId(201)]
            string Name { [return: MarshalAs(UnmanagedType.BStr)][DispId(201)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)][DispId(201)] set; }
            [DispId(202)]
            string Alias { [return: MarshalAs(UnmanagedType.BStr)][DispId(202)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)][DispId(202)] set; }
            /// <summary>
            /// State, Depth, Count and Typ declare only getters, so managed callers see them as
            /// read-only.
            /// </summary>
            [DispId(203)]
            int State { [DispId(203)] get; }
            [DispId(204)]
            int Depth { [DispId(204)] get; }
            [DispId(205)]
            int Count { [DispId(205)] get; }
            [DispId(206)]
            int Typ { [DispId(206)] get; }
            /// <summary>
            /// SetProp and GetProp address a property by an integer Item and carry its value as a
            /// string in both directions.
            /// </summary>
            [DispId(207)]
            void SetProp([In] int Item, [In][MarshalAs(UnmanagedType.BStr)] string Value);
            [DispId(208)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetProp([In] int Item);
            /// <summary>
            /// GetParPtr and SetParPtr exchange the paragraph reference as a plain int.
            /// </summary>
            [DispId(209)]
            int GetParPtr();
            [DispId(210)]
            void Clear([In] bool GroupsToo);
            [DispId(211)]
            int CheckSyntax();
            [DispId(212)]
            int AddBand([In] int Typ, [In] int Visibility);
            [DispId(213)]
            int Visibility { [DispId(213)] get;  [param: In] [DispId(213)] set; }
            [DispId(214)]
            void SetParPtr([In] int Paragraph);
            [DispId(215)]
            void AddTable([In]int ColCount, [In]int RowCount, [In] bool Border, [In] int EventParam);
            [DispId(216)]
            string DBParams { [return: MarshalAs(UnmanagedType.BStr)] [DispId(216)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] [DispId(216)] set; }
            /// <summary>
            /// ParAttr is marshalled as an interface pointer and typed as IWPAttrInterface.
            /// </summary>
            [DispId(217)]
            IWPAttrInterface ParAttr { [return: MarshalAs(UnmanagedType.Interface)] [DispId(217)] get; }
            /// <summary>
            /// Mode is declared before VarCount although its DispId is higher, so VarCount takes
            /// the later vtable slot.
            /// </summary>
            [DispId(219)]
            int Mode { [DispId(219)] get; [param: In] [DispId(219)] set; }
            [DispId(218)]
            int VarCount();
            [DispId(220)]
            [return: MarshalAs(UnmanagedType.Interface)]
            IWPReportVar GetVar([In] int Index);
            /// <summary>
            /// FindVar looks a variable up by name and returns it through the same IWPReportVar
            /// interface that GetVar uses for lookup by index.
            /// </summary>
            [DispId(221)]
            [return: MarshalAs(UnmanagedType.Interface)]
            IWPReportVar FindVar([In] [MarshalAs(UnmanagedType.BStr)] string Name);
            [DispId(222)]
            string ParentGroupName { [return: MarshalAs(UnmanagedType.BStr)][DispId(222)] get; }
            [DispId(223)]
            string ParentParentGroup { [return: MarshalAs(UnmanagedType.BStr)][DispId(223)] get; }
            [DispId(224)]
            int ParentGroupCount { [DispId(224)] get; }
            [DispId(225)]
            int ParentParentGroupCount { [DispId(225)] get; }
            [DispId(226)]
            int GroupRadioNr { [DispId(226)]  get;  [param: In] [DispId(226)] set; }
            [DispId(227)]
            int GroupSiblingNr { [DispId(227)]  get;  [param: In] [DispId(227)] set; }
            [DispId(228)]
            bool Selected { [DispId(228)] get; [param: In] [DispId(228)] set; }
            [DispId(229)]
            int BandCount { [DispId(229)] get; }
            /// <summary>
            /// Band together with BandCount lets callers walk child bands by index, and ParentGroup
            /// walks one level upward.
            /// </summary>
            [DispId(230)]
            [return: MarshalAs(UnmanagedType.Interface)]
            IWPReportBand Band([In] int Index);
            [DispId(231)]
            [return: MarshalAs(UnmanagedType.Interface)]
            IWPReportBand ParentGroup();
            [DispId(232)]
            string DisplayName { [return: MarshalAs(UnmanagedType.BStr)][DispId(232)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)][DispId(232)] set; }
            [DispId(233)]
            int Options { [DispId(233)] get; [param: In] [DispId(233)] set; }
            /// <summary>
            /// RecordSet crosses as a raw IUnknown and surfaces as object, so callers must cast it
            /// to the interface they need.
            /// </summary>
            [DispId(234)]
            object RecordSet { [return: MarshalAs(UnmanagedType.IUnknown)][DispId(234)] get; [param: In][param: MarshalAs(UnmanagedType.IUnknown)][DispId(234)] set; }
        }

        [ComImport]
        [Guid("8A8763C7-D866-4D33-A6E9-FF17C008D57B")]
        [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
        public interface IWPSpell
        {
            /// <summary>
            /// AddFromFile returns a bool while AddFromPath returns nothing, so only the
            /// single-file call reports an outcome to the caller.
            /// </summary>
            [DispId(193)]
            bool AddFromFile([In][MarshalAs(UnmanagedType.BStr)] string filename);
            [DispId(194)]
            void AddFromPath([In][MarshalAs(UnmanagedType.BStr)] string PathName);
            [DispId(195)]
            void ClearAll();
            [DispId(196)]
            void UserDictAdd([In][MarshalAs(UnmanagedType.BStr)] string filename);
            [DispId(197)]
            void UserDictRemove([In][MarshalAs(UnmanagedType.BStr)] string Path);
            [DispId(198)]
            void AddWord([In][MarshalAs(UnmanagedType.BStr)] string AWord, [In][MarshalAs(UnmanagedType.BStr)] string aReplace, [In] int Mode);
            [DispId(199)]
            bool InDictionary([In][MarshalAs(UnmanagedType.BStr)] string Word);
            [DispId(200)]
            void SetSetupPersistency([In] int Mode, [In][MarshalAs(UnmanagedType.BStr)] string Path);
            /// <summary>
            /// Execute and SetProperty take plain integers for the editor, mode, ID and value, and
            /// nothing in these declarations checks their ranges.
            /// </summary>
            [DispId(201)]
            void Execute([In] int Editor, [In] int Mode);
            [DispId(202)]
            int SetProperty([In] int ID, [In] int Value);
            [DispId(203)]
            void LoadSetup();
            [DispId(204)]
            void SaveSetup();
            /// <summary>
            /// SetLanguage accepts the language as a single string parameter and reports its
            /// outcome as a bool.
            /// </summary>
            [DispId(205)]
            bool SetLanguage([In][MarshalAs(UnmanagedType.BStr)] string NameOrNr);
            [DispId(206)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetLanguage();
            [DispId(207)]
            [return: MarshalAs(UnmanagedType.BStr)]
            string GetLanguageName([In] int Index);

        }
}
