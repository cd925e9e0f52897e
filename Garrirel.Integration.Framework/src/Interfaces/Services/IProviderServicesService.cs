using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.Services
{
	/// <remarks>
	/// This interface has been abstracted to clear it of any references to smart client or webservices, 
	/// so that classes that implement this interface are free to choose whether they want to add your 
	/// attributes.
	/// </remarks>
	public interface IProviderServicesService
    {
        // Retrieve available onlineProviders.
        ProviderServicesMessageBase GetProviderServices(ProviderServicesMessageBase message);
    }
}
