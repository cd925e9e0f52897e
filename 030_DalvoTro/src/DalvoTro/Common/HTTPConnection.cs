using System;
using System.Collections.Specialized;
using System.Net;
using Lanlero.Common.IO;
using System.IO;
using System.Web;
using System.Text;

namespace DalvoTro.Common
{
	/// <summary>
	/// Exception type thrown by HTTPConnection
	/// </summary>
	internal class HTTPConnectionException : Exception
	{
		/// <summary>
		/// Enumeration of causes for the exception
		/// </summary>
		public enum Causes : int
		{
			/// <summary>
			/// Unknown cause.
			/// </summary>
			Unknown = 0,
			/// <summary>
			/// HTTP connection related cause.
			/// </summary>
			HTTPConnection = 1,
			/// <summary>
			/// Cause relating to obtaining data to transmit over MIME stream.
			/// </summary>
			AquiringMIMESourceData = 2
		}

		/// <summary>
		/// Identifies the category/cause of this exception.
		/// </summary>
		public Causes ExceptionCause;

		/// <summary>
		/// Initialize a new instance of the HTTPConnectionException class.
		/// </summary>
		/// <param name="Description">Description of this type of error</param>
		/// <param name="InnerException">Causing exception, if any</param>
		/// <param name="Cause">Identifies the category/cause of this exception</param>
		public HTTPConnectionException(string Description, Exception InnerException, Causes Cause) : base(Description, InnerException)
		{
			// Callers can branch on the cause instead of parsing the message text.
			ExceptionCause = Cause;
		}
	}
			
	/// <summary>
	/// Utility class encapsulating HTTP connections.
	/// </summary>
	internal class HTTPConnection
	{
		private const string newLine = "\r\n";

		private bool m_bUseProxy = false;
		private string m_sProxyAddress = null;
		private string m_sProxyUsername = null;
		private string m_sProxyPassword = null;

		/// <summary>
		/// Connect timeout in milliseconds. Defaults to 60000 (60 seconds)
		/// </summary>
		public int Timeout = 60000;
		/// <summary>
		/// String used to identify the end application to remote web servers.
		/// </summary>
		public string UserAgent = "DalvoTro";

		/// <summary>
		/// Initializes a new instance of the HTTPConnection class.
		/// </summary>
		public HTTPConnection()
		{
		}

		/// <summary>
		/// Open an instance of the HTTPConnection class for sending requests.
		/// </summary>
		/// <param name="bUseIESettings">Not used.</param>
		/// <param name="bUseProxy">If true, sProxyAddress must be supplied, sProxyUsername and sProxyPassword will be used if nonzero length string.</param>
		/// <param name="sProxyAddress">Address of proxy server to use. Ignored if bUseProxy is false</param>
		/// <param name="sProxyUsername">Username for authenticated proxy server. Zero length string or null indicates no authentication.</param>
		/// <param name="sProxyPassword">Password for authenticated proxy server. Zero length string or null indicates no authentication.</param>
		public void Open(bool bUseIESettings, bool bUseProxy, string sProxyAddress, string sProxyUsername, string sProxyPassword)
		{
			m_bUseProxy = bUseProxy;
			m_sProxyAddress = sProxyAddress;
			m_sProxyUsername = sProxyUsername;
			m_sProxyPassword = sProxyPassword;
		}

		/// <summary>
		/// Close an instance of the HTTPConnection class.
		/// </summary>
		public void Close()
		{
			// Nothing to do!
		}

