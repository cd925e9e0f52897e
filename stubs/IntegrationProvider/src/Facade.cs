// Stands in for an in-process integration provider: its business facade, which answers every
// service from the provider's store (Store.cs) with what it was given.
using System;
using System.Collections.Generic;
using System.Data;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.AccountingData;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.TrackerData;
using Garrirel.Integration.Common.TrackerData.Interfaces;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Server;

namespace IntegrationProvider
{
	public class Facade : ICommonEntityBrokerFacade, IDocumentDataFacade, ITrackerFacade, IAccountsDataFacade, IProviderServicesFacade, ISystemConfigurationFacade
	{
		private static T Failed<T>(T message, string details) where T : MessageBase
		{
			message.Result = MessageResult.Failure;
			message.ResultDetails = details;
			return message;
		}

		private static T Succeeded<T>(T message) where T : MessageBase
		{
			message.Result = MessageResult.Success;
			return message;
		}

		#region Entities

		/// <summary>
		/// The entity of the type with the id, or, when none has it, the first one without an id.
		/// </summary>
		private static IDomainEntity _find(PracticeDataSet data, EntityType type, string entityId)
		{
			IDomainEntity found = null;
			foreach (IDomainEntity candidate in new PracticeDomain(data)[Utilities.ConvertEntityType(type)])
			{
				if (candidate.EntityID == entityId)
					return candidate;
				if (found == null && candidate.EntityID.Length == 0)
					found = candidate;
			}
			return found;
		}

		private static void _keep(string entityId, EntityType type, IDomainEntity entity, PracticeDataSet data)
		{
			entity.EntityID = entityId;
			entity.DateModified = DateTime.Now;
			Store.Entity kept = new Store.Entity();
			kept.Type = type;
			kept.Data = data;
			kept.Name = entity is ILegalEntity ? ((ILegalEntity)entity).LegalName : entity is IPostalContact ? ((IPostalContact)entity).AddressLabel : entityId;
			Store.Entities[entityId] = kept;
		}

		private static DataTable _list(EntityType type)
		{
			DataTable table = new DataTable(type.ToString());
			table.Columns.Add("EntityId", typeof(string));
			table.Columns.Add("Name", typeof(string));
			lock (Store.Lock)
			{
				foreach (KeyValuePair<string, Store.Entity> entity in Store.Entities)
				{
					if (entity.Value.Type == type)
						table.Rows.Add(entity.Key, entity.Value.Name);
				}
			}
			return table;
		}

		public DataTable Person { get { return _list(EntityType.Person); } }
		public DataTable Address { get { return _list(EntityType.Address); } }
		public DataTable LimitedCompany { get { return _list(EntityType.LimitedCompany); } }
		public DataTable UnincorporatedPartnership { get { return _list(EntityType.UnincorporatedPartnership); } }
		public DataTable SoleTrade { get { return _list(EntityType.SoleTrade); } }
		public DataTable Practice { get { return _list(EntityType.Practice); } }

		public CommonEntityBrokerMessageBase GetEntity(CommonEntityBrokerMessageBase message)
		{
			lock (Store.Lock)
			{
				Store.Entity entity;
				if (message.EntityId == null || !Store.Entities.TryGetValue(message.EntityId, out entity))
					return Failed(message, "No entity has the id " + message.EntityId);
				message.EntityType = entity.Type;
				message.XpsDataSet = entity.Data.Copy();
				return Succeeded(message);
			}
		}

		public CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message)
		{
			return new CommonEntityBrokerBusinessActions(this).GetEntityList(message);
		}

