/*
 * Tests the configuration providers against files under a temporary root, which each test points
 * the static storage locations at before any provider is made. For the central provider, the list
 * of central services is stored first through a provider of its own. A second provider then writes
 * the configuration, and a third reads it back, so the value must have gone through storage. One
 * test shows that once those services stop answering, the last good provider services and
 * configuration are still given out while a save fails. The local test has two providers share one
 * file and waits for the first to pick up the second's write.
 */
using System;
using System.IO;
using Garrirel.Integration.Common;
using Garrirel.Integration.Core;
using Garrirel.Integration.Framework.Storage;
using IntegrationProvider;
using Xunit;

namespace Tests.Integration
{
    /// <summary>The central configuration provider over the configuration service that the central services name.</summary>
    [Collection("IntegrationUI")]
    public class CentralConfigurationTests
    {
        [Fact]
        public void TheConfigurationSetThroughTheCentralProviderIsWhatItThenGivesBack()
        {
            // A folder named with a new GUID keeps runs apart; the two storage locations are
            // static and are set inside it first.
            string root = Path.Combine(Path.GetTempPath(), "CentralConfigurationTests-" + Guid.NewGuid().ToString("N"));
            StorageLocations.UserApplicationData = Path.Combine(root, "user");
            StorageLocations.CommonApplicationData = Path.Combine(root, "common");
            // A random state value means a default or stale configuration cannot pass the final
            // check.
            string state = Guid.NewGuid().ToString();
            // The central services are written through a provider of their own: writing them raises the file watcher's
            // DataModified, which clears the writing provider's cached configuration on another thread.
            using (CentralConfigurationProvider central = new CentralConfigurationProvider())
                central.SetCentralServices(Store.CentralServices());
            // A fresh provider, made after the writing one is disposed, so its reads and writes do
            // not meet a cache being cleared on the watcher's thread.
            using (CentralConfigurationProvider central = new CentralConfigurationProvider())
            {
                SystemConfiguration configuration = (SystemConfiguration)central.GetSystemConfiguration(true);
                configuration.Synchronization.Behaviour.LastKnownStateIdentifier = state;
                central.SetSystemConfiguration(configuration);
            }
            // A third provider has no cache from the write, so what it answers comes from what was
            // stored.
            using (CentralConfigurationProvider central = new CentralConfigurationProvider())
            {
                Assert.Equal(state, ((SystemConfiguration)central.GetSystemConfiguration(true)).Synchronization.Behaviour.LastKnownStateIdentifier);
            }
            Directory.Delete(root, true);
        }

        [Fact]
        public void TheCentralServicesAreNullBeforeAListIsStored()
        {
            string root = Path.Combine(Path.GetTempPath(), "CentralConfigurationTests-" + Guid.NewGuid().ToString("N"));
            StorageLocations.UserApplicationData = Path.Combine(root, "user");
            StorageLocations.CommonApplicationData = Path.Combine(root, "common");
            // The central services file is there, as an installation leaves it, with no list in it yet.
            Directory.CreateDirectory(Path.GetDirectoryName(StorageLocations.CentralServices));
            // A single newline is the empty file; the provider must answer null for it rather than
            // fail.
            File.WriteAllText(StorageLocations.CentralServices, Environment.NewLine);
            using (CentralConfigurationProvider central = new CentralConfigurationProvider())
                Assert.Null(central.GetCentralServices());
            Directory.Delete(root, true);
        }

