/*
 * Handles tracker requests for tasks and templates in process. Every operation rejects a null
 * request by returning a new TrackerMessage marked Failure, without touching the proxy. Otherwise
 * it runs _setupMessage, lets InProcProxyManager._configureProxy create the TrackerProxy on first
 * use, and forwards the request. Any exception from the proxy is logged with the operation name
 * and reported as a failure on the request itself. All five operations share the one proxy held in
 * _proxy.
 */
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
	/// Implements the ITracker service methods over direct local 
	/// service invocation.
	/// </summary>
	public class TrackerProxyManager : InProcProxyManager, ITrackerService
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public TrackerProxyManager( ProviderServiceBase providerService)
			: base(providerService)
		{
		}

        /// <summary>
        /// In proc downcallback for creating the proxy object
        /// </summary>
        protected override object _createProxy()
        {
            // Called while _proxy is null. The proxy captures the AssemblyName and UserCredentials
            // present at that moment and serves every later operation.
            return new TrackerProxy(AssemblyName, UserCredentials);
        }


        ///<summary>
		/// Get the Tasks from Datasource.
		///</summary>
		public TrackerMessageBase GetTasks(TrackerMessageBase message)
		{
			if(message == null)
			{
				// For a null input the result is a fresh TrackerMessage with Result Failure,
				// ResultData "Null" and the localized "NullMessage" text. Callers can tell this
				// apart from an invocation failure, which uses "Invoke".
				message = new TrackerMessage();
				message.Result = MessageResult.Failure;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");

				return message;
			}
			
			// Need to do the following to comply with _configureProxy signature
			MessageBase tmpMsg = message;
			// _configureProxy takes a ref MessageBase, and a ref argument must have exactly that
			// type, so the typed request is copied to tmpMsg. The proxy call still passes message.
			_setupMessage(ref tmpMsg);

			// The InProcProxyManager override always returns true; it fetches capabilities only
			// when the proxy is first created.
			if (this._configureProxy(ref tmpMsg))
			{
				try
				{
					// A null reply from the proxy is returned as it is.
					message = ((TrackerProxy)_proxy).GetTasks(message);
				}
				catch(Exception ex)
				{
					Log.Exception(this, "GetTasks",
					EventType.ErrorEvent, "Service encountered an unexpected exception.",
					ex, AssemblyName, _providerService, _userCredentials);
				
					// The throwing call never assigned message, so these fields are written onto
					// the caller's request, which is then returned.
					message.Result = MessageResult.Failure;
					message.ResultData = "Invoke";
					message.ResultDetails = ex.Message;
				}
			}

			return message;
        }

		
       ///<summary>
		/// Get the templates from Datasource.
		///</summary>
		public TrackerMessageBase GetTemplates(TrackerMessageBase message)
		{
			if(message == null)
			{
				message = new TrackerMessage();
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
					// Runs the same sequence as GetTasks; only the proxy method and the name given
					// to Log.Exception differ.
					message = ((TrackerProxy)_proxy).GetTemplates(message);
				}
				catch(Exception ex)
				{
					Log.Exception(this, "GetTemplates",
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
		/// Create the task.
		///</summary>
		public TrackerMessageBase CreateTask(TrackerMessageBase message)
		{
			if(message == null)
			{
				message = new TrackerMessage();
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
					message = ((TrackerProxy)_proxy).CreateTask(message);
				}
				catch(Exception ex)
				{
					// Log.Exception receives the operation name along with the assembly name,
					// provider service and credentials, so the entry identifies which call failed
					// and in what context.
					Log.Exception(this, "CreateTask",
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
		/// Edit the task.
		///</summary>
		public TrackerMessageBase EditTask(TrackerMessageBase message)
		{
			// EditTask keeps the same null rule: nothing is sent, and a Failure message is
			// returned.
			if(message == null)
			{
				message = new TrackerMessage();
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
					message = ((TrackerProxy)_proxy).EditTask(message);
				}
				catch(Exception ex)
				{
					Log.Exception(this, "EditTask",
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
		/// Insert the task activity.
		///</summary>
		public TrackerMessageBase InsertTask(TrackerMessageBase message)
		{
			if(message == null)
			{
				message = new TrackerMessage();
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
					// InsertTask follows the same null check, setup, proxy call and failure
					// handling as the other operations, and uses the same cached proxy.
					message = ((TrackerProxy)_proxy).InsertTask(message);
				}
				catch(Exception ex)
				{
					Log.Exception(this, "InsertTask",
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
