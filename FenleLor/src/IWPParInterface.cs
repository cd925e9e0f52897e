/*
 * Declares the managed view of a native COM dual interface so .NET code can work with an object
 * through text, character-attribute, attribute-code, tab, load/save and navigation members.
 * Nothing is stored on the managed side. Every call crosses into the native object, strings are
 * converted to and from BSTR on each call, and a failing HRESULT comes back as an exception rather
 * than a return value. Early-bound callers reach members by vtable slot, and late-bound callers
 * reach them by the DispId numbers, so both must keep agreeing with the native declaration.
 */
namespace FenleLor
{

using System;
using System.Runtime.InteropServices;
/// <summary>
/// ComImport with this Guid binds the interface to an existing native interface identity, and FDual
/// plus FDispatchable make it callable both through its vtable and through IDispatch. Early-bound
/// calls use slots in declaration order, so members must stay in exactly this sequence even though
/// their DispIds are not ascending (301–319, then 201–274, then 1–19). Sorting, inserting or
/// removing a member shifts every later slot.
/// </summary>
[ComImport, Guid("EEC880BF-F8D7-4759-BE47-6A5451D08DBE"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable) ] 
public interface IWPParInterface
{
    /// <summary>
    /// NewText is copied into a BSTR for the duration of the call, while CharAttr is passed through
    /// as a plain int. AppendText and InsertText follow the same pattern.
    /// </summary>
    [DispId(301)]
    void SetText([In, MarshalAs(UnmanagedType.BStr)] string NewText, [In] int CharAttr);
    
    [DispId(302)]
    void AppendText([In, MarshalAs(UnmanagedType.BStr)] string NewText, [In] int CharAttr);
    
    [DispId(303)]
    void InsertText([In] int Index, [In, MarshalAs(UnmanagedType.BStr)] string NewText, [In] int CharAttr);
    
    [DispId(304)]
    void DeleteChar([In] int Index, [In] int Count);
    
    [DispId(305)]
    void ParASet([In] int WPAT_Code, [In] int Value);
    
    /// <summary>
    /// The ref Value is marked In and Out, so the caller's starting value is sent and whatever the
    /// native side writes is copied back. The bool result uses the COM default VARIANT_BOOL
    /// marshaling.
    /// </summary>
    [DispId(306)]
    bool ParAGet([In] int WPAT_Code, [In, Out] ref int Value);
    
    [DispId(307)]
    void ParADel([In] int WPAT_Code);

    /// <summary>
    /// Each accessor repeats the property's DispId 308, so the get and put map to one dispatch
    /// member. The string travels as a BSTR in both directions.
    /// </summary>
    [DispId(308)]
    string StyleName {[DispId(308)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(308)][param: In][param: MarshalAs(UnmanagedType.BStr)] set;}

    [DispId(309)]
    string CellName {[DispId(309)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(309)][param: In][param: MarshalAs(UnmanagedType.BStr)] set;}

    [DispId(310)]
    string CellCommand {[DispId(310)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(310)][param: In][param: MarshalAs(UnmanagedType.BStr)] set;}
    
    [DispId(311)]
    void ParAAddBits([In] int WPAT_Code, [In] int Bits);
    
    [DispId(312)]
    void ParADelBits([In] int WPAT_Code, [In] int Bits);
    
    [DispId(313)]
    void TabClear();
    
    [DispId(314)]
    void TabAdd([In] int Twips, [In] int Kind, [In] int Fill, [In] int ColorNr);

    /// <summary>
    /// Both strings are converted to BSTR, and Mode is passed unchanged; no interpretation of
    /// Format or Mode happens on the managed side.
    /// </summary>
    [DispId(315)]
    void LoadFromFile([In, MarshalAs(UnmanagedType.BStr)] string filename, 
                                     [In, MarshalAs(UnmanagedType.BStr)] string Format, [In] int Mode);

    [DispId(316)]
    void ParAInc([In] int WPAT_Code, [In] int Offset, [In] int MinValue);

    [DispId(317)]
    void TabDelete([In] int Twips);
    [DispId(318)]
    void ParAClear([In] int Mode);
    [DispId(319)]
    void Duplicate();

    /// <summary>
    /// Without PreserveSig, the int here is the native method's retval parameter. The HRESULT
    /// itself is never returned; a failure code raises an exception instead.
    /// </summary>
    [DispId(201)]
    int ParCommand([In] int ComID, [In] int param, [In] int Param2);
    [DispId(202)]
    void DeleteParEnd();
    [DispId(203)]
    void DeleteParagraph();

    [DispId(204)]
    string ParWPCSS {[DispId(204)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(204)][param: In][param: MarshalAs(UnmanagedType.BStr)] set;}
    [DispId(205)]
    [return: MarshalAs(UnmanagedType.BStr)]  
    string GetText();

    /// <summary>
    /// Only a get accessor is declared, so this property cannot be assigned through this interface.
    /// </summary>
    [DispId(206)]
    int CharCount {[DispId(206)] get;}

