namespace Garrirel.Integration.Framework.Localization
{
    /// <summary>
    /// Provides the ability to add strings to a message box through the use of a localized tag.
    /// </summary>
    public class FormatMessageBoxExpandedText
    {
        /// <summary>
        /// Gets the formatted localized text of a message box.
        /// </summary>
        /// <param name="text">The localized tag.</param>
        /// <param name="additional">The strings to insert into the localized tag.</param>
        /// <returns>The formatted localized text.</returns>
        public static string Get(MessageBoxExpandedText text, params string[] additional)
        {
            // The argument array is changed in place, so a caller passing its own array sees null
            // entries replaced by empty strings.
            for (int i = 0; i < additional.Length; i++)
            {
                if (additional[i] == null || additional[i] == string.Empty)
                {
                    additional[i] = string.Empty;
                }
            }

            // The key is the enum name plus ".Expanded"; a missing key yields an empty format
            // string, so the arguments are ignored.
            return string.Format(Language.GetLocalizedMessageString(text.ToString() + ".Expanded"), additional);
        }
    }
}
