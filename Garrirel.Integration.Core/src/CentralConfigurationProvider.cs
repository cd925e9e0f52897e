using System;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Interfaces.ServiceManagers;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Client.UI;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Storage;
using Garrirel.Integration.Common;
using System.Xml.Serialization;

namespace Garrirel.Integration.Core
{
	/// <summary>
	/// Configuration provider that reads system configuration and provider services through the
	/// central services list, and keeps the last good results in local storage files so they can be
	/// returned when the central service cannot be reached.
	/// </summary>
	public class CentralConfigurationProvider : ConfigurationProvider
	{
		#region Constructors

		public CentralConfigurationProvider()
			: base()
		{
			_name = "central";

			_providers = new StorageFile(StorageLocations.GlobalProvidersCache, typeof(ProviderServicesMessage));
			_configuration = new StorageFile(StorageLocations.GlobalConfigurationCache, typeof(SystemConfigurationMessage));
			_centralservices = new StorageFile(StorageLocations.CentralServices, typeof(ProviderServicesMessage));

			// Register interest in central services collection (so we know if settings and provider services get modified)
			_centralservices.DataModified += new StorageEvent(_centralservices_DataModified);
		}

		/// <summary>
		/// Unlike the default constructor this leaves _name as the base class sets it; the wrapped
		/// provider is disposed along with this one.
		/// </summary>
		public CentralConfigurationProvider(ConfigurationProvider wrappedConfigurationProvider)
			: base(wrappedConfigurationProvider)
		{
			_providers = new StorageFile(StorageLocations.GlobalProvidersCache, typeof(ProviderServicesMessage));
			_configuration = new StorageFile(StorageLocations.GlobalConfigurationCache, typeof(SystemConfigurationMessage));
			_centralservices = new StorageFile(StorageLocations.CentralServices, typeof(ProviderServicesMessage));

			// Register interest in central services collection (so we know if settings and provider services get modified)
			_centralservices.DataModified += new StorageEvent(_centralservices_DataModified);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Does the central services configuration provider contain settings for the configuration service
		/// </summary>
		/// <returns>true if the central services provider has settings for the configuration service, otherwise false</returns>
		public bool ConfigurationServiceRegistered()
		{
			try
			{
				// Returns true only when the central services list holds a Configuration entry;
				// any exception is swallowed and reported as false.
				ProviderServicesMessage centralServices = _centralservices.Get() as ProviderServicesMessage;
				// ensure that _providers is not null (it will only be null if user does not have access e.g, not administrator )
				if (centralServices != null)
				{
					ProviderServiceList providers = centralServices.Providers as ProviderServiceList;
					int configPosition = providers.IndexOf(IntegrationService.Configuration);
					if (configPosition > -1)
					{
						return true;
					}
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Get the provider services from the central service configuration provider
		/// </summary>
		/// <returns>Collection of provider services</returns>
		protected override ProviderServicesMessage _getProviderServices()
		{
			try
			{
				// Fetches provider services from the central ProviderServices entry, caches them
				// in _providers and returns them. If no entry exists, or the call fails, the last
				// cached copy is returned, which may be null.
				ProviderServicesMessage centralServices = _centralservices.Get() as ProviderServicesMessage;

				// ensure that _providers is not null (it will only be null if user does not have access e.g, not administrator )
				if (centralServices != null)
				{
					ProviderServiceList providers = centralServices.Providers as ProviderServiceList;
					int configPosition = providers.IndexOf(IntegrationService.ProviderServices);
					if (configPosition > -1)
					{
						ProviderServiceBase configProviderService = providers[configPosition];

						object proxy = IntegrationManager.Instance.CreateProxyManager(configProviderService);

						IProviderServicesService configurationInterface = proxy as IProviderServicesService;

						ProviderServicesMessage providersMessage = configurationInterface.GetProviderServices(null) as ProviderServicesMessage;

						// Caching before returning lets later calls fall back to this copy when
						// the central service is unavailable; a failed call, which the proxies
						// hand back in the result, falls back to it.
						if (providersMessage.Result == MessageResult.Ok)
						{
							_providers.Set(providersMessage);

							return providersMessage;
						}
					}
				}
				else
				{
					// Writing an empty message gives later reads a non-null central services list,
					// and it raises DataModified, which clears the in-memory caches.
					_centralservices.Set(new ProviderServicesMessage());
				}
			}
			catch (Exception ex)
			{
				Log.Exception(this, "_getProviderServices", EventType.Error, "An unexpected exception occurred whilst loading central services configuration.", ex);
			}

			return _providers.Get() as ProviderServicesMessage;
		}

		/// <summary>
		/// Gets the system configuration settings.
		/// </summary>
		protected override SystemConfigurationMessage _getSystemConfiguration()
		{
			try
			{
				// Same pattern as _getProviderServices, but for the Configuration entry; the
				// result is cached in _configuration.
				ProviderServicesMessage centralServices = 
					_centralservices.Get() as ProviderServicesMessage;

				// ensure that _providers is not null (it will only be null if user does not have access e.g, not administrator )
				if (centralServices != null)
				{
					ProviderServiceList providers = centralServices.Providers as ProviderServiceList;
					int configPosition = providers.IndexOf(IntegrationService.Configuration);
					if (configPosition > -1)
					{
						ProviderServiceBase configProviderService = providers[configPosition];

						object proxy = IntegrationManager.Instance.CreateProxyManager(configProviderService);

						ISystemConfigurationService configurationInterface = proxy as ISystemConfigurationService;

						SystemConfigurationMessage systemConfiguration = configurationInterface.GetSystemConfigurationSettings(null) as SystemConfigurationMessage;

						if (systemConfiguration.Result == MessageResult.Ok)
						{
							_configuration.Set(systemConfiguration);
							return systemConfiguration;
						}
					}
				}
				else
				{
					_centralservices.Set(new ProviderServicesMessage());
				}
			}
			catch (Exception ex)
			{
				Log.Exception(this, "_getSystemConfiguration", EventType.Error, "An unexpected exception occurred whilst loading central services configuration.", ex);
			}

			return _configuration.Get() as SystemConfigurationMessage;
		}

		/// <summary>
		/// Writes the system configuration values to the storage device
		/// </summary>
		protected override void _setSystemConfiguration(SystemConfigurationMessage systemConfiguration)
		{
			try
			{
				// Resolves the Configuration entry the same way as the getter, then replaces the
				// cached copy with what the service stored.
				ProviderServicesMessage centralServices = 
					_centralservices.Get() as ProviderServicesMessage;

				// ensure that _providers is not null (it will only be null if user does not have access e.g, not administrator )
				if (centralServices != null)
				{
					ProviderServiceList providers = centralServices.Providers as ProviderServiceList;
					int configPosition = providers.IndexOf(IntegrationService.Configuration);
					if (configPosition > -1)
					{
						ProviderServiceBase configProviderService = providers[configPosition];

						object proxy = IntegrationManager.Instance.CreateProxyManager(configProviderService);

						ISystemConfigurationService configurationInterface = proxy as ISystemConfigurationService;

						SystemConfigurationMessage systemConfigurationMessage = configurationInterface.SetSystemConfigurationSettings(systemConfiguration) as SystemConfigurationMessage;
						// The proxies hand a failed call back in the message's result.
						if (systemConfigurationMessage.Result != MessageResult.Ok)
						{
							throw new ApplicationException(String.Format("The central configuration service did not store the configuration ({0}). {1}", systemConfigurationMessage.Result, systemConfigurationMessage.ResultDetails));
						}

						_configuration.Set(systemConfigurationMessage);
						return;
					}
				}
				else
				{
					_centralservices.Set(new ProviderServicesMessage());
				}
			}
			catch (Exception ex)
			{
				// On failure nothing is cached, the values the caller set are dropped from memory,
				// and the caller is told.
				Log.Exception(this, "_getSystemConfiguration", EventType.Error, "An unexpected exception occurred whilst loading central services configuration.", ex);
				_systemConfiguration = null;
				throw;
			}
		}

		/// <summary>
		/// Writes the provider services values to the storage device
		/// </summary>
		protected override void _setProviderServices(ProviderServicesMessage providerServices)
		{
			// Provider services are read-only through this provider; any attempt to save them
			// throws.
			throw new ApplicationException("Cannot store provider services to the central services configuration provider");
		}


		/// <summary>
		/// Returns the contents of the central services
		/// </summary>
		/// <returns>Provider services list available for central services</returns>
		public ProviderServiceListBase GetCentralServices()
		{
			// Null if the central services store holds no list.
			ProviderServicesMessage centralServices = _centralservices.Get() as ProviderServicesMessage;
			return centralServices == null ? null : centralServices.Providers;
		}

		/// <summary>
		/// Sets the contents of the central services
		/// </summary>
		/// <param name="providers"></param>
		public void SetCentralServices(ProviderServiceListBase providers)
		{
			ProviderServicesMessage providerMessage = new ProviderServicesMessage();
			providerMessage.Providers = providers;
			// Setting the store raises DataModified, so the in-memory configuration and provider
			// caches are cleared.
			_centralservices.Set(providerMessage);
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Clearing both caches forces the next read to go back through the central services list.
		/// </summary>
		private void _centralservices_DataModified(object sender, EventArgs e)
		{
			// Central services updated - so need to clear cached system configuration and cached provider services
			_systemConfiguration = null;
			_providerServices = null;
		}

		#endregion

		#region IDispoable members

		protected IStorage _providers;
		protected IStorage _configuration;
		protected IStorage _centralservices;

		public override void Dispose()
		{
			// The _disposing flag stops a second pass, whether it comes from an explicit Dispose
			// or from the finalizer.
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
				if (_centralservices != null)
				{
					_centralservices.Dispose();
				}

				GC.SuppressFinalize(this);

				// Disposing this provider also disposes the provider it wraps, so the wrapped one
				// must not be disposed separately.
				if (_wrappedConfigurationProvider != null)
				{
					_wrappedConfigurationProvider.Dispose();
				}
			}
		}

		~CentralConfigurationProvider()
		{
			Dispose();
		}

		#endregion
	}
}
