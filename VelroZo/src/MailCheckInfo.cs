/*
 * Keeps one row of settings in memory (a cycle count, two passwords, an attachment store path, a
 * transfer type and an organise-by mode) and moves it between its fields and the MailCheckInfo
 * table over a connection the caller supplies. The caller sets Connection first, then calls
 * FetchData to load the row, or sets the properties and calls InsertData or UpdateData. Both of
 * those write the row and copy the attachment store into the Staff table inside one transaction.
 * Each data method closes and reopens the connection before it runs. A failure is reported by the
 * return value (false, or 0 for RecordCount), and the exception text is kept in ErrorMsg.
 */
namespace VelroZo
{
    //References
    //Only include these if we are not using DAO
    using System.Data;
    using System.Data.SqlClient;

    public class MailCheckInfo
	{
		//I/O Variables
		private SqlDataReader   objReader;
        private SqlConnection   objConnection;
        private string strSQL;
        private SqlCommand      objCommand;
        private SqlTransaction  objTransaction;

		//Data Variables
        private int intCycle;
        private string strPassword;
        private string strAdminPassword;
        private string strAttachmentStore;
        private string strTransferType;
        /// <summary>
        /// FetchData stores "None" here instead of an empty string when the column is blank.
        /// </summary>
        private string strOrganiseBy;

		//Other Variables
		private string strErrMsg;

		//Initialise the database fields
		public void InitDatabaseFields()
		{
            // Cycle starts at 15, the same fallback FetchData uses; every string, including the
            // error text, starts empty rather than null.
            intCycle = 15;
            strPassword = "";
            strAdminPassword = "";
            strAttachmentStore = "";
            strTransferType = "";
            strOrganiseBy = "";
			strErrMsg = "";
   		}


        //Property Procedures
        public int Cycle
        {
            get
            {
                return intCycle;
            }
            set
            {
                intCycle = value;
            }
        }

        public string Password
        {
            get
            {
                return strPassword;
            }
            set
            {
                strPassword = value;
            }
        }

        public string AdminPassword
        {
            get
            {
                return strAdminPassword;
            }
            set
            {
                strAdminPassword = value;
            }
        }

        public string AttachmentStore
        {
            get
            {
                return strAttachmentStore;
            }
            set
            {
                strAttachmentStore = value;
            }
        }

        public string OrganiseBy
        {
            get
            {
                return strOrganiseBy;
            }
            set
            {
                strOrganiseBy = value;
            }
        }

        public string TransferType
        {
            get
            {
                return strTransferType;
            }
            set
            {
                strTransferType = value;
            }
        }

		/// <summary>
		/// Holds the full exception text of the last failed call; successful calls do not clear it,
		/// so test the method's return value before reading it.
		/// </summary>
		public string ErrorMsg
		{
			get
			{
				return strErrMsg;
			}
		}

		/// <summary>
		/// Starts with no transaction and with default field values; Connection is still unset at
		/// this point.
		/// </summary>
		public MailCheckInfo()
		{
			 objTransaction	= null;
			 InitDatabaseFields();
		}

        /// <summary>
        /// Must be set before any data method runs; each one reads objConnection.State inside its
        /// try block, so a null connection returns false (or 0) and stores the resulting exception
        /// text.
        /// </summary>
        public SqlConnection Connection
        {
            set
            {
                objConnection = value;
            }
            get
            {
                return objConnection;
            }
        }

        /// <summary>
        /// A null value is sent as an empty string, not as DBNull; any other value is trimmed at
        /// both ends, so "  abc  " is stored as "abc".
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
	        //Create a char parameter in the command object's parameter collection and sets value
	        if (strValue == null)
	        {
		        objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "";
	        }
	        else
	        {
		        strValue = strValue.Trim();	//Trailing spaces should be removed
		        objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
		        objCmd.Parameters[strParameterName].Value = strValue;
	        }
        }

