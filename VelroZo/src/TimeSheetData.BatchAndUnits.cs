using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// The batch, staff and review fields of the time sheet and the unit and batch helpers
	/// that the time manager uses.
	/// </summary>
	public partial class TimeSheetData
	{
		#region Private Variables
		private int intBatchID;
		private int intStaffID;
		private int intYrPrefix;
		private string strDefaultCostCode = "";
		private string strErrMsg = "";
		#endregion

		#region Properties
		public int BatchID
		{
			get { return intBatchID; }
			set { intBatchID = value; }
		}
		public int StaffID
		{
			get { return intStaffID; }
			set { intStaffID = value; }
		}
		public int YrPrefix
		{
			get { return intYrPrefix; }
			set { intYrPrefix = value; }
		}
		public string DefaultCostCode
		{
			get { return strDefaultCostCode; }
			set { strDefaultCostCode = value; }
		}
		public string ErrorMsg
		{
			get { return strErrMsg; }
			set { strErrMsg = value; }
		}
		public SqlConnection Connection { get; set; }
		public string TimeUnitType { get; set; } = "";
		public string Reviewed { get; set; } = "";
		public int ReviewedBy { get; set; }
		public DateTime ReviewedOn { get; set; }
		#endregion

		#region Units
		/// <summary>
		/// The sum of two unit values; in "Hours and Minutes" the minutes after the point are
		/// added as minutes, e.g. 1.45 + 0.30 gives 2.15.
		/// </summary>
		private double AddUnits(double dblUnits1, double dblUnits2)
		{
			if (TimeUnitType == "Hours and Minutes")
				return ConvertToHoursMinutes(ConvertToDecimalHours(dblUnits1) + ConvertToDecimalHours(dblUnits2));
			return dblUnits1 + dblUnits2;
		}

		/// <summary>
		/// Hours and minutes (1.30) as decimal hours (1.5); the sign is kept.
		/// </summary>
		private double ConvertToDecimalHours(double dblTime)
		{
			if (dblTime == 0) return 0;
			double dblHours = Math.Floor(Math.Abs(dblTime));
			double dblMinutes = Convert.ToDouble((Math.Abs(dblTime) - dblHours).ToString("f"));
			dblHours += (dblMinutes / 60) * 100;
			return (dblTime < 0) ? -dblHours : dblHours;
		}

		/// <summary>
		/// Decimal hours (1.5) as hours and minutes (1.30), rounded to 2 places; the sign is kept.
		/// </summary>
		private double ConvertToHoursMinutes(double dblTime)
		{
			if (dblTime == 0) return 0;
			double dblHours = Math.Floor(Math.Abs(dblTime));
			double dblMinutes = Convert.ToDouble((Math.Abs(dblTime) - dblHours).ToString("f"));
			dblHours += (dblMinutes / 100) * 60;
			return Math.Round((dblTime < 0) ? -dblHours : dblHours, 2);
		}
		#endregion

		#region Batch
		/// <summary>
		/// True when the staff member has time entries in the batch of that year.
		/// </summary>
		public bool IsBatchExist(int mStaffID, int mYrPrefix, int mBatchID)
		{
			SqlCommand comm = new SqlCommand("SELECT COUNT(*) FROM WIP WHERE STAFFID = @STAFFID AND YRPREFIX = @YRPREFIX AND BATCHID = @BATCHID AND TRANTYPE = 'Time'", this.Connection);
			comm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int)).Value = mStaffID;
			comm.Parameters.Add(new SqlParameter("@YRPREFIX", SqlDbType.Int)).Value = mYrPrefix;
			comm.Parameters.Add(new SqlParameter("@BATCHID", SqlDbType.Int)).Value = mBatchID;
			return ExecuteCount(comm) > 0;
		}

		/// <summary>
		/// The number of time entries of the staff member in the batch that are not passed yet.
		/// </summary>
		public int CountUnPass(int mBatchID, int mYrPrefix, string strYearFlag, int mStaffID)
		{
			SqlCommand comm = new SqlCommand("SELECT COUNT(*) FROM WIP WHERE STAFFID = @STAFFID AND YRPREFIX = @YRPREFIX AND BATCHID = @BATCHID AND YEARFLAG = @YEARFLAG AND TRANTYPE = 'Time' AND (PASSED IS NULL OR PASSED <> 'Yes')", this.Connection);
			comm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int)).Value = mStaffID;
			comm.Parameters.Add(new SqlParameter("@YRPREFIX", SqlDbType.Int)).Value = mYrPrefix;
			comm.Parameters.Add(new SqlParameter("@BATCHID", SqlDbType.Int)).Value = mBatchID;
			comm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar)).Value = strYearFlag;
			return ExecuteCount(comm);
		}

		/// <summary>
		/// The code of the job's cost centre, or "" when the job has none.
		/// </summary>
		public string GetCostCentreCode(int intJobID)
		{
			SqlConnection conn = new SqlConnection(this.Connection.ConnectionString);
			SqlCommand comm = new SqlCommand("SELECT CC.CODE FROM JOB J INNER JOIN COSTCENTRE CC ON J.COSTCENTREID = CC.ID WHERE J.ID = @ID", conn);
			comm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int)).Value = intJobID;
			try
			{
				conn.Open();
				object objCode = comm.ExecuteScalar();
				return (objCode == null || objCode == DBNull.Value) ? "" : objCode.ToString().Trim();
			}
			catch (SqlException SQLexc)
			{
				strErrMsg = SQLexc.Message;
				return "";
			}
			finally
			{
				comm.Dispose();
				conn.Close();
			}
		}

		private int ExecuteCount(SqlCommand comm)
		{
			bool boolOpened = false;
			try
			{
				if (comm.Connection.State != ConnectionState.Open)
				{
					comm.Connection.Open();
					boolOpened = true;
				}
				return Convert.ToInt32(comm.ExecuteScalar());
			}
			catch (SqlException SQLexc)
			{
				strErrMsg = SQLexc.Message;
				return 0;
			}
			finally
			{
				comm.Dispose();
				if (boolOpened) comm.Connection.Close();
			}
		}
		#endregion

	}
}
