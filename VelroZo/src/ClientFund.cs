/*
 * Keeps one ClientFund table row in private fields, exposes it through properties, and moves it to
 * and from SQL Server over a SqlConnection the caller supplies. The caller sets Connection and the
 * key properties (ID, ClientID, UserID), then calls one of the database methods. Each of those
 * methods closes the connection if it is open, reopens it, runs parameterised SQL, and closes it
 * again. When a caught exception occurs, the method stores the message in ErrorMsg and returns
 * false. The private Add*Parameter helpers build typed parameters, and the date helper turns the
 * year-1 placeholder set by InitDatabaseFields into NULL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    /// <summary>
    /// One instance represents one fund row at a time. The command, reader and transaction fields
    /// are reused by every database method, so calls on the same instance must not overlap.
    /// </summary>
    public class ClientFund
    {
        /// <summary>
        /// Used only by FetchData; InsertData reads its identity result through a local reader
        /// instead.
        /// </summary>
        SqlDataReader oReader;
        /// <summary>
        /// Must be assigned through Connection before any database method runs, because each one
        /// reads its State first and then reopens it.
        /// </summary>
        SqlConnection 	sqlConn;
        /// <summary>
        /// Holds the query text chosen by FetchGridData; no other method uses it.
        /// </summary>
        string 		strSQL;
        SqlCommand 	sqlComm;
        /// <summary>
        /// Holds the transaction of the most recent InsertData, UpdateData, UpdateShowSubFund or
        /// UpdateSubFund call. Only InsertData and the constructor reset it to null, which is why
        /// the update methods check its Connection before rolling back.
        /// </summary>
        SqlTransaction  sqlTran;
        /// <summary>
        /// Holds the message from the last caught error. No method clears it on success, so read it
        /// only after a false return.
        /// </summary>
        string 		strErrMsg;
        /// <summary>
        /// Key of the row. FetchData, the three update methods and DeleteClientFund select by it,
        /// InsertData overwrites it with the new identity value, and FetchGridData(true) uses it as
        /// the SubFundID filter.
        /// </summary>
        int intID;
		int intClientID;
		int intFundTypeID;
		string strFundName;
		string strSubFund;
		string strShowSubFund;
		double dblInitialSubcription;
		double dblAdditionalSubscrition;
		string strSedolCode;
		string strISINCode;
		string strBloombergTicker;
		int intVauationDeadline;
		int intRedemptionNoticePeriod;
		int intSuscriptionNoticePeriod;
		/// <summary>
		/// The three date fields use DateTime(1,1,1) as their no-value marker, which
		/// AddDateParameter sends as NULL.
		/// </summary>
		DateTime dtYearEndDate;
		DateTime dtYearEndFilling;
		DateTime dtInterimFilling;
		int intJurisdiction;
		int intLocation;
		/// <summary>
		/// Written into CreatedBy and LastChangedBy on insert and update; FetchData never reads it
		/// back.
		/// </summary>
		int intUserID;
        /// <summary>
        /// Only UpdateShowSubFund writes this value to the database, and FetchData does not load
        /// it.
        /// </summary>
        int intSubFundID;

        /// <summary>
        /// Resets every column field to 0, an empty string, 0.0 or DateTime(1,1,1). It leaves
        /// ErrorMsg, the connection, the command and the transaction untouched. The constructor
        /// calls it; calling it again clears a reused instance before loading or inserting another
        /// row.
        /// </summary>
        public void InitDatabaseFields()
        {
            int    iNothing    = 0;
			string strNothing = "";
			double dblNothing = 0.0;
			// Year 1 fails the Year > 1 test in AddDateParameter, so any date left at this value
			// is stored as NULL.
			DateTime dtNothing = new DateTime(1, 1, 1);

	        intID 				 = iNothing;
	        intClientID 		 = iNothing;
	        intFundTypeID 		 = iNothing;
	        strFundName 		 = strNothing;
	        strSubFund 			 = strNothing;
	        strShowSubFund 		 = strNothing;
	        dblInitialSubcription = dblNothing;
	        dblAdditionalSubscrition = dblNothing;
	        strSedolCode 		 = strNothing;
	        strISINCode 		 = strNothing;
	        strBloombergTicker 	 = strNothing;
	        intVauationDeadline  = iNothing;
	        intRedemptionNoticePeriod = iNothing;
	        intSuscriptionNoticePeriod = iNothing;
	        dtYearEndDate 		 = dtNothing;
	        dtYearEndFilling 	 = dtNothing;
	        dtInterimFilling 	 = dtNothing;
	        intJurisdiction 	 = iNothing;
	        intLocation 		 = iNothing;
	        intUserID 			 = iNothing;
	        intSubFundID 		 = iNothing;
        }

        //database fields...
        public int ID
        {
            get { return intID ; }
            set { intID = value; }
        }
        public int ClientID
        {
            get { return intClientID ; }
            set { intClientID = value; }
        }
        public int FundTypeID
        {
            get { return intFundTypeID ; }
            set { intFundTypeID = value; }
        }
        public string FundName
        {
            get { return strFundName ; }
            set { strFundName = value; }
        }
        public string SubFund
        {
            get { return strSubFund ; }
            set { strSubFund = value; }
        }
        public string ShowSubFund
        {
            get { return strShowSubFund ; }
            set { strShowSubFund = value; }
        }
        public double InitialSubcription
        {
            get { return dblInitialSubcription ; }
            set { dblInitialSubcription = value; }
        }
        public double AdditionalSubscrition
        {
            get { return dblAdditionalSubscrition ; }
            set { dblAdditionalSubscrition = value; }
        }
        public string SedolCode
        {
            get { return strSedolCode ; }
            set { strSedolCode = value; }
        }
        public string ISINCode
        {
            get { return strISINCode ; }
            set { strISINCode = value; }
        }
        public string BloombergTicker
        {
            get { return strBloombergTicker ; }
            set { strBloombergTicker = value; }
        }
        public int VauationDeadline
        {
            get { return intVauationDeadline ; }
            set { intVauationDeadline = value; }
        }
        public int RedemptionNoticePeriod
        {
            get { return intRedemptionNoticePeriod ; }
            set { intRedemptionNoticePeriod = value; }
        }
        public int SuscriptionNoticePeriod
        {
            get { return intSuscriptionNoticePeriod ; }
            set { intSuscriptionNoticePeriod = value; }
        }
        public DateTime YearEndDate
        {
            get { return dtYearEndDate ; }
            set { dtYearEndDate = value; }
        }
        public DateTime YearEndFilling
        {
            get { return dtYearEndFilling ; }
            set { dtYearEndFilling = value; }
        }
        public DateTime InterimFilling
        {
            get { return dtInterimFilling ; }
            set { dtInterimFilling = value; }
        }
        public int JurisdictionID
        {
            get { return intJurisdiction ; }
            set { intJurisdiction = value; }
        }
        public int LocationID
        {
            get { return intLocation ; }
            set { intLocation = value; }
        }
        public int UserID
        {
            get { return intUserID ; }
            set { intUserID = value; }
        }
        public int SubFundID
        {
            get { return intSubFundID ; }
            set { intSubFundID = value; }
        }
        public string ErrorMsg
        {
            get { return strErrMsg;}
            set { strErrMsg = value;}
        }

        /// <summary>
        /// The class never creates, opens-on-set or disposes this connection; the caller owns it
        /// and must assign it before any database call.
        /// </summary>
        public SqlConnection Connection
        {
            get { return sqlConn;}
            set { sqlConn = value;}
        }
        
        public ClientFund()
		{
            // Starting null means a first update call that fails before BeginTransaction finds no
            // transaction and skips Rollback.
            sqlTran = null;
            InitDatabaseFields();
		}

        #region DIFFERENT_TYPE_PARAMETERS
        //************************************************************
        //Use the followings to simplify the processing...
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.DateTime));
  			// Example: a YearEndDate left at DateTime(1,1,1) has Year 1, fails the test and is
  			// sent as DBNull, while DateTime.Now passes and is sent unchanged.
  			objCmd.Parameters[strParameterName].Value = dtValue.Year > 1 ? dtValue : System.Convert.DBNull ;
        }

        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            strValue.Trim();
            // Adds a Char parameter with no size set. An empty string is sent as an empty string,
            // not as NULL, unlike the date helper's treatment of its placeholder.
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Char));
            objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : "";
         }

        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
        {
            // Int and Float values are sent as given, so a property left at 0 is stored as 0, not
            // NULL.
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value =  iValue;
        }
        private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value =  dblValue;
        }
        #endregion

        #region SQL_INFO
        /// <summary>
        /// Loads the row whose key equals ID into the properties and returns true whether or not a
        /// row is found. If no row matches, every property keeps its previous value. Only
        /// SqlException is caught, so a conversion error while reading columns propagates to the
        /// caller.
        /// </summary>
        public bool FetchData()
		{
            try
            {
                // Closing first guarantees the Open below starts from a closed connection, since
                // SqlConnection.Open throws on an already open connection.
                if (sqlConn.State == System.Data.ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();

                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "SELECT * FROM ClientFund where ID=@ID";
				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = ID;

                oReader = sqlComm.ExecuteReader();
                if (oReader.Read())
                {
						// Only these columns are copied. ClientID, UserID and SubFundID keep
						// whatever the caller set before the call.
						FundName = oReader["FundName"].ToString();
				    	FundTypeID = Convert.ToInt32(oReader["FundTypeID"].ToString());
				    	SubFund = oReader["SubFund"].ToString();
				    	ShowSubFund = oReader["ShowSubFund"].ToString();
				    	InitialSubcription = Convert.ToDouble(oReader["InitialSubcription"].ToString());
				    	AdditionalSubscrition = Convert.ToDouble(oReader["AdditionalSubscrition"].ToString());
				    	SedolCode = oReader["SedolCode"].ToString();
				    	ISINCode = oReader["ISINCode"].ToString();
				    	BloombergTicker = oReader["BloombergTicker"].ToString();
				    	VauationDeadline = Convert.ToInt32(oReader["VauationDeadline"].ToString());
				    	RedemptionNoticePeriod = Convert.ToInt32(oReader["RedemptionNoticePeriod"].ToString());
				    	SuscriptionNoticePeriod = Convert.ToInt32(oReader["SuscriptionNoticePeriod"].ToString());
			    		// A NULL date reads as DBNull, whose ToString is empty, so the length
			    		// check skips it. The property then keeps its earlier value, for example
			    		// DateTime(1,1,1) after InitDatabaseFields.
			    		if (oReader["YearEndDate"].ToString().Length > 0)
			    		{
				    		YearEndDate = Convert.ToDateTime(oReader["YearEndDate"].ToString());
			    		}
			    		if (oReader["YearEndFilling"].ToString().Length > 0)
			    		{
				    		YearEndFilling = Convert.ToDateTime(oReader["YearEndFilling"].ToString());
			    		}
			    		if (oReader["InterimFilling"].ToString().Length > 0)
			    		{
				    		InterimFilling = Convert.ToDateTime(oReader["InterimFilling"].ToString());
			    		}
				    	JurisdictionID = Convert.ToInt32(oReader["JurisdictionID"].ToString());
				    	LocationID = Convert.ToInt32(oReader["LocationID"].ToString());
				}

				oReader.Close();
				sqlConn.Close();
				sqlComm.Dispose();
	
				return true;
            }
			catch ( System.Data.SqlClient.SqlException sqe)
            {
                ErrorMsg =  sqe.Message.ToString();
                sqlConn.Close();
                if (sqlComm != null)
                    sqlComm.Dispose();
				return false;
            }
            finally
            {
            }
		}

        /// <summary>
        /// Inserts the current properties as a new row inside a transaction. On success it sets ID
        /// to the identity value the database returns, so later UpdateData or DeleteClientFund
        /// calls target the new row. Both CreatedBy and LastChangedBy take UserID, and both
        /// timestamps take the local DateTime.Now.
        /// </summary>
        public bool InsertData()
        {
            SqlDataReader objReader = null;
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open)
                    sqlConn.Close();

                // Cleared before Open so that, if Open or BeginTransaction throws, the catch block
                // finds null and skips Rollback instead of rolling back an earlier call's
                // transaction.
                sqlTran = null;
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                // The trailing SELECT @@IDENTITY returns the identity generated by the INSERT as a
                // one-row result named ID, which is why this method uses ExecuteReader rather than
                // ExecuteNonQuery.
                sqlComm.CommandText = "INSERT INTO ClientFund(ClientID,FundTypeID,FundName,SubFund,ShowSubFund,InitialSubcription,AdditionalSubscrition, SedolCode,ISINCode,BloombergTicker,VauationDeadline,RedemptionNoticePeriod,SuscriptionNoticePeriod, YearEndDate,YearEndFilling,InterimFilling,JurisdictionID,LocationID, CreatedBy,CreatedOn,LastChangedBy,LastChangedOn) VALUES(@ClientID,@FundTypeID,@FundName,@SubFund,@ShowSubFund,@InitialSubcription,@AdditionalSubscrition, @SedolCode,@ISINCode,@BloombergTicker,@VauationDeadline,@RedemptionNoticePeriod,@SuscriptionNoticePeriod, @YearEndDate,@YearEndFilling,@InterimFilling,@JurisdictionID,@LocationID, @CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn) SELECT @@IDENTITY AS ID ";
				AddIntParameter(sqlComm, "@ClientID", ClientID);
				AddIntParameter(sqlComm, "@FundTypeID", FundTypeID);
				AddCharParameter(sqlComm, "@FundName", FundName);
				AddCharParameter(sqlComm, "@SubFund", SubFund);
				AddCharParameter(sqlComm, "@ShowSubFund", ShowSubFund);
				AddDblParameter(sqlComm, "@InitialSubcription", InitialSubcription);
				AddDblParameter(sqlComm, "@AdditionalSubscrition", AdditionalSubscrition);
				AddCharParameter(sqlComm, "@SedolCode", SedolCode);
				AddCharParameter(sqlComm, "@ISINCode", ISINCode);
				AddCharParameter(sqlComm, "@BloombergTicker", BloombergTicker);
				AddIntParameter(sqlComm, "@VauationDeadline", VauationDeadline);
				AddIntParameter(sqlComm, "@RedemptionNoticePeriod", RedemptionNoticePeriod);
				AddIntParameter(sqlComm, "@SuscriptionNoticePeriod", SuscriptionNoticePeriod);
				AddDateParameter(sqlComm, "@YearEndDate", YearEndDate);
				AddDateParameter(sqlComm, "@YearEndFilling", YearEndFilling);
				AddDateParameter(sqlComm, "@InterimFilling", InterimFilling);
				AddIntParameter(sqlComm, "@JurisdictionID", JurisdictionID);
				AddIntParameter(sqlComm, "@LocationID", LocationID);
				AddIntParameter(sqlComm, "@CreatedBy", UserID);
				AddDateParameter(sqlComm, "@CreatedOn", System.DateTime.Now);
				AddIntParameter(sqlComm, "@LastChangedBy", UserID);
				AddDateParameter(sqlComm, "@LastChangedOn", System.DateTime.Now);
                objReader = sqlComm.ExecuteReader();
                if (objReader.Read())
                {
                    ID = Convert.ToInt32(objReader["ID"]);
                }
                sqlComm.Parameters.Clear();
                // The reader must be closed before Commit, because ADO.NET does not let the
                // connection run another command while a data reader is open on it.
                objReader.Close();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                sqlTran.Dispose();
                return true;
            }
            catch ( System.Data.SqlClient.SqlException sqe)
            {
                ErrorMsg =  sqe.Message;
               // Rolling back discards the inserted row, so a false return leaves the table
               // unchanged by this call.
               if (sqlTran != null)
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
        /// Overwrites the row whose key is ID with the current property values in one transaction.
        /// The SET list leaves out ClientID and ShowSubFund, so this method never changes them;
        /// ShowSubFund changes only through UpdateShowSubFund. It returns true even if no row has
        /// that ID, because the affected-row count is not checked.
        /// </summary>
        public bool UpdateData()
        {
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();
                // sqlTran is not reset here. If Open throws, the field may still hold an earlier
                // call's finished transaction, which the check in the catch block accounts for.
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "UPDATE ClientFund Set FundTypeID=@FundTypeID,FundName=@FundName,SubFund=@SubFund,InitialSubcription=@InitialSubcription,AdditionalSubscrition=@AdditionalSubscrition, SedolCode=@SedolCode,ISINCode=@ISINCode,BloombergTicker=@BloombergTicker,VauationDeadline=@VauationDeadline,RedemptionNoticePeriod=@RedemptionNoticePeriod,SuscriptionNoticePeriod=@SuscriptionNoticePeriod, YearEndDate=@YearEndDate,YearEndFilling=@YearEndFilling,InterimFilling=@InterimFilling,JurisdictionID=@JurisdictionID,LocationID=@LocationID, LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn Where ID = @ID";
				AddIntParameter(sqlComm, "@ID", ID);
				AddIntParameter(sqlComm, "@ClientID", ClientID);
				AddIntParameter(sqlComm, "@FundTypeID", FundTypeID);
				AddCharParameter(sqlComm, "@FundName", FundName);
				AddCharParameter(sqlComm, "@SubFund", SubFund);
				AddCharParameter(sqlComm, "@ShowSubFund", ShowSubFund);
				AddDblParameter(sqlComm, "@InitialSubcription", InitialSubcription);
				AddDblParameter(sqlComm, "@AdditionalSubscrition", AdditionalSubscrition);
				AddCharParameter(sqlComm, "@SedolCode", SedolCode);
				AddCharParameter(sqlComm, "@ISINCode", ISINCode);
				AddCharParameter(sqlComm, "@BloombergTicker", BloombergTicker);
				AddIntParameter(sqlComm, "@VauationDeadline", VauationDeadline);
				AddIntParameter(sqlComm, "@RedemptionNoticePeriod", RedemptionNoticePeriod);
				AddIntParameter(sqlComm, "@SuscriptionNoticePeriod", SuscriptionNoticePeriod);
				AddDateParameter(sqlComm, "@YearEndDate", YearEndDate);
				AddDateParameter(sqlComm, "@YearEndFilling", YearEndFilling);
				AddDateParameter(sqlComm, "@InterimFilling", InterimFilling);
				AddIntParameter(sqlComm, "@JurisdictionID", JurisdictionID);
				AddIntParameter(sqlComm, "@LocationID", LocationID);
				// Only the last-changed columns are set to UserID and the current time; the
				// created parameters are added as on insert but the statement does not use them.
				AddIntParameter(sqlComm, "@CreatedBy", UserID);
				AddDateParameter(sqlComm, "@CreatedOn", System.DateTime.Now);
				AddIntParameter(sqlComm, "@LastChangedBy", UserID);
				AddDateParameter(sqlComm, "@LastChangedOn", System.DateTime.Now);
                sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
                sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();
	
				return true;

            }
			catch ( System.Data.SqlClient.SqlException sqe)
            {
                ErrorMsg =  sqe.Message.ToString();
                // A committed or rolled-back transaction has a null Connection, so this check
                // skips Rollback on a transaction this call did not start; calling Rollback on it
                // would throw inside the catch.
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
        /// Deletes the ClientFund row with key ID, then the ClientFundContact rows whose FundID
        /// equals ID. The two statements run on one reused command without a transaction, so each
        /// commits on its own. Unlike the other methods, it catches every exception and stores the
        /// full exception text, including the stack trace, in ErrorMsg.
        /// </summary>
        public bool DeleteClientFund()
		{
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();

				sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "DELETE FROM ClientFund WHERE ID = @ID";
				AddIntParameter(sqlComm, "@ID", ID);
    			sqlComm.ExecuteNonQuery();
				// Clearing before reuse means the second statement carries only @FundID rather
				// than both parameters.
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = "DELETE FROM ClientFundContact WHERE FundID = @FundID";
				AddIntParameter(sqlComm, "@FundID", ID);
    			sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
            }
			catch (System.Exception excep)
            {
                strErrMsg = excep.ToString();
				sqlConn.Close();
                if (sqlComm != null)
                    sqlComm.Dispose();
				return false;
            }
		}

        /// <summary>
        /// Writes only ShowSubFund and SubFundID for the row with key ID. FetchGridData(true) later
        /// lists rows whose ShowSubFund is exactly 'Yes' and whose SubFundID matches the ID it is
        /// given.
        /// </summary>
        public bool UpdateShowSubFund()
        {
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "UPDATE ClientFund Set ShowSubFund=@ShowSubFund,SubFundID=@SubFundID Where ID = @ID";
				AddIntParameter(sqlComm, "@ID", ID);
				AddCharParameter(sqlComm, "@ShowSubFund", ShowSubFund);
				AddIntParameter(sqlComm, "@SubFundID", SubFundID);
                sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
                sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();
	
				return true;

            }
			catch ( System.Data.SqlClient.SqlException sqe)
            {
                ErrorMsg =  sqe.Message.ToString();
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
        /// Writes only the SubFund text for the row with key ID, leaving every other column,
        /// including ShowSubFund and SubFundID, as stored.
        /// </summary>
        public bool UpdateSubFund()
        {
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "UPDATE ClientFund Set SubFund=@SubFund Where ID = @ID";
				AddIntParameter(sqlComm, "@ID", ID);
				AddCharParameter(sqlComm, "@SubFund", SubFund);
                sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
                sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();
	
				return true;

            }
			catch ( System.Data.SqlClient.SqlException sqe)
            {
                ErrorMsg =  sqe.Message.ToString();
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

        //returing Data Table...
        public DataTable FetchGridData(bool boolSubFund)
        {
            // Returns the client's funds, filtered by ClientID and joined to FundType, with the
            // type description exposed as a FundType column. The inner join drops funds whose
            // FundTypeID has no FundType row. On a SqlException, the table comes back empty or
            // partly filled and ErrorMsg holds the message. Errors from Open, which sits outside
            // the try, propagate to the caller.
            DataTable objTable = new DataTable();
            SqlDataAdapter objAdapter = new SqlDataAdapter();
            // The comparison is against the literal 'Yes', so any other stored ShowSubFund text,
            // including an empty string, excludes the row.
            if (boolSubFund)
                strSQL  = "SELECT CF.*,FT.Description as FundType FROM ClientFund CF INNER Join FundType FT on CF.FundTypeID=FT.ID where CF.ClientID=@ClientID and ShowSubFund='Yes' and SubFundID=@SubFundID ";
            else
                strSQL  = "SELECT CF.*,FT.Description as FundType FROM ClientFund CF INNER Join FundType FT on CF.FundTypeID=FT.ID where CF.ClientID=@ClientID ";

            if (sqlConn.State == System.Data.ConnectionState.Open)
                sqlConn.Close();

            // The adapter leaves an already open connection open after Fill, so the Close in the
            // finally block is what releases it.
            sqlConn.Open();
            objAdapter.SelectCommand = new SqlCommand(strSQL,sqlConn);
	        objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
            objAdapter.SelectCommand.Parameters["@ClientID"].Value  = ClientID;
            if (boolSubFund)
            {
	            objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@SubFundID", System.Data.SqlDbType.Int));
                // The SubFundID filter takes ID, not the SubFundID property, so the caller must
                // put the wanted key in ID before calling with true.
                objAdapter.SelectCommand.Parameters["@SubFundID"].Value  = ID;
            }

            try 
            {
                objAdapter.Fill(objTable);
            }
            catch(System.Data.SqlClient.SqlException sqe)
            {
                ErrorMsg = sqe.Message.ToString();
            }
            finally
            {
                sqlConn.Close();
                objAdapter.Dispose();
            }

            return objTable;
        }


		#endregion

    }
}
