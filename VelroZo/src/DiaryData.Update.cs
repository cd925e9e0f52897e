/*
 * Writes the field values held on a DiaryData task back over the TASK row with the same ID,
 * through two UpdateData overloads. Each overload builds a parameterised UPDATE, opens the shared
 * Connection if it is closed, and runs the statement inside its own transaction. It returns false
 * with ErrorMsg set when SQL Server raises an error. The SQL text, the parameter list and the
 * value assignments are each guarded by the same conditions, so every optional group of SET
 * clauses gets matching parameters. Both overloads leave the Connection closed and show a wait
 * cursor while they run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public partial class DiaryData
	{
		/// <summary>
		/// Saves the current fields over the row whose ID matches ID. A nonzero intRecCount also
		/// writes RefID and the repeat-schedule columns, and comparing dtOldRemindTime with
		/// RemindTime decides whether the snooze columns are reset. Returns true after commit and
		/// false after a SqlException; any other exception escapes once the finally block has
		/// cleaned up.
		/// </summary>
		public bool UpdateData(DateTime dtOldRemindTime, int intRecCount)
		{

			// The cursor is restored in both the catch and the finally, so it returns to default
			// on every exit path, including an exception that is not a SqlException.
			Cursor.Current = Cursors.WaitCursor;
			string strUpdCmd = "";

			// The two SET lists differ only in RefID and the schedule columns. The parameter block
			// and the value block below repeat this same test, so changing one of the three
			// without the others leaves a referenced parameter undefined.
			if (intRecCount != 0)
			{
				strUpdCmd = "UPDATE TASK SET "
					+ "TaskType = @TaskType, StaffID = @StaffID, ClientID = @ClientID, JobID = @JobID, SupplierID = @SupplierID, AssignToID = @AssignToID, "
					+ "FolderID = @FolderID, CallTypeID = @CallTypeID, ContactID = @ContactID, ContactName = @ContactName,TaskDesc = @TaskDesc,"
					+ "StartDateTime = @StartDateTime, EndDateTime = @EndDateTime, TaskStatus = @TaskStatus, TaskPriority = @TaskPriority, "
					+ "Location = @Location, TaskRemind = @TaskRemind, RemindTime = @RemindTime, TaskNotes = @TaskNotes, "
					+ "ContinuingTask = @ContinuingTask, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn, Status = @Status , "
					+ "WipID=@WipID, ActivityID=@ActivityID, CostID=@CostID, Amount=@Amount, Unit=@Unit, RateID=@RateID, RateAmount=@RateAmount,"
					+ "AllDay=@AllDay,HalfDay=@HalfDay,OffSite=@OffSite, RefID = @RefID, "
					+ "Frequency = @Frequency,Daily_Day = @Daily_Day,Weekly_No = @Weekly_No,Weekly_Week = @Weekly_Week,"
					+ "Monthly_Day=@Monthly_Day,Monthly_Month=@Monthly_Month,Yearly_Month=@Yearly_Month,Yearly_Day=@Yearly_Day,"
					+ "StartDate=@StartDate,NoOfEntries=@NoOfEntries,EndDate=@EndDate,NoEndDate=@NoEndDate,Attachment = @Attachment,HasAttachment = @HasAttachment,Approved=@Approved,ApprovedBy=@ApprovedBy,CreatedDiaryDate=@CreatedDiaryDate ";
			}
			else
			{
				strUpdCmd = "UPDATE TASK SET "
					+ "TaskType = @TaskType, StaffID = @StaffID, ClientID = @ClientID, JobID = @JobID, SupplierID = @SupplierID, AssignToID = @AssignToID, "
					+ "FolderID = @FolderID, CallTypeID = @CallTypeID, ContactID = @ContactID, ContactName = @ContactName,TaskDesc = @TaskDesc,"
					+ "StartDateTime = @StartDateTime, EndDateTime = @EndDateTime, TaskStatus = @TaskStatus, TaskPriority = @TaskPriority, "
					+ "Location = @Location, TaskRemind = @TaskRemind, RemindTime = @RemindTime, TaskNotes = @TaskNotes, "
					+ "ContinuingTask = @ContinuingTask, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn, Status = @Status , "
					+ "WipID=@WipID, ActivityID=@ActivityID, CostID=@CostID, Amount=@Amount, Unit=@Unit, RateID=@RateID, RateAmount=@RateAmount,"
					+ "AllDay=@AllDay,HalfDay=@HalfDay,OffSite=@OffSite,Attachment = @Attachment,HasAttachment = @HasAttachment,Approved=@Approved,ApprovedBy=@ApprovedBy,CreatedDiaryDate=@CreatedDiaryDate ";
			}

            // Snooze columns are rewritten only when the reminder moves. For example, old 09:00
            // and new 10:30 sets SnoozeDateTime to 10:30 and SnoozeStatus to No. An unchanged
            // reminder leaves any stored snooze as it is.
            if (dtOldRemindTime != RemindTime)
            {
                // Starts with a comma because both SET lists above end on CreatedDiaryDate without
                // one.
                string sSnoozeUpdate = ",SnoozeDateTime = @SnoozeDateTime,SnoozeStatus = @SnoozeStatus ";
                strUpdCmd += sSnoozeUpdate;
            }

			// Appended last because it must follow every SET clause, including the optional snooze
			// pair.
			strUpdCmd += " WHERE ID = @ID";

			SqlCommand MyCommand = null;
			SqlTransaction MyTrans = null;
            try
			{
				MyCommand = new SqlCommand(strUpdCmd, this.Connection);

				// An already open Connection is reused as it is. The finally block closes it on
				// every exit, so a caller that had it open finds it closed afterwards.
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}

				// The single UPDATE runs in its own transaction. It is committed only after
				// ExecuteNonQuery returns, and rolled back in the catch on a SqlException.
				MyTrans = this.Connection.BeginTransaction();
				MyCommand.Transaction = MyTrans;

				// SqlClient binds these by name, so the order of the Add calls need not follow the
				// SQL text. However, every @name the text uses must be added here.
				MyCommand.Parameters.Add(new SqlParameter("@TaskType", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@AssignToID", SqlDbType.Int));
                MyCommand.Parameters.Add(new SqlParameter("@FolderID", SqlDbType.Int));
                MyCommand.Parameters.Add(new SqlParameter("@CallTypeID", SqlDbType.Int));
                MyCommand.Parameters.Add(new SqlParameter("@ContactID", SqlDbType.Int));
                MyCommand.Parameters.Add(new SqlParameter("@ContactName", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
				MyCommand.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
				MyCommand.Parameters.Add(new SqlParameter("@TaskStatus", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@TaskPriority", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@Location", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@RemindTime", SqlDbType.DateTime));
				MyCommand.Parameters.Add(new SqlParameter("@TaskNotes", SqlDbType.NText));
				MyCommand.Parameters.Add(new SqlParameter("@ContinuingTask", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				MyCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@WipID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@CostID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
				MyCommand.Parameters.Add(new SqlParameter("@Unit", SqlDbType.Float));
				MyCommand.Parameters.Add(new SqlParameter("@RateID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@RateAmount", SqlDbType.Float));
				MyCommand.Parameters.Add(new SqlParameter("@AllDay", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@HalfDay", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@OffSite", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@Attachment", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@HasAttachment", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@Approved", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@ApprovedBy", SqlDbType.Int));

				// Same test as the SQL text, so the schedule parameters exist exactly when their
				// SET clauses do.
				if (intRecCount != 0)
				{
					MyCommand.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));
					MyCommand.Parameters.Add(new SqlParameter("@Frequency", SqlDbType.VarChar));
					MyCommand.Parameters.Add(new SqlParameter("@Daily_Day", SqlDbType.VarChar));
					MyCommand.Parameters.Add(new SqlParameter("@Weekly_No", SqlDbType.Int));
					MyCommand.Parameters.Add(new SqlParameter("@Weekly_Week", SqlDbType.VarChar));
					MyCommand.Parameters.Add(new SqlParameter("@Monthly_Day", SqlDbType.Int));
					MyCommand.Parameters.Add(new SqlParameter("@Monthly_Month", SqlDbType.Int));
					MyCommand.Parameters.Add(new SqlParameter("@Yearly_Month", SqlDbType.Int));
					MyCommand.Parameters.Add(new SqlParameter("@Yearly_Day", SqlDbType.Int));
					MyCommand.Parameters.Add(new SqlParameter("@StartDate", SqlDbType.DateTime));
					MyCommand.Parameters.Add(new SqlParameter("@NoOfEntries", SqlDbType.Int));
					MyCommand.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.DateTime));
					MyCommand.Parameters.Add(new SqlParameter("@NoEndDate", SqlDbType.VarChar));
				}

                // Must stay in step with the snooze test on the SQL text and with the value
                // assignment below.
                if (dtOldRemindTime != RemindTime)
                {
                    MyCommand.Parameters.Add(new SqlParameter("@SnoozeDateTime", SqlDbType.DateTime));
                    MyCommand.Parameters.Add(new SqlParameter("@SnoozeStatus", SqlDbType.VarChar));
                }

				// Added outside the optional blocks because CreatedDiaryDate appears in both SET
				// lists.
				MyCommand.Parameters.Add(new SqlParameter("@CreatedDiaryDate", SqlDbType.DateTime));

				// A null TaskType throws here, outside the SqlException handler. That exception
				// escapes after the finally block disposes the uncommitted transaction and closes
				// the connection.
				MyCommand.Parameters["@TaskType"].Value = TaskType.Trim();
				MyCommand.Parameters["@StaffID"].Value = StaffID;
				MyCommand.Parameters["@ClientID"].Value = ClientID;
				MyCommand.Parameters["@JobID"].Value = JobID;
				MyCommand.Parameters["@SupplierID"].Value = SupplierID;
				MyCommand.Parameters["@AssignToID"].Value = AssignToID;
				MyCommand.Parameters["@FolderID"].Value = FolderID;
				MyCommand.Parameters["@CallTypeID"].Value = CallTypeID;
                MyCommand.Parameters["@ContactID"].Value = ContactID;
                MyCommand.Parameters["@ContactName"].Value = ContactName;
				MyCommand.Parameters["@TaskDesc"].Value = TaskDesc;
                // Dates that IsBlankDate reports as unset are sent as DBNull, so the column is
                // stored as NULL rather than as that DateTime value.
                if (IsBlankDate(StartDateTime))
                {
                    MyCommand.Parameters["@StartDateTime"].Value = System.DBNull.Value;
                }
                else
                {
                    MyCommand.Parameters["@StartDateTime"].Value = StartDateTime;
                }
                if (IsBlankDate(EndDateTime))
                {
                    MyCommand.Parameters["@EndDateTime"].Value = System.DBNull.Value;
                }
                else
                {
                    MyCommand.Parameters["@EndDateTime"].Value = EndDateTime;
                }
				MyCommand.Parameters["@TaskStatus"].Value = TaskStatus;
				MyCommand.Parameters["@TaskPriority"].Value = TaskPriority;
				MyCommand.Parameters["@Location"].Value = Location;
				MyCommand.Parameters["@TaskRemind"].Value = TaskRemind;
                if (IsBlankDate(RemindTime))
                {
                    MyCommand.Parameters["@RemindTime"].Value = System.DBNull.Value;
                }
                else
                {
                    MyCommand.Parameters["@RemindTime"].Value = RemindTime;
                }
                // Values are set only for the snooze parameters added under the same condition.
                // Indexing a parameter name that was not added would throw.
                if (dtOldRemindTime != RemindTime)
                {
                    // A cleared reminder also clears the snooze time, and a new reminder becomes
                    // the snooze time. SnoozeStatus is reset to No in both cases.
                    if (IsBlankDate(RemindTime))
                        MyCommand.Parameters["@SnoozeDateTime"].Value = System.DBNull.Value;
                    else
                        MyCommand.Parameters["@SnoozeDateTime"].Value = RemindTime;
                    MyCommand.Parameters["@SnoozeStatus"].Value = "No";
                }				
				MyCommand.Parameters["@TaskNotes"].Value = TaskNotes;
				MyCommand.Parameters["@ContinuingTask"].Value = ContinuingTask;
				// The audit columns are stamped from UserID and from the local clock at the moment
				// of the call.
				MyCommand.Parameters["@LastChangedBy"].Value = UserID;
				MyCommand.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
				// Status is always written as Yes by this method, whatever the object holds.
				MyCommand.Parameters["@Status"].Value = "Yes";
				// ID only selects the row in the WHERE clause and is not among the SET columns, so
				// this method cannot change it.
				MyCommand.Parameters["@ID"].Value = ID;
				MyCommand.Parameters["@WipID"].Value = WIPID;
				MyCommand.Parameters["@ActivityID"].Value = ActivityID;
				MyCommand.Parameters["@CostID"].Value = CostID;
				MyCommand.Parameters["@Amount"].Value = Amount;
				MyCommand.Parameters["@Unit"].Value = Unit;
				MyCommand.Parameters["@RateID"].Value = RateID;
				MyCommand.Parameters["@RateAmount"].Value = RateAmount;
				// The Attachments property feeds the Attachment column.
				MyCommand.Parameters["@Attachment"].Value = Attachments;
				MyCommand.Parameters["@HasAttachment"].Value = HasAttachment;
				MyCommand.Parameters["@Approved"].Value = Approved;
				MyCommand.Parameters["@ApprovedBy"].Value = ApprovedBy;

				// These parameters exist only when intRecCount is nonzero, so they are assigned
				// under the same test.
				if (intRecCount != 0)
				{
					MyCommand.Parameters["@RefID"].Value = RefID;
					MyCommand.Parameters["@Frequency"].Value = Frequency;
					MyCommand.Parameters["@Daily_Day"].Value = DailyDay;
					MyCommand.Parameters["@Weekly_No"].Value = WeekNo;
					MyCommand.Parameters["@Weekly_Week"].Value = WeeklyWeek;
					MyCommand.Parameters["@Monthly_Day"].Value = MonthDay;
					MyCommand.Parameters["@Monthly_Month"].Value = MonthlyMonth;
					MyCommand.Parameters["@Yearly_Month"].Value = YearlyMonth;
					MyCommand.Parameters["@Yearly_Day"].Value = YearlyDay;

					// Convert.ToDateTime(null) yields DateTime.MinValue, so an unset FromDate goes
					// to the database as NULL and any other value is written as it stands. This
					// branch compares with MinValue directly instead of calling IsBlankDate.
					if (FromDate == System.Convert.ToDateTime(null))
					{
						MyCommand.Parameters["@StartDate"].Value = System.DBNull.Value;
					}
					else
					{
						MyCommand.Parameters["@StartDate"].Value = FromDate;
					}

					MyCommand.Parameters["@NoOfEntries"].Value = NoOfEntries;

					// ToDate follows the same MinValue-to-NULL rule as FromDate.
					if (ToDate == System.Convert.ToDateTime(null))
					{
						MyCommand.Parameters["@EndDate"].Value = System.DBNull.Value;
					}
					else
					{
						MyCommand.Parameters["@EndDate"].Value = ToDate;
					}

					MyCommand.Parameters["@NoEndDate"].Value = NoEndDate;

				}
				// AllDay, HalfDay and OffSite are in both SET lists, so they are assigned outside
				// the schedule block.
				MyCommand.Parameters["@AllDay"].Value = AllDay;
				MyCommand.Parameters["@HalfDay"].Value = HalfDay;
				MyCommand.Parameters["@OffSite"].Value = OffSite;
                // When IsValidDate rejects CreatedDiaryDate, Convert.DBNull, which is
                // DBNull.Value, stores NULL.
                if (IsValidDate(CreatedDiaryDate))
                    MyCommand.Parameters["@CreatedDiaryDate"].Value = CreatedDiaryDate;
                else
                    MyCommand.Parameters["@CreatedDiaryDate"].Value = System.Convert.DBNull;

				// The affected row count is not checked, so an ID that matches no row still
				// commits and returns true.
				MyCommand.ExecuteNonQuery();
				MyTrans.Commit();
			}
			catch (SqlException SQLexc)
			{
				// MyTrans is still null when Open or BeginTransaction failed, and then there is
				// nothing to roll back.
				if (MyTrans != null)
					MyTrans.Rollback();
				// The false return and this message are the only failure signals the caller gets
				// from a SqlException.
				ErrorMsg = SQLexc.Message;
				// The finally block also runs after the return below and repeats this close and
				// disposal.
				this.Connection.Close();
				MyCommand.Dispose();
				if (MyTrans != null)
					MyTrans.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
				// Runs on success, after the catch, and when any other exception escapes. It
				// always leaves the connection closed and the cursor reset.
				this.Connection.Close();
				MyCommand.Dispose();
				if (MyTrans != null)
					MyTrans.Dispose();
				Cursor.Current = Cursors.Default;
			}

			// Reached only when both ExecuteNonQuery and Commit succeeded.
			return true;
		}


		/// <summary>
		/// This overload saves the same task fields plus GDPRRelevant, but never touches the
		/// repeat-schedule or RefID columns. Its snooze reset behaves the same as in the other
		/// overload, where a blank reminder gives a NULL snooze time.
		/// </summary>
		public bool UpdateData(DateTime dtOldRemindTime)
		{
			// Shown during the whole call and reset in both the catch and the finally.
			Cursor.Current = Cursors.WaitCursor;
			string strUpdCmd = "";

			// One SET list serves every call. It ends on CreatedDiaryDate with no trailing comma,
			// ready for the optional snooze clauses.
			strUpdCmd = "UPDATE TASK SET "
					+ "TaskType = @TaskType, StaffID = @StaffID, ClientID = @ClientID, JobID = @JobID, SupplierID = @SupplierID, AssignToID = @AssignToID, "
					+ "FolderID = @FolderID, CallTypeID = @CallTypeID, ContactID = @ContactID, ContactName = @ContactName,TaskDesc = @TaskDesc,"
					+ "StartDateTime = @StartDateTime, EndDateTime = @EndDateTime, TaskStatus = @TaskStatus, TaskPriority = @TaskPriority, "
					+ "Location = @Location, TaskRemind = @TaskRemind, RemindTime = @RemindTime, TaskNotes = @TaskNotes,GDPRRelevant=@GDPRRelevant, "
					+ "ContinuingTask = @ContinuingTask, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn, Status = @Status , "
					+ "WipID=@WipID, ActivityID=@ActivityID, CostID=@CostID, Amount=@Amount, Unit=@Unit, RateID=@RateID, RateAmount=@RateAmount,"
					+ "AllDay=@AllDay,HalfDay=@HalfDay,OffSite=@OffSite,Attachment=@Attachment,HasAttachment=@HasAttachment,Approved=@Approved,ApprovedBy=@ApprovedBy,CreatedDiaryDate=@CreatedDiaryDate ";

            // The reminder-change test is repeated for the parameters and the values below; all
            // three must agree or the command fails on an undefined parameter.
            if (dtOldRemindTime != RemindTime)
            {
                string sSnoozeUpdate = ",SnoozeDateTime = @SnoozeDateTime,SnoozeStatus = @SnoozeStatus ";
                strUpdCmd += sSnoozeUpdate;
            }
	
			// Added after the optional snooze clauses so the WHERE follows every SET item.
			strUpdCmd += " WHERE ID = @ID";

			SqlCommand MyCommand = null;
			SqlTransaction MyTrans = null;
			try
			{
				MyCommand = new SqlCommand(strUpdCmd, this.Connection);

				// As in the other overload, an open connection is reused, and the finally block
				// closes it in every case.
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}

				// The UPDATE commits or rolls back as a single unit within this transaction.
				MyTrans = this.Connection.BeginTransaction();
				MyCommand.Transaction = MyTrans;

				// Added first here, but parameters bind by name, so its place in the collection
				// has no effect on the UPDATE.
				MyCommand.Parameters.Add(new SqlParameter("@GDPRRelevant", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@TaskType", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@AssignToID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@FolderID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@CallTypeID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@ContactID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@ContactName", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
				MyCommand.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
				MyCommand.Parameters.Add(new SqlParameter("@TaskStatus", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@TaskPriority", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@Location", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@RemindTime", SqlDbType.DateTime));
				MyCommand.Parameters.Add(new SqlParameter("@TaskNotes", SqlDbType.NText));
				MyCommand.Parameters.Add(new SqlParameter("@ContinuingTask", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				MyCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@WipID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@CostID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
				MyCommand.Parameters.Add(new SqlParameter("@Unit", SqlDbType.Float));
				MyCommand.Parameters.Add(new SqlParameter("@RateID", SqlDbType.Int));
				MyCommand.Parameters.Add(new SqlParameter("@RateAmount", SqlDbType.Float));
				MyCommand.Parameters.Add(new SqlParameter("@AllDay", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@HalfDay", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@OffSite", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@Attachment", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@HasAttachment", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@Approved", SqlDbType.VarChar));
				MyCommand.Parameters.Add(new SqlParameter("@ApprovedBy", SqlDbType.Int));

				// The snooze parameters are created only when the SQL text names them.
				if (dtOldRemindTime != RemindTime)
				{
					MyCommand.Parameters.Add(new SqlParameter("@SnoozeDateTime", SqlDbType.DateTime));
					MyCommand.Parameters.Add(new SqlParameter("@SnoozeStatus", SqlDbType.VarChar));
				}

				// Needed on every call because CreatedDiaryDate is in the fixed SET list.
				MyCommand.Parameters.Add(new SqlParameter("@CreatedDiaryDate", SqlDbType.DateTime));

				// Whitespace is trimmed from the type. A null TaskType throws an exception that
				// the SqlException handler does not catch.
				MyCommand.Parameters["@TaskType"].Value = TaskType.Trim();
				MyCommand.Parameters["@StaffID"].Value = StaffID;
				MyCommand.Parameters["@ClientID"].Value = ClientID;
				MyCommand.Parameters["@JobID"].Value = JobID;
				MyCommand.Parameters["@SupplierID"].Value = SupplierID;
				MyCommand.Parameters["@AssignToID"].Value = AssignToID;
				MyCommand.Parameters["@FolderID"].Value = FolderID;
				MyCommand.Parameters["@CallTypeID"].Value = CallTypeID;
				MyCommand.Parameters["@ContactID"].Value = ContactID;
				MyCommand.Parameters["@ContactName"].Value = ContactName;
				MyCommand.Parameters["@TaskDesc"].Value = TaskDesc;
                // IsBlankDate maps unset start and end times to NULL, the same way as in the other
                // overload.
                if (IsBlankDate(StartDateTime))
                {
                    MyCommand.Parameters["@StartDateTime"].Value = System.DBNull.Value;
                }
                else
                {
                    MyCommand.Parameters["@StartDateTime"].Value = StartDateTime;
                }
                if (IsBlankDate(EndDateTime))
                {
                    MyCommand.Parameters["@EndDateTime"].Value = System.DBNull.Value;
                }
                else
                {
                    MyCommand.Parameters["@EndDateTime"].Value = EndDateTime;
                }
				// GDPRRelevant is passed as it stands, with no blank or default handling.
				MyCommand.Parameters["@GDPRRelevant"].Value = GDPRRelevant;
				MyCommand.Parameters["@TaskStatus"].Value = TaskStatus;
				MyCommand.Parameters["@TaskPriority"].Value = TaskPriority;
				MyCommand.Parameters["@Location"].Value = Location;
				MyCommand.Parameters["@TaskRemind"].Value = TaskRemind;
                // A blank reminder is stored as NULL, and the same test then decides the snooze
                // time below.
                if (IsBlankDate(RemindTime))
                {
                    MyCommand.Parameters["@RemindTime"].Value = System.DBNull.Value;
                }
                else
                {
                    MyCommand.Parameters["@RemindTime"].Value = RemindTime;
                }
                // Runs only when the reminder moved. The new reminder or NULL becomes the snooze
                // time, and SnoozeStatus returns to No.
                if (dtOldRemindTime != RemindTime)
                { 
                    if (IsBlankDate(RemindTime))
                        MyCommand.Parameters["@SnoozeDateTime"].Value = System.DBNull.Value;
                    else
                        MyCommand.Parameters["@SnoozeDateTime"].Value = RemindTime; 
                
                    MyCommand.Parameters["@SnoozeStatus"].Value = "No";
                }

				MyCommand.Parameters["@TaskNotes"].Value = TaskNotes;
				MyCommand.Parameters["@ContinuingTask"].Value = ContinuingTask;
				// Stamped from UserID and the local clock, not from values kept on the task.
				MyCommand.Parameters["@LastChangedBy"].Value = UserID;
				MyCommand.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
				// Every save through this overload also writes Status as Yes.
				MyCommand.Parameters["@Status"].Value = "Yes";
				MyCommand.Parameters["@ID"].Value = ID;
				MyCommand.Parameters["@WipID"].Value = WIPID;
				MyCommand.Parameters["@ActivityID"].Value = ActivityID;
				MyCommand.Parameters["@CostID"].Value = CostID;
				MyCommand.Parameters["@Amount"].Value = Amount;
				MyCommand.Parameters["@Unit"].Value = Unit;
				MyCommand.Parameters["@RateID"].Value = RateID;
				MyCommand.Parameters["@RateAmount"].Value = RateAmount;
				MyCommand.Parameters["@AllDay"].Value = AllDay;
				MyCommand.Parameters["@HalfDay"].Value = HalfDay;
				MyCommand.Parameters["@OffSite"].Value = OffSite;
				MyCommand.Parameters["@Attachment"].Value = Attachments;
				MyCommand.Parameters["@HasAttachment"].Value = HasAttachment;
				MyCommand.Parameters["@Approved"].Value = Approved;
				MyCommand.Parameters["@ApprovedBy"].Value = ApprovedBy;

                // CreatedDiaryDate is written as NULL whenever IsValidDate rejects it.
                if (IsValidDate(CreatedDiaryDate))
                    MyCommand.Parameters["@CreatedDiaryDate"].Value = CreatedDiaryDate;
                else
                    MyCommand.Parameters["@CreatedDiaryDate"].Value = System.Convert.DBNull;


				// The affected row count is ignored, so an unmatched ID still leads to commit and
				// true.
				MyCommand.ExecuteNonQuery();
				MyTrans.Commit();
			}
			catch (SqlException SQLexc)
			{
				// There is no transaction to roll back if opening the connection or starting the
				// transaction failed.
				if (MyTrans != null)
					MyTrans.Rollback();
				// The caller reads ErrorMsg after a false return to learn why the update failed.
				ErrorMsg = SQLexc.Message;
				this.Connection.Close();
				MyCommand.Dispose();
				if (MyTrans != null)
					MyTrans.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
				// This cleanup runs after the catch's return as well, so the connection ends
				// closed and the cursor default on every path.
				this.Connection.Close();
				MyCommand.Dispose();
				if (MyTrans != null)
					MyTrans.Dispose();
				Cursor.Current = Cursors.Default;
			}

			// Reached only after a successful commit.
			return true;
		}
	}
}
