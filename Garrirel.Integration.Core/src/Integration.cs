/*
 * Holds one process-wide integration object that exposes five lazily created service managers,
 * builds empty messages for each integration service and owns startup and shutdown. A caller must
 * first run Initialize, which records the user context, sets up the language and help resources,
 * chains a local configuration provider around a central one and loads system and provider
 * configuration. Only after that does it mark the singleton as initialized, and the manager
 * properties throw until then. A single lock object guards both the singleton and every manager's
 * first creation. Dispose undoes the configuration and synchronization setup only when
 * initialization had completed, and releases the UI resources and log on every call.
 */
using System;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.ServiceManagers;
using Garrirel.Integration.Framework.Storage;
using Garrirel.Integration.Core.ServiceManagers;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Core
{
   
    /// <summary>
    /// Sealed with a private constructor, so Instance and Initialize are the only ways to reach an
    /// object, and both return the same one.
    /// </summary>
    public sealed class Integration : IIntegration, IDisposable
    {


        #region member properties ...
        // Singleton instance..
        private static Integration instance;
		// Ensure post init members are only accessible from post init (see accessors for service managers)
        private EntityServiceManager _entityServiceManager;
        /// <summary>
        /// Each manager field is filled once by its property and never cleared, so a manager lives
        /// as long as the singleton, even across Dispose.
        /// </summary>
        private TrackerServiceManager _trackerServiceManager;
        private ConfigurationServiceManager _configurationServiceManager;
        private AccountsServiceManager _accountsServiceManager;
        private IntegrationServiceManager _integrationServiceManager;
                
		//	This lets us be certain initialize has been called before using the rest of functionality in interop.
        private bool _initialized = false;
        #endregion

        #region instance ...
        public static Integration Instance
        {
            get 
            {
                // if the singleton has not been created
                if (instance == null)
                {
                    // Lock to ensure only a single thread creats one instance.
                    lock(padlock)
                    {
                        // The second check inside the lock stops a thread that waited on padlock
                        // from replacing an instance another thread has just assigned.
                        if (instance == null)
                        {
                            instance = new Integration();
                        }
                    }
                }
                
                return instance;
            }
        }

        /// <summary>
        /// Shared by Instance and all five manager getters, so the first creation of any manager
        /// waits on any other creation in progress.
        /// </summary>
        private static readonly object padlock = new object();

		/// <summary>
		/// Does no work; managers are built on first access and configuration is loaded by
		/// Initialize.
		/// </summary>
		private Integration() {}
        #endregion

        #region properties ...
        public ITrackerServiceManager TrackerServiceManager
        {
            get
            {
				// Also throws after an Initialize call that failed, because the flag is set only
				// at the very end of Initialize.
				if (!_initialized) throw new System.ApplicationException("You must Initialize Integration before accessing service managers.");

                // Only the first reader pays for the lock; later reads return the stored manager
                // without locking.
                if (_trackerServiceManager == null)
                {
                    lock (padlock)
                    {
                        if (_trackerServiceManager == null)
                        {
                            _trackerServiceManager = new TrackerServiceManager();
                        }
                    }
                }
                return _trackerServiceManager;
            }
        }

        public IEntityServiceManager EntityServiceManager
        {
            get
            {
				if (!_initialized) throw new System.ApplicationException("You must Initialize Integration before accessing service managers.");

                if (_entityServiceManager == null)
                {
                    lock (padlock )
                    {
                        if (_entityServiceManager == null)
                        {
                            _entityServiceManager = new EntityServiceManager();
                        }
                    }
                }
                return _entityServiceManager;
            }
        }

        public IConfigurationServiceManager ConfigurationServiceManager
        {
            get
            {
				if (!_initialized) throw new System.ApplicationException("You must Initialize Integration before accessing service managers.");

                if (_configurationServiceManager == null)
                {
                    lock (padlock )
                    {
                        if (_configurationServiceManager == null)
                        {
                            _configurationServiceManager = new ConfigurationServiceManager();
                        }
                    }
                }
                return _configurationServiceManager;
            }
        }

        public IAccountsServiceManager AccountsServiceManager
        {
            get
            {
				if (!_initialized) throw new System.ApplicationException("You must Initialize Integration before accessing service managers.");

	            if (_accountsServiceManager == null)
                {
                    lock(padlock)
                    {
                        if (_accountsServiceManager == null)
                        {
                            _accountsServiceManager = new AccountsServiceManager();
                        }
                    }
                }
                return _accountsServiceManager;
            }
        }

        /// <summary>
        /// Follows the same lazy, lock-guarded pattern as the other managers.
        /// </summary>
        public IIntegrationServiceManager Manager
        {
            get
            {
				if (!_initialized) throw new System.ApplicationException("You must Initialize Integration before accessing service managers.");

                if (_integrationServiceManager == null)
                {
                    lock (padlock)
                    {
                        if (_integrationServiceManager == null)
                        {
                            _integrationServiceManager = new IntegrationServiceManager();
                        }
                    }
                }
                return _integrationServiceManager;
            }
        }
        #endregion

        /// <summary>
        /// Creates new message instances of the correct type based on IntegrationService.
        /// </summary>
        /// <param name="serviceMessage">The service to create the implementation message for.</param>
        /// <returns>New message instance.</returns>
        public MessageBase CreateMessage(IntegrationService serviceMessage)
        {
            // For example, IntegrationService.Tracker yields a new TrackerMessage; every call
            // returns a fresh object.
            switch (serviceMessage)
            {
                case IntegrationService.Tracker:
                    return new TrackerMessage();
                case IntegrationService.AccountsData:
                    return new AccountsDataMessage();
                case IntegrationService.EntityBroker:
                    return new CommonEntityBrokerMessage();
                case IntegrationService.ProviderServices:
                    return new ProviderServicesMessage();
                case IntegrationService.SystemConfiguration:
                    return new SystemConfigurationMessage();
                default:
                    // Any service value not listed here gives null, so callers must check the
                    // result before use.
                    return null;
            }
        }

        #region Initialize Method ...
        /// <summary>
        /// Static, and it returns the singleton; calling it again reruns every step on the same
        /// instance.
        /// </summary>
        public static Integration Initialize(IUserContextProvider userContextProvider)
        {
			try 
			{
            #region Initialize Validations...
            // Nothing has been changed yet when this throws, and the catch below logs and rethrows
            // it.
            if (userContextProvider == null) throw new Exception("Initialize must be called with a valid UserContextProvider");
            #endregion

            // The log gets the product name before any later step can fail and be logged.
            Log.ProductName = userContextProvider.ProductName;

            InitializeUI();

            #region Finish Initializing IntegrationManager...
            IntegrationManager.Instance.SetUserContextProvider(userContextProvider);
            LocalConfigurationProvider localConfigurationProvider = new LocalConfigurationProvider();
            #endregion

            CentralConfigurationProvider centralConfigurationProvider = new CentralConfigurationProvider();

            #region Load configuration providers ...
            // The local provider is registered first, so the GetConfigurationProvider calls below
            // return it and go through the central provider it wraps.
            IntegrationManager.Instance.SetConfigurationProvider(localConfigurationProvider);
            // The central provider loads its own system configuration directly before it is
            // wrapped.
            centralConfigurationProvider.GetSystemConfiguration();
            //	The local configuration provider wraps the central configuration provider.
            localConfigurationProvider.WrappedConfigurationProvider = centralConfigurationProvider;
            //	Load system and provider configuration.
            IntegrationManager.Instance.GetConfigurationProvider().GetSystemConfiguration(true);
            // Once both loads succeed, the flag below unlocks the manager properties.
            IntegrationManager.Instance.GetConfigurationProvider().GetProviderServices(true);
            #endregion


            //	This lets us be certain initialize has been called before using the rest of functionality in interop.
            Instance._initialized = true;

            //  Return singleton instance of initialized Integration object for user to add service provider components to.
            return Instance;
            }
			catch (Exception ex)
			{
				// On any failure the error is logged and rethrown, and _initialized keeps its
				// previous value.
				Log.Exception("Integration", "Initialize", EventType.ExceptionThrown, "Failed to initialize", ex);
				throw ex;
			}

        }

        /// <summary>
        /// Public and static, so language and help resources can be prepared without a full
        /// Initialize; Dispose releases them.
        /// </summary>
        public static void InitializeUI()
        {
            Language.Initialize();
            HelpFile.Initialize();
        }
        #endregion Initialize Method

        #region dispose ...
        /// <summary>
        /// Can be called from user code or from the finalizer below.
        /// </summary>
        public void Dispose()
        {
			// Removes the Integration per data folder if we are connected to one
			DisposableObjects.Dispose();
			// Close the proxy manager to ensure storage is flushed to disk.

			if (Instance._initialized)
			{
                ((SynchronizationMessageRepository)EntityServiceManager.SynchronizationQueue).Dispose();
				// The cast throws InvalidCastException if the provider is not a
				// ConfigurationProvider.
				ConfigurationProvider configurationProvider = (ConfigurationProvider)ConfigurationServiceManager.GetConfigurationProvider();
				configurationProvider.Dispose();
				// Clearing the flag makes a repeated Dispose skip this teardown and makes the
				// manager properties throw again.
				Instance._initialized = false;
			}
            // Language, help and log are released on every call, whether or not initialization had
            // completed.
            Language.Dispose();
            HelpFile.Dispose();
			Log.Dispose();
            // Stops the finalizer from running Dispose a second time once it has been called
            // directly.
            GC.SuppressFinalize(this);
        }

        ~Integration()
        {
            try
            {
                // Any exception is swallowed here, because an unhandled exception on the finalizer
                // thread would end the process.
                Dispose();
            }
            catch{}
        }
        #endregion
    }
}
