/*
 * Reads and writes rows of the ClientTransfers table in SQL Server, one transfer per instance. The
 * record's columns live in private fields behind properties. A caller sets Connection, then either
 * sets ID and calls FetchData or DeleteClientTransfer, or fills the properties and calls
 * InsertData or UpdateData. Each call closes any open connection, runs one parameterised command,
 * and closes the connection again. SqlExceptions are caught, put into ErrorMsg, and reported as
 * false or an empty table rather than thrown. The command, transaction and reader fields are
 * replaced on every call, so they only describe the most recent operation.
 */
using System; using System.Data; using System.Data.SqlClient;using System.Windows;using System.Windows.Forms;using System.Drawing;
	//========================================================
	namespace VelroZo
	//========================================================
{
	public class ClientTransfers
	{
/// <summary>
///
/// This is the primary Class for ClientTransfers Object. This Class is used to access 
/// ClientTransfers data from database and it also used to pass ClientTransfers data to database which is
/// coming from Application.
/// 
/// </summary>
		#region Fields

		#region Private Fields
		private SqlDataReader oReader;
		private SqlConnection sqlConn;
		private string strSQL;
		private SqlCommand sqlComm;
		private SqlTransaction sqlTran;
		private string strErrMsg;
		/// <summary>
		/// Marks an unset date as year 1. AddDateParameter sends any date with Year 1 as DBNull, so
		/// a TranDate that was never set is stored as NULL rather than as 0001-01-01.
		/// </summary>
		private DateTime dtNull;
		#endregion

		#region Internal Database Fields

		int intID;
		DateTime dtTranDate;
		int intFClientID;
		int intTClientID;
		int intFJobID;
		int intTJobID;
		int intFBankID;
		int intTBankID;
		string strRefNo;
		int intTranTypeID;
		string strNote;
		double dblAmount;
		int intUserID;
		int intCID;
		string strFClientCode;
		string strTClientCode;
		int intNameID;
		int intNID;
		string strFName;
		string strTName;
		int intJID;
		string strFJobCode;
		string strTJobCode;
		string strFJob;
		string strTJob;
		int intBID;
		string strFBankCode;
		string strTBankCode;
		string strFBankDes;
		string strTBankDes;
		double dblFBalance;
		double dblTBalance;
		int intTID;
		string strDescription;
		#endregion
		#endregion
		
		#region Methods
		/// <summary>
		/// Resets every column field to zero, empty string or the year-1 date. It does not touch
		/// intID, strErrMsg or sqlConn, so an instance can be cleared and reused against the same
		/// connection and row ID.
		/// </summary>
		public void InitDatabaseFields()
		{
			int iNull = 0;
			// The constructor calls this before dtNull is assigned. That still gives 0001-01-01,
			// because a DateTime field defaults to that same value.
			DateTime dtNull=this.dtNull;
			string strNull = "";
			double dblNull = 0;

			dtTranDate=dtNull;
			intFClientID=iNull;
			intTClientID=iNull;
			intFJobID=iNull;
			intTJobID=iNull;
			intFBankID=iNull;
			intTBankID=iNull;
			strRefNo=strNull;
			intTranTypeID=iNull;
			strNote=strNull;
			dblAmount=dblNull;
			intUserID=iNull;
			intCID = iNull;
			strFClientCode = strNull;
			strTClientCode = strNull;
			intNameID = iNull;
			intNID = iNull;
			strFName = strNull;
			strTName = strNull;
			intJID = iNull;
			strFJobCode = strNull;
			strTJobCode = strNull;
			strFJob = strNull;
			strTJob = strNull;
			intBID = iNull;
			strFBankCode = strNull;
			strTBankCode = strNull;
			strFBankDes = strNull;
			strTBankDes = strNull;
			dblFBalance = dblNull;
			dblTBalance = dblNull;
			intTID = iNull;
			strDescription = strNull;
		}
	
		/// <summary>
		/// After construction, RefNo and Note are empty strings rather than null, and TranDate is
		/// year 1. AddCharParameter reads Length and AddDateParameter checks Year, and these
		/// starting values suit both.
		/// </summary>
		public ClientTransfers()
		{
			InitDatabaseFields();
			dtNull=new DateTime(1,1,1); 
		}
		#endregion

		#region Property Methods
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

		public DateTime TranDate
		{
			get
			{
				return dtTranDate;
			}
			set
			{
				dtTranDate = value;
			}
		}

		public int FClientID
		{
			get
			{
				return intFClientID;
			}
			set
			{
				intFClientID = value;
			}
		}

		public int TClientID
		{
			get
			{
				return intTClientID;
			}
			set
			{
				intTClientID = value;
			}
		}
		
		public int FJobID
		{
			get
			{
				return intFJobID;
			}
			set
			{
				intFJobID = value;
			}
		}
		
		public int TJobID
		{
			get
			{
				return intTJobID;
			}
			set
			{
				intTJobID = value;
			}
		}

		public int FBankID
		{
			get
			{
				return intFBankID;
			}
			set
			{
				intFBankID = value;
			}
		}
		
		public int TBankID
		{
			get
			{
				return intTBankID;
			}
			set
			{
				intTBankID = value;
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

		public int TranTypeID
		{
			get
			{
				return intTranTypeID;
			}
			set
			{
				intTranTypeID = value;
			}
		}
		
		public string Note
		{
			get
			{
				return strNote;
			}
			set
			{
				strNote = value;
			}
		}

		public double Amount
		{
			get
			{
				return dblAmount;
			}
			set
			{
				dblAmount = value;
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

		public int CID
		{
			get
			{
				return intCID;
			}
			set
			{
				intCID = value;
			}
		}

		public string FCode
		{
			get
			{
				return strFClientCode;
			}
			set
			{
				strFClientCode = value;
			}
		}

		public string TCode
		{
			get
			{
				return strTClientCode;
			}
			set
			{
				strTClientCode = value;
			}
		}

		public int NameID
		{
			get
			{
				return intNameID;
			}
			set
			{
				intNameID = value;
			}
		}

		public int NID
		{
			get
			{
				return intNID;
			}
			set
			{
				intNID = value;
			}
		}

		public string FName
		{
			get
			{
				return strFName;
			}
			set
			{
				strFName = value;
			}
		}

		public string TName
		{
			get
			{
				return strTName;
			}
			set
			{
				strTName = value;
			}
		}

		public int JID
		{
			get
			{
				return intJID;
			}
			set
			{
				intJID = value;
			}
		}

		public string FJobCode
		{
			get
			{
				return strFJobCode;
			}
			set
			{
				strFJobCode = value;
			}
		}

		public string TJobCode
		{
			get
			{
				return strTJobCode;
			}
			set
			{
				strTJobCode = value;
			}
		}

		public string FJob
		{
			get
			{
				return strFJob;
			}
			set
			{
				strFJob = value;
			}
		}
		
		public string TJob
		{
			get
			{
				return strTJob;
			}
			set
			{
				strTJob = value;
			}
		}

		public int BID
		{
			get
			{
				return intBID;
			}
			set
			{
				intBID = value;
			}
		}

		public string FBankCode
		{
			get
			{
				return strFBankCode;
			}
			set
			{
				strFBankCode = value;
			}
		}

		public string TBankCode
		{
			get
			{
				return strTBankCode;
			}
			set
			{
				strTBankCode = value;
			}
		}

		public string FBank
		{
			get
			{
				return strFBankDes;
			}
			set
			{
				strFBankDes = value;
			}
		}

		public string TBank
		{
			get
			{
				return strTBankDes;
			}
			set
			{
				strTBankDes = value;
			}
		}

		public double FBalance
		{
			get
			{
				return dblFBalance;
			}
			set
			{
				dblFBalance = value;
			}
		}

		public double TBalance
		{
			get
			{
				return dblTBalance;
			}
			set
			{
				dblTBalance = value;
			}
		}

		public int TID
		{
			get
			{
				return intTID;
			}
			set
			{
				intTID = value;
			}
		}

		public string Description
		{
			get
			{
				return strDescription;
			}
			set
			{
				strDescription = value;
			}
		}

		/// <summary>
		/// Holds the message from the last failed call. Successful calls leave it unchanged, so
		/// check it only after a method returns false.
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
		/// Must be set before any public method runs, since each one uses sqlConn without a null
		/// check. The methods open and close it themselves and leave it closed afterwards.
		/// </summary>
		public SqlConnection Connection{ get{return sqlConn;} set{sqlConn=value;}}
		#endregion

		#region""Private Methods		

		//DateTime Field
		private void AddDateParameter(SqlCommand objCmd, string strParameterName , DateTime dtValue)
		{

			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			// Year 1 counts as "no date". For example, TranDate left at its initial 0001-01-01
			// goes to the database as NULL, while 2020-03-05 is sent unchanged.
			objCmd.Parameters[strParameterName].Value = (dtValue.Year>1)?dtValue:Convert.DBNull;
		
		}

		//Char Field
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
			// strValue must not be null, because Length is read. An empty string is sent as an
			// empty Char value, not as DBNull, unlike the date helper.
			objCmd.Parameters[strParameterName].Value = (strValue.Length > 0)? strValue: "";
			
		}
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
		{
		
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = iValue;
			
		}

		//Double Field
		private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
		
			// Amounts travel as SqlDbType.Float to match the double property, so values carry
			// binary floating-point rounding rather than exact decimals.
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}
		#endregion

		#region Public Methods

		public DataTable FetchGridData()
		{
			DataTable dt=new DataTable();
            SqlDataAdapter da = new SqlDataAdapter();

            // Inner joins to ClientBankLink mean a transfer appears only if both its
            // from-client/bank pair and its to-client/bank pair have a link row. The LEFT joins
            // keep transfers with no matching Job, giving null job names. The balances come from
            // BankMaster at query time.
            strSQL = "SELECT CT.ID,CT.TranDate,TT.Description,CT.FromClientID,C.CODE AS FromClientCode,N.NAME AS FromClientName,CT.ToClientID,CTT.CODE AS ToClientCode,NTT.NAME AS ToClientName,CT.FromJobID,JF.Name AS FromJobName,CT.ToJobID,JT.Name AS ToJobName,CT.FromBankID,BMF.BankCode As FromBankCode,BMF.BankName As FromBankName,BMF.Balance As FromBalance,CT.ToBankID,BMT.BankCode As ToBankCode,BMT.BankName As ToBankName,BMT.Balance As ToBalance,CT.RefNo,CT.Narrative,CT.Amount " +
                    "FROM ClientTransfers CT INNER Join ClienttransferType TT on CT.TranTypeID=TT.ID " +
                    "INNER Join Client C on CT.FromClientID=C.ID INNER Join Client CTT on CT.ToClientID=CTT.ID INNER Join Name N on C.NameID=N.ID INNER Join Name NTT on CTT.NameID=NTT.ID " +
                    "LEFT Join Job JF on CT.FromJobID=JF.ID LEFT Join Job JT on CT.ToJobID=JT.ID " +
                    "INNER Join ClientBankLink CBLF on CBLF.ClientID=CT.FromClientID and CBLF.BankID=CT.FromBankID " +
                    "INNER Join ClientBankLink CBLT on CBLT.ClientID=CT.ToClientID and CBLT.BankID=CT.ToBankID " +
                    "INNER Join BankMaster BMF on CBLF.BankID=BMF.ID INNER Join BankMaster BMT on CBLT.BankID=BMT.ID";
             
			// The connection is left closed so that Fill opens it and closes it again itself.
			if (sqlConn.State != ConnectionState.Closed)
				sqlConn.Close();
			da.SelectCommand=new SqlCommand(strSQL,sqlConn);
			try
			{
				da.Fill(dt);
			}
			catch (SqlException ex)
			{
				// On a database error the message is recorded and the table is returned with
				// whatever rows were loaded, which may be none.
				ErrorMsg=ex.Message.ToString();
      
			}	
			finally
			{	
				sqlConn.Close();
				da.Dispose();
			}
			return dt;
		}

		public bool FetchData()
		{
			try
			{
                // Opening a connection that is already open throws InvalidOperationException, so
                // it is closed first to give every call a fresh Open.
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                
                sqlConn.Open();

                sqlComm=new SqlCommand();
				sqlComm.Connection=sqlConn;
                // Uses the same joins as FetchGridData, plus the job codes and the type ID. A
                // transfer whose client/bank pairs have no ClientBankLink row therefore returns no
                // row here either.
                sqlComm.CommandText = "SELECT CT.ID,CT.TranDate,CT.TranTypeID,TT.Description,CT.FromClientID,C.CODE AS FromClientCode,N.NAME AS FromClientName,CT.ToClientID,CTT.CODE AS ToClientCode,NTT.NAME AS ToClientName,CT.FromJobID,JF.Code AS FromJobCode,JF.Name AS FromJobName,CT.ToJobID,JT.Code AS ToJobCode,JT.Name AS ToJobName,CT.FromBankID,BMF.BankCode As FromBankCode,BMF.BankName As FromBankName,BMF.Balance As FromBalance,CT.ToBankID,BMT.BankCode As ToBankCode,BMT.BankName As ToBankName,BMT.Balance As ToBalance,CT.RefNo,CT.Narrative,CT.Amount " +
						"FROM ClientTransfers CT INNER Join ClienttransferType TT on CT.TranTypeID=TT.ID " +
						"INNER Join Client C on CT.FromClientID=C.ID INNER Join Client CTT on CT.ToClientID=CTT.ID INNER Join Name N on C.NameID=N.ID INNER Join Name NTT on CTT.NameID=NTT.ID " +
						"LEFT Join Job JF on CT.FromJobID=JF.ID LEFT Join Job JT on CT.ToJobID=JT.ID " +
						"INNER Join ClientBankLink CBLF on CBLF.ClientID=CT.FromClientID and CBLF.BankID=CT.FromBankID " +
						"INNER Join ClientBankLink CBLT on CBLT.ClientID=CT.ToClientID and CBLT.BankID=CT.ToBankID " +
						"INNER Join BankMaster BMF on CBLF.BankID=BMF.ID INNER Join BankMaster BMT on CBLT.BankID=BMT.ID "+
						"where CT.ID=@ID";

				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value=ID;

				oReader=sqlComm.ExecuteReader();
				// When no row matches ID, nothing is assigned and the method still returns true.
				// The properties keep whatever values they held before, so compare ID or call
				// InitDatabaseFields first if that matters.
				if(oReader.Read())
				{
					// A NULL column reads back as an empty string through ToString, so this test
					// skips NULL dates and keeps the year-1 default. The value is parsed back from
					// its string form under the current culture.
					if (oReader["TranDate"].ToString().Length > 0)
					{
						TranDate = Convert.ToDateTime(oReader["TranDate"].ToString());
					}
					FClientID= Convert.ToInt32(oReader["FromClientID"].ToString());
					FJobID= Convert.ToInt32(oReader["FromJobID"].ToString());
					FBankID= Convert.ToInt32(oReader["FromBankID"].ToString());
					// The type goes into TID and into TranTypeID, which InsertData and UpdateData write.
					TID = Convert.ToInt32(oReader["TranTypeID"].ToString());
					TranTypeID = TID;
					Description = oReader["Description"].ToString();
					FCode = oReader["FromClientCode"].ToString();
					FName = oReader["FromClientName"].ToString();
					FJobCode = oReader["FromJobCode"].ToString();
					FJob = oReader["FromJobName"].ToString();
					FBankCode = oReader["FromBankCode"].ToString();
					FBank = oReader["FromBankName"].ToString();

					// FromBalance is the bank's current BankMaster.Balance, not a figure saved
					// with the transfer. If it is NULL, FBalance keeps its previous value.
					if (oReader["FromBalance"].ToString().Length > 0)
					{
						FBalance = Convert.ToDouble(oReader["FromBalance"].ToString());
					}

					TClientID= Convert.ToInt32(oReader["ToClientID"].ToString());
					TJobID= Convert.ToInt32(oReader["ToJobID"].ToString());
					TBankID= Convert.ToInt32(oReader["ToBankID"].ToString());
					TCode = oReader["ToClientCode"].ToString();
					TName = oReader["ToClientName"].ToString();
					TJobCode = oReader["ToJobCode"].ToString();
					TJob = oReader["ToJobName"].ToString();
					TBankCode = oReader["ToBankCode"].ToString();
					TBank = oReader["ToBankName"].ToString();

					if (oReader["ToBalance"].ToString().Length > 0)
					{
						TBalance = Convert.ToDouble(oReader["ToBalance"].ToString());
					}

					RefNo= oReader["RefNo"].ToString();
					Note= oReader["Narrative"].ToString();

					// Same NULL guard as the balances: a NULL Amount leaves the property unchanged
					// rather than setting it to zero.
					if (oReader["Amount"].ToString().Length > 0)
					{
						Amount = Convert.ToDouble(oReader["Amount"].ToString());
					}
				}
				// Cleanup runs only on the success path. In the catch block the reader stays
				// unclosed, but closing the connection ends it.
				oReader.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch (SqlException sqlex)
			{
				ErrorMsg = sqlex.Message.ToString();
				sqlConn.Close();
				sqlComm.Dispose();
				return false;
			}
			finally
			{}
		}

        public bool InsertData()
        {
            try
            {
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                // A single INSERT runs inside a transaction, so a failed ExecuteNonQuery can be
                // rolled back in the catch block before the connection closes.
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                // The ID column is not listed, so the database assigns it. This method does not
                // read it back into ID; call FetchData or FetchGridData to find the new row.
                sqlComm.CommandText = "INSERT INTO ClientTransfers(TranDate,FromClientID," +
                    "FromJobID,FromBankID,ToClientID,ToJobID,ToBankID,RefNo,TranTypeID,Narrative,Amount,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn)"
                    + "VALUES(@TranDate,@FromClientID,@FromJobID,@FromBankID,@ToClientID," +
                    "@ToJobID,@ToBankID,@RefNo,@TranTypeID,@Narrative,@Amount,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn) ";

                AddDateParameter(sqlComm, "@TranDate", TranDate);
                AddIntParameter(sqlComm, "@FromClientID", FClientID);
                AddIntParameter(sqlComm, "@FromJobID", FJobID);
                AddIntParameter(sqlComm, "@FromBankID", FBankID);
                AddIntParameter(sqlComm, "@ToClientID", TClientID);
                AddIntParameter(sqlComm, "@ToJobID", TJobID);
                AddIntParameter(sqlComm, "@ToBankID", TBankID);
                AddCharParameter(sqlComm, "@RefNo", RefNo);
                AddIntParameter(sqlComm, "@TranTypeID", TranTypeID);
                AddCharParameter(sqlComm, "@Narrative", Note);
                AddDblParameter(sqlComm, "@Amount", Amount);
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                // The audit timestamps come from the client clock through DateTime.Now. Each
                // assignment is a separate call, so CreatedOn and LastChangedOn can differ by a
                // few ticks.
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                sqlTran.Dispose();
                return true;
            }
            catch (SqlException sqlex)
            {
                ErrorMsg = sqlex.Message;
                // A committed or rolled-back transaction has a null Connection. This check
                // therefore skips rollback when sqlTran still holds a finished transaction from an
                // earlier call, or when the failure came after Commit.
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

        public bool UpdateData()
        {
            try
            {
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                // Writes every editable column from the properties, so all of them must hold
                // current values, typically loaded by FetchData. CreatedBy and CreatedOn are left
                // as they were.
                sqlComm.CommandText = "UPDATE ClientTransfers Set TranDate=@TranDate,FromClientID=@FromClientID,"+
                    "FromJobID=@FromJobID,FromBankID=@FromBankID,ToClientID=@ToClientID,ToJobID=@ToJobID,ToBankID=@ToBankID,RefNo=@RefNo,TranTypeID=@TranTypeID,Narrative=@Narrative,"+
                    "Amount=@Amount,LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn Where ID = @ID";

                AddIntParameter(sqlComm, "@ID",ID);
                AddDateParameter(sqlComm, "@TranDate", TranDate);
                AddIntParameter(sqlComm, "@FromClientID", FClientID);
                AddIntParameter(sqlComm, "@FromJobID", FJobID);
                AddIntParameter(sqlComm, "@FromBankID", FBankID);
                AddIntParameter(sqlComm, "@ToClientID", TClientID);
                AddIntParameter(sqlComm, "@ToJobID", TJobID);
                AddIntParameter(sqlComm, "@ToBankID", TBankID);
                AddCharParameter(sqlComm, "@RefNo", RefNo);
                AddIntParameter(sqlComm, "@TranTypeID", TranTypeID);
                AddCharParameter(sqlComm, "@Narrative", Note);
                AddDblParameter(sqlComm, "@Amount", Amount);
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                // If no row has this ID, the UPDATE affects zero rows and the method still returns
                // true, because the affected count is not checked.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException sqlex)
            {
                ErrorMsg = sqlex.Message.ToString();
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
		/// Deletes the row whose ID matches the ID property. A missing row is not an error, and the
		/// method returns true whether or not anything was removed.
		/// </summary>
		public bool DeleteClientTransfer()
        {
            try
            {
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "DELETE FROM ClientTransfers WHERE ID = @ID";
                AddIntParameter(sqlComm, "@ID", ID);
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (Exception ex)
			{
				// Stores the full exception text, including the stack trace, rather than just the
				// message as the other methods do.
				strErrMsg=ex.ToString();	
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				sqlConn.Close();
				if (sqlComm != null)
					sqlComm.Dispose();
				return false;
			}
		}
		#endregion
	}
}
