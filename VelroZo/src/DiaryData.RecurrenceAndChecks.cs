/*
 * Persists and queries diary tasks in the TASK table through the SqlConnection held by the
 * DiaryData instance. UpdateRecurrenceData writes the instance's task, billing and recurrence
 * fields back to the row named by ID in one transaction. It resets the snooze columns only when
 * the remind time has changed. UpdateStatus and UpdateHistory each change a single column of that
 * row, while IsDuplicate, IsOverlapped and GetPlanIDForTask read single values into instance
 * fields or return values, and FetchPendingTaskShowDetail and AddCliledNode shape rows for
 * display. The methods open the connection when it is closed (UpdateHistory always reopens it);
 * UpdateRecurrenceData and UpdateStatus close it again in finally, while the others leave it open
 * on success, and SQL errors come back as a false, 0 or null result with the message in ErrorMsg
 * or strErrMsg.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using VelroZo;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// Summary description for DiaryData.
	/// </summary>
	public partial class DiaryData 
	{
		/// <summary>
		/// Writes every editable field of this instance to the TASK row whose ID equals ID and
		/// returns true after commit. dtOldRemindTime is the remind time held before editing; when
		/// it differs from RemindTime the snooze columns are reset as well. Status is forced to
		/// 'Yes', which keeps the row eligible for AddCliledNode's reminder query. A SqlException
		/// rolls back, stores its message in ErrorMsg and returns false; other exceptions propagate
		/// after finally has run.
		/// </summary>
		public bool UpdateRecurrenceData(DateTime dtOldRemindTime)
		{
			// The wait cursor is restored on both the catch and the finally path.
			Cursor.Current = Cursors.WaitCursor;
			string strSQL = "";

			// Now do the update
			strSQL = "UPDATE TASK SET TaskType = @TaskType, StaffID = @StaffID, ClientID = @ClientID, JobID = @JobID, SupplierID = @SupplierID, AssignToID = @AssignToID, FolderID = @FolderID, CallTypeID = @CallTypeID, ContactID = @ContactID, ContactName = @ContactName," 
					 + "TaskDesc = @TaskDesc, StartDateTime = @StartDateTime, EndDateTime = @EndDateTime, TaskStatus = @TaskStatus, TaskPriority = @TaskPriority, Location = @Location, "
					 + "TaskRemind = @TaskRemind, RemindTime = @RemindTime, TaskNotes = @TaskNotes, ContinuingTask = @ContinuingTask, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn, Status = @Status "
					 + ", WipID=@WipID, ActivityID=@ActivityID, CostID=@CostID, Amount=@Amount, Unit=@Unit, RateID=@RateID, RateAmount=@RateAmount,"
					 + "AllDay=@AllDay,HalfDay=@HalfDay, OffSite=@OffSite,EventType=@EventType,RecurrenceInfo=@RecurrenceInfo, "
					 + "RefID=@RefID,IsRecurrence=@IsRecurrence,DayNumber=@DayNumber,DayOfWeekMask=@DayOfWeekMask,EndTime=@EndTime,Periodicity=@Periodicity,MonthOfYear=@MonthOfYear, "
					 + "WeekOfMonth=@WeekOfMonth,WeekDays=@WeekDays,OccurrenceCount=@OccurrenceCount,PatternStartDate=@PatternStartDate,StartTime=@StartTime,Range=@Range,RecDescription=@RecDescription,"
					 + "Attachment = @Attachment,HasAttachment = @HasAttachment,CreatedDiaryDate=@CreatedDiaryDate ";
			 
			// The snooze fragment goes before the WHERE clause, and its parameters are declared
			// and filled only under this same test; appending the fragment without them would
			// leave @SnoozeDateTime undeclared and the command would fail.
			if (dtOldRemindTime != RemindTime)
			{
				string strSQLRemindTime = ",SnoozeDateTime = @SnoozeDateTime,SnoozeStatus = @SnoozeStatus ";
				strSQL += strSQLRemindTime;
			}
			strSQL += " WHERE ID = @ID";
			
			SqlCommand cmd = null;
			SqlTransaction Trans = null;

			try
			{
				cmd = new SqlCommand(strSQL, Connection);
				// The connection may already be open from an earlier reader call, so it is opened
				// only when closed; BeginTransaction needs it open.
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				Trans = this.Connection.BeginTransaction();
				cmd.Transaction = Trans;

				// Every placeholder in strSQL is declared here before any value is set, because
				// the values are then assigned by name through the Parameters indexer, which
				// throws for a name that was never added.
				cmd.Parameters.Add(new SqlParameter("@TaskType", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@AssignToID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@FolderID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@CallTypeID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@ContactID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@ContactName", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
				cmd.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
				cmd.Parameters.Add(new SqlParameter("@TaskStatus", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@TaskPriority", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@Location", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@RemindTime", SqlDbType.DateTime));
				cmd.Parameters.Add(new SqlParameter("@TaskNotes", SqlDbType.NText));
				cmd.Parameters.Add(new SqlParameter("@ContinuingTask", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				cmd.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));

				cmd.Parameters.Add(new SqlParameter("@WipID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@CostID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
				cmd.Parameters.Add(new SqlParameter("@Unit", SqlDbType.Float));
				cmd.Parameters.Add(new SqlParameter("@RateID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@RateAmount", SqlDbType.Float));
				cmd.Parameters.Add(new SqlParameter("@AllDay", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@HalfDay", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@OffSite", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@EventType", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@RecurrenceInfo",SqlDbType.VarChar));

				cmd.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@IsRecurrence", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@DayNumber",SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@DayOfWeekMask", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@EndTime", SqlDbType.DateTime));
				cmd.Parameters.Add(new SqlParameter("@Periodicity", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@MonthOfYear", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@WeekOfMonth", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@WeekDays", SqlDbType.Int));

				cmd.Parameters.Add(new SqlParameter("@OccurrenceCount", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@PatternStartDate", SqlDbType.DateTime));
				cmd.Parameters.Add(new SqlParameter("@StartTime", SqlDbType.DateTime));
				cmd.Parameters.Add(new SqlParameter("@Range", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@RecDescription", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@Attachment", SqlDbType.VarChar));
				cmd.Parameters.Add(new SqlParameter("@HasAttachment", SqlDbType.VarChar));

				cmd.Parameters.Add(new SqlParameter("@CreatedDiaryDate", SqlDbType.DateTime));


				if (dtOldRemindTime != RemindTime)
				{
					cmd.Parameters.Add(new SqlParameter("@SnoozeDateTime", SqlDbType.DateTime));
					cmd.Parameters.Add(new SqlParameter("@SnoozeStatus", SqlDbType.VarChar));
				}

				// Only TaskType is trimmed, so the stored value matches the equality test on
				// TASKTYPE in AddCliledNode without stray leading or trailing spaces.
				cmd.Parameters["@TaskType"].Value = TaskType.Trim();
				cmd.Parameters["@StaffID"].Value = StaffID;
				cmd.Parameters["@ClientID"].Value = ClientID;
				cmd.Parameters["@JobID"].Value = JobID;
				cmd.Parameters["@SupplierID"].Value = SupplierID;
				cmd.Parameters["@AssignToID"].Value = AssignToID;
				cmd.Parameters["@FolderID"].Value = FolderID;
				cmd.Parameters["@CallTypeID"].Value = CallTypeID;
				cmd.Parameters["@ContactID"].Value = ContactID;
				cmd.Parameters["@ContactName"].Value = ContactName;
				cmd.Parameters["@TaskDesc"].Value = TaskDesc;

				// Each nullable date goes through IsBlankDate and a blank value is written as
				// DBNull, so the column becomes NULL; the same pattern repeats for EndDateTime,
				// RemindTime, RecEndTime, PatternStartDate and RecStartTime.
				if (IsBlankDate(StartDateTime))
				{
					cmd.Parameters["@StartDateTime"].Value = System.DBNull.Value;
				}
				else
				{
					cmd.Parameters["@StartDateTime"].Value = StartDateTime;
				}

				if (IsBlankDate(EndDateTime))
				{
					cmd.Parameters["@EndDateTime"].Value = System.DBNull.Value;
				}
				else
				{
					cmd.Parameters["@EndDateTime"].Value = EndDateTime;
				}

				cmd.Parameters["@TaskStatus"].Value = TaskStatus;
				cmd.Parameters["@TaskPriority"].Value = TaskPriority;
				cmd.Parameters["@Location"].Value = Location;
				cmd.Parameters["@TaskRemind"].Value = TaskRemind;
				
				if (IsBlankDate(RemindTime))
				{
					cmd.Parameters["@RemindTime"].Value = System.DBNull.Value;
				}
				else
				{
					cmd.Parameters["@RemindTime"].Value = RemindTime;
				}

				// A changed reminder clears any snooze: SnoozeDateTime becomes the new RemindTime
				// and SnoozeStatus becomes 'No'. For example, moving a reminder from 09:00 to
				// 11:00 while it was snoozed to 09:15 stores 11:00 and 'No', so AddCliledNode's
				// snooze branch no longer applies and only RemindTime decides when it is listed.
				if (dtOldRemindTime != RemindTime)
				{
					// A blank RemindTime is stored as NULL, as for @RemindTime above.
					if (IsBlankDate(RemindTime))
						cmd.Parameters["@SnoozeDateTime"].Value = System.DBNull.Value;
					else
						cmd.Parameters["@SnoozeDateTime"].Value = RemindTime;
					cmd.Parameters["@SnoozeStatus"].Value = "No";
				}
				
				cmd.Parameters["@TaskNotes"].Value = TaskNotes;
				cmd.Parameters["@ContinuingTask"].Value = ContinuingTask;
				// LastChangedBy takes the current UserID and LastChangedOn the client machine's
				// clock at save time; IsDuplicate later reads LastChangedOn back as the
				// modification date.
				cmd.Parameters["@LastChangedBy"].Value = UserID;
				cmd.Parameters["@LastChangedOn"].Value = DateTime.Now;
				// 'Yes' marks the row active; UpdateStatus sets the same column to 'No'.
				cmd.Parameters["@Status"].Value = "Yes";
				cmd.Parameters["@ID"].Value = ID;

				cmd.Parameters["@WipID"].Value = WIPID;
				cmd.Parameters["@ActivityID"].Value = ActivityID;
				cmd.Parameters["@CostID"].Value = CostID;
				cmd.Parameters["@Amount"].Value = Amount;
				cmd.Parameters["@Unit"].Value = Unit;
				cmd.Parameters["@RateID"].Value = RateID;
				cmd.Parameters["@RateAmount"].Value = RateAmount;
				cmd.Parameters["@AllDay"].Value = AllDay;
				cmd.Parameters["@HalfDay"].Value = HalfDay;
				cmd.Parameters["@OffSite"].Value = OffSite;
				cmd.Parameters["@EventType"].Value = Type;

				cmd.Parameters["@RefID"].Value = RefID;
				cmd.Parameters["@IsRecurrence"].Value = IsRecurrence;
				// Several recurrence columns are fed by properties with other names: DayNumber
				// takes DayOfMonth, Periodicity takes Interval, WeekOfMonth takes WeekOfMonths and
				// OccurrenceCount takes Occurrences.
				cmd.Parameters["@DayNumber"].Value = DayOfMonth;
				cmd.Parameters["@DayOfWeekMask"].Value = DayOfWeekMask;

				if (IsBlankDate(RecEndTime))
				{
					cmd.Parameters["@EndTime"].Value = System.DBNull.Value;
				}
				else
				{
					cmd.Parameters["@EndTime"].Value = RecEndTime;
				}

				cmd.Parameters["@Periodicity"].Value = Interval;
				cmd.Parameters["@MonthOfYear"].Value = MonthOfYear;
				cmd.Parameters["@WeekOfMonth"].Value = WeekOfMonths;
				cmd.Parameters["@WeekDays"].Value = WeekDays;
				cmd.Parameters["@OccurrenceCount"].Value = Occurrences;

				if (IsBlankDate(PatternStartDate))
				{
					cmd.Parameters["@PatternStartDate"].Value = System.DBNull.Value;
				}
				else
				{
					cmd.Parameters["@PatternStartDate"].Value = PatternStartDate;
				}

				if (IsBlankDate(RecStartTime))
				{
					cmd.Parameters["@StartTime"].Value = System.DBNull.Value;
				}
				else
				{
					cmd.Parameters["@StartTime"].Value = RecStartTime;
				}

				cmd.Parameters["@Range"].Value = Range;
				cmd.Parameters["@RecDescription"].Value = RecDescription;
				cmd.Parameters["@RecurrenceInfo"].Value = RecurrenceInfo;
				cmd.Parameters["@Attachment"].Value = Attachments;
				cmd.Parameters["@HasAttachment"].Value = HasAttachment;
				// CreatedDiaryDate is tested with IsValidDate instead of IsBlankDate; any date it
				// rejects is stored as NULL through Convert.DBNull.
				if(IsValidDate(CreatedDiaryDate))
					cmd.Parameters["@CreatedDiaryDate"].Value = CreatedDiaryDate;
				else
					cmd.Parameters["@CreatedDiaryDate"].Value = Convert.DBNull;				

				// The row count returned by ExecuteNonQuery is not checked, so when no row has
				// this ID the transaction still commits and the method returns true.
				cmd.ExecuteNonQuery();
				Trans.Commit();
			}
			catch(SqlException SQLex)
			{
				// Trans is still null when the failure came before BeginTransaction, for example
				// while opening the connection, so the rollback is guarded.
				if (Trans != null)
					Trans.Rollback();
				ErrorMsg = SQLex.Message;  
				this.Connection.Close();
				cmd.Dispose();
				if (Trans != null)
					Trans.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
				// finally also runs after the catch's return, so the connection is closed whenever
				// the method exits and callers cannot rely on it staying open.
				this.Connection.Close();
				cmd.Dispose();
				if (Trans != null)
					Trans.Dispose();
				Cursor.Current = Cursors.Default;
			}
			return true;
		}
		
		private void SetBlankDate(DateTime dt)
		{
			DateTime dt1 = new DateTime(1,1,1,0,0,0);
			dt = dt1;
		}

		/// <summary>
		/// Looks for a TASK row whose OriginalID equals this instance's OriginalID. On the first
		/// row read it copies the modification date, client, job, assignee, supplier, folder and
		/// start/end clock times into instance fields and returns true. An instance with ID 0
		/// returns false without querying; no row, or a SqlException with its message in ErrorMsg,
		/// also returns false. The connection is left open afterwards.
		/// </summary>
		public bool IsDuplicate()
		{
			if(ID == 0)
				return false;

			string strSQL = "SELECT LastChangedOn, CreatedOn, ClientID,JobID,AssignToID,SupplierID,FolderID, StartDateTime, EndDateTime FROM TASK WHERE OriginalID = @OriginalID ";

			SqlCommand cmd = new SqlCommand(strSQL, Connection);
			SqlDataReader oSR = null;
			// The time strings are cleared before the query so that a false result never carries
			// times from an earlier call.
			strStartTime="";
			strEndTime="";
			try
			{
				cmd.Parameters.Add(new SqlParameter("@OriginalID", SqlDbType.Int));
				cmd.Parameters["@OriginalID"].Value = OriginalID;

				if (this.Connection.State == ConnectionState.Closed)
					this.Connection.Open();
				oSR = cmd.ExecuteReader();

				while(oSR.Read())
				{
					// LastChangedOn is preferred; a NULL there reads as an empty string, so
					// CreatedOn is used instead, and if that is also NULL the conversion of an
					// empty string throws and the date falls back to 1/1/0001.
					if(oSR["LastChangedOn"].ToString().Length > 0)
						dtDateModified = Convert.ToDateTime(oSR["LastChangedOn"].ToString());
					else
					{
						try
						{
							dtDateModified = Convert.ToDateTime(oSR["CreatedOn"].ToString());
						}
						catch
						{
							dtDateModified = new DateTime(1,1,1);
						}
					}

					try
					{
						// ClientID uses try/catch instead of a DBNull test: a NULL gives an empty
						// string, Convert.ToInt32 throws and 0 is stored.
						intClientID = Convert.ToInt32(oSR["ClientID"].ToString());
					}
					catch
					{
						intClientID = 0;
					}

					// The remaining foreign keys map NULL to 0 explicitly, so 0 here stands for a
					// NULL column.
					if(oSR["AssignToID"] != System.DBNull.Value)
					{
						intAssignToID = Convert.ToInt32(oSR["AssignToID"].ToString());
					}
					else
					{
						intAssignToID = 0;
					}

					if(oSR["JobID"] != System.DBNull.Value)
					{
						intJobID = Convert.ToInt32(oSR["JobID"].ToString());
					}
					else
					{
						intJobID = 0;
					}
		
					if(oSR["SupplierID"] != System.DBNull.Value)
					{
						intSupplierID = Convert.ToInt32(oSR["SupplierID"].ToString());
					}
					else
					{
						intSupplierID = 0;
					}
					
					if(oSR["FolderID"] != System.DBNull.Value)
					{
						intFolderID = Convert.ToInt32(oSR["FolderID"].ToString());
					}
					else
					{
						intFolderID = 0;
					}

					try
					{
						// Start and end are reduced to 24-hour clock text, for example 14:05 and
						// 15:30. If either column is NULL, Convert.ToDateTime on DBNull throws and
						// both strings are reset to empty, even when the start had already
						// converted.
						strStartTime = Convert.ToDateTime(oSR["StartDateTime"]).ToString("HH:mm");
						strEndTime = Convert.ToDateTime(oSR["EndDateTime"]).ToString("HH:mm");
					}
					catch
					{
						strStartTime="";
						strEndTime="";
					}

					// Only the first matching row is used; the reader is closed and the method
					// returns from inside the loop.
					oSR.Close();
					cmd.Dispose();
					return true;
				}
				oSR.Close();
				cmd.Dispose();
				return false;
			}
			catch(SqlException SQLex)
			{
				ErrorMsg = SQLex.Message;
				if (oSR != null)
					oSR.Close();
				cmd.Dispose(); 
				return false;
			}

		}

		/// <summary>
		/// Returns the ID of a task for staff member intStfID, as owner (StaffID) or assignee
		/// (AssignToID), whose start and end equal the given times exactly, and leaves that task's
		/// description in strTempValue. Only identical intervals match: for a 09:00 to 10:00
		/// meeting, a task from 09:30 to 10:30 is not found. When several rows match, the last one
		/// read wins. Blank inputs, no match or a SqlException give 0.
		/// </summary>
		public int IsOverlapped(DateTime dtMeetingStart, DateTime dtMeetingEnd, int intStfID)
		{
			int intValue = 0;
			// strTempValue is cleared first so that a 0 result is never paired with an earlier
			// description.
			strTempValue = "";
			
			if(IsBlankDate(dtMeetingStart))
				return 0;
			if(IsBlankDate(dtMeetingEnd))
				return 0;

			string strSQL = "SELECT ID, TaskDesc FROM TASK WHERE StartDateTime = @StartDateTime and EndDateTime = @EndDateTime and  (StaffID = @StaffID or AssignToID = @AssignToID )";

			SqlCommand cmd = new SqlCommand(strSQL, Connection);
			SqlDataReader oSR = null;
			try
			{
				cmd.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
				cmd.Parameters["@StartDateTime"].Value = dtMeetingStart;
					
				cmd.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
				cmd.Parameters["@EndDateTime"].Value = dtMeetingEnd;

				cmd.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				cmd.Parameters["@StaffID"].Value = intStfID;

				cmd.Parameters.Add(new SqlParameter("@AssignToID", SqlDbType.Int));
				cmd.Parameters["@AssignToID"].Value = intStfID;
		
				if (this.Connection.State == ConnectionState.Closed)
					this.Connection.Open();
				oSR = cmd.ExecuteReader();

				while(oSR.Read())
				{
					// A row whose ID cannot be converted is skipped silently and the values from
					// the row before it are kept.
					try
					{
						intValue = Convert.ToInt32(oSR["ID"].ToString());
						strTempValue = oSR["TaskDesc"].ToString();
					}
					catch
					{}
				}
				oSR.Close();
				cmd.Dispose();
			}
			catch(SqlException SQLex)
			{
				ErrorMsg = SQLex.Message;
				if (oSR != null)
					oSR.Close();
				cmd.Dispose(); 
			}

			return intValue;
		}
		/// <summary>
		/// Gets PlanID for the given task ID
		/// </summary>
		/// <returns></returns>
		public int GetPlanIDForTask(int intTaskID)
		{
			// tempval starts at 0 and is the result on every path, including a SqlException, which
			// also closes the connection and stores the message in strErrMsg rather than ErrorMsg.
			int tempval = 0;
			Cursor.Current = Cursors.WaitCursor;
			string strSQL = "SELECT PLANID "
				+ " FROM TASK WHERE ID = @ID";

			SqlCommand cmd = new SqlCommand(strSQL, Connection);
			cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			cmd.Parameters["@ID"].Value = intTaskID;
			
			try
			{
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				SqlDataReader oSR = null;
				oSR = cmd.ExecuteReader();

				while(oSR.Read())
				{
					try
					{
						// A NULL PLANID makes Convert.ToInt32 throw on DBNull; the empty catch
						// leaves tempval unchanged, so the method returns 0 for it.
						tempval = Convert.ToInt32(oSR["PLANID"]);
					}
					catch
					{
					}
				}

				oSR.Close();
				cmd.Dispose();
				Cursor.Current = Cursors.Default;
				return tempval;
			}
			catch(SqlException SQLex)
			{
				Cursor.Current = Cursors.Default;
				strErrMsg = SQLex.Message;
				this.Connection.Close();
				cmd.Dispose();  
				return tempval;
			}
		}

		/// <summary>
		/// Sets Status to 'No' on the row with this instance's ID inside a transaction.
		/// AddCliledNode lists only rows whose Status is 'Yes', so the task drops out of that list
		/// until UpdateRecurrenceData writes 'Yes' again. Rollback, error reporting and the closing
		/// of the connection work as in UpdateRecurrenceData.
		/// </summary>
		public bool UpdateStatus()
		{
			Cursor.Current = Cursors.WaitCursor;
			string strSQL = "UPDATE TASK SET Status = @Status WHERE ID=@ID";
			SqlCommand cmd = null;
			SqlTransaction Trans = null;

			try
			{
				cmd = new SqlCommand(strSQL, Connection);
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				Trans = this.Connection.BeginTransaction();
				cmd.Transaction = Trans;

				cmd.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
				cmd.Parameters["@Status"].Value = "No";

				cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				cmd.Parameters["@ID"].Value = ID;

				cmd.ExecuteNonQuery();
				Trans.Commit();
			}
			catch(SqlException SQLex)
			{
				if (Trans != null)
					Trans.Rollback();
				ErrorMsg = SQLex.Message;  
				this.Connection.Close();
				cmd.Dispose();
				if (Trans != null)
					Trans.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
				this.Connection.Close();
				cmd.Dispose();
				if (Trans != null)
					Trans.Dispose();
				Cursor.Current = Cursors.Default;
			}

			return true;
		}

		/// <summary>
		/// Loads the task named by ID, with its client name (through CLIENT to NAME) and its job
		/// name, into a new DataTable whose columns are declared first in a fixed order. The LEFT
		/// joins keep the task when the client or job is missing, which gives empty strings. Any
		/// exception, not only SQL ones, closes the connection, stores the message in ErrorMsg and
		/// returns null; no matching row gives an empty table.
		/// </summary>
		public DataTable FetchPendingTaskShowDetail()
		{
			Cursor.Current = Cursors.WaitCursor;
			DataTable dt = new DataTable();

			string strSQL = "";
			strSQL = "SELECT T.ID,T.REMINDTIME, T.STARTDATETIME, T.ENDDATETIME,T.TASKDESC,T.TASKTYPE,T.RefID,NA2.NAME AS CLIENTNAME, J.NAME AS JOBNAME FROM TASK T LEFT OUTER JOIN JOB J ON T.JOBID = J.ID" + 
				" LEFT OUTER JOIN CLIENT C ON T.CLIENTID = C.ID LEFT JOIN NAME NA2 ON  C.NAMEID = NA2.ID"+
				" WHERE T.ID=@ID ";

			dt.Columns.Add("ID", System.Type.GetType("System.Int32"));			
			dt.Columns.Add("REMINDTIME", System.Type.GetType("System.DateTime"));			
			dt.Columns.Add("STARTDATETIME", System.Type.GetType("System.DateTime"));			
			dt.Columns.Add("ENDDATETIME", System.Type.GetType("System.DateTime"));			
			dt.Columns.Add("TASKDESC", System.Type.GetType("System.String"));			
			dt.Columns.Add("CLIENTNAME", System.Type.GetType("System.String"));			
			dt.Columns.Add("JOBNAME", System.Type.GetType("System.String"));			
			dt.Columns.Add("TASKTYPE", System.Type.GetType("System.String"));			
			dt.Columns.Add("RefID", System.Type.GetType("System.Int32"));			
				
			
			SqlCommand cmd = new SqlCommand(strSQL, Connection);
			cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			cmd.Parameters["@ID"].Value = ID;
	
			SqlDataReader oSR = null;
			try
			{
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				oSR = cmd.ExecuteReader();

				while(oSR.Read())
				{
					// Convert.ToDateTime on a null string yields DateTime.MinValue, so a NULL
					// REMINDTIME, STARTDATETIME or ENDDATETIME appears in the table as 1/1/0001
					// rather than DBNull.
					DateTime dateRemind = System.Convert.ToDateTime((string)null);
					if (oSR["REMINDTIME"].ToString().Length > 0)
						dateRemind = System.Convert.ToDateTime(oSR["REMINDTIME"].ToString());

					DateTime dateStart = System.Convert.ToDateTime((string)null);
					if (oSR["STARTDATETIME"].ToString().Length > 0)
						dateStart = System.Convert.ToDateTime(oSR["STARTDATETIME"].ToString());

					DateTime dateEnd = System.Convert.ToDateTime((string)null);
					if (oSR["ENDDATETIME"].ToString().Length > 0)
						dateEnd = System.Convert.ToDateTime(oSR["ENDDATETIME"].ToString());

					int intRefID = 0;
					// A NULL RefID becomes 0 so the Int32 column never holds DBNull.
					if(oSR["RefID"] == System.DBNull.Value)
						intRefID = 0;
					else
						intRefID = System.Convert.ToInt32(oSR["RefID"].ToString());

					bool isRemind = false;


					// The values follow the DataTable's column order, with TASKTYPE and RefID
					// last, not the order of the SELECT list.
					dt.Rows.Add(new object[] {
												 System.Convert.ToInt32(oSR["ID"].ToString()),
												 dateRemind,
												 dateStart,
												 dateEnd,
												 oSR["TASKDESC"].ToString(),
												 oSR["CLIENTNAME"].ToString(),
												 oSR["JOBNAME"].ToString(),
												 oSR["TASKTYPE"].ToString(),
												 intRefID
											 });

				}
				oSR.Close();
				cmd.Dispose();
				Cursor.Current = Cursors.Default;
				return dt;
			}
			catch(Exception SQLex)
			{
				Cursor.Current = Cursors.Default;
				ErrorMsg = SQLex.Message;  
				this.Connection.Close();
				if (oSR != null)
					oSR.Close();
				cmd.Dispose();
				return null;
			}
		}
		/// <summary>
		/// Builds one display string per reminder now due to StaffID for the given TaskType, shaped
		/// client-description/start; a client 'North' with description 'Call' gives 'North-Call/'
		/// followed by the start column's text, and a NULL client gives a leading hyphen. No due
		/// task gives an empty list; any exception closes the connection, stores the message in
		/// ErrorMsg and returns null.
		/// </summary>
		public ArrayList AddCliledNode(int StaffID, string TaskType)
		{
			Cursor.Current = Cursors.WaitCursor;
			
			string strSQL = "";
			ArrayList arrList = new ArrayList();
			strSQL = "SELECT T.ID, T.TASKTYPE, T.CONTACTNAME AS CONTACT, S.NAME AS STAFFNAME,"+
				" NA2.NAME AS CLIENTNAME, J.NAME AS JOBNAME, NSU.NAME AS SUPPLIERNAME, T.TASKDESC, T.STARTDATETIME,"+
				" T.ENDDATETIME, SA.Name as AssignToStaffName, CT.Description as CallType, T.TASKSTATUS, T.TASKPRIORITY,"+
				" T.TASKREMIND, T.REMINDTIME, T.TASKNOTES , T.Status" +
				" FROM TASK T LEFT OUTER JOIN JOB J ON T.JOBID = J.ID LEFT OUTER JOIN STAFF S ON T.STAFFID = S.ID"+ 
				" LEFT OUTER JOIN CLIENT C ON T.CLIENTID = C.ID LEFT JOIN NAME NA2 ON  C.NAMEID = NA2.ID"+
				" Left Join Supplier SU on T.SupplierID = SU.ID Left Join Name NSU on NSU.ID = SU.NameID"+
				" Left Join Staff SA on T.AssignToID = SA.ID"+
				" Left Join CommType CT on T.CallTypeID = CT.ID"+
				
				" WHERE T.Status=@Status and T.TaskRemind=@TaskRemind and StaffID = @StaffID and TASKTYPE = @TASKTYPE " +
				" and ((SnoozeStatus <>'Yes' or SnoozeStatus is null) or T.SnoozeDateTime<getdate()) "+
				" and ((T.RemindTime<getdate()and T.Status='Yes') or (T.SnoozeDateTime<getdate()and T.SnoozeStatus='Yes'))" 
					+ " AND TASKSTATUS <> 'Completed' ";
			
			// The WHERE clause keeps active rows that have reminders on and are not Completed,
			// where the task is not snoozed or its snooze has expired, and where either RemindTime
			// has passed or a 'Yes' snooze has expired; getdate() takes 'now' from the database
			// server's clock. Example: with RemindTime 09:00, SnoozeStatus 'Yes' and
			// SnoozeDateTime 09:30, the row is excluded at 09:15 and included at 09:31.
			SqlCommand cmd = new SqlCommand(strSQL, Connection);
			cmd.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
			cmd.Parameters["@Status"].Value = "Yes";

			cmd.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));
			cmd.Parameters["@TaskRemind"].Value = "Yes";

			cmd.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
			cmd.Parameters["@StaffID"].Value = StaffID;

			cmd.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
			cmd.Parameters["@TASKTYPE"].Value = TaskType;
	
			SqlDataReader oSR = null;
			try
			{
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				oSR = cmd.ExecuteReader();

				while(oSR.Read())
				{
					arrList.Add(oSR["CLIENTNAME"].ToString() + "-" + oSR["TASKDESC"].ToString() + "/"+ oSR["STARTDATETIME"].ToString());
				}
				oSR.Close();
				cmd.Dispose();
				Cursor.Current = Cursors.Default;
				return arrList;
			}
			catch(Exception SQLex)
			{
				Cursor.Current = Cursors.Default;
				ErrorMsg = SQLex.Message;  
				this.Connection.Close();
				if (oSR != null)
					oSR.Close();
				cmd.Dispose();
				return null;
			}
		}

		/// <summary>
		/// Writes strYesNo to the History column of the row with this instance's ID inside a
		/// transaction. The connection is closed if open and then reopened, so the method always
		/// works on a freshly opened connection, and it is left open after the commit. Any
		/// exception rolls back when a transaction exists, stores the full exception text, stack
		/// trace included, in strErrMsg and returns false.
		/// </summary>
		public bool UpdateHistory(string strYesNo)
		{

			SqlCommand cmd = null;
			SqlTransaction Trans = null;
			try
			{
				if (this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
				this.Connection.Open();
				Trans = this.Connection.BeginTransaction();
				cmd = new SqlCommand();
				cmd.Transaction = Trans;
				cmd.Connection = this.Connection;
					
				cmd.CommandText = "UPDATE Task Set History = @History where ID = @ID";
				cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				cmd.Parameters["@ID"].Value = ID;
				cmd.Parameters.Add(new SqlParameter("@History", SqlDbType.VarChar));
				cmd.Parameters["@History"].Value = strYesNo;

				cmd.ExecuteNonQuery();
				cmd.Parameters.Clear();
				
				Trans.Commit();
				cmd.Dispose();
				return true;
			}
			catch(Exception Ex)
			{
				strErrMsg = Ex.ToString();
				if (Trans != null)
					Trans.Rollback();
				if (cmd != null)
					cmd.Dispose();
				return false;
			}
		}
	}
}
