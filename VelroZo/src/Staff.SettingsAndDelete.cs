/*
 * Saves and resets per-staff UI settings, writes the database version row and removes a staff
 * record along with the rows that depend on it. All of it runs through the shared objConnection,
 * objCommand, objTransaction and objReader members of the partial class. Most write methods close
 * and reopen objConnection and run their statements in one transaction. On an exception they store
 * the text in strErrMsg with strErrType "System", roll back and return false. Deletion runs
 * DeleteData, IsStaffDeletable (through IsStaffExists), IsAddressDeletable for each staff address,
 * then DeleteStaff in one transaction, then DeleteContacts using flags built by
 * PrepareContactDelete.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class Staff
    {
        /// <summary>
        /// Writes strVersion into DbVersion, updating the existing rows or inserting the first one.
        /// The row count is read before the transaction begins, so the choice between UPDATE and
        /// INSERT is made outside it. Example: an empty table gives intCount 0 and an INSERT with
        /// UIVersion, ReportVersion and DLVersion set to 1. A table with two rows gives 2 and an
        /// UPDATE; that UPDATE has no WHERE clause, so it changes Version on both rows.
        /// </summary>
        public bool ResetDBVersion(string strVersion)
        {
            int intCount = 0;
            try
            {
                // Closing first avoids the exception Open throws on a connection that is already
                // open, and ends any reader or transaction an earlier call left on it.
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objCommand = new SqlCommand();
                strSQL = "SELECT COUNT(*) AS RECCOUNT from DbVersion";
                objCommand = new SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // COUNT(*) without GROUP BY returns exactly one row, so Read succeeds whenever
                    // the query runs. The value goes through ToString before Convert.ToInt32.
                    intCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Dispose();

                // The transaction covers only the single write. Commit below makes it durable and
                // the catch rolls it back on failure.
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                if (intCount > 0)
                    objCommand.CommandText = "UPDATE DbVersion SET Version = @Version";
                else
                    objCommand.CommandText =
                        "INSERT INTO DbVersion (Version, UIVersion, ReportVersion, DLVersion) VALUES (@Version, 1, 1, 1)";
                // The same @Version parameter serves both statement texts. The INSERT fills the
                // other three version columns with literals.
                AddCharParameter(objCommand, "@Version", strVersion);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objTransaction.Commit();
                objCommand.Dispose();

                return true;
            }
            catch (Exception objException)
            {
                strErrMsg = objException.ToString();
                strErrType = "System";
                // SqlTransaction.Connection becomes null once a transaction has committed or
                // rolled back, so this test skips Rollback for a finished one. That case includes
                // an earlier call's transaction still held in the shared field when the failure
                // came before BeginTransaction here.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Saves the menu, status bar, style, default item tag and lock flag to the Staff row whose
        /// ID is intID. Grid settings are saved too, but only when the grid is unlocked. The values
        /// come from the members strMenuSettings, strSBarSettings, strSBarStyle, strGridSettings
        /// and intDefItemTag, which must be set before the call.
        /// </summary>
        public bool SaveSettings(string LockGridSettings)
        {
            try
            {
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                string strUpdateSQL = "";
                strUpdateSQL =
                    "UPDATE Staff Set MenuSettings = @MenuSettings, SBarSettings3 = @SBarSettings, SBarStyle = @SBarStyle, DefItemTag = @DefItemTag, LockGridSettings=@LockGridSettings ";
                // Only "No" or an empty string counts as unlocked. "Yes", any other text and null
                // all leave GridSettings2 as stored. Example: "No" produces
                // ...LockGridSettings=@LockGridSettings  ,GridSettings2 = @GridSettings  Where ID
                // = @ID.
                if (LockGridSettings == "No" || LockGridSettings == "")
                {
                    strUpdateSQL += " ,GridSettings2 = @GridSettings ";
                }

                // The WHERE clause is appended last so that it follows the optional grid column in
                // both shapes of the statement.
                strUpdateSQL += " Where ID = @ID";

                objCommand.CommandText = strUpdateSQL;
                AddIntParameter(objCommand, "@ID", intID);
                AddNTextParameter(objCommand, "@MenuSettings", strMenuSettings);
                AddNTextParameter(objCommand, "@SBarSettings", strSBarSettings);
                AddCharParameter(objCommand, "@SBarStyle", strSBarStyle);
                // @GridSettings is added in both cases. When the grid clause was left out, it is
                // sent but the statement never references it.
                AddNTextParameter(objCommand, "@GridSettings", strGridSettings);
                AddIntParameter(objCommand, "@DefItemTag", intDefItemTag);
                AddCharParameter(objCommand, "@LockGridSettings", LockGridSettings);
                // If no Staff row has ID intID, the UPDATE affects nothing and the method still
                // returns true, since the affected row count is not checked.
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objTransaction.Commit();
                objCommand.Dispose();

                return true;
            }
            catch (Exception objException)
            {
                strErrMsg = objException.ToString();
                strErrType = "System";
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Writes only strGridSettings into GridSettings2 for the Staff row with ID intID. The
        /// other UI columns and the lock flag stay as they are, and no lock value is consulted.
        /// </summary>
        public bool SaveGridSettings()
        {
            try { 
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                string strUpdateSQL = "";
                strUpdateSQL =
                    "UPDATE Staff Set ";
                strUpdateSQL +=  "GridSettings2 = @GridSettings ";

                strUpdateSQL += " Where ID = @ID";
                objCommand.CommandText = strUpdateSQL;
                AddIntParameter(objCommand, "@ID", intID);
                AddNTextParameter(objCommand, "@GridSettings", strGridSettings);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objTransaction.Commit();
                objCommand.Dispose();

                return true;
            }
            catch (Exception objException)
            {
                strErrMsg = objException.ToString();
                strErrType = "System";
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Runs the same update as SaveSettings(string) but always writes GridSettings2 and leaves
        /// LockGridSettings unchanged.
        /// </summary>
        public bool SaveSettings()
        {
            try
            {
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                objCommand.CommandText =
                    "UPDATE Staff Set MenuSettings = @MenuSettings, SBarSettings3 = @SBarSettings, SBarStyle = @SBarStyle, GridSettings2 = @GridSettings, DefItemTag = @DefItemTag Where ID = @ID";
                AddIntParameter(objCommand, "@ID", intID);
                AddNTextParameter(objCommand, "@MenuSettings", strMenuSettings);
                AddNTextParameter(objCommand, "@SBarSettings", strSBarSettings);
                AddCharParameter(objCommand, "@SBarStyle", strSBarStyle);
                AddNTextParameter(objCommand, "@GridSettings", strGridSettings);
                AddIntParameter(objCommand, "@DefItemTag", intDefItemTag);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objTransaction.Commit();
                objCommand.Dispose();

                return true;
            }
            catch (Exception objException)
            {
                strErrMsg = objException.ToString();
                strErrType = "System";
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Blanks the menu, status bar, style and grid settings of every Staff row whose ID is
        /// above zero. It does this in one transaction, so either all those rows are reset or none
        /// are. DefItemTag and LockGridSettings are not touched.
        /// </summary>
        public bool ResetAllUISettings()
        {
            try
            {
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                objCommand.CommandText =
                    "UPDATE Staff SET MenuSettings = '', SBarSettings3 = '', SBarStyle = '', GridSettings2 = '' WHERE ID > 0";
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objTransaction.Commit();
                objCommand.Dispose();

                return true;
            }
            catch (Exception objException)
            {
                strErrMsg = objException.ToString();
                strErrType = "System";
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Deletes saved report values. An intStfID of 0 selects all rows with StaffID above zero;
        /// any other value selects only that staff member's rows. Example: 12 yields "Delete from
        /// ReportValues WHERE StaffID = 12", and a negative value matches only rows carrying that
        /// same negative StaffID.
        /// </summary>
        public bool ResetReportSettings(int intStfID)
        {
            try
            {
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                if (intStfID == 0)
                    objCommand.CommandText = "Delete from ReportValues WHERE StaffID > 0";
                else
                    objCommand.CommandText = "Delete from ReportValues WHERE StaffID = " + intStfID;

                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit(); 
                objCommand.Dispose();

                return true;
            }
            catch (Exception objException)
            {
                strErrMsg = objException.ToString();
                strErrType = "System";
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Deletes the staff member identified by ID when nothing refers to it, along with those of
        /// its own addresses that no other record shares, and then its contacts. It returns false
        /// with ErrorMsg set when ID is 0, false when IsStaffDeletable fails, and false when
        /// DeleteStaff fails. Contact deletion runs afterwards in its own transaction, and its
        /// result does not change the return value.
        /// </summary>
        public bool DeleteData()
        {
            if (ID == 0)
            {
                ErrorMsg = "Staff ID is Missing";
                return false;
            }
            else
            {
                // FetchData runs before the reference checks and before AddrID1 and AddrID2 are
                // read below.
                FetchData();
                // IsStaffExists neither opens nor closes objConnection, so its queries need the
                // connection open at this point. A closed connection makes each query throw, and
                // that counts as a blocking reference.
                if (!IsStaffDeletable(ID)) return false;

                // Address deletability is decided here, before DeleteStaff begins its transaction,
                // because the address checks close and reopen objConnection. With option "Staff",
                // an address used only by this one staff row is deletable. Any use by another
                // table, or by a second staff row, makes it false.
                bool bDelAddrID1 = IsAddressDeletable("Staff", AddrID1);
                bool bDelAddrID2 = IsAddressDeletable("Staff", AddrID2);
                // The staff row and its dependants are removed in one transaction. Contacts are
                // touched only after that transaction has committed.
                if (DeleteStaff(bDelAddrID1, bDelAddrID2))
                    DeleteContacts("Staff", ID);
                else
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Checks each referencing table and column in a fixed order and stops at the first one
        /// that refers to intStfID, setting a Validation message that names it. The order decides
        /// only which message is reported. Example: a staff member who is PartnerID on a
        /// WorkSchedule row and ManagerID on a Client row gets the Work Schedule message. If a
        /// query throws, IsStaffExists returns true, and this method's validation message replaces
        /// the exception text it stored.
        /// </summary>
        public bool IsStaffDeletable(int intStfID)
        {
            if (IsStaffExists("WIP", "StaffID", intStfID))
            {
                strErrMsg = "Transactions already exist for this Staff, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("WorkSchedule", "PartnerID", intStfID))
            {
                strErrMsg = "Work Schedule already exist for this Partner, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("WorkSchedule", "ManagerID", intStfID))
            {
                strErrMsg = "Work Schedule already exist for this Manager, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("WorkSchedule", "LeadManagerID", intStfID))
            {
                strErrMsg = "Work Schedule already exist for this Lead Manager, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("WorkScheduleDtl", "StaffID", intStfID))
            {
                strErrMsg = "Work Schedule already exist for this Staff, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Client", "PartnerID", intStfID))
            {
                strErrMsg = "Client already exist for this Partner, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Client", "ManagerID", intStfID))
            {
                strErrMsg = "Client already exist for this Manager, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Client", "LeadStaffID", intStfID))
            {
                strErrMsg = "Client already exist for this Lead Staff, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Client", "OrgPartnerID", intStfID))
            {
                strErrMsg = "Client already exists for this Original Partner, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Client", "SetByID", intStfID))
            {
                strErrMsg = "Client already Set by this Staff, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Job", "OrgPartnerID", intStfID))
            {
                strErrMsg = "Job already exists for this Original Partner, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Job", "PartnerID", intStfID))
            {
                strErrMsg = "Job already exists for this Partner, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Job", "ManagerID", intStfID))
            {
                strErrMsg = "Job already exists for this Manager, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Job", "LeadStaffID", intStfID))
            {
                strErrMsg = "Job already exists for this Staff, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("RecurringJob", "OrgPartnerID", intStfID))
            {
                strErrMsg = "Recurring Job already exists for this Original Partner, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("RecurringJob", "PartnerID", intStfID))
            {
                strErrMsg = "Recurring Job already exists for this Partner, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("RecurringJob", "ManagerID", intStfID))
            {
                strErrMsg = "Recurring Job already exists for this Manager, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("RecurringJob", "LeadStaffID", intStfID))
            {
                strErrMsg = "Recurring Job already exists for this Staff, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Staff", "PartnerID", intStfID))
            {
                strErrMsg = "Staff already exist for this Partner, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Staff", "ManagerID", intStfID))
            {
                strErrMsg = "Staff already exist for this Manager, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Workflow", "PartnerID", intStfID))
            {
                strErrMsg = "Workflow already exist for this Partner, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Workflow", "ManagerID", intStfID))
            {
                strErrMsg = "Workflow already exist for this Manager, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("Workflow", "LeadStaffID", intStfID))
            {
                strErrMsg = "Workflow already exist for this Lead Staff, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else if (IsStaffExists("WorkflowTask", "StaffID", intStfID))
            {
                strErrMsg = "Workflow already exist for this Staff, cannot delete";
                strErrType = "Validation";
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Counts the rows of strTableName whose strFieldName equals intStfID and reports whether
        /// there is at least one. Table and column names are concatenated into the SQL text, so
        /// they must be valid identifiers; only the staff id is a parameter. The method overwrites
        /// the shared strSQL, objCommand and objReader members.
        /// </summary>
        private bool IsStaffExists(string strTableName, string strFieldName, int intStfID)
        {
            int intCount = 0;

            // WorkflowTask rows are counted by WorkflowID instead of ID. COUNT of a column skips
            // rows where that column is NULL.
            if (strTableName == "WorkflowTask")
            {
                strSQL = "SELECT COUNT(WorkflowID) AS RECCOUNT from " + strTableName + " Where " + strFieldName +
                         " = @StaffID";
            }
            else if (strTableName == "Staff" && strFieldName == "PartnerID")
            {
                // The staff member's own row is excluded. Example: for staff 7 with PartnerID 7
                // and no other staff pointing at 7, the count is 0 and the method returns false.
                strSQL = "SELECT COUNT(ID) AS RECCOUNT from Staff Where ID != " + intStfID +
                         " and PartnerID = @StaffID ";
            }
            else if (strTableName == "Staff" && strFieldName == "ManagerID")
            {
                strSQL = "SELECT COUNT(ID) AS RECCOUNT from Staff Where ID != " + intStfID +
                         " and ManagerID = @StaffID ";
            }
            else
            {
                strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " + strFieldName + " = @StaffID";
            }

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@StaffID", intStfID);
                
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Dispose();

                if (intCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception objException)
            {
                strErrMsg = objException.ToString();
                strErrType = "System";
                // Any error, including a closed connection, yields true, which IsStaffDeletable
                // treats as a blocking reference.
                return true;
            }
        }

        /// <summary>
        /// Deletes every contact row whose RefID is intRefID and whose Type is strSource. For each
        /// one it also deletes the name and up to three addresses that PrepareContactDelete flagged
        /// "Yes". All of this happens in one transaction. A null or empty table means nothing to
        /// delete and returns true.
        /// </summary>
        private bool DeleteContacts(string strSource, int intRefID)
        {            
            DataTable dt = PrepareContactDelete(strSource, intRefID);
            if (dt == null)
                return true;
            else if (dt.Rows.Count == 0)
                return true;
            else
            {
                // Opening the connection and beginning the transaction sit outside the try, so an
                // exception from either reaches the caller instead of producing false.
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                try
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The contact row goes first, and its name and addresses follow in the
                        // same transaction. A failure on any row therefore rolls back every row of
                        // the loop.
                        objCommand.CommandText = "DELETE FROM CONTACT WHERE ID = @ID";
                        AddIntParameter(objCommand, "@ID", SetIntegerValue(dr["ID"]));
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();

                        // A flag holds "Yes", "No" or "" (no id), and only "Yes" triggers a
                        // delete. Example: a contact with a NULL NameID keeps DelName as "", so no
                        // NAME delete is issued.
                        if (dr["DelName"].ToString() == "Yes")
                        {
                            objCommand.CommandText = "DELETE FROM NAME WHERE ID = @ID";
                            AddIntParameter(objCommand, "@ID", SetIntegerValue(dr["NameID"]));
                            objCommand.ExecuteNonQuery();
                            objCommand.Parameters.Clear();
                        }

                        if (dr["DelAddr1"].ToString() == "Yes")
                        {
                            objCommand.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
                            AddIntParameter(objCommand, "@ID", SetIntegerValue(dr["AddrID1"]));
                            objCommand.ExecuteNonQuery();
                            objCommand.Parameters.Clear();
                        }

                        if (dr["DelAddr2"].ToString() == "Yes")
                        {
                            objCommand.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
                            AddIntParameter(objCommand, "@ID", SetIntegerValue(dr["AddrID2"]));
                            objCommand.ExecuteNonQuery();
                            objCommand.Parameters.Clear();
                        }

                        if (dr["DelAddr3"].ToString() == "Yes")
                        {
                            objCommand.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
                            AddIntParameter(objCommand, "@ID", SetIntegerValue(dr["AddrID3"]));
                            objCommand.ExecuteNonQuery();
                            objCommand.Parameters.Clear();
                        }
                    }

                    objTransaction.Commit();
                    objCommand.Dispose();
                    return true;
                }
                catch (Exception objException)
                {
                    // strErrType is not set on this path, so it keeps whatever value it had
                    // before.
                    strErrMsg = objException.ToString();
                    objTransaction.Rollback();
                    objCommand.Dispose();
                    return false;
                }
            }
        }

        /// <summary>
        /// Loads the contacts for a source and reference id into a table of text ids, then marks
        /// for each contact whether its name and each of its addresses may be removed. The query
        /// phase closes objConnection before opening it and again afterwards, so it must not run
        /// while a transaction is pending on that connection. On a query error, the message goes to
        /// ErrorMsg, and rows read before the failure are still checked and returned.
        /// </summary>
        private DataTable PrepareContactDelete(string strSource, int intRefID)
        {
            DataTable dtAddr = new DataTable();
            // This local strSQL hides the class member of the same name, so the shared member
            // keeps its previous text.
            string strSQL =
                "SELECT C.ID, C.NameID, C.AddrID1, C.AddrID2, C.AddrID3 FROM Contact C WHERE C.RefID = @RefID AND C.Type = @Type Order By C.ID";
            int intAddrID = 0;

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                // The connection is closed first so that Open below starts from a closed state;
                // this also ends any reader or transaction left on it.
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }

                objCommand.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));
                objCommand.Parameters["@RefID"].Value = intRefID;
                objCommand.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar));
                objCommand.Parameters["@Type"].Value = strSource;

                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();

                // Ids are kept as text. A NULL column from the reader becomes "", and
                // SetIntegerValue later turns that into 0. The four flag columns start as "".
                dtAddr.Columns.Add("ID", Type.GetType("System.Int32"));
                dtAddr.Columns.Add("NameID", Type.GetType("System.String"));
                dtAddr.Columns.Add("AddrID1", Type.GetType("System.String"));
                dtAddr.Columns.Add("AddrID2", Type.GetType("System.String"));
                dtAddr.Columns.Add("AddrID3", Type.GetType("System.String"));
                dtAddr.Columns.Add("DelName", Type.GetType("System.String"));
                dtAddr.Columns.Add("DelAddr1", Type.GetType("System.String"));
                dtAddr.Columns.Add("DelAddr2", Type.GetType("System.String"));
                dtAddr.Columns.Add("DelAddr3", Type.GetType("System.String"));
                while (objReader.Read())
                {
                    dtAddr.Rows.Add(objReader["ID"].ToString(), objReader["NameID"].ToString(),
                        objReader["AddrID1"].ToString(), objReader["AddrID2"].ToString(), objReader["AddrID3"].ToString(), "", "", "", "");
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
            }
            catch (Exception objException)
            {
                objCommand.Connection.Close();
                objCommand.Dispose();
                ErrorMsg = objException.ToString();
            }

            #region Check if Contact Name and Addresses are deletable

            // An empty table, including one left empty by a query error, goes back without any
            // checks.
            if (dtAddr.Rows.Count == 0) return dtAddr;

            intAddrID = 0;
            foreach (DataRow dr in dtAddr.Rows)
            {
                // An id of 0, or text that does not convert, skips the check and leaves the flag
                // as "", which DeleteContacts treats as no delete.
                intAddrID = SetIntegerValue(dr["NameID"]);
                if (intAddrID > 0)
                {
                    // Name and address checks use the option "Contact". An address therefore
                    // counts as deletable only when exactly one contact row holds it and no other
                    // table does.
                    if (IsNameDeletable("Contact", intAddrID)) dr["DelName"] = "Yes";
                    else dr["DelName"] = "No";
                }
                
                intAddrID = SetIntegerValue(dr["AddrID1"]);
                if (intAddrID > 0)
                {
                    if (IsAddressDeletable("Contact", intAddrID)) dr["DelAddr1"] = "Yes";
                    else dr["DelAddr1"] = "No";
                }

                intAddrID = SetIntegerValue(dr["AddrID2"]);
                if (intAddrID > 0)
                {
                    if (IsAddressDeletable("Contact", intAddrID)) dr["DelAddr2"] = "Yes";
                    else dr["DelAddr2"] = "No";
                }

                intAddrID = SetIntegerValue(dr["AddrID3"]);
                if (intAddrID > 0)
                {
                    if (IsAddressDeletable("Contact", intAddrID)) dr["DelAddr3"] = "Yes";
                    else dr["DelAddr3"] = "No";
                }
                // AcceptChanges marks the edited row as unchanged. The flag values themselves stay
                // as set and are what DeleteContacts reads.
                dtAddr.AcceptChanges();
            }

            #endregion
            return dtAddr;
        }

        /// <summary>
        /// Converts a value to int and returns 0 on any conversion failure. Example: "15" gives 15,
        /// "" gives 0 after a FormatException, DBNull gives 0 after an InvalidCastException, and
        /// null gives 0 because Convert.ToInt32 maps null to 0.
        /// </summary>
        private int SetIntegerValue(object Val)
        {
            int intValue = 0;
            try
            {
                intValue = Convert.ToInt32(Val);
            }
            catch
            {
            }
            return intValue;
        }

        /// <summary>
        /// Removes the Staff row with ID and its rows in StaffOtherInfo, Communication, StaffDoc,
        /// MyAccount and TASK. It also removes AddrID1 and AddrID2 where the flags allow.
        /// Everything runs in one transaction, so any failure leaves all of it in place.
        /// </summary>
        private bool DeleteStaff(bool DelAddrID1, bool DelAddrID2)
        {
            try
            {
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                objCommand.CommandText = "DELETE FROM STAFF WHERE ID = @ID";
                AddIntParameter(objCommand, "@ID", ID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objCommand.CommandText = "DELETE FROM StaffOtherInfo WHERE StaffID = @StaffID";
                AddIntParameter(objCommand, "@StaffID", ID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                // Each address is deleted only when its flag is true. A false flag keeps an
                // address that another record still holds.
                if (DelAddrID1)
                {
                    objCommand.CommandText = "DELETE FROM Address WHERE ID = @ID";
                    AddIntParameter(objCommand, "@ID", AddrID1);
                    objCommand.ExecuteNonQuery();
                    objCommand.Parameters.Clear();
                }

                if (DelAddrID2)
                {
                    objCommand.CommandText = "DELETE FROM Address WHERE ID = @ID";
                    AddIntParameter(objCommand, "@ID", AddrID2);
                    objCommand.ExecuteNonQuery();
                    objCommand.Parameters.Clear();
                }

                objCommand.CommandText = "DELETE FROM Communication WHERE StaffID = @StaffID";
                AddIntParameter(objCommand, "@StaffID", ID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objCommand.CommandText = "DELETE FROM StaffDoc WHERE StaffID = @StaffID";
                AddIntParameter(objCommand, "@StaffID", ID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objCommand.CommandText = "DELETE FROM MyAccount WHERE StaffID = @StaffID";
                AddIntParameter(objCommand, "@StaffID", ID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objCommand.CommandText = "DELETE FROM TASK WHERE StaffID = @StaffID";
                AddIntParameter(objCommand, "@StaffID", ID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objTransaction.Commit();
                objCommand.Dispose();

                return true;
            }
            catch (Exception objException)
            {
                strErrMsg = objException.ToString();
                strErrType = "System";
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Decides whether address intAddrID may be removed when the owning record of kind
        /// strOption is deleted. For each table in turn, any use by a table other than strOption
        /// blocks deletion, and use within strOption blocks only when more than one row there holds
        /// the address. Example: with option "Staff" and one Staff row holding the address, Client
        /// finds nothing, Staff finds a count of 1 (not above 1), and the rest find nothing, so the
        /// result is true. If a Contact row also held it, the Contact check would set ErrorMsg and
        /// return false.
        /// </summary>
        private bool IsAddressDeletable(string strOption, int intAddrID)
        {
            // Each check opens and closes objConnection through IsAddressExists. A query error
            // there returns true, which makes that table count as using the address.
            if (IsAddressExists("Client", intAddrID))
            {
                if (strOption == "Client")
                {
                    // GetAddressCount returns 0 on error, so a failed count here does not block on
                    // its own.
                    if (GetAddressCount("Client", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Clients, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Client, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("Staff", intAddrID))
            {
                if (strOption == "Staff")
                {
                    if (GetAddressCount("Staff", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Staff, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Staff, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("Supplier", intAddrID))
            {
                if (strOption == "Supplier")
                {
                    if (GetAddressCount("Supplier", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Suppliers, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Supplier, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("Job", intAddrID))
            {
                if (strOption == "Job")
                {
                    if (GetAddressCount("Job", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Jobs, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Job, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("RecurringJob", intAddrID))
            {
                if (strOption == "RecurringJob")
                {
                    if (GetAddressCount("RecurringJob", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other RecurringJobs, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for RecurringJob, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("Banker", intAddrID))
            {
                if (strOption == "Banker")
                {
                    if (GetAddressCount("Banker", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Bankers, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Banker, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("Solicitor", intAddrID))
            {
                if (strOption == "Solicitor")
                {
                    if (GetAddressCount("Solicitor", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Solicitors, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Solicitor, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("Office", intAddrID))
            {
                if (strOption == "Office")
                {
                    if (GetAddressCount("Office", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Offices, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Office, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("TaxOffice", intAddrID))
            {
                if (strOption == "TaxOffice")
                {
                    if (GetAddressCount("TaxOffice", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Tax Offices, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Tax Office, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("VATOffice", intAddrID))
            {
                if (strOption == "VATOffice")
                {
                    if (GetAddressCount("VATOffice", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other VAT Offices, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for VAT Office, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("Contact", intAddrID))
            {
                if (strOption == "Contact")
                {
                    if (GetAddressCount("Contact", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Contacts, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Contact, cannot delete";
                    return false;
                }
            }

            if (IsAddressExists("Settings", intAddrID))
            {
                if (strOption == "Settings")
                {
                    if (GetAddressCount("Settings", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Settings, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Settings, cannot delete";
                    return false;
                }
            }

            // This is reached only when no table blocks deletion, and it also covers an address
            // that no table holds at all.
            return true;
        }

        /// <summary>
        /// Reports whether any row of strTableName holds intAddrID in one of its address columns.
        /// Staff uses AddrID1 and AddrID2, Client uses AddrID1 to AddrID6, and the other tables use
        /// AddrID1 to AddrID3. The method closes objConnection before opening it and closes it
        /// again afterwards.
        /// </summary>
        private bool IsAddressExists(string strTableName, int intAddrID)
        {
            // The local objReader and strSQL hide the class members of the same names, so the
            // shared reader and SQL text are left alone. objCommand is still the shared member.
            SqlDataReader objReader = null;
            int intCount = 0;

            string strSQL = "";
            strSQL = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
            if (strTableName != "Staff") strSQL += " or AddrID3 = @AddressKey";
            if (strTableName == "Client") strSQL += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }

                objCommand.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objCommand.Parameters["@AddressKey"].Value = intAddrID;

                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();

                if (intCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception objException)
            {
                ErrorMsg = objException.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                // An error is reported as true, that is, as a use of the address, so a failed
                // check blocks deletion.
                return true;
            }
        }

        /// <summary>
        /// Counts the rows of strTableName that hold intAddrID in any address column, using the
        /// same column sets as IsAddressExists. A row holding the address in two columns counts
        /// once, because COUNT(ID) counts rows. Example: Staff row 3 with AddrID1 = 42 and row 5
        /// with AddrID2 = 42 give 2.
        /// </summary>
        private int GetAddressCount(string strTableName, int intAddrID)
        {
            SqlDataReader objReader = null;
            int intCount = 0;

            string strSQL = "";
            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
            if (strTableName != "Staff") strSQL += "or AddrID3 = @AddressKey";
            if (strTableName == "Client") strSQL += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }

                objCommand.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objCommand.Parameters["@AddressKey"].Value = intAddrID;

                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();

                return intCount;
            }
            catch (Exception objException)
            {
                ErrorMsg = objException.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                // On error the count is 0, which IsAddressDeletable reads as "not more than one",
                // so the error alone does not block deletion.
                return 0;
            }
        }
    }
}
