/*
 * Reads the receipt journal rows for one document number into DataTables, and writes one such
 * journal row back. All three FetchBatchData overloads filter JOURNAL to 'RECEIPT' rows with
 * subtype 'Master Control' whose nominal account is a bank account and whose DOCNO equals the
 * strDocNo field. They turn each reader row into a typed DataTable row and label its period
 * through the shared strPeriodDesc field. The year-aware overload sums allocations through WIP and
 * ALLOCATION. The parameterless overload is fixed to year flag 'C'. The SqlCommand overload reuses
 * a command the caller supplies and returns fewer columns. InsertSplitMasterControl builds a
 * JOURNAL row from instance fields and stores the new identity in intID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo {
    public partial class Receipt {

        /// <summary>
        /// Returns the receipt rows for strDocNo in the given year flag, with ALLOCAMOUNT computed
        /// from the ALLOCATION table. It returns null when a SqlException occurs, leaving the
        /// message in strErrMsg. Only SqlException is caught, so any other exception propagates to
        /// the caller.
        /// </summary>
        public DataTable FetchBatchData(string TransactionYear) {
            // The wait cursor is reset to Default on both the success return and the SqlException
            // return.
            Cursor.Current = Cursors.WaitCursor;
            DataTable dtbl = new DataTable();
            string strSQL = "";
            // The WHERE test J.NOMINALID = N.ID, together with N.ISBANKACC = 'Yes', drops every
            // journal with no matching bank nominal, so the left join to N acts as an inner join.
            // ALLOCAMOUNT adds up the CONVAMOUNT of every allocation joined through the WIP row
            // and flips its sign when that WIP net amount is negative. For example, allocations of
            // 50 and 30 against a WIP row with netamount -100 give -80. The GROUP BY then folds
            // the joined rows back into one row per journal.
            strSQL = "SELECT J.ID, J.TRANID, J.DOCNO, J.DOCDATE, J.REFNO, J.PayType, J.TRANDATE, "
                     + "J.PERIODNO, PD.PERIODDESC, J.TRANTYPE, J.TRANSUBTYPE, "
					 + "sum(case when WIP.netamount <0 then -AL.CONVAMOUNT else AL.CONVAMOUNT end) AS ALLOCAMOUNT,  J.CLIENTID, J.JOBID, J.RECONCILED, "
                     + "J.NARRATION, J.HEADERNARRATION, J.HEADERTOTAL, J.CONVDEBIT AS TOTAL, "
                     + "NA.NAME AS CLIENTNAME, CL.CODE AS CLIENTCODE, JO.NAME AS JOBNAME, JO.CODE AS JOBCODE,  "
                     + "J.ANALYSISID, J.CONVNETAMOUNT AS NETAMOUNT, J.CONVVATAMOUNT AS VATAMOUNT, "
                     + "(N.CODE + '    ' + N.DESCRIPTION) AS BANKACCOUNT, N1.DESCRIPTION AS ANALYSISDESC, "
                     + "C.DESCRIPTION AS CURRENCY, J.YearFlag "
                     + "FROM JOURNAL J "
                     + "LEFT OUTER JOIN CLIENT CL ON J.CLIENTID = CL.ID "
                     + "LEFT OUTER JOIN JOB JO ON J.JOBID = JO.ID "
                     + "LEFT OUTER JOIN NAME NA ON CL.NAMEID = NA.ID "
                     + "LEFT OUTER JOIN NOMINALANALYSIS N ON J.NOMINALID = N.ID "
                     + "LEFT OUTER JOIN NOMINALANALYSIS N1 ON J.ANALYSISID = N1.ID "
                     + "LEFT OUTER JOIN CURRENCY C ON N.CURRENCYID = C.ID "
                     + "LEFT OUTER JOIN PERIODSDATE PD ON J.PERIODNO = PD.PERIODNO "
                     + "left Join WIP on WIP.Journalid=J.ID and WIP.TranType='Receipt' "
					 + "LEFT OUTER JOIN ALLOCATION AL ON ((WIP.Journalid = AL.ADJID or WIP.Journalid = AL.DocID) and WIP.Clientid=AL.Clientid and WIP.Jobid=AL.Jobid) "
					+ "WHERE J.TRANTYPE = 'RECEIPT' AND J.TRANSUBTYPE = 'Master Control' AND J.NOMINALID = N.ID "
                     + "AND N.ISBANKACC = 'Yes' AND J.DOCNO = @DOCNO AND J.YEARFLAG = @YEARFLAG "
                     + "GROUP BY J.ID, J.TranID, J.DocNo, J.DocDate, J.RefNo, J.PayType, J.TranDate, J.PeriodNo, PD.PeriodDesc, J.TranType, J.TranSubType,J.AllocAmount,"
                     + "J.ClientID, J.JobID, J.Reconciled, J.Narration, "
                     + "J.HeaderNarration, J.HeaderTotal, J.ConvDebit,"
                     + "NA.Name, CL.Code, JO.Code, JO.Name, JO.Code, J.AnalysisID, J.ConvNetAmount, "
                     + "J.ConvVATAmount, N.Code,N.Description, N1.Description, C.Description, J.YearFlag ORDER BY J.TRANDATE";

            SqlCommand cmd = new SqlCommand(strSQL, Connection);
            // This command gets 300 seconds instead of the SqlCommand default of 30, because of
            // the aggregate over WIP and ALLOCATION joins.
            cmd.CommandTimeout = 300;
            cmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
            cmd.Parameters["@DOCNO"].Value = strDocNo;
            cmd.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
            // A null year is sent as an empty string rather than as a null Value, because
            // SqlClient rejects a parameter whose Value is null as not supplied.
            cmd.Parameters["@YEARFLAG"].Value = (object)TransactionYear ?? "";
            // The reader starts as null so the catch block can tell whether ExecuteReader got as
            // far as opening it.
            SqlDataReader dr = null;
            try {
                // The connection is opened only if it is closed. The success path leaves it open
                // for later calls, and only the catch path closes it.
                if (Connection.State == ConnectionState.Closed) {
                    Connection.Open();
                }
                dr = cmd.ExecuteReader();
                // Rows.Add below is positional, so these 27 columns must stay in the same order as
                // the 27 values in the row array.
                dtbl.Columns.Add("ID", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANID", Type.GetType("System.String"));
                dtbl.Columns.Add("REFNO", Type.GetType("System.String"));
                dtbl.Columns.Add("PayType", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANTYPE", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANSUBTYPE", Type.GetType("System.String"));
                dtbl.Columns.Add("ALLOCAMOUNT", Type.GetType("System.Double"));
                dtbl.Columns.Add("CLIENTID", Type.GetType("System.String"));
                dtbl.Columns.Add("JOBID", Type.GetType("System.String"));
                dtbl.Columns.Add("CLIENTNAME", Type.GetType("System.String"));
                dtbl.Columns.Add("JOBNAME", Type.GetType("System.String"));
                dtbl.Columns.Add("CLIENTCODE", Type.GetType("System.String"));
                dtbl.Columns.Add("JOBCODE", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANDATE", Type.GetType("System.DateTime"));
                dtbl.Columns.Add("PERIODNO", Type.GetType("System.String"));
                dtbl.Columns.Add("PERIODDESC", Type.GetType("System.String"));
                dtbl.Columns.Add("BANKACCOUNT", Type.GetType("System.String"));
                dtbl.Columns.Add("DOCNO", Type.GetType("System.String"));
                dtbl.Columns.Add("DOCDATE", Type.GetType("System.DateTime"));
                dtbl.Columns.Add("HEADERTOTAL", Type.GetType("System.Double"));
                dtbl.Columns.Add("HEADERNARRATION", Type.GetType("System.String"));
                dtbl.Columns.Add("NARRATION", Type.GetType("System.String"));
                dtbl.Columns.Add("TOTAL", Type.GetType("System.Double"));
                dtbl.Columns.Add("NETAMOUNT", Type.GetType("System.Double"));
                dtbl.Columns.Add("VATAMOUNT", Type.GetType("System.Double"));
                dtbl.Columns.Add("ANALYSISDESC", Type.GetType("System.String"));
                dtbl.Columns.Add("RECONCILED", Type.GetType("System.String"));

                while (dr.Read()) {
                    // Convert.ToDateTime(null) gives DateTime.MinValue. That value stands as "no
                    // date" whenever the column is NULL, because DBNull.ToString() is empty.
                    DateTime TranDate = Convert.ToDateTime(null);
                    if (dr["TRANDATE"].ToString().Length > 0) TranDate = Convert.ToDateTime(dr["TRANDATE"].ToString());

                    DateTime DocDate = Convert.ToDateTime(null);
                    if (dr["DOCDATE"].ToString().Length > 0) DocDate = Convert.ToDateTime(dr["DOCDATE"].ToString());

                    string strAnalysisDesc = "";
                    // An analysis ID that SetIntegerValue turns into 0 marks the receipt as split
                    // over several analyses. In that case the fixed label Split Analysis replaces
                    // the joined description.
                    if (SetIntegerValue(dr["ANALYSISID"].ToString()) == 0) {
                        strAnalysisDesc = "Split Analysis";
                    } else {
                        strAnalysisDesc = dr["ANALYSISDESC"].ToString();
                    }

                    // With year flag C, a period number of 9999 gives "Future Period", and any
                    // other period takes its PERIODSDATE description. Any other flag, for example
                    // "P", gives "Previous Year" whatever the period. The label goes into the
                    // strPeriodDesc field, so after the loop that field holds the last row's
                    // label.
                    if (Convert.ToString(dr["YearFlag"]) == "C") {
                        if (SetIntegerValue(dr["PeriodNo"]) == 9999) strPeriodDesc = "Future Period";
                        else strPeriodDesc = Convert.ToString(dr["PeriodDesc"]);
                    } else {
                        strPeriodDesc = "Previous Year";
                    }

                    // SUM returns NULL when the left joins find no allocation, so such receipts
                    // get 0 here instead of a failed conversion.
                    double dblAllocAmount = 0;
                    if (dr["ALLOCAMOUNT"] != System.DBNull.Value) {
                        dblAllocAmount = SetDoubleValue(dr["ALLOCAMOUNT"].ToString());
                    }

                    // The amount columns go through SetDoubleValue so they fit the System.Double
                    // columns, and the two dates are passed as DateTime values.
                    dtbl.Rows.Add(new object[] { dr["ID"].ToString(), dr["TRANID"].ToString(), dr["REFNO"].ToString(),
                    dr["PayType"].ToString(),
                    dr["TRANTYPE"].ToString(), dr["TRANSUBTYPE"].ToString(), dblAllocAmount, dr["CLIENTID"].ToString(), dr["JOBID"].ToString(),
                    dr["CLIENTNAME"].ToString(), dr["JOBNAME"].ToString(), dr["CLIENTCODE"].ToString(),
                    dr["JOBCODE"].ToString(), TranDate, dr["PERIODNO"].ToString(), strPeriodDesc,
                    dr["BANKACCOUNT"].ToString(), dr["DOCNO"].ToString(), DocDate, SetDoubleValue(dr["HEADERTOTAL"].ToString()),
                    dr["HEADERNARRATION"].ToString(), dr["NARRATION"].ToString(), SetDoubleValue(dr["TOTAL"].ToString()),
                    SetDoubleValue(dr["NETAMOUNT"].ToString()), SetDoubleValue(dr["VATAMOUNT"].ToString()),
                    strAnalysisDesc, dr["RECONCILED"].ToString()});
                }
                // The reader is closed and the command disposed, but the shared Connection stays
                // open.
                dr.Close();
                cmd.Dispose();
                Cursor.Current = Cursors.Default;
                return dtbl;
            } catch (SqlException ex) {
                Cursor.Current = Cursors.Default;
                // Only the message text is kept. The null return is the sole failure signal, so
                // callers must check for null before using the table.
                strErrMsg = ex.Message;
                Connection.Close();
                if (dr != null) dr.Close();
                cmd.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Returns the current-year (YEARFLAG 'C') receipt rows for strDocNo, reading ALLOCAMOUNT
        /// straight from the journal column instead of summing allocations. It has the same
        /// 27-column layout, period labelling and null-on-SqlException contract as the year-aware
        /// overload.
        /// </summary>
        public DataTable FetchBatchData() {
            Cursor.Current = Cursors.WaitCursor;
            DataTable dtbl = new DataTable();
            // The ALLOCATION join on ADJID adds no selected column, but it can repeat a journal
            // row once per allocation, and the GROUP BY over every selected journal column
            // collapses those repeats.
            string strSQL = "SELECT J.ID, J.TRANID, J.DOCNO, J.DOCDATE, J.REFNO, J.PayType, J.TRANDATE, "
                            + "J.PERIODNO, PD.PERIODDESC, J.TRANTYPE, J.TRANSUBTYPE, "
                            + "J.ALLOCAMOUNT AS ALLOCAMOUNT,  J.CLIENTID, J.JOBID, J.RECONCILED, "
                            + "J.NARRATION, J.HEADERNARRATION, J.HEADERTOTAL, J.CONVDEBIT AS TOTAL, "
                            + "NA.NAME AS CLIENTNAME, CL.CODE AS CLIENTCODE, JO.NAME AS JOBNAME, JO.CODE AS JOBCODE,  "
                            + "J.ANALYSISID, J.CONVNETAMOUNT AS NETAMOUNT, J.CONVVATAMOUNT AS VATAMOUNT, "
                            + "(N.CODE + '    ' + N.DESCRIPTION) AS BANKACCOUNT, N1.DESCRIPTION AS ANALYSISDESC, "
                            + "C.DESCRIPTION AS CURRENCY, J.YEARFLAG "
                            + "FROM JOURNAL J "
                            + "LEFT OUTER JOIN CLIENT CL ON J.CLIENTID = CL.ID "
                            + "LEFT OUTER JOIN JOB JO ON J.JOBID = JO.ID "
                            + "LEFT OUTER JOIN NAME NA ON CL.NAMEID = NA.ID "
                            + "LEFT OUTER JOIN NOMINALANALYSIS N ON J.NOMINALID = N.ID "
                            + "LEFT OUTER JOIN NOMINALANALYSIS N1 ON J.ANALYSISID = N1.ID "
                            + "LEFT OUTER JOIN CURRENCY C ON N.CURRENCYID = C.ID "
                            + "LEFT OUTER JOIN PERIODSDATE PD ON J.PERIODNO = PD.PERIODNO "
                            + "LEFT OUTER JOIN ALLOCATION AL ON J.ID = AL.ADJID "
                            + "WHERE TRANTYPE = 'RECEIPT'"
                            + "AND TRANSUBTYPE = 'Master Control' AND J.NOMINALID = N.ID AND N.ISBANKACC = 'Yes' AND DOCNO = @DOCNO "
                            + " AND J.YEARFLAG = 'C' "
                             + "GROUP BY J.ID, J.TranID, J.DocNo, J.DocDate, J.RefNo, J.PayType, J.TranDate, J.PeriodNo, PD.PeriodDesc, J.TranType, J.TranSubType,J.ALLOCAMOUNT,"
                            + "J.ClientID, J.JobID, J.Reconciled, J.Narration, "
                            + "J.HeaderNarration, J.HeaderTotal, J.ConvDebit,"
                            + "NA.Name, CL.Code, JO.Code, JO.Name, JO.Code, J.AnalysisID, J.ConvNetAmount, "
                            + "J.ConvVATAmount, N.Code,N.Description, N1.Description, C.Description, J.YearFlag ORDER BY TRANDATE";

            // No CommandTimeout is set, so this query runs with the SqlCommand default.
            SqlCommand cmd = new SqlCommand(strSQL, Connection);
            cmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
            cmd.Parameters["@DOCNO"].Value = strDocNo;
            SqlDataReader dr = null;
            try {
                // As in the year-aware overload, the connection is opened only when closed and is
                // closed again only on a SqlException.
                if (Connection.State == ConnectionState.Closed) {
                    Connection.Open();
                }
                dr = cmd.ExecuteReader();
                // The column order must match the positional row array built in the loop below.
                dtbl.Columns.Add("ID", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANID", Type.GetType("System.String"));
                dtbl.Columns.Add("REFNO", Type.GetType("System.String"));
                dtbl.Columns.Add("PayType", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANTYPE", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANSUBTYPE", Type.GetType("System.String"));
                dtbl.Columns.Add("ALLOCAMOUNT", Type.GetType("System.Double"));
                dtbl.Columns.Add("CLIENTID", Type.GetType("System.String"));
                dtbl.Columns.Add("JOBID", Type.GetType("System.String"));
                dtbl.Columns.Add("CLIENTNAME", Type.GetType("System.String"));
                dtbl.Columns.Add("JOBNAME", Type.GetType("System.String"));
                dtbl.Columns.Add("CLIENTCODE", Type.GetType("System.String"));
                dtbl.Columns.Add("JOBCODE", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANDATE", Type.GetType("System.DateTime"));
                dtbl.Columns.Add("PERIODNO", Type.GetType("System.String"));
                dtbl.Columns.Add("PERIODDESC", Type.GetType("System.String"));
                dtbl.Columns.Add("BANKACCOUNT", Type.GetType("System.String"));
                dtbl.Columns.Add("DOCNO", Type.GetType("System.String"));
                dtbl.Columns.Add("DOCDATE", Type.GetType("System.DateTime"));
                dtbl.Columns.Add("HEADERTOTAL", Type.GetType("System.Double"));
                dtbl.Columns.Add("HEADERNARRATION", Type.GetType("System.String"));
                dtbl.Columns.Add("NARRATION", Type.GetType("System.String"));
                dtbl.Columns.Add("TOTAL", Type.GetType("System.Double"));
                dtbl.Columns.Add("NETAMOUNT", Type.GetType("System.Double"));
                dtbl.Columns.Add("VATAMOUNT", Type.GetType("System.Double"));
                dtbl.Columns.Add("ANALYSISDESC", Type.GetType("System.String"));
                dtbl.Columns.Add("RECONCILED", Type.GetType("System.String"));

                while (dr.Read()) {
                    // DateTime.MinValue stays in place when TRANDATE is NULL. Non-empty values are
                    // parsed from their string form with the current culture.
                    DateTime TranDate = Convert.ToDateTime(null);
                    if (dr["TRANDATE"].ToString().Length > 0) TranDate = Convert.ToDateTime(dr["TRANDATE"].ToString());

                    DateTime DocDate = Convert.ToDateTime(null);
                    if (dr["DOCDATE"].ToString().Length > 0) DocDate = Convert.ToDateTime(dr["DOCDATE"].ToString());

                    string strAnalysisDesc = "";
                    // An ANALYSISID that converts to 0 is shown as Split Analysis, exactly as in
                    // the year-aware overload.
                    if (SetIntegerValue(dr["ANALYSISID"].ToString()) == 0) {
                        strAnalysisDesc = "Split Analysis";
                    } else {
                        strAnalysisDesc = dr["ANALYSISDESC"].ToString();
                    }

                    // In current-year rows, period 9999 is labelled as a future period. Because
                    // the SQL keeps only YEARFLAG 'C', the "Previous Year" branch is not reached
                    // by this query.
                    if (Convert.ToString(dr["YearFlag"]) == "C") {
                        if (SetIntegerValue(dr["PeriodNo"]) == 9999) strPeriodDesc = "Future Period";
                        else strPeriodDesc = Convert.ToString(dr["PeriodDesc"]);
                    } else {
                        strPeriodDesc = "Previous Year";
                    }

                    double dblAllocAmount = 0;
                    // J.ALLOCAMOUNT may be NULL on the journal, so the default of 0 is kept in
                    // that case.
                    if (dr["ALLOCAMOUNT"] != System.DBNull.Value) {
                        dblAllocAmount = SetDoubleValue(dr["ALLOCAMOUNT"].ToString());
                    }

                    // This array holds 27 values in the same order as the columns above.
                    dtbl.Rows.Add(new object[] { dr["ID"].ToString(), dr["TRANID"].ToString(), dr["REFNO"].ToString(),
                    dr["PayType"].ToString(),
                    dr["TRANTYPE"].ToString(), dr["TRANSUBTYPE"].ToString(), dblAllocAmount, dr["CLIENTID"].ToString(), dr["JOBID"].ToString(),
                    dr["CLIENTNAME"].ToString(), dr["JOBNAME"].ToString(), dr["CLIENTCODE"].ToString(), dr["JOBCODE"].ToString(), TranDate, dr["PERIODNO"].ToString(), strPeriodDesc,
                    dr["BANKACCOUNT"].ToString(), dr["DOCNO"].ToString(), DocDate, SetDoubleValue(dr["HEADERTOTAL"].ToString()), dr["HEADERNARRATION"].ToString(), dr["NARRATION"].ToString(),
                    SetDoubleValue(dr["TOTAL"].ToString()), SetDoubleValue(dr["NETAMOUNT"].ToString()), SetDoubleValue(dr["VATAMOUNT"].ToString()), strAnalysisDesc, dr["RECONCILED"].ToString()});
                }
                // The shared connection is left open for the next call.
                dr.Close();
                cmd.Dispose();
                Cursor.Current = Cursors.Default;
                return dtbl;
            } catch (SqlException ex) {
                Cursor.Current = Cursors.Default;
                strErrMsg = ex.Message;
                Connection.Close();
                if (dr != null) dr.Close();
                cmd.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Fetches a reduced current-year view of strDocNo's receipt rows through a command the
        /// caller owns. This overload never opens or closes a connection, so the command's
        /// connection must already be open. It takes TOTAL from J.DEBIT rather than CONVDEBIT and
        /// returns no client, job, analysis, allocation or VAT columns.
        /// </summary>
        public DataTable FetchBatchData(SqlCommand objSQlComm) {
            Cursor.Current = Cursors.WaitCursor;
            // The command may still carry parameters from an earlier statement, so they are
            // cleared before @DOCNO is added. Its CommandText is overwritten as well.
            objSQlComm.Parameters.Clear();
            DataTable dtbl = new DataTable();
            string strSQL = "SELECT J.ID, J.TRANID, J.DOCNO, J.DOCDATE, J.REFNO, J.PayType, J.TRANDATE, J.PERIODNO, "
                            + "PD.PERIODDESC, J.TRANTYPE, J.TRANSUBTYPE, J.RECONCILED, J.NARRATION, "
                            + "J.HEADERNARRATION, J.HEADERTOTAL, J.DEBIT AS TOTAL, "
                            + "N.DESCRIPTION AS BANKACCOUNT, "
                            + "C.DESCRIPTION AS CURRENCY, J.YearFlag "
                            + "FROM JOURNAL J "
                            + "LEFT OUTER JOIN NOMINALANALYSIS N ON J.NOMINALID = N.ID "
                            + "LEFT OUTER JOIN CURRENCY C ON N.CURRENCYID = C.ID "
                            + "LEFT OUTER JOIN PERIODSDATE PD ON J.PERIODNO = PD.PERIODNO "
                            + "WHERE TRANTYPE = 'RECEIPT'"
                            + "AND TRANSUBTYPE = 'Master Control' AND J.NOMINALID = N.ID AND N.ISBANKACC = 'Yes' AND DOCNO = @DOCNO "
                            + " AND J.YEARFLAG = 'C' "
                            + "ORDER BY TRANDATE";
            objSQlComm.CommandText = strSQL;
            objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
            objSQlComm.Parameters["@DOCNO"].Value = strDocNo;
            SqlDataReader dr = null;
            try {
                // If the command's connection is closed, ExecuteReader throws
                // InvalidOperationException, which this catch does not handle.
                dr = objSQlComm.ExecuteReader();
                // This table has 17 columns, and their order must match the 17 values added per
                // row below.
                dtbl.Columns.Add("ID", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANID", Type.GetType("System.String"));
                dtbl.Columns.Add("REFNO", Type.GetType("System.String"));
                dtbl.Columns.Add("PayType", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANTYPE", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANSUBTYPE", Type.GetType("System.String"));
                dtbl.Columns.Add("TRANDATE", Type.GetType("System.DateTime"));
                dtbl.Columns.Add("PERIODNO", Type.GetType("System.String"));
                dtbl.Columns.Add("PERIODDESC", Type.GetType("System.String"));
                dtbl.Columns.Add("BANKACCOUNT", Type.GetType("System.String"));
                dtbl.Columns.Add("DOCNO", Type.GetType("System.String"));
                dtbl.Columns.Add("DOCDATE", Type.GetType("System.DateTime"));
                dtbl.Columns.Add("HEADERTOTAL", Type.GetType("System.Double"));
                dtbl.Columns.Add("HEADERNARRATION", Type.GetType("System.String"));
                dtbl.Columns.Add("NARRATION", Type.GetType("System.String"));
                dtbl.Columns.Add("TOTAL", Type.GetType("System.Double"));
                dtbl.Columns.Add("RECONCILED", Type.GetType("System.String"));

                while (dr.Read()) {
                    DateTime TranDate = Convert.ToDateTime(null);
                    if (dr["TRANDATE"].ToString().Length > 0) TranDate = Convert.ToDateTime(dr["TRANDATE"].ToString());

                    DateTime DocDate = Convert.ToDateTime(null);
                    if (dr["DOCDATE"].ToString().Length > 0) DocDate = Convert.ToDateTime(dr["DOCDATE"].ToString());

                    // The SQL already limits rows to YEARFLAG 'C', so only the current-year branch
                    // applies to this data.
                    if (Convert.ToString(dr["YearFlag"]) == "C") {
                        if (SetIntegerValue(dr["PeriodNo"]) == 9999) strPeriodDesc = "Future Period";
                        else strPeriodDesc = Convert.ToString(dr["PeriodDesc"]);
                    } else {
                        strPeriodDesc = "Previous Year";
                    }

                    dtbl.Rows.Add(new object[] { dr["ID"].ToString(), dr["TRANID"].ToString(), dr["REFNO"].ToString(), dr["PayType"].ToString(), dr["TRANTYPE"].ToString(), dr["TRANSUBTYPE"].ToString(), TranDate, dr["PERIODNO"].ToString(), strPeriodDesc,
                    dr["BANKACCOUNT"].ToString(), dr["DOCNO"].ToString(), DocDate, SetDoubleValue(dr["HEADERTOTAL"].ToString()), dr["HEADERNARRATION"].ToString(), dr["NARRATION"].ToString(),
                    SetDoubleValue(dr["TOTAL"].ToString()), dr["RECONCILED"].ToString()});
                }
                // The reader must be closed before the caller runs anything else on the same
                // command or connection, since a SqlConnection allows one open reader unless
                // multiple active result sets are enabled.
                dr.Close();
                Cursor.Current = Cursors.Default;
                return dtbl;
            } catch (SqlException ex) {
                Cursor.Current = Cursors.Default;
                strErrMsg = ex.Message;
                // On failure the command and its connection are left to the caller, and only the
                // reader is closed.
                if (dr != null) dr.Close();
                return null;
            }
        }

        /// <summary>
        /// Inserts one receipt Master Control row into JOURNAL through the caller's command. Every
        /// value comes from instance fields, which must be set before the call. The method returns
        /// true and sets intID to the new identity on success. On a SqlException it returns false
        /// with the full exception text in ErrorMsg.
        /// </summary>
        private bool InsertSplitMasterControl(SqlCommand objSQlComm) {
            // Parameters from the command's previous use are cleared so the names added below do
            // not clash.
            objSQlComm.Parameters.Clear();
            try {
                string strSQL = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ";
                strSQL += "NETAMOUNT, GROSSAMOUNT, VATAMOUNT, BALANCE,RECONCILED,RECONCILEDATE, ";
                strSQL += "YEARFLAG, CONVERSIONRATE,CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQL += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                strSQL += "@NETAMOUNT, @GROSSAMOUNT, @VATAMOUNT, @BALANCE,@RECONCILED,@RECONCILEDATE, ";
                strSQL += "@YEARFLAG, @CONVERSIONRATE,@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                // This SELECT runs in the same batch as the INSERT, so @@IDENTITY returns the last
                // identity the session generated, which includes any generated by triggers.
                strSQL += "SELECT @@IDENTITY AS AUTOID";
                objSQlComm.CommandText = strSQL;
                SqlDataReader dr = null;
                // Amounts are declared as Decimal even though they are fed from double fields, so
                // ADO.NET converts each value when the command executes.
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
                objSQlComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // intTranID, strDocNo and the other fields here are read as they stand at call
                // time. Nothing in this method validates them.
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Master Control";
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                // A positive client ID posts against intAnalysisID. A client ID of 0 or less posts
                // against intNonDebtorsID instead, so receipts with no client are still given an
                // analysis.
                if (intClientID > 0)
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objSQlComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;
                // The gross amount goes into both DEBIT and GROSSAMOUNT, with CREDIT set to 0, so
                // this row debits the bank nominal for the full receipt.
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                // A ReconcileDate equal to DateTime.MinValue, which is what
                // Convert.ToDateTime(null) returns, counts as unset and is stored as NULL.
                if (ReconcileDate != System.Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
                objSQlComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                // Both audit timestamps come from the client machine's local clock. They are read
                // in two separate calls, so they can differ slightly.
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // ExecuteReader is used instead of ExecuteNonQuery so the AUTOID row from the
                // trailing SELECT can be read.
                dr = objSQlComm.ExecuteReader();
                // @@IDENTITY comes back as a numeric value, so it is converted through
                // SetIntegerValue. If no row is returned, intID keeps its previous value.
                if (dr.Read()) intID = SetIntegerValue(dr["AUTOID"]);
                dr.Close();
                return true;
            } catch (SqlException ex) {
                // Unlike the fetch methods, this stores ex.ToString(), including the stack trace,
                // in ErrorMsg rather than the message in strErrMsg.
                ErrorMsg = ex.ToString();
                // The caller's command is disposed on failure, so the caller must not reuse it
                // after a false return.
                objSQlComm.Dispose();
                return false;
            }
        }

    }
}
