using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Garrirel.UI
{
	/// <summary>
	/// Helper class for GDI methods not found in .NET.
	/// </summary>
	public sealed class GDI
	{
		/// <summary>
		/// Only static helpers are exposed, so the private constructor keeps the class from being
		/// instantiated.
		/// </summary>
		private GDI()
		{
		}

		/// <summary>
		/// Mixture modes for text background.
		/// </summary>
		public enum BackgroundMode:int
		{
			/// <summary>
			/// Transparent mode. Text only, no background colours.
			/// </summary>
			TRANSPARENT = 1,
			/// <summary>
			/// Opaque mode, where the background colours are used.
			/// </summary>
			OPAQUE = 2
		}

		/// <summary>
		/// DrawFrameControl function 
		/// Requires win95 or higher
		/// </summary>
		/// <param name="hdc">Device context to draw to</param>
		/// <param name="lprc">Bounding rectangle of the control to draw</param>
		/// <param name="uType">Control type</param>
		/// <param name="uState">Control state values</param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		static extern bool DrawFrameControl(IntPtr hdc, [In] ref RECT lprc, uint uType, uint uState);

		#region Draw Frame Control Types
		/// <summary>
		/// User to set uType for DrawFrameControl
		/// </summary>
		public enum ControlType:int
		{
			/// <summary>
			/// Caption bar buttons
			/// </summary>
			DFC_CAPTION = 1,
			/// <summary>
			/// Menu button
			/// </summary>
			DFC_MENU = 2,
			/// <summary>
			/// Scroll bar arrow button
			/// </summary>
			DFC_SCROLL = 3,
			/// <summary>
			/// Button control
			/// </summary>
			DFC_BUTTON = 4,
			/// <summary>
			/// Popup menu
			/// </summary>
			DFC_POPUPMENU = 5
		}
		#endregion

		#region Constants for drawing the control
		/// <summary>
		/// States for the the control states
		/// </summary>
		[Flags()]
		public enum ControlState:int
		{
			/// <summary>
			/// Windows 3.1x style close button
			/// </summary>
			DFCS_CAPTIONCLOSE = 0x0000,
			/// <summary>
			/// Windows 3.1x style minimize button
			/// </summary>
			DFCS_CAPTIONMIN = 0x0001,
			/// <summary>
			/// Windows 3.1x style maximize button
			/// </summary>
			DFCS_CAPTIONMAX = 0x0002,
			/// <summary>
			/// Windows 3.1x style restore button
			/// </summary>
			DFCS_CAPTIONRESTORE = 0x0003,
			/// <summary>
			/// Windows 3.1x style help button
			/// </summary>
			DFCS_CAPTIONHELP = 0x0004,

			/// <summary>
			/// Draw an arrow pointing left
			/// </summary>
			DFCS_MENUARROW = 0x0000,
			/// <summary>
			/// Draw a checkmark
			/// </summary>
			DFCS_MENUCHECK = 0x0001,
			/// <summary>
			/// Draw a dot
			/// </summary>
			DFCS_MENUBULLET = 0x0002,
			/// <summary>
			/// Draw an arrow pointing right
			/// </summary>
			DFCS_MENUARROWRIGHT = 0x0004,

			/// <summary>
			/// Draw up arrow
			/// </summary>
			DFCS_SCROLLUP = 0x0000,
			/// <summary>
			/// Draw down arrow
			/// </summary>
			DFCS_SCROLLDOWN = 0x0001,
			/// <summary>
			/// Draw left arrow
			/// </summary>
			DFCS_SCROLLLEFT = 0x0002,
			/// <summary>
			/// Draw right arrow
			/// </summary>
			DFCS_SCROLLRIGHT = 0x0003,
			/// <summary>
			/// Draw combo box arrow
			/// </summary>
			DFCS_SCROLLCOMBOBOX = 0x0005,
			/// <summary>
			/// Draw size grip for the lower right corner
			/// </summary>
			DFCS_SCROLLSIZEGRIP = 0x0008,
			/// <summary>
			/// Draw size grip for the lower left corner
			/// </summary>
			DFCS_SCROLLSIZEGRIPRIGHT = 0x0010,

			/// <summary>
			/// A check box
			/// </summary>
			DFCS_BUTTONCHECK = 0x0000,
			/// <summary>
			/// Image for a radio button
			/// </summary>
			DFCS_BUTTONRADIOIMAGE = 0x0001,
			/// <summary>
			/// Mask for a radio button
			/// </summary>
			DFCS_BUTTONRADIOMASK = 0x0002,
			/// <summary>
			/// A radio button
			/// </summary>
			DFCS_BUTTONRADIO = 0x0004,
			/// <summary>
			/// A Tri-state check box
			/// </summary>
			DFCS_BUTTON3STATE = 0x0008,
			/// <summary>
			/// A standard push button
			/// </summary>
			DFCS_BUTTONPUSH = 0x0010,

			/// <summary>
			/// Button is inactive (grayed)
			/// </summary>
			DFCS_INACTIVE = 0x0100,
			/// <summary>
			/// Button is pushed (boolean)
			/// </summary>
			DFCS_PUSHED = 0x0200,
			/// <summary>
			/// Button is checked (boolean)
			/// </summary>
			DFCS_CHECKED = 0x0400,

			/// <summary>
			/// Button is transparent (3D buttons only)
			/// </summary>
			DFCS_TRANSPARENT = 0x0800,
			/// <summary>
			/// Button is under mouse pointer
			/// </summary>
			DFCS_HOT = 0x1000,

			/// <summary>
			/// Adjust bounding rectangle
			/// </summary>
			DFCS_ADJUSTRECT = 0x2000,
			/// <summary>
			/// Draw flat control
			/// </summary>
			DFCS_FLAT = 0x4000,
			/// <summary>
			/// Draw mono control
			/// </summary>
			DFCS_MONO = 0x8000
		}

		/// <summary>
		/// Draw a control of the appropriate type
		/// </summary>
		/// <param name="graphics">The graphics context</param>
		/// <param name="rc">The enclosing rectangle</param>
		/// <param name="controlType">The type of control to draw</param>
		/// <param name="state">The state to draw it in</param>
		public static void DrawControl(Graphics graphics, Rectangle rc, ControlType controlType, ControlState state)
		{
			// Create a device context and draw to it
			IntPtr hdc = graphics.GetHdc();
			// Win32 RECT uses exclusive right and bottom edges, as Rectangle.Right and Bottom do,
			// so the edges copy straight across. For example, Rectangle(10, 20, 30, 40) becomes
			// left 10, top 20, right 40, bottom 60.
			RECT rect = new RECT();
			rect.left = rc.Left;
			rect.right = rc.Right;
			rect.top = rc.Top;
			rect.bottom = rc.Bottom;
			// The HDC must be released before the Graphics is used again, because GDI+ calls on a
			// Graphics are not allowed while its HDC is held.
			DrawFrameControl(hdc, ref rect, (uint)controlType, (uint)state);
			graphics.ReleaseHdc(hdc);
		}
		#endregion
		#region Draw Text
		// Wrap the GDI text function with one that makes the alignment
		// values for StringFormat more sensible

		/// <summary>
		/// Draw text, where horizontal alignment is a HorizontalAlignment. 
		/// Clipping will take place if the text overflows.
		/// </summary>
		/// <param name="graphics">The graphics context to draw to.</param>
		/// <param name="text">The text to draw</param>
		/// <param name="font">The font to use.</param>
		/// <param name="colour">The colour of the text</param>
		/// <param name="rect">The rectangle to draw the text into</param>
		/// <param name="horizontalAlignment">The horizontal alignment of the text.</param>
		/// <param name="verticalAlignment">The vertical alignment of the text.</param>
		/// <param name="wrap">Do bounded word wrapping</param>
		public static void DrawText(Graphics graphics, string text, Font font, Color colour, Rectangle rect, HorizontalAlignment horizontalAlignment, StringAlignment verticalAlignment, bool wrap)
		{
			// Default to left
			StringAlignment horzFormat = StringAlignment.Near;
			// HorizontalAlignment.Left has no case and keeps the Near default.
			switch (horizontalAlignment)
			{
				case HorizontalAlignment.Center: 
					horzFormat = StringAlignment.Center; 
					break;
				case HorizontalAlignment.Right: 
					horzFormat = StringAlignment.Far; 
					break;
			}
			DrawText(graphics, text, font, colour, rect, horzFormat, verticalAlignment, wrap);
		}

		/// <summary>
		/// Draw text. Clipping will take place if the text overflows.
		/// </summary>
		/// <param name="graphics">The graphics context to draw to.</param>
		/// <param name="text">The text to draw</param>
		/// <param name="font">The font to use.</param>
		/// <param name="colour">The colour of the text</param>
		/// <param name="rect">The rectangle to draw the text into</param>
		/// <param name="horizontalAlignment">The horizontal alignment of the text.</param>
		/// <param name="verticalAlignment">The vertical alignment of the text.</param>
		/// <param name="wrap">Whether to wrap the text on spaces</param>
		static public void DrawText(Graphics graphics, string text, Font font, Color colour, Rectangle rect, StringAlignment horizontalAlignment, StringAlignment verticalAlignment, bool wrap)
		{
			// Only wrapped text that holds a line break goes through GDI+. All other text goes
			// through the native DrawText below. The text must not be null, since IndexOf is
			// called on it.
			if (wrap && text.IndexOf('\n') >= 0)
			{
				using (SolidBrush brush = new SolidBrush(colour))
				{
					using (StringFormat stringFormat = new StringFormat())
					{
						stringFormat.Alignment = horizontalAlignment;
						stringFormat.LineAlignment = verticalAlignment;
						// EllipsisCharacter trims at a character and appends "...".
						stringFormat.Trimming = StringTrimming.EllipsisCharacter;
						// LineLimit draws only the lines that fit completely. FitBlackBox lets
						// glyphs overhang the layout rectangle instead of being cut at its edge.
						stringFormat.FormatFlags |= StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;
					
						graphics.DrawString(text, font, brush, rect, stringFormat);
					}
				}
			}	
			else
			{
				// Workaround a Windows 95/98 limitation: Regions can't be combined
				// across the boundaries of windows, which breaks the clipping
				// behaviour when text is extremely large

				// Transform the rectangle to absolute space (also deals with offset
				// graphics objects)
				Point[] pointRect =
					{
						rect.Location, 
						new Point(rect.Right, rect.Bottom)
					};
				// Only the two corners are converted, and they become the native rectangle below.
				graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.World, pointRect);


				uint stringFormatFlags = GetStringFormatFlags(horizontalAlignment, verticalAlignment, wrap);

				// The clip region is read before GetHdc, because the Graphics cannot be queried
				// while its HDC is held. GetHrgn returns a new handle that this method owns and
				// must delete.
				RECT winRect = new RECT();
				winRect.left = pointRect[0].X;
				winRect.top = pointRect[0].Y;
				winRect.right = pointRect[1].X;
				winRect.bottom = pointRect[1].Y;

				// Get the clipping region
				IntPtr clipRegion = graphics.Clip.GetHrgn(graphics);
				// Get the device context
				IntPtr tempDeviceContext = graphics.GetHdc();
				// Get the font handle
				IntPtr fontHandle = font.ToHfont();
				// Select the font and record the old one
				IntPtr oldFont = SelectObject(tempDeviceContext, fontHandle);
				// Set the colour
				uint oldColour = SetTextColor(tempDeviceContext, ToColorRef(colour));
				// Set to transparent (so we get anti-aliased background)
				SetBkMode(tempDeviceContext, (int)BackgroundMode.TRANSPARENT);
				// Select the clip region
				SelectClipRgn(tempDeviceContext, clipRegion);
				// Draw the text
				DrawText(tempDeviceContext, text, text.Length, ref winRect, stringFormatFlags);
				// Clear the clip region selection
				SelectClipRgn(tempDeviceContext, IntPtr.Zero);
				// Restore the old font
				SelectObject(tempDeviceContext, oldFont);
				// The font handle from ToHfont belongs to this method. It is deleted only after
				// the previous font is selected back, because a GDI object cannot be deleted while
				// it is selected into a DC.
				DeleteObject(fontHandle);
				// Restore the old colour
				SetTextColor(tempDeviceContext, oldColour);
				// Release the device context so it can be used again
				graphics.ReleaseHdc(tempDeviceContext);
				// The clip region was copied into the DC by SelectClipRgn and deselected above, so
				// the handle can be deleted once the DC is released.
				DeleteObject(clipRegion);
			}
		}

		/// <summary>
		/// Get the size of a block of text, in pixels.
		/// </summary>
		/// <param name="graphics">Graphics context</param>
		/// <param name="text">The text to measure</param>
		/// <param name="font">The font to measure with</param>
		/// <returns>The size of the rendered text</returns>
		public static Size GetTextSize(Graphics graphics, string text, Font font)
		{
			// Get the device context
			IntPtr tempDeviceContext = graphics.GetHdc();
			// Get the font handle
			IntPtr fontHandle = font.ToHfont();
			// Select the font and record the old one
			IntPtr oldFont = SelectObject(tempDeviceContext, fontHandle);

			// With DT_CALCRECT, DrawText draws nothing and grows this empty rectangle to fit the
			// text. For example, a result of (0,0,57,13) gives Size(57,13).
			RECT rect = new RECT();
			rect.left = 0;
			rect.right = 0;
			rect.top = 0;
			rect.bottom = 0;
			// Passing wrap as false adds DT_SINGLELINE, so the whole string is measured as one
			// line.
			uint stringFormatFlags = GetStringFormatFlags(StringAlignment.Near, StringAlignment.Near, false) | (uint)DrawTextFormatFlags.DT_CALCRECT;

			// Draw the text
			DrawText(tempDeviceContext, text, text.Length, ref rect, stringFormatFlags);

			// Restore the old font
			SelectObject(tempDeviceContext, oldFont);
			DeleteObject(fontHandle);
			// Release the device context so it can be used again
			graphics.ReleaseHdc(tempDeviceContext);

			// Width and height come from the edge differences, so the result does not depend on
			// where the rectangle started.
			return new Size (rect.right - rect.left, rect.bottom - rect.top);
		}

		/// <summary>
		/// Get the size of a block of text, in pixels.
		/// </summary>
		/// <param name="graphics">Graphics context</param>
		/// <param name="text">The text to measure</param>
		/// <param name="font">The font to measure with</param>
		/// <param name="r">The rectangle to draw the text into</param>
		/// <param name="horizontalAlignment">The horizontal alignment of the text.</param>
		/// <param name="verticalAlignment">The vertical alignment of the text.</param>
		/// <returns>The size of the rendered text</returns>
		public static Size GetTextSize(Graphics graphics, string text, Font font, Rectangle r, HorizontalAlignment horizontalAlignment, StringAlignment verticalAlignment)
		{
			// Default to left
			StringAlignment horzFormat = StringAlignment.Near;
			// This is the same mapping DrawText uses. Left falls through to Near.
			switch (horizontalAlignment)
			{
				case HorizontalAlignment.Center: 
					horzFormat = StringAlignment.Center; 
					break;
				case HorizontalAlignment.Right: 
					horzFormat = StringAlignment.Far; 
					break;
			}
			return GetTextSize(graphics, text, font, r, horzFormat, verticalAlignment);
		}

		/// <summary>
		/// Get the size of a block of text, in pixels.
		/// </summary>
		/// <param name="graphics">Graphics context</param>
		/// <param name="text">The text to measure</param>
		/// <param name="font">The font to measure with</param>
		/// <param name="r">The rectangle to draw the text into</param>
		/// <param name="horizontalAlignment">The horizontal alignment of the text.</param>
		/// <param name="verticalAlignment">The vertical alignment of the text.</param>
		/// <returns>The size of the rendered text</returns>
		public static Size GetTextSize(Graphics graphics, string text, Font font, Rectangle r, StringAlignment horizontalAlignment, StringAlignment verticalAlignment)
		{
			// Multi-line text is measured with GDI+, like the GDI+ path DrawText takes for wrapped
			// multi-line text. Only the width of r is used, and the height is left open.
			if (text.IndexOf('\n') >= 0)
			{
				using (StringFormat stringFormat = new StringFormat())
				{
					stringFormat.Alignment = horizontalAlignment;
					stringFormat.LineAlignment = verticalAlignment;
					stringFormat.Trimming = StringTrimming.EllipsisCharacter;
					stringFormat.FormatFlags |= StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;
			
					SizeF sz = graphics.MeasureString(text, font, r.Width, stringFormat);
					// The cast truncates, so 57.8 by 13.9 becomes 57 by 13.
					return new Size ((int)sz.Width, (int)sz.Height);
				}
			}
			else
			{
				// Single-line text is measured with native DrawText. Select, restore and delete
				// follow the same order as in GetTextSize above.
				IntPtr hdc = graphics.GetHdc();
				IntPtr fnt = font.ToHfont();
				IntPtr hfntPrev = SelectObject(hdc, fnt);

				RECT rect = new RECT();
				rect.left = r.Left;
				rect.right = r.Right;
				rect.top = r.Top;
				rect.bottom = r.Bottom;
				// Passing wrap as true adds DT_WORDBREAK. With DT_CALCRECT, DrawText then keeps
				// the width of r and moves the bottom edge down to bound the last line.
				uint flags = GetStringFormatFlags(horizontalAlignment, verticalAlignment, true) | (uint)DrawTextFormatFlags.DT_CALCRECT;

				DrawText(hdc, text, text.Length, ref rect, flags);

				SelectObject(hdc, hfntPrev);
				DeleteObject(fnt);
				graphics.ReleaseHdc(hdc);

				// The rectangle starts at r, so subtracting the edges removes r's offset.
				return new Size(rect.right - rect.left, rect.bottom - rect.top);
			}
		}

		#endregion
		#region Scroll Window

		/// <summary>
		/// More versatile Scroll Window function
		/// </summary>
		/// <param name="hWnd">The window to scroll</param>
		/// <param name="dx">Horizontal scroll shift</param>
		/// <param name="dy">Vertical scroll shift</param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		static extern int ScrollWindowEx(IntPtr hWnd, int dx, int dy, IntPtr prcScroll, IntPtr prcClip, IntPtr hrgnUpdate, IntPtr prcUpdate, uint flags);
		/// <summary>
		/// This overload scrolls and clips to the given rectangles. The IntPtr overload passes zero
		/// for both, which scrolls the whole client area.
		/// </summary>
		[DllImport("user32.dll")]
		static extern int ScrollWindowEx(IntPtr hWnd, int dx, int dy, ref RECT prcScroll, ref RECT prcClip, IntPtr hrgnUpdate, IntPtr prcUpdate, uint flags);

		/// <summary>
		/// Scrolls the entire contents of a rectangle
		/// </summary>
		/// <param name="c">The control to scroll</param>
		/// <param name="dx">The amount of horizontal scrolling</param>
		/// <param name="dy">The amount of vertical scrolling</param>
		public static void ScrollWindow(Control c, int dx, int dy)
		{
			// Scroll the entire rectangle
			ScrollWindowEx(c.Handle, dx, dy, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, (uint)ScrollWindowFlags.SW_INVALIDATE);
		}

		/// <summary>
		/// Scrolls a rectangular portion of the client area of a window.
		/// </summary>
		/// <param name="c">The control to scroll.</param>
		/// <param name="dx">The amount of horizontal scrolling.</param>
		/// <param name="dy">The amount of vertical scrolling.</param>
		/// <param name="scroll">The rectangular area to scroll</param>
		/// <param name="clip">The clipping rectangle</param>
		public static void ScrollWindow(Control c, int dx, int dy, Rectangle scroll, Rectangle clip)
		{
			// Convert to WIN32 rectangles
			RECT scrollArea = new RECT(scroll);
			// With SW_INVALIDATE, the area uncovered by the scroll is invalidated and repainted
			// through the normal paint path.
			RECT clipArea = new RECT(clip);
			// Scroll the rectangle
			ScrollWindowEx(c.Handle, dx, dy, ref scrollArea, ref clipArea, IntPtr.Zero, IntPtr.Zero, (uint)ScrollWindowFlags.SW_INVALIDATE); 
		}
		#endregion
		#region Clearing a Control

		/// <summary>
		/// Fill a rectangle with the default background colour of a window
		/// </summary>
		/// <param name="c">The window</param>
		/// <param name="r">The rectangle</param>
		public static void ClearRectangle(Control c, Rectangle r)
		{
			const int COLOR_WINDOW = 5;
			RECT winRect = new RECT (r);
			using (Graphics g = Graphics.FromHwnd(c.Handle))
			{
				IntPtr hdc = g.GetHdc();
				FillRect(hdc, ref winRect, new IntPtr (COLOR_WINDOW + 1));
				g.ReleaseHdc(hdc);
			}
		}
		#endregion
		#region Helper Functions
		/// <summary>
		/// Convert a colour to the COLORREF format GDI likes
		/// </summary>
		/// <param name="c">The colour to convert</param>
		/// <returns>The colour in COLORREF format</returns>
		static uint ToColorRef(System.Drawing.Color c)
		{
			// COLORREF is laid out as 0x00BBGGRR and alpha is dropped. For example, R=0x12,
			// G=0x34, B=0x56 becomes 0x00563412.
			return c.R | ((uint)c.G << 8) | ((uint)c.B << 16);
		}
		/// <summary>
		/// 32 bit Rectangle structure
		/// </summary>
		struct RECT
		{
			/// <summary>
			/// The fields stay in Win32 order (left, top, right, bottom), because the struct is
			/// passed by ref to native functions.
			/// </summary>
			public int left;
			public int top;
			public int right;
			public int bottom;

			/// <summary>
			/// Right and Bottom are exclusive in both Rectangle and RECT, so no adjustment is
			/// needed.
			/// </summary>
			public RECT(Rectangle r)
			{
				left = r.Left;
				top = r.Top;
				bottom = r.Bottom;
				right = r.Right;
			}
		}

		/// <summary>
		/// Get drawing flags given text alignment requirements
		/// </summary>
		/// <param name="horizontalAlignment">The horizontal alignment</param>
		/// <param name="verticalAlignment">The vertical alignment</param>
		/// <param name="wrap">Whether to wrap text to fit</param>
		/// <returns>A combination of DrawTextFormatFlags</returns>
		public static uint GetStringFormatFlags(StringAlignment horizontalAlignment, StringAlignment verticalAlignment, bool wrap)
		{
			// Establish flags for the text
			DrawTextFormatFlags stringFormatFlags = DrawTextFormatFlags.DT_EDITCONTROL |
				DrawTextFormatFlags.DT_END_ELLIPSIS | DrawTextFormatFlags.DT_WORD_ELLIPSIS | 
				DrawTextFormatFlags.DT_PREFIXONLY;

			// DT_VCENTER and DT_BOTTOM take effect only with DT_SINGLELINE, so vertical alignment
			// applies only when wrap is false.
			if (!wrap)
			{
				stringFormatFlags |= DrawTextFormatFlags.DT_SINGLELINE;
			}
			else
			{
				stringFormatFlags |= DrawTextFormatFlags.DT_WORDBREAK;
			}

			// Add horizontal alignment
			switch (horizontalAlignment)
			{
				// Near adds nothing, because DT_LEFT and DT_TOP are both zero.
				case StringAlignment.Near:
					break; // do nothing
				case StringAlignment.Far:
					stringFormatFlags |= DrawTextFormatFlags.DT_RIGHT; break;
				case StringAlignment.Center:
					stringFormatFlags |= DrawTextFormatFlags.DT_CENTER; break;
			}
			// Add vertical alignment
			switch (verticalAlignment)
			{
				case StringAlignment.Near:
					break; // do nothing
				case StringAlignment.Far:
					stringFormatFlags |= DrawTextFormatFlags.DT_BOTTOM; break;
				case StringAlignment.Center:
					stringFormatFlags |= DrawTextFormatFlags.DT_VCENTER; break;
			}
			return (uint)stringFormatFlags; 
		}
		#endregion
		#region DrawText flags

		/// <summary>
		/// Draw text flags. Use with DrawText
		/// </summary>
		[Flags()]
		public enum DrawTextFormatFlags:int 
		{
			/// <summary>
			/// Top line alignment
			/// </summary>
			DT_TOP = 0x00000000,
			/// <summary>
			/// Left alignment
			/// </summary>
			DT_LEFT = 0x00000000,
			/// <summary>
			/// Center text horizontally
			/// </summary>
			DT_CENTER = 0x00000001,
			/// <summary>
			/// Right align text
			/// </summary>
			DT_RIGHT = 0x00000002,
			/// <summary>
			/// Centre text vertically
			/// </summary>
			DT_VCENTER = 0x00000004,
			/// <summary>
			/// Bottom line alignment
			/// </summary>
			DT_BOTTOM = 0x00000008,
			/// <summary>
			/// Word wrap within text
			/// </summary>
			DT_WORDBREAK = 0x00000010,
			/// <summary>
			/// Text is on a single line
			/// </summary>
			DT_SINGLELINE = 0x00000020,
			/// <summary>
			/// Expand tab characters (default 8 columns)
			/// </summary>
			DT_EXPANDTABS = 0x00000040,
			/// <summary>
			/// Tab stops are at the value of uTabLength every x logical units
			/// </summary>
			DT_TABSTOP = 0x00000080,
			/// <summary>
			/// Draw without clipping to the rectangle
			/// </summary>
			DT_NOCLIP = 0x00000100,
			/// <summary>
			/// Include the font external leading in line height.  
			/// Normally, external leading is not included in the height of a line of text.
			/// </summary>
			DT_EXTERNALLEADING = 0x00000200,
			/// <summary>
			/// If set, LPRC points to rectangle in which text should be formatted rather than
			/// being drawn.  Return value is the height of text.
			/// </summary>
			DT_CALCRECT = 0x00000400,
			/// <summary>
			/// Turn off processing of prefix characters (ampersand)
			/// </summary>
			DT_NOPREFIX = 0x00000800,
			/// <summary>
			/// Uses the system font to calculate text metrics
			/// </summary>
			DT_INTERNAL = 0x00001000,
			/// <summary>
			/// Format the text like a multiline edit control
			/// </summary>
			DT_EDITCONTROL = 0x00002000,
			/// <summary>
			/// Replace inner part of string with ellipsis (...) if it doesn't fit in rect
			/// </summary>
			DT_PATH_ELLIPSIS = 0x00004000,
			/// <summary>
			/// Replace end of string with ellipsis if it doesn't fit
			/// </summary>
			DT_END_ELLIPSIS = 0x00008000,
			/// <summary>
			/// Modify the string to match the displayed text when ellipses are used
			/// </summary>
			DT_MODIFYSTRING = 0x00010000,
			/// <summary>
			/// This flag allows the correct windows reading order with RTL.
			///  This is useful for Hebrew or Arabic window an RTL extended editor.
			/// </summary>
			DT_RTLREADING = 0x00020000,
			/// <summary>
			/// Truncate any word that doesn't fit in the rectangle and add an
			/// ellipsis (...)
			/// </summary>
			DT_WORD_ELLIPSIS = 0x00040000,
			/// <summary>
			/// Prevent a line break at a double byte character string
			/// </summary>
			DT_NOFULLWIDTHCHARBREAK = 0x00080000,
			/// <summary>
			/// Don't show prefix mark
			/// </summary>
			DT_HIDEPREFIX = 0x00100000,
			/// <summary>
			/// Only show the prefix mark.
			/// </summary>
			DT_PREFIXONLY = 0x00200000
		}
		#endregion

		#region Imports
		/// <summary>
		/// Set the background fill mode of a device context
		/// </summary>
		/// <param name="hdc">The device context</param>
		/// <param name="iBkMode">The mode</param>
		[DllImport("gdi32.dll")]
		static extern int SetBkMode(IntPtr hdc, int iBkMode);

		/// <summary>
		/// Select a GDI object into a device context
		/// </summary>
		/// <param name="hdc">The device context to select into</param>
		/// <param name="hgdiobj">The ojbect</param>
		/// <returns>The handle to the previously selected object</returns>
		[DllImport("gdi32.dll")]
		static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		/// <summary>
		/// DrawText function. Use DrawTextFormatFlags as values for uFormat
		/// </summary>
		/// <param name="hDC">Target device context</param>
		/// <param name="lpString">Text string to draw</param>
		/// <param name="nCount">The length of the string</param>
		/// <param name="lpRect">The bounding rectangle of the text</param>
		/// <param name="uFormat">One or more DrawTextFormatFlags values</param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		static extern int DrawText(IntPtr hDC, string lpString, int nCount, ref RECT lpRect, uint uFormat);

		/// <summary>
		/// Delete a GDI object
		/// </summary>
		/// <param name="hObject">The object to delete</param>
		/// <returns>Success or failure</returns>
		[DllImport("gdi32.dll")]
		static extern bool DeleteObject(IntPtr hObject);
  
		/// <summary>
		/// Selects the color to be used for physical drawing when no pen is stipulated.
		/// </summary>
		/// <param name="hdc">The device context to set.</param>
		/// <param name="crColor">The color to use when drawing. </param>
		/// <returns>The previous physical drawing color or CLR_INVALID if failed. </returns>
		[DllImport("gdi32.dll")]
		static extern uint SetTextColor(IntPtr hdc, uint crColor);
			
		/// <summary>
		/// Select a clip region into a drawing context
		/// </summary>
		/// <param name="hDC">The device context</param>
		/// <param name="hRgn">The region to select</param>
		/// <returns>The result of the operation</returns>
		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		static extern int SelectClipRgn(IntPtr hDC, IntPtr hRgn);

		/// <summary>
		/// Get the current clipping region
		/// </summary>
		/// <param name="hdc">The device context</param>
		/// <param name="hrgn">Preallocated handle to store the rgn</param>
		/// <returns>Error code</returns>
		[DllImport("gdi32.dll")]
		static extern int GetClipRgn(IntPtr hdc, IntPtr hrgn);

		/// <summary>
		/// Create a rectangular region
		/// </summary>
		/// <param name="nLeftRect">Left</param>
		/// <param name="nTopRect">Top</param>
		/// <param name="nRightRect">Right</param>
		/// <param name="nBottomRect">Bottom</param>
		/// <returns>The created region</returns>
		[DllImport("gdi32.dll")]
		static extern IntPtr CreateRectRgn(int nLeftRect,  // x-coord of upper-left corner of rectangle
			int nTopRect,   // y-coord of upper-left corner of rectangle
			int nRightRect, // x-coord of lower-right corner of rectangle
			int nBottomRect // y-coord of lower-right corner of rectangle
			);

		/// <summary>
		/// Fills a rectangle by using the specified brush.
		/// </summary>
		/// <param name="hDC">A handle to the device context. </param>
		/// <param name="lprc">A pointer to a structure that contains the logical coordinates of the rectangle to be filled.</param>
		/// <param name="hbr">A handle to the brush used to fill the rectangle</param>
		/// <returns>If the function succeeds, it returns non-zero.</returns>
		[DllImport("user32.dll")]
		static extern int FillRect(IntPtr hDC, ref RECT lprc, IntPtr hbr);
		#endregion
	}
}
