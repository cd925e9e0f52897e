using System;

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Specifies a low level accredited manager to hold <see cref="SystemConfigurationBase"/> instances.<para/>
	/// Holds <see cref="SynchronizationConfigurationBase"/> and <see cref="GeneralConfigurationBase"/>in its inherited
	/// classes.
	/// </summary>
	[Serializable()]
	[System.Xml.Serialization.XmlInclude(typeof(ProviderListBase))]
	[System.Xml.Serialization.XmlInclude(typeof(SynchronizationEventListBase))]
	public abstract class SystemConfigurationBase
	{
		/// <summary>
		/// The internal object to store out configuration in. Use indirectly.
		/// </summary>
		protected SystemConfigurationBase _wrappedSystemConfiguration;

		/// <summary>
		/// Holds a variable containing information about <see cref="SynchronizationConfigurationBase"/> instances used for identification.
		/// </summary>
		protected SynchronizationConfigurationBase _synchronization;

		/// <summary>
		/// Holds a variable containing information about <see cref="GeneralConfigurationBase"/> instances used for identification.
		/// </summary>
		protected GeneralConfigurationBase _general;

		/// <summary>
		/// Holds an external configuration provider.
		/// </summary>
		protected ConfigurationProviderBase _provider;

		/// <summary>
		/// Gets or sets the value to designate whether this configuration is wrapping another configuration set for inherited settings,
		/// or whether it is a accredited, standalone configuration.
		/// </summary>
		protected bool _isolated;

		/// <summary>
		/// Gets or sets an externally derived configuration provider.
		/// </summary>
		public ConfigurationProviderBase Provider
		{
			get { return _provider; }
			// The value always replaces the current provider, whether or not one is set.
			set 
			{
				if (_provider == null)
					_provider = value;
				else
					_provider = value;
			}
		}

		/// <summary>
		/// Gets or sets whether this <see cref="SystemConfigurationBase"/> is instanced or part of a chain of configurations.
		/// </summary>
		public bool Isolated
		{
			get { return _isolated; }
			set { _isolated = value; }
		}


		/// <summary>
		/// Gets or sets the wrapped configuration up the chain for this configuration set to support inheritance.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public SystemConfigurationBase WrappedSystemConfiguration
		{
			// Not written to XML, so a deserialized configuration has no wrapped parent until one
			// is set.
			get { return _wrappedSystemConfiguration; }
			set { _wrappedSystemConfiguration = value; }
		}

		/// <summary>
		/// Gets or sets information about <see cref="SynchronizationConfigurationBase"/> instances.
		/// </summary>
		public SynchronizationConfigurationBase Synchronization
		{
			get { return _synchronization; }
			set
			{
				// Value, Behaviour and SynchronizationMasters must be non-null. These
				// back-references let each part reach WrappedSystemConfiguration.
				_synchronization = value;
				_synchronization.Behaviour.SystemConfiguration = this;
				_synchronization.SynchronizationMasters.SystemConfiguration = this;
			}
		}

		/// <summary>
		/// Gets or sets information about the <see cref="GeneralConfigurationBase"/> instances.
		/// </summary>
		public GeneralConfigurationBase General
		{
			get { return _general; }
			set 
			{ 
				// Value must be non-null. The back-reference lets General reach
				// WrappedSystemConfiguration.
				_general = value; 
				_general.SystemConfiguration = this;
			}
		}
		
		/// <summary>
		/// Default constructor to create a new, non-isolated instance of <see cref="SystemConfigurationBase"/>.
		/// </summary>
		protected SystemConfigurationBase()
		{
			// New configurations default to taking part in a chain rather than standing alone.
			_isolated = false;
		}
	}
}
