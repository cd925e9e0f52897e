using System;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Client.InProc
{
	/// <summary>
	/// Implements the IAccountsData service methods over direct local service 
	/// invocation.
	/// </summary>
	public class AccountsDataProxyManager : InProcProxyManager, IAccountsDataService
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public AccountsDataProxyManager( ProviderServiceBase providerService)
			: base(providerService)
		{
		}

        /// <summary>
        /// In proc downcallback for creating the proxy object
        /// </summary>
        protected override object _createProxy()
        {
            return new AccountsDataProxy(AssemblyName, UserCredentials);
        }


        ///<summary>
		/// Get the Account masters from Datasource.
		///</summary>
        public AccountsDataMessageBase GetAccountsData(AccountsDataMessageBase message)
        {
			// A null request is rejected without contacting the service; the reply carries
			// ResultData "Null" and a localized explanation.
			if(message == null)
			{
				message = new AccountsDataMessage();
				message.Result = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");

				return message;
			}
			
			// Need to do the following to comply with _configureProxy signature
			MessageBase tmpMsg = message;
			// Must run before _configureProxy so the message is prepared before the proxy is
			// created or reused.
			_setupMessage(ref tmpMsg);

			if (this._configureProxy(ref tmpMsg))
			{
				try
				{
					// If the call throws, message still holds the caller's request, which then
					// carries the error fields back.
					message = ((AccountsDataProxy)_proxy).GetAccountsData(message);
				}
				catch(Exception ex)
				{
					Log.Exception(this, "GetAccountsData",
					EventType.ErrorEvent, "Service encountered an unexpected exception.",
					ex, AssemblyName, _providerService, _userCredentials);
				
					message.Result = MessageResult.Failure;
					message.ResultData = "Invoke";
					message.ResultDetails = ex.Message;
				}
			}

            return message;
        }

		
       ///<summary>
		/// Get the Accounting Periods from Datasource.
		///</summary>
        public AccountsDataMessageBase GetAccountingPeriods(AccountsDataMessageBase message)
        {
			// Null requests return an error reply instead of throwing, matching the contract that
			// failures come back in the message.
			if(message == null)
			{
				message = new AccountsDataMessage();
				message.Result = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");

				return message;
			}
			
			// Need to do the following to comply with _configureProxy signature
			MessageBase tmpMsg = message;
			_setupMessage(ref tmpMsg);

			if (this._configureProxy(ref tmpMsg))
			{
				try
				{
					// An exception is logged under this method's name and returned with ResultData
					// "Invoke".
					message = ((AccountsDataProxy)_proxy).GetAccountingPeriods(message);
				}
				catch(Exception ex)
				{
					Log.Exception(this, "GetAccountingPeriods",
					EventType.ErrorEvent, "Service encountered an unexpected exception.",
					ex, AssemblyName, _providerService, _userCredentials);
				
					message.Result = MessageResult.Failure;
					message.ResultData = "Invoke";
					message.ResultDetails = ex.Message;
				}
			}

            return message;
        }
	}
}
