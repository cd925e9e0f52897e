using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Base.BusinessActions;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Base.BusinessActions
{
	/// <summary>
	/// Wraps common and consumer-definatable functionality for operations within the DocumentData' service.
	/// </summary>
	public abstract class DocumentDataBusinessActionsBase : IDocumentDataService
	{
		/// <summary>
		/// Holds the facade object for the service operations for this service.
		/// </summary>
		protected IDocumentDataFacade _documentDataFacade;

		/// <summary>
		/// Creates a new instance initialized with the supplied <see cref="IDocumentDataFacade"/> to define how the service
		/// can be accessed.
		/// </summary>
		/// <param name="facade">Holds the <see cref="IDocumentDataFacade"/> instance to communicate with the service with.</param>
		protected DocumentDataBusinessActionsBase(IDocumentDataFacade facade)
		{
			// The facade is stored as given. Every call is forwarded to it, so a null facade fails
			// on first use.
			this._documentDataFacade = facade;
		}

		/// <summary>
		/// Wraps the method <see cref="IDocumentDataService.GetDocumentData()"/> exposed by the service's facade.
		/// </summary>
		/// <param name="message">A list of providers wrapped in a message.</param>
		/// <returns>Response message containing results of call.</returns>
		public virtual MessageBase GetDocumentData(MessageBase message)
		{
			// Takes and returns plain MessageBase and passes the facade's result back unchanged.
			return this._documentDataFacade.GetDocumentData(message);
		}
	}
}
