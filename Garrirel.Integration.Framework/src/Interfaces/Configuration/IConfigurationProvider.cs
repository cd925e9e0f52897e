using System;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Framework.Interfaces.Configuration
{
    /// <summary>
    /// Interacts with the external calls required to modify, find and update 
    /// service provider configurations.
    /// </summary>
    /// <remarks>
    /// The assembly and namespace for the business interface can be stored
    /// on the configuration file so that non-client-server implementations of 
    /// this connectivity framework can still work, for example ASP.NET or SmartClients. 
    /// In these types of clients the configuration of the service provider will be 
    /// determined from the application configuration file but the connectivity will still 
    /// work.
    /// </remarks>
	public interface IConfigurationProvider : IDisposable
	{
		ProviderServiceListBase GetProviderServices();
        /// <summary>
        /// Overloads that take force let the caller ask for fresh values rather than earlier ones.
        /// </summary>
        ProviderServiceListBase GetProviderServices(bool force);
		SystemConfigurationBase GetSystemConfiguration();
        SystemConfigurationBase GetSystemConfiguration(bool force);
		/// <summary>
		/// The setters write back configurations previously fetched through the getters.
		/// </summary>
		void SetSystemConfiguration(SystemConfigurationBase systemConfiguration);
        void SetProviderServices(ProviderServiceListBase providerServices);
    }
}
