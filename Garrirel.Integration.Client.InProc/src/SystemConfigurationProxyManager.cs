/*
 * Serves system configuration get and set requests in process. Each method swaps a null request
 * for an empty SystemConfigurationMessage and runs _setupMessage. It then lets
 * InProcProxyManager._configureProxy create the SystemConfigurationProxy on first use before
 * calling it. Exceptions from the proxy are logged and written back as a failure on the request
 * instead of propagating.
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
    /// Implements the ISystemConfigurationService for in-proc access
    /// </summary>
    public class SystemConfigurationProxyManager : InProcProxyManager, ISystemConfigurationService
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SystemConfigurationProxyManager( ProviderServiceBase providerService)
            : base(providerService)
        {
        }

        /// <summary>
        /// In proc downcallback for creating the proxy object
        /// </summary>
        protected override object _createProxy()
        {
            // Called while _proxy is null. The new proxy gets the AssemblyName and UserCredentials
            // current at that time and is reused by every later call.
            return new SystemConfigurationProxy(AssemblyName, UserCredentials);
        }

        public SystemConfigurationMessageBase GetSystemConfigurationSettings(SystemConfigurationMessageBase message)
        {
            if(message == null)
            {
                // Unlike in TrackerProxyManager, a null request here is not reported as a failure;
                // it is sent on as an empty message.
                message = new SystemConfigurationMessage();
            }

            // Need to do the following to comply with _configureProxy signature
            
            MessageBase tmpMsg = message;

            // A ref argument must be a variable of exactly type MessageBase, so the typed request
            // is copied into tmpMsg. The proxy call below still passes message itself.
            _setupMessage(ref tmpMsg);

            // The InProcProxyManager override returns true once the proxy exists, so this block
            // runs on every call.
            if (this._configureProxy(ref tmpMsg))
            {
                try
                {
                    message = ((SystemConfigurationProxy)_proxy).GetSystemConfigurationSettings(message);
                }
                catch(Exception ex)
                {
                    Log.Exception(this, "GetSystemConfigurationSettings",
                    				EventType.ErrorEvent, "Service encountered an unexpected exception.",
                    				ex, AssemblyName, _providerService, _userCredentials);
                    
                    // The call above threw before assigning, so these fields are set on the
                    // caller's request, which then becomes the return value. ResultData "Invoke"
                    // marks a failure during the proxy call.
                    message.Result = MessageResult.Failure;
                    message.ResultData = "Invoke";
                    message.ResultDetails = ex.Message;
                }
            }

            return message;
        }

        public SystemConfigurationMessageBase SetSystemConfigurationSettings(SystemConfigurationMessageBase message)
        {
            if(message == null)
            {
                message = new SystemConfigurationMessage();
            }

            // Need to do the following to comply with _configureProxy signature

            MessageBase tmpMsg = message;
            
            // Follows the same setup sequence as the getter, and shares the proxy cached in _proxy
            // with it.
            _setupMessage(ref tmpMsg);

            if (this._configureProxy(ref tmpMsg))
            {
                try
                {
                    message = ((SystemConfigurationProxy)_proxy).SetSystemConfigurationSettings(message);
                }
                catch(Exception ex)
                {
                    Log.Exception(this, "SetSystemConfigurationSettings",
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
