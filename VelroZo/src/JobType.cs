/*
 * Reads and writes job types in the JobCategory table, where each row has a Description, a
 * Services text and a CostCentreID, and takes or releases a user lock through UserLock. A caller
 * sets Connection and UserID, fills Description, OldDescription, Services and CostCentreID as
 * needed, then calls one method; failures come back as false or null with ErrorMsg set. Writes run
 * one parameterized statement inside a transaction. Reads either load results into the properties
 * or, for the parameterless FetchData, return an open reader.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{

	public class JobType
	{
		/// <summary>
		/// Starts the strings as empty rather than null, so FetchData() on a fresh instance takes
		/// its all-rows branch.
		/// </summary>
		public JobType()
		{
			intID = 0;
			strJobCategory = "";
			strOldJobCategory = "";
			strServices = "";
			intCostCentreID = 0;
			intUserID = 0;
			sqlConn = null;
			objSQlComm = null;
			strErrMsg = "";
		}


		/// <summary>
		/// Returns true for any field values, so InsertData and UpdateData pass every value
		/// straight to the database.
		/// </summary>
		private bool IsValidData()
		{
            return true;
		}

		/// <summary>
		/// Inserts one row from Description, Services and CostCentreID, stamping creator and last
		/// changer with UserID and both times with the local clock. Returns true after commit. On
		/// SqlException it sets ErrorMsg, rolls back if the transaction is still active, and
		/// returns false.
		/// </summary>
		public bool InsertData()
		{
			if(! IsValidData())
			{
				return false;
			}

			try
			{
				string strSQLSTMT;
				if(sqlConn.State == System.Data.ConnectionState.Closed)
					sqlConn.Open();
							
				sqlTran = sqlConn.BeginTransaction();

				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;
				strSQLSTMT = "INSERT INTO JobCategory (Description, Services, CostCentreID, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				strSQLSTMT = strSQLSTMT + "VALUES (@Description, @Services, @CCID, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
				
				objSQlComm.CommandText = strSQLSTMT;
				objSQlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar) );
				objSQlComm.Parameters.Add(new SqlParameter("@Services", System.Data.SqlDbType.NText) );
				objSQlComm.Parameters.Add(new SqlParameter("@CCID", System.Data.SqlDbType.Int) );
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int) );
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime) );
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int) );
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime) );

				objSQlComm.Parameters["@Description"].Value = Description; 

				objSQlComm.Parameters["@Services"].Value =Services; 
				objSQlComm.Parameters["@CCID"].Value =CostCentreID;
				objSQlComm.Parameters["@CreatedBy"].Value = UserID;
				objSQlComm.Parameters["@CreatedOn"].Value = System.DateTime.Now;
				objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
				objSQlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

				objSQlComm.ExecuteNonQuery();
                
				sqlTran.Commit();

				// objSQlComm.Connection is sqlConn, so this Close and the one two lines below act
				// on the same connection.
				objSQlComm.Connection.Close();
				objSQlComm.Dispose();     
				sqlConn.Close();

				return true;
			}
			catch(SqlException sqlex)
			{
				ErrorMsg = sqlex.Message.ToString();
				if(sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();

				sqlConn.Close();
				if(objSQlComm != null)
					objSQlComm.Dispose();
				return false;
			}
			finally
			{

			}
		}
		
		/// <summary>
		/// Overwrites Description, Services and CostCentreID of every row whose Description equals
		/// OldDescription; rows are matched by name, not by ID. No existence or duplicate check is
		/// made, so an unmatched OldDescription updates nothing and still returns true.
		/// </summary>
		public bool UpdateData()
		{
			if(! IsValidData())
			{
				return false;
			}
			try
			{

				string strSQLSTMT;

				if(sqlConn.State == System.Data.ConnectionState.Closed)
					sqlConn.Open();
							
				sqlTran = sqlConn.BeginTransaction();

				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;
				strSQLSTMT = "UPDATE JobCategory SET Description = @Description, Services = @Services, CostCentreID = @CCID, ";
				strSQLSTMT = strSQLSTMT + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				strSQLSTMT = strSQLSTMT + "WHERE Description = @OldDescription";

				objSQlComm.CommandText = strSQLSTMT;
				objSQlComm.Parameters.Add( new SqlParameter("@Description", System.Data.SqlDbType.VarChar) );
				objSQlComm.Parameters.Add( new SqlParameter("@Services", System.Data.SqlDbType.NText) );
				objSQlComm.Parameters.Add( new SqlParameter("@CCID", System.Data.SqlDbType.Int) );
				objSQlComm.Parameters.Add( new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int) );
				objSQlComm.Parameters.Add( new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime) );
				objSQlComm.Parameters.Add( new SqlParameter("@OldDescription", System.Data.SqlDbType.VarChar) );

				objSQlComm.Parameters["@Description"].Value = Description; 

				objSQlComm.Parameters["@Services"].Value =Services; 
				objSQlComm.Parameters["@CCID"].Value =CostCentreID;
				objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
				objSQlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
				objSQlComm.Parameters["@OldDescription"].Value = OldDescription;

				objSQlComm.ExecuteNonQuery();
                
				sqlTran.Commit();

				objSQlComm.Connection.Close();
				objSQlComm.Dispose();     
				sqlConn.Close();

				return true;
			}
			catch(SqlException sqlex)
			{
				ErrorMsg = sqlex.Message.ToString();
				if(sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();

				sqlConn.Close();
				if(objSQlComm != null)
					objSQlComm.Dispose();
				return false;
			}
			finally
			{

			}
		}
		
		/// <summary>
		/// Deletes every row whose Description equals Description, with no prior check, and returns
		/// true even when no row matched.
		/// </summary>
		public bool DeleteData()
		{
			try
			{

				string strSQLSTMT;

				if(sqlConn.State == System.Data.ConnectionState.Closed)
					sqlConn.Open();
							
				sqlTran = sqlConn.BeginTransaction();

				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;
				objSQlComm.Transaction = sqlTran;			
				strSQLSTMT = "DELETE FROM JobCategory WHERE Description = @Description";                
				objSQlComm.CommandText = strSQLSTMT;
				objSQlComm.Parameters.Add( new SqlParameter("@Description", System.Data.SqlDbType.VarChar) );
				objSQlComm.Parameters["@Description"].Value = Description;

				objSQlComm.ExecuteNonQuery();
                
				sqlTran.Commit();

				objSQlComm.Connection.Close();
				objSQlComm.Dispose();     
				sqlConn.Close();

				return true;
			}
			catch(SqlException sqlex)
			{
				ErrorMsg = sqlex.Message.ToString();
				if(sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();

				sqlConn.Close();
				if(objSQlComm != null)
					objSQlComm.Dispose();
				return false;
			}
			finally
			{

			}
		}
		
		/// <summary>
		/// Loads the Services text of the row named Description into the Services property and
		/// returns it. If no row matches, Services keeps the value it held before, and that value
		/// is returned. Returns null with ErrorMsg set on SqlException.
		/// </summary>
		public string GetServices()
		{
			string strSQL;
			SqlDataReader sl = null;

			try
			{
				if(sqlConn.State != System.Data.ConnectionState.Closed)
				{sqlConn.Close();}

				strSQL = "SELECT Services FROM JobCategory WHERE Description = @Description";
				objSQlComm = new SqlCommand(strSQL,sqlConn);
				objSQlComm.Parameters.Add( new SqlParameter("@Description", System.Data.SqlDbType.VarChar) );
				objSQlComm.Parameters["@Description"].Value = Description;


				objSQlComm.Connection.Open();

				sl = objSQlComm.ExecuteReader();

				if(sl!= null)
				{
					if (sl.Read())
						Services = sl["Services"].ToString();
					sl.Close();
				}

				objSQlComm.Connection.Close();
				objSQlComm.Dispose();     
				sqlConn.Close();
				return Services;
			}
			catch(SqlException sqlex)
			{
				strErrMsg = sqlex.Message.ToString() ;
				sqlConn.Close();
				objSQlComm.Dispose();
				return null;
			}
			finally
			{

			}
		}


        /// <summary>
        /// Returns an open SqlDataReader over all rows ordered by Description when Description is
        /// empty, or over the rows named Description otherwise. The connection stays open for the
        /// reader, so the caller closes the reader; the next call on this instance closes any
        /// non-closed connection before reusing it. Returns null on SqlException.
        /// </summary>
        public SqlDataReader FetchData()
        {

            string strSQL;

            try
            {
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                { sqlConn.Close(); }
                if (strJobCategory == "")
                {
                    strSQL = "Select * From JobCategory Order By Description ";
                    objSQlComm = new SqlCommand(strSQL, sqlConn);
                }
                else
                {
                    strSQL = "Select * From JobCategory Where Description = @Description ";
                    objSQlComm = new SqlCommand(strSQL, sqlConn);
                    objSQlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                    objSQlComm.Parameters["@Description"].Value = strJobCategory;

                }
                objSQlComm.Connection.Open();

                return objSQlComm.ExecuteReader();
            }
            catch (SqlException sqlex)
            {
                strErrMsg = sqlex.Message.ToString();
                objSQlComm.Dispose();
                return null;
            }
            finally
            {
            }

        }

		
		/// <summary>
		/// Sets ID to iID and loads Description, Services and CostCentreID from the row with that
		/// ID. Returns true whether or not a row was found; with no match, the three properties
		/// keep their earlier values. Returns false with ErrorMsg set on SqlException.
		/// </summary>
		public bool FetchData(int iID)
		{
			
			string strSQL;
            SqlDataReader sl; ID = iID;

			try
			{
				if(sqlConn.State != System.Data.ConnectionState.Closed)
				{sqlConn.Close();}

				strSQL = "Select * From JobCategory Where ID = @ID";
				objSQlComm = new SqlCommand(strSQL,sqlConn);
				objSQlComm.Parameters.Add( new SqlParameter("@ID", System.Data.SqlDbType.Int) );
				objSQlComm.Parameters["@ID"].Value = ID;


				objSQlComm.Connection.Open();
                
				sl = objSQlComm.ExecuteReader();

                if (sl.Read())
                {
                    Description = sl["Description"].ToString();
                    Services = sl["Services"].ToString();
                    // A NULL CostCentreID reads as DBNull, whose ToString() is empty, so int.Parse
                    // throws and the value falls back to 0; any other non-integer text also yields
                    // 0.
                    try
                    {
                        CostCentreID = int.Parse (sl["CostCentreID"].ToString());
                    }
                    catch
                    {
                        CostCentreID = 0;
                    }
                    sl.Close();
                }

				objSQlComm.Connection.Close();
				objSQlComm.Dispose();     
				sqlConn.Close();

				return true;
			}
			catch(SqlException sqlex)
			{
				ErrorMsg = sqlex.Message.ToString() ;
				sqlConn.Close();
				objSQlComm.Dispose();
				return false;
			}
			finally
			{
			}

		}

		/// <summary>
		/// Asks a new UserLock, on this connection and for UserID, to insert a lock, and returns
		/// its result. On refusal, ErrorMsg becomes UserLock's ErrorMsg followed by a line saying
		/// that user is busy elsewhere. Any exception yields false without setting ErrorMsg.
		/// </summary>
		public bool SetLock()
		{
			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = sqlConn;
				objLock.UserID = intUserID;
				bool bRet;
				bRet = objLock.Insertlock();
				if(!bRet)
				{
					ErrorMsg = objLock.ErrorMsg + "\nis already working on Other Information";
				}
				return bRet; 
			}
			catch
			{
				return false; 
			}
			finally
			{      
			}
		}

		/// <summary>
		/// Releases the lock through a new UserLock on the same connection and UserID and returns
		/// Releaselock's result, or false on any exception, leaving ErrorMsg unchanged.
		/// </summary>
		public bool ReleaseLock()
		{
			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = sqlConn;
				objLock.UserID = intUserID;
				return objLock.Releaselock(); 
			}
			catch
			{
				return false; 
			}
			finally
			{      
			}

		}


		/// <summary>
		/// sqlConn comes from the Connection property; objSQlComm and sqlTran are replaced by each
		/// call that uses them, so one instance serves one call at a time.
		/// </summary>
		private int intID;
		private string strJobCategory;
		private string strOldJobCategory;
		private string strServices;
		private int intCostCentreID;
		private int intUserID;
		private SqlConnection sqlConn;
		private SqlCommand objSQlComm;
		private SqlTransaction sqlTran;
		private string strErrMsg;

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
				return strJobCategory;
			}
			set
			{
				strJobCategory = value;
			}

		}

        /// <summary>
        /// The stored name that UpdateData uses to find the row to change.
        /// </summary>
        public string OldDescription
        {
            get
            {
                return strOldJobCategory;
            }
            set
            {
                strOldJobCategory = value;
            }

        }

		public string Services      
		{
			get
			{
				return strServices ;
			}
			set
			{
				strServices = value;
			}
		}

		public int CostCentreID 
		{
			set
			{
				intCostCentreID = value;
			}
			get
			{
				return intCostCentreID;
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

		public SqlConnection Connection
		{
			set
			{
				sqlConn = value;
			}

		}
		
		/// <summary>
		/// Publicly settable; SetLock and the catch blocks write it, and nothing here clears it, so
		/// it reflects the latest failure.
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

	}

}
