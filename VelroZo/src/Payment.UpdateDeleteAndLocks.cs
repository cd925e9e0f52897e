/*
 * Keeps a payment's database rows in step with its in-memory fields. It edits the header,
 * narration and VAT figures on the payment's Journal rows and its linked WIP expense rows, undoes
 * its allocations, deletes the whole payment, and takes or frees user locks on the payment and its
 * supplier. The database methods share sqlConn, sqlTran and sqlComm with the rest of the class.
 * When boolInTran is false, each method opens the connection, begins its own transaction and
 * commits or rolls back before returning; when it is true, each one only runs statements on the
 * caller's command and leaves ending the transaction to the caller. DeleteData relies on this: it
 * starts one transaction, sets boolInTran and then calls ReverseBalances and ReverseAllocation, so
 * every step commits or rolls back together. Most methods report failure by returning false rather
 * than throwing, often keeping the exception text in strErrMsg or ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Payment
    {
        #region Methods

        #region Update Header Data
        /// <summary>
        /// Pushes the edited header onto the payment's rows in a fixed order: all Journal rows for
        /// intTranID, then the Payee on the Master Control row, then the WIP expense rows linked to
        /// intID, then allocations whose AdjID is intID, and last the narration on the Master
        /// Control and Control rows. Returns true once every statement has run; any exception
        /// returns false with its text in strErrMsg.
        /// </summary>
        public bool UpdateHeaderData()
        {
            // Every exit path below sets the cursor back to Default, so the wait cursor never
            // stays on after a success or a caught failure.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // A transaction is only started when no caller has one. Otherwise the statements
                // join the caller's sqlTran through the existing sqlComm, which must already be
                // set up before this method is called.
                if (!boolInTran)
                {
                    // Closing first avoids the InvalidOperationException that Open throws on a
                    // connection that is already open.
                    if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }

                if (RelateUser)
                {
                    // Runs once with true before any Journal row changes and again with false
                    // after the Journal edits, so the two calls bracket the header change. A
                    // period number of 9999 or a year flag of "L" skips both calls.
                    if (intPeriodNo != 9999 && strYearFlag != "L")  Functions.UpdateNomAnalBalance(sqlComm, true, intTranID, "Payment");
                }
                //tblJournal
                sqlComm.Parameters.Clear();
                // Filters only on TranType and TranID, so every Journal row of this payment gets
                // these fields, whatever its TranSubType.
                string strSQL = "UPDATE Journal SET DocNo = @DocNo, DocDate = @DocDate, RefNo = @RefNo, PayType = @PayType, ";
                strSQL += "TranDate = @TranDate, PeriodNo = @PeriodNo, ";
                strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                strSQL += "WHERE TranType = 'Payment' AND TranID = @TranID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                // The cheque number is what becomes the Journal document number.
                sqlComm.Parameters["@DocNo"].Value = strChequeNo;

                sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                // Convert.ToDateTime(null) gives DateTime.MinValue. An unset date is therefore
                // stored as NULL, because DateTime.MinValue lies outside SQL Server's datetime
                // range and sending it would raise an exception.
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@DocDate"].Value = DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@DocDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;

                sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                sqlComm.Parameters["@PayType"].Value = strPayType;

                // TranDate follows the same MinValue-to-NULL rule as DocDate, since both are
                // filled from dtTranDate.
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;

                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters["@LastChangedBy"].Value = intUserID;

                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                // DateTime.Today carries a midnight time, so only the date of the change is
                // recorded.
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;

                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;

                sqlComm.ExecuteNonQuery();

                //--Update Payee
                sqlComm.Parameters.Clear();
                // Payee is written to the Master Control row only, unlike the fields in the
                // statement above.
                strSQL = "UPDATE Journal SET Payee=@Payee ";
                strSQL += "WHERE TranType = 'Payment' AND TranSubType='Master Control' AND TranID = @TranID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@Payee", SqlDbType.VarChar));
                sqlComm.Parameters["@Payee"].Value = strPayee;

                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                //-----
                if (RelateUser) 
                {
                    // Runs after the Journal header and Payee edits but before the WIP, allocation
                    // and narration statements, so the Journal rows already hold the new period
                    // and date when it is called.
                    if (intPeriodNo != 9999 && strYearFlag != "L")  Functions.UpdateNomAnalBalance(sqlComm, false, intTranID, "Payment");
                }

                //tblWIP
                strSQL = "UPDATE WIP SET YrPrefix = @YrPrefix, PostDate = @PostDate, ChequeNo = @ChequeNo, ";
                strSQL += "RefNo = @RefNo, TranDate = @TranDate, PeriodNo = @PeriodNo, LastChangedBy = @LastChangedBy, ";
                strSQL += "LastChangedOn = @LastChangedOn WHERE TranType = 'Expense' AND Narration = @Narration AND ";
                strSQL += "LinkedOutlayRefID = @LinkedOutlayRefID ";
                // Selects only the expense WIP rows linked by LinkedOutlayRefID = intID whose
                // Narration already equals strNarration; this statement does not change the WIP
                // narration itself. ChequeNo and RefNo here come from the ChequeNo and RefNo
                // members, whereas the Journal statement used strChequeNo and strRefNo.
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));
                // YrPrefix is the calendar year of dtTranDate; a transaction date in year N stores
                // N.
                sqlComm.Parameters["@YrPrefix"].Value = dtTranDate.Year;

                sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));
                // Unlike the Journal statement, there is no MinValue check here, so this step
                // needs dtTranDate to hold a real date for the command to succeed.
                sqlComm.Parameters["@PostDate"].Value = dtTranDate;

                sqlComm.Parameters.Add(new SqlParameter("@ChequeNo", SqlDbType.VarChar));
                sqlComm.Parameters["@ChequeNo"].Value = ChequeNo;

                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = RefNo;

                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                sqlComm.Parameters["@TranDate"].Value = dtTranDate;

                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;

                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters["@LastChangedBy"].Value = intUserID;

                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;

                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;

                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
                sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;

                sqlComm.ExecuteNonQuery();

                //tblAllocation
                strSQL = "UPDATE Allocation SET AdjTranDate = @AdjTranDate, ";
                strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                strSQL += "WHERE AdjID = @AdjID ";

                // Allocations made by this payment carry its Journal ID in AdjID, as
                // ReverseAllocation also assumes. Changing the payment date therefore moves
                // AdjTranDate on each of them.
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@AdjTranDate", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                sqlComm.Parameters["@AdjID"].Value = intID;
                sqlComm.Parameters["@AdjTranDate"].Value = dtTranDate;
                sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
                sqlComm.ExecuteNonQuery();

                sqlComm.Parameters.Clear();
                //Money goes out 
                sqlComm.Parameters.Clear();
                // The narration goes to both the Master Control and Control rows of the payment;
                // rows of other sub-types keep their narration.
                strSQL = "UPDATE Journal SET Narration = @Narration ";
                strSQL += "WHERE TranType = 'Payment' AND TranSubType in ('Master Control','Control') AND TranID = @TranID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;

                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();


                // Commit, dispose and close happen only when this method began the transaction. A
                // caller that set boolInTran commits everything itself.
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                if (!boolInTran)
                {
                    // SqlTransaction.Connection becomes null once the transaction has completed,
                    // so this check skips rolling back a transaction that is already finished. A
                    // transaction owned by a caller is left for the caller to roll back.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        #endregion

        #region Update Link Notes
        /// <summary>
        /// Sets the Narration of the single WIP row whose ID is intOutlayID to the value held in
        /// this.strNarration. It runs inside the caller's transaction when boolInTran is set, and
        /// otherwise in its own, which it commits before returning true.
        /// </summary>
        public bool UpdateLinkOutlayNotes(int intOutlayID, string strNarration)
        {
            try
            {
                if (!boolInTran)
                {
                    if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                string strSQL = "Update  WIP Set Narration=@Narration where ID=@ID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = this.strNarration;

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intOutlayID;

                // Updates at most the one row with that ID; an ID that matches nothing still
                // counts as success.
                sqlComm.ExecuteNonQuery();

                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                if (!boolInTran)
                {
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        #endregion

        #region Update Header Data For Vat Differences
        /// <summary>
        /// Adds VATDiffAmount to both VATAmount and GrossAmount of the Journal row with ID intID,
        /// leaving NETAmount as it is. For example, VAT 20.00 and gross 120.00 with a difference of
        /// 0.50 become 20.50 and 120.50, and a negative difference lowers both. When RelateUser is
        /// set and the period and year checks pass, the difference is first passed to
        /// Functions.UpdateNomAnalBalance together with intNominalID and 0.00.
        /// </summary>
        public bool UpdateHeaderDataForVATDifferences(double VATDiffAmount)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (!boolInTran)
                {
                    if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }
                if (RelateUser)
                {
                    if (intPeriodNo != 9999 && strYearFlag != "L") Functions.UpdateNomAnalBalance(sqlComm, intNominalID, VATDiffAmount, 0.00);
                }
                // The SET adds to the stored values rather than replacing them, so calling this
                // method twice applies the difference twice.
                string strSQL = "UPDATE Journal SET VATAmount = VATAmount + @Amount, ";
                strSQL += "GrossAmount = GrossAmount + @Amount ";
                strSQL += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;

                sqlComm.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
                sqlComm.Parameters["@Amount"].Value = VATDiffAmount;

                // Both changes sit on the single row with ID intID; the payment's other Journal
                // rows are not touched.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                if (!boolInTran)
                {
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        #endregion

        #region Update Header Data For Net Vat Differences
        /// <summary>
        /// Moves VATDiffAmount from NETAmount to VATAmount on the Journal row intID, so GrossAmount
        /// stays unchanged. For example, net 100.00 and VAT 20.00 with 0.50 become 99.50 and 20.50,
        /// and the gross stays at 120.00. No balance function is called here, unlike
        /// UpdateHeaderDataForVATDifferences.
        /// </summary>
        public bool UpdateHeaderDataForNetVatDifferences(double VATDiffAmount)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (!boolInTran)
                {
                    if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }

                string strSQL = "UPDATE Journal SET NETAmount = NETAmount -  @Amount,VATAmount = VATAmount +  @Amount ";
                strSQL += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;

                sqlComm.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
                sqlComm.Parameters["@Amount"].Value = VATDiffAmount;

                // As with the gross-changing variant, the amounts are added to what is stored, so
                // repeated calls compound.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                if (!boolInTran)
                {
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        #endregion

        #region Reverse Balances
        /// <summary>
        /// Undoes the payment's effect on the nominal analysis, client WIP, job WIP and WIP
        /// analysis balances through the shared sqlComm, so sqlComm and its transaction must
        /// already be open; DeleteData sets this up before calling it. Nothing is changed when
        /// boolRelateUser is false. Any exception is swallowed and reported only as false, leaving
        /// ErrorMsg as it was.
        /// </summary>
        private bool ReverseBalances()
        {
            try
            {
                if (boolRelateUser)
                {
                    // Only the nominal analysis call is gated by period 9999 and year flag "L";
                    // the three WIP balance calls below depend on boolRelateUser alone and are
                    // keyed by intID rather than intTranID.
                    if (intPeriodNo != 9999 && strYearFlag != "L") Functions.UpdateNomAnalBalance(sqlComm, true, intTranID, "Payment");
                    Functions.UpdateClientWIPBalance(sqlComm, true, intID);
                    Functions.UpdateJobWIPBalance(sqlComm, true, intID);
                    Functions.UpdateWIPAnalBalance(sqlComm, true, intID);

                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Delete Data
        /// <summary>
        /// Removes the payment inside one transaction that this method always starts itself.
        /// Balances are reversed and allocations undone while the rows still exist; then the linked
        /// WIP expense rows and every Payment Journal row for intTranID are deleted, and the
        /// supplier balance is recalculated last. A false step or any exception rolls everything
        /// back and returns false.
        /// </summary>
        public bool DeleteData()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                sqlComm = new SqlCommand();
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm.Connection = sqlConn;
                sqlComm.Transaction = sqlTran;
                // Setting boolInTran makes ReverseAllocation skip its own transaction handling, so
                // its statements run on this command and commit or roll back with the deletes.
                boolInTran = true;
                if (!ReverseBalances())
                {
                    sqlTran.Rollback();
                    sqlComm.Dispose();
                    sqlConn.Close();
                    Cursor.Current = Cursors.Default;
                    return false;
                }

                // ReverseAllocation reads Allocation rows joined to Journal, so it has to run
                // before the Journal delete below removes the payment's rows.
                if (!ReverseAllocation())
                {
                    sqlTran.Rollback();
                    sqlComm.Dispose();
                    sqlConn.Close();
                    Cursor.Current = Cursors.Default;
                    return false;
                }

                // Removes the expense rows that UpdateHeaderData keeps in step, matched by the
                // same LinkedOutlayRefID = intID link.
                string strSQL = "DELETE FROM WIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
                strSQL += "TranType = 'Expense' ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
                sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
                sqlComm.ExecuteNonQuery();

                // Runs with the same intTranID that the following delete uses, while the payment's
                // Journal rows still exist.
                Functions.UpdateBankImportStatus(sqlComm, intTranID);

                // Deletes all sub-types of the payment's Journal rows, Master Control and Control
                // included, since only TranType and TranID are filtered.
                strSQL = "DELETE FROM JOURNAL WHERE TranID = @TranID AND ";
                strSQL += "TranType = 'Payment' ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.ExecuteNonQuery();

                // Runs after the deletes but before the commit, so it executes inside the same
                // transaction as them.
                Functions.UpdateSupplierBalance(sqlComm, intSupplierID); // Payment

                sqlTran.Commit();
                sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                // The Connection check skips a rollback when the transaction has already
                // completed; the command and connection are released either way.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        #endregion

        #region Reverse Allocation
        /// <summary>
        /// Undoes every allocation this payment, identified by its Journal ID intID, made against
        /// other documents. It works in four stages: reduce the totals on each document row, spread
        /// the same reduction over that document's Control rows in proportion to their gross, zero
        /// AllocAmount on the payment's own row and its Payment Control rows, and delete the
        /// Allocation rows. It runs in its own transaction unless boolInTran is set, and returns
        /// false with the text in ErrorMsg on any exception.
        /// </summary>
        public bool ReverseAllocation()
        {
            Cursor.Current = Cursors.WaitCursor;
            DataTable dtbAlloc = null;
            DataTable dtbDocTotals = null;
            SqlDataReader sqlDataReader = null;
            string strSQL;
            try
            {
                if (!boolInTran)
                {
                    if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }


                // The new values come from the matched document row J and allocation A: DiscAmount
                // becomes abs(J.DiscAmount) minus A.Discount, and AllocAmount becomes
                // abs(J.AllocAmount) minus A.Amount and A.Discount together. For example, 85 and 5
                // stored, with an allocation of 80 plus 5 discount, give 0 and 0. Because abs is
                // taken first, a negative stored total is treated as its positive size.
                strSQL = "UPDATE Journal SET Journal.DiscAmount = abs(J.DiscAmount) - A.Discount,Journal.AllocAmount = abs(J.AllocAmount) - A.Amount - A.Discount ";
                strSQL += "FROM Journal J, Allocation A WHERE A.DocID = J.ID AND A.AdjID = @AdjID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                sqlComm.Parameters["@AdjID"].Value = intID;

                sqlComm.ExecuteNonQuery();
                /// ids allocated with this pv
                strSQL = "SELECT J.ID, J.TranID, J.TranType, J.GrossAmount, A.DocID, ";
                strSQL += "A.Amount as AllocAmount, A.Discount FROM Allocation A, Journal J ";
                strSQL += "WHERE A.AdjID = @AdjID AND A.AdjTranType = 'Payment' ";
                strSQL += "AND A.DocID = J.ID ";
                // Collects each document this payment is allocated to, with the TranID and
                // TranType needed to find its Control rows, its GrossAmount, and this allocation's
                // amount and discount. The rows are copied into dtbAlloc because the reader has to
                // be closed before sqlComm can run the per-document commands in the loop.
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                sqlComm.Parameters["@AdjID"].Value = intID;
                sqlDataReader = sqlComm.ExecuteReader();
                dtbAlloc = new DataTable();
                dtbAlloc.Columns.Add("ID", Type.GetType("System.Int32"));
                dtbAlloc.Columns.Add("TranID", Type.GetType("System.Int32"));
                dtbAlloc.Columns.Add("TranType", Type.GetType("System.String"));
                dtbAlloc.Columns.Add("GrossAmount", Type.GetType("System.Double"));
                dtbAlloc.Columns.Add("AllocAmount", Type.GetType("System.Double"));
                // This DiscAmount column holds the allocation's Discount, not the document's own
                // DiscAmount.
                dtbAlloc.Columns.Add("DiscAmount", Type.GetType("System.Double"));
                while (sqlDataReader.Read())
                {
                    dtbAlloc.Rows.Add(new object[] { Convert.ToInt32(sqlDataReader["ID"]), Convert.ToInt32(sqlDataReader["TranID"]),
                                Convert.ToString(sqlDataReader["TranType"]),Convert.ToDouble(sqlDataReader["GrossAmount"]),
                                Convert.ToDouble(sqlDataReader["AllocAmount"]),Convert.ToDouble(sqlDataReader["Discount"])});
                }
                sqlDataReader.Close();

                // Built once and reused for every document; the loop clears it before each refill.
                dtbDocTotals = new DataTable();
                dtbDocTotals.Columns.Add("ID", Type.GetType("System.Int32"));
                dtbDocTotals.Columns.Add("Amount", Type.GetType("System.Double"));
                //loop for all allocated transactions
                foreach (DataRow dtr in dtbAlloc.Rows)
                {
                    //look for the document in the control table
                    strSQL = "SELECT ID, GrossAmount FROM Journal ";
                    strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                    strSQL += "AND TranSubType = 'Control' ";
                    // Finds the Control rows that share the document's TranID and TranType. A
                    // document may have several, and each gets a share of the reversal in
                    // proportion to its own GrossAmount.
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = Convert.ToInt32(dtr["TranID"]);

                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = Convert.ToString(dtr["TranType"]);

                    sqlDataReader = sqlComm.ExecuteReader();
                    // Clearing keeps only the current document's Control rows in the table, so
                    // rows from an earlier document are not reduced twice.
                    dtbDocTotals.Rows.Clear();
                    while (sqlDataReader.Read())
                    {
                        dtbDocTotals.Rows.Add(new object[] { Convert.ToInt32(sqlDataReader["ID"]), Convert.ToDouble(sqlDataReader["GrossAmount"]) });
                    }
                    sqlDataReader.Close();
                    //loop for each control tran of the inv
                    foreach (DataRow dtrDocTotal in dtbDocTotals.Rows)
                    {
                        // Like the first statement, abs is applied to the stored totals before the
                        // shares are subtracted.
                        strSQL = "UPDATE Journal SET DiscAmount = abs(DiscAmount) - @DiscAmount,AllocAmount = abs(AllocAmount) - @AllocAmount ";
                        strSQL += "WHERE ID = @ID ";
                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();

                        sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                        // Each Control row's share is controlGross / documentGross. With a
                        // document gross of 120, an allocation of 80, a discount of 5 and a
                        // Control row of gross 100, the discount reduction is 100*5/120 = 4.1667
                        // and the alloc reduction is 100*(80+5)/120 = 70.8333, each before
                        // Round(..., 2).
                        sqlComm.Parameters["@DiscAmount"].Value = Round(Convert.ToDouble(dtrDocTotal["Amount"]) * Convert.ToDouble(dtr["DiscAmount"]) / Convert.ToDouble(dtr["GrossAmount"]), 2);
                        sqlComm.Parameters["@AllocAmount"].Value = Round(Convert.ToDouble(dtrDocTotal["Amount"]) * (Convert.ToDouble(dtr["AllocAmount"]) + Convert.ToDouble(dtr["DiscAmount"])) / Convert.ToDouble(dtr["GrossAmount"]), 2);
                        sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        sqlComm.Parameters["@ID"].Value = Convert.ToInt32(dtrDocTotal["ID"]);
                        sqlComm.ExecuteNonQuery();
                    }
                }
                // The tables are no longer needed once every document has been processed; the
                // catch block disposes them on the failure path.
                dtbAlloc.Dispose();
                dtbDocTotals.Dispose();
                // The payment's own row, and through its TranID its Payment Control rows, get
                // AllocAmount zeroed, since its allocations are being removed.
                strSQL = "UPDATE Journal SET AllocAmount = 0 WHERE ID = @ID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;
                sqlComm.ExecuteNonQuery();
                strSQL = "UPDATE Journal SET AllocAmount = 0 ";
                // The subquery reads TranID from the row with ID intID, so that row must still
                // exist when this runs.
                strSQL += "WHERE TranID = (Select TranID FROM JOURNAL WHERE ID = @ID) ";
                strSQL += "AND TranType = 'Payment' AND TranSubType = 'Control' ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;
                sqlComm.ExecuteNonQuery();
                // The Allocation rows are deleted last, after every statement above has joined or
                // read them.
                strSQL = "DELETE FROM Allocation WHERE AdjID = @AdjID AND ";
                strSQL += "AdjTranType = 'Payment' ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                sqlComm.Parameters["@AdjID"].Value = intID;
                sqlComm.ExecuteNonQuery();


                // Only a transaction this method started is committed here; under DeleteData the
                // commit happens there.
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                // Disposing the tables and closing an open reader on failure frees the connection
                // for the rollback below and avoids leaving a reader attached to it.
                if (dtbAlloc != null) { dtbAlloc.Dispose(); }
                if (dtbDocTotals != null) { dtbDocTotals.Dispose(); }
                if (sqlDataReader != null && !sqlDataReader.IsClosed) { sqlDataReader.Close(); }
                if (!boolInTran)
                {
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        #endregion

        #region Set Lock
        /// <summary>
        /// Takes a "PM" user lock on the payment and then an "SA" lock on its supplier, using a
        /// UserLock bound to this.Connection. It returns true only when every lock it tried was
        /// inserted. An ID or supplier ID of zero or less skips that lock, so a payment with
        /// neither returns true without locking anything. If the supplier lock fails or throws, the
        /// payment lock just taken is released, so the method never leaves only one of the pair
        /// held. On a false insert, ErrorMsg gets the UserLock message followed by a text naming
        /// what was being locked; the inner catch blocks return false without touching ErrorMsg.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool boolRetValue;
                UserLock objLock = new UserLock();
                objLock.Connection = this.Connection;
                objLock.UserID = UserID;

                // The checks use intID and intSupplierID, while the lock numbers are taken from ID
                // and SupplierID.
                if (intID > 0)
                {

                    try
                    {
                        objLock.LockCode = "PM";
                        objLock.LockUNO = ID;
                        boolRetValue = objLock.Insertlock();
                        if (!boolRetValue)
                        {
                            ErrorMsg = objLock.ErrorMsg + "this Payment";
                            return false;
                        }
                    }
                    catch
                    {
                        return false;

                    }
                }
                if (intSupplierID > 0)
                {

                    try
                    {
                        objLock.LockCode = "SA";
                        objLock.LockUNO = SupplierID;
                        boolRetValue = objLock.Insertlock();
                        if (!boolRetValue)
                        {
                            // Releases the payment lock taken above only when one was actually
                            // attempted, under the same intID > 0 rule.
                            if (intID > 0)
                            {
                                objLock.LockCode = "PM";
                                objLock.LockUNO = ID;
                                objLock.Releaselock();
                            }
                            ErrorMsg = objLock.ErrorMsg + "this Supplier Allocation";
                            return false;
                        }
                    }
                    catch
                    {
                        // The same release happens when inserting the supplier lock throws instead
                        // of returning false.
                        if (intID > 0)
                        {
                            objLock.LockCode = "PM";
                            objLock.LockUNO = ID;
                            objLock.Releaselock();
                        }
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }
        #endregion

        #region Release Lock
        /// <summary>
        /// Frees the "PM" lock on ID and then the "SA" lock on intSupplierID, with no check that
        /// either number is positive. A failure on the payment lock returns false before the
        /// supplier lock is tried, so in that case the supplier lock is left as it was. ErrorMsg
        /// takes the UserLock message plus a naming text on a false release, but stays as it was
        /// when a release throws.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                bool boolRetValue;
                UserLock objLock = new UserLock();
                objLock.Connection = this.Connection;
                objLock.UserID = UserID;



                try
                {
                    objLock.LockCode = "PM";
                    objLock.LockUNO = ID;
                    boolRetValue = objLock.Releaselock();
                    if (!boolRetValue)
                    {
                        ErrorMsg = objLock.ErrorMsg + "this Payment";
                        return false;
                    }
                }
                catch
                {
                    return false;

                }

                // Runs only after the payment lock has been released successfully.
                try
                {
                    objLock.LockCode = "SA";
                    objLock.LockUNO = intSupplierID;
                    boolRetValue = objLock.Releaselock();
                    if (!boolRetValue)
                    {
                        ErrorMsg = objLock.ErrorMsg + "this Payment Supplier";
                        return false;
                    }
                }
                catch
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }
        #endregion
       
        /// <summary>
        /// Recalculates the supplier balance for intSupplierID by passing sqlComm to
        /// Functions.UpdateSupplierBalance. When boolInTran is false, it first opens sqlConn and
        /// begins a transaction for the command. There is no try block, so any exception goes
        /// straight to the caller.
        /// </summary>
        public void UpdateSupplierBalance()
        {
            if (!boolInTran)
            {
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                sqlComm.Transaction = sqlTran;
            }
            // Runs on whatever command and transaction sqlComm holds at this point, whether set up
            // above or by a caller.
            Functions.UpdateSupplierBalance(sqlComm, intSupplierID);

        }
        #endregion

    }
}
