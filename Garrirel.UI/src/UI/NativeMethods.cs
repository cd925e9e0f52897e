/*
 * Wraps Win32 window, GDI, visual style and common control calls in static methods that check the
 * platform before calling. Each wrapper calls the matching extern in the private nested Native
 * class only when the process runs on the NT platform. For calls that take a theme handle or
 * device context, it also requires that handle to be non-zero; otherwise it returns a fixed
 * fallback. Because Native is reached only through these guards, its libraries are never bound
 * where the checks fail. The structures use sequential layout to match their Win32 counterparts.
 */
using System;
using System.Runtime.InteropServices;

namespace Garrirel.UI
{
	/// <summary>
	/// The user32, gdi32, uxtheme and comctl32 calls the panels and the resolution list draw with.
	/// Off Windows (Mono) there is no theme library: the calls answer as a system without themes
	/// does (no theme handle, E_FAIL, not themed), so the callers keep their plain drawing.
	/// </summary>
	internal static class NativeMethods
	{
		#region Constants
		/// <summary>
		/// Message, return and style values under their Win32 header names, for callers handling
		/// non-client painting and theme changes.
		/// </summary>
		public const int WM_NCPAINT = 0x0085;
		public const int WM_NCCALCSIZE = 0x0083;
		public const int WM_THEMECHANGED = 0x031A;
		public const int WVR_REDRAW = 0x0300;
		public const int EPSH_NORMAL = 1;
		public const int EPSH_DISABLED = 4;
		public const int S_OK = 0;
		public const int NOERROR = 0;
		/// <summary>
		/// The HRESULT the wrappers return when they skip the native call; unchecked lets the
		/// 0x80004005 bit pattern fit a signed int.
		/// </summary>
		public const int E_FAIL = unchecked((int)0x80004005);
		public const int WS_CLIENTEDGE = 0x00000200;
		#endregion

		#region Structures
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public RECT(int left, int top, int right, int bottom)
			{
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			/// <summary>
			/// Grows every side outward by the given amounts: (10,10,20,20) inflated by (2,3)
			/// becomes (8,7,22,23), and negative amounts shrink the rectangle.
			/// </summary>
			public void Inflate(int width, int height)
			{
				Left -= width;
				Top -= height;
				Right += width;
				Bottom += height;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NCCALCSIZE_PARAMS
		{
			public RECT rgrc0;
			public RECT rgrc1;
			public RECT rgrc2;
			public IntPtr lppos;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct DLLVersionInfo
		{
			public int cbSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformID;
		}
		#endregion

		/// <summary>
		/// True where the Windows libraries are there to call.
		/// </summary>
		private static readonly bool _IsWindows = System.Environment.OSVersion.Platform == PlatformID.Win32NT;

		#region Theme
		public static IntPtr OpenThemeData(IntPtr hWnd, string classList)
		{
			return _IsWindows ? Native.OpenThemeData(hWnd, classList) : IntPtr.Zero;
		}

		public static int CloseThemeData(IntPtr hTheme)
		{
			// A zero handle, as OpenThemeData's fallback returns, is never passed on, so callers
			// may close whatever handle they got without checking it first.
			return _IsWindows && hTheme != IntPtr.Zero ? Native.CloseThemeData(hTheme) : E_FAIL;
		}

		public static int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, IntPtr pClipRect)
		{
			return _IsWindows && hTheme != IntPtr.Zero ? Native.DrawThemeBackground(hTheme, hdc, iPartId, iStateId, ref pRect, pClipRect) : E_FAIL;
		}

		public static int DrawThemeParentBackground(IntPtr hWnd, IntPtr hdc, ref RECT prc)
		{
			return _IsWindows ? Native.DrawThemeParentBackground(hWnd, hdc, ref prc) : E_FAIL;
		}

		public static int GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pBoundingRect, out RECT pContentRect)
		{
			if (_IsWindows && hTheme != IntPtr.Zero)
				return Native.GetThemeBackgroundContentRect(hTheme, hdc, iPartId, iStateId, ref pBoundingRect, out pContentRect);
			// The content area falls back to the whole bounding rectangle, so callers that inset
			// by the returned rectangle end up with no inset.
			pContentRect = pBoundingRect;
			return E_FAIL;
		}

		public static int IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int iPartId, int iStateId)
		{
			// Returns 0, read as false, when there is no theme handle.
			return _IsWindows && hTheme != IntPtr.Zero ? Native.IsThemeBackgroundPartiallyTransparent(hTheme, iPartId, iStateId) : 0;
		}

		public static bool IsThemeActive()
		{
			// The && short-circuits, so the native call is made only on Windows; IsAppThemed works
			// the same way.
			return _IsWindows && Native.IsThemeActive();
		}

		public static bool IsAppThemed()
		{
			return _IsWindows && Native.IsAppThemed();
		}

		public static int DllGetVersion(ref DLLVersionInfo version)
		{
			return _IsWindows ? Native.DllGetVersion(ref version) : E_FAIL;
		}
		#endregion

		#region Window and GDI
		public static IntPtr GetWindowDC(IntPtr hWnd)
		{
			// Returns zero off Windows, and ReleaseDC and ExcludeClipRect then treat that handle
			// as nothing to do.
			return _IsWindows ? Native.GetWindowDC(hWnd) : IntPtr.Zero;
		}

		public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
		{
			return _IsWindows && hDC != IntPtr.Zero ? Native.ReleaseDC(hWnd, hDC) : 0;
		}

		public static bool GetWindowRect(IntPtr hWnd, out RECT lpRect)
		{
			if (_IsWindows)
				return Native.GetWindowRect(hWnd, out lpRect);
			// A zeroed rectangle together with false lets callers tell that no bounds were read.
			lpRect = new RECT();
			return false;
		}

		public static int ExcludeClipRect(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect)
		{
			return _IsWindows && hdc != IntPtr.Zero ? Native.ExcludeClipRect(hdc, nLeftRect, nTopRect, nRightRect, nBottomRect) : 0;
		}
		#endregion

		private static class Native
		{
			/// <summary>
			/// Unicode marshalling sends classList as a wide string, the form OpenThemeData takes;
			/// the other imports pass no strings.
			/// </summary>
			[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
			public static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);
			[DllImport("uxtheme.dll")]
			public static extern int CloseThemeData(IntPtr hTheme);
			[DllImport("uxtheme.dll")]
			public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, IntPtr pClipRect);
			[DllImport("uxtheme.dll")]
			public static extern int DrawThemeParentBackground(IntPtr hWnd, IntPtr hdc, ref RECT prc);
			[DllImport("uxtheme.dll")]
			public static extern int GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pBoundingRect, out RECT pContentRect);
			[DllImport("uxtheme.dll")]
			public static extern int IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int iPartId, int iStateId);
			[DllImport("uxtheme.dll")]
			public static extern bool IsThemeActive();
			[DllImport("uxtheme.dll")]
			public static extern bool IsAppThemed();
			[DllImport("comctl32.dll")]
			public static extern int DllGetVersion(ref DLLVersionInfo version);
			[DllImport("user32.dll")]
			public static extern IntPtr GetWindowDC(IntPtr hWnd);
			[DllImport("user32.dll")]
			public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
			[DllImport("user32.dll")]
			public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);
			[DllImport("gdi32.dll")]
			public static extern int ExcludeClipRect(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);
		}
	}
}
