/*
 * Concrete provider service holding a target application domain, identifier, instance name,
 * service, transport and location.
 */
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	public class ProviderService : ProviderServiceBase
	{
		public ProviderService()
			: base()
		{
		}

		/// <summary>
		/// Copies each argument into its matching inherited field without checks, so null values
		/// are stored as given.
		/// </summary>
		public ProviderService(string targetApplicationDomain, string instanceIdentifier, string instanceName, IntegrationService service, Transport transport, string location)
		{
			_targetApplicationDomain = targetApplicationDomain;
			_instanceIdentifier = instanceIdentifier;
			_instanceName = instanceName;
			_service = service;
			_transport = transport;
			_location = location;
		}
	}
}
