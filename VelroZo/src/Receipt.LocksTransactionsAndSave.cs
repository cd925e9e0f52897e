/*
 * Persists receipts inside one SQL Server transaction and guards them with user locks.
 * BeginTransaction opens the connection and starts the transaction held in SaveTran. Each public
 * save step then builds a fresh SaveComm bound to that transaction and runs its statements; on a
 * SqlException it rolls back, disposes the command and closes the connection, and EndTransaction
 * commits when the steps are done. A false result from a private helper is turned into the same
 * rollback through RollbackSave. The lock methods build a UserLock for the current user and take
 * or release an "RE" entry keyed by the receipt ID and a "CA" entry keyed by the client ID,
 * appending a subject to the lock's ErrorMsg when a call fails.
 */
#region using directives

using System;
using System.Data;
using System.Data.SqlClient;
#endregion

namespace VelroZo
{
    /// <summary>
    /// Summary description for Receipt.
    /// </summary>
    public partial class Receipt
    {
        #region class Delete Methods
        /// <summary>
        /// Method to Delete Receipt 
        /// </summary>
        /// <param name="objSQlComm">SqlCommand</param>
        /// <param name="intRecTranID">Transaction ID</param>
        /// <returns></returns>
        private bool DeleteReceipts(SqlCommand objSQlComm, int intRecTranID)
        {
            // Parameters are cleared before the try, so whatever a previous step left on the
            // shared command is dropped even if the delete later fails.
            objSQlComm.Parameters.Clear();
            try
            {
                // Removes every JOURNAL row of type 'Receipt' with the given TRANID, however many
                // match; zero matching rows is not an error and still returns true.
                string strSQL = "DELETE FROM JOURNAL WHERE TRANTYPE = 'Receipt'  AND TRANID = @TRANID";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters["@TRANID"].Value = intRecTranID;
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException objException)
            {
                // Unlike the WIP and allocation deletes further down, failure here stores the full
                // exception text but leaves the command undisposed and the transaction untouched;
                // the caller decides what to do with false.
                ErrorMsg = objException.ToString();
                return false;
            }
        }

        #endregion

