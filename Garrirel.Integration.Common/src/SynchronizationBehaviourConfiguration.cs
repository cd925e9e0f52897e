/*
 * Serializable synchronization behaviour section that starts with an empty event list, whether it
 * is created bare or for a given system configuration.
 */
using System;
using System.Xml.Serialization;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
      
namespace Garrirel.Integration.Common
{
	[Serializable]
	[XmlInclude(typeof(SynchronizationEvent))]
	public class SynchronizationBehaviourConfiguration : SynchronizationBehaviourConfigurationBase
	{
		/// <summary>
		/// XmlSerializer needs this parameterless constructor; it still creates the event list, so
		/// the list is never null.
		/// </summary>
		public SynchronizationBehaviourConfiguration()
		{
			_synchronizationEvents = new SynchronizationEventList();
		}

		public SynchronizationBehaviourConfiguration(SystemConfigurationBase systemConfiguration)
			: base(systemConfiguration)
		{
			_systemConfiguration = systemConfiguration;
			_synchronizationEvents = new SynchronizationEventList();
		}
	}
}
