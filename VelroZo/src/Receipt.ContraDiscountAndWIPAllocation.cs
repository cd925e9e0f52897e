/*
 * Posts a receipt's settlement discount to the JOURNAL table and moves allocated amounts on WIP
 * rows. Both journal writers skip work when dblDiscAmount is zero. Otherwise they build a
 * parameterised INSERT, add DOCDATE only when a document date is set, fill each column from fields
 * shared across the Receipt class, and may then update a nominal analysis balance through
 * Functions. The WIP updaters add the difference between the new and previous allocation (and
 * discount), so saving the same receipt again changes the stored totals by the change alone. Every
 * method runs on a command the caller supplies and clears its parameters first; on SqlException it
 * stores the text in ErrorMsg, disposes that command and returns false.
 */
#region References
using System;
using System.Data.SqlClient;
#endregion

namespace VelroZo
{
    public partial class Receipt
    {
        #region Methods

        /// <summary>
        /// Writes one debit line to the discount nominal (intDiscountID) for the whole discount,
        /// with no split by cost centre. Returns true when nothing needs posting or the insert and
        /// any balance update finish, and false only after a SqlException.
        /// </summary>
        private bool InsertContraDiscountJournal(SqlCommand objSQlComm)
        {
            // An exact zero means there is no discount line to write. This counts as success so
            // the caller's sequence of postings carries on.
            if (dblDiscAmount == 0)
                return true;


            // The command is shared with the caller's other statements, so parameters left from an
            // earlier statement are removed before this one's set is added.
            objSQlComm.Parameters.Clear();
            try
            {
                string strQuery;
                // Convert.ToDateTime(null) returns DateTime.MinValue, so this branch is taken when
                // no document date has been set. DOCDATE is then left out of both the column list
                // and the VALUES list.
                if ((dtDocDate == System.Convert.ToDateTime(null)))
                {
                    strQuery = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                    strQuery += "TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                    strQuery += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
                    strQuery += "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                    strQuery += " VALUES ";
                    strQuery += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                    strQuery += "@TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                    strQuery += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
                    strQuery += "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                }
                else
                {
                    strQuery = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                    strQuery += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                    strQuery += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
                    strQuery += "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                    strQuery += " VALUES ";
                    strQuery += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                    strQuery += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                    strQuery += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
                    strQuery += "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                }

                // Execute the query, looking for an error on failure
                objSQlComm.CommandText = strQuery;
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@COSTCENTREID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DocNO", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@REFNO", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PayType", System.Data.SqlDbType.VarChar));
                // @DOCDATE is added only when the query above names it, so this test and the later
                // value assignment must stay the same as the branch test.
                if ((dtDocDate != System.Convert.ToDateTime(null)))
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DOCDATE", System.Data.SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TRANDATE", System.Data.SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PERIODNO", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TRANTYPE", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TRANSUBTYPE", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@HEADERTOTAL", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@HEADERNARRATION", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NOMINALID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ANALYSISID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DEBIT", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CREDIT", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NARRATION", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DISCAMOUNT", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YEARFLAG", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RECONCILED", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RECONCILEDATE", System.Data.SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CREATEDBY", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CREATEDON", System.Data.SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LASTCHANGEDBY", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LASTCHANGEDON", System.Data.SqlDbType.DateTime));

                // A zero cost centre falls back to intDefaultCostID. The field itself is
                // overwritten, so later code in this Receipt reads the default instead of zero.
                if (intCostCentreID == 0)
                    intCostCentreID = intDefaultCostID;

                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                if ((dtDocDate != System.Convert.ToDateTime(null)))
                    objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;

                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                // Every line written here has type "Receipt" and subtype "Analysis", whatever the
                // receipt's own details are.
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                // The discount is posted as a debit with a zero credit. DISCAMOUNT repeats the
                // same figure. ALLOCAMOUNT is zero because this line does not settle any bill.
                objSQlComm.Parameters["@NOMINALID"].Value = intDiscountID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                objSQlComm.Parameters["@DEBIT"].Value = dblDiscAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0.0d;
                objSQlComm.Parameters["@NARRATION"].Value = "";
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0.0d;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dblDiscAmount;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                // An unset reconcile date is sent as DBNull rather than DateTime.MinValue, because
                // year 0001 is outside the range of the SQL Server datetime type.
                if ((ReconcileDate != System.Convert.ToDateTime(null)))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
                // The same user and the current time fill both the created and the last-changed
                // columns, because this code only ever inserts new rows.
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                //Execute query
                objSQlComm.ExecuteNonQuery();

                // The nominal analysis balance changes only when boolRelateUser is set, the period
                // is not 9999 and the year flag is not "L". The single & evaluates both
                // conditions, and both must be true.
                if ((boolRelateUser))
                {
                    // The call passes 0.0 and the discount amount in that order, for the nominal
                    // intDiscountID, on the same command, after the insert has already run.
                    if ((intPeriodNo != 9999) & (strYearFlag != "L"))
                        Functions.UpdateNomAnalBalance(objSQlComm, intDiscountID, 0.0d, dblDiscAmount);
                }
                // Reaching here means the insert ran without a SqlException. Any other exception
                // type is not caught and reaches the caller.
                return true;

            }
            catch (SqlException Sqlex)
            {
                //If the query fails, return the error and dispose of the command object.
                ErrorMsg = Sqlex.ToString();
                // The caller's command is disposed here. After this method returns false, that
                // command must not be used again.
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Like InsertContraDiscountJournal, but writes one discount line per row of
        /// dblCostCentreAllocationDataTable. Each row supplies its own job, cost centre and amount,
        /// instead of one line for dblDiscAmount.
        /// </summary>
        private bool InsertCostCentreContraDiscountJournal(SqlCommand objSQlComm)
        {
            // The guard checks the receipt's total discount and not the row amounts. If the total
            // is non-zero, every row is posted, including rows whose AMOUNT is zero.
            if (dblDiscAmount == 0)
                return true;


            // This clear comes before the loop. Each row clears the parameters again, so an empty
            // table leaves the command with no parameters and returns true without inserting
            // anything.
            objSQlComm.Parameters.Clear();
            try
            {
                string strQuery = "";
                double DebitAmount = 0.0;
                double AllocAmt = 0.0;
                // Each row gets its own INSERT on the same command. Example: rows (COSTID 0,
                // AMOUNT 20) and (COSTID 5, AMOUNT 30) produce two lines, one on the default cost
                // centre debiting 20 and one on cost centre 5 debiting 30.
                foreach (System.Data.DataRow dRow in dblCostCentreAllocationDataTable.Rows)
                {
                    // The parameters from the previous row's statement are removed, so the full
                    // set below can be added again for this row.
                    objSQlComm.Parameters.Clear();

                    // The DOCDATE choice is made again for every row. Its result is the same for
                    // all rows because dtDocDate does not change inside the loop.
                    if ((dtDocDate == System.Convert.ToDateTime(null)))
                    {
                        strQuery = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                        strQuery += "TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                        strQuery += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
                        strQuery += "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                        strQuery += " VALUES ";
                        strQuery += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                        strQuery += "@TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                        strQuery += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
                        strQuery += "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                    }
                    else
                    {
                        strQuery = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                        strQuery += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                        strQuery += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
                        strQuery += "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                        strQuery += " VALUES ";
                        strQuery += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                        strQuery += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                        strQuery += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
                        strQuery += "@YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                    }

                    // Execute the query, looking for an error on failure
                    objSQlComm.CommandText = strQuery;
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@COSTCENTREID", System.Data.SqlDbType.Int));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DocNO", System.Data.SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@REFNO", System.Data.SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PayType", System.Data.SqlDbType.VarChar));
                    // This must match the query branch above, for the same reason as in the
                    // single-line method: @DOCDATE exists only when the column is named.
                    if ((dtDocDate != System.Convert.ToDateTime(null)))
                        objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DOCDATE", System.Data.SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TRANDATE", System.Data.SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PERIODNO", System.Data.SqlDbType.Int));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TRANTYPE", System.Data.SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TRANSUBTYPE", System.Data.SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@HEADERTOTAL", System.Data.SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@HEADERNARRATION", System.Data.SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NOMINALID", System.Data.SqlDbType.Int));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ANALYSISID", System.Data.SqlDbType.Int));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DEBIT", System.Data.SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CREDIT", System.Data.SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NARRATION", System.Data.SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DISCAMOUNT", System.Data.SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YEARFLAG", System.Data.SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RECONCILED", System.Data.SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RECONCILEDATE", System.Data.SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CREATEDBY", System.Data.SqlDbType.Int));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CREATEDON", System.Data.SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LASTCHANGEDBY", System.Data.SqlDbType.Int));
                    objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LASTCHANGEDON", System.Data.SqlDbType.DateTime));


                    // JOBID comes from the row through SetIntegerValue on the cell's string form;
                    // the other header fields come from the receipt. @COSTCENTREID, @DEBIT,
                    // @ALLOCAMOUNT and @DISCAMOUNT are filled further down from the row.
                    objSQlComm.Parameters["@TRANID"].Value = intTranID;
                    objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                    objSQlComm.Parameters["@JOBID"].Value = SetIntegerValue(dRow["JOBID"].ToString());
                    objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                    objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                    objSQlComm.Parameters["@PayType"].Value = strPayType;
                    if ((dtDocDate != System.Convert.ToDateTime(null)))
                        objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                    objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;

                    objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                    objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                    objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                    objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                    // Every row posts to the same discount nominal and analysis. Only the cost
                    // centre, job and amount differ from row to row.
                    objSQlComm.Parameters["@NOMINALID"].Value = intDiscountID;
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                    objSQlComm.Parameters["@CREDIT"].Value = 0.0d;
                    objSQlComm.Parameters["@NARRATION"].Value = "";
                    objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                    objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                    if ((ReconcileDate != System.Convert.ToDateTime(null)))
                        objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                    else
                        objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
                    objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                    objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                    objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                    objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                    // The row's AMOUNT cell is parsed through SetDoubleValue and becomes both the
                    // debit and the discount amount on this line.
                    DebitAmount = SetDoubleValue(dRow["AMOUNT"].ToString());
                    AllocAmt = SetDoubleValue(dRow["ALLOCATION"].ToString());

                    // A row whose COSTID parses to zero is posted to intDefaultCostID. Unlike the
                    // single-line method, the field intCostCentreID is left unchanged.
                    if (SetIntegerValue(dRow["COSTID"].ToString()) == 0)
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = intDefaultCostID;
                    }
                    else
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = SetIntegerValue(dRow["COSTID"].ToString());
                    }
                    objSQlComm.Parameters["@DEBIT"].Value = DebitAmount;
                    // ALLOCAMOUNT is written as zero on every row, as in the single-line method.
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0.0d;
                    objSQlComm.Parameters["@DISCAMOUNT"].Value = DebitAmount;



                    //Execute query
                    objSQlComm.ExecuteNonQuery();

                    // The same three conditions as the single-line method apply, but the balance
                    // call is made per row with that row's amount. The nominal therefore receives
                    // the sum of the row amounts, not dblDiscAmount.
                    if ((boolRelateUser))
                    {
                        if ((intPeriodNo != 9999) & (strYearFlag != "L"))
                            Functions.UpdateNomAnalBalance(objSQlComm, intDiscountID, 0.0d, DebitAmount);
                    }

                }

