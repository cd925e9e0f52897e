/*
 * Lists a supplier's purchase invoices with their outstanding and allocated amounts. It also
 * rewrites or removes a recurring payment held in RecurringJournal and its expense rows in
 * RecurringWIP. All methods share the class fields sqlConn, sqlComm and sqlTran, plus the record
 * keys intID (the journal row ID and the WIP link key) and intTranID (the journal transaction).
 * The three update methods check boolInTran: when it is false, each opens the connection, starts
 * its own transaction and commits or rolls back at the end; when it is true, they run on the
 * sqlComm and sqlTran the caller already set up and leave commit, rollback and closing to the
 * caller. DeleteData always runs its own transaction. The update methods report failure by
 * returning false with the exception text in strErrMsg, DeleteData does so only for SqlException,
 * and FetchInvoiceData returns null.
 */
using System;
using System.Data;
using System.Windows.Forms;  // Required for cursor
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class RecurringPayment
    {
        /// <summary>
        /// Builds a table of the supplier's Master Control purchase invoices that still have an
        /// outstanding balance once this record's own allocation is added back. Each row shows the
        /// invoice total, the amount allocated by other records, the unpaid balance, and this
        /// record's discount and allocation. The command runs on sqlConn without a transaction.
        /// </summary>
        public DataTable FetchInvoiceData(int Supplier_ID)
        {
            string strSQL;
            double dblGrossAmount;
            double dblAmount;
            double dblDiscount;
            SqlDataReader sqlRd = null;
            DataTable PO = null;

            // Set cursor as hourglass
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Create instances of SqlCommand and DataTable
                sqlComm = new SqlCommand();
                // A new table is created on every call, so callers never share rows between calls.
                PO = new DataTable();

                // Open the connection
                sqlComm.Connection = sqlConn;
                // The connection is opened only when its state is Closed; any other state is used
                // as it is, and this method leaves the connection open afterwards.
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                // SQL string
                strSQL = "SELECT J.ID, J.TranId, J.TranDate, J.TranType, J.DocNo, J.GrossAmount, ";
                strSQL = strSQL + "J.AllocAmount, A.Discount, A.Amount ";
                strSQL = strSQL + "FROM JOURNAL J ";
                // The LEFT OUTER JOIN keeps invoices that have no allocation from this record
                // (AdjID = intID); for those, Discount and Amount come back as DBNull and are
                // counted as 0 below.
                strSQL = strSQL + "LEFT OUTER JOIN Allocation A ON (J.ID = A.DocID AND A.AdjID = @AdjID) ";
                strSQL = strSQL + "WHERE J.TranType = 'Purchase Invoice' AND J.TranSubType = 'Master Control' ";
                strSQL = strSQL + "AND J.SupplierID = @SupplierID ";

                // Instantiate the command
                sqlComm.CommandText = strSQL;

                // Parameters
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                sqlComm.Parameters["@AdjID"].Value = intID;
                sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
                sqlComm.Parameters["@SupplierID"].Value = Supplier_ID;

                // Fetch and read data
                sqlComm.CommandText = strSQL;
                sqlRd = sqlComm.ExecuteReader();

                // Add columns
                PO.Columns.Add("ID", System.Type.GetType("System.Int32"));
                PO.Columns.Add("TranType", System.Type.GetType("System.String"));
                PO.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                // InvNo is filled from the journal's DocNo column.
                PO.Columns.Add("InvNo", System.Type.GetType("System.String"));
                // Amount holds the invoice's full GrossAmount; the outstanding part goes in
                // AmountUnPaid.
                PO.Columns.Add("Amount", System.Type.GetType("System.Double"));
                PO.Columns.Add("AmountPaid", System.Type.GetType("System.Double"));
                PO.Columns.Add("AmountUnPaid", System.Type.GetType("System.Double"));
                PO.Columns.Add("Discount", System.Type.GetType("System.Double"));
                PO.Columns.Add("Allocation", System.Type.GetType("System.Double"));

                // Process sql
                while (sqlRd.Read())
                {
                    // Ascertain the amount alloocated
                    if (sqlRd["Amount"] == System.DBNull.Value)
                    {
                        // A NULL Amount means no allocation row from this record was joined, so
                        // this record's allocation counts as zero.
                        dblAmount = 0;
                    }
                    else
                    {
                        dblAmount = Convert.ToDouble(sqlRd["Amount"]);
                    }
                    // Discount follows the same rule: NULL from the outer join becomes 0.
                    if (sqlRd["Discount"] == System.DBNull.Value)
                    {
                        dblDiscount = 0;
                    }
                    else
                    {
                        dblDiscount = Convert.ToDouble(sqlRd["Discount"]);
                    }

                    // Ascertain the invoice amount
                    dblGrossAmount = Convert.ToDouble(sqlRd["GrossAmount"]) - Convert.ToDouble(sqlRd["AllocAmount"]) + dblDiscount + dblAmount;
                    // dblGrossAmount is the balance before this record's allocation: the gross
                    // amount, minus everything allocated, plus this record's own amount and
                    // discount. Example: GrossAmount 100 and AllocAmount 60, of which this
                    // record's Amount is 30 and Discount is 5, gives 100 − 60 + 5 + 30 = 75. The
                    // row then gets AmountPaid 60 − 5 − 30 = 25 (allocated by others),
                    // AmountUnPaid 75 and Allocation 30. An invoice is left out only when the
                    // result is exactly 0, that is, when other records have settled it entirely.
                    if (dblGrossAmount == 0)
                    {
                        // Do nothing
                    }
                    else
                    {
                        // Add row
                        PO.Rows.Add(new object[] { Convert.ToInt32(sqlRd["ID"]), Convert.ToString(sqlRd["TranType"]), Convert.ToDateTime(sqlRd["TranDate"]), Convert.ToString(sqlRd["DocNo"]), Convert.ToDouble(sqlRd["GrossAmount"]), Convert.ToDouble(sqlRd["AllocAmount"]) - dblDiscount - dblAmount, dblGrossAmount, dblDiscount, dblAmount });
                    }
                }

                // Clean up
                sqlRd.Close();

                // Return Value
                return PO;
            }
            catch
            {
                // Any exception yields null instead of a partial table, including a failed Convert
                // call on a NULL GrossAmount, AllocAmount, ID or TranDate. Callers must test for
                // null.
                return null;
            }
        }

        /// <summary>
        /// Rewrites payment record intID in order. It reads the WIP batch number, deletes the
        /// linked expense rows from RecurringWIP, deletes the Analysis, VAT and Control lines of
        /// transaction intTranID, and then overwrites the journal row whose ID is intID with the
        /// current field values. When the method owns the transaction, a failure at any step also
        /// rolls back the earlier deletes.
        /// </summary>
        public bool UpdateData()
        {
            string strSQL;
            SqlDataReader sqlRd = null;

            // Set cursor as hourglass
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Outside a caller's transaction the method opens sqlConn and builds a fresh
                // sqlComm bound to a new transaction. Inside one, it reuses the existing sqlComm
                // and sqlTran, so the caller must have set both first.
                if (!boolInTran)
                {
                    // Check the connection state
                    if (Connection.State == ConnectionState.Open)
                    {
                        Connection.Close();
                    }

                    // Open the connection
                    sqlConn.Open();

                    // Instantiate the command
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = Connection;
                    sqlComm.Transaction = sqlTran;
                }

                // Get the WIP Batch
                strSQL = "SELECT DISTINCT BatchID FROM RecurringWIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
                strSQL = strSQL + "TranType = 'Expense' ";
                sqlComm.CommandText = strSQL;
                // Parameters are cleared before each statement because one sqlComm object is
                // reused for every command in the method.
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
                sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
                // The batch must be read before the delete below removes the rows that hold it.
                // Only the first BatchID returned is stored in intWIPBatchID; if no linked expense
                // rows exist, the field keeps its previous value.
                sqlRd = sqlComm.ExecuteReader();

                // Access data
                if (sqlRd.Read()) intWIPBatchID = Convert.ToInt32(sqlRd["BatchID"]);
                // The reader is closed before the next command, since a connection with an open
                // reader cannot run another command unless multiple active result sets are
                // enabled.
                sqlRd.Close();

                // Clear the WIP table
                strSQL = "DELETE FROM RecurringWIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
                strSQL = strSQL + "TranType = 'Expense' ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
                sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
                // Every expense row linked to this payment is removed, and this method inserts
                // none back.
                sqlComm.ExecuteNonQuery();

                // Clear the old data
                strSQL = "DELETE FROM RecurringJournal WHERE TranID = @TranID AND ";
                // Only these three subtypes are removed for transaction intTranID; Payment lines
                // with any other TranSubType under the same TranID are kept.
                strSQL = strSQL + "TranType = 'Payment' AND TranSubType IN ('Analysis', 'VAT', 'Control')";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.ExecuteNonQuery();

                // Update the database
                strSQL = "";
                strSQL = strSQL + "UPDATE RecurringJournal SET DocNo = @DocNo, RefNo = @RefNo, PayType = @PayType, ";
                strSQL = strSQL + "TranDate = @TranDate, SupplierID = @SupplierID, NominalID = @NominalID, ";
                strSQL = strSQL + "AnalysisID = @AnalysisID, Debit = @Debit, Credit = @Credit, ";
                strSQL = strSQL + "NetAmount = @NetAmount, VATAmount = @VATAmount, GrossAmount = @GrossAmount, ";
                strSQL = strSQL + "VATID = @VATID, VATCode = @VATCode, VATRate = @VATRate, ";
                strSQL = strSQL + "Narration = @Narration, HeaderNarration = @HeaderNarration, AutoAllocate = @AutoAllocate, ";
                strSQL = strSQL + "FirstEntry = @FirstEntry, NoOfEntries = @NoOfEntries, Frequency = @Frequency, ";
                strSQL = strSQL + "LastEntry = @LastEntry, EntriesPosted = @EntriesPosted, PutOnHold = @PutOnHold, ";
                strSQL = strSQL + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                // The update targets the single row with ID = intID, not every row of the
                // transaction.
                strSQL = strSQL + "WHERE ID = @ID ";

                // Instantiate the command
                sqlComm.CommandText = strSQL;

                // Parameters
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                // DocNo is always written as an empty string, whatever it held before.
                sqlComm.Parameters["@DocNo"].Value = "";
                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;
                sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                sqlComm.Parameters["@PayType"].Value = strPayType;
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                // TranDate takes the current date and time, while LastChangedOn below uses
                // DateTime.Today, which is the date at midnight.
                sqlComm.Parameters["@TranDate"].Value = DateTime.Now;
                sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
                sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                sqlComm.Parameters["@NominalID"].Value = intNominalID;
                sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
                sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                // Debit is always 0, and Credit and GrossAmount both carry net plus VAT: NetAmount
                // 100 with VATAmount 20 stores 120 in each.
                sqlComm.Parameters["@Debit"].Value = 0;
                sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                sqlComm.Parameters["@Credit"].Value = dblNetAmount + dblVATAmount;
                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;
                sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                sqlComm.Parameters["@GrossAmount"].Value = dblNetAmount + dblVATAmount;
                sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                sqlComm.Parameters["@VATID"].Value = intVATID;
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
                // Convert.ToDateTime(null) gives DateTime.MinValue, so an unset first-entry date
                // is written as database NULL; the SQL datetime type cannot hold year 1.
                if (dtFirstEntryDate == System.Convert.ToDateTime(null))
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
                // The same MinValue test maps an unset last-entry date to NULL.
                if (dtLastEntryDate == System.Convert.ToDateTime(null))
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
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;

                // Execute command
                sqlComm.ExecuteNonQuery();

                // Clean up
                if (!boolInTran)
                {
                    // Commit, dispose and close happen only when this method began the
                    // transaction. Inside a caller's transaction all three are left to the caller,
                    // and sqlComm stays usable for the caller's next step.
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    Connection.Close();
                }

                // Set the cursor back
                Cursor.Current = Cursors.Default;

                // Return Value
                return true;
            }
            catch (Exception ex)
            {
                // Error handling
                strErrMsg = ex.ToString();

                // Clean up
                if (!boolInTran)
                {
                    // Rollback is skipped when sqlTran is null or already finished, because its
                    // Connection becomes null after a commit or rollback. When boolInTran is true
                    // nothing is undone here; the caller only sees false and must deal with its
                    // own transaction.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    Connection.Close();
                }

                // Set the cursor back
                Cursor.Current = Cursors.Default;

                // Return Value
                return false;
            }
        }

        /// <summary>
        /// Updates the header fields on every Payment row of transaction intTranID, then restamps
        /// the matching expense rows in RecurringWIP, and finally sets HeaderNarration on the same
        /// Payment rows. Amount, nominal, VAT and supplier columns are not written. It follows the
        /// same boolInTran, return and strErrMsg rules as UpdateData.
        /// </summary>
        public bool UpdateHeaderData()
        {
            // Set cursor as hourglass
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (!boolInTran)
                {
                    // Check the connection state
                    if (Connection.State == ConnectionState.Open)
                    {
                        Connection.Close();
                    }

                    // Open the connection
                    sqlConn.Open();

                    // Instantiate the command
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = Connection;
                    sqlComm.Transaction = sqlTran;
                }

                // Clear the parameters
                sqlComm.Parameters.Clear();

                // First update the header
                string strSQL;
                strSQL = "UPDATE RecurringJournal SET DocNo = @DocNo, RefNo = @RefNo, PayType = @PayType, ";
                strSQL = strSQL + "TranDate = @TranDate, AutoAllocate = @AutoAllocate, ";
                strSQL = strSQL + "FirstEntry = @FirstEntry, NoOfEntries = @NoOfEntries, Frequency = @Frequency, ";
                strSQL = strSQL + "LastEntry = @LastEntry, EntriesPosted = @EntriesPosted, PutOnHold = @PutOnHold, ";
                strSQL = strSQL + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                // Matching on TranType and TranID rather than ID applies the change to every line
                // of the payment transaction at once.
                strSQL = strSQL + "WHERE TranType = 'Payment' AND TranID = @TranID ";

                // Instantiate the command
                sqlComm.CommandText = strSQL;

                // Parameters
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                sqlComm.Parameters["@DocNo"].Value = "";
                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;
                sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                sqlComm.Parameters["@PayType"].Value = strPayType;
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                sqlComm.Parameters["@TranDate"].Value = DateTime.Now;
                sqlComm.Parameters.Add(new SqlParameter("@AutoAllocate", SqlDbType.VarChar));
                sqlComm.Parameters["@AutoAllocate"].Value = strAutoAllocate;
                sqlComm.Parameters.Add(new SqlParameter("@FirstEntry", SqlDbType.DateTime));
                if (dtFirstEntryDate == System.Convert.ToDateTime(null))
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
                if (dtLastEntryDate == System.Convert.ToDateTime(null))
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
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;

                // Execute command
                sqlComm.ExecuteNonQuery();

                // Clear the parameters
                sqlComm.Parameters.Clear();

                // Update the WIP
                strSQL = "UPDATE RecurringWIP SET YrPrefix = @YrPrefix, PostDate = @PostDate, ";
                strSQL = strSQL + "RefNo = @RefNo, TranDate = @TranDate, LastChangedBy = @LastChangedBy, ";
                strSQL = strSQL + "LastChangedOn = @LastChangedOn WHERE TranType = 'Expense' AND Narration = @Narration AND ";
                // Only expense rows linked to intID whose Narration equals strHeaderNarration are
                // updated; linked rows with any other narration keep their old values.
                strSQL = strSQL + "LinkedOutlayRefID = @LinkedOutlayRefID ";

                // Instantiate the command
                sqlComm.CommandText = strSQL;

                // Parameters
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));
                // Each matched row gets YrPrefix set to the current year, PostDate set to today at
                // midnight, RefNo cleared to empty, and TranDate set to the current time.
                sqlComm.Parameters["@YrPrefix"].Value = DateTime.Today.Year;
                sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));
                sqlComm.Parameters["@PostDate"].Value = DateTime.Today;
                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = "";
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                sqlComm.Parameters["@TranDate"].Value = DateTime.Now;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strHeaderNarration;
                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
                sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;

                // Execute command
                sqlComm.ExecuteNonQuery();

                // Clear the parameters
                sqlComm.Parameters.Clear();

                // Finally update the journal
                // Clear the parameters
                sqlComm.Parameters.Clear();

                // Update the header narration
                strSQL = "UPDATE RecurringJournal SET HeaderNarration = @HeaderNarration ";
                // HeaderNarration is written by this separate statement because the first journal
                // update of this method does not set it.
                strSQL = strSQL + "WHERE TranType = 'Payment' AND TranID = @TranID ";

                // Instantiate the command
                sqlComm.CommandText = strSQL;

                // Parameters
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                sqlComm.Parameters["@HeaderNarration"].Value = strHeaderNarration;
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;

                // Execute command
                sqlComm.ExecuteNonQuery();

                // Clear the parameters
                sqlComm.Parameters.Clear();

                // As in UpdateData, the commit and cleanup happen only when this method opened the
                // transaction.
                if (!boolInTran)
                {
                    // Clean up
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    Connection.Close();
                }

                // Set the cursor back
                Cursor.Current = Cursors.Default;

                // Return Value
                return true;
            }
            catch (Exception ex)
            {
                // Error handling
                strErrMsg = ex.ToString();

                // This uses the same rollback guard as UpdateData; a caller's transaction is left
                // untouched.
                if (!boolInTran)
                {
                    // Clean up
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    Connection.Close();
                }

                // Set the cursor back
                Cursor.Current = Cursors.Default;

                // Return Value
                return false;
            }
        }

        /// <summary>
        /// Sets Narration on the single RecurringWIP row whose ID is intOutlayID, taking the value
        /// from the strHeaderNarration field. It opens and closes sqlConn directly and follows the
        /// same boolInTran rules as the other update methods, returning false with strErrMsg set on
        /// failure.
        /// </summary>
        public bool UpdateLinkOutlayNotes(Int32 intOutlayID, string strNarration)
        {
            try
            {
                if (!boolInTran)
                {
                    // Check the connection state
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }

                    // Open the connection
                    sqlConn.Open();

                    // Instantiate the command
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // Update the database
                string strSQL = "Update  RecurringWIP Set Narration=@Narration where ID=@ID ";

                // Instantiate the command
                sqlComm.CommandText = strSQL;

                // Parameters
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strHeaderNarration;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intOutlayID;

                // Execute command
                sqlComm.ExecuteNonQuery();

                if (!boolInTran)
                {
                    // Clean up
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                // Set the cursor back
                Cursor.Current = Cursors.Default;

                // Return Value
                return true;
            }
            catch (Exception ex)
            {
                // Error handling
                strErrMsg = ex.ToString();

                if (!boolInTran)
                {
                    // Clean up
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }

                // Set the cursor back
                Cursor.Current = Cursors.Default;

                // Return Value
                return false;
            }
        }

        /// <summary>
        /// Removes the payment: first its expense rows in RecurringWIP linked to intID, then every
        /// Payment row of transaction intTranID, whatever the subtype. Unlike the update methods it
        /// ignores boolInTran and always opens sqlConn and runs its own transaction. Only
        /// SqlException is caught; it is rolled back, stored in ErrorMsg (not strErrMsg), and false
        /// is returned. Exceptions of other types propagate to the caller.
        /// </summary>
        public bool DeleteData()
        {
            // Set cursor as hourglass
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Create instance of SqlCommand
                sqlComm = new SqlCommand();

                // Open the database
                if (sqlConn.State == ConnectionState.Open)
                {
                    // An open connection is closed first so the new transaction starts on a
                    // freshly opened connection; closing a SqlConnection rolls back any
                    // transaction still pending on it.
                    sqlConn.Close();
                }
                sqlConn.Open();

                // Instantiate the command
                sqlTran = sqlConn.BeginTransaction();
                sqlComm.Connection = sqlConn;
                sqlComm.Transaction = sqlTran;

                // Delete from the database
                string strSQL = "DELETE FROM RecurringWIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
                strSQL = strSQL + "TranType = 'Expense' ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
                sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
                sqlComm.ExecuteNonQuery();

                strSQL = "DELETE FROM RecurringJOURNAL WHERE TranID = @TranID AND ";
                // Unlike UpdateData, this delete has no TranSubType filter, so every Payment line
                // of the transaction is removed.
                strSQL = strSQL + "TranType = 'Payment' ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.ExecuteNonQuery();

                // Clean up
                sqlTran.Commit();
                sqlComm.Dispose();
                sqlConn.Close();

                // Set cursor as default arrow
                Cursor.Current = Cursors.Default;

                // Return flag to indicate success
                return true;
            }
            catch (SqlException ex)
            {
                // Store the error message
                ErrorMsg = ex.ToString();

                // Roll back the transaction
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                // sqlComm is created at the top of the try before any database call, so it is not
                // null here. The rollback guard matches the update methods.
                sqlComm.Dispose();
                sqlConn.Close();

                // Set cursor as default arrow
                Cursor.Current = Cursors.Default;

                // Return flag to indicate failure
                return false;
            }
        }
    }
}
