/*
 * Gathers related client IDs and fetches e-mail rows for Outlook sync from SQL Server, using the
 * shared objConnection, objCommand and objReader fields of the partial Communication class.
 * GetLinkedIDs runs six lookups in turn over one open connection and joins every ID they return
 * into a comma-separated string that ends with the given client's own ID.
 * FetchGridDataForOutlookSync builds one query over e-mail rows created by or assigned to one
 * staff member, filtered by the strDirection field, and fills a DataTable. On a caught error both
 * set strErrMsg and strErrType instead of rethrowing.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;


namespace VelroZo
{
    public partial class Communication
    {
        /// <summary>
        /// Results of the six queries are appended in order with no duplicate removal, so an ID
        /// found twice appears twice; for example, ClientLink rows (5,7) and (5,8), no Client rows
        /// with ParentID 5, and ParentID 0 on client 5 give "7,8,5".
        /// </summary>
        private string GetLinkedIDs(int intSelectionID)
        {
            // This function collects the IDs of the clients linked to the given client
            string strID;
            string strWhereClause;

            try
            {
                // The connection is shared, so it is closed first because calling Open on an
                // already open connection throws.
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                strID = "";
                // Children linked under the given client; the subquery yields the ID only if that
                // Client row exists, otherwise nothing matches.
                strWhereClause = "SELECT ChildID AS ClientID FROM ClientLink WHERE MasterID = "
                                                         + "(SELECT ID from Client WHERE ID=@ID)";
                objCommand = new SqlCommand(strWhereClause, objConnection);
                objCommand.Parameters.Clear();
                
                AddIntParameter(objCommand, "@ID", intSelectionID);

                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    strID = strID + objReader["ClientID"].ToString() + ",";
                }
                objReader.Close();

                // Masters the given client is linked under.
                strWhereClause = "SELECT MasterID AS ClientID FROM ClientLink WHERE ChildID = "
                                                         + "(SELECT ID from Client WHERE ID=@ID)";
                objCommand = new SqlCommand(strWhereClause, objConnection);
                objCommand.Parameters.Clear();
                AddIntParameter(objCommand, "@ID", intSelectionID);

                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    strID = strID + objReader["ClientID"].ToString() + ",";
                }
                objReader.Close();

                // All children of those masters, which includes the given client itself, so its ID
                // can appear here as well as at the end.
                strWhereClause = "SELECT ChildID AS ClientID FROM ClientLink WHERE MasterID IN "
                + "(SELECT MasterID from ClientLink WHERE ChildID=@ID) ";
                objCommand = new SqlCommand(strWhereClause, objConnection);
                objCommand.Parameters.Clear();
                AddIntParameter(objCommand, "@ID", intSelectionID);

                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    strID = strID + objReader["ClientID"].ToString() + ",";
                }
                objReader.Close();

                // Client rows whose ParentID is the given client.
                strWhereClause = "SELECT ID AS ClientID FROM Client WHERE ParentID = "
                + "(SELECT ID from Client WHERE ID=@ID)";
                
                objCommand = new SqlCommand(strWhereClause, objConnection);
                objCommand.Parameters.Clear();
                AddIntParameter(objCommand, "@ID", intSelectionID);

                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    strID = strID + objReader["ClientID"].ToString() + ",";
                }
                objReader.Close();

                // Clients sharing the given client's parent; a ParentID of 0 or equal to the
                // client's own ID yields no parent and so no rows.
                strWhereClause = "SELECT ID AS ClientID FROM Client WHERE ParentID = "
                + "(SELECT ParentID from Client WHERE ID=@ID and ParentID <> 0 and ParentID <> @ID)";
                objCommand = new SqlCommand(strWhereClause, objConnection);
                
                objCommand.Parameters.Clear();
                AddIntParameter(objCommand, "@ID", intSelectionID);

                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    strID = strID + objReader["ClientID"].ToString() + ",";
                }
                objReader.Close();


                // The parent Client row itself, under the same ParentID guards.
                strWhereClause = "SELECT ID AS ClientID FROM Client WHERE ID = "
                + "(SELECT ParentID from Client WHERE ID=@ID and ParentID <> 0 and ParentID <> @ID)";
                objCommand = new SqlCommand(strWhereClause, objConnection);
                objCommand.Parameters.Clear();
                
                AddIntParameter(objCommand, "@ID", intSelectionID);

                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    strID = strID + objReader["ClientID"].ToString() + ",";
                }
                objReader.Close();
                objCommand.Dispose();
                objConnection.Close();

                // The loop leaves a trailing comma, so "7,8," becomes "7,8" and then "7,8,5"; with
                // no rows the result is just "5".
                if (strID.EndsWith(",")) strID = strID.Substring(0, strID.Length - 1);

                if (strID.Length > 0) strID = strID + "," + intSelectionID.ToString();
                else strID += intSelectionID.ToString();

                return strID;
            }
            catch (Exception sqlError)
            {
                // Any failure returns only the selection ID, so callers still receive a usable
                // one-item list.
                strErrMsg = sqlError.ToString();
                strErrType = "System";
                strID = intSelectionID.ToString();
                return strID;
            }
        }

        public DataTable FetchGridDataForOutlookSync(string strIDType, int intSelectionID, int intLogonUserID, bool boolTaskTableAlso)
        {
            // Selecting all columns for the given staff. If the ID is not passed for checking it returns no records
            strSQL = "SELECT C.ID, C.MessageID, C.Subject, C.FromAddress,  C.ToAddress, C.CCAddress,C.BCCAddress,C.StartDate,"
            + "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = @SelectionID THEN "
            + " C.AssignToReadFlag ELSE C.ReadFlag END, C.Body,C.HasAttachment,C.Attachments,CT.Description as CallType "
            + "From Communication C "
            + "Left Join Staff S on C.StaffID = S.ID "
            + "Left Join Department D on S.DeptID = D.ID "
            + "Left Join CommType CT on C.CallTypeID = CT.ID "
            + "Where C.CommType = 'E-Mail' ";

            // For outgoing mail only records with status Sent are synced
            if (strDirection.Trim() == "Out")
                strSQL += "and C.Status='Sent' ";

            // In this function the only selection is made with the StaffID.
            // Either the person should be the creator or the person should be the assignee. 
            // If it is assignee then StaffID should be different from AssignToID
            strSQL = strSQL + "and C.Direction = @Direction and  ((C.StaffID = @SelectionID ) " +
                "or (C.AssignToID = @SelectionID and C.StaffId<>C.AssignToID and C.AssignToID<>0 )) ";
            // After trimming, a query ending in "and" has those three characters cut off; the
            // clauses built above end in ")", so they pass unchanged.
            DataTable dtbl = new DataTable();
            strSQL = strSQL.Trim();
            int iLength = strSQL.Length;
            if (strSQL.Substring(iLength - 3, 3) == "and")
                strSQL = strSQL.Substring(0, strSQL.Length - 3);
            try
            {
                SqlDataAdapter dsCommand = new SqlDataAdapter();
                // Fill opens a closed connection itself and closes it again afterwards, so
                // starting closed leaves the shared connection closed when done.
                if (objConnection.State != ConnectionState.Closed) objConnection.Close();
                dsCommand.SelectCommand = new SqlCommand(strSQL, objConnection);
                dsCommand.SelectCommand.Parameters.Add(new SqlParameter("@SelectionID", SqlDbType.Int));
                dsCommand.SelectCommand.Parameters["@SelectionID"].Value = intSelectionID;
                dsCommand.SelectCommand.Parameters.Add(new SqlParameter("@Direction", SqlDbType.NVarChar));
                dsCommand.SelectCommand.Parameters["@Direction"].Value = strDirection.Trim();

                dsCommand.Fill(dtbl);
                
            }
            catch (SqlException sqlError)
            {
                // Only SqlException is caught here: the message is shown to the user and the empty
                // or partly filled table is still returned, while other exception types reach the
                // caller.
                strErrMsg = sqlError.Message.ToString();
                MessageBox.Show(strErrMsg);
                strErrType = "System";
            }
            return dtbl;


        }
    }
}
