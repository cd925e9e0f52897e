/*
 * Runs provider-service lookups through a ProviderServicesProxy that is created on first use.
 * GetProviderServices prepares the message with _setupMessage and lets
 * InProcProxyManager._configureProxy create the proxy. It then calls the proxy and turns any
 * exception into a failure result on the message.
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
    public class ProviderServiceProxyManager : InProcProxyManager, IProviderServicesService
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ProviderServiceProxyManager(ProviderServiceBase providerService)
            : base(providerService)
        {
        }

        /// <summary>
        /// In proc downcallback for creating the proxy object
        /// </summary>
        protected override object _createProxy()
        {
            // InProcProxyManager._configureProxy calls this while _proxy is null. The new proxy
            // takes the credentials held at that moment and is kept in _proxy for later calls.
            return new ProviderServicesProxy(AssemblyName, UserCredentials);
        }


        public ProviderServicesMessageBase GetProviderServices(ProviderServicesMessageBase message)
        {
            // A null request is replaced by an empty ProviderServicesMessage and sent on, rather
            // than being rejected.
            if (message == null)
            {
                message = new ProviderServicesMessage();
            }

            // Need to do the following to comply with _configureProxy signature
            MessageBase tmpMsg = message;
            _setupMessage(ref tmpMsg);

            if (this._configureProxy(ref tmpMsg))
            {
                try
                {
                    message = ((ProviderServicesProxy)_proxy).GetProviderServices(message);
                }
                catch (Exception ex)
                {
                    // The assignment above never completed, so the failure fields below are set on
                    // the caller's request object, and that object is what gets returned.
                    Log.Exception(this, "GetProviderServices",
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