        [Fact]
        public void WhileTheCentralServicesFailTheLastGoodOnesStandAndASaveIsReported()
        {
            string root = Path.Combine(Path.GetTempPath(), "CentralConfigurationTests-" + Guid.NewGuid().ToString("N"));
            StorageLocations.UserApplicationData = Path.Combine(root, "user");
            StorageLocations.CommonApplicationData = Path.Combine(root, "common");
            using (CentralConfigurationProvider central = new CentralConfigurationProvider())
                central.SetCentralServices(Store.CentralServices());
            using (CentralConfigurationProvider central = new CentralConfigurationProvider())
            {
                SystemConfiguration configuration = (SystemConfiguration)central.GetSystemConfiguration(true);
                configuration.Synchronization.Behaviour.LastKnownStateIdentifier = "saved";
                central.SetSystemConfiguration(configuration);
                // Fetched once while the services still answer, so there are provider services on
                // hand to fall back to later.
                central.GetProviderServices(true);
            }
            // Then the central services name services that no one answers at.
            ProviderServiceList services = new ProviderServiceList();
            // Both services the central provider reads through are pointed at a web service
            // endpoint where nothing answers, so every call to them fails.
            foreach (Garrirel.Integration.Framework.IntegrationService service in new[] { Garrirel.Integration.Framework.IntegrationService.SystemConfiguration, Garrirel.Integration.Framework.IntegrationService.ProviderServices })
                services.Add(new ProviderService(Store.ApplicationName, Store.InstanceIdentifier, Store.ApplicationName, service, Garrirel.Integration.Framework.Transport.WebService, "http://127.0.0.1:1/Service.asmx"));
            using (CentralConfigurationProvider central = new CentralConfigurationProvider())
                central.SetCentralServices(services);
            using (CentralConfigurationProvider central = new CentralConfigurationProvider())
            {
                // Though the services fail, the provider services fetched earlier are still given
                // out.
                Assert.NotEmpty(central.GetProviderServices(true));
                SystemConfiguration configuration = (SystemConfiguration)central.GetSystemConfiguration(true);
                // The configuration read is the one saved while the services answered.
                Assert.Equal("saved", configuration.Synchronization.Behaviour.LastKnownStateIdentifier);
                configuration.Synchronization.Behaviour.LastKnownStateIdentifier = "unsaved";
                // The failed save is reported as a thrown exception; ThrowsAny accepts any
                // exception type.
                Assert.ThrowsAny<Exception>(() => central.SetSystemConfiguration(configuration));
            }
            // The folder stays: the integration's log, first written in this test, goes on writing there.
        }

        [Fact]
        public void TheLocalConfigurationFollowsItsFileWhenAnotherProviderStoresIt()
        {
            string root = Path.Combine(Path.GetTempPath(), "LocalConfigurationTests-" + Guid.NewGuid().ToString("N"));
            StorageLocations.UserApplicationData = Path.Combine(root, "user");
            StorageLocations.CommonApplicationData = Path.Combine(root, "common");
            string state = Guid.NewGuid().ToString();
            using (LocalConfigurationProvider local = new LocalConfigurationProvider())
            {
                // The first read writes the default configuration file that both providers then
                // share.
                local.GetSystemConfiguration(true);
                // Past the quarter second in which the provider's own write of its default is ignored.
                System.Threading.Thread.Sleep(500);
                // A second provider over the same file stores the change, which the first must
                // notice through its watcher.
                using (LocalConfigurationProvider other = new LocalConfigurationProvider())
                {
                    SystemConfiguration changed = (SystemConfiguration)other.GetSystemConfiguration(true);
                    changed.Synchronization.Behaviour.LastKnownStateIdentifier = state;
                    other.SetSystemConfiguration(changed);
                }
                SystemConfiguration configuration = (SystemConfiguration)local.GetSystemConfiguration();
                // The watcher reloads on another thread, so this polls up to 100 times at 100 ms,
                // about ten seconds, and stops as soon as the new state shows.
                for (int wait = 0; wait < 100 && configuration.Synchronization.Behaviour.LastKnownStateIdentifier != state; wait++)
                {
                    System.Threading.Thread.Sleep(100);
                    configuration = (SystemConfiguration)local.GetSystemConfiguration();
                }
                Assert.Equal(state, configuration.Synchronization.Behaviour.LastKnownStateIdentifier);
            }
            Directory.Delete(root, true);
        }
    }
}