		public EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message)
		{
			return new CommonEntityBrokerBusinessActions(this).GetEntities(message);
		}

		/// <summary>
		/// Takes the message's entity of its type as a new one, under a new id.
		/// </summary>
		public CommonEntityBrokerMessageBase Create(CommonEntityBrokerMessageBase message)
		{
			lock (Store.Lock)
			{
				PracticeDataSet data = (PracticeDataSet)message.XpsDataSet.Copy();
				IDomainEntity entity = _find(data, message.EntityType, message.EntityId);
				if (entity == null)
					return Failed(message, "The message holds no " + message.EntityType + " to create");
				message.EntityId = Store.NewId("E");
				_keep(message.EntityId, message.EntityType, entity, data);
				message.XpsDataSet = data.Copy();
				return Succeeded(message);
			}
		}

		/// <summary>
		/// Takes the message's copy of the entity as its edited data when it holds one, and returns
		/// the entity as it now stands.
		/// </summary>
		public CommonEntityBrokerMessageBase Edit(CommonEntityBrokerMessageBase message)
		{
			lock (Store.Lock)
			{
				Store.Entity stored;
				if (message.EntityId == null || !Store.Entities.TryGetValue(message.EntityId, out stored))
					return Failed(message, "No entity has the id " + message.EntityId);
				PracticeDataSet data = (PracticeDataSet)message.XpsDataSet.Copy();
				IDomainEntity edited = _find(data, stored.Type, message.EntityId);
				if (edited != null && edited.EntityID == message.EntityId)
					_keep(message.EntityId, stored.Type, edited, data);
				message.EntityType = stored.Type;
				message.XpsDataSet = Store.Entities[message.EntityId].Data.Copy();
				return Succeeded(message);
			}
		}

		/// <summary>
		/// Keeps the message's entity: one of the provider's own ids updates that entity, any other
		/// id (the caller's) is mapped to a provider id, the same one each time.
		/// </summary>
		public EntityUpdateMessageBase Update(EntityUpdateMessageBase message)
		{
			lock (Store.Lock)
			{
				PracticeDataSet data = (PracticeDataSet)message.XpsDataSet.Copy();
				IDomainEntity entity = _find(data, message.EntityType, message.EntityId);
				if (entity == null)
					return Failed(message, "The message holds no " + message.EntityType + " with the id " + message.EntityId);
				string entityId = message.EntityId;
				if (entityId == null || !Store.Entities.ContainsKey(entityId))
				{
					string localId = entityId;
					if (localId == null || !Store.LocalIds.TryGetValue(localId, out entityId))
					{
						entityId = Store.NewId("E");
						if (localId != null)
							Store.LocalIds[localId] = entityId;
					}
					message.EntityIDMap.Add(new EntityIDMapItem(entityId, entity.DomainEntityType, localId));
				}
				_keep(entityId, message.EntityType, entity, data);
				return Succeeded(message);
			}
		}

		/// <summary>
		/// Adds the document data rows of the message's entity ("EntityId"), or all of them, to the
		/// message's DocumentData table.
		/// </summary>
		public MessageBase GetDocumentData(MessageBase message)
		{
			DataSet documentData = (DataSet)message.Get("DocumentData");
			string entityId = message.Get("EntityId") as string;
			lock (Store.Lock)
			{
				foreach (DataRow row in Store.DocumentData.Rows)
				{
					if (entityId == null || entityId == (string)row["BillableEntityId"])
						documentData.Tables["DocumentData"].Rows.Add(row.ItemArray);
				}
			}
			return Succeeded(message);
		}

		#endregion

		#region Tracker

		private static List<TrackerDataTask> _tasks(string entityId)
		{
			List<TrackerDataTask> tasks;
			if (!Store.Tasks.TryGetValue(entityId == null ? string.Empty : entityId, out tasks))
			{
				tasks = new List<TrackerDataTask>();
				Store.Tasks[entityId == null ? string.Empty : entityId] = tasks;
			}
			return tasks;
		}

		private static TrackerMessageBase _answer(TrackerMessageBase message, TrackerDataTask task)
		{
			message.TaskID = task.TaskID;
			message.TrackerData = new TrackerData();
			message.TrackerData.Tasks.Add(task);
			return Succeeded(message);
		}

		public TrackerMessageBase GetTemplates(TrackerMessageBase message)
		{
			lock (Store.Lock)
			{
				message.TrackerData = new TrackerData();
				foreach (ITrackerDataTemplate template in Store.Templates)
					message.TrackerData.Templates.Add(template);
			}
			return Succeeded(message);
		}

		/// <summary>
		/// The entity's tasks, of the message's tax year when it names one.
		/// </summary>
		public TrackerMessageBase GetTasks(TrackerMessageBase message)
		{
			lock (Store.Lock)
			{
				message.TrackerData = new TrackerData();
				foreach (TrackerDataTask task in _tasks(message.EntityId))
				{
					if (message.TaxYear == 0 || task.TaxYear == message.TaxYear)
						message.TrackerData.Tasks.Add(task);
				}
			}
			return Succeeded(message);
		}

		public TrackerMessageBase CreateTask(TrackerMessageBase message)
		{
			return _addTask(message, false);
		}

		public TrackerMessageBase InsertTask(TrackerMessageBase message)
		{
			return _addTask(message, true);
		}

		/// <summary>
		/// A new task of the entity, from the message's task and its template: appended, or inserted
		/// after the task InsertAfterTaskID names.
		/// </summary>
		private static TrackerMessageBase _addTask(TrackerMessageBase message, bool insert)
		{
			lock (Store.Lock)
			{
				TrackerDataTask task = message.TrackerData.Tasks.Count > 0 ? message.TrackerData.Tasks[0] : new TrackerDataTask();
				string templateId = message.TemplateID != null ? message.TemplateID : task.TemplateID;
				ITrackerDataTemplate template = Store.Templates.GetTemplateByID(templateId);
				if (template == null)
					return Failed(message, "No task template has the id " + templateId);
				task.TaskID = Store.NewId("T");
				task.TemplateID = template.TemplateID;
				if (task.Name == null)
					task.Name = template.Name;
				if (task.Note == null)
					task.Note = template.Note;
				if (task.TaxYear == 0)
					task.TaxYear = message.TaxYear;
				if (task.StartDate == DateTime.MinValue)
					task.StartDate = DateTime.Today;
				List<TrackerDataTask> tasks = _tasks(message.EntityId);
				int after = insert ? tasks.FindIndex(t => t.TaskID == message.InsertAfterTaskID) : -1;
				tasks.Insert(after < 0 ? tasks.Count : after + 1, task);
				return _answer(message, task);
			}
		}

		/// <summary>
		/// Takes the message's copy of the task (its name, code, note and dates) over the kept one.
		/// </summary>
		public TrackerMessageBase EditTask(TrackerMessageBase message)
		{
			lock (Store.Lock)
			{
				TrackerDataTask stored = _tasks(message.EntityId).Find(t => t.TaskID == message.TaskID);
				if (stored == null)
					return Failed(message, "No task has the id " + message.TaskID);
				if (message.TrackerData.Tasks.Count > 0)
				{
					TrackerDataTask edited = message.TrackerData.Tasks[0];
					stored.Name = edited.Name;
					stored.Code = edited.Code;
					stored.Note = edited.Note;
					stored.DueDate = edited.DueDate;
					stored.WarningDate = edited.WarningDate;
					stored.ReminderDate = edited.ReminderDate;
					stored.CompletedDate = edited.CompletedDate;
					stored.ObsoletedDate = edited.ObsoletedDate;
				}
				return _answer(message, stored);
			}
		}

		#endregion

		#region Accounts

		private static AccountsData _accounts(string entityId)
		{
			AccountsData data;
			return entityId != null && Store.AccountsData.TryGetValue(entityId, out data) ? data : new AccountsData();
		}

		/// <summary>
		/// The entity's periods, their dates without their figures.
		/// </summary>
		public AccountsDataMessageBase GetAccountingPeriods(AccountsDataMessageBase message)
		{
			lock (Store.Lock)
			{
				AccountsData periods = new AccountsData();
				foreach (AccountsDataPeriod period in _accounts(message.EntityId).Periods)
					periods.Periods.Add(new AccountsDataPeriod(period.StartDate, period.EndDate));
				message.AccountsData = periods;
			}
			return Succeeded(message);
		}

		/// <summary>
		/// The entity's figures of the message's period with as many prior periods as it asks for,
		/// or of the periods from StartRange to EndRange, or of all periods.
		/// </summary>
		public AccountsDataMessageBase GetAccountsData(AccountsDataMessageBase message)
		{
			lock (Store.Lock)
			{
				List<AccountsDataPeriod> periods = new List<AccountsDataPeriod>();
				foreach (AccountsDataPeriod period in _accounts(message.EntityId).Periods)
					periods.Add(period);
				periods.Sort((a, b) => a.StartDate.CompareTo(b.StartDate));
				AccountsData answer = new AccountsData();
				if (message.Period != null)
				{
					int index = periods.FindIndex(p => p.StartDate == message.Period.StartDate && p.EndDate == message.Period.EndDate);
					if (index < 0)
						return Failed(message, "No accounting period runs from " + message.Period.StartDate.ToShortDateString() + " to " + message.Period.EndDate.ToShortDateString());
					for (int i = Math.Max(0, index - message.PriorPeriods); i <= index; i++)
						answer.Periods.Add(periods[i]);
				}
				else
				{
					foreach (AccountsDataPeriod period in periods)
					{
						if ((message.StartRange == null || period.StartDate >= message.StartRange.StartDate) && (message.EndRange == null || period.EndDate <= message.EndRange.EndDate))
							answer.Periods.Add(period);
					}
				}
				message.AccountsData = answer;
			}
			return Succeeded(message);
		}

		#endregion

		#region Configuration

		public ProviderServicesMessageBase GetProviderServices(ProviderServicesMessageBase message)
		{
			message.Providers = Store.ProviderServices();
			return Succeeded(message);
		}

		/// <summary>
		/// The configuration last set; until one is, the provider's services as the primary ones.
		/// </summary>
		public SystemConfigurationMessageBase GetSystemConfigurationSettings(SystemConfigurationMessageBase message)
		{
			SystemConfigurationMessage kept;
			lock (Store.Lock)
			{
				if (Store.Configuration != null)
				{
					kept = (SystemConfigurationMessage)Serialization.Deserialize(typeof(SystemConfigurationMessage), Store.Configuration);
				}
				else
				{
					SystemConfiguration configuration = new SystemConfiguration();
					foreach (IntegrationService service in new IntegrationService[] { IntegrationService.CommonEntityBroker, IntegrationService.DocumentData, IntegrationService.Tracker, IntegrationService.AccountsData })
						configuration.Synchronization.SynchronizationMasters.PrimaryServiceProviders.Add(new Garrirel.Integration.Common.Provider(Store.InstanceIdentifier, service));
					kept = (SystemConfigurationMessage)Formatters.ToSystemConfigurationMessage(configuration);
				}
			}
			message.Synchronization = kept.Synchronization;
			message.General = kept.General;
			return Succeeded(message);
		}

		public SystemConfigurationMessageBase SetSystemConfigurationSettings(SystemConfigurationMessageBase message)
		{
			SystemConfigurationMessage kept = new SystemConfigurationMessage();
			kept.Synchronization = message.Synchronization;
			kept.General = message.General;
			lock (Store.Lock)
			{
				Store.Configuration = Serialization.Serialize(kept);
			}
			return Succeeded(message);
		}

		#endregion
	}
}
