/*
 * Exercises the practice domain over its PracticeDataSet: entities created by the domain and
 * linked to their owners through shared key columns, an XML round trip of the dataset, and postal
 * label parsing. It also covers the system configuration message, how Utilities.BuildChangeList
 * marks entities against metadata timestamps and significant relationships, and the in-process
 * tracker client and server. The classes after the tests form a minimal provider. TrackerServer
 * returns the static Provider, whose Authentication decides guest login and whose Facade counts
 * GetTasks calls. The tracker test sets that static before creating the proxy and reads the counts
 * through it, so the provider is state shared between the proxy's server and the test.
 */
using System;
using System.IO;
using Garrirel.Integration.Client.InProc;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
using Garrirel.Integration.Common.Xps.DomainModel.People;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Xunit;

namespace Tests.Integration
{
    /// <summary>The practice domain over its DataSet, the configuration message and the in-process server bases.</summary>
    public class DomainAndServerTests
    {
        [Fact]
        public void TradeAndContactsFindTheirOwnersThroughTheSharedKeyColumns()
        {
            PracticeDomain domain = new PracticeDomain();
            ICompany company = domain.CreateCompany();
            ISoleTrade soleTrade = domain.CreateSoleTrade();
            // CreateTrade takes the trading name, which the asserts below read back as
            // TradingName.
            ITrade trade = domain.CreateTrade("Widgets");
            ITrade shop = domain.CreateTrade("Shop");

            // Trade.Activity holds a DataSetID that any of four activity tables may own.
            trade.Activity = company;
            shop.Activity = soleTrade;
            // Reading Activity back yields the concrete type of the owner whose DataSetID it
            // holds: Company for one trade and SoleTrade for the other.
            Assert.IsType<Company>(trade.Activity);
            Assert.Equal(company.DataSetID, trade.Activity.DataSetID);
            Assert.IsType<SoleTrade>(shop.Activity);
            // The company's Trades lists exactly the one trade whose Activity is that company.
            Assert.Equal(new[] { "Widgets" }, Array.ConvertAll(((ActivityTradeCollection)company.Trades).ToArray(), t => t.TradingName));

            // A contact added to the domain's contacts lands in the collection of its kind.
            IEmailContact email = new EmailContact(domain);
            email.Address = "office@acme.example";
            domain.Contacts.Add(email);
            domain.Contacts.Add(new PostalContact(domain));
            Assert.Equal(1, domain.EmailContacts.Count);
            Assert.Equal(1, domain.PostalContacts.Count);
            Assert.Equal(2, domain.Contacts.Count);
            // A trade is not a contact, so Contacts.Add rejects it with an ArgumentException.
            Assert.Throws<ArgumentException>(() => domain.Contacts.Add(trade));
        }

        [Fact]
        public void PracticeDataSetWritesAndReadsBackItsRowsAndRelations()
        {
            PracticeDomain domain = new PracticeDomain();
            IPerson person = domain.CreatePerson();
            // EntityIDs are set so that the read domain can find each entity again with
            // GetDomainEntity after the round trip.
            person.EntityID = "P-1";
            person.GivenNames = "Ann";
            IPostalContact address = domain.CreatePostalContact();
            address.EntityID = "A-1";
            address.Town = "Leeds";
            ITrade trade = domain.CreateTrade("Bakery");
            trade.EntityID = "T-1";
            IGarrirelAccountingPeriod period = domain.CreateGarrirelAccountingPeriod();
            period.Trade = trade;
            period.StartDate = new DateTime(2024, 4, 6);

            StringWriter xml = new StringWriter();
            // WriteSchema writes the schema with the rows, and ReadXml loads both into a new
            // PracticeDataSet.
            domain.DomainDataSet.WriteXml(xml, System.Data.XmlWriteMode.WriteSchema);
            PracticeDataSet read = new PracticeDataSet();
            read.ReadXml(new StringReader(xml.ToString()));
            PracticeDomain readDomain = new PracticeDomain(read);

            // GetDomainEntity returns an array of matches for an EntityID, so Single checks that
            // exactly one person came back.
            IDomainEntity[] people = readDomain.People.GetDomainEntity("P-1");
            Assert.Single(people);
            Assert.Equal("Ann", ((IPerson)people[0]).GivenNames);
            Assert.Equal("Leeds", ((IPostalContact)readDomain.PostalContacts.GetDomainEntity("A-1")[0]).Town);
            ITrade readTrade = (ITrade)readDomain.Trades.GetDomainEntity("T-1")[0];
            // The trade reaches its period, and the period reaches its trade, through the reloaded
            // relation, so the link survives in both directions.
            IGarrirelAccountingPeriod readPeriod = Assert.Single(readTrade.AccountingPeriods);
            Assert.Equal(new DateTime(2024, 4, 6), readPeriod.StartDate);
            Assert.Equal("Bakery", readPeriod.Trade.TradingName);
        }

