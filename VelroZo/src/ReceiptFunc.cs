/*
 * Database helpers for the Receipt form that read and update JOURNAL and WIP rows and remove this
 * computer's entry from USERLOCK. Releaselock and GetBatchRecord build their own commands, while
 * the other query methods take the caller's SqlCommand, clear its parameters and reuse it, so they
 * run on whatever connection and transaction that command carries. SaveControlRecords creates one
 * such command bound to SaveTran and hands it to InsertCostCentreControlReceipt for each row of
 * tblCostCentreControl, so CreateDataTable has to have built that table beforehand. Caught
 * database errors are reported by a return value of false or 0, with the text kept in ErrorMsg or
 * strErrMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace VelroZo
{
    public partial class Receipt
    {
        /// <summary>
        /// Deletes the USERLOCK row whose MachineName is this computer's name and whose LockItem is
        /// the code and number joined by a colon. Returns true once the DELETE has run, even if no
        /// row matched, and false with ErrorMsg set on any exception.
        /// </summary>
        public bool Releaselock(string LockCode, string LockUNO)
        {
            string strSQLComm;
            string strItem;
            SqlCommand sqlComm = null;
            try
            {

                // Only LockCode is trimmed, so spaces around LockUNO stay in the key: for example,
                // " REC " and "42" give "REC:42", but "REC" and " 42" give "REC: 42".
                strItem = LockCode.Trim() + ":" + LockUNO.ToString();
                strSQLComm = "DELETE FROM USERLOCK WHERE MachineName = @MachineName AND ";
                strSQLComm += "LockItem = @LockItem ";

                if (Connection.State != ConnectionState.Closed) { Connection.Close(); }
                sqlComm = new SqlCommand(strSQLComm, sqlConn);

                sqlComm.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                sqlComm.Parameters["@MachineName"].Value = GetMachineName();

                sqlComm.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
                sqlComm.Parameters["@LockItem"].Value = strItem;

                sqlComm.Connection.Open();
                sqlComm.ExecuteNonQuery();

                sqlComm.Dispose();
                Connection.Close();
                return true;

            }
            catch (Exception ex)
            {
                // The command is disposed only if it was created, and Connection is closed only
                // when it is Open, so a failure before the command exists still returns false
                // without a second exception.
                if (sqlComm != null) { sqlComm.Dispose(); }
                this.ErrorMsg = ex.ToString();
                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }
                return false;
            }

        }
        /// <summary>
        /// Supplies the owner key that Releaselock matches against USERLOCK.MachineName. It returns
        /// Environment.MachineName trimmed, or an empty string if an exception is thrown.
        /// </summary>
        public string GetMachineName()
        {
            try
            {
                String hostName = System.Net.Dns.GetHostName();
                String computerName = System.Environment.MachineName;

                return computerName.Trim();

            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Builds a new, empty tblCostCentreControl with integer COSTID and JOBID columns and
        /// double GROSS, DISCOUNT and ALLOCATION columns. The column order matters because
        /// SaveControlRecords adds its default row by position.
        /// </summary>
        private void CreateDataTable()
        {
            tblCostCentreControl = new DataTable();
            tblCostCentreControl.Columns.Add("COSTID", System.Type.GetType("System.Int32"));
            tblCostCentreControl.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
            tblCostCentreControl.Columns.Add("GROSS", System.Type.GetType("System.Double"));
            tblCostCentreControl.Columns.Add("DISCOUNT", System.Type.GetType("System.Double"));
            tblCostCentreControl.Columns.Add("ALLOCATION", System.Type.GetType("System.Double"));

        }
        /// <summary>
        /// Writes one control record per table row through InsertCostCentreControlReceipt, using a
        /// single command bound to SaveTran. The caller therefore needs the connection open and the
        /// transaction begun. Because the table is disposed at the end, CreateDataTable has to run
        /// again before the next save.
        /// </summary>
        public void SaveControlRecords()
        {

            SqlCommand objSQlComm = new SqlCommand(" ", this.Connection);
            objSQlComm.Transaction = SaveTran;

            // When no rows were collected, AdjustHeaderControlRecords gets a chance to fill the
            // table. If it is still empty, the next check adds a default row, so at least one
            // control record is written.
            if (tblCostCentreControl.Rows.Count == 0)
            {
                AdjustHeaderControlRecords();
            }
            if (tblCostCentreControl.Rows.Count == 0)
            {
                // The values follow the column order: intDefaultCostID goes into COSTID, and
                // JOBID, GROSS, DISCOUNT and ALLOCATION are all zero.
                tblCostCentreControl.Rows.Add(intDefaultCostID, 0, 0, 0, 0);
            }

            double dblGross =0;
            double dblDisc =0;
            double dblAllocAmt =0;
            double dblPrevAllocAmt =0;

            foreach (DataRow dr in tblCostCentreControl.Rows)
            {
                double dblCreditGross = 0;
                double dblCreditDisc = 0;

                double dblAmt = 0;
                int intCostIDAdj = 0;
                int intJOBID = 0;

                // A DBNull cell converts to an empty string, so null cells keep their zero default
                // instead of being passed to the conversion helper.
                if (dr["GROSS"].ToString() != "") dblCreditGross = SetDoubleValue(dr["GROSS"]);
                if (dr["DISCOUNT"].ToString() != "") dblCreditDisc = SetDoubleValue(dr["DISCOUNT"]);
                if (dr["ALLOCATION"].ToString() != "")
                {
                    dblAmt = SetDoubleValue(dr["ALLOCATION"]);
                    // dblAllocAmount is overwritten on every pass, so after the loop it holds the
                    // allocation of the last row with a non-empty ALLOCATION.
                    dblAllocAmount = dblAmt;
                }
                if (dr["COSTID"].ToString() != "") intCostIDAdj = SetIntegerValue(dr["COSTID"]);
                if (dr["JOBID"].ToString() != "") intJOBID = SetIntegerValue(dr["JOBID"]);


                // The amounts are passed as gross, then allocation, then discount, which swaps the
                // table's DISCOUNT/ALLOCATION column order.
                InsertCostCentreControlReceipt(objSQlComm, dblCreditGross, dblAmt, dblCreditDisc, intCostIDAdj, intJOBID);
               
            }
            tblCostCentreControl.Dispose();

        }
        /// <summary>
        /// Reads TRANID for the JOURNAL row with the given ID on the caller's command, so it sees
        /// that command's transaction. It returns 0 when no row matches, when the value is empty,
        /// or on a SqlException, whose message goes to strErrMsg. If several rows match, the last
        /// one read wins.
        /// </summary>
        public int GetMasterTranID(SqlCommand objSQlComm, int MasterControlID)
        {
            // The shared command still holds the parameters of the previous statement, so they are
            // cleared before new ones are added.
            objSQlComm.Parameters.Clear();
            int intTranID = 0;

            Cursor.Current = Cursors.WaitCursor;
            string strSQLComm = "SELECT  TRANID FROM JOURNAL WHERE ID=@ID ";

            objSQlComm.CommandText = strSQLComm;
            objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSQlComm.Parameters["@ID"].Value = MasterControlID;

            try
            {
                SqlDataReader objsqlDR = null;
                objsqlDR = objSQlComm.ExecuteReader();
                while (objsqlDR.Read())
                {
                    if (objsqlDR["TRANID"].ToString() == "")
                    { intTranID = 0; }
                    else
                    {
                        intTranID = SetIntegerValue(objsqlDR["TRANID"].ToString());
                    }
                }
                // The reader is closed before the shared command is used again, because a
                // SqlConnection allows only one open reader unless MARS is enabled.
                objsqlDR.Close();
                Cursor.Current = Cursors.Default;

                return intTranID;

            }
            catch (SqlException e)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = e.Message;
                return intTranID;
            }
        }
        /// <summary>
        /// Returns COSTCENTREID from the WIP rows for the given journal, client and job. Rows of
        /// type "Sales Credit Note" or "Bill" count only when their subtype is "Bills Raised"; rows
        /// of any other type always count. The last counted row wins: rows (Bill, Other, 5) then
        /// (Payment, x, 7) give 7, and so does the reverse order, because the Bill row is skipped.
        /// </summary>
        public int GetWIPCostCentre(SqlCommand objSQlComm, int JID,int Client,int Job, string AdjType)
        {
            objSQlComm.Parameters.Clear();
            int intGetCostCentreID = 0;

            Cursor.Current = Cursors.WaitCursor;
            string strSQLComm = "SELECT  TRANTYPE, TRANSUBTYPE, COSTCENTREID FROM WIP WHERE JOURNALID=@JOURNALID AND CLIENTID = @CLIENTID AND JOBID = @JOBID ";

            objSQlComm.CommandText = strSQLComm;
            objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
            objSQlComm.Parameters["@JOURNALID"].Value = JID;

            objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
            objSQlComm.Parameters["@CLIENTID"].Value = Client;

            objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
            objSQlComm.Parameters["@JOBID"].Value = Job;


            try
            {
                SqlDataReader objsqlDR = null;
                objsqlDR = objSQlComm.ExecuteReader();
                while (objsqlDR.Read())
                {
                    if (objsqlDR["TRANTYPE"].ToString() == "Sales Credit Note" || objsqlDR["TRANTYPE"].ToString() == "Bill")
                    {
                        if (objsqlDR["TRANSUBTYPE"].ToString() == "Bills Raised")
                        {
                            if (objsqlDR["COSTCENTREID"].ToString() == "")
                            { intGetCostCentreID = 0; }
                            else
                            {
                                intGetCostCentreID = SetIntegerValue(objsqlDR["COSTCENTREID"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // A counted row with an empty COSTCENTREID resets the result to 0, even if
                        // an earlier row had set a value.
                        if (objsqlDR["COSTCENTREID"].ToString() == "")
                        { intGetCostCentreID = 0; }
                        else
                        {
                            intGetCostCentreID = SetIntegerValue(objsqlDR["COSTCENTREID"].ToString());
                        }
                    }
                }
                objsqlDR.Close();
                Cursor.Current = Cursors.Default;

                return intGetCostCentreID;

            }
            catch (SqlException e)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = e.Message;
                return intGetCostCentreID;
            }
        }
        /// <summary>
        /// Shifts the Receipt/Control journal row for this transaction and cost centre by the
        /// difference between the new and previous amounts instead of overwriting it. For example,
        /// an allocation of 150 after a previous 100 adds 50, and 80 after 100 subtracts 20. It
        /// returns true even when no row matches.
        /// </summary>
        private bool UpdatePreviousReceiptControl(SqlCommand objSQlComm, int TranID, int CostID, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQLComm = "UPDATE JOURNAL SET " +
                                    " ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, "+
                                    " DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT " +
                                    "WHERE TRANID = @TRANID AND COSTCENTREID = @COSTCENTREID AND TRANTYPE = 'Receipt' AND TRANSUBTYPE = 'Control'";

                objSQlComm.CommandText = strSQLComm;

                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));

                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));

                // Both deltas are computed as doubles and sent as Decimal parameters, so the
                // database adds them to the stored totals.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dbldisc - dblPrevDisc;
                objSQlComm.Parameters["@TRANID"].Value = TranID;
                objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;


                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Ex)
            {
                this.ErrorMsg = Ex.ToString();
                // On failure the caller's shared command is disposed here, not just reported,
                // before false is returned.
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Applies the same delta update as UpdatePreviousReceiptControl, but TRANTYPE comes from
        /// AdjType, so one routine adjusts the Control row of whichever transaction type the caller
        /// names.
        /// </summary>
        private bool UpdateInvoiceControl(SqlCommand objSQlComm, int TranID, int CostID, double dblAllocAmt, double dblPrevAllocAmt , double dbldisc, double dblPrevDisc, string AdjType)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQLComm = "UPDATE JOURNAL SET " +
                                    " ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, "
                                    + " DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT " +
                                    "WHERE TRANID = @TRANID AND COSTCENTREID = @COSTCENTREID AND TRANTYPE = @TRANTYPE AND TRANSUBTYPE = 'Control'";

                objSQlComm.CommandText = strSQLComm;

                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));

                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt ;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dbldisc - dblPrevDisc;
                objSQlComm.Parameters["@TRANID"].Value = TranID;
                objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;
                // AdjType has to match the stored TRANTYPE exactly; otherwise no row is updated
                // and the method still returns true.
                objSQlComm.Parameters["@TRANTYPE"].Value = AdjType;

                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Ex)
            {
                this.ErrorMsg = Ex.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Counts the current-year (YEARFLAG 'C') Receipt "Master Control" journal rows whose DOCNO
        /// equals strDocNo. It uses its own command on this.Connection, opening the connection if
        /// it is Closed and leaving it open on success. On a SqlException it closes the connection,
        /// stores the message and returns 0.
        /// </summary>
        public int GetBatchRecord()
        {
            int intGetRec = 0;

            Cursor.Current = Cursors.WaitCursor;
            string strSQLComm = "SELECT  Count(*) AS TOTREC FROM JOURNAL " +
                "WHERE TRANTYPE = 'Receipt' "+
                " AND DOCNO = @DOCNO "+
                "AND TRANSUBTYPE = 'Master Control' "+
                "AND YEARFLAG = 'C'";

            SqlCommand objSQlComm = new SqlCommand(strSQLComm, this.Connection);
            objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
            objSQlComm.Parameters["@DOCNO"].Value = strDocNo;

            try
            {
                if (this.Connection.State == ConnectionState.Closed) { this.Connection.Open(); }

                SqlDataReader objsqlDR = null;
                objsqlDR = objSQlComm.ExecuteReader();
                while (objsqlDR.Read())
                {
                    // COUNT(*) always returns exactly one row, so the loop runs once, and the
                    // empty check only guards the integer conversion.
                    if (objsqlDR["TOTREC"].ToString() == "")
                    { intGetRec = 0; }
                    else
                    {
                        intGetRec = SetIntegerValue(objsqlDR["TOTREC"].ToString());
                    }
                }
                objsqlDR.Close();
                objSQlComm.Dispose();
                Cursor.Current = Cursors.Default;

                return intGetRec;

            }
            catch (SqlException e)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = e.Message;
                this.Connection.Close();
                objSQlComm.Dispose();
                return intGetRec;
            }
        }
    }

}
