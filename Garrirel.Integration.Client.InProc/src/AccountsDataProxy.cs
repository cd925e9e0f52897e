/*
 * Forwards account-data requests to an in-process service. Each method hands its own operation
 * name and the caller's message to the Invoke inherited from InProcProxyBase and returns the
 * reply. AccountsDataProxyManager creates this proxy and calls it.
 */
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Client.InProc
{
	public class AccountsDataProxy : InProcProxyBase, IAccountsDataService, IIntegrationService
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public AccountsDataProxy(string assemblyName)
			: base(IntegrationService.AccountsData, assemblyName)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public AccountsDataProxy(string assemblyName, UserTokenBase userToken)
			: base(IntegrationService.AccountsData, assemblyName, userToken)
		{
		}

		#region IIntegrationService Members
		public MessageBase GetCapabilities(MessageBase message)
		{
			return base.Invoke("GetCapabilities", message);
		}

		public MessageBase Ping(MessageBase message)
		{
			return base.Invoke("Ping", message);
		}
		#endregion

		#region IAccountsDataService Members
        ///<summary>
		/// Get the Account masters from Datasource.
		///</summary>
		public AccountsDataMessageBase GetAccountsData(AccountsDataMessageBase message)
		{
			// The reply is cast to the concrete AccountsDataMessage. A reply of any other
			// AccountsDataMessageBase subtype throws InvalidCastException here, while a null reply
			// passes through unchanged.
			return (AccountsDataMessage)Invoke("GetAccountsData", message);
		}

        ///<summary>
        /// Get the Accounting Periods from Datasource.
        ///</summary>
        public AccountsDataMessageBase GetAccountingPeriods(AccountsDataMessageBase message)
		{
			return (AccountsDataMessage)Invoke("GetAccountingPeriods", message);
		}

		#endregion
	}
}
