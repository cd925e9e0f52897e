/*
 * Loads, lists, creates, updates and deletes rows of the BooksIn table over a caller-supplied
 * SqlConnection, keeping one record's columns in private fields behind properties. Callers set
 * Connection and, for single-record work, ID; FetchData then fills the properties from a joined
 * query, while InsertData and UpdateData write the properties back, each as one parameterized
 * statement in its own transaction. The grid methods return DataTables joined to the type, status,
 * client, staff and job tables. Numbering reads the counter in the TOKEN table to build a
 * zero-padded next number, and UpdateToken writes a counter back. Most failures are caught, kept
 * in ErrorMsg and reported as false, an empty table, an empty string or zero.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace VelroZo
{
	/// <summary>
	/// One instance carries one BooksIn record plus its display lookups, and all data methods share
	/// the single connection held in sqlConn, so the Connection property must be set before any of
	/// them is called.
	/// </summary>
	public class BooksIn
	{

		/// <summary>
		/// Reader, command and transaction are replaced on each call that uses them; they are
		/// fields only so that the catch blocks can reach them.
		/// </summary>
		SqlDataReader oReader;
		SqlConnection sqlConn;
		string strSQL;
		SqlCommand sqlComm;
		SqlTransaction sqlTran;
		string strErrMsg;
		/// <summary>
		/// Year-1 sentinel for an unset date; AddDateParameter sends any year-1 date as database
		/// NULL.
		/// </summary>
		DateTime dtNull;
		/// <summary>
		/// Command built by GetBooksInNo; it is left bound to the open connection when that method
		/// succeeds.
		/// </summary>
		public SqlCommand SaveComm;


		/// <summary>
		/// Column values of the BooksIn row: FetchData fills them and InsertData or UpdateData send
		/// them as parameters.
		/// </summary>
		int intID;
		string strNo;
		string strRefNo;
		int intTypeID;
		DateTime dtDateIn;
		int intClientID;
		int intJobID;
		int intReceivedBy;
		int intStaffID;
		string strDeliveredBy =""; 
		string strDocReceived= "";
		string strEstimatedTime = "";
		DateTime dtDateCollected;
		string strCollectedBy = "";
		string strCommentsdBy = "";

		int intStatusID;
		int intUserID;
		DateTime dtCompletedDate;
		/// <summary>
		/// Display values taken from the joined Client, Name, Staff and Job tables; FetchData fills
		/// them, but no insert or update writes them.
		/// </summary>
		string strClientCode = "";
		string strName = "";
		string strRecCode = "";
		string strRecName = "";
		string strJobCode = "";
		string strJobName = "";
		string strStaffCode = "";
		string strStaffName = "";
		DateTime dtFeeDate;
		string strBarCode;

		/// <summary>
		/// Resets every record field to 0, "" or the year-1 date, so a reused instance does not
		/// carry values from an earlier record into the next insert.
		/// </summary>
		public void InitDatabaseFields()
		{
			int	iNull = 0;
			// On the constructor's call this.dtNull has not yet been assigned and still holds
			// default(DateTime), which is also 0001-01-01, so the dates get the same year-1 value
			// either way.
			DateTime dtNull = this.dtNull;
			string cNull = "";

			intID= iNull;
			strNo = cNull;
			strRefNo= cNull;
			intTypeID = iNull;
			dtDateIn = dtNull;
			intClientID = iNull;
			intJobID = iNull;
			intReceivedBy = iNull;
			intStaffID = iNull;
			strDeliveredBy = cNull;
			strDocReceived= cNull;
			strEstimatedTime = cNull;
			dtDateCollected = dtNull;
			strCollectedBy = cNull;
			strCommentsdBy = cNull;
			intStatusID = iNull;
			intUserID = iNull;
			dtCompletedDate = dtNull;
			strClientCode = cNull;
			strName = cNull;
			strStaffCode = cNull;
			strStaffName = cNull;
			strRecCode = cNull;
			strRecName= cNull;
			strJobCode = cNull;
			strJobName = cNull;
			dtFeeDate = dtNull;
			strBarCode = cNull;
		}

		/// <summary>
		/// Clears the fields first and then sets dtNull; because both give a year-1 date, a new
		/// record sends every date as NULL until a date is assigned.
		/// </summary>
		public BooksIn()
		{
			InitDatabaseFields();

			dtNull = new DateTime(1,1,1);	

		}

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

		public DateTime DateIn
		{
			get
			{
				return dtDateIn;
			}
			set
			{
				dtDateIn = value;
			}
		}

		public DateTime DateCollected
		{
			get
			{
				return dtDateCollected;
			}
			set
			{
				dtDateCollected = value;
			}
		}

		public DateTime CompletedDate
		{
			get
			{
				return dtCompletedDate;
			}
			set
			{
				dtCompletedDate = value;
			}
		}


		
		public int ClientID
		{
			get
			{
				return intClientID;
			}
			set
			{
				intClientID = value;
			}
		}

		public int JobID
		{
			get
			{
				return intJobID;
			}
			set
			{
				intJobID = value;
			}
		}

		public int TypeID
		{
			get
			{
				return intTypeID;
			}
			set
			{
				intTypeID = value;
			}
		}
		public int StatusID
		{
			get
			{
				return intStatusID;
			}
			set
			{
				intStatusID = value;
			}
		}
		public string No
		{
			get
			{
				return strNo;
			}
			set
			{
				strNo = value;
			}
		}

		public string RefNo
		{
			get
			{
				return strRefNo;
			}
			set
			{
				strRefNo = value;
			}
		}
		public int ReceivedByID
		{
			get
			{
				return intReceivedBy;
			}
			set
			{
				intReceivedBy = value;
			}
		}

		public int StaffID
		{
			get
			{
				return intStaffID;
			}
			set
			{
				intStaffID = value;
			}
		}

		public string DeliveredBy
		{
			get{return strDeliveredBy;}
			set{strDeliveredBy= value;}
		}

		public string DocReceived
		{
			get{return strDocReceived;}
			set{strDocReceived= value;}
		}

		public string EstimatedTime
		{
			get{return strEstimatedTime;}
			set{strEstimatedTime= value;}
		}


		public string CollectedBy
		{
			get{return strCollectedBy;}
			set{strCollectedBy= value;}
		}

		/// <summary>
		/// Backs the Comments column, which InsertData and UpdateData send as NText.
		/// </summary>
		public string Comments
		{
			get{return strCommentsdBy;}
			set{strCommentsdBy= value;}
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
		/// Holds the client's code from the joined Client table, not a BooksIn column.
		/// </summary>
		public string Code
		{
			get
			{
				return strClientCode;
			}
			set
			{
				strClientCode = value;
			}
		}
		public string Name
		{
			get
			{
				return strName;
			}
			set
			{
				strName = value;
			}
		}
		public string StaffCode
		{
			get
			{
				return strStaffCode;
			}
			set
			{
				strStaffCode = value;
			}
		}
		public string StaffName
		{
			get
			{
				return strStaffName;
			}
			set
			{
				strStaffName = value;
			}
		}
		public string RecCode
		{
			get
			{
				return strRecCode;
			}
			set
			{
				strRecCode = value;
			}
		}
		public string RecName
		{
			get
			{
				return strRecName;
			}
			set
			{
				strRecName = value;
			}
		}

		public string JobCode
		{
			get
			{
				return strJobCode;
			}
			set
			{
				strJobCode = value;
			}
		}

		public string JobName
		{
			get
			{
				return strJobName;
			}
			set
			{
				strJobName = value;
			}
		}

		/// <summary>
		/// Holds the message from the most recent caught failure and is never cleared, so read it
		/// only right after a call has reported failure.
		/// </summary>
		public string ErrorMsg
		{
			get
			{
				return strErrMsg;
			}
			set
			{
				strErrMsg=value;
			}
		}

		/// <summary>
		/// Shared by every data method; each one closes and reopens it, so the caller should not
		/// hold a reader or transaction on it across these calls.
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
		public DateTime FeeDate
		{
			get
			{
				return dtFeeDate;
			}
			set
			{
				dtFeeDate = value;
			}
		}

		public string BarCode
		{
			get
			{
				return strBarCode;
			}
			set
			{
				strBarCode = value;
			}
		}

		#region Utility
		/// <summary>
		/// Any date whose year is 1, the sentinel for an unset date, goes to the database as
		/// DBNull; any later date is sent as it stands.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd,string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime)); 
			objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1)?dtValue:System.Convert.DBNull;
		}
		/// <summary>
		/// The value passes through unchanged, with "" staying "", and a null string throws on the
		/// Trim call, so the string properties must not be set to null before InsertData or
		/// UpdateData.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd,string strParameterName, string strValue)
		{
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char)); 
			objCmd.Parameters[strParameterName].Value = (strValue.Length > 0)?strValue:""; 
		}
		/// <summary>
		/// Works like AddCharParameter but types the parameter as NText, for the long free-text
		/// columns DocReceived and Comments.
		/// </summary>
		private void AddNTextParameter(SqlCommand objCmd,string strParameterName, string strValue)
		{
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText)); 
			objCmd.Parameters[strParameterName].Value = (strValue.Length > 0)?strValue:""; 
		}

		private void AddIntParameter(SqlCommand objCmd,string strParameterName, int iValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = iValue; 
		}
		#endregion

		/// <summary>
		/// Returns the joined grid rows filtered by type description, status description and
		/// client; the literal "All" turns off a text filter, and a client of 0 or less turns off
		/// the client filter.
		/// </summary>
		public DataTable FetchGridData(string strType,string strStatus,int intClient)
		{
			DataTable objDt = new DataTable();
			SqlDataAdapter objDA = new SqlDataAdapter();

			bool boolTypeFilter = false;
			bool boolStatusFilter = false;

			// The four branches build the same SELECT and joins and differ only in the WHERE
			// clause; for example ("All", "Open", 0) takes the second branch and filters only on
			// BS.Description = @StatusDesc.
			if(strType == "All" && strStatus == "All")
			{
				strSQL = "SELECT BI.*,S.Name as ReceivedBy,SS.Name as Staff,C.Code As Code,N.NAME AS Client,J.Name AS Job,C.YearEndDDMM as YearEnd,E.Description as EntityType,BT.Description as Type, BS.Description as Status,JP.Name as JobPartner,JM.Name as JobManager FROM BooksIn BI "; 
				strSQL = strSQL + " Left Join BooksInType BT on BI.TypeID=BT.ID ";
				strSQL = strSQL + " Left Join Client C on BI.ClientID=C.ID ";
				strSQL = strSQL + " Left Join Name N on C.NameID=N.ID ";
				strSQL = strSQL + " Left Join EntityType E on C.EntityTypeID=E.ID ";
				strSQL = strSQL + " Left Join Staff S on BI.ReceivedByID=S.ID ";
				strSQL = strSQL + " Left Join Staff SS on BI.StaffID=SS.ID ";
				strSQL = strSQL + " Left Join Job J on BI.JobID=J.ID ";
				strSQL = strSQL + " Left Join Staff JP on J.PartnerID=JP.ID ";
				strSQL = strSQL + " Left Join Staff JM on J.ManagerID=JM.ID ";
				strSQL = strSQL + " Left Join BooksInStatus BS on BI.StatusID=BS.ID ";
				// In this branch there is no WHERE yet, so the client test starts one; the other
				// branches append it with "and".
				if(intClient > 0)
					strSQL = strSQL + " Where C.ID=" + intClient.ToString();
			}
			else if(strType == "All" && strStatus != "All")
			{
				strSQL = "SELECT BI.*,S.Name as ReceivedBy,SS.Name as Staff,C.Code As Code,N.NAME AS Client,J.Name AS Job,C.YearEndDDMM as YearEnd,E.Description as EntityType,BT.Description as Type, BS.Description as Status,JP.Name as JobPartner,JM.Name as JobManager FROM BooksIn BI "; 
				strSQL = strSQL + " Left Join BooksInType BT on BI.TypeID=BT.ID ";
				strSQL = strSQL + " Left Join Client C on BI.ClientID=C.ID ";
				strSQL = strSQL + " Left Join Name N on C.NameID=N.ID ";
				strSQL = strSQL + " Left Join EntityType E on C.EntityTypeID=E.ID ";
				strSQL = strSQL + " Left Join Staff S on BI.ReceivedByID=S.ID ";
				strSQL = strSQL + " Left Join Staff SS on BI.StaffID=SS.ID ";
				strSQL = strSQL + " Left Join Job J on BI.JobID=J.ID ";
				strSQL = strSQL + " Left Join Staff JP on J.PartnerID=JP.ID ";
				strSQL = strSQL + " Left Join Staff JM on J.ManagerID=JM.ID ";
				// The two flags record which named parameters the chosen SQL uses, so only those
				// parameters get added below.
				strSQL = strSQL + " Left Join BooksInStatus BS on BI.StatusID=BS.ID where BS.Description = @StatusDesc";
				if(intClient > 0)
					strSQL = strSQL + " and  C.ID=" + intClient.ToString();
				boolStatusFilter = true;
			}
			else if(strType != "All" && strStatus == "All")
			{
				strSQL = "SELECT BI.*,S.Name as ReceivedBy,SS.Name as Staff,C.Code As Code,N.NAME AS Client,J.Name AS Job,C.YearEndDDMM as YearEnd,E.Description as EntityType,BT.Description as Type, BS.Description as Status,JP.Name as JobPartner,JM.Name as JobManager FROM BooksIn BI "; 
				strSQL = strSQL + " Left Join BooksInType BT on BI.TypeID=BT.ID ";
				strSQL = strSQL + " Left Join Client C on BI.ClientID=C.ID ";
				strSQL = strSQL + " Left Join Name N on C.NameID=N.ID ";
				strSQL = strSQL + " Left Join EntityType E on C.EntityTypeID=E.ID ";
				strSQL = strSQL + " Left Join Staff S on BI.ReceivedByID=S.ID ";
				strSQL = strSQL + " Left Join Staff SS on BI.StaffID=SS.ID ";
				strSQL = strSQL + " Left Join Job J on BI.JobID=J.ID ";
				strSQL = strSQL + " Left Join Staff JP on J.PartnerID=JP.ID ";
				strSQL = strSQL + " Left Join Staff JM on J.ManagerID=JM.ID ";
				strSQL = strSQL + " Left Join BooksInStatus BS on BI.StatusID=BS.ID where BT.Description = @TypeDesc";
				if(intClient > 0)
					strSQL = strSQL + " and  C.ID=" + intClient.ToString();
				boolTypeFilter =true;
			}
			else
			{
				strSQL = "SELECT BI.*,S.Name as ReceivedBy,SS.Name as Staff,C.Code As Code,N.NAME AS Client,J.Name AS Job,C.YearEndDDMM as YearEnd,E.Description as EntityType,BT.Description as Type, BS.Description as Status,JP.Name as JobPartner,JM.Name as JobManager FROM BooksIn BI "; 
				strSQL = strSQL + " Left Join BooksInType BT on BI.TypeID=BT.ID ";
				strSQL = strSQL + " Left Join Client C on BI.ClientID=C.ID ";
				strSQL = strSQL + " Left Join Name N on C.NameID=N.ID ";
				strSQL = strSQL + " Left Join EntityType E on C.EntityTypeID=E.ID ";
				strSQL = strSQL + " Left Join Staff S on BI.ReceivedByID=S.ID ";
				strSQL = strSQL + " Left Join Staff SS on BI.StaffID=SS.ID ";
				strSQL = strSQL + " Left Join Job J on BI.JobID=J.ID ";
				strSQL = strSQL + " Left Join Staff JP on J.PartnerID=JP.ID ";
				strSQL = strSQL + " Left Join Staff JM on J.ManagerID=JM.ID ";
				strSQL = strSQL + " Left Join BooksInStatus BS on BI.StatusID=BS.ID where BT.Description = @TypeDesc And BS.Description = @StatusDesc";
				if(intClient > 0)
					strSQL = strSQL + " and  C.ID=" + intClient.ToString();
				boolTypeFilter =true;
				boolStatusFilter=true;
			}
			// Closing first hands the connection to Fill, which opens it, runs the query and
			// closes it again when it finds it closed.
			if (sqlConn.State != System.Data.ConnectionState.Closed) 
			{
				sqlConn.Close();
			}
			objDA.SelectCommand = new SqlCommand(strSQL,sqlConn);
			
			if(boolTypeFilter)
			{
				objDA.SelectCommand.Parameters.Add(new SqlParameter("@TypeDesc", SqlDbType.VarChar)); 
				objDA.SelectCommand.Parameters["@TypeDesc"].Value =  strType;
			}

			if(boolStatusFilter)
			{
				objDA.SelectCommand.Parameters.Add(new SqlParameter("@StatusDesc", SqlDbType.VarChar)); 
				objDA.SelectCommand.Parameters["@StatusDesc"].Value = strStatus;
			}
			
			// On a SqlException the message goes to ErrorMsg and the table is still returned,
			// empty or part-filled, so callers must check ErrorMsg to tell a failure from no rows.
			try
			{
				objDA.Fill(objDt);
			}
			catch(SqlException er)
			{
				ErrorMsg = er.Message.ToString();
			}
			finally
			{
				sqlConn.Close();
				objDA.Dispose();
			}
			return objDt;
		}

		/// <summary>
		/// Lists all BooksIn rows for one client with the type, status, staff and job names, using
		/// fewer columns than FetchGridData; it handles errors the same way.
		/// </summary>
		public DataTable FetchFilterGridData( int intClientID)
		{
			DataTable objDt = new DataTable();
			SqlDataAdapter objDA = new SqlDataAdapter();

			strSQL = "SELECT BI.*,S.Name as ReceivedBy,SS.Name as Staff,N.NAME AS Client,BT.Description as Type,J.Name AS Job, BS.Description as Status FROM BooksIn BI "; 
			strSQL = strSQL + " Left Join BooksInType BT on BI.TypeID=BT.ID Left Join Client C on BI.ClientID=C.ID Left Join Name N on C.NameID=N.ID Left Join Staff S on BI.ReceivedByID=S.ID Left Join Staff SS on BI.StaffID=SS.ID Left Join Job J on BI.JobID=J.ID Left Join BooksInStatus BS on BI.StatusID=BS.ID where BI.ClientID =" + intClientID.ToString();
			
			if (sqlConn.State != System.Data.ConnectionState.Closed) 
			{
				sqlConn.Close();
			}
			objDA.SelectCommand = new SqlCommand(strSQL,sqlConn);
			
			try
			{
				objDA.Fill(objDt);
			}
			catch(SqlException er)
			{
				ErrorMsg = er.Message.ToString();
			}
			finally
			{
				sqlConn.Close();
				objDA.Dispose();
			}
			return objDt;
		}

		/// <summary>
		/// Same as the one-argument overload, but it also requires BI.JobID to match, so rows with
		/// a NULL JobID are never returned.
		/// </summary>
		public DataTable FetchFilterGridData( int intClientID,int intJobID)
		{
			DataTable objDt = new DataTable();
			SqlDataAdapter objDA = new SqlDataAdapter();

			strSQL = "SELECT BI.*,S.Name as ReceivedBy,SS.Name as Staff,N.NAME AS Client,BT.Description as Type,J.Name AS Job, BS.Description as Status FROM BooksIn BI "; 
			strSQL = strSQL + " Left Join BooksInType BT on BI.TypeID=BT.ID Left Join Client C on BI.ClientID=C.ID Left Join Name N on C.NameID=N.ID Left Join Staff S on BI.ReceivedByID=S.ID Left Join Staff SS on BI.StaffID=SS.ID Left Join Job J on BI.JobID=J.ID Left Join BooksInStatus BS on BI.StatusID=BS.ID where BI.ClientID =" + intClientID.ToString() + " And BI.JobID =" + intJobID.ToString();
			
			if (sqlConn.State != System.Data.ConnectionState.Closed) 
			{
				sqlConn.Close();
			}
			objDA.SelectCommand = new SqlCommand(strSQL,sqlConn);
			
			try
			{
				objDA.Fill(objDt);
			}
			catch(SqlException er)
			{
				ErrorMsg = er.Message.ToString();
			}
			finally
			{
				sqlConn.Close();
				objDA.Dispose();
			}
			return objDt;
		}

		/// <summary>
		/// Returns the trimmed client name, or "" when no client has that ID; SQL errors are not
		/// caught here and go to the caller.
		/// </summary>
		public string GetClientName(int intClientID)
		{
			string ret ="";
			strSQL = "SELECT N.NAME AS Client FROM Client C "; 
			strSQL = strSQL + " INNER Join Name N on C.NameID=N.ID ";
			strSQL = strSQL + " where C.ID =" + intClientID.ToString();
			SqlCommand comm = new SqlCommand(strSQL,sqlConn);
			SqlDataReader reader = null;
			// Closing first lets the connection be opened again whether or not it was already
			// open.
			sqlConn.Close();
			sqlConn.Open();
			reader = comm.ExecuteReader();
			if(reader.Read())
			{
				ret = reader["Client"].ToString().Trim();
			}
			return ret;
		}

		/// <summary>
		/// Returns the trimmed Client.CODE for the ID, or "" when no client row matches.
		/// </summary>
		public string GetClientCode(int intClientID)
		{
			string ret ="";
			strSQL = "SELECT CODE FROM Client ";
			strSQL = strSQL + " where ID =" + intClientID.ToString();
			SqlCommand comm = new SqlCommand(strSQL,sqlConn);
			SqlDataReader reader = null;
			sqlConn.Close();
			sqlConn.Open();
			reader = comm.ExecuteReader();
			if(reader.Read())
			{
				ret = reader["CODE"].ToString().Trim();
			}
			return ret;
		}

		/// <summary>
		/// Loads the row whose ID equals the ID property into the properties; it returns true even
		/// when no row matches, and in that case the properties keep their earlier values.
		/// </summary>
		public bool FetchData()
		{
			try
			{
				// Closing first lets Open run without error when the connection was left open by
				// an earlier call.
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;
				strSQL = "SELECT BI.*,SS.Code as StaffCode,SS.Name as StaffName,S.Code as RecCode,J.Code AS JobCode,J.Name AS JobName,S.Name as RecName,N.NAME AS Client,BT.Description as Type, BS.Description as Status,C.Code,N.NAME FROM BooksIn BI "; 
				strSQL = strSQL + " Left Join BooksInType BT on BI.TypeID=BT.ID Left Join Client C on BI.ClientID=C.ID Left Join Name N on C.NameID=N.ID Left Join Staff S on BI.ReceivedByID=S.ID Left Join Staff SS on BI.StaffID=SS.ID Left Join Job J on BI.JobID=J.ID Left Join BooksInStatus BS on BI.StatusID=BS.ID where BI.ID=@ID";
				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int)); 
				sqlComm.Parameters["@ID"].Value =  ID;
				sqlComm.CommandText=strSQL;
				oReader = sqlComm.ExecuteReader();
				// Only the first matching row is read; ID is the key, so there is at most one.
				if(oReader.Read())
				{
					No = oReader["No"].ToString().Trim();
					RefNo = oReader["RefNo"].ToString().Trim();
					TypeID = Convert.ToInt32(oReader["TypeID"].ToString());
					// A NULL column reads as "" through ToString, so these length checks skip
					// nullable dates and IDs and leave the field as it was, usually the year-1
					// date or 0 on a fresh instance.
					if(oReader["DateIn"].ToString().Length > 0)
					{
						DateIn = Convert.ToDateTime(oReader["DateIn"].ToString());
					}
					ClientID = Convert.ToInt32(oReader["ClientID"].ToString());
					if(oReader["JobID"].ToString().Length > 0)
					{
						JobID = Convert.ToInt32(oReader["JobID"].ToString());
					}
					if(oReader["StaffID"].ToString().Length > 0)
					{
						StaffID = Convert.ToInt32(oReader["StaffID"].ToString());
					}
					// TypeID, ClientID, ReceivedByID and StatusID are converted without a length
					// check, so this code needs them to be non-NULL.
					ReceivedByID = Convert.ToInt32(oReader["ReceivedByID"].ToString().Trim());
					DeliveredBy = oReader["DeliveredBy"].ToString().Trim();
					DocReceived = oReader["DocReceived"].ToString().Trim();
					EstimatedTime = oReader["EstimatedTime"].ToString().Trim();
					if(oReader["DateCollected"].ToString().Length > 0)
					{
						DateCollected = Convert.ToDateTime(oReader["DateCollected"].ToString());
					}
					CollectedBy = oReader["CollectedBy"].ToString().Trim();
					Comments = oReader["Comments"].ToString().Trim();
					StatusID = Convert.ToInt32(oReader["StatusID"].ToString());
					if(oReader["CompletedDate"].ToString().Length > 0)
					{
						CompletedDate = Convert.ToDateTime(oReader["CompletedDate"].ToString());
					}
					Code = oReader["Code"].ToString().Trim();
					Name = oReader["NAME"].ToString().Trim();
					StaffCode = oReader["StaffCode"].ToString().Trim();
					StaffName = oReader["StaffName"].ToString().Trim();
					RecCode = oReader["RecCode"].ToString().Trim();
					RecName = oReader["RecName"].ToString().Trim();
					JobCode = oReader["JobCode"].ToString().Trim();
					JobName = oReader["JobName"].ToString().Trim();
					if(oReader["FeeDate"].ToString().Length > 0)
					{
						FeeDate = Convert.ToDateTime(oReader["FeeDate"].ToString());
					}
					BarCode = oReader["BarCode"].ToString().Trim();
				}
				// The reader must be closed before the connection closes; the command is disposed
				// last.
				oReader.Close();
				sqlConn.Close(); 
				sqlComm.Dispose();
				return true;
			}
			catch(SqlException er)
			{
				// Only SqlException is caught here; a conversion error on a column value goes to
				// the caller.
				ErrorMsg = er.Message.ToString();
				sqlConn.Close(); 
				if(sqlComm != null) sqlComm.Dispose();
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Inserts the properties as a new BooksIn row in one transaction; CreatedBy and
		/// LastChangedBy both take UserID, and the database assigns the new row's ID, which this
		/// method does not read back.
		/// </summary>
		public bool InsertData()
		{
			try
			{
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				// The command must be tied to the transaction, because SqlClient refuses to run a
				// command on a connection that has an open transaction unless that transaction is
				// set on the command.
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "INSERT INTO BooksIn(No,RefNo,TypeID,DateIn,ClientID,JobID,ReceivedByID,StaffID,DeliveredBy,DocReceived,EstimatedTime,DateCollected,CollectedBy,Comments,StatusID,CompletedDate,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,FeeDate,BarCode) VALUES(@No,@RefNo,@TypeID,@DateIn,@ClientID,@JobID,@ReceivedByID,@StaffID,@DeliveredBy,@DocReceived,@EstimatedTime,@DateCollected,@CollectedBy,@Comments,@StatusID,@CompletedDate,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn,@FeeDate,@BarCode) ";
			
				AddIntParameter (sqlComm,  "@ID",  ID);
				AddCharParameter (sqlComm,  "@No",  No);
				AddCharParameter (sqlComm,  "@RefNo",  RefNo);
				AddIntParameter (sqlComm,  "@TypeID",  TypeID);
				AddDateParameter (sqlComm,  "@DateIn",  DateIn);
				AddIntParameter (sqlComm,  "@ClientID",  ClientID);
				AddIntParameter (sqlComm,  "@JobID",  JobID);
				AddIntParameter (sqlComm,  "@ReceivedByID",  ReceivedByID);
				AddIntParameter (sqlComm,  "@StaffID",  StaffID);
				AddCharParameter (sqlComm,  "@DeliveredBy",  DeliveredBy);
				AddNTextParameter (sqlComm,  "@DocReceived",  DocReceived);
				AddCharParameter (sqlComm,  "@EstimatedTime",  EstimatedTime);
				AddDateParameter (sqlComm,  "@DateCollected",  DateCollected);
				AddCharParameter (sqlComm,  "@CollectedBy",  CollectedBy);
				AddNTextParameter (sqlComm,  "@Comments",  Comments);
				AddIntParameter (sqlComm,  "@StatusID",  StatusID);
				AddDateParameter (sqlComm,  "@CompletedDate",  CompletedDate);
				AddIntParameter (sqlComm,  "@CreatedBy",  UserID);
				// CreatedOn and LastChangedOn each call DateTime.Now, so the two stamps can differ
				// by the time between the calls.
				AddDateParameter (sqlComm,  "@CreatedOn",  System.DateTime.Now);
				AddIntParameter (sqlComm,  "@LastChangedBy",  UserID);
				AddDateParameter (sqlComm,  "@LastChangedOn",  System.DateTime.Now);
				AddDateParameter (sqlComm,  "@FeeDate",  FeeDate);
				AddCharParameter (sqlComm,  "@BarCode",  BarCode);


				// The transaction is committed only after the statement succeeds; any SqlException
				// before the commit goes to the catch and is rolled back there.
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				sqlTran.Commit();
				sqlConn.Close();
				
				sqlComm.Dispose();
				sqlTran.Dispose();
				return true;
			}
			catch(SqlException er)
			{
				// Rollback is attempted only while the transaction still has a connection, that
				// is, only when it has not already completed.
				ErrorMsg = er.Message;
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
			finally
			{
			}
		}

		public bool UpdateData()
		{
			try
			{
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;
				// CreatedBy and CreatedOn are not in the SET list, so an update keeps the original
				// creation stamp.
				sqlComm.CommandText = "UPDATE BooksIn Set No=@No,RefNo=@RefNo,TypeID=@TypeID,DateIn=@DateIn,ClientID=@ClientID,JobID=@JobID,ReceivedByID=@ReceivedByID,StaffID=@StaffID,DeliveredBy=@DeliveredBy,DocReceived=@DocReceived,EstimatedTime=@EstimatedTime, DateCollected=@DateCollected,CollectedBy=@CollectedBy,Comments=@Comments,StatusID=@StatusID,CompletedDate=@CompletedDate, LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn,FeeDate=@FeeDate,BarCode=@BarCode Where ID = @ID ";
				
				AddIntParameter (sqlComm,  "@ID",  ID);
				AddCharParameter (sqlComm,  "@No",  No);
				AddCharParameter (sqlComm,  "@RefNo",  RefNo);
				AddIntParameter (sqlComm,  "@TypeID",  TypeID);
				AddDateParameter (sqlComm,  "@DateIn",  DateIn);
				AddIntParameter (sqlComm,  "@ClientID",  ClientID);
				AddIntParameter (sqlComm,  "@JobID",  JobID);
				AddIntParameter (sqlComm,  "@ReceivedByID",  ReceivedByID);
				AddIntParameter (sqlComm,  "@StaffID",  StaffID);
				AddCharParameter (sqlComm,  "@DeliveredBy",  DeliveredBy);
				AddNTextParameter (sqlComm,  "@DocReceived",  DocReceived);
				AddCharParameter (sqlComm,  "@EstimatedTime",  EstimatedTime);
				AddDateParameter (sqlComm,  "@DateCollected",  DateCollected);
				AddCharParameter (sqlComm,  "@CollectedBy",  CollectedBy);
				AddNTextParameter (sqlComm,  "@Comments",  Comments);
				AddIntParameter (sqlComm,  "@StatusID",  StatusID);
				AddDateParameter (sqlComm,  "@CompletedDate",  CompletedDate);
				AddIntParameter (sqlComm,  "@LastChangedBy",  UserID);
				AddDateParameter (sqlComm,  "@LastChangedOn",  System.DateTime.Now);
				AddDateParameter (sqlComm,  "@FeeDate",  FeeDate);
				AddCharParameter (sqlComm,  "@BarCode",  BarCode);

				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				sqlTran.Commit();
				sqlConn.Close();
				
				sqlComm.Dispose();
				return true;
			}
			catch(SqlException er)
			{
				ErrorMsg = er.Message.ToString();
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if(sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
			finally
			{
			}

		}

		/// <summary>
		/// Deletes the row with the current ID inside a transaction; unlike the other methods it
		/// catches every exception type and keeps the full exception text, stack included, in
		/// ErrorMsg.
		/// </summary>
		public bool DeleteBooksIn() 
		{
			try
			{
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "DELETE FROM BooksIn WHERE ID = @ID";
				AddIntParameter (sqlComm,  "@ID",  ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlConn.Close();
				if(sqlComm != null) sqlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Builds the next number from the TOKEN counter without writing it back: with start 1000,
		/// 6 digits and a stored 0 the result is "001000"; with a stored 1500 it is "001501".
		/// </summary>
		public string GetBooksInNo(int intLodgStart, int intLodgDigits)
		{
			
			// On success the connection opened here stays open and SaveComm stays bound to it; on
			// a SqlException both are released.
			SaveComm = new SqlCommand();
			try
			{
				sqlConn.Close();
				sqlConn.Open();
				SaveComm.Connection = sqlConn;

				int intHighestLodgNo = 0;
				string strReturn = "";
				// A zero from the helper means either an empty or NULL counter or a failed read,
				// and both cases lead to the start value.
				intHighestLodgNo = GetLastBooksInToken(SaveComm);

				// A counter below the start is raised to the start itself; a counter at or above
				// the start is increased by one.
				if (intHighestLodgNo < intLodgStart)
					intHighestLodgNo = intLodgStart;
				else
				{
					intHighestLodgNo++;
				}
				// The padding has exactly intLodgDigits zeros, so prefixing it and taking the last
				// intLodgDigits characters pads to that width.
				string pad_string = "";
				for (int i = 1; i <= intLodgDigits ;i ++)
				{
					pad_string = pad_string +"0"; 
				}
                
				string temp = "";
				// A number as wide as or wider than the digit count is returned unpadded and not
				// cut, so 3 digits and 1501 give "1501".
				if(intLodgDigits > intHighestLodgNo.ToString().Length)
				{
					temp = pad_string + intHighestLodgNo.ToString();
					strReturn = temp.Substring(temp.Length - intLodgDigits, intLodgDigits);
				}
				else
					strReturn = intHighestLodgNo.ToString();
				
				return strReturn;
			}
			catch(SqlException er)
			{
				strErrMsg = er.Message;
				SaveComm.Dispose();
				sqlConn.Close();
				return "";
			}
		}

		/// <summary>
		/// Reports whether any BooksIn row has the given No, running on the caller's command and
		/// its connection, which must already be open.
		/// </summary>
		private bool BooksInExists(SqlCommand objSQlComm, string BooksNo) 
		{
			bool boolReturnCode = false;

			// Parameters from any earlier use of the shared command are removed first so that @No
			// is not added twice.
			objSQlComm.Parameters.Clear();
			
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			string strSQl = "SELECT ID FROM BooksIn WHERE No = @No " ;

			try
			{
				
				objSQlComm.CommandText = strSQl;
				objSQlComm.Parameters.Add(new SqlParameter("@No", SqlDbType.VarChar)); 
				objSQlComm.Parameters["@No"].Value =  BooksNo;
				SqlDataReader dtrSite = null;
				dtrSite = objSQlComm.ExecuteReader();
				
				// Reading to the end and setting true on any row works as an existence test; the
				// ID values themselves are ignored.
				while (dtrSite.Read()) 
				{
					boolReturnCode = true;
				
				}
				dtrSite.Close();

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return boolReturnCode;
				
			}
			catch(SqlException er) 
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				strErrMsg = er.Message;
				return false;
				
			}
		}

		/// <summary>
		/// Reads the counter using the caller's command and open connection, which is how
		/// GetBooksInNo reuses its SaveComm.
		/// </summary>
		private int GetLastBooksInToken(SqlCommand objSQlComm) 
		{
			int intReturnCode = 0;

			// Clears parameters left on the shared command from an earlier use.
			objSQlComm.Parameters.Clear();
			
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			string strSQl = "SELECT LastBooksInNo FROM TOKEN" ;

			try
			{
				
				objSQlComm.CommandText = strSQl;
				SqlDataReader dtrSite = null;
				dtrSite = objSQlComm.ExecuteReader();
				
				// Every TOKEN row is read and the last one wins, so the table is expected to hold
				// a single row.
				while (dtrSite.Read()) 
				{
					// A NULL counter reads as "" and is treated as 0.
					if(dtrSite["LastBooksInNo"].ToString() == "")
					{
						intReturnCode = 0 ;
					}
					else
					{
						intReturnCode = Convert.ToInt32(dtrSite["LastBooksInNo"].ToString()) ;
					}
				
				}
				dtrSite.Close();

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return intReturnCode;
				
			}
			catch(SqlException er) 
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				strErrMsg = er.Message;
				return 0;
				
			}
		}

		
		/// <summary>
		/// Writes the value to LastBooksInNo in every TOKEN row; errors go to ErrorMsg with no
		/// return value, and the connection is left open afterwards.
		/// </summary>
		public void UpdateToken(int TokenValue)
		{
			if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
			sqlConn.Open();
			sqlComm = new SqlCommand();
			sqlComm.Connection = sqlConn;
			
			try
			{
				string strSQL = "UPDATE TOKEN SET LastBooksInNo = @LastBooksInNo";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@LastBooksInNo", SqlDbType.Int)); 
				sqlComm.Parameters["@LastBooksInNo"].Value =  TokenValue;
				sqlComm.ExecuteNonQuery();
			}
			catch(SqlException er)
			{
				ErrorMsg = er.ToString();
			}
			
		}

		/// <summary>
		/// Public version of the counter read that opens its own connection and command; it returns
		/// 0 for an empty table, a NULL counter or a SQL error.
		/// </summary>
		public int GetLastBooksInToken()
		{
			int intReturnCode = 0;
			if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
			sqlConn.Open();
			sqlComm = new SqlCommand();
			sqlComm.Connection = sqlConn;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			string strSQl = "SELECT LastBooksInNo FROM TOKEN" ;

			try
			{
				sqlComm.CommandText = strSQl;
				SqlDataReader dtrSite = null;
				dtrSite = sqlComm.ExecuteReader();
				
				while (dtrSite.Read()) 
				{
					if(dtrSite["LastBooksInNo"].ToString() == "")
					{
						intReturnCode = 0 ;
					}
					else
					{
						intReturnCode = Convert.ToInt32(dtrSite["LastBooksInNo"].ToString()) ;
					}
				
				}
				dtrSite.Close();

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return intReturnCode;
				
			}
			catch(SqlException er) 
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				strErrMsg = er.Message;
				return 0;
				
			}
		}

		/// <summary>
		/// Returns the count of BooksIn rows flagged IsNew = 'Yes' for the given staff ID, then
		/// sets those rows to 'No', so a second call at once reports zero.
		/// </summary>
		public DataTable GetNewBooksInCount(int intUserID)
		{
			DataTable objDt = new DataTable();
			objDt.Columns.Add("CommType",System.Type.GetType("System.String"));
			objDt.Columns.Add("RecCount",System.Type.GetType("System.Int32"));
			objDt.Rows.Clear();

			// COUNT with no GROUP BY always returns exactly one row, even when nothing matches, so
			// the check below is always true and the UPDATE always runs.
			string strSQL = " SELECT 'BooksIn', Count(ID) as RecCount From BooksIn "; 
			strSQL = strSQL + " where ";
			strSQL = strSQL +  " IsNew = 'Yes' and StaffID = "  + intUserID.ToString();

			try
			{
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				
				SqlDataAdapter objDA = new SqlDataAdapter();
				objDA.SelectCommand = new SqlCommand(strSQL,sqlConn);
				objDA.Fill(objDt);
				objDA.Dispose();
				// The count is read before the flags are cleared; with no transaction, rows
				// flagged between the two statements are cleared without being counted.
				if(objDt.Rows.Count > 0)
				{
					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
					strSQL ="UPDATE BooksIn Set IsNew = 'No' ";
					strSQL = strSQL + " where ";
					strSQL = strSQL +  " IsNew = 'Yes' and StaffID = "  + intUserID.ToString();
					sqlComm.CommandText = strSQL;
					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
					sqlComm.Dispose();
				}

				sqlConn.Close();
				return objDt;
			}
			catch(Exception er)
			{
				// Any failure is shown in a message box and the table, possibly empty, is still
				// returned, so callers cannot tell a failure from a zero count.
				System.Windows.Forms.MessageBox.Show(er.ToString());
				return objDt;
			}
		}
	}
}
