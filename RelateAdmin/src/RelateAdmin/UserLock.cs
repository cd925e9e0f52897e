/*
 * Manages record-level edit locks held as rows of a UserLock table. Each row is keyed by a
 * LockItem string made of a code, a colon and a number, and also stores the holder's user ID, name
 * and machine. Callers set Connection, UserID, LockCode and LockUNO, then call Insertlock to take
 * a lock and Releaselock to drop it; reasons for a refusal are written to ErrorMsg, and UserName
 * or MachineName may then describe the holder instead of the caller. Most database methods share
 * the one SqlConnection: each closes it if open, reopens it for a single command and closes it
 * again. Because closing that connection would close any reader still open on it, the WIP checks
 * read on a private copy and probe each related item by taking its lock and then giving it back.
 * Smaller helpers record application versions per machine, clear lock rows in bulk and build the
 * lock list for a grid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Windows.Forms;

namespace RelateAdmin
{
	public class UserLock
	{
		/// <summary>
		/// Staff ID of the caller. It is written into lock rows, used to look up the name in Staff,
		/// and used by LockTotalDatabase to form the caller's own "LS:" item.
		/// </summary>
		long lngUserID;
		string strUserName;
		/// <summary>
		/// Code part of the LockItem key; with lngLockUNO it forms, for example, "CL:17" when
		/// LockCode is "CL" and LockUNO is 17.
		/// </summary>
		string strLockCode;
		long lngLockUNO;
		SqlConnection sqlConn;
		/// <summary>
		/// Holds either a full exception text or a message for the user. Methods overwrite it or
		/// append to it, and only Initialize resets it, so read it right after the result that
		/// reports a problem.
		/// </summary>
		string strErrMsg;
		/// <summary>
		/// Set to this computer's name before inserts and checks, but replaced with the holder's
		/// machine when a lock is found held; exposed read-only through MachineName.
		/// </summary>
		string strMachineName;
		/// <summary>
		/// Values written to ApplicationVersion; UpdateApplicationVersion changes only the second
		/// one.
		/// </summary>
		string strVersion;
		string strVersion2;

		/// <summary> 
		/// Function to Instanciate variables of this class
		/// </summary>
		public UserLock()
		{
			Initialize();		
		}
		/// <summary> 
		/// Function to Instanciate variables of this class
		/// </summary>
		private void Initialize()
		{
			UserID = 0;
			UserName = "";
			LockCode = "";
			LockUNO = 0;

			ErrorMsg = "";
			// Connection starts null, so it must be assigned before any database method runs.
			Connection = null;

			strVersion = "";
			strVersion2 = "";
		}
		/// <summary> 
		/// Function to Get User Name based on User ID
		/// </summary>
		private void GetUserName()
		{
			// Looks up Staff.Name for UserID and stores it in UserName. If several rows match the
			// last one wins, and if none match UserName keeps its earlier value. Errors go to
			// ErrorMsg instead of propagating.
			string strSQLCommand;
			SqlDataReader sqlReader = null;
			SqlCommand selectCommand = null;

			try
			{
				// Opening a connection that is already open throws, so the shared connection is
				// closed first; the same pattern opens every later database method.
				if(Connection.State != ConnectionState.Closed)
				{
					Connection.Close();
				}
				//User name based on UserID
				strSQLCommand = "Select Name From Staff Where ID = @ID";

				selectCommand = new SqlCommand(strSQLCommand,sqlConn);
				selectCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				selectCommand.Parameters["@ID"].Value = UserID;
			
				selectCommand.Connection.Open();
				sqlReader = selectCommand.ExecuteReader();
			
				while(sqlReader.Read())
					UserName = Convert.ToString(sqlReader["Name"]);
			
				sqlReader.Close();
				selectCommand.Dispose();

				Connection.Close();
			}
			catch(Exception exp)
			{
				ErrorMsg = exp.ToString();
				if (sqlReader != null) sqlReader.Close();
				selectCommand.Dispose();
				Connection.Close();
			}

		}
		/// <summary> 
		/// Function to Get Machine Name
		/// </summary>
		public string GetMachineName()
		{
			// Returns Environment.MachineName, and an empty string on any exception. That empty
			// string is then what gets stored in, or matched against, the MachineName of lock
			// rows.
			try
			{
				string localhost = Dns.GetHostName();
				string abc = Environment.MachineName;
				
				return abc.ToString();
			}
			catch
			{
				return "";
			}

		}

        /// <summary> 
        /// Function to Get Lock Description
        /// </summary>
        private string GetLockDescription(string strLockCode)
        {
            // Maps a two-letter lock code to the text shown in the grid. The match is exact and
            // case-sensitive, so any other string, including a code with digits appended, gives an
            // empty string.
            string lockDesc = "";
            if (strLockCode == "CL") lockDesc = "Edit Client";
            if (strLockCode == "TS") lockDesc = "Edit Time sheet";
            if (strLockCode == "BI") lockDesc = "Edit Bill";
            if (strLockCode == "PI") lockDesc = "Edit Purchase Invoice";
            if (strLockCode == "RI") lockDesc = "Edit Recurring Purchase Invoice";
            if (strLockCode == "OC") lockDesc = "Edit Client Other Information";
            if (strLockCode == "WS") lockDesc = "Edit Job Plan";
            if (strLockCode == "AC") lockDesc = "Edit Accrual";
            if (strLockCode == "RA") lockDesc = "Edit Recurring Accrual";
            if (strLockCode == "WO") lockDesc = "Write-Off";
            if (strLockCode == "PA") lockDesc = "Purchase Allocation";
            if (strLockCode == "SA") lockDesc = "Supplier Allocation Record";
            if (strLockCode == "CA") lockDesc = "Client Allocation Record";
            if (strLockCode == "DL") lockDesc = "Total Database Lock";
            if (strLockCode == "SP") lockDesc = "Edit Supplier";
            if (strLockCode == "OL") lockDesc = "Edit OutLay/Expense";
            if (strLockCode == "BC") lockDesc = "Edit Bill Credit Note";
            if (strLockCode == "PC") lockDesc = "Edit Purchase Credit Note";
            if (strLockCode == "RY") lockDesc = "Edit Recurring Payment";
            if (strLockCode == "OU") lockDesc = "Edit Staff Other Information";
            if (strLockCode == "JB") lockDesc = "Edit Job";
            if (strLockCode == "PR") lockDesc = "Edit Prepayment";
            if (strLockCode == "RP") lockDesc = "Edit Recurring Prepayment";
            if (strLockCode == "RJ") lockDesc = "Edit Recurring Journal";
            if (strLockCode == "ST") lockDesc = "Edit Staff";
            if (strLockCode == "WJ") lockDesc = "Edit WIP Journal";
            if (strLockCode == "RC") lockDesc = "Edit Receipt";
            if (strLockCode == "PM") lockDesc = "Edit Payment";
            if (strLockCode == "PJ") lockDesc = "Edit Purchase Journal";
            if (strLockCode == "OS") lockDesc = "Edit Supplier Other Information";
            if (strLockCode == "ME") lockDesc = "Edit Nominal Journal";
            if (strLockCode == "RM") lockDesc = "Edit Recurring Nominal Journal";
            if (strLockCode == "LS") lockDesc = "Logged on to Drive";
            if (strLockCode == "RB") lockDesc = "Edit Recurring Bill";
            return lockDesc;
        }

        /// <summary> 
        /// Function to Get Activity Description
        /// </summary>
        private string GetActivityDesc(string strLockItem)
        {
            string lockCode = strLockItem;
            int len = 0;
            // Takes the text before the first colon, so "CL:17" gives "CL" and then "Edit Client".
            // With no colon, IndexOf returns -1 and Substring throws ArgumentOutOfRangeException,
            // which FetchGridData catches.
            len = strLockItem.IndexOf(":", 0);
            lockCode = strLockItem.Substring(0, len);
            return GetLockDescription(lockCode);
        }

        /// <summary> 
        /// Function to Fetch Grid Data
        /// </summary>
        public DataTable FetchGridData()
		{
			// Builds an unbound table of every UserLock row with LockItem, UserName, MachineName
			// and a derived ActivityDesc column; LockType and UserID are selected but not copied
			// in.
			DataTable dtblLock = new DataTable();
			SqlDataReader sqlReader = null;
			SqlCommand selectCommand = null;
			String strSQLCommand = "Select LockItem, LockType, UserID, UserName, MachineName " +
									"FROM UserLock";
			try
			{
				if (Connection.State == ConnectionState.Open) Connection.Close();

				Connection.Open();
				selectCommand = new SqlCommand(strSQLCommand, Connection);
				sqlReader = selectCommand.ExecuteReader();

				dtblLock.Columns.Add("LockItem",System.Type.GetType("System.String"));
				dtblLock.Columns.Add("UserName",System.Type.GetType("System.String"));
				dtblLock.Columns.Add("MachineName",System.Type.GetType("System.String"));
                dtblLock.Columns.Add("ActivityDesc", System.Type.GetType("System.String"));
				
				while(sqlReader.Read())
				{
                    string strActivityDesc;
                    // A LockItem that cannot be parsed only blanks that row's description instead
                    // of ending the whole read.
                    try
                    {
                        strActivityDesc = GetActivityDesc(sqlReader["LockItem"].ToString());
                    }
                    catch 
                    {
                        strActivityDesc = "";
                    }
				
					dtblLock.Rows.Add(new object[]{sqlReader["LockItem"].ToString(),
													   sqlReader["UserName"].ToString(),
													   sqlReader["MachineName"].ToString(),
                                                       strActivityDesc});
				}
				sqlReader.Close();
				selectCommand.Dispose();
			}
			catch(Exception exception)
			{
				// On failure the table is still returned with whatever rows were added before the
				// error, and the text goes to strErrMsg, the field behind ErrorMsg.
				strErrMsg = exception.ToString();
			}
			return dtblLock;
		}
		/// <summary> 
		/// Function to Lock the Total Database
		/// </summary>
		public bool LockTotalDatabase()
		{							
			string strSQLCommand;			
			SqlCommand selectCommand = null;

			try
			{
				// Succeeds only when no row exists other than the caller's own logon item, for
				// example "LS:7" for UserID 7. Any other row blocks it, including another user's
				// logon or one of the caller's own locks.
				strSQLCommand = "SELECT UserName, MachineName FROM UserLock WHERE LockItem <> @LockItem";
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}

				selectCommand = new SqlCommand(strSQLCommand,sqlConn);			
				selectCommand.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.Char));
				selectCommand.Parameters["@LockItem"].Value = "LS:" + UserID;
			
				selectCommand.Connection.Open();
				SqlDataReader sqlReader = selectCommand.ExecuteReader();


				// Only the first blocking row is reported; UserName and MachineName then describe
				// that row rather than the caller.
				if (sqlReader.Read())
				{
					UserName = sqlReader["UserName"].ToString();
					strMachineName = sqlReader["MachineName"].ToString();
					ErrorMsg = "There is more than one user logged into the database.\n\n";
					ErrorMsg += "Please ensure all other users have exited the application before continuing";
					
					sqlReader.Close();
					selectCommand.Dispose();
					Connection.Close();
					return false;
				}
				
                sqlReader.Close();
                selectCommand.Dispose();
				Connection.Close();

				// Insertlock uses whatever LockCode and LockUNO the caller has set, and its result
				// is returned unchanged.
				if (Insertlock() == false) return false ;
				else 
					return true;
			}
			catch(Exception exp)
			{
				ErrorMsg = exp.ToString();
				selectCommand.Dispose();
				return false;
			}
		}
		/// <summary> 
		/// Function to check the Total Database is locked or not
		/// </summary>
		private bool IsLockedDatabase()
		{
			// Reports whether any LockItem starts with "DL", whoever holds it. A total database
			// lock therefore also stops its own holder from taking further locks through
			// Insertlock, which calls this first.
			bool IsLocked = false;
			string strSQLCommand;			
			SqlCommand selectCommand = null;

			try
			{
				strSQLCommand = "SELECT UserName, MachineName FROM UserLock WHERE LockItem LIKE 'DL' + '%'";
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}

				selectCommand = new SqlCommand(strSQLCommand,sqlConn);
				selectCommand.Connection.Open();
				SqlDataReader sqlReader = selectCommand.ExecuteReader();

				if (sqlReader.Read())
				{
					UserName = sqlReader["UserName"].ToString();
					strMachineName = sqlReader["MachineName"].ToString();
					ErrorMsg = "Total Database has been Locked by User : " + UserName + " from Machine : " + MachineName;
					IsLocked = true;
				}
								
				sqlReader.Close();
				selectCommand.Dispose();
				Connection.Close();
				return IsLocked;
			}
			catch(Exception exp)
			{
				ErrorMsg = exp.ToString();
				selectCommand.Dispose();
				// An error counts as locked, so a failed check stops Insertlock before any insert
				// is tried.
				return true;
			}
		}
		/// <summary> 
		/// Function to Insert Locked User Details
		/// </summary>
		public bool Insertlock()
		{
			// Takes the lock LockCode.Trim() + ":" + LockUNO for this user and machine with
			// LockType "R"; for example, LockCode "BI " and LockUNO 42 give "BI:42".
			string			strSQLCommand;
			SqlCommand		insertCommand = null;

			if(IsLockedDatabase()) return false;
			
			// Machine and user name are refreshed here so that the new row records the caller,
			// even if an earlier check overwrote them with another holder's details.
			strMachineName = GetMachineName();
			GetUserName();

			try
			{

				strSQLCommand  	= "INSERT INTO UserLock (LockItem, LockType, UserID, UserName, MachineName) ";
				strSQLCommand  += "Values (@LockItem, @LockType, @UserID, @UserName, @MachineName) ";

				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}

				insertCommand = new SqlCommand(strSQLCommand,sqlConn);

				insertCommand.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
				insertCommand.Parameters["@LockItem"].Value = (LockCode.Trim() + ":" + LockUNO.ToString());

				insertCommand.Parameters.Add(new SqlParameter("@LockType", SqlDbType.VarChar));
				insertCommand.Parameters["@LockType"].Value = "R";

				insertCommand.Parameters.Add(new SqlParameter("@UserID", SqlDbType.VarChar));
				insertCommand.Parameters["@UserId"].Value = UserID;

				insertCommand.Parameters.Add(new SqlParameter("@UserName", SqlDbType.VarChar));
				insertCommand.Parameters["@UserName"].Value = UserName;

				insertCommand.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
				insertCommand.Parameters["@MachineName"].Value = strMachineName;

				insertCommand.Connection.Open();
				insertCommand.ExecuteNonQuery();
				
				insertCommand.Dispose();
				Connection.Close();

				return true;
			}
			catch
			{
				// Any exception from the insert, whatever its cause, leads here. If a row for this
				// item already belongs to this user on this machine, the lock counts as held and
				// true is returned. Otherwise the holder's details go into ErrorMsg and false is
				// returned.
				if(CheckIfItemAlreadyLockedBySameUser(strMachineName))
				{
					insertCommand.Dispose();
					if(Connection.State == ConnectionState.Open)
					{
						Connection.Close();					
					}
					return true;
				}
				else
				{
					// When a holder row is found, ErrorMsg ends in "is already working on ", and
					// the caller appends the kind of item.
					GetLockedUserStatus();
					insertCommand.Dispose();
					if(Connection.State == ConnectionState.Open)
					{
						Connection.Close();					
					}
					return false;
				}
			}
		}
		/// <summary> 
		/// Function to Insert Application Version Details
		/// </summary>
		public bool InsertApplicationVersion()
		{
			// Adds one ApplicationVersion row for this machine with Version and Version2, and
			// returns false on any exception. The GetUserName call refreshes UserName even though
			// no user column is written.
			string			strSQLCommand;
			SqlCommand		insertCommand = null;

			strMachineName = GetMachineName();
			GetUserName();

			try
			{

				strSQLCommand  	= "INSERT INTO ApplicationVersion (MachineName, Version, Version2) ";
				strSQLCommand  += "Values (@MachineName, @Version, @Version2) ";

				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}

				insertCommand = new SqlCommand(strSQLCommand,sqlConn);

				insertCommand.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
				insertCommand.Parameters["@MachineName"].Value = strMachineName;

				insertCommand.Parameters.Add(new SqlParameter("@Version", SqlDbType.VarChar));
				insertCommand.Parameters["@Version"].Value = strVersion;

				insertCommand.Parameters.Add(new SqlParameter("@Version2", SqlDbType.VarChar)); 
				insertCommand.Parameters["@Version2"].Value = strVersion2;

				insertCommand.Connection.Open();
				insertCommand.ExecuteNonQuery();
				
				insertCommand.Dispose();
				Connection.Close();

				return true;
			}
			catch
			{
				insertCommand.Dispose();
				Connection.Close();
				return false;
			}
		}
		/// <summary> 
		/// Function to Update Application Version Details
		/// </summary>
		public bool UpdateApplicationVersion()
		{
			string			strSQLCommand;
			SqlCommand		insertCommand = null;

			// Changes only Version2 on each ApplicationVersion row for this machine. A machine
			// with no row is not an error; the update simply affects nothing and still returns
			// true.
			strMachineName = GetMachineName();

			try
			{
				strSQLCommand  	= "UPDATE ApplicationVersion SET Version2=@Version2 where MachineName=@MachineName ";

				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}

				insertCommand = new SqlCommand(strSQLCommand,sqlConn);

				insertCommand.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
				insertCommand.Parameters["@MachineName"].Value = strMachineName;

				insertCommand.Parameters.Add(new SqlParameter("@Version2", SqlDbType.VarChar)); 
				insertCommand.Parameters["@Version2"].Value = strVersion2;

				insertCommand.Connection.Open();
				insertCommand.ExecuteNonQuery();
				
				insertCommand.Dispose();
				Connection.Close();

				return true;
			}
			catch
			{
				insertCommand.Dispose();
				Connection.Close();
				return false;
			}
		}
		/// <summary> 
		/// Function to check Whether exists in this table
		/// </summary>
		public bool IsExist()
		{
			// True when COUNT(*) of ApplicationVersion rows for this machine is above zero; the
			// insert and update methods key on the same machine name.
			string	sSQL = "";
			SqlCommand	selectCommand = null;
			SqlDataReader sqlReader = null;
			bool bolExist = false;

			strMachineName = GetMachineName();

			sSQL  = "Select count(*) as CNT from ApplicationVersion where MachineName=@MachineName ";

			try
			{
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				selectCommand = new SqlCommand(sSQL,sqlConn);
				selectCommand.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
				selectCommand.Parameters["@MachineName"].Value = strMachineName;
			
				sqlReader = selectCommand.ExecuteReader();

				if(sqlReader.Read())
				{
					if(Convert.ToInt32(sqlReader["CNT"]) > 0)
						bolExist = true;
					else
						bolExist = false;
				}

				selectCommand.Dispose();
				sqlReader.Close();
				return bolExist;
			}

			catch(SqlException )
			{
				if (selectCommand != null) selectCommand.Dispose();
				if (sqlReader != null) sqlReader.Close();
				return false;
			}
		}
		/// <summary> 
		/// Function to check the Data is already locked by same User
		/// </summary>
		private bool CheckIfItemAlreadyLockedBySameUser(string MachineName)
		{
			// True only when a row with the current LockItem exists for both this UserID and the
			// given machine. The same user on another machine, or another user on this machine,
			// gives false, and an error returns whatever was found before it.
			string	strSQL;
			bool	exists=false;

			SqlCommand selectCommand = null;
			SqlDataReader sqlReader = null;
			
			try
			{
				strSQL = "SELECT Count(LockItem) As TotRec FROM UserLock ";
				strSQL += "WHERE LockItem = @LockItem AND UserID = @UserID AND MachineName = @MachineName ";

				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}

				selectCommand = new SqlCommand(strSQL, sqlConn);
				selectCommand.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
				selectCommand.Parameters["@LockItem"].Value = (LockCode.Trim() + ":" + LockUNO.ToString());

				selectCommand.Parameters.Add(new SqlParameter("@UserID", SqlDbType.VarChar));
				selectCommand.Parameters["@UserId"].Value = UserID;

				selectCommand.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
				selectCommand.Parameters["@MachineName"].Value = MachineName;

				selectCommand.Connection.Open();
				sqlReader = selectCommand.ExecuteReader();

				if(sqlReader.Read())
				{
					if(sqlReader["TotRec"] != System.DBNull.Value && Convert.ToInt32(sqlReader["TotRec"]) > 0)
					{
						exists = true;
					}
				}
				
				sqlReader.Close();
				selectCommand.Dispose();
				Connection.Close();
				return exists;
			}
			catch
			{
				if(sqlReader != null && !sqlReader.IsClosed)
				{
					sqlReader.Close();
				}
				selectCommand.Dispose();
				return exists;
			}
		}
		/// <summary> 
		/// Function to Release the Lock
		/// </summary>
		public bool Releaselock()
		{		
			// Deletes the current LockItem for this machine, whichever user owns it. Deleting a
			// row that does not exist is not an error, so releasing twice still returns true.
			string strSQLCommand;			
			SqlCommand deleteCommand = null;

			try
			{
				strSQLCommand = "DELETE FROM USERLOCK WHERE MachineName = @MachineName AND ";
				strSQLCommand += "LockItem = @LockItem ";

				if(Connection.State != ConnectionState.Closed)
				{
					Connection.Close();
				}

				deleteCommand = new SqlCommand(strSQLCommand, sqlConn);
				deleteCommand.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
				deleteCommand.Parameters["@MachineName"].Value = GetMachineName();

				deleteCommand.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
				deleteCommand.Parameters["@LockItem"].Value = (LockCode.Trim() + ":" + LockUNO.ToString());

				deleteCommand.Connection.Open();
				deleteCommand.ExecuteNonQuery();
				
				deleteCommand.Dispose();
				Connection.Close();
				return true;
			}
			catch (Exception ex)
			{
				deleteCommand.Dispose();
				ErrorMsg = ex.ToString();
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}
				return false;
			}
		}
	    /// <summary> 
		/// Function to Release Lock based on Machine Name
		/// </summary>
        public bool DeleteData(string strMachineName, string strLockItem)
        {
            // Same delete as Releaselock, but the machine and the whole LockItem string are passed
            // in, in the form the grid rows from FetchGridData carry them.
            string strSQLCommand;
            SqlCommand deleteCommand = null;

            try
            {
                strSQLCommand = "DELETE FROM USERLOCK WHERE MachineName = @MachineName AND LockItem = @LockItem ";

                if (Connection.State != ConnectionState.Closed)
                {
                    Connection.Close();
                }

                deleteCommand = new SqlCommand(strSQLCommand, sqlConn);
                deleteCommand.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                deleteCommand.Parameters["@MachineName"].Value = strMachineName;

                deleteCommand.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
                deleteCommand.Parameters["@LockItem"].Value = strLockItem;

                deleteCommand.Connection.Open();
                deleteCommand.ExecuteNonQuery();

                deleteCommand.Dispose();
                Connection.Close();
                return true;
            }
            catch (Exception ex)
            {
                deleteCommand.Dispose();
                ErrorMsg = ex.ToString();
                if (Connection.State == ConnectionState.Open)
                {
                    Connection.Close();
                }
                return false;
            }
        }

		/// <summary> 
		/// Function to Initialize the Lock Table
		/// </summary>
		public bool InitializeLockTable()
		{		
			// Removes every lock row for all users and machines.
			string strSQLCommand;			
			SqlCommand deleteCommand = null;

			try
			{
				strSQLCommand = "DELETE FROM USERLOCK ";
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}

				deleteCommand = new SqlCommand(strSQLCommand,sqlConn);

				deleteCommand.Connection.Open();
				deleteCommand.ExecuteNonQuery();
				
				deleteCommand.Dispose();
				Connection.Close();
				return true;
			}
			catch (Exception ex)
			{
				ErrorMsg = ex.ToString();
				deleteCommand.Dispose();
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}
				return false;
			}
		}
		/// <summary> 
		/// Function to Remove UnNecessary Lock
		/// </summary>
		public bool RemoveUnNecessaryLock(string MachineName)
		{		
			// Removes all locks recorded for one machine, whatever user or item they cover.
			string strSQLCommand;			
			SqlCommand deleteCommand = null;

			try
			{
				strSQLCommand = "DELETE FROM USERLOCK WHERE MachineName = @MachineName";
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}

				deleteCommand = new SqlCommand(strSQLCommand,sqlConn);
				deleteCommand.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
				deleteCommand.Parameters["@MachineName"].Value = MachineName;

				deleteCommand.Connection.Open();
				deleteCommand.ExecuteNonQuery();
				
				deleteCommand.Dispose();
				Connection.Close();
				return true;
			}
			catch (Exception ex)
			{
				ErrorMsg = ex.ToString();
				deleteCommand.Dispose();
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();					
				}
				return false;
			}
		}
		/// <summary> 
		/// Function to Remove UnNecessary Lock
		/// </summary>
		public bool RemoveUnNecessaryLock(string MachineName, int UserID)
		{		
			// Narrows the delete to one user on the machine; the UserID here is the int argument,
			// not the long property.
			string strSQLCommand;			
			SqlCommand deleteCommand = null;

            try
            {
                strSQLCommand = "DELETE FROM USERLOCK WHERE MachineName = @MachineName AND UserID = @UserID";
                if (Connection.State == ConnectionState.Open)
                {
                    Connection.Close();
                }

                deleteCommand = new SqlCommand(strSQLCommand, sqlConn);
                deleteCommand.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                deleteCommand.Parameters["@MachineName"].Value = MachineName;

                deleteCommand.Parameters.Add(new SqlParameter("@UserID", SqlDbType.Int));
                deleteCommand.Parameters["@UserID"].Value = UserID;

                deleteCommand.Connection.Open();
                deleteCommand.ExecuteNonQuery();

                deleteCommand.Dispose();
                Connection.Close();
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                deleteCommand.Dispose();
                if (Connection.State == ConnectionState.Open)
                {
                    Connection.Close();
                }
                return false;
            }
		}
		
		/// <summary> 
		/// Function to Get Locked User Status
		/// </summary>
		private void GetLockedUserStatus()
		{
			// Reads who holds the current LockItem. When a row exists, ErrorMsg becomes the
			// holder's name and machine followed by a blank line and "is already working on ", and
			// strMachineName becomes the holder's machine. When no row exists ErrorMsg keeps its
			// earlier text.
			string strSQLCommand;
			SqlDataReader sqlReader = null;
			SqlCommand selectCommand = null;


			try
			{
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				//Get the User Name and Machine Name
				
				strSQLCommand  = "Select UserName, MachineName From UserLock Where LockItem = @LockItem ";
			
				selectCommand = new SqlCommand(strSQLCommand,sqlConn);
				selectCommand.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
				selectCommand.Parameters["@LockItem"].Value = (LockCode.Trim() + ":" + LockUNO.ToString());

				selectCommand.Connection.Open();
				sqlReader = selectCommand.ExecuteReader();
			
				if(sqlReader.Read())
				{
					ErrorMsg = "User : " + Convert.ToString(sqlReader["UserName"]) + " from Machine : " + Convert.ToString(sqlReader["MachineName"]) + "\n\nis already working on ";
					strMachineName = Convert.ToString(sqlReader["MachineName"]);
				}

				sqlReader.Close();
				selectCommand.Dispose();
				Connection.Close();
				
			}
			catch(Exception exp)
			{
				if (sqlReader != null) sqlReader.Close();
				selectCommand.Dispose();
				ErrorMsg = exp.ToString();
				if(Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
			}

		}
		/// <summary>
		/// Returns true and reads no state.
		/// </summary>
		private bool looged()
		{
			return true;
		}

		/// <summary> 
		/// Function to Locked WIP Batch
		/// </summary>
		public bool IsWIPBatchLockedForAlloc(String TranType, int BatchNo)
		{
			// Returns true as soon as any client in the batch cannot be locked under code "CA",
			// and false when every client could be locked or the batch has none.
			bool bolValue;
			int	intClientID;
			String strSQL;

			SqlCommand selectCommand = null;
			SqlDataReader sqlReader = null;
			SqlConnection SqlConn = null;

			try
			{
				strSQL  = "SELECT DISTINCT CLIENTID FROM WIP WHERE BatchID = @BatchID ";
				strSQL += "AND TranType = @TranType AND CLIENTID > 0 ORDER BY CLIENTID ";

				// The reader needs its own connection because each Insertlock,
				// CheckIfItemAlreadyLockedBySameUser and Releaselock call closes and reopens the
				// shared one, which would close a reader open on it.
				SqlConn = new SqlConnection(sqlConn.ConnectionString);
				if (SqlConn.State == ConnectionState.Open)
				{
					SqlConn.Close();
				}

				selectCommand = new SqlCommand(strSQL, SqlConn);
				selectCommand.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
				selectCommand.Parameters["@BatchID"].Value = BatchNo;

				selectCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
				selectCommand.Parameters["@TranType"].Value = TranType;

				selectCommand.Connection.Open();
				sqlReader = selectCommand.ExecuteReader();

			    while(sqlReader.Read())
				{
					if(sqlReader["ClientID"] != System.DBNull.Value)
					{
						intClientID = Convert.ToInt32(sqlReader["ClientID"]);
						LockCode = "CA";
						// Each client is probed through the lock "CA:" plus its ID, for example
						// "CA:815"; when the method ends, LockCode and LockUNO keep the last
						// client probed.
						LockUNO = intClientID;
						// bolHeld is read before the insert, so a lock this user already had stays
						// in place, while one taken only for this check is released again at once.
						bool bolHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
						bolValue = Insertlock();
						if(bolValue)
						{
							if(!bolHeld) Releaselock();
						}
						else
						{
							// Appended to whatever Insertlock left in ErrorMsg, normally its "is
							// already working on " sentence.
							ErrorMsg += "a Client of this Batch ";
							sqlReader.Close();
							selectCommand.Dispose();
							SqlConn.Close();
							return true;
						}
					}
				}
				sqlReader.Close();
				selectCommand.Dispose();
				SqlConn.Close();
				return false;

			}
			catch(Exception exp)
			{
				ErrorMsg = exp.ToString();
				selectCommand.Dispose();
				if (SqlConn.State == ConnectionState.Open)
				{
					SqlConn.Close();
				}
				// Errors report the batch as locked.
				return true;
			}

		}

		/// <summary> 
		/// Function to check WIP Batch is Locked or not
		/// </summary>
		public bool IsWIPBatchLockedForAlloc(String TranType, int BatchNo, int StaffID, int YearPrefix)
		{
			// Same probe as the two-argument overload, limited to the WIP rows of one staff member
			// and year prefix.
			bool bolValue;
			int	intClientID;
			String strSQL;

			SqlCommand selectCommand = null;
			SqlDataReader sqlReader = null;
			SqlConnection SqlConn = null;

			try
			{
				strSQL  = "SELECT DISTINCT CLIENTID FROM WIP WHERE BatchID = @BatchID ";
				strSQL += "AND StaffID = @StaffID AND YrPrefix = @YrPrefix ";
				strSQL += "AND TranType = @TranType AND CLIENTID > 0 ORDER BY CLIENTID ";

				SqlConn = new SqlConnection(sqlConn.ConnectionString);
				if (SqlConn.State == ConnectionState.Open)
				{
					SqlConn.Close();
				}

				selectCommand = new SqlCommand(strSQL, SqlConn);
				selectCommand.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
				selectCommand.Parameters["@BatchID"].Value = BatchNo;

				selectCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
				selectCommand.Parameters["@StaffID"].Value = StaffID;
				
				selectCommand.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));
				selectCommand.Parameters["@YrPrefix"].Value = YearPrefix;
				
				selectCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
				selectCommand.Parameters["@TranType"].Value = TranType;

				selectCommand.Connection.Open();
				sqlReader = selectCommand.ExecuteReader();

			    while(sqlReader.Read())
				{
					if(sqlReader["ClientID"] != System.DBNull.Value)
					{
						intClientID = Convert.ToInt32(sqlReader["ClientID"]);
						LockCode = "CA";
						LockUNO = intClientID;
						bool bolHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
						bolValue = Insertlock();
						if(bolValue)
						{
							if(!bolHeld) Releaselock();
						}
						else
						{
							ErrorMsg += "a Client of this Batch ";
							sqlReader.Close();
							selectCommand.Dispose();
							SqlConn.Close();
							return true;
						}
					}
				}
				sqlReader.Close();
				selectCommand.Dispose();
				SqlConn.Close();
				return false;

			}
			catch(Exception exp)
			{
				ErrorMsg = exp.ToString();
				selectCommand.Dispose();
				if (SqlConn.State == ConnectionState.Open)
				{
					SqlConn.Close();
				}
				return true;
			}

		}

        /// <summary> 
		/// Function to check WIP is Locked or not
		/// </summary>
		public bool IsWIPLockedForEdit(int ClientID)
		{
			// Probes each distinct WIP batch of a client with Time, Expense or Journal rows and
			// returns true as soon as one of their locks is held by someone else. Returns false
			// when every lock could be taken or the client has no such rows.
			bool bolValue;
			int	intBatchID;
			int	intStaffID;
			int	intYrPrefix;
			String strType;
			String strSQL;

			SqlCommand selectCommand = null;
			SqlDataReader sqlReader = null;
			SqlConnection SqlConn = null;

			try
			{
				strSQL  = "SELECT DISTINCT BatchID, StaffID, YrPrefix, TranType  ";
				strSQL += "FROM WIP WHERE ClientID = @ClientID ";
				strSQL += "AND TranType IN ('Time','Expense','Journal') ORDER BY BatchID ";

				SqlConn = new SqlConnection(sqlConn.ConnectionString);
				if (SqlConn.State == ConnectionState.Open)
				{
					SqlConn.Close();
				}

				selectCommand = new SqlCommand(strSQL, SqlConn);
				selectCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				selectCommand.Parameters["@ClientID"].Value = ClientID;

				selectCommand.Connection.Open();
				sqlReader = selectCommand.ExecuteReader();

			    while(sqlReader.Read())
				{
					// Rows with a null BatchID are skipped. A null StaffID or YrPrefix makes
					// Convert.ToInt32 throw, and the catch then reports the client as locked.
					if(sqlReader["BatchID"] != System.DBNull.Value)
					{
						intBatchID = Convert.ToInt32(sqlReader["BatchID"]);
						intStaffID = Convert.ToInt32(sqlReader["StaffID"]);
						intYrPrefix = Convert.ToInt32(sqlReader["YrPrefix"]);
						strType = Convert.ToString(sqlReader["TranType"]);

						if (strType == "Time")
						{
							// Time and Expense codes append staff ID and year prefix with no
							// separator; for example, staff 12, prefix 5 and batch 300 give
							// LockItem "TS125:300".
							LockCode = "TS" + intStaffID.ToString() + intYrPrefix.ToString();
							LockUNO  = intBatchID;
							bool bolHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
							bolValue = Insertlock();
							if(bolValue)
							{
								if(!bolHeld) Releaselock();
							}
							else
							{
								ErrorMsg += "a WIP allocated in this Write-Off";
								sqlReader.Close();
								selectCommand.Dispose();
								SqlConn.Close();
								// bolValue is false on this branch, so the method returns true.
								return !bolValue;
							}
						}
						else if (strType == "Expense")
						{
							LockCode = "OL" + intStaffID.ToString() + intYrPrefix.ToString();
							LockUNO  = intBatchID;
							bool bolHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
							bolValue = Insertlock();
							if(bolValue)
							{
								if(!bolHeld) Releaselock();
							}
							else
							{
								ErrorMsg += "a WIP allocated in this Write-Off";
								sqlReader.Close();
								selectCommand.Dispose();
								SqlConn.Close();
								return !bolValue;
							}
						}
						else if (strType == "Journal")
						{
							// Journal batches use the plain code WJ with the batch ID, for example
							// "WJ:300".
							LockCode = "WJ";
							LockUNO  = intBatchID;
							bool bolHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
							bolValue = Insertlock();
							if(bolValue)
							{
								if(!bolHeld) Releaselock();
							}
							else
							{
								ErrorMsg += "a WIP allocated in this Write-Off";
								sqlReader.Close();
								selectCommand.Dispose();
								SqlConn.Close();
								return !bolValue;
							}
						}
					}
				}
				sqlReader.Close();
				selectCommand.Dispose();
				SqlConn.Close();
				return false;

			}
			catch(Exception exp)
			{
				ErrorMsg = exp.ToString();
				selectCommand.Dispose();
				if (SqlConn.State == ConnectionState.Open)
				{
					SqlConn.Close();
				}
				return true;
			}

		}
		/// <summary> 
		/// Property to return User ID
		/// </summary>
		public long UserID
		{
			get 
			{
				return lngUserID;
			}
			set 
			{
				lngUserID = value;
			}
		}
		/// <summary> 
		/// Property to return User Name
		/// </summary>
		public string UserName
		{
			// Overwritten by GetUserName, and by the total-lock checks with the holder's name, so
			// after such a refusal it names the holder.
			get 
			{
				return strUserName;
			}
			set 
			{
				strUserName = value;
			}
		}
		/// <summary> 
		/// Property to return SQL Connection
		/// </summary>
		public SqlConnection Connection
		{
			get 
			{
				return sqlConn;
			}
			set 
			{
				sqlConn = value;
			}
		}
		/// <summary> 
		/// Property to return Lock Code
		/// </summary>
		public string LockCode
		{
			// Trim() is applied when the key is built, so trailing spaces here do not reach
			// LockItem.
			get 
			{
				return strLockCode;
			}
			set 
			{
				strLockCode = value;
			}
		}
		/// <summary> 
		/// Property to Lock UNO
		/// </summary>
		public long LockUNO
		{
			get 
			{
				return lngLockUNO;
			}
			set 
			{
				lngLockUNO = value;
			}
		}
		/// <summary> 
		/// Property to Error Message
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
		/// <summary> 
		/// Property to Machine Name
		/// </summary>
		public string MachineName
		{
			// Read-only; it returns whatever the last method stored, either this computer's name
			// or a lock holder's machine.
			get 
			{
				return strMachineName;
			}
		}
		/// <summary> 
		/// Property to Get Version
		/// </summary>
		public string Version
		{
			get 
			{
				return strVersion;
			}
			set 
			{
				strVersion = value;
			}
		}
		/// <summary> 
		/// Property to Get Version
		/// </summary>
		public string Version2
		{
			get 
			{
				return strVersion2;
			}
			set 
			{
				strVersion2 = value;
			}
		}
	}
	
}
