namespace Lanlero.Common
{
	public class HexEncoder
	{
		// Convert a byte array to a two-digit-per-byte ASCII hex string.
		public static string Encode(byte[] Bytes)
		{
			// Pre-allocate a return buffer of the right length, saves overhead of
			// dynamic array extending during appending.
			char[] cReturn = new char[Bytes.Length*2];
			// Each byte becomes two characters, high nibble first, so 0x3C gives "3C" and an empty
			// array gives an empty string.
			for (int n=0; n<Bytes.Length; n++)
			{
				byte by = Bytes[n];
				cReturn[n*2] = GetAsciiHexChar((by & 0xF0) >> 4);
				cReturn[n*2+1] = GetAsciiHexChar(by & 0x0F);
			}
			string result = new string(cReturn);
			return result;
		}

		// Convert one Unicode string to one four-digit hex *ASCII* string.
		public static string EncodeFromUnicode(string UnicodeStringIn)
		{
			System.Text.StringBuilder objSB = new System.Text.StringBuilder();
			char ch;
			System.CharEnumerator objCE = UnicodeStringIn.GetEnumerator();
			while (objCE.MoveNext())
			{
				ch = objCE.Current;
				// Each UTF-16 code unit gives exactly four uppercase digits, so "A" becomes
				// "0041"; surrogate pairs come out as two separate groups.
				objSB.Append(((uint)ch & 0xFFFF).ToString("X4"));
			}
			return objSB.ToString();
		}

		// Convert one *ASCII* hex string to one *Unicode* string
		public static string DecodeToUnicode(string AsciiHexString)
		{
			string result = "";
			// Integer division drops any trailing one to three characters that do not make a full
			// four-digit group.
			int iLen = AsciiHexString.Length / 4;
			for (int n=0; n<iLen; n++)
			{
				string thisByte = AsciiHexString.Substring(n * 4, 4);
				// Convert.ToInt32 with base 16 throws FormatException on a non-hex digit;
				// lowercase digits are accepted here even though ValidateAsciiHexString rejects
				// them.
				result += (char)System.Convert.ToInt32(thisByte, 16);
			}
			return result;
		}

		// Protected helper function to convert a byte of 0-15 into
		// the suitable ASCII hex character.
		protected static char GetAsciiHexChar(int ByteIn)
		{
			// Only 0-15 is expected; values above 15 would map to letters past 'F'.
			if (ByteIn <= 9)
				return (char)('0' + ByteIn);
			else
				return (char)('A' + (ByteIn - 10));
		}

		/// <summary>
		/// Validate a string to ensure it is valid hex 
		/// </summary>
		/// <param name="StringIn">String to validate</param>
		/// <param name="LengthDivisibleBy">Pass as 1 if any length is okay. Pass as 2 if string should be split into pairs</param>
		public static bool ValidateAsciiHexString(string StringIn, int LengthDivisibleBy)
		{
			bool bValid = true;

			//string length should be divisible by LengthDivisibleBy
			if (StringIn.Length % LengthDivisibleBy != 0)
				bValid = false;

			// Each character should be 0-9,A-F
			if (bValid)
			{
				char ch;
				System.CharEnumerator objCE = StringIn.GetEnumerator();
				while (objCE.MoveNext())
				{
					ch = objCE.Current;
					// Only uppercase A-F are accepted, matching what Encode produces.
					if ((ch < '0') || (ch > '9'))
						if ((ch < 'A') || (ch > 'F'))
						{
							bValid = false;
							break;
						}
				}
			}
			return(bValid);
		}

		// Constructor
		public HexEncoder()
		{
		}
	}
}
