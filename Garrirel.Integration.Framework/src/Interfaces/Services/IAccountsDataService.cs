using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.Services
{
	/// <remarks>
	/// This interface has been abstracted to clear it of any references to smart client or webservices, 
	/// so that classes that implement this interface are free to choose whether they want to add your 
	/// attributes.
    /// </remarks>
    public interface IAccountsDataService 
    {
        /// <summary>
        /// Service-side counterpart of IAccountsServiceManager. Each call takes a message and
        /// returns one, with no UI.
        /// </summary>
        AccountsDataMessageBase GetAccountsData(AccountsDataMessageBase message);
		AccountsDataMessageBase GetAccountingPeriods(AccountsDataMessageBase message);
    }
}
