using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Framework.Interfaces.Facades
{
	/// <summary>
	/// The provider's configuration settings, which SystemConfigurationBusinessActionsBase reads and writes through.
	/// </summary>
	public interface ISystemConfigurationFacade : IBusinessFacade, ISystemConfigurationService
	{
	}
}
