using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace NorbeLor
{
    /// <summary>
    /// The program's start: connects the way the import program does, from the stored settings,
    /// sets what the screens read, and runs the hidden reminder form.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// The main entry point for the application. The optional argument is the code of the
        /// staff member to sign in; without it the system administrator (Sysadm = 'Yes') is used.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();

            RelateVariables.DatabaseServerName = RelateFunctions.GetServerName();
            RelateVariables.DatabaseName = RelateFunctions.GetDatabaseName();
            RelateVariables.AuthenticationType = RelateFunctions.GetDatabaseAuthenticationType();
            RelateVariables.DatabaseUserName = RelateFunctions.GetDatabaseUserName();
            RelateVariables.DatabasePassword = RelateAdmin.EncryptionHelper.Decrypt(RelateFunctions.GetDatabasePassword());
            RelateVariables.NetworkProtocol = RelateFunctions.GetNetworkProtocol();

            string strConnection = GetConnectionString();
            SqlConnection objConn = new SqlConnection(strConnection);
            try
            {
                objConn.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to connect to the database " + RelateVariables.DatabaseName + ": " + ex.Message);
                return;
            }
            RelateVariables.ConnectionString = strConnection;
            RelateVariables.Conn = objConn;
            RelateVariables.ReminderConn = new SqlConnection(strConnection);
            RelateVariables.CommunicationConn = new SqlConnection(strConnection);
            RelateFunctions.strConnectionString = strConnection;
            RelateFunctions.objConnection = objConn;
            RelateVariables.RegistrationStatus = new VelroZo.Registration();

            int intStaffID = args.Length > 0 ? RelateFunctions.GetID("Staff", "Code", args[0]) : RelateFunctions.GetID("Staff", "Sysadm", "Yes");
            if (intStaffID <= 0)
            {
                MessageBox.Show("No staff member to sign in");
                return;
            }
            SetLogonUser(intStaffID);

            frmReminderMain.strConnectionString = strConnection;
            frmReminderMain.intDRIVEStaffID = intStaffID;
            // The reminder form is never shown (SetVisibleCore), and Mono runs no timer for a main
            // form that never shows: the form gets its handle and the thread's message loop runs.
            frmReminderMain frmMain = new frmReminderMain();
            IntPtr hMain = frmMain.Handle;
            Application.Run();
        }

        /// <summary>
        /// Server and database with SQL Server or Windows authentication, over named pipes or
        /// TCP/IP, as the settings say.
        /// </summary>
        public static string GetConnectionString()
        {
            string strConnection = "Server = " + RelateVariables.DatabaseServerName + "; Database = " + RelateVariables.DatabaseName + ";";
            if (RelateVariables.AuthenticationType == "SQL Server Authentication")
                strConnection += " User ID = " + RelateVariables.DatabaseUserName + "; Password = " + RelateVariables.DatabasePassword + "; Trusted_Connection = False; PersistSecurityInfo = True;";
            else
                strConnection += " Trusted_Connection = True;";
            if (RelateVariables.NetworkProtocol.ToUpper().StartsWith("NAMED"))
                strConnection += " Net = dbnmpntw;";
            return strConnection;
        }

        /// <summary>
        /// Signs the staff member in: LogonUser and StaffID, and the ID the 019 helpers read.
        /// </summary>
        public static void SetLogonUser(int intStaffID)
        {
            RelateVariables.StaffID = intStaffID;
            RelateFunctions.intDRIVEStaffID = intStaffID;
            RelateVariables.LogonUser = new VelroZo.CurrentUser(intStaffID,
                RelateFunctions.GetString("Staff", "Code", intStaffID).Trim(),
                RelateFunctions.GetString("Staff", "StaffType", intStaffID).Trim(),
                RelateFunctions.GetString("Staff", "Name", intStaffID).Trim());
        }
    }
}