        #region Process Lock Object Methods
        /// <summary>
        /// Set Receipt / Cash Lodgement Lock
        /// </summary>
        /// <param name="Type">Receipt / Cash Lodgement</param>
        /// <returns>True / False</returns>
        public bool SetLock(string Type)
        {
            // Takes up to two locks in order: the receipt lock "RE" on intID when intID > 0, then
            // the client allocation lock "CA" when intClientID > 0. If the second cannot be taken,
            // the first is released again. Example: intID 12 and intClientID 40 with CA refused
            // releases RE 12, sets ErrorMsg to the lock's message plus "this Client Allocation"
            // and returns false. With both IDs zero nothing is locked and true is returned.
            try
            {
                Boolean boolLocked;
                // One UserLock instance is reused for both locks, so LockCode and LockUNO must be
                // set again before each Insertlock or Releaselock call.
                UserLock myLock = new UserLock();
                myLock.Connection = this.Connection;
                myLock.UserID = intUserID;
                // A zero or negative intID skips the receipt lock and goes straight to the client
                // check.
                if (intID > 0)
                {
                    try
                    {
                        myLock.LockCode = "RE";
                        myLock.LockUNO = intID;
                        boolLocked = myLock.Insertlock();
                        if (boolLocked == false)
                        {
                            // Type is compared exactly and case-sensitively; any other value, null
                            // included, gets the Lodgement wording. The suffix is joined directly
                            // to the end of the lock's own message.
                            if (Type == "Receipt")
                                ErrorMsg = myLock.ErrorMsg + "this Receipt";
                            else
                                ErrorMsg = myLock.ErrorMsg + "this Lodgement";
                            return boolLocked;
                        }
                    }
                    catch
                    {
                        // A throw from Insertlock lands here and returns false without touching
                        // ErrorMsg, so ErrorMsg keeps whatever it held before this call.
                        return false;
                    }
                }
                // Reached only when the receipt lock was taken or skipped.
                if (intClientID > 0)
                {
                    try
                    {
                        myLock.LockCode = "CA";
                        myLock.LockUNO = ClientID;
                        boolLocked = myLock.Insertlock();
                        if (boolLocked == false)
                        {
                            // Uses the same intID > 0 test that decided whether the receipt lock
                            // was taken, so only a lock taken above is released.
                            if (intID > 0)
                            {
                                myLock.LockCode = "RE";
                                myLock.LockUNO = ID;
                                // The result of this release is not read; ErrorMsg reports the
                                // failed client lock.
                                myLock.Releaselock();
                            }
                            ErrorMsg = myLock.ErrorMsg + "this Client Allocation";
                            return false;
                        }
                    }
                    catch
                    {
                        // Same release of the receipt lock when taking the client lock throws; if
                        // Releaselock itself throws here, the outer catch records that exception
                        // instead.
                        if (intID > 0)
                        {
                            myLock.LockCode = "RE";
                            myLock.LockUNO = ID;
                            myLock.Releaselock();
                        }
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Covers anything thrown outside the inner try blocks, such as building the
                // UserLock, and keeps the full exception text.
                ErrorMsg = e.ToString();
                return false;
            }
        }
        /// <summary>
        /// Release Receipt / Cash Lodgement Lock
        /// </summary>
        /// <returns>True / False</returns>
        public bool ReleaseLock()
        {
            // Releases RE on intID, then CA on intClientID, with no > 0 guards, so both calls are
            // made even when an ID is zero. A failed receipt release returns before the client
            // release is tried.
            Boolean boolReleased;
            UserLock myLock = new UserLock();
            myLock.Connection = this.Connection;
            try
            {
                myLock.UserID = intUserID;
                myLock.LockCode = "RE";
                myLock.LockUNO = intID;
                boolReleased = myLock.Releaselock();
                if (boolReleased == false)
                {
                    ErrorMsg = myLock.ErrorMsg + "this Receipt";
                    return false;
                }
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                return false;
            }
            // Reached only when the receipt release succeeded; the same UserLock is retargeted to
            // the client key.
            try
            {
                myLock.LockCode = "CA";
                myLock.LockUNO = intClientID;
                boolReleased = myLock.Releaselock();
                if (boolReleased == false)
                {
                    // The suffix "this Receipt Client" tells a client-release failure apart from
                    // the receipt failure above.
                    ErrorMsg = myLock.ErrorMsg + "this Receipt Client";
                    return false;
                }
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Set Client Allocation Lock
        /// </summary>
        /// <returns>True / False</returns>
        public bool SetAllocationLock()
        {
            // Takes only the CA lock for intClientID, with no check that the ID is positive, and
            // leaves the receipt lock alone; ReleaseAllocationLock releases the same entry.
            try
            {
                Boolean boolLocked;
                UserLock myLock = new UserLock();
                myLock.Connection = this.Connection;
                myLock.UserID = intUserID;
                myLock.LockCode = "CA";
                myLock.LockUNO = intClientID;
                boolLocked = myLock.Insertlock();
                if (boolLocked == false)
                {
                    ErrorMsg = myLock.ErrorMsg + "this Client";
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                return false;
            }
        }
        /// <summary>
        /// Set Client Allocation / Receipt / Lodgement Lock
        /// </summary>
        /// <param name="Type">Receipt / Cash Lodgement</param>
        /// <returns>True / False</returns>
        public bool SetAllocationLock(string Type)
        {
            // Runs the same steps and messages as SetLock: receipt lock first when intID > 0,
            // client lock second when intClientID > 0, with the receipt lock released again if the
            // client lock cannot be taken.
            try
            {
                Boolean boolLocked;
                UserLock myLock = new UserLock();
                myLock.Connection = this.Connection;
                myLock.UserID = intUserID;
                if (intID > 0)
                {
                    try
                    {
                        myLock.LockCode = "RE";
                        myLock.LockUNO = intID;
                        boolLocked = myLock.Insertlock();
                        if (boolLocked == false)
                        {
                            if (Type == "Receipt")
                                ErrorMsg = myLock.ErrorMsg + "this Receipt";
                            else
                                ErrorMsg = myLock.ErrorMsg + "this Lodgement";
                            // boolLocked is false at this point, so this returns false.
                            return boolLocked;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
                // As in SetLock, the guard reads intClientID while the lock key is taken from
                // ClientID.
                if (intClientID > 0)
                {
                    try
                    {
                        myLock.LockCode = "CA";
                        myLock.LockUNO = ClientID;
                        boolLocked = myLock.Insertlock();
                        if (boolLocked == false)
                        {
                            if (intID > 0)
                            {
                                myLock.LockCode = "RE";
                                myLock.LockUNO = ID;
                                myLock.Releaselock();
                            }
                            ErrorMsg = myLock.ErrorMsg + "this Client Allocation";
                            return false;
                        }
                    }
                    catch
                    {
                        // A throw while taking the client lock releases any receipt lock taken
                        // above before returning false.
                        if (intID > 0)
                        {
                            myLock.LockCode = "RE";
                            myLock.LockUNO = ID;
                            myLock.Releaselock();
                        }
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                return false;
            }
        }
        /// <summary>
        /// Check Client Allocation Lock
        /// </summary>
        /// <returns>True / False</returns>
        public bool SetAllocLock()
        {
            // Takes no lock. It asks the UserLock whether the CA entry for intClientID is already
            // held by the same user; a true answer returns false with the lock's message plus
            // "this Client", and a false answer returns true.
            try
            {
                Boolean boolAlreadyLocked;
                UserLock myLock = new UserLock();
                myLock.Connection = this.Connection;
                myLock.UserID = intUserID;
                myLock.LockCode = "CA";
                myLock.LockUNO = intClientID;
                boolAlreadyLocked = myLock.CheckIfItemAlreadyLockedBySameUser();
                if (boolAlreadyLocked == true)
                {
                    ErrorMsg = myLock.ErrorMsg + "this Client";
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                return false;
            }
        }
        /// <summary>
        /// Release Client Allocation Lock
        /// </summary>
        /// <returns>True / False</returns>
        public bool ReleaseAllocationLock()
        {
            // Releases only the CA entry for intClientID; the receipt lock is left as it is.
            Boolean boolReleased;
            UserLock myLock = new UserLock();
            myLock.Connection = this.Connection;
            try
            {
                myLock.UserID = intUserID;
                myLock.LockCode = "CA";
                myLock.LockUNO = intClientID;
                boolReleased = myLock.Releaselock();
                if (boolReleased == false)
                {
                    ErrorMsg = myLock.ErrorMsg + "this Client Allocation";
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                return false;
            }
        }
        #endregion

        #region Insert Delete Update Methods

        /// <summary>
        /// Delete Associated WIP Records
        /// </summary>
        /// <param name="objSQlComm">SqlCommand</param>
        /// <returns>True / False</returns>
        public bool DeleteWIP(SqlCommand objSQlComm)
        {
            // Deletes the receipt's WIP rows keyed by JOURNALID = intID, but only in "Edit" mode.
            // In any other mode nothing is sent, the command keeps the previous step's text and
            // parameters, and true is still returned.
            try
            {
                string strSQL = "";
                if (strMode == "Edit")
                {
                    strSQL = "DELETE FROM WIP WHERE TRANTYPE='Receipt' AND JOURNALID = @JOURNALID ";
                    objSQlComm.Parameters.Clear();
                    objSQlComm.CommandText = strSQL;
                    objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                    objSQlComm.Parameters["@JOURNALID"].Value = intID;
                    objSQlComm.ExecuteNonQuery();
                }
                return true;
            }
            catch (SqlException objException)
            {
                ErrorMsg = objException.ToString();
                // The command is disposed before false is returned; callers such as DeleteWIPData
                // then call RollbackSave, which rolls back the transaction and closes the
                // connection.
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Clears Allocation rows where this receipt is the adjusting side (ADJTRANTYPE and ADJID);
        /// the bool overload below clears the rows where it is the document side.
        /// </summary>
        public bool DeleteAllocation(SqlCommand objSQlComm)
        {
            try
            {
                string strSQL = "";
                if (strMode == "Edit")
                {
                    strSQL = "DELETE FROM Allocation WHERE ADJTRANTYPE='Receipt' AND ADJID = @ADJID ";
                    objSQlComm.Parameters.Clear();
                    objSQlComm.CommandText = strSQL;
                    objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                    objSQlComm.Parameters["@ADJID"].Value = intID;
                    objSQlComm.ExecuteNonQuery();
                }
                return true;
            }
            catch (SqlException objException)
            {
                ErrorMsg = objException.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }
        public bool DeleteAllocation(SqlCommand objSQlComm, bool neg)
        {
            try
            {
                string strSQL = "";
                if (strMode == "Edit")
                {
                    strSQL = "DELETE FROM Allocation WHERE DOCTRANTYPE='Receipt' AND DOCID = @ADJID ";
                    objSQlComm.Parameters.Clear();
                    objSQlComm.CommandText = strSQL;
                    objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                    objSQlComm.Parameters["@ADJID"].Value = intID;
                    objSQlComm.ExecuteNonQuery();
                }
                return true;
            }
            catch (SqlException objException)
            {
                ErrorMsg = objException.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Insert WIP Allocation Records
        /// </summary>
        /// <param name="objSQlComm">SqlCommand</param>
        /// <param name="CostID">Cost Centre ID</param>
        /// <returns>True / False</returns>
        public bool InsertWIP(SqlCommand objSQlComm, int CostID)
        {
            // Writes one WIP row for the receipt in the shared transaction, linked to the journal
            // through JOURNALID = intID and to the given cost centre. VAT, balance, discount and
            // both WIP link IDs are written as zero and the sub-type as an empty string. Example:
            // dblNetAmount 150 and dblAllocAmount 40 give NETAMOUNT 150, GROSSAMOUNT 150,
            // ALLOCAMOUNT 40, VATAMOUNT 0 and BALANCE 0.
            try
            {
                string strSQL = "";
                // The column list and the VALUES list follow the same order; a new column needs an
                // entry in both strings and a matching parameter below, or SQL Server rejects the
                // insert.
                strSQL = "INSERT INTO WIP(COSTCENTREID, JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
                strSQL += "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT,";
                strSQL += "VATAMOUNT, GROSSAMOUNT, BALANCE,ALLOCAMOUNT,";
                strSQL += "DISCPERCENT, DISCAMOUNT,";
                strSQL += "YEARFLAG, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,CONVERSIONRATE)";
                strSQL += " VALUES ";
                strSQL += "(@COSTCENTREID, @JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
                strSQL += "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @VATAMOUNT,";
                strSQL += "@GROSSAMOUNT, @BALANCE, @ALLOCAMOUNT,";
                strSQL += "@DISCPERCENT, @DISCAMOUNT,";
                strSQL += "@YEARFLAG, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@CONVERSIONRATE)";
                objSQlComm.Parameters.Clear();
                objSQlComm.CommandText = strSQL;
                // Parameters are declared with a type only; for the VarChar ones SqlClient takes
                // the size from the value assigned.
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@PARENTCLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@WIPCRID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCPERCENT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                // Values are assigned by parameter name, so their order need not match the
                // declarations above.
                objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;
                objSQlComm.Parameters["@JOURNALID"].Value = intID;
                objSQlComm.Parameters["@DOCNO"].Value = DocNo;
                objSQlComm.Parameters["@REFNO"].Value = RefNo;
                // Hard-coded to 'Receipt', the same type that DeleteWIP filters on when it clears
                // these rows.
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "";
                objSQlComm.Parameters["@TRANDATE"].Value = TranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                objSQlComm.Parameters["@PARENTCLIENTID"].Value = ParentClientID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                // Both WIP link IDs start at zero on every row this method writes.
                objSQlComm.Parameters["@WIPDRID"].Value = 0;
                objSQlComm.Parameters["@WIPCRID"].Value = 0;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                objSQlComm.Parameters["@BALANCE"].Value = 0;
                // GROSSAMOUNT takes the net amount because VAT is written as zero, so gross equals
                // net.
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                // CREATEDBY comes from the field intUserID, while LASTCHANGEDBY comes from the
                // UserID property.
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                // Each DateTime.Now call reads the clock separately, so CREATEDON and
                // LASTCHANGEDON can differ by a few ticks.
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException objException)
            {
                ErrorMsg = objException.ToString();
                // Disposes the command and returns false; InsertWIPData turns this into a full
                // rollback through RollbackSave.
                objSQlComm.Dispose();
                return false;
            }
        }
        #endregion

        #region Transaction handling Methods
        /// <summary>
        /// Begin Transaction Save Object
        /// </summary>
        public void BeginTransaction()
        {
            // Must run before any save step, because each step binds its SaveComm to SaveTran.
            // SaveTran is cleared first, so if Open throws it is null rather than left pointing at
            // an earlier transaction.
            SaveTran = null;
            SaveCon = Connection;
            // An already open connection is closed and reopened; in other states Open is called
            // directly.
            if (SaveCon.State == ConnectionState.Open)
                SaveCon.Close();
            SaveCon.Open();
            // SaveTran belongs to SaveCon. Later steps build their commands on Connection and
            // assign this transaction to them.
            SaveTran = SaveCon.BeginTransaction();
        }
        /// <summary>
        /// End Transaction Save
        /// </summary>
        public void EndTransaction()
        {
            // Commits everything the save steps wrote and disposes the transaction; the connection
            // stays open and SaveComm is not disposed here. The failure paths have already rolled
            // back and disposed the transaction, so this belongs after steps that all returned
            // true.
            SaveTran.Commit();
           SaveTran.Dispose();
        }
        /// <summary>
        /// Rolls back the save transaction after a step reported failure
        /// </summary>
        /// <returns>False</returns>
        private bool RollbackSave()
        {
            // Shared failure path for steps whose helper returned false instead of throwing. It
            // undoes the whole transaction, disposes the transaction and the command, closes the
            // connection and returns false, so callers can write return RollbackSave().
            SaveTran.Rollback();
            SaveTran.Dispose();
            SaveComm.Dispose();
            SaveCon.Close();
            SaveCon.Dispose();
            return false;
        }
        #endregion

        #region Receipts Public Methods
        /// <summary>
        /// Method to insert Receipt record insert/update/delete
        /// </summary>
        /// <returns>True / False</returns>
        public Boolean InsertData()
        {
            // Only an empty year flag is replaced by "C"; a null flag is left as it is.
            if (strYearFlag == "") strYearFlag = "C";
            // A new command is created on each call with placeholder text; each helper sets its
            // own text and parameters before executing.
            SaveComm = new SqlCommand(" ", Connection);
            // SaveTran must already be set by BeginTransaction, because SqlClient requires every
            // command on a connection with a pending transaction to carry that transaction.
            SaveComm.Transaction = SaveTran;
            try
            {
                // A non-zero client ID takes the single-client path; zero takes the split path in
                // the else branch.
                if (intClientID != 0)
                {
                    // "Add" inserts a new master control record and updates reconciliation. Any
                    // other mode, not only "Edit", goes through the nominal balance and control
                    // update path.
                    if (strMode == "Add")
                    {
                        InsertMasterControlReceipt(SaveComm);
                        UpdateReconciled(SaveComm);
                    }
                    else
                    {
                        UpdateNominalBalances(SaveComm);
                        UpdateMasterControlReceipt(SaveComm);
                    }
                    // Analysis records are deleted before they are inserted again, so an edit
                    // replaces them rather than adding to them; CostCentreSplit picks which insert
                    // follows.
                    DeleteAnalysisRecords(SaveComm);
                    if (CostCentreSplit)
                        InsertCostCentreAnalysisReceipt(SaveComm);
                    else
                        InsertAnalysisReceipt(SaveComm);
                    // DiscountSplit chooses the cost-centre or the plain variant of the discount
                    // journal and its contra, and both entries of the chosen pair are written.
                    if (DiscountSplit)
                    {
                        InsertCostCentreDiscountJournal(SaveComm); //Insert Journal Entries for Discount
                        InsertCostCentreContraDiscountJournal(SaveComm); //Insert Journal Entries for Contra to Discount
                    }
                    else
                    {
                        InsertDiscountJournal(SaveComm); //Insert Journal Entries for Discount
                        InsertContraDiscountJournal(SaveComm); //Insert Journal Entries for Contra to Discount
                    }
                    CreateDataTable();//Consolidate Journal Entries for Receipt Journals
                }
                else//Split Receipt Transactions
                {
                    // Same Add/other-mode choice as the client path, using the split master
                    // control methods.
                    if (strMode == "Add")
                    {
                        InsertSplitMasterControl(SaveComm);
                        UpdateReconciled(SaveComm);
                    }
                    else
                    {
                        UpdateNominalBalances(SaveComm);
                        UpdateMasterControlSplit(SaveComm);
                    }
                    // In the split path the analysis records are cleared, then the control
                    // analysis ID is updated and the split grid records are adjusted, and only
                    // then are the split control records inserted.
                    DeleteAnalysisRecords(SaveComm);
                    UpdateControlAnalysisID(SaveComm);
                    AdjustSplitGridRecords(SaveComm);
                    if (CostCentreSplit)
                        InsertCostCentreSplitControl(SaveComm);
                    else
                        InsertSplitControl(SaveComm);
                }
                // The helper calls above have their return values ignored; only a SqlException
                // that reaches the catch below makes this method roll back and return false.
                return true;
            }
            catch (SqlException objException)
            {
                // Stores only the exception message in strErrMsg, while the lock methods store the
                // full exception text in ErrorMsg. The rollback discards every earlier step in the
                // same transaction, not just this call's work.
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to insert Receipt record for client
        /// </summary>
        /// <returns>True / False</returns>
        public Boolean InsertClientReceiptData()
        {
            // Runs the "Add" start of InsertData's client path on its own: master control record,
            // then reconciliation. Analysis, discount and journal steps are left to other calls.
            if (strYearFlag == "") strYearFlag = "C";
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                InsertMasterControlReceipt(SaveComm);
                UpdateReconciled(SaveComm);
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Method to update the receipt for edit 
        /// </summary>
        /// <returns>True /False</returns>
        public Boolean UpdateClientReceiptData()
        {
            // Runs the edit start of the client path: nominal balances, then the master control
            // record, then deletion of the analysis records. New analysis records are left to a
            // separate call.
            if (strYearFlag == "") strYearFlag = "C";
            // Opens Connection only when its state is Closed; any other state is left as it is.
            if (Connection.State == ConnectionState.Closed)
                Connection.Open();
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                UpdateNominalBalances(SaveComm);
                UpdateMasterControlReceipt(SaveComm);
                DeleteAnalysisRecords(SaveComm);
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Method to insert the receipt analysis and control records
        /// </summary>
        /// <returns>True /False</returns>
        public Boolean InsertClientReceiptAnalysisControlData(string strCostCentre, int intJobID, int intCostCenterID, double dblAmount)
        {
            // strCostCentre must be exactly "Yes" to write cost-centre analysis and control rows
            // for the given job, cost centre and amount. Any other value writes the plain analysis
            // and split control, which take no arguments and so ignore intJobID, intCostCenterID
            // and dblAmount. Inside this method the parameter intJobID hides the field of the same
            // name.
            if (strYearFlag == "") strYearFlag = "C";
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                if (strCostCentre == "Yes")
                {
                    InsertCostCentreAnalysisClientReceipt(SaveComm, intJobID, intCostCenterID, dblAmount);
                    InsertCostCentreControlClientReceipt(SaveComm, intJobID, intCostCenterID, dblAmount);
                }
                else
                {
                    InsertAnalysisReceipt(SaveComm);
                    InsertSplitControl(SaveComm);
                }
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Method to insert the receipt WIP records
        /// </summary>
        /// <returns>True /False</returns>
        public Boolean InsertClientReceiptWIPData(string strCostCentre, int intJobID, int intCostCenterID, double dblAmount)
        {
            // Writes one WIP row through the four-argument InsertWIP, passing the given cost
            // centre when strCostCentre is "Yes" and 0 otherwise. A false result rolls back the
            // whole transaction through RollbackSave, and no year-flag default is applied here.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                if (strCostCentre == "Yes")
                {
                    if (!InsertWIP(SaveComm, intJobID, intCostCenterID, dblAmount)) return RollbackSave();
                }
                else
                {
                    if (!InsertWIP(SaveComm, intJobID, 0, dblAmount)) return RollbackSave();
                }
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        public Boolean DeleteWIPData()
        {
            // Deletes the receipt's WIP rows in the shared transaction only when a client is set;
            // with a zero client ID nothing is deleted and true is returned.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                // DeleteWIP catches its own SqlException and returns false, so this catch is not
                // reached from it, and the false result is handled here.
                if (intClientID != 0)
                {
                    if (!DeleteWIP(SaveComm)) return RollbackSave();
                }
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        public Boolean DeleteAllocation()
        {
            // Removes allocations where this receipt is the adjusting entry, only for a non-zero
            // client ID and, through the helper, only in "Edit" mode.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                if (intClientID != 0)
                {
                    if (!DeleteAllocation(SaveComm)) return RollbackSave();
                }
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        public Boolean DeleteAllocation(bool neg)
        {
            // Document-side counterpart of the method above; neg is passed on only to pick the
            // helper overload.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                if (intClientID != 0)
                {
                    if (!DeleteAllocation(SaveComm, neg)) return RollbackSave();
                }
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Method to delete the WIP Allocation Records for non client payment
        /// </summary>
        /// <returns>True /False</returns>
        public Boolean DeleteWIPDataForNonClient()
        {
            // Unlike DeleteWIPData there is no client check here, so the delete runs in "Edit"
            // mode whether or not a client is set. Connection is opened only if its state is
            // Closed.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            if (Connection.State == ConnectionState.Closed)
                Connection.Open();
            try
            {
                if (!DeleteWIP(SaveComm)) return RollbackSave();
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Method to Delete Receipt Allocations
        /// </summary>
        /// <returns>Boolean</returns>
        public Boolean DeleteReceiptAllocation()
        {
            // One statement removes allocations on both sides, document and adjustment, both keyed
            // by intID, which covers the two DeleteAllocation overloads at once. It acts only for
            // a non-zero client ID in "Edit" mode; otherwise it returns true without touching the
            // database.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                if (intClientID != 0)
                {
                    if (strMode == "Edit")
                    {
                        string strSQL = "";
                        // The same intID is bound twice, once to @DocID and once to @ADJID, so a
                        // row matching either side is deleted.
                        strSQL = "DELETE FROM ALLOCATION WHERE (DocTRANTYPE='Receipt' AND DocID = @DocID) or (ADJTRANTYPE='Receipt' AND ADJID = @ADJID) ";
                        SaveComm.Parameters.Clear();
                        SaveComm.CommandText = strSQL;
                        SaveComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                        SaveComm.Parameters["@DocID"].Value = intID;
                        SaveComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                        SaveComm.Parameters["@ADJID"].Value = intID;
                        SaveComm.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Method to Update Receipt Allocations
        /// </summary>
        /// <returns>Boolean</returns>
        public Boolean UpdateReceiptWIPAllocAmount()
        {
            // Resets allocation amount, allocation discount, balance and discount to zero on the
            // receipt's WIP rows instead of deleting them, matched on client and job as well as
            // the journal ID. Example: with intID 12, intClientID 40 and intJobID 7, a row for
            // journal 12, client 40, job 7 with AllocAmount 40 and Balance 110 ends with both at
            // 0. Nothing happens outside "Edit" mode or with a zero client ID.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                if (intClientID != 0)
                {
                    if (strMode == "Edit")
                    {
                        string strSQL = "";
                        strSQL = "Update WIP set AllocAmount=0,AllocDisc = 0, Balance = 0, DiscAmount = 0 WHERE TranType='Receipt' AND JournalID = @JournalID and ClientID=@ClientID and JobID=@JobID ";
                        SaveComm.Parameters.Clear();
                        SaveComm.CommandText = strSQL;
                        SaveComm.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
                        SaveComm.Parameters["@JournalID"].Value = intID;
                        SaveComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                        SaveComm.Parameters["@ClientID"].Value = intClientID;
                        SaveComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                        SaveComm.Parameters["@JobID"].Value = intJobID;
                        SaveComm.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Method to Update Receipt Journal Alloc Amount
        /// </summary>
        /// <returns>Boolean</returns>
        public Boolean UpdateReceiptJournalAllocAmount()
        {
            // Resets allocation, discount and balance to zero on the receipt's journal rows keyed
            // by ID = intID, under the same client and "Edit" conditions.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                if (intClientID != 0)
                {
                    if (strMode == "Edit")
                    {
                        string strSQL = "";
                        strSQL = "Update Journal set AllocAmount = 0, DiscAmount = 0, Balance = 0 WHERE TranType='Receipt' AND ID = @ID ";
                        SaveComm.Parameters.Clear();
                        SaveComm.CommandText = strSQL;
                        SaveComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        SaveComm.Parameters["@ID"].Value = intID;
                        SaveComm.ExecuteNonQuery();
                    }
                }
                return true; ;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Method to Update Receipt Journal Alloc Amount
        /// </summary>
        /// <returns>Boolean</returns>
        public Boolean UpdateReceiptJournalAllocAmount(int intJID)
        {
            // Same reset as the overload above, but on the journal ID passed in intJID instead of
            // intID; intClientID and strMode still decide whether it runs.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                if (intClientID != 0)
                {
                    if (strMode == "Edit")
                    {
                        string strSQL = "";
                        strSQL = "Update Journal set AllocAmount = 0, DiscAmount = 0, Balance = 0 WHERE TranType='Receipt' AND ID = @ID ";
                        SaveComm.Parameters.Clear();
                        SaveComm.CommandText = strSQL;
                        SaveComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        SaveComm.Parameters["@ID"].Value = intJID;
                        SaveComm.ExecuteNonQuery();
                    }
                }
                return true; ;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Method to insert the WIP Allocation Records
        /// </summary>
        /// <returns>True /False</returns>
        public Boolean InsertWIPData(int CostID)
        {
            // Writes the receipt's WIP row for CostID through InsertWIP when a client is set. A
            // false result from InsertWIP, which has already disposed the command, becomes a full
            // rollback through RollbackSave. With a zero client ID nothing is written and true is
            // returned.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;
            try
            {
                if (intClientID != 0)
                {
                    if (!InsertWIP(SaveComm, CostID)) return RollbackSave();
                }
                return true;
            }
            catch (SqlException objException)
            {
                strErrMsg = objException.Message;
                SaveTran.Rollback();
                SaveTran.Dispose();
                SaveComm.Dispose();
                SaveCon.Close();
                SaveCon.Dispose();
                return false;
            }
        }

        #endregion
    }
}
