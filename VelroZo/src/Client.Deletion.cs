/*
 * Decides whether a client and its dependent rows may be deleted, and deletes them through the
 * shared connection sqlConn. IsClientDeletable and IsCurrencyChangeable count referencing rows
 * with one query per table. The Prepare methods read a client's jobs or recurring jobs, or one
 * record's contacts, into a DataTable, then mark each linked name or address "Yes" or "No" from
 * IsNameDeletable and IsAddressDeletable. DeleteJobs, DeleteRecJobs, DeleteContacts and
 * DeleteClient then remove those rows and the "Yes"-marked names and addresses, each within its
 * own SqlTransaction, committing on success and rolling back on an exception. Each method closes
 * sqlConn if it is open, reopens it and replaces the shared sqlComm, and failures come back as a
 * bool with the text in ErrorMsg or strErrMsg rather than as an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class Client	{

		/// <summary>
		/// Returns true only when no table below references client iClientID. The checks run in a
		/// fixed order: WIP, JOURNAL, WORKSCHEDULE, child clients, receipts, payments, transfers
		/// both ways, then Workflow. The first match sets ErrorMsg and returns false. strProspect
		/// is the word GetClientProspectType returns for this client and only shapes the message.
		/// IsClientExists also returns true when its query throws, so a database error is reported
		/// here as an existing transaction, and this message replaces the exception text it stored.
		/// </summary>
		public bool IsClientDeletable(int iClientID)
		{
			string strProspect = GetClientProspectType(iClientID);
			if (IsClientExists("WIP", "ClientID", iClientID)) {
				ErrorMsg = "Transaction already exists for this " + strProspect + ", cannot delete";
				return false;
			}

			if (IsClientExists("JOURNAL", "ClientID", iClientID)) {
				ErrorMsg = "Transaction already exists for this " + strProspect + ", cannot delete";
				return false;
			}

			if (IsClientExists("WORKSCHEDULE", "ClientID", iClientID)) {
				ErrorMsg = "Transaction already exists for this " + strProspect + ", cannot delete";
				return false;
			}

			// A client counts as a group when other clients name it as their ParentID.
			// IsClientExists leaves out a row that is its own parent, so a standalone client whose
			// ParentID equals its ID does not block its own deletion.
			if (IsClientExists("CLIENT", "ParentID", iClientID)) {
				ErrorMsg = "This " + strProspect + " has been defined as a Group \nfor one of more Clients, cannot delete";
				return false;
			}

			if (IsClientExists("ClientReceipt", "ClientID", iClientID)) {
				ErrorMsg = "Transaction already exists for this " + strProspect + ", cannot delete";
				return false;
			}

			if (IsClientExists("ClientPayments", "ClientID", iClientID)) {
				ErrorMsg = "Transaction already exists for this " + strProspect + ", cannot delete";
				return false;
			}

			// Transfers are checked on both the sending and the receiving side, so a client that
			// only received a transfer is blocked just like a sender.
			if (IsClientExists("ClientTransfers", "FromClientID", iClientID)) {
				ErrorMsg = "Transaction already exists for this " + strProspect + ", cannot delete";
				return false;
			}

			if (IsClientExists("ClientTransfers", "ToClientID", iClientID)) {
				ErrorMsg = "Transaction already exists for this " + strProspect + ", cannot delete";
				return false;
			}

			if (IsClientExists("Workflow", "ClientID", iClientID)) {
				ErrorMsg = "Workflow already exists for this " + strProspect + ", cannot delete";
				return false;
			}

			return true;

		}	// IsClientDeletable

		private bool IsClientExists(string strTableName, string strFieldName, int intClntID)
		{
			int intCntReference  = 0;

			strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " + strFieldName + " = @ClntID ";
			// For ParentID, a client that is its own parent is excluded. Example: with intClntID
			// 7, a row with ID 7 and ParentID 7 is not counted, but a row with ID 9 and ParentID 7
			// is, giving a count of 1 and a result of true.
			if (strFieldName == "ParentID")
				strSQL = strSQL + "And ID <> ParentID ";

			try{
				sqlComm = new SqlCommand(strSQL, sqlConn);
				// State 0 is ConnectionState.Closed, so any other state is closed first and the
				// Open below starts from a closed connection.
				if (sqlComm.Connection.State != 0)
					sqlComm.Connection.Close();

				AddIntParameter(sqlComm, "@ClntID", intClntID);

				sqlComm.Connection.Open();
				oReader = sqlComm.ExecuteReader();
				// COUNT returns one row, and the loop keeps its value; if no row comes back, the
				// count stays 0 and the result is false.
				while (oReader.Read()) {
					intCntReference = Convert.ToInt32(oReader["RECCOUNT"].ToString());
				}
				oReader.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

				if (intCntReference > 0)
					return true;
				else
					return false;

			}
			catch (Exception objException) {
				// On any failure it records the exception text and returns true, so the client is
				// treated as referenced and deletion is refused rather than allowed.
				sqlComm.Connection.Close();
				ErrorMsg = objException.ToString();
                return true;
			}
		}	// IsClientExists

		/// <summary>
		/// Returns true only when no Journal row has ClientID intClntID. Example: two journal rows
		/// give RecCount 2 and a result of false. A query error stores the exception in ErrorMsg
		/// and also returns false, so the currency stays locked.
		/// </summary>
		public bool IsCurrencyChangeable(int intClntID)
		{
			int intCntReference  = 0;
			strSQL = "Select Count(ID) as RecCount from Journal where ClientID = @ClntID ";

			try {
				sqlComm = new SqlCommand(strSQL, sqlConn);
				if (sqlComm.Connection.State != 0)
					sqlComm.Connection.Close();

				AddIntParameter(sqlComm, "@ClntID", intClntID);

				sqlComm.Connection.Open();
				oReader = sqlComm.ExecuteReader();

				while (oReader.Read()) {
					intCntReference = Convert.ToInt32(oReader["RecCount"].ToString());
				}
				oReader.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

				if (intCntReference > 0)
					return false;
				else
					return true;

			}
			catch (Exception objException){
				sqlComm.Connection.Close();
				ErrorMsg = objException.ToString();
				return false;
			}
		}	// IsCurrencyChangeable

		/// <summary>
		/// Deletes every job of the client held in the ID field, each job's contacts, and the job
		/// addresses that PrepareJobDelete marked "Yes". An empty job list returns true without
		/// opening a transaction. If any job or address delete throws, those deletes are rolled
		/// back, strErrMsg gets the text and the result is false.
		/// </summary>
		private bool DeleteJobs()
		{
			DataTable dtblJobs = PrepareJobDelete();
			if (dtblJobs == null)
				return true;
			if (dtblJobs.Rows.Count == 0)
				return true;

			// Delete Contacts of each Job
			foreach (DataRow dr in dtblJobs.Rows) {
				// Each DeleteContacts call runs and commits its own transaction and replaces
				// sqlComm and sqlTran. That is why the job command and transaction are created
				// only after this loop. Contacts removed here stay removed even if the job
				// transaction below rolls back.
				DeleteContacts("Job", SetIntegerValue(dr["ID"]));
			}

			if (sqlConn.State == ConnectionState.Open)
				sqlConn.Close();
			sqlConn.Open();

			sqlTran = sqlConn.BeginTransaction();
			sqlComm = new SqlCommand();
			// Every statement below reuses this one command bound to sqlTran; SqlClient requires a
			// command on a connection with a pending transaction to carry that transaction.
			sqlComm.Transaction = sqlTran;
			sqlComm.Connection = sqlConn;

			try {
				foreach (DataRow dr in dtblJobs.Rows) {
					// Delete Job from Job
					sqlComm.CommandText = "DELETE FROM JOB WHERE ID = @ID";
			
					// The same command is reused for each statement, so its parameters are cleared
					// after each execute, leaving @ID as the only parameter for the next
					// statement.
					AddIntParameter (sqlComm, "@ID", SetIntegerValue(dr["ID"]));
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();

					// Delete related Address
					if (dr["DelAddr1"].ToString() == "Yes"){
						// Only a "Yes" flag deletes the address. "No" means another record still
						// uses it, and "" means the job had no address in that slot.
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter (sqlComm, "@ID", SetIntegerValue(dr["AddrID1"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
					if (dr["DelAddr2"].ToString() == "Yes"){
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter (sqlComm, "@ID", SetIntegerValue(dr["AddrID2"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
					if (dr["DelAddr3"].ToString() == "Yes"){
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter (sqlComm, "@ID", SetIntegerValue(dr["AddrID3"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
				}

				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();

				return true;
			}
			catch (Exception objException)
			{
				strErrMsg = objException.ToString();
				sqlTran.Rollback();
				sqlConn.Close();
				sqlComm.Dispose();

				return false;
			}
		}	// DeleteJobs

		/// <summary>
		/// Builds a table of the client's jobs, taking the client ID from the ID field, with each
		/// job's three address IDs and one DelAddr flag per slot. Values are read as strings, so a
		/// NULL address column becomes "" through DBNull.ToString. If the query throws, ErrorMsg
		/// gets the text and the method continues with whatever rows were read, possibly none.
		/// </summary>
		private DataTable PrepareJobDelete()
		{
			DataTable dtblJobs = new DataTable();
			string strSQL = "SELECT J.ID, J.AddrID1, J.AddrID2, J.AddrID3 "
						  + "FROM Job J WHERE J.ClientID = @ClientID "
						  + "Order By J.ID";
			int intAddrID = 0;

			try{
				sqlComm = new SqlCommand(strSQL, sqlConn);
				if (sqlComm.Connection.State != 0)
					sqlComm.Connection.Close();

				sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				sqlComm.Parameters["@ClientID"].Value = ID;

				sqlComm.Connection.Open();
				oReader = sqlComm.ExecuteReader();

				// ID is typed Int32 while row values are passed as strings; DataTable converts a
				// value such as "15" to 15 on Rows.Add.
				dtblJobs.Columns.Add("ID", Type.GetType("System.Int32"));
				dtblJobs.Columns.Add("AddrID1", Type.GetType("System.String"));
				dtblJobs.Columns.Add("AddrID2", Type.GetType("System.String"));
				dtblJobs.Columns.Add("AddrID3", Type.GetType("System.String"));
				dtblJobs.Columns.Add("DelAddr1", Type.GetType("System.String"));
				dtblJobs.Columns.Add("DelAddr2", Type.GetType("System.String"));
				dtblJobs.Columns.Add("DelAddr3", Type.GetType("System.String"));

				while (oReader.Read()) {
					dtblJobs.Rows.Add(new object[]{
						oReader["ID"].ToString(),
						oReader["AddrID1"].ToString(),
						oReader["AddrID2"].ToString(),
						oReader["AddrID3"].ToString(),
						"", "", ""});
				}
				
				oReader.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

			}
			catch (Exception objException) {
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				ErrorMsg = objException.ToString();
			}

			// prepare address information
			if (dtblJobs.Rows.Count == 0)
				return dtblJobs;

			intAddrID = 0;			
			// Each slot with a positive ID is flagged from IsAddressDeletable with the "Job"
			// option, which allows deletion of an address used by this one job alone. Example:
			// AddrID1 "" gives SetIntegerValue 0, so DelAddr1 stays "" and DeleteJobs skips that
			// slot.
			foreach(DataRow dr in dtblJobs.Rows) {
				intAddrID = SetIntegerValue(dr["AddrID1"]);
				if (intAddrID > 0) {
					if (IsAddressDeletable("Job", intAddrID))
						dr["DelAddr1"] = "Yes";
					else
						dr["DelAddr1"] = "No";
				}
				
				intAddrID = SetIntegerValue(dr["AddrID2"]);
				if (intAddrID > 0) {
					if (IsAddressDeletable("Job", intAddrID))
						dr["DelAddr2"] = "Yes";
					else
						dr["DelAddr2"] = "No";
				}
					
				intAddrID = SetIntegerValue(dr["AddrID3"]);
				if (intAddrID > 0) {
					if (IsAddressDeletable("Job", intAddrID))
						dr["DelAddr3"] = "Yes";
					else
						dr["DelAddr3"] = "No";
				}
				// AcceptChanges marks the flag edits as unchanged; it runs once per row, and each
				// call covers the whole table.
				dtblJobs.AcceptChanges();
			}
			return dtblJobs;

		}	// PrepareJobDelete

		/// <summary>
		/// Follows the same steps as DeleteJobs for the client's RecurringJob rows, using the flags
		/// from PrepareRecJobDelete. Contacts are not touched here. An empty list returns true; a
		/// failed delete rolls back and returns false with strErrMsg set.
		/// </summary>
		private bool DeleteRecJobs()
		{
			DataTable dtblJobs = PrepareRecJobDelete();
			if (dtblJobs == null)
				return true;
			if (dtblJobs.Rows.Count == 0)
				return true;

			if (sqlConn.State == ConnectionState.Open)
				sqlConn.Close();
			sqlConn.Open();

			sqlTran = sqlConn.BeginTransaction();
			sqlComm = new SqlCommand();
			sqlComm.Transaction = sqlTran;
			sqlComm.Connection = sqlConn;

			try {
				foreach (DataRow dr in dtblJobs.Rows) {
					// Delete Job from RecurringJob
					sqlComm.CommandText = "DELETE FROM RECURRINGJOB WHERE ID = @ID";
					AddIntParameter (sqlComm, "@ID", SetIntegerValue(dr["ID"]));
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();

					// Delete related Address
					if (dr["DelAddr1"].ToString() == "Yes"){
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter (sqlComm, "@ID", SetIntegerValue(dr["AddrID1"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
					if (dr["DelAddr2"].ToString() == "Yes"){
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["AddrID2"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
					if (dr["DelAddr3"].ToString() == "Yes"){
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["AddrID3"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
				}

				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();

				return true;
			}
			catch (Exception objException)
			{
				strErrMsg = objException.ToString();
				sqlTran.Rollback();
				sqlConn.Close();
				sqlComm.Dispose();

				return false;
			}
		}	// DeleteRecJobs

		/// <summary>
		/// Mirrors PrepareJobDelete over RecurringJob, asking IsAddressDeletable with the
		/// "RecurringJob" option, so an address counts as free when only one recurring job refers
		/// to it.
		/// </summary>
		private DataTable PrepareRecJobDelete()
		{
			DataTable dtblJobs = new DataTable();
			string strSQL = "SELECT J.ID, J.AddrID1, J.AddrID2, J.AddrID3 "
						  + "FROM RecurringJob J WHERE J.ClientID = @ClientID "
						  + "Order By J.ID";
			int intAddrID = 0;

			try{
				sqlComm = new SqlCommand(strSQL, sqlConn);
				if (sqlComm.Connection.State != 0)
					sqlComm.Connection.Close();

				sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				sqlComm.Parameters["@ClientID"].Value = ID;

				sqlComm.Connection.Open();
				oReader = sqlComm.ExecuteReader();

				dtblJobs.Columns.Add("ID", Type.GetType("System.Int32"));
				dtblJobs.Columns.Add("AddrID1", Type.GetType("System.String"));
				dtblJobs.Columns.Add("AddrID2", Type.GetType("System.String"));
				dtblJobs.Columns.Add("AddrID3", Type.GetType("System.String"));
				dtblJobs.Columns.Add("DelAddr1", Type.GetType("System.String"));
				dtblJobs.Columns.Add("DelAddr2", Type.GetType("System.String"));
				dtblJobs.Columns.Add("DelAddr3", Type.GetType("System.String"));

				while (oReader.Read()) {
					dtblJobs.Rows.Add(new object[]{
											oReader["ID"].ToString(),
											oReader["AddrID1"].ToString(),
											oReader["AddrID2"].ToString(),
											oReader["AddrID3"].ToString(),
											"", "", ""});
				}
				
				oReader.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

			}
			catch (Exception objException) {
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				ErrorMsg = objException.ToString();
			}

			// prepare address information
			if (dtblJobs.Rows.Count == 0)
				return dtblJobs;

			intAddrID = 0;			
			foreach(DataRow dr in dtblJobs.Rows) {
				intAddrID = SetIntegerValue(dr["AddrID1"]);
				if (intAddrID > 0) {
					if (IsAddressDeletable("RecurringJob", intAddrID))
						dr["DelAddr1"] = "Yes";
					else
						dr["DelAddr1"] = "No";
				}
				
				intAddrID = SetIntegerValue(dr["AddrID2"]);
				if (intAddrID > 0) {
					if (IsAddressDeletable("RecurringJob", intAddrID))
						dr["DelAddr2"] = "Yes";
					else
						dr["DelAddr2"] = "No";
				}
					
				intAddrID = SetIntegerValue(dr["AddrID3"]);
				if (intAddrID > 0) {
					if (IsAddressDeletable("RecurringJob", intAddrID))
						dr["DelAddr3"] = "Yes";
					else
						dr["DelAddr3"] = "No";
				}
				dtblJobs.AcceptChanges();
			}
			return dtblJobs;

		}	// PrepareRecJobDelete

		/// <summary>
		/// Deletes the Contact rows whose RefID is intRefID and whose Type is strSource, plus each
		/// contact's name and addresses marked "Yes" by PrepareContactDelete, all in one
		/// transaction. DeleteJobs passes "Job" and a job ID. If there are no matching contacts, it
		/// returns true without opening a transaction. A failed delete rolls back every delete of
		/// this call and returns false with strErrMsg set.
		/// </summary>
		private bool DeleteContacts(string strSource, int intRefID)
		{
			DataTable dtbl = PrepareContactDelete(strSource, intRefID);
			if (dtbl == null)
				return true;
			if (dtbl.Rows.Count == 0)
				return true;

			if (sqlConn.State == ConnectionState.Open)
				sqlConn.Close();
			sqlConn.Open();

			sqlTran = sqlConn.BeginTransaction();
			sqlComm = new SqlCommand();
			sqlComm.Transaction = sqlTran;
			sqlComm.Connection = sqlConn;

			try {
				foreach (DataRow dr in dtbl.Rows) {
					// Delete Contact from Contact
					sqlComm.CommandText = "DELETE FROM CONTACT WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["ID"]));
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();

					// Delete Name
					if (dr["DelName"].ToString() == "Yes"){
						// The name row is deleted only when IsNameDeletable approved it while
						// PrepareContactDelete built the table.
						sqlComm.CommandText = "DELETE FROM NAME WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["NameID"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
						
					// Delete related Address
					if (dr["DelAddr1"].ToString() == "Yes"){
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["AddrID1"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
					if (dr["DelAddr2"].ToString() == "Yes"){
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["AddrID2"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
					if (dr["DelAddr3"].ToString() == "Yes"){
						sqlComm.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
						AddIntParameter(sqlComm, "@ID", SetIntegerValue(dr["AddrID3"]));
						sqlComm.ExecuteNonQuery();
						sqlComm.Parameters.Clear();
					}
				}

				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();

				return true;
			}
			catch (Exception objException){
				strErrMsg = objException.ToString();
				sqlTran.Rollback();
				sqlConn.Close();
				sqlComm.Dispose();

				return false;
			}
		}	// DeleteContacts

		/// <summary>
		/// Reads the contacts attached to one record, where strSource must match the Type column
		/// and intRefID the RefID column. Each row carries its NameID and three address IDs, plus
		/// DelName and DelAddr flags that start as "". A NULL NameID or address ID reads as "" and
		/// converts to 0, so that slot stays unflagged and is skipped when deleting.
		/// </summary>
		private DataTable PrepareContactDelete(string strSource, int intRefID)
		{
			DataTable dtbl = new DataTable();
			string strSQL = "SELECT C.ID, C.NameID, C.AddrID1, C.AddrID2, C.AddrID3 "
						  + "FROM Contact C WHERE C.RefID = @RefID AND C.Type = @Type "
						  + "Order By C.ID";
			int intAddrID = 0;

			try{
				sqlComm = new SqlCommand(strSQL, sqlConn);
				if (sqlComm.Connection.State != 0)
					sqlComm.Connection.Close();

				sqlComm.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));
				sqlComm.Parameters["@RefID"].Value = intRefID;
				sqlComm.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar));
				// @Type is VarChar and holds the record kind, such as "Job", which is compared
				// with Contact.Type.
				sqlComm.Parameters["@Type"].Value = strSource;

				sqlComm.Connection.Open();
				oReader = sqlComm.ExecuteReader();

				dtbl.Columns.Add("ID", Type.GetType("System.Int32"));
				dtbl.Columns.Add("NameID", Type.GetType("System.String"));
				dtbl.Columns.Add("AddrID1", Type.GetType("System.String"));
				dtbl.Columns.Add("AddrID2", Type.GetType("System.String"));
				dtbl.Columns.Add("AddrID3", Type.GetType("System.String"));
				dtbl.Columns.Add("DelName", Type.GetType("System.String"));
				dtbl.Columns.Add("DelAddr1", Type.GetType("System.String"));
				dtbl.Columns.Add("DelAddr2", Type.GetType("System.String"));
				dtbl.Columns.Add("DelAddr3", Type.GetType("System.String"));

				while (oReader.Read()) {
					dtbl.Rows.Add(new object[]{
						oReader["ID"].ToString(),
						oReader["NameID"].ToString(),
						oReader["AddrID1"].ToString(),
						oReader["AddrID2"].ToString(),
						oReader["AddrID3"].ToString(),
						"", "", "", ""});
				}
				
				oReader.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

			}
			catch (Exception objException) {
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				ErrorMsg = objException.ToString();
			}

			// prepare Name, address information
			if (dtbl.Rows.Count == 0)
				return dtbl;

			intAddrID = 0;			
			foreach(DataRow dr in dtbl.Rows) {
				// intAddrID is reused here for the name ID; a positive NameID is checked with
				// IsNameDeletable under the "Contact" option.
				intAddrID = SetIntegerValue(dr["NameID"]);
				if (intAddrID > 0) {
					if (IsNameDeletable("Contact", intAddrID))
						dr["DelName"] = "Yes";
					else
						dr["DelName"] = "No";
				}

				// Addresses are checked with the "Contact" option. Example: an address shared by
				// two contacts gives a GetAddressCount of 2, so its flag becomes "No".
				intAddrID = SetIntegerValue(dr["AddrID1"]);
				if (intAddrID > 0) {
					if (IsAddressDeletable("Contact", intAddrID))
						dr["DelAddr1"] = "Yes";
					else
						dr["DelAddr1"] = "No";
				}
				
				intAddrID = SetIntegerValue(dr["AddrID2"]);
				if (intAddrID > 0) {
					if (IsAddressDeletable("Contact", intAddrID))
						dr["DelAddr2"] = "Yes";
					else
						dr["DelAddr2"] = "No";
				}
					
				intAddrID = SetIntegerValue(dr["AddrID3"]);
				if (intAddrID > 0) {
					if (IsAddressDeletable("Contact", intAddrID))
						dr["DelAddr3"] = "Yes";
					else
						dr["DelAddr3"] = "No";
				}
				dtbl.AcceptChanges();
			}
			return dtbl;

		}	// PrepareContactDelete

		/// <summary>
		/// Converts a cell value to int and returns 0 when conversion fails. Examples: "42" gives
		/// 42; "" throws FormatException inside and gives 0; DBNull gives 0 after an
		/// InvalidCastException; a value beyond the int range gives 0 after an OverflowException; a
		/// null reference converts to 0 directly.
		/// </summary>
		private int SetIntegerValue(object Val)
		{
			int Value = 0;
			try	{
				Value = Convert.ToInt32(Val);
			}
			catch
			{
			}
			return Value;
		}
	
		/// <summary>
		/// Deletes, in one transaction, the client in the ID field and its own rows: the Client
		/// row, ClientOtherInfo, links where it is master or child, SAPDataInfo, both deadline
		/// tables and its GDPRSettings. The name in NameID and the addresses in AddrID1 to AddrID6
		/// are deleted only when the matching flag is true, and the caller decides those flags.
		/// This method does not call IsClientDeletable.
		/// </summary>
		private bool DeleteClient(bool DelNameID, bool DelAddrID1, bool DelAddrID2, bool DelAddrID3, 
							bool DelAddrID4, bool DelAddrID5, bool DelAddrID6)
		{
			try{
				if (sqlConn.State == ConnectionState.Open)
					sqlConn.Close();
				sqlConn.Open();

				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				// Delete Client from Client
				sqlComm.CommandText = "DELETE FROM CLIENT WHERE ID = @ID"; 
				AddIntParameter(sqlComm, "@ID",ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// Delete Client from ClientOtherInfo
				sqlComm.CommandText = "DELETE FROM ClientOtherInfo WHERE ClientID = @ClientID"; 
				AddIntParameter(sqlComm, "@ClientID", ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// Delete related Name
				if(DelNameID){
					sqlComm.CommandText = "DELETE FROM Name WHERE ID = @ID";
					AddIntParameter (sqlComm, "@ID", NameID);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}

				// Delete related Address
				if(DelAddrID1){
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", AddrID1);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
				if(DelAddrID2){
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", AddrID2);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
				if(DelAddrID3){
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", AddrID3);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
				if(DelAddrID4){
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", AddrID4);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
				if(DelAddrID5){
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", AddrID5);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}
				if(DelAddrID6){
					sqlComm.CommandText = "DELETE FROM Address WHERE ID = @ID";
					AddIntParameter(sqlComm, "@ID", AddrID6);
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
				}

				// Delete Links
				sqlComm.CommandText = "DELETE FROM ClientLink WHERE MasterID = @ID OR ChildID = @ID";
				// A single @ID parameter fills both MasterID and ChildID, so links in either
				// direction are removed.
				AddIntParameter(sqlComm, "@ID", ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// Delete from SAPDataInfo
				sqlComm.CommandText = "DELETE FROM SAPDataInfo WHERE ClientID = @ID";
				AddIntParameter(sqlComm, "@ID", ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				sqlComm.CommandText = "DELETE FROM ClientDeadlineDateSetup WHERE ClientID = @ID";
				AddIntParameter(sqlComm, "@ID", ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = "DELETE FROM ClientDeadlineDates WHERE ClientID = @ID";
				AddIntParameter(sqlComm, "@ID", ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// Delete GDPR Info
				sqlComm.CommandText = "DELETE FROM GDPRSettings WHERE RefType='Client' and RefID = @ID";
				// RefType is fixed to 'Client', so GDPR rows of other record kinds that share the
				// same numeric RefID are left alone.
				AddIntParameter(sqlComm, "@ID", ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();

				return true;

			}
			catch (Exception objException) {
				strErrMsg = objException.ToString();
				// The guard skips Rollback when the exception came before BeginTransaction. In
				// that case sqlTran is either still null or a transaction an earlier call already
				// finished, and a finished SqlTransaction reports a null Connection.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();

				return false;
			}


		}	// DeleteClient

		/// <summary>
		/// Returns true when address intAddrID may be deleted on behalf of one record of kind
		/// strOption. Each owner table is checked in turn. A reference from a different kind
		/// refuses at once. A reference from the same kind refuses only when more than one row of
		/// that kind uses the address, the single allowed row being the caller's own. The first
		/// refusal sets ErrorMsg and returns false.
		/// </summary>
		private bool IsAddressDeletable(string strOption, int intAddrID)
		{
			// IsAddressExists reports true when its query fails, so for any kind other than
			// strOption a database error refuses deletion.
			if (IsAddressExists("Client", intAddrID))
			{
				if (strOption == "Client") {
					if (GetAddressCount("Client", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Clients, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Client, cannot delete";
					return false;
				}
			}

			// Staff rows are matched on AddrID1 and AddrID2 only, because IsAddressExists adds no
			// AddrID3 test for Staff.
			if (IsAddressExists("Staff", intAddrID)) {
				if (strOption == "Staff") {
					if (GetAddressCount("Staff", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Staff, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Staff, cannot delete";
					return false;
				}
			}

			if (IsAddressExists("Supplier", intAddrID)) {
				if (strOption == "Supplier") {
					if (GetAddressCount("Supplier", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Suppliers, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Supplier, cannot delete";
					return false;
				}
			}

			if (IsAddressExists("Job", intAddrID)) {
				if (strOption == "Job") {
					if (GetAddressCount("Job", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Jobs, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Job, cannot delete";
					return false;
				}
			}

			if (IsAddressExists("RecurringJob", intAddrID)) {
				if (strOption == "RecurringJob") {
					if (GetAddressCount("RecurringJob", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other RecurringJobs, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for RecurringJob, cannot delete";
					return false;
				}
			}

			if (IsAddressExists("Banker", intAddrID)) {
				if (strOption == "Banker") {
					if (GetAddressCount("Banker", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Bankers, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Banker, cannot delete";
					return false;
				}
			}

			if (IsAddressExists("Solicitor", intAddrID)) {
				if (strOption == "Solicitor") {
					if (GetAddressCount("Solicitor", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Solicitors, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Solicitor, cannot delete";
					return false;
				}
			}

			if (IsAddressExists("Office", intAddrID)) {
				if (strOption == "Office") {
					if (GetAddressCount("Office", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Offices, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Office, cannot delete";
					return false;
				}
			}

			if (IsAddressExists("TaxOffice", intAddrID)) {
				if (strOption == "TaxOffice") {
					if (GetAddressCount("TaxOffice", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Tax Offices, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Tax Office, cannot delete";
					return false;
				}
			}

			if (IsAddressExists("VATOffice", intAddrID)) {
				if (strOption == "VATOffice") {
					if (GetAddressCount("VATOffice", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other VAT Offices, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for VAT Office, cannot delete";
					return false;
				}
			}

			// Example: address 42 is used by one Job and one Contact, with option "Job". The Job
			// check sees a count of 1 and passes, then this Contact check refuses with the message
			// for another kind.
			if (IsAddressExists("Contact", intAddrID)) {
				if (strOption == "Contact") {
					if (GetAddressCount("Contact", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Contacts, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Contact, cannot delete";
					return false;
				}
			}

			if (IsAddressExists("Settings", intAddrID)) {
				if (strOption == "Settings") {
					if (GetAddressCount("Settings", intAddrID) > 1) {
						ErrorMsg = "Address already exists for other Settings, cannot delete";
						return false;
					}
				}
				else{
					ErrorMsg = "Address already exists for Settings, cannot delete";
					return false;
				}
			}

			return true;

		}	// IsAddressDeletable

		// Check Address existence in the given table
		private bool IsAddressExists(string strTableName, int intAddrID)
		{
			SqlDataReader oRead = null;
			int intCntRef = 0;
			string strSQL = "";
			// Every table is searched on AddrID1 and AddrID2. All tables except Staff add AddrID3,
			// and Client also adds AddrID4 to AddrID6. The table name is joined into the SQL text,
			// while the ID is bound as @AddressKey.
			strSQL = "SELECT COUNT(*) AS RECCOUNT from " + strTableName 
			+ " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
			if (strTableName != "Staff")
				strSQL = strSQL + " or AddrID3 = @AddressKey";

			if (strTableName == "Client")
				strSQL = strSQL + " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

			try{
				sqlComm = new SqlCommand(strSQL, sqlConn);
				if (sqlComm.Connection.State != 0)
					sqlComm.Connection.Close();

				sqlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
				sqlComm.Parameters["@AddressKey"].Value = intAddrID;

				sqlComm.Connection.Open();
				oRead = sqlComm.ExecuteReader();
				while (oRead.Read())
				{
					intCntRef = Convert.ToInt32(oRead["RECCOUNT"].ToString());
				}
				oRead.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

				// A row holding the address in two of its slots counts once, since COUNT(*) counts
				// rows, not slots.
				if (intCntRef > 0)
					return true;
				else
					return false;
			}
			catch (Exception objException) {
				ErrorMsg = objException.ToString();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				// A failed query returns true after storing the message, so the address is treated
				// as in use.
				return true;
			}
		}	// IsAddressExists

		// Get Address Count from table Name
		private int GetAddressCount(string strTableName, int intAddrID)
		{
			// Builds the same WHERE clause as IsAddressExists but returns the row count itself.
			// Example: two Client rows holding the address in any slot give 2, which makes
			// IsAddressDeletable refuse for the "Client" option. A query error stores the message
			// in ErrorMsg and returns 0.
			SqlDataReader oRead = null;
			int intCntRef = 0;
			string strSQL = "";
			strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName 
			+ " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
			if (strTableName != "Staff")
				strSQL = strSQL + " or AddrID3 = @AddressKey ";

			if (strTableName == "Client")
				strSQL = strSQL + " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

			try{
				sqlComm = new SqlCommand(strSQL, sqlConn);
				if (sqlComm.Connection.State != 0)
					sqlComm.Connection.Close();

				sqlComm.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
				sqlComm.Parameters["@AddressKey"].Value = intAddrID;

				sqlComm.Connection.Open();
				oRead = sqlComm.ExecuteReader();
				while (oRead.Read())
				{
					intCntRef = Convert.ToInt32(oRead["RECCOUNT"].ToString());
				}
				oRead.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

				return intCntRef;
			}
			catch (Exception objException) {
				ErrorMsg = objException.ToString();
				sqlComm.Connection.Close();
				sqlComm.Dispose();
				return 0;
			}
		}	// GetAddressCount

	}
}
