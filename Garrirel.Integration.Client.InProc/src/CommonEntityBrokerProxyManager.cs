/*
 * Wraps each entity-broker and document-data call in a single pattern so that failures come back
 * as result fields on a message rather than as exceptions. Each public method first answers a null
 * request with a new failure message of the matching type. Otherwise it runs the inherited
 * _setupMessage and then _configureProxy on the request, and calls the same-named operation on the
 * CommonEntityBrokerProxy held in _proxy only when configuration returns true. Any exception from
 * that call is logged and written onto the request, which is then returned. The proxy itself comes
 * from the _createProxy override.
 */
using System;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Client.InProc
{
    /// <summary>
    /// Exposes ICommonEntityBrokerService and IDocumentDataService by forwarding to a
    /// CommonEntityBrokerProxy. Every forwarding method casts _proxy to that type, so those casts
    /// depend on _createProxy producing it.
    /// </summary>
    public class CommonEntityBrokerProxyManager : InProcProxyManager, ICommonEntityBrokerService, IDocumentDataService
    {
        /// <summary>
        /// The provider service goes to the base class; this class keeps no state of its own.
        /// </summary>
        public CommonEntityBrokerProxyManager(ProviderServiceBase providerService)
            : base(providerService)
        {
        }

        /// <summary>
        /// Builds the proxy from the inherited AssemblyName and UserCredentials. The casts of
        /// _proxy in every method below rely on this returning a CommonEntityBrokerProxy.
        /// </summary>
        protected override object _createProxy()
        {
            return (new CommonEntityBrokerProxy(AssemblyName, UserCredentials));
        }

        /// <summary>
        /// Returns a message in every path rather than throwing: a new failure message for null
        /// input, the proxy's reply on success, or the request with failure fields set.
        /// </summary>
        public CommonEntityBrokerMessageBase GetEntity(CommonEntityBrokerMessageBase message)
        {
            // A null request never reaches the proxy. A fresh CommonEntityBrokerMessage carries
            // ResultData "Null" so that callers can tell it apart from call failures, which use
            // "Invoke".
            if (message == null)
            {
                message = new CommonEntityBrokerMessage();
                message.Result = MessageResult.Failure;
                message.ResultData = "Null";
                message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
                return (message);
            }

            // A C# ref argument must be a variable of exactly the parameter's type, so the
            // derived-typed parameter is copied into a MessageBase local before it is passed by
            // reference.
            MessageBase tmp = message;

            this._setupMessage(ref tmp);

            // When configuration returns false, the proxy is not called and the request is
            // returned after setup, carrying whatever setup and configuration left on it.
            if (this._configureProxy(ref tmp))
            {
                try
                {
                    // On success the proxy's returned message replaces the request, so the caller
                    // may get back a different object than it passed in.
                    message = ((CommonEntityBrokerProxy) _proxy).GetEntity(message);
                }
                catch (Exception ex)
                {
                    // If the call throws, the assignment above never completes. The log entry and
                    // the failure fields therefore land on the original request object.
                    Log.Exception(this, "GetEntity", EventType.Error, "Service encountered an unexpected exception.", ex,
                                  this.AssemblyName, this._providerService, this._userCredentials);
                    message.Result = MessageResult.Failure;
                    // "Invoke" marks an exception during the proxy call, and ResultDetails carries
                    // the exception text instead of a localized string.
                    message.ResultData = "Invoke";
                    message.ResultDetails = ex.Message;
                }
            }

            return (message);
        }

        /// <summary>
        /// Follows the same pattern as GetEntity. The null case builds an
        /// EntitySynchronizationMessage so the result matches the declared return type.
        /// </summary>
        public EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message)
        {
            if (message == null)
            {
                message = new EntitySynchronizationMessage();
                message.Result = MessageResult.Failure;
                message.ResultData = "Null";
                message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
                return (message);
            }

            MessageBase tmp = message;

            this._setupMessage(ref tmp);

            if (this._configureProxy(ref tmp))
            {
                try
                {
                    message = ((CommonEntityBrokerProxy) _proxy).GetEntities(message);
                }
                catch (Exception ex)
                {
                    Log.Exception(this, "GetEntities", EventType.Error, "Service encountered an unexpected exception.", ex,
                                  this.AssemblyName, this._providerService, this._userCredentials);
                    message.Result = MessageResult.Failure;
                    message.ResultData = "Invoke";
                    message.ResultDetails = ex.Message;
                }
            }

            return (message);
        }

        /// <summary>
        /// Follows the same pattern as GetEntity, with CommonEntityBrokerMessage used for the null
        /// case.
        /// </summary>
        public CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message)
        {
            if (message == null)
            {
                message = new CommonEntityBrokerMessage();
                message.Result = MessageResult.Failure;
                message.ResultData = "Null";
                message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
                return (message);
            }

            MessageBase tmp = message;

            this._setupMessage(ref tmp);

            if (this._configureProxy(ref tmp))
            {
                try
                {
                    message = ((CommonEntityBrokerProxy) _proxy).GetEntityList(message);
                }
                catch (Exception ex)
                {
                    Log.Exception(this, "GetEntityList", EventType.Error, "Service encountered an unexpected exception.",
                                  ex, this.AssemblyName, this._providerService, this._userCredentials);
                    message.Result = MessageResult.Failure;
                    message.ResultData = "Invoke";
                    message.ResultDetails = ex.Message;
                }
            }

            return (message);
        }

        /// <summary>
        /// Follows the same pattern as GetEntity. Create faults are caught and logged under the
        /// name "Create" rather than propagated.
        /// </summary>
        public CommonEntityBrokerMessageBase Create(CommonEntityBrokerMessageBase message)
        {
            if (message == null)
            {
                message = new CommonEntityBrokerMessage();
                message.Result = MessageResult.Failure;
                message.ResultData = "Null";
                message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
                return (message);
            }

            MessageBase tmp = message;

            this._setupMessage(ref tmp);

            if (this._configureProxy(ref tmp))
            {
                try
                {
                    message = ((CommonEntityBrokerProxy) _proxy).Create(message);
                }
                catch (Exception ex)
                {
                    Log.Exception(this, "Create", EventType.Error, "Service encountered an unexpected exception.", ex,
                                  this.AssemblyName, this._providerService, this._userCredentials);
                    message.Result = MessageResult.Failure;
                    message.ResultData = "Invoke";
                    message.ResultDetails = ex.Message;
                }
            }

            return (message);
        }

        /// <summary>
        /// Follows the same pattern as GetEntity, forwarding to the proxy's Edit.
        /// </summary>
        public CommonEntityBrokerMessageBase Edit(CommonEntityBrokerMessageBase message)
        {
            if (message == null)
            {
                message = new CommonEntityBrokerMessage();
                message.Result = MessageResult.Failure;
                message.ResultData = "Null";
                message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
                return (message);
            }

            MessageBase tmp = message;

            this._setupMessage(ref tmp);

            if (this._configureProxy(ref tmp))
            {
                try
                {
                    message = ((CommonEntityBrokerProxy) _proxy).Edit(message);
                }
                catch (Exception ex)
                {
                    Log.Exception(this, "Edit", EventType.Error, "Service encountered an unexpected exception.", ex,
                                  this.AssemblyName, this._providerService, this._userCredentials);
                    message.Result = MessageResult.Failure;
                    message.ResultData = "Invoke";
                    message.ResultDetails = ex.Message;
                }
            }

            return (message);
        }

        /// <summary>
        /// The null case builds an EntityUpdateMessage, matching this method's declared return
        /// type.
        /// </summary>
        public EntityUpdateMessageBase Update(EntityUpdateMessageBase message)
        {
            if (message == null)
            {
                message = new EntityUpdateMessage();
                message.Result = MessageResult.Failure;
                message.ResultData = "Null";
                message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
                return (message);
            }

            MessageBase tmp = message;

            this._setupMessage(ref tmp);

            if (this._configureProxy(ref tmp))
            {
                try
                {
                    message = ((CommonEntityBrokerProxy) _proxy).Update(message);
                }
                catch (Exception ex)
                {
                    Log.Exception(this, "Update", EventType.Error, "Service encountered an unexpected exception.", ex,
                                  this.AssemblyName, this._providerService, this._userCredentials);
                    message.Result = MessageResult.Failure;
                    message.ResultData = "Invoke";
                    message.ResultDetails = ex.Message;
                }
            }

            return (message);
        }

        /// <summary>
        /// This method serves IDocumentDataService. A null request gets a plain IntegrationMessage
        /// because the contract only promises a MessageBase.
        /// </summary>
        public MessageBase GetDocumentData(MessageBase message)
        {
            if (message == null)
            {
                message = new IntegrationMessage();
                message.Result = MessageResult.Failure;
                message.ResultData = "Null";
                message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
                return (message);
            }

            MessageBase tmp = message;

            this._setupMessage(ref tmp);

            if (this._configureProxy(ref tmp))
            {
                try
                {
                    // Same cast as the entity methods, so document data also depends on
                    // _createProxy supplying a CommonEntityBrokerProxy.
                    message = ((CommonEntityBrokerProxy) _proxy).GetDocumentData(message);
                }
                catch (Exception ex)
                {
                    Log.Exception(this, "GetDocumentData", EventType.Error,
                                  "Service encountered an unexpected exception.", ex, this.AssemblyName,
                                  this._providerService, this._userCredentials);
                    message.Result = MessageResult.Failure;
                    message.ResultData = "Invoke";
                    message.ResultDetails = ex.Message;
                }
            }

            return (message);
        }
    }
}
