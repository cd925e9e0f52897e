/*
 * Gathers the integration, configuration, entity, accounts and tracker service managers behind one
 * disposable entry point, each exposed read-only.
 */
using System;
using Garrirel.Integration.Framework.Interfaces.ServiceManagers;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IIntegration : IDisposable
    {
        IIntegrationServiceManager Manager { get; }
        IConfigurationServiceManager ConfigurationServiceManager { get; }
        IEntityServiceManager EntityServiceManager { get; }
        IAccountsServiceManager AccountsServiceManager { get; }
        ITrackerServiceManager TrackerServiceManager { get; }
    }
}
