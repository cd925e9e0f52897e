namespace Garrirel.Integration.Framework.Localization
{
    using Garrirel.Integration.Framework.Functions;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// Provides access to the help file.
    /// </summary>
    public class HelpFile
    {
        /// <summary>
        /// The access lock to use when dealing with mehtods that are not thread safe.
        /// </summary>
        private static readonly object ACCESSLOCK = new object();

        /// <summary>
        /// The manager for the help mapping.
        /// </summary>
        private static ResourceManager _helpMappingsManager;

        /// <summary>
        /// Gets the path of the help file.
        /// </summary>
        public static string CHMFilename
        {
            get
            {
                // The help file sits at a fixed place under the common program files folder.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"Garrirel Shared\Help\DI.chm");
            }
        }

        /// <summary>
        /// Initializes the HelpManager object.
        /// </summary>
        public static void Initialize()
        {
            lock (Garrirel.Integration.Framework.Localization.HelpFile.ACCESSLOCK)
            {
                // The mapping follows Locale.CurrentLocale at the time of the call; this must run
                // before ShowTopic or SetupFormHelp, which use the manager without a null check.
                Garrirel.Integration.Framework.Localization.HelpFile._helpMappingsManager = new ResourceManager(Strings.Append("Garrirel.Integration.Framework.Localization.", Locale.CurrentLocale, ".HelpMappings"), Assembly.GetExecutingAssembly());
            }
        }

        /// <summary>
        /// Displays a topic from the help mapping file.
        /// </summary>
        /// <param name="c">The control invoking the help file.</param>
        /// <param name="key">The string key to lookup in the help mapping.</param>
        public static void ShowTopic(Control c, string key)
        {
            // The key is mapped through the locale's help mapping to a topic; a missing key passes
            // null as the topic.
            Help.ShowHelp(c, CHMFilename, Garrirel.Integration.Framework.Localization.HelpFile._helpMappingsManager.GetString(key));
        }

        /// <summary>
        /// Displays the index of the help file.
        /// </summary>
        /// <param name="c">The control invoking the help file.</param>
        public static void ShowIndex(Control c)
        {
            Help.ShowHelp(c, CHMFilename, HelpNavigator.Index);
        }

        /// <summary>
        /// Setup the help for the form.
        /// </summary>
        /// <param name="ControlWithHelp">The control to setup help for.</param>
        /// <param name="F1Help">The help provider to configure.</param>
        public static void SetupFormHelp(Control ControlWithHelp, HelpProvider F1Help)
        {
            F1Help.HelpNamespace = CHMFilename;
            // The keyword set on the control is itself a mapping key and is replaced by its mapped
            // topic.
            string helpKeyword = F1Help.GetHelpKeyword(ControlWithHelp);

            // Controls with no keyword keep none, so only the help file is attached to them.
            if (helpKeyword != null && helpKeyword != string.Empty)
            {
                F1Help.SetHelpKeyword(ControlWithHelp, Garrirel.Integration.Framework.Localization.HelpFile._helpMappingsManager.GetString(helpKeyword));
            }
        }

        /// <summary>
        /// Releases all resources held by any ResourceManager objects created by the instance of the current ResourceManager class.
        /// </summary>
        public static void Dispose()
        {
            lock (Garrirel.Integration.Framework.Localization.HelpFile.ACCESSLOCK)
            {
                if (Garrirel.Integration.Framework.Localization.HelpFile._helpMappingsManager != null)
                {
                    Garrirel.Integration.Framework.Localization.HelpFile._helpMappingsManager.ReleaseAllResources();
                }
            }
        }
    }
}
