/*
 * Keeps the deadline definitions of the DefineDeadlineDates table in a SQL Server database, one
 * row at a time, through the properties of a single instance, and seeds built-in deadline lists
 * per country. A caller sets Connection, then sets the properties (ID, descriptions, date-rule
 * fields, UserID and so on) before calling FetchData, InsertData, UpdateData or a delete method;
 * most methods open and close the shared connection themselves, catch SqlException, put its text
 * into ErrorMsg and return false or a default. InsertDeaultDeadlineDate picks lists by country,
 * fills records through SetDefaultDeadLineData, maps each entry's entity-type code to a
 * comma-wrapped EntityType ID list and then inserts or updates each row. Lookup helpers open their
 * own connections from sqlConn's connection string so their readers do not block the shared one.
 * The command, reader and transaction fields are shared and overwritten by every call, so one
 * instance serves one call at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

namespace VelroZo
{
    /// <summary>
    /// Summary description for DefineDeadlineDates.
    /// </summary>
    public class DefineDeadlineDates
    {
        /// <summary>
        /// Shared reader field. FetchData, UpdateClientDeadlineSetupData, GetEntityTypesID,
        /// GetPracticeCountry, IsMultipleCountryExist and GetID(table, field, value) each assign
        /// it, so a reader opened by one of these is replaced by the next of them that runs.
        /// </summary>
        private SqlDataReader oReader;
        /// <summary>
        /// Must be set through Connection before any database method runs. The helpers that build
        /// their own connections copy its ConnectionString, so a null here ends every method with a
        /// NullReferenceException, which none of the SqlException handlers catch.
        /// </summary>
        private SqlConnection sqlConn;
        private string strSQL;
        /// <summary>
        /// Reassigned by almost every method and also by PracticeYearEnd and PracticeYearStart, so
        /// it only ever refers to the command of the latest call.
        /// </summary>
        private SqlCommand sqlComm;
        /// <summary>
        /// Keeps the last transaction after commit or rollback; its Connection property is null
        /// once that transaction has completed, which the catch blocks test before calling
        /// Rollback.
        /// </summary>
        private SqlTransaction sqlTran;
        /// <summary>
        /// Holds the text of the last failure. No successful call clears it, so after a true return
        /// it can still hold the message of an earlier failure.
        /// </summary>
        private string strErrMsg;

        //Create the record set
        public class RecordDefineDeadLine
        {
            /// <summary>
            /// One entry of a built-in deadline list. Entries are built only through the positional
            /// constructor in SetDefaultDeadLineData and read back field by field in
            /// InsertDeaultDeadlineDate, which copies them into the outer class's properties before
            /// writing each row.
            /// </summary>
            private string strDescriptionDate = "";
            private string strShortDescription = "";
            private string strUnderGroup = "";
            /// <summary>
            /// In the built-in lists this is "Fixed", "Variable" or "Recurring"; Fixed entries fill
            /// FixedDDMM, Variable entries fill the Var fields, and Recurring entries fill
            /// RecFirstDDMM and RecFrequency, leaving the other groups empty or zero.
            /// </summary>
            private string strTypeOfDate = "";
            /// <summary>
            /// Day then month as "dd/MM", for example "31/05". The "FYS" entry carries an empty
            /// string here, and InsertDeaultDeadlineDate replaces it with the practice year start
            /// before inserting.
            /// </summary>
            private string strFixedDDMM = "";
            /// <summary>
            /// Travels together with VarDDMMWK, VarBeforeAfter and DateStatus, as in 14, "Days",
            /// "After" with "Annual Return Date" for the Confirmation Statement entry, or 9,
            /// "Months", "After" with "Year-End Date" for Corporation Tax Payable.
            /// </summary>
            private int intVarNo;
            private string strVarDDMMWK = "";
            private string strVarBeforeAfter = "";
            private string strRecFirstDDMM = "";
            private string strRecFrequency = "";
            /// <summary>
            /// Holds a group code such as "All", "Companies", "CCL", "AEI" or "ISS", not IDs;
            /// GetEntityTypesID turns the code into a comma-wrapped list of EntityType IDs when the
            /// row is written.
            /// </summary>
            private string strEntityType = "";
            /// <summary>
            /// Set to the ID found in the Country table for the block that built the entry; 0 only
            /// if a record were built without a looked-up country.
            /// </summary>
            private int intCountryID = 0;
            private string strDateStatus = "";

            public string DescriptionDate
            {
                get { return (strDescriptionDate); }
                set { strDescriptionDate = value; }
            }
            public string ShortDescription
            {
                get { return (strShortDescription); }
                set { strShortDescription = value; }
            }
            public string UnderGroup
            {
                get { return (strUnderGroup); }
                set { strUnderGroup = value; }
            }
            public string TypeOfDate
            {
                get { return (strTypeOfDate); }
                set { strTypeOfDate = value; }
            }
            public string FixedDDMM
            {
                get { return (strFixedDDMM); }
                set { strFixedDDMM = value; }
            }
            public int VarNo
            {
                get { return (intVarNo); }
                set { intVarNo = value; }
            }
            public string VarDDMMWK
            {
                get { return (strVarDDMMWK); }
                set { strVarDDMMWK = value; }
            }
            public string VarBeforeAfter
            {
                get { return (strVarBeforeAfter); }
                set { strVarBeforeAfter = value; }
            }
            public string RecFirstDDMM
            {
                get { return (strRecFirstDDMM); }
                set { strRecFirstDDMM = value; }
            }
            public string RecFrequency
            {
                get { return (strRecFrequency); }
                set { strRecFrequency = value; }
            }
            public string EntityType
            {
                get { return (strEntityType); }
                set { strEntityType = value; }
            }
            public int CountryID
            {
                get { return (intCountryID); }
                set { intCountryID = value; }
            }
            public string DateStatus
            {
                get { return (strDateStatus); }
                set { strDateStatus = value; }
            }
            
            //Constructor 
            public RecordDefineDeadLine(string strDescriptionDate, string strShortDescription, string strUnderGroup,
                string strTypeOfDate, string strFixedDDMM, int intVarNo, string strVarDDMMWK, string strVarBeforeAfter,
                string strRecFirstDDMM, string strRecFrequency, string strEntityType, int intCountryID, string strDateStatus)
            {
                // Arguments are taken purely by position. Eleven of the thirteen parameters are
                // strings, so swapping two neighbouring string arguments in a call still compiles
                // and stores the values in the wrong columns.
                this.DescriptionDate = strDescriptionDate;
                this.ShortDescription = strShortDescription;
                this.UnderGroup = strUnderGroup;
                this.TypeOfDate = strTypeOfDate;
                this.FixedDDMM = strFixedDDMM;
                this.VarNo = intVarNo;
                this.VarDDMMWK = strVarDDMMWK;
                this.VarBeforeAfter = strVarBeforeAfter;
                this.RecFirstDDMM = strRecFirstDDMM;
                this.RecFrequency = strRecFrequency;
                this.EntityType = strEntityType;
                this.CountryID = intCountryID;
                this.DateStatus = strDateStatus;
            }
        }

        /// <summary>
        /// Filled by SetDefaultDeadLineData and read by the loop in InsertDeaultDeadlineDate. Its
        /// length must equal intRecCnt and every slot must be filled before that loop runs, because
        /// the loop reads each index from 0 to intRecCnt - 1.
        /// </summary>
        public RecordDefineDeadLine[] records;
        /// <summary>
        /// strPracYearEnd and strPracYearStart hold "dd/MM" text built by PracticeYearEnd and
        /// PracticeYearStart; strDate and strMonth are scratch fields shared by both of those
        /// methods.
        /// </summary>
        string strPracYearEnd, strPracYearStart, strDate, strMonth;

        //Create the variables to hold the database table values
        private string strFieldType;//For system generated dates
        /// <summary>
        /// ID of the current deadline row. The caller sets it before FetchData, UpdateData and the
        /// delete methods; InsertData overwrites it with the new identity, and GetID(table, field,
        /// value) overwrites it with whatever it finds.
        /// </summary>
        private int intID;
        private string strDescriptionDate;
        private string strShortDescription;
        /// <summary>
        /// Holds two forms: after FetchData it is the stored comma-wrapped ID list such as ",3,7,",
        /// while before InsertData it may be a group code that InsertData maps through
        /// GetEntityTypesID.
        /// </summary>
        private string strEntityTypes;
        private string strUnderGroup;
        private string strTypeOfDate;
        private string strFixedDDMM;
        private int intVarNo;
        private string strVarDDMMWK;
        private string strBeforeAfter;
        private string strVarDateStatus;
        private string strFirstDDMM;
        private string strRecFrequency;
        private string strGenerate;
        private int intUserID;
        private int intCountryID;
        private int intStaffID;
        private double dblDuration;

        /// <summary>
        /// Resets every property field to an empty string or zero. intID, strErrMsg, sqlConn and
        /// records are not touched, so the current ID and the last error survive a reset.
        /// </summary>
        public void InitDatabaseFields()
        {
            // One empty value of each type is assigned to every field below, so no string property
            // starts out null; AddCharParameter relies on that.
            int intTmp = 0;
            string strTmp = "";
            double dblTmp = 0;

            strDescriptionDate = strTmp;
            strShortDescription = strTmp;
            strUnderGroup = strTmp;
            strEntityTypes = strTmp;
            strTypeOfDate = strTmp;
            strFixedDDMM = strTmp;
            intVarNo = intTmp;
            strVarDDMMWK = strTmp;
            strBeforeAfter = strTmp;
            strVarDateStatus = strTmp;
            strFirstDDMM = strTmp;
            strRecFrequency = strTmp;
            strGenerate = strTmp;
            // UserID is among the cleared fields, so rows written by InsertDeaultDeadlineDate,
            // which calls this first, carry 0 in CreatedBy and LastChangedBy.
            intUserID = intTmp;
            intCountryID = intTmp;
            strFieldType = strTmp;
            intStaffID = intTmp;
            dblDuration = dblTmp;
        }

        /// <summary>
        /// Only the first array size used by the constructor; InsertDeaultDeadlineDate replaces it
        /// with the total count of the lists it chooses and reallocates records to match.
        /// </summary>
        private int intRecCnt = 43;
        //Set the page parameters
        private DateTime DtPracYearStart = Convert.ToDateTime(null);
        /// <summary>
        /// Convert.ToDateTime(null) yields DateTime.MinValue, so if PeriodsDate has no matching row
        /// on the first read, the derived "dd/MM" text is "01/01". A later read with no row keeps
        /// whatever an earlier read stored here.
        /// </summary>
        private DateTime DtPracYearEnd = Convert.ToDateTime(null);

        //Start core functions
        public DefineDeadlineDates()
        {
            // Clearing the fields first means every string property is "" rather than null, which
            // AddCharParameter needs; records then gets its initial 43 slots, all null until
            // SetDefaultDeadLineData fills them.
            InitDatabaseFields();
            records = new RecordDefineDeadLine[intRecCnt];
        }

        //Start Get/Set methods
        public int ID
        {
            //Get the variable value
            get { return (intID); }
            //Set the variable value
            set { intID = value; }
        }

        public string DescriptionDate
        {
            //Get the variable value
            get { return (strDescriptionDate); }
            //Set the variable value
            set { strDescriptionDate = value; }
        }
        public string ShortDescription
        {
            //Get the variable value
            get { return (strShortDescription); }
            //Set the variable value
            set { strShortDescription = value; }
        }
        /// <summary>
        /// Reads and writes the UnderGroup column; DeleteGroup uses it as the only filter.
        /// </summary>
        public string Group
        {
            //Get the variable value
            get { return (strUnderGroup); }
            //Set the variable value
            set { strUnderGroup = value; }
        }
        /// <summary>
        /// Mapped through GetEntityTypesID in InsertData and UpdateEntity, but written unchanged by
        /// UpdateData.
        /// </summary>
        public string EntityTypes
        {
            //Get the variable value
            get { return (strEntityTypes); }
            //Set the variable value
            set { strEntityTypes = value; }
        }
        public string TypeOfDate
        {
            //Get the variable value
            get { return (strTypeOfDate); }
            //Set the variable value
            set { strTypeOfDate = value; }
        }
        public string FixedDDMM
        {
            //Get the variable value
            get { return (strFixedDDMM); }
            //Set the variable value
            set { strFixedDDMM = value; }
        }
        public int VarNo
        {
            //Get the variable value
            get { return (intVarNo); }
            //Set the variable value
            set { intVarNo = value; }
        }
        public string VarDDMMWK
        {
            //Get the variable value
            get { return (strVarDDMMWK); }
            //Set the variable value
            set { strVarDDMMWK = value; }
        }
        /// <summary>
        /// Backs the Var_Before_After column.
        /// </summary>
        public string VarBeforeAfter
        {
            //Get the variable value
            get { return (strBeforeAfter); }
            //Set the variable value
            set { strBeforeAfter = value; }
        }
        /// <summary>
        /// Backs the Var_DateStatus column; the matching field of RecordDefineDeadLine is named
        /// DateStatus.
        /// </summary>
        public string VarDateStatus
        {
            //Get the variable value
            get { return (strVarDateStatus); }
            //Set the variable value
            set { strVarDateStatus = value; }
        }
        /// <summary>
        /// Backs the Rec_First_DD_MM column, the first occurrence of a recurring deadline in
        /// "dd/MM" form.
        /// </summary>
        public string RecFirstDDMM
        {
            //Get the variable value
            get { return (strFirstDDMM); }
            //Set the variable value
            set { strFirstDDMM = value; }
        }
        public string RecFrequency
        {
            //Get the variable value
            get { return (strRecFrequency); }
            //Set the variable value
            set { strRecFrequency = value; }
        }
        /// <summary>
        /// Written into CreatedBy on insert and into LastChangedBy on insert and every update,
        /// including the status rows added by InsertStatusData.
        /// </summary>
        public int UserID
        {
            //Get the variable value
            get { return (intUserID); }
            //Set the variable value
            set { intUserID = value; }
        }
        public int CountryID
        {
            //Get the variable value
            get { return (intCountryID); }
            //Set the variable value
            set { intCountryID = value; }
        }
        /// <summary>
        /// Written only by InsertData, never by UpdateData. InsertDeaultDeadlineDate sets it to
        /// "System", and UpdateEntity filters on it.
        /// </summary>
        public string FieldType
        {
            //Get the variable value
            get { return (strFieldType); }
            //Set the variable value
            set { strFieldType = value; }
        }
        public int StaffID
        {
            //Get the variable value
            get { return (intStaffID); }
            //Set the variable value
            set { intStaffID = value; }
        }
        /// <summary>
        /// Sent as a SQL float through AddDblParameter; FetchData reads it back through its string
        /// form.
        /// </summary>
        public double Duration
        {
            //Get the variable value
            get { return (dblDuration); }
            //Set the variable value
            set { dblDuration = value; }
        }
        /// <summary>
        /// Backs the GenerateOnce column.
        /// </summary>
        public string GenerateOnce
        {
            //Get the variable value
            get { return (strGenerate); }
            //Set the variable value
            set { strGenerate = value; }
        }
        /// <summary>
        /// Set by the catch blocks of most methods and by GetID(table, field, value) when it
        /// rejects a name.
        /// </summary>
        public string ErrorMsg
        {
            //Get the variable value
            get { return (strErrMsg); }
            //Set the variable value
            set { strErrMsg = value; }
        }
        /// <summary>
        /// Besides running the commands, this connection is the source of the connection string for
        /// every temporary connection the lookup helpers open.
        /// </summary>
        public SqlConnection Connection
        {
            //Get the variable value
            get { return (sqlConn); }
            //Set the variable value
            set { sqlConn = value; }
        }

        //Support functions
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
        {
            // Adding and then looking the parameter up by name means that a name already on objCmd
            // would leave two parameters of that name, so callers clear Parameters before reusing
            // a command, as DeleteDetail does before adding @ID again.
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }

        /// <summary>
        /// strValue must not be null, because its Trim and Length members are called. An empty
        /// string is sent as an empty value, not as DBNull, so the column receives '' rather than
        /// NULL.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            strValue.Trim();
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
            objCmd.Parameters[strParameterName].Value = (strValue.Length > 0) ? strValue : "";
        }

        /// <summary>
        /// SqlDbType.Float maps to a .NET double, so Duration travels without conversion.
        /// </summary>
        private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value = dblValue;
        }

        //This method get all the records from the database
        public DataTable FetchGridData(int intCountryID)
        {            
            // Returns the grid columns only; EntityTypes, Var_DateStatus, StaffID, Duration and
            // GenerateOnce are not selected, so a row from this table cannot fill the class for an
            // update on its own.
            DataTable DS=new DataTable();
            SqlDataAdapter DC=new SqlDataAdapter();
            strSQL = "SELECT ID," +
                "DescriptionDate," +
                "ShortDescription," +
                "UnderGroup," +
                "TypeOfDate," +
                "Fixed_DD_MM," +
                "Var_No," +
                "Var_DD_MM_WK," +
                "Var_Before_After, " +
                "Rec_First_DD_MM," +
                "Rec_Frequency " +
                "FROM DefineDeadlineDates where CountryID=@CountryID ";
            // Fill opens a closed connection itself and closes it again afterwards, but leaves an
            // already open one open; closing first makes the connection end closed either way.
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            //Create the data-set
            DC.SelectCommand = new SqlCommand(strSQL, sqlConn);
            DC.SelectCommand.Parameters.Add(new SqlParameter("@CountryID", SqlDbType.Int));
            DC.SelectCommand.Parameters["@CountryID"].Value = intCountryID;
            // On a SqlException the table comes back empty or partly filled and only ErrorMsg
            // shows that anything went wrong.
            try
            {
                DC.Fill(DS);
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg =objDAExc.Message.ToString();
            }
            finally
            {
                sqlConn.Close();
                DC.Dispose();
            }
            return (DS);
        }

        //This function fetches one particular deadline into the class
        public bool FetchData()
        {
            try
            {
                //Open the database                
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                // The connection is closed and reopened on each call, so a reader or transaction
                // left on it by earlier code does not stay attached.
                sqlConn.Open();

                //Set the query -- select the deadline dates based on ID
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "SELECT DescriptionDate,ShortDescription,UnderGroup,EntityTypes,TypeOfDate," +
                                      "Fixed_DD_MM,Var_No,Var_DD_MM_WK,Var_Before_After,Var_DateStatus,Rec_First_DD_MM, Rec_Frequency,GenerateOnce ,StaffID,CountryID,Duration " +
                                      "FROM DefineDeadlineDates where ID=@ID ";

                // ID must be set before the call; it is the only filter of the query.
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = ID;

                //Read the row from the table
                oReader = sqlComm.ExecuteReader();
                // When no row matches, every property keeps its previous value and the method
                // still returns true, so a missing row cannot be told apart from a found one by
                // the return value.
                if (oReader.Read())
                {
                    //Set the data to the fields                
                    DescriptionDate = oReader["DescriptionDate"].ToString();
                    ShortDescription = oReader["ShortDescription"].ToString();
                    Group = oReader["UnderGroup"].ToString();
                    EntityTypes = oReader["EntityTypes"].ToString();
                    TypeOfDate = oReader["TypeOfDate"].ToString();
                    FixedDDMM = oReader["Fixed_DD_MM"].ToString();
                    // Var_No, CountryID and Duration are converted through their string form, so
                    // these columns need values: a NULL becomes "" and Convert throws a
                    // FormatException, which the SqlException handler below does not catch.
                    VarNo = Convert.ToInt32(oReader["Var_No"].ToString());
                    VarDDMMWK = oReader["Var_DD_MM_WK"].ToString();
                    VarBeforeAfter = oReader["Var_Before_After"].ToString();
                    VarDateStatus = oReader["Var_DateStatus"].ToString();
                    RecFirstDDMM = oReader["Rec_First_DD_MM"].ToString();
                    RecFrequency = oReader["Rec_Frequency"].ToString();
                    GenerateOnce = oReader["GenerateOnce"].ToString();
                    // StaffID is the only column checked for NULL; a NULL leaves StaffID at its
                    // previous value, which is 0 after InitDatabaseFields.
                    if (oReader["StaffID"] != DBNull.Value)
                    StaffID = Convert.ToInt32(oReader["StaffID"].ToString());
                    CountryID = Convert.ToInt32(oReader["CountryID"].ToString());
                    Duration = Convert.ToDouble(oReader["Duration"].ToString());
                }
                // The reader is closed before the connection, and the command is disposed last.
                oReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException objDAExc)
            {
                // Reached only by SqlException; the reader is not closed here, but closing the
                // connection ends it.
                ErrorMsg = objDAExc.Message.ToString();
                sqlConn.Close();
                sqlComm.Dispose();
                return false;
            }
            finally { }
        }

        //This function saves a new deadline date to the database
        public bool InsertData()
        {
            try
            {
                // Declared inside the try, so the catch block cannot close it; closing sqlConn
                // there ends it instead.
                SqlDataReader oRead = null;
                //Open the database
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                // BeginTransaction needs an open connection, so the close-and-reopen step comes
                // first.
                sqlConn.Open();
                //Begin the transaction
                sqlTran = sqlConn.BeginTransaction();

                //Insert the deadline date                
                sqlComm = new SqlCommand();
                // SqlClient requires every command on a connection with a pending transaction to
                // carry that transaction; without this line ExecuteReader throws an
                // InvalidOperationException.
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                // The batch ends with SELECT @@IDENTITY, which returns the identity value just
                // generated on this connection as a one-row result, so ExecuteReader is used
                // instead of ExecuteNonQuery.
                sqlComm.CommandText = "INSERT INTO DefineDeadlineDates(DescriptionDate,ShortDescription,UnderGroup,EntityTypes,TypeOfDate," +
                                      "Fixed_DD_MM,Var_NO,Var_DD_MM_WK,Var_Before_After,Rec_First_DD_MM,Rec_Frequency,CountryID,FieldType," +
                                      "StaffID,Var_DateStatus,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,Duration,GenerateOnce) " +
                                      "VALUES(@DescriptionDate,@ShortDescription,@UnderGroup,@EntityTypes,@TypeOfDate," +
                                      "@Fixed_DD_MM,@Var_NO,@Var_DD_MM_WK,@Var_Before_After,@Rec_First_DD_MM,@Rec_Frequency," +
                                      "@CountryID,@FieldType,@StaffID,@Var_DateStatus,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn,@Duration,@GenerateOnce) SELECT @@IDENTITY AS ID";

                AddCharParameter(sqlComm, "@DescriptionDate", DescriptionDate);
                AddCharParameter(sqlComm, "@ShortDescription", ShortDescription);
                AddCharParameter(sqlComm, "@UnderGroup", Group);
                // A bare "," is stored as an empty string. Any other value goes through
                // GetEntityTypesID, which runs on its own connection outside sqlTran; for example
                // the code "Companies" becomes the IDs of two company descriptions, such as
                // ",2,5,", and a stored list ",3,x,7," becomes ",3,7,".
                if (EntityTypes==",")
                  AddCharParameter(sqlComm, "@EntityTypes", "");
                else
                  AddCharParameter(sqlComm, "@EntityTypes", GetEntityTypesID(EntityTypes));
                  
                AddCharParameter(sqlComm, "@TypeOfDate", TypeOfDate);
                AddCharParameter(sqlComm, "@Fixed_DD_MM", FixedDDMM);
                AddIntParameter(sqlComm, "@Var_NO", VarNo);
                AddCharParameter(sqlComm, "@Var_DD_MM_WK", VarDDMMWK);
                AddCharParameter(sqlComm, "@Var_Before_After", VarBeforeAfter);
                AddCharParameter(sqlComm, "@Rec_First_DD_MM", RecFirstDDMM);
                AddCharParameter(sqlComm, "@Rec_Frequency", RecFrequency);
                AddIntParameter(sqlComm, "@CountryID", CountryID);
                AddCharParameter(sqlComm, "@FieldType", FieldType);
                AddIntParameter(sqlComm, "@StaffID", StaffID);
                AddDblParameter(sqlComm, "@Duration", Duration);             
                AddCharParameter(sqlComm, "@GenerateOnce", GenerateOnce);
                AddCharParameter(sqlComm, "@Var_DateStatus", VarDateStatus);
                //Add the User trail components
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                //Execute
                oRead = sqlComm.ExecuteReader();
                // If the batch returns no row, ID keeps its previous value while the method still
                // returns true.
                if (oRead.Read())
                {
                    ID = Convert.ToInt32(oRead["ID"]);
                }
                sqlComm.Parameters.Clear();
                // The reader must be closed before Commit, since SqlClient refuses to commit while
                // a reader is open on the connection.
                oRead.Close();

                //Commit the transaction
                sqlTran.Commit();

                //Close the transaction and disconnect from the database
                sqlConn.Close();
                sqlComm.Dispose();
                sqlTran.Dispose();
                return true;
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message;
                // The check on Connection skips rollback when sqlTran still holds a completed
                // transaction from an earlier call, which happens if the failure comes before
                // BeginTransaction, for example in Open.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                // Only SqlException is handled; a null string property makes AddCharParameter
                // throw a NullReferenceException, which passes through with the connection left
                // open.
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }

            finally
            {

            }
        }

        //This function updates a deadline date record
        public bool UpdateData()
        {
            try
            {
                //Open the database
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                //Begin the transaction
                sqlTran = sqlConn.BeginTransaction();

                //Update the deadline date                
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "UPDATE DefineDeadlineDates Set DescriptionDate=@DescriptionDate,ShortDescription=@ShortDescription,UnderGroup=@UnderGroup," +
                                      "EntityTypes=@EntityTypes,TypeOfDate=@TypeOfDate,Fixed_DD_MM=@Fixed_DD_MM,Var_NO=@Var_NO,Var_DD_MM_WK=@Var_DD_MM_WK," +
                                      "Var_Before_After=@Var_Before_After,Var_DateStatus=@Var_DateStatus,Rec_First_DD_MM=@Rec_First_DD_MM,Rec_Frequency=@Rec_Frequency,CountryID=@CountryID," +
                                      "LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn , StaffID=@StaffID,Duration=@Duration,GenerateOnce=@GenerateOnce " +
                                      "Where ID = @ID";
               
                // ID picks the row, and FieldType, CreatedBy and CreatedOn are not in the SET
                // list, so they keep the values from the insert.
                AddIntParameter(sqlComm, "@ID", ID);
                AddCharParameter(sqlComm, "@DescriptionDate", DescriptionDate);
                AddCharParameter(sqlComm, "@ShortDescription", ShortDescription);
                AddCharParameter(sqlComm, "@UnderGroup", Group);
                // Written exactly as held, with no GetEntityTypesID mapping as in InsertData, so
                // the value FetchData read comes back unchanged.
                AddCharParameter(sqlComm, "@EntityTypes", EntityTypes);
                AddCharParameter(sqlComm, "@TypeOfDate", TypeOfDate);
                AddCharParameter(sqlComm, "@Fixed_DD_MM", FixedDDMM);
                AddIntParameter(sqlComm, "@Var_NO", VarNo);
                AddCharParameter(sqlComm, "@Var_DD_MM_WK", VarDDMMWK);
                AddCharParameter(sqlComm, "@Var_Before_After", VarBeforeAfter);
                AddCharParameter(sqlComm, "@Var_DateStatus", VarDateStatus);
                AddCharParameter(sqlComm, "@Rec_First_DD_MM", RecFirstDDMM);
                AddCharParameter(sqlComm, "@Rec_Frequency", RecFrequency);
                AddIntParameter(sqlComm, "@CountryID", CountryID);
                AddIntParameter(sqlComm, "@StaffID", StaffID);
                AddDblParameter(sqlComm, "@Duration", Duration);
                AddCharParameter(sqlComm, "@GenerateOnce", GenerateOnce);

                //Update the modified by and modified on fields
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                // The affected-row count is ignored, so an ID that matches no row still gives
                // true.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Commit the transaction
                sqlTran.Commit();

                //Close the transaction and disconnect from the database
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }

            finally
            {

            }
        }

        /// <summary>
        /// Updates only StaffID, Duration and the LastChanged fields of the row with the current
        /// ID, leaving its description and date rule untouched, and follows the same open,
        /// transaction, commit and close order as UpdateData with the same rollback guard on
        /// failure.
        /// </summary>
        public bool UpdateDataSystemDefineDeadline()
        {
            try
            {
                //Open the database
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                //Begin the transaction
                sqlTran = sqlConn.BeginTransaction();

                //Update the deadline date                                
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "UPDATE DefineDeadlineDates Set LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn , StaffID=@StaffID,Duration=@Duration " +
                                      "Where ID = @ID";

                AddIntParameter(sqlComm, "@ID", ID);               
                AddIntParameter(sqlComm, "@StaffID", StaffID);               
                AddDblParameter(sqlComm, "@Duration", Duration);               
                //Update the modified by and modified on fields
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Commit the transaction
                sqlTran.Commit();

                //Close the transaction and disconnect from the database
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }

            finally
            {

            }
        }

        /// <summary>
        /// Copies the current StaffID to the ClientDeadlineDateSetup rows whose DateID is this
        /// definition's ID and whose StaffID is 0; rows that already name a staff member keep it.
        /// The setup rows are read on a temporary connection while the updates run on sqlConn,
        /// because a single connection cannot run another command while a reader is open on it
        /// unless multiple active result sets are enabled. Any exception is shown in a message box
        /// instead of ErrorMsg, and nothing is returned.
        /// </summary>
        public void UpdateClientDeadlineSetupData()
        {
            try
            {
                // These locals hide the intID and intStaffID fields inside this method; StaffID
                // below still reads the property.
                int intID, intStaffID=0;
                SqlConnection sqlConnTemp = new SqlConnection(sqlConn.ConnectionString);

                sqlConnTemp.Open();
                SqlCommand sqlCommTemp = new SqlCommand();
                sqlCommTemp.Connection = sqlConnTemp;
                string strTempSQL = "SELECT ID,StaffID FROM ClientDeadlineDateSetup WHERE DateID=@DateID";

                sqlCommTemp.CommandText = strTempSQL;
                sqlCommTemp.Parameters.Add(new SqlParameter("@DateID", SqlDbType.Int));
                sqlCommTemp.Parameters["@DateID"].Value = ID;                
                // The reader stays open across the loop on sqlConnTemp, which is why the updates
                // need the second connection opened below.
                oReader = sqlCommTemp.ExecuteReader();

                //Open the database
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();

                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;

                while (oReader.Read())
                {
                    intID = Convert.ToInt32(oReader["ID"]);
                    intStaffID = Convert.ToInt32(oReader["StaffID"]);
                    // Only a 0 triggers the update. A NULL StaffID makes Convert.ToInt32 throw an
                    // InvalidCastException, which the catch below shows in a message box, ending
                    // the loop at that row.
                    if (intStaffID == 0)
                    {
                        sqlComm.CommandText = "Update ClientDeadlineDateSetup set StaffID=@StaffID where ID=@ID ";
                        // The command object is reused for every row, so both parameters are added
                        // and then cleared on each pass; adding them without the Clear would leave
                        // duplicate names.
                        sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                          
                            sqlComm.Parameters["@ID"].Value = intID;
                            sqlComm.Parameters["@StaffID"].Value = StaffID;
                            sqlComm.ExecuteNonQuery();                        
                            sqlComm.Parameters.Clear();                        
                    }
                }
                // The temporary connection is closed before its reader; closing the connection
                // ends the reader too, and the later Close on it does nothing further.
                sqlConnTemp.Close();
                sqlCommTemp.Dispose();
                oReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }          
        }

        //This function updates the entity types of a system deadline date record
        private void UpdateEntity(string strEntity, string strDescription, string strFieldType)
        {
            // Rewrites EntityTypes on every row that shares the given description and field type
            // within the current CountryID; the group code is mapped through GetEntityTypesID
            // first. Failures appear only in ErrorMsg since the method returns nothing.
            try
            {
                //Open the database
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();

                //Begin the transaction
                sqlTran = sqlConn.BeginTransaction();

                //Update the deadline date                
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "UPDATE DefineDeadlineDates Set EntityTypes=@EntityTypes " +                                      
                                      "Where DescriptionDate=@DescriptionDate and FieldType = @FieldType and CountryID=@CountryID ";
                // Description and field type are sent as VarChar here, while the insert sends the
                // same columns as Char through AddCharParameter.
                sqlComm.Parameters.Add(new SqlParameter("@DescriptionDate", SqlDbType.VarChar));
                sqlComm.Parameters["@DescriptionDate"].Value = strDescription;
                sqlComm.Parameters.Add(new SqlParameter("@FieldType", SqlDbType.VarChar));
                sqlComm.Parameters["@FieldType"].Value = strFieldType;
                // Uses the CountryID property, which the seeding loop sets to the record's country
                // just before calling this method.
                AddIntParameter(sqlComm, "@CountryID", CountryID);
                // GetEntityTypesID runs on its own connection while sqlTran is open on sqlConn, so
                // the lookup is not part of this transaction.
                AddCharParameter(sqlComm, "@EntityTypes", GetEntityTypesID(strEntity));

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Commit the transaction
                sqlTran.Commit();

                //Close the transaction and disconnect from the database
                sqlConn.Close();
                sqlComm.Dispose();
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
            }
            finally
            {

            }
        }

        //This function deletes a deadline date record
        public bool DeleteDetail()
        {
            try
            {
                //Open the database
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();

                //Delete the record                
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                // Client deadline rows that point at this definition through DateDescID are
                // removed first, so none is left naming an ID that no longer exists.
                sqlComm.CommandText = "DELETE FROM ClientDeadlinedates WHERE DateDescID = @ID";
                AddIntParameter(sqlComm, "@ID", ID);
                // No transaction is used here, so if the second delete fails the client rows
                // removed by this statement stay removed.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Delete the record                
                sqlComm.CommandText = "DELETE FROM DefineDeadlineDates WHERE ID = @ID";
                // The parameter is added again because Clear removed it along with the previous
                // statement's parameter.
                AddIntParameter(sqlComm, "@ID", ID);
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Close the transaction and disconnect from the database
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (Exception objEx)
            {
                // Every exception type is caught here, and the full ToString text, stack trace
                // included, goes into the error field rather than just the message.
                strErrMsg = objEx.ToString();
                sqlConn.Close();
                sqlComm.Dispose();
                return false;
            }
        }

        //This method deletes all deadlines in a certain group system file.
        public bool DeleteGroup()
        {
            try
            {
                //Open the database
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();

                //Begin the transaction
                sqlTran = sqlConn.BeginTransaction();

                //Delete the deadline record                
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                // Removes every row of the group in all countries and of every field type; Group
                // must be set, and an empty Group deletes rows whose UnderGroup is the value the
                // Char parameter sends for "".
                sqlComm.CommandText = "DELETE FROM DefineDeadlineDates WHERE UnderGroup=@UnderGroup";
                AddCharParameter(sqlComm, "@UnderGroup", Group);
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Commit the transaction
                sqlTran.Commit();

                //Close the transaction and disconnect from the database
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (Exception objEx)
            {
                // Catches any exception; the rollback guard is the same as in InsertData.
                strErrMsg = objEx.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                return false;
            }
        }

        //This function inserts a default deadline dates database
        public void InsertDeaultDeadlineDate(string strTempCountry)
        {
            // Clears all properties, UserID included, so seeded rows start with StaffID 0,
            // Duration 0 and empty GenerateOnce.
            InitDatabaseFields();           
            FieldType = "System";
            string strCountry="";
            // strTempCountry must not be null, because Trim is called on it. An empty or blank
            // value makes the country come from the database instead of from the caller.
            if (strTempCountry.Trim() == "")
            {
                // The practice country is read from the first address of Settings;
                // GetID("Country", ...) then returns its ID, 0 if the name is not found or -1 on a
                // SqlException, and that number is written into every blank CountryID. The call
                // also overwrites the ID property.
                strCountry = GetPracticeCountry();
                UpdateBlankCountry(GetID("Country", "Description", strCountry));
                // Normalises existing recurring rows before any new row is written.
                UpdateDeadlineData();

                // When the client addresses name more than one country, all three country lists
                // are seeded.
                if (IsMultipleCountryExist())
                {
                    strCountry = "Both";
                }
                // The "Both" check comes first, so clients in several countries win over a blank
                // practice country; only when neither applies does the fallback pick "Ireland".
                if (strCountry.Trim() == "") strCountry = "Ireland";
            }            
            else
                strCountry = strTempCountry;


            // The lists add up per country: "United Kingdom" or "Northern Ireland" gives 26,
            // "Ireland" 32, "South Africa" 43, and "Both" gives 26 + 32 + 43 = 101. Any other
            // name, such as "France", gives 0.
            intRecCnt = 0;
            if (strCountry == "United Kingdom" || strCountry == "Northern Ireland" || strCountry == "Both")
            {                
                intRecCnt = 26;
            }
            if (strCountry == "Ireland" || strCountry == "Both")
            {
                intRecCnt = intRecCnt + 32;
            }
            // Only the South Africa test ignores case; the other names and "Both" must match
            // exactly.
            if (strCountry.ToUpper() == "SOUTH AFRICA" || strCountry == "Both")
            {
                intRecCnt += 43;
            }

            // The array size must match what SetDefaultDeadLineData writes; adding a record there
            // without changing the counts above gives an IndexOutOfRangeException, or a null slot
            // that the loop below dereferences.
            records = new RecordDefineDeadLine[intRecCnt];

            // With no matching list the method returns before InsertStatusData, so the two default
            // statuses are not seeded on this path.
            if (intRecCnt == 0) return;

            SetDefaultDeadLineData(strCountry);

            for (int intCntr = 0; intCntr <= intRecCnt - 1; intCntr++)
            {
                // Each record is copied into the properties because InsertData and UpdateEntity
                // read the properties, not the record.
                DescriptionDate = records[intCntr].DescriptionDate;
                ShortDescription = records[intCntr].ShortDescription;
                Group = records[intCntr].UnderGroup;
                EntityTypes = records[intCntr].EntityType;
                TypeOfDate = records[intCntr].TypeOfDate;
                FixedDDMM = records[intCntr].FixedDDMM;

                // Only the Ireland list contains "FYS". Its fixed date is replaced by the practice
                // year start, for example 1 April becomes "01/04".
                if (ShortDescription == "FYS")
                {
                    PracticeYearStart();
                    FixedDDMM = strPracYearStart;
                }
                VarNo = records[intCntr].VarNo;
                VarDDMMWK = records[intCntr].VarDDMMWK;
                VarBeforeAfter = records[intCntr].VarBeforeAfter;
                RecFirstDDMM = records[intCntr].RecFirstDDMM;
                RecFrequency = records[intCntr].RecFrequency;
                CountryID = records[intCntr].CountryID;
                FieldType = "System";
                VarDateStatus = records[intCntr].DateStatus;
                // A row with the same description in the same country is updated rather than
                // inserted. "Annual Return Due Date" appears twice in the United Kingdom list, so
                // its first entry is inserted and its second takes the UpdateEntity branch.
                if (GetID(DescriptionDate, CountryID) <= 0)
                {
                    InsertData();
                }
                else
                {
                    // UpdateEntity matches rows by description, FieldType and the current
                    // CountryID, so rows in other countries keep their own entity types.
                    UpdateEntity(EntityTypes, DescriptionDate, FieldType);
                }
            }

            // Runs once after all rows; because UserID was cleared above, the statuses it adds
            // carry 0 as their creator.
            InsertStatusData();            
        }

        //This method set up the default deadline date in the database
        private void SetDefaultDeadLineData(string strCountry)
        {
            // Starts at -1 and is incremented before each write, so the first record goes to index
            // 0. The blocks append in the order United Kingdom, Ireland, South Africa, which for
            // "Both" places Ireland at indexes 26 to 57 and South Africa at 58 to 100.
            int intCntr = -1;
            if (strCountry == "United Kingdom" || strCountry == "Northern Ireland" || strCountry == "Both")
            {                
                // The UK block uses the country ID of the name passed in, and "Both" uses the
                // United Kingdom.
                int intCountry = GetID("Country", "Description", strCountry == "Both" ? "United Kingdom" : strCountry);
                intCntr++;
                // Index 0 of the United Kingdom block; its entity code "Companies" is resolved to
                // IDs only when the row is written.
                records[intCntr] = new RecordDefineDeadLine("Confirmation Statement", "CS", "Company Secretary",
                            "Variable", "", 14, "Days", "After", "", "", "Companies", intCountry, "Annual Return Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Annual Return Due Date", "ARDD", "Company Secretary",
                            "Variable", "", 14, "Days", "After", "", "", "Companies", intCountry, "Annual Return Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Filing Accounts of Private Companies", "FA Private", "Accounts",
                            "Variable", "", 10, "Months", "After", "", "", "CCL", intCountry, "Year-End Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Filing Accounts of Public Companies", "FA Public", "Accounts",
                            "Variable", "", 7, "Months", "After", "", "", "CCL", intCountry, "Year-End Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT Returns Months 1,4,7 & 10", "VAT1", "Value Added Tax", "Recurring",
                            "", 0, "", "", "31/01", "Quarterly", "AEI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT Returns Months 2,5,8 & 11", "VAT2", "Value Added Tax", "Recurring",
                            "", 0, "", "", "28/02", "Quarterly", "AEI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT Returns Months 3,6,9 & 12", "VAT3", "Value Added Tax", "Recurring",
                            "", 0, "", "", "31/03", "Quarterly", "AEI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Payment of PAYE/NI - Manual", "PAYE NI Manual", "Payroll", "Recurring",
                            "", 0, "", "", "19/01", "Monthly", "AEI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Payment of PAYE/NI - Electronic", "PAYE NI Electronic", "Payroll", "Recurring",
                        "", 0, "", "", "22/01", "Monthly", "AEI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Submission of forms P14 and P35", "P14 P35", "Payroll", "Fixed",
                        "19/05", 0, "", "", "", "", "AEI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Submission of P60 for Employees", "P60", "Payroll", "Fixed",
                        "31/05", 0, "", "", "", "", "AEI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Filing P11D or P9D and copying employees", "P11D P9D", "Payroll", "Fixed",
                        "06/07", 0, "", "", "", "", "AEI", intCountry, "");
                intCntr++;
                // A Fixed entry with an empty FixedDDMM; unlike "FYS", no date is put into it
                // before insert.
                records[intCntr] = new RecordDefineDeadLine("Annual Return Date", "ARD", "Company Secretary", "Fixed",
                        "", 0, "", "", "", "", "CCL", intCountry, "Annual Return Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Annual Return Due Date", "ARDD", "Company Secretary", "Variable",
                        "", 56, "Days", "After", "", "", "Companies", intCountry, "Annual Return Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Corporation Tax Payable", "CTP", "Corporation Tax", "Variable",
                        "", 9, "Months", "After", "", "", "Companies", intCountry, "Year-End Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Target Filing of Tax Return", "TRTF", "Income Tax", "Fixed",
                        "31/01", 0, "", "", "", "", "SPLI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("1st Payment On Account re Current Tax Year", "IPOA", "Income Tax", "Fixed",
                        "31/01", 0, "", "", "", "", "SPLI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Final Payment(including CGT)re Previous Tax Year", "FP", "Income Tax", "Fixed",
                        "31/01", 0, "", "", "", "", "SPLI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("2nd Payment On Account re Previous Tax Year", "2POA", "Income Tax", "Fixed",
                        "31/07", 0, "", "", "", "", "SPLI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Paper Tax return", "PTR", "Income Tax", "Fixed",
                        "30/09", 0, "", "", "", "", "SPLI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("New Sources of Income", "NSI", "Income Tax", "Fixed",
                        "05/10", 0, "", "", "", "", "I", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Filing Tax Return by Internet", "FBI", "Income Tax", "Fixed",
                        "31/01", 0, "", "", "", "", "SPLI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Filing Tax Return using the Electronic Lodgment Service", "ELS", "Income Tax", "Fixed",
                        "29/12", 0, "", "", "", "", "SPLI", intCountry, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Filing of Corporation Tax Return", "CTRF", "Corporation Tax", "Variable",
                        "", 12, "Months", "After", "", "", "Companies", intCountry, "Year-End Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Filing Accounts of Private Companies 2008", "FA Private 2008", "Accounts",
                        "Variable", "", 9, "Months", "After", "", "", "CCL", intCountry, "Year-End Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Filing Accounts of Public Companies 2008", "FA Public 2008", "Accounts",
                        "Variable", "", 6, "Months", "After", "", "", "CCL", intCountry, "Year-End Date");
            }
            if (strCountry == "Ireland" || strCountry == "Both")
            {
                intCntr++;
                // This block writes the intCountryID field, which is the CountryID property,
                // instead of a local; the seeding loop sets CountryID again from each record, so
                // the value left here is overwritten.
                intCountryID = GetID("Country", "Description", "Ireland");
                records[intCntr] = new RecordDefineDeadLine("VAT3", "VAT3", "Tax", "Recurring", "", 0, "", "", "19/01", "Bi-Monthly", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("RTD EUR", "RTD", "Tax", "Fixed", "31/05", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("RS", "RS", "Revenue Submission", "Recurring", "", 0, "", "", "14/02", "Monthly", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("CT Return", "CTR", "Tax", "Variable", "", 9, "Months", "After", "", "", "Companies", intCountryID, "Year-End Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("CT Preliminary Tax Payment1", "CTP1", "Tax", "Fixed", "21/11", 0, "", "", "", "", "Companies", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("CT Preliminary Tax Payment2", "CTP2", "Tax", "Variable", "", 21, "Days", "After", "", "", "Companies", intCountryID, "Year-End Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Final Payment", "FP", "Tax", "Fixed", "31/10", 0, "", "", "", "", "Companies", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Capital Gains Tax Return", "CGT Return", "Tax", "Fixed", "31/10", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Income Tax Return", "ITR", "Tax", "Fixed", "31/10", 0, "", "", "", "", "SPI", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("46G", "46G", "Tax", "Fixed", "31/10", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Annual Return Date", "ARD", "Company Secretary", "Fixed", "", 0, "", "", "", "", "Companies", intCountryID, "Annual Return Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Annual Return Due Date", "ARDD", "Company Secretary", "Variable", "", 56, "Days", "After", "", "", "Companies", intCountryID, "Annual Return Date");
                intCntr++;
                // The empty FixedDDMM of this "FYS" entry is filled from PeriodsDate by the
                // seeding loop.
                records[intCntr] = new RecordDefineDeadLine("Financial Year Start", "FYS", "Audit and Accounting", "Fixed", "", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Financial Year End", "FYE", "Audit and Accounting", "Variable", "", 0, "Days", "After", "", "", "All", intCountryID, "Year-End Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Statement of Particulars", "11FCRO", "Accounts", "Variable", "", 0, "", "", "", "", "Companies", intCountryID, "Trading Start Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Tax Registration form for Sole Traders,Trusts and Partnerships", "TR1", "Accounts", "Variable", "", 0, "", "", "", "", "STP", intCountryID, "Incorporation Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Tax Registration form for Companies", "TR2", "Accounts", "Variable", "", 0, "", "", "", "", "Companies", intCountryID, "Incorporation Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Relevant Contract Tax 30", "RCT30", "Tax", "Recurring", "", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Relevant Contract Tax 35", "RCT35", "Tax", "Recurring", "", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT3A", "VAT3A", "Tax", "Recurring", "", 0, "", "", "19/01", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Capital Gains Tax Initial", "CGT Initial", "Tax", "Fixed", "15/12", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Capital Gains Tax Later", "CGT Later", "Tax", "Fixed", "31/01", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Pension Remit", "PR", "Payroll", "Recurring", "", 0, "", "", "21/01", "Monthly", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Preliminary Tax", "PTax", "Tax", "Fixed", "31/10", 0, "", "", "", "", "I", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("ROS Preliminary Tax", "ROS PTax", "Tax", "Fixed", "", 0, "", "", "", "", "I", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Income Tax Due", "IT Due", "Tax", "Fixed", "31/10", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;                
                records[intCntr] = new RecordDefineDeadLine("ROS Income Tax Return", "ROS IT Return", "Tax", "Fixed", "", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("ROS Capital Gains Tax Return", "ROS CGT Return", "Tax", "Fixed", "", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("ROS Income Tax Due", "ROS IT Due", "Tax", "Fixed", "", 0, "", "", "", "", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("46G Year-End", "46G Year-End", "Tax", "Variable", "", 9, "Months", "After", "", "", "Companies", intCountryID, "Year-End Date");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT3 - 4 Monthly", "VAT4", "Tax", "Recurring", "", 0, "", "", "19/01", "Every Four Months", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT3 - 6 Monthly", "VAT6", "Tax", "Recurring", "", 0, "", "", "19/01", "Half-yearly", "All", intCountryID, "");
            }
            if ((strCountry.ToUpper() == "SOUTH AFRICA") || (strCountry == "Both"))
            {                
                // Looked up with "South Africa" in that exact case, whatever case the caller used
                // for the country name.
                intCountryID = GetID("Country", "Description", "South Africa");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Annual Financial Statement Preparation - General", "AFS-PREP", "Accounting", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Annual Financial Statement Preparation - FSB", "AFS-FSB", "Accounting", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                // Its entity code "CFNPPPS" maps to a fixed list of company descriptions in
                // GetEntityTypesID.
                records[intCntr] = new RecordDefineDeadLine("CIPC - Annual Return Submission", "AR-SUB", "Annual Return Submission", "Fixed", "", 0, "", "", "", "Annually", "CFNPPPS", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Audit engagement - Required within four (4) months after year end.", "AUD-ANN-4", "Audit", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Audit engagement - Required within six (6) months after year end.", "AUD-ANN-6", "Audit", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Audit engagement - Required within twelve (12) months after year end.", "AUD-ANN-12", "Audit", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Agreed-Upon procedures engagement - Required within four (4) months after year end.", "AUP-ANN-4", "Agreed-Upon Procedures", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Agreed-Upon procedures engagement - Required within six (6) months after year end.", "AUP-ANN-6", "Agreed-Upon Procedures", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Agreed-Upon procedures engagement - Required within twelve (12) months after year end.", "AUP-ANN-12", "Agreed-Upon Procedures", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("COIDA - Return of Earnings annual submission", "W.As.8", "COIDA Compliance", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Employment Equity Reporting", "EE-REPORT", "Employment Equity Compliance", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("FSB Annual Report and Annual Financial Statement Submission", "FSB-AFS-SUB", "FSB Compliance", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Company/CC Income Tax Return", "IT14-CO", "Income Tax", "Recurring", "", 0, "", "", "", "Annually", "CFPPPSSN", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Trust Income Tax Return - Manual", "IT12TR-MAN", "Income Tax", "Fixed", "", 0, "", "", "", "Annually", "TRUST", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Trust Income Tax Return - Efile", "IT12TR-EFILE", "Income Tax", "Fixed", "", 0, "", "", "", "Annually", "TRUST", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Exempt Institution Tax Return - Company", "IT12EI-COMP", "Income Tax", "Recurring", "", 0, "", "", "", "Annually", "NFSNV", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Exempt Institution Tax Return - Trust (Manual)", "IT12EI-TRST-MAN", "Income Tax", "Fixed", "", 0, "", "", "", "Annually", "NFSNV", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Exempt Institution Tax Return - Trust (e-filing)", "IT12EI-TRST-EFILE", "Income Tax", "Fixed", "", 0, "", "", "", "Annually", "NFSNV", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Turnover Tax Return - Company", "TT03-CO", "Income Tax", "Fixed", "", 0, "", "", "", "Annually", "CPISSPP", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Turnover Tax Return - Individuals", "TT03-IND", "Income Tax", "Fixed", "", 0, "", "", "", "Annually", "ISS", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Individual Tax Returns - Manual", "ITR12-MAN", "Income Tax", "Fixed", "", 0, "", "", "", "Annually", "ISS", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Individual Tax Returns (for Non-Provisional Taxpayers) - e-filing", "ITR12-NONPTAX", "Income Tax", "Fixed", "", 0, "", "", "", "Annually", "ISS", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Individual Tax Returns (for Provisional Taxpayers) - e-filing", "ITR12-PTAX", "Income Tax", "Fixed", "", 0, "", "", "", "Annually", "ISS", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Monthly EMP201 Submission and PAYMENT - EFILE", "EMP201-EFILE", "Payroll Tax", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Bi-Annual Payroll Submission", "EMP501-BIANN", "Payroll Tax", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Annual Payroll Submission", "EMP501-ANN", "Payroll Tax", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("IRP5 Preparation", "IRP5-PREP", "Payroll Tax", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Provisional Tax Return - First period", "IRP601-S", "Provisional Tax", "Recurring", "", 0, "", "", "", "Annually", "CFINPSTV", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Provisional Tax Return - Second period", "IRP602-S", "Provisional Tax", "Recurring", "", 0, "", "", "", "Annually", "CFINPSTV", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Provisional Tax Return - Third period (Non February Year-End)", "IRP603-YE-NONFEB", "Provisional Tax", "Recurring", "", 0, "", "", "", "Annually", "CFINPSTV", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Provisional Tax Return - Third period (February Year-End)", "IRP603-YE-FEB", "Provisional Tax", "Recurring", "", 0, "", "", "", "Annually", "CFINPSTV", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Turnover Tax return - First period", "TTAX-01-PTAX", "Provisional Tax", "Recurring", "", 0, "", "", "", "Annually", "CPISSPP", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Turnover Tax return - Second period", "TTAX-02-PTAX", "Provisional Tax", "Recurring", "", 0, "", "", "", "Annually", "CPISSPP", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Review Engagement - Required within four (4) months after year end", "REV-ANN-4", "Review", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Review Engagement - Required within six (6) months after year end", "REV-ANN-6", "Review", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Review Engagement - Required within twelve (12) months after year end", "REV-ANN-12", "Review", "Recurring", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("Monthly Submission to UIF", "UI-19", "UIF Compliance", "Recurring", "", 0, "", "", "", "Monthly", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT two-month period ending - Jan, Mar, May, Jul, Sep, Nov", "VAT201-A", "Value Added Tax", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT two-month period ending - Feb, Apr, Jun, Aug, Oct, Dec", "VAT201-B", "Value Added Tax", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT - one month periods", "VAT201-C", "Value Added Tax", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT six-month period ending - Aug, Feb", "VAT201-D", "Value Added Tax", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT twelve-month period ending - Feb", "VAT201-E", "Value Added Tax", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
                intCntr++;
                records[intCntr] = new RecordDefineDeadLine("VAT four-month period ending - Jun, Oct, Feb", "VAT201-F", "Value Added Tax", "Fixed", "", 0, "", "", "", "Annually", "All", intCountryID, "");
            }
        }

        /// <summary>
        /// Returns the ID of the last row with this description in this country, or 0 when none
        /// matches or on a SqlException; an ID that cannot be converted also gives 0. Unlike the
        /// three-argument overload, this one leaves the ID property alone and queries on its own
        /// connection.
        /// </summary>
        public int GetID(string strDescription, int intCountryID)
        {
            int intID = 0;

            // The shared connection is closed even though the query below uses a temporary one.
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }

            //Create new connection and command objects
            SqlConnection sqlConnTemp = new SqlConnection(sqlConn.ConnectionString);

            try
            {
                //Set the procedures
                string strSQLTemp = "";

                strSQLTemp = "Select ID from DefineDeadlineDates where DescriptionDate=@DescriptionDate and CountryID=@CountryID ";

                SqlCommand sqlCommTemp = new SqlCommand();                
                sqlCommTemp.CommandText = strSQLTemp;
                sqlCommTemp.Connection = sqlConnTemp;
                sqlCommTemp.Connection.Open();

                //Add the parameters
                sqlCommTemp.Parameters.Add(new SqlParameter("@DescriptionDate", SqlDbType.VarChar));
                sqlCommTemp.Parameters.Add(new SqlParameter("@CountryID", SqlDbType.Int));

                sqlCommTemp.Parameters["@DescriptionDate"].Value = strDescription;
                sqlCommTemp.Parameters["@CountryID"].Value = intCountryID;
                //Add the parameters
                SqlDataReader oReadTemp = null;
                oReadTemp = sqlCommTemp.ExecuteReader();
                if (oReadTemp != null)
                {
                    // Each row overwrites intID, so with two matching rows of IDs 12 and 40 the
                    // result is 40.
                    while (oReadTemp.Read())
                    {
                        try
                        {
                            intID = Convert.ToInt32(oReadTemp["ID"].ToString());
                        }
                        catch { intID = 0; }
                    }
                    oReadTemp.Close();
                    sqlConnTemp.Close();
                    sqlConnTemp.Dispose();
                    return intID;
                }
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message;

                //Close all connections/objects
                sqlConnTemp.Close();
                sqlConnTemp.Dispose();
                return 0;
            }

            return intID;
        }

        /// <summary>
        /// Reads PracticeYearEnd from the PeriodsDate row flagged 'C' and stores it as "dd/MM" in
        /// strPracYearEnd; for example 31 March becomes "31/03". The query uses a temporary
        /// connection but assigns the shared sqlComm field. When no row is found the previous value
        /// of DtPracYearEnd is used.
        /// </summary>
        private void PracticeYearEnd()
        {
            //Create another connection
            SqlConnection sqlConnTemp = new SqlConnection(sqlConn.ConnectionString);
            if (sqlConnTemp.State != ConnectionState.Closed)
                sqlConnTemp.Close();
            sqlConnTemp.Open();
            sqlComm = new SqlCommand();
            sqlComm.Connection = sqlConnTemp;
            sqlComm.CommandText = "Select PracticeYearEnd from PeriodsDate where YearFlag=@YearFlag";
            sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
            // The char is sent as a one-character string because the parameter type is VarChar.
            sqlComm.Parameters["@YearFlag"].Value = 'C';
            SqlDataReader oReadTemp = sqlComm.ExecuteReader();
            if (oReadTemp.Read())
            {
                DtPracYearEnd = Convert.ToDateTime(oReadTemp["PracticeYearEnd"]);
            }
            oReadTemp.Close();
            sqlConnTemp.Close();
            sqlComm.Dispose();

            strDate = Convert.ToString(DtPracYearEnd.Day);
            // Day and month are padded to two digits, so day 5 becomes "05" and month 12 stays
            // "12".
            if (strDate.Length < 2)
                strDate = Convert.ToString("0" + strDate);

            strMonth = Convert.ToString(DtPracYearEnd.Month);
            if (strMonth.Length < 2)
                strMonth = Convert.ToString("0" + strMonth);

            strPracYearEnd = Convert.ToString(strDate + "/" + strMonth);
        }

        /// <summary>
        /// Same steps as PracticeYearEnd for the PracticeYearStart column, leaving "dd/MM" in
        /// strPracYearStart; InsertDeaultDeadlineDate calls it once for each "FYS" record.
        /// </summary>
        private void PracticeYearStart()
        {
            //Create another connection
            SqlConnection sqlConnTemp = new SqlConnection(sqlConn.ConnectionString);
            if (sqlConnTemp.State != ConnectionState.Closed)
                sqlConnTemp.Close();
            sqlConnTemp.Open();
            sqlComm = new SqlCommand();
            sqlComm.Connection = sqlConnTemp;
            sqlComm.CommandText = "Select PracticeYearStart from PeriodsDate where YearFlag=@YearFlag";
            sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
            sqlComm.Parameters["@YearFlag"].Value = 'C';
            SqlDataReader oReadTemp = sqlComm.ExecuteReader();
            if (oReadTemp.Read())
            {
                DtPracYearStart = Convert.ToDateTime(oReadTemp["PracticeYearStart"]);
            }
            oReadTemp.Close();
            sqlConnTemp.Close();
            sqlComm.Dispose();

            strDate = Convert.ToString(DtPracYearStart.Day);
            strMonth = Convert.ToString(DtPracYearStart.Month);

            strDate = Convert.ToString(DtPracYearStart.Day);
            if (strDate.Length < 2)
                strDate = Convert.ToString("0" + strDate);

            // Padding as in PracticeYearEnd: 1 April gives "01" and "04", so strPracYearStart
            // becomes "01/04".
            strMonth = Convert.ToString(DtPracYearStart.Month);
            if (strMonth.Length < 2)
                strMonth = Convert.ToString("0" + strMonth);

            strPracYearStart = Convert.ToString(strDate + "/" + strMonth);
        }

        //This function inserts the default deadline statuses into the database
        public bool InsertStatusData()
        {
            try
            {
                //Throw the statuses into an array
                ArrayList arrStatus = new ArrayList();
                arrStatus.Clear();
                // Two statuses are seeded, in this order.
                arrStatus.Add("Outstanding");
                arrStatus.Add("Completed");

                //Check if there are records in the database yet
                //If there is a record pass

                //Open the database
                for (int intCntr = 0; intCntr <= arrStatus.Count - 1; intCntr++)
                {
                    // A status is inserted only when no DeadlineStatus row with that exact
                    // description exists, so running this again adds nothing.
                    if (!IsTransactionStatus(arrStatus[intCntr].ToString()))
                    {
                        if (sqlConn.State == ConnectionState.Open)
                            sqlConn.Close();
                        sqlConn.Open();

                        //Insert the record     
                        sqlComm = new SqlCommand();
                        sqlComm.Connection = sqlConn;
                        sqlComm.CommandText = "INSERT INTO DeadlineStatus(Description,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn)" +
                            " VALUES (@Description,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn) ";

                        sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                        sqlComm.Parameters["@Description"].Value = arrStatus[intCntr].ToString();
                        sqlComm.Parameters["@CreatedBy"].Value = UserID;
                        sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                        sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                        sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                        // This inner catch keeps one failed insert from stopping the other, and
                        // the method still returns true; the failure shows only in ErrorMsg.
                        try
                        {
                            sqlComm.ExecuteNonQuery();
                        }
                        catch (SqlException objDAExc)
                        {
                            ErrorMsg = objDAExc.Message;
                        }

                        //Close the database
                        sqlConn.Close();
                        sqlComm.Dispose();
                    }
                }
                return true;
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message;
                sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {
                //Close connections
            }
        }

        /// <summary>
        /// Returns true when any DeadlineStatus row has this description and an ID above 0. It runs
        /// on a temporary connection, closing the shared one first; a SqlException gives false with
        /// the text in ErrorMsg.
        /// </summary>
        public bool IsTransactionStatus(string strDescription)
        {
            bool boolTransacType;
            boolTransacType = false;

            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            //Create a new connection
            SqlConnection sqlConnTemp = new SqlConnection(sqlConn.ConnectionString);

            try
            {
                //Set the procedures
                string strTempSQL = "";

                strTempSQL = "Select ID from DeadlineStatus where Description=@Description ";

                SqlCommand sqlCommTemp = new SqlCommand();
                sqlCommTemp.CommandText = strTempSQL;
                sqlCommTemp.Connection = sqlConnTemp;
                sqlCommTemp.Connection.Open();

                //Add the parameters
                sqlCommTemp.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlCommTemp.Parameters["@Description"].Value = strDescription;
                //Add the parameters
                SqlDataReader oReadTemp = null;
                oReadTemp = sqlCommTemp.ExecuteReader();
                if (oReadTemp != null)
                {
                    while (oReadTemp.Read())
                    {
                        try
                        {
                            // An ID that cannot be converted is skipped by the empty catch,
                            // leaving the result as it was.
                            if (Convert.ToInt32(oReadTemp["ID"].ToString()) > 0)
                            {
                                boolTransacType = true;
                            }
                        }
                        catch {; }
                    }
                    oReadTemp.Close();

                    sqlConnTemp.Close();
                    sqlConnTemp.Dispose();
                    return (boolTransacType);
                }
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message;

                sqlConnTemp.Close();
                sqlConnTemp.Dispose();
                return false;
            }

            return (boolTransacType);
        }

        /// <summary>
        /// Turns an entity-type code or an ID list into the stored form: a comma, then each
        /// matching EntityType ID followed by a comma, for example ",2,5,". Known codes select rows
        /// by description lists; any other input is read as a comma-wrapped ID list and kept only
        /// for IDs present in EntityType. When nothing matches, or on a SqlException, the result is
        /// ",".
        /// </summary>
        private string GetEntityTypesID(string strEntityType)
        {
            string strEntityTypes = ",";
            SqlConnection sqlConnTemp = new SqlConnection(sqlConn.ConnectionString);
            SqlCommand sqlCommTemp = new SqlCommand();
            try
            {
                //Open the database
                
                if (sqlConnTemp.State == ConnectionState.Open)
                    sqlConnTemp.Close();
                sqlConnTemp.Open();

                //Set the database connections                
                sqlCommTemp.Connection = sqlConnTemp;
                // "All" takes every EntityType row, and "AEI" every row whose description is not
                // 'Individual'.
                if (strEntityType == "All")
                {
                    sqlCommTemp.CommandText = "select ID from EntityType ";
                }
                else
                    if (strEntityType == "Companies")
                    {
                        sqlCommTemp.CommandText = "select ID from EntityType where Description in('Company Limited By Shares','Company Limited By Guarantee') ";
                    }
                    else
                        if (strEntityType == "CCL")
                        {
                            sqlCommTemp.CommandText = "select ID from EntityType where Description in('Company Limited By Shares','Company Limited By Guarantee','Limited Liability Partnership') ";
                        }
                        else
                            if (strEntityType == "AEI")
                            {
                                sqlCommTemp.CommandText = "select ID from EntityType where Description not in('Individual') ";
                            }
                            else
                                if (strEntityType == "SPLI")
                                {
                                    sqlCommTemp.CommandText = "select ID from EntityType where Description in('Sole Trader','Partnership','Limited Liability Partnership','Individual') ";
                                }
                                else
                                    if (strEntityType == "SPI")
                                    {
                                        sqlCommTemp.CommandText = "select ID from EntityType where Description in('Sole Trader','Partnership','Individual') ";
                                    }
                                    else
                                        if (strEntityType == "I")
                                        {
                                            sqlCommTemp.CommandText = "select ID from EntityType where Description in('Individual') ";
                                        }
                                        else
                                            if (strEntityType == "STP")
                                            {
                                                sqlCommTemp.CommandText = "select ID from EntityType where Description in('Sole Trader','Trust','Partnership') ";
                                            }
                                            else
                                                if (strEntityType == "CFNPPPS")
                                                {
                                                    // This query also selects Description, but only the
                                                    // ID column is read below; the ISS query's * works
                                                    // for the same reason.
                                                    sqlCommTemp.CommandText = "select ID,Description from EntityType where Description in('Close Corporation','Foreign Incorporated Company','Non-Profit Company (NPC)','NPC-Association not for Gain','Personal Liability Company','Private Company','Public Company','SA Branch of Foreign Inco Com','State-Owned Company') ";
                                                }
                                                else
                                                    if (strEntityType == "CFPPPSSN")
                                                    {
                                                        sqlCommTemp.CommandText = "select ID,Description from EntityType where Description in('Close Corporation','Foreign Incorporated Company','Non-Profit Organisation (NPO)','NPC-Association not for Gain','Personal Liability Company','Private Company','Public Company','SA Branch of Foreign Inco Com','State-Owned Company') ";
                                                    }
                                                    else
                                                        if (strEntityType == "TRUST")
                                                        {
                                                            sqlCommTemp.CommandText = "select ID from EntityType where Description in('Trust','Trust - Foundation','Trust - Inter vivos','Trust – Other','Trust - Testamentary') ";
                                                        }
                                                        else
                                                            if (strEntityType == "NFSNV")
                                                            {
                                                                sqlCommTemp.CommandText = "select ID from EntityType where Description in('Non-Profit Organisation (NPO)','Foreign Incorporated Company','State-Owned Company','Non-Profit Company (NPC)','NPC-Association not for Gain','Voluntary Association') ";
                                                            }
                                                            else
                                                                if (strEntityType == "CPISSPP")
                                                                {
                                                                    sqlCommTemp.CommandText = "select ID from EntityType where Description in('Close Corporation','Private Company','Individual','Sole Proprietor','Sole Trader','Partnership','Personal Liability Company') ";
                                                                }
                                                                else
                                                                    if (strEntityType == "ISS")
                                                                    {
                                                                        sqlCommTemp.CommandText = "select * from EntityType where Description in('Individual','Sole Proprietor','Sole Trader') ";
                                                                    }
                                                                    else
                                                                        if (strEntityType == "CFINPSTV")
                                                                        {
                                                                            sqlCommTemp.CommandText = "select ID from EntityType where Description in('Close Corporation','Foreign Incorporated Company','Individual','Non-Profit Company (NPC)','NPC-Association not for Gain','Non-Profit Organisation (NPO)','Personal Liability Company','Private Company','Public Company','Sole Proprietor','South African Branch of Foreign Incorporated','State-Owned Company','Trust','Trust - Foundation','Trust - Inter vivos','Trust – Other','Trust - Testamentary','Voluntary Association','Sole Trader') ";
                                                                        }
                                                                        else
                                                                        {
                                                                            // The fallback expects a wrapped list such as
                                                                            // ",3,7,", which becomes "3,7". Input must be at
                                                                            // least two characters long; shorter input makes
                                                                            // Remove throw an ArgumentOutOfRangeException, which
                                                                            // the SqlException handler does not catch.
                                                                            strEntityType = strEntityType.Remove(0, 1);
                                                                            strEntityType = strEntityType.Remove(strEntityType.Length - 1, 1);
                                                                            //Only numeric IDs are passed on to the query
                                                                            List<string> lstEntityIDs = new List<string>();
                                                                            foreach (string strPart in strEntityType.Split(','))
                                                                            {
                                                                                int intEntityID;
                                                                                // Parts that are not integers are dropped, so
                                                                                // ",3,abc,7," keeps only 3 and 7; parsing and
                                                                                // re-printing each ID puts only digits into the SQL
                                                                                // text.
                                                                                if (int.TryParse(strPart.Trim(), out intEntityID))
                                                                                    lstEntityIDs.Add(intEntityID.ToString());
                                                                            }
                                                                            // If no part parses, the text ends in "in()", which
                                                                            // SQL Server rejects; the SqlException is caught and
                                                                            // "," is returned.
                                                                            sqlCommTemp.CommandText = "select ID from EntityType where ID in(" + string.Join(",", lstEntityIDs) + ")";
                                                                        }

                //Read the rows
                oReader = sqlCommTemp.ExecuteReader();
                while (oReader.Read())
                {
                    // Builds the list by appending, so IDs 2 then 5 give ",2,5,".
                    strEntityTypes = strEntityTypes + oReader["ID"].ToString() + ",";
                }

                //Close connections
                oReader.Close();
                sqlConnTemp.Close();
                sqlCommTemp.Dispose();
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message.ToString();
                sqlConnTemp.Close();
                sqlCommTemp.Dispose();
            }
            finally
            {

            }
            return strEntityTypes;
        }

        /// <summary>
        /// Returns the trimmed Country1 of the address joined to Settings; with several Settings
        /// rows the last one read wins, and with no row, no address or a NULL country the result is
        /// "".
        /// </summary>
        public string GetPracticeCountry()
        {
            string strCountry = "";
            SqlConnection sqlConnTemp = new SqlConnection(sqlConn.ConnectionString);
            SqlCommand sqlCommTemp = new SqlCommand();
            try
            {
                //Open the database
                
                if (sqlConnTemp.State == ConnectionState.Open)
                    sqlConnTemp.Close();
                sqlConnTemp.Open();

                //Set the database connections                
                sqlCommTemp.Connection = sqlConnTemp;
                // The left join keeps a Settings row whose address is missing, and its NULL
                // Country1 turns into "" through ToString.
                string strTempSQL = "Select A.Country1 ";
                strTempSQL += "from Settings S ";
                strTempSQL += "Left Join Address A on S.AddrID1=A.ID ";
                sqlCommTemp.CommandText = strTempSQL;

                //Read the rows
                oReader = sqlCommTemp.ExecuteReader();
                while (oReader.Read())
                {
                    strCountry = oReader["Country1"].ToString();
                }

                //Close connections
                oReader.Close();
                sqlConnTemp.Close();
                sqlCommTemp.Dispose();
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message.ToString();
                sqlConnTemp.Close();
                sqlCommTemp.Dispose();
            }
            finally
            {

            }
            return strCountry.Trim();
        }

        /// <summary>
        /// True when the clients' main addresses name more than one different country.
        /// </summary>
        private bool IsMultipleCountryExist()
        {
            // Stays false when the query fails, so a SqlException reads as "one country or none".
            bool boolIsMulitipleCountryExist = false;
            SqlConnection sqlConnTemp = new SqlConnection(sqlConn.ConnectionString);
            SqlCommand sqlCommTemp = new SqlCommand();
            try
            {
                //Open the database
                
                if (sqlConnTemp.State == ConnectionState.Open)
                    sqlConnTemp.Close();
                sqlConnTemp.Open();

                //Set the database connections                
                sqlCommTemp.Connection = sqlConnTemp;
                // COUNT(DISTINCT ...) ignores NULL countries, and the join drops clients without a
                // matching address; for example client addresses in Ireland, Ireland and United
                // Kingdom give 2, which is above 1.
                string strTempSQL = "Select Count(Distinct A.Country1) as RecNo ";
                strTempSQL += "from Client C,Address A where C.AddrID1=A.ID ";
                sqlCommTemp.CommandText = strTempSQL;

                //Read the rows
                oReader = sqlCommTemp.ExecuteReader();
                while (oReader.Read())
                {
                    if (Convert.ToInt32(oReader["RecNo"].ToString()) > 1)
                    {
                        boolIsMulitipleCountryExist = true;
                    }
                }
                //Close connections
                oReader.Close();
                sqlConnTemp.Close();
                sqlCommTemp.Dispose();
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message.ToString();
                sqlConnTemp.Close();
                sqlCommTemp.Dispose();
            }
            finally
            {

            }
            return boolIsMulitipleCountryExist;
        }

        /// <summary>
        /// Gives every definition row with a NULL or 0 CountryID the passed ID and deletes client
        /// deadline and setup rows with a NULL or 0 CountryID. The three statements run without a
        /// transaction, so an earlier one stays done if a later one fails. Passing 0 or -1 leaves
        /// the definitions still without a usable country while the client rows are still deleted.
        /// </summary>
        public void UpdateBlankCountry(int intCountryID)
        {
            try
            {
                //Open the database                
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();

                //Set blank CountryID
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                // Runs before the deletes, so definition rows are kept and re-labelled while
                // client rows without a country are removed.
                sqlComm.CommandText = "UPDATE DefineDeadlineDates Set CountryID=@CountryID where (CountryID is null or CountryID=0)";
                AddIntParameter(sqlComm, "@CountryID", intCountryID);
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Delete blank CountryID
                sqlComm.CommandText = "Delete from ClientDeadlinedates where (CountryID is null or CountryID=0)";                
                // Parameters were cleared above and this statement needs none, so the same command
                // runs it as plain text.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Delete blank CountryID
                sqlComm.CommandText = "Delete from ClientDeadlineDateSetup where (CountryID is null or CountryID=0)";
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                //Close the transaction and disconnect from the database
                sqlConn.Close();
                sqlComm.Dispose();
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message.ToString();                
                sqlComm.Dispose();
                sqlConn.Close();
            }
        }

        /// <summary>
        /// Runs three fixed normalisations over all Recurring rows in one connection without a
        /// transaction; a failure stops at that statement and keeps the earlier ones.
        /// </summary>
        public void UpdateDeadlineData()
        {
            try
            {
                //Open the database                
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;

                string strTempSQL = "";
                // Only rows whose first date and frequency are both empty are filled with '19/03'
                // and 'Bi-Monthly', so a row holding '19' is left for the third statement.
                strTempSQL = "update DefineDeadlineDates set Rec_First_DD_MM='19/03',Rec_Frequency='Bi-Monthly' where typeofDate='Recurring' " +
                             "and Rec_First_DD_MM='' and Rec_Frequency='' ";
                sqlComm.CommandText = strTempSQL;
                sqlComm.ExecuteNonQuery();

                // Recurring rows keep no fixed date; any non-empty Fixed_DD_MM is emptied.
                strTempSQL = "update DefineDeadlineDates set Fixed_DD_MM='' where typeofDate='Recurring' " +
                             "and Fixed_DD_MM<>'' ";
                sqlComm.CommandText = strTempSQL;
                sqlComm.ExecuteNonQuery();

                // A first date held as the bare day '19' is widened to '19/01'.
                strTempSQL = "update DefineDeadlineDates set Rec_First_DD_MM='19/01' where typeofDate='Recurring' " +
                             "and Rec_First_DD_MM='19' ";
                sqlComm.CommandText = strTempSQL;
                sqlComm.ExecuteNonQuery();
                //Close the transaction and disconnect from the database

                sqlConn.Close();
                sqlComm.Dispose();
            }
            catch (SqlException objDAExc)
            {
                ErrorMsg = objDAExc.Message.ToString();
                sqlComm.Dispose();
                sqlConn.Close();
            }
        }

        //Table and field names cannot be passed as parameters, so only plain identifiers are allowed
        private bool IsSafeIdentifier(string strName)
        {
            // Null and empty names are rejected before the character scan.
            if (string.IsNullOrEmpty(strName))
                return false;
            foreach (char chr in strName)
            {
                // Letters, digits, underscore and dot pass, so "dbo.Country" is accepted while
                // "Country Name" fails on the space; char.IsLetterOrDigit also accepts non-ASCII
                // letters.
                if (!char.IsLetterOrDigit(chr) && chr != '_' && chr != '.')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Looks up a row's ID by a table and column chosen at run time. The table and column names
        /// cannot be parameters, so they go into the SQL text only after IsSafeIdentifier accepts
        /// them; the value itself is passed as a parameter. Returns -1 for a rejected name or a
        /// SqlException. This overload writes the found value into the ID property, so calling it
        /// changes the current deadline's ID. When no row matches it sets ID to 0 and returns 0.
        /// </summary>
        public int GetID(string strTableName, string strFieldName, string strFieldValue)
        {
            // The shared reader field is cleared first, so after an early return for a rejected
            // name it holds null rather than a reader from another call.
            oReader = null;
            if (!IsSafeIdentifier(strTableName) || !IsSafeIdentifier(strFieldName))
            {
                ErrorMsg = "Invalid table or field name";
                return -1;
            }
            try
            {
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();

                // For GetID("Country", "Description", "Ireland") the text is "SELECT ID FROM
                // Country WHERE Description = @Description", with "Ireland" sent as the parameter.
                strSQL = "SELECT ID FROM " + strTableName + " WHERE " + strFieldName + " = @Description";
                sqlComm = new SqlCommand(strSQL, sqlConn);
                
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = strFieldValue;
                oReader = sqlComm.ExecuteReader();

                if (oReader != null)
                    if (oReader.Read())
                    {
                        // Only the first matching row is read. When the value is not found, ID
                        // is set to 0, and that value is returned.
                        ID = Convert.ToInt32(oReader["ID"].ToString());
                    }
                    else
                        ID = 0;

                // this.Connection is sqlConn, so the shared connection is closed here before ID is
                // returned.
                oReader.Close();
                this.Connection.Close();
                sqlComm.Dispose();

                return ID;
            }
            catch (SqlException objDAExc)
            {
                // Only SqlException is handled; the returned -1 is also what
                // InsertDeaultDeadlineDate passes on to UpdateBlankCountry when the Country lookup
                // fails.
                this.Connection.Close();
                sqlComm.Dispose();
                ErrorMsg = objDAExc.Message;

                return -1;
            }
            finally
            {
            }
        }
    }
}
