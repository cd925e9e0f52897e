/*
 * Inserts one County row holding a description and the CountryID it belongs to, using the
 * connection given through Connection. The connection is opened only if it is closed, and it is
 * closed after the insert or after a failure, whose message is kept in ErrorMsg.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace VelroZo
{
	/// <summary>
	/// A county of a country (table County).
	/// </summary>
	public class County
	{
		#region ( DECALARATIONS )

		private string strDescription;
		private int intCountryID;
		private int intUserID;

		private SqlConnection sqlConn;
		private SqlCommand objSQlComm;

		private string strErrMsg;

		#endregion

		/// <summary>
		/// CountryID starts at 0, and that value is bound as it is when the caller sets no country.
		/// </summary>
		public County()
		{
			strDescription = "";
			intCountryID = 0;
			intUserID = 0;
			strErrMsg = "";
		}

		#region ( INSERT )

		public bool InsertData()
		{
			try
			{
				// Only a closed connection is opened; a connection in any other state is used as
				// it stands.
				if ( sqlConn.State == ConnectionState.Closed )
				{
					sqlConn.Open();
				}

				objSQlComm = new SqlCommand( "INSERT INTO County (Description, CountryID) VALUES (@Description, @CountryID)", sqlConn );
				objSQlComm.Parameters.Add ( new SqlParameter ("@Description", SqlDbType.VarChar) );
				objSQlComm.Parameters.Add ( new SqlParameter ("@CountryID", SqlDbType.Int) );
				objSQlComm.Parameters["@Description"].Value = Description;
				objSQlComm.Parameters["@CountryID"].Value = CountryID;
				objSQlComm.ExecuteNonQuery();

				objSQlComm.Dispose();
				sqlConn.Close();
				return true;
			}
			catch (Exception err)
			{
				// The failure is reported as false, and nothing is retried.
				ErrorMsg = err.Message;
				sqlConn.Close();
				return false;
			}
		}

		#endregion

		#region ( PROPERTIES )

		public string Description
		{
			get{ return strDescription; }
			set{ strDescription = value; }
		}

		public int CountryID
		{
			get{ return intCountryID; }
			set{ intCountryID = value; }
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
