using System;

namespace VelroZo
{
	/// <summary>
	/// The cheque, user and year properties of the payment and its rounding helper.
	/// </summary>
	public partial class Payment
	{
		#region Properties
		public string ChequeNo
		{
			get { return strChequeNo; }
			set { strChequeNo = value; }
		}

		public bool RelateUser
		{
			get { return boolRelateUser; }
			set { boolRelateUser = value; }
		}

		public int UserID
		{
			get { return intUserID; }
			set { intUserID = value; }
		}

		public string YearFlag
		{
			get { return strYearFlag; }
			set { strYearFlag = value; }
		}
		#endregion

		/// <summary>
		/// The value rounded to intDigit places, halves away from zero (2.675 gives 2.68).
		/// </summary>
		private double Round(double dblVal, int intDigit)
		{
			double Val = Convert.ToDouble(Convert.ToString(dblVal * Math.Pow(10, intDigit)));
			Val = Math.Sign(Val) * Math.Abs(Math.Floor(Val + 0.5));
			return Val / Math.Pow(10, intDigit);
		}
	}
}
