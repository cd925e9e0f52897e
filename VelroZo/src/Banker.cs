/*
 * Maps one row of the Banker table to an object: public properties hold the column values, and the
 * data methods move them between the object and SQL Server over a connection the caller supplies
 * through the Connection setter. Callers set Connection first, set ID before FetchData, GetAddrID,
 * UpdateData or DeleteData, and set UserID before InsertData or UpdateData so the audit columns
 * are filled. The write methods run inside a transaction kept in sqlTran, commit, and close the
 * connection. Each data method reports a SqlException by returning false, 0 or -1 and putting the
 * message in ErrorMsg; other exception types reach the caller. SetLock and ReleaseLock pass the
 * same connection to a UserLock.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace VelroZo
{
	/// <summary>
	/// sqlConn starts null, so calling a data method before Connection is assigned raises
	/// NullReferenceException, which the SqlException handlers do not catch.
	/// </summary>
	public class Banker
	{
		/// <summary>
		/// Only FetchData fills this, from the joined NAME row; no write method sends it to the
		/// database.
		/// </summary>
		string strDescription;
		string strBranchName;
		string strSortCode;
		string strFileAs;
		int intContact1ID;
		string strContact1;
		string strPosition1;
		int intContact2ID;					
		string strContact2;
		string strPosition2;
		/// <summary>
		/// Key of the NAME row that holds the bank's name; FetchData joins on it, and GetBankerID
		/// matches on it together with BranchName.
		/// </summary>
		int intNameID;							
		int intAddrID1;
		int intAddrID2;
		int intAddrID3;
		/// <summary>
		/// Primary key of the Banker row. InsertData sets it from the new identity and GetBankerID
		/// sets it from its lookup, or the caller can set it. GetAddrID, UpdateData, DeleteData and
		/// FetchData use it as their WHERE key.
		/// </summary>
		int intID;
		/// <summary>
		/// Written into CreatedBy and LastChangedBy; it stays 0 unless the caller sets it.
		/// </summary>
		int intUserID;
		
		string strPhone1;
		string strPhone2;
		string strMobile1;
		string strMobile2;
		string strFax;
		string strEmail1;
		string strEmail2;
		string strWeb;
		string strOther1;
		string strOther2;
		SqlConnection sqlConn;
		/// <summary>
		/// Each data method except the DataTable FetchData replaces this with a new command and
		/// disposes it before returning, so parameters never carry over between calls.
		/// </summary>
		SqlCommand objSQlComm;
		/// <summary>
		/// Null until the first BeginTransaction. After a commit or rollback its Connection is
		/// null, which the catch blocks test so that they do not roll back a transaction that is
		/// already finished.
		/// </summary>
		SqlTransaction sqlTran;
		/// <summary>
		/// Holds the message of the most recent failure. No method clears it on success, so read it
		/// only after a false, 0 or -1 result.
		/// </summary>
		string strErrMsg;
		/// <summary>
		/// Every string starts as an empty string rather than null, so inserting a freshly built
		/// object sends empty strings for unset fields. Every ID starts at 0.
		/// </summary>
		public Banker()
		{
			strDescription = "";
			strBranchName = "";
			strSortCode = "";
			strFileAs = "";
			intContact1ID = 0;
			strContact1 = "";
			strPosition1 = "";
			intContact2ID = 0;
			strContact2 = "";
			strPosition2 = "";
			intNameID = 0;
			intAddrID1 = 0;
			intAddrID2 = 0;
			intAddrID3 = 0;
			intID = 0;
			intUserID = 0;
			strPhone1 = "";
			strPhone2 = "";
			strMobile1 = "";
			strMobile2 = "";
			strFax = "";
			strEmail1 = "";
			strEmail2 = "";
			strWeb = "";
			strOther1 = "";
			strOther2 = "";
			sqlConn = null;
			objSQlComm = null;
			strErrMsg = "";
		}

		private bool ValidateData()
		{
				return true;
			
		}
		/// <summary>
		/// Adds the current properties as a new Banker row inside a transaction and, on success,
		/// stores the generated key in ID and returns true. On a SqlException it rolls back, closes
		/// the connection and returns false with ErrorMsg set.
		/// </summary>
		public bool InsertData()
		{
			string strSQLComm;
			SqlDataReader odbReader = null;

			if (! ValidateData())
				return false;
			try
			{
				// An already open connection is closed and reopened, so BeginTransaction always
				// starts on a freshly opened connection.
				if (this.sqlConn.State != System.Data.ConnectionState.Closed)
					this.sqlConn.Close();
				this.sqlConn.Open();
				sqlTran = this.sqlConn.BeginTransaction();

				this.objSQlComm = new SqlCommand();
				this.objSQlComm.Connection = this.sqlConn;
				this.objSQlComm.Transaction = this.sqlTran;

				// The column list and the VALUES list name the same fields in the same order. A
				// new column has to be added to both lists and given a matching parameter below.
				strSQLComm = "INSERT INTO Banker (NameID, AddrID, AddrID1, AddrID2, AddrID3, ";
				strSQLComm += "Phone1, Phone2, Mobile1, Mobile2, Fax, Email1, Email2, Web, Other1, Other2, ";
				strSQLComm += "BranchName, SortCode, FileAs, Contact1ID, Contact1, Position1, Contact2ID, Contact2, Position2, ";
				strSQLComm += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				strSQLComm += "VALUES (@NameID, @AddrID, @AddrID1, @AddrID2, @AddrID3, ";
				strSQLComm += "@Phone1, @Phone2, @Mobile1, @Mobile2, @Fax, @Email1, @Email2, @Web, @Other1, @Other2, ";
				strSQLComm += "@BranchName, @SortCode, @FileAs, @Contact1ID, @Contact1, @Position1, @Contact2ID, @Contact2, @Position2, ";
				strSQLComm += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";
				// Appending SELECT @@IDENTITY makes the batch return the key generated by the
				// insert as a one-row result. That is why the command runs through ExecuteReader
				// rather than ExecuteNonQuery.
				strSQLComm += "SELECT @@IDENTITY AS ID";

				this.objSQlComm.CommandText = strSQLComm;

				this.objSQlComm.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@AddrID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@AddrID1", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@AddrID2", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@AddrID3", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Phone1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Phone2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Mobile1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Mobile2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Fax", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Email1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Email2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Web", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Other1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Other2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@BranchName", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@SortCode", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@FileAs", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Contact1ID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Contact1", System.Data.SqlDbType.VarChar));
			
				this.objSQlComm.Parameters.Add(new SqlParameter("@Position1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Contact2ID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Contact2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Position2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
				this.objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));

				this.objSQlComm.Parameters["@NameID"].Value = this.NameID;
				// AddrID is always written as 0; only AddrID1 to AddrID3 carry property values.
				this.objSQlComm.Parameters["@AddrID"].Value = 0;
				
				this.objSQlComm.Parameters["@AddrID1"].Value = this.AddrID1;
				this.objSQlComm.Parameters["@AddrID2"].Value = this.AddrID2;
				this.objSQlComm.Parameters["@AddrID3"].Value = this.AddrID3;
				this.objSQlComm.Parameters["@Phone1"].Value = this.Phone1;
				this.objSQlComm.Parameters["@Phone2"].Value = this.Phone2;
				this.objSQlComm.Parameters["@Mobile1"].Value = this.Mobile1;
				this.objSQlComm.Parameters["@Mobile2"].Value = this.Mobile2;
				this.objSQlComm.Parameters["@Fax"].Value = this.Fax;
				this.objSQlComm.Parameters["@Email1"].Value = this.Email1;
				this.objSQlComm.Parameters["@Email2"].Value = this.Email2;
				this.objSQlComm.Parameters["@Web"].Value = this.Web;
				this.objSQlComm.Parameters["@Other1"].Value = this.Other1;
				this.objSQlComm.Parameters["@Other2"].Value = this.Other2;
				this.objSQlComm.Parameters["@BranchName"].Value = this.BranchName;
				this.objSQlComm.Parameters["@SortCode"].Value = this.SortCode;
				this.objSQlComm.Parameters["@FileAs"].Value = this.FileAs;
				this.objSQlComm.Parameters["@Contact1ID"].Value = this.Contact1ID;
				this.objSQlComm.Parameters["@Contact1"].Value = this.Contact1;
				
				this.objSQlComm.Parameters["@Position1"].Value = this.Position1;
				this.objSQlComm.Parameters["@Contact2ID"].Value = this.Contact2ID;
				this.objSQlComm.Parameters["@Contact2"].Value = this.Contact2;
				this.objSQlComm.Parameters["@Position2"].Value = this.Position2;
				// Both the creator and the last-changer columns take UserID, and both timestamps
				// come from this machine's local clock at call time.
				this.objSQlComm.Parameters["@CreatedBy"].Value = this.UserID;
				this.objSQlComm.Parameters["@CreatedOn"].Value = System.DateTime.Now;
				this.objSQlComm.Parameters["@LastChangedBy"].Value = this.UserID;
				this.objSQlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

				odbReader = this.objSQlComm.ExecuteReader();
				// If no row comes back, ID keeps its previous value and the method still returns
				// true.
				if (odbReader.Read())
				{
					// @@IDENTITY is returned as a numeric value, so Convert.ToInt32 is needed to
					// turn it into the int key.
					this.ID = Convert.ToInt32(odbReader["ID"]);
				}
				this.objSQlComm.Parameters.Clear();
				// The reader is closed before Commit because a connection with an open reader is
				// busy, and the commit would fail.
				odbReader.Close();
				this.sqlTran.Commit();
				this.objSQlComm.Dispose();
				this.sqlConn.Close();
				return true;
			}
			catch (SqlException ex)
			{
				this.ErrorMsg = ex.Message.ToString();
				// Rollback runs only while the transaction is still live. If the failure happened
				// before BeginTransaction, sqlTran may still hold a finished transaction from an
				// earlier call, whose Connection is null.
				if (this.sqlTran != null && this.sqlTran.Connection != null)
					this.sqlTran.Rollback();
				if (this.objSQlComm != null)
					this.objSQlComm.Dispose();
				this.sqlConn.Close();
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Finds the Banker row whose NameID equals the argument and whose BranchName equals the
		/// current BranchName property, stores its key in ID and returns it. Example: with
		/// BranchName "North" and intName_ID 7, it returns the ID of the row (7, "North"), or 0
		/// when no such row exists. A SqlException also gives 0. If several rows match, only the
		/// first one read is used.
		/// </summary>
		public int GetBankerID(int intName_ID)
		{
			string strSQLComm;
			int intReturn = 0;
			SqlDataReader odbReader = null;

			try
			{
				// Closing first ensures the explicit Open below never runs on an already open
				// connection.
				if (this.sqlConn.State != System.Data.ConnectionState.Closed)
					this.sqlConn.Close();
				strSQLComm = "SELECT ID FROM Banker WHERE NameID = @NameID AND BranchName = @Branch";
				this.objSQlComm = new SqlCommand(strSQLComm, this.sqlConn);
				this.objSQlComm.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters["@NameID"].Value = intName_ID;
				this.objSQlComm.Parameters.Add(new SqlParameter("@Branch", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters["@Branch"].Value = this.strBranchName;
				this.objSQlComm.Connection.Open();
				odbReader = this.objSQlComm.ExecuteReader();
				if ((odbReader != null))
				{
					if (odbReader.Read())
						intReturn = Convert.ToInt32(odbReader["ID"].ToString());
					odbReader.Close();
				}
				// Only the command is disposed here and the connection stays open. The other data
				// methods either close an open connection or reuse it before they start.
				this.objSQlComm.Dispose();
				this.ID = intReturn;
				return intReturn;
			}
			catch (SqlException ex)
			{
				this.ErrorMsg = ex.Message.ToString();
				this.objSQlComm.Dispose();
				return 0;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Loads AddrID1, AddrID2 and AddrID3 of the row keyed by ID into the properties and
		/// returns AddrID1. When no row matches, it returns 0 and leaves the three properties
		/// unchanged. On a SqlException it returns -1.
		/// </summary>
		public int GetAddrID()
		{
			string strSQLComm;
			int intReturn = 0;
			SqlDataReader odbReader = null;

			try
			{
				if (this.sqlConn.State != System.Data.ConnectionState.Closed)
					this.sqlConn.Close();
				strSQLComm = "SELECT AddrID1,AddrID2,AddrID3 FROM Banker WHERE ID = @ID";
				this.objSQlComm = new SqlCommand(strSQLComm, this.sqlConn);
				this.objSQlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters["@ID"].Value = this.ID;
				this.objSQlComm.Connection.Open();
				odbReader = this.objSQlComm.ExecuteReader();
				if ((odbReader != null))
				{
					if (odbReader.Read())
					{
						// These conversions have no empty check. A NULL column reads as an empty
						// string, so Convert.ToInt32 throws FormatException, and that exception is
						// not caught here.
						this.AddrID1 = Convert.ToInt32(odbReader["AddrID1"].ToString());
						this.AddrID2 = Convert.ToInt32(odbReader["AddrID2"].ToString());
						this.AddrID3 = Convert.ToInt32(odbReader["AddrID3"].ToString());
						intReturn = this.AddrID1;
					}
					odbReader.Close();
				}
				this.objSQlComm.Dispose();
				this.sqlConn.Close();
				return intReturn;
			}
			catch (SqlException ex)
			{
				this.ErrorMsg = ex.Message.ToString();
				this.objSQlComm.Dispose();
				this.sqlConn.Close();
				return -1;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Rewrites every editable column of the row keyed by ID, then copies NameID, BranchName
		/// and SortCode to the CONTACT rows linked to this banker. Both statements run in one
		/// transaction, so either both commit or, on a SqlException, both roll back and false is
		/// returned.
		/// </summary>
		public bool UpdateData()
		{
			string strSQLComm;

			if (! ValidateData())
				return false;
			try
			{
				// An open connection is reused here rather than closed and reopened.
				if (this.sqlConn.State == System.Data.ConnectionState.Closed)
					this.sqlConn.Open();
				sqlTran = this.sqlConn.BeginTransaction();

				this.objSQlComm = new SqlCommand();
				this.objSQlComm.Connection = this.sqlConn;
				this.objSQlComm.Transaction = this.sqlTran;

				// CreatedBy and CreatedOn are not in the SET list, so an update keeps the original
				// creation values.
				strSQLComm = "UPDATE Banker SET NameID = @NameID, BranchName = @BranchName, SortCode = @SortCode, ";
				strSQLComm += "FileAs = @FileAs, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3, ";
				strSQLComm += "Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, ";
				strSQLComm += "Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2, ";
				strSQLComm += "Contact1ID = @Contact1ID, Contact1 = @Contact1, Position1 = @Position1, ";
				strSQLComm += "Contact2ID = @Contact2ID, Contact2 = @Contact2, Position2 = @Position2, ";
				strSQLComm += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				strSQLComm += "WHERE ID = @ID";

				this.objSQlComm.CommandText = strSQLComm;
				this.objSQlComm.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@BranchName", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@SortCode", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@FileAs", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@AddrID1", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@AddrID2", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@AddrID3", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Phone1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Phone2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Mobile1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Mobile2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Fax", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Email1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Email2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Web", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Other1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Other2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Contact1ID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Contact1", System.Data.SqlDbType.VarChar));
				
				this.objSQlComm.Parameters.Add(new SqlParameter("@Position1", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Contact2ID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Contact2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@Position2", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));				
				this.objSQlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters["@NameID"].Value = this.NameID;
				this.objSQlComm.Parameters["@BranchName"].Value = this.BranchName;
				this.objSQlComm.Parameters["@SortCode"].Value = this.SortCode;
				this.objSQlComm.Parameters["@FileAs"].Value = this.FileAs;
				this.objSQlComm.Parameters["@AddrID1"].Value = this.AddrID1;
				this.objSQlComm.Parameters["@AddrID2"].Value = this.AddrID2;
				this.objSQlComm.Parameters["@AddrID3"].Value = this.AddrID3;
				this.objSQlComm.Parameters["@Phone1"].Value = this.Phone1;
				this.objSQlComm.Parameters["@Phone2"].Value = this.Phone2;
				this.objSQlComm.Parameters["@Mobile1"].Value = this.Mobile1;
				this.objSQlComm.Parameters["@Mobile2"].Value = this.Mobile2;
				this.objSQlComm.Parameters["@Fax"].Value = this.Fax;
				this.objSQlComm.Parameters["@Email1"].Value = this.Email1;
				this.objSQlComm.Parameters["@Email2"].Value = this.Email2;
				this.objSQlComm.Parameters["@Web"].Value = this.Web;
				this.objSQlComm.Parameters["@Other1"].Value = this.Other1;
				this.objSQlComm.Parameters["@Other2"].Value = this.Other2;
				this.objSQlComm.Parameters["@Contact1ID"].Value = this.Contact1ID;
				this.objSQlComm.Parameters["@Contact1"].Value = this.Contact1;
			
				this.objSQlComm.Parameters["@Position1"].Value = this.Position1;
				this.objSQlComm.Parameters["@Contact2ID"].Value = this.Contact2ID;
				this.objSQlComm.Parameters["@Contact2"].Value = this.Contact2;
				this.objSQlComm.Parameters["@Position2"].Value = this.Position2;
				
				this.objSQlComm.Parameters["@LastChangedBy"].Value = this.UserID;
				this.objSQlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
				this.objSQlComm.Parameters["@ID"].Value = this.ID;
				// The affected row count is ignored, so an ID that matches no row still leads to a
				// commit and a true result.
				this.objSQlComm.ExecuteNonQuery();
				// The parameters must be cleared because the second statement adds @NameID,
				// @BranchName, @SortCode and @ID again. Without clearing, the command would also
				// carry every parameter of the first statement.
				this.objSQlComm.Parameters.Clear();

				// CONTACT rows are matched by ContactType 'Banker' and a ContactID equal to this
				// banker's ID, so they end up with the same NameID, BranchName and SortCode as the
				// Banker row.
				this.objSQlComm.CommandText = "UPDATE CONTACT SET NameID = @NameID, BranchName = @BranchName, SortCode = @SortCode WHERE ContactType = 'Banker' AND ContactID = @ID";
				
				this.objSQlComm.Parameters.Add(new SqlParameter("@NameID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters.Add(new SqlParameter("@BranchName", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@SortCode", System.Data.SqlDbType.VarChar));
				this.objSQlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));

				this.objSQlComm.Parameters["@NameID"].Value = this.NameID;
				this.objSQlComm.Parameters["@BranchName"].Value = this.BranchName;
				this.objSQlComm.Parameters["@SortCode"].Value = this.SortCode;
				this.objSQlComm.Parameters["@ID"].Value = this.ID;

				this.objSQlComm.ExecuteNonQuery();
				this.sqlTran.Commit();
				this.objSQlComm.Dispose();
				this.sqlConn.Close();
				return true;
			}
			catch (SqlException ex)
			{
				this.ErrorMsg = ex.Message.ToString();
				if (this.sqlTran != null && this.sqlTran.Connection != null)
					this.sqlTran.Rollback();
				if (this.objSQlComm != null)
					this.objSQlComm.Dispose();
				this.sqlConn.Close();
				return false;
			}
			finally
			{
			}
		}
		
		/// <summary>
		/// Deletes the Banker row keyed by ID in its own transaction and touches only the Banker
		/// table. It returns true even when no row had that ID, and on a SqlException it rolls back
		/// and returns false.
		/// </summary>
		public bool DeleteData()
		{
			string strSQLComm;

			try
			{
				if (this.sqlConn.State == System.Data.ConnectionState.Closed)
					this.sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();

				this.objSQlComm = new SqlCommand();
				this.objSQlComm.Connection = this.sqlConn;
				this.objSQlComm.Transaction = this.sqlTran;
				strSQLComm = "DELETE FROM Banker WHERE ID = @ID";
				this.objSQlComm.CommandText = strSQLComm;
				this.objSQlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters["@ID"].Value = this.ID;
				this.objSQlComm.ExecuteNonQuery();
				this.sqlTran.Commit();
				this.objSQlComm.Dispose();
				this.sqlConn.Close();
				return true;
			}
			catch (SqlException ex)
			{
				this.ErrorMsg = ex.Message.ToString();
				if (this.sqlTran != null && this.sqlTran.Connection != null)
					this.sqlTran.Rollback();
				if (this.objSQlComm != null)
					this.objSQlComm.Dispose();
				this.sqlConn.Close();
				return false;
			}
			finally
			{
			}
		}
		
		/// <summary>
		/// Loads every property except UserID from the row keyed by ID, taking Description from the
		/// joined NAME row. It returns true both when the row was read and when no row matched, and
		/// in the second case the properties keep their earlier values, so true does not prove the
		/// row exists. A SqlException gives false with ErrorMsg set.
		/// </summary>
		public bool FetchData()
		{
			string strSQLComm;
			SqlDataReader odbReader = null;

			try
			{
				if (this.sqlConn.State != System.Data.ConnectionState.Closed)
					this.sqlConn.Close();
				strSQLComm = "SELECT B.ID, B.AddrID1, B.AddrID2,  B.AddrID3, B.NameID, N.Name as Description, B.BranchName, B.SortCode, B.FileAs, B.Phone1, B.Phone2, B.Mobile1, B.Mobile2, B.Fax, B.Email1, B.Email2, B.Web, B.Other1, B.Other2, ";
				strSQLComm += "B.Contact1ID, B.Contact1, B.Position1, B.Contact2ID, B.Contact2, B.Position2 FROM Banker B ";
				// The LEFT JOIN keeps a banker whose NameID has no NAME row. Its Description then
				// reads as an empty string, because a DBNull converts to "".
				strSQLComm += "LEFT Join NAME N On N.ID = B.NameID WHERE B.ID = @ID";

				this.objSQlComm = new SqlCommand(strSQLComm, this.sqlConn);
				this.objSQlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				this.objSQlComm.Parameters["@ID"].Value = this.ID;
				this.objSQlComm.Connection.Open();
				odbReader = this.objSQlComm.ExecuteReader();
				if ((odbReader != null))
				{
					if (odbReader.Read())
					{
						// NameID has no empty check, so a NULL NameID makes Convert.ToInt32 throw
						// FormatException, which is not caught here.
						this.NameID = Convert.ToInt32(odbReader["NameID"].ToString());
						this.Description = odbReader["Description"].ToString();
						this.BranchName = odbReader["BranchName"].ToString();
						this.SortCode = odbReader["SortCode"].ToString();
						this.FileAs = odbReader["FileAs"].ToString();
						// The ID columns from here on are converted only when non-empty. A NULL
						// leaves the property with the value it held before the call, not 0.
						if ((odbReader["Contact1ID"].ToString().Length > 0))
							this.Contact1ID = Convert.ToInt32(odbReader["Contact1ID"].ToString());
						this.Contact1 = odbReader["Contact1"].ToString();
						this.Position1 = odbReader["Position1"].ToString();						
						if ((odbReader["Contact2ID"].ToString().Length > 0))
							this.Contact2ID = Convert.ToInt32(odbReader["Contact2ID"].ToString());
						this.Contact2 = odbReader["Contact2"].ToString();
						this.Position2 = odbReader["Position2"].ToString();
						if ((odbReader["AddrID1"].ToString().Length > 0))
							this.AddrID1 = Convert.ToInt32(odbReader["AddrID1"].ToString());
						if ((odbReader["AddrID2"].ToString().Length > 0))
							this.AddrID2 = Convert.ToInt32(odbReader["AddrID2"].ToString());
						if ((odbReader["AddrID3"].ToString().Length > 0))
							this.AddrID3 = Convert.ToInt32(odbReader["AddrID3"].ToString());
						this.Phone1 = odbReader["Phone1"].ToString();
						this.Phone2 = odbReader["Phone2"].ToString();
						this.Mobile1 = odbReader["Mobile1"].ToString();
						this.Mobile2 = odbReader["Mobile2"].ToString();
						this.Fax = odbReader["Fax"].ToString();
						this.Email1 = odbReader["Email1"].ToString();
						this.Email2 = odbReader["Email2"].ToString();
						this.Web = odbReader["Web"].ToString();
						this.Other1 = odbReader["Other1"].ToString();
						this.Other2 = odbReader["Other2"].ToString();
						odbReader.Close();
						this.objSQlComm.Dispose();
						this.sqlConn.Close();
						return (true);
					}
					    
					odbReader.Close();
					this.objSQlComm.Dispose();
					this.sqlConn.Close();
					return (true);
				}
				this.sqlConn.Close();
				this.objSQlComm.Dispose();
				return (false);
			}
			catch (SqlException ex)
			{
				this.ErrorMsg = ex.Message.ToString();
				this.sqlConn.Close();
				this.objSQlComm.Dispose();
				return (false);
			}
			finally
			{
			}
		}

		/// <summary>
		/// Fills dtbl with one row per banker that has a matching NAME row, using the columns ID,
		/// NameID, BankName, BranchName and SortCode, sorted by bank name and then branch. It
		/// returns false and stores the message on a SqlException.
		/// </summary>
		public bool FetchData(DataTable dtbl)
		{

			// Clearing the rows keeps a table reused from an earlier call from collecting
			// duplicates; its columns stay in place.
			if (dtbl != null) //Clear Datatable if it was initialized   
				dtbl.Rows.Clear();
			bool blnRec = true;


			// The connection is closed first because SqlDataAdapter.Fill opens a closed connection
			// itself and closes it again when finished.
			if (this.sqlConn.State != System.Data.ConnectionState.Closed)
				this.sqlConn.Close();
			
			SqlDataAdapter objDa = new SqlDataAdapter();
			string strSQLComm = "";
			strSQLComm = "SELECT B.ID,BN.ID as NameID,BN.Name as BankName, B.BranchName, B.SortCode FROM Banker B ";
			// The INNER JOIN drops bankers whose NameID has no NAME row, unlike the single-row
			// FetchData.
			strSQLComm += "INNER JOIN NAME BN ON B.NAMEID = BN.ID ";
			strSQLComm += "ORDER BY BN.Name, B.BranchName ";


			objDa.SelectCommand = new SqlCommand(strSQLComm, this.sqlConn);
			try
			{
				objDa.Fill(dtbl);
			}
			catch (SqlException ex)
			{
				blnRec = false;
				strErrMsg = ex.Message;
			}
			finally
			{
				// The connection is closed and the adapter disposed whether Fill succeeds or
				// throws a SqlException.
				this.sqlConn.Close();
				objDa.Dispose();
			}
		
			return (blnRec);

		}

		/// <summary>
		/// Asks a UserLock on the shared connection to insert a lock and returns its result. When
		/// the lock is refused, ErrorMsg becomes the lock's own message followed by a fixed second
		/// line. Any exception yields false without changing ErrorMsg.
		/// </summary>
		public bool SetLock()
		{
			try
			{
				bool ret_stat;
				VelroZo.UserLock ulock = new VelroZo.UserLock();
				ulock.Connection = this.sqlConn;
				ret_stat = ulock.Insertlock();
				if (! ret_stat)
				{
					this.ErrorMsg = ulock.ErrorMsg + "\nis already working on Other Information";
				}
				return (ret_stat);
			}
			catch
			{
				return (false);
			}
		}

		/// <summary>
		/// Asks a UserLock on the shared connection to release the lock and returns its result.
		/// Failures leave ErrorMsg untouched, and any exception yields false.
		/// </summary>
		public bool ReleaseLock()
		{
			try
			{
				bool ret_stat;
				VelroZo.UserLock ulock = new VelroZo.UserLock();
				ulock.Connection = this.sqlConn;
				ret_stat = ulock.Releaselock();
				return (ret_stat);
			}
			catch 
			{
				return (false);
			}
		}

		#region Property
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
		public int NameID
		{
			get
			{
				return intNameID;
			}
			set
			{
				intNameID = value;
			}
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
		public string BranchName
		{
			get
			{
				return strBranchName;
			}
			set
			{
				strBranchName = value;
			}
		}
		public string SortCode
		{
			get
			{
				return strSortCode;
			}
			set
			{
				strSortCode = value;
			}
		}
		public string FileAs
		{
			get
			{
				return strFileAs;
			}
			set
			{
				strFileAs = value;
			}
		}
		public int Contact1ID
		{
			get
			{
				return intContact1ID;
			}
			set
			{
				intContact1ID = value;
			}
		}
		public string Contact1
		{
			get
			{
				return strContact1;
			}
			set
			{
				strContact1 = value;
			}
		}
		public int Contact2ID
		{
			get
			{
				return intContact2ID;
			}
			set
			{
				intContact2ID = value;
			}
		}
		public string Contact2
		{
			get
			{
				return strContact2;
			}
			set
			{
				strContact2 = value;
			}
		}
		
		public string Position1
		{
			get
			{
				return strPosition1;
			}
			set
			{
				strPosition1 = value;
			}
		}		
		public string Position2
		{
			get
			{
				return strPosition2;
			}
			set
			{
				strPosition2 = value;
			}
		}
		public int AddrID1
		{
			get
			{
				return intAddrID1;
			}
			set
			{
				intAddrID1 = value;
			}
		}
		public int AddrID2
		{
			get
			{
				return intAddrID2;
			}
			set
			{
				intAddrID2 = value;
			}
		}
		public int AddrID3
		{
			get
			{
				return intAddrID3;
			}
			set
			{
				intAddrID3 = value;
			}
		}
		public string Phone1
		{
			get
			{
				return strPhone1;
			}
			set
			{
				strPhone1 = value;
			}
		}
		public string Phone2
		{
			get
			{
				return strPhone2;
			}
			set
			{
				strPhone2 = value;
			}
		}
		public string Mobile1
		{
			get
			{
				return strMobile1;
			}
			set
			{
				strMobile1 = value;
			}
		}
		public string Mobile2
		{
			get
			{
				return strMobile2;
			}
			set
			{
				strMobile2 = value;
			}
		}
		public string Fax
		{
			get
			{
				return strFax;
			}
			set
			{
				strFax = value;
			}
		}
		public string Email1
		{
			get
			{
				return strEmail1;
			}
			set
			{
				strEmail1 = value;
			}
		}
		public string Email2
		{
			get
			{
				return strEmail2;
			}
			set
			{
				strEmail2 = value;
			}
		}
		public string Web
		{
			get
			{
				return strWeb;
			}
			set
			{
				strWeb = value;
			}
		}
		public string Other1
		{
			get
			{
				return strOther1;
			}
			set
			{
				strOther1 = value;
			}
		}
		public string Other2
		{
			get
			{
				return strOther2;
			}
			set
			{
				strOther2 = value;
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
		/// Write-only. The object opens and closes this connection itself, so after a call returns
		/// it may be open or closed, depending on the method and the path taken.
		/// </summary>
		public SqlConnection Connection
		{
			set
			{
				sqlConn = value;
			}
		}

		/// <summary>
		/// Set by the data methods and by SetLock on failure. FetchData with a DataTable writes the
		/// backing field directly, which has the same effect.
		/// </summary>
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
	
		#endregion
	}
}
