using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Garrirel.Integration.Framework.Functions
{
    /// <summary>
    /// String manipulation functions
    /// </summary>
	public class Strings
	{
		public static string Append(string string1, string string2)
		{
			StringBuilder sb = new StringBuilder(string1);
			 sb.Append(string2);
			 return sb.ToString();
		}

        public static void Append(ref string string1, string string2)
        {
            StringBuilder sb = new StringBuilder(string1);
            string1 = sb.Append(string2).ToString();
        }

        /// <summary>
        /// Concatenate a params array of strings and return the result
        /// </summary>
        /// <param name="strings">array</param>
        /// <returns>string</returns>
        public static string Append(params string[] strings)
        {
            StringBuilder sb = new StringBuilder();

            foreach (String s in strings)
            {
                sb.Append(s);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Concatenate a params array of strings and return the result in ref parameter string1
        /// </summary>
        /// <param name="string1">string</param>
        /// <param name="strings">array to concatenate</param>
        public static void Append(ref string string1, params string[] strings)
        {
            StringBuilder sb = new StringBuilder(string1);
            foreach (String s in strings)
            {
                sb.Append(s);
            }
            string1 = sb.ToString();
        }

		public static string AddLeadingZeros(string string1, int requiredLength)
		{
			while (string1.Length < requiredLength) string1 = Append("0", string1);
			return string1;
		}

        public static string AddLeading(string string1, string padding, int requiredLength)
        {
            while (string1.Length < requiredLength) string1 = Append(padding, string1);
            return string1;
        }

        /// <summary>
        /// Inserts a space before any MixedCasecharacters
        /// </summary>
        /// <param name="computerName"></param>
        /// <returns></returns>
        public static string HumanReadable(string computerName)
        {
            // \B skips the first capital, and a capital run stays together: "XMLFileName" becomes
            // "XML File Name".
            return Regex.Replace(computerName, @"(\B\p{Lu}\p{Ll}+)", " $1");
        }

        /// <summary>
        /// Inserts a space before any MixedCasecharacters
        /// </summary>
        /// <param name="columnName">Column heading</param>
        /// <returns>Heading string formatted in humanreadable format</returns>
        public static string HumanReadableColumnName(string columnName)
        {
            string RetValue = HumanReadable(columnName);
            // Runs after the split so that "CompaniesHouse" has already become "Companies House";
            // "CompaniesHouseReference" ends as "C/H Ref.".
            RetValue = RetValue.Replace("Reference", "Ref.");
            RetValue = RetValue.Replace("Companies House", "C/H");
            return RetValue;
        }

        /// <summary>
        /// Chops to the length specified and appends ...
        /// </summary>
        /// <param name="longText">The text to chop</param>
        /// <param name="charCount">Length of output text</param>
        /// <returns>Left chunk of text with ... on end, or all of the text otherwise</returns>
        public static string Clip(string longText, int charCount)
        {
            // Text no more than five characters over charCount is returned whole.
            if (longText.Length > charCount + 5)
            {
                // Keeps the first charCount - 5 characters and removes the rest. With charCount 20
                // and 30 characters of input, 15 are kept, plus " ..." gives 19. A charCount below
                // 5 makes the start index negative, which throws.
                longText = longText.Remove((charCount - 5), (longText.Length - charCount + 5));
                Append(ref longText, " ...");
            }
            return longText;
        }
	}
}
