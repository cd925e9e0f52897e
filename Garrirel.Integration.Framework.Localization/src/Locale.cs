namespace Garrirel.Integration.Framework.Localization
{
    /// <summary>
    /// Provides the ability to configure the Localization component to switch to different localized resources.
    /// </summary>
    public class Locale
    {
        /// <summary>
        /// The locale to use, example: 'Default'.
        /// </summary>
        public static string CurrentLocale = "Default";
    }
}
