/*
 * Runs a hidden window that checks the database once a minute for reminders due to the staff
 * member in intDRIVEStaffID and opens modal dialogs for them. The static intDRIVEStaffID and
 * strConnectionString must be set before the form is constructed, because the constructor uses
 * them to open connections and to load settings and staff defaults into the shared
 * RelateVariables. Each tick of RemTimer runs four checks in a fixed order: single reminders,
 * multiple reminders, communication follow-ups and, when both the settings and the staff member
 * enable them, quotes. ShowDialog pumps messages, so the timer keeps ticking while a dialog is
 * open; one static counter per check stops a second set of dialogs from stacking on the first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Relate.Collection;
using VelroZo;
using RelateControls;

namespace NorbeLor
{
	/// <summary>
	/// Host form that stays invisible and minimized; it owns RemTimer and is the owner window of
	/// every reminder dialog it opens.
	/// </summary>
	public class frmReminderMain : System.Windows.Forms.Form
	{
        /// <summary>
        /// Staff ID whose reminders, follow-ups and quotes are read. Every query here uses it, and
        /// it stays 0 until a caller sets it before constructing the form.
        /// </summary>
        public static int intDRIVEStaffID=0;
        /// <summary>
        /// Connection string used for every new SqlConnection in this class; it must be assigned
        /// before the constructor or GetVariable runs.
        /// </summary>
        public static string strConnectionString;
        /// <summary>
        /// After the constructor, this holds the second, opened connection, which is also published
        /// as RelateVariables.Conn; the three helper objects keep the first instance.
        /// </summary>
        private System.Data.SqlClient.SqlConnection objConnection;
        private ReminderData objReminderData;
        private clsSettings objSettings;
        private Quotes objQuotes;
        //Message Occurance Count
        static int gRemMessageOccurance=0;
        /// <summary>
        /// Guard for PlayReminderForMultiple, used the same way as gRemMessageOccurance: it is
        /// above 0 while one of its dialogs is open.
        /// </summary>
        static int gRemMessageOccuranceForMultiple=0;
        /// <summary>
        /// Guard for PlayReminderForFollowUp; it is above 0 while the follow-up browser is open.
        /// </summary>
        static int gRemMessageOccuranceForFollwUp=0;
        /// <summary>
        /// Guard for PlayReminderForQuotes; it is raised for each quote row while that row is
        /// processed, not only while a dialog is open.
        /// </summary>
        static int gRemMessageOccuranceForQuotes = 0;

        /// <summary>
        /// Ticks every 60000 ms (one minute), as set in InitializeComponent; that period matches
        /// the minute-level time test in the reminder routines.
        /// </summary>
        private System.Windows.Forms.Timer RemTimer;
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Settings are loaded first so objSettings.UseQuotes is ready before the first tick; after
		/// that, the global RelateVariables and RelateSettings are filled in from the database.
		/// </summary>
		public frmReminderMain()
		{			
			InitializeComponent();
            objConnection = new SqlConnection(strConnectionString);
            objSettings = new clsSettings();
            objSettings.Connection = objConnection;
            // Loads settings through the connection just assigned, which has not been opened at
            // this point.
            objSettings.FetchData();
            objQuotes = new Quotes();
            objQuotes.Connection = objConnection;
            objReminderData = new ReminderData();
            objReminderData.Connection=objConnection;
            // objConnection is replaced by a new instance. objSettings, objQuotes and
            // objReminderData keep the earlier object, while this one is opened and shared
            // globally below.
            objConnection = new SqlConnection(strConnectionString);
            objConnection.Open();

            //Description: Global Var
            RelateVariables.ConnectionString = strConnectionString;
            // Code that reads RelateVariables.Conn gets this already opened connection.
            RelateVariables.Conn = objConnection;
            VelroZo.MailCheckInfo objCheckMail = new VelroZo.MailCheckInfo();
            objCheckMail.Connection = RelateVariables.Conn;

            // The connection is normally open from the call above; the check avoids calling Open
            // on an open SqlConnection, which throws.
            if(RelateVariables.Conn.State == ConnectionState.Closed)        
            {
                RelateVariables.Conn.Open();
            }

            // Reads the mail options; OrganiseBy is the only value copied into the globals.
            objCheckMail.FetchData();
            RelateVariables.OrganiseBy = objCheckMail.OrganiseBy;
           //Description: Setting the variable for Security  
            RelateSettings.Connection = objConnection;
            // Loads the security settings through the shared open connection.
            RelateSettings.SetProperty();
            // Runs on its own short-lived connection. Its return value is ignored; only the
            // RelateVariables it sets matter.
            GetVariable();
            RelateFunctions.GetTSMSettings();
            VelroZo.DocSettings objDocSetting = new VelroZo.DocSettings();
            objDocSetting.Connection = RelateVariables.Conn;
            // Checked again before the document settings are read, in case one of the calls above
            // closed the shared connection.
            if (RelateVariables.Conn.State == ConnectionState.Closed)
            {
                RelateVariables.Conn.Open();
            }
            // Only the external-viewer flag is copied from the document settings.
            objDocSetting.FetchData();
            RelateVariables.UseExternalViewer = objDocSetting.UseExternalViewer;
        }

        /// <summary>
        /// Reads the default folder IDs, department and attachment store of staff intDRIVEStaffID
        /// into RelateVariables, and always returns an empty string. If no Staff row matches,
        /// nothing is assigned and the globals keep their previous values. Fields are assigned in
        /// order, so a NULL DefClientFolderID turns into empty text that fails Convert.ToInt32, and
        /// AttachmentStore is then the only value written.
        /// </summary>
        public static string GetVariable()
        {
            string myReturn = "";
            string strQuery = " Select DefClientFolderID,DefSupplierFolderID,DeptID,AttachmentStore from Staff where id=@ID";
            SqlConnection objConnection = new SqlConnection(strConnectionString);
            SqlCommand objSQLCommand = new SqlCommand(strQuery, objConnection);
            objSQLCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSQLCommand.Parameters["@ID"].Value = intDRIVEStaffID;
            try
            {

                // The connection was just created and is closed, so this branch always opens it.
                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }
                SqlDataReader objSQLDataReader = null;
                objSQLDataReader = objSQLCommand.ExecuteReader();
                while (objSQLDataReader.Read())
                {
                    RelateVariables.AttachmentStore = objSQLDataReader["AttachmentStore"].ToString();
                    RelateVariables.DefClientFolderID = Convert.ToInt32(objSQLDataReader["DefClientFolderID"].ToString());
                    RelateVariables.DefSupplierFolderID = Convert.ToInt32(objSQLDataReader["DefSupplierFolderID"].ToString());
                    RelateVariables.DeptID = Convert.ToInt32(objSQLDataReader["DeptID"].ToString());
                }

                objSQLDataReader.Close();
                objSQLCommand.Dispose();
                objConnection.Close();
                objConnection.Dispose();
                return myReturn.Trim();
            }
            catch
            {
                // On any failure the command and connection are released and the same empty result
                // is returned, so callers cannot tell success from failure.
                objSQLCommand.Dispose();
                objConnection.Close();
                objConnection.Dispose();
                return myReturn.Trim();
            }
        }

        /// <summary>
        /// Runs on the UI thread once a minute. The checks run one after another, and because each
        /// dialog is modal, a later check waits until the earlier dialogs close. A guard of 0 means
        /// no dialog of that kind is open. A value of 1 or more means this tick arrived inside that
        /// dialog's message loop, and the check is skipped.
        /// </summary>
        private void RemTimer_Tick(object sender, System.EventArgs e)
		{
            Cursor.Current = Cursors.Default;
            if(gRemMessageOccurance<1)
            {
                PlayReminder();
            }
            if(gRemMessageOccuranceForMultiple<1)
            {
                PlayReminderForMultiple();
            }
            if (gRemMessageOccuranceForFollwUp < 1)
            {
                PlayReminderForFollowUp();
            }
            // Quotes need both the setting and the staff flag to be exactly "Yes".
            // IsQuoteAlertEnabled is evaluated before the guard, so the Staff table is queried on
            // every tick while quotes are on, even while a quote dialog is open.
            if (objSettings.UseQuotes == "Yes" && IsQuoteAlertEnabled() == "Yes") 
                if (gRemMessageOccuranceForQuotes < 1)
                {
                    PlayReminderForQuotes();
                }
            // Called on every tick, including ticks that arrive while a reminder dialog from an
            // earlier tick is still open.
            RelateFunctions.doTSAlert(true);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Returns the QuotesAlert text of the current staff member. It returns an empty string
        /// when there is no row, when the value is NULL or when the query fails; the caller
        /// compares the result with "Yes".
        /// </summary>
        private string IsQuoteAlertEnabled()
        {
            string returnValue = "";
            SqlConnection ObjConnection = new SqlConnection(strConnectionString);
            SqlDataReader objSqlDataReader = null;
            string strQuery = "SELECT QuotesAlert FROM Staff where ID=@ID ";
            SqlCommand objSqlCommand = new SqlCommand(strQuery, ObjConnection);
            objSqlCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSqlCommand.Parameters["@ID"].Value = intDRIVEStaffID;
            try
            {
                ObjConnection.Open();
                objSqlDataReader = objSqlCommand.ExecuteReader();
                if (objSqlDataReader.Read())
                {
                    returnValue = Convert.ToString(objSqlDataReader["QuotesAlert"]);
                }
                objSqlDataReader.Close();
                ObjConnection.Close();
                objSqlCommand.Dispose();
                Cursor.Current = Cursors.Default;
                return returnValue;
            }
            catch(Exception ex)
            {
                return returnValue;
            }
        }

        /// <summary>
        /// Because this is overridden here rather than by setting Visible, neither Show nor
        /// Application.Run can display the window.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            // Ensure the form is never visible to the user
            base.SetVisibleCore(false);
        }

        /// <summary>
        /// Shows a modal dialog for each single reminder due now. A reminder with no snooze is
        /// shown only when its RemindTime falls in the current minute. For example, RemindTime
        /// 10:30:45 matches a tick at 10:30:02 but not one at 10:31:01, so a tick that slips past
        /// the minute misses it. A snoozed reminder is shown on every tick once its SnoozeDateTime
        /// is at or before now, and the snooze time is passed in place of RemindTime. A failure on
        /// one row skips only that row; a failed fetch is ignored silently.
        /// </summary>
        private void PlayReminder()
        {
            DateTime dtNow = System.DateTime.Now;
            DataTable dtblReminders;
            int intReminderID=0;
            int intTaskID=0;
            try
            {
                dtblReminders = objReminderData.FetchReminder(intDRIVEStaffID, dtNow);
                int intCount = dtblReminders.Rows.Count;
                if(intCount<1)
                    return;

                for(int i=0;i<intCount;i++)
                {
                    try
                    {
                        // Year 1, January 1, midnight is the "no snooze" marker that IsBlankDate
                        // tests; it stays unless the column holds a value.
                        DateTime dtSnoozeDateTime = new DateTime(1,1,1);
                        // A missing or unconvertible ID becomes 0, and the row is still shown.
                        try
                        {
                            intReminderID = Convert.ToInt32(dtblReminders.Rows[i]["ID"]);
                        }
                        catch
                        {
                            intReminderID =0;
                        }
                        if(!Convert.IsDBNull(dtblReminders.Rows[i]["SnoozeDateTime"]))
                        {
                            dtSnoozeDateTime = SetDateTimeValue(dtblReminders.Rows[i]["SnoozeDateTime"]);
                        }
                        DateTime dtReminderTime = SetDateTimeValue(dtblReminders.Rows[i]["RemindTime"]);
                        DateTime dtStartDate =SetDateTimeValue( dtblReminders.Rows[i]["StartDateTime"]);
                        DateTime dtEndDate = SetDateTimeValue(dtblReminders.Rows[i]["EndDateTime"]);
                        string strTaskDesc = dtblReminders.Rows[i]["TaskDesc"].ToString().Trim();
                        string strClient=dtblReminders.Rows[i]["CLIENTNAME"].ToString().Trim();
                        string strJob=dtblReminders.Rows[i]["JOBNAME"].ToString().Trim();
                        string strTaskType=dtblReminders.Rows[i]["TaskType"].ToString().Trim();
                        int intStaffID =intDRIVEStaffID;
                        // The task reference falls back to 0 in the same way.
                        try
                        {
                            intTaskID = Convert.ToInt32(dtblReminders.Rows[i]["RefID"]);
                        }
                        catch
                        {
                            intTaskID =0;
                        }
                        if(IsBlankDate(dtSnoozeDateTime))
                        {
                            if(!(dtReminderTime.Year==System.DateTime.Now.Year && dtReminderTime.Month==System.DateTime.Now.Month && dtReminderTime.Day==System.DateTime.Now.Day && dtReminderTime.Hour==System.DateTime.Now.Hour && dtReminderTime.Minute==System.DateTime.Now.Minute))
                                continue;
                            // Raised before the dialog opens and lowered in finally, so an
                            // exception in the dialog still clears the guard and the next tick can
                            // show reminders again.
                            gRemMessageOccurance++;
                            try
                            {
                                // Passing false as the last argument and setting chkForMultiple to
                                // false select the single-reminder variant; the multiple-reminder
                                // routine passes true for both.
                                frm_ReminderDlg objReminderDlg = new frm_ReminderDlg(dtReminderTime, dtStartDate, dtEndDate, strTaskDesc,intReminderID,strClient,strJob,true,strTaskType,intStaffID, intTaskID, strConnectionString,objSettings,false);
                                objReminderDlg.chkForMultiple=false;
                                objReminderDlg.ShowDialog(this);
                                objReminderDlg.Dispose();
                            }
                            finally
                            {
                                gRemMessageOccurance--;
                            }
                        }
                        else
                        {
                            // The snooze time is compared with now rather than with a minute
                            // window, so a snoozed reminder appears on every tick for as long as
                            // the fetched row carries a past snooze time.
                            if(dtSnoozeDateTime<=System.DateTime.Now)
                            {
                                gRemMessageOccurance++;
                                try
                                {
                                    frm_ReminderDlg objReminderDlg = new frm_ReminderDlg(dtSnoozeDateTime, dtStartDate, dtEndDate, strTaskDesc,intReminderID,strClient,strJob,true,strTaskType,intStaffID, intTaskID, strConnectionString,objSettings,false);
                                    objReminderDlg.chkForMultiple=false;
                                    objReminderDlg.ShowDialog(this);
                                    objReminderDlg.Dispose();
                                }
                                finally
                                {
                                    gRemMessageOccurance--;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }//End Try
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Follows the same selection and display rules as PlayReminder. Here the rows come from
        /// FetchReminderForMultiple, and dialogs open in multiple mode under the
        /// gRemMessageOccuranceForMultiple guard.
        /// </summary>
        private void PlayReminderForMultiple()
        {
            DateTime dtNow =System.DateTime.Now;
            DataTable dtblReminders;
            int intReminderID=0;
            int intTaskID=0;
            try
            {
                dtblReminders = objReminderData.FetchReminderForMultiple(intDRIVEStaffID, dtNow);
                int intCount = dtblReminders.Rows.Count;
                if(intCount<1)
                    return;

                for(int i=0;i<intCount;i++)
                {
                    try
                    {
                        DateTime dtSnoozeDateTime = new DateTime(1,1,1);
                        try
                        {
                            intReminderID = Convert.ToInt32(dtblReminders.Rows[i]["ID"]);
                        }
                        catch
                        {
                            intReminderID =0;
                        }
                        if(!Convert.IsDBNull(dtblReminders.Rows[i]["SnoozeDateTime"]))
                        {
                            dtSnoozeDateTime = SetDateTimeValue(dtblReminders.Rows[i]["SnoozeDateTime"]);
                        }
                        DateTime dtReminderTime = SetDateTimeValue(dtblReminders.Rows[i]["RemindTime"]);
                        DateTime dtStartDate =SetDateTimeValue( dtblReminders.Rows[i]["StartDateTime"]);
                        DateTime dtEndDate = SetDateTimeValue(dtblReminders.Rows[i]["EndDateTime"]);
                        string strTaskDesc = dtblReminders.Rows[i]["TaskDesc"].ToString().Trim();
                        string strClient=dtblReminders.Rows[i]["CLIENTNAME"].ToString().Trim();
                        string strJob=dtblReminders.Rows[i]["JOBNAME"].ToString().Trim();
                        string strTaskType=dtblReminders.Rows[i]["TaskType"].ToString().Trim();
                        int intStaffID =intDRIVEStaffID;
                        try
                        {
                            intTaskID = Convert.ToInt32(dtblReminders.Rows[i]["RefID"]);
                        }
                        catch
                        {
                            intTaskID =0;
                        }
                        if(IsBlankDate(dtSnoozeDateTime))
                        {
                            if(!(dtReminderTime.Year==System.DateTime.Now.Year && dtReminderTime.Month==System.DateTime.Now.Month && dtReminderTime.Day==System.DateTime.Now.Day && dtReminderTime.Hour==System.DateTime.Now.Hour && dtReminderTime.Minute==System.DateTime.Now.Minute))
                                continue;
                            gRemMessageOccuranceForMultiple++;
                            try
                            {
                                // Passing true as the last argument and setting chkForMultiple to
                                // true select multiple mode for this dialog.
                                frm_ReminderDlg objReminderDlg = new frm_ReminderDlg(dtReminderTime, dtStartDate, dtEndDate, strTaskDesc,intReminderID,strClient,strJob,true,strTaskType,intStaffID, intTaskID, strConnectionString,objSettings,true);
                                objReminderDlg.chkForMultiple=true;
                                objReminderDlg.ShowDialog(this);
                                objReminderDlg.Dispose();
                                objReminderDlg.chkForMultiple=false;
                            }
                            finally
                            {
                                gRemMessageOccuranceForMultiple--;
                            }
                        }
                        else
                        {
                            if(dtSnoozeDateTime<=System.DateTime.Now)
                            {
                                gRemMessageOccuranceForMultiple++;
                                try
                                {
                                    frm_ReminderDlg objReminderDlg = new frm_ReminderDlg(dtSnoozeDateTime, dtStartDate, dtEndDate, strTaskDesc,intReminderID,strClient,strJob,true,strTaskType,intStaffID, intTaskID, strConnectionString,objSettings,true);
                                    objReminderDlg.chkForMultiple=true;
                                    objReminderDlg.ShowDialog(this);
                                    objReminderDlg.Dispose();
                                    objReminderDlg.chkForMultiple=false;
                                }
                                finally
                                {
                                    gRemMessageOccuranceForMultiple--;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }//End Try
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Counts the Communication rows assigned to intID that are not completed, have
        /// ReminderShown 'Yes' and are due. A row is due when its FollowupDate has passed with no
        /// snooze, or when a snooze is set and its SnoozeDateTime has passed. Both times are
        /// compared with the server's getdate(), not the local clock.
        /// </summary>
        private int CountFollowupCommunication(int intID)
        {
            int countReturn = 0;
            SqlConnection ObjConnection = new SqlConnection(strConnectionString);
            SqlDataReader objSqlDataReader = null;
            string strQuery = "SELECT Count(C.ID) AS CCNT FROM Communication C ";
            strQuery+="where   AssignToID=@AssignToID and (Completed='No'or Completed is null) and ReminderShown='Yes'  and ((FollowupDate<=getdate() and FollowupDate Is not null ";
            strQuery+="and (snoozestatus='No' or snoozestatus is  null))  or (SnoozeStatus='Yes' and snoozedatetime <=getdate() and snoozedatetime Is not null))";
            SqlCommand objSqlCommand = new SqlCommand(strQuery, ObjConnection);
            objSqlCommand.Parameters.Add(new SqlParameter("@Direction", SqlDbType.VarChar));
            objSqlCommand.Parameters["@Direction"].Value = "In";
            objSqlCommand.Parameters.Add(new SqlParameter("@ReadFlag", SqlDbType.VarChar));
            objSqlCommand.Parameters["@ReadFlag"].Value = 'N';
            objSqlCommand.Parameters.Add(new SqlParameter("@AssignToID", SqlDbType.Int));
            objSqlCommand.Parameters["@AssignToID"].Value = intID;
            try
            {
                ObjConnection.Open();
                objSqlDataReader = objSqlCommand.ExecuteReader();
                if (objSqlDataReader.Read())
                {
                    countReturn= Convert.ToInt32(objSqlDataReader["CCNT"]);
                }
                objSqlDataReader.Close();
                ObjConnection.Close();
                objSqlCommand.Dispose();
                Cursor.Current = Cursors.Default;
                return countReturn;
            }
            catch
            {
                // The -1 tells an error apart from zero, although PlayReminderForFollowUp treats
                // both as nothing to show.
                return -1;
            }
        }
        /// <summary>
        /// Opens the follow-up browser once when at least one communication is due; a count of 0 or
        /// -1 returns without showing anything. The browser receives the connection string and
        /// staff ID, not the count, so there is one window however many items are due.
        /// </summary>
        private void PlayReminderForFollowUp()
        {
            DateTime dtNow =System.DateTime.Now;
            try
            {
                int countReturn = CountFollowupCommunication(intDRIVEStaffID);
                if(countReturn<1)
                    return;
                // Guarded like the reminder dialogs, so ticks that arrive while the browser is
                // open do not open a second one.
                gRemMessageOccuranceForFollwUp++;
                try
                {
                    frmFollowUpBrw frmFollowUpBrw = new frmFollowUpBrw(strConnectionString, intDRIVEStaffID);
                    frmFollowUpBrw.ShowDialog(this);
                    frmFollowUpBrw.Dispose();
                }
                finally
                {
                    gRemMessageOccuranceForFollwUp--;
                }
            }
            catch
            {
            }
        }
		/// <summary>
		/// Converts a column value to DateTime. When the conversion throws, for example on DBNull
		/// or unparseable text, it returns the 1/1/1 midnight marker. That marker equals
		/// DateTime.MinValue, which is also what Convert.ToDateTime(null) returns.
		/// </summary>
		private System.DateTime SetDateTimeValue(object Val)
		{
			System.DateTime dt = new System.DateTime(1,1,1);
			try
			{
				dt = Convert.ToDateTime(Val);
			}
			catch
			{
			}
			return dt;
		}

        /// <summary>
        /// True for the 1/1/1 midnight marker produced by SetDateTimeValue; milliseconds are not
        /// checked. A real value with that date and time would also count as blank.
        /// </summary>
        private bool IsBlankDate(System.DateTime dt)
        {
            if(dt.Year==1 && dt.Month==1 && dt.Day==1 && dt.Hour==0 && dt.Minute==0 && dt.Second==0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows a quote dialog for each row FetchRemainderData returns for the current staff
        /// member, with no time test of its own. Unlike the other reminder routines, it reports
        /// failures to the user through RelateMessage.ShowException: once per failing row, or once
        /// if the fetch fails.
        /// </summary>
        private void PlayReminderForQuotes()
        {
            DataTable dtRemainder = new DataTable();
            DateTime dtNow = System.DateTime.Now;
            int intCount;
            int intReminderID;
            string strNotes;
            string strAttachments;
            string strDescription;
            string strAccepted;
            string strRefNo;
            string strEngagementLetterAccepted;
            string strAMLDocumentation;
            DateTime quoteDate;
            DateTime startDate;
            DateTime finishDate;
            DateTime AMLUptoDt;
            DateTime AMLDate;
            double dblAmount;
            double dbllastYearFee;
            int intClientID;
            int intJobID;
            int intStaffID;
            int intStatus;
            int intAMLChecked;
            frm_QuotesReminderDlg objReminderDlg;
            try
            {
                dtRemainder = objQuotes.FetchRemainderData(intDRIVEStaffID); 
                intCount = dtRemainder.Rows.Count;
                   
                if (intCount < 1)
                    return;

                for (int i = 0; i < intCount; i++)
                {
                    try    
                    {
                        // Raised for each row before any parsing. The decrement after the catch
                        // runs whether the row succeeds or fails, so the guard is back to 0 after
                        // the loop.
                        gRemMessageOccuranceForQuotes++;

                        intReminderID = 0;
                        try
                        {
                            intReminderID = Convert.ToInt32(dtRemainder.Rows[i]["ID"]);
                        }
                        catch
                        {
                            intReminderID = 0;
                        }

                        // AMLChecked falls back to 0 when it is missing or not numeric.
                        intAMLChecked = 0;
                        try
                        {
                            intAMLChecked = Convert.ToInt32(dtRemainder.Rows[i]["AMLChecked"]);
                        }
                        catch
                        {
                            intAMLChecked = 0;
                        }
                        // A NULL date becomes DateTime.MinValue through Convert.ToDateTime(null);
                        // AMLUpToDt, QuoteDate, StartDate and FinishDate are handled the same way.
                        if (dtRemainder.Rows[i]["AMLDate"] == DBNull.Value)
                            AMLDate = Convert.ToDateTime(null);
                        else
                            AMLDate = Convert.ToDateTime(dtRemainder.Rows[i]["AMLDate"]);

                        // int.Parse on the text form fails for NULL, because DBNull prints as an
                        // empty string; the row is then reported and skipped. The same applies to
                        // StatusID, Amount, LastYearFee, ClientID and JobID.
                        intStaffID = int.Parse(dtRemainder.Rows[i]["staffID"].ToString());
                        intStatus = int.Parse(dtRemainder.Rows[i]["StatusID"].ToString());

                        // Anything other than exactly "Yes", including NULL and "yes", becomes
                        // "No"; the two flags below follow the same rule.
                        if (dtRemainder.Rows[i]["Accepted"].ToString() == "Yes")
                            strAccepted = "Yes";
                        else
                            strAccepted = "No";

                        if (dtRemainder.Rows[i]["EngagementLetterAccepted"].ToString() == "Yes")
                            strEngagementLetterAccepted = "Yes";
                        else
                            strEngagementLetterAccepted = "No";

                        if (dtRemainder.Rows[i]["AMLDocumentation"].ToString() == "Yes")
                            strAMLDocumentation = "Yes";
                        else
                            strAMLDocumentation = "No";

                        if (dtRemainder.Rows[i]["AMLUpToDt"] == DBNull.Value)
                            AMLUptoDt = Convert.ToDateTime(null); 
                        else
                            AMLUptoDt = Convert.ToDateTime(dtRemainder.Rows[i]["AMLUpToDt"]);

                        strAttachments = dtRemainder.Rows[i]["Attachments"].ToString();
                        strDescription = dtRemainder.Rows[i]["Description"].ToString();
                        strNotes = dtRemainder.Rows[i]["Notes"].ToString();                        
                        dblAmount = double.Parse(dtRemainder.Rows[i]["Amount"].ToString());
                        dbllastYearFee = double.Parse(dtRemainder.Rows[i]["LastYearFee"].ToString());
                        
                        if (dtRemainder.Rows[i]["QuoteDate"] == DBNull.Value)
                            quoteDate = Convert.ToDateTime(null); 
                        else
                            quoteDate = Convert.ToDateTime(dtRemainder.Rows[i]["QuoteDate"]);

                        if (dtRemainder.Rows[i]["StartDate"] == DBNull.Value)
                            startDate = Convert.ToDateTime(null);   
                        else
                            startDate = Convert.ToDateTime(dtRemainder.Rows[i]["StartDate"]);

                        if (dtRemainder.Rows[i]["FinishDate"] == DBNull.Value)
                            finishDate = Convert.ToDateTime(null);   
                        else
                            finishDate = Convert.ToDateTime(dtRemainder.Rows[i]["FinishDate"]);
                                            
                        strRefNo = dtRemainder.Rows[i]["REFNO"].ToString();
                        intClientID = int.Parse(dtRemainder.Rows[i]["ClientID"].ToString());
                        intJobID = int.Parse(dtRemainder.Rows[i]["JobID"].ToString());

                        // The dialog receives the connection string rather than a shared
                        // connection, with AMLDate and intAMLChecked as the last two arguments.
                        objReminderDlg = new frm_QuotesReminderDlg(strConnectionString, intReminderID, intStatus, strAccepted, strEngagementLetterAccepted, strAttachments, strDescription,
                            strNotes, dblAmount, dbllastYearFee, quoteDate, startDate, finishDate, strRefNo, intClientID, intJobID, intStaffID, AMLDate, intAMLChecked);
                        
                        objReminderDlg.ShowDialog(this);
                        objReminderDlg.Dispose();
                    }
                    catch (Exception ex)
                    {
                        RelateMessage.ShowException("Displaying Quote", ex.ToString());
                    }
                    gRemMessageOccuranceForQuotes--;
                }
            }
                catch (Exception ex)
                {
                    RelateMessage.ShowException("Displaying Quote", ex.ToString());
                } 
        }
        
        /// <summary>
        /// Disposes the designer components, which include RemTimer, so the timer stops raising
        /// Tick once the form is disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Creates RemTimer already enabled with a one-minute interval, so ticking starts once the
		/// message loop runs. It also sets the form up as a small, minimized, fixed dialog with no
		/// taskbar button and no control box.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReminderMain));
            this.RemTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // RemTimer
            // 
            this.RemTimer.Enabled = true;
            this.RemTimer.Interval = 60000;
            this.RemTimer.Tick += new System.EventHandler(this.RemTimer_Tick);
            // 
            // frmReminderMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(232, 127);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReminderMain";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DRIVE Reminder";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);

        }
    }
}
