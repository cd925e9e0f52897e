/*
 * Reads VAT defaults, the next recurring sales-invoice number and several recurring-bill data sets
 * from SQL Server into the shared fields and DataTables of RecurringBill. GetDefaultVAT works out
 * a VAT id, code and rate for the current client and, if asked, its job, and SetVATCodeRate
 * refreshes code and rate from whatever VATID already holds. GetTranID stores the next transaction
 * number in intTranID, and FetchNominalAnalysisData later filters on that same field. The four
 * Fetch methods share objSQlComm and sqlConn: when boolInTran is false each builds its own command
 * and closes the connection afterwards, otherwise it reuses the command already in objSQlComm and
 * leaves the connection open. Each Fetch returns a DataTable, or null after a SqlException with
 * the text kept in ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class RecurringBill
    {
        /// <summary>
        /// Works out the VAT for ClientID in two steps: first the client's own VAT row, then, only
        /// when ClientJobType is exactly "Job", the row for JobID under that client. A job match
        /// with VATID above 0 wins, otherwise the client values are copied into VATID, VATCode and
        /// VATRate. Example: client VAT 2 and job VAT 5 returns 5; no job row leaves VATID at 0, so
        /// it falls back to 2. Returns 0 after a SqlException.
        /// </summary>
        public int GetDefaultVAT(string ClientJobType)
        {
            Cursor.Current = Cursors.WaitCursor;
            int iClientVATID = 0; string sClientVATCode = ""; double dbClientVATRate = 0;
            string sql = "";

            // Clears the shared VAT fields first, so values from an earlier call cannot survive
            // when neither query finds a row.
            VATID = 0; VATCode = ""; VATRate = 0;

            // The inner join on VATRATE means a client whose VATID has no matching rate gives no
            // row, and the locals keep 0 and an empty code.
            sql = "SELECT C.VATID, VR.CODE, VR.RATE FROM CLIENT C, VATRATE VR " +
                    "WHERE VR.ID=C.VATID AND C.ID=@ID";
            SqlCommand objSQlComm = new SqlCommand(sql, Connection);

            // The shared Connection is opened here if needed but is not closed by this method, so
            // it stays open for the caller.
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }

            objSQlComm = new SqlCommand(sql, Connection);
            SqlDataReader dr = null;
            try
            {
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ID"].Value = ClientID;

                dr = objSQlComm.ExecuteReader();

                VATID = 0;
                // If several rows come back, the last one read wins; with none, the locals keep
                // their starting values.
                while (dr.Read())
                {
                    iClientVATID = int.Parse(dr["VATID"].ToString());
                    sClientVATCode = dr["CODE"].ToString().Trim();
                    dbClientVATRate = double.Parse(dr["RATE"].ToString().Trim());

                }
                // The reader has to be closed before the same command runs a second reader on this
                // connection, since a connection allows only one open reader unless multiple
                // active result sets are enabled.
                dr.Close();

                //search client job
                if (ClientJobType == "Job")
                {
                    sql = "SELECT J.VATID, VR.CODE, VR.RATE FROM JOB J, VATRATE VR " +
                        "WHERE VR.ID=J.VATID AND J.CLIENTID=@CLIENTID AND J.ID=@JOBID";
                    objSQlComm.CommandText = sql;
                    // Cleared because the job query uses different parameter names; a leftover @ID
                    // would otherwise be sent with it.
                    objSQlComm.Parameters.Clear();
                    objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    objSQlComm.Parameters["@CLIENTID"].Value = ClientID;
                    objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    objSQlComm.Parameters["@JOBID"].Value = JobID;

                    dr = objSQlComm.ExecuteReader();

                    // Writes straight into the shared fields, so a job row replaces what was reset
                    // earlier.
                    while (dr.Read())
                    {
                        VATID = int.Parse(dr["VATID"].ToString());
                        VATCode = dr["CODE"].ToString().Trim();
                        VATRate = double.Parse(dr["RATE"].ToString().Trim());

                    }
                    dr.Close();
                }

                // VATID is still 0 here when the job query was skipped or found nothing, which is
                // what sends control to the client fallback.
                if (VATID <= 0)
                {
                    VATID = iClientVATID;
                    VATCode = sClientVATCode;
                    VATRate = dbClientVATRate;
                }

                Cursor.Current = Cursors.Default;
                objSQlComm.Dispose();
                return VATID;
            }
            catch (SqlException ex)
            {
                // Callers see only the return value 0; the full exception text, including the
                // stack trace, is left in ErrorMsg.
                ErrorMsg = ex.ToString();
                objSQlComm.Dispose();
                return 0;
            }
            finally
            {
                // The reader is closed on every way out, so the shared Connection stays usable.
                if (dr != null) dr.Close();
            }
        }

        /// <summary>
        /// Reloads VATCode and VATRate for the VATID already set, on a separate connection built
        /// from the shared Connection's string, so the shared connection and any reader on it are
        /// left alone. When no VATRATE row matches, both fields keep their previous values.
        /// </summary>
        public void SetVATCodeRate()
        {
            Cursor.Current = Cursors.WaitCursor;

            string sql = "";
            // Column aliases VATCODE and VATRATE are the names the reader below looks up.
            sql = "SELECT CODE AS VATCODE, RATE AS VATRATE FROM VATRATE " +
                            "WHERE ID=@ID";
            SqlConnection dbCon = new SqlConnection(Connection.ConnectionString);
            if (dbCon.State == ConnectionState.Closed) { dbCon.Open(); }

            SqlCommand objSQlComm = new SqlCommand(sql, dbCon);

            try
            {
                SqlDataReader dr = null;
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ID"].Value = (VATID);

                dr = objSQlComm.ExecuteReader();

                while (dr.Read())
                {
                    VATCode = dr["VATCODE"].ToString().Trim();
                    // double.Parse on the string form follows the current culture's number format.
                    VATRate = double.Parse(dr["VATRATE"].ToString());
                }
                dr.Close();
                Cursor.Current = Cursors.Default;
                objSQlComm.Dispose();

                dbCon.Close();

            }
            catch (SqlException ex)
            {
                // On failure the VAT fields are left as they were and only ErrorMsg tells the
                // caller something went wrong.
                ErrorMsg = ex.ToString();
                objSQlComm.Dispose();
            }
        }

        /// <summary>
        /// Returns one more than the highest TRANID among 'Sales Invoice' rows in RECURRINGJOURNAL
        /// and also stores it in intTranID. Example: a highest TRANID of 41 gives 42; with no such
        /// rows it gives 1. Any exception returns 0 and leaves intTranID unchanged.
        /// </summary>
        public int GetTranID()
        {
            int iID = 0;
            string mySQL = "SELECT MAX(TRANID) AS MAXID FROM RECURRINGJOURNAL WHERE ";
            mySQL += "TRANTYPE = 'Sales Invoice'";

            SqlConnection dbCon = new SqlConnection(Connection.ConnectionString);
            if (dbCon.State == ConnectionState.Closed) { dbCon.Open(); }

            SqlCommand objSQlComm = new SqlCommand(mySQL,dbCon);

            try
            {
                SqlDataReader dr = null;
                dr = objSQlComm.ExecuteReader();

                while (dr.Read())
                {
                    // MAX over no rows still returns one row holding NULL, which this branch turns
                    // into 0 so the first number becomes 1.
                    if (dr["MAXID"] == DBNull.Value)
                        iID = 0;
                    else
                        iID = int.Parse(dr["MAXID"].ToString());
                }
                dr.Close();
                iID++;
                // FetchNominalAnalysisData reads its @TranID from intTranID, so this assignment
                // sets which invoice it loads next.
                intTranID = iID;
                objSQlComm.Dispose();
                dbCon.Close();

                return iID;
            }
            catch
            {
                objSQlComm.Dispose();
                return 0;
            }
        }

        /// <summary>
        /// Builds one row per client and job in RECURRINGWIP for the journal in intID, with the
        /// job's cost centre and the summed unallocated WIP for that client and job. The inner join
        /// on JOB drops recurring rows whose job is missing; the left join on WIP keeps jobs with
        /// no WIP. Returns null after a SqlException.
        /// </summary>
        public DataTable FetchJobData()
        {
            string mySQL;
            SqlDataReader dr = null;
            DataTable dt = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Inside a transaction the existing objSQlComm is reused, so it keeps its
                // connection and transaction; outside one a fresh command is bound to sqlConn.
                if (boolInTran == false)
                {
                    objSQlComm = new SqlCommand();
                    objSQlComm.Connection = sqlConn;
                }
                dt = new DataTable();
                if (sqlConn.State == ConnectionState.Closed) { sqlConn.Open(); }

                mySQL = "";
                mySQL += "SELECT RW.CLIENTID, RW.JOBID,J.CostCentreID, RW.NETAMOUNT,RW.VATAMOUNT,";
                mySQL += "	SUM(W.NETAMOUNT-W.ALLOCAMOUNT) AS UNALLOCAMOUNT ";
                mySQL += "FROM RECURRINGWIP RW INNER JOIN JOB J on J.ID=RW.JobID LEFT OUTER JOIN WIP W ";
                mySQL += "ON (RW.CLIENTID=W.CLIENTID AND W.JOBID=RW.JOBID AND ";
                // AND binds tighter than OR, so a WIP row counts when it is a passed Time or
                // Expense item, or any Journal item, and also matches the client and job.
                mySQL += "((W.TRANTYPE IN ('Time', 'Expense')) AND (W.PASSED = 'Yes') OR (W.TRANTYPE = 'Journal'))) ";
                mySQL += "WHERE RW.JOURNALID=@JOURNALID ";
                // Grouping on every non-summed column gives one output row per recurring line,
                // with SUM over all its matching WIP rows.
                mySQL += "GROUP BY RW.CLIENTID, RW.JOBID,J.CostCentreID, RW.NETAMOUNT,RW.VATAMOUNT ";

                objSQlComm.CommandText = mySQL;
                objSQlComm.Parameters.Clear();
                objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQlComm.Parameters["@JOURNALID"].Value = intID;

                objSQlComm.CommandText = mySQL;
                dr = objSQlComm.ExecuteReader();

                // Columns are added in a fixed order and the value arrays below must follow that
                // same order, which is why CostCentreID comes last here though it is third in the
                // SELECT.
                dt.Columns.Add("CLIENTID", Type.GetType("System.Int32"));
                dt.Columns.Add("JOBID", Type.GetType("System.Int32"));
                dt.Columns.Add("NETAMOUNT", Type.GetType("System.Double"));
                dt.Columns.Add("VATAMOUNT", Type.GetType("System.Double"));
                dt.Columns.Add("UNALLOCAMOUNT", Type.GetType("System.Double"));
                // ACTUALNETAMOUNT is filled with 0 for every row; nothing in this method sets it.
                dt.Columns.Add("ACTUALNETAMOUNT", Type.GetType("System.Double"));
                dt.Columns.Add("CostCentreID", Type.GetType("System.Int32"));

                double dblAmount = 0;

                while (dr.Read())
                {
                    // A job with no qualifying WIP yields a NULL sum from the left join, which is
                    // stored as 0.
                    if (dr["UNALLOCAMOUNT"] == DBNull.Value)
                        dblAmount = 0;
                    else
                        dblAmount = SetDoubleValue(dr["UNALLOCAMOUNT"]);

                    dt.Rows.Add(new Object[] { SetIntegerValue(dr["CLIENTID"]),SetIntegerValue(dr["JOBID"])
                        ,SetDoubleValue(dr["NETAMOUNT"]),SetDoubleValue(dr["VATAMOUNT"]),dblAmount, 0,SetIntegerValue(dr["CostCentreID"])});
                }
                dr.Close();
                // The command and connection are only released outside a transaction, so an outer
                // transaction keeps its open connection.
                if (boolInTran == false)
                {
                    objSQlComm.Dispose();

                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return dt;

            }
            catch (SqlException ex)
            {
                ErrorMsg = ex.ToString();
                if (dr != null) dr.Close();
                if (boolInTran == false)
                {
                    objSQlComm.Dispose();

                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                // Null signals a SqlException, whereas an empty table means the query ran and
                // matched nothing.
                return null;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Loads the 'Bills Raised' WIP rows for the given journal id, with their net and VAT
        /// amounts in both plain and converted form. Only SqlException is caught, so a NULL in any
        /// amount column throws from Convert instead of reading as 0.
        /// </summary>
        public DataTable FetchWIPJobData(int intJournalID)
        {
            string mySQL;
            SqlDataReader dr = null;
            DataTable dt = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (boolInTran == false)
                {
                    objSQlComm = new SqlCommand();
                    objSQlComm.Connection = sqlConn;
                }
                dt = new DataTable();
                if (sqlConn.State == ConnectionState.Closed) { sqlConn.Open(); }

                mySQL = "SELECT JOBID,NETAMOUNT,VATAMOUNT,CONVNETAMOUNT,CONVVATAMOUNT FROM WIP " +
                    "Where TranSubType=@TranSubType and JOURNALID=@JOURNALID ";
                objSQlComm.CommandText = mySQL;
                objSQlComm.Parameters.Clear();
                objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                // The subtype is passed as a parameter value, so the filter is an exact match on
                // 'Bills Raised'.
                objSQlComm.Parameters["@TranSubType"].Value = "Bills Raised";
                objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQlComm.Parameters["@JOURNALID"].Value = intJournalID;

                objSQlComm.CommandText = mySQL;
                dr = objSQlComm.ExecuteReader();

                dt.Columns.Add("JOBID", Type.GetType("System.Int32"));
                dt.Columns.Add("NETAMOUNT", Type.GetType("System.Double"));
                dt.Columns.Add("VATAMOUNT", Type.GetType("System.Double"));
                dt.Columns.Add("CONVNETAMOUNT", Type.GetType("System.Double"));
                dt.Columns.Add("CONVVATAMOUNT", Type.GetType("System.Double"));


                double dblAmount = 0;

                while (dr.Read())
                {

                    // Array order matches the five columns added above: JOBID, NETAMOUNT,
                    // VATAMOUNT, CONVNETAMOUNT, CONVVATAMOUNT.
                    dt.Rows.Add(new Object[] { Convert.ToInt32(dr["JOBID"]),Convert.ToDouble(dr["NETAMOUNT"])
                        ,Convert.ToDouble(dr["VATAMOUNT"]),Convert.ToDouble(dr["CONVNETAMOUNT"])
                        ,Convert.ToDouble(dr["CONVVATAMOUNT"])});
                }
                dr.Close();
                // Same rule as the other fetches: leave command and connection open while
                // boolInTran is true.
                if (boolInTran == false)
                {
                    objSQlComm.Dispose();

                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return dt;

            }
            catch (SqlException ex)
            {
                ErrorMsg = ex.ToString();
                if (dr != null) dr.Close();
                if (boolInTran == false)
                {
                    objSQlComm.Dispose();

                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return null;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Lists the WIP items for one client and job that still have an unallocated amount, using
        /// the same qualifying rule as FetchJobData: passed Time and Expense items, or Journal
        /// items. Rows come back ordered by TRANDATE and then ID, so items on the same date keep a
        /// stable order. Returns null after a SqlException.
        /// </summary>
        public DataTable FetchWIPAllocationData(int CID, int JID)
        {
            string mySQL;
            SqlDataReader dr = null;
            DataTable dt = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (boolInTran == false)
                {
                    objSQlComm = new SqlCommand();
                    objSQlComm.Connection = sqlConn;
                }
                dt = new DataTable();
                if (sqlConn.State == ConnectionState.Closed) { sqlConn.Open(); }

                mySQL = "";
                mySQL += "SELECT ID, JOURNALID, CLIENTID, JOBID, STAFFID,";
                mySQL += "TRANTYPE, TRANDATE, WIPDRID, WIPCRID,";
                // UNALLOCAMOUNT is NETAMOUNT minus ALLOCAMOUNT, e.g. 500 net with 200 allocated
                // gives 300.
                mySQL += "(NETAMOUNT-ALLOCAMOUNT) AS UNALLOCAMOUNT FROM WIP ";
                mySQL += "WHERE ((TRANTYPE IN ('Time', 'Expense')) AND (PASSED = 'Yes') OR (TRANTYPE = 'Journal')) ";
                // Rows whose remainder is exactly zero are left out; negative remainders still
                // come through.
                mySQL += "AND (NETAMOUNT-ALLOCAMOUNT)<>0 ";
                mySQL += "AND CLIENTID=@CLIENTID AND JOBID=@JOBID ";
                mySQL += "ORDER BY TRANDATE,ID";
                objSQlComm.CommandText = mySQL;
                objSQlComm.Parameters.Clear();
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters["@CLIENTID"].Value = CID;
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters["@JOBID"].Value = JID;

                objSQlComm.CommandText = mySQL;
                dr = objSQlComm.ExecuteReader();

                dt.Columns.Add("ID", Type.GetType("System.Int32"));
                dt.Columns.Add("JOURNALID", Type.GetType("System.Int32"));
                dt.Columns.Add("CLIENTID", Type.GetType("System.Int32"));
                dt.Columns.Add("JOBID", Type.GetType("System.Int32"));
                dt.Columns.Add("STAFFID", Type.GetType("System.Int32"));
                dt.Columns.Add("TRANTYPE", Type.GetType("System.String"));
                dt.Columns.Add("TRANDATE", Type.GetType("System.DateTime"));
                dt.Columns.Add("WIPDRID", Type.GetType("System.Int32"));
                dt.Columns.Add("WIPCRID", Type.GetType("System.Int32"));
                dt.Columns.Add("UNALLOCAMOUNT", Type.GetType("System.Double"));

                double dblAmount = 0;

                while (dr.Read())
                {
                    if (dr["UNALLOCAMOUNT"] == DBNull.Value)
                        dblAmount = 0;
                    else
                        dblAmount = Convert.ToDouble(dr["UNALLOCAMOUNT"]);

                    // The ten values follow the column order above, with UNALLOCAMOUNT last from
                    // dblAmount.
                    dt.Rows.Add(new Object[] { Convert.ToInt32(dr["ID"]), Convert.ToInt32(dr["JOURNALID"])
                        ,Convert.ToInt32(dr["CLIENTID"]),Convert.ToInt32(dr["JOBID"])
                        ,Convert.ToInt32(dr["STAFFID"]),Convert.ToString(dr["TRANTYPE"])
                        ,Convert.ToDateTime(dr["TRANDATE"]),Convert.ToInt32(dr["WIPDRID"])
                        ,Convert.ToInt32(dr["WIPCRID"]),dblAmount});
                }
                dr.Close();
                if (boolInTran == false)
                {
                    objSQlComm.Dispose();

                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return dt;

            }
            catch (SqlException ex)
            {
                ErrorMsg = ex.ToString();
                if (dr != null) dr.Close();
                if (boolInTran == false)
                {
                    objSQlComm.Dispose();

                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return null;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Loads the 'Analysis' and 'Control' lines of the recurring sales invoice whose TranID is
        /// in intTranID, with the nominal code from Nominalanalysis and, for each line, the
        /// NominalID of the line its VATRefID points at. intTranID must be set first, for example
        /// by GetTranID. Returns null after a SqlException.
        /// </summary>
        public DataTable FetchNominalAnalysisData()
        {
            string mySQL;
            SqlDataReader dr = null;
            DataTable dt = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (boolInTran == false)
                {
                    objSQlComm = new SqlCommand();
                    objSQlComm.Connection = sqlConn;
                }
                dt = new DataTable();
                if (sqlConn.State == ConnectionState.Closed) { sqlConn.Open(); }

                int VatContId;
                mySQL = "";
                mySQL += "SELECT J.ID, J.NominalID, J.TranSubType, N.Code NominalCode, N.Description NominalDesc, ";
                mySQL += "J.Debit, J.Credit, J.VATID, J.VATCode, J.VATRate, J.NetAmount, J.VATAmount, ";
                mySQL += "J.GrossAmount, J.Narration, J.HeaderNarration, J.CostCentreID, J.VATRefID, RJ.NominalID VATContID ";
                mySQL += "FROM RecurringJournal J ";
                // A left join, so a line with no matching nominal still appears, with an empty
                // NomCode.
                mySQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                mySQL += "LEFT OUTER JOIN RecurringJournal RJ ON J.VATRefID = RJ.ID ";
                mySQL += "WHERE J.TranType = 'Sales Invoice' AND J.TranSubType IN('Analysis','Control') ";
                mySQL += "AND J.TranID = @TranID ";

                objSQlComm.CommandText = mySQL;
                objSQlComm.Parameters.Clear();
                objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objSQlComm.Parameters["@TranID"].Value = intTranID;

                objSQlComm.CommandText = mySQL;
                dr = objSQlComm.ExecuteReader();

                dt.Columns.Add("ID", Type.GetType("System.Int32"));
                dt.Columns.Add("TranSubType", Type.GetType("System.String"));
                dt.Columns.Add("VATRefID", Type.GetType("System.Int32"));
                dt.Columns.Add("Debit", Type.GetType("System.Double"));
                dt.Columns.Add("Credit", Type.GetType("System.Double"));
                dt.Columns.Add("Net", Type.GetType("System.Double"));
                dt.Columns.Add("VATID", Type.GetType("System.Int32"));
                dt.Columns.Add("VATCode", Type.GetType("System.String"));
                dt.Columns.Add("VATRate", Type.GetType("System.Double"));
                dt.Columns.Add("VATCodeRate", Type.GetType("System.String"));
                dt.Columns.Add("VATAmt", Type.GetType("System.Double"));
                dt.Columns.Add("Gross", Type.GetType("System.Double"));
                dt.Columns.Add("VATContID", Type.GetType("System.Int32"));
                dt.Columns.Add("NomID", Type.GetType("System.Int32"));
                dt.Columns.Add("NomCode", Type.GetType("System.String"));
                dt.Columns.Add("Narr", Type.GetType("System.String"));
                dt.Columns.Add("HeaderNarration", Type.GetType("System.String"));
                dt.Columns.Add("CostCentreID", Type.GetType("System.Int32"));

                while (dr.Read())
                {

                    // A missing VAT control nominal is stored as 0 rather than DBNull.
                    if (dr["VATContID"] == DBNull.Value)
                        VatContId = 0;
                    else
                        VatContId = Convert.ToInt32(dr["VATContID"]);
                    // VATCodeRate is the code, a space, the rate as text and a percent sign, e.g.
                    // code S with rate 20 gives "S 20%". Values follow the column order declared
                    // above.
                    dt.Rows.Add(new Object[] { Convert.ToInt32(dr["ID"]), Convert.ToString(dr["TranSubType"]), Convert.ToInt32(dr["VATRefID"])
                        ,Convert.ToDouble(dr["Debit"]), Convert.ToDouble(dr["Credit"]), Convert.ToDouble(dr["NetAmount"])
                        ,Convert.ToInt32(dr["VATID"]), Convert.ToString(dr["VATCode"]), Convert.ToDouble(dr["VATRate"]) ,Convert.ToString(dr["VATCode"])
                        + " " + Convert.ToString(dr["VATRate"]) + "%",Convert.ToDouble(dr["VATAmount"]), Convert.ToDouble(dr["GrossAmount"])
                        ,VatContId, Convert.ToInt32(dr["NominalID"]), Convert.ToString(dr["NominalCode"]), Convert.ToString(dr["Narration"])
                        ,dr["HeaderNarration"].ToString(),Convert.ToInt32(dr["CostCentreID"])});
                }
                dr.Close();
                // The command and connection are only released when no transaction is running, the
                // same as in the other fetch methods.
                if (boolInTran == false)
                {
                    objSQlComm.Dispose();

                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return dt;

            }
            catch (SqlException ex)
            {
                ErrorMsg = ex.ToString();
                if (dr != null) dr.Close();
                if (boolInTran == false)
                {
                    objSQlComm.Dispose();

                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return null;
            }
            finally
            {
            }
        }
    }
}
