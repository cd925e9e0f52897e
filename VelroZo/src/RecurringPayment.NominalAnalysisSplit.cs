/*
 * Posts one split of a recurring supplier payment to the RecurringJournal table as balanced
 * double-entry rows. When a VAT ID is given, it first inserts a VAT row and reads back its
 * identity. It then inserts an Analysis row that points to that VAT row, and finally either adds
 * to or creates the Control row for the transaction and cost centre. All of this runs on the
 * shared sqlConn/sqlComm/sqlTran objects, inside the caller's transaction when boolInTran is set
 * and inside its own transaction otherwise. Header values such as intTranID, strRefNo, strPayType,
 * intSupplierID, intNominalID and intUserID come from class fields that must be set before the
 * call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class RecurringPayment
    {
        #region -------- insert method --------------

        /// <summary>
        /// Returns true once every statement has run (and has been committed, when the method owns
        /// the transaction). On any exception it returns false and leaves the text in strErrMsg.
        /// For each split the debits equal the credit. For example, net 100 and VAT 20 with VATID
        /// &gt; 0 gives a VAT debit of 20 and an Analysis debit of 100, while the Control credit
        /// grows by 120.
        /// </summary>
        public bool InsertNomAnalSplitData(double SplitNetAmount, double SplitVATAmount,
            int VATID, string VATCode, double VATRate, int AnalysisID,
            int CostCentreID, int VATControlID, string Notes, string IsLinkedOutlay,
            string strHNotes)
        {
            // define a sql command object
            string stSql;
            // Stays 0 unless a VAT row is inserted and its identity is read back, so Analysis rows
            // without VAT carry a VATRefID of 0.
            int intVATRefID = 0;
            // Number of existing Control rows for this transaction and cost centre; it decides
            // below whether to update or insert.
            int intTotRec = 0;
            // Declared outside the try so the catch block can close a reader left open by a failed
            // statement.
            SqlDataReader dr = null;

            // set cursor
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Every database step is inside one try, so a failure at any of the up to four
            // statements lands in the single catch, which rolls back only when this method opened
            // the transaction.
            try
            {
                // When the caller already has a transaction open (boolInTran), sqlComm is assumed
                // to be bound to that connection and transaction, and nothing here opens, commits
                // or closes it.
                if (!boolInTran)
                {
                    // Any connection still open from earlier work is closed first, so that Open
                    // below does not throw on an already-open connection.
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                    sqlConn.Open();
                    // All of this method's rows share this transaction, so a failure in a later
                    // statement also undoes the VAT and Analysis inserts that came before it.
                    sqlTran = sqlConn.BeginTransaction();

                    // A fresh command is created and bound to the new connection and transaction.
                    // Every later statement reuses it by swapping CommandText and parameters.
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // A VAT row is written only for a positive VAT ID. With 0 or a negative ID, this
                // block is skipped and intVATRefID stays 0.
                if (VATID > 0)
                {
                    //---- insert into RecurringJournal table ------------------
                    stSql = "INSERT INTO RecurringJournal (TranID, DocNo, RefNo, PayType, TranDate, ";
                    stSql += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                    stSql += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                    stSql += "VATRefID, VATCode, VATRate, Narration, HeaderNarration, CreatedBy, ";
                    stSql += "CreatedOn) ";
                    stSql += "Values (@TranID, @DocNo, @RefNo, @PayType, @TranDate, ";
                    stSql += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                    stSql += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                    stSql += "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @CreatedBy, ";
                    stSql += "@CreatedOn) ";
                    // SELECT @@IDENTITY is appended in the same batch, so the reader returns the
                    // identity value generated by the insert as column ID. That value links the
                    // Analysis row back to this VAT row.
                    stSql += "SELECT @@IDENTITY AS ID";
                    sqlComm.CommandText = stSql;

                    // The command object is shared across statements and calls, so the old
                    // parameter set must be cleared before the new one is added, or names would be
                    // duplicated or left stale.
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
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
                    sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

                    // TranID is the key that groups the VAT, Analysis and Control rows of one
                    // payment. The Control lookup below depends on it.
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@DocNo"].Value = "";
                    sqlComm.Parameters["@RefNo"].Value = strRefNo;
                    sqlComm.Parameters["@PayType"].Value = strPayType;
                    sqlComm.Parameters["@TranDate"].Value = DateTime.Today;
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    sqlComm.Parameters["@TranSubType"].Value = "VAT";
                    sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                    // The VAT row is posted to the VAT control nominal passed in. Its AnalysisID
                    // column holds the payment's nominal field, not the AnalysisID argument.
                    sqlComm.Parameters["@NominalID"].Value = VATControlID;
                    sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    // The VAT amount alone is the debit here. The net part is debited by the
                    // Analysis row, so the two debits together equal the gross credit on the
                    // Control row.
                    sqlComm.Parameters["@Debit"].Value = SplitVATAmount;
                    sqlComm.Parameters["@Credit"].Value = 0;
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    // Gross is recomputed as net + VAT on each row rather than being passed in, so
                    // with net 100.00 and VAT 20.00 every row stores 120.00.
                    sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                    sqlComm.Parameters["@VATID"].Value = VATID;
                    // The VAT row itself refers to no other VAT row, so its own reference is 0.
                    sqlComm.Parameters["@VATRefID"].Value = 0;
                    sqlComm.Parameters["@VATCode"].Value = VATCode;
                    sqlComm.Parameters["@VATRate"].Value = VATRate;
                    sqlComm.Parameters["@Narration"].Value = Notes;
                    sqlComm.Parameters["@HeaderNarration"].Value = strHNotes;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;

                    // do the insert & get the id of the inserted trans
                    dr = sqlComm.ExecuteReader();
                    // If the batch returns no row, intVATRefID keeps its 0 and the Analysis row is
                    // saved without a link.
                    if (dr.Read())
                        intVATRefID = Convert.ToInt32(dr["ID"]);
                    // The reader must be closed before the same connection runs the next command.
                    dr.Close();
                }

                //---- insert into RecurringJournal table ------------------
                stSql = "INSERT INTO RecurringJournal (TranID, DocNo, RefNo, PayType, TranDate, ";
                // Unlike the VAT row, the Analysis row also stores LinkedOutlay, taken as a string
                // straight from IsLinkedOutlay.
                stSql += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, LinkedOutlay, ";
                stSql += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                stSql += "VATRefID, VATCode, VATRate, Narration, HeaderNarration, CreatedBy, ";
                stSql += "CreatedOn) ";
                stSql += "Values (@TranID, @DocNo, @RefNo, @PayType, @TranDate, ";
                stSql += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, @LinkedOutlay, ";
                stSql += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                stSql += "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @CreatedBy, ";
                stSql += "@CreatedOn) ";
                sqlComm.CommandText = stSql;

                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlay", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.Parameters["@DocNo"].Value = "";
                sqlComm.Parameters["@RefNo"].Value = strRefNo;
                sqlComm.Parameters["@PayType"].Value = strPayType;
                sqlComm.Parameters["@TranDate"].Value = DateTime.Today;
                sqlComm.Parameters["@TranType"].Value = "Payment";
                // The Analysis row posts to the AnalysisID argument in the NominalID column. The
                // AnalysisID column again holds intNominalID, mirroring the VAT row.
                sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                sqlComm.Parameters["@NominalID"].Value = AnalysisID;
                sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                sqlComm.Parameters["@LinkedOutlay"].Value = IsLinkedOutlay;
                // Only the net amount is debited on this row, while NetAmount, VATAmount and
                // GrossAmount still record the full split for reporting.
                sqlComm.Parameters["@Debit"].Value = SplitNetAmount;
                sqlComm.Parameters["@Credit"].Value = 0;
                sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                sqlComm.Parameters["@VATID"].Value = VATID;
                // This is 0 when VATID was not positive, or when the identity could not be read.
                sqlComm.Parameters["@VATRefID"].Value = intVATRefID;
                sqlComm.Parameters["@VATCode"].Value = VATCode;
                sqlComm.Parameters["@VATRate"].Value = VATRate;
                sqlComm.Parameters["@Narration"].Value = Notes;
                sqlComm.Parameters["@HeaderNarration"].Value = strHNotes;
                sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                // do the insert
                sqlComm.ExecuteNonQuery();

                // check if this is the first time the system has come across this supp transaction
                stSql = "SELECT Count(ID) TotRec FROM RecurringJournal ";
                // Control rows are matched per TranID and per CostCentreID. Splits of one payment
                // that use different cost centres therefore get separate Control rows, while
                // splits that share a cost centre accumulate into one.
                stSql += "WHERE TranID = @TranID AND TranType = 'Payment' ";
                stSql += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
                sqlComm.CommandText = stSql;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                dr = sqlComm.ExecuteReader();
                if (dr.Read())
                    intTotRec = Convert.ToInt32(dr["TotRec"]);
                dr.Close();

                // A count above zero means an earlier split, from this call or a previous one,
                // already created the Control row. Its totals are increased in place instead of
                // adding another row.
                if (intTotRec > 0)
                {
                    // supp trans has been encountered. Update it
                    stSql = "UPDATE RecurringJournal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                    stSql += "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
                    // DiscAmount is included with an increment of 0, so that the update leaves the
                    // discount untouched while adding the other amounts.
                    stSql += "GrossAmount = GrossAmount + @GrossAmount, DiscAmount = DiscAmount + @DiscAmount ";
                    stSql += "WHERE TranID = @TranID AND TranType = 'Payment' ";
                    stSql += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
                    sqlComm.CommandText = stSql;

                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));

                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sqlComm.Parameters["@Debit"].Value = 0;
                    // The Control side is credited with the split's gross. After a first split of
                    // 120 and a second of 60 on the same cost centre, the row holds Credit 180,
                    // and NetAmount and VATAmount grow by the same steps.
                    sqlComm.Parameters["@Credit"].Value = (SplitNetAmount + SplitVATAmount);
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                    sqlComm.Parameters["@DiscAmount"].Value = 0;

                    // do the update
                    sqlComm.ExecuteNonQuery();
                }
                else
                {
                    //---- insert into RecurringJournal table ------------------
                    stSql = "INSERT INTO RecurringJournal (TranID, TranDate, DocNo, RefNo, PayType, ";
                    // This first Control row for the transaction and cost centre carries the
                    // opening totals. Later splits only add to it through the UPDATE branch.
                    stSql += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                    stSql += "Debit, Credit, NetAmount, VATAmount, GrossAmount, DiscAmount, VATID, ";
                    stSql += "VATRefID, VATCode, VATRate, Narration, HeaderNarration, CreatedBy, CreatedOn) ";
                    stSql += "Values (@TranID, @TranDate, @DocNo, @RefNo, @PayType, ";
                    stSql += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                    stSql += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @DiscAmount, @VATID, ";
                    stSql += "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @CreatedBy, @CreatedOn) ";
                    sqlComm.CommandText = stSql;

                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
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
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@TranDate"].Value = DateTime.Today;
                    sqlComm.Parameters["@DocNo"].Value = "";
                    sqlComm.Parameters["@RefNo"].Value = strRefNo;
                    sqlComm.Parameters["@PayType"].Value = strPayType;
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    sqlComm.Parameters["@TranSubType"].Value = "Control";
                    sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                    // The Control row is posted to the payment's own nominal field. Its AnalysisID
                    // comes from the intAnalysisID field, not from the argument of the same name.
                    sqlComm.Parameters["@NominalID"].Value = intNominalID;
                    sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sqlComm.Parameters["@Debit"].Value = 0;
                    // The credit is net + VAT whether or not a VAT row was written above.
                    sqlComm.Parameters["@Credit"].Value = (SplitNetAmount + SplitVATAmount);
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                    sqlComm.Parameters["@DiscAmount"].Value = 0;
                    // VAT details stay on the VAT and Analysis rows. The Control row holds neutral
                    // VAT values so that it is not counted as a VAT line itself.
                    sqlComm.Parameters["@VATID"].Value = 0;
                    sqlComm.Parameters["@VATRefID"].Value = 0;
                    sqlComm.Parameters["@VATCode"].Value = "";
                    sqlComm.Parameters["@VATRate"].Value = 0;
                    // The Control row takes its narration from the class fields rather than from
                    // the Notes and strHNotes arguments used on the split rows.
                    sqlComm.Parameters["@Narration"].Value = strNarration;
                    sqlComm.Parameters["@HeaderNarration"].Value = strHeaderNarration;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                    // do the insert
                    sqlComm.ExecuteNonQuery();
                }

                // The commit happens only when the method opened the transaction. Under an outer
                // transaction, the caller commits or rolls back all the splits together.
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                // set cursor
                Cursor.Current = System.Windows.Forms.Cursors.Default;

                return true;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is kept for the caller to
                // show or log, because the method itself only returns false.
                strErrMsg = ex.ToString();
                if (!boolInTran)
                {
                    // The rollback is attempted only when the transaction still has a connection.
                    // A transaction that has already been completed reports a null Connection, and
                    // rolling it back again would throw inside the catch.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (dr != null)
                        dr.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                // Under an outer transaction nothing is rolled back here. The caller must check
                // the false result and undo its own transaction.
                return false;
            }
        }

        #endregion insert method
    }
}
