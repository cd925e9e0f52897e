/*
 * Loads and saves per-report alert settings in the AlertManagerSettings table, keyed by Section.
 * It also records alert rows in AlertData and TimesheetAlertData, skipping rows already recorded.
 * A caller assigns the public sqlConn and sets Section and the other properties, then calls
 * FetchData to fill the fields or InsertData to write them back as an update-or-insert. The public
 * methods close the connection if it is open, open it, run parameterized SQL and close it again.
 * The two Insert...AlertData methods first call a private existence check that shares the same
 * connection and sqlComm field. Database errors are caught and become a false return after the
 * WinForms cursor is reset.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	/// <summary>
	/// Holds one AlertManagerSettings row in string fields that mirror the table columns, so Fetch
	/// and Insert move the same set of values in opposite directions.
	/// </summary>
	public class clsAlertManagerSettings
	{
		private SqlDataReader oReader;
		/// <summary>
		/// The caller must assign this before any database method; if it is left null, the first
		/// State check throws inside the try and the method returns false.
		/// </summary>
		public SqlConnection sqlConn;
		private String strSQL;
		/// <summary>
		/// Shared by the public methods and the existence checks, so a check called from an insert
		/// method replaces and disposes this command before the insert builds a fresh one.
		/// </summary>
		private SqlCommand  sqlComm ;
		private int intID;
		private string strSection;
		private string strPartner;
		private string strManager;
		private string strStaff;
		private string strEMail;
		private string strSMS;
		private string strFrequency;


		/// <summary>
		/// Per-role columns for partners and managers, saved by InsertData and loaded by FetchData
		/// alongside the general EMail, SMS and Frequency values.
		/// </summary>
		private string strEMailPartner;
		private string strSMSPartner;
		private string strFrequencyPartner;
		private string strEMailManager;
		private string strSMSManager;
		private string strFrequencyManager;

		private string strActive;
		private double dblBalance;
		private double dblCurrent;

        private string strExtraEmail;

	//***************************************
	private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			// The value is DBNull when dtValue has year 1, which is DateTime.MinValue and what
			// SetDateTimeValue returns on a failed conversion; for example 0001-01-01 is stored as
			// NULL, while any later date is stored as given.
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1 ? dtValue : Convert.DBNull);		
		}

		//***************************************
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			// A null strValue throws NullReferenceException here, before any parameter is added;
			// an empty string is bound as an empty string.
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Char));
			objCmd.Parameters[strParameterName].Value = (strValue.Length>0 ? strValue : "");
		}
		//***************************************
		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.NText));
			objCmd.Parameters[strParameterName].Value = (strValue.Length>0 ? strValue : "");
		}
		//*****************************************************************************
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = iValue;
		}

		//*****************************************************************************
		private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			// Float maps to a .NET double, so the value is stored without narrowing.
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}
		//***************************************
		//Set Data Object properties to blank
		//***************************************
		public void InitDatabaseFields()
		{
			// Clears the row fields, including Section, but not the bool flags or sqlConn, so one
			// instance can be reused for another Section after calling this.
			intID = 0 ;
			strSection = "";
			strPartner ="";
			strManager = "";
			strStaff ="";
			strEMail = "";
			strSMS = "";
			strFrequency ="";
			strActive ="";
			strEMailPartner = "";
			strSMSPartner = "";
			strFrequencyPartner = "";
			strEMailManager = "";
			strSMSManager = "";
			strFrequencyManager = "";
			strExtraEmail = "";
		}

        //Partner – can receive e-mail(Bool, a tick box),
        //SMS messages and the frequency that you want to be sent these messages

        //Manager – can receive e-mail(Bool, a tick box),
        //SMS messages and the frequency that you want to be sent these messages

        //Staff – can receive e-mail(Bool, a tick box)
        //, SMS messages and the frequency that you want to be sent these messages

        //Section is the Report name also Live or Don’t Alert can be seen in the  UI

        //Others – an extra e-mail box set to receive the alerts nullable

        bool boolPartner = false;
		/// <summary>
		/// Filled only by GetAlertDetails from the matching row's columns; each is true only when
		/// the column text, after trimming, is exactly "Yes".
		/// </summary>
		bool boolManager = false;
		bool boolStaff = false;
		bool boolEMail = false;
		bool boolSMS = false;
		bool boolFrequency = false;

		string strFilterType = "";
		string strFilterCC = "";
		int intCostCentreID  = 0;

		bool boolHasData = false;

		//***************************************
		//Insert Data into table:
		//***************************************
		public Boolean InsertData()
		{
			// Any exception, from opening the connection to running the SQL, is turned into a
			// false return.
			try
			{
				//open db connection
				if ( sqlConn.State == ConnectionState.Open ) sqlConn.Close();
				// Closing an open connection first means every call starts on a fresh open,
				// whatever state a previous method left it in.
				sqlConn.Open();

				//instantiate an ADO SqlCommand object
				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;

				//set up parameterized command text
                sqlComm.CommandText = "IF EXISTS (Select * from AlertManagerSettings where Section=@Section) " +
                                           " Begin Update AlertManagerSettings set  Partner=@Partner,Manager=@Manager,Staff=@Staff,EMail=@EMail,SMS=@SMS,Frequency=@Frequency,Active=@Active, " +
                                           " EMailPartner=@EMailPartner,SMSPartner=@SMSPartner,FrequencyPartner=@FrequencyPartner, " +
                                           " EMailManager=@EMailManager,SMSManager=@SMSManager,FrequencyManager=@FrequencyManager, " +
                                            " ExtraEmail=@ExtraEmail " +
                                           " where " +
                                           " Section=@Section " +
                                           " End ELSE" +
                                           "  INSERT INTO AlertManagerSettings (Section,Partner,Manager,Staff,EMail,SMS,Frequency,Active,EMailPartner,SMSPartner,FrequencyPartner,EMailManager,SMSManager,FrequencyManager,ExtraEmail) VALUES (@Section,@Partner,@Manager,@Staff,@EMail,@SMS,@Frequency,@Active,@EMailPartner,@SMSPartner,@FrequencyPartner,@EMailManager,@SMSManager,@FrequencyManager,@ExtraEmail) SELECT @@IDENTITY AS ID";


                //add the parameters

                AddCharParameter(sqlComm, "@Section", strSection.Trim());
				// Every member is trimmed before binding, so any of them left null throws here;
				// the constructor sets them all to empty strings.
				AddCharParameter(sqlComm, "@Partner", strPartner.Trim());
				// The role columns and flags are passed as text, exactly as set through the
				// properties, apart from trimming.
				AddCharParameter(sqlComm, "@Manager", strManager.Trim());
				AddCharParameter(sqlComm, "@Staff", strStaff.Trim());
				AddCharParameter(sqlComm, "@EMail", strEMail.Trim());
				AddCharParameter(sqlComm, "@SMS", strSMS.Trim());
				AddCharParameter(sqlComm, "@Frequency", strFrequency.Trim());
				AddCharParameter(sqlComm, "@Active", strActive.Trim());

                AddCharParameter(sqlComm, "@EMailPartner", strEMailPartner.Trim());
                AddCharParameter(sqlComm, "@SMSPartner", strSMSPartner.Trim());
                AddCharParameter(sqlComm, "@FrequencyPartner", strFrequencyPartner.Trim());
                AddCharParameter(sqlComm, "@EMailManager", strEMailManager.Trim());
                AddCharParameter(sqlComm, "@SMSManager", strSMSManager.Trim());
                AddCharParameter(sqlComm, "@FrequencyManager", strFrequencyManager.Trim());
                // The command runs with ExecuteNonQuery, so the ID selected after an insert is not
                // read back and intID stays unchanged.
                AddCharParameter(sqlComm, "@ExtraEmail", strExtraEmail);
                //execute the query
                sqlComm.ExecuteNonQuery();
				//clean up parameters
				sqlComm.Parameters.Clear();
				// On success the connection is closed before returning true; the catch path
				// returns false without this cleanup step.
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch(Exception)
			{
				Cursor.Current=Cursors.Default;
				return false;
			}
			finally
			{
			}
		}
		//***************************************
		// Fetch Data from db table AlertManagerSettings
		//***************************************
		public Boolean FetchData()
		{
			try
			{
				//open db connection
				if ( sqlConn.State == ConnectionState.Open ) sqlConn.Close();
				// Section must be set before this call, because it is the only filter on the
				// SELECT.
				sqlConn.Open();

				//instantiate an ADO SqlCommand object
				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;

				//set up parameterized command text
				strSQL = "SELECT * from AlertManagerSettings where Section=@Section "  ;

				// Bound as VarChar with the raw Section value, unlike InsertData, which trims
				// Section and binds it as Char.
				sqlComm.Parameters.Add(new SqlParameter("@Section" ,SqlDbType.VarChar));
				sqlComm.Parameters["@Section"].Value = Section;

				sqlComm.CommandText = strSQL;

				//execute the query
				oReader = sqlComm.ExecuteReader();

				//read data
				if (oReader.Read() )
				{
					// When no row matches, this block is skipped, every field keeps its previous
					// value and the method still returns true; for example, a new instance
					// fetching an unknown Section keeps all fields empty.
					strPartner = Convert.ToString(oReader["Partner"]).Trim();
					strManager = Convert.ToString(oReader["Manager"]).Trim();
					strStaff = Convert.ToString(oReader["Staff"]).Trim();
					strEMail = Convert.ToString(oReader["EMail"]).Trim();
					strSMS = Convert.ToString(oReader["SMS"]).Trim();
					strFrequency = Convert.ToString(oReader["Frequency"]).Trim();
					strActive = Convert.ToString(oReader["Active"]).Trim();

                    strEMailPartner = Convert.ToString(oReader["EMailPartner"]).Trim();
                    strSMSPartner = Convert.ToString(oReader["SMSPartner"]).Trim();
                    strFrequencyPartner = Convert.ToString(oReader["FrequencyPartner"]).Trim();
                    strEMailManager = Convert.ToString(oReader["EMailManager"]).Trim();
                    strSMSManager = Convert.ToString(oReader["SMSManager"]).Trim();
                    strFrequencyManager = Convert.ToString(oReader["FrequencyManager"]).Trim();
                    strExtraEmail = Convert.ToString(oReader["ExtraEmail"]).Trim();
				}

				//clean up
				oReader.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch(Exception)
			{
				Cursor.Current=Cursors.Default;
				return false;
			}
			finally
			{
			}
		}
		//***************************************
		// 
		//***************************************
		bool GetAlertDetails(String strSection)
		{
			bool Act = false;

			String strSQL = "Select * from AlertManagerSettings where Section=@Section";

			// Opens only when the connection is closed and does not close it at the end, so the
			// connection is left open after this method returns.
			if ( sqlConn.State == ConnectionState.Closed ) sqlConn.Open();

			SqlCommand objCommand = new SqlCommand(strSQL, sqlConn);
			objCommand.Parameters.AddWithValue("@Section", strSection);
			SqlDataReader objReader = null;
			objReader = objCommand.ExecuteReader();

			if (objReader.Read())
			{
				// The comparison is case-sensitive after trimming, so "Yes" gives true while
				// "yes", "Y" or an empty value gives false.
				if (objReader["Active"].ToString().Trim() == "Yes")
				{
					Act = true;
				}
				else
				{
					Act = false;
				}

				if (objReader["Partner"].ToString().Trim() == "Yes")
				{
					boolPartner = true;
				}
				else
				{
					boolPartner = false;
				}

				if (objReader["Manager"].ToString().Trim() == "Yes")
				{
					boolManager = true;
				}
				else
				{
					boolManager = false;
				}

				if (objReader["Staff"].ToString().Trim() == "Yes")
				{
					boolStaff = true;
				}
				else
				{
					boolStaff = false;
				}


				if (objReader["SMS"].ToString().Trim() == "Yes")
				{
					boolSMS = true;
				}
				else
				{
					boolSMS = false;
				}

				// If no row matches, none of these flags is assigned; they keep their earlier
				// values and the method returns false.
				if (objReader["Frequency"].ToString().Trim() == "Yes")
				{
					boolFrequency = true;
				}
				else
				{
					boolFrequency = false;
				}
			}
			objReader.Close();
			objReader = null;
			return Act;
		}

        //***************************************
        //***************************************
        public bool InsertFeesWIPAlertData(string strSec, int intClientID, DateTime dtDue, double dblAmt,string strSent)
        {
            try
            {

                bool boolIsData = false;
                // Returns true only when an AlertData row for this section and client already
                // holds exactly dblAmt; in that case nothing is written.
                boolIsData = IsDataExist(strSec, intClientID, dblAmt);

                // For example, a stored AmountDue of 150 and a dblAmt of 150 skip the write, while
                // a dblAmt of 200 updates the row's AmountDue and Sent. With no row, the check
                // compares against 0, so a dblAmt of 0 is treated as already present and no row is
                // inserted.
                if (boolIsData == false)
                {

                    if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                    sqlConn.Open();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;

                    // Updates the AlertData row for this section and client, or inserts one when
                    // none exists.
                    sqlComm.CommandText = "IF EXISTS (Select * from AlertData where Section=@Section and ClientID=@ClientID) " +
                                          " Update AlertData set  AmountDue=@AmountDue, Sent=@Sent where  Section=@Section and ClientID=@ClientID " +
                                          " ELSE INSERT INTO AlertData (Section,ClientID,AmountDue,Sent) VALUES (@Section,@ClientID,@AmountDue,@Sent) ";

                    // Section is trimmed and bound as Char, matching the way IsDataExist binds it,
                    // so both queries look up the same key.
                    AddCharParameter(sqlComm, "@Section", strSec.Trim());
                    AddIntParameter(sqlComm, "@ClientID", intClientID);
                    AddDblParameter(sqlComm, "@AmountDue", dblAmt);
                    AddCharParameter(sqlComm, "@Sent", strSent.Trim());

                    sqlComm.ExecuteNonQuery();
                    sqlComm.Parameters.Clear();
                    sqlConn.Close();
                    sqlComm.Dispose();
                }
                // Returns true both when a row was written and when the write was skipped; only an
                // exception gives false.
                return true;
            }
            catch (Exception)
            {
                Cursor.Current = Cursors.Default;
                return false;
            }
            finally
            {
            }
        }

		//***************************************
		//***************************************
		public Boolean InsertTimeSheetAlertData(int intStaffID, string strWkNo, double dblUnitEntered, double dblUnitOutstanding, string strSendTo)
		{
			try
			{
				bool boolIsData = false;
				// A row counts as existing only when WeekNo, StaffID, UnitEntered and SendTo all
				// match exactly, so a changed UnitEntered for the same week inserts another row.
				boolIsData = IsTimeDataExist(intStaffID, strWkNo, dblUnitEntered, strSendTo);

				if (boolIsData == false)
				{
					if ( sqlConn.State == ConnectionState.Open ) sqlConn.Close();
					sqlConn.Open();
					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
					// This is a plain insert with no update branch, so each distinct combination
					// of the four checked values adds its own row.
					sqlComm.CommandText = " Insert into TimesheetAlertData (WeekNo,StaffID,UnitEntered,UnitOutstanding,SendTo)  values (@WeekNo,@StaffID,@UnitEntered,@UnitOutstanding,@SendTo) "  ;

					AddCharParameter(sqlComm, "@SendTo", strSendTo.Trim());
					AddCharParameter(sqlComm, "@WeekNo", strWkNo.Trim());
					AddIntParameter(sqlComm, "@StaffID", intStaffID);
					AddDblParameter(sqlComm, "@UnitEntered", dblUnitEntered);
					AddDblParameter(sqlComm, "@UnitOutstanding", dblUnitOutstanding);

					sqlComm.ExecuteNonQuery();
					sqlComm.Parameters.Clear();
					sqlConn.Close();
					sqlComm.Dispose();

				}
				// The meaning of this return value differs from InsertFeesWIPAlertData. False
				// means a row was inserted, or the check or insert failed and was caught; true
				// means a matching row already existed and nothing was written.
				return boolIsData;
			}
			catch(Exception)
			{
				Cursor.Current=Cursors.Default;
				return false;
			}
			finally
			{
			}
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

		/// <summary>
		/// This is the key used by FetchData, InsertData and GetAlertDetails to select the row.
		/// </summary>
		public string Section
		{
			get
			{
				return strSection;
			}
			set
			{
				strSection = value;
			}
		}

		public string Partner
		{
			get
			{
				return strPartner;
			}
			set
			{
				strPartner = value;
			}
		}

		public string Manager
		{
			get
			{
				return strManager;
			}
			set
			{
				strManager = value;
			}
		}

		public string Staff
		{
			get
			{
				return strStaff;
			}
			set
			{
				strStaff = value;
			}
		}
		public string EMail
		{
			get
			{
				return strEMail;
			}
			set
			{
				strEMail = value;
			}
		}
		public string SMS
		{
			get
			{
				return strSMS;
			}
			set
			{
				strSMS = value;
			}
		}
		public string Frequency
		{
			get
			{
				return strFrequency;
			}
			set
			{
				strFrequency = value;
			}
		}
		/// <summary>
		/// This is stored as text; GetAlertDetails treats the row as active only when the column
		/// reads exactly "Yes" after trimming.
		/// </summary>
		public string Active
		{
			get
			{
				return strActive;
			}
			set
			{
				strActive = value;
			}
		}

		public bool ShowDraftBills = false;

		int intClientCurrencyID = 0;

        public string EMailPartner
        {
            get
            {
                return strEMailPartner;
            }
            set
            {
                strEMailPartner = value;
            }
        }
        public string SMSPartner
        {
            get
            {
                return strSMSPartner;
            }
            set
            {
                strSMSPartner = value;
            }
        }
        public string FrequencyPartner
        {
            get
            {
                return strFrequencyPartner;
            }
            set
            {
                strFrequencyPartner = value;
            }
        }

        public string EMailManager
        {
            get
            {
                return strEMailManager;
            }
            set
            {
                strEMailManager = value;
            }
        }
        public string SMSManager
        {
            get
            {
                return strSMSManager;
            }
            set
            {
                strSMSManager = value;
            }
        }
        public string FrequencyManager
        {
            get
            {
                return strFrequencyManager;
            }
            set
            {
                strFrequencyManager = value;
            }
        }
        /// <summary>
        /// This is the one value InsertData passes without trimming it first; FetchData trims it on
        /// load.
        /// </summary>
        public string ExtraEmail
        {
            get
            {
                return strExtraEmail;
            }
            set
            {
                strExtraEmail = value;
            }
        }

        //***************************************
        //Initialize Class & Class Variable
        //***************************************


        public clsAlertManagerSettings()
        {
            // This starts every string field as empty, which the Trim calls in InsertData depend
            // on.
            InitDatabaseFields();
        }

        //***************************************
        // Convert a value, returning a default on failure
        //***************************************
        private double SetDoubleValue(object Val)
        {
            double dblValue = 0;
            try
            {
                dblValue = Convert.ToDouble(Val);
            }
            catch
            {
            }
            return dblValue;
        }

        private int SetIntegerValue(object Val)
        {
            int intValue = 0;
            try
            {
                intValue = Convert.ToInt32(Val);
            }
            catch
            {
            }
            return intValue;
        }

        private DateTime SetDateTimeValue(object Val)
        {
            // Year 1 is the failure value, which AddDateParameter turns into a database NULL.
            DateTime dtValue = new DateTime(1, 1, 1);
            try
            {
                dtValue = Convert.ToDateTime(Val);
            }
            catch
            {
            }
            return dtValue;
        }

        //***************************************
        // Check whether the alert amount has already been recorded
        //***************************************
        private bool IsDataExist(string strSec, int intClientID, double dblAmt)
        {
            bool boolExists = false;
            SqlDataReader objReader = null;
            double dblAmountDue = 0;
            try
            {
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                // Only the first matching row is read; its AmountDue is the value compared against
                // dblAmt.
                sqlComm.CommandText = "Select * from AlertData where Section=@Section and ClientID=@ClientID";

                AddCharParameter(sqlComm, "@Section", strSec.Trim());
                AddIntParameter(sqlComm, "@ClientID", intClientID);

                objReader = sqlComm.ExecuteReader();
                if (objReader.Read())
                {
                    dblAmountDue = Convert.ToDouble(objReader["AmountDue"]);
                }
                // Exact double equality is used. For example, 99.99 stored as a SQL float and read
                // back matches 99.99, but an amount that differs in any digit is treated as new.
                if (dblAmt == dblAmountDue) boolExists = true;
            }
            catch
            {
                // If the error comes before ExecuteReader, objReader is still null.
                if (objReader != null) objReader.Close();
            }
            finally
            {
                sqlComm.Parameters.Clear();
                if (objReader != null) objReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
            }
            return boolExists;
        }

        //***************************************
        // Check whether the timesheet alert has already been recorded
        //***************************************
        private bool IsTimeDataExist(int intStaffID, string strWkNo, double dblUnitEntered, string strSendTo)
        {
            bool boolExists = false;
            SqlDataReader objReader = null;
            try
            {
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                // Matching on the floating-point UnitEntered column needs an exact equal value;
                // for example, 7.5 matches a stored 7.5.
                sqlComm.CommandText = "Select * from TimesheetAlertData where WeekNo=@WeekNo and StaffID=@StaffID and UnitEntered=@UnitEntered and SendTo = @SendTo";

                AddCharParameter(sqlComm, "@WeekNo", strWkNo.Trim());
                AddIntParameter(sqlComm, "@StaffID", intStaffID);
                AddDblParameter(sqlComm, "@UnitEntered", dblUnitEntered);
                AddCharParameter(sqlComm, "@SendTo", strSendTo.Trim());

                // Any row returned is enough; the column values are not read.
                objReader = sqlComm.ExecuteReader();
                if (objReader.Read())
                {
                    boolExists = true;
                }
            }
            catch
            {
            }
            finally
            {
                sqlComm.Parameters.Clear();
                // If opening the connection or the query fails, objReader is null here and is
                // not closed, so the caller gets false.
                if (objReader != null) objReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
            }
            return boolExists;
        }
    }
}
