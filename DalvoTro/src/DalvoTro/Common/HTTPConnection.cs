/*
 * Sends HTTP GET, URL-encoded POST and multipart/form-data POST requests, each through a new
 * HttpWebRequest, and returns the whole response body as a string. Open stores the proxy settings,
 * and the public Timeout and UserAgent fields are read on every request, so they must be set
 * before the call they should affect. Simple requests go through HTTPRequest. Multipart requests
 * first build the complete body in a MemoryStream via
 * BuildPostDataForMultipartFormDataHTTPRequest, whose helpers write one boundary-delimited part
 * per form field and per MIME part. The body is then sent with a fixed Content-Length.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Threading;
using System.Net;
using System.Text;

namespace DalvoTro.Common
{

	/// <summary>
	/// HTTP Connection interface which implements a persistent HTTP connection
	/// </summary>
	internal class HTTPConnection
	{
		/// <summary>
		/// CRLF line ending used for every multipart header and delimiter line, as the MIME
		/// multipart format requires.
		/// </summary>
		private const string newLine = "\r\n";
        
        /// <summary>
        /// Proxy settings copied in by Open and read by both request methods each time a request is
        /// built.
        /// </summary>
        bool m_bUseProxy;
        string m_sProxyAddress;
        string m_sProxyUsername;
        string m_sProxyPassword;

        /// <summary>
        /// Constructor
        /// </summary>
		public HTTPConnection()
		{
		}

		/// <summary>
		/// Only records the proxy settings; no network activity happens until a request method is
		/// called.
		/// </summary>
		public void Open(
            bool bUseIESettings,
            bool bUseProxy,
            string sProxyAddress,
            string sProxyUsername,
            string sProxyPassword)
		{
            m_bUseProxy = bUseProxy;
            m_sProxyAddress = sProxyAddress;
            m_sProxyUsername = sProxyUsername;
            m_sProxyPassword = sProxyPassword;
		}

		public void Close()
		{
		}

		public bool IsConnected
		{
            get { return false; }
		}

        /// <summary>
        /// Milliseconds applied to HttpWebRequest.Timeout; -1 skips the assignment and leaves the
        /// request's own default in place.
        /// </summary>
        public int Timeout = 60000; //msecs

        //-----------------------------------------------------------------------------
        public string UserAgent = "DalvoTro";
        public string HTTPGet(string sURL)
        {
            // A null content type leaves the header unset, and the empty body means nothing is
            // written to the request stream.
            return HTTPRequest("GET", sURL, null, "");
        }

        //-----------------------------------------------------------------------------
        public string HTTPPost(string sURL, string sPostData)
        {
            // Default content type for URL-encoded name=value form bodies.
            return HTTPPost(sURL, sPostData, "application/x-www-form-urlencoded");
        }

        //-----------------------------------------------------------------------------
        public string HTTPPost(string sURL, string sPostData, string ContentType)
        {
             return HTTPRequest("POST", sURL, ContentType, sPostData);
        }

        //-----------------------------------------------------------------------------
        private string HTTPRequest(string sMethod, string sUrl, string sContentType, string sFormData)
        {
            System.Net.HttpWebRequest Request =
                (System.Net.HttpWebRequest)System.Net.WebRequest.Create(sUrl);
            // A proxy is set only when enabled, and credentials are added only for a non-empty
            // username; otherwise the request keeps its default proxy.
            if (m_bUseProxy)
            {
                System.Net.WebProxy Proxy = new System.Net.WebProxy(m_sProxyAddress);
                if (m_sProxyUsername != null && m_sProxyUsername.Length > 0)
                {
                    Proxy.Credentials =
                        new System.Net.NetworkCredential(m_sProxyUsername, m_sProxyPassword);
                }
                Request.Proxy = Proxy;
            }
            if (Timeout != -1)
            {
                Request.Timeout = Timeout;
            }
            Request.Method = sMethod;
            if (sContentType != null)
            {
                Request.ContentType = sContentType;
            }
			// The user agent is set before the body is written.
			Request.UserAgent = UserAgent;
			// A body is sent only for non-null, non-empty data. ASCII encoding gives one byte per
			// char, with non-ASCII chars becoming '?', so the char count equals the byte count
			// used as ContentLength.
			if (sFormData != null && sFormData != "")
			{
				byte[] Buffer = System.Text.Encoding.ASCII.GetBytes(sFormData);
				Request.ContentLength = sFormData.Length;
				Request.GetRequestStream().Write(Buffer, 0, Buffer.Length);
			}
            // GetResponse sends the request and throws a WebException on protocol errors such as
            // 404, so those never come back as a string.
            System.Net.HttpWebResponse Response =
                (System.Net.HttpWebResponse)Request.GetResponse();
            System.IO.Stream ResponseStream = Response.GetResponseStream();
            // StreamReader detects the encoding from a byte order mark and otherwise reads UTF-8.
            System.IO.StreamReader Reader = new System.IO.StreamReader(ResponseStream);
            string sResponse = Reader.ReadToEnd();
            Reader.Close();
            ResponseStream.Close();
            Response.Close();
            return sResponse;
        }

        public string MultipartFormDataHTTPRequest(
            string sUrl,
            NameValueCollection PostFields,
            MIMEPartCollection MIMEParts)
        {
            string sMethod = "POST";
            string sContentType = null;
            MemoryStream TxDataStream = null;
            try
            {
				// Any failure while building the body, such as a missing file, is rethrown as an
				// HTTPConnectionException with the AquiringMIMESourceData cause, before any
				// request is created.
				TxDataStream = BuildPostDataForMultipartFormDataHTTPRequest(
					PostFields, MIMEParts, out sContentType);
			}
			catch(Exception e)
			{
				throw new HTTPConnectionException(
					"Error occured generating POST data", e, HTTPConnectionException.Causes.AquiringMIMESourceData);
			}

            System.Net.HttpWebRequest Request =
                (System.Net.HttpWebRequest)System.Net.WebRequest.Create(sUrl);
            // Content-Length must equal the full buffered body, because WriteTo below copies the
            // whole MemoryStream regardless of its position.
            Request.ContentLength = TxDataStream.Length;
            if (m_bUseProxy)
            {
                System.Net.WebProxy Proxy = new System.Net.WebProxy(m_sProxyAddress);
                if (m_sProxyUsername != null && m_sProxyUsername.Length > 0)
                {
                    Proxy.Credentials =
                        new System.Net.NetworkCredential(m_sProxyUsername, m_sProxyPassword);
                }
                Request.Proxy = Proxy;
            }
            if (Timeout != -1)
            {
                Request.Timeout = Timeout;
            }
            Request.Method = sMethod;
            if (sContentType != null)
            {
                Request.ContentType = sContentType;
            }
            Request.UserAgent = UserAgent;
            // Disposing the request stream finishes the upload before GetResponse waits for the
            // reply.
            using (System.IO.Stream StreamOut = Request.GetRequestStream())
            {
                TxDataStream.WriteTo(StreamOut);
            }
            System.Net.HttpWebResponse Response =
                (System.Net.HttpWebResponse)Request.GetResponse();
            System.IO.Stream ResponseStream = Response.GetResponseStream();
            System.IO.StreamReader Reader = new System.IO.StreamReader(ResponseStream);
            string sResponse = Reader.ReadToEnd();
            Reader.Close();
            ResponseStream.Close();
            Response.Close();
			TxDataStream.Close();

            return sResponse;
        }

		protected MemoryStream BuildPostDataForMultipartFormDataHTTPRequest(
			NameValueCollection PostFields,
			MIMEPartCollection MIMEParts,
			out string sContentType)
		{
			MemoryStream TxDataStream = new MemoryStream();

			// A GUID without dashes gives a 32-hex-digit boundary that is very unlikely to occur
			// inside the part data.
			string boundary = System.Guid.NewGuid().ToString().Replace("-", "");
			sContentType = "multipart/form-data; boundary=" + boundary;

			try
			{
#region Foreach PostField add MimePart for it
				// Fields come first, then MIME parts. A field is marked last only when there are
				// no MIME parts and it is the final field, so the closing delimiter is written
				// once, after the final part. With no fields and no parts, the body stays empty.
				for (int n = 0, nCount = PostFields.Count; n < nCount; n++)
				{
					string fieldName  = PostFields.Keys[n];
					string fieldValue = PostFields[fieldName];
					bool   bLastField = (MIMEParts.Count == 0) && (n == nCount-1);

					AddFormField(TxDataStream, boundary, 
						fieldName, fieldValue, bLastField);
				}
#endregion Foreach PostField add MimePart for it

#region Foreach file add MimePart for it
				for (int i = 0, MIMEPartsCount = MIMEParts.Count; i < MIMEPartsCount; i++)
				{
					MIMEPart oMIMEPart = (MIMEPart)MIMEParts[i];
					bool bLastField = (i == (MIMEPartsCount - 1));

					// The content source is picked in the order stream, byte array, file path; the
					// first non-null one is used, and a part with none throws.
					if (oMIMEPart.Content_Stream != null)
					{
						AddFileFromStream(TxDataStream, boundary,
							null, oMIMEPart.Filename, 
							oMIMEPart.ContentType, oMIMEPart.Content_Stream,
							bLastField);
					}
					else if (oMIMEPart.Content_ByteArray != null)
					{
						AddFileFromByteArray(TxDataStream, boundary,
						   null, oMIMEPart.Filename, 
						   oMIMEPart.ContentType, oMIMEPart.Content_ByteArray,
						   bLastField);
					}
					else if (oMIMEPart.Content_FilePath != null)
					{
						AddFileFromFile(TxDataStream, boundary,
						   null, oMIMEPart.Filename, 
						   oMIMEPart.ContentType, oMIMEPart.Content_FilePath, 
						   bLastField);
					}
					else
					{
						throw new Exception("HTTPConnection.MultipartFormDataHTTPRequest - Content not provided");
					}
				}
#endregion Foreach file add MimePart for it

			}
			catch
			{
				// On failure the partly built stream is closed before rethrowing, because the
				// caller never receives it.
				TxDataStream.Close();
				throw;
			}

			return TxDataStream;
		}

		/// <summary>
		/// Writes one text part. No separator is needed between parts, because the next part's
		/// AddMimePartStart supplies the delimiter and only the last part adds the closing one.
		/// </summary>
		protected void AddFormField(Stream postData, string boundary,  string FieldName, string FieldValue, bool bLastField)
		{
			// The writer is flushed but never disposed, because disposing a StreamWriter also
			// closes postData, which later parts still write to. Its default encoding is UTF-8
			// without a byte order mark, which matches the charset header.
			StreamWriter pw = new StreamWriter(postData);

			AddMimePartStart(pw, boundary);
			pw.Write("Content-Disposition: form-data; name=\"" + FieldName + "\"" + newLine );
			pw.Write("Content-Type: text/plain; charset=utf-8" + newLine);
			pw.Write("Content-Transfer-Encoding: binary" + newLine + newLine );

			pw.Flush();

			pw.Write(FieldValue);
			pw.Write(newLine);

			if (bLastField)
				AddMimePartEnd(pw, boundary, bLastField);
			pw.Flush();
		}

		protected void AddFileFromFile(Stream postData, string boundary,
			string FieldName, string Filename,
			string ContentType,
			string sSourceFilename, 
			bool bLastField)
		{
			// Create an input stream for the file.
			Stream sourceStream
				= new FileStream(sSourceFilename, FileMode.Open, FileAccess.Read);
			// The file is closed in finally even when copying fails.
			try
			{
				AddFileFromStream(postData, boundary, 
					FieldName, Filename,
					ContentType, sourceStream,
					bLastField);
			}
			finally
			{
				sourceStream.Close();
			}
		}

		protected void AddFileFromByteArray(Stream postData, string boundary,
			string FieldName, string Filename,
			string ContentType,
			byte[] SourceData, 
			bool bLastField)
		{
			AddMimePartContent(	postData, boundary, 
				FieldName, Filename,
				ContentType, 
				null, SourceData,
				bLastField);
		}


		protected void AddFileFromStream(Stream postData, string boundary,  
			string FieldName, string Filename,
			string ContentType,
			Stream SourceStream, 
			bool bLastField)
		{
			AddMimePartContent(postData, boundary, 
				FieldName, Filename,
				ContentType, 
				SourceStream, null,
				bLastField);
		}

		/// <summary>
		/// Shared writer for file parts: headers, then the raw bytes, then a CRLF that ends the
		/// part.
		/// </summary>
		private void AddMimePartContent(Stream postData, string boundary,
			string FieldName, string Filename,
			string ContentType,
			Stream SourceStream, byte[] SourceData, 
			bool bLastField)
		{
			StreamWriter pw = new StreamWriter(postData);

			AddMimePartStart(pw, boundary);
			pw.Write("Content-Disposition: form-data; filename=\"{0}\"{1}", Filename, newLine);
			pw.Write("Content-Type: " + ContentType + newLine);
			pw.Write("Content-Transfer-Encoding: binary" + newLine + newLine);
			// Headers must be flushed before raw content goes straight to postData, or the
			// buffered header text would land after the content.
			pw.Flush();

			if (SourceStream != null)
			{
				// Copies from the source stream's current position to its end.
				Lanlero.Common.IO.StreamCopier copier = new Lanlero.Common.IO.StreamCopier();
				copier.CopyStreamData(SourceStream, postData);
			}
			else if (SourceData != null)
			{
				postData.Write(SourceData, 0, SourceData.Length);
			}
			else
			{
				throw new Exception("HTTPConnection.AddMimePartContent - Content not provided");
			}

			pw.Write(newLine);
			if (bLastField)
				AddMimePartEnd(pw, boundary, bLastField);
			pw.Flush();
		}

		/// <summary>
		/// Every part starts with --boundary on its own line.
		/// </summary>
		protected void AddMimePartStart(StreamWriter sw, string boundary)
		{
			sw.Write("--" + boundary + newLine);
		}
		
		/// <summary>
		/// The last part is followed by --boundary--, which ends the body; for a boundary of abc
		/// that is "--abc--" plus CRLF.
		/// </summary>
		protected void AddMimePartEnd(StreamWriter sw, string boundary, bool bLastField)
		{
			if (bLastField)
			{
				sw.Write("--{0}--{1}", boundary, newLine);
			}
			else
			{
				sw.Write("--{0}{1}", boundary, newLine);
			}
		}
	}
}
