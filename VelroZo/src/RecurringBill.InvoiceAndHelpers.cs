/*
 * Reads and writes the recurring-billing and sales-ledger tables through ADO.NET. It computes the
 * next running document number for a prefix, lists recurring master entries for a grid, pushes
 * bill allocations onto WIP balances, and recomputes the currency-converted amounts on journal
 * lines so that debits, credits and master totals agree after rounding. Most methods share the
 * objSQlComm command, the sqlConn connection and the boolInTran flag: when boolInTran is false a
 * method builds its own command and closes the connection when done, otherwise it reuses the
 * current command and leaves the connection open. A caught SqlException is stored in ErrorMsg, not
 * rethrown, and where a method returns a value it becomes -1 or null.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms; 

namespace VelroZo
{
    /// <summary> 
    /// Class			: RecurringBill
    /// Description		: This class looks after the data accessibility from
    ///                   database Recurring Bill Module
    /// </summary>
    /// 
    public partial class RecurringBill
    {
        #region

        /// <summary>
        /// this function would generate the Invicis Number from Journal
        /// </summary>
        /// <returns></returns>
        /// 
        private int GenerateInvoice()
        {
            // added on 17-9-07

            string DocumentNumber = "";
            // strDocNO is the document-number prefix: every Journal DocNo that starts with it is a
            // candidate, and the characters after it are read as the running number.
            DocumentNumber = this.strDocNO;



            SqlDataReader objDR = null;
            string strSQL;
            try
            {
                // With no outer transaction a fresh command is built on sqlConn. Inside a
                // transaction the existing objSQlComm is reused as is, keeping whatever
                // Transaction it already carries.
                if (!boolInTran)
                {
                    objSQlComm = new SqlCommand();
                    objSQlComm.Connection = sqlConn;
                }
               
                // The connection is opened only if it is closed, so one that is already open, as
                // inside a transaction, stays in place.
                if (sqlConn.State == ConnectionState.Closed)
                {
                   sqlConn.Open();
                }
                int intDocNoLen = 0;
                int intNoOfSubstringChars = 0;
                intDocNoLen = strDocNO.Length;
                // SQL SUBSTRING is 1-based, so the numeric part starts one past the prefix. With
                // prefix "INV" (length 3), the query compares LEFT(DocNo,3) with "INV" and reads
                // up to 10 characters from position 4, so "INV0042" yields 42.
                intNoOfSubstringChars = strDocNO.Length + 1;
                strSQL = "";
                // TOP 1 together with the descending ORDER BY on the value cast to int returns the
                // largest running number, not the lexically largest string, so "INV100" ranks
                // above "INV99".
                strSQL = "SELECT top 1 CAST(SUBSTRING(DocNo," + intNoOfSubstringChars.ToString() + ",10) AS int) as MaxDocNo FROM Journal ";

                // Modified on 17-9-07 SUBSTRING(DocNo,15,10) to @DocNO.

                strSQL = strSQL + "WHERE LEFT(DocNo," + intDocNoLen.ToString() + ")= @DocNO ";
                //Start 28-11-07: When converting from Credit to Invoice
                //TranType was mentioned as 'Sales Credit Note' which is
                // wrong as this function is to generate DocNo for Invoice
                strSQL += "AND TranType='Sales Invoice' ";
                //End 28-11-07

                strSQL = strSQL + "AND ISNUMERIC(SUBSTRING(DocNo," + intNoOfSubstringChars.ToString() + ",10))<>0 and DocNo not like '%.%' ";
               
                // gives the number after the .
                strSQL = strSQL + "Order By CAST(SUBSTRING(DocNo," + intNoOfSubstringChars.ToString() + ",10) AS int) Desc ";
               
                // The prefix goes in as a parameter, while the two lengths are spliced into the
                // text as integers. The ISNUMERIC and NOT LIKE '%.%' filters drop suffixes such as
                // "12.5", which pass ISNUMERIC but cannot be cast to int.
                objSQlComm.CommandText = strSQL;
                // Clearing is needed because a reused objSQlComm may still hold parameters from
                // its previous statement.
                objSQlComm.Parameters.Clear();

                //Added on  17-9-07
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters["@DocNO"].Value = strDocNO;
                //end added
                objDR = objSQlComm.ExecuteReader();
                // Starting at 0 means an empty result, with no earlier invoice for this prefix,
                // makes the method return 1.
                int intMaxDocNo=0;
                if (objDR.Read())
                {
                    // A DBNull value prints as an empty string, so this length test already sends
                    // nulls to 0, and the DBNull check below only ever sees non-empty values.
                    if (objDR["MaxDocNo"].ToString().Trim().Length > 0)
                    {
                        if (objDR["MaxDocNo"] != DBNull.Value)
                            // Added on 17-9-07
                            //Desription: the direct conversion is providing the wrong result (which is if user have
                            // mistakenly changed the docno then ,the convert will give the number integer values will
                            //going to et converted with that values )
                            intMaxDocNo = Convert.ToInt32(objDR["MaxDocNo"].ToString());

                        else
                            intMaxDocNo = 0;
                    }
                    else
                        intMaxDocNo = 0;
                }
                // The reader must be closed before the connection is released, and also before a
                // reused command inside a transaction can run its next statement.
                objDR.Close();
                if (!boolInTran)
                {
                    objSQlComm.Dispose();
                    sqlConn.Close();
                }
                // The next number is the highest match plus one, so a top match of 42 returns 43.
                // Only the number is returned, without the prefix.
                return intMaxDocNo + 1;

            }
            catch (SqlException objSQLError)
            {
                // A SQL failure is recorded in ErrorMsg and signalled by -1, which successful
                // calls never return because they yield at least 1. Exception types other than
                // SqlException are not caught here.
                ErrorMsg = objSQLError.ToString(); 
                if (objDR != null)
                    objDR.Close();
                if (!boolInTran)
                {
                    objSQlComm.Dispose();
                    sqlConn.Close();
                }
                return -1;
            }
            finally
            {
            }
        }
        #endregion

        /// <summary>
        /// Writes new gross and VAT amounts onto the WIP lines of type 'Bill' and subtype 'Bills
        /// Raised' that match one journal entry, client and job. The argument order is CID, JID,
        /// then JournalID. No exception is caught here, so a SQL error reaches the caller.
        /// </summary>
        private void UpdateVATforWIP(int CID, int JID, int JournalID, double GrossAmt, double VATAmt)
        {
            objSQlComm.Parameters.Clear();
            string strSQL = "UPDATE WIP SET GrossAmount=@GrossAmount, VATAmount=@VATAmount ";
            strSQL += "Where JournalID=@JournalID and ClientID=@ClientID and JobID=@JobID ";
            strSQL += "and TranType='Bill' and TranSubType='Bills Raised'";
            if (!boolInTran)
            {
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
            }
           
            if (sqlConn.State == ConnectionState.Closed)
            {
                sqlConn.Open();
            }

            // Cleared again here because a reused command may still carry parameters from its
            // previous statement.
            objSQlComm.Parameters.Clear();
            objSQlComm.CommandText = strSQL;

            // Float parameters map to .NET double, matching the GrossAmt and VATAmt arguments.
            objSQlComm.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
            objSQlComm.Parameters["@JournalID"].Value = JournalID;
            objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
            objSQlComm.Parameters["@ClientID"].Value = CID;
            objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
            objSQlComm.Parameters["@JobID"].Value = JID;
            objSQlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
            objSQlComm.Parameters["@GrossAmount"].Value = GrossAmt;
            objSQlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
            objSQlComm.Parameters["@VATAmount"].Value = VATAmt;
            objSQlComm.ExecuteNonQuery();
            // Outside a transaction the command is disposed and the connection closed. Inside one,
            // both stay available for the next step.
            if (!boolInTran)
            {
                objSQlComm.Dispose();
                sqlConn.Close();
            }
        }

        #region Added; 28-11-07
        //Used to decide the action to be performed by DLL funxtion
        public string InvoiceType { get { return strInvType; } set { strInvType = value; } }
        //Used to decide the action to be performed by DLL funxtion
        public string InvoiceSubType { get { return strInvSubType; } set { strInvSubType = value; } }

        /// <summary>
        /// Holds one of four labels built in FetchGridData: "Proforma" or "Standard", followed by "
        /// with WIP" or " without WIP", for example "Proforma without WIP". Like InvoiceType and
        /// InvoiceSubType, it reflects the last row FetchGridData read.
        /// </summary>
        public string BillType { get { return strBillType; } set { strBillType = value; } }
        #endregion

        #region ClassMethods

        #region GetFunctions
        /// <summary>
        /// Fetches the record from the database based on the query string
        /// and load the same in the Objects Datatable for binding 
        /// with the Data Grid.
        /// </summary> 
        /// <returns>This function returns Objects DataTable</returns>
        /// 
        public DataTable FetchGridData(string strTranType)
        {
            // Lists the 'Master Control' rows of RecurringJournal whose TranType is in the
            // comma-separated strTranType, joined with client, job and analysis names, into a
            // DataTable whose columns are built by hand. After a SqlException it returns null
            // instead.
            string strSQL;
            SqlDataReader objDR = null;
            DataTable objDT = null;
            // FetchGridData works on its own command and on this.Connection, not on the shared
            // objSQlComm, and it always closes the connection itself.
            SqlCommand objCommand = new SqlCommand();

            //Added: 20-11-07
            //For merging VBP Sales Invoice and Sales Credit Note Modules
            string[] arrTranTypes = (strTranType ?? "").Split(',');
            string strInList = "";
            // Each list entry becomes its own parameter. For "'Sales Invoice', 'Sales Credit
            // Note'" the split gives two entries; spaces and single quotes are trimmed, producing
            // IN (@TranType0,@TranType1) with the values Sales Invoice and Sales Credit Note. A
            // null or empty argument still yields one parameter, with an empty value.
            for (int intIdx = 0; intIdx < arrTranTypes.Length; intIdx++)
            {
                strInList += (intIdx > 0 ? "," : "") + "@TranType" + intIdx.ToString();
                objCommand.Parameters.Add(new SqlParameter("@TranType" + intIdx.ToString(), SqlDbType.VarChar));
                objCommand.Parameters["@TranType" + intIdx.ToString()].Value = arrTranTypes[intIdx].Trim().Trim('\'');
            }

            // The wait cursor is reset both on the success path and in the SqlException handler.
            Cursor.Current = Cursors.WaitCursor;
            strSQL = "Select J.ID, J.TranID,J.DocNO,J.RefNO,J.TranDate,J.TranType,J.ProformaBill,J.IgnoreWIP,";
            strSQL += "J.TranSubType, J.ClientID,J.JobID,J.NominalID,J.AnalysisID,NA.Description,";
            strSQL += "J.NetAmount,J.VATAmount,J.GrossAmount, J.VATCode,J.VATRate,J.Narration,J.HeaderNarration,";
            strSQL += "CL.Name ClientName,JB.Name As JobName From RecurringJournal J ";
            strSQL += "Left Outer Join Client CL ON J.ClientID = CL.ID ";
            strSQL += "LEFT OUter Join Job JB ON J.JobID = JB.ID ";
            strSQL += "LEFT OUter Join NominalAnalysis NA ON (NA.ID = J.AnalysisID) ";
            // Only placeholder names are concatenated into the SQL; the type values travel as
            // parameters.
            strSQL += " Where J.TranType IN (" + strInList + ") AND ";
            strSQL += " J.TranSubTYpe = 'Master Control'";
            
            try
            {
               // Added 20-11-07; Used To support the Invoices / Credits.
                objDT = new DataTable();

                objCommand.Connection = this.Connection;
                objCommand.CommandText = strSQL;
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                objDR = objCommand.ExecuteReader();
                // Columns are added in the same order as the object array passed to Rows.Add
                // below, and that position, not the column name, decides which value lands in
                // which column.
                objDT.Columns.Add("ID",System.Type.GetType("System.Int32"));
                objDT.Columns.Add("TRANID", System.Type.GetType("System.Int32"));
                objDT.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                objDT.Columns.Add("RefNo", System.Type.GetType("System.String"));
                objDT.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                // BillType, TranType and TranSubType are filled from values computed per row, not
                // copied straight from the query.
                objDT.Columns.Add("BillType", System.Type.GetType("System.String"));
                objDT.Columns.Add("TranType", System.Type.GetType("System.String"));
                objDT.Columns.Add("TranSubType", System.Type.GetType("System.String"));
                objDT.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
                objDT.Columns.Add("ClientName", System.Type.GetType("System.String"));
                objDT.Columns.Add("JobId", System.Type.GetType("System.Int32"));
                objDT.Columns.Add("JobName", System.Type.GetType("System.String"));
                objDT.Columns.Add("NominalID", System.Type.GetType("System.Int32"));
                objDT.Columns.Add("AnalysisID", System.Type.GetType("System.Int32"));
                objDT.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                objDT.Columns.Add("VATAmount", System.Type.GetType("System.Double"));
                objDT.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                // Analysis receives NominalAnalysis.Description from the outer join, so it is
                // empty when no analysis row matches.
                objDT.Columns.Add("Analysis", System.Type.GetType("System.String"));
                objDT.Columns.Add("VATCode", System.Type.GetType("System.String"));
                objDT.Columns.Add("VATRate", System.Type.GetType("System.Double"));
                objDT.Columns.Add("Narration", System.Type.GetType("System.String"));
                objDT.Columns.Add("HeaderNarration", System.Type.GetType("System.String"));
                
                while (objDR.Read())
                {
                    // A null TranDate becomes DateTime.MinValue, which is what Convert.ToDateTime
                    // returns for null.
                    if (objDR["TranDate"] == DBNull.Value)
                        dtTranDate = Convert.ToDateTime(null);
                    else
                        dtTranDate = Convert.ToDateTime(objDR["TranDate"]);

                    //Added; 24-11-07
                    if (Convert.ToString(objDR["TranType"]).ToUpper() == "SALES INVOICE")
                    {
                        // These are class fields, so after the loop they hold the last row's
                        // values, which the InvoiceType and InvoiceSubType properties expose. Any
                        // TranType other than 'Sales Invoice', compared case-insensitively, takes
                        // the credit note branch.
                        strInvType = "Sales Invoice";
                        strInvSubType = "Sales Control";
                    }
                    else
                    {
                        strInvType = "Sales Credit Note";
                        strInvSubType = "Credit Control";
                    }

                    // Proforma and without-WIP apply only to invoices, so a credit note row is
                    // always "Standard with WIP" whatever its ProformaBill and IgnoreWIP flags
                    // say. Example: an invoice with ProformaBill "yes" and IgnoreWIP "No" gives
                    // "Proforma with WIP".
                    if ((Convert.ToString(objDR["TranType"]).ToUpper() == "SALES INVOICE") && (Convert.ToString(objDR["ProformaBill"]).ToUpper() == "YES"))
                        strBillType = "Proforma";
                    else
                        strBillType = "Standard";

                    if ((Convert.ToString(objDR["TranType"]).ToUpper() == "SALES INVOICE") && (Convert.ToString(objDR["IgnoreWIP"]).ToUpper() == "YES"))
                        strBillType += " without WIP";
                    else
                        strBillType += " with WIP";
                    //End;28-11-07;

                    string strJobName = Convert.ToString(objDR["JobName"]);
                    // Convert.ToInt32 on a null ClientID or JobID throws InvalidCastException.
                    // That exception is not handled by the SqlException catch. A null NominalID
                    // or AnalysisID becomes 0.
                    objDT.Rows.Add(new object[] { Convert.ToInt32(objDR["ID"]),Convert.ToInt32(objDR["TRANID"]),Convert.ToString(objDR["DOCNO"]),Convert.ToString(objDR["RefNo"]),dtTranDate,strBillType,
                    strInvType,strInvSubType, Convert.ToInt32(objDR["ClientID"]),Convert.ToString(objDR["ClientName"]),Convert.ToInt32(objDR["JobID"]),
                    strJobName,SetIntegerValue(objDR["NominalID"]),SetIntegerValue(objDR["AnalysisID"]),Convert.ToDouble(objDR["NetAmount"]),
                    Convert.ToDouble(objDR["VATAmount"]),Convert.ToDouble(objDR["GrossAmount"]), Convert.ToString(objDR["Description"]),Convert.ToString(objDR["VATCode"]),
                    Convert.ToDouble(objDR["VATRate"]),Convert.ToString(objDR["Narration"]), objDR["HeaderNarration"].ToString()});

                }
                // Reader, command and connection are released here and in the SqlException
                // handler.
                objDR.Close();
                objCommand.Dispose();
                this.Connection.Close();

                Cursor.Current = Cursors.Default;
                return objDT;
            }
            catch (SqlException objSQLException)
            {
                ErrorMsg = objSQLException.ToString(); 
                if (objDR != null)
                    objDR.Close();
                objCommand.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                // Null, not an empty table, signals failure; the message is in ErrorMsg.
                return null;
            }
            finally
            {
            }
        }

        /// <summary>
        /// This function would adjust the allocation against WIP on converting the Recurring Sales Bill to Invoice
        /// It fetches the Adjusted Allocation amount against the WIPID and then deducts the same again from the
        /// balance in the WIP.
        /// Thus the WIP records amount is restored to its original less any other allocations
        /// </summary>
        /// <param name="intWIPID">WIP ID</param>
        public void AdjustWIPAlloc(int intWIPID)
        {
            // Sums the WIPALLOCATION amounts stored with this id as ADJID and ADJTRANTYPE 'Bill',
            // one total per WIPID. Each total is then added to that WIP row's ALLOCAMOUNT and
            // taken off its BALANCE. Example: allocations of 30 and 20 against WIP 7 give one row
            // of 50, so WIP 7 gets ALLOCAMOUNT +50 and BALANCE −50.
            try
            {
                string strSQL = "";
                strSQL = "SELECT ADJID, WIPID, SUM(AMOUNT) AS TOTAMOUNT FROM WIPALLOCATION ";
                strSQL += "WHERE ADJID=@ADJID AND ADJTRANTYPE='Bill' ";
                strSQL += "GROUP BY ADJID, WIPID";

                // A new command is created outside a transaction, or when none exists yet;
                // otherwise the shared one is reused. Either way it is enlisted in SQLTran, which
                // may be null when no transaction is open.
                if (!boolInTran || objSQlComm == null)
                {
                    objSQlComm = new SqlCommand(strSQL, this.Connection);
                }
                objSQlComm.Transaction = SQLTran;

                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                // Clearing matters for the reused command, which may still hold parameters from an
                // earlier statement.
                objSQlComm.Parameters.Clear();
                objSQlComm.CommandText = strSQL;

                SqlDataReader objDR = null;

                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQlComm.Parameters["@ADJID"].Value = intWIPID;

                objDR = objSQlComm.ExecuteReader();
                // Totals are buffered into a DataTable and the reader is closed before the
                // UPDATEs, because the same command and connection run them, and a connection
                // cannot run another statement while a reader is open on it.
                DataTable objDT = new DataTable();
                objDT.Columns.Add("ADJID", System.Type.GetType("System.Int32"));
                objDT.Columns.Add("WIPID", System.Type.GetType("System.Int32"));
                objDT.Columns.Add("TOTAMOUNT", System.Type.GetType("System.Decimal"));
                while (objDR.Read())
                {
                    objDT.Rows.Add(new object[] { int.Parse(objDR["ADJID"].ToString()),int.Parse(objDR["WIPID"].ToString()),
                        double.Parse(objDR["TOTAMOUNT"].ToString())});
                }
                objDR.Close();

                if (objDT.Rows.Count > 0)
                {
                    strSQL = "";
                    // Only WIP rows of type Time, Expense or Journal, or Bill rows of subtype
                    // Accrued WIP, are touched. A WIPID that points at any other row changes
                    // nothing and raises no error.
                    strSQL = "UPDATE WIP SET ALLOCAMOUNT=(ALLOCAMOUNT+@AMOUNT), BALANCE=(BALANCE-@AMOUNT) ";
                    strSQL += "WHERE ID = @ID AND (TRANTYPE IN('Time','Expense','Journal') OR ";
                    strSQL += "((TRANTYPE='Bill') AND (TRANSUBTYPE='Accrued WIP')))";
                    objSQlComm.CommandText = strSQL;
                    objSQlComm.Parameters.Clear();
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    // Both parameters are declared once, and only their values change for each
                    // row.
                    objSQlComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));

                    for (int intRowCnt = 0; intRowCnt < objDT.Rows.Count; intRowCnt++)
                    {
                        try
                        {
                            objSQlComm.Parameters["@ID"].Value = int.Parse(objDT.Rows[intRowCnt]["WIPID"].ToString());
                            objSQlComm.Parameters["@AMOUNT"].Value = double.Parse(objDT.Rows[intRowCnt]["TOTAMOUNT"].ToString());

                            objSQlComm.ExecuteNonQuery();
                        }
                        catch (SqlException objSQLerror)
                        {
                            ErrorMsg = objSQLerror.ToString();
                            // On the first failed update the whole transaction is rolled back and
                            // the remaining rows are skipped. The rollback runs only when SQLTran is set.
                            if (this.SQLTran != null)
                                this.SQLTran.Rollback();
                            objSQlComm.Dispose();
                            return;
                        }
                    }
                }
            }
            catch (SqlException objSQLerror)
            {
                // An error in the initial SELECT takes the same path: the message is recorded, the
                // transaction is rolled back if one exists, the command is disposed, and nothing
                // is rethrown.
                ErrorMsg = objSQLerror.ToString();
                if (this.SQLTran != null)
                    this.SQLTran.Rollback();
                objSQlComm.Dispose();
            }
        }

        #endregion

        #region NonFunctions

        /// <summary>
        /// Scales by 10^intDigit, passes the value through a string and back, then applies floor(x
        /// + 0.5) and keeps the sign. Example with intDigit 2: 0.125 becomes 12.5, floor(13.0)
        /// gives 13, and the result is 0.13. For negatives the floor works on the signed value, so
        /// -0.125 becomes floor(-12.0) = -12 and the result is -0.12.
        /// </summary>
        private double Round(double dblVal, int intDigit)
        {
            double dblResult =  Convert.ToDouble(Convert.ToString(dblVal * (Math.Pow(10,intDigit))));
            dblResult=  (Math.Sign(dblResult) * (Math.Abs(Math.Floor(dblResult+0.5))));
            return dblResult / (Math.Pow(10,intDigit));
        }


        /// <summary>
        /// Runs Functions.UpdateNomAnalBalance for one invoice id with the type 'Sales Invoice', on
        /// a new command tied to this.Connection and the current SQLTran, then disposes that
        /// command.
        /// </summary>
        public void UpdateNomAnalBal(int InvoiceID)
        {
            SqlCommand cmdNomAnal = new SqlCommand("", this.Connection);
            cmdNomAnal.Transaction = SQLTran;
            Functions.UpdateNomAnalBalance(cmdNomAnal, InvoiceID, "Sales Invoice", false);
            cmdNomAnal.Dispose();


        }

        /// <summary>
        /// This function would update the converted amounts of all Journal
        /// records for Sales Invoice / Credit Note
        /// This function has been added to handled the rounding problem of
        /// Journal records; 
        /// The converted Debit and Credit have the Difference on some occasions
        /// due to rounding: 09-10-07
        /// </summary>
        /// <param name="objCommand">SQL Command</param>
        /// <param name="mTranID">Journal Transaction ID</param>
        /// <param name="intSalesInvID">Journal ID of the WIP Bill records</param>
        public void OldRecalculateConvertedAmount(SqlCommand objCommand, int mTranID, int intSalesInvID)
        {
            // Works only on the caller's command and never opens, closes or disposes it, nor
            // changes its connection or transaction, so the caller decides whether these updates
            // belong to a transaction. Only SqlException is caught, and it is just recorded in
            // ErrorMsg; updates already made are not undone here.
            string strSQL="";
            double dblTotalDebit = 0;
            double dblTotalCredit = 0;
            double dblDiffAmount = 0;
            int intJournalID = 0;
            SqlDataReader objDR = null;
            DataTable objDT=null;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                objDT = new DataTable();

                //Added: 20-11-07
                //For merging VBP Sales Invoice and Sales Credit Note Modules
                //To support both Invoices and Credits for the execution of SQL query

                DataTable objSalesDT = new DataTable(); //objSalesDT
                // Rows are buffered into objSalesDT and the reader is closed before any UPDATE
                // runs, since the same command and connection execute both.
                objSalesDT.Columns.Add("ID", System.Type.GetType("System.Int32"));
                objSalesDT.Columns.Add("Debit", System.Type.GetType("System.Double"));
                objSalesDT.Columns.Add("Credit", System.Type.GetType("System.Double"));
                objSalesDT.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                objSalesDT.Columns.Add("VATAmount", System.Type.GetType("System.Double"));

                objCommand.Parameters.Clear();
                //Start: 20-11-07
                //TranType changed to Sales Invoice as we need to update transactions against
                //both Invoices and Credits which are actually set as 'Sales Invoice'
                strSQL = "Select ID, Debit, Credit, NetAmount, VatAmount From Journal Where TranType='Sales Invoice' and TranID=@TranID";
                //End: 20-11-07
                objCommand.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objCommand.Parameters["@TranID"].Value = mTranID;
                objCommand.CommandText = strSQL;

                objDR = objCommand.ExecuteReader();
                while (objDR.Read())
                {
                    DataRow objDRow = objSalesDT.NewRow();
                    objDRow["ID"] = Convert.ToInt32(objDR["ID"].ToString());
                    objDRow["Debit"] = Convert.ToDouble(objDR["Debit"].ToString());
                    objDRow["Credit"] = Convert.ToDouble(objDR["Credit"].ToString());
                    objDRow["NetAmount"] = Convert.ToDouble(objDR["NetAmount"].ToString());
                    objDRow["VATAmount"] = Convert.ToDouble(objDR["VATAmount"].ToString());
                    objSalesDT.Rows.Add(objDRow);
                }
                objDR.Close();

                // These hold each row's values in turn. After the loop they keep the last row's
                // unconverted amounts, which later serve as fallbacks for the master totals.
                int intJID = 0;
                double dbldebit = 0;
                double dblcredit = 0;
                double dblnet = 0;
                double dblvat = 0;
                foreach (DataRow objsalesDRow in objSalesDT.Rows)
                {
                    intJID = 0;
                    dbldebit = 0;
                    dblcredit = 0;
                    dblnet = 0;
                    dblvat = 0;

                    intJID = Convert.ToInt32(objsalesDRow["ID"].ToString());
                    dbldebit = Convert.ToDouble(objsalesDRow["Debit"].ToString());
                    dblcredit = Convert.ToDouble(objsalesDRow["Credit"].ToString());
                    dblnet = Convert.ToDouble(objsalesDRow["NetAmount"].ToString());
                    dblvat = Convert.ToDouble(objsalesDRow["VATAmount"].ToString());

                    strSQL = "Update Journal Set ConvDebit=@ConvDebit, ConvCredit=@ConvCredit,";
                    strSQL += "ConvNetAmount=@ConvNetAmount, ConvVATAmount=@ConvVATAmount,";
                    strSQL += "ConvGrossAmount=@ConvGrossAmount Where ID=@ID";

                    objCommand.Parameters.Clear();
                    objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objCommand.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    objCommand.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    objCommand.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    objCommand.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    objCommand.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));

                    objCommand.Parameters["@ID"].Value = intJID;
                    // Each converted amount is rounded to 2 decimals on its own. Example with
                    // dblCurrencyFactor 2: net 10.00 and VAT 1.75 give ConvNetAmount 20.00 and
                    // ConvVATAmount 3.50, and ConvGrossAmount is (net + VAT) × factor, rounded,
                    // which is 23.50.
                    objCommand.Parameters["@ConvDebit"].Value = Round(dbldebit * dblCurrencyFactor, 2);
                    objCommand.Parameters["@ConvCredit"].Value = Round(dblcredit * dblCurrencyFactor, 2);
                    objCommand.Parameters["@ConvNetAmount"].Value = Round(dblnet * dblCurrencyFactor, 2);
                    objCommand.Parameters["@ConvVATAmount"].Value = Round(dblvat * dblCurrencyFactor, 2);
                    objCommand.Parameters["@ConvGrossAmount"].Value = Round((dblnet+dblvat) * dblCurrencyFactor, 2);
                    
                    objCommand.CommandText = strSQL;
                    objCommand.ExecuteNonQuery();
                }

               
                objSalesDT.Dispose();
                objSalesDT = null;

                //If the converted debit and credit of the non Master Control entries differ,
                //the difference is added to the debit of the last Analysis entry.
                //The physical reason for this difference is due to rounding the debit
                //and multiplying with the Conversion rate where as the credit is got by
                //adding each of the rounded parts and the same is multiplied

                strSQL = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit ";
                // Master Control rows are left out, so only the lines of the entry itself are
                // balanced against each other.
                strSQL += "From Journal Where TranType='Sales Invoice' and TranID=@TranID ";
                strSQL += "and TranSubType<>'Master Control'";

                objCommand.Parameters.Clear();
                objCommand.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objCommand.Parameters["@TranID"].Value = mTranID;
                objCommand.CommandText = strSQL;

                objDR = objCommand.ExecuteReader();
                while (objDR.Read())
                {
                    dblTotalDebit = Convert.ToDouble(objDR["TotalDebit"].ToString());
                    dblTotalCredit = Convert.ToDouble(objDR["TotalCredit"].ToString());
                }
                objDR.Close();

                // The difference is credit minus debit, rounded, and it is added to ConvDebit.
                // Example: debits summing to 100.01 against credits of 100.00 give -0.01, which
                // brings the debit side to 100.00.
                if (dblTotalDebit != dblTotalCredit)
                {
                    dblDiffAmount = dblTotalCredit - dblTotalDebit;
                    dblDiffAmount = Round(dblDiffAmount, 2);

                    strSQL = "";
                    strSQL = "Select ID from Journal Where TranType='Sales Invoice' ";
                    strSQL += "and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";

                    // The @TranID parameter from the sum query is still on the command and feeds
                    // this select. ORDER BY ID DESC with a single Read picks the highest-ID
                    // Analysis row.
                    objCommand.CommandText = strSQL;
                    objDR = objCommand.ExecuteReader();
                    if (objDR.Read())
                    {
                        intJournalID = Convert.ToInt32(objDR["ID"].ToString());
                    }
                    objDR.Close();

                    strSQL = "";
                    // If no Analysis row exists, intJournalID stays 0 and this UPDATE matches only
                    // a row whose ID is 0.
                    strSQL = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit Where ID=@ID";
                    objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objCommand.Parameters["@ID"].Value = intJournalID;

                    objCommand.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    objCommand.Parameters["@ConvDebit"].Value = dblDiffAmount;

                    objCommand.CommandText = strSQL;
                    objCommand.ExecuteNonQuery();
                }

                strSQL = "";
                objCommand.Parameters.Clear();
                strSQL = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strSQL += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                // The totals of the 'Control' rows are the figures compared against the Master
                // Control totals below.
                strSQL += "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType='Control'";

                objCommand.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objCommand.Parameters["@TranID"].Value = mTranID;
                objCommand.CommandText = strSQL;


                objDR = objCommand.ExecuteReader();
                // These are reset to 0 because SUM over no matching rows returns NULL, which the
                // DBNull checks skip.
                dblTotalDebit = 0;
                dblTotalCredit = 0;
                double dblNetAmount = 0;
                double dblVATAmount = 0;
                while (objDR.Read())
                {
                   if( objDR["TotalDebit"] != DBNull.Value)
                       dblTotalDebit = Convert.ToDouble(objDR["TotalDebit"].ToString());
                   if (objDR["TotalCredit"] != DBNull.Value)
                       dblTotalCredit = Convert.ToDouble(objDR["TotalCredit"].ToString());
                   if (objDR["TotalNet"] != DBNull.Value)
                       dblNetAmount = Convert.ToDouble(objDR["TotalNet"].ToString());
                   if (objDR["TotalVAT"] != DBNull.Value)
                       dblVATAmount = Convert.ToDouble(objDR["TotalVAT"].ToString());
                }
                objDR.Close();

                // Both sets of totals are rounded to 2 decimals before they are compared, so each
                // difference is in whole cents.
                dblTotalDebit = Round(dblTotalDebit, 2);
                dblTotalCredit = Round(dblTotalCredit, 2);
                dblNetAmount = Round(dblNetAmount, 2);
                dblVATAmount = Round(dblVATAmount, 2);
                
                strSQL = "";
                objCommand.Parameters.Clear();
                strSQL = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strSQL += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strSQL += "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType='Master Control'";

                objCommand.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objCommand.Parameters["@TranID"].Value = mTranID;
                objCommand.CommandText = strSQL;

                objDR = objCommand.ExecuteReader();
                // If no Master Control row exists, the SUMs are NULL and these fallbacks stand:
                // the unconverted debit, credit, net and VAT of the last Journal row processed in
                // the loop, or 0 if there was none.
                double dblMTotalDebit = dbldebit;
                double dblMTotalCredit = dblcredit;
                double dblMNetAmount = dblnet;
                double dblMVATAmount = dblvat;
                while (objDR.Read())
                {
                    if (objDR["TotalDebit"] != DBNull.Value)
                        dblMTotalDebit = Convert.ToDouble(objDR["TotalDebit"].ToString());
                    if( objDR["TotalCredit"] != DBNull.Value)
                        dblMTotalCredit = Convert.ToDouble(objDR["TotalCredit"].ToString());
                    if (objDR["TotalNet"] != DBNull.Value)
                        dblMNetAmount = Convert.ToDouble(objDR["TotalNet"].ToString());
                    if (objDR["TotalVAT"] != DBNull.Value)
                        dblMVATAmount = Convert.ToDouble(objDR["TotalVAT"].ToString());
                }

                dblMTotalDebit = Round(dblMTotalDebit, 2);
                dblMTotalCredit = Round(dblMTotalCredit, 2);
                dblMNetAmount = Round(dblMNetAmount, 2);
                dblMVATAmount = Round(dblMVATAmount, 2);
                
                objDR.Close();

                double dblDiffDebit = 0;
                double dblDiffCredit = 0;
                double dblDiffNet = 0;
                double dblDiffVAT = 0;

                // Each difference is master minus control. Example: a master debit of 50.00
                // against control debits of 49.99 gives +0.01, which is then added to a Control
                // row.
                if (dblMTotalDebit != dblTotalDebit)
                    dblDiffDebit = dblMTotalDebit - dblTotalDebit;

                if (dblMTotalCredit != dblTotalCredit)
                    dblDiffCredit = dblMTotalCredit - dblTotalCredit;

                if (dblMNetAmount != dblNetAmount)
                    dblDiffNet = dblMNetAmount - dblNetAmount;

                if (dblMVATAmount != dblVATAmount)
                    dblDiffVAT = dblMVATAmount - dblVATAmount;

                if ((dblDiffDebit != 0) || (dblDiffCredit != 0) || (dblDiffNet != 0) || (dblDiffVAT != 0))
                {
                    strSQL = "";
                    objCommand.Parameters.Clear();
                    strSQL = "Select ID From Journal Where TranType='Sales Invoice' and ";
                    strSQL += "TranID=@TranID and TranSubType='Control' Order By ID DESC";
                    objCommand.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    objCommand.Parameters["@TranID"].Value = mTranID;
                    objCommand.CommandText = strSQL;
                    objDR = objCommand.ExecuteReader();
                    int intID = 0;
                    // Every row is read and the last one kept, so with ORDER BY ID DESC this is
                    // the lowest-ID Control row, unlike the Analysis adjustment above, which takes
                    // the highest. With no Control row intID stays 0.
                    while (objDR.Read())
                    {
                        intID = Convert.ToInt32(objDR["ID"].ToString());
                    }
                    objDR.Close();

                    strSQL = "";
                    objCommand.Parameters.Clear();
                    // All four differences are added in one statement, including zeros for columns
                    // that already matched.
                    strSQL = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit,";
                    strSQL += "ConvCredit=ConvCredit+@ConvCredit,";
                    strSQL += "ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
                    strSQL += "ConvVATAmount=ConvVATAmount+@ConvVATAmount ";
                    strSQL += "Where TranType='Sales Invoice' and ";
                    strSQL += "TranID=@TranID and ID=@ID";

                    objCommand.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objCommand.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    objCommand.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    objCommand.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    objCommand.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));

                    objCommand.Parameters["@TranID"].Value = mTranID;
                    objCommand.Parameters["@ID"].Value = intID;
                    objCommand.Parameters["@ConvDebit"].Value = dblDiffDebit;
                    objCommand.Parameters["@ConvCredit"].Value = dblDiffCredit;
                    objCommand.Parameters["@ConvNetAmount"].Value = dblDiffNet;
                    objCommand.Parameters["@ConvVATAmount"].Value = dblDiffVAT;
                    objCommand.CommandText = strSQL;
                    objCommand.ExecuteNonQuery();
                }

                // The WIP Bill rows linked to intSalesInvID get converted amounts multiplied by
                // the factor in SQL, without the Round helper. intSalesInvID is a journal id
                // passed separately from mTranID.
                strSQL = "Update WIP Set ConvNetAmount=NetAmount*@Conv,";
                strSQL += "ConvGrossAmount=GrossAmount*@Conv,";
                strSQL += "ConvVATAmount=VATAmount*@Conv ";
                strSQL += "Where TranType='Bill' and ";
                strSQL += "JournalID=@ID";

                objCommand.Parameters.Clear();
                objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@Conv", SqlDbType.Decimal));
                objCommand.Parameters["@ID"].Value = intSalesInvID;
                objCommand.Parameters["@Conv"].Value = dblCurrencyFactor;
                objCommand.CommandText = strSQL;
                objCommand.ExecuteNonQuery();

                Cursor.Current = Cursors.Default;
            }
            catch (SqlException objSQLerror)
            {
                // The handler only records the message and closes the reader if one was assigned;
                // no rollback happens here.
                ErrorMsg = objSQLerror.ToString();
                if (objDR != null)
                    objDR.Close();
                Cursor.Current = Cursors.Default;
            }
        }


        #region Set Properties
        /// <summary>
        /// Returns 0 whenever Val cannot be converted, for example DBNull or text such as "abc".
        /// Every exception from Convert is swallowed, not only format errors.
        /// </summary>
        private double SetDoubleValue(object Val)
        {
            double Value = 0;
            try
            {

                Value = Convert.ToDouble(Val);
            }
            catch
            {

            }
            return Value;
        }
        /// <summary>
        /// Falls back to 1 January of year 1, which equals DateTime.MinValue, when the conversion
        /// throws.
        /// </summary>
        private DateTime SetDateTimeValue(object Val)
        {
            DateTime Value = new DateTime(1, 1, 1);
            try
            {

                Value = Convert.ToDateTime(Val);
            }
            catch
            {

            }
            return Value;
        }
        /// <summary>
        /// Returns 0 for any value that Convert.ToInt32 rejects, including DBNull and non-numeric
        /// text. A fractional value such as 2.5 is rounded by Convert instead of being rejected.
        /// </summary>
        private int SetIntegerValue(object Val)
        {
            int Value = 0;
            try
            {

                Value = Convert.ToInt32(Val);
            }
            catch
            {

            }
            return Value;
        }
        #endregion
        #endregion
        #endregion
    }
}
