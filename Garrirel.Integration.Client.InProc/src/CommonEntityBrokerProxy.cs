/*
 * Exposes the common entity broker and document data operations in process. Every method passes
 * its own operation name and the caller's message to the inherited Invoke and returns the reply,
 * cast to the operation's declared message type where there is one. Both constructors fix the
 * service identity as IntegrationService.CommonEntityBroker, and the second hands the optional
 * user token on to the base class.
 */
using Garrirel.Integration.Common;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Client.InProc
{
    /// <summary>
    /// Implements the CommonEntityBroker service interface for in-proc access.
    /// </summary>
    public class CommonEntityBrokerProxy : InProcProxyBase, ICommonEntityBrokerService, IDocumentDataService, IIntegrationService
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CommonEntityBrokerProxy(string assemblyName)
            : base(IntegrationService.CommonEntityBroker, assemblyName)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CommonEntityBrokerProxy(string assemblyName, UserTokenBase userToken)
            : base(IntegrationService.CommonEntityBroker, assemblyName, userToken)
        {
        }

        #region IIntegrationService Members
        public MessageBase GetCapabilities(MessageBase message)
        {
            return base.Invoke("GetCapabilities", message);
        }

        public MessageBase Ping(MessageBase message)
        {
            return base.Invoke("Ping", message);
        }
        #endregion

        #region ICommonEntityBrokerService Members
        /// <summary>
        /// Invoke returns a MessageBase, so the cast to CommonEntityBrokerMessageBase throws
        /// InvalidCastException when the reply is of another type; a null reply passes through.
        /// </summary>
        public CommonEntityBrokerMessageBase GetEntity(CommonEntityBrokerMessageBase message)
        {
            return (CommonEntityBrokerMessageBase)Invoke("GetEntity", message);
        }

        public CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message)
        {
            return (CommonEntityBrokerMessageBase)Invoke("GetEntityList", message);
        }

        /// <summary>
        /// This operation uses EntitySynchronizationMessageBase rather than the broker message
        /// type, so the reply must be of that type for the cast to succeed.
        /// </summary>
        public EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message)
        {
            return (EntitySynchronizationMessageBase)Invoke("GetEntities", message);
        }

		public CommonEntityBrokerMessageBase Create(CommonEntityBrokerMessageBase message)
        {
            return (CommonEntityBrokerMessageBase)Invoke("Create", message);
        }

		public CommonEntityBrokerMessageBase Edit(CommonEntityBrokerMessageBase message)
        {
            return (CommonEntityBrokerMessageBase)Invoke("Edit", message);
        }

        /// <summary>
        /// Update works on EntityUpdateMessageBase, and as with the other typed operations the
        /// reply is cast back to the request's base type.
        /// </summary>
        public EntityUpdateMessageBase Update(EntityUpdateMessageBase message)
        {
            return (EntityUpdateMessageBase)Invoke("Update", message);
        }
        #endregion

        #region IDocumentDataService Members
        /// <summary>
        /// Document data needs no cast, so any MessageBase reply is returned exactly as received.
        /// </summary>
        public MessageBase GetDocumentData(MessageBase message)
        {
            return base.Invoke("GetDocumentData", message);
        }
        #endregion
    }
}
