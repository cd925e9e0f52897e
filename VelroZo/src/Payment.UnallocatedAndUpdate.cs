/*
 * Reads and rewrites supplier payment records held in the JOURNAL table, using the shared sqlConn
 * connection and sqlComm command fields of Payment. FetchUnAllocatedPayment, GetUnPaidInvoices1
 * and GetUnPaidInvoices list or total the supplier's other 'Master Control' payment lines that
 * still carry an unallocated amount, each leaving out the payment ID held in intID or passed in.
 * GetNominalCostCentreSplit and GetBankCurrency look up details of a nominal account. UpdateData
 * rewrites a saved payment in one transaction: it reverses balances and allocations, removes WIP
 * rows and the analysis, VAT and control lines, then updates the master line. When boolInTran is
 * true, the methods that check it reuse the caller's command and leave opening, committing and
 * closing to the caller.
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
        /// Returns one row for each other master payment line of the supplier whose gross amount
        /// exceeds its allocated amount. Each row holds the journal ID, the unallocated amount, the
        /// supplier currency ID and the bank currency ID. The current payment (intID) is left out.
        /// Returns null if SQL Server raises an error.
        /// </summary>
        public DataTable FetchUnAllocatedPayment(int Supplier_ID)
        {
            string strSQL;
            double dblUnAlloc;
            SqlDataReader sqlReader = null;
            DataTable dtSet = null;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                dtSet = new DataTable();
                // Outside a caller's transaction, the method opens the connection if needed and
                // builds a fresh command. Inside one, it runs on the existing sqlComm, so the
                // query stays in the caller's transaction.
                if (!boolInTran)
                {
                    if (sqlConn.State == ConnectionState.Closed)
                    {
                        sqlConn.Open();
                    }
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                }
                strSQL = "SELECT *, S.CURRENCYID AS SUPPCURRID, N.CURRENCYID AS BANKCURRID FROM JOURNAL J ";
                strSQL += "LEFT JOIN SUPPLIER S ON(J.SUPPLIERID=S.ID) ";
                // The bank join also requires ISBANKACC='Yes'. A journal whose nominal is not a
                // bank account still appears, but with a null BANKCURRID.
                strSQL += "LEFT JOIN NOMINALANALYSIS N ON(J.NOMINALID=N.ID AND N.ISBANKACC='Yes') ";
                // The filter uses GROSSAMOUNT, while the amount reported below is taken from
                // CONVGROSSAMOUNT.
                strSQL += "WHERE (J.GROSSAMOUNT - J.ALLOCAMOUNT) > 0 ";
                strSQL += "AND J.TRANTYPE = 'Payment' AND J.TRANSUBTYPE = 'Master Control' ";
                strSQL += "AND J.SUPPLIERID = @SUPPLIERID AND J.ID <> @ID ORDER BY J.ID ";
                sqlComm.CommandText = strSQL;
                // sqlComm may be a shared command that still carries parameters from an earlier
                // call, so they are cleared before these two are added.
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@SUPPLIERID", SqlDbType.Int));
                sqlComm.Parameters["@SUPPLIERID"].Value = Supplier_ID;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;
                sqlComm.CommandText = strSQL;
                sqlReader = sqlComm.ExecuteReader();
                dtSet.Columns.Add("ID", Type.GetType("System.String"));
                // UNALLOCAMT is a string column, so the double computed below is stored as its
                // text form.
                dtSet.Columns.Add("UNALLOCAMT", Type.GetType("System.String"));
                dtSet.Columns.Add("SUPPCURRID", Type.GetType("System.Int32"));
                dtSet.Columns.Add("BANKCURRID", Type.GetType("System.Int32"));
                int suppCurrID = 0, nominCurrID = 0;
                while (sqlReader.Read())
                {
                    // Reset for each row, so a null currency on this row reads as 0 and does not
                    // inherit the previous row's value.
                    suppCurrID = 0;
                    nominCurrID = 0;

                    if (sqlReader["SUPPCURRID"] != System.DBNull.Value) suppCurrID = Convert.ToInt32(sqlReader["SUPPCURRID"].ToString());
                    if (sqlReader["BANKCURRID"] != System.DBNull.Value) nominCurrID = Convert.ToInt32(sqlReader["BANKCURRID"].ToString());
                    
                    dblUnAlloc = Convert.ToDouble(sqlReader["CONVGROSSAMOUNT"].ToString()) - Convert.ToDouble(sqlReader["ALLOCAMOUNT"].ToString());
                    dtSet.Rows.Add(new object[] { sqlReader["ID"].ToString(), dblUnAlloc, suppCurrID, nominCurrID });
                }
                sqlReader.Close();
                // Only a connection this method opened is closed here. Inside a transaction, the
                // command and connection stay with the caller.
                if (!boolInTran)
                {
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return dtSet;
            }
            catch (SqlException sqlErr)
            {
                Cursor.Current = Cursors.Default;
                // The message is kept in strErrMsg, because the null return carries no detail.
                strErrMsg = sqlErr.Message;
                if (!boolInTran)
                {
                    if (sqlReader != null && !sqlReader.IsClosed)
                        sqlReader.Close();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the sum of gross minus allocated amount over the supplier's master payment
        /// lines, other than intPaymentID. There is no positive-balance filter, so an
        /// over-allocated line lowers the total: lines of 300 and -50 sum to 250. Any error returns
        /// 0, which callers cannot tell apart from a true zero.
        /// </summary>
        public double GetUnPaidInvoices1(int Supplier_ID, int intPaymentID)
        {
            string strSQL;
            SqlDataReader sqlReader = null;
            Cursor.Current = Cursors.WaitCursor;
            double dblValue = 0.00;
            try
            {
                // A new command replaces sqlComm here whether or not boolInTran is set, and the
                // connection is not closed afterwards.
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                strSQL = "SELECT SUM(GROSSAMOUNT - ALLOCAMOUNT) AS UNPAIDAMOUNT FROM JOURNAL ";
                strSQL += "WHERE TRANTYPE = 'Payment' AND TRANSUBTYPE = 'Master Control' ";
                strSQL += "AND SUPPLIERID = @SUPPLIERID AND ID <> @ID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@SUPPLIERID", SqlDbType.Int));
                sqlComm.Parameters["@SUPPLIERID"].Value = Supplier_ID;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intPaymentID;
                sqlComm.CommandText = strSQL;
                sqlReader = sqlComm.ExecuteReader();
                while (sqlReader.Read())
                {
                    // SUM over no matching rows yields one row holding NULL, which is read as 0.
                    if (sqlReader["UNPAIDAMOUNT"] == System.DBNull.Value) dblValue = 0.00;
                    else dblValue = double.Parse(sqlReader["UNPAIDAMOUNT"].ToString());
                }
                sqlReader.Close();
                Cursor.Current = Cursors.Default;
                return dblValue;
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                return 0.00;
            }
        }

        /// <summary>
        /// Returns the supplier's positive CONVGROSSAMOUNT1 total over other master payment lines,
        /// minus the positive allocation CONVAMOUNT total on those lines scaled by SuppCurrFactor.
        /// For example, totals of 1000 and 200 with a factor of 1.5 give 1000 - 300 = 700. Errors
        /// return 0.
        /// </summary>
        public double GetUnPaidInvoices(int Supplier_ID, int intPaymentID, double SuppCurrFactor)
        {
            // A zero or negative factor is treated as 1, which leaves allocation amounts unscaled.
            if (SuppCurrFactor <= 0) SuppCurrFactor = 1;
            string strSQL;
            SqlDataReader sqlReader = null;
            Cursor.Current = Cursors.WaitCursor;
            double dblValue = 0.00;
            double dblVal = 0.00;
            try
            {
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                strSQL = "SELECT SUM(CONVGROSSAMOUNT1) AS UNPAIDAMOUNT FROM JOURNAL ";
                strSQL += "WHERE TRANTYPE = 'Payment' AND TRANSUBTYPE = 'Master Control' ";
                // Only positive CONVGROSSAMOUNT1 values are summed, so negative lines do not
                // offset the total.
                strSQL += "AND SUPPLIERID = @SUPPLIERID AND ID <> @ID AND CONVGROSSAMOUNT1>0";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@SUPPLIERID", SqlDbType.Int));
                sqlComm.Parameters["@SUPPLIERID"].Value = Supplier_ID;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intPaymentID;
                sqlComm.CommandText = strSQL;
                sqlReader = sqlComm.ExecuteReader();
                while (sqlReader.Read())
                {
                    if (sqlReader["UNPAIDAMOUNT"] == System.DBNull.Value) dblValue = 0.00;
                    else dblValue = double.Parse(sqlReader["UNPAIDAMOUNT"].ToString());
                }
                sqlReader.Close();

                strSQL = "";
                // The parameters are not cleared, so the @ID and @SUPPLIERID values bound for the
                // first query are reused by this one. Clearing them first would leave this query
                // without values.
                strSQL = "SELECT SUM(A.CONVAMOUNT) AS UNPAIDAMOUNT FROM ALLOCATION A,JOURNAL J WHERE A.ADJID=J.ID AND J.TRANTYPE='Payment' AND J.TRANSUBTYPE='Master Control' AND J.ID <> @ID AND J.SUPPLIERID=@SUPPLIERID AND A.CONVAMOUNT>0";
                sqlComm.CommandText = strSQL;
                sqlReader = sqlComm.ExecuteReader();
                while (sqlReader.Read())
                {
                    if (sqlReader["UNPAIDAMOUNT"] == System.DBNull.Value) dblVal = 0.00;
                    else dblVal = double.Parse(sqlReader["UNPAIDAMOUNT"].ToString());
                }
                sqlReader.Close();

                // Only the allocation total is converted by the factor. The journal total from the
                // first query is used as stored.
                if (dblVal > 0) dblVal = dblVal * SuppCurrFactor;

                dblValue = dblValue - dblVal;

                Cursor.Current = Cursors.Default;
                return dblValue;
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                return 0.00;
            }
        }

        /// <summary>
        /// Returns the cost-centre split of one nominal account, with one row per breakdown entry
        /// giving cost-centre ID, code, description and percentage. An account without breakdown
        /// rows gives an empty table, and any error returns null.
        /// </summary>
        public DataTable GetNominalCostCentreSplit(int NominalID)
        {
            string strSQL;
            SqlDataReader sqlReader = null;
            DataTable dtSet = null;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (!boolInTran)
                {
                    if (sqlConn.State == ConnectionState.Closed)
                    {
                        sqlConn.Open();
                    }
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                }
                strSQL = "SELECT NA.ID NominalID, NCC.CostCentreID, CC.Code CostCentreCode, ";
                strSQL += "CC.Description CostCentreDesc, NCC.Percentage ";
                strSQL += "FROM NominalAnalysis NA, NominalCCBreakdown NCC, CostCentre CC ";
                strSQL += "WHERE NA.ID = @NominalID  ";
                // These are inner joins, so a breakdown row whose cost centre or nominal account
                // is missing is dropped.
                strSQL += "AND NA.ID = NCC.NominalID AND NCC.CostCentreID = CC.ID  ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                sqlComm.Parameters["@NominalID"].Value = NominalID;
                sqlReader = sqlComm.ExecuteReader();
                dtSet = new DataTable();
                dtSet.Columns.Add("ID", Type.GetType("System.Int32"));
                dtSet.Columns.Add("Code", Type.GetType("System.String"));
                dtSet.Columns.Add("Description", Type.GetType("System.String"));
                // Percentage is a decimal column, so the double read below is converted to decimal
                // when the row is added.
                dtSet.Columns.Add("Percentage", Type.GetType("System.Decimal"));
                while (sqlReader.Read())
                {
                    dtSet.Rows.Add(new object[]{Convert.ToInt32(sqlReader["CostCentreID"]), 
											  Convert.ToString(sqlReader["CostCentreCode"]),
                                              Convert.ToString(sqlReader["CostCentreDesc"]),
                                              Convert.ToDouble(sqlReader["Percentage"])});
                }
                sqlReader.Close();
                if (!boolInTran)
                {
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return dtSet;
            }
            catch (Exception sqlErr)
            {
                // The message is only read into a local; strErrMsg is not set here, so callers see
                // just the null return.
                string strSqlErr = sqlErr.Message.ToString();
                if (sqlReader != null && !sqlReader.IsClosed)
                    sqlReader.Close();
                sqlComm.Dispose();
                return null;
            }
        }
        #region
        /// <summary>
        /// Returns the currency ID of the given nominal account when it is flagged as a bank
        /// account, and 0 otherwise. Any error also returns 0.
        /// </summary>
        public Int32 GetBankCurrency(int mNomID)
        {
            string strSQL;
            SqlDataReader sqlReader = null;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Int32 bnkcurId = 0;

                if (!boolInTran)
                {
                    if (sqlConn.State == ConnectionState.Closed)
                    {
                        sqlConn.Open();
                    }
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                }
                strSQL = "SELECT CurrencyID FROM NominalAnalysis WHERE (IsBankAcc = 'Yes') and ID=@NominalID";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                sqlComm.Parameters["@NominalID"].Value = mNomID;
                sqlReader = sqlComm.ExecuteReader();
                // If several rows matched, the last one read would be returned.
                while (sqlReader.Read())
                {
                    bnkcurId = Convert.ToInt32(sqlReader["CurrencyID"].ToString());
                }
                sqlReader.Close();
                if (!boolInTran)
                {
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return bnkcurId;
            }
            catch (Exception sqlErr)
            {
                string strSqlErr = sqlErr.Message.ToString();
                if (sqlReader != null && !sqlReader.IsClosed)
                    sqlReader.Close();
                sqlComm.Dispose();
                return 0;
            }
        }
        
        #endregion
        /// <summary>
        /// Saves edits to an existing payment (journal intID, transaction intTranID) and returns
        /// true on success. First the old balance and allocation effects are undone. Then the
        /// linked WIP rows and the analysis, VAT and control journal lines are deleted, and the
        /// master line is rewritten from the current field values. On failure, strErrMsg holds the
        /// exception text, and a transaction this method began is rolled back.
        /// </summary>
        public bool UpdateData()
        {
            string strSQL;
            SqlDataReader sqlReader = null;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Without a caller's transaction, this method starts its own, so the reversals,
                // deletes and update commit or roll back together.
                if (!boolInTran)
                {
                    if (this.Connection.State == ConnectionState.Open)
                    {
                        this.Connection.Close();
                    }
                    sqlConn.Open();
                    // The transaction is attached to sqlComm, and every statement this method runs
                    // through sqlComm executes inside it.
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }
                //Reverse Balances
                if (!ReverseBalances())
                {
                    // Rollback happens only in a transaction this method began. Inside a caller's
                    // transaction, the caller decides.
                    if (!boolInTran)
                    {
                        sqlTran.Rollback();
                        sqlComm.Dispose(); this.Connection.Close();
                    }
                    Cursor.Current = Cursors.Default;
                    return false;
                }
                // Reverse Allocation
                if (!ReverseAllocation())
                {
                    if (!boolInTran)
                    {
                        sqlTran.Rollback();
                        sqlComm.Dispose();
                        sqlConn.Close();
                    }
                    Cursor.Current = Cursors.Default;
                    return false;
                }

                //Get WIP BatchID 
                strSQL = "SELECT DISTINCT BatchID FROM WIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
                strSQL += "TranType = 'Expense' ";
                // The batch ID is read before the WIP rows are deleted below, because the delete
                // removes the rows that carry it.
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
                sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
                sqlReader = sqlComm.ExecuteReader();
                // Only the first distinct batch is kept. With no rows, intWIPBatchID keeps its
                // earlier value.
                if (sqlReader.Read()) intWIPBatchID = Convert.ToInt32(sqlReader["BatchID"]);
                sqlReader.Close();

                // Delete WIP
                strSQL = "DELETE FROM WIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
                strSQL += "TranType = 'Expense' ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
                sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
                // Removes the expense WIP rows linked to this payment's journal ID.
                sqlComm.ExecuteNonQuery();

                 // Delete Analysis, VAT and Control Lines
                strSQL = "DELETE FROM JOURNAL WHERE TranID = @TranID AND ";
                strSQL += "TranType = 'Payment' AND TranSubType IN ('Analysis', 'VAT', 'Control')";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                // Only the subsidiary lines of the transaction are deleted. The Master Control
                // line is kept and updated in place by ID below.
                sqlComm.ExecuteNonQuery();

                // Debit is forced to 0, and both Credit and GrossAmount are written as net plus
                // VAT; for example, 100 net and 20 VAT store 120 in each.
                strSQL = "UPDATE Journal SET DocNo = @DocNo, DocDate = @DocDate, RefNo = @RefNo, PayType = @PayType, Payee=@Payee, ";
                strSQL += "TranDate = @TranDate, PeriodNo = @PeriodNo, SupplierID = @SupplierID, NominalID = @NominalID, ";
                strSQL += "AnalysisID = @AnalysisID, Debit = @Debit, Credit = @Credit, NetAmount = @NetAmount,";
                strSQL += "VATID = @VATID, VATCode = @VATCode, VATRate = @VATRate, VATAmount = @VATAmount, ";
                strSQL += "GrossAmount = @GrossAmount, DiscAmount = @DiscAmount, Narration = @Narration, ";
                strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn,ConversionRate=@ConversionRate ";
                strSQL += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                sqlComm.Parameters["@DocNo"].Value = strChequeNo;
                sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                // Convert.ToDateTime(null) is DateTime.MinValue, so an unset date is written as
                // NULL. DocDate and TranDate both come from dtTranDate.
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
                sqlComm.Parameters.Add(new SqlParameter("@Payee", SqlDbType.VarChar));
                sqlComm.Parameters["@Payee"].Value = strPayee;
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
                sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
                sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                sqlComm.Parameters["@NominalID"].Value = intNominalID;
                sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
                sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                sqlComm.Parameters["@Debit"].Value = 0;
                sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                sqlComm.Parameters["@Credit"].Value = dblNetAmount + dblVATAmount;
                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;
                sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                sqlComm.Parameters["@VATID"].Value = intVATID;
                sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                sqlComm.Parameters["@VATCode"].Value = strVATCode;
                sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                sqlComm.Parameters["@VATRate"].Value = dblVATRate;
                sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                sqlComm.Parameters["@GrossAmount"].Value = dblNetAmount + dblVATAmount;
                sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                sqlComm.Parameters["@DiscAmount"].Value = dblDiscAmount;
                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                // DateTime.Today records the date with no time of day.
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;
                sqlComm.ExecuteNonQuery();

                if (boolRelateUser)
                {
                    // The nominal balance is reapplied only when boolRelateUser is set, the period
                    // is not 9999 and strYearFlag is not "L". It uses the dblGrossAmount field,
                    // not the net-plus-VAT figure written above.
                    if (intPeriodNo != 9999 && this.strYearFlag != "L")
                        Functions.UpdateNomAnalBalance(sqlComm, intNominalID, dblGrossAmount, 0);
                }

                if (!boolInTran)
                {
                    // Commit happens only in a transaction this method began.
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception sqlErr)
            {
                // ToString keeps the exception type and stack trace, not just the message.
                strErrMsg = sqlErr.ToString();
                if (!boolInTran)
                {
                    if (sqlReader != null && !sqlReader.IsClosed)
                    {
                        sqlReader.Close();
                    }
                    // After Commit or Rollback, a SqlTransaction's Connection is null, so this
                    // check skips rolling back a transaction that has already completed.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();                    
                }
                Cursor.Current = Cursors.Default;
                return false;
            }            
        }
    }
}
