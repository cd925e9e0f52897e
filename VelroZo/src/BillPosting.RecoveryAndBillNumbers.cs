/*
 * Records the recovery, profit and loss side of a bill as WIP rows and keeps the DocNo of time,
 * expense and journal WIP rows in step with the bills they are allocated to. The writing methods
 * all run on the shared Connection inside SQLTran. When one hits a SqlException it stores the text
 * in ErrorMsg and rolls SQLTran back, so the caller must treat the transaction as ended. The two
 * yes/no checks open their own connection from the same connection string, so they take no part in
 * SQLTran and report false on a database error. The bill-number methods are alternative ways to
 * reach the same rule for DocNo: an empty string when a WIP row has no allocations, the bill's
 * number when it has exactly one, and "Multiple" when it has more.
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
        /// Reports whether any allocation row points at one of this journal's 'Bill' / 'Accrued
        /// WIP' WIP rows. The journal is taken from the class's ID.
        /// </summary>
        public bool IsAccruedWIPAllocated()
        {
            // Stays 0 if the reader yields nothing or NULL, which makes the method answer false.
            int count = 0;

            string strSql = "";

            strSql = "Select Count(WIPID) as TCNT from WIPAllocation where WIPID in(Select ID from WIP where TranType='Bill'  ";
            strSql += "and TranSubType='Accrued WIP' and JournalID=@JOURNALID) ";

            // A separate connection is used here rather than Connection, so the query runs outside
            // SQLTran and does not depend on the caller's transaction being open.
            SqlConnection tempConnection = new SqlConnection(Connection.ConnectionString);
            if (tempConnection.State == System.Data.ConnectionState.Closed)
            {
                tempConnection.Open();
            }

            SqlCommand command = new SqlCommand(strSql, tempConnection);

            try
            {
                SqlDataReader dataReader = null;

                command.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                command.Parameters["@JOURNALID"].Value = ID;

                dataReader = command.ExecuteReader();

                // COUNT returns exactly one row, so this loop runs once. The DBNull check only
                // guards the parse.
                while (dataReader.Read())
                {
                    if (dataReader["TCNT"] == System.DBNull.Value)
                        count = 0;
                    else
                        count = int.Parse(dataReader["TCNT"].ToString());
                }

                dataReader.Close();

                command.Dispose();
                command = null;

                // A count of 1 or more means at least one accrued WIP row has been allocated.
                if (count > 0)
                    return true;

                return false;
            }

            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                command.Dispose();
                command = null;
                return false;
            }
            finally
            {
                // Closes the private connection on every path, including the early returns inside
                // the try.
                tempConnection.Close();
            }
        }

        /// <summary>
        /// Upserts one bill WIP row for a staff member under this journal (the class's ID, not a
        /// method argument). If a matching row exists, AMOUNT is added to its NETAMOUNT. Otherwise
        /// a new row is inserted. Returns true on success. Returns false after rolling back SQLTran
        /// on a SQL error.
        /// </summary>
        public bool InsertRecoveryProfitability(int JournalID, int StaffID, string TRANSUBTYPE, DateTime TRANDATE, int PeriodNo, int Clientid, int JobID, int WIPID, double AMOUNT, double DiscPercent, double DiscAmount)
        {
            SqlCommand command = null;

            int count;

            try
            {
                string strSQL = "SELECT COUNT(*) AS CNT FROM WIP WHERE TRANTYPE='Bill' AND TRANSUBTYPE=@TRANSUBTYPE ";
                strSQL += "AND CLIENTID=@CLIENTID AND JOBID=@JOBID AND JOURNALID=@ID ";

                // The WIPID filter is added only for the three known subtypes with a non-zero
                // amount. Accrued WIP and Loss match on the debit side (WIPDRID), Profit on the
                // credit side (WIPCRID). Any other call matches on client, job, journal and staff
                // alone.
                if ((TRANSUBTYPE == "Accrued WIP" || TRANSUBTYPE == "Loss") && AMOUNT != 0)
                    strSQL += "AND WIPDRID=@WIPID ";
                else if (TRANSUBTYPE == "Profit" && AMOUNT != 0)
                    strSQL += "AND WIPCRID=@WIPID ";

                strSQL += " and StaffID=@StaffID ";

                // Runs on the shared Connection and must join SQLTran, or SQL Server rejects the
                // command while a transaction is pending on that connection.
                command = new SqlCommand(strSQL, Connection);
                command.Transaction = SQLTran;

                command.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));

                command.Parameters["@ID"].Value = ID;
                command.Parameters["@CLIENTID"].Value = Clientid;
                command.Parameters["@JOBID"].Value = JobID;
                command.Parameters["@TRANSUBTYPE"].Value = TRANSUBTYPE;
                command.Parameters["@WIPID"].Value = WIPID;
                command.Parameters["@StaffID"].Value = StaffID;

                SqlDataReader dataReader = null;
                dataReader = command.ExecuteReader();

                count = 0;

                while (dataReader.Read())
                {
                    // COUNT gives a single row, so count ends up as the number of matching WIP
                    // rows.
                    count = Convert.ToInt32(dataReader["CNT"].ToString());
                }

                dataReader.Close();
                dataReader = null;

                // An existing row is accumulated rather than duplicated. For example, an Accrued
                // WIP row at NETAMOUNT -100 that receives AMOUNT 50 becomes -150.
                if (count > 0)
                {
                    strSQL = "UPDATE WIP SET NETAMOUNT=NETAMOUNT+@NETAMOUNT WHERE TRANTYPE='Bill' AND TRANSUBTYPE=@TRANSUBTYPE ";
                    strSQL += "AND CLIENTID=@CLIENTID AND JOBID=@JOBID AND JOURNALID=@ID ";

                    if ((TRANSUBTYPE == "Accrued WIP" || TRANSUBTYPE == "Loss") && AMOUNT != 0)
                        strSQL += "AND WIPDRID=@WIPID ";
                    else if (TRANSUBTYPE == "Profit" && AMOUNT != 0)
                        strSQL += "AND WIPCRID=@WIPID ";

                    strSQL += " and StaffID=@StaffID ";

                    // Parameters are rebuilt from scratch because the UPDATE adds @NETAMOUNT, and
                    // reusing the old collection would leave stale values bound.
                    command.Parameters.Clear();
                    command.CommandText = strSQL;

                    command.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                    command.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                    command.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));

                    command.Parameters["@ID"].Value = ID;
                    command.Parameters["@CLIENTID"].Value = Clientid;
                    command.Parameters["@JOBID"].Value = JobID;
                    command.Parameters["@TRANSUBTYPE"].Value = TRANSUBTYPE;
                    command.Parameters["@WIPID"].Value = WIPID;
                    command.Parameters["@StaffID"].Value = StaffID;

                    // Accrued WIP is stored with its sign flipped, so AMOUNT 150 adds -150. Profit
                    // and Loss keep the sign they are given.
                    if (TRANSUBTYPE == "Accrued WIP")
                    {
                        command.Parameters["@NETAMOUNT"].Value = -AMOUNT;
                    }
                    else
                    {
                        command.Parameters["@NETAMOUNT"].Value = AMOUNT;
                    }

                    command.ExecuteNonQuery();
                }
                else
                {
                    // The insert path runs when no matching row exists. It inserts at most one
                    // row, because only one of the three subtype branches below can match
                    // TRANSUBTYPE.
                    strSQL = "INSERT INTO WIP(JOURNALID, STAFFID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
                    strSQL += "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT, DISCPERCENT,";
                    strSQL += "DISCAMOUNT, COSTCENTREID, YEARFLAG,SignedOff, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,NARRATION)";
                    strSQL += " VALUES ";
                    strSQL += "(@JOURNALID, @STAFFID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
                    strSQL += "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @DISCPERCENT,";
                    strSQL += "@DISCAMOUNT, @COSTCENTREID, @YEARFLAG,@SignedOff, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@NARRATION)";

                    command.Parameters.Clear();
                    command.CommandText = strSQL;

                    command.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                    command.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                    command.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                    command.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                    command.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                    command.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@PARENTCLIENTID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@WIPCRID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                    command.Parameters.Add(new SqlParameter("@DISCPERCENT", SqlDbType.Decimal));
                    command.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                    command.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                    command.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
                    command.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                    command.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                    command.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                    command.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));

                    command.Parameters["@JOURNALID"].Value = ID;
                    command.Parameters["@STAFFID"].Value = StaffID;

                    // Parent client, document, reference, cost centre, year flag, status and
                    // narration all come from the class's fields, not from the arguments.
                    command.Parameters["@PARENTCLIENTID"].Value = intParentClientID;
                    command.Parameters["@CLIENTID"].Value = Clientid;
                    command.Parameters["@JOBID"].Value = JobID;

                    command.Parameters["@DOCNO"].Value = DocNo;
                    command.Parameters["@REFNO"].Value = REFNO;

                    command.Parameters["@DISCPERCENT"].Value = DiscPercent;
                    command.Parameters["@DISCAMOUNT"].Value = DiscAmount;

                    command.Parameters["@COSTCENTREID"].Value = intCostCentreID;

                    // A CreatedBy of zero or less is treated as a new record, stamped with the
                    // current user and time. Otherwise the original creator and time are kept.
                    if (CreatedBy <= 0)
                    {
                        command.Parameters["@CREATEDBY"].Value = UserID;
                        command.Parameters["@CREATEDON"].Value = System.DateTime.Now;
                    }
                    else
                    {
                        command.Parameters["@CREATEDBY"].Value = CreatedBy;
                        command.Parameters["@CREATEDON"].Value = CreatedOn;
                    }

                    command.Parameters["@LASTCHANGEDBY"].Value = UserID;
                    command.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;

                    command.Parameters["@YEARFLAG"].Value = strYearFlag;

                    // The row counts as signed off when the status is "Signed Off" or has never
                    // been set (empty string).
                    if (CurrentStatus == "Signed Off" || CurrentStatus == "")
                        command.Parameters["@SignedOff"].Value = "Yes";
                    else
                        command.Parameters["@SignedOff"].Value = "No";

                    // Narration is cut to its first 2048 characters, so a 3000-character
                    // RecoveryNarration is stored as 2048 characters.
                    if (RecoveryNarration.Length > 2048)
                        command.Parameters["@NARRATION"].Value = RecoveryNarration.Substring(0, 2048);
                    else
                        command.Parameters["@NARRATION"].Value = RecoveryNarration;

                    // Accrued WIP rows use the debit link and a negated amount. For example,
                    // AMOUNT 200 is stored as NETAMOUNT -200, WIPDRID=WIPID, WIPCRID=0.
                    if (TRANSUBTYPE == "Accrued WIP" && AMOUNT != 0)
                    {
                        command.Parameters["@TRANTYPE"].Value = "Bill";
                        command.Parameters["@TRANSUBTYPE"].Value = TRANSUBTYPE;
                        command.Parameters["@TRANDATE"].Value = TRANDATE;
                        command.Parameters["@PERIODNO"].Value = PeriodNo;
                        command.Parameters["@WIPDRID"].Value = WIPID;
                        command.Parameters["@WIPCRID"].Value = 0;
                        command.Parameters["@NETAMOUNT"].Value = -AMOUNT;
                        command.ExecuteNonQuery();
                    }

                    // Profit rows use the credit link: WIPDRID=0, WIPCRID=WIPID, amount as given.
                    if (TRANSUBTYPE == "Profit" && AMOUNT != 0)
                    {
                        command.Parameters["@TRANTYPE"].Value = "Bill";
                        command.Parameters["@TRANSUBTYPE"].Value = TRANSUBTYPE;
                        command.Parameters["@TRANDATE"].Value = TRANDATE;
                        command.Parameters["@PERIODNO"].Value = PeriodNo;
                        command.Parameters["@WIPDRID"].Value = 0;
                        command.Parameters["@WIPCRID"].Value = WIPID;
                        command.Parameters["@NETAMOUNT"].Value = AMOUNT;
                        command.ExecuteNonQuery();
                    }

                    // Loss rows use the debit link like Accrued WIP, but keep the amount's sign.
                    if (TRANSUBTYPE == "Loss" && AMOUNT != 0)
                    {
                        command.Parameters["@TRANTYPE"].Value = "Bill";
                        command.Parameters["@TRANSUBTYPE"].Value = TRANSUBTYPE;
                        command.Parameters["@TRANDATE"].Value = TRANDATE;
                        command.Parameters["@PERIODNO"].Value = PeriodNo;
                        command.Parameters["@WIPDRID"].Value = WIPID;
                        command.Parameters["@WIPCRID"].Value = 0;
                        command.Parameters["@NETAMOUNT"].Value = AMOUNT;
                        command.ExecuteNonQuery();
                    }
                }

                command.Dispose();
                command = null;

                // Also returned when AMOUNT is 0 or the subtype is unrecognised and no row
                // existed, even though nothing was written.
                return true;
            }

            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                // Rolling back here ends the caller's transaction. Any later command that uses
                // SQLTran will fail, so the caller should stop on false.
                SQLTran.Rollback();
                command.Dispose();
                command = null;
                return false;
            }
        }

        /// <summary>
        /// Sets DocNo on each time, expense and journal WIP row of the client (narrowed to JobID
        /// when it is positive). It works one row at a time from the number of allocation rows that
        /// point at it.
        /// </summary>
        public void UpdateBillNo()
        {
            int WIPID = 0;
            int TotalDepRecords = 0;

            SqlCommand command = new SqlCommand();
            command.Connection = Connection;
            command.Transaction = SQLTran;

            try
            {
                command.Parameters.Clear();
                SqlDataReader dataReader = null;

                string strSql = "";

                // When JobID is 0 or negative, every job of the client is included.
                strSql = "Select ID From WIP Where TranType IN('Time', 'Expense', 'Journal') and ClientID=@ClientID ";
                command.Parameters.Clear();

                command.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                command.Parameters["@ClientID"].Value = ClientID;

                if (JobID > 0)
                {
                    strSql += "and JobID=@JobID";

                    command.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    command.Parameters["@JobID"].Value = JobID;
                }

                command.CommandText = strSql;

                dataReader = command.ExecuteReader();

                // IDs are copied into a DataTable first because the same connection is reused for
                // further commands inside the loop. A connection without MARS allows only one open
                // reader, so this reader must close before the next query runs.
                DataTable tempWIPTable = new DataTable();
                tempWIPTable.Columns.Add(new DataColumn("WIPID", System.Type.GetType("System.Int32")));

                while (dataReader.Read())
                {
                    WIPID = System.Convert.ToInt32(dataReader["ID"].ToString());

                    tempWIPTable.Rows.Add(new object[] { WIPID });
                }

                dataReader.Close();

                foreach (DataRow rowWIP in tempWIPTable.Rows)
                {
                    command.Parameters.Clear();
                    strSql = "";

                    // Counts this WIP row's allocations. COUNT always returns one row, so
                    // TotalDepRecords is refreshed on every pass.
                    strSql = "Select Count(WIPID) as TCNT From WIPAllocation Where WIPID=@WIPID";

                    command.CommandText = strSql;

                    command.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                    command.Parameters["@WIPID"].Value = System.Convert.ToInt32(rowWIP["WIPID"].ToString());

                    dataReader = command.ExecuteReader();

                    while (dataReader.Read())
                    {
                        TotalDepRecords = System.Convert.ToInt32(dataReader["TCNT"].ToString());
                    }

                    dataReader.Close();

                    // Reset on each pass so a row with one allocation but no matching bill gets an
                    // empty DocNo rather than the previous row's number.
                    string strDocNo = "";

                    // For exactly one allocation, the number is read from the 'Bill' / 'Bills
                    // Raised' WIP row whose JournalID is that allocation's ADJID. If several such
                    // rows exist, the last one read wins.
                    if (TotalDepRecords == 1)
                    {
                        strSql = "Select DocNo from WIP where TranType='Bill' and TranSubType='Bills Raised' and JournalID IN(Select ADJID From WIPAllocation Where WIPID=@WIPID)";

                        command.Parameters.Clear();

                        command.CommandText = strSql;

                        command.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        command.Parameters["@ID"].Value = ID;

                        command.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                        command.Parameters["@WIPID"].Value = System.Convert.ToInt32(rowWIP["WIPID"].ToString());

                        dataReader = command.ExecuteReader();

                        while (dataReader.Read())
                        {
                            strDocNo = dataReader["DocNo"].ToString();
                        }

                        dataReader.Close();

                        command.Parameters.Clear();
                    }

                    command.Parameters.Clear();
                    strSql = "";
                    strSql = "Update WIP Set DocNo=@DocNo Where ID=@ID";

                    command.CommandText = strSql;

                    command.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    command.Parameters["@ID"].Value = System.Convert.ToInt32(rowWIP["WIPID"].ToString());

                    command.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));

                    // Example: 0 allocations gives "", 1 gives the bill's DocNo, 3 gives
                    // "Multiple".
                    if (TotalDepRecords <= 0)
                    {
                        command.Parameters["@DocNo"].Value = "";
                    }
                    else if (TotalDepRecords == 1)
                    {
                        command.Parameters["@DocNo"].Value = strDocNo;
                    }
                    else
                    {
                        command.Parameters["@DocNo"].Value = "Multiple";
                    }

                    command.ExecuteNonQuery();
                }
            }

            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                // Rolls back SQLTran and stops. Rows already processed in this pass are undone
                // along with the rest of the transaction.
                SQLTran.Rollback();
            }
        }

        /// <summary>
        /// Computes the same DocNo rule as UpdateBillNo in bulk SQL, staging WIP IDs in three
        /// physical work tables named after the ID argument. For example, ID 57 uses Temp57,
        /// TempTwo57 and TempThree57. Here ID is the parameter, which hides the class's own ID.
        /// </summary>
        public void UpdateBillNumber(int ID)
        {
            int WIPID = 0;
            int TotalDepRecords = 0;

            string strTable;

            SqlCommand command = new SqlCommand();
            command.Connection = Connection;
            command.Transaction = SQLTran;

            try
            {
                // Drops any leftover table from an earlier run. The empty catch ignores the error
                // raised when the table does not exist.
                try
                {
                    strTable = "DROP TABLE Temp" + ID.ToString();
                    command.CommandText = strTable;
                    command.ExecuteNonQuery();
                }

                catch { }

                strTable = "CREATE TABLE Temp" + ID.ToString() + " (WIPID int) ";

                command.CommandText = strTable;
                command.ExecuteNonQuery();

                // Temp holds one WIPID per allocation row of the client's time, expense and
                // journal WIP. A WIP row with two allocations appears twice, which the IN lookups
                // below tolerate.
                strTable = "INSERT INTO Temp" + ID.ToString() + " Select WIPID from WipAllocation where WIPID in(Select ID From WIP Where TranType IN('Time', 'Expense', 'Journal') and ClientID=@ClientID ";

                command.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                command.Parameters["@ClientID"].Value = ClientID;

                if (JobID > 0)
                {
                    strTable += "and JobID=@JobID";
                    command.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    command.Parameters["@JobID"].Value = JobID;
                }

                strTable += ")";
                command.CommandText = strTable;
                command.ExecuteNonQuery();

                //=========STEP 2

                try
                {
                    strTable = "DROP TABLE TempTwo" + ID.ToString();
                    command.CommandText = strTable;
                    command.ExecuteNonQuery();
                }
                catch { }

                // Clears the client and job parameters left from step 1 so they can be added again
                // for the reset below.
                command.Parameters.Clear();

                // Blanks every candidate row first. Rows with no allocation then keep "", and the
                // later steps fill in only the allocated ones.
                strTable = "Update WIP set DocNo='' Where TranType IN('Time', 'Expense', 'Journal') and ClientID=@ClientID ";

                command.Parameters.Clear();
                command.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                command.Parameters["@ClientID"].Value = ClientID;

                if (JobID > 0)
                {
                    strTable += "and JobID=@JobID";

                    command.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    command.Parameters["@JobID"].Value = JobID;
                }

                command.CommandText = strTable;
                command.ExecuteNonQuery();

                // ======= STEP 3
                strTable = "CREATE TABLE TempTwo" + ID.ToString() + " (WIPID int) ";

                command.CommandText = strTable;
                command.ExecuteNonQuery();

                // Keeps the WIP IDs that have exactly one allocation row in the whole
                // WIPAllocation table.
                strTable = "INSERT INTO TempTwo" + ID.ToString() + " Select WIPID from wipallocation where WIPID in (Select * from Temp" + ID.ToString() + ") group by WIPID having Count(WIPID)=1 ";

                command.CommandText = strTable;
                command.ExecuteNonQuery();

                try
                {
                    strTable = "DROP TABLE TempThree" + ID.ToString();
                    command.CommandText = strTable;
                    command.ExecuteNonQuery();
                }
                catch { }

                strTable = "CREATE TABLE TempThree" + ID.ToString() + " (WIPID int,ADJID int, DOCNO Varchar(20))";
                command.CommandText = strTable;
                command.ExecuteNonQuery();

                // Looks up the bill number in Journal through the allocation's ADJID. This differs
                // from UpdateBillNo, which reads it from the bill's WIP row.
                strTable = "INSERT INTO TempThree" + ID.ToString() + "  Select WIPID,ADJID,J.DOCNO from  WIPAllocation,Journal J where ADJID=J.ID and WIPID in (Select WIPID from TempTwo" + ID.ToString() + ")  ";
                command.CommandText = strTable;
                command.ExecuteNonQuery();

                // Uses SQL Server's UPDATE ... FROM join to copy each single-allocation row's
                // DOCNO onto its WIP row.
                strTable = "Update WIP set DocNo=TempThree" + ID.ToString() + ".DOCNO from WIP,TempThree" + ID.ToString() + " where WIP.ID = TempThree" + ID.ToString() + ".WIPID  ";
                command.CommandText = strTable;
                command.ExecuteNonQuery();

                //==== STEP 4

                try
                {
                    // TempTwo is dropped and rebuilt so the same table can now hold the rows with
                    // more than one allocation.
                    strTable = "DROP TABLE TempTwo" + ID.ToString();
                    command.CommandText = strTable;
                    command.ExecuteNonQuery();
                }
                catch { }

                strTable = "CREATE TABLE TempTwo" + ID.ToString() + " (WIPID int) ";
                command.CommandText = strTable;
                command.ExecuteNonQuery();

                strTable = "INSERT INTO TempTwo" + ID.ToString() + " Select WIPID from wipallocation where WIPID in (Select * from Temp" + ID.ToString() + ") group by WIPID having Count(WIPID)>1 ";
                command.CommandText = strTable;
                command.ExecuteNonQuery();

                // Rows with two or more allocations are marked "Multiple", matching the rule in
                // UpdateBillNo.
                strTable = "Update WIP set DocNo='Multiple' from WIP,TempTwo" + ID.ToString() + " where WIP.ID = TempTwo" + ID.ToString() + ".WIPID";
                command.CommandText = strTable;
                command.ExecuteNonQuery();

                // Final cleanup of all three work tables. Failures are ignored so a missing table
                // does not end the method.
                try
                {
                    strTable = "DROP TABLE Temp" + ID.ToString();
                    command.CommandText = strTable;
                    command.ExecuteNonQuery();
                }
                catch { }

                try
                {
                    strTable = "DROP TABLE TempTwo" + ID.ToString();
                    command.CommandText = strTable;
                    command.ExecuteNonQuery();
                }
                catch { }

                try
                {
                    strTable = "DROP TABLE TempThree" + ID.ToString();
                    command.CommandText = strTable;
                    command.ExecuteNonQuery();
                }
                catch { }
            }

            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                // Rolls back SQLTran. Inside the transaction this also undoes the tables and
                // updates from the earlier steps.
                SQLTran.Rollback();
            }
        }

        /// <summary>
        /// Stamps the class's DocNo onto every time, expense and journal WIP row that has an
        /// allocation whose ADJID is this journal's ID.
        /// </summary>
        public void UpdateBillNumberinWIP()
        {
            int WIPID = 0;
            int TotalDepRecords = 0;
            string strTable;

            SqlCommand command = new SqlCommand();
            command.Connection = Connection;
            command.Transaction = SQLTran;

            try
            {
                command.Parameters.Clear();

                strTable = "update wip set DocNo=@DocNo where TranType IN('Time', 'Expense', 'Journal') and id in (select wipid from wipallocation where adjid =@ID)";

                command.CommandText = strTable;

                command.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                command.Parameters["@ID"].Value = ID;

                // Sent as Char, so the value is bound as fixed-length text sized from DocNo.
                command.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.Char));
                command.Parameters["@DocNo"].Value = DocNo;

                command.ExecuteNonQuery();
            }

            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                SQLTran.Rollback();
            }
        }

        /// <summary>
        /// Clears DocNo on time, expense and journal WIP rows that currently carry the given bill
        /// number.
        /// </summary>
        public void UpdateBillNumber(string strDocNo)
        {
            string strTable;

            SqlCommand command = new SqlCommand();
            command.Connection = Connection;
            command.Transaction = SQLTran;

            try
            {
                strTable = "Update WIP set DocNo='' Where TranType IN('Time', 'Expense', 'Journal') and DocNo = @DocNo";

                command.CommandText = strTable;

                command.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                // The number is trimmed before comparing, so " B100 " matches rows holding "B100".
                // A null argument throws here, and that exception is not caught because only
                // SqlException is handled.
                command.Parameters["@DocNo"].Value = strDocNo.Trim();

                command.ExecuteNonQuery();
            }

            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                SQLTran.Rollback();
            }
        }

        /// <summary>
        /// Reports whether this journal has any 'Write-Off' WIP rows for the class's ClientID and
        /// JobID. Like IsAccruedWIPAllocated, it reads on its own connection outside SQLTran.
        /// </summary>
        public bool IsWriteOff()
        {
            int count = 0;

            string strSql = "";

            strSql = "SELECT COUNT(ID) AS TCNT FROM WIP WHERE TRANTYPE='Write-Off' ";
            strSql += "AND CLIENTID=@CLIENTID AND JOBID=@JOBID AND JOURNALID=@JOURNALID";

            SqlConnection tempConnection = new SqlConnection(Connection.ConnectionString);
            if (tempConnection.State == System.Data.ConnectionState.Closed)
            {
                tempConnection.Open();
            }

            SqlCommand command = new SqlCommand(strSql, tempConnection);

            try
            {
                SqlDataReader dataReader = null;

                command.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                command.Parameters["@JOURNALID"].Value = ID;

                command.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                command.Parameters["@CLIENTID"].Value = ClientID;

                command.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                command.Parameters["@JOBID"].Value = JobID;

                dataReader = command.ExecuteReader();

                // COUNT yields one row. A NULL value is treated as zero.
                while (dataReader.Read())
                {
                    if (dataReader["TCNT"] == System.DBNull.Value)
                        count = 0;
                    else
                        count = int.Parse(dataReader["TCNT"].ToString());
                }

                dataReader.Close();

                command.Dispose();
                command = null;

                if (count > 0)
                    return true;

                return false;
            }

            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                command.Dispose();
                return false;
            }
            finally
            {
                // Closes the private connection whether the method returned normally or failed.
                tempConnection.Close();
            }
        }
    }
}
