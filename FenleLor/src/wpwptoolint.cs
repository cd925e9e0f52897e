/*
 * Binds menu items to named editor actions and wraps one editor's IWPMemoInt COM interface in a
 * managed class. A WPAMenuItem turns its action name into an ID when it is built, runs that ID on
 * click, takes enabled and checked state from per-ID flag bytes when its submenu opens, and
 * refreshes captions down its tree in Update. IWPMemo fetches the interface on first use in
 * Memo(), by a window message on Windows or from the parent object elsewhere, and every member
 * forwards through that call. Returned sub-interfaces are cached in fields that Dispose releases;
 * a few are fetched again on each read or dropped when the RTF data set changes.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace FenleLor
	{
		/// <summary>
		/// The item holds no editor of its own: each call asks ParentForm for the current editor
		/// again. Only the action ID is fixed, at construction.
		/// </summary>
		public class WPAMenuItem : MenuItem
			{
				private FenleLor.IGetCurrEditor ParentForm;
				/// <summary>
				/// ID returned by wpaGetID, also used as the index into the flag array in OnPopup.
				/// The value -1 means unresolved, and each method then skips the engine work for
				/// this item itself.
				/// </summary>
				public int wpaID = -1;
				/// <summary>
				/// The ID is resolved against the editor that is current at construction. With no
				/// current editor, wpaID stays -1 and Text stays unset. An unknown name leaves the
				/// item disabled but still shows the name as its text.
				/// </summary>
				public WPAMenuItem(FenleLor.IGetCurrEditor p, String wpa) 
					{
						this.ParentForm = p;
						if (ParentForm.CurrEdit() != null) 
							{
								wpaID=ParentForm.CurrEdit().wpaGetID(wpa);
								if (wpaID<0) 
									{
										Enabled=false;
									}
								this.Text = wpa;
							}
					}
				/// <summary>
				/// Runs the action with an empty parameter string. A click does nothing when the ID
				/// is unresolved or no editor is current.
				/// </summary>
				protected override void OnClick(System.EventArgs e)
					{
						if (this.wpaID>=0 && ParentForm.CurrEdit()!=null) 
							{
								ParentForm.CurrEdit().wpaExec(this.wpaID, "");
							}
					}				
				/// <summary>
				/// Replaces this item's text with the caption the engine reports for its ID, then
				/// repeats for child items. Name and hint are fetched as well but not used, and
				/// when wpaGetCaption returns false the old text stays.
				/// </summary>
				public void Update() 
					{
						String N,C,H;
						N="";C="";H="";
						if (this.wpaID>=0 && ParentForm.CurrEdit()!=null) 
							{
								FenleLor.IWPMemo Memo = ParentForm.CurrEdit().Memo;
								if (Memo.wpaGetCaption(wpaID,ref N,ref C,ref H)) 
									{
										this.Text=C;
									}
								// The Memo wrapper taken from the editor is passed to ReleaseInt
								// once the caption has been read.
								ParentForm.CurrEdit().ReleaseInt(Memo);
							}
						// Recursion reaches only children that are WPAMenuItems. A plain MenuItem
						// child ends that branch, so WPAMenuItems nested under it are not
						// refreshed.
						for (int i=0; i<MenuItems.Count; i++) 
							{
								if (MenuItems[i] is WPAMenuItem) 
									{
										(MenuItems[i] as WPAMenuItem).Update();
									}
							}
					}
				/// <summary>
				/// Sets the state of this item and of its direct children just before the submenu
				/// shows. Deeper levels are not touched here; a nested WPAMenuItem handles its own
				/// children when it pops up.
				/// </summary>
				protected override void OnPopup(EventArgs e)
					{
						if (ParentForm.CurrEdit()!=null) 
							{
								// One flag byte per action ID, indexed by wpaID. Bit value 1 means
								// enabled and bit value 2 means checked: a byte of 3 gives enabled
								// and checked, 2 gives disabled but checked, and 0 gives disabled
								// and unchecked.
								byte[] flags = ParentForm.CurrEdit().wpaGetFlags(0);
		
								if(this.wpaID>=0) 
									{
										Enabled=((flags[wpaID]&1)>0); 
										Checked=((flags[wpaID]&2)>0);
									}
				
								// A child with an unresolved ID (-1), or one that is not a
								// WPAMenuItem, keeps whatever state it had.
								for (int i=0; i<MenuItems.Count; i++) 
									{
										if (MenuItems[i] is WPAMenuItem && (MenuItems[i] as FenleLor.WPAMenuItem).wpaID>=0) 
											{
												MenuItems[i].Enabled=((flags[(MenuItems[i] as FenleLor.WPAMenuItem).wpaID] & 1)>0);
												MenuItems[i].Checked=((flags[(MenuItems[i] as FenleLor.WPAMenuItem).wpaID] & 2)>0);
											}				
									}						
							}				
					}				
			}

		/// <summary>
		/// Wrapper around the engine's memo interface for one editor number. Objects kept in its
		/// cache fields are released by this class in Dispose. Objects from uncached members, such
		/// as BlockFind, BlockAppend or GetNumberStyle, are never released here.
		/// </summary>
		public class IWPMemo : System.IDisposable
			{
				/// <summary>
				/// Supplies the window handle for the Windows lookup, MemoInt for other platforms,
				/// and the error report when no interface comes back.
				/// </summary>
				private FenleLor.WPDLLInt Parent;
				/// <summary>
				/// Editor number. It is sent negated in the window-message request and passed
				/// unchanged to MemoInt.
				/// </summary>
				private int Editor;
				
				/// <summary>
				/// True only when o is the same reference as one of the twenty cached fields; null
				/// always gives false. An object that a later LabelDef, DefaultAttr or GetObjAtXY
				/// call has replaced no longer counts.
				/// </summary>
				public bool OwnsInt(Object o) 
					{
						return (o!=null  &&
							(o==aMemo || o==aTextCursor  || 
							o==aCurrPar || o==aCurrParAttr || o==aCurrAttr || 
							o==aCurrSelAttr || o==aCurrStyle || o==aCurrStyleAttr || 
							o==aPageSize || o==aCurrObj || o==aCurrSelObj || 
							o==aSpecialTextAttr || o==aPrintParameter || o==aActiveText || o==aCurrBand || o==aCurrGroup || o==aCurrOpenObj || o==aPageSizeList || o==aDefaultAttr || o==aLabelDef )
							);
						}

				/// <summary>
				/// The record is passed by reference as the message's last parameter and read back
				/// after the call. The return value is treated as a WPErrNr code.
				/// </summary>
				[DllImport("user32.dll", CharSet=CharSet.Auto)]
				extern protected static WPErrNr SendMessage(IntPtr hWnd,int msg, int size, out FenleLor.TCOMEditDataCommand rec);					
				
				/// <summary>
				/// Does no engine work; the memo interface is looked up on the first member call.
				/// </summary>
				public IWPMemo(FenleLor.WPDLLInt Parent, int Editor) 
					{
						this.Parent=Parent; this.Editor=Editor;
						this.aMemo=null; this.aTextCursor=null;
					}
				public void Dispose()
					{
						this.ReleaseInts();
					}
				/// <summary>
				/// Each non-null cached wrapper is released once. This includes aMemo itself and
				/// the objects that GetObjAtXY, LabelDef and DefaultAttr replace on every call.
				/// </summary>
				internal void ReleaseInts() 
					{
						if (aMemo!=null) Marshal.ReleaseComObject (aMemo);
						if (aTextCursor!=null) Marshal.ReleaseComObject (aTextCursor);
						if (aCurrPar!=null) Marshal.ReleaseComObject (aCurrPar);
						if (aCurrParAttr!=null) Marshal.ReleaseComObject (aCurrParAttr);
						if (aCurrAttr!=null) Marshal.ReleaseComObject (aCurrAttr);
						if (aCurrSelAttr!=null) Marshal.ReleaseComObject (aCurrSelAttr);
						if (aCurrStyle!=null) Marshal.ReleaseComObject (aCurrStyle);
						if (aCurrStyleAttr!=null) Marshal.ReleaseComObject (aCurrStyleAttr);
						if (aPageSize!=null) Marshal.ReleaseComObject (aPageSize);
						if (aCurrObj!=null) Marshal.ReleaseComObject (aCurrObj);
						if (aCurrSelObj!=null) Marshal.ReleaseComObject (aCurrSelObj);
						if (aSpecialTextAttr!=null) Marshal.ReleaseComObject (aSpecialTextAttr);
						if (aPrintParameter!=null) Marshal.ReleaseComObject (aPrintParameter);
						if (aActiveText!=null) Marshal.ReleaseComObject (aActiveText);
						if (aCurrBand!=null) Marshal.ReleaseComObject (aCurrBand);
						if (aCurrGroup!=null) Marshal.ReleaseComObject (aCurrGroup);
						if (aCurrOpenObj!=null) Marshal.ReleaseComObject (aCurrOpenObj);
						if (aPageSizeList!=null) Marshal.ReleaseComObject (aPageSizeList);
						if (aDefaultAttr!=null) Marshal.ReleaseComObject (aDefaultAttr);
						if (aLabelDef!=null) Marshal.ReleaseComObject (aLabelDef);
					}
						
			#region Property and Function Access
		
				#region Internal Records

					/// <summary>
					/// Set by Memo() on the first successful lookup; null until then.
					/// </summary>
					private FenleLor.IWPMemoInt aMemo;
			
					/// <summary>
					/// Each field below caches what one member returned. Most stay set until
					/// ReleaseInts. The exceptions are aCurrOpenObj, aLabelDef and aDefaultAttr,
					/// whose members release and replace them on each call, and the two fields that
					/// ChangedRTFData clears.
					/// </summary>
					private FenleLor.IWPTextCursor aTextCursor;
					private FenleLor.IWPParInterface aCurrPar;
					private FenleLor.IWPAttrInterface aCurrParAttr;
					private FenleLor.IWPAttrInterface aCurrAttr;
					private FenleLor.IWPAttrInterface aCurrSelAttr;
					private FenleLor.IWPParInterface aCurrStyle;
					private FenleLor.IWPAttrInterface aCurrStyleAttr;
					private FenleLor.IWPPageSize aPageSize;
					private FenleLor.IWPTextObj aCurrObj;
					private FenleLor.IWPTextObj aCurrSelObj;
					private FenleLor.IWPCharacterAttr aSpecialTextAttr;
					private FenleLor.IWPPrintParameter aPrintParameter;
					private FenleLor.IWPDataBlock aActiveText;
					private FenleLor.IWPReportBand aCurrBand;
					private FenleLor.IWPReportBand aCurrGroup;
					private FenleLor.IWPTextObj aCurrOpenObj;
					private FenleLor.IWPPageSizeList aPageSizeList;
					private FenleLor.IWPAttrInterface aDefaultAttr;
					private FenleLor.IWPLabelDef aLabelDef;
						
				#endregion		

				#region Function Memo

					/// <summary>
					/// Every member reaches the engine through this call. A failed lookup is
					/// reported through _NotDefinedInterface; if that returns, null comes back and
					/// aMemo stays null, so the next call tries again. Once aMemo is set, both
					/// branches are skipped.
					/// </summary>
					internal FenleLor.IWPMemoInt Memo()
						{
							if (aMemo==null)
								// Only Windows has the user32 SendMessage that reaches the engine's window. Elsewhere
								// (Mono maps user32 to its support library, whose SendMessage answers every message with 0)
								// the interface is taken from the engine that the parent control loaded.
								if (Environment.OSVersion.Platform!=PlatformID.Win32NT)
									{
										// Other platforms take the interface from the parent
										// object for this editor number.
										aMemo = Parent.MemoInt(Editor);
										if (aMemo==null)
											Parent._NotDefinedInterface("Memo");
									}
								else
								{
									// Request record: command 144 with the editor number negated,
									// so editor 2 is sent as -2. The engine writes the interface
									// pointer into ResultValue.
									FenleLor.TCOMEditDataCommand rec = new FenleLor.TCOMEditDataCommand();
									rec.ComID = 144;
									rec.Editor = -Editor;
									// Message 1030 goes to the parent's window with the record
									// size as a parameter. Only the errNoErrorInterfaceReturn code
									// counts as success; any other code means no interface.
									if (SendMessage(Parent.Handle, 1030, Marshal.SizeOf(rec), out rec)==FenleLor.WPErrNr.errNoErrorInterfaceReturn)
										{
											// The raw interface pointer is wrapped as a typed
											// runtime callable wrapper for IWPMemoInt, which
											// ReleaseInts releases later.
											aMemo = (FenleLor.IWPMemoInt)Marshal.GetTypedObjectForIUnknown(new IntPtr(rec.ResultValue), typeof(FenleLor.IWPMemoInt));
										}
									else
										Parent._NotDefinedInterface("Memo");
								}
							return aMemo;
						}
				#endregion

				#region Properties And Functions of IWPMemo

					#region Property TextCursor

						/// <summary>Read only</summary> 
						public FenleLor.IWPTextCursor TextCursor
							{
								// Fetched once and cached, so later reads return the same wrapper
								// without asking the engine. If the engine returned null, the next
								// read asks again.
								get 
									{
										if (aTextCursor==null) 
											{
												aTextCursor = this.Memo().TextCursor;
											}
										return aTextCursor;
									}
							}
					#endregion

					#region Function FindHeader

						public int FindHeader(int Range, String Name)
							{
								return Memo().FindHeader(Range, Name);
							}
					#endregion

					#region Function GetXY

						public void GetXY(int Mode, ref int X, ref int Y)
							{
								Memo().GetXY(Mode, ref X, ref Y);
							}
					#endregion

					#region Function SavePageAsMetafile

						public bool SavePageAsMetafile(int PageNr, String filename, int Options, int BackgroundColor)
							{
								return Memo().SavePageAsMetafile(PageNr, filename, Options, BackgroundColor);
							}

						/// <summary>
						/// Same as the int overload after packing the color with ColorToRGB, so
						/// alpha is dropped.
						/// </summary>
						public bool SavePageAsMetafile(int PageNr, String filename, int Options, System.Drawing.Color BackgroundColor)
							{
								return Memo().SavePageAsMetafile(PageNr, filename, Options, ColorToRGB(BackgroundColor));
							}
					#endregion

					#region Function ColorToRGB

						/// <summary>
						/// Packs a color into a 0x00BBGGRR integer: red in the low byte, green
						/// next, blue in bits 16 to 23, alpha discarded. For R 0x12, G 0x34, B 0x56
						/// the result is 0x12 | 0x3400 | 0x560000 = 0x563412.
						/// ColorTranslator.FromWin32 reads the same layout back in the color
						/// getters.
						/// </summary>
						public int ColorToRGB(System.Drawing.Color aColor)
							{
								return aColor.R | (aColor.G << 8) | (aColor.B << 16);
							}
					#endregion

					#region Function GetRTFVariable

						public String GetRTFVariable(String Name)
							{
								return Memo().GetRTFVariable(Name);
							}
					#endregion

					#region Function SetRTFVariable

						public void SetRTFVariable(String Name, String Value)
							{
								Memo().SetRTFVariable(Name, Value);
							}
					#endregion

					#region Function SelectStyle

						public void SelectStyle(String StyleName)
							{
								Memo().SelectStyle(StyleName);
							}
					#endregion

					#region Function DeleteStyle

						public void DeleteStyle(String StyleName)
							{
								Memo().DeleteStyle(StyleName);
							}
					#endregion

					#region Property CurrPar

						/// <summary>Read only</summary> 
						public FenleLor.IWPParInterface CurrPar
							{
								get 
									{
										// Same fetch-once caching as TextCursor: the object kept
										// is the one the engine returned on the first non-null
										// read.
										if (aCurrPar==null) 
											{
												aCurrPar = this.Memo().CurrPar;
											}
										return aCurrPar;
									}
							}
		
					#endregion

					#region Property CurrParAttr

						/// <summary>Read only</summary> 
						public FenleLor.IWPAttrInterface CurrParAttr
							{
								get 
									{
										if (aCurrParAttr==null) 
											{
												aCurrParAttr = this.Memo().CurrParAttr;
											}
										return aCurrParAttr;
									}
							}
					#endregion

					#region Property CurrAttr

						/// <summary>Read only</summary> 
						public FenleLor.IWPAttrInterface CurrAttr
							{
								get 
									{
										// Shares its field with TextAttr, which may fill it first.
										if (aCurrAttr==null) 
											{
												aCurrAttr = this.Memo().CurrAttr;
											}
										return aCurrAttr;
									}
							}
					#endregion
						
					#region Property CurrSelAttr

						/// <summary>Read only</summary> 
						public FenleLor.IWPAttrInterface CurrSelAttr
							{
								get 
									{
										// Shares its field with TextAttr, which may fill it first.
										if (aCurrSelAttr==null) 
											{
												aCurrSelAttr = this.Memo().CurrSelAttr;
											}
										return aCurrSelAttr;
									}
							}
					#endregion

					#region Property CurrStyle

						/// <summary>Read only</summary> 
						public FenleLor.IWPParInterface CurrStyle
							{
								get 
									{
										if (aCurrStyle==null) 
											{
												aCurrStyle = this.Memo().CurrStyle;
											}
										return aCurrStyle;
									}
							}
					#endregion

					#region Property CurrStyleAttr

						/// <summary>Read only</summary> 
						public FenleLor.IWPAttrInterface CurrStyleAttr
							{
								get 
									{
										if (aCurrStyleAttr==null) 
											{
												aCurrStyleAttr = this.Memo().CurrStyleAttr;
											}
										return aCurrStyleAttr;
									}
							}
					#endregion

					#region Property Text

						/// <summary>Read/write </summary> 
						public String Text
							{
								// Read/write pass-throughs like this one cache nothing; each
								// access makes a fresh Memo() call.
								get 
									{
										return Memo().Text;
									}
								set 
									{
										Memo().Text=value;
									}
							}
					#endregion

					#region Property SelText

						/// <summary>Read/write </summary> 
						public String SelText 
							{
								get 
									{
										return Memo().SelText;
									}
								set 
									{
										Memo().SelText=value;
									}
							}
					#endregion

					#region Property TextReadFormat

						/// <summary>Read/write </summary> 
						public String TextReadFormat
							{
								get 
									{
										return Memo().TextReadFormat;
									}
								set 
									{
										Memo().TextReadFormat=value;
									}
							}

					#endregion

					#region Property TextWriteFormat

						/// <summary>Read/write </summary> 
						public String TextWriteFormat
							{
								get 
									{
										return Memo().TextWriteFormat;
									}
								set 
									{
										Memo().TextWriteFormat=value;
									}
							}

					#endregion

					#region Function SetBProp

						/// <summary>
						/// The enum value is cast to its int (-1, 0 or 1) before the call.
						/// </summary>
						public int SetBProp(FenleLor.BPropSel Group, int ID, FenleLor.BPropVal Value)
							{
								return Memo().SetBProp(Group, ID, (int)Value);
							}

						public int SetBProp(FenleLor.BPropSel Group, int ID, int Value)
							{
								return Memo().SetBProp(Group, ID, Value);
							}
						/// <summary>
						/// Casts an integer group to BPropSel without checking, so numbers outside
						/// 0 to 12 pass through as they are.
						/// </summary>
						public int SetBProp(int Group, int ID, int Value)
							{
								return Memo().SetBProp((FenleLor.BPropSel)Group, ID, Value);
							}
					#endregion

					#region Function LoadFromFile

						public bool LoadFromFile(String filename, bool Insert, String FormatStr)
							{
								return Memo().LoadFromFile(filename, Insert, FormatStr);
							}
						/// <summary>
						/// Short form: replaces rather than inserts (Insert false) and passes the
						/// format string AUTO.
						/// </summary>
						public bool LoadFromFile(String filename)
							{
								return Memo().LoadFromFile(filename, false, "AUTO");
							}
					#endregion

					#region Function SaveToFile

						public bool SaveToFile(String filename, bool OnlySelection, String FormatStr)
							{
								return Memo().SaveToFile(filename, OnlySelection, FormatStr);
							}
						/// <summary>
						/// Short form: saves the whole text rather than the selection, with format
						/// AUTO.
						/// </summary>
						public bool SaveToFile(String filename)
							{
								return Memo().SaveToFile(filename, false, "AUTO");
							}
					#endregion

					#region Function LoadFromStream

						/// <summary>
						/// A .NET Stream is wrapped in a Stream2WPStream adapter before it goes to
						/// the engine. Any other object is passed through unchanged.
						/// </summary>
						public bool LoadFromStream(Object Stream, bool Insert, String FormatStr)
							{
								if (Stream is System.IO.Stream)
									{
										return Memo().LoadFromStream(new Stream2WPStream((System.IO.Stream)Stream), Insert, FormatStr);
									}
								else
									return Memo().LoadFromStream(Stream, Insert, FormatStr);	
							}
						
					#endregion
						
					#region Function SaveToStream

						/// <summary>
						/// Same stream wrapping as LoadFromStream, so callers can pass either kind
						/// of stream object.
						/// </summary>
						public bool SaveToStream(Object Stream, bool OnlySelection, String FormatStr)
							{
								if (Stream is System.IO.Stream)
									{
										return Memo().SaveToStream(new Stream2WPStream((System.IO.Stream)Stream), OnlySelection, FormatStr);
									}
								else
									return Memo().SaveToStream(Stream , OnlySelection, FormatStr);
							}

					#endregion
						
					#region Function LoadFromString

						public bool LoadFromString(String Data, bool Insert, String FormatStr)
							{
								return Memo().LoadFromString(Data, Insert, FormatStr);
							}

					#endregion

					#region Function SaveToString

						public String SaveToString(bool OnlySelection, String FormatStr)
							{
								return Memo().SaveToString(OnlySelection, FormatStr);
							}

					#endregion

					#region Function ReformatAll

						public void ReformatAll(bool InitAll, bool Repaint)
							{
								Memo().ReformatAll(InitAll, Repaint);
							}
						/// <summary>
						/// Short form with InitAll false and Repaint true.
						/// </summary>
						public void ReformatAll()
							{
								Memo().ReformatAll(false, true);
							}
					#endregion

					#region Function Clear

						public void Clear(bool KeepHeaderFooter, bool KeepStyles)
							{
								Memo().Clear(KeepHeaderFooter, KeepStyles);
							}

						/// <summary>
						/// Clears with both keep flags true, keeping header/footer and styles.
						/// </summary>
						public void ClearBody()
							{
								Memo().Clear(true, true);
							}
					#endregion
						
					#region Property PageSize

						/// <summary>Read only</summary> 
						public FenleLor.IWPPageSize PageSize
							{
								get 
									{
										// Fetch-once cache like TextCursor. The same PageSize
										// object is returned until Dispose.
										if (aPageSize==null) 
											{
												aPageSize = this.Memo().PageSize;
											}
										return aPageSize;
									}
							}
					#endregion

					#region Function Reformat

						public void Reformat()
							{
								Memo().Reformat();
							}

					#endregion
						
					#region Property CurrObj

						/// <summary>Read only</summary> 
						public FenleLor.IWPTextObj CurrObj
							{
								get 
									{
										if (aCurrObj==null) 
											{
												aCurrObj = this.Memo().CurrObj;
											}
										return aCurrObj;
									}
							}
					#endregion

					#region Property CurrSelObj

						/// <summary>Read only</summary> 
						public FenleLor.IWPTextObj CurrSelObj
							{
								get 
									{
										if (aCurrSelObj==null) 
											{
												aCurrSelObj = this.Memo().CurrSelObj;
											}
										return aCurrSelObj;
									}
							}
					#endregion
						
					#region Function SpecialTextAttr

						/// <summary>
						/// The first call fetches and caches the attribute object for Select. Later
						/// calls keep returning that cached object and only send Select to the
						/// engine through TextCommand 10. Every caller therefore gets the same
						/// object, whatever selector it passes.
						/// </summary>
						public FenleLor.IWPCharacterAttr SpecialTextAttr(FenleLor.SpecialTextSel Select)
							{
								if (aSpecialTextAttr==null) 
									{
										aSpecialTextAttr = this.Memo().SpecialTextAttr(Select);
									}
								else 
									this.Memo().TextCommand(10,(int)Select,0);
								return aSpecialTextAttr;
							}
					#endregion
						
					#region Function CopyToClipboard

						public void CopyToClipboard()
							{
								this.Memo().CopyToClipboard();
							}
					#endregion
						
					#region Function CutToClipboard

						public void CutToClipboard()
							{
								this.Memo().CutToClipboard();
							}
					#endregion
						
					#region Function PasteFromClipboard

						public void PasteFromClipboard()
							{
								this.Memo().PasteFromClipboard();
							}
					#endregion

					#region Function AppendOtherText

						public void AppendOtherText(int Mode)
							{
								this.Memo().AppendOtherText(Mode);
							}
					#endregion
						
					#region Function DeletePage

						public void DeletePage(int PageNr)
							{
								Memo().DeletePage(PageNr);
							}
					
					#endregion

					#region Function DeleteParWithCondition

						public void DeleteParWithCondition(int Condition)
							{
								Memo().DeleteParWithCondition(Condition);
							}
					#endregion

					#region Function DeleteTrailingSpaces

						public void DeleteTrailingSpaces(bool EmptyFields)
							{
								Memo().DeleteTrailingSpaces(EmptyFields);
							}
					#endregion

					#region Function DeleteLeadingSpace

						public void DeleteLeadingSpace(bool EmptyFields, bool InFirstPar)
							{
								Memo().DeleteLeadingSpace(EmptyFields, InFirstPar);
							}
					#endregion

					#region Function MergeText

						public void MergeText(String FieldName)
							{
								Memo().MergeText(FieldName);
							}
					#endregion

					#region Property LastFileName

						/// <summary>Read/write </summary> 
						public String LastFileName
							{
								get 
									{
										return Memo().LastFileName;
									}
								set 
									{
										Memo().LastFileName=value;
									}
							}
					#endregion
						
					#region Function Tables_WidthPC

						public void Tables_WidthPC(bool Enable)
							{
								this.Memo().Tables_WidthPC(Enable);
							}
					#endregion
						
					#region Function Tables_WidthFixed

						public void Tables_WidthFixed()
							{
								this.Memo().Tables_WidthFixed();
							}
					#endregion
						
					#region Function wpaProcess

						public bool wpaProcess(String wpaName, String param)
							{
								return this.Memo().wpaProcess(wpaName,param);
							}
					#endregion
						
					#region Function SetIProp

						public int SetIProp(int ID, int Value)
							{
								return Memo().SetIProp(ID, Value);
							}

					#endregion
						
					#region Function TextCommand

						public int TextCommand(int ComID, int paramA, int paramB)
							{
								return Memo().TextCommand(ComID, paramA, paramB);
							}
				
						/// <summary>
						/// Two-argument form sends 0 as the second parameter.
						/// </summary>
						public int TextCommand(int ComID, int Param)
							{
								return Memo().TextCommand(ComID, Param, 0);
							}

					#endregion
						
					#region Function DebugShowParProps

						public void DebugShowParProps()
							{
								Memo().DebugShowParProps();
							}

					#endregion
						
					#region Function RTFDataAdd

						/// <summary>
						/// ChangedRTFData runs before the engine call, so the cached default
						/// attributes and label definition of the previous data set are dropped
						/// first.
						/// </summary>
						public void RTFDataAdd(String Name, String Caption)
							{
								ChangedRTFData();
								Memo().RTFDataAdd(Name, Caption);
							}
					#endregion
						
					#region Function RTFDataSelect

						public bool RTFDataSelect(String Name)
							{
								// The caches are reset even when the select then returns false.
								ChangedRTFData();
								return Memo().RTFDataSelect(Name);
							}

					#endregion

					#region Function RTFDataDelete

						public void RTFDataDelete(String Name)
							{
								ChangedRTFData();
								Memo().RTFDataDelete(Name);
							}

					#endregion
						
					#region Function BlockFind

						/// <summary>
						/// The returned block is not cached, so this wrapper never releases it.
						/// </summary>
						public FenleLor.IWPDataBlock BlockFind(FenleLor.DataBlockKind Kind, FenleLor.DataBlockRange Range, String Name, int SectionID)
							{
								return Memo().BlockFind(Kind, Range, Name, SectionID);
							}
					#endregion
						
					#region Function BlockAdd

						public FenleLor.IWPDataBlock BlockAdd(FenleLor.DataBlockKind Kind, FenleLor.DataBlockRange Range, String Name, int SectionID)
							{
								return Memo().BlockAdd(Kind, Range, Name, SectionID);
							}
					#endregion
						
					#region Function BlockAddAndWorkOn

						/// <summary>
						/// Adds a block and sets WorkOnText on it. Returns false when the engine
						/// gives back null.
						/// </summary>
						public bool BlockAddAndWorkOn(FenleLor.DataBlockKind Kind, FenleLor.DataBlockRange Range, String Name, int SectionID)
							{
								IWPDataBlock Block=Memo().BlockAdd(Kind, Range, Name, SectionID);
								if (Block==null) return false;
								else 
									{
										Block.WorkOnText=true;
										// Released at once because the block is neither returned
										// nor cached.
										Marshal.ReleaseComObject(Block);
										return true;
									}
							}
					#endregion
						
					#region Function BlockAppend

						public IWPDataBlock BlockAppend(FenleLor.DataBlockKind Kind)
							{
								return Memo().BlockAppend(Kind);
							}
					#endregion						

					#region Property PrintParameter

						/// <summary>Read only</summary> 
						public FenleLor.IWPPrintParameter PrintParameter
							{
								get 
									{
										if (aPrintParameter==null) 
											{
												aPrintParameter = this.Memo().PrintParameter;
											}
										return aPrintParameter;
									}
							}
					#endregion
						
					#region Property ActiveText

						/// <summary>Read only</summary> 
						public IWPDataBlock ActiveText
							{
								get 
									{
										// Fetch-once cache: the block kept is the one returned on
										// the first non-null read, and later reads do not ask the
										// engine again.
										if (aActiveText==null) 
											{
												aActiveText = this.Memo().ActiveText;
											}
										return aActiveText;
									}
							}
					#endregion
						
					#region Function TextCommandStr

						public String TextCommandStr(int ComID, int param, String StrParam)
							{
								return Memo().TextCommandStr(ComID, param, StrParam);
							}
					#endregion
						
					#region Function EnumParagraphs

						public void EnumParagraphs(bool OnlyActiveText, int EventParam)
							{
								Memo().EnumParagraphs(OnlyActiveText, EventParam);
							}
									
					#endregion
						
					#region Function EnumSelParagraphs

						public void EnumSelParagraphs(bool OnlyCompletePars, bool ControlParsToo, int EventParam)
							{
								Memo().EnumSelParagraphs(OnlyCompletePars, ControlParsToo, EventParam);
							}
					#endregion
						
					#region Function EnumParStyles

						public void EnumParStyles(int EventParam)
							{
								Memo().EnumParStyles(EventParam);
							}
					#endregion
						
					#region Function EnumTextObj

						public int EnumTextObj(FenleLor.TextObjTypes ObjType, bool OnlyActiveText, String NameStartsWith, int EventParam) 
							{
								return this.Memo().EnumTextObj(ObjType, OnlyActiveText, NameStartsWith, EventParam);
							}
					#endregion
						
					#region Function PtrCommand

						public int PtrCommand(int PtrComID, int PtrValue, int param, String StrParam)
							{
								return Memo().PtrCommand(PtrComID, PtrValue, param, StrParam);
							}
				
					#endregion
						
					#region Function EnumParSiblings

						public void EnumParSiblings(bool FromStart, int EventParam)
							{
								Memo().EnumParSiblings(FromStart, EventParam);
							}
					#endregion

					#region Function Statistic

						public void Statistic(int Mode, out int Pages, out int Paragraphs, out int Lines, out int Tables, out int Rows, out int Images, out int Words, out int Letters, out int Characters)
							{
								Memo().Statistic(Mode, out Pages, out Paragraphs, out Lines, out Tables, out Rows, out Images, out Words, out Letters, out Characters);
							}
					#endregion
						
					#region Function wpaSetFlags

						public void wpaSetFlags(int Start, int Count, String AllFlags)
							{
								Memo().wpaSetFlags(Start, Count, AllFlags);
							}
					#endregion
						
					#region Function GetObjAtXY

						/// <summary>
						/// Releases the object from the previous call before storing the new one. A
						/// result is therefore usable only until the next GetObjAtXY call or
						/// Dispose.
						/// </summary>
						public FenleLor.IWPTextObj GetObjAtXY(int X, int Y, int TypeMask, int Mode)
							{
								if (this.aCurrOpenObj!=null) Marshal.ReleaseComObject(this.aCurrOpenObj);
								this.aCurrOpenObj =Memo().GetObjAtXY(X, Y, TypeMask, Mode);
								return this.aCurrOpenObj;
							}
					#endregion
						
					#region Function GetMouseXY

						public int GetMouseXY(out int PageNr, out int PageX, out int PageY)
							{
								return Memo().GetMouseXY(out PageNr, out PageX, out PageY);
							}
		
					#endregion
						
					#region Function GetPosAtXY

						public bool GetPosAtXY([In] int X, [In] int Y, [In] int Mode, out int CPPos)
							{
								return Memo().GetPosAtXY(X, Y, Mode, out CPPos);
							}
					#endregion
						
					#region Function GetNumberStyle

						/// <summary>
						/// Not cached, so the returned style object is never released by this
						/// wrapper.
						/// </summary>
						public FenleLor.IWPNumberStyle GetNumberStyle(int ID, int Mode, int Level)
							{
								return Memo().GetNumberStyle(ID, Mode, Level);
							}
					#endregion

					#region Property LabelDef

						/// <summary>Read only</summary> 
						public FenleLor.IWPLabelDef LabelDef
							{
								// Unlike the fetch-once properties, each read releases the
								// previous LabelDef object and fetches a new one. A reference from
								// an earlier read is already released when the next read returns.
								get 
									{
										if (aLabelDef!=null)
											{
												Marshal.ReleaseComObject(aLabelDef);
											}
										this.aLabelDef = Memo().LabelDef;
										return this.aLabelDef;
									}
							}
					#endregion

					#region Function RTFDataAppendTo

						public void RTFDataAppendTo(String Name, int Options)
							{
								this.Memo().RTFDataAppendTo(Name, Options);
							}
							
					#endregion
						
					#region Function LoadFromVar 
						public bool LoadFromVar(Object Data, bool Insert, String FormatStr)
							{
								return Memo().LoadFromVar(Data, Insert, FormatStr);
							}
		
						/// <summary>
						/// Short form with Insert false and format AUTO.
						/// </summary>
						public bool LoadFromVar(Object Data)
							{
								return Memo().LoadFromVar(Data, false, "AUTO");
							}
					#endregion
						
					#region Function SaveToVar

						public Object SaveToVar(bool OnlySelection, String FormatStr)
							{
								return Memo().SaveToVar(OnlySelection, FormatStr);
							}

						/// <summary>
						/// Short form saves the whole text as RTF, while LoadFromVar's short form
						/// uses AUTO.
						/// </summary>
						public Object SaveToVar()
							{
								return Memo().SaveToVar(false, "RTF");
							}
					#endregion
						
					#region Function GetPageAsMetafile

						/// <summary>
						/// The engine returns the handle as an int, which is converted to IntPtr;
						/// nothing here frees it.
						/// </summary>
						public IntPtr GetPageAsMetafile(int PageNr, int Options)
							{
								
								return new IntPtr(Memo().GetPageAsMetafile(PageNr, Options));
							}
					#endregion
						
					#region Property PageSizeList

						/// <summary>Read only</summary> 
						public FenleLor.IWPPageSizeList PageSizeList
							{
								get 
									{
										if (aPageSizeList==null) 
											{
												aPageSizeList = this.Memo().PageSizeList;
											}
										return aPageSizeList;
									}
							}
					#endregion
						
					#region Property TextAttr

						/// <summary>Read only</summary> 
						public IWPAttrInterface TextAttr
							{
								// Picks one of two shared caches by the result of TextCommand 11:
								// zero returns the cached CurrAttr object, anything else the
								// cached CurrSelAttr object. It fills the same fields as the
								// CurrAttr and CurrSelAttr properties, so whichever member reads
								// first fixes the object that both return.
								get 
									{
										if (Memo().TextCommand(11,0,0)==0) 
											{
												if (aCurrAttr==null) 
													{
														aCurrAttr = this.Memo().CurrAttr;
													}
												return aCurrAttr;;
											}
										else 
											{
												if (aCurrSelAttr==null) 
													{
														aCurrSelAttr = this.Memo().CurrSelAttr;
													}
												return aCurrSelAttr;;
											}
									}
							}
					#endregion
						
					#region Function SelectFirstParGlobal

						public bool SelectFirstParGlobal() 
							{
								return this.Memo().SelectFirstParGlobal();
							}
		
					#endregion
						
					#region Property DefaultAttr

						/// <summary>Read only</summary> 
						public FenleLor.IWPAttrInterface DefaultAttr
							{
								// Release and refetch on every read, as in LabelDef.
								// ChangedRTFData also releases this object and sets the field to
								// null.
								get 
									{
										if (aDefaultAttr!=null) 
											{
												Marshal.ReleaseComObject(aDefaultAttr);
											}
										this.aDefaultAttr=this.Memo().DefaultAttr;
										return aDefaultAttr;
							}
					}
									
							#endregion
						
					#region Property LayoutMode

						/// <summary>Read/write </summary> 
						public FenleLor.LayoutMode LayoutMode
							{
								get 
									{
										return this.Memo().LayoutMode;
									}
								set 
									{
										this.Memo().LayoutMode=value;
									}
							}
					#endregion

					#region Property AutoZoom

						/// <summary>Read/write </summary> 
						public FenleLor.AutoZoom AutoZoom
							{
								get 
									{
										return this.Memo().AutoZoom;
									}
								set 
									{
										this.Memo().AutoZoom=value;
									}
							}
					#endregion
						
					#region Property Hidden

						/// <summary>Read/write </summary> 
						public bool Hidden
							{
								get 
									{
										return this.Memo().Hidden;
									}
								set 
									{
										this.Memo().Hidden=value;
									}
							}
					#endregion
						
					#region Property Focussed

						/// <summary>Read/write </summary> 
						public bool Focussed
							{
								get 
									{
										return this.Memo().Focussed;
									}
								set 
									{
										this.Memo().Focussed=value;
									}
							}
					#endregion
						
					#region Property EditingMode

						/// <summary>Read/write </summary> 
						public int EditingMode
							{
								get 
									{
										return this.Memo().EditingMode;
									}
								set 
									{
										this.Memo().EditingMode=value;
									}
							}
					#endregion
						
					#region Property Zooming

						/// <summary>Read/write </summary> 
						public int Zooming
							{
								get 
									{
										return this.Memo().Zooming;
									}
								set 
									{
										this.Memo().Zooming=value;
									}
							}
					#endregion

					#region Property GUIMode

						/// <summary>Read/write </summary> 
						public FenleLor.EditorGUI GUIMode
							{
								get 
									{
										return this.Memo().GUIMode;
									}
								set 
									{
										this.Memo().GUIMode=value;
									}
							}
					#endregion
						
					#region Property TopOffset

						/// <summary>Read/write </summary> 
						public int TopOffset
							{
								get 
									{
										return this.Memo().TopOffset;
									}
								set 
									{
										this.Memo().TopOffset=value;
									}
							}
					#endregion
						
					#region Function ClientToScreen

						public void ClientToScreen(ref int X, ref int Y) 
							{
								this.Memo().ClientToScreen(ref X, ref Y);
							}
					#endregion
						
					#region Function ScreenToClient

						public void ScreenToClient(ref int X, ref int Y) 
							{
								this.Memo().ScreenToClient(ref X, ref Y);
							}
					#endregion
						
					#region Property Modified

						/// <summary>Read/write </summary> 
						public bool Modified
							{
								get 
									{
										return this.Memo().Modified;
									}
								set 
									{
										this.Memo().Modified=value;
									}
							}
					#endregion

					#region Property ColorPaper

						/// <summary>Read/write </summary> 
						public System.Drawing.Color ColorPaper
							{
								// The getter turns the engine's integer back into a color with
								// FromWin32, and the setter packs it with ColorToRGB. A color set
								// with alpha below 255 therefore reads back opaque.
								get 
									{
										return System.Drawing.ColorTranslator.FromWin32(this.Memo().ColorPaper);
									}
								set 
									{
										this.Memo().ColorPaper=ColorToRGB(value);
									}
							}
					#endregion

					#region Property ColorDesktop

						/// <summary>Read/write </summary> 
						public System.Drawing.Color ColorDesktop
							{
								get 
									{
										return System.Drawing.ColorTranslator.FromWin32(this.Memo().ColorDesktop);
									}
								set 
									{
										this.Memo().ColorDesktop=ColorToRGB(value);
									}
							}
					#endregion
						
					#region Property ColorHighlight

						/// <summary>Read/write </summary> 
						public System.Drawing.Color ColorHighlight
							{
								get 
									{
										return System.Drawing.ColorTranslator.FromWin32(this.Memo().ColorHighlight);
									}
								set 
									{
										this.Memo().ColorHighlight=this.ColorToRGB(value);
									}
							}
					#endregion

					#region Property ColorHighlightText

						/// <summary>Read/write </summary> 
						public System.Drawing.Color ColorHighlightText
							{
								get 
									{
										return System.Drawing.ColorTranslator.FromWin32(this.Memo().ColorHighlightText);
									}
								set 
									{
										this.Memo().ColorHighlightText=ColorToRGB(value);
									}
							}
					#endregion
						
					#region Property CurrentZooming

						/// <summary>Read only</summary> 
						public int CurrentZooming
							{
								get 
									{
										return this.Memo().CurrentZooming;
									}
							}
					#endregion
						
					#region Function Activate

						public void Activate()
							{
								this.Memo().Activate();
							}
		
					#endregion

					#region Property Readonly

						/// <summary>Read/write </summary> 
						public bool Readonly
							{
								get 
									{
										return this.Memo().Readonly;
									}
								set 
									{
										this.Memo().Readonly=value;
									}
							}

					#endregion
						
					#region Function Load

						public bool Load(String InitPath, String Filter)
							{
								return Memo().Load(InitPath, Filter);
							}
					#endregion
						
					#region Function Save

						public bool Save(String InitPath, String Filter)
							{
								return Memo().Save(InitPath, Filter);
							}
					#endregion

					#region Function SaveAs

						public bool SaveAs(String InitPath, String Filter)
							{
								return Memo().SaveAs(InitPath, Filter);
							}
					#endregion
						
					#region Function LoadEx

						public bool LoadEx(String InitPath, String Filter)
							{
								return Memo().LoadEx(InitPath, Filter);
							}
					#endregion
						
					#region Function InsertGraphicDialog

						public bool InsertGraphicDialog(String InitPath, String Filter, bool AsLink, int PositionMode)
							{
								return Memo().InsertGraphicDialog(InitPath, Filter, AsLink, PositionMode);
							}
					#endregion
						
					#region Property DefaultIOFormat

						/// <summary>Read/write </summary> 
						public String DefaultIOFormat
							{
								get 
									{
										return Memo().DefaultIOFormat;
									}
								set 
									{
										Memo().DefaultIOFormat=value;
									}
							}
					#endregion
						
					#region Property InitialDir

						/// <summary>Read/write </summary> 
						public String InitialDir
							{
								get 
									{
										return Memo().InitialDir;
									}
								set 
									{
										Memo().InitialDir=value;
									}
							}
					#endregion
						
					#region Function ShowDialog

						public bool ShowDialog(FenleLor.DialogID DialogID, String Param1, String Param2) 
							{
								return this.Memo().ShowDialog(DialogID, Param1, Param2);
							}
					#endregion
						
					#region Function wpaCheck

						public int wpaCheck(String WPA)
							{
								return this.Memo().wpaCheck(WPA);
							}
					#endregion
						
					#region Function wpaExec

						/// <summary>
						/// Runs action wpaID directly. WPAMenuItem.OnClick calls a method of the
						/// same name on the current editor, with an empty parameter.
						/// </summary>
						public bool wpaExec(int wpaID, String param)
							{
								return Memo().wpaExec(wpaID, param);
							}
					#endregion

					#region Function wpaGetCaption

						/// <summary>
						/// Fills Name, Caption and Hint by reference. WPAMenuItem.Update reads only
						/// Caption and keeps its old text when this returns false.
						/// </summary>
						public bool wpaGetCaption(int wpaID, ref String Name, ref String Caption, ref String Hint)
							{
								return this.Memo().wpaGetCaption(wpaID, ref Name, ref Caption, ref Hint);
							}

					#endregion
						
					#region Function wpaSetCaption

						public bool wpaSetCaption(int wpaID, String Caption, String Hint)
							{
								return Memo().wpaSetCaption(wpaID, Caption, Hint);
							}
					#endregion

					#region Property ShowFields

						/// <summary>Read/write </summary> 
						public bool ShowFields
							{
								get 
									{
										return Memo().ShowFields;
									}
								set 
									{
										Memo().ShowFields=value;
									}
							}
					#endregion
						
					#region Property CurrBand

						/// <summary>Read only</summary> 
						public FenleLor.IWPReportBand CurrBand
							{
								get 
									{
										// CurrBand and CurrGroup share an interface type but have
										// separate caches, each filled on its own first read.
										if (aCurrBand==null) 
											{
												aCurrBand = this.Memo().CurrBand;
											}
										return aCurrBand;
									}
							}
					#endregion

					#region Property CurrGroup

						/// <summary>Read only</summary> 
						public FenleLor.IWPReportBand CurrGroup
							{
								get 
									{
										if (aCurrGroup==null) 
											{
												aCurrGroup = this.Memo().CurrGroup;
											}
										return aCurrGroup;
									}
							}
					#endregion

					#region Function wpaGetID

						/// <summary>
						/// WPAMenuItem treats any negative ID returned for a name as unresolved and
						/// disables the item.
						/// </summary>
						public int wpaGetID(String Name) 
							{
								return this.Memo().wpaGetID(Name);
							}
					#endregion
						
					#region Function wpaGetFlags

						/// <summary>
						/// Returns the flags as a string, unlike the byte array that
						/// WPAMenuItem.OnPopup reads from the editor.
						/// </summary>
						public String wpaGetFlags()
							{
								return Memo().wpaGetFlags();
							}
					#endregion

					#region Function Print

						public void Print()
							{
								Memo().Print();
							}
					#endregion
						
					#region Function PrintPages

						public void PrintPages(int FromPage, int ToPage)
							{
								Memo().PrintPages(FromPage, ToPage);
							}
					#endregion
						
					#region Property WordWrap

						/// <summary>Read/write </summary> 
						public bool WordWrap
							{
								get 
									{
										return Memo().WordWrap;
									}
								set 
									{
										Memo().WordWrap=value;
									}
							}
					#endregion

					#region Property FormCompletion

						/// <summary>Read/write </summary> 
						public bool FormCompletion
							{
								get 
									{
										return Memo().FormCompletion;
									}
								set 
									{
										Memo().FormCompletion=value;
									}
							}
					#endregion

					#region Function GetPageAsBitmap

						public int GetPageAsBitmap(int PageNr, String filename, int Xres, int Yres, int Mode)
							{
								return this.Memo().GetPageAsBitmap(PageNr, filename, Xres, Yres, Mode);
							}
					#endregion
						
					#region Function SaveStyleSheet

						public void SaveStyleSheet(String filename)
							{
								Memo().SaveStyleSheet(filename);
							}
					#endregion
						
					#region Function LoadStyleSheet

						public int LoadStyleSheet(String filename) 
							{
								return this.Memo().LoadStyleSheet(filename);
							}
					#endregion

					#region Function PrepareAttachmentList

						public int PrepareAttachmentList(int Mode, String Path) 
							{
								return this.Memo().PrepareAttachmentList(Mode, Path);
							}
					#endregion
						
					#region Function GetAttachment

						public String GetAttachment(int Index) 
							{
								return this.Memo().GetAttachment(Index);
							}

					#endregion

					#region Function SaveNumberStyles

						public void SaveNumberStyles(String filename) 
							{
								this.Memo().SaveNumberStyles(filename);
							}

					#endregion
						
					#region Function LoadNumberStyles

						public int LoadNumberStyles(String filename, int Mode)
							{
								return Memo().LoadNumberStyles(filename, Mode);
							}

					#endregion
						
					#region Function SetInitialPath

						public void SetInitialPath(int ID, String Value)
							{
								this.Memo().SetInitialPath(ID, Value);
							}
					#endregion
						
					#region Function GetInitialPath

						public String GetInitialPath(int ID)
							{
								return this.Memo().GetInitialPath(ID);
							}
					#endregion
						
					#region Function SetXMLSchema

						public int SetXMLSchema(String Value, int Mode)
							{
								return Memo().SetXMLSchema(Value, Mode);
							}
					#endregion
						
					#region Function GetXMLTags

						public String GetXMLTags(int Mode) 
							{
								return this.Memo().GetXMLTags(Mode);
							}
					#endregion
						
					#region Function ActivateSyntaxHighlighter

						public int ActivateSyntaxHighlighter(int Mode, String param) 
							{
								return this.Memo().ActivateSyntaxHighlighter(Mode, param);
							}
					#endregion
						
					#region Function ShowContextMenu

						public int ShowContextMenu(int Mode) 
							{
								return this.Memo().ShowContextMenu(Mode);
							}
					#endregion

					#region Function InitHTMLMode

						public void InitHTMLMode(int Mode, String ParamStr, int param) 
							{
								this.Memo().InitHTMLMode(Mode, ParamStr, param);
							}

					#endregion
						
					#region Function UpdateDialog

						public int UpdateDialog(int DialogID, int ParmID, int IntValue, String StrValue, int Mode) 
							{
								return this.Memo().UpdateDialog(DialogID, ParmID, IntValue, StrValue, Mode);
							}
					#endregion

					#region Function SetWYSIWYGMode

						public void SetWYSIWYGMode(int Mode) 
							{
								this.Memo().SetWYSIWYGMode(Mode);
							}

					#endregion
						
					#endregion

				#endregion		

				#region local functions (to handle special actions)

				/// <summary>
				/// Called before the RTF data set changes, because the default attributes and label
				/// definition belong to the current data set. Their wrappers are released and the
				/// fields nulled, so the next DefaultAttr or LabelDef read refetches them.
				/// </summary>
				private void ChangedRTFData() 
					{
						// Only these two caches are reset. Others, such as CurrAttr or PageSize,
						// keep their objects across a data-set change.
						if (aDefaultAttr!=null) 
							{
								Marshal.ReleaseComObject(aDefaultAttr);
								// Nulling matters because the DefaultAttr getter and ReleaseInts
								// release any non-null field; a stale reference left here would be
								// released twice.
								aDefaultAttr=null;
							}
						
						if (aLabelDef!=null)
							{
								Marshal.ReleaseComObject(aLabelDef);
								aLabelDef=null;
							}
					}
					#endregion
			}
	}
