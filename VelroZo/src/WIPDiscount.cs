/*
 * Holds one WIPDiscount row (ID, Description, Discount) and saves, loads and deletes it through a
 * caller-supplied SqlConnection. It also checks whether other tables still refer to the row, and
 * finds the highest ID. Every database method first closes the shared connection and then reopens
 * it, so calls can come in any order. The connection stays open after each call until the next
 * call closes it. Failures from SQL Server are caught and their text stored in ErrorMsg.
 * InsertData, UpdateData and DeleteData signal failure by returning false, while GetMaxID returns
 * -1.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	/// <summary>
	/// Connection must be set before any method runs, because every method reads sqlConn.State
	/// first.
	/// </summary>
	public class WIPDiscount
	{
		private int intID;
		private string strDescription;
		private double dblDiscount;
		/// <summary>
		/// Shared by every method and never opened for good: each call closes it and opens it
		/// again.
		/// </summary>
		private SqlConnection sqlConn;
		/// <summary>
		/// Set only in catch blocks and never cleared, so after a successful call it may still hold
		/// an older error.
		/// </summary>
		private string strErrMsg;
		private int intUserID;
		private string strValidMsg;

		#region Public Property
		public string Description
		{
			get { return strDescription; }
			set { strDescription = value; }
		}
		public double Discount
		{
			get { return dblDiscount; }
			set { dblDiscount = value; }
		}
		public int ID
		{
			get { return intID; }
			set { intID = value; }
		}
		public SqlConnection Connection
		{
			// Write-only, so the object cannot give the connection back to callers.
			set { sqlConn = value; }
		}
		public string ErrorMsg
		{
			get { return strErrMsg; }
			set { strErrMsg = value; }
		}
		public int UserID
		{
			get
			{ return intUserID; }
			set
			{ intUserID = value; }
		}
		public string ValidationMessage
		{
			get
			{ return strValidMsg; }
			set
			{ strValidMsg = value; }
		}
		#endregion

		#region Private Method
		/// <summary>
		/// Writes UserID as both the creator and the last changer, with the current local time in
		/// both date columns. Description must not be null, because Trim is called on it.
		/// </summary>
		public bool InsertData()
		{
			Cursor.Current = Cursors.WaitCursor;

			// ConnectionState.Closed is 0, so any other state is closed here first; calling Open
			// on an open connection would throw.
			if (sqlConn.State != 0)
				sqlConn.Close();

			string strSQL;
			strSQL = "INSERT INTO WIPDiscount (Description,Discount,";
			strSQL += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn)";
			strSQL += "VALUES (@Description,@Discount,";
			strSQL += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";

			SqlCommand myCMD = new SqlCommand();

			myCMD.CommandText = strSQL;
			myCMD.Connection = sqlConn;
			// Starts as null so the catch block can tell whether Open failed before a transaction
			// existed.
			SqlTransaction myTrans = null;

			try
			{
				myCMD.Connection.Open();
				myTrans = myCMD.Connection.BeginTransaction();
				myCMD.Transaction = myTrans;

				myCMD.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
				myCMD.Parameters.Add(new SqlParameter("@Discount", System.Data.SqlDbType.Float));
				myCMD.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
				myCMD.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
				myCMD.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
				myCMD.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));

				myCMD.Parameters["@Description"].Value = Description.Trim();
				myCMD.Parameters["@Discount"].Value = Discount;
				myCMD.Parameters["@CreatedBy"].Value = UserID;
				myCMD.Parameters["@CreatedOn"].Value = System.DateTime.Now;
				myCMD.Parameters["@LastChangedBy"].Value = UserID;
				myCMD.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

				myCMD.ExecuteNonQuery();
				myTrans.Commit();

			}
			catch (SqlException SqlExcep)
			{
				// Rolls back only if BeginTransaction succeeded; if Open threw, there is nothing
				// to undo.
				if (myTrans != null)
					myTrans.Rollback();
				ErrorMsg = SqlExcep.Message;
				myCMD.Dispose();
				if (myTrans != null)
					myTrans.Dispose();
				return false;
			}
			finally
			{
				myCMD.Dispose();
				if (myTrans != null)
					myTrans.Dispose();

				// Runs on both success and failure, so the wait cursor is always reset.
				Cursor.Current = Cursors.Default;
			}
			return true;
		}

		/// <summary>
		/// Changes only Description, Discount and the LastChanged columns, so CreatedBy and
		/// CreatedOn keep their insert-time values. If ID matches no row, nothing changes and the
		/// method still returns true.
		/// </summary>
		public bool UpdateData()
		{
			Cursor.Current = Cursors.WaitCursor;

			if (sqlConn.State != 0)
				sqlConn.Close();

			string strSQL;
			strSQL = "UPDATE WIPDiscount SET Description=@Description,Discount=@Discount,";
			strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
			strSQL += "WHERE ID=@ID";

			SqlCommand myCMD = new SqlCommand();

			myCMD.CommandText = strSQL;
			myCMD.Connection = sqlConn;
			SqlTransaction myTrans = null;

			try
			{
				myCMD.Connection.Open();
				myTrans = myCMD.Connection.BeginTransaction();
				myCMD.Transaction = myTrans;

				myCMD.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				myCMD.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
				myCMD.Parameters.Add(new SqlParameter("@Discount", System.Data.SqlDbType.Float));
				myCMD.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
				myCMD.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));

				// ID selects the row in the WHERE clause; it is never written.
				myCMD.Parameters["@ID"].Value = ID;
				myCMD.Parameters["@Description"].Value = Description.Trim();
				myCMD.Parameters["@Discount"].Value = Discount;
				myCMD.Parameters["@LastChangedBy"].Value = UserID;
				myCMD.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

				myCMD.ExecuteNonQuery();
				myTrans.Commit();

			}
			catch (SqlException SqlExcep)
			{
				if (myTrans != null)
					myTrans.Rollback();
				ErrorMsg = SqlExcep.Message;
				myCMD.Dispose();
				if (myTrans != null)
					myTrans.Dispose();
				return false;
			}
			finally
			{
				myCMD.Dispose();
				if (myTrans != null)
					myTrans.Dispose();
				Cursor.Current = Cursors.Default;
			}
			return true;

		}

		/// <summary>
		/// Deletes the row whose key equals ID. A missing row is not an error, so the method still
		/// returns true.
		/// </summary>
		public bool DeleteData()
		{
			if (sqlConn.State != 0)
				sqlConn.Close();

			string strSQL;
			strSQL = "DELETE FROM WIPDiscount WHERE ID = @ID";

			SqlCommand myCMD = new SqlCommand();

			myCMD.CommandText = strSQL;
			myCMD.Connection = sqlConn;
			SqlTransaction myTrans = null;

			// Parameters are added before the try block, since building them needs no open
			// connection.
			myCMD.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
			myCMD.Parameters["@ID"].Value = ID;

			try
			{
				myCMD.Connection.Open();
				myTrans = myCMD.Connection.BeginTransaction();
				myCMD.Transaction = myTrans;

				myCMD.ExecuteNonQuery();
				myTrans.Commit();
				Cursor.Current = Cursors.Default;

			}
			catch (SqlException SqlExcep)
			{
				if (myTrans != null)
					myTrans.Rollback();
				Cursor.Current = Cursors.Default;
				ErrorMsg = SqlExcep.Message;
				myCMD.Dispose();
				if (myTrans != null)
					myTrans.Dispose();
				return false;
			}
			finally
			{
				myCMD.Dispose();
				if (myTrans != null)
					myTrans.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Loads Description and Discount for the row whose key is ID. If no row matches, both
		/// properties keep their earlier values. Errors leave a message in ErrorMsg and nothing is
		/// returned.
		/// </summary>
		public void FetchData()
		{
			Cursor.Current = Cursors.WaitCursor;

			if (sqlConn.State != 0)
				sqlConn.Close();

			string strSQL;

			strSQL = "SELECT * FROM WIPDiscount  WHERE ID = @ID ";

			SqlCommand myCMD = new SqlCommand();

			myCMD.CommandText = strSQL;
			myCMD.Connection = sqlConn;


			//Adding parameter values.
			myCMD.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
			myCMD.Parameters["@ID"].Value = ID;


			try
			{
				myCMD.Connection.Open();
				SqlDataReader myDataReader = null;

				myDataReader = myCMD.ExecuteReader();

				if (myDataReader == null)
				{
					return;
				}
				else
				{
					// If more than one row came back, the last one read would win; with one row
					// per ID the loop runs once.
					while (myDataReader.Read())
					{
						Description = myDataReader["Description"].ToString();
						Discount = Convert.ToDouble(myDataReader["Discount"].ToString());
					}

				}

				Cursor.Current = Cursors.Default;
				myCMD.Dispose();

			}
			catch (SqlException SqlExcep)
			{
				Cursor.Current = Cursors.Default;
				ErrorMsg = SqlExcep.Message;
				myCMD.Dispose();
			}
		}

		#endregion

		#region Validation
		/// <summary>
		/// Looks in Client, then Job, then RecurringJob, and stops at the first table that has a
		/// reference. For example, if Client has none but Job does, RecurringJob is never queried.
		/// The Job and RecurringJob cases set the same message.
		/// </summary>
		public bool IsTransactionExist()
		{
			if (IsWIPDiscExists("Client", "WIPDiscId", ID))
			{
				ValidationMessage = "This WIP Discount Description has reference in Clients, cannot delete";
				return true;
			}

			if (IsWIPDiscExists("Job", "WIPDiscId", ID))
			{
				ValidationMessage = "This WIP Discount Description has reference in Jobs, cannot delete";
				return true;
			}

			if (IsWIPDiscExists("RecurringJob", "WIPDiscId", ID))
			{
				ValidationMessage = "This WIP Discount Description has reference in Jobs, cannot delete";
				return true;
			}

			return false;
		}
		/// <summary>
		/// The table and column names are put straight into the SQL text, while the compared key
		/// comes from the ID property and is sent as a parameter. A SqlException gives false, so a
		/// failed query reads as "no reference found".
		/// </summary>
		private bool IsWIPDiscExists(string strTableName, string strFieldName, int intID)
		{
			int intCnt = 0;
			if (sqlConn.State != 0)
				sqlConn.Close();


			string strSQL = "";

			strSQL = "SELECT COUNT(ID) AS CNT from " + strTableName + " Where " + strFieldName + " = @ID";

			SqlCommand myCMD = new SqlCommand();
			myCMD.CommandText = strSQL;
			myCMD.Connection = sqlConn;
			myCMD.Parameters.Add(new SqlParameter("@Id", System.Data.SqlDbType.Int));
			myCMD.Parameters["@Id"].Value = ID;

			try
			{
				myCMD.Connection.Open();
				SqlDataReader myDataReader = null;

				myDataReader = myCMD.ExecuteReader();
				if (myDataReader != null)
				{
					while (myDataReader.Read())
					{
						// COUNT returns exactly one row, so the loop sets intCnt once; for
						// example, a count of 3 gives true and 0 gives false.
						intCnt = Convert.ToInt32(myDataReader["CNT"].ToString());
					}
					myDataReader.Close();
					myCMD.Dispose();
					if (intCnt > 0)
						return true;
					else
						return false;
				}
			}
			catch (SqlException SqlExcep)
			{
				Cursor.Current = Cursors.Default;
				ErrorMsg = SqlExcep.Message;
				myCMD.Dispose();
				return false;
			}
			finally
			{
				myCMD.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Returns the highest ID in WIPDiscount, or -1 when the table is empty or the query fails.
		/// For example, IDs 4, 9 and 17 give 17.
		/// </summary>
		public int GetMaxID()
		{
			int intCnt = 0;

			if (sqlConn.State != 0)
				sqlConn.Close();

			string strSQL = "";

			strSQL = "SELECT Max(ID) AS CNT from WIPDiscount ";

			SqlCommand myCMD = new SqlCommand();
			myCMD.CommandText = strSQL;
			myCMD.Connection = sqlConn;

			try
			{
				myCMD.Connection.Open();
				SqlDataReader myDataReader = null;

				myDataReader = myCMD.ExecuteReader();
				if (myDataReader != null)
				{
					while (myDataReader.Read())
					{
						// On an empty table MAX returns NULL, which comes back as DBNull. intCnt
						// then stays 0, and the check below turns that into -1.
						if (myDataReader["CNT"] != DBNull.Value)
							intCnt = Convert.ToInt32(myDataReader["CNT"].ToString());
					}
					myDataReader.Close();
					myCMD.Dispose();
					if (intCnt > 0)
						return intCnt;
					else
						return -1;
				}
			}
			catch (SqlException SqlExcep)
			{
				Cursor.Current = Cursors.Default;
				ErrorMsg = SqlExcep.Message;
				myCMD.Dispose();
				return -1;
			}
			finally
			{
				myCMD.Dispose();
			}
			return intCnt;

		}
		#endregion
	}
}
