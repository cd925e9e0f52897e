/*
 * Reads payment journal data from SQL Server for a Windows Forms payment screen, either into
 * DataTables for grids or into the class's own fields for one record. FetchGridData lists payment
 * header rows. FetchData loads one header by intID and sets intTranID, which
 * FetchNominalAnalysisData then uses to read that payment's analysis lines. FetchLinkedOutlayData
 * reads WIP rows tied to a journal ID, and FetchInvoiceData lists a supplier's documents that
 * still have an amount open for allocation. Most methods reuse the shared sqlConn and sqlComm,
 * open the connection only when it is closed, show the wait cursor while working, and on a caught
 * SqlException store the message and return null or false.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;

namespace VelroZo
{
    public partial class Payment
    {
        #region User functions
        /// <summary>
        /// Lists payment header rows for the grid. TransactionYear "Current Year Transactions"
        /// keeps flag 'C' and "Previous Year Transactions" keeps 'L'; any other text adds no year
        /// condition, so both appear. BankSelection "All" or "" adds no bank condition; any other
        /// value must equal the nominal description exactly. Returns the filled table, which may
        /// have zero rows, or null after a SqlException with the text in ErrorMsg.
        /// </summary>
        public DataTable FetchGridData(string BankSelection, string TransactionYear)
        {
            String strSQL, strNomDesc, strAnalDesc, strAnalCode, strReconcile;
            SqlDataReader sqlDR = null;
            DataTable dtblGrid = null;
            // Set before the try, so every path that returns below resets it to Cursors.Default.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The new command goes into the shared sqlComm field and runs on the shared
                // sqlConn, so other methods in the class see this command until they replace it.
                sqlComm = new SqlCommand();
                dtblGrid = new DataTable();
                sqlComm.Connection = sqlConn;
                // An already open connection is reused as it is; only a closed one is opened.
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                strSQL = "SELECT J.ID, J.TranId, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
                strSQL += "J.DocNo, J.RefNo, J.PayType, J.TranType, J.SupplierID, ";
                // When SupplierID is above zero the name comes from Supplier through Name;
                // otherwise the free-text Payee column is used. Example: SupplierID 0 and Payee
                // 'Cash' give SupplierName 'Cash'.
                strSQL += "case when J.SupplierID>0 then SN.Name else J.Payee end as SupplierName, ";
                strSQL += "J.AnalysisID, A.Description AnalysisDesc, A.Code AnalysisCode, ";
                strSQL += "J.NominalID, N.Code NominalCode, N.Description  NominalDesc, ";
                strSQL += "J.NetAmount, J.VATAmount, J.GrossAmount, J.Narration, J.ReconcileDate, ";
                strSQL += "SC.Name CreaterName, J.YearFLag ";
                strSQL += "FROM JOURNAL J ";
                // Outer joins keep each journal row even when a lookup row is missing; the missing
                // columns come back as DBNull and become "" through Convert.ToString below.
                strSQL += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
                strSQL += "LEFT OUTER JOIN Name SN ON S.NameID = SN.ID ";
                // Nominalanalysis is joined twice: alias A resolves AnalysisID and alias N
                // resolves NominalID, and the bank filter below tests N.
                strSQL += "LEFT OUTER JOIN Nominalanalysis A ON J.AnalysisID = A.ID ";
                strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                strSQL += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
                strSQL += "LEFT OUTER JOIN Staff SC ON J.CreatedBy = SC.ID ";
                // Only header rows are listed; the matching detail rows carry TranSubType
                // 'Analysis' and are read by FetchNominalAnalysisData.
                strSQL += "WHERE J.TranType = 'Payment' AND J.TranSubType = 'Master Control' ";
                // These comparisons are exact and case-sensitive, so any other wording of the
                // option text falls through to no year filter.
                if (TransactionYear== "Current Year Transactions")
                    strSQL += "AND J.YEARFLAG = 'C' ";
                else if (TransactionYear == "Previous Year Transactions")
                    strSQL += "AND J.YEARFLAG = 'L' ";
                // This test and the one guarding the parameter below must stay identical: the SQL
                // text and the @BankName parameter have to be added together, or the command names
                // a parameter that was never declared.
                if (!(BankSelection == "All" || BankSelection==""))
                strSQL += "AND N.Description = @BankName ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                if (!(BankSelection == "All" || BankSelection == ""))
                {
                sqlComm.Parameters.Add(new SqlParameter("@BankName", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@BankName"].Value = BankSelection;
                }

                //Execute Reader
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                sqlDR = sqlComm.ExecuteReader();


                //Generate Table
                dtblGrid.Columns.Add("ID", System.Type.GetType("System.Int32"));
                // The Add order of these columns fixes the position of every value in the object
                // array passed to Rows.Add below, so adding or moving a column means changing both
                // lists.
                dtblGrid.Columns.Add("TranID", System.Type.GetType("System.Int32"));
                dtblGrid.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                dtblGrid.Columns.Add("DocNo", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("RefNo", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("PayType", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("TranType", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("SupplierName", System.Type.GetType("System.String"));
                // Filled with the nominal code, four spaces and the nominal description; code 1200
                // with description Current gives "1200    Current".
                dtblGrid.Columns.Add("BankCodeDesc", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("AnalysisCode", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("AnalysisDesc", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                dtblGrid.Columns.Add("VATAmount", System.Type.GetType("System.Double"));
                dtblGrid.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                dtblGrid.Columns.Add("Narration", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("Reconciled", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("SupplierID", System.Type.GetType("System.Int32"));
                dtblGrid.Columns.Add("NominalCode", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("NominalDesc", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("PeriodNo", System.Type.GetType("System.Int32"));
                dtblGrid.Columns.Add("PeriodDesc", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("CreatedBy", System.Type.GetType("System.String"));
                dtblGrid.Columns.Add("YearFlag", System.Type.GetType("System.String"));

                // Each reader row becomes one table row after four derived values are worked out:
                // the period label, the analysis text, the reconciled flag and the display name.
                while (sqlDR.Read())
                {
                    // Flag 'C' uses the joined period description, except PeriodNo 9999, which is
                    // labelled "Future Period". Any other flag, including an empty one, gives
                    // "Previous Year". strPeriodDesc is a class field, so after the loop it still
                    // holds the last row's label.
                    if (Convert.ToString(sqlDR["YearFlag"]) == "C")
                    {
                        // Convert.ToInt32 throws on DBNull, so current-year rows are expected to
                        // carry a PeriodNo.
                        if (Convert.ToInt32(sqlDR["PeriodNo"]) == 9999)
                            strPeriodDesc = "Future Period";
                        else
                            strPeriodDesc = Convert.ToString(sqlDR["PeriodDesc"]);
                    }
                    else
                    {
                        strPeriodDesc = "Previous Year";
                    }
                    // A missing or whitespace-only analysis description, judged after Trim, shows
                    // "Split Analysis" with an empty code; otherwise the joined code and
                    // description are used.
                    if (sqlDR["AnalysisDesc"]==System.DBNull.Value || sqlDR["AnalysisDesc"].ToString().Trim()=="")
                    {
                        strAnalDesc = "Split Analysis";
                        strAnalCode = "";
                    }
                    else
                    {
                        strAnalDesc = Convert.ToString(sqlDR["AnalysisDesc"]);
                        strAnalCode = Convert.ToString(sqlDR["AnalysisCode"]);
                    }
                    // Any stored ReconcileDate counts as reconciled, whatever its value.
                    if (sqlDR["ReconcileDate"] == System.DBNull.Value)
                        strReconcile = "No";
                    else
                        strReconcile = "Yes";
                    // Falls back in steps: the supplier name, then Payee through the SQL CASE,
                    // then Narration here. Example: SupplierID 0 and Payee NULL make SupplierName
                    // "", so the narration is shown.
                    string strOtherName = "";
                    strOtherName = Convert.ToString(sqlDR["SupplierName"]);
                    if (strOtherName=="") // Payment to others without Supplier
                    {
                        strOtherName = Convert.ToString(sqlDR["Narration"]);
                    }
                    // Convert.ToString turns DBNull into "", but the Int32, Double and DateTime
                    // conversions throw on DBNull. ID, TranID, TranDate, the three amounts,
                    // SupplierID and PeriodNo must therefore be non-null; that exception is not a
                    // SqlException and is not caught here.
                    dtblGrid.Rows.Add(new object[] {
				        Convert.ToInt32(sqlDR["ID"]),
                        Convert.ToInt32(sqlDR["TranID"]),
                        Convert.ToDateTime(sqlDR["TranDate"]),
                        Convert.ToString(sqlDR["DocNo"]),
                        Convert.ToString(sqlDR["RefNo"]),
                        Convert.ToString(sqlDR["PayType"]),
                        Convert.ToString(sqlDR["TranType"]),
                        strOtherName,
                        Convert.ToString(sqlDR["NominalCode"]) + "    " + Convert.ToString(sqlDR["NominalDesc"]),
                        strAnalCode,
                        strAnalDesc,
                        Convert.ToDouble(sqlDR["NetAmount"]),
                        Convert.ToDouble(sqlDR["VATAmount"]),
                        Convert.ToDouble(sqlDR["GrossAmount"]),
                        Convert.ToString(sqlDR["Narration"]),
                        strReconcile,
                        Convert.ToInt32(sqlDR["SupplierID"]),
                        Convert.ToString(sqlDR["NominalCode"]),
                        Convert.ToString(sqlDR["NominalDesc"]),
                        Convert.ToInt32(sqlDR["PeriodNo"]),
                        strPeriodDesc,
                        Convert.ToString(sqlDR["CreaterName"]),
                        Convert.ToString(sqlDR["YearFLag"])
                    });
                }
                // The reader is closed before the command and the connection, because closing the
                // connection first would leave the reader unusable for cleanup.
                sqlDR.Close();
                sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return dtblGrid;
            }
            catch (SqlException SQLExc)
            {
                // Stores the full exception text; returning null rather than an empty table lets
                // callers tell a failure from a search with no results.
                ErrorMsg = SQLExc.ToString();
                // If the failure came before ExecuteReader, sqlDR is still null here.
                if (sqlDR != null) sqlDR.Close();
                sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }

        }
        /// <summary>
        /// Returns every Journal column for the row whose key equals the ID member, using the
        /// Connection member rather than sqlConn. A missing row gives an empty table. A
        /// SqlException gives null, with only the message kept in strErrMsg, not ErrorMsg.
        /// </summary>
        public DataTable FetchPaymentData()  // Viewing the Previous Added/Edit details
        {
            DataTable dbtblData = new DataTable();
            try
            {
            Cursor.Current = Cursors.WaitCursor;
            string strSQL = "";
                strSQL = "Select * from Journal where ID=@ID ";
                // This local command hides the shared sqlComm field, so the field is left
                // untouched. SqlDataAdapter.Fill opens the connection itself when it is closed and
                // closes it again afterwards.
                SqlCommand sqlComm = new SqlCommand(strSQL, Connection);
            
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                //assign value to Id parameter
                sqlComm.Parameters["@ID"].Value = ID;
                //To pass the data using sqlDataAdapter
                SqlDataAdapter sqlAdapt = new SqlDataAdapter(sqlComm);
            //fill data table with retrieved data
            sqlAdapt.Fill(dbtblData);
            //reset the cursor
            Cursor.Current = Cursors.Default;
            return dbtblData;
            }
        catch (SqlException SQLExc)
        {
            //reset the cursor
            Cursor.Current = Cursors.Default;
            //store the error message
            strErrMsg = SQLExc.Message;
            return null;
        }

        }
        /// <summary>
        /// Loads the journal row whose ID is intID into the class fields the form binds to its
        /// controls. Returns true when a row is found. It returns false either with ErrorMsg "No
        /// Record Found" or with the SqlException text, and callers can tell the two apart only by
        /// ErrorMsg.
        /// </summary>
        public bool FetchData()  // To pass the record details to controls 
        {

            String strSQL;
            SqlDataReader sqlDR = null;

            //turn on hourglass
            Cursor.Current = Cursors.WaitCursor;
            //Build the Select SQL script
            try
            {
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                // Unlike the grid query, there is no CASE here: the supplier name and Payee are
                // returned separately, and each lands in its own field.
                strSQL = "SELECT J.ID, J.TranID, J.TranDate, J.PeriodNo, PD.PeriodDesc, J.DocNo, J.RefNo, J.PayType, J.TranType, J.SupplierID, ";
                strSQL += "S.Code SupplierCode, SN.Name SupplierName, J.NominalID, N.Description NomDesc, J.Debit, ";
                strSQL += "J.Credit, J.NetAmount, J.VATAmount, J.GrossAmount, J.Narration, ";
                strSQL += "J.VATID, J.VATCode, J.VATRate, J.Payee, J.YearFLag,J.ConversionRate ";
                strSQL += "FROM JOURNAL J ";
                strSQL += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
                strSQL += "LEFT OUTER JOIN Name SN ON S.NameID = SN.ID ";
                strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                strSQL += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
                // When no row matches, the fields keep the values from whatever record was loaded
                // before.
                strSQL += "WHERE J.ID = @ID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                //assign value to Id parameter
                sqlComm.Parameters["@ID"].Value = intID;
                //Check if connection is open
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                //execute reader
                sqlDR = sqlComm.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                //Read 1st row in the reader
                if (sqlDR.Read())
                {
                    // Only the first row is read. The reader was opened with
                    // CommandBehavior.CloseConnection, so closing it also closes sqlConn.
                    // intTranID set here is the key FetchNominalAnalysisData uses next.
                    intID = Convert.ToInt32(sqlDR["ID"]);
                    intTranID = Convert.ToInt32(sqlDR["TranID"]);
                    intPeriodNo = Convert.ToInt32(sqlDR["PeriodNo"]);
                    // Any flag other than 'C' is stored as 'L'; for example, an empty flag gives
                    // "Previous Year" and YearFlag "L".
                    if (Convert.ToString(sqlDR["YearFlag"]) == "C")
                    {
                        if (intPeriodNo == 9999)
                            strPeriodDesc = "Future Period";
                        else
                            strPeriodDesc = Convert.ToString(sqlDR["PeriodDesc"]);
                        YearFlag = "C";
                    }
                    else
                    {
                        strPeriodDesc = "Previous Year";
                        YearFlag = "L";
                    }
                    dtTranDate = Convert.ToDateTime(sqlDR["TranDate"]);
                    strChequeNo = Convert.ToString(sqlDR["DocNo"]);
                    strRefNo = Convert.ToString(sqlDR["RefNo"]);
                    strPayType = Convert.ToString(sqlDR["PayType"]);
                    // SupplierID, NominalID and VATID are converted directly and must not be null.
                    // The supplier code and name come from outer joins and become "" when no
                    // supplier matches.
                    intSupplierID = Convert.ToInt32(sqlDR["SupplierID"]);
                    strSupplierCode = Convert.ToString(sqlDR["SupplierCode"]);
                    strSupplierName = Convert.ToString(sqlDR["SupplierName"]);
                    intNominalID = Convert.ToInt32(sqlDR["NominalID"]);
                    strPayee = Convert.ToString(sqlDR["Payee"]);
                    strNarration = Convert.ToString(sqlDR["Narration"]);
                    dblNetAmount = Convert.ToDouble(sqlDR["NetAmount"]);
                    intVATID = Convert.ToInt32(sqlDR["VATID"]);
                    strVATCode = Convert.ToString(sqlDR["VATCode"]);
                    dblVATRate = Convert.ToDouble(sqlDR["VATRate"]);
                    dblVATAmount = Convert.ToDouble(sqlDR["VATAmount"]);
                    dblGrossAmount = Convert.ToDouble(sqlDR["GrossAmount"]);
                    // Any exception while reading the rate, such as a DBNull cast, is swallowed,
                    // and ConversionRate keeps the value it held before this call.
                    try
                    {
                        ConversionRate = Convert.ToDouble(sqlDR["ConversionRate"]);
                    }
                    catch { } // Dont throw error if Conversion not found

                    sqlDR.Close();
                    sqlComm.Dispose();
                    sqlConn.Close();
                    Cursor.Current = Cursors.Default;
                    return true;
                }
                // Reached when the query returns no row; the reader, command and connection are
                // released before the failure is reported.
                sqlDR.Close();
                sqlComm.Dispose();
                sqlConn.Close();
                ErrorMsg = "No Record Found";
                Cursor.Current = Cursors.Default;
                return false;
            }
            catch (SqlException SQLExc)
            {
                //return error information
                ErrorMsg = SQLExc.ToString();
                // Returns false just as in the no-row case, but ErrorMsg carries the exception
                // text.
                sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        /// <summary>
        /// Runs two queries on the same command and connection. The first reads the outlay contra
        /// nominal ID from Settings. The second reads the analysis lines of the payment whose
        /// TranID is intTranID. Each line gets a formatted VAT label and an IsLinkedOutlay flag.
        /// Returns null after a SqlException.
        /// </summary>
        public DataTable FetchNominalAnalysisData() // Details to display in the Grid
        {
            string strSQL, VATDesc;
            // Stays 0 when Settings has no row, and then lines whose NominalID is 0 are flagged as
            // linked outlay.
            int intOutlayContraID = 0;
            String VATCodeRate = "";
            Boolean blnIsLinkedOutlay = false;
            bool blnLocked = false;
            SqlDataReader sqlDR = null;
            DataTable dt = null;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                sqlComm = new SqlCommand();
                dt = new DataTable();
                sqlComm.Connection = sqlConn;
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                // To Find Outlay Nom a/c Id set from settings
                strSQL = "SELECT NominalOutlayCont FROM Settings ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.CommandText = strSQL;
                // Only the first Settings row is read.
                sqlDR = sqlComm.ExecuteReader();
                if (sqlDR.Read())
                {
                    intOutlayContraID = Convert.ToInt32(sqlDR["NominalOutlayCont"]);
                }
                // Must be closed before the second ExecuteReader, because a connection cannot run
                // a second reader while one is open unless multiple active result sets are
                // enabled.
                sqlDR.Close();


                // Detail lines are tied to their header by TranID and carry TranSubType
                // 'Analysis'.
                strSQL = "SELECT J.ID, J.NominalID, N.Code NominalCode, N.Description NominalDesc, N.Locked NominalLocked, ";
                strSQL += "J.VATID, J.VATCode, J.VATRate,VR.Description, J.NetAmount, J.VATAmount, J.GrossAmount, ";
                strSQL += "J.Narration, J.VATRefID, J.CostCentreID, CC.Code CostCentreCode, J.LinkedOutlay ";
                strSQL += "FROM JOURNAL J ";
                strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                strSQL += "LEFT OUTER JOIN CostCentre CC ON J.CostCentreID = CC.ID ";
                strSQL += "LEFT OUTER JOIN VATRate VR ON J.VATID = VR.ID ";
                strSQL += "WHERE TranType = 'Payment' AND TranSubType = 'Analysis' ";
                strSQL += "AND TranID = @TranID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                //assign value to Id parameter
                sqlComm.Parameters["@TranID"].Value = intTranID;

                sqlComm.CommandText = strSQL;
                sqlDR = sqlComm.ExecuteReader();

                dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("VATRefID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("Net", System.Type.GetType("System.Double"));
                dt.Columns.Add("VATID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("VATCode", System.Type.GetType("System.String"));
                dt.Columns.Add("VATRate", System.Type.GetType("System.Double"));
                dt.Columns.Add("VATCodeRate", System.Type.GetType("System.String"));
                dt.Columns.Add("VATAmt", System.Type.GetType("System.Double"));
                dt.Columns.Add("Gross", System.Type.GetType("System.Double"));
                dt.Columns.Add("NomID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("NomCode", System.Type.GetType("System.String"));
                dt.Columns.Add("NomDesc", System.Type.GetType("System.String"));
                dt.Columns.Add("CostCentreID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("CostCentreCode", System.Type.GetType("System.String"));
                dt.Columns.Add("Narr", System.Type.GetType("System.String"));
                dt.Columns.Add("IsLinkedOutlay", System.Type.GetType("System.Boolean"));
                // TempNomID starts equal to NomID, since both are filled from the same NominalID
                // column.
                dt.Columns.Add("TempNomID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("Locked", System.Type.GetType("System.String"));

                // A VATID of 0 gives an empty label; otherwise the label is code, space, rate,
                // "%", three spaces and description. Code "S", rate 20 and description "Standard"
                // give "S 20%   Standard".
                while (sqlDR.Read())
                {
                    //++ Fill VAT Rate code and desc
                    if (Convert.ToInt32(sqlDR["VATID"]) == 0)
                        VATCodeRate = "";
                    else
                        VATCodeRate = Convert.ToString(sqlDR["VATCode"]) + " " + Convert.ToString(sqlDR["VATRate"]) + "%   " + Convert.ToString(sqlDR["Description"]);

                    // A LinkedOutlay value of exactly "Yes" marks the line. Otherwise the line is
                    // marked only when its nominal equals the contra ID from Settings. Example:
                    // LinkedOutlay NULL, NominalID 45 and a setting of 45 give true.
                    if (sqlDR["LinkedOutlay"] != System.DBNull.Value && Convert.ToString(sqlDR["LinkedOutlay"]) == "Yes")
                    {
                        blnIsLinkedOutlay = true;
                    }
                    else
                    {
                        if (Convert.ToInt32(sqlDR["NominalID"]) == intOutlayContraID)
                            blnIsLinkedOutlay = true;
                        else
                           blnIsLinkedOutlay = false;
                    }//--
                    // Values follow the column order above. Locked is kept as the text form of
                    // Nominalanalysis.Locked, and a missing nominal gives "".
                    dt.Rows.Add(new object[] {
                            Convert.ToInt32(sqlDR["ID"]),
                            Convert.ToInt32(sqlDR["VATRefID"]),
                            Convert.ToDouble(sqlDR["NetAmount"]),
                            Convert.ToInt32(sqlDR["VATID"]),
                            Convert.ToString(sqlDR["VATCode"]),
                            Convert.ToDouble(sqlDR["VATRate"]),
                            VATCodeRate,
                            Convert.ToDouble(sqlDR["VATAmount"]),
                            Convert.ToDouble(sqlDR["GrossAmount"]),
                            Convert.ToInt32(sqlDR["NominalID"]),
                            Convert.ToString(sqlDR["NominalCode"]),
                            Convert.ToString(sqlDR["NominalDesc"]),
                            Convert.ToInt32(sqlDR["CostCentreID"]),
                            Convert.ToString(sqlDR["CostCentreCode"]),
                            Convert.ToString(sqlDR["Narration"]),
                            blnIsLinkedOutlay,
                            Convert.ToInt32(sqlDR["NominalID"]),
                            Convert.ToString(sqlDR["NominalLocked"])
                        });
                }

                // Closing the connection here means the next fetch reopens it through the
                // closed-state check.
                sqlDR.Close();
                sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return dt;
            }
            catch (SqlException SQLExc)
            {
                // The reader is closed only if ExecuteReader got as far as creating it.
                ErrorMsg = SQLExc.ToString();
                if (sqlDR != null) sqlDR.Close();
                sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }
        }
        /// <summary>
        /// Returns the WIP rows whose LinkedOutlayRefID equals JournalID, with staff, client, job,
        /// cost centre and WIP analysis codes joined in. Returns null with ErrorMsg set after a
        /// SqlException.
        /// </summary>
        public DataTable FetchLinkedOutlayData(Int32 JournalID) // Details to display in the Grid
        {
            string strSQL;
           
            SqlDataReader sqlDR = null;
            DataTable dt = null;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                sqlComm = new SqlCommand();
                dt = new DataTable();
                sqlComm.Connection = sqlConn;
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                strSQL = "";
                // Every row gets the literal 'N' for MarkupChanged, and W.Narration is returned
                // under the name Notes.
                strSQL = "SELECT W.ID, W.BatchID, W.StaffID, S.Code StaffCode, S.Name StaffName, ";
                strSQL += "W.ClientID, C.Code ClientCode, CN.Name ClientName, W.JobID, J.Code JobCode, ";
                strSQL += "J.Name JobName, W.CostCentreID, CC.Code CostCentreCOde, W.WIPDrID, WA.Code WIPDrCode, ";
                // WA.MarkupPercent is renamed DefaultMarkupPercent so it stays separate from the
                // row's own W.MarkupPercent.
                strSQL += "WA.Description WIPDrDesc, W.NetAmount,W.CostNetAmount,W.MarkupPercent,W.MarkupAmount,WA.MarkupPercent as DefaultMarkupPercent,'N' as MarkupChanged,W.Narration as Notes ";
                strSQL += "FROM WIP W ";
                strSQL += "LEFT OUTER JOIN STAFF S ON W.StaffID = S.ID ";
                strSQL += "LEFT OUTER JOIN CLIENT C ON W.ClientID = C.ID ";
                strSQL += "LEFT OUTER JOIN Name CN ON C.NameID = CN.ID ";
                strSQL += "LEFT OUTER JOIN JOB J ON W.JobID = J.ID ";
                strSQL += "LEFT OUTER JOIN CostCentre CC ON W.CostCentreID = CC.ID ";
                strSQL += "LEFT OUTER JOIN WIPAnalysis WA ON W.WIPDrID = WA.ID ";
                strSQL += "WHERE W.LinkedOutlayRefID = @LinkedOutlayRefID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", System.Data.SqlDbType.Int));
                //assign value to Id parameter
                sqlComm.Parameters["@LinkedOutlayRefID"].Value = JournalID;

                sqlComm.CommandText = strSQL;
                sqlDR = sqlComm.ExecuteReader();

                dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ClientCode", System.Type.GetType("System.String"));
                dt.Columns.Add("ClientName", System.Type.GetType("System.String"));
                dt.Columns.Add("JobID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("JobCode", System.Type.GetType("System.String"));
                dt.Columns.Add("JobName", System.Type.GetType("System.String"));
                dt.Columns.Add("CostCentreID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("CostCentreCode", System.Type.GetType("System.String"));
                dt.Columns.Add("StaffID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("StaffCode", System.Type.GetType("System.String"));
                dt.Columns.Add("StaffName", System.Type.GetType("System.String"));
                dt.Columns.Add("WIPID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("WIPCode", System.Type.GetType("System.String"));
                dt.Columns.Add("WIPDesc", System.Type.GetType("System.String"));
                dt.Columns.Add("Amount", System.Type.GetType("System.Double"));
                dt.Columns.Add("CostNetAmount", System.Type.GetType("System.Double"));
                dt.Columns.Add("MarkupPercent", System.Type.GetType("System.Double"));
                dt.Columns.Add("MarkupAmount", System.Type.GetType("System.Double"));
                dt.Columns.Add("DefaultMarkupPercent", System.Type.GetType("System.Double"));
                dt.Columns.Add("MarkupChanged", System.Type.GetType("System.String"));
                dt.Columns.Add("Notes", System.Type.GetType("System.String"));

                while (sqlDR.Read())
                {
                    // Declared inside the loop, so a null column gives 0.0 instead of the value
                    // carried over from the previous row.
                    double dblCostNetAmount=0.0, dblMarkupPercent=0.0, dblMarkupAmount=0.0 ,dblDefaultMarkup=0.0;

                    if (sqlDR["CostNetAmount"] != System.DBNull.Value)
                        dblCostNetAmount = Convert.ToDouble(sqlDR["CostNetAmount"].ToString());

                    if (sqlDR["MarkupPercent"] != System.DBNull.Value)
                        dblMarkupPercent = Convert.ToDouble(sqlDR["MarkupPercent"].ToString());

                    if (sqlDR["MarkupAmount"] != System.DBNull.Value)
                        dblMarkupAmount = Convert.ToDouble(sqlDR["MarkupAmount"].ToString());

                    if (sqlDR["DefaultMarkupPercent"] != System.DBNull.Value)
                        dblDefaultMarkup = Convert.ToDouble(sqlDR["DefaultMarkupPercent"].ToString());
                    
                    // The ID, ClientID, JobID, CostCentreID, StaffID, WIPDrID and NetAmount
                    // columns are converted without a null check and must be non-null. Notes is
                    // trimmed, and a null narration becomes "".
                    dt.Rows.Add(new object[] {
                            Convert.ToInt32(sqlDR["ID"]),
                            Convert.ToInt32(sqlDR["ClientID"]),
                            Convert.ToString(sqlDR["ClientCode"]),
                            Convert.ToString(sqlDR["ClientName"]),
                            Convert.ToInt32(sqlDR["JobID"]),
                            Convert.ToString(sqlDR["JobCode"]),
                            Convert.ToString(sqlDR["JobName"]),
                            Convert.ToInt32(sqlDR["CostCentreID"]),
                            Convert.ToString(sqlDR["CostCentreCode"]),
                            Convert.ToInt32(sqlDR["StaffID"]),
                            Convert.ToString(sqlDR["StaffCode"]),
                            Convert.ToString(sqlDR["StaffName"]),
                            Convert.ToInt32(sqlDR["WIPDrID"]),
                            Convert.ToString(sqlDR["WIPDrCode"]),
                            Convert.ToString(sqlDR["WIPDrDesc"]),
                            Convert.ToDouble(sqlDR["NetAmount"]),
                            dblCostNetAmount,
                            dblMarkupPercent,
                            dblMarkupAmount,
                            dblDefaultMarkup,
                            sqlDR["MarkupChanged"].ToString(),
                            sqlDR["Notes"].ToString().Trim()
                        });
                }

                // The reader is closed before the connection, as in the other fetch methods.
                sqlDR.Close();
                sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return dt;
            }
            catch (SqlException SQLExc)
            {
                //return error information
                ErrorMsg = SQLExc.ToString();
                if (sqlDR != null) sqlDR.Close();
                sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }
        }
        /// <summary>
        /// Lists Supplier_ID's documents that still have an amount open for allocation by the
        /// payment whose ID is intID. When boolNegativePayment is true, it returns the same columns
        /// with no rows and runs no query. Any exception, not only SqlException, gives null with
        /// the message in strErrMsg.
        /// </summary>
        public DataTable FetchInvoiceData(int Supplier_ID) // Details to display in the Grid
        {
            string strSQL;
            Double dblTranAmt, dblDiscount, dblAllocation;
            SqlDataReader sqlDR = null;
            DataTable dt = null;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                sqlComm = new SqlCommand();
                dt = new DataTable();
                sqlComm.Connection = sqlConn;
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                strSQL = "";
                // In this branch no reader is created, so sqlDR stays null and the table comes
                // back empty.
                if (boolNegativePayment==true)
                {
                    dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("TranID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("TranType", System.Type.GetType("System.String"));
                    dt.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("InvNo", System.Type.GetType("System.String"));
                    dt.Columns.Add("Amount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("AmountPaid", System.Type.GetType("System.Double"));
                    dt.Columns.Add("AmountUnPaid", System.Type.GetType("System.Double"));
                    dt.Columns.Add("Discount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("Allocation", System.Type.GetType("System.Double"));
                }
                else // Normal scenario
                {
                    // Invoice ------------------------
                    strSQL += "SELECT J.ID, J.TranType, J.TranId, J.TranDate, J.DocNo, abs(J.GrossAmount) as GrossAmount, ";
                    // abs turns the gross and allocated amounts non-negative, so negative Payment
                    // rows fit the same arithmetic as invoices.
                    strSQL += "abs(J.AllocAmount) as AllocAmount, A.Discount, A.Amount, J.SupplierID, J.NominalID, S.CurrencyID As SuppCurrID, N.CurrencyID As BankCurrID ";
                    strSQL += "FROM JOURNAL J ";
                    // The join is limited to allocations whose AdjID is this payment, so Amount
                    // and Discount are what this payment has already put against each document;
                    // with intID 0 only rows stored with AdjID 0 would join.
                    strSQL += "LEFT OUTER JOIN Allocation A ON (J.ID = A.DocID AND A.AdjID = @AdjID) ";
                    strSQL += "LEFT OUTER JOIN Supplier S ON (J.SupplierID = S.ID) ";
                    // Placing IsBankAcc in the join condition keeps the row when the nominal is
                    // not a bank account; BankCurrID is just NULL then.
                    strSQL += "LEFT OUTER JOIN NominalAnalysis N ON (J.NominalID = N.ID AND N.IsBankAcc='Yes') ";
                    // The documents that can take a payment are purchase invoices, negative
                    // payments, and purchase journals with the three debit purposes listed.
                    strSQL += "WHERE (J.TranType = 'Purchase Invoice' OR ";
                    strSQL += "(J.TranType = 'Payment' AND J.GrossAmount <0) OR "; // REVERSE IF NOT A REFUND = NEGATIVE
                    strSQL += "(J.TranType = 'Purchase Journal' AND J.Purpose = 'Debit') OR ";
                    strSQL += "(J.TranType = 'Purchase Journal' AND J.Purpose = 'Op. Bal (Dr.)') OR ";
                    strSQL += "(J.TranType = 'Purchase Journal' AND J.Purpose = 'OpBal(Dr)NoVAT')) ";
                    strSQL += "AND J.TranSubType = 'Master Control' AND J.SupplierID = @SupplierID ";
                    // When editing, the payment's own journal row is left out; the parameter below
                    // is added under the same test so the SQL text and parameters match.
                    if (intID > 0)
                        strSQL += "AND J.ID <> @ID ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
                    //assign value to Id parameter
                    sqlComm.Parameters["@AdjID"].Value = intID;
                    sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
                    //assign value to Id parameter
                    sqlComm.Parameters["@SupplierID"].Value = Supplier_ID;
                    if (intID > 0)
                    {
                        sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                        //assign value to Id parameter
                        sqlComm.Parameters["@ID"].Value = intID;
                    }
                    sqlComm.CommandText = strSQL;
                    sqlDR = sqlComm.ExecuteReader();

                    dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("TranID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("TranType", System.Type.GetType("System.String"));
                    dt.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("InvNo", System.Type.GetType("System.String"));
                    dt.Columns.Add("Amount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("AmountPaid", System.Type.GetType("System.Double"));
                    dt.Columns.Add("AmountUnPaid", System.Type.GetType("System.Double"));
                    dt.Columns.Add("Discount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("Allocation", System.Type.GetType("System.Double"));

                    // A NULL Amount or Discount, meaning no allocation by this payment, counts as
                    // 0.
                    while (sqlDR.Read())
                    {
                        // Sum of Added Amount and Discount
                        if (sqlDR["Amount"] == System.DBNull.Value)
                        {
                            dblTranAmt = 0;
                        }
                        else
                        {
                            dblTranAmt = Convert.ToDouble(sqlDR["Amount"]);
                        }
                        if (sqlDR["Discount"] == System.DBNull.Value)
                        {
                            dblDiscount = 0;
                        }
                        else
                        {
                            dblDiscount = Convert.ToDouble(sqlDR["Discount"]);
                        }
                        // The open amount is gross minus everything allocated, plus what this
                        // payment itself allocated back. Example: gross 500 and AllocAmount 300,
                        // which includes this payment's 100 and discount 20, give 500 - 300 + 20 +
                        // 100 = 320.
                        dblAllocation = Round(Convert.ToDouble(sqlDR["GrossAmount"]) - Convert.ToDouble(sqlDR["AllocAmount"]) + dblDiscount + dblTranAmt, 2);
                        // Only an exact 0 is skipped, so negative results still appear. A document
                        // settled only by this payment still shows; for example, gross 100,
                        // AllocAmount 100 and amount 100 give 100.
                        if (dblAllocation == 0) // Dont display fully allocated invoices while creating a new payment
                            continue;

                        // AmountPaid is what other transactions allocated; with the numbers above
                        // it is 300 - 20 - 100 = 180. AmountUnPaid receives the open amount, 320,
                        // and the Allocation column receives this payment's own amount, 100.
                        dt.Rows.Add(new object[] {
				        Convert.ToInt32(sqlDR["ID"]),
                        Convert.ToInt32(sqlDR["TranID"]),
                        Convert.ToString(sqlDR["TranType"]),
                        Convert.ToDateTime(sqlDR["TranDate"]),
                        Convert.ToString(sqlDR["DocNo"]),
                        Convert.ToDouble(sqlDR["GrossAmount"]),
                        Convert.ToDouble(sqlDR["AllocAmount"]) - dblDiscount - dblTranAmt,
                        dblAllocation,
                        dblDiscount,
                        dblTranAmt
                        }
                    );
                    }

                    // Only the reader is closed on this path; sqlConn and sqlComm are left as they
                    // are when the table is returned.
                    sqlDR.Close();
                    Cursor.Current = Cursors.Default;
                }
                return dt;
            }
            catch (Exception exc)
            {
                //return error information
                strErrMsg = exc.Message;
                // This handler also catches conversion errors from the row loop, and it keeps only
                // the message text.
                if (sqlDR != null) sqlDR.Close();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }
        }
        #endregion
    }
}
