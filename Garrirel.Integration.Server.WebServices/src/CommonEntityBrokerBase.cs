/*
 * Exposes entity get, list, create, edit, update and bulk-fetch operations plus a document-data
 * lookup, each routing the incoming message through a provider instance chosen by the concrete
 * subclass. Every method records the message in the thread's RequestContext, resolves the provider
 * and checks the caller through Authenticated. Only then does it build a business-actions object
 * over the provider's facade and replace the message with the result. The provider instance is
 * disposed when the using block ends, after the response timestamp is set. Entity methods assume
 * the facade implements ICommonEntityBrokerFacade, while the document method tests for
 * IDocumentDataFacade first.
 */
using System;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base.BusinessActions;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Server.WebServices
{
	/// <summary>
	/// The CommonEntityBrokerBase Service provides hooks
	/// for Entity GET / UPDATE / CREATE transactions.
	/// 
	/// For the xml serialization to occur correctly, provide an [XmlInclude]
	/// tag of the current MessageBase child class around each overriden method.
	/// </summary>
	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public abstract class CommonEntityBrokerBase : WebServiceBase, ICommonEntityBrokerService, IDocumentDataService
	{
		#region Methods

		#region Public Methods

		#region Entity Broker
		[System.Xml.Serialization.XmlInclude(typeof(CommonEntityBrokerMessage))]
		[System.Web.Services.WebMethod]
		public CommonEntityBrokerMessageBase GetEntity(CommonEntityBrokerMessageBase message)
		{
			// The message is stored before provider lookup so that code reached through
			// GetProviderInstance and the business actions can read the current request from the
			// thread-static context.
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					// Authenticated first validates the SOAP headers and security tokens. A
					// missing required header throws rather than returning false.
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						// The cast throws InvalidCastException if the provider's facade does not
						// implement ICommonEntityBrokerFacade, because no interface check is made
						// here.
						CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)providerInstance.BusinessFacade);
						message = actions.GetEntity(message);
					}
				}

				// The timestamp is set on whichever message is current: the action's result on
				// success, or the unchanged request when the provider is missing or login fails.
				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		[System.Xml.Serialization.XmlInclude(typeof(CommonEntityBrokerMessage))]
		[System.Web.Services.WebMethod]
		public CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)providerInstance.BusinessFacade);
						message = actions.GetEntityList(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		[System.Xml.Serialization.XmlInclude(typeof(CommonEntityBrokerMessage))]
		[System.Web.Services.WebMethod]
		public CommonEntityBrokerMessageBase Create(CommonEntityBrokerMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)providerInstance.BusinessFacade);
						message = actions.Create(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		[System.Xml.Serialization.XmlInclude(typeof(CommonEntityBrokerMessage))]
		[System.Web.Services.WebMethod]
        public CommonEntityBrokerMessageBase Edit(CommonEntityBrokerMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)providerInstance.BusinessFacade);
                        message = actions.Edit(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		/// <summary>
		/// Update uses its own message family, so the include names EntityUpdateMessage rather than
		/// CommonEntityBrokerMessage.
		/// </summary>
		[System.Xml.Serialization.XmlInclude(typeof(EntityUpdateMessage))]
		[System.Web.Services.WebMethod]
        public EntityUpdateMessageBase Update(EntityUpdateMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)providerInstance.BusinessFacade);
						message = actions.Update(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		/// <summary>
		/// Two includes are needed because either synchronization subtype may travel in place of
		/// EntitySynchronizationMessageBase.
		/// </summary>
		[System.Xml.Serialization.XmlInclude(typeof(EntitySynchronizationMessage))]
		[System.Xml.Serialization.XmlInclude(typeof(EntitySynchronizationDataMessage))]
		[System.Web.Services.WebMethod]
		public EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)providerInstance.BusinessFacade);
						message = actions.GetEntities(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		#endregion

		#region Document Data

		/// <summary>
		/// This method has no WebMethod attribute, so ASP.NET does not publish it as a SOAP
		/// operation of this service. It stays callable only as an ordinary method.
		/// </summary>
		public MessageBase GetDocumentData(Garrirel.Integration.Framework.Base.Messages.MessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					// Array.IndexOf returns -1 when IDocumentDataFacade is absent from the facade
					// type's interfaces, so a provider without document support gets a failure
					// result instead of an InvalidCastException. This check runs before
					// authentication, so the failure is returned without a login attempt.
					if (Array.IndexOf(providerInstance.BusinessFacade.GetType().GetInterfaces(), typeof(IDocumentDataFacade)) >= 0)
					{
						if (Authenticated(providerInstance.AuthenticationProvider))
						{
							DocumentDataBusinessActions actions = new DocumentDataBusinessActions((IDocumentDataFacade)providerInstance.BusinessFacade);
							message = actions.GetDocumentData(message);
						}
					}
					else
					{
						// Result, the fixed key in ResultData and the localized text in
						// ResultDetails together describe the failure. The key is the same string
						// used to look up the localized text.
						message.Result = Framework.MessageResult.Failure;
						message.ResultData = "ServiceNotInstalled";
						message.ResultDetails = Language.GetLocalizedMessageString("ServiceNotInstalled");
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
