/*
 * Writes a receipt's journal rows through ADO.NET. The debit row has the subtype "Master Control"
 * and the credit rows have the subtype "Analysis". Two standalone updates also stamp
 * cross-references on ClientPayments and on receipt journal rows. The private methods take a
 * SqlCommand from the caller, clear its parameters, rebuild its text and run it, so several
 * statements can share one command and the connection or transaction it carries. Every value comes
 * from fields of the Receipt instance, which must be set beforehand. Only SqlException is caught;
 * it is recorded in ErrorMsg or strErrMsg and turned into a false return.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Receipt
    {
        #region Insert functions
        /// <summary>
        /// Inserts one credit line of a receipt into JOURNAL with TRANTYPE "Receipt" and
        /// TRANSUBTYPE "Analysis", taking every value from the instance fields. When boolRelateUser
        /// is set, it then adjusts a running balance through Functions.UpdateNomAnalBalance on the
        /// same command. Returns true once both steps finish, or false after a SqlException.
        /// </summary>
        private bool InsertAnalysisSplit(SqlCommand objSQlComm)
        {
            //Insert Record for Nominal with Subtype as Analysis
            objSQlComm.Parameters.Clear();
            // Only SqlException is handled here, so any other exception from parameter setup or
            // the balance update passes up to the caller.
            try
            {
                string strCmdText;
                // The column list and the VALUES list must stay in the same order and count, 29
                // entries each. A column added to one list without the other makes the statement
                // fail at run time.
                strCmdText = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strCmdText += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                strCmdText += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ";
                strCmdText += "NETAMOUNT, GROSSAMOUNT, VATAMOUNT, BALANCE, YEARFLAG,RECONCILED,RECONCILEDATE, ";
                strCmdText += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strCmdText += " VALUES ";
                strCmdText += "(@TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strCmdText += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                strCmdText += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                strCmdText += "@NETAMOUNT, @GROSSAMOUNT, @VATAMOUNT, @BALANCE, @YEARFLAG,@RECONCILED,@RECONCILEDATE, ";
                strCmdText += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                objSQlComm.CommandText = strCmdText;
                // Every placeholder in the text needs a matching parameter added here, or SQL
                // Server rejects the statement for an undeclared variable.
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
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                // These literal type and subtype values are what the Master Control update
                // statements below filter on, so the strings must match exactly.
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                // The nominal and analysis columns are filled from the fields shown, and the same
                // intAnalysisID is what the later balance update receives.
                objSQlComm.Parameters["@NOMINALID"].Value = intAnalysisID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
                // This row carries the whole net amount as a credit and no debit. For example,
                // with dblNetAmount 100 the row gets DEBIT 0 and CREDIT 100.
                objSQlComm.Parameters["@DEBIT"].Value = 0;
                objSQlComm.Parameters["@CREDIT"].Value = dblNetAmount;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                // The amount breakdown columns are written as zero on an analysis line; only the
                // credit carries a value.
                objSQlComm.Parameters["@NETAMOUNT"].Value = 0;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = 0;
                objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                objSQlComm.Parameters["@BALANCE"].Value = 0;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                // Convert.ToDateTime(null) yields DateTime.MinValue, so an unset ReconcileDate is
                // stored as SQL NULL instead of a date that SQL DATETIME cannot hold.
                if (ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                // Created and last-changed stamps both use the local clock at insert time, so they
                // start out equal.
                objSQlComm.Parameters["@CREATEDON"].Value = System.DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;

                // The row is written before the balance update, so if the balance call throws a
                // SqlException the journal row already exists and false is still returned.
                objSQlComm.ExecuteNonQuery();

                // The balance is adjusted only when boolRelateUser is true; otherwise the row is
                // inserted with no balance change.
                if (boolRelateUser)
                {
                    // The balance update is skipped when the period number is 9999 or the year
                    // flag is "L", even with boolRelateUser set.
                    if (intPeriodNo != 9999 && strYearFlag != "L")
                        Functions.UpdateNomAnalBalance(objSQlComm, intAnalysisID,
                            this.dblNetAmount, 0);
                }

                // Reaching this line means the insert ran and any required balance update returned
                // without a SqlException.
                return true;
            }
            catch (SqlException sqlEx)
            {
                // The full exception text, including the stack trace, is kept in ErrorMsg for the
                // caller to show or log.
                ErrorMsg = sqlEx.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Rewrites the existing Master Control row of the current receipt from the instance
        /// fields, keeping its DOCDATE, TRANTYPE, TRANSUBTYPE and creation stamps unchanged.
        /// Returns true after the statement runs, even if no row matched, and false on
        /// SqlException.
        /// </summary>
        private bool UpdateMasterControlSplit(SqlCommand objSQlComm)
        {
            //Update Record for Nominal with Subtype as Master Control
            objSQlComm.Parameters.Clear();
            try
            {
                // The SET list is built in pieces so the DocNo column can be added only when
                // UseReceiptOnly is "Yes".
                string strCmdText;
                strCmdText = "UPDATE JOURNAL SET CLIENTID = @CLIENTID, JOBID = @JOBID, REFNO = @REFNO, PayType = @PayType, ";
                strCmdText += "TRANDATE = @TRANDATE, PERIODNO = @PERIODNO, HEADERTOTAL = @HEADERTOTAL, HEADERNARRATION = @HEADERNARRATION, ";
                strCmdText += "NOMINALID = @NOMINALID, ANALYSISID = @ANALYSISID, DEBIT = @DEBIT, CREDIT = @CREDIT, NARRATION = @NARRATION, ";
                strCmdText += "NETAMOUNT = @NETAMOUNT, GROSSAMOUNT = @GROSSAMOUNT, VATAMOUNT = @VATAMOUNT, BALANCE = @BALANCE,CONVERSIONRATE=@CONVERSIONRATE, ";
                strCmdText += "LASTCHANGEDBY = @LASTCHANGEDBY, LASTCHANGEDON = @LASTCHANGEDON ";
                // The comma leads the fragment because it is appended after LASTCHANGEDON, before
                // the WHERE clause. UseReceiptOnly is compared case-sensitively to "Yes".
                if (UseReceiptOnly == "Yes")
                    strCmdText += ",DocNo=@DocNo ";
                // The row is found by TRANTYPE, TRANID and TRANSUBTYPE, so every Master Control
                // receipt row sharing intTranID is updated.
                strCmdText += "WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE = 'Master Control' ";
                objSQlComm.CommandText = strCmdText;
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
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                // The @DocNo parameter is added under the same condition as the SQL fragment. If
                // the two checks ever differ, the command either has an unused parameter or
                // references an undeclared one.
                if (UseReceiptOnly == "Yes")
                objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                // A positive client ID puts intAnalysisID on the row; zero or a negative ID falls
                // back to intNonDebtorsID. For example, intClientID 0 with intNonDebtorsID 12
                // writes ANALYSISID 12.
                if (intClientID > 0)
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objSQlComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;
                // The Master Control row is the debit side: it takes the gross amount as DEBIT and
                // zero CREDIT. The analysis rows above credit the net amount.
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                // Only this update writes CONVERSIONRATE; InsertAnalysisSplit leaves that column
                // out of its insert.
                objSQlComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                if (UseReceiptOnly == "Yes")
                objSQlComm.Parameters["@DocNo"].Value = strDocNo;

                // ExecuteNonQuery returns the affected row count, but it is ignored here, so a
                // receipt with no Master Control row still reports success.
                objSQlComm.ExecuteNonQuery();
                return true;

            }
            catch (SqlException sqlEx)
            {
                // Unlike InsertAnalysisSplit, this handler leaves the command undisposed, so the
                // caller can keep using it after a failure.
                ErrorMsg = sqlEx.ToString();
                return false;
            }
        }



        /// <summary>
        /// Changes only ANALYSISID on the receipt's Master Control row, using the same
        /// client-or-non-debtors choice as the full update. Other columns are left as they are.
        /// </summary>
        private bool UpdateControlForSplit(SqlCommand objSQlComm)
        {
            //Update Analysis of the Record with Subtype as Master Control
            objSQlComm.Parameters.Clear();
            try
            {
                string strCmdText;
                // The filter matches the one in UpdateMasterControlSplit, so both methods touch
                // the same rows for a given intTranID.
                strCmdText = "UPDATE JOURNAL SET ANALYSISID = @ANALYSISID WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE = 'Master Control'";
                objSQlComm.CommandText = strCmdText;
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                // This is the same rule as the full update: a positive intClientID selects
                // intAnalysisID, and anything else selects intNonDebtorsID.
                if (intClientID > 0)
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objSQlComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.ExecuteNonQuery();
                return true;

            }
            catch (SqlException sqlEx)
            {
                ErrorMsg = sqlEx.ToString();
                return false;
            }
        }


        /// <summary>
        /// Writes receipt ID mID into the ReceiptID column of the ClientPayments row whose ID is
        /// PayID, using the class's own Connection instead of a caller's command. Returns true on
        /// success, or false with the message in strErrMsg.
        /// </summary>
        public bool UpdateClientPaymentWithReceiptID(int mID,int PayID)
        {


            SqlCommand dbCommand = null;


            try
            {
                 string strCmdText;
                strCmdText = "UPDATE ClientPayments SET ReceiptID= @ReceiptID WHERE ID = @ID";


                // The command is created on the shared Connection, which is opened only if closed
                // and then closed on both paths. A caller holding that connection open will find
                // it closed afterwards.
                dbCommand = new SqlCommand(strCmdText, Connection);
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }

                dbCommand.CommandText = strCmdText;
      
                dbCommand.Parameters.Add(new SqlParameter("@ReceiptID", SqlDbType.VarChar));
                // ReceiptID is sent as text, so the integer is converted with ToString. For
                // example, mID 57 is stored as "57".
                dbCommand.Parameters["@ReceiptID"].Value = mID.ToString();
                dbCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                dbCommand.Parameters["@ID"].Value = PayID;

                dbCommand.ExecuteNonQuery();
                // The command is disposed and the connection closed in that order before success
                // is returned.
                dbCommand.Dispose();
                Connection.Close();
                return true;
            }
            catch (SqlException sqlExc)
            {
                // The error path also resets the wait cursor that a caller may have set before the
                // call.
                Connection.Close();
                dbCommand.Dispose();
                strErrMsg = sqlExc.Message;
                // Only the exception's Message goes into strErrMsg; the private methods store the
                // full ToString in ErrorMsg.
                Cursor.Current = Cursors.Default; return false;
            }
        }

        /// <summary>
        /// Sets ClientAccRefID on the JOURNAL row whose ID is mID, but only when that row's
        /// TRANTYPE is "Receipt". It manages the Connection the same way as
        /// UpdateClientPaymentWithReceiptID.
        /// </summary>
        public bool UpdateClientPaymentRefID(int mID, string PaymentRefID)
        {


            SqlCommand dbCommand = null;


            try
            {
                string strCmdText;
                // The filter uses the row's ID column, not TRANID, so it targets a single journal
                // row, such as the one whose ID InsertMasterControlReceipt returns in intID.
                strCmdText = "UPDATE JOURNAL SET ClientAccRefID = @ClientAccRefID WHERE TRANTYPE = 'Receipt' AND ID = @ID";


                dbCommand = new SqlCommand(strCmdText, Connection);
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }

                dbCommand.CommandText = strCmdText;

                dbCommand.Parameters.Add(new SqlParameter("@ClientAccRefID", SqlDbType.VarChar));
                // PaymentRefID is already a string, so ToString adds nothing. A null argument
                // throws NullReferenceException here, which the SqlException handler does not
                // catch.
                dbCommand.Parameters["@ClientAccRefID"].Value = PaymentRefID.ToString();
                dbCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                dbCommand.Parameters["@ID"].Value = mID;

                dbCommand.ExecuteNonQuery();
                dbCommand.Dispose();
                Connection.Close();
                return true;
            }
            catch (SqlException sqlExc)
            {
                Connection.Close();
                dbCommand.Dispose();
                strErrMsg = sqlExc.Message;
                // The cursor is reset only on failure; on success it is left as the caller set it.
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Inserts the receipt's Master Control debit row, including allocation, discount, client
        /// bank, client account reference and conversion rate fields. It then reads back the new
        /// row's identity into intID. Returns true once the reader is closed, or false on
        /// SqlException.
        /// </summary>
        private bool InsertMasterControlReceipt(SqlCommand objSQlComm)
        {
            //Insert Record for Nominal with Subtype as Master Control
            objSQlComm.Parameters.Clear();
            try
            {
                string strCmdText;
                strCmdText = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strCmdText += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                strCmdText += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NETAMOUNT, GROSSAMOUNT, NARRATION, ALLOCAMOUNT, DISCAMOUNT, CLIENTACCREFID, CLIENTBANKID,";
                strCmdText += "YEARFLAG, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,CONVERSIONRATE,RECONCILED,RECONCILEDATE)";
                strCmdText += " VALUES ";
                strCmdText += "(@TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strCmdText += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                strCmdText += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NETAMOUNT, @GROSSAMOUNT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT, @CLIENTACCREFID, @CLIENTBANKID,";
                strCmdText += "@YEARFLAG, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@CONVERSIONRATE,@RECONCILED,@RECONCILEDATE)";
                // The SELECT runs in the same batch right after the INSERT, so its single result
                // row carries the identity that SQL Server generated for the new row.
                strCmdText += "SELECT @@IDENTITY AS AUTOID";
                objSQlComm.CommandText = strCmdText;
                // A data reader is needed instead of ExecuteNonQuery because this statement
                // returns a result set.
                SqlDataReader objDataReader = null;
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
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTBANKID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTACCREFID", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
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
                // The analysis column follows the same rule as the updates: a positive client ID
                // uses intAnalysisID, otherwise intNonDebtorsID.
                if (intClientID > 0)
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objSQlComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                // Allocation and discount amounts, client bank and client account reference are
                // written only on this Master Control insert. Neither update method changes them.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dblDiscAmount;
                objSQlComm.Parameters["@CLIENTBANKID"].Value = intClientBankID;
                objSQlComm.Parameters["@CLIENTACCREFID"].Value = strClientAccRefID;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = System.DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
                objSQlComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                if (ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
                // This insert opens the command's connection if it is closed; InsertAnalysisSplit
                // expects it to be open already.
                if (objSQlComm.Connection.State == ConnectionState.Closed)
                    objSQlComm.Connection.Open();
                // ExecuteReader runs both the INSERT and the SELECT in one round trip.
                objDataReader = objSQlComm.ExecuteReader();
                // If no row is read, intID keeps its previous value, so the caller cannot tell a
                // missing identity from an old one.
                if (objDataReader.Read())
                    intID = SetIntegerValue(objDataReader["AUTOID"]);
                // The reader must be closed before the caller reuses the same command or
                // connection, because an open reader blocks further commands on that connection
                // unless multiple active result sets are enabled.
                objDataReader.Close();
                return true;

            }
            catch (SqlException sqlEx)
            {
                // A failure here leaves intID unchanged and returns false, with the full exception
                // text in ErrorMsg.
                ErrorMsg = sqlEx.ToString();
                return false;
            }
        }
        #endregion
    }
}
