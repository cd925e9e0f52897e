/*
 * Loads the application's settings from a single query on SETTINGS into the members of
 * clsSettings, reading each column by name from a SqlDataReader. FetchData sets the wait cursor
 * and opens this.Connection if it is closed. It then runs SELECT *, assigns members from every row
 * it reads, closes the reader, restores the cursor and disposes the command. Each column is
 * converted in one of three ways: unguarded, so a bad value stops the load; guarded with a fixed
 * default; or inside an empty catch that leaves the member's earlier value. The connection is left
 * open afterwards, and a SqlException is reported only through ErrorMsg.
 */
namespace VelroZo
{
    using System;
    using System.Windows.Forms;
    using VelroZo;
    using System.Data;
    using System.Data.SqlClient;

    public partial class clsSettings
    {
        /// <summary>
        /// Copies every column of the SETTINGS table into this object's members. Only a
        /// SqlException is handled, and it is saved in ErrorMsg rather than rethrown. Any other
        /// exception propagates to the caller, including FormatException from int.Parse,
        /// InvalidCastException from Convert on DBNull, and IndexOutOfRangeException for an absent
        /// column. In that case the wait cursor stays set.
        /// </summary>
        public void FetchData()
        {
            // Set before the connection is opened so that the wait cursor covers the open, the
            // query and the whole row loop.
            Cursor.Current = Cursors.WaitCursor;

            //Fetch Data
            string strSQLCmd = "SELECT * FROM SETTINGS";
            // SELECT * returns every column of SETTINGS, and the loop below looks each one up by
            // name. Renaming or dropping a column in the table therefore breaks the matching
            // lookup, unless that lookup sits inside a try.
            SqlCommand command = new SqlCommand(strSQLCmd, this.Connection);

            command = new SqlCommand(strSQLCmd, this.Connection);
            // Starts as null so that the finally block can tell whether ExecuteReader was reached.
            // If Open or ExecuteReader throws, there is no reader to close.
            SqlDataReader reader = null;
            try
            {
                // Only a connection in the Closed state is opened. The method never closes it, so
                // a connection opened here stays open after FetchData returns, and one that was
                // already open is reused as it is.
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                // The reader is not in a using block. It is closed in the finally block below
                // when any exception is thrown while reading.
                //Use command's ExecuteReader to return a DataReader object.
                reader = command.ExecuteReader();
                //Use the DataReader Read method to retrieve a row of data.
                while (reader.Read())
                {
                    //Get information using data name or ordinal index.
                    try
                    {
                        // Each row read overwrites the same members, so if SETTINGS holds several
                        // rows the last row's values win. If it holds none, no member changes, yet
                        // the cursor is still restored and the command disposed.
                        // Convert.ToDateTime throws InvalidCastException on DBNull, and the empty
                        // catch then leaves the member with the value it held before this call.
                        this.dtWorkHrFrom = Convert.ToDateTime(reader["DiaryStartTime"]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        this.dtWorkHrTo = Convert.ToDateTime(reader["DiaryEndTime"]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        // The lunch window follows the same rule: a DBNull or absent column leaves
                        // dtLunchHrFrom and dtLunchHrTo unchanged rather than resetting them.
                        this.dtLunchHrFrom = Convert.ToDateTime(reader["LunchStartTime"]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        this.dtLunchHrTo = Convert.ToDateTime(reader["LunchEndTime"]);
                    }
                    catch
                    {
                    }

                    // From here the controls are read with int.Parse on the column text, with no
                    // guard. DBNull becomes an empty string, which int.Parse rejects, so one null
                    // or non-integer column ends the whole read and later members in the row are
                    // not assigned. Example: "1200" gives 1200, while "" or "12.5" throws
                    // FormatException.
                    this.ProdWIPCont = int.Parse(reader["ProdWIPCont"].ToString());
                    this.NonProdWIPCont = int.Parse(reader["NonProdWIPCont"].ToString());
                    this.BillRaisedCont = int.Parse(reader["BillRaisedCont"].ToString());
                    this.ProfitLossCont = int.Parse(reader["ProfitLossCont"].ToString());
                    this.LossCont = int.Parse(reader["LossCont"].ToString());
                    // DefOutlayJob is kept as text, so a DBNull value becomes an empty string
                    // rather than an error.
                    this.DefOutlayJob = reader["DefOutlayJob"].ToString();
                    this.WriteOffCont = int.Parse(reader["WriteOffCont"].ToString());
                    this.OutlayCont = int.Parse(reader["OutlayCont"].ToString());
                    this.AccruedCont = int.Parse(reader["AccruedCont"].ToString());
                    this.WIPBilledCont = int.Parse(reader["WIPBilledCont"].ToString());
                    this.WIPJournalCont = int.Parse(reader["WIPJournalCont"].ToString());

                    // Unlike the block above, these leave controls fall back to 0 when the column
                    // is null, non-numeric or absent. Each one is therefore reset on every fetch
                    // rather than keeping an earlier value.
                    try
                    {
                        this.TimeOffOTCont = int.Parse(reader["TimeOffOTCont"].ToString());
                    }
                    catch
                    {
                        this.TimeOffOTCont = 0;
                    }

                    try
                    {
                        this.HolidayCont = int.Parse(reader["HolidayCont"].ToString());
                    }
                    catch
                    {
                        this.HolidayCont = 0;
                    }

                    try
                    {
                        this.StudyLeaveCont = int.Parse(reader["StudyLeaveCont"].ToString());
                    }
                    catch
                    {
                        this.StudyLeaveCont = 0;
                    }

                    try
                    {
                        this.ExamLeaveCont = int.Parse(reader["ExamLeaveCont"].ToString());
                    }
                    catch
                    {
                        this.ExamLeaveCont = 0;
                    }

                    try
                    {
                        this.PHolidayCont = int.Parse(reader["PHolidayCont"].ToString());
                    }
                    catch
                    {
                        this.PHolidayCont = 0;
                    }

                    // Each user-defined leave slot pairs a trimmed description with a control. A
                    // DBNull description becomes an empty string, and "  Sick  " is stored as
                    // "Sick".
                    this.UDLeave1Desc = reader["UDLeave1Desc"].ToString().Trim();
                    try
                    {
                        // Convert.ToInt32 works on the raw value rather than its text, so numeric
                        // column types convert directly. A decimal 2.5 rounds to the even
                        // neighbour 2 and 3.5 rounds to 4. Any failure stores 0.
                        this.UDLeave1Cont = Convert.ToInt32(reader["UDLeave1Cont"]);
                    }
                    catch
                    {
                        this.UDLeave1Cont = 0;
                    }

                    this.UDLeave2Desc = reader["UDLeave2Desc"].ToString().Trim();
                    try
                    {
                        this.UDLeave2Cont = Convert.ToInt32(reader["UDLeave2Cont"]);
                    }
                    catch
                    {
                        this.UDLeave2Cont = 0;
                    }

                    this.UDLeave3Desc = reader["UDLeave3Desc"].ToString().Trim();
                    try
                    {
                        this.UDLeave3Cont = Convert.ToInt32(reader["UDLeave3Cont"]);
                    }
                    catch
                    {
                        this.UDLeave3Cont = 0;
                    }

                    this.UDLeave4Desc = reader["UDLeave4Desc"].ToString().Trim();
                    try
                    {
                        this.UDLeave4Cont = Convert.ToInt32(reader["UDLeave4Cont"]);
                    }
                    catch
                    {
                        this.UDLeave4Cont = 0;
                    }

                    this.UDLeave5Desc = reader["UDLeave5Desc"].ToString().Trim();
                    try
                    {
                        this.UDLeave5Cont = Convert.ToInt32(reader["UDLeave5Cont"]);
                    }
                    catch
                    {
                        this.UDLeave5Cont = 0;
                    }

                    // The ledger controls go back to unguarded int.Parse, so a null or non-integer
                    // value here stops the read, just like the controls near the top of the row.
                    this.FeesLedgerCont = int.Parse(reader["FeesLedgerCont"].ToString());
                    this.FeesLedgerDisc = int.Parse(reader["FeesLedgerDisc"].ToString());
                    this.VATCont = int.Parse(reader["VATCont"].ToString());
                    this.DebtorsCont = int.Parse(reader["DebtorsCont"].ToString());
                    this.ProformaVATCont = int.Parse(reader["ProformaVATCont"].ToString());
                    // The column and member names differ here: PurchLedgCont fills
                    // PurchaseLedgCont and PurchDiscountCont fills PurchaseDiscountCont.
                    this.PurchaseLedgCont = int.Parse(reader["PurchLedgCont"].ToString());
                    this.PurchaseDiscountCont = int.Parse(reader["PurchDiscountCont"].ToString());
                    this.NominalOutlayCont = int.Parse(reader["NominalOutlayCont"].ToString());

                    // From here down to InDirectExpenseCont, each nominal or cost-centre value
                    // sits in a try with an empty catch. A DBNull, unconvertible or absent column
                    // leaves the member holding whatever it held before the call.
                    try
                    {
                        this.NominalAccrualControl = Convert.ToInt32(reader["NominalAcrulCont"]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        // The prepayment, bank and retained-profit controls come from the columns
                        // NominalPrePaylCont, NominalBankCont and RetProfCont, whose names do not
                        // match their members.
                        this.NominalPrepaymentControl = Convert.ToInt32(reader["NominalPrePaylCont"]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        this.DefaultBankAccount = Convert.ToInt32(reader["NominalBankCont"]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        this.RetainedProfitAccount = Convert.ToInt32(reader["RetProfCont"]);
                    }
                    catch
                    {
                    }


                    try
                    {
                        // CostCentreID fills DefaultCCID. Like SuspenseCCID below, a value that
                        // cannot be read leaves the earlier id in place rather than 0.
                        this.DefaultCCID = Convert.ToInt32(reader["CostCentreID"]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        this.SuspenseCCID = Convert.ToInt32(reader["SuspenseCCID"]);
                    }
                    catch
                    {
                    }


                    try
                    {

                        // The bad-debt control and the client bank asset and liability controls
                        // follow the same keep-previous rule.
                        this.NominalBadDebtsCont = Convert.ToInt32(reader["NominalBadDebtsCont"]);
                    }
                    catch
                    {

                    }

                    try
                    {

                        this.ClientBankAcAssetCont = Convert.ToInt32(reader["ClientBankAcAssetCont"]);
                    }
                    catch
                    {

                    }

                    try
                    {

                        this.ClientBankAcLiabilityCont = Convert.ToInt32(reader["ClientBankAcLiabilityCont"]);
                    }
                    catch
                    {

                    }


                    try
                    {

                        // CloseWIPPL and CloseWIPBS also keep their earlier values when their
                        // columns are DBNull, unconvertible or absent.
                        this.CloseWIPPL = Convert.ToInt32(reader["CloseWIPPL"]);
                    }
                    catch
                    {

                    }

                    try
                    {

                        this.CloseWIPBS = Convert.ToInt32(reader["CloseWIPBS"]);
                    }
                    catch
                    {

                    }

                    try
                    {

                        this.CurrencyGainLoss = Convert.ToInt32(reader["CurrencyGainLoss"]);
                    }
                    catch
                    {

                    }

                    try
                    {

                        // The expense controls end the keep-previous block. The code-generation
                        // settings that follow go back to unguarded parsing.
                        this.DirectExpenseCont = Convert.ToInt32(reader["DirectExpenseCont"]);
                    }
                    catch
                    {

                    }

                    try
                    {

                        this.InDirectExpenseCont = Convert.ToInt32(reader["InDirectExpenseCont"]);
                    }
                    catch
                    {

                    }



                    // Client code layout: the auto-generation flag is text, and each NoChars and
                    // Position value goes through int.Parse with no fallback, so every one of
                    // these columns must hold integer text for the load to continue. The columns
                    // are named ...Position while the members are named ...Pos.
                    this.CAutoCodeGen = reader["CAutoCodeGen"].ToString();
                    this.CClientNoChars = int.Parse(reader["CClientNoChars"].ToString());
                    this.COfficeNoChars = int.Parse(reader["COfficeNoChars"].ToString());
                    this.CPartnerNoChars = int.Parse(reader["CPartnerNoChars"].ToString());
                    this.CDeptNoChars = int.Parse(reader["CDeptNoChars"].ToString());
                    this.CManagerNoChars = int.Parse(reader["CManagerNoChars"].ToString());
                    this.CClientPos = int.Parse(reader["CClientPosition"].ToString());
                    this.COfficePos = int.Parse(reader["COfficePosition"].ToString());
                    this.CPartnerPos = int.Parse(reader["CPartnerPosition"].ToString());
                    this.CDeptPos = int.Parse(reader["CDeptPosition"].ToString());
                    this.CManagerPos = int.Parse(reader["CManagerPosition"].ToString());
                    this.ClientSystemDesc = reader["ClientSystemDesc"].ToString();
                    this.ClientSystemNoChars = int.Parse(reader["ClientSystemNoChars"].ToString());

                    // Stored as text, so DBNull gives an empty string.
                    this.CAutoGenFileAsSoleTrader = reader["CAutoGenFileAsSoleTrader"].ToString();
                    // The 0 assigned first is what remains when the column is null, non-numeric or
                    // absent, because the empty catch below leaves the member untouched.
                    this.ClientAutoGenStartingNo = 0;
                    try
                    {
                        this.ClientAutoGenStartingNo = int.Parse(reader["ClientAutoGenStartingNo"].ToString());
                    }
                    catch
                    {
                    }

                    this.ClientAutoGenUseSuffix = reader["ClientAutoGenUseSuffix"].ToString();
                    // The default "Name" survives only when the lookup of SelectClientsBy throws,
                    // which happens when the column is absent. A DBNull column gives an empty
                    // string, not "Name".
                    this.ClientSearchBy = "Name";
                    try
                    {
                        this.ClientSearchBy = reader["SelectClientsBy"].ToString();
                    }
                    catch
                    {
                    }

                    // The job code layout reads the same kinds of values as the client layout,
                    // adding JJobNoChars and JJobPosition. All of them are unguarded int.Parse
                    // calls.
                    this.JAutoCodeGen = reader["JAutoCodeGen"].ToString();
                    this.JJobNoChars = int.Parse(reader["JJobNoChars"].ToString());
                    this.JOfficeNoChars = int.Parse(reader["JOfficeNoChars"].ToString());
                    this.JClientNoChars = int.Parse(reader["JClientNoChars"].ToString());
                    this.JClientPos = int.Parse(reader["JClientPosition"].ToString());
                    this.JPartnerNoChars = int.Parse(reader["JPartnerNoChars"].ToString());
                    this.JDeptNoChars = int.Parse(reader["JDeptNoChars"].ToString());
                    this.JManagerNoChars = int.Parse(reader["JManagerNoChars"].ToString());
                    this.JJobPos = int.Parse(reader["JJobPosition"].ToString());
                    this.JOfficePos = int.Parse(reader["JOfficePosition"].ToString());
                    this.JPartnerPos = int.Parse(reader["JPartnerPosition"].ToString());
                    this.JDeptPos = int.Parse(reader["JDeptPosition"].ToString());
                    this.JManagerPos = int.Parse(reader["JManagerPosition"].ToString());
                    this.JobSystemDesc = reader["JobSystemDesc"].ToString();
                    this.JobSystemNoChars = int.Parse(reader["JobSystemNoChars"].ToString());


                    // The staff code layout splits the staff name into surname and forename parts,
                    // each with its own character count and position, again parsed with no
                    // fallback.
                    this.SAutoCodeGen = reader["SAutoCodeGen"].ToString();
                    this.SStaffSurNameNoChars = int.Parse(reader["SStaffSurNameNoChars"].ToString());
                    this.SStaffForeNameNoChars = int.Parse(reader["SStaffForeNameNoChars"].ToString());
                    this.SOfficeNoChars = int.Parse(reader["SOfficeNoChars"].ToString());
                    this.SPartnerNoChars = int.Parse(reader["SPartnerNoChars"].ToString());
                    this.SDeptNoChars = int.Parse(reader["SDeptNoChars"].ToString());
                    this.SManagerNoChars = int.Parse(reader["SManagerNoChars"].ToString());
                    this.SStaffSurNamePos = int.Parse(reader["SStaffSurNamePosition"].ToString());
                    this.SStaffForeNamePos = int.Parse(reader["SStaffForeNamePosition"].ToString());
                    this.SOfficePos = int.Parse(reader["SOfficePosition"].ToString());
                    this.SPartnerPos = int.Parse(reader["SPartnerPosition"].ToString());
                    this.SDeptPos = int.Parse(reader["SDeptPosition"].ToString());
                    this.SManagerPos = int.Parse(reader["SManagerPosition"].ToString());
                    this.StaffSystemDesc = reader["StaffSystemDesc"].ToString();
                    this.StaffSystemNoChars = int.Parse(reader["StaffSystemNoChars"].ToString());

                    // Supplier code settings have a single supplier character count alongside the
                    // system description and count.
                    this.PAutoCodeGen = reader["PAutoCodeGen"].ToString();
                    this.PSupplierNoChars = int.Parse(reader["PSupplierNoChars"].ToString());
                    this.SupplierSystemDesc = reader["SupplierSystemDesc"].ToString();
                    this.SupplierSystemNoChars = int.Parse(reader["SupplierSystemNoChars"].ToString());




                    // These are stored as the column text without conversion: DBNull becomes an
                    // empty string and any other value is kept as written. TimeSheetReview fills
                    // EnforceTSReview, and ActivityCode fills SetDefaultActivity.
                    this.EnforceTSReview = reader["TimeSheetReview"].ToString();
                    this.ShowTenClients = reader["ShowTenClients"].ToString();
                    this.SetDefaultActivity = reader["ActivityCode"].ToString();
                    this.WIPTrType = reader["WIPTrType"].ToString();
                    // WIPMinutes and WIPHours are unguarded double.Parse calls on the column text.
                    // The text is produced and parsed under the same current culture, so a stored
                    // 7.5 comes back as 7.5. A DBNull gives "", which throws FormatException and
                    // ends the read.
                    this.WIPMinutes = double.Parse(reader["WIPMinutes"].ToString());
                    this.WIPHours = double.Parse(reader["WIPHours"].ToString());
                    try
                    {
                        // The per-day hours map WIPHours1 to Monday through WIPHours7 to Sunday.
                        // Each falls back to 0 on a null, non-numeric or absent column, so a
                        // missing day counts as zero hours.
                        this.MondayWIPHours = double.Parse(reader["WIPHours1"].ToString());
                    }
                    catch
                    {
                        this.MondayWIPHours = 0;
                    }
                    try
                    {
                        this.TuesdayWIPHours = double.Parse(reader["WIPHours2"].ToString());
                    }
                    catch
                    {
                        this.TuesdayWIPHours = 0;
                    }
                    try
                    {
                        this.WednesdayWIPHours = double.Parse(reader["WIPHours3"].ToString());
                    }
                    catch
                    {
                        this.WednesdayWIPHours = 0;
                    }

                    try
                    {
                        this.ThursdayWIPHours = double.Parse(reader["WIPHours4"].ToString());
                    }
                    catch
                    {
                        this.ThursdayWIPHours = 0;
                    }
                    try
                    {
                        this.FridayWIPHours = double.Parse(reader["WIPHours5"].ToString());
                    }
                    catch
                    {
                        this.FridayWIPHours = 0;
                    }
                    try
                    {
                        this.SaturdayWIPHours = double.Parse(reader["WIPHours6"].ToString());
                    }
                    catch
                    {
                        this.SaturdayWIPHours = 0;
                    }
                    try
                    {
                        this.SundayWIPHours = double.Parse(reader["WIPHours7"].ToString());
                    }
                    catch
                    {
                        this.SundayWIPHours = 0;
                    }

                    // RndOffTSAmt and SetDefTimeValueToZero are read as text into RoundOffTSAmt
                    // and SetDefNonChTimeValueToZero.
                    this.RoundOffTSAmt = reader["RndOffTSAmt"].ToString();
                    this.SetDefNonChTimeValueToZero = reader["SetDefTimeValueToZero"].ToString();

                    this.POPServer = reader["POPServer"].ToString();
                    try
                    {
                        // Convert.ToInt16 accepts -32768 to 32767, so text such as "995" converts.
                        // "70000" throws OverflowException and "" from DBNull throws
                        // FormatException; in either case the catch stores 0.
                        this.POPPort = Convert.ToInt16(reader["POPPort"].ToString());
                    }
                    catch
                    {
                        this.POPPort = 0;
                    }

                    this.IMAPServer = reader["IMAPServer"].ToString();
                    try
                    {
                        // IMAPPort has the same range and the same fallback of 0.
                        this.IMAPPort = Convert.ToInt16(reader["IMAPPort"].ToString());
                    }
                    catch
                    {
                        this.IMAPPort = 0;
                    }

                    this.SMTPServer = reader["SMTPServer"].ToString();
                    // SMTPPort uses the same conversion with no try. An empty, non-numeric or
                    // out-of-range value leaves FetchData with an exception, and the members after
                    // it stay unassigned.
                    this.SMTPPort = Convert.ToInt16(reader["SMTPPort"].ToString());
                    this.AttachmentStore = reader["AttachmentStore"].ToString();
                    this.SendMailUsingInternet = reader["SendMailUsingInternet"].ToString();

                    // The SMS and proxy settings are kept as text, including SMSProxyPort, which
                    // is not converted to a number here. DBNull in any of them becomes an empty
                    // string.
                    this.SMSProvider = reader["SMSProvider"].ToString();
                    this.SMSSubscriberID = reader["SMSSubscriberID"].ToString();
                    this.SMSSubscriberPwd = reader["SMSSubscriberPwd"].ToString();
                    this.SMSApiID = reader["SMSApiID"].ToString();
                    this.SMSUseProxy = reader["SMSUseProxy"].ToString();
                    this.SMSProxyAddress = reader["SMSProxyAddress"].ToString();
                    this.SMSProxyPort = reader["SMSProxyPort"].ToString();
                    this.SMSProxyUserName = reader["SMSProxyUserName"].ToString();
                    this.SMSProxyPassword = reader["SMSProxyPassword"].ToString();
                    this.BatchPeriod = reader["BatchPeriod"].ToString();
                    this.SMSCallback = reader["CallbackNo"].ToString();
                    // Convert.ToString returns an empty string for DBNull, the same result as
                    // calling ToString on the value.
                    this.PracticeName = Convert.ToString(reader["PracticeName"]);
                    // CurrencyID is converted with no guard. A DBNull value throws
                    // InvalidCastException and stops the read before the currency symbol and the
                    // contact details.
                    this.CurrencyID = Convert.ToInt32(reader["CurrencyID"]);
                    this.PracticeCurrencySymbol = Convert.ToString(reader["CurrencySymbol"]);

                    // The address id is converted only when its trimmed text is non-empty, so
                    // DBNull and blank text both give 0. A stored 17 passes the test and converts
                    // to 17.
                    if (reader["AddrID1"].ToString().Trim().Length > 0)
                        this.AddrID = Convert.ToInt32(reader["AddrID1"]);
                    else
                        this.AddrID = 0;

                    // The contact details and the VAT number are copied as text, with DBNull
                    // becoming an empty string.
                    this.Phone1 = Convert.ToString(reader["Phone1"]);
                    this.Phone2 = Convert.ToString(reader["Phone2"]);
                    this.Mobile1 = Convert.ToString(reader["Mobile1"]);
                    this.Mobile2 = Convert.ToString(reader["Mobile2"]);
                    this.Fax = Convert.ToString(reader["Fax"]);
                    this.Email1 = Convert.ToString(reader["Email1"]);
                    this.Email2 = Convert.ToString(reader["Email2"]);
                    this.Web = Convert.ToString(reader["Web"]);
                    this.Other1 = Convert.ToString(reader["Other1"]);
                    this.Other2 = Convert.ToString(reader["Other2"]);
                    this.PracticeVATNumber = Convert.ToString(reader["VATNumber"]);
                    // These flags are stored as text exactly as read. UseDept, UseRecJobs and
                    // UseDefJobs fill members with longer names.
                    this.NetToGross = reader["NetToGross"].ToString();
                    this.WIPStyle = Convert.ToString(reader["WIPStyle"]);
                    this.UseActivity = reader["UseActivity"].ToString();
                    this.UseOffice = reader["UseOffice"].ToString();
                    this.UseDepartment = reader["UseDept"].ToString();
                    this.UseManager = reader["UseManager"].ToString();
                    this.UseRecJob = reader["UseRecJobs"].ToString();
                    this.UseCostCentre = reader["UseCostCentre"].ToString();
                    this.UseQuotes = reader["UseQuotes"].ToString();

                    // AutoConvertProforma fills AutoConvertProformaOnceReceiptAllocated, and
                    // JOfficeSuffix fills strOfficeSufficOnJobCode. UseSkype is the only value
                    // trimmed in this group.
                    this.AutoConvertProformaOnceReceiptAllocated = reader["AutoConvertProforma"].ToString();
                    this.strEMailStatementstoAccountsDepartment = reader["EMailStatementstoAccountsDepartment"].ToString();
                    this.strAutoAddQuoteforNewJobs = reader["AutoAddQuoteforNewJobs"].ToString();
                    this.strPostTimeByJobOnly = reader["PostTimeByJobOnly"].ToString();
                    this.strOfficeSufficOnJobCode = reader["JOfficeSuffix"].ToString();
                    this.UseSkype = reader["UseSkype"].ToString().Trim();
                    this.UsePublishForDocument = reader["UsePublishForDocument"].ToString();
                    this.UseDefaultJob = reader["UseDefJobs"].ToString();

                    this.ShowClientWithJob = reader["ShowClientWithJob"].ToString();

                    // The four limit and budget actions are kept as text, taken from the columns
                    // named ...LimitExceeds and ...BudgetExceeds.
                    this.ActionOnWIPLimitExceeds = reader["WIPLimitExceeds"].ToString();
                    this.ActionOnFeesLimitExceeds = reader["FeesLimitExceeds"].ToString();
                    this.ActionOnWIPBudgetExceeds = reader["WIPBudgetExceeds"].ToString();
                    this.ActionOnFeesBudgetExceeds = reader["FeesBudgetExceeds"].ToString();

                    // CheckRecEntries fills GenerateRecEntries.
                    this.GenerateRecEntries = reader["CheckRecEntries"].ToString();
                    // The aged-period numbers and types are unguarded Convert.ToInt32 calls, so a
                    // DBNull in any of the six throws InvalidCastException and stops the read.
                    this.AgedDebtPrdNo = Convert.ToInt32(reader["AgedDebtPrdNo"]);
                    this.AgedDebtType = Convert.ToInt32(reader["AgedDebtType"]);
                    this.AgedCredPrdNo = Convert.ToInt32(reader["AgedCredPrdNo"]);
                    this.AgedCredType = Convert.ToInt32(reader["AgedCredType"]);
                    this.AgedWIPPrdNo = Convert.ToInt32(reader["AgedWIPPrdNo"]);
                    this.AgedWIPType = Convert.ToInt32(reader["AgedWIPType"]);
                    this.ZeroToChar = reader["ZeroToChar"].ToString();
                    this.strAutoInvoice = reader["AutoInvoice"].ToString();
                    this.strAutoAllocate = reader["AutoAllocate"].ToString();

                    this.strInvoiceType = reader["InvoiceType"].ToString();


                    // InvCrnDocPath fills DocumentLocation as text.
                    this.DocumentLocation = reader["InvCrnDocPath"].ToString();

                    this.strShowLinkedClientName = reader["ShowLinkedClientName"].ToString();

                    this.strAutoSubConAddress = reader["AutoSubConAddress"].ToString();

                    this.strVATOnPayment = reader["VATOnPayment"].ToString();
                    this.strVATOnReceipt = reader["VATOnReceipt"].ToString();

                    // Each numbering scheme below pairs a text prefix with a starting number. The
                    // number falls back to 0 when the column cannot be parsed, and the prefix
                    // becomes an empty string on DBNull.
                    this.IndExpPrefix = reader["IndExpPrefix"].ToString();
                    try
                    {
                        this.StartIndExpNo = int.Parse(reader["StartIndExpNo"].ToString());
                    }
                    catch
                    {
                        this.StartIndExpNo = 0;
                    }

                    this.BuildLodgAmt = reader["BuildLodgAmt"].ToString();

                    this.AutoLodgement = reader["AutoLodgement"].ToString();

                    // Lodgement numbering: AutoLodgement and the prefix are text, and
                    // StartLodgementNo falls back to 0 when its column is null, non-numeric or
                    // absent.
                    this.LodgementPrefix = reader["LodgementPrefix"].ToString();
                    try
                    {
                        this.StartLodgementNo = int.Parse(reader["StartLodgementNo"].ToString());
                    }
                    catch
                    {
                        this.StartLodgementNo = 0;
                    }


                    this.AutoReceipt = reader["AutoReceipt"].ToString();

                    // Receipt numbering mirrors lodgement numbering. The two PrefixDigit values
                    // below also fall back to 0.
                    this.ReceiptPrefix = reader["ReceiptPrefix"].ToString();
                    try
                    {
                        this.StartReceiptNo = int.Parse(reader["StartReceiptNo"].ToString());
                    }
                    catch
                    {
                        this.StartReceiptNo = 0;
                    }

                    try
                    {
                        // Convert.ToInt32 on the column text behaves like int.Parse: the "" from
                        // DBNull throws FormatException, which the catch turns into 0.
                        this.PrefixLodgementDigit = Convert.ToInt32(reader["PrefixLodgementDigit"].ToString());
                    }
                    catch
                    {
                        this.PrefixLodgementDigit = 0;
                    }

                    try
                    {
                        this.PrefixReceiptDigit = Convert.ToInt32(reader["PrefixReceiptDigit"].ToString());
                    }
                    catch
                    {
                        this.PrefixReceiptDigit = 0;
                    }


                    // The external-system names and data paths are copied as text, so an unset
                    // system is an empty string rather than null.
                    this.SAPSystem = reader["SAPSystem"].ToString();
                    this.SAPDataPath = reader["SAPDataPath"].ToString();

                    this.strCosecSystem = reader["CosecSystem"].ToString();
                    this.strCosecDataPath = reader["CosecDataPath"].ToString();
                    this.strAdestSystem = reader["AdestSystem"].ToString();
                    this.strAdestDataPath = reader["AdestDataPath"].ToString();
                    this.strXAPLSystem = reader["XAPLSystem"].ToString();
                    this.strXAPLDataPath = reader["XAPLDataPath"].ToString();


                    this.strGarrirelSystem = reader["GarrirelSystem"].ToString();



                    // INVUDatabase and INVUServer fill the members strDatabase and strServer.
                    this.strAdestTable = reader["AdestTable"].ToString();
                    this.strDatabase = reader["INVUDatabase"].ToString();
                    this.strServer = reader["INVUServer"].ToString();

                    // The IRIS system, server and database names are copied as text.
                    this.strIRISSystem = reader["IRISSystem"].ToString();
                    this.strIRISServer = reader["IRISServer"].ToString();
                    this.strIRISdatabase = reader["IRISDatabase"].ToString();

                    this.strPersonalTaxSystem = reader["PersonalTaxSystem"].ToString();
                    this.strPersonalTaxDataPath = reader["PersonalTaxDataPath"].ToString();
                    this.strPersonalTaxReturnPDFPath = reader["PersonalTaxReturnPDFPath"].ToString();

                    this.strCorporationTaxSystem = reader["CorporationTaxSystem"].ToString();
                    this.strCorporationTaxDataPath = reader["CorporationTaxDataPath"].ToString();

                    // TemplateFormat and the eight bill and credit-note template names are stored
                    // as text.
                    this.TemplateFormat = reader["TemplateFormat"].ToString();
                    this.BillStandWIPTemp = reader["BillStandWIPTemp"].ToString();
                    this.BillStandTemp = reader["BillStandTemp"].ToString();
                    this.BillProfWIPTemp = reader["BillProfWIPTemp"].ToString();
                    this.BillProfTemp = reader["BillProfTemp"].ToString();
                    this.CrNoteStandWIPTemp = reader["CrNoteStandWIPTemp"].ToString();
                    this.CrNoteStandTemp = reader["CrNoteStandTemp"].ToString();
                    this.CrNoteProfWIPTemp = reader["CrNoteProfWIPTemp"].ToString();
                    this.CrNoteProfTemp = reader["CrNoteProfTemp"].ToString();

                    // Each of these booleans is true only for the exact text "Yes". The comparison
                    // is case-sensitive and untrimmed, so "yes", "YES", "Yes " and DBNull all give
                    // false.
                    this.boolPassTimeSheet = (reader["PassAllTimeSheet"].ToString() == "Yes") ? true : false;
                    this.boolPassExpense = (reader["PassAllExpense"].ToString() == "Yes") ? true : false;
                    this.boolAutoSaveTimeSheet = (reader["AutoSaveTimeSheet"].ToString() == "Yes") ? true : false;

                    this.boolTSAlert = (reader["TSAlert"].ToString() == "Yes") ? true : false;
                    // TSFreq and TSTolerance stay as text and are not converted to numbers here.
                    this.strTSFreq = reader["TSFreq"].ToString();
                    this.strTSTolerance = reader["TSTolerance"].ToString();

                    this.boolAllowDrive = (reader["AllowDriveToClose"].ToString() == "Yes") ? true : false;
                    this.strWIP_CC_Mismatch = reader["WIP_CC_Mismatch"].ToString();
                    // An empty value, including one from DBNull, is replaced by "Ignore", so the
                    // member is not empty once a row has been read.
                    if (this.strWIP_CC_Mismatch == "") this.strWIP_CC_Mismatch = "Ignore";


                    // Only DBNull gets the default "0". A non-null empty string is kept as "",
                    // because the test looks at DBNull and not at the text.
                    if (!(reader["PrefixDigit"] == DBNull.Value))
                        this.strPrefixDigit = reader["PrefixDigit"].ToString(); else
                        this.strPrefixDigit = "0";

                    // These members are assigned only when the column is not DBNull; on DBNull
                    // they keep whatever they held before the call, with no default supplied. A
                    // non-null value that is not integer text still throws FormatException from
                    // Convert.ToInt32.
                    if (!(reader["DecimalAutoInvRecBill"] == DBNull.Value))
                        this.intDecimalAutoInvRecBill = Convert.ToInt32(reader["DecimalAutoInvRecBill"].ToString());

                    if (!(reader["AutoInvRecBill"] == DBNull.Value))
                        this.AutoInvRecBill = reader["AutoInvRecBill"].ToString();


                    if (!(reader["StaffCostCentreTime"] == DBNull.Value))
                        this.StaffCostCentreTime = reader["StaffCostCentreTime"].ToString();

                    if (!(reader["HideClosedClients"] == DBNull.Value))
                        this.strHideClosedClients = reader["HideClosedClients"].ToString();

                    if (!(reader["HideClosedSuppliers"] == DBNull.Value))
                        this.strHideClosedSuppliers = reader["HideClosedSuppliers"].ToString();

                    if (!(reader["HideClosedJobs"] == DBNull.Value))
                        this.strHideClosedJobs = reader["HideClosedJobs"].ToString();

                    // A DBNull leaves boolUseStandardReports unchanged. Any non-null value other
                    // than "Yes" sets it to false.
                    if (!(reader["UseStandardReports"] == DBNull.Value))
                        this.boolUseStandardReports = (reader["UseStandardReports"].ToString() == "Yes") ? true : false;


                    if (reader["StatementMessage"].ToString().Length > 0)
                        this.strStatementMessage = reader["StatementMessage"].ToString();
                    else
                        this.strStatementMessage = "";
                    // The twelve strStatementMessage members are cleared to empty strings on every
                    // row, before the StatementMessage1 to StatementMessage12 members are assigned
                    // below.
                    this.strStatementMessage1 = "";
                    this.strStatementMessage2 = "";
                    this.strStatementMessage3 = "";
                    this.strStatementMessage4 = "";
                    this.strStatementMessage5 = "";
                    this.strStatementMessage6 = "";
                    this.strStatementMessage7 = "";
                    this.strStatementMessage8 = "";
                    this.strStatementMessage9 = "";
                    this.strStatementMessage10 = "";
                    this.strStatementMessage11 = "";
                    this.strStatementMessage12 = "";

                    // Each StatementMessageN member is assigned only when its column text is
                    // non-empty. An empty or DBNull column leaves StatementMessageN as it was,
                    // while the matching strStatementMessageN member has already been cleared
                    // above.
                    if (reader["StatementMessage1"].ToString().Length > 0)
                    {
                        this.StatementMessage1 = reader["StatementMessage1"].ToString();
                    }
                    if (reader["StatementMessage2"].ToString().Length > 0)
                    {
                        this.StatementMessage2 = reader["StatementMessage2"].ToString();
                    }
                    if (reader["StatementMessage3"].ToString().Length > 0)
                    {
                        this.StatementMessage3 = reader["StatementMessage3"].ToString();
                    }
                    if (reader["StatementMessage4"].ToString().Length > 0)
                    {
                        this.StatementMessage4 = reader["StatementMessage4"].ToString();
                    }
                    if (reader["StatementMessage5"].ToString().Length > 0)
                    {
                        this.StatementMessage5 = reader["StatementMessage5"].ToString();
                    }
                    if (reader["StatementMessage6"].ToString().Length > 0)
                    {
                        this.StatementMessage6 = reader["StatementMessage6"].ToString();
                    }
                    if (reader["StatementMessage7"].ToString().Length > 0)
                    {
                        this.StatementMessage7 = reader["StatementMessage7"].ToString();
                    }
                    if (reader["StatementMessage8"].ToString().Length > 0)
                    {
                        this.StatementMessage8 = reader["StatementMessage8"].ToString();
                    }
                    if (reader["StatementMessage9"].ToString().Length > 0)
                    {
                        this.StatementMessage9 = reader["StatementMessage9"].ToString();
                    }
                    if (reader["StatementMessage10"].ToString().Length > 0)
                    {
                        this.StatementMessage10 = reader["StatementMessage10"].ToString();
                    }
                    if (reader["StatementMessage11"].ToString().Length > 0)
                    {
                        this.StatementMessage11 = reader["StatementMessage11"].ToString();
                    }
                    if (reader["StatementMessage12"].ToString().Length > 0)
                    {
                        this.StatementMessage12 = reader["StatementMessage12"].ToString();
                    }

                    // boolUseUserDefinedReports keeps its earlier value on DBNull.
                    // boolShowWIPWarning below defaults to true and boolTSWeekDiaryFormat to
                    // false.
                    if (!(reader["UseUserDefinedReports"] == DBNull.Value))
                        this.boolUseUserDefinedReports = (reader["UseUserDefinedReports"].ToString() == "Yes") ? true : false;

                    if (!(reader["ShowWIPWarning"] == DBNull.Value))
                        this.boolShowWIPWarning = (reader["ShowWIPWarning"].ToString() == "Yes") ? true : false;
                    else
                        this.boolShowWIPWarning = true;

                    if (!(reader["TSWeekDiaryFormat"] == DBNull.Value))
                        this.boolTSWeekDiaryFormat = (reader["TSWeekDiaryFormat"].ToString() == "Yes") ? true : false;
                    else
                        this.boolTSWeekDiaryFormat = false;

                    // From here a DBNull column gets a fixed default instead of keeping the
                    // earlier value. The defaults are "Ask" for the proforma and WIP alerts, "WIP
                    // Description" for the WIP note, and "No" for the billing switches. An empty
                    // but non-null string is kept as empty.
                    if (!(reader["ProformaAlert"] == DBNull.Value))
                        this.strProformaAlert = reader["ProformaAlert"].ToString();
                    else
                        this.strProformaAlert = "Ask";

                    if (!(reader["IgnoreWIPAlert"] == DBNull.Value))
                        this.strIgnoreWIPAlert = reader["IgnoreWIPAlert"].ToString();
                    else
                        this.strIgnoreWIPAlert = "Ask";

                    if (!(reader["WIPDescNote"] == DBNull.Value))
                        this.strWIPDescNote = reader["WIPDescNote"].ToString();
                    else
                        this.strWIPDescNote = "WIP Description";

                    if (!(reader["WordWrap"] == DBNull.Value))
                        this.strWordWrap = reader["WordWrap"].ToString();
                    else
                        this.strWordWrap = "No";

                    if (!(reader["DraftBilling"] == DBNull.Value))
                        this.strDraftBilling = reader["DraftBilling"].ToString();
                    else
                        this.strDraftBilling = "No";

                    if (!(reader["Review"] == DBNull.Value))
                        this.strReview = reader["Review"].ToString();
                    else
                        this.strReview = "No";

                    if (!(reader["Approve"] == DBNull.Value))
                        this.strApprove = reader["Approve"].ToString();
                    else
                        this.strApprove = "No";

                    if (!(reader["AutoNumDraftBills"] == DBNull.Value))
                        this.strAutoNumDraftBills = reader["AutoNumDraftBills"].ToString();
                    else
                        this.strAutoNumDraftBills = "No";


                    // The value is trimmed, so " Yes " is stored as "Yes". It fills
                    // RefNoMandetoryInBillCrn.
                    if (!(reader["RefNoMandatoryinBillCrn"] == DBNull.Value))
                        this.RefNoMandetoryInBillCrn = reader["RefNoMandatoryinBillCrn"].ToString().Trim();
                    else
                        this.RefNoMandetoryInBillCrn = "No";

                    // ArchiveDocPath fills ArchiveDocumentLocation. The two same-sequence switches
                    // below are trimmed.
                    this.ArchiveDocumentLocation = reader["ArchiveDocPath"].ToString();

                    this.UseSameSequenceBCRN = reader["SameSequenceForBillCRN"].ToString().Trim();

                    this.UseSameSequencePurchaseBCRN = reader["SameSequenceForPurchaseBillCRN"].ToString().Trim();

                    // The LF connection details, including LFPassword, are copied as text into the
                    // strLF members.
                    this.strLFServer = reader["LFServer"].ToString();
                    this.strLFDatabase = reader["LFDatabase"].ToString();
                    this.strLFUser = reader["LFUserName"].ToString();
                    this.strLFPassword = reader["LFPassword"].ToString();
                    this.strLFTable = reader["LFTable"].ToString();

                    if (!(reader["PostProspectWIP"] == DBNull.Value))
                        this.PostProspectWIP = reader["PostProspectWIP"].ToString().Trim();
                    else
                        this.PostProspectWIP = "No";

                    // The call prefixes default to "9" only when the column is DBNull. The stored
                    // text is trimmed, so "  0 " becomes "0".
                    if (!(reader["IncomingCallPrefix"] == DBNull.Value))
                        this.IncomingCallPrefix = reader["IncomingCallPrefix"].ToString().Trim();
                    else
                        this.IncomingCallPrefix = "9";

                    if (!(reader["OutgoingCallPrefix"] == DBNull.Value))
                        this.OutgoingCallPrefix = reader["OutgoingCallPrefix"].ToString().Trim();
                    else
                        this.OutgoingCallPrefix = "9";

                    // MinPhoneNoLength falls back to 6 on DBNull. It also falls back to 6 when a
                    // non-null value cannot be converted to Int32, for example the text "six" or a
                    // number outside the Int32 range.
                    if (!(reader["MinPhoneNoLength"] == DBNull.Value))
                    {
                        try
                        {
                            this.MinPhoneNoLength = Convert.ToInt32(reader["MinPhoneNoLength"]);
                        }
                        catch
                        {
                            this.MinPhoneNoLength = 6;
                        }
                    }
                    else
                        this.MinPhoneNoLength = 6;

                    // The country and area codes are trimmed, and default to empty strings on
                    // DBNull.
                    if (!(reader["PhoneCountryCode"] == DBNull.Value))
                        this.PhoneCountryCode = reader["PhoneCountryCode"].ToString().Trim();
                    else
                        this.PhoneCountryCode = "";

                    if (!(reader["PhoneAreaCode"] == DBNull.Value))
                        this.PhoneAreaCode = reader["PhoneAreaCode"].ToString().Trim();
                    else
                        this.PhoneAreaCode = "";

                    // These switches are trimmed and default to "No" on DBNull. The exceptions are
                    // AutoAddSubContact, which defaults to "Never", and DeriveWebAddress, which
                    // defaults to "Yes".
                    if (!(reader["IsPYearAsBase"] == DBNull.Value))
                        this.IsPYearAsBase = reader["IsPYearAsBase"].ToString().Trim();
                    else
                        this.IsPYearAsBase = "No";

                    if (!(reader["IsPostCodeLastLine"] == DBNull.Value))
                        this.IsPostCodeLastLine = reader["IsPostCodeLastLine"].ToString().Trim();
                    else
                        this.IsPostCodeLastLine = "No";

                    if (!(reader["UseAddressLink"] == DBNull.Value))
                        this.UseAddressLink = reader["UseAddressLink"].ToString().Trim();
                    else
                        this.UseAddressLink = "No";

                    if (!(reader["AutoAddSubContact"] == DBNull.Value))
                        this.AutoAddSubContact = reader["AutoAddSubContact"].ToString().Trim();
                    else
                        this.AutoAddSubContact = "Never";

                    if (!(reader["DeriveWebAddress"] == DBNull.Value))
                        this.DeriveWebAddress = reader["DeriveWebAddress"].ToString().Trim();
                    else
                        this.DeriveWebAddress = "Yes";

                    if (!(reader["UseCommFolders"] == DBNull.Value))
                        this.UseCommFolders = reader["UseCommFolders"].ToString().Trim();
                    else
                        this.UseCommFolders = "No";


                    // Kept as one trimmed string, or an empty string on DBNull.
                    if (!(reader["PHolidaySelCountries"] == DBNull.Value))
                        this.PHolidaySelCountries = reader["PHolidaySelCountries"].ToString().Trim();
                    else
                        this.PHolidaySelCountries = "";

                    // BankRecExcel and VATReturnExcel are stored as text.
                    this.BankRecExcel = reader["BankRecExcel"].ToString();
                    this.VATReturnExcel = reader["VATReturnExcel"].ToString();

                    // Each mail-merge group (client, contact, prospect and supplier) reads text
                    // flags and paths plus integer positions. A DBNull position becomes 0. A
                    // non-null value that is not integer text, including an empty string, throws
                    // FormatException from Convert.ToInt32 and stops the read.
                    this.AutoSaveClientMMerge = reader["AutoSaveClientMMerge"].ToString();
                    this.UseClientMMergeCommPath = reader["UseClientMMergeCommPath"].ToString();
                    this.ClientMMergeRootPath = reader["ClientMMergeRootPath"].ToString();
                    if (!(reader["ClientMMergeCodePos"] == DBNull.Value))
                        this.ClientMMergeCodePos = Convert.ToInt32(reader["ClientMMergeCodePos"].ToString());
                    else
                        this.ClientMMergeCodePos = 0;
                    if (!(reader["ClientMMergeNamePos"] == DBNull.Value))
                        this.ClientMMergeNamePos = Convert.ToInt32(reader["ClientMMergeNamePos"].ToString());
                    else
                        this.ClientMMergeNamePos = 0;
                    this.ClientMMergeSubFolderPath = reader["ClientMMergeSubFolderPath"].ToString();
                    this.ClientMMergeAddDate = reader["ClientMMergeAddDate"].ToString();

                    this.AutoSaveContactMMerge = reader["AutoSaveContactMMerge"].ToString();
                    this.UseContactMMergeCommPath = reader["UseContactMMergeCommPath"].ToString();
                    this.ContactMMergeRootPath = reader["ContactMMergeRootPath"].ToString();
                    // The contact group has a name position but no code position.
                    if (!(reader["ContactMMergeNamePos"] == DBNull.Value))
                        this.ContactMMergeNamePos = Convert.ToInt32(reader["ContactMMergeNamePos"].ToString());
                    else
                        this.ContactMMergeNamePos = 0;
                    this.ContactMMergeSubFolderPath = reader["ContactMMergeSubFolderPath"].ToString();
                    this.ContactMMergeAddDate = reader["ContactMMergeAddDate"].ToString();

                    this.AutoSaveProspectMMerge = reader["AutoSaveProspectMMerge"].ToString();
                    this.UseProspectMMergeCommPath = reader["UseProspectMMergeCommPath"].ToString();
                    this.ProspectMMergeRootPath = reader["ProspectMMergeRootPath"].ToString();
                    if (!(reader["ProspectMMergeCodePos"] == DBNull.Value))
                        this.ProspectMMergeCodePos = Convert.ToInt32(reader["ProspectMMergeCodePos"].ToString());
                    else
                        this.ProspectMMergeCodePos = 0;
                    if (!(reader["ProspectMMergeNamePos"] == DBNull.Value))
                        this.ProspectMMergeNamePos = Convert.ToInt32(reader["ProspectMMergeNamePos"].ToString());
                    else
                        this.ProspectMMergeNamePos = 0;
                    this.ProspectMMergeSubFolderPath = reader["ProspectMMergeSubFolderPath"].ToString();
                    this.ProspectMMergeAddDate = reader["ProspectMMergeAddDate"].ToString();

                    this.AutoSaveSupplierMMerge = reader["AutoSaveSupplierMMerge"].ToString();
                    this.UseSupplierMMergeCommPath = reader["UseSupplierMMergeCommPath"].ToString();
                    this.SupplierMMergeRootPath = reader["SupplierMMergeRootPath"].ToString();
                    if (!(reader["SupplierMMergeCodePos"] == DBNull.Value))
                        this.SupplierMMergeCodePos = Convert.ToInt32(reader["SupplierMMergeCodePos"].ToString());
                    else
                        this.SupplierMMergeCodePos = 0;
                    if (!(reader["SupplierMMergeNamePos"] == DBNull.Value))
                        this.SupplierMMergeNamePos = Convert.ToInt32(reader["SupplierMMergeNamePos"].ToString());
                    else
                        this.SupplierMMergeNamePos = 0;
                    this.SupplierMMergeSubFolderPath = reader["SupplierMMergeSubFolderPath"].ToString();
                    this.SupplierMMergeAddDate = reader["SupplierMMergeAddDate"].ToString();

                    // These three flags are stored as text with no default.
                    this.UseBillParagraphDataEntry = reader["UseBillParagraphDataEntry"].ToString();
                    this.ShowBillRTFReadOnly = reader["ShowBillRTFReadOnly"].ToString();
                    this.UserCanChangePassword = reader["UserCanChangePassword"].ToString();

                    // From here each flag uses a two-step default: DBNull, empty or
                    // whitespace-only text gives the default, and any other text is kept
                    // untrimmed. Example: " Yes" is stored as " Yes", while "   " becomes "No".
                    if (!(reader["EnhancedLinkedClientFunction"] == DBNull.Value))
                    {
                        if (reader["EnhancedLinkedClientFunction"].ToString().Trim() != "")
                            this.EnhancedLinkedClientFunction = reader["EnhancedLinkedClientFunction"].ToString();
                        else
                            this.EnhancedLinkedClientFunction = "No";
                    }
                    else
                        this.EnhancedLinkedClientFunction = "No";

                    if (!(reader["KeepContact1InMailMerge"] == DBNull.Value))
                    {
                        if (reader["KeepContact1InMailMerge"].ToString().Trim() != "")
                            this.KeepContact1InMailMerge = reader["KeepContact1InMailMerge"].ToString();
                        else
                            this.KeepContact1InMailMerge = "No";
                    }
                    else
                        this.KeepContact1InMailMerge = "No";

                    // AutoRecovery defaults to "Yes" instead of "No".
                    if (!(reader["AutoRecovery"] == DBNull.Value))
                    {
                        if (reader["AutoRecovery"].ToString().Trim() != "")
                            this.AutoRecovery = reader["AutoRecovery"].ToString();
                        else
                            this.AutoRecovery = "Yes";
                    }
                    else
                        this.AutoRecovery = "Yes";

                    // DeletedFeesLog fills DeletedFeeslog, a member name that differs from the
                    // column only in letter case.
                    if (!(reader["DeletedFeesLog"] == DBNull.Value))
                    {
                        if (reader["DeletedFeesLog"].ToString().Trim() != "")
                            this.DeletedFeeslog = reader["DeletedFeesLog"].ToString();
                        else
                            this.DeletedFeeslog = "No";
                    }
                    else
                        this.DeletedFeeslog = "No";

                    // DonotCopyAddrJobs and the four folder-creation switches that follow default
                    // to "No" under the same blank-or-DBNull rule.
                    if (!(reader["DonotCopyAddrJobs"] == DBNull.Value))
                    {
                        if (reader["DonotCopyAddrJobs"].ToString().Trim() != "")
                            this.DonotCopyAddrJobs = reader["DonotCopyAddrJobs"].ToString();
                        else
                            this.DonotCopyAddrJobs = "No";
                    }
                    else
                        this.DonotCopyAddrJobs = "No";

                    if (!(reader["DonotCreateClientMMergeFolder"] == DBNull.Value))
                    {
                        if (reader["DonotCreateClientMMergeFolder"].ToString().Trim() != "")
                            this.DonotCreateClientMMergeFolder = reader["DonotCreateClientMMergeFolder"].ToString();
                        else
                            this.DonotCreateClientMMergeFolder = "No";
                    }
                    else
                        this.DonotCreateClientMMergeFolder = "No";

                    if (!(reader["DonotCreateContactMMergeFolder"] == DBNull.Value))
                    {
                        if (reader["DonotCreateContactMMergeFolder"].ToString().Trim() != "")
                            this.DonotCreateContactMMergeFolder = reader["DonotCreateContactMMergeFolder"].ToString();
                        else
                            this.DonotCreateContactMMergeFolder = "No";
                    }
                    else
                        this.DonotCreateContactMMergeFolder = "No";

                    if (!(reader["DonotCreateProspectMMergeFolder"] == DBNull.Value))
                    {
                        if (reader["DonotCreateProspectMMergeFolder"].ToString().Trim() != "")
                            this.DonotCreateProspectMMergeFolder = reader["DonotCreateProspectMMergeFolder"].ToString();
                        else
                            this.DonotCreateProspectMMergeFolder = "No";
                    }
                    else
                        this.DonotCreateProspectMMergeFolder = "No";

                    if (!(reader["DonotCreateSupplierMMergeFolder"] == DBNull.Value))
                    {
                        if (reader["DonotCreateSupplierMMergeFolder"].ToString().Trim() != "")
                            this.DonotCreateSupplierMMergeFolder = reader["DonotCreateSupplierMMergeFolder"].ToString();
                        else
                            this.DonotCreateSupplierMMergeFolder = "No";
                    }
                    else
                        this.DonotCreateSupplierMMergeFolder = "No";

                    if (!(reader["UseReceiptOnly"] == DBNull.Value))
                    {
                        if (reader["UseReceiptOnly"].ToString().Trim() != "")
                            this.UseReceiptOnly = reader["UseReceiptOnly"].ToString();
                        else
                            this.UseReceiptOnly = "No";
                    }
                    else
                        this.UseReceiptOnly = "No";

                    // SuppressWIPAllocBillBackRep fills SuppressWIPAllocationinBillBackingReport.
                    if (!(reader["SuppressWIPAllocBillBackRep"] == DBNull.Value))
                    {
                        if (reader["SuppressWIPAllocBillBackRep"].ToString().Trim() != "")
                            this.SuppressWIPAllocationinBillBackingReport = reader["SuppressWIPAllocBillBackRep"].ToString();
                        else
                            this.SuppressWIPAllocationinBillBackingReport = "No";
                    }
                    else
                        this.SuppressWIPAllocationinBillBackingReport = "No";

                    // Both PDF e-mail switches default to "Yes".
                    if (!(reader["EmailStatementPDF"] == DBNull.Value))
                    {
                        if (reader["EmailStatementPDF"].ToString().Trim() != "")
                            this.EmailStatementPDF = reader["EmailStatementPDF"].ToString();
                        else
                            this.EmailStatementPDF = "Yes";
                    }
                    else
                        this.EmailStatementPDF = "Yes";

                    if (!(reader["EmailBillPDF"] == DBNull.Value))
                    {
                        if (reader["EmailBillPDF"].ToString().Trim() != "")
                            this.EmailBillPDF = reader["EmailBillPDF"].ToString();
                        else
                            this.EmailBillPDF = "Yes";
                    }
                    else
                        this.EmailBillPDF = "Yes";

                    // The interest-calculation and invoice-suffix switches default to "No" when
                    // blank or DBNull.
                    if (!(reader["UseInterestCalculation"] == DBNull.Value))
                    {
                        if (reader["UseInterestCalculation"].ToString().Trim() != "")
                            this.UseInterestCalculation = reader["UseInterestCalculation"].ToString();
                        else
                            this.UseInterestCalculation = "No";
                    }
                    else
                        this.UseInterestCalculation = "No";

                    if (!(reader["UseInvoiceGenSuffix"] == DBNull.Value))
                    {
                        if (reader["UseInvoiceGenSuffix"].ToString().Trim() != "")
                            this.UseInvoiceGenSuffix = reader["UseInvoiceGenSuffix"].ToString();
                        else
                            this.UseInvoiceGenSuffix = "No";
                    }
                    else
                        this.UseInvoiceGenSuffix = "No";

                    // The interest settings use the keep-previous rule: a DBNull, unconvertible or
                    // absent column leaves the member as it was. InterestRate and PostWhenIntOver
                    // are doubles, so a value such as 1.75 keeps its fraction; the others are
                    // Int32.
                    try
                    {
                        this.NomForIntCharged = Convert.ToInt32(reader["NomForIntCharged"]);
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.VATForIntCharged = Convert.ToInt32(reader["VATForIntCharged"]);
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.InterestRate = Convert.ToDouble(reader["InterestRate"]);
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.PostWhenIntOver = Convert.ToDouble(reader["PostWhenIntOver"]);
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.MinCreditTerms = Convert.ToInt32(reader["MinCreditTerms"]);
                    }
                    catch
                    {
                    }
                    // The footer columns are copied with Convert.ToString and no guard, so DBNull
                    // gives an empty string rather than an exception.
                    this.strFooterText = Convert.ToString(reader["FooterText"]);
                    this.strFooterTextHTML = Convert.ToString(reader["FooterTextHTML"]);
                    this.strUseGlobalFooter = Convert.ToString(reader["UseGlobalFooter"]);
                    // Convert.ToString does not throw on DBNull, so this try matters when the
                    // TurnOffSuspenseCostCentreAlert column is absent. The member then keeps its
                    // earlier value.
                    try
                    {
                        this.TurnOffSuspenseCostCentreAlert = Convert.ToString(reader["TurnOffSuspenseCostCentreAlert"]);
                    }
                    catch
                    {
                    }

                    // FeesJournalinInterestCalc and IsMTDCCRepresent end the row with the same
                    // blank-or-DBNull-to-"No" rule.
                    if (!(reader["FeesJournalinInterestCalc"] == DBNull.Value))
                    {
                        if (reader["FeesJournalinInterestCalc"].ToString().Trim() != "")
                            this.FeesJournalinInterestCalc = reader["FeesJournalinInterestCalc"].ToString();
                        else
                            this.FeesJournalinInterestCalc = "No";
                    }
                    else
                        this.FeesJournalinInterestCalc = "No";

                    if (!(reader["IsMTDCCRepresent"] == DBNull.Value))
                    {
                        if (reader["IsMTDCCRepresent"].ToString().Trim() != "")
                            this.IsMTDCCRepresent = reader["IsMTDCCRepresent"].ToString();
                        else
                            this.IsMTDCCRepresent = "No";
                    }
                    else
                        this.IsMTDCCRepresent = "No";
                }
                // These steps run only when every row was read without an exception. The reader is
                // closed before the cursor is reset and the command disposed. The finally block
                // then calls Close again, which has no effect on a reader that is already closed.
                reader.Close();
                //Reset Cursor
                Cursor.Current = Cursors.Default;
                command.Dispose();
            }
            catch (SqlException e)
            {
                // On a SqlException, members assigned before the failure keep their new values and
                // the rest keep their old ones. The wait cursor is not reset.
                this.ErrorMsg = e.ToString();
                // The command is disposed here as well, because the dispose on the normal path is
                // skipped when the exception interrupts the read.
                command.Dispose();
            }
            finally
            {
                // Runs after the normal path and after any exception, caught or not. The null test
                // covers a failure in Open or ExecuteReader, when no reader exists yet.
                if (reader != null)
                    reader.Close();
            }
        }
    }
}
