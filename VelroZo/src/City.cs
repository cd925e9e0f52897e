/*
 * Reads and writes one row of the City table in SQL Server. The caller first assigns Connection
 * and sets the properties, then calls a data method. Each data method opens and closes that shared
 * connection itself, builds a parameterised command in objSQlComm, and reports success as a bool,
 * or as a long for the count. Inserts and updates run in a transaction. The update also rewrites
 * the Address rows that reference the city, so both changes commit or roll back together. Locking
 * is handed to UserLock on the same connection.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;

using System.Windows;
using System.Windows.Forms;

#endregion

namespace VelroZo
{	
	public class City
	{
		#region ( DECALARATIONS )

		/// <summary>
		/// Description is both the data written and the first filter tried by FetchData;
		/// OldDescription is the value UpdateData uses to find the row.
		/// </summary>
		private string strDescription;
		private string strOldDescription;

		/// <summary>
		/// Not set in the constructor, so it starts at the language default of 0, which FetchData
		/// treats as "no ID filter".
		/// </summary>
		private int intID;
		private int intCountyID;
		private int intCountryID;
		private int intUserID;

		/// <summary>
		/// Assigned only through the write-only Connection property; every data method needs it set
		/// before the call.
		/// </summary>
		private SqlConnection sqlConn;
		private SqlCommand objSQlComm;
		private SqlTransaction sqlTran;

		private string strErrMsg;

		#endregion

        public City()
        {
            // A single space rather than an empty string; FetchData trims it, so a fresh object
            // still skips the Description filter.
            strDescription = " ";
            strOldDescription = " ";
            intCountyID = 0;
            intCountryID = 0;
            intUserID = 0;
            sqlConn = null;
            objSQlComm = null;
            strErrMsg = "";
        }

        private bool ValidateData()
        {
            return true;
        }
         
        #region ( INSERT )

		public bool InsertData()
		{
			{
				if ( ! ValidateData() )
				{
					return false;	
				}
				else
				{
					// Any failure here, including an unassigned connection, ends in the catch and
					// returns false without setting ErrorMsg.
					try
					{
						//*** Open The Connection ***
						if ( sqlConn.State == ConnectionState.Closed )
						{
							sqlConn.Open();
						}

						//*** Start Transaction Information Insert ***
						sqlTran = sqlConn.BeginTransaction();

						objSQlComm = new SqlCommand();
						objSQlComm.Connection  = sqlConn;
						objSQlComm.Transaction = sqlTran;

						//*** Insert A Record In The City Table ***

						String strSQl  = "INSERT INTO City (Description, CountryID, CountyID, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
						strSQl += "VALUES (@Description, @CountryID, @CountyID, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";

						objSQlComm.CommandText = strSQl;

						objSQlComm.Parameters.Add ( new SqlParameter ("@Description", SqlDbType.VarChar) );
						objSQlComm.Parameters.Add ( new SqlParameter ("@CountryID", SqlDbType.Int) );
						objSQlComm.Parameters.Add ( new SqlParameter ("@CountyID", SqlDbType.Int) );
						objSQlComm.Parameters.Add ( new SqlParameter ("@CreatedBy", SqlDbType.Int) );
						objSQlComm.Parameters.Add ( new SqlParameter ("@CreatedOn", SqlDbType.DateTime) );
						objSQlComm.Parameters.Add ( new SqlParameter ("@LastChangedBy", SqlDbType.Int) );
						objSQlComm.Parameters.Add ( new SqlParameter ("@LastChangedOn", SqlDbType.DateTime) );

						objSQlComm.Parameters["@Description"].Value = Description;
						objSQlComm.Parameters["@CountryID"].Value = CountryID;
						objSQlComm.Parameters["@CountyID"].Value = CountyID;
						// The same UserID is stored as creator and last changer, since the row is
						// new.
						objSQlComm.Parameters["@CreatedBy"].Value = UserID;
						// DateTime.Now is read separately for each timestamp, so the two values
						// can differ by a few ticks.
						objSQlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
						objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
						objSQlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

						objSQlComm.ExecuteNonQuery();

						//*** Commit The Transaction ***
						sqlTran.Commit();
						sqlConn.Close();
						objSQlComm.Dispose();

						return true;
					}
					catch
					{
						// SqlTransaction.Connection becomes null once a transaction is committed
						// or rolled back. This guard skips a transaction left over from an earlier
						// call or one already finished.
						if ( sqlTran != null && sqlTran.Connection != null )
						{
							sqlTran.Rollback();
						}
						if ( objSQlComm != null )
						{
							objSQlComm.Dispose();
						}
						//*** ERROR *** 
						return false;
					}
					finally
					{
					}
				} 
			}
		}

		#endregion 
	       
		#region ( UPDATE )

		public bool UpdateData()
		{
			if ( ! ValidateData() )
			{
				return false;	
			}
			else
			{
				// Unlike InsertData, an open connection is closed and reopened, so the transaction
				// always starts on a freshly opened connection.
				try
				{
					//*** Open The Connection ***
					if ( sqlConn.State == ConnectionState.Open )
					{
						sqlConn.Close();
					}

					sqlConn.Open();

					//*** Start Transaction Information Insert ***
					sqlTran = sqlConn.BeginTransaction();

					objSQlComm = new SqlCommand();

					objSQlComm.Connection = sqlConn;
					objSQlComm.Transaction = sqlTran;

					String strSQl1  = "UPDATE City SET Description = @NewDescription, CountryID = @CountryID,  CountyID = @CountyID, ";
					strSQl1 += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
					// The row is matched by OldDescription, not by ID. The caller must set
					// OldDescription to the stored name, and every City row with that name is
					// updated.
					strSQl1 += "WHERE Description = @OldDescription";

					objSQlComm.CommandText = strSQl1;

					objSQlComm.Parameters.Add ( new SqlParameter ("@NewDescription", SqlDbType.VarChar) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@CountryID", SqlDbType.Int) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@CountyID", SqlDbType.Int) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@LastChangedBy", SqlDbType.Int) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@LastChangedOn", SqlDbType.DateTime) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@OldDescription", SqlDbType.VarChar) );

					objSQlComm.Parameters["@NewDescription"].Value = Description;
					objSQlComm.Parameters["@CountryID"].Value = CountryID;
					objSQlComm.Parameters["@CountyID"].Value = CountyID;
					objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
					objSQlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
					objSQlComm.Parameters["@OldDescription"].Value = OldDescription;

					objSQlComm.ExecuteNonQuery();

					// Clearing is required because the second statement re-adds parameters with
					// the same names, and duplicate names on one command would fail.
					objSQlComm.Parameters.Clear();

					String strSQl2  = "UPDATE Address SET City1 = @NewDescription, CountyID1 = @CountyID,  CountryID1 = @CountryID, ";
					strSQl2 += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
					// Address rows are matched by ID, so both ID and OldDescription must describe
					// the same city for the two updates to agree.
					strSQl2 += "WHERE CityID1 = @CityID";

					objSQlComm.CommandText = strSQl2;

					objSQlComm.Parameters.Add ( new SqlParameter ("@NewDescription", SqlDbType.VarChar) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@CountyID", SqlDbType.Int) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@CountryID", SqlDbType.Int) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@LastChangedBy", SqlDbType.Int) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@LastChangedOn", SqlDbType.DateTime) );
					objSQlComm.Parameters.Add ( new SqlParameter ("@CityID", SqlDbType.Int) );

					objSQlComm.Parameters["@NewDescription"].Value = Description;
					objSQlComm.Parameters["@CountyID"].Value = CountyID;
					objSQlComm.Parameters["@CountryID"].Value = CountryID;
					objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
					objSQlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
					objSQlComm.Parameters["@CityID"].Value = ID;

					// Runs in the same transaction as the City update, so a failure here also
					// undoes the City change.
					objSQlComm.ExecuteNonQuery();

					//*** Commit The Transaction ***
					sqlTran.Commit();
					sqlConn.Close();
					objSQlComm.Dispose();

					return true;
				}
				catch (Exception err)
				{
					// This method alone shows the full exception text in a dialog instead of
					// filling ErrorMsg.
					MessageBox.Show(err.ToString());
					if ( sqlTran != null && sqlTran.Connection != null )
					{
						sqlTran.Rollback();
					}
					if ( objSQlComm != null )
					{
						objSQlComm.Dispose();
					}
					//*** ERROR *** 
					return false;
				}
				finally
				{
				}
			} 
		}

		#endregion 

		#region ( FETCH RECORDS )

		public bool FetchData()
		{
			String strSQl;
			SqlDataReader reader = null;
						
			try 
			{
				//*** Open The Connection ***
				if ( sqlConn.State != ConnectionState.Closed )
				{
					sqlConn.Close();
				}

				strSQl = "SELECT * FROM City";
				// Only one filter is applied, in priority order: Description, ID, CountyID,
				// CountryID. Example: Description " ", ID 0, CountyID 5 gives "WHERE CountyID =
				// @ID" with @ID = 5. If none are set, all rows are selected and the first one
				// returned is loaded.
				if ( Description.Trim().Length > 0 )
				{
					strSQl += " WHERE Description = @Description";
				}
				else if ( ID > 0 )
				{
					strSQl += " WHERE ID = @ID";
				}
				else if ( CountyID > 0 )
				{
					// CountyID and CountryID reuse the @ID parameter name, and the matching branch
					// below supplies the value.
					strSQl += " WHERE CountyID = @ID";
				}
				else if ( CountryID > 0 )
				{
					strSQl += " WHERE CountryID = @ID";
				}

				objSQlComm = new SqlCommand( strSQl, sqlConn );

				if ( Description.Trim().Length > 0 )
				{
					objSQlComm.Parameters.Add ( new SqlParameter ("@Description", SqlDbType.VarChar) );
					objSQlComm.Parameters["@Description"].Value = Description;				
				}
				else if ( ID > 0 )
				{
					objSQlComm.Parameters.Add ( new SqlParameter ("@ID", SqlDbType.Int) );
					objSQlComm.Parameters["@ID"].Value = ID;				
				}
				else if ( CountyID > 0 )
				{
					objSQlComm.Parameters.Add ( new SqlParameter ("@ID", SqlDbType.Int) );
					objSQlComm.Parameters["@ID"].Value = CountyID;				
				}
				else if ( CountryID > 0 )
				{
					objSQlComm.Parameters.Add ( new SqlParameter ("@ID", SqlDbType.Int) );
					objSQlComm.Parameters["@ID"].Value = CountryID;				
				}

				// The command's connection is sqlConn, which was closed just above, so this opens
				// it fresh.
				objSQlComm.Connection.Open();
				reader = objSQlComm.ExecuteReader() ;
				// Only the first matching row is used. Its Description, CountryID and CountyID
				// overwrite the properties; ID is not read back.
				if (reader.Read())
				{
					Description = reader["Description"].ToString();
					// Values go through ToString before conversion, so a NULL column becomes ""
					// and Convert.ToInt32 throws, which the catch turns into false with ErrorMsg
					// set.
					CountryID = Convert.ToInt32( reader["CountryID"].ToString() );
					CountyID = Convert.ToInt32( reader["CountyID"].ToString() );

					reader.Close();
					objSQlComm.Connection.Close();
					objSQlComm.Dispose();

					return true;
				}
				else
				{
					objSQlComm.Dispose();
					return false;
				}
			}
			catch (Exception err)
			{
				ErrorMsg = err.Message.ToString();
				objSQlComm.Dispose();
				return false;
			}
			finally 
			{
			}
		}

		/// <summary>
		/// Fills the list box with the Description of every City row, filtered by CountyID first,
		/// then CountryID, otherwise all rows.
		/// </summary>
		public bool FetchData( ListBox lbx_City )
		{
			String strSQl;
			SqlDataReader reader = null;
						
			try 
			{
				//*** Open The Connection ***
				if ( sqlConn.State != ConnectionState.Closed )
				{
					sqlConn.Close();
				}

				strSQl = "SELECT * FROM City";
				if ( CountyID > 0 )
				{
					strSQl += " WHERE CountyID = @ID";
				}
				else if ( CountryID > 0 )
				{
					strSQl += " WHERE CountryID = @ID";
				}
				
				objSQlComm = new SqlCommand( strSQl, sqlConn );

				if ( CountyID > 0 )
				{
					objSQlComm.Parameters.Add ( new SqlParameter ("@ID", SqlDbType.Int) );
					objSQlComm.Parameters["@ID"].Value = CountyID;				
				}
				else if ( CountryID > 0 )
				{
					objSQlComm.Parameters.Add ( new SqlParameter ("@ID", SqlDbType.Int) );
					objSQlComm.Parameters["@ID"].Value = CountryID;				
				}

				objSQlComm.Connection.Open();
				reader = objSQlComm.ExecuteReader() ;
				// The list is cleared only after the query has run, so a failed query leaves the
				// earlier items in place.
				lbx_City.Items.Clear();
				while (reader.Read())
				{
					lbx_City.Items.Add ( reader["Description"].ToString() );
				}

				reader.Close();
				objSQlComm.Dispose();

				return true;
			}
			catch (Exception err)
			{
				ErrorMsg = err.Message.ToString();
				objSQlComm.Dispose();
				return false;
			}
			finally 
			{
			}
		}

		#endregion

		#region ( RECORD COUNT )

		/// <summary>
		/// Returns how many City rows have exactly the current Description, or -1 if any step
		/// throws. Zero means no match.
		/// </summary>
		public long RecordCount()
		{
			long	lngRecordCount = 0;
			String	strSQl = "";
			SqlDataReader reader = null;

			try 
			{
				//*** Open The Connection ***
				if ( sqlConn.State != ConnectionState.Closed )
				{
					sqlConn.Close();
				}

				strSQl = "SELECT COUNT(*) AS Kount FROM City WHERE Description = @Description";

				objSQlComm = new SqlCommand( strSQl, sqlConn );
				objSQlComm.Parameters.Add ( new SqlParameter ("@Description", SqlDbType.VarChar) );
				objSQlComm.Parameters["@Description"].Value = Description;				

				objSQlComm.Connection.Open();
				reader = objSQlComm.ExecuteReader() ;
				if ( reader != null )
				{
					if (reader.Read())
					{
						// COUNT(*) always yields one row; its value is converted through its
						// string form to a long.
						lngRecordCount = Convert.ToInt64( reader["Kount"].ToString() );
					}
				}

				reader.Close();
				objSQlComm.Connection.Close();
				objSQlComm.Dispose();

				return lngRecordCount;
			}
			catch
			{
				objSQlComm.Dispose();
				return -1;
			}
			finally 
			{
			}
		}

		#endregion

		#region ( TABLE LOCKING )

		/// <summary>
		/// Asks UserLock for the lock on the shared connection. When the lock is refused, ErrorMsg
		/// is UserLock's message plus a suffix. An exception also gives false, but leaves ErrorMsg
		/// unchanged.
		/// </summary>
		public bool SetLock()
		{
			try
			{
				bool blnLocked;

				UserLock objUserLock = new UserLock();

				objUserLock.Connection = sqlConn;
				blnLocked	= objUserLock.Insertlock();

				if ( ! blnLocked )
				{
					ErrorMsg = objUserLock.ErrorMsg + "\nis already working on Other Information";
				}

				return blnLocked;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Releases through a new UserLock on the same connection; any exception becomes false.
		/// </summary>
		public bool ReleaseLock()
		{
			try
			{
				UserLock objUserLock = new UserLock();

				objUserLock.Connection = sqlConn;
				return objUserLock.Releaselock();
			}
			catch
			{
				return false;
			}
		}

		#endregion
		
		#region ( PROPERTIES )

		public string Description
		{
			get{ return strDescription; }
			set{ strDescription = value; }
		}

		public string OldDescription
		{
			get{ return strOldDescription; }
			set{ strOldDescription = value; }
		}

		public int CountryID
		{
			get{ return intCountryID; }
			set{ intCountryID = value; }
		}

		public int CountyID
		{
		get{ return intCountyID; }
		set{ intCountyID = value; }
			}

		public int ID
		{
			get{ return intID; }
			set{ intID = value; }
		}

		public int UserID
		{
			get{ return intUserID; }
			set{ intUserID = value; }
		}

		/// <summary>
		/// Write-only; the methods above use it for every query, lock and transaction.
		/// </summary>
		public SqlConnection Connection
		{
			set{ sqlConn = value; }
		}
		
		/// <summary>
		/// Set by both FetchData overloads on failure and by SetLock when the lock is refused. It
		/// is never cleared, so it can still hold an earlier message.
		/// </summary>
		public string ErrorMsg
		{
			get{ return strErrMsg; }
			set{ strErrMsg = value; }
		}

		#endregion 
	}
}
