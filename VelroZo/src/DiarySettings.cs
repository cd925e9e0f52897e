/*
 * Stores one staff member's calendar display settings in memory and moves them to and from a
 * single settings table row through a caller-supplied SQL Server connection. A caller sets
 * Connection and StaffID, usually after InitializeData, then calls FetchData, which copies each
 * column into the string properties and sets Found when a row exists. The caller then edits the
 * properties and, depending on Found, calls InsertData to add the row or UpdateData to overwrite
 * it; each runs one parameterized statement in its own transaction. All three methods share the
 * connection, open it only when it is closed, leave it open, and report SQL failures through
 * ErrorMsg.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	/// <summary>
	/// Holds one staff member's month, week and day calendar display settings as strings, read and
	/// written against one DIARYSETTINGS row keyed by StaffID.
	/// </summary>
	public class DiarySettings
	{
		/// <summary>
		/// Connection shared by every method; none of them closes it, so after the first call it
		/// stays open until the caller closes it.
		/// </summary>
		private SqlConnection sqlConn;
		
		/// <summary>
		/// Holds the text of the last SqlException; nothing here clears it on a later success, so
		/// callers should check the boolean result rather than whether this is empty.
		/// </summary>
		private string strErrMsg;

		/// <summary>
		/// Key for the select, the insert and the update's where clause alike.
		/// </summary>
		private int intStaffID;

		/// <summary>
		/// Settings are kept as the raw column text from ToString, so a NULL column reads back as
		/// an empty string rather than null.
		/// </summary>
		private string strMonthShowWeekend;
		private string strMonthCompressWeekend;
		private string strMonthShowStartTime;
		private string strMonthShowEndTime;
		private string strMonthShowTimeasClock;

		private string strWeekShowStartTime;
		private string strWeekShowEndTime;
		private string strWeekShowTimeasClock;

		private string strDayShowDateNavigator;
		private string strWorkWeekShowDateNavigator;
		private string strWeekShowDateNavigator;
		private string strShowDeadline;
		private string strShowJobPlan;
		private string strShowWorkflow;
		
		/// <summary>
		/// True only after FetchData has read at least one row for the current StaffID.
		/// </summary>
		private bool boolFound;

		#region Registration
		public SqlConnection Connection
		{
			get{ return sqlConn; } 
			set{ sqlConn = value; } 
		}

		public int StaffID
		{
			get{ return intStaffID; } 
			set{ intStaffID = value; } 
		}

		public string MonthShowWeekend
		{
			get{ return strMonthShowWeekend; } 
			set{ strMonthShowWeekend = value; } 
		}

		public string MonthCompressWeekend
		{
			get{ return strMonthCompressWeekend; } 
			set{ strMonthCompressWeekend = value; } 
		}

		public string MonthShowStartTime
		{
			get{ return strMonthShowStartTime; } 
			set{ strMonthShowStartTime = value; } 
		}

		public string MonthShowEndTime
		{
			get{ return strMonthShowEndTime; } 
			set{ strMonthShowEndTime = value; } 
		}

		public string MonthShowTimeasClock
		{
			get{ return strMonthShowTimeasClock; } 
			set{ strMonthShowTimeasClock = value; } 
		}

		public string WeekShowStartTime
		{
			get{ return strWeekShowStartTime; } 
			set{ strWeekShowStartTime = value; } 
		}

		public string WeekShowEndTime
		{
			get{ return strWeekShowEndTime; } 
			set{ strWeekShowEndTime = value; } 
		}

		public string WeekShowTimeasClock
		{
			get{ return strWeekShowTimeasClock; } 
			set{ strWeekShowTimeasClock = value; } 
		}

		public string DayShowDateNavigator
		{
			get{ return strDayShowDateNavigator; } 
			set{ strDayShowDateNavigator = value; } 
		}

		public string WeekShowDateNavigator
		{
			get{ return strWeekShowDateNavigator; } 
			set{ strWeekShowDateNavigator = value; } 
		}

		public string WorkWeekShowDateNavigator
		{
			get{ return strWorkWeekShowDateNavigator; } 
			set{ strWorkWeekShowDateNavigator = value; } 
		}

		public string ShowDeadlineDates
		{
			get{ return strShowDeadline; } 
			set{ strShowDeadline = value; } 
		}

		public string ShowJobPlan
		{
			get{ return strShowJobPlan; } 
			set{ strShowJobPlan = value; } 
		}

		public string ShowWorkflow
		{
			get{ return strShowWorkflow; } 
			set{ strShowWorkflow = value; } 
		}

		/// <summary>
		/// Settable so a caller can clear it before a fetch without calling InitializeData.
		/// </summary>
		public bool Found
		{
			get{ return boolFound; } 
			set{ boolFound = value; } 
		}


		/// <summary>
		/// Settable so a caller can clear an old message before a new call.
		/// </summary>
		public string ErrorMsg
		{
			get{ return strErrMsg; } 
			set{ strErrMsg = value; } 
		}
		#endregion


		#region Class Constructor and Destructor

		/// <summary>
		/// Leaves StaffID at 0, Found false and every string field null until InitializeData,
		/// FetchData or the properties fill them.
		/// </summary>
		public DiarySettings()
		{
		}
		#endregion


		#region InitializeData

		/// <summary>
		/// Week start, end and clock fields and the deadline, job plan and workflow flags are not
		/// reset here, so they keep values from an earlier fetch.
		/// </summary>
		public void InitializeData()
		{
			// StaffID is cleared too, so it must be set after InitializeData and before FetchData;
			// otherwise the queries run against StaffID 0.
			StaffID = 0;

			MonthShowWeekend = "";
			MonthCompressWeekend = "";
			MonthShowStartTime = "";
			MonthShowEndTime = "";
			MonthShowTimeasClock = "";

			DayShowDateNavigator = "";
			WeekShowDateNavigator = "";
			WorkWeekShowDateNavigator = "";

			// Resetting Found here gives FetchData a clean start, since FetchData never sets it
			// back to false.
			boolFound = false;
		}
		#endregion


		#region Fetch Function

		public void FetchData()
		{
			// The wait cursor is reset on the success path only; Cursor.Current applies to the
			// current thread until the cursor is set again.
			Cursor.Current = Cursors.WaitCursor;
    

			// Only fields present in the row are assigned; if no row exists the properties keep
			// their current values and Found stays false.
			String sql = "SELECT * FROM DIARYSETTINGS where StaffID=@StaffID";

			SqlCommand cmd = new SqlCommand(sql, this.Connection);
			cmd = new SqlCommand(sql, this.Connection); 

			try
			{
                
				// The connection is opened only when closed and is left open afterwards, for the
				// insert and update methods to reuse.
				if(this.Connection.State == System.Data.ConnectionState.Closed)
				{
					this.Connection.Open();
				}   
            
				SqlDataReader dr = null;
				// The parameter is typed Int to match the StaffID column, so the key value travels
				// as data and is never spliced into the SQL text.
				cmd.Parameters.Add(new SqlParameter("@StaffID", System.Data.SqlDbType.Int));
				cmd.Parameters["@StaffID"].Value = StaffID;
				dr = cmd.ExecuteReader();


				// If several rows share the StaffID, the last one read wins.
				while (dr.Read())
				{
					MonthShowWeekend = dr["MonthShowWeekend"].ToString();
					MonthCompressWeekend = dr["MonthCompressWeekend"].ToString();
					MonthShowStartTime = dr["MonthShowStartTime"].ToString();
					MonthShowEndTime = dr["MonthShowEndTime"].ToString();
					MonthShowTimeasClock = dr["MonthShowTimeAsClock"].ToString();
					WeekShowStartTime = dr["WeekShowStartTime"].ToString();
					WeekShowEndTime = dr["WeekShowEndTime"].ToString();
					WeekShowTimeasClock = dr["WeekShowTimeAsClock"].ToString();
					DayShowDateNavigator = dr["DayShowDateNavigator"].ToString();
					WeekShowDateNavigator = dr["WeekShowDateNavigator"].ToString();
					WorkWeekShowDateNavigator = dr["WorkWeekShowDateNavigator"].ToString();
					ShowDeadlineDates = dr["ShowDeadlineDates"].ToString();
					ShowJobPlan = dr["ShowJobPlan"].ToString();
					ShowWorkflow = dr["ShowWorkflow"].ToString();

					// Found is only ever set to true here; callers reset it through InitializeData
					// or the Found property before fetching, then use it to choose between
					// InsertData and UpdateData.
					boolFound = true;
				}

				// The reader must be closed before any other command runs on this still-open
				// connection, because a SqlConnection without multiple active result sets allows
				// one open reader at a time.
				dr.Close();
				Cursor.Current = Cursors.Default;
				cmd.Dispose();
			}
			catch (SqlException er)
			{
				// Only SqlException is caught; any other exception type passes to the caller.
				// After a SQL error the properties and Found keep whatever values they held before
				// the call.
				ErrorMsg = er.ToString();
				cmd.Dispose();
			}
		}
		#endregion


		#region Insert Functions

		/// <summary>
		/// Adds a new settings row from the current property values; returns false with ErrorMsg
		/// set on a SQL error.
		/// </summary>
		public bool InsertData()
		{
			string strSQL = "";

			Cursor.Current = Cursors.WaitCursor;

			#region SQL string for insert query
			// The column list and the VALUES list are matched by position, so a column added to
			// one must be added at the same place in the other.
			strSQL="INSERT INTO DIARYSETTINGS (StaffID," +
				"MonthShowWeekend,MonthCompressWeekend,MonthShowStartTime,MonthShowEndTime,MonthShowTimeAsClock," +
				"WeekShowStartTime,WeekShowEndTime,WeekShowTimeAsClock," + 
				"DayShowDateNavigator,WeekShowDateNavigator,WorkWeekShowDateNavigator,"+ 
				"ShowDeadlineDates,ShowJobPlan,ShowWorkflow) ";

			strSQL +="VALUES (@StaffID,@MonthShowWeekend,@MonthCompressWeekend,@MonthShowStartTime,@MonthShowEndTime,@MonthShowTimeAsClock," +
				"@WeekShowStartTime,@WeekShowEndTime,@WeekShowTimeAsClock,"+
				"@DayShowDateNavigator,@WeekShowDateNavigator,@WorkWeekShowDateNavigator," +
				"@ShowDeadlineDates,@ShowJobPlan,@ShowWorkflow)";
			#endregion



			// Both start as null so the catch and finally blocks can tell whether the command and
			// the transaction were ever created.
			SqlCommand cmd = null; 
			SqlTransaction trans = null;

			#region Open Connection

			try 
			{
				cmd = new SqlCommand(strSQL, this.Connection);

				if(this.Connection.State == System.Data.ConnectionState.Closed)
				{
					this.Connection.Open();
				}   

				// The transaction covers a single statement, so it mainly ties the command to the
				// connection's transaction state.
				trans = this.Connection.BeginTransaction();

				// SqlClient requires a command run on a connection with a pending local
				// transaction to carry that transaction, so this assignment must precede
				// ExecuteNonQuery.
				cmd.Transaction = trans;

				#endregion


				#region Paramters for Insert Query
				// Each parameter name must match a placeholder in the VALUES list exactly; the
				// values are assigned by name below.
				cmd.Parameters.Add(new SqlParameter("@StaffID", System.Data.SqlDbType.Int));

				cmd.Parameters.Add(new SqlParameter("@MonthShowWeekend", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@MonthCompressWeekend", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@MonthShowStartTime", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@MonthShowEndTime", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@MonthShowTimeAsClock", System.Data.SqlDbType.VarChar));

				cmd.Parameters.Add(new SqlParameter("@WeekShowStartTime", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@WeekShowEndTime", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@WeekShowTimeAsClock", System.Data.SqlDbType.VarChar));

				cmd.Parameters.Add(new SqlParameter("@DayShowDateNavigator", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@WeekShowDateNavigator", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@WorkWeekShowDateNavigator", System.Data.SqlDbType.VarChar));

				cmd.Parameters.Add(new SqlParameter("@ShowDeadlineDates", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@ShowJobPlan", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@ShowWorkflow", System.Data.SqlDbType.VarChar));
				#endregion

				#region Assigning Values To Parameters
				cmd.Parameters["@StaffID"].Value = StaffID;
				// A property that was never set is null, and a null parameter value makes the
				// command fail for lack of a supplied value, so initialise every property before
				// inserting.
				cmd.Parameters["@MonthShowWeekend"].Value = MonthShowWeekend;
				cmd.Parameters["@MonthCompressWeekend"].Value = MonthCompressWeekend;
				cmd.Parameters["@MonthShowStartTime"].Value = MonthShowStartTime;
				cmd.Parameters["@MonthShowEndTime"].Value = MonthShowEndTime;
				cmd.Parameters["@MonthShowTimeAsClock"].Value = MonthShowTimeasClock;
				cmd.Parameters["@WeekShowStartTime"].Value = WeekShowStartTime;
				cmd.Parameters["@WeekShowEndTime"].Value = WeekShowEndTime;
				cmd.Parameters["@WeekShowTimeAsClock"].Value = WeekShowTimeasClock;
				cmd.Parameters["@DayShowDateNavigator"].Value = DayShowDateNavigator;
				cmd.Parameters["@WeekShowDateNavigator"].Value = WeekShowDateNavigator;
				cmd.Parameters["@WorkWeekShowDateNavigator"].Value = WorkWeekShowDateNavigator;
				cmd.Parameters["@ShowDeadlineDates"].Value = ShowDeadlineDates;
				cmd.Parameters["@ShowJobPlan"].Value = ShowJobPlan;
				cmd.Parameters["@ShowWorkflow"].Value = ShowWorkflow;
				#endregion

				// A duplicate StaffID is only rejected if the table has a key or unique constraint
				// on it; otherwise a second row is added, and FetchData will then keep the last
				// row it reads.
				cmd.ExecuteNonQuery();		
				trans.Commit();
			}
			catch (SqlException er)
			{
				ErrorMsg = er.ToString();
				// Rollback runs only when BeginTransaction succeeded; if Open itself failed there
				// is no transaction to undo.
				if (trans != null) trans.Rollback();
				cmd.Dispose();
				// The finally block still runs before this false is returned, disposing the
				// transaction and restoring the cursor.
				return false;
			}
			finally
			{
				// Dispose runs again here after the catch block; disposing a command twice has no
				// further effect.
				cmd.Dispose();
				if (trans != null) trans.Dispose();

				Cursor.Current = Cursors.Default;
			}
			// Reached only after the commit succeeded, since every caught failure has already
			// returned false.
			return true;
		}
		#endregion


		#region Update Functions

		/// <summary>
		/// To Update the Table Information
		/// </summary>
		/// <returns></returns>
		public bool UpdateData()
		{
			string strSQL = "";

			Cursor.Current = Cursors.WaitCursor;

			#region SQL string for update query
			// StaffID is set to its own value, so the key column is left unchanged.
			strSQL = "UPDATE DIARYSETTINGS SET StaffID=@StaffID," +
				"MonthShowWeekend=@MonthShowWeekend,MonthCompressWeekend=@MonthCompressWeekend," + 
				"MonthShowStartTime=@MonthShowStartTime,MonthShowEndTime=@MonthShowEndTime,MonthShowTimeAsClock=@MonthShowTimeAsClock," +
				"WeekShowStartTime=@WeekShowStartTime,WeekShowEndTime=@WeekShowEndTime,WeekShowTimeAsClock=@WeekShowTimeAsClock," + 
				"DayShowDateNavigator=@DayShowDateNavigator,WeekShowDateNavigator=@WeekShowDateNavigator,WorkWeekShowDateNavigator=@WorkWeekShowDateNavigator," + 
				"ShowDeadlineDates=@ShowDeadlineDates,ShowJobPlan=@ShowJobPlan,ShowWorkflow=@ShowWorkflow " +
				"where StaffID=@StaffID ";
			#endregion



			// Null until created, for the same checks in catch and finally as in the insert.
			SqlCommand cmd = null; 
			SqlTransaction trans = null;

			#region Open Connection

			try 
			{
				cmd = new SqlCommand(strSQL, this.Connection);

				if(this.Connection.State == System.Data.ConnectionState.Closed)
				{
					this.Connection.Open();
				}   

				// The update gets its own transaction on the shared connection; as with the
				// insert, it must be committed or rolled back before the connection can start
				// another.
				trans = this.Connection.BeginTransaction();

				cmd.Transaction = trans;

				#endregion


				#region Paramters for Update Query
				// Parameters and their order mirror the insert, so a new setting has to be added
				// to both statements and both parameter lists.
				cmd.Parameters.Add(new SqlParameter("@StaffID", System.Data.SqlDbType.Int));

				cmd.Parameters.Add(new SqlParameter("@MonthShowWeekend", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@MonthCompressWeekend", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@MonthShowStartTime", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@MonthShowEndTime", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@MonthShowTimeAsClock", System.Data.SqlDbType.VarChar));

				cmd.Parameters.Add(new SqlParameter("@WeekShowStartTime", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@WeekShowEndTime", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@WeekShowTimeAsClock", System.Data.SqlDbType.VarChar));

				cmd.Parameters.Add(new SqlParameter("@DayShowDateNavigator", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@WeekShowDateNavigator", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@WorkWeekShowDateNavigator", System.Data.SqlDbType.VarChar));

				cmd.Parameters.Add(new SqlParameter("@ShowDeadlineDates", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@ShowJobPlan", System.Data.SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@ShowWorkflow", System.Data.SqlDbType.VarChar));
				#endregion

				#region Assigning Variables to Parameters of Query
				// The same null rule as the insert applies: every property must hold a value,
				// including the week fields that InitializeData leaves alone.
				cmd.Parameters["@StaffID"].Value = StaffID;
				cmd.Parameters["@MonthShowWeekend"].Value = MonthShowWeekend;
				cmd.Parameters["@MonthCompressWeekend"].Value = MonthCompressWeekend;
				cmd.Parameters["@MonthShowStartTime"].Value = MonthShowStartTime;
				cmd.Parameters["@MonthShowEndTime"].Value = MonthShowEndTime;
				cmd.Parameters["@MonthShowTimeAsClock"].Value = MonthShowTimeasClock;
				cmd.Parameters["@WeekShowStartTime"].Value = WeekShowStartTime;
				cmd.Parameters["@WeekShowEndTime"].Value = WeekShowEndTime;
				cmd.Parameters["@WeekShowTimeAsClock"].Value = WeekShowTimeasClock;
				cmd.Parameters["@DayShowDateNavigator"].Value = DayShowDateNavigator;
				cmd.Parameters["@WeekShowDateNavigator"].Value = WeekShowDateNavigator;
				cmd.Parameters["@WorkWeekShowDateNavigator"].Value = WorkWeekShowDateNavigator;
				cmd.Parameters["@ShowDeadlineDates"].Value = ShowDeadlineDates;
				cmd.Parameters["@ShowJobPlan"].Value = ShowJobPlan;
				cmd.Parameters["@ShowWorkflow"].Value = ShowWorkflow;
				#endregion

				// When no row has this StaffID the statement changes nothing and raises no error,
				// so the method still returns true; callers rely on Found from FetchData to choose
				// InsertData instead.
				cmd.ExecuteNonQuery();		
				trans.Commit();
			}
			catch (SqlException er)
			{
				ErrorMsg = er.ToString();
				// A rollback leaves the stored row exactly as it was before the call.
				if (trans != null) trans.Rollback();
				cmd.Dispose();
				return false;
			}
			finally
			{
				// Runs on both paths, so the transaction and command are released and the default
				// cursor comes back whether the update succeeded or failed.
				cmd.Dispose();
				if (trans != null) trans.Dispose();

				Cursor.Current = Cursors.Default;
			}
			// True means the statement ran and committed, not that a row was matched.
			return true;
		}
		#endregion
	}
}
