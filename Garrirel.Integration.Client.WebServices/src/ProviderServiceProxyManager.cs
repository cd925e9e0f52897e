/*
 * Wraps the provider services listing as a client call. The request is prepared, the shared proxy
 * configured, and ProviderServicesProxy.GetProviderServices invoked, with any exception logged and
 * copied onto the request as a failure.
 */
using System;

using Garrirel.Integration.Common.Messages;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Client.WebServices
{
	/// <summary>
	/// WebService client proxy manager to the provider services service.
	/// </summary>
	public class ProviderServiceProxyManager : WebServiceProxyManager, IProviderServicesService
	{
		public ProviderServiceProxyManager( ProviderServiceBase providerService ) : base( providerService )
		{ }

		/// <summary>
		/// Create a proxy object to be configured by the manager.
		/// </summary>
		protected override object _createProxy()
		{
			return new ProviderServicesProxy(ServiceUri);
		}

		/// <summary>
		/// Get the available provider services.
		/// </summary>
		public ProviderServicesMessageBase GetProviderServices( ProviderServicesMessageBase message )
		{
			// A null request is not refused here. A fresh ProviderServicesMessage is built and
			// sent instead, so a null caller still reaches the service.
			if ( message == null )
				message = new ProviderServicesMessage();

			MessageBase baseMessage = message;
			_setupMessage( ref baseMessage );

			if ( _configureProxy( ref baseMessage ) )
			{
				try
				{
					// This is reached only when _configureProxy returns true. The reply replaces
					// the request; if the call throws, the catch marks the request with ResultData
					// "Invoke".
					message = (_proxy as ProviderServicesProxy).GetProviderServices( message );
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "GetProviderServices", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}
	}
}
