/*
 * Reads and writes Payment rows in the Journal table through ADO.NET. InsertControlRecord adds one
 * credit-side control row for a payment split, using the shared sqlConn and sqlComm members and
 * class fields for transaction, cheque, supplier, nominal, period, user and conversion rate, so
 * those fields must be set before it is called. The two Get methods and two Update methods each
 * build their own connection from Connection.ConnectionString and match the Payment rows of one
 * TranID. A DateTime equal to Convert.ToDateTime(null), which is DateTime.MinValue, stands for "no
 * date" when parameters are written and when a lookup finds nothing.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
    public partial class Payment
    {
/// <summary>
/// Inserts one Journal row with TranType "Payment" and TranSubType "Control". Only the split
/// amounts, analysis, cost centre, notes, year flag and reconcile values come from the arguments;
/// every other column is taken from class fields or fixed here. Database errors are not caught, so
/// they reach the caller.
/// </summary>
public void InsertControlRecord(double SplitDiscAmount, double SplitNetAmount, double SplitVATAmount, 
                                    double SplitAllocAmount, int VATID, string VATCode, 
                                    double VATRate, int AnalysisID, int CostCentreID, 
                                    int VATControlID, string Notes,string IsLinkedOutlay,
                                    string strYearFlag,
                                    string strReconciled,DateTime dtReconcileDate)
        {

            // Closing first means Open never runs on an already open connection, which would
            // throw; after the insert the connection is left open.
            if (sqlConn.State == ConnectionState.Open)
            {
                sqlConn.Close();
            }
            sqlConn.Open();
            // A fresh command replaces whatever sqlComm held, so no earlier command text or
            // parameters carry over.
            sqlComm = new SqlCommand();
            sqlComm.Connection = sqlConn;
            string strSql = "";

            // Each column in this list pairs with the named parameter in the same position of the
            // VALUES list below, so add or remove a column in both lists and in the Parameters
            // calls together.
            strSql = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
            strSql += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
            strSql += "Debit, Credit, NetAmount, VATAmount, GrossAmount, AllocAmount, DiscAmount, ";
            strSql += "VATID, VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
            strSql += "CreatedOn,YearFlag,ConversionRate,Reconciled,ReconcileDate) ";
            strSql += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
            strSql += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
            strSql += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @AllocAmount, @DiscAmount, ";
            strSql += "@VATID, @VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
            strSql += "@CreatedOn,@YearFlag,@ConversionRate,@Reconciled,@ReconcileDate) ";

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
            sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
            sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
            sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
            sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
            sqlComm.Parameters.Add(new SqlParameter("@Reconciled", SqlDbType.VarChar));
            sqlComm.Parameters.Add(new SqlParameter("@ReconcileDate", SqlDbType.DateTime));
            
            sqlComm.Parameters["@TranID"].Value = intTranID;
            sqlComm.Parameters["@DocNo"].Value = strChequeNo;
            // DocDate and TranDate both take dtTranDate; the MinValue default is stored as NULL
            // rather than as a real date.
            if (dtTranDate == Convert.ToDateTime(null)) { sqlComm.Parameters["@DocDate"].Value = DBNull.Value; }
            else { sqlComm.Parameters["@DocDate"].Value = dtTranDate; }
            sqlComm.Parameters["@RefNo"].Value = strRefNo;
            sqlComm.Parameters["@PayType"].Value = strPayType;
            if (dtTranDate == Convert.ToDateTime(null)) { sqlComm.Parameters["@TranDate"].Value = DBNull.Value; }
            else { sqlComm.Parameters["@TranDate"].Value = dtTranDate; }
            sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
            sqlComm.Parameters["@TranType"].Value = "Payment";
            sqlComm.Parameters["@TranSubType"].Value = "Control";
            sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
            sqlComm.Parameters["@NominalID"].Value = intNominalID;
            sqlComm.Parameters["@AnalysisID"].Value = AnalysisID;
            sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
            // The control row sits on the credit side: with SplitNetAmount 100 and SplitVATAmount
            // 20, Debit is 0 and both Credit and GrossAmount are 120.
            sqlComm.Parameters["@Debit"].Value = 0;
            sqlComm.Parameters["@Credit"].Value = SplitNetAmount + SplitVATAmount;
            sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
            sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
            sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;
            sqlComm.Parameters["@AllocAmount"].Value = SplitAllocAmount;
            sqlComm.Parameters["@DiscAmount"].Value = SplitDiscAmount;
            // The VAT classification columns are stored as zero or an empty code for this row,
            // while the VAT money still goes into VATAmount.
            sqlComm.Parameters["@VATID"].Value = 0;
            sqlComm.Parameters["@VATRefID"].Value = 0;
            sqlComm.Parameters["@VATCode"].Value = "";
            sqlComm.Parameters["@VATRate"].Value = 0;
            sqlComm.Parameters["@Narration"].Value = Notes;
            sqlComm.Parameters["@CreatedBy"].Value = intUserID;
            // DateTime.Today has no time part, so CreatedOn holds midnight of the current day.
            sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
            // Trim is called directly, so a null strYearFlag throws NullReferenceException before
            // the insert runs.
            sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
            sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
            sqlComm.Parameters["@Reconciled"].Value = strReconciled;
            // A reconcile date left at MinValue is written as NULL, which keeps the row out of
            // GetReconcileDate's "is not null" filter.
            if (dtReconcileDate == Convert.ToDateTime(null))
            { sqlComm.Parameters["@ReconcileDate"].Value = DBNull.Value; }
            else { sqlComm.Parameters["@ReconcileDate"].Value = dtReconcileDate; }

            sqlComm.ExecuteNonQuery();

        }

/// <summary>
/// Returns the VatDate of a Payment row for TranID, or MinValue when no row has one or a
/// SqlException occurs; on error the message is stored in strErrMsg.
/// </summary>
public DateTime GetVATDate(int TranID)
        {
            // MinValue is the "not found" result; callers compare against Convert.ToDateTime(null)
            // to detect it.
            DateTime dtVatDate=Convert.ToDateTime(null);
            // The wait cursor is reset to Default on both the success and the SqlException paths
            // below.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string sql = "select VatDate from Journal where TranID=@TranID and TranType='Payment' and VatDate is not null ";

            SqlConnection sConn = new SqlConnection(Connection.ConnectionString);
            SqlCommand sCom = new SqlCommand(sql, sConn);

            sCom.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            sCom.Parameters["@TranID"].Value = TranID;

            try
            {
                if (sConn.State == ConnectionState.Closed) { sConn.Open(); }
                SqlDataReader drReader = null;

                drReader = sCom.ExecuteReader();
                // Each row overwrites the previous value, so when several rows have a VatDate the
                // last one the server returns wins; the query sets no order.
                while (drReader.Read())
                {
                    // The value goes through ToString and back through Convert.ToDateTime, so both
                    // steps use the current culture's date format.
                    dtVatDate = Convert.ToDateTime(drReader["VATDate"].ToString());
                }
                drReader.Close();
                sCom.Dispose();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return dtVatDate;

            }
            catch (SqlException sqlError)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = sqlError.Message.ToString();
                Connection.Close();
                sCom.Dispose();
                return dtVatDate;
            }
            finally { sConn.Close(); }
        }
        
/// <summary>
/// Sets VatDate on every Payment row of TranID except those with TranSubType "Master Control".
/// Nothing is returned; a SqlException leaves its message in strErrMsg.
/// </summary>
public void UpdateVATDate(DateTime dtVatDate,int TranID)
        {

            // After a successful update nothing resets this cursor.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string sql = "Update Journal Set VatDate=@VatDate where TranID=@TranID and TranType='Payment' and TranSubType<>'Master Control' ";

            SqlConnection sConn = new SqlConnection(Connection.ConnectionString);
            SqlCommand sCom = new SqlCommand(sql, sConn);

            sCom.Parameters.Add(new SqlParameter("@VatDate", SqlDbType.DateTime));
            sCom.Parameters["@VatDate"].Value = dtVatDate;

            sCom.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            sCom.Parameters["@TranID"].Value = TranID;

            try
            {
                // The new connection is always closed at this point, so the state check only
                // guards the Open call.
                if (sConn.State == ConnectionState.Closed) { sConn.Open(); }
                // On success the cursor stays as WaitCursor.
                sCom.ExecuteNonQuery();
            }
            catch (SqlException sqlError)
            {
                // Error path: restores the cursor, keeps the message for the caller and disposes
                // the command; the finally below then closes sConn.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = sqlError.Message.ToString();
                Connection.Close();
                sCom.Dispose();

            }
            finally { sConn.Close(); }

        }
        
/// <summary>
/// Same pattern as GetVATDate, but reads ReconcileDate; returns MinValue when no Payment row for
/// TranID has one or when a SqlException is caught.
/// </summary>
public DateTime GetReconcileDate(int TranID)
        {
            DateTime dtReconcileDate = Convert.ToDateTime(null);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string sql = "select ReconcileDate from Journal where TranID=@TranID and TranType='Payment' and ReconcileDate is not null ";

            SqlConnection sConn = new SqlConnection(Connection.ConnectionString);
            SqlCommand sCom = new SqlCommand(sql, sConn);

            sCom.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            sCom.Parameters["@TranID"].Value = TranID;

            try
            {
                if (sConn.State == ConnectionState.Closed) { sConn.Open(); }
                SqlDataReader drReader = null;

                drReader = sCom.ExecuteReader();
                while (drReader.Read())
                {
                    // With several matching rows, the last one read decides the result.
                    dtReconcileDate = Convert.ToDateTime(drReader["ReconcileDate"].ToString());
                }
                drReader.Close();
                sCom.Dispose();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return dtReconcileDate;

            }
            catch (SqlException sqlError)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = sqlError.Message.ToString();
                Connection.Close();
                sCom.Dispose();
                return dtReconcileDate;
            }
            finally { sConn.Close(); }
        }


        /// <summary>
        /// Marks the Payment rows of TranID as reconciled by writing both ReconcileDate and
        /// Reconciled = 'Yes' in one statement, so the two columns change together; rows with
        /// TranSubType "Master Control" are left as they are.
        /// </summary>
        public void UpdateReconcileDate(DateTime dtReconcileDate, int TranID)
        {

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string sql = "Update Journal Set ReconcileDate=@ReconcileDate,Reconciled='Yes' where TranID=@TranID and TranType='Payment' and TranSubType<>'Master Control' ";

            SqlConnection sConn = new SqlConnection(Connection.ConnectionString);
            SqlCommand sCom = new SqlCommand(sql, sConn);

            sCom.Parameters.Add(new SqlParameter("@ReconcileDate", SqlDbType.DateTime));
            // The date is sent as given, with no MinValue-to-NULL conversion like the one
            // InsertControlRecord does.
            sCom.Parameters["@ReconcileDate"].Value = dtReconcileDate;

            sCom.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            sCom.Parameters["@TranID"].Value = TranID;

            try
            {
                if (sConn.State == ConnectionState.Closed) { sConn.Open(); }
                sCom.ExecuteNonQuery();
            }
            catch (SqlException sqlError)
            {
                // On failure the cursor is restored and the message saved in strErrMsg; the caller
                // sees no exception and must check strErrMsg.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = sqlError.Message.ToString();
                Connection.Close();
                sCom.Dispose();

            }
            finally { sConn.Close(); }

        }

    }
}
