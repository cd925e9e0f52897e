/*
 * Declares a managed view of a COM text-cursor object, so managed code can call into the native
 * component that implements it; no member here carries managed logic. Each member is marked
 * InternalCall, so the runtime forwards every property access and method call across the COM
 * boundary. On the way, strings become BSTRs, bools become VARIANT_BOOLs and object arguments
 * become interface pointers. No InterfaceType attribute is given, so the interface is treated as
 * dual: early-bound calls go through vtable slots taken in declaration order, and each member also
 * carries the dispatch identifier of its IDispatch entry. InputSection and CPOpenObj hand back the
 * other interop interfaces, IWPPageSize and IWPTextObj.
 */
namespace FenleLor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid makes a cast of a COM object to IWPTextCursor query the object for
    /// exactly this interface identifier; if the component does not answer to it, the cast throws
    /// InvalidCastException. After the IUnknown and IDispatch slots, the order of the members below
    /// fixes the vtable layout. Adding, removing or reordering a member shifts every later slot,
    /// and calls then land on a different native function.
    /// </summary>
    [TypeLibType(0x1040), Guid("04210CF0-6926-4FD3-A7F0-4B6E49A8E631"), ComImport]
    public interface IWPTextCursor
    {
        /// <summary>
        /// A read/write property takes two vtable slots, getter first and then setter, both under
        /// the same DispId. [param: In] on the setter marshals the assigned value one way only,
        /// toward the native side.
        /// </summary>
        [DispId(1)]
        int SelStart { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] set; }
        [DispId(2)]
        int SelLength { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] set; }
        /// <summary>
        /// No member uses PreserveSig, so natively each method returns an HRESULT and the declared
        /// int is its trailing retval out-parameter. A failing HRESULT is thrown as an exception,
        /// typically COMException, so callers never receive the error code as this int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        int InputCode([In] int Mode, [In, MarshalAs(UnmanagedType.BStr)] string Par1, [In, MarshalAs(UnmanagedType.BStr)] string Par2);
        /// <summary>
        /// The managed string is marshaled as a BSTR allocated for the duration of the call and
        /// freed after it returns; a null managed string arrives as a null BSTR pointer, not an
        /// empty one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x100)]
        void InputText([In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x101)]
        void InputParagraph([In] int Mode, [In, MarshalAs(UnmanagedType.BStr)] string StyleName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x102)]
        int InputObject([In] int ObjType, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Command, [In] int Mode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x103)]
        void InputTable([In] int Width, [In, MarshalAs(UnmanagedType.BStr)] string Name);
        /// <summary>
        /// 260 is written in decimal but equals 0x104, so it sits between 0x103 above and 0x105
        /// below. The same holds for the other decimal DispIds: 210 = 0xD2, 220 = 0xDC, 230 = 0xE6,
        /// 240 = 0xF0, 250 = 0xFA, 270 = 0x10E, 280 = 0x118, 290 = 0x122, 300 = 0x12C, 310 = 0x136
        /// and 320 = 0x140.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(260)]
        void InputRowStart([In] int Mode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x105)]
        void InputCell([In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string StyleName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x106)]
        void InputRowEnd();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x107)]
        void InputTabstop([In] bool ClearAllTabs, [In] int Value, [In] int Kind, [In] int FillMode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x108)]
        int InputFootnote([In] int Mode, [In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x109)]
        int InputTextbox([In] int Width, [In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10a)]
        int InputHyperlink([In, MarshalAs(UnmanagedType.BStr)] string URL, [In, MarshalAs(UnmanagedType.BStr)] string Text, [In] bool CursorWithin);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10b)]
        int InputBookmark([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Text, [In] bool CursorWithin);
        /// <summary>
        /// The returned interface pointer comes back wrapped in a runtime callable wrapper typed as
        /// IWPPageSize. The native object stays referenced while that wrapper is reachable, or
        /// until Marshal.ReleaseComObject releases it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10c)]
        IWPPageSize InputSection([In] int Mode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10d)]
        void InputHeader([In] int Range, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(270)]
        void InputFooter([In] int Range, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10f)]
        int InputImage([In, MarshalAs(UnmanagedType.BStr)] string filename, [In] int Mode);
        /// <summary>
        /// UnmanagedType.IUnknown passes the argument as an IUnknown pointer. A COM object's
        /// wrapper yields its underlying pointer, while a plain managed object is exposed through a
        /// COM callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x110)]
        int InputPicture([In, MarshalAs(UnmanagedType.IUnknown)] object Picture, [In] int Width, [In] int Height);
        /// <summary>
        /// Stream goes across as an IUnknown pointer, as Picture does above, and FileExt goes as a
        /// BSTR. The four arguments are matched to the native signature by position only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x111)]
        int InputPictureStream([In, MarshalAs(UnmanagedType.IUnknown)] object Stream, [In, MarshalAs(UnmanagedType.BStr)] string FileExt, [In] int Width, [In] int Height);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x112)]
        int InputField([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Text, [In] bool CursorWithin);
        /// <summary>
        /// DispIds drop back from 0x112 to 0xC9 here, so they do not rise with declaration order.
        /// Vtable slots follow declaration order, not DispId order, so sorting these members by
        /// DispId would break early-bound calls.
        /// </summary>
        [DispId(0xc9)]
        int CPPosition { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xc9)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xc9)] set; }
        [DispId(0xca)]
        int CPParNr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xca)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xca)] set; }
        [DispId(0xcb)]
        int CPPageNr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcb)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcb)] set; }
        [DispId(0xcc)]
        int CPLineNr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcc)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcc)] set; }
        [DispId(0xcd)]
        int CPPosInPar { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcd)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcd)] set; }
        [DispId(0xce)]
        int CPPosInLine { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xce)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xce)] set; }
        [DispId(0xcf)]
        int CPTableRowNr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcf)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcf)] set; }
        [DispId(0xd0)]
        int CPTableColNr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd0)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd0)] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd1)]
        bool MoveToBookmark([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(210)]
        bool MoveToTable([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd3)]
        void SelectText([In] int SelStart, [In] int SelEnd);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd4)]
        void SelectParagraph();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd5)]
        void SelectLine();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd6)]
        void SelectTableRow();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd7)]
        void SelectTableColumn();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd8)]
        void SelectTable();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd9)]
        void SelectAll();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xda)]
        void HideSelection();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xdb)]
        bool CPMoveNext();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(220)]
        bool CPMoveBack();
        /// <summary>
        /// IsSelected declares only a getter, so it occupies a single vtable slot rather than the
        /// two used by read/write properties.
        /// </summary>
        [DispId(0xdd)]
        bool IsSelected { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xdd)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xde)]
        bool CheckState([In] int Which);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xdf)]
        void GotoBody();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe0)]
        int MarkerDrop([In] int Mode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe1)]
        void MarkerCollect([In] int ID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe2)]
        void MarkerGoto([In] bool Collect, [In] int ID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe3)]
        void MarkerSelect([In] int StartID, [In] int EndID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe4)]
        int MarkerCPPosition([In] int ID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe5)]
        void MarkerCollectAll();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(230)]
        void ReportInputBand([In] int Typ, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int Options);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe7)]
        void ReportInputGroup([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int Options, [In] int Were);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe8)]
        void ReportConvertTable([In, MarshalAs(UnmanagedType.BStr)] string GroupName, [In] int Options);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe9)]
        void ReportConvertText([In, MarshalAs(UnmanagedType.BStr)] string GroupName, [In] int Options);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xea)]
        bool CombineCellHorz();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xeb)]
        bool CombineCellVert();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xec)]
        void AddTable([In, MarshalAs(UnmanagedType.BStr)] string TableName, [In] int ColCount, [In] int RowCount, [In] bool Border, [In] int EventParam, [In] bool CreateHeader, [In] bool CreateFooter);
        /// <summary>
        /// The parameter named SelectText shares its name with the SelectText method above.
        /// Early-bound calls pass arguments by position, so the name does not affect the native
        /// call or the slot layout.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xed)]
        void MovePosition([In] int MoveMode, [In] bool SelectText);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xee)]
        int InputFieldObject([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Command, [In, MarshalAs(UnmanagedType.BStr)] string DefaultText);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xef)]
        void FieldsFromTokens([In, MarshalAs(UnmanagedType.BStr)] string StartText, [In, MarshalAs(UnmanagedType.BStr)] string EndText, [In, MarshalAs(UnmanagedType.BStr)] string FieldPreText);
        /// <summary>
        /// This read/write int property, like CPObjPtr and CPStylePtr below, crosses the boundary
        /// as a signed 32-bit value in both directions and adds a getter slot followed by a setter
        /// slot.
        /// </summary>
        [DispId(240)]
        int CPParPtr { [MethodImpl(MethodImplOptions.InternalCall), DispId(240)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(240)] set; }
        [DispId(0xf1)]
        int CPObjPtr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf1)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf1)] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf2)]
        void Delete([In] int CharCount);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf3)]
        void InputPagebreak();
        [DispId(0xf4)]
        int CPStylePtr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf4)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf4)] set; }
        /// <summary>
        /// Found is [In, Out] by ref: the caller's current value is passed in, and the native
        /// VARIANT_BOOL is copied back after the call. C# requires Found to be assigned before the
        /// call, and its new value is the only result this void method hands back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf5)]
        void FindText([In, MarshalAs(UnmanagedType.BStr)] string Text, [In] bool FromStart, [In] bool CaseSensitive, [In] bool MoveCursor, [In] bool WholeWords, [In, Out] ref bool Found);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf6)]
        int ReplaceText([In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string NewText, [In] bool FromStart, [In] bool CaseSensitive, [In] bool WholeWords, [In] bool ReplaceAll);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf7)]
        int WordCharAttr([In, MarshalAs(UnmanagedType.BStr)] string AWord, [In] bool CaseSensitive, [In] bool OnylActiveText, [In] int CharAttrIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf8)]
        int WordHighlight([In, MarshalAs(UnmanagedType.BStr)] string AWord, [In] bool CaseSensitive, [In] bool OnlyActiveText, [In] bool RemoveHighlight);
        /// <summary>
        /// ParamForEvent is uint, so it is marshaled as an unsigned 32-bit value; a value above
        /// int.MaxValue, such as 0x80000000, crosses unchanged instead of being read as negative.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf9)]
        int WordEnum([In, MarshalAs(UnmanagedType.BStr)] string AWord, [In] bool CaseSensitive, [In] bool OnlyActiveText, [In] uint ParamForEvent);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(250)]
        void Clear();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfb)]
        void GotoEnd();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfc)]
        void GotoStart();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfd)]
        void InputHTML([In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfe)]
        void InputString([In, MarshalAs(UnmanagedType.BStr)] string Text, [In] int CharAttrIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xff)]
        void InputCustomHTML([In, MarshalAs(UnmanagedType.BStr)] string HTMLCode, [In, MarshalAs(UnmanagedType.BStr)] string DisplayedText);
        /// <summary>
        /// DispId 0x113 continues the 0x100–0x112 run that starts at InputText, although it is
        /// declared far later. This is another place where DispId order and slot order differ.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x113)]
        void InputCalculatedField([In, MarshalAs(UnmanagedType.BStr)] string Command, [In, MarshalAs(UnmanagedType.BStr)] string DefaultText);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x114)]
        bool AppendRow([In, MarshalAs(UnmanagedType.BStr)] string TableName, [In] int FooterCount);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x115)]
        bool InsertRow([In] bool Before);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x116)]
        bool CPMoveNextCell();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x117)]
        bool CPMovePrevCell();
        /// <summary>
        /// CPMoveNextRow, CPMoveAfterTable, CPMoveBeforeTable and CPMoveNextPar each take a single
        /// bool that is passed as VARIANT_BOOL. Their own bool results are converted back from
        /// VARIANT_BOOL, after the HRESULT has been checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(280)]
        bool CPMoveNextRow([In] bool CreateIfNotExist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x119)]
        bool CPMovePrevRow();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11a)]
        bool CPMoveNextTable();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11b)]
        bool CPMovePrevTable();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11c)]
        bool CPMoveAfterTable([In] bool CreateIfNotExist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11d)]
        bool CPMoveBeforeTable([In] bool CreateIfNotExist);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11e)]
        bool CPMoveParentTable();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11f)]
        bool CPMoveNextPar([In] bool CreateIfNotExists);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x120)]
        bool CPMovePrevPar();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x121)]
        bool CPMoveNextObject([In] int ObjType, [In] bool DontSkipCloseTags);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(290)]
        bool CPMovePrevObject([In] int ObjType);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x123)]
        void DisableProtection();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x124)]
        void EnabledProtection();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x125)]
        void DisableUndo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x126)]
        void EnableUndo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x127)]
        bool Undo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x128)]
        bool Redo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x129)]
        void UndoClear();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12a)]
        bool CPMoveToGroup([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] bool InsideOfCurrentGroup, [In] bool CreateIfNotExist, [In] int BandElement);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12b)]
        bool CPMoveNextGroup();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(300)]
        bool CPMoveNextBand();
        /// <summary>
        /// CPTablePtr, CPRowPtr and CPCellPtr, like PageCount and CPPageLineNr below, expose only
        /// getters and take one slot each. Giving one of them a setter would insert an extra slot
        /// and shift every member after it.
        /// </summary>
        [DispId(0x12d)]
        int CPTablePtr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12d)] get; }
        [DispId(0x12e)]
        int CPRowPtr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12e)] get; }
        [DispId(0x12f)]
        int CPCellPtr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12f)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x130)]
        bool SetRowHeight([In] int Mode, [In] int MinHeight, [In] int MaxHeight);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x131)]
        bool SetColWidth([In] int Mode, [In] int Value, [In] bool IsPercent);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x132)]
        bool SetTableLeftRight([In] int LeftTW, [In] int RightTW, [In] int WidthTW, [In] int WidthPC);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x133)]
        void TableClear([In] int KeepHeader, [In] int KeepFooter, [In] int KeepBody, [In] bool KeepProtected, [In] bool KeepFields, [In] int KeepColsLeft, [In] int KeepColsRight);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x134)]
        bool TableDelete();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x135)]
        bool SetParName([In] int ParagraphPtr, [In, MarshalAs(UnmanagedType.BStr)] string Name);
        /// <summary>
        /// The runtime copies the returned BSTR into a new managed string and then frees the native
        /// BSTR, so the caller owns only the managed copy.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(310)]
        string GetParName([In] int ParagraphPtr);
        [DispId(0x137)]
        int PageCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x137)] get; }
        [DispId(0x138)]
        int CPPageLineNr { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x138)] get; }
        /// <summary>
        /// The result is wrapped like InputSection's, here as IWPTextObj. ObjTypMask travels as a
        /// plain 32-bit int.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x139)]
        IWPTextObj CPOpenObj([In] int ObjTypMask);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13a)]
        void ScrollToCP();
        /// <summary>
        /// The two ints sit between the three BSTRs, so early-bound arguments must keep exactly
        /// this order: imagefilename, Mode, datafilename, dataparams, datamode.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13b)]
        int InputEmbeddedData([In, MarshalAs(UnmanagedType.BStr)] string imagefilename, [In] int Mode, [In, MarshalAs(UnmanagedType.BStr)] string datafilename, [In, MarshalAs(UnmanagedType.BStr)] string dataparams, [In] int datamode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13c)]
        bool MoveToObject([In] int ObjType, [In, MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13d)]
        bool MoveToField([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int Mode, [In] int Option);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13e)]
        int SetColumns([In] int Command, [In] int Value);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13f)]
        void SelectCell([In] bool AddToSelection);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(320)]
        int EnumOpenObj([In] int ObjType, [In] int EventParam);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x141)]
        void ExitTable();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x142)]
        bool TableSplit([In] bool BeforeRow);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x143)]
        bool TableSort([In] int HeaderRows, [In] int FooterRow, [In] int SelectColumn, [In] int Method);
        /// <summary>
        /// ASetCellProp and ASetCellStyle below share their first six parameters in the same order,
        /// from HeaderRows through ToColumn. After that this one takes the ints WPAT_Code and
        /// Value, the other a BSTR StyleName, and both end with Mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x144)]
        void ASetCellProp([In] int HeaderRows, [In] bool OddRows, [In] bool EvenRows, [In] int FooterRows, [In] int FromColumn, [In] int ToColumn, [In] int WPAT_Code, [In] int Value, [In] int Mode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x145)]
        bool MergeCellHorz([In] int CellCount);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x146)]
        bool MergeCellVert([In] int CellCount);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x147)]
        void ASetCellStyle([In] int HeaderRows, [In] bool OddRows, [In] bool EvenRows, [In] int FooterRows, [In] int FromColumn, [In] int ToColumn, [In, MarshalAs(UnmanagedType.BStr)] string StyleName, [In] int Mode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x148)]
        void ClearAllHeaders();
        /// <summary>
        /// This is the last declared slot, so a member added after it takes the next vtable
        /// position. That member must therefore match the native slot that follows ClearAllFooters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x149)]
        void ClearAllFooters();
    }
}
