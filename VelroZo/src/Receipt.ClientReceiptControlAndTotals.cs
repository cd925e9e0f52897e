/*
 * Records client receipts in the ledger tables and totals the allocations and discounts already
 * made against a document. The two insert methods bind a journal or WIP row from the receipt's
 * member fields plus the caller's arguments. They run on a SqlCommand the caller supplies, so they
 * use whatever connection and transaction that command already carries. The lookup and total
 * methods set a wait cursor, run one query, turn a NULL or empty result into 0, and write SQL
 * errors to strErrMsg. The insert methods write theirs to ErrorMsg instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Windows.Forms;


namespace VelroZo
{
    public partial class Receipt
    {
        #region update receipt functions

        /// <summary>
        /// Writes one debit-side control journal line for the receipt on the caller's command. Most
        /// column values come from Receipt members such as intTranID, strDocNo and dtTranDate, so
        /// those must be filled before this is called. Only the job, cost centre and amount come
        /// from the arguments. Returns true once the row is inserted and any balance update has
        /// run. Returns false after a SqlException; any other exception type is not caught here.
        /// </summary>
        private bool InsertCostCentreControlClientReceipt(SqlCommand objSQlComm, int intJobID, int intCostCentID, double dblAmount)
        {
            // The command is shared across calls, so parameters left over from an earlier
            // statement are removed before the new ones are added under the same names.
            objSQlComm.Parameters.Clear();
            try
            {

                // Each of the 30 columns has a matching @-placeholder in the same position, so
                // adding a column means extending both lists and adding a parameter below.
                string strSQLComm = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQLComm = strSQLComm + "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                strSQLComm = strSQLComm + "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ";
                strSQLComm = strSQLComm + "NETAMOUNT, GROSSAMOUNT, VATAMOUNT, BALANCE, ";
                strSQLComm = strSQLComm + "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQLComm = strSQLComm + " VALUES ";
                strSQLComm = strSQLComm + "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQLComm = strSQLComm + "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                strSQLComm = strSQLComm + "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                strSQLComm = strSQLComm + "@NETAMOUNT, @GROSSAMOUNT, @VATAMOUNT, @BALANCE, ";
                strSQLComm = strSQLComm + "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                     
                objSQlComm.CommandText = strSQLComm;

                //set up parameters
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                // Parameters are declared first with their SQL types and filled by name
                // afterwards, so the order of these Add calls need not follow the column list.
                // Every placeholder must end up with a value before execution.
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERTOTAL", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
 
                // These values are read from the Receipt instance rather than passed in, so every
                // journal line written for the same receipt shares its transaction id, client,
                // document and dates.
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                // The type and subtype are fixed strings, which mark this row as the control line
                // of a receipt.
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Control";
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                // A positive client id selects intAnalysisID; a client id of 0 or below falls back
                // to intNonDebtorsID. For example, client 42 posts to intAnalysisID, and client 0
                // posts to intNonDebtorsID.
                if (intClientID > 0)
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objSQlComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;
                // This line is always a debit, so the credit side is fixed at zero and the amount
                // goes into DEBIT further down.
                objSQlComm.Parameters["@CREDIT"].Value = 0.00;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                // CREATEDON and LASTCHANGEDON each call DateTime.Now separately, so on insert they
                // can differ by a few ticks.
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // A cost centre of 0 means none was chosen, and intDefaultCostID is used. For
                // example, 0 is stored as the default centre, while 7 is stored as 7.
                if (intCostCentID == 0)
                {
                    objSQlComm.Parameters["@COSTCENTREID"].Value = intDefaultCostID;
                }
                else
                {
                    objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentID;
                }

                // No VAT is split out. Debit, net and gross all carry the same amount, so 250.00
                // is stored as debit 250.00, net 250.00, gross 250.00 and VAT 0.
                objSQlComm.Parameters["@DEBIT"].Value = dblAmount;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblAmount;
                objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblAmount;

               
                // The reconciled flag and date come from the Reconciled and ReconcileDate members
                // and are written as given.
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                // Convert.ToDateTime(null) yields DateTime.MinValue. An unset ReconcileDate is
                // therefore stored as NULL rather than as that minimum date.
                if (ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = DBNull.Value;


                // The journal row is written before the balance update, so if that update raises a
                // SqlException the method returns false with the row already inserted on this
                // command.
                objSQlComm.ExecuteNonQuery();
                // The nominal balance is only adjusted when boolRelateUser is set, the period
                // number is not 9999 and the year flag is not "L". It passes 0 and the amount to
                // UpdateNomAnalBalance on the same command.
                if (boolRelateUser)
                {
                    if (intPeriodNo != 9999 && strYearFlag != "L")
                        Functions.UpdateNomAnalBalance(objSQlComm, intNominalID, 0, dblAmount);
                }

              
                // Reaching this point means the insert and any balance update both finished
                // without a SqlException.
                return true;

            }
            catch (SqlException SQLerr)              
            {
                // The full exception text, not just its message, is kept in ErrorMsg. The caller's
                // command is disposed before false is returned.
                ErrorMsg = SQLerr.ToString();
                objSQlComm.Dispose();
                return false;

            }

        }

        /// <summary>
        /// Writes one WIP row for a receipt against the job intJID on the caller's command, with
        /// the given cost centre and amount. As with the journal insert, most values come from
        /// Receipt members. Returns true on success and false after a SqlException, storing the
        /// text in ErrorMsg.
        /// </summary>
        public bool InsertWIP(SqlCommand objSQlComm, int intJID, int intCostCentID, double dblAmount)
        {
            try
            {
                string strInsertWIP="";
                // The WIP statement lists 26 columns with matching placeholders in the same order;
                // each placeholder is given a parameter and a value below.
                strInsertWIP = "INSERT INTO WIP(COSTCENTREID, JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
                strInsertWIP = strInsertWIP + "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT,";
                strInsertWIP = strInsertWIP + "VATAMOUNT, GROSSAMOUNT, BALANCE,ALLOCAMOUNT,";  
                strInsertWIP = strInsertWIP + "DISCPERCENT, DISCAMOUNT,";
                strInsertWIP = strInsertWIP + "YEARFLAG, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,CONVERSIONRATE)";
                strInsertWIP = strInsertWIP + " VALUES ";
                strInsertWIP = strInsertWIP + "(@COSTCENTREID, @JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
                strInsertWIP = strInsertWIP + "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @VATAMOUNT,";
                strInsertWIP = strInsertWIP + "@GROSSAMOUNT, @BALANCE, @ALLOCAMOUNT,";
                strInsertWIP = strInsertWIP + "@DISCPERCENT, @DISCAMOUNT,";
                strInsertWIP = strInsertWIP + "@YEARFLAG, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@CONVERSIONRATE)";

                // Clearing here drops the parameters of the previous statement on this shared
                // command, such as the journal insert's, before the WIP set is added under
                // overlapping names.
                objSQlComm.Parameters.Clear();

                objSQlComm.CommandText = strInsertWIP;

                //set up parameters
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@PARENTCLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@WIPCRID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCPERCENT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));

                // Unlike the journal insert, the cost centre is stored exactly as passed. A 0 here
                // is not replaced by intDefaultCostID.
                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentID;
                // The journal link comes from the intID member, not from an argument, so it must
                // hold the id of the related journal row when this is called.
                objSQlComm.Parameters["@JOURNALID"].Value = intID;
                objSQlComm.Parameters["@DOCNO"].Value = DocNo;
                objSQlComm.Parameters["@REFNO"].Value = RefNo;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                // The subtype is stored as an empty string rather than NULL.
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "";
                objSQlComm.Parameters["@TRANDATE"].Value = TranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                // ParentClientID and ConversionRate are read from Receipt properties, while the
                // client id is read from the intClientID field.
                objSQlComm.Parameters["@PARENTCLIENTID"].Value = ParentClientID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJID;
                // Both WIP link ids are written as 0 for a receipt row.
                objSQlComm.Parameters["@WIPDRID"].Value = 0;
                objSQlComm.Parameters["@WIPCRID"].Value = 0;
                // Net and gross both take the amount, with VAT fixed at 0. A receipt of 100.00 is
                // stored as net 100.00, gross 100.00 and VAT 0.
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblAmount;
                // The allocated amount comes from the dblAllocAmount member, independent of the
                // dblAmount argument.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                // The balance and both discount columns start at 0 for a new WIP row.
                objSQlComm.Parameters["@BALANCE"].Value = 0;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblAmount;
                objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
               
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;

                // Only a SqlException from this insert is caught below; any other exception
                // propagates to the caller.
                objSQlComm.ExecuteNonQuery();
               
               
            
                return true;
            }
            catch (SqlException SQLerr1)
            {
                // The full exception text goes into ErrorMsg, and the caller's command is disposed
                // before false is returned.
                ErrorMsg = SQLerr1.ToString();
                objSQlComm.Dispose();
                return false;
            }

        }
        



        #endregion

        #region get info functions

        /// <summary>
        /// Looks up the job code for a client and returns it only when the client has exactly one
        /// job. Zero jobs, several jobs or a SQL error all give an empty string. It builds its own
        /// command on Connection, so it does not touch any caller's command or parameters.
        /// </summary>
        public string GetDefaultJobCode(int intClient)
        {
            string strRefNo = "";
            // The wait cursor is reset to Default on both the success and the error path.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            string strSQLComm;

            // The WHERE clause filters on C.ID, so only jobs whose CLIENTID matches an existing
            // client row with that id are returned.
            strSQLComm = "select J.CODE AS JOBCODE";
            strSQLComm = strSQLComm + " FROM JOB J";
            strSQLComm = strSQLComm + " LEFT OUTER JOIN CLIENT C";
            strSQLComm = strSQLComm + " ON  J.CLIENTID = C.ID";
            strSQLComm = strSQLComm + "  WHERE C.ID = @ID";

            SqlCommand objSQlComm = new SqlCommand(strSQLComm, Connection);

            objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSQlComm.Parameters["@ID"].Value = intClient;

            //try and catch for results
            try
            {
                // The shared connection is opened only if it is closed. On success it is left open
                // for later calls.
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }

                SqlDataReader SQLDataRead = null;

                SQLDataRead = objSQlComm.ExecuteReader();
                int intJobCount = 0;
                // Every row is counted, and the code of the last row read is kept. The count then
                // decides whether that code is used.
                while (SQLDataRead.Read())
                {
                    strRefNo = SQLDataRead["JOBCODE"].ToString();
                    intJobCount = intJobCount + 1;
                }
                SQLDataRead.Close();

                objSQlComm.Dispose();
                System.Windows.Forms.Cursor.Current = Cursors.Default;

                // For example, a client with one job returns its code; a client with two jobs
                // counts 2 and returns "".
                if (intJobCount == 1)
                    return strRefNo;
                else
                    return "";
            }
            catch (SqlException SQLerr)
            {
                // On a SQL error the message goes to strErrMsg, and the shared connection is
                // closed before "" is returned.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                strErrMsg = SQLerr.Message;
                Connection.Close();
                objSQlComm.Dispose();
                return "";
            }
        }

     


        #endregion

        #region allocation functions

        /// <summary>
        /// Totals the allocations for one client, job and document on the caller's command. With
        /// boolNegative the document id is matched against AdjID and only AMOUNT is summed. Without
        /// it, DOCID is matched and AMOUNT plus DISCOUNT is summed. With boolActiveJobOnly,
        /// allocations on closed jobs are left out. Returns 0 when nothing matches.
        /// </summary>
        public double GetTotalAllocAmount(SqlCommand objSQlComm, int Clientid, int Jobid, int intDoc, bool boolNegative,bool boolActiveJobOnly)
        {
            // Parameters from the command's previous use are cleared so the three added here are
            // the only ones bound.
            objSQlComm.Parameters.Clear();

            double dblAllocAmt = 0;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            string strSQLComm;
            // The active-only form joins through Job and JobStatus; the other form reads
            // ALLOCATION alone.
            if (boolActiveJobOnly)
            {
                // SUM(AMOUNT) + SUM(DISCOUNT) is NULL when no row matches or when either sum is
                // NULL, and the reader loop turns NULL into 0.
                if (boolNegative)
                    strSQLComm = "SELECT  SUM (A.AMOUNT) AS ALLOCAMT ";
                else
                    strSQLComm = "SELECT  (SUM (A.AMOUNT) + SUM (A.DISCOUNT)) AS ALLOCAMT ";

                strSQLComm += "FROM ALLOCATION A ";
                strSQLComm += "Inner Join Job J on A.JobID = J.ID ";
                strSQLComm += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
                // The inner join to Job drops allocations whose job row is missing. The left join
                // plus the IS NULL test keeps jobs with no status row, so only jobs whose status
                // description is exactly 'Closed' are excluded.
                strSQLComm += " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL) ";
                strSQLComm = strSQLComm + "AND A.CLIENTID=@CLIENTID AND A.JOBID=@JOBID ";
                // The same @DOCID parameter is compared with AdjID in the negative case and with
                // DOCID otherwise, so the caller passes whichever id that column holds.
                if (boolNegative)
                    strSQLComm += "AND A.AdjID = @DOCID ";
                else
                    strSQLComm += "AND A.DOCID = @DOCID ";
            }
            else
            {
                // These queries match on the same columns as the active-only branch, with no
                // job-status filter.
                if (boolNegative)
                {
                    strSQLComm = "SELECT  SUM (AMOUNT)  AS ALLOCAMT FROM ALLOCATION WHERE CLIENTID=@CLIENTID AND JOBID=@JOBID AND AdjID = @DOCID ";
                }
                else
                {
                    strSQLComm = "SELECT  (SUM (AMOUNT) + SUM (DISCOUNT)) AS ALLOCAMT FROM ALLOCATION WHERE CLIENTID=@CLIENTID AND JOBID=@JOBID AND DOCID = @DOCID ";
                }
            }

            objSQlComm.CommandText = strSQLComm;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
            objSQlComm.Parameters["@CLIENTID"].Value = Clientid;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
            objSQlComm.Parameters["@JOBID"].Value = Jobid;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
            // A single @DOCID parameter serves both the AdjID and the DOCID form of the query.
            objSQlComm.Parameters["@DOCID"].Value = intDoc;

            //try and catch for results
            try
            {
                SqlDataReader SQLDataRead = null;

                // The aggregate returns a single row, so the loop below runs once.
                SQLDataRead = objSQlComm.ExecuteReader();

                while (SQLDataRead.Read())
                {
                    // A NULL total reads back as an empty string and is treated as 0.
                    if (SQLDataRead["ALLOCAMT"].ToString() == "")
                    {
                        dblAllocAmt = 0;
                    }
                    else
                    {
                        // Any other total is converted from its text form by SetDoubleValue.
                        dblAllocAmt = SetDoubleValue(SQLDataRead["ALLOCAMT"].ToString());
                    }
                }
                SQLDataRead.Close();

                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return dblAllocAmt;
            }
            catch (SqlException SQLerr)
            {
                // On a SQL error the message goes to strErrMsg and the current total is returned,
                // which is 0 if the query failed before any row was read.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                strErrMsg = SQLerr.Message;
                return dblAllocAmt;
            }
        }

        /// <summary>
        /// Totals AMOUNT plus DISCOUNT over all allocations made from one document, across every
        /// client and job. With boolActiveJobOnly, allocations on closed jobs are left out. Returns
        /// 0 when nothing matches, and on a SQL error it returns the current total after storing
        /// the message in strErrMsg.
        /// </summary>
        public double GetTotalAllocAmount(SqlCommand objSQlComm, int intDoc, bool boolActiveJobOnly)
        {
            objSQlComm.Parameters.Clear();

            double dblAllocAmt = 0;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            string strSQLComm;
            // The active-only filter works as in the client and job overload: jobs with no status
            // row are kept, and only a 'Closed' description excludes a job.
            if (boolActiveJobOnly)
            {
                strSQLComm = "SELECT  (SUM (A.AMOUNT) + SUM (A.DISCOUNT)) AS ALLOCAMT ";
                strSQLComm += "FROM ALLOCATION A ";
                strSQLComm += "Inner Join Job J on A.JobID = J.ID ";
                strSQLComm += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
                strSQLComm += " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL) ";
                strSQLComm += "and A.DOCID = @DOCID ";
            }
            else
            {
                // With no job filter, only the document id limits the rows summed.
                strSQLComm = "SELECT  (SUM (AMOUNT) + SUM (DISCOUNT)) AS ALLOCAMT FROM ALLOCATION WHERE DOCID = @DOCID ";
            }
            objSQlComm.CommandText = strSQLComm;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
            objSQlComm.Parameters["@DOCID"].Value = intDoc;

            //try and catch for results
            try
            {
                SqlDataReader SQLDataRead = null;

                SQLDataRead = objSQlComm.ExecuteReader();

                while (SQLDataRead.Read())
                {
                    if (SQLDataRead["ALLOCAMT"].ToString() == "")
                    {
                        dblAllocAmt = 0;
                    }
                    else
                    {
                        dblAllocAmt = SetDoubleValue(SQLDataRead["ALLOCAMT"].ToString());
                    }
                }
                SQLDataRead.Close();

                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return dblAllocAmt;
            }
            catch (SqlException SQLerr)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                strErrMsg = SQLerr.Message;
                return dblAllocAmt;
            }
        }

        /// <summary>
        /// Totals AMOUNT plus DISCOUNT for one document and client, optionally limited to jobs in
        /// one cost centre. A cost centre id of 0 means no cost centre filter. With
        /// boolActiveJobOnly, allocations on closed jobs are left out as well.
        /// </summary>
        public double GetTotalAllocAmount(SqlCommand objSQlComm, int intDoc,int iClientID,int iCostID, bool boolActiveJobOnly)
        {
            objSQlComm.Parameters.Clear();

            double dblAllocAmt = 0;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            string strSQLComm;
            if (boolActiveJobOnly)
            {
                strSQLComm = "SELECT  (SUM (A.AMOUNT) + SUM (A.DISCOUNT)) AS ALLOCAMT ";
                strSQLComm += "FROM ALLOCATION A ";
                strSQLComm += "Inner Join Job J on A.JobID = J.ID ";
                strSQLComm += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
                strSQLComm += " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL) ";
                strSQLComm += "and A.DOCID = @DOCID and A.ClientID=@ClientID ";
                // The cost centre is checked on the joined job row. For example, iCostID 3 keeps
                // only allocations on jobs whose CostCentreID is 3.
                if (iCostID != 0)
                    strSQLComm += "and J.CostCentreID=@CostCentreID ";
            }
            else
            {
                // Without the join, the cost-centre limit is applied through a subquery on Job
                // that also requires the job to belong to the same client.
                if (iCostID != 0)
                    strSQLComm = "SELECT  (SUM (AMOUNT) + SUM (DISCOUNT)) AS ALLOCAMT FROM ALLOCATION WHERE DOCID = @DOCID and ClientID=@ClientID and JobID in(Select ID from Job where ClientID=@ClientID and CostCentreID=@CostCentreID)";
                    else
                    strSQLComm = "SELECT  (SUM (AMOUNT) + SUM (DISCOUNT)) AS ALLOCAMT FROM ALLOCATION WHERE DOCID = @DOCID and ClientID=@ClientID ";
            }
            objSQlComm.CommandText = strSQLComm;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
            objSQlComm.Parameters["@DOCID"].Value = intDoc;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
            objSQlComm.Parameters["@ClientID"].Value = iClientID;

            // @CostCentreID is only added when the SQL text above refers to it. Both tests use
            // iCostID != 0, so they must be changed together.
            if (iCostID != 0)
            {
                //check allocations
                objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                objSQlComm.Parameters["@CostCentreID"].Value = iCostID;
            }

            //try and catch for results
            try
            {
                SqlDataReader SQLDataRead = null;

                SQLDataRead = objSQlComm.ExecuteReader();

                while (SQLDataRead.Read())
                {
                    if (SQLDataRead["ALLOCAMT"].ToString() == "")
                    {
                        dblAllocAmt = 0;
                    }
                    else
                    {
                        dblAllocAmt = SetDoubleValue(SQLDataRead["ALLOCAMT"].ToString());
                    }
                }
                SQLDataRead.Close();

                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return dblAllocAmt;
            }
            catch (SqlException SQLerr)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                strErrMsg = SQLerr.Message;
                return dblAllocAmt;
            }
        }


        /// <summary>
        /// Sums only AMOUNT for allocations that carry both the given document id and the given
        /// adjustment id. Discounts are totalled separately by GetTotalDiscAmountByReceipt. Returns
        /// 0 when nothing matches.
        /// </summary>
        public double GetTotalAllocAmountByReceipt(SqlCommand objSQlComm, int intDoc,int intAdjID, bool boolActiveJobOnly)
        {
            objSQlComm.Parameters.Clear();

            double dblAllocAmt = 0;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            string strSQLComm;
            if (boolActiveJobOnly)
            {
                // Only AMOUNT is summed here, so an allocation with a NULL amount does not turn
                // the whole total into NULL.
                strSQLComm = "SELECT  SUM (A.AMOUNT) AS ALLOCAMT ";
                strSQLComm += "FROM ALLOCATION A ";
                strSQLComm += "Inner Join Job J on A.JobID = J.ID ";
                strSQLComm += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
                strSQLComm += " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL) ";
                strSQLComm += "AND A.DOCID = @DOCID AND A.AdjID = @AdjID ";
            }
            else
            {

                strSQLComm = "SELECT  SUM (AMOUNT)  AS ALLOCAMT FROM ALLOCATION WHERE DOCID = @DOCID AND AdjID = @AdjID ";
            }
           
            objSQlComm.CommandText = strSQLComm;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
            objSQlComm.Parameters["@DOCID"].Value = intDoc;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
            objSQlComm.Parameters["@AdjID"].Value = intAdjID;

            //try and catch for results
            try
            {
                SqlDataReader SQLDataRead = null;

                SQLDataRead = objSQlComm.ExecuteReader();

                while (SQLDataRead.Read())
                {
                    if (SQLDataRead["ALLOCAMT"].ToString() == "")
                    {
                        dblAllocAmt = 0;
                    }
                    else
                    {
                        dblAllocAmt = SetDoubleValue(SQLDataRead["ALLOCAMT"].ToString());
                    }
                }
                SQLDataRead.Close();

                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return dblAllocAmt;
            }
            catch (SqlException SQLerr)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                strErrMsg = SQLerr.Message;
                return dblAllocAmt;
            }
        }

        /// <summary>
        /// Sums DISCOUNT for allocations matching both the document id and the adjustment id, with
        /// the same optional closed-job filter as GetTotalAllocAmountByReceipt. The result is still
        /// read through the ALLOCAMT alias and returned as 0 when nothing matches.
        /// </summary>
        public double GetTotalDiscAmountByReceipt(SqlCommand objSQlComm, int intDoc, int intAdjID, bool boolActiveJobOnly)
        {
            objSQlComm.Parameters.Clear();
            
            double dblAllocAmt = 0;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            string strSQLComm;

            if (boolActiveJobOnly)
            {
                // The alias is kept as ALLOCAMT so the reader loop below can match the other total
                // methods.
                strSQLComm = "SELECT  SUM(A.DISCOUNT) AS ALLOCAMT ";
                strSQLComm += "FROM ALLOCATION A ";
                strSQLComm += "Inner Join Job J on A.JobID = J.ID ";
                strSQLComm += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
                strSQLComm += " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL) ";
                strSQLComm += "and A.DOCID = @DOCID  AND A.AdjID = @AdjID ";
            }
            else
            {

                strSQLComm = "SELECT  SUM (DISCOUNT) AS ALLOCAMT FROM ALLOCATION WHERE DOCID = @DOCID AND AdjID = @AdjID ";
            }
            objSQlComm.CommandText = strSQLComm;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
            objSQlComm.Parameters["@DOCID"].Value = intDoc;

            //check allocations
            objSQlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
            objSQlComm.Parameters["@AdjID"].Value = intAdjID;

            //try and catch for results
            try
            {
                SqlDataReader SQLDataRead = null;

                SQLDataRead = objSQlComm.ExecuteReader();

                while (SQLDataRead.Read())
                {
                    // A NULL discount sum, such as when no row matches, is returned as 0.
                    if (SQLDataRead["ALLOCAMT"].ToString() == "")
                    {
                        dblAllocAmt = 0;
                    }
                    else
                    {
                        dblAllocAmt = SetDoubleValue(SQLDataRead["ALLOCAMT"].ToString());
                    }
                }
                SQLDataRead.Close();

                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return dblAllocAmt;
            }
            catch (SqlException SQLerr)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                strErrMsg = SQLerr.Message;
                return dblAllocAmt;
            }
        }

        #endregion  





    }
}
