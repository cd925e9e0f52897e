/*
 * Loads, updates and deletes rows of the ClientDeadlineDates table, and builds the filtered
 * deadline grid, over a SqlConnection that the caller supplies. One ClientDeadline instance
 * carries a single deadline's values in its properties. Set Connection and ID first; then
 * FetchClientData or FetchStaffData fills the rest from joined lookup tables, and UpdateData or
 * DeleteData writes back by that ID. Each database method begins by closing the connection if it
 * is open, so calls on one instance share it one at a time. Most failures come back as a false or
 * zero return with the text in ErrorMsg, but UpdateData shows a message box instead.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace VelroZo
{
    public class ClientDeadline
    {
        #region Private Fields

        /// <summary>
        /// The reader, command and transaction are fields reused across calls rather than locals,
        /// so each method overwrites whatever the previous call left in them.
        /// </summary>
        SqlDataReader oReader;
        SqlConnection sqlConn;
        SqlCommand sqlComm;
        SqlTransaction sqlTran;
        string strErrMsg;
        DateTime dtNull;
        // Client Deadline fields

        private int intID;
        private int intClientID;
        private int intMonthNo;
        private string strClientCode;
        private string strClientName;
        private string strStaffCode;
        private string strStaffName;
        private int intDateDescID;
        private DateTime dtDate;
        private string strDeadlineDate;
        private int intStatusID;
        private int intStaffID;
        private string strStatus;
        private DateTime dtCompletedDate;
        private string strNote;
        private int intUserID;
        private double dblDuration;

        /// <summary>
        /// Resets every column field except ID to zero, an empty string or the year-1 date, so a
        /// reused instance starts without leftover values while keeping whatever ID was set.
        /// </summary>
        public void InitDatabaseFields()
        {
            int iInt = 0;
            // dtNull still holds the default DateTime here, 1 January of year 1, which
            // AddDateParameter later turns into a database NULL.
            DateTime dtDefault = dtNull;
            string strString = "";

            // Client Deadline fields

            intClientID = iInt;
            intMonthNo = iInt;
            strClientCode = strString;
            strClientName = strString;
            strStaffCode = strString;
            strStaffName = strString;
            intDateDescID = iInt;
            dtDate = dtDefault;
            strDeadlineDate = strString;
            intStatusID = iInt;
            intStaffID = iInt;
            strStatus = strString;
            dtCompletedDate = dtDefault;
            strNote = strString;
            intUserID = iInt;
            dblDuration = 0;
        }
        #endregion

        public ClientDeadline()
        {
            InitDatabaseFields();
            // This runs after InitDatabaseFields, but the field already held the default DateTime,
            // which equals this value, so the date fields come out the same either way.
            dtNull = new DateTime(1, 1, 1);
        }

        #region Public Properties

        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }

        public int ClientID
        {
            get { return intClientID; }
            set { intClientID = value; }
        }

        public int StaffID
        {
            get { return intStaffID; }
            set { intStaffID = value; }
        }

        public int MonthNo
        {
            get { return intMonthNo; }
            set { intMonthNo = value; }
        }

        public string Code
        {
            get { return strClientCode; }
            set { strClientCode = value; }
        }

        public string Name
        {
            get { return strClientName; }
            set { strClientName = value; }
        }

        public string StaffCode
        {
            get { return strStaffCode; }
            set { strStaffCode = value; }
        }

        public string StaffName
        {
            get { return strStaffName; }
            set { strStaffName = value; }
        }

        public int DateDescID
        {
            get { return intDateDescID; }
            set { intDateDescID = value; }
        }

        public DateTime DeadlineDate
        {
            get { return dtDate; }
            set { dtDate = value; }
        }

        public string DeadlineDescDate
        {
            get { return strDeadlineDate; }
            set { strDeadlineDate = value; }
        }

        public int StatusID
        {
            get { return intStatusID; }
            set { intStatusID = value; }
        }

        public string Status
        {
            get { return strStatus; }
            set { strStatus = value; }
        }

        public DateTime CompletedOn
        {
            get { return dtCompletedDate; }
            set { dtCompletedDate = value; }
        }

        public string Note
        {
            get { return strNote; }
            set { strNote = value; }
        }

        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

        public double Duration
        {
            get { return dblDuration; }
            set { dblDuration = value; }
        }

        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }

        /// <summary>
        /// This must be set before any database method is called; the class opens and closes it
        /// itself and never disposes it.
        /// </summary>
        public SqlConnection Connection
        {
            get { return sqlConn; }
            set { sqlConn = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A date whose Year is 1, the unset default, is sent as DBNull, so a CompletedOn left at
        /// its initial value writes NULL rather than 0001-01-01.
        /// </summary>
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            // Optional date parameter (dates are stored as datetime)
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));

            if (dtValue.Year > 1)
                objCmd.Parameters[strParameterName].Value = dtValue;
            else
                objCmd.Parameters[strParameterName].Value = Convert.DBNull;
        }

        /// <summary>
        /// Trims the value first; an empty or whitespace-only string is sent as an empty string,
        /// not DBNull, so UpdateData blanks Notes but never nulls it.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            // Optional string parameter
            strValue = strValue.Trim();
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));

            if (strValue.Length > 0)
                objCmd.Parameters[strParameterName].Value = strValue;
            else
                objCmd.Parameters[strParameterName].Value = "";
        }

        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
        {
            // Mandatory int parameter
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }

        private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
        {
            // Mandatory double parameter
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value = dblValue;
        }

        /// <summary>
        /// Fills the display properties for the deadline whose ID is set, using INNER joins to
        /// Client and Name. A deadline with no matching client or name row yields no row, and the
        /// method still returns true with the properties unchanged. Only SqlException is caught, so
        /// a conversion failure reaches the caller.
        /// </summary>
        public bool FetchClientData()
        {
            try
            {

                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();

                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "Select CD.ID,C.Code,N.NAME,DD.DescriptionDate,CD.DeadlineDate, DS.Description as Status,CD.CompletedOn,CD.Duration,CD.Notes from ClientDeadlineDates CD INNER Join Client C on CD.ClientID=C.ID INNER Join Name N on C.NameID=N.ID LEFT JOIN DeadlineStatus DS on DS.ID=CD.StatusID LEFT JOIN DefineDeadlineDates DD on DD.ID=CD.DateDescID where CD.ID=@ID";
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = this.ID;
                oReader = sqlComm.ExecuteReader();
                if (oReader.Read())
                {
                    this.Code = oReader["Code"].ToString();
                    this.Name = oReader["Name"].ToString();
                    // Dates and numbers go through ToString and back with the current culture; a
                    // NULL column gives an empty string, so the property keeps its previous value.
                    if (oReader["DeadlineDate"].ToString().Length > 0) { this.DeadlineDate = Convert.ToDateTime(oReader["DeadlineDate"].ToString()); }
                    this.DeadlineDescDate = oReader["DescriptionDate"].ToString();
                    this.Status = oReader["Status"].ToString();
                    if (oReader["CompletedOn"].ToString().Length > 0) { this.CompletedOn = Convert.ToDateTime(oReader["CompletedOn"].ToString()); }
                    // A NULL Duration converts to an empty string and leaves the current value as
                    // it was.
                    if (oReader["Duration"].ToString().Length > 0) { this.Duration = Convert.ToDouble(oReader["Duration"].ToString()); }
                    this.Note = oReader["Notes"].ToString();
                }
                oReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException SQLexc)
            {
                ErrorMsg = SQLexc.Message.ToString();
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
        /// Works like FetchClientData but uses LEFT joins throughout, so the deadline row still
        /// comes back when the client, name or staff is missing, with those lookups as empty
        /// strings. It also reads StaffCode, StaffName and StaffID.
        /// </summary>
        public bool FetchStaffData()
        {
            try
            {

                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();

                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "Select CD.ID,C.Code,N.NAME,S.Code as StaffCode,S.NAME as StaffName,DD.DescriptionDate,CD.DeadlineDate, DS.Description as Status,CD.CompletedOn,CD.Duration,CD.Notes,CD.StaffID from ClientDeadlineDates CD LEFT Join Client C on CD.ClientID=C.ID LEFT Join Staff S on CD.StaffID=S.ID LEFT Join Name N on C.NameID=N.ID LEFT JOIN DeadlineStatus DS on DS.ID=CD.StatusID LEFT JOIN DefineDeadlineDates DD on DD.ID=CD.DateDescID where CD.ID=@ID";
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = this.ID;
                oReader = sqlComm.ExecuteReader();
                if (oReader.Read())
                {
                    this.Code = oReader["Code"].ToString();
                    this.Name = oReader["Name"].ToString();
                    this.StaffCode = oReader["StaffCode"].ToString();
                    this.StaffName = oReader["StaffName"].ToString();
                    // StaffID is overwritten only when the column is not NULL, so a deadline with
                    // no staff keeps whatever StaffID the instance already held.
                    if (oReader["StaffID"].ToString().Length > 0) { this.StaffID = Convert.ToInt32(oReader["StaffID"].ToString()); }
                    if (oReader["DeadlineDate"].ToString().Length > 0) { this.DeadlineDate = Convert.ToDateTime(oReader["DeadlineDate"].ToString()); }
                    this.DeadlineDescDate = oReader["DescriptionDate"].ToString();
                    this.Status = oReader["Status"].ToString();
                    if (oReader["CompletedOn"].ToString().Length > 0) { this.CompletedOn = Convert.ToDateTime(oReader["CompletedOn"].ToString()); }
                    if (oReader["Duration"].ToString().Length > 0) { this.Duration = Convert.ToDouble(oReader["Duration"].ToString()); }
                    this.Note = oReader["Notes"].ToString();
                }
                oReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException SQLexc)
            {
                ErrorMsg = SQLexc.Message.ToString();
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
        /// Writes the date, status, staff, completion date, notes and duration back to the row with
        /// this ID inside a transaction. It stamps LastChangedBy with UserID and LastChangedOn with
        /// the local machine's time. StatusID and StaffID are sent as they are, so zero is written
        /// as zero rather than NULL.
        /// </summary>
        public bool UpdateData()
        {
            try
            {
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();

                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                // SqlClient rejects a command on a connection with a pending local transaction
                // unless the command carries that transaction.
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;

                sqlComm.CommandText = "UPDATE ClientDeadlineDates Set DeadlineDate=@DeadlineDate,StatusID=@StatusID,StaffID=@StaffID,CompletedOn=@CompletedOn,Notes=@Notes,LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn,Duration=@Duration Where ID = @ID";

                AddIntParameter(sqlComm, "@ID", ID);
                AddDateParameter(sqlComm, "@DeadlineDate", DeadlineDate);
                AddIntParameter(sqlComm, "@StatusID", StatusID);
                AddIntParameter(sqlComm, "@StaffID", StaffID);
                AddDateParameter(sqlComm, "@CompletedOn", CompletedOn);
                AddCharParameter(sqlComm, "@Notes", Note);
                AddDblParameter(sqlComm, "@Duration", Duration);

                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException SQLexc)
            {
                System.Windows.Forms.MessageBox.Show(SQLexc.Message.ToString());
                // Transaction.Connection becomes null once the transaction has been committed or
                // rolled back, so this check skips Rollback when the transaction has already
                // ended.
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
        /// Looks up a DeadlineStatus ID by its exact Description. It returns 0 when nothing
        /// matches, and when several rows match the last one read wins. On success the reader is
        /// closed but the connection stays open until the next method's opening check closes it.
        /// </summary>
        public int GetID(string strDescription)
        {
            int x = 0;
            try
            {
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();

                string strSQL = "";

                strSQL = "Select ID from DeadlineStatus where Description=@Description ";

                SqlCommand cmdCommand = new SqlCommand();
                cmdCommand.CommandText = strSQL;
                cmdCommand.Connection = sqlConn;
                cmdCommand.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                cmdCommand.Parameters["@Description"].Value = strDescription;

                oReader = cmdCommand.ExecuteReader();

                if (oReader != null)
                {

                    while (oReader.Read())
                    {

                        x = Convert.ToInt32(oReader["ID"].ToString());
                    }
                    oReader.Close();
                    return x;
                }
            }
            catch (SqlException SQLexc)
            {
                // Returning 0 here matches the no-match result, so only ErrorMsg tells a failed
                // query apart from an unknown description.
                ErrorMsg = SQLexc.Message;
                return 0;
            }

            return x;
        }
        /// <summary>
        /// Deletes the single row matching ID, without a transaction. An ID that no longer exists
        /// affects no rows and still returns true. Any exception is caught, and ErrorMsg receives
        /// the full exception text, including the stack trace.
        /// </summary>
        public bool DeleteData()
        {
            try
            {
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();

                sqlConn.Open();

                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;

                sqlComm.CommandText = "Delete  from ClientDeadlineDates where ID=@ID";

                AddIntParameter(sqlComm, "@ID", ID);

                sqlComm.ExecuteNonQuery();

                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                sqlConn.Close();
                if (sqlComm != null)
                    sqlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Deletes every deadline of ClientID whose DeadlineDate falls in calendar month MonthNo,
        /// in any year. For example, MonthNo 3 with ClientID 42 removes client 42's March deadlines
        /// across all years, while rows with a NULL DeadlineDate never match.
        /// </summary>
        public bool DeleteGroupData()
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

                sqlComm.CommandText = "Delete from ClientDeadlineDates where month(DeadlineDate)=@DeadlineDate and ClientID=@ClientID";

                // The parameter named @DeadlineDate carries the month number, not a date, to match
                // month(DeadlineDate) in the statement.
                AddIntParameter(sqlComm, "@DeadlineDate", MonthNo);
                AddIntParameter(sqlComm, "@ClientID", ClientID);

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                sqlConn.Close();
                if (sqlComm != null)
                    sqlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Reads the HideClosedClients setting as text. If Settings has several rows the last one
        /// read wins, and with no rows the result is an empty string. It closes, reopens and closes
        /// the shared connection, so it must not run while another reader is open on that
        /// connection.
        /// </summary>
        private string GetHideClosedClients()
        {
            string HideClosedClients = "";

            string strSQL = "SELECT HideClosedClients from Settings";

            sqlComm = new SqlCommand(strSQL, sqlConn);
            if (sqlComm.Connection.State != ConnectionState.Closed)
            {
                sqlComm.Connection.Close();
            }

            sqlComm.Connection.Open();

            oReader = sqlComm.ExecuteReader();

            while (oReader.Read())
            {
                try
                {
                    HideClosedClients = oReader["HideClosedClients"].ToString();
                }
                catch
                {
                    // ignore...
                }
            }

            oReader.Close();
            sqlComm.Connection.Close();
            sqlComm.Dispose();

            return HideClosedClients;
        }

        /// <summary>
        /// Returns deadlines joined to client, name, status, deadline type and staff for the grid,
        /// filtered by deadline type and status text. Null, empty or "All" for either argument
        /// drops that filter, and "Not Completed" is handled as a special status value. A wait
        /// cursor shows while the table loads.
        /// </summary>
        public DataTable FetchGridData(string strDeadlineType, string strDeadlineStatus)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (strDeadlineType == null) strDeadlineType = "";
            if (strDeadlineStatus == null) strDeadlineStatus = "";

            strDeadlineType = strDeadlineType.Trim();
            strDeadlineStatus = strDeadlineStatus.Trim();

            if (strDeadlineType == "All")
                strDeadlineType = "";

            if (strDeadlineStatus == "All")
                strDeadlineStatus = "";

            DataTable dtblProcesses = new DataTable();

            string strSQL = "Select CD.ID,C.ID as ClientID,C.Code as ClientCode,N.NAME as ClientName,DD.DescriptionDate,CD.DeadlineDate,";

            strSQL += "DS.Description as Status,CD.CompletedOn,CD.Duration,CD.Notes,S.Code as StaffCode,S.Name as StaffName,C.ARDateDDMM,C.YearEndDDMM,";
            // The server works out Due from day boundaries crossed: a deadline three days ahead
            // gives '3 Days', and one a day past gives '1 Day Late'. A deadline earlier today
            // gives '0 Days Late'. A NULL deadline, or one exactly equal to GETDATE, gives NULL
            // because the outer CASE has no ELSE.
            strSQL += "case when CD.DeadlineDate > GETDATE() then case when DATEDIFF(Day, GETDATE(), CD.DeadlineDate)= 1 then '1 Day' else cast(DATEDIFF(Day, GETDATE(), CD.DeadlineDate) as varchar(max)) + ' Days' end ";
            strSQL += "else case when CD.DeadlineDate < GETDATE() then case when DATEDIFF(Day, CD.DeadlineDate, GETDATE())= 1 then '1 Day Late' else cast(DATEDIFF(Day, CD.DeadlineDate, GETDATE()) as varchar(max)) + ' Days Late' end end end as Due ";
            strSQL += "from ClientDeadlineDates CD ";
            strSQL += "INNER Join Client C on CD.ClientID = C.ID ";
            strSQL += "INNER Join Name N on C.NameID = N.ID ";
            strSQL += "LEFT JOIN DeadlineStatus DS on DS.ID = CD.StatusID ";
            strSQL += "LEFT JOIN DefineDeadlineDates DD on DD.ID = CD.DateDescID ";
            strSQL += "left JOIN Staff S on S.ID = CD.StaffID ";
            strSQL += " Left Join ClientStatus SC on C.StatusID = SC.ID ";
            // This condition is written every time, so each optional filter below can simply begin
            // with AND.
            strSQL += "where CD.ID !=0 ";

            if (strDeadlineType.Trim() != "")
                strSQL += "and DD.DescriptionDate=@DescriptionDate ";

            // 'Not Completed' is written into the SQL as a literal instead of going through
            // @Status. Because DS comes from a LEFT JOIN, a deadline with no status row has a NULL
            // Description, and the <> comparison drops it.
            if (strDeadlineStatus != "" && strDeadlineStatus != "All")
            {
                if (strDeadlineStatus == "Not Completed")
                {
                    strSQL += "and DS.Description <> 'Completed' ";
                }
                else
                {
                    strSQL += "and DS.Description =@Status ";
                }
            }

            // This runs its own query on sqlConn before the adapter is built. When the setting is
            // exactly 'Yes', clients whose status is 'Closed' are dropped and clients with no
            // status row are kept.
            if (GetHideClosedClients() == "Yes")
                strSQL += "AND (SC.Description <> 'Closed' OR SC.Description IS NULL)";

            strSQL += "Order By C.CODE,DD.DescriptionDate,CD.DeadlineDate ";

            try
            {
                SqlDataAdapter cmdClients = new SqlDataAdapter();

                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, so the connection is left closed here.
                if (sqlConn.State != ConnectionState.Closed)
                    sqlConn.Close();

                cmdClients.SelectCommand = new SqlCommand(strSQL, sqlConn);

                if (strDeadlineType.Trim() != "")
                {
                    cmdClients.SelectCommand.Parameters.Add(new SqlParameter("@DescriptionDate", SqlDbType.VarChar));
                    cmdClients.SelectCommand.Parameters["@DescriptionDate"].Value = strDeadlineType.Trim();
                }

                // Each parameter is added under the same conditions that put its placeholder into
                // the SQL, so every placeholder in the statement has a value.
                if (strDeadlineStatus != "" && strDeadlineStatus != "All" && strDeadlineStatus != "Not Completed")
                {
                    cmdClients.SelectCommand.Parameters.Add(new SqlParameter("@Status", SqlDbType.VarChar));
                    cmdClients.SelectCommand.Parameters["@Status"].Value = strDeadlineStatus.Trim();
                }

                // Allows the query up to 300 seconds, instead of SqlCommand's default of 30.
                cmdClients.SelectCommand.CommandTimeout = 300;
                cmdClients.Fill(dtblProcesses);

            }
            catch (Exception Ex)
            {
                // On failure the table is still returned, and only the exception's message is kept
                // in ErrorMsg.
                ErrorMsg = Ex.Message;
            }

            Cursor.Current = Cursors.Default;
            return dtblProcesses;
        }
        #endregion
    }
}
