/*
 * Task-table maintenance for the diary: marking tasks complete, clearing snoozes whose time has
 * passed, reading and writing a task's reference and recurrence fields, resolving client and
 * supplier names, and overwriting a task row with values taken from Outlook. Every method uses the
 * shared Connection field and opens it only when it is closed. Most report a SqlException by
 * storing its message in ErrorMsg. Writes run in a transaction that is committed after one
 * statement. Several reads take the task key from the ID property, so the caller must set ID
 * before calling them.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
	public partial class DiaryData
	{
		/// <summary>
		/// Sets the task with key intTskID to 'Completed' and stamps intStfID and the local time as
		/// its last change. Returns false with ErrorMsg set on a SqlException, and true otherwise,
		/// including when no row has that key.
		/// </summary>
		public bool MakeComplete(int intTskID, int intStfID)
		{
			SqlCommand myCommand = null;
			SqlTransaction myTransaction = null;
			string strSql = "UPDATE TASK Set TaskStatus = 'Completed', LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn " +
				"where ID = @ID";
			try
			{
				myCommand = new SqlCommand(strSql, Connection);
				if (Connection.State == ConnectionState.Closed)
					Connection.Open();
				// The transaction holds only this one UPDATE, so the commit or rollback decides
				// whether that single statement takes effect.
				myTransaction = Connection.BeginTransaction();
				myCommand.Transaction = myTransaction;
				myCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@LastChangedOn" , SqlDbType.DateTime));
				myCommand.Parameters["@ID"].Value = intTskID;
				myCommand.Parameters["@LastChangedBy"].Value = intStfID;
				// The time comes from the client machine's clock, not from the database server.
				myCommand.Parameters["@LastChangedOn"].Value = DateTime.Now;
				myCommand.ExecuteNonQuery();
				myTransaction.Commit();
			}
			catch (SqlException SQLexc)
			{
				// A failure before BeginTransaction leaves myTransaction null, so the rollback is
				// skipped in that case.
				if (myTransaction != null)
					myTransaction.Rollback();
				ErrorMsg = SQLexc.Message;
				Connection.Close();
				myCommand.Dispose();
				if (myTransaction != null)
					myTransaction.Dispose();
				return false;
			}
			finally
			{
				// Runs on success and after the catch, so the connection ends closed whichever way
				// the method leaves.
				Connection.Close();
				myCommand.Dispose();
				if (myTransaction != null)
					myTransaction.Dispose();
			}

			// ExecuteNonQuery's row count is not checked, so a task key that matches nothing still
			// returns true.
			return true;
		}

		/// <summary>
		/// Same steps and result rules as MakeComplete, but the UPDATE also sets History to 'Yes'
		/// in the same statement.
		/// </summary>
		public bool MakeCompleteAndSendToHistory(int intTskID, int intStfID)
		{
			SqlCommand myCommand = null;
			SqlTransaction myTransaction = null;
			string strSql = "UPDATE TASK Set TaskStatus = 'Completed', History = 'Yes', LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn " +
				"where ID = @ID";
			try
			{
				myCommand = new SqlCommand(strSql, Connection);
				if (Connection.State == ConnectionState.Closed)
					Connection.Open();
				myTransaction = Connection.BeginTransaction();
				myCommand.Transaction = myTransaction;
				myCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@LastChangedOn" , SqlDbType.DateTime));
				myCommand.Parameters["@ID"].Value = intTskID;
				myCommand.Parameters["@LastChangedBy"].Value = intStfID;
				myCommand.Parameters["@LastChangedOn"].Value = DateTime.Now;
				myCommand.ExecuteNonQuery();
				myTransaction.Commit();
			}
			catch (SqlException SQLexc)
			{
				if (myTransaction != null)
					myTransaction.Rollback();
				ErrorMsg = SQLexc.Message;
				Connection.Close();
				myCommand.Dispose();
				if (myTransaction != null)
					myTransaction.Dispose();
				return false;
			}
			finally
			{
				Connection.Close();
				myCommand.Dispose();
				if (myTransaction != null)
					myTransaction.Dispose();
			}

			return true;
		}

		/// <summary>
		/// Finds every task whose snooze is on and whose SnoozeDateTime is already in the past,
		/// then switches SnoozeStatus to 'No' for all of them in one UPDATE. Errors of any type are
		/// caught and stored in ErrorMsg, and the method returns nothing.
		/// </summary>
		public void UpdateSnoozeStatus()
		{
			string strSql = "", strIDs = "";
			// GetDate() is evaluated on the database server, so the expiry test uses the server's
			// clock rather than the client's.
			strSql = "select ID from task where SnoozeStatus=@SnoozeStatus " +
				"and SnoozeDateTime<GetDate() ";

			SqlCommand myCommand = new SqlCommand(strSql, Connection);
			myCommand.Parameters.Add(new SqlParameter("@SnoozeStatus", SqlDbType.VarChar));
			myCommand.Parameters["@SnoozeStatus"].Value = "Yes";

			SqlDataReader myReader = null;

			try
			{
				if (Connection.State == ConnectionState.Closed)
					Connection.Open();
				myReader = myCommand.ExecuteReader();

				while (myReader.Read()) 
				{
					// The keys are collected into a comma-separated text list because one
					// SqlParameter cannot hold a set of values for IN.
					strIDs = strIDs + myReader["ID"].ToString() + ",";
				}
				// The reader must be closed before the same connection can run the UPDATE below.
				myReader.Close();

				if(strIDs != "")
				{
					// Drops the trailing comma: keys 4 and 9 give "4,9," and then "4,9". When no
					// row matched, the list stays empty and no UPDATE runs.
					strIDs=strIDs.Remove((strIDs.Length - 1), 1);
				
					// The list holds only values read from the integer ID column, and it is placed
					// straight into the IN clause.
					strSql = "UPDATE Task set SnoozeStatus=@SStatus where ID in (" + strIDs + ") ";
					myCommand.CommandText = strSql;
					// The command is reused, so @SnoozeStatus from the SELECT is still attached
					// but does not appear in the new text.
					myCommand.Parameters.Add(new SqlParameter("@SStatus", SqlDbType.VarChar));
					myCommand.Parameters["@SStatus"].Value = "No";
					myCommand.ExecuteNonQuery();
				}
			}
				
			catch(Exception theException)
			{
				// Resets the cursor so the user interface does not stay busy after a failure.
				Cursor.Current = Cursors.Default;
				ErrorMsg = theException.Message;
				Connection.Close();
				if (myReader != null)
					myReader.Close();
				myCommand.Dispose();
			}
		}

		/// <summary>
		/// Clears expired snoozes at the taskdetail level with a single UPDATE. The two IN
		/// subqueries are independent: a row is reset when its taskid appears in any expired row
		/// and its staffid appears in any expired row, not necessarily the same row.
		/// </summary>
		public void UpdateSnoozeStatusForMultiple()
		{
			string strSql = "", strIDs = "";
			strSql = "update taskdetail set snoozestatus='No' where taskid in(select taskid from taskdetail where SnoozeStatus='Yes' and SnoozeDateTime<GetDate() ) and staffid in (select StaffID from taskdetail where SnoozeStatus='Yes' and SnoozeDateTime<GetDate() )";

			SqlCommand myCommand = new SqlCommand(strSql, Connection);
			// The statement text contains no @SnoozeStatus, so this parameter does not affect the
			// query.
			myCommand.Parameters.Add(new SqlParameter("@SnoozeStatus", SqlDbType.VarChar));
			myCommand.Parameters["@SnoozeStatus"].Value = "Yes";

			SqlDataReader myReader = null;

			try
			{
				if (Connection.State == ConnectionState.Closed)
					Connection.Open();

				// ExecuteReader sends the UPDATE to the server, where it runs; the reader is
				// opened only to be closed.
				myReader = myCommand.ExecuteReader();
				myReader.Close();
			}
			catch(Exception theException)
			{
				Cursor.Current = Cursors.Default;
				ErrorMsg = theException.Message;
				Connection.Close();
				if (myReader != null)
					myReader.Close();
				myCommand.Dispose();
			}
		}

		/// <summary>
		/// Returns the highest ID in the Task table. The connection is closed afterwards on
		/// success. Any exception, including one from converting the result, is shown in a message
		/// box, and the method returns 0.
		/// </summary>
		public int MaxID()
		{
			int intMaxID = 0;
			try
			{
				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = Connection;

				// The method opens the connection unless it is already Open.
				if (!(Connection.State == ConnectionState.Open))
					Connection.Open();

				string strSql = "select Max(T.ID)as MID from Task T ";
				myCommand.CommandText = strSql;
				SqlDataReader myReader = myCommand.ExecuteReader();
				if (myReader.Read())
				{
					// MAX over an empty table yields NULL, which reaches this conversion.
					intMaxID = Convert.ToInt32(myReader["MID"]);
				}
				myReader.Close();
				Connection.Close();
				myCommand.Dispose();
			}
			catch(Exception theException)
			{
				MessageBox.Show(theException.ToString());
				return 0;
			}
			return intMaxID;
		}

		/// <summary>
		/// Builds a supplier's display text from the intSupplierID field in the form "Name [Code]",
		/// or only the name when the code is blank. Returns an empty string when no supplier row
		/// matches or when anything fails.
		/// </summary>
		public string GetSupplierNameWithCode()
		{
			string strName = "";
			string strCode = "";
			string strNameWithCode = "";
			SqlCommand myCommand = null;

			// The key is an integer field turned into text and placed in the SQL. The LEFT JOIN
			// keeps a supplier that has no Name row; its name then reads as an empty string.
			strCode = "SELECT SU.Code, NCL.Name FROM Supplier SU Left Join Name NCL on NCL.ID = SU.NameID WHERE SU.ID = " + intSupplierID.ToString();
		
			try
			{
				// The connection is always closed and reopened here, whatever state it was in.
				if (Connection.State == ConnectionState.Open)
					Connection.Close();
				Connection.Open();

				myCommand = new SqlCommand(strCode, Connection);
				SqlDataReader myReader = myCommand.ExecuteReader();

				if (myReader.Read()) 
				{	
					strNameWithCode = myReader["Code"].ToString().Trim();
					strName = myReader["Name"].ToString().Trim();
					// Example: Code "NT1" and Name "North Timber" give "North Timber [NT1]". A
					// code that is blank after trimming gives just "North Timber".
					if (strNameWithCode.Length > 0)
						strNameWithCode = strName  + " [" + strNameWithCode + "]";
					else
						strNameWithCode = strName;
				}
				myReader.Close();
				myCommand.Dispose();
			}	

			catch
			{
			}
			// The empty catch swallows every error and sets no ErrorMsg, so an empty result can
			// also mean a failure.
			return strNameWithCode;
		}

		/// <summary>
		/// Loads the recurrence columns of the task with key ID into this object's properties.
		/// </summary>
		public void FetchRecurrenceData()
		{
			Cursor.Current = Cursors.WaitCursor;

			string strSql = "SELECT Frequency," + 
				"Daily_Day," +
				"Weekly_No," +
				"Weekly_Week," +
				"Monthly_Day," +
				"Monthly_Month," +
				"Yearly_Month," +
				"Yearly_Day," +
				"StartDate, " +
				"NoOfEntries, " +
				"EndDate, " +
				"NoEndDate " +
				"FROM TASK  WHERE ID = @ID ";
			SqlCommand myCommand = new SqlCommand(strSql, Connection);
			myCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			myCommand.Parameters["@ID"].Value = ID;
			try
			{
				if (Connection.State == ConnectionState.Closed)
					Connection.Open();
				SqlDataReader myReader=null;
				myReader = myCommand.ExecuteReader();

				// If no row matches, none of the properties change. If more than one row matches,
				// the last row read wins.
				while (myReader.Read()) 
				{
					Frequency=myReader["Frequency"].ToString().Trim();
					// A NULL Daily_Day becomes an empty string, because DBNull converts to an
					// empty string.
					DailyDay=myReader["Daily_Day"].ToString();
					// A task that does not recur has NULL in the numeric columns, read here as 0.
					WeekNo=Convert.IsDBNull(myReader["Weekly_No"]) ? 0 : Convert.ToInt32(myReader["Weekly_No"]);
					WeeklyWeek=myReader["Weekly_Week"].ToString();
					MonthDay=Convert.IsDBNull(myReader["Monthly_Day"]) ? 0 : Convert.ToInt32(myReader["Monthly_Day"]);
					MonthlyMonth=Convert.IsDBNull(myReader["Monthly_Month"]) ? 0 : Convert.ToInt32(myReader["Monthly_Month"]);
					YearlyMonth=Convert.IsDBNull(myReader["Yearly_Month"]) ? 0 : Convert.ToInt32(myReader["Yearly_Month"]);
					YearlyDay=Convert.IsDBNull(myReader["Yearly_Day"]) ? 0 : Convert.ToInt32(myReader["Yearly_Day"]);
					if(!Convert.IsDBNull(myReader["StartDate"]))
					{
						FromDate=Convert.ToDateTime(myReader["StartDate"]);
					}
					NoOfEntries=Convert.IsDBNull(myReader["NoOfEntries"]) ? 0 : Convert.ToInt32(myReader["NoOfEntries"]);
					// FromDate and ToDate are set only when StartDate and EndDate are not NULL, so
					// a task without them keeps whatever the dates held before.
					if(!Convert.IsDBNull(myReader["EndDate"]))
					{
						ToDate=Convert.ToDateTime(myReader["EndDate"]);
					}
					// NoEndDate is kept as text; a NULL column gives an empty string.
					NoEndDate = myReader["NoEndDate"].ToString();
				}
				myReader.Close();
				Cursor.Current = Cursors.Default;
			}
				
			catch(SqlException SQLexc)
			{
				// Only SqlException is caught here; a conversion error in the loop above is not
				// caught by this method.
				Cursor.Current = Cursors.Default;
				ErrorMsg = SQLexc.Message;
				Connection.Close();
				myCommand.Dispose();
			}
		}

		/// <summary>
		/// Returns the RefID stored for the task with key ID, or 0 when the row is missing, the
		/// column is NULL, or the query fails with a SqlException.
		/// </summary>
		public int SelectRefID()
		{
			// The reset runs before the query, so every path that fails or finds nothing returns 0
			// instead of a value left from an earlier call.
			intRefID=0;
			Cursor.Current = Cursors.WaitCursor;

			string strSql = "SELECT RefID FROM TASK WHERE ID = @ID ";

			SqlCommand myCommand = new SqlCommand(strSql, Connection);
			myCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			myCommand.Parameters["@ID"].Value = ID;
			try
			{
				if (Connection.State == ConnectionState.Closed)
					Connection.Open();
				SqlDataReader myReader = null;
				myReader = myCommand.ExecuteReader();

				if(myReader.Read()) 
				{
					if(myReader["RefID"] != System.DBNull.Value)
					{
						// The value goes through text before it becomes an integer.
						intRefID = Convert.ToInt32(myReader["RefID"].ToString());
					}
					else
					{
						intRefID = 0;
					}
				}
				myReader.Close();
				Cursor.Current = Cursors.Default;
			}
				
			catch(SqlException SQLexc)
			{
				Cursor.Current = Cursors.Default;
				ErrorMsg = SQLexc.Message;
				Connection.Close();
				myCommand.Dispose();
			}
			return intRefID;
		}

		/// <summary>
		/// Looks up a client key by exact name through the Name table. Returns true when a match
		/// exists and false when none does or a SqlException occurs.
		/// </summary>
		public bool SetClientID(string strClient)
		{
			// The WHERE test on N.Name discards client rows with no matching Name row, so the LEFT
			// JOIN acts like an inner join here.
			string strSql = "SELECT C.ID FROM Client C LEFT JOIN NAME N ON C.NAMEID = N.ID " +
				"WHERE N.Name = @Name ";

			SqlCommand myCommand = new SqlCommand(strSql, Connection);
			SqlDataReader myReader=null;
			try
			{
				myCommand.Parameters.Add(new SqlParameter("@Name", SqlDbType.VarChar));
				myCommand.Parameters["@Name"].Value = strClient;

				if (Connection.State == ConnectionState.Closed)
					Connection.Open();
				myReader = myCommand.ExecuteReader();

				if(myReader.Read())
				{
					// An intClientID that is already 1 or more is kept. Only a value below 1 is
					// replaced by the key that was found. With several clients of the same name,
					// the first row returned is used.
					if (intClientID < 1)
						intClientID = Convert.ToInt32(myReader["ID"]);
					myReader.Close();
					myCommand.Dispose();

					// Returns true whenever a name matched, even if intClientID kept its earlier
					// value.
					return true;
				}
				else
				{
					myReader.Close();
					myCommand.Dispose();

					return false;
				}
			}

			catch(SqlException SQLexc)
			{
				ErrorMsg = SQLexc.Message;
				if (myReader != null)
					myReader.Close();
				myCommand.Dispose();
				return false;
			}
		}


        /// <summary>
        /// Overwrites the task row or rows whose OriginalID equals the OriginalID property, using
        /// the values in this object's properties. Returns false with ErrorMsg set on a
        /// SqlException, and true otherwise, even when no row matched.
        /// </summary>
        public bool UpdateDataFromOutlook()
		{
			Cursor.Current=Cursors.WaitCursor;
			// Every column except the keys is rewritten, including CreatedBy and CreatedOn, so
			// each update replaces the creation stamp.
			string strSql = "UPDATE TASK SET TaskType=@TaskType,StaffID=@StaffID,ClientID=@ClientID,JobID=@JobID,SupplierID=@SupplierID,AssignToID=@AssignToID,"+
				"FolderID=@FolderID,CallTypeID=@CallTypeID,ContactID=@ContactID,"+
				"ContactName=@ContactName,TaskDesc=@TaskDesc,StartDateTime=@StartDateTime,"+
				"EndDateTime=@EndDateTime,TaskStatus=@TaskStatus,TaskPriority=@TaskPriority,"+
				"Location=@Location,"+
				"TaskRemind=@TaskRemind," +
				"RemindTime=@RemindTime," +
				"TaskNotes=@TaskNotes," +
				"ContinuingTask=@ContinuingTask," +
				"CreatedBy=@CreatedBy," +
				"CreatedOn=@CreatedOn,"+
				"Status=@Status,"+
				"SnoozeDateTime=@SnoozeDateTime," +
				"SnoozeStatus=@SnoozeStatus ," +
				"WipID=@WipID, " +
				"ActivityID=@ActivityID, " +
				"CostID=@CostID, "+
				"Amount=@Amount, "+
				"Unit=@Unit, "+
				"RateID=@RateID, "+
				"RateAmount=@RateAmount, "+
				"RefID=@RefID, "+
				"IsRecurrence=@IsRecurrence, "+
				"RecID=@RecID,"+
				"RecAllDay=@RecAllDay, "+
				"Type=@Type,"+
				"EventType=@EventType," +
				"DayNumber=@DayNumber," +
				" DayOfWeekMask= @DayOfWeekMask,"+
				"Duration=@Duration,"+
				"EndTime=@EndTime,"+
				"Instance=@Instance,"+
				"Periodicity=@Periodicity,"+
				"MonthOfYear= @MonthOfYear,"+
				"WeekOfMonth=@WeekOfMonth,"+
				"WeekDays=@WeekDays,"+
				"NoEndDate=@NoEndDate,"+
				"OccurrenceCount=@OccurrenceCount,"+
				"PatternStartDate=@PatternStartDate,"+
				"PatternEndDate=@PatternEndDate,"+
				"StartTime=@StartTime,"+
				"Range=@Range,"+
				"AllDay=@AllDay,"+
				"HalfDay=@HalfDay,"+
				"OffSite=@OffSite,"+
				"Label=@Label,"+
				"RecDescription=@RecDescription,"+
				"RecurrenceInfo=@RecurrenceInfo," +
				"Attachment=@Attachment," +
				"HasAttachment=@HasAttachment," +
				"CreatedDiaryDate=@CreatedDiaryDate " +
				"WHERE OriginalID=@OriginalID";

			SqlCommand myCommand = null;
			SqlTransaction myTransaction = null;
			
			try
			{
				myCommand = new SqlCommand(strSql, Connection);
				if (Connection.State == ConnectionState.Closed)
					Connection.Open();
				myTransaction = Connection.BeginTransaction();
				myCommand.Transaction = myTransaction;

				// Parameters are bound by name, so their order here does not have to match the
				// order in the SQL text.
				myCommand.Parameters.Add(new SqlParameter("@TaskType", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@AssignToID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@FolderID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@CallTypeID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@ContactID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@ContactName", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@TaskStatus", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@TaskPriority", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@Location", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@RemindTime", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@TaskNotes", SqlDbType.NText));
				myCommand.Parameters.Add(new SqlParameter("@ContinuingTask", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@SnoozeDateTime", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@SnoozeStatus", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@WipID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@CostID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
				myCommand.Parameters.Add(new SqlParameter("@Unit", SqlDbType.Float));
				myCommand.Parameters.Add(new SqlParameter("@RateID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@RateAmount", SqlDbType.Float));
				myCommand.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@AllDay", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@HalfDay", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@OffSite", SqlDbType.VarChar));

				myCommand.Parameters.Add(new SqlParameter("@IsRecurrence", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@RecID", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@RecAllDay", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@Type", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@EventType", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@DayNumber", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@DayOfWeekMask", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@Duration", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@EndTime", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@Instance", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@Periodicity", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@MonthOfYear", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@WeekOfMonth", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@WeekDays", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@NoEndDate", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@OccurrenceCount", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@PatternStartDate", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@PatternEndDate", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@StartTime", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@Range", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@Label", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@RecDescription", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@RecurrenceInfo", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@Attachment", SqlDbType.NText));
				myCommand.Parameters.Add(new SqlParameter("@HasAttachment", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@OriginalID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@CreatedDiaryDate", SqlDbType.DateTime));
				
				// Null notes and descriptions are stored as NULL; all other text is trimmed first.
				if (TaskNotes == null)
					myCommand.Parameters["@TaskNotes"].Value = System.Convert.DBNull;
				else
					myCommand.Parameters["@TaskNotes"].Value = TaskNotes.Trim();
				if(TaskDesc == null)
					myCommand.Parameters["@TaskDesc"].Value= System.Convert.DBNull;
				else
					myCommand.Parameters["@TaskDesc"].Value= TaskDesc.Trim();
				myCommand.Parameters["@TaskType"].Value = TaskType;
				myCommand.Parameters["@ContinuingTask"].Value = ContinuingTask;
				myCommand.Parameters["@StaffID"].Value = StaffID;
				myCommand.Parameters["@ClientID"].Value = ClientID;
				myCommand.Parameters["@JobID"].Value = JobID;
				myCommand.Parameters["@SupplierID"].Value = SupplierID;
				myCommand.Parameters["@AssignToID"].Value = AssignToID;
				myCommand.Parameters["@FolderID"].Value = FolderID;
				myCommand.Parameters["@CallTypeID"].Value = CallTypeID;
				myCommand.Parameters["@ContactID"].Value = ContactID;
				myCommand.Parameters["@ContactName"].Value= ContactName;
				// Dates that IsBlankDate rejects are written as NULL rather than as a placeholder
				// date value.
				if (IsBlankDate(StartDateTime))
				{
					myCommand.Parameters["@StartDateTime"].Value = System.DBNull.Value;
				}
				else
				{
					myCommand.Parameters["@StartDateTime"].Value = StartDateTime;
				}
				if (IsBlankDate(EndDateTime))
				{
					myCommand.Parameters["@EndDateTime"].Value = System.DBNull.Value;
				}
				else
				{
					myCommand.Parameters["@EndDateTime"].Value = EndDateTime;
				}
				myCommand.Parameters["@TaskStatus"].Value = TaskStatus;
				myCommand.Parameters["@TaskPriority"].Value = TaskPriority;
				myCommand.Parameters["@Location"].Value = Location;
				myCommand.Parameters["@TaskRemind"].Value=TaskRemind;
				// SnoozeDateTime is set to the reminder time, so any earlier snooze is dropped and
				// the next snooze expiry equals the reminder.
				if( IsBlankDate(RemindTime))
				{
					myCommand.Parameters["@RemindTime"].Value = System.DBNull.Value;
					myCommand.Parameters["@SnoozeDateTime"].Value = System.DBNull.Value;
				}
				else
				{
					myCommand.Parameters["@RemindTime"].Value = RemindTime;
					myCommand.Parameters["@SnoozeDateTime"].Value = RemindTime;
				}
				// The creator is taken from UserID, not StaffID, and stamped with the local time.
				myCommand.Parameters["@CreatedBy"].Value=UserID;
				myCommand.Parameters["@CreatedOn"].Value=DateTime.Now;
				myCommand.Parameters["@Status"].Value="Yes";
				// Status is forced to "Yes" and SnoozeStatus to "No" whatever the properties hold.
				myCommand.Parameters["@SnoozeStatus"].Value = "No";
				myCommand.Parameters["@WipID"].Value = WIPID;
				myCommand.Parameters["@ActivityID"].Value = ActivityID;
				myCommand.Parameters["@CostID"].Value = CostID;
				myCommand.Parameters["@Amount"].Value = Amount;
				myCommand.Parameters["@Unit"].Value = Unit;
				myCommand.Parameters["@RateID"].Value = RateID;
				myCommand.Parameters["@RateAmount"].Value = RateAmount;
				myCommand.Parameters["@RefID"].Value = RefID;
				myCommand.Parameters["@IsRecurrence"].Value = IsRecurrence;
				myCommand.Parameters["@RecID"].Value = RecID;
				myCommand.Parameters["@RecAllDay"].Value = RecAllDay;
				// Several column names differ from their property names: Type takes
				// RecurrenceType, EventType takes Type, and DayNumber takes DayOfMonth. Match by
				// parameter, not by name.
				myCommand.Parameters["@Type"].Value = RecurrenceType;
				myCommand.Parameters["@EventType"].Value = Type;
				myCommand.Parameters["@DayNumber"].Value = DayOfMonth;
				myCommand.Parameters["@DayOfWeekMask"].Value = DayOfWeekMask;
				myCommand.Parameters["@Duration"].Value = Duration;
				if( IsBlankDate(RecEndTime))
				{
					myCommand.Parameters["@EndTime"].Value = System.DBNull.Value;
				}
				else
				{
					myCommand.Parameters["@EndTime"].Value = RecEndTime;
				}
				myCommand.Parameters["@Instance"].Value = Instance;
				// Periodicity is filled from Interval, WeekOfMonth from WeekOfMonths, and
				// OccurrenceCount from Occurrences.
				myCommand.Parameters["@Periodicity"].Value = Interval;
				myCommand.Parameters["@MonthOfYear"].Value = MonthOfYear;
				myCommand.Parameters["@WeekOfMonth"].Value = WeekOfMonths;
				myCommand.Parameters["@WeekDays"].Value = WeekDays;
				myCommand.Parameters["@NoEndDate"].Value = NoEndDate;
				myCommand.Parameters["@OccurrenceCount"].Value = Occurrences;
				if( IsBlankDate(PatternStartDate))
				{
					myCommand.Parameters["@PatternStartDate"].Value = System.DBNull.Value;
				}
				else
				{
					myCommand.Parameters["@PatternStartDate"].Value = PatternStartDate;
				}
				if( IsBlankDate(PatternEndDate))
				{
					myCommand.Parameters["@PatternEndDate"].Value = System.DBNull.Value;
				}
				else
				{
					myCommand.Parameters["@PatternEndDate"].Value = PatternEndDate;
				}
				// The StartTime and EndTime columns hold the recurrence times from RecStartTime
				// and RecEndTime, not StartDateTime and EndDateTime.
				if( IsBlankDate(RecStartTime))
				{
					myCommand.Parameters["@StartTime"].Value = System.DBNull.Value;
				}
				else
				{
					myCommand.Parameters["@StartTime"].Value = RecStartTime;
				}
				myCommand.Parameters["@Range"].Value = Range;
				myCommand.Parameters["@Label"].Value = Label;
				myCommand.Parameters["@RecDescription"].Value = RecDescription;
				myCommand.Parameters["@RecurrenceInfo"].Value = RecurrenceInfo;
				myCommand.Parameters["@AllDay"].Value = AllDay;
				myCommand.Parameters["@HalfDay"].Value = HalfDay;
				myCommand.Parameters["@OffSite"].Value = OffSite;
				myCommand.Parameters["@Attachment"].Value = Attachments;
				myCommand.Parameters["@HasAttachment"].Value = HasAttachment;
				myCommand.Parameters["@OriginalID"].Value = OriginalID;
				// This date is checked with IsValidDate instead of IsBlankDate; a date that fails
				// the check is stored as NULL.
				if (IsValidDate(CreatedDiaryDate))
					myCommand.Parameters["@CreatedDiaryDate"].Value = CreatedDiaryDate;
				else
					myCommand.Parameters["@CreatedDiaryDate"].Value = System.Convert.DBNull;
				// The affected-row count is not checked, so an OriginalID with no row still
				// commits and returns true.
				myCommand.ExecuteNonQuery();

				myTransaction.Commit();
			}
			
			catch(SqlException SQLexc)
			{
				if (myTransaction != null)
					myTransaction.Rollback();
				ErrorMsg = SQLexc.Message;
				Connection.Close();
				myCommand.Dispose();
				if (myTransaction != null)
					myTransaction.Dispose();
				// The wait cursor set at the start of the method is restored on both the error and
				// success paths.
				Cursor.Current=Cursors.Default;
				return false;
			}
			
			finally
			{
				Connection.Close();
				myCommand.Dispose();
				if (myTransaction != null)
					myTransaction.Dispose();
				Cursor.Current=Cursors.Default;
			}

			return true;
		}


		/// <summary>
		/// Makes the task with key ID its own reference by copying its ID into RefID. SelectRefID
		/// then reads that same value back.
		/// </summary>
		public bool SaveRefID()
		{
			Cursor.Current = Cursors.WaitCursor;
			// The right-hand ID is the row's own column, so the database supplies the value and
			// only the row key is passed as a parameter.
			string strSql = "UPDATE TASK SET RefID = ID WHERE ID = @ID";

			SqlCommand myCommand = null;
			SqlTransaction myTransaction = null;
		
			try
			{
				myCommand = new SqlCommand(strSql, Connection);
				if (Connection.State == ConnectionState.Closed)
					Connection.Open();
				myTransaction = Connection.BeginTransaction();
				myCommand.Transaction = myTransaction;
				myCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				myCommand.Parameters["@ID"].Value = ID;
				myCommand.ExecuteNonQuery();
				myTransaction.Commit();

			}
				
			catch(SqlException SQlexc)
			{
				if (myTransaction != null)
					myTransaction.Rollback();
				ErrorMsg = SQlexc.Message;
				Connection.Close();
				myCommand.Dispose();
				if (myTransaction != null)
					myTransaction.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
			
			finally
			{
				Connection.Close();
				myCommand.Dispose();
				if (myTransaction != null)
					myTransaction.Dispose();
				Cursor.Current = Cursors.Default;
			}

			// Returns true once the commit succeeds, whether or not a row had that ID.
			return true;
		}
	}
}
