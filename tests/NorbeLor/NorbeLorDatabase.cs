using System.Data.SqlClient;
using Xunit;

namespace Tests.NorbeLor
{
    /// <summary>
    /// A practice database (database/schema.sql on the SQL Server stand-in) that the program's
    /// own start points RelateVariables and RelateFunctions at, signed in as the seeded
    /// administrator.
    /// </summary>
    public class NorbeLorDatabase : Tests.VelroZo.VelroZoDatabase
    {
        public int StaffID { get; }

        public NorbeLorDatabase()
        {
            // Settings columns that RelateSettings.SetProperty and clsSettings.FetchData read and
            // database/schema.sql does not have yet.
            foreach (string strColumn in new[] { "ArchiveDocPath", "DataMiningPath" })
                try { Scalar("ALTER TABLE Settings ADD " + strColumn + " nvarchar(255) NULL"); }
                catch (SqlException) { }
            var objConn = new SqlConnection(ConnectionString);
            objConn.Open();
            global::NorbeLor.RelateVariables.ConnectionString = ConnectionString;
            global::NorbeLor.RelateVariables.Conn = objConn;
            global::NorbeLor.RelateFunctions.strConnectionString = ConnectionString;
            global::NorbeLor.RelateFunctions.objConnection = objConn;
            StaffID = global::NorbeLor.RelateFunctions.GetID("Staff", "Sysadm", "Yes");
            global::NorbeLor.Program.SetLogonUser(StaffID);
            global::NorbeLor.frmReminderMain.strConnectionString = ConnectionString;
            global::NorbeLor.frmReminderMain.intDRIVEStaffID = StaffID;
        }
    }

    // Run alone: the start sets process-wide statics (RelateVariables, RelateSettings) and the SMS test
    // points the SMS client at a gateway stand-in of its own.
    [CollectionDefinition("NorbeLor", DisableParallelization = true)]
    public class NorbeLorCollection : ICollectionFixture<NorbeLorDatabase> { }
}
