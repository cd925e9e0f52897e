/*
 * Describes a service proxy holder exposing authentication mode flags, a user context provider,
 * credentials and the provider service, with checks for named capabilities and calls to clear the
 * proxy or user context.
 */
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IProxyManager
    {
        bool NoAuthentication { get; }
        bool ApplicationAuthentication { get; }
        bool WindowsIntegratedAuthentication { get; }
        IUserContextProvider UserContextProvider { get; set; }
        ProviderServiceBase ProviderService { get; }
        UserTokenBase UserCredentials { get; set; }
        bool IsLoaded { get; }

        bool Can(string capability);
        void ClearProxy();
        void CheckUserContext();
        void ClearUserContext();
    }
}
