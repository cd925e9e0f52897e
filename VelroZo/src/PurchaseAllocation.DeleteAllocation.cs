/*
 * Undoes one purchase allocation in a single database transaction. It confirms that an Allocation
 * row links DocID to AdjID, reads the UseCostCentre setting and deletes that row. It then zeroes
 * AllocAmount and DiscAmount on the document and payment journal rows and on their Master Control
 * and Control lines. With cost centres on, the payment's VAT, Analysis and Control lines from
 * other cost centres are folded into the suspense cost centre's lines and then deleted. All
 * statements share the sqlComm, sqlTran and sqlConn fields, whose ownership depends on boolInTran.
 * Sums are read before their source rows are deleted, and that order must be kept.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo 
{
    public partial class PurchaseAllocation        
    {
        /// <summary>
        /// This removes one allocation between purchase document DocID and payment AdjID. It resets
        /// the allocated and discount amounts on both sides, and when cost centres are in use it
        /// moves the payment's cost centre VAT, Analysis and Control amounts onto
        /// SuspenseCostCentreID. It returns true on success and false on any exception, with the
        /// details in strErrMsg.
        /// </summary>
        public bool DeleteAllocationData(int DocID, string DocTranType, DateTime DocTranDate, int AdjID, string AdjTranType, DateTime AdjTranDate, double AllocAmount,int SuspenseCostCentreID)
        {
            // Each step assigns a new statement to strSQL first, so no text carries over from an
            // earlier step.
            string strSQL;
            // This is set only when the count finds at least one Allocation row. While it is
            // false, every update is skipped and the method still returns true.
            bool blnExists = false;
            // It is declared outside the try so the catch block can close a count reader that was
            // left open.
            SqlDataReader sqlRead = null;
            // The wait cursor is reset to the default on both the success path and the failure
            // path.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Everything from the connection setup to the commit sits in one try. Any failing
            // step, including a missing journal row, therefore reaches the single rollback path.
            try
            {
                // When boolInTran is set, the caller owns the connection, the transaction and
                // sqlComm. This method then neither opens, commits, rolls back nor disposes them,
                // and the caller decides whether the work is kept.
                if (boolInTran == false)
                {
                    // Any connection that is already open is closed first, so BeginTransaction
                    // starts on a fresh connection. Any uncommitted work left on that connection
                    // is discarded.
                    if (sqlConn.State == System.Data.ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }

                    sqlConn.Open();
                    // The transaction is stored in the sqlTran field so the catch block can roll
                    // it back.
                    sqlTran = sqlConn.BeginTransaction();

                    // A new command is bound to the connection and transaction. Every statement
                    // below reuses it and clears its parameters before rebinding them.
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;

                }
                //Check if data exists in Allocation table
                strSQL = "SELECT Count(DocID) TotRec FROM Allocation  ";
                // Only rows with this exact DocID and AdjID pair are counted, so rows linking
                // either ID to other partners play no part.
                strSQL = strSQL + "WHERE DocID = @DocID AND AdjID = @AdjID ";
                sqlComm.CommandText = strSQL;
                // The shared command may still hold parameters from the caller or an earlier step,
                // so they are cleared before this statement's own are bound.
                sqlComm.Parameters.Clear();
                // DocID and AdjID are bound as Int parameters rather than being spliced into the
                // SQL text.
                sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                sqlComm.Parameters["@DocID"].Value = DocID;
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                sqlComm.Parameters["@AdjID"].Value = AdjID;
                // The reader returns one row holding the count under the alias TotRec.
                sqlRead = sqlComm.ExecuteReader();
                if (sqlRead.Read())
                {
                    // COUNT never returns NULL, so this check only guards the conversion.
                    if (sqlRead["TotRec"] != System.DBNull.Value)
                    {
                        // Any positive count marks the link as present. If the pair appears more
                        // than once, the DELETE below removes every copy.
                        if (Convert.ToInt32(sqlRead["TotRec"]) > 0)
                            blnExists = true;
                    }
                }
                // The reader must be closed before the next statement runs, because without
                // multiple active result sets a SqlClient connection allows only one open reader
                // at a time.
                sqlRead.Close();
                // This defaults to "No", so a Settings table with no rows turns off all cost
                // centre handling. Only the exact string "Yes" turns it on.
                string strUseCostCentre = "No";
                // Without an Allocation row, the method changes nothing, skips the Settings read
                // and goes straight to the commit, so a repeat call for the same pair returns true
                // with no further changes.
                if (blnExists == true)
                {
                    // Only the first Settings row is read.
                    strSQL = "SELECT UseCostCentre FROM Settings ";                    
                    sqlComm.CommandText = strSQL;
                    // The Settings query takes no parameters, so clearing removes the DocID and
                    // AdjID bindings.
                    sqlComm.Parameters.Clear();
                    SqlDataReader SettingsData = sqlComm.ExecuteReader();
                    // Convert.ToString turns a NULL UseCostCentre into an empty string. Like any
                    // value other than "Yes", that leaves cost centre handling off.
                    if (SettingsData.Read())
                        strUseCostCentre = Convert.ToString(SettingsData["UseCostCentre"]);
                    // This is closed before the DELETE below, for the same one-open-reader reason
                    // as the count reader.
                    SettingsData.Close();
                    SettingsData = null;

                    //Delete allocation entry
                    strSQL = "DELETE FROM Allocation WHERE DocID = @DocID AND AdjID = @AdjID ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                    sqlComm.Parameters["@DocID"].Value = DocID;
                    sqlComm.Parameters["@AdjID"].Value = AdjID;
                    // The Allocation row is removed first. The journal resets below depend only on
                    // DocID, AdjID and the two transaction types, not on this row.
                    sqlComm.ExecuteNonQuery();
                    sqlComm.Parameters.Clear();


                    //Update the transaction amounts
                    //First update doc table
                    strSQL = "SELECT TranID From Journal Where TranType=@TranType ";
                    strSQL = strSQL + "AND ID = @ID ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = DocID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    // A null transaction type is bound as an empty string, which then matches only
                    // rows whose TranType is empty.
                    sqlComm.Parameters["@TranType"].Value = DocTranType ?? "";
                    // If no journal row matches, ExecuteScalar returns null and the ToString call
                    // below throws, so the whole method fails and returns false.
                    int TranID = 0;
                    // Convert.ToInt32 on the string throws FormatException if TranID is not a
                    // whole number.
                    TranID = Convert.ToInt32(sqlComm.ExecuteScalar().ToString());
                    sqlComm.Parameters.Clear();

                    // This clears the allocation on the purchase document's own journal row. When
                    // cost centres are in use, the suspense cost centre's rows are excluded and
                    // keep their allocated and discount amounts.
                    strSQL = "UPDATE Journal SET AllocAmount = 0,DiscAmount = 0 ";
                    // The document's journal row is matched by its own ID, not by TranID, so only
                    // that one row is reset here.
                    strSQL = strSQL + "WHERE ID = @ID ";
                    if (strUseCostCentre == "Yes")
                    {
                        // In SQL a NULL COSTCENTREID never satisfies <>, so whenever this filter
                        // is added, rows with no cost centre are also left untouched.
                        strSQL = strSQL + "AND COSTCENTREID<>@CostCentreID ";
                    }
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = DocID;
                    // @CostCentreID is bound only when the filter text above refers to it, so each
                    // pair of "Yes" checks must stay in step.
                    if (strUseCostCentre == "Yes")
                    {
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                    }
                    // This changes at most the row whose ID is DocID, and only if it passes the
                    // cost centre filter.
                    sqlComm.ExecuteNonQuery();
                    sqlComm.Parameters.Clear();

                    sqlComm.Parameters.Clear();
                    // This clears the allocated and discount amounts on the document's Master
                    // Control and Control lines. The lines are found by the TranID read above,
                    // paired with the document's transaction type.
                    strSQL = "UPDATE Journal SET AllocAmount = 0 ,DiscAmount = 0 ";
                    // Master Control and Control are matched by their exact sub-type text. Lines
                    // of other sub-types, such as VAT or Analysis, keep their allocated and
                    // discount amounts.
                    strSQL = strSQL + "WHERE TranID = @TranID and TranType=@TranType and TranSubType IN('Master Control', 'Control') ";
                    if (strUseCostCentre == "Yes")
                    {
                        strSQL = strSQL + " AND COSTCENTREID<>@CostCentreID";
                    }
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    // At this point TranID still holds the document's value.
                    sqlComm.Parameters["@TranID"].Value = TranID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = DocTranType ?? "";
                    if (strUseCostCentre == "Yes")
                    {
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                    }
                    // This runs on the document's TranID and DocTranType, which are read before
                    // the payment lookup replaces TranID.
                    sqlComm.ExecuteNonQuery();
                    sqlComm.Parameters.Clear();

                    //Now update payment section
                    strSQL = "UPDATE Journal SET AllocAmount = 0,DiscAmount = 0 ";
                    // The payment's own journal row is found directly by AdjID, with no type
                    // check, just as the document row was found by DocID.
                    strSQL = strSQL + "WHERE ID = @ID ";
                    if (strUseCostCentre == "Yes")
                    {
                        strSQL = strSQL + "AND COSTCENTREID<>@CostCentreID";
                    }
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    // AdjID is the payment's journal row ID and is used the same way DocID was
                    // used for the document row.
                    sqlComm.Parameters["@ID"].Value = AdjID;
                    if (strUseCostCentre == "Yes")
                    {
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                    }
                    sqlComm.ExecuteNonQuery();
                    sqlComm.Parameters.Clear();

                    // TranID is read again for the payment side and overwrites the document's
                    // value. Every statement from here on, including the cost centre roll-up, uses
                    // the payment's TranID and AdjTranType.
                    strSQL = "SELECT TranID From Journal Where TranType=@TranType ";
                    strSQL = strSQL + "AND ID = @ID ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = AdjID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                    TranID = 0;
                    // This fails in the same way as the document lookup if the payment row is
                    // missing.
                    TranID = Convert.ToInt32(sqlComm.ExecuteScalar().ToString());
                    sqlComm.Parameters.Clear();

                    // This clears the allocation on the payment's Master Control and Control
                    // lines, except for the suspense cost centre when cost centres are in use.
                    strSQL = "UPDATE Journal SET AllocAmount = 0,DiscAmount = 0 ";
                    strSQL = strSQL + "WHERE TranID = @TranID and TranType=@TranType and TranSubType IN('Master Control', 'Control') ";
                    if (strUseCostCentre == "Yes")
                    {
                        strSQL = strSQL + "AND COSTCENTREID<>@CostCentreID";
                    }
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = TranID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                    if (strUseCostCentre == "Yes")
                    {
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                    }
                    sqlComm.ExecuteNonQuery();
                    sqlComm.Parameters.Clear();


                    
                    // The same "Yes" value read from Settings decides both the filters above and
                    // whether the roll-up below runs at all.
                    if (strUseCostCentre == "Yes")
                    {
                        // When the payment has a Control line on the suspense cost centre, its
                        // VAT, Analysis and Control amounts on every other cost centre are added
                        // into the matching suspense lines and then deleted. Without such a line
                        // there is nothing to receive the totals, so the cost centre lines are
                        // left as they are.
                        strSQL = "Select Count(ID) FROM Journal ";
                        // Only the Control sub-type is counted. The existence of suspense VAT and
                        // Analysis lines is not checked before their passes run.
                        strSQL = strSQL + "WHERE TranID = @TranID and TranType=@TranType and TranSubType='Control' ";
                        strSQL = strSQL + "AND COSTCENTREID=@CostCentreID";
                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters["@TranID"].Value = TranID;
                        sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                        sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                        // The count uses the payment's TranID and type, so only payment Control
                        // lines on the suspense cost centre are counted.
                        int rowCount = Convert.ToInt32(sqlComm.ExecuteScalar());
                        sqlComm.Parameters.Clear();
                        if (rowCount > 0)
                        {
                            // There are twelve running totals, one per amount column. They are
                            // declared inside this block and reused for the VAT, Analysis and
                            // Control passes, in that order.
                            double TDebit = 0;
                            double TCredit = 0;
                            double TNetAmount = 0;
                            double TVatAmount = 0;
                            double TGrossAmount = 0;
                            double TConvDebit = 0;
                            double TConvCredit = 0;
                            double TConvNetAmount = 0;
                            double TConvVatAmount = 0;
                            double TConvGrossAmount = 0;
                            double TConvDiscAmount = 0;
                            double TConvGrossAmount1 = 0;
                            // Every total is read across all of the payment's VAT lines except the
                            // suspense one. SUM returns NULL when no row matches, so the DBNull
                            // checks leave that total at zero, and the update then adds nothing.
                            strSQL = "Select SUM(Debit) as TDebit, ";
                            strSQL = strSQL + "SUM(Credit) as TCredit, ";
                            strSQL = strSQL + "SUM(NetAmount) as TNetAmount, ";
                            strSQL = strSQL + "SUM(VatAmount) as TVatAmount, ";
                            strSQL = strSQL + "SUM(GrossAmount) as TGrossAmount, ";
                            strSQL = strSQL + "SUM(ConvDebit) as TConvDebit, ";
                            strSQL = strSQL + "SUM(ConvCredit) as TConvCredit, ";
                            strSQL = strSQL + "SUM(ConvNetAmount) as TConvNetAmount, ";
                            strSQL = strSQL + "SUM(ConvVatAmount) as TConvVatAmount, ";
                            strSQL = strSQL + "SUM(ConvGrossAmount) as TConvGrossAmount, ";
                            strSQL = strSQL + "SUM(ConvDiscAmount) as TConvDiscAmount, ";
                            strSQL = strSQL + "SUM(ConvGrossAmount1) as TConvGrossAmount1 ";
                            strSQL = strSQL + "From Journal WHERE TranID = @TranID and TranType=@TranType and TranSubType='VAT' ";
                            // The suspense cost centre's own VAT lines are left out of the sum, so
                            // its amounts are not added to themselves. Lines with a NULL cost
                            // centre are left out too, because <> is never true for NULL.
                            strSQL = strSQL + "AND COSTCENTREID<>@CostCentreID ";
                                sqlComm.CommandText = strSQL;
                            sqlComm.Parameters.Clear();
                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters["@TranID"].Value = TranID;
                            sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                            sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                            // The aggregate query returns one row, so this loop runs once.
                            SqlDataReader CostCentreData = sqlComm.ExecuteReader();
                            while (CostCentreData.Read())
                            {
                                // Only non-NULL sums replace the zero start value, and each is
                                // converted through its text form into a double.
                                if (!(CostCentreData["TDebit"] == DBNull.Value))
                                    TDebit = Convert.ToDouble(CostCentreData["TDebit"].ToString());
                                if (!(CostCentreData["TCredit"] == DBNull.Value))
                                    TCredit = Convert.ToDouble(CostCentreData["TCredit"].ToString());
                                if (!(CostCentreData["TNetAmount"] == DBNull.Value))
                                    TNetAmount = Convert.ToDouble(CostCentreData["TNetAmount"].ToString());
                                if (!(CostCentreData["TVatAmount"] == DBNull.Value))
                                    TVatAmount = Convert.ToDouble(CostCentreData["TVatAmount"].ToString());
                                if (!(CostCentreData["TGrossAmount"] == DBNull.Value))
                                    TGrossAmount = Convert.ToDouble(CostCentreData["TGrossAmount"].ToString());
                                if (!(CostCentreData["TConvDebit"] == DBNull.Value))
                                    TConvDebit = Convert.ToDouble(CostCentreData["TConvDebit"].ToString());
                                if (!(CostCentreData["TConvCredit"] == DBNull.Value))
                                    TConvCredit = Convert.ToDouble(CostCentreData["TConvCredit"].ToString());
                                if (!(CostCentreData["TConvNetAmount"] == DBNull.Value))
                                    TConvNetAmount = Convert.ToDouble(CostCentreData["TConvNetAmount"].ToString());
                                if (!(CostCentreData["TConvVatAmount"] == DBNull.Value))
                                    TConvVatAmount = Convert.ToDouble(CostCentreData["TConvVatAmount"].ToString());
                                if (!(CostCentreData["TConvGrossAmount"] == DBNull.Value))
                                    TConvGrossAmount = Convert.ToDouble(CostCentreData["TConvGrossAmount"].ToString());
                                if (!(CostCentreData["TConvDiscAmount"] == DBNull.Value))
                                    TConvDiscAmount = Convert.ToDouble(CostCentreData["TConvDiscAmount"].ToString());
                                if (!(CostCentreData["TConvGrossAmount1"] == DBNull.Value))
                                    TConvGrossAmount1 = Convert.ToDouble(CostCentreData["TConvGrossAmount1"].ToString());
                            }
                            // This is closed before the UPDATE runs on the same connection.
                            CostCentreData.Close();

                            sqlComm.Parameters.Clear();
                            // This adds to the existing suspense VAT lines rather than replacing
                            // them, so amounts already on the suspense cost centre are kept. For
                            // example, suspense Debit 40 plus other cost centres' VAT Debit 60
                            // gives 100. If several suspense VAT lines match, each one receives
                            // the full total.
                            strSQL = "UPDATE Journal SET ";
                            // Each column adds the total of the same name; for example ConvDebit
                            // receives TConvDebit. The twelve SET pairs and the twelve parameters
                            // must line up by name.
                            strSQL = strSQL + "Debit=Debit+@Debit, ";
                            strSQL = strSQL + "Credit=Credit+@Credit, ";
                            strSQL = strSQL + "NetAmount=NetAmount+@NetAmount, ";
                            strSQL = strSQL + "VatAmount=VatAmount+@VatAmount, ";
                            strSQL = strSQL + "GrossAmount=GrossAmount+@GrossAmount, ";
                            strSQL = strSQL + "ConvDebit=ConvDebit+@ConvDebit, ";
                            strSQL = strSQL + "ConvCredit=ConvCredit+@ConvCredit, ";
                            strSQL = strSQL + "ConvNetAmount=ConvNetAmount+@ConvNetAmount, ";
                            strSQL = strSQL + "ConvVatAmount=ConvVatAmount+@ConvVatAmount, ";
                            strSQL = strSQL + "ConvGrossAmount=ConvGrossAmount+@ConvGrossAmount, ";
                            strSQL = strSQL + "ConvDiscAmount=ConvDiscAmount+@ConvDiscAmount, ";
                            strSQL = strSQL + "ConvGrossAmount1=ConvGrossAmount1+ @ConvGrossAmount1 ";
                            strSQL = strSQL + "WHERE TranID = @TranID and TranType=@TranType and TranSubType='VAT' ";
                            strSQL = strSQL + "AND COSTCENTREID=@CostCentreID";
                            sqlComm.CommandText = strSQL;
                            sqlComm.Parameters.Clear();
                            // Each double total is bound as a Decimal parameter and added to its
                            // column.
                            sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Decimal));
                            sqlComm.Parameters["@Debit"].Value = TDebit;
                            sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Decimal));
                            sqlComm.Parameters["@Credit"].Value = TCredit;
                            sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@NetAmount"].Value = TNetAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@VatAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@VatAmount"].Value = TVatAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@GrossAmount"].Value = TGrossAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvDebit"].Value = TConvDebit;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvCredit"].Value = TConvCredit;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvNetAmount"].Value = TConvNetAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvVatAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvVatAmount"].Value = TConvVatAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvGrossAmount"].Value = TConvGrossAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvDiscAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvDiscAmount"].Value = TConvDiscAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvGrossAmount1"].Value = TConvGrossAmount1;
                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters["@TranID"].Value = TranID;
                            sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                            sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                            // If no suspense VAT line exists, this updates nothing. The delete
                            // below then also keeps the VAT rows on other cost centres, because
                            // its EXISTS test fails for that sub-type.
                            sqlComm.ExecuteNonQuery();
                            sqlComm.Parameters.Clear();

                            // The totals are reset to zero before each new sum is read. Otherwise
                            // a NULL column in the next query would carry over the previous
                            // sub-type's value, and it would be added twice.
                            TDebit = 0;
                            TCredit = 0;
                            TNetAmount = 0;
                            TVatAmount = 0;
                            TGrossAmount = 0;
                            TConvDebit = 0;
                            TConvCredit = 0;
                            TConvNetAmount = 0;
                            TConvVatAmount = 0;
                            TConvGrossAmount = 0;
                            TConvDiscAmount = 0;
                            TConvGrossAmount1 = 0;
                            // These are the same twelve sums as in the VAT pass, now taken over
                            // the payment's Analysis lines outside the suspense cost centre.
                            strSQL = "Select SUM(Debit) as TDebit, ";
                            strSQL = strSQL + "SUM(Credit) as TCredit, ";
                            strSQL = strSQL + "SUM(NetAmount) as TNetAmount, ";
                            strSQL = strSQL + "SUM(VatAmount) as TVatAmount, ";
                            strSQL = strSQL + "SUM(GrossAmount) as TGrossAmount, ";
                            strSQL = strSQL + "SUM(ConvDebit) as TConvDebit, ";
                            strSQL = strSQL + "SUM(ConvCredit) as TConvCredit, ";
                            strSQL = strSQL + "SUM(ConvNetAmount) as TConvNetAmount, ";
                            strSQL = strSQL + "SUM(ConvVatAmount) as TConvVatAmount, ";
                            strSQL = strSQL + "SUM(ConvGrossAmount) as TConvGrossAmount, ";
                            strSQL = strSQL + "SUM(ConvDiscAmount) as TConvDiscAmount, ";
                            strSQL = strSQL + "SUM(ConvGrossAmount1) as TConvGrossAmount1 ";
                            strSQL = strSQL + "From Journal WHERE TranID = @TranID and TranType=@TranType and TranSubType='Analysis' ";
                            // The filter again leaves the suspense cost centre and NULL cost
                            // centres out of the sum.
                            strSQL = strSQL + "AND COSTCENTREID<>@CostCentreID ";

                            sqlComm.CommandText = strSQL;
                            sqlComm.Parameters.Clear();
                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters["@TranID"].Value = TranID;
                            sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                            sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                            // The reader variable is reused. The VAT reader has already been
                            // closed, so only one reader is open at a time.
                            CostCentreData = sqlComm.ExecuteReader();
                            while (CostCentreData.Read())
                            {
                                if (!(CostCentreData["TDebit"] == DBNull.Value))
                                    TDebit = Convert.ToDouble(CostCentreData["TDebit"].ToString());
                                if (!(CostCentreData["TCredit"] == DBNull.Value))
                                    TCredit = Convert.ToDouble(CostCentreData["TCredit"].ToString());
                                if (!(CostCentreData["TNetAmount"] == DBNull.Value))
                                    TNetAmount = Convert.ToDouble(CostCentreData["TNetAmount"].ToString());
                                if (!(CostCentreData["TVatAmount"] == DBNull.Value))
                                    TVatAmount = Convert.ToDouble(CostCentreData["TVatAmount"].ToString());
                                if (!(CostCentreData["TGrossAmount"] == DBNull.Value))
                                    TGrossAmount = Convert.ToDouble(CostCentreData["TGrossAmount"].ToString());
                                if (!(CostCentreData["TConvDebit"] == DBNull.Value))
                                    TConvDebit = Convert.ToDouble(CostCentreData["TConvDebit"].ToString());
                                if (!(CostCentreData["TConvCredit"] == DBNull.Value))
                                    TConvCredit = Convert.ToDouble(CostCentreData["TConvCredit"].ToString());
                                if (!(CostCentreData["TConvNetAmount"] == DBNull.Value))
                                    TConvNetAmount = Convert.ToDouble(CostCentreData["TConvNetAmount"].ToString());
                                if (!(CostCentreData["TConvVatAmount"] == DBNull.Value))
                                    TConvVatAmount = Convert.ToDouble(CostCentreData["TConvVatAmount"].ToString());
                                if (!(CostCentreData["TConvGrossAmount"] == DBNull.Value))
                                    TConvGrossAmount = Convert.ToDouble(CostCentreData["TConvGrossAmount"].ToString());
                                if (!(CostCentreData["TConvDiscAmount"] == DBNull.Value))
                                    TConvDiscAmount = Convert.ToDouble(CostCentreData["TConvDiscAmount"].ToString());
                                if (!(CostCentreData["TConvGrossAmount1"] == DBNull.Value))
                                    TConvGrossAmount1 = Convert.ToDouble(CostCentreData["TConvGrossAmount1"].ToString());
                            }
                            CostCentreData.Close();

                            sqlComm.Parameters.Clear();
                            // This adds the summed Analysis amounts onto the suspense Analysis
                            // lines, in the same way as the VAT step. If there is no suspense
                            // Analysis line, no row is updated, and the delete below then keeps
                            // the source rows.
                            strSQL = "UPDATE Journal SET ";
                            strSQL = strSQL + "Debit=Debit+@Debit, ";
                            strSQL = strSQL + "Credit=Credit+@Credit, ";
                            strSQL = strSQL + "NetAmount=NetAmount+@NetAmount, ";
                            strSQL = strSQL + "VatAmount=VatAmount+@VatAmount, ";
                            strSQL = strSQL + "GrossAmount=GrossAmount+@GrossAmount, ";
                            strSQL = strSQL + "ConvDebit=ConvDebit+@ConvDebit, ";
                            strSQL = strSQL + "ConvCredit=ConvCredit+@ConvCredit, ";
                            strSQL = strSQL + "ConvNetAmount=ConvNetAmount+@ConvNetAmount, ";
                            strSQL = strSQL + "ConvVatAmount=ConvVatAmount+@ConvVatAmount, ";
                            strSQL = strSQL + "ConvGrossAmount=ConvGrossAmount+@ConvGrossAmount, ";
                            strSQL = strSQL + "ConvDiscAmount=ConvDiscAmount+@ConvDiscAmount, ";
                            strSQL = strSQL + "ConvGrossAmount1=ConvGrossAmount1+ @ConvGrossAmount1 ";
                            // For example, Analysis Debit 25 on one cost centre and 75 on another
                            // sum to 100, so a suspense Analysis line holding Debit 10 ends with
                            // 110.
                            strSQL = strSQL + "WHERE TranID = @TranID and TranType=@TranType and TranSubType='Analysis' ";
                            strSQL = strSQL + "AND COSTCENTREID=@CostCentreID";
                            sqlComm.CommandText = strSQL;
                            sqlComm.Parameters.Clear();
                            sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Decimal));
                            sqlComm.Parameters["@Debit"].Value = TDebit;
                            sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Decimal));
                            sqlComm.Parameters["@Credit"].Value = TCredit;
                            sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@NetAmount"].Value = TNetAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@VatAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@VatAmount"].Value = TVatAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@GrossAmount"].Value = TGrossAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvDebit"].Value = TConvDebit;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvCredit"].Value = TConvCredit;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvNetAmount"].Value = TConvNetAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvVatAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvVatAmount"].Value = TConvVatAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvGrossAmount"].Value = TConvGrossAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvDiscAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvDiscAmount"].Value = TConvDiscAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvGrossAmount1"].Value = TConvGrossAmount1;
                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters["@TranID"].Value = TranID;
                            sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                            sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                            sqlComm.ExecuteNonQuery();
                            sqlComm.Parameters.Clear();


                            // This resets the totals to zero again before the Control sums are
                            // read, for the same reason as before the Analysis step.
                            TDebit = 0;
                            TCredit = 0;
                            TNetAmount = 0;
                            TVatAmount = 0;
                            TGrossAmount = 0;
                            TConvDebit = 0;
                            TConvCredit = 0;
                            TConvNetAmount = 0;
                            TConvVatAmount = 0;
                            TConvGrossAmount = 0;
                            TConvDiscAmount = 0;
                            TConvGrossAmount1 = 0;
                            // The SUM list matches the VAT and Analysis passes column for column.
                            strSQL = "Select SUM(Debit) as TDebit, ";
                            strSQL = strSQL + "SUM(Credit) as TCredit, ";
                            strSQL = strSQL + "SUM(NetAmount) as TNetAmount, ";
                            strSQL = strSQL + "SUM(VatAmount) as TVatAmount, ";
                            strSQL = strSQL + "SUM(GrossAmount) as TGrossAmount, ";
                            strSQL = strSQL + "SUM(ConvDebit) as TConvDebit, ";
                            strSQL = strSQL + "SUM(ConvCredit) as TConvCredit, ";
                            strSQL = strSQL + "SUM(ConvNetAmount) as TConvNetAmount, ";
                            strSQL = strSQL + "SUM(ConvVatAmount) as TConvVatAmount, ";
                            strSQL = strSQL + "SUM(ConvGrossAmount) as TConvGrossAmount, ";
                            strSQL = strSQL + "SUM(ConvDiscAmount) as TConvDiscAmount, ";
                            strSQL = strSQL + "SUM(ConvGrossAmount1) as TConvGrossAmount1 ";
                            // Control lines outside the suspense cost centre are summed last, and
                            // this is the only sub-type whose suspense line the earlier count
                            // confirmed.
                            strSQL = strSQL + "From Journal WHERE TranID = @TranID and TranType=@TranType and TranSubType='Control' ";
                            strSQL = strSQL + "AND COSTCENTREID<>@CostCentreID ";

                            sqlComm.CommandText = strSQL;
                            sqlComm.Parameters.Clear();
                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters["@TranID"].Value = TranID;
                            sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                            sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                            CostCentreData = sqlComm.ExecuteReader();
                            while (CostCentreData.Read())
                            {
                                if (!(CostCentreData["TDebit"] == DBNull.Value))
                                    TDebit = Convert.ToDouble(CostCentreData["TDebit"].ToString());
                                if (!(CostCentreData["TCredit"] == DBNull.Value))
                                    TCredit = Convert.ToDouble(CostCentreData["TCredit"].ToString());
                                if (!(CostCentreData["TNetAmount"] == DBNull.Value))
                                    TNetAmount = Convert.ToDouble(CostCentreData["TNetAmount"].ToString());
                                if (!(CostCentreData["TVatAmount"] == DBNull.Value))
                                    TVatAmount = Convert.ToDouble(CostCentreData["TVatAmount"].ToString());
                                if (!(CostCentreData["TGrossAmount"] == DBNull.Value))
                                    TGrossAmount = Convert.ToDouble(CostCentreData["TGrossAmount"].ToString());
                                if (!(CostCentreData["TConvDebit"] == DBNull.Value))
                                    TConvDebit = Convert.ToDouble(CostCentreData["TConvDebit"].ToString());
                                if (!(CostCentreData["TConvCredit"] == DBNull.Value))
                                    TConvCredit = Convert.ToDouble(CostCentreData["TConvCredit"].ToString());
                                if (!(CostCentreData["TConvNetAmount"] == DBNull.Value))
                                    TConvNetAmount = Convert.ToDouble(CostCentreData["TConvNetAmount"].ToString());
                                if (!(CostCentreData["TConvVatAmount"] == DBNull.Value))
                                    TConvVatAmount = Convert.ToDouble(CostCentreData["TConvVatAmount"].ToString());
                                if (!(CostCentreData["TConvGrossAmount"] == DBNull.Value))
                                    TConvGrossAmount = Convert.ToDouble(CostCentreData["TConvGrossAmount"].ToString());
                                if (!(CostCentreData["TConvDiscAmount"] == DBNull.Value))
                                    TConvDiscAmount = Convert.ToDouble(CostCentreData["TConvDiscAmount"].ToString());
                                if (!(CostCentreData["TConvGrossAmount1"] == DBNull.Value))
                                    TConvGrossAmount1 = Convert.ToDouble(CostCentreData["TConvGrossAmount1"].ToString());
                            }
                            CostCentreData.Close();

                            sqlComm.Parameters.Clear();
                            // This adds the summed Control amounts onto the suspense Control
                            // lines. The count above has already shown that at least one such line
                            // exists.
                            strSQL = "UPDATE Journal SET ";
                            strSQL = strSQL + "Debit=Debit+@Debit, ";
                            strSQL = strSQL + "Credit=Credit+@Credit, ";
                            strSQL = strSQL + "NetAmount=NetAmount+@NetAmount, ";
                            strSQL = strSQL + "VatAmount=VatAmount+@VatAmount, ";
                            strSQL = strSQL + "GrossAmount=GrossAmount+@GrossAmount, ";
                            strSQL = strSQL + "ConvDebit=ConvDebit+@ConvDebit, ";
                            strSQL = strSQL + "ConvCredit=ConvCredit+@ConvCredit, ";
                            strSQL = strSQL + "ConvNetAmount=ConvNetAmount+@ConvNetAmount, ";
                            strSQL = strSQL + "ConvVatAmount=ConvVatAmount+@ConvVatAmount, ";
                            strSQL = strSQL + "ConvGrossAmount=ConvGrossAmount+@ConvGrossAmount, ";
                            strSQL = strSQL + "ConvDiscAmount=ConvDiscAmount+@ConvDiscAmount, ";
                            strSQL = strSQL + "ConvGrossAmount1=ConvGrossAmount1+ @ConvGrossAmount1 ";
                            strSQL = strSQL + "WHERE TranID = @TranID and TranType=@TranType and TranSubType='Control' ";
                            strSQL = strSQL + "AND COSTCENTREID=@CostCentreID";
                            sqlComm.CommandText = strSQL;
                            sqlComm.Parameters.Clear();
                            sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Decimal));
                            sqlComm.Parameters["@Debit"].Value = TDebit;
                            sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Decimal));
                            sqlComm.Parameters["@Credit"].Value = TCredit;
                            sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@NetAmount"].Value = TNetAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@VatAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@VatAmount"].Value = TVatAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@GrossAmount"].Value = TGrossAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvDebit"].Value = TConvDebit;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvCredit"].Value = TConvCredit;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvNetAmount"].Value = TConvNetAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvVatAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvVatAmount"].Value = TConvVatAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvGrossAmount"].Value = TConvGrossAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvDiscAmount", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvDiscAmount"].Value = TConvDiscAmount;
                            sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Decimal));
                            sqlComm.Parameters["@ConvGrossAmount1"].Value = TConvGrossAmount1;
                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters["@TranID"].Value = TranID;
                            sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                            sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                            // After this update, each suspense sub-type that has a line holds its
                            // added totals, and the source rows can be deleted.
                            sqlComm.ExecuteNonQuery();
                            sqlComm.Parameters.Clear();


                            // This delete must run only after all three roll-ups below have been
                            // applied. Running it first would remove the rows whose sums are meant
                            // to be added to the suspense lines, and those amounts would be lost.
                            strSQL = "DELETE FROM Journal ";
                            // The sub-type list names the same three groups as the passes above,
                            // and only rows of this payment transaction are considered.
                            strSQL = strSQL + "WHERE TranID = @TranID and TranSubType IN('Control', 'VAT', 'ANALYSIS') And TranType=@TranType ";
                            strSQL = strSQL + "AND COSTCENTREID<>@CostCentreID";
                            // The correlated EXISTS keeps any row whose sub-type has no suspense
                            // line in the same transaction, so a row is deleted only when its
                            // amounts had a suspense line to go to. For example, with suspense VAT
                            // and Control lines but no suspense Analysis line, VAT and Control
                            // rows on other cost centres are deleted and Analysis rows stay.
                            strSQL = strSQL + " AND EXISTS (SELECT 1 FROM Journal S WHERE S.TranID = Journal.TranID AND S.TranType = Journal.TranType AND S.TranSubType = Journal.TranSubType AND S.COSTCENTREID = @CostCentreID)";
                            sqlComm.CommandText = strSQL;
                            sqlComm.Parameters.Clear();
                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters["@TranID"].Value = TranID;
                            sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                            sqlComm.Parameters["@TranType"].Value = AdjTranType ?? "";
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                            // Only lines of the payment transaction are deleted; the roll-up
                            // leaves the document's lines untouched.
                            sqlComm.ExecuteNonQuery();
                            sqlComm.Parameters.Clear();

                        }
                        
                    }
                }
                // This commits only when the transaction was opened here. Every Allocation delete,
                // journal reset, roll-up and delete above is then kept together.
                if (boolInTran == false)
                {
                    // Commit ends the transaction, and sqlTran.Connection then returns null, which
                    // is what the rollback guard in the catch checks.
                    sqlTran.Commit();
                    // The command is disposed only when this method created it.
                    sqlComm.Dispose();
                    // The connection is closed here because this method opened it; a caller-owned
                    // connection stays open.
                    sqlConn.Close();
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                // True also covers the case where no Allocation row existed and nothing changed.
                return true;
            }
            catch (Exception e)
            {
                // ToString keeps the exception type and stack trace along with the message, unlike
                // the ErrorMsg of the other data classes, which keeps only Message.
                strErrMsg = e.ToString();
                // This rolls back only a transaction this method began. A caller-owned transaction
                // is left for the caller to roll back.
                if (boolInTran == false)
                {
                    // The Connection check skips the rollback when the transaction has already
                    // completed, since rolling back a completed transaction would throw inside
                    // this handler.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    // sqlRead is closed here in case the failure happened while the count reader
                    // was open.
                    if (sqlRead != null)
                        sqlRead.Close();
                    // The null check covers a command that was never created.
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;


                // On false, strErrMsg holds the full exception text for the caller.
                return false;
            }

        }
    }
}
