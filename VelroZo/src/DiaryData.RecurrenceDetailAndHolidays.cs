/*
 * Writes diary records to SQL Server and reads practice settings into the fields of the DiaryData
 * instance. The insert and check methods use the shared Connection: they open it when it is
 * closed, run one parameterised command (the inserts inside a transaction), and on SQL errors
 * record the message in ErrorMsg. The settings readers open their own connection from sqlConn's
 * connection string and copy column values into class fields. For public holidays, CreateHoliday
 * must run first, because it sets intRecCnt and allocates Holiday. InsertPublicHoliday then walks
 * those records and inserts only the ones IsPublicHolidayExist reports as missing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Text;

namespace VelroZo
{
	public partial class DiaryData
	{
		/// <summary>
		/// Inserts one RecurrenceDetail row built from the instance's current field values: ID as
		/// TaskID, Type, both dates, the three flags, TaskDesc as Subject, Index, RecurrenceInfo
		/// and UserID. Returns true after Commit. On any exception it rolls back, stores the
		/// message in ErrorMsg, shows the full exception in a message box and returns false.
		/// </summary>
		public bool InsertRecurrenceDetailData(){
			Cursor.Current = Cursors.WaitCursor;

			StringBuilder insertSQL = new StringBuilder();	
			insertSQL.Append("INSERT INTO RecurrenceDetail(TaskID,EventType,StartDateTime,EndDateTime,AllDay,HalfDay,OffSite,Subject,RecIndex,RecurrenceInfo,CreatedBy,CreatedOn)  ");
			insertSQL.Append("VALUES (@TaskID,@EventType,@StartDateTime,@EndDateTime,@AllDay,@HalfDay,@OffSite,@Subject,@RecIndex,@RecurrenceInfo,@CreatedBy,@CreatedOn)  ");
			
			
			
			SqlDataReader myReader=null;
			SqlCommand myCommand=null;
			SqlTransaction myTransaction=null;

			try
			{
				
				myCommand = new SqlCommand(insertSQL.ToString(), Connection);
				
				// The connection is opened only when it is closed, so a caller's open connection
				// is reused. The finally block still closes it on both the success and the failure
				// path.
				if(Connection.State == ConnectionState.Closed)
				{
					Connection.Open();
				}
				// The command must carry the transaction before it runs, because SqlClient rejects
				// a command on a connection with a pending local transaction unless the command is
				// enlisted in it.
				myTransaction = Connection.BeginTransaction();
				myCommand.Transaction = myTransaction;


				myCommand.Parameters.Add(new SqlParameter("@TaskID", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@EventType", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
				myCommand.Parameters.Add(new SqlParameter("@AllDay", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@HalfDay", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@OffSite", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@Subject", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@RecIndex", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@RecurrenceInfo", SqlDbType.VarChar));
				myCommand.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				myCommand.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

				myCommand.Parameters["@TaskID"].Value = ID;
				myCommand.Parameters["@EventType"].Value = Type;
				// A date that IsBlankDate reports as blank is stored as NULL rather than as a date
				// value.
				if (IsBlankDate(StartDateTime)) 
					myCommand.Parameters["@StartDateTime"].Value = DBNull.Value;
				else 
					myCommand.Parameters["@StartDateTime"].Value = StartDateTime;
				
				if (IsBlankDate(EndDateTime)) 
					myCommand.Parameters["@EndDateTime"].Value = DBNull.Value;
				else 
					myCommand.Parameters["@EndDateTime"].Value = EndDateTime;

				myCommand.Parameters["@AllDay"].Value = AllDay;
				myCommand.Parameters["@HalfDay"].Value = HalfDay;
				myCommand.Parameters["@OffSite"].Value = OffSite;
				// A null description becomes NULL. Otherwise surrounding whitespace is trimmed
				// before it is stored.
				if (TaskDesc == null) 
					myCommand.Parameters["@Subject"].Value = Convert.DBNull;
				else
					myCommand.Parameters["@Subject"].Value = TaskDesc.Trim();
						
						
				myCommand.Parameters["@RecIndex"].Value = Index;
				myCommand.Parameters["@RecurrenceInfo"].Value = RecurrenceInfo;
				myCommand.Parameters["@CreatedBy"].Value = UserID;
				// CreatedOn takes the local machine's clock, not the database server's.
				myCommand.Parameters["@CreatedOn"].Value = DateTime.Now;


				// The reader must be closed before Commit, because the connection cannot run
				// another command while a reader is open on it.
				myReader = myCommand.ExecuteReader();
				myReader.Close();
				myCommand.Dispose();
				myTransaction.Commit();
			}
			catch(Exception e)
			{
				if (myTransaction != null) myTransaction.Rollback();
				ErrorMsg= e.Message;
				MessageBox.Show(e.ToString());
				if (myReader != null) myReader.Close();
				Connection.Close();
				if (myCommand != null) myCommand.Dispose();
				if (myTransaction != null) myTransaction.Dispose();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
				if (myReader != null) myReader.Close();
				Connection.Close();

				if (myCommand != null) myCommand.Dispose();
				if (myTransaction != null) myTransaction.Dispose();
				System.Windows.Forms.Cursor.Current = Cursors.Default;

			}
			return true;

		}

		/// <summary>
		/// Inserts 5000 "Meeting" tasks for staff 6, one per day starting today, and commits each
		/// in its own transaction. After each insert, the trailing SELECT returns the new key into
		/// ID, so after the loop ID holds the key of the last row. If the loop fails partway, rows
		/// from earlier iterations stay committed.
		/// </summary>
		public bool InsertLoopData()
		{
			Cursor.Current = Cursors.WaitCursor;

			StringBuilder insertSQL = new StringBuilder();	
			insertSQL.Append("INSERT INTO TASK (TaskType, StaffID, TaskDesc, StartDateTime, EndDateTime, TaskStatus, TaskPriority,TaskRemind) ");
			insertSQL.Append("VALUES (@TaskType, @StaffID,@TaskDesc, @StartDateTime, @EndDateTime, @TaskStatus, @TaskPriority,@TaskRemind)  ");
			// @@IDENTITY returns the last identity value generated in this session, which is read
			// back as column ID.
			insertSQL.Append("SELECT @@IDENTITY AS ID");
			
			
			SqlDataReader myReader=null;
			SqlCommand myCommand=null;
			SqlTransaction myTransaction=null;

			try
			{
				for (int i=0;i<5000;i++)
				{
					// Each iteration creates a new command and transaction, because the previous
					// ones were disposed and committed at the end of the last pass. The connection
					// stays open across iterations, since only the finally block closes it.
					myCommand = new SqlCommand(insertSQL.ToString(), Connection);
				
					if(Connection.State == ConnectionState.Closed)
					{
						Connection.Open();
					}

					myTransaction = Connection.BeginTransaction();
					myCommand.Transaction = myTransaction;


					myCommand.Parameters.Add(new SqlParameter("@TaskType", SqlDbType.VarChar));
					myCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
					myCommand.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
					myCommand.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
					myCommand.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
					myCommand.Parameters.Add(new SqlParameter("@TaskStatus", SqlDbType.VarChar));
					myCommand.Parameters.Add(new SqlParameter("@TaskPriority", SqlDbType.VarChar));
					myCommand.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));

					myCommand.Parameters["@TaskType"].Value = "Meeting";
					myCommand.Parameters["@StaffID"].Value = 6;
					myCommand.Parameters["@TaskDesc"].Value = "Meeting " + i.ToString();
					// Start and end both fall at midnight on the same day. For example, i = 3
					// gives today plus three days at 00:00 for both values.
					myCommand.Parameters["@StartDateTime"].Value = DateTime.Today.AddDays(i);
					myCommand.Parameters["@EndDateTime"].Value = DateTime.Today.AddDays(i);
					myCommand.Parameters["@TaskStatus"].Value = "Outstanding";
					myCommand.Parameters["@TaskPriority"].Value = "Normal";
					myCommand.Parameters["@TaskRemind"].Value = "No";
					// Store the ID. For this, you have to use the ExecuteReader method
					myReader = myCommand.ExecuteReader();
					if(myReader.Read()) 
						ID = Convert.ToInt32(myReader["ID"]);
					myReader.Close();
					myCommand.Dispose();
					myTransaction.Commit();
				}
			}
			catch(Exception e)
			{
				if (myTransaction != null) myTransaction.Rollback();
				ErrorMsg= e.Message;
				MessageBox.Show(e.ToString());
				if (myReader != null) myReader.Close();
				Connection.Close();
				if (myCommand != null) myCommand.Dispose();
				if (myTransaction != null) myTransaction.Dispose();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
				if (myReader != null) myReader.Close();
				Connection.Close();

				if (myCommand != null) myCommand.Dispose();
				if (myTransaction != null) myTransaction.Dispose();
				System.Windows.Forms.Cursor.Current = Cursors.Default;

			}
			return true;
		}

		/// <summary>
		/// Returns the trimmed Country1 of the address that Settings.AddrID1 points to, using a
		/// separate connection. If there are several Settings rows, the last row read wins. If
		/// there are no rows, or the join finds nothing, the result is an empty string, because
		/// DBNull's ToString is empty. On a SqlException it sets ErrorMsg and returns whatever was
		/// read before the failure.
		/// </summary>
		public string GetPracticeCountry()
		{
			string strLocation="";
			SqlConnection conn2 = new SqlConnection(sqlConn.ConnectionString);
			SqlCommand commandSelect = new SqlCommand();

			try
			{
				if(conn2.State == ConnectionState.Open) conn2.Close();

				conn2.Open();
				commandSelect.Connection = conn2;
				string strSQL;
				strSQL = "Select A.Country1 ";
				strSQL = strSQL + "from Settings S ";
				strSQL = strSQL + "Left Join Address A on S.AddrID1=A.ID ";
				commandSelect.CommandText = strSQL;

				// oReader is a class field rather than a local, so this overwrites any reader
				// already held there.
				oReader = commandSelect.ExecuteReader();
				while (oReader.Read()) 
				{
					strLocation = oReader["Country1"].ToString();
				}

				oReader.Close();
				conn2.Close();
				commandSelect.Dispose();
			}
			catch(SqlException sqlException)
			{
				ErrorMsg = sqlException.Message.ToString();
				conn2.Close();
				commandSelect.Dispose();
			}
			finally
			{
			}

			return strLocation.Trim();
		}
		/// <summary>
		/// Copies leave descriptions, the time-unit settings, the diary and lunch hours, and the
		/// Cont columns from Settings into class fields. Each conversion has its own try block, so
		/// one NULL or malformed column does not stop the rest. A failure on WIPMinutes or a time
		/// column leaves that field's earlier value. A failure on a Cont column sets the field to
		/// 0; for example, a NULL HolidayCont makes Convert.ToInt32 throw InvalidCastException, so
		/// intHolidayCont becomes 0.
		/// </summary>
		private void GetUDLeaveDescriptions()
		{
			SqlConnection conn2 = new SqlConnection(sqlConn.ConnectionString);
			SqlCommand commandSelect = new SqlCommand();

			try
			{
				if(conn2.State == ConnectionState.Open) conn2.Close();

				conn2.Open();
				commandSelect.Connection = conn2;
				commandSelect.CommandText = "Select UDLeave1Desc, UDLeave2Desc, UDLeave3Desc, UDLeave4Desc, UDLeave5Desc, WIPTrType, WIPMinutes, DiaryStartTime, DiaryEndTime, LunchStartTime, LunchEndTime, HolidayCont, TimeOffOTCont, StudyLeaveCont, ExamLeaveCont, PHolidayCont, UDLeave1Cont, UDLeave2Cont, UDLeave3Cont, UDLeave4Cont, UDLeave5Cont from Settings";

				oReader = commandSelect.ExecuteReader();
				// If Settings holds several rows, each field ends up with the value from the last
				// row read.
				while (oReader.Read()) 
				{
					strUDLeave1Desc = oReader["UDLeave1Desc"].ToString().Trim();
					strUDLeave2Desc = oReader["UDLeave2Desc"].ToString().Trim();
					strUDLeave3Desc = oReader["UDLeave3Desc"].ToString().Trim();
					strUDLeave4Desc = oReader["UDLeave4Desc"].ToString().Trim();
					strUDLeave5Desc = oReader["UDLeave5Desc"].ToString().Trim();

					strTimeUnitType = oReader["WIPTrType"].ToString().Trim();
					try
					{
						dblMinutesPerTimeUnit	= Convert.ToDouble(oReader["WIPMinutes"]);
					}
					catch
					{
					}
					try
					{
						dtSettingDiaryWorkHrFrom	= Convert.ToDateTime(oReader["DiaryStartTime"]);
					}
					catch
					{
					}
					try
					{
						dtSettingDiaryWorkHrTo	= Convert.ToDateTime(oReader["DiaryEndTime"]);
					}
					catch
					{
					}
					try
					{
						dtSettingLunchHrFrom	= Convert.ToDateTime(oReader["LunchStartTime"]);
					}
					catch
					{
					}
					try
					{
						dtSettingLunchHrTo	= Convert.ToDateTime(oReader["LunchEndTime"]);
					}
					catch
					{
					}
					try
					{
						intHolidayCont	= Convert.ToInt32(oReader["HolidayCont"]);
					}
					catch
					{
						intHolidayCont=0;
					}
					try
					{
						intTimeOffOTCont	= Convert.ToInt32(oReader["TimeOffOTCont"]);
					}
					catch
					{
						intTimeOffOTCont=0;
					}
					try
					{
						intStudyLeaveCont	= Convert.ToInt32(oReader["StudyLeaveCont"]);
					}
					catch
					{
						intStudyLeaveCont=0;
					}
					try
					{
						intExamLeaveCont	= Convert.ToInt32(oReader["ExamLeaveCont"]);
					}
					catch
					{
						intExamLeaveCont=0;
					}
					try
					{
						intPHolidayCont	= Convert.ToInt32(oReader["PHolidayCont"]);
					}
					catch
					{
						intPHolidayCont=0;
					}
					try
					{
						intUDLeave1Cont	= Convert.ToInt32(oReader["UDLeave1Cont"]);
					}
					catch
					{
						intUDLeave1Cont=0;
					}
					try
					{
						intUDLeave2Cont	= Convert.ToInt32(oReader["UDLeave2Cont"]);
					}
					catch
					{
						intUDLeave2Cont=0;
					}
					try
					{
						intUDLeave3Cont	= Convert.ToInt32(oReader["UDLeave3Cont"]);
					}
					catch
					{
						intUDLeave3Cont=0;
					}
					try
					{
						intUDLeave4Cont	= Convert.ToInt32(oReader["UDLeave4Cont"]);
					}
					catch
					{
						intUDLeave4Cont=0;
					}
					try
					{
						intUDLeave5Cont	= Convert.ToInt32(oReader["UDLeave5Cont"]);
					}
					catch
					{
						intUDLeave5Cont=0;
					}
				}
				

				oReader.Close();
				conn2.Close();
				commandSelect.Dispose();
			}
			catch(SqlException sqlException)
			{
				ErrorMsg = sqlException.Message.ToString();
				conn2.Close();
				commandSelect.Dispose();
			}
			finally
			{
			}
			
		}
		/// <summary>
		/// Walks the first intRecCnt entries of Holiday and gives each one start and end times on
		/// its date from intStartHour/intStartMinute and intEndHour/intEndMinute. A holiday is
		/// inserted only when no PHoliday task with the same description, country and calendar day
		/// already exists, so running this again does not create duplicates.
		/// </summary>
		public void InsertPublicHoliday()
		{
			InitDatabaseFields();

			string strTaskSubject="";
			DateTime dtStartDate=new DateTime();
			DateTime dtStartDateTime=new DateTime();
			DateTime dtEndDateTime=new DateTime();
			string strDesc="";

			for (int j=0;j<=intRecCnt-1;j++)
			{
				strTaskSubject = Holiday[j].HolidayDescription.Trim();
				strDesc = Holiday[j].CountryDesc.Trim();
				// HolidayDate is text parsed with the current culture. A string that fails to
				// parse throws, which stops the remaining records from being processed.
				dtStartDate = Convert.ToDateTime(Holiday[j].HolidayDate.Trim());
			
				// The time is assembled as text and parsed back. For example, hour 9 and minute 0
				// give "<short date> 9:0", which parses as 09:00 on that day. This relies on
				// ToShortDateString and Convert.ToDateTime using the same current culture.
				dtStartDateTime = Convert.ToDateTime(dtStartDate.ToShortDateString()+" "+intStartHour.ToString()+":"+intStartMinute.ToString());
				dtEndDateTime = Convert.ToDateTime(dtStartDate.ToShortDateString()+" "+intEndHour.ToString()+":"+intEndMinute.ToString());

				// Only the overload call below belongs to this if, since there are no braces.
				if (IsPublicHolidayExist(strTaskSubject,strDesc,dtStartDate)==false)
				InsertPublicHoliday(strTaskSubject,dtStartDateTime,dtEndDateTime,strDesc);
			}
		}

		/// <summary>
		/// Returns true when any PHoliday task matches the description, the country and the
		/// calendar day of dtStartdate. Year, month and day are compared separately, so the time of
		/// day is ignored. A default date (Convert.ToDateTime(null) is DateTime.MinValue) returns
		/// true at once, which makes InsertPublicHoliday skip that record. On a SqlException it
		/// records ErrorMsg and returns false, so the caller goes on to insert.
		/// </summary>
		public bool IsPublicHolidayExist(string TaskDesc, string CountryDesc,DateTime dtStartdate)
		{
			if (dtStartdate == Convert.ToDateTime(null)) return true;

			bool blnExist = false;
			int intCnt=0;
			string strSQL = "select count(*) as Cnt from TASK WHERE TaskType='PHoliday' and TaskDesc=@TaskDesc and CountryDesc=@CountryDesc ";
			
			
			
			
			strSQL = strSQL + " and Year(StartDateTime)=@Year and Month(StartDateTime)=@Month and Day(StartDateTime)=@Day ";


			SqlCommand myCommand = new SqlCommand(strSQL, Connection);
			
			myCommand.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
			myCommand.Parameters.Add(new SqlParameter("@CountryDesc", SqlDbType.VarChar));
			myCommand.Parameters.Add(new SqlParameter("@Year", SqlDbType.Int));
			myCommand.Parameters.Add(new SqlParameter("@Month", SqlDbType.Int));
			myCommand.Parameters.Add(new SqlParameter("@Day", SqlDbType.Int));
			
			myCommand.Parameters["@TaskDesc"].Value = TaskDesc;
			myCommand.Parameters["@CountryDesc"].Value = CountryDesc;
			myCommand.Parameters["@Year"].Value = dtStartdate.Year;
			myCommand.Parameters["@Month"].Value = dtStartdate.Month;
			myCommand.Parameters["@Day"].Value = dtStartdate.Day;

			SqlDataReader myReader = null;

			try
			{
				// On success the shared Connection is left open here. It is closed only in the
				// catch block.
				if(Connection.State == ConnectionState.Closed) 
				{
					Connection.Open();
				}
				
				myReader = myCommand.ExecuteReader();
				if(myReader.Read()) intCnt = Convert.ToInt32(myReader["Cnt"]);
				if (intCnt>0) blnExist=true;
				myReader.Close();
				myCommand.Dispose();
			}
			catch(SqlException sqlException)
			{
				ErrorMsg = sqlException.Message;
				Connection.Close();
				if (myReader != null) myReader.Close();
				myCommand.Dispose();
			}
			finally
			{
			}
			return blnExist;
		}
		/// <summary>
		/// Sets intRecCnt and the length of Holiday from the same constant before calling
		/// SetHoliday. Keeping the two equal keeps InsertPublicHoliday's loop within the array's
		/// bounds.
		/// </summary>
		public void CreateHoliday()
		{

			const int HOLIDAY=665;

			intRecCnt=HOLIDAY;


			Holiday = new RecordHoliday[HOLIDAY];

			if (intRecCnt==0) return ;
			SetHoliday();

		}

		/// <summary>
		/// Deletes PHoliday tasks that match the description, the country and the calendar day
		/// parsed from strDate. If strDate cannot be parsed, dtMyDate stays at DateTime.MinValue
		/// and the method returns without touching the database.
		/// </summary>
		private void RemoveWrongPHoliday(string strTaskDesc, string strCountry, string strDate)
		{
			DateTime dtMyDate=Convert.ToDateTime(null);

			try
			{
				dtMyDate=Convert.ToDateTime(strDate);
			}
			catch
			{
				//do nothing
			}

			if (dtMyDate==Convert.ToDateTime(null)) return;

			int intYear = dtMyDate.Year;
			int intMonth = dtMyDate.Month;
			int intDay = dtMyDate.Day;
			
			string strSQL = "Delete from task where tasktype='PHoliday' and year(startdatetime)=@Year and Month(startdatetime)=@Month and ";
			strSQL = strSQL + "Day(startdatetime)=@Day and TaskDesc=@TaskDesc and CountryDesc=@CountryDesc ";
			SqlCommand myCommand = new SqlCommand(strSQL, Connection);
			
			myCommand.Parameters.Add(new SqlParameter("@Year", SqlDbType.Int));
			myCommand.Parameters["@Year"].Value = intYear;
			myCommand.Parameters.Add(new SqlParameter("@Month", SqlDbType.Int));
			myCommand.Parameters["@Month"].Value = intMonth;
			myCommand.Parameters.Add(new SqlParameter("@Day", SqlDbType.Int));
			myCommand.Parameters["@Day"].Value = intDay;
			myCommand.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
			myCommand.Parameters["@TaskDesc"].Value = strTaskDesc;
			myCommand.Parameters.Add(new SqlParameter("@CountryDesc", SqlDbType.VarChar));
			myCommand.Parameters["@CountryDesc"].Value = strCountry;
			
			try
			{
				if(Connection.State == ConnectionState.Closed) 
				{
					Connection.Open();
				}
				
				// The finally block closes the shared Connection after this runs, whether or not
				// the delete succeeded.
				myCommand.ExecuteNonQuery();
			}
			catch(SqlException sqlException)
			{
				ErrorMsg = sqlException.Message;
				Connection.Close();
				myCommand.Dispose();
			}
			finally
			{
				Connection.Close();
				myCommand.Dispose();
			}
		}
	
		/// <summary>
		/// Returns false for a blank date or a year outside 1753 to 9999, the year range that SQL
		/// Server's datetime type can store. Any other DateTime passes.
		/// </summary>
		bool IsValidDate(DateTime dtGeneral)
		{
			try
			{
				DateTime dtDateTime;
				dtDateTime = dtGeneral;

				if (IsBlankDate(dtGeneral)) return false;

				if (dtDateTime.Date.Year<1753 || dtDateTime.Date.Year>9999)
				{
					return false;
				}
				if (dtDateTime.Date.Month<1 || dtDateTime.Date.Month>12)
				{
					return false;
				}
				if (dtDateTime.Date.Day<1 || dtDateTime.Date.Day>31)
				{
					return false;
				}

			}
			catch
			{
				return false;
			}
			return true;
		}




	}
}
