/*
 * Serves the GetProviderServices web method. It records the incoming message in the per-thread
 * request context, resolves a provider instance for it, and checks the SOAP caller against that
 * provider's authentication. Only then does it pass the message to the provider-services business
 * actions, and every path returns a message stamped with the server time.
 */
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Common.Messages;

namespace Garrirel.Integration.Server.WebServices
{
	/// <summary>
	/// The ProviderServicesServiceBase acts as the server-side equivalent of the ProviderServicesService.  The Abstract class provides method 
	/// wrappers for used on the client-side
	/// </summary>
	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public abstract class ProviderServicesServiceBase : WebServiceBase, IProviderServicesService
	{
		#region Methods

		#region Public Methods

		[System.Xml.Serialization.XmlInclude(typeof(ProviderServicesMessage))]
		[System.Web.Services.WebMethod]
		public ProviderServicesMessageBase GetProviderServices(ProviderServicesMessageBase message)
		{
			RequestContext.Message = message;
			// The using block disposes the provider instance after the call; a null instance is
			// allowed in C# and simply is not disposed.
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						ProviderServicesBusinessActions actions = new ProviderServicesBusinessActions((IProviderServicesFacade)providerInstance.BusinessFacade);
						message = actions.GetProviderServices(message);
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
