/*
 * Reads and writes system configuration settings through a SystemConfigurationProxy built on
 * ServiceUri. Both calls take the same path: an empty message stands in for null, _setupMessage
 * prepares it, and the service is invoked only when _configureProxy returns true. A thrown
 * exception is logged at Fatal. It is then recorded on the request with Result Failure, ResultData
 * "Invoke" and the exception text, so callers read failure from the returned message rather than
 * catching.
 */
using System;

using Garrirel.Integration.Client.WebServices;

using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Localization;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Client.WebServices
{
	/// <summary>
	/// WebService client proxy manager to the SystemConfiguration service.
	/// </summary>
	public class SystemConfigurationProxyManager : WebServiceProxyManager, ISystemConfigurationService
	{
		public SystemConfigurationProxyManager( ProviderServiceBase providerService ) : base(providerService)
		{ }

		/// <summary>
		/// Create a proxy object to be configured by the manager.
		/// </summary>
		protected override object _createProxy()
		{
			return new SystemConfigurationProxy(ServiceUri);
		}

		/// <summary>
		/// Get a populated SystemConfigurationMessageBase message instance from the
		/// SystemConfiguration service.
		/// </summary>
		public SystemConfigurationMessageBase GetSystemConfigurationSettings( SystemConfigurationMessageBase message )
		{
			// A null request becomes a new SystemConfigurationMessage that still goes to the
			// service, so a null caller gets whatever the service returns for an empty request.
			if ( message == null )
				message = new SystemConfigurationMessage();

			MessageBase baseMessage = message;
			_setupMessage( ref baseMessage );

			// If configuration fails, the message is returned unsent, with no Failure marking
			// added here.
			if ( _configureProxy( ref baseMessage) )
			{
				try
				{
					message = (_proxy as SystemConfigurationProxy).GetSystemConfigurationSettings( message );
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "GetSystemConfigurationSettings", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}

		/// <summary>
		/// Sets the specified system configurations.
		/// </summary>
		/// <param name="message">The system configurations to set.</param>
		/// <returns>A populated system configurations message.</returns>
		public SystemConfigurationMessageBase SetSystemConfigurationSettings( SystemConfigurationMessageBase message )
		{
			// In the setter too, null becomes an empty SystemConfigurationMessage that is sent to
			// the service rather than refused.
			if ( message == null )
				message = new SystemConfigurationMessage();

			MessageBase baseMessage = message;
			_setupMessage( ref baseMessage );

			if ( _configureProxy( ref baseMessage) )
			{
				try
				{
					message = (_proxy as SystemConfigurationProxy).SetSystemConfigurationSettings( message );
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "SetSystemConfigurationSettings", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					// The exception struck before the assignment completed, so the caller's own
					// request is the one marked failed.
					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;

		}
	}
}
