using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Framework.Interfaces.Facades
{
	/// <summary>
	/// The provider's tracker operations, which TrackerBusinessActionsBase hands each message to.
	/// </summary>
	public interface ITrackerFacade : IBusinessFacade, ITrackerService
	{
	}
}
