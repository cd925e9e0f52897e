/*
 * Writes receipt analysis lines into the JOURNAL table through a SqlCommand handed in by the
 * caller, using a fixed INSERT whose parameters are filled from fields of the Receipt instance.
 * The single-line method posts one credit for the gross amount. The cost-centre method merges rows
 * of dblCostCentreJobDataTable per cost centre and posts one credit per group. The public client
 * method posts one credit for a job, cost centre and amount passed in as arguments. Each method
 * first clears the command's parameters so one command can be reused across calls, and each
 * adjusts the nominal analysis balance through Functions.UpdateNomAnalBalance when boolRelateUser
 * is set. On a SqlException each stores the text in ErrorMsg, disposes a command and returns
 * false.
 */
namespace VelroZo
{
	using System;
	using System.Data;
	using System.Data.SqlClient;

	public partial class Receipt
	{
		#region Save Transaction Details Method

		/// <summary>
		/// Inserts a single JOURNAL row with a credit of dblGrossAmount and a debit of zero, then
		/// adjusts the analysis balance. Returns true on success. Returns false with ErrorMsg set
		/// when SQL Server raises an error. Exception types other than SqlException are not caught
		/// here and reach the caller.
		/// </summary>
		private bool InsertAnalysisReceipt(SqlCommand objSQlComm)
		{
			// The command is shared with other inserts, so parameters added by a previous call
			// must not stay on it next to the ones added below.
			objSQlComm.Parameters.Clear();
			try
			{
				string sql = "";
				// Convert.ToDateTime(null) yields DateTime.MinValue, which acts as the unset
				// marker for dtDocDate. When the date is unset, DOCDATE is left out of the column
				// list entirely, so the table supplies whatever it gives an omitted column.
				if (dtDocDate == Convert.ToDateTime(null))
				{
                    sql = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, " +
                          "TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, " +
                          "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT," +
                          "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                    sql = sql + " VALUES " +
                          "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, " +
                          "@TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, " +
                          "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT," +
                          "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
				}
				else
				{
                    // With a document date present, DOCDATE and @DOCDATE sit in the same position
                    // in both lists, so columns and values stay aligned.
                    sql = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, " +
                          "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, " +
                          "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT," +
                          "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                    sql = sql + " VALUES " +
                          "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, " +
                          "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, " +
                          "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT," +
                          "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
				}

				objSQlComm.CommandText = sql;

                // Types are declared without sizes, so SqlClient infers VarChar lengths and
                // decimal precision from the values assigned below.
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                // @DOCDATE is added only under the same test that put it into the SQL. A
                // placeholder with no matching parameter, or a parameter whose value is never
                // assigned, makes ExecuteNonQuery fail.
                if (dtDocDate != Convert.ToDateTime(null))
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
				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // A zero cost centre is replaced by intDefaultCostID and written back to the
                // field, so the substitution stays in effect for later uses of intCostCentreID on
                // this instance.
                if (intCostCentreID == 0) intCostCentreID = intDefaultCostID;
                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
				objSQlComm.Parameters["@TRANID"].Value = intTranID;
				objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
				objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
				objSQlComm.Parameters["@REFNO"].Value = strRefNo;
				objSQlComm.Parameters["@PayType"].Value = strPayType;
                if (dtDocDate != Convert.ToDateTime(null))
				    objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
				objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
				objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
				// TRANTYPE and TRANSUBTYPE are fixed literals, so every row written by this file
				// is marked Receipt / Analysis.
				objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
				objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
				objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
				objSQlComm.Parameters["@NOMINALID"].Value = intAnalysisID;
				objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
                // The line is posted as a pure credit: DEBIT, ALLOCAMOUNT and DISCAMOUNT are
                // always zero here.
                objSQlComm.Parameters["@DEBIT"].Value = 0;
                objSQlComm.Parameters["@CREDIT"].Value = dblGrossAmount;
				objSQlComm.Parameters["@NARRATION"].Value = strNarration;
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
				objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
				objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
				// CREATEDON and LASTCHANGEDON each read DateTime.Now separately, so the two stored
				// times can differ by a few ticks.
				objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                // An unset ReconcileDate (DateTime.MinValue) is sent as DBNull and stored as SQL
                // NULL. MinValue lies below the range of the SQL Server datetime type and could
                // not be stored as is.
                if (ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
				objSQlComm.ExecuteNonQuery();
				// The balance update runs only when boolRelateUser is true, and it is skipped when
				// the period is 9999 or the year flag is "L". It moves the balance by
				// dblNetAmount, not by the gross credit posted above. It is given the same
				// command, after this insert has executed.
				if (boolRelateUser == true)
				{
					if (intPeriodNo != 9999 && strYearFlag != "L")
						Functions.UpdateNomAnalBalance(objSQlComm, intAnalysisID, dblNetAmount, 0);
				}

				return true;
			}
			catch (SqlException exc)
			{
				// The full exception text, including the stack trace, goes to ErrorMsg for the
				// caller to read after the false return. The command supplied by the caller is
				// disposed here.
				ErrorMsg = exc.ToString();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Posts the receipt split by cost centre. Rows of dblCostCentreJobDataTable are merged per
		/// cost centre, and each merged group becomes one JOURNAL credit. All groups share the
		/// header values set before the loop.
		/// </summary>
		private bool InsertCostCentreAnalysisReceipt(SqlCommand objSQlComm)
		{
            objSQlComm.Parameters.Clear();
			try
			{
				string sql = "";
				// The DOCDATE choice is the same as in InsertAnalysisReceipt: the column and its
				// placeholder appear only when dtDocDate differs from DateTime.MinValue.
				if (dtDocDate == Convert.ToDateTime(null))
				{
                    sql = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, " +
                          "TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, " +
                          "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT," +
                          "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                    sql = sql + " VALUES " +
                          "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, " +
                          "@TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, " +
                          "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT," +
                          "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
				}
				else
				{
                    sql = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, " +
                          "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, " +
                          "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT," +
                          "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                    sql = sql + " VALUES " +
                          "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, " +
                          "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, " +
                          "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT," + 
                          "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
				}

				objSQlComm.CommandText = sql;
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                if (dtDocDate != Convert.ToDateTime(null))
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
				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

				// @COSTCENTREID, @JOBID and @CREDIT are left unassigned here because they change
				// per group inside the loop below. Every other value stays the same for each
				// insert.
				objSQlComm.Parameters["@TRANID"].Value = intTranID;
				objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
				objSQlComm.Parameters["@DocNO"].Value = strDocNo;
				objSQlComm.Parameters["@REFNO"].Value = strRefNo;
				objSQlComm.Parameters["@PayType"].Value = strPayType;

                if (dtDocDate != Convert.ToDateTime(null))
				    objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
				objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
				objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
				objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
				objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
				objSQlComm.Parameters["@NOMINALID"].Value = intAnalysisID;
				objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
                objSQlComm.Parameters["@DEBIT"].Value = 0;
				objSQlComm.Parameters["@NARRATION"].Value = strNarration;
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
				objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                if (ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
				objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
				objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // dbCheck collects one row per cost centre, holding the cost centre id, a job id
                // and a running amount total.
                DataTable dbCheck = new DataTable();
                dbCheck.Columns.Add("COSTID", System.Type.GetType("System.Int32"));
                dbCheck.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
                dbCheck.Columns.Add("AMOUNT", System.Type.GetType("System.Double"));
                int pos = 0;
                // Only rows with CLIENTID above zero take part. They are sorted by COSTCENTREID
                // ascending, so groups are created, and later inserted, in ascending cost centre
                // order.
                DataRow[] dataRow = dblCostCentreJobDataTable.Select("CLIENTID>0", "COSTCENTREID ASC");
                foreach (DataRow dR in dataRow)
                {
                    // A row is skipped only when both AMOUNT and ALLOCATED parse to zero. A row
                    // with zero AMOUNT but a nonzero ALLOCATED still creates a group, and that
                    // group can post a zero credit.
                    if ((SetDoubleValue(dR["AMOUNT"].ToString()) != 0) || (SetDoubleValue(dR["ALLOCATED"].ToString()) != 0))
                    {
                        // A negative index from GetDataIndex starts a new group. Otherwise AMOUNT
                        // is added to the group at that index, and the group keeps the JOBID of
                        // the row that created it. Example, when GetDataIndex finds the earlier
                        // row for the same cost centre: rows (cost 3, job 10, 50), (cost 3, job
                        // 11, 20) and (cost 0, job 12, amount 0, allocated 5) give the groups (3,
                        // 10, 70) and (0, 12, 0).
                        pos = GetDataIndex(dbCheck, SetIntegerValue(dR["COSTCENTREID"].ToString()));
                        if (pos < 0)
                            dbCheck.Rows.Add(new object[] {SetIntegerValue(dR["COSTCENTREID"].ToString()),SetIntegerValue(dR["JOBID"].ToString()),SetDoubleValue(dR["AMOUNT"].ToString())});
                        else
                            dbCheck.Rows[pos]["AMOUNT"] = (SetDoubleValue(dbCheck.Rows[pos]["AMOUNT"].ToString()) + SetDoubleValue(dR["AMOUNT"].ToString()));
                    }
                }

                // Each group reuses the same command and parameters. Only the cost centre, job and
                // credit are reassigned before each ExecuteNonQuery.
                foreach (DataRow dR in dbCheck.Rows)
                {
                    // Cost centre 0 is posted under intDefaultCostID. Unlike
                    // InsertAnalysisReceipt, this leaves the field intCostCentreID unchanged.
                    if (SetIntegerValue(dR["COSTID"].ToString()) == 0)
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = intDefaultCostID;
                    }
                    else
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = SetIntegerValue(dR["COSTID"].ToString());
                    }

                    objSQlComm.Parameters["@JOBID"].Value = SetIntegerValue(dR["JOBID"].ToString());
                    objSQlComm.Parameters["@CREDIT"].Value = SetDoubleValue(dR["AMOUNT"].ToString());
                    // One insert runs per group. If no group was built, nothing is inserted, yet
                    // the balance update below still runs and the method returns true.
                    objSQlComm.ExecuteNonQuery();

                }
                dbCheck.Dispose();
                
				// The balance is updated once, by dblNetAmount for the whole receipt, not once per
				// posted group.
				if (boolRelateUser == true)
				{
					if (intPeriodNo != 9999 && strYearFlag != "L")
						Functions.UpdateNomAnalBalance(objSQlComm, intAnalysisID, dblNetAmount, 0);
				}
                
				return true;
			}
			catch (SqlException exc)
			{
				// Failure handling matches InsertAnalysisReceipt. Inserts already executed in the
				// loop before the error are not undone by this method.
				ErrorMsg = exc.ToString();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Public variant that posts one credit for a job, cost centre and amount supplied by the
		/// caller rather than taken from instance fields or the cost-centre table. The remaining
		/// header values still come from the instance.
		/// </summary>
		public bool InsertCostCentreAnalysisClientReceipt(SqlCommand objSQlComm, int intJobID, int intCostCentID, double dblAmount)
		{
            objSQlComm.Parameters.Clear();
			try
			{
				string sql = "";
                // The column list always includes DOCDATE, so an unset document date is sent as
                // DBNull below instead of the column being left out.
                sql = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, " +
                      "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, " +
                      "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT," + 
                      "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                sql = sql + " VALUES " +
                      "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, " +
                      "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, " +
                      "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT," +
                      "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

				SaveComm.CommandText = sql;
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                // @DOCDATE is always added because the SQL above always contains the placeholder.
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
				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

				objSQlComm.Parameters["@TRANID"].Value = intTranID;
				objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
				objSQlComm.Parameters["@DocNO"].Value = strDocNo;
				objSQlComm.Parameters["@REFNO"].Value = strRefNo;
				objSQlComm.Parameters["@PayType"].Value = strPayType;
                // The unset marker DateTime.MinValue is outside the SQL datetime range, so an
                // unset document date becomes NULL in the row.
                if (dtDocDate != Convert.ToDateTime(null))
				    objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                else
                    objSQlComm.Parameters["@DOCDATE"].Value = System.DBNull.Value;
				objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
				objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
				objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
				objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
				objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
				objSQlComm.Parameters["@NOMINALID"].Value = intAnalysisID;
				objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
                objSQlComm.Parameters["@DEBIT"].Value = 0;
				objSQlComm.Parameters["@NARRATION"].Value = strNarration;
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
				objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
				objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

				// JOBID and CREDIT come straight from the arguments, and this method places no
				// check on their values.
				objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@CREDIT"].Value = dblAmount;
                // A cost centre of 0 from the caller maps to intDefaultCostID. The argument is a
                // local copy, so nothing on the instance changes.
                if (intCostCentID == 0)
                {
                    objSQlComm.Parameters["@COSTCENTREID"].Value = intDefaultCostID;
                }
                else
                {
                    objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentID;
                }
				objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                if (ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
				objSQlComm.ExecuteNonQuery();
				// The balance moves by the dblAmount argument. Several calls for different jobs
				// therefore each adjust it by their own amount.
				if (boolRelateUser == true)
				{
					if (intPeriodNo != 9999 && strYearFlag != "L")
						Functions.UpdateNomAnalBalance(objSQlComm, intAnalysisID, dblAmount, 0);
				}

				return true;
			}
			catch (SqlException exc)
			{
				// ErrorMsg receives the full exception text, and the method returns false to
				// signal the failed insert.
				ErrorMsg = exc.ToString();
				SaveComm.Dispose();
				return false;
			}
		}

		#endregion
	}
}
