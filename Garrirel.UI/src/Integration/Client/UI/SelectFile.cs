using System;
using System.IO;
using System.Windows.Forms;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Asks the user for a file that could not be found.
	/// </summary>
	public class SelectFile
	{
		/// <summary>
		/// Shows an open-file dialog starting at the missing file's folder and name. Returns the
		/// chosen path, or null when the user cancels.
		/// </summary>
		public static string GetFilename(IWin32Window owner, string filename)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.CheckFileExists = true;
				if (!string.IsNullOrEmpty(filename))
				{
					dialog.FileName = Path.GetFileName(filename);
					string folder = Path.GetDirectoryName(filename);
					if (Directory.Exists(folder))
						dialog.InitialDirectory = folder;
				}
				return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.FileName : null;
			}
		}
	}
}
