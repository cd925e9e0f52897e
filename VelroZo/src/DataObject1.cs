using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// Base of the data classes that keep their connection, command, reader and transaction in
	/// fields (Communication): the shared fields, the error text and the parameter helpers.
	/// </summary>
	public class DataObject1
	{
		#region Private Variables
		protected SqlConnection objConnection;
		protected SqlCommand objCommand;
		protected SqlDataReader objReader;
		protected SqlTransaction objTransaction;
		protected string strSQL = "";
		protected string strErrMsg = "";
		protected string strErrType = "";
		// Grid columns the caller has chosen; the grid queries select only these.
		protected ArrayList arrColumns = new ArrayList();
		// The "no date" value: AddDateParameter writes it as NULL.
		protected DateTime dtNull = new DateTime(1, 1, 1);
		#endregion

		#region Properties
		public SqlConnection Connection
		{
			get { return objConnection; }
			set { objConnection = value; }
		}

		public string ErrorMsg
		{
			get { return strErrMsg; }
			set { strErrMsg = value; }
		}

		public string ErrorType
		{
			get { return strErrType; }
			set { strErrType = value; }
		}

		public ArrayList Columns
		{
			get { return arrColumns; }
			set { arrColumns = value; }
		}
		#endregion

		#region Parameter helpers
		//Method to Add a Date Parameter: a date in year 1 (dtNull) is sent as NULL
		protected void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1) ? dtValue : System.Convert.DBNull;
		}

		//Method to Add a Char Parameter: null is sent as an empty string
		protected void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
			objCmd.Parameters[strParameterName].Value = (strValue == null) ? "" : strValue.Trim();
		}

		//Method to Add a Text Parameter
		protected void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
			objCmd.Parameters[strParameterName].Value = (strValue == null) ? "" : strValue.Trim();
		}

		//Method to Add a Integer Parameter
		protected void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}

		//Method to Add a Float Parameter
		protected void AddFloatParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}

		/// <summary>
		/// The value cut to the column width intMaxLength; null gives "".
		/// </summary>
		protected string GetFieldValue(string strValue, int intMaxLength)
		{
			if (strValue == null)
				return "";
			return (strValue.Length > intMaxLength) ? strValue.Substring(0, intMaxLength) : strValue;
		}
		#endregion
	}
}