        [Fact]
        public void DomainCollectionsCopyAndLinkTheirRows()
        {
            PracticeDomain domain = new PracticeDomain();
            ICompany company = domain.CreateCompany();
            domain.CreateTrade("Widgets").Activity = company;

            // CopyTo writes every row from the given array position on, for parented and whole-table collections.
            object[] copied = new object[2];
            // Index 0 is filled from the company's trades and index 1 from the whole-table
            // collection; both hold the one trade.
            company.Trades.CopyTo(copied, 0);
            domain.Trades.CopyTo(copied, 1);
            Assert.Equal(new[] { "Widgets", "Widgets" }, Array.ConvertAll(copied, t => ((ITrade)t).TradingName));

            // A partnership can itself be a partner: it becomes the partner's non-legal owner.
            IPartnership partnership = domain.CreatePartnership();
            IPartnership partner = domain.CreatePartnership();
            // Adding the first partnership to partner's Partnerships makes partner a partner in
            // it, beside the person added next, which gives two GeneralPartner rows.
            partner.Partnerships.Add(partnership);
            IPerson person = domain.CreatePerson();
            partnership.Partners.Add(person);
            GeneralPartner[] partners = partnership.Partners.ToArray();
            Assert.Equal(2, partners.Length);
            // Exactly one of the two rows has no legal Owner: the partnership partner, whose
            // NonLegalOwner is partner. The person's row carries the person as Owner.
            GeneralPartner generalPartner = Assert.Single(partners, p => p.Owner == null);
            Assert.Equal(partner.DataSetID, generalPartner.NonLegalOwner.DataSetID);
            Assert.Equal(((IDataSetEntity)person).DataSetID, Assert.Single(partners, p => p.Owner != null).Owner.DataSetID);

            // An officer and share capital added to the company read back from it.
            company.Officers.Add(person);
            // Officers.ToArray returns link rows, and the row's Officer is the person just added.
            Assert.Equal(((IDataSetEntity)person).DataSetID, Assert.Single(company.Officers.ToArray()).Officer.DataSetID);
            IShareCapital capital = domain.CreateShareCapital();
            capital.NumberIssued = 100;
            company.ShareCapital.Add(capital);
            Assert.Equal(100, Assert.Single(company.ShareCapital.ToArray()).NumberIssued);

            // With neither figure stored, the number authorised for issue reads as zero.
            Assert.Equal(0, new ShareCapital(domain).NumberAuthorisedForIssue);
        }

        [Fact]
        public void AddressLabelTakesOnlyAPostcodeAsItsLastLine()
        {
            PracticeDomain domain = new PracticeDomain();
            IPostalContact withPostCode = domain.CreatePostalContact("1 High Street\r\nLeeds\r\nLS1 4AB");
            // The last label line is taken as PostCode, and the lines before it become
            // AddressLines.
            Assert.Equal("LS1 4AB", withPostCode.PostCode);
            // The lines are trimmed before comparing, so stored lines may keep padding from the
            // label.
            Assert.Equal(new[] { "1 High Street", "Leeds" }, Array.ConvertAll(withPostCode.AddressLines, l => l.Trim()));

            IPostalContact withoutPostCode = domain.CreatePostalContact("1 High Street\r\nLeeds");
            // When the last line is not a postcode, it stays an address line and PostCode is
            // empty.
            Assert.Equal(string.Empty, withoutPostCode.PostCode);
            Assert.Equal(new[] { "1 High Street", "Leeds" }, Array.ConvertAll(withoutPostCode.AddressLines, l => l.Trim()));
        }

