/*
 * Sets the user context provider and clears the current user context.
 */
namespace Garrirel.Integration.Framework.Interfaces.ServiceManagers
{
	public interface IIntegrationServiceManager
	{
		void SetUserContextProvider(IUserContextProvider userContextProvider);
		void ClearUserContext();
	}
}
