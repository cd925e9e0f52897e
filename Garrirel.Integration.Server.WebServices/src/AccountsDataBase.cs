/*
 * Exposes two SOAP operations that pass an accounts message to AccountsDataBusinessActions over
 * the facade of a provider chosen by the concrete subclass. Both follow the same order: record the
 * message in the thread's RequestContext, resolve the provider instance and dispose it at the end,
 * run the action only when authentication succeeds, then timestamp the message and return it.
 */
using System;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.BusinessActions;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Server.WebServices
{
	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public abstract class AccountsDataBase : WebServiceBase, IAccountsDataService
	{
		#region Methods

		#region Public Methods

		#region Accounts Data
		/// <summary>
		/// XmlInclude lets the XML serializer accept and emit AccountsDataMessage where the
		/// signature declares only the base type.
		/// </summary>
		[System.Xml.Serialization.XmlInclude(typeof(AccountsDataMessage))]
		[System.Web.Services.WebMethod]
		public AccountsDataMessageBase GetAccountsData(AccountsDataMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						AccountsDataBusinessActions actions = new AccountsDataBusinessActions((IAccountsDataFacade)providerInstance.BusinessFacade);
						message = actions.GetAccountsData(message);
					}
				}

				// This runs whether or not the action ran. When no provider is found or login
				// fails, the caller gets its own message back with only the timestamp changed.
				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		[System.Xml.Serialization.XmlInclude(typeof(AccountsDataMessage))]
		[System.Web.Services.WebMethod]
		public AccountsDataMessageBase GetAccountingPeriods(AccountsDataMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						AccountsDataBusinessActions actions = new AccountsDataBusinessActions((IAccountsDataFacade)providerInstance.BusinessFacade);
						message = actions.GetAccountingPeriods(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		#endregion

		#endregion

		#endregion
	}
}
