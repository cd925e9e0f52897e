/*
 * Deletes a staff record and the rows that depend on it, and clears stored report values for one
 * staff member or for all of them. DeleteData drives the delete: it refuses when ID is 0, runs
 * FetchData, then asks IsStaffDeletable, which stops at the first table still pointing at the
 * staff ID. It then settles which of the staff's two addresses may go, removes the staff rows in
 * one transaction through DeleteStaff, and afterwards removes the staff's contacts, with their
 * names and addresses where nothing else uses them, in a second transaction. Every method shares
 * one connection, command, transaction and reader held in fields, so each one either resets the
 * connection itself or, in most read helpers, closes and reopens it around a single query. The
 * lookup helpers record the exception text instead of throwing, and treat a failed query as an
 * existing reference or as a count of 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Reflection;

namespace RelateAdmin
{
    public partial class Staff
    {
        /// <summary>
        /// Deletes saved ReportValues rows inside a transaction on the shared connection and
        /// returns true once it commits, leaving the connection open. On any failure the exception
        /// text goes to strErrMsg, strErrType becomes "System", and the method returns false.
        /// </summary>
        public bool ResetReportSettings(int intStfID)
        {
            try
            {
                // Open throws on a SqlConnection that is already open, so an open connection left
                // by an earlier call is closed first and then reopened.
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                // An ID of 0 clears the rows of every staff member (StaffID > 0). Any other value,
                // for example 5, builds the text WHERE StaffID = 5.
                if (intStfID == 0)
                    objCommand.CommandText = "Delete from ReportValues WHERE StaffID > 0";
                else
                    objCommand.CommandText = "Delete from ReportValues WHERE StaffID = " + intStfID.ToString();
                // When no rows match, the statement is not an error; the transaction still commits
                // and the method returns true.
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.ToString();
                strErrType = "System";
                // objTransaction is a shared field, so if Open or BeginTransaction failed it may
                // still hold a transaction from an earlier call. A committed or rolled-back
                // SqlTransaction reports a null Connection, and this test uses that to avoid
                // rolling back a finished transaction.
                if (objTransaction != null && objTransaction.Connection != null)
                    objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Returns false without changing the database when ID is 0 or when some reference blocks
        /// the delete. The missing-ID reason goes to ErrorMsg, while a refusal from
        /// IsStaffDeletable is reported through strErrMsg and strErrType.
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
                // FetchData runs before the checks, and AddrID1 and AddrID2 are read afterwards,
                // as they stand once it returns.
                FetchData();
                if (!IsStaffDeletable(ID)) return false;
                else
                {
                    // Both address checks have to run before DeleteStaff. They count the Staff
                    // rows that use each address and allow one, this staff member's own row, and
                    // that count would change once the row is gone. Example: address 42 used only
                    // by this staff member gives a Staff count of 1, so it is deleted; if another
                    // staff row also uses it, the count is 2 and it is kept.
                    bool blnDelAddrID1 = IsAddressDeletable("Staff", AddrID1);
                    bool blnDelAddrID2 = IsAddressDeletable("Staff", AddrID2);
                    // Contacts are deleted only after DeleteStaff has committed, and in a
                    // transaction of their own, so the two deletions commit or roll back
                    // independently of each other.
                    if (DeleteStaff(blnDelAddrID1, blnDelAddrID2))
                        DeleteContacts("Staff", ID);
                    else
                        return false;
                    return true;
                }
            }
        }

        /// <summary>
        /// Checks twenty table and column pairs in a fixed order and stops at the first one that
        /// holds intStfID, so the message names only the first blocking reference. Each check is a
        /// separate COUNT query through IsStaffExists. Only when none of them match does the method
        /// return true, and in that case strErrMsg and strErrType are left untouched.
        /// </summary>
        public bool IsStaffDeletable(int intStfID)
        {
            // When a check query throws, IsStaffExists stores the exception text and returns true.
            // The branch taken here then overwrites strErrMsg and strErrType with its own
            // validation text, so a database error shows up as that table's "cannot delete"
            // message.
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
                // The Staff table is checked as well, so a staff member still named as the
                // PartnerID or ManagerID of another staff row cannot be deleted until those rows
                // point elsewhere.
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
            else
                return true;
        }

        private bool IsStaffExists(string strTableName, string strFieldName, int intStfID)
        {
            int intRecCount = 0;
            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " + strFieldName + " = @StaffID";
            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@StaffID", intStfID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // RECCOUNT is read through its string form: a count of 3 becomes "3" and then
                    // 3.
                    intRecCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Dispose();
                if (intRecCount > 0) return true;
                else return false;
            }
            catch (Exception Ex)
            {
                // Any failure reports the staff member as still referenced, so a failing query
                // stops the delete rather than letting it go ahead.
                strErrMsg = Ex.ToString();
                strErrType = "System";
                return true;
            }
        }

        /// <summary>
        /// Deletes each Contact row whose Type and RefID match strSource and intRefID. Along with
        /// each one it deletes the contact's name and up to three addresses wherever
        /// PrepareContactDelete marked them "Yes". Nothing is opened when there are no such
        /// contacts. Otherwise every delete for every row shares one transaction, so a single
        /// failing statement rolls back all the contacts removed in this call.
        /// </summary>
        private bool DeleteContacts(string strSource, int intRefID)
        {
            DataTable dtCont = PrepareContactDelete(strSource, intRefID);
            if (dtCont == null) return true;
            else if (dtCont.Rows.Count == 0) return true;
            else
            {
                // PrepareContactDelete and the helpers it calls always finish by closing the
                // connection, so it is closed on reaching this point; the test still covers an
                // open one.
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                try
                {
                    foreach (DataRow drow in dtCont.Rows)
                    {
                        objCommand.CommandText = "DELETE FROM CONTACT WHERE ID = @ID";
                        // SetIntegerValue turns the row's ID into an int and gives 0 for any value
                        // it cannot convert.
                        AddIntParameter(objCommand, "@ID", SetIntegerValue(drow["ID"]));
                        objCommand.ExecuteNonQuery();
                        // The same command object is reused with a new @ID for each statement, so
                        // its parameters are cleared each time; otherwise the next statement would
                        // carry two parameters named @ID.
                        objCommand.Parameters.Clear();

                        // Only the exact string "Yes" leads to a delete. Both "No" and the empty
                        // default, which is left when the key was 0 or unreadable, keep the name
                        // row.
                        if (drow["DelName"].ToString() == "Yes")
                        {
                            objCommand.CommandText = "DELETE FROM NAME WHERE ID = @ID";
                            AddIntParameter(objCommand, "@ID", SetIntegerValue(drow["NameID"]));
                            objCommand.ExecuteNonQuery();
                            objCommand.Parameters.Clear();
                        }
                        // Each address slot is tested on its own, so a contact can lose some of
                        // its addresses while keeping others that are still shared.
                        if (drow["DelAddr1"].ToString() == "Yes")
                        {
                            objCommand.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
                            AddIntParameter(objCommand, "@ID", SetIntegerValue(drow["AddrID1"]));
                            objCommand.ExecuteNonQuery();
                            objCommand.Parameters.Clear();
                        }
                        if (drow["DelAddr2"].ToString() == "Yes")
                        {
                            objCommand.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
                            AddIntParameter(objCommand, "@ID", SetIntegerValue(drow["AddrID2"]));
                            objCommand.ExecuteNonQuery();
                            objCommand.Parameters.Clear();
                        }
                        if (drow["DelAddr3"].ToString() == "Yes")
                        {
                            objCommand.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
                            AddIntParameter(objCommand, "@ID", SetIntegerValue(drow["AddrID3"]));
                            objCommand.ExecuteNonQuery();
                            objCommand.Parameters.Clear();
                        }
                    }
                    objTransaction.Commit();
                    objCommand.Dispose();
                    return true;
                }
                catch (Exception Ex)
                {
                    // Only strErrMsg is set here; strErrType keeps whatever value it had before.
                    strErrMsg = Ex.ToString();
                    if (objTransaction != null && objTransaction.Connection != null)
                        objTransaction.Rollback();
                    objCommand.Dispose();
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds the work list for DeleteContacts in two passes. First it reads the matching
        /// Contact rows into a nine-column table whose four flag columns all start as empty
        /// strings. Then, with the reader closed, it asks IsNameDeletable or IsAddressDeletable
        /// about each positive key and writes "Yes" or "No" into the matching flag. The second pass
        /// has to wait because every check closes and reopens the shared connection, which would
        /// also close an open reader. A failed read keeps any rows already loaded, records ErrorMsg
        /// and carries on, so the result is never null, though it may be empty.
        /// </summary>
        private DataTable PrepareContactDelete(string strSource, int intRefID)
        {
            DataTable dtCont = new DataTable();
            // Ordering by ID means the rows, and therefore the deletes in DeleteContacts, run in
            // ascending contact ID order.
            string strSQL = "SELECT C.ID, C.NameID, C.AddrID1, C.AddrID2, C.AddrID3 FROM Contact C WHERE C.RefID = @RefID AND C.Type = @Type Order By C.ID";
            int intKey;

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();
                // @RefID is typed Int and @Type VarChar, so strSource (for example "Staff", as
                // passed from DeleteData) is compared with Contact.Type as text.
                objCommand.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));
                objCommand.Parameters["@RefID"].Value = intRefID;
                objCommand.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar));
                objCommand.Parameters["@Type"].Value = strSource;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                // ID is typed Int32 and the key columns String. The reader values are added as
                // strings, so the table parses the ID text back into an int, while a NULL key
                // arrives as an empty string.
                dtCont.Columns.Add("ID", Type.GetType("System.Int32"));
                dtCont.Columns.Add("NameID", Type.GetType("System.String"));
                dtCont.Columns.Add("AddrID1", Type.GetType("System.String"));
                dtCont.Columns.Add("AddrID2", Type.GetType("System.String"));
                dtCont.Columns.Add("AddrID3", Type.GetType("System.String"));
                dtCont.Columns.Add("DelName", Type.GetType("System.String"));
                dtCont.Columns.Add("DelAddr1", Type.GetType("System.String"));
                dtCont.Columns.Add("DelAddr2", Type.GetType("System.String"));
                dtCont.Columns.Add("DelAddr3", Type.GetType("System.String"));

                while (objReader.Read())
                {
                    // The last four values seed DelName and the three DelAddr flags with empty
                    // strings, which DeleteContacts treats as "keep".
                    dtCont.Rows.Add(new object[]{objReader["ID"].ToString(), objReader["NameID"].ToString(),
                        objReader["AddrID1"].ToString(), objReader["AddrID2"].ToString(), objReader["AddrID3"].ToString()
                        ,"","","",""});
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
            }
            catch (Exception Ex)
            {
                objCommand.Connection.Close();
                objCommand.Dispose();
                ErrorMsg = Ex.ToString();
            }
            // An empty table, including one left empty by a failed query, is returned straight
            // away with no flag checks.
            if (dtCont.Rows.Count == 0) return dtCont;
            else
            {
                intKey = 0;
                foreach (DataRow drow in dtCont.Rows)
                {
                    // SetIntegerValue returns 0 for an empty or non-numeric key, for example a
                    // NULL NameID read as "", so the intKey > 0 test skips it and DelName stays
                    // empty.
                    intKey = SetIntegerValue(drow["NameID"]);
                    if (intKey > 0)
                    {
                        // With the option "Contact", the name may appear in one Contact row, this
                        // contact's own. A second Contact row, or a reference from any other table
                        // that IsNameDeletable checks, sets the flag to "No".
                        if (IsNameDeletable("Contact", intKey)) drow["DelName"] = "Yes";
                        else drow["DelName"] = "No";
                    }

                    intKey = SetIntegerValue(drow["AddrID1"]);
                    if (intKey > 0)
                    {
                        // Each slot is checked separately. If one contact holds the same address
                        // in two slots, the Contact row count is still 1, so both slots get "Yes"
                        // and DeleteContacts issues a second delete for a row already removed,
                        // which affects no rows.
                        if (IsAddressDeletable("Contact", intKey)) drow["DelAddr1"] = "Yes";
                        else drow["DelAddr1"] = "No";
                    }

                    intKey = SetIntegerValue(drow["AddrID2"]);
                    if (intKey > 0)
                    {
                        if (IsAddressDeletable("Contact", intKey)) drow["DelAddr2"] = "Yes";
                        else drow["DelAddr2"] = "No";
                    }

                    intKey = SetIntegerValue(drow["AddrID3"]);
                    if (intKey > 0)
                    {
                        if (IsAddressDeletable("Contact", intKey)) drow["DelAddr3"] = "Yes";
                        else drow["DelAddr3"] = "No";
                    }
                    // AcceptChanges only resets the row states after each row; the flag values
                    // written above stay as set and are what DeleteContacts reads.
                    dtCont.AcceptChanges();
                }
                return dtCont;
            }
        }

        /// <summary>
        /// Converts a cell to int and returns 0 for anything Convert.ToInt32 rejects. For example,
        /// null gives 0, DBNull and "" throw and become 0, "12" gives 12, and a value beyond the
        /// int range also becomes 0.
        /// </summary>
        private int SetIntegerValue(object Val)
        {
            int intVal = 0;
            try { intVal = Convert.ToInt32(Val); }
            catch { }
            return intVal;
        }

        /// <summary>
        /// Removes the staff row identified by the ID field, together with the rows keyed by
        /// StaffID in StaffOtherInfo, Communication, StaffDoc, MyAccount and TASK. It also removes
        /// AddrID1 and AddrID2 from Address where the flags allow. Everything runs in one
        /// transaction, so either every delete commits or the first failure rolls all of them back.
        /// It returns true after the commit; on failure it stores the exception in strErrMsg with
        /// strErrType "System".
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

                // StaffOtherInfo is matched on StaffID; a staff member with no such row simply
                // affects zero rows, without an error.
                objCommand.CommandText = "DELETE FROM StaffOtherInfo WHERE StaffID = @StaffID";
                AddIntParameter(objCommand, "@StaffID", ID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                
                // DelAddrID1 and DelAddrID2 were decided by IsAddressDeletable before this
                // transaction began; no check is repeated here.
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

                // The remaining deletes follow the same StaffID pattern. Reaching Commit means
                // every statement ran, and an exception in any of them jumps to the catch before
                // Commit, which rolls back the STAFF delete as well.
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
            catch (Exception Ex)
            {
                strErrMsg = Ex.ToString();
                strErrType = "System";
                if (objTransaction != null && objTransaction.Connection != null)
                    objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Walks twelve tables that hold address columns in a fixed order and returns false at the
        /// first one that blocks. In the table named by strOption one referencing row, the owner's
        /// own, is allowed, and only a count above 1 blocks; any reference from a different table
        /// blocks outright. The reason goes to ErrorMsg. Example with strOption "Staff" and address
        /// 42: Client has no row, Staff has 1 so the check passes, then Office has 1 and the method
        /// returns false with the Office message.
        /// </summary>
        private bool IsAddressDeletable(string strOption, int intAddrID)
        {
            // strOption must equal one of these table names exactly; any other text, including
            // different casing, gives no table the one-row allowance. A query error in
            // IsAddressExists counts as a reference, while in the strOption table a failed
            // GetAddressCount returns 0, which is not above 1, so the walk continues.
            if (IsAddressExists("Client", intAddrID))
            {
                if (strOption == "Client")
                {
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
            return true;
        }

        /// <summary>
        /// Staff rows have only two address columns, so AddrID3 is left out of the query for that
        /// table. Client is queried on six and every other table listed on three. A failed query
        /// returns true, so an error counts as the address still being in use.
        /// </summary>
        private bool IsAddressExists(string strTableName, int intAddrID)
        {
            // objReader and strSQL are locals here and hide the class fields of the same names, so
            // this helper leaves the shared reader alone; objCommand is still the shared field and
            // is replaced by each call.
            SqlDataReader objReader = null;
            int intRecCount = 0;
            string strSQL = "";

            strSQL = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
            if (strTableName != "Staff") strSQL += " or AddrID3 = @AddressKey";
            if (strTableName == "Client") strSQL += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                // A connection that is not closed is closed first and then reopened for this one
                // query, and closed again afterwards; any reader still open on it is closed along
                // with it.
                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();
                objCommand.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objCommand.Parameters["@AddressKey"].Value = intAddrID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intRecCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
                if (intRecCount > 0) return true;
                else return false;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return true;
            }
        }

        /// <summary>
        /// Uses the same table-dependent column list as IsAddressExists but returns the count
        /// itself. It counts rows rather than matching columns, so one row holding the address in
        /// two columns counts once. A query error returns 0.
        /// </summary>
        private int GetAddressCount(string strTableName, int intAddrID)
        {
            SqlDataReader objReader = null;
            int intRecCount = 0;
            string strSQL = "";

            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
            if (strTableName != "Staff") strSQL += "or AddrID3 = @AddressKey";
            if (strTableName == "Client") strSQL += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();
                objCommand.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objCommand.Parameters["@AddressKey"].Value = intAddrID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intRecCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return intRecCount;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return 0;
            }
        }

        /// <summary>
        /// Applies the pattern of IsAddressDeletable to a Name ID in two stages: first the NameID
        /// column of seven tables, then the Contact1ID and Contact2ID columns of five tables. The
        /// table that matches strOption may reference the name once; a second reference there, or
        /// any reference elsewhere, returns false with the reason in ErrorMsg. Called with
        /// "Contact", the Contact table is tested twice, once by NameID and once by
        /// Contact1ID/Contact2ID, and each test allows one row.
        /// </summary>
        private bool IsNameDeletable(string strOption, int intMasterNameID)
        {
            if (IsNameExists("Client", intMasterNameID))
            {
                if (strOption == "Client")
                {
                    if (GetNameCount("Client", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Clients, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Client, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExists("Supplier", intMasterNameID))
            {
                if (strOption == "Supplier")
                {
                    if (GetNameCount("Supplier", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Suppliers, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Supplier, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExists("Banker", intMasterNameID))
            {
                if (strOption == "Banker")
                {
                    if (GetNameCount("Banker", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Bankers, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Banker, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExists("Solicitor", intMasterNameID))
            {
                if (strOption == "Solicitor")
                {
                    if (GetNameCount("Solicitor", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Solicitors, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Solicitor, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExists("TaxOffice", intMasterNameID))
            {
                if (strOption == "TaxOffice")
                {
                    if (GetNameCount("TaxOffice", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Tax Offices, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Tax Office, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExists("VATOffice", intMasterNameID))
            {
                if (strOption == "VATOffice")
                {
                    if (GetNameCount("VATOffice", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other VAT Offices, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for VAT Office, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExists("Contact", intMasterNameID))
            {
                if (strOption == "Contact")
                {
                    if (GetNameCount("Contact", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Contacts, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Contact, cannot delete";
                    return false; ;
                }
            }

            // From here on the name is looked up as a value of Contact1ID or Contact2ID rather
            // than NameID, using the same rule of one allowed row in the strOption table.
            if (IsNameExistsAsContact("Banker", intMasterNameID))
            {
                if (strOption == "Banker")
                {
                    if (GetNameCountAsContact("Banker", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Bankers Contact, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Banker Contact, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExistsAsContact("Solicitor", intMasterNameID))
            {
                if (strOption == "Solicitor")
                {
                    if (GetNameCountAsContact("Solicitor", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Solicitors Contact, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Solicitor Contact, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExistsAsContact("TaxOffice", intMasterNameID))
            {
                if (strOption == "TaxOffice")
                {
                    if (GetNameCountAsContact("TaxOffice", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Tax Offices Contact, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Tax Office Contact, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExistsAsContact("VATOffice", intMasterNameID))
            {
                if (strOption == "VATOffice")
                {
                    if (GetNameCountAsContact("VATOffice", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other VAT Offices Contact, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for VAT Office Contact, cannot delete";
                    return false; ;
                }
            }
            if (IsNameExistsAsContact("Contact", intMasterNameID))
            {
                if (strOption == "Contact")
                {
                    if (GetNameCountAsContact("Contact", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Contacts, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Contact, cannot delete";
                    return false; ;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when any row of strTableName has a NameID equal to the key. A query error
        /// also returns true, which IsNameDeletable treats as a blocking reference unless
        /// strTableName is the strOption table.
        /// </summary>
        private bool IsNameExists(string strTableName, int intMasterNameID)
        {
            SqlDataReader objReader = null;
            int intRecCount = 0;
            string strSQL = "";

            strSQL = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where NameID = @NameKey ";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();
                objCommand.Parameters.Add(new SqlParameter("@NameKey", SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // RECCOUNT is converted from its string form, so a count of 2 becomes "2" and
                    // then 2.
                    intRecCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
                if (intRecCount > 0) return true;
                else return false;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return true;
            }
        }

        /// <summary>
        /// Works like IsNameExists but matches either Contact1ID or Contact2ID; a row holding the
        /// key in both columns counts once in COUNT(*).
        /// </summary>
        private bool IsNameExistsAsContact(string strTableName, int intMasterNameID)
        {
            SqlDataReader objReader = null;
            int intRecCount = 0;
            string strSQL = "";

            strSQL = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where Contact1ID = @NameKey OR Contact2ID = @NameKey";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();
                objCommand.Parameters.Add(new SqlParameter("@NameKey", SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intRecCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
                if (intRecCount > 0) return true;
                else return false;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return true;
            }
        }

        /// <summary>
        /// Returns how many rows of strTableName carry the NameID, or 0 on error. IsNameDeletable
        /// calls it only for the strOption table and compares the result with 1.
        /// </summary>
        private int GetNameCount(string strTableName, int intMasterNameID)
        {
            SqlDataReader objReader = null;
            int intRecCount = 0;
            string strSQL = "";

            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where NameID = @NameKey";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();
                objCommand.Parameters.Add(new SqlParameter("@NameKey", SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intRecCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return intRecCount;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return 0;
            }
        }

        /// <summary>
        /// Counts the rows whose Contact1ID or Contact2ID equals the key. An error returns 0, which
        /// lets IsNameDeletable move on, since 0 is not above 1.
        /// </summary>
        private int GetNameCountAsContact(string strTableName, int intMasterNameID)
        {
            SqlDataReader objReader = null;
            int intRecCount = 0;
            string strSQL = "";

            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where Contact1ID = @NameKey OR Contact2ID = @NameKey";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();
                objCommand.Parameters.Add(new SqlParameter("@NameKey", SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intRecCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return intRecCount;
            }
            catch (Exception Ex)
            {
                ErrorMsg = Ex.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return 0;
            }
        }
    }
}
