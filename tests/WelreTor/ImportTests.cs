/*
 * Runs the WelreTor import form end to end against a separate SQL Server database.
 * WelreTorDatabase creates the database from the schema script once for the collection. Each test
 * builds a workbook from a template's headings with Workbook.Write, fills the form's private
 * connection fields to point at that database, and checks the radio button for the import kind. It
 * then calls the private ConnectDatabase and ImportWorkbook methods by reflection, while a timer
 * closes and records any dialog so the test fails instead of hanging. Finally the returned log is
 * checked for the refused row, and SQL counts check what was stored.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using WelreTor;
using Xunit;

namespace Tests.WelreTor
{
    /// <summary>
    /// A practice database made from database/schema.sql on the SQL Server stand-in
    /// (127.0.0.1:$SQLSERVER_PORT, default 14330, started through stubs/SqlServer/start.sh when
    /// nothing listens there), with its SYSADM staff member; dropped at the end.
    /// </summary>
    public class WelreTorDatabase : IDisposable
    {
        /// <summary>
        /// Parsed from the environment, and an unset or non-numeric value falls back to the default
        /// port.
        /// </summary>
        public readonly int Port = int.TryParse(Environment.GetEnvironmentVariable("SQLSERVER_PORT"), out var p) ? p : 14330;
        public readonly string Root = AppContext.BaseDirectory;
        /// <summary>
        /// A GUID-derived suffix gives each run its own database name.
        /// </summary>
        public readonly string Name = "WelreTorTests" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Root starts at the test output folder and moves up parent folders until one holds
        /// database/schema.sql. Templates are later read relative to that folder.
        /// </summary>
        public WelreTorDatabase()
        {
            while (!File.Exists(Path.Combine(Root, "database", "schema.sql"))) Root = Path.GetDirectoryName(Root);
            // The start script runs only when nothing accepts a TCP connection on the port, and
            // the wait is capped at five minutes.
            try { new TcpClient("127.0.0.1", Port).Close(); }
            catch (SocketException)
            {
                Process.Start(new ProcessStartInfo("bash", "stubs/SqlServer/start.sh " + Port) { WorkingDirectory = Root, UseShellExecute = false }).WaitForExit(300000);
            }
            Run("master", "CREATE DATABASE " + Name);
            Run(Name, File.ReadAllText(Path.Combine(Root, "database", "schema.sql")));
        }

        /// <summary>
        /// Connection strings differ only in their catalog, so Run can reach master for CREATE and
        /// DROP and reach the test database for everything else.
        /// </summary>
        public string ConnectionString(string database) => "data source=127.0.0.1," + Port + ";user id=sa;password=relate;initial catalog=" + database;

        public void Run(string database, string sql)
        {
            using (var c = new SqlConnection(ConnectionString(database)))
            {
                c.Open();
                new SqlCommand(sql, c).ExecuteNonQuery();
            }
        }

        public object Scalar(string sql, params object[] values)
        {
            using (var c = new SqlConnection(ConnectionString(Name)))
            {
                c.Open();
                var cmd = new SqlCommand(sql, c);
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@P" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        public int Count(string sql, params object[] values) => Convert.ToInt32(Scalar(sql, values));

        public void Dispose()
        {
            // Clearing the pools closes idle pooled connections that would block the drop, and a
            // SqlException from the drop is swallowed.
            SqlConnection.ClearAllPools();
            try { Run("master", "DROP DATABASE " + Name); } catch (SqlException) { }
        }
    }

    [CollectionDefinition("WelreTor")]
    public class WelreTorCollection : ICollectionFixture<WelreTorDatabase> { }

    /// <summary>
    /// Each job as the Import button runs it: the form's connection to the stand-in database, then
    /// its import of a workbook made for the try, whose last row holds a mistake the code checks.
    /// </summary>
    [Collection("WelreTor")]
    public class ImportTests
    {
        readonly WelreTorDatabase db;
        public ImportTests(WelreTorDatabase db) { this.db = db; }

        /// <summary>
        /// Binding mask used to reach frmExcelImport's private instance fields and methods.
        /// </summary>
        static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>The headings of a template, as the Download link offers them.</summary>
        string[] Template(string option) => File.ReadAllText(Path.Combine(db.Root, "WelreTor", "templates", option + ".csv")).Trim().Split(',');

        /// <summary>A row of the template with the given cells filled.</summary>
        static string[] Row(string[] headings, params string[] cells)
        {
            // cells alternates heading names and values. Each value goes to the column where its
            // heading sits, and unnamed columns stay null, which Workbook.Write leaves out.
            // Example: headings NAME,CODE,TaxRef1 with cells NAME,Acme,CODE,A1 give [Acme, A1,
            // null].
            var row = new string[headings.Length];
            for (int i = 0; i < cells.Length; i += 2) row[Array.IndexOf(headings, cells[i])] = cells[i + 1];
            return row;
        }

        /// <summary>Imports the rows with the option's radio button checked; returns the log. Message boxes are closed and collected.</summary>
        string Import(string radioButton, string option, params string[][] rows) => ImportSheet(radioButton, option, Template(option), rows);

        string ImportSheet(string radioButton, string option, string[] headings, params string[][] rows)
        {
            // The timer fills this list from any dialog the form shows, and any entry fails the
            // test.
            var messages = new List<string>();
            // This is the Windows Forms timer, which ticks inside the UI message loop. A modal
            // dialog pumps that loop, so the timer can close dialogs opened during the form's
            // calls.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Every visible form other than the import form is treated as a dialog. The list
                // is copied first because closing a form changes Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is frmExcelImport) && f.Visible).ToList())
                {
                    // The form's private msgbox_text is recorded when it has one; otherwise its
                    // caption is recorded.
                    messages.Add(f.GetType().GetField("msgbox_text", Private)?.GetValue(f) as string ?? f.Text);
                    f.Close();
                }
            };
            using (var form = new frmExcelImport())
            {
                // Sets a private control's Text by field name, so the connection boxes are filled
                // just as typed input would be.
                void Set(string field, string text) => ((Control)typeof(frmExcelImport).GetField(field, Private).GetValue(form)).Text = text;
                // Server and port are given in SQL Server's host,port form, and the catalog is
                // this fixture's database.
                Set("txt_Server", "127.0.0.1," + db.Port);
                Set("txt_DB", db.Name);
                Set("cmb_Authentication", "SQL Server Authentication");
                Set("txt_Username", "sa");
                Set("txt_Password", "relate");
                Set("cmb_Protocol", "TCP/IP");
                ((RadioButton)typeof(frmExcelImport).GetField(radioButton, Private).GetValue(form)).Checked = true;
                // The workbook's only sheet takes the option's name, and its path goes into
                // TxtPath.
                string path = Workbook.Write(option, headings, rows);
                Set("TxtPath", path);
                // The timer starts only after the form is filled, right before the calls that may
                // show dialogs.
                timer.Start();
                try
                {
                    // ConnectDatabase must return true, and any dialogs collected so far are
                    // joined into the failure message.
                    Assert.True((bool)typeof(frmExcelImport).GetMethod("ConnectDatabase", Private).Invoke(form, null), string.Join(" | ", messages));
                    string log = (string)typeof(frmExcelImport).GetMethod("ImportWorkbook", Private).Invoke(form, null);
                    // The import must run without any dialog, because refused rows are expected in
                    // the log and not in message boxes.
                    Assert.True(messages.Count == 0, string.Join(" | ", messages));
                    return log;
                }
                finally
                {
                    // Runs whether the asserts pass or fail: the timer stops, and the workbook and
                    // the .log.txt file named after it are deleted.
                    timer.Stop();
                    File.Delete(path);
                    File.Delete(Path.ChangeExtension(path, ".log.txt"));
                }
            }
        }

        [Fact]
        public void ClientsAreImportedWithTheirDefaultJobAndAClientWithoutCodeIsRefused()
        {
            var t = Template("Client");
            // Data rows are numbered from 1 after the heading row, so the third row, Gamma, which
            // has no code, is reported as Line No: 3.
            string log = Import("rbtn_Client", "Client",
                Row(t, "NAME", "Acme Trading Ltd", "CODE", "ACM01", "TaxRef1", "IE1234567T", "CLIENTTYPE", "Client", "AccountStatus", "Active", "BusinessAddress1", "1 High Street", "BusinessCity", "Leeds", "CONTACT1", "Ann Smith", "FEESBALANCE", "120", "WIPBALANCE", "80"),
                Row(t, "NAME", "Beta Holdings Ltd", "CODE", "BET01", "CLIENTTYPE", "Client", "AccountStatus", "Active"),
                Row(t, "NAME", "Gamma Ltd", "CLIENTTYPE", "Client", "AccountStatus", "Active"));

            // The TaxRef1 cell lands in RegNo_NI_LLPRegNo_UTR, and the Active status becomes a
            // StatusID that points at the Active ClientStatus row.
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM Client C JOIN ClientStatus S ON S.ID = C.StatusID WHERE C.Code = 'ACM01' AND S.Description = 'Active' AND C.RegNo_NI_LLPRegNo_UTR = 'IE1234567T'"));
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM Client WHERE Code = 'BET01'"));
            Assert.Equal(0, db.Count("SELECT COUNT(*) FROM Client C JOIN Name N ON N.ID = C.NameID WHERE N.Name = 'Gamma Ltd'"));
            // The default job carries the opening fees (a debit and a credit line) and WIP balances.
            Assert.Equal(120.0, Convert.ToDouble(db.Scalar("SELECT J.FeesBalance FROM Job J JOIN Client C ON C.ID = J.ClientID WHERE C.Code = 'ACM01' AND J.Code = 'DEF'")));
            // With rbtn_Client, the sheet's FEESBALANCE of 120 and WIPBALANCE of 80 go onto a job
            // coded DEF for the client.
            Assert.Equal(80.0, Convert.ToDouble(db.Scalar("SELECT J.WIPBalance FROM Job J JOIN Client C ON C.ID = J.ClientID WHERE C.Code = 'ACM01' AND J.Code = 'DEF'")));
            Assert.Equal(2, db.Count("SELECT COUNT(*) FROM Journal J JOIN Client C ON C.ID = J.ClientID WHERE C.Code = 'ACM01' AND J.TranType = 'FEES'"));
            // CONTACT1 becomes a Contact row of type Client whose RefID is the client and whose
            // Name row holds the contact's name.
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM Contact T JOIN Client C ON C.ID = T.RefID JOIN Name N ON N.ID = T.NameID WHERE T.Type = 'Client' AND C.Code = 'ACM01' AND N.Name = 'Ann Smith'"));
            // Rows are stamped with the seeded administrator.
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM Name N JOIN Staff S ON S.ID = N.CreatedBy WHERE N.Name = 'Ann Smith' AND S.Code = 'SYSADM'"));
            Assert.Contains("Line No: 3", log);
            Assert.Contains("Client code", log);
        }
        [Fact]
        public void ReimportedClientContactTakesTheNewPosition()
        {
            var t = Template("Client");
            // Both imports use the same client code, so the second row updates KAP01 and does not
            // add a client.
            Import("rbtn_ClientWithoutjob", "Client", Row(t, "NAME", "Kappa Ltd", "CODE", "KAP01", "CLIENTTYPE", "Client", "AccountStatus", "Active", "CONTACT1", "Kim Lee", "Contact1_Position", "Director"));
            Import("rbtn_ClientWithoutjob", "Client", Row(t, "NAME", "Kappa Ltd", "CODE", "KAP01", "CLIENTTYPE", "Client", "AccountStatus", "Active", "CONTACT1", "Kim Lee", "Contact1_Position", "Partner"));

            // The second position replaces the first in Position1, and the client's Contact1ID
            // still points at a Client contact row that belongs to it.
            Assert.Equal("Partner", db.Scalar("SELECT Position1 FROM Client WHERE Code = 'KAP01'"));
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM Contact T JOIN Client C ON C.ID = T.RefID AND C.Contact1ID = T.ID WHERE T.Type = 'Client' AND C.Code = 'KAP01'"));
        }
        [Fact]
        public void ClientsWithoutJobsGetNoDefaultJobAndAClientWithoutNameIsRefused()
        {
            var t = Template("Client");
            // rbtn_ClientWithoutjob creates clients with no DEF job, as the Job count for DEL01
            // shows, and the row without NAME is refused as Line No: 3.
            string log = Import("rbtn_ClientWithoutjob", "Client",
                Row(t, "NAME", "Delta Services Ltd", "CODE", "DEL01", "CLIENTTYPE", "Client", "AccountStatus", "Active", "PHONE1", "0113 496 0000"),
                Row(t, "NAME", "Epsilon Partners", "CODE", "EPS01", "CLIENTTYPE", "Prospect", "AccountStatus", "Active"),
                Row(t, "CODE", "ZET01", "CLIENTTYPE", "Client", "AccountStatus", "Active", "PHONE1", "0113 496 0001"));

            Assert.Equal("0113 496 0000", db.Scalar("SELECT Phone1 FROM Client WHERE Code = 'DEL01'"));
            // CLIENTTYPE is stored as given, so Prospect is kept and not forced to Client.
            Assert.Equal("Prospect", db.Scalar("SELECT ClientType FROM Client WHERE Code = 'EPS01'"));
            Assert.Equal(0, db.Count("SELECT COUNT(*) FROM Client WHERE Code = 'ZET01'"));
            Assert.Equal(0, db.Count("SELECT COUNT(*) FROM Job J JOIN Client C ON C.ID = J.ClientID WHERE C.Code = 'DEL01'"));
            Assert.Contains("Line No: 3", log);

            // The master-record checks refuse a row too: a business type over 30 characters.
            log = Import("rbtn_ClientWithoutjob", "Client",
                Row(t, "NAME", "Fox Foods Ltd", "CODE", "FOX01", "CLIENTTYPE", "Client", "AccountStatus", "Active", "BUSINESSTYPE", "Manufacture of speciality foods and preserves"),
                Row(t, "NAME", "Glen Motors Ltd", "CODE", "GLEN01", "CLIENTTYPE", "Client", "AccountStatus", "Active", "BUSINESSTYPE", "Motor repairs"));
            // Here the bad row comes first, so the log reads Line No: 1. The row after it is still
            // imported, so one refused row does not stop the sheet.
            Assert.Contains("Line No: 1 following field either blank or invalid Data:", log);
            Assert.Contains("Business type should not exceed 30 character,Manufacture of speciality foods and preserves", log);
            Assert.Equal(0, db.Count("SELECT COUNT(*) FROM Client WHERE Code = 'FOX01'"));
            // A valid business type is stored as a BusinessType row that the client references,
            // and not as text on the client.
            Assert.Equal("Motor repairs", db.Scalar("SELECT B.Description FROM Client C JOIN BusinessType B ON B.ID = C.BusinessTypeID WHERE C.Code = 'GLEN01'"));
        }

        [Fact]
        public void JobsAreImportedWithTheirOpeningBalancesAndAJobOfAnUnknownClientIsRefused()
        {
            var c = Template("Client");
            // A job needs an existing client, so JOB01 is created first, without a default job.
            Import("rbtn_ClientWithoutjob", "Client", Row(c, "NAME", "Jobbing Ltd", "CODE", "JOB01", "CLIENTTYPE", "Client", "AccountStatus", "Active"));
            var t = Template("Job");
            // Of the three job rows, only the one with an unknown client code is refused. The TAX
            // row, which has just a type and a description, still imports.
            string log = Import("rbtn_Job", "Job",
                Row(t, "Client Code", "JOB01", "Job Code", "AUDIT", "JobType", "Default", "Job Description", "Annual audit", "Date", "2024-04-01", "Default Billing Code", "0001", "Default Vat Code", "S", "WIP Analysis Code", "A000", "WipBalance", "250", "FeesBalance", "400"),
                Row(t, "Client Code", "JOB01", "Job Code", "TAX", "JobType", "Default", "Job Description", "Tax return"),
                Row(t, "Client Code", "NOSUCH", "Job Code", "PAYE", "JobType", "Payroll", "Job Description", "Payroll"));

            Assert.Equal("Annual audit", db.Scalar("SELECT J.Name FROM Job J JOIN Client C ON C.ID = J.ClientID WHERE C.Code = 'JOB01' AND J.Code = 'AUDIT'"));
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM Job J JOIN Client C ON C.ID = J.ClientID WHERE C.Code = 'JOB01' AND J.Code = 'TAX'"));
            // Both imported jobs get the Active job status even though the sheet gives none.
            Assert.Equal(2, db.Count("SELECT COUNT(*) FROM Job J JOIN JobStatus S ON S.ID = J.StatusID WHERE J.Code IN ('AUDIT', 'TAX') AND S.Description = 'Active'"));
            Assert.Equal(0, db.Count("SELECT COUNT(*) FROM Job WHERE Code = 'PAYE'"));
            // The WipBalance of 250 is stored as WIP rows on the job and summed here, while the
            // FeesBalance of 400 sits on the job itself.
            Assert.Equal(250.0, Convert.ToDouble(db.Scalar("SELECT SUM(W.NetAmount) FROM WIP W JOIN Job J ON J.ID = W.JobID WHERE J.Code = 'AUDIT'")));
            Assert.Equal(400.0, Convert.ToDouble(db.Scalar("SELECT J.FeesBalance FROM Job J WHERE J.Code = 'AUDIT'")));
            // The job's nominal is the one coded 0001 from Default Billing Code, and for VAT code
            // S the job's VATRate comes out as 20.
            Assert.Equal(20.0, Convert.ToDouble(db.Scalar("SELECT J.VATRate FROM Job J JOIN NominalAnalysis N ON N.ID = J.NominalID WHERE J.Code = 'AUDIT' AND N.Code = '0001'")));
            Assert.Contains("Line No: 3", log);
            Assert.Contains("Client code not exist : NOSUCH", log);
        }

        [Fact]
        public void InvoicesArePostedToTheirJobsAndAnInvoiceOfAnUnknownClientIsRefused()
        {
            var c = Template("Client");
            // rbtn_Client creates BIL01 together with its DEF job, which both invoices name as
            // their Job Code.
            Import("rbtn_Client", "Client", Row(c, "NAME", "Billed Ltd", "CODE", "BIL01", "CLIENTTYPE", "Client", "AccountStatus", "Active"));
            var t = Template("Bill");
            string log = Import("rbtn_Invoice", "Bill",
                Row(t, "Invoice No", "INV100", "Client Code", "BIL01", "Name", "Billed Ltd", "Date", "2024-05-15", "Job Code", "DEF", "Nom Code", "0001", "VATCODE", "S", "VAT Rate", "20", "Net Amount", "100", "VAT Amount", "20", "Gross Amount", "120", "Ignore WIP(Yes/NO)", "No"),
                Row(t, "Invoice No", "INV101", "Client Code", "BIL01", "Name", "Billed Ltd", "Date", "2024-05-16", "Job Code", "DEF", "Net Amount", "50", "VAT Amount", "10", "Gross Amount", "60", "Ignore WIP(Yes/NO)", "Yes"),
                Row(t, "Invoice No", "INV102", "Client Code", "NOSUCH", "Name", "Nobody", "Date", "2024-05-17", "Job Code", "DEF", "Net Amount", "10"));

            Assert.Equal(120.0, Convert.ToDouble(db.Scalar("SELECT J.GrossAmount FROM Journal J JOIN NominalAnalysis N ON N.ID = J.NominalID WHERE J.DocNo = 'INV100' AND N.Code = '0001' AND J.VATCode = 'S'")));
            // Both invoices add their gross amounts to the DEF job's fees: 120 + 60 = 180.
            Assert.Equal(180.0, Convert.ToDouble(db.Scalar("SELECT J.FeesBalance FROM Job J JOIN Client C ON C.ID = J.ClientID WHERE C.Code = 'BIL01' AND J.Code = 'DEF'")));
            // Only the invoice that does not ignore WIP takes its net amount off the job's WIP.
            Assert.Equal(-100.0, Convert.ToDouble(db.Scalar("SELECT J.WIPBalance FROM Job J JOIN Client C ON C.ID = J.ClientID WHERE C.Code = 'BIL01' AND J.Code = 'DEF'")));
            // The invoice with an unknown client leaves no journal, and its line is reported in
            // the log.
            Assert.Equal(0, db.Count("SELECT COUNT(*) FROM Journal WHERE DocNo = 'INV102'"));
            Assert.Contains("Line No: 3", log);
        }

        [Fact]
        public void StaffAreImportedWithTheirRatesAndAStaffMemberWithoutGradeIsRefused()
        {
            var t = Template("Staff");
            // The XXX row has no Grade and is refused as Line No: 3, while only JSM is given
            // charge-out rates.
            string log = Import("rbtn_staff", "Staff",
                Row(t, "StaffCode", "JSM", "ForeName", "John", "Surname", "Smith", "Type", "Partner", "Grade", "Senior", "Password", "secret", "Office", "Leeds", "Department", "Audit", "AccUnits", "7", "CORate1", "95", "CR1", "40", "DateOfJoining", "2020-01-01"),
                Row(t, "StaffCode", "MBR", "ForeName", "Mary", "Surname", "Brown", "Type", "Partner", "Grade", "Senior", "Password", "secret", "Office", "Leeds", "Department", "Tax", "AccUnits", "7"),
                Row(t, "StaffCode", "XXX", "ForeName", "Nemo", "Surname", "Nobody", "Type", "Partner", "Password", "secret", "Office", "Leeds", "Department", "Tax", "AccUnits", "7"));

            // CORate1 on the sheet is stored in the staff member's Rate11 column.
            Assert.Equal(95.0, Convert.ToDouble(db.Scalar("SELECT Rate11 FROM Staff WHERE Code = 'JSM'")));
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM Staff WHERE Code = 'MBR'"));
            Assert.Equal(0, db.Count("SELECT COUNT(*) FROM Staff WHERE Code = 'XXX'"));
            // Giving rates also writes one ChargeoutRates row for JSM, keyed by RefType Staff and
            // the staff ID.
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM ChargeoutRates R JOIN Staff S ON S.ID = R.RefID WHERE R.RefType = 'Staff' AND S.Code = 'JSM'"));
            Assert.Contains("Line No: 3", log);
        }

        [Fact]
        public void SuppliersAreImportedWithTheirOpeningBalanceAndASupplierWithoutNameIsRefused()
        {
            var t = Template("Supplier");
            string log = Import("rbtn_supplier", "Supplier",
                Row(t, "Code", "OFF01", "Name", "Office Supplies Ltd", "Type", "Supplier", "STATUS", "Active", "BusinessAddress1", "2 Mill Lane", "BusinessCity", "York", "Balance", "75", "Balance Date", "2024-03-31",
                    "Default Nominal code", "0001", "DefaultVATRate", "20", "Currency", "GBP", "CreditTerms", "30"),
                Row(t, "Code", "TEL01", "Name", "Telecom plc", "Type", "Supplier", "STATUS", "Active"),
                Row(t, "Code", "BAD01", "Type", "Supplier", "STATUS", "Active"));

            // DefaultVATRate 20 is matched to the VATRate row coded S, the currency code to a
            // Currency row and CreditTerms 30 to a CreditTerms row, and each is stored as an ID on
            // the supplier.
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM Supplier S JOIN VATRate V ON V.ID = S.VATID JOIN Currency C ON C.ID = S.CurrencyID JOIN CreditTerms T ON T.ID = S.CreditTermsID WHERE S.Code = 'OFF01' AND V.Code = 'S' AND C.Code = 'GBP' AND T.Terms = 30"));
            Assert.Equal(1, db.Count("SELECT COUNT(*) FROM Supplier WHERE Code = 'TEL01'"));
            Assert.Equal(0, db.Count("SELECT COUNT(*) FROM Supplier WHERE Code = 'BAD01'"));
            // The Balance of 75 is posted as a supplier journal with a gross amount of 75.
            Assert.Equal(75.0, Convert.ToDouble(db.Scalar("SELECT J.GrossAmount FROM Journal J JOIN Supplier S ON S.ID = J.SupplierID WHERE S.Code = 'OFF01'")));
            Assert.Contains("Line No: 3", log);
        }
        [Fact]
        public void ASheetWithoutARequiredHeadingIsReportedAndNotImported()
        {
            // Balance is removed from the headings used for both the sheet and the row layout, so
            // the form sees a sheet with that column missing.
            var t = Template("Supplier").Where(h => h != "Balance").ToArray();
            // ImportSheet is called directly because Import always writes the template's full
            // headings.
            string log = ImportSheet("rbtn_supplier", "Supplier", t, Row(t, "Code", "HDG01", "Name", "Heading Ltd", "Type", "Supplier", "STATUS", "Active"));

            // The whole sheet is rejected with a heading message that names Balance, so even its
            // valid row is not stored.
            Assert.Contains("invalid heading", log);
            Assert.Contains("Balance", log);
            Assert.Equal(0, db.Count("SELECT COUNT(*) FROM Supplier WHERE Code = 'HDG01'"));
        }
    }
}
