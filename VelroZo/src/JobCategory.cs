/*
 * Adds, renames, deletes and lists job categories in the Category table, always scoped to the
 * group ID "JOBS". A caller sets Connection, then Description, OldDescription, UserID or ID as the
 * operation needs, calls one public method, and reads ErrorMsg when it gets false or an empty
 * string back. Each write first runs a matching private Validate overload, which checks existence
 * or duplicates with its own query, then runs one parameterized statement inside a transaction.
 * The connection, command and transaction are fields shared by all methods, and the methods close
 * the connection when they finish.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Collections;
namespace VelroZo
{

	/// <summary>
	/// Holds the input fields for one category operation; results and failures come back through
	/// return values and ErrorMsg, and SqlException is the only exception type any method here
	/// catches.
	/// </summary>
	public class JobCategory
	{

		/// <summary>
		/// Inserts one row for Description after Validate() rejects a blank or already-used name,
		/// stamping CreatedBy and LastChangedBy with UserID and both timestamps with the local
		/// clock. Returns false with ErrorMsg set on validation failure or SqlException, and in the
		/// latter case rolls the transaction back.
		/// </summary>
		public bool InsertData()
		{
			if (!Validate())
			{
				return false;
			}

			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			bool bSuccess = true;
			try
			{
                string sqlStmt;



                sqlStmt = "INSERT INTO Category (GroupID, Description, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                sqlStmt = sqlStmt + "VALUES (@GroupID, @Description, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";

                // Validate leaves the connection closed, so it is reopened here; a connection that
                // is already open is reused as it is.
                if (sqlConn.State == System.Data.ConnectionState.Closed)
                    sqlConn.Open();

                sqlTran = sqlConn.BeginTransaction();

				sqlComm = new SqlCommand(sqlStmt, sqlConn);

                sqlComm.Transaction = sqlTran;

                sqlComm.Parameters.Add(new SqlParameter("@GroupID", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));

                // GroupID is fixed to "JOBS"; every query in this class filters on the same value,
                // so rows with any other group ID are never read or changed here.
                sqlComm.Parameters["@GroupID"].Value = "JOBS";
                sqlComm.Parameters["@Description"].Value = Description;
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                // CreatedOn and LastChangedOn each read DateTime.Now separately, so the two stored
                // values can differ slightly.
                sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

                sqlComm.ExecuteNonQuery();

                sqlTran.Commit();
			}
			catch(SqlException sqlex)
			{

				// The Connection check skips a transaction that has already completed, because
				// SqlTransaction.Connection is null after commit or rollback.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg = sqlex.Message ;
				bSuccess = false;
			}
		   finally
			{                
				// Runs on success and failure alike, so the connection is closed after every
				// insert attempt; exceptions other than SqlException still pass through here
				// before propagating.
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();
                if (sqlTran != null) sqlTran.Dispose();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}

			return bSuccess;
		}

        /// <summary>
        /// Renames the category OldDescription to Description within group JOBS and stamps
        /// LastChangedBy and LastChangedOn, leaving CreatedBy and CreatedOn untouched.
        /// Validate(OldDescription, Description) must pass first: the old name must exist and the
        /// new name must not belong to another row. Every JOBS row whose Description equals
        /// OldDescription is updated.
        /// </summary>
        public bool UpdateData()
        {       
            string sqlStmt;

            if (!Validate(OldDescription,Description))
            {
                return false;
            }

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;


            bool bSuccess = true;
            try
            {
                sqlStmt = "UPDATE Category SET Description = @Description, ";
                sqlStmt = sqlStmt + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                // Rows are matched by name, not by ID, so OldDescription must hold the name
                // exactly as the caller last read it.
                sqlStmt = sqlStmt + "WHERE Description = @OldDescription AND GroupID = @GroupID";

                if (sqlConn.State == System.Data.ConnectionState.Closed)
                    sqlConn.Open();

                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand(sqlStmt, sqlConn);

                sqlComm.Transaction = sqlTran;


                sqlComm.Parameters.Add(new SqlParameter("@GroupID", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@OldDescription", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
              
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));

                sqlComm.Parameters["@Description"].Value = Description;
                sqlComm.Parameters["@GroupID"].Value = "JOBS";
                sqlComm.Parameters["@OldDescription"].Value = OldDescription; 
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                sqlComm.ExecuteNonQuery();

                sqlTran.Commit();
            }
            catch (SqlException sqlex)
            {

                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                strErrMsg = sqlex.Message;
                bSuccess = false;
            }
            finally
            {
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                if (sqlTran != null) sqlTran.Dispose();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            return bSuccess;
        }


        /// <summary>
        /// Deletes the JOBS rows whose Description matches, after Validate(Description) confirms at
        /// least one exists. Returns false with ErrorMsg set if the name is blank, not found, or a
        /// SqlException occurs.
        /// </summary>
        public bool DeleteData()
        {
            // The one-argument overload checks that the name exists, the opposite of the insert
            // check, which requires it to be free.
            if (!Validate(Description))
            {
                return false;
            }

            bool bSuccess = true;
            try
            {
                string sqlStmt;
                sqlStmt = "DELETE FROM CateGory WHERE Description = @Description AND GroupID = @GroupID";

                if (sqlConn.State == System.Data.ConnectionState.Closed)
                    sqlConn.Open();

                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand(sqlStmt, sqlConn);

                sqlComm.Transaction = sqlTran;


                sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = Description;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "JOBS";


                sqlComm.ExecuteNonQuery();

                sqlTran.Commit();
            }
            catch (SqlException sqlex)
            {

                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                strErrMsg = sqlex.Message;
                bSuccess = false;
            }
            finally
            {
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                if (sqlTran != null) sqlTran.Dispose();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            return bSuccess;
        }


        /// <summary>
        /// Insert check: rejects a blank Description ("Category Name Missing") and one already
        /// present in group JOBS ("This category already exists"). A null Description throws
        /// NullReferenceException at Trim, outside any try block. Example: with a JOBS row
        /// "Painting", a Description of " Painting " trims to "Painting", COUNT returns 1, and the
        /// insert is refused.
        /// </summary>
        private bool Validate()
        {

            bool bSuccess = true;

            if (Description.Trim() == "")
            {
                strErrMsg = "Category Name Missing";
                bSuccess = false;
            }

            if (!bSuccess)
                return bSuccess;

            SqlDataReader objSQLdr = null;
            try
            {

                // The connection is closed first so the Open below always starts from Closed;
                // SqlConnection.Open throws on a connection that is already open.
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                string strSql = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID";
                sqlComm = new SqlCommand(strSql, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar ));
                sqlComm.Parameters["@Description"].Value = Description.Trim();
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "JOBS";
                sqlConn.Open();
                objSQLdr = sqlComm.ExecuteReader();


                // A COUNT query yields one row, so CNT is zero or more; only a positive count
                // marks a duplicate.
                if (objSQLdr.Read())
                {
                   if (Convert.ToInt32(objSQLdr["CNT"]) > 0)
                   {
                       strErrMsg = "This category already exists";
                       bSuccess = false;
                    }
                
                 }          
            }
            catch (SqlException sqlex)
            {
                strErrMsg = sqlex.Message;
                bSuccess = false;
            }
            finally
            {
                if (objSQLdr != null)
                    objSQLdr.Close();
                sqlConn.Close();
                // Disposes the shared sqlComm field; the calling write method then assigns a new
                // command to it.
                sqlComm.Dispose();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            return bSuccess;
        }

        /// <summary>
        /// Delete check: the name must be non-blank and match at least one JOBS row. Unlike the
        /// insert check, the name is passed to the query untrimmed. A null argument throws at Trim
        /// before the try block.
        /// </summary>
        private bool Validate(string strDelCode)
        {
            if (strDelCode.Trim() == "")
            {
                strErrMsg = "Category Name Missing";
                return false;
            }

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            SqlDataReader objSQLdr = null;
            bool bSuccess = true;
            try
            {

                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                string strSql = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID ";
                sqlComm = new SqlCommand(strSql, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = strDelCode;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "JOBS";
                sqlConn.Open();
                objSQLdr = sqlComm.ExecuteReader();


                if (objSQLdr.Read())
                {
                    // A count of zero means no JOBS row carries this exact name.
                    if (Convert.ToInt32(objSQLdr["CNT"]) <= 0)
                    {
                       strErrMsg = "Category not Found";
                       bSuccess = false;
                    }                    
                }
                else
                {
                    // Reached only when the reader returns no row at all; a zero count is handled
                    // above.
                    bSuccess = false;
                    strErrMsg = "Record not Found";
                }       
            }
            catch (SqlException sqlex)
            {
                strErrMsg = sqlex.Message;
                bSuccess = false;
            }
            finally
            {
                if (objSQLdr != null)
                    objSQLdr.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            return bSuccess;
        }

        /// <summary>
        /// Update check in two stages. First the old name must exist in JOBS, as in the delete
        /// check. Then, only if the trimmed names differ, no other JOBS row may already carry the
        /// new name. Example: renaming "Plumbing" to "Roofing" counts rows named "Roofing" whose
        /// name is not "Plumbing", and a count of 1 rejects with "This category already exists".
        /// Renaming "Plumbing" to "Plumbing " skips the second query because both names trim to
        /// "Plumbing".
        /// </summary>
        private bool Validate(string strOldCode,string strNewCode)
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

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            SqlDataReader objSQLdr = null;
            bool bSuccess = true;
            try
            {

                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                string strSql = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID";
                sqlComm = new SqlCommand(strSql, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = strOldCode;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "JOBS";
                sqlConn.Open();
                objSQLdr = sqlComm.ExecuteReader();


                if (objSQLdr.Read())
                {
                    if (Convert.ToInt32(objSQLdr["CNT"]) <= 0)
                    {
                        strErrMsg = "Category not Found";
                        bSuccess = false;
                    }
                }
                else
                {
                    bSuccess = false;
                    strErrMsg = "Record not Found";
                }
            }
            catch (SqlException sqlex)
            {
                strErrMsg = sqlex.Message;
                bSuccess = false;
            }
            finally
            {
                if (objSQLdr != null)
                    objSQLdr.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            // Stops before the duplicate query when the old name is missing or the first query
            // failed, so ErrorMsg keeps that first message.
            if (!bSuccess)
                return bSuccess;

            if (strOldCode.Trim() != strNewCode.Trim())
            {
                try
                {

                    if (sqlConn.State != System.Data.ConnectionState.Closed)
                    {
                        sqlConn.Close();
                    }

                    // The Description <> @OldDescription term keeps the row being renamed out of
                    // the count.
                    string strSql = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND Description <> @OldDescription AND GroupID = @GroupID";
                    sqlComm = new SqlCommand(strSql, sqlConn);
                    sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                    sqlComm.Parameters["@Description"].Value = strNewCode.Trim();
                    sqlComm.Parameters.Add(new SqlParameter("@OldDescription", System.Data.SqlDbType.VarChar));
                    sqlComm.Parameters["@OldDescription"].Value = strOldCode;
                    sqlComm.Parameters.Add(new SqlParameter("@GroupID", System.Data.SqlDbType.VarChar));
                    sqlComm.Parameters["@GroupID"].Value = "JOBS";
                    sqlConn.Open();
                    objSQLdr = sqlComm.ExecuteReader();


                    if (objSQLdr.Read())
                    {
                        if (Convert.ToInt32(objSQLdr["CNT"]) > 0)
                        {
                            strErrMsg = "This category already exists";
                            bSuccess = false;
                        }
                        
                    }

                }
                catch (SqlException sqlex)
                {
                    strErrMsg = sqlex.Message;
                    bSuccess = false;
                }
                finally
                {
                    if (objSQLdr != null) objSQLdr.Close();
                    sqlConn.Close();
                    sqlComm.Dispose();
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                }
            }

            return bSuccess;
        }


        /// <summary>
        /// Appends every JOBS category, ordered by Description, to two parallel lists:
        /// arListIdValue gets each ID as a string and cbx_Category gets the matching Description,
        /// so item i of the list box pairs with element i of the ArrayList. Neither list is cleared
        /// first, so a repeated call adds the rows again. Returns false with ErrorMsg set on
        /// SqlException.
        /// </summary>
        public bool FetchData(CheckedListBoxControl cbx_Category, ArrayList arListIdValue)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			SqlDataReader objSQLdr = null;
			bool bSuccess = true;
			try
			{

				if (sqlConn.State != System.Data.ConnectionState.Closed)
				{
					sqlConn.Close();
				}

                string strSql = "SELECT ID,Description FROM Category WHERE GroupID = @GroupID ORDER BY Description";
				sqlComm = new SqlCommand(strSql, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "JOBS";
				sqlConn.Open();
				objSQLdr = sqlComm.ExecuteReader();

                while (objSQLdr.Read())
                {
                    arListIdValue.Add(objSQLdr["ID"].ToString());
                    // Both lists grow in step, one entry per row; removing or reordering entries
                    // in only one of them breaks the index pairing.
                    cbx_Category.Items.Add(objSQLdr["Description"].ToString());
                }               

				objSQLdr.Close();
			}
			catch(SqlException sqlex)
			{
				strErrMsg = sqlex.Message ;
				bSuccess = false;
			}

			// This cleanup sits after the catch rather than in a finally block, so it runs on
			// success and on SqlException but not on other exceptions.
			sqlConn.Close();
			sqlComm.Dispose();
			System.Windows.Forms.Cursor.Current = Cursors.Default;

			return bSuccess;
		}

        /// <summary>
        /// Returns the Description of the JOBS row whose ID equals the ID property. Returns an
        /// empty string both when no row matches (ErrorMsg "Record not Found") and on SqlException
        /// (ErrorMsg holds the server message), so callers check ErrorMsg to tell these cases apart
        /// from a stored empty description.
        /// </summary>
        public string FetchData()
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            SqlDataReader objSQLdr = null;
            string str_Category = "";
            try
            {

                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                string strSql = "SELECT ID,Description FROM Category WHERE GroupID = @GroupID AND ID = @ID ";
                sqlComm = new SqlCommand(strSql, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = ID;
                sqlComm.Parameters.Add(new SqlParameter("@GroupID", System.Data.SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "JOBS";
                sqlConn.Open();
                objSQLdr = sqlComm.ExecuteReader();

                if (objSQLdr.Read())
                {                
                    str_Category = objSQLdr["Description"].ToString();
                 }
                else
                {
                    strErrMsg = "Record not Found";
                }
               
                objSQLdr.Close();
            }
            catch (SqlException sqlex)
            {
                strErrMsg = sqlex.Message;
                
            }

            sqlConn.Close();
            sqlComm.Dispose();
            System.Windows.Forms.Cursor.Current = Cursors.Default;

            return str_Category;
        }




		/// <summary>
		/// Per-operation inputs set through the properties below; the command and transaction
		/// fields are reassigned by each method that uses them.
		/// </summary>
		int intID = 0;
		string strDescName = null;
		string strOldDescName = null;
		int intUserID = 0;
		/// <summary>
		/// Written only on failure and never cleared, so it describes the most recent failure,
		/// which is not necessarily from the most recent call.
		/// </summary>
		string strErrMsg = null;
		SqlConnection sqlConn = null;
		SqlCommand sqlComm = null;
		SqlTransaction sqlTran = null;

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

		public string Description
		{
			get
			{
				return strDescName;
			}
			set
			{
				strDescName = value;
			}
		}

        /// <summary>
        /// The name as currently stored; only UpdateData reads it, to find the row to rename.
        /// </summary>
        public string OldDescription
        {
            get
            {
                return strOldDescName;
            }
            set
            {
                strOldDescName = value;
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
		/// Write-only and must be set before any data method runs; the methods open and close this
		/// connection as needed but never dispose it.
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
		}
	

	}
}
