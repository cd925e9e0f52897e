/*
 * Inserts one CostCentre row built from the Code, Description and VATnumber properties, over a
 * connection supplied through Connection. The connection is opened only when it is closed and is
 * always closed afterwards. On failure the exception message goes to ErrorMsg and InsertData
 * returns false.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace VelroZo
{
	/// <summary>
	/// A cost centre (table CostCentre).
	/// </summary>
	public class CostCentre
	{
		#region ( DECALARATIONS )

		private string strCode;
		private string strDescription;
		private string strVATnumber;
		private int intUserID;

		private SqlConnection sqlConn;
		private SqlCommand objSQlComm;

		private string strErrMsg;

		#endregion

		/// <summary>
		/// Every text field starts empty, so the insert binds empty strings rather than nulls
		/// unless a caller assigns null.
		/// </summary>
		public CostCentre()
		{
			strCode = "";
			strDescription = "";
			strVATnumber = "";
			intUserID = 0;
			strErrMsg = "";
		}

		#region ( INSERT )

		public bool InsertData()
		{
			try
			{
				// Unlike Contacts, an already open connection is used as it is, but the Close
				// below still ends it for the caller.
				if ( sqlConn.State == ConnectionState.Closed )
				{
					sqlConn.Open();
				}

				objSQlComm = new SqlCommand( "INSERT INTO CostCentre (Code, Description, VATnumber) VALUES (@Code, @Description, @VATnumber)", sqlConn );
				objSQlComm.Parameters.Add ( new SqlParameter ("@Code", SqlDbType.VarChar) );
				objSQlComm.Parameters.Add ( new SqlParameter ("@Description", SqlDbType.VarChar) );
				objSQlComm.Parameters.Add ( new SqlParameter ("@VATnumber", SqlDbType.VarChar) );
				objSQlComm.Parameters["@Code"].Value = Code;
				objSQlComm.Parameters["@Description"].Value = Description;
				objSQlComm.Parameters["@VATnumber"].Value = VATnumber;
				// Any database error raised by this statement is caught below and turned into a
				// false result.
				objSQlComm.ExecuteNonQuery();

				objSQlComm.Dispose();
				sqlConn.Close();
				return true;
			}
			catch (Exception err)
			{
				ErrorMsg = err.Message;
				sqlConn.Close();
				return false;
			}
		}

		#endregion

		#region ( PROPERTIES )

		public string Code
		{
			get{ return strCode; }
			set{ strCode = value; }
		}

		public string Description
		{
			get{ return strDescription; }
			set{ strDescription = value; }
		}

		public string VATnumber
		{
			get{ return strVATnumber; }
			set{ strVATnumber = value; }
		}

		public int UserID
		{
			get{ return intUserID; }
			set{ intUserID = value; }
		}

		public SqlConnection Connection
		{
			set{ sqlConn = value; }
		}

		public string ErrorMsg
		{
			get{ return strErrMsg; }
			set{ strErrMsg = value; }
		}

		#endregion
	}
}
