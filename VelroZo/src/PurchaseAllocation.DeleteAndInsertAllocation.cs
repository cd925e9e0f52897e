/*
 * Removes and records allocations that match a purchase document against an adjustment such as a
 * payment, credit note or journal, keeping the Allocation table and the AllocAmount and DiscAmount
 * totals on Journal rows in step. Each public method uses the shared sqlConn, sqlTran and sqlComm
 * fields. It either opens its own connection and transaction on them or, when boolInTran is set,
 * adds its statements to a transaction the caller already owns. Every statement runs through the
 * one shared command, so each step clears and rebuilds its parameters before it executes. Results
 * come back as true or false, with the exception text left in strErrMsg and the wait cursor
 * restored on both paths.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace VelroZo
{
    public partial class PurchaseAllocation
    {
        // DeleteAllocationDataOptimize
        //************************
        public bool DeleteAllocationDataOptimize(int DocID, string DocTranType, DateTime DocTranDate,
int AdjID, string AdjTranType, DateTime AdjTranDate, double AllocAmount, int SuspenseCostCentreID)
        {
            // Deletes the Allocation rows that pair DocID with AdjID, then sets AllocAmount to
            // zero on the two Journal rows whose ID is DocID and AdjID. The three statements
            // commit or roll back together. Of the parameters, only DocID and AdjID reach any
            // statement.
            string strSQLCmd;
            // The wait cursor is set back to Cursors.Default just before each return, on success
            // and on failure alike.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // When boolInTran is set, the caller owns sqlConn, sqlTran and sqlComm, and this
                // method only adds its statements to that transaction. It then never commits,
                // rolls back or closes anything, so on a false return the caller must roll back.
                if (!(boolInTran))
                {
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        // The connection is closed before reopening so that BeginTransaction
                        // always starts on a fresh open connection. A connection left open
                        // elsewhere would otherwise throw on Open.
                        sqlConn.Close();
                    }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    // Both Connection and Transaction are set because SqlClient refuses to run a
                    // command on a connection with a pending local transaction unless the command
                    // is enlisted in it.
                    sqlComm.Transaction = sqlTran;
                }

                // Delete all allocations for a transaction
                strSQLCmd = "DELETE FROM Allocation WHERE DocID = @DocID AND AdjID = @AdjID ";
                // Every row for the pair goes, so an Allocation row that the generic insert path
                // built up through repeated additions is removed in one statement.
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@DocID", System.Data.SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@DocID"].Value = DocID;
                sqlComm.Parameters["@AdjID"].Value = AdjID;
                // The number of rows deleted is not checked, so a pair with no allocation still
                // continues to the Journal updates and can return true.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();


                // Zero Allocation amount in Document 
                strSQLCmd = "UPDATE Journal SET AllocAmount = 0 ";
                strSQLCmd += "WHERE ID = @ID ";
                // AllocAmount is set to zero outright, not reduced by the deleted amount, so
                // whatever the row held is cleared. DocID and AdjID are used here as Journal row
                // IDs, the same values the Allocation table keys on.
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = DocID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();


                // Zero Allocation amount in Adjustment
                sqlComm.Parameters.Clear();
                strSQLCmd = "UPDATE Journal SET AllocAmount = 0 ";
                strSQLCmd += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = AdjID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                // Commit, dispose and close happen only for a transaction opened here. The same
                // test guards the catch block, so nested use leaves the outer transaction alone.
                if (!(boolInTran))
                {
                    // Commit comes before Dispose and Close. After a commit the transaction's
                    // Connection property is null, which is what the catch block tests if a later
                    // step throws.
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception Excep)
            {
                // The full exception text is kept in strErrMsg for the caller, because the method
                // only returns true or false.
                strErrMsg = Excep.ToString();
                if (!(boolInTran))
                {
                    // sqlTran can still hold a transaction from an earlier call. Once a
                    // transaction is committed or rolled back its Connection is null, so this test
                    // skips rolling back one that is already finished.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        // DeleteAllocUpdateJournal
        //************************
        public bool DeleteAllocUpdateJournal(int DocID, string DocTranType, int AdjID, string AdjTranType)
        {
            // Does the same deletion as DeleteAllocationDataOptimize and also clears the control
            // rows of both transactions. For the document, and then for the adjustment, it reads
            // Journal.TranID, zeroes that Journal row and zeroes every 'Master Control' or
            // 'Control' row with the same TranID and TranType. For example, if document 12 has
            // TranID 900, row 12 and all control rows of transaction 900 with the document's type
            // end with AllocAmount 0.
            string strSQLCmd;
            Cursor.Current = Cursors.WaitCursor;

            try
            {

                //*************** Open Data Base Connection *********************
                if (!(boolInTran))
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
                //***************************************************************
                // Delete all allocations for a transaction
                strSQLCmd = "DELETE FROM Allocation WHERE DocID = @DocID AND AdjID = @AdjID ";
                // Allocation rows go first; the Journal resets below rely only on the IDs and
                // types passed in, not on the deleted rows.
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@DocID", System.Data.SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@DocID"].Value = DocID;
                sqlComm.Parameters["@AdjID"].Value = AdjID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                // Fetch Finance Transaction ID
                strSQLCmd = "SELECT TranID From Journal Where TranType=@TranType ";
                strSQLCmd += "AND ID = @ID ";
                // The lookup filters on TranType as well as ID, so DocTranType must equal the type
                // stored on that Journal row. A null type is sent as DBNull, and TranType = NULL
                // matches no row in SQL.
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@TranType"].Value = (object)DocTranType ?? DBNull.Value;
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = DocID;
                int TranID = 0;
                // ExecuteScalar returns the first column of the first row, for example 900, which
                // becomes "900" and then 900. When no row matches it returns null and ToString
                // throws. A NULL TranID gives DBNull, whose empty text fails Convert.ToInt32.
                // Either way control goes to the catch and the method returns false.
                TranID = Convert.ToInt32(sqlComm.ExecuteScalar().ToString());
                sqlComm.Parameters.Clear();

                // Zero Allocation amount in Document 
                strSQLCmd = "UPDATE Journal SET AllocAmount = 0 ";
                strSQLCmd += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = DocID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Zero Control allocation of Document
                sqlComm.Parameters.Clear();
                strSQLCmd = "UPDATE Journal SET AllocAmount = 0 ";
                strSQLCmd = strSQLCmd + "WHERE TranID = @TranID and TranType=@TranType and TranSubType IN('Master Control', 'Control') ";
                // Control rows are found by TranID and TranType rather than by ID, so every
                // matching 'Master Control' or 'Control' row is zeroed, however many the
                // transaction has, even when none exist.
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = TranID;
                sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@TranType"].Value = (object)DocTranType ?? DBNull.Value;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                // Fetch Finance Transaction ID
                strSQLCmd = "SELECT TranID From Journal Where TranType=@TranType ";
                strSQLCmd += "AND ID = @ID ";
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@TranType"].Value = (object)AdjTranType ?? DBNull.Value;
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = AdjID;
                // TranID is reused for the adjustment. So the document's control update above must
                // run before this point, or it would zero the adjustment's control rows instead.
                TranID = 0;
                // A failed adjustment lookup happens after the document's rows are already zeroed.
                // In a transaction opened here the rollback undoes them. Inside a caller's
                // transaction they stay until the caller rolls back.
                TranID = Convert.ToInt32(sqlComm.ExecuteScalar().ToString());
                sqlComm.Parameters.Clear();

                // Zero Allocation amount in Adjustment
                strSQLCmd = "UPDATE Journal SET AllocAmount = 0 ";
                strSQLCmd += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = AdjID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Zero Control allocation of Adjustment
                sqlComm.Parameters.Clear();
                strSQLCmd = "UPDATE Journal SET AllocAmount = 0 ";
                strSQLCmd = strSQLCmd + "WHERE TranID = @TranID and TranType=@TranType and TranSubType IN('Master Control', 'Control') ";
                // Mirrors the document's control update, using the adjustment's TranID and
                // AdjTranType, so a null AdjTranType makes the earlier lookup fail before this
                // point.
                sqlComm.CommandText = strSQLCmd;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = TranID;
                sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@TranType"].Value = (object)AdjTranType ?? DBNull.Value;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();


                // Every statement above has run by here, so the commit applies the deletion and
                // all four Journal resets as one unit.
                if (!(boolInTran))
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception Excep)
            {
                strErrMsg = Excep.ToString();
                if (!(boolInTran))
                {
                    // Rollback is skipped when no active transaction exists, so a failure before
                    // BeginTransaction still reaches Dispose and Close.
                    if (sqlTran != null && sqlTran.Connection != null)
                        sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        //********************
        //InsertAllocationData
        //********************
        public bool InsertAllocationData(int DocID, string DocTranType, DateTime DocTranDate,
            int AdjID, string AdjTranType, DateTime AdjTranDate, double DiscountAmount, double AllocAmount,
            int PurchLedgerCont, int DiscountCont, int SuspenseCostCentre, int VATControlID)
        {
            // Maps the display labels of both types to stored names and then records the
            // allocation. Payment, journal, currency-adjustment and credit-note adjustments are
            // passed to helper methods, and a false return from any of them is treated as a
            // failure of the whole call. Any other adjustment type takes the generic path, which
            // adds to or inserts one Allocation row and then adds the amounts onto both Journal
            // rows.
            string strSQLCmd;
            // boolData records whether the pair already has an Allocation row. It starts false, so
            // a missing or NULL count leads to an insert.
            bool boolData = false;
            // Declared outside the try so that the catch block can see the reader and close it.
            SqlDataReader sqlDR = null;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (!(boolInTran))
                {
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    //***************************************************************
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }
                //**************************
                //Checking Doc Tran Type
                //***************************
                if (DocTranType == "Invoice")
                {
                    // Comparisons are exact and case-sensitive, so a label not listed, such as
                    // 'invoice', keeps its value. The mapped DocTranType is used only by the
                    // generic INSERT, because none of the helper calls receives the document type.
                    DocTranType = "Purchase Invoice";
                }
                else if (DocTranType == "Journal-Debit")
                {
                    DocTranType = "Purchase Journal";
                }
                else if (DocTranType == "Journal-Op. Bal (Dr.)")
                {
                    // Ordinary and opening-balance debit journals both become 'Purchase Journal',
                    // so the stored type no longer tells them apart.
                    DocTranType = "Purchase Journal";
                }
                else if (DocTranType == "Currency-Gain")
                {
                    DocTranType = "Supp Currency Adj";
                }
                else if (DocTranType == "Currency-Loss")
                {
                    // Currency gains and losses share one stored name, 'Supp Currency Adj'.
                    DocTranType = "Supp Currency Adj";
                }

                //**************************
                //Checking Adj Tran Type
                //***************************
                if (AdjTranType == "Credit Note")
                {
                    AdjTranType = "Purchase Credit Note";
                }
                else if (AdjTranType == "Payment")
                {
                    // 'Payment' is mapped to itself, so the value passes through unchanged.
                    AdjTranType = "Payment";
                }
                else if (AdjTranType == "Journal-Credit")
                {
                    // Both kinds of credit journal become 'Purchase Journal', which sends them to
                    // the journal helper below together with currency adjustments.
                    AdjTranType = "Purchase Journal";
                }
                else if (AdjTranType == "Journal-Op. Bal (Cr.)")
                {
                    AdjTranType = "Purchase Journal";
                }
                else if (AdjTranType == "Currency-Gain")
                {
                    AdjTranType = "Supp Currency Adj";
                }
                else if (AdjTranType == "Currency-Loss")
                {
                    AdjTranType = "Supp Currency Adj";
                }

                // Dispatch uses the mapped name, so the mapping above must run first. Payment,
                // journal, currency-adjustment and credit-note adjustments are handled by the
                // helper methods inside the same transaction. Any other type, including unmapped
                // labels, falls to the generic path below.
                if (AdjTranType == "Payment")
                {
                    // The payment path is the only one handed DiscountCont and DiscountAmount. The
                    // credit-note path gets no discount at all.
                    if (!InsertAllocationForPayment(DocID, AdjID, SuspenseCostCentre, DiscountCont, DiscountAmount, AllocAmount))
                    {
                        // A false return from a helper rolls back only a transaction opened here.
                        // Inside a caller's transaction the partial work stays, so the caller must
                        // roll it back.
                        if (!(boolInTran))
                        {
                            sqlTran.Rollback();
                            sqlComm.Dispose();
                            sqlConn.Close();
                        }
                        Cursor.Current = Cursors.Default;
                        return false;
                    }
                }
                else if (AdjTranType == "Purchase Journal" || AdjTranType == "Supp Currency Adj")
                {
                    // The mapped AdjTranType is passed on, so the helper receives 'Purchase
                    // Journal' or 'Supp Currency Adj' and never the original label.
                    if (!InsertAllocationForJournal(DocID, AdjID, SuspenseCostCentre, VATControlID, AllocAmount, DiscountAmount, AdjTranType))
                    {
                        if (!(boolInTran))
                        {
                            sqlTran.Rollback();
                            sqlComm.Dispose();
                            sqlConn.Close();
                        }
                        Cursor.Current = Cursors.Default;
                        return false;
                    }
                }
                else if (AdjTranType == "Purchase Credit Note")
                {
                    // Only DocID, AdjID, the suspense cost centre, VATControlID and the allocated
                    // amount reach the credit-note helper.
                    if (!InsertAllocationForCreditNote(DocID, AdjID, SuspenseCostCentre, VATControlID, AllocAmount))
                    {
                        if (!(boolInTran))
                        {
                            sqlTran.Rollback();
                            sqlComm.Dispose();
                            sqlConn.Close();
                        }
                        Cursor.Current = Cursors.Default;
                        return false;
                    }
                }
                else
                {

                    //************************************
                    //Check if the record already exist
                    //*************************************
                    strSQLCmd = "SELECT Count(DocID) TotRec FROM Allocation  ";
                    strSQLCmd += "WHERE DocID = @DocID AND AdjID = @AdjID ";
                    // Every mapped adjustment type has gone to a helper, so only labels that no
                    // branch above recognised reach this generic path. A count of existing rows
                    // for the pair decides between adding to them and inserting a new one.
                    sqlComm.CommandText = strSQLCmd;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@DocID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@DocID"].Value = DocID;
                    sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@AdjID"].Value = AdjID;
                    // The reader has to be closed before the next command runs on this connection,
                    // because a SqlConnection allows only one open reader unless MARS is enabled.
                    // The Close below does this.
                    sqlDR = sqlComm.ExecuteReader();
                    if (sqlDR.Read())
                    {
                        // COUNT never returns NULL, but the DBNull test leaves boolData false if
                        // it ever did, which leads to an insert.
                        if (!(sqlDR["TotRec"] == System.DBNull.Value))
                            if (System.Convert.ToInt32(sqlDR["TotRec"]) > 0)
                                boolData = true;
                    }
                    sqlDR.Close();
                    // The count can be above one, and the UPDATE then adds to every row for the
                    // pair. For example, an existing Amount of 150 plus an AllocAmount of 50 gives
                    // 200.
                    if (boolData)
                    {
                        // Update the record
                        strSQLCmd = "UPDATE Allocation SET Amount = Amount + @Amount, ";
                        strSQLCmd += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                        strSQLCmd += "WHERE DocID = @DocID AND AdjID = @AdjID ";
                        sqlComm.CommandText = strSQLCmd;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@DocID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@Amount", System.Data.SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
                        sqlComm.Parameters["@DocID"].Value = DocID;
                        sqlComm.Parameters["@AdjID"].Value = AdjID;
                        // Amounts travel as double and SQL Float, so repeated additions can carry
                        // binary rounding, as 0.1 + 0.2 giving 0.30000000000000004.
                        sqlComm.Parameters["@Amount"].Value = AllocAmount;
                        // intUserID is written into a VarChar column, so the user is stored as the
                        // text of the number.
                        sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
                        // DateTime.Today stores the date with midnight as the time, so changes on
                        // the same day share the same timestamp.
                        sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
                        sqlComm.ExecuteNonQuery();
                    }
                    else
                    {
                        //Insert the record
                        strSQLCmd = "INSERT INTO Allocation (DocID, DocTranType, DocTranDate, AdjID, ";
                        strSQLCmd += "AdjTranType, AdjTranDate, Amount, ConvDiscount, ConvAmount, CreatedBy, CreatedOn) ";
                        strSQLCmd += "VALUES (@DocID, @DocTranType, @DocTranDate, @AdjID, ";
                        strSQLCmd += "@AdjTranType, @AdjTranDate, @Amount, @ConvDiscount, @ConvAmount, @CreatedBy, @CreatedOn) ";
                        // The document type written here is the mapped name, for example 'Invoice'
                        // stored as 'Purchase Invoice'. The adjustment type is stored exactly as
                        // it reached this branch.
                        sqlComm.CommandText = strSQLCmd;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@DocID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@DocTranType", System.Data.SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@DocTranDate", System.Data.SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@AdjTranType", System.Data.SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@AdjTranDate", System.Data.SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@Amount", System.Data.SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvDiscount", System.Data.SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvAmount", System.Data.SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
                        sqlComm.Parameters["@DocID"].Value = DocID;
                        sqlComm.Parameters["@DocTranType"].Value = DocTranType;
                        sqlComm.Parameters["@DocTranDate"].Value = DocTranDate;
                        sqlComm.Parameters["@AdjID"].Value = AdjID;
                        sqlComm.Parameters["@AdjTranType"].Value = AdjTranType;
                        sqlComm.Parameters["@AdjTranDate"].Value = AdjTranDate;
                        sqlComm.Parameters["@Amount"].Value = AllocAmount;
                        // A new row starts with no converted discount and with ConvAmount equal to
                        // Amount. Later updates through the branch above change Amount only.
                        sqlComm.Parameters["@ConvDiscount"].Value = 0;
                        sqlComm.Parameters["@ConvAmount"].Value = AllocAmount;
                        sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                        sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                        sqlComm.ExecuteNonQuery();
                    }
                    //Update allocation in journal 
                    strSQLCmd = "UPDATE Journal SET DiscAmount = DiscAmount + @DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
                    strSQLCmd += "WHERE ID = @ID ";
                    // Both Journal rows get the same increments. With DiscountAmount 5 and
                    // AllocAmount 100, the document row and the adjustment row each gain 5 in
                    // DiscAmount and 100 in AllocAmount. The values add to what is already there,
                    // so recording the same allocation twice doubles them.
                    sqlComm.CommandText = strSQLCmd;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", System.Data.SqlDbType.Float));
                    sqlComm.Parameters["@DiscAmount"].Value = DiscountAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = DocID;
                    // The document row is updated first, and the parameters are then cleared and
                    // rebuilt for the adjustment row rather than reused.
                    sqlComm.ExecuteNonQuery();

                    strSQLCmd = "UPDATE Journal SET DiscAmount = DiscAmount + @DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
                    strSQLCmd += "WHERE ID = @ID ";
                    sqlComm.CommandText = strSQLCmd;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", System.Data.SqlDbType.Float));
                    sqlComm.Parameters["@DiscAmount"].Value = DiscountAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = AdjID;
                    sqlComm.ExecuteNonQuery();
                    sqlComm.Parameters.Clear();
                }
                // On the helper paths, reaching this point means the helper returned true, so the
                // commit covers the helper's work as well as the type mapping's effects.
                if (!(boolInTran))
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception Excep)
            {
                // The reader is closed only if it is still open. An exception between
                // ExecuteReader and Close would otherwise leave it open on the connection.
                strErrMsg = Excep.ToString();
                if (!(boolInTran))
                {
                    // The rollback is attempted before the reader is closed, and both happen only
                    // for a transaction opened here.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlDR != null && !(sqlDR.IsClosed))
                        sqlDR.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
    }
}
