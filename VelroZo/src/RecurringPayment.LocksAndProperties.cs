/*
 * Moves an amount between a recurring journal's net and VAT totals, takes and releases user locks
 * on a recurring payment and its supplier, and exposes the payment's fields as properties. The
 * update either joins a caller's transaction when boolInTran is true, reusing the shared sqlComm,
 * or opens the shared connection, runs in its own transaction and closes it again. Both lock
 * methods build a UserLock on the same Connection and UserID, using code "RY" for the payment ID
 * and "SA" for the supplier. The public methods catch exceptions, put the message in ErrorMsg and
 * return false.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class RecurringPayment
    {
        #region "Functions/Procedures"

        /// <summary>
        /// Shifts VATDiffAmount from NETAmount to VATAmount in one statement, so their sum is
        /// unchanged: NET 100 and VAT 20 with an amount of 0.5 become 99.5 and 20.5, still 120. A
        /// negative amount shifts value the other way.
        /// </summary>
        public bool UpdateHeaderDataForNetVatDifferences(Double VATDiffAmount)
        {
            // The wait cursor is reset to the default on both the success path and the error path.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // When boolInTran is true, the caller must already have given sqlComm an open
                // connection and a transaction; this method then neither commits nor closes.
                if (boolInTran == false)
                {
                    // Connection and sqlConn are the same field, so the connection is closed first
                    // because SqlConnection.Open throws if it is already open.
                    if (this.Connection.State == ConnectionState.Open)
                    {
                        this.Connection.Close();
                    }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }

                String u;
                // The one @Amount parameter is used twice, so both columns move by exactly the
                // same value.
                u = "UPDATE RecurringJournal SET NETAmount = NETAmount - " +
                    " @Amount," +
                    "VATAmount = VATAmount + " +
                    " @Amount ";
                u = u + "WHERE ID = @ID ";

                sqlComm.CommandText = u;
                // The command may be shared with an outer transaction, so parameters left by an
                // earlier use are cleared before these are added.
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                // intID picks the journal row; if no row matches, zero rows change and the method
                // still returns true.
                sqlComm.Parameters["@ID"].Value = intID;
                sqlComm.Parameters.Add(new SqlParameter("@Amount", System.Data.SqlDbType.Float));
                sqlComm.Parameters["@Amount"].Value = VATDiffAmount;

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                // The method commits only a transaction it began itself; inside an outer
                // transaction, committing is left to the caller.
                if (boolInTran == false)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;

                return true;
            }
            catch (Exception e)
            {
                // The full exception text, including the stack trace, is kept for the caller.
                strErrMsg = e.ToString();

                if (boolInTran == false)
                {
                    // A completed transaction has a null Connection, and Rollback on it would
                    // throw; this can happen when Open failed and sqlTran still holds the previous
                    // call's committed transaction.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;

                return false;
            }
        }
        /// <summary>
        /// Locks the payment (only when ID is positive, so a new unsaved payment is skipped) and
        /// then its supplier (only when SupplierID is positive). If the supplier lock fails, it
        /// tries to release the payment lock it just took, so the caller is not left holding only
        /// half of the pair.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool bSuccess;
                UserLock clsLock = new UserLock();
                clsLock.Connection = this.Connection;

                clsLock.UserID = UserID;

                if (intID > 0)
                {
                    try
                    {
                        clsLock.LockCode = "RY";
                        clsLock.LockUNO = ID;
                        bSuccess = clsLock.Insertlock();
                        // The UserLock message is completed with the name of the record that could
                        // not be locked.
                        if (bSuccess == false)
                        {
                            ErrorMsg = clsLock.ErrorMsg + "this Recurring Payment";
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
                if (SupplierID > 0)
                {
                    try
                    {
                        clsLock.LockCode = "SA";
                        clsLock.LockUNO = SupplierID;
                        bSuccess = clsLock.Insertlock();
                        if (bSuccess == false)
                        {
                            // This undoes the payment lock taken above; the result of Releaselock
                            // is not checked.
                            if (intID > 0)
                            {
                                clsLock.LockCode = "RY";
                                clsLock.LockUNO = ID;
                                clsLock.Releaselock();
                            }
                            ErrorMsg = clsLock.ErrorMsg + "this supplier";
                            return false;
                        }
                    }
                    catch
                    {
                        if (intID > 0)
                        {
                            clsLock.LockCode = "RY";
                            clsLock.LockUNO = ID;
                            clsLock.Releaselock();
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
        /// Releases the payment lock, with no check on ID, and then the supplier lock when
        /// SupplierID is positive. If the payment release fails, the method returns before it tries
        /// the supplier.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                bool bSuccess;
                UserLock clsLock = new UserLock();
                clsLock.Connection = this.Connection;

                clsLock.UserID = UserID;

                try
                {
                    clsLock.LockCode = "RY";
                    clsLock.LockUNO = ID;
                    bSuccess = clsLock.Releaselock();
                    if (bSuccess == false)
                    {
                        ErrorMsg = clsLock.ErrorMsg + "this Recurring Payment";
                        return false;
                    }
                }
                catch
                {
                    return false;
                }

                if (SupplierID > 0)
                {
                    try
                    {
                        clsLock.LockCode = "SA";
                        clsLock.LockUNO = SupplierID;
                        bSuccess = clsLock.Releaselock();
                        if (bSuccess == false)
                        {
                            ErrorMsg = clsLock.ErrorMsg + "this supplier";
                            return false;
                        }
                    }
                    catch
                    {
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
        /// Scales by 10^intDigit, passes the result through a string in the current culture, and
        /// rounds halves by flooring x + 0.5. For example, 2.345 with 2 digits gives 234.5, which
        /// becomes 235 and then 2.35. For -2.345, Floor(-234.0) is -234, so the result is -2.34.
        /// </summary>
        private double Round(Double dblVal, int intDigit)
        {
            Double x;
            x = Convert.ToDouble(Convert.ToString(dblVal * Math.Pow(10, intDigit)));
            x = Math.Sign(x) * Math.Abs(Math.Floor(x + 0.5));
            return x / Math.Pow(10, intDigit);
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// The payment's key, used to select the journal row for the update and as the "RY" lock
        /// number.
        /// </summary>
        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }
        public int TranID
        {
            get { return intTranID; }
            set { intTranID = value; }
        }
        public string RefNo
        {
            get { return strRefNo; }
            set { strRefNo = value; }
        }
        public string PayType
        {
            get { return strPayType; }
            set { strPayType = value; }
        }
        /// <summary>
        /// A positive value makes SetLock and ReleaseLock also handle the supplier's "SA" lock.
        /// </summary>
        public int SupplierID
        {
            get { return intSupplierID; }
            set { intSupplierID = value; }
        }
        public string SupplierCode
        {
            get { return strSupplierCode; }
            set { strSupplierCode = value; }
        }
        public string SupplierName
        {
            get { return strSupplierName; }
            set { strSupplierName = value; }
        }
        public int NominalID
        {
            get { return intNominalID; }
            set { intNominalID = value; }
        }
        public int AnalysisID
        {
            get { return intAnalysisID; }
            set { intAnalysisID = value; }
        }
        public double NetAmount
        {
            get { return dblNetAmount; }
            set { dblNetAmount = value; }
        }
        public double VATAmount
        {
            get { return dblVATAmount; }
            set { dblVATAmount = value; }
        }
        public double GrossAmount
        {
            get { return dblGrossAmount; }
            set { dblGrossAmount = value; }
        }
        public double DiscountAmount
        {
            get { return dblDiscAmount; }
            set { dblDiscAmount = value; }
        }
        public int VATID
        {
            get { return intVATID; }
            set { intVATID = value; }
        }
        public string VATCode
        {
            get { return strVATCode; }
            set { strVATCode = value; }
        }
        public double VATRate
        {
            get { return dblVATRate; }
            set { dblVATRate = value; }
        }
        public string Narration
        {
            get { return strNarration; }
            set { strNarration = value; }
        }
        public string HeaderNarration
        {
            get { return strHeaderNarration; }
            set { strHeaderNarration = value; }
        }
        public string AutoAllocate
        {
            get { return strAutoAllocate; }
            set { strAutoAllocate = value; }
        }
        public DateTime FirstEntryDate
        {
            get { return dtFirstEntryDate; }
            set { dtFirstEntryDate = value; }
        }
        public int NoOfEntries
        {
            get { return intNoOfEntries; }
            set { intNoOfEntries = value; }
        }
        public string Frequency
        {
            get { return strFrequency; }
            set { strFrequency = value; }
        }
        public DateTime LastEntryDate
        {
            get { return dtLastEntryDate; }
            set { dtLastEntryDate = value; }
        }
        public int EntriesPosted
        {
            get { return intEntriesPosted; }
            set { intEntriesPosted = value; }
        }
        public string PutOnHold
        {
            get { return strPutOnHold; }
            set { strPutOnHold = value; }
        }
        /// <summary>
        /// Passed to UserLock as the user who owns each lock.
        /// </summary>
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }
        /// <summary>
        /// The update method opens, uses and closes this connection itself unless it is inside an
        /// outer transaction, so it must be set before any method runs.
        /// </summary>
        public SqlConnection Connection
        {
            get { return sqlConn; }
            set { sqlConn = value; }
        }
        /// <summary>
        /// Holds the message from the last failed call, either lock text or full exception text.
        /// </summary>
        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }
        public Double SuppCurrencyFactor
        {
            get { return dblSuppCurrencyFactor; }
            // Zero or negative values are stored as 1, so setting 0 gives 1 while setting 1.25
            // keeps 1.25.
            set { if (value > 0) dblSuppCurrencyFactor = value; else dblSuppCurrencyFactor = 1; }
        }
        public Double CurrencyFactor
        {
            get { return dblCurrencyFactor; }
            // Same rule as SuppCurrencyFactor: any value that is not positive becomes 1.
            set { if (value > 0) dblCurrencyFactor = value; else dblCurrencyFactor = 1; }
        }
        public bool SameCurrency
        {
            get { return boolSameCurrency; }
            set { boolSameCurrency = value; }
        }

        #endregion
    }
}