        [Fact]
        public void ConfigurationTravelsThroughItsMessageAndBack()
        {
            SystemConfiguration configuration = new SystemConfiguration();
            configuration.Isolated = true;
            configuration.General.DisableIntegration = true;
            configuration.Synchronization.Behaviour.DisableSynchronization = true;

            // Formatters turns the configuration into a message, and Serialization sends it
            // through XML and back. Formatters then turns it back into a configuration, whose two
            // disable flags are checked.
            SystemConfigurationMessage message = (SystemConfigurationMessage)Formatters.ToSystemConfigurationMessage(configuration);
            string xml = Serialization.Serialize(message);
            SystemConfigurationMessage sent = (SystemConfigurationMessage)Serialization.Deserialize(typeof(SystemConfigurationMessage), xml);

            SystemConfiguration received = (SystemConfiguration)Formatters.ToSystemConfiguration(sent);
            received.Isolated = true;
            Assert.True(received.General.DisableIntegration);
            Assert.True(received.Synchronization.Behaviour.DisableSynchronization);
        }

        /// <summary>
        /// Builds a domain holding person P-1, last modified at serverModified, and company C-1. It
        /// wraps them in a synchronization message whose metadata records P-1 as last processed at
        /// 09:00 and last known at 10:00. It then runs BuildChangeList and returns the list it
        /// fills.
        /// </summary>
        private static ChangeList SynchronizeSubject(DateTime serverModified)
        {
            PracticeDomain domain = new PracticeDomain();
            IPerson person = domain.CreatePerson();
            person.EntityID = "P-1";
            person.DateModified = serverModified;
            ICompany company = domain.CreateCompany();
            company.EntityID = "C-1";

            EntitySynchronizationDataMessage message = new EntitySynchronizationDataMessage();
            ((EntitySynchronizationMessage)message).SubjectEntity.XpsDataSet = domain.DomainDataSet;
            MetadataBundle bundle = new MetadataBundle();
            bundle.SubjectEntity = new Metadata();
            // Last processed as subject at 09:00, last known on the server side at 10:00.
            bundle.SubjectEntity.SubjectItem = new MetadataItem("L1", DomainEntityType.Person, "P-1", EntityRelationship.None, DomainEntityType.BusinessEntity, "C-1", false,
                new DateTime(2024, 1, 1, 9, 0, 0), new DateTime(2024, 1, 1, 10, 0, 0), "usage", "Ann", Relevance.Normal, new DateTime(2024, 1, 1, 9, 0, 0));
            message.MetadataBundle = bundle;

            // BuildChangeList fills message.ChangeList in place; it does not return the list.
            Utilities.BuildChangeList(message);
            return (ChangeList)message.ChangeList;
        }

        [Fact]
        public void ServerChangesOfTheSubjectAreNewOnlyPastWhatWasLastKnown()
        {
            // 11:00 is later than the 10:00 last known, so the person is Modified and counts as a
            // new change.
            ChangeList changed = SynchronizeSubject(new DateTime(2024, 1, 1, 11, 0, 0));
            Assert.Equal(DataChangedState.Modified, changed[0].DataChange);
            Assert.True(changed.HasNewChanges);

            // A server copy already known before is a change still to apply, not a new one.
            ChangeList known = SynchronizeSubject(new DateTime(2024, 1, 1, 10, 0, 0));
            // At exactly 10:00 the person is PreviouslyModified, so HasChanges is true and
            // HasNewChanges is false.
            Assert.Equal(DataChangedState.PreviouslyModified, known[0].DataChange);
            Assert.True(known.HasChanges);
            Assert.False(known.HasNewChanges);

            // At 09:00, the time it was last processed, nothing has changed, so HasChanges is
            // false.
            ChangeList same = SynchronizeSubject(new DateTime(2024, 1, 1, 9, 0, 0));
            Assert.Equal(DataChangedState.Unchanged, same[0].DataChange);
            Assert.False(same.HasChanges);
        }

