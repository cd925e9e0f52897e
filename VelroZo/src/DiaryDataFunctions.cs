/*
 * Inserts one row into the SQL Server TASK table and reads back the identity the database gives
 * it. InsertPublicHoliday takes a description, start and end dates and a country, and fills every
 * other column with fixed defaults. InsertRecurrenceData takes every column value, including the
 * recurrence-pattern columns, from members of the DiaryData partial class, so those members must
 * be set before it is called. Both methods open the shared Connection if it is closed, run the
 * INSERT and a SELECT of the new identity inside one local transaction, store the identity in ID,
 * commit, and close the connection again. On any exception they roll back, put the message in
 * ErrorMsg, show a message box and return false.
 */
using System;
using System.Data;
using System.Data.SqlClient;

// ***************************************
// Functions used to DiaryDataFunctions
// ***************************************
namespace VelroZo
{
	public partial class DiaryData
	{
		
        /// <summary>
        /// Method Name : InsertPublicHoliday
        /// To Insert New Public Holiday Record
        /// </summary>
        public bool InsertPublicHoliday(string strTaskDesc, DateTime dtStartTaskDate, DateTime dtEndTaskDate, string strCountryDesc)
        {
            // The wait cursor is reset to Default in both the catch block and the finally block,
            // so it is restored on every exit path.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The columns here match the VALUES list on the next line by position only. Adding,
            // removing or reordering a column means editing both lists in step. The @ names are
            // then bound to parameters by name.
            string strSql = "INSERT INTO TASK (TaskType, StaffID, ClientID, JobID, SupplierID, AssignToID, CallTypeID, ContactID,ContactName, TaskDesc, StartDateTime, EndDateTime, TaskStatus, TaskPriority, Location, TaskRemind, RemindTime, TaskNotes, ContinuingTask, CreatedBy, CreatedOn,Status,SnoozeDateTime,SnoozeStatus,WipID,ActivityID,CostID,Amount,Unit,RateID,RateAmount,RefID,Frequency,Daily_Day,Weekly_No,Weekly_Week,Monthly_Day,Monthly_Month,Yearly_Month,Yearly_Day,StartDate,NoOfEntries,EndDate,NoEndDate,AllDay,HalfDay,OffSite,Attachment,HasAttachment,CountryDesc,CreatedDiaryDate)  ";
            strSql = strSql + "VALUES (@TaskType, @StaffID, @ClientID, @JobID, @SupplierID, @AssignToID, @CallTypeID, @ContactID,@ContactName, @TaskDesc, @StartDateTime, @EndDateTime, @TaskStatus, @TaskPriority, @Location, @TaskRemind, @RemindTime, @TaskNotes, @ContinuingTask, @CreatedBy, @CreatedOn,@Status,@SnoozeDateTime,@SnoozeStatus ,@WipID,@ActivityID,@CostID,@Amount,@Unit,@RateID,@RateAmount,@RefID,@Frequency,@Daily_Day,@Weekly_No,@Weekly_Week,@Monthly_Day,@Monthly_Month,@Yearly_Month,@Yearly_Day,@StartDate,@NoOfEntries,@EndDate,@NoEndDate,@AllDay,@HalfDay,@OffSite,@Attachment,@HasAttachment,@CountryDesc,@CreatedDiaryDate)  ";
            // The SELECT is appended to the same batch so one round trip inserts the row and
            // returns its identity as a one-row result column named ID. @@IDENTITY gives the last
            // identity value produced on the connection in any scope.
            strSql = strSql + "SELECT @@IDENTITY AS ID"; // get last taskid

            // These three are declared as null outside the try so the catch and finally blocks can
            // test which of them were actually created before cleaning them up.
            SqlDataReader objDataReader = null;
            SqlCommand objDBCommand = null;
            SqlTransaction objTransaction = null;			
			
            try
            {
                // Connection is a member shared by the class. The command is bound to it before it
                // is opened, which ADO.NET allows.
                objDBCommand = new SqlCommand(strSql, Connection);

                // The connection is opened only from the Closed state. In any other state it is
                // used as it is. The cleanup code closes it regardless of the state it had on
                // entry.
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }

                // The transaction can only begin on an open connection. The command must be
                // enlisted in it, because SqlCommand throws if the connection has a pending local
                // transaction that the command's Transaction property does not name.
                objTransaction = Connection.BeginTransaction();
                objDBCommand.Transaction = objTransaction;

                // Parameters are created with a type but no size and are filled later by name. The
                // order of these Add calls therefore does not need to follow the SQL text, but
                // every @ marker in the statement needs a matching Add.
                objDBCommand.Parameters.Add(new SqlParameter("@TaskType", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));

                objDBCommand.Parameters.Add(new SqlParameter("@AssignToID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@CallTypeID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@ContactID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@ContactName", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));

                objDBCommand.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@TaskStatus", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@TaskPriority", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Location", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));

                objDBCommand.Parameters.Add(new SqlParameter("@RemindTime", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				objDBCommand.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
                // TaskNotes and Attachment are sent as NText, while the other text columns are
                // sent as VarChar.
                objDBCommand.Parameters.Add(new SqlParameter("@TaskNotes", SqlDbType.NText));

                objDBCommand.Parameters.Add(new SqlParameter("@ContinuingTask", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@SnoozeDateTime", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@SnoozeStatus", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@WipID", SqlDbType.Int));
                
                objDBCommand.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@CostID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
                objDBCommand.Parameters.Add(new SqlParameter("@Unit", SqlDbType.Float));
                objDBCommand.Parameters.Add(new SqlParameter("@RateID", SqlDbType.Int));
               
                objDBCommand.Parameters.Add(new SqlParameter("@RateAmount", SqlDbType.Float));
                objDBCommand.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));

                objDBCommand.Parameters.Add(new SqlParameter("@Frequency", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Daily_Day", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Weekly_No", SqlDbType.Int));

                objDBCommand.Parameters.Add(new SqlParameter("@Weekly_Week", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Monthly_Day", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@Monthly_Month", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@Yearly_Month", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@Yearly_Day", SqlDbType.Int));

                objDBCommand.Parameters.Add(new SqlParameter("@StartDate", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@NoOfEntries", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@NoEndDate", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@AllDay", SqlDbType.VarChar));
                
                objDBCommand.Parameters.Add(new SqlParameter("@HalfDay", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@OffSite", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Attachment", SqlDbType.NText));
                objDBCommand.Parameters.Add(new SqlParameter("@HasAttachment", SqlDbType.VarChar));
                
                objDBCommand.Parameters.Add(new SqlParameter("@CountryDesc", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@CreatedDiaryDate", SqlDbType.DateTime));
                
                // A public holiday carries only its description, dates and country. Every other
                // column is filled with a constant: zero for ids and amounts, an empty string or
                // "No" for flags, and NULL for optional dates.
                objDBCommand.Parameters["@TaskNotes"].Value = "";
                // If strTaskDesc is null, Trim throws inside the try. The catch then rolls back
                // and the method returns false without inserting anything.
                objDBCommand.Parameters["@TaskDesc"].Value = strTaskDesc.Trim();
                // "PHoliday" is the TaskType value that marks this row as a public holiday.
                objDBCommand.Parameters["@TaskType"].Value = "PHoliday";
                objDBCommand.Parameters["@ContinuingTask"].Value = "No";
                
                objDBCommand.Parameters["@StaffID"].Value = 0;
                objDBCommand.Parameters["@ClientID"].Value = 0;
                objDBCommand.Parameters["@JobID"].Value = 0;
                objDBCommand.Parameters["@SupplierID"].Value = 0;
                objDBCommand.Parameters["@AssignToID"].Value = 0;

                objDBCommand.Parameters["@CallTypeID"].Value = 0;
                objDBCommand.Parameters["@ContactID"].Value = 0;
                objDBCommand.Parameters["@ContactName"].Value = 0;
                // The dates are stored exactly as passed. No check is made that the end date falls
                // on or after the start date.
                objDBCommand.Parameters["@StartDateTime"].Value = dtStartTaskDate;
                objDBCommand.Parameters["@EndDateTime"].Value = dtEndTaskDate;
                objDBCommand.Parameters["@TaskStatus"].Value = "";
                objDBCommand.Parameters["@TaskPriority"].Value = "";
                objDBCommand.Parameters["@Location"].Value = "";
                objDBCommand.Parameters["@TaskRemind"].Value = "No";
                // Because TaskRemind is "No", both RemindTime and SnoozeDateTime (set next) are
                // stored as NULL.
                objDBCommand.Parameters["@RemindTime"].Value = System.DBNull.Value;

                objDBCommand.Parameters["@SnoozeDateTime"].Value = System.DBNull.Value;
                // UserID is a class member that supplies the creating user. CreatedOn uses the
                // local clock at the moment of insert, not a database time.
                objDBCommand.Parameters["@CreatedBy"].Value = UserID;
                objDBCommand.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                // Status "Yes" and SnoozeStatus "No" are the same values InsertRecurrenceData
                // writes.
                objDBCommand.Parameters["@Status"].Value = "Yes";
                objDBCommand.Parameters["@SnoozeStatus"].Value = "No";

                objDBCommand.Parameters["@WipID"].Value = 0;
                objDBCommand.Parameters["@ActivityID"].Value = 0;
                objDBCommand.Parameters["@CostID"].Value = 0;
                objDBCommand.Parameters["@Amount"].Value = 0;
                objDBCommand.Parameters["@Unit"].Value = 0;

                objDBCommand.Parameters["@RateID"].Value = 0;
                objDBCommand.Parameters["@RateAmount"].Value = 0;
                objDBCommand.Parameters["@RefID"].Value = 0;
                
                // The recurrence columns are emptied or zeroed, so the holiday is stored as a
                // single non-repeating entry.
                objDBCommand.Parameters["@Frequency"].Value = "";
                objDBCommand.Parameters["@Daily_Day"].Value = "";
                objDBCommand.Parameters["@Weekly_No"].Value = 0;

                objDBCommand.Parameters["@Weekly_Week"].Value = "";
                objDBCommand.Parameters["@Monthly_Day"].Value = 0;
                objDBCommand.Parameters["@Monthly_Month"].Value = 0;
                objDBCommand.Parameters["@Yearly_Month"].Value = 0;
                objDBCommand.Parameters["@Yearly_Day"].Value = 0;

                // StartDate and EndDate are stored as NULL. The holiday's span is held only in
                // StartDateTime and EndDateTime.
                objDBCommand.Parameters["@StartDate"].Value = System.DBNull.Value;
                objDBCommand.Parameters["@NoOfEntries"].Value = 0;
                objDBCommand.Parameters["@EndDate"].Value = System.DBNull.Value;
                objDBCommand.Parameters["@NoEndDate"].Value = "";
                // The holiday is stored as a full day: AllDay "Yes" and HalfDay "No".
                objDBCommand.Parameters["@AllDay"].Value = "Yes";
				
                objDBCommand.Parameters["@HalfDay"].Value = "No";
                objDBCommand.Parameters["@OffSite"].Value = "No";
				objDBCommand.Parameters["@Attachment"].Value = "";
				objDBCommand.Parameters["@HasAttachment"].Value = "";
                
                // A null strCountryDesc fails here in the same way as a null description: the
                // transaction is rolled back and the method returns false.
                objDBCommand.Parameters["@CountryDesc"].Value = strCountryDesc.Trim();

                // CreatedDiaryDate is a class member. It is sent only when IsValidDate accepts it,
                // and otherwise the column is stored as NULL.
                if (IsValidDate(CreatedDiaryDate)) objDBCommand.Parameters["@CreatedDiaryDate"].Value = CreatedDiaryDate; else objDBCommand.Parameters["@CreatedDiaryDate"].Value = System.DBNull.Value;

                // ExecuteReader runs the INSERT and the SELECT together. The INSERT returns no
                // result set, so the reader's first result is the one-row ID result.
                objDataReader = objDBCommand.ExecuteReader();

                // If no row is read, ID keeps whatever value it had before the call.
                // Convert.ToInt32 is used because @@IDENTITY comes back as a numeric value, not an
                // int.
                if (objDataReader.Read())

                    ID = Convert.ToInt32(objDataReader["ID"]);

                // The reader has to be closed before Commit. Without multiple active result sets,
                // the connection refuses further work while a reader is still open on it.
                objDataReader.Close();

                objDBCommand.Dispose();
                // The commit comes only after the ID has been read. Any exception before this
                // point goes to the catch block, which rolls back so no half-finished row is left
                // behind.
                objTransaction.Commit();

            }
            catch (Exception exp)
            {
                // The transaction is null if Open or BeginTransaction itself threw. In that case
                // there is nothing to roll back.
                if (objTransaction != null) objTransaction.Rollback();
                // Callers can read the short message from ErrorMsg, while the message box shows
                // the full exception text, including the stack trace.
                ErrorMsg = exp.Message;
                System.Windows.Forms.MessageBox.Show(exp.ToString());
                if (objDataReader != null) objDataReader.Close();
                // The connection is closed here even if it was already open when the method was
                // entered.
                Connection.Close();
                if (objDBCommand != null) objDBCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // The finally block still runs after this return, so its cleanup steps run a
                // second time on the failure path.
                return false;
            }
            finally
            {                
                // The finally block runs on success and also after the catch block's return. It
                // always leaves the connection closed and the cursor reset.
                if (objDataReader != null) objDataReader.Close();
                Connection.Close();
                if (objDBCommand != null) objDBCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            // Returning true means the row was committed. The new TASK identity is in ID, unless
            // no row was read back.
            return true;

        }



        /// <summary>
        /// Method Name : InsertRecurrenceData
        /// To Insert New Recurrence Record
        /// </summary>
        public bool InsertRecurrenceData()
        {
            // The steps match InsertPublicHoliday, except that every value comes from class
            // members rather than arguments, and the statement also writes FolderID and the
            // recurrence-pattern columns.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // As with the holiday insert, these columns and the VALUES list on the next line must
            // stay in the same order and the same count.
            string strSql = "INSERT INTO TASK (TaskType, StaffID, ClientID, JobID, SupplierID, AssignToID, FolderID, CallTypeID, ContactID,ContactName, TaskDesc, StartDateTime, EndDateTime, TaskStatus, TaskPriority, Location,  TaskRemind, RemindTime, TaskNotes, ContinuingTask, CreatedBy, CreatedOn,Status,SnoozeDateTime,SnoozeStatus,WipID,ActivityID,CostID,Amount,Unit,RateID,RateAmount,RefID,IsRecurrence,RecID,RecAllDay,Type,EventType,DayNumber,DayOfWeekMask,Duration,EndTime,Instance,Periodicity,MonthOfYear,WeekOfMonth,WeekDays,NoEndDate,OccurrenceCount,PatternStartDate,PatternEndDate,StartTime,Range,AllDay,HalfDay,OffSite,Label,RecDescription,RecurrenceInfo,Attachment,HasAttachment,CreatedDiaryDate)  ";
            strSql = strSql + "VALUES (@TaskType, @StaffID, @ClientID, @JobID, @SupplierID, @AssignToID, @FolderID, @CallTypeID, @ContactID,@ContactName, @TaskDesc, @StartDateTime, @EndDateTime, @TaskStatus, @TaskPriority, @Location, @TaskRemind, @RemindTime, @TaskNotes, @ContinuingTask, @CreatedBy, @CreatedOn,@Status,@SnoozeDateTime,@SnoozeStatus ,@WipID,@ActivityID,@CostID,@Amount,@Unit,@RateID,@RateAmount,@RefID,@IsRecurrence,@RecID,@RecAllDay,@Type,@EventType,@DayNumber,@DayOfWeekMask,@Duration,@EndTime,@Instance,@Periodicity,@MonthOfYear,@WeekOfMonth,@WeekDays,@NoEndDate,@OccurrenceCount,@PatternStartDate,@PatternEndDate,@StartTime,@Range,@AllDay,@HalfDay,@OffSite,@Label,@RecDescription,@RecurrenceInfo,@Attachment,@HasAttachment,@CreatedDiaryDate)  ";
            // The identity of the new row comes back in the same batch and is read into ID below.
            strSql = strSql + "SELECT @@IDENTITY AS ID"; // get last taskid
            
            SqlDataReader objDataReader = null;
            SqlCommand objDBCommand = null;
            SqlTransaction objTransaction = null;			
			
            try
            {
                objDBCommand = new SqlCommand(strSql, Connection);

                // The connection is opened only if closed, and it is closed again in the cleanup
                // whatever state it was in on entry.
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }

                // A command must be enlisted in a local transaction before it can run on that
                // connection.
                objTransaction = Connection.BeginTransaction();
                objDBCommand.Transaction = objTransaction;

                objDBCommand.Parameters.Add(new SqlParameter("@TaskType", SqlDbType.VarChar));   
                objDBCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
                
                objDBCommand.Parameters.Add(new SqlParameter("@AssignToID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@FolderID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@CallTypeID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@ContactID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@ContactName", SqlDbType.VarChar));

                objDBCommand.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@TaskStatus", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@TaskPriority", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Location", SqlDbType.VarChar));

                objDBCommand.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@RemindTime", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));   
				objDBCommand.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));  

                objDBCommand.Parameters.Add(new SqlParameter("@TaskNotes", SqlDbType.NText));
                objDBCommand.Parameters.Add(new SqlParameter("@ContinuingTask", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@SnoozeDateTime", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@SnoozeStatus", SqlDbType.VarChar));
                
                objDBCommand.Parameters.Add(new SqlParameter("@WipID", SqlDbType.Int));       
                objDBCommand.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@CostID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
                objDBCommand.Parameters.Add(new SqlParameter("@Unit", SqlDbType.Float));
               
                objDBCommand.Parameters.Add(new SqlParameter("@RateID", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@RateAmount", SqlDbType.Float));
                objDBCommand.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));        

                objDBCommand.Parameters.Add(new SqlParameter("@AllDay", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@HalfDay", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@OffSite", SqlDbType.VarChar));

                // Of the recurrence parameters, IsRecurrence, RecID, RecAllDay, Duration,
                // Instance, RecDescription and RecurrenceInfo are sent as VarChar. The rest are
                // sent as Int, or as DateTime for the time and pattern dates.
                objDBCommand.Parameters.Add(new SqlParameter("@IsRecurrence", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@RecID", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@RecAllDay", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Type", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@EventType", SqlDbType.Int));    
                objDBCommand.Parameters.Add(new SqlParameter("@DayNumber", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@DayOfWeekMask", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@Duration", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@EndTime", SqlDbType.DateTime));       
                 
                objDBCommand.Parameters.Add(new SqlParameter("@Instance", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@Periodicity", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@MonthOfYear", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@WeekOfMonth", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@WeekDays", SqlDbType.Int));
                
                objDBCommand.Parameters.Add(new SqlParameter("@NoEndDate", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@OccurrenceCount", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@PatternStartDate", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@PatternEndDate", SqlDbType.DateTime));
                objDBCommand.Parameters.Add(new SqlParameter("@StartTime", SqlDbType.DateTime));
                

                objDBCommand.Parameters.Add(new SqlParameter("@Range", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@Label", SqlDbType.Int));
                objDBCommand.Parameters.Add(new SqlParameter("@RecDescription", SqlDbType.VarChar));
                objDBCommand.Parameters.Add(new SqlParameter("@RecurrenceInfo", SqlDbType.VarChar));     
                
                objDBCommand.Parameters.Add(new SqlParameter("@Attachment", SqlDbType.NText));
                objDBCommand.Parameters.Add(new SqlParameter("@HasAttachment", SqlDbType.VarChar));
                 // CreatedDiaryDate is the last parameter bound, and its value is chosen by
                 // IsValidDate rather than IsBlankDate.
                 objDBCommand.Parameters.Add(new SqlParameter("@CreatedDiaryDate", SqlDbType.DateTime));
                
                // IF ANY NULL VALUE
                if (TaskNotes == null)
                    objDBCommand.Parameters["@TaskNotes"].Value = System.DBNull.Value;
                else
                    objDBCommand.Parameters["@TaskNotes"].Value = TaskNotes.Trim();

                // Only TaskNotes and TaskDesc are turned into DBNull when null. Every other member
                // below is assigned as it stands.
                if (TaskDesc == null)
                    objDBCommand.Parameters["@TaskDesc"].Value = System.DBNull.Value;
                else
                    objDBCommand.Parameters["@TaskDesc"].Value = TaskDesc.Trim();

                // TaskType, ContinuingTask and the id members come straight from the class, with
                // no defaults applied here.
                objDBCommand.Parameters["@TaskType"].Value = TaskType;
                
                objDBCommand.Parameters["@ContinuingTask"].Value = ContinuingTask;
                objDBCommand.Parameters["@StaffID"].Value = StaffID;
                objDBCommand.Parameters["@ClientID"].Value = ClientID;
                objDBCommand.Parameters["@JobID"].Value = JobID;
                objDBCommand.Parameters["@SupplierID"].Value = SupplierID;
                
                objDBCommand.Parameters["@AssignToID"].Value = AssignToID;
                objDBCommand.Parameters["@FolderID"].Value = FolderID;
                objDBCommand.Parameters["@CallTypeID"].Value = CallTypeID;
                objDBCommand.Parameters["@ContactID"].Value = ContactID;
                objDBCommand.Parameters["@ContactName"].Value = ContactName;

                // When IsBlankDate reports StartDateTime as blank, the column is stored as NULL
                // instead of the member's value. The same rule is applied to every date below
                // except CreatedDiaryDate.
                if (IsBlankDate(StartDateTime))
                {
                    objDBCommand.Parameters["@StartDateTime"].Value = System.DBNull.Value;
                }
                else
                {
                    objDBCommand.Parameters["@StartDateTime"].Value = StartDateTime;
                }

                // EndDateTime follows the same blank-to-NULL rule as StartDateTime.
                if (IsBlankDate(EndDateTime))
                {
                    objDBCommand.Parameters["@EndDateTime"].Value = System.DBNull.Value;
                }
                else
                {
                    objDBCommand.Parameters["@EndDateTime"].Value = EndDateTime;
                }



                // TaskStatus, TaskPriority, Location and TaskRemind are copied from members
                // unchanged.
                objDBCommand.Parameters["@TaskStatus"].Value = TaskStatus;
                objDBCommand.Parameters["@TaskPriority"].Value = TaskPriority;
                objDBCommand.Parameters["@Location"].Value = Location;
                objDBCommand.Parameters["@TaskRemind"].Value = TaskRemind;

                // RemindTime also seeds SnoozeDateTime, so the two are either both NULL or both
                // equal. For example, a reminder at 09:00 stores 09:00 in both columns.
                if (IsBlankDate(RemindTime))
                {
                    objDBCommand.Parameters["@RemindTime"].Value = System.DBNull.Value;
                    objDBCommand.Parameters["@SnoozeDateTime"].Value = System.DBNull.Value;
                }
                else
                {
                    objDBCommand.Parameters["@RemindTime"].Value = RemindTime;
                    objDBCommand.Parameters["@SnoozeDateTime"].Value = RemindTime;
                }
                // CreatedBy, CreatedOn, Status and SnoozeStatus are set the same way as in
                // InsertPublicHoliday, whatever the members hold.
                objDBCommand.Parameters["@CreatedBy"].Value = UserID;
                objDBCommand.Parameters["@CreatedOn"].Value = System.DateTime.Now;
				objDBCommand.Parameters["@Status"].Value = "Yes";
				objDBCommand.Parameters["@SnoozeStatus"].Value = "No";

                // The member WIPID supplies the @WipID parameter.
                objDBCommand.Parameters["@WipID"].Value = WIPID;
                objDBCommand.Parameters["@ActivityID"].Value = ActivityID;
                objDBCommand.Parameters["@CostID"].Value = CostID;
                objDBCommand.Parameters["@Amount"].Value = Amount;
                objDBCommand.Parameters["@Unit"].Value = Unit;

                objDBCommand.Parameters["@RateID"].Value = RateID;
                objDBCommand.Parameters["@RateAmount"].Value = RateAmount;
                objDBCommand.Parameters["@RefID"].Value = RefID;

                objDBCommand.Parameters["@IsRecurrence"].Value = IsRecurrence;
                objDBCommand.Parameters["@RecID"].Value = RecID;
                objDBCommand.Parameters["@RecAllDay"].Value = RecAllDay;
                // Member and column names differ here: RecurrenceType fills the Type column, Type
                // fills EventType, and DayOfMonth fills DayNumber. Renaming a member or a column
                // needs this mapping checked.
                objDBCommand.Parameters["@Type"].Value = RecurrenceType;
                objDBCommand.Parameters["@EventType"].Value = Type;
                objDBCommand.Parameters["@DayNumber"].Value = DayOfMonth;
                objDBCommand.Parameters["@DayOfWeekMask"].Value = DayOfWeekMask;
                // Duration is sent as VarChar, not as a number or a time.
                objDBCommand.Parameters["@Duration"].Value = Duration;
                
                // RecEndTime fills the EndTime column, with NULL when it is blank.
                if (IsBlankDate(RecEndTime))
                {
                    objDBCommand.Parameters["@EndTime"].Value = System.DBNull.Value;
                }
                else
                {
                    objDBCommand.Parameters["@EndTime"].Value = RecEndTime;
                }
                  
                // More mappings with different names: Interval fills Periodicity, WeekOfMonths
                // fills WeekOfMonth, and Occurrences fills OccurrenceCount on the next lines.
                objDBCommand.Parameters["@Instance"].Value = Instance;
                objDBCommand.Parameters["@Periodicity"].Value = Interval;
                objDBCommand.Parameters["@MonthOfYear"].Value = MonthOfYear;
                objDBCommand.Parameters["@WeekOfMonth"].Value = WeekOfMonths;
                objDBCommand.Parameters["@WeekDays"].Value = WeekDays;

                // NoEndDate is sent as text, unlike the DateTime pattern dates that follow.
                objDBCommand.Parameters["@NoEndDate"].Value = NoEndDate;
                objDBCommand.Parameters["@OccurrenceCount"].Value = Occurrences;

                // PatternStartDate and PatternEndDate each become NULL independently when blank,
                // so a pattern can be stored with a start and no end.
                if (IsBlankDate(PatternStartDate))
                {
                    objDBCommand.Parameters["@PatternStartDate"].Value = System.DBNull.Value;
                }
                else
                {
                    objDBCommand.Parameters["@PatternStartDate"].Value = PatternStartDate;
                }

                if (IsBlankDate(PatternEndDate))
                {
                    objDBCommand.Parameters["@PatternEndDate"].Value = System.DBNull.Value;
                }
                else
                {
                    objDBCommand.Parameters["@PatternEndDate"].Value = PatternEndDate;
                }

                // RecStartTime fills the StartTime column, with NULL when it is blank.
                if (IsBlankDate(RecStartTime))
                {
                    objDBCommand.Parameters["@StartTime"].Value = System.DBNull.Value;
                }
                else
                {
                    objDBCommand.Parameters["@StartTime"].Value = RecStartTime;
                }
                               
                // Range and Label are sent as Int, and RecDescription and RecurrenceInfo as
                // VarChar.
                objDBCommand.Parameters["@Range"].Value = Range;
                objDBCommand.Parameters["@Label"].Value = Label;
                objDBCommand.Parameters["@RecDescription"].Value = RecDescription;
                objDBCommand.Parameters["@RecurrenceInfo"].Value = RecurrenceInfo;     
       
                // AllDay, HalfDay and OffSite are copied from members, whereas the holiday insert
                // fixes them to constants.
                objDBCommand.Parameters["@AllDay"].Value = AllDay;
                objDBCommand.Parameters["@HalfDay"].Value = HalfDay;
                objDBCommand.Parameters["@OffSite"].Value = OffSite;
                // The Attachments member fills the Attachment column.
                objDBCommand.Parameters["@Attachment"].Value = Attachments;
                objDBCommand.Parameters["@HasAttachment"].Value = HasAttachment;
                // CreatedDiaryDate alone is tested with IsValidDate rather than IsBlankDate, and
                // is stored as NULL when that test fails.
                if (IsValidDate(CreatedDiaryDate)) objDBCommand.Parameters["@CreatedDiaryDate"].Value = CreatedDiaryDate; else objDBCommand.Parameters["@CreatedDiaryDate"].Value = System.DBNull.Value;
                
                // The INSERT produces no result set, so the reader's first result is the ID row
                // from the SELECT.
                objDataReader = objDBCommand.ExecuteReader();

                // If no row comes back, ID is left unchanged. The identity is numeric, which is
                // why Convert.ToInt32 is used.
                if (objDataReader.Read())

                    ID = Convert.ToInt32(objDataReader["ID"]);

                // The reader is closed first because the transaction cannot be committed while a
                // reader is still open on the connection.
                objDataReader.Close();

                objDBCommand.Dispose();
                // The commit follows the identity read, so a failure anywhere earlier leads to a
                // rollback in the catch block.
                objTransaction.Commit();

            }
            catch (Exception exp)
            {
                // The rollback is skipped when opening the connection or beginning the transaction
                // failed, since the transaction is still null then.
                if (objTransaction != null) objTransaction.Rollback();
                // ErrorMsg holds the short message, while the message box shows the full exception
                // text.
                ErrorMsg = exp.Message;
                System.Windows.Forms.MessageBox.Show(exp.ToString());
                if (objDataReader != null) objDataReader.Close();
                Connection.Close();
                if (objDBCommand != null) objDBCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // The finally block runs after this return as well, repeating the cleanup.
                return false;
            }
            finally
            {                
                // This cleanup runs on success and after the catch block, always leaving the
                // connection closed and the cursor reset to Default.
                if (objDataReader != null) objDataReader.Close();
                Connection.Close();
                if (objDBCommand != null) objDBCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            // Returning true means the row was committed, and ID holds its identity unless no row
            // was read back.
            return true;

        }

    }//END CLASS DEFINITION
}//END NAMESPACE
