// Stands in for a provider's web services: 020's service bases, each answering through the stand-in
// in-process provider (stubs/IntegrationProvider), as the .asmx files of this site name them.
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;

namespace Garrirel.Integration.Server.WebServices.Host
{
	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class EntityBrokerService : CommonEntityBrokerBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return new IntegrationProvider.Provider(); }
	}

	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class TrackerService : TrackerBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return new IntegrationProvider.Provider(); }
	}

	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class AccountsDataService : AccountsDataBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return new IntegrationProvider.Provider(); }
	}

	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class ProviderServicesService : ProviderServicesServiceBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return new IntegrationProvider.Provider(); }
	}

	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class SystemConfigurationService : SystemConfigurationServiceBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return new IntegrationProvider.Provider(); }
	}
}
