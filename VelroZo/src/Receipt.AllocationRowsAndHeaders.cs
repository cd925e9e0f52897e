/*
 * Database helpers for the Receipt form: they add and delete allocation rows, add to allocated
 * amounts on allocation and WIP rows, rewrite the receipt's master control journal row, post the
 * analysis split rows, and move a temporary document number to its final value. The private
 * helpers share one SqlCommand passed in by the caller, and each one clears its parameters and
 * replaces its CommandText, so they must run one after another on that command. They read form
 * state such as intUserID, dtTranDate and intTranID, and they report SqlExceptions through
 * ErrorMsg and a false result instead of throwing. The public methods build their own command on
 * Connection, open it if it is closed, close it when done, and report errors through strErrMsg.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
namespace VelroZo
{
    public partial class Receipt
    {        
        /// <summary>
        /// Adds to the allocated amount of an existing receipt allocation row found by document,
        /// adjustment, client and job. If both amounts are 0.0 it returns true without touching the
        /// database, so a zero row is a successful no-op.
        /// </summary>
        private bool UpdateAllocation(SqlCommand objSQlComm, int intDocID, int intAdjID, double dblAllocationAmt, double dblDiscountAmt, int Clientid, int Jobid)
        {
            if (dblAllocationAmt == 0.0 && dblDiscountAmt == 0.0)
                return true;
            // The command is shared with the other helpers, so parameters from the previous
            // statement must be removed before these are added under the same names.
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "";
                // AMOUNT accumulates but DISCOUNT is overwritten: an existing row with AMOUNT 100
                // and DISCOUNT 3, updated with 25 and 5, ends as AMOUNT 125 and DISCOUNT 5.
                strSQL += "UPDATE ALLOCATION SET AMOUNT = AMOUNT + @AMOUNT, DISCOUNT = @DISCOUNT ";
                // Only rows whose adjusting side is 'Receipt' match. Rows that InsertToAllocation
                // writes with boolNR true carry the receipt in DOCTRANTYPE instead, so this filter
                // matches them only when the type passed there was itself 'Receipt'.
                strSQL += "WHERE ADJTRANTYPE = 'Receipt' AND DOCID = @DOCID AND ADJID = @ADJID AND CLIENTID = @CLIENTID AND JOBID = @JOBID";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                // The double amounts are sent through Decimal parameters, so the value is
                // converted when the command runs.
                objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
                objSQlComm.Parameters["@DOCID"].Value = intDocID;
                objSQlComm.Parameters["@ADJID"].Value = intAdjID;
                objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
                objSQlComm.Parameters["@JOBID"].Value = Jobid;
                // Zero matching rows is not an error here, and the method still returns true.
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Ex)
            {
                // The full exception text, stack included, goes into ErrorMsg. The shared command
                // is disposed before the caller sees false.
                ErrorMsg = Ex.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }        
        /// <summary>
        /// Returns true when at least one receipt allocation row exists for this document,
        /// adjustment, client and job. It also returns false after a SqlException, so the caller
        /// must check ErrorMsg to tell "no row" from "query failed".
        /// </summary>
        private bool CheckAllocationExist(SqlCommand objSQlComm, int intDocID, int intAdjID, int Clientid, int Jobid)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                bool boolFlag = false;
                string strSQL = "";
                strSQL += "SELECT * FROM ALLOCATION ";
                strSQL += " WHERE ADJTRANTYPE = 'Receipt' AND DOCID = @DOCID AND ADJID = @ADJID AND CLIENTID = @CLIENTID AND JOBID = @JOBID";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters["@DOCID"].Value = intDocID;
                objSQlComm.Parameters["@ADJID"].Value = intAdjID;
                objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
                objSQlComm.Parameters["@JOBID"].Value = Jobid;
                SqlDataReader objSQLReader = null;
                objSQLReader = objSQlComm.ExecuteReader();
                // Only the presence of a row matters. The loop reads every matching row but keeps
                // no column values.
                while (objSQLReader.Read())
                {
                    boolFlag = true;
                }
                // The reader must be closed before the shared command runs its next statement on
                // the same connection.
                objSQLReader.Close();
                return boolFlag;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Adds an amount to ALLOCAMOUNT on the receipt WIP row whose JOURNALID equals intWipRecID.
        /// A zero amount returns true without running anything.
        /// </summary>
        private bool UpdateWIP(SqlCommand objSQlComm, int intWipRecID, double dblAllocationAmt, int Clientid, int Jobid)
        {
            if (dblAllocationAmt == 0.0)
                return true;
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "";
                // The amount is added, not assigned: ALLOCAMOUNT 40 with 10 passed becomes 50. A
                // negative amount lowers it.
                strSQL += "UPDATE WIP SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT ";
                strSQL += " WHERE TRANTYPE = 'Receipt' AND JOURNALID = @JOURNALID AND CLIENTID = @CLIENTID AND JOBID = @JOBID";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@JOURNALID"].Value = intWipRecID;
                objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
                objSQlComm.Parameters["@JOBID"].Value = Jobid;
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Inserts one allocation row linking the receipt with another transaction for a client and
        /// job, unless both the allocation and discount amounts are 0.0.
        /// </summary>
        private bool InsertToAllocation(SqlCommand objSQlComm, int intDocID, int intAdjID, string strDocTranType, DateTime dtDocTranDate, double dblAllocationAmt, double dblDiscountAmt, int Clientid, int Jobid, bool boolNR)
        {            
            if (dblAllocationAmt == 0.0 && dblDiscountAmt == 0.0)
                return true;
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "";
                strSQL += "INSERT INTO ALLOCATION(DOCID, DOCTRANTYPE, DOCTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, ";
                strSQL += "AMOUNT, DISCOUNT, CLIENTID, JOBID, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";            
                strSQL += " VALUES ";
                strSQL += "(@DOCID, @DOCTRANTYPE, @DOCTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, ";
                strSQL += "@AMOUNT, @DISCOUNT, @CLIENTID, @JOBID, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                objSQlComm.CommandText = strSQL;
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
                objSQlComm.Parameters["@DOCTRANDATE"].Value = dtDocTranDate;
                objSQlComm.Parameters["@ADJID"].Value = intAdjID;
                // boolNR picks which side the receipt is on. When it is true the receipt is the
                // document side and strDocTranType is the adjusting side. When it is false the
                // roles are swapped. The IDs and dates stay in the same columns either way.
                if (boolNR == true)
                {
                    objSQlComm.Parameters["@DOCTRANTYPE"].Value = "Receipt";
                    objSQlComm.Parameters["@ADJTRANTYPE"].Value = strDocTranType;
                }
                else
                {
                    objSQlComm.Parameters["@DOCTRANTYPE"].Value = strDocTranType;
                    objSQlComm.Parameters["@ADJTRANTYPE"].Value = "Receipt";
                }
                // ADJTRANDATE always takes the form's dtTranDate, and DOCTRANDATE always takes the
                // passed date, whichever side boolNR puts the receipt on.
                objSQlComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
                objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
                objSQlComm.Parameters["@JOBID"].Value = Jobid;
                // Creator and last changer are both the current user. The two DateTime.Now calls
                // are separate, so the two timestamps can differ slightly.
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                objSQlComm.Dispose();
                return false;
            }            
        }
        /// <summary>
        /// Deletes every allocation row with this DOCID, ADJID, client and job. Unlike the other
        /// helpers it has no transaction type filter, so rows of any type with this ID pair are
        /// removed.
        /// </summary>
        private bool DeleteFromAllocation(SqlCommand objSQlComm, int intDocID, int intReceiptID, int Clientid, int Jobid)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "";
                strSQL += "DELETE FROM ALLOCATION WHERE DOCID = @DOCID AND ADJID = @ADJID AND CLIENTID=@CLIENTID AND JOBID = @JOBID";
                objSQlComm.CommandText = strSQL;
                // The parameters are added in a different order from the SQL text. SqlClient binds
                // them by name, so the order does not matter.
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQlComm.Parameters["@DOCID"].Value = intDocID;
                objSQlComm.Parameters["@ADJID"].Value = intReceiptID;
                objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
                objSQlComm.Parameters["@JOBID"].Value = Jobid;
                // Deleting no rows still returns true.
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Ex)
            {
                ErrorMsg = Ex.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Posts the analysis split rows held in dblSplitDataTable. When the table is null,
        /// InsertAnalysisSplit is called instead, and the method returns if the table is still null
        /// afterwards. Otherwise UpdateControlForSplit runs first, and then InsertBillforSplit runs
        /// once for each row that has a gross value.
        /// </summary>
        private void AdjustSplitGridRecords(SqlCommand objSQlComm)
        {
            try
            {
                if (dblSplitDataTable == null)
                {
                   InsertAnalysisSplit( objSQlComm);
                }
                // The second null check handles the case where the table is still null after the
                // InsertAnalysisSplit call.
                if (dblSplitDataTable == null)
                    return;
                UpdateControlForSplit(objSQlComm);                
                foreach (DataRow dRow in dblSplitDataTable.Rows)
                {
                    // Rows with a blank GROSS are skipped completely, so none of their other cells
                    // are read.
                    if (dRow["GROSS"].ToString() == "")
                    {
                    }
                    else
                    {
                        double dblGross = 0.0, dblVATRate = 0.0, dblVATAmt = 0.0, dblDiscountNet = 0.0;
                        int intVATID = 0, intCostCenterID = 0, intNominalID = 0;
                        // Each blank cell keeps its default of 0. A DBNull cell gives an empty
                        // string from ToString, so a null VATRate, for example, is passed as 0.0.
                        if (dRow["GROSS"].ToString() != "")
                            dblGross = SetDoubleValue(dRow["GROSS"]);
                        if (dRow["VATID"].ToString() != "")
                            intVATID = SetIntegerValue(dRow["VATID"]);
                        if (dRow["VATRate"].ToString() != "")
                            dblVATRate = SetDoubleValue(dRow["VATRate"]);
                        if (dRow["VATAmt"].ToString() != "")
                            dblVATAmt = SetDoubleValue(dRow["VATAmt"]);
                        if (dRow["COSTCENTREID"].ToString() != "")
                            intCostCenterID = SetIntegerValue(dRow["COSTCENTREID"]);
                        if (dRow["NomID"].ToString() != "")
                            intNominalID = SetIntegerValue(dRow["NomID"]);
                        if (dRow["DiscountNet"].ToString() != "")
                            dblDiscountNet = SetDoubleValue(dRow["DiscountNet"]);
                        // Without cost centre splitting, every row is posted to the form's single
                        // intCostCentreID, whatever each row holds.
                        if (!CostCentreSplit)
                            intCostCenterID = intCostCentreID;
                        // VATCode and Narr are passed as their string forms, so null cells arrive
                        // as empty strings.
                        InsertBillforSplit(objSQlComm,dblGross,intVATID,dRow["VATCode"].ToString(),dblVATRate,dblVATAmt,intCostCenterID,
                                            intNominalID,dRow["Narr"].ToString(), dblDiscountNet);

                    }
                }
            }
            catch (Exception Ex)
            {
                // Any exception, not only SqlException, is caught here, and only its Message is
                // kept. The method returns void, so ErrorMsg is the only sign that posting stopped
                // partway through the rows.
                ErrorMsg = Ex.Message;
            }
        }        
        /// <summary>
        /// Rewrites the receipt's 'Master Control' journal row for intTranID. In stand-alone mode
        /// only the last-changed user and time are updated. Otherwise every header, amount and bank
        /// field is replaced from the form's fields.
        /// </summary>
        private bool UpdateMasterControlReceipt(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "";
                if (boolStandAlone == true)
                {
                    strSQL = "UPDATE JOURNAL SET LASTCHANGEDBY = @LASTCHANGEDBY, LASTCHANGEDON = @LASTCHANGEDON WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE = 'Master Control'";
                }
                else
                {
                    strSQL = "UPDATE JOURNAL SET CLIENTID = @CLIENTID, JOBID = @JOBID, REFNO = @REFNO, PayType = @PayType, ";
                    strSQL += "TRANDATE = @TRANDATE, PERIODNO = @PERIODNO, HEADERTOTAL = @HEADERTOTAL, HEADERNARRATION = @HEADERNARRATION, ";
                    strSQL += "NOMINALID = @NOMINALID, ANALYSISID = @ANALYSISID, DEBIT = @DEBIT, CREDIT = @CREDIT, NETAMOUNT = @NETAMOUNT, GROSSAMOUNT = @GROSSAMOUNT, NARRATION = @NARRATION, ";
                    strSQL += "ALLOCAMOUNT = @ALLOCAMOUNT, DISCAMOUNT = @DISCAMOUNT, CLIENTACCREFID=@CLIENTACCREFID, CLIENTBANKID=@CLIENTBANKID,";
                    strSQL += "LASTCHANGEDBY = @LASTCHANGEDBY, LASTCHANGEDON = @LASTCHANGEDON, VATAmount = @VATAmount,CONVERSIONRATE=@CONVERSIONRATE ";
                    // The exact, case-sensitive value "Yes" adds DocNo to the update. Any other
                    // value leaves the stored document number unchanged.
                    if (UseReceiptOnly == "Yes")
                        strSQL += ",DocNo=@DocNo ";
                    strSQL += "WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE = 'Master Control' ";
                }
                objSQlComm.CommandText = strSQL;
                // The SQL text and the parameter list are built under the same condition, so every
                // name in the text has a parameter. The three names set after the branches are
                // added in both modes.
                if (boolStandAlone == true)
                {
                    objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                }
                else
                {
                    objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@HEADERTOTAL", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@CLIENTACCREFID", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@CLIENTBANKID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                    if (UseReceiptOnly == "Yes")
                        objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                }

                if (boolStandAlone == false)
                {
                    objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                    objSQlComm.Parameters["@JOBID"].Value = intJobID;
                    objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                    objSQlComm.Parameters["@PayType"].Value = strPayType;
                    objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
                    objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                    objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                    objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                    objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                    // The gross amount goes into DEBIT, CREDIT is fixed at 0.0, and VATAmount is
                    // fixed at 0 on every non-stand-alone save.
                    objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                    objSQlComm.Parameters["@CREDIT"].Value = 0.0;
                    objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                    objSQlComm.Parameters["@DISCAMOUNT"].Value = dblDiscAmount;
                    objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                    objSQlComm.Parameters["@CLIENTACCREFID"].Value = strClientAccRefID;
                    objSQlComm.Parameters["@CLIENTBANKID"].Value = intClientBankID;
                    objSQlComm.Parameters["@VATAmount"].Value = 0;
                    objSQlComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    if (UseReceiptOnly == "Yes")
                        objSQlComm.Parameters["@DocNo"].Value = strDocNo;
                }
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException Ex)
            {
                // Unlike the helpers above, this method does not dispose the command on failure.
                ErrorMsg = Ex.ToString();
                return false;
            }
        }        
        /// <summary>
        /// Replaces the temporary document number strTemp with strDocNo on every receipt journal
        /// row that carries it, not only the master control row. It also sets the document date,
        /// header total and narration. It runs in its own transaction and closes Connection
        /// afterwards, even if the connection was open before the call.
        /// </summary>
        public bool UpdateJournalHeader(string strTemp)
        {
            SqlCommand objSQlComm = null;
            SqlTransaction objSQLTransaction = null;
            try
            {
                string strSQL = "UPDATE JOURNAL SET DOCNO = @DOCNO, DOCDATE = @DOCDATE, HEADERTOTAL = @HEADERTOTAL, HEADERNARRATION = @HEADERNARRATION, LASTCHANGEDBY = @LASTCHANGEDBY, LASTCHANGEDON = @LASTCHANGEDON WHERE TRANTYPE = 'Receipt' AND DOCNO = @TEMPDOCNO";                           
                objSQlComm = new SqlCommand(strSQL, Connection);
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                // Connection is opened before this line when needed, because BeginTransaction
                // requires an open connection.
                objSQLTransaction = Connection.BeginTransaction();
                objSQlComm.Transaction = objSQLTransaction;
                objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERTOTAL", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@TEMPDOCNO", SqlDbType.VarChar));
                objSQlComm.Parameters["@DOCNO"].Value = strDocNo;
                objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
                objSQlComm.Parameters["@TEMPDOCNO"].Value = strTemp;                                
                objSQlComm.ExecuteNonQuery();
                // This transaction commits on its own. A later failure in UpdateWIPHeader does not
                // undo the journal change.
                objSQLTransaction.Commit();
                objSQlComm.Dispose();
                Connection.Close();
                return true;
            }
            catch (SqlException Ex)
            {
                // A SqlTransaction's Connection becomes null once it has been committed or rolled
                // back, so rollback is attempted only while the transaction is still pending.
                if (objSQLTransaction != null && objSQLTransaction.Connection != null) objSQLTransaction.Rollback();
                Connection.Close();
                objSQlComm.Dispose();
                if (objSQLTransaction != null) objSQLTransaction.Dispose();
                strErrMsg = Ex.Message;
                // The cursor is reset here so an error does not leave a wait cursor set by the
                // caller.
                Cursor.Current = Cursors.Default;
                return false;
            }
        }        
        /// <summary>
        /// Same pattern as UpdateJournalHeader, applied to WIP: every receipt WIP row with DOCNO
        /// strTemp gets strDocNo, in a separate transaction that is committed before Connection is
        /// closed.
        /// </summary>
        public bool UpdateWIPHeader(string strTemp)
        {
            SqlCommand objSQlComm = null;
            SqlTransaction objSQLTransaction = null;
            try
            {
                string strSQL = "UPDATE WIP SET DOCNO = @DOCNO WHERE TRANTYPE = 'Receipt' AND DOCNO = @TEMPDOCNO";
                objSQlComm = new SqlCommand(strSQL, Connection);
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                objSQLTransaction = Connection.BeginTransaction();
                objSQlComm.Transaction = objSQLTransaction;
                objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TEMPDOCNO", SqlDbType.VarChar));
                objSQlComm.Parameters["@DOCNO"].Value = strDocNo;
                objSQlComm.Parameters["@TEMPDOCNO"].Value = strTemp;
                objSQlComm.ExecuteNonQuery();
                objSQLTransaction.Commit();
                objSQlComm.Dispose();
                Connection.Close();
                return true;
            }
            catch (SqlException Ex)
            {
                if (objSQLTransaction != null && objSQLTransaction.Connection != null) objSQLTransaction.Rollback();
                Connection.Close();
                objSQlComm.Dispose();
                if (objSQLTransaction != null) objSQLTransaction.Dispose();
                strErrMsg = Ex.Message;
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        /// <summary>
        /// Reports whether a receipt master control row already uses this document number. For
        /// example, two existing rows give a count of 2, which is greater than 0, so the result is
        /// true.
        /// </summary>
        public bool IsDuplicateLodgement(string strLodgementNo)
        {
            SqlCommand objSQlComm = null;
            bool boolReturnValue = false;
            // A wait cursor is shown for the whole query and reset on both the success and the
            // error path.
            Cursor.Current = Cursors.WaitCursor;
            string strSQL = "SELECT Count(*) AS TOTREC FROM JOURNAL WHERE TRANTYPE = 'Receipt' AND TRANSUBTYPE = 'Master Control'  AND DOCNO = @DOCNO";
            objSQlComm = new SqlCommand(strSQL, Connection);
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
            objSQlComm.Parameters["@DOCNO"].Value = strLodgementNo;
            try
            {
                SqlDataReader objSQLReader = null;
                objSQLReader = objSQlComm.ExecuteReader();
                int intNoOfRecord = 0;
                // Count(*) returns exactly one row. The empty-string check covers a null value,
                // which then counts as 0.
                while (objSQLReader.Read())
                {
                    if (objSQLReader["TOTREC"].ToString() == "")
                    {
                        intNoOfRecord = 0;
                    }
                    else
                    {
                        intNoOfRecord = SetIntegerValue(objSQLReader["TOTREC"].ToString());
                    }
                }
                if (intNoOfRecord > 0)
                    boolReturnValue = true;
                objSQLReader.Close();
                Cursor.Current = Cursors.Default;
                objSQlComm.Dispose();
                Connection.Close();
                return boolReturnValue;
            }
            catch (SqlException Ex)
            {
                Connection.Close();
                objSQlComm.Dispose();
                strErrMsg = Ex.Message;
                Cursor.Current = Cursors.Default;
                // On a SqlException the result is still the initial false, so a failed query reads
                // as "not a duplicate". strErrMsg holds the message.
                return boolReturnValue;
            }
        }

        /// <summary>
        /// Looks up the TRANID of the receipt journal row whose ID is intRecID. It returns 0 when
        /// no row matches, when TRANID is null, or after a SqlException.
        /// </summary>
        public int GetTranID(int intRecID)
        {
            SqlCommand objSQlComm = null;
            int intReturnValue = 0;
            Cursor.Current = Cursors.WaitCursor;
            string strSQL = "SELECT TRANID FROM JOURNAL WHERE TRANTYPE = 'Receipt' AND ID = @ID";
            objSQlComm = new SqlCommand(strSQL, Connection);
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSQlComm.Parameters["@ID"].Value = intRecID;
            try
            {
                SqlDataReader objSQLReader = null;
                objSQLReader = objSQlComm.ExecuteReader();
                // If several rows matched, the last one read would set the result.
                while (objSQLReader.Read())
                {
                    if (objSQLReader["TRANID"].ToString() != "")
                        intReturnValue = SetIntegerValue(objSQLReader["TRANID"]);
                }
                objSQLReader.Close();
                Cursor.Current = Cursors.Default;
                objSQlComm.Dispose();
                Connection.Close();
                return intReturnValue;
            }
            catch (SqlException Ex)
            {
                Connection.Close();
                objSQlComm.Dispose();
                strErrMsg = Ex.Message;
                Cursor.Current = Cursors.Default;
                // The returned 0 is the same value as "not found", so strErrMsg is the only way to
                // tell a failure apart.
                return intReturnValue;
            }
        }
    }
}
