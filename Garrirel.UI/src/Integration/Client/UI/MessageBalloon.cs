/*
 * Shows a clickable balloon tooltip beside a parent control by driving a native tooltip window
 * through Win32 messages. Show creates the tooltip window and registers one tracking tool for it
 * in the shared TOOLINFO. It then sets the title and icon, activates the tool and calls
 * UpdatePosition to put the tip at a corner of Parent. Visible, Close and Dispose all act on that
 * same window handle and TOOLINFO, so Parent must be set before Show or UpdatePosition runs. The
 * nested BalloonWindow detects left clicks, and MessageBalloon then closes the balloon before
 * raising Click.
 */
namespace Garrirel.Integration.Client.UI
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	using Garrirel.Integration.Framework;

	public class MessageBalloon : System.ComponentModel.Component
	{
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_MOUSEACTIVATE = 0x0021;
		public const int HTCLIENT = 1;
		public const int WM_NCHITTEST = 0x0084;
		public const int MA_ACTIVATE = 1;
		public const string CLSNAME_TOOLTIP = "tooltips_class32";
		public const int WM_USER = 0x0400;

		/// <summary>
		/// Passed as hWndInsertAfter to SetWindowPos, this places the balloon in the topmost
		/// z-order band.
		/// </summary>
		public static readonly IntPtr TopMost = new IntPtr(-1);

		private event EventHandler click;

		/// <summary>
		/// The wrapper is reused across Show calls. Its handle is zero between Close and the next
		/// Show, and the methods check for that before sending messages.
		/// </summary>
		private BalloonWindow window;
		/// <summary>
		/// This tool description lasts as long as the balloon. Its lpszText also records the
		/// message on screen, which lets Show skip the rebuild when the same message is shown
		/// again.
		/// </summary>
		private TOOLINFO toolInfo;
		private Control parent;
		private Form form;
		private ToolTipIcon icon=ToolTipIcon.Info;
		private string title="Information";

		private System.ComponentModel.Container components;

		[DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SendMessage(IntPtr hWnd, ToolTipMessages msg, int wParam, ref TOOLINFO lParam);

		[DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, ToolTipMessages msg, ToolTipIcon icon, IntPtr title);

		[DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, ToolTipMessages msg, ToolTipIcon icon, long position);

		[DllImport("user32", EntryPoint="SendMessage", CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int SendMessage(IntPtr hWnd, ToolTipMessages msg, uint wParam, uint lParam);

		[DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

		[DllImport("User32", EntryPoint="SetWindowPos", SetLastError=true)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags flags);

		[DllImport("user32.dll", EntryPoint="GetWindowRect")]
		public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		public MessageBalloon()
		{
			InitializeComponent();
			DisposableObjects.Add(this);

			toolInfo=new TOOLINFO();
			toolInfo.cbSize=Marshal.SizeOf(typeof(TOOLINFO));
			// TTF_IDISHWND makes uId a window handle (the balloon's own handle, set in Show).
			// TTF_TRACK means the balloon appears only when activated with TTM_TRACKACTIVATE and
			// placed with TTM_TRACKPOSITION.
			toolInfo.uFlags=(int)(ToolTipFlags.TTF_IDISHWND | ToolTipFlags.TTF_SUBCLASS | ToolTipFlags.TTF_TRACK | ToolTipFlags.TTF_TRANSPARENT);

			window=new BalloonWindow();
			window.Click+=new EventHandler(window_Click);
		}

		~MessageBalloon()
		{
			base.Dispose();
		}

		#region Events & Delegates
		public event EventHandler Click
		{
			add { click+=value; }
			remove { click-=value; }
		}
		#endregion

		#region Properties
		[DefaultValue(ToolTipIcon.Info)]
		public ToolTipIcon Icon
		{
			[DebuggerStepThrough()]
			get {return icon;}
			[DebuggerStepThrough()]
			set {icon=value;}
		}

		public Control Parent
		{
			get {return parent;}
			set {parent=value;}
		}

		[DefaultValue("Information")]
		public string Title
		{
			[DebuggerStepThrough()]
			get {return title;}
			[DebuggerStepThrough()]
			set {title=value;}
		}

		public bool Visible
		{
			set
			{
				// This property is write-only. It sends TTM_TRACKACTIVATE with wParam -1 to show
				// or 0 to hide the tool described by toolInfo, and it needs a live window handle.
				int activate;
				if (value)
					activate=-1;
				else
					activate=0;
				SendMessage(window.Handle, ToolTipMessages.TTM_TRACKACTIVATE, activate, ref toolInfo);
			}
		}

		/// <summary>
		/// Finds the form that contains Parent on first use and keeps that result, even if Parent
		/// is reassigned later.
		/// </summary>
		private Form Form
		{
			get
			{
				if (form==null)
				{
					form=Parent.FindForm();
				}
				return form;
			}
		}
		#endregion

		public void Close()
		{
			// Hides the tool while the handle still exists, then destroys the window so the next
			// Show builds a fresh one.
			Visible=false;
			window.DestroyHandle();
		}

		public void Show(string message)
		{
			// If the window is live and the text is the same, the balloon is only reactivated in
			// its current position. Any other text tears down the old window and builds a new one
			// with a new TTM_ADDTOOL.
			if (window.Handle!=IntPtr.Zero && message==toolInfo.lpszText)
			{
				Visible=true;
				return;
			}
			if (window.Handle!=IntPtr.Zero)
			{
				Close();
			}

			CreateParams cp=new CreateParams();
			cp.ClassName=CLSNAME_TOOLTIP;
			// WS_POPUP keeps the window top-level, TTS_BALLOON gives the balloon shape,
			// TTS_NOPREFIX shows ampersands literally and TTS_ALWAYSTIP lets it show while the
			// form is inactive. The unchecked cast is needed because WS_POPUP sets the sign bit.
			cp.Style=unchecked((int)((uint)WindowStyles.WS_POPUP | (uint)ToolTipStyles.TTS_BALLOON | (uint)ToolTipStyles.TTS_NOPREFIX | (uint)ToolTipStyles.TTS_ALWAYSTIP));
			cp.ExStyle=(int)WindowExStyles.WS_EX_TOOLWINDOW;
			window.CreateHandle(cp);

			// The tool id is the balloon's own handle, and hwnd ties the tool to Parent. Parent's
			// client rectangle is copied below as the tool area.
			toolInfo.uId=window.Handle;
			toolInfo.hwnd=parent.Handle;
			toolInfo.lpszText=message;

			Rectangle clientRect=parent.ClientRectangle;
			toolInfo.rect.Bottom=clientRect.Bottom;
			toolInfo.rect.Left=clientRect.Left;
			toolInfo.rect.Right=clientRect.Right;
			toolInfo.rect.Top=clientRect.Top;

			// Registers the tool. The later TTM_TRACKACTIVATE and TTM_TRACKPOSITION messages refer
			// to it through the same window and toolInfo.
			SendMessage(window.Handle, ToolTipMessages.TTM_ADDTOOL, 0, ref toolInfo);
			SetWindowPos(window.Handle, TopMost, 0, 0, 0, 0, SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOMOVE | SetWindowPosFlags.SWP_NOACTIVATE);

			// The title is passed as an ANSI string in unmanaged memory, with the icon value as
			// wParam.
			IntPtr titlePtr=Marshal.StringToHGlobalAnsi(title);
			SendMessage(window.Handle, (int)ToolTipMessages.TTM_SETTITLE, (int)icon, titlePtr);

			Visible=true;
			// UpdatePosition reads the balloon's current screen rectangle, so it is called only
			// after the tool has been added and activated.
			UpdatePosition();
		}

		/// <summary>
		/// Places the tip at a corner of Parent in screen coordinates. It uses the top edge if the
		/// balloon's top is at or above Parent's top, otherwise the bottom edge. It uses the right
		/// edge if the balloon's centre lies right of Parent's left, otherwise the left edge.
		/// Example: Parent at (100,200) sized 80x20, balloon left 50, right 250, top 150 gives tip
		/// (180,200). The method does nothing without a window or while the form is minimized.
		/// </summary>
		public void UpdatePosition()
		{
			if (window.Handle!=IntPtr.Zero && Form.WindowState!=FormWindowState.Minimized)
			{
				RECT windowRect;
				GetWindowRect(window.Handle, out windowRect);

				Point parentOrigin=parent.PointToScreen(Point.Empty);
				Point tip=new Point();

				if (windowRect.Top<=parentOrigin.Y)
					tip.Y=parentOrigin.Y;
				else
					tip.Y=parentOrigin.Y+parent.Height;

				int center=windowRect.Left+(windowRect.Right-windowRect.Left)/2;
				if (center>parentOrigin.X)
					tip.X=parentOrigin.X+parent.Width;
				else
					tip.X=parentOrigin.X;

				// Puts X in the low 16 bits and Y in the high 16 bits, as TTM_TRACKPOSITION
				// expects in lParam. For example, (180,200) becomes 180 + 200*65536 = 13107380.
				long position=MAKELONG(tip.X, tip.Y);
				SendMessage(window.Handle, (int)ToolTipMessages.TTM_TRACKPOSITION, 0, new IntPtr(position));
			}
		}

		/// <summary>
		/// Unhooks the click relay and closes any live balloon, whatever the value of disposing,
		/// before the base Component cleanup runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components!=null)
			{
				components.Dispose();
				components=null;
			}
			window.Click-=new EventHandler(window_Click);
			if (window.Handle!=IntPtr.Zero)
			{
				Close();
			}
			base.Dispose(disposing);
		}

		private void window_Click(object sender, EventArgs e)
		{
			// Closes before notifying, so handlers find the balloon hidden and its window gone,
			// and they may call Show again.
			Close();
			if (click!=null)
			{
				click(this, EventArgs.Empty);
			}
		}

		private void InitializeComponent()
		{
			components=new System.ComponentModel.Container();
		}

		protected static int LoWord(int v)
		{
			return v & 0xFFFF;
		}

		/// <summary>
		/// Returns the high 16 bits as an unsigned value from 0 to 65535. The sign bit is masked
		/// off before dividing and put back as 0x8000. Examples: 0x02010001 gives 0x0201, and
		/// 0x82010000 gives 0x8201.
		/// </summary>
		protected static int HiWord(int v)
		{
			if ((v & 0x80000000)==0x80000000)
			{
				return ((v & 0x7FFF0000)/0x10000) | 0x8000;
			}
			return (int)((v & 0xFFFF0000)/0x10000);
		}

		/// <summary>
		/// Each argument is masked to 16 bits, so a negative X such as -10 stays 0xFFF6 in the low
		/// word instead of spilling into Y.
		/// </summary>
		protected static long MAKELONG(int a, int b)
		{
			return (a & 0xFFFF) | ((b & 0xFFFF) << 16);
		}

		/// <summary>
		/// Subclasses the tooltip window created in Show and turns left-button presses on it into a
		/// Click event.
		/// </summary>
		private class BalloonWindow : NativeWindow
		{
			private event EventHandler click;

			internal BalloonWindow()
			{
			}

			public event EventHandler Click
			{
				add { click+=value; }
				remove { click-=value; }
			}

			protected override void WndProc(ref Message message)
			{
				// The click is decided before base processing. It counts either a direct
				// WM_LBUTTONDOWN or a WM_MOUSEACTIVATE whose lParam high word names WM_LBUTTONDOWN
				// as the triggering mouse message.
				bool clicked=false;
				switch (message.Msg)
				{
					case WM_MOUSEACTIVATE:
						int mouseMsg=MessageBalloon.HiWord(message.LParam.ToInt32());
						if (mouseMsg==WM_LBUTTONDOWN)
						{
							clicked=true;
						}
						break;
					case WM_LBUTTONDOWN:
						clicked=true;
						break;
				}

				base.WndProc(ref message);

				// These results replace the base handler's results. MA_ACTIVATE lets the press
				// activate the window without being discarded. HTCLIENT makes every point of the
				// balloon count as client area, so it receives mouse messages.
				switch (message.Msg)
				{
					case WM_MOUSEACTIVATE:
						message.Result=new IntPtr(MA_ACTIVATE);
						break;
					case WM_NCHITTEST:
						message.Result=new IntPtr(HTCLIENT);
						break;
				}

				// Click is raised last, after the message is fully handled, because the
				// MessageBalloon handler destroys this window.
				if (clicked)
				{
					OnClick();
				}
			}

			protected virtual void OnClick()
			{
				if (click!=null)
				{
					click(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// This is the Win32 rectangle layout filled by GetWindowRect and embedded in TOOLINFO, so
		/// the field order Left, Top, Right, Bottom must not change.
		/// </summary>
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public RECT(Rectangle r)
			{
				Left=r.Left;
				Top=r.Top;
				Bottom=r.Bottom;
				Right=r.Right;
			}

			public RECT(int left, int top, int right, int bottom)
			{
				Left=left;
				Top=top;
				Right=right;
				Bottom=bottom;
			}

			public Point Location
			{
				get {return new Point(Left, Top);}
			}

			/// <summary>
			/// Width and Height count both edges, so each is one larger than in the Rectangle
			/// produced by ToRectangle. For example, Left 10 and Right 20 give Width 11 but a
			/// Rectangle width of 10.
			/// </summary>
			public int Height
			{
				get {return Bottom-Top+1;}
			}

			public int Width
			{
				get {return Right-Left+1;}
			}

			public Size Size
			{
				get {return new Size(Width, Height);}
			}

			public Rectangle ToRectangle()
			{
				return Rectangle.FromLTRB(Left, Top, Right, Bottom);
			}

			public void Inflate(int width, int height)
			{
				Left-=width;
				Top-=height;
				Right+=width;
				Bottom+=height;
			}

			/// <summary>
			/// Combines Left with shifted copies of Top, Width and Height, so both position and
			/// size affect the hash.
			/// </summary>
			public override int GetHashCode()
			{
				return Left ^ ((Top << 13) | (Top >> 19)) ^ ((Width << 26) | (Width >> 6)) ^ ((Height << 7) | (Height >> 25));
			}

			public static implicit operator Rectangle(RECT rect)
			{
				return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
			}

			public static implicit operator RECT(Rectangle rect)
			{
				return new RECT(rect);
			}
		}

		public enum MouseActivateFlags : int
		{
			MA_ACTIVATE = 1,
			MA_ACTIVATEANDEAT = 2,
			MA_NOACTIVATE = 3,
			MA_NOACTIVATEANDEAT = 4,
		}

		[Flags]
		public enum SetWindowPosFlags : int
		{
			SWP_NOSIZE = 0x0001,
			SWP_NOMOVE = 0x0002,
			SWP_NOZORDER = 0x0004,
			SWP_NOREDRAW = 0x0008,
			SWP_NOACTIVATE = 0x0010,
			SWP_FRAMECHANGED = 0x0020,
			SWP_SHOWWINDOW = 0x0040,
			SWP_HIDEWINDOW = 0x0080,
			SWP_NOCOPYBITS = 0x0100,
			SWP_NOOWNERZORDER = 0x0200,
			SWP_NOSENDCHANGING = 0x0400,
			SWP_DRAWFRAME = 0x0020,
			SWP_NOREPOSITION = 0x0200,
			SWP_DEFERERASE = 0x2000,
			SWP_ASYNCWINDOWPOS = 0x4000,
		}

		/// <summary>
		/// The struct is passed by reference to SendMessage, so field order and sizes must match
		/// the native tool description. cbSize tells the control which layout it receives, and
		/// lpszText is marshalled as a platform string to match CharSet.Auto.
		/// </summary>
		private struct TOOLINFO
		{
			public int cbSize;
			public int uFlags;
			public IntPtr hwnd;
			public IntPtr uId;
			public RECT rect;
			public IntPtr hinst;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpszText;
			public uint lParam;
		}

		[Flags]
		private enum ToolTipFlags : int
		{
			TTF_IDISHWND = 0x0001,
			TTF_CENTERTIP = 0x0002,
			TTF_SUBCLASS = 0x0010,
			TTF_TRACK = 0x0020,
			TTF_TRANSPARENT = 0x0100,
		}

		/// <summary>
		/// Tooltip message numbers are offsets from WM_USER. Only TRACKACTIVATE, TRACKPOSITION,
		/// SETTITLE and ADDTOOL are sent here.
		/// </summary>
		public enum ToolTipMessages : int
		{
			TTM_TRACKACTIVATE = WM_USER + 17,
			TTM_TRACKPOSITION = WM_USER + 18,
			TTM_SETMAXTIPWIDTH = WM_USER + 24,
			TTM_SETTITLE = WM_USER + 32,
			TTM_ADDTOOL = WM_USER + 50,
			TTM_DELTOOL = WM_USER + 51,
			TTM_GETTOOLINFO = WM_USER + 53,
			TTM_SETTOOLINFO = WM_USER + 54,
		}

		[Flags]
		private enum ToolTipStyles : int
		{
			TTS_ALWAYSTIP = 0x01,
			TTS_NOPREFIX = 0x02,
			TTS_BALLOON = 0x40,
		}

		public enum WindowExStyles : int
		{
			WS_EX_DLGMODALFRAME = 0x00000001,
			WS_EX_NOPARENTNOTIFY = 0x00000004,
			WS_EX_TOPMOST = 0x00000008,
			WS_EX_ACCEPTFILES = 0x00000010,
			WS_EX_TRANSPARENT = 0x00000020,
			WS_EX_MDICHILD = 0x00000040,
			WS_EX_TOOLWINDOW = 0x00000080,
			WS_EX_WINDOWEDGE = 0x00000100,
			WS_EX_CLIENTEDGE = 0x00000200,
			WS_EX_CONTEXTHELP = 0x00000400,
			WS_EX_RIGHT = 0x00001000,
			WS_EX_LEFT = 0x00000000,
			WS_EX_RTLREADING = 0x00002000,
			WS_EX_LTRREADING = 0x00000000,
			WS_EX_LEFTSCROLLBAR = 0x00004000,
			WS_EX_RIGHTSCROLLBAR = 0x00000000,
			WS_EX_CONTROLPARENT = 0x00010000,
			WS_EX_STATICEDGE = 0x00020000,
			WS_EX_APPWINDOW = 0x00040000,
			WS_EX_OVERLAPPEDWINDOW = 0x00000300,
			WS_EX_PALETTEWINDOW = 0x00000188,
			WS_EX_LAYERED = 0x00080000,
			WS_EX_NOACTIVATE = 0x08000000,
		}

		public enum WindowStyles : uint
		{
			WS_OVERLAPPED = 0x00000000,
			WS_POPUP = 0x80000000,
			WS_CHILD = 0x40000000,
			WS_MINIMIZE = 0x20000000,
			WS_VISIBLE = 0x10000000,
			WS_DISABLED = 0x08000000,
			WS_CLIPSIBLINGS = 0x04000000,
			WS_CLIPCHILDREN = 0x02000000,
			WS_MAXIMIZE = 0x01000000,
			WS_CAPTION = 0x00C00000,
			WS_BORDER = 0x00800000,
			WS_DLGFRAME = 0x00400000,
			WS_VSCROLL = 0x00200000,
			WS_HSCROLL = 0x00100000,
			WS_SYSMENU = 0x00080000,
			WS_THICKFRAME = 0x00040000,
			WS_GROUP = 0x00020000,
			WS_TABSTOP = 0x00010000,
			WS_MINIMIZEBOX = 0x00020000,
			WS_MAXIMIZEBOX = 0x00010000,
			WS_TILED = 0x00000000,
			WS_ICONIC = 0x20000000,
			WS_SIZEBOX = 0x00040000,
			WS_POPUPWINDOW = 0x80880000,
			WS_OVERLAPPEDWINDOW = 0x00CF0000,
			WS_TILEDWINDOW = 0x00CF0000,
			WS_CHILDWINDOW = 0x40000000,
		}
	}
}
