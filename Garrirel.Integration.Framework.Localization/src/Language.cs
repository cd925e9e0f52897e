namespace Garrirel.Integration.Framework.Localization
{
    using Garrirel.Integration.Framework.Functions;
    using System;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Provides access to languages and the localized items within them.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// The access lock to use when dealing with mehtods that are not thread safe.
        /// </summary>
        private static readonly object ACCESSLOCK = new object();

        /// <summary>
        /// Used to debug the Localization component.
        /// </summary>
        protected static string DebugCategory = "Localization";

        /// <summary>
        /// The manager for the form strings.
        /// </summary>
        private static ResourceManager _formLocalizationManager;

        /// <summary>
        /// This instance field is not read by any member here.
        /// </summary>
        protected int Rebuild = 26;

        /// <summary>
        /// The manager for the message strings.
        /// </summary>
        private static ResourceManager _messageLocalizationManager;

        /// <summary>
        /// The manager for the data strings.
        /// </summary>
        private static ResourceManager _stringLocalizationManager;

        /// <summary>
        /// Returns a localized string for a generic tag.
        /// </summary>
        /// <param name="localizeTag">The text to localize for the form.</param>
        /// <returns>The localized text.</returns>
        public static string GetLocalizedFormString(string localizeTag)
        {
            // Before Initialize the manager is null and this returns an empty string; a key
            // missing from the resources returns null.
            return Garrirel.Integration.Framework.Localization.Language._getLocalizedString(Garrirel.Integration.Framework.Localization.Language._formLocalizationManager, localizeTag);
        }

        /// <summary>
        /// Returns a localized string for a generic tag.
        /// </summary>
        /// <param name="localizeTag">The text to localize for the message.</param>
        /// <returns>The localized text.</returns>
        public static string GetLocalizedMessageString(string localizeTag)
        {
            // Unlike the form and data lookups, a missing message key is turned into an empty
            // string rather than null.
            string result = Garrirel.Integration.Framework.Localization.Language._getLocalizedString(Garrirel.Integration.Framework.Localization.Language._messageLocalizationManager, localizeTag);

            if (result == null)
            {
                return string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Returns a localized message string from a strongly typed enum.
        /// </summary>
        /// <param name="localizeTag">The text to localize for the message.</param>
        /// <returns>The localized text.</returns>
        public static string GetLocalizedMessageString(MessageBoxText localizeTag)
        {
            return Garrirel.Integration.Framework.Localization.Language.GetLocalizedMessageString(localizeTag.ToString());
        }

        /// <summary>
        /// Returns a localized message string from a strongly typed enum.
        /// </summary>
        /// <param name="localizeTag">The text to localize for the message.</param>
        /// <returns>The localized text.</returns>
        public static string GetLocalizedMessageString(MessageBoxExpandedText localizeTag)
        {
            // Expanded entries share the enum name with a ".Expanded" suffix, e.g.
            // ParameterMissing reads "ParameterMissing.Expanded".
            return Garrirel.Integration.Framework.Localization.Language.GetLocalizedMessageString(Strings.Append(localizeTag.ToString(), ".Expanded"));
        }

        /// <summary>
        /// Returns a localized string for a generic tag.
        /// </summary>
        /// <param name="localizeTag">The text to localize for the string.</param>
        /// <returns>The localized text.</returns>
        public static string GetLocalizedString(string localizeTag)
        {
            return Garrirel.Integration.Framework.Localization.Language._getLocalizedString(Garrirel.Integration.Framework.Localization.Language._stringLocalizationManager, localizeTag);
        }

        /// <summary>
        /// Returns a localized string for a generic tag.
        /// </summary>
        /// <param name="localizeTagParts">The text fragments to assemble and then localize for the string.</param>
        /// <returns>The localized text.</returns>
        public static string GetLocalizedString(params string[] localizeTagParts)
        {
            // The parts are joined into one key before lookup, so ("A", ".B") reads the key "A.B".
            return Garrirel.Integration.Framework.Localization.Language._getLocalizedString(Garrirel.Integration.Framework.Localization.Language._stringLocalizationManager, Strings.Append(localizeTagParts));
        }

        /// <summary>
        /// Returns the localized text for a given tag.
        /// </summary>
        /// <param name="manager">The manager holding the resource.</param>
        /// <param name="localizeTag">The tag to localize.</param>
        /// <returns>The localized text.</returns>
        private static string _getLocalizedString(ResourceManager manager, string localizeTag)
        {
            // The managers are read and used under the lock so a concurrent Initialize cannot swap
            // them mid-lookup.
            lock (Garrirel.Integration.Framework.Localization.Language.ACCESSLOCK)
            {
                // Null or empty input gives an empty string, whereas a missing key gives null.
                if (manager == null || localizeTag == null || localizeTag == string.Empty)
                {
                    return string.Empty;
                }

                string result = manager.GetString(localizeTag);

                if (result != null)
                {
                    // Resource text stores line breaks as the two characters backslash and n; they
                    // become real newlines here.
                    result = result.Replace(@"\n", "\n");
                }

                return result;
            }
        }

        /// <summary>
        /// Releases all resources held by any ResourceManager objects created by the instance of the current ResourceManager class.
        /// </summary>
        public static void Dispose()
        {
            // Only the form and message managers are released here; the managers stay assigned, so
            // later lookups still go through them.
            lock (Garrirel.Integration.Framework.Localization.Language.ACCESSLOCK)
            {
                if (Garrirel.Integration.Framework.Localization.Language._formLocalizationManager != null)
                {
                    Garrirel.Integration.Framework.Localization.Language._formLocalizationManager.ReleaseAllResources();
                }

                if (Garrirel.Integration.Framework.Localization.Language._messageLocalizationManager != null)
                {
                    Garrirel.Integration.Framework.Localization.Language._messageLocalizationManager.ReleaseAllResources();
                }
            }
        }

        /// <summary>
        /// Initialized the object.
        /// </summary>
        public static void Initialize()
        {
            // Locale.CurrentLocale is read only here, so a locale change takes effect on the next
            // call to Initialize.
            lock (Garrirel.Integration.Framework.Localization.Language.ACCESSLOCK)
            {
                // Resource base names are built as the namespace, the locale and the group, e.g.
                // "...Localization.Default.Forms".
                Garrirel.Integration.Framework.Localization.Language._formLocalizationManager = new ResourceManager(Strings.Append("Garrirel.Integration.Framework.Localization.", Locale.CurrentLocale, ".Forms"), Assembly.GetExecutingAssembly());
                Garrirel.Integration.Framework.Localization.Language._messageLocalizationManager = new ResourceManager(Strings.Append("Garrirel.Integration.Framework.Localization.", Locale.CurrentLocale, ".Messages"), Assembly.GetExecutingAssembly());
                Garrirel.Integration.Framework.Localization.Language._stringLocalizationManager = new ResourceManager(Strings.Append("Garrirel.Integration.Framework.Localization.", Locale.CurrentLocale, ".Strings"), Assembly.GetExecutingAssembly());
            }
        }
    }
}
