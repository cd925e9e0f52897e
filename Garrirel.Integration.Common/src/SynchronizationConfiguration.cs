/*
 * Groups the behaviour and synchronization-master sections, creating both in every constructor so
 * neither is null. The XmlInclude attributes let XML serialization handle these concrete section
 * types.
 */
using System;
using System.Xml.Serialization;
using System.Xml.XPath;
   
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	[Serializable]
	[XmlInclude(typeof(SynchronizationMasterConfiguration)), XmlInclude(typeof(SynchronizationBehaviourConfiguration))]
	public class SynchronizationConfiguration : SynchronizationConfigurationBase
	{
		public SynchronizationConfiguration()
		{
			_behaviour = new SynchronizationBehaviourConfiguration();
			_synchronizationMasters = new SynchronizationMasterConfiguration();
		}

		/// <summary>
		/// Both sections receive the same system configuration, so they refer to a single parent.
		/// </summary>
		public SynchronizationConfiguration(SystemConfigurationBase systemConfiguration)
		{
			_behaviour = new SynchronizationBehaviourConfiguration(systemConfiguration);
			_synchronizationMasters = new SynchronizationMasterConfiguration(systemConfiguration);
		}
	}
}
