using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Common.Messages
{
	/// <summary>
	/// Turns a system configuration message into the configuration it carries, and back. The
	/// synchronization and general settings are handed over as they are, so the configuration and
	/// the message share them.
	/// </summary>
	public class Formatters
	{
		public Formatters()
		{
		}

		/// <summary>
		/// The configuration carried by a message; its settings point back at the new configuration.
		/// </summary>
		public static SystemConfigurationBase ToSystemConfiguration(SystemConfigurationMessageBase message)
		{
			SystemConfiguration configuration = new SystemConfiguration();
			configuration.Synchronization = message.Synchronization;
			configuration.General = message.General;
			return configuration;
		}

		/// <summary>
		/// A message that carries the given configuration's settings.
		/// </summary>
		public static SystemConfigurationMessageBase ToSystemConfigurationMessage(SystemConfigurationBase configuration)
		{
			SystemConfigurationMessage message = new SystemConfigurationMessage();
			message.Synchronization = configuration.Synchronization;
			message.General = configuration.General;
			return message;
		}
	}
}
