/*
 * Acts as the central base for an integration product. It finds provider services through the
 * configuration provider, hands out proxy managers for them, tracks the user context, and keeps
 * per-user settings in a local storage file. Provider lookups read the configuration provider's
 * service list, so SetConfigurationProvider must run before services are registered or resolved.
 * Proxy managers are first looked up in the cache by provider service; otherwise the subclass
 * builds one through CreateProxyManager. Whenever the user context provider is set, it is pushed
 * to every cached proxy manager.
 */
#region USING DIRECTIVES

using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;

using Garrirel.Integration.Common.AccountingData;

using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;
using Garrirel.Integration.Framework.Storage;


#endregion

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// <para>
	///    The is the abstract base class for writing kernel classes for 
	///    Integration products.
	///</para>
	///</summary>
	public abstract class IntegrationManagerBase
	{
		#region ATTRIBUTES

		/// <summary>
		/// Holds the proxy managers already built. GetProxyManager scans it linearly, and
		/// SetUserContextProvider walks it to hand out the user context.
		/// </summary>
		protected ArrayList _proxyManagerCache;
		protected Hashtable _providerCache;

		protected IUserContextProvider _userContextProvider;
		protected ConfigurationProviderBase _configurationProvider;

		/// <summary>
		/// Returned by Instance; it stays null until something assigns it.
		/// </summary>
		protected static IntegrationManagerBase instance;
		protected static readonly object padlock = new object();

		protected IStorage _userSettingsFile;
		protected SerializableDictionary _userSettings;

		#endregion

		#region CONSTRUCTORS

		protected IntegrationManagerBase()
		{
			_proxyManagerCache = new ArrayList();
			_providerCache     = new Hashtable();

			// Settings live in a file named UserSettings under the local user configuration
			// folder, and are read and written as a SerializableDictionary.
			_userSettingsFile = new StorageFile(System.IO.Path.Combine(StorageLocations.LocalUserConfiguration, "UserSettings"), typeof(SerializableDictionary));
			_userSettings = _userSettingsFile.Get() as SerializableDictionary;

			// A missing file, or content that is not a SerializableDictionary, leaves the settings
			// empty rather than null, so the settings methods start from an empty dictionary.
			if (_userSettings == null)
			{
				_userSettings = new SerializableDictionary();
			}

			// The storage file is registered with DisposableObjects so that it is disposed along
			// with the other registered objects.
			DisposableObjects.Add(_userSettingsFile);
		}

		#endregion

		#region ABSTRACT METHODS

		public abstract MessageBase CreateMessage();

		public abstract object CreateProxyManager(ProviderServiceBase providerService);

		public abstract void CleanUpProxyManager(ProviderServiceBase provider);

		public abstract void CleanUpAllProxyManagers();

		public abstract ProviderServiceBase[] GetProviderServices();

		public abstract ProviderServiceBase[] GetProviderServices(IntegrationService service);

		public abstract ProviderServiceBase GetDefaultProvider(IntegrationService service);

		public abstract string GetServiceApplicationName(MessageBase message);
		public abstract string FormatResultDetails(MessageBase message);

		public abstract string FormatString(string text, MessageBase message);
		public abstract DialogResult ProcessMessage(ref MessageBase message, IWin32Window owner);

		#endregion

		#region PROPERTIES

		public static IntegrationManagerBase Instance
		{
			get
			{
				return instance;
			}
		}

		#endregion

		#region METHODS
		
		#region PROXY MANAGER METHODS

		public virtual object GetProxyManager(ProviderServiceBase providerService)
		{
			return this.GetProxyManager(providerService, true);
		}

		/// <summary>
		/// Returns the first cached manager whose provider service equals the argument. When none
		/// matches, create decides between building one through CreateProxyManager and returning
		/// null; this method does not add the new manager to the cache itself.
		/// </summary>
		public virtual object GetProxyManager(ProviderServiceBase providerService, bool create)
		{
			foreach (IProxyManager proxyManager in _proxyManagerCache)
			{
				if (proxyManager.ProviderService.Equals(providerService))
				{
					return proxyManager;
				}
			}

			if (create == true)
			{
				return this.CreateProxyManager(providerService);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Resolves the service's default provider first; when there is no default provider the
		/// result is null rather than a new manager.
		/// </summary>
		public virtual object GetProxyManager(IntegrationService service)
		{
			ProviderServiceBase provider = this.GetDefaultProvider(service);

			if ( provider != null )
			{
				return GetProxyManager(provider);
			}

			return null;
		}

		/// <summary>
		/// When no provider service matches, GetProviderService yields null, and that null is
		/// passed on as the provider service to look up.
		/// </summary>
		public virtual object GetProxyManager(IntegrationService service, string instanceIdentifier)
		{
			return GetProxyManager(GetProviderService(service, instanceIdentifier));
		}

		/// <summary>
		/// Looks up the provider service that has the same service and instance identifier as the
		/// given provider, so a plain ProviderBase can stand for its full service entry.
		/// </summary>
		public virtual object GetProxyManager(ProviderBase provider)
		{
			return GetProxyManager(this.GetProviderService(provider.Service, provider.InstanceIdentifier));
		}

		public virtual object GetProxyManager(ProviderBase provider, bool create)
		{
			return GetProxyManager(this.GetProviderService(provider.Service, provider.InstanceIdentifier), create);
		}

		#endregion

		#region PROVIDER METHODS

		/// <summary>
		/// Adds a provider service to the configuration provider's list unless it is null or
		/// already contained. Registering a service of the ProviderServices kind also asks that
		/// service for the providers it knows and registers each of them in turn, so discovery
		/// recurses. The containment check keeps an already known service from being added or
		/// queried again.
		/// </summary>
		public virtual void RegisterProviderService(ProviderServiceBase providerService)
		{
			if (providerService != null && !this._configurationProvider.GetProviderServices().Contains(providerService))
			{
				this._configurationProvider.GetProviderServices().Add(providerService);

				// if its a new provider service provider, discover more providers...
				if (providerService.Service == IntegrationService.ProviderServices)
				{
					_discoverProviderServices(providerService);
				}
			}
		}

		public virtual void RegisterProviderServices(ProviderServiceBase[] providerServices)
		{
			foreach (ProviderServiceBase provider in providerServices)
			{
				this.RegisterProviderService(provider);
			}
		}

		/// <summary>
		/// Gets or builds the proxy manager for the provider-services provider and asks it for its
		/// list with a null message. The manager must implement IProviderServicesService, or the
		/// cast throws.
		/// </summary>
		protected virtual void _discoverProviderServices(ProviderServiceBase providerService)
		{
			IProviderServicesService proxyManager = (IProviderServicesService)GetProxyManager(providerService);

			ProviderServicesMessageBase messageResult = proxyManager.GetProviderServices(null);

			ProviderServiceListBase providerServices = messageResult.Providers;

			foreach (ProviderServiceBase provider in providerServices)
			{
				RegisterProviderService(provider);
			}
		}

		#endregion

		#region CONFIGURATION PROVIDER METHODS

		public virtual void SetConfigurationProvider(ConfigurationProviderBase configurationProvider)
		{
			_configurationProvider = configurationProvider;
		}

		public virtual ConfigurationProviderBase GetConfigurationProvider()
		{
			return _configurationProvider;
		}

		#endregion

		#region CONFIGURATION METHODS

		public virtual ProviderServiceBase[] GetProviderServices(IntegrationService service, string instanceIdentifier)
		{
			ArrayList providersFound = new ArrayList();

			foreach (ProviderServiceBase provider in _configurationProvider.GetProviderServices())
			{
				// Instance identifiers are compared with string equality, so a null identifier
				// matches only providers whose identifier is also null.
				if (provider.Service == service && provider.InstanceIdentifier == instanceIdentifier)
				{
					providersFound.Add(provider);
				}
			}

			return (ProviderServiceBase[])providersFound.ToArray(typeof(ProviderServiceBase));
		}

		/// <summary>
		/// Picks one provider service out of the matches for a service and instance identifier. No
		/// match gives null, and a single match is returned as is. With several matches, the first
		/// InProc one wins, then the first WebService one, then simply the first. For example,
		/// matches [WebService, InProc] give the InProc entry.
		/// </summary>
		public virtual ProviderServiceBase GetProviderService(IntegrationService service, string instanceIdentifier)
		{
			ProviderServiceBase[] providerServices = GetProviderServices(service, instanceIdentifier);

			switch (providerServices.Length)
			{
				case 0:

					return null;
				
				case 1:

					return providerServices[0];

				default:

					foreach (ProviderServiceBase provider in providerServices)
					{
						if (provider.Transport == Transport.InProc)
						{
							return provider;
						}
					}

					foreach (ProviderServiceBase provider in providerServices)
					{
						if (provider.Transport == Transport.WebService)
						{
							return provider;
						}
					}

					return providerServices[0];
			}
		}

		#endregion

		#region USER CONTEXT METHODS

		public void SetUserContextProvider(IUserContextProvider userContextProvider)
		{
			_userContextProvider = userContextProvider;

			// The product name from the user context provider is copied into StorageLocations.
			StorageLocations.ProductName = userContextProvider.ProductName;

			// Managers built earlier receive the new provider too, so every cached manager works
			// with the same user context.
			foreach (IProxyManager proxyManager in _proxyManagerCache)
			{
				proxyManager.UserContextProvider = _userContextProvider;
			}
		}

		public IUserContextProvider GetUserContextProvider()
		{
			return _userContextProvider;
		}

		/// <summary>
		/// A user context provider must have been set first; otherwise this dereferences null.
		/// </summary>
		public void ClearUserContext()
		{
			_userContextProvider.CurrentUserContext = null;
		}
		#endregion

		public object GetUserSetting(string key)
		{
			return _userSettings.Get(key);
		}

		/// <summary>
		/// Every change writes the whole settings dictionary back to the storage file at once.
		/// </summary>
		public void SetUserSetting(string key, object value)
		{
			_userSettings[key] = value;
			_userSettingsFile.Set(_userSettings);
		}

		/// <summary>
		/// Get the Current Version
		/// </summary>
		/// <returns>first number is the major version then minor version- ie 0.1</returns>
		public string GetVersion()
		{
			Version v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

			return "Version " + v.Major.ToString() + "." + v.Minor.ToString();
		}

		#endregion
	}
}
