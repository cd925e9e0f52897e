/*
 * Holds one person's name record from the Name table and reads, inserts, updates and deletes it.
 * It can also take and release a user lock on the record through UserLock. Callers set Connection
 * and ID first, plus UserID for writes and locks. FetchData resets the other fields before
 * reading, and each write opens its own transaction on a freshly reopened connection. The data
 * methods catch only SqlException: they set ErrorMsg to its message and return false, and the
 * writes also roll back. Other exceptions reach the caller, whereas the lock methods catch every
 * exception.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
	public class NameMaster
	{
		private SqlDataReader objReader;
		private System.Data.SqlClient.SqlConnection sqlConn;

		private string strSQL;
		private System.Data.SqlClient.SqlCommand sqlComm;
		private SqlTransaction sqlTran;

		/// <summary>
		/// Marker for "no date", set by the constructor to 1 January of year 1. AddDateParameter
		/// sends any date in year 1 as NULL.
		/// </summary>
		private DateTime dtNull;

		/// <summary>
		/// Key of the Name row. InitDatabaseFields leaves it alone, so FetchData can reset the
		/// other fields and still query by ID.
		/// </summary>
		private int intID;
		private string strName;
		private int intTitleID;
		private string strTitle;
		private string strFirstName;
		private string strMiddleName;
		private string strLastName;
		private int intSuffixID;
		private string strSuffix;
		private string strGender;
		private string strFormalSalutation;
		private string strInformalSalutation;
		private string strNameUsedBy;
		/// <summary>
		/// Written into both CreatedBy and LastChangedBy, and used as the lock owner.
		/// InitDatabaseFields resets it to 0, so it must be set again after FetchData before a
		/// write or a lock.
		/// </summary>
		private int intUserID;
		/// <summary>
		/// FetchData resets these to dtNull and does not read them back. The writes store whatever
		/// the caller has set.
		/// </summary>
		private DateTime dtCreatedOn;
		private DateTime dtLastChangedOn;

		private string strErrMsg;


		/// <summary>
		/// Resets every data field except intID to 0, an empty string or dtNull. The constructor
		/// does not call it, so the strings stay null until it runs. AddCharParameter sends null
		/// strings as empty strings.
		/// </summary>
		public void InitDatabaseFields()
		{
			int intNull = 0;
			// Reads the field the constructor set to 0001-01-01, so both date fields become the
			// "no date" marker.
			DateTime dtNull = this.dtNull;
			string strNull = "";

            strName = strNull;
			intTitleID = intNull;
            strTitle = strNull;
            strFirstName = strNull;
            strMiddleName = strNull;
            strLastName = strNull;
			intSuffixID = intNull;
			strSuffix = strNull;
			strGender = strNull;
            strFormalSalutation = strNull;
            strInformalSalutation = strNull;
            strNameUsedBy = strNull;
			intUserID = intNull;
			dtCreatedOn = dtNull;
			dtLastChangedOn = dtNull;

            strErrMsg = strNull;
		}

		public int ID
		{
			get { return intID; }
			set { intID = value; }
		}

		public string Name
		{
			get { return strName; }
			set { strName = value; }
		}

		public int TitleID
		{
			get { return intTitleID; }
			set { intTitleID = value; }
		}

		public string Title
		{
			get { return strTitle; }
			set { strTitle = value; }
		}

		public string FirstName
		{
			get { return strFirstName; }
			set { strFirstName = value; }
		}

		public string MiddleName
		{
			get { return strMiddleName; }
			set { strMiddleName = value; }
		}

		public string LastName
		{
			get { return strLastName; }
			set { strLastName = value; }
		}

		public int SuffixID
		{
			get { return intSuffixID; }
			set { intSuffixID = value; }
		}

		public string Suffix
		{
			get { return strSuffix; }
			set { strSuffix = value; }
		}
        
		public string Gender
		{
			get { return strGender; }
			set { strGender = value; }
		}

        public string FormalSalutation
        {
            get { return strFormalSalutation; }
            set { strFormalSalutation = value; }
        }
       
		public string InformalSalutation
		{
			get { return strInformalSalutation; }
			set { strInformalSalutation = value; }
        }

        public string NameUsedBy
        {
            get { return strNameUsedBy; }
            set { strNameUsedBy = value; }
        }

		public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

		public DateTime CreatedOn
		{
			get { return dtCreatedOn; }
			set { dtCreatedOn = value; }
		}

		public DateTime LastChangedOn
		{
			get { return dtLastChangedOn; }
			set { dtLastChangedOn = value; }
		}

		public string ErrorMsg
		{
			get { return strErrMsg; }
			set { strErrMsg = value; }
        }

		public SqlConnection Connection
		{
			get { return sqlConn; }
			set { sqlConn = value; }
		}

		/// <summary>
		/// Asks UserLock to insert a lock keyed by code "NM" and this ID for UserID, so ID and
		/// UserID must be set first. It returns Insertlock's result unchanged, and a false result
		/// copies the lock's ErrorMsg here.
		/// </summary>
		public bool SetLock()
		{
			try
			{
				bool booError;
				UserLock objLock = new UserLock();

				objLock.Connection = this.Connection;
				objLock.UserID = this.UserID;
				objLock.LockCode = "NM";
				objLock.LockUNO = this.ID;

				booError = objLock.Insertlock();

				if (booError == false)
				{
					ErrorMsg = objLock.ErrorMsg;
				}

				return booError;
			}

			catch (Exception myerror)
			{
				ErrorMsg = myerror.ToString();

				return false;
			}

		}

		/// <summary>
		/// Uses the same code, UserID and ID as SetLock. A false from Releaselock leaves ErrorMsg
		/// unchanged; only an exception sets it.
		/// </summary>
		public bool ReleaseLock()
		{
			try
			{
				UserLock objLock = new UserLock();

				objLock.Connection = this.Connection;
				objLock.UserID = this.UserID;
				objLock.LockCode = "NM";
				objLock.LockUNO = this.ID;

				return objLock.Releaselock();
			}

			catch (Exception myerror)
			{
				ErrorMsg = myerror.ToString();

				return false;
			}

		}

		public NameMaster()
		{
			sqlTran = null;
			dtNull = new DateTime(1, 1, 1);
		}
        
		/// <summary>
		/// Any date in year 1 is sent as NULL. Both a default DateTime and dtNull have Year 1, so
		/// an unset CreatedOn is stored as NULL, while any later date is sent as it is.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));

			if (dtValue.Year > 1)
			{
				objCmd.Parameters[strParameterName].Value = dtValue;
			}
			else
			{
				objCmd.Parameters[strParameterName].Value = System.Convert.DBNull;
			}
		}

		/// <summary>
		/// Sends text as Char, turning null into "" and trimming spaces at both ends. For example,
		/// " Smith " becomes "Smith" and "   " becomes "".
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if (strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = "";
			}
			else
			{
				strValue = strValue.Trim();

				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value =  ((strValue.Length > 0) ? strValue : "");
			}
		}

		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = iValue;
		}

		/// <summary>
		/// Resets all fields except ID, then reads the Name row with that ID together with its
		/// suffix description. It returns true even when no row matches, leaving the fields at
		/// their reset values, and returns false only on SqlException.
		/// </summary>
		public bool FetchData()
		{
			this.InitDatabaseFields();

			strSQL = "SELECT N.ID, N.Name, N.TitleID, N.FirstName, N.MiddleName, N.LastName, ";
			strSQL += "N.SuffixID, N.Gender, N.FormalSalutation, N.InformalSalutation, ";
            strSQL += "N.Title, NS.Description as Suffix, N.NameUsedBy ";
            strSQL += "FROM Name N ";
			// The left join keeps the person when SuffixID has no NameSuffix row, and Suffix then
			// reads back as an empty string. Suffix comes from NameSuffix.Description, not from
			// the Name.Suffix column that the writes store.
			strSQL += "Left Join NameSuffix NS on N.SuffixID = NS.ID ";
			strSQL += "Where N.ID = @ID ";

			try
			{
				sqlComm = new SqlCommand(strSQL, sqlConn);
				// ConnectionState.Closed is 0, so any other state, such as Open, closes the
				// connection before it is reopened below.
				if (sqlComm.Connection.State > 0)
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = this.ID;

				sqlComm.Connection.Open();
				objReader = sqlComm.ExecuteReader();

				if (objReader.Read())
				{
					// Int32.Parse throws FormatException on empty text, and the SqlException catch
					// does not handle that. The length checks below therefore guard the nullable
					// ID columns.
					ID = Int32.Parse(objReader["ID"].ToString());
					Name = objReader["Name"].ToString();

					if (objReader["TitleID"].ToString().Length > 0)
					{
						TitleID = Int32.Parse(objReader["TitleID"].ToString());
					}
                    
					Title = objReader["Title"].ToString();
					FirstName = objReader["FirstName"].ToString();
					MiddleName = objReader["MiddleName"].ToString();
					LastName = objReader["LastName"].ToString();
					if (objReader["SuffixID"].ToString().Length > 0)
					{
						SuffixID = Int32.Parse(objReader["SuffixID"].ToString());
					}
                    
					Suffix = objReader["Suffix"].ToString();
					Gender = objReader["Gender"].ToString();
					FormalSalutation = objReader["FormalSalutation"].ToString();
					InformalSalutation = objReader["InformalSalutation"].ToString();
					NameUsedBy = objReader["NameUsedBy"].ToString();

					objReader.Close();
				}

				sqlComm.Dispose();

				return true;
			}

			catch (SqlException sqlerror)
			{
				ErrorMsg = sqlerror.Message.ToString();

				sqlComm.Dispose();

				return false;
			}

			finally
			{
			}
		}

		/// <summary>
		/// Inserts the fields as a new Name row in a transaction and sets ID to the identity value
		/// the same batch selects back. UserID fills both CreatedBy and LastChangedBy. The
		/// connection is closed on success as well as on SqlException.
		/// </summary>
		public bool InsertData()
		{
			try
			{
                SqlDataReader objReader = null;

                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                sqlTran = sqlConn.BeginTransaction();
                
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				strSQL = "INSERT INTO Name ";
				strSQL += "(Name, TitleID, SuffixID, Title, FirstName, MiddleName, LastName, ";
				strSQL += "Suffix, Gender, FormalSalutation, InformalSalutation, NameUsedBy, ";
				strSQL += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				strSQL += "VALUES (@Name, @TitleID, @SuffixID, @Title, @FirstName, @MiddleName, @LastName, ";
				strSQL += "@Suffix, @Gender, @FormalSalutation, @InformalSalutation, @NameUsedBy, ";
				strSQL += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";
				// @@IDENTITY returns the last identity value created in this session, and the
				// reader opened below reads it.
				strSQL += "SELECT @@IDENTITY AS ID";

				sqlComm.CommandText = strSQL;

				AddCharParameter(sqlComm, "@Name", Name);
				AddIntParameter(sqlComm, "@TitleID", TitleID);
				AddIntParameter(sqlComm, "@SuffixID", SuffixID);
				AddCharParameter(sqlComm, "@Title", Title);
				AddCharParameter(sqlComm, "@FirstName", FirstName);
				AddCharParameter(sqlComm, "@MiddleName", MiddleName);
				AddCharParameter(sqlComm, "@LastName", LastName);
				AddCharParameter(sqlComm, "@Suffix", Suffix);
				AddCharParameter(sqlComm, "@Gender", Gender);
				AddCharParameter(sqlComm, "@FormalSalutation", FormalSalutation);
				AddCharParameter(sqlComm, "@InformalSalutation", InformalSalutation);
				AddCharParameter(sqlComm, "@NameUsedBy", NameUsedBy);
				AddIntParameter(sqlComm, "@CreatedBy", UserID);
				AddDateParameter(sqlComm, "@CreatedOn", CreatedOn);
				AddIntParameter(sqlComm, "@LastChangedBy", UserID);
				AddDateParameter(sqlComm, "@LastChangedOn", LastChangedOn);

				objReader = sqlComm.ExecuteReader();

				if (objReader.Read())
				{
					this.ID = Convert.ToInt32(objReader["ID"]);
				}

				sqlComm.Parameters.Clear();
				// The reader is closed before Commit, since the transaction cannot commit while a
				// reader is open on its connection.
				objReader.Close();

				sqlTran.Commit();

				sqlConn.Close();

				sqlComm.Dispose();

				return true;
			}

			catch (SqlException sqlerror)
			{
				ErrorMsg = sqlerror.Message.ToString();

				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();

				if (sqlComm != null)
					sqlComm.Dispose();

				sqlConn.Close();

				return false;
			}

			finally
			{
			}
		}

		/// <summary>
		/// Overwrites every editable column of the row with this ID, leaving CreatedBy and
		/// CreatedOn as stored. It returns true even when no row has that ID. After success the
		/// connection stays open, and the next call closes and reopens it.
		/// </summary>
		public bool UpdateData()
		{
			try
			{
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                sqlTran = sqlConn.BeginTransaction();
                
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;

				strSQL = "UPDATE Name ";
				strSQL += "Set Name = @Name, TitleID = @TitleID, SuffixID = @SuffixID, Title = @Title, ";
				strSQL += "FirstName = @FirstName, MiddleName = @MiddleName, LastName = @LastName, ";
				strSQL += "Suffix = @Suffix, Gender = @Gender, FormalSalutation = @FormalSalutation, ";
				strSQL += "InformalSalutation = @InformalSalutation, NameUsedBy = @NameUsedBy, ";
				strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				strSQL += "Where ID = @ID";

				sqlComm.CommandText = strSQL;

				AddIntParameter(sqlComm, "@ID", ID);
				AddCharParameter(sqlComm, "@Name", Name);
				AddIntParameter(sqlComm, "@TitleID", TitleID);
				AddIntParameter(sqlComm, "@SuffixID", SuffixID);
				AddCharParameter(sqlComm, "@Title", Title);
				AddCharParameter(sqlComm, "@FirstName", FirstName);
				AddCharParameter(sqlComm, "@MiddleName", MiddleName);
				AddCharParameter(sqlComm, "@LastName", LastName);
				AddCharParameter(sqlComm, "@Suffix", Suffix);
				AddCharParameter(sqlComm, "@Gender", Gender);
				AddCharParameter(sqlComm, "@FormalSalutation", FormalSalutation);
				AddCharParameter(sqlComm, "@InformalSalutation", InformalSalutation);
				AddCharParameter(sqlComm, "@NameUsedBy", NameUsedBy);
				AddIntParameter(sqlComm, "@LastChangedBy", UserID);
				AddDateParameter(sqlComm, "@LastChangedOn", LastChangedOn);

				sqlComm.ExecuteNonQuery();

				sqlComm.Parameters.Clear();

				sqlTran.Commit();

				sqlComm.Dispose();

				return true;
			}

			catch (SqlException sqlerror)
			{
				ErrorMsg = sqlerror.Message.ToString();

				// If the error came from Open or BeginTransaction, sqlTran is null or an earlier,
				// finished transaction, and the rollback is skipped.
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();

				if (sqlComm != null)
					sqlComm.Dispose();

				sqlConn.Close();

				return false;
			}

			finally
			{
			}
		}

		/// <summary>
		/// Deletes the Name row with this ID in its own transaction. The object keeps its field
		/// values afterwards, and a missing row still returns true.
		/// </summary>
		public bool DeleteData()
		{
			try
			{
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                sqlTran = sqlConn.BeginTransaction();
                
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;

				strSQL = "DELETE FROM Name Where ID = @ID";
				sqlComm.CommandText = strSQL;

				AddIntParameter(sqlComm, "@ID", ID);

				sqlComm.ExecuteNonQuery();

				sqlComm.Parameters.Clear();

				sqlTran.Commit();

				sqlComm.Dispose();

				return true;
			}

			catch (SqlException sqlerror)
			{
				this.ErrorMsg = sqlerror.Message.ToString();

				// SqlTransaction.Connection is null once a transaction is committed or rolled
				// back, so a transaction left from an earlier call is not rolled back twice.
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();

				if (sqlComm != null)
					sqlComm.Dispose();

				sqlConn.Close();

				return false;
			}

			finally
			{
			}
		}
	}
}
