/*
 * Serves two web methods that read and write system configuration settings. Both follow the same
 * path: store the message in the per-thread request context, resolve a provider instance, and
 * authenticate the SOAP caller. They then run the matching system-configuration business action on
 * the provider's facade and stamp the server time on whichever message results.
 */
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Server.WebServices
{
	/// <summary>
	/// The SystemConfigurationServiceBase provides the server-side methods for the system configuration service
	/// </summary>
	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public abstract class SystemConfigurationServiceBase : WebServiceBase, ISystemConfigurationService
	{
		#region Methods

		#region Public Methods

		[System.Xml.Serialization.XmlInclude(typeof(SystemConfigurationMessage))]
		[System.Web.Services.WebMethod]
		public SystemConfigurationMessageBase GetSystemConfigurationSettings(SystemConfigurationMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					// Authenticated throws ApplicationException for a malformed SOAP request; if
					// it returns false, the caller gets its own message back unchanged apart from
					// the timestamp.
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						// The cast throws InvalidCastException if the provider's facade does not
						// implement ISystemConfigurationFacade.
						SystemConfigurationBusinessActions actions = new SystemConfigurationBusinessActions((ISystemConfigurationFacade)providerInstance.BusinessFacade);
						message = actions.GetSystemConfigurationSettings(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		[System.Xml.Serialization.XmlInclude(typeof(SystemConfigurationMessage))]
		[System.Web.Services.WebMethod]
		public SystemConfigurationMessageBase SetSystemConfigurationSettings(SystemConfigurationMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						SystemConfigurationBusinessActions actions = new SystemConfigurationBusinessActions((ISystemConfigurationFacade)providerInstance.BusinessFacade);
						// The message is replaced by whatever the business action returns, so the
						// time stamp below lands on that result rather than on the request.
						message = actions.SetSystemConfigurationSettings(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		#endregion

		#endregion

	}
}
