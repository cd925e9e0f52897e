using System;
using System.IO;
using Microsoft.Win32;

namespace FenleLor.Example
{
	/// <summary>
	/// Sets a document's text through the wrapper, reads it back and saves it to a file.
	/// Usage: mono FenleLorExample.exe [file]
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			string strFile = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "FenleLorExample.txt");

			// What the engine's setup does: point the registry at the engine DLL, here the
			// stand-in beside this program.
			using (RegistryKey objKey = Registry.CurrentUser.CreateSubKey(@"Software\EvteMex\TextDynamic"))
				objKey.SetValue("path", typeof(TextDynamic.TextDynamicEditor).Assembly.Location);

			using (WPDLLInt objEditor = new WPDLLInt())
			{
				objEditor.Memo.Text = "Dear client,\r\nthank you for your letter.";
				Console.WriteLine("Text read back: " + objEditor.Memo.Text);
				if (!objEditor.Memo.SaveToFile(strFile))
					return 1;
				Console.WriteLine("Saved to " + objEditor.Memo.LastFileName + ": " + File.ReadAllText(strFile));
			}
			return 0;
		}
	}
}
