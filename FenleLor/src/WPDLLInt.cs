using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace FenleLor
{
	#region Tools

	#region Code from WPTDLLWrap.cs
  /// <summary>
  /// This holds static settings shared by the whole wrapper, so changing a value affects every
  /// editor instance.
  /// </summary>
  internal class DLLWrap
	{
		internal const string WPVERSION = "1.63";

		public DLLWrap()
		{ }

		/// <summary>
		/// The {hkcu} prefix marks a path under the current user's registry hive, not a file path.
		/// </summary>
		static public string DLLNAME = @"{hkcu}Software\EvteMex\TextDynamic\path";
		internal static string sLicName = "";
		internal static string sLicKey = "";
	}
	#endregion

	#region The IDesigner for C# OCX

	/// <summary>   
	/// Designer class for the wptextdynamic.
	/// This designer doesn't allow a few unneede events and properties (in _unneededProperties and _unneededEvents)
	/// </summary>
	public class wptextdynamicDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		/// <summary>
		/// These names are hidden only at design time. The properties still exist on the control at
		/// run time.
		/// </summary>
		static readonly string[] _unneededProperties =
		{
			"Font",
			"ForeColor",
			"CausesValidation",
			"Dock", 
			"ImeMode", 
			"TabStop", 
			"AccessibleDescription", 
			"AccessibleName",
			"AccessibleRole",
			"Enable",
			"Locked",
			"AutoScroll", 
			"AutoScrollMargin", 
			"AutoScrollMinSize", 
			"DockPadding",
			"ContextMenu",
			"RightToLeft",
			"BackgroundImage"
		};

		static readonly string[] _unneededEvents =
		{
			"Paint",
			"Validated",
			"Validating",
			"ChangeUICues", 
			"MovesHover",
			"MouseEnter",
			"MouseLeave", 
			"BackColorChanged", 
			"BackgroundImageChanged",
			"ContextMenuChanged",
			"CursorChanged",
			"FontChanged", 
			"ForeColorChanged", 
			"ImeModeChanged", 
			"HelpRequested", 
			"StyleChanged", 
			"RightToLeftChanged"
		};

		protected override void PostFilterProperties(System.Collections.IDictionary properties) 
		{
			// Remove unneeded properties
			foreach(string prop in _unneededProperties) 
			{
				// Properties are removed only when they are present, so names in the list that
				// this control lacks are skipped without error.
				if (properties.Contains(prop))
					properties.Remove(prop);
			}
			// The base call comes after the removals, following the Post filter order used by the
			// designer.
			base.PostFilterProperties (properties);
		}

		protected override void PostFilterEvents(System.Collections.IDictionary events) 
		{
			// Remove unneeded events
      foreach (string s in _unneededEvents)
			{
				if (events.Contains(s))
					events.Remove(s);
			}
			base.PostFilterEvents (events);
		}
	}
	#endregion

	#region EventArg

	/// <summary>
	/// EventArgs class for the KeyPress event. It is based on KeyPressEventArgs
	/// </summary>
  public class wpKeyPressEventArgs : KeyPressEventArgs
	{
		int fEditor;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Key"></param>
    public wpKeyPressEventArgs(int Editor, char Key): base(Key)
		{
			fEditor=Editor;
			this.Handled=false;
		}

    /// <summary>
    /// Editor, 1 or 2
    /// </summary>
    public int Editor
		{
			get { return fEditor; }
		}
	};

  /// <summary>
  /// EventArgs class for the KeyUp/Down event. It is based on KeyEventArgs
  /// </summary>
  public class wpKeyEventArgs : KeyEventArgs
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Shift"></param>
    /// <param name="Key"></param>
    public wpKeyEventArgs(int Editor, int Shift, Keys Key): base(Key)
		{
			fEditor=Editor;
			fShift=Shift;
			this.Handled=false;
		}
		int fEditor;
		int fShift;

    /// <summary>
    /// The current editor number, 1 or 2
    /// </summary>
    [Description("The current editor number, 1 or 2")]
    public int Editor
		{
			get { return fEditor; }
		}

    /// <summary>
    /// State of the Shift Key
    /// </summary>
    [Description("State of the Shift Key")]
    public override bool Shift
		{
			// The Shift flags are bit 0 for Shift, bit 1 (value 2) for Alt and bit 2 (value 4) for
			// Ctrl. For example, 5 means Shift plus Ctrl.
			get { return ((fShift&1)!=0); }
		}

    /// <summary>
    /// State of the ALT Key
    /// </summary>
    [Description("State of the ALT Key")]
    public override bool Alt
		{
			get { return ((fShift&2)!=0); }
		}

    /// <summary>
    /// State of the Ctrl Key
    /// </summary>
    [Description("State of the Ctrl Key")]
    public bool Control
		{
			// This property hides the base KeyEventArgs.Control rather than overriding it. It
			// reads the flags only when accessed through a wpKeyEventArgs reference.
			get { return ((fShift&4)!=0); }
		}

    /// <summary>
    /// Assign true to avoid further processing!
    /// </summary>
    [Description("Assign true to avoid further processing!")]
    public bool SuppressKeyPress
		{
			get { return fSuppressKeyPress; }
			set { fSuppressKeyPress=value; }
		}
		bool fSuppressKeyPress;
	};

  /// <summary>
  /// EventArgs class for the MouseDown/Up/Move event. It is based on MouseEventArgs
  /// </summary>
  public class wpMouseEventArgs : MouseEventArgs
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Shift"></param>
    /// <param name="button"></param>
    /// <param name="clicks"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="delta"></param>
    public wpMouseEventArgs(int Editor, int Shift, MouseButtons button, int clicks, int x, int y, int delta): base(button, clicks, x, y, delta)

		{
			fEditor=Editor;
			fShift=Shift;
		}

		int fEditor;

    /// <summary>
    /// The current editor number, 1 or 2
    /// </summary>
    public int Editor
		{
			get { return fEditor; }
		}

		int fShift;

    /// <summary>
    /// Ctrl Keys state:Bit 1: Shift, Bit 2: Alt, Bit 3: Ctrl
    /// </summary>
    [Description("Control keys: bit 1=Shift, Bit 2=Alt, Bit 3= Ctrl")]
    public int Shift
		{
			// The raw flag word is returned. For example, 6 means Alt plus Ctrl.
			get { return fShift; }
		}
	};

  /// <summary>
  /// EventArgs class for general events. It is based on EventArgs
  /// </summary>
  public class wpEventArgs : EventArgs
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="Editor"></param>
    public wpEventArgs(int Editor)
		{
			fEditor=Editor;
		}

		int fEditor;

    /// <summary>
    /// The current editor number, 1 or 2
    /// </summary>
    public int Editor
		{
			get { return fEditor; }
		}
	};
	#endregion

	#region Events Implementation

  /// <summary>
  /// Class to transfer events.
  /// </summary>
  public class Events : IWPDLLIntEvents
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="aWPDLLInt"></param>
    public Events(WPDLLInt aWPDLLInt)
		{ ThisWPDLLInt=aWPDLLInt; }

		protected WPDLLInt ThisWPDLLInt;

		#region internal stream handling
		protected MemoryStream myStream;
		#endregion

    /// <summary>
    /// Character pressed
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Key"></param>
    public void OnKeyPress([In] int Editor, [In, Out]ref byte Key)
		{						
			// EventEditor is set before the handler is raised, so code called from the handler can
			// read which editor fired the event.
			ThisWPDLLInt.EventEditor=Editor;
			KeyPressEventArgs e= new wpKeyPressEventArgs(Editor, (char) Key);
			ThisWPDLLInt._OnKeyPress(e);			
			// Setting the byte to 0 tells the editor to drop the character. A handler cancels by
			// setting Handled on the event args.
			if (e.Handled)
				Key=0;
		}

    /// <summary>
    /// KeyChar pressed
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Key"></param>
    /// <param name="Shift"></param>
    public void OnKeyDown([In] int Editor, [In]ref short Key, [In] int Shift)
		{			
			ThisWPDLLInt.EventEditor=Editor;
			KeyEventArgs e= new wpKeyEventArgs(Editor, Shift, (Keys) Key);
			ThisWPDLLInt._OnKeyDown(e);			
			// The key code is passed by reference, so writing 0 here cancels the key in the
			// editor. Either Handled or SuppressKeyPress is enough. The cast holds only because e
			// is always built as a wpKeyEventArgs just above.
			if (e.Handled || ((wpKeyEventArgs) e).SuppressKeyPress)
				Key=0;
		}

    /// <summary>
    /// KeyChar released
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Key"></param>
    /// <param name="Shift"></param>
    public void OnKeyUp([In] int Editor, [In]ref short Key, [In] int Shift)
		{			
			ThisWPDLLInt.EventEditor=Editor;			
			KeyEventArgs e= new wpKeyEventArgs(Editor, Shift, (Keys) Key);
			ThisWPDLLInt._OnKeyUp(e);			
			if (e.Handled || ((wpKeyEventArgs) e).SuppressKeyPress)
				Key=0;
		}

    /// <summary>
    /// Editor entered
    /// </summary>
    /// <param name="Editor"></param>
    public void OnEnterEditor([In] int Editor)
		{
			ThisWPDLLInt.EventEditor=Editor;
			EventArgs e = new wpEventArgs(Editor);
			// ActiveEditor is set before the Enter handlers run, so they already see the editor
			// that was entered.
			ThisWPDLLInt.ActiveEditor=Editor;
			ThisWPDLLInt._OnEnter(e);
			return;
		}

    /// <summary>
    /// Editor left
    /// </summary>
    /// <param name="Editor"></param>
    public void OnLeaveEditor([In] int Editor)
		{
			ThisWPDLLInt.EventEditor=Editor;
			EventArgs e = new wpEventArgs(Editor);
			ThisWPDLLInt._OnLeave(e);
		}

    /// <summary>
    /// Text in Editor changed
    /// </summary>
    /// <param name="Editor"></param>
    public void OnChangeText([In] int Editor)
		{
			ThisWPDLLInt.EventEditor=Editor;
			EventArgs e = new wpEventArgs(Editor);
			ThisWPDLLInt._OnTextChanged(e);
		}

    /// <summary>
    /// Editors are created.
    /// </summary>
    public void OnInitControl()
		{
		}

    /// <summary>
    /// Mouse moved over an editor
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Shift"></param>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    public void OnMouseMove([In] int Editor, [In] int Shift, [In] int X, [In] int Y)
		{
			ThisWPDLLInt.EventEditor=Editor;
			// Mouse moves report no button, so 0 is passed, which is MouseButtons.None. Clicks and
			// wheel delta are 0 as well.
			MouseEventArgs  e= new wpMouseEventArgs(Editor, Shift, 0, 0, X, Y, 0);
			ThisWPDLLInt._OnMouseMove(e);
			return;
		}

    /// <summary>
    /// Mouse down on editor
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Button"></param>
    /// <param name="Shift"></param>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    public void OnMouseDown([In] int Editor, [In] int Button, [In] int Shift, [In] int X, [In] int Y)
		{
			ThisWPDLLInt.EventEditor=Editor;

			MouseButtons MButton;
			// The editor numbers buttons differently from Windows Forms: 1 is right, 2 is middle,
			// and any other value, including 0, becomes Left.
			if (Button==1)
				MButton=MouseButtons.Right;
			else if (Button==2)
				MButton=MouseButtons.Middle;
			else
				MButton=MouseButtons.Left;

			// The click count is fixed at 1, so these args never signal a double click. Double
			// clicks come through OnDblClick instead.
			MouseEventArgs  e= new wpMouseEventArgs(Editor, Shift, MButton, 1, X, Y, 0);
			ThisWPDLLInt._OnMouseDown(e);
			return;
		}

    /// <summary>
    /// Mouse up on the editor
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Button"></param>
    /// <param name="Shift"></param>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    public void OnMouseUp([In] int Editor, [In] int Button, [In] int Shift, [In] int X, [In] int Y)
		{
			ThisWPDLLInt.EventEditor=Editor;

			MouseButtons MButton;
			// The button numbers map the same way as in OnMouseDown: 1 is right, 2 is middle, and
			// anything else is Left. The two mappings must be kept in step.
			if (Button==1)
				MButton=MouseButtons.Right;
			else if (Button==2)
				MButton=MouseButtons.Middle;
			else
				MButton=MouseButtons.Left;

			MouseEventArgs  e= new wpMouseEventArgs(Editor, Shift, MButton, 1, X, Y, 0);
			ThisWPDLLInt._OnMouseUp(e);
			return;
		}

    /// <summary>
    /// Notification that text was loaded from a file
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="filename"></param>
    public void OnLoadText([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string filename)
		{
			if (ThisWPDLLInt.eOnLoadText!=null)
				ThisWPDLLInt.eOnLoadText(ThisWPDLLInt, Editor, filename);
		}

    /// <summary>
    /// Notification that the DLL is successfully loaded.
    /// </summary>
    public void OnLoadDLL()
		{ }

    /// <summary>
    /// Replacement for Fields
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="FieldName"></param>
    /// <param name="Contents"></param>
    public void OnFieldGetText([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string FieldName, [In, MarshalAs(UnmanagedType.Interface)] IWPFieldContents Contents)
		{
			if (ThisWPDLLInt.eOnFieldGetText!=null)
				ThisWPDLLInt.eOnFieldGetText(ThisWPDLLInt, Editor, FieldName, Contents);
			// The COM reference is released after the handler returns, whether or not a handler
			// ran. A handler must not store Contents or use it after the event ends.
			Marshal.ReleaseComObject(Contents);
		}

    /// <summary>
    /// A hyperlink event occurred
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="URL"></param>
    /// <param name="TextObj"></param>
    public void OnHyperlink([In] int Editor, [In, MarshalAs(UnmanagedType.BStr)] string URL, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj TextObj)
		{
			if (ThisWPDLLInt.eOnHyperlink!=null)
				ThisWPDLLInt.eOnHyperlink(ThisWPDLLInt, Editor, URL, TextObj);
			Marshal.ReleaseComObject(TextObj);
		}

    /// <summary>
    /// Report state changed.
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="State"></param>
    /// <param name="Band"></param>
    /// <param name="Abort"></param>
    /// <remarks>If no handler is assigned, Abort is set to true.</remarks>
    public void OnReportState([In, MarshalAs(UnmanagedType.BStr)] string Name, [In]int State, [In, MarshalAs(UnmanagedType.Interface)] IWPReportBand Band, [In, Out]ref bool Abort)
		{
			// With no handler assigned, the report is aborted. OnFieldLeave does the opposite and
			// forces Abort to false.
			if (ThisWPDLLInt.eOnReportState!=null)
				ThisWPDLLInt.eOnReportState(ThisWPDLLInt, Name, State, Band, ref Abort);
			else 
				Abort = true;
			// Band is released here, so any handler that keeps it would be holding a dead
			// reference after this call returns.
			Marshal.ReleaseComObject (Band);
		}

    /// <summary>
    /// One of our buttons was clicked
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Def"></param>
    public void OnButtonClick([In]int Editor, [In, MarshalAs(UnmanagedType.Interface)] IWPDllButton Def)
		{
			if (ThisWPDLLInt.eOnButtonClick!=null)
				ThisWPDLLInt.eOnButtonClick(ThisWPDLLInt,Editor,Def);
			Marshal.ReleaseComObject(Def);
		}

    /// <summary>
    /// An error was reported
    /// </summary>
    /// <param name="Group"></param>
    /// <param name="Nr"></param>
    /// <param name="Msg"></param>
    public void OnError([In]int Group, [In]int Nr, [In, MarshalAs(UnmanagedType.BStr)] string Msg)
		{
			if (ThisWPDLLInt.eOnError!=null)
				ThisWPDLLInt.eOnError(ThisWPDLLInt, Group, Nr, Msg);
		}

    /// <summary>
    /// A field was entered
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="FieldName"></param>
    /// <param name="Field"></param>
    public void OnFieldEnter([In]int Editor, [In, MarshalAs(UnmanagedType.BStr)] string FieldName, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj Field)
		{
			if (ThisWPDLLInt.eOnFieldEnter!=null)
				ThisWPDLLInt.eOnFieldEnter(ThisWPDLLInt, Editor, FieldName, Field);
			Marshal.ReleaseComObject(Field);
		}

    /// <summary>
    /// A field is left
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="FieldName"></param>
    /// <param name="Field"></param>
    /// <param name="Abort"></param>
    /// <remarks>If no handler is assigned, Abort is set to false.</remarks>
    public void OnFieldLeave([In]int Editor, [In, MarshalAs(UnmanagedType.BStr)] string FieldName, [In, MarshalAs(UnmanagedType.Interface)] IWPTextObj Field, [In, Out] ref bool Abort)
		{
			// With no handler, Abort is reset to false whatever value the editor passed in, so the
			// field can always be left.
			if (ThisWPDLLInt.eOnFieldLeave!=null)
				ThisWPDLLInt.eOnFieldLeave(ThisWPDLLInt, Editor, FieldName, Field, ref Abort);
			else
				Abort = false;
			// The field object is released after the handler runs. Handlers must not keep Field
			// beyond this call.
			Marshal.ReleaseComObject(Field);
		}

    /// <summary>
    /// Text for a text object is requested
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="CurrPage"></param>
    /// <param name="Obj"></param>
    public void OnTextObjectGetText([In]int Editor, [In]int CurrPage, IWPTextObj Obj)
		{
			if (ThisWPDLLInt.eOnTextObjectGetText!=null)
				ThisWPDLLInt.eOnTextObjectGetText(ThisWPDLLInt, Editor, CurrPage, Obj);
			Marshal.ReleaseComObject(Obj);
		}

    /// <summary>
    /// the editor changes a position.
    /// </summary>
    /// <param name="Editor"></param>
    public void OnChangePosition([In]int Editor)
		{
			if (ThisWPDLLInt.eOnChangePosition!=null)
				ThisWPDLLInt.eOnChangePosition(ThisWPDLLInt,Editor);
		}

    
    /// <summary>
    /// Editor changes a selection
    /// </summary>
    /// <param name="Editor"></param>
    public void OnChangeSelection([In]int Editor)
		{
			if (ThisWPDLLInt.eOnChangeSelection!=null)
				ThisWPDLLInt.eOnChangeSelection(ThisWPDLLInt,Editor);
		}

    /// <summary>
    /// Undo buffer affected.
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Flags"></param>
    public void OnUndoChange([In]int Editor, [In]int Flags)
		{
			if (ThisWPDLLInt.eOnUndoChange!=null)
				ThisWPDLLInt.eOnUndoChange(ThisWPDLLInt,Editor,Flags);
		}

    /// <summary>
    /// Editor generated event
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="MsgID"></param>
    public void OnNotify([In]int Editor, [In] int MsgID)
		{
			// Only notifications 25 and 26 are handled here as drag queries: 25 means the drag
			// starts as allowed and 26 as refused, and a handler may flip that choice. If no drag
			// handler is assigned, both IDs are dropped and do not reach the general notify
			// handler either.
			if ((MsgID==25) || (MsgID==26))
			{
				if (ThisWPDLLInt.eOnQueryDrag != null)
				{
					bool StartOk = (MsgID == 25);
					ThisWPDLLInt.eOnQueryDrag(this, ref StartOk);
					// The answer goes back to the editor through command 45, with 1 to allow the
					// drag and 0 to refuse it. The early return keeps these IDs from also going to
					// the general notify handler.
					if (StartOk)
						ThisWPDLLInt.Command (45, 1, 0);	//Ok
					else
						ThisWPDLLInt.Command (45, 0, 0);
					return;
				}
			}
			else if (ThisWPDLLInt.eOnNotify!=null)
				ThisWPDLLInt.eOnNotify(ThisWPDLLInt,Editor,MsgID);
		}

    /// <summary>
    /// Clear command was executed.
    /// </summary>
    /// <param name="Editor"></param>
    public void OnClear([In]int Editor)
		{
			if (ThisWPDLLInt.eOnClear!=null)
				ThisWPDLLInt.eOnClear(ThisWPDLLInt,Editor);
		}

    /// <summary>
    /// Called before a file is overwritten.
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="filename"></param>
    /// <param name="OnlySelection"></param>
    /// <param name="Abort"></param>
    public void OnBeforeOverwriteFile([In]int Editor, [In] string filename, [In]bool OnlySelection, [In, Out] ref bool Abort)
		{
			if (ThisWPDLLInt.eOnBeforeOverwriteFile!=null)
				ThisWPDLLInt.eOnBeforeOverwriteFile(ThisWPDLLInt,Editor, filename, OnlySelection, ref Abort);
		}

    /// <summary>
    /// called by the editor when a section is to be created. Only
    /// occurs when no valid section exists.
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Kind"></param>
    /// <param name="Range"></param>
    public void OnClickCreateHeaderFooter([In]int Editor, [In]int Kind, [In,Out] ref int Range)
		{
			if (ThisWPDLLInt.eOnClickCreateHeaderFooter!=null)
				ThisWPDLLInt.eOnClickCreateHeaderFooter(ThisWPDLLInt,Editor,Kind,ref Range);
		}

    /// <summary>
    /// ViewMode was changed.
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="AutoZoom"></param>
    /// <param name="Zooming"></param>
    public void OnChangeViewMode([In]int Editor, [In]int AutoZoom, [In]int Zooming)
		{
			if (ThisWPDLLInt.eOnChangeViewMode!=null)
				ThisWPDLLInt.eOnChangeViewMode(ThisWPDLLInt,Editor,AutoZoom,Zooming);
		}

    /// <summary>
    /// Called when clicking with the left mouse button within a page and there is no control object. 
    /// Mainly used to add new objects.
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="PageNr"></param>
    public void OnClickPage([In]int Editor, [In]int PageNr)
		{
			if (ThisWPDLLInt.eOnClickPage!=null)
				ThisWPDLLInt.eOnClickPage(ThisWPDLLInt,Editor,PageNr);
		}

    /// <summary>
    /// mouse movement for text objects
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="State"></param>
    /// <param name="TextObj"></param>
    /// <param name="Ignore"></param>
    public void OnTextObjectMouse([In]int Editor, [In]int State, [In] IWPTextObj TextObj, [In, Out] ref bool Ignore)
		{
			if (ThisWPDLLInt.eOnTextObjectMouse!=null)
				ThisWPDLLInt.eOnTextObjectMouse(ThisWPDLLInt,Editor, State, TextObj,ref Ignore);
			Marshal.ReleaseComObject(TextObj);
		}

    /// <summary>
    /// tell the client about a new paragraph so it can do some special layout like drop caps, indent,...
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Paragraph"></param>
    public void OnInitializePar([In]int Editor, [In]IWPParInterface Paragraph)
		{
			if (ThisWPDLLInt.eOnInitializePar!=null)
				ThisWPDLLInt.eOnInitializePar(ThisWPDLLInt,Editor,Paragraph);
			Marshal.ReleaseComObject(Paragraph);
		}

    /// <summary>
    /// Load external data
    /// </summary>
    public void OnLoadExtString([In]int Editor,[In]string LoadPath, [In]string URL, [In]object DataStream, [In,Out] ref bool Ok)
		{
			if (ThisWPDLLInt.eOnLoadExtString!=null)
      {
        ThisWPDLLInt.eOnLoadExtString(ThisWPDLLInt, Editor, LoadPath, URL, DataStream, ref Ok);
      }
			// DataStream is released even when no handler ran. A handler must finish reading the
			// stream before it returns.
			Marshal.ReleaseComObject(DataStream);
		}

    /// <summary>
    /// Load external image
    /// </summary>
    public void OnLoadExtImage([In]int Editor,[In]string LoadPath,[In]string URL,[In]IWPTextObj TextObj,[In,Out] ref bool Ok)
		{
			if (ThisWPDLLInt.eOnLoadExtImage!=null)
				ThisWPDLLInt.eOnLoadExtImage(ThisWPDLLInt,Editor,LoadPath, URL, TextObj,ref Ok);
			Marshal.ReleaseComObject(TextObj);
		}

    /// <summary>
    /// Hook before saving an image
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Writer"></param>
    /// <param name="TextObject"></param>
    /// <param name="DontSave"></param>
    public void OnBeforeSaveImage([In]int Editor, [In]IWPTextWriter Writer, [In]IWPTextObj TextObject, [In, Out] ref bool DontSave)
		{
			if (ThisWPDLLInt.eOnBeforeSaveImage!=null)
				ThisWPDLLInt.eOnBeforeSaveImage(ThisWPDLLInt,Editor,Writer ,TextObject,ref DontSave);
			// Both COM arguments are released after the handler, in this order. A handler must not
			// keep Writer or TextObject.
			Marshal.ReleaseComObject(Writer);
			Marshal.ReleaseComObject(TextObject);
		}

    /// <summary>
    /// A word was completed
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="LastChar"></param>
    public void OnCompleteWord([In]int Editor, [In,Out]ref byte LastChar)
		{
			if (ThisWPDLLInt.eOnCompleteWord!=null)
				ThisWPDLLInt.eOnCompleteWord(ThisWPDLLInt,Editor,ref LastChar);
		}

    /// <summary>
    /// Called for any watermark pages
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Mode"></param>
    /// <param name="DC"></param>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    /// <param name="X1"></param>
    /// <param name="Y1"></param>
    /// <param name="Xres"></param>
    /// <param name="Yres"></param>
    public void OnPaintWatermark([In]int Editor, [In]int Mode, [In]uint DC, [In]int X, [In]int Y, [In]int X1, [In]int Y1, [In]int Xres, [In]int Yres)
		{
			if (ThisWPDLLInt.eOnPaintWatermark!=null)
			{
				try
				{
					// The device context comes from the editor as a 32-bit value and is cast to a
					// handle. Pixel units are set so that the coordinates and resolutions passed
					// along match. Any exception, whether from creating the Graphics or from the
					// handler, is swallowed so that painting goes on.
					Graphics WinDC = Graphics.FromHdc ((IntPtr) DC);
					WinDC.PageUnit = GraphicsUnit.Pixel;
					ThisWPDLLInt.eOnPaintWatermark (ThisWPDLLInt, Editor, Mode, WinDC, X, Y, X1, Y1, Xres, Yres);
				}
				catch (Exception)
				{
				}
			}
		}


    /// <summary>
    /// Text replacement acc. to context
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="PageNr"></param>
    /// <param name="Kind"></param>
    /// <param name="SelectedID"></param>
    public void OnGetSpecialText([In]int Editor, [In]int PageNr, [In]int Kind, [In,Out] ref int SelectedID)
		{
			if (ThisWPDLLInt.eOnGetSpecialText!=null)
				ThisWPDLLInt.eOnGetSpecialText(ThisWPDLLInt,Editor,PageNr,(DataBlockKind) Kind,ref SelectedID);
		}

    /// <summary>
    /// Chance to modify the page size
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="PageNr"></param>
    /// <param name="Size"></param>
    public void OnMeasurePage([In]int Editor, [In]int PageNr, [In] IWPMeasurePageParam Size)
		{
			if (ThisWPDLLInt.eOnMeasurePage!=null)
				ThisWPDLLInt.eOnMeasurePage(ThisWPDLLInt,Editor,PageNr,Size);
			Marshal.ReleaseComObject(Size);
		}

    /// <summary>
    /// Called after an image has been saved.
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="TextObj"></param>
    public void OnAfterSaveImage([In]int Editor, [In] IWPTextObj TextObj)
		{
			if (ThisWPDLLInt.eOnAfterSaveImage!=null)
				ThisWPDLLInt.eOnAfterSaveImage(ThisWPDLLInt,Editor,TextObj);
			Marshal.ReleaseComObject(TextObj);
		}

    /// <summary>
    /// Called when the mouse is pressed on a word
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Button"></param>
    /// <param name="Shift"></param>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    /// <param name="Paragraph"></param>
    /// <param name="PosInPar"></param>
    /// <param name="Count"></param>
    public void OnMouseDownWord([In]int Editor, [In]int Button, [In]int Shift, [In]int X, [In]int Y, [In] IWPParInterface Paragraph, [In]int PosInPar, [In]int Count)
		{
			if (ThisWPDLLInt.eOnMouseDownWord!=null)
				ThisWPDLLInt.eOnMouseDownWord(ThisWPDLLInt,Editor, Button, Shift, X, Y, Paragraph, PosInPar, Count);
			Marshal.ReleaseComObject(Paragraph);
		}

    /// <summary>
    /// Called when a hint is to be shown
    /// </summary>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    /// <param name="Hint"></param>
    /// <param name="Ignore"></param>
    public void OnShowHint([In]int X, [In]int Y, [In]string Hint, [In,Out] ref bool Ignore)
		{
			if (ThisWPDLLInt.eOnShowHint!=null)
				ThisWPDLLInt.eOnShowHint(ThisWPDLLInt, X, Y, Hint, ref Ignore);
		}

    /// <summary>
    /// Click occurred
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Handled"></param>
    public void OnClick([In]int Editor, [In,Out] ref bool Handled)
		{
			// Handled is not changed here, so the editor always gets back the value it passed in.
			// Only the WinForms Click path is raised.
			ThisWPDLLInt.EventEditor=Editor;
			EventArgs e = new wpEventArgs(Editor);
			ThisWPDLLInt._OnClick(e);			
		}

    /// <summary>
    /// Double click occurred
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="Handled"></param>
    public void OnDblClick([In]int Editor, [In,Out] ref bool Handled)
		{
			// As in OnClick, Handled is passed back unchanged.
			ThisWPDLLInt.EventEditor=Editor;
			EventArgs e = new wpEventArgs(Editor);
			ThisWPDLLInt._OnDoubleClick(e);			
		}

    /// <summary>
    /// Warning: final text contents is changing.
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="AllowChange"></param>
    /// <remarks>Set AllowChange to false to avoid the change.</remarks>
    public void OnChangingText([In]int Editor, [In,Out] ref bool AllowChange)
		{
			if (ThisWPDLLInt.eOnChangingText!=null)
				ThisWPDLLInt.eOnChangingText(ThisWPDLLInt, Editor, ref AllowChange );
		}

    /// <summary>
    /// Enumerate paragraphs or styles
    /// </summary>
    /// <param name="IsControlPar"></param>
    /// <param name="StartPos"></param>
    /// <param name="Count"></param>
    /// <param name="ParText"></param>
    /// <param name="ParAttr"></param>
    /// <param name="EventParam"></param>
    /// <param name="Abort"></param>
    public void OnEnumParOrStyle([In]bool IsControlPar, [In]int StartPos, [In]int Count, [In] IWPParInterface ParText, [In] IWPAttrInterface ParAttr, [In]int EventParam, [In,Out] ref bool Abort)
		{
			if (ThisWPDLLInt.eOnEnumParOrStyle!=null)
				ThisWPDLLInt.eOnEnumParOrStyle(ThisWPDLLInt, IsControlPar, StartPos, Count, ParText, ParAttr, EventParam, ref Abort);
			// Both paragraph objects are released once the handler returns, text first and then
			// attributes.
			Marshal.ReleaseComObject(ParText);
			Marshal.ReleaseComObject(ParAttr);
		}

    /// <summary>
    /// Enumerate text objects
    /// </summary>
    /// <param name="ObjType"></param>
    /// <param name="Name"></param>
    /// <param name="Command"></param>
    /// <param name="Obj"></param>
    /// <param name="EventParam"></param>
    /// <param name="Abort"></param>
    public void OnEnumTextObj([In]TextObjTypes ObjType, [In] string Name, [In] string Command, [In] IWPTextObj Obj, [In]int EventParam, [In,Out] ref bool Abort)
		{
			if (ThisWPDLLInt.eOnEnumTextObj!=null)
				ThisWPDLLInt.eOnEnumTextObj(ThisWPDLLInt, ObjType, Name, Command, Obj,EventParam, ref Abort);
			Marshal.ReleaseComObject(Obj);
		}

    /// <summary>
    /// Enumerate data blocks
    /// </summary>
    /// <param name="DataBlock"></param>
    /// <param name="EventParam"></param>
    public void OnEnumDataBlocks([In] IWPDataBlock DataBlock, [In]int EventParam)
		{
			if (ThisWPDLLInt.eOnEnumDataBlocks!=null)
				ThisWPDLLInt.eOnEnumDataBlocks(ThisWPDLLInt,DataBlock, EventParam);
			Marshal.ReleaseComObject(DataBlock);
		}

    /// <summary>
    /// For generation of rows and cells.
    /// </summary>
    /// <param name="ColNr"></param>
    /// <param name="RowNr"></param>
    /// <param name="CellText"></param>
    /// <param name="CellAttr"></param>
    /// <param name="EventParam"></param>
    /// <param name="AbortAtRowEnd"></param>
    public void OnCreateNewCell([In]int ColNr, [In]int RowNr, [In] IWPParInterface CellText, [In] IWPAttrInterface CellAttr, [In]int EventParam, [In,Out] ref bool AbortAtRowEnd)
		{
			if (ThisWPDLLInt.eOnCreateNewCell!=null)
				ThisWPDLLInt.eOnCreateNewCell(ThisWPDLLInt, ColNr, RowNr, CellText, CellAttr, EventParam, ref AbortAtRowEnd);
			// The cell text and cell attribute objects are released after the handler runs.
			// Handlers must not keep them.
			Marshal.ReleaseComObject(CellText);
			Marshal.ReleaseComObject(CellAttr);
		}

    /// <summary>
    /// A GUI section was updated. 
    /// </summary>
    /// <param name="Editor"></param>
    /// <param name="UpdateFlags"></param>
    /// <param name="StateFlags"></param>
    /// <param name="PageNr"></param>
    /// <param name="PageCount"></param>
    /// <param name="LineNr"></param>
    public void OnUpdateGUI([In]int Editor, [In]int UpdateFlags, [In]int StateFlags, [In]int PageNr, [In]int PageCount, [In]int LineNr)
		{
			if (ThisWPDLLInt.eOnUpdateGUI!=null)
				ThisWPDLLInt.eOnUpdateGUI(ThisWPDLLInt, Editor, UpdateFlags, StateFlags, PageNr, PageCount, LineNr);
		}


    /// <summary>
    /// Called to allow our own variable replacement for the context.
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="BandContext"></param>
    /// <param name="CountInGroup"></param>
    /// <param name="Value"></param>
    public void OnReadFormulaVar(string Name, IWPReportBand BandContext, int CountInGroup, out double Value )
		{	
			// The out parameter must be assigned before the method returns, so the value defaults
			// to 0.0 when no handler is assigned.
			Value=0.0;
			if (ThisWPDLLInt.eOnReadFormulaVar!=null)
				ThisWPDLLInt.eOnReadFormulaVar(ThisWPDLLInt, Name, BandContext, CountInGroup, out Value );     
			// BandContext is released after the formula handler has read it.
			Marshal.ReleaseComObject(BandContext);
		}
	#endregion
	}
	#endregion
	#region Event delegates

	/// <summary>
	/// Handlers for the engine's events. Sender is the WPDLLInt, except for OnQueryDrag, where
	/// it is the Events object that received the notification.
	/// </summary>
	public delegate void wpEditorEvent(object Sender, int Editor);
	public delegate void wpEditorParamEvent(object Sender, int Editor, int Param);
	public delegate void wpLoadTextEvent(object Sender, int Editor, string filename);
	public delegate void wpFieldGetTextEvent(object Sender, int Editor, string FieldName, IWPFieldContents Contents);
	public delegate void wpTextObjEvent(object Sender, int Editor, string Name, IWPTextObj TextObj);
	public delegate void wpReportStateEvent(object Sender, string Name, int State, IWPReportBand Band, ref bool Abort);
	public delegate void wpButtonClickEvent(object Sender, int Editor, IWPDllButton Def);
	public delegate void wpErrorEvent(object Sender, int Group, int Nr, string Msg);
	public delegate void wpFieldLeaveEvent(object Sender, int Editor, string FieldName, IWPTextObj Field, ref bool Abort);
	public delegate void wpTextObjectGetTextEvent(object Sender, int Editor, int CurrPage, IWPTextObj Obj);
	public delegate void wpQueryDragEvent(object Sender, ref bool StartOk);
	public delegate void wpBeforeOverwriteFileEvent(object Sender, int Editor, string filename, bool OnlySelection, ref bool Abort);
	public delegate void wpClickCreateHeaderFooterEvent(object Sender, int Editor, int Kind, ref int Range);
	public delegate void wpChangeViewModeEvent(object Sender, int Editor, int AutoZoom, int Zooming);
	public delegate void wpTextObjectMouseEvent(object Sender, int Editor, int State, IWPTextObj TextObj, ref bool Ignore);
	public delegate void wpInitializeParEvent(object Sender, int Editor, IWPParInterface Paragraph);
	public delegate void wpLoadExtStringEvent(object Sender, int Editor, string LoadPath, string URL, object DataStream, ref bool Ok);
	public delegate void wpLoadExtImageEvent(object Sender, int Editor, string LoadPath, string URL, IWPTextObj TextObj, ref bool Ok);
	public delegate void wpBeforeSaveImageEvent(object Sender, int Editor, IWPTextWriter Writer, IWPTextObj TextObject, ref bool DontSave);
	public delegate void wpCompleteWordEvent(object Sender, int Editor, ref byte LastChar);
	public delegate void wpPaintWatermarkEvent(object Sender, int Editor, int Mode, Graphics WinDC, int X, int Y, int X1, int Y1, int Xres, int Yres);
	public delegate void wpGetSpecialTextEvent(object Sender, int Editor, int PageNr, DataBlockKind Kind, ref int SelectedID);
	public delegate void wpMeasurePageEvent(object Sender, int Editor, int PageNr, IWPMeasurePageParam Size);
	public delegate void wpAfterSaveImageEvent(object Sender, int Editor, IWPTextObj TextObj);
	public delegate void wpMouseDownWordEvent(object Sender, int Editor, int Button, int Shift, int X, int Y, IWPParInterface Paragraph, int PosInPar, int Count);
	public delegate void wpShowHintEvent(object Sender, int X, int Y, string Hint, ref bool Ignore);
	public delegate void wpChangingTextEvent(object Sender, int Editor, ref bool AllowChange);
	public delegate void wpEnumParOrStyleEvent(object Sender, bool IsControlPar, int StartPos, int Count, IWPParInterface ParText, IWPAttrInterface ParAttr, int EventParam, ref bool Abort);
	public delegate void wpEnumTextObjEvent(object Sender, TextObjTypes ObjType, string Name, string Command, IWPTextObj Obj, int EventParam, ref bool Abort);
	public delegate void wpEnumDataBlocksEvent(object Sender, IWPDataBlock DataBlock, int EventParam);
	public delegate void wpCreateNewCellEvent(object Sender, int ColNr, int RowNr, IWPParInterface CellText, IWPAttrInterface CellAttr, int EventParam, ref bool AbortAtRowEnd);
	public delegate void wpUpdateGUIEvent(object Sender, int Editor, int UpdateFlags, int StateFlags, int PageNr, int PageCount, int LineNr);
	public delegate void wpReadFormulaVarEvent(object Sender, string Name, IWPReportBand BandContext, int CountInGroup, out double Value);

	#endregion

	#region The WPDLLInt control

	/// <summary>
	/// The control that wraps the word-processor engine. The engine is the DLL that DLLWrap.DLLNAME
	/// names (a {hkcu} registry value holding its path); it is loaded on the first call, and
	/// each of the two editors gets its engine object, which the IWPMemo of that editor calls.
	/// </summary>
	[Designer(typeof(wptextdynamicDesigner))]
	public class WPDLLInt : UserControl
	{
		/// <summary>
		/// The editor (1 or 2) that raised the event being handled.
		/// </summary>
		public int EventEditor = 1;

		/// <summary>
		/// The editor (1 or 2) that was entered last.
		/// </summary>
		public int ActiveEditor = 1;

		private IWPMemo[] Memos;
		private IWPMemoInt[] EngineEditors = new IWPMemoInt[2];
		private Type EngineType;
		private Events EventSink;

		public WPDLLInt()
		{
			Memos = new IWPMemo[] { new IWPMemo(this, 1), new IWPMemo(this, 2) };
			EventSink = new Events(this);
		}

		#region Engine access

		/// <summary>
		/// Returns the engine object of an editor, loading the engine first if needed, or null when
		/// the engine cannot be found.
		/// </summary>
		internal IWPMemoInt MemoInt(int Editor)
		{
			if (EngineEditors[Editor-1]==null)
			{
				if (EngineType==null)
					EngineType = LoadEngine();
				if (EngineType!=null)
					EngineEditors[Editor-1] = (IWPMemoInt)Activator.CreateInstance(EngineType, new object[] { Editor, EventSink });
			}
			return EngineEditors[Editor-1];
		}

		/// <summary>
		/// Reads the engine's path (from the registry when DLLNAME starts with {hkcu}) and returns
		/// the engine's editor class, the type in that DLL that implements IWPMemoInt.
		/// </summary>
		private static Type LoadEngine()
		{
			string strPath = DLLWrap.DLLNAME;
			if (strPath.StartsWith("{hkcu}"))
			{
				string strKey = strPath.Substring(6);
				int intPos = strKey.LastIndexOf('\\');
				using (Microsoft.Win32.RegistryKey objKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey.Substring(0, intPos)))
					strPath = objKey==null ? null : objKey.GetValue(strKey.Substring(intPos+1)) as string;
			}
			if (string.IsNullOrEmpty(strPath) || !File.Exists(strPath))
				return null;
			foreach (Type objType in System.Reflection.Assembly.LoadFrom(strPath).GetExportedTypes())
				if (typeof(IWPMemoInt).IsAssignableFrom(objType) && !objType.IsAbstract)
					return objType;
			return null;
		}

		/// <summary>
		/// Called when an engine interface cannot be had.
		/// </summary>
		internal void _NotDefinedInterface(string Name)
		{
			throw new EWPCanntoGetInterface("The word-processor engine did not return the interface " + Name);
		}

		/// <summary>
		/// Sends a command to the active editor.
		/// </summary>
		public int Command(int ComID, int Param, int Param2)
		{
			return Memos[ActiveEditor-1].TextCommand(ComID, Param, Param2);
		}

		/// <summary>
		/// Hands back an interface taken from the engine. Only runtime callable wrappers hold a
		/// reference to release; the memos stay with this control.
		/// </summary>
		public void ReleaseInt(object Int)
		{
			if (Int!=null && Marshal.IsComObject(Int))
				Marshal.ReleaseComObject(Int);
		}

		#endregion

		#region Editors and actions

		/// <summary>
		/// The first editor.
		/// </summary>
		[Browsable(false)]
		public IWPMemo Memo
		{
			get { return Memos[0]; }
		}

		public int wpaGetID(string Name)
		{
			return Memo.wpaGetID(Name);
		}

		public bool wpaExec(int wpaID, string param)
		{
			return Memo.wpaExec(wpaID, param);
		}

		/// <summary>
		/// The action flags of an editor (0 for the active one), one byte per action ID.
		/// </summary>
		public byte[] wpaGetFlags(int Editor)
		{
			string strFlags = Memos[(Editor==0 ? ActiveEditor : Editor)-1].wpaGetFlags();
			byte[] arrFlags = new byte[strFlags.Length];
			for (int i=0; i<strFlags.Length; i++)
				arrFlags[i] = (byte) strFlags[i];
			return arrFlags;
		}

		#endregion

		#region Events raised for the editors

		internal void _OnKeyPress(KeyPressEventArgs e) { OnKeyPress(e); }
		internal void _OnKeyDown(KeyEventArgs e) { OnKeyDown(e); }
		internal void _OnKeyUp(KeyEventArgs e) { OnKeyUp(e); }
		internal void _OnEnter(EventArgs e) { OnEnter(e); }
		internal void _OnLeave(EventArgs e) { OnLeave(e); }
		internal void _OnTextChanged(EventArgs e) { OnTextChanged(e); }
		internal void _OnMouseMove(MouseEventArgs e) { OnMouseMove(e); }
		internal void _OnMouseDown(MouseEventArgs e) { OnMouseDown(e); }
		internal void _OnMouseUp(MouseEventArgs e) { OnMouseUp(e); }
		internal void _OnClick(EventArgs e) { OnClick(e); }
		internal void _OnDoubleClick(EventArgs e) { OnDoubleClick(e); }

		public wpLoadTextEvent eOnLoadText;
		public wpFieldGetTextEvent eOnFieldGetText;
		public wpTextObjEvent eOnHyperlink;
		public wpReportStateEvent eOnReportState;
		public wpButtonClickEvent eOnButtonClick;
		public wpErrorEvent eOnError;
		public wpTextObjEvent eOnFieldEnter;
		public wpFieldLeaveEvent eOnFieldLeave;
		public wpTextObjectGetTextEvent eOnTextObjectGetText;
		public wpEditorEvent eOnChangePosition;
		public wpEditorEvent eOnChangeSelection;
		public wpEditorParamEvent eOnUndoChange;
		public wpQueryDragEvent eOnQueryDrag;
		public wpEditorParamEvent eOnNotify;
		public wpEditorEvent eOnClear;
		public wpBeforeOverwriteFileEvent eOnBeforeOverwriteFile;
		public wpClickCreateHeaderFooterEvent eOnClickCreateHeaderFooter;
		public wpChangeViewModeEvent eOnChangeViewMode;
		public wpEditorParamEvent eOnClickPage;
		public wpTextObjectMouseEvent eOnTextObjectMouse;
		public wpInitializeParEvent eOnInitializePar;
		public wpLoadExtStringEvent eOnLoadExtString;
		public wpLoadExtImageEvent eOnLoadExtImage;
		public wpBeforeSaveImageEvent eOnBeforeSaveImage;
		public wpCompleteWordEvent eOnCompleteWord;
		public wpPaintWatermarkEvent eOnPaintWatermark;
		public wpGetSpecialTextEvent eOnGetSpecialText;
		public wpMeasurePageEvent eOnMeasurePage;
		public wpAfterSaveImageEvent eOnAfterSaveImage;
		public wpMouseDownWordEvent eOnMouseDownWord;
		public wpShowHintEvent eOnShowHint;
		public wpChangingTextEvent eOnChangingText;
		public wpEnumParOrStyleEvent eOnEnumParOrStyle;
		public wpEnumTextObjEvent eOnEnumTextObj;
		public wpEnumDataBlocksEvent eOnEnumDataBlocks;
		public wpCreateNewCellEvent eOnCreateNewCell;
		public wpUpdateGUIEvent eOnUpdateGUI;
		public wpReadFormulaVarEvent eOnReadFormulaVar;

		#endregion
	}

	#endregion
}
