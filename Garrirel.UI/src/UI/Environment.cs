using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Garrirel.UI
{
	/// <summary>
	/// Contains properties related to windows environment.
	/// </summary>
	public class Environment
	{
		/// <summary>
		/// Returns the highlighted version of the systems highlight color.
		/// </summary>
		public static Color HighlightColor
		{
			get
			{
				float red = SystemColors.Highlight.R;
				float green = SystemColors.Highlight.G;
				float blue = SystemColors.Highlight.B;

				// Moves each channel two thirds of the way to 255, e.g. 51 + 204 / 1.5 = 187. The
				// int cast truncates.
				red += (255f - red) / 1.5f;
				green += (255f - green) / 1.5f;
				blue += (255f - blue) / 1.5f;

				return (Color.FromArgb((int)red, (int)green, (int)blue));
			}
		}

		/// <summary>
		/// Returns a SolidBrush containing the highlight color.
		/// </summary>
		public static SolidBrush HighlightBrush
		{
			// A new brush is made on every read; the caller owns it and must dispose it.
			get { return new SolidBrush(HighlightColor); }
		}

		/// <summary>
		/// The line break of this system.
		/// </summary>
		public static string NewLine
		{
			get { return System.Environment.NewLine; }
		}

		/// <summary>
		/// The operating system this runs on.
		/// </summary>
		public static OperatingSystem OSVersion
		{
			get { return System.Environment.OSVersion; }
		}
	}
}
