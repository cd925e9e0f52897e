using System;
using System.IO;
using System.Text;

namespace DalvoTro
{
	/// <summary>
	/// Message part to be added into MMS message
	/// </summary>
	public class MessagePart
	{
		#region Public Properties

		/// <summary>
		/// Filename
		/// </summary>
		/// <remarks>Must end with supported extension: .txt (text), .jpg (JPEG image), .gif or .wbmp</remarks>
		public string Filename
		{
			get {return(m_Filename);}
			// Everything outside letters, digits, underscore and dot is dropped on assignment. For
			// example "my photo(1).jpg" is stored as "myphoto1.jpg".
			set {m_Filename = FilterFilenameCharacters(value);}
		}

		/// <summary>
		/// Media Type (optional if supported extension is used in Filename)
		/// </summary>
		/// <remarks>Must be one the following supported types: image/jpg (or image/jpeg), image/gif, image/wbmp or text/plain</remarks>
		public string ContentType
		{
			get {return(m_ContentType);}
			// Only letters, digits, dot, hyphen and slash survive, so "image/jpeg; q=1" becomes
			// "image/jpegq1".
			set {m_ContentType = FilterContentTypeCharacters(value);}
		}

		/// <summary>
		/// Text (required if not supplying file via SourceStream or SourceFilename)
		/// </summary>
		public string Text
		{
			get {return(m_Text);}
			set {m_Text = value;}
		}

		/// <summary>
		/// Filename & path of file to be loaded from filesystem to be added to message (required if not supplying file content via Stream or Text value)
		/// </summary>
		public string SourceFilename
		{
			get {return(m_SourceFilename);}
			set {m_SourceFilename = value;}
		}

		/// <summary>
		/// Stream to be added to media part (required if not supplying file content via SourceFilename or Text value)
		/// </summary>
		public Stream SourceStream
		{
			get {return(m_SourceStream);}
			set {m_SourceStream = value;}
		}
		#endregion

		/// <summary>
		/// Validate Message Part for submission
		/// </summary>
		internal void ValidateMessagePartForSubmssion()
		{
			// Filename is required even when ContentType is set; an empty string counts as
			// missing.
			ValidateRequiredString(m_Filename, "Filename");

			// Any one content source is enough. Which one wins when several are set is not decided
			// here.
			if(IsStringEmpty(m_Text) && IsStringEmpty(m_SourceFilename) && m_SourceStream == null)
			{
				throw new QuaneLioClientSideException("Message content has not been provided (you must set either: Text, SourceFilename or SourceStream)");
			}
		}

		private void ValidateRequiredString(string sParamValue, string sParamName)
		{
			if(IsStringEmpty(sParamValue))
			{
				throw new QuaneLioClientSideException("MessagePart." + sParamName + " must be set");
			}
		}

		private bool IsStringEmpty(string sParamValue)
		{
			return(sParamValue == null || sParamValue.Length == 0);
		}

		private string FilterFilenameCharacters(string Filename)
		{
			if (Filename == null)
			{
				return(null);
			}
			
			StringBuilder sb = new StringBuilder();

			char c;
			foreach(char c_loopVariable in Filename)
			{
				c = c_loopVariable;
				if ('0' <= c && c <= '9' || 'a' <= c && c <= 'z' || 'A' <= c && c <= 'Z' || c == '_' || c == '.')
				{
					sb.Append(c);
				}
			}

			return(sb.ToString());
		}

		private string FilterContentTypeCharacters(string ContentType)
		{
			if (ContentType == null)
			{
				return(null);
			}

			StringBuilder sb = new StringBuilder();

			char c;

			foreach(char c_loopVariable in ContentType)
			{
				c = c_loopVariable;
				if ('0' <= c && c <= '9' || 'a' <= c && c <= 'z' || 'A' <= c && c <= 'Z' || c == '.' || c == '-' || c == '/')
				{
					sb.Append(c);
				}
			}

			return(sb.ToString());
		}

		#region Private Class variables

		/// <summary>
		/// All fields start null, so a fresh part fails validation until Filename and one content
		/// source are set.
		/// </summary>
		private string m_Filename = null;
		private string m_ContentType = null;
		private string m_Text = null;
		private string m_SourceFilename = null;
		private Stream m_SourceStream = null;
		#endregion
	}
}
