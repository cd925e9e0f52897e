/*
 * Gives callers of the tracker service a result message for null input and for failed remote
 * calls. Each operation returns a failure message at once for a null request. Otherwise it passes
 * the request through the base class setup and configuration helpers, and calls the TrackerProxy
 * built by _createProxy only when configuration returns true. Exceptions from that call are logged
 * with the endpoint, provider service and credentials, then written onto the request as a failure.
 */
using System;
using System.Web.Services;	
using Microsoft.Web.Services2.Security;
using Microsoft.Web.Services2.Security.Tokens;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Services;
using Language = Garrirel.Integration.Framework.Localization.Language;

namespace Garrirel.Integration.Client.WebServices
{
	public class TrackerProxyManager : WebServiceProxyManager, ITrackerService
	{
		public TrackerProxyManager(ProviderServiceBase providerService) : base(providerService)
		{
		}

		/// <summary>
		/// Builds the proxy for ServiceUri; the operations cast _proxy back to TrackerProxy.
		/// </summary>
		protected override object _createProxy()
		{
			return new TrackerProxy(ServiceUri);
		}

		#region ITrackerService Members

		public TrackerMessageBase GetTasks( TrackerMessageBase message )
		{
			// A null request yields a new TrackerMessage marked Failure, with ResultData "Null"
			// and a localized reason, and the proxy is never touched.
			if( message == null )
			{
				message = new TrackerMessage();
				message.Result = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}
			// The helpers take a MessageBase by ref, hence the copy; the call below sends message,
			// not msgBase, so it relies on the helpers changing that object rather than replacing
			// the reference.
			MessageBase msgBase = message;
			_setupMessage(ref msgBase);

			// When this returns false, the request comes back unchanged by this method and no
			// remote call is made.
			if (_configureProxy(ref msgBase))
			{
				try
				{
					// If _proxy is not a TrackerProxy, the as cast gives null and the call throws
					// NullReferenceException, which the catch turns into an "Invoke" failure.
					message = (_proxy as TrackerProxy).GetTasks(message);
				}
				catch (Exception e)
				{
					// Because the assignment never completed, message still holds the caller's
					// request, so the failure, "Invoke" marker and exception text are set on that
					// object.
					Log.Exception(this, "GetTasks", EventType.Error, "Service encountered an unexpected exception.", e, ServiceUri, _providerService, _userCredentials);

					message.Result = MessageResult.Failure;
					message.ResultData = "Invoke";
					message.ResultDetails = e.Message;
				}
			}
			return message;
		}

		/// <summary>
		/// Same guard, setup and error handling as GetTasks; only the proxy method and logged
		/// operation name differ.
		/// </summary>
		public TrackerMessageBase GetTemplates( TrackerMessageBase message )
		{
			if( message == null )
			{
				message = new TrackerMessage();
				message.Result = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}
			MessageBase msgBase = message;
			_setupMessage(ref msgBase);

			if (_configureProxy(ref msgBase))
			{
				try
				{
					message = (_proxy as TrackerProxy).GetTemplates(message);
				}
				catch (Exception e)
				{
					Log.Exception(this, "GetTemplates", EventType.Error, "Service encountered an unexpected exception.", e, ServiceUri, _providerService, _userCredentials);

					message.Result = MessageResult.Failure;
					message.ResultData = "Invoke";
					message.ResultDetails = e.Message;
				}
			}
			return message;
		}

		/// <summary>
		/// Same pattern as GetTasks, sending the request to the proxy's CreateTask.
		/// </summary>
		public TrackerMessageBase CreateTask( TrackerMessageBase message )
		{
			if( message == null )
			{
				message = new TrackerMessage();
				message.Result = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}
			MessageBase msgBase = message;
			_setupMessage(ref msgBase);

			if (_configureProxy(ref msgBase))
			{
				try
				{
					message = (_proxy as TrackerProxy).CreateTask(message);
				}
				catch (Exception e)
				{
					Log.Exception(this, "CreateTask", EventType.Error, "Service encountered an unexpected exception.", e, ServiceUri, _providerService, _userCredentials);

					message.Result = MessageResult.Failure;
					message.ResultData = "Invoke";
					message.ResultDetails = e.Message;
				}
			}
			return message;
		}

		/// <summary>
		/// Same pattern as GetTasks, sending the request to the proxy's EditTask.
		/// </summary>
		public TrackerMessageBase EditTask( TrackerMessageBase message )
		{
			if( message == null )
			{
				message = new TrackerMessage();
				message.Result = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}
			MessageBase msgBase = message;
			_setupMessage(ref msgBase);

			if (_configureProxy(ref msgBase))
			{
				try
				{
					message = (_proxy as TrackerProxy).EditTask(message);
				}
				catch (Exception e)
				{
					Log.Exception(this, "EditTask", EventType.Error, "Service encountered an unexpected exception.", e, ServiceUri, _providerService, _userCredentials);

					message.Result = MessageResult.Failure;
					message.ResultData = "Invoke";
					message.ResultDetails = e.Message;
				}
			}
			return message;
		}

		/// <summary>
		/// Same pattern as GetTasks, sending the request to the proxy's InsertTask.
		/// </summary>
		public TrackerMessageBase InsertTask( TrackerMessageBase message )
		{
			if( message == null )
			{
				message = new TrackerMessage();
				message.Result = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString( "NullMessage" );
				return message;
			}
			MessageBase msgBase = message;
			_setupMessage(ref msgBase);

			if (_configureProxy(ref msgBase))
			{
				try
				{
					message = (_proxy as TrackerProxy).InsertTask(message);
				}
				catch (Exception e)
				{
					Log.Exception(this, "InsertTask", EventType.Error, "Service encountered an unexpected exception.", e, ServiceUri, _providerService, _userCredentials);

					message.Result = MessageResult.Failure;
					message.ResultData = "Invoke";
					message.ResultDetails = e.Message;
				}
			}
			return message;
		}

		#endregion
	}
}
