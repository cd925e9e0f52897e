/*
 * RichTextBox that can print or measure its contents through the Win32 EM_FORMATRANGE and
 * EM_SETTARGETDEVICE messages. FormatRange takes a PrintPageEventArgs, converts its page and
 * margin bounds from hundredths of an inch to twips, marshals a FORMATRANGE to unmanaged memory
 * and returns what the message returns. FormatRangeDone sends the same message with a null
 * structure, which frees the control's cached formatting, so it belongs after the last page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Printing;

namespace Relate.Controls
{
	public class RelateRichTextBox :System.Windows.Forms.RichTextBox
	{
		/// <summary>
		/// These structs mirror the Win32 layouts field for field; sequential layout keeps the
		/// marshalled order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct CHARRANGE
		{
			public Int32 cpMin;         
			public Int32 cpMax;       
		};

		[StructLayout(LayoutKind.Sequential)]
		private struct FORMATRANGE
		{
			public IntPtr hdc;
			public IntPtr hdcTarget;
			public RECT rc;
			public RECT rcPage;
			public CHARRANGE chrg;
		};
		
		[StructLayout(LayoutKind.Sequential)]
		private struct RECT
		{
			public Int32 left;
			public Int32 top;
			public Int32 right;
			public Int32 bottom;
		}

		const Int32 WM_USER                  = 0x0400;
		const Int32 EM_FORMATRANGE           = (WM_USER + 57);
		const Int32 EM_SETTARGETDEVICE = WM_USER + 72;
		
		[System.Runtime.InteropServices.DllImportAttribute("user32.dll", CharSet=CharSet.Auto)]
		private static extern IntPtr SendMessage(
			IntPtr hWnd,        // handle to destination window
			Int32 msg,          // message
			IntPtr wParam,      // first message parameter
			IntPtr lParam       // second message parameter
			);
		
		public RelateRichTextBox()
		{

		}

		private int HundredthInchToTwips(int n) 
		{
			// One inch is 1440 twips, so a hundredth is 14.4; the cast truncates, so 100 gives
			// 1440 and 1 gives 14.
			return (int )((n) * 14.4);
		}

		public bool SetTargetDevice(System.Drawing.Graphics g, Int32 lineLen)
		{
			IntPtr hdcTarget;
			IntPtr hdcLineLen; 
			bool ret;
			hdcTarget = g.GetHdc();
			// lParam carries the line width, converted to twips.
			hdcLineLen = (IntPtr)HundredthInchToTwips(lineLen);
			// A non-zero result means success; the HDC is released straight after, since the
			// Graphics cannot be drawn on while it is held.
			ret = (SendMessage(this.Handle, EM_SETTARGETDEVICE, hdcTarget, hdcLineLen) != (IntPtr)0);
			g.ReleaseHdc(hdcTarget);
			return ret;
		}


		public Int32 FormatRange(bool measureOnly,
			PrintPageEventArgs e, Int32 charFrom, Int32 charTo)
		{
			CHARRANGE StringRange;
			StringRange.cpMin = charFrom;
			StringRange.cpMax = charTo;
			
			RECT layoutRectangle;
			layoutRectangle.top = HundredthInchToTwips(e.MarginBounds.Top);
			layoutRectangle.bottom = HundredthInchToTwips(e.MarginBounds.Bottom);
			layoutRectangle.left = HundredthInchToTwips(e.MarginBounds.Left);
			layoutRectangle.right = HundredthInchToTwips(e.MarginBounds.Right);
          
			RECT pageRectangle;
			pageRectangle.top = HundredthInchToTwips(e.PageBounds.Top);
			pageRectangle.bottom = HundredthInchToTwips(e.PageBounds.Bottom);
			pageRectangle.left = HundredthInchToTwips(e.PageBounds.Left);
			pageRectangle.right = HundredthInchToTwips(e.PageBounds.Right);

			IntPtr hdc = e.Graphics.GetHdc();
			
			FORMATRANGE Fmt;
			Fmt.chrg = StringRange;
			Fmt.hdc = hdc;
			Fmt.hdcTarget = hdc;
			Fmt.rc = layoutRectangle;
			Fmt.rcPage = pageRectangle;
          
			IntPtr lres;
			// wParam 0 only measures the range; 1 also renders it to the page DC.
			IntPtr wpar = (IntPtr) (measureOnly ? 0 : 1);
			IntPtr lpar = Marshal.AllocCoTaskMem(Marshal.SizeOf(Fmt));
			Marshal.StructureToPtr(Fmt, lpar, false);
			// The result is the index of the first character that did not fit, which serves as
			// charFrom for the next page.
			lres = SendMessage(this.Handle, EM_FORMATRANGE, wpar, lpar);
			// The unmanaged copy and the HDC are given back as soon as the message returns.
			Marshal.FreeCoTaskMem(lpar);
			e.Graphics.ReleaseHdc(hdc);
			return(Int32) lres;
		}
		
		public void FormatRangeDone()
		{
			IntPtr wpar = (IntPtr)0;
			IntPtr lpar = (IntPtr)0;
			SendMessage(this.Handle, EM_FORMATRANGE, wpar, lpar); 
		}
	}
}
