/*
 * Reads and writes rows of one stage table whose name is supplied at run time, through a
 * connection the caller hands in. The caller sets Connection and TableName, fills the value
 * properties, then calls one data method. Each write method opens the connection if it is closed,
 * runs one parameterized statement inside its own transaction, commits and closes. On a caught
 * exception it stores the message in ErrorMsg, rolls back, closes and returns false. Each fetch
 * method first closes any open connection and then reopens it. All methods reuse the same
 * connection, command and transaction fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
 



namespace VelroZo
{
	public class WorkflowTypeStage
	{
		string strDescription;
		int intID;
		int intWorkflowTypeID;
		int intSerialNumber;
		string strTableName;
        string strErrMsg;
		/// <summary>
		/// Never created here and null after construction; every data method reads sqlConn.State
		/// first, so Connection must be set before any call.
		/// </summary>
		SqlConnection sqlConn ;
		/// <summary>
		/// Overwritten by each data method and disposed at its end, so it holds no state between
		/// calls.
		/// </summary>
		SqlCommand objSQlComm ;
		SqlTransaction sqlTran;

		public WorkflowTypeStage()
		{
			intID =0;
			intWorkflowTypeID=0;
			intSerialNumber=0;
			strDescription ="";			
			strTableName = "";
			sqlConn =null;
			objSQlComm =null;
		
			strErrMsg="";
		}


        
		
		/// <summary>
		/// Returns true unconditionally, so the guard at the top of each write method lets every
		/// call through.
		/// </summary>
		private bool ValidateData()
		{
			return true;
		}

		/// <summary>
		/// Writes WorkflowTypeID, SerialNumber and Description. ID is neither sent nor read back,
		/// so after success the ID property keeps whatever value it held before.
		/// </summary>
		public bool InsertData()
		{
			if(!ValidateData())
			{
				return false;
			}
			try 
			{
				// If Connection was never set, this throws a NullReferenceException, which the
				// SqlException handler below does not catch, so it reaches the caller.
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();				
				}
				sqlTran = sqlConn.BeginTransaction();

				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;
				
				// Only the table name is concatenated into the SQL text; all values travel as
				// typed parameters.
				string insSql = "INSERT INTO "+ strTableName +" (WorkflowTypeID, SerialNumber, Description) ";
				insSql = insSql +"VALUES (@WorkflowTypeID, @SerialNumber, @Description)";		

				objSQlComm.CommandText = insSql;

				objSQlComm.Parameters.Add(new SqlParameter("@WorkflowTypeID", SqlDbType.Int));	
                objSQlComm.Parameters.Add(new SqlParameter("@SerialNumber", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));	
								
				objSQlComm.Parameters["@WorkflowTypeID"].Value = WorkflowTypeID;
				objSQlComm.Parameters["@SerialNumber"].Value = SerialNumber;
				objSQlComm.Parameters["@Description"].Value = Description;			
				
				objSQlComm.ExecuteNonQuery();
				sqlTran.Commit();
				sqlConn.Close();	
				objSQlComm.Dispose();
				return true;
			}
			catch(SqlException ex)
			{
				ErrorMsg = ex.Message.ToString(); 
				// A completed transaction has a null Connection, so this check skips rolling back
				// one that no longer has a connection.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlConn.Close();
				if (objSQlComm != null) objSQlComm.Dispose();
				return false;
			}
			finally{}
		} // End InsertData()

		/// <summary>
		/// Finds the row by the ID property and overwrites all three columns. This handler catches
		/// every Exception, not only SqlException.
		/// </summary>
		public bool UpdateData()
		{
			if(!ValidateData())
			{
				return false;
			}
			try 
			{
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();				
				}
				sqlTran = sqlConn.BeginTransaction();

				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;
				
				string insSql = "UPDATE "+ strTableName +" SET WorkflowTypeID = @WorkflowTypeID, SerialNumber = @SerialNumber, Description = @NewDescription "; 
                insSql = insSql + "WHERE ID = @ID";
				
				objSQlComm.CommandText = insSql;

                objSQlComm.Parameters.Add(new SqlParameter("@WorkflowTypeID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@SerialNumber", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@NewDescription", SqlDbType.VarChar));	
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
								
				objSQlComm.Parameters["@WorkflowTypeID"].Value = WorkflowTypeID;
				objSQlComm.Parameters["@SerialNumber"].Value = SerialNumber;
                objSQlComm.Parameters["@NewDescription"].Value = Description;	
				objSQlComm.Parameters["@ID"].Value = ID;
	
				objSQlComm.ExecuteNonQuery();
				sqlTran.Commit();
				sqlConn.Close();
				objSQlComm.Dispose();
				return true;
			}
			catch(Exception ex)
			{
				ErrorMsg = ex.Message.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlConn.Close();
				if (objSQlComm != null) objSQlComm.Dispose();
				return false;
			}
			finally{}
		} // end UpdateData()


		public bool DeleteData()
		{
			if(!ValidateData())
			{
				return false;
			}

			try 
			{
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();			
				}
				
				sqlTran = sqlConn.BeginTransaction();

				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;
				
				string delSql = "DELETE FROM "+ strTableName +" Where WorkflowTypeID = @ID ";
				
				objSQlComm.CommandText = delSql;
				
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = WorkflowTypeID;

				objSQlComm.ExecuteNonQuery();
				sqlTran.Commit();
				sqlConn.Close();
				objSQlComm.Dispose();
				return true;
			}
			catch(SqlException ex)
			{
				ErrorMsg = ex.Message.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlConn.Close();
				if (objSQlComm != null) objSQlComm.Dispose();
				return false;
			}
			finally{}

		}
            

		/// <summary>
		/// The ID argument hides the ID property, so the row removed is the one matching the
		/// argument.
		/// </summary>
		public bool DeleteData(int ID)
		{
			if(!ValidateData())
			{
				return false;
			}


			try 
			{
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();			
				}
				
				sqlTran = sqlConn.BeginTransaction();

				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;
				
				string delSql = "DELETE FROM "+ strTableName +" Where ID = @ID ";
				
				objSQlComm.CommandText = delSql;
				
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = ID;

				objSQlComm.ExecuteNonQuery();
				sqlTran.Commit();
				sqlConn.Close();
				objSQlComm.Dispose();
				return true;
			}
			catch(SqlException ex)
			{
				ErrorMsg = ex.Message.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlConn.Close();
				if (objSQlComm != null) objSQlComm.Dispose();
				return false;
			}
			finally{}
            		}
		
        

        
		/// <summary>
		/// Returns all rows for one workflow type as a DataTable. An empty table can mean either no
		/// matching rows or a caught SqlException, and only the latter writes ErrorMsg.
		/// </summary>
		public DataTable FetchData(int intTypeID)
		{
			
			string selSql;
			SqlDataReader dr = null;
			SqlDataAdapter daSQLCom=new SqlDataAdapter();
			DataTable dtInfo=new DataTable();
		
			try
			{
				
				// SqlConnection.Open throws if the connection is already open, so closing it first
				// makes the explicit Open below safe to call.
				if (sqlConn.State != ConnectionState.Closed)
				{
					sqlConn.Close();			
				}
				selSql = "SELECT * FROM " + strTableName + " WHERE WorkflowTypeID = @ID";
				objSQlComm = new SqlCommand(selSql,sqlConn);
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = intTypeID;
				objSQlComm.Connection.Open();
                
                
                
                daSQLCom.SelectCommand=objSQlComm;
                // Fill leaves a connection open when it found it open, so the Close that follows
                // is what releases it.
                daSQLCom.Fill(dtInfo);
                sqlConn.Close();
                objSQlComm.Dispose();

			}
			catch(SqlException ex)
			{
				ErrorMsg = ex.Message.ToString();
				sqlConn.Close();
				objSQlComm.Dispose();
			}
			finally{}
			return dtInfo;
		}

		/// <summary>
		/// Loads Description for the row matching the ID property. It returns true even when no row
		/// matches, and in that case Description keeps its previous value.
		/// </summary>
		public bool FetchData()
		{
			
			string selSql;
			SqlDataReader dr = null;
		
			try
			{
				
				if (sqlConn.State != ConnectionState.Closed)
				{
					sqlConn.Close();			
				}
				selSql = "SELECT * FROM " + strTableName + " WHERE ID = @ID";
				objSQlComm = new SqlCommand(selSql,sqlConn);
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = ID;
				objSQlComm.Connection.Open();
                dr = objSQlComm.ExecuteReader();
                if(dr.Read())
                {
                    // Only Description is copied; WorkflowTypeID and SerialNumber are left as they
                    // were.
                    Description =dr["Description"].ToString();                    
                }
                dr.Close();
                sqlConn.Close();
				objSQlComm.Dispose();
                return true;

			}
			
			catch(SqlException ex)
			{
				ErrorMsg = ex.Message.ToString();
				sqlConn.Close();
				objSQlComm.Dispose();
                return false;
			}
			finally{}
		}//END FetchData()

		/// <summary>
		/// Looks up a row by description and workflow type. It returns true only when a row is
		/// read, in which case the ID property is set from it.
		/// </summary>
		public bool FetchData(string strDesc, int intWorkID)
		{
			bool fetchOk=false;
			string selSql;
			SqlDataReader dr = null;
		
			try
			{
				
				if (sqlConn.State != ConnectionState.Closed)
				{
					sqlConn.Close();			
				}
				selSql = "SELECT * FROM " + strTableName + " WHERE Description = @Description and WorkflowTypeID=@WorkflowID";
				objSQlComm = new SqlCommand(selSql,sqlConn);
				objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
				objSQlComm.Parameters["@Description"].Value = strDesc;
                objSQlComm.Parameters.Add(new SqlParameter("@WorkflowID", SqlDbType.Int));
                objSQlComm.Parameters["@WorkflowID"].Value = intWorkID;
				objSQlComm.Connection.Open();
                dr = objSQlComm.ExecuteReader();
                
                // If several rows match, only the first one read supplies the ID.
                if(dr.Read())
                {
                    ID = Convert.ToInt32(dr["ID"].ToString());
                    fetchOk =true;
                }
                dr.Close();
                sqlConn.Close();
				objSQlComm.Dispose();
                return fetchOk;


			}
			
			catch(SqlException ex)
			{
				ErrorMsg = ex.Message.ToString();
				sqlConn.Close();
				objSQlComm.Dispose();
				return false;
			}
			finally{}
		}//END FetchData()

        /// <summary>
        /// Delegates locking to UserLock over this object's connection. strLockMsg is always
        /// returned empty. On refusal, the lock's own message is copied into ErrorMsg with extra
        /// text appended.
        /// </summary>
        public  bool SetLock(out string strLockMsg)
        {
            strLockMsg="";
            try
                {            
        
                    bool inserted;
                    UserLock lck = new UserLock();
                    lck.Connection =sqlConn;
                    inserted = lck.Insertlock();
                    
                    if(!inserted)
                    {
                        ErrorMsg= lck.ErrorMsg + "\nis already working on Other Information";
                    }
                    return inserted;
                    
	            }
                catch
                {
                    return false;
                }    
        }   

        /// <summary>
        /// Returns UserLock's result as-is. Exceptions are swallowed and turned into false.
        /// </summary>
        public bool ReleaseLock()
        {
            
                try
                {            
                    UserLock lck = new UserLock();
                    lck.Connection =sqlConn;
                    return lck.Releaselock();
                    
	            }
                catch
                {
                    return false;
                }    

        }
		

		public int  WorkflowTypeID
		{
			set{intWorkflowTypeID=value;}
			get{return intWorkflowTypeID;}
		}

		public int SerialNumber
		{
			set{intSerialNumber=value;}
			get{return intSerialNumber;}
		}
	
		public string Description
		{
			set{strDescription=value;}
			get{return strDescription;}
		}

		/// <summary>
		/// Inserted directly into every SQL string, so it must be a table identifier. Each method
		/// targets whichever table the property names at the moment of the call.
		/// </summary>
		public string TableName
		{
			set{strTableName = value;}
			get{return strTableName;}
		}

		public int ID
		{
			set{intID=value;}
			get{return intID;}
		}

		/// <summary>
		/// Write-only; it only stores the reference. Opening and closing are done by the data
		/// methods.
		/// </summary>
		public SqlConnection Connection
		{
			set{sqlConn = value;}
		}

		/// <summary>
		/// Written only on failure and never cleared by a successful call, so an earlier message
		/// can remain after a later success.
		/// </summary>
		public string ErrorMsg
		{
			set{strErrMsg = value;}
			get{return strErrMsg;}
		}
        
	}//End class

}
