using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garrirel.UI
{
	/// <summary>
	/// Panel with greater configurability.
	/// </summary>
	public class Panel : System.Windows.Forms.Panel
	{
		#region Constructors
		/// <summary>
		/// Constructor for the panel class, sets defaults.
		/// </summary>
		public Panel() 
		{
			Resize += new EventHandler(Panel_Resize);
			// _Borders must exist before the first paint, because OnPaint reads it without a null
			// check.
			_BorderStyle = BorderStyle.Groove;
			_Borders = new Borders();
			_Borders.BordersChanged += new Borders.Changed(BordersChanged);
			// This is set after the handler is attached, so the change goes through BordersChanged
			// and invalidates.
			_Borders.All = true;
			BorderColor = Color.Black;
			// Each border is drawn line by line, so painting is double-buffered in WM_PAINT to
			// avoid flicker. ResizeRedraw repaints everything on resize, since the right and
			// bottom borders move.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			// This lets BackColor carry alpha, so the base background paint shows the parent
			// through the panel.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
		#endregion
		#region OnPaint
		/// <summary>
		/// OnPaint override to paint borders and overlays.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The base call raises Paint first, so the overlay and borders are drawn on top of
			// anything Paint subscribers draw.
			base.OnPaint (e);
			Rectangle rect = new Rectangle(0, 0, Width, Height);
			if (_UseBackgroundOverlay)
			{
				// The gradient spans the whole control while the fill is limited to the clip
				// rectangle, so partial repaints still match the rest of the gradient. Opacity is
				// used as alpha and must be in the range 0 to 255.
				using (LinearGradientBrush br = new LinearGradientBrush(rect, Color.FromArgb(BackgroundOverlay.Opacity, BackgroundOverlay.Color1), Color.FromArgb(BackgroundOverlay.Opacity, BackgroundOverlay.Color2), LinearGradientMode.Vertical))
				{
					e.Graphics.FillRectangle(br, e.ClipRectangle);
				}
			}

			Color lt = Color.White;
			Color dk = SystemColors.ControlDark;
			if (_UseBackColorForGroove)
			{
				// An alpha of 64 out of 255 (about 25%) lets the back color show through and tint
				// the groove lines.
				lt = Color.FromArgb(64, Color.White);
				dk = Color.FromArgb(64, SystemColors.ControlDarkDark);
			}
			// For Groove, the dark line is always the upper or left line of each pair. Ridge swaps
			// the two. Groove and Ridge use two pixels per edge, and Solid uses one.
			if (_Borders.Top)
			{
				int x1 = 0;
				// DrawLine includes both endpoints, so the last pixel column is Width - 1. A width
				// of 100 covers columns 0 to 99.
				int x2 = Width - 1;
				int y1 = 0;
				int y2 = 0;
				if (BorderStyle == BorderStyle.Solid)
					e.Graphics.DrawLine(new Pen(BorderColor), x1, y1, x2, y2);
				if (BorderStyle == BorderStyle.Groove)
				{
					e.Graphics.DrawLine(new Pen(dk), x1, y1, x2, y2);
					e.Graphics.DrawLine(new Pen(lt), x1, y1 + 1, x2, y2 + 1);
				}
				if (BorderStyle == BorderStyle.Ridge)
				{
					e.Graphics.DrawLine(new Pen(lt), x1, y1, x2, y2);
					e.Graphics.DrawLine(new Pen(dk), x1, y1 + 1, x2, y2 + 1);
				}
			}
			if (_Borders.Left)
			{
				int x1 = 0;
				int x2 = 0;
				// When the top border is drawn, this starts one row lower so the top line owns the
				// corner pixel.
				int y1 = Borders.Top ? 1 : 0;
				int y2 = Height - 1;
				if (BorderStyle == BorderStyle.Solid)
					e.Graphics.DrawLine(new Pen(BorderColor), x1, y1, x2, y2);
				if (BorderStyle == BorderStyle.Groove)
				{
					e.Graphics.DrawLine(new Pen(dk), x1, y1, x2, y2);
					e.Graphics.DrawLine(new Pen(lt), x1 + 1, y1, x2 + 1, y2);
				}
				if (BorderStyle == BorderStyle.Ridge)
				{
					e.Graphics.DrawLine(new Pen(lt), x1, y1, x2, y2);
					e.Graphics.DrawLine(new Pen(dk), x1 + 1, y1, x2 + 1, y2);
				}
			}
			if (_Borders.Bottom)
			{
				int x1 = 0;
				int x2 = Width - 1;
				int y1 = Height - 1;
				int y2 = Height - 1;
				if (BorderStyle == BorderStyle.Solid)
					e.Graphics.DrawLine(new Pen(BorderColor), x1, y1, x2, y2);
				if (BorderStyle == BorderStyle.Groove)
				{
					e.Graphics.DrawLine(new Pen(dk), x1, y1 - 1, x2, y2 - 1);
					e.Graphics.DrawLine(new Pen(lt), x1, y1, x2, y2);
				}
				if (BorderStyle == BorderStyle.Ridge)
				{
					e.Graphics.DrawLine(new Pen(lt), x1, y1 - 1, x2, y2 - 1);
					e.Graphics.DrawLine(new Pen(dk), x1, y1, x2, y2);
				}
			}
			if (_Borders.Right)
			{
				int x1 = Width - 1;
				int x2 = Width - 1;
				int y1 = 0;
				// When the bottom border is drawn, this stops one row short so the bottom line
				// owns the corner. A height of 50 ends at row 48, and the bottom line is at row
				// 49.
				int y2 = Height - (Borders.Bottom ? 2 : 1);
				if (BorderStyle == BorderStyle.Solid)
					e.Graphics.DrawLine(new Pen(BorderColor), x1, y1, x2, y2);
				if (BorderStyle == BorderStyle.Groove)
				{
					e.Graphics.DrawLine(new Pen(dk), x1 - 1, y1, x2 - 1, y2);
					e.Graphics.DrawLine(new Pen(lt), x1, y1, x2, y2);
				}
				if (BorderStyle == BorderStyle.Ridge)
				{
					e.Graphics.DrawLine(new Pen(lt), x1 - 1, y1, x2 - 1, y2);
					e.Graphics.DrawLine(new Pen(dk), x1, y1, x2, y2);
				}
			}
		}
		#endregion

		#region OnPaintBackground
		/// <summary>
		/// OnPaintBackground override. Does nothing for the moment.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// The base paints BackColor, and the parent as well for a transparent back color. The
			// overlay and borders are drawn over that.
			base.OnPaintBackground (pevent); // Causes the form to break if we don't do this
		}
		#endregion

		#region Variables
		private Borders _Borders; // Decides which borders to draw.
		private BorderStyle _BorderStyle; // The border style (see below).
		private Color _BorderColor; // The color of the border, in solid mode.
		private bool _UseBackColorForGroove; // Use the back color to tint the groove. (Only recommended for colored back colors)
		private bool _UseBackgroundOverlay; // Whether we want an overlaying gradient
		private Gradient _BackgroundOverlay; // The gradient to overlay
		#endregion
		#region Properties
		/// <summary>
		/// Decides the border position borders to draw.
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		Description("Position of the drawn borders."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Borders Borders 
		{
			get { return _Borders; }
			set 
			{ 
				_Borders = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The border style.
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		Description("Style of the drawn borders.")]
		public new BorderStyle BorderStyle 
		{
			// `new` only hides the base property. Code that reaches this control through the base
			// Panel type still gets the base BorderStyle.
			get { return _BorderStyle; }
			set 
			{ 
				_BorderStyle = value;
				Invalidate();
			}
		}
		/// <summary>
		/// The border color, in solid mode
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		Description("Color of the solid drawn borders.")]
		public Color BorderColor 
		{
			get { return _BorderColor; }
			set 
			{ 
				_BorderColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Whether to use the back color
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		Description("Uses the back color to tint the groove border. (Only recommended for colored backgrounds)")]
		public bool UseBackColorForGroove
		{
			get{ return _UseBackColorForGroove;}
			set
			{
				_UseBackColorForGroove = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Whether the overlaying gradient should be used
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		Description("Enables the overlaying of a semi-transparent gradient")]
		public bool UseBackgroundOverlay
		{
			get{ return _UseBackgroundOverlay;}
			set
			{
				_UseBackgroundOverlay = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The background semi-transparent overlay gradient
		/// </summary>
		[Browsable(true),
		Category("Main"),
		Description("Gradient of the background semi-transparant overlay"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(GradientTypeConverter))]
		public Gradient BackgroundOverlay
		{
			get
			{
				// A default is created on first read, so OnPaint never sees a null overlay.
				// Setting it to null brings the default back on the next read.
				if (_BackgroundOverlay == null)
				{
					_BackgroundOverlay = new Gradient(Color.White, Color.WhiteSmoke);
				}
				return _BackgroundOverlay;
			}
			set
			{
				_BackgroundOverlay = value;
				Invalidate();
			}
		}

		#endregion

		#region Events
		private void BordersChanged(object sender, EventArgs e)
		{
			Invalidate();
		}
		private void Panel_Resize(object sender, EventArgs e)
		{
			Invalidate(); // simply to stop artifacts
		}
		#endregion
	}
	#region ControlPanel
	/// <summary>
	/// Panel class derived to mimic the drawing and behaviour of an EDIT control.
	/// I assume such a thing existed in the past, but it's been rendered obsolete by these newfangled systems.
	/// </summary>
	public class ControlPanel : Panel
	{
		#region WndProc
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// The NC handlers call base.WndProc themselves before adjusting the result.
				case NativeMethods.WM_NCPAINT:
					WmNcpaint(ref m);
					break;
				case NativeMethods.WM_NCCALCSIZE:
					WmNccalcsize(ref m);
					break;
				// UpdateStyles re-reads CreateParams, so WS_CLIENTEDGE is added or removed to
				// match the current theme.
				case NativeMethods.WM_THEMECHANGED:
					UpdateStyles();
					break;
				default:
					base.WndProc (ref m);
					break;
			}
		}
		#endregion
		#region WmNccalcsize
		/// <summary>
		/// The base computes the default client rectangle first. When a theme applies, that
		/// rectangle is shrunk to the theme content rectangle plus one more pixel. If the theme
		/// call fails, the base result stays.
		/// </summary>
		private void WmNccalcsize(ref Message m)
		{
			const int EP_EDITTEXT = 1;

			// Let the control prepare all the data
			base.WndProc (ref m);

			// Only do this if we're rendering with visual styles
			if (!RenderWithVisualStyles())
				return;

			// The full structure is kept so it can be written back with only rgrc0 changed.
			NativeMethods.NCCALCSIZE_PARAMS nci = new NativeMethods.NCCALCSIZE_PARAMS();
			
			NativeMethods.RECT inRect;
			// When WParam is zero, LParam points to a bare RECT. Otherwise it points to
			// NCCALCSIZE_PARAMS, whose rgrc0 is the proposed client rectangle.
			if (m.WParam == IntPtr.Zero)
				inRect = (NativeMethods.RECT) Marshal.PtrToStructure(m.LParam, typeof(NativeMethods.RECT));
			else
			{
				nci = (NativeMethods.NCCALCSIZE_PARAMS) Marshal.PtrToStructure(m.LParam, typeof(NativeMethods.NCCALCSIZE_PARAMS));
				inRect = nci.rgrc0;
			}

			// Inflate the provided client rectangle 1 pixel inwards, and save the border rect.
			NativeMethods.RECT outRect;

			// Take the DC of the control
			IntPtr hdc = NativeMethods.GetWindowDC(Handle);
			// Get a handle to the "Edit" XP theme
			IntPtr hTheme = NativeMethods.OpenThemeData(Handle, "EDIT");
			// Check whether there is an XP style available for this.
			if (NativeMethods.GetThemeBackgroundContentRect(hTheme, hdc, EP_EDITTEXT, NativeMethods.EPSH_NORMAL, ref inRect, out outRect) == NativeMethods.S_OK)
			{
				// Inflate the rectangle by 1 pixel inwards, to account for the border
				outRect.Inflate(-1, -1);

				// Save the border size for painting purposes.
				borderRect = new NativeMethods.RECT(outRect.Left - inRect.Left, outRect.Top - inRect.Top, inRect.Right - outRect.Right, inRect.Bottom - outRect.Bottom);

				// Save the client area in to the nccalc params, and send it back to Windows.
				if (m.WParam == IntPtr.Zero)
				{
					Marshal.StructureToPtr(outRect, m.LParam, false);
				}
				else
				{
					nci.rgrc0 = outRect;
					Marshal.StructureToPtr(nci, m.LParam, false);
				}

				// WVR_REDRAW makes Windows redraw the whole window when its size changes.
				m.Result = (IntPtr)NativeMethods.WVR_REDRAW;
			}

			// Release stuff we grabbed
			NativeMethods.CloseThemeData(hTheme);
			NativeMethods.ReleaseDC(Handle, hdc);
		}
		#endregion
		#region WmNcpaint
		/// <summary>
		/// The base paints the default non-client area, and then the theme border is drawn over it
		/// using the borderRect saved by WmNccalcsize.
		/// </summary>
		private void WmNcpaint(ref Message m)
		{
			const int EP_EDITTEXT = 1;

			// Let the control prepare all the data
			base.WndProc (ref m);      

			// Only do this if we're rendering with visual styles
			if (!RenderWithVisualStyles())
				return;

			int iPartID = EP_EDITTEXT;
			int iStateID;
			if (Enabled == true)
				iStateID = NativeMethods.EPSH_NORMAL;
			else
				iStateID = NativeMethods.EPSH_DISABLED;

			// Get the non-client area size, then set the top left to 0,0 so we can use it with a DC
			NativeMethods.RECT rect;
			// GetWindowRect returns screen coordinates, while the window DC has its origin at the
			// window's top-left. Right and Bottom must be reduced before Left and Top are zeroed.
			// For example, (300,200,400,230) becomes (0,0,100,30).
			NativeMethods.GetWindowRect(Handle, out rect);
			rect.Right -= rect.Left;
			rect.Bottom -= rect.Top;
			rect.Top = rect.Left = 0;

			// Take the non-client DC, exclude our client area from it...
			IntPtr hdc = NativeMethods.GetWindowDC(Handle);
			
			// Excluding the client area confines theme drawing to the border ring, so client
			// contents are left untouched.
			NativeMethods.RECT rectCl = rect;
			rectCl.Left += borderRect.Left;
			rectCl.Top += borderRect.Top;
			rectCl.Right -= borderRect.Right;
			rectCl.Bottom -= borderRect.Bottom;
			NativeMethods.ExcludeClipRect(hdc, rectCl.Left, rectCl.Top, rectCl.Right, rectCl.Bottom);

			// Which XP-style theme are we using? Handle to it
			IntPtr hTheme = NativeMethods.OpenThemeData(Handle, "EDIT");

			// Draw parent background if required (Themes might have transparent areas where the parent has to be drawn)
			if (NativeMethods.IsThemeBackgroundPartiallyTransparent(hTheme, EP_EDITTEXT, NativeMethods.EPSH_NORMAL) != 0)
				NativeMethods.DrawThemeParentBackground(Handle, hdc, ref rect);

			// Have UxStyle draw the content
			NativeMethods.DrawThemeBackground(hTheme, hdc, iPartID, iStateID, ref rect, IntPtr.Zero);

			// Release everything
			NativeMethods.CloseThemeData(hTheme);
			NativeMethods.ReleaseDC(Handle, hdc);

			// Done. Don't pass it to the standard WndProc so we can keep our border.
			m.Result = IntPtr.Zero;
		}
		#endregion
		#region Application Visual Style test
		// Do some much ballyhooing with reflection to grab Application.RenderWithVisualStyles in Whidbey
		// However, Application.RenderWithVisualStyles doesn't exist in .NET V1.0/1.1.
		// Instead, need to P/Invoke Uxtheme.dll calls. Ugh.
		private bool VisualStylesEnabled()
		{
			// Do some reflection hocus pocus

			// Get the type information for Application
			Type appType = typeof(Application);
			// Find the "Application.RenderWithVisualStyles" property
			System.Reflection.PropertyInfo pinfo = appType.GetProperty("RenderWithVisualStyles");
			// A null result means Application has no RenderWithVisualStyles. The fallback then
			// requires NT 5.1 or later, comctl32 with a major version above 5, and an active theme
			// applied to this app.
			if (pinfo == null)
			{
				// Grab enough information about the OS to work out if visual styles are in use.
				OperatingSystem os = Environment.OSVersion;
				// The platform must be Win32NT
				if (os.Platform != PlatformID.Win32NT)
					return false;
				// Make sure the version of the OS is 5.1, or higher..
				if (!((os.Version.Major == 5 && os.Version.Minor >= 1) || os.Version.Major > 5))
					return false; 
				
				// Grab the version number of comctl32.dll
				NativeMethods.DLLVersionInfo vInfo = new NativeMethods.DLLVersionInfo();
				// cbSize must be set before DllGetVersion so the library knows which struct layout
				// to fill.
				vInfo.cbSize = Marshal.SizeOf(typeof(NativeMethods.DLLVersionInfo));
				if (NativeMethods.DllGetVersion(ref vInfo) != NativeMethods.NOERROR)
					return false;

				// Version must be greater than 5
				if (vInfo.dwMajorVersion <= 5)
					return false; 
				
				// We have a valid visual style, but are we using it?
				return NativeMethods.IsThemeActive() && NativeMethods.IsAppThemed();
			}
			else
			{
				// We got .NET 2.0 info, so return that.
				// The property is static and has no index, so GetValue receives null for both
				// arguments.
				return (bool)pinfo.GetValue(null, null);
			}
		}
		/// <summary>
		/// CreateParams, NCCALCSIZE and NCPAINT all check this, so it controls both the window
		/// style and the themed border. It applies only to BorderStyle.Control.
		/// </summary>
		private bool RenderWithVisualStyles()
		{
			return BorderStyle == BorderStyle.Control && VisualStylesEnabled();
		}
		#endregion

		#region CreateParams
		/// <summary>
		/// The XOR below runs only when WS_CLIENTEDGE is set, so it always clears the bit and never
		/// adds it.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				// Get the default createparams
				CreateParams cp = base.CreateParams;
				// If we're talking about WinXP Themes...
				if (RenderWithVisualStyles())
				{
					// .. then Windows XP has no 3d border styles, so remove it
					if ((cp.ExStyle & NativeMethods.WS_CLIENTEDGE) == NativeMethods.WS_CLIENTEDGE)
						cp.ExStyle ^= NativeMethods.WS_CLIENTEDGE;
				}

				return cp;
			}
		}
		#endregion
		#region Data
		/// <summary>
		/// These are per-side border widths, written by WmNccalcsize and read by WmNcpaint. All
		/// four are zero until a themed NCCALCSIZE succeeds.
		/// </summary>
		private NativeMethods.RECT borderRect;
		#endregion
	}
	#endregion
}
