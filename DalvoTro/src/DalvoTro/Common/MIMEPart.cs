/*
 * Plain data holders for a multipart HTTP upload: MIMEPart carries a file name, content type and
 * content as a stream, byte array or file path, and HTTPConnectionException tags a failure with a
 * cause.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace DalvoTro.Common
{
	internal class MIMEPart
	{
		public string	ContentType;
		public string	Filename;
		public Stream	Content_Stream;
		public byte[]	Content_ByteArray;
		public string	Content_FilePath;
	}
	
	internal class MIMEPartCollection : System.Collections.ArrayList
	{
	}

	internal class HTTPConnectionException : System.Exception
	{
		public enum Causes { Unknown,	HTTPConnection, AquiringMIMESourceData };
		public	Causes	ExceptionCause;
		public HTTPConnectionException(string Description, System.Exception InnerException, Causes Cause) : base(Description, InnerException)
		{
			this.ExceptionCause	= Cause;
		}
	}
}