        /// <summary>
        /// A null value is sent as DBNull on a VarChar-typed parameter; any other value is trimmed
        /// and sent as NText, so the column can hold text longer than a VarChar allows.
        /// </summary>
        private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
	        //Create a char parameter in the command object's parameter collection and sets value
	        if (strValue == null)
	        {
		        objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = System.Convert.DBNull;	
	        }
	        else
	        {
		        strValue = strValue.Trim();	//Trailing spaces should be removed
		        objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
		        objCmd.Parameters[strParameterName].Value = strValue;
	        }
        }

        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
        }


        /// <summary>
        /// Returns the number of rows in MailCheckInfo; a failed query, an empty result or an
        /// unconvertible count all give 0, and on failure ErrorMsg is set.
        /// </summary>
        public int RecordCount()
        {
            int iRecords = 0;
            strSQL = "Select Count(*) as RecordCount FROM MailCheckInfo";
            //Perform a query on the database and retreive the number
            //of records in the select list.
            try
            {
                // Reopening on every call means the method does not depend on the state an earlier
                // call left the connection in.
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    try
                    {
                        // The count is converted through its string form; if that conversion fails
                        // the count becomes 0 instead of failing the whole call.
                        iRecords = System.Convert.ToInt32(objReader["RecordCount"].ToString());
                    }
                    catch
                    {
                        iRecords = 0;
                    }
                    objReader.Close();
                }
                else
                    iRecords = 0;
                objCommand.Dispose();
            }
            catch (System.Exception ex)
            {
                strErrMsg = ex.ToString();
            }

            return iRecords;

        }

        /// <summary>
        /// Loads only the first row returned; if the table is empty, Read fails, every field keeps
        /// its current value, and the method still returns true.
        /// </summary>
        public bool FetchData()
        {
            strSQL = "Select Cycle, AttachmentStore, Password, AdminPassword, TransferType,OrganiseBy From MailCheckInfo";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    try
                    {
                        // A NULL Cycle reads as DBNull, whose string is empty; converting an empty
                        // string throws, so the catch gives the default of 15.
                        intCycle = System.Convert.ToInt32(objReader["Cycle"].ToString());
                    }
                    catch
                    {
                        intCycle = 15;
                    }

                    // NULL columns become empty strings here, because DBNull converts to an empty
                    // string.
                    strAttachmentStore = objReader["AttachmentStore"].ToString().Trim();
                    strPassword = objReader["Password"].ToString().Trim();
                    strAdminPassword = objReader["AdminPassword"].ToString().Trim();
                    strTransferType = objReader["TransferType"].ToString().Trim();
                    // A value such as "   " trims to length 0 and is stored as "None".
                    if (objReader["OrganiseBy"].ToString().Trim().Length == 0)
                        strOrganiseBy = "None";
                    else
                        strOrganiseBy = objReader["OrganiseBy"].ToString().Trim();
                    
                    objReader.Close();
                }
                objCommand.Dispose();
                return true;
            }
            catch (System.Exception ex)
            {
                strErrMsg = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Adds a new settings row from the current field values and sets AttachmentStore on every
        /// Staff row; both statements run in one transaction, so either both take effect or neither
        /// does.
        /// </summary>
        public bool InsertData()
        {
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                // A transaction is started so that the insert and the Staff update commit together
                // or are rolled back together.
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                objCommand.CommandText = "INSERT INTO MailCheckInfo (Cycle, AttachmentStore, Password, AdminPassword, TransferType,OrganiseBy) "
                    + "VALUES (@Cycle, @AttachmentStore, @Password, @AdminPassword, @TransferType,@OrganiseBy) ";
                AddIntParameter(objCommand, "@Cycle", intCycle);
                AddCharParameter(objCommand, "@Password", strPassword);
                AddCharParameter(objCommand, "@AdminPassword", strAdminPassword);
                AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
                AddCharParameter(objCommand, "@TransferType", strTransferType);
                AddCharParameter(objCommand, "@OrganiseBy", strOrganiseBy);
                objCommand.ExecuteNonQuery();
                // The command object is reused for the next statement, so its parameters are
                // cleared first, leaving only @AttachmentStore on the update.
                objCommand.Parameters.Clear();

                //Update the attachment store in the Staff Table
                objCommand.CommandText = "UPDATE Staff SET AttachmentStore = @AttachmentStore";
                // The UPDATE has no WHERE clause, so every Staff row gets the same attachment
                // store.
                AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (System.Exception ex)
            {
                strErrMsg = ex.ToString();
                // After a commit or rollback the transaction's Connection is null, so this check
                // skips rolling back a transaction that is already finished.
                if (objTransaction != null && objTransaction.Connection != null)
                    objTransaction.Rollback();
                if (objCommand != null)
                    objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so every MailCheckInfo row is overwritten; on an empty
        /// table nothing changes and the method still returns true. Staff.AttachmentStore is then
        /// synced in the same transaction, as in InsertData.
        /// </summary>
        public bool UpdateData()
        {
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                objCommand.CommandText = "UPDATE MailCheckInfo Set Cycle = @Cycle, AttachmentStore = @AttachmentStore, Password = @Password, " +
                    "AdminPassword = @AdminPassword, TransferType = @TransferType,OrganiseBy=@OrganiseBy ";
                AddIntParameter(objCommand, "@Cycle", intCycle);
                AddCharParameter(objCommand, "@Password", strPassword);
                AddCharParameter(objCommand, "@AdminPassword", strAdminPassword);
                AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
                AddCharParameter(objCommand, "@TransferType", strTransferType);
                AddCharParameter(objCommand, "@OrganiseBy", strOrganiseBy);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                //Update the attachment store in the Staff Table
                objCommand.CommandText = "UPDATE Staff SET AttachmentStore = @AttachmentStore";
                AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (System.Exception ex)
            {
                strErrMsg = ex.ToString();
                if (objTransaction != null && objTransaction.Connection != null)
                    objTransaction.Rollback();
                if (objCommand != null)
                    objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Removes every MailCheckInfo row inside a transaction and leaves Staff untouched; the
        /// field values in memory are not reset.
        /// </summary>
        public bool DeleteData()
        {
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                objCommand.CommandText = "DELETE FROM MailCheckInfo";
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (System.Exception ex)
            {
                strErrMsg = ex.ToString();
                if (objTransaction != null && objTransaction.Connection != null)
                    objTransaction.Rollback();
                if (objCommand != null)
                    objCommand.Dispose();
                return false;
            }
        }
	}
}
