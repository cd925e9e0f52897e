/*
 * Saves one recurring supplier payment as a single RecurringJournal row, holding its amounts, VAT
 * details and schedule (first entry, count, frequency, last entry) from private fields. InsertData
 * can run on its own, opening its own connection and transaction and then committing or rolling
 * back. It can also join an outer transaction started by BeginTransaction, which the caller must
 * then end with CommitTransaction or RollbackTransaction. The shared connection, command and
 * transaction fields, together with the boolInTran flag, carry that state between calls, so a
 * connection must be in place before any of them runs. Failures are caught and their text is kept
 * as an error message rather than thrown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class RecurringPayment
    {
        /// <summary>
        /// Database identity of the inserted row, read back after InsertData's insert; it keeps its
        /// earlier value if no row is returned.
        /// </summary>
        private int intID;
        /// <summary>
        /// Set by InsertData to one more than the value Functions.GetRecurringMaxTranID returns for
        /// "Payment".
        /// </summary>
        private int intTranID;
        private int intWIPBatchID;
        private string strRefNo;
        private string strPayType;
        private int intSupplierID;
        private string strSupplierCode;
        private string strSupplierName;
        private int intNominalID;
        private int intAnalysisID;
        private string strNarration;
        private string strHeaderNarration;
        /// <summary>
        /// InsertData sums net and VAT into both the Credit and GrossAmount columns. The discount
        /// amount is stored on its own and takes no part in that sum.
        /// </summary>
        private double dblNetAmount;
        private double dblVATAmount;
        private double dblGrossAmount;
        private double dblDiscAmount;
        private int intVATID;
        private string strVATCode;
        private double dblVATRate;
        private string strAutoAllocate;
        /// <summary>
        /// DateTime.MinValue here means "no date" and is written to the database as NULL.
        /// </summary>
        private DateTime dtFirstEntryDate;
        private int intNoOfEntries;
        private string strFrequency;
        private DateTime dtLastEntryDate;
        private int intEntriesPosted;
        private string strPutOnHold;

        private SqlConnection sqlConn;
        private SqlCommand sqlComm;
        private SqlTransaction sqlTran;

        /// <summary>
        /// True from a successful BeginTransaction until the matching commit or rollback. While
        /// set, InsertData neither opens, commits, rolls back nor closes the connection itself.
        /// </summary>
        private bool boolInTran;
        private int intUserID;
        private string strErrMsg;

        private double dblCurrencyFactor;
        private bool boolSameCurrency;
        private double dblSuppCurrencyFactor;

        public RecurringPayment()
        {
            Initialize();
        }

        private void Initialize()
        {
            intID = 0;
            intTranID = 0;
            intWIPBatchID = 0;
            strRefNo = "";
            strPayType = "";
            intSupplierID = 0;
            strSupplierCode = "";
            strSupplierName = "";
            strNarration = "";
            strHeaderNarration = "";
            dblNetAmount = 0.0;
            dblVATAmount = 0.0;
            dblGrossAmount = 0.0;
            dblDiscAmount = 0.0;
            intNominalID = 0;
            intAnalysisID = 0;
            intVATID = 0;
            strVATCode = "";
            dblVATRate = 0.0;
            // Yes/No flags are stored as text, and both default to "No".
            strAutoAllocate = "No";
            // Convert.ToDateTime on a null string yields DateTime.MinValue, the sentinel
            // InsertData compares against to send NULL.
            dtFirstEntryDate = Convert.ToDateTime((string)null);
            intNoOfEntries = 0;
            strFrequency = "";
            dtLastEntryDate = Convert.ToDateTime((string)null);
            intEntriesPosted = 0;
            strPutOnHold = "No";

            sqlConn = null;
            sqlComm = null;
            boolInTran = false;
            intUserID = 0;
            strErrMsg = "";

            dblCurrencyFactor = 0.0;
            dblSuppCurrencyFactor = 0.0;
            boolSameCurrency = false;
        }

        /// <summary>
        /// Starts an outer transaction that later InsertData calls join. It returns false, with the
        /// exception text in ErrorMsg, if the connection is null or cannot be opened.
        /// </summary>
        public bool BeginTransaction()
        {
            try
            {
                // SqlConnection.Open throws on a connection that is already open, so an open one
                // is closed first; closing it also rolls back any transaction still pending on it.
                if (sqlConn.State == ConnectionState.Open)
                {
                    sqlConn.Close();
                }
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                // The command is bound to the transaction, so every statement InsertData runs
                // through it belongs to the same unit of work.
                sqlComm = new SqlCommand();

                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = sqlTran;

                boolInTran = true;
                return true;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Commits, then disposes the shared command and closes the connection, so a new
        /// BeginTransaction is needed before more transactional work. Errors go to ErrorMsg instead
        /// of being thrown.
        /// </summary>
        public void CommitTransaction()
        {
            try
            {
                sqlTran.Commit();
                this.sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
            }
        }

        /// <summary>
        /// Undoes everything done since BeginTransaction, including rows InsertData added, and then
        /// releases the command and connection the same way CommitTransaction does.
        /// </summary>
        public void RollbackTransaction()
        {
            try
            {
                sqlTran.Rollback();
                this.sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
            }
        }

        /// <summary>
        /// Writes the current field values as one new RecurringJournal row and sets intTranID and
        /// intID. It returns true on success, or false with the exception text in strErrMsg.
        /// </summary>
        public bool InsertData()
        {
            string sqlText;
            SqlDataReader sqlRd = null;

            // The wait cursor is shown during the database work and reset to the default on both
            // the success and the failure path.
            Cursor.Current = Cursors.WaitCursor; 
            try
            {
                // With no outer transaction, the method sets up its own connection, transaction
                // and command, and ends them itself further down.
                if (!boolInTran)
                {
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();

                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // The number is read through the same command and transaction as the insert, so it
                // is worked out within that unit of work; for example, a returned 41 gives TranID
                // 42.
                intTranID = Functions.GetRecurringMaxTranID(sqlComm, "Payment") + 1;

                intWIPBatchID = 0;

                sqlText = "";
                sqlText += "INSERT INTO RecurringJournal (TranID, DocNo, RefNo, PayType, TranDate, ";
                sqlText += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, ";
                sqlText += "Debit, Credit, NetAmount, VATAmount, GrossAmount, DiscAmount, ";
                sqlText += "VATID, VATRefID, VATCode, VATRate, Narration, HeaderNarration,";
                sqlText += "AutoAllocate, FirstEntry, NoOfEntries, Frequency, LastEntry, ";
                sqlText += "EntriesPosted, PutOnHold, CreatedBy, CreatedOn) ";
                sqlText += "Values (@TranID, @DocNo, @RefNo, @PayType, @TranDate, ";
                sqlText += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, ";
                sqlText += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @DiscAmount, ";
                sqlText += "@VATID, @VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration,";
                sqlText += "@AutoAllocate, @FirstEntry, @NoOfEntries, @Frequency, @LastEntry, ";
                sqlText += "@EntriesPosted, @PutOnHold, @CreatedBy, @CreatedOn) ";
                // The trailing SELECT returns the identity value generated by the insert in the
                // same batch, and it is read back below as intID.
                sqlText += "SELECT @@IDENTITY AS ID";

                sqlComm.CommandText = sqlText;
                // Parameters left on the shared command by any earlier statement are cleared
                // before this insert's set is added.
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;

                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                sqlComm.Parameters["@DocNo"].Value = "";

                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;

                sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                sqlComm.Parameters["@PayType"].Value = strPayType;

                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                sqlComm.Parameters["@TranDate"].Value = System.DateTime.Today;

                sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                sqlComm.Parameters["@TranType"].Value = "Payment";

                sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                sqlComm.Parameters["@TranSubType"].Value = "Master Control";

                sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
                sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

                sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                sqlComm.Parameters["@NominalID"].Value = intNominalID;

                sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;

                sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                // The payment is recorded wholly on the credit side: with NetAmount 100 and
                // VATAmount 20, Debit is 0 while Credit and GrossAmount are both 120.
                sqlComm.Parameters["@Debit"].Value = 0;
                
                sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                sqlComm.Parameters["@Credit"].Value = dblNetAmount + dblVATAmount;

                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;

                sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;

                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                sqlComm.Parameters["@GrossAmount"].Value = dblNetAmount + dblVATAmount;

                sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                sqlComm.Parameters["@DiscAmount"].Value = dblDiscAmount;

                sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                sqlComm.Parameters["@VATID"].Value = intVATID;

                sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                sqlComm.Parameters["@VATRefID"].Value = 0;

                sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                sqlComm.Parameters["@VATCode"].Value = strVATCode;

                sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                sqlComm.Parameters["@VATRate"].Value = dblVATRate;

                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;

                sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                sqlComm.Parameters["@HeaderNarration"].Value = strHeaderNarration;

                sqlComm.Parameters.Add(new SqlParameter("@AutoAllocate", SqlDbType.VarChar));
                sqlComm.Parameters["@AutoAllocate"].Value = strAutoAllocate;

                sqlComm.Parameters.Add(new SqlParameter("@FirstEntry", SqlDbType.DateTime));
                // A date that was never set still equals DateTime.MinValue from Initialize and is
                // sent as DBNull, so the column holds NULL rather than year 1.
                if (dtFirstEntryDate == Convert.ToDateTime((string)null))
                {
                    sqlComm.Parameters["@FirstEntry"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@FirstEntry"].Value = dtFirstEntryDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@NoOfEntries", SqlDbType.Int));
                sqlComm.Parameters["@NoOfEntries"].Value = intNoOfEntries;

                sqlComm.Parameters.Add(new SqlParameter("@Frequency", SqlDbType.VarChar));
                sqlComm.Parameters["@Frequency"].Value = strFrequency;

                sqlComm.Parameters.Add(new SqlParameter("@LastEntry", SqlDbType.DateTime));
                if (dtLastEntryDate == Convert.ToDateTime((string)null))
                {
                    sqlComm.Parameters["@LastEntry"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@LastEntry"].Value = dtLastEntryDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@EntriesPosted", SqlDbType.Int));
                sqlComm.Parameters["@EntriesPosted"].Value = intEntriesPosted;

                sqlComm.Parameters.Add(new SqlParameter("@PutOnHold", SqlDbType.VarChar));
                sqlComm.Parameters["@PutOnHold"].Value = strPutOnHold;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters["@CreatedBy"].Value = intUserID;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;


                // ExecuteReader is used so the identity from the trailing SELECT can be read; if
                // no row comes back, intID keeps its previous value.
                sqlRd = sqlComm.ExecuteReader();
                if (sqlRd.Read()) intID = Convert.ToInt32(sqlRd["ID"]);
                // The reader must be closed before the connection can commit or run another
                // command.
                sqlRd.Close();

                // Only a transaction this method started is committed here; inside an outer
                // transaction the row stays uncommitted until CommitTransaction.
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception err)
            {
                strErrMsg = err.ToString();
                // Cleanup runs only for a transaction this method started. With an outer
                // transaction, the caller has to call RollbackTransaction.
                if (!boolInTran)
                {
                    // A transaction's Connection becomes null once it has been committed or rolled
                    // back, so this check skips a rollback that cannot apply.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlRd != null) sqlRd.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
    }
}
