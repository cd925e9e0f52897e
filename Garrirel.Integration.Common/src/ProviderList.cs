/*
 * Provider list whose factory override makes the entries it creates concrete Provider objects, and
 * XmlInclude lets XML serialization recognise those entries.
 */
using System;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	[Serializable]
	[System.Xml.Serialization.XmlInclude(typeof(Provider))]
	public class ProviderList : ProviderListBase
	{
		public ProviderList()
		{
		}

		protected override ProviderBase Create(string instanceIdentifier, IntegrationService service)
		{
			return new Provider(instanceIdentifier, service);
		}
	}
}
