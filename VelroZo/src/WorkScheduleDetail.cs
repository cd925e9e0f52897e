/*
 * Reads and writes work schedule lines (WorkScheduleDtl rows) for a Windows Forms app, and keeps
 * each line's linked Task row and its parent WorkSchedule totals in step. Callers set the public
 * properties, which act as the current row, then call a fetch, insert, update or delete method.
 * Each of these opens the shared Connection, runs parameterised SQL, and reports failure through a
 * false or null result plus ErrorMsg. Plans can be generated from last year's time postings in
 * WIP, grouped by summary, grade, staff or WIP analysis, and actuals can be recomputed from this
 * year's postings. A boolInTran flag lets an outer method own one transaction while InsertData and
 * the plan builder run inside it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	/// <summary>
	/// The instance holds a single row: one set of properties is overwritten for each line. A
	/// caller that loops, as the plan builder does, carries any field it does not set over from the
	/// previous line.
	/// </summary>
	public class WorkScheduleDetail
	{
		private int intWorkSchID;
		/// <summary>
		/// Identity of the detail row. FetchData, UpdateData and DeleteData look rows up by it, and
		/// InsertData overwrites it with the identity the database returns.
		/// </summary>
		private int intWorkSchDtlID;
		/// <summary>
		/// Sent only to the Task row as its description; WorkScheduleDtl has no column for it.
		/// </summary>
		private string strTaskDesc;
		/// <summary>
		/// ClientID and JobID are not columns of WorkScheduleDtl. They are written to the linked
		/// Task row, and in CalculateActual they filter WIP postings.
		/// </summary>
		private int intClientID;
		private int intJobID;
		private int intStaffID;
		private string strStaffCode;
		private string strStaffName;
		private int intGradeID;
		private string strGradeDesc;
		private int intWIPAnalID;
		private string strWIPAnalCode;
		private string strWIPAnalDesc;
		private int intActivityID;
		private string strActivityCode;
		private string strActivityDesc;
		/// <summary>
		/// Dates use DateTime.MinValue as the "no date" marker, and every write path turns that
		/// value into a database NULL.
		/// </summary>
		private DateTime dtPlanStartDate;
		private DateTime dtPlanFinishDate;
		private double dblPlanUnit;
		private DateTime dtActStartDate;
		private DateTime dtActFinishDate;
		private double dblActUnit;
		private double dblActWIPValue;
		private int intChargeOutRate;
		private double dblRateAmt;
		private double dblAmount;
		private double dblEstmToComp;
		private double dblVariance;
		private string strNarr;
		/// <summary>
		/// UseDate, DraftActual and UseActivity are string flags compared with literal values such
		/// as "Yes" and "Draft".
		/// </summary>
		private string strUseDate;
		private string strDraftActual;
		/// <summary>
		/// True while an outer method owns the open transaction. InsertData and
		/// CreatePlanFromLastYearData then reuse sqlComm and sqlTran instead of opening and
		/// committing their own.
		/// </summary>
		private Boolean boolInTran;
		/// <summary>
		/// Only CalculateActual reads it: "Yes" clears ActivityID for each line. Initialize leaves
		/// it null, which behaves like any value other than "Yes".
		/// </summary>
		private string strUseActivity;

		/// <summary>
		/// One connection, command and transaction are shared across methods. InsertTaskData and
		/// UpdateTaskData run on whatever command and transaction the caller left in sqlComm, so
		/// they only work after it has been set up.
		/// </summary>
		SqlConnection sqlConn;
		SqlCommand sqlComm;
		SqlTransaction sqlTran;

		private int intUserID;
		/// <summary>
		/// Holds the last failure text; methods return false or null and leave the exception detail
		/// here instead of throwing.
		/// </summary>
		private string strErrMsg;

		/// <summary>
		/// A new instance starts with empty values and no connection. Assign Connection, and UserID
		/// for the audit columns, before calling any data method.
		/// </summary>
		public WorkScheduleDetail()
		{
			Initialize();
		}
		/// <summary>
		/// Sets the defaults a fresh line starts with: UseDate "No", DraftActual "Draft", no outer
		/// transaction, and a null Connection that callers must replace.
		/// </summary>
		private void Initialize()
		{
			WorkScheduleID=0;
			WorkScheduleDtlID=0;
			strTaskDesc="";
			ClientID=0;
			JobID=0;
			StaffID=0;
			StaffCode="";
			StaffName="";
			GradeID=0;
			GradeDesc="";
			WIPAnalysisID=0;
			WIPAnalysisCode="";
			WIPAnalysisDesc="";
			ActivityID=0;
			strActivityCode="";
			ActivityDesc="";
			// Convert.ToDateTime(null) returns DateTime.MinValue, the value the write paths
			// compare against to send NULL.
			PlanStartDate = Convert.ToDateTime(null);
			PlanFinishDate = Convert.ToDateTime(null);
			PlanUnit=0;
			ActualStartDate = Convert.ToDateTime(null);
			ActualFinishDate = Convert.ToDateTime(null);
			ActualUnit=0;
			ActualWIPValue =0;
			ChargeOutRate=0;
			RateAmt=0;
			Amount=0;
			EstimateToComplete=0;
			Variance=0;
			Narration="";
			UseDate="No";
			strDraftActual="Draft";
			boolInTran = false;

			this.Connection = null;
			sqlComm = null;
			sqlTran = null;
			UserID = 0;
			ErrorMsg="";
		}
		/// <summary>
		/// Returns every line of the schedule named by WorkScheduleID as a DataTable, with staff,
		/// grade, WIP analysis and activity descriptions joined in. A schedule with no lines gives
		/// an empty table; a SqlException gives null with ErrorMsg set. The connection is closed
		/// before returning in both cases.
		/// </summary>
		public DataTable FetchGridData()
		{
			string strSQL;
			DataTable dtbl=null;
			SqlDataReader sqlReader=null;

			object dtPlanStartDt;
			object dtPlanFinishDt;
			object dtActStartDt;
			object dtActFinishDt;
			double dblWIPValue=0;

			Cursor.Current = Cursors.WaitCursor;
			strSQL = "";
			strSQL = strSQL + "Select WS.ID, WS.WorkScheduleID, WS.StaffID, WS.GradeID, ";
			strSQL = strSQL + "WS.AnalID, WS.ActivityID, WS.PlanStartDate, WS.ActStartDate, ";
			strSQL = strSQL + "WS.PlanFinishDate, WS.ActFinishDate, WS.PlanTotUnits, ";
			strSQL = strSQL + "WS.ActTotUnits,WS.ActWIPValue, WS.Rate, WS.RateAmt, WS.EstmToComplete, ";
			strSQL = strSQL + "WS.Variance, WS.Narr, ST.Code As StaffCode, ST.Name As StaffName, ";
			strSQL = strSQL + "SG.Description As GradeDesc, WA.Code As WIPAnalCode, ";
			strSQL = strSQL + "WA.Description As WIPAnalDesc, AC.Description As ActivityDesc ";
			strSQL = strSQL + "FROM WorkScheduleDtl WS ";
			// Left outer joins keep lines whose staff, grade, analysis or activity is 0 or has no
			// match. Their description columns come back NULL, and Convert.ToString turns them
			// into empty strings.
			strSQL = strSQL + "LEFT OUTER JOIN Staff ST ON WS.StaffID = ST.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN StaffGrade SG ON WS.GradeID = SG.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN WIPAnalysis WA ON WS.AnalID = WA.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN Activity AC ON WS.ActivityID = AC.ID ";
			strSQL = strSQL + "WHERE WS.WorkScheduleID = @WorkScheduleID";

			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID",SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;
				// Opened only if closed, so a caller may hand over an open connection; it is
				// closed again at the end either way.
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				sqlReader = sqlComm.ExecuteReader();
				// The column order here must match the object array added for each row below,
				// because Rows.Add assigns values by position.
				dtbl = new DataTable();
				dtbl.Columns.Add("ID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("StaffID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("StaffName", System.Type.GetType("System.String"));
				dtbl.Columns.Add("GradeID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("GradeDesc", System.Type.GetType("System.String"));
				dtbl.Columns.Add("ActivityID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("ActivityDesc", System.Type.GetType("System.String"));
				dtbl.Columns.Add("AnalID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("WIPAnalDesc", System.Type.GetType("System.String"));
				dtbl.Columns.Add("PlanStartDate", System.Type.GetType("System.DateTime"));
				dtbl.Columns.Add("PlanFinishDate", System.Type.GetType("System.DateTime"));
				dtbl.Columns.Add("PlanTotUnits", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("Rate", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("ActStartDate", System.Type.GetType("System.DateTime"));
				dtbl.Columns.Add("ActFinishDate", System.Type.GetType("System.DateTime"));
				dtbl.Columns.Add("ActTotUnits", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("ActWIPValue", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("EstmToComplete", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("VarianceUnit", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("Variance", System.Type.GetType("System.Double"));
				while(sqlReader.Read())
				{
					// Unlike FetchData, NULL dates stay null here instead of becoming
					// DateTime.MinValue, so the row holds no date rather than the marker value.
					if(sqlReader["PlanStartDate"]==System.DBNull.Value)	dtPlanStartDt=null; else dtPlanStartDt=Convert.ToDateTime(sqlReader["PlanStartDate"]);
					if(sqlReader["PlanFinishDate"]==System.DBNull.Value) dtPlanFinishDt=null; else dtPlanFinishDt=Convert.ToDateTime(sqlReader["PlanFinishDate"]);
					if(sqlReader["ActStartDate"]==System.DBNull.Value) dtActStartDt=null; else dtActStartDt=Convert.ToDateTime(sqlReader["ActStartDate"]);
					if(sqlReader["ActFinishDate"]==System.DBNull.Value) dtActFinishDt=null; else dtActFinishDt=Convert.ToDateTime(sqlReader["ActFinishDate"]);
					// ActWIPValue may be NULL; SetDoubleValue turns that, or anything
					// unconvertible, into 0, while the other numeric columns are converted
					// directly.
					dblWIPValue=SetDoubleValue(sqlReader["ActWIPValue"]);

					// VarianceUnit is computed here as planned minus actual minus
					// estimate-to-complete units. For example, 40 planned, 25 actual and 10 to
					// complete gives 5. Variance is the stored column as read.
					dtbl.Rows.Add(new object[] 
								{
									Convert.ToInt32(sqlReader["ID"]),
									Convert.ToInt32(sqlReader["StaffID"]),
									Convert.ToString(sqlReader["StaffName"]),
									Convert.ToInt32(sqlReader["GradeID"]),
									Convert.ToString(sqlReader["GradeDesc"]),
									Convert.ToInt32(sqlReader["ActivityID"]),
									Convert.ToString(sqlReader["ActivityDesc"]),
									Convert.ToInt32(sqlReader["AnalID"]),
									Convert.ToString(sqlReader["WIPAnalDesc"]),
									dtPlanStartDt,
									dtPlanFinishDt,
									Convert.ToDouble(sqlReader["PlanTotUnits"]),
									Convert.ToInt32(sqlReader["Rate"]),
									dtActStartDt,
									dtActFinishDt,
									Convert.ToDouble(sqlReader["ActTotUnits"]),
									dblWIPValue,
									Convert.ToDouble(sqlReader["EstmToComplete"]),
									(Convert.ToDouble(sqlReader["PlanTotUnits"])-Convert.ToDouble(sqlReader["ActTotUnits"])-Convert.ToDouble(sqlReader["EstmToComplete"])),
									Convert.ToDouble(sqlReader["Variance"])
								});

				}
				sqlReader.Close();
				sqlComm.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return dtbl;
			}
			catch(SqlException err)
			{
				// The reader and command are released and the table discarded, and null is
				// returned so callers can tell a failure from an empty schedule.
				ErrorMsg=err.ToString();
				if (sqlReader != null) sqlReader.Close();
				sqlComm.Dispose();
				if (dtbl != null) dtbl.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return null;
			}
			finally
			{
			}
		}
		/// <summary>
		/// Loads the single line whose ID is WorkScheduleDtlID into the properties, with codes and
		/// descriptions from the joined tables. Returns false with ErrorMsg "No Record Found" when
		/// no row matches, or with the exception text on a SqlException.
		/// </summary>
		public bool FetchData()
		{
			string strSQL;
			SqlDataReader sqlReader=null;
			Cursor.Current = Cursors.WaitCursor;
			
			strSQL = "";
			strSQL = strSQL + "Select WS.ID, WS.WorkScheduleID, WS.StaffID, WS.GradeID, ";
			strSQL = strSQL + "WS.AnalID, WS.ActivityID, WS.PlanStartDate, WS.ActStartDate, ";
			strSQL = strSQL + "WS.PlanFinishDate, WS.ActFinishDate, WS.PlanTotUnits, ";
			strSQL = strSQL + "WS.ActTotUnits,WS.ActWIPValue, WS.Rate, WS.RateAmt, WS.Amount, WS.EstmToComplete, ";
			strSQL = strSQL + "WS.Variance, WS.Narr, WS.UseDate, ST.Code StaffCode, ";
			strSQL = strSQL + "ST.Name As StaffName, SG.Description As GradeDesc, WA.Code As WIPAnalCode, ";
			strSQL = strSQL + "WA.Description As WIPAnalDesc, AC.Code As ActivityCode, AC.Description As ActivityDesc ";
			strSQL = strSQL + "FROM WorkScheduleDtl WS ";
			strSQL = strSQL + "LEFT OUTER JOIN Staff ST ON WS.StaffID = ST.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN StaffGrade SG ON WS.GradeID = SG.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN WIPAnalysis WA ON WS.AnalID = WA.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN Activity AC ON WS.ActivityID = AC.ID ";
			strSQL = strSQL + "WHERE WS.ID = @ID";

			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				// The lookup key is read from the property, so it must be set before the call; it
				// is then overwritten with the same value from the row.
				sqlComm.Parameters["@ID"].Value = WorkScheduleDtlID;
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				sqlReader = sqlComm.ExecuteReader();

				if (sqlReader.Read())
				{
					WorkScheduleDtlID=Convert.ToInt32(sqlReader["ID"]);
					WorkScheduleID=Convert.ToInt32(sqlReader["WorkScheduleID"]);
					StaffID=Convert.ToInt32(sqlReader["StaffID"]);
					// Joined code and description columns are NULL when the referenced row is
					// missing, and Convert.ToString turns them into empty strings.
					StaffCode=Convert.ToString(sqlReader["StaffCode"]);
					StaffName=Convert.ToString(sqlReader["StaffName"]);
					GradeID=Convert.ToInt32(sqlReader["GradeID"]);
					GradeDesc=Convert.ToString(sqlReader["GradeDesc"]);
					WIPAnalysisID=Convert.ToInt32(sqlReader["AnalID"]);
					WIPAnalysisCode=Convert.ToString(sqlReader["WIPAnalCode"]);
					WIPAnalysisDesc=Convert.ToString(sqlReader["WIPAnalDesc"]);
					ActivityID=Convert.ToInt32(sqlReader["ActivityID"]);
					ActivityCode=Convert.ToString(sqlReader["ActivityCode"]);
					ActivityDesc=Convert.ToString(sqlReader["ActivityDesc"]);
					// A NULL date is read as DateTime.MinValue, the "no date" marker.
					PlanStartDate=SetDateTimeValue(sqlReader["PlanStartDate"]);
					PlanFinishDate=SetDateTimeValue(sqlReader["PlanFinishDate"]);
					ActualStartDate=SetDateTimeValue(sqlReader["ActStartDate"]);
					ActualFinishDate=SetDateTimeValue(sqlReader["ActFinishDate"]);
					PlanUnit=Convert.ToDouble(sqlReader["PlanTotUnits"]);
					ActualUnit=Convert.ToDouble(sqlReader["ActTotUnits"]);
					ActualWIPValue=SetDoubleValue(sqlReader["ActWIPValue"]);
					ChargeOutRate=Convert.ToInt32(sqlReader["Rate"]);
					RateAmt=Convert.ToDouble(sqlReader["RateAmt"]);
					Amount=Convert.ToDouble(sqlReader["Amount"]);
					EstimateToComplete=Convert.ToDouble(sqlReader["EstmToComplete"]);
					Variance=Convert.ToDouble(sqlReader["Variance"]);
					Narration=Convert.ToString(sqlReader["Narr"]);
					// UseDate later decides, in CalculateActual, whether actual start and finish
					// dates are written back for this line.
					UseDate=Convert.ToString(sqlReader["UseDate"]);
					sqlReader.Close();
					sqlComm.Dispose();
					this.Connection.Close();
					Cursor.Current = Cursors.Default;
					return true;
				}
				else
				{
					sqlReader.Close();
					sqlComm.Dispose();
					this.Connection.Close();
					ErrorMsg="No Record Found";
					Cursor.Current = Cursors.Default;
					return false;
				}
			}
			catch(SqlException err)
			{
				ErrorMsg=err.ToString();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Inserts the current properties as a new line, adds its Task row, then recomputes the
		/// parent schedule's dates and budget totals. With no outer transaction it opens the
		/// connection and starts, then commits or rolls back, its own transaction. With boolInTran
		/// set it only runs commands on the caller's sqlComm and leaves commit, rollback and
		/// closing to the caller. Returns false with ErrorMsg on any failure.
		/// </summary>
		public bool InsertData()
		{
			string strSQL;
			SqlDataReader sqlReader=null;
			DateTime dtDefaultDate = Convert.ToDateTime(null);
			Cursor.Current = Cursors.WaitCursor;
			
			try
			{
				// Inside a caller's transaction, sqlComm already carries the connection and
				// transaction, so no new command is created here.
				if(!boolInTran)
				{
					if(this.Connection.State == ConnectionState.Closed)
					{
						this.Connection.Open();
					}
					// sqlConn is the field behind Connection, so the transaction belongs to the
					// same connection the command uses.
					sqlTran = sqlConn.BeginTransaction();
					sqlComm = new SqlCommand();
					sqlComm.Connection = this.Connection;
					sqlComm.Transaction = sqlTran;
				}
				strSQL = "";
				strSQL = strSQL + "INSERT INTO WorkScheduleDtl (WorkScheduleID, StaffID, GradeID, ";
				strSQL = strSQL + "AnalID, ActivityID, PlanStartDate, PlanFinishDate, PlanTotUnits, ";
				strSQL = strSQL + "ActStartDate, ActFinishDate, ActTotUnits,ActWIPValue, Rate, RateAmt, Amount, ";
				strSQL = strSQL + "EstmToComplete, Variance, Narr, UseDate, CreatedBy, CreatedOn) ";
				strSQL = strSQL + "Values (@WorkScheduleID, @StaffID, @GradeID, @AnalID, @ActivityID, ";
				strSQL = strSQL + "@PlanStartDate, @PlanFinishDate, @PlanTotUnits, @ActStartDate, ";
				strSQL = strSQL + "@ActFinishDate, @ActTotUnits,@ActWIPValue, @Rate, @RateAmt, @Amount, ";
				strSQL = strSQL + "@EstmToComplete, @Variance, @Narr, @UseDate, @CreatedBy, @CreatedOn) ";
				// The identity query runs in the same batch as the insert, so the reader's single
				// row carries the new line's ID.
				strSQL = strSQL + "SELECT @@IDENTITY AS ID";

				// Clearing is needed because sqlComm is reused; inside an outer transaction it
				// still holds the previous statement's parameters.
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID" ,SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;
				sqlComm.Parameters.Add(new SqlParameter("@StaffID",SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = StaffID;
				sqlComm.Parameters.Add(new SqlParameter("@GradeID",SqlDbType.Int));
				sqlComm.Parameters["@GradeID"].Value = GradeID;
				sqlComm.Parameters.Add(new SqlParameter("@AnalID",SqlDbType.Int));
				sqlComm.Parameters["@AnalID"].Value = WIPAnalysisID;
				sqlComm.Parameters.Add(new SqlParameter("@ActivityID",SqlDbType.Int));
				sqlComm.Parameters["@ActivityID"].Value = ActivityID;
				sqlComm.Parameters.Add(new SqlParameter("@PlanStartDate",SqlDbType.DateTime));
				// MinValue means no date and is stored as NULL; the same test is repeated for each
				// of the four date parameters.
				if(PlanStartDate == dtDefaultDate)
				{
					sqlComm.Parameters["@PlanStartDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@PlanStartDate"].Value = PlanStartDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@PlanFinishDate",SqlDbType.DateTime));
				if(PlanFinishDate == dtDefaultDate)
				{
					sqlComm.Parameters["@PlanFinishDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@PlanFinishDate"].Value = PlanFinishDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@PlanTotUnits",SqlDbType.Float));
				sqlComm.Parameters["@PlanTotUnits"].Value = PlanUnit;
				sqlComm.Parameters.Add(new SqlParameter("@ActStartDate",SqlDbType.DateTime));
				if(ActualStartDate == dtDefaultDate)
				{
					sqlComm.Parameters["@ActStartDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@ActStartDate"].Value = ActualStartDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@ActFinishDate",SqlDbType.DateTime));
				if(ActualFinishDate == dtDefaultDate)
				{
					sqlComm.Parameters["@ActFinishDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@ActFinishDate"].Value = ActualFinishDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@ActTotUnits",SqlDbType.Float));
				sqlComm.Parameters["@ActTotUnits"].Value = ActualUnit;
				sqlComm.Parameters.Add(new SqlParameter("@ActWIPValue",SqlDbType.Float));
				sqlComm.Parameters["@ActWIPValue"].Value = ActualWIPValue;
				sqlComm.Parameters.Add(new SqlParameter("@Rate",SqlDbType.Int));
				sqlComm.Parameters["@Rate"].Value = ChargeOutRate;
				sqlComm.Parameters.Add(new SqlParameter("@RateAmt",SqlDbType.Float));
				sqlComm.Parameters["@RateAmt"].Value = RateAmt;
				sqlComm.Parameters.Add(new SqlParameter("@Amount",SqlDbType.Float));
				sqlComm.Parameters["@Amount"].Value = Amount;
				sqlComm.Parameters.Add(new SqlParameter("@EstmToComplete",SqlDbType.Float));
				sqlComm.Parameters["@EstmToComplete"].Value = EstimateToComplete;
				sqlComm.Parameters.Add(new SqlParameter("@Variance",SqlDbType.Float));
				sqlComm.Parameters["@Variance"].Value = Variance;
				sqlComm.Parameters.Add(new SqlParameter("@Narr",SqlDbType.VarChar));
				sqlComm.Parameters["@Narr"].Value = Narration;
				sqlComm.Parameters.Add(new SqlParameter("@UseDate",SqlDbType.VarChar));
				sqlComm.Parameters["@UseDate"].Value = UseDate;
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy",SqlDbType.Int));
				sqlComm.Parameters["@CreatedBy"].Value = UserID;
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn",SqlDbType.DateTime));
				// CreatedOn is today's date without a time part, while the Task row below stamps
				// the full current time.
				sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;

				sqlReader = sqlComm.ExecuteReader();
				// The new ID must be in WorkScheduleDtlID before InsertTaskData runs, because the
				// Task row stores it as PlanID to stay linked to this line.
				if(sqlReader.Read()) WorkScheduleDtlID=Convert.ToInt32(sqlReader["ID"]);
				// The reader is closed before the next command runs on the same connection.
				sqlReader.Close();

				// A failed Task insert also undoes the line insert, but only when this method owns
				// the transaction. Inside an outer one the caller sees false and does the
				// rollback.
				if(!InsertTaskData())
				{
					if(!boolInTran)
					{
						sqlTran.Rollback();
						sqlComm.Dispose();
						this.Connection.Close();
					}
					Cursor.Current = Cursors.Default;
					return false;
				}

				// The header is recomputed from all of its lines rather than adjusted by this
				// line's values. For example, lines starting on days 3 and 5, finishing on days 4
				// and 9, with Amounts 100 and 250 and StaffID 7 on both, give StartDate day 3,
				// FinishDate day 9, BudWIP 350 and BudStaffNo 1.
				strSQL="";
				strSQL = strSQL + "UPDATE WorkSchedule SET FinishDate = (SELECT max(PlanFinishDate) ";
				strSQL = strSQL + "FROM WorkScheduleDtl WHERE WorkScheduleID = @WorkScheduleID), ";
				strSQL = strSQL + "StartDate = (SELECT min(PlanStartDate) FROM WorkScheduleDtl ";
				strSQL = strSQL + "WHERE WorkScheduleID = @WorkScheduleID), ";
				strSQL = strSQL + "BudWIP = (SELECT Sum(Amount) FROM WorkScheduleDtl ";
				strSQL = strSQL + "WHERE WorkScheduleID = @WorkScheduleID), ";
				strSQL = strSQL + "BudStaffNo = (SELECT Count(Distinct StaffID) FROM WorkScheduleDtl ";
				strSQL = strSQL + "WHERE WorkScheduleID = @WorkScheduleID) ";
				strSQL = strSQL + "WHERE ID = @WorkScheduleID ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID" ,SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;
				sqlComm.ExecuteNonQuery();

				// Commit and close happen only for a local transaction; an outer caller keeps the
				// connection open for its next line.
				if(!boolInTran)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					this.Connection.Close();
				}
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(Exception err)
			{
				ErrorMsg=err.ToString();
				// The identity reader may still be open if the batch failed partway, so it is
				// closed first so the rollback can run on the connection.
				if(sqlReader!=null && !sqlReader.IsClosed)
				{
					sqlReader.Close();
				}
				if(!boolInTran)
				{
					// sqlTran.Connection becomes null once the transaction has been committed or
					// rolled back, so this check skips a second rollback.
					if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if(sqlComm != null) sqlComm.Dispose();
					this.Connection.Close();
				}
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		/// <summary>
		/// Adds the Task row paired with the current line. It uses the plan dates as the task's
		/// start and end, Narration as its notes, and WorkScheduleDtlID as PlanID. It runs on the
		/// caller's sqlComm and transaction, clearing their parameters first, and turns any
		/// exception into false with ErrorMsg so the caller decides on rollback.
		/// </summary>
		private bool InsertTaskData()
		{
			string strSQL;
			DateTime dtDefaultDate = Convert.ToDateTime(null);

			try
			{
				strSQL = "INSERT INTO TASK (TaskType, StaffID, ClientID, JobID, TaskDesc, ";
				strSQL = strSQL + "TaskNotes, StartDateTime, EndDateTime, TaskStatus, TaskPriority, ";
				strSQL = strSQL + "TaskRemind, DraftActual, PlanID,Label, CreatedBy, CreatedOn)  ";
				strSQL = strSQL + "VALUES (@TaskType, @StaffID, @ClientID, @JobID, @TaskDesc, ";
				strSQL = strSQL + "@TaskNotes, @StartDateTime, @EndDateTime, @TaskStatus, @TaskPriority, ";
				strSQL = strSQL + "@TaskRemind, @DraftActual, @PlanID,@Label, @CreatedBy, @CreatedOn) ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@TaskType", SqlDbType.VarChar));
				// Type, status, priority, reminder and label are fixed values for every task
				// created from a plan line.
				sqlComm.Parameters["@TaskType"].Value = "Task";
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = StaffID;
				sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				sqlComm.Parameters["@ClientID"].Value = ClientID;
				sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				sqlComm.Parameters["@JobID"].Value = JobID;
				sqlComm.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
				sqlComm.Parameters["@TaskDesc"].Value = TaskDesc;
				sqlComm.Parameters.Add(new SqlParameter("@TaskNotes", SqlDbType.VarChar));
				sqlComm.Parameters["@TaskNotes"].Value = Narration;
				sqlComm.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
				// The task's start and end come from the plan dates, and are NULL when the line
				// has no date.
				if(PlanStartDate == dtDefaultDate)
				{
					sqlComm.Parameters["@StartDateTime"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@StartDateTime"].Value = PlanStartDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
				if(PlanFinishDate == dtDefaultDate)
				{
					sqlComm.Parameters["@EndDateTime"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@EndDateTime"].Value = PlanFinishDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@TaskStatus", SqlDbType.VarChar));
				sqlComm.Parameters["@TaskStatus"].Value = "Incomplete";
				sqlComm.Parameters.Add(new SqlParameter("@TaskPriority", SqlDbType.VarChar));
				sqlComm.Parameters["@TaskPriority"].Value = "Normal";
				sqlComm.Parameters.Add(new SqlParameter("@TaskRemind", SqlDbType.VarChar));
				sqlComm.Parameters["@TaskRemind"].Value = "No";
				sqlComm.Parameters.Add(new SqlParameter("@DraftActual", SqlDbType.VarChar));
				sqlComm.Parameters["@DraftActual"].Value = DraftActual;
				sqlComm.Parameters.Add(new SqlParameter("@PlanID", SqlDbType.Int));
				sqlComm.Parameters["@PlanID"].Value = WorkScheduleDtlID;
				sqlComm.Parameters.Add(new SqlParameter("@Label", SqlDbType.Int));
				sqlComm.Parameters["@Label"].Value = 3;
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
				sqlComm.Parameters["@CreatedBy"].Value = UserID;
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Now;

				sqlComm.ExecuteNonQuery();
				return true;
			}
			catch(Exception err)
			{
				ErrorMsg=err.ToString();
				return false;
			}
		}
		/// <summary>
		/// Writes the current properties back to the line with ID WorkScheduleDtlID, updates its
		/// Task row, then recomputes the parent schedule. All of this runs in one transaction that
		/// the method always opens itself. It does not consult boolInTran, and an already open
		/// connection is closed and reopened first.
		/// </summary>
		public bool UpdateData()
		{
			string strSQL;
			DateTime dtDefaultDate = Convert.ToDateTime(null);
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
				strSQL = "";
				strSQL = strSQL + "UPDATE WorkScheduleDtl SET WorkScheduleID = @WorkScheduleID, ";
				strSQL = strSQL + "StaffID = @StaffID, GradeID = @GradeID, AnalID = @AnalID, ";
				strSQL = strSQL + "ActivityID = @ActivityID, PlanStartDate = @PlanStartDate, ";
				strSQL = strSQL + "PlanFinishDate = @PlanFinishDate, PlanTotUnits = @PlanTotUnits,";
				strSQL = strSQL + "ActStartDate = @ActStartDate, ActFinishDate = @ActFinishDate, ";
				strSQL = strSQL + "ActTotUnits = @ActTotUnits,ActWIPValue=@ActWIPValue, Rate = @Rate, RateAmt = @RateAmt, ";
				strSQL = strSQL + "Amount = @Amount, EstmToComplete = @EstmToComplete, ";
				strSQL = strSQL + "Variance = @Variance, Narr = @Narr, UseDate = @UseDate,";
				strSQL = strSQL + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				strSQL = strSQL + "WHERE ID = @ID";

				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@ID" ,SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = WorkScheduleDtlID;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID" ,SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;
				sqlComm.Parameters.Add(new SqlParameter("@StaffID",SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = StaffID;
				sqlComm.Parameters.Add(new SqlParameter("@GradeID",SqlDbType.Int));
				sqlComm.Parameters["@GradeID"].Value = GradeID;
				sqlComm.Parameters.Add(new SqlParameter("@AnalID",SqlDbType.Int));
				sqlComm.Parameters["@AnalID"].Value = WIPAnalysisID;
				sqlComm.Parameters.Add(new SqlParameter("@ActivityID",SqlDbType.Int));
				sqlComm.Parameters["@ActivityID"].Value = ActivityID;
				sqlComm.Parameters.Add(new SqlParameter("@PlanStartDate",SqlDbType.DateTime));
				if(PlanStartDate == dtDefaultDate)
				{
					sqlComm.Parameters["@PlanStartDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@PlanStartDate"].Value = PlanStartDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@PlanFinishDate",SqlDbType.DateTime));
				if(PlanFinishDate == dtDefaultDate)
				{
					sqlComm.Parameters["@PlanFinishDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@PlanFinishDate"].Value = PlanFinishDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@PlanTotUnits",SqlDbType.Float));
				sqlComm.Parameters["@PlanTotUnits"].Value = PlanUnit;
				sqlComm.Parameters.Add(new SqlParameter("@ActStartDate",SqlDbType.DateTime));
				if(ActualStartDate == dtDefaultDate)
				{
					sqlComm.Parameters["@ActStartDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@ActStartDate"].Value = ActualStartDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@ActFinishDate",SqlDbType.DateTime));
				if(ActualFinishDate == dtDefaultDate)
				{
					sqlComm.Parameters["@ActFinishDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@ActFinishDate"].Value = ActualFinishDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@ActTotUnits",SqlDbType.Float));
				sqlComm.Parameters["@ActTotUnits"].Value = ActualUnit;
				sqlComm.Parameters.Add(new SqlParameter("@ActWIPValue",SqlDbType.Float));
				sqlComm.Parameters["@ActWIPValue"].Value = ActualWIPValue;
				sqlComm.Parameters.Add(new SqlParameter("@Rate",SqlDbType.Int));
				sqlComm.Parameters["@Rate"].Value = ChargeOutRate;
				sqlComm.Parameters.Add(new SqlParameter("@RateAmt",SqlDbType.Float));
				sqlComm.Parameters["@RateAmt"].Value = RateAmt;
				sqlComm.Parameters.Add(new SqlParameter("@Amount",SqlDbType.Float));
				sqlComm.Parameters["@Amount"].Value = Amount;
				sqlComm.Parameters.Add(new SqlParameter("@EstmToComplete",SqlDbType.Float));
				sqlComm.Parameters["@EstmToComplete"].Value = EstimateToComplete;
				sqlComm.Parameters.Add(new SqlParameter("@Variance",SqlDbType.Float));
				sqlComm.Parameters["@Variance"].Value = Variance;
				sqlComm.Parameters.Add(new SqlParameter("@Narr",SqlDbType.VarChar));
				sqlComm.Parameters["@Narr"].Value = Narration;
				sqlComm.Parameters.Add(new SqlParameter("@UseDate",SqlDbType.VarChar));
				sqlComm.Parameters["@UseDate"].Value = UseDate;
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				sqlComm.Parameters["@LastChangedBy"].Value = UserID;
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));
				// LastChangedOn on the line is today's date, while the Task row receives the full
				// current time.
				sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Today;

				// WorkScheduleID is rewritten too, and only the schedule named by the current
				// WorkScheduleID property is recomputed below.
				sqlComm.ExecuteNonQuery();

				// A failed Task update also rolls back the line update, so the two rows stay in
				// agreement.
				if(!UpdateTaskData())
				{
					sqlTran.Rollback();
					sqlComm.Dispose();
					this.Connection.Close();
					Cursor.Current = Cursors.Default;
					return false;
				}

				// This is the same header recomputation as in InsertData: start and finish from
				// the min and max plan dates, BudWIP from the sum of Amount, and BudStaffNo from
				// the distinct staff count.
				strSQL="";
				strSQL = strSQL + "UPDATE WorkSchedule SET FinishDate = (SELECT max(PlanFinishDate) ";
				strSQL = strSQL + "FROM WorkScheduleDtl WHERE WorkScheduleID = @WorkScheduleID), ";
				strSQL = strSQL + "StartDate = (SELECT min(PlanStartDate) FROM WorkScheduleDtl ";
				strSQL = strSQL + "WHERE WorkScheduleID = @WorkScheduleID), ";
				strSQL = strSQL + "BudWIP = (SELECT Sum(Amount) FROM WorkScheduleDtl ";
				strSQL = strSQL + "WHERE WorkScheduleID = @WorkScheduleID), ";
				strSQL = strSQL + "BudStaffNo = (SELECT Count(Distinct StaffID) FROM WorkScheduleDtl ";
				strSQL = strSQL + "WHERE WorkScheduleID = @WorkScheduleID) ";
				strSQL = strSQL + "WHERE ID = @WorkScheduleID ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID" ,SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;
				sqlComm.ExecuteNonQuery();

				sqlTran.Commit();
				sqlComm.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(Exception err)
			{
				ErrorMsg=err.ToString();
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlComm != null) sqlComm.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		/// <summary>
		/// Updates every Task row whose PlanID is this line's ID with the line's staff, client,
		/// job, description, notes, plan dates and DraftActual. If no Task row exists, the update
		/// touches nothing and still returns true. Runs on the caller's sqlComm and transaction.
		/// </summary>
		private bool UpdateTaskData()
		{
			string strSQL;
			DateTime dtDefaultDate = Convert.ToDateTime(null);

			try
			{
				strSQL = "UPDATE TASK SET StaffID = @StaffID, ClientID = @ClientID, JobID = @JobID, ";
				strSQL = strSQL + "TaskDesc = @TaskDesc, TaskNotes = @TaskNotes, StartDateTime = @StartDateTime, ";
				strSQL = strSQL + "EndDateTime = @EndDateTime, DraftActual = @DraftActual, ";
				strSQL = strSQL + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				strSQL = strSQL + "WHERE PlanID = @WorkScheduleDtlID ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleDtlID" ,SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleDtlID"].Value = WorkScheduleDtlID;
				sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				sqlComm.Parameters["@StaffID"].Value = StaffID;
				sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				sqlComm.Parameters["@ClientID"].Value = ClientID;
				sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				sqlComm.Parameters["@JobID"].Value = JobID;
				sqlComm.Parameters.Add(new SqlParameter("@TaskDesc", SqlDbType.VarChar));
				sqlComm.Parameters["@TaskDesc"].Value = TaskDesc;
				sqlComm.Parameters.Add(new SqlParameter("@TaskNotes", SqlDbType.VarChar));
				sqlComm.Parameters["@TaskNotes"].Value = Narration;
				sqlComm.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
				if(PlanStartDate == dtDefaultDate)
				{
					sqlComm.Parameters["@StartDateTime"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@StartDateTime"].Value = PlanStartDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@EndDateTime", SqlDbType.DateTime));
				if(PlanFinishDate == dtDefaultDate)
				{
					sqlComm.Parameters["@EndDateTime"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@EndDateTime"].Value = PlanFinishDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@DraftActual", SqlDbType.VarChar));
				sqlComm.Parameters["@DraftActual"].Value = DraftActual;
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
				sqlComm.Parameters["@LastChangedBy"].Value = UserID;
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				return true;
			}
			catch(Exception err)
			{
				ErrorMsg=err.ToString();
				return false;
			}
		}

		/// <summary>
		/// Removes the line with ID WorkScheduleDtlID and its Task rows, then recomputes the parent
		/// named by WorkScheduleID, in one transaction the method opens itself. The Task rows go
		/// first, while their PlanID still refers to an existing line. Only a SqlException is
		/// caught and turned into false.
		/// </summary>
		public bool DeleteData()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				sqlComm = new SqlCommand();
				if(sqlConn.State==ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm.Connection = sqlConn;
				sqlComm.Transaction = sqlTran;

				string strSQL = "DELETE FROM Task WHERE PlanID = @WorkScheduleDtlID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleDtlID ",SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleDtlID "].Value = WorkScheduleDtlID;
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				
				strSQL = "DELETE FROM WorkScheduleDtl WHERE ID = @ID";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = WorkScheduleDtlID;
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// After the delete, the aggregates cover only the remaining lines. When none
				// remain, max, min and Sum return NULL and Count returns 0.
				strSQL = "UPDATE WorkSchedule SET FinishDate = (SELECT max(PlanFinishDate) FROM ";
				strSQL = strSQL + "WorkScheduleDtl WHERE WorkScheduleID = @WorkScheduleID), ";
				strSQL = strSQL + "StartDate = (SELECT min(PlanStartDate) FROM ";
				strSQL = strSQL + "WorkScheduleDtl WHERE WorkScheduleID = @WorkScheduleID), ";
				strSQL = strSQL + "BudWIP = (SELECT Sum(Amount) FROM WorkScheduleDtl ";
				strSQL = strSQL + "WHERE WorkScheduleID = @WorkScheduleID), ";
				strSQL = strSQL + "BudStaffNo = (SELECT Count(Distinct StaffID) FROM WorkScheduleDtl ";
				strSQL = strSQL + "WHERE WorkScheduleID = @WorkScheduleID) ";
				strSQL = strSQL + "WHERE ID = @WorkScheduleID ";

				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID" ,SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				sqlTran.Commit();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(SqlException err)
			{
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				ErrorMsg=err.ToString();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		/// <summary>
		/// Replaces every line of schedule WorkScheduleID with lines built from last year's time
		/// postings for the client and PrevYearJobID, one line for each group GetLastYearData
		/// returns. Each line gets the posted units as plan units, the posted amount raised by
		/// IncInWIPPercent, and plan dates from StartDate over a length from CalculateDays. It runs
		/// inside the caller's transaction when boolInTran is set. Otherwise it opens its own and
		/// sets boolInTran so that InsertData joins it.
		/// </summary>
		public bool CreatePlanFromLastYearData(string PlanType, double IncInWIPPercent, double IncInFeesPercent, int ClientID, int PrevYearJobID, DateTime StartDate, int DepartmentID, int PartnerID, int ManagerID)
		{
			string strSQL = "";
			SqlDataReader sqlReader=null;

			DataTable dtbl=null;
			DataTable dtbl1=null;
			double dblTotAmt=0;
			double dblTotUnit=0;
			int intTotDays=0;
			DateTime dtPlanStartDate;
			DateTime dtPlanFinishDate;
			Boolean boolExit;
			// Records whether this call opened the transaction; only then does it commit, roll
			// back, close, and finally reset boolInTran.
			Boolean boolLocalTran=false;
			Cursor.Current = Cursors.WaitCursor;

			// The ClientID parameter hides the property, so the property is set explicitly;
			// InsertTaskData writes it to each Task row.
			this.ClientID=ClientID;
			// JobID holds the schedule's own job; the previous year's job stands in it only
			// while GetLastYearData builds its job filter.
			int intScheduleJobID=JobID;
			JobID=PrevYearJobID;
			
			try
			{
				if(!boolInTran)
				{
					sqlComm = new SqlCommand();
					if(sqlConn.State == ConnectionState.Open)
					{
						sqlConn.Close();
					}
					sqlConn.Open();
					sqlTran = sqlConn.BeginTransaction();
					sqlComm.Connection = sqlConn;
					sqlComm.Transaction = sqlTran;
					boolInTran = true;
					boolLocalTran = true;
				}

				// dtbl tracks each staff member's latest plan finish date, for chaining Staff-WIP
				// lines. dtbl1 collects the totals of staff rows dropped by the department,
				// manager or partner filters, per grade or per grade and WIP analysis.
				dtbl = new DataTable();
				dtbl.Columns.Add("StaffID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("FinishDate",System.Type.GetType("System.DateTime"));
				if(PlanType == "Staff" || PlanType == "Staff-WIP")
				{
					dtbl1 = new DataTable();
					dtbl1.Columns.Add("GradeID",System.Type.GetType("System.Int32"));
					dtbl1.Columns.Add("WIPID",System.Type.GetType("System.Int32"));
					dtbl1.Columns.Add("Units",System.Type.GetType("System.Double"));
					dtbl1.Columns.Add("TotAmount",System.Type.GetType("System.Double"));
				}
				// The reader uses its own connection, so it can stay open while the deletes and
				// inserts below run on the transaction's connection. A single connection cannot
				// run other commands while a reader is open on it unless multiple active result
				// sets are enabled.
				sqlReader = GetLastYearData(PlanType,ClientID,PrevYearJobID);
				JobID=intScheduleJobID;

				// Existing Task rows are deleted before the lines they point to, and both before
				// the new lines are inserted, so the schedule ends up holding only the regenerated
				// lines.
				strSQL = "DELETE FROM TASK WHERE PlanID IN (SELECT ID FROM WorkScheduleDtl ";
				strSQL = strSQL + "WHERE WorkScheduleID = @WorkScheduleID) ";
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID",SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;
				sqlComm.ExecuteNonQuery();

				strSQL = "DELETE FROM WorkScheduleDtl WHERE WorkScheduleID = @WorkScheduleID";
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID",SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;
				sqlComm.ExecuteNonQuery();

				while(sqlReader.Read())
				{
					// Non-staff plan types keep StaffID 0 on every line; staff types take it from
					// the row unless a filter rejects it.
					intStaffID=0;
					if(PlanType == "Staff" || PlanType == "Staff-WIP")
					{
						intStaffID=Convert.ToInt32(sqlReader["StaffID"]);
						// A filter applies only when both the argument and the staff member's
						// value are positive. For example, DepartmentID 4 against a DeptID of 0
						// keeps the staff member, and against 6 drops them. The else-if chain
						// stops at the first mismatch.
						if(DepartmentID > 0 && Convert.ToInt32(sqlReader["DeptID"]) > 0 && DepartmentID != Convert.ToInt32(sqlReader["DeptID"]))
						{
							intStaffID=0;
						}
						else if(ManagerID > 0 && Convert.ToInt32(sqlReader["ManagerID"]) > 0 && ManagerID != Convert.ToInt32(sqlReader["ManagerID"]))
						{
							intStaffID=0;
						}
						else if(PartnerID > 0 && Convert.ToInt32(sqlReader["PartnerID"]) > 0 && PartnerID != Convert.ToInt32(sqlReader["PartnerID"]))
						{
							intStaffID=0;
						}
						// A rejected staff row is not inserted as its own line. Its units and
						// amount are folded into dtbl1, and the loop moves to the next row.
						if(intStaffID==0)
						{
							boolExit=false;
							if(PlanType == "Staff")
							{
								// For Staff plans, rows are pooled by grade only, with WIPID
								// stored as 0. For example, two dropped staff of grade 2 with 10
								// and 15 units leave one entry of 25 units.
								foreach(DataRow dr in dtbl1.Rows)
								{
									if(Convert.ToInt32(dr["GradeID"])==Convert.ToInt32(sqlReader["GradeID"]))
									{
										boolExit=true;
										dr["Units"]=Convert.ToDouble(dr["Units"]) + Convert.ToDouble(sqlReader["TotUnits"]);
										dr["TotAmount"]=Convert.ToDouble(dr["TotAmount"]) + Convert.ToDouble(sqlReader["TotAmount"]);
									}
								}
								if(!boolExit)
								{
									dtbl1.Rows.Add(new object[] {
																	Convert.ToInt32(sqlReader["GradeID"]),
																	0,
																	Convert.ToDouble(sqlReader["TotUnits"]),
																	Convert.ToDouble(sqlReader["TotAmount"])
																});
								}
							}
							else if(PlanType=="Staff-WIP")
							{
								// For Staff-WIP plans, rows are pooled by grade and WIP analysis
								// together, so each pair gets its own entry.
								foreach(DataRow dr in dtbl1.Rows)
								{
									if(Convert.ToInt32(dr["GradeID"])==Convert.ToInt32(sqlReader["GradeID"])
									&& Convert.ToInt32(dr["WIPID"]) == Convert.ToInt32(sqlReader["WIPDrID"]))
									{
										boolExit=true;
										dr["Units"]=Convert.ToDouble(dr["Units"]) + Convert.ToDouble(sqlReader["TotUnits"]);
										dr["TotAmount"]=Convert.ToDouble(dr["TotAmount"]) + Convert.ToDouble(sqlReader["TotAmount"]);
										break;
									}
								}
								if(!boolExit)
								{
									dtbl1.Rows.Add(new object[] {
																Convert.ToInt32(sqlReader["GradeID"]),
																Convert.ToInt32(sqlReader["WIPDrID"]),
																Convert.ToDouble(sqlReader["TotUnits"]),
																Convert.ToDouble(sqlReader["TotAmount"])
																});
								}
							}
							continue;
						}
					}
					
					// Days come from the staff member's own hours setting when StaffID is
					// positive, and from the global setting otherwise.
					dblTotUnit=Convert.ToDouble(sqlReader["TotUnits"]);
					intTotDays=CalculateDays(dblTotUnit,intStaffID);
					// The amount is raised by IncInWIPPercent; for example, 1000 with 10 percent
					// gives 1000 + 10 * 1000 * 0.01 = 1100.
					dblTotAmt=Convert.ToDouble(sqlReader["TotAmount"]) + IncInWIPPercent * Convert.ToDouble(sqlReader["TotAmount"]) * 0.01;

					dtPlanStartDate=StartDate;
					boolExit=false;
					// A line of N days finishes N-1 days after it starts, so 3 days starting on
					// day 1 end on day 3; 0 days gives a one-day span.
					if(intTotDays!=0)
					{
						dtPlanFinishDate=dtPlanStartDate.AddDays(intTotDays-1);
					}
					else
					{
						dtPlanFinishDate=dtPlanStartDate;
					}


					// Staff-WIP lines for the same staff member are laid end to end: the next line
					// starts the day after the previous finish held in dtbl. For example, from
					// StartDate day 1, a 3-day line runs days 1 to 3 and a following 2-day line
					// runs days 4 to 5. Other plan types all start at StartDate.
					if(PlanType=="Staff-WIP")
					{
						boolExit=false;
						foreach(DataRow dr in dtbl.Rows)
						{
							if(intStaffID==Convert.ToInt32(dr["StaffID"])) 
							{
								dtPlanStartDate=Convert.ToDateTime(dr["FinishDate"]);
								dtPlanStartDate=dtPlanStartDate.AddDays(1);
								if(intTotDays!=0)
								{
									dtPlanFinishDate=dtPlanStartDate.AddDays(intTotDays-1);
								}
								else
								{
									dtPlanFinishDate=dtPlanStartDate;
								}

								dr["FinishDate"]=Convert.ToDateTime(dtPlanFinishDate);
								boolExit=true;
								break;
							}
						}
						if(!boolExit) 
						{
							dtbl.Rows.Add(new object[] {intStaffID,dtPlanFinishDate});
						}
					}

					PlanStartDate=dtPlanStartDate;
					PlanFinishDate=dtPlanFinishDate;
					PlanUnit=dblTotUnit;
					Amount=dblTotAmt;
					// RateAmt is the amount per unit, or 0 when there are no units; for example,
					// 1100 over 50 units gives 22.
					if(dblTotUnit > 0)
					{
						RateAmt=dblTotAmt/dblTotUnit;
					}
					else
					{
						RateAmt=0;
					}						
					UseDate="Yes";
					// A generated line starts with nothing done, so the estimate to complete
					// equals the planned units.
					EstimateToComplete=dblTotUnit;
					DraftActual="Draft";
					// Each plan type sets only the keys its grouping supplies and zeroes the rest;
					// Staff and Staff-WIP keep the StaffID set above. ActivityID is not set here
					// and keeps its current value.
					if(PlanType=="Summary")
					{
						StaffID=0;
						GradeID=0;
						WIPAnalysisID=0;
					}
					else if(PlanType=="Grade")
					{
						StaffID=0;
						GradeID=Convert.ToInt32(sqlReader["GradeID"]);
						WIPAnalysisID=0;
					}
					else if(PlanType=="Grade-WIP")
					{
						StaffID=0;
						GradeID=Convert.ToInt32(sqlReader["GradeID"]);
						WIPAnalysisID=Convert.ToInt32(sqlReader["WIPDrID"]);
					}
					else if(PlanType=="Staff")
					{
						GradeID=Convert.ToInt32(sqlReader["GradeID"]);
						WIPAnalysisID=0;
					}
					else if(PlanType=="Staff-WIP")
					{
						GradeID=Convert.ToInt32(sqlReader["GradeID"]);
						WIPAnalysisID=Convert.ToInt32(sqlReader["WIPDrID"]);
					}

					// InsertData runs inside this transaction because boolInTran is true here, so
					// a failure only returns false. The rollback is done here when this call owns
					// the transaction.
					if(!InsertData())
					{
						if(boolLocalTran)
						{
							sqlTran.Rollback();
							sqlTran.Dispose();
							sqlConn.Close();
							sqlComm.Dispose();
						}
						return false;
					}
				}

				// Pooled rows become grade-level lines with StaffID 0. Each starts at StartDate,
				// with days from the global hours setting.
				if(PlanType == "Staff" || PlanType == "Staff-WIP")
				{
					foreach(DataRow dr1 in dtbl1.Rows)
					{
						dblTotUnit=Convert.ToDouble(dr1["Units"]);
						intTotDays=CalculateDays(dblTotUnit,0);
						dblTotAmt=Convert.ToDouble(dr1["TotAmount"]) + IncInWIPPercent * Convert.ToDouble(dr1["TotAmount"]) * 0.01;

						dtPlanStartDate=StartDate;
						if(intTotDays!=0)
						{
							dtPlanFinishDate=dtPlanStartDate.AddDays(intTotDays-1);
						}
						else
						{
							dtPlanFinishDate=dtPlanStartDate;
						}

						StaffID=0;
						PlanStartDate=dtPlanStartDate;
						PlanFinishDate=dtPlanFinishDate;
						PlanUnit=dblTotUnit;
						Amount=dblTotAmt;
						if(dblTotUnit > 0)
						{
							RateAmt=dblTotAmt/dblTotUnit;
						}
						else
						{
							RateAmt=0;
						}
						UseDate="Yes";
						EstimateToComplete=dblTotUnit;
						DraftActual="Draft";
						GradeID=Convert.ToInt32(dr1["GradeID"]);
						WIPAnalysisID=Convert.ToInt32(dr1["WIPID"]);

						if(!InsertData())
						{
							if(boolLocalTran)
							{
								sqlTran.Rollback();
								sqlTran.Dispose();
								sqlConn.Close();
								sqlComm.Dispose();
							}
							return false;
						}
					}
				}
				// Only a transaction opened here is committed here; inside CreateScheduleForClient
				// the outer method commits.
				if(boolLocalTran)
				{
					sqlTran.Commit();
					sqlTran.Dispose();
					sqlReader.Close();
					sqlConn.Close();
					sqlComm.Dispose();
				}
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(Exception err)
			{
				ErrorMsg=err.ToString();
				if(boolLocalTran)
				{
					if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if(sqlTran != null) sqlTran.Dispose();
					sqlConn.Close();
					sqlComm.Dispose();
				}
				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
				// The reader is closed on every path, and closing it also closes its private
				// connection.
				if(sqlReader!=null && !sqlReader.IsClosed)
				{
					sqlReader.Close();
				}
				if(boolLocalTran) boolInTran = false;
			}
		}

		/// <summary>
		/// Rebuilds the schedule for a client and job from last year's postings for PrevYearJobID,
		/// all in one transaction. It deletes the existing Task rows, lines and schedule headers
		/// for that client and job. If last year has data, it inserts a new draft header and fills
		/// it through CreatePlanFromLastYearData. Failures set ErrorMsg and roll back; nothing is
		/// returned to the caller.
		/// </summary>
		public void CreateScheduleForClient(string PlanType, double IncInWIPPercent, double IncInFeesPercent, int ClientID, int JobID, DateTime StartDate, int DepartmentID, int PartnerID, int ManagerID, int PrevYearJobID)
		{
			string strSQL="";
			Boolean boolDataExist=false;

			// Inside this method, JobID and ClientID name the parameters, which hide the
			// properties of the same name; the locals copy the parameter values.
			int intClientID=ClientID;
			int intJobID=JobID;
			int intDepartmentID=DepartmentID;
			int intPartnerID=PartnerID;
			int intManagerID=ManagerID;
			int intPrevJobID=PrevYearJobID;
			int intWorkScheduleID=0;

			SqlDataReader sqlReader=null;

			try
			{
				sqlComm = new SqlCommand();
				if(sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm.Connection = sqlConn;
				sqlComm.Transaction = sqlTran;
				// Setting boolInTran makes CreatePlanFromLastYearData and InsertData run inside
				// this transaction instead of opening their own; the finally block clears it.
				boolInTran = true;

				// Deletes run from Task rows to lines to headers, so no row is removed while
				// others still point at it.
				strSQL = "DELETE FROM TASK WHERE PlanID IN (SELECT ID FROM WorkScheduleDtl WHERE ";
				strSQL = strSQL + "WorkScheduleID IN (SELECT ID FROM WorkSchedule WHERE ClientID = @ClientID ";
				strSQL = strSQL + "AND JobID = @JobID))";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@ClientID",SqlDbType.Int));
				sqlComm.Parameters["@ClientID"].Value = intClientID;
				sqlComm.Parameters.Add(new SqlParameter("@JobID",SqlDbType.Int));
				sqlComm.Parameters["@JobID"].Value = intJobID;
				sqlComm.ExecuteNonQuery();

				strSQL = "DELETE FROM WorkScheduleDtl WHERE WorkScheduleID IN ";
				strSQL = strSQL + "(SELECT ID FROM WorkSchedule WHERE ClientID = @ClientID ";
				strSQL = strSQL + "AND JobID = @JobID) ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@ClientID",SqlDbType.Int));
				sqlComm.Parameters["@ClientID"].Value = intClientID;
				sqlComm.Parameters.Add(new SqlParameter("@JobID",SqlDbType.Int));
				sqlComm.Parameters["@JobID"].Value = intJobID;
				sqlComm.ExecuteNonQuery();

				strSQL = "DELETE FROM WorkSchedule WHERE ClientID = @ClientID ";
				strSQL = strSQL + "AND JobID = @JobID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@ClientID",SqlDbType.Int));
				sqlComm.Parameters["@ClientID"].Value = intClientID;
				sqlComm.Parameters.Add(new SqlParameter("@JobID",SqlDbType.Int));
				sqlComm.Parameters["@JobID"].Value = intJobID;
				sqlComm.ExecuteNonQuery();

				sqlReader=null;
				sqlReader=GetLastYearData(PlanType,intClientID,intPrevJobID);
				// Only the presence of a first row is checked. Closing the reader also closes its
				// connection, and the plan builder fetches the data again.
				if(sqlReader.Read())
				{
					boolDataExist=true;
				}
				else
				{
					boolDataExist=false;
				}
				sqlReader.Close();

				// With no postings last year, the old schedule stays deleted, no new header is
				// created, and the transaction still commits.
				if(boolDataExist)
				{
					strSQL = strSQL + "INSERT INTO WorkSchedule (ClientID, JobID, JobCategoryID, ";
					strSQL = strSQL + "Description, StartDate, FinishDate, OfficeID, PartnerID, ";
					strSQL = strSQL + "DepartmentID, ManagerID, LeadManagerID, BudFees, BudWIP, ";
					strSQL = strSQL + "BudStaffNo, DraftActual, CreatedBy, CreatedOn) ";
					strSQL = strSQL + "Values(@ClientID, @JobID, @JobCategoryID, @Description, ";
					strSQL = strSQL + "@StartDate, @FinishDate, @OfficeID, @PartnerID, ";
					strSQL = strSQL + "@DepartmentID, @ManagerID, @LeadManagerID, @BudFees, ";
					strSQL = strSQL + "@BudWIP, @BudStaffNo, @DraftActual, @CreatedBy, @CreatedOn) ";
					strSQL = strSQL + "SELECT @@IDENTITY AS ID";

					sqlComm.CommandText = strSQL;
					sqlComm.Parameters.Clear();
					sqlComm.Parameters.Add(new SqlParameter("@ClientID",SqlDbType.Int));
					sqlComm.Parameters["@ClientID"].Value = intClientID;
					sqlComm.Parameters.Add(new SqlParameter("@JobID",SqlDbType.Int));
					sqlComm.Parameters["@JobID"].Value = intJobID;
					sqlComm.Parameters.Add(new SqlParameter("@JobCategoryID",SqlDbType.Int));
					// The new header starts as a draft with zero budgets. The line inserts then
					// fill StartDate, FinishDate, BudWIP and BudStaffNo through the recomputation
					// in InsertData.
					sqlComm.Parameters["@JobCategoryID"].Value = 0;
					sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
					sqlComm.Parameters["@Description"].Value = "";
					sqlComm.Parameters.Add(new SqlParameter("@StartDate",SqlDbType.DateTime));
					if(StartDate == Convert.ToDateTime(null))
					{
						sqlComm.Parameters["@StartDate"].Value = System.DBNull.Value;
					}
					else
					{
						sqlComm.Parameters["@StartDate"].Value = StartDate;
					}
					sqlComm.Parameters.Add(new SqlParameter("@FinishDate",SqlDbType.DateTime));
					sqlComm.Parameters["@FinishDate"].Value = System.DBNull.Value;
					sqlComm.Parameters.Add(new SqlParameter("@OfficeID",SqlDbType.Int));
					sqlComm.Parameters["@OfficeID"].Value = 0;
					sqlComm.Parameters.Add(new SqlParameter("@PartnerID",SqlDbType.Int));
					sqlComm.Parameters["@PartnerID"].Value = intPartnerID;
					sqlComm.Parameters.Add(new SqlParameter("@DepartmentID",SqlDbType.Int));
					sqlComm.Parameters["@DepartmentID"].Value = intDepartmentID;
					sqlComm.Parameters.Add(new SqlParameter("@ManagerID",SqlDbType.Int));
					sqlComm.Parameters["@ManagerID"].Value = intManagerID;
					sqlComm.Parameters.Add(new SqlParameter("@LeadManagerID",SqlDbType.Int));
					sqlComm.Parameters["@LeadManagerID"].Value = 0;
					sqlComm.Parameters.Add(new SqlParameter("@BudFees",SqlDbType.Float));
					sqlComm.Parameters["@BudFees"].Value = 0;
					sqlComm.Parameters.Add(new SqlParameter("@BudWIP",SqlDbType.Float));
					sqlComm.Parameters["@BudWIP"].Value = 0;
					sqlComm.Parameters.Add(new SqlParameter("@BudStaffNo",SqlDbType.Int));
					sqlComm.Parameters["@BudStaffNo"].Value = 0;
					sqlComm.Parameters.Add(new SqlParameter("@DraftActual",SqlDbType.VarChar));
					sqlComm.Parameters["@DraftActual"].Value = "Draft";
					sqlComm.Parameters.Add(new SqlParameter("@CreatedBy",SqlDbType.Int));
					sqlComm.Parameters["@CreatedBy"].Value = UserID;
					sqlComm.Parameters.Add(new SqlParameter("@CreatedOn",SqlDbType.DateTime));
					sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
					sqlReader = sqlComm.ExecuteReader();

					intWorkScheduleID=0;
					if(sqlReader.Read()) intWorkScheduleID=Convert.ToInt32(sqlReader["ID"]);
					sqlReader.Close();
					// The new header's ID becomes WorkScheduleID, so the plan builder attaches its
					// lines to it.
					WorkScheduleID=intWorkScheduleID;
					// The new lines' tasks belong to the new job.
					this.JobID=intJobID;

					// When the builder fails it has not rolled back, because this method owns the
					// transaction. The rollback here also undoes the deletes and the header
					// insert.
					if(!CreatePlanFromLastYearData(PlanType,IncInWIPPercent,IncInFeesPercent,intClientID,intPrevJobID,StartDate,intDepartmentID,intPartnerID,intManagerID))
					{
						sqlTran.Rollback();
						sqlTran.Dispose();
						sqlConn.Close();
						sqlComm.Dispose();
						return;
					}
				}
				
				sqlTran.Commit();
				sqlTran.Dispose();
				sqlConn.Close();
				sqlComm.Dispose();
			}			
			catch(Exception err)
			{
				ErrorMsg=err.ToString();
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlTran != null) sqlTran.Dispose();
				sqlConn.Close();
				sqlComm.Dispose();
			}
			finally
			{
				boolInTran = false;
			}
		}

		/// <summary>
		/// Returns an open reader of last year's time totals for a client. It sums units and gross
		/// amount over WIP rows that are passed, of type TIME, and whose YearFlag is not 'C'.
		/// PlanType picks the grouping: none for Summary, grade for Grade, grade and WIP analysis
		/// for Grade-WIP, and staff with grade, department, partner and manager for the staff
		/// types. Callers must close the reader, which closes its private connection; on failure it
		/// returns null with ErrorMsg set.
		/// </summary>
		public SqlDataReader GetLastYearData(string PlanType, int intGenClientID, int intGenJobID)
		{
			string strSQL="";
			SqlDataReader sqlReader=null;
			// These locals hide the fields, so the shared connection and command, and any
			// transaction on them, are not touched.
			SqlConnection sqlConn=null;
			SqlCommand sqlComm=null;

			try
			{
				// A fresh connection is built from the same connection string as the shared one.
				sqlConn = new SqlConnection(this.Connection.ConnectionString);
				if(sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();
				sqlComm = new SqlCommand();
				sqlComm.Connection=sqlConn;

				strSQL = strSQL + "SELECT W.ClientID, SUM(W.Units) TotUnits, SUM(W.GrossAmount) TotAmount ";
				if(PlanType == "Grade")
				{
					strSQL = strSQL + ", S.GradeID ";
				}
				else if(PlanType == "Grade-WIP")
				{
					strSQL = strSQL + ", S.GradeID, W.WIPDrID ";
				}
				else if(PlanType == "Staff")
				{
					strSQL = strSQL + ", W.StaffID, S.GradeID, S.DeptID, S.PartnerID, S.ManagerID ";
				}
				else if(PlanType == "Staff-WIP")
				{
					strSQL = strSQL + ", W.StaffID, W.WIPDrID, S.GradeID, S.DeptID, S.PartnerID, S.ManagerID ";
				}
				strSQL = strSQL + "FROM WIP W ";
				// Grade types use an inner join written in the WHERE clause, so postings without a
				// matching staff row drop out; staff types use a left outer join and keep them.
				if(PlanType == "Grade" || PlanType == "Grade-WIP")
				{
					strSQL = strSQL + ", STAFF S ";
				}
				else if(PlanType == "Staff" || PlanType == "Staff-WIP")
				{
					strSQL = strSQL + "LEFT OUTER JOIN STAFF S ON W.StaffID = S.ID ";
				}
				strSQL = strSQL + "WHERE W.ClientID = @ClientID AND W.Passed = 'Yes' AND ";
				strSQL = strSQL + "W.TranType = 'TIME' AND YearFlag <> 'C' ";
				// The job filter is added only when the JobID property is positive, while its
				// value comes from intGenJobID; callers therefore set JobID before calling.
				if(JobID > 0)
				{
					strSQL = strSQL + "AND W.JobID = @JobID ";
				}
				if(PlanType == "Grade" || PlanType == "Grade-WIP")
				{
					strSQL = strSQL + "AND W.StaffID = S.ID ";
				}
				// Every selected column other than the sums appears in GROUP BY, so each
				// combination of the chosen keys yields one row.
				strSQL = strSQL + "GROUP BY W.ClientID ";
				if(JobID > 0)
				{
					strSQL = strSQL + ", W.JobID ";
				}
				if(PlanType == "Grade")
				{
					strSQL = strSQL + ", S.GradeID ";
				}
				else if(PlanType == "Grade-WIP")
				{
					strSQL = strSQL + ", S.GradeID, W.WIPDrID ";
				}
				else if(PlanType == "Staff")
				{
					strSQL = strSQL + ", W.StaffID, S.GradeID, S.DeptID, S.PartnerID, S.ManagerID ";
				}
				else if(PlanType == "Staff-WIP")
				{
					strSQL = strSQL + ", W.StaffID, W.WIPDrID, S.GradeID, S.DeptID, S.PartnerID, S.ManagerID ";
				}

				sqlComm.CommandText=strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				sqlComm.Parameters["@ClientID"].Value = intGenClientID;
				if(JobID > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
					sqlComm.Parameters["@JobID"].Value = intGenJobID;
				}

				sqlReader = sqlComm.ExecuteReader(CommandBehavior.CloseConnection);

				Cursor.Current = Cursors.Default;
				return sqlReader;
			}
			catch(Exception err)
			{
				ErrorMsg=err.ToString();
				if(sqlReader!=null && !sqlReader.IsClosed)
				{
					sqlReader.Close();
				}
				if(sqlConn!=null)
				{
					sqlConn.Dispose();
				}
				if(sqlComm!=null)
				{
					sqlComm.Dispose();
				}
				Cursor.Current = Cursors.Default;
				return null;
			}
		}
		/// <summary>
		/// Turns a number of units into calendar days: days = ceiling(period length / units per
		/// period * Units). Period length comes from Settings.BatchPeriod: Week 7, Fortnight 14,
		/// Month 30, anything else 1. Units per period come from Settings.WIPHours, replaced by the
		/// staff member's AccUnits when StaffID and that value are both positive. For example,
		/// Month, 160 units per period and 100 units give ceiling(30/160*100) = ceiling(18.75) = 19
		/// days.
		/// </summary>
		private int CalculateDays(double Units, int StaffID)
		{
			double dblAccUnits=0;
			string strPeriod="";
			int intStdHours=0;
			int intTotDays=0;
			string strSQL="";

			SqlConnection sqlConn=null;
			SqlCommand sqlComm=null;
			SqlDataReader sqlReader=null;
			
			strPeriod="";
			dblAccUnits=0;
			intStdHours=0;
			intTotDays=0;
			// A separate connection keeps these reads apart from the caller's transaction and any
			// reader open on the shared connection.
			sqlConn = new SqlConnection(this.Connection.ConnectionString);
			if(sqlConn.State==ConnectionState.Closed)
			{
				sqlConn.Open();
			}
			sqlComm = new SqlCommand();
			sqlComm.Connection=sqlConn;

			try
			{
				strSQL = "SELECT WIPHours, BatchPeriod FROM Settings ";
				sqlComm.CommandText=strSQL;
				sqlComm.Parameters.Clear();

				sqlReader = sqlComm.ExecuteReader();
				if(sqlReader.Read())
				{
					strPeriod=Convert.ToString(sqlReader["BatchPeriod"]);
					dblAccUnits=Convert.ToDouble(sqlReader["WIPHours"]);
				}
				sqlReader.Close();

				// "Daily" sets 1 here, and the chain below then reaches its final branch, which
				// also sets 1.
				if(strPeriod == "Daily")
				{
					intStdHours = 1;
				}

				if(strPeriod == "Week")
				{
					intStdHours = 7;
				}
				else if(strPeriod == "Fortnight")
				{
					intStdHours = 14;
				}
				else if(strPeriod == "Month")
				{
					intStdHours = 30;
				}
				else
				{
					intStdHours = 1;
				}

				if(StaffID>0)
				{
					strSQL = "SELECT AccUnits FROM Staff WHERE ID = @ID";
					sqlComm.CommandText=strSQL;
					sqlComm.Parameters.Clear();
					sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					sqlComm.Parameters["@ID"].Value = StaffID;

					sqlReader = sqlComm.ExecuteReader();
					if(sqlReader.Read())
					{	
						if(Convert.ToDouble(sqlReader["AccUnits"]) > 0) dblAccUnits=Convert.ToDouble(sqlReader["AccUnits"]);
					}
					sqlReader.Close();
				}
				sqlConn.Dispose();
				sqlComm.Dispose();
				// With a units-per-period value of 0 the result stays 0 days, which the plan
				// builder treats as a one-day span.
				if(dblAccUnits!=0)
				{
					intTotDays=Convert.ToInt32(Math.Ceiling(intStdHours/dblAccUnits*Units));
				}

				return intTotDays;
			}
			catch
			{
				// On any failure the reader is closed and 0 days returned, so plan creation
				// carries on with a one-day span.
				if(sqlReader!=null && !sqlReader.IsClosed)
				{
					sqlReader.Close();
				}
				sqlConn.Dispose();
				sqlComm.Dispose();
				return 0;
			}
		}
		/// <summary>
		/// Recomputes actual dates, units, WIP value, estimate to complete and variance for every
		/// line of schedule WorkScheduleID from this year's time postings, those with YearFlag 'C'.
		/// Lines are processed in staff, grade, analysis, activity and plan-start order. Each line
		/// takes postings from its own plan start up to the next later line with the same keys, so
		/// consecutive lines split one stream of postings. All updates share one transaction.
		/// </summary>
		public bool CalculateActual()
		{
			string strSQL="";
			SqlDataReader sqlReader=null;
			DateTime dtActStartDate;
			DateTime dtActFinishDate;
			System.Double dblUnits;
			System.Double dblAmount=0;
			int intJobCategoryID=0;
			DateTime dtPlanStartDate=Convert.ToDateTime(null);
			DateTime dtPlanNextStartDate=Convert.ToDateTime(null);
			DataTable dtbl=null;
			int intPrevStaffID=0;
			int intPrevGradeID=0;
			int intPrevWIPAnalysisID=0;
			int intPrevActivityID=0;

			Boolean boolFetch;

			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if(sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();
				sqlComm = new SqlCommand();
				sqlComm.Connection=this.Connection;
				sqlTran = sqlConn.BeginTransaction();
				sqlComm.Transaction=sqlTran;

				strSQL = "Select WSD.ID WSDtlID, WS.ClientID, WS.JobID, WS.JobCategoryID, ";
				strSQL = strSQL + "WSD.StaffID, WSD.GradeID, WSD.UseDate,WSD.AnalID,WSD.ActivityID,WSD.PlanStartDate  ";
				strSQL = strSQL + "FROM WorkSchedule WS, WorkScheduleDtl WSD ";
				strSQL = strSQL + "WHERE WSD.WorkScheduleID = WS.ID AND WS.ID = @WorkScheduleID ";
				strSQL = strSQL + "ORDER BY WSD.StaffID,WSD.GradeID,WSD.AnalID,WSD.ActivityID,WSD.PlanStartDate ";
				
				sqlComm.CommandText=strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID", SqlDbType.Int));
				sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;

				sqlReader = sqlComm.ExecuteReader();

				// Lines are copied into a table first because the per-line queries below need the
				// connection, which cannot run other commands while this reader is open.
				dtbl = new DataTable();
				dtbl.Columns.Add("WSDtlID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("ClientID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("JobID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("JobCategoryID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("StaffID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("GradeID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("UseDate",System.Type.GetType("System.String"));
				dtbl.Columns.Add("AnalID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("ActivityID",System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("PlanStartDate",System.Type.GetType("System.DateTime"));
				while(sqlReader.Read())
				{
					dtbl.Rows.Add(new object[] {
												Convert.ToInt32(sqlReader["WSDtlID"]),
												Convert.ToInt32(sqlReader["ClientID"]),
												Convert.ToInt32(sqlReader["JobID"]),
												Convert.ToInt32(sqlReader["JobCategoryID"]),
												Convert.ToInt32(sqlReader["StaffID"]),
												Convert.ToInt32(sqlReader["GradeID"]),
												Convert.ToString(sqlReader["UseDate"]),
												Convert.ToInt32(sqlReader["AnalID"]),
												Convert.ToInt32(sqlReader["ActivityID"]),
												SetDateTimeValue(sqlReader["PlanStartDate"])
											});
				}
				sqlReader.Close();			

				boolFetch=true;
				intPrevStaffID=0;
				intPrevGradeID=0;
				intPrevWIPAnalysisID=0;
				intPrevActivityID=0;

				foreach(DataRow dr in dtbl.Rows)
				{
					// The shared properties are loaded from each row, so after the call they hold
					// the last line's values.
					WorkScheduleDtlID=Convert.ToInt32(dr["WSDtlID"]);
					ClientID=Convert.ToInt32(dr["ClientID"]);
					JobID=Convert.ToInt32(dr["JobID"]);
					intJobCategoryID=Convert.ToInt32(dr["JobCategoryID"]);
					StaffID=Convert.ToInt32(dr["StaffID"]);
					GradeID=Convert.ToInt32(dr["GradeID"]);
					UseDate=Convert.ToString(dr["UseDate"]);
					WIPAnalysisID=Convert.ToInt32(dr["AnalID"]);
					ActivityID=Convert.ToInt32(dr["ActivityID"]);
					dtPlanStartDate=Convert.ToDateTime(dr["PlanStartDate"]);
					// With UseActivity "Yes" the activity key is cleared, so neither the next-line
					// search nor the posting sum filters by activity.
					if(UseActivity=="Yes") ActivityID=0;

					// Finds the earliest later plan start among lines of the schedule that match
					// this line's nonzero keys. It becomes the exclusive upper bound for this
					// line's postings.
					strSQL = "SELECT PlanStartDate FROM WorkScheduleDtl where WorkScheduleID=@WorkScheduleID and PlanStartDate > @PlanStartDate ";
					if(StaffID>0) strSQL = strSQL + "and StaffID =@StaffID ";
					if(GradeID>0) strSQL = strSQL + "and GradeID =@GradeID ";
					if(WIPAnalysisID > 0) strSQL = strSQL + "and AnalID =@AnalID ";
					if(ActivityID > 0) strSQL = strSQL + "and ActivityID =@ActivityID ";
					strSQL = strSQL + "ORDER BY PlanStartDate ";
					sqlComm.Parameters.Clear();
					sqlComm.CommandText=strSQL;
					sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID", SqlDbType.Int));
					sqlComm.Parameters["@WorkScheduleID"].Value = WorkScheduleID;
					sqlComm.Parameters.Add(new SqlParameter("@PlanStartDate", SqlDbType.DateTime));
					// A line with no date searches from the smallest value SQL Server's datetime
					// accepts, because DateTime.MinValue lies below that range.
					if(dtPlanStartDate == Convert.ToDateTime(null))
					{
						sqlComm.Parameters["@PlanStartDate"].Value = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
					}
					else
					{
						sqlComm.Parameters["@PlanStartDate"].Value = dtPlanStartDate;
					}
					if(StaffID>0)
					{
						sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
						sqlComm.Parameters["@StaffID"].Value = StaffID;
					}
					if(GradeID>0) 
					{
						sqlComm.Parameters.Add(new SqlParameter("@GradeID", SqlDbType.Int));
						sqlComm.Parameters["@GradeID"].Value = GradeID;
					}
					if(WIPAnalysisID > 0) 
					{
						sqlComm.Parameters.Add(new SqlParameter("@AnalID", SqlDbType.Int));
						sqlComm.Parameters["@AnalID"].Value = WIPAnalysisID;
					}
					if(ActivityID > 0) 
					{
						sqlComm.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
						sqlComm.Parameters["@ActivityID"].Value = ActivityID;
					}

					sqlReader = sqlComm.ExecuteReader();
					dtPlanNextStartDate = Convert.ToDateTime(null);
					if(sqlReader.Read())
					{
						if(sqlReader["PlanStartDate"] != System.DBNull.Value)
						{
							dtPlanNextStartDate = Convert.ToDateTime(sqlReader["PlanStartDate"]);
						}
					}
					sqlReader.Close();

					// The first line of each key group has its lower bound removed, so postings
					// dated before its plan start still count toward it. For example, lines
					// starting on days 10 and 20 get the postings before day 20 and those from day
					// 20 onward, respectively.
					if(StaffID != intPrevStaffID 
						|| GradeID != intPrevGradeID 
						|| WIPAnalysisID != intPrevWIPAnalysisID
						|| ActivityID != intPrevActivityID)
					{
						boolFetch=true;
					}
					intPrevStaffID=StaffID;
					intPrevGradeID=GradeID;
					intPrevWIPAnalysisID=WIPAnalysisID;
					intPrevActivityID=ActivityID;
					if(boolFetch) dtPlanStartDate=Convert.ToDateTime(null);
					boolFetch=false;

					// Without GROUP BY the aggregate always returns one row, with NULLs when no
					// posting matches; the NULL start date below marks that case.
					strSQL = "SELECT min(W.TranDate) ActStartDate, max(W.TranDate) ActFinishDate, ";
					strSQL = strSQL + "sum(W.Units) ActualUnits,sum(W.NetAmount) as Amount FROM WIP W ";
					// When the schedule has no job but has a job category, postings are matched
					// through the JOB table's category.
					if(JobID<=0 && intJobCategoryID>0)
					{
						strSQL = strSQL + "LEFT OUTER JOIN JOB J ON W.JOBID = J.ID ";
					}
					// For a grade-level line without staff, postings are matched through the
					// poster's grade in Staff.
					if(StaffID<=0 && GradeID>0)
					{
						strSQL = strSQL + "LEFT OUTER JOIN Staff S ON W.StaffID = S.ID ";
					}
					strSQL = strSQL + "WHERE W.TranType = 'TIME' AND W.CLientID = @ClientID ";
					strSQL = strSQL + "AND YearFlag = 'C' ";
					if(WIPAnalysisID>0) strSQL = strSQL + "AND W.WIPDrID = @AnalID ";
					if(ActivityID>0) strSQL = strSQL + "AND W.ActivityID = @ActivityID ";
					if(JobID>0)
					{
						strSQL = strSQL + "AND W.JobID = @JobID ";
					}
					else if(intJobCategoryID>0)
					{
						strSQL = strSQL + "AND J.CategoryID = @CategoryID ";
					}
					if(StaffID>0)
					{
						strSQL = strSQL + "AND W.StaffID = @StaffID ";
					}
					else if(GradeID>0)
					{
						strSQL = strSQL + "AND S.GradeID = @GradeID ";
					}
					if(dtPlanStartDate!=Convert.ToDateTime(null)) strSQL = strSQL + "AND W.Trandate >= @PlanStartDt ";
					if(dtPlanNextStartDate!=Convert.ToDateTime(null)) strSQL = strSQL + "AND W.Trandate < @NextPlanStartDt ";

					sqlComm.Parameters.Clear();
					sqlComm.CommandText=strSQL;
					sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
					sqlComm.Parameters["@ClientID"].Value = ClientID;
					if(WIPAnalysisID>0) 
					{
						sqlComm.Parameters.Add(new SqlParameter("@AnalID", SqlDbType.Int));
						sqlComm.Parameters["@AnalID"].Value = WIPAnalysisID;
					}
					if(ActivityID>0) 
					{
						sqlComm.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
						sqlComm.Parameters["@ActivityID"].Value = ActivityID;
					}
					if(JobID>0)
					{
						sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
						sqlComm.Parameters["@JobID"].Value = JobID;
					}
					else if(intJobCategoryID>0)
					{
						sqlComm.Parameters.Add(new SqlParameter("@CategoryID", SqlDbType.Int));
						sqlComm.Parameters["@CategoryID"].Value = intJobCategoryID;
					}
					if(StaffID>0)
					{
						sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
						sqlComm.Parameters["@StaffID"].Value = StaffID;
					}
					else if(GradeID>0)
					{
						sqlComm.Parameters.Add(new SqlParameter("@GradeID", SqlDbType.Int));
						sqlComm.Parameters["@GradeID"].Value = GradeID;
					}
					if(dtPlanStartDate!=Convert.ToDateTime(null)) 
					{
						sqlComm.Parameters.Add(new SqlParameter("@PlanStartDt", SqlDbType.DateTime));
						sqlComm.Parameters["@PlanStartDt"].Value = dtPlanStartDate;
					}
					if(dtPlanNextStartDate!=Convert.ToDateTime(null)) 
					{
						sqlComm.Parameters.Add(new SqlParameter("@NextPlanStartDt", SqlDbType.DateTime));
						sqlComm.Parameters["@NextPlanStartDt"].Value = dtPlanNextStartDate;
					}

					sqlReader = sqlComm.ExecuteReader();
					if(sqlReader.Read())
					{
						dblUnits=0;
						if(sqlReader["ActStartDate"] != System.DBNull.Value)
						{
							dtActStartDate=Convert.ToDateTime(sqlReader["ActStartDate"]);
							dtActFinishDate=Convert.ToDateTime(sqlReader["ActFinishDate"]);
							if(sqlReader["ActualUnits"]!=System.DBNull.Value)
							{
								dblUnits=Convert.ToDouble(sqlReader["ActualUnits"]);
							}
							if(sqlReader["Amount"]!=System.DBNull.Value)
							{
								dblAmount=Convert.ToDouble(sqlReader["Amount"]);
							}
							sqlReader.Close();

							// Actual dates are written back only for lines with UseDate "Yes";
							// units and WIP value are always written.
							if(UseDate=="Yes")
							{
								strSQL = "UPDATE WorkScheduleDtl Set ActStartDate = @ActStartDate, ";
								strSQL = strSQL + "ActFinishDate = @ActFinishDate, ActTotUnits = @ActTotUnits,ActWIPValue=@ActWIPValue, ";
							}
							else
							{
								strSQL = "UPDATE WorkScheduleDtl Set ActTotUnits = @ActTotUnits,ActWIPValue=@ActWIPValue, ";
							}
							// EstmToComplete becomes planned minus actual units; for example, 40
							// planned and 25 actual leave 15.
							strSQL = strSQL + "EstmToComplete = PlanTotUnits - @ActTotUnits  ";
							strSQL = strSQL + "WHERE ID = @ID ";
			
							sqlComm.Parameters.Clear();
							sqlComm.CommandText=strSQL;
							sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
							sqlComm.Parameters["@ID"].Value = WorkScheduleDtlID;
							if(UseDate=="Yes")
							{
								sqlComm.Parameters.Add(new SqlParameter("@ActStartDate",SqlDbType.DateTime));
								sqlComm.Parameters["@ActStartDate"].Value=dtActStartDate;
								sqlComm.Parameters.Add(new SqlParameter("@ActFinishDate",SqlDbType.DateTime));
								sqlComm.Parameters["@ActFinishDate"].Value=dtActFinishDate;
							}
							sqlComm.Parameters.Add(new SqlParameter("@ActTotUnits",SqlDbType.Float));
							sqlComm.Parameters["@ActTotUnits"].Value=dblUnits;
							sqlComm.Parameters.Add(new SqlParameter("@ActWIPValue",SqlDbType.Float));
							sqlComm.Parameters["@ActWIPValue"].Value=dblAmount;
							sqlComm.ExecuteNonQuery();

							// Variance runs after the previous update, so it reads the new
							// ActTotUnits and EstmToComplete. The CASE avoids dividing by zero
							// when no units were planned.
							strSQL = "UPDATE WorkScheduleDtl Set Variance = CASE WHEN PlanTotUnits = 0 THEN 0 ELSE ((PlanTotUnits - (ActTotUnits + EstmToComplete))/PlanTotUnits)*100 END  ";
							strSQL = strSQL + "WHERE ID = @ID ";
							sqlComm.Parameters.Clear();
							sqlComm.CommandText=strSQL;
							sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
							sqlComm.Parameters["@ID"].Value = WorkScheduleDtlID;
							sqlComm.ExecuteNonQuery();
						}
						else
						{
							sqlReader.Close();

							// With no matching postings the line's actuals are reset, and its
							// whole plan is again counted as left to complete.
							strSQL = "UPDATE WorkScheduleDtl Set ActStartDate = null, ";
							strSQL = strSQL + "ActFinishDate = null, ActTotUnits = 0,ActWIPValue=0, ";
							strSQL = strSQL + "EstmToComplete = PlanTotUnits,Variance=0 ";
							strSQL = strSQL + "WHERE ID = @ID ";
			
							sqlComm.Parameters.Clear();
							sqlComm.CommandText=strSQL;
							sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
							sqlComm.Parameters["@ID"].Value = WorkScheduleDtlID;
							sqlComm.ExecuteNonQuery();
						}
					}
					if(!sqlReader.IsClosed)
					{
						sqlReader.Close();
					}
				}

				// The command's transaction is the one begun above, so this commits every line's
				// updates together.
				sqlComm.Transaction.Commit();
				sqlReader.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				dtbl.Dispose();
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(Exception err)
			{	
				// Only the message is kept here, whereas the other methods store the full
				// exception text.
				ErrorMsg=err.Message;
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlReader != null && !sqlReader.IsClosed)
				{
					sqlReader.Close();
				}
				if(sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				if(sqlComm != null) sqlComm.Dispose();
				if(dtbl != null) dtbl.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/// <summary>
		/// Converts a value to double, returning 0 for DBNull or anything that cannot be converted
		/// instead of throwing.
		/// </summary>
		private double SetDoubleValue(Object Val)
		{
			double dblRet=0;
			try
			{
				dblRet=Convert.ToDouble(Val);
			}
			catch
			{}
			return(dblRet);
		}
		/// <summary>
		/// Returns the year-1 date, which equals DateTime.MinValue and so the "no date" marker,
		/// when the value is DBNull or not a date.
		/// </summary>
		private DateTime SetDateTimeValue(Object Val)
		{
			DateTime dtRet=new DateTime(1,1,1);
			try
			{
				dtRet=Convert.ToDateTime(Val);
			}
			catch
			{}
			return(dtRet);
		}
		/// <summary>
		/// Follows the same pattern for integers, returning 0 on failure.
		/// </summary>
		private int SetIntegerValue(Object Val)
		{
			int intRet=0;
			try
			{
				intRet=Convert.ToInt32(Val);
			}
			catch
			{}
			return(intRet);
		}

		public int WorkScheduleID
		{
			get{return intWorkSchID;}
			set{intWorkSchID = value;}
		}
		public int WorkScheduleDtlID
		{
			get{return intWorkSchDtlID;}
			set{intWorkSchDtlID = value;}
		}
		public string TaskDesc
		{
			get{return strTaskDesc;}
			set{strTaskDesc = value;}
		}
		public int ClientID
		{
			get{return intClientID;}
			set{intClientID = value;}
		}
		public int JobID
		{
			get{return intJobID;}
			set{intJobID = value;}
		}
		public int StaffID
		{
			get{return intStaffID;}
			set{intStaffID = value;}
		}
		public string StaffCode
		{
			get{return strStaffCode;}
			set{strStaffCode = value;}
		}
		public string StaffName
		{
			get{return strStaffName;}
			set{strStaffName = value;}
		}
		public int GradeID
		{
			get{return intGradeID;}
			set{intGradeID = value;}
		}
		public string GradeDesc
		{
			get{return strGradeDesc;}
			set{strGradeDesc = value;}
		}
		public int WIPAnalysisID
		{
			get{return intWIPAnalID;}
			set{intWIPAnalID = value;}
		}
		public string WIPAnalysisCode
		{
			get{return strWIPAnalCode;}
			set{strWIPAnalCode = value;}
		}
		public string WIPAnalysisDesc
		{
			get{return strWIPAnalDesc;}
			set{strWIPAnalDesc = value;}
		}
		public int ActivityID
		{
			get{return intActivityID;}
			set{intActivityID = value;}
		}
		public string ActivityCode
		{
			get{return strActivityCode;}
			set{strActivityCode = value;}
		}
		public string ActivityDesc
		{
			get{return strActivityDesc;}
			set{strActivityDesc = value;}
		}
		public DateTime PlanStartDate
		{
			get{return dtPlanStartDate;}
			set{dtPlanStartDate = value;}
		}
		public DateTime PlanFinishDate
		{
			get{return dtPlanFinishDate;}
			set{dtPlanFinishDate = value;}
		}
		public double PlanUnit
		{
			get{return dblPlanUnit;}
			set{dblPlanUnit = value;}
		}
		public DateTime ActualStartDate
		{
			get{return dtActStartDate;}
			set{dtActStartDate = value;}
		}
		public DateTime ActualFinishDate
		{
			get{return dtActFinishDate;}
			set{dtActFinishDate = value;}
		}
		public double ActualUnit
		{
			get{return dblActUnit;}
			set{dblActUnit = value;}
		}
		public double ActualWIPValue
		{
			get{return dblActWIPValue;}
			set{dblActWIPValue = value;}
		}
		public int ChargeOutRate
		{
			get{return intChargeOutRate;}
			set{intChargeOutRate = value;}
		}
		public double RateAmt
		{
			get{return dblRateAmt;}
			set{dblRateAmt = value;}
		}
		public double Amount
		{
			get{return dblAmount;}
			set{dblAmount = value;}
		}
		public double EstimateToComplete
		{
			get{return dblEstmToComp;}
			set{dblEstmToComp = value;}
		}
		public double Variance
		{
			get{return dblVariance;}
			set{dblVariance = value;}
		}
		public string Narration
		{
			get{return strNarr;}
			set{strNarr = value;}
		}
		public string DraftActual
		{
			get{return strDraftActual;}
			set{strDraftActual = value;}
		}
		public string UseDate
		{
			get{return strUseDate;}
			set{strUseDate = value;}
		}
		public int UserID
		{
			get{return intUserID;}
			set{intUserID = value;}
		}
		/// <summary>
		/// Backed by the sqlConn field, which the data methods also use directly; both names refer
		/// to the same connection.
		/// </summary>
		public SqlConnection Connection
		{
			get{return sqlConn;}
			set{sqlConn = value;}
		}
		public string ErrorMsg
		{
			get{return strErrMsg;}
			set{strErrMsg = value;}
		}
		public string UseActivity
		{
			get{return strUseActivity;}
			set{strUseActivity = value;}
		}
		/// <summary>
		/// Reports whether GetLastYearData finds any posting for the client and PrevYearJobID. It
		/// leaves ClientID and JobID set to those values. It returns false both when no row exists
		/// and when the query fails, since a null reader from a failed query throws on Read and is
		/// caught here.
		/// </summary>
		public bool IsLastYearDataExist(string PlanType, double IncInWIPPercent, double IncInFeesPercent, int ClientID, int PrevYearJobID, DateTime StartDate, int DepartmentID, int PartnerID, int ManagerID)
		{
			bool boolFlag=false;

			Cursor.Current = Cursors.WaitCursor;

			this.ClientID=ClientID;
			JobID=PrevYearJobID;
			
			try
			{
				SqlDataReader sqlReader = GetLastYearData(PlanType,ClientID,PrevYearJobID);

				if(sqlReader.Read())
				{
					boolFlag=true;
				}

				sqlReader.Close();
				return boolFlag;
			}
			catch(Exception err)
			{
				ErrorMsg=err.ToString();
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
	}
}
