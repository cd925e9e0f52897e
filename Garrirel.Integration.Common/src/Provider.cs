/*
 * Concrete provider entry that stores an instance identifier and an integration service in its
 * inherited fields.
 */
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	public class Provider : ProviderBase
	{
		public Provider()
		{
		}

		public Provider(string instanceIdentifier, IntegrationService service)
		{
			_instanceIdentifier = instanceIdentifier;
			_service = service;
		}
	}
}
