/*
 * Loads a sales credit note's master journal row into the object's fields, looks up default VAT
 * and nominal analysis settings for its client or job, checks document numbers for duplicates, and
 * adjusts allocated amounts on journal and WIP rows. The read methods open the shared Connection
 * only when it is closed, run parameterised queries, copy the results into fields, and close the
 * connection on their normal path. On SqlException they store the text in ErrorMsg and return
 * false or 0. The update methods instead attach their commands to SQLTran and leave the connection
 * open, so a transaction must already be started on Connection. Fields that FetchData sets, such
 * as ID, ClientID, JobID and the VAT values, are read by the later lookups.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class BillCreditNotePosting
    {
        #region Data Access
        /// <summary>
        /// Runs two queries for the credit note identified by TranID. The first collects the IDs of
        /// clients linked for billing to the note's client into strClientLink and sets boolIsLink.
        /// The second copies the master control journal row into the object's fields. Returns true
        /// when the second query completes, and false with ErrorMsg set when it throws
        /// SqlException. Only the second query and its row handling are inside the try block.
        /// </summary>
        public bool FetchData()
        {
            Cursor.Current = Cursors.WaitCursor;
            string mSQLStmt = "";

            // The subquery finds the client on this note's journal rows, and the join through
            // ClientLink returns the child clients linked to that master. Only the ID column is
            // read below.
            mSQLStmt += "Select C.ID, C.Code, NM.Name From Client C, ClientLink CL, Name NM Where ";
            mSQLStmt += "C.ID=CL.ChildID and NM.ID=C.NameID and CL.LinkType='Linked for Billing' and ";
            mSQLStmt += "CL.MasterID IN (SELECT DISTINCT CLIENTID FROM JOURNAL ";
            mSQLStmt += "WHERE TRANID=@TRANID AND TRANTYPE='Sales Credit Note')";


            //Open Connection
            if (Connection.State == ConnectionState.Closed)
            {
                // An already open connection, for example one inside a running transaction, is
                // reused as it is.
                Connection.Open();
            }

            SqlCommand com = new SqlCommand(mSQLStmt, Connection);

            com.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
            com.Parameters["@TRANID"].Value = TranID;
            SqlDataReader dr = null;
            dr = com.ExecuteReader();
            int intLinkCount = 0;
            while (dr.Read())
            {
                // Each ID is appended to the current value of strClientLink with a trailing comma.
                // For example, IDs 4 and 9 give "4,9,".
                strClientLink = strClientLink + dr["ID"].ToString() + ",";
                intLinkCount++;
            }

            // Removes the final comma, so "4,9," becomes "4,9". An empty string is left unchanged.
            if (strClientLink != "")
                strClientLink = strClientLink.Substring(0, strClientLink.Length - 1).Trim();

            // boolIsLink is only ever set to true here. When no linked clients are found, it keeps
            // whatever value it already had.
            if (intLinkCount > 0)
                boolIsLink = true;

            // The reader must be closed before the same command and connection can run the next
            // query.
            dr.Close();

            mSQLStmt = "";
            // The LEFT JOINs keep the journal row even when its VATID or PERIODNO has no match. In
            // that case VATCODE, VATRATE or PERIODDESC come back as null.
            mSQLStmt = "SELECT J.ID, J.TRANID, J.DOCNO, J.REFNO, J.TRANDATE, J.PERIODNO, PD.PERIODDESC, ";
            mSQLStmt += "J.TRANTYPE, J.TRANSUBTYPE, J.CLIENTID, J.JOBID, J.NOMINALID,";
            mSQLStmt += "J.ANALYSISID, J.DEBIT, J.CREDIT, J.NETAMOUNT, J.VATAMOUNT,";
            mSQLStmt += "J.GROSSAMOUNT, J.NARRATION,J.PROFORMABILL,J.IGNOREWIP,J.CurrentStatus,J.DraftedByID,J.DraftDate,J.ReviewedByID,J.ReviewDate,J.ApprovedByID,J.ApproveDate,J.SignOffByID,J.SignOffDate,J.PartnerID,J.ManagerID,J.LeadStaffID,";
            mSQLStmt += "FIXEDBILL, J.TEMPLATEID, J.CREATEDON, J.CREATEDBY, J.VATID, V.CODE AS VATCODE,";
            mSQLStmt += "V.RATE AS VATRATE, J.YEARFLAG,J.CONVERSIONRATE FROM JOURNAL J ";
            mSQLStmt += "LEFT JOIN VATRATE V ON (J.VATID = V.ID) ";
            mSQLStmt += "LEFT JOIN PERIODSDATE PD ON J.PERIODNO = PD.PERIODNO ";
            mSQLStmt += "WHERE J.TRANID=@TRANID AND J.TRANTYPE='Sales Credit Note'";
            mSQLStmt += "AND J.TRANSUBTYPE = 'Master Control' ";

            // The command object is reused, so its parameters are cleared first. The second query
            // then has a single @TRANID.
            com.Parameters.Clear();
            com.CommandText = mSQLStmt;

            try
            {

                com.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                com.Parameters["@TRANID"].Value = TranID;
                dr = com.ExecuteReader();

                // If several rows match, each one overwrites the same fields, so the values from
                // the last row read are kept.
                while (dr.Read())                 // Go though each record
                {
                    if (dr["TranSubType"].ToString() == "Master Control")
                    {
                        // These columns are parsed from their string form without null checks. A
                        // null column gives an empty string, and int.Parse then throws
                        // FormatException, which the SqlException handler below does not catch.
                        ID = int.Parse(dr["ID"].ToString());
                        ClientID = int.Parse(dr["ClientID"].ToString());
                        JobID = int.Parse(dr["JobID"].ToString());
                        TranType = "Sales Credit Note";
                        AnalysisID = int.Parse(dr["ANALYSISID"].ToString());
                        VATAmount = double.Parse(dr["VATAmount"].ToString());
                        // When a VAT column is null, the field is left unchanged and keeps its
                        // previous value.
                        if (dr["VATID"] != DBNull.Value)
                            VATID = Convert.ToInt32(dr["VATID"].ToString());
                        if (dr["VATCode"] != DBNull.Value)
                            VATCode = dr["VATCode"].ToString();
                        if (dr["VATRate"] != DBNull.Value)
                            VATRate = double.Parse(dr["VATRate"].ToString());
                        DocNo = dr["DocNo"].ToString();
                        RefNo = dr["REFNO"].ToString();
                        Narration = dr["Narration"].ToString();
                        // A null TranDate becomes DateTime.MinValue, because
                        // Convert.ToDateTime(null) returns that value.
                        if (dr["TranDate"] == System.DBNull.Value)
                            TranDate = Convert.ToDateTime(null);
                        else
                            TranDate = Convert.ToDateTime(dr["TranDate"]);
                        PeriodNo = Convert.ToInt32(dr["PeriodNo"]);
                        // A year flag of "C" is treated as the current year, and period 9999 in
                        // that year is labelled "Future Period". Any other flag, including null,
                        // is labelled "Previous Year" and stored as "L".
                        if (Convert.ToString(dr["YearFlag"]) == "C")
                        {
                            if (PeriodNo == 9999)
                                PeriodDesc = "Future Period";
                            else
                                PeriodDesc = Convert.ToString(dr["PeriodDesc"]);

                            YearFlag = "C";
                        }
                        else
                        {
                            PeriodDesc = "Previous Year";
                            YearFlag = "L";
                        }
                        GrossAmount = double.Parse(dr["GROSSAMOUNT"].ToString());
                        NetAmount = double.Parse(dr["NETAMOUNT"].ToString());
                        ProformaBill = dr["PROFORMABILL"].ToString();
                        IgnoreWIP = dr["IGNOREWIP"].ToString();
                        if (!(dr["CurrentStatus"] == DBNull.Value))
                            CurrentStatus = dr["CurrentStatus"].ToString();
                        else
                            CurrentStatus = "";
                        // A missing staff ID is stored as 0, so 0 means "not set" for all seven of
                        // these ID fields.
                        if (!(dr["DraftedByID"] == DBNull.Value))
                            intDraftedByID = int.Parse(dr["DraftedByID"].ToString());
                        else
                            intDraftedByID = 0;
                        if (!(dr["ReviewedByID"] == DBNull.Value))
                            intReviewedByID = int.Parse(dr["ReviewedByID"].ToString());
                        else
                            intReviewedByID = 0;
                        if (!(dr["ApprovedByID"] == DBNull.Value))
                            intApprovedByID = int.Parse(dr["ApprovedByID"].ToString());
                        else
                            intApprovedByID = 0;
                        if (!(dr["SignOffByID"] == DBNull.Value))
                            intSignOffByID = int.Parse(dr["SignOffByID"].ToString());
                        else
                            intSignOffByID = 0;

                        if (!(dr["PartnerID"] == DBNull.Value))
                            intPartnerID = int.Parse(dr["PartnerID"].ToString());
                        else
                            intPartnerID = 0;
                        if (!(dr["ManagerID"] == DBNull.Value))
                            intManagerID = int.Parse(dr["ManagerID"].ToString());
                        else
                            intManagerID = 0;
                        if (!(dr["LeadStaffID"] == DBNull.Value))
                            intLeadStaffID = int.Parse(dr["LeadStaffID"].ToString());
                        else
                            intLeadStaffID = 0;

                        // Unlike the IDs above, a null date leaves the field holding whatever it
                        // held before this call.
                        if (!(dr["DraftDate"] == DBNull.Value))
                            dtDraftDate = Convert.ToDateTime(dr["DraftDate"].ToString());
                        if (!(dr["ReviewDate"] == DBNull.Value))
                            dtReviewDate = Convert.ToDateTime(dr["ReviewDate"].ToString());
                        if (!(dr["ApproveDate"] == DBNull.Value))
                            dtApproveDate = Convert.ToDateTime(dr["ApproveDate"].ToString());
                        if (!(dr["SignOffDate"] == DBNull.Value))
                            dtSignOffDate = Convert.ToDateTime(dr["SignOffDate"].ToString());

                        // FIXEDBILL, TEMPLATEID, CREATEDBY, CREATEDON and CONVERSIONRATE are
                        // parsed without null checks, so a null in any of them throws.
                        FixedBill = dr["FIXEDBILL"].ToString();
                        TemplateID = int.Parse(dr["TEMPLATEID"].ToString());
                        CreatedBy = int.Parse(dr["CREATEDBY"].ToString());
                        CreatedOn = DateTime.Parse(dr["CREATEDON"].ToString());
                        ConversionRate = double.Parse(dr["CONVERSIONRATE"].ToString());

                    }
                    else if (dr["TranSubType"].ToString() == "Analysis" &&
                            int.Parse(dr["NOMINALID"].ToString()) == VATControlID)
                    {
                        // For an analysis row posted to the VATControlID nominal, its VAT amount
                        // is added to the running total, and its VAT ID, code and rate replace the
                        // current ones.
                        VATAmount += double.Parse(dr["VATAmount"].ToString());
                        VATID = int.Parse(dr["VATID"].ToString());
                        VATCode = dr["VATCode"].ToString();
                        VATRate = double.Parse(dr["VATRate"].ToString());
                    }
                }

                // On success the reader, the command and the connection are all released, so the
                // next data call reopens Connection.
                dr.Close();
                com.Dispose();
                Connection.Close();

                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException Ex)
            {
                // ErrorMsg receives the full exception text, including the stack trace, and false
                // tells the caller the fields may be only partly filled.
                ErrorMsg = Ex.ToString();
                if (dr != null) dr.Close();
                com.Dispose();
                Connection.Close();
                return false;
            }
        }
        #endregion

        #region Populate Combos
        /// <summary>
        /// Finds the VATRATE row whose code and rate both equal the current VATCode and VATRate,
        /// and stores its ID in VATID. With no match, VATID keeps its previous value. With several
        /// matches, the last one read wins. On SqlException only ErrorMsg is set, and nothing is
        /// reported back through a return value.
        /// </summary>
        public void GetVATID()
        {
            Cursor.Current = Cursors.WaitCursor;

            string mSQLStmt = "";

            mSQLStmt = "SELECT ID FROM VATRATE WHERE RATE=@RATE AND CODE=@CODE";

            //Open Connection
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }

            SqlCommand com = new SqlCommand(mSQLStmt, Connection);
            SqlDataReader dr = null;

            try
            {
                com.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
                com.Parameters.Add(new SqlParameter("@RATE", SqlDbType.Decimal));
                com.Parameters["@CODE"].Value = VATCode;
                // VATRate is a double sent as a Decimal parameter. A row matches only when its
                // RATE equals the converted value exactly.
                com.Parameters["@RATE"].Value = VATRate;
                dr = com.ExecuteReader();

                while (dr.Read()) // Go though each record
                {             
                    VATID = int.Parse(dr["ID"].ToString());                    
                }

                dr.Close();

                Cursor.Current = Cursors.Default;

                com.Dispose();
                Connection.Close();
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                if (dr != null) dr.Close();
                com.Dispose();
                Connection.Close();
            }
        }

        /// <summary>
        /// Chooses the nominal analysis ID for the current ClientID, and for JobID when
        /// ClientJobType is "Job". A positive job value wins. Otherwise the client's value is used.
        /// The result is stored in AnalysisID and returned. It is 0 when neither lookup finds a row
        /// or when a SqlException occurs.
        /// </summary>
        public int GetDefaultAnalysis(string ClientJobType)
        {
            Cursor.Current = Cursors.WaitCursor;

            int intClientAnal = 0;
            string mSQLStmt = "";
            // Starting from 0 stops a value from an earlier call from passing the fallback test
            // below.
            AnalysisID = 0;

            // The inner join means a client whose NOMINALID has no NOMINALANALYSIS row returns
            // nothing, so intClientAnal stays 0. CODE is selected but not read.
            mSQLStmt = "SELECT C.NOMINALID, NA.CODE FROM CLIENT C, NOMINALANALYSIS NA WHERE NA.ID=C.NOMINALID AND C.ID=@ID";
            
            //Open Connection
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }

            SqlCommand com = new SqlCommand(mSQLStmt, Connection);

            try
            {
                SqlDataReader dr = null;

                com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                com.Parameters["@ID"].Value = ClientID;
                dr = com.ExecuteReader();
                AnalysisID = 0;

                while (dr.Read())                 // Go though each record
                {
                    intClientAnal = int.Parse(dr["NOMINALID"].ToString());
                }

                dr.Close();

                // Only the exact string "Job" triggers the job lookup. Any other value, including
                // null, uses the client's setting alone.
                if (ClientJobType == "Job")
                {
                    mSQLStmt = "SELECT J.NOMINALID, NA.CODE FROM JOB J, NOMINALANALYSIS NA WHERE NA.ID=J.NOMINALID AND J.CLIENTID=@CLIENTID AND J.ID=@JOBID";

                    com.CommandText = mSQLStmt;
                    com.Parameters.Clear();
                    com.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    com.Parameters["@CLIENTID"].Value = ClientID;
                    com.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    com.Parameters["@JOBID"].Value = JobID;
                    dr = com.ExecuteReader();

                    while (dr.Read())                 // Go though each record
                    {
                        AnalysisID = int.Parse(dr["NOMINALID"].ToString());
                    }

                    dr.Close();
                }

                // For example, if the job has no row or has nominal 0 and the client has nominal
                // 12, AnalysisID becomes 12.
                if (AnalysisID <= 0)
                {
                    AnalysisID = intClientAnal;
                }

                Cursor.Current = Cursors.Default;

                Connection.Close();
                com.Dispose();
                return AnalysisID;
            }
            catch (SqlException Ex)
            {
                // The return value of 0 is the same as for "nothing found", so the return value
                // alone does not show that an error occurred.
                ErrorMsg = Ex.ToString();
                Connection.Close();
                com.Dispose();
                return 0;
            }
        }

        /// <summary>
        /// Chooses the default VAT ID, code and rate using the same rule as GetDefaultAnalysis. The
        /// job's VAT applies when ClientJobType is "Job" and the job has a positive VATID.
        /// Otherwise the client's VAT is used. The three fields are set together and VATID is
        /// returned, with 0 on no match or on SqlException.
        /// </summary>
        public int GetDefaultVAT(string ClientJobType)
        {
            Cursor.Current = Cursors.WaitCursor;

            int intClientVAT = 0;
            string strClientCode = "";
            double dblClientRate = 0;

            string mSQLStmt = "";
            // The fields are cleared first, so a lookup that finds nothing leaves 0, an empty code
            // and a 0 rate rather than old values.
            VATID = 0;
            VATCode = "";
            VATRate = 0;

            mSQLStmt = "SELECT C.VATID, VR.CODE, VR.RATE FROM CLIENT C, VATRATE VR WHERE VR.ID=C.VATID AND C.ID=@ID";
            //Open Connection
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }

            SqlCommand com = new SqlCommand(mSQLStmt, Connection);
            SqlDataReader dr = null;

            try
            {
                com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                com.Parameters["@ID"].Value = ClientID;
                dr = com.ExecuteReader();
                VATID = 0;

                while (dr.Read())                 // Go though each record
                {
                    // The client's values are held in locals until it is known whether a job row
                    // overrides them.
                    intClientVAT = int.Parse(dr["VATID"].ToString());
                    strClientCode = dr["CODE"].ToString().Trim();
                    dblClientRate = double.Parse(dr["RATE"].ToString().Trim()); ;
                }

                dr.Close();

                if (ClientJobType == "Job")
                {
                    mSQLStmt = "SELECT J.VATID, VR.CODE, VR.RATE FROM JOB J, VATRATE VR WHERE VR.ID=J.VATID AND J.CLIENTID=@CLIENTID AND J.ID=@JOBID";

                    com.CommandText = mSQLStmt;
                    com.Parameters.Clear();
                    com.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    com.Parameters["@CLIENTID"].Value = ClientID;
                    com.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    com.Parameters["@JOBID"].Value = JobID;
                    dr = com.ExecuteReader();

                    while (dr.Read())                 // Go though each record
                    {
                        VATID = int.Parse(dr["VATID"].ToString());
                        VATCode = dr["CODE"].ToString().Trim();
                        VATRate = double.Parse(dr["RATE"].ToString().Trim()); ;
                    }

                    dr.Close();
                }

                // The client's ID, code and rate are copied as a set, so the code and rate always
                // belong to the chosen VATID. For example, with no job VAT and client VAT 3, code
                // "S" and rate 20, all three fields take those values.
                if (VATID <= 0)
                {
                    VATID = intClientVAT;
                    VATCode = strClientCode;
                    VATRate = dblClientRate;
                }

                Cursor.Current = Cursors.Default;

                dr.Close();
                com.Dispose();
                Connection.Close();
                return VATID;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                if (dr != null) dr.Close();
                com.Dispose();
                Connection.Close();
                return 0;
            }
            finally
            {
                // This runs after both the success and the error paths. Calling Close on a
                // SqlDataReader that is already closed has no effect.
                if (dr != null) dr.Close();
            }
        }

        /// <summary>
        /// The reverse of GetVATID: loads the code and rate for the current VATID. When no row
        /// matches, VATCode and VATRate keep their previous values, and on SqlException only
        /// ErrorMsg is set.
        /// </summary>
        public void SetVATCodeRate()
        {
            Cursor.Current = Cursors.WaitCursor;

            string mSQLStmt = "";

            mSQLStmt = "SELECT CODE, RATE FROM VATRATE WHERE ID=@ID";

            //Open Connection
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }

            SqlCommand com = new SqlCommand(mSQLStmt, Connection);
            SqlDataReader dr = null;

            try
            {
                com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                com.Parameters["@ID"].Value = VATID;
                dr = com.ExecuteReader();

                while (dr.Read()) // Go though each record
                {
                    VATCode = dr["CODE"].ToString().Trim();
                    VATRate = double.Parse(dr["RATE"].ToString());
                }

                dr.Close();

                Cursor.Current = Cursors.Default;

                com.Dispose();
                Connection.Close();
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                if (dr != null) dr.Close();
                com.Dispose();
                Connection.Close();
            }
        }
        #endregion

        #region Data Assignment
        /// <summary>
        /// Reports whether another master control sales credit note already uses DocumentNo. In
        /// "Edit" mode it returns false without querying. A SqlException also returns false, which
        /// is the same result as "no duplicate".
        /// </summary>
        public bool IsBillDuplicate(string Mode, string DocumentNo)
        {
            if (Mode == "Edit")
                return false;

            Cursor.Current = Cursors.WaitCursor;

            bool boolDuplicate = false;
            string mSQLStmt = "";
            mSQLStmt = "SELECT COUNT(*) AS CNT FROM JOURNAL WHERE TRANTYPE='Sales Credit Note' AND TRANSUBTYPE='Master Control' ";
            mSQLStmt += "AND DOCNO = @DOCNO";

            //Open Connection
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }

            SqlCommand com = new SqlCommand(mSQLStmt, Connection);
            SqlDataReader dr = null;

            try
            {
                com.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                com.Parameters["@DOCNO"].Value = DocumentNo;
                dr = com.ExecuteReader();

                // COUNT(*) always returns exactly one row, so the loop reads a single value. Any
                // count above 0 marks a duplicate.
                while (dr.Read()) // Go though each record
                {
                    if (dr["CNT"] != DBNull.Value)
                    {
                        if (int.Parse(dr["CNT"].ToString()) > 0)
                        {
                            boolDuplicate = true;
                            break;
                        }
                    }
                }

                dr.Close();

                Cursor.Current = Cursors.Default;

                dr.Close();
                com.Dispose();

                Connection.Close();

                return boolDuplicate;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                if (dr != null) dr.Close();
                com.Dispose();
                Connection.Close();
                return false;
            }
        }
        #endregion

        #region Record Updation
        /// <summary>
        /// Passes a command bound to SQLTran, together with this note's ID, to
        /// Functions.UpdateNomAnalBalance with the flag set to true. UpdateNomAnalBal makes the
        /// same call with false. Both need SQLTran to be open on Connection.
        /// </summary>
        public void ReverseNomAnalBal()
        {
            SqlCommand com = new SqlCommand("", Connection);
            com.Transaction = SQLTran;
            Functions.UpdateNomAnalBalance(com, ID, "Sales Credit Note", true);
        }

        public void UpdateNomAnalBal()
        {
            SqlCommand com = new SqlCommand("", Connection);
            com.Transaction = SQLTran;
            Functions.UpdateNomAnalBalance(com, ID, "Sales Credit Note", false);
        }

        /// <summary>
        /// Moves a billed WIP row's allocation by the change between the new and the previous
        /// amount. For example, previous 100 and new 150 add 50 to ALLOCAMOUNT and take 50 from
        /// BALANCE. A lower new amount gives a negative change and reverses the direction. An
        /// intWIPID of 0 means there is nothing to update and returns true.
        /// </summary>
        private bool UpdateWIPAllocAmount(double dblAllocAmt, double dblPrevAllocAmt, int intWIPID)
        {
            if (intWIPID == 0)
                return true;

            SqlCommand com = new SqlCommand("", Connection);
            com.Transaction = SQLTran;

            com.Parameters.Clear();

            try
            {
                // Only Bill or Fees Journal rows with subtype Bills Raised are changed. An ID that
                // does not match these updates nothing and still returns true.
                string mSQLStmt = "UPDATE WIP SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, BALANCE = BALANCE - @ALLOCAMOUNT WHERE ID = @ID AND TRANTYPE IN('Bill','Fees Journal') AND TRANSUBTYPE = 'Bills Raised'";


                com.CommandText = mSQLStmt;

                com.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

                com.Parameters["@ALLOCAMOUNT"].Value = (dblAllocAmt - dblPrevAllocAmt);
                com.Parameters["@ID"].Value = intWIPID;
                com.ExecuteNonQuery();

                return true;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                // Rolling back ends the whole shared transaction and undoes every earlier change
                // made in it. After a false return the caller cannot keep using SQLTran.
                SQLTran.Rollback();
                com.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Totals this credit note's allocations per target document, then adds each total to that
        /// journal row's AllocAmount, or subtracts it when boolReverse is true. The rows are
        /// buffered in a DataTable because the reader must be closed before the same command can
        /// run the updates. A failed update sets ErrorMsg and rethrows without rolling back, so the
        /// caller decides what happens to SQLTran.
        /// </summary>
        public void UpdateAllocatedAmount(int intCrnID, bool boolReverse)
        {
            SqlCommand com = new SqlCommand("", Connection);
            com.Transaction = SQLTran;
            com.Parameters.Clear();

            // Grouping gives one update per document. For example, allocations of 30 and 20 to
            // document 7 become a single change of 50.
            string mSQLStmt = "SELECT DocID,DocTranType,Sum(Amount) as Amount FROM Allocation WHERE AdjTranType = 'Sales Credit Note' and AdjID=@ID group by DocID,DocTranType";

            com.CommandText =  mSQLStmt;
            com.CommandText = mSQLStmt;

           
            com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            com.Parameters["@ID"].Value = intCrnID;
           
            SqlDataReader dr = null;
            dr = com.ExecuteReader();

            DataTable dtbl = new DataTable();

            dtbl.Columns.Add("DOCID", System.Type.GetType("System.Int32"));
            dtbl.Columns.Add("DOCTRANTYPE", System.Type.GetType("System.String"));
            dtbl.Columns.Add("AMOUNT", System.Type.GetType("System.Decimal"));

            // Values are read as strings and converted. A null DocID or Amount would make these
            // conversions throw, and that exception is outside any handler in this method.
            while (dr.Read())
            {
                dtbl.Rows.Add(new object[] {Convert.ToInt32(dr["DocID"].ToString()),dr["DocTranType"].ToString().Trim(),
                                 Convert.ToDouble(dr["Amount"].ToString())});
            }
            dr.Close();

            foreach (DataRow dRow in dtbl.Rows)
            {
                string s = "";
                // The same grouped amounts are used in both directions, so a reverse exactly
                // undoes an earlier forward call made with the same allocation rows.
                if (boolReverse)
                {
                    s = "UPDATE Journal SET AllocAmount = (AllocAmount-@AllocAmt) where ID=@ID";
                }
                else
                {
                    s = "UPDATE Journal SET AllocAmount = (AllocAmount+@AllocAmt) where ID=@ID";
                }
                
                com.CommandText = s;
                com.Parameters.Clear();
                // The amount is sent as Float, while UpdateJournalAllocAmount sends its change as
                // Decimal.
                com.Parameters.Add(new SqlParameter("@AllocAmt", SqlDbType.Float));
                com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                com.Parameters["@AllocAmt"].Value = Convert.ToDouble(dRow["Amount"]);
                com.Parameters["@ID"].Value = Convert.ToInt32(dRow["DOCID"].ToString());
                // A failed update is recorded in ErrorMsg and passed on to the caller.
                try
                {
                    com.ExecuteNonQuery();
                }
                catch (SqlException Ex)
                {
                    ErrorMsg = Ex.ToString();
                    throw;
                }
            }             
        }

        /// <summary>
        /// Subtracts this credit note's allocation totals from the journal rows they point to,
        /// grouped only by DocID. This is the same effect as UpdateAllocatedAmount with boolReverse
        /// set to true, except that the rows are not split by document type. Failures set ErrorMsg
        /// and rethrow.
        /// </summary>
        public void UpdateLinkAllocatedAmount(int intCrnID)
        {
            SqlCommand com = new SqlCommand("", Connection);
            com.Transaction = SQLTran;
            com.Parameters.Clear();

            string mSQLStmt = "SELECT DocID,Sum(Amount) as Amount FROM Allocation WHERE AdjTranType = 'Sales Credit Note' and AdjID=@ID group by DocID";

            com.CommandText = mSQLStmt;
            com.CommandText = mSQLStmt;


            com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            com.Parameters["@ID"].Value = intCrnID;

            SqlDataReader dr = null;
            dr = com.ExecuteReader();

            DataTable dtbl = new DataTable();

            dtbl.Columns.Add("DOCID", System.Type.GetType("System.Int32"));            
            dtbl.Columns.Add("AMOUNT", System.Type.GetType("System.Decimal"));

            while (dr.Read())
            {
                dtbl.Rows.Add(new object[] {Convert.ToInt32(dr["DocID"].ToString()),
                                 Convert.ToDouble(dr["Amount"].ToString())});
            }

            dr.Close();

            foreach (DataRow dRow in dtbl.Rows)
            {
                string s = "UPDATE Journal SET AllocAmount = (AllocAmount-@AllocAmt) where ID=@ID";

                com.CommandText = s;
                com.Parameters.Clear();
                com.Parameters.Add(new SqlParameter("@AllocAmt", SqlDbType.Float));
                com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                com.Parameters["@AllocAmt"].Value = Convert.ToDouble(dRow["Amount"]);
                com.Parameters["@ID"].Value = Convert.ToInt32(dRow["DOCID"].ToString());
                try
                {
                    com.ExecuteNonQuery();
                }
                catch (SqlException Ex)
                {
                    ErrorMsg = Ex.ToString();
                    throw;
                }
            } 
        }

        /// <summary>
        /// Reads every allocation row of the credit note identified by the intID field, which is
        /// not the same as ID, without grouping. In "Delete" mode it backs each amount out of the
        /// matching Bills Raised WIP rows. In any other mode the rows are read and nothing is
        /// changed.
        /// </summary>
        public void UpdateAllocatedAmount(string mMode)
        {
            SqlCommand com = new SqlCommand("", Connection);
            com.Transaction = SQLTran;
            com.Parameters.Clear();

            // Discount is selected but not buffered. The @Discount parameter below is always 0.
            string mSQLStmt = "SELECT DocID, ClientID, JobID, AdjTranType, AdjID, Amount, Discount ";
            mSQLStmt += "FROM Allocation WHERE AdjTranType = 'Sales Credit Note' and AdjID=@ID";

            com.CommandText = mSQLStmt;
            com.CommandText = mSQLStmt;

            com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            com.Parameters["@ID"].Value = intID;

            SqlDataReader dr = null;
            dr = com.ExecuteReader();

            DataTable dtbl = new DataTable();

            dtbl.Columns.Add("DOCID", System.Type.GetType("System.Int32"));
            dtbl.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
            dtbl.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
            dtbl.Columns.Add("ADJTRANTYPE", System.Type.GetType("System.String"));
            dtbl.Columns.Add("AMOUNT", System.Type.GetType("System.Decimal"));

            while (dr.Read())
            {
                dtbl.Rows.Add(new object[] {Convert.ToInt32(dr["DOCID"].ToString()),Convert.ToInt32(dr["CLIENTID"].ToString()),
                                 Convert.ToDouble(dr["JOBID"].ToString()),
                                 dr["ADJTRANTYPE"].ToString(),Convert.ToDouble(dr["AMOUNT"].ToString())});
            }

            dr.Close();

            if (mMode == "Delete")
            {
                foreach (DataRow dRow in dtbl.Rows)
                {
                    string s = "UPDATE WIP SET AllocAmount = (AllocAmount-@AllocAmt), ";
                    // Column references on the right of SET use the values from before the update,
                    // so Balance subtracts the reduced AllocAmount explicitly.
                    // For example, gross 500, alloc 200 and amount 50 give alloc 150 and balance
                    // 350.
                    s += "Balance = (GrossAmount-(AllocAmount-@AllocAmt)),";
                    // The match is on JournalID, ClientID, JobID and subtype, so every WIP row
                    // sharing those values receives the same change.
                    s += "AllocDisc = (AllocDisc-@Discount) Where JournalID = @ID ";
                    s += "AND ClientID = @ClientID AND JobID = @JobID AND ";
                    s += "TranSubType = 'Bills Raised' ";

                    com.CommandText = s;
                    com.Parameters.Clear();
                    com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    com.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                    com.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    com.Parameters.Add(new SqlParameter("@AllocAmt", SqlDbType.Float));
                    com.Parameters.Add(new SqlParameter("@Discount", SqlDbType.Float));
                    com.Parameters["@ID"].Value = Convert.ToInt32(dRow["DOCID"].ToString());
                    com.Parameters["@ClientID"].Value = Convert.ToInt32(dRow["CLIENTID"].ToString());
                    com.Parameters["@JobID"].Value = Convert.ToInt32(dRow["JOBID"].ToString());
                    // With a discount of 0, AllocDisc is written back with its existing value.
                    com.Parameters["@Discount"].Value = 0;
                    com.Parameters["@AllocAmt"].Value = Convert.ToDouble(dRow["Amount"]);
                    try
                    {
                        com.ExecuteNonQuery();
                    }
                    catch (SqlException Ex)
                    {
                        ErrorMsg = Ex.ToString();
                        throw;
                    }
                } 
            }
            // The command is left undisposed, still attached to the open transaction. Only its
            // parameters are cleared.
            com.Parameters.Clear();

        }

        /// <summary>
        /// Adds the change between the new and the previous allocation to one journal row's
        /// ALLOCAMOUNT. For example, previous 80 and new 50 subtract 30. Unlike the WIP update,
        /// there is no filter on transaction type, so any journal ID is accepted. On SqlException
        /// it rolls back the shared transaction and returns false.
        /// </summary>
        private bool UpdateJournalAllocAmount(int intJournalID, double dblAllocAmt, double dblPrevAllocAmt)
        {
            SqlCommand com = new SqlCommand("", Connection);
            com.Transaction = SQLTran;

            com.Parameters.Clear();

            try
            {
                string mSQLStmt = "UPDATE JOURNAL SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT WHERE ID = @ID";

                com.CommandText = mSQLStmt;

                com.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                com.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

                com.Parameters["@ALLOCAMOUNT"].Value = (dblAllocAmt - dblPrevAllocAmt);
                com.Parameters["@ID"].Value = intJournalID;
                com.ExecuteNonQuery();

                return true;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                SQLTran.Rollback();
                com.Dispose();
                return false;
            }
        }
        #endregion

    }
}
