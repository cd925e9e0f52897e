/*
 * Wraps the entity broker and document data operations as client calls that report failure inside
 * the returned message instead of throwing. Every public method takes the same path. A null
 * request gets a new failure message. Otherwise the message is prepared by _setupMessage and the
 * shared _proxy is configured by _configureProxy. Only when that returns true is the matching
 * CommonEntityBrokerProxy operation invoked. An exception from that call is logged at Fatal and
 * copied onto the request.
 */
using System;

using Garrirel.Integration.Client.WebServices;

using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Client.WebServices
{
	/// <summary>
	/// WebService client proxy manager to the common data provider service.
	/// </summary>
	public class CommonEntityBrokerProxyManager : WebServiceProxyManager, 
		ICommonEntityBrokerService, 
		IDocumentDataService
	{

		/// <summary>
		/// The provider service goes to the base manager, which holds the _providerService later
		/// written to the log.
		/// </summary>
		public CommonEntityBrokerProxyManager( ProviderServiceBase providerService ) : base( providerService )
		{ }

		/// <summary>
		/// Create a proxy object to be configured by the manager.
		/// </summary>
		protected override object _createProxy()
		{
			// Supplies the object the methods below reach through _proxy, bound to ServiceUri as
			// it stands when the proxy is created.
			return new CommonEntityBrokerProxy(ServiceUri);
		}

		/// <summary>
		/// Get an populated CommonEntityBrokerMessageBase message instance from the
		/// common data provider service.
		/// </summary>
		public Garrirel.Integration.Framework.Base.Messages.CommonEntityBrokerMessageBase GetEntity( CommonEntityBrokerMessageBase message )
		{
			// A null request is answered locally with a new CommonEntityBrokerMessage. It carries
			// Result Failure, ResultData "Null" and the localized NullMessage text, so a caller
			// can tell it apart from a failed remote call, which uses "Invoke".
			if ( message == null )
			{
				message = new CommonEntityBrokerMessage();
				message.Result     = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}

			// _setupMessage and _configureProxy take a MessageBase by ref, so the request goes
			// through a base-typed local; the proxy call below is still handed message, not
			// baseMessage.
			MessageBase baseMessage = message;
			_setupMessage( ref baseMessage );

			// When _configureProxy returns false the service is not called, and the request comes
			// back in whatever state the two setup calls left it.
			if ( _configureProxy( ref baseMessage) )
			{
				try
				{
					// On success the service's reply replaces the request, so the returned object
					// differs from the caller's. If _proxy is not a CommonEntityBrokerProxy, the
					// as-cast yields null and the call throws into the catch.
					message = (_proxy as CommonEntityBrokerProxy).GetEntity( message );
				}
				catch ( Exception ex )
				{
					// Any exception, transport error or SOAP fault alike, is logged at Fatal with
					// the URI, provider service and credentials rather than rethrown.
					Log.Exception( this, "GetEntity", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					// The assignment above never completed, so these failure fields land on the
					// caller's own request object.
					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}

		/// <summary>
		/// Get an populated EntitySynchronizationMessageBase message instance from the
		/// common data provider service.
		/// </summary>
		public EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message)
		{
			if (message == null)
			{
				// The null case here answers with an EntitySynchronizationMessage, matching this
				// method's message type.
				message = new EntitySynchronizationMessage();
				message.Result     = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
				return message;
			}

			MessageBase baseMessage = message;
			_setupMessage(ref baseMessage);

			if (_configureProxy(ref baseMessage)) 
			{
				try
				{
					// The reply replaces the request only if the call returns; otherwise the catch
					// marks the original request.
					message = ( _proxy as CommonEntityBrokerProxy).GetEntities( message );
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "GetEntities", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}

        /// <summary>
		/// List a number of entities from the common data provider.
		/// </summary>
		public CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message)
		{
			if ( message == null )
			{
				message = new CommonEntityBrokerMessage();
				message.Result     = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}

			MessageBase baseMessage = message;
			_setupMessage( ref baseMessage );

			if ( _configureProxy( ref baseMessage) )
			{
				try
				{
					message = ( _proxy as CommonEntityBrokerProxy).GetEntityList( message );
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "GetEntityList", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}

		/// <summary>
		/// Create an entity using the given message to the common data provider service.
		/// </summary>
		public Garrirel.Integration.Framework.Base.Messages.CommonEntityBrokerMessageBase Create( CommonEntityBrokerMessageBase message )
		{
			if ( message == null )
			{
				// A null request sends nothing to the service, so no entity is created. Edit and
				// Update below behave the same way.
				message = new CommonEntityBrokerMessage();
				message.Result     = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}

			MessageBase baseMessage = message;
			_setupMessage( ref baseMessage );

			if ( _configureProxy( ref baseMessage) )
			{
				try
				{
					message = ( _proxy as CommonEntityBrokerProxy).Create( message );
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "Create", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}

		/// <summary>
		/// Edit an entity using the given message to the common data provider service.
		/// </summary>
		public Garrirel.Integration.Framework.Base.Messages.CommonEntityBrokerMessageBase Edit( CommonEntityBrokerMessageBase message )
		{
			if ( message == null )
			{
				message = new CommonEntityBrokerMessage();
				message.Result     = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}

			MessageBase baseMessage = message;
			_setupMessage( ref baseMessage );

			if ( _configureProxy( ref baseMessage) )
			{
				try
				{
					message = ( _proxy as CommonEntityBrokerProxy).Edit( message );
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "Edit", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}

		/// <summary>
		/// Update an entity using the given message to the common data provider service.
		/// </summary>
		public EntityUpdateMessageBase Update( EntityUpdateMessageBase message )
		{
			if ( message == null )
			{
				// Update uses EntityUpdateMessage for both its request type and its null-case
				// reply.
				message = new EntityUpdateMessage();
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
					message = ( _proxy as CommonEntityBrokerProxy).Update( message );
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "Update", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}

		/// <summary>
		/// Retrieves a specified document's binary data from the common data provider.
		/// </summary>
		/// <param name="message">The message describing the requested document.</param>
		/// <returns>Returns the document data of a file that exists in the common data provider.</returns>
		public MessageBase GetDocumentData(MessageBase message)
		{
			if ( message == null )
			{
				// This method accepts any MessageBase, and its null case builds an
				// EntityUpdateMessage to carry the Failure result.
				message = new EntityUpdateMessage();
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
					// The reply comes back typed only as MessageBase, and any narrower type is
					// left for the caller to check.
					message = (_proxy as CommonEntityBrokerProxy).GetDocumentData( message );
				}
				catch ( Exception ex )
				{
					Log.Exception( this, "GetDocumentData", Framework.EventType.Fatal, "WebService encountered an unexpected exception.", ex, ServiceUri, _providerService, _userCredentials );

					message.Result    		 = MessageResult.Failure;
					message.ResultData       = "Invoke";
					message.ResultDetails    = ex.Message;
				}
			}

			return message;
		}
	}
}
