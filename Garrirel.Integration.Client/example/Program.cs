using System;
using Garrirel.Integration.Client;
using Garrirel.Integration.Common.AccountingData;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.TrackerData;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Core;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base.Messages;

/// <summary>
/// Example: a program that uses the integration with the stand-in provider (stubs/IntegrationProvider).
/// </summary>
class Program
{
	static void Main()
	{
		// What the provider's installation does: the central services name where the configuration and the list of services come from.
		using (CentralConfigurationProvider central = new CentralConfigurationProvider())
			central.SetCentralServices(IntegrationProvider.Store.CentralServices());
		// The provider's own data: a task template and one entity's accounts.
		IntegrationProvider.Store.Templates.Add(new TrackerDataTemplate("VAT") { Name = "VAT return" });

		NullUserContextProvider user = new NullUserContextProvider();
		user.ProductName = "Example";
		using (Integration integration = Integration.Initialize(user))
		{
			// Entities: create a person, get it, list the people.
			PracticeDomain domain = new PracticeDomain();
			domain.CreatePerson("Ann Smith");
			CommonEntityBrokerMessage person = new CommonEntityBrokerMessage { EntityType = EntityType.Person, XpsDataSet = domain.DomainDataSet };
			MessageBase created = (MessageBase)integration.EntityServiceManager.Create(person);
			Console.WriteLine("create: {0} {1}", created.Result, person.EntityId);
			CommonEntityBrokerMessage got = (CommonEntityBrokerMessage)(MessageBase)integration.EntityServiceManager.GetEntity(new CommonEntityBrokerMessage(person.EntityId, EntityType.Person, RelatedEntities.All, null));
			Console.WriteLine("get: {0} {1}", got.Result, ((Garrirel.Integration.Common.Xps.DomainModel.People.IPerson)new PracticeDomain((PracticeDataSet)got.XpsDataSet).People.GetDomainEntity(person.EntityId)[0]).FullName);
			CommonEntityBrokerMessage list = (CommonEntityBrokerMessage)(MessageBase)integration.EntityServiceManager.GetEntityList(new CommonEntityBrokerMessage(new EntityType[] { EntityType.Person }));
			Console.WriteLine("list: {0} people", list.EntityList.Tables["Person"].Rows.Count);

			// Tasks: create one from the template, list the person's tasks.
			TrackerMessage task = new TrackerMessage { EntityId = person.EntityId, TemplateID = "VAT", TaxYear = 2025 };
			integration.TrackerServiceManager.CreateTask(task);
			Console.WriteLine("task: {0} {1}", task.Result, task.TaskID);
			TrackerMessage tasks = (TrackerMessage)(MessageBase)integration.TrackerServiceManager.GetTasks(new TrackerMessage { EntityId = person.EntityId });
			Console.WriteLine("tasks: {0}", tasks.TrackerData.Tasks.Count);

			// Accounts: the person's periods.
			AccountsData accounts = new AccountsData();
			accounts.Periods.Add(new AccountsDataPeriod(new DateTime(2024, 4, 6), new DateTime(2025, 4, 5)));
			IntegrationProvider.Store.AccountsData[person.EntityId] = accounts;
			AccountsDataMessage periods = (AccountsDataMessage)(MessageBase)integration.AccountsServiceManager.GetAccountingPeriods(new AccountsDataMessage { EntityId = person.EntityId });
			Console.WriteLine("periods: {0} {1}", periods.Result, periods.AccountsData.Periods[0]);
		}
	}
}
