using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Framework.Interfaces.Facades
{
	/// <summary>
	/// The provider's accounts data operations, which AccountsDataBusinessActionsBase hands each message to.
	/// </summary>
	public interface IAccountsDataFacade : IBusinessFacade, IAccountsDataService
	{
	}
}
