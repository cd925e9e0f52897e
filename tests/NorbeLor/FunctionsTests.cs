/*
 * Checks how RelateFunctions fills a job look-up combo for one client and then picks a default.
 * With exactly one job, the combo text becomes that job's code and name. With two jobs, it stays
 * empty.
 */
using System;
using global::NorbeLor;
using Xunit;

namespace Tests.NorbeLor
{
    /// <summary>
    /// RelateFunctions as the communication dialogs use it: a client's job list, with its only
    /// job chosen for the user.
    /// </summary>
    [Collection("NorbeLor")]
    public class FunctionsTests
    {
        readonly NorbeLorDatabase db;

        public FunctionsTests(NorbeLorDatabase db) { this.db = db; }

        /// <summary>
        /// Inserts a Name, then a Client pointing at it, then one Job per code. Each time it reads
        /// MAX(ID) back as the new key, and it returns the client ID so the combo can be filtered
        /// to these jobs only.
        /// </summary>
        int AddClientWithJobs(string strCode, params string[] strJobs)
        {
            db.Scalar("INSERT INTO Name (Name) VALUES ('" + strCode + " Ltd')");
            db.Scalar("INSERT INTO Client (NameID, Code, ClientType) VALUES (" + db.Scalar("SELECT MAX(ID) FROM Name") + ", '" + strCode + "', 'Client')");
            int intClientID = Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM Client"));
            foreach (string strJob in strJobs)
                db.Scalar("INSERT INTO Job (Code, Name, ClientID) VALUES ('" + strJob + "', 'Job " + strJob + "', " + intClientID + ")");
            return intClientID;
        }

        [Fact]
        public void OnlyTheSingleJobOfAClientIsChosen()
        {
            // Client codes come from the job count, FN1 and FN2, so the two cases never share a
            // client. The expected text pairs code and name, J1 then Job J1.
            foreach (var objCase in new[] { new { Jobs = new[] { "J1" }, Chosen = "J1    Job J1" }, new { Jobs = new[] { "J1", "J2" }, Chosen = "" } })
                using (var cmbJob = new Relate.Controls.RelateLookUpCombo())
                {
                    int intClientID = AddClientWithJobs("FN" + objCase.Jobs.Length, objCase.Jobs);
                    RelateFunctions.PopulateDescLookUpCombo(cmbJob, "Job", "Code", "Name", "Where ClientID = " + intClientID + " ");
                    RelateFunctions.SetSingleJobToDefault(cmbJob, "Add");
                    Assert.Equal(objCase.Chosen, cmbJob.Text);
                }
        }
    }
}
