using System.Collections;
using System.IO;

namespace DalvoTro.Common
{
	/// <summary>
	/// Utility class which encapsulates a single part of a MIME stream.
	/// This part may be a piece of form data, or a file.
	/// </summary>
	internal class MIMEPart
	{
		/// <summary>
		/// Exactly one content source should be set; the multipart builder checks stream first,
		/// then byte array, then file path, and throws if all are null.
		/// </summary>
		public string ContentType = null;
		public string Filename = null;
		public Stream Content_Stream = null;
		public byte[] Content_ByteArray = null;
		public string Content_FilePath = null;
	}

	/// <summary>
	/// Encapsulates a collection of MIMEParts
	/// </summary>
	internal class MIMEPartCollection : ArrayList
	{
	}
}
