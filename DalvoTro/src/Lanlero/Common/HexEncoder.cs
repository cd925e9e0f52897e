/*
 * Converts between bytes or UTF-16 text and uppercase ASCII hex strings, using two digits per byte
 * and four per char, and checks whether a string is valid uppercase hex.
 */
using System;
using System.Text;

namespace Lanlero.Common
{
	internal class HexEncoder
	{

		public HexEncoder()
		{
		}

		/// <summary>
		/// Each byte becomes its high nibble followed by its low nibble; for example, 0x3C gives
		/// "3C".
		/// </summary>
		public static string Encode(byte[] Bytes)
		{
			char[] Chars = new char[Bytes.Length * 2];

			for (int n = 0; n < Bytes.Length; n++)
			{
				byte val = Bytes[n];
				Chars[n*2  ] = GetAsciiHexChar((val & 0xf0) >> 4);
				Chars[n*2+1] = GetAsciiHexChar( val & 0x0f);
			}

			return new string(Chars);
		}

		/// <summary>
		/// Each UTF-16 code unit becomes four hex digits; for example, 'A' (65) gives "0041".
		/// </summary>
		public static string EncodeFromUnicode(string UnicodeStringIn)
		{
			StringBuilder sb = new StringBuilder();
			string sUnicodeString = UnicodeStringIn;
			foreach (char Char in sUnicodeString)
			{
				int CharAsUnicode = Char;
				sb.Append(CharAsUnicode.ToString("X4"));
			}

			return sb.ToString();
		}

		public static string DecodeToUnicode(string AsciiHexString)
		{
			string sResult = "";
			// Integer division drops any trailing one to three characters that don't form a full
			// group of four.
			int nStringSize = AsciiHexString.Length / 4;
			for (int n = 0; n < nStringSize; n++)
			{
				string sValAsciiHex = AsciiHexString.Substring(n*4, 4);
				int nValAsUnicode = Convert.ToInt32(sValAsciiHex, 16);

				sResult += ((char) nValAsUnicode).ToString();
			}

			return sResult;
		}

		protected static char GetAsciiHexChar(int ByteIn)
		{
			if (ByteIn <= 9)
			{
				return (char)('0' + ByteIn);
			}
			else
			{
				return (char)('A' + (ByteIn-10));
			}
		}

		/// <summary>
		/// Lowercase a–f fail. The length must also be a multiple of LengthDivisibleBy, so an empty
		/// string passes.
		/// </summary>
		public static bool ValidateAsciiHexString(string StringIn, int LengthDivisibleBy)
		{
			bool bValidated = true;
			if ((StringIn.Length % LengthDivisibleBy) != 0)
			{
				bValidated = false;
			}

			if (bValidated)
			{
				foreach (char cAsciiHex in StringIn)
				{
					if (cAsciiHex >= '0' && cAsciiHex <= '9')
					{
						continue;
					}
					if (cAsciiHex >= 'A' && cAsciiHex <= 'F')
					{
						continue;
					}

					bValidated = false;
					break;
				}
			}
			
			return bValidated;
		}
	}
}
