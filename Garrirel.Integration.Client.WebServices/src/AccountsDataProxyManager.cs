/*
 * Forwards accounts-data and accounting-period queries to an AccountsDataProxy built from
 * ServiceUri. Both methods take the same path: a null request returns a new failed message without
 * contacting the service; otherwise the message is set up, the proxy is configured, and only then
 * is the call made. Exceptions are logged as Fatal and reported in the returned message instead of
 * being thrown.
 */
using System;

using Garrirel.Integration.Client.WebServices;

using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Client.WebServices
{
	/// <summary>
	/// WebService client proxy manager to the accounts data provider service.
	/// </summary>
	public class AccountsDataProxyManager : WebServiceProxyManager, IAccountsDataService
	{
		public AccountsDataProxyManager(ProviderServiceBase providerService ) : base(providerService)
		{ }

		/// <summary>
		/// Create a proxy object to be configured by the manager.
		/// </summary>
		protected override object _createProxy()
		{
			// The proxy is built from ServiceUri alone; no credentials are passed to its
			// constructor.
			return new AccountsDataProxy(ServiceUri);
		}

		/// <summary>
		/// Get the accounts data from the accounts data provider service.
		/// </summary>
		public AccountsDataMessageBase GetAccountsData(AccountsDataMessageBase message)
		{
			if ( message == null )
			{
				message = new AccountsDataMessage();
				message.Result     = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}

			// _setupMessage and _configureProxy take a MessageBase by ref, so a replacement they
			// assign to baseMessage is not copied back and the original message is still what gets
			// sent.
			MessageBase baseMessage = message;
			_setupMessage( ref baseMessage );

			// When configuration returns false, the message is returned as setup left it, with no
			// call made.
			if ( _configureProxy( ref baseMessage ) )
			{
				try
				{
					// Because of "as", a proxy of another type gives null, and the call throws
					// NullReferenceException, which the catch turns into a failed reply.
					message = (_proxy as AccountsDataProxy).GetAccountsData(message);
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "GetAccountsData", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					// The assignment above never completed, so the caller's own request carries
					// ResultData "Invoke" and the exception text.
					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}

		/// <summary>
		/// Get the accounting periods from the accounts data provider service.
		/// </summary>
		public AccountsDataMessageBase GetAccountingPeriods(AccountsDataMessageBase message)
		{
			if ( message == null )
			{
				message = new AccountsDataMessage();
				message.Result     = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}

			MessageBase baseMessage = message;
			_setupMessage( ref baseMessage );

			if ( _configureProxy( ref baseMessage ) )
			{
				try
				{
					message = (_proxy as AccountsDataProxy).GetAccountingPeriods(message);
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "GetAccountingPeriods", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}
	}
}
