/*
 * Gives in-process access to the system configuration service. Reads and writes of configuration
 * settings, along with capabilities and ping, each pass their operation name and the caller's
 * message to the inherited Invoke. SystemConfigurationProxyManager creates this proxy and calls
 * it.
 */
using Garrirel.Integration.Common;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Client.InProc
{
    /// <summary>
    /// Implements the SystemConfigurationProxy interface for in-proc access
    /// </summary>
    public class SystemConfigurationProxy : InProcProxyBase, ISystemConfigurationService, IIntegrationService
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SystemConfigurationProxy(string assemblyName)
            : base(IntegrationService.SystemConfiguration, assemblyName)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SystemConfigurationProxy(string assemblyName, UserTokenBase userToken)
            : base(IntegrationService.SystemConfiguration, assemblyName, userToken)
        {
        }

        #region IIntegrationService Members
        /// <summary>
        /// GetCapabilities and Ping return the untyped reply exactly as received.
        /// </summary>
        public MessageBase GetCapabilities(MessageBase message)
        {
            return base.Invoke("GetCapabilities", message);
        }

        public MessageBase Ping(MessageBase message)
        {
            return base.Invoke("Ping", message);
        }
        #endregion

        #region ISystemConfigurationService Members
        public SystemConfigurationMessageBase GetSystemConfigurationSettings(SystemConfigurationMessageBase message)
        {
            // The reply is cast to SystemConfigurationMessageBase. A reply of another type throws
            // InvalidCastException, while null passes through.
            return (SystemConfigurationMessageBase)base.Invoke("GetSystemConfigurationSettings", message);
        }

        public SystemConfigurationMessageBase SetSystemConfigurationSettings(SystemConfigurationMessageBase message)
        {
            // Follows the same pattern as the getter; only the operation name string given to
            // Invoke tells the two calls apart.
            return (SystemConfigurationMessageBase)base.Invoke("SetSystemConfigurationSettings", message);
        }
        #endregion
    }
}
