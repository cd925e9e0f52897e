/*
 * Loads a posted fees journal or currency adjustment and looks up its defaults in the database,
 * then keeps allocation and balance figures in step during posting. The read methods share one
 * connection and open it only when it is closed. They fill the class's fields, such as ClientID,
 * JobID, VATID, VATCode, VATRate and AnalysisID. They report SQL failures by putting the exception
 * text in ErrorMsg instead of throwing. GetDefaultAnalysis and GetDefaultVAT read ClientID and
 * JobID, SetVATCodeRate reads VATID, and GetVATID reads VATCode and VATRate, so those fields must
 * be set first. The update methods run their commands on SQLTran, which must already be open on
 * the same connection, and the allocation updates roll that transaction back themselves when a
 * statement fails.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class FeesJournal
    {
        //function for fetching data for operation
        public bool FetchData()
        {
            // Declared before the try so the catch can close it when ExecuteReader succeeded but a
            // later read failed; it stays null if the query never ran.
            SqlDataReader dtrdFees = null;
            Cursor.Current = Cursors.WaitCursor;
            string strSQLQuery = "SELECT J.ID, J.TRANID, J.DOCNO, J.REFNO, J.TRANDATE, J.PERIODNO, PD.PERIODDESC,";
            strSQLQuery += "J.TRANTYPE, J.TRANSUBTYPE, J.CLIENTID, J.JOBID, J.NOMINALID,";
            strSQLQuery += "J.ANALYSISID, J.DEBIT, J.CREDIT, J.NETAMOUNT, J.VATAMOUNT,";
            strSQLQuery += "J.GROSSAMOUNT, J.NARRATION, J.PURPOSE, J.ALLOCAMOUNT,";
            strSQLQuery += "J.CREATEDON, J.CREATEDBY, V.CODE AS VATCODE,";
            strSQLQuery += "V.RATE AS VATRATE, J.YEARFLAG,J.CONVERSIONRATE, ";
            strSQLQuery += "J.CONVDEBIT, J.CONVCREDIT,J.CONVNETAMOUNT,J.CONVVATAMOUNT,";
            strSQLQuery += "J.CONVGROSSAMOUNT, J.CONVGROSSAMOUNT1 ";
            strSQLQuery += "FROM JOURNAL J ";
            strSQLQuery += "LEFT JOIN VATRATE V ON (J.VATID = V.ID) ";
            strSQLQuery += "LEFT JOIN PERIODSDATE PD ON J.PERIODNO = PD.PERIODNO ";
            // strFromPosting picks the transaction type: only the exact text "Currency Adjustment"
            // selects adjustments, and any other value, null included, reads a fees journal.
            if (strFromPosting == "Currency Adjustment")
                strSQLQuery += "WHERE J.TRANID=@TRANID AND J.TRANTYPE='Currency Adjustment' ";
            else
                strSQLQuery += "WHERE J.TRANID=@TRANID AND J.TRANTYPE='Fees Journal' ";
            // Rows are limited to the Master Control row of the transaction, so its values become
            // the journal's header fields; if several rows matched, the last one read would win.
            strSQLQuery += "AND J.TRANSUBTYPE = 'Master Control' ";
            // The connection is opened only when it is closed; an open connection is reused, and
            // this method closes it again on both exit paths.
            if (this.Connection.State == System.Data.ConnectionState.Closed) { this.Connection.Open(); }
            SqlCommand dcmdFees = new SqlCommand(strSQLQuery, this.Connection);
            try
            {
                // TranID is bound as an Int parameter rather than pasted into the SQL text.
                dcmdFees.Parameters.Add(new SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                dcmdFees.Parameters["@TRANID"].Value = this.TranID;
                dtrdFees = dcmdFees.ExecuteReader();
                while (dtrdFees.Read())
                {
                    if (dtrdFees["TranSubType"].ToString() == "Master Control")
                    {
                        // These columns are converted through ToString, so a NULL in any of them
                        // becomes an empty string and Convert.ToInt32 throws a FormatException,
                        // which the SqlException catch below does not handle.
                        ID = Convert.ToInt32(dtrdFees["ID"].ToString());
                        ClientID = Convert.ToInt32(dtrdFees["ClientID"].ToString());
                        JobID = Convert.ToInt32(dtrdFees["JobID"].ToString());
                        TranType = "Fees Journal";
                        AnalysisID = Convert.ToInt32(dtrdFees["ANALYSISID"].ToString());
                        VATAmount = Convert.ToDouble(dtrdFees["VATAmount"].ToString());
                        // The VAT columns come from a LEFT JOIN, so a journal whose VATID has no
                        // VATRATE row gives NULL here and the earlier VATCode and VATRate are
                        // kept.
                        if (dtrdFees["VATCode"] != System.DBNull.Value)
                            VATCode = dtrdFees["VATCode"].ToString();
                        if (dtrdFees["VATRate"] != System.DBNull.Value)
                            VATRate = Convert.ToDouble(dtrdFees["VATRate"].ToString());
                        DocNo = dtrdFees["DocNo"].ToString();
                        RefNo = dtrdFees["REFNO"].ToString();
                        Narration = dtrdFees["Narration"].ToString();
                        // A NULL date becomes DateTime.MinValue, because that is what
                        // Convert.ToDateTime(null) returns.
                        if (dtrdFees["TranDate"] == System.DBNull.Value)
                            TranDate = Convert.ToDateTime(null); //Pass dtrdFees["TranDate"]=0 gives a error.
                        else
                            TranDate = Convert.ToDateTime(dtrdFees["TranDate"]);
                        ConversionRate = Convert.ToDouble(dtrdFees["CONVERSIONRATE"].ToString());
                        // PeriodNo is converted from the raw column value, not from a string, so a
                        // NULL here makes Convert.ToInt32 throw an InvalidCastException.
                        PeriodNo = Convert.ToInt32(dtrdFees["PeriodNo"]);
                        // YearFlag "C" marks a current-year entry. Any other value is shown as
                        // Previous Year and stored as "L", and that includes NULL, which
                        // Convert.ToString turns into an empty string.
                        if (Convert.ToString(dtrdFees["YearFlag"]) == "C")
                        {
                            // Period 9999 is labelled Future Period instead of using a PERIODSDATE
                            // description; a current-year row with PeriodNo 3 instead shows the
                            // PeriodDesc joined for period 3.
                            if (PeriodNo == 9999)
                                PeriodDesc = "Future Period";
                            else
                                PeriodDesc = Convert.ToString(dtrdFees["PeriodDesc"]);
                            strYearFlag = "C";
                        }
                        else
                        {
                            PeriodDesc = "Previous Year";
                            strYearFlag = "L";
                        }
                        dblAllocAmount = Convert.ToDouble(dtrdFees["ALLOCAMOUNT"].ToString());
                        GrossAmount = Double.Parse(dtrdFees["GROSSAMOUNT"].ToString());
                        NetAmount = Double.Parse(dtrdFees["NETAMOUNT"].ToString());
                        CreatedBy = int.Parse(dtrdFees["CREATEDBY"].ToString());
                        CreatedOn = DateTime.Parse(dtrdFees["CREATEDON"].ToString());
                        // The converted-currency amounts pass their string form through
                        // SetDoubleValue, unlike the amounts above, which are parsed directly and
                        // throw on an empty string.
                        ConvDebit = this.SetDoubleValue(dtrdFees["CONVDEBIT"].ToString());
                        ConvCredit = this.SetDoubleValue(dtrdFees["CONVCREDIT"].ToString());
                        ConvNetAmount = this.SetDoubleValue(dtrdFees["CONVNETAMOUNT"].ToString());
                        ConvVATAmount = this.SetDoubleValue(dtrdFees["CONVVATAMOUNT"].ToString());
                        ConvGrossAmount = this.SetDoubleValue(dtrdFees["CONVGROSSAMOUNT"].ToString());
                        ConvGrossAmount1 = this.SetDoubleValue(dtrdFees["CONVGROSSAMOUNT1"].ToString());
                    }
                    else if (dtrdFees["TranSubType"].ToString() == "Analysis" && int.Parse(dtrdFees["NOMINALID"].ToString()) == VATControlID)
                    {
                        VATAmount += Double.Parse(dtrdFees["VATAmount"].ToString());
                        VATID = int.Parse(dtrdFees["VATID"].ToString());
                        VATCode = dtrdFees["VATCode"].ToString();
                        VATRate = Double.Parse(dtrdFees["VATRate"].ToString());
                    }
                    //To change text of special fees journals
                    if (Convert.ToString(dtrdFees["Purpose"]) == "OpBal(Dr)NoVAT")
                        Purpose = "Op. Bal (Dr.) without VAT";
                    else if (Convert.ToString(dtrdFees["Purpose"]) == "OpBal(Cr)NoVAT")
                        Purpose = "Op. Bal (Cr.) without VAT";
                    else
                        Purpose = Convert.ToString(dtrdFees["Purpose"]);
                }
                // The reader is closed before the connection so the connection is released
                // cleanly; the connection is then closed even if it was already open when the
                // method began.
                dtrdFees.Close();
                dcmdFees.Dispose();
                dcmdFees = null;
                this.Connection.Close();
                //function to fetch the Journal allocated amount from Allocation table
                //and store the values in the dt
                if (strFromPosting != "Currency Adjustment")
                    JournalAllocDataTable = GetJournalAllocAmount();
                // By this point JournalAllocDataTable has been refilled for fees journals only,
                // while a currency adjustment keeps whatever table was there before.
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException oExcep)
            {
                // On a SqlException the full exception text is kept in ErrorMsg and false is
                // returned; fields assigned before the failure keep their new values.
                ErrorMsg = oExcep.ToString();
                // dtrdFees is still null if ExecuteReader itself failed, so it is checked before
                // closing.
                if (dtrdFees != null) dtrdFees.Close();
                dcmdFees.Dispose();
                dcmdFees = null;
                this.Connection.Close();
                return false;
            }
        }

        //function to get VATID
        public void GetVATID()
        {
            Cursor.Current = Cursors.WaitCursor;
            string strSQLQuery = "";
            // Finds the VATRATE row matching both the current VATCode and VATRate, so both fields
            // must be set before the call.
            strSQLQuery = "SELECT ID FROM VATRATE WHERE RATE=@RATE AND CODE=@CODE";

            if (this.Connection.State == System.Data.ConnectionState.Closed) { this.Connection.Open(); }
            SqlCommand dcmd = new SqlCommand(strSQLQuery, this.Connection);
            SqlDataReader dtrd = null;
            try
            {
                dcmd.Parameters.Add(new SqlParameter("@CODE", System.Data.SqlDbType.VarChar));
                dcmd.Parameters.Add(new SqlParameter("@RATE", System.Data.SqlDbType.Decimal));
                dcmd.Parameters["@CODE"].Value = VATCode;
                dcmd.Parameters["@RATE"].Value = VATRate;
                dtrd = dcmd.ExecuteReader();
                // If several rows match, the last one read sets VATID; if none match, VATID keeps
                // its previous value.
                while (dtrd.Read())
                {
                    VATID = int.Parse(dtrd["ID"].ToString());
                }
                // The connection is left open here, unlike in FetchData, so later calls on this
                // object reuse it.
                dtrd.Close();
                dcmd.Dispose();
                Cursor.Current = Cursors.Default;
            }
            catch (SqlException oExcep)
            {
                // Failure is reported only through ErrorMsg; VATID is not changed and no exception
                // reaches the caller.
                if (dtrd != null) dtrd.Close();
                dcmd.Dispose();
                ErrorMsg = oExcep.ToString();
            }
        }

        //function to fetch the default analysis
        public int GetDefaultAnalysis(string ClientJobType)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Holds the client's nominal ID as the fallback result; it stays 0 when the client
            // query returns no row.
            int intClientNominalID = 0;

            string strSQLQuery = "";
            // Resetting AnalysisID first means a job lookup that finds nothing leaves 0, which
            // triggers the client fallback below.
            AnalysisID = 0;

            // The inner join with NOMINALANALYSIS means a client whose NOMINALID has no matching
            // analysis row returns nothing, which leaves the fallback at 0.
            strSQLQuery = "SELECT C.NOMINALID, NA.CODE FROM CLIENT C, NOMINALANALYSIS NA";
            strSQLQuery += " WHERE NA.ID=C.NOMINALID AND C.ID=@ID";
            if (this.Connection.State == System.Data.ConnectionState.Closed) { this.Connection.Open(); }
            SqlCommand dcmd = new SqlCommand(strSQLQuery, this.Connection);
            SqlDataReader dtrd = null;
            try
            {
                dcmd.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                dcmd.Parameters["@ID"].Value = this.ClientID;
                dtrd = dcmd.ExecuteReader();
                AnalysisID = 0;
                while (dtrd.Read())
                {
                    intClientNominalID = int.Parse(dtrd["NOMINALID"].ToString());
                }
                // The first reader must be closed before the same command and connection can run
                // the job query.
                dtrd.Close();
                // Only the exact text "Job" looks up the job; any other value returns the client's
                // analysis directly.
                if (ClientJobType == "Job")
                {
                    strSQLQuery = "SELECT J.NOMINALID, NA.CODE FROM JOB J, NOMINALANALYSIS NA";
                    strSQLQuery += " WHERE NA.ID=J.NOMINALID AND J.CLIENTID=@CLIENTID AND J.ID=@JOBID";
                    dcmd.CommandText = strSQLQuery;
                    // Parameters are cleared because the command object is reused and still holds
                    // @ID from the client query.
                    dcmd.Parameters.Clear();
                    dcmd.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                    dcmd.Parameters["@CLIENTID"].Value = this.ClientID;
                    dcmd.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                    dcmd.Parameters["@JOBID"].Value = this.JobID;
                    dtrd = dcmd.ExecuteReader();
                    while (dtrd.Read())
                    {
                        AnalysisID = int.Parse(dtrd["NOMINALID"].ToString());
                    }
                    dtrd.Close();
                }
                // A job value of 0 or less, or no job row at all, gives the client's value. For
                // example, client nominal 12 with no job row returns 12, while job nominal 30
                // returns 30.
                if (AnalysisID <= 0)
                {
                    AnalysisID = intClientNominalID;
                }
                Cursor.Current = Cursors.Default;
                dcmd.Dispose();
                return AnalysisID;
            }
            catch (SqlException oExcep)
            {
                if (dtrd != null) dtrd.Close();
                dcmd.Dispose();
                ErrorMsg = oExcep.ToString();
                // Returning 0 on failure matches the result when neither client nor job has a
                // nominal ID, so callers can tell the two cases apart only through ErrorMsg.
                return 0;
            }
        }

        //function to fetch the default VAT
        public int GetDefaultVAT(string ClientJobType)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The client's VAT ID, code and rate are held in locals so they can replace the job's
            // values as one set.
            int intClientVATID = 0;
            string strClientVATCode = "";
            double dblClientVATRate = 0;

            string strSQLQuery = "";
            // VATID, VATCode and VATRate are cleared before the query, so an empty or failed
            // lookup leaves them empty rather than holding an earlier client's values.
            VATID = 0;
            VATCode = "";
            VATRate = 0;

            strSQLQuery = "SELECT C.VATID, VR.CODE, VR.RATE FROM CLIENT C, VATRATE VR";
            strSQLQuery += " WHERE VR.ID=C.VATID AND C.ID=@ID";
            if (this.Connection.State == System.Data.ConnectionState.Closed) { this.Connection.Open(); }
            SqlCommand dcmd = new SqlCommand(strSQLQuery, this.Connection);
            SqlDataReader dtrd = null;
            try
            {
                dcmd.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                dcmd.Parameters["@ID"].Value = this.ClientID;
                dtrd = dcmd.ExecuteReader();
                VATID = 0;
                while (dtrd.Read())
                {
                    intClientVATID = int.Parse(dtrd["VATID"].ToString());
                    // Code and rate are trimmed before use, and the rate string must parse as a
                    // double under the current culture.
                    strClientVATCode = dtrd["CODE"].ToString().Trim();
                    dblClientVATRate = double.Parse(dtrd["RATE"].ToString().Trim());
                }
                dtrd.Close();
                if (ClientJobType == "Job")
                {
                    strSQLQuery = "SELECT J.VATID, VR.CODE, VR.RATE FROM JOB J, VATRATE VR";
                    strSQLQuery += " WHERE VR.ID=J.VATID AND J.CLIENTID=@CLIENTID AND J.ID=@JOBID";
                    dcmd.CommandText = strSQLQuery;
                    dcmd.Parameters.Clear();
                    dcmd.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                    dcmd.Parameters["@CLIENTID"].Value = this.ClientID;
                    dcmd.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                    dcmd.Parameters["@JOBID"].Value = this.JobID;
                    // The job query joins VATRATE the same way, so a job whose VATID has no rate
                    // row leaves VATID at 0 and falls back to the client set.
                    dtrd = dcmd.ExecuteReader();
                    while (dtrd.Read())
                    {
                        VATID = int.Parse(dtrd["VATID"].ToString());
                        VATCode = dtrd["CODE"].ToString().Trim();
                        VATRate = double.Parse(dtrd["RATE"].ToString().Trim());
                    }
                    dtrd.Close();
                }
                // The three fields are replaced together from the client set when the job gives no
                // VATID above 0, so the code and rate belong to the returned ID. For example, a
                // job with no row and a client with VATID 4 returns 4 and that client's code and
                // rate.
                if (VATID <= 0)
                {
                    VATID = intClientVATID;
                    VATCode = strClientVATCode;
                    VATRate = dblClientVATRate;
                }
                Cursor.Current = Cursors.Default;
                dcmd.Dispose();
                return VATID;
            }
            catch (SqlException oExcep)
            {
                if (dtrd != null) dtrd.Close();
                dcmd.Dispose();
                ErrorMsg = oExcep.ToString();
                return 0;
            }
            finally
            {
                // The finally block runs on both paths, and calling Close on a reader that is
                // already closed has no further effect.
                if (dtrd != null) dtrd.Close();
            }
        }

        //function to set the VAT Code and Rate
        public void SetVATCodeRate()
        {
            Cursor.Current = Cursors.WaitCursor;
            string strSQLQuery = "";
            // Looks up the code and rate for the current VATID; if no row matches, VATCode and
            // VATRate keep their previous values.
            strSQLQuery = "SELECT CODE, RATE FROM VATRATE WHERE ID=@ID";

            SqlCommand dcmd = new SqlCommand(strSQLQuery, this.Connection);
            if (this.Connection.State == System.Data.ConnectionState.Closed) { this.Connection.Open(); }
            dcmd = new SqlCommand(strSQLQuery, this.Connection);
            SqlDataReader dtrd = null;

            try
            {
                dcmd.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                dcmd.Parameters["@ID"].Value = this.VATID;
                dtrd = dcmd.ExecuteReader();
                while (dtrd.Read())
                {
                    // The code is trimmed but the rate is parsed from the raw column string.
                    VATCode = dtrd["CODE"].ToString().Trim();
                    VATRate = double.Parse(dtrd["RATE"].ToString());
                }
                dtrd.Close();
                Cursor.Current = Cursors.Default;
                dcmd.Dispose();
            }
            catch (SqlException oExcep)
            {
                if (dtrd != null) dtrd.Close();
                dcmd.Dispose();
                ErrorMsg = oExcep.ToString();
            }
        }

        //function to check the duplication of fees bill
        public bool IsBillDuplicate(string Mode, string DocumentNo)
        {
            // Any Mode other than the exact text "Edit" runs the check.
            if (Mode == "Edit") //only to avoid the SQL Query execution at time of edit mode
                return false;
            Cursor.Current = Cursors.WaitCursor;
            bool blnIsBillDup = false;
            string strSQLQuery = "";
            //to check doc no. which is passed with master control 
            strSQLQuery = "SELECT COUNT(*) AS CNT FROM JOURNAL WHERE TRANTYPE='Fees Journal' AND TRANSUBTYPE='Master Control' ";
            // Only Fees Journal master rows are counted, so the same DOCNO on a Currency
            // Adjustment or on a Control row does not make this bill a duplicate.
            strSQLQuery += "AND DOCNO = @DOCNO";
            if (this.Connection.State == System.Data.ConnectionState.Closed) { this.Connection.Open(); }
            SqlCommand dcmd = new SqlCommand(strSQLQuery, this.Connection);
            SqlDataReader dtrd = null;
            try
            {
                dcmd.Parameters.Add(new SqlParameter("@DOCNO", System.Data.SqlDbType.VarChar));
                dcmd.Parameters["@DOCNO"].Value = DocumentNo;
                dtrd = dcmd.ExecuteReader();
                //get the document no from table, if exists then pass the message back to JournalUI
                while (dtrd.Read())
                {
                    // COUNT(*) returns one row even when nothing matches, so the loop runs once
                    // and CNT is 0 rather than missing. For example, two existing master rows with
                    // this DOCNO give CNT 2 and a result of true.
                    if (dtrd["CNT"] != System.DBNull.Value)
                    {
                        if (int.Parse(dtrd["CNT"].ToString()) > 0)
                        {
                            blnIsBillDup = true;
                            break;
                        }
                    }
                }
                dtrd.Close();
                dcmd.Dispose();
                Cursor.Current = Cursors.Default;
                return blnIsBillDup;
            }
            catch (SqlException oExcep)
            {
                if (dtrd != null) dtrd.Close();
                dcmd.Dispose();
                ErrorMsg = oExcep.ToString();
                // A failed query returns false, the same answer as "not a duplicate", with the
                // reason only in ErrorMsg.
                return false;
            }
        }

        //function to check the duplication of curreny adjustment
        public bool IsCurrAdjustDuplicate(string Mode, string DocumentNo)
        {
            // Works the same way as IsBillDuplicate but counts Currency Adjustment master rows, so
            // a fees journal with the same DOCNO does not block an adjustment.
            if (Mode == "Edit") //only to avoid the SQL Query execution at time of edit mode
                return false;
            Cursor.Current = Cursors.WaitCursor;
            bool blnIsCurrAdjustDup = false;
            string strSQLQuery = "";
            //to check doc no. which is passed with master control 
            strSQLQuery = "SELECT COUNT(*) AS CNT FROM JOURNAL WHERE TRANTYPE='Currency Adjustment' AND TRANSUBTYPE='Master Control' ";
            strSQLQuery += "AND DOCNO = @DOCNO";
            if (this.Connection.State == System.Data.ConnectionState.Closed) { this.Connection.Open(); }
            SqlCommand dcmd = new SqlCommand(strSQLQuery, this.Connection);
            SqlDataReader dtrd = null;
            try
            {
                dcmd.Parameters.Add(new SqlParameter("@DOCNO", System.Data.SqlDbType.VarChar));
                dcmd.Parameters["@DOCNO"].Value = DocumentNo;
                dtrd = dcmd.ExecuteReader();
                //get the document no from table, if exists then pass the message back to JournalUI
                while (dtrd.Read())
                {
                    if (dtrd["CNT"] != System.DBNull.Value)
                    {
                        // Any count above zero means the DOCNO is already used by an adjustment
                        // master row.
                        if (int.Parse(dtrd["CNT"].ToString()) > 0)
                        {
                            blnIsCurrAdjustDup = true;
                            break;
                        }
                    }
                }
                dtrd.Close();
                dcmd.Dispose();
                Cursor.Current = Cursors.Default;
                return blnIsCurrAdjustDup;
            }
            catch (SqlException oExcep)
            {
                if (dtrd != null) dtrd.Close();
                dcmd.Dispose();
                ErrorMsg = oExcep.ToString();
                // As with bills, an error reads as "not a duplicate" and the text is kept in
                // ErrorMsg.
                return false;
            }
        }

        //function to verify that record is editable
        public bool IsFeesEditable()
        {
            Cursor.Current = Cursors.WaitCursor;
            string strSQLQuery = "";
            // Counts allocation rows that use this journal's ID as ADJID with type Fees Journal.
            // The method returns true when there is at least one such row, and false when there
            // are none or the query fails.
            strSQLQuery = "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE ADJID=@ADJID "; //ADJID of master will be same as id in case of control
            strSQLQuery += "AND ADJTRANTYPE='Fees Journal'";
            if (this.Connection.State == System.Data.ConnectionState.Closed) { this.Connection.Open(); }
            SqlCommand dcmd = new SqlCommand(strSQLQuery, this.Connection);
            SqlDataReader dtrd = null;
            try
            {
                dcmd.Parameters.Add(new SqlParameter("@ADJID", System.Data.SqlDbType.Int));
                dcmd.Parameters["@ADJID"].Value = this.ID;
                dtrd = dcmd.ExecuteReader();
                while (dtrd.Read())
                {
                    if (dtrd["CNT"] != System.DBNull.Value)
                    {
                        if (int.Parse(dtrd["CNT"].ToString()) > 0)
                        {
                            // This early return resets the cursor and releases the reader and
                            // command itself, because it skips the cleanup below.
                            Cursor.Current = Cursors.Default;
                            dtrd.Close();
                            dcmd.Dispose();
                            return true;
                        }
                    }
                }
                dtrd.Close();
                dcmd.Dispose();
                Cursor.Current = Cursors.Default;
                return false;
            }
            catch (SqlException oExcep)
            {
                Cursor.Current = Cursors.Default;
                if (dtrd != null) dtrd.Close();
                dcmd.Dispose();
                ErrorMsg = oExcep.ToString();
                return false;
            }
        }

        //function to reverse nominal & analysis balance
        public void ReverseNomAnalBal()
        {
            // The command has no SQL text of its own; it carries the connection and SQLTran so
            // Functions.UpdateNomAnalBalance runs inside the caller's transaction.
            SqlCommand sqlComm = new SqlCommand("", this.Connection);
            sqlComm.Transaction = this.SQLTran;
            // Both branches pass this.ID and true, and the type is chosen from strFromPosting the
            // same way FetchData chooses it.
            if (strFromPosting == "Currency Adjustment")
                Functions.UpdateNomAnalBalance(sqlComm, this.ID, "Currency Adjustment", true);
            else
                Functions.UpdateNomAnalBalance(sqlComm, this.ID, "Fees Journal", true);
        }

        //function to update the nominal and analysis balance
        public void UpdateNomAnalBal()
        {
            // Same as ReverseNomAnalBal except the flag passed is false. SQLTran must belong to
            // this.Connection, because SqlCommand refuses to execute with a transaction from
            // another connection.
            SqlCommand sqlComm = new SqlCommand("", this.Connection);
            sqlComm.Transaction = this.SQLTran;
            if (strFromPosting == "Currency Adjustment")
                Functions.UpdateNomAnalBalance(sqlComm, this.ID, "Currency Adjustment", false);
            else
                Functions.UpdateNomAnalBalance(sqlComm, this.ID, "Fees Journal", false);
        }

        //function to update the alloc. amount in WIP table
        private bool UpdateWIPAllocAmount(double dblAllocAmt, double dblPrevAllocAmt, int intWIPID)
        {
            // A WIP ID of 0 counts as success without touching the database.
            if (intWIPID == 0)
                return true;
            SqlCommand sqlComm = new SqlCommand("", this.Connection);
            sqlComm.Transaction = this.SQLTran;
            sqlComm.Parameters.Clear();
            try
            {
                //for adjustment in "Bill", balance will reduced, and for "Fees Journal", balance will be added (GAIN), 
                //to do that -sign is used
                string strSQLQry = "UPDATE WIP SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, BALANCE = BALANCE - @ALLOCAMOUNT " +
                                    "WHERE ID = @ID AND TRANTYPE IN('Bill','Fees Journal') AND TRANSUBTYPE = 'Bills Raised'";
                sqlComm.CommandText = strSQLQry;
                sqlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                // Only the change is applied. A new amount of 150 against a previous 100 adds 50
                // to ALLOCAMOUNT and takes 50 from BALANCE, and a new amount below the previous
                // one sends a negative value that reverses part of the earlier change.
                sqlComm.Parameters["@ALLOCAMOUNT"].Value = (dblAllocAmt - dblPrevAllocAmt);
                sqlComm.Parameters["@ID"].Value = intWIPID;
                // Only WIP rows of type Bill or Fees Journal with subtype Bills Raised are
                // changed; any other ID updates no row and still returns true.
                sqlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException oExcep)
            {
                ErrorMsg = oExcep.ToString();
                // The shared transaction is rolled back here, so after a false result the caller
                // must not commit or keep using SQLTran.
                SQLTran.Rollback();
                sqlComm.Dispose();
                return false;
            }
        }

        //function to update the alloc. amount in journal table
        private bool UpdateJournalAllocAmount(int intJournalID, double dblAllocAmt, double dblPrevAllocAmt, string strTranType)
        {
            SqlCommand sqlComm = new SqlCommand("", this.Connection);
            sqlComm.Transaction = this.SQLTran;
            sqlComm.Parameters.Clear();
            try
            {
                string strSQLQry = "";

                // Only the exact text "Receipt" subtracts. For example, a new amount of 80 against
                // a previous 50 gives a change of 30, which is taken from ALLOCAMOUNT for Receipt
                // and added for any other type.
                if (strTranType == "Receipt") //for journals Contra,receipt for cash & bank and payment for cash & bank
                    strSQLQry = "UPDATE JOURNAL SET ALLOCAMOUNT = ALLOCAMOUNT - @ALLOCAMOUNT WHERE ID = @ID";
                else //for all journals
                    strSQLQry = "UPDATE JOURNAL SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT WHERE ID = @ID";
                sqlComm.CommandText = strSQLQry;
                sqlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ALLOCAMOUNT"].Value = (dblAllocAmt - dblPrevAllocAmt);
                sqlComm.Parameters["@ID"].Value = intJournalID;
                // An ID with no JOURNAL row updates nothing and still returns true.
                sqlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException oExcep)
            {
                ErrorMsg = oExcep.ToString();
                // As in UpdateWIPAllocAmount, SQLTran is rolled back here and cannot be committed
                // afterwards.
                SQLTran.Rollback();
                sqlComm.Dispose();
                return false;
            }
        }

        //function to update allocated amount in master control
        public bool UpdateAllocatedAmtInControl()
        {
            // These running values carry across the outer loop. Each total is overwritten per
            // master by a SUM query, which returns exactly one row even when nothing matches.
            double dblBillTotalGrossAmt = 0;
            double dblRatio = 0;
            double dblCalAllocAmt = 0;
            double dblAllocAmt = 0;
            double dblCalcAllocWithoutAdjust = 0;
            int intJournalID = 0;

            SqlCommand sqlComm = new SqlCommand("", this.Connection);
            sqlComm.Transaction = this.SQLTran;
            sqlComm.Parameters.Clear();
            try
            {
                //declare variable to store id's 
                sqlComm.Parameters.Clear();
                // The master IDs are read into a DataTable first because the reader must be closed
                // before the same connection can run the per-master queries below.
                System.Data.DataTable dtMasterCtrlIDs = new System.Data.DataTable();
                dtMasterCtrlIDs.Columns.Add("ID", System.Type.GetType("System.Int32"));

                //get the master control ids of the bills and fees journals to which this journal is allocated
                string strSQLQry = "SELECT DISTINCT A.DOCID AS JOURNALID FROM ALLOCATION A WHERE A.ADJID = @JOURNALID AND A.DOCTRANTYPE IN('Bill', 'Fees Journal')";
                // The masters are the DOCIDs of Bill and Fees Journal allocations whose ADJID is
                // intID, and DISTINCT keeps each master once even if it was allocated several
                // times.
                sqlComm.CommandText = strSQLQry;
                sqlComm.Parameters.Add(new SqlParameter("@JOURNALID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@JOURNALID"].Value = this.intID;
                SqlDataReader dtrClientBal = null;
                dtrClientBal = sqlComm.ExecuteReader();

                while (dtrClientBal.Read())
                {
                    DataRow dr = null;
                    dr = dtMasterCtrlIDs.NewRow();
                    dr["ID"] = Convert.ToInt32(dtrClientBal["JOURNALID"]);
                    dtMasterCtrlIDs.Rows.Add(dr);
                }

                dtrClientBal.Close();

                foreach (DataRow dtMasterCtrl in dtMasterCtrlIDs.Rows) //for foreach block starts
                {
                    int Journalid = 0;
                    Journalid = Convert.ToInt32(dtMasterCtrl["ID"].ToString());

                    //to get Allocamount from  master control record
                    strSQLQry = "SELECT SUM(ALLOCAMOUNT) AS TOTALLOC FROM JOURNAL WHERE TRANSUBTYPE='Master Control' AND ID=@ID";
                    sqlComm.Parameters.Clear();
                    sqlComm.CommandText = strSQLQry;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = Journalid;
                    SqlDataReader dtrAdjust = null;
                    dtrAdjust = sqlComm.ExecuteReader();
                    while (dtrAdjust.Read())
                    {
                        // A master with no Master Control row gives a NULL SUM, which is read as 0
                        // allocated.
                        dblCalAllocAmt = dtrAdjust["TOTALLOC"] == DBNull.Value ? 0 : Convert.ToDouble(dtrAdjust["TOTALLOC"].ToString());
                    }
                    dtrAdjust.Close();

                    //to get gross amount from master control record
                    sqlComm.Parameters.Clear();
                    // The gross total is taken for the same ID but filtered by transaction type
                    // rather than by subtype.
                    strSQLQry = "SELECT SUM(GROSSAMOUNT) AS TOTGROSS FROM JOURNAL WHERE TRANTYPE IN('Sales Invoice', 'Fees Journal') AND ID=@ID";
                    sqlComm.Parameters.Clear();
                    sqlComm.CommandText = strSQLQry;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = Journalid;
                    dtrAdjust = null;
                    dtrAdjust = sqlComm.ExecuteReader();
                    while (dtrAdjust.Read())
                    {
                        dblBillTotalGrossAmt = dtrAdjust["TOTGROSS"] == DBNull.Value ? 0 : Convert.ToDouble(dtrAdjust["TOTGROSS"].ToString());
                    }
                    dtrAdjust.Close();
                    sqlComm.Parameters.Clear();

                    // The ratio is allocated divided by gross. For example, 100 allocated against
                    // 300 gross gives about 0.3333, and a zero gross gives a ratio of 0 instead of
                    // a division by zero.
                    if (dblBillTotalGrossAmt != 0)
                    {
                        dblRatio = dblCalAllocAmt / dblBillTotalGrossAmt;
                    }
                    else
                    {
                        dblRatio = 0;
                    }

                    //create table to store the gross and alloc amount
                    System.Data.DataTable dt = new System.Data.DataTable();
                    //Create Column
                    dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("AllocAmount", System.Type.GetType("System.Double"));

                    //for client record (transubtype="Control"), get Id,grossamt and tran id,by giving condition inside the outer foreach,and store into table 'dt'
                    strSQLQry = "SELECT ID, GROSSAMOUNT FROM JOURNAL WHERE TRANSUBTYPE='Control' AND TRANTYPE IN('Sales Invoice', 'Fees Journal') AND TRANID IN(SELECT TRANID FROM JOURNAL WHERE ID=@ID AND TRANTYPE IN('Sales Invoice', 'Fees Journal')) ";
                    sqlComm.Parameters.Clear();
                    // Control rows are found through the master's TRANID, so every Control row of
                    // that Sales Invoice or Fees Journal transaction receives a share.
                    sqlComm.CommandText = strSQLQry;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = Journalid;
                    dtrAdjust = null;
                    dtrAdjust = sqlComm.ExecuteReader();
                    int intControlCount = 0;
                    while (dtrAdjust.Read())
                    {
                        intJournalID = Convert.ToInt32(dtrAdjust["ID"].ToString());
                        dblBillTotalGrossAmt = Convert.ToDouble(dtrAdjust["GROSSAMOUNT"].ToString());
                        //Dynamic storage for values
                        DataRow dr = dt.NewRow();
                        dr["ID"] = intJournalID;
                        dr["GrossAmount"] = dblBillTotalGrossAmt;
                        // Each Control row's share is its own gross times the ratio, passed
                        // through Round with 2. dblBillTotalGrossAmt is reused here for the row's
                        // own gross, because the total is no longer needed once the ratio exists.
                        dblAllocAmt = Round((dblBillTotalGrossAmt * dblRatio), 2);
                        if (dblAllocAmt > dblBillTotalGrossAmt)
                            dblAllocAmt = dblGrossAmount;
                        dr["AllocAmount"] = dblAllocAmt;
                        //Add Row to Table
                        dt.Rows.Add(dr);
                        // intControlCount lets the second loop recognise the last row.
                        intControlCount++;
                    }
                    dtrAdjust.Close();
                    sqlComm.Parameters.Clear();
                    int intControlRow = 0;
                    dblCalcAllocWithoutAdjust = 0;
                    // Shares are written in a second pass after the reader is closed, because no
                    // update can run on this connection while a reader is open on it.
                    foreach (DataRow dr in dt.Rows)
                    {
                        intControlRow++;
                        intJournalID = Convert.ToInt32(dr["ID"].ToString());
                        dblAllocAmt = Convert.ToDouble(dr["AllocAmount"].ToString());
                        // The last row gets what remains of the master total instead of its own
                        // rounded share, so the Control rows add up exactly to the master's
                        // allocation. With three rows of 100 against 100 allocated, if the first
                        // two get 33.33 each, the last gets 100 − 66.66 = 33.34.
                        if (intControlCount == intControlRow)
                        {
                            dblAllocAmt = dblCalAllocAmt - dblCalcAllocWithoutAdjust;
                        }
                        else
                        {
                            dblCalcAllocWithoutAdjust = dblCalcAllocWithoutAdjust + dblAllocAmt;
                        }
                        //update the allocated amount of the control record in journal table
                        strSQLQry = "UPDATE JOURNAL SET ALLOCAMOUNT = @ALLOCAMOUNT WHERE TRANSUBTYPE='Control' AND ID=@ID";
                        sqlComm.Parameters.Clear();
                        sqlComm.CommandText = strSQLQry;
                        sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters["@ID"].Value = intJournalID;
                        sqlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                        sqlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt;
                        // The amount is set rather than added, so running this again for the same
                        // master writes the same values.
                        sqlComm.ExecuteNonQuery();
                    }
                } //for foreach block ends
                // A master with no Control rows is skipped without error, and true is returned
                // once every master has been processed.
                return true;
            }
            catch (SqlException oExcep)
            {
                ErrorMsg = oExcep.ToString();
                // A failed statement rolls back SQLTran, which also undoes the Control updates
                // already written for earlier masters.
                SQLTran.Rollback();
                sqlComm.Dispose();
                return false;
            }
        }
    }
}
