/*
 * Reads and writes rows of the AccessRight table and answers permission questions for staff
 * members. Each row is keyed by access group id, section, option, function name and access type,
 * and its Ticked and CanView columns hold "Yes" or "No" text. Callers set the properties and the
 * Connection, then call a method; each method builds parameterised SQL from the current property
 * values, opens the shared connection itself, and on failure returns false, null or a default
 * while putting the exception text in ErrorMsg. UpdateReportAccessGroups calls UpdateInsertData
 * once per access group, and UpdateInsertData counts matching rows to choose between UpdateData
 * and InsertData. The staff-based permission checks first read the staff member's AccessType,
 * which decides how AccessRight rows are joined to the Staff table.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;

#endregion

namespace RelateAdmin
{
	/// <summary>
	/// Handles all data related to the AccessRight tables in the database.
	/// </summary>
	public class AccessRight
	{
		/// <summary>
		/// Key of the AccessRight row. The staff-based checks join this column to Staff.AccessGrpID
		/// when AccessType is "Group" and to Staff.ID otherwise, so the meaning of the number
		/// depends on AccessType.
		/// </summary>
		private int intAccessGroupID;
		private String strSectionName;
		private String strOptionName;
		private String strFunctionName;
		/// <summary>
		/// Ticked and CanView keep the raw column text; the read methods treat only exact "Yes" or
		/// "No" as meaningful.
		/// </summary>
		private String strTicked;
		private String strCanView;
		/// <summary>
		/// Filters every AccessRight query. HasPermission(int, bool), HasArchiveDocumentPermission,
		/// HasReportPermission and ShowReportName overwrite it with the staff row's value, and that
		/// value then remains for later calls on the same instance.
		/// </summary>
		private string strAccessType;
		/// <summary>
		/// Set by the caller and shared by every method; the methods open and close it themselves,
		/// so it should not be expected to stay open between calls.
		/// </summary>
		private SqlConnection sqlConn;
		/// <summary>
		/// Replaced by each method with a new command, so only the most recent command is held
		/// here.
		/// </summary>
		private SqlCommand sqlComm;
		/// <summary>
		/// Holds the last transaction begun by InsertData or UpdateData. The catch blocks roll it
		/// back only while its Connection is not null, which is no longer the case once it has been
		/// committed or rolled back.
		/// </summary>
		private SqlTransaction sqlTran;
		/// <summary>
		/// Receives the exception text when a method fails, because the methods report failure only
		/// through their return values.
		/// </summary>
		private String strErrMsg;

		/// <summary>
		/// Update AccessGroupID
		/// </summary>
		public int AccessGroupID
		{
			get
			{
				return intAccessGroupID;
			}
			set
			{
				intAccessGroupID = value;
			}
		}
				
		/// <summary>
		/// Update SectionName
		/// </summary>
		public String SectionName
		{
			get
			{
				return strSectionName;
			}
			set
			{
				strSectionName = value;
			}
		}

		/// <summary>
		/// Update OptionName
		/// </summary>
		public String OptionName
		{
			get
			{
				return strOptionName;
			}
			set
			{
				strOptionName = value;
			}
		}

		/// <summary>
		/// Update FunctionName
		/// </summary>
		public String FunctionName
		{
			get
			{
				return strFunctionName;
			}
			set
			{
				strFunctionName = value;
			}
		}

		/// <summary>
		/// Update AccessType
		/// </summary>
		public string AccessType
		{
			get
			{
				return strAccessType;
			}
			set
			{
				strAccessType = value;
			}
		}

		/// <summary>
		/// Update Ticked
		/// </summary>
		public String Ticked
		{
			get
			{
				return strTicked;
			}
			set
			{
				strTicked = value;
			}
		}

		/// <summary>
		/// Update CanView
		/// </summary>
		public String CanView
		{
			get
			{
				return strCanView;
			}
			set
			{
				strCanView = value;
			}
		}

		/// <summary>
		/// Update Connection details
		/// </summary>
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

		public String ErrorMsg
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

		/// <summary>
		/// Constructor that allows a default intialisation of class variables
		/// </summary>
		public AccessRight()
		{
			Initialize();
		}

		/// <summary>
		/// Intialise Private Variables
		/// </summary>
		private void Initialize()
		{
			// The empty strings matter: SectionName and OptionName lengths decide whether the
			// permission queries filter on them, and UpdateData uses Ticked's length to decide
			// whether to write the Ticked column.
			AccessGroupID	= 0;
			SectionName		= "";
			OptionName		= "";
			FunctionName	= "";
			Ticked			= "";
			CanView			= "";
			// New instances default to group-based rights until a staff lookup or the caller
			// changes this.
			AccessType		= "Group";
			Connection		= null;
			sqlComm			= null;
			sqlTran			= null;
			ErrorMsg		= "";
		}
		
		/// <summary>
		/// Fetch the records depending upon the variables intialised in this class and 
		/// based on the option passed, the whole dataset will be fetched. 
		/// </summary>
		/// <param name="boolOptionWise"></param>
		/// <returns>DataTable</returns>
		public DataTable FetchData(bool boolOptionWise)
		{
			String strSQL;
			DataTable dtblData = null;
			bool boolTicked = false;
			bool boolCanView = false;
			SqlDataReader dr = null;

			// The wait cursor is reset to the default on both the success path and the
			// SqlException path.
			Cursor.Current = Cursors.WaitCursor;
			
			strSQL = "Select AccessGroupID, SectionName, OptionName, FunctionName, Ticked, CanView FROM AccessRight ";
			strSQL += "WHERE AccessGroupID = @AccessGroupID AND AccessType = @AccessType ";
			
			// With boolOptionWise true, only rows for the current OptionName are returned;
			// otherwise every row for the group and access type is returned, sorted by section
			// then option.
			if (boolOptionWise)
				strSQL += " AND OptionName = @OptionName ";

			strSQL += "ORDER BY SectionName, OptionName";

			try
			{
				sqlComm				= new SqlCommand();
				sqlComm.Connection	= Connection;
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int)); 
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.Char)); 
				sqlComm.Parameters["@AccessType"].Value = AccessType;

				if (boolOptionWise)
				{
					sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.Char)); 
					sqlComm.Parameters["@OptionName"].Value = OptionName;
				}

				// Unlike the write methods, this opens the connection only when it is closed and
				// reuses it if it is already open.
				if (Connection.State == ConnectionState.Closed)
				{
					Connection.Open();
				}

				dr = sqlComm.ExecuteReader();

				// The table is built column by column so that the Yes/No text columns become
				// Boolean columns for the caller.
				dtblData	= new DataTable();

				dtblData.Columns.Add("AccessGroupID", System.Type.GetType("System.Int32"));
				dtblData.Columns.Add("SectionName", System.Type.GetType("System.String"));
				dtblData.Columns.Add("OptionName", System.Type.GetType("System.String"));
				dtblData.Columns.Add("FunctionName", System.Type.GetType("System.String"));
				dtblData.Columns.Add("Ticked", System.Type.GetType("System.Boolean"));
				dtblData.Columns.Add("CanView", System.Type.GetType("System.Boolean"));

				while (dr.Read())
				{
					// Only exact "Yes" gives true; "No", a null value (whose ToString is empty) or
					// any other text gives false.
					if (dr["Ticked"].ToString() == "Yes")
						boolTicked = true;
					else
						boolTicked = false;

					if (dr["CanView"].ToString() == "Yes")
						boolCanView = true;
					else
						boolCanView = false;
					
					dtblData.Rows.Add(
						new object[] 
						{
						Convert.ToInt32(dr["AccessGroupID"]),
						Convert.ToString(dr["SectionName"]),
						Convert.ToString(dr["OptionName"]),
						Convert.ToString(dr["FunctionName"]),
						boolTicked,
						boolCanView
						} );
				}

				// The reader is closed before the connection. The connection is closed even if it
				// was open before this call.
				dr.Close();
				Connection.Close();
				sqlComm.Dispose();

				Cursor.Current = Cursors.Default;

				return dtblData;
			}
			catch (SqlException sqle)
			{
				ErrorMsg = sqle.ToString();
				if (dr != null)
					dr.Close();
				if (dtblData != null)
					dtblData.Dispose();
				Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return null;
			}
			finally
			{
			}
		}
		
		/// <summary>
		/// Insert records into the AccessRight table
		/// </summary>
		/// <returns>Boolean</returns>
		public bool InsertData()
		{
			Cursor.Current = Cursors.WaitCursor;
			
			try
			{
				// Closing first means the connection is always freshly opened here, whatever state
				// an earlier call left it in.
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}

				Connection.Open();

				// The single insert runs inside its own transaction, which is committed only after
				// ExecuteNonQuery succeeds.
				sqlTran				= sqlConn.BeginTransaction(); 
				sqlComm 			= new SqlCommand();
				sqlComm.Connection	= Connection;
				sqlComm.Transaction	= sqlTran;

				String strSQL;

				// Writes all seven properties as they stand, so Ticked and CanView are stored
				// exactly as given, including empty strings.
				strSQL  = "INSERT INTO AccessRight (AccessGroupID, ";
				strSQL += "SectionName, OptionName, FunctionName, Ticked, CanView, AccessType) ";
				strSQL += "Values (@AccessGroupID, @SectionName, @OptionName, @FunctionName, @Ticked, @CanView, @AccessType) ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int)); 
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@SectionName"].Value = SectionName;
				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@OptionName"].Value = OptionName;
				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar)); 
				sqlComm.Parameters["@AccessType"].Value	= AccessType;
				sqlComm.Parameters.Add(new SqlParameter("@Ticked", SqlDbType.VarChar)); 
				sqlComm.Parameters["@Ticked"].Value	= Ticked;
				sqlComm.Parameters.Add(new SqlParameter("@CanView", SqlDbType.VarChar)); 
				sqlComm.Parameters["@CanView"].Value = CanView;

				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
				Connection.Close();
				sqlComm.Dispose();

				Cursor.Current = Cursors.Default;
				return true;
			}
			catch (Exception exc)
			{
				// Any failure in opening, inserting or committing ends here; the transaction is
				// rolled back if it is still live, and false is returned.
				ErrorMsg = exc.ToString();
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				Connection.Close();
				if (sqlComm != null)
					sqlComm.Dispose();

				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/// <summary>
		/// Update the AccessRight table
		/// </summary>
		/// <returns>Boolean</returns>
		public bool UpdateData()
		{
			String strSQL;
			DateTime dttmTime = Convert.ToDateTime(null);

			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}

				Connection.Open();

				sqlTran				= sqlConn.BeginTransaction(); 
				sqlComm 			= new SqlCommand();
				sqlComm.Connection	= Connection;
				sqlComm.Transaction	= sqlTran;

				// Example: with Ticked empty the statement becomes "UPDATE AccessRight SET CanView
				// = @CanView WHERE ...", leaving the stored Ticked value untouched; with Ticked
				// "Yes" both columns are set.
				strSQL = "UPDATE AccessRight SET ";

				if (Ticked.Length > 0)
					strSQL += "Ticked = @Ticked, ";
					
				// The row is matched on all five key fields. The affected-row count is not
				// checked, so when no row matches, nothing changes and true is still returned.
				strSQL += "CanView = @CanView WHERE AccessGroupID = @AccessGroupID AND SectionName = @SectionName AND OptionName = @OptionName AND FunctionName = @FunctionName AND AccessType = @AccessType";					
	
				sqlComm.CommandText = strSQL;

				// The parameter is added only when the SQL above contains @Ticked, keeping the
				// parameter list in step with the statement.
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
				sqlComm.Parameters["@AccessType"].Value	= AccessType;

				sqlComm.ExecuteNonQuery();
				// The command is disposed and the connection closed only after the commit
				// succeeds.
				sqlTran.Commit();
				sqlComm.Dispose();
				Connection.Close();

				Cursor.Current = Cursors.Default;
				return true;
			}
			catch (Exception exc)
			{
				ErrorMsg = exc.ToString();
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				Connection.Close();
				if (sqlComm != null)
					sqlComm.Dispose();

				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/// <summary>
		/// Updates the Report access groups
		/// </summary>
		/// <returns>Boolean</returns>
		public bool UpdateReportAccessGroups(int[] intArAccessGroupIDs)
		{
			SqlDataReader dr;
			DataTable dtbl;

			// Reads every access group id, whatever its type, so each group gets a row written for
			// the caller's current SectionName, OptionName, FunctionName and AccessType.
			String strSQL = "Select ID from AccessGroup ";

			bool boolFound = false;
			bool boolReturn = false;

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm = new SqlCommand(strSQL, Connection);

				dr = sqlComm.ExecuteReader();

				// The ids are copied into a table first, so the reader is fully consumed before
				// the loop calls UpdateInsertData, which closes and reopens the shared connection.
				dtbl = new DataTable();

				dtbl.Columns.Add("AccessGroupID", System.Type.GetType("System.Int32"));

				while (dr.Read())
				{
					dtbl.Rows.Add(
						new object[] 
					{
						Convert.ToInt32(dr["ID"])
					} );
				}

				int intRows = dtbl.Rows.Count;

				if (intRows > 0)
				{
					for (int index = 0; index < intRows; index++)
					{
						DataRow drow = dtbl.Rows[index];

						// The field is set directly, so after the loop AccessGroupID holds the
						// last group's id.
						intAccessGroupID	= Convert.ToInt32(drow["AccessGroupID"]);
						// Cleared here, but UpdateInsertData copies CanView into Ticked before
						// writing, so both columns end up with the same value.
						strTicked			= "";
		
						boolFound = false;

						// Linear search of the passed ids; a null array leaves every group marked
						// "No".
						if (intArAccessGroupIDs != null)
						{
							for (int inti = 0; inti < intArAccessGroupIDs.Length; inti++)
							{
								if (intArAccessGroupIDs[inti] == intAccessGroupID)
									boolFound = true;
							}
						}

						// Example: with ids {2, 5} and groups 1, 2 and 3 in the table, group 2
						// gets "Yes" and groups 1 and 3 get "No".
						if (boolFound)
							strCanView = "Yes";
						else
							strCanView = "No";

						// boolReturn is overwritten each time, so the method returns the result
						// for the last group only, and false when the AccessGroup table is empty.
						boolReturn = UpdateInsertData();
					}
				}

				dr.Close();
				sqlComm.Dispose();
			} 
			catch (Exception exc)
			{
				// Each group's write runs in its own transaction, so rows already written by
				// earlier iterations stay in place when a later step throws.
				strErrMsg = exc.ToString();
				return false;
			}

			return boolReturn;
		}

		/// <summary>
		/// Update or Insert into the AccessRights table
		/// </summary>
		/// <returns>Boolean</returns>
		public bool UpdateInsertData()
		{
			int intRecCount = 0;
			string strSQL;
			DateTime dttmTime = Convert.ToDateTime(null);
			SqlDataReader dr;

			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm				= new SqlCommand();
				sqlComm.Connection	= Connection;

				// Counts the rows that match all five key fields, the same fields that UpdateData
				// uses in its WHERE clause.
				strSQL	= "Select Count(*) as RecCount from AccessRight ";
				strSQL += "WHERE AccessGroupID = @AccessGroupID AND SectionName = @SectionName AND OptionName = @OptionName ";
				strSQL += "AND FunctionName = @FunctionName AND AccessType = @AccessType";
	
				sqlComm.CommandText = strSQL;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int)); 
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@SectionName"].Value = SectionName;
				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@OptionName"].Value = OptionName;
				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value	= AccessType;

				dr = sqlComm.ExecuteReader();

				// If no row comes back, the count stays 0 and the insert path is taken.
				if (dr.Read())
					intRecCount = Convert.ToInt32(dr["RecCount"]);

				// Ticked is given CanView's value, so the write stores the same Yes/No in both
				// columns; a non-empty CanView also makes UpdateData include the Ticked column.
				Ticked = CanView;

				// Both UpdateData and InsertData close and reopen the connection, start their own
				// transaction and reset the cursor, and their result is returned directly.
				if (intRecCount > 0)
					return UpdateData();
				else
					return InsertData();
			}
			
			catch (Exception exc)
			{
				// Reached only for failures before UpdateData or InsertData runs, because those
				// methods catch their own exceptions.
				ErrorMsg = exc.ToString();
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				Connection.Close();
				if (sqlComm != null)
					sqlComm.Dispose();

				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/// <summary>
		/// Returns Boolean value based on Permissions
		/// </summary>
		/// <param name="intStaffID"></param>
		/// <param name="boolCanView"></param>
		/// <returns>Boolean</returns>
		public bool HasPermission(int intStaffID, bool boolCanView)
		{
			// Starts as true: access is denied only when the first matching row holds "No", or
			// when one of the two named functions has no matching row at all.
			bool boolReturn = true;
			SqlDataReader dr;
			string strSQL = "";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				// If the staff id has no row, AccessType keeps whatever value it had before, which
				// is "Group" on a fresh instance.
				sqlComm = new SqlCommand("Select AccessType from Staff where ID = @StaffID", Connection);
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;

				dr = sqlComm.ExecuteReader();

				if(dr.Read())
					AccessType = dr["AccessType"].ToString();

				dr.Close();
				sqlComm.Dispose();
			} 
			catch (Exception exc)
			{
				strErrMsg = exc.ToString();
				return false;
			}

			// Example: for a staff member whose AccessType is "Group", rights are looked up
			// through the member's AccessGrpID; for any other type, rows whose AccessGroupID
			// equals the staff ID are used.
			if (boolCanView)
			{
				if (AccessType == "Group")
					strSQL = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";
				else
					strSQL = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";
			}
			else
			{
				if (AccessType == "Group")
					strSQL = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";
				else
					strSQL = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";
			}
			
			// The S.ID = @StaffID condition in the WHERE clause drops rows with no matching staff,
			// so the left join returns only rows linked to this staff member.
			strSQL	+= "WHERE AR.FunctionName = @FunctionName and AR.AccessType = @AccessType and S.ID = @StaffID";

			// An empty SectionName or OptionName leaves that column unfiltered, so a row from any
			// section or option can decide the result.
			if (strSectionName.Length > 0)
				strSQL	+= " and AR.SectionName = @SectionName";

			if (strOptionName.Length > 0)
				strSQL	+= " and AR.OptionName = @OptionName";
			
			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm = new SqlCommand(strSQL, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@FunctionName"].Value	= FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value		= strAccessType;
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;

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

				dr = sqlComm.ExecuteReader();

				// For "Time Manager" and "Review Time Sheets", the absence of any row denies
				// access; for every other function name, no row means access is allowed.
				if (FunctionName == "Time Manager")
				{
					if (dr.HasRows == false)
						boolReturn = false;
				}
				
				if (FunctionName == "Review Time Sheets")
				{
					if (dr.HasRows == false)
						boolReturn = false;
				}
							
				// Only the first returned row is examined, and only an exact "No" denies; any
				// other text, including an empty value, allows access.
				if (dr.Read())
				{
					if (boolCanView)
					{
						if (dr["CanView"].ToString() == "No")
							boolReturn = false;
					}
					else
					{
						if (dr["Ticked"].ToString() == "No")
							boolReturn = false;
					}
				}

				dr.Close();
				sqlComm.Dispose();

				return boolReturn;
			} 
			catch (Exception exc)
			{
				// Any database failure in either phase denies access.
				strErrMsg = exc.ToString();
				return false;
			}
		}

		/// <summary>
		/// Returns Boolean value based on Permissions
		/// </summary>
		/// <param name="intStaffID"></param>
		/// <param name="boolCanView"></param>
		/// <returns>Boolean</returns>
		public bool HasPermission(int intStaffID, bool boolCanView, int intAccessGroupID)
		{
			// Same rules as the other overload (true unless the first row says "No"), but the
			// group id is used directly and the current AccessType property is used without
			// reading the Staff table.
			bool boolReturn = true;
			SqlDataReader dr;
			string strSQL = "";

			if (boolCanView)
				strSQL	= "Select CanView FROM AccessRight Where AccessGroupID = @AccessGrpID and FunctionName = @FunctionName and AccessType = @AccessType";
			else
				strSQL	= "Select Ticked FROM AccessRight Where AccessGroupID = @AccessGrpID and FunctionName = @FunctionName and AccessType = @AccessType";
			
			if (strSectionName.Length > 0)
				strSQL += " and SectionName = @SectionName";

			if (strOptionName.Length > 0)
				strSQL	+= " and OptionName = @OptionName";
			
			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm = new SqlCommand(strSQL, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value	= AccessType;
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

				dr = sqlComm.ExecuteReader();

				// No matching row leaves the result true.
				if (dr.Read())
				{
					if (boolCanView)
					{
						if (dr["CanView"].ToString() == "No")
							boolReturn = false;
					}
					else
					{
						if (dr["Ticked"].ToString() == "No")
							boolReturn = false;
					}
				}

				dr.Close();
				sqlComm.Dispose();

				return boolReturn;
			} 
			catch (Exception exc)
			{
				strErrMsg = exc.ToString();
				return false;
			}
		}

		/// <summary>
		/// Returns Boolean value based on Permissions for Archive Document Manager
		/// </summary>
		/// <param name="intStaffID"></param>
		/// <param name="boolCanView"></param>
		/// <returns>Boolean</returns>
		public bool HasArchiveDocumentPermission(int intStaffID, bool boolCanView)
		{
			// Starts as false, the opposite of HasPermission: access is granted only when the
			// first matching row holds exactly "Yes", so a missing row denies.
			bool boolReturn = false;
			SqlDataReader dr;
			string strSQL = "";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				// Same staff lookup as HasPermission; AccessType is overwritten when a staff row
				// exists.
				sqlComm = new SqlCommand("Select AccessType from Staff where ID = @StaffID", Connection);
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;

				dr = sqlComm.ExecuteReader();

				if(dr.Read())
					AccessType = dr["AccessType"].ToString();

				dr.Close();
				sqlComm.Dispose();
			} 
			catch (Exception exc)
			{
				strErrMsg = exc.ToString();
				return false;
			}

			if (boolCanView)
			{
				if (AccessType == "Group")
					strSQL = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";
				else
					strSQL = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";
			}
			else
			{
				if (AccessType == "Group")
					strSQL = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";
				else
					strSQL = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";
			}
			
			// The same join rules and optional section and option filters as HasPermission.
			strSQL	+= "WHERE AR.FunctionName = @FunctionName and AR.AccessType = @AccessType and S.ID = @StaffID";

			if (strSectionName.Length > 0)
				strSQL	+= " and AR.SectionName = @SectionName";

			if (strOptionName.Length > 0)
				strSQL	+= " and AR.OptionName = @OptionName";
			
			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm = new SqlCommand(strSQL, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@FunctionName"].Value	= FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value		= strAccessType;
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;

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

				dr = sqlComm.ExecuteReader();

				if (FunctionName == "Time Manager")
				{
					if (dr.HasRows == false)
						boolReturn = false;
				}
							
				// Only the first row is examined, and only an exact "Yes" changes the result to
				// true.
				if (dr.Read())
				{
					if (boolCanView)
					{
						if (dr["CanView"].ToString() == "Yes")
							boolReturn = true;
					}
					else
					{
						if (dr["Ticked"].ToString() == "Yes")
							boolReturn = true;
					}
				}

				dr.Close();
				sqlComm.Dispose();

				return boolReturn;
			} 
			catch (Exception exc)
			{
				strErrMsg = exc.ToString();
				return false;
			}
		}

		/// <summary>
		/// Returns Boolean value based on Report Permissions
		/// </summary>
		/// <param name="intStaffID"></param>
		/// <returns>Boolean</returns>
		public bool HasReportPermission(int intStaffID)
		{
			// intViewCount is reused: it first holds the count of all Reports rows and later the
			// count of rows with CanView "Yes".
			int intModifyCount =0;
			int intViewCount=0;
			bool boolReturn = false;
			SqlDataReader dr;
			string strSQL = "";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm = new SqlCommand("Select AccessType from Staff where ID = @StaffID", Connection);
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;

				dr = sqlComm.ExecuteReader();

				if(dr.Read())
					AccessType = dr["AccessType"].ToString();

				dr.Close();
				sqlComm.Dispose();
			} 
			catch (Exception exc)
			{
				strErrMsg = exc.ToString();
				return false;
			}

			// The join target is appended below according to the staff AccessType, as in
			// HasPermission.
			strSQL = "Select Count(AR.Ticked) as CanModifyCount FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = ";

			string strSQL1 = "Select Count(AR.AccessGroupID) as RecCount FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = ";

			if (AccessType == "Group")
			{
				strSQL	  += "S.AccessGrpID  ";
				strSQL1	  += "S.AccessGrpID  ";
			}
			else
			{
				strSQL	  += "S.ID  ";
				strSQL1	  += "S.ID  ";
			}

			// This query counts Reports rows with Ticked "Yes"; it runs only after the total count
			// has been checked.
			strSQL	  += "WHERE AR.Ticked = 'Yes' and AR.OptionName = 'Reports' and S.ID = @StaffID and AR.AccessType = @AccessType";
			
			// Counts every Reports row for the staff member, whatever its Ticked or CanView value.
			strSQL1	  += "WHERE AR.OptionName = 'Reports' and S.ID = @StaffID and AR.AccessType = @AccessType";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm = new SqlCommand(strSQL1, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value	= AccessType;

				dr = sqlComm.ExecuteReader();

				if (dr.Read())
					intViewCount = Convert.ToInt32(dr["RecCount"].ToString());

				dr.Close();

				// Example: with no Reports rows the method returns true at once; with 4 rows, none
				// ticked and 1 with CanView "Yes", it returns true; with 4 rows and no "Yes" in
				// either column, it returns false.
				if (intViewCount == 0)
					return true;
				else
					intViewCount = 0;

				sqlComm = new SqlCommand(strSQL, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value	= AccessType;

				dr = sqlComm.ExecuteReader();

				if (dr.Read())
					intModifyCount = Convert.ToInt32(dr["CanModifyCount"].ToString());

				dr.Close();

				// Third query: counts Reports rows with CanView "Yes", using the same join choice.
				strSQL = "Select Count(AR.CanView) as CanViewCount FROM AccessRight AR ";
				strSQL += " Left Join Staff S on AR.AccessGroupID = ";
				if (AccessType == "Group")
				{
					strSQL	  += "S.AccessGrpID  ";
				}
				else
				{
					strSQL	  += "S.ID  ";
				}
				strSQL	  += "WHERE AR.CanView = 'Yes' and AR.OptionName = 'Reports' and S.ID = @StaffID and AR.AccessType = @AccessType";
			
				sqlComm = new SqlCommand(strSQL, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value	= AccessType;

				dr = sqlComm.ExecuteReader();

				if (dr.Read())
					intViewCount = Convert.ToInt32(dr["CanViewCount"].ToString());

				// Either a ticked row or a viewable row is enough to grant report access.
				if ((intModifyCount > 0) || (intViewCount > 0)) 
					boolReturn = true;

				dr.Close();
				sqlComm.Dispose();

				return boolReturn;
			} 
			catch (Exception exc)
			{
				strErrMsg = exc.ToString();
				return false;
			}
		}

		/// <summary>
		/// Returns Boolean value 
		/// </summary>
		/// <param name="intStaffID"></param>
		/// <returns>Boolean</returns>
		public bool ShowReportName(int intStaffID)
		{
			string strModifyCount = "";
			string strViewCount = "";
			bool boolReturn = false;
			SqlDataReader dr;
			string strSQL = "";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm = new SqlCommand("Select AccessType from Staff where ID = @StaffID", Connection);
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;

				dr = sqlComm.ExecuteReader();

				if(dr.Read())
					AccessType = dr["AccessType"].ToString();

				dr.Close();
				sqlComm.Dispose();
			} 
			catch (Exception exc)
			{
				strErrMsg = exc.ToString();
				return false;
			}

			// Reads both flags of the Reports row for the current FunctionName, joined to the
			// staff member the same way as the other checks.
			strSQL = "Select AR.Ticked, AR.CanView ";
			strSQL += "FROM AccessRight AR ";
			strSQL += "Left Join Staff S on AR.AccessGroupID = ";
			if (AccessType == "Group")
				strSQL += "S.AccessGrpID  ";
			else
				strSQL += "S.ID  ";
			strSQL += "WHERE AR.FunctionName = @FunctionName and AR.AccessType = @AccessType and AR.OptionName = 'Reports' and S.ID = @StaffID";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm = new SqlCommand(strSQL, Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@FunctionName"].Value  = FunctionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value	= AccessType;
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int)); 
				sqlComm.Parameters["@StaffID"].Value  = intStaffID;

				dr = sqlComm.ExecuteReader();

				// With no matching row both strings stay empty and the result is false.
				if (dr.Read())
				{
					strModifyCount = dr["Ticked"].ToString();
					strViewCount = dr["CanView"].ToString();
				}

				// Either flag being "Yes" makes the report name shown.
				if ((strModifyCount == "Yes") || (strViewCount == "Yes"))
					boolReturn = true;
				
				dr.Close();
				sqlComm.Dispose();
				
				return boolReturn;
			} 
			catch (Exception exc)
			{
				strErrMsg = exc.ToString();
				return false;
			}
		}
		
		/// <summary>
		/// Returns String value of selection criteria
		/// </summary>
		/// <returns>String</returns>
		public String GetSelectionCriteria()
		{
			// "All" is returned when there is no ticked row, when the function name matches no
			// known text, or when a SqlException occurs.
			string strCriteria = "All";
			string strFN = "";

			String strSQL;
			SqlDataReader dr = null;

			Cursor.Current	= Cursors.WaitCursor;
			
			strSQL  = "Select FunctionName ";
			strSQL += "FROM AccessRight ";
			strSQL += "WHERE AccessGroupID = @AccessGroupID and SectionName = @SectionName ";
			// Only ticked rows are read, and the first one returned decides the result; if several
			// functions are ticked for the same option, which one is read first is not fixed by
			// the query.
			strSQL += "and OptionName = @OptionName and AccessType = @AccessType and Ticked = 'Yes' ";
			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection	= Connection;
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int)); 
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@SectionName"].Value = SectionName;
				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@OptionName"].Value = OptionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar)); 
				sqlComm.Parameters["@AccessType"].Value	= AccessType;

				// The connection is closed and reopened after the command is built, so it is
				// always opened fresh here.
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}

				Connection.Open();

				dr = sqlComm.ExecuteReader();

				if(dr.Read())
					strFN = dr["FunctionName"].ToString();

				// Comparisons are exact and case-sensitive, so stored names must match these
				// strings character for character, including the lowercase "jobs" in "No jobs".
				if ((strFN == "All Staff") || (strFN == "All Clients") || (strFN == "All Jobs") || (strFN == "All Events/Tasks/Meetings"))
					strCriteria = "All";
				else if ((strFN == "No Staff") || (strFN == "No Clients") || (strFN == "No jobs") || (strFN == "No Event/Task/Meeting"))
					strCriteria = "None";
				else if ((strFN == "Just Me") || (strFN == "All Clients where I am the Lead Staff") || (strFN == "All Jobs where I am the Lead Staff") || (strFN == "Just My Events/Tasks/Meetings"))
					strCriteria = "Staffwise";
				else if ((strFN == "All Staff where I am the Manager") || (strFN == "All Clients where I am the Manager") || (strFN == "All Jobs where I am the Manager") || (strFN == "All Events/Tasks/Meetings where I am the Manager"))
					strCriteria = "Managerwise";
				else if ((strFN == "All Staff in my Department") || (strFN == "All Clients in my Department") || (strFN == "All Jobs in my Department") || (strFN == "All Events/Tasks/Meetings in my Department"))
					strCriteria = "Deptwise";
				else if ((strFN == "All Staff where I am the Partner") || (strFN == "All Clients where I am the Partner") || (strFN == "All Jobs where I am the Partner") || (strFN == "All Events/Tasks/Meetings where I am the Partner"))
					strCriteria = "Partnerwise";
				else if ((strFN == "All Staff in my Office") || (strFN == "All Clients in my Office") || (strFN == "All Jobs in my Office") || (strFN == "All Events/Tasks/Meetings in my Office"))
					strCriteria = "Officewise";

				dr.Close();
				Connection.Close();
				sqlComm.Dispose();

				Cursor.Current = Cursors.Default;

				return strCriteria;
			}
			catch (SqlException sqle)
			{
				ErrorMsg = sqle.ToString();
				if (dr != null)
					dr.Close();
				Connection.Close();
				sqlComm.Dispose();

				Cursor.Current = Cursors.Default;
				return "All";
			}
			finally
			{
			}
		}

		/// <summary>
		/// Returns String value of selection criteria
		/// </summary>
		/// <returns>String</returns>
		public String GetSelectionCriteria(string strReport)
		{
			// Same query and mapping as the parameterless overload, except that the two lead-staff
			// function names map to "Leadstaffwise" instead of "Staffwise".
			string strCriteria = "All";
			string strFN = "";

			String strSQL;
			SqlDataReader dr = null;

			Cursor.Current	= Cursors.WaitCursor;
			
			strSQL  = "Select FunctionName ";
			strSQL += "FROM AccessRight ";
			strSQL += "WHERE AccessGroupID = @AccessGroupID and SectionName = @SectionName ";
			strSQL += "and OptionName = @OptionName and AccessType = @AccessType and Ticked = 'Yes' ";
			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection	= Connection;
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int)); 
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@SectionName"].Value = SectionName;
				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@OptionName"].Value = OptionName;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar)); 
				sqlComm.Parameters["@AccessType"].Value	= AccessType;

				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}

				Connection.Open();

				dr = sqlComm.ExecuteReader();

				if(dr.Read())
					strFN = dr["FunctionName"].ToString();

				// "Just Me" and "Just My Events/Tasks/Meetings" still map to "Staffwise"; only the
				// lead-staff names differ from the other overload.
				if ((strFN == "All Staff") || (strFN == "All Clients") || (strFN == "All Jobs") || (strFN == "All Events/Tasks/Meetings"))
					strCriteria = "All";
				else if ((strFN == "No Staff") || (strFN == "No Clients") || (strFN == "No jobs") || (strFN == "No Event/Task/Meeting"))
					strCriteria = "None";
				else if ((strFN == "Just Me") || (strFN == "Just My Events/Tasks/Meetings"))
					strCriteria = "Staffwise";
				else if ((strFN == "All Clients where I am the Lead Staff") || (strFN == "All Jobs where I am the Lead Staff"))
					strCriteria = "Leadstaffwise";
				else if ((strFN == "All Staff where I am the Manager") || (strFN == "All Clients where I am the Manager") || (strFN == "All Jobs where I am the Manager") || (strFN == "All Events/Tasks/Meetings where I am the Manager"))
					strCriteria = "Managerwise";
				else if ((strFN == "All Staff in my Department") || (strFN == "All Clients in my Department") || (strFN == "All Jobs in my Department") || (strFN == "All Events/Tasks/Meetings in my Department"))
					strCriteria = "Deptwise";
				else if ((strFN == "All Staff where I am the Partner") || (strFN == "All Clients where I am the Partner") || (strFN == "All Jobs where I am the Partner") || (strFN == "All Events/Tasks/Meetings where I am the Partner"))
					strCriteria = "Partnerwise";
				else if ((strFN == "All Staff in my Office") || (strFN == "All Clients in my Office") || (strFN == "All Jobs in my Office") || (strFN == "All Events/Tasks/Meetings in my Office"))
					strCriteria = "Officewise";

				dr.Close();
				Connection.Close();
				sqlComm.Dispose();

				Cursor.Current = Cursors.Default;

				return strCriteria;
			}
			catch (SqlException sqle)
			{
				ErrorMsg = sqle.ToString();
				if (dr != null)
					dr.Close();
				Connection.Close();
				sqlComm.Dispose();

				Cursor.Current = Cursors.Default;
				return "All";
			}
			finally
			{
			}
		}

		/// <summary>
		/// Returns String value of Access groups that is used to when printing Report Names list
		/// </summary>
		/// <returns>String</returns>
		public String GetReportAccessGroups()
		{
			string strResult = "";
			bool boolFound = false;
			String strSQL;
			SqlDataReader dr;

			// Lists the descriptions of groups with CanView "Yes" for the current FunctionName,
			// sorted by description; AccessType is not filtered here.
			strSQL = "Select AG.Description from AccessRight AR, AccessGroup AG where AR.AccessGroupID=AG.ID and AR.CanView = 'Yes' and AR.FunctionName = @FunctionName Order By Description";

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				
				Connection.Open();
	
				sqlComm = new SqlCommand(strSQL, Connection);
				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar)); 
				sqlComm.Parameters["@FunctionName"].Value  = FunctionName;
				dr = sqlComm.ExecuteReader();

				while (dr.Read())
				{
					// Example: groups "Admin" and "Partners" build "Admin,Partners,", and the
					// trailing comma is removed below to give "Admin,Partners".
					strResult += dr["Description"].ToString() + ",";
					boolFound = true;
				}

				// The trim is skipped when nothing was read, so an empty string is returned
				// unchanged.
				if (boolFound)
					strResult = strResult.Substring(0, strResult.Length - 1);

				dr.Close();
				sqlComm.Dispose();

				return strResult;
			} 
			catch (Exception exc)
			{
				// On failure, whatever descriptions were collected so far are returned, still with
				// their trailing comma.
				strErrMsg = exc.ToString();
				return strResult;
			}
		}

		/// <summary>
		/// Returns one row per report, named as group name, " - ", then report name, e.g. "Tax -
		/// Summary", ordered by the group's PositionID; the query does not fix the order of reports
		/// within a group.
		/// </summary>
		public DataTable GetReportSources()
		{
			DataTable dtbl = new DataTable();

			dtbl.Columns.Add("FunctionName", System.Type.GetType("System.String"));
			
			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm             = new SqlCommand();
				sqlComm.Connection	= Connection;

				sqlComm.CommandText = "SELECT G.Name +' - '+ N.Name AS FunctionName FROM ReportNames N INNER JOIN ReportGroups G ON N.GroupID = G.ID ORDER BY G.PositionID";
				
				dtbl.Rows.Clear();

				SqlDataReader dr = sqlComm.ExecuteReader();

				while (dr.Read())
				{
					string strFunctionName = dr["FunctionName"].ToString();

					dtbl.Rows.Add( new object [] {strFunctionName} );
				}

				dr.Close();
				sqlComm.Dispose();
 			}

			catch (Exception exc)
			{
				// The table is returned even on failure, holding only the rows read before the
				// error.
				strErrMsg = exc.ToString();
				if (sqlComm != null)
					sqlComm.Dispose();
			}

			return dtbl;
		}

		/// <summary>
		/// Returns two flags for the current group, access type and function: index 0 reflects
		/// Ticked and index 1 reflects CanView.
		/// </summary>
		public bool[] HasPermission()
		{
			bool[] arBoolResult = new bool[2];
			SqlDataReader dr = null;

			// Both flags start true, so a missing row grants both.
			arBoolResult[0] = true;
			arBoolResult[1] = true;

			try
			{
				String strSQL = "Select Ticked, CanView FROM AccessRight WHERE AccessGroupID = @AccessGroupID AND AccessType = @AccessType AND FunctionName = @FunctionName";

				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();
	
				sqlComm				= new SqlCommand(strSQL, Connection);
				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int)); 
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;
				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.Char)); 
				sqlComm.Parameters["@AccessType"].Value = AccessType;
				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.Char)); 
				sqlComm.Parameters["@FunctionName"].Value = FunctionName;

				dr = sqlComm.ExecuteReader();

				// Only the first row is used, and only an exact "No" clears a flag.
				if (dr.Read())
				{
					if (dr["Ticked"].ToString() == "No")
						arBoolResult[0] = false;
					else
						arBoolResult[0] = true;

					if (dr["CanView"].ToString() == "No")
						arBoolResult[1] = false;
					else
						arBoolResult[1] = true;
				}

				dr.Close();
				sqlComm.Dispose();
			}

			catch (Exception exc)
			{
				strErrMsg = exc.ToString();
				if (dr != null)
					dr.Close();
				// Any failure clears both flags, the opposite of the missing-row case.
				arBoolResult[0] = false;
				arBoolResult[1] = false;
			}

			return arBoolResult;
		}		
	}
}
