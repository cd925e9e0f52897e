/*
 * Tests the default deadline seeding in DefineDeadlineDates and the GetID lookups of the two
 * deadline setup classes. Seeding with "Both" runs twice and must leave each country's entity-type
 * list and its recurring first date in DD/MM form. That first date must also round-trip through
 * fetch and update. A separate database shows that a practice whose clients are all in Ireland
 * seeds no UK deadlines until a UK client is added.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class DefineDeadlineDatesTests
    {
        readonly VelroZoDatabase db;
        public DefineDeadlineDatesTests(VelroZoDatabase db) { this.db = db; }

        /// <summary>
        /// Reads one column of the default deadline row picked by short description and country.
        /// </summary>
        object Deadline(string column, string shortDescription, int country) =>
            db.Scalar("SELECT " + column + " FROM DefineDeadlineDates WHERE ShortDescription = '" + shortDescription + "' AND CountryID = " + country);

        [Fact]
        public void DefaultDeadlinesOfBothCountriesKeepTheirCountryEntityTypesAndRecurringFirstDates()
        {
            int uk = Convert.ToInt32(db.Scalar("INSERT INTO Country (Description) VALUES ('United Kingdom') SELECT @@IDENTITY AS ID"));
            int ireland = Convert.ToInt32(db.Scalar("INSERT INTO Country (Description) VALUES ('Ireland') SELECT @@IDENTITY AS ID"));
            // A third country is added, but only UK and Ireland rows are checked.
            db.Scalar("INSERT INTO Country (Description) VALUES ('South Africa')");
            int shares = Convert.ToInt32(db.Scalar("INSERT INTO EntityType (Description) VALUES ('Company Limited By Shares') SELECT @@IDENTITY AS ID"));
            int llp = Convert.ToInt32(db.Scalar("INSERT INTO EntityType (Description) VALUES ('Limited Liability Partnership') SELECT @@IDENTITY AS ID"));

            // The second run finds every row and refreshes only its entity types.
            for (int run = 0; run < 2; run++)
                new DefineDeadlineDates { Connection = db.Connection() }.InsertDeaultDeadlineDate("Both");
            // The UK ARD row lists both entity types as comma-wrapped IDs.
            Assert.Equal("," + shares + "," + llp + ",", Deadline("EntityTypes", "ARD", uk).ToString().Trim());
            // The Ireland ARD row lists only the limited-by-shares type.
            Assert.Equal("," + shares + ",", Deadline("EntityTypes", "ARD", ireland).ToString().Trim());
            // The recurring first date of Ireland's VAT3 row is stored as day and month text.
            Assert.Equal("19/01", Deadline("Rec_First_DD_MM", "VAT3", ireland).ToString().Trim());

            var vat = new DefineDeadlineDates { Connection = db.Connection(), ID = Convert.ToInt32(Deadline("ID", "VAT3", ireland)) };
            Assert.True(vat.FetchData(), vat.ErrorMsg);
            Assert.Equal("19/01", vat.RecFirstDDMM.Trim());
            vat.RecFirstDDMM = "19/02";
            // UpdateData must write RecFirstDDMM back to the Rec_First_DD_MM column.
            Assert.True(vat.UpdateData(), vat.ErrorMsg);
            Assert.Equal("19/02", Deadline("Rec_First_DD_MM", "VAT3", ireland).ToString().Trim());
        }

        [Fact]
        public void DeadlineSetupGetIDOfAValueWithNoRowReturnsZeroAfterAMatch()
        {
            int iceland = Convert.ToInt32(db.Scalar("INSERT INTO Country (Description) VALUES ('Iceland') SELECT @@IDENTITY AS ID"));
            var workflow = new WorkflowClientDeadlineDateSetup { Connection = db.Connection() };
            Assert.Equal(iceland, workflow.GetID("Country", "Description", "Iceland"));
            // A lookup with no matching row returns 0, not the ID found by the previous call.
            Assert.Equal(0, workflow.GetID("Country", "Description", "Atlantis"));
            var client = new ClientDeadlineDateSetup { Connection = db.Connection(), ID = 7 };
            Assert.Equal(iceland, client.GetID("Country", "Description", "Iceland"));
            Assert.Equal(0, client.GetID("Country", "Description", "Atlantis"));
            // GetID returns the key it finds and leaves the object's own ID unchanged.
            Assert.Equal(7, client.ID);
        }

        [Fact]
        public void PracticeWhoseClientsAreAllInOneCountrySeedsOnlyThatCountry()
        {
            // A separate database instance, disposed at the end, keeps this practice's Settings
            // and client countries away from the shared fixture.
            using (var own = new VelroZoDatabase())
            {
                int uk = Convert.ToInt32(own.Scalar("INSERT INTO Country (Description) VALUES ('United Kingdom') SELECT @@IDENTITY AS ID"));
                own.Scalar("INSERT INTO Country (Description) VALUES ('Ireland')");
                Func<string, object> address = country => own.Scalar("INSERT INTO Address (Country1) VALUES ('" + country + "') SELECT @@IDENTITY AS ID");
                // The practice's own address is in Ireland.
                own.Scalar("INSERT INTO Settings (AddrID1) VALUES (" + address("Ireland") + ")");
                foreach (string country in new[] { "Ireland", "Ireland", "United Kingdom" })
                {
                    own.Scalar("INSERT INTO Client (Code, AddrID1) VALUES ('DL', " + address(country) + ")");
                    // Seeds again after each new client, with an empty argument instead of "Both".
                    new DefineDeadlineDates { Connection = own.Connection() }.InsertDeaultDeadlineDate("");
                    // Two Irish clients seed Ireland alone; a client in the United Kingdom adds its list.
                    Assert.Equal(country != "Ireland", Convert.ToInt32(own.Scalar("SELECT COUNT(*) FROM DefineDeadlineDates WHERE CountryID = " + uk)) > 0);
                }
            }
        }
    }
}
