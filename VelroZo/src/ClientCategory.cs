/*
 * Validates, inserts, renames, deletes and lists rows of the Category table, always restricted to
 * GroupID "CLNT". The caller sets Connection and then Description, OldDescription, UserID or ID as
 * the call needs, and calls a public method. Each write first runs a private Validate overload,
 * which opens and closes the shared connection itself; the write then reopens it inside a
 * transaction. A failure returns false (or an empty string) and leaves the reason in ErrorMsg.
 * Categories are keyed by Description within the group; only the single-row FetchData looks them
 * up by ID.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using DevExpress.XtraEditors;

namespace VelroZo
{
	/// <summary>
	/// Summary description for ClientCategory.
	/// </summary>
	public class ClientCategory
	{
		/// <summary>
		/// Read only by the single-row FetchData; stays 0 unless the caller sets ID.
		/// </summary>
		private int intID = 0;
		private string strDescName;
		/// <summary>
		/// The current name used as the row key by UpdateData, while Description holds the new
		/// name.
		/// </summary>
		private string strOldDescName;
		private int intUserID;
		/// <summary>
		/// Never cleared on success, so after a successful call it may still hold the message from
		/// an earlier failure.
		/// </summary>
		private string strErrMsg;

		/// <summary>
		/// Shared by every method; sqlComm and sqlTran are replaced on each call rather than
		/// reused.
		/// </summary>
		private SqlConnection sqlConn;
		private SqlCommand sqlComm;
		private SqlTransaction sqlTran;

		public int ID
		{
			set { intID = value;}
			get { return intID;}
		}

		public string Description
		{
			set { strDescName = value; }
			get { return strDescName;}
		}

		public string OldDescription
		{
			set { strOldDescName = value; }
			get { return strOldDescName;}
		}


		public int UserID
		{
			set { intUserID = value; }
			get { return intUserID; }
		}

		/// <summary>
		/// Write-only and must be set before any data method, since every one of them dereferences
		/// sqlConn.
		/// </summary>
		public SqlConnection Connection
		{
			set { sqlConn = value; } 
		}

		public string ErrorMsg
		{
			get { return strErrMsg; }
		}

		/// <summary>
		/// Insert check: the trimmed Description must be non-blank and must not already exist in
		/// the CLNT group. A null Description throws at Trim instead of producing a message.
		/// </summary>
		private bool Validate()
		{
			bool blnReturn = true;

			if (Description.Trim() == "")
			{
				strErrMsg = "Category Name Missing";
				blnReturn = false;
			}

			// Returns before any database work when the name is blank.
			if (!blnReturn) return blnReturn;

			SqlDataReader dr = null;
			
			try
			{
				// Closes a connection left open so that the Open call below does not throw on an
				// already-open connection.
				if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();
				string strQuery = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID";
				sqlComm = new SqlCommand(strQuery, sqlConn);
	
				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters["@Description"].Value = Description.Trim();
				sqlComm.Parameters.Add(new SqlParameter("@GroupID",SqlDbType.VarChar));
				sqlComm.Parameters["@GroupID"].Value = "CLNT";
				sqlConn.Open();
				dr = sqlComm.ExecuteReader();

				// COUNT yields one row; for example CNT 1 for "Retail" means the name is taken, so
				// the insert is refused.
				if (dr.Read())
				{
					if (Convert.ToInt32(dr["CNT"]) > 0)
					{
						strErrMsg = "This category already exists";
						blnReturn = false;
					}
				}
			}
			catch (SqlException e)
			{
				strErrMsg = e.Message;
				blnReturn = false;
			}
			finally
			{
				if (dr != null) dr.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
			}

			return blnReturn;
		}

		/// <summary>
		/// Delete check: the category must exist. Unlike the insert check, the value is sent to the
		/// query untrimmed.
		/// </summary>
		private bool Validate(string strDelCode)
		{
			if (strDelCode.Trim() == "")
			{
				strErrMsg = "Category Name Missing";
				return false;
			}

			Cursor.Current = Cursors.WaitCursor;
 
			SqlDataReader dr = null;
			bool blnReturn = true;

			try
			{
				if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();
 
				string strQuery = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID ";
				sqlComm = new SqlCommand(strQuery, sqlConn);
	
				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters["@Description"].Value = strDelCode;
				sqlComm.Parameters.Add(new SqlParameter("@GroupID",SqlDbType.VarChar));
				sqlComm.Parameters["@GroupID"].Value = "CLNT";
				sqlConn.Open();
				dr = sqlComm.ExecuteReader();

				if (dr.Read())
				{
					if (Convert.ToInt32(dr["CNT"]) <= 0)
					{
						strErrMsg = "Category not Found";
						blnReturn = false;
					}
				}
				else
				{
					// COUNT returns a row even when nothing matches, so this branch runs only if
					// the reader yields no row at all.
					blnReturn = false;
					strErrMsg = "Record not Found";
				}
			}
			catch (SqlException e)
			{
				strErrMsg = e.Message;
				blnReturn = false;
			}
			finally
			{
				if (dr != null) dr.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
			}

			return blnReturn;
		}

		/// <summary>
		/// Rename check: both names must be non-blank, the old name must exist, and a different new
		/// name must not already exist.
		/// </summary>
		private bool Validate(string strOldCode, string strNewCode)
		{
			if (strNewCode.Trim() == "")
			{
				strErrMsg = "Category Name Missing";
				return false;
			}
			
			if (strOldCode.Trim() == "")
			{
				strErrMsg = "Category Name Missing";
				return false;
			}

			SqlDataReader dr = null;
			
			bool blnReturn = true;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
 
				if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();
 
				string strQuery = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID";
				sqlComm = new SqlCommand(strQuery, sqlConn);
	
				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters["@Description"].Value = strOldCode;
				sqlComm.Parameters.Add(new SqlParameter("@GroupID",SqlDbType.VarChar));
				sqlComm.Parameters["@GroupID"].Value = "CLNT";
				sqlConn.Open();
				dr = sqlComm.ExecuteReader();

				if (dr.Read())
				{
					if (Convert.ToInt32(dr["CNT"]) <= 0)
					{
						strErrMsg = "Category not Found";
						blnReturn = false;
					}
				}
				else
				{
					blnReturn = false;
					strErrMsg = "Record not Found";
				}
			}
			catch (SqlException e)
			{
				strErrMsg = e.Message;
				blnReturn = false;
			}
			finally
			{
				if (dr != null) dr.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
			}
			
			// The duplicate check on the new name runs only after the old name has been found.
			if (!blnReturn) return blnReturn;
			else
			{
				// Names are compared after trimming, so renaming "Retail" to "Retail " skips the
				// duplicate query and passes.
				if (strOldCode.Trim() != strNewCode.Trim())
				{
					try
					{
						if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();
 
						string strQuery = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID";
						sqlComm = new SqlCommand(strQuery, sqlConn);
	
						sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
						sqlComm.Parameters["@Description"].Value = strNewCode.Trim();
						sqlComm.Parameters.Add(new SqlParameter("@GroupID",SqlDbType.VarChar));
						sqlComm.Parameters["@GroupID"].Value = "CLNT";
						sqlConn.Open();
						dr = sqlComm.ExecuteReader();

						if (dr.Read())
						{
							if (Convert.ToInt32(dr["CNT"]) > 0)
							{
								strErrMsg = "This category already exists";
								blnReturn = false;
							}
						}
					}
					catch (SqlException e)
					{
						strErrMsg = e.Message;
						blnReturn = false;
					}
					finally
					{
						if (dr != null) dr.Close();
						sqlConn.Close();
						sqlComm.Dispose();
						Cursor.Current = Cursors.Default;
					}	
				}
			
				return blnReturn;
			}
		}

		/// <summary>
		/// Runs Validate() first, then inserts one CLNT row, stamping UserID as both creator and
		/// last changer.
		/// </summary>
		public bool InsertData()
		{
			if (!Validate()) return false;

			Cursor.Current = Cursors.WaitCursor;

			bool blnReturn = true;

			try
			{
				string strQuery = "INSERT INTO Category (GroupID, Description, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				strQuery = strQuery + "VALUES (@GroupID, @Description, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
				
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				
				// The single INSERT runs inside a transaction so that a SqlException can roll it
				// back.
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand(strQuery, sqlConn);
				sqlComm.Transaction = sqlTran;

				sqlComm.Parameters.Add(new SqlParameter("@GroupID",SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn",SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));
				
				sqlComm.Parameters["@GroupID"].Value = "CLNT";
				sqlComm.Parameters["@Description"].Value = Description;
				sqlComm.Parameters["@CreatedBy"].Value = UserID;
				// DateTime.Now is read separately for CreatedOn and LastChangedOn, so the two
				// values can differ slightly.
				sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
				sqlComm.Parameters["@LastChangedBy"].Value = UserID;
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
				
				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
			}
			catch (SqlException e)
			{
				// After a commit or rollback, the transaction's Connection is null, and the guard
				// skips Rollback. The same holds when sqlTran is still an earlier call's finished
				// transaction because BeginTransaction failed.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg = e.Message;
				blnReturn = false;
			}
			finally
			{
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();
				if (sqlTran != null) sqlTran.Dispose();
				Cursor.Current = Cursors.Default;
			}

			return blnReturn;
		}

		/// <summary>
		/// Renames every CLNT row whose Description equals OldDescription after Validate(old, new)
		/// passes. Only the LastChanged columns are stamped; the Created columns are left as they
		/// are.
		/// </summary>
		public bool UpdateData()
		{
			if (!Validate(OldDescription, Description)) return false;

			Cursor.Current = Cursors.WaitCursor;

			bool blnReturn = true;

			try
			{

				string strQuery = "UPDATE Category SET Description = @Description, ";
				strQuery = strQuery + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				// Rows are matched by name, not ID, so if several CLNT rows share the old name,
				// all of them are renamed.
				strQuery = strQuery + "WHERE Description = @OldDescription AND GroupID = @GroupID";
				
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand(strQuery, sqlConn);
				sqlComm.Transaction = sqlTran;

				sqlComm.Parameters.Add(new SqlParameter("@GroupID",SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@OldDescription",SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));

				sqlComm.Parameters["@Description"].Value = Description;
				sqlComm.Parameters["@GroupID"].Value = "CLNT";
				sqlComm.Parameters["@OldDescription"].Value = OldDescription;
				sqlComm.Parameters["@LastChangedBy"].Value = UserID;
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
				
				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
			}
			catch (SqlException e)
			{
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg = e.Message;
				blnReturn = false;
			}
			finally
			{
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();
				if (sqlTran != null) sqlTran.Dispose();
				Cursor.Current = Cursors.Default;
			}

			return blnReturn;
		}

		/// <summary>
		/// Deletes every CLNT row whose Description matches, once Validate(Description) has
		/// confirmed that at least one exists.
		/// </summary>
		public bool DeleteData()
		{
			if (!Validate(Description)) return false;

			bool blnReturn = true;

			try
			{
				string strQuery = "DELETE FROM CateGory WHERE Description = @Description AND GroupID = @GroupID";
				
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand(strQuery, sqlConn);
				sqlComm.Transaction = sqlTran;

				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters["@Description"].Value = Description;
				sqlComm.Parameters.Add(new SqlParameter("@GroupID",SqlDbType.VarChar));
				sqlComm.Parameters["@GroupID"].Value = "CLNT";
				
				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
			}
			catch (SqlException e)
			{
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg = e.Message;
				blnReturn = false;
			}
			finally
			{
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();
				if (sqlTran != null) sqlTran.Dispose();
				Cursor.Current = Cursors.Default;
			}

			return blnReturn;
		}

		/// <summary>
		/// Appends each CLNT category, ordered by Description, to both collections. Item i in the
		/// control and entry i in arListIdValue describe the same row, so a checked index maps to
		/// its ID string.
		/// </summary>
		public bool FetchData(CheckedListBoxControl cbx_Category, ArrayList arListIdValue)
		{
			Cursor.Current = Cursors.WaitCursor;

			SqlDataReader dr = null;
			
			bool blnReturn = true;

			try
			{
				// Neither collection is cleared first, so calling this twice on the same control
				// duplicates every entry.
				if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();
 
				string strQuery = "SELECT ID,Description FROM Category WHERE GroupID = @GroupID ORDER BY Description";
				sqlComm = new SqlCommand(strQuery, sqlConn);
	
				sqlComm.Parameters.Add(new SqlParameter("@GroupID",SqlDbType.VarChar));
				sqlComm.Parameters["@GroupID"].Value = "CLNT";
				sqlConn.Open();
				dr = sqlComm.ExecuteReader();
			
				// Zero matching rows leaves both collections unchanged and still returns true.
				while (dr.Read())
				{
					arListIdValue.Add(dr["ID"].ToString());
					cbx_Category.Items.Add(dr["Description"].ToString());
				}

				dr.Close();
			}
			catch (SqlException e)
			{
				strErrMsg = e.Message;
				blnReturn = false;
			}

			// This cleanup sits after the catch rather than in a finally, so it runs on success
			// and after a SqlException.
			sqlConn.Close();
			sqlComm.Dispose();
			Cursor.Current = Cursors.Default;

			return blnReturn;
		}

		/// <summary>
		/// Returns the Description of the CLNT row whose ID equals the ID property. An empty string
		/// means either not found or a SqlException; ErrorMsg tells which, though it may also still
		/// hold an older message.
		/// </summary>
		public string FetchData()
		{
			Cursor.Current = Cursors.WaitCursor;

			SqlDataReader dr = null;
			string strDescription="";

			try
			{
				if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();
 
				string strQuery = "SELECT ID,Description FROM Category WHERE GroupID = @GroupID AND ID = @ID ";
				sqlComm = new SqlCommand(strQuery, sqlConn);
	
				sqlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = ID;

				sqlComm.Parameters.Add(new SqlParameter("@GroupID",SqlDbType.VarChar));
				sqlComm.Parameters["@GroupID"].Value = "CLNT";
				sqlConn.Open();
				dr = sqlComm.ExecuteReader();
			
				// At most one row is read; ID is used as a single-row key here.
				if (dr.Read())
				{
					strDescription = dr["Description"].ToString();
				}
				else
				{
					strErrMsg = "Record not Found";
				}

				dr.Close();
			}
			catch (SqlException e)
			{
				strErrMsg = e.Message;
			}

			sqlConn.Close();
			sqlComm.Dispose();
			Cursor.Current = Cursors.Default;

			return strDescription;
		}
	}
}