		/// <summary>
		/// Returns true if we are currently connected.
		/// </summary>
		public bool IsConnected
		{
			// This always reports false, because no connection is held between requests.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Perform a simple GET HTTP request.
		/// </summary>
		/// <param name="sURL">URL to fetch.</param>
		/// <returns>String containing web response.</returns>
		public string HTTPGet(string sURL)
		{
			return HTTPRequest("GET", sURL, null, "");
		}

		/// <summary>
		/// Perform a simple POST HTTP request.
		/// </summary>
		/// <param name="sURL">URL to fetch.</param>
		/// <param name="sPostData">String containing data to POST.</param>
		/// <returns>String containing web response.</returns>
		public string HTTPPost(string sURL, string sPostData)
		{
			return HTTPPost(sURL, sPostData, "application/x-www-form-urlencoded");
		}

		/// <summary>
		/// Perform a simple POST HTTP request.
		/// </summary>
		/// <param name="sURL">URL to fetch.</param>
		/// <param name="sPostData">String containing data to POST.</param>
		/// <param name="ContentType">Content type to identify with this POST request.</param>
		/// <returns>String containing web response.</returns>
		public string HTTPPost(string sURL, string sPostData, string ContentType)
		{
			return HTTPRequest("POST", sURL, ContentType, sPostData);
		}

		private string HTTPRequest(string sMethod, string sUrl, string sContentType, string sFormData)
		{
			HttpWebRequest objRequest;
			HttpWebResponse objResponse;

			// Get the document
			Uri objUri = new Uri(sUrl);
			objRequest = (HttpWebRequest)System.Net.WebRequest.Create(objUri);
			if (m_bUseProxy)
			{
				WebProxy objProxy =  new WebProxy(m_sProxyAddress);
				// A null or empty username means no credentials are sent; the password is used
				// only when a username is present.
				if ((m_sProxyUsername != null) && (m_sProxyUsername.Length != 0))
					objProxy.Credentials = new NetworkCredential(m_sProxyUsername, m_sProxyPassword);
				objRequest.Proxy = objProxy;
			}

			// A value of -1 leaves the request at its default timeout instead of setting one.
			if (Timeout != -1)
				objRequest.Timeout = Timeout;
			objRequest.Method = sMethod;
			if (sContentType != null)
				objRequest.ContentType = sContentType;
			// Set User Agent
			objRequest.UserAgent = UserAgent;
			// GET passes an empty body, so no request stream is opened and no ContentLength is
			// sent.
			if ((sFormData != null) && (sFormData != ""))
			{
				// Add content post data
				byte[] jsonDataBytes = System.Text.Encoding.UTF8.GetBytes(sFormData);
				// ContentLength uses the encoded byte count, so every character is sent intact.
				objRequest.ContentLength = jsonDataBytes.Length;
				objRequest.GetRequestStream().Write(jsonDataBytes, 0, jsonDataBytes.Length);
				// The stream is fetched a second time here; closing it finishes the body before
				// GetResponse is called.
				objRequest.GetRequestStream().Close();
			}

			// GetResponse throws WebException for error status codes, so the reads below run only
			// on success.
			objResponse = (HttpWebResponse)objRequest.GetResponse();
			Stream objResponseStream = objResponse.GetResponseStream();
			StreamReader objStreamReader = new StreamReader(objResponseStream);  
			string pageContent = objStreamReader.ReadToEnd();
			objStreamReader.Close();
			objResponseStream.Close();
			objResponse.Close(); 
			return pageContent;
		}

		/// <summary>
		/// Makes a multipart form-data HTTP POST, including form fields and file(s)
		/// </summary>
		/// <param name="sUrl">URL to post to.</param>
		/// <param name="PostFields">NameValueCollection of strings to post within MIME stream.</param>
		/// <param name="MIMEParts">Collection of files to post within MIME stream.</param>
		/// <returns>String response from the web server.</returns>
		public string MultipartFormDataHTTPRequest(string sUrl, System.Collections.Specialized.NameValueCollection PostFields, MIMEPartCollection MIMEParts)
		{
			string sHTTPMethod = "POST";
			string sContentType;
			System.IO.MemoryStream PostData;

			//Build post data
			try
			{
				// Any failure while building the body, such as a missing file, is wrapped so
				// callers can tell it apart from network errors.
				PostData = BuildPostDataForMultipartFormDataHTTPRequest(PostFields, MIMEParts, out sContentType);
			}
			catch(Exception e)
			{
				throw new HTTPConnectionException(
					"Error occured generating POST data", e,
					HTTPConnectionException.Causes.AquiringMIMESourceData);
			}

			HttpWebRequest objRequest;
			HttpWebResponse objResponse;

			// Get the document
			Uri objUri = new Uri(sUrl);
			objRequest = (HttpWebRequest)WebRequest.Create(objUri);
			// ContentLength must be set before the request stream is opened, and it must match the
			// bytes written by WriteTo below.
			objRequest.ContentLength = PostData.Length;
			if (m_bUseProxy)
			{
				WebProxy objProxy =  new WebProxy(m_sProxyAddress);
				if ((m_sProxyUsername != null) && (m_sProxyUsername.Length != 0))
					objProxy.Credentials = new NetworkCredential(m_sProxyUsername, m_sProxyPassword);
				objRequest.Proxy = objProxy;
			}
			if (Timeout != -1)
				objRequest.Timeout = Timeout;
			objRequest.Method = sHTTPMethod;
			if (sContentType != null)
				objRequest.ContentType = sContentType;
			// Set User Agent
			objRequest.UserAgent = UserAgent;

			HttpWebRequest objWebRequest = (HttpWebRequest)objRequest;
			// Disposing the request stream ends the body before the response is requested.
			using(Stream stream = objWebRequest.GetRequestStream())
				PostData.WriteTo(stream);
			objResponse = (HttpWebResponse)objRequest.GetResponse();
			Stream objResponseStream = objResponse.GetResponseStream();
			StreamReader objStreamReader = new StreamReader(objResponseStream);  
			string pageContent = objStreamReader.ReadToEnd();
			objStreamReader.Close();
			objResponseStream.Close();
			objResponse.Close();
			PostData.Close();

			return pageContent;
		}

		/// <summary>
		/// Builds a MemoryStream with binary data for HTTP post, containing MIME stream with form fields and file(s)
		/// </summary>
		/// <param name="sContentType">Returns content type for multipart MIME data stream.</param>
		/// <param name="PostFields">Collection of NameValue pairs.</param>
		/// <param name="MIMEParts">Collection of file(s)</param>
		/// <returns>A MemoryStream containing binary MIME stream with form fields and files.</returns>
		protected MemoryStream BuildPostDataForMultipartFormDataHTTPRequest(
			NameValueCollection PostFields,
			MIMEPartCollection MIMEParts,
			out string sContentType)
		{
			MemoryStream objOutMemoryStream = new MemoryStream();

			//Construct boundary
			string boundary = Guid.NewGuid().ToString().Replace("-", "");
			sContentType = "multipart/form-data; boundary=" + boundary;

			try
			{
				//Add form data fields
				int nFormFields = PostFields.Count;
				for (int n=0; n<nFormFields; n++)
				{
					string key = PostFields.Keys[n];
					string val = PostFields[key];

					// The closing boundary goes on the last form field only when there are no
					// files; otherwise the last file part closes the stream.
					bool bLastField = (MIMEParts.Count == 0) && (n == nFormFields-1);
					AddFormField(
						objOutMemoryStream, boundary,
						key, val,
						bLastField);
				}

				//Add files
				int nMIMEParts = MIMEParts.Count;
				for (int n=0; n<nMIMEParts; n++)
				{
					MIMEPart mimeThis = (MIMEPart)MIMEParts[n];
					bool bLastField = (n == nMIMEParts-1);

					// Sources are tried in order: stream, then byte array, then file path.
					if (mimeThis.Content_Stream != null)
					{
						AddFileFromStream(
							objOutMemoryStream, boundary, null,
							mimeThis.Filename, mimeThis.ContentType,
							mimeThis.Content_Stream, bLastField);
					}
					else if (mimeThis.Content_ByteArray != null)
					{
						AddFileFromByteArray(
							objOutMemoryStream, boundary, null,
							mimeThis.Filename, mimeThis.ContentType,
							mimeThis.Content_ByteArray, bLastField);
					}
					else if (mimeThis.Content_FilePath != null)
					{
						AddFileFromFile(
							objOutMemoryStream, boundary, null,
							mimeThis.Filename, mimeThis.ContentType,
							mimeThis.Content_FilePath, bLastField);
					}
					else
						throw new Exception("HTTPConnection.MultipartFormDataHTTPRequest - Content not provided");
				}
			}
			catch
			{
				// Free the partial buffer before rethrowing; the caller then wraps the error.
				objOutMemoryStream.Close();
				throw;
			}

			return objOutMemoryStream;
		}

		/// <summary>
		/// Adds an individual form field to the specified MemoryStream containing a MIME stream.
		/// </summary>
		/// <param name="postData">MemoryStream containing existing MIME stream.</param>
		/// <param name="boundary">The MIME boundary.</param>
		/// <param name="FieldName">The form field name.</param>
		/// <param name="FieldValue">The form field value.</param>
		/// <param name="bLastField">If true, this is the last MIME part.</param>
		protected void AddFormField(Stream postData, string boundary, string FieldName, string FieldValue, bool bLastField)
		{
			// The writer is never disposed, because disposing it would also close the shared
			// postData stream. It uses UTF-8 without a byte order mark, which matches the charset
			// declared below.
			StreamWriter sw = new StreamWriter(postData);

			AddMimePartStart(sw, boundary);
			// Needs to look like this: Content-Disposition: form-data; name="field1"
			sw.Write("Content-Disposition: form-data; name=\"" + FieldName + "\"" + "\r\n");
			sw.Write("Content-Type: text/plain; charset=utf-8" + "\r\n");
			sw.Write("Content-Transfer-Encoding: binary" + "\r\n" + "\r\n");
			// Flush so the headers reach the stream before the value; each call creates a new
			// writer, so nothing may stay buffered across calls.
			sw.Flush();
			sw.Write(FieldValue);
			// The CRLF ends the value before the next boundary line.
			sw.Write(newLine);
			AddMimePartEnd(sw, boundary, bLastField);

			sw.Flush();
		}

		/// <summary>
		/// Adds an individual file to the specified MemoryStream containing a MIME stream.
		/// </summary>
		/// <param name="postData">MemoryStream containing existing MIME stream.</param>
		/// <param name="boundary">The MIME boundary.</param>
		/// <param name="FieldName">The form field name.</param>
		/// <param name="Filename">Filename to identify with this data.</param>
		/// <param name="ContentType">Content type to identify with this data.</param>
		/// <param name="sSourceFilename">Source filename to be added to the MIME stream.</param>
		/// <param name="bLastField">If true, this is the last MIME part.</param>
		protected void AddFileFromFile(Stream postData, string boundary, string FieldName, string Filename, string ContentType, string sSourceFilename, bool bLastField)
		{
			// The file is always closed, even if copying throws.
			Stream objSourceStream = new FileStream(sSourceFilename, FileMode.Open, FileAccess.Read);
			try
			{
				AddFileFromStream(
					postData, boundary, FieldName,
					Filename, ContentType, objSourceStream,
					bLastField);
			}
			finally
			{
				objSourceStream.Close();
			}
		}

		/// <summary>
		/// Adds an individual file to the specified MemoryStream containing a MIME stream.
		/// </summary>
		/// <param name="postData">MemoryStream containing existing MIME stream.</param>
		/// <param name="boundary">The MIME boundary.</param>
		/// <param name="FieldName">The form field name.</param>
		/// <param name="Filename">Filename to identify with this data.</param>
		/// <param name="ContentType">Content type to identify with this data.</param>
		/// <param name="SourceData">Source data to be added to the MIME stream.</param>
		/// <param name="bLastField">If true, this is the last MIME part.</param>
		protected void AddFileFromByteArray(Stream postData, string boundary, string FieldName, string Filename, string ContentType, byte[] SourceData, bool bLastField)
		{
			//Add file
			AddMimePartContent(
				postData, boundary, FieldName,
				Filename, ContentType, null, SourceData,
				bLastField);
		}

		/// <summary>
		/// Adds an individual file to the specified MemoryStream containing a MIME stream.
		/// </summary>
		/// <param name="postData">MemoryStream containing existing MIME stream.</param>
		/// <param name="boundary">The MIME boundary.</param>
		/// <param name="FieldName">The form field name.</param>
		/// <param name="Filename">Filename to identify with this data.</param>
		/// <param name="ContentType">Content type to identify with this data.</param>
		/// <param name="SourceStream">Source data to be added to the MIME stream.</param>
		/// <param name="bLastField">If true, this is the last MIME part.</param>
		protected void AddFileFromStream(Stream postData, string boundary, string FieldName, string Filename, string ContentType, Stream SourceStream, bool bLastField)
		{
			//Add file
			AddMimePartContent(
				postData, boundary, FieldName,
				Filename, ContentType, SourceStream, null,
				bLastField);
		}

		/// <summary>
		/// Private member function used to add binary content to a MemoryStream containing a MIME stream.
		/// </summary>
		/// <param name="postData">MemoryStream containing existing MIME stream.</param>
		/// <param name="boundary">The MIME boundary.</param>
		/// <param name="FieldName">The form field name.</param>
		/// <param name="Filename">Filename to identify with this data.</param>
		/// <param name="ContentType">Content type to identify with this data.</param>
		/// <param name="SourceStream">Binary data to be added to the MIME stream.</param>
		/// <param name="bLastField">If true, this is the last MIME part.</param>
		private void AddMimePartContent(Stream postData, string boundary, string FieldName, string Filename, string ContentType, Stream SourceStream, byte[] SourceData, bool bLastField)
		{
			// Headers are flushed before raw bytes are written straight to postData; otherwise the
			// writer's buffered text would land after the content.
			StreamWriter sw = new StreamWriter(postData);

			AddMimePartStart(sw, boundary);

			// Add Content-Disposition
			sw.Write(@"Content-Disposition: form-data; filename=""{0}""{1}", Filename, newLine);

			// Add Content-Type
			sw.Write("Content-Type: " + ContentType + newLine);

			// Add Content-Transfer-Encoding
			sw.Write("Content-Transfer-Encoding: binary" + "\r\n" + "\r\n");
			
			//Transmit
			sw.Flush();

			if (SourceStream != null)
			{
				StreamCopier objCopy = new StreamCopier();
				objCopy.CopyStreamData(SourceStream, postData);
			}
			else if (SourceData != null)
				postData.Write(SourceData, 0, SourceData.Length);
			else
				throw new Exception("HTTPConnection.AddMimePartContent - Content not provided");
			
			// The CRLF after binary content is part of the boundary delimiter, not the file data.
			sw.Write(newLine);
			AddMimePartEnd(sw, boundary, bLastField);

			sw.Flush();
		}

		/// <summary>
		/// Protected member function used to add MIME start boundary info to a StreamWriter.
		/// </summary>
		/// <param name="sw">StreamWriter class ready to append MIME start info to.</param>
		/// <param name="boundary">MIME boundary string.</param>
		protected void AddMimePartStart(StreamWriter sw, string boundary)
		{
			// Boundary lines are "--" plus the boundary, and the final one adds a trailing "--".
			sw.Write("--" + boundary + newLine);
		}

		/// <summary>
		/// Protected member function used to add MIME end boundary info to a StreamWriter.
		/// </summary>
		/// <param name="sw">StreamWriter class ready to append MIME end info to.</param>
		/// <param name="boundary">MIME boundary string.</param>
		/// <param name="bLastField">If true, write the closing boundary of the MIME stream.</param>
		protected void AddMimePartEnd(StreamWriter sw, string boundary, bool bLastField)
		{
			if (bLastField)
				sw.Write("--{0}--{1}", boundary, newLine);
		}
	}
}
