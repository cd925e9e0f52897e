/*
 * Writes receipt control lines to the JOURNAL table and maintains related rows, all through a
 * SqlCommand the caller supplies, so the connection and any transaction belong to the caller.
 * InsertControlReceipt posts one debit control line from the receipt's own totals.
 * InsertCostCentreControlReceipt posts one with amounts, cost centre and job passed in as
 * arguments. Both read the instance's header fields and can then adjust nominal balances.
 * UpdateControlAnalysisID rewrites the analysis ID of the journal row identified by intID from the
 * split table, and DeleteAnalysisRecords clears a transaction's non-master receipt rows. Each
 * method that runs SQL clears the command's parameters first and reports SQL errors through
 * ErrorMsg and a false return.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
    public partial class Receipt
    {
        /// <summary>
        /// Inserts one control line for the whole receipt, taking every value from the instance's
        /// fields. A SqlException is caught, its text kept in ErrorMsg and false returned; other
        /// exception types propagate to the caller.
        /// </summary>
        private bool InsertControlReceipt(SqlCommand objSQlComm)
        {
            // The command object is shared between these methods, so parameters left by an earlier
            // statement must be removed first, or adding a name such as @TRANID a second time
            // would clash.
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQLValues;
                string strSQL = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NETAMOUNT, GROSSAMOUNT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
                strSQL += "YEARFLAG, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,CONVERSIONRATE,RECONCILED,RECONCILEDATE)";
                strSQL += " VALUES ";
                strSQLValues = "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQLValues += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                strSQLValues += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NETAMOUNT, @GROSSAMOUNT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
                strSQLValues += "@YEARFLAG, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@CONVERSIONRATE,@RECONCILED,@RECONCILEDATE)";
                strSQLValues += "SELECT @@IDENTITY AS AUTOID";
                strSQL = strSQL + strSQLValues;
                objSQlComm.CommandText = strSQL;

                // Parameters are declared here with their SQL types and given values further down
                // by name; every placeholder in the VALUES list needs a matching entry in this
                // block.
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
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
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
                

                // A zero cost centre falls back to the default one, and the field itself is
                // overwritten, so later uses of intCostCentreID on this instance also see the
                // default.
                if (intCostCentreID == 0)
                    intCostCentreID = intDefaultCostID;
                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                // Type and subtype are fixed literals. DeleteAnalysisRecords matches the same
                // 'Receipt' type and spares only 'Master Control', so rows written here with
                // subtype 'Control' are among those it removes.
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Control";
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;

                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                // A positive client ID takes the receipt's analysis ID; a zero or negative client
                // ID uses the non-debtors analysis ID instead.
                if (intClientID > 0 )
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objSQlComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;

                // The control line is always a debit with zero credit. For a gross of 150.00 the
                // row carries DEBIT 150.00, CREDIT 0 and GROSSAMOUNT 150.00, while NETAMOUNT comes
                // from the separate net field.
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0d;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dblDiscAmount;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;

                // The row is new, so creation and last-change stamps both use the same user ID and
                // the local clock.
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                // Convert.ToDateTime(null) yields DateTime.MinValue, so an unset reconcile date is
                // stored as database NULL rather than as that minimum date.
                if(ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = DBNull.Value;

                objSQlComm.ExecuteNonQuery();

                // The nominal balance is adjusted only when boolRelateUser is set, the period
                // number is not 9999 and the year flag is not "L". The net amount is passed here,
                // not the gross.
                if (boolRelateUser)
                {
                    if (intPeriodNo != 9999 && strYearFlag != "L")
                        Functions.UpdateNomAnalBalance(objSQlComm, intNominalID, 0, dblNetAmount);
                }

                return true;
            }
            catch (SqlException er)
            {
                // If the balance update throws a SqlException, it is caught here after the row has
                // already been inserted, and the method still returns false; removing that row
                // depends on what the caller does with its command.
                ErrorMsg = er.ToString();
                return false;
            }

        }


        /// <summary>
        /// Performs the same insert as InsertControlReceipt, but the debit, allocation, discount,
        /// cost centre and job come from the arguments. The remaining header values still come from
        /// the instance.
        /// </summary>
        private bool InsertCostCentreControlReceipt(SqlCommand objSQlComm,double Gross,double Alloc,double Discount,int Cost,int Job)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQLValues;
                string strSQL = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NETAMOUNT, GROSSAMOUNT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
                strSQL += "YEARFLAG, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,CONVERSIONRATE,RECONCILED,RECONCILEDATE)";
                strSQL += " VALUES ";
                strSQLValues = "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQLValues += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                strSQLValues += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NETAMOUNT, @GROSSAMOUNT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
                strSQLValues += "@YEARFLAG, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@CONVERSIONRATE,@RECONCILED,@RECONCILEDATE)";
                strSQLValues += "SELECT @@IDENTITY AS AUTOID";
                strSQL = strSQL + strSQLValues;
                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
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
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
                

                // Cost is a by-value argument, so the default substitution affects only this call,
                // unlike InsertControlReceipt, which overwrites the field.
                if (Cost == 0)
                    Cost = intDefaultCostID;
                objSQlComm.Parameters["@COSTCENTREID"].Value = Cost;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = Job;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Control";
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;

                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                if (intClientID > 0)
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objSQlComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;

                // Gross fills DEBIT, NETAMOUNT and GROSSAMOUNT alike. For Gross 80 and Discount 5,
                // the row shows 80 in all three and 5 in DISCAMOUNT; no net figure is derived from
                // the discount.
                objSQlComm.Parameters["@DEBIT"].Value = Gross;
                objSQlComm.Parameters["@CREDIT"].Value = 0d;
                objSQlComm.Parameters["@NETAMOUNT"].Value = Gross;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = Gross;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = Alloc;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = Discount;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;

                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                if (ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = DBNull.Value;
                objSQlComm.ExecuteNonQuery();

                if (boolRelateUser)
                {
                    // The gating matches the whole-receipt insert, but the balance moves by Gross,
                    // the amount posted by this call.
                    if (intPeriodNo != 9999 && strYearFlag != "L")
                        Functions.UpdateNomAnalBalance(objSQlComm, intNominalID, 0, Gross);
                }

                return true;
            }
            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                return false;
            }

        }




        /// <summary>
        /// Sets the analysis ID on the journal row whose ID is intID, choosing it from the split
        /// table: a single filled split row gives its NomID, and more than one gives zero. When
        /// there is no split table it returns true without touching the database.
        /// </summary>
        private bool UpdateControlAnalysisID(SqlCommand objSQlComm)
        {
            // This local hides the field of the same name, so the value worked out here never
            // changes the instance's intAnalysisID.
            int intAnalysisID = 0;
            int intCount = 0;
            if (dblSplitDataTable == null)
                return true;
            foreach (DataRow r in dblSplitDataTable.Rows)
            {
                // Rows with an empty GROSS are skipped entirely: they neither count toward
                // intCount nor supply an ID.
                if (r["GROSS"].ToString() == "")
                    continue;

                // A row with a GROSS but an empty NomID still counts; if it is the only counted
                // row, the ID stays 0. Across several rows the last non-empty NomID is kept,
                // though the count rule below then discards it.
                if(r["NomID"].ToString() != "")
                    intAnalysisID = SetIntegerValue(r["NomID"]);
                intCount++;

            }
            // Example: one filled row with NomID 42 gives 42. Two filled rows with NomIDs 42 and
            // 57 give 0, even though 57 was read last.
            if(intCount >1)
                intAnalysisID = 0;

            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "UPDATE JOURNAL SET ANALYSISID = @ANALYSISID WHERE ID = @ID";

                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // intID must already hold the target row's ID. If no row matches, the update
                // affects nothing and the method still returns true.
                objSQlComm.Parameters["@ID"].Value = intID;
                objSQlComm.ExecuteNonQuery();

                return true;
            }
            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                return false;
            }

        }



        /// <summary>
        /// Deletes every 'Receipt' journal row for the current intTranID except those with subtype
        /// 'Master Control', including the 'Control' rows the insert methods write. Zero matching
        /// rows still counts as success.
        /// </summary>
        private bool DeleteAnalysisRecords(SqlCommand objSQlComm)
        {

            objSQlComm.Parameters.Clear();
            try
            {
                // With the default ANSI null handling, TRANSUBTYPE <> 'Master Control' is not true
                // for rows whose subtype is NULL, so such rows are left in place.
                string strSQL = "DELETE FROM JOURNAL WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE <> 'Master Control'";

                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters["@TRANID"].Value = intTranID;

                objSQlComm.ExecuteNonQuery();

                return true;
            }
            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
                return false;
            }

        }


    }
}
