/*
 * List of provider services whose factory override builds concrete ProviderService entries from
 * six values.
 */
using System;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	[Serializable]
	[System.Xml.Serialization.XmlInclude(typeof(ProviderService))]
	public class ProviderServiceList : ProviderServiceListBase
	{
		public ProviderServiceList()
		{
		}

		/// <summary>
		/// The argument order must match the ProviderService constructor exactly: four parameters
		/// are strings, so a swapped pair would still compile.
		/// </summary>
		protected override ProviderServiceBase Create(string targetApplicationDomain, string instanceIdentifier, string instanceName, IntegrationService service, Transport transport, string location)
		{
			return new ProviderService(targetApplicationDomain, instanceIdentifier, instanceName, service, transport, location);
		}
	}
}
