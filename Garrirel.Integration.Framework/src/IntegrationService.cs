namespace Garrirel.Integration.Framework
{
	/// <summary>
	/// An enum to define which services an <see cref="IntegrationManager"/> or <see cref="ProviderBase"/> instance may
	/// support which define which subject of data (person, organization etc..) we can retrieve through the integrated server.
	/// </summary>
	/// <example>This table shows which services a REF provider might provide butt not which messages it'll accept.
	/// <list type="table">
	/// <listheader>
	/// <term>Service</term>
	/// <description>Description</description>
	/// </listheader>
	/// <item>
	/// <term>Sys Config</term>
	/// <description>Holds a potential list of providers, default transport protocol etc..</description>
	/// </item>
	/// <item>
	/// <term>Provider Services</term>
	/// <description>Holds potential services offered by host, provider etc..</description>
	/// </item>
	/// <item>
	/// <term>Entity Broker</term>
	/// <description>Holds data about entities (Person, Practice, Address etc..)</description>
	/// </item>
	/// <item>
	/// <term>Accounts Data</term>
	/// <description>Holds data about accounts (CRM, Invoicing etc..)</description>
	/// </item>
	/// <item>
	/// <term>Document Data</term>
	/// <description>Holds data about documents (PDF, Scans, Plans etc..)</description>
	/// </item>
	/// <item>
	/// <term>Tracker</term>
	/// <description>Holds data about items that go out to for update (Overdue Accounts, Renewals etc..)</description>
	/// </item>
	/// </list>
	/// </example>
	public enum IntegrationService
	{
		/// <summary>
		/// Explicit numbers keep stored values stable if members are reordered. InProcProxyBase
		/// accepts one provider interface for both CommonEntityBroker and DocumentData.
		/// </summary>
		SystemConfiguration = 0,
		ProviderServices = 1,
		CommonEntityBroker = 2,
		AccountsData = 3,
		DocumentData = 4,
		Tracker = 5,
		RulesEngine = 6,
		/// <summary>
		/// The names 012 and 004 give the services above.
		/// </summary>
		Accounts = AccountsData,
		EntityBroker = CommonEntityBroker,
		CommonEntity = CommonEntityBroker,
		Exchange = CommonEntityBroker,
		Provider = ProviderServices,
		Configuration = SystemConfiguration
	}
}
