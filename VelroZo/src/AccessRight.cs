/*
 * Reads and writes rows of the AccessRight table. Each row gives one access group, or for
 * per-staff rights one staff ID, a "Yes"/"No" Ticked flag and CanView flag for a section, option
 * and function name. Callers set Connection and the key properties, then call a method; each
 * method builds its SQL from those properties and opens the shared connection itself. The command,
 * transaction and error text live in fields, so each call replaces what the previous one left, and
 * calls on one instance must not overlap. Failures are caught and their text stored in ErrorMsg,
 * and a fallback value is returned; methods that catch only SqlException let other exceptions
 * through.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.ComponentModel;

namespace VelroZo
{
	/// <summary>
	/// The five properties AccessGroupID, SectionName, OptionName, FunctionName and AccessType
	/// together identify one AccessRight row for UpdateData and UpdateInsertData; Ticked and
	/// CanView are the values stored in that row.
	/// </summary>
	public class AccessRight
	{
		/// <summary>
		/// Row key. When AccessType is not "Group", the permission checks join it to the staff ID
		/// instead, so it can hold either kind of ID. UpdateReportAccessGroups overwrites it for
		/// each group and leaves the last group's ID behind.
		/// </summary>
		private int intAccessGroupID; 
		private string strSectionName;
		private string strOptionName;
		private string strFunctionName;
		/// <summary>
		/// Holds the "Yes"/"No" text for the Ticked column; UpdateData leaves that column unchanged
		/// when this is empty.
		/// </summary>
		private string strTicked;
		/// <summary>
		/// Holds the "Yes"/"No" text for the CanView column, which InsertData and UpdateData both
		/// write.
		/// </summary>
		private string strCanView;
		/// <summary>
		/// Defaults to "Group". The staff-based permission methods overwrite it with the staff's
		/// own AccessType and compare it with "Group" to choose the join column.
		/// </summary>
		private string strAccessType;
		/// <summary>
		/// The only connection used, and it must be assigned before any database method runs.
		/// Methods open and close it themselves, so whether it was open before a call is not
		/// preserved.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConn;
		/// <summary>
		/// Replaced by each method that runs SQL. After UpdateReportAccessGroups it refers to the
		/// last command created by the nested UpdateInsertData calls.
		/// </summary>
		private System.Data.SqlClient.SqlCommand sqlComm;
		/// <summary>
		/// Set only by InsertData and UpdateData. The catch blocks roll it back only while its
		/// Connection is non-null, and SqlTransaction clears that once the transaction is committed
		/// or rolled back.
		/// </summary>
		private System.Data.SqlClient.SqlTransaction sqlTran;
		/// <summary>
		/// Holds the ToString of the last caught exception. Successful calls do not clear it, so
		/// check the return value first and read this only after a failure.
		/// </summary>
		private string strErrMsg;

		#region Attributes
		/// <summary>
		/// Gets or sets the AccessGroupID value.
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
		/// Gets or sets the SectionName value.
		/// </summary>
		public string SectionName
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
		/// Gets or sets the OptionName value.
		/// </summary>
		public string OptionName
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
		/// Gets or sets the FunctionName value.
		/// </summary>
		public string FunctionName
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
		/// Gets or sets the AccessType value.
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
		/// Gets or sets the Ticked value.
		/// </summary>
		public string Ticked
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
		/// Gets or sets the CanView value.
		/// </summary>
		public string CanView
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
        /// Browsable(false) keeps the connection out of designer property grids.
        /// </summary>
        [Browsable(false)]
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

        /// <summary>
        /// Hidden from property grids like Connection.
        /// </summary>
        [Browsable(false)]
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
		/// Starts every field at a known default: empty names, AccessType "Group" and no
		/// connection.
		/// </summary>
		public AccessRight() 
		{
			this.Initialize();
		}

		private void Initialize()
		{
			this.AccessGroupID = 0;
			this.SectionName = "";
			this.OptionName = "";
			this.FunctionName = "";
			this.Ticked = "";
			this.CanView = "";
			// "Group" makes the staff-based checks join on the staff's AccessGrpID unless a staff
			// lookup replaces this value.
			this.AccessType = "Group";
			this.Connection = null;
			this.sqlComm = null;
			this.sqlTran = null;
			this.ErrorMsg = "";
		}

		/// <summary>
		/// Returns the rights for the current AccessGroupID and AccessType as a DataTable with
		/// Ticked and CanView turned into booleans, ordered by SectionName then OptionName. With
		/// boolOptionWise true, only rows whose OptionName equals the OptionName property are kept.
		/// After a SqlException it returns null and sets ErrorMsg; other exceptions reach the
		/// caller.
		/// </summary>
		public DataTable FetchData(bool boolOptionWise)
		{
			string strSQLComm;
			DataTable dtbl = null;
			SqlDataReader dtrd = null;
			// The wait cursor is restored on both the success path and the SqlException path
			// below.
			Cursor.Current = Cursors.WaitCursor;

			strSQLComm = "Select AccessGroupID, SectionName, OptionName, FunctionName, Ticked, CanView FROM AccessRight WHERE AccessGroupID = @AccessGroupID AND AccessType = @AccessType ";
			// Example: with boolOptionWise true the text becomes "... AND AccessType = @AccessType
			// AND OptionName = @OptionName ORDER BY SectionName, OptionName"; the spaces around
			// each piece keep the clauses apart.
			if(boolOptionWise)
				strSQLComm = strSQLComm + " AND OptionName = @OptionName ";
			strSQLComm = strSQLComm + "ORDER BY SectionName, OptionName";

			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.CommandText = strSQLComm;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = this.AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.Char));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				// The OptionName parameter is added under the same test as the clause, so the text
				// and the parameters always match.
				if(boolOptionWise)
				{
					sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.Char));
					sqlComm.Parameters["@OptionName"].Value = this.OptionName;
				}

				// Unlike the other methods, this reuses an already open connection instead of
				// closing and reopening it; the connection is still closed at the end.
				if(this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				dtrd = sqlComm.ExecuteReader();

				// The columns are typed so that Ticked and CanView come back as Boolean values
				// rather than the stored text.
				dtbl = new DataTable();
				dtbl.Columns.Add("AccessGroupID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("SectionName",System.Type.GetType("System.String"));
				dtbl.Columns.Add("OptionName",System.Type.GetType("System.String"));
				dtbl.Columns.Add("FunctionName",System.Type.GetType("System.String"));
				dtbl.Columns.Add("Ticked",System.Type.GetType("System.Boolean"));
				dtbl.Columns.Add("CanView",System.Type.GetType("System.Boolean"));

				bool boolTicked = false;
				bool boolCanView = false;

				while(dtrd.Read())
				{
					// Only the exact text "Yes" counts as true. "No", any other text, and DBNull
					// (whose ToString is empty) all become false.
					if(dtrd["Ticked"].ToString() == "Yes")
						boolTicked = true;
					else
						boolTicked = false;

					if(dtrd["CanView"].ToString() == "Yes")
						boolCanView = true;
					else
						boolCanView = false;

					dtbl.Rows.Add(new object[]{
						Convert.ToInt32(dtrd["AccessGroupID"]),
						Convert.ToString(dtrd["SectionName"]),
						Convert.ToString(dtrd["OptionName"]),
						Convert.ToString(dtrd["FunctionName"]),
						boolTicked,
						boolCanView});			
				}
				// The reader is closed before the connection and command are released; the catch
				// below repeats the same cleanup.
				dtrd.Close();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return dtbl;

			}
			catch(SqlException e)
			{
				// On a SQL error the partly filled table is disposed and null is returned, so
				// callers must test for null.
				this.ErrorMsg = e.ToString();
				if(dtrd != null)
					dtrd.Close();
				if(dtbl != null)
					dtbl.Dispose();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return null;
			}
			finally
			{
			}
		}
	
		/// <summary>
		/// Adds one AccessRight row from all seven properties in its own transaction and returns
		/// true once committed. On any exception it rolls back, stores the text in ErrorMsg and
		/// returns false. It does not look for an existing row with the same key; UpdateInsertData
		/// does that before calling it.
		/// </summary>
		public bool InsertData()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Closing first gives a freshly opened connection for BeginTransaction. As a side
				// effect, this ends any reader still open on it, including one belonging to a
				// calling method.
				if(this.Connection.State == ConnectionState.Open)
				{
					this.Connection.Close();
				}
				this.Connection.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				// The command must carry the transaction, because SqlClient refuses to run a
				// command without it on a connection that has a pending local transaction.
				sqlComm.Transaction = sqlTran;

				string strSQL;
				strSQL = "INSERT INTO AccessRight (AccessGroupID, ";
				strSQL += "SectionName, OptionName, FunctionName, Ticked, CanView, AccessType) ";
				strSQL += "Values (@AccessGroupID, @SectionName, @OptionName, @FunctionName, @Ticked, @CanView, @AccessType) ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = this.AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = this.SectionName;

				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = this.OptionName;

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = this.FunctionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				sqlComm.Parameters.Add(new SqlParameter("@Ticked", SqlDbType.VarChar));
				sqlComm.Parameters["@Ticked"].Value = this.Ticked;

				sqlComm.Parameters.Add(new SqlParameter("@CanView", SqlDbType.VarChar));
				sqlComm.Parameters["@CanView"].Value = this.CanView;

				sqlComm.ExecuteNonQuery();
				// The commit comes before the connection is closed; closing with the transaction
				// still pending would discard the insert.
				sqlTran.Commit();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(Exception e)
			{
				this.ErrorMsg = e.ToString();
				// Commit clears sqlTran.Connection, so this test skips the rollback when the
				// failure came after the commit or when the field holds a finished transaction.
				if(sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				this.Connection.Close();
				if(sqlComm != null)
					sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}

		}
	
		/// <summary>
		/// Updates the row matching all five key properties with the current CanView, and with
		/// Ticked as well when Ticked is non-empty, in its own transaction. It returns true even
		/// when no row matched, because the affected count is not read. It returns false with
		/// ErrorMsg set when an exception occurs.
		/// </summary>
		public bool UpdateData()
		{
			string strSQL;
			DateTime datDate = Convert.ToDateTime(null);
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if(this.Connection.State == ConnectionState.Open)
				{
					this.Connection.Close();
				}
				this.Connection.Open();

				sqlTran = sqlConn.BeginTransaction();

				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.Transaction = sqlTran;

				strSQL = "UPDATE AccessRight SET ";
				// Example: Ticked "" with CanView "No" gives "UPDATE AccessRight SET CanView =
				// @CanView WHERE ..."; Ticked "Yes" gives "SET Ticked = @Ticked, CanView =
				// @CanView WHERE ...". The parameter below is added under the same test.
				if(this.Ticked.Length > 0)
					strSQL += "Ticked = @Ticked, ";
				strSQL += "CanView = @CanView WHERE AccessGroupID = @AccessGroupID AND SectionName = @SectionName AND OptionName = @OptionName AND FunctionName = @FunctionName AND AccessType = @AccessType";

				sqlComm.CommandText = strSQL;

				if(this.Ticked.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@Ticked", SqlDbType.VarChar));
					sqlComm.Parameters["@Ticked"].Value = this.Ticked;
				}

				sqlComm.Parameters.Add(new SqlParameter("@CanView", SqlDbType.VarChar));
				sqlComm.Parameters["@CanView"].Value = this.CanView;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = this.AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = this.SectionName;

				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = this.OptionName;

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = this.FunctionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				sqlComm.ExecuteNonQuery();
				// The commit must precede the close for the same reason as in InsertData.
				sqlTran.Commit();

				sqlComm.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;

				return true;
			}
			catch(Exception e)
			{
				this.ErrorMsg = e.ToString();
				if(sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				this.Connection.Close();
				if(sqlComm != null)
					sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
	
		/// <summary>
		/// Sets CanView for the current section, option and function on every AccessGroup row:
		/// "Yes" for IDs in intArAccessGroupIDs and "No" for all others. Rows are created as needed
		/// through UpdateInsertData, which also makes Ticked equal CanView. The result reflects
		/// only the last group processed. It is false when there are no groups or when the group
		/// query fails.
		/// </summary>
		public bool UpdateReportAccessGroups(int[] intArAccessGroupIDs)
		{
			SqlDataReader rdrAccessGroup;
			// Reads every AccessGroup ID with no filter, so every group gets a row for this
			// function.
			string strSQLComm = "Select ID from AccessGroup ";
			bool boolTicked = false, boolUpdated = false;
			//Open Connection and get access groups
			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();

				sqlComm = new SqlCommand(strSQLComm,this.Connection);

				rdrAccessGroup = sqlComm.ExecuteReader();
				DataTable dtbl;
				dtbl = new DataTable();
				dtbl.Columns.Add("AccessGroupID",System.Type.GetType("System.Int32"));

				// All IDs are copied into the table before the loop, because each UpdateInsertData
				// call closes and reopens the shared connection, which would end this reader.
				while(rdrAccessGroup.Read())
				{
					dtbl.Rows.Add(new object[]{Convert.ToInt32(rdrAccessGroup["ID"])});
				}
				int intRows = dtbl.Rows.Count;

				//compute access and update
				if(intRows > 0)
				{
					for(int intLoop=0; intLoop < intRows; intLoop++)
					{
						DataRow row = dtbl.Rows[intLoop];
						// Written to the field directly so that UpdateInsertData uses this group
						// as the key.
						intAccessGroupID = Convert.ToInt32(row["AccessGroupID"]);
						strTicked = "";
						boolTicked = false;
						// A null array leaves every group at "No". Example: groups 1, 2 and 3 with
						// the array {2} give 1→"No", 2→"Yes", 3→"No".
						if(intArAccessGroupIDs != null)
						{
							for(int intInnerLoop = 0 ; intInnerLoop < intArAccessGroupIDs.Length; intInnerLoop++)
							{
								if(intArAccessGroupIDs[intInnerLoop] == intAccessGroupID)
									boolTicked = true;
							}
						}
						if(boolTicked)
							strCanView = "Yes";
						else
							strCanView = "No";
						// Each call overwrites boolUpdated, so only the outcome for the last group
						// is returned.
						boolUpdated = UpdateInsertData();
					}
				}
				// By this point sqlComm is the last command created inside UpdateInsertData, not
				// the one that ran the group query.
				rdrAccessGroup.Close();
				sqlComm.Dispose();
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}

			return boolUpdated;		
		}

		
		/// <summary>
		/// Upserts the row keyed by the five key properties. It counts matching rows and copies
		/// CanView into Ticked. It then calls UpdateData when at least one row exists and
		/// InsertData otherwise, and returns that call's result. The count runs outside any
		/// transaction; each of those methods opens its own connection and transaction.
		/// </summary>
		public bool UpdateInsertData()
		{
			int intRows = 0;
			SqlDataReader dtrd;
			string strSQL;
			DateTime datDate = Convert.ToDateTime(null);
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();

				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				
				strSQL = "Select Count(*) as RecCount from AccessRight WHERE AccessGroupID = @AccessGroupID AND SectionName = @SectionName AND OptionName = @OptionName AND FunctionName = @FunctionName AND AccessType = @AccessType";

				sqlComm.CommandText = strSQL;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = this.AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = this.SectionName;

				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = this.OptionName;

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = this.FunctionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				// The count query always yields exactly one row, so the Read below fails only if
				// execution itself fails.
				dtrd = sqlComm.ExecuteReader() ;

				if(dtrd.Read())
				{
					intRows = Convert.ToInt32(dtrd["RecCount"]);
				}
				dtrd.Close();

				// Copying CanView into Ticked stores both flags with the same value. It also means
				// a non-empty CanView makes UpdateData include the Ticked column. Example: CanView
				// "Yes" writes Ticked = "Yes" and CanView = "Yes".
				Ticked = CanView;

				// Example: a count of 1 routes to UpdateData; a count of 0 routes to InsertData.
				if(intRows>0)
					return UpdateData();
				return InsertData();
			}
			catch(Exception e)
			{
				this.ErrorMsg = e.ToString();
				// Rolls back only a transaction still attached to a connection, which here would
				// come from the nested call that failed.
				if(sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
	
		/// <summary>
		/// Checks one function for a staff member, testing CanView when boolCanView is true and
		/// Ticked otherwise. It first reads the staff's AccessType into the AccessType property. It
		/// then matches AccessRight rows through the staff's access group when that type is
		/// "Group", or through the staff ID otherwise. SectionName and OptionName narrow the match
		/// only when non-empty. Any exception returns false.
		/// </summary>
		public bool HasPermission(int intStaffID, bool boolCanView)
		{
			bool boolPermission = true;
			SqlDataReader dtrd;
			string strSQLComm = "";

			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();
				sqlComm = new SqlCommand("Select AccessType from Staff where ID = " + intStaffID.ToString(),this.Connection);
				dtrd = sqlComm.ExecuteReader();

				// If no Staff row is found, AccessType keeps whatever value it held before this
				// call.
				if(dtrd.Read())
					this.AccessType = dtrd["AccessType"].ToString();
				dtrd.Close();
				sqlComm.Dispose();
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}

			if(boolCanView)
			{
				// Example: a staff member with AccessType "Group" and AccessGrpID 4 matches rows
				// whose AccessGroupID is 4; any other type matches rows whose AccessGroupID equals
				// the staff's ID.
				if(this.AccessType == "Group")
					strSQLComm = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";
				else
					strSQLComm = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";
			}
			else
			{
				if(this.AccessType == "Group")
					strSQLComm = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";
				else
					strSQLComm = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";
			}

			// S.ID = @StaffID in the WHERE clause drops the unmatched rows the left join would
			// keep, so only rows tied to this staff member remain.
			strSQLComm += "WHERE AR.FunctionName = @FunctionName and AR.AccessType = @AccessType and S.ID = @StaffID";
			if(this.strSectionName.Length > 0)
				strSQLComm += " and AR.SectionName = @SectionName";
			if(this.strOptionName.Length > 0)
				strSQLComm += " and AR.OptionName = @OptionName";
			
			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();

				sqlComm = new SqlCommand(strSQLComm,this.Connection);


				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = this.FunctionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.strAccessType;

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;

				if(this.strSectionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
					sqlComm.Parameters["@SectionName"].Value = this.SectionName;
				}
				if(this.strOptionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
					sqlComm.Parameters["@OptionName"].Value = this.OptionName;
				}

				// boolPermission starts as true, so for most function names a missing row grants
				// access. The function names tested below are the exceptions: they deny when no
				// row matches.
				dtrd = sqlComm.ExecuteReader();
				if(FunctionName == "Time Manager")
				{
					if(!dtrd.HasRows)
						boolPermission = false;
				}

				if(FunctionName == "Review Time Sheets")
				{
					if(!dtrd.HasRows)
						boolPermission = false;
				}

				// For "Show Read-Only", a missing row leaves the result true. Further down, a
				// Ticked value of "Yes" turns it false, which is the reverse of the other
				// functions.
				if(FunctionName == "Show Read-Only")
				{
					if(!dtrd.HasRows)
						boolPermission = true;
				}

				if(FunctionName == "Access IgnorePeriodLock")
				{
					if(!dtrd.HasRows)
						boolPermission = false;
				}

				if(FunctionName == "Edit Invoices after Sign Off")
				{
					if(!dtrd.HasRows)
						boolPermission = false;
				}

				if(FunctionName == "Edit Credit Note after Sign Off")
				{
					if(!dtrd.HasRows)
						boolPermission = false;
				}

                if (FunctionName == "Access GDPR" || FunctionName == "Access GDPR Events" || 
                FunctionName == "New GDPR Events" || FunctionName == "Edit GDPR Events" || FunctionName == "Delete GDPR Events")
                {
                    if (!dtrd.HasRows)
                        boolPermission = false;
                }

                if (FunctionName == "Anonymise Client" || FunctionName == "Anonymise Supplier" || FunctionName == "Anonymise Staff")
                 {
                    if (!dtrd.HasRows)
                        boolPermission = false;
                }

                if (FunctionName == "Clear Communication" || FunctionName == "Access Opt-In/Opt-Out")
                {
                    if (!dtrd.HasRows)
                        boolPermission = false;
                }

                if (FunctionName == "Export Clients and Services to Accountancy Manager" || 
                    FunctionName == "Export WIP to Accountancy Manager" )
                {
                    if (!dtrd.HasRows)
                        boolPermission = false;
                }

                // Only the first matching row is read; a "No" in it, or a "Yes" for Show
                // Read-Only, revokes the default. Example: Ticked "No" for "Time Manager" gives
                // false, and "Yes" keeps true. The connection is left open here, and the next
                // method closes and reopens it.
                if (dtrd.Read())
				{
					if(boolCanView)
					{
						if(dtrd["CanView"].ToString() == "No")
							boolPermission = false;
					}
					else
					{
						if(FunctionName == "Show Read-Only")
						{
							if(dtrd["Ticked"].ToString() == "Yes")
								boolPermission = false;
						}
						else
						{
							if(dtrd["Ticked"].ToString() == "No")
								boolPermission = false;
						}
					}
				}
				dtrd.Close();
				sqlComm.Dispose();
				return boolPermission;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}
		}

		/// <summary>
		/// Checks a function for the given access group ID directly, using the AccessType property
		/// as it stands; no staff lookup is made. The default is true: a missing row allows, and
		/// only a first row holding "No" in the tested column denies. Exceptions return false.
		/// </summary>
		public bool HasPermission(int intStaffID, bool boolCanView, int intAccessGroupID)
		{
			bool boolPermission = true;
			SqlDataReader dtrd;
			string strSQLComm = "";

			// The column selected matches the flag tested below: CanView when boolCanView is true,
			// Ticked otherwise.
			if(boolCanView)
					strSQLComm = "Select CanView FROM AccessRight Where AccessGroupID = @AccessGrpID and FunctionName = @FunctionName and AccessType = @AccessType";
			else
					strSQLComm = "Select Ticked FROM AccessRight Where AccessGroupID = @AccessGrpID and FunctionName = @FunctionName and AccessType = @AccessType";

			if(this.strSectionName.Length > 0)
				strSQLComm += " and SectionName = @SectionName";
			if(this.strOptionName.Length > 0)
				strSQLComm += " and OptionName = @OptionName";

				try
				{
					if(this.Connection.State == ConnectionState.Open)
						this.Connection.Close();
					this.Connection.Open();

					sqlComm = new SqlCommand(strSQLComm,this.Connection);

					sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
					sqlComm.Parameters["@FunctionName"].Value = this.FunctionName;

					sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
					sqlComm.Parameters["@AccessType"].Value = this.AccessType;

					sqlComm.Parameters.Add(new SqlParameter("@AccessGrpID", SqlDbType.Int));
					sqlComm.Parameters["@AccessGrpID"].Value = intAccessGroupID;

					if(this.strSectionName.Length > 0)
					{
						sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
						sqlComm.Parameters["@SectionName"].Value = this.SectionName;
					}
					if(this.strOptionName.Length > 0)
					{
						sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
						sqlComm.Parameters["@OptionName"].Value = this.OptionName;
					}

					dtrd = sqlComm.ExecuteReader();

					if(dtrd.Read())
					{
						if(boolCanView)
						{
							if(dtrd["CanView"].ToString() == "No")
								boolPermission = false;
						}
						else
						{
							if(dtrd["Ticked"].ToString() == "No")
								boolPermission = false;
						}
					}
					dtrd.Close();
					sqlComm.Dispose();
					return boolPermission;
				}
				catch(Exception e)
				{
					strErrMsg = e.ToString();
					return false;
				}
		}

		/// <summary>
		/// Runs the same staff lookup and query as HasPermission(int, bool) but starts from false.
		/// It grants only when the first matching row holds "Yes" in the tested column. A missing
		/// row or any other text denies, and exceptions return false.
		/// </summary>
		public bool HasArchiveDocumentPermission(int intStaffID, bool boolCanView)
		{
			bool boolPermission = false;
			SqlDataReader dtrd;
			string strSQLComm = "";

			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();
				sqlComm = new SqlCommand("Select AccessType from Staff where ID = " + intStaffID.ToString(),this.Connection);
				dtrd = sqlComm.ExecuteReader();

				if(dtrd.Read())
					this.AccessType = dtrd["AccessType"].ToString();
				dtrd.Close();
				sqlComm.Dispose();
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}

			if(boolCanView)
			{
				if(this.AccessType == "Group")
					strSQLComm = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";
				else
					strSQLComm = "Select AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";
			}
			else
			{
				if(this.AccessType == "Group")
					strSQLComm = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.AccessGrpID ";
				else
					strSQLComm = "Select AR.Ticked FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = S.ID ";
			}

			strSQLComm += "WHERE AR.FunctionName = @FunctionName and AR.AccessType = @AccessType and S.ID = @StaffID";
			if(this.strSectionName.Length > 0)
				strSQLComm += " and AR.SectionName = @SectionName";
			if(this.strOptionName.Length > 0)
				strSQLComm += " and AR.OptionName = @OptionName";
			
			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();

				sqlComm = new SqlCommand(strSQLComm,this.Connection);


				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = this.FunctionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.strAccessType;

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;

				if(this.strSectionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
					sqlComm.Parameters["@SectionName"].Value = this.SectionName;
				}
				if(this.strOptionName.Length > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
					sqlComm.Parameters["@OptionName"].Value = this.OptionName;
				}

				dtrd = sqlComm.ExecuteReader();

				if(FunctionName == "Time Manager")
				{
					if(!dtrd.HasRows)
						boolPermission = false;
				}
                // Example: CanView "Yes" gives true; "No", an empty value or no row leaves the
                // result false.
                if (dtrd.Read())
				{
					if(boolCanView)
					{
						if(dtrd["CanView"].ToString() == "Yes")
							boolPermission = true;
					}
					else
					{
						if(dtrd["Ticked"].ToString() == "Yes")
							boolPermission = true;
					}
				}
				dtrd.Close();
				sqlComm.Dispose();
				return boolPermission;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}
		}

        /// <summary>
        /// Decides whether a staff member may use reports at all, based on rows whose OptionName is
        /// "Reports". After reading the staff's AccessType, it counts all such rows for the staff's
        /// group or staff ID and returns true when there are none. Otherwise it returns true if at
        /// least one row has Ticked = 'Yes' or CanView = 'Yes'. It returns false if none does, or
        /// on an exception.
        /// </summary>
        public bool HasReportPermission(int intStaffID)
		{
			int intModifyCount = 0;
			int intViewCount = 0;
			bool boolPermission = false;
			SqlDataReader dtrd;
			string strSQLComm, strSubQry;

			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();
				sqlComm = new SqlCommand("Select AccessType from Staff where ID = " + intStaffID.ToString(),this.Connection);
				dtrd = sqlComm.ExecuteReader();
			
				if(dtrd.Read())
					this.AccessType = dtrd["AccessType"].ToString();
				dtrd.Close();
				sqlComm.Dispose();
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}

			// Both queries share the same join and the same StaffID and AccessType filters; only
			// the first also requires Ticked = 'Yes'.
			strSQLComm = "Select Count(AR.Ticked) as CanModifyCount FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = ";
			strSubQry = "Select Count(AR.AccessGroupID) as RecCount FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = ";

			if(this.AccessType == "Group")
			{
				strSQLComm += "S.AccessGrpID  ";
				strSubQry += "S.AccessGrpID  ";
			}
			else
			{
				strSQLComm += "S.ID  ";
				strSubQry += "S.ID  ";
			}
			
			strSQLComm += "WHERE AR.Ticked = 'Yes' and AR.OptionName = 'Reports' and S.ID = @StaffID and AR.AccessType = @AccessType";
			strSubQry += "WHERE AR.OptionName = 'Reports' and S.ID = @StaffID and AR.AccessType = @AccessType";

			// Check if the Access Rights exists
			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();

				sqlComm = new SqlCommand(strSubQry,this.Connection);

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				dtrd = sqlComm.ExecuteReader();

				if(dtrd.Read())
					intViewCount = Convert.ToInt32(dtrd["RecCount"].ToString());
				dtrd.Close();

				// Having no report rows at all means unrestricted access. Example: 0 rows gives
				// true; 5 rows with none ticked and 2 viewable gives true; 5 rows with neither
				// gives false.
				if(intViewCount == 0)
					return true;

                // Reset because intViewCount is reused below for the count of viewable rows.
                intViewCount = 0;

				// Now check if the user can modify reports
				sqlComm = new SqlCommand(strSQLComm,this.Connection);

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				dtrd = sqlComm.ExecuteReader();
				if(dtrd.Read())
					intModifyCount = Convert.ToInt32(dtrd["CanModifyCount"].ToString());
				dtrd.Close();

				// now check if this user can view reports
				strSQLComm = "Select Count(AR.CanView) as CanViewCount FROM AccessRight AR  Left Join Staff S on AR.AccessGroupID = ";

				if(this.AccessType == "Group")
					strSQLComm += "S.AccessGrpID  ";
				else
					strSQLComm += "S.ID  ";
				
				strSQLComm += "WHERE AR.CanView = 'Yes' and AR.OptionName = 'Reports' and S.ID = @StaffID and AR.AccessType = @AccessType";
				
				sqlComm = new SqlCommand(strSQLComm,this.Connection);

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				dtrd = sqlComm.ExecuteReader();
				if(dtrd.Read())
					intViewCount = Convert.ToInt32(dtrd["CanViewCount"].ToString());

				if(intModifyCount > 0 || intViewCount > 0)
					boolPermission = true;
				dtrd.Close();
				sqlComm.Dispose();

				return boolPermission;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}
		}

		/// <summary>
		/// Tells whether one report, named by FunctionName under the "Reports" option, should be
		/// listed for a staff member. It returns true when the first matching row has Ticked or
		/// CanView equal to "Yes". No matching row, both flags "No", or an exception gives false.
		/// </summary>
		public bool ShowReportName(int intStaffID)
		{
			// These locals hide the fields of the same name, so reading the flags here leaves the
			// Ticked and CanView properties unchanged.
			string strTicked = "";
			string strCanView = "";
			bool boolShowOption = false;
			SqlDataReader dtrd;
			string strSQLComm;

			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();
				sqlComm = new SqlCommand("Select AccessType from Staff where ID = " + intStaffID.ToString(),this.Connection);
				dtrd = sqlComm.ExecuteReader();
			
				if(dtrd.Read())
					this.AccessType = dtrd["AccessType"].ToString();
				dtrd.Close();
				sqlComm.Dispose();
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}

			strSQLComm = "Select AR.Ticked, AR.CanView FROM AccessRight AR Left Join Staff S on AR.AccessGroupID = ";
			
			if(this.AccessType == "Group")
				strSQLComm += "S.AccessGrpID  ";
			else
				strSQLComm += "S.ID  ";
			
			// OptionName is fixed to 'Reports' here, and the SectionName property is not applied.
			strSQLComm += "WHERE AR.FunctionName = @FunctionName and AR.AccessType = @AccessType and AR.OptionName = 'Reports' and S.ID = @StaffID";

			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();

				sqlComm = new SqlCommand(strSQLComm,this.Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = this.FunctionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = intStaffID;

				dtrd = sqlComm.ExecuteReader();
				if(dtrd.Read())
				{
					strTicked = dtrd["Ticked"].ToString();
					strCanView = dtrd["CanView"].ToString();
				}
				
				if(strTicked == "Yes" || strCanView == "Yes")
					boolShowOption = true;

				dtrd.Close();
				sqlComm.Dispose();
				return boolShowOption;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}
		}
		#region "Read Authorisation Settings in Database"
		
		/// <summary>
		/// Maps the first ticked FunctionName for the current AccessGroupID, SectionName,
		/// OptionName and AccessType to a scope keyword: "All", "None", "Staffwise", "Managerwise",
		/// "Deptwise", "Partnerwise" or "Officewise". A super user gets "All" without a query. An
		/// unrecognised name, no ticked row, or a SqlException also gives "All", while other
		/// exceptions reach the caller.
		/// </summary>
		public string GetSelectionCriteria(bool SuperUser)
		{
			//This function checks selection setting in the Access Rights
			if(SuperUser)
				return "All";
			string strCriteria = "All";
			string strFunction = "";
			string strSQLComm;
			SqlDataReader dtrd = null;
			Cursor.Current = Cursors.WaitCursor;
			strSQLComm = "Select FunctionName ";
			strSQLComm = strSQLComm + "FROM AccessRight ";
			strSQLComm = strSQLComm + "WHERE AccessGroupID = @AccessGroupID and SectionName = @SectionName ";
			strSQLComm = strSQLComm + "and OptionName = @OptionName and AccessType = @AccessType and Ticked = 'Yes' ";
			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.CommandText = strSQLComm;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = this.AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = this.SectionName;

				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = this.OptionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				if(this.Connection.State == ConnectionState.Open)
				{
					this.Connection.Close();
				}
				this.Connection.Open();
				// The query has no ORDER BY, so when several rows are ticked, the row used depends
				// on the order the server returns.
				dtrd = sqlComm.ExecuteReader();
				if(dtrd.Read())
					strFunction = dtrd["FunctionName"].ToString();

				if(strFunction == "All Staff" || strFunction == "All Clients" || 
					strFunction == "All Jobs" || strFunction == "All Events/Tasks/Meetings")
					strCriteria = "All";
				else if(strFunction == "No Staff" || strFunction == "No Clients" || 
					strFunction == "No Jobs" || strFunction == "No Event/Task/Meeting" ||
					strFunction == "No Scanned Document")
					strCriteria = "None";
				else if(strFunction == "Just Me" || strFunction == "All Clients where I am the Lead Staff" ||
					strFunction == "All Jobs where I am the Lead Staff" || strFunction == "Just My Events/Tasks/Meetings")
					strCriteria = "Staffwise";
				else if(strFunction == "All Staff where I am the Manager" || strFunction == "All Clients where I am the Manager" ||
					strFunction == "All Jobs where I am the Manager" || strFunction == "All Events/Tasks/Meetings where I am the Manager")
					strCriteria = "Managerwise";
				else if(strFunction == "All Staff in my Department" || strFunction == "All Clients in my Department" || 
					strFunction == "All Jobs in my Department" || strFunction == "All Events/Tasks/Meetings in my Department")
					strCriteria = "Deptwise";
				else if(strFunction == "All Staff where I am the Partner" || strFunction == "All Clients where I am the Partner" || 
					strFunction == "All Jobs where I am the Partner" || strFunction == "All Events/Tasks/Meetings where I am the Partner")
					strCriteria = "Partnerwise";
				else if(strFunction == "All Staff in my Office" || strFunction == "All Clients in my Office" || 
					strFunction == "All Jobs in my Office" || strFunction == "All Events/Tasks/Meetings in my Office")
					strCriteria = "Officewise";
				dtrd.Close();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return strCriteria;
			}
			catch(SqlException e)
			{
				this.ErrorMsg = e.ToString();
				if(dtrd != null)
					dtrd.Close();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				// A SQL error falls back to "All", the same value a super user receives.
				return "All";
			}
			finally
			{
			}
		}
        /// <summary>
        /// Decides whether one kind of communication (strCommType of "Memo", "Document", "SMS",
        /// "E-Mail", "Fax" or "Phone") is hidden for the current group and option. It returns
        /// "None" when any ticked row is named "No" followed by that type, and "All" otherwise.
        /// Super users, no rows and SqlExceptions all give "All".
        /// </summary>
        public string GetCommunicationCriteria(string strCommType, bool SuperUser)
		{
			//This function checks notice board display setting in the Access Rights
			if(SuperUser)
				return "All";
			string strCriteria = "All";
			string strFunction = "";
			string strSQLComm;
			SqlDataReader dtrd = null;
			Cursor.Current = Cursors.WaitCursor;
			strSQLComm = "Select FunctionName ";
			strSQLComm = strSQLComm + "FROM AccessRight ";
			strSQLComm = strSQLComm + "WHERE AccessGroupID = @AccessGroupID and SectionName = @SectionName ";
			strSQLComm = strSQLComm + "and OptionName = @OptionName and AccessType = @AccessType and Ticked = 'Yes' ";
			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.CommandText = strSQLComm;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = this.AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = this.SectionName;

				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = this.OptionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				if(this.Connection.State == ConnectionState.Open)
				{
					this.Connection.Close();
				}
				this.Connection.Open();
				dtrd = sqlComm.ExecuteReader();
				// Unlike GetSelectionCriteria, every ticked row is scanned, and once "None" is set
				// nothing resets it. Example: strCommType "SMS" with ticked rows "No Memo" and "No
				// SMS" gives "None"; with only "No Memo" the result stays "All".
				while(dtrd.Read())
				{
					strFunction = dtrd["FunctionName"].ToString();
                    if(strCommType == "Memo")
                        if(strFunction == "No Memo")
                            strCriteria = "None";
                    if(strCommType == "Document")
                        if(strFunction == "No Document")
                            strCriteria = "None";
                    if(strCommType == "SMS")
                        if(strFunction == "No SMS")
                            strCriteria = "None";
                    if(strCommType == "E-Mail")
                        if(strFunction == "No E-Mail")
                            strCriteria = "None";
                    if(strCommType == "Fax")
                        if(strFunction == "No Fax")
                            strCriteria = "None";
                    if(strCommType == "Phone")
                        if(strFunction == "No Phone")
                            strCriteria = "None";
				}
				dtrd.Close();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return strCriteria;
			}
			catch(SqlException e)
			{
				this.ErrorMsg = e.ToString();
				if(dtrd != null)
					dtrd.Close();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return "All";
			}
			finally
			{
			}
		}

		/// <summary>
		/// Works like GetSelectionCriteria(bool), but returns "Leadstaffwise" for the two
		/// lead-staff choices and keeps "Staffwise" for "Just Me" and "Just My
		/// Events/Tasks/Meetings". The fallbacks are the same: a super user, an unknown name, no
		/// ticked row or a SqlException gives "All".
		/// </summary>
		public string GetSelectionCriteria(string strReport,bool SuperUser)
		{
			if(SuperUser)
				return "All";
			string strCriteria = "All";
			string strFunction = "";

			string strSQLComm;
			SqlDataReader dtrd = null;
			Cursor.Current = Cursors.WaitCursor;
			strSQLComm = "Select FunctionName ";
			strSQLComm = strSQLComm + "FROM AccessRight ";
			strSQLComm = strSQLComm + "WHERE AccessGroupID = @AccessGroupID and SectionName = @SectionName ";
			strSQLComm = strSQLComm + "and OptionName = @OptionName and AccessType = @AccessType and Ticked = 'Yes' ";
			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.CommandText = strSQLComm;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = this.AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@SectionName", SqlDbType.VarChar));
				sqlComm.Parameters["@SectionName"].Value = this.SectionName;

				sqlComm.Parameters.Add(new SqlParameter("@OptionName", SqlDbType.VarChar));
				sqlComm.Parameters["@OptionName"].Value = this.OptionName;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.VarChar));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				if(this.Connection.State == ConnectionState.Open)
				{
					this.Connection.Close();
				}
				this.Connection.Open();
				dtrd = sqlComm.ExecuteReader();
				if(dtrd.Read())
					strFunction = dtrd["FunctionName"].ToString();

				if(strFunction == "All Staff" || strFunction == "All Clients" || 
					strFunction == "All Jobs" || strFunction == "All Events/Tasks/Meetings")
					strCriteria = "All";
				else if(strFunction == "No Staff" || strFunction == "No Clients" || 
					strFunction == "No Jobs" || strFunction == "No Event/Task/Meeting" ||
					strFunction == "No Scanned Document")
					strCriteria = "None";
				else if(strFunction == "Just Me" || strFunction == "Just My Events/Tasks/Meetings")
					strCriteria = "Staffwise";
				else if(strFunction == "All Clients where I am the Lead Staff" || strFunction == "All Jobs where I am the Lead Staff") 
					strCriteria = "Leadstaffwise";
				else if(strFunction == "All Staff where I am the Manager" || strFunction == "All Clients where I am the Manager" ||
					strFunction == "All Jobs where I am the Manager" || strFunction == "All Events/Tasks/Meetings where I am the Manager")
					strCriteria = "Managerwise";
				else if(strFunction == "All Staff in my Department" || strFunction == "All Clients in my Department" || 
					strFunction == "All Jobs in my Department" || strFunction == "All Events/Tasks/Meetings in my Department")
					strCriteria = "Deptwise";
				else if(strFunction == "All Staff where I am the Partner" || strFunction == "All Clients where I am the Partner" || 
					strFunction == "All Jobs where I am the Partner" || strFunction == "All Events/Tasks/Meetings where I am the Partner")
					strCriteria = "Partnerwise";
				else if(strFunction == "All Staff in my Office" || strFunction == "All Clients in my Office" || 
					strFunction == "All Jobs in my Office" || strFunction == "All Events/Tasks/Meetings in my Office")
					strCriteria = "Officewise";
				dtrd.Close();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return strCriteria;
			}
			catch(SqlException e)
			{
				this.ErrorMsg = e.ToString();
				if(dtrd != null)
					dtrd.Close();
				this.Connection.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return "All";
			}
			finally
			{
			}
		}

		/// <summary>
		/// Returns, as one comma-separated string sorted by description, the access groups whose
		/// row for the current FunctionName has CanView 'Yes', across all sections, options and
		/// access types. Example: matching rows for "Admin" and "Partners" give "Admin,Partners".
		/// No match gives an empty string; after an exception, the text built so far is returned
		/// and ErrorMsg is set.
		/// </summary>
		public string GetReportAccessGroups()
		{
			string strAccessGroups = "";
			bool boolAccessGroup = false;
			SqlDataReader dtrd;
			string strSQLComm = "Select AG.Description from AccessRight AR, AccessGroup AG where AR.AccessGroupID=AG.ID and AR.CanView = 'Yes' and AR.FunctionName = @FunctionName Order By Description";

			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();

				sqlComm = new SqlCommand(strSQLComm,this.Connection);

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.VarChar));
				sqlComm.Parameters["@FunctionName"].Value = this.FunctionName;

				dtrd = sqlComm.ExecuteReader();
				while( dtrd.Read())
				{
					strAccessGroups += dtrd["Description"].ToString() + ",";
					boolAccessGroup = true;					
				}
				// Removes the comma added after the last description; the flag guard means an
				// empty string is never cut.
				if(boolAccessGroup)
					strAccessGroups = strAccessGroups.Substring(0,strAccessGroups.Length-1);

				dtrd.Close();
				sqlComm.Dispose();
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
			}

			return strAccessGroups;
		}

		/// <summary>
		/// Returns a one-column table listing every report as "group name - report name", ordered
		/// by the group's PositionID. After an exception, the rows read so far are returned and
		/// ErrorMsg is set; the table itself is never null.
		/// </summary>
		public DataTable GetReportSources()
		{
			
			DataTable dtbl = new DataTable();
			dtbl.Columns.Add("FunctionName",System.Type.GetType("System.String"));
			string strFunctionName;

			try
			{
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				// Example: group "Sales" with report "Invoices" gives "Sales - Invoices".
				sqlComm.CommandText = "SELECT G.Name +' - '+ N.Name AS FunctionName " +
									"FROM ReportNames N INNER JOIN ReportGroups G " +
									"ON N.GroupID = G.ID " +
									"ORDER BY G.PositionID";
				dtbl.Rows.Clear();
				SqlDataReader dtrd = sqlComm.ExecuteReader();
				while(dtrd.Read())
				{
					strFunctionName = dtrd["FunctionName"].ToString();
					dtbl.Rows.Add(new object[]{strFunctionName});
				}
				dtrd.Close();
				sqlComm.Dispose();

			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				sqlComm.Dispose();
			}

			return dtbl;

		}
		#endregion

		/// <summary>
		/// Reads both flags of the row for the current AccessGroupID, AccessType and FunctionName:
		/// index 0 is Ticked and index 1 is CanView. Each is false only when the stored text is
		/// "No", so a missing row, any other text or an exception leaves both true.
		/// </summary>
		public bool[] HasPermission()
		{
			bool[] boolTickCanView = new bool[2];
			SqlDataReader dtrd = null;
			boolTickCanView[0] = true;
			boolTickCanView[1] = true;

			
			try
			{
				string strSQLComm = "Select Ticked, CanView FROM AccessRight WHERE AccessGroupID = @AccessGroupID AND AccessType = @AccessType AND FunctionName = @FunctionName";
				if(this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();
				sqlComm = new SqlCommand(strSQLComm,this.Connection);

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = this.AccessGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.Char));
				sqlComm.Parameters["@AccessType"].Value = this.AccessType;

				sqlComm.Parameters.Add(new SqlParameter("@FunctionName", SqlDbType.Char));
				sqlComm.Parameters["@FunctionName"].Value = this.FunctionName;

				dtrd = sqlComm.ExecuteReader();
				if(dtrd.Read())
				{
					// Example: Ticked "No" with CanView "Yes" gives {false, true}.
					if(dtrd["Ticked"].ToString() == "No")
						boolTickCanView[0] = false;
					else
						boolTickCanView[0] = true;
						
					if(dtrd["CanView"].ToString() == "No")
						boolTickCanView[1] = false;
					else
						boolTickCanView[1] = true;

				}
				dtrd.Close();
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
			}

			return boolTickCanView;
		}
	}

}
