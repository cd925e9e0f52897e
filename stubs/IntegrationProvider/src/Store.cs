// Stands in for an in-process integration provider: the provider application's own data, kept in
// memory for the life of the process. It holds what it was given: the entities created, edited or
// updated through it (each with the data set it came in), the tasks created on them, the task
// templates, accounts data and document data its host fills in, its list of services and the
// system configuration last set.
using System;
using System.Collections.Generic;
using System.Data;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.AccountingData;
using Garrirel.Integration.Common.TrackerData;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Framework;

namespace IntegrationProvider
{
	public static class Store
	{
		/// <summary>The instance identifier under which the provider's services are configured.</summary>
		public const string InstanceIdentifier = "IntegrationProvider";

		/// <summary>The name the integration shows for the provider's application.</summary>
		public const string ApplicationName = "Stand-in provider";

		internal static readonly object Lock = new object();

		internal class Entity
		{
			public EntityType Type;
			public string Name;
			public PracticeDataSet Data;
		}

		/// <summary>Entities by id, in the order they came.</summary>
		internal static readonly Dictionary<string, Entity> Entities = new Dictionary<string, Entity>();

		/// <summary>Tasks by the id of the entity they belong to, in their order.</summary>
		internal static readonly Dictionary<string, List<TrackerDataTask>> Tasks = new Dictionary<string, List<TrackerDataTask>>();

		/// <summary>The provider's id of each entity given under a caller's id, by the caller's id.</summary>
		internal static readonly Dictionary<string, string> LocalIds = new Dictionary<string, string>();

		/// <summary>The task templates tasks are created from.</summary>
		public static readonly TrackerDataTemplateCollection Templates = new TrackerDataTemplateCollection();

		/// <summary>Each entity's accounts data (its periods with their groups), by entity id.</summary>
		public static readonly Dictionary<string, AccountsData> AccountsData = new Dictionary<string, AccountsData>();

		/// <summary>Document data rows (BillableEntityId, ManagementUnit, TaxDistrictName, TaxDistrictAddress, TaxDistrictPostCode).</summary>
		public static readonly DataTable DocumentData = new DataTable("DocumentData");

		/// <summary>The last system configuration set, as its message's XML; null until one is set.</summary>
		internal static string Configuration;

		private static int _lastId;

		static Store()
		{
			foreach (string column in new string[] { "BillableEntityId", "ManagementUnit", "TaxDistrictName", "TaxDistrictAddress", "TaxDistrictPostCode" })
			{
				DocumentData.Columns.Add(column, typeof(string));
			}
		}

		internal static string NewId(string prefix)
		{
			return prefix + (++_lastId).ToString();
		}

		/// <summary>
		/// One of the provider's services, named by "type, assembly" as the in-process proxies load it.
		/// </summary>
		public static ProviderService Service(IntegrationService service, Type type)
		{
			return new ProviderService(ApplicationName, InstanceIdentifier, ApplicationName, service, Transport.InProc, type.FullName + ", " + type.Assembly.GetName().Name);
		}

		/// <summary>
		/// The entries an installation of the provider writes to the central services: where the
		/// integration gets its configuration and its list of services from.
		/// </summary>
		public static ProviderServiceList CentralServices()
		{
			ProviderServiceList services = new ProviderServiceList();
			services.Add(Service(IntegrationService.SystemConfiguration, typeof(SystemConfigurationService)));
			services.Add(Service(IntegrationService.ProviderServices, typeof(ProviderServicesService)));
			return services;
		}

		/// <summary>The services the provider offers.</summary>
		public static ProviderServiceList ProviderServices()
		{
			ProviderServiceList services = CentralServices();
			services.Add(Service(IntegrationService.CommonEntityBroker, typeof(EntityBrokerService)));
			services.Add(Service(IntegrationService.DocumentData, typeof(EntityBrokerService)));
			services.Add(Service(IntegrationService.Tracker, typeof(TrackerService)));
			services.Add(Service(IntegrationService.AccountsData, typeof(AccountsDataService)));
			return services;
		}
	}
}
