/*
 * Describes one part of an MMS message: a filename and content type, each stripped of disallowed
 * characters as it is set, plus content given as text, a source file path or a stream. The part
 * collection calls this part's validation during MMS validation. That check requires a filename
 * and at least one content source.
 */
using System;
using System.IO;
using System.Text;

namespace DalvoTro
{
	public class MessagePart
	{
		private string m_Filename;
		private string m_ContentType;
		private string m_Text;
		private string m_SourceFilename;
		private Stream m_SourceStream;

		public string Filename
		{
			get
			{
				return m_Filename;
			}
			set
			{
				m_Filename = FilterFilenameCharacters (value);
			}
		}

		public string ContentType
		{
			get
			{
				return m_ContentType;
			}
			set
			{
				m_ContentType = FilterContentTypeCharacters (value);
			}
		}

		public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				m_Text = value;
			}
		}

		public string SourceFilename
		{
			get
			{
				return m_SourceFilename;
			}
			set
			{
				m_SourceFilename = value;
			}
		}

		public Stream SourceStream
		{
			get
			{
				return m_SourceStream;
			}
			set
			{
				m_SourceStream = value;
			}
		}

		/// <summary>
		/// Passes if any one content source is set; it does not check that only one is. A filename
		/// that filtered down to empty, such as one made only of spaces, fails the
		/// required-filename check here.
		/// </summary>
		internal void ValidateMessagePartForSubmssion()
		{
			ValidateRequiredString (m_Filename, "Filename");

			if (IsStringEmpty (m_Text) && IsStringEmpty (m_SourceFilename) && (m_SourceStream == null))
			{
				throw new QuaneLioClientSideException ("Message content has not been provided (you must set either: Text, SourceFilename or SourceStream)");
			}
		}

		private void ValidateRequiredString(string sParamValue, string sParamName)
		{
			if (IsStringEmpty(sParamValue))
			{
				throw new QuaneLioClientSideException ("MessagePart." + sParamName + " must be set");
			}
		}

		private bool IsStringEmpty(string sParamValue)
		{
			return ((sParamValue == null) || (sParamValue.Length == 0));
		}

		/// <summary>
		/// Keeps only ASCII letters, digits, underscore and dot; null passes through as null.
		/// Example: "my photo-1.jpg" becomes "myphoto1.jpg".
		/// </summary>
		private string FilterFilenameCharacters(string Filename)
		{
			if (Filename == null)
			{
				return null;
			}

			StringBuilder sbFilteredFilename = new StringBuilder();

			foreach (Char chFilenameChar in Filename)
			{
				if (((chFilenameChar >= '0') && (chFilenameChar <= '9')) ||		// 0-9
					((chFilenameChar >= 'a') && (chFilenameChar <= 'z')) ||		// a-z
					((chFilenameChar >= 'A') && (chFilenameChar <= 'Z')) ||		// A-Z
					(chFilenameChar == '_') ||					
					(chFilenameChar == '.')
				   )
				{
					sbFilteredFilename.Append (chFilenameChar);
				}
			}

			return sbFilteredFilename.ToString();
		}

		/// <summary>
		/// Like the filename filter but keeps dot, hyphen and slash instead of underscore:
		/// "text/plain; charset=utf-8" becomes "text/plaincharsetutf-8".
		/// </summary>
		private string FilterContentTypeCharacters(string ContentType)
		{
			StringBuilder sbFilteredMimeType = new StringBuilder();

			foreach (Char chMimeTypeChar in ContentType)
			{
				if (((chMimeTypeChar >= '0') && (chMimeTypeChar <= '9')) ||		// 0-9
					((chMimeTypeChar >= 'a') && (chMimeTypeChar <= 'z')) ||		// a-z
					((chMimeTypeChar >= 'A') && (chMimeTypeChar <= 'Z')) ||		// A-Z
					(chMimeTypeChar == '.') ||
					(chMimeTypeChar == '-') ||
					(chMimeTypeChar == '/')
				   )
				{
					sbFilteredMimeType.Append (chMimeTypeChar);
				}
			}

			return sbFilteredMimeType.ToString();
		}
	}
}
