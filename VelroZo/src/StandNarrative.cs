using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    /// <summary>
    /// Data object for one row of the StandardNarrative table. Set Connection and UserID before
    /// calling any method. Each method closes the shared connection first and then opens it again
    /// itself, so a caller must not hold a reader or transaction on that connection across these
    /// calls.
    /// </summary>
    public class StandNarrative
    {
        private int intID;
        private string strNarr;
        private SqlConnection sqlConn;
        private string strErrMsg;
        private int intUserID;

        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }

        public string Narrative
        {
            get { return strNarr; }
            set { strNarr = value; }
        }

        public SqlConnection Connection
        {
            set { sqlConn = value; }
        }

        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }

        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

        /// <summary>
        /// Inserts Narrative as a new row and stamps the creator and the last changer with UserID.
        /// Returns false and sets ErrorMsg only when SQL Server raises an error. Any other
        /// exception, such as a null Narrative, still reaches the caller.
        /// </summary>
        public bool InsertData()
        {
            Cursor.Current = Cursors.WaitCursor;

            // The connection is closed here so that the Open call below never throws on a
            // connection that is already open.
            if (sqlConn.State != ConnectionState.Closed)//If connection is not closed,then close it
            {
                sqlConn.Close();
            }
            //Create string which stores the insert commnad syntax
            string sqlCommand = "INSERT INTO StandardNarrative (Narrative, ";
            // No space comes before VALUES, but the closing bracket is enough to separate the
            // tokens for SQL Server.
            sqlCommand += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn)";
            sqlCommand += "VALUES (@Narrative,";
            sqlCommand += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
            //Create the sqlcommand object
            SqlCommand sqlComm = new SqlCommand();
            //Set the command string
            sqlComm.CommandText = sqlCommand;
            //Set the connection for the command object
            sqlComm.Connection = sqlConn;
            //Create the transaction object
            SqlTransaction tran = null;
            //Try to modify the Data
            try
            {
                //Open the Connection explictly
                sqlComm.Connection.Open();
                //Begin Transaction
                tran = sqlComm.Connection.BeginTransaction();
                //Set the Transaction for the command
                sqlComm.Transaction = tran;
                //Create Parameters for the sqlcommand
                sqlComm.Parameters.Add(new SqlParameter("@Narrative", SqlDbType.VarChar));
                // The parameters are added only after BeginTransaction, and all of them must be on
                // the command before ExecuteNonQuery runs.
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                //Assign the parameter values
                sqlComm.Parameters["@Narrative"].Value = Narrative.Trim();
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                // DateTime.Now is read twice, so CreatedOn and LastChangedOn can differ by a few
                // ticks.
                sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                //Execute the sqlcommand
                sqlComm.ExecuteNonQuery();
                //Commit the Transaction
                tran.Commit();
                //Dispose the sqlcomand
                sqlComm.Dispose();
                //Set the Cursor to default position
                Cursor.Current = Cursors.Default;
                //Return success message of true, to indicate that the insertion was
                //successful
                return true;
            }
            catch (SqlException sqlErr)
            {
                //Rollback the transaction if any error occurs
                if (tran != null)
                    tran.Rollback();
                // The message is kept so the screen can show it after the method returns false.
                ErrorMsg = sqlErr.Message.ToString();
                //Dispose the objects that are not required anymore
                sqlComm.Dispose();
                // The finally block disposes these objects again. A second Dispose call on them
                // has no further effect.
                if (tran != null)
                    tran.Dispose();
                return false;
            }

            finally
            {
                //Dispose the objects that are not required anymore
                sqlComm.Dispose();
                if (tran != null)
                    tran.Dispose();
                //Set the Cursor to default position
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Overwrites Narrative for the row whose key equals ID and stamps LastChangedBy and
        /// LastChangedOn. CreatedBy and CreatedOn are left unchanged. If no row has that ID, no row
        /// changes and the method still returns true.
        /// </summary>
        public bool UpdateData()
        {
            Cursor.Current = Cursors.WaitCursor;

            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            //Create the update statement
            string sqlCommand = "UPDATE StandardNarrative SET Narrative=@Narrative,";
            sqlCommand += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
            sqlCommand += "WHERE ID=@ID";
            //Use the SQLCommand object in the following way
            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = sqlCommand;
            sqlComm.Connection = sqlConn;
            SqlTransaction tran = null;

            //Update the database
            try
            {
                //Open the Connection explictly
                sqlComm.Connection.Open();
                //Begin Transaction
                tran = sqlComm.Connection.BeginTransaction();
                //Set the Transaction for the command
                sqlComm.Transaction = tran;
                //create paramenters and assign values to them
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@Narrative", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
               
                sqlComm.Parameters["@ID"].Value = ID;
                // The text is trimmed the same way as in InsertData, so stored values never keep
                // outer blanks.
                sqlComm.Parameters["@Narrative"].Value = Narrative.Trim();
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                
                //Execute the ssqlcommand
                sqlComm.ExecuteNonQuery();
                tran.Commit();
                Cursor.Current = Cursors.Default;//Set the cursor to default position
                //Return success message of true, to indicate that the updation was successful
                return true;
            }



            catch (SqlException sqlErr)
            {
                if (tran != null)
                    tran.Rollback();
                ErrorMsg = sqlErr.Message.ToString();  //if any error exist
                //Destroy all the unused System resources.
                sqlComm.Dispose();
                if (tran != null)
                    tran.Dispose();
                return false;
            }
            finally
            {
                //Destroy all the unused System resources.
                sqlComm.Dispose();
                if (tran != null)
                    tran.Dispose();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Deletes the row with key ID. It returns true even when no row matched. Unlike the other
        /// methods, it never sets the wait cursor, but it still resets the cursor to the default.
        /// </summary>
        public bool DeleteData()
        {
            //Close the connection if it is open
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            //Construct the sql string to delete the record
            string sqlCommand = "DELETE FROM StandardNarrative WHERE ID = @ID";
            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = sqlCommand;
            sqlComm.Connection = sqlConn;
            SqlTransaction tran = null;
            //Create Parameters for the sqlcommand object
            sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            // The parameter is bound before the try block, so a failure at this point is not
            // caught here.
            sqlComm.Parameters["@ID"].Value = ID;
            //use try..catch block to delete records
            try
            {
                sqlComm.Connection.Open();		//Open the connection
                //Begin Transaction
                tran = sqlComm.Connection.BeginTransaction();
                //Set the Transaction for the command
                sqlComm.Transaction = tran;
                //Execute the sql command
                sqlComm.ExecuteNonQuery();
                tran.Commit();
                Cursor.Current = Cursors.Default;
            }
            catch (SqlException sqlErr)
            {
                if (tran != null)
                    tran.Rollback();
                Cursor.Current = Cursors.Default;
                ErrorMsg = sqlErr.Message.ToString();
                //Destroy all the unused System resources.
                sqlComm.Dispose();
                if (tran != null)
                    tran.Dispose();
                return false;
            }
            finally
            {
                //Destroy all the unused System resources.
                sqlComm.Dispose();
                if (tran != null)
                    tran.Dispose();
            }
            // This line is reached only after a commit, because the catch block always returns
            // false.
            return true;
        }

        /// <summary>
        /// Loads Narrative for ID. If no row matches, Narrative keeps its previous value. The
        /// reader is never closed here, so the connection stays busy until the next method closes
        /// it.
        /// </summary>
        public void FetchData()
        {
            Cursor.Current = Cursors.WaitCursor;
            //Close the connection if it is open
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string sqlCommand = "SELECT * FROM StandardNarrative  WHERE ID = @ID ";
            //Create SqlCommand object and use it to retrieve data
            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = sqlCommand;
            sqlComm.Connection = sqlConn;
            //Create Parameters for the sqlcommand
            sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            //Assign Parameters Value
            sqlComm.Parameters["@ID"].Value = ID;
            //Use try..catch block to retrieve data
            try
            {
                //Open the connection
                sqlComm.Connection.Open();
                //Execute the command and retrieve the results to the reader
                SqlDataReader sqlReader = null;
                sqlReader = sqlComm.ExecuteReader();
                //Loop through the reader and assign values to the public variables
                if (sqlReader == null)
                {
                    return;
                }
                // ID is the key, so at most one row is expected, and the last row read is the one
                // that wins.
                while (sqlReader.Read())
                {
                    Narrative = sqlReader["Narrative"].ToString();
                }
                Cursor.Current = Cursors.Default;
                sqlComm.Dispose();
            }
            catch (SqlException sqlErr)
            {
                // On a SQL error the method has no return value to signal it, so callers must
                // check ErrorMsg.
                Cursor.Current = Cursors.Default;
                ErrorMsg = sqlErr.Message.ToString();
                sqlComm.Dispose();
            }
        }

        /// <summary>
        /// Returns the highest ID in StandardNarrative. It returns -1 when the table is empty or
        /// holds only IDs of 0 or less, and also when SQL Server reports an error.
        /// </summary>
        public int GetMaxID()
        {
            int count = 0;
            //Close the connection if it is open
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            //Construct the sql string to get the highest ID
            string sqlCommand = "";
            sqlCommand = "SELECT Max(ID) AS CNT from StandardNarrative ";
            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = sqlCommand;
            sqlComm.Connection = sqlConn;
            //use try..catch block to retrieve the count
            try
            {
                //Open the connection
                sqlComm.Connection.Open();
                SqlDataReader sqlReader = null;
                sqlReader = sqlComm.ExecuteReader();
                if (sqlReader != null)
                {
                    while (sqlReader.Read())
                    {
                        // MAX over an empty table yields NULL, so count stays 0 and the method
                        // later returns -1.
                        if (sqlReader["CNT"] != DBNull.Value)
                            count = Convert.ToInt32((sqlReader["CNT"]).ToString());
                    }
                    sqlReader.Close();
                    sqlComm.Dispose();
                    if (count > 0)
                        return count;
                    else
                        return -1;
                }
            }
            catch (SqlException sqlErr)
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = sqlErr.Message.ToString();
                sqlComm.Dispose();
                return -1;
            }
            finally
            {
                sqlComm.Dispose();
            }
            // ExecuteReader does not return null on success, so in practice this line is reached
            // only if the reader is null.
            return count;
        }
    }
}
