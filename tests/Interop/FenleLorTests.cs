/*
 * Tests the WPDLLInt wrapper, which finds its text engine through a path value under a
 * current-user registry key. Each test instance points that value at the engine assembly before it
 * runs and again when disposed.
 */
using System;
using System.IO;
using FenleLor;
using Microsoft.Win32;
using Xunit;

namespace Tests.Interop
{
	/// <summary>
	/// 040 FenleLor: the WPDLLInt wrapper over the engine stand-in that the registry points at.
	/// </summary>
	public class FenleLorTests : IDisposable
	{
		private const string EngineKey = @"Software\EvteMex\TextDynamic";

		public FenleLorTests()
		{
			SetEnginePath(typeof(TextDynamic.TextDynamicEditor).Assembly.Location);
		}

		public void Dispose()
		{
			// Resets the path so the missing-engine test cannot leave a bad path behind for later
			// tests.
			SetEnginePath(typeof(TextDynamic.TextDynamicEditor).Assembly.Location);
		}

		private static void SetEnginePath(string Path)
		{
			using (RegistryKey objKey = Registry.CurrentUser.CreateSubKey(EngineKey))
				objKey.SetValue("path", Path);
		}

		[Fact]
		public void TextSetThroughTheWrapperIsReadBackAndSaved()
		{
			string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
			try
			{
				using (WPDLLInt objEditor = new WPDLLInt())
				{
					objEditor.Memo.Text = "First line\r\nSecond line";
					Assert.Equal("First line\r\nSecond line", objEditor.Memo.Text);
					Assert.True(objEditor.Memo.SaveToFile(strFile));
					Assert.Equal("First line\r\nSecond line", File.ReadAllText(strFile));
					Assert.Equal(strFile, objEditor.Memo.LastFileName);
					Assert.False(objEditor.Memo.Modified);
				}
			}
			finally
			{
				File.Delete(strFile);
			}
		}

		[Fact]
		public void MissingEngineIsReportedAsNoInterface()
		{
			SetEnginePath(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dll"));
			// Construction succeeds against a missing file; the failure comes only when Memo is
			// first used.
			using (WPDLLInt objEditor = new WPDLLInt())
				Assert.Throws<EWPCanntoGetInterface>(() => objEditor.Memo.Text = "x");
		}
	}
}
