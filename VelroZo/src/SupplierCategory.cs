/*
 * Adds, renames, deletes and lists supplier categories, which are rows of the Category table whose
 * GroupID is "SUPP". A caller sets Connection, UserID and the description properties, then calls
 * InsertData, UpdateData or DeleteData. Each of these first runs a Validate overload that counts
 * matching rows, then runs its own statement inside a transaction. Results come back as true or
 * false, with the failure text placed in ErrorMsg. All methods share one connection, command and
 * transaction field and open and close the connection for each query, so calls on one instance
 * must not overlap.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections;
using DevExpress.XtraEditors;
namespace VelroZo
{
	public class SupplierCategory
	{
		private string strDescName;
        /// <summary>
        /// Holds the description as it is currently stored, so UpdateData can find the row to
        /// rename while Description carries the new name.
        /// </summary>
        private string strOldDescName;
        private int intUserID;
        /// <summary>
        /// Only assigned on failure and never cleared, so it is meaningful only right after a call
        /// returns false or FetchData returns an empty string.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// Read only by the parameterless FetchData, as the row key for the lookup.
        /// </summary>
        private int intID = 0;
        /// <summary>
        /// Supplied from outside through Connection and opened and closed by each method, never
        /// disposed here; the command and transaction fields below are recreated by each call and
        /// disposed at its end.
        /// </summary>
        private SqlConnection sqlConn;
        private SqlCommand sqlComm;
        private SqlTransaction sqlTran;
       
        #region -------- Public Properties ------------
        /// <summary>
        /// Sets/returns the Unique ID.
        /// </summary>
        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }
        public string Description
        {
            get { return strDescName; }
            set { strDescName = value; }
        }
        public string OldDescription
        {
            get { return strOldDescName; }
            set { strOldDescName = value; }
        }
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }
        /// <summary>
        /// Write-only; must be set before any data method runs, since every method uses sqlConn
        /// without checking it for null.
        /// </summary>
        public SqlConnection Connection
        {
            set { sqlConn = value; }
        }
        public string ErrorMsg
        {
            get { return strErrMsg; }
        }
        #endregion
        #region ------- PRIVATE METHODS -----------
        /// <summary>
        /// Validation for blank info and duplicate to other record
        /// </summary>
        /// <returns>True if all validation are successfull.</returns>
        private bool Validate()
        {
            // Description must not be null, because Trim is called on it; a blank or
            // whitespace-only name fails here before the database is touched.
            bool flgReturn = true;  
            if (Description.Trim() == "")
            {
                strErrMsg = "Category Name Missing";
                flgReturn = false;
            }
            if (!flgReturn)
            {
                return flgReturn;
            }
            SqlDataReader myReader = null;
            try
            {
                // Closes a connection left open elsewhere, so that the Open call below does not
                // throw on an already open connection.
                if (sqlConn.State != ConnectionState.Closed) { sqlConn.Close(); }
                // Counts rows with the same name in the supplier group. The trimmed name is
                // compared, so " Tools " is checked as "Tools".
                string strSQL = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID";
                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = Description.Trim();
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "SUPP";
                sqlConn.Open();
                myReader = sqlComm.ExecuteReader();
                // COUNT always yields exactly one row; a CNT of 1 or more means the name is taken,
                // and 0 lets the insert go ahead.
                if (myReader.Read())
                {
                    if (Convert.ToInt32(myReader["CNT"]) > 0)
                    {
                        strErrMsg = "This category already exists";
                        flgReturn = false;
                    }
                }
            }
            catch (SqlException err)
            {
                strErrMsg = err.Message;
                flgReturn = false;
            }
            finally
            {
                if (myReader != null) { myReader.Close(); }
                sqlConn.Close();
                sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return flgReturn;
        }
        /// <summary>
        /// Validation for blank info and existence of the record
        /// </summary>
        /// <returns>True if all validation are successfull.</returns>
        private bool Validate(string strDelCode)
        {
            // Existence check used before a delete; a blank name fails without a query.
            if (strDelCode.Trim() == "")
            {
                strErrMsg = "Category Name Missing";
                return false;
            }
            Cursor.Current = Cursors.WaitCursor;
            SqlDataReader myReader = null;
            bool flgReturn = true;
            try
            {
                if (sqlConn.State != ConnectionState.Closed) { sqlConn.Close(); }
                string strSQL = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID ";
                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                // The name is passed untrimmed here, so it must match the stored text exactly,
                // surrounding spaces included.
                sqlComm.Parameters["@Description"].Value = strDelCode;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "SUPP";
                sqlConn.Open();
                myReader = sqlComm.ExecuteReader();
                if (myReader.Read())
                {
                    // A count of 0 means nothing to delete and yields "Category not Found".
                    if (Convert.ToInt32(myReader["CNT"]) <= 0)
                    {
                        strErrMsg = "Category not Found";
                        flgReturn = false;
                    }
                }
                else
                {
                    // Reached only if the count query returns no row at all.
                    flgReturn = false;
                    strErrMsg = "Record not Found";
                }
            }
            catch (SqlException err)
            {
                strErrMsg = err.Message;
                flgReturn = false;
            }
            finally
            {
                if (myReader != null) { myReader.Close(); }
                sqlConn.Close();
                sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return flgReturn;
        }

		/// <summary>
		/// Validation for blank info, existence of the old record and duplicate to other record
		/// </summary>
		/// <returns>True if all validation are successfull.</returns>
		private bool Validate(string strOldCode,string strNewCode)
		{
			// Both names must be non-blank; the new name is tested first, though either test gives
			// the same message.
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
		    Cursor.Current = Cursors.WaitCursor;
			SqlDataReader myReader = null;
			bool flgReturn = true;
			// The first phase checks that the old name still exists in the supplier group, so a
			// row renamed or deleted elsewhere is reported as not found.
			try
			{
                if (sqlConn.State != ConnectionState.Closed) { sqlConn.Close(); }
				string strSQL = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID";
				sqlComm = new SqlCommand(strSQL,sqlConn);
				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters["@Description"].Value = strOldCode;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "SUPP";
				sqlConn.Open();
				myReader = sqlComm.ExecuteReader();
				if (myReader.Read())
				{
					if (Convert.ToInt32(myReader["CNT"]) <= 0)
					{
                        strErrMsg = "Category not Found";
						flgReturn = false;
					}
				}
				else
				{
					flgReturn = false;
					strErrMsg = "Record not Found";
				}
			}
			catch (SqlException err)
			{
				strErrMsg = err.Message;
				flgReturn = false;
			}
			finally
			{
				if (myReader != null) { myReader.Close(); }
				sqlConn.Close();
				sqlComm.Dispose();
				Cursor.Current = Cursors.Default;
			}
			// Stops before the duplicate query once the old row is missing or the query failed.
			if (!flgReturn)
			{
				return flgReturn;
			}
			// The duplicate check runs only when the trimmed names differ. Renaming "Tools" to
			// "Tools " skips it, because the old row is already known to exist and would otherwise
			// count as a clash with itself.
			if (strOldCode.Trim() != strNewCode.Trim())
			{
				try
				{
                    if (sqlConn.State != ConnectionState.Closed) { sqlConn.Close(); }
					string strSQL = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID";
					sqlComm = new SqlCommand(strSQL,sqlConn);
					sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
					sqlComm.Parameters["@Description"].Value = strNewCode.Trim();
                    sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                    sqlComm.Parameters["@GroupID"].Value = "SUPP";
					sqlConn.Open();
					myReader = sqlComm.ExecuteReader();
					if (myReader.Read())
					{
						// Any existing row with the new name, for example a CNT of 1, blocks the
						// rename.
						if (Convert.ToInt32(myReader["CNT"]) > 0)
						{
                            strErrMsg = "This category already exists";
							flgReturn = false;
						}
					}
				}
				catch (SqlException err)
				{
					strErrMsg = err.Message;
					flgReturn = false;
				}
				finally
				{
					if (myReader != null) { myReader.Close(); }
					sqlConn.Close();
					sqlComm.Dispose();
					Cursor.Current = Cursors.Default;
				}
			}
			return flgReturn;
		}
		#endregion
        #region ---------------- PUBLIC METHODS ----------------
        /// <summary>
		/// Save a new record
		/// </summary>
		/// <returns>True during successfull insertion</returns>
		public bool InsertData()
		{
			// A blank or duplicate name stops the insert, and ErrorMsg already holds the reason.
			if (!Validate())
			{
				return false;
			}
			Cursor.Current = Cursors.WaitCursor;
			bool flgReturn = true;
			try
			{
				string strSQL = "INSERT INTO Category (GroupID, Description, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                strSQL += "VALUES (@GroupID, @Description, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
				// Validate closes the connection in its finally block, so the connection is
				// normally reopened here.
				if (sqlConn.State == ConnectionState.Closed) { sqlConn.Open();}
				// The single insert runs inside a transaction, so a SqlException leaves no partial
				// row once it is rolled back.
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand(strSQL,sqlConn);
				sqlComm.Transaction = sqlTran;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn",SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));
                // GroupID is fixed, which is what makes a row a supplier category for every query
                // in this class.
                sqlComm.Parameters["@GroupID"].Value = "SUPP";
				sqlComm.Parameters["@Description"].Value = Description;
				sqlComm.Parameters["@CreatedBy"].Value = UserID;
				// DateTime.Now is read separately for the created and the last-changed stamps, so
				// the two values can differ slightly.
				sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
				sqlComm.Parameters["@LastChangedBy"].Value = UserID;
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
			}
			catch (SqlException err)
			{
				// SqlTransaction.Connection is null once the transaction has been committed or
				// rolled back, so this guard avoids a second completion.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg = err.Message;
				flgReturn = false;
			}
			finally
			{
				// Runs on success and failure alike, leaving the shared connection closed for the
				// next call.
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();
				if (sqlTran != null) sqlTran.Dispose();
				Cursor.Current = Cursors.Default;
			}
			return flgReturn;
		}
		/// <summary>
		/// Update an existing record
		/// </summary>
		/// <returns>True during successfull updating</returns>
        public bool UpdateData()
        {
            // Validate checks that OldDescription exists and that a changed Description is not
            // already taken, so both properties must be set before calling.
            if (!Validate(OldDescription,Description))
			{
				return false;
			}
			Cursor.Current = Cursors.WaitCursor;
			bool flgReturn = true;
			try
			{
                string strSQL = "UPDATE Category SET Description = @Description, ";
				strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                // Every row in the supplier group with the old name is renamed; the number of
                // affected rows is not checked, so success means only that no SqlException
                // occurred.
                strSQL += "WHERE Description = @OldDescription AND GroupID = @GroupID";
				if (sqlConn.State == ConnectionState.Closed) { sqlConn.Open();}
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand(strSQL,sqlConn);
				sqlComm.Transaction = sqlTran;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@OldDescription", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));
				sqlComm.Parameters["@Description"].Value = Description;
                // Parameters are matched by name, so the order in which their values are set does
                // not matter.
                sqlComm.Parameters["@GroupID"].Value = "SUPP";
                sqlComm.Parameters["@OldDescription"].Value = OldDescription;
				sqlComm.Parameters["@LastChangedBy"].Value = UserID;
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
			}
			catch (SqlException err)
			{
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg = err.Message;
				flgReturn = false;
			}
			finally
			{
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();
				if (sqlTran != null) sqlTran.Dispose();
				Cursor.Current = Cursors.Default;
			}
			return flgReturn;
        }
		/// <summary>
		/// Delete an existing record
		/// </summary>
		/// <returns>True during successfull deletion</returns>
        public bool DeleteData()
        {
            // Delete requires the name to exist, compared exactly without trimming.
            if (!Validate(Description))
			{
				return false;
			}
			bool flgReturn = true;
			try
			{
                // Removes every supplier-group row that has this name; rows with the same name in
                // other groups are kept.
                string strSQL = "DELETE FROM CateGory WHERE Description = @Description AND GroupID = @GroupID";
				if (sqlConn.State == ConnectionState.Closed) { sqlConn.Open();}
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand(strSQL,sqlConn);
				sqlComm.Transaction = sqlTran;
				sqlComm.Parameters.Add(new SqlParameter("@Description",SqlDbType.VarChar));
				sqlComm.Parameters["@Description"].Value = Description;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "SUPP";
				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
			}
			catch (SqlException err)
			{
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg = err.Message;
				flgReturn = false;
			}
			finally
			{
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();
				if (sqlTran != null) sqlTran.Dispose();
				Cursor.Current = Cursors.Default;
			}
			return flgReturn;
		}
		/// <summary>
		/// Retrieves the all Category
		/// </summary>
        public bool FetchData(CheckedListBoxControl cbx_Category,ArrayList arListIdValue)
		{
			// Fills a caller's checked list and a parallel ID list with all supplier categories,
			// ordered by name.
			Cursor.Current = Cursors.WaitCursor;
			SqlDataReader myReader = null;
			bool flgReturn = true;
			try
			{
                if (sqlConn.State != ConnectionState.Closed) { sqlConn.Close(); }
                string strSQL = "SELECT ID,Description FROM Category WHERE GroupID = @GroupID ORDER BY Description";
                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "SUPP";
				sqlConn.Open();
				myReader = sqlComm.ExecuteReader();
				// The two lists grow in step, so index i in arListIdValue holds, as a string, the
				// ID of item i in the checked list. Rows are appended to what the lists already
				// hold, so a caller wanting a fresh list must clear both first.
				while(myReader.Read())
				{
                    arListIdValue.Add(myReader["ID"].ToString());
                    cbx_Category.Items.Add(myReader["Description"].ToString());
				}
				myReader.Close();
			}
			catch (SqlException err)
			{
				strErrMsg = err.Message;
				flgReturn = false;
			}
			// Cleanup follows the catch rather than a finally block, so it runs after a
			// SqlException but is skipped if any other exception propagates.
			sqlConn.Close();
			sqlComm.Dispose();
			Cursor.Current = Cursors.Default;
			return flgReturn;
        }
        /// <summary>
        /// Looks up one supplier-category name by ID. It returns an empty string when no row
        /// matches or a SqlException occurs, and in both cases sets ErrorMsg.
        /// </summary>
        public string FetchData()
        {
            Cursor.Current = Cursors.WaitCursor;
            SqlDataReader myReader = null;
            string strReturn = "";
            try
            {
                if (sqlConn.State != ConnectionState.Closed) { sqlConn.Close(); }
                // Filtering on GroupID as well means an ID that belongs to another group reads as
                // "Record not Found".
                string strSQL = "SELECT ID,Description FROM Category WHERE GroupID = @GroupID AND ID = @ID";
                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = ID;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "SUPP";
                sqlConn.Open();
                myReader = sqlComm.ExecuteReader();
                if (myReader.Read())
                {
                    strReturn = myReader["Description"].ToString();
                }
                else
                {
                    strErrMsg = "Record not Found";
                }
                myReader.Close();
            }
            catch (SqlException err)
            {
                strErrMsg = err.Message;
            }
            sqlConn.Close();
            sqlComm.Dispose();
            Cursor.Current = Cursors.Default;
            return strReturn;
        }
        #endregion
	}
}
