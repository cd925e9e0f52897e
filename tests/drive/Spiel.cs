using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace drive.Tests
{
    /// <summary>
    /// Runs the built game in a terminal of 125 x 35 (util-linux script gives it one), types into
    /// it as a player would and reads what it writes.
    /// </summary>
    sealed class Spiel : IDisposable
    {
        readonly Process _prozess;
        readonly StringBuilder _bildschirm = new();
        int _gelesen;

        public Spiel()
        {
            var dll = Path.Combine(AppContext.BaseDirectory, "drive.dll");
            var start = new ProcessStartInfo("script") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["TERM"] = "xterm";
            foreach (var arg in new[] { "-qfec", $"stty cols 125 rows 35; exec dotnet '{dll}'", "/dev/null" })
                start.ArgumentList.Add(arg);
            _prozess = Process.Start(start);
            new Thread(() =>
            {
                var puffer = new char[4096];
                int n;
                while ((n = _prozess.StandardOutput.Read(puffer, 0, puffer.Length)) > 0)
                    lock (_bildschirm) _bildschirm.Append(puffer, 0, n);
            }) { IsBackground = true }.Start();
        }

        /// <summary>Waits until the game writes text and returns all it wrote since the last wait.</summary>
        public string Bis(string text)
        {
            var ende = DateTime.UtcNow.AddSeconds(60);
            while (true)
            {
                lock (_bildschirm)
                {
                    var alles = _bildschirm.ToString();
                    int stelle = alles.IndexOf(text, _gelesen, StringComparison.Ordinal);
                    if (stelle >= 0)
                    {
                        var neu = alles.Substring(_gelesen, stelle + text.Length - _gelesen);
                        _gelesen = stelle + text.Length;
                        return neu;
                    }
                    Assert.True(DateTime.UtcNow < ende, $"waited for \"{text}\", the game wrote: {alles.Substring(_gelesen)}");
                }
                Thread.Sleep(50);
            }
        }

        public void Tippe(string tasten)
        {
            _prozess.StandardInput.Write(tasten);
            _prozess.StandardInput.Flush();
        }

        /// <summary>Waits for the prompt, then types the line and Enter.</summary>
        public void Antworte(string prompt, string zeile)
        {
            Bis(prompt);
            Tippe(zeile + "\r");
        }

        /// <summary>Quits from the main menu and returns the game's exit code.</summary>
        public int Beenden()
        {
            Antworte("Ihre Eingabe:", "0");
            Bis("Auf wiedersehen");
            Tippe("x");
            return Ende();
        }

        /// <summary>Waits for the game to end and returns its exit code.</summary>
        public int Ende()
        {
            Assert.True(_prozess.WaitForExit(30000), "the game did not end");
            return _prozess.ExitCode;
        }

        public void Dispose()
        {
            if (!_prozess.HasExited) _prozess.Kill(true);
            _prozess.Dispose();
        }
    }
}
