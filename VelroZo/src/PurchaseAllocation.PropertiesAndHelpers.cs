using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// The properties and number helpers of the purchase allocation.
	/// </summary>
	public partial class PurchaseAllocation
	{
		#region Properties
		public SqlConnection Connection
		{
			get { return sqlConn; }
			set { sqlConn = value; }
		}

		public string ErrorMsg
		{
			get { return strErrMsg; }
			set { strErrMsg = value; }
		}

		public int UserID
		{
			get { return intUserID; }
			set { intUserID = value; }
		}

		public int SupplierID
		{
			get { return intSupplierID; }
			set { intSupplierID = value; }
		}

		public bool RelateUser
		{
			get { return boolRelateUser; }
			set { boolRelateUser = value; }
		}
		#endregion

		#region Helpers
		/// <summary>
		/// The value rounded to intDigit places, halves away from zero (2.675 gives 2.68).
		/// </summary>
		private double Round(double dblVal, int intDigit)
		{
			double Val = Convert.ToDouble(Convert.ToString(dblVal * Math.Pow(10, intDigit)));
			Val = Math.Sign(Val) * Math.Abs(Math.Floor(Val + 0.5));
			return Val / Math.Pow(10, intDigit);
		}

		private double SetDoubleValue(object Val)
		{
			double dblVal = 0.0;
			try
			{
				dblVal = Convert.ToDouble(Val);
			}
			catch
			{
			}
			return dblVal;
		}

		/// <summary>
		/// The rate of the currency on the date; the document's own rate dblConversionRate when
		/// it has one, else the CURRENCYRATE row for the date, or 0 when there is none.
		/// </summary>
		private double GetCurrencyRate(int intCurrencyID, DateTime dt, double dblConversionRate)
		{
			if (dblConversionRate > 0)
				return dblConversionRate;
			SqlCommand comm = new SqlCommand("SELECT RATE FROM CURRENCYRATE WHERE CURRENCYID = @CURRID AND STARTDATE <= @DT AND FINISHDATE >= @DT", sqlConn);
			comm.Parameters.Add(new SqlParameter("@CURRID", SqlDbType.Int));
			comm.Parameters["@CURRID"].Value = intCurrencyID;
			comm.Parameters.Add(new SqlParameter("@DT", SqlDbType.DateTime));
			comm.Parameters["@DT"].Value = dt;
			if (sqlTran != null && boolInTran)
				comm.Transaction = sqlTran;
			try
			{
				if (sqlConn.State == ConnectionState.Closed)
					sqlConn.Open();
				return SetDoubleValue(comm.ExecuteScalar());
			}
			catch (SqlException SQLex)
			{
				strErrMsg = SQLex.Message;
				return 0;
			}
			finally
			{
				comm.Dispose();
			}
		}
		#endregion
	}
}
