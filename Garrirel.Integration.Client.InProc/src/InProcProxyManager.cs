using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Client.InProc
{
    /// <summary>
    /// Implements the in-proc proxy manager, which is responsible for the 
    /// caching and management of in-proc proxy instances.
    /// </summary>
    public abstract class InProcProxyManager : InProcProxyManagerBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected InProcProxyManager( ProviderServiceBase providerService)
            : base(providerService)
        {
            // in-process services do not need authentication - all the authentication is done in the client
            _noAuthentication = true;
        }

        /// <summary>
        /// In proc downcallback for setting up the proxy
        /// </summary>
        protected override bool _configureProxy(ref MessageBase message)
        {
            // The proxy is built once and reused by every later call on this manager, so user
            // credentials changed after the first call do not reach the existing proxy.
            if(_proxy == null)
            {
                _proxy = (InProcProxyBase)_createProxy();

                if(_serviceCapabilities == null)
                {
                    // Capabilities are fetched only once per manager, the first time the proxy is
                    // created, and kept for later calls.
                    _serviceCapabilities = base.GetCapabilities(new IntegrationMessage());
                }
            
                //
                // Do this at the proxy level also for completeness, although this should not be necessary in 
                // in-proc.
                //
                if (_windowsIntegratedAuthentication == true)
                {
                    // The identity is captured when the proxy is first created; a later change of
                    // Windows identity on the thread is not picked up.
                    this.UserCredentials = new UserToken(System.Security.Principal.WindowsIdentity.GetCurrent().Name,string.Empty,false,true);
                }
            }
            // Always true, so callers' success branches always run once the proxy exists.
            return true;
        }
    }
}
