/*
 * Concrete synchronization event pairing a synchronization type with a behaviour, both handled by
 * the base constructor.
 */
using System.Xml.Serialization;
      
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	public class SynchronizationEvent : SynchronizationEventBase
	{
		public SynchronizationEvent()
		{
		}

		public SynchronizationEvent(SynchronizationType type, SynchronizationBehaviour behaviour)
			: base(type, behaviour)
		{
		}
	}
}
