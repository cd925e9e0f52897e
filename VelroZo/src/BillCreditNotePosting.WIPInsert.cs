/*
 * Records the work-in-progress side of posting a bill credit note. It also answers two yes/no
 * lookups about whether the current document (intID) is already tied to allocations. The write
 * methods all run on the shared Connection under SQLTran, so the caller must begin that
 * transaction before calling them. On a SqlException every write method stores the exception text
 * in ErrorMsg, rolls SQLTran back and returns false; after a false, the rest of the posting has no
 * transaction left to run in. Most values come from the class's own state (ID, DocNo, amounts,
 * client, job and cost-centre IDs, CreatedBy, UserID), and only per-row figures are passed in as
 * arguments. InsertRecoveryProfitability changes intClientID as a side effect, so later inserts in
 * the same posting see that client.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo {
    public partial class BillCreditNotePosting {
        /// <summary>
        /// Shifts the allocated and discount totals on the Control journal lines that share a
        /// transaction with journal row intJournalID. It reuses the caller's command, together with
        /// whatever connection and transaction the caller has set on it. Returns true when the
        /// update ran, including when no row matched.
        /// </summary>
        private bool UpdateJournalAllocForControl(SqlCommand objSQlComm, int intJournalID, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc, string mTranType) {
            // The caller's command may still hold parameters from an earlier statement, and adding
            // a name that already exists would clash, so the collection is emptied first.
            objSQlComm.Parameters.Clear();
            try {
                string strSQL = "UPDATE JOURNAL ";
                strSQL += "SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT,";
                strSQL += "DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT ";
                // The subquery takes the TRANID of journal row @ID, but only if that row is a
                // 'Sales Invoice' or 'Fees Journal'. Only the 'Control' subtype lines of type
                // @TranType within that TRANID are then updated. If @ID is some other type,
                // nothing changes.
                strSQL += "WHERE TRANTYPE =@TranType and TRANSUBTYPE='Control' AND TRANID IN(SELECT TRANID FROM JOURNAL WHERE ID=@ID AND TRANTYPE IN('Sales Invoice', 'Fees Journal')) ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                // Only the difference from what was posted before is added, so a re-post with the
                // same figures adds zero. For example, allocation 300 against previous 200 adds
                // 100, and discount 5 against previous 10 adds -5.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dbldisc - dblPrevDisc;
                objSQlComm.Parameters["@ID"].Value = intJournalID;
                objSQlComm.Parameters["@TRANTYPE"].Value = mTranType;
                // ExecuteNonQuery's row count is ignored, so an update that matched no rows still
                // reports success.
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException SQLExc)
            {
                ErrorMsg = SQLExc.ToString();
                // The rollback ends the whole posting transaction, not just this update.
                SQLTran.Rollback();
                // This disposes the command the caller passed in, so the caller must not use it
                // again after a false result.
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Returns true when at least one WIPAllocation row points at a WIP row whose JournalID is
        /// intID, meaning this credit note's WIP has already been allocated. It also returns false
        /// after a SqlException, and in that case ErrorMsg holds the exception text.
        /// </summary>
        public bool IsBillCreditNoteAdjust()
        {
            // A wait cursor is shown while the query runs and is set back to Default on both the
            // success and the SqlException paths.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            bool blnFound = false;
            string strSQL = "";

            // The count is taken over every WIP row of the journal at once, so a single allocation
            // against any of them is enough to make the result true.
            strSQL = "Select Count(WIPID) as Cnt from WIPAllocation where WIPId in (select ID from WIP where Journalid=@JournalID)";

            SqlCommand objSQLComm = new SqlCommand(strSQL, Connection);
            // The connection is opened here if needed and is left open afterwards for the rest of
            // the class to use.
            if (Connection.State == ConnectionState.Closed) {
                Connection.Open();
            }
            objSQLComm = new SqlCommand(strSQL, Connection);
            try
            {
                SqlDataReader objSQLReader = null;
                objSQLComm.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
                // The journal being checked is the class's current intID, not an argument.
                objSQLComm.Parameters["@JournalID"].Value = intID;

                objSQLReader = objSQLComm.ExecuteReader();

                // COUNT always yields exactly one row, so this loop runs once. The break only
                // stops the loop early.
                while (objSQLReader.Read())
                {
                    if (objSQLReader["Cnt"] != System.DBNull.Value)
                    {
                        // The count comes back as a boxed integer and is converted by way of its
                        // string form; any value above zero means allocations exist.
                        if (int.Parse(objSQLReader["Cnt"].ToString()) > 0)
                        {
                            blnFound = true;
                            break;
                        }
                    }
                }
                objSQLReader.Close();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                objSQLComm.Dispose();
                return blnFound;

            }
            catch (SqlException SQLExc)
            {
                // On failure the cursor is restored before returning, so the form does not stay
                // busy.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                ErrorMsg = SQLExc.ToString();
                objSQLComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Returns true when the Allocation table holds any row whose AdjID is intID and whose
        /// DocTranType is 'Receipt', meaning the current document has been used against a receipt.
        /// </summary>
        public bool IsExist()
        {
            SqlCommand objSQLComm = null;
            SqlDataReader objSQLReader = null;
            bool blnReturn = false;
            string strSQL = "";
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            // Only receipts count here; allocations against any other document type do not make
            // this true.
            strSQL = "Select count(*) as CNT from Allocation where AdjID=@AdjID and DocTranType=@DocTranType ";
            try
            {
                objSQLComm = new SqlCommand(strSQL, Connection);
                objSQLComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                objSQLComm.Parameters["@AdjID"].Value = intID;
                objSQLComm.Parameters.Add(new SqlParameter("@DocTranType", SqlDbType.VarChar));
                objSQLComm.Parameters["@DocTranType"].Value = "Receipt";

                objSQLReader = objSQLComm.ExecuteReader();

                // The count query returns a single row, so one Read is enough; a count of 0 leaves
                // the result false.
                if (objSQLReader.Read())
                {
                    if (Convert.ToInt32(objSQLReader["CNT"]) > 0)
                        blnReturn = true;
                    else
                        blnReturn = false;
                }
                objSQLComm.Dispose();
                objSQLReader.Close();
                return blnReturn;
            }
            catch (SqlException)
            {
                // A database error is treated as "not found": false is returned, and unlike the
                // other methods ErrorMsg is not set and no transaction is touched.
                objSQLComm.Dispose();
                if (objSQLReader != null)
                    objSQLReader.Close();
                return false;
            }
        }

        /// <summary>
        /// Writes the credit note's WIP rows. It always writes a 'Bills Raised' row. It writes a
        /// second 'WIP Billed' row only when WIP is not ignored and part of the net amount was
        /// allocated to WIP (dblWIPAllocAmount). Both rows carry JOURNALID = ID, so they can be
        /// found again through WIP.JournalID, which is what IsBillCreditNoteAdjust checks.
        /// </summary>
        public bool InsertWIP() {
            SqlCommand objSQLComm = null;
            try {
                double dblNetAmountTemp = dblNetAmount - dblWIPAllocAmount;

                string strSQL = "INSERT INTO WIP(JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
                strSQL += "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT,";
                strSQL += "VATAMOUNT, GROSSAMOUNT, ALLOCAMOUNT, BALANCE,";
                strSQL += "PROFORMABILL,SignedOff, IGNOREWIP,";
                strSQL += "DISCPERCENT, DISCAMOUNT, COSTCENTREID, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,YEARFLAG,CONVERSIONRATE)";
                strSQL += " VALUES ";
                strSQL += "(@JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
                strSQL += "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @VATAMOUNT,";
                strSQL += "@GROSSAMOUNT, @ALLOCAMOUNT, @BALANCE, @PROFORMABILL,@SignedOff, @IGNOREWIP,";
                strSQL += "@DISCPERCENT, @DISCAMOUNT, @COSTCENTREID, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@YEARFLAG,@CONVERSIONRATE)";
                objSQLComm = new SqlCommand(strSQL, Connection);
                // The command is bound to SQLTran so that these rows commit or roll back together
                // with the rest of the posting.
                objSQLComm.Transaction = SQLTran;
                objSQLComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@PARENTCLIENTID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@WIPCRID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@DISCPERCENT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));

                objSQLComm.Parameters["@JOURNALID"].Value = ID;
                objSQLComm.Parameters["@DOCNO"].Value = DocNo;
                objSQLComm.Parameters["@REFNO"].Value = RefNo;
                // The first row is always type 'Sales Credit Note' with subtype 'Bills Raised',
                // and it is dated with the TranDate and PeriodNo properties.
                objSQLComm.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                objSQLComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
                objSQLComm.Parameters["@TRANDATE"].Value = TranDate;
                objSQLComm.Parameters["@PERIODNO"].Value = PeriodNo;
                objSQLComm.Parameters["@PARENTCLIENTID"].Value = intParentClientID;
                objSQLComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQLComm.Parameters["@JOBID"].Value = intJobID;
                // The bills-raised control ID goes in the debit column only when IgnoreWIP is
                // exactly "No"; any other value, including an empty one, stores 0.
                if (IgnoreWIP == "No")
                    objSQLComm.Parameters["@WIPDRID"].Value = intBillRaisedCont;
                else objSQLComm.Parameters["@WIPDRID"].Value = 0;
                objSQLComm.Parameters["@WIPCRID"].Value = 0;
                // A credit note reduces billing, so the amounts are stored negated. For example,
                // net 100 and VAT 20 give NETAMOUNT -100, VATAMOUNT -20 and GROSSAMOUNT -120.
                objSQLComm.Parameters["@NETAMOUNT"].Value = -dblNetAmount;
                objSQLComm.Parameters["@VATAMOUNT"].Value = -dblVATAmount;
                objSQLComm.Parameters["@BALANCE"].Value = 0;
                objSQLComm.Parameters["@GROSSAMOUNT"].Value = -(dblNetAmount + dblVATAmount);
                objSQLComm.Parameters["@DISCPERCENT"].Value = 0;
                objSQLComm.Parameters["@DISCAMOUNT"].Value = 0;
                // The allocated amount keeps the sign it already has; only the net, VAT and gross
                // values are negated.
                objSQLComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                // An empty ProformaBill is written back to the property as "No", so the property
                // itself changes as well as the stored row.
                if (ProformaBill == "")
                    ProformaBill = "No";
                objSQLComm.Parameters["@PROFORMABILL"].Value = ProformaBill;
                // The row counts as signed off when CurrentStatus is "Signed Off" and also when no
                // status is set.
                if (CurrentStatus == "Signed Off" || CurrentStatus == "")
                    objSQLComm.Parameters["@SignedOff"].Value = "Yes";
                else objSQLComm.Parameters["@SignedOff"].Value = "No";
                objSQLComm.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                objSQLComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQLComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                // A CreatedBy of zero or less marks a first save: the current user and the current
                // time become the creator. Otherwise the original creator and creation time are
                // kept, and only the last-changed fields move.
                if (CreatedBy <= 0)
                {
                    objSQLComm.Parameters["@CREATEDBY"].Value = UserID;
                    objSQLComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    objSQLComm.Parameters["@CREATEDBY"].Value = CreatedBy;
                    objSQLComm.Parameters["@CREATEDON"].Value = CreatedOn;
                }
                objSQLComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                objSQLComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQLComm.Parameters["@YEARFLAG"].Value = YearFlag;
                objSQLComm.ExecuteNonQuery();

                // The second row is written only when WIP is not ignored and dblWIPAllocAmount is
                // non-zero, so a credit note with no WIP share writes a single row.
                if (IgnoreWIP == "No") {
                    if (dblWIPAllocAmount != 0) {
                        // Only the parameters set below change for the second row. DOCNO, REFNO,
                        // the client and job IDs, VATAMOUNT, GROSSAMOUNT, PROFORMABILL, SignedOff
                        // and the audit fields keep the values from the bills-raised row.
                        objSQLComm.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                        objSQLComm.Parameters["@TRANSUBTYPE"].Value = "WIP Billed";
                        // This row is dated with the dtTranDate and intPeriodNo fields, not the
                        // TranDate and PeriodNo properties used for the first row.
                        objSQLComm.Parameters["@TRANDATE"].Value = dtTranDate;
                        objSQLComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                        objSQLComm.Parameters["@WIPDRID"].Value = 0;
                        // The entries swap sides: the WIP-billed control ID goes in the credit
                        // column and the debit column is zeroed.
                        objSQLComm.Parameters["@WIPCRID"].Value = intWIPBilledCont;
                        // For example, a WIP allocation of 80 is stored as NETAMOUNT -80 with
                        // ALLOCAMOUNT 0.
                        objSQLComm.Parameters["@NETAMOUNT"].Value = -dblWIPAllocAmount;
                        objSQLComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                        objSQLComm.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (SqlException SQLExc)
            {
                ErrorMsg = SQLExc.ToString();
                SQLTran.Rollback();
                objSQLComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Writes one recovery row against WIP item WIPID for job JobID. TRANSUBTYPE selects the
        /// row: 'Accrued WIP', 'Profit' or 'Loss'. Each branch also needs a non-zero AMOUNT, so at
        /// most one row is inserted per call. Any other subtype, or an amount of zero, inserts
        /// nothing but still returns true.
        /// </summary>
        public bool InsertRecoveryProfitability(int StaffID, int JobID, int WIPID, double AMOUNT, string TRANSUBTYPE)
        {
            SqlCommand objSQLComm = null;
            try
            {
                string strSQL = "INSERT INTO WIP(JOURNALID, STAFFID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
                strSQL += "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT, DISCPERCENT,";
                strSQL += "DISCAMOUNT, COSTCENTREID,SignedOff, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,YEARFLAG,NARRATION)";
                strSQL += " VALUES ";
                strSQL += "(@JOURNALID, @STAFFID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
                strSQL += "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @DISCPERCENT,";
                strSQL += "@DISCAMOUNT, @COSTCENTREID,@SignedOff, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@YEARFLAG,@NARRATION)";
                objSQLComm = new SqlCommand(strSQL, Connection);
                objSQLComm.Transaction = SQLTran;
                objSQLComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@PARENTCLIENTID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@WIPCRID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@DISCPERCENT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));

                objSQLComm.Parameters["@JOURNALID"].Value = ID;
                objSQLComm.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                // The staff ID defaults to 0; only the accrued-WIP row carries the StaffID
                // argument.
                objSQLComm.Parameters["@STAFFID"].Value = 0;
                objSQLComm.Parameters["@PARENTCLIENTID"].Value = intParentClientID;
                // The client is looked up from the job inside the same transaction. The result is
                // also stored in the intClientID field, which overwrites the client used by later
                // inserts in this posting.
                intClientID = ClientIDByJobID(JobID);
                objSQLComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQLComm.Parameters["@JOBID"].Value = JobID;
                objSQLComm.Parameters["@DOCNO"].Value = DocNo;
                objSQLComm.Parameters["@REFNO"].Value = RefNo;
                objSQLComm.Parameters["@DISCPERCENT"].Value = 0;
                objSQLComm.Parameters["@DISCAMOUNT"].Value = 0;
                // The date comes from the dtTranDate field, while the period comes from the
                // PeriodNo property.
                objSQLComm.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQLComm.Parameters["@PERIODNO"].Value = PeriodNo;
                objSQLComm.Parameters["@COSTCENTREID"].Value = CostCentreID;
                if (CurrentStatus == "Signed Off" || CurrentStatus == "")
                    objSQLComm.Parameters["@SignedOff"].Value = "Yes";
                else objSQLComm.Parameters["@SignedOff"].Value = "No";
                if (CreatedBy <= 0)
                {
                    objSQLComm.Parameters["@CREATEDBY"].Value = UserID;
                    objSQLComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    objSQLComm.Parameters["@CREATEDBY"].Value = CreatedBy;
                    objSQLComm.Parameters["@CREATEDON"].Value = CreatedOn;
                }
                objSQLComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                objSQLComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQLComm.Parameters["@YEARFLAG"].Value = YearFlag;
                // The narration is cut to its first 2048 characters. Shorter text is stored as it
                // is.
                if (RecoveryNarration.Length > 2048)
                    objSQLComm.Parameters["@NARRATION"].Value = RecoveryNarration.Substring(0, 2048);
                else
                    objSQLComm.Parameters["@NARRATION"].Value = RecoveryNarration;

                // Accrued WIP is stored as a debit against WIPID, with AMOUNT keeping its sign and
                // the given staff member attached.
                if (TRANSUBTYPE == "Accrued WIP")
                {
                    if (AMOUNT != 0)
                    {
                        objSQLComm.Parameters["@TRANSUBTYPE"].Value = "Accrued WIP";
                        objSQLComm.Parameters["@STAFFID"].Value = StaffID;
                        objSQLComm.Parameters["@WIPDRID"].Value = WIPID;
                        objSQLComm.Parameters["@WIPCRID"].Value = 0;
                        objSQLComm.Parameters["@NETAMOUNT"].Value = AMOUNT;
                        objSQLComm.ExecuteNonQuery();

                    }
                }
                // The staff ID is reset so that a profit or loss row never carries the staff ID
                // used in the accrued branch.
                objSQLComm.Parameters["@STAFFID"].Value = 0;

                // A profit is a credit against WIPID with the amount negated. For example, AMOUNT
                // 50 is stored as NETAMOUNT -50 in the WIPCRID column.
                if (TRANSUBTYPE == "Profit")
                {
                    if (AMOUNT != 0)
                    {
                        objSQLComm.Parameters["@TRANSUBTYPE"].Value = "Profit";
                        objSQLComm.Parameters["@WIPDRID"].Value = 0;
                        objSQLComm.Parameters["@WIPCRID"].Value = WIPID;
                        objSQLComm.Parameters["@NETAMOUNT"].Value = -AMOUNT;
                        objSQLComm.ExecuteNonQuery();
                    }
                }
                // A loss is a debit against WIPID, and its amount is also negated. For example,
                // AMOUNT 30 is stored as NETAMOUNT -30 in the WIPDRID column.
                if (TRANSUBTYPE == "Loss")
                {
                    if (AMOUNT != 0)
                    {
                        objSQLComm.Parameters["@TRANSUBTYPE"].Value = "Loss";
                        objSQLComm.Parameters["@WIPDRID"].Value = WIPID;
                        objSQLComm.Parameters["@WIPCRID"].Value = 0;
                        objSQLComm.Parameters["@NETAMOUNT"].Value = -AMOUNT;
                        objSQLComm.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (SqlException SQLExc)
            {
                ErrorMsg = SQLExc.ToString();
                // Any failed insert rolls back the whole posting transaction and reports false.
                SQLTran.Rollback();
                return false;
            }
        }

        /// <summary>
        /// Returns the ClientID of job intJID. It returns 0 when no job has that ID, and if several
        /// rows came back the last one read would win. A NULL ClientID turns into an empty string,
        /// which int.Parse rejects with a FormatException.
        /// </summary>
        public int ClientIDByJobID(int intJID) {
            SqlCommand objSQLComm = new SqlCommand();
            string strSQL = "";
            int intTmpClientID = 0;
            strSQL = "Select ClientID from job where ID=@JID";
            try {
                objSQLComm.Connection = Connection;
                // A command on a connection with a pending local transaction must be enlisted in
                // that transaction to run, which is why SQLTran is set here. This lets the lookup
                // run between the inserts of a posting.
                objSQLComm.Transaction = SQLTran;
                if (Connection.State == ConnectionState.Closed)
                    Connection.Open();
                objSQLComm.CommandText = strSQL;
                objSQLComm.Parameters.Add(new SqlParameter("@JID", SqlDbType.Int));
                objSQLComm.Parameters["@JID"].Value = intJID;
                SqlDataReader objSQLReader = objSQLComm.ExecuteReader();
                while (objSQLReader.Read())
                    intTmpClientID = int.Parse(objSQLReader[0].ToString());
                objSQLComm.Dispose();
                objSQLReader.Close();
                return intTmpClientID;
            }
            catch (Exception)
            {
                // Errors are not caught here: they are rethrown to the caller with their stack
                // trace intact, and the transaction is not rolled back.
                throw;
            }
        }

        /// <summary>
        /// Records that WIP item WIPID was adjusted by this credit note (ADJID = ID) for AMOUNT.
        /// Both the WIP date and the adjustment date are taken from dtTranDate.
        /// </summary>
        public bool InsertWIPAlloc(int WIPID, int STAFFID, string WIPTRANTYPE, double AMOUNT)
        {
            SqlCommand objSQLComm = null;
            try
            {
                string strSQL = "INSERT INTO WIPALLOCATION(WIPID, WIPTRANTYPE, WIPTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, AMOUNT, STAFFID, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@WIPID, @WIPTRANTYPE, @WIPTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, @AMOUNT, @STAFFID, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQLComm = new SqlCommand(strSQL, Connection);
                objSQLComm.Transaction = SQLTran;
                objSQLComm.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@WIPTRANTYPE", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@WIPTRANDATE", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@ADJTRANTYPE", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@ADJTRANDATE", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQLComm.Parameters["@WIPID"].Value = WIPID;
                objSQLComm.Parameters["@WIPTRANTYPE"].Value = WIPTRANTYPE;
                // Without a separate WIP date, the WIP side is stamped with the credit note's own
                // transaction date.
                objSQLComm.Parameters["@WIPTRANDATE"].Value = dtTranDate;
                objSQLComm.Parameters["@ADJID"].Value = ID;
                // The adjustment type is stored as the short form 'Sales Cr. Note', unlike the
                // 'Sales Credit Note' used in the WIP table. Anything that matches on ADJTRANTYPE
                // has to use this exact text.
                objSQLComm.Parameters["@ADJTRANTYPE"].Value = "Sales Cr. Note";
                objSQLComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;
                objSQLComm.Parameters["@AMOUNT"].Value = AMOUNT;
                objSQLComm.Parameters["@STAFFID"].Value = STAFFID;
                // A first save stamps the current user and time as creator; a re-save keeps
                // CreatedBy and CreatedOn.
                if (CreatedBy <= 0)
                {
                    objSQLComm.Parameters["@CREATEDBY"].Value = UserID;
                    objSQLComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    objSQLComm.Parameters["@CREATEDBY"].Value = CreatedBy;
                    objSQLComm.Parameters["@CREATEDON"].Value = CreatedOn;
                }
                objSQLComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                objSQLComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQLComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException SQLExc)
            {
                ErrorMsg = SQLExc.ToString();
                // A failed insert rolls back the whole posting transaction, not just this
                // allocation.
                SQLTran.Rollback();
                objSQLComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Same insert as the overload above, except that the WIP item's own date is passed in as
        /// dtWIPDate. The adjustment date is still taken from dtTranDate.
        /// </summary>
        public bool InsertWIPAlloc(int WIPID, int STAFFID, string WIPTRANTYPE, DateTime dtWIPDate, double AMOUNT)
        {
            SqlCommand objSQLComm = null;
            try
            {
                string strSQL = "INSERT INTO WIPALLOCATION(WIPID, WIPTRANTYPE, WIPTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, AMOUNT, STAFFID, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@WIPID, @WIPTRANTYPE, @WIPTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, @AMOUNT, @STAFFID, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQLComm = new SqlCommand(strSQL, Connection);
                objSQLComm.Transaction = SQLTran;
                objSQLComm.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@WIPTRANTYPE", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@WIPTRANDATE", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@ADJTRANTYPE", SqlDbType.VarChar));
                objSQLComm.Parameters.Add(new SqlParameter("@ADJTRANDATE", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQLComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQLComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQLComm.Parameters["@WIPID"].Value = WIPID;
                objSQLComm.Parameters["@WIPTRANTYPE"].Value = WIPTRANTYPE;
                // Only this field differs from the four-argument overload; it lets the allocation
                // carry the date of the original WIP entry.
                objSQLComm.Parameters["@WIPTRANDATE"].Value = dtWIPDate;
                objSQLComm.Parameters["@ADJID"].Value = ID;
                objSQLComm.Parameters["@ADJTRANTYPE"].Value = "Sales Cr. Note";
                objSQLComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;
                objSQLComm.Parameters["@AMOUNT"].Value = AMOUNT;
                objSQLComm.Parameters["@STAFFID"].Value = STAFFID;
                if (CreatedBy <= 0)
                {
                    objSQLComm.Parameters["@CREATEDBY"].Value = UserID;
                    objSQLComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    objSQLComm.Parameters["@CREATEDBY"].Value = CreatedBy;
                    objSQLComm.Parameters["@CREATEDON"].Value = CreatedOn;
                }
                objSQLComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                objSQLComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQLComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException SQLExc)
            {
                ErrorMsg = SQLExc.ToString();
                // On failure the shared transaction is rolled back and the exception text is left
                // in ErrorMsg for the caller.
                SQLTran.Rollback();
                objSQLComm.Dispose();
                return false;
            }
        }
    }
}