    /// <summary>
    /// The character comes back as a 16-bit unsigned value, not a char, so callers cast it when
    /// they need text. SetChar takes the same type.
    /// </summary>
    [DispId(207)]
    ushort GetChar([In] int Index);
    [DispId(208)]
    int GetCharAttr([In] int Index);
    [DispId(209)]
    void SetCharAttr([In] int Index, [In] int CharAttr);
    [DispId(210)]
    void SetChar([In] int Index, [In] ushort Character);
    [DispId(211)]
    int ParStrCommand([In] int ComID, [In] int param, [In, MarshalAs(UnmanagedType.BStr)] string StrParam);

    [DispId(212)]
    int Alignment {[DispId(212)] get; [DispId(212)][param: In] set;}
    [DispId(213)]
    int IndentFirst {[DispId(213)] get; [DispId(213)][param: In] set;}
    [DispId(214)]
    int IndentLeft {[DispId(214)] get; [DispId(214)][param: In] set;}
    [DispId(215)]
    int IndentRight {[DispId(215)] get; [DispId(215)][param: In] set;}
    [DispId(216)]
    int LineHeight {[DispId(216)] get; [DispId(216)][param: In] set;}
    [DispId(217)]
    int ParShading {[DispId(217)] get; [DispId(217)][param: In] set;}
    [DispId(218)]
    int ParColor {[DispId(218)] get; [DispId(218)][param: In] set;}
    [DispId(219)]
    int SpaceBefore {[DispId(219)] get; [DispId(219)][param: In] set;}
    [DispId(220)]
    int SpaceBetween {[DispId(220)] get; [DispId(220)][param: In] set;}
    [DispId(221)]
    int SpaceAfter {[DispId(221)] get; [DispId(221)][param: In] set;}
    [DispId(222)]
    int Borders {[DispId(222)] get; [DispId(222)][param: In] set;}
    [DispId(223)]
    int AlignmentVert {[DispId(223)] get; [DispId(223)][param: In] set;}
    [DispId(224)]
    int NumberMode {[DispId(224)] get; [DispId(224)][param: In] set;}
    [DispId(225)]
    int NumberLevel {[DispId(225)] get; [DispId(225)][param: In] set;}
    [DispId(226)]
    int TOCOutlineLevel {[DispId(226)] get; [DispId(226)][param: In] set;}

    /// <summary>
    /// These paragraph values are plain 32-bit ints on the managed side, and nothing here wraps,
    /// validates or tracks them.
    /// </summary>
    [DispId(227)]
    int GetPtr();
    [DispId(228)]
    bool SetPtr([In] int Paragraph);
    [DispId(229)]
    int GetPtrChild();
    [DispId(230)]
    int GetPtrParent();
    [DispId(231)]
    int GetPtrNext();
    [DispId(232)]
    int GetPtrPrev();
    [DispId(233)]
    int GetProp([In] int ID);
    [DispId(234)]
    void SetProp([In] int ID, [In] int Value);

    [DispId(235)]
    int WidthTW {[DispId(235)] get;}
    [DispId(236)]
    bool IsNewPage {[DispId(236)] get; [DispId(236)][param: In] set;}

    /// <summary>
    /// The result is a COM interface pointer marshaled as UnmanagedType.Interface and wrapped in a
    /// runtime callable wrapper typed as IWPAttrInterface. CharObj returns IWPTextObj the same way.
    /// </summary>
    [DispId(237)]
    [return: MarshalAs(UnmanagedType.Interface)]  
    IWPAttrInterface CharAttr([In] int Index);
    [DispId(238)]
    [return: MarshalAs(UnmanagedType.Interface)]  
    IWPTextObj CharObj([In] int Index);


    [DispId(239)]
    void LoadFromString([In, MarshalAs(UnmanagedType.BStr)] string Data, 
                                     [In, MarshalAs(UnmanagedType.BStr)] string Format, [In] int Mode);
    /// <summary>
    /// The returned BSTR is copied into a managed string and freed by the marshaler. OnlyChildren
    /// crosses as a VARIANT_BOOL.
    /// </summary>
    [DispId(240)]
    [return: MarshalAs(UnmanagedType.BStr)]  
    string SaveToString([In, MarshalAs(UnmanagedType.BStr)] string Format, 
                                     [In] bool OnlyChildren);
    [DispId(241)]
    void ClearCharAttr();
    [DispId(242)]
    int AppendChild();
    [DispId(243)]
    int AppendNext();
    [DispId(244)]
    int GetParType();
    [DispId(245)]
    void SetParType([In] int ParType);
    [DispId(246)]
    [return: MarshalAs(UnmanagedType.BStr)]  
    string GetAllText([In] bool AlsoNumbers);
    [DispId(247)]
    [return: MarshalAs(UnmanagedType.BStr)]  
    string GetSubText([In] int PosInPar, [In] int Len);
    [DispId(248)]
    void ReplaceText([In] int PosInPar, [In] int Len, 
                                    [In, MarshalAs(UnmanagedType.BStr)] string NewText);
    /// <summary>
    /// Seven arguments go in this fixed order. Name and Command become BSTRs, and HasClosing
    /// becomes a VARIANT_BOOL.
    /// </summary>
    [DispId(249)]
    int InsertNewObject([In] int Index, [In] int ObjType, [In] bool HasClosing, [In] int ClosingOfPtr, [In] int CharAttrIndex, 
                                     [In, MarshalAs(UnmanagedType.BStr)] string Name, 
                                     [In, MarshalAs(UnmanagedType.BStr)] string Command);
    [DispId(250)]
    bool HasText([In, MarshalAs(UnmanagedType.BStr)] string Text, [In] bool CaseSensitive);
    [DispId(251)]
    bool IsHidden {[DispId(251)] get; [DispId(251)][param: In] set;}
    [DispId(252)]
    void ReplaceCharAttr([In] int PosInPar, [In] int Len, [In] int NewCharAttrIndex);

