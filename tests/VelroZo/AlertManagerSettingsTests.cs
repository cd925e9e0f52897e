/*
 * Stores a clsAlertManagerSettings row for the "Fees Alert" section and reads it back through a
 * second instance. It then records a fees alert with InsertFeesWIPAlertData and checks the
 * AmountDue written to AlertData.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class AlertManagerSettingsTests
    {
        readonly VelroZoDatabase db;
        public AlertManagerSettingsTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void NewAlertSettingsAndAFirstFeesAlertAreStored()
        {
            var settings = new clsAlertManagerSettings { sqlConn = db.Connection(), Section = "Fees Alert", Partner = "Yes", Active = "Yes" };
            Assert.True(settings.InsertData());
            // The reader sets only Section, so FetchData has to find the row by section name
            // alone.
            var read = new clsAlertManagerSettings { sqlConn = db.Connection(), Section = "Fees Alert" };
            Assert.True(read.FetchData());
            Assert.Equal("Yes", read.Partner);

            Assert.True(settings.InsertFeesWIPAlertData("Fees Alert", 7, DateTime.Today, 250, "Yes"));
            // The row is found by section and by client 7, the ID passed to
            // InsertFeesWIPAlertData, and holds the 250 passed as the amount.
            Assert.Equal(250.0, Convert.ToDouble(db.Scalar("SELECT AmountDue FROM AlertData WHERE Section = 'Fees Alert' AND ClientID = 7")));
        }
    }
}
