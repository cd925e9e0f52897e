// Stands in for a provider's web services: 020's service bases, each answering through the stand-in
// in-process provider (stubs/IntegrationProvider), as the .asmx files of this site name them.
using System.IO;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using Garrirel.Integration.Common.AccountingData;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.TrackerData;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;
using IntegrationProvider;

namespace Garrirel.Integration.Server.WebServices.Host
{
	/// <summary>
	/// The provider application's own data, which the site hands to the stand-in provider when it
	/// starts: its task templates, each entity's accounting periods and its document data, from
	/// App_Data/Provider.xml.
	/// </summary>
	public class ProviderData
	{
		[XmlElement("Template")]
		public TrackerDataTemplate[] Templates = new TrackerDataTemplate[0];

		[XmlElement("Accounts")]
		public EntityAccounts[] Accounts = new EntityAccounts[0];

		[XmlElement("DocumentData")]
		public DocumentDataRow[] DocumentData = new DocumentDataRow[0];

		public class EntityAccounts
		{
			[XmlAttribute]
			public string EntityId;

			[XmlElement("Period")]
			public AccountsDataPeriod[] Periods;
		}

		/// <summary>A row of the provider's document data, its columns as attributes.</summary>
		public class DocumentDataRow
		{
			[XmlAttribute]
			public string BillableEntityId, ManagementUnit, TaxDistrictName, TaxDistrictAddress, TaxDistrictPostCode;
		}

		static ProviderData()
		{
			string file = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "Provider.xml");
			if (!File.Exists(file))
				return;
			ProviderData data;
			using (FileStream stream = File.OpenRead(file))
				data = (ProviderData)new XmlSerializer(typeof(ProviderData)).Deserialize(stream);
			foreach (TrackerDataTemplate template in data.Templates)
				Store.Templates.Add(template);
			foreach (EntityAccounts accounts in data.Accounts)
			{
				AccountsData periods = new AccountsData();
				foreach (AccountsDataPeriod period in accounts.Periods)
					periods.Periods.Add(period);
				Store.AccountsData[accounts.EntityId] = periods;
			}
			foreach (DocumentDataRow row in data.DocumentData)
				Store.DocumentData.Rows.Add(row.BillableEntityId, row.ManagementUnit, row.TaxDistrictName, row.TaxDistrictAddress, row.TaxDistrictPostCode);
		}

		/// <summary>A connection to the stand-in provider, its data loaded.</summary>
		internal static IServiceProviderInstance Provider()
		{
			return new Provider();
		}

		/// <summary>
		/// What each service can do, as the stand-in provider's services answer, but with no guest logon: 020's
		/// services refuse a request that carries no user name token.
		/// </summary>
		internal static MessageBase Capabilities(MessageBase message, bool entities)
		{
			return IntegrationProvider.Services.Capabilities(message, entities, false);
		}
	}

	[WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class EntityBrokerService : CommonEntityBrokerBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return ProviderData.Provider(); }
		[WebMethod, XmlInclude(typeof(IntegrationMessage))]
		public override MessageBase GetCapabilities(MessageBase message) { return ProviderData.Capabilities(message, true); }
		/// <summary>The base's document data, which it leaves to the site to expose.</summary>
		[WebMethod, XmlInclude(typeof(IntegrationMessage))]
		public new MessageBase GetDocumentData(MessageBase message) { return base.GetDocumentData(message); }
	}

	[WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class TrackerService : TrackerBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return ProviderData.Provider(); }
		[WebMethod, XmlInclude(typeof(IntegrationMessage))]
		public override MessageBase GetCapabilities(MessageBase message) { return ProviderData.Capabilities(message, false); }
	}

	[WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class AccountsDataService : AccountsDataBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return ProviderData.Provider(); }
		[WebMethod, XmlInclude(typeof(IntegrationMessage))]
		public override MessageBase GetCapabilities(MessageBase message) { return ProviderData.Capabilities(message, false); }
	}

	[WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class ProviderServicesService : ProviderServicesServiceBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return ProviderData.Provider(); }
		[WebMethod, XmlInclude(typeof(IntegrationMessage))]
		public override MessageBase GetCapabilities(MessageBase message) { return ProviderData.Capabilities(message, false); }
	}

	[WebService(Namespace="http://www.garrirel.com/Integration/")]
	public class SystemConfigurationService : SystemConfigurationServiceBase
	{
		public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return ProviderData.Provider(); }
		[WebMethod, XmlInclude(typeof(IntegrationMessage))]
		public override MessageBase GetCapabilities(MessageBase message) { return ProviderData.Capabilities(message, false); }
	}
}
