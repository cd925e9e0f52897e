/*
 * Writes the discount side of a receipt into the JOURNAL table as credit-only lines. It uses
 * fields of the Receipt object that are set elsewhere, plus a command supplied by the caller.
 * InsertDiscountJournal writes one line for the whole dblDiscAmount.
 * InsertCostCentreDiscountJournal writes one line per row of dblCostCentreAllocationDataTable,
 * taking cost centre, job and amount from each row. Both reuse the caller's SqlCommand by clearing
 * its parameters and replacing its text, run the insert, and may then pass the same command to
 * Functions.UpdateNomAnalBalance. Both return true without writing anything when dblDiscAmount is
 * exactly zero; on a SqlException they store the text in ErrorMsg, dispose the command and return
 * false.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class Receipt 
	{
		/// <summary>
		/// Writes a single discount credit line for the whole dblDiscAmount against the receipt's
		/// own cost centre and job, then optionally updates the balance for intAnalysisID.
		/// </summary>
		private bool InsertDiscountJournal(SqlCommand objSQlComm)
		{
			/*	Insert the Discount Journal
		 * 
				COSTCENTREID 
				TRANID 
				CLIENTID 
				JOBID 
				DOCNO 
				TRANDATE 
				PERIODNO 
				TRANTYPE 
				TRANSUBTYPE 
				HEADERTOTAL 
				HEADERNARRATION 
				NOMINALID 
				ANALYSISID 
				DEBIT 
				CREDIT 
				NARRATION 
				ALLOCAMOUNT 
				DISCAMOUNT 
				CREATEDBY 
				CREATEDON 
				LASTCHANGEDBY 
				LASTCHANGEDON 

				 */

			if (dblDiscAmount == 0) return true;
			// Parameters left on this shared command by whatever the caller last ran are dropped,
			// so only the names added below are bound.
			objSQlComm.Parameters.Clear();

			try
			{
				string StrSQLCommand = "";
				//-- If document date left as 01/01/0001 we are not given a date
				if (dtDocDate == Convert.ToDateTime(null))
				{
					StrSQLCommand = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
					StrSQLCommand += "TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
					StrSQLCommand += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
					StrSQLCommand += "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
					StrSQLCommand += " VALUES ";
					StrSQLCommand += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
					StrSQLCommand += "@TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
					StrSQLCommand += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
					StrSQLCommand += "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
				}
				else
				{
					// Only this form names the DOCDATE column and @DOCDATE. When dtDocDate is
					// DateTime.MinValue (year 1) the column is omitted, which also keeps a date
					// below the 1753 minimum of SqlDbType.DateTime from being sent.
					StrSQLCommand = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
					StrSQLCommand += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
					StrSQLCommand += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
					StrSQLCommand += "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
					StrSQLCommand += " VALUES ";
					StrSQLCommand += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
					StrSQLCommand += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
					StrSQLCommand += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
					StrSQLCommand += "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
				}

				objSQlComm.CommandText = StrSQLCommand;

				// Every placeholder in the text gets a typed parameter here; values are assigned
				// further down by name, so each name must match both the text and the later
				// assignment.
				objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));

				// This MinValue test, the one choosing the text and the one before the value
				// assignment must stay in step, or the statement refers to @DOCDATE without it
				// being supplied.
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

                //-- Get costcentre
                if (intCostCentreID == 0) intCostCentreID = intDefaultCostID;

				// intCostCentreID was replaced by intDefaultCostID on the line above when it was
				// 0, and that change stays on the object. For example, 0 with a default of 3 posts
				// to 3 and leaves the field at 3 for later code.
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
				objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
				objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
				objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
				objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
				// NOMINALID takes intAnalysisID and ANALYSISID takes intDiscountID; the balance
				// update below is also keyed on intAnalysisID.
				objSQlComm.Parameters["@NOMINALID"].Value = intAnalysisID;
				objSQlComm.Parameters["@ANALYSISID"].Value = intDiscountID;
				// The discount is a credit only: DEBIT and ALLOCAMOUNT are 0, while CREDIT and
				// DISCAMOUNT both equal dblDiscAmount, so a 15.00 discount writes debit 0, credit
				// 15.00, discount 15.00.
				objSQlComm.Parameters["@DEBIT"].Value = 0;
				objSQlComm.Parameters["@CREDIT"].Value = dblDiscAmount;
				objSQlComm.Parameters["@NARRATION"].Value = "";
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
				objSQlComm.Parameters["@DISCAMOUNT"].Value = dblDiscAmount;

				objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
				objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
				// An unset reconcile date (MinValue) is stored as NULL rather than as a date.
				if (ReconcileDate != Convert.ToDateTime(null))
					objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
				else
					objSQlComm.Parameters["@RECONCILEDATE"].Value = DBNull.Value;

				objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
				objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;


				//--run the command
				objSQlComm.ExecuteNonQuery();

				//-- Only update the Balance if not reversal
				if (boolRelateUser)
				{
					// The balance call runs only after the insert has succeeded, and only when
					// boolRelateUser is set, the period is not 9999 and the year flag is not "L".
					// If any test fails, the journal line stays written with no balance call.
					if (intPeriodNo != 9999)
					{
						if (strYearFlag != "L")
							Functions.UpdateNomAnalBalance(objSQlComm, intAnalysisID, dblDiscAmount, 0);
					}
				}
				return true;
			}
			catch (SqlException exp)
			{
				//--
				//-- Clean up resources...
				//--
				ErrorMsg = exp.ToString();
				// Only SqlException is caught. Because the command is disposed here, the caller
				// must not run further statements on it after a false return. Any other exception
				// type propagates with the command not disposed.
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Writes one discount credit line per allocation row, taking cost centre, job and amount
		/// from the row and everything else from the receipt fields. dblDiscAmount only decides
		/// whether any rows are written at all.
		/// </summary>
		private bool InsertCostCentreDiscountJournal(SqlCommand objSQlComm)
		{
			/*	Insert the Discount Journal per cost centre allocation
			 *					 * 
					COSTCENTREID 
					TRANID 
					CLIENTID 
					JOBID 
					DOCNO 
					TRANDATE 
					PERIODNO 
					TRANTYPE 
					TRANSUBTYPE 
					HEADERTOTAL 
					HEADERNARRATION 
					NOMINALID 
					ANALYSISID 
					DEBIT 
					CREDIT 
					NARRATION 
					ALLOCAMOUNT 
					DISCAMOUNT 
					CREATEDBY 
					CREATEDON 
					LASTCHANGEDBY 
					LASTCHANGEDON 

					 */

			if (dblDiscAmount == 0) return true;
			objSQlComm.Parameters.Clear();

			try
			{
				string StrSQLCommand = "";
				// Holds the current row's AMOUNT, used for the credit, the discount column and the
				// balance update of that row.
				double dblTranAmount = 0;
				double dblAllocAmount = 0;

				//-- Now insert a journal line for each allocation row
				foreach (DataRow drRow in dblCostCentreAllocationDataTable.Rows)
				{
					// Cleared on every row because the same parameter names are added again each
					// time, and the previous row's call to Functions.UpdateNomAnalBalance received
					// this same command.
					objSQlComm.Parameters.Clear();

					//-- If document date left as 01/01/0001 we are not given a date
					if (dtDocDate == Convert.ToDateTime(null))
					{
						// The text is rebuilt for each row although it depends only on dtDocDate,
						// which does not change inside the loop; the DOCDATE rules of the
						// single-line method apply here too.
						StrSQLCommand = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
						StrSQLCommand += "TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
						StrSQLCommand += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
						StrSQLCommand += "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
						StrSQLCommand += " VALUES ";
						StrSQLCommand += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
						StrSQLCommand += "@TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
						StrSQLCommand += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
						StrSQLCommand += "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
					}
					else
					{
						StrSQLCommand = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
						StrSQLCommand += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
						StrSQLCommand += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
						StrSQLCommand += "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
						StrSQLCommand += " VALUES ";
						StrSQLCommand += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
						StrSQLCommand += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
						StrSQLCommand += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
						StrSQLCommand += "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
					}

					objSQlComm.CommandText = StrSQLCommand;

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


					//populate the parameters
					objSQlComm.Parameters["@TRANID"].Value = intTranID;
					objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
					// The job comes from the row's JOBID rather than intJobID, so rows of one
					// receipt can post to different jobs.
					objSQlComm.Parameters["@JOBID"].Value = SetIntegerValue(drRow["JOBID"].ToString());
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
					objSQlComm.Parameters["@ANALYSISID"].Value = intDiscountID;
					objSQlComm.Parameters["@DEBIT"].Value = 0;
					objSQlComm.Parameters["@NARRATION"].Value = "";

					objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
					objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
					objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
					objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
					objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

					// Example row: COSTID 0, JOBID 4, AMOUNT 12.50 gives a line on
					// intDefaultCostID, job 4, credit 12.50, discount 12.50.
					dblTranAmount = SetDoubleValue(drRow["AMOUNT"].ToString());
					dblAllocAmount = SetDoubleValue(drRow["ALLOCATION"].ToString());

					//-- Get costcentre
					if (SetIntegerValue(drRow["COSTID"].ToString()) == 0)
					{
						// Unlike the single-line method, the default is applied only to this
						// parameter, and intCostCentreID is left unchanged.
						objSQlComm.Parameters["@COSTCENTREID"].Value = intDefaultCostID;
					}
					else
					{
						objSQlComm.Parameters["@COSTCENTREID"].Value = SetIntegerValue(drRow["COSTID"].ToString());
					}

					// Each line's credit is that row's amount, so rows of 10.00 and 5.00 give two
					// credits of 10.00 and 5.00; their sum is not compared with dblDiscAmount
					// here.
					objSQlComm.Parameters["@CREDIT"].Value = dblTranAmount;
					objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
					objSQlComm.Parameters["@DISCAMOUNT"].Value = dblTranAmount;

					objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
					if (ReconcileDate != Convert.ToDateTime(null))
						objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
					else
						objSQlComm.Parameters["@RECONCILEDATE"].Value = DBNull.Value;


					//--run the command
					objSQlComm.ExecuteNonQuery();

					//-- Only update the Balance if not reversal
					if (boolRelateUser)
					{
						// Same three conditions as the single-line method, checked per row after
						// that row's insert and passed the row's amount, so each written row has
						// its own balance call.
						if (intPeriodNo != 9999)
						{
							if (strYearFlag != "L")
								Functions.UpdateNomAnalBalance(objSQlComm, intAnalysisID, dblTranAmount, 0);
						}
					}
				}

				// Reached after the last row; an empty allocation table writes nothing and still
				// returns true.
				return true;
			}
			catch (SqlException exp)
			{
				//--
				//-- Clean up resources...
				//--
				ErrorMsg = exp.ToString();
				// If a later row fails, rows inserted and balance calls made on earlier iterations
				// are not undone here; whether they persist depends on any transaction the caller
				// attached to the command.
				objSQlComm.Dispose();
				return false;
			}
		}

	}
}
