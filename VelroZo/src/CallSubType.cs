/*
 * Maps rows of the CallSubType table onto this object's properties and runs insert, update,
 * delete, lookup and count commands through a connection the caller supplies. The caller assigns
 * Connection and the relevant properties, then calls one method. Each method closes the connection
 * if it is open, reopens it, runs one parameterized command and closes it again. The properties
 * act as both input and output: they choose the filters of FetchData and RecordCount, and
 * FetchData writes the matched row back into Description and CallTypeID. Failures come back as
 * return values, and only the list box overload of FetchData records an error message.
 */
using System;
using Microsoft.Win32;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace VelroZo
{
	public class CallSubType
	{
		private string strDescription;
		private string strOldDescription;
		private int intCallTypeID;
		private int intID;
		/// <summary>
		/// Written to CreatedBy and LastChangedBy on insert, and to LastChangedBy on update.
		/// </summary>
		private int intUserID;
		private SqlConnection sqlConn = null;
		/// <summary>
		/// Shared by every method, and each call replaces it with a new command.
		/// </summary>
		private SqlCommand objSQlComm = null;
		/// <summary>
		/// Set only by FetchData(ListBox) when it catches a SqlException; the other methods leave
		/// it unchanged on failure.
		/// </summary>
		private string strErrMsg = "";

		/// <summary>
		/// Description starts as a single space, so its trimmed length is zero and FetchData and
		/// RecordCount apply no description filter; ID stays 0, so FetchData applies no ID filter.
		/// </summary>
		public CallSubType()
		{
			strDescription = " ";
			strOldDescription = " ";
			intCallTypeID = 0;

		}

		public string Description
		{
			get
			{
				return strDescription;
			}
			set
			{
				strDescription = value;
			}
		}
		public string OldDescription
		{
			get
			{
				return strOldDescription;
			}
			set
			{
				strOldDescription = value;
			}
		}
		public int CallTypeID
		{
			get
			{
				return intCallTypeID;
			}
			set
			{
				intCallTypeID = value;
			}
		}
		public int ID
		{
			get
			{
				return intID;
			}
			set
			{
				intID = value;
			}
		}
		public int UserID
		{
			get
			{
				return intUserID;
			}
			set
			{
				intUserID = value;
			}
		}
		/// <summary>
		/// Write-only, and it must be assigned before any data method runs, because every method
		/// reads sqlConn.State first.
		/// </summary>
		public SqlConnection Connection
		{
			set
			{
				sqlConn = value;
			}
		}
		public string ErrorMsg
		{
			get
			{
				return strErrMsg;
			}
			set
			{
				strErrMsg = value;
			}
		}

		/// <summary>
		/// Returns true for every state, so the guard in InsertData, UpdateData and DeleteData
		/// never stops a call.
		/// </summary>
		private bool ValidateData()
		{
			return true;
		}

		public bool InsertData()
		{
			if (ValidateData() == false)
				return false;
			try
			{
				// Closing a connection that is not already closed lets the next Open start from a
				// known state, whatever an earlier call left behind.
				if (sqlConn.State != ConnectionState.Closed)
					sqlConn.Close();
				sqlConn.Open();
				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				string sqlStr = "INSERT INTO CallSubType (Description, CallTypeID, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				sqlStr += "VALUES (@Description, @CallTypeID, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
				objSQlComm.CommandText = sqlStr;
				objSQlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@CallTypeID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn",SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));
				objSQlComm.Parameters["@Description"].Value	=	Description;
				objSQlComm.Parameters["@CallTypeID"].Value	=	CallTypeID;
				objSQlComm.Parameters["@CreatedBy"].Value	=	UserID;
				// CreatedOn and LastChangedOn come from two separate reads of the client's local
				// clock, so they can differ slightly.
				objSQlComm.Parameters["@CreatedOn"].Value	=	DateTime.Now;
				objSQlComm.Parameters["@LastChangedBy"].Value	=	UserID;
				objSQlComm.Parameters["@LastChangedOn"].Value	=	DateTime.Now;
				objSQlComm.ExecuteNonQuery();
				sqlConn.Close();
				objSQlComm.Dispose();
				return true;
			}
			catch
			{
				// If the SqlCommand constructor is never reached, objSQlComm is still null or holds
				// the previous method's command, which is disposed again here.
				if (objSQlComm != null)
					objSQlComm.Dispose();
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Rewrites Description and CallTypeID on the row whose key equals ID. The affected-row
		/// count is ignored, so an ID that matches no row still returns true.
		/// </summary>
		public bool UpdateData()
		{
			if (ValidateData() == false)
				return false;
			try
			{
				if (sqlConn.State != ConnectionState.Closed)
					sqlConn.Close();
				sqlConn.Open();
				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				string sqlStr = "UPDATE CallSubType SET Description = @NewDescription, CallTypeID = @CallTypeID, ";
				sqlStr += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				sqlStr += "WHERE ID = @ID";
				objSQlComm.CommandText = sqlStr;
				objSQlComm.Parameters.Add(new SqlParameter("@NewDescription",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@CallTypeID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				objSQlComm.Parameters["@NewDescription"].Value	=	Description;
				objSQlComm.Parameters["@CallTypeID"].Value	=	CallTypeID;
				objSQlComm.Parameters["@LastChangedBy"].Value	=	UserID;
				objSQlComm.Parameters["@LastChangedOn"].Value	=	DateTime.Now;
				objSQlComm.Parameters["@ID"].Value	=	ID;
				objSQlComm.ExecuteNonQuery();
				objSQlComm.Parameters.Clear();
				sqlConn.Close();
				objSQlComm.Dispose();
				return true;
			}
			catch
			{
				if (objSQlComm != null)
					objSQlComm.Dispose();
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Deletes by ID alone. As in UpdateData, true means the command ran, not that a row was
		/// removed.
		/// </summary>
		public bool DeleteData()
		{
			if (ValidateData() == false)
				return false;
			try
			{
				if (sqlConn.State != ConnectionState.Closed)
					sqlConn.Close();
				sqlConn.Open();
				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				string sqlStr = "Delete from CallSubType WHERE ID = @ID";
				objSQlComm.CommandText = sqlStr;
				objSQlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value	=	ID;
				objSQlComm.ExecuteNonQuery();
				objSQlComm.Parameters.Clear();
				sqlConn.Close();
				objSQlComm.Dispose();
				return true;
			}
			catch
			{
				if (objSQlComm != null)
					objSQlComm.Dispose();
				return false;
			}
			finally
			{
			}
		}
		/// <summary>
		/// Returns the CallTypeID of the first row whose Description matches exactly, 0 when no row
		/// matches, and -1 when an exception is caught.
		/// </summary>
		public int GetCallTypeID()
		{
			string sqlStr = "";
			SqlDataReader sqlReader = null;
			try
			{
				if (sqlConn.State != ConnectionState.Closed)
					sqlConn.Close();
				sqlStr = "SELECT CallTypeID FROM CallSubType WHERE Description = @Description";
				objSQlComm = new SqlCommand(sqlStr, sqlConn);
				objSQlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				objSQlComm.Parameters["@Description"].Value	=	Description;
				objSQlComm.Connection.Open();
				sqlReader = objSQlComm.ExecuteReader();
				objSQlComm.Dispose();
				if(sqlReader != null)
				{
					if(sqlReader.Read())
					{
						int ctID =  Convert.ToInt32(sqlReader["CallTypeID"].ToString());
						sqlReader.Close();
						return ctID;
					}
					else
						return 0;

				}
				else
					return 0;
			}
			catch
			{
				objSQlComm.Dispose();
				return -1;
			}
			finally
			{
			}
		}
		public bool FetchData()
		{
			string sqlStr;
			SqlDataReader sqlReader = null;
			try
			{
				if (sqlConn.State != ConnectionState.Closed)
					sqlConn.Close();
				sqlStr = "SELECT * FROM CallSubType";
				if (ID > 0)
				{
					sqlStr += " WHERE ID = @ID";
				}
				else if (Description.Trim().Length > 0)
				{
					sqlStr += " WHERE Description = @Description";
				}
				else if (CallTypeID > 0)
				{
					// The CallTypeID filter reuses the parameter name @ID, and the binding below
					// uses the same name.
					sqlStr += " WHERE CallTypeID = @ID";
				}
				sqlStr += " Order By Description";
				objSQlComm = new SqlCommand(sqlStr, sqlConn);
				if (ID > 0)
				{
					objSQlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objSQlComm.Parameters["@ID"].Value	=	ID;
				}
				else if (Description.Trim().Length > 0)
				{
					objSQlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
					objSQlComm.Parameters["@Description"].Value	=	Description;
				}
				else if (CallTypeID > 0)
				{
					objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					objSQlComm.Parameters["@ID"].Value = CallTypeID;
				}
				objSQlComm.Connection.Open();
				sqlReader = objSQlComm.ExecuteReader();
				// Only the first row is read. ID is not refreshed from it, so after a Description
				// or CallTypeID match ID keeps its previous value.
				if(sqlReader.Read())
				{
					Description	=	sqlReader["Description"].ToString();
					// A NULL CallTypeID converts to an empty string, int.Parse then throws, and
					// the catch returns false.
					CallTypeID	=	int.Parse(sqlReader["CallTypeID"].ToString());
					sqlReader.Close();
					objSQlComm.Connection.Close();
					objSQlComm.Dispose();
					return true;
				}
				objSQlComm.Connection.Close();
				objSQlComm.Dispose();
				return false;
			}
			catch
			{
				objSQlComm.Dispose();
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Replaces the list box contents with the Description of each row, sorted by description,
		/// restricted to CallTypeID when it is positive.
		/// </summary>
		public bool FetchData(ListBox lbx_CallSubType)
		{
			string sqlStr;
			SqlDataReader sqlReader = null;
			try
			{
				if (sqlConn.State != ConnectionState.Closed)
					sqlConn.Close();
				sqlStr = "SELECT * FROM CallSubType";
				if (CallTypeID > 0)
				{
					sqlStr += " WHERE CallTypeID = @ID";
				}
				sqlStr += " Order By Description";
				objSQlComm = new SqlCommand(sqlStr, sqlConn);
				if (CallTypeID > 0)
				{
					objSQlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objSQlComm.Parameters["@ID"].Value	=	CallTypeID;
				}
				objSQlComm.Connection.Open();
				sqlReader = objSQlComm.ExecuteReader();
				// The list is cleared only after the query has run, so a failure before this point
				// leaves the old items in place.
				lbx_CallSubType.Items.Clear();
				while(sqlReader.Read())
				{
					lbx_CallSubType.Items.Add(sqlReader["Description"].ToString());
				}
				sqlReader.Close();
				objSQlComm.Connection.Close();
				objSQlComm.Dispose();
				return true;
			}
			catch(SqlException e)
			{
				ErrorMsg =  e.Message;
				objSQlComm.Dispose();
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Counts every row, or only the rows whose Description matches exactly when Description is
		/// non-blank; returns -1 when an exception is caught.
		/// </summary>
		public long RecordCount()
		{
			string sqlStr="";
			SqlDataReader sqlReader = null;
			try
			{
				if (sqlConn.State != ConnectionState.Closed)
					sqlConn.Close();
				sqlStr = "SELECT COUNT(*) AS Kount FROM CallSubType";
				if (strDescription.Trim().Length > 0)
				{
					sqlStr += " WHERE Description = @Description";
				}
				objSQlComm = new SqlCommand(sqlStr, sqlConn);
				if (strDescription.Trim().Length > 0)
				{
					objSQlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
					objSQlComm.Parameters["@Description"].Value	=	Description;
				}
				objSQlComm.Connection.Open();
				sqlReader = objSQlComm.ExecuteReader();
				// COUNT(*) returns exactly one row even for an empty table, so the result of Read
				// is not checked.
				sqlReader.Read();
				long kount = Convert.ToInt64(sqlReader["Kount"].ToString());
				sqlReader.Close();
				objSQlComm.Connection.Close();
				objSQlComm.Dispose();
				return kount;
			}
			catch
			{
				objSQlComm.Dispose();
				return -1;
			}
			finally
			{
			}
		}

	}
}
