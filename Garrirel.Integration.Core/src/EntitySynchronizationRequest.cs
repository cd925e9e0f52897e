using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Core
{
	/// <summary>
	/// Asks a provider's entity broker for the entities of a synchronisation message, in the
	/// background; Message holds the provider's answer once it succeeded.
	/// </summary>
	public class EntitySynchronizationRequest : AsyncDataRequest
	{
		#region Properties
		public EntitySynchronizationMessageBase Message { get; set; }
		#endregion

		#region Constructors
		public EntitySynchronizationRequest(IntegrationManager integrationManager)
			: base(integrationManager)
		{
		}
		#endregion

		#region Methods
		protected override void Invoke()
		{
			ICommonEntityBrokerService proxy = (ICommonEntityBrokerService)_integrationManager.GetProxyManager(ProviderService);
			Message = proxy.GetEntities(Message);
		}
		#endregion
	}
}
