/*
 * Reads and writes rows of the AccessRight table and answers permission questions for staff,
 * through a SQL Server connection the caller supplies. The caller sets Connection and the key
 * properties (access group or staff id, section, option, function, access type) before each call.
 * Every method opens the connection itself, builds a parameterized command in the shared sqlComm
 * field, and on failure stores the exception text in ErrorMsg and returns a fallback value instead
 * of throwing. Writes go through UpdateInsertData, which counts matching rows and then hands off
 * to UpdateData or InsertData, each in its own transaction; UpdateReportAccessGroups repeats that
 * for every AccessGroup row. Most staff permission checks first copy the staff member's AccessType
 * from the Staff table into the AccessType property, then join AccessRight to Staff on either the
 * staff's group id or the staff id.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace RelateAdmin
{
	public class AccessRight
	{
		/// <summary>
		/// Key of a rights row. The permission queries join it to Staff.AccessGrpID when AccessType
		/// is "Group" and to Staff.ID otherwise, so it holds a group id or a staff id depending on
		/// the type.
		/// </summary>
		private int intAccessGroupID;
		private string strSectionName;
		private string strOptionName;
		private string strFunctionName;
		/// <summary>
		/// Ticked and CanView are kept as text ("Yes"/"No" in the checks below). FetchData turns
		/// them into booleans, and UpdateData treats an empty Ticked as "leave the column as it
		/// is".
		/// </summary>
		private string strTicked;
		private string strCanView;
		/// <summary>
		/// Defaults to "Group" in Initialize. HasPermission(int, bool),
		/// HasArchiveDocumentPermission, HasReportPermission and ShowReportName overwrite it from
		/// the Staff row.
		/// </summary>
		private string strAccessType;

		/// <summary>
		/// Supplied by the caller. Methods open it and close it again themselves, so its state
		/// between calls is not something callers can rely on.
		/// </summary>
		private SqlConnection sqlConn;
		/// <summary>
		/// Shared by every method. Each call builds a new command and stores it here, replacing the
		/// one from the previous call.
		/// </summary>
		private SqlCommand	sqlComm;
		/// <summary>
		/// Set only by InsertData and UpdateData. Catch blocks roll back only while it still has a
		/// Connection; SqlTransaction clears that after a commit or rollback, so a finished
		/// transaction is never rolled back twice.
		/// </summary>
		private SqlTransaction sqlTran;
		/// <summary>
		/// Receives the full exception text from any catch block. Only Initialize resets it to
		/// empty, so after a successful call it may still hold a message from an earlier failure.
		/// </summary>
		private string strErrMsg;


		#region "Properties"

		public int AccessGroupID
		{
			get { return intAccessGroupID; }
			set { intAccessGroupID = value; }
		}

		public string SectionName
		{
			get { return strSectionName; }
			set { strSectionName = value; }
		}

		public string OptionName
		{
			get { return strOptionName; }
			set { strOptionName = value; }
		}

		public string FunctionName
		{
			get { return strFunctionName; }
			set { strFunctionName = value; }
		}

		public string AccessType
		{
			get { return strAccessType; }
			set { strAccessType = value; }
		}

		public string Ticked
		{
			get { return strTicked; }
			set { strTicked = value; }
		}

		public string CanView
		{
			get { return strCanView; }
			set { strCanView = value; }
		}

		public SqlConnection Connection
		{
			get 
			{
				return sqlConn;
			}
			set 
			{
				sqlConn = value;
			}
		}

		public string ErrorMsg
		{
			get 
			{
				return strErrMsg;
			}
			set 
			{
				strErrMsg = value;
			}
		}

		#endregion

		/// <summary>
		/// Starts every field from the defaults in Initialize; Connection stays null until the
		/// caller assigns it, and every data method uses it without a null check.
		/// </summary>
		public AccessRight()
		{
			Initialize();
		}

		#region "Initialize Variables"

		/// <summary>
		/// AccessType starts as "Group", so the fetch, write and selection-criteria queries address
		/// group rows unless the caller changes it.
		/// </summary>
		private void Initialize()
		{
			AccessGroupID = 0;
			SectionName = "";
			OptionName = "";
			FunctionName = "";
			Ticked = "";
			CanView = "";
			AccessType = "Group";
			Connection = null;
			sqlComm = null;
			sqlTran = null;
			ErrorMsg = "";
		}

		#endregion

		#region "Fetch Data"

		/// <summary>
		/// Returns this group's rights for the current AccessType, sorted by SectionName and then
		/// OptionName; when boolOptionWise is true, only rows whose OptionName equals the
		/// OptionName property. On a SqlException it sets ErrorMsg and returns null, so callers
		/// must check for null. Other exception types are not caught here.
		/// </summary>
		public DataTable FetchData(Boolean boolOptionWise)
		{
			string strSelect;
			DataTable dtbl = null;
			SqlDataReader sqlReader = null;
			// Shows the wait cursor during the query; both the success path and the SqlException
			// path set it back to Default.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			strSelect = "Select AccessGroupID, SectionName, OptionName, FunctionName, Ticked, CanView FROM AccessRight WHERE AccessGroupID = @AccessGroupID AND AccessType = @AccessType ";
            // The OptionName filter here and its parameter below are guarded by the same flag and
            // must stay in step, or the command would reference a parameter that was never
            // declared.
            if (boolOptionWise)
            strSelect += " AND OptionName = @OptionName ";
            strSelect += "ORDER BY SectionName, OptionName";

			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.CommandText = strSelect;
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.Char));
				sqlComm.Parameters["@AccessType"].Value = AccessType;
				if (boolOptionWise)
				{
					sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.Char));
					sqlComm.Parameters["@OptionName"].Value = OptionName;
				}
				// Opens only when closed, unlike the write and permission methods, which always
				// close and reopen.
				if (Connection.State == ConnectionState.Closed)
				{
					Connection.Open();
				}

				sqlReader = sqlComm.ExecuteReader();
				
				// The result table types Ticked and CanView as Boolean even though the database
				// stores text; the loop below does the conversion.
				dtbl = new DataTable();
				dtbl.Columns.Add("AccessGroupID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("SectionName", System.Type.GetType("System.String"));
				dtbl.Columns.Add("OptionName", System.Type.GetType("System.String"));
				dtbl.Columns.Add("FunctionName", System.Type.GetType("System.String"));
				dtbl.Columns.Add("Ticked", System.Type.GetType("System.Boolean"));
				dtbl.Columns.Add("CanView", System.Type.GetType("System.Boolean"));

				Boolean boolTicked = false;
				Boolean boolCanView = false;
				while (sqlReader.Read())
				{
					// Only the exact text "Yes" becomes true. "No", "yes" (the comparison is
					// case-sensitive) or a NULL column (DBNull gives an empty string) all become
					// false.
					if (sqlReader["Ticked"].ToString() == "Yes")
						boolTicked = true;
					else
						boolTicked = false;
					if (sqlReader["CanView"].ToString() == "Yes")
						boolCanView = true;
					else
						boolCanView = false;
					dtbl.Rows.Add(new object[] {
												   Convert.ToInt32(sqlReader["AccessGroupID"]), 
												   Convert.ToString(sqlReader["SectionName"]),
												   Convert.ToString(sqlReader["OptionName"]),
												   Convert.ToString(sqlReader["FunctionName"]),
												   boolTicked,
												   boolCanView,
											   });
				}
				// The connection is closed once the rows are copied, so the returned table does
				// not depend on the reader or the connection.
				sqlReader.Close();
				Connection.Close();
				sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return dtbl;
			}
			catch(SqlException e)
			{
				// The partly filled table is disposed and null is returned, so a caller never gets
				// half a result.
				ErrorMsg= e.ToString();
				if (sqlReader != null) sqlReader.Close();
				if (dtbl != null) dtbl.Dispose();
				Connection.Close();
				sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return null;
			}
			finally
			{

			}
		}

		#endregion

		#region "Insert Data"

		/// <summary>
		/// Inserts one row from the current property values inside its own transaction and returns
		/// true on commit. Ticked and CanView are written as given, so callers pass the same
		/// "Yes"/"No" text the checks compare against.
		/// </summary>
		public bool InsertData()
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Closing first rolls back any pending transaction on the connection and also
				// closes any reader still open on it. UpdateInsertData depends on this: its count
				// reader is still open when it calls this method.
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.Transaction= sqlTran;

				string strInsert = "INSERT INTO AccessRight (AccessGroupID, ";
				strInsert += "SectionName, OptionName, FunctionName, Ticked, CanView, AccessType) ";
				strInsert += "Values (@AccessGroupID, @SectionName, @OptionName, @FunctionName, @Ticked, @CanView, @AccessType) ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strInsert;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = SectionName;

				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = OptionName;

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;

				sqlComm.Parameters.Add(new SqlParameter("@Ticked", SqlDbType.VarChar));
				sqlComm.Parameters["@Ticked"].Value = Ticked;

				sqlComm.Parameters.Add(new SqlParameter("@CanView", SqlDbType.VarChar));
				sqlComm.Parameters["@CanView"].Value = CanView;

				// The affected-row count is not checked. A successful statement is followed
				// straight by the commit.
				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
				Connection.Close();
				sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch(Exception e)
			{
				ErrorMsg = e.ToString();
				// On failure the transaction is rolled back if still active, the connection is
				// closed, and false is returned with the error text in ErrorMsg.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				Connection.Close();
				if (sqlComm != null) sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;
			}
		}
		#endregion

		#region "Update Data"

		public bool UpdateData()
		{
			string strUpdate;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Close and reopen for the same reason as in InsertData: a reader left open by the
				// caller would otherwise block this command.
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.Transaction= sqlTran;

				strUpdate = "UPDATE AccessRight SET ";
				// This check and the parameter block below use the same condition, so the SET
				// clause and the parameter list always agree.
				if (Ticked.Length > 0)
					strUpdate += "Ticked = @Ticked, ";
				strUpdate += "CanView = @CanView WHERE AccessGroupID = @AccessGroupID AND SectionName = @SectionName ";
				strUpdate += "AND OptionName = @OptionName AND FunctionName = @FunctionName AND AccessType = @AccessType";

				sqlComm.CommandText = strUpdate;

				if (Ticked.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@Ticked", SqlDbType.VarChar));
					sqlComm.Parameters["@Ticked"].Value = Ticked;
				}

				sqlComm.Parameters.Add(new SqlParameter("@CanView", SqlDbType.VarChar));
				sqlComm.Parameters["@CanView"].Value = CanView;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = SectionName;

				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = OptionName;

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;

				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
				sqlComm.Dispose();
				Connection.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch(Exception e)
			{
				ErrorMsg = e.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				Connection.Close();
				if (sqlComm != null) sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;
			}
		}
		#endregion

		#region "UpdateReportAccessGroups"

		/// <summary>
		/// Sets CanView for every row in AccessGroup to "Yes" if its ID is in the array and "No"
		/// otherwise, using the caller's SectionName, OptionName, FunctionName and AccessType.
		/// Example: groups 1, 2, 3 with array {2} give group 2 "Yes" and groups 1 and 3 "No". A
		/// null array gives "No" for every group. The return value is the result of the last
		/// group's upsert only, and false when there are no groups. intAccessGroupID, strTicked and
		/// strCanView are left holding the last group's values.
		/// </summary>
		public Boolean UpdateReportAccessGroups(int[] intArAccessGroupIDs)
		{
			SqlDataReader sqlReader;
			DataTable dtbl;

			string strSelect = "Select ID from AccessGroup ";

			Boolean boolFound = false;
			Boolean boolReturn = false;
			try
			{
				if (Connection.State == System.Data.ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				// All IDs are copied into a table before the loop. UpdateInsertData closes and
				// reopens this same connection, which also closes this reader, so the rows could
				// not be read while the loop runs.
				sqlComm = new SqlCommand(strSelect, Connection);
				sqlReader = sqlComm.ExecuteReader();
				dtbl = new DataTable();
				dtbl.Columns.Add("AccessGroupID", System.Type.GetType("System.Int32"));
				while (sqlReader.Read())
					dtbl.Rows.Add(new object[] {
												   Convert.ToInt32(sqlReader["ID"])
											   });
				int intRows = dtbl.Rows.Count;
				if (intRows > 0)
				{
					for (int i = 0; i < intRows; i++)
					{
						DataRow dr = dtbl.Rows[i];
						intAccessGroupID = Convert.ToInt32(dr["AccessGroupID"]);
						// Ticked is cleared here, but UpdateInsertData copies CanView into Ticked
						// before writing. In the end both columns get the same "Yes"/"No".
						strTicked = "";

						boolFound = false;
						if (intArAccessGroupIDs != null)
						{
							// Simple linear scan, so duplicate IDs in the array make no
							// difference.
							for (int j = 0; j < intArAccessGroupIDs.Length; j++)
							{
								if (intArAccessGroupIDs[j] == intAccessGroupID)
									boolFound = true;
							}
						}
						if (boolFound)
							strCanView = "Yes";
						else
							strCanView = "No";

						// Each group gets its own count query and its own transaction. A failure
						// for one group does not stop the loop.
						boolReturn = UpdateInsertData();

					}
				}
				sqlReader.Close();
				sqlComm.Dispose();
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();
				return false;
			}
			return boolReturn;
		}

		#endregion

		#region "Update or Insert Data"

		/// <summary>
		/// Upsert keyed on group id, section, option, function and access type. It counts the
		/// matching rows and calls UpdateData when the count is above zero, otherwise InsertData,
		/// and returns that method's result. Example: CanView "No" with no existing row inserts a
		/// row with Ticked "No" and CanView "No".
		/// </summary>
		public bool UpdateInsertData()
		{
			int intRecCount = 0;
			string strSelect;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;

				strSelect = "Select Count(*) as RecCount from AccessRight WHERE AccessGroupID = @AccessGroupID AND SectionName = @SectionName ";
				strSelect += "AND OptionName = @OptionName AND FunctionName = @FunctionName AND AccessType = @AccessType";

				sqlComm.CommandText = strSelect;
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = SectionName;
				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = OptionName;
				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;

				// The count reader is not closed here. The close-and-reopen at the start of
				// UpdateData or InsertData closes it before their commands run.
				SqlDataReader sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
					intRecCount = Convert.ToInt32(sqlRows["RecCount"]);

				// Ticked mirrors CanView, so both columns are written with the same value. Because
				// Ticked is then non-empty whenever CanView is, UpdateData also sets Ticked.
				Ticked = CanView;

				if (intRecCount > 0)
					return UpdateData();
				else
					return InsertData();
			}
			catch(Exception e)
			{
				ErrorMsg= e.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				Connection.Close();
				if (sqlComm != null) sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;
			}
			finally
			{

			}
			
		}

		#endregion

		#region "Check for permission to use the functions"

		/// <summary>
		/// Two phases. First it reads the staff member's AccessType into the AccessType property;
		/// if there is no Staff row, the property keeps its previous value. Then it reads CanView
		/// (boolCanView true) or Ticked for FunctionName, and for SectionName and OptionName when
		/// they are non-empty. The result starts as true, so a function with no rights row is
		/// allowed, except "Time Manager" and "Review Time Sheets", where no rows means false. Only
		/// the first row's value counts, and only the exact text "No" denies. Any exception returns
		/// false.
		/// </summary>
		public bool HasPermission(int intStaffID, bool boolCanView)
		{
			Boolean boolHasPermission = true;
			SqlDataReader sqlRows;

			string strSelect = "";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand("Select AccessType from Staff where ID = " + intStaffID.ToString(), Connection);

				sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
					AccessType = sqlRows["AccessType"].ToString();

				sqlRows.Close();
				sqlComm.Dispose();
				
			}
			catch(Exception ex)
			{
				strErrMsg= ex.ToString();
				return false;
			}
			
			// For "Group" staff the rights row is keyed by the staff's AccessGrpID. For any other
			// type it is keyed by the staff ID itself.
			if (boolCanView)
			{
				if (AccessType == "Group")
					strSelect = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";			 
				else
					strSelect = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";			 
			}
			else
			{
				if (AccessType == "Group")
					strSelect = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";			 
				else
					strSelect = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";			 
			}			
			// The WHERE on S.ID drops rows with no matching Staff, so the left join returns only
			// rights tied to this staff member.
			strSelect += "WHERE AR.FunctionName = @FunctionName and AR.AccessType = @AccessType and S.ID = @StaffID";

			// An empty SectionName or OptionName drops that filter, so several rows may match.
			// There is no ORDER BY, so which row is read first is up to the server.
			if (strSectionName.Length > 0)
				strSelect += " and AR.SectionName = @SectionName";

			if (strOptionName.Length > 0)
				strSelect += " and AR.OptionName = @OptionName";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand(strSelect, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = strAccessType;
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;

				if (strSectionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
					sqlComm.Parameters["@SectionName"].Value = SectionName;
				}

				if (strOptionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
					sqlComm.Parameters["@OptionName"].Value = OptionName;
				}

                sqlRows = sqlComm.ExecuteReader();

                // HasRows is checked before Read. For these two functions a missing row denies
                // access instead of the default allow.
                if (this.FunctionName == "Time Manager")
                {
                    if (!sqlRows.HasRows)
        				boolHasPermission = false;
                }

                if (this.FunctionName == "Review Time Sheets")
                {
                    if (!sqlRows.HasRows)
        				boolHasPermission = false;
                }

				// Example: group staff whose AccessGrpID is 4 and a group-4 row with CanView "No"
				// gives false. CanView "Yes", or no row at all for an ordinary function, gives
				// true.
				if (sqlRows.Read())
				{
					if (boolCanView)
					{
						if (sqlRows["CanView"].ToString() == "No")
							boolHasPermission = false;
					}
					else
					{
						if (sqlRows["Ticked"].ToString() == "No")
							boolHasPermission = false;
					}
				}

				sqlRows.Close();
				sqlComm.Dispose();
				return boolHasPermission;
			}
			catch(Exception e)
			{
				strErrMsg= e.ToString();
				return false;
			}
		}

		#endregion

		#region "Check for permission to use the functions based on AccessGroupID"

		/// <summary>
		/// Same check as the overload above, but keyed directly by the given group id. It does not
		/// read Staff, so the AccessType property is used as the caller left it. It has the same
		/// default-allow rule, and only the first row's exact "No" denies.
		/// </summary>
		public bool HasPermission(int intStaffID, bool boolCanView, int intAccessGroupID)
		{
			Boolean boolHasPermission = true;
			SqlDataReader sqlRows;

			string strSelect = "";
			
			// The column read later must match the one selected here: CanView when boolCanView is
			// true, Ticked otherwise.
			if (boolCanView)
				strSelect = "Select CanView FROM AccessRight Where AccessGroupID = @AccessGrpID and FunctionName = @FunctionName and AccessType = @AccessType";			 
			else
				strSelect = "Select Ticked FROM AccessRight Where AccessGroupID = @AccessGrpID and FunctionName = @FunctionName and AccessType = @AccessType";			

			if (strSectionName.Length > 0)
				strSelect += " and SectionName = @SectionName";

			if (strOptionName.Length > 0)
				strSelect += " and OptionName = @OptionName";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand(strSelect, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;
				sqlComm.Parameters.Add(new SqlParameter("@AccessGrpID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGrpID"].Value = intAccessGroupID;

				if (strSectionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
					sqlComm.Parameters["@SectionName"].Value = SectionName;
				}

				if (strOptionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
					sqlComm.Parameters["@OptionName"].Value = OptionName;
				}

				sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
				{
					if (boolCanView)
					{
						if (sqlRows["CanView"].ToString() == "No")
							boolHasPermission = false;
					}
					else
					{
						if (sqlRows["Ticked"].ToString() == "No")
							boolHasPermission = false;
					}
				}

				sqlRows.Close();
				sqlComm.Dispose();
				return boolHasPermission;
			}
			catch(Exception e)
			{
				strErrMsg= e.ToString();
				return false;
			}
		}
		#endregion

		#region "Check for permission to use archive documents"

		/// <summary>
		/// Same two-phase query as HasPermission(int, bool), with the default reversed. The result
		/// starts as false and becomes true only when the first row's column is exactly "Yes".
		/// Example: no row, "No" or "yes" all give false.
		/// </summary>
		public bool HasArchiveDocumentPermission(int intStaffID, bool boolCanView)
		{
			Boolean boolHasPermission = false;
			SqlDataReader sqlRows;

			string strSelect = "";
			
			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand("Select AccessType from Staff where ID = " + intStaffID.ToString(), Connection);

				sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
					AccessType = sqlRows["AccessType"].ToString();

				sqlRows.Close();
				sqlComm.Dispose();
				
			}
			catch(Exception ex)
			{
				strErrMsg= ex.ToString();
				return false;
			}

			// The join to Staff follows the same "Group"-versus-staff rule as HasPermission, using
			// the AccessType just read.
			if (boolCanView)
			{
				if (AccessType == "Group")
					strSelect = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";			 
				else
					strSelect = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";			 
			}
			else
			{
				if (AccessType == "Group")
					strSelect = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";			 
				else
					strSelect = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";			 
			}			
			strSelect += "WHERE AR.FunctionName = @FunctionName and AR.AccessType = @AccessType and S.ID = @StaffID";

			if (strSectionName.Length > 0)
				strSelect += " and AR.SectionName = @SectionName";

			if (strOptionName.Length > 0)
				strSelect += " and AR.OptionName = @OptionName";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand(strSelect, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = strAccessType;
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;

				if (strSectionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
					sqlComm.Parameters["@SectionName"].Value = SectionName;
				}

				if (strOptionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
					sqlComm.Parameters["@OptionName"].Value = OptionName;
				}

				sqlRows = sqlComm.ExecuteReader();

				if (this.FunctionName == "Time Manager")
				{
					if (!sqlRows.HasRows)
						boolHasPermission = false;
				}

				// Only the first row is examined. Later rows cannot grant access.
				if (sqlRows.Read())
				{
					if (boolCanView)
					{
						if (sqlRows["CanView"].ToString() == "Yes")
							boolHasPermission = true;
					}
					else
					{
						if (sqlRows["Ticked"].ToString() == "Yes")
							boolHasPermission = true;
					}
				}

				sqlRows.Close();
				sqlComm.Dispose();
				return boolHasPermission;
			}
			catch(Exception e)
			{
				strErrMsg= e.ToString();
				return false;
			}
		}


		#endregion


		#region "Check for permission to use the reports"

		/// <summary>
		/// Decides whether the staff member may open reports at all, from rows whose OptionName is
		/// 'Reports'. If no such row exists for the staff member, access is allowed. Otherwise it
		/// is allowed when at least one row has Ticked 'Yes' or CanView 'Yes'. Example: 5 report
		/// rows, none ticked, 2 viewable gives true. 5 rows all "No" gives false.
		/// </summary>
		public bool HasReportPermission(int intStaffID)
		{
			int intCanModifyRecords = 0;
			int intCanViewRecords = 0;
			Boolean boolCanViewReport = false;
			SqlDataReader sqlRows;

			string strSelect = "", strSelect1 = "";
			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand("Select AccessType from Staff where ID = " + intStaffID.ToString(), Connection);

				sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
					AccessType = sqlRows["AccessType"].ToString();

				sqlRows.Close();
				sqlComm.Dispose();
				
			}
			catch(Exception ex)
			{
				strErrMsg= ex.ToString();
				return false;
			}

			// Two queries are built together with the same join: strSelect counts ticked report
			// rows, strSelect1 counts all report rows.
			strSelect = "Select Count(AR.Ticked) as CanModifyCount ";
			strSelect1 = "Select Count(AR.AccessGroupID) as RecCount ";
			strSelect += "FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = ";
			strSelect1 += "FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = ";
			
			// The join target follows the AccessType read from Staff above, as in the other
			// permission checks.
			if (AccessType == "Group")
			{
				strSelect += "S.AccessGrpID ";
				strSelect1 += "S.AccessGrpID ";
			}
			else
			{
				strSelect += "S.ID ";
				strSelect1 += "S.ID ";
			}

			strSelect += "WHERE AR.Ticked = 'Yes' and AR.OptionName = 'Reports' and S.ID = @StaffID and AR.AccessType = @AccessType";
			strSelect1 += "WHERE AR.OptionName = 'Reports' and S.ID = @StaffID and AR.AccessType = @AccessType";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand(strSelect1, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;

				sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
					intCanViewRecords = Convert.ToInt32(sqlRows["RecCount"].ToString());

				sqlRows.Close();

				// No report rows configured for this staff member means report access is
				// unrestricted.
				if (intCanViewRecords == 0)
					return true;
				
				// The counter is reused for the CanView count below, so it is reset to keep the
				// total count from leaking into that test.
				intCanViewRecords = 0;

				sqlComm = new SqlCommand(strSelect, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;

				sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
					intCanModifyRecords = Convert.ToInt32(sqlRows["CanModifyCount"].ToString());

				sqlRows.Close();

				// A third count over the same rows, this time for CanView 'Yes'.
				strSelect = "Select Count(AR.CanView) as CanViewCount ";
				strSelect += "FROM AccessRight AR  Left Join Staff S on AR.AccessGroupID = ";
				if (AccessType == "Group")
					strSelect += "S.AccessGrpID ";
				else
					strSelect += "S.ID ";
				strSelect += "WHERE AR.CanView = 'Yes' and AR.OptionName = 'Reports' and S.ID = @StaffID and AR.AccessType = @AccessType";

				sqlComm = new SqlCommand(strSelect, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;

				sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
					intCanViewRecords = Convert.ToInt32(sqlRows["CanViewCount"].ToString());

				// Either count above zero is enough to grant access.
				if (intCanModifyRecords > 0 || intCanViewRecords > 0)
					boolCanViewReport = true;
				
				sqlRows.Close();
				sqlComm.Dispose();
				return boolCanViewReport;
			}
			catch(Exception e)
			{
				strErrMsg= e.ToString();
				return false;
			}
		}

		#endregion

		#region "Check whether a report name is to be displayed or not"

		/// <summary>
		/// Decides whether the report named by FunctionName is listed for the staff member. After
		/// reading AccessType from Staff, it fetches Ticked and CanView for that function under
		/// OptionName 'Reports'. It returns true if either value on the first row is exactly "Yes".
		/// No row gives false. SectionName is not used here.
		/// </summary>
		public bool ShowReportName(int intStaffID)
		{
			string strCanModifyRecords = "";
			string strCanViewRecords = "";
			Boolean boolShowReport = false;
			SqlDataReader sqlRows;

			string strSelect = "";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand("Select AccessType from Staff where ID = " + intStaffID.ToString(), Connection);

				sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
					AccessType = sqlRows["AccessType"].ToString();

				sqlRows.Close();
				sqlComm.Dispose();
				
			}
			catch(Exception ex)
			{
				strErrMsg= ex.ToString();
				return false;
			}

			strSelect = "Select AR.Ticked, AR.CanView ";
			strSelect += "FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = ";
			if (AccessType == "Group")
				strSelect += "S.AccessGrpID ";
			else
				strSelect += "S.ID ";
			strSelect += "WHERE AR.FunctionName = @FunctionName and AR.AccessType = @AccessType and AR.OptionName = 'Reports' and S.ID = @StaffID";
			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand(strSelect, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;

				sqlRows = sqlComm.ExecuteReader();

				if (sqlRows.Read())
				{
					strCanModifyRecords = sqlRows["Ticked"].ToString();
					strCanViewRecords = sqlRows["CanView"].ToString();
				}

				// Both strings stay empty when no row is read, so the result is false.
				if (strCanModifyRecords == "Yes" || strCanViewRecords == "Yes")
					boolShowReport = true;
				
				sqlRows.Close();
				sqlComm.Dispose();
				return boolShowReport;
			}
			catch(Exception e)
			{
				strErrMsg= e.ToString();
				return false;
			}
		}
		#endregion

		#region "Get selection criteria for data"

		/// <summary>
		/// Turns the first ticked FunctionName for this group, section, option and access type into
		/// a data-scope keyword. For example, "All Jobs in my Department" gives "Deptwise", "Just
		/// Me" gives "Staffwise", and "No Clients" gives "None". No row, an unlisted name, or a
		/// SqlException gives "All". Matching is exact and case-sensitive, so a name that differs
		/// only in case falls through to "All".
		/// </summary>
		public string GetSelectionCriteria()
		{
			string strSelCriteria = "All";
			string strFunctionName = "";
			string strSelect = "";

			SqlDataReader sqlReader = null;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			strSelect = "Select FunctionName ";
			strSelect += "FROM AccessRight ";
			strSelect += "WHERE AccessGroupID = @AccessGroupID and SectionName = @SectionName ";
			// With no ORDER BY, when several rows are ticked the server decides which FunctionName
			// is read first.
			strSelect += "and OptionName = @OptionName and AccessType = @AccessType and Ticked = 'Yes' ";

			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.CommandText = strSelect;
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = SectionName;
				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = OptionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;
				// The command is built before the connection is reopened. A command only needs an
				// open connection when it executes.
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				
				sqlReader = sqlComm.ExecuteReader();

				if (sqlReader.Read())
					strFunctionName = sqlReader["FunctionName"].ToString();

				if (strFunctionName == "All Staff" || strFunctionName == "All Clients" 
                    || strFunctionName == "All Jobs" || strFunctionName == "All Events/Tasks/Meetings")
					strSelCriteria = "All";
				else if (strFunctionName == "No Staff" || strFunctionName == "No Clients" 
                    || strFunctionName == "No jobs" || strFunctionName == "No Event/Task/Meeting")
					strSelCriteria = "None";
				else if (strFunctionName == "Just Me" || strFunctionName == "All Clients where I am the Lead Staff" 
                    || strFunctionName == "All Jobs where I am the Lead Staff" || strFunctionName == "Just My Events/Tasks/Meetings")
					strSelCriteria = "Staffwise";
				else if (strFunctionName == "All Staff where I am the Manager" || strFunctionName == "All Clients where I am the Manager" 
                    || strFunctionName == "All Jobs where I am the Manager" || strFunctionName == "All Events/Tasks/Meetings where I am the Manager")
					strSelCriteria = "Managerwise";
				else if (strFunctionName == "All Staff in my Department" || strFunctionName == "All Clients in my Department" 
                    || strFunctionName == "All Jobs in my Department" || strFunctionName == "All Events/Tasks/Meetings in my Department")
					strSelCriteria = "Deptwise";
				else if (strFunctionName == "All Staff where I am the Partner" || strFunctionName == "All Clients where I am the Partner" 
                    || strFunctionName == "All Jobs where I am the Partner" || strFunctionName == "All Events/Tasks/Meetings where I am the Partner")
					strSelCriteria = "Partnerwise";
				else if (strFunctionName == "All Staff in my Office" || strFunctionName == "All Clients in my Office" 
                    || strFunctionName == "All Jobs in my Office" || strFunctionName == "All Events/Tasks/Meetings in my Office")
					strSelCriteria = "Officewise";
                
                sqlReader.Close();
				Connection.Close();
				sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return strSelCriteria;
			}
			catch(SqlException e)
			{
				ErrorMsg= e.ToString();
				if (sqlReader != null) sqlReader.Close();
				Connection.Close();
				sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return "All";
			}
			finally
			{

			}
		}

		public string GetSelectionCriteria(string strReport)
		{
			string strSelCriteria = "All";
			string strFunctionName = "";
			string strSelect = "";

			SqlDataReader sqlReader = null;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			strSelect = "Select FunctionName ";
			strSelect += "FROM AccessRight ";
			strSelect += "WHERE AccessGroupID = @AccessGroupID and SectionName = @SectionName ";
			strSelect += "and OptionName = @OptionName and AccessType = @AccessType and Ticked = 'Yes' ";

			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.CommandText = strSelect;
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = SectionName;
				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = OptionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = AccessType;
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				
				sqlReader = sqlComm.ExecuteReader();

				if (sqlReader.Read())
					strFunctionName = sqlReader["FunctionName"].ToString();

				if (strFunctionName == "All Staff" || strFunctionName == "All Clients" 
                    || strFunctionName == "All Jobs" || strFunctionName == "All Events/Tasks/Meetings")
					strSelCriteria = "All";
				else if (strFunctionName == "No Staff" || strFunctionName == "No Clients" 
                    || strFunctionName == "No jobs" || strFunctionName == "No Event/Task/Meeting")
					strSelCriteria = "None";
				else if (strFunctionName == "Just Me" || strFunctionName == "Just My Events/Tasks/Meetings")
					strSelCriteria = "Staffwise";
				else if (strFunctionName == "All Clients where I am the Lead Staff" 
                    || strFunctionName == "All Jobs where I am the Lead Staff")
					strSelCriteria = "Leadstaffwise";
				else if (strFunctionName == "All Staff where I am the Manager" || strFunctionName == "All Clients where I am the Manager" 
                    || strFunctionName == "All Jobs where I am the Manager" || strFunctionName == "All Events/Tasks/Meetings where I am the Manager")
					strSelCriteria = "Managerwise";
				else if (strFunctionName == "All Staff in my Department" || strFunctionName == "All Clients in my Department" 
                    || strFunctionName == "All Jobs in my Department" || strFunctionName == "All Events/Tasks/Meetings in my Department")
					strSelCriteria = "Deptwise";
				else if (strFunctionName == "All Staff where I am the Partner" || strFunctionName == "All Clients where I am the Partner" 
                    || strFunctionName == "All Jobs where I am the Partner" || strFunctionName == "All Events/Tasks/Meetings where I am the Partner")
					strSelCriteria = "Partnerwise";
				else if (strFunctionName == "All Staff in my Office" || strFunctionName == "All Clients in my Office" 
                    || strFunctionName == "All Jobs in my Office" || strFunctionName == "All Events/Tasks/Meetings in my Office")
					strSelCriteria = "Officewise";

				sqlReader.Close();
				Connection.Close();
				sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return strSelCriteria;
			}
			catch(SqlException e)
			{
				ErrorMsg= e.ToString();
				if (sqlReader != null) sqlReader.Close();
				Connection.Close();
				sqlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return "All";
			}
			finally
			{

			}
		}

		#endregion

		#region "Get Report Access Groups for the given report name"

		/// <summary>
		/// Lists the Description of every access group with CanView 'Yes' for FunctionName, sorted
		/// and joined with commas. For example, rows "Admin" and "Partners" give "Admin,Partners".
		/// No rows gives "". The query has no AccessType filter. On an exception it returns
		/// whatever was built so far and sets ErrorMsg.
		/// </summary>
		public string GetReportAccessGroups()
		{
			string strAccessGroups = "";
			Boolean boolFound = false;

			SqlDataReader sqlReader;

			string strSelect = "Select AG.Description from AccessRight AR, AccessGroup AG where AR.AccessGroupID=AG.ID and AR.CanView = 'Yes' and AR.FunctionName = @FunctionName Order By Description";

			try
			{
				if (Connection.State == System.Data.ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand(strSelect, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;

				sqlReader = sqlComm.ExecuteReader();
				while (sqlReader.Read())
				{
					strAccessGroups += sqlReader["Description"].ToString() + ",";
					boolFound = true;
				}
				// Removes the trailing comma, but only when at least one name was appended; an
				// empty string is left as it is.
				if (boolFound)
					strAccessGroups = strAccessGroups.Substring(0, strAccessGroups.Length - 1);
				sqlReader.Close();
				sqlComm.Dispose();
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();
			}
			return strAccessGroups;
		}
		#endregion

		#region "Get Report Sources"

		/// <summary>
		/// Returns a one-column table of "group - report" names from ReportNames joined to
		/// ReportGroups, ordered by the group's PositionID. For example, group "Finance" and report
		/// "Aged Debtors" give "Finance - Aged Debtors". On an exception the table keeps the rows
		/// already read, or is empty.
		/// </summary>
		public DataTable GetReportSources()
		{
			DataTable dtbl = new DataTable();
			dtbl.Columns.Add("FunctionName",	System.Type.GetType("System.String"));
			try
			{
				if (Connection.State == System.Data.ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.CommandText = "SELECT G.Name +' - '+ N.Name AS FunctionName FROM ReportNames N INNER JOIN ReportGroups G ON N.GroupID = G.ID ORDER BY G.PositionID";

				dtbl.Rows.Clear();
				SqlDataReader sqlReader = sqlComm.ExecuteReader();

				while (sqlReader.Read())
				{
					// This local name hides the FunctionName property inside the loop; it holds
					// only the joined display text.
					string FunctionName = sqlReader["FunctionName"].ToString();


					dtbl.Rows.Add(new object[] {
												   FunctionName
											   });
				}

				sqlReader.Close();
				sqlComm.Dispose();
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();
				sqlComm.Dispose();
			}
			return dtbl;
		}

		#endregion

		#region "Check for access permissions"

		/// <summary>
		/// Returns {Ticked, CanView} as booleans for this group id, AccessType and FunctionName.
		/// Both start as true, so a missing row allows both. Each becomes false only when its
		/// column is exactly "No". Example: Ticked "Yes" and CanView "No" give {true, false}. Any
		/// exception gives {false, false} and sets ErrorMsg.
		/// </summary>
		public bool[] HasPermission()
		{
			bool[] boolArResult = new bool[2];
			
			SqlDataReader sqlReader = null;

			boolArResult[0] = true;
			boolArResult[1] = true;
			try
			{
				string strSelect = "Select Ticked, CanView FROM AccessRight WHERE AccessGroupID = @AccessGroupID AND AccessType = @AccessType AND FunctionName = @FunctionName";

				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				sqlComm = new SqlCommand(strSelect, Connection);
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				// AccessType and FunctionName are sent as Char parameters here, while most other
				// methods send them as VarChar.
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.Char));
				sqlComm.Parameters["@AccessType"].Value = AccessType;
				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.Char));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;

				sqlReader = sqlComm.ExecuteReader();

				if (sqlReader.Read())
				{
					if (sqlReader["Ticked"].ToString() == "No")
						boolArResult[0] = false;
					else
						boolArResult[0] = true;

					if (sqlReader["CanView"].ToString() == "No")
						boolArResult[1] = false;
					else
						boolArResult[1] = true;
				}

				sqlReader.Close();
				sqlComm.Dispose();
				Connection.Close();
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();
				boolArResult[0] = false;
				boolArResult[1] = false;
			}
			return boolArResult;
		}
		#endregion
	}
}
