/*
 * Holds one access group's ID and description and runs its database work over a SqlConnection that
 * the caller supplies through Connection, which must be set before any data method is called. Each
 * data method closes the connection if open, reopens it and builds a fresh SqlCommand in the
 * shared sqlComm field. Each one reports failure by storing text in ErrorMsg and returning false,
 * or null from FetchGridData. Insert, update and delete statements run in a transaction kept in
 * the shared sqlTran field. UserID should be set before InsertData or UpdateData, since it fills
 * the created-by and changed-by columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace RelateAdmin
{
	public class AccessGroup
	{
		/// <summary>
		/// Zero means no group is chosen: FetchData then drops its WHERE clause, and InsertData
		/// overwrites it with the new row's identity.
		/// </summary>
		int intAccessGroupID;
		string strDescription;

		/// <summary>
		/// One connection object shared with the caller; the methods open and close it themselves,
		/// so its state changes under anyone else holding it.
		/// </summary>
		SqlConnection sqlConn;
		SqlCommand sqlComm;
		SqlTransaction sqlTran;

		int intUserID;

		/// <summary>
		/// Keeps the text of the last failure; successful calls do not clear it, so read it only
		/// right after a call returns false or null.
		/// </summary>
		string strErrMsg;
		#region Public Property

		public int AccessGroupID
		{
			get{return intAccessGroupID;}
			set{intAccessGroupID = value;}
		}

		public string Description
		{
			get{return strDescription;}
			set{strDescription = value;}
		}

		public int UserID
		{
			get{return intUserID;}
			set{intUserID = value;}
		}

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

		#endregion

		#region Default Constructor

		public AccessGroup()
		{
			Initialize();
		}
		#endregion

		#region Udf
		
		/// <summary>
		/// Resets every field to its empty value; the constructor calls it, so a new object has ID
		/// 0, an empty description and no connection.
		/// </summary>
		private void Initialize()
		{
			AccessGroupID = 0;
			Description = "";

			sqlConn = null;
			sqlComm = null;
			sqlTran = null;
		
			UserID = 0;
			ErrorMsg = "";
		}

		#endregion

		#region Validate
		
		private bool Validate()
		{
			return true;
		}
		#endregion

		#region InsertData
		
		/// <summary>
		/// Inserts a new group row with AccessLevel 0 and both audit pairs set to UserID and
		/// today's date, then stores the new identity in AccessGroupID; returns false with the
		/// message of a SqlException on failure.
		/// </summary>
		public bool InsertData()
		{
			string strSQL;
			SqlDataReader sqlRdr = null;

			Cursor.Current = Cursors.WaitCursor;

			try
			{
				// Closing first means BeginTransaction always runs on a freshly opened connection,
				// whatever state an earlier call left it in.
				if (sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}

				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.Transaction = sqlTran;

				strSQL = "";
				strSQL += "INSERT INTO AccessGroup (";
				strSQL += "Description, AccessLevel, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				strSQL += "Values(@Description, @AccessLevel, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";
				// The SELECT runs in the same batch, so the reader's single row carries the
				// identity value of the row just inserted.
				strSQL += "SELECT @@IDENTITY AS ID";

				sqlComm.CommandText = strSQL;

				sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
				sqlComm.Parameters["@Description"].Value = Description;
				sqlComm.Parameters.Add(new SqlParameter("@AccessLevel", SqlDbType.Int));
				sqlComm.Parameters["@AccessLevel"].Value = 0;


				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				sqlComm.Parameters["@CreatedBy"].Value = UserID;
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				// DateTime.Today holds the date with a time of midnight, so CreatedOn and
				// LastChangedOn keep no time of day.
				sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				sqlComm.Parameters["@LastChangedBy"].Value = UserID;
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
				
				sqlRdr = sqlComm.ExecuteReader();
				// If no row comes back, AccessGroupID keeps its previous value while the method
				// still returns true.
				if (sqlRdr.Read())
					AccessGroupID = Convert.ToInt32(sqlRdr["ID"]);

				// The reader is closed before Commit because the connection stays busy while a
				// reader is open on it.
				sqlRdr.Close();
				sqlTran.Commit();
				sqlComm.Dispose();
				Connection.Close ();

				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(SqlException er)
			{
				strErrMsg = er.Message.ToString();
				// A finished transaction has a null Connection, so the check skips the rollback
				// once the transaction has already ended.
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				if (sqlComm != null)
					sqlComm.Dispose();
				Connection.Close ();

				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		#endregion

		#region UpdateData		

		/// <summary>
		/// Writes Description and the changed-by columns to the row whose ID equals AccessGroupID;
		/// the affected-row count is not checked, so an ID that matches no row still returns true;
		/// any exception is caught and stored as full text.
		/// </summary>
		public bool UpdateData()
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}

				Connection.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.Transaction = sqlTran;

				string strSQL = "";
				strSQL += "UPDATE AccessGroup SET ";
				strSQL += "Description = @Description, ";
				strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				strSQL += "WHERE ID = @ID ";

				sqlComm.CommandText = strSQL;


				sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
				sqlComm.Parameters["@Description"].Value = Description;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
				sqlComm.Parameters["@LastChangedBy"].Value = UserID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;

				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = AccessGroupID;
				
				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
				sqlComm.Dispose();
				Connection.Close ();

				Cursor.Current = Cursors.Default;
				return true;
			}
			catch (Exception er)
			{
				strErrMsg = er.ToString();
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				if (sqlComm != null)
					sqlComm.Dispose();
				Connection.Close ();

				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		#endregion

		#region FetchData	
		
		/// <summary>
		/// Loads Description for AccessGroupID; when the ID is zero or negative the query has no
		/// filter, so the first row the server returns is used. An empty result returns false with
		/// a fixed message.
		/// </summary>
		public bool FetchData()
		{
			string strSQL;

			SqlDataReader sqlRdr = null;

			Cursor.Current = Cursors.WaitCursor;

			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
                
				strSQL = "Select ";
				strSQL += "AG.Description ";
				strSQL += "From AccessGroup AG ";

				if (AccessGroupID > 0)
				{
					strSQL += "WHERE AG.ID = @ID";
				}

				sqlComm.CommandText = strSQL;
				
				if (AccessGroupID > 0)
				{
					sqlComm.Parameters.Add (new SqlParameter ("@ID", SqlDbType.Int));
					sqlComm.Parameters["@ID"].Value = AccessGroupID;
				}

				// The connection is recycled only after the command is built, just before the
				// reader is opened.
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}

				Connection.Open ();
				sqlRdr = sqlComm.ExecuteReader();

				if (sqlRdr.Read())
				{
					Description = Convert.ToString(sqlRdr["Description"]);
					
					sqlRdr.Close();
					sqlComm.Dispose();
					Connection.Close ();

					Cursor.Current = Cursors.Default;
					return true;
				}
				else
				{
					sqlRdr.Close();
					sqlComm.Dispose();
					Connection.Close ();
					
					ErrorMsg = "No Record Found";

					Cursor.Current = Cursors.Default;
					return false;
				}
			}
			catch (SqlException error)
			{
				ErrorMsg = error.ToString();
				sqlComm.Dispose();
				Connection.Close ();

				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
			}
		}
		#endregion

		#region Access Group	
		
		/// <summary>
		/// Reads every group ordered by description into a new two-column table, mapping the
		/// database ID column to AccessGroupID. It returns null on a SqlException, so callers must
		/// check for null before binding.
		/// </summary>
		public DataTable FetchGridData()
		{
			string strSQL;

			DataTable dtSet = null;
			SqlDataReader sqlRdr = null;
			
			Cursor.Current = Cursors.WaitCursor;


			strSQL = "";
			strSQL += "Select * FROM AccessGroup ";
			strSQL += "Order By Description";

			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.CommandText = strSQL;
				
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}

				Connection.Open ();
				sqlRdr = sqlComm.ExecuteReader();

				dtSet = new DataTable();
				
				dtSet.Columns.Add("AccessGroupID", System.Type.GetType("System.Int32"));
				dtSet.Columns.Add("Description", System.Type.GetType("System.String"));

				while (sqlRdr.Read())
				{
					dtSet.Rows.Add (new object[] {		Convert.ToInt32(sqlRdr["ID"]), 
													  Convert.ToString(sqlRdr["Description"])} );
				}

				sqlRdr.Close();
				sqlComm.Dispose();
				Connection.Close ();

				Cursor.Current = Cursors.Default;
				return dtSet;
			}
			catch (SqlException error)
			{
				ErrorMsg = error.ToString();
				if (sqlRdr != null)
					sqlRdr.Close();
				sqlComm.Dispose();
				if (dtSet != null)
					dtSet.Dispose();
				Connection.Close ();

				Cursor.Current = Cursors.Default;
				return null;
			}
			finally
			{
			}
		}
		#endregion

		#region IsAccessGroupDeletable
		
		/// <summary>
		/// A group counts as deletable when no STAFF row refers to it; because IsAccessGroupExists
		/// returns false when its query fails, that case also returns true, with the exception text
		/// left in ErrorMsg.
		/// </summary>
		public bool IsAccessGroupDeletable(int intAccGrpID)
		{
			if (IsAccessGroupExists("STAFF", "AccessGrpID", intAccGrpID))
			{
				ErrorMsg = "There are one or more Staff under this Access Group, cannot delete";
				return false;
			}
			return true;
		}
		#endregion

		#region IsAccessGroupExists
		
		/// <summary>
		/// Counts rows of the given table whose given column equals iID and returns true when the
		/// count is above zero. Table and column names are joined into the SQL text, so only the ID
		/// is a parameter.
		/// </summary>
		private bool IsAccessGroupExists(string strTableName, string strFieldName, int iID)
		{
			int iCount = 0;
			string strSQL = "";

			SqlDataReader sqlRdr = null;

			strSQL = "";
			strSQL += "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " + strFieldName + " = @ID";
			
			
			try
			{
				sqlComm = new SqlCommand(strSQL, sqlConn);

				if (sqlComm.Connection.State != ConnectionState.Closed)
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Parameters.Add (new SqlParameter ("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = iID;
				sqlComm.Connection.Open();

				sqlRdr = sqlComm.ExecuteReader();
				if (sqlRdr.Read())
				{
					// For example, three staff rows with AccessGrpID 5 give RECCOUNT 3 for iID 5,
					// and the method returns true.
					iCount = Convert.ToInt32(sqlRdr["RECCOUNT"].ToString());
				}

				sqlRdr.Close();
				sqlComm.Connection.Close();
				sqlComm.Dispose();

				if (iCount > 0)
					return true;
				else
					return false;
			}
			catch(Exception er)
			{
				sqlComm.Connection.Close();
				ErrorMsg = er.ToString();
				return false;
			}

		}
		#endregion

		#region DeleteAccessRight
		
		/// <summary>
		/// Deletes, in one transaction, the AccessRight rows matching both the group ID and the
		/// access type; unlike most methods it leaves the connection open, which the
		/// close-then-open at the start of the next call handles.
		/// </summary>
		public bool DeleteAccessRight(int intAccGroupID, string strAccessType)
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();

				sqlTran = Connection.BeginTransaction();

				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;

				sqlComm.Connection = sqlConn;

				string strSQL = "DELETE FROM AccessRight WHERE AccessGroupID = @AccessGroupID and AccessType = @AccessType";

				sqlComm.CommandText = strSQL;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = intAccGroupID;

				sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.Char));
				sqlComm.Parameters["@AccessType"].Value = strAccessType;
								
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				
				sqlTran.Commit();
				sqlComm.Dispose();

				Cursor.Current = Cursors.Default;

				return true;
			}
			catch (SqlException er)
			{
				ErrorMsg = er.ToString();
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				if (sqlComm != null)
					sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
			}
		}
		#endregion

		#region DeleteAllAccessRight
		
		/// <summary>
		/// Removes every AccessRight row for all groups in one transaction, with no filter.
		/// </summary>
		public bool DeleteAllAccessRight()
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (Connection.State == ConnectionState.Open)
					Connection.Close();

				Connection.Open();

				sqlTran = Connection.BeginTransaction();

				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				sqlComm.CommandText = "DELETE FROM AccessRight ";

				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				
				sqlTran.Commit();
				sqlComm.Dispose();

				Cursor.Current = Cursors.Default;

				return true;
			}
			catch (SqlException er)
			{
				ErrorMsg = er.ToString();
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				if (sqlComm != null)
					sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
			}
		}
		#endregion

		#region DeleteData
		
		/// <summary>
		/// Removes this group's rights of type 'Group' and then the group row itself inside one
		/// transaction, so a SqlException in either statement rolls both back. It opens the
		/// connection only when it is closed rather than recycling it.
		/// </summary>
		public bool DeleteData()
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				sqlComm = new SqlCommand();

				if (Connection.State == ConnectionState.Closed)
				{
					Connection.Open();
				}

				sqlTran = sqlConn.BeginTransaction();

				sqlComm.Connection = sqlConn;
				sqlComm.Transaction = sqlTran;

				string strSQL = "DELETE FROM AccessRight WHERE AccessType = 'Group' and AccessGroupID = @AccessGroupID";

				sqlComm.CommandText = strSQL;

				sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
				sqlComm.Parameters["@AccessGroupID"].Value = AccessGroupID;

				sqlComm.ExecuteNonQuery();
				// Clearing means the second statement is sent with only its own @ID parameter.
				sqlComm.Parameters.Clear();

				strSQL = "DELETE FROM AccessGroup WHERE ID = @ID";
				
				sqlComm.CommandText = strSQL;
								
				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = AccessGroupID;
				
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				
				sqlTran.Commit();
				sqlComm.Dispose();
				Connection.Close ();

				Cursor.Current = Cursors.Default;

				return true;
			}
			catch (SqlException er)
			{
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				ErrorMsg = er.ToString();
				if (sqlComm != null)
					sqlComm.Dispose();
				Connection.Close ();

				Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
			}
		}
		#endregion
	}
}
