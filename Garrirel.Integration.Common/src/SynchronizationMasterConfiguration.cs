/*
 * Synchronization master section holding a primary provider list, which every constructor creates
 * empty so it is never null.
 */
using System;
using System.Xml.Serialization;
      
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	[Serializable]
	[XmlInclude(typeof(Provider))]
	public class SynchronizationMasterConfiguration : SynchronizationMasterConfigurationBase
	{
		public SynchronizationMasterConfiguration()
		{
			_primaryProviderList = new ProviderList();
		}

		/// <summary>
		/// This constructor attaches the section to a system configuration, storing that reference
		/// in the inherited field.
		/// </summary>
		public SynchronizationMasterConfiguration(SystemConfigurationBase systemConfiguration)
			: base(systemConfiguration)
		{
			_primaryProviderList = new ProviderList();
			_systemConfiguration = systemConfiguration;
		}
	}
}
