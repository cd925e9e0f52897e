/*
 * Records write-offs as rows in the WIP table and keeps running debit and credit totals in the
 * WIPANALYSIS and NominalAnalysis tables. A write-off is posted as one "Write-Off" row whose debit
 * side is intWIPCreditID, plus "Write-Off Alloc" rows whose credit side is each given WIP analysis
 * id. All rows carry the same BatchID and RefNo, so InsertWriteOffData should run before the
 * two-argument allocation overload, which then reuses intBatchID instead of fetching a new one.
 * Every method shares the class fields Connection, SQLTran, intBatchID, strNarration and
 * CurrentStatus. The balance methods re-read already posted rows and add their amounts to the
 * analysis tables, or subtract them when Reverse is true.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class BillPosting
    {
        /// <summary>
		/// Add data into WIP.
		/// </summary>
		/// <returns>True/False.</returns>
        #region InsertWriteOffData ......
        public bool InsertWriteOffData()
        {
            // Builds one parameterised INSERT that also returns the new row's identity, runs it on
            // SQLTran, and records the id in WriteOffID. It then optionally updates the WIP
            // analysis balance through the same command. It returns false and fills strErrMsg and
            // ErrorMsg on any exception rather than throwing.
            string strSQL;
            SqlDataReader dr = null;
            try
            {
                SqlCommand Command = null;

                // The SELECT runs in the same batch as the INSERT, so one ExecuteReader call both
                // writes the row and returns its key.
                strSQL = "";
                strSQL += "INSERT INTO WIP (TranDate, TranType, TranSubType, BatchID, RefNo, JournalID,";
                strSQL += "ParentClientID, ClientID, JobID,CostCentreID, ";
                strSQL += "WIPDrID, WIPCrID, NetAmount, GrossAmount, CheckTotal, Narration,";
                strSQL += "Passed,SignedOff, CreatedBy, CreatedOn) ";
                strSQL += "Values (@TranDate, @TranType, @TranSubType, @BatchID, @RefNo, @JournalID,";
                strSQL += "@ParentClientID, @ClientID, @JobID,@CostCentreID, ";
                strSQL += "@WIPDrID, @WIPCrID, @NetAmount, @GrossAmount, @CheckTotal, @Narration,";
                strSQL += "@Passed,@SignedOff, @CreatedBy, @CreatedOn) ";
                // @@IDENTITY is the last identity value produced on this connection, which here is
                // normally the WIP row just inserted.
                strSQL += "SELECT @@IDENTITY AS ID";

                Command = new SqlCommand(strSQL, this.Connection);
                // Enlisting in SQLTran is required: on a connection with an open transaction,
                // SqlClient rejects commands that are not attached to it.
                Command.Transaction = SQLTran;

                // A batch id is fetched only when none is set yet, so several postings made in a
                // row can share one BatchID until intBatchID is reset to 0.
                if (intBatchID == 0) intBatchID = Functions.GetMaxID(Command, "LastWriteOffBatchID");

                // Text and parameters are set again after the lookup, so the insert does not
                // depend on what GetMaxID left on the shared command.
                Command.CommandText = strSQL;
                Command.Parameters.Clear();

                Command.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                Command.Parameters["@BatchID"].Value = intBatchID;

                Command.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
                // Write-off rows are posted with a JournalID of 0.
                Command.Parameters["@JournalID"].Value = 0;

                Command.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));

                // Convert.ToDateTime(null) yields DateTime.MinValue, so an unset dtTranDate is
                // stored as a database NULL instead of that minimum date.
                if (dtTranDate == System.Convert.ToDateTime(null))
                {
                    Command.Parameters["@TranDate"].Value = System.DBNull.Value;
                }
                else
                {
                    Command.Parameters["@TranDate"].Value = dtTranDate;
                }

                Command.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                Command.Parameters["@TranType"].Value = "Write-Off";

                Command.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                Command.Parameters["@TranSubType"].Value = "";

                Command.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                Command.Parameters["@RefNo"].Value = strREFNO;
                Command.Parameters.Add(new SqlParameter("@ParentClientID", SqlDbType.Int));
                Command.Parameters["@ParentClientID"].Value = intClientID;                

                Command.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                Command.Parameters["@ClientID"].Value = intClientID;

                Command.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                Command.Parameters["@JobID"].Value = intJobID;

                Command.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                Command.Parameters["@CostCentreID"].Value = CostCentreID;

                //DR to check table holding each Write-Off = @WIPCreditID
                Command.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
                Command.Parameters["@WIPDrID"].Value = intWIPCreditID;

                Command.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
                // The credit side is 0, so this row only touches the WIP analysis entry named by
                // intWIPCreditID.
                Command.Parameters["@WIPCrID"].Value = 0;

                Command.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                // Net, gross and check totals all take the same WriteOffAmount, because a
                // write-off carries no separate tax part.
                Command.Parameters["@NetAmount"].Value = WriteOffAmount;

                Command.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                Command.Parameters["@GrossAmount"].Value = WriteOffAmount;

                Command.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                Command.Parameters["@CheckTotal"].Value = WriteOffAmount;

                Command.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                // Narration longer than 2048 characters is cut to its first 2048. For example, a
                // 3000-character text is stored as characters 0 to 2047.
                if (strNarration.Length > 2048)
                    Command.Parameters["@Narration"].Value = strNarration.Substring(0, 2048);
                else
                    Command.Parameters["@Narration"].Value = strNarration;

                Command.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));
                // Write-off rows are always posted as already passed.
                Command.Parameters["@Passed"].Value = "Yes";

                //Write-Off that has been Signed-Off already
                Command.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
                //Associated with Bill, current status may be blank, so "" is handled too
                if (CurrentStatus == "Signed Off" || CurrentStatus == "")
                    Command.Parameters["@SignedOff"].Value = "Yes";
                else
                    Command.Parameters["@SignedOff"].Value = "No";

                Command.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                Command.Parameters["@CreatedBy"].Value = UserID;

                Command.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                // DateTime.Today carries no time of day, so CreatedOn holds midnight of the
                // posting date.
                Command.Parameters["@CreatedOn"].Value = DateTime.Today;

                dr = Command.ExecuteReader();                
                // If the reader returns no row, WriteOffID keeps whatever value it held before
                // this call.
                if (dr.Read()) WriteOffID = System.Convert.ToInt32(dr["ID"]);                
                // The reader must be closed before the command is used again, because the
                // connection allows only one open reader at a time.
                dr.Close();

                //Update wip analysis (on the dr side)
                if (boolRelateUser)
                {
                    // The write-off amount is passed as the last argument here. The allocation
                    // methods pass their amount in the middle position instead, with 0 last.
                    Functions.UpdateWIPAnalBalance(Command, intWIPCreditID, 0, WriteOffAmount);
                }

                Command.Dispose();
                Command = null;
                

                return true;
            }
            catch (Exception e)
            {
                // The reader may still be open if the failure came after ExecuteReader, so it is
                // closed before the error text is stored. The wait cursor is also reset for the
                // user.
                if (dr != null) dr.Close();
                strErrMsg = e.Message.ToString();
                ErrorMsg = strErrMsg;
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Inserts one "Write-Off Alloc" row that credits the WIP analysis entry WIPAnalID by
        /// WriteOffAmt, under the caller's batch id intBID. Use this overload when the batch is
        /// already known.
        /// </summary>
        public bool InsertWriteOffAllocData(int WIPAnalID, double WriteOffAmt, int intBID)
        {
            string strSQL = String.Empty;
            SqlCommand Command = null;
            try
            {
                Command = new SqlCommand("", this.Connection);
                Command.Transaction = SQLTran;
                // This overwrites the shared intBatchID, so any later posting that reuses
                // intBatchID joins this batch as well.
                intBatchID = intBID;
                strSQL = "INSERT INTO WIP (TranDate, TranType, TranSubType, RefNo, BatchID, ";
                strSQL += "CheckTotal,ParentClientID, ClientID, JobID,CostCentreID, WIPDrID, WIPCrID, NetAmount, ";
                strSQL += "GrossAmount, Narration, Passed,SignedOff, CreatedBy, CreatedOn) ";
                strSQL += "Values (@TranDate, @TranType, @TranSubType, @RefNo, @BatchID, ";
                strSQL += "@CheckTotal,@ParentClientID, @ClientID, @JobID,@CostCentreID, @WIPDrID, @WIPCrID, @NetAmount, ";
                strSQL += "@GrossAmount, @Narration, @Passed,@SignedOff, @CreatedBy, @CreatedOn) ";

                Command.Parameters.Clear();
                // No identity is read back, so ExecuteNonQuery is enough for this insert.
                Command.CommandText = strSQL;

                Command.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == System.Convert.ToDateTime(null))
                {
                    Command.Parameters["@TranDate"].Value = System.DBNull.Value;
                }
                else
                {
                    Command.Parameters["@TranDate"].Value = dtTranDate;
                }

                Command.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                Command.Parameters["@TranType"].Value = "Write-Off Alloc";

                Command.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                Command.Parameters["@TranSubType"].Value = "";

                Command.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                Command.Parameters["@RefNo"].Value = strREFNO;

                Command.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                Command.Parameters["@BatchID"].Value = intBatchID;

                Command.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                // Here the check total follows this allocation's own amount, WriteOffAmt.
                Command.Parameters["@CheckTotal"].Value = WriteOffAmt;

                Command.Parameters.Add(new SqlParameter("@ParentClientID", SqlDbType.Int));
                Command.Parameters["@ParentClientID"].Value = intParentClientID;

                Command.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                Command.Parameters["@ClientID"].Value = intClientID;

                Command.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                Command.Parameters["@JobID"].Value = intJobID;

                Command.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                Command.Parameters["@CostCentreID"].Value = CostCentreID;

                //WriteOff has no DEBIT side
                Command.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
                Command.Parameters["@WIPDrID"].Value = 0;

                Command.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
                // The credit side points at the WIP analysis entry that this share of the
                // write-off is set against.
                Command.Parameters["@WIPCrID"].Value = WIPAnalID;

                Command.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                Command.Parameters["@NetAmount"].Value = WriteOffAmt;

                Command.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                Command.Parameters["@GrossAmount"].Value = WriteOffAmt;

                Command.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                if (strNarration.Length > 2048)
                    Command.Parameters["@Narration"].Value = strNarration.Substring(0, 2048);
                else
                    Command.Parameters["@Narration"].Value = strNarration;

                Command.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));
                Command.Parameters["@Passed"].Value = "Yes";

                Command.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
                // Uses the same sign-off rule as the write-off row: "Signed Off" or a blank status
                // gives "Yes", and any other status gives "No".
                if (CurrentStatus == "Signed Off" || CurrentStatus == "")
                    Command.Parameters["@SignedOff"].Value = "Yes";
                else
                    Command.Parameters["@SignedOff"].Value = "No";

                Command.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                Command.Parameters["@CreatedBy"].Value = UserID;

                Command.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                Command.Parameters["@CreatedOn"].Value = DateTime.Today;

                Command.ExecuteNonQuery();
                // The parameters are cleared so UpdateWIPAnalBalance gets the command without this
                // insert's parameters still attached.
                Command.Parameters.Clear();

                //Update wip analysis (on the dr side)
                if (boolRelateUser)
                {
                    // Runs only when boolRelateUser is set, on the same command, and therefore
                    // within SQLTran.
                    Functions.UpdateWIPAnalBalance(Command, WIPAnalID, WriteOffAmt, 0);
                }

                Command.Dispose();
                Command = null;
                return true;
            }
            catch (Exception e)
            {
                // Unlike InsertWriteOffData, this stores the full exception text, including the
                // stack trace, in strErrMsg only. It leaves ErrorMsg and the cursor unchanged.
                strErrMsg = e.ToString();
                Command.Dispose();
                Command = null;
                return false;
            }
        }

        /// <summary>
        /// Same allocation insert as the three-argument overload, except that the batch comes from
        /// intBatchID, which is fetched when it is still 0. After InsertWriteOffData has run, the
        /// allocation therefore lands in that write-off's batch.
        /// </summary>
        public bool InsertWriteOffAllocData(int WIPAnalID, double WriteOffAmt)
        {
            string strSQL = String.Empty;
            SqlCommand Command = null;
            try
            {
                Command = new SqlCommand("", this.Connection);
                Command.Transaction = SQLTran;

                // The lookup runs before the insert text is set. Nothing from it carries into the
                // insert, because the parameters are cleared and the command text is replaced
                // next.
                if (intBatchID == 0) intBatchID = Functions.GetMaxID(Command, "LastWriteOffBatchID");
                strSQL = "INSERT INTO WIP (TranDate, TranType, TranSubType, RefNo, BatchID, ";
                strSQL += "CheckTotal,ParentClientID, ClientID, JobID,CostCentreID, WIPDrID, WIPCrID, NetAmount, ";
                strSQL += "GrossAmount, Narration, Passed,SignedOff, CreatedBy, CreatedOn) ";
                strSQL += "Values (@TranDate, @TranType, @TranSubType, @RefNo, @BatchID, ";
                strSQL += "@CheckTotal,@ParentClientID, @ClientID, @JobID,@CostCentreID, @WIPDrID, @WIPCrID, @NetAmount, ";
                strSQL += "@GrossAmount, @Narration, @Passed,@SignedOff, @CreatedBy, @CreatedOn) ";

                Command.Parameters.Clear();
                Command.CommandText = strSQL;

                Command.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == System.Convert.ToDateTime(null))
                {
                    Command.Parameters["@TranDate"].Value = System.DBNull.Value;
                }
                else
                {
                    Command.Parameters["@TranDate"].Value = dtTranDate;
                }

                Command.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                Command.Parameters["@TranType"].Value = "Write-Off Alloc";

                Command.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                Command.Parameters["@TranSubType"].Value = "";

                Command.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                Command.Parameters["@RefNo"].Value = strREFNO;

                Command.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                Command.Parameters["@BatchID"].Value = intBatchID;

                Command.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                Command.Parameters["@CheckTotal"].Value = WriteOffAmount;

                Command.Parameters.Add(new SqlParameter("@ParentClientID", SqlDbType.Int));
                Command.Parameters["@ParentClientID"].Value = intParentClientID;

                Command.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                Command.Parameters["@ClientID"].Value = intClientID;

                Command.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                Command.Parameters["@JobID"].Value = intJobID;

                Command.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                Command.Parameters["@CostCentreID"].Value = CostCentreID;

                //WriteOff has no DEBIT side
                Command.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
                Command.Parameters["@WIPDrID"].Value = 0;

                Command.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
                Command.Parameters["@WIPCrID"].Value = WIPAnalID;

                Command.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                Command.Parameters["@NetAmount"].Value = WriteOffAmt;

                Command.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                Command.Parameters["@GrossAmount"].Value = WriteOffAmt;

                Command.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                if (strNarration.Length > 2048)
                    Command.Parameters["@Narration"].Value = strNarration.Substring(0, 2048);
                else
                    Command.Parameters["@Narration"].Value = strNarration;

                Command.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));
                Command.Parameters["@Passed"].Value = "Yes";

                Command.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
                if (CurrentStatus == "Signed Off" || CurrentStatus == "")
                    Command.Parameters["@SignedOff"].Value = "Yes";
                else
                    Command.Parameters["@SignedOff"].Value = "No";

                Command.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                Command.Parameters["@CreatedBy"].Value = UserID;

                Command.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                Command.Parameters["@CreatedOn"].Value = DateTime.Today;

                Command.ExecuteNonQuery();
                Command.Parameters.Clear();

                //Update wip analysis (on the dr side)
                if (boolRelateUser)
                {
                    // After a successful insert, the WIP analysis entry is updated on the same
                    // command when boolRelateUser is set.
                    Functions.UpdateWIPAnalBalance(Command, WIPAnalID, WriteOffAmt, 0);
                }

                Command.Dispose();
                Command = null;
                return true;
            }
            catch (Exception e)
            {
                // On failure, the error is stored and the command disposed. Any rows written
                // earlier in SQLTran are left for the caller to handle.
                strErrMsg = e.ToString();
                Command.Dispose();
                Command = null;
                return false;
            }
        }

        #region "UpdateNomAnalBalance"
        /// <summary>
        /// Re-reads the journal lines of the Sales Invoice transaction that contains journal row
        /// ID, skipping "Control" lines. It adds each line's debit and credit to its
        /// NominalAnalysis row, and then to that row's ACCHEADID row. With Reverse, it subtracts
        /// the same amounts instead.
        /// </summary>
        public bool UpdateNomAnalBalance(bool Reverse)
        {
            SqlCommand cmd = null;
            string strSQL = "";

            strSQL = "SELECT NOMINALID, DEBIT, CREDIT FROM JOURNAL ";
            // The subquery finds the TRANID of journal row ID, so every line sharing that
            // transaction is selected, not just row ID itself.
            strSQL += "WHERE TRANTYPE = @TRANTYPE AND TRANID IN(SELECT TRANID FROM JOURNAL WHERE ID=@ID AND PERIODNO <> 9999)";
            strSQL += " AND TRANSUBTYPE<>'Control'";
            cmd = new SqlCommand(strSQL, this.Connection);
            // Both the read and the later updates run inside SQLTran, so they see uncommitted
            // postings made earlier in the same transaction.
            cmd.Transaction = SQLTran;

            cmd.CommandText = strSQL;

            SqlDataReader dr = null;
            cmd.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
            cmd.Parameters["@TRANTYPE"].Value = "Sales Invoice";

            cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            cmd.Parameters["@ID"].Value = ID;

            dr = cmd.ExecuteReader();

            // The lines are copied into a DataTable, so the reader can be closed before any UPDATE
            // runs on the same connection.
            DataTable NominalTable = new DataTable();
            NominalTable.Columns.Add("NOMINALID", System.Type.GetType("System.Int32"));
            NominalTable.Columns.Add("DEBIT", System.Type.GetType("System.Decimal"));
            NominalTable.Columns.Add("CREDIT", System.Type.GetType("System.Decimal"));

            while (dr.Read())
            {
                // Values go through text parsing. A NULL DEBIT or CREDIT produces an empty string
                // and makes double.Parse throw, and nothing inside this method catches that.
                NominalTable.Rows.Add(new object[]{int.Parse(dr["NOMINALID"].ToString()),
                                                         double.Parse(dr["DEBIT"].ToString()),
                                                         double.Parse(dr["CREDIT"].ToString())});
            }
            dr.Close();

            // With no matching lines, no update is made and the method still returns true.
            if (NominalTable.Rows.Count > 0)
            {
                strSQL = "";
                // Reverse undoes an earlier posting by subtracting the same figures. For example,
                // a line with debit 100 and credit 0 lowers Debit by 100 and leaves Credit as it
                // was.
                if (Reverse)
                {
                    strSQL = "UPDATE NominalAnalysis SET Credit = Credit - @CREDIT, ";
                    strSQL += "Debit = Debit - @DEBIT WHERE ID = @ID ";
                }
                else
                {
                    strSQL = "UPDATE NominalAnalysis SET Credit = Credit + @CREDIT, ";
                    strSQL += "Debit = Debit + @DEBIT WHERE ID = @ID ";
                }

                // The three parameters are created once and reused for each row of the first pass.
                cmd.Parameters.Clear();
                cmd.CommandText = strSQL;
                cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));

                for (int i = 0; i < NominalTable.Rows.Count; i++)
                {
                    try
                    {
                        cmd.Parameters["@ID"].Value = int.Parse(NominalTable.Rows[i]["NOMINALID"].ToString());
                        cmd.Parameters["@CREDIT"].Value = double.Parse(NominalTable.Rows[i]["CREDIT"].ToString());
                        cmd.Parameters["@DEBIT"].Value = double.Parse(NominalTable.Rows[i]["DEBIT"].ToString());

                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        // A failed update returns false at once. Updates already made by this call
                        // stay in SQLTran, and this method does not undo them.
                        return false;
                    }
                }

                //Update analysis above or bring overall balances above.
                for (int j = 0; j < NominalTable.Rows.Count; j++)
                {
                    try
                    {
                        // Second pass: each line's amounts are also applied to the parent row
                        // named in the ACCHEADID column of its NominalAnalysis row. A debit of 100
                        // on nominal row 12 therefore also adds 100 to the row that row 12 points
                        // to.
                        int intAccHeadID = int.Parse(NominalTable.Rows[j]["NOMINALID"].ToString());

                        strSQL = "";
                        if (Reverse) strSQL = "UPDATE NOMINALANALYSIS SET DEBIT=DEBIT-@DEBIT, CREDIT=CREDIT-@CREDIT " +
                            "WHERE ID =(SELECT ACCHEADID FROM NOMINALANALYSIS WHERE ID=@ID)";
                        else
                            strSQL = "UPDATE NOMINALANALYSIS SET DEBIT=DEBIT+@DEBIT, CREDIT=CREDIT+@CREDIT " +
                                     "WHERE ID =(SELECT ACCHEADID FROM NOMINALANALYSIS WHERE ID=@ID)";


                        cmd.CommandText = strSQL;
                        // The parameters are rebuilt on each iteration because the command text is
                        // replaced each time.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        cmd.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
                        cmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));

                        cmd.Parameters["@ID"].Value = intAccHeadID;
                        cmd.Parameters["@CREDIT"].Value = double.Parse(NominalTable.Rows[j]["CREDIT"].ToString());
                        cmd.Parameters["@DEBIT"].Value = double.Parse(NominalTable.Rows[j]["DEBIT"].ToString());

                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            //Dispose to the object.
            dr.Close();
            // The reader was already closed after the read, so closing it here again has no
            // further effect.
            cmd.Dispose();
            cmd = null;

            return true;
        }
        #endregion

        #region "UpdateWIPBalance"
        /// <summary>
        /// Re-reads the WIP rows of type "Bill" posted under journal ID and applies each row's net
        /// amount to WIPANALYSIS: as a debit on its WIPDRID entry and as a credit on its WIPCRID
        /// entry. With Reverse, it subtracts these amounts instead.
        /// </summary>
        public bool UpdateWIPBalance(bool Reverse)
        {
            SqlCommand cmd = null;
            string strSQL = "";

            strSQL = "SELECT WIPDRID, WIPCRID, NETAMOUNT, TRANSUBTYPE FROM WIP ";
            strSQL += "WHERE TRANTYPE='Bill' AND JOURNALID=@ID";
            cmd = new SqlCommand(strSQL, this.Connection);
            cmd.Transaction = SQLTran;

            cmd.CommandText = strSQL;

            SqlDataReader dr = null;
            cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            cmd.Parameters["@ID"].Value = ID;

            // The reader is drained into WIPTable and closed before any update, because one
            // connection cannot run commands while a reader is open.
            dr = cmd.ExecuteReader();

            DataTable WIPTable = new DataTable();
            WIPTable.Columns.Add("WIPDRID", System.Type.GetType("System.Int32"));
            WIPTable.Columns.Add("WIPCRID", System.Type.GetType("System.Int32"));
            WIPTable.Columns.Add("NETAMOUNT", System.Type.GetType("System.Decimal"));

            int iWIPDRID = 0;
            int iWIPCRID = 0;
            int iWIPTemp = 0;
            double dAmount = 0;

            while (dr.Read())
            {
                iWIPDRID = int.Parse(dr["WIPDRID"].ToString());
                iWIPCRID = int.Parse(dr["WIPCRID"].ToString());
                dAmount = double.Parse(dr["NETAMOUNT"].ToString());

                // A negative amount is turned into a positive one by swapping the sides. For
                // example, WIPDRID 5, WIPCRID 8 and NETAMOUNT -40 become debit entry 8, credit
                // entry 5 and amount 40.
                if (dAmount < 0)
                {
                    iWIPTemp = iWIPDRID;
                    iWIPDRID = iWIPCRID;
                    iWIPCRID = iWIPTemp;
                    dAmount = -dAmount;
                }

                WIPTable.Rows.Add(new object[]{iWIPDRID,
                                                  iWIPCRID,
                                                  dAmount});
                // The working values are cleared before the next row is read.
                iWIPDRID = 0;
                iWIPCRID = 0;
                iWIPTemp = 0;
                dAmount = 0;
            }
            dr.Close();

            // When no Bill rows match, nothing is updated and the method returns true.
            if (WIPTable.Rows.Count > 0)
            {
                strSQL = "";
                if (Reverse)
                {
                    strSQL = "UPDATE WIPANALYSIS SET CREDIT = CREDIT - @CREDIT, ";
                    strSQL += "DEBIT = DEBIT - @DEBIT WHERE ID = @ID ";
                }
                else
                {
                    strSQL = "UPDATE WIPANALYSIS SET CREDIT = CREDIT + @CREDIT, ";
                    strSQL += "DEBIT = DEBIT + @DEBIT WHERE ID = @ID ";
                }

                // A single UPDATE that sets both columns serves both sides. The side not being
                // posted is given 0, so only one column actually changes.
                cmd.Parameters.Clear();
                cmd.CommandText = strSQL;
                cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));

                for (int i = 0; i < WIPTable.Rows.Count; i++)
                {
                    try
                    {
                        int intDrID = int.Parse(WIPTable.Rows[i]["WIPDRID"].ToString());
                        int intCrID = int.Parse(WIPTable.Rows[i]["WIPCRID"].ToString());
                        double dblDAmount = double.Parse(WIPTable.Rows[i]["NETAMOUNT"].ToString());
                        double dblCAmount = double.Parse(WIPTable.Rows[i]["NETAMOUNT"].ToString());

                        // An id of 0 means that side of the row is not posted, so no WIPANALYSIS
                        // entry is touched for it.
                        if (intDrID > 0)
                        {
                            cmd.Parameters["@ID"].Value = intDrID;
                            cmd.Parameters["@DEBIT"].Value = dblDAmount;
                            cmd.Parameters["@CREDIT"].Value = 0;
                            cmd.ExecuteNonQuery();
                        }

                        // The same amount is then credited to the other entry, so each Bill row
                        // moves its debit and credit totals by equal amounts.
                        if (intCrID > 0)
                        {
                            cmd.Parameters["@ID"].Value = intCrID;
                            cmd.Parameters["@DEBIT"].Value = 0;
                            cmd.Parameters["@CREDIT"].Value = dblCAmount;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch
                    {
                        // A failure ends the loop with false. Rows already updated by this call
                        // stay in SQLTran.
                        return false;
                    }
                }
            }

            //Dispose to the object.
            dr.Close();
            cmd.Dispose();
            cmd = null;

            return true;
        }

        /// <summary>
        /// Updates the WIP balances using the given ID as the journal.
        /// </summary>
        public bool UpdateWIPBalance(bool Reverse, int mID)
        {
            // This matches the parameterless-journal overload step for step, except that the
            // journal id to re-read comes from mID instead of the ID field.
            SqlCommand cmd = null;
            string strSQL = "";

            strSQL = "SELECT WIPDRID, WIPCRID, NETAMOUNT, TRANSUBTYPE FROM WIP ";
            strSQL += "WHERE TRANTYPE='Bill' AND JOURNALID=@ID";
            cmd = new SqlCommand(strSQL, this.Connection);
            cmd.Transaction = SQLTran;

            cmd.CommandText = strSQL;

            SqlDataReader dr = null;
            cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            // Only the Bill rows whose JOURNALID equals mID are selected.
            cmd.Parameters["@ID"].Value = mID;

            dr = cmd.ExecuteReader();

            DataTable WIPTable = new DataTable();
            WIPTable.Columns.Add("WIPDRID", System.Type.GetType("System.Int32"));
            WIPTable.Columns.Add("WIPCRID", System.Type.GetType("System.Int32"));
            WIPTable.Columns.Add("NETAMOUNT", System.Type.GetType("System.Decimal"));

            int iWIPDRID = 0;
            int iWIPCRID = 0;
            int iWIPTemp = 0;
            double dAmount = 0;

            while (dr.Read())
            {
                iWIPDRID = int.Parse(dr["WIPDRID"].ToString());
                iWIPCRID = int.Parse(dr["WIPCRID"].ToString());
                dAmount = double.Parse(dr["NETAMOUNT"].ToString());

                // Negative amounts have their sides swapped and their sign flipped, the same way
                // as in the other overload.
                if (dAmount < 0)
                {
                    iWIPTemp = iWIPDRID;
                    iWIPDRID = iWIPCRID;
                    iWIPCRID = iWIPTemp;
                    dAmount = -dAmount;
                }

                WIPTable.Rows.Add(new object[]{iWIPDRID,
                                                  iWIPCRID,
                                                  dAmount});
                iWIPDRID = 0;
                iWIPCRID = 0;
                iWIPTemp = 0;
                dAmount = 0;
            }
            dr.Close();

            if (WIPTable.Rows.Count > 0)
            {
                strSQL = "";
                if (Reverse)
                {
                    strSQL = "UPDATE WIPANALYSIS SET CREDIT = CREDIT - @CREDIT, ";
                    strSQL += "DEBIT = DEBIT - @DEBIT WHERE ID = @ID ";
                }
                else
                {
                    strSQL = "UPDATE WIPANALYSIS SET CREDIT = CREDIT + @CREDIT, ";
                    strSQL += "DEBIT = DEBIT + @DEBIT WHERE ID = @ID ";
                }

                cmd.Parameters.Clear();
                cmd.CommandText = strSQL;
                cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));

                for (int i = 0; i < WIPTable.Rows.Count; i++)
                {
                    try
                    {
                        int intDrID = int.Parse(WIPTable.Rows[i]["WIPDRID"].ToString());
                        int intCrID = int.Parse(WIPTable.Rows[i]["WIPCRID"].ToString());
                        double dblDAmount = double.Parse(WIPTable.Rows[i]["NETAMOUNT"].ToString());
                        double dblCAmount = double.Parse(WIPTable.Rows[i]["NETAMOUNT"].ToString());

                        // Each side is updated only when its id is above 0, so a one-sided Bill
                        // row changes a single WIPANALYSIS entry.
                        if (intDrID > 0)
                        {
                            cmd.Parameters["@ID"].Value = intDrID;
                            cmd.Parameters["@DEBIT"].Value = dblDAmount;
                            cmd.Parameters["@CREDIT"].Value = 0;
                            cmd.ExecuteNonQuery();
                        }

                        if (intCrID > 0)
                        {
                            cmd.Parameters["@ID"].Value = intCrID;
                            cmd.Parameters["@DEBIT"].Value = 0;
                            cmd.Parameters["@CREDIT"].Value = dblCAmount;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            //Dispose to the object.
            dr.Close();
            cmd.Dispose();
            cmd = null;

            return true;
        }
        #endregion

        /// <summary>
        /// Fills WipIDs with the Time, Expense and Journal WIP rows of one client, and of one job
        /// as well when intJob is above 0. Each entry is written as the row id followed by a
        /// two-letter type code.
        /// </summary>
        private void GetBatchWIPID(int intClient, int intJob)
        {
            string strSQL = "SELECT ID, TRANTYPE FROM WIP WHERE TRANTYPE IN('Time','Expense','Journal') " +
                            "AND CLIENTID = @CLIENTID ";
            // A job filter of 0 or less leaves the job out of the query, so every job of the
            // client is included.
            if (intJob > 0)
                strSQL += "AND JOBID=@JOBID";

            // The connection is opened here if it is closed, because this method can run outside
            // the posting transaction.
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }

            // No transaction is attached, so this query sees only data other sessions can read.
            // This works only while no SQLTran is open on the connection.
            SqlCommand Command = new SqlCommand(strSQL, this.Connection);

            Command.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
            Command.Parameters["@CLIENTID"].Value = intClient;

            Command.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
            // @JOBID is always supplied. When the job filter is omitted, the query text simply
            // does not refer to it.
            Command.Parameters["@JOBID"].Value = intJob;

            try
            {
                SqlDataReader dr = null;
                dr = Command.ExecuteReader();

                // WipIDs is cleared only after the query has started, so a failed query leaves the
                // previous entries in place.
                WipIDs.Clear();
                while (dr.Read())
                {
                    int iID = Convert.ToInt32(dr["ID"].ToString());
                    string ITYPE = dr["TRANTYPE"].ToString();
                    // Each type becomes a short code appended to the id. For example, Time row 123
                    // becomes "123TS", Expense row 7 becomes "7OL" and Journal row 9 becomes
                    // "9JN".
                    if (ITYPE == "Time") ITYPE = "TS";
                    if (ITYPE == "Expense") ITYPE = "OL";
                    if (ITYPE == "Journal") ITYPE = "JN";
                    WipIDs.Add(iID.ToString() + ITYPE);
                }
                dr.Close();

                Command.Dispose();
                Command = null;
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // Only SqlException is caught. The error text is stored and the connection closed,
                // and the method returns without any result flag.
                Cursor.Current = Cursors.Default;
                strErrMsg = e.Message;
                this.Connection.Close();
                Command.Dispose();
                Command = null;
            }
        }

    }
}
