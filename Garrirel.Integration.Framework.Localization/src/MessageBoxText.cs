/*
 * Lists the keys of the short message texts. GetLocalizedMessageString turns a member into its
 * name and reads that exact key from the messages resource, returning an empty string when the key
 * is absent. The shown lookups use only the name, so declaration order and numeric values do not
 * change which text is read.
 */
namespace Garrirel.Integration.Framework.Localization
{
    /// <summary>
    /// Describes the localized string key which should be displayed on a MessageBox.
    /// </summary>
    public enum MessageBoxText
    {
        ResetLastKnownStateIdentifier,

        GridDataBinding,

        InteractiveEditNotSupported,

        BadData,

        DifferentEntityTypeSelected,

        NoEntityDataProviders,

        UsingWindowsAuthentication,

        CouldNotLoadFile,

        ParameterMissing,

        InvalidParameter,

        ServiceDidNotReturnData,

        SaveUpdateIssues,

        SaveUpdateIssuesFail,

        Incompatible,

        Custom,

        EntityNotFound,

        AccountsDataServiceFailed,

        CommonEntityBrokerServiceFailed,

        NoUpliftProvider,

        ProviderServicesFailure,

        CommonEntityBrokerServiceNotInstalled,

        AccountsDataServiceNotInstalled,

        TrackerServiceNotInstalled,

        AuthenticationFailed,

        AccountsModuleNotInstalled,

        AskForResetSynchronizationBehaviour,

        FileNotFound,

        IntegrationFailure,

        KeyNotFound,

        LogonNotSupported,

        NoDataFound,

        NotAuthenticated,

        NotInstalled,

        RecordNotFound,

        ServiceNotInstalled
    }
}
