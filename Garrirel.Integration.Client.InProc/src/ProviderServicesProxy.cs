using Garrirel.Integration.Common;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Client.InProc
{
    /// <summary>
    /// Implements the interface to the Provider Service
    /// </summary>
    public class ProviderServicesProxy : InProcProxyBase, IProviderServicesService, IIntegrationService
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ProviderServicesProxy(string assemblyName)
            : base(IntegrationService.ProviderServices, assemblyName)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProviderServicesProxy(string assemblyName, UserTokenBase userToken)
            : base(IntegrationService.ProviderServices, assemblyName, userToken)
        {
        }

        #region IIntegrationService Members
        /// <summary>
        /// Gets the capabilities for Provider.
        /// </summary>
        public MessageBase GetCapabilities(MessageBase message)
        {
            // The operation is selected by name, so this string must match the service method name
            // exactly.
            return base.Invoke("GetCapabilities", message);
        }

        /// <summary>
        /// Test Connectivity.
        /// </summary>
        public MessageBase Ping(MessageBase message)
        {
            return base.Invoke("Ping", message);
        }
        #endregion

        #region IProviderServices Members
        /// <summary>
        /// Gets the list of Provider Services.
        /// </summary>
        public ProviderServicesMessageBase GetProviderServices(ProviderServicesMessageBase message)
        {
            // The cast throws if the service replies with a message that is not a
            // ProviderServicesMessageBase.
            return (ProviderServicesMessageBase)base.Invoke("GetProviderServices", message);
        }

        #endregion
    }
}
