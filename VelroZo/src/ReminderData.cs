namespace VelroZo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Reads the reminders that are due for a staff member and records their snooze choices:
    /// task reminders (Task), group task reminders (TaskDetail, one row a staff member),
    /// communication follow-ups (Communication) and quote reminders (Quote).
    /// </summary>
    public class ReminderData
    {
        //I/O Variables
        private SqlConnection objConnection;

        //Property Procedures
        public SqlConnection Connection
        {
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
        /// The staff member's own task reminders that are switched on (TaskRemind = 'Yes'); RefID
        /// is the task that the reminder opens.
        /// </summary>
        public DataTable FetchReminder(int intStaffID, DateTime dtNow)
        {
            string strSQL = "SELECT T.ID, T.ID AS RefID, T.SnoozeDateTime, T.RemindTime, T.StartDateTime, T.EndDateTime, T.TaskDesc, "
                + "T.TaskType, NCL.Name AS CLIENTNAME, J.Name AS JOBNAME FROM Task T "
                + "Left Join Client CL on T.ClientID = CL.ID Left Join Name NCL on NCL.ID = CL.NameID Left Join Job J on T.JobID = J.ID "
                + "WHERE T.StaffID = @StaffID AND T.TaskRemind = 'Yes' AND T.RemindTime <= @Now";
            return Fetch(strSQL, intStaffID, dtNow);
        }

        /// <summary>
        /// Reminders of tasks shared with the staff member, with the snooze of the staff member's
        /// own TaskDetail row.
        /// </summary>
        public DataTable FetchReminderForMultiple(int intStaffID, DateTime dtNow)
        {
            string strSQL = "SELECT T.ID, T.ID AS RefID, TD.SnoozeDateTime, T.RemindTime, T.StartDateTime, T.EndDateTime, T.TaskDesc, "
                + "T.TaskType, NCL.Name AS CLIENTNAME, J.Name AS JOBNAME FROM Task T Inner Join TaskDetail TD on TD.TaskID = T.ID "
                + "Left Join Client CL on T.ClientID = CL.ID Left Join Name NCL on NCL.ID = CL.NameID Left Join Job J on T.JobID = J.ID "
                + "WHERE TD.StaffID = @StaffID AND T.TaskRemind = 'Yes' AND (TD.SnoozeStatus IS NULL OR TD.SnoozeStatus <> 'Stop') "
                + "AND T.RemindTime <= @Now";
            return Fetch(strSQL, intStaffID, dtNow);
        }

        /// <summary>
        /// Snoozes a task reminder for the chosen interval ("5 minutes" … "1 week"), or with
        /// boolStop switches it off.
        /// </summary>
        public void UpdateSnoozeDateTimeStatus(int intID, string strSnooze, bool boolStop)
        {
            if (boolStop)
                Execute("UPDATE Task SET TaskRemind = 'No', SnoozeStatus = 'No', SnoozeDateTime = NULL WHERE ID = @ID", intID, 0, null);
            else
                Execute("UPDATE Task SET SnoozeStatus = 'Yes', SnoozeDateTime = @SnoozeDateTime WHERE ID = @ID", intID, 0, GetSnoozeDateTime(strSnooze));
        }

        /// <summary>
        /// Snoozes or stops a shared task reminder for one staff member only.
        /// </summary>
        public void UpdateSnoozeDateTimeStatusForMultiple(int intID, string strSnooze, bool boolStop, int intStaffID)
        {
            if (boolStop)
                Execute("UPDATE TaskDetail SET SnoozeStatus = 'Stop', SnoozeDateTime = NULL WHERE TaskID = @ID AND StaffID = @StaffID", intID, intStaffID, null);
            else
                Execute("UPDATE TaskDetail SET SnoozeStatus = 'Yes', SnoozeDateTime = @SnoozeDateTime WHERE TaskID = @ID AND StaffID = @StaffID", intID, intStaffID, GetSnoozeDateTime(strSnooze));
        }

        /// <summary>
        /// Snoozes a communication follow-up, or with boolStop stops its reminder
        /// (ReminderShown = 'No').
        /// </summary>
        public void UpdateSnoozeDateTimeStatusForFollowUp(int intID, int intStaffID, string strSnooze, bool boolStop)
        {
            if (boolStop)
                Execute("UPDATE Communication SET ReminderShown = 'No', SnoozeStatus = 'No', SnoozeDateTime = NULL WHERE ID = @ID AND AssignToID = @StaffID", intID, intStaffID, null);
            else
                Execute("UPDATE Communication SET SnoozeStatus = 'Yes', SnoozeDateTime = @SnoozeDateTime WHERE ID = @ID AND AssignToID = @StaffID", intID, intStaffID, GetSnoozeDateTime(strSnooze));
        }

        /// <summary>
        /// Snoozes a quote reminder, or with boolStop stops it (ReminderShown = 'No').
        /// </summary>
        public void UpdateSnoozeDateTimeStatusForQuotes(int intID, string strSnooze, bool boolStop)
        {
            if (boolStop)
                Execute("UPDATE Quote SET ReminderShown = 'No', SnoozeStatus = 'No', SnoozeDateTime = NULL WHERE ID = @ID", intID, 0, null);
            else
                Execute("UPDATE Quote SET SnoozeStatus = 'Yes', SnoozeDateTime = @SnoozeDateTime WHERE ID = @ID", intID, 0, GetSnoozeDateTime(strSnooze));
        }

        /// <summary>
        /// The time a snooze interval such as "15 minutes", "2 hours", "3 days" or "1 week" ends,
        /// counted from now.
        /// </summary>
        public static DateTime GetSnoozeDateTime(string strSnooze)
        {
            string[] strParts = strSnooze.Trim().Split(' ');
            int intCount = Convert.ToInt32(strParts[0]);
            string strUnit = strParts.Length > 1 ? strParts[1].ToLower() : "minutes";
            if (strUnit.StartsWith("hour"))
                return DateTime.Now.AddHours(intCount);
            if (strUnit.StartsWith("day"))
                return DateTime.Now.AddDays(intCount);
            if (strUnit.StartsWith("week"))
                return DateTime.Now.AddDays(7 * intCount);
            return DateTime.Now.AddMinutes(intCount);
        }

        private DataTable Fetch(string strSQL, int intStaffID, DateTime dtNow)
        {
            DataTable dtblReminders = new DataTable();
            SqlDataAdapter objAdapter = new SqlDataAdapter(strSQL, objConnection);
            objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
            objAdapter.SelectCommand.Parameters["@StaffID"].Value = intStaffID;
            objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Now", SqlDbType.DateTime));
            objAdapter.SelectCommand.Parameters["@Now"].Value = dtNow;
            objAdapter.Fill(dtblReminders);
            return dtblReminders;
        }

        private void Execute(string strSQL, int intID, int intStaffID, object objSnoozeDateTime)
        {
            bool boolOpened = false;
            if (objConnection.State == ConnectionState.Closed)
            {
                objConnection.Open();
                boolOpened = true;
            }
            try
            {
                SqlCommand objCommand = new SqlCommand(strSQL, objConnection);
                objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objCommand.Parameters["@ID"].Value = intID;
                objCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                objCommand.Parameters["@StaffID"].Value = intStaffID;
                objCommand.Parameters.Add(new SqlParameter("@SnoozeDateTime", SqlDbType.DateTime));
                objCommand.Parameters["@SnoozeDateTime"].Value = objSnoozeDateTime ?? DBNull.Value;
                objCommand.ExecuteNonQuery();
            }
            finally
            {
                if (boolOpened) objConnection.Close();
            }
        }
    }
}
