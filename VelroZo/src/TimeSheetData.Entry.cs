using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// One time sheet entry (a Time row of WIP) and the batch it belongs to: the fields the time sheet screens fill,
	/// its insert, update and delete, the batch header and totals, the staff member's rates and defaults, and the
	/// batch and client locks.
	/// </summary>
	public partial class TimeSheetData
	{
		#region Properties
		public int ID { get; set; }
		public DateTime TranDate { get; set; }
		public int ClientID { get; set; }
		public int JobID { get; set; }
		public int CostID { get; set; }
		public int WIPDrID { get; set; }
		public int WIPCrID { get; set; }
		public int ActivityID { get; set; }
		public double Units { get; set; }
		public double CostUnits { get; set; }
		public int RateID { get; set; }
		public double Rate { get; set; }
		public double GrossAmount { get; set; }
		public double NetAmount { get; set; }
		public string Passed { get; set; } = "No";
		public string Narration { get; set; } = "";
		public string RefNo { get; set; } = "";
		public DateTime PostDate { get; set; }
		public DateTime BatchDate { get; set; }
		public string BatchNo { get; set; } = "";
		public double AccUnits { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime FinishTime { get; set; }
		public int LogonUser { get; set; }
		public SqlConnection BrowseConnection { get; set; }
		/// <summary>"Staff" or "Grade": where the staff member's charge-out rates are kept (Staff.UseGradeRate).</summary>
		public string RateSource { get; set; } = "";
		public int GradeID { get; set; }
		public double Total { get; set; }
		public double Chargeable { get; set; }
		public double NonChargeable { get; set; }
		public double OverTime { get; set; }
		/// <summary>The year flag of the row: "C" current year, "L" last year.</summary>
		public string sYearFlag { get; set; } = "C";
		/// <summary>The grid row the entry came from.</summary>
		public int RowIndex { get; set; }
		/// <summary>The IDs of the rows a multi-day line was saved as, comma separated.</summary>
		public string strMultyLineID = "";
		#endregion

		#region Helpers
		/// <summary>
		/// Runs one command on a connection of its own (the shared one may still hold an open reader).
		/// </summary>
		private T Run<T>(string strSQL, object[] arrNameValue, Func<SqlCommand, T> fnRun)
		{
			using (SqlConnection sqlConn = new SqlConnection(this.Connection.ConnectionString))
			using (SqlCommand comm = new SqlCommand(strSQL, sqlConn))
			{
				for (int i = 0; i < arrNameValue.Length; i += 2)
					comm.Parameters.AddWithValue((string)arrNameValue[i], arrNameValue[i + 1] ?? DBNull.Value);
				sqlConn.Open();
				return fnRun(comm);
			}
		}

		private object Scalar(string strSQL, params object[] arrNameValue)
		{
			object obj = Run(strSQL, arrNameValue, comm => comm.ExecuteScalar());
			return obj == DBNull.Value ? null : obj;
		}

		private bool Execute(string strSQL, params object[] arrNameValue)
		{
			try
			{
				return Run(strSQL, arrNameValue, comm => comm.ExecuteNonQuery() >= 0);
			}
			catch (SqlException SQLexc)
			{
				strErrMsg = SQLexc.Message;
				return false;
			}
		}

		private DataTable Fill(string strSQL, params object[] arrNameValue)
		{
			DataTable dt = new DataTable();
			Run(strSQL, arrNameValue, comm => new SqlDataAdapter(comm).Fill(dt));
			return dt;
		}

		private static object DateOrNull(DateTime dt)
		{
			return dt == DateTime.MinValue ? DBNull.Value : dt;
		}

		private object[] EntryParameters()
		{
			return new object[] { "@ID", ID, "@BatchID", BatchID, "@StaffID", StaffID, "@YrPrefix", YrPrefix, "@TranDate", DateOrNull(TranDate),
				"@ClientID", ClientID, "@JobID", JobID, "@CostCentreID", CostID, "@WIPDrID", WIPDrID, "@WIPCrID", WIPCrID, "@ActivityID", ActivityID,
				"@Units", Units, "@CostUnits", CostUnits, "@RateID", RateID, "@Rate", Rate, "@GrossAmount", GrossAmount, "@NetAmount", NetAmount,
				"@Passed", Passed, "@Narration", Narration, "@RefNo", RefNo, "@PostDate", DateOrNull(PostDate), "@BatchDate", DateOrNull(BatchDate),
				"@BatchNo", BatchNo, "@AccUnits", AccUnits, "@StartTime", DateOrNull(StartTime), "@FinishTime", DateOrNull(FinishTime),
				"@YearFlag", sYearFlag, "@User", LogonUser, "@Now", DateTime.Now };
		}
		#endregion

		#region Entries
		/// <summary>
		/// Writes the entry as a new Time row of WIP (its balance the gross amount) and keeps its new ID.
		/// </summary>
		public bool InsertData()
		{
			try
			{
				// The cost rate and amount come from the staff member's rate set; an entry is posted at the rate of its RateID.
				if (RateSource == "") SetRateSource();
				double dblCostRate = GetCostRate();
				object objID = Scalar("INSERT INTO WIP (TranType, BatchID, StaffID, YrPrefix, TranDate, ClientID, JobID, CostCentreID, WIPDrID, WIPCrID, " +
					"ActivityID, Units, RateID, Rate, GrossAmount, NetAmount, Balance, Passed, Narration, RefNo, PostDate, BatchDate, BatchNo, AccUnits, " +
					"StartTime, FinishTime, CostRate, CostAmount, YearFlag, CreatedBy, CreatedOn) VALUES ('Time', @BatchID, @StaffID, @YrPrefix, @TranDate, " +
					"@ClientID, @JobID, @CostCentreID, @WIPDrID, @WIPCrID, @ActivityID, @Units, @RateID, @Rate, @GrossAmount, @NetAmount, @GrossAmount, @Passed, " +
					"@Narration, @RefNo, @PostDate, @BatchDate, @BatchNo, @AccUnits, @StartTime, @FinishTime, @CostRate, @CostAmount, @YearFlag, @User, @Now); " +
					"SELECT SCOPE_IDENTITY()", Append(EntryParameters(), "@CostRate", dblCostRate, "@CostAmount", dblCostRate * CostUnits));
				ID = Convert.ToInt32(objID);
				return true;
			}
			catch (SqlException SQLexc)
			{
				strErrMsg = SQLexc.Message;
				return false;
			}
		}

		private static object[] Append(object[] arr, params object[] arrMore)
		{
			object[] arrAll = new object[arr.Length + arrMore.Length];
			arr.CopyTo(arrAll, 0);
			arrMore.CopyTo(arrAll, arr.Length);
			return arrAll;
		}

		/// <summary>
		/// Writes the entry back over its WIP row (by ID).
		/// </summary>
		public bool UpdateData()
		{
			return Execute("UPDATE WIP SET TranDate = @TranDate, ClientID = @ClientID, JobID = @JobID, CostCentreID = @CostCentreID, WIPDrID = @WIPDrID, " +
				"WIPCrID = @WIPCrID, ActivityID = @ActivityID, Units = @Units, RateID = @RateID, Rate = @Rate, GrossAmount = @GrossAmount, " +
				"NetAmount = @NetAmount, Passed = @Passed, Narration = @Narration, RefNo = @RefNo, PostDate = @PostDate, BatchDate = @BatchDate, " +
				"BatchNo = @BatchNo, AccUnits = @AccUnits, StartTime = @StartTime, FinishTime = @FinishTime, LastChangedBy = @User, " +
				"LastChangedOn = @Now WHERE ID = @ID", EntryParameters());
		}

		/// <summary>
		/// Deletes the WIP row intID.
		/// </summary>
		public bool DeleteData(int intID)
		{
			return Execute("DELETE FROM WIP WHERE ID = @ID AND TranType = 'Time'", "@ID", intID);
		}

		/// <summary>
		/// The balance of the entry is its gross amount less what has been allocated of it.
		/// </summary>
		public void UpdateBalance()
		{
			Execute("UPDATE WIP SET Balance = GrossAmount - ISNULL(AllocAmount, 0) WHERE ID = @ID", "@ID", ID);
		}

		/// <summary>
		/// The staff, posting date, batch date, batch, reference and units of one entry (by ID).
		/// </summary>
		public DataTable FetchData()
		{
			return Fill("SELECT StaffID, PostDate, BatchDate, BatchNo, ISNULL(AccUnits, 0) AS AccUnits, RefNo FROM WIP WHERE ID = @ID", "@ID", ID);
		}

		/// <summary>
		/// The batch's rows for the grid, as FetchNewBatchDataForArchitect reads them; the Name column holds the job's
		/// name when time is posted by job, else the client's name.
		/// </summary>
		public DataTable FetchNewBatchData(string DateFormat, string YearFlag, string PostTimeByJob)
		{
			DataTable dt = FetchNewBatchDataForArchitect(DateFormat, YearFlag);
			if (dt == null || PostTimeByJob == "Yes") return dt;
			foreach (DataRow row in dt.Rows)
				row["Name"] = Convert.ToString(Scalar("SELECT N.Name FROM Client C INNER JOIN Name N ON C.NameID = N.ID WHERE C.Code = @Code", "@Code", row["ClientCode"].ToString()));
			return dt;
		}
		#endregion

		#region Batch
		/// <summary>
		/// Writes the batch header (posting and batch date, reference, accountable units, review) onto every row of the batch.
		/// </summary>
		public bool UpdateHeader(int mStaffID, int mBatchID, int mYrPrefix)
		{
			return Execute("UPDATE WIP SET PostDate = @PostDate, BatchDate = @BatchDate, RefNo = @RefNo, AccUnits = @AccUnits, Reviewed = @Reviewed, " +
				"ReviewedBy = @ReviewedBy, ReviewedOn = @ReviewedOn WHERE StaffID = @StaffID AND BatchID = @BatchID AND YrPrefix = @YrPrefix AND TranType = 'Time'",
				"@PostDate", DateOrNull(PostDate), "@BatchDate", DateOrNull(BatchDate), "@RefNo", RefNo, "@AccUnits", AccUnits, "@Reviewed", Reviewed,
				"@ReviewedBy", ReviewedBy, "@ReviewedOn", DateOrNull(ReviewedOn), "@StaffID", mStaffID, "@BatchID", mBatchID, "@YrPrefix", mYrPrefix);
		}

		/// <summary>
		/// Writes the batch's totals (Total, Chargeable, NonChargeable, OverTime) onto every row of the batch.
		/// </summary>
		public bool UpdatePassed(int mStaffID, int mBatchID, int mYrPrefix)
		{
			return Execute("UPDATE WIP SET BatchTotal = @Total, Chargeable = @Chargeable, NonChargeable = @NonChargeable, OverTime = @OverTime " +
				"WHERE StaffID = @StaffID AND BatchID = @BatchID AND YrPrefix = @YrPrefix AND TranType = 'Time'",
				"@Total", Total, "@Chargeable", Chargeable, "@NonChargeable", NonChargeable, "@OverTime", OverTime,
				"@StaffID", mStaffID, "@BatchID", mBatchID, "@YrPrefix", mYrPrefix);
		}

		/// <summary>
		/// One row: the batch's chargeable units, non-chargeable units and all units (by the Chargeable kind of each row's WIP code),
		/// added as the practice's time unit type (Settings.WIPTrType) adds them: in "Hours and Minutes" 2.30 + 1.45 gives 4.15.
		/// A batch without entries gives nulls.
		/// </summary>
		public DataTable GetTotal(int mStaffID, int mBatchID, int mYrPrefix)
		{
			DataTable dtEntries = Fill("SELECT T.Units, W.Chargeable FROM WIP T LEFT JOIN WIPAnalysis W ON T.WIPDrID = W.ID " +
				"WHERE T.StaffID = @StaffID AND T.BatchID = @BatchID AND T.YrPrefix = @YrPrefix AND T.TranType = 'Time'",
				"@StaffID", mStaffID, "@BatchID", mBatchID, "@YrPrefix", mYrPrefix);
			if (TimeUnitType == "") TimeUnitType = Convert.ToString(Scalar("SELECT TOP 1 WIPTrType FROM Settings"));
			DataTable dtTotal = new DataTable();
			dtTotal.Columns.Add("Chargeable", typeof(double));
			dtTotal.Columns.Add("NonChargeable", typeof(double));
			dtTotal.Columns.Add("Total", typeof(double));
			if (dtEntries.Rows.Count == 0)
			{
				dtTotal.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value);
				return dtTotal;
			}
			double dblChargeable = 0, dblNonChargeable = 0;
			foreach (DataRow dr in dtEntries.Rows)
			{
				double dblUnits = dr["Units"] == DBNull.Value ? 0 : Convert.ToDouble(dr["Units"]);
				if (Convert.ToString(dr["Chargeable"]) == "Chargeable")
					dblChargeable = AddUnits(dblChargeable, dblUnits);
				else
					dblNonChargeable = AddUnits(dblNonChargeable, dblUnits);
			}
			dtTotal.Rows.Add(dblChargeable, dblNonChargeable, AddUnits(dblChargeable, dblNonChargeable));
			return dtTotal;
		}

		/// <summary>
		/// The latest year prefix of the staff member's time, 0 when there is none.
		/// </summary>
		public int GetMaxYear(int mStaffID)
		{
			return Convert.ToInt32(Scalar("SELECT MAX(YrPrefix) FROM WIP WHERE StaffID = @StaffID AND TranType = 'Time'", "@StaffID", mStaffID) ?? 0);
		}

		/// <summary>
		/// The latest batch of the staff member's time in year prefix mYear, 0 when there is none.
		/// </summary>
		public int GetMaxBatch(int mStaffID, int mYear)
		{
			return Convert.ToInt32(Scalar("SELECT MAX(BatchID) FROM WIP WHERE StaffID = @StaffID AND YrPrefix = @YrPrefix AND TranType = 'Time'",
				"@StaffID", mStaffID, "@YrPrefix", mYear) ?? 0);
		}

		/// <summary>
		/// Locks the batch lock's counterpart for one record: the client (lock "CL") while its time entry is edited.
		/// </summary>
		public bool SetLock(int intClientID)
		{
			UserLock objLock = ClientLock(intClientID);
			bool boolLock = objLock.Insertlock();
			if (!boolLock) strErrMsg = objLock.ErrorMsg + "this Client";
			return boolLock;
		}

		public bool ReleaseLock(int intClientID)
		{
			return ClientLock(intClientID).Releaselock();
		}

		private UserLock ClientLock(int intClientID)
		{
			UserLock objLock = new UserLock();
			objLock.Connection = BrowseConnection ?? new SqlConnection(this.Connection.ConnectionString);
			objLock.UserID = LogonUser;
			objLock.LockCode = "CL";
			objLock.LockUNO = intClientID;
			return objLock;
		}

		/// <summary>
		/// Releases the time sheet lock ("TS" + staff + year prefix, the batch) that the time sheet screen set.
		/// </summary>
		public bool ReleaseLock()
		{
			UserLock objLock = new UserLock();
			objLock.Connection = BrowseConnection ?? new SqlConnection(this.Connection.ConnectionString);
			objLock.UserID = LogonUser;
			objLock.LockCode = "TS" + StaffID.ToString() + YrPrefix.ToString();
			objLock.LockUNO = BatchID;
			return objLock.Releaselock();
		}
		#endregion

		#region Rates
		/// <summary>
		/// Where the staff member's rates are kept: the grade's when Staff.UseGradeRate is "Yes", else the staff member's own.
		/// </summary>
		public void SetRateSource()
		{
			DataTable dt = Fill("SELECT UseGradeRate, GradeID FROM Staff WHERE ID = @ID", "@ID", StaffID);
			RateSource = "Staff";
			GradeID = 0;
			if (dt.Rows.Count == 0) return;
			if (dt.Rows[0]["GradeID"] != DBNull.Value) GradeID = Convert.ToInt32(dt.Rows[0]["GradeID"]);
			if (dt.Rows[0]["UseGradeRate"].ToString() == "Yes") RateSource = "Grade";
		}

		/// <summary>
		/// Rate RateID's charge ("Rate") or cost ("Cost") amount on the Staff or StaffGrade row intRefID. The row holds two
		/// sets: set 1 (Rate11 to Rate19) and set 2 (Rate21 to Rate29), which applies from its RateDate; an entry dated on
		/// or after RateDate is charged at set 2 unless boolPreviousRate asks for the set before it.
		/// </summary>
		private double GetRateColumn(string strRefType, int intRefID, string strKind, bool boolPreviousRate)
		{
			string strTable = strRefType == "Grade" ? "StaffGrade" : "Staff";
			DataTable dt = Fill("SELECT * FROM " + strTable + " WHERE ID = @ID", "@ID", intRefID);
			if (dt.Rows.Count == 0 || RateID < 1 || RateID > 9) return 0;
			DateTime dtDate = TranDate == DateTime.MinValue ? DateTime.Today : TranDate;
			bool boolNewSet = dt.Rows[0]["RateDate"] != DBNull.Value && dtDate >= Convert.ToDateTime(dt.Rows[0]["RateDate"]) && !boolPreviousRate;
			return RateColumn(dt, strKind + (boolNewSet ? "2" : "1") + RateID);
		}

		private double RateColumn(DataTable dt, string strColumn)
		{
			if (dt.Rows.Count == 0 || !dt.Columns.Contains(strColumn) || dt.Rows[0][strColumn] == DBNull.Value) return 0;
			double dblValue;
			return double.TryParse(dt.Rows[0][strColumn].ToString(), out dblValue) ? dblValue : 0;
		}

		/// <summary>
		/// The charge amount of rate RateID of the staff member or grade.
		/// </summary>
		public double GetStaffOrGradeRateAmout(string strRefType, int intRefID, bool boolPreviousRate)
		{
			return GetRateColumn(strRefType, intRefID, "Rate", boolPreviousRate);
		}

		/// <summary>
		/// The cost amount of rate RateID of the staff member or grade.
		/// </summary>
		public double GetStaffOrGradeCostRate(string strRefType, int intRefID)
		{
			return GetRateColumn(strRefType, intRefID, "Cost", false);
		}

		/// <summary>
		/// The charge amount of rate RateID of the entry's staff member, from where the rates are kept.
		/// </summary>
		public double GetRateAmout(bool boolPreviousRate)
		{
			if (RateSource == "") SetRateSource();
			return RateSource == "Grade" ? GetStaffOrGradeRateAmout("Grade", GradeID, boolPreviousRate) : GetStaffOrGradeRateAmout("Staff", StaffID, boolPreviousRate);
		}

		public double GetCostRate()
		{
			if (RateSource == "") SetRateSource();
			return RateSource == "Grade" ? GetStaffOrGradeCostRate("Grade", GradeID) : GetStaffOrGradeCostRate("Staff", StaffID);
		}

		/// <summary>
		/// The rate an entry is charged at: the job's agreed charge-out rate where the job has one, else the staff rate dblRate.
		/// </summary>
		public double CalculateRateAmount(int intClientID, int intWIPDrID, int intJobID, double dblRate)
		{
			object objAgreed = intJobID > 0 ? Scalar("SELECT AgreedChargeOutRate FROM Job WHERE ID = @ID AND ClientID = @ClientID", "@ID", intJobID, "@ClientID", intClientID) : null;
			double dblAgreed = objAgreed == null ? 0 : Convert.ToDouble(objAgreed);
			return dblAgreed > 0 ? dblAgreed : dblRate;
		}
		#endregion

		#region Staff defaults and codes
		/// <summary>
		/// The staff member's default chargeable and non-chargeable WIP codes and cost centre (IDs).
		/// </summary>
		public void GetStaffDefaults(int mStaffID, ref int intDefWIPID, ref int intDefNonChWIPID, ref int intDefCostCentreID)
		{
			DataTable dt = Fill("SELECT DefWIPID, DefNonChWIPID, CostCentreID FROM Staff WHERE ID = @ID", "@ID", mStaffID);
			if (dt.Rows.Count == 0) return;
			intDefWIPID = dt.Rows[0]["DefWIPID"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["DefWIPID"]);
			intDefNonChWIPID = dt.Rows[0]["DefNonChWIPID"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["DefNonChWIPID"]);
			intDefCostCentreID = dt.Rows[0]["CostCentreID"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["CostCentreID"]);
		}

		public string GetDefaultWIPCode(int mStaffID)
		{
			return Convert.ToString(Scalar("SELECT W.Code FROM Staff S INNER JOIN WIPAnalysis W ON S.DefWIPID = W.ID WHERE S.ID = @ID", "@ID", mStaffID));
		}

		public string GetDefaultNonWIPCode(int mStaffID)
		{
			return Convert.ToString(Scalar("SELECT W.Code FROM Staff S INNER JOIN WIPAnalysis W ON S.DefNonChWIPID = W.ID WHERE S.ID = @ID", "@ID", mStaffID));
		}

		/// <summary>
		/// The staff member's accountable units for each day (AccUnits1 Monday to AccUnits7 Sunday) and for the week
		/// (dblDefault); boolEntry is true when the staff member has no daily units of his own, so the practice's apply.
		/// </summary>
		public void GetStaffDailyAccountableunits(int mStaffID, ref bool boolEntry, ref double dblMon, ref double dblTue, ref double dblWed, ref double dblThu, ref double dblFri, ref double dblSat, ref double dblSun, ref double dblDefault)
		{
			DataTable dt = Fill("SELECT AccUnits, AccUnits1, AccUnits2, AccUnits3, AccUnits4, AccUnits5, AccUnits6, AccUnits7 FROM Staff WHERE ID = @ID", "@ID", mStaffID);
			dblDefault = RateColumn(dt, "AccUnits");
			dblMon = RateColumn(dt, "AccUnits1");
			dblTue = RateColumn(dt, "AccUnits2");
			dblWed = RateColumn(dt, "AccUnits3");
			dblThu = RateColumn(dt, "AccUnits4");
			dblFri = RateColumn(dt, "AccUnits5");
			dblSat = RateColumn(dt, "AccUnits6");
			dblSun = RateColumn(dt, "AccUnits7");
			boolEntry = dblMon + dblTue + dblWed + dblThu + dblFri + dblSat + dblSun == 0;
		}

		/// <summary>
		/// The code of the client's first job, "" when it has none.
		/// </summary>
		public string GetDefaultJobCode(int intClientID)
		{
			return Convert.ToString(Scalar("SELECT TOP 1 Code FROM Job WHERE ClientID = @ClientID ORDER BY ID", "@ClientID", intClientID));
		}

		/// <summary>
		/// The "code    name" text of the client's job strJobCode, "" when the client has no such job.
		/// </summary>
		public string GetJobString(string strClientCode, string strJobCode)
		{
			object obj = Scalar("SELECT J.Code + '    ' + J.Name FROM Job J INNER JOIN Client C ON J.ClientID = C.ID WHERE C.Code = @ClientCode AND J.Code = @JobCode",
				"@ClientCode", strClientCode, "@JobCode", strJobCode);
			return Convert.ToString(obj);
		}

		public bool IsJobforClient(string strClientCode, string strJobCode)
		{
			return GetJobString(strClientCode, strJobCode) != "";
		}

		/// <summary>
		/// Whether strCode is a Time WIP code of the chargeable kind (boolChargeable) or the non-chargeable one.
		/// </summary>
		public bool IsWIPChargeableTime(string strCode, bool boolChargeable)
		{
			return Scalar("SELECT ID FROM WIPAnalysis WHERE Code = @Code AND Type = 'Time' AND Chargeable = @Chargeable",
				"@Code", strCode, "@Chargeable", boolChargeable ? "Chargeable" : "Non-Chargeable") != null;
		}

		public bool IsWIPProductive(int intWIPID)
		{
			return Convert.ToString(Scalar("SELECT Productive FROM WIPAnalysis WHERE ID = @ID", "@ID", intWIPID)) == "Yes";
		}

		/// <summary>
		/// The amount allowed on the WIP code (AmtAllowed), 0 for no limit.
		/// </summary>
		public double GetWIPLimit(string strCode)
		{
			object obj = Scalar("SELECT AmtAllowed FROM WIPAnalysis WHERE Code = @Code", "@Code", strCode);
			return obj == null ? 0 : Convert.ToDouble(obj);
		}

		/// <summary>
		/// What has been allocated (billed) of the WIP row intID.
		/// </summary>
		public double GetWIPAllocAmount(int intID)
		{
			object obj = Scalar("SELECT AllocAmount FROM WIP WHERE ID = @ID", "@ID", intID);
			return obj == null ? 0 : Convert.ToDouble(obj);
		}
		#endregion
	}
}
