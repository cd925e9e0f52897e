/*
 * Declares the dispatch-only callback interface through which the COM component raises its events,
 * with one method per event, each bound by its DispId. Most handlers receive an editor number plus
 * event data, often as COM interfaces such as text objects, paragraphs, report bands or data
 * blocks. Parameters marked [In, Out] ref, such as Abort, Ignore, Handled, Ok or Key, carry the
 * handler's assigned value back to the component when the call returns. OnReadFormulaVar is the
 * single member with an out parameter, so its handler must supply the value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleLor {
	/// <summary>
	/// InterfaceIsIDispatch means calls arrive through IDispatch::Invoke, so each method is matched
	/// by its DispId and declaration order does not matter. Every DispId and the Guid must equal
	/// those in the component's type library, or the event goes to the wrong handler or is never
	/// delivered.
	/// </summary>
	[ComImport, Guid("F3406696-3A1F-40B7-9223-45CEAEE763A9"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWPDLLIntEvents {
		/// <summary>
		/// PreserveSig is set only on this member, so the runtime uses the signature exactly as
		/// declared instead of applying HRESULT-to-exception translation. Key is a single byte
		/// passed both ways, so a value the handler assigns is copied back to the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall),
		 DispId(201)]
		void OnKeyPress([In] int Editor, [In, Out] ref byte Key);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(202)]
		void OnLoadText([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string filename);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(203)]
		void OnLoadDLL();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(204), TypeLibFunc(TypeLibFuncFlags.FUiDefault)]
		void OnFieldGetText([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string FieldName, [In, MarshalAs(UnmanagedType.Interface)] IWPFieldContents Contents);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(205)]
		void OnReportState([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int State, [In, MarshalAs(UnmanagedType.Interface)] IWPReportBand Band, [In, Out] ref bool Abort);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(206)]
		void OnButtonClick([In] int Editor, [In, MarshalAs(UnmanagedType.Interface)] IWPDllButton Def);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(207)]
		void OnError([In] int Group, [In] int Nr, [In, MarshalAs(UnmanagedType.BStr)] string Msg);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(208)]
		void OnFieldEnter([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string FieldName, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj Field);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(209)]
		void OnFieldLeave([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string FieldName, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj Field, [In, Out] ref bool Abort);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(210)]
		void OnHyperlink([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string URL, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj TextObj);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(211)]
		void OnEnterEditor([In] int Editor);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(212)]
		void OnLeaveEditor([In] int Editor);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(213)]
		void OnChangeText([In] int Editor);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(214)]
		void OnChangePosition([In] int Editor);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(215)]
		void OnChangeSelection([In] int Editor);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(216)]
		void OnUndoChange([In] int Editor, [In] int Flags);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(219)]
		void OnKeyDown([In] int Editor, [In, Out] ref short Key, [In] int Shift);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(220)]
		void OnKeyUp([In] int Editor, [In, Out] ref short Key, [In] int Shift);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(221)]
		void OnNotify([In] int Editor, [In] int MsgID);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(222)]
		void OnMouseMove([In] int Editor, [In] int Shift, [In] int X, [In] int Y);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(223)]
		void OnMouseDown([In] int Editor, [In] int Button, [In] int Shift, [In] int X, [In] int Y);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(224)]
		void OnMouseUp([In] int Editor, [In] int Button, [In] int Shift, [In] int X, [In] int Y);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(225)]
		void OnClear([In] int Editor);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(226)]
		void OnBeforeOverwriteFile([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string filename, [In] bool OnlySelection, [In, Out] ref bool Abort);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(227)]
		void OnClickCreateHeaderFooter([In] int Editor, [In] int Kind, [In, Out] ref int Range);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(228)]
		void OnChangeViewMode([In] int Editor, [In] int AutoZoom, [In] int Zooming);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(229)]
		void OnClickPage([In] int Editor, [In] int PageNr);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(230)]
		void OnTextObjectMouse([In] int Editor, [In] int State, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj TextObj, [In, Out] ref bool Ignore);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(231)]
		void OnInitializePar([In] int Editor, [In, MarshalAs(UnmanagedType.Interface)] IWPParInterface Paragraph);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(232)]
		void OnLoadExtString([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string LoadPath, [In, MarshalAs(UnmanagedType.BStr)] string URL, [In, MarshalAs(UnmanagedType.IUnknown)] object DataStream, [In, Out] ref bool Ok);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(233)]
		void OnLoadExtImage([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string LoadPath, [In, MarshalAs(UnmanagedType.BStr)] string URL, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj TextObj, [In, Out] ref bool Ok);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(234)]
		void OnBeforeSaveImage([In] int Editor, [In, MarshalAs(UnmanagedType.Interface)] IWPTextWriter Writer, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj TextObject, [In, Out] ref bool DontSave);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(235)]
		void OnCompleteWord([In] int Editor, [In, Out] ref byte LastChar);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(236)]
		void OnPaintWatermark([In] int Editor, [In] int Mode, [In] uint DC, [In] int X, [In] int Y, [In] int X1, [In] int Y1, [In] int Xres, [In] int Yres);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(237)]
		void OnGetSpecialText([In] int Editor, [In] int PageNr, [In] int Kind, [In, Out] ref int SelectedID);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(238)]
		void OnMeasurePage([In] int Editor, [In] int PageNr, [In, MarshalAs(UnmanagedType.Interface)] IWPMeasurePageParam Size);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(239)]
		void OnAfterSaveImage([In] int Editor, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj TextObj);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(241)]
		void OnMouseDownWord([In] int Editor, [In] int Button, [In] int Shift, [In] int X, [In] int Y, [In, MarshalAs(UnmanagedType.Interface)] IWPParInterface Paragraph, [In] int PosInPar, [In] int Count);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(242)]
		void OnInitControl();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(243)]
		void OnTextObjectGetText([In] int Editor, [In] int CurrPage, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj Obj);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(244)]
		void OnShowHint([In] int X, [In] int Y, [In, MarshalAs(UnmanagedType.BStr)] string Hint, [In, Out] ref bool Ignore);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(245)]
		void OnClick([In] int Editor, [In, Out] ref bool Handled);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(246)]
		void OnDblClick([In] int Editor, [In, Out] ref bool Handled);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(247)]
		void OnChangingText([In] int Editor, [In, Out] ref bool AllowChange);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(217)]
		void OnEnumParOrStyle([In] bool IsControlPar, [In] int StartPos, [In] int Count, [In, MarshalAs(UnmanagedType.Interface)] IWPParInterface ParText, [In, MarshalAs(UnmanagedType.Interface)] IWPAttrInterface ParAttr, [In] int EventParam, [In, Out] ref bool Abort);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(218)]
		void OnEnumTextObj([In] TextObjTypes ObjType, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Command, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj Obj, [In] int EventParam, [In, Out] ref bool Abort);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(240)]
		void OnEnumDataBlocks([In, MarshalAs(UnmanagedType.Interface)] IWPDataBlock DataBlock, [In] int EventParam);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(248)]
		void OnCreateNewCell([In] int ColNr, [In] int RowNr, [In, MarshalAs(UnmanagedType.Interface)] IWPParInterface CellText, [In, MarshalAs(UnmanagedType.Interface)] IWPAttrInterface CellAttr, [In] int EventParam, [In, Out] ref bool AbortAfterRow);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(249)]
		void OnUpdateGUI([In] int Editor, [In] int UpdateFlags, [In] int StateFlags, [In] int PageNr, [In] int PageCount, [In] int LineNr);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(250)]
		void OnReadFormulaVar([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.Interface)] IWPReportBand GroupContext, [In] int CountInGroup, out double Value);
	}
}
