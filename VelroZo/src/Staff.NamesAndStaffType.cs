/*
 * Guards deletion of a shared name record and moves a staff member's Partner or Manager references
 * when their staff type changes, all through SQL Server queries on the class's shared connection.
 * IsNameDeletable walks a fixed list of tables through IsNameExists and GetNameCount and their
 * Contact1ID/Contact2ID counterparts, stopping at the first table that still uses the name.
 * ChangeStaffType and ResuffleStaffType run their reads and updates on one command bound to one
 * transaction, and IsStaffExists reuses that command between updates, so parameters are cleared
 * after every statement. The methods share the objConnection, objCommand, objReader and
 * objTransaction fields and report failures through ErrorMsg or strErrMsg/strErrType rather than
 * by throwing. Most of them close the connection if it is not already closed before opening it,
 * because opening an open SqlConnection throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class Staff
    {
        /// <summary>
        /// Returns true only when no checked table blocks deletion of name intMasterNameID for the
        /// caller's own category strOption. Tables are tried in a fixed order, and the first
        /// blocking one sets ErrorMsg and returns false. A table blocks when it references the name
        /// and either strOption names a different table, or strOption names that table but more
        /// than one row there uses the name. Example: with strOption "Client" and name 42 used by
        /// one Client row and nothing else, every check passes and the result is true. A second
        /// Client row, or any Supplier row, returns false.
        /// </summary>
        private bool IsNameDeletable(string strOption, int intMasterNameID)
        {
            if (IsNameExists("Client", intMasterNameID))
            {
                // Matching strOption to the table name is an exact, case-sensitive string
                // comparison, so a caller must pass the same spelling used in the queries, such as
                // "TaxOffice".
                if (strOption == "Client")
                {
                    // One referencing row is tolerated for the caller's own table, and only a
                    // count of 2 or more blocks. If GetNameCount fails it returns 0, so this check
                    // then lets the name through.
                    if (GetNameCount("Client", intMasterNameID) > 1)
                    {
                        // Returning at the first conflict means ErrorMsg names only the first
                        // blocking table in the order checked here.
                        ErrorMsg = "Name already exists for other Clients, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Client, cannot delete";
                    return false;
                }
            }

            // The Supplier, Banker, Solicitor, TaxOffice, VATOffice and Contact checks repeat the
            // same pattern with their own table names and messages.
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
                    return false;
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
                    return false;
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
                    return false;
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
                    return false;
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
                    return false;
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
                    return false;
                }
            }

            // From here the Banker, Solicitor, TaxOffice, VATOffice and Contact tables are checked
            // again through their Contact1ID and Contact2ID columns. A name linked there as a
            // contact person blocks deletion the same way. Client and Supplier are not checked
            // this way.
            if (IsNameExistsAsContact("Banker", intMasterNameID))
            {
                if (strOption == "Banker")
                {
                    // GetNameCountAsContact counts rows, so a single row that holds the name in
                    // both Contact1ID and Contact2ID counts once and is tolerated.
                    if (GetNameCountAsContact("Banker", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Bankers Contact, cannot delete";
                        return false;
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Banker Contact, cannot delete";
                    return false;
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
                    return false;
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
                    return false;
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
                    return false;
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
                    return false;
                }

            }

            // Reached only when every check above passed. ErrorMsg is not touched on this path, so
            // it can still hold text from an earlier call.
            return true;
        }
        private bool IsNameExists(string strTableName, int intMasterNameID)
        {
            SqlDataReader objReader = null;
            int intCount = 0;
            string strQry = "";
            strQry = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where NameID = @NameKey ";
            try
            {
                // A fresh command is built on the shared objConnection and stored in the shared
                // objCommand field, replacing whatever command was there.
                objCommand = new SqlCommand(strQry, objConnection);
                // Opening an already open SqlConnection throws InvalidOperationException, so any
                // state other than Closed is closed first.
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@NameKey", System.Data.SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // COUNT(*) returns exactly one row even when nothing matches, so Read succeeds
                    // and RECCOUNT is 0 in that case. The value is converted through a string by
                    // Convert.ToInt32.
                    intCount = System.Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                // The connection is closed after each count so that the next lookup in
                // IsNameDeletable starts again from a closed state.
                objCommand.Connection.Close();
                objCommand.Dispose();
                // Any count from 1 upward reports the name as in use.
                if (intCount > 0) return true;
                return false;

            }
            catch (Exception e)
            {
                // On any failure the exception text goes to ErrorMsg and the method returns true,
                // so a failed lookup counts as the name being in use. In IsNameDeletable a later
                // assignment to ErrorMsg can replace this text.
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return true;
            }

        }
        private bool IsNameExistsAsContact(string strTableName, int intMasterNameID)
        {
            SqlDataReader objReader = null;
            int intCount = 0;
            string strQry = "";
            strQry = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where Contact1ID = @NameKey OR Contact2ID = @NameKey";
            try
            {
                objCommand = new SqlCommand(strQry, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@NameKey", System.Data.SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intCount = System.Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
                if (intCount > 0) return true;
                return false;

            }
            catch (Exception e)
            {
                // As in IsNameExists, a failure returns true, so the name is treated as linked.
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return true;
            }

        }
        /// <summary>
        /// Returns how many rows of strTableName have NameID equal to intMasterNameID. COUNT(ID)
        /// skips rows whose ID is null, unlike the COUNT(*) in IsNameExists. On failure it stores
        /// the exception text in ErrorMsg and returns 0, which IsNameDeletable reads as no conflict
        /// for the caller's own table.
        /// </summary>
        private int GetNameCount(string strTableName, int intMasterNameID)
        {
            SqlDataReader objReader = null;
            int intCount = 0;
            string strQry = "";
            strQry = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where NameID = @NameKey";
            try
            {
                objCommand = new SqlCommand(strQry, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@NameKey", System.Data.SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intCount = System.Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return intCount;

            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return 0;
            }

        }
        /// <summary>
        /// Counts rows of strTableName whose Contact1ID or Contact2ID equals intMasterNameID, and a
        /// row matching in both columns counts once. A failure returns 0 with the exception text in
        /// ErrorMsg.
        /// </summary>
        private int GetNameCountAsContact(string strTableName, int intMasterNameID)
        {
            SqlDataReader objReader = null;
            int intCount = 0;
            string strQry = "";
            strQry = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where Contact1ID = @NameKey OR Contact2ID = @NameKey";
            try
            {
                objCommand = new SqlCommand(strQry, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@NameKey", System.Data.SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intCount = System.Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return intCount;

            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return 0;
            }

        }
        /// <summary>
        /// Reads the PartnerID stored on staff row intStaffID and returns GetStaffName for that ID.
        /// Errors go to strErrMsg with strErrType "System", and the returned name stays empty.
        /// </summary>
        public string GetPartner(int intStaffID)
        {
            string strPartnerName = "";
            int intPartnerID = 0;

            // strSQL and objReader are shared fields, so this call overwrites whatever query and
            // reader another method left in them.
            strSQL = "SELECT PartnerID from Staff where ID = @ID";
            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                AddIntParameter(objCommand, "@ID", intStaffID);
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                // ID is expected to match one row. If several matched, the last one read would
                // win. If none match, intPartnerID stays 0 and GetStaffName is still called with
                // 0.
                while (objReader.Read())
                {
                    // A null PartnerID comes back as DBNull, whose ToString is an empty string,
                    // and Convert.ToInt32 throws on it. The catch then runs and an empty name is
                    // returned.
                    intPartnerID = System.Convert.ToInt32(objReader["PartnerID"].ToString());
                }
                objReader.Close();
                objCommand.Dispose();
                // The name lookup runs after the reader is closed, because a SqlConnection allows
                // only one open reader at a time unless multiple active result sets are enabled.
                strPartnerName = GetStaffName(intPartnerID);
            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                strErrType = "System";
            }
            return strPartnerName;
        }
        /// <summary>
        /// Performs the same lookup as GetPartner but returns GetStaffCodeAndName's result. It
        /// skips that call when no positive PartnerID was found, leaving an empty string for 0 or a
        /// missing row.
        /// </summary>
        public string GetPartnerCodeAndName(int intStaffID)
        {
            string strPartnerCodeAndName = "";
            int intPartnerID = 0;

            strSQL = "SELECT PartnerID from Staff where ID = @ID";
            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                AddIntParameter(objCommand, "@ID", intStaffID);
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    intPartnerID = System.Convert.ToInt32(objReader["PartnerID"].ToString());
                }
                objReader.Close();
                objCommand.Dispose();
                if (intPartnerID > 0)
                    strPartnerCodeAndName = GetStaffCodeAndName(intPartnerID);
            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                strErrType = "System";
            }
            return strPartnerCodeAndName;
        }
        private bool IsStaffExists(string strTableName, string strFieldName, int intStfID, SqlCommand objTranCommand)
        {
            int intRecCount = 0;
            try
            {
                objTranCommand.CommandText = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " + strFieldName + " = @StaffID";
                AddIntParameter(objTranCommand, "@StaffID", intStfID);
                // The result goes into the shared objReader field, which must be closed before the
                // next statement runs on the same connection.
                objReader = objTranCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intRecCount = System.Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                // Clearing here lets the caller add @AlterStaffID and @StaffID afresh for its
                // UPDATE.
                objTranCommand.Parameters.Clear();
                if (intRecCount > 0) return true;
                return false;
            }
            catch (Exception e)
            {
                // A failure returns false, so the caller skips that table's UPDATE and moves on,
                // with the exception text kept in strErrMsg.
                strErrMsg = e.ToString();
                strErrType = "System";
                return false;
            }
        }
        /// <summary>
        /// Hands every Partner or Manager reference held by staff intStfID over to intAlterStaffID,
        /// then sets intStfID's StaffType to strNewStaffType, all inside one transaction. It
        /// refuses when intStfID has no StaffType or when the two staff differ in StaffType. Other
        /// ranks skip the reassignment and only get the type update. Example: replacing Partner 7
        /// with Partner 9 turns every Client, Staff, Job, RecurringJob and WorkSchedule partner
        /// column holding 7 into 9, then stores the new type on row 7. Returns true only after
        /// Commit.
        /// </summary>
        public bool ChangeStaffType(int intStfID, int intAlterStaffID, string strNewStaffType)
        {
            try
            {
                string strRankFrom = "";
                string strRankTo = "";
                // Closing and reopening lets BeginTransaction start on a freshly opened
                // connection. Every statement below must carry this transaction, because SqlClient
                // rejects commands on a connection with a pending local transaction unless they
                // are enlisted in it.
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                objCommand.CommandText = "SELECT StaffType from Staff Where ID = @StfID";
                AddIntParameter(objCommand, "@StfID", intStfID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                    strRankFrom = objReader["StaffType"].ToString();
                objReader.Close();
                // Parameters are cleared after every statement because the same command object is
                // reused for each query and update.
                objCommand.Parameters.Clear();
                // A missing staff row and a blank StaffType are treated alike. strRankFrom stays
                // empty or whitespace, and the transaction is rolled back before any change is
                // made.
                if (strRankFrom.Trim().Length == 0)
                {
                    strErrMsg = "No StaffType Found for this Staff";
                    strErrType = "Validation";
                    objTransaction.Rollback();
                    objCommand.Dispose();
                    return false;

                }
                objCommand.CommandText = "SELECT StaffType from Staff Where ID = @AlterStaffID";
                AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                    strRankTo = objReader["StaffType"].ToString();
                objReader.Close();
                objCommand.Parameters.Clear();
                // If intAlterStaffID has no row, strRankTo stays empty and cannot equal the
                // non-empty strRankFrom, so a missing alternative is refused with the same rank
                // message. The comparison is exact and case-sensitive. Both checks finish before
                // anything is written.
                if (strRankFrom != strRankTo)
                {
                    strErrMsg = "Alternative Staff is not of same rank";
                    strErrType = "Validation";
                    objTransaction.Rollback();
                    objCommand.Dispose();
                    return false;
                }

                // Each IsStaffExists check only decides whether to issue its UPDATE, and a table
                // with no matching rows is skipped.
                if (strRankFrom == "Partner")
                {

                    if (IsStaffExists("Client", "PartnerID", intStfID, objCommand))
                    {
                        // @AlterStaffID and @StaffID are added again because IsStaffExists just
                        // replaced the CommandText and cleared the parameters.
                        objCommand.CommandText = "UPDATE Client Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Client", "OrgPartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Client Set OrgPartnerID = @AlterStaffID Where OrgPartnerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Staff", "PartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Staff Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Job", "OrgPartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Job Set OrgPartnerID = @AlterStaffID Where OrgPartnerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();

                    }
                    if (IsStaffExists("Job", "PartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Job Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();

                    }
                    if (IsStaffExists("RecurringJob", "OrgPartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE RecurringJob Set OrgPartnerID = @AlterStaffID Where OrgPartnerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("RecurringJob", "PartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE RecurringJob Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("WorkSchedule", "PartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE WorkSchedule Set PartnerID = @AlterStaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                }

                // Manager references cover each ManagerID column and also WorkSchedule's
                // LeadManagerID.
                if (strRankFrom == "Manager")
                {
                    if (IsStaffExists("Client", "ManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Client Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Staff", "ManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Staff Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Job", "ManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Job Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();

                    }
                    if (IsStaffExists("RecurringJob", "ManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE RecurringJob Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("WorkSchedule", "ManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE WorkSchedule Set ManagerID = @AlterStaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("WorkSchedule", "LeadManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE WorkSchedule Set LeadManagerID = @AlterStaffID Where LeadManagerID = @StaffID";
                        AddIntParameter(objCommand, "@AlterStaffID", intAlterStaffID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                }
                // The type change on intStfID runs for every rank, after any reassignment, so it
                // commits together with the reference moves or not at all. strNewStaffType goes in
                // through AddCharParameter and is not checked here.
                objCommand.CommandText = "UPDATE Staff Set StaffType = @StaffType Where ID = @StaffID";
                AddCharParameter(objCommand, "@StaffType", strNewStaffType);
                AddIntParameter(objCommand, "@StaffID", intStfID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                // Commit comes only after every statement above has succeeded. An exception at any
                // point lands in the catch and rolls all of them back.
                objTransaction.Commit();
                objCommand.Dispose();

                return true;


            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                strErrType = "System";
                // A SqlTransaction's Connection becomes null once it has been committed or rolled
                // back, so this guard avoids rolling back a transaction that is already finished.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Runs the same transaction and validation steps as ChangeStaffType for one staff member,
        /// with no alternative, then sets its StaffType to strNewStaffType. In the Manager branch,
        /// each row naming intStfID as ManagerID, or in WorkSchedule as LeadManagerID, gets that
        /// column set to 0 and PartnerID set to intStfID. In the Partner branch, Client rows
        /// partnered by intStfID get ManagerID from the intManagerID field. The other Partner
        /// updates write intStfID into the same column they filter on.
        /// </summary>
        public bool ResuffleStaffType(int intStfID, string strNewStaffType)
        {
            try
            {
                string strRankFrom = "";
                string strRankTo = "";
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                objCommand.CommandText = "SELECT StaffType from Staff Where ID = @StfID";
                AddIntParameter(objCommand, "@StfID", intStfID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                    strRankFrom = objReader["StaffType"].ToString();
                objReader.Close();
                objCommand.Parameters.Clear();
                if (strRankFrom.Trim().Length == 0)
                {
                    strErrMsg = "No StaffType Found for this Staff";
                    strErrType = "Validation";
                    objTransaction.Rollback();
                    objCommand.Dispose();
                    return false;

                }
                // This second read is also bound to intStfID, the same row read above, inside the
                // same transaction.
                objCommand.CommandText = "SELECT StaffType from Staff Where ID = @StaffID";
                AddIntParameter(objCommand, "@StaffID", intStfID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                    strRankTo = objReader["StaffType"].ToString();
                objReader.Close();
                objCommand.Parameters.Clear();
                if (strRankFrom != strRankTo)
                {
                    strErrMsg = "Alternative Staff is not of same rank";
                    strErrType = "Validation";
                    objTransaction.Rollback();
                    objCommand.Dispose();
                    return false;
                }

                if (strRankFrom == "Partner")
                {

                    if (IsStaffExists("Client", "PartnerID", intStfID, objCommand))
                    {
                        // intManagerID is read from the instance field when the statement runs, so
                        // Client rows receive whatever value that field holds at call time.
                        objCommand.CommandText = "UPDATE Client Set ManagerID=@ManagerID, PartnerID = @StaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@ManagerID", intManagerID);
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Client", "OrgPartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Client Set OrgPartnerID = @StaffID Where OrgPartnerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Staff", "PartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Staff Set PartnerID = @StaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Job", "OrgPartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Job Set OrgPartnerID = @StaffID Where OrgPartnerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();

                    }
                    if (IsStaffExists("Job", "PartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Job Set PartnerID = @StaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();

                    }
                    if (IsStaffExists("RecurringJob", "OrgPartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE RecurringJob Set OrgPartnerID = @StaffID Where OrgPartnerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("RecurringJob", "PartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE RecurringJob Set PartnerID = @StaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("WorkSchedule", "PartnerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE WorkSchedule Set PartnerID = @StaffID Where PartnerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                }

                if (strRankFrom == "Manager")
                {
                    if (IsStaffExists("Client", "ManagerID", intStfID, objCommand))
                    {
                        // Example: with intStfID 5, a Client row with ManagerID 5 ends up with
                        // ManagerID 0 and PartnerID 5, whatever PartnerID it held before.
                        objCommand.CommandText = "UPDATE Client Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Staff", "ManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Staff Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("Job", "ManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE Job Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();

                    }
                    if (IsStaffExists("RecurringJob", "ManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE RecurringJob Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("WorkSchedule", "ManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE WorkSchedule Set ManagerID = 0, PartnerID=@StaffID Where ManagerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (IsStaffExists("WorkSchedule", "LeadManagerID", intStfID, objCommand))
                    {
                        objCommand.CommandText = "UPDATE WorkSchedule Set LeadManagerID = 0, PartnerID=@StaffID Where LeadManagerID = @StaffID";
                        AddIntParameter(objCommand, "@StaffID", intStfID);
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                }
                // As in ChangeStaffType, the type update runs for every rank and is committed
                // together with the reassignments.
                objCommand.CommandText = "UPDATE Staff Set StaffType = @StaffType Where ID = @StaffID";
                AddCharParameter(objCommand, "@StaffType", strNewStaffType);
                AddIntParameter(objCommand, "@StaffID", intStfID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();

                return true;


            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                strErrType = "System";
                // Same guard as in ChangeStaffType: a rollback is attempted only while the
                // transaction is still attached to its connection.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Reports whether the loaded staff member, held in the strStaffType and intID fields, is
        /// free of the references that ChangeStaffType would move. It returns false at the first
        /// table and column still pointing at intID, and true otherwise. A staff type other than
        /// Partner or Manager returns true without running any query.
        /// </summary>
        public bool IsStaffTypeChangeable()
        {
            if (strStaffType == "Partner")
            {
                if (IsStaffExists("Client", "PartnerID", intID))
                    return false;
                if (IsStaffExists("Client", "OrgPartnerID", intID))
                    return false;
                if (IsStaffExists("Staff", "PartnerID", intID))
                    return false;
                if (IsStaffExists("Job", "OrgPartnerID", intID))
                    return false;
                if (IsStaffExists("Job", "PartnerID", intID))
                    return false;
                if (IsStaffExists("RecurringJob", "OrgPartnerID", intID))
                    return false;
                if (IsStaffExists("RecurringJob", "PartnerID", intID))
                    return false;
                if (IsStaffExists("WorkSchedule", "PartnerID", intID))
                    return false;

            }
            // The Manager list matches the columns ChangeStaffType reassigns for a Manager,
            // including WorkSchedule's LeadManagerID.
            if (strStaffType == "Manager")
            {
                if (IsStaffExists("Client", "ManagerID", intID))
                    return false;
                if (IsStaffExists("Staff", "ManagerID", intID))
                    return false;
                if (IsStaffExists("Job", "ManagerID", intID))
                    return false;
                if (IsStaffExists("RecurringJob", "ManagerID", intID))
                    return false;
                if (IsStaffExists("WorkSchedule", "ManagerID", intID))
                    return false;
                if (IsStaffExists("WorkSchedule", "LeadManagerID", intID))
                    return false;

            }


            return true;
        }

        /// <summary>
        /// Returns the ID of the Staff row whose Code equals strStaffCode, or 0 when no row matches
        /// or the query fails. It uses objConnection as it stands, without opening or closing it,
        /// so the connection must already be open. Otherwise ExecuteReader throws and the catch
        /// returns 0 with the error in strErrMsg.
        /// </summary>
        private int GetID(string strStaffCode)
        {
            // This local intID hides the instance field of the same name, so the field is left
            // unchanged.
            int intID = 0;
            strSQL = "SELECT ID from Staff Where Code = @Code";
            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                AddCharParameter(objCommand, "@Code", strStaffCode);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intID = System.Convert.ToInt32(objReader["ID"].ToString());
                }
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                strErrType = "System";
            }
            return intID;
        }

        private double ConvertString(string strValue)
        {
            strValue = strValue.Trim();
            double dblValue = 0;
            if (strValue.Length > 0)
            {
                dblValue = System.Convert.ToDouble(strValue);
            }
            return dblValue;
        }
        /// <summary>
        /// Returns the Description of Qualification row iID, or an empty string when none matches.
        /// If several rows matched, the last one read would win. Errors are caught into strErrMsg
        /// with strErrType "System", and the result stays empty.
        /// </summary>
        public string GetQualification(int iID)
        {
            string strQualification = "";
            strSQL = "SELECT Description from Qualification where ID = @ID";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                objCommand.Parameters["@ID"].Value = iID;
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    strQualification = objReader["Description"].ToString();
                }
                objReader.Close();
                // The reader and command are released but the connection is left open. Methods
                // above that check the connection state close it again before reopening.
                objCommand.Dispose();
            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                strErrType = "System";
            }
            return strQualification;
        }
    }
}
