/*
 * Posts one split's control-account line for a payment into the Journal table, adding to an
 * existing row for the same transaction and cost centre or inserting a complete new row when none
 * exists. InsertControlData shares sqlConn, sqlTran, sqlComm and boolInTran with the rest of the
 * partial class. When boolInTran is false it opens its own connection and transaction, then
 * commits and closes them itself. When it is true, a caller must already have prepared the
 * connection, transaction and command, and that caller must commit or roll back. Header values
 * such as intTranID, dtTranDate, strChequeNo and intSupplierID come from class fields. The method
 * returns false on any exception and leaves the text in strErrMsg.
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
        /// Repeated calls with the same CostCentreID and intTranID accumulate into one row. For
        /// example, a first call with net 100 and VAT 20 inserts Credit 120, and a second call with
        /// net 50 and VAT 10 raises Credit and GrossAmount to 180.
        /// </summary>
        private bool InsertControlData(double SplitNetAmount, double SplitVATAmount, double SplitDiscAmount, double SplitAllocAmount, int CostCentreID, string Notes, string strYearFlag)
        {   // Insert or Updating all Split Control Account Records to the Journal
            string strSql;
            int intCount = 0;
            SqlDataReader sqlDR = null;
            // The wait cursor is reset to the default on both the success and the failure path
            // before returning.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (boolInTran == false)
                {   // Sql Transaction not already started
                    // SqlConnection.Open throws on a connection that is already open, so any open
                    // connection is closed first to give a fresh start for the new transaction.
                    if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    // A new command is bound to the new transaction because SqlClient rejects
                    // commands whose Transaction does not match the connection's pending
                    // transaction.
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // Check if Control Account exists, Error 2627 on index otherwise
                strSql = "SELECT Count(ID) TotRec FROM Journal ";
                strSql += "WHERE TranID = @TranID AND TranType = 'Payment' ";
                strSql += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
                sqlComm.CommandText = strSql;
                // sqlComm is reused for every statement, and in the shared-transaction case it may
                // still hold a caller's parameters, so the collection is cleared before each
                // statement.
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                
                sqlDR = sqlComm.ExecuteReader();
                // If the query yields no row, intCount stays 0 and the insert branch runs.
                if (sqlDR.Read()) intCount = Convert.ToInt32(sqlDR["TotRec"]);
                // The reader must be closed before the next command runs on the same connection,
                // because only one open reader is allowed per connection unless multiple active
                // result sets are enabled.
                sqlDR.Close();

                if (intCount > 0)
                {   // Found, Update Existing Record including multicurrency values and yearflag
                    // Amount columns are incremented rather than overwritten, so each split adds
                    // its share. ConversionRate and YearFlag are replaced with the latest values.
                    // Notes is not written on this path, so the row keeps the Narration from the
                    // first insert.
                    strSql = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                    strSql += "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
                    strSql += "GrossAmount = GrossAmount + @GrossAmount, AllocAmount = AllocAmount + @AllocAmount, ";
                    strSql += "DiscAmount = DiscAmount + @DiscAmount,ConversionRate=@ConversionRate,YearFlag=@YearFlag ";
                    strSql += "WHERE TranID = @TranID AND TranType = 'Payment' ";
                    strSql += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
                    sqlComm.CommandText = strSql;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sqlComm.Parameters["@Debit"].Value = 0;
                    // Control lines carry the gross value as a credit with a zero debit. Discount
                    // and allocation are stored separately and are not part of Credit or
                    // GrossAmount. For example, net 200, VAT 40 and discount 5 give Credit 240.
                    sqlComm.Parameters["@Credit"].Value = SplitNetAmount + SplitVATAmount;
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;
                    sqlComm.Parameters["@AllocAmount"].Value = SplitAllocAmount;
                    sqlComm.Parameters["@DiscAmount"].Value = SplitDiscAmount;
                    sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                    // A null strYearFlag would throw here, which the catch block turns into a
                    // false return.
                    sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                    sqlComm.ExecuteNonQuery();
                }
                else
                {   // Not Found, insert new record including multicurrency values and yearflag

                    strSql = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                    strSql += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                    strSql += "Debit, Credit, NetAmount, VATAmount, GrossAmount, AllocAmount, DiscAmount, ";
                    strSql += "VATID, VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
                    strSql += "CreatedOn,YearFlag) ";
                    strSql += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                    strSql += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                    strSql += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @AllocAmount, @DiscAmount, ";
                    strSql += "@VATID, @VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
                    strSql += "@CreatedOn,@YearFlag) ";
                    sqlComm.CommandText = strSql;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    // DocNo takes the cheque number held on the class.
                    sqlComm.Parameters["@DocNo"].Value = strChequeNo;
                    // Convert.ToDateTime(null) yields DateTime.MinValue, so an unset transaction
                    // date is stored as NULL in both DocDate and TranDate rather than as that
                    // minimum date.
                    if (this.dtTranDate == Convert.ToDateTime(null))
                    { sqlComm.Parameters["@DocDate"].Value = DBNull.Value; }
                    else
                    { sqlComm.Parameters["@DocDate"].Value = dtTranDate; }
                    sqlComm.Parameters["@RefNo"].Value = strRefNo;
                    sqlComm.Parameters["@PayType"].Value = strPayType;
                    if (this.dtTranDate == Convert.ToDateTime(null))
                    { sqlComm.Parameters["@TranDate"].Value = DBNull.Value; }
                    else
                    { sqlComm.Parameters["@TranDate"].Value = dtTranDate; }
                    sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    // These literal type and subtype values must match the ones used in the
                    // existence check and in the update's WHERE clause, or later splits would
                    // insert duplicates instead of accumulating.
                    sqlComm.Parameters["@TranSubType"].Value = "Control";
                    sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                    sqlComm.Parameters["@NominalID"].Value = intNominalID;
                    sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sqlComm.Parameters["@Debit"].Value = 0;
                    sqlComm.Parameters["@Credit"].Value = SplitNetAmount + SplitVATAmount;
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;
                    sqlComm.Parameters["@AllocAmount"].Value = SplitAllocAmount;
                    sqlComm.Parameters["@DiscAmount"].Value = SplitDiscAmount;
                    // The VAT reference fields are fixed at zero or empty on the control line, and
                    // its VAT total is held only in VATAmount.
                    sqlComm.Parameters["@VATID"].Value = 0;
                    sqlComm.Parameters["@VATRefID"].Value = 0;
                    sqlComm.Parameters["@VATCode"].Value = "";
                    sqlComm.Parameters["@VATRate"].Value = 0;
                    sqlComm.Parameters["@Narration"].Value = Notes;
                    sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    // DateTime.Today stores the current date with a midnight time part.
                    sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
                    sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                    sqlComm.ExecuteNonQuery();
                }

                // Only a transaction opened by this method is committed here. Under a caller's
                // transaction the rows stay uncommitted until that caller commits.
                if (boolInTran == false)
                {   // Sql Transaction not already started
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                // ex.ToString keeps the exception type, message and stack trace for the caller to
                // show or log.
                strErrMsg = ex.ToString();
                // Under a caller's transaction nothing is rolled back or closed here, so the
                // caller must check the false result and roll back its own transaction.
                if (boolInTran == false)
                {   // Sql Transaction not already started
                    // SqlTransaction.Connection becomes null once a transaction has been committed
                    // or rolled back. The check therefore skips rollback when the failure came
                    // after Commit, for example during Dispose or Close.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    // The reader can still be open if the failure happened while the count was
                    // being read, and it must be closed before the connection is closed.
                    if (sqlDR != null) sqlDR.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
    }
}
