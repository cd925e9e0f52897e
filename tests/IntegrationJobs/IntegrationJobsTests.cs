/*
 * Runs the whole integration end to end. A class fixture points the storage locations at a fresh
 * temporary folder, installs the central services and a tracker template, and calls
 * Integration.Initialize once; every test then reaches the providers through the service managers
 * of Integration.Instance. Entity tests create a person through the broker and then fetch, list,
 * edit, update, synchronise or uplift it, while tracker and accounts tests seed Store and read the
 * results back. Window tests first register a handler with IntegrationUITests.WhenShown that fills
 * in and closes the form, then call the method that opens it. All tests share one initialised
 * integration and sit in the IntegrationUI collection, so xUnit does not run them in parallel with
 * that collection's other tests.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Garrirel.Integration.Client.UI;
using Tests.IntegrationUI;
using Garrirel.Integration.Client;
using Garrirel.Integration.Client.ImportLog;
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
using Garrirel.Integration.Framework.Storage;
using IntegrationProvider;
using Xunit;

namespace Tests.IntegrationJobs
{
	/// <summary>
	/// The integration as its caller runs it: initialised with a user-context provider over the
	/// configuration the stand-in provider (stubs/IntegrationProvider) answers, each job through
	/// 012's service managers and 003's in-process proxies.
	/// </summary>
	public class IntegrationFixture
	{
		/// <summary>The caller's user, as the program that uses the integration names it.</summary>
		public class Caller : UserContextProvider
		{
			/// <summary>
			/// The user context is set in the constructor, so it is already in place when
			/// Initialize receives this provider.
			/// </summary>
			public Caller()
			{
				CurrentUserContext = new UserContext("jsmith");
			}
		}

		public IntegrationFixture()
		{
			// A fresh folder per fixture keeps files written by the storage classes apart from any
			// earlier run's.
			string root = Path.Combine(Path.GetTempPath(), "IntegrationJobs-" + Guid.NewGuid().ToString("N"));
			// Both locations are assigned before the configuration provider below is created and
			// before Initialize runs.
			StorageLocations.UserApplicationData = Path.Combine(root, @"User\Garrirel\Integration\");
			StorageLocations.CommonApplicationData = Path.Combine(root, @"Common\Garrirel\Integration\");
			// The central services are set, and the provider disposed, before Initialize; the
			// first test checks that Initialize took its default providers from them.
			using (CentralConfigurationProvider central = new CentralConfigurationProvider())
				central.SetCentralServices(Store.CentralServices());
			// The VAT template is the one the tracker tests look up and create tasks from; a
			// created task's name is expected to be the template's name.
			Store.Templates.Add(new TrackerDataTemplate("VAT") { Name = "VAT return", Note = "Quarterly" });
			// Initialize runs once for the class; per the comment on the first test, nothing in
			// this class disposes it.
			Garrirel.Integration.Core.Integration.Initialize(new IntegrationFixture.Caller());
		}
	}

	[Collection("IntegrationUI")]
	public class IntegrationJobsTests : IClassFixture<IntegrationFixture>
	{
		/// <summary>
		/// Shorthand for the singleton that Initialize set up; every test goes through its service
		/// managers.
		/// </summary>
		private static Garrirel.Integration.Core.Integration Integration { get { return Garrirel.Integration.Core.Integration.Instance; } }

		/// <summary>A person created through the entity broker; its id.</summary>
		private static string CreatePerson(string fullName)
		{
			// Builds the person in a local domain model and sends its data set to the broker;
			// Create writes the new id into message.EntityId, which is returned.
			PracticeDomain domain = new PracticeDomain();
			domain.CreatePerson(fullName);
			// The company the person is known in (the remote context of the synchronisation's metadata).
			domain.CreateCompany().EntityID = "C-1";
			CommonEntityBrokerMessage message = new CommonEntityBrokerMessage { EntityType = EntityType.Person, XpsDataSet = domain.DomainDataSet };
			// The cast exposes Result, so a failed create stops the calling test here rather than
			// at a later lookup.
			Assert.Equal(MessageResult.Success, ((MessageBase)Integration.EntityServiceManager.Create(message)).Result);
			return message.EntityId;
		}

		private static IPerson Person(DataSet data, string entityId)
		{
			// Wraps the data set in a domain model and requires exactly one person with that id;
			// the cast assumes the data set is a PracticeDataSet.
			return (IPerson)Assert.Single(new PracticeDomain((PracticeDataSet)data).People.GetDomainEntity(entityId));
		}

		/// <summary>
		/// Initialize runs in the fixture. Dispose is left to IntegrationUI's IntegrationCoreTests, in
		/// the same collection: 012 keeps its service managers and window states for the life of the
		/// process, so nothing opens them again after Dispose.
		/// </summary>
		[Fact]
		public void InitializeTakesTheProvidersFromTheCentralServices()
		{
			// The tracker's default provider names a type in the IntegrationProvider assembly, and
			// the broker targets Store.ApplicationName, which shows both came from
			// Store.CentralServices().
			Assert.EndsWith("TrackerService, IntegrationProvider", IntegrationManager.Instance.GetDefaultProvider(IntegrationService.Tracker).Location);
			Assert.Equal(Store.ApplicationName, IntegrationManager.Instance.GetDefaultProvider(IntegrationService.CommonEntityBroker).TargetApplicationDomain);
		}

		[Fact]
		public void EntitiesAreCreatedFetchedListedAndEdited()
		{
			string id = CreatePerson("Ann Smith");
			Assert.True(Integration.EntityServiceManager.CanCreate(new CommonEntityBrokerMessage()));
			Assert.True(Integration.EntityServiceManager.CanEdit(new CommonEntityBrokerMessage()));

			// GetEntity fills XpsDataSet on this same message object, which is then read back.
			CommonEntityBrokerMessage got = new CommonEntityBrokerMessage(id, EntityType.Person, RelatedEntities.All, null);
			Integration.EntityServiceManager.GetEntity(got);
			Assert.Equal("Ann Smith", Person(got.XpsDataSet, id).FullName);

			CommonEntityBrokerMessage list = new CommonEntityBrokerMessage(new EntityType[] { EntityType.Person });
			Integration.EntityServiceManager.GetEntityList(list);
			// The list comes back as tables named by entity type, and each Person row has EntityId
			// and Name columns.
			Assert.Contains(list.EntityList.Tables["Person"].Select(), row => (string)row["EntityId"] == id && (string)row["Name"] == "Ann Smith");

			// The name is changed in the fetched data set and that same data set is sent to Edit;
			// a fresh GetEntity afterwards shows the provider stored the change.
			Person(got.XpsDataSet, id).FullName = "Ann Jones";
			CommonEntityBrokerMessage edit = new CommonEntityBrokerMessage(id, EntityType.Person, RelatedEntities.All, null) { XpsDataSet = got.XpsDataSet };
			Integration.EntityServiceManager.Edit(edit);
			CommonEntityBrokerMessage again = new CommonEntityBrokerMessage(id, EntityType.Person, RelatedEntities.All, null);
			Integration.EntityServiceManager.GetEntity(again);
			Assert.Equal("Ann Jones", Person(again.XpsDataSet, id).FullName);

			CommonEntityBrokerMessage missing = new CommonEntityBrokerMessage("no-such-id", EntityType.Person, RelatedEntities.All, null);
			// An unknown id yields a Failure result rather than an exception.
			Assert.Equal(MessageResult.Failure, ((MessageBase)Integration.EntityServiceManager.GetEntity(missing)).Result);
		}

		/// <summary>A synchronisation message for the entity, last known to the caller at the given time.</summary>
		internal static EntitySynchronizationMessage SynchronizationOf(string id, DateTime lastKnown)
		{
			EntitySynchronizationMessage message = new EntitySynchronizationMessage();
			MetadataBundle bundle = new MetadataBundle();
			bundle.ServiceProvider = Store.InstanceIdentifier;
			bundle.SubjectEntity = new Metadata();
			bundle.SubjectEntity.ServiceProvider = Store.InstanceIdentifier;
			// Both timestamps and the last argument carry lastKnown. Callers pass a day before now
			// to get Modified and a day after now to get Unchanged, because the person was created
			// during the test.
			bundle.SubjectEntity.SubjectItem = new MetadataItem("L-1", DomainEntityType.Person, id, EntityRelationship.None, DomainEntityType.BusinessEntity, "C-1", false, lastKnown, lastKnown, "usage", "Ann", Relevance.Normal, lastKnown);
			message.MetadataBundle = bundle;
			return message;
		}

		[Fact]
		public void SynchronizeListsTheProvidersChangesSinceTheyWereLastKnown()
		{
			string id = CreatePerson("Ann Smith");

			// The person was created just now but is last known a day ago, so the provider reports
			// it Modified.
			IEntitySynchronizationData changed = Integration.EntityServiceManager.Synchronize(SynchronizationOf(id, DateTime.Now.AddDays(-1)));
			Assert.Equal(MessageResult.Success, changed.Result);
			Assert.Equal(DataChangedState.Modified, changed.ChangeList[DomainEntityType.Person, id].DataChange);

			// Here it is last known a day ahead, after its creation, so the entry reads Unchanged.
			IEntitySynchronizationData same = Integration.EntityServiceManager.Synchronize(SynchronizationOf(id, DateTime.Now.AddDays(1)));
			Assert.Equal(DataChangedState.Unchanged, same.ChangeList[DomainEntityType.Person, id].DataChange);
		}

		[Fact]
		public void UpdateMapsTheCallersEntityToOneProviderId()
		{
			PracticeDomain domain = new PracticeDomain();
			IPerson person = domain.CreatePerson("Bob Local");
			// The person gets a caller-side id the provider has never issued, which Update must
			// map to an id of its own.
			person.EntityID = "LOCAL-7";
			EntityUpdateMessage update = new EntityUpdateMessage { EntityId = "LOCAL-7", EntityType = EntityType.Person, XpsDataSet = domain.DomainDataSet };
			Assert.Equal(MessageResult.Success, ((MessageBase)Integration.EntityServiceManager.Update(update)).Result);
			// Exactly one map item comes back, pairing the local id with the provider's id.
			EntityIDMapItem mapped = Assert.Single(update.EntityIDMap.Cast<EntityIDMapItem>());
			Assert.Equal("LOCAL-7", mapped.LocalID);

			EntityUpdateMessage again = new EntityUpdateMessage { EntityId = "LOCAL-7", EntityType = EntityType.Person, XpsDataSet = domain.DomainDataSet };
			Integration.EntityServiceManager.Update(again);
			// A second Update with the same local id is expected to reuse the first mapping, so
			// both provider ids match.
			Assert.Equal(mapped.EntityId, Assert.Single(again.EntityIDMap.Cast<EntityIDMapItem>()).EntityId);
		}

		[Fact]
		public void DocumentDataComesFromEachDocumentDataProvider()
		{
			// The seeded row is keyed DOC-1; the assertion below shows its third value is the tax
			// district name.
			Store.DocumentData.Rows.Add("DOC-1", "Unit 1", "Leeds", "1 Park Row", "LS1 5AB");
			MessageBase message = new IntegrationMessage();
			message.Set("EntityId", "DOC-1");
			// The result is taken from the returned message, which carries the DocumentData data
			// set.
			message = Integration.EntityServiceManager.GetDocumentData(message);
			DataRow row = Assert.Single(((DataSet)message.Get("DocumentData")).Tables["DocumentData"].Select());
			Assert.Equal("Leeds", row["TaxDistrictName"]);
		}

		[Fact]
		public void TasksAreCreatedFromTemplatesInsertedInOrderAndEdited()
		{
			TrackerMessage templates = new TrackerMessage();
			Integration.TrackerServiceManager.GetTemplates(templates);
			Assert.NotNull(templates.TrackerData.Templates.GetTemplateByID("VAT"));

			TrackerMessage first = new TrackerMessage { EntityId = "TASKS-1", TemplateID = "VAT", TaxYear = 2025 };
			Integration.TrackerServiceManager.CreateTask(first);
			TrackerMessage last = new TrackerMessage { EntityId = "TASKS-1", TemplateID = "VAT", TaxYear = 2025 };
			Integration.TrackerServiceManager.CreateTask(last);
			// The insert uses the TaskID that CreateTask wrote back into the first message, so
			// GetTasks below expects the order first, inserted, last.
			TrackerMessage inserted = new TrackerMessage { EntityId = "TASKS-1", TemplateID = "VAT", TaxYear = 2025, InsertAfterTaskID = first.TaskID };
			Integration.TrackerServiceManager.InsertTask(inserted);

			TrackerMessage edit = new TrackerMessage { EntityId = "TASKS-1", TaskID = inserted.TaskID };
			// The edit sends a task list holding only the changed task, identified by the inserted
			// task's id.
			edit.TrackerData.Tasks.Add(new TrackerDataTask(inserted.TaskID) { Name = "VAT return Q2", DueDate = new DateTime(2025, 8, 7) });
			Integration.TrackerServiceManager.EditTask(edit);

			TrackerMessage tasks = new TrackerMessage { EntityId = "TASKS-1", TaxYear = 2025 };
			Integration.TrackerServiceManager.GetTasks(tasks);
			Assert.Equal(new[] { first.TaskID, inserted.TaskID, last.TaskID }, tasks.TrackerData.Tasks.Cast<TrackerDataTask>().Select(t => t.TaskID));
			// The untouched first task keeps the template's name, while the edited task has its
			// new one.
			Assert.Equal("VAT return", tasks.TrackerData.Tasks[0].Name);
			Assert.Equal("VAT return Q2", tasks.TrackerData.Tasks[1].Name);

			TrackerMessage noTemplate = new TrackerMessage { EntityId = "TASKS-1", TemplateID = "NONE" };
			// A template id that is not among the templates gives Failure.
			Assert.Equal(MessageResult.Failure, ((MessageBase)Integration.TrackerServiceManager.CreateTask(noTemplate)).Result);
		}

		[Fact]
		public void ARefusedSignInOpensTheLogonFormAndTheTypedUserIsRetried()
		{
			// The tracker's proxy manager holds the credentials and the connection to the
			// provider.
			IProxyManager tracker = (IProxyManager)IntegrationManager.Instance.GetProxyManager(IntegrationService.Tracker);
			// This first call opens a connection; ClearProxy then drops it so the next call
			// connects afresh with the new credentials.
			Integration.TrackerServiceManager.GetTemplates(new TrackerMessage());
			// Credentials the provider refuses, taken by its next connection.
			tracker.UserCredentials = new Garrirel.Integration.Common.UserToken("", "", false, false);
			tracker.ClearProxy();
			try
			{
				MessageBase refused = (MessageBase)Integration.TrackerServiceManager.GetTemplates(new TrackerMessage());
				Assert.Equal(MessageResult.AuthenticationFailure, refused.Result);
				// As the provider's capabilities declare (otherwise the logon is not supported).
				Assert.True(tracker.ApplicationAuthentication);

				// The handler is registered before the form exists; ProcessMessage below opens the
				// LogonForm, and the handler types a user and confirms it.
				IntegrationUITests.WhenShown<LogonForm>(form =>
				{
					Find<Control>(form, "UsernameInput").Text = "jsmith";
					Find<Control>(form, "PasswordInput").Text = "secret";
					Find<Button>(form, "okButton").PerformClick();
				});
				// ProcessMessage takes the message by ref and, once the logon is confirmed, sets
				// its result to Retry, so the caller repeats the call, which then succeeds.
				Assert.Equal(DialogResult.OK, MessageUtilities.ProcessMessage(ref refused));
				Assert.Equal(MessageResult.Retry, refused.Result);
				Assert.Equal(MessageResult.Success, ((MessageBase)Integration.TrackerServiceManager.GetTemplates(new TrackerMessage())).Result);
			}
			finally
			{
				// The in-process credentials are the process's own: back to none.
				tracker.UserCredentials = null;
			}
		}

		[Fact]
		public void CredentialsGivenBeforeAConnectionAreKeptForIt()
		{
			IProxyManager tracker = (IProxyManager)IntegrationManager.Instance.GetProxyManager(IntegrationService.Tracker);
			// The proxy is dropped first, so the credentials set below apply to a new connection.
			tracker.ClearProxy();
			try
			{
				tracker.UserCredentials = new Garrirel.Integration.Common.UserToken("jsmith", "secret", false, false);
				Assert.Equal(MessageResult.Success, ((MessageBase)Integration.TrackerServiceManager.GetTemplates(new TrackerMessage())).Result);
			}
			finally
			{
				tracker.UserCredentials = null;
			}
		}

		[Fact]
		public void AccountsDataGivesThePeriodsAndThePeriodWithItsPriorOnes()
		{
			AccountsData accounts = new AccountsData();
			// Four consecutive yearly periods are seeded for ACC-1.
			for (int year = 2021; year <= 2024; year++)
				accounts.Periods.Add(new AccountsDataPeriod(new DateTime(year, 4, 6), new DateTime(year + 1, 4, 5)));
			Store.AccountsData["ACC-1"] = accounts;

			AccountsDataMessage periods = new AccountsDataMessage { EntityId = "ACC-1" };
			Integration.AccountsServiceManager.GetAccountingPeriods(periods);
			Assert.Equal(4, periods.AccountsData.Periods.Count);

			// Asking for the third period with PriorPeriods = 1 returns that period and the one
			// before it, so the start years are those of the second and third periods.
			AccountsDataMessage data = new AccountsDataMessage { EntityId = "ACC-1", Period = new AccountsDataPeriod(new DateTime(2023, 4, 6), new DateTime(2024, 4, 5)), PriorPeriods = 1 };
			Integration.AccountsServiceManager.GetAccountsData(data);
			Assert.Equal(new[] { 2022, 2023 }, data.AccountsData.Periods.Cast<AccountsDataPeriod>().Select(p => p.StartDate.Year));
		}
		/// <summary>
		/// Searches the whole control tree; the [0] index throws when no control has that name,
		/// which fails the test.
		/// </summary>
		private static T Find<T>(Control form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		[Fact]
		public void BeginSynchronizeQueuesTheProvidersAnswer()
		{
			string id = CreatePerson("Dan Async");
			// BeginSynchronize returns before the answer exists, so a wait handle signals when the
			// answer reaches the queue.
			ManualResetEvent added = new ManualResetEvent(false);
			string key = null;
			RepositoryUpdated handler = (sender, e) => { key = e.Key; added.Set(); };
			Integration.EntityServiceManager.SynchronizationQueue.MessageAdded += handler;
			try
			{
				Integration.EntityServiceManager.BeginSynchronize(SynchronizationOf(id, DateTime.Now.AddDays(-1)));
				// Waits up to 30 seconds, so a missing answer fails the test instead of hanging
				// it.
				Assert.True(added.WaitOne(30000));
			}
			finally
			{
				// The handler is removed in finally because the queue belongs to the shared
				// integration and outlives this test.
				Integration.EntityServiceManager.SynchronizationQueue.MessageAdded -= handler;
			}
			// The key reported by the event fetches the queued answer.
			IEntitySynchronizationData answer = Integration.EntityServiceManager.SynchronizationQueue.Get(key);
			Assert.Equal(MessageResult.Success, answer.Result);
			Assert.Equal(DataChangedState.Modified, answer.ChangeList[DomainEntityType.Person, id].DataChange);
		}

		[Fact]
		public void SelectReturnsTheEntityPickedFromTheBrokersList()
		{
			string id = CreatePerson("Cat Select");
			IntegrationUITests.WhenShown<SelectEntity>(form =>
			{
				foreach (DataGridViewRow row in Find<DataGridView>(form, "entitiesGrid").Rows)
					row.Selected = (string)row.Cells["EntityId"].Value == id;
				Find<Button>(form, "okButton").PerformClick();
			});
			IEntityData picked = Integration.EntityServiceManager.Select(new CommonEntityBrokerMessage(new EntityType[] { EntityType.Person }));
			Assert.Equal(id, picked.EntityId);
			Assert.Equal(EntityType.Person, picked.EntityType);
		}

		[Fact]
		public void SynchronizationPromptOffersToApplyTheProvidersChanges()
		{
			string id = CreatePerson("Eve Prompt");
			IEntitySynchronizationData changed = Integration.EntityServiceManager.Synchronize(SynchronizationOf(id, DateTime.Now.AddDays(-1)));
			IntegrationUITests.WhenShown<ChangesAvailable>(form =>
			{
				Button apply = Find<Button>(form, "ApplyButton");
				// When the apply button is hidden the form is closed instead; the assertion below
				// expects Yes either way.
				if (apply.Visible)
					apply.PerformClick();
				else
					form.Close();
			});
			Assert.Equal(DialogResult.Yes, Integration.EntityServiceManager.ShowSynchronizationPrompt(ref changed));
		}

		[Fact]
		public void UpliftSendsEachEntityTheCallerFillsAndReportsItsNewId()
		{
			EntityUpliftMessage uplift = new EntityUpliftMessage();
			// The transfer list holds one row per entity to send, with only an EntityId column.
			uplift.EntityTransferList = new DataTable("Entities");
			uplift.EntityTransferList.Columns.Add("EntityId", typeof(string));
			uplift.EntityTransferList.Rows.Add("LOCAL-UP");
			// The handler fills each transfer entry the uplift asks for, building a person that
			// carries the row's id and attaching its data set.
			uplift.EntityDataRequired += (sender, e) =>
			{
				PracticeDomain domain = new PracticeDomain();
				domain.CreatePerson("Fay Uplift").EntityID = e.EntityTransferData.EntityId;
				e.EntityTransferData.EntityType = EntityType.Person;
				e.EntityTransferData.XpsDataSet = domain.DomainDataSet;
			};
			EntityIDMapItem mapped = null;
			// The id pairing reported here is kept so the new entity can be fetched after the
			// uplift.
			uplift.EntityMapped += (sender, e) => mapped = e.EntityTransferData.EntityIDMap[0];
			IntegrationUITests.WhenShown<EntityUpliftWizard>(form =>
			{
				Gui.Wizard.Wizard wizard = Find<Gui.Wizard.Wizard>(form, "wizard");
				// The wizard is advanced three times, which the test expects to complete the
				// uplift.
				wizard.Next();
				wizard.Next();
				wizard.Next();
			});
			Assert.Equal(MessageResult.Success, Integration.EntityServiceManager.Uplift(uplift).Result);
			Assert.Equal("LOCAL-UP", mapped.LocalID);
			CommonEntityBrokerMessage got = new CommonEntityBrokerMessage(mapped.EntityId, EntityType.Person, RelatedEntities.All, null);
			Integration.EntityServiceManager.GetEntity(got);
			Assert.Equal("Fay Uplift", Person(got.XpsDataSet, mapped.EntityId).FullName);
		}

		[Fact]
		public void SelectAccountingPeriodSetsThePeriodPickedFromTheProvidersPeriods()
		{
			AccountsData accounts = new AccountsData();
			accounts.Periods.Add(new AccountsDataPeriod(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)));
			Store.AccountsData["ACC-SELECT"] = accounts;
			IntegrationUITests.WhenShown<SelectAccountingPeriod>(form =>
			{
				// Picking the only period and confirming sets message.Period, which is checked
				// below by its end date.
				Find<ListBox>(form, "periodsList").SelectedIndex = 0;
				Find<Button>(form, "okButton").PerformClick();
			});
			AccountsDataMessage message = new AccountsDataMessage { EntityId = "ACC-SELECT" };
			Assert.NotNull(Integration.AccountsServiceManager.Select(message));
			Assert.Equal(new DateTime(2024, 12, 31), message.Period.EndDate);
		}
		[Fact]
		public void ChangeListShowsTheSynchronisationsChanges()
		{
			string id = CreatePerson("Gus Changes");
			IEntitySynchronizationData changed = Integration.EntityServiceManager.Synchronize(SynchronizationOf(id, DateTime.Now.AddDays(-1)));
			int rows = 0;
			IntegrationUITests.WhenShown<ChangesDetails>(form =>
			{
				// The grid's row count is read while the form is open and compared with the change
				// list's count after it closes.
				rows = Find<DataGridView>(form, "changesGrid").Rows.Count;
				Find<Button>(form, "okButton").PerformClick();
			});
			Assert.Equal(DialogResult.OK, Integration.EntityServiceManager.ShowChangeList(ref changed));
			Assert.Equal(changed.ChangeList.Count, rows);
		}

		[Fact]
		public void ImportExceptionReportListsTheLogsExceptions()
		{
			PracticeDomain domain = new PracticeDomain();
			IPerson person = domain.CreatePerson("Hal Import");
			ImportExceptionLog log = new ImportExceptionLog("Stand-in provider", "jsmith", "Import of Hal Import", person);
			// One logged warning is expected to give the viewer exactly one row.
			log.AddException(Problem.TooLong, Severity.Warning, person, "FullName", "Name cut to 30 characters");
			int rows = 0;
			IntegrationUITests.WhenShown<ImportExceptionViewer>(form =>
			{
				rows = Find<DataGridView>(form, "exceptionsGrid").Rows.Count;
				Find<Button>(form, "closeButton").PerformClick();
			});
			Integration.EntityServiceManager.ShowImportExceptionReport(log);
			Assert.Equal(1, rows);
		}
	}
}
