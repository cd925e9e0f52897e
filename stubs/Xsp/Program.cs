// Stand-in for Mono's xsp4: `Xsp.exe --address A --port N --root DIR [--nonstop]` serves the ASP.NET
// site in DIR (its web.config, pages and bin/) on http://A:N/ until it is stopped. The site's bin/
// holds this assembly, as ASP.NET loads the host class from there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Xsp
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string address = "0.0.0.0", root = Directory.GetCurrentDirectory();
			int port = 8080;
			// Options are read in pairs, so --nonstop, or any flag without a value, is skipped.
			// This stub never waits for Return and runs until its process is killed, unlike xsp4,
			// which without --nonstop stops when Return is pressed.
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--address") address = args[++i];
				else if (args[i] == "--port") port = int.Parse(args[++i]);
				else if (args[i] == "--root") root = Path.GetFullPath(args[++i]);
			}
			SiteHost site = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", root);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://" + address + ":" + port + "/");
			listener.Start();
			Console.WriteLine("Listening on address: " + address + " port: " + port + " root: " + root);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(delegate { Serve(site, context); });
			}
		}

		private static void Serve(SiteHost site, HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			MemoryStream body = new MemoryStream();
			request.InputStream.CopyTo(body);
			List<string> headers = new List<string>();
			foreach (string name in request.Headers.AllKeys)
			{
				headers.Add(name);
				headers.Add(request.Headers[name]);
			}
			string[] answer;
			byte[] content = site.Process(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query.TrimStart('?'), headers.ToArray(), body.ToArray(), out answer);
			HttpListenerResponse response = context.Response;
			response.StatusCode = int.Parse(answer[0]);
			for (int i = 1; i + 1 < answer.Length; i += 2)
			{
				if (string.Equals(answer[i], "Content-Type", StringComparison.OrdinalIgnoreCase)) response.ContentType = answer[i + 1];
				else if (!string.Equals(answer[i], "Content-Length", StringComparison.OrdinalIgnoreCase)) response.Headers[answer[i]] = answer[i + 1];
			}
			response.ContentLength64 = content.Length;
			response.OutputStream.Write(content, 0, content.Length);
			response.Close();
		}
	}

	/// <summary>The site's side, in its own application domain: runs one request through ASP.NET.</summary>
	public class SiteHost : MarshalByRefObject
	{
		public override object InitializeLifetimeService() { return null; }

		public byte[] Process(string verb, string path, string query, string[] headers, byte[] body, out string[] answer)
		{
			Request request = new Request(verb, path, query, headers, body);
			HttpRuntime.ProcessRequest(request);
			request.Done.WaitOne();
			request.Answer.Insert(0, request.Status.ToString());
			answer = request.Answer.ToArray();
			return request.Output.ToArray();
		}

		private class Request : SimpleWorkerRequest
		{
			private readonly string _verb, _path;
			private readonly string[] _headers;
			private readonly byte[] _body;
			internal readonly MemoryStream Output = new MemoryStream();
			internal readonly List<string> Answer = new List<string>();
			internal readonly ManualResetEvent Done = new ManualResetEvent(false);
			internal int Status = 200;

			internal Request(string verb, string path, string query, string[] headers, byte[] body) : base(path.TrimStart('/'), query, TextWriter.Null)
			{
				_verb = verb;
				_path = path;
				_headers = headers;
				_body = body;
			}

			public override string GetHttpVerbName() { return _verb; }
			public override string GetUriPath() { return _path; }
			public override string GetRemoteAddress() { return "127.0.0.1"; }
			public override byte[] GetPreloadedEntityBody() { return _body; }
			public override bool IsEntireEntityBodyIsPreloaded() { return true; }

			public override string GetKnownRequestHeader(int index) { return GetUnknownRequestHeader(GetKnownRequestHeaderName(index)); }

			public override string GetUnknownRequestHeader(string name)
			{
				for (int i = 0; i + 1 < _headers.Length; i += 2)
					if (string.Equals(_headers[i], name, StringComparison.OrdinalIgnoreCase)) return _headers[i + 1];
				return null;
			}

			public override string[][] GetUnknownRequestHeaders()
			{
				List<string[]> unknown = new List<string[]>();
				for (int i = 0; i + 1 < _headers.Length; i += 2)
					if (GetKnownRequestHeaderIndex(_headers[i]) < 0) unknown.Add(new string[] { _headers[i], _headers[i + 1] });
				return unknown.ToArray();
			}

			public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
			public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
			public override void SendUnknownResponseHeader(string name, string value) { Answer.Add(name); Answer.Add(value); }
			public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
			public override void EndOfRequest() { Done.Set(); }
		}
	}
}
