using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.People;
using Garrirel.Integration.Core;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Services;
using Xunit;

namespace Tests.IntegrationWeb
{
	/// <summary>
	/// The web-service transport: 024's proxy manager, made by 012 for a provider service on
	/// Transport.WebService, sends SOAP over HTTP to 020's services in their ASMX site
	/// (020_GarrirelIntegrationServerWebServ/host), served on 127.0.0.1 by the xsp stand-in over the
	/// stand-in provider.
	/// </summary>
	[Collection("IntegrationUI")]
	public class IntegrationWebTests
	{
		private static string Site()
		{
			DirectoryInfo directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists(Path.Combine(directory.FullName, "020_GarrirelIntegrationServerWebServ")))
				directory = directory.Parent;
			return Path.Combine(directory.FullName, "020_GarrirelIntegrationServerWebServ", "host");
		}

		[Fact]
		public void AnEntityIsCreatedAndFetchedThroughTheWebService()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			string site = Site();
			Process xsp = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(site, "bin", "Xsp.exe") + "\" --address 127.0.0.1 --port " + port + " --root \"" + site + "\" --nonstop") { UseShellExecute = false });
			try
			{
				string location = "http://127.0.0.1:" + port + "/EntityBroker.asmx";
				for (int tries = 0; ; tries++)
				{
					try { using (new WebClient().OpenRead(location + "?wsdl")) break; }
					catch (WebException) when (tries < 120) { Thread.Sleep(500); }
				}
				ProviderService service = new ProviderService("Stand-in provider", "WebProvider", "Stand-in provider", IntegrationService.CommonEntityBroker, Transport.WebService, location);
				IProxyManager manager = (IProxyManager)IntegrationManager.Instance.CreateProxyManager(service);
				// As the logon form hands them on.
				manager.UserCredentials = new UserToken("jsmith", "secret", false, false);
				ICommonEntityBrokerService broker = (ICommonEntityBrokerService)manager;

				PracticeDomain domain = new PracticeDomain();
				domain.CreatePerson("Ann Web");
				CommonEntityBrokerMessage created = (CommonEntityBrokerMessage)broker.Create(new CommonEntityBrokerMessage { EntityType = EntityType.Person, XpsDataSet = domain.DomainDataSet });
				Assert.Equal(MessageResult.Success, created.Result);

				CommonEntityBrokerMessage got = (CommonEntityBrokerMessage)broker.GetEntity(new CommonEntityBrokerMessage(created.EntityId, EntityType.Person, RelatedEntities.All, null));
				Assert.Equal(MessageResult.Success, got.Result);
				IPerson person = (IPerson)Assert.Single(new PracticeDomain((PracticeDataSet)got.XpsDataSet).People.GetDomainEntity(created.EntityId));
				Assert.Equal("Ann Web", person.FullName);
			}
			finally
			{
				xsp.Kill();
				xsp.WaitForExit();
			}
		}
	}
}
