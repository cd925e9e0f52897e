/*
 * Loads one sales invoice's journal rows into this object's fields, looks up the client's or job's
 * default analysis and VAT, runs yes/no checks on the bill, and moves WIP allocation amounts. The
 * fetch, default, lookup and WIP methods share the class's Connection and open it if it is closed.
 * The yes/no checks from IsBillDeleteable onward open their own connection from its connection
 * string and close it when they finish. ID, set by FetchData or GetJournalID, is the journal id
 * that later checks and WIP updates key on. AdjustAlloc and UpdateWIPBalance run inside SQLTran
 * and roll it back when an update fails. SQL errors are reported through ErrorMsg and a false or 0
 * result rather than thrown.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
namespace VelroZo
{
    public partial class BillPosting
    {
        #region Fetch Data Of Record
        /// <summary>
        /// Fetch Data Of Bill Of Current Record
        /// </summary>
        /// <returns></returns>
        public bool FetchData()
        {
            // The wait cursor is reset to the default when the method ends.
            Cursor.Current = Cursors.WaitCursor;
            // Both are reset because the loop below sets boolIsSplitted from the master row and
            // adds each VAT row into VATAmount; without the reset a second fetch would add onto
            // the previous bill's VAT total.
            boolIsSplitted = false;
            VATAmount = 0;

            String str = "";
            #region Query
            // Returns every journal row of the transaction, one per sub type such as master, VAT
            // and analysis. The LEFT JOINs keep rows with no VAT id or period match, and then
            // VATCODE, VATRATE and PERIODDESC come back null.
            str = "SELECT J.ID, J.TRANID, J.DOCNO, J.REFNO, J.TRANDATE, J.PERIODNO, PD.PERIODDESC, ";
            str += "J.TRANTYPE, J.TRANSUBTYPE, J.CLIENTID, J.JOBID, J.NOMINALID,";
            str += "J.ANALYSISID, J.DEBIT, J.CREDIT, J.NETAMOUNT, J.VATID, J.VATAMOUNT,";
            str += "J.GROSSAMOUNT, J.NARRATION, J.DISCAMOUNT, J.PROFORMABILL, J.IGNOREWIP,J.CurrentStatus,J.DraftedByID,J.DraftDate,J.ReviewedByID,J.ReviewDate,J.ApprovedByID,J.ApproveDate,J.SignOffByID,J.SignOffDate,J.PartnerID,J.ManagerID,J.LeadStaffID, J.FixedBill,";
            str += "J.CREATEDON, J.CREATEDBY, J.TEMPLATEID, V.CODE AS VATCODE, J.VATDATE, ";
            str += "V.RATE AS VATRATE, J.YEARFLAG,J.CONVERSIONRATE,J.STATUS FROM JOURNAL J ";
            str += "LEFT JOIN VATRATE V ON (J.VATID = V.ID) ";
            str += "LEFT JOIN PERIODSDATE PD ON J.PERIODNO = PD.PERIODNO ";
            str += "WHERE J.TRANID=@TRANID AND J.TRANTYPE='Sales Invoice'";
            #endregion
            // The shared connection is opened only when closed and is left open after this method
            // for the other methods that use it.
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }

            SqlCommand objCmd = new SqlCommand(str, Connection);
            SqlDataReader dr = null;
            try
            {
                objCmd.CommandText = str;
                // The same command object is reused later for the linked-client query, so the
                // parameter list is cleared before each use.
                objCmd.Parameters.Clear();
                objCmd.Parameters.Add(new SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                objCmd.Parameters["@TRANID"].Value = TranID;

                dr = objCmd.ExecuteReader();

                // There is no ORDER BY, so rows can arrive in any order; a VAT row read before the
                // master row still sees boolIsSplitted as false from the reset above.
                while (dr.Read())
                {
                    // The master row is matched case-sensitively, while the VAT and ANALYSIS
                    // branches compare the upper-cased sub type.
                    if (dr["TranSubType"].ToString() == "Master Control")
                    {
                        #region Master Control
                        // These int.Parse calls need non-null values: a DBNull turns into "" and
                        // throws FormatException, which the SqlException handler below does not
                        // catch.
                        ID = int.Parse(dr["ID"].ToString());
                        ClientID = int.Parse(dr["ClientID"].ToString());
                        JobID = int.Parse(dr["JobID"].ToString());
                        TranType = "Sales Invoice";
                        // When ANALYSISID is null, DefAnalysisID is left holding whatever value it
                        // already had.
                        if (dr["ANALYSISID"] != DBNull.Value)
                            DefAnalysisID = int.Parse(dr["ANALYSISID"].ToString());
                        // Example: ANALYSISID 0 makes boolIsSplitted true, so the VAT branch sets
                        // VATID, VATCode and VATRate to 0, "" and 0. ANALYSISID 12 makes it false,
                        // so the VAT row's id, code and rate are taken.
                        boolIsSplitted = (DefAnalysisID == 0);
                        DocNo = dr["DocNo"].ToString();
                        REFNO = dr["REFNO"].ToString();
                        Narration = dr["Narration"].ToString();
                        // Convert.ToDateTime(null) gives DateTime.MinValue, so a missing date
                        // becomes MinValue rather than an error.
                        if (dr["TranDate"] == DBNull.Value)
                            TranDate = System.Convert.ToDateTime(null);
                        else
                            TranDate = System.Convert.ToDateTime(dr["TranDate"]);
                        PeriodNo = System.Convert.ToInt32(dr["PeriodNo"]);
                        // Only a YearFlag of exactly "C" uses the joined period description, with
                        // period 9999 shown as "Future Period". Any other value, including null
                        // (Convert.ToString of DBNull gives ""), is shown as "Previous Year" and
                        // stored as "L".
                        if (System.Convert.ToString(dr["YearFlag"]) == "C")
                        {
                            if (PeriodNo == 9999)
                                PeriodDesc = "Future Period";
                            else
                                PeriodDesc = System.Convert.ToString(dr["PeriodDesc"]);
                            YearFlag = "C";
                        }
                        else
                        {
                            PeriodDesc = "Previous Year";
                            YearFlag = "L";
                        }
                        // The amounts are parsed from their string form with double.Parse under
                        // the current culture, and each column must be non-null.
                        GrossAmount = double.Parse(dr["GROSSAMOUNT"].ToString());
                        NetAmount = double.Parse(dr["NETAMOUNT"].ToString());
                        DiscAmount = double.Parse(dr["DISCAMOUNT"].ToString());
                        TemplateID = int.Parse(dr["TEMPLATEID"].ToString());
                        // A null FixedBill defaults to "No" and a null CurrentStatus to "".
                        if (dr["FIXEDBILL"] != DBNull.Value)
                            FixedBill = dr["FIXEDBILL"].ToString();
                        else
                            FixedBill = "No";
                        if (dr["CurrentStatus"] != DBNull.Value)
                            CurrentStatus = dr["CurrentStatus"].ToString();
                        else
                            CurrentStatus = "";
                        // A null staff id is stored as 0, so 0 in these fields means nobody is
                        // recorded for that role.
                        if (dr["DraftedByID"] != DBNull.Value)
                            intDraftedByID = int.Parse(dr["DraftedByID"].ToString());
                        else
                            intDraftedByID = 0;
                        if (dr["ReviewedByID"] != DBNull.Value)
                            intReviewedByID = int.Parse(dr["ReviewedByID"].ToString());
                        else
                            intReviewedByID = 0;
                        if (dr["ApprovedByID"] != DBNull.Value)
                            intApprovedByID = int.Parse(dr["ApprovedByID"].ToString());
                        else
                            intApprovedByID = 0;
                        if (dr["SignOffByID"] != DBNull.Value)
                            intSignOffByID = int.Parse(dr["SignOffByID"].ToString());
                        else
                            intSignOffByID = 0;
                        if (dr["PartnerID"] != DBNull.Value)
                            intPartnerID = int.Parse(dr["PartnerID"].ToString());
                        else
                            intPartnerID = 0;
                        if (dr["ManagerID"] != DBNull.Value)
                            intManagerID = int.Parse(dr["ManagerID"].ToString());
                        else
                            intManagerID = 0;
                        if (dr["LeadStaffID"] != DBNull.Value)
                            intLeadStaffID = int.Parse(dr["LeadStaffID"].ToString());
                        else
                            intLeadStaffID = 0;
                        // Unlike the ids above, a null date does not reset its field, so the
                        // previous value stays. A non-null date is turned into text and parsed
                        // back under the current culture.
                        if (dr["DraftDate"] != DBNull.Value)
                            dtDraftDate = Convert.ToDateTime(dr["DraftDate"].ToString());
                        if (dr["ReviewDate"] != DBNull.Value)
                            dtReviewDate = Convert.ToDateTime(dr["ReviewDate"].ToString());
                        if (dr["ApproveDate"] != DBNull.Value)
                            dtApproveDate = Convert.ToDateTime(dr["ApproveDate"].ToString());
                        if (dr["SignOffDate"] != DBNull.Value)
                            dtSignOffDate = Convert.ToDateTime(dr["SignOffDate"].ToString());
                        CreatedBy = int.Parse(dr["CREATEDBY"].ToString());
                        CreatedOn = DateTime.Parse(dr["CREATEDON"].ToString());
                        ConversionRate = double.Parse(dr["CONVERSIONRATE"].ToString());
                        // Status is trimmed, so padding from a fixed-width column does not affect
                        // comparisons.
                        Status = dr["STATUS"].ToString().Trim();
                        #endregion
                    }
                    else if (dr["TranSubType"].ToString().ToUpper() == "VAT")
                    {
                        #region VAT
                        // VAT amounts from all VAT rows are summed. For example, rows of 15.00 and
                        // 5.50 give a VATAmount of 20.50.
                        if (dr["VATAmount"] != DBNull.Value)
                            VATAmount += double.Parse(dr["VATAmount"].ToString());

                        // For a bill that is not split, each VAT row overwrites VATID, VATCode and
                        // VATRate, so the last VAT row read wins.
                        if (!boolIsSplitted)
                        {
                            if (dr["VATID"] != DBNull.Value)
                                VATID = int.Parse(dr["VATID"].ToString());
                            if (dr["VATCode"] != DBNull.Value)
                                VATCode = dr["VATCode"].ToString();
                            if (dr["VATRate"] != DBNull.Value)
                                VATRate = double.Parse(dr["VATRate"].ToString());
                        }
                        else
                        {
                            VATID = 0;
                            VATCode = "";
                            VATRate = 0;
                        }
                        #endregion
                    }
                    else if (dr["TranSubType"].ToString().ToUpper() == "ANALYSIS")
                    {
                        #region Analysis
                        // Analysis rows only supply the VAT date, and the last non-null value read
                        // wins.
                        if (dr["VATDATE"] != DBNull.Value)
                        {
                            dtVATDate = Convert.ToDateTime(dr["VATDATE"].ToString());
                        }
                        #endregion
                    }
                    // These two fields are read from every row, whatever its sub type, so they end
                    // up holding the last row's values.
                    ProformaBill = dr["PROFORMABILL"].ToString();
                    IgnoreWIP = dr["IGNOREWIP"].ToString();
                }
                // The reader must be closed before the command runs another query on the same
                // connection, because SqlClient allows only one open reader per connection unless
                // multiple active result sets are enabled.
                dr.Close();
                #region Check Link Client
                str = "";
                // Finds the child clients linked for billing to this client, where this client is
                // the master.
                str = "Select C.ID From Client C, ClientLink CL Where ";
                str += "C.ID=CL.ChildID and CL.LinkType='Linked for Billing' and ";
                str += "CL.MasterID = @CLIENTID";
                objCmd.CommandText = str;
                objCmd.Parameters.Clear();
                objCmd.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                objCmd.Parameters["@CLIENTID"].Value = intClientID;
                dr = objCmd.ExecuteReader();
                int intCnt = 0;
                strClientLink = "";
                while (dr.Read())
                {
                    // Example: linked ids 14 and 27 build "14,27,", and the Substring below drops
                    // the trailing comma to give "14,27".
                    strClientLink += dr["ID"].ToString() + ",";
                    intCnt++;
                }
                if (strClientLink != "")
                    strClientLink = strClientLink.Substring(0, strClientLink.Length - 1).Trim();
                // boolIsLink is only ever set to true here and is not cleared when no links are
                // found, so it keeps an earlier true value.
                if (intCnt > 0) boolIsLink = true;
                #endregion
                dr.Close();
                objCmd.Dispose();
                objCmd = null;

                // Reached only when both queries ran without an exception; a SqlException skips it
                // and FetchData returns false.
                GetAdjustedAlloc();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException e)
            {
                // Only SqlException is caught; its full text goes to ErrorMsg. Other exceptions,
                // such as FormatException from the parses, propagate, although the finally block
                // still runs.
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                return false;
            }
            finally
            {
                // Closes the reader if an exception left it open; calling Close on a reader that
                // is already closed is harmless.
                if (dr != null)
                    dr.Close();
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        #region Get Default Analysis Of Client
        /// <summary>
        /// Get Default Analysis
        /// </summary>
        /// <param name="ClientJobType"></param>
        /// <returns></returns>
        public Int32 GetDefaultAnalysis(string ClientJobType)
        {
            Cursor.Current = Cursors.WaitCursor;
            // intDefNAId holds the client's default analysis and DefAnalysisID the job's. The job
            // value wins when it is positive.
            int intDefNAId = 0;
            string str = "";
            DefAnalysisID = 0;
            #region Query for Fetch Client Default Analysis
            // The inner join to NOMINALANALYSIS means a client with no matching analysis returns
            // no row, which leaves intDefNAId at 0.
            str = "SELECT C.NOMINALID, NA.CODE FROM CLIENT C, NOMINALANALYSIS NA " +
                  "WHERE NA.ID=C.NOMINALID AND C.ID=@ID";
            #endregion
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlCommand objCmd = new SqlCommand(str, Connection);
            try
            {
                SqlDataReader dr = null;

                objCmd.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                objCmd.Parameters["@ID"].Value = ClientID;
                dr = objCmd.ExecuteReader();
                DefAnalysisID = 0;
                while (dr.Read())
                {
                    intDefNAId = int.Parse(dr["NOMINALID"].ToString());
                }
                dr.Close();
                #region Query for Fetch Job Default Analysis
                // Only the exact value "Job" queries the job; any other value skips straight to
                // the client default.
                if (ClientJobType == "Job")
                {
                    //To Get of Client's Job, If not found then will take Client
                    str = "SELECT J.NOMINALID, NA.CODE FROM JOB J, NOMINALANALYSIS NA WHERE NA.ID=J.NOMINALID " +
                          "AND J.CLIENTID=@CLIENTID AND J.ID=@JOBID";
                    objCmd.CommandText = str;
                    objCmd.Parameters.Clear();
                    objCmd.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                    objCmd.Parameters["@CLIENTID"].Value = ClientID;
                    objCmd.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                    objCmd.Parameters["@JOBID"].Value = JobID;
                    dr = objCmd.ExecuteReader();
                    while (dr.Read())
                    {
                        DefAnalysisID = int.Parse(dr["NOMINALID"].ToString());
                    }
                    dr.Close();
                }
                // If job doesn't have any default Analysis then Return
                //Client Default Analysis 
                if (DefAnalysisID <= 0)
                {
                    DefAnalysisID = intDefNAId;
                }
                #endregion
                Cursor.Current = Cursors.Default;
                objCmd.Dispose();
                objCmd = null;
                return DefAnalysisID;
            }
            catch (SqlException e)
            {
                // On a SQL error the method returns 0, and DefAnalysisID may already hold a value
                // from the client query.
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                objCmd = null;
                return 0;

            }

        }
        #endregion

        #region Get Default VAT 
        /// <summary>
        /// Get Default VAT 
        /// </summary>
        /// <param name="ClientJobType"></param>
        /// <returns></returns>
        public Int32 GetDefaultVAT(string ClientJobType)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The client's defaults are kept in locals so the job query can write straight into
            // the VAT fields. The fields are reset first, so a missing job row leaves VATID at 0
            // and triggers the fallback below.
            int intDefVATId = 0;
            string defVATCode = "";
            double defVATRate = 0;
            string str = "";
            VATID = 0;
            VATCode = "";
            VATRate = 0;
            // The inner join to VATRATE returns no row when the client's VAT id has no matching
            // rate, so the client defaults stay at 0, "" and 0.
            str = "SELECT C.VATID, VR.CODE, VR.RATE FROM CLIENT C, VATRATE VR WHERE VR.ID=C.VATID AND C.ID=@ID";
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }

            SqlCommand objCmd = new SqlCommand(str, Connection);
            try
            {
                SqlDataReader dr = null;
                objCmd.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                objCmd.Parameters["@ID"].Value = ClientID;
                dr = objCmd.ExecuteReader();
                VATID = 0;

                while (dr.Read())
                {

                    // If more than one row came back, the last one read would win.
                    intDefVATId = int.Parse(dr["VATID"].ToString());
                    defVATCode = dr["CODE"].ToString().Trim();
                    defVATRate = double.Parse(dr["RATE"].ToString().Trim());
                }
                dr.Close();
                if (ClientJobType == "Job")
                {
                    //To Get of Client's Job, If not found then will take Client
                    str = "SELECT J.VATID, VR.CODE, VR.RATE FROM JOB J, VATRATE VR WHERE VR.ID=J.VATID " +
                          "AND J.CLIENTID=@CLIENTID AND J.ID=@JOBID";
                    objCmd.CommandText = str;
                    objCmd.Parameters.Clear();
                    objCmd.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                    objCmd.Parameters["@CLIENTID"].Value = ClientID;
                    objCmd.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                    objCmd.Parameters["@JOBID"].Value = JobID;
                    dr = objCmd.ExecuteReader();
                    while (dr.Read())
                    {
                        VATID = int.Parse(dr["VATID"].ToString());
                        VATCode = dr["CODE"].ToString().Trim();
                        VATRate = double.Parse(dr["RATE"].ToString().Trim());
                    }
                    dr.Close();
                }
                // If job doesn't have any default VAT then Return
                //Client Default VAT 
                if (VATID <= 0)
                {
                    VATID = intDefVATId;
                    VATCode = defVATCode;
                    VATRate = defVATRate;
                }
                Cursor.Current = Cursors.Default;
                objCmd.Dispose();
                objCmd = null;
                return VATID;
            }
            catch (SqlException e)
            {
                // Returns 0 on a SQL error; the VAT fields may already hold values from the
                // queries that succeeded.
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                objCmd = null;
                return 0;

            }

        }
        #endregion

        #region Is Bill Duplicate
        /// <summary>
        /// Is Bill Duplicate
        /// </summary>
        /// <param name="Mode"></param>
        /// <param name="DocumentNo"></param>
        /// <returns></returns>
        public bool IsBillDuplicate(string Mode, string DocumentNo)
        {
            // In Edit mode false is returned without querying. The query below does not exclude
            // the current bill, so it would otherwise count the bill being edited against itself.
            if (Mode == "Edit")
                return false;
            string str = "";
            bool flag = false;
            // Counts only master rows, and there is one per bill. COUNT(*) always returns exactly
            // one row, with 0 when nothing matches.
            str = "SELECT COUNT(*) AS CNT FROM JOURNAL WHERE TRANTYPE='Sales Invoice' AND TRANSUBTYPE='Master Control' ";
            str += "AND DOCNO = @DOCNO";
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlCommand objCmd = new SqlCommand(str, Connection);
            try
            {
                SqlDataReader dr = null;
                objCmd.Parameters.Add(new SqlParameter("@DOCNO", System.Data.SqlDbType.VarChar));
                objCmd.Parameters["@DOCNO"].Value = DocumentNo;
                dr = objCmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["CNT"] != DBNull.Value)
                    {
                        // Any count above zero means the document number is already in use.
                        if (int.Parse(dr["CNT"].ToString()) > 0)
                        {
                            flag = true;
                            break;
                        }
                    }
                }
                dr.Close();
                objCmd.Dispose();
                objCmd = null;
                return flag;
            }
            catch (SqlException e)
            {
                // A SQL error also returns false, the same as "not a duplicate", so only ErrorMsg
                // tells the two apart.
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                return false;
            }
        }
        #endregion

        #region Is Existing Client With Job in Bill Posting
        /// <summary>
        /// Is Existing Client With Job in Bill Posting
        /// </summary>
        /// <returns></returns>
        public bool IsClientWithJob()
        {
            string str = "";
            bool flag = false;
            // True when the client has at least one job. A SQL error returns false, the same as
            // "no jobs".
            str = "SELECT COUNT(*) AS CNT FROM JOB WHERE CLIENTID=@CLIENTID";
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlCommand objCmd = new SqlCommand(str, Connection);
            try
            {
                SqlDataReader dr = null;
                objCmd.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                objCmd.Parameters["@CLIENTID"].Value = intClientID;
                dr = objCmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["CNT"] != DBNull.Value)
                    {
                        if (int.Parse(dr["CNT"].ToString()) > 0)
                        {
                            flag = true;
                            break;
                        }
                    }
                }
                dr.Close();
                objCmd.Dispose();
                objCmd = null;
                return flag;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                return false;
            }
        }
        #endregion

        #region Set VAT Code and Rate For Changed From Analysis Grid
        /// <summary>
        /// Set VAT Code and Rate For Changed From Analysis Grid
        /// </summary>
        public void SetVATCodeRate()
        {
            string str = "";
            // Fills VATCode and VATRate from the current VATID. If several rows matched, the last
            // one read would win.
            str = "SELECT CODE, RATE FROM VATRATE WHERE ID=@ID";
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlCommand objCmd = new SqlCommand(str, Connection);
            try
            {
                SqlDataReader dr = null;
                objCmd.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                // VATCode and VATRate keep their old values if no rate matches.
                objCmd.Parameters["@ID"].Value = VATID;
                dr = objCmd.ExecuteReader();
                while (dr.Read())
                {
                    VATCode = dr["CODE"].ToString().Trim();
                    VATRate = double.Parse(dr["RATE"].ToString());
                }
                dr.Close();
                objCmd.Dispose();
                objCmd = null;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                objCmd = null;
            }
        }
        #endregion

        #region Get Journal ID
        /// <summary>
        /// Get Journal ID Of Current Tran ID
        /// </summary>
        public void GetJournalID()
        {
            string str = "";
            // Sets ID to the master row's journal id for TranID, which later checks and WIP
            // updates use. If no row matches, ID is left unchanged.
            str = "SELECT ID FROM JOURNAL WHERE TRANID=@TRANID AND TRANTYPE='Sales Invoice' AND TRANSUBTYPE='Master Control'";
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlCommand objCmd = new SqlCommand(str, Connection);
            try
            {
                SqlDataReader dr = null;
                objCmd.Parameters.Add(new SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                objCmd.Parameters["@TRANID"].Value = TranID;
                dr = objCmd.ExecuteReader();
                while (dr.Read())
                {
                    ID = int.Parse(dr["ID"].ToString());
                }
                dr.Close();
                objCmd.Dispose();
                objCmd = null;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                objCmd = null;
            }
        }
        #endregion

        #region Get VAT ID
        /// <summary>
        /// Get VATID on Bulk Change
        /// </summary>
        public void GetVATID()
        {
            string str = "";
            // The reverse of SetVATCodeRate: it finds VATID from the current code and rate. Both
            // must match exactly, and the double rate is sent as a Decimal. If no row matches,
            // VATID is left unchanged; if several match, the last one read wins.
            str = "SELECT ID FROM VATRATE WHERE RATE=@RATE AND CODE=@CODE";
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlCommand objCmd = new SqlCommand(str, Connection);
            try
            {
                SqlDataReader dr = null;
                objCmd.Parameters.Add(new SqlParameter("@CODE", System.Data.SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@RATE", System.Data.SqlDbType.Decimal));
                objCmd.Parameters["@CODE"].Value = VATCode;
                objCmd.Parameters["@RATE"].Value = VATRate;
                dr = objCmd.ExecuteReader();
                while (dr.Read())
                {
                    VATID = int.Parse(dr["ID"].ToString());
                }
                dr.Close();
                objCmd.Dispose();
                objCmd = null;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                objCmd = null;
            }
        }
        #endregion

        #region Adjust Allocation Amount In WIP.
        /// <summary>
        /// This Function Review To Reverse The Allocated Balance from WIP
        /// </summary>
        /// <param name="AdjustMode"></param>
        public void AdjustAlloc(string AdjustMode)
        {
            // The caller must have begun SQLTran on Connection before calling. SqlClient requires
            // every command on a connection with a pending local transaction to be enlisted in it,
            // which is why the transaction is set below.
            SqlCommand objSQLCmd = null;
            try
            {
                string str = "";
                // Totals this bill's allocations (ID as ADJID, type 'Bill') per WIP item, so that
                // each WIP row is updated once with the combined amount.
                str = "SELECT ADJID, WIPID, SUM(AMOUNT) AS TOTAMOUNT FROM WIPALLOCATION ";
                str += "WHERE ADJID=@ADJID AND ADJTRANTYPE='Bill' ";
                str += "GROUP BY ADJID, WIPID";
                objSQLCmd = new SqlCommand(str, Connection);
                objSQLCmd.Transaction = SQLTran;
                SqlDataReader dr = null;
                objSQLCmd.Parameters.Add(new SqlParameter("@ADJID", System.Data.SqlDbType.Int));
                objSQLCmd.Parameters["@ADJID"].Value = ID;
                dr = objSQLCmd.ExecuteReader();
                // The rows are copied into a DataTable because the reader must be closed before
                // the updates can run on the same connection.
                DataTable dt = new DataTable();
                dt.Columns.Add("ADJID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("WIPID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("TOTAMOUNT", System.Type.GetType("System.Decimal"));
                while (dr.Read())
                {
                    dt.Rows.Add(new object[] { int.Parse(dr["ADJID"].ToString()), int.Parse(dr["WIPID"].ToString()), double.Parse(dr["TOTAMOUNT"].ToString()) });
                }
                dr.Close();
                if (dt.Rows.Count > 0)
                {
                    str = "";
                    // Example: a WIP row with ALLOCAMOUNT 500 and BALANCE 200, and a bill total of
                    // 150. "Reverse" gives 350 and 350; any other mode applies the allocation and
                    // gives 650 and 50.
                    if (AdjustMode == "Reverse")
                        str = "UPDATE WIP SET ALLOCAMOUNT=(ALLOCAMOUNT-@AMOUNT), BALANCE=(BALANCE+@AMOUNT) ";
                    else
                        str = "UPDATE WIP SET ALLOCAMOUNT=(ALLOCAMOUNT+@AMOUNT), BALANCE=(BALANCE-@AMOUNT) ";
                    // Only WIP rows of type Time, Expense or Journal, or accrued-WIP Bill or Sales
                    // Credit Note rows, change. A WIP id of any other type updates zero rows
                    // without an error.
                    str += "WHERE ID = @ID AND (TRANTYPE IN('Time','Expense','Journal') OR ";
                    str += "((TRANTYPE IN('Bill','Sales Credit Note')) AND (TRANSUBTYPE='Accrued WIP')))";
                    objSQLCmd.CommandText = str;
                    objSQLCmd.Parameters.Clear();
                    objSQLCmd.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    objSQLCmd.Parameters.Add(new SqlParameter("@AMOUNT", System.Data.SqlDbType.Decimal));
                    // One update per WIP item, reusing the same two parameters and changing only
                    // their values.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            objSQLCmd.Parameters["@ID"].Value = int.Parse(dt.Rows[i]["WIPID"].ToString());
                            objSQLCmd.Parameters["@AMOUNT"].Value = double.Parse(dt.Rows[i]["TOTAMOUNT"].ToString());
                            objSQLCmd.ExecuteNonQuery();
                        }
                        catch (SqlException e)
                        {
                            // The first failed update rolls back the whole of SQLTran, including
                            // the earlier updates in this loop, and stops. The method returns
                            // nothing, so the failure shows only through ErrorMsg.
                            ErrorMsg = e.ToString();
                            SQLTran.Rollback();

                            objSQLCmd.Dispose();
                            return;
                        }
                    }
                }
                objSQLCmd.Dispose();
                objSQLCmd = null;
            }
            catch (SqlException e)
            {
                // An error while reading the totals is recorded in ErrorMsg, but the transaction
                // is not rolled back here.
                ErrorMsg = e.ToString();
                objSQLCmd.Dispose();
                objSQLCmd = null;
            }
        }
        #endregion

        #region Update WIP Balance
        /// <summary>
        /// Update WIP Balance Amount
        /// </summary>
        /// <returns></returns>
        public bool UpdateWIPBalance()
        {
            SqlCommand objSQLCmd = null;
            try
            {
                // Unlike AdjustAlloc, this sums all allocations with this ADJID of any adjustment
                // type. It overwrites ALLOCAMOUNT with the total instead of adding to it, and
                // leaves BALANCE alone. Example: allocations of 100 and 40 to WIP 9 set its
                // ALLOCAMOUNT to 140.
                String str = "SELECT WIPID, SUM(AMOUNT) AS TOTAMOUNT FROM WIPALLOCATION WHERE ";
                str += "ADJID=@ADJID GROUP BY WIPID";
                objSQLCmd = new SqlCommand(str, Connection);
                objSQLCmd.Transaction = SQLTran;
                SqlDataReader dr = null;
                objSQLCmd.Parameters.Add(new SqlParameter("@ADJID", System.Data.SqlDbType.Int));
                objSQLCmd.Parameters["@ADJID"].Value = ID;
                dr = objSQLCmd.ExecuteReader();
                DataTable dt = new DataTable();
                dt.Columns.Add("WIPID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("TOTAMOUNT", System.Type.GetType("System.Decimal"));
                while (dr.Read())
                {
                    dt.Rows.Add(new object[] { int.Parse(dr["WIPID"].ToString()), double.Parse(dr["TOTAMOUNT"].ToString()) });
                }
                dr.Close();
                if (dt.Rows.Count > 0)
                {
                    str = "";
                    str = "";
                    str = "UPDATE WIP SET ALLOCAMOUNT=@ALLOCAMOUNT WHERE ID=@ID ";
                    // This filter is narrower than the one in AdjustAlloc: accrued WIP is only
                    // updated for type 'Bill', not 'Sales Credit Note'.
                    str += "AND (TRANTYPE IN('Time','Expense','Journal') OR (TRANTYPE = 'Bill' AND TRANSUBTYPE='Accrued WIP'))";
                    objSQLCmd.CommandText = str;
                    objSQLCmd.Parameters.Clear();
                    objSQLCmd.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    objSQLCmd.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            objSQLCmd.Parameters["@ID"].Value = int.Parse(dt.Rows[i]["WIPID"].ToString());
                            objSQLCmd.Parameters["@ALLOCAMOUNT"].Value = double.Parse(dt.Rows[i]["TOTAMOUNT"].ToString());
                            objSQLCmd.ExecuteNonQuery();
                        }
                        catch (SqlException e)
                        {
                            // The first failed update rolls back SQLTran and returns false.
                            ErrorMsg = e.ToString();
                            SQLTran.Rollback();
                            objSQLCmd.Dispose();
                            objSQLCmd = null;
                            return false;
                        }
                    }
                }
                // Also returns true when the bill has no allocations, because no update is needed
                // then.
                return true;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.ToString();
                objSQLCmd.Dispose();
                objSQLCmd = null;
                return false;
            }
        }
        #endregion
        #region Is Bill Deleteable or Not
        /// <summary>
        /// To check wheather this bill is Deleteable or Not based on different Criteria
        /// </summary>
        /// <returns></returns>
        public bool IsBillDeleteable()
        {
            int cnt = 0;
            string str = "";
            // Counts credit-note allocations made against any WIP item that this bill also
            // allocated. Any such allocation makes the bill not deletable.
            str = "Select Count(*) as TCNT from WIPALLOCATION where AdjTranType='Sales Cr. Note' and WIPID in(Select WIPID from WIPAllocation where ADJID= @ADJID) ";
            // A separate connection is used, so this query runs outside SQLTran and does not
            // depend on the shared connection's state. It is closed in the finally block.
            SqlConnection objConn1 = new SqlConnection(Connection.ConnectionString);
            if (objConn1.State == ConnectionState.Closed)
            {
                objConn1.Open();
            }
            SqlCommand objCmd = new SqlCommand(str, objConn1);
            try
            {
                SqlDataReader dr = null;
                objCmd.Parameters.Add(new SqlParameter("@ADJID", System.Data.SqlDbType.Int));
                objCmd.Parameters["@ADJID"].Value = ID;
                dr = objCmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["TCNT"] == DBNull.Value)
                        cnt = 0;
                    else
                        cnt = int.Parse(dr["TCNT"].ToString());
                }
                dr.Close();

                // Example: a count of 0 gives true (deletable); a count of 3 gives false.
                if (cnt <= 0)
                {
                    objCmd.Dispose();
                    return true;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    objCmd.Dispose();
                    objCmd = null;
                    return false;
                }
            }
            catch (SqlException e)
            {
                // A SQL error returns false, so the bill is treated as not deletable.
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                objCmd = null;
                return false;
            }
            finally
            {
                objConn1.Close();
            }
        }
        #endregion

        #region Is Bill Editable
        public bool IsBillEditable()
        {
            int cnt = 0;
            string str = "";
            // Counts allocations made against the accrued-WIP rows that this journal created. Any
            // such allocation makes the bill not editable, so a count of 0 returns true and a
            // count of 2 returns false.
            str = "SELECT COUNT(WIPID) AS TCNT FROM WIPALLOCATION WHERE WIPID IN(";
            str += "SELECT ID FROM WIP WHERE TRANTYPE='Bill' AND TRANSUBTYPE='Accrued WIP' AND JOURNALID=@JOURNALID)";
            SqlConnection objConn1 = new SqlConnection(Connection.ConnectionString);
            if (objConn1.State == ConnectionState.Closed)
            {
                objConn1.Open();
            }
            SqlCommand objCmd = new SqlCommand(str, objConn1);
            try
            {
                SqlDataReader dr = null;
                objCmd.Parameters.Add(new SqlParameter("@JOURNALID", System.Data.SqlDbType.Int));
                objCmd.Parameters["@JOURNALID"].Value = ID;
                dr = objCmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["TCNT"] == DBNull.Value)
                        cnt = 0;
                    else
                        cnt = int.Parse(dr["TCNT"].ToString());
                }
                dr.Close();

                if (cnt <= 0)
                {
                    objCmd.Dispose();
                    return true;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    objCmd.Dispose();
                    objCmd = null;
                    return false;
                }
            }
            catch (SqlException e)
            {
                // A SQL error returns false, so the bill is treated as not editable.
                ErrorMsg = e.ToString();
                objCmd.Dispose();
                objCmd = null;
                return false;
            }
            finally
            {
                objConn1.Close();
            }
        }
        #endregion
        #region Function To Check Whether The Bill Has No Allocated Amount
        /// <summary>
        /// To Check Whether The Bill Has No Allocated Amount.
        /// </summary>
        /// <returns> True/False </returns>
        public bool IsAdjusted()
        {
            SqlCommand objSQLCmd = null;
            SqlConnection objConn1 = null;
            try
            {
                int intCnt = 0;
                string str = "";
                SqlDataReader dr = null;

                // Counts this journal row only when its ALLOCAMOUNT is non-zero. A NULL
                // ALLOCAMOUNT fails the <> test, so it counts as 0 and the method returns true,
                // the same as a missing row.
                str = "SELECT COUNT(ID) AS TCNT " +
                      "FROM JOURNAL " +
                      "WHERE ALLOCAMOUNT<>0 " +
                      "AND ID=@JOURNALID";
                objConn1 = new SqlConnection(Connection.ConnectionString);
                if (objConn1.State == ConnectionState.Closed)
                {
                    objConn1.Open();
                }
                objSQLCmd = new SqlCommand(str, objConn1);
                objSQLCmd.Parameters.Add(new SqlParameter("@JOURNALID", System.Data.SqlDbType.Int));
                objSQLCmd.Parameters["@JOURNALID"].Value = ID;
                dr = objSQLCmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["TCNT"] == DBNull.Value)
                        intCnt = 0;
                    else
                        intCnt = int.Parse(dr["TCNT"].ToString());
                }
                dr.Close();
                objSQLCmd.Dispose();
                objSQLCmd = null;
                if (intCnt > 0)
                    return false;
                else
                    return true;
            }
            catch (SqlException e)
            {
                // A SQL error returns false, the same answer as "has an allocated amount".
                ErrorMsg = e.ToString();
                objSQLCmd.Dispose();
                objSQLCmd = null;
                return false;
            }
            finally
            {
                if (objConn1 != null)
                    objConn1.Close();
            }

        }
        #endregion

        #region Function To Check Whether A Bill Is Already Paid.
        /// <summary>
        /// To Check Whether A Bill Is Already Allocated With Receipt.
        /// </summary>
        /// <returns> True/False </returns>
        public bool IsBillPaid()
        {
            SqlCommand objSQLCmd = null;
            SqlConnection objConn1 = null;
            try
            {
                int intCnt = 0;
                string str = "";
                SqlDataReader dr = null;
                // Counts receipt allocations that point at this journal, and only while the
                // journal's ALLOCAMOUNT is non-zero. Any match means the bill is treated as paid.
                str = "select count(DocID) as TCNT from Journal J, Allocation A Where A.DocID=J.ID and A.AdjTranType='Receipt' and J.AllocAmount<>0 and J.ID=@JOURNALID";
                objConn1 = new SqlConnection(Connection.ConnectionString);
                if (objConn1.State == ConnectionState.Closed)
                {
                    objConn1.Open();
                }
                objSQLCmd = new SqlCommand(str, objConn1);
                objSQLCmd.Parameters.Add(new SqlParameter("@JOURNALID", System.Data.SqlDbType.Int));
                objSQLCmd.Parameters["@JOURNALID"].Value = ID;
                dr = objSQLCmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["TCNT"] == DBNull.Value)
                        intCnt = 0;
                    else
                        intCnt = int.Parse(dr["TCNT"].ToString());
                }
                dr.Close();
                objSQLCmd.Dispose();
                objSQLCmd = null;
                if (intCnt > 0)
                    return true;
                else
                    return false;
            }
            catch (SqlException e)
            {
                // A SQL error returns false, the same answer as "not paid".
                ErrorMsg = e.ToString();
                objSQLCmd.Dispose();
                objSQLCmd = null;
                return false;
            }
            finally
            {
                if (objConn1 != null)
                    objConn1.Close();
            }

        }
        #endregion

        #region Function To Check Whether WIP Is Already Allocated.
        /// <summary>
        /// To Check Whether WIP Is Already Allocated.
        /// </summary>        
        /// <returns> True/False </returns>
        public bool IsWIPAllocated()
        {
            int intCnt = 0;
            string str = "";

            //This will Check for Bill Allocation WIP
            str = "SELECT COUNT(ID) AS TCNT FROM WIP WHERE JOURNALID=@JOURNALID ";
            // True when any WIP row of type 'Bill' with sub type 'WIP Billed' carries this journal
            // id.
            str += "AND (TRANTYPE='Bill' and TranSubType='WIP Billed') ";
            SqlConnection objConn1 = new SqlConnection(Connection.ConnectionString);
            if (objConn1.State == ConnectionState.Closed)
            {
                objConn1.Open();
            }
            SqlCommand objSQLCmd = new SqlCommand(str, objConn1);
            try
            {
                SqlDataReader dr = null;
                objSQLCmd.Parameters.Add(new SqlParameter("@JOURNALID", System.Data.SqlDbType.Int));
                objSQLCmd.Parameters["@JOURNALID"].Value = ID;
                dr = objSQLCmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["TCNT"] == DBNull.Value)
                        intCnt = 0;
                    else
                        intCnt = int.Parse(dr["TCNT"].ToString());
                }
                dr.Close();

                objSQLCmd.Dispose();
                objSQLCmd = null;
                if (intCnt > 0)
                    return true;
                else
                    return false;
            }
            catch (SqlException e)
            {
                // A SQL error returns false, the same answer as "no WIP allocated".
                ErrorMsg = e.ToString();
                objSQLCmd.Dispose();
                objSQLCmd = null;
                return false;
            }
            finally
            {
                // The private connection is closed on every path, including a successful return.
                objConn1.Close();
            }
        }
        #endregion
    }
}
