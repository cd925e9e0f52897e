/*
 * Posts the work-in-progress side of a sales credit note, using the class's shared Connection and
 * SQLTran for every command. UpdateWIP adds an amount to the note's "Sales Credit Note" WIP row
 * for a journal, subtype, client and job, or creates that row through InsertWIPForAccrued.
 * InsertWIPAllocForAccrued links a WIP row to the note's adjustment in WIPALLOCATION and moves the
 * amount from that row's BALANCE to its ALLOCAMOUNT. AdjustAlloc reapplies or reverses all
 * allocations recorded for the note's ID. UpdateNomAnalBalance pushes the note's journal debits
 * and credits into NominalAnalysis rows and their heads.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class BillCreditNotePosting
    {
        /// <summary>
        /// Records AMOUNT as allocated from WIP row WIPID to adjustment ADJID, then moves the same
        /// AMOUNT out of that WIP row's BALANCE. A second call for the same WIPID/ADJID pair adds
        /// to the existing allocation row instead of inserting another. Returns true without
        /// writing when IgnoreWIP is not exactly "No". On a SqlException it stores the text in
        /// ErrorMsg, rolls back the shared transaction (undoing every earlier step of the posting,
        /// not just this one) and returns false.
        /// </summary>
        public bool InsertWIPAllocForAccrued(int WIPID, int STAFFID, string WIPTRANTYPE, System.DateTime WIPTRANDATE, int ADJID, string ADJTRANTYPE, System.DateTime ADJTRANDATE, double AMOUNT)
        {
            SqlCommand SQLCmd = null;
            try
            {
                // Exact, case-sensitive comparison: "no", "Yes" or null all skip the allocation
                // and the WIP update, yet the method still reports success.
                if (IgnoreWIP == "No")
                {
                    // The count picks insert or update. Example: the first call for WIPID 7, ADJID
                    // 12 with AMOUNT 100 inserts a row of 100; a later call for the same pair with
                    // AMOUNT 40 leaves one row of 140.
                    string SQLString = "SELECT COUNT(*) AS TCNT FROM WIPALLOCATION WHERE WIPID=@WIPID AND ADJID=@ADJID";
                    SQLCmd = new SqlCommand(SQLString, Connection);
                    SQLCmd.Transaction = SQLTran;
                    SQLCmd.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                    SQLCmd.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                    SQLCmd.Parameters["@WIPID"].Value = WIPID;
                    SQLCmd.Parameters["@ADJID"].Value = ADJID;
                    SqlDataReader dr = SQLCmd.ExecuteReader();
                    int cnt = 0;
                    // COUNT(*) always yields exactly one row, so the loop body runs once and cnt
                    // holds the count.
                    while (dr.Read())
                        cnt = int.Parse(dr["TCNT"].ToString());
                    // The reader is closed before the same command and connection are used again,
                    // since a SqlConnection without multiple active result sets refuses new
                    // commands while a reader is open.
                    dr.Close();

                    if (cnt <= 0)
                    {
                        SQLString = "INSERT INTO WIPALLOCATION(WIPID, WIPTRANTYPE, WIPTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, AMOUNT, STAFFID, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                        SQLString += " VALUES ";
                        SQLString += "(@WIPID, @WIPTRANTYPE, @WIPTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, @AMOUNT, @STAFFID, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                        // The command object is reused, so the lookup's parameters are cleared
                        // before the insert's full set is added under the same names.
                        SQLCmd.Parameters.Clear();
                        SQLCmd.CommandText = SQLString;
                        SQLCmd.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                        SQLCmd.Parameters.Add(new SqlParameter("@WIPTRANTYPE", SqlDbType.VarChar));
                        SQLCmd.Parameters.Add(new SqlParameter("@WIPTRANDATE", SqlDbType.DateTime));
                        SQLCmd.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                        SQLCmd.Parameters.Add(new SqlParameter("@ADJTRANTYPE", SqlDbType.VarChar));
                        SQLCmd.Parameters.Add(new SqlParameter("@ADJTRANDATE", SqlDbType.DateTime));
                        SQLCmd.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                        SQLCmd.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
                        SQLCmd.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                        SQLCmd.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                        SQLCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                        SQLCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                        SQLCmd.Parameters["@WIPID"].Value = WIPID;
                        SQLCmd.Parameters["@WIPTRANTYPE"].Value = WIPTRANTYPE;
                        SQLCmd.Parameters["@WIPTRANDATE"].Value = WIPTRANDATE;
                        SQLCmd.Parameters["@ADJID"].Value = ADJID;
                        SQLCmd.Parameters["@ADJTRANTYPE"].Value = ADJTRANTYPE;
                        SQLCmd.Parameters["@ADJTRANDATE"].Value = ADJTRANDATE;
                        SQLCmd.Parameters["@AMOUNT"].Value = AMOUNT;
                        SQLCmd.Parameters["@STAFFID"].Value = STAFFID;

                        // A positive CreatedBy field carries a stored creator and CreatedOn time
                        // into the new row; zero or negative stamps the current UserID and the
                        // clock. LASTCHANGED fields always get UserID and now.
                        if (CreatedBy <= 0)
                        {
                            SQLCmd.Parameters["@CREATEDBY"].Value = UserID;
                            SQLCmd.Parameters["@CREATEDON"].Value = DateTime.Now;
                        }
                        else
                        {
                            SQLCmd.Parameters["@CREATEDBY"].Value = CreatedBy;
                            SQLCmd.Parameters["@CREATEDON"].Value = CreatedOn;
                        }

                        SQLCmd.Parameters["@LASTCHANGEDBY"].Value = UserID;
                        SQLCmd.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                    }
                    else
                    {
                        // Adds to the stored amount rather than replacing it, so a negative AMOUNT
                        // lowers the allocation. This path leaves the LASTCHANGED columns
                        // untouched.
                        SQLString = "UPDATE WIPALLOCATION SET AMOUNT=AMOUNT+@AMOUNT WHERE WIPID=@WIPID AND ADJID=@ADJID";
                        SQLCmd.Parameters.Clear();
                        SQLCmd.CommandText = SQLString;
                        SQLCmd.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                        SQLCmd.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                        SQLCmd.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                        SQLCmd.Parameters["@WIPID"].Value = WIPID;
                        SQLCmd.Parameters["@ADJID"].Value = ADJID;
                        SQLCmd.Parameters["@AMOUNT"].Value = AMOUNT;
                    }

                    // Runs whichever statement the branch above prepared, the insert or the
                    // additive update.
                    SQLCmd.ExecuteNonQuery();

                    // ALLOCAMOUNT rises and BALANCE falls by the same AMOUNT, so their sum is
                    // unchanged. Example: ALLOCAMOUNT 0 and BALANCE 500 with AMOUNT 200 become 200
                    // and 300. Only Time, Expense and Journal rows match; for any other WIPID the
                    // allocation row is still written but no WIP totals move.
                    SQLString = "UPDATE WIP SET ALLOCAMOUNT=(ALLOCAMOUNT+@AMOUNT), BALANCE=(BALANCE-@AMOUNT) ";
                    SQLString += "WHERE ID = @ID AND TRANTYPE IN('Time','Expense','Journal')";
                    SQLCmd.CommandText = SQLString;
                    SQLCmd.Parameters.Clear();
                    SQLCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    SQLCmd.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                    SQLCmd.Parameters["@ID"].Value = WIPID;
                    SQLCmd.Parameters["@AMOUNT"].Value = AMOUNT;
                    SQLCmd.ExecuteNonQuery();
                    SQLCmd.Dispose();
                }
                return true;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.ToString();
                // Rolling back ends the transaction shared with the caller, so the caller must not
                // issue further commands on SQLTran after this returns false.
                SQLTran.Rollback();
                SQLCmd.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Inserts one WIP row typed "Sales Credit Note" with the given subtype. NETAMOUNT,
        /// GROSSAMOUNT and BALANCE all take mAmount while VATAMOUNT and ALLOCAMOUNT are 0, so
        /// BALANCE equals GROSSAMOUNT minus ALLOCAMOUNT when the row is created. The WIPDRID and
        /// WIPCRID columns are written as 0 whatever mWIPDrID and mWIPCrID hold. Returns false
        /// after ErrorMsg is set and the transaction is rolled back on a SqlException.
        /// </summary>
        public bool InsertWIPForAccrued(int mJournalID, string mDocNo, string mRefNo, int mParentClientID, string mTranSubType, System.DateTime mTranDate, int mPeriodNo, int mClientId, int mJobID, int mWIPDrID, int mWIPCrID, double mAmount, string mProforma)
        {
            SqlCommand SQLCmd = null;
            try
            {
                string SQLString = "INSERT INTO WIP(JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
                SQLString += "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT,";
                SQLString += "VATAMOUNT, GROSSAMOUNT, ALLOCAMOUNT, BALANCE, PROFORMABILL,SignedOff, IGNOREWIP,";
                SQLString += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                SQLString += " VALUES ";
                SQLString += "(@JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
                SQLString += "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @VATAMOUNT,";
                SQLString += "@GROSSAMOUNT, @ALLOCAMOUNT, @BALANCE, @PROFORMABILL,@SignedOff, @IGNOREWIP,";
                SQLString += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                SQLCmd = new SqlCommand(SQLString, Connection);
                SQLCmd.Transaction = SQLTran;
                SQLCmd.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                SQLCmd.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                SQLCmd.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                SQLCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                SQLCmd.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                SQLCmd.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@PARENTCLIENTID", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@WIPCRID", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@DISCPERCENT", SqlDbType.Decimal));
                SQLCmd.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                SQLCmd.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                SQLCmd.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                SQLCmd.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                SQLCmd.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                SQLCmd.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                SQLCmd.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                SQLCmd.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
                SQLCmd.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                SQLCmd.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                SQLCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                SQLCmd.Parameters["@JOURNALID"].Value = mJournalID;
                SQLCmd.Parameters["@DOCNO"].Value = mDocNo;
                SQLCmd.Parameters["@REFNO"].Value = mRefNo;
                // The type is fixed here; UpdateWIP and AdjustAlloc find these rows by this exact
                // text.
                SQLCmd.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                SQLCmd.Parameters["@TRANSUBTYPE"].Value = mTranSubType;
                SQLCmd.Parameters["@TRANDATE"].Value = mTranDate;
                SQLCmd.Parameters["@PERIODNO"].Value = mPeriodNo;
                SQLCmd.Parameters["@PARENTCLIENTID"].Value = mParentClientID;
                SQLCmd.Parameters["@CLIENTID"].Value = mClientId;
                SQLCmd.Parameters["@JOBID"].Value = mJobID;
                SQLCmd.Parameters["@WIPDRID"].Value = 0;
                SQLCmd.Parameters["@WIPCRID"].Value = 0;
                SQLCmd.Parameters["@NETAMOUNT"].Value = mAmount;
                SQLCmd.Parameters["@VATAMOUNT"].Value = 0;
                SQLCmd.Parameters["@ALLOCAMOUNT"].Value = 0;
                SQLCmd.Parameters["@BALANCE"].Value = mAmount;
                SQLCmd.Parameters["@GROSSAMOUNT"].Value = mAmount;
                SQLCmd.Parameters["@DISCPERCENT"].Value = 0;
                SQLCmd.Parameters["@DISCAMOUNT"].Value = 0;
                SQLCmd.Parameters["@PROFORMABILL"].Value = mProforma;
                // SignedOff becomes "Yes" for a status of "Signed Off" or an empty string; any
                // other status, and also null (which does not equal ""), gives "No".
                if (this.CurrentStatus == "Signed Off" || this.CurrentStatus == "")
                    SQLCmd.Parameters["@SignedOff"].Value = "Yes";
                else
                    SQLCmd.Parameters["@SignedOff"].Value = "No";
                SQLCmd.Parameters["@IGNOREWIP"].Value = "No";

                // Same creator rule as the allocation insert: a positive CreatedBy keeps the
                // stored creator and time; otherwise UserID and now are used.
                if (CreatedBy <= 0)
                {
                    SQLCmd.Parameters["@CREATEDBY"].Value = UserID;
                    SQLCmd.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    SQLCmd.Parameters["@CREATEDBY"].Value = CreatedBy;
                    SQLCmd.Parameters["@CREATEDON"].Value = CreatedOn;
                }

                SQLCmd.Parameters["@LASTCHANGEDBY"].Value = UserID;
                SQLCmd.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                SQLCmd.ExecuteNonQuery();
                SQLCmd.Dispose();
                return true;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.ToString();
                SQLTran.Rollback();
                return false;
            }
        }

        /// <summary>
        /// Adds AMT to NETAMOUNT of the note's WIP row matching journal, subtype, client and job,
        /// or creates that row when none exists. For the "Accrued WIP" subtype the update also
        /// matches WIPDRID, and rows whose NETAMOUNT has reached 0 are deleted afterwards. New rows
        /// take their date and period from the dtTranDate and intPeriodNo fields. Returns false
        /// after ErrorMsg is set and the transaction is rolled back on a SqlException.
        /// </summary>
        public bool UpdateWIP(int JournalID, int CLIENTID, int JOBID, string TRANSUBTYPE, double AMT, int WIPDRID)
        {
            SqlCommand SQLCmd = null;
            try
            {
                // The count matches on subtype, journal, client and job but not on WIPDRID, so any
                // existing accrued row for that job sends control to the update branch.
                string SQLString = "SELECT COUNT(*) AS TCNT FROM WIP WHERE TRANTYPE='Sales Credit Note' AND TRANSUBTYPE=@TRANSUBTYPE AND JOURNALID=@JOURNALID AND CLIENTID=@CLIENTID AND JOBID=@JOBID";
                SQLCmd = new SqlCommand(SQLString, Connection);
                SQLCmd.Transaction = SQLTran;
                SQLCmd.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                SQLCmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                SQLCmd.Parameters["@JOURNALID"].Value = JournalID;
                SQLCmd.Parameters["@TRANSUBTYPE"].Value = TRANSUBTYPE;
                SQLCmd.Parameters["@CLIENTID"].Value = CLIENTID;
                SQLCmd.Parameters["@JOBID"].Value = JOBID;
                SqlDataReader dr = SQLCmd.ExecuteReader();
                int cnt = 0;
                while (dr.Read())
                    cnt = Convert.ToInt32(dr["TCNT"].ToString());
                dr.Close();
                // The new row takes DocNo, RefNo, Proforma and ParentClientID from this note's
                // other WIP rows of the same journal, such as its "Bills Raised" row.
                if (cnt <= 0)
                {
                    // Filters on journal only; the other three parameters are set but unused by
                    // this query. With several matches the loop keeps the last row read; with
                    // none, DocNo, RefNo and Proforma stay empty and ParentClientID stays 0.
                    SQLString = "SELECT DOCNO, REFNO, PARENTCLIENTID, PROFORMABILL FROM WIP WHERE TRANTYPE='Sales Credit Note' AND JOURNALID=@JOURNALID";
                    SQLCmd.Parameters.Clear();
                    SQLCmd.CommandText = SQLString;
                    SQLCmd.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                    SQLCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                    SQLCmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    SQLCmd.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    SQLCmd.Parameters["@JOURNALID"].Value = JournalID;
                    SQLCmd.Parameters["@TRANSUBTYPE"].Value = TRANSUBTYPE;
                    SQLCmd.Parameters["@CLIENTID"].Value = CLIENTID;
                    SQLCmd.Parameters["@JOBID"].Value = JOBID;
                    dr.Close();
                    dr = SQLCmd.ExecuteReader();
                    string DocNo = "";
                    string RefNo = "";
                    string Proforma = "";
                    int ParentClientID = 0;
                    while (dr.Read())
                    {
                        DocNo = dr["DOCNO"].ToString();
                        RefNo = dr["REFNO"].ToString();
                        ParentClientID = Convert.ToInt32(dr["PARENTCLIENTID"].ToString());
                        Proforma = dr["PROFORMABILL"].ToString();
                    }
                    dr.Close();

                    // The result of the insert is not checked here; on failure that method has
                    // already set ErrorMsg and rolled back.
                    InsertWIPForAccrued(JournalID, DocNo, RefNo, ParentClientID, TRANSUBTYPE, dtTranDate, intPeriodNo, CLIENTID, JOBID, 0, 0, AMT, Proforma);
                }
                else
                {
                    // Example: an existing accrued row with NETAMOUNT 150 and AMT -50 ends at 100.
                    // Only NETAMOUNT changes; the GROSSAMOUNT and BALANCE set at insert are not
                    // adjusted here.
                    SQLString = "UPDATE WIP SET NETAMOUNT=NETAMOUNT + @AMOUNT WHERE TRANSUBTYPE=@TRANSUBTYPE AND JOURNALID=@JOURNALID AND CLIENTID=@CLIENTID AND JOBID=@JOBID ";
                    // The WIPDRID filter is added only for "Accrued WIP"; other subtypes update
                    // every row matching journal, subtype, client and job.
                    if (TRANSUBTYPE == "Accrued WIP")
                        SQLString += "AND WIPDRID=@WIPDRID";
                    SQLCmd.Parameters.Clear();
                    SQLCmd.CommandText = SQLString;
                    SQLCmd.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                    SQLCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                    SQLCmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    SQLCmd.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    SQLCmd.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                    if (TRANSUBTYPE == "Accrued WIP")
                        SQLCmd.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
                    SQLCmd.Parameters["@JOURNALID"].Value = JournalID;
                    SQLCmd.Parameters["@TRANSUBTYPE"].Value = TRANSUBTYPE;
                    SQLCmd.Parameters["@CLIENTID"].Value = CLIENTID;
                    SQLCmd.Parameters["@JOBID"].Value = JOBID;
                    SQLCmd.Parameters["@AMOUNT"].Value = AMT;
                    if (TRANSUBTYPE == "Accrued WIP")
                        SQLCmd.Parameters["@WIPDRID"].Value = WIPDRID;
                }
                // After the update branch this runs the UPDATE; after the insert branch the
                // command still holds the DOCNO lookup SELECT, which writes nothing.
                SQLCmd.ExecuteNonQuery();

                // This delete reuses the parameters of the update, adds @AMOUNT if absent and sets it to 0. It
                // removes accrued rows that have been fully reversed: a row at 150 updated with
                // AMT -150 reaches 0 and is deleted. Unlike the update, it does not filter on
                // WIPDRID.
                if (TRANSUBTYPE == "Accrued WIP")
                {
                    SQLString = "DELETE FROM WIP WHERE TRANSUBTYPE=@TRANSUBTYPE AND JOURNALID=@JOURNALID AND CLIENTID=@CLIENTID AND JOBID=@JOBID AND NETAMOUNT=@AMOUNT";
                    SQLCmd.CommandText = SQLString;
                    // After the insert branch the command still carries the lookup's journal,
                    // subtype, client and job parameters, which the delete needs, so only @AMOUNT
                    // has to be added.
                    if (!SQLCmd.Parameters.Contains("@AMOUNT"))
                        SQLCmd.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                    SQLCmd.Parameters["@AMOUNT"].Value = 0;
                    SQLCmd.ExecuteNonQuery();
                }

                SQLCmd.Dispose();
                return true;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.ToString();
                SQLTran.Rollback();
                return false;
            }
        }

        /// <summary>
        /// Re-sums this note's allocations (ADJID equal to the ID field and ADJTRANTYPE 'Sales Cr.
        /// Note') into one total per WIP row, then applies each total to that row's ALLOCAMOUNT and
        /// BALANCE. "Reverse" takes the totals off ALLOCAMOUNT and puts them back into BALANCE; any
        /// other value, null included, applies them the other way. Failures show only in ErrorMsg,
        /// since the method returns nothing.
        /// </summary>
        public void AdjustAlloc(string AdjustMode)
        {
            SqlCommand SQLCmd = null;
            try
            {
                string SQLString = "";
                // Example: allocation rows (WIP 7, 100), (WIP 7, 40) and (WIP 9, 60) give two
                // totals, 7→140 and 9→60. In "Reverse" mode WIP 7 then loses 140 of ALLOCAMOUNT
                // and gains 140 of BALANCE.
                SQLString = "SELECT ADJID, WIPID, SUM(AMOUNT) AS TOTAMOUNT FROM WIPALLOCATION ";
                SQLString += "WHERE ADJID=@ADJID AND ADJTRANTYPE='Sales Cr. Note' ";
                SQLString += "GROUP BY ADJID, WIPID";
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SQLCmd = new SqlCommand(SQLString, Connection);
                SQLCmd.Transaction = SQLTran;
                SqlDataReader dr;
                SQLCmd.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                SQLCmd.Parameters["@ADJID"].Value = ID;
                dr = SQLCmd.ExecuteReader();
                // The totals are copied into a DataTable so the reader can be closed before the
                // same command and connection run the updates.
                DataTable dtAlloc = new DataTable();
                dtAlloc.Columns.Add("ADJID", System.Type.GetType("System.Int32"));
                dtAlloc.Columns.Add("WIPID", System.Type.GetType("System.Int32"));
                dtAlloc.Columns.Add("TOTAMOUNT", System.Type.GetType("System.Decimal"));
                while (dr.Read())
                {
                    dtAlloc.Rows.Add(new object[] { int.Parse(dr["ADJID"].ToString()), int.Parse(dr["WIPID"].ToString()), double.Parse(dr["TOTAMOUNT"].ToString()) });
                }
                dr.Close();

                if (dtAlloc.Rows.Count > 0)
                {
                    SQLString = "";
                    if (AdjustMode == "Reverse")
                        SQLString = "UPDATE WIP SET ALLOCAMOUNT=(ALLOCAMOUNT-@AMOUNT), BALANCE=(BALANCE+@AMOUNT) ";
                    else
                        SQLString = "UPDATE WIP SET ALLOCAMOUNT=(ALLOCAMOUNT+@AMOUNT), BALANCE=(BALANCE-@AMOUNT) ";
                    // Besides Time, Expense and Journal rows, this also matches credit-note rows
                    // of subtype 'Accrued WIP', which InsertWIPAllocForAccrued's WIP update does
                    // not touch.
                    SQLString += "WHERE ID = @ID AND (TRANTYPE IN('Time','Expense','Journal') OR ";
                    SQLString += "((TRANTYPE='Sales Credit Note') AND (TRANSUBTYPE='Accrued WIP')))";
                    SQLCmd.CommandText = SQLString;
                    SQLCmd.Parameters.Clear();
                    SQLCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    SQLCmd.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                    int iTotalRows = dtAlloc.Rows.Count;
                    // A failing update sets ErrorMsg, rolls back the whole shared transaction and
                    // stops, so earlier rows in this loop are undone with it.
                    for (int i = 0; i < iTotalRows; i++)
                    {
                        try
                        {
                            SQLCmd.Parameters["@ID"].Value = int.Parse(dtAlloc.Rows[i]["WIPID"].ToString());
                            SQLCmd.Parameters["@AMOUNT"].Value = double.Parse(dtAlloc.Rows[i]["TOTAMOUNT"].ToString());
                            SQLCmd.ExecuteNonQuery();
                        }
                        catch (SqlException e)
                        {
                            ErrorMsg = e.ToString();
                            SQLTran.Rollback();
                            SQLCmd.Dispose();
                            return;
                        }
                    }
                }
            }
            catch (SqlException e)
            {
                // A SqlException from the initial read lands here; it records ErrorMsg and
                // disposes the command but does not roll back.
                ErrorMsg = e.ToString();
                SQLCmd.Dispose();
            }
        }

        /// <summary>
        /// Reads DEBIT and CREDIT of each non-Control "Sales Credit Note" journal line that shares
        /// a TRANID with journal row ID. It adds them to the NominalAnalysis row named by each
        /// line's NOMINALID, or subtracts them when Reverse is true, then applies the same amounts
        /// to that row's ACCHEADID head. The first failing update returns false without a rollback,
        /// and updates already made stay in the transaction.
        /// </summary>
        public bool UpdateNomAnalBalance(bool Reverse)
        {
            SqlCommand SQLCmd = null;
            string SQLString = "";
            SQLString = "SELECT NOMINALID, DEBIT, CREDIT FROM JOURNAL ";
            // TRANIDs come only from journal row ID outside period 9999. Example: if TRANID 55
            // holds nominal 10 with credit 120, nominal 20 with debit 120 and a Control line, only
            // the first two are read.
            SQLString += "WHERE TRANTYPE = @TRANTYPE AND TRANID IN (SELECT TRANID FROM JOURNAL WHERE ID=@ID AND PERIODNO <> 9999) AND TRANSUBTYPE<>'Control'";
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SQLCmd = new SqlCommand(SQLString, Connection);
            SQLCmd.Transaction = SQLTran;
            SQLCmd.CommandText = SQLString;
            SqlDataReader dr;
            SQLCmd.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
            SQLCmd.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
            SQLCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            SQLCmd.Parameters["@ID"].Value = ID;
            dr = SQLCmd.ExecuteReader();
            DataTable dtNomAnal = new DataTable();
            dtNomAnal.Columns.Add("NOMINALID", System.Type.GetType("System.Int32"));
            dtNomAnal.Columns.Add("DEBIT", System.Type.GetType("System.Decimal"));
            dtNomAnal.Columns.Add("CREDIT", System.Type.GetType("System.Decimal"));

            // Lines are buffered in a DataTable so the reader is closed before the updates reuse
            // the command.
            while (dr.Read())
            {
                dtNomAnal.Rows.Add(new object[] { int.Parse(dr["NOMINALID"].ToString()), double.Parse(dr["DEBIT"].ToString()), double.Parse(dr["CREDIT"].ToString()) });
            }
            dr.Close();

            if (dtNomAnal.Rows.Count > 0)
            {
                SQLString = "";
                // Reverse subtracts exactly what a forward run added, so posting then reversing
                // the same journal lines returns both columns to their former totals.
                if (Reverse)
                {
                    SQLString = "UPDATE NominalAnalysis SET Credit = Credit - @CREDIT, ";
                    SQLString += "Debit = Debit - @DEBIT WHERE ID = @ID ";
                }
                else
                {
                    SQLString = "UPDATE NominalAnalysis SET Credit = Credit + @CREDIT, ";
                    SQLString += "Debit = Debit + @DEBIT WHERE ID = @ID ";
                }

                SQLCmd.Parameters.Clear();
                SQLCmd.CommandText = SQLString;
                SQLCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                SQLCmd.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
                SQLCmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));

                int iTotalRows = dtNomAnal.Rows.Count;
                // First pass: each journal line's amounts go to its own nominal row. Two lines on
                // the same nominal each apply their own amounts to it.
                for (int i = 0; i < iTotalRows; i++)
                {
                    try
                    {
                        SQLCmd.Parameters["@ID"].Value = int.Parse(dtNomAnal.Rows[i]["NOMINALID"].ToString());
                        SQLCmd.Parameters["@CREDIT"].Value = double.Parse(dtNomAnal.Rows[i]["CREDIT"].ToString());
                        SQLCmd.Parameters["@DEBIT"].Value = double.Parse(dtNomAnal.Rows[i]["DEBIT"].ToString());
                        SQLCmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        return false;
                    }
                }

                int iTotal = dtNomAnal.Rows.Count;
                // Second pass: the same amounts go to the row named by each nominal's ACCHEADID.
                // Example: nominals 10 and 20 both under head 3 give head 3 credit +120 and debit
                // +120. A nominal with no matching row leaves the subquery NULL, so nothing is
                // updated.
                for (int i = 0; i < iTotal; i++)
                {
                    try
                    {
                        // The DataTable finds "NOMINALID" despite the different case, because
                        // column lookup falls back to a case-insensitive match.
                        int iNomAnalID = int.Parse(dtNomAnal.Rows[i]["NomINALID"].ToString());
                        SQLString = "";
                        if (Reverse)
                            SQLString = "UPDATE NOMINALANALYSIS SET DEBIT=DEBIT-@DEBIT, CREDIT=CREDIT-@CREDIT WHERE ID =(SELECT ACCHEADID FROM NOMINALANALYSIS WHERE ID=@ID)";
                        else
                            SQLString = "UPDATE NOMINALANALYSIS SET DEBIT=DEBIT+@DEBIT, CREDIT=CREDIT+@CREDIT WHERE ID =(SELECT ACCHEADID FROM NOMINALANALYSIS WHERE ID=@ID)";

                        // The command text and parameters are rebuilt on every pass of this loop,
                        // though only the values change from row to row.
                        SQLCmd.CommandText = SQLString;
                        SQLCmd.Parameters.Clear();
                        SQLCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        SQLCmd.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
                        SQLCmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));
                        SQLCmd.Parameters["@ID"].Value = iNomAnalID;
                        SQLCmd.Parameters["@CREDIT"].Value = double.Parse(dtNomAnal.Rows[i]["CREDIT"].ToString());
                        SQLCmd.Parameters["@DEBIT"].Value = double.Parse(dtNomAnal.Rows[i]["DEBIT"].ToString());
                        SQLCmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            dr.Close();
            SQLCmd.Dispose();
            return true;
        }
    }
}
