/*
 * Runs the broker, document, tracker, accounts, provider-services and configuration services end
 * to end over the web-service transport. The Site fixture finds the web-service folder by walking
 * up from the test output, starts its web server under mono on a free loopback port, and waits
 * until a WSDL request succeeds. Each test asks the fixture for a proxy manager built by the
 * integration manager for one service and one .asmx address. It calls the service as its interface
 * and checks the messages that come back. One server is shared by the whole class, so data one
 * test creates stays on the server for the others.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.AccountingData;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.TrackerData;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.People;
using Garrirel.Integration.Core;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Services;
using IntegrationProvider;
using Tests.IntegrationJobs;
using Xunit;

namespace Tests.IntegrationWeb
{
	/// <summary>
	/// The web-service transport: 024's proxy manager, made by 012 for a provider service on
	/// Transport.WebService, sends SOAP over HTTP to 020's services in their ASMX site
	/// (Garrirel.Integration.Server.WebServices/host), served on 127.0.0.1 by the xsp stand-in over the
	/// stand-in provider.
	/// </summary>
	[Collection("IntegrationUI")]
	public class IntegrationWebTests : IClassFixture<IntegrationWebTests.Site>
	{
		/// <summary>The site, served once for the class.</summary>
		public class Site : IDisposable
		{
			private readonly Process _xsp;
			private readonly string _address;

			public Site()
			{
				// Walks up parent folders until one holds the web-services folder. If no ancestor
				// holds it, Parent eventually becomes null and the loop throws.
				DirectoryInfo directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
				while (!Directory.Exists(Path.Combine(directory.FullName, "Garrirel.Integration.Server.WebServices")))
					directory = directory.Parent;
				string site = Path.Combine(directory.FullName, "Garrirel.Integration.Server.WebServices", "host");
				// Binding to port 0 lets the system choose an unused loopback port; the listener
				// is stopped at once so the web server can take that port.
				TcpListener free = new TcpListener(IPAddress.Loopback, 0);
				free.Start();
				int port = ((IPEndPoint)free.LocalEndpoint).Port;
				free.Stop();
				_xsp = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(site, "bin", "Xsp.exe") + "\" --address 127.0.0.1 --port " + port + " --root \"" + site + "\" --nonstop") { UseShellExecute = false });
				_address = "http://127.0.0.1:" + port + "/";
				// Polls the broker's WSDL every half second. A WebException is swallowed for tries
				// 0 to 119, about a minute in all; on the next failure the filter no longer
				// matches and the exception leaves the constructor.
				for (int tries = 0; ; tries++)
				{
					try { using (new WebClient().OpenRead(_address + "EntityBroker.asmx?wsdl")) break; }
					catch (WebException) when (tries < 120) { Thread.Sleep(500); }
				}
			}

			/// <summary>012's proxy manager for the site's service, with the credentials the logon form hands on.</summary>
			public T Service<T>(IntegrationService service, string asmx)
			{
				// The provider service is placed on the web-service transport at the site's
				// address plus the given .asmx file, so the manager it produces talks to that
				// endpoint.
				ProviderService provider = new ProviderService("Stand-in provider", "WebProvider", "Stand-in provider", service, Transport.WebService, _address + asmx);
				IProxyManager manager = (IProxyManager)IntegrationManager.Instance.CreateProxyManager(provider);
				// Sets the same kind of application credentials the logon form returns, so every
				// call is made as that signed-in user.
				manager.UserCredentials = new UserToken("jsmith", "secret", false, false);
				// The proxy manager is cast to the requested service interface; an interface it
				// does not implement throws InvalidCastException.
				return (T)manager;
			}

			public void Dispose()
			{
				// Kills the server started for the class and waits for it to exit before the
				// fixture is released.
				_xsp.Kill();
				_xsp.WaitForExit();
			}
		}

		private readonly Site _site;

		/// <summary>
		/// xUnit hands in the one Site built for the class, so the server starts only once.
		/// </summary>
		public IntegrationWebTests(Site site)
		{
			_site = site;
		}

		[Fact]
		public void AnEntityIsCreatedAndFetchedThroughTheWebService()
		{
			ICommonEntityBrokerService broker = _site.Service<ICommonEntityBrokerService>(IntegrationService.CommonEntityBroker, "EntityBroker.asmx");
			PracticeDomain domain = new PracticeDomain();
			domain.CreatePerson("Ann Web");
			// The returned message carries the server-side id given to the new person.
			CommonEntityBrokerMessage created = (CommonEntityBrokerMessage)broker.Create(new CommonEntityBrokerMessage { EntityType = EntityType.Person, XpsDataSet = domain.DomainDataSet });
			Assert.Equal(MessageResult.Success, created.Result);

			CommonEntityBrokerMessage got = (CommonEntityBrokerMessage)broker.GetEntity(new CommonEntityBrokerMessage(created.EntityId, EntityType.Person, RelatedEntities.All, null));
			Assert.Equal(MessageResult.Success, got.Result);
			// The returned data set is wrapped in a new domain, and the id lookup must give
			// exactly one person with the name sent.
			IPerson person = (IPerson)Assert.Single(new PracticeDomain((PracticeDataSet)got.XpsDataSet).People.GetDomainEntity(created.EntityId));
			Assert.Equal("Ann Web", person.FullName);
		}

		[Fact]
		public void AnOutsideKeyIsMappedToAnEntityByAnUpdateThroughTheWebService()
		{
			ICommonEntityBrokerService broker = _site.Service<ICommonEntityBrokerService>(IntegrationService.CommonEntityBroker, "EntityBroker.asmx");
			PracticeDomain domain = new PracticeDomain();
			// The person carries a local id instead of a server one, so Update must add a mapping.
			domain.CreatePerson("Bob Web").EntityID = "LOCAL-W";
			EntityUpdateMessage update = (EntityUpdateMessage)broker.Update(new EntityUpdateMessage { EntityId = "LOCAL-W", EntityType = EntityType.Person, XpsDataSet = domain.DomainDataSet });
			Assert.Equal(MessageResult.Success, update.Result);
			// The update's id map must hold exactly one pair, linking the local id to the new
			// server id; that server id is then fetched.
			EntityIDMapItem mapped = Assert.Single(update.EntityIDMap.Cast<EntityIDMapItem>());
			Assert.Equal("LOCAL-W", mapped.LocalID);

			CommonEntityBrokerMessage got = (CommonEntityBrokerMessage)broker.GetEntity(new CommonEntityBrokerMessage(mapped.EntityId, EntityType.Person, RelatedEntities.All, null));
			Assert.Equal(MessageResult.Success, got.Result);
		}

		[Fact]
		public void ASyncGivesBackTheChangeListThroughTheWebService()
		{
			ICommonEntityBrokerService broker = _site.Service<ICommonEntityBrokerService>(IntegrationService.CommonEntityBroker, "EntityBroker.asmx");
			PracticeDomain domain = new PracticeDomain();
			domain.CreatePerson("Cy Web");
			domain.CreateCompany().EntityID = "C-1";
			string id = broker.Create(new CommonEntityBrokerMessage { EntityType = EntityType.Person, XpsDataSet = domain.DomainDataSet }).EntityId;
			// The subject entity, as 012's entity service manager builds it from the metadata.
			IEntitySynchronizationData Sync(DateTime lastKnown)
			{
				// Builds the synchronisation request with the jobs tests' helper and adds the
				// subject entity, as the entity service manager would.
				EntitySynchronizationMessage message = IntegrationJobsTests.SynchronizationOf(id, lastKnown);
				message.SubjectEntity = new CommonEntityBrokerMessage(id, EntityType.Person, RelatedEntities.All, null);
				return (IEntitySynchronizationData)broker.GetEntities(message);
			}

			// A last-known time one day back sees the entity as modified; one day ahead sees it as
			// unchanged.
			IEntitySynchronizationData changed = Sync(DateTime.Now.AddDays(-1));
			Assert.Equal(MessageResult.Success, changed.Result);
			Assert.Equal(DataChangedState.Modified, changed.ChangeList[DomainEntityType.Person, id].DataChange);
			Assert.Equal(DataChangedState.Unchanged, Sync(DateTime.Now.AddDays(1)).ChangeList[DomainEntityType.Person, id].DataChange);
		}

		[Fact]
		public void AnEntitysDocumentDataComeThroughTheWebService()
		{
			// The document data service is reached through the broker's .asmx.
			IDocumentDataService documents = _site.Service<IDocumentDataService>(IntegrationService.DocumentData, "EntityBroker.asmx");
			IntegrationMessage message = new IntegrationMessage();
			message.Set("EntityId", "DOC-W");
			DataSet data = new DataSet("Wrapper");
			// DataTable.Clone copies the schema only, so the request carries an empty DocumentData
			// table for the server to fill.
			data.Tables.Add(Store.DocumentData.Clone());
			message.Set("DocumentData", data);
			MessageBase got = documents.GetDocumentData(message);
			Assert.Equal(MessageResult.Success, got.Result);
			// The reply must hold exactly one document row, whose tax district is checked.
			DataRow row = Assert.Single(((DataSet)got.Get("DocumentData")).Tables["DocumentData"].Select());
			Assert.Equal("York", row["TaxDistrictName"]);
		}

		[Fact]
		public void ATaskIsCreatedFromTheProvidersTemplateAndListedThroughTheWebService()
		{
			ITrackerService tracker = _site.Service<ITrackerService>(IntegrationService.Tracker, "Tracker.asmx");
			// The provider's template list must include the VAT template.
			TrackerMessage templates = (TrackerMessage)tracker.GetTemplates(new TrackerMessage());
			Assert.Equal("VAT return", templates.TrackerData.Templates.GetTemplateByID("VAT").Name);
			// The capabilities fetched with the first call.
			Assert.True(((IProxyManager)tracker).ApplicationAuthentication);

			// The task is created from the provider's VAT template for the given entity and tax
			// year.
			TrackerMessage created = (TrackerMessage)tracker.CreateTask(new TrackerMessage { EntityId = "W1", TemplateID = "VAT", TaxYear = 2025 });
			Assert.Equal(MessageResult.Success, created.Result);
			TrackerMessage tasks = (TrackerMessage)tracker.GetTasks(new TrackerMessage { EntityId = "W1" });
			// The entity's task list must hold just the task created here, compared as id and name
			// pairs.
			Assert.Equal(new[] { created.TaskID + " VAT return" }, tasks.TrackerData.Tasks.Cast<TrackerDataTask>().Select(t => t.TaskID + " " + t.Name));
		}

		[Fact]
		public void AnEntitysPeriodsAndAPeriodWithItsPriorOneComeThroughTheWebService()
		{
			IAccountsDataService accounts = _site.Service<IAccountsDataService>(IntegrationService.AccountsData, "AccountsData.asmx");
			AccountsDataMessage periods = (AccountsDataMessage)accounts.GetAccountingPeriods(new AccountsDataMessage { EntityId = "ACC-1" });
			Assert.Equal(3, periods.AccountsData.Periods.Count);

			// Asks for one period plus one prior period. The reply lists the prior period first,
			// so the start years run one apart in ascending order.
			AccountsDataMessage data = (AccountsDataMessage)accounts.GetAccountsData(new AccountsDataMessage { EntityId = "ACC-1", Period = new AccountsDataPeriod(new DateTime(2024, 4, 6), new DateTime(2025, 4, 5)), PriorPeriods = 1 });
			Assert.Equal(MessageResult.Success, data.Result);
			Assert.Equal(new[] { 2023, 2024 }, data.AccountsData.Periods.Cast<AccountsDataPeriod>().Select(p => p.StartDate.Year));
		}

		[Fact]
		public void TheProvidersServicesComeThroughTheWebService()
		{
			IProviderServicesService services = _site.Service<IProviderServicesService>(IntegrationService.ProviderServices, "ProviderServices.asmx");
			ProviderServicesMessage list = (ProviderServicesMessage)services.GetProviderServices(new ProviderServicesMessage());
			// The site must return the same provider locations, in the same order, as the local
			// store lists.
			Assert.Equal(Store.ProviderServices().Cast<ProviderService>().Select(s => s.Location), list.Providers.Cast<ProviderService>().Select(s => s.Location));
		}

		[Fact]
		public void TheConfigurationSetIsTheOneGotThroughTheWebService()
		{
			ISystemConfigurationService configuration = _site.Service<ISystemConfigurationService>(IntegrationService.SystemConfiguration, "SystemConfiguration.asmx");
			SystemConfigurationMessage set = new SystemConfigurationMessage();
			// One primary synchronisation provider is set for the tracker service and then read
			// back unchanged.
			set.Synchronization.SynchronizationMasters.PrimaryServiceProviders.Add(new Garrirel.Integration.Common.Provider("WebProvider", IntegrationService.Tracker));
			Assert.Equal(MessageResult.Success, configuration.SetSystemConfigurationSettings(set).Result);

			SystemConfigurationMessage got = (SystemConfigurationMessage)configuration.GetSystemConfigurationSettings(new SystemConfigurationMessage());
			Garrirel.Integration.Common.Provider master = (Garrirel.Integration.Common.Provider)Assert.Single(got.Synchronization.SynchronizationMasters.PrimaryServiceProviders);
			Assert.Equal("WebProvider", master.InstanceIdentifier);
			Assert.Equal(IntegrationService.Tracker, master.Service);
		}
	}
}
