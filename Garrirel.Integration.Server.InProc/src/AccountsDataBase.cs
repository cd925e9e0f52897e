/*
 * Both calls follow one fixed order: the message becomes the request context's current message,
 * the provider instance for it is found and kept in the inherited _provider field, the user signs
 * in through that provider's authentication provider, and only then does
 * AccountsDataBusinessActions produce the message returned. Without a provider or a successful
 * sign-in, the incoming message goes back instead. Unless an exception escapes, the returned
 * message carries the server time.
 */
namespace Garrirel.Integration.Server.InProc
{
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Interfaces.Facades;
    using Garrirel.Integration.Framework.Interfaces.Services;

    /// <summary>
    /// Accounts data endpoint: each call signs the user in to the provider and hands the message to
    /// the provider's business facade through the business actions.
    /// </summary>
    public abstract class AccountsDataBase : InProcBase, IAccountsDataService
    {
        public AccountsDataMessageBase GetAccountsData(AccountsDataMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    // The cast throws InvalidCastException when the provider's business facade
                    // does not implement IAccountsDataFacade.
                    AccountsDataBusinessActions actions = new AccountsDataBusinessActions((IAccountsDataFacade)_provider.BusinessFacade);
                    message = actions.GetAccountsData(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        public AccountsDataMessageBase GetAccountingPeriods(AccountsDataMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    AccountsDataBusinessActions actions = new AccountsDataBusinessActions((IAccountsDataFacade)_provider.BusinessFacade);
                    message = actions.GetAccountingPeriods(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }
    }
}
