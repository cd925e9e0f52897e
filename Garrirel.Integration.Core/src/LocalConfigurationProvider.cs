/*
 * Configuration provider backed by two storage files: one holds the provider-service list and one
 * holds the system configuration. Its four base-class hooks read and write those files directly.
 * Change notifications from either file overwrite the cached objects in the base class, so later
 * unforced reads see the new data without reloading. Dispose releases both files and then the
 * wrapped provider, and a disposing flag turns repeat calls, including the one from the finalizer,
 * into no-ops.
 */
using System;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Storage;

namespace Garrirel.Integration.Core
{
	public class LocalConfigurationProvider : ConfigurationProvider
	{
		protected IStorage _providers;
		protected IStorage _configuration;
		public LocalConfigurationProvider() : base()
		{			
			_name = "local";			
			_providers = new StorageFile(StorageLocations.LocalProviders,typeof(ProviderServicesMessage));					
			_configuration = new StorageFile(StorageLocations.LocalConfiguration,typeof(SystemConfigurationMessage));			
			// The handlers are attached after both files are created, so either handler can read
			// its file as soon as it fires.
			_providers.DataModified += new StorageEvent(_providers_DataModified);
			_configuration.DataModified += new StorageEvent(_configuration_DataModified);
		}
        /// <summary>
        /// Same storage setup as the parameterless constructor, with the wrapped provider passed to
        /// the base.
        /// </summary>
        public LocalConfigurationProvider(ConfigurationProvider wrappedConfigurationProvider) : base(wrappedConfigurationProvider)
        {
            _providers = new StorageFile(StorageLocations.LocalProviders, typeof(ProviderServicesMessage));
            _configuration = new StorageFile(StorageLocations.LocalConfiguration, typeof(SystemConfigurationMessage));
            _providers.DataModified += new StorageEvent(_providers_DataModified);
            _configuration.DataModified += new StorageEvent(_configuration_DataModified);
        }
        protected override ProviderServicesMessage _getProviderServices()
        {
            // The as-cast gives null for stored data of another type, which the base getter treats
            // as no message.
            return _providers.Get() as ProviderServicesMessage;
        }

        protected override SystemConfigurationMessage _getSystemConfiguration()
        {
            return _configuration.Get() as SystemConfigurationMessage;
        }

        protected override void _setSystemConfiguration(SystemConfigurationMessage systemConfiguration)
        {
            _configuration.Set(systemConfiguration);
        }

        protected override void _setProviderServices(ProviderServicesMessage providerServices)
        {
            _providers.Set(providerServices);
        }

		private void _providers_DataModified(object sender, EventArgs e)
		{
			// Only a non-null message replaces the cache, and the retry flag is left alone; a
			// Providers value that is not a ProviderServiceList leaves a null cache, which the
			// next base get replaces with an empty list.
			ProviderServicesMessage message = _providers.Get() as ProviderServicesMessage;
			if (message != null)
			{
				_providerServices = message.Providers as ProviderServiceList;
			}
		}

		private void _configuration_DataModified(object sender, EventArgs e)
		{
			SystemConfigurationMessage message = _configuration.Get() as SystemConfigurationMessage;
            // Replaces the cached configuration with whatever the conversion returns, without
            // checking the message or the result.
            _systemConfiguration = Formatters.ToSystemConfiguration(message) as SystemConfiguration;
		}     
        public override void Dispose()
        {
            // The guard makes a second call do nothing, which matters because the finalizer also
            // calls Dispose.
            if (!_disposing)
            {
                _disposing = true;
                if (_providers != null)
                {
                    _providers.Dispose();
                }
                if (_configuration != null)
                {
                    _configuration.Dispose();
                }
                // Called before the wrapped provider is disposed, so this instance's finalizer is
                // suppressed even if that call throws.
                GC.SuppressFinalize(this);
                if (_wrappedConfigurationProvider != null) 
                {
                    _wrappedConfigurationProvider.Dispose();
                }
            }
        }  
        ~LocalConfigurationProvider()
        {
            Dispose();
        }
    }
}
