/*
 * Lists the keys of the longer, expanded message texts. The message lookups take a member's name,
 * append ".Expanded" and read that key from the messages resource, so ParameterMissing reads
 * "ParameterMissing.Expanded". Renaming a member changes the key it reads, and a key missing from
 * the resource yields an empty string.
 */
namespace Garrirel.Integration.Framework.Localization
{
    /// <summary>
    /// Describes the localized string key which should be displayed on a MessageBox.
    /// </summary>
    public enum MessageBoxExpandedText
    {
        /// <summary>
        /// No message.
        /// </summary>
        None,

        /// <summary>
        /// Shares its name with a MessageBoxText member, so the resource holds both the short key
        /// and its ".Expanded" counterpart.
        /// </summary>
        ResetLastKnownStateIdentifier,

        InteractiveEditNotSupported,

        DifferentEntityTypeSelected,

        NoEntityDataProviders,

        UsingWindowsAuthentication,

        ParameterMissing,

        InvalidParameter,

        ServiceDidNotReturnData,

        SaveUpdateIssues,

        TechnicalError,

        CouldNotLoadFile,

        EntityNotFound,

        Incompatible,

        AccountsDataServiceFailed,

        CommonEntityBrokerServiceFailed,

        NoUpliftProvider,

        ProviderServicesFailure,

        CommonEntityBrokerServiceNotInstalled,

        AccountsDataServiceNotInstalled,

        TrackerServiceNotInstalled,

        AccountsModuleNotInstalled,

        AskForResetSynchronizationBehaviour,

        FileNotFound,

        IntegrationFailure,

        KeyNotFound,

        LogonNotSupported,

        NoDataFound,

        NotInstalled,

        RecordNotFound
    }
}
