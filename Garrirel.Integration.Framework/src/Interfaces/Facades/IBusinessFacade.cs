namespace Garrirel.Integration.Framework.Interfaces.Facades
{
	/// <summary>
	/// The business layer a provider hands out through IServiceProviderInstance.BusinessFacade. The
	/// server bases cast it to the facade of the service they answer (ITrackerFacade,
	/// IAccountsDataFacade, ICommonEntityBrokerFacade ...).
	/// </summary>
	public interface IBusinessFacade
	{
	}
}
