using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Framework.Interfaces.Facades
{
	/// <summary>
	/// The provider's document data operation; a business facade offers it when it implements this interface.
	/// </summary>
	public interface IDocumentDataFacade : IBusinessFacade, IDocumentDataService
	{
	}
}
