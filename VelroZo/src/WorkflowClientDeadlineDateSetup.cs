/*
 * Records which workflow deadline dates apply to a client in table WorkflowClientDeadlineSetup.
 * The first InsertData overload adds a "No" row for each WorkflowType of the current country whose
 * EntityTypes list holds the given entity type. The second adds a "Yes" row with today's starting
 * date, or switches an existing row to "Yes". Both ask IsTransactionStatus first, so a row already
 * present is not inserted again. Connection must be set before any call, since every method uses
 * it or copies its connection string, and ClientID, CountryID and UserID come from the properties.
 */
using System;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace VelroZo
{
    /// <summary>
    /// This class is a data class for tables. It contains all the required fields
    /// from the table and code for automatic and customised data handling from
    /// data tables.
    /// </summary>
    /// 
    public class WorkflowClientDeadlineDateSetup
    {
        /// <summary>
        /// Reader shared by the first InsertData overload, GetCountryID, GetID and IsRecord; each
        /// of them replaces it with its own result set.
        /// </summary>
        private SqlDataReader oReader;
        /// <summary>
        /// Supplied through Connection; GetID, IsRecord and the first InsertData overload open and
        /// close this connection directly, while the other methods only copy its connection string
        /// into new connections.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Command reused by the first InsertData overload for every insert in its loop, and
        /// recreated by GetID and IsRecord for their queries.
        /// </summary>
        private SqlCommand sqlComm;
        /// <summary>
        /// Filled by GetCountryID, GetID and IsRecord when they catch a SqlException; the
        /// InsertData overloads show a message box instead.
        /// </summary>
        private string strErrMsg;

        /// <summary>
        /// GetID writes the ID it finds here, so a lookup overwrites any ID the caller had stored.
        /// </summary>
        private int intID;
        private int intClientID;
        private int intDateID;
        private string strApplicable;
        private int intUserID;
        /// <summary>
        /// Selects which WorkflowType rows the first InsertData overload reads, and is written into
        /// every row either overload inserts.
        /// </summary>
        private int intCountryID;

        /// <summary>
        /// Sets all the datafields of a class to their initial
        /// values.
        /// </summary>
        public void InitDatabaseFields()
        {
            //Initialise the table's fields here
            int IntDummy = 0;
            string strDummy = "";

            // Only the six row fields are reset; the connection, reader, command and ErrorMsg keep
            // their values.
            intID = IntDummy;
            intClientID = IntDummy;
            intDateID = IntDummy;
            strApplicable = strDummy;
            intUserID = IntDummy;
            intCountryID = IntDummy;
        }

        //------------------------Public Properties -------------------------
        public int ID
        { get { return intID; } set { intID = value; } }
        public int ClientID
        { get { return intClientID; } set { intClientID = value; } }
        public int DateID
        { get { return intDateID; } set { intDateID = value; } }
        public string Applicable
        { get { return strApplicable; } set { strApplicable = value; } }

        public int UserID
        { get { return intUserID; } set { intUserID = value; } }

        public string ErrorMsg
        { get { return strErrMsg; } set { strErrMsg = value; } }
        /// <summary>
        /// Must be assigned before any data method runs, because each one reads its
        /// ConnectionString or opens it.
        /// </summary>
        public SqlConnection Connection
        { get { return sqlConn; } set { sqlConn = value; } }
        public int CountryID
        { get { return intCountryID; } set { intCountryID = value; } }

        /// <summary>
        /// Adds a typed Int parameter and assigns its value through the collection's name indexer.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, Int32 iValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            strValue.Trim(); //Trim
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
            // A zero-length value is stored as an empty string; any other value is passed on as
            // given.
            objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : "");
        }

        /// <summary>
        /// Adds one "No" row for every matching WorkflowType ID the client does not already have;
        /// StaffID is stored as 0 and both timestamps use the current local time.
        /// </summary>
        public void InsertData(int IntEntityTypeID)
        {

            try
            {
                int intStaffID = 0;
                SqlConnection myconn = new SqlConnection(sqlConn.ConnectionString);
                myconn.Open();
                SqlCommand myCom = new SqlCommand();
                myCom.Connection = myconn;
                // The entity type is wrapped in commas so only a whole list entry matches: for 3
                // the pattern '%,3,%' matches ',1,3,5,' but not ',13,', and a list without its
                // outer commas will not match its first or last entry.
                string myComTxt = "SELECT ID FROM WorkflowType WHERE CountryID=@CountryID and EntityTypes like '%," + Convert.ToString(IntEntityTypeID) + ",%'";
                myCom.CommandText = myComTxt;
                myCom.Parameters.Add(new SqlParameter("@CountryID", SqlDbType.Int));
                myCom.Parameters["@CountryID"].Value = CountryID;
                // While this reader is open it keeps myconn busy, which is why the inserts below
                // run on the separate sqlConn connection.
                oReader = myCom.ExecuteReader();
                // sqlConn is closed first when open, because Open on an already open connection
                // throws.
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                while (oReader.Read())
                {
                    // The WorkflowType ID read here becomes the row's DateID.
                    int IntDDID = Convert.ToInt32(oReader["ID"]);
                    intStaffID = 0;
                    // IsTransactionStatus opens a further connection of its own for each ID
                    // checked; when it returns true the ID is skipped and the existing row is left
                    // unchanged.
                    if (!IsTransactionStatus(intClientID, IntDDID))
                    {

                        sqlComm.CommandText = "INSERT INTO WorkflowClientDeadlineSetup(ClientID,DateID,Applicable,CountryID,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,StaffID)" +
                            "VALUES(@ClientID,@DateID,@Applicable,@CountryID,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn,@StaffID) ";
                        sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@DateID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@Applicable", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@CountryID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));


                        sqlComm.Parameters["@ClientID"].Value = ClientID;
                        sqlComm.Parameters["@DateID"].Value = IntDDID;
                        // Rows created here start as not applicable; the three-argument overload
                        // is what marks a date "Yes".
                        sqlComm.Parameters["@Applicable"].Value = "No";
                        sqlComm.Parameters["@CountryID"].Value = intCountryID;
                        sqlComm.Parameters["@CreatedBy"].Value = UserID;
                        sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                        sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                        sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                        sqlComm.Parameters["@StaffID"].Value = intStaffID;


                        sqlComm.ExecuteNonQuery();

                        // Clearing lets the next loop pass add the same nine parameters again on
                        // the reused command.
                        sqlComm.Parameters.Clear();
                    }
                }

                myconn.Close();
                myCom.Dispose();
                oReader.Close();
                sqlConn.Close();

                sqlComm.Dispose();


            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }

        }
        /// <summary>
        /// Marks one date as applicable for the client: inserts a "Yes" row with StartingDate now
        /// and the given staff ID, or, if a row exists, sets StartingDate and Applicable on every
        /// row matching client and date. The intDateID parameter hides the field of that name, so
        /// the argument, not the DateID property, is used.
        /// </summary>
        public void InsertData(int IntEntityTypeID, int intDateID,int intStaffID)
        {

            try
            {

                SqlConnection myconn = new SqlConnection(sqlConn.ConnectionString);
                myconn.Open();
                SqlCommand myCom = new SqlCommand();
                myCom.Connection = myconn;
                    if (!IsTransactionStatus(intClientID, intDateID))
                    {

                        myCom.CommandText = "INSERT INTO WorkflowClientDeadlineSetup(ClientID,DateID,Applicable,CountryID,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,StartingDate,StaffID)" +
                            "VALUES(@ClientID,@DateID,@Applicable,@CountryID,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn,@StartingDate,@StaffID) ";
                        myCom.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                        myCom.Parameters.Add(new SqlParameter("@DateID", SqlDbType.Int));
                        myCom.Parameters.Add(new SqlParameter("@Applicable", SqlDbType.VarChar));
                        myCom.Parameters.Add(new SqlParameter("@CountryID", SqlDbType.Int));
                        myCom.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                        myCom.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                        myCom.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                        myCom.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                        myCom.Parameters.Add(new SqlParameter("@StartingDate", SqlDbType.DateTime));
                        myCom.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));


                        myCom.Parameters["@ClientID"].Value = ClientID;
                        myCom.Parameters["@DateID"].Value = intDateID;
                        myCom.Parameters["@Applicable"].Value = "Yes";
                        myCom.Parameters["@CountryID"].Value = intCountryID;
                        myCom.Parameters["@CreatedBy"].Value = UserID;
                        myCom.Parameters["@CreatedOn"].Value = DateTime.Now;
                        myCom.Parameters["@LastChangedBy"].Value = UserID;
                        myCom.Parameters["@LastChangedOn"].Value = DateTime.Now;
                        myCom.Parameters["@StartingDate"].Value = DateTime.Now;
                        myCom.Parameters["@StaffID"].Value = intStaffID;

                        myCom.ExecuteNonQuery();

                        myCom.Parameters.Clear();

                    }
                    else
                    {
                        // The update changes only StartingDate and Applicable; StaffID, CountryID
                        // and the created and changed columns keep their stored values.
                        myCom.CommandText = "Update WorkflowClientDeadlineSetup set StartingDate=@StartingDate,Applicable=@Applicable where ClientID=@ClientID and DateID=@DateID ";
                        myCom.Parameters.Add(new SqlParameter("@StartingDate", SqlDbType.DateTime));
                        myCom.Parameters["@StartingDate"].Value = DateTime.Now;
                        myCom.Parameters.Add(new SqlParameter("@Applicable", SqlDbType.VarChar));
                        myCom.Parameters["@Applicable"].Value = "Yes";
                        myCom.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                        myCom.Parameters["@ClientID"].Value = ClientID;
                        myCom.Parameters.Add(new SqlParameter("@DateID", SqlDbType.Int));
                        myCom.Parameters["@DateID"].Value = intDateID;
                        myCom.ExecuteNonQuery();

                        myCom.Parameters.Clear();
                    }

                myconn.Close();
                myCom.Dispose();
                

            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }

        }
        /// <returns>true or false</returns>

        private bool IsTransactionStatus(int intClientID, int intDateID)
        {
            // Returns true when at least one row for the client and date has an ID above 0; a row
            // whose ID cannot be converted is ignored rather than failing the check.
            bool bResult = false;
            SqlConnection myconn = new SqlConnection(sqlConn.ConnectionString);
            try
            {
                string strSQL = "";
                strSQL = "Select ID from WorkflowClientDeadlineSetup where ClientID=@ClientID and DateID=@DateID ";

                SqlCommand myCom = new SqlCommand();
                myCom.CommandText = strSQL;
                myCom.Connection = myconn;

                myCom.Connection.Open();
                myCom.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                myCom.Parameters["@ClientID"].Value = intClientID;
                myCom.Parameters.Add(new SqlParameter("@DateID", SqlDbType.Int));
                myCom.Parameters["@DateID"].Value = intDateID;
                SqlDataReader reader = null;

                reader = myCom.ExecuteReader();

                // ExecuteReader returns a reader or throws, so the return after this block is
                // reached only if this check fails.
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        try
                        {
                            if ((Convert.ToInt32(reader["ID"].ToString()))>0)
                            {
                                bResult = true;
                            }
                        }
                        catch 
                        {
                        }
                    }

                    reader.Close();
                    myconn.Close();

                    myconn.Dispose();

                    return bResult;
                }
            }
            catch (Exception ex)
            {
                // The message is shown and false returned, which sends both InsertData overloads
                // down their insert path.
                MessageBox.Show(ex.Message);

                myconn.Close();

                myconn.Dispose();

                return false;
            }


            return bResult;
        }

        /// <summary>
        /// This procedure to get Country ID. 
        /// </summary>
        /// <param name="boolPractice">boolPractice</param>
        private int GetCountryID(bool boolPractice)
        {
            // Returns the country of the practice settings address when boolPractice is true, or
            // of the current client's address otherwise; with several rows the last one read wins,
            // and 0 means no row. This local hides the field, so CountryID is not changed.
            int intCountryID = 0;

            SqlConnection myconn = new SqlConnection(sqlConn.ConnectionString);
            SqlCommand myCom = new SqlCommand();

            try
            {
                if (myconn.State == ConnectionState.Open) myconn.Close();
                myconn.Open();
                myCom.Connection = myconn;
                string strSQL = "";
                if (boolPractice)
                {
                    strSQL = "Select C.ID from Settings S ";
                    strSQL += "inner Join Address A on S.AddrID1=A.ID ";
                    strSQL += "inner Join Country C on C.ID=A.CountryID1 ";
                }
                else {
                    strSQL = "Select CO.ID from Client C ";
                    strSQL += "inner Join Address A on C.AddrID1=A.ID ";
                    strSQL += "inner Join Country CO on CO.ID=A.CountryID1 ";
                    strSQL += "Where C.ID=@ClientID ";
                }
                myCom.CommandText = strSQL;

                if (!boolPractice)
                {
                    myCom.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.VarChar));
                    myCom.Parameters["@ClientID"].Value = ClientID;
                }

                oReader = myCom.ExecuteReader();
                while (oReader.Read())
                {
                    try
                    {
                        intCountryID = Convert.ToInt32(oReader["ID"].ToString());

                    }
                    catch
                    {
                    }
                }
                oReader.Close();
                myconn.Close();
                myCom.Dispose();
            }
            catch (SqlException SQLex)
            {
                // The method still returns whatever ID was read before the failure, or 0 if none
                // was.
                ErrorMsg = SQLex.Message.ToString();
                myconn.Close();
                myCom.Dispose();
            }
            finally
            {
            }

            return intCountryID;
        }


        /// <summary>
        /// This procedure retrieves the id for the correponding description
        /// </summary>
        /// <returns>Returns the id of the matching record, or -1 on error.
        /// </returns>

        public int GetID(string strTableName, string strFieldName, string strFieldValue)
        {
            // Returns the ID of the first row whose field equals strFieldValue, 0 when nothing
            // matches, or -1 for a rejected name or a SqlException.
            oReader = null;
            // Table and field names cannot be passed as SQL parameters, so they are checked by
            // IsSafeIdentifier before being joined into the query text, while the value goes in as
            // @Description.
            if (!IsSafeIdentifier(strTableName) || !IsSafeIdentifier(strFieldName))
            {
                ErrorMsg = "Invalid table or field name.";
                return -1;
            }
            try
            {
                // Closing first lets Open succeed whether or not an earlier call left sqlConn
                // open.
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                string strSQL = "SELECT ID FROM " + strTableName + " WHERE " + strFieldName + " = @Description";
                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = strFieldValue;

                oReader = sqlComm.ExecuteReader();

                if (oReader != null)
                    if (oReader.Read())
                    {
                        // Only the first matching row is read, and its ID is stored in the ID
                        // property as well as returned.
                        ID = Convert.ToInt32(oReader["ID"].ToString());
                    }
                    else
                        ID = 0;

                oReader.Close();
                this.Connection.Close();
                sqlComm.Dispose();

                return ID;

            }
            catch (SqlException SQLex)
            {
                this.Connection.Close();
                if (sqlComm != null) sqlComm.Dispose();

                ErrorMsg = SQLex.Message;
                return -1;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Accepts a letter or underscore followed by letters, digits, underscores or dots:
        /// 'dbo.Client' and 'Client_Name' pass, while '1Client', 'Client Name', an empty string and
        /// null fail.
        /// </summary>
        private bool IsSafeIdentifier(string strName)
        {
            return !string.IsNullOrEmpty(strName) && Regex.IsMatch(strName, @"^[A-Za-z_][A-Za-z0-9_\.]*$");
        }

        /// <summary>
        /// Counts PeriodsDate rows flagged 'C' whose PracticeYearStart to PracticeYearEnd range
        /// contains the date, both ends included as BETWEEN does; returns -1 and sets ErrorMsg on a
        /// SqlException.
        /// </summary>
        public int IsRecord(DateTime dtCurrentDate)
        {
            int intCnt = 0;
            oReader = null;
            try
            {
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                string strSQL = "SELECT Count(ID) as CNT from PeriodsDate where YearFlag=@YearFlag and @dtCuDate between PracticeYearStart and PracticeYearEnd";
                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                sqlComm.Parameters["@YearFlag"].Value = 'C';
                sqlComm.Parameters.Add(new SqlParameter("@dtCuDate", SqlDbType.DateTime));
                sqlComm.Parameters["@dtCuDate"].Value = dtCurrentDate;


                oReader = sqlComm.ExecuteReader();

                if (oReader != null)
                    if (oReader.Read())
                    {
                        // A COUNT query without grouping always yields exactly one row, so this
                        // reads the count, 0 when no period matches.
                        intCnt = Convert.ToInt32(oReader["CNT"].ToString());
                    }

                oReader.Close();
                this.Connection.Close();
                sqlComm.Dispose();

                return intCnt;

            }
            catch (SqlException SQLex)
            {
                this.Connection.Close();
                if (sqlComm != null) sqlComm.Dispose();

                ErrorMsg = SQLex.Message;
                return -1;
            }
            finally
            {
            }
        }


    }

}
