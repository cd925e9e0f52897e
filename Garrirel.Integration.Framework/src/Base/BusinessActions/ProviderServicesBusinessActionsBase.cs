using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Base.BusinessActions;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Base.BusinessActions
{
	/// <summary>
	/// Wraps common and consumer-definatable functionality for operations within the ProviderServices' service.
	/// </summary>
	public abstract class ProviderServicesBusinessActionsBase : IProviderServicesService
	{
		/// <summary>
		/// Holds the facade object for the service operations for this service.
		/// </summary>
		protected IProviderServicesFacade _providerServicesFacade;

		/// <summary>
		/// Creates a new instance initialized with the supplied <see cref="IProviderServicesFacade"/> to define how the service
		/// can be accessed.
		/// </summary>
		/// <param name="facade">Holds the <see cref="IProviderServicesFacade"/> instance to communicate with the service with.</param>
		protected ProviderServicesBusinessActionsBase(IProviderServicesFacade facade)
		{
			// The facade is stored as given. Every call is forwarded to it, so a null facade fails
			// on first use.
			this._providerServicesFacade = facade;
		}

		/// <summary>
		/// Wraps the method <see cref="IProviderServicesService.GetProviderServices()"/> exposed by the service's facade.
		/// </summary>
		/// <param name="message">A list of providers wrapped in a message.</param>
		/// <returns>Response message containing results of call.</returns>
		public virtual ProviderServicesMessageBase GetProviderServices(ProviderServicesMessageBase message)
		{
			// Virtual so derived classes can act around the facade call. The base adds no
			// processing and returns the facade's message unchanged.
			return this._providerServicesFacade.GetProviderServices(message);
		}
	}
}
