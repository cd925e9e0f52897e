using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.Services
{
	/// <remarks>
	/// This interface has been abstracted to clear it of any references to smart client or webservices, 
	/// so that classes that implement this interface are free to choose whether they want to add your 
	/// attributes.
	/// </remarks>
	public interface ISystemConfigurationService
    {
        // Retrieve Webserver connection details for client by client ID.
        SystemConfigurationMessageBase GetSystemConfigurationSettings(SystemConfigurationMessageBase message);
        // Update delta setting for client.
        SystemConfigurationMessageBase SetSystemConfigurationSettings(SystemConfigurationMessageBase message);
    }
}