        [Fact]
        public void ACompanysOfficershipsPartnershipsAndAdvisorsAreReportedAsNewInItsSync()
        {
            PracticeDomain domain = new PracticeDomain();
            ICompany company = domain.CreateCompany();
            company.EntityID = "C-1";
            ICompany held = domain.CreateCompany();
            held.EntityID = "C-2";
            IPartnership partnership = domain.CreatePartnership();
            partnership.EntityID = "PS-1";
            // The company is linked to another company through Officerships and to a partnership
            // through Partnerships. The advisor is added next.
            company.Officerships.Add(held);
            company.Partnerships.Add(partnership);
            IPerson adviser = domain.CreatePerson();
            adviser.EntityID = "P-ADV";
            IActivityContact adviserContact = domain.CreateActivityContact();
            adviserContact.Person = adviser;
            IAdvisor advisor = domain.CreateAdvisor(adviserContact, AdvisorType.Unknown);
            company.Advisors.Add(advisor);
            // The advisor reaches the adviser person through its activity contact.
            Assert.Equal("P-ADV", advisor.ActivityContact.Person.EntityID);

            EntitySynchronizationDataMessage message = new EntitySynchronizationDataMessage();
            ((EntitySynchronizationMessage)message).SubjectEntity.XpsDataSet = domain.DomainDataSet;
            MetadataBundle bundle = new MetadataBundle();
            bundle.SubjectEntity = new Metadata();
            // Every timestamp is MinValue, and the subject is company C-1.
            bundle.SubjectEntity.SubjectItem = new MetadataItem("L1", DomainEntityType.BusinessEntity, "C-1", EntityRelationship.None, DomainEntityType.BusinessEntity, "C-1", false,
                DateTime.MinValue, DateTime.MinValue, "usage", "Acme", Relevance.Normal, DateTime.MinValue);
            // BuildChangeList reports the entities reached through each listed relationship, which
            // makes the three asserts below hold.
            bundle.SubjectEntity.SignificantRelationships.Add(new MetadataRelationship(DomainEntityType.BusinessEntity, "C-1", EntityRelationship.Officerships));
            bundle.SubjectEntity.SignificantRelationships.Add(new MetadataRelationship(DomainEntityType.BusinessEntity, "C-1", EntityRelationship.Partnerships));
            bundle.SubjectEntity.SignificantRelationships.Add(new MetadataRelationship(DomainEntityType.BusinessEntity, "C-1", EntityRelationship.Advisors));
            message.MetadataBundle = bundle;

            Utilities.BuildChangeList(message);
            // ChangeList is indexed by entity type and EntityID.
            Assert.Equal(DataChangedState.New, message.ChangeList[DomainEntityType.BusinessEntity, "C-2"].DataChange);
            Assert.Equal(DataChangedState.New, message.ChangeList[DomainEntityType.Partnership, "PS-1"].DataChange);
            // The advisor is reported as the Person behind its activity contact, with that
            // person's EntityID.
            Assert.Equal(DataChangedState.New, message.ChangeList[DomainEntityType.Person, "P-ADV"].DataChange);

            // A sole trade's advisor known only by its e-mail contact is reported by that contact.
            ISoleTrade trade = domain.CreateSoleTrade();
            trade.EntityID = "ST-1";
            IEmailContact email = domain.CreateEmailContact("advice@example.com");
            email.EntityID = "E-ADV";
            IActivityContact emailContact = domain.CreateActivityContact();
            emailContact.Contact = email;
            trade.Advisors.Add(domain.CreateAdvisor(emailContact, AdvisorType.Unknown));
            // A new message and bundle are built for the sole trade, over the same dataset.
            message = new EntitySynchronizationDataMessage();
            ((EntitySynchronizationMessage)message).SubjectEntity.XpsDataSet = domain.DomainDataSet;
            bundle = new MetadataBundle();
            bundle.SubjectEntity = new Metadata();
            bundle.SubjectEntity.SubjectItem = new MetadataItem("L2", DomainEntityType.SoleTrade, "ST-1", EntityRelationship.None, DomainEntityType.SoleTrade, "ST-1", false,
                DateTime.MinValue, DateTime.MinValue, "usage", "Trade", Relevance.Normal, DateTime.MinValue);
            bundle.SubjectEntity.SignificantRelationships.Add(new MetadataRelationship(DomainEntityType.SoleTrade, "ST-1", EntityRelationship.Advisors));
            message.MetadataBundle = bundle;
            Utilities.BuildChangeList(message);
            // The contact has no person, so the advisor is reported by its EmailContact's
            // EntityID.
            Assert.Equal(DataChangedState.New, message.ChangeList[DomainEntityType.EmailContact, "E-ADV"].DataChange);
        }

