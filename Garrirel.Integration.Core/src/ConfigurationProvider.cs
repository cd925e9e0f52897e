/*
 * Caches the provider-service list and the system configuration, which are loaded through four
 * abstract hooks that subclasses implement, and can stack a wrapped provider beneath them. Each
 * getter reloads through its hook when forced, when a retry flag is set, or when nothing is cached
 * yet. If no usable result comes back, it falls back to an empty default and sets the retry flag.
 * Provider services come back as a clone merged with the wrapped provider's list. The system
 * configuration object itself is returned, with the wrapped provider's configuration attached. The
 * public getters and setters serialize on one shared lock.
 */
using Garrirel.Integration.Common;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;

namespace Garrirel.Integration.Core
{
	public abstract class ConfigurationProvider : ConfigurationProviderBase
	{
        /// <summary>
        /// Held by each public getter and setter of this instance; subclasses can reach it because
        /// it is protected.
        /// </summary>
        protected readonly object ACCESSLOCK = new object();


        protected ProviderServiceList _providerServices;
        protected SystemConfiguration _systemConfiguration;
        /// <summary>
        /// Optional lower layer: its provider services are merged into results, its configuration
        /// is attached, and non-local writes are forwarded to it; null when there is none.
        /// </summary>
        protected ConfigurationProvider _wrappedConfigurationProvider; 

		protected string _name;
		public override string Name {
			get {
			   return _name;
			}	 
		}

        protected abstract ProviderServicesMessage _getProviderServices();
        protected abstract SystemConfigurationMessage _getSystemConfiguration();
        protected abstract void _setSystemConfiguration(SystemConfigurationMessage systemConfiguration);
        protected abstract void _setProviderServices(ProviderServicesMessage providerServices);


        /// <summary>
        /// Set when the last load failed or fell back to a default, so the next unforced call
        /// reloads instead of trusting the cache.
        /// </summary>
        protected bool _regetSystemConfiguration;
        protected bool _regetProviderServices;

        protected ConfigurationProvider() : base()
        {
            _providerServices = null;
            _systemConfiguration = null;
            _wrappedConfigurationProvider = null;
        }
        protected ConfigurationProvider(ConfigurationProvider wrappedConfigurationProvider) : this()
        { 
            _wrappedConfigurationProvider = wrappedConfigurationProvider;
        }

		public override ProviderServiceListBase GetProviderServices(bool force)
		{
			lock (ACCESSLOCK) 
			{
				// Example: the first unforced call reloads because the cache is null; later
				// unforced calls reload only while _regetProviderServices is still true.
				if (force || _regetProviderServices || _providerServices == null) 
				{
					ProviderServicesMessage message = _getProviderServices();
					if (message != null) 
					{
						// LocalOnly counts as success alongside Ok; any other result keeps the
						// current cache and schedules a reload, while a null message leaves the
						// flag as it was.
						if (message.Result == MessageResult.Ok || message.Result == MessageResult.LocalOnly) 
						{
							// The as-cast gives null when Providers is not a ProviderServiceList,
							// and that null then falls through to the empty-list fallback below.
							_providerServices = message.Providers as ProviderServiceList;
							_regetProviderServices = false;
						} else 
						{
							_regetProviderServices = true;
						}
					}
					// Guarantees a non-null list even when the very first load fails; the flag set
					// here makes the next call try again.
					if (_providerServices == null) 
					{
						_providerServices = new ProviderServiceList();												
						_regetProviderServices = true;
					}
				}
				// The wrapped provider's entries are merged into the object returned by Clone, not
				// into _providerServices; the wrapped call gets the same force value and takes its
				// own lock.
				ProviderServiceListBase returnList = (ProviderServiceListBase)_providerServices.Clone();
               
                if (_wrappedConfigurationProvider != null)
                {
                    returnList.Merge(_wrappedConfigurationProvider.GetProviderServices(force));
                }

                return returnList;
			}
		}
		public override ProviderServiceListBase GetProviderServices()
		{
			return GetProviderServices(false);
		}

		public override SystemConfigurationBase GetSystemConfiguration(bool force)
		{
            lock (ACCESSLOCK) 
			{
				if (force || _regetSystemConfiguration || _systemConfiguration == null) 
				{
					SystemConfigurationMessage message = _getSystemConfiguration();
					if (message != null) 
					{
						if (message.Result == MessageResult.Ok || message.Result == MessageResult.LocalOnly) 
						{							
							// A conversion result that is not a SystemConfiguration becomes null
							// here and falls to the default below.
							_systemConfiguration = Formatters.ToSystemConfiguration(message) as SystemConfiguration;
							_regetSystemConfiguration = false;
						} else 
						{							
							_regetSystemConfiguration = true;
						}
					}
					if (_systemConfiguration == null) 
					{
						_systemConfiguration = new SystemConfiguration();
						// The fallback carries a fixed LastKnownStateIdentifier so it can be told
						// apart from a loaded configuration.
						_systemConfiguration.Synchronization.Behaviour.LastKnownStateIdentifier = "INTEGRATION_DEFAULT";
						_regetSystemConfiguration = true;
					}					
					// Runs after every reload, default included, so the configuration always
					// points back at the provider that produced it.
					_systemConfiguration.Provider = this;				

                    // The wrapped configuration is refreshed only when this layer reloads; a cache
                    // hit returns whatever was attached last time.
                    if (WrappedConfigurationProvider != null)
                    {
                        _systemConfiguration.WrappedSystemConfiguration = WrappedConfigurationProvider.GetSystemConfiguration(force);
                    }
			    }     
				return _systemConfiguration;
			}
		}

        public override ConfigurationProviderBase WrappedConfigurationProvider
        {
            get
            {
                return _wrappedConfigurationProvider;
            }
            set
            {
                // The cast throws InvalidCastException for a ConfigurationProviderBase that is not
                // a ConfigurationProvider.
                _wrappedConfigurationProvider = (ConfigurationProvider)value;
            }
        }

		public override SystemConfigurationBase GetSystemConfiguration()
		{
			return GetSystemConfiguration(false);
		}

		public override void SetSystemConfiguration(SystemConfigurationBase systemConfiguration)
		{
            lock (ACCESSLOCK)
            {
                if (systemConfiguration != null) 
                {             
                    // The passed object becomes the cache as-is. Isolated is true only while it is
                    // converted to a message and handed to the hook. A null argument is ignored.
                    _systemConfiguration = (SystemConfiguration)systemConfiguration;
                    _systemConfiguration.Isolated = true;
                    _setSystemConfiguration(Formatters.ToSystemConfigurationMessage(_systemConfiguration) as SystemConfigurationMessage);
                    _systemConfiguration.Isolated = false;
                }
			}
        }
		public override void SetProviderServices(ProviderServiceListBase providerServices)
		{
			lock (ACCESSLOCK)
			{                
				if (providerServices != null)
				{
                    // Only an instance whose exact type is LocalConfigurationProvider (a subclass
                    // would not match) stores and persists the list. Every other provider forwards
                    // the list to its wrapped provider, so writes travel down the chain to the
                    // local layer.
                    if (GetType() == typeof(LocalConfigurationProvider))
                    {
                        _providerServices = (ProviderServiceList)providerServices;                   

                        ProviderServicesMessage message = new ProviderServicesMessage();
                        message.Providers = _providerServices;
                        _setProviderServices(message);
                    }
                    else
                    {
                        _wrappedConfigurationProvider.SetProviderServices(providerServices);
                    }
                }
			}
		}
        public override string ToString() 
        {
            return Strings.Append(_name, " configuration provider");
        }
    }
}
