using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests.Api
{
    /// <summary>
    /// Starts stubs/WebApis (built with the tests) on a free 127.0.0.1 port for the API tests and
    /// points the clients' host settings at it.
    /// </summary>
    public sealed class ApiStandIn : IDisposable
    {
        public readonly string Url;
        readonly Process server;

        public ApiStandIn()
        {
            // Binding to port 0 makes the OS choose a free port. The listener is stopped right
            // away, so the server can bind that port afterwards.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "WebApis", "bin", "Debug", "WebApis.dll")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "stubs", "WebApis", "bin", "Debug", "WebApis.dll") + "\" --urls " + Url
                + " --SmsAccounts sender:s3cret:20,poor:s3cret:1")
            { UseShellExecute = false, RedirectStandardOutput = true };
            server = Process.Start(start);
            // Standard output is redirected, so it must be drained. Otherwise a full pipe could
            // block the server when it writes.
            server.OutputDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            // Polls every 200 ms. Once i reaches 100 (about 20 seconds), the exception filter no
            // longer matches, so the SocketException escapes and the fixture fails.
            for (int i = 0; ; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) when (i < 100) { Thread.Sleep(200); }
            }

            // These variables are set only after the server answers. They apply to the whole test
            // process.
            Environment.SetEnvironmentVariable("DESKTOPLICENSING_HOST", Url + "/licence");
            Environment.SetEnvironmentVariable("DESKTOPLICENSING_DEV_HOST", Url + "/licence");
            Environment.SetEnvironmentVariable("EVTELIN_API_BASE_URL", Url + "/hmrc");
            Environment.SetEnvironmentVariable("DALVOTRO_PRIMARY_GATEWAY", Url + "/sms");
            Environment.SetEnvironmentVariable("DALVOTRO_BACKUP_GATEWAY", Url + "/sms");
        }

        public void Dispose()
        {
            if (!server.HasExited) server.Kill();
            server.Dispose();
        }
    }

    /// <summary>
    /// Every class marked [Collection("Api")] receives this one ApiStandIn. xUnit runs the tests of
    /// one collection one at a time, never in parallel.
    /// </summary>
    [CollectionDefinition("Api")]
    public class ApiCollection : ICollectionFixture<ApiStandIn> { }
}
