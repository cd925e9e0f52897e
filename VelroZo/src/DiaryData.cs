/*
 * Holds one diary task's values as settable properties and saves them with InsertData as a new row
 * in the TASK table. The values cover linked staff, client, job and contact IDs, times, reminder,
 * WIP billing figures and a recurrence pattern. A caller fills the properties, assigns Connection,
 * then calls InsertData. That method opens the connection if closed, runs one parameterised INSERT
 * inside a local transaction, reads the new identity back into ID and closes the connection again.
 * DateTime fields start at 1/1/0001 as their not-set value. Failures are reported by returning
 * false, filling ErrorMsg and showing a message box.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class DiaryData
	{
		/// <summary>
		/// Reached through the Connection property; InsertData opens it when it is closed and
		/// closes it again on every exit, success or failure.
		/// </summary>
		private SqlConnection sqlConn;
		private string strTempValue;
		/// <summary>
		/// Stays null until InitDatabaseFields creates an empty table for it.
		/// </summary>
		private DataTable dtblPublicHolidays;
		/// <summary>
		/// Exposed as ID; overwritten by InsertData with the identity of the row it creates.
		/// </summary>
		private int		intTaskID = 0;	
		private int     intRefID = 0;
		private string  strTaskType = "";
		private int     intStaffID = 0;
		private int     intClientID = 0;
		private int     intJobID = 0;
		private int     intSupplierID = 0;
		private int     intAssignToID = 0;
		private int     intCallTypeID = 0;
		private int     intContactID = 0;
		private int     intFolderID = 0;
		private string  strTaskDesc = "";
		private string	strGDPRRelevant = "";
		private string  strContactName = "";
		/// <summary>
		/// new DateTime(1,1,1) equals DateTime.MinValue and serves as the not-set value for this
		/// and the other DateTime fields below.
		/// </summary>
		private DateTime  dtStartDateTime = new DateTime(1,1,1);
		private DateTime  dtEndDateTime = new DateTime(1,1,1);
		private DateTime dtCreatedDiaryDate = new DateTime(1,1,1);
		private string  strStartTime = "";
		private string  strEndTime = "";
		private string  strTaskStatus = "";
		private string  strTaskPriority = "";
		private string  strLocation = "";
		private string  strTaskRemind = "";
		private string	strAllDay = "";
		private string	strHalfDay = "";
		private string	strOffSite = "";

		private DateTime    dtDateModified = new DateTime(1,1,1);		

		private DateTime  dtRemindTime = new DateTime(1,1,1) ;
		private DateTime	dtSnoozeDateTime = new DateTime(1,1,1);		
		private string  strTaskNotes = "";
		private string  strContinuingTask = "";

		private int		intWIPID = 0;
		private int		intCostID = 0;
		private int		intActivityID = 0;
		private int		intRateID = 0;
		private double	dblUnit = 0;
		private double	dblRateAmount = 0;
		private double	dblAmount = 0;
		/// <summary>
		/// Exposed as WIPRefID; unlike the other WIP values above, InsertData does not save it.
		/// </summary>
		private int		intWIPRefID = 0;

		//Added from calender form
		private string strFrequency = "";
		/// <summary>
		/// Gives dtblPublicHolidays an empty table; until this runs that field is null.
		/// </summary>
		public void InitDatabaseFields()
		{
			dtblPublicHolidays = new DataTable();
		}

		private int intWeekNo = 0;
		private string strWeekDay = "";
		private int intMonthlyDay = 0;
		private int intMonthlyMonth = 0;
		private int intYearlyMonth = 0;
		private int intYearlyDay = 0;
		
		/// <summary>
		/// Exposed as FromDate and ToDate; while left at 1/1/0001, InsertData writes NULL to the
		/// StartDate and EndDate columns.
		/// </summary>
		private DateTime StartDate = new DateTime(1,1,1);
		private int intNoofEntries = 0;
		private DateTime FinishDate = new DateTime(1,1,1);

		private string strIsRecurrence = "";
		private string strRecID = "";
		private string strRecAllDay = "";
		private int intLabel = 0;
		private int intRecurrenceType = 0;
		private int intDayOfMonth = 0;
		private int intDayOfWeekMask = 0;
		private string strDuration = "";
		private DateTime dtEndTime = new DateTime(1,1,1);
		private string strInstance = "";
		private int intInterval = 0;
		private int intMonthOfYear = 0;
		private int intWeekOfMonths = 0;
		private int intWeekDays = 0;
		private string strNoEndDate = "";
		private int intOccurrences = 0;
		private DateTime dtPatternStartDate = new DateTime(1,1,1);
		private DateTime dtPatternEndDate = new DateTime(1,1,1);
		private DateTime dtStartTime = new DateTime(1,1,1);
		private int intRange = 0;
		private string strRecDescription = "";
		private string strRecurrenceInfo = "";
		
		private int intOriginalID = 0;

		private string strErrMsg = "";
		private string strAttachment = "";
		private string strHasAttachment = "";

		private int intRecCnt = 0;
		private int intStartHour = 0;
		private int intStartMinute = 0;
		private int intEndHour = 0;
		private int intEndMinute = 0;

		private string strApproved = "";
		private int intApprovedBy;
		private string strUDLeave1Desc = "";
		private string strUDLeave2Desc = "";
		private string strUDLeave3Desc = "";
		private string strUDLeave4Desc = "";
		private string strUDLeave5Desc = "";
		private string strTimeUnitType = "";
		private double dblMinutesPerTimeUnit = 0;

		/// <summary>
		/// Default working day 08:00 to 17:00 with lunch 12:00 to 13:00, each stamped with the
		/// local date on which the object is constructed.
		/// </summary>
		private DateTime dtSettingDiaryWorkHrFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 0, 0);
		private DateTime dtSettingDiaryWorkHrTo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 17, 0, 0);
		private DateTime dtSettingLunchHrFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0);
		private DateTime dtSettingLunchHrTo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 13, 0, 0);	

		private int intHolidayCont = 0;
		private int intTimeOffOTCont =0;
		private int intStudyLeaveCont =0;
		private int intExamLeaveCont = 0;
		private int intPHolidayCont = 0;
		private int intUDLeave1Cont = 0;
		private int intUDLeave2Cont = 0;
		private int intUDLeave3Cont = 0;
		private int intUDLeave4Cont = 0;
		private int intUDLeave5Cont = 0;
        private string callType = "";

		public RecordHoliday[] Holiday;
		private SqlDataReader oReader;
		private int intUserID;

		private int intIndex;
		private int intType;
		/// <summary>
		/// Leaves every field at its initializer; Connection still has to be assigned before
		/// InsertData is called.
		/// </summary>
		public DiaryData()
		{
		}
		// Properties
        public string CallType
        {
            // Backed by callType, which InsertData does not save; only the numeric CallTypeID
            // reaches the TASK row.
            get
            {
                return callType;
            }
            set
            {
                callType = value;
            }
        }

		/// <summary>
		/// Set by InsertData from the identity the INSERT returns; if no row comes back it keeps
		/// whatever value it had.
		/// </summary>
		public int ID 
		{
			get{return intTaskID;} 
			set{ intTaskID = value;} 
		}
		
		/// <summary>
		/// Saved to the RefID column by InsertData.
		/// </summary>
		public int RefID 
		{	
			get{return intRefID;} 	
			set	{intRefID = value;} 
		}
		
		public string TaskType 
		{
			get{return strTaskType;} 
			set{ strTaskType = value;} 
		}
		public int StaffID 
		{
			get{return intStaffID;} 
			set{ intStaffID = value;} 
		}

		public int ClientID 
		{
			get{return intClientID;} 
			set{ intClientID = value;} 
		}

		public int JobID 
		{
			get{return intJobID;} 
			set{ intJobID = value;} 
		}

		public int SupplierID 
		{
			get{return intSupplierID;} 
			set{ intSupplierID = value;} 
		}

		public int AssignToID 
		{
			get{return intAssignToID;} 
			set{ intAssignToID = value;} 
		}

		public int FolderID 
		{	
			get{return intFolderID;} 
			set{ intFolderID = value;} 
		}

		public int CallTypeID 
		{
			get{return intCallTypeID;} 
			set{ intCallTypeID = value;}	 
		}

		public int ContactID 
		{
			get{return intContactID;} 
			set{ intContactID = value;} 
		}

		/// <summary>
		/// Saved alongside ContactID, so the row carries both the contact's ID and a free-text
		/// name.
		/// </summary>
		public string ContactName 
		{
			get{return strContactName;} 
			set{ strContactName = value;} 
		}

		public string GDPRRelevant 
		{
			get{return strGDPRRelevant;}
			set{ strGDPRRelevant = value;}
		}

		public string TaskDesc 
		{
			get{return strTaskDesc;} 
			set{ strTaskDesc = value;} 
		}

		/// <summary>
		/// InsertData passes this through IsBlankDate and sends NULL to StartDateTime when that
		/// returns true; EndDateTime below is handled the same way.
		/// </summary>
		public DateTime StartDateTime 
		{
			get{return dtStartDateTime;} 
			set{ dtStartDateTime = value;} 
		}

		public DateTime EndDateTime 
		{
			get{return dtEndDateTime;} 
			set{ dtEndDateTime = value;} 
		}

		public DateTime CreatedDiaryDate
		{
			get{return dtCreatedDiaryDate;}
			set{dtCreatedDiaryDate = value;}
		}

		/// <summary>
		/// Text forms kept separate from StartDateTime and EndDateTime; InsertData saves neither
		/// StartTime nor EndTime.
		/// </summary>
		public string StartTime 
		{
			get{return strStartTime;} 
			set{strStartTime = value;} 
		}
		
		public string EndTime 
		{
			get{return strEndTime;} 
			set{strEndTime = value;} 
		}
		
		public string TaskStatus 
		{
			get{return strTaskStatus;} 
			set{ strTaskStatus = value;} 
		}

		public string TaskPriority 
		{
			get{return strTaskPriority;} 
			set{ strTaskPriority = value;} 
		}

		public string Location 
		{
			get{return strLocation;} 
			set{ strLocation = value;} 
		}

		/// <summary>
		/// Saved as text to TaskRemind; the reminder moment itself comes from RemindTime.
		/// </summary>
		public string TaskRemind 
		{
			get{return strTaskRemind;} 
			set{ strTaskRemind = value;} 
		}

		/// <summary>
		/// Saved to the AllDay column; HalfDay and OffSite below likewise go to their own columns
		/// unchanged.
		/// </summary>
		public string AllDay
		{
			get{return strAllDay;}
			set{strAllDay = value;}
		}

		public string HalfDay
		{
			get{return strHalfDay;}
			set{strHalfDay = value;}
		}

		public string OffSite
		{
			get{return strOffSite;}
			set{strOffSite = value;}
		}
		
		/// <summary>
		/// Read-only; InsertData neither reads nor writes it, and the row's CreatedOn is set from
		/// the clock instead.
		/// </summary>
		public DateTime DateModified {get{return dtDateModified;}}

		/// <summary>
		/// InsertData writes this value to both the RemindTime and SnoozeDateTime columns, or NULL
		/// to both when IsBlankDate returns true.
		/// </summary>
		public DateTime RemindTime 
		{
			get{return dtRemindTime;} 
			set{ dtRemindTime = value;} 
		}

		/// <summary>
		/// InsertData ignores this property and seeds the SnoozeDateTime column from RemindTime
		/// instead.
		/// </summary>
		public DateTime SnoozeDateTime
		{
			get{return dtSnoozeDateTime;}
			set{dtSnoozeDateTime = value;}
		}

		public string TaskNotes 
		{
			get{return strTaskNotes;} 
			set{ strTaskNotes = value;} 
		}

		public string ContinuingTask
		{
			get{return strContinuingTask;}
			set{strContinuingTask = value;}
		}

		/// <summary>
		/// Must be assigned before InsertData; that method closes it afterwards even when it
		/// arrived open.
		/// </summary>
		public SqlConnection Connection 
		{
			get{return sqlConn;} 
			set{sqlConn = value;}
		}
		
		/// <summary>
		/// Written to the CreatedBy column by InsertData.
		/// </summary>
		public int UserID
		{
			get{return intUserID;}
			set{intUserID = value;}
		}

		/// <summary>
		/// WIPID, ActivityID, CostID, RateID, Unit, RateAmount and Amount are all saved by
		/// InsertData to their same-named columns, WIPID going to WipID.
		/// </summary>
		public int WIPID
		{
			get{return intWIPID;}
			set{intWIPID = value;}
		}

		public int CostID
		{
			get{return intCostID;}
			set{intCostID = value;}
		}

		public int ActivityID
		{
			get{return intActivityID;}
			set{intActivityID = value;}
		}

		public int RateID
		{
			get{return intRateID;}
			set{intRateID = value;}
		}

		public double Unit
		{
			get{return dblUnit;}
			set{dblUnit = value;}
		}

		public double RateAmount
		{
			get{return dblRateAmount;}
			set{dblRateAmount = value;}
		}

		public double Amount
		{
			get{return dblAmount;}
			set{dblAmount = value;}
		}

		public int WIPRefID
		{
			get{return intWIPRefID;}
			set{intWIPRefID = value;}
		}

		/// <summary>
		/// Filled with the exception message when InsertData fails; a later successful call does
		/// not clear it.
		/// </summary>
		public string ErrorMsg
		{
			get{return strErrMsg;}
			set{strErrMsg = value;}
		}


		//Added from calendar form
		public string TempValue
		{
			get{return strTempValue;}
			set{strTempValue = value;}
		}

		/// <summary>
		/// Frequency, DailyDay, WeekNo, WeeklyWeek, MonthDay, MonthlyMonth, YearlyMonth and
		/// YearlyDay are the recurrence values InsertData saves, to Frequency, Daily_Day,
		/// Weekly_No, Weekly_Week, Monthly_Day, Monthly_Month, Yearly_Month and Yearly_Day.
		/// </summary>
		public string Frequency
		{
			get{return strFrequency;}
			set{strFrequency = value;}
		}

		private string strDaily = "";		

		/// <summary>
		/// Backed by strDaily, declared just above rather than with the other fields.
		/// </summary>
		public string DailyDay
		{
			get{return strDaily;}
			set{strDaily = value;}
		}

		public int WeekNo
		{
			get{return intWeekNo;}
			set{intWeekNo = value;}
		}

		/// <summary>
		/// Backed by strWeekDay and saved to the Weekly_Week column.
		/// </summary>
		public string WeeklyWeek
		{
			get{return strWeekDay;}
			set{strWeekDay = value;}
		}

		public int MonthDay
		{
			get{return intMonthlyDay;}
			set{intMonthlyDay = value;}
		}

		public int MonthlyMonth
		{
			get{return intMonthlyMonth;}
			set{intMonthlyMonth = value;}
		}

		public int YearlyMonth
		{
			get{return intYearlyMonth;}
			set{intYearlyMonth = value;}
		}

		public int YearlyDay
		{
			get{return intYearlyDay;}
			set{intYearlyDay = value;}
		}

		/// <summary>
		/// Backed by StartDate and saved to the StartDate column, or NULL while it still holds
		/// 1/1/0001.
		/// </summary>
		public DateTime FromDate
		{
			get{return StartDate;}
			set{StartDate = value;}
		}
		/// <summary>
		/// Saved to the NoOfEntries column as an integer.
		/// </summary>
		public int NoOfEntries
		{
			get{return intNoofEntries;}
			set{intNoofEntries = value;}
		}
		/// <summary>
		/// Backed by FinishDate and saved to the EndDate column, or NULL while it still holds
		/// 1/1/0001.
		/// </summary>
		public DateTime ToDate
		{
			get{return FinishDate;}
			set{FinishDate = value;}
		}
		
		// New Properties for Recurrence

		public string IsRecurrence
		{
			// Of this property and the ones after it down to ApprovedBy, InsertData reads only
			// NoEndDate, Attachments and HasAttachment; the rest are not saved by it.
			get{return strIsRecurrence;}
			set{strIsRecurrence = value;}
		}
		public string RecAllDay
		{
			get{return strRecAllDay;}
			set{strRecAllDay = value;}
		}
		public string RecID
		{
			get{return strRecID;}
			set{strRecID = value;}
		}

		public int RecurrenceType
		{		
			get{return intRecurrenceType;}
			set{intRecurrenceType = value;}
		}

		public int DayOfMonth
		{		
			get{return intDayOfMonth;}
			set{intDayOfMonth = value;}	
		}

		public int DayOfWeekMask
		{
			get{return intDayOfWeekMask;}
			set{intDayOfWeekMask = value;}
		}

		public string Duration
		{
			get{return strDuration;}
			set{strDuration = value;}
		}

		/// <summary>
		/// Backed by dtEndTime, which is separate from EndDateTime and from the EndTime text.
		/// </summary>
		public DateTime RecEndTime
		{
			get{return dtEndTime;}
			set { dtEndTime = value;}
		}

		public string Instance
		{
			get{return strInstance;}
			set{strInstance = value;}
		}

		public int Interval
		{
			get{return intInterval;}
			set{intInterval = value;}
		}

		public int MonthOfYear
		{
			get{return intMonthOfYear;}
			set{intMonthOfYear = value;}
		}

		public int WeekOfMonths
		{
			get{return intWeekOfMonths;}
			set{intWeekOfMonths = value;}
		}

		public int WeekDays
		{
			get{return intWeekDays;}
			set{intWeekDays = value;}
		}

		/// <summary>
		/// Saved as text to the NoEndDate column, next to the ToDate-based EndDate.
		/// </summary>
		public string NoEndDate
		{
			get{return strNoEndDate;}
			set{strNoEndDate = value;}
		}

		public int Occurrences
		{
			get{return intOccurrences;}
			set{intOccurrences = value;}
		}

		public DateTime PatternStartDate
		{
			get{return dtPatternStartDate;}
			set{dtPatternStartDate = value;}
		}

		public DateTime PatternEndDate
		{
			get{return dtPatternEndDate;}
			set{dtPatternEndDate = value;}
		}

		/// <summary>
		/// Backed by dtStartTime, which is separate from StartDateTime and from the StartTime text.
		/// </summary>
		public DateTime RecStartTime
		{
			get{return dtStartTime;}
			set{dtStartTime=value;}
		}

		public int Range
		{
			get{return intRange;}
			set{intRange = value;}
		}

		public int Label
		{
			get{return intLabel;}
			set{intLabel = value;}
		}
						
		public string RecDescription
		{
			get{return strRecDescription;}
			set{strRecDescription = value;}
		}
		
		public string RecurrenceInfo
		{
			get{return strRecurrenceInfo;}
			set{strRecurrenceInfo = value;}
		}

		public int Index
		{
			get{return intIndex;}
			set{intIndex=value;}
		}

		public int Type
		{
			get{return intType;}
			set{intType=value;}
		}

		public int OriginalID
		{
			get { return intOriginalID;}
			set {intOriginalID = value;}
		}

		/// <summary>
		/// Saved as NText to the Attachment column, while HasAttachment below goes to HasAttachment
		/// as text.
		/// </summary>
		public string Attachments
		{
			get { return strAttachment;}
			set { strAttachment = value;}
		}

		public string HasAttachment
		{
			get { return strHasAttachment;}
			set { strHasAttachment = value;}
		}

		public int StartHour
		{
			get { return intStartHour;}
			set {intStartHour = value;}
		}

		public int StartMinute
		{
			get { return intStartMinute;}
			set {intStartMinute =value ;}
		}

		public int EndHour
		{
			get {return intEndHour;}
			set {intEndHour = value;}
		}

		public int EndMinute
		{
			get {return intEndMinute;}
			set {intEndMinute = value;}
		}

		public string Approved
		{
			get{return strApproved;}
			set{strApproved = value;}
		}

		public int ApprovedBy
		{
			get { return intApprovedBy;}
			set { intApprovedBy = value;}
		}

	
		#region Data_Handling

		public bool InsertData()
		{
			// Shows the wait cursor for the whole call; both the catch and the finally block set
			// it back to the default.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			string insertSQL;
			insertSQL = "INSERT INTO TASK (TaskType, StaffID, ClientID, JobID, SupplierID, AssignToID, FolderID, CallTypeID, ContactID,ContactName, TaskDesc, StartDateTime, EndDateTime, TaskStatus, TaskPriority, Location, TaskRemind, RemindTime, TaskNotes, ContinuingTask, CreatedBy, CreatedOn,Status,SnoozeDateTime,SnoozeStatus,WipID,ActivityID,CostID,Amount,Unit,RateID,RateAmount,RefID,Frequency,Daily_Day,Weekly_No,Weekly_Week,Monthly_Day,Monthly_Month,Yearly_Month,Yearly_Day,StartDate,NoOfEntries,EndDate,NoEndDate,AllDay,HalfDay,OffSite,Attachment,HasAttachment,GDPRRelevant,CreatedDiaryDate) " +
				" VALUES (@TaskType, @StaffID, @ClientID, @JobID, @SupplierID, @AssignToID, @FolderID, @CallTypeID, @ContactID,@ContactName, @TaskDesc, @StartDateTime, @EndDateTime, @TaskStatus, @TaskPriority, @Location, @TaskRemind, @RemindTime, @TaskNotes, @ContinuingTask, @CreatedBy, @CreatedOn,@Status,@SnoozeDateTime,@SnoozeStatus ,@WipID,@ActivityID,@CostID,@Amount,@Unit,@RateID,@RateAmount,@RefID,@Frequency,@Daily_Day,@Weekly_No,@Weekly_Week,@Monthly_Day,@Monthly_Month,@Yearly_Month,@Yearly_Day,@StartDate,@NoOfEntries,@EndDate,@NoEndDate,@AllDay,@HalfDay,@OffSite,@Attachment,@HasAttachment,@GDPRRelevant,@CreatedDiaryDate)  " +
				"SELECT @@IDENTITY AS ID";

			SqlCommand insertCommand = null;
			SqlDataReader oReader = null;
			SqlTransaction myTrans = null;
			try
			{
				insertCommand = new SqlCommand(insertSQL, this.Connection);
				// Only a Closed connection is opened here; BeginTransaction below needs an open
				// connection.
				if (this.Connection.State == ConnectionState.Closed) this.Connection.Open();
				
				// SqlClient rejects a command run on a connection with a pending local transaction
				// unless the command carries that transaction, hence the next line.
				myTrans = this.Connection.BeginTransaction();
				insertCommand.Transaction = myTrans;

				// Parameters are matched by name, so the order they are added in need not follow
				// the column list in insertSQL.
				insertCommand.Parameters.Add(new SqlParameter("@GDPRRelevant", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@TaskType",SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@AssignToID", SqlDbType.Int));	
				insertCommand.Parameters.Add(new SqlParameter("@FolderID", SqlDbType.Int));	
				insertCommand.Parameters.Add(new SqlParameter("@CallTypeID", SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@ContactID", SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@ContactName", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
				insertCommand.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
				insertCommand.Parameters.Add(new SqlParameter("@TaskStatus", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@TaskPriority", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@Location", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@RemindTime", SqlDbType.DateTime));
				insertCommand.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				insertCommand.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@TaskNotes", SqlDbType.NText));
				insertCommand.Parameters.Add(new SqlParameter("@ContinuingTask", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@SnoozeDateTime",SqlDbType.DateTime));
				insertCommand.Parameters.Add(new SqlParameter("@SnoozeStatus", SqlDbType.VarChar));

				insertCommand.Parameters.Add(new SqlParameter("@WipID",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@ActivityID",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@CostID",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@Amount",SqlDbType.Float));
				insertCommand.Parameters.Add(new SqlParameter("@Unit",SqlDbType.Float));
				insertCommand.Parameters.Add(new SqlParameter("@RateID",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@RateAmount",SqlDbType.Float));
				insertCommand.Parameters.Add(new SqlParameter("@RefID",SqlDbType.Int));

				//Recurrence
				insertCommand.Parameters.Add(new SqlParameter("@Frequency",SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@Daily_Day",SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@Weekly_No",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@Weekly_Week",SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@Monthly_Day",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@Monthly_Month",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@Yearly_Month",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@Yearly_Day",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@StartDate",SqlDbType.DateTime));
				insertCommand.Parameters.Add(new SqlParameter("@NoOfEntries",SqlDbType.Int));
				insertCommand.Parameters.Add(new SqlParameter("@EndDate",SqlDbType.DateTime));
				insertCommand.Parameters.Add(new SqlParameter("@NoEndDate",SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@AllDay",SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@HalfDay",SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@OffSite",SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@Attachment",SqlDbType.NText));
				insertCommand.Parameters.Add(new SqlParameter("@HasAttachment",SqlDbType.VarChar));
				insertCommand.Parameters.Add(new SqlParameter("@CreatedDiaryDate", SqlDbType.DateTime));


				//Assign Value to Fields
				if (this.TaskNotes == null) 
					insertCommand.Parameters["@TaskNotes"].Value = Convert.DBNull;
				else 
					insertCommand.Parameters["@TaskNotes"].Value = this.TaskNotes.Trim(); 

				// TaskNotes above and TaskDesc here are trimmed of surrounding white space; a null
				// property is sent as DBNull, which also avoids calling Trim on null.
				if (this.TaskDesc == null) 
					insertCommand.Parameters["@TaskDesc"].Value = Convert.DBNull;
				else 
					insertCommand.Parameters["@TaskDesc"].Value = this.TaskDesc.Trim();

				// The remaining text and ID values are sent as they stand; an ID left at 0 is
				// stored as 0, not as NULL.
				insertCommand.Parameters["@GDPRRelevant"].Value = this.GDPRRelevant;
				insertCommand.Parameters["@TaskType"].Value = this.TaskType;
				insertCommand.Parameters["@ContinuingTask"].Value = this.ContinuingTask;
				insertCommand.Parameters["@StaffID"].Value = this.StaffID;
				insertCommand.Parameters["@ClientID"].Value = this.ClientID;
				insertCommand.Parameters["@JobID"].Value = this.JobID;
				insertCommand.Parameters["@SupplierID"].Value = this.SupplierID;
				insertCommand.Parameters["@AssignToID"].Value = this.AssignToID;
				insertCommand.Parameters["@FolderID"].Value = this.FolderID;
				insertCommand.Parameters["@CallTypeID"].Value = this.CallTypeID;
				insertCommand.Parameters["@ContactID"].Value = this.ContactID;
				insertCommand.Parameters["@ContactName"].Value = this.ContactName;
			
				if (IsBlankDate(this.StartDateTime))
				{
					insertCommand.Parameters["@StartDateTime"].Value = System.DBNull.Value;
				}
				else 
				{
					insertCommand.Parameters["@StartDateTime"].Value = this.StartDateTime;
				}
				if (IsBlankDate(this.EndDateTime))
				{
					insertCommand.Parameters["@EndDateTime"].Value = System.DBNull.Value;
				}
				else 
				{
					insertCommand.Parameters["@EndDateTime"].Value = this.EndDateTime;
				}			
	
				insertCommand.Parameters["@TaskStatus"].Value = this.TaskStatus;
				insertCommand.Parameters["@TaskPriority"].Value = this.TaskPriority;
				insertCommand.Parameters["@Location"].Value = this.Location;
				insertCommand.Parameters["@TaskRemind"].Value = this.TaskRemind;
				// The snooze time starts out equal to the reminder time, and both are NULL when
				// there is no reminder.
				if (IsBlankDate(this.RemindTime))
				{
					insertCommand.Parameters["@RemindTime"].Value = System.DBNull.Value;
					insertCommand.Parameters["@SnoozeDateTime"].Value = System.DBNull.Value;
				}
				else 
				{
					insertCommand.Parameters["@RemindTime"].Value = this.RemindTime;
					insertCommand.Parameters["@SnoozeDateTime"].Value = this.RemindTime;
				}
				// CreatedOn on the next line comes from DateTime.Now, the client machine's local
				// clock at the moment of insert.
				insertCommand.Parameters["@CreatedBy"].Value = this.UserID;
				insertCommand.Parameters["@CreatedOn"].Value = DateTime.Now;
				// Every new row is saved with Status "Yes" and SnoozeStatus "No", whatever the
				// properties hold.
				insertCommand.Parameters["@Status"].Value = "Yes";
				insertCommand.Parameters["@SnoozeStatus"].Value = "No";

				insertCommand.Parameters["@WipID"].Value = this.WIPID;
				insertCommand.Parameters["@ActivityID"].Value = this.ActivityID;
				insertCommand.Parameters["@CostID"].Value = this.CostID;
				insertCommand.Parameters["@Amount"].Value = this.Amount;
				insertCommand.Parameters["@Unit"].Value = this.Unit;
				insertCommand.Parameters["@RateID"].Value = this.RateID;
				insertCommand.Parameters["@RateAmount"].Value = this.RateAmount;
				insertCommand.Parameters["@RefID"].Value = this.RefID;

				//Recurrence
				insertCommand.Parameters["@Frequency"].Value = this.Frequency;
				insertCommand.Parameters["@Daily_Day"].Value = this.DailyDay;
				insertCommand.Parameters["@Weekly_No"].Value = this.WeekNo;
				insertCommand.Parameters["@Weekly_Week"].Value = this.WeeklyWeek;
				insertCommand.Parameters["@Monthly_Day"].Value = this.MonthDay;
				insertCommand.Parameters["@Monthly_Month"].Value = this.MonthlyMonth;
				insertCommand.Parameters["@Yearly_Month"].Value = this.YearlyMonth;
				insertCommand.Parameters["@Yearly_Day"].Value = this.YearlyDay;
				// Convert.ToDateTime(null) gives DateTime.MinValue, 1/1/0001, the same as the
				// field's initializer. So a FromDate never assigned sends NULL, while any assigned
				// date is sent as is; ToDate below follows the same rule.
				if (this.FromDate == Convert.ToDateTime(null)) 
				{
					insertCommand.Parameters["@StartDate"].Value = System.DBNull.Value;
				}
				else
				{
					insertCommand.Parameters["@StartDate"].Value = this.FromDate;
				}
				insertCommand.Parameters["@NoOfEntries"].Value = this.NoOfEntries;
				if (this.ToDate == Convert.ToDateTime(null))
				{
					insertCommand.Parameters["@EndDate"].Value = System.DBNull.Value;
				}
				else 
				{
					insertCommand.Parameters["@EndDate"].Value = this.ToDate;
				}
				insertCommand.Parameters["@NoEndDate"].Value = this.NoEndDate;
				insertCommand.Parameters["@AllDay"].Value = this.AllDay;
				insertCommand.Parameters["@HalfDay"].Value = this.HalfDay;
				insertCommand.Parameters["@OffSite"].Value = this.OffSite;
				insertCommand.Parameters["@Attachment"].Value = this.Attachments;
				insertCommand.Parameters["@HasAttachment"].Value = this.HasAttachment;
				// Unlike the other dates, CreatedDiaryDate is tested with IsValidDate; it is sent
				// only when that returns true, otherwise NULL.
				if (IsValidDate(this.CreatedDiaryDate))
					insertCommand.Parameters["@CreatedDiaryDate"].Value = this.CreatedDiaryDate;
				else
					insertCommand.Parameters["@CreatedDiaryDate"].Value = Convert.DBNull;


				// ExecuteReader is used so that the row from the trailing SELECT @@IDENTITY can be
				// read.
				oReader = insertCommand.ExecuteReader();

				// If no row comes back, ID keeps its previous value and the method still commits
				// and returns true.
				if (oReader.Read()) ID = Convert.ToInt32(oReader["ID"]);
				// The reader is closed before Commit, because the connection cannot run the commit
				// while a reader is still open on it.
				oReader.Close();

				insertCommand.Dispose();

				// Commit only after the identity has been read, so a failure up to here leaves
				// nothing saved.
				myTrans.Commit();

			}
			catch (Exception ex)

			{
				// The reader is closed first so the rollback can run. The message is then kept in
				// ErrorMsg and the full exception text, stack trace included, is shown to the
				// user.
				if (oReader != null) oReader.Close();
				if (myTrans != null) myTrans.Rollback();
				ErrorMsg = ex.Message;
				MessageBox.Show(ex.ToString());
				this.Connection.Close();
				if (insertCommand != null) insertCommand.Dispose();
				if (myTrans != null) myTrans.Dispose(); 

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				// The finally block below still runs after this return, repeating the close and
				// dispose calls.
				return false;	//Error
			}
			finally
			{
				// Runs on both success and failure and closes the connection the caller supplied,
				// so callers must reopen or rely on the next InsertData to do so.
				if (oReader != null) oReader.Close();
				this.Connection.Close();
				if (insertCommand != null) insertCommand.Dispose();
				if (myTrans != null) myTrans.Dispose(); 

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			}
			return true;	//True
		}
		

		#endregion

	}
}
