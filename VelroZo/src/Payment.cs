/*
 * Records one supplier payment as a row in the Journal table on SQL Server. The payment's values
 * live in private fields that are filled through properties. A caller sets Connection and the
 * fields, then calls InsertData. InsertData either joins a transaction opened earlier by
 * BeginTransaction, which CommitTransaction or RollbackTransaction later finishes, or opens,
 * commits and closes a transaction of its own. sqlConn, sqlComm, sqlTran and boolInTran are the
 * state these methods share. Exceptions from the main steps of each method are caught and their
 * text is stored in ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Payment
    {
        /// <summary>
        /// Receives the identity value that the Journal insert returns; if no row comes back, the
        /// previous value stays.
        /// </summary>
        private int intID;
        private int intWIPBatchID;
        /// <summary>
        /// InsertData overwrites this from Functions.GetMaxID before inserting, so a value set
        /// through TranID beforehand does not reach the row.
        /// </summary>
        private int intTranID;
        /// <summary>
        /// Convert.ToDateTime(null) gives DateTime.MinValue, which marks the date as unset;
        /// InsertData then sends DBNull for both DocDate and TranDate.
        /// </summary>
        private DateTime dtTranDate;
        private int intPeriodNo;
        private string strPeriodDesc;
        /// <summary>
        /// Sent to the Journal as DocNo.
        /// </summary>
        private string strChequeNo;
        private string strRefNo;
        private string strPayType;
        private int intSupplierID;
        private string strSupplierCode;
        private string strSupplierName;
        private int intNominalID;
        private int intAnalysisID;
        private int intDiscountID;
        private string strNarration;
        private double dblNetAmount;
        private double dblVATAmount;
        /// <summary>
        /// InsertData does not read this field; it writes NetAmount plus VATAmount as the row's
        /// GrossAmount instead.
        /// </summary>
        private double dblGrossAmount;

        private double dblDiscAmount;
        private int intVATID;
        private string strVATCode;
        private double dblVATRate;
        private double dblAllocAmount;
        private double dblPrevUnallocAmount;
        /// <summary>
        /// Both currency factors start at 0 from Initialize, but their setters never store a value
        /// of zero or below.
        /// </summary>
        private double dblCurrencyFactor;
        private double dblSuppCurrencyFactor;
        private string strPayee;
        private double dblConversionRate;
        /// <summary>
        /// Connection state shared by BeginTransaction, InsertData, CommitTransaction and
        /// RollbackTransaction; sqlComm is the command bound to sqlTran.
        /// </summary>
        private SqlConnection sqlConn;
        private SqlCommand sqlComm;
        private SqlTransaction sqlTran;
        /// <summary>
        /// True from a successful BeginTransaction until CommitTransaction or RollbackTransaction
        /// completes; InsertData reads it to decide whether it owns the transaction.
        /// </summary>
        private bool boolInTran;
        /// <summary>
        /// Written to the row as CreatedBy.
        /// </summary>
        private int intUserID;
        private string strErrMsg;
        /// <summary>
        /// Together with strYearFlag and the period number, decides whether InsertData updates the
        /// nominal balance after the insert.
        /// </summary>
        private bool boolRelateUser;
        private string strYearFlag;
        public bool boolSameCurrency = false;
        public bool boolNegativePayment = false;
        public bool boolPaymentAsInvoice = false;
        /// <summary>
        /// Stored in the row's PaySupplier column as the text "Yes" or "No".
        /// </summary>
        public bool boolPaySupplier = false;
        public bool boolConvinSplitReqd = false;
        public bool boolSameBankANDSupplierCurrency = false;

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

        public DateTime TranDate
        {
            get { return dtTranDate; }
            set { dtTranDate = value; }
        }

        public int PeriodNo
        {
            get { return intPeriodNo; }
            set { intPeriodNo = value; }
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

        public int SupplierID
        {
            get { return intSupplierID; }
            set { intSupplierID = value; }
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

        public string Narration
        {
            get { return strNarration; }
            set { strNarration = value; }
        }

        public SqlConnection Connection
        {
            get { return sqlConn; }
            set { sqlConn = value; }
        }

        public string ErrorMsg
        {
            get
            {
                return strErrMsg;
            }
            set
            {
                strErrMsg = value;
            }
        }

        public double ConversionRate
        {
            get
            {
                return dblConversionRate;
            }
            set
            {
                dblConversionRate = value;
            }
        }
        public string Payee
        {
            get
            {
                return strPayee;
            }
            set
            {
                strPayee = value;
            }
        }
        public Double SuppCurrencyFactor
        {
            get { return dblSuppCurrencyFactor; }
            // Any value of zero or below is replaced by 1. For example, setting 0 or -2 stores 1,
            // while 0.85 is kept as is.
            set { if (value > 0) dblSuppCurrencyFactor = value; else dblSuppCurrencyFactor = 1; }
        }
        public Double CurrencyFactor
        {
            get { return dblCurrencyFactor; }
            set { if (value > 0) dblCurrencyFactor = value; else dblCurrencyFactor = 1; }
        }

        public Payment()
        {
            // Puts every field into its empty or zero state before any property is set.
            Initialize();
        }

        private void Initialize()
        {
            intID = 0;
            intWIPBatchID = 0;
            intTranID = 0;
            dtTranDate = Convert.ToDateTime(null);
            intPeriodNo = 0;
            strPeriodDesc = "";
            strChequeNo = "";
            strRefNo = "";
            strPayType = "";
            intSupplierID = 0;
            strSupplierCode = "";
            strSupplierName = "";
            strNarration = "";
            dblNetAmount = 0;
            dblVATAmount = 0;
            dblGrossAmount = 0;
            dblDiscAmount = 0;
            intNominalID = 0;
            intAnalysisID = 0;
            intDiscountID = 0;
            intVATID = 0;
            strVATCode = "";
            dblVATRate = 0;
            dblAllocAmount = 0;
            dblPrevUnallocAmount = 0;
            // These assignments bypass the property setters, so both factors read 0 until a caller
            // assigns them.
            dblCurrencyFactor = 0;
            dblSuppCurrencyFactor = 0;
            strPayee = "";
            dblConversionRate = 0;
            sqlConn = null;
            sqlComm = null;
            boolInTran = false;

            intUserID = 0;
            strErrMsg = "";
            boolRelateUser = false;
            strYearFlag = "";
        }
        /// <summary>
        /// Opens sqlConn, starts a transaction on it, and binds a fresh command to that transaction
        /// so that later InsertData calls run inside it. Returns false with the exception text in
        /// ErrorMsg on failure, for example when Connection is null.
        /// </summary>
        public bool BeginTransaction()
        {
            try
            {
                // Calling Open on an already open SqlConnection throws, so an open connection is
                // closed first.
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = sqlTran;

                // From here on, InsertData reuses sqlComm and leaves committing to the caller.
                boolInTran = true;

                return true;
            }

            catch (Exception objException)
            {
                this.ErrorMsg = objException.ToString();
                return false;
            }
        }

        /// <summary>
        /// Finishes the transaction started by BeginTransaction, disposes the command and closes
        /// the connection. If Commit throws, the later steps are skipped, boolInTran stays true,
        /// and the message goes to ErrorMsg.
        /// </summary>
        public void CommitTransaction()
        {
            try
            {
                sqlTran.Commit();  // commit transaction
                sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
            }
            catch (Exception objException)
            {
                this.ErrorMsg = objException.ToString();
            }
        }

        /// <summary>
        /// Undoes everything done since BeginTransaction, including any InsertData calls, then
        /// releases the command and connection the same way CommitTransaction does.
        /// </summary>
        public void RollbackTransaction()
        {
            try
            {
                sqlTran.Rollback();
                sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
            }
            catch (Exception objException)
            {
                this.ErrorMsg = objException.ToString();
            }
        }

        /// <summary>
        /// Inserts the payment row, reads back its identity, and may update a nominal balance. It
        /// returns true on success. On failure it returns false with the exception text in
        /// ErrorMsg. Without a caller's transaction, it wraps all of this in its own transaction.
        /// </summary>
        public bool InsertData()
        {
            string strSQL;
            SqlDataReader objRd = null;

            // The wait cursor is reset to Default on both the success and the failure path.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            try
            {
                // This branch runs only when no BeginTransaction is active, so the method opens,
                // commits and closes its own connection and transaction.
                if (!boolInTran)
                {
                    if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();

                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // The transaction-bound command is passed in, so this lookup runs on the same
                // connection and transaction as the insert that follows.
                intTranID = Functions.GetMaxID(sqlComm, "LastPaymentTranNo");
                intWIPBatchID = 0;

                strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                strSQL += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, ";
                strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, DiscAmount, ";
                strSQL += "VATID, VATRefID, VATCode, VATRate, Narration, Payee,ConversionRate,PaySupplier, ";
                strSQL += "CreatedBy, CreatedOn) ";
                strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                strSQL += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, ";
                strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @DiscAmount, ";
                strSQL += "@VATID, @VATRefID, @VATCode, @VATRate, @Narration, @Payee,@ConversionRate,@PaySupplier, ";
                strSQL += "@CreatedBy, @CreatedOn) ";
                // The identity query is appended to the same batch, so ExecuteReader returns the
                // new row's ID without a second round trip.
                strSQL += "SELECT @@IDENTITY AS ID";

                sqlComm.CommandText = strSQL;
                // sqlComm may already hold parameters from an earlier insert in the same shared
                // transaction or from GetMaxID, so they are cleared before this insert's
                // parameters are added.
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;

                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                sqlComm.Parameters["@DocNo"].Value = strChequeNo;

                sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                // Compares against DateTime.MinValue, the unset marker from Initialize.
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@DocDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;

                sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                sqlComm.Parameters["@PayType"].Value = strPayType;

                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;

                sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                // Every row written here carries the fixed TranType "Payment" and TranSubType
                // "Master Control".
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
                // A payment is booked as a credit only. For example, net 100 with VAT 20 gives
                // Debit 0 and Credit 120.
                sqlComm.Parameters["@Debit"].Value = 0;

                sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                sqlComm.Parameters["@Credit"].Value = dblNetAmount + dblVATAmount;

                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;

                sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;

                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                // The gross value is recomputed as net plus VAT, giving 120 in the example above,
                // whatever GrossAmount was set to.
                sqlComm.Parameters["@GrossAmount"].Value = dblNetAmount + dblVATAmount;

                sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                sqlComm.Parameters["@DiscAmount"].Value = dblDiscAmount;

                sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                sqlComm.Parameters["@VATID"].Value = intVATID;

                sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                // VATRefID is always written as 0.
                sqlComm.Parameters["@VATRefID"].Value = 0;

                sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                sqlComm.Parameters["@VATCode"].Value = strVATCode;

                sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                sqlComm.Parameters["@VATRate"].Value = dblVATRate;

                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;

                sqlComm.Parameters.Add(new SqlParameter("@Payee", SqlDbType.VarChar));
                sqlComm.Parameters["@Payee"].Value = strPayee;

                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;


                sqlComm.Parameters.Add(new SqlParameter("@PaySupplier", SqlDbType.VarChar));
                if (boolPaySupplier) sqlComm.Parameters["@PaySupplier"].Value = "Yes";
                else sqlComm.Parameters["@PaySupplier"].Value = "No";

                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters["@CreatedBy"].Value = intUserID;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                // DateTime.Today holds the date with a midnight time, so CreatedOn carries no time
                // of day.
                sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;

                objRd = sqlComm.ExecuteReader();

                // The reader's first row holds the identity selected at the end of the batch.
                if (objRd.Read()) intID = Convert.ToInt32(objRd["ID"]);

                // The reader is closed before the command is reused for the balance update,
                // because an open reader blocks further commands on the connection unless multiple
                // active result sets are enabled.
                objRd.Close();

                if (boolRelateUser)
                {
                    // The balance update runs only when boolRelateUser is set, the period is not
                    // 9999, and the year flag is not "L". It passes the nominal ID and net plus
                    // VAT, which is 120 in the example, with 0 as the last argument.
                    if ((intPeriodNo != 9999) && (strYearFlag != "L"))
                        Functions.UpdateNomAnalBalance(sqlComm, intNominalID, (dblNetAmount + dblVATAmount), 0);
                }

                // Inside a caller's transaction the insert stays uncommitted until
                // CommitTransaction, and RollbackTransaction can still undo it.
                if (!boolInTran)
                {
                    sqlTran.Commit();  // commit transaction
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return true;
            }

            catch (Exception objException)
            {
                // Inside a caller's transaction, this is the only action taken here; the caller
                // must decide whether to roll back.
                strErrMsg = objException.ToString();

                // A failure before the transaction exists leaves sqlTran null or an earlier, finished
                // one in place; neither is rolled back.
                if (!boolInTran)
                {
                    // A committed or rolled-back SqlTransaction has a null Connection, so this
                    // check rolls back only a transaction that is still pending.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (objRd != null) objRd.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    // Closes the connection this call opened, leaving sqlConn ready for the next
                    // attempt.
                    sqlConn.Close();
                }
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return false;
            }
        }

    }
}