                // True is returned only after every row is inserted. If a later row raises a
                // SqlException, the inserts for the earlier rows have already been executed on the
                // command before false is returned.
                return true;

            }
            catch (SqlException Sqlex)
            {
                //If the query fails, return the error and dispose of the command object.
                ErrorMsg = Sqlex.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Adds the change in allocation and in discount to one WIP row. Only rows of type Bill,
        /// Fees Journal or Sales Credit Note with subtype Bills Raised are changed.
        /// </summary>
        private bool UpdateWIPAllocAmount(SqlCommand objSQlComm, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc, int intWIPID)
        {
            // A WIP id of zero means there is no WIP row to adjust. The method returns success
            // without running any statement.
            if (intWIPID == 0)
                return true;

            objSQlComm.Parameters.Clear();
            try
            {
                //Build the Query
                string strQuery = "UPDATE WIP SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, ALLOCDISC = ALLOCDISC + @ALLOCDISC, BALANCE = BALANCE - @ALLOCAMOUNT WHERE ID = @ID AND TRANTYPE IN('Bill', 'Fees Journal','Sales Credit Note') AND TRANSUBTYPE = 'Bills Raised'";
                // Execute the query, looking for an error on failure
                objSQlComm.CommandText = strQuery;
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ALLOCDISC", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int));

                // Example: previous allocation 100 and new allocation 150 send 50, so ALLOCAMOUNT
                // rises by 50 and BALANCE falls by 50. If the allocation is cut from 150 to 100,
                // -50 is sent and BALANCE rises by 50.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
                objSQlComm.Parameters["@ALLOCDISC"].Value = dbldisc - dblPrevDisc;
                objSQlComm.Parameters["@ID"].Value = intWIPID;

                // The row count from ExecuteNonQuery is discarded. An id that fails the type
                // filter updates nothing, and the method still returns true.
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Sqlex)
            {
                //If the query fails, return the error and dispose of the command object.
                ErrorMsg = Sqlex.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// An overload with no discount arguments. Its WHERE clause filters by ID alone, so any WIP
        /// row type with that id has ALLOCAMOUNT and BALANCE moved by the allocation change.
        /// </summary>
        private bool UpdateWIPAllocAmount(SqlCommand objSQlComm, double dblAllocAmt, double dblPrevAllocAmt, int intWIPID)
        {
            if (intWIPID == 0)
                return true;

            objSQlComm.Parameters.Clear();
            try
            {
                //Build the Query
                string strQuery = "UPDATE WIP SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT,BALANCE = BALANCE - @ALLOCAMOUNT WHERE ID = @ID  ";

                // Execute the query, looking for an error on failure
                objSQlComm.CommandText = strQuery;
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int));

                // Same delta rule as the discount overload: new minus previous, so the update is
                // correct only if dblPrevAllocAmt is what was applied last time.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
                objSQlComm.Parameters["@ID"].Value = intWIPID;

                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Sqlex)
            {
                //If the query fails, return the error and dispose of the command object.
                ErrorMsg = Sqlex.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// A variant for bills with negative GrossAmount. Its SET negates the adjusted totals,
        /// while BALANCE is still reduced by the plain change.
        /// </summary>
        private bool UpdateWIPAllocAmountNBill(SqlCommand objSQlComm, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc, int intWIPID)
        {
            if (intWIPID == 0)
                return true;



            objSQlComm.Parameters.Clear();
            try
            {
                //Build the Query
                string strQuery = "UPDATE WIP SET ALLOCAMOUNT = -(ALLOCAMOUNT + @ALLOCAMOUNT), ALLOCDISC = -(ALLOCDISC + @ALLOCDISC), BALANCE = BALANCE - @ALLOCAMOUNT WHERE ID = @ID AND (TranType = 'Bill' AND GrossAmount < 0)  AND TRANSUBTYPE = 'Bills Raised'";
                // Execute the query, looking for an error on failure
                objSQlComm.CommandText = strQuery;
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ALLOCDISC", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int));

                // The deltas are computed in the same way as in UpdateWIPAllocAmount. Only the SQL
                // differs, in its sign handling and its row filter.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
                objSQlComm.Parameters["@ALLOCDISC"].Value = dbldisc - dblPrevDisc;
                objSQlComm.Parameters["@ID"].Value = intWIPID;

                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Sqlex)
            {
                //If the query fails, return the error and dispose of the command object.
                ErrorMsg = Sqlex.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Same delta update as the discount overload of UpdateWIPAllocAmount, but it applies only
        /// to a WIP row whose type is Receipt and whose GrossAmount is positive.
        /// </summary>
        private bool UpdateWIPAllocAmountReceipt(SqlCommand objSQlComm, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc, int intWIPID)
        {
            if (intWIPID == 0)
                return true;

            objSQlComm.Parameters.Clear();
            try
            {
                //Build the Query
                string strQuery = "UPDATE WIP SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, ALLOCDISC = ALLOCDISC + @ALLOCDISC, BALANCE = BALANCE - @ALLOCAMOUNT WHERE ID = @ID AND TranType = 'Receipt' AND GrossAmount >0 ";
                // Execute the query, looking for an error on failure
                objSQlComm.CommandText = strQuery;
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ALLOCDISC", System.Data.SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int));

                // A positive change raises ALLOCAMOUNT and lowers BALANCE on the receipt row by
                // the same amount, and the discount change is added to ALLOCDISC.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
                objSQlComm.Parameters["@ALLOCDISC"].Value = dbldisc - dblPrevDisc;

                objSQlComm.Parameters["@ID"].Value = intWIPID;

                // As in the other updaters, a row that fails the filter is left unchanged and the
                // method still returns true.
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Sqlex)
            {
                //If the query fails, return the error and dispose of the command object.
                ErrorMsg = Sqlex.ToString();
                // The command is disposed here as in the other methods, so the caller must stop
                // using it after this returns false.
                objSQlComm.Dispose();
                return false;
            }
        }
        #endregion
    }
}
