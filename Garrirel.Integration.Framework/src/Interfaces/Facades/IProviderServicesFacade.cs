using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Framework.Interfaces.Facades
{
	/// <summary>
	/// The provider's list of services, which ProviderServicesBusinessActionsBase hands each message to.
	/// </summary>
	public interface IProviderServicesFacade : IBusinessFacade, IProviderServicesService
	{
	}
}
