/*
 * Root configuration that builds its whole section tree when it is constructed: synchronization
 * with behaviour and masters, then general, each given this instance as its parent. A second
 * constructor also records another configuration that this one wraps.
 */
using System.Xml.Serialization;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
      
namespace Garrirel.Integration.Common
{
	[XmlInclude(typeof(SynchronizationBehaviourConfiguration)), XmlInclude(typeof(SynchronizationConfiguration)), XmlInclude(typeof(GeneralConfiguration)), XmlInclude(typeof(Provider)), XmlInclude(typeof(SynchronizationMasterConfiguration)), XmlInclude(typeof(SynchronizationEvent))]
	public class SystemConfiguration : SystemConfigurationBase
	{
		/// <summary>
		/// The children receive this before construction ends, so while they are built _general and
		/// _wrappedSystemConfiguration are still unset.
		/// </summary>
		public SystemConfiguration()
		{
			_synchronization = new SynchronizationConfiguration(this);
			_synchronization.Behaviour = new SynchronizationBehaviourConfiguration(this);
			_synchronization.SynchronizationMasters = new SynchronizationMasterConfiguration(this);
			_general = new GeneralConfiguration(this);
		}

		/// <summary>
		/// Runs the full default construction first, so the wrapper has its own section tree; only
		/// a reference to the wrapped instance is kept.
		/// </summary>
		public SystemConfiguration(SystemConfiguration wrappedSystemConfiguration)
			: this()
		{
			_wrappedSystemConfiguration = wrappedSystemConfiguration;
		}
	}
}
