/*
 * Static helpers for searching and filtering characters, joining string collections, removing
 * duplicates, repairing strings read as widened bytes, inserting breaks, truncating, capitalising
 * and turning bare LF into CRLF. Each method works only on its arguments and keeps no state.
 */
using System;
using System.Collections.Specialized;
using System.Text;

namespace Lanlero.Common
{
	internal class StringUtils
	{
		public StringUtils()
		{
		}

        public static int FindFirstNotOfNumeric(string StringIn, int StartPos)
        {
            return FindFirstNotOf(StringIn, "0123456789", StartPos);
        }


		/// <summary>
		/// Returns the index of the first char at or after StartPos that is not in SearchList, or
		/// -1 if every remaining char is in it.
		/// </summary>
		public static int FindFirstNotOf(string StringIn, string SearchList, int StartPos)
		{
			for (int n=StartPos; n<StringIn.Length; n++)
			{
				if (SearchList.IndexOf(StringIn[n]) == -1)
				{
					return n;
				}
			}
			
			return -1;
		}

		/// <summary>
		/// Scans backwards from StartPos inclusive, so StartPos must be below the string length.
		/// </summary>
		public static int FindLastNotOf(string StringIn, string SearchList, int StartPos)
		{
			for (int n=StartPos; n>=0; n--)
			{
				if (SearchList.IndexOf(StringIn[n]) == -1)
				{
					return n;
				}
			}
			
			return -1;
		}

		/// <summary>
		/// Keeps only ASCII digits; for example, "+44 (0)7" gives "4407".
		/// </summary>
		public static string FilterNonDigits(string StringIn)
		{
			string sStringOut = "";
			string sStringIn = StringIn;
			foreach(char cThisChar in sStringIn)
			{
				if (cThisChar >= '0' && cThisChar <= '9')
				{
					sStringOut += cThisChar;
				}
			}
			return sStringOut;
		}

		public static string FilterWhiteSpace(string StringIn)
		{
			string sStringOut = "";
			string sStringIn = StringIn;
			foreach(char cThisChar in sStringIn)
			{
				if (cThisChar == '\t' || cThisChar == '\n' || cThisChar == '\r' || cThisChar == ' ')
				{
					continue;
				}

				sStringOut += cThisChar;
			}
			return sStringOut;
		}

		public static string StringArrayToCSV(StringCollection ArrayIn)
		{
			return StringArrayToCSV(ArrayIn, ",");
		}

		public static string StringArrayToCSV(StringCollection ArrayIn, string Separator)
		{
			return StringArrayToCSV(ArrayIn, Separator, "");
		}

		/// <summary>
		/// Separator goes only between elements and Prefix before each one; for example, {a,b} with
		/// "," and "+" gives "+a,+b". An empty collection gives "".
		/// </summary>
		public static string StringArrayToCSV(StringCollection ArrayIn, string Separator, string Prefix)
		{
			string sCSV = "";
			foreach(string sElement in ArrayIn)
			{
				if (sCSV.Length > 0)
				{
					sCSV += Separator;
				}
				sCSV += Prefix + sElement;
			}

			return sCSV;
		}

		/// <summary>
		/// Keeps the first occurrence of each string, in order. StringDictionary lowercases its
		/// keys, so "Ab" and "ab" count as duplicates.
		/// </summary>
		public static StringCollection RemoveDuplicates(StringCollection collection)
		{
			StringCollection sNew = new StringCollection();
			StringDictionary dictionary = new StringDictionary();
			foreach(string s in collection)
			{
				if (!dictionary.ContainsKey(s))
				{
					sNew.Add(s);
					dictionary[s] = null;
				}
			}
			return sNew;
		}

		/// <summary>
		/// If every odd-index char is 0, the string is treated as bytes widened one per char and is
		/// repacked, pairing each low byte with the next one as its high byte: "A\0B\0" becomes
		/// "AB". A trailing odd char gets a high byte of 0.
		/// </summary>
		public static string FixEncodingErrors(string StringIn)
		{
			string sFixedResult = StringIn;
			if (StringIn.Length >= 2)
			{
				bool bFixNeeded = true;
				for (int n=1; n < StringIn.Length; n+=2)
				{
					if (StringIn[n] != 0x00)
					{
						bFixNeeded = false;
						break;
					}
				}

				if (bFixNeeded)
				{
					sFixedResult = "";
					int i=0;
					while (i < StringIn.Length)
					{
						char c1 = StringIn[i++];
						char c2 = (char)0;
						if (i < StringIn.Length)
						{
							c2 = StringIn[i++];
						}

						sFixedResult += (char)((c1 & 0xff) | ((c2 & 0xff) << 8));
					}
				}
			}

			return sFixedResult;
		}

		/// <summary>
		/// Counts chars since the last space or line break, which itself counts as 1, and appends
		/// BreakChar after every BreakEvery-th char; for example, BreakEvery 3 on "abcdef" with '|'
		/// gives "abc|def|".
		/// </summary>
		public static string InsertBreaks(string StringIn, int BreakEvery, char BreakChar)
		{
			StringBuilder sb = new StringBuilder(160);

			int nThisLineLength = 0;
			foreach (char c in StringIn)
			{
				sb.Append(c);

				if (c == ' ' || c == '\n' || c == '\r')
				{
					nThisLineLength = 1;
				}
				else
				{
					nThisLineLength++;
				}
				if ((nThisLineLength % BreakEvery) == 0)
				{
					sb.Append(BreakChar);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Null strings and strings within MaxLength are returned unchanged.
		/// </summary>
		public static string TruncateString(string StringIn, int MaxLength)
		{
			if (StringIn == null || StringIn.Length <= MaxLength)
				return StringIn;
			else
				return StringIn.Substring(0,MaxLength);
		}

		/// <summary>
		/// Upper-cases only the first char, using the current culture.
		/// </summary>
		public static string CapitaliseFirstLetter(string StringIn)
		{
			if (StringIn != null && StringIn.Length > 0)
			{
				char cFirstLetter = StringIn[0];
				cFirstLetter = cFirstLetter.ToString().ToUpper()[0];

				return cFirstLetter.ToString() + StringIn.Substring(1);
			}
			else
			{
				return StringIn;
			}
		}

		/// <summary>
		/// Only an LF not preceded by CR is expanded, so existing CRLF pairs stay intact:
		/// "a\nb\r\n" becomes "a\r\nb\r\n".
		/// </summary>
		public static string ExpandBareLFtoCRLFPair(string sStringIn)
		{
			StringBuilder sb = new StringBuilder();
			char cLastCh = ' ';
			foreach(char ch in sStringIn)
			{
				if (ch == '\n' && cLastCh != '\r')
				{
					sb.Append("\r\n");
				}
				else
				{
					sb.Append(ch);
				}

				cLastCh = ch;
			}

			return sb.ToString();
		}
	}
}
