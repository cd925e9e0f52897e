// Stands in for an in-process integration provider: the service classes that a provider assembly
// supplies on 017's in-process bases, and that the configuration names by "type, assembly".
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Server.InProc;

namespace IntegrationProvider
{
	/// <summary>
	/// What every service of the provider answers to GetCapabilities and GetProviderInstance.
	/// </summary>
	public static class Services
	{
		internal static IServiceProviderInstance Instance(IServiceProviderInstance current)
		{
			return current != null ? current : new Provider();
		}

		/// <summary>
		/// Sign in as a guest (unless guest is false) or by user name and password; the entity broker also creates and edits entities.
		/// </summary>
		public static MessageBase Capabilities(MessageBase message, bool entities, bool guest = true)
		{
			if (guest) message[ServiceCapabilities.GuestLogon.ToString()] = true;
			message[ServiceCapabilities.UserLogon.ToString()] = true;
			if (entities)
			{
				message[ServiceCapabilities.Create.ToString()] = true;
				message[ServiceCapabilities.Edit.ToString()] = true;
			}
			message.Result = MessageResult.Success;
			message.ServerTimeStamp = System.DateTime.Now;
			return message;
		}
	}

	public class TrackerService : TrackerBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return Services.Instance(_provider); }
		public override MessageBase GetCapabilities(MessageBase message) { return Services.Capabilities(message, false); }
	}

	public class AccountsDataService : AccountsDataBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return Services.Instance(_provider); }
		public override MessageBase GetCapabilities(MessageBase message) { return Services.Capabilities(message, false); }
	}

	public class EntityBrokerService : CommonEntityBrokerBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return Services.Instance(_provider); }
		public override MessageBase GetCapabilities(MessageBase message) { return Services.Capabilities(message, true); }
	}

	public class ProviderServicesService : ProviderServicesBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return Services.Instance(_provider); }
		public override MessageBase GetCapabilities(MessageBase message) { return Services.Capabilities(message, false); }
	}

	public class SystemConfigurationService : Garrirel.Integration.Server.InProc.SystemConfigurationBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return Services.Instance(_provider); }
		public override MessageBase GetCapabilities(MessageBase message) { return Services.Capabilities(message, false); }
	}
}
