/*
 * Keeps fees-journal allocations and the allocated figures derived from them in step across the
 * ALLOCATION, WIP and JOURNAL tables. Every statement runs through a caller's SqlCommand, or one
 * built on the shared Connection, inside the open SQLTran transaction. The three allocation
 * helpers check for, add to, or insert an ALLOCATION row keyed by document, adjustment, client and
 * job; on a SqlException each stores the text in ErrorMsg, rolls SQLTran back, disposes the
 * command and returns false. The header lookups read dtblHeaderTable by client and job.
 * UpdateAllocatedAmount can reverse WIP allocations and gathers per-bill totals, and
 * UpdateAllocatedAmtInControl spreads each bill's Master Control allocation over its Control
 * journal rows.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class FeesJournal
    {
        #region UpdateAllocatedAmtToControl
        /// <summary>
        /// Returns true when at least one 'Fees Journal' ALLOCATION row matches all four keys,
        /// otherwise false. Only whether a row exists matters; no column values are read. A
        /// SqlException also returns false, but by then the transaction has already been rolled
        /// back.
        /// </summary>
        private bool CheckAllocationExist(SqlCommand objSQlComm, int intDocID, int intAdjID, int Clientid, int Jobid)
        {
            // The command is shared between statements, so the previous statement's parameters are
            // cleared before this statement's four are added.
            objSQlComm.Parameters.Clear();
            try
            {
                bool blnFound = false;
                String strSelectCmd = "SELECT * FROM ALLOCATION " +
                                      " WHERE ADJTRANTYPE = 'Fees Journal' " +
                                      " AND DOCID = @DOCID" +
                                      " AND ADJID = @ADJID" +
                                      " AND CLIENTID = @CLIENTID" +
                                      " AND JOBID = @JOBID";
                objSQlComm.CommandText = strSelectCmd;
                objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));

                objSQlComm.Parameters["@DOCID"].Value = intDocID;
                objSQlComm.Parameters["@ADJID"].Value = intAdjID;
                objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
                objSQlComm.Parameters["@JOBID"].Value = Jobid;

                SqlDataReader dr = null;
                dr = objSQlComm.ExecuteReader();

                // The loop only drains the reader. Any row sets the flag, and zero rows leave it
                // false.
                while (dr.Read())
                {
                    blnFound = true;
                }
                // The reader must be closed before the same command or connection can run another
                // statement.
                dr.Close();
                return blnFound;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                // A false return after this point means SQLTran is no longer usable, so a caller
                // must not continue the same transaction.
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Adds dblAllocationAmt to the stored AMOUNT but replaces DISCOUNT outright. Example: a
        /// stored row with AMOUNT 100 and DISCOUNT 5, updated with 40 and 2, becomes AMOUNT 140 and
        /// DISCOUNT 2. Returns true on success and false after a SqlException, once the rollback
        /// has run.
        /// </summary>
        private bool UpdateAllocation(SqlCommand objSQlComm, int intDocID, int intAdjID, double dblAllocationAmt, double dblDiscountAmt, int Clientid, int Jobid)
        {
            // When both amounts are exactly zero, the method does nothing and reports success. A
            // negative amount is not skipped; it lowers AMOUNT.
            if (dblAllocationAmt == 0 && dblDiscountAmt == 0) return true;
            objSQlComm.Parameters.Clear();
            try
            {
                String strUpdateCmd = "UPDATE ALLOCATION SET AMOUNT = AMOUNT + @AMOUNT, DISCOUNT = @DISCOUNT " +
                                    " WHERE ADJTRANTYPE = 'Fees Journal' " +
                                    " AND DOCID = @DOCID" +
                                    " AND ADJID = @ADJID" +
                                    " AND CLIENTID = @CLIENTID" +
                                    " AND JOBID = @JOBID";
                objSQlComm.CommandText = strUpdateCmd;
                objSQlComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));

                // The double values go into Decimal parameters, and ADO.NET converts them when the
                // statement runs.
                objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
                objSQlComm.Parameters["@DOCID"].Value = intDocID;
                objSQlComm.Parameters["@ADJID"].Value = intAdjID;
                objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
                objSQlComm.Parameters["@JOBID"].Value = Jobid;
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Inserts one 'Fees Journal' ALLOCATION row against document intDocID. This overload has
        /// no adjustment-id parameter: ADJID comes from the intID field, ADJTRANDATE from
        /// dtTranDate, and both audit user columns from intUserID.
        /// </summary>
        private bool InsertToAllocation(SqlCommand objSQlComm, int intDocID, string strDocTranType, DateTime dtDocTranDate, double dblAllocationAmt, double dblDiscountAmt,
                                        int Clientid, int Jobid)
        {
            // As in UpdateAllocation, a zero amount with a zero discount writes nothing and
            // returns true.
            if (dblAllocationAmt == 0 && dblDiscountAmt == 0) return true;
            objSQlComm.Parameters.Clear();
            try
            {
                string strInsertCmd = "INSERT INTO ALLOCATION(DOCID, DOCTRANTYPE, DOCTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, ";
                strInsertCmd += "AMOUNT, DISCOUNT, CLIENTID, JOBID, ";
                strInsertCmd += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strInsertCmd += " VALUES ";
                strInsertCmd += "(@DOCID, @DOCTRANTYPE, @DOCTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, ";
                strInsertCmd += "@AMOUNT, @DISCOUNT, @CLIENTID, @JOBID, ";
                strInsertCmd += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                objSQlComm.CommandText = strInsertCmd;

                objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCTRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCTRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters["@DOCID"].Value = intDocID;
                objSQlComm.Parameters["@DOCTRANTYPE"].Value = strDocTranType;
                objSQlComm.Parameters["@DOCTRANDATE"].Value = dtDocTranDate;
                // ADJID is the form's current intID, so this overload only suits allocations made
                // by the journal currently loaded.
                objSQlComm.Parameters["@ADJID"].Value = intID;
                objSQlComm.Parameters["@ADJTRANTYPE"].Value = "Fees Journal";
                objSQlComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
                objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
                objSQlComm.Parameters["@JOBID"].Value = Jobid;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                // DateTime.Now is read once for each column, so CREATEDON and LASTCHANGEDON can
                // differ by a few ticks. Both hold local time.
                objSQlComm.Parameters["@CREATEDON"].Value = System.DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;

                objSQlComm.ExecuteNonQuery();

                return true;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }
        #endregion
        /// <summary>
        /// Returns the zero-based position of the first row whose COSTID equals CostID. A null
        /// table or no match gives -1. Example: with COSTID values 7, 9, 9 and CostID 9, the result
        /// is 1. A DBNull COSTID becomes an empty string, and Convert.ToInt32 throws on it.
        /// </summary>
        private int GetDataIndex(DataTable dbtbl, int CostID)
        {
            int intReturnValue = -1;
            int intCount = 0;

            if (dbtbl == null) return intReturnValue;
            foreach (DataRow drSumFields in dbtbl.Rows)
            {
                if (Convert.ToInt32(drSumFields["COSTID"].ToString()) == CostID) return intCount;
                intCount++;
            }
            return intReturnValue;
        }

        /// <summary>
        /// Scans dtblHeaderTable for the first row with this client and job. It returns that row's
        /// COSTCENTREID, or 0 when the cost centre is blank. Since 0 is also returned when no row
        /// matches, callers cannot tell the two cases apart.
        /// </summary>
        private int GetHeaderCostCentre(int intClient, int intJob)
        {
            int intHeaderCostCentre = 0;

            foreach (DataRow dRow in dtblHeaderTable.Rows)
            {
                if (Convert.ToInt32(dRow["CLIENTID"]) == intClient && Convert.ToInt32(dRow["JOBID"]) == intJob) // For that Client and Job
                {
                    // DBNull.ToString() yields an empty string, so this test catches a null cost
                    // centre before the conversion.
                    if (dRow["COSTCENTREID"].ToString() != "")
                        intHeaderCostCentre = Convert.ToInt32(dRow["COSTCENTREID"]);
                    return intHeaderCostCentre;
                }
            }

            return intHeaderCostCentre;
        }

        private double GetHeaderAllocation(int intClient, int intJob)
        {
            double dblHeaderAllocation = 0;

            foreach (DataRow dRow in dtblHeaderTable.Rows)
            {
                if (Convert.ToInt32(dRow["CLIENTID"]) == intClient && Convert.ToInt32(dRow["JOBID"]) == intJob) // For that Client and Job
                {
                    dblHeaderAllocation = Convert.ToDouble(dRow["ALLOCATED"]);
                    return dblHeaderAllocation;
                }
            }

            return dblHeaderAllocation;
        }

        /// <summary>
        /// Same lookup as GetHeaderCostCentre, applied to AMOUNT. A blank amount or a missing
        /// client/job row both give 0.
        /// </summary>
        private double GetHeaderAmount(int intClient, int intJob)
        {
            double dblHeaderAmount = 0;

            foreach (DataRow dRow in dtblHeaderTable.Rows)
            {
                if (Convert.ToInt32(dRow["CLIENTID"]) == intClient && Convert.ToInt32(dRow["JOBID"]) == intJob) // For that Client and Job
                {
                    if (dRow["AMOUNT"].ToString() != "")
                        dblHeaderAmount = Convert.ToDouble(dRow["AMOUNT"]);
                    return dblHeaderAmount;
                }
            }

            return dblHeaderAmount;
        }

        /// <summary>
        /// Same insert as the other InsertToAllocation, except ADJID comes from the intAdjID
        /// argument instead of the intID field. The two overloads differ only in that argument, so
        /// the compiler picks by parameter count.
        /// </summary>
        private bool InsertToAllocation(SqlCommand objSQlComm, int intDocID, int intAdjID, string strDocTranType, DateTime dtDocTranDate, double dblAllocationAmt, double dblDiscountAmt,
                                        int Clientid, int Jobid)
        {
            if (dblAllocationAmt == 0 && dblDiscountAmt == 0) return true;
            objSQlComm.Parameters.Clear();
            try
            {
                string strInsertCmd = "INSERT INTO ALLOCATION(DOCID, DOCTRANTYPE, DOCTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, ";
                strInsertCmd += "AMOUNT, DISCOUNT, CLIENTID, JOBID, ";
                strInsertCmd += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strInsertCmd += " VALUES ";
                strInsertCmd += "(@DOCID, @DOCTRANTYPE, @DOCTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, ";
                strInsertCmd += "@AMOUNT, @DISCOUNT, @CLIENTID, @JOBID, ";
                strInsertCmd += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                objSQlComm.CommandText = strInsertCmd;

                objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCTRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCTRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters["@DOCID"].Value = intDocID;
                objSQlComm.Parameters["@DOCTRANTYPE"].Value = strDocTranType;
                objSQlComm.Parameters["@DOCTRANDATE"].Value = dtDocTranDate;
                // Here the adjustment id is the caller's value. ADJTRANDATE still comes from the
                // form's dtTranDate.
                objSQlComm.Parameters["@ADJID"].Value = intAdjID;
                objSQlComm.Parameters["@ADJTRANTYPE"].Value = "Fees Journal";
                objSQlComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
                objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
                objSQlComm.Parameters["@JOBID"].Value = Jobid;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = System.DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;

                objSQlComm.ExecuteNonQuery();

                return true;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }
        #region Update Alloc Amt in Main table
        /// <summary>
        /// Works inside the open SQLTran on Connection and reads the allocations whose AdjID is
        /// intID. With mMode "Delete" it first removes each allocated amount from the matching WIP
        /// 'Bills Raised' row. It then builds in-memory tables: per-bill allocation totals tagged
        /// 'Master Control', and the WIP figures for each control cost centre tagged 'Control'.
        /// </summary>
        public void UpdateAllocatedAmount(string mMode)
        {
            SqlCommand objCommand = new SqlCommand("", Connection);
            // A command on a connection with a pending local transaction must be given that
            // transaction, or ADO.NET refuses to execute it.
            objCommand.Transaction = SQLTran;

            objCommand.Parameters.Clear();
            String commandText = "";

            #region Update JobWip - Alloc Amt based on Allocation Table ID = @ID
            // strFromPosting decides whether this run reads the currency-adjustment allocations or
            // the fees-journal allocations for the same AdjID.
            if (strFromPosting == "Currency Adjustment")
            {
                commandText = "SELECT DocID, ClientID, JobID, AdjTranType, AdjID, Amount, Discount ";
                commandText += "FROM Allocation WHERE AdjTranType = 'Currency Adjustment' and AdjID=@ID";
            }
            else
            {
                commandText = "SELECT DocID, ClientID, JobID, AdjTranType, AdjID, Amount, Discount ";
                commandText += "FROM Allocation WHERE AdjTranType = 'Fees Journal' and AdjID=@ID";
            }

            objCommand.CommandText = commandText;
            objCommand.CommandText = commandText;

            objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objCommand.Parameters["@ID"].Value = intID;
            SqlDataReader dr = null;
            dr = objCommand.ExecuteReader();

            // The rows are buffered here because the reader has to close before the update
            // statements below can use the same command. Discount is selected but not copied into
            // this table.
            System.Data.DataTable dbtbl = new System.Data.DataTable();
            dbtbl.Columns.Add("DOCID", System.Type.GetType("System.Int32"));
            dbtbl.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
            dbtbl.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
            dbtbl.Columns.Add("ADJTRANTYPE", System.Type.GetType("System.String"));
            dbtbl.Columns.Add("AMOUNT", System.Type.GetType("System.Decimal"));

            while (dr.Read())
            {
                // The values pass through ToString before conversion, so a NULL DocID, ClientID,
                // JobID or Amount becomes an empty string and makes the conversion throw.
                dbtbl.Rows.Add(new object[]{Convert.ToInt32(dr["DOCID"].ToString()), Convert.ToInt32(dr["CLIENTID"].ToString()), Convert.ToDouble(dr["JOBID"].ToString()),
                                            dr["ADJTRANTYPE"].ToString(), Convert.ToDouble(dr["AMOUNT"].ToString())});
            }
            dr.Close();

            // In this branch, WIP rows are keyed by JournalID = the allocation's DOCID plus client
            // and job. Example: AllocAmount 300, GrossAmount 1000 and an allocation of 120 leave
            // AllocAmount 180 and Balance 820.
            if (mMode == "Delete")
            {
                foreach (DataRow drAlloc in dbtbl.Rows)
                {
                    commandText = "UPDATE WIP SET AllocAmount = (AllocAmount-@AllocAmt), ";
                    // In SQL Server every right-hand side of an UPDATE SET reads the pre-update
                    // row, so Balance here subtracts @AllocAmt itself from the old AllocAmount.
                    commandText += "Balance = (GrossAmount-(AllocAmount-@AllocAmt)),";
                    commandText += "AllocDisc = (AllocDisc-@Discount) Where JournalID = @ID ";
                    commandText += "AND ClientID = @ClientID AND JobID = @JobID AND ";
                    commandText += "TranSubType = 'Bills Raised' ";

                    objCommand.CommandText = commandText;
                    objCommand.Parameters.Clear();
                    objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                    objCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    objCommand.Parameters.Add(new SqlParameter("@AllocAmt", SqlDbType.Float));
                    objCommand.Parameters.Add(new SqlParameter("@Discount", SqlDbType.Float));
                    objCommand.Parameters["@ID"].Value = Convert.ToInt32(drAlloc["DOCID"].ToString());
                    objCommand.Parameters["@ClientID"].Value = Convert.ToInt32(drAlloc["CLIENTID"].ToString()); ;
                    objCommand.Parameters["@JobID"].Value = Convert.ToInt32(drAlloc["JOBID"].ToString()); ;
                    // The discount to remove is fixed at 0, so AllocDisc keeps its value in this
                    // branch.
                    objCommand.Parameters["@Discount"].Value = 0;
                    objCommand.Parameters["@AllocAmt"].Value = Convert.ToDouble(drAlloc["Amount"]);
                    // Any exception from one WIP update is swallowed, and the loop goes on with
                    // the next allocation row.
                    try
                    {
                        objCommand.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                }
            }
            #endregion

            #region Update WIP - Alloc Amt based on Allocation Table
            objCommand.Parameters.Clear();
            // Totals Amount+Discount and Discount per bill, over every 'Bill' or 'Fees Journal'
            // allocation of each bill this adjustment touches, not just this adjustment's own
            // rows. Example: a bill with allocations (100, 5) and (40, 0) gives AllocAmt 145 and
            // DiscAmt 5.
            commandText = "SELECT DocID, SUM(Amount+Discount) AS AllocAmt, SUM(Discount) As DiscAmt ";
            commandText += "FROM Allocation WHERE DocTranType IN('Bill','Fees Journal') and DocID IN(SELECT DOCID FROM ALLOCATION WHERE AdjID = @ID) Group By DocID";
            objCommand.CommandText = commandText;

            objCommand.Parameters.Clear();
            objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objCommand.Parameters["@ID"].Value = intID;

            // Rows added here are tagged 'Master Control' and hold the bill id and its totals. The
            // loop below adds 'Control' rows to the same table.
            System.Data.DataTable dbMasterAllocTable = new System.Data.DataTable(); ;
            dbMasterAllocTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
            dbMasterAllocTable.Columns.Add("RecType", System.Type.GetType("System.String"));
            dbMasterAllocTable.Columns.Add("AllocAmount", System.Type.GetType("System.Double"));
            dbMasterAllocTable.Columns.Add("DiscAmount", System.Type.GetType("System.Double"));
            dr = objCommand.ExecuteReader();
            int intID1 = 0;
            while (dr.Read())
            {
                intID1 = Convert.ToInt32(dr["DocID"]);
                dbMasterAllocTable.Rows.Add(new object[] { intID1, "Master Control", 
                                                            Convert.ToDouble(dr["AllocAmt"]),
                                                            Convert.ToDouble(dr["DiscAmt"])});
            }
            dr.Close();
            
            System.Data.DataTable dbtblMasterTable = new System.Data.DataTable("TEMPTABLE");
            // The loop walks a copy because rows are added to dbMasterAllocTable inside it.
            // Changing the collection being enumerated would throw InvalidOperationException.
            dbtblMasterTable = dbMasterAllocTable.Copy();
            foreach (DataRow drTemp in dbtblMasterTable.Rows)
            {
                int intTranID = 0;
                String sTranType = "";
                intID1 = Convert.ToInt32(drTemp["ID"].ToString());

                #region Select from Journal where ID based on Master Control and get TRANID and TRANTYPE
                // Reads the bill's TranID and TranType. If several rows matched, the last one
                // would win. If none match, TranID stays 0 and TranType stays empty, and the
                // lookups below then find nothing.
                objCommand.Parameters.Clear();
                commandText = "SELECT TranID, TranType FROM Journal Where ID = @ID";
                objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objCommand.Parameters["@ID"].Value = intID1;
                objCommand.CommandText = commandText;
                dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    intTranID = Convert.ToInt32(dr["TranID"]);
                    sTranType = dr["TRANTYPE"].ToString();
                }
                dr.Close();
                #endregion
                #region Select from Wip based on Journalid, Trantype & TranSubtype
                objCommand.Parameters.Clear();
                commandText = "SELECT CostCentreID, AllocAmount, AllocDisc FROM WIP Where JournalID = @JournalID ";
                commandText += "AND TranType = @TranType AND TranSubType = 'Bills Raised' ";
                objCommand.CommandText = commandText;
                objCommand.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
                objCommand.Parameters["@JournalID"].Value = intID1;
                objCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                // A 'Sales Invoice' journal is matched to WIP rows whose TranType is 'Bill'. Any
                // other type is matched as is.
                if (sTranType == "Sales Invoice")
                    objCommand.Parameters["@TranType"].Value = "Bill";
                else
                    objCommand.Parameters["@TranType"].Value = sTranType;
                objCommand.CommandText = commandText;

                DataTable         dbWipAllocTable = new System.Data.DataTable();
                dbWipAllocTable.Columns.Add("CostCentreID", System.Type.GetType("System.Int32"));
                dbWipAllocTable.Columns.Add("AllocAmount", System.Type.GetType("System.Double"));
                dbWipAllocTable.Columns.Add("AllocDisc", System.Type.GetType("System.Double"));
            
                dr = objCommand.ExecuteReader();
                while (dr.Read())
                {
                    dbWipAllocTable.Rows.Add(new object[] {Convert.ToInt32(dr["CostCentreID"].ToString()),
                                                            Convert.ToDouble(dr["AllocAmount"].ToString()), 
                                                            Convert.ToDouble(dr["AllocDisc"].ToString())});
                }
                dr.Close();
                #endregion
                #region Select ID from Journal for Ctrlaccount where CostCentre Ids are in the Wip Alloc Table
                System.Data.DataTable dbtblWIPTable = new System.Data.DataTable("TEMPALLOCTABLE");
                // The inner loop also walks a snapshot, one pass per WIP cost-centre row of this
                // bill.
                dbtblWIPTable = dbWipAllocTable.Copy();
                foreach (DataRow drTemp1 in dbtblWIPTable.Rows)
                {
                    try
                    {
                        // Closing a reader that is already closed does nothing. This call makes
                        // sure no reader from an earlier pass is still open before ExecuteReader
                        // runs.
                        dr.Close();
                        dr = null;
                        commandText = "SELECT ID FROM Journal WHERE ";
                        commandText += "TranID = @TranID AND TranType = @TranType AND TranSubType = 'Control' ";
                        commandText += "AND CostCentreID = @CostCentreID ";
                        objCommand.Parameters.Clear();
                        objCommand.CommandText = commandText;
                        objCommand.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        objCommand.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        objCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                        objCommand.Parameters["@TranID"].Value = intTranID;
                        objCommand.Parameters["@CostCentreID"].Value = Convert.ToInt32(drTemp1["CostCentreID"]);
                        objCommand.Parameters["@TranType"].Value = sTranType;
                        dr = objCommand.ExecuteReader();

                        // Only the first Control journal row for this TranID, TranType and cost
                        // centre is used. It is recorded with the WIP row's allocated amount and
                        // discount.
                        if (dr.Read())
                        {
                            dbMasterAllocTable.Rows.Add(new object[]{Convert.ToInt32(dr["ID"]),"Control",
                                                         Convert.ToDouble(drTemp1["AllocAmount"]),
                                                         Convert.ToDouble(drTemp1["AllocDisc"])});
                        }
                        // AcceptChanges marks the added rows as unchanged. The table stays in
                        // memory, and this method writes nothing from it back.
                        dbMasterAllocTable.AcceptChanges();
                    }
                    catch
                    {
                    }
                }
                dr.Close();
                #endregion

            }
            dr.Close();
            
            #endregion
        }
        /// <summary>
        /// For each bill that adjustment mID allocates to, spreads the bill's Master Control
        /// ALLOCAMOUNT over its Control journal rows in proportion to their gross amounts. Example:
        /// Master Control allocation 300 against total gross 1000 gives a ratio of 0.3, so controls
        /// of 600 and 400 get 180 and 300 - 180 = 120. Returns false with ErrorMsg set on a
        /// SqlException, and performs no rollback itself.
        /// </summary>
        public bool UpdateAllocatedAmtInControl(SqlCommand objSQlComm, int mID)
        {
            #region Declare & Initialize variables
            double dblMasterAllocAmt = 0;
            double dblMasterGrossAmt = 0;
            double dblControlAllocAmt = 0;
            double dblControlGrossAmt = 0;
            double dblAmt = 0;
            double dblTotAmt = 0;
            // This local intID hides the class's intID field for the whole method. mID is the
            // adjustment being processed.
            int intID = 0; 
            objSQlComm.Parameters.Clear();
            #endregion
            try
            {
                objSQlComm.Parameters.Clear();
                DataTable dbtbl = new DataTable();
                dbtbl.Columns.Add("ID", System.Type.GetType("System.Int32"));

                // DISTINCT makes each bill appear once, however many allocation rows the
                // adjustment has against it.
                String sSql_2 = "SELECT DISTINCT A.DOCID AS JOURNALID FROM ALLOCATION A WHERE A.ADJID = @JOURNALID AND A.DOCTRANTYPE IN('Bill', 'Fees Journal')";
                objSQlComm.CommandText = sSql_2;
                objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQlComm.Parameters["@JOURNALID"].Value = mID;
                SqlDataReader dr = null;
                // The bill ids are buffered first so the reader is closed before the per-bill
                // statements reuse the command.
                dr = objSQlComm.ExecuteReader();
                while (dr.Read())
                {
                    DataRow dr1 = null;
                    dr1 = dbtbl.NewRow();
                    dr1["ID"] = Convert.ToInt32(dr["JOURNALID"]);
                    dbtbl.Rows.Add(dr1);
                }
                dr.Close();

                foreach (DataRow drTemp in dbtbl.Rows)
                {
                    int intJournalID = 0;
                    intJournalID = Convert.ToInt32(drTemp["ID"].ToString());
                    #region Select total Alloc Amt from Journal
                    String sSql = "SELECT SUM(ALLOCAMOUNT) AS TOTALLOC FROM JOURNAL WHERE TRANSUBTYPE='Master Control' AND ID=@ID";
                    objSQlComm.Parameters.Clear();
                    objSQlComm.CommandText = sSql;
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objSQlComm.Parameters["@ID"].Value = intJournalID;
                    SqlDataReader dr1 = null;
                    dr1 = objSQlComm.ExecuteReader();
                    // If no row matches, SUM returns NULL, which is read as zero. The values are not
                    // reset per bill, so a bill with no result would otherwise keep the previous
                    // bill's figures.
                    while (dr1.Read())
                    {
                        dblMasterAllocAmt = dr1["TOTALLOC"] == DBNull.Value ? 0 : Convert.ToDouble(dr1["TOTALLOC"].ToString());
                    }
                    dr1.Close();
                    #endregion
                    #region Select total Gross Amt from Journal
                    // The gross total comes from the bill's own journal row, limited to 'Sales
                    // Invoice' and 'Fees Journal' types.
                    sSql = "SELECT SUM(GROSSAMOUNT) AS TOTGROSS FROM JOURNAL WHERE TRANTYPE IN('Sales Invoice', 'Fees Journal') AND ID=@ID";
                    objSQlComm.Parameters.Clear();
                    objSQlComm.CommandText = sSql;
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objSQlComm.Parameters["@ID"].Value = intJournalID;
                    dr1 = null;
                    dr1 = objSQlComm.ExecuteReader();
                    while (dr1.Read())
                    {
                        dblMasterGrossAmt = dr1["TOTGROSS"] == DBNull.Value ? 0 : Convert.ToDouble(dr1["TOTGROSS"].ToString());
                    }
                    dr1.Close();
                    #endregion
                    objSQlComm.Parameters.Clear();
                    // This ratio scales each control row. With a zero or missing gross total, the
                    // double division gives Infinity or NaN instead of throwing.
                    dblAmt = dblMasterAllocAmt / dblMasterGrossAmt;
                    #region Get & Update in the Journal
                    System.Data.DataTable dbtblControl = new DataTable();
                    dbtblControl.Columns.Add("ID", System.Type.GetType("System.Int32"));
                    dbtblControl.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                    dbtblControl.Columns.Add("AllocAmount", System.Type.GetType("System.Double"));

                    // Picks every Control row of a sales-invoice or fees-journal type that shares
                    // the bill's TranID. These are the rows the master allocation is spread over.
                    sSql = "SELECT ID, GROSSAMOUNT FROM JOURNAL WHERE TRANSUBTYPE='Control' AND TRANTYPE IN('Sales Invoice', 'Fees Journal') AND TRANID IN(SELECT TRANID FROM JOURNAL WHERE ID=@ID AND TRANTYPE IN('Sales Invoice', 'Fees Journal')) ";
                    objSQlComm.Parameters.Clear();
                    objSQlComm.CommandText = sSql;
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objSQlComm.Parameters["@ID"].Value = intJournalID;
                    dr1 = null;
                    dr1 = objSQlComm.ExecuteReader();
                    int intControlRows = 0;
                    while (dr1.Read())
                    {
                        intID = Convert.ToInt32(dr1["ID"].ToString());
                        dblControlGrossAmt = Convert.ToDouble(dr1["GROSSAMOUNT"].ToString());
                        DataRow dr2 = dbtblControl.NewRow();
                        dr2["ID"] = intID;
                        dr2["GrossAmount"] = dblControlGrossAmt;
                        // Each share is the row's gross times the ratio, passed to Round with 2
                        // places. It is then capped at the row's own gross, so no row is allocated
                        // more than it carries.
                        dblControlAllocAmt = Round(dblControlGrossAmt * dblAmt, 2);
                        if (dblControlAllocAmt > dblControlGrossAmt)
                            dblControlAllocAmt = dblControlGrossAmt;
                        dr2["AllocAmount"] = dblControlAllocAmt;
                        dbtblControl.Rows.Add(dr2);
                        intControlRows++;
                    }
                    dr1.Close();
                    objSQlComm.Parameters.Clear();

                    // Second pass: dblControlAllocAmt restarts at 0 and becomes the running total
                    // of every row except the last.
                    int ictrl = 0;
                    dblControlAllocAmt = 0;
                    foreach (DataRow dr2 in dbtblControl.Rows)
                    {
                        ictrl++;
                        intID = Convert.ToInt32(dr2["ID"].ToString());
                        dblTotAmt = Convert.ToDouble(dr2["AllocAmount"].ToString());
                        // The last row takes whatever remains of the master allocation, so the
                        // rows add up to it exactly. Example: master 100, ratio 0.1, three
                        // controls of 333.33, 333.33 and 333.34 get 33.33, 33.33 and 33.34. This
                        // remainder is not capped.
                        if (intControlRows == ictrl)
                        {
                            dblTotAmt = dblMasterAllocAmt - dblControlAllocAmt;
                        }
                        else
                        {
                            dblControlAllocAmt += dblTotAmt;
                        }
                        // The TRANSUBTYPE='Control' condition restricts the write to control rows,
                        // even though the id already comes from the Control query.
                        sSql = "UPDATE JOURNAL SET ALLOCAMOUNT = @ALLOCAMOUNT WHERE TRANSUBTYPE='Control' AND ID=@ID";
                        objSQlComm.Parameters.Clear();
                        objSQlComm.CommandText = sSql;
                        objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        objSQlComm.Parameters["@ID"].Value = intID;
                        objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                        objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblTotAmt;
                        objSQlComm.ExecuteNonQuery();
                    }
                    #endregion
                }
                return true;
            }
            catch (SqlException Ex)
            {
                // Only SqlException is caught here. Any other exception, such as a failed
                // conversion, reaches the caller, and the transaction is left for the caller to
                // end.
                ErrorMsg = Ex.ToString();
                return false;
            }
        }
        #endregion
    }
}
