/*
 * Event list whose factory override produces concrete SynchronizationEvent entries, with
 * XmlInclude so serialization recognises them.
 */
using System;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	[Serializable]
	[System.Xml.Serialization.XmlInclude(typeof(SynchronizationEvent))]
	public class SynchronizationEventList : SynchronizationEventListBase
	{
		public SynchronizationEventList()
		{
		}

		protected override SynchronizationEventBase Create(SynchronizationType type, SynchronizationBehaviour behaviour)
		{
			return new SynchronizationEvent(type, behaviour);
		}
	}
}
