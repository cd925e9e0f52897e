/*
 * Static helpers for a desktop accounting front end built on SQL Server, WinForms and the Windows
 * registry: relabelling tree nodes through ReadXml, copying a FILEAS value across the name tables,
 * checking control and locked nominal accounts, appending to text logs, checking a supplier's
 * posting status, storing a per-user cost centre, date arithmetic and formatting, batch period
 * numbers, and totals of time entered by a staff member. Most database helpers open their own
 * connection from RelateVariables.ConnectionString or RelateVariables.Conn.ConnectionString and
 * close it before returning. The two supplier-status methods instead run on the shared
 * RelateVariables.Conn, open it if it is closed, and leave it open for later callers. On failure,
 * most helpers return a neutral value (false, empty string, zero, or 1/1/0001) rather than
 * throwing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Globalization;
using NorbeLor;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        /// <summary>
        /// Replaces the text of each top-level node with what ReadXml returns for that text; child
        /// nodes are left unchanged. The local copy refers to the same TreeView, so the caller's
        /// tree is edited in place.
        /// </summary>
        public static void ChangeGridColumn(TreeView grdTreeView)
        {
            TreeView tmpgrdTreeView;
            tmpgrdTreeView = grdTreeView;
            for (int i = 0; i < tmpgrdTreeView.Nodes.Count; i++)
            {
                tmpgrdTreeView.Nodes[i].Text = ReadXml(tmpgrdTreeView.Nodes[i].Text);
            }
        }
        /// <summary>
        /// Same relabelling as ChangeGridColumn, applied only to the second level: the children of
        /// each root node. Root nodes and anything nested deeper than the second level keep their
        /// text.
        /// </summary>
        public static void ChangeGridSubNodesColumn(TreeView grdTreeView)
        {
            TreeView tmpgrdTreeView;
            tmpgrdTreeView = grdTreeView;
            for (int i = 0; i < tmpgrdTreeView.Nodes.Count; i++)
            {
                for (int j = 0; j < tmpgrdTreeView.Nodes[i].Nodes.Count; j++)
                    tmpgrdTreeView.Nodes[i].Nodes[j].Text = ReadXml(tmpgrdTreeView.Nodes[i].Nodes[j].Text);
            }
        }
        /// <summary>
        /// Writes one FILEAS value to the row with the given NAMEID in seven tables, in order:
        /// CLIENT, SUPPLIER, CONTACT, BANKER, SOLICITOR, TAXOFFICE, VATOFFICE. A table with no
        /// matching row is updated with zero rows and raises no error. No transaction wraps the
        /// statements, so each update stands on its own.
        /// </summary>
        public static void UpdateFileAs(int intNameID, string strFileAs)
        {
            string strSQL = "";
            SqlConnection conTmp = null;
            SqlCommand tmpCommand = null;
            try
            {
                conTmp = new SqlConnection(RelateVariables.ConnectionString);
                tmpCommand = new SqlCommand();
                tmpCommand.Connection = conTmp;
                // One connection and one command serve all seven statements; only CommandText and
                // the parameters change between them.
                tmpCommand.Connection.Open();

                strSQL = "UPDATE CLIENT SET FILEAS = @FileAs WHERE NAMEID = @NameID";
                tmpCommand.CommandText = strSQL;
                tmpCommand.Parameters.Add(new SqlParameter("@FileAs", System.Data.SqlDbType.VarChar));
                tmpCommand.Parameters["@FileAs"].Value = strFileAs;
                tmpCommand.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
                tmpCommand.Parameters["@NameID"].Value = intNameID;
                tmpCommand.ExecuteNonQuery();
                // Emptying the parameter collection after each statement lets the next statement
                // add @FileAs and @NameID again from a clean collection.
                tmpCommand.Parameters.Clear();

                strSQL = "UPDATE SUPPLIER SET FILEAS = @FileAs WHERE NAMEID = @NameID";
                tmpCommand.CommandText = strSQL;
                tmpCommand.Parameters.Add(new SqlParameter("@FileAs", System.Data.SqlDbType.VarChar));
                tmpCommand.Parameters["@FileAs"].Value = strFileAs;
                tmpCommand.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
                tmpCommand.Parameters["@NameID"].Value = intNameID;
                tmpCommand.ExecuteNonQuery();
                tmpCommand.Parameters.Clear();

                strSQL = "UPDATE CONTACT SET FILEAS = @FileAs WHERE NAMEID = @NameID";
                tmpCommand.CommandText = strSQL;
                tmpCommand.Parameters.Add(new SqlParameter("@FileAs", System.Data.SqlDbType.VarChar));
                tmpCommand.Parameters["@FileAs"].Value = strFileAs;
                tmpCommand.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
                tmpCommand.Parameters["@NameID"].Value = intNameID;
                tmpCommand.ExecuteNonQuery();
                tmpCommand.Parameters.Clear();

                strSQL = "UPDATE BANKER SET FILEAS = @FileAs WHERE NAMEID = @NameID";
                tmpCommand.CommandText = strSQL;
                tmpCommand.Parameters.Add(new SqlParameter("@FileAs", System.Data.SqlDbType.VarChar));
                tmpCommand.Parameters["@FileAs"].Value = strFileAs;
                tmpCommand.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
                tmpCommand.Parameters["@NameID"].Value = intNameID;
                tmpCommand.ExecuteNonQuery();
                tmpCommand.Parameters.Clear();

                strSQL = "UPDATE SOLICITOR SET FILEAS = @FileAs WHERE NAMEID = @NameID";
                tmpCommand.CommandText = strSQL;
                tmpCommand.Parameters.Add(new SqlParameter("@FileAs", System.Data.SqlDbType.VarChar));
                tmpCommand.Parameters["@FileAs"].Value = strFileAs;
                tmpCommand.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
                tmpCommand.Parameters["@NameID"].Value = intNameID;
                tmpCommand.ExecuteNonQuery();
                tmpCommand.Parameters.Clear();

                strSQL = "UPDATE TAXOFFICE SET FILEAS = @FileAs WHERE NAMEID = @NameID";
                tmpCommand.CommandText = strSQL;
                tmpCommand.Parameters.Add(new SqlParameter("@FileAs", System.Data.SqlDbType.VarChar));
                tmpCommand.Parameters["@FileAs"].Value = strFileAs;
                tmpCommand.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
                tmpCommand.Parameters["@NameID"].Value = intNameID;
                tmpCommand.ExecuteNonQuery();
                tmpCommand.Parameters.Clear();

                strSQL = "UPDATE VATOFFICE SET FILEAS = @FileAs WHERE NAMEID = @NameID";
                tmpCommand.CommandText = strSQL;
                tmpCommand.Parameters.Add(new SqlParameter("@FileAs", System.Data.SqlDbType.VarChar));
                tmpCommand.Parameters["@FileAs"].Value = strFileAs;
                tmpCommand.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
                tmpCommand.Parameters["@NameID"].Value = intNameID;
                tmpCommand.ExecuteNonQuery();
                tmpCommand.Parameters.Clear();

                // Resources are released here only on the success path; the catch block below
                // handles its own cleanup.
                conTmp.Close();
                conTmp.Dispose();
                tmpCommand.Dispose();
            }
            catch (Exception ex)
            {
                // If any update throws, the remaining tables are not updated, any updates already
                // run stay in place, and the message is kept only in a local variable, so the
                // caller sees no error.
                string strError = ex.Message.ToString();
                tmpCommand.Dispose();
            }
        }
        /// <summary>
        /// Returns true when the ID equals any one of the eleven control accounts held in
        /// RelateSettings (fees ledger, fees discount, debtors, VAT, purchase ledger, purchase
        /// discount, outlay, accrual, prepayment, bad debts, retained profit).
        /// </summary>
        public static bool IsNominalControlAccount(int NominalID)
        {
            // An ID of zero or below returns false even when a setting holds that same value.
            if (NominalID <= 0)
                return false;
            else
                if (RelateSettings.FeesLedgerControl == NominalID)
                    return true;
                else if (RelateSettings.FeesLedgerDiscControl == NominalID)
                    return true;
                else if (RelateSettings.DebtorsControl == NominalID)
                    return true;
                else if (RelateSettings.VATControl == NominalID)
                    return true;
                else if (RelateSettings.PurchaseLedgControl == NominalID)
                    return true;
                else if (RelateSettings.PurchaseDicountControl == NominalID)
                    return true;
                else if (RelateSettings.NominalOutlayControl == NominalID)
                    return true;
                else if (RelateSettings.NominalAccrualControl == NominalID)
                    return true;
                else if (RelateSettings.NominalPrepaymentControl == NominalID)
                    return true;
                else if (RelateSettings.NominalBadDebtsControl == NominalID)
                    return true;
                else if (RelateSettings.RetainedProfitAccount == NominalID)
                    return true;
                else
                return false;
        }
        /// <summary>
        /// Reports whether any nominal code used by a transaction is marked Locked = 'Yes' in
        /// Nominalanalysis. TableName is the journal table, which is read for rows matching the
        /// given TranID and TranType. The transaction type picks the query, and a type outside the
        /// three groups below runs no query and returns false. Any exception also returns false, so
        /// a failed check reads as "not locked".
        /// </summary>
        public static bool CheckForLockedNominalCode(string TableName, int TranID, string TranType)
        {
            string strSQL;
            bool Locked = false;
            SqlCommand tmpCommand = null;
            SqlDataReader myDataReader = null;
            SqlConnection tmpConnection = null;

            try
            {
                // A separate connection, built from the shared connection's string, so opening and
                // closing it here leaves RelateVariables.Conn untouched.
                tmpConnection = new SqlConnection(RelateVariables.Conn.ConnectionString);
                if (tmpConnection.State == ConnectionState.Closed)
                {
                    tmpConnection.Open();
                }

                tmpCommand = new SqlCommand();
                tmpCommand.Connection = tmpConnection;

                // Sales and purchase ledger transactions: only their Analysis sub-type lines are
                // checked, grouped so that each nominal code appears once.
                if (TranType == "Sales Invoice" || TranType == "Receipt" || TranType == "Sales Credit Note" || TranType == "Fees Journal" || TranType == "Purchase Invoice" || TranType == "Payment" || TranType == "Purchase Credit Note" || TranType == "Purchase Journal")
                {

                    strSQL = "SELECT J.NominalID, N.Locked NomLock ";
                    strSQL += "FROM " + TableName + " J ";
                    strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                    strSQL += "WHERE J.TranID = @TranID AND J.TranType = @TranType ";
                    // Unlike the accrual and journal queries below, this one limits the rows to
                    // TranSubType 'Analysis'.
                    strSQL += "AND TranSubType = 'Analysis' ";
                    strSQL += "Group By J.NominalID, N.Locked ";
                    tmpCommand.Parameters.Clear();
                    tmpCommand.CommandText = strSQL;
                    tmpCommand.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                    tmpCommand.Parameters["@TranID"].Value = TranID;
                    tmpCommand.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                    tmpCommand.Parameters["@TranType"].Value = TranType;
                    myDataReader = tmpCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        // A nominal ID with no match in Nominalanalysis gives DBNull rather than
                        // null, so this test passes; Convert.ToString turns DBNull into an empty
                        // string, which is not "Yes", so such a row counts as unlocked. The first
                        // locked row ends the loop.
                        if (myDataReader["NomLock"] != null)
                        {
                            if (Convert.ToString(myDataReader["NomLock"]) == "Yes")
                            {
                                Locked = true;
                                break;
                            }
                        }
                    }
            
                }
                // Accruals and prepayments also carry an AnalysisID, so each row is checked twice:
                // once for its nominal code and once for its analysis code. Either lock is enough
                // to return true.
                if (TranType == "Accrual" || TranType == "Prepayment")
                {
              
                    strSQL = "SELECT J.NominalID, J.AnalysisID, N.Locked NomLock, A.Locked AnalLock ";
                    strSQL += "FROM " + TableName + " J ";
                    strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                    // Nominalanalysis is joined a second time under the alias A to read the lock
                    // flag of the analysis code.
                    strSQL += "LEFT OUTER JOIN Nominalanalysis A ON J.AnalysisID = A.ID ";
                    strSQL += "WHERE J.TranID = @TranID AND J.TranType = @TranType ";
                    tmpCommand.Parameters.Clear();
                    tmpCommand.CommandText = strSQL;
                    tmpCommand.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                    tmpCommand.Parameters["@TranID"].Value = TranID;
                    tmpCommand.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                    tmpCommand.Parameters["@TranType"].Value = TranType;
                    myDataReader = tmpCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        if (myDataReader["NomLock"] != null)
                        {
                            if (Convert.ToString(myDataReader["NomLock"]) == "Yes")
                            {
                                Locked = true;
                                break;
                            }
                        }
                        if (myDataReader["AnalLock"] != null)
                        {
                            if (Convert.ToString(myDataReader["AnalLock"]) == "Yes")
                            {
                                Locked = true;
                                break;
                            }
                        }

                    }
                }


                // Nominal journals check every line of the transaction, with no sub-type filter.
                if (TranType == "Nominal Journal")
                {
                    strSQL = "SELECT J.NominalID, N.Locked NomLock ";
                    strSQL += "FROM " + TableName + " J ";
                    strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                    strSQL += "WHERE J.TranID = @TranID AND J.TranType = @TranType ";
                    strSQL += "Group By J.NominalID, N.Locked ";
                    tmpCommand.Parameters.Clear();
                    tmpCommand.CommandText = strSQL;
                    tmpCommand.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                    tmpCommand.Parameters["@TranID"].Value = TranID;
                    tmpCommand.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                    tmpCommand.Parameters["@TranType"].Value = TranType;
                    myDataReader = tmpCommand.ExecuteReader();
                    while (myDataReader.Read())
                    {
                        if (myDataReader["NomLock"] != null)
                        {
                            if (Convert.ToString(myDataReader["NomLock"]) == "Yes")
                            {
                                Locked = true;
                                break;
                            }
                        }
                    }
                }
            
                // The reader may still be open after an early break; it is closed here before the
                // connection.
                tmpCommand.Dispose();
                if (myDataReader != null)
                    myDataReader.Close();
                tmpConnection.Close();
                tmpConnection.Dispose();
                return Locked;
            }
            catch 
            {
                // Cleanup after an exception; the result is false whatever the stored locks are.
                if (myDataReader != null)
                    myDataReader.Close();
                tmpCommand.Dispose();
                tmpConnection.Close();
                tmpConnection.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Looks up one Nominalanalysis row by ID and returns true only when its Locked column
        /// reads "Yes". A missing row, a null Locked value or any exception returns false.
        /// </summary>
        public static bool IsLockedNominalAccount(int NominalID)
        {
            string strSQL;
            bool Locked = false;
            SqlCommand tmpCommand = null;
            SqlDataReader myDataReader = null;
            SqlConnection tmpConnection = null;

            try
            {
                tmpConnection = new SqlConnection(RelateVariables.Conn.ConnectionString);
                if (tmpConnection.State == ConnectionState.Closed)
                {
                    tmpConnection.Open();
                }

                tmpCommand = new SqlCommand();
                tmpCommand.Connection = tmpConnection;
                
                    strSQL = "SELECT Locked FROM NominalAnalysis WHERE ID = @ID ";
                    tmpCommand.Parameters.Clear();
                    tmpCommand.CommandText = strSQL;
                    tmpCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    tmpCommand.Parameters["@ID"].Value = NominalID;
                    myDataReader = tmpCommand.ExecuteReader();
                    // IDs are unique lookups here, so only the first row is read.
                    if (myDataReader.Read())
                    {
                        if (myDataReader["Locked"] != null)
                        {
                            if (Convert.ToString(myDataReader["Locked"]) == "Yes")
                                Locked = true;
                        }
                    }
                
                // The connection is disposed before the reader is closed; the order does not
                // change the value returned.
                tmpConnection.Dispose();
                tmpCommand.Dispose();
                myDataReader.Close();
                return Locked;
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
                tmpConnection.Dispose();
                if (myDataReader != null)
                    myDataReader.Close();
                if (tmpCommand != null)
                    tmpCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Appends one line, prefixed by the current local time, to DRIVE_v2_Log.txt in the
        /// application's startup folder.
        /// </summary>
        public static void WriteToLogFile(string strLine)
        {
            try
            {
                // OpenOrCreate keeps any existing content; on its own it would leave the write
                // position at the start of the file.
                FileStream objFileStream = new FileStream(Application.StartupPath + "\\DRIVE_v2_Log.txt",
                                                          FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFileStream);
                // Moving to the end before writing turns the write into an append. Without this,
                // the new line would overwrite the start of the old log.
                objStreamWriter.BaseStream.Seek(0, SeekOrigin.End);
                // DateTime.Now.ToString() uses the current culture, so the timestamp format
                // depends on the machine's regional settings.
                objStreamWriter.WriteLine(DateTime.Now.ToString() + " - " + strLine);
                objStreamWriter.Flush();
                objStreamWriter.Close();
                objFileStream.Close();
            }
            catch (Exception ex)
            {
                // Failures such as a locked file or a read-only folder are shown to the user
                // rather than thrown.
                RelateMessage.ShowException("Writing to Log File", ex.Message);
            }
        }
        /// <summary>
        /// Same append-with-timestamp routine as WriteToLogFile, but the file is Syncronise_Log.txt
        /// in the current user's local application data folder.
        /// </summary>
        public static void WriteSyncronizeLogFile(string strLine)
        {
            try
            {
                string strPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                FileStream objFileStream = new FileStream(strPath + "\\Syncronise_Log.txt",
                                                          FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFileStream);
                objStreamWriter.BaseStream.Seek(0, SeekOrigin.End);
                objStreamWriter.WriteLine(DateTime.Now.ToString() + " - " + strLine);
                objStreamWriter.Flush();
                objStreamWriter.Close();
                objFileStream.Close();
            }
            catch (Exception ex)
            {
                RelateMessage.ShowException("Writing to Log File", ex.Message);
            }
        }
        /// <summary>
        /// Leaves Syncronise_Log.txt in local application data as an empty file, ready for
        /// WriteSyncronizeLogFile to append to.
        /// </summary>
        public static void ClearSyncronizeLogFile()
        {
            try
            {
                string strPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // The existing log is removed through DeleteTempFile; FileMode.Create below would
                // also truncate a file that is still there.
                DeleteTempFile(strPath + "\\Syncronise_Log.txt");
                FileStream objFileStream = new FileStream(strPath + "\\Syncronise_Log.txt",
                                                          FileMode.Create, FileAccess.Write);
                
                objFileStream.Close();
            }
            catch (Exception ex)
            {
                RelateMessage.ShowException("Writing to Log File", ex.Message);
            }
        }
        /// <summary>
        /// Returns the trimmed PostFlag of the supplier's status. An empty string is returned when
        /// the supplier has no row, its StatusID matches no SupplierStatus row (the LEFT JOIN
        /// yields DBNull, which converts to ""), or the query fails.
        /// </summary>
        public static string GetSupplierPostingStatus(int SupplierID)
        {
            SqlCommand PCommand = null;
            SqlDataReader PReader = null;

            string postflag = "";
            string strSQL = "";

            try
            {
                PCommand = new SqlCommand();
                // Runs on the shared application connection, which is opened here if it is closed
                // and left open afterwards.
                PCommand.Connection = RelateVariables.Conn;

                if (RelateVariables.Conn.State == ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                strSQL = "SELECT SS.Description, SS.PostFlag FROM Supplier S ";
                strSQL += "LEFT JOIN SupplierStatus SS ON S.StatusID = SS.ID ";
                strSQL += "WHERE S.ID = @ID ";
                PCommand.CommandText = strSQL;
                PCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                PCommand.Parameters["@ID"].Value = SupplierID;
                PReader = PCommand.ExecuteReader();
                if (PReader.Read())
                {
                    postflag = Convert.ToString(PReader["PostFlag"]);
                }
                PReader.Close();
                PCommand.Dispose();
                // Trimming removes padding from a fixed-width column, so callers can compare
                // against single letters.
                return postflag.Trim();
            }
            catch
            {
                // The reader may not exist if ExecuteReader itself threw, hence the null check
                // before closing it.
                if (PReader != null && !PReader.IsClosed)
                {
                    PReader.Close();
                }
                PCommand.Dispose();
                return "";
            }
        }
        /// <summary>
        /// Decides whether a transaction may go ahead for a supplier, based on its status flag. "D"
        /// blocks it with an information message and returns false. "W" asks the user to confirm
        /// and returns true only on Yes. Any other flag, including an empty one, returns true with
        /// no prompt. Any exception returns false.
        /// </summary>
        public static bool CheckSupplierPostingStatus(int SupplierID, string TranType, string TranMode)
        {
            SqlCommand PCommand = null;
            SqlDataReader PReader = null;
            string postflag = "";
            string description = "";
            string StaffName = "";
            string strSQL = "";
            string strMessage = "";
            // Convert.ToDateTime of a null string yields DateTime.MinValue, so DT shows as
            // 1/1/0001 in the message when neither date can be read.
            DateTime DT = Convert.ToDateTime((string)null);
            bool ReturnValue = false;

            try
            {
                PCommand = new SqlCommand();
                PCommand.Connection = RelateVariables.Conn;

                if (RelateVariables.Conn.State == ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                strSQL = "SELECT SS.Description, SS.PostFlag, SS.CreatedBy, SS.CreatedOn, SS.LastChangedBy, SS.LastChangedOn, ";
                strSQL += "SC.Name CreaterStaffName, SL.Name ChangedStaffName FROM Supplier S ";
                strSQL += "LEFT JOIN SupplierStatus SS ON S.StatusID = SS.ID ";
                strSQL += "LEFT JOIN Staff SC ON SS.CreatedBy = SC.ID ";
                strSQL += "LEFT JOIN Staff SL ON SS.LastChangedBy = SL.ID ";
                strSQL += "WHERE S.ID = @ID ";
                PCommand.CommandText = strSQL;
                PCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                PCommand.Parameters["@ID"].Value = SupplierID;
                PReader = PCommand.ExecuteReader();
                if (PReader.Read())
                {
                    postflag = Convert.ToString(PReader["PostFlag"]);
                    description = Convert.ToString(PReader["Description"]);
                    // The staff member who last changed the status, and the time of that change,
                    // take priority over the creator.
                    if (PReader["ChangedStaffName"] != DBNull.Value)
                    {
                        StaffName = Convert.ToString(PReader["ChangedStaffName"]);
                        DT = Convert.ToDateTime(PReader["LastChangedOn"]);
                    }
                    // Falls back to the creator when no last-changed staff row was joined, or when
                    // its name is an empty string.
                    if (StaffName == "")
                    {
                        StaffName = Convert.ToString(PReader["CreaterStaffName"]);
                        if (PReader["CreatedOn"] != DBNull.Value)
                            DT = Convert.ToDateTime(PReader["CreatedOn"]);
                    }
                }
                PReader.Close();
                PCommand.Dispose();


                // Both message variants include the status description, the staff name and the
                // date, so the user can see who set the status and when.
                if (postflag == "D")
                {
                    strMessage = "The status of the supplier is set as '" + description +"'" + "\nby " + StaffName + " on " + DT.ToString() + "\n" + TranType + " cannot be ";
                    // TranMode selects the verb: "Delete" and "Generate" have their own wording;
                    // every other value reads as "posted".
                    if (TranMode == "Delete")
                        strMessage += "deleted for the Supplier ";
                    else if (TranMode == "Generate")
                        strMessage += "generated for the Supplier ";
                    else
                        strMessage += "posted for the Supplier ";
                    RelateMessage.MsgInformation(strMessage);
                    ReturnValue = false;
                }
                else if (postflag == "W")
                {
                    // A No answer, or any answer other than Yes, leaves ReturnValue at false.
                    strMessage = "The status of the supplier is set as '" + description + "'" + "\nby " + StaffName + " on " + DT.ToString() + "\nAre you sure you want to continue?";
                    if (RelateMessage.MsgConfirmation(strMessage) == DialogResult.Yes)
                        ReturnValue = true;
                }
                else
                {
                    ReturnValue = true;
                }
                return ReturnValue;
            }
            catch (Exception ex)
            {
                // Errors are not shown to the user; closing the reader and disposing the command
                // do not close the shared connection.
                string strError = ex.Message;
                if (PReader != null && !PReader.IsClosed)
                {
                    PReader.Close();
                }
                PCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Stores the cost centre ID as a string under HKEY_CURRENT_USER, in a subkey named after
        /// the user ID, with a value that also takes the user ID as its name.
        /// LoadCostCentreFromRegistry reads the same key and value name.
        /// </summary>
        public static void SaveCostCentreinRegisrty(int UserID, int CostCentreID)
        {
            RegistryKey key = Registry.CurrentUser;
            // CreateSubKey opens the subkey if it already exists, so saving again overwrites the
            // previous value.
            RegistryKey worksubkey = key.CreateSubKey(@"Software\Relate Software\NorbeLor\\ShowCostCentre\" + UserID.ToString());
            worksubkey.SetValue(UserID.ToString(), CostCentreID.ToString());
            key.Close();
        }
        /// <summary>
        /// Reads the value written by SaveCostCentreinRegisrty and returns it as an int. It returns
        /// 0 when the subkey does not exist or the stored text is not a valid integer.
        /// </summary>
        public static int LoadCostCentreFromRegistry(int UserID)
        {
            int blnValue = 0;
            string strVal = "";
            RegistryKey key = Registry.CurrentUser;
            RegistryKey worksubkey = key.OpenSubKey(@"Software\Relate Software\NorbeLor\\ShowCostCentre\" + UserID.ToString());
            // When the subkey is missing, strVal stays empty; Convert.ToInt32 then throws, the
            // catch swallows it, and the result stays 0.
            if (worksubkey != null)
                strVal = ((worksubkey.GetValue(UserID.ToString())).ToString());
            try
            {
                blnValue = Convert.ToInt32(strVal);
            }
            catch
            {
            }
            key.Close();
            return blnValue;
        }
        /// <summary>
        /// Returns the number of days in the date's month, using DateTime.IsLeapYear for February:
        /// for example 29 for February 2024 and 28 for February 2023.
        /// </summary>
        public static int GetLastDayOfMonth(DateTime Date)
        {
            int interger;
            int LeapYear = Date.Year;
            int Month = Date.Month;
            if (Month == 1 || Month == 3 || Month == 5 || Month == 7 || Month == 8 || Month == 10 || Month == 12)
                interger = 31;
            else if (Month == 4 || Month == 6 || Month == 9 || Month == 11)
                interger = 30;
            else if (DateTime.IsLeapYear(LeapYear))
                interger = 29;
            else
                interger = 28;
            return interger;
        }
        /// <summary>
        /// Returns the last calendar day of the date's month at midnight, so the time of day is
        /// dropped: 15 April 2023 10:30 gives 30 April 2023 00:00. The day count uses the same
        /// table as GetLastDayOfMonth.
        /// </summary>
        public static DateTime GetLastDateOfMonth(DateTime Date)
        {
            int interger;
            int LeapYear = Date.Year;
            int Month = Date.Month;
            if (Month == 1 || Month == 3 || Month == 5 || Month == 7 || Month == 8 || Month == 10 || Month == 12)
                interger = 31;
            else if (Month == 4 || Month == 6 || Month == 9 || Month == 11)
                interger = 30;
            else if (DateTime.IsLeapYear(LeapYear))
                interger = 29;
            else
                interger = 28;
            return new DateTime(LeapYear, Month, interger);
        }
        /// <summary>
        /// Returns the date as given, time of day included; the only adjustment is one day back
        /// when the date is 29 February of a non-leap year.
        /// </summary>
        public static DateTime GetDate(DateTime Date)
        {
            int LeapYear = Date.Year;
            int Month = Date.Month;
            int day = Date.Day;

            if (!DateTime.IsLeapYear(LeapYear))
            {
                if (Month == 2 && day == 29)
                {
                    Date = Date.AddDays(-1);
                }
            }
            return Date;
        }
        /// <summary>
        /// Reads one date column from the row with the given ID in any table. The table and field
        /// names are placed into the SQL text, and the field name is also used to read the column.
        /// It returns 1/1/0001 when no row matches, the value is null, or the read fails.
        /// </summary>
        public static DateTime GetDate(string strTable, string strField, int intID)
        {
            // new DateTime(1, 1, 1) equals DateTime.MinValue; callers can compare against it to
            // detect "no date".
            DateTime ReturnValue = new DateTime(1, 1, 1);
            string tmpSQL = "";

            SqlDataReader myReader = null;

            // Only the ID goes in as a parameter; table and column names cannot be passed that
            // way, so they are concatenated.
            tmpSQL = "SELECT " + strField + " FROM " + strTable + " ";
            tmpSQL = tmpSQL + "WHERE ID = @ID ";

            SqlConnection myConn = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand myCommand = new SqlCommand(tmpSQL, myConn);
            myCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
            myCommand.Parameters["@ID"].Value = intID;

            try
            {
                if (myConn.State == ConnectionState.Open)
                {
                    myConn.Close();
                }
                myConn.Open();
                myReader = myCommand.ExecuteReader();
                if (myReader.Read())
                {
                    if (Convert.IsDBNull(myReader[strField]))
                    {
                        ReturnValue = new DateTime(1, 1, 1);
                    }
                    else
                    {
                        ReturnValue = Convert.ToDateTime(myReader[strField]);
                    }
                }
                myReader.Close();
                myConn.Close();
                myConn.Dispose();
                myCommand.Dispose();
            }
            catch (Exception ex)
            {
                // The error is shown to the user under the title "Read ClientMapping", whichever
                // table was read.
                RelateMessage.ShowException("Read ClientMapping", ex.Message);
                myConn.Close();
                myConn.Dispose();
                myCommand.Dispose();
            }

            return ReturnValue;
        }
        /// <summary>
        /// Joins day, month and year strings into the order of the current culture's short date
        /// pattern. For "M/d/yyyy" with "/", Day "14", Month "3" and Year "2024", the result is
        /// "3/14/2024". Whenever the pattern cannot be used, it falls back to day, separator,
        /// month, separator, year.
        /// </summary>
        public static string GetDate(string Day, string Month, string Year)
        {
            string ShortDateFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            string DateSeparator = DateTimeFormatInfo.CurrentInfo.DateSeparator.ToString();
            // The method only handles patterns for which GetOccurance returns 2, which means three
            // fields; any other result takes the day-month-year fallback.
            if (GetOccurance(ShortDateFormat, DateSeparator) != 2)
            {
                return Day + DateSeparator + Month + DateSeparator + Year;
            }

            try
            {
                // The three fields are identified by the first character of the pattern, the
                // character after the first separator, and the character after the last separator.
                // Comparing in upper case treats "d" and "dd", "M" and "MM", and "y" and "yyyy"
                // alike.
                int FirstOccurance = ShortDateFormat.IndexOf(DateSeparator);
                int LastOccurance = ShortDateFormat.LastIndexOf(DateSeparator);
                string Str = "";
                // Only one of these three tests can match a given character; a character that
                // matches none (a literal, for example) leaves that field out of Str.
                if (ShortDateFormat.Substring(0, 1).ToUpper() == "D")
                    Str = Day + DateSeparator;
                if (ShortDateFormat.Substring(0, 1).ToUpper() == "M")
                    Str = Month + DateSeparator;
                if (ShortDateFormat.Substring(0, 1).ToUpper() == "Y")
                    Str = Year + DateSeparator;

                // Each field except the last is followed by the separator; the last is appended
                // bare. A separator at the very end of the pattern makes Substring throw, which
                // the catch turns into the fallback.
                if (ShortDateFormat.Substring(FirstOccurance + 1, 1).ToUpper() == "D")
                    Str = Str + Day + DateSeparator;
                if (ShortDateFormat.Substring(FirstOccurance + 1, 1).ToUpper() == "M")
                    Str = Str + Month + DateSeparator;
                if (ShortDateFormat.Substring(FirstOccurance + 1, 1).ToUpper() == "Y")
                    Str = Str + Year + DateSeparator;

                if (ShortDateFormat.Substring(LastOccurance + 1, 1).ToUpper() == "D")
                    Str += Day;
                if (ShortDateFormat.Substring(LastOccurance + 1, 1).ToUpper() == "M")
                    Str += Month;
                if (ShortDateFormat.Substring(LastOccurance + 1, 1).ToUpper() == "Y")
                    Str += Year;

                // Str is accepted only when the day, month and year strings each occur in it;
                // otherwise the fallback order is returned.
                if (Str.Trim() == "")
                {
                    return Day + DateSeparator + Month + DateSeparator + Year;
                }
                else if (Str.IndexOf(Day) >= 0 && Str.IndexOf(Month) >= 0 && Str.IndexOf(Year) >= 0)
                {
                    return Str;
                }
                else
                {
                    return Day + DateSeparator + Month + DateSeparator + Year;
                }
            }
            catch
            {
                return Day + DateSeparator + Month + DateSeparator + Year;
            }
        }
        /// <summary>
        /// Returns the period number of a date for the given BatchPeriod, using the en-US Gregorian
        /// calendar: the week of the year for "Week", 1–12 for "Month", the fortnight for
        /// "Fortnight" and 1–366 for "Daily". Any other BatchPeriod returns 0.
        /// </summary>
        public static int GetBatchID(DateTime dt, string BatchPeriod)
        {
            int WeekNo = 0;

            // A fixed culture keeps period numbers the same on every machine, whatever its
            // regional settings.
            CultureInfo ci = new CultureInfo("en-US");
            Calendar cal = ci.Calendar;

            if (BatchPeriod == "Week")
            {
                CalendarWeekRule cwr = CalendarWeekRule.FirstFourDayWeek;
                DayOfWeek startOfWeek = DayOfWeek.Monday;

                // Days Monday to Saturday are moved to the Thursday of their Monday-based week,
                // because DayOfWeek counts Sunday as 0. For example, Monday (1) moves +3 and
                // Saturday (6) moves −2. Counting the week by its Thursday gives the year-end week
                // to whichever year holds most of it: Monday 30 Dec 2024 becomes Thursday 2 Jan
                // 2025, which is week 1. Sunday is left alone, because +4 would carry it into the
                // following week.
                if (dt.DayOfWeek != DayOfWeek.Thursday && dt.DayOfWeek != DayOfWeek.Sunday) //to handle different end of week
                    dt = dt.AddDays(4-(int)dt.DayOfWeek);

                WeekNo = cal.GetWeekOfYear(dt, cwr, startOfWeek);
            }
            if (BatchPeriod == "Month")
            {
                WeekNo = dt.Month;
            }
            if (BatchPeriod == "Fortnight")
            {
                // Fortnights use the en-US week rule, in which week 1 is the week containing 1
                // January, not the first-four-day rule used for weeks.
                CalendarWeekRule cwr = ci.DateTimeFormat.CalendarWeekRule;
                DayOfWeek startOfWeek = DayOfWeek.Monday;

                WeekNo = cal.GetWeekOfYear(dt, cwr, startOfWeek);
                // Odd weeks are rounded up and the result halved, so weeks 1 and 2 give 1, weeks 3
                // and 4 give 2, and week 5 gives 3.
                if ((WeekNo % 2) > 0)
                {
                    WeekNo++;
                }
                WeekNo /= 2;
                return WeekNo;
            }
            if (BatchPeriod == "Daily")
            {
                WeekNo = cal.GetDayOfYear(dt);
            }

            // Falls through to here for Week, Month, Daily and unrecognised values; Fortnight has
            // already returned.
            return WeekNo;
        }

        /// <summary>
        /// Totals the units of the given staff member's 'Time' rows in wip dated today. The
        /// connection is opened before the try, so a failure to connect reaches the caller;
        /// failures while reading return 0.
        /// </summary>
        public static double GetTimeEnteredToday(int logonstaffid)
        {
            SqlConnection tmpConnection = new SqlConnection(RelateVariables.ConnectionString);
            tmpConnection.Open();
            SqlCommand tmpCommand = new SqlCommand();
            SqlDataReader myDataReader = null;
            tmpCommand.Connection = tmpConnection;
            // The equality test matches only rows whose trandate is exactly today at midnight, the
            // value DateTime.Today holds.
            tmpCommand.CommandText = "Select units from wip where trandate=@trandate and staffid=@satffid and trantype='Time' ";
            tmpCommand.Parameters.Add(new SqlParameter("@trandate", System.Data.SqlDbType.DateTime));
            tmpCommand.Parameters["@trandate"].Value = DateTime.Today;
            tmpCommand.Parameters.Add(new SqlParameter("@satffid", System.Data.SqlDbType.Int));
            tmpCommand.Parameters["@satffid"].Value = logonstaffid;
            try
            {
                myDataReader = tmpCommand.ExecuteReader();
                double val = 0;
                double ret = 0;
                while (myDataReader.Read())
                {
                    double t = Convert.ToDouble(myDataReader["units"].ToString());
                    // In "Hours and Minutes" mode, the running total and each row are passed
                    // through ConvertToDecimalHours, added, and the sum passed back through
                    // ConvertToHoursMinutes. ret keeps the latest total in that converted form.
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {
                        val = ConvertToDecimalHours(val) + ConvertToDecimalHours(t);
                        val = ConvertToHoursMinutes(val);
                        ret = val;
                    }
                    else
                    {
                        // In every other time unit mode, units are summed as plain numbers.
                        ret += Convert.ToDouble(myDataReader["units"].ToString());
                    }
                }
                myDataReader.Close();
                tmpCommand.Dispose();
                tmpCommand = null;
                tmpConnection.Close();
                tmpConnection.Dispose();
                tmpConnection = null;
                return ret;
            }
            catch (Exception)
            {
                if (myDataReader != null)
                    myDataReader.Close();
                tmpCommand.Dispose();
                tmpCommand = null;
                tmpConnection.Close();
                tmpConnection.Dispose();
                tmpConnection = null;
                return 0;
            }
        }
        /// <summary>
        /// Same total as GetTimeEnteredToday, but for the given date instead of today, with the
        /// same connection handling and the same "Hours and Minutes" conversion.
        /// </summary>
        public static double GetTimeEnteredPrevDays(int logonstaffid ,DateTime dt)
        {
            SqlConnection tmpConnection = new SqlConnection(RelateVariables.ConnectionString);
            tmpConnection.Open();
            SqlCommand tmpCommand = new SqlCommand();
            SqlDataReader myDataReader = null;
            tmpCommand.Connection = tmpConnection;
            tmpCommand.CommandText = "Select units from wip where trandate=@trandate and staffid=@satffid and trantype='Time' ";
            tmpCommand.Parameters.Add(new SqlParameter("@trandate", System.Data.SqlDbType.DateTime));
            // dt is compared with its time component included, so callers must pass a date at
            // midnight to match rows stored at midnight.
            tmpCommand.Parameters["@trandate"].Value = dt;
            tmpCommand.Parameters.Add(new SqlParameter("@satffid", System.Data.SqlDbType.Int));
            tmpCommand.Parameters["@satffid"].Value = logonstaffid;
            try
            {
                myDataReader = tmpCommand.ExecuteReader();
                double val = 0;
                double ret = 0;
                while (myDataReader.Read())
                {
                    double t = Convert.ToDouble(myDataReader["units"].ToString());
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {
                        val = ConvertToDecimalHours(val) + ConvertToDecimalHours(t);
                        val = ConvertToHoursMinutes(val);
                        ret = val;
                    }
                    else
                    {
                        ret += Convert.ToDouble(myDataReader["units"].ToString());
                    }
                }
                myDataReader.Close();
                tmpCommand.Dispose();
                tmpCommand = null;
                tmpConnection.Close();
                tmpConnection.Dispose();
                tmpConnection = null;
                return ret;
            }
            catch (Exception)
            {
                if (myDataReader != null)
                    myDataReader.Close();
                tmpCommand.Dispose();
                tmpCommand = null;
                tmpConnection.Close();
                tmpConnection.Dispose();
                tmpConnection = null;
                return 0;
            }
        }
    }
      
}
