/*
 * Singleton manager that builds and caches proxy managers for configured service providers and
 * answers lookups over the provider list and system configuration held in _configurationProvider.
 * CreateProxyManager picks a proxy class from the provider's transport and service, gives it the
 * shared _userContextProvider, adds it to _proxyManagerCache, and returns it through a
 * GetProxyManager lookup. The default-provider lookup walks the primary service providers of the
 * synchronization masters in order. The two formatting methods fill a six-slot argument array with
 * the service application name, result data, product name and version, then pass it to a composite
 * format string.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;

namespace Garrirel.Integration.Core
{
	/// <summary>
	/// Concrete manager for the core assembly; instance, padlock, _proxyManagerCache,
	/// _userContextProvider and _configurationProvider come from IntegrationManagerBase.
	/// </summary>
	public class IntegrationManager : IntegrationManagerBase
	{
		public IntegrationManager() : base()
		{		
		}				
		/// <summary>
		/// Creates or returns the single instance of the class
		/// integration manager.
		/// </summary>
		public static new IntegrationManager Instance
		{
			// The unlocked null test skips locking once the instance exists. The second test under
			// padlock stops two threads that both saw null from each constructing a manager.
			get 
			{
				// Lock to not risk multiple created instances
				if (instance == null) 
				{
					lock (padlock) 
					{
						if (instance == null) 
						{
							instance = new IntegrationManager();
						}
					}
				}
				// instance is the inherited base-class field, so it is cast back to this type.
				return (IntegrationManager)instance;
			}
		}
		public override Garrirel.Integration.Framework.Base.Messages.MessageBase CreateMessage()
		{
			// Messages created through the manager are IntegrationMessage instances.
			return new IntegrationMessage();
		}

		public override object CreateProxyManager(ProviderServiceBase providerService)
		{
			try 
			{
				// Every branch adds the new manager to _proxyManagerCache and returns
				// GetProxyManager(providerService), so the caller receives what that lookup finds
				// for the provider rather than the local variable.
				switch(providerService.Transport)
				{
					case Transport.WebService:
						switch (providerService.Service) 
						{
							case IntegrationService.Tracker:							
								Client.WebServices.TrackerProxyManager trackerProxyManager = new Garrirel.Integration.Client.WebServices.TrackerProxyManager(providerService);
								trackerProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(trackerProxyManager);
								return GetProxyManager(providerService);
						
							case IntegrationService.Accounts:
								Client.WebServices.AccountsDataProxyManager accountsDataProxyManager = new Garrirel.Integration.Client.WebServices.AccountsDataProxyManager(providerService);
								accountsDataProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(accountsDataProxyManager);
								return GetProxyManager(providerService);
						
							case IntegrationService.CommonEntity:
							// Over web services, CommonEntity and DocumentData share the common
							// entity broker; in process, RulesEngine maps to it as well.
							case IntegrationService.DocumentData:
								Client.WebServices.CommonEntityBrokerProxyManager CommonEntityBrokerProxyManager = new Garrirel.Integration.Client.WebServices.CommonEntityBrokerProxyManager(providerService);
								CommonEntityBrokerProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(CommonEntityBrokerProxyManager);
								return GetProxyManager(providerService);
						
							case IntegrationService.SystemConfiguration:
								Client.WebServices.SystemConfigurationProxyManager systemConfigurationProxyManager = new Garrirel.Integration.Client.WebServices.SystemConfigurationProxyManager(providerService);
								systemConfigurationProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(systemConfigurationProxyManager);
								return GetProxyManager(providerService);
						
							case IntegrationService.Provider:							
								Client.WebServices.ProviderServiceProxyManager providerServiceProxyManager = new Garrirel.Integration.Client.WebServices.ProviderServiceProxyManager(providerService);
								providerServiceProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(providerServiceProxyManager);
								return GetProxyManager(providerService);						
						}
						// A service without a web-service mapping, such as RulesEngine, breaks out
						// here and ends at the final return null without logging.
						break;
					case Transport.InProcess:
						switch (providerService.Service) 
						{
							case IntegrationService.Tracker:
								Client.InProc.TrackerProxyManager trackerProxyManager = new Garrirel.Integration.Client.InProc.TrackerProxyManager(providerService);
								trackerProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(trackerProxyManager);
								return GetProxyManager(providerService);
						
							case IntegrationService.Accounts:
								Client.InProc.AccountsDataProxyManager accountsDataProxyManager = new Garrirel.Integration.Client.InProc.AccountsDataProxyManager(providerService);
								accountsDataProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(accountsDataProxyManager);
								return GetProxyManager(providerService);
						
							case IntegrationService.CommonEntity:
							case IntegrationService.RulesEngine:
							case IntegrationService.DocumentData:
								Client.InProc.CommonEntityBrokerProxyManager CommonEntityBrokerProxyManager = new Garrirel.Integration.Client.InProc.CommonEntityBrokerProxyManager(providerService);
								CommonEntityBrokerProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(CommonEntityBrokerProxyManager);
								return GetProxyManager(providerService);
						
							case IntegrationService.SystemConfiguration:
								Client.InProc.SystemConfigurationProxyManager systemConfigurationProxyManager = new Garrirel.Integration.Client.InProc.SystemConfigurationProxyManager(providerService);
								systemConfigurationProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(systemConfigurationProxyManager);
								return GetProxyManager(providerService);
						
							case IntegrationService.Provider:
								Client.InProc.ProviderServiceProxyManager providerServiceProxyManager = new Garrirel.Integration.Client.InProc.ProviderServiceProxyManager(providerService);
								providerServiceProxyManager.UserContextProvider = _userContextProvider;
								_proxyManagerCache.Add(providerServiceProxyManager);
								return GetProxyManager(providerService);						
						}						
						break;
					// An unrecognised transport gives null without creating or caching anything.
					default:
						return null;
				}
				return null;
			}
			catch(Exception e) 
			{
				// Any exception, including one from constructing a proxy manager, is logged at
				// error level with the provider service attached and turned into null, so callers
				// must handle a null result.
				Log.Exception(this, "CreateProxyManager", EventType.Error, "Failed to create a proxy manager", e, providerService);
				return null;
			}
		}		
		public override void CleanUpProxyManager(ProviderServiceBase provider)
		{
			// Only a manager that the two-argument GetProxyManager returns is cleared; a null
			// result does nothing.
			ProxyManagerBase proxyManager = GetProxyManager(provider, false) as ProxyManagerBase;
			if (proxyManager != null) 
			{
				proxyManager.ClearProxy();
			} 
		}
		public override void CleanUpAllProxyManagers()
		{
			// Clears the proxy of every cached manager; the managers themselves stay in
			// _proxyManagerCache.
			foreach(ProxyManagerBase proxyManager in _proxyManagerCache) 
			{
				proxyManager.ClearProxy();
			}
		
		}
		public override ProviderServiceBase[] GetProviderServices()
		{
			// The array is typed ProviderService[], so every entry in the configured list must be
			// a ProviderService for CopyTo to succeed.
			ProviderService[] result = new ProviderService[_configurationProvider.GetProviderServices().Count];
			_configurationProvider.GetProviderServices().CopyTo(result, 0);
			return result;
		}
		public override ProviderServiceBase[] GetProviderServices(IntegrationService service)
		{
			ArrayList list = new ArrayList();
			foreach (ProviderServiceBase provider in _configurationProvider.GetProviderServices())
			{
				if (provider.Service == service) 
				{
					list.Add(provider);					
				}
				
			}
			// ToArray with typeof(ProviderService) needs every match to be a ProviderService; when
			// nothing matches, an empty array is returned rather than null.
			return (ProviderService[])list.ToArray(typeof(ProviderService));
		}

		public override ProviderServiceBase GetDefaultProvider(IntegrationService service)
		{
			// Traverse list of service master configurations and select the FIRST which
			// has the master role as PRIMARY-PROTAGONIST
			ProviderServiceBase result = null;
			string providerInstanceIdentifier = null;
			// A master whose instance identifier does not resolve through GetProviderService is
			// skipped and the next matching master is tried, so list order decides the winner.
			foreach (ProviderBase serviceProvider in _configurationProvider.GetSystemConfiguration().Synchronization.SynchronizationMasters.PrimaryServiceProviders) 
			{
				if (serviceProvider.Service == service) 
				{
					providerInstanceIdentifier = serviceProvider.InstanceIdentifier;                   

					result = GetProviderService(service, providerInstanceIdentifier);
					if (result != null) 
					{
						return result;
					}
				}
			}
            // All have failed, so return null.
            return null;
		}
		public override string GetServiceApplicationName(MessageBase message) 
		{			
			// The fallback text is returned for a null message, an empty provider id, a missing
			// Service entry or an unknown provider; only the unknown-provider case is traced.
			string result = "The service";
			if (message == null) 
			{
				return result;
			}
			if (message.ServiceProviderId == null || message.ServiceProviderId == string.Empty) 
			{
				return result;
			}
			if (message.Get("Service") == null) 
			{
				return result;
			}
			// The stored Service value is unboxed to IntegrationService, and the provider is
			// matched on both service and ServiceProviderId.
			ProviderServiceBase provider = GetProviderService((IntegrationService)message.Get("Service"), message.ServiceProviderId);			
			if (provider == null) 
			{
				Log.Exception(this, "GetServiceApplicationName", EventType.Trace, "Could not determine service application as service provider id did not match with an installed service", null, message);
				return result;
			}
			return provider.TargetApplicationDomain;			
		}

        public override DialogResult ProcessMessage(ref MessageBase message, IWin32Window owner)
        {
            // Dialog handling is delegated entirely to MessageUtilities, which may replace the
            // message through the ref parameter.
            return MessageUtilities.ProcessMessage(ref message, owner);
        }

        public override string FormatResultDetails(MessageBase message)
        {
            if (message == null)
            {
                return "Unknown error";
            }
            // Slot layout: {0} service application name, {3} result data, {4} product name, {5}
            // version; {1} and {2} stay empty. Example: ResultDetails "{0} failed in {4}" gives
            // the application name, " failed in ", then the product name.
            string[] input = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

            // Uses the static Instance rather than this, so the values come from whatever manager
            // Instance returns.
            input[0] = IntegrationManagerBase.Instance.GetServiceApplicationName(message);
            input[4] = IntegrationManagerBase.Instance.GetUserContextProvider().ProductName;
            input[5] = IntegrationManagerBase.Instance.GetVersion();

            if (message.ResultData != null)
            {
                input[3] = message.ResultData;
            }

            // The string array binds as the params object array, so each slot is one argument;
            // ResultDetails placeholders beyond {5} make string.Format throw FormatException.
            return string.Format(message.ResultDetails, input);
        }



        public override string FormatString(string text, MessageBase message)
        {
            // Null or empty text returns string.Empty without consulting the manager.
            if (text == null || text == string.Empty)
            {
                return string.Empty;
            }
            // Same slot layout as FormatResultDetails but without result data, so {3} is always
            // empty; a null message still works because GetServiceApplicationName returns its
            // fallback text.
            string[] input = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

            input[0] = IntegrationManagerBase.Instance.GetServiceApplicationName(message);
            input[4] = IntegrationManagerBase.Instance.GetUserContextProvider().ProductName;
            input[5] = IntegrationManagerBase.Instance.GetVersion();

            return string.Format(text, input);
        }
    }
}