    [DispId(253)]
    string ParCSS {[DispId(253)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(253)][param: In][param: MarshalAs(UnmanagedType.BStr)] set;}

    [DispId(254)]
    bool IsProtected {[DispId(254)] get; [DispId(254)][param: In] set;}
    [DispId(255)]
    bool IsColMerge {[DispId(255)] get; [DispId(255)][param: In] set;}
    [DispId(256)]
    bool IsRowMerge {[DispId(256)] get; [DispId(256)][param: In] set;}
    [DispId(257)]
    bool IsHeaderRow {[DispId(257)] get; [DispId(257)][param: In] set;}
    [DispId(258)]
    bool IsFooterRow {[DispId(258)] get; [DispId(258)][param: In] set;}

    [DispId(259)]
    int ConvertFontnameToIndex([In, MarshalAs(UnmanagedType.BStr)] string Fontface);
    [DispId(260)]
    int ConvertColorToIndex([In] int ColorRGB);
    [DispId(261)]
    int ConvertTextToValue([In, MarshalAs(UnmanagedType.BStr)] string aText);
    [DispId(262)]
    [return: MarshalAs(UnmanagedType.BStr)]  
    string ConvertIndexToFontname([In] int aValue);
    [DispId(263)]
    int ConvertIndexToColor([In] int aValue);
    [DispId(264)]
    [return: MarshalAs(UnmanagedType.BStr)]  
    string ConvertIndexToText([In] int aValue);

    [DispId(265)]
    bool SelectNextPar([In] bool ChildrenToo);
    [DispId(266)]
    bool SelectNextParGlobal([In] bool ChildrenToo);
    [DispId(267)]
    bool SelectPrevPar([In] bool ParentToo);
    [DispId(268)]
    bool SelectChildPar();
    [DispId(269)]
    bool SelectParentPar();
    [DispId(270)]
    bool SelectFirstSibling();
    [DispId(271)]
    bool SelectLastSibling();
    [DispId(272)]
    bool SelectSiblingNr([In] int Nr);
    [DispId(273)]
    int GetSiblingNr();
    [DispId(274)]
    int GetSiblingCount();

    /// <summary>
    /// DispIds restart at low numbers here. DispId 2 is declared after 12 (at StartCPOffset), so
    /// vtable order and dispatch numbering diverge within this block too.
    /// </summary>
    [DispId(1)]
    int TabCount();
    /// <summary>
    /// Each of the four ref ints is both sent and overwritten by the native side, so callers should
    /// read them only after the call returns.
    /// </summary>
    [DispId(3)]
    int TabGet([In] int Index, 
                                [In, Out] ref int Twips, 
                                [In, Out] ref int Align, 
                                [In, Out] ref int Color, 
                                [In, Out] ref int FillMode);
    [DispId(4)]
    void TabMove([In] int OldValue, [In] int NewValue);
    [DispId(5)]
    int TabFind([In] int Value);
    [DispId(6)]
    int TabGetNext([In] int AfterValue, [In] int UntilValue);
    [DispId(7)]
    void SelectFirstPar();
    [DispId(8)]
    void SelectLastPar();
    [DispId(9)]
    void SelectFirstParGlobal();
    /// <summary>
    /// All four controls are ints rather than bools, so any value the caller supplies is passed to
    /// the native side unchanged.
    /// </summary>
    [DispId(10)]
    void DuplicateEx([In] int CopyText, [In] int CopyChildren, [In] int LinkBefore, [In] int Mode);
    [DispId(11)]
    void SwapWithNextPar();
    [DispId(12)]
    void SwapWithPrevPar();
    [DispId(2)]
    int StartCPOffset();
    [DispId(13)]
    int WidthTwips();
    [DispId(14)]
    int HeightTwips();

    /// <summary>
    /// The font name arrives as a BSTR that the marshaler copies into a managed string and then
    /// frees.
    /// </summary>
    [DispId(15)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCharFontAt([In] int Index);
    [DispId(16)]
    int GetCharSizeAt([In] int Index);
    [DispId(17)]
    int GetCharStyleAt([In] int Index);
    [DispId(18)]
    int GetCharColorAt([In] int Index);
    /// <summary>
    /// Like the other GetChar*At members, this passes Index unchanged as an int; no range check is
    /// done on the managed side before the native call.
    /// </summary>
    [DispId(19)]
    int GetCharBGColorAt([In] int Index);
}
} //namespace FenleLor