        [Fact]
        public void InProcessProviderNamedByTypeAndAssemblyServesOnlyAfterItLogsTheUserIn()
        {
            // The client loads the provider by the "type, assembly" name configuration gives it.
            TrackerServer.Provider = new Provider();
            using (TrackerProxy proxy = new TrackerProxy(typeof(TrackerServer).FullName + ", " + typeof(TrackerServer).Assembly.GetName().Name))
            {
                // AcceptGuest starts false, so guest login fails. The result is
                // AuthenticationFailure with ResultData "Authentication", and the facade is never
                // called.
                TrackerMessageBase refused = proxy.GetTasks(new TrackerMessage());
                Assert.Equal(MessageResult.AuthenticationFailure, refused.Result);
                Assert.Equal("Authentication", refused.ResultData);
                Assert.Equal(0, TrackerServer.Provider.Facade.Calls);

                // Once AcceptGuest is true, the next message passes login and reaches the facade
                // once. The server also stamps a non-default ServerTimeStamp on it.
                TrackerServer.Provider.Login.AcceptGuest = true;
                TrackerMessageBase served = proxy.GetTasks(new TrackerMessage());
                Assert.Equal(MessageResult.Success, served.Result);
                Assert.Equal(1, TrackerServer.Provider.Facade.Calls);
                Assert.NotEqual(DateTime.MinValue, served.ServerTimeStamp);
            }

            // A provider that cannot be loaded fails the message instead of throwing.
            using (TrackerProxy missing = new TrackerProxy(Path.Combine(Path.GetTempPath(), "no-such-provider.dll")))
            {
                TrackerMessageBase failed = missing.GetTasks(new TrackerMessage());
                Assert.Equal(MessageResult.Failure, failed.Result);
                // The failed load comes back as a Failure result with ResultData "Invoke", and
                // GetTasks does not throw.
                Assert.Equal("Invoke", failed.ResultData);
            }
        }
    }

    /// <summary>A provider's in-process tracker service, as a provider assembly supplies one.</summary>
    public class TrackerServer : Garrirel.Integration.Server.InProc.TrackerBase
    {
        /// <summary>
        /// The test assigns this before creating the proxy, and GetProviderInstance hands it out
        /// for every message.
        /// </summary>
        public static Provider Provider;
        public override IServiceProviderInstance GetProviderInstance(MessageBase message) { return Provider; }
    }

    public class Authentication : AuthenticationProviderBase
    {
        public bool AcceptGuest;
        /// <summary>
        /// Guest login succeeds only while AcceptGuest is true; the field starts false.
        /// </summary>
        public override bool LoginAsGuest() { return AcceptGuest; }
        public override void Logout() { }
    }

    public class Facade : ITrackerFacade
    {
        public int Calls;
        /// <summary>
        /// GetTasks is the only member that counts calls and sets Success. The others return the
        /// message unchanged.
        /// </summary>
        public TrackerMessageBase GetTasks(TrackerMessageBase message) { Calls++; message.Result = MessageResult.Success; return message; }
        public TrackerMessageBase GetTemplates(TrackerMessageBase message) { return message; }
        public TrackerMessageBase CreateTask(TrackerMessageBase message) { return message; }
        public TrackerMessageBase EditTask(TrackerMessageBase message) { return message; }
        public TrackerMessageBase InsertTask(TrackerMessageBase message) { return message; }
    }

    public class Provider : IServiceProviderInstance
    {
        public Authentication Login = new Authentication();
        public Facade Facade = new Facade();
        /// <summary>
        /// Login is exposed as the base authentication type that the server uses to log the user
        /// in.
        /// </summary>
        public AuthenticationProviderBase AuthenticationProvider { get { return Login; } }
        public IBusinessFacade BusinessFacade { get { return Facade; } }
        public MessageBase Ping(MessageBase message) { return message; }
        public void Dispose() { }
    }
}
