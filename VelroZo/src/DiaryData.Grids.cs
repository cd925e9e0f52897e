/*
 * Builds and runs the SQL queries behind the task grids, turning TASK rows and the joined staff,
 * client, job, supplier and call-type names into DataTables with fixed column layouts. The first
 * FetchGridData builds its WHERE clause from the task type, the history flag, the strTaskStatus
 * field and whichever client, supplier or staff filter is set. For a staff filter it adds a UNION
 * ALL over task detail rows, and it maps leave display names to stored codes and back. The second
 * FetchGridData takes a comma list of type codes, parsed by SplitTaskTypeList, and also returns
 * recurrence columns. Both open the shared Connection if it is closed and leave it open on
 * success; on a SqlException they close it, store the message in ErrorMsg and return null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class DiaryData
    {
        #region Data Fetch

        /// <summary>
        /// Fetch Grid Data
        /// </summary>
        public DataTable FetchGridData(string TaskType, bool boolHist, string strOption)
        {
            // The wait cursor set here is reset to Default only on the two exits below: after the
            // rows are read, and in the SqlException handler. Any other exception leaves it as the
            // wait cursor.
            Cursor.Current = Cursors.WaitCursor;

            // Called before any read of strUDLeave1Desc through strUDLeave5Desc. Those fields are
            // compared with TaskType when @TASKTYPE is built in the staff branch, and they replace
            // UDLeave1..UDLeave5 codes when rows are read.
            GetUDLeaveDescriptions();

            DataTable tblTaskData = new DataTable();

            string SQLString = "";

            // A null or empty type is treated the same as "All", so no type clause is added and no
            // @TASKTYPE parameter is bound. This also keeps the Substring calls below from seeing
            // a zero-length string.
            if (TaskType == null) TaskType = "All";
            if (TaskType == "") TaskType = "All";

            string strLastPart = "";
            // Only rows with RefID 0 or null are returned, whether or not boolHist is set. The
            // history flag then picks either rows marked 'Yes', or rows that are anything else
            // including null.
            if (boolHist) strLastPart = " and T.History = 'Yes' and (T.RefID=0 or T.RefID IS Null)";
            else strLastPart = " and (T.History <> 'Yes' or T.History is null) and (T.RefID=0 or T.RefID IS Null) " ;

            // A blank or "All" status adds no status clause. The same test is repeated for the
            // union part and for the parameter binding, so the placeholder and its value stay
            // paired.
            if (strTaskStatus.Trim().Length > 0)
            {
                if (strTaskStatus.Trim() != "All") strLastPart = strLastPart + " and T.TASKSTATUS = @TASKSTATUS " ;
            }

            string strEmpPart = "";

            // Both branches select the same columns in the same order. The UNION ALL added for a
            // staff filter depends on this, because its second SELECT must match the first column
            // for column.
            if (TaskType == "All")
            {
                SQLString = "SELECT T.ID, T.TASKTYPE, T.CONTACTNAME AS CONTACT, S.NAME AS STAFFNAME, NA2.NAME AS CLIENTNAME, ";
                SQLString += "J.NAME AS JOBNAME, NSU.NAME AS SUPPLIERNAME, T.TASKDESC, T.STARTDATETIME, EndDateTime, ";
                SQLString += "T.StaffID, SC.Name as CreatedByName, T.AssignToID, T.CallTypeID, SA.Name as AssignToStaffName, CT.Description as CallType, ";
                SQLString += "T.TASKSTATUS, T.TASKPRIORITY, T.History, T.TASKREMIND, T.REMINDTIME, T.TASKNOTES, S.Name, T.NoEndDate, ";
                SQLString += "T.AllDay,T.OffSite, T.LastChangedOn, T.CreatedOn ";
                // The partner and manager columns are selected only for the "Task" option. Their
                // joins on the client's PartnerID and ManagerID are added further down under the
                // same test.
                if (strOption == "Task")
                {
                    SQLString += ",CP.Code as PartnerCode,CP.Name as Partner,CM.Code as ManagerCode,CM.Name as Manager ";
                }
                SQLString += "FROM TASK T ";
                SQLString += "LEFT OUTER JOIN JOB J ON T.JOBID = J.ID ";
                SQLString += "LEFT OUTER JOIN STAFF S ON T.STAFFID = S.ID ";
                SQLString += "LEFT OUTER JOIN CLIENT C ON T.CLIENTID = C.ID ";
                SQLString += "LEFT JOIN NAME NA2 ON  C.NAMEID = NA2.ID ";
                SQLString += "Left Join Supplier SU on T.SupplierID = SU.ID ";
                SQLString += "Left Join Name NSU on NSU.ID = SU.NameID ";
                SQLString += "Left Join Staff SA on T.AssignToID = SA.ID ";
                SQLString += "Left Join Staff SC on T.CreatedBy = SC.ID ";
                SQLString += "Left Join CommType CT on T.CallTypeID = CT.ID ";
                if (strOption == "Task")
                {
                    SQLString += "Left Join Staff CP on C.PartnerID = CP.ID ";
                    SQLString += "Left Join Staff CM on C.ManagerID = CM.ID ";
                }
                // "WHERE 1 = 1" gives strLastPart, which starts with " and", a clause to attach to
                // when there is no type condition.
                SQLString = SQLString + "WHERE 1 = 1 " + strLastPart;
            }
            else
            {
                // "Job Plan" is matched by any positive PlanID rather than by TASKTYPE. Every
                // other type is compared through a parameter bound further down.
                if (TaskType == "Job Plan")
                {
                    strEmpPart = " T.PlanID>0";
                }
                else
                {
                    strEmpPart = " TaskType = @TaskType";
                }


                SQLString = "SELECT T.ID, T.TASKTYPE, T.CONTACTNAME AS CONTACT, S.NAME AS STAFFNAME, NA2.NAME AS CLIENTNAME, ";
                SQLString += "J.NAME AS JOBNAME, NSU.NAME AS SUPPLIERNAME, T.TASKDESC, T.STARTDATETIME, T.EndDateTime, ";
                SQLString += "T.StaffID,SC.Name as CreatedByName ,T.AssignToID, T.CallTypeID, SA.Name as AssignToStaffName, CT.Description as CallType, ";
                SQLString += "T.TASKSTATUS, T.TASKPRIORITY, T.History, T.TASKREMIND, T.REMINDTIME, T.TASKNOTES, S.Name, T.NoEndDate, ";
                SQLString += "T.AllDay,T.OffSite, T.LastChangedOn, T.CreatedOn ";
                if (strOption == "Task")
                {
                    SQLString += ",CP.Code as PartnerCode,CP.Name as Partner,CM.Code as ManagerCode,CM.Name as Manager ";
                }
                SQLString += "FROM TASK T ";
                SQLString += "LEFT OUTER JOIN JOB J ON T.JOBID = J.ID ";
                SQLString += "LEFT OUTER JOIN STAFF S ON T.STAFFID = S.ID ";
                SQLString += "LEFT OUTER JOIN CLIENT C ON T.CLIENTID = C.ID ";
                SQLString += "LEFT JOIN NAME NA2 ON  C.NAMEID = NA2.ID ";
                SQLString += "Left Join Supplier SU on T.SupplierID = SU.ID ";
                SQLString += "Left Join Name NSU on NSU.ID = SU.NameID ";
                SQLString += "Left Join Staff SA on T.AssignToID = SA.ID ";
                SQLString += "Left Join Staff SC on T.CreatedBy = SC.ID ";
                SQLString += "Left Join CommType CT on T.CallTypeID = CT.ID ";
                if (strOption == "Task")
                {
                    SQLString += "Left Join Staff CP on C.PartnerID = CP.ID ";
                    SQLString += "Left Join Staff CM on C.ManagerID = CM.ID ";
                }
                SQLString = SQLString + "WHERE " + strEmpPart + " " + strLastPart;
            }

            // Only one scope filter applies, in this order: client (narrowed further by job when
            // JobID is set), then supplier, then staff. For example, a ClientID of 5 with a
            // StaffID of 9 filters by client only. The parameter block further down follows the
            // same order.
            if (ClientID > 0)
            {
                SQLString += "AND T.CLIENTID = @CLIENTID ";
                if (JobID > 0)
                {
                    SQLString += "AND T.JOBID = @JOBID ";
                }
            }
            else if (SupplierID > 0)
            {
                SQLString += "AND T.SUPPLIERID = @SUPPLIERID ";
            }
            else if (StaffID > 0)
            {
                // The first part matches tasks the staff member owns or is assigned to. The staff
                // id is written into the text here, while @STAFFID carries the same id as a
                // parameter.
                SQLString = SQLString + "AND (T.STAFFID = @STAFFID OR T.AssignToID = " + intStaffID.ToString() + ") ";
                SQLString += "union all ";
                // This second SELECT must list the same number of columns as the first part, in
                // the same order, including the optional partner and manager columns. Otherwise
                // UNION ALL fails with a SqlException.
                SQLString += " Select TT.ID,TT.TASKTYPE,TT.CONTACTNAME AS CONTACT,S.NAME AS STAFFNAME, NA2.NAME AS CLIENTNAME, J.NAME AS JOBNAME, ";
                SQLString += " NSU.NAME AS SUPPLIERNAME, TT.TASKDESC, TT.STARTDATETIME, EndDateTime, TT.StaffID, SC.Name as CreatedByName, TT.AssignToID, ";
                SQLString += " TT.CallTypeID, SA.Name as AssignToStaffName, CT.Description as CallType, TT.TASKSTATUS, TT.TASKPRIORITY, TT.History, ";
                SQLString += " TT.TASKREMIND, TT.REMINDTIME, TT.TASKNOTES, S.Name, TT.NoEndDate, TT.AllDay,TT.OffSite, TT.LastChangedOn, TT.CreatedOn ";
                if (strOption == "Task")
                {
                    SQLString += ",CP.Code as PartnerCode,CP.Name as Partner,CM.Code as ManagerCode,CM.Name as Manager ";
                }
                SQLString += "FROM ";
                // The derived table TT pairs each task with one row per taskdetail entry, keeping
                // only the entries whose detail StaffID is the chosen staff member. STAFFNAME in
                // this part therefore comes from TT.STAID, the detail staff member, not from the
                // task's own StaffID.
                SQLString += " (Select T.* from (Select td.staffID as StaID,t.*  from task t inner join taskdetail td on t.id = td.taskid )T inner join staff ss ";
                SQLString += " on SS.id = T.StaID where T.ID in (select distinct TD.TaskID from staff SS inner join taskDetail TD on SS.ID = TD.StaffID ";
                SQLString = SQLString + " where SS.id IN(" + intStaffID.ToString() + ")) and T.StaID = " + intStaffID.ToString() + ")TT LEFT OUTER JOIN JOB J ON TT.JOBID = J.ID LEFT OUTER JOIN STAFF S ON TT.STAID= S.ID ";
                SQLString += " LEFT OUTER JOIN CLIENT C ON ";
                SQLString += " TT.CLIENTID = C.ID LEFT JOIN NAME NA2 ON  C.NAMEID = NA2.ID Left Join Supplier SU on TT.SupplierID = SU.ID Left Join Name NSU ";
                SQLString += " on NSU.ID = SU.NameID Left Join Staff SA on TT.AssignToID = SA.ID Left Join Staff SC on TT.CreatedBy = SC.ID Left Join ";
                SQLString += " CommType CT on TT.CallTypeID = CT.ID ";
                if (strOption == "Task")
                {
                    SQLString += "Left Join Staff CP on C.PartnerID = CP.ID ";
                    SQLString += "Left Join Staff CM on C.ManagerID = CM.ID ";
                }
                // This part applies its own rules. It always takes non-history rows with RefID 0
                // or null, whatever boolHist is, and it leaves out tasks assigned to the chosen
                // staff member.
                SQLString = SQLString + "WHERE (TT.History <> 'Yes' or TT.History is null) and (TT.RefID=0 or TT.RefID IS Null) and TT.AssignToID <>" + intStaffID.ToString();
                // The status and type filters are repeated for the union part using the same
                // @TASKSTATUS and @TASKTYPE placeholders, so one bound value serves both halves.
                if (strTaskStatus.Trim().Length > 0 && strTaskStatus.Trim() != "All") SQLString += " and TT.TASKSTATUS = @TASKSTATUS ";
                if (TaskType == "Job Plan") SQLString += " AND TT.PlanID>0";
                else if (TaskType != "All") SQLString += " AND Tasktype = @TASKTYPE";
            }
          
            // Each placeholder written into SQLString needs a matching parameter, and the tests
            // below copy the ones used while building the text. A condition changed in one place
            // has to change in the other, or execution fails with an undeclared or mismatched
            // parameter.
            SqlCommand SQLComm = new SqlCommand(SQLString, this.Connection);

            if (strTaskStatus.Trim().Length > 0 && strTaskStatus.Trim() != "All")
            {
                SQLComm.Parameters.Add(new SqlParameter("@TASKSTATUS", SqlDbType.VarChar));
                SQLComm.Parameters["@TASKSTATUS"].Value = strTaskStatus.Trim();
            }

            // The client test reads ClientID while the bound value comes from intClientID. The
            // same pairing is used for JobID and intJobID, SupplierID and intSupplierID, and
            // StaffID and intStaffID.
            if (ClientID > 0)
            {
                SQLComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                SQLComm.Parameters["@CLIENTID"].Value = intClientID;
                if (JobID > 0)
                {
                    SQLComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    SQLComm.Parameters["@JOBID"].Value = intJobID;

                }
                if (TaskType != "All")
                {
                    SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                    // The display type loses its last character before it is compared with
                    // TASKTYPE. For example "Calls" is sent as "Call". This parameter is added
                    // for the client and supplier filters, the staff branch and when no filter is
                    // set, and the type clause in the WHERE reads @TaskType.
                    SQLComm.Parameters["@TASKTYPE"].Value = TaskType.Substring(0, TaskType.Length - 1);
                }
            }
            else if (SupplierID > 0)
            {
                SQLComm.Parameters.Add(new SqlParameter("@SUPPLIERID", SqlDbType.Int));
                SQLComm.Parameters["@SUPPLIERID"].Value = intSupplierID;
                // Supplier filtering uses the same last-character trim as the client branch. For
                // example, "Meetings" is sent as "Meeting".
                if (TaskType != "All")
                {
                    SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                    SQLComm.Parameters["@TASKTYPE"].Value = TaskType.Substring(0, TaskType.Length - 1);
                }
            }
            else if (StaffID > 0)
            {
                // In this branch the display name is translated to the code stored in TASKTYPE
                // before binding. The read loop further down translates those codes back for
                // display.
                SQLComm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
                SQLComm.Parameters["@STAFFID"].Value = intStaffID;
                if (TaskType != "All")
                {
                    // Study Leave, Examination Leave and the five user-defined leave descriptions
                    // are sent as the codes SLeave, ELeave and UDLeave1..UDLeave5. TOIL is sent as
                    // it is. This translation happens only when a staff filter is active.
                    if (TaskType == "Study Leave" || TaskType == "TOIL" || TaskType == "Examination Leave" || TaskType == strUDLeave1Desc ||
                        TaskType == strUDLeave2Desc || TaskType == strUDLeave3Desc || TaskType == strUDLeave4Desc || TaskType == strUDLeave5Desc)
                    {
                        if (TaskType == "Study Leave")
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = "SLeave";
                        }
                        if (TaskType == "TOIL")
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = "TOIL";
                        }
                        if (TaskType == "Examination Leave")
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = "ELeave";
                        }
                        if (TaskType == strUDLeave1Desc)
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = "UDLeave1";
                        }
                        if (TaskType == strUDLeave2Desc)
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = "UDLeave2";
                        }
                        if (TaskType == strUDLeave3Desc)
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = "UDLeave3";
                        }
                        if (TaskType == strUDLeave4Desc)
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = "UDLeave4";
                        }
                        if (TaskType == strUDLeave5Desc)
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = "UDLeave5";
                        }
                    }
                    else
                    {
                        // "Training" is sent whole because the usual trim would turn it into
                        // "Trainin". Any other type loses its last character; for example, "Calls"
                        // becomes "Call".
                        if (TaskType == "Training")
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = "Training";
                        }
                        else
                        {
                            SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                            SQLComm.Parameters["@TASKTYPE"].Value = TaskType.Substring(0, TaskType.Length - 1);
                        }
                    }
                }
            }
            else if (TaskType != "All")
            {
                SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE", SqlDbType.VarChar));
                SQLComm.Parameters["@TASKTYPE"].Value = TaskType.Substring(0, TaskType.Length - 1);
            }

            SqlDataReader SQLReader = null;

            try
            {
                // The connection is opened only when it is closed, and the success path does not
                // close it. It stays open for the object's later calls.
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                SQLReader = SQLComm.ExecuteReader();
                // The DataTable layout is fixed, and the object array passed to Rows.Add below
                // must list its values in exactly this column order. ID, StaffID and AssignToID
                // are held as strings.
                tblTaskData.Columns.Add("TASKTYPE", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("STAFFNAME", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("CLIENTNAME", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("JOBNAME", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("SUPPLIERNAME", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("CONTACT", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("TASKDESC", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("STARTDATETIME", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("ENDDATETIME", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("ID", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("TASKSTATUS", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("TASKPRIORITY", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("TASKREMIND", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("REMINDTIME", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("TASKNOTES", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("StaffID", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("CreatedByName", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("AssignToID", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("AssignToStaffName", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("CallType", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("Name", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("AllDay", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("OffSite", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("LastChangedOn", System.Type.GetType("System.DateTime"));
                // The partner and manager columns are always created. When the option is not
                // "Task", they hold empty strings.
                tblTaskData.Columns.Add("PartnerCode", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("Partner", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("ManagerCode", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("Manager", System.Type.GetType("System.String"));
                string strPartnerCode = "";
                string strPartner = "";
                string strManagerCode = "";
                string strManager = "";
             
                while (SQLReader.Read())
                {
                    // These are reset on every row so that a row whose lookups fail does not carry
                    // the previous row's partner or manager values.
                    strPartnerCode = "";
                    strPartner = "";
                    strManagerCode = "";
                    strManager = "";
                    if (strOption == "Task")
                    {
                        // SqlDataReader's indexer throws when a column name is absent. This catch
                        // leaves the four values empty instead of stopping the read.
                        try
                        {
                            strPartnerCode = SQLReader["PartnerCode"].ToString();
                            strPartner = SQLReader["Partner"].ToString();
                            strManagerCode = SQLReader["ManagerCode"].ToString();
                            strManager = SQLReader["Manager"].ToString();
                        }
                        catch
                        {

                        }
                    }

                    // Convert.ToDateTime(null) gives DateTime.MinValue, so an empty REMINDTIME,
                    // STARTDATETIME or ENDDATETIME is stored as MinValue rather than DBNull.
                    // Non-empty values are re-parsed from their string form using the current
                    // culture.
                    DateTime dtRemindTime = Convert.ToDateTime(null);
                    if (SQLReader["REMINDTIME"].ToString().Length > 0) dtRemindTime = Convert.ToDateTime(SQLReader["REMINDTIME"].ToString());

                    DateTime dtStartTime = Convert.ToDateTime(null);
                    if (SQLReader["STARTDATETIME"].ToString().Length > 0) dtStartTime = Convert.ToDateTime(SQLReader["STARTDATETIME"].ToString());

                    DateTime dtEndTime = Convert.ToDateTime(null);
                    if (SQLReader["ENDDATETIME"].ToString().Length > 0) dtEndTime = Convert.ToDateTime(SQLReader["ENDDATETIME"].ToString());
                   
                    DateTime dtLastChangedOn = Convert.ToDateTime(null);
                    // When LastChangedOn is empty, CreatedOn is used in its place. If both are
                    // empty, Convert.ToDateTime("") throws a FormatException, which the
                    // SqlException handler does not catch.
                    if (SQLReader["LastChangedOn"].ToString().Length > 0) dtLastChangedOn = Convert.ToDateTime(SQLReader["LastChangedOn"].ToString());
                    else dtLastChangedOn = Convert.ToDateTime(SQLReader["CreatedOn"].ToString());
                  
                    string strTaskType = "";
                    // Stored leave codes are turned back into display names: SLeave becomes "Study
                    // Leave", and UDLeave1 becomes strUDLeave1Desc trimmed. Other codes, including
                    // TOIL, pass through unchanged.
                    strTaskType = SQLReader["TASKTYPE"].ToString().Trim();
                    if (strTaskType == "SLeave") strTaskType = "Study Leave";
                    if (strTaskType == "ELeave") strTaskType = "Examination Leave";
                    if (strTaskType == "UDLeave1") strTaskType = strUDLeave1Desc.Trim();
                    if (strTaskType == "UDLeave2") strTaskType = strUDLeave2Desc.Trim();
                    if (strTaskType == "UDLeave3") strTaskType = strUDLeave3Desc.Trim();
                    if (strTaskType == "UDLeave4") strTaskType = strUDLeave4Desc.Trim();
                    if (strTaskType == "UDLeave5") strTaskType = strUDLeave5Desc.Trim();
                 
                    // The values follow the column order set up above. Dates are passed as
                    // DateTime values, and every other field as its string form.
                    tblTaskData.Rows.Add(new object[] {strTaskType.Trim(), SQLReader["STAFFNAME"].ToString(), 
                    SQLReader["CLIENTNAME"].ToString(), SQLReader["JOBNAME"].ToString(), SQLReader["SUPPLIERNAME"].ToString(), 
                    SQLReader["CONTACT"].ToString(), SQLReader["TASKDESC"].ToString(), dtStartTime, dtEndTime,  
                    SQLReader["ID"].ToString(), SQLReader["TASKSTATUS"].ToString(), SQLReader["TASKPRIORITY"].ToString(),
                    SQLReader["TASKREMIND"].ToString(), dtRemindTime, SQLReader["TASKNOTES"].ToString(), SQLReader["StaffID"].ToString(), SQLReader["CreatedByName"].ToString(),
                    SQLReader["AssignToID"].ToString(), SQLReader["AssignToStaffName"].ToString(), SQLReader["CallType"].ToString(), SQLReader["Name"].ToString(), SQLReader["AllDay"].ToString(), SQLReader["OffSite"].ToString(), dtLastChangedOn, strPartnerCode, strPartner, strManagerCode, strManager});
                }
                
                // The reader and command are released here, but the connection is left open.
                SQLReader.Close();
                SQLComm.Dispose();
                Cursor.Current = Cursors.Default;
                return tblTaskData;
            }
            catch (SqlException SQLex)
            {
                // Only SqlException is handled. Callers get null and find the message in ErrorMsg,
                // and the connection is closed so the next call opens it again.
                Cursor.Current = Cursors.Default;
                ErrorMsg = SQLex.Message;
                this.Connection.Close();
                if (SQLReader != null) SQLReader.Close();
                SQLComm.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Fetch Grid Details
        /// </summary>
        public DataTable FetchGridData(string strType, DateTime dtFromDate, DateTime dtToDate, bool boolAll)
        {
            // Returns the non-history tasks whose TASKTYPE is one of the codes in strType, newest
            // start first, with the full set of recurrence pattern columns. Unlike the other
            // overload, it does not filter on RefID and does not map type codes to display names.
            Cursor.Current = Cursors.WaitCursor;

            DataTable tblTaskData = new DataTable();

            // A comma list such as "'Call','Meet'" becomes ["Call","Meet"]. Each item gets its own
            // placeholder, so the list text never becomes part of the SQL.
            List<string> lstTypes = SplitTaskTypeList(strType);
            string strTypeParams = "";
            for (int i = 0; i < lstTypes.Count; i++)
            {
                // For three items this builds "@TASKTYPE0, @TASKTYPE1, @TASKTYPE2". The loop
                // further down binds values under the same names in the same order.
                if (i > 0) strTypeParams += ", ";
                strTypeParams += "@TASKTYPE" + i.ToString();
            }
            // A null or empty list produces "IN (NULL)". In SQL that comparison is never true, so
            // the result is an empty table with the full column layout.
            if (lstTypes.Count == 0) strTypeParams = "NULL";

            // The query always excludes history rows. Recurrence fields, Location and OriginalID
            // are selected here but not by the other overload.
            string SQLString = "SELECT T.ID, T.TASKTYPE, T.CONTACTNAME AS CONTACT, S.NAME AS STAFFNAME, NA2.NAME AS CLIENTNAME, J.NAME AS JOBNAME, NSU.NAME AS SUPPLIERNAME, T.TASKDESC, T.STARTDATETIME, T.EndDateTime, T.StaffID,SC.Name as CreatedByName ,T.AssignToID, T.CallTypeID, SA.Name as AssignToStaffName, CT.Description as CallType, T.TASKSTATUS, T.TASKPRIORITY, T.Location, T.History, T.TASKREMIND, T.REMINDTIME, T.TASKNOTES, S.Name, T.RefID,T.IsRecurrence,T.Type,T.DayNumber,T.DayOfWeekMask,T.EndTime,T.Periodicity,T.MonthOfYear,T.WeekOfMonth, T.WeekDays,T.NoEndDate,T.OccurrenceCount,T.PatternStartDate,T.PatternEndDate,T.StartTime,T.Range, T.AllDay,T.OffSite, T.LastChangedOn, T.CreatedOn,T.OriginalID FROM TASK T LEFT OUTER JOIN JOB J ON T.JOBID = J.ID LEFT OUTER JOIN STAFF S ON T.STAFFID = S.ID LEFT OUTER JOIN CLIENT C ON T.CLIENTID = C.ID LEFT JOIN NAME NA2 ON  C.NAMEID = NA2.ID Left Join Supplier SU on T.SupplierID = SU.ID Left Join Name NSU on NSU.ID = SU.NameID Left Join Staff SA on T.AssignToID = SA.ID Left Join Staff SC on T.CreatedBy = SC.ID Left Join CommType CT on T.CallTypeID = CT.ID WHERE T.TASKTYPE IN (" + strTypeParams + ") AND (T.History != 'Yes' or T.History is null) ";

            // Each bound is added only when IsBlankDate does not flag the date. Both bounds are
            // inclusive on STARTDATETIME, and the same test gates the matching parameter below.
            if (!this.IsBlankDate(dtFromDate))
                SQLString += " AND T.STARTDATETIME >= @FROMDATE ";

            if (!this.IsBlankDate(dtToDate))
                SQLString += " AND T.STARTDATETIME <= @TODATE ";

            // The staff filter matches owner or assignee only. There is no taskdetail union in
            // this overload.
            if (StaffID > 0)
                SQLString = SQLString + " AND (T.STAFFID = @STAFFID OR T.AssignToID = " + intStaffID.ToString() + ") ";
            // When boolAll is false, rows marked 'Completed' are dropped. Rows with a null status
            // are kept by the explicit null test.
            if (boolAll == false)
                SQLString += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null)";
            SQLString += " ORDER BY T.STARTDATETIME DESC";
            SqlCommand SQLComm = new SqlCommand(SQLString, this.Connection);

            // The values are bound in list order, so @TASKTYPE0 receives the first parsed item.
            for (int i = 0; i < lstTypes.Count; i++)
            {
                SQLComm.Parameters.Add(new SqlParameter("@TASKTYPE" + i.ToString(), SqlDbType.VarChar));
                SQLComm.Parameters["@TASKTYPE" + i.ToString()].Value = lstTypes[i];
            }

            if (!this.IsBlankDate(dtFromDate))
            {
                SQLComm.Parameters.Add(new SqlParameter("@FROMDATE", SqlDbType.DateTime));
                SQLComm.Parameters["@FROMDATE"].Value = dtFromDate;
            }

            if (!this.IsBlankDate(dtToDate))
            {
                SQLComm.Parameters.Add(new SqlParameter("@TODATE", SqlDbType.DateTime));
                SQLComm.Parameters["@TODATE"].Value = dtToDate;
            }

            if (StaffID > 0)
            {
                SQLComm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
                SQLComm.Parameters["@STAFFID"].Value = intStaffID;
            }

            SqlDataReader SQLReader = null;

            try
            {
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                SQLReader = SQLComm.ExecuteReader();
              
                // This layout differs from the first overload's: Location follows TASKPRIORITY,
                // and the recurrence fields are typed Int32 or DateTime. The array passed to
                // Rows.Add below must follow this order.
                tblTaskData.Columns.Add("TASKTYPE", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("STAFFNAME", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("CLIENTNAME", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("JOBNAME", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("SUPPLIERNAME", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("CONTACT", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("TASKDESC", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("STARTDATETIME", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("ENDDATETIME", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("ID", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("TASKSTATUS", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("TASKPRIORITY", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("Location", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("TASKREMIND", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("REMINDTIME", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("TASKNOTES", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("StaffID", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("CreatedByName", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("AssignToID", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("AssignToStaffName", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("CallType", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("Name", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("RefID", System.Type.GetType("System.Int32"));
                tblTaskData.Columns.Add("IsRecurrence", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("Type", System.Type.GetType("System.Int32"));
                tblTaskData.Columns.Add("DayNumber", System.Type.GetType("System.Int32"));
                tblTaskData.Columns.Add("DayOfWeekMask", System.Type.GetType("System.Int32"));
                tblTaskData.Columns.Add("EndTime", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("Periodicity", System.Type.GetType("System.Int32"));
                tblTaskData.Columns.Add("MonthOfYear", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("WeekOfMonth", System.Type.GetType("System.Int32"));
                tblTaskData.Columns.Add("WeekDays", System.Type.GetType("System.Int32"));
                tblTaskData.Columns.Add("NoEndDate", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("OccurrenceCount", System.Type.GetType("System.Int32"));
                tblTaskData.Columns.Add("PatternStartDate", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("PatternEndDate", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("StartTime", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("Range", System.Type.GetType("System.Int32"));
                tblTaskData.Columns.Add("AllDay", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("OffSite", System.Type.GetType("System.String"));
                tblTaskData.Columns.Add("LastChangedOn", System.Type.GetType("System.DateTime"));
                tblTaskData.Columns.Add("OriginalID", System.Type.GetType("System.Int32"));
             
                while (SQLReader.Read())
                {
                    // Empty date fields default to DateTime.MinValue, as in the first overload.
                    DateTime dtRemindTime = Convert.ToDateTime(null);
                    if (SQLReader["REMINDTIME"].ToString().Length > 0) dtRemindTime = Convert.ToDateTime(SQLReader["REMINDTIME"].ToString());

                    DateTime dtStartTime = Convert.ToDateTime(null);
                    if (SQLReader["STARTDATETIME"].ToString().Length > 0) dtStartTime = Convert.ToDateTime(SQLReader["STARTDATETIME"].ToString());
                 
                    DateTime dtEndTime = Convert.ToDateTime(null);
                    if (SQLReader["ENDDATETIME"].ToString().Length > 0) dtEndTime = Convert.ToDateTime(SQLReader["ENDDATETIME"].ToString());
                   
                    int intRefID;
                    // Empty integer fields become 0. A non-numeric value makes Convert.ToInt32
                    // throw a FormatException, which is not handled here.
                    if (SQLReader["RefID"].ToString().Length > 0) intRefID = Convert.ToInt32(SQLReader["RefID"]);
                    else intRefID = 0;
                   
                    string strisRecurrence;
                    if (SQLReader["IsRecurrence"].ToString().Length > 0) strisRecurrence = SQLReader["IsRecurrence"].ToString().Trim();
                    else strisRecurrence = "";
                  
                    int intType;
                    if (SQLReader["Type"].ToString().Length > 0) intType = Convert.ToInt32(SQLReader["Type"].ToString().Trim());
                    else intType = 0;
                   
                    int intDayNumber;
                    if (SQLReader["DayNumber"].ToString().Length > 0) intDayNumber = Convert.ToInt32(SQLReader["DayNumber"]);
                    else intDayNumber = 0;
                   
                    int intDayOfWeekMask;
                    if (SQLReader["DayOfWeekMask"].ToString().Length > 0) intDayOfWeekMask = Convert.ToInt32(SQLReader["DayOfWeekMask"]);
                    else intDayOfWeekMask = 0;
                    
                    DateTime dtEndTimes = Convert.ToDateTime(null);
                    if (SQLReader["EndTime"].ToString().Length > 0) dtEndTimes = Convert.ToDateTime(SQLReader["EndTime"].ToString());
                   
                    int intPeriodicity;
                    if (SQLReader["Periodicity"].ToString().Length > 0) intPeriodicity = Convert.ToInt32(SQLReader["Periodicity"]);
                    else intPeriodicity = 0;
                   
                    int intMonthOfYear;
                    // The value is parsed as an int, but the MonthOfYear column is typed String.
                    // DataTable converts it when the row is added, so 3 is stored as "3".
                    if (SQLReader["MonthOfYear"].ToString().Length > 0) intMonthOfYear = Convert.ToInt32(SQLReader["MonthOfYear"]);
                    else intMonthOfYear = 0;
                
                    int intWeekOfMonth;
                    if (SQLReader["WeekOfMonth"].ToString().Length > 0) intWeekOfMonth = Convert.ToInt32(SQLReader["WeekOfMonth"].ToString().Trim());
                    else intWeekOfMonth = 0;

                    int intWeekDays;
                    if (SQLReader["WeekDays"].ToString().Length > 0) intWeekDays = Convert.ToInt32(SQLReader["WeekDays"].ToString().Trim());
                    else intWeekDays = 0;
                   
                    string strNoEndDate;
                    if (SQLReader["NoEndDate"].ToString().Length > 0) strNoEndDate = SQLReader["NoEndDate"].ToString().Trim();
                    else strNoEndDate = "";

                    int intOccurenceCount;
                    if (SQLReader["OccurrenceCount"].ToString().Length > 0) intOccurenceCount = Convert.ToInt32(SQLReader["OccurrenceCount"].ToString().Trim());
                    else intOccurenceCount = 0;
                   
                    DateTime dtPatternStartDate = Convert.ToDateTime(null);
                    if (SQLReader["PatternStartDate"].ToString().Length > 0) dtPatternStartDate = Convert.ToDateTime(SQLReader["PatternStartDate"].ToString());

                    DateTime dtPatternEndDate = Convert.ToDateTime(null);
                    if (SQLReader["PatternEndDate"].ToString().Length > 0) dtPatternEndDate = Convert.ToDateTime(SQLReader["PatternEndDate"].ToString());
                   

                    DateTime dtStartTimes = Convert.ToDateTime(null);
                    if (SQLReader["StartTime"].ToString().Length > 0) dtStartTimes = Convert.ToDateTime(SQLReader["StartTime"].ToString());
             
                    int intRangeNumber;
                    if (SQLReader["Range"].ToString().Length > 0) intRangeNumber = Convert.ToInt32(SQLReader["Range"].ToString().Trim());
                    else intRangeNumber = 0;
                                    
                    DateTime dtLastChangedOn = Convert.ToDateTime(null);
                    // When LastChangedOn is empty, CreatedOn is used in its place, and empty
                    // values for both throw as in the first overload.
                    if (SQLReader["LastChangedOn"].ToString().Length > 0) dtLastChangedOn = Convert.ToDateTime(SQLReader["LastChangedOn"].ToString());
                    else dtLastChangedOn = Convert.ToDateTime(SQLReader["CreatedOn"].ToString());

                    int intOriginalID;
                    if (SQLReader["OriginalID"].ToString().Length > 0) intOriginalID = Convert.ToInt32(SQLReader["OriginalID"]);
                    else intOriginalID = 0;
                    // TASKTYPE is stored as read, so codes such as "SLeave" are not translated to
                    // display names here.
                    tblTaskData.Rows.Add(new object[] {SQLReader["TASKTYPE"].ToString(), SQLReader["STAFFNAME"].ToString(), 
                    SQLReader["CLIENTNAME"].ToString(), SQLReader["JOBNAME"].ToString(), SQLReader["SUPPLIERNAME"].ToString(), 
                    SQLReader["CONTACT"].ToString(), SQLReader["TASKDESC"].ToString(), dtStartTime, dtEndTime,  
                    SQLReader["ID"].ToString(), SQLReader["TASKSTATUS"].ToString(), SQLReader["TASKPRIORITY"].ToString(),
                    SQLReader["Location"].ToString(), SQLReader["TASKREMIND"].ToString(), dtRemindTime, SQLReader["TASKNOTES"].ToString(), SQLReader["StaffID"].ToString(), SQLReader["CreatedByName"].ToString(),
                    SQLReader["AssignToID"].ToString(), SQLReader["AssignToStaffName"].ToString(), SQLReader["CallType"].ToString(), 
                    SQLReader["Name"].ToString(),intRefID,strisRecurrence,intType,intDayNumber,intDayOfWeekMask,dtEndTimes,intPeriodicity,intMonthOfYear,intWeekOfMonth,intWeekDays,strNoEndDate,intOccurenceCount,dtPatternStartDate,dtPatternEndDate,dtStartTimes,intRangeNumber, SQLReader["AllDay"].ToString(), SQLReader["OffSite"].ToString(), dtLastChangedOn, intOriginalID});
                }

                // On success the connection stays open, the same as in the first overload.
                SQLReader.Close();
                SQLComm.Dispose();
                Cursor.Current = Cursors.Default;
                return tblTaskData;
            }
            catch (SqlException SQLex)
            {
                // Returns null with the message in ErrorMsg after closing the connection. A
                // non-SQL exception passes through without restoring the cursor.
                Cursor.Current = Cursors.Default;
                ErrorMsg = SQLex.Message;
                this.Connection.Close();
                if (SQLReader != null) SQLReader.Close();
                SQLComm.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Splits a comma list in which any item may be wrapped in single quotes, with two quotes
        /// inside a quoted item standing for one. For example, " A , 'B''s' ,,'' " yields ["A",
        /// "B's", ""]: unquoted items are trimmed and dropped when empty, while quoted items are
        /// kept exactly as written, even when empty.
        /// </summary>
        private static List<string> SplitTaskTypeList(string strList)
        {
            List<string> lstItems = new List<string>();
            // A null list gives an empty list, which the caller turns into an IN (NULL) clause.
            if (strList == null) return lstItems;
            StringBuilder sbItem = new StringBuilder();
            // boolInQuote is true while inside the quotes. boolQuoted stays true from the opening
            // quote until the next comma, so the item is kept even if it is empty.
            bool boolInQuote = false;
            bool boolQuoted = false;
            for (int i = 0; i < strList.Length; i++)
            {
                char c = strList[i];
                if (boolInQuote)
                {
                    if (c == '\'')
                    {
                        // A doubled quote inside a quoted item adds one quote and skips the
                        // second, so 'O''Neil' gives O'Neil. A single quote closes the item.
                        if (i + 1 < strList.Length && strList[i + 1] == '\'') { sbItem.Append('\''); i++; }
                        else boolInQuote = false;
                    }
                    else sbItem.Append(c);
                }
                else if (c == ',')
                {
                    // A comma ends the current item and resets both buffer and flags for the next
                    // one.
                    string strItem = boolQuoted ? sbItem.ToString() : sbItem.ToString().Trim();
                    if (boolQuoted || strItem.Length > 0) lstItems.Add(strItem);
                    sbItem.Length = 0;
                    boolQuoted = false;
                }
                else if (c == '\'' && !boolQuoted && sbItem.ToString().Trim().Length == 0)
                {
                    sbItem.Length = 0;
                    boolInQuote = true;
                    boolQuoted = true;
                }
                else if (!boolQuoted)
                {
                    sbItem.Append(c);
                }
            }
            // The last item follows the same trim and keep rules. If a quote is never closed,
            // everything after it becomes that final item.
            string strLast = boolQuoted ? sbItem.ToString() : sbItem.ToString().Trim();
            if (boolQuoted || strLast.Length > 0) lstItems.Add(strLast);
            return lstItems;
        }
        #endregion Data Fetch
    }
}
