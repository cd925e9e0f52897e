using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.Services
{
	/// <remarks>
	/// This interface has been abstracted to clear it of any references to smart client or webservices, 
	/// so that classes that implement this interface are free to choose whether they want to add your 
	/// attributes.
	/// </remarks>
	public interface IIntegrationService
	{
		/// <summary>
		/// Ping lets a caller test that the service can be reached before making real calls.
		/// </summary>
		MessageBase GetCapabilities(MessageBase message);
		MessageBase Ping(MessageBase message);
	}
}
