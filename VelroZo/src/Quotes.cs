/*
 * Keeps one row of the Quote table in private fields behind plain properties, and moves it to and
 * from SQL Server over the SqlConnection the caller assigns to Connection. InsertData and
 * UpdateData both bind the shared columns through AddFields and AddParameter, then add CreatedBy
 * or the row ID. GetBillNumberandAmount reads two columns back for the current QuoteID. Each of
 * these three opens the connection only when it finds it closed, and closes it only if it opened
 * it, so a connection the caller keeps open stays open. FetchRemainderData does not use the fields
 * and returns a table of one staff member's quotes still waiting for a reminder.
 */
namespace VelroZo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// A quote for a client's job (table Quote), and the quotes whose reminders are due for a
    /// staff member.
    /// </summary>
    public class Quotes
    {
        //I/O Variables
        private SqlConnection objConnection;

        //Data Variables
        private int intQuoteID = 0;
        /// <summary>
        /// The string fields start as empty strings rather than null, so a quote saved without
        /// setting them stores empty text, not NULL.
        /// </summary>
        private string strRefNo = "";
        private int intClientID = 0;
        private int intJobID = 0;
        /// <summary>
        /// DateTime.MinValue marks an unset date for all three dates. DateValue turns it into a
        /// NULL column value when the quote is saved.
        /// </summary>
        private DateTime dtQuoteDate = DateTime.MinValue;
        private DateTime dtStartDate = DateTime.MinValue;
        private DateTime dtFinishDate = DateTime.MinValue;
        private string strDescription = "";
        private string strNotes = "";
        /// <summary>
        /// Amount is written as a SQL float and read back as 0 when the column is NULL.
        /// </summary>
        private double dblAmount = 0;
        private double dblLastYearFee = 0;
        private int intStatusID = 0;
        /// <summary>
        /// Accepted starts as "No". FetchRemainderData treats any value other than "Yes", NULL
        /// included, as a quote that still needs a reminder.
        /// </summary>
        private string strAccepted = "No";
        private string strEngagementLetterAccepted = "No";
        private string strAttachments = "";
        /// <summary>
        /// JournalID is saved by InsertData and UpdateData. GetBillNumberandAmount reads the same
        /// column into BillNumber, not into this field.
        /// </summary>
        private string strJournalID = "";
        private int intCreatedBy = 0;
        private int intLastChangedBy = 0;
        private bool boolBillChanged = false;
        /// <summary>
        /// Filled only by GetBillNumberandAmount, with surrounding spaces trimmed. No save writes
        /// it back.
        /// </summary>
        private string strBillNumber = "";

        //Property Procedures
        public SqlConnection Connection
        {
            // Every data method in the class works through this connection, so it must be assigned
            // before any of them is called.
            get
            {
                return objConnection;
            }
            set
            {
                objConnection = value;
            }
        }

        /// <summary>
        /// QuoteID selects the row for UpdateData and GetBillNumberandAmount. InsertData sets it to
        /// the new row's identity.
        /// </summary>
        public int QuoteID
        {
            get
            {
                return intQuoteID;
            }
            set
            {
                intQuoteID = value;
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

        public DateTime QuoteDate
        {
            get
            {
                return dtQuoteDate;
            }
            set
            {
                dtQuoteDate = value;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return dtStartDate;
            }
            set
            {
                dtStartDate = value;
            }
        }

        public DateTime FinishDate
        {
            get
            {
                return dtFinishDate;
            }
            set
            {
                dtFinishDate = value;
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

        public string Notes
        {
            get
            {
                return strNotes;
            }
            set
            {
                strNotes = value;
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

        public double LastYearFee
        {
            get
            {
                return dblLastYearFee;
            }
            set
            {
                dblLastYearFee = value;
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

        public string Accepted
        {
            get
            {
                return strAccepted;
            }
            set
            {
                strAccepted = value;
            }
        }

        public string EngagementLetterAccepted
        {
            get
            {
                return strEngagementLetterAccepted;
            }
            set
            {
                strEngagementLetterAccepted = value;
            }
        }

        public string Attachments
        {
            get
            {
                return strAttachments;
            }
            set
            {
                strAttachments = value;
            }
        }

        public string JournalID
        {
            get
            {
                return strJournalID;
            }
            set
            {
                strJournalID = value;
            }
        }

        /// <summary>
        /// CreatedBy is written only by InsertData. UpdateData leaves the stored creator untouched.
        /// </summary>
        public int CreatedBy
        {
            get
            {
                return intCreatedBy;
            }
            set
            {
                intCreatedBy = value;
            }
        }

        /// <summary>
        /// LastChangedBy is written on both insert and update, so a new row starts with it filled
        /// as well.
        /// </summary>
        public int LastChangedBy
        {
            get
            {
                return intLastChangedBy;
            }
            set
            {
                intLastChangedBy = value;
            }
        }

        public bool BillChanged
        {
            get
            {
                return boolBillChanged;
            }
            set
            {
                boolBillChanged = value;
            }
        }

        public string BillNumber
        {
            get
            {
                return strBillNumber;
            }
            set
            {
                strBillNumber = value;
            }
        }

        /// <summary>
        /// The open quotes (not accepted) of the staff member who made them whose reminder is not
        /// stopped and not snoozed past now, with the client's AML check details.
        /// </summary>
        public DataTable FetchRemainderData(int intStaffID)
        {
            // Quotes are picked by their creator, not by client. Each condition allows NULL
            // explicitly because a comparison with NULL is never true in SQL, so a quote with no
            // Accepted, ReminderShown or SnoozeDateTime value still qualifies. The left join keeps
            // quotes whose client row is missing, and the four AML columns are then NULL. Example:
            // a quote snoozed until 14:00 appears in a fetch made at 14:00 but not in one made at
            // 13:59.
            string strSQL = "SELECT Q.ID, Q.RefNo AS REFNO, Q.ClientID, Q.JobID, Q.QuoteDate, Q.StartDate, Q.FinishDate, Q.Description, Q.Notes, "
                + "Q.Amount, Q.LastYearFee, Q.StatusID, Q.Accepted, Q.EngagementLetterAccepted, Q.Attachments, Q.CreatedBy AS staffID, "
                + "CL.AMLChecked, CL.AMLDate, CL.AMLUpToDt, CL.AMLDocumentation FROM Quote Q Left Join Client CL on Q.ClientID = CL.ID "
                + "WHERE Q.CreatedBy = @StaffID AND (Q.Accepted IS NULL OR Q.Accepted <> 'Yes') "
                + "AND (Q.ReminderShown IS NULL OR Q.ReminderShown <> 'No') AND (Q.SnoozeDateTime IS NULL OR Q.SnoozeDateTime <= @Now)";
            DataTable dtblQuotes = new DataTable();
            // The adapter opens the connection itself when it is closed and closes it again after
            // Fill, so this method needs no Open call of its own.
            SqlDataAdapter objAdapter = new SqlDataAdapter(strSQL, objConnection);
            objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
            objAdapter.SelectCommand.Parameters["@StaffID"].Value = intStaffID;
            objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Now", SqlDbType.DateTime));
            // @Now is the local clock of the machine running this code, so snooze times are
            // compared against it rather than against the server's time.
            objAdapter.SelectCommand.Parameters["@Now"].Value = DateTime.Now;
            objAdapter.Fill(dtblQuotes);
            return dtblQuotes;
        }

        /// <summary>
        /// Reads the bill (journal) numbers the quote was billed under and its amount.
        /// </summary>
        public void GetBillNumberandAmount()
        {
            // The row is looked up by the current QuoteID, which must be set first.
            SqlCommand objCommand = new SqlCommand("SELECT JournalID, Amount FROM Quote WHERE ID = @ID", objConnection);
            AddParameter(objCommand, "@ID", SqlDbType.Int, intQuoteID);
            // boolOpened records whether this call did the opening, so the finally block leaves a
            // caller's open connection alone.
            bool boolOpened = Open();
            try
            {
                SqlDataReader objReader = objCommand.ExecuteReader();
                // When no row matches, BillNumber and Amount keep whatever values they held before
                // the call.
                if (objReader.Read())
                {
                    // A NULL JournalID reads as DBNull, whose string form is empty, so the bill
                    // number becomes an empty string.
                    strBillNumber = objReader["JournalID"].ToString().Trim();
                    dblAmount = objReader["Amount"] == DBNull.Value ? 0 : Convert.ToDouble(objReader["Amount"]);
                }
                // The reader is closed before the finally block may close the connection.
                objReader.Close();
            }
            finally
            {
                if (boolOpened) objConnection.Close();
            }
        }

        /// <summary>
        /// Adds the quote; returns its new ID, or 0 when the insert fails.
        /// </summary>
        public int InsertData()
        {
            // CreatedOn and LastChangedOn come from the server's getdate(), not from the client
            // clock. SCOPE_IDENTITY() in the same batch returns the identity made by this insert,
            // not one created by a trigger.
            string strSQL = "INSERT INTO Quote (RefNo, ClientID, JobID, QuoteDate, StartDate, FinishDate, Description, Notes, Amount, LastYearFee, "
                + "StatusID, Accepted, EngagementLetterAccepted, Attachments, JournalID, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) VALUES "
                + "(@RefNo, @ClientID, @JobID, @QuoteDate, @StartDate, @FinishDate, @Description, @Notes, @Amount, @LastYearFee, "
                + "@StatusID, @Accepted, @EngagementLetterAccepted, @Attachments, @JournalID, @CreatedBy, getdate(), @LastChangedBy, getdate()); "
                + "SELECT SCOPE_IDENTITY()";
            SqlCommand objCommand = new SqlCommand(strSQL, objConnection);
            // AddFields binds every column shared with UpdateData. CreatedBy is added here because
            // only the insert writes it.
            AddFields(objCommand);
            AddParameter(objCommand, "@CreatedBy", SqlDbType.Int, intCreatedBy);
            bool boolOpened = Open();
            try
            {
                // ExecuteScalar returns the identity as a decimal. It is converted to int and kept
                // in QuoteID so that a later UpdateData targets the new row.
                intQuoteID = Convert.ToInt32(objCommand.ExecuteScalar());
                return intQuoteID;
            }
            catch
            {
                // Any exception, of any type, ends as 0. QuoteID keeps its previous value because
                // the assignment above did not complete.
                return 0;
            }
            finally
            {
                // Runs after either return and closes the connection only when this call opened
                // it.
                if (boolOpened) objConnection.Close();
            }
        }

        /// <summary>
        /// Saves the quote; returns the number of rows changed (0 when the update fails).
        /// </summary>
        public int UpdateData()
        {
            // CreatedBy and CreatedOn are left out of the SET list, so an update keeps the
            // original creator. LastChangedOn is taken from the server clock.
            string strSQL = "UPDATE Quote SET RefNo = @RefNo, ClientID = @ClientID, JobID = @JobID, QuoteDate = @QuoteDate, StartDate = @StartDate, "
                + "FinishDate = @FinishDate, Description = @Description, Notes = @Notes, Amount = @Amount, LastYearFee = @LastYearFee, "
                + "StatusID = @StatusID, Accepted = @Accepted, EngagementLetterAccepted = @EngagementLetterAccepted, Attachments = @Attachments, "
                + "JournalID = @JournalID, LastChangedBy = @LastChangedBy, LastChangedOn = getdate() WHERE ID = @ID";
            SqlCommand objCommand = new SqlCommand(strSQL, objConnection);
            AddFields(objCommand);
            // @ID is the row key. With QuoteID still 0, no row matches and the update returns 0.
            AddParameter(objCommand, "@ID", SqlDbType.Int, intQuoteID);
            bool boolOpened = Open();
            try
            {
                // ExecuteNonQuery gives the number of rows the UPDATE touched, which is 1 for an
                // existing quote.
                return objCommand.ExecuteNonQuery();
            }
            catch
            {
                // Exceptions are swallowed here as well, so 0 can mean either no matching row or a
                // failed command.
                return 0;
            }
            finally
            {
                if (boolOpened) objConnection.Close();
            }
        }

        /// <summary>
        /// Binds the sixteen parameters that the INSERT and UPDATE statements share, each typed to
        /// its column. Callers add their own key parameter after it.
        /// </summary>
        private void AddFields(SqlCommand objCommand)
        {
            AddParameter(objCommand, "@RefNo", SqlDbType.NVarChar, strRefNo);
            AddParameter(objCommand, "@ClientID", SqlDbType.Int, intClientID);
            AddParameter(objCommand, "@JobID", SqlDbType.Int, intJobID);
            // Dates go through DateValue, so an unset date becomes NULL instead of the year-one
            // minimum, which the SQL datetime type cannot hold.
            AddParameter(objCommand, "@QuoteDate", SqlDbType.DateTime, DateValue(dtQuoteDate));
            AddParameter(objCommand, "@StartDate", SqlDbType.DateTime, DateValue(dtStartDate));
            AddParameter(objCommand, "@FinishDate", SqlDbType.DateTime, DateValue(dtFinishDate));
            AddParameter(objCommand, "@Description", SqlDbType.NVarChar, strDescription);
            // Notes and Attachments are bound as NText, and the other text columns as NVarChar.
            AddParameter(objCommand, "@Notes", SqlDbType.NText, strNotes);
            // Float parameters carry the double fields unchanged.
            AddParameter(objCommand, "@Amount", SqlDbType.Float, dblAmount);
            AddParameter(objCommand, "@LastYearFee", SqlDbType.Float, dblLastYearFee);
            AddParameter(objCommand, "@StatusID", SqlDbType.Int, intStatusID);
            AddParameter(objCommand, "@Accepted", SqlDbType.NVarChar, strAccepted);
            AddParameter(objCommand, "@EngagementLetterAccepted", SqlDbType.NVarChar, strEngagementLetterAccepted);
            AddParameter(objCommand, "@Attachments", SqlDbType.NText, strAttachments);
            AddParameter(objCommand, "@JournalID", SqlDbType.NVarChar, strJournalID);
            AddParameter(objCommand, "@LastChangedBy", SqlDbType.Int, intLastChangedBy);
        }

        /// <summary>
        /// A date left at its minimum value is stored as NULL.
        /// </summary>
        private static object DateValue(DateTime dtValue)
        {
            // Returning object lets one call site hand either DBNull.Value or the boxed date to
            // the parameter.
            return dtValue == DateTime.MinValue ? DBNull.Value : dtValue;
        }

        private static void AddParameter(SqlCommand objCommand, string strName, SqlDbType enmType, object objValue)
        {
            objCommand.Parameters.Add(new SqlParameter(strName, enmType));
            // A null value, such as a string property set to null, is replaced by DBNull.Value.
            // The column then receives SQL NULL instead of the parameter being treated as
            // unsupplied.
            objCommand.Parameters[strName].Value = objValue ?? DBNull.Value;
        }

        /// <summary>
        /// Returns true only when this call opened the connection. Any state other than Closed
        /// returns false and leaves the connection as it is.
        /// </summary>
        private bool Open()
        {
            if (objConnection.State != ConnectionState.Closed) return false;
            objConnection.Open();
            return true;
        }
    }
}
