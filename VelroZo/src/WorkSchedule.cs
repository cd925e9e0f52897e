/*
 * Holds one work schedule record in memory and moves it to and from the WorkSchedule table on SQL
 * Server, with codes and names joined in from Client, Job, Office, Department and Staff. A caller
 * sets Connection and UserID, fills the properties, then calls InsertData, UpdateData, FetchData
 * or DeleteData. Each of these calls opens the shared connection, runs its statements and closes
 * it again, and reports failure as false with the exception text in ErrorMsg. Writes run inside
 * one SqlTransaction, and UpdateData and DeleteData carry the change to linked Task rows through
 * WorkScheduleDtl. FetchGridData returns a filtered DataTable for a grid, the Get...Budget methods
 * return single budget figures, and SetLock and ReleaseLock pass the record's ID to UserLock.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;

namespace VelroZo
{
    /// <summary>
    /// Every data method replaces sqlComm with a new command and closes Connection before it
    /// returns, so calls on one instance run one after another and each leaves the connection
    /// closed.
    /// </summary>
    public class WorkSchedule
    {
        /// <summary>
        /// Identity of the WorkSchedule row, where 0 means not yet saved. InsertData fills it from
        /// the new identity, FetchData uses it as its first choice of filter, and UpdateData,
        /// DeleteData and the lock methods key on it.
        /// </summary>
        private int intWorkSchID;
        private string strDescription;
        /// <summary>
        /// Besides being saved, a positive value acts as a filter in FetchGridData and, together
        /// with JobID, in FetchData; UpdateData passes it to the client budget roll-up.
        /// </summary>
        private int intClientID;
        private string strClientCode;
        private string strClientName;
        private int intJobID;
        private string strJobCode;
        private string strJobName;
        private int intJobCategoryID;
        private string strJobCategoryDesc;
        /// <summary>
        /// DateTime.MinValue (year 1) in this field marks "no start date" throughout the class; the
        /// same holds for dtFinishDate.
        /// </summary>
        private DateTime dtStartDate;
        private DateTime dtFinishDate;
        private int intOfficeID;
        private string strOfficeDesc;
        private int intPartnerID;
        private string strPartnerCode;
        private string strPartnerName;
        private int intDepartmentID;
        private string strDepartmentDesc;
        private int intManagerID;
        private string strManagerCode;
        private string strManagerName;
        private int intLeadID;
        private string strLeadCode;
        private string strLeadName;
        /// <summary>
        /// Written to BudFees; when DraftActual is "Actual", UpdateData also copies it into the Job
        /// row's feesbudget and into the Client total.
        /// </summary>
        private Double dblBudgetedFees;
        private Double dblBudgetedWIP;
        private int intNoOfStaff;
        /// <summary>
        /// Starts as "Draft"; only the exact, case-sensitive text "Actual" makes UpdateData push
        /// the budgets to Job and Client.
        /// </summary>
        private string strDraftActual;
        private string strHeaderNarr;
        //Database
        private SqlConnection sqlConn;
        /// <summary>
        /// A new command is created by each data method and disposed at its end; UpdateData,
        /// DeleteData and FetchGridData run several statements on it by clearing its parameters in
        /// between.
        /// </summary>
        private SqlCommand sqlComm;
        /// <summary>
        /// Set by InsertData, UpdateData and DeleteData; after Commit or Rollback its Connection
        /// property is null, which UpdateData's catch block tests before rolling back.
        /// </summary>
        private SqlTransaction sqlTran;
        //Others
        private int intUserID;
        /// <summary>
        /// Holds the full exception text (ToString, with stack trace) of the last failed call, or
        /// "No Record Found" from FetchData; a later successful call does not clear it.
        /// </summary>
        private string strErrMsg;

        /// <summary>
        /// Every instance starts in the blank state set by Initialize, with Connection still null,
        /// so Connection has to be assigned before any data method runs.
        /// </summary>
        public WorkSchedule()
        {
            Initialize();
        }

        #region Class Methods

        /// <summary>
        /// Resets every property to its empty value: 0 for IDs, amounts and staff count, "" for
        /// text, DateTime.MinValue for both dates and "Draft" for DraftActual.
        /// </summary>
        private void Initialize()
        {
            this.WorkScheduleID = 0;
            this.Description = "";
            this.ClientID = 0;
            this.ClientCode = "";
            this.ClientName = "";
            this.JobID = 0;
            this.JobCode = "";
            this.JobName = "";
            this.JobCategoryID = 0;
            this.JobCategoryDesc = "";
            // Both dates are reset through Convert.ToDateTime(null), the same expression the write
            // methods compare against, so a record whose dates are never set saves NULL in
            // StartDate and FinishDate.
            this.StartDate = Convert.ToDateTime(null);
            this.FinishDate = Convert.ToDateTime(null);
            this.OfficeID = 0;
            this.OfficeDesc = "";
            this.PartnerID = 0;
            this.PartnerCode = "";
            this.PartnerName = "";
            this.DepartmentID = 0;
            this.DepartmentDesc = "";
            this.ManagerID = 0;
            this.ManagerCode = "";
            this.ManagerName = "";
            this.LeadID = 0;
            this.LeadCode = "";
            this.LeadName = "";
            this.BudgetedFees = 0;
            this.BudgetedWIP = 0;
            this.NoOfStaff = 0;
            this.DraftActual = "Draft";
            this.HeaderNarration = "";

            this.sqlConn = null;
            this.sqlComm = null;
            this.sqlTran = null;

            this.UserID = 0;
            this.ErrorMsg = "";
        }

        private bool Validate()
        {
            return true;
        }

        #endregion

        #region Data Methods

        /// <summary>
        /// Inserts the current properties as a new WorkSchedule row in one transaction and stores
        /// the generated ID in WorkScheduleID. Returns true on success. On any exception it rolls
        /// back, closes the connection, puts the exception text in ErrorMsg and returns false,
        /// leaving WorkScheduleID unchanged.
        /// </summary>
        public bool InsertData()
        {
            String strSQL;
            SqlDataReader objReader = null;

            // The wait cursor is set back to Cursors.Default on both the success path and the
            // failure path below.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // An already open connection is closed first, so the transaction always begins on
                // a freshly opened connection; UpdateData and DeleteData instead open the
                // connection only when it is closed.
                if (this.sqlConn.State == ConnectionState.Open)
                {
                    this.sqlConn.Close();
                }
                this.sqlConn.Open();
                this.sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;
                // The command must be enlisted in the transaction explicitly, because SqlClient
                // refuses to run a command that has no Transaction on a connection with a pending
                // local transaction.
                sqlComm.Transaction = this.sqlTran;

                strSQL = "";
                strSQL += "INSERT INTO WorkSchedule (ClientID, JobID, JobCategoryID, ";
                strSQL += "Description, StartDate, FinishDate, OfficeID, PartnerID, ";
                strSQL += "DepartmentID, ManagerID, LeadManagerID, BudFees, BudWIP, ";
                strSQL += "BudStaffNo, DraftActual,HeaderNarration, CreatedBy, CreatedOn) ";
                strSQL += "Values(@ClientID, @JobID, @JobCategoryID, @Description, ";
                strSQL += "@StartDate, @FinishDate, @OfficeID, @PartnerID, ";
                strSQL += "@DepartmentID, @ManagerID, @LeadManagerID, @BudFees, ";
                strSQL += "@BudWIP, @BudStaffNo, @DraftActual,@HeaderNarration, @CreatedBy, @CreatedOn) ";
                // The SELECT runs in the same batch as the INSERT, so the reader's first row
                // carries the last identity value generated in this session, which is read into
                // WorkScheduleID below.
                strSQL += "SELECT @@IDENTITY AS ID";

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlComm.Parameters["@ClientID"].Value = this.ClientID;
                sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                sqlComm.Parameters["@JobID"].Value = this.JobID;
                sqlComm.Parameters.Add(new SqlParameter("@JobCategoryID", SqlDbType.Int));
                sqlComm.Parameters["@JobCategoryID"].Value = this.JobCategoryID;
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = this.Description;
                sqlComm.Parameters.Add(new SqlParameter("@StartDate", SqlDbType.DateTime));
                // A StartDate equal to Convert.ToDateTime(null), that is DateTime.MinValue, is
                // sent as DBNull so the column stores NULL; any other value, such as a date chosen
                // by the user, is stored as it is, and FinishDate follows the same rule.
                if (this.StartDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@StartDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@StartDate"].Value = this.StartDate;
                }
                sqlComm.Parameters.Add(new SqlParameter("@FinishDate", SqlDbType.DateTime));
                if (this.FinishDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@FinishDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@FinishDate"].Value = this.FinishDate;
                }
                sqlComm.Parameters.Add(new SqlParameter("@OfficeID", SqlDbType.Int));
                sqlComm.Parameters["@OfficeID"].Value = this.OfficeID;
                sqlComm.Parameters.Add(new SqlParameter("@PartnerID", SqlDbType.Int));
                sqlComm.Parameters["@PartnerID"].Value = this.PartnerID;
                sqlComm.Parameters.Add(new SqlParameter("@DepartmentID", SqlDbType.Int));
                sqlComm.Parameters["@DepartmentID"].Value = this.DepartmentID;
                sqlComm.Parameters.Add(new SqlParameter("@ManagerID", SqlDbType.Int));
                sqlComm.Parameters["@ManagerID"].Value = this.ManagerID;
                sqlComm.Parameters.Add(new SqlParameter("@LeadManagerID", SqlDbType.Int));
                // The LeadID property feeds the LeadManagerID column.
                sqlComm.Parameters["@LeadManagerID"].Value = this.LeadID;
                sqlComm.Parameters.Add(new SqlParameter("@BudFees", SqlDbType.Float));
                sqlComm.Parameters["@BudFees"].Value = this.BudgetedFees;
                sqlComm.Parameters.Add(new SqlParameter("@BudWIP", SqlDbType.Float));
                sqlComm.Parameters["@BudWIP"].Value = this.BudgetedWIP;
                // NoOfStaff is stored in the BudStaffNo column.
                sqlComm.Parameters.Add(new SqlParameter("@BudStaffNo", SqlDbType.Int));
                sqlComm.Parameters["@BudStaffNo"].Value = this.NoOfStaff;
                sqlComm.Parameters.Add(new SqlParameter("@DraftActual", SqlDbType.VarChar));
                sqlComm.Parameters["@DraftActual"].Value = this.DraftActual;
                sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                sqlComm.Parameters["@HeaderNarration"].Value = this.HeaderNarration;
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                // CreatedBy takes UserID, so UserID has to be set before saving or the row records
                // 0.
                sqlComm.Parameters["@CreatedBy"].Value = this.UserID;
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                // DateTime.Today carries no time of day, so CreatedOn holds midnight of the save
                // date.
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;

                // ExecuteReader is used instead of ExecuteNonQuery because the batch ends with a
                // SELECT; if no row comes back, WorkScheduleID keeps its previous value.
                objReader = sqlComm.ExecuteReader();
                if (objReader.Read()) this.WorkScheduleID = Convert.ToInt32(objReader["ID"]);
                // The reader is closed before Commit because the connection cannot run another
                // command while a reader is open on it.
                objReader.Close();

                this.sqlTran.Commit();
                sqlComm.Dispose();
                this.Connection.Close();

                Cursor.Current = Cursors.Default;
                return true;

            }
            catch (Exception duplicateException)
            {
                // This catch takes any Exception, not only SQL errors, so ErrorMsg can also hold
                // connection or conversion failures.
                this.strErrMsg = duplicateException.ToString();
                // Rollback undoes the insert; the reader is then closed only if the failure
                // happened after it was opened and before it was closed.
                this.sqlTran.Rollback();
                if (objReader != null && objReader.IsClosed == false)
                {
                    objReader.Close();
                }
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Writes the fees and WIP budgets to one Job row, then recomputes the owning Client's
        /// totals as sums over all its Job rows and writes them with the same dates. It runs on the
        /// caller's open command and connection, with no transaction of its own, and any exception
        /// goes to the caller. Example: job 7 gets feesbudget 5000 while the client's other jobs
        /// hold 12000 in total; the job update runs before the sum, so the Client row receives
        /// 17000.
        /// </summary>
        private void UpdateFeesWIPBudget(SqlCommand objCommand, int cid, int jid
            , double feesbudget, DateTime feesbudgetdt
            , double wipbudget, DateTime wipbudgetdt)
        {
            string strSQL = "Update Job Set feesbudget=@feesbudget, feesbudgetDt=@feesbudgetDt, " +
                "WipBudget=@WipBudget, WipBudgetDt=@WipBudgetDt Where ID=@ID";
            objCommand.CommandText = strSQL;

            // Clears the parameters
            objCommand.Parameters.Clear();
            objCommand.Parameters.Add("@feesbudget", SqlDbType.Decimal);
            objCommand.Parameters.Add("@wipbudget", SqlDbType.Decimal);
            // Each date parameter is added first and then given its value by AddDateParameter,
            // which looks the parameter up by name, so the Add call must come before it.
            objCommand.Parameters.Add("@feesbudgetdt", SqlDbType.DateTime);
            this.AddDateParameter(objCommand, "@feesbudgetdt", feesbudgetdt);
            objCommand.Parameters.Add("@wipbudgetdt", SqlDbType.DateTime);
            this.AddDateParameter(objCommand, "@wipbudgetdt", wipbudgetdt);
            objCommand.Parameters.Add("@ID", SqlDbType.Int);

            objCommand.Parameters["@feesbudget"].Value = feesbudget;
            objCommand.Parameters["@wipbudget"].Value = wipbudget;
            // @ID takes the job ID, so only that Job row is changed by this statement.
            objCommand.Parameters["@ID"].Value = jid;
            objCommand.ExecuteNonQuery();

            // Recalculate Client
            strSQL = "Select Sum(feesbudget) as totfees, Sum(wipbudget) as totwip " +
                "from Job Where Clientid=@ClientID ";
            // The sum runs after the job update, so the new job figures are part of the client
            // totals.
            objCommand.CommandText = strSQL;
            objCommand.Parameters.Clear();
            objCommand.Parameters.Add("@ClientID", SqlDbType.Int);
            objCommand.Parameters["@ClientID"].Value = cid;

            // A SUM without GROUP BY returns exactly one row, so this loop runs once and leaves
            // the two totals for the Client update.
            SqlDataReader objReader = objCommand.ExecuteReader();
            double totfeesbudget = 0;
            double totwipbudget = 0;
            while (objReader.Read())
            {
                totfeesbudget = Convert.ToDouble(objReader["totfees"].ToString());
                totwipbudget = Convert.ToDouble(objReader["totwip"].ToString());
            }
            // The reader must be closed before the same command runs the Client update.
            objReader.Close();

            strSQL = "Update Client Set feesbudget=@feesbudget, feesbudgetDt=@feesbudgetDt, " +
                "WipBudget=@WipBudget, WipBudgetDt=@WipBudgetDt Where ID=@ClientID ";
            objCommand.CommandText = strSQL;

            // Clears the parameters
            objCommand.Parameters.Clear();
            objCommand.Parameters.Add("@feesbudget", SqlDbType.Decimal);
            objCommand.Parameters.Add("@wipbudget", SqlDbType.Decimal);
            objCommand.Parameters.Add("@feesbudgetdt", SqlDbType.DateTime);
            // The Client row gets the dates passed in for the job, not dates derived from its
            // jobs.
            this.AddDateParameter(objCommand, "@feesbudgetdt", feesbudgetdt);
            objCommand.Parameters.Add("@wipbudgetdt", SqlDbType.DateTime);
            this.AddDateParameter(objCommand, "@wipbudgetdt", wipbudgetdt);
            objCommand.Parameters.Add("@ClientID", SqlDbType.Int);

            objCommand.Parameters["@feesbudget"].Value = totfeesbudget;
            objCommand.Parameters["@wipbudget"].Value = totwipbudget;
            // @ClientID selects the Client row, while the budget parameters carry the totals
            // summed above.
            objCommand.Parameters["@ClientID"].Value = cid;
            objCommand.ExecuteNonQuery();
        }
         

        /// <summary>
        /// Sets the value of a parameter already in objCmd's collection, sending DBNull when the
        /// date's year is 1, which covers DateTime.MinValue and so the unset dates left by
        /// Initialize. Example: a StartDate never set after construction has year 1 and is stored
        /// as NULL, while any real date keeps its value. The name must match an added parameter, or
        /// the collection indexer throws.
        /// </summary>
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1) ? dtValue : System.Convert.DBNull;
        }

        /// <summary>
        /// Saves the current properties over the WorkSchedule row with WorkScheduleID and copies
        /// ClientID, JobID and DraftActual to the Task rows linked through WorkScheduleDtl. For an
        /// "Actual" schedule it then pushes the budgets to Job and Client. The first two statements
        /// share one transaction; the budget step runs after that commit on a command of its own.
        /// Returns true on success, or false with the exception text in ErrorMsg.
        /// </summary>
        public bool UpdateData()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // An open connection is reused here, unlike InsertData, which closes and reopens
                // it.
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }
                this.sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = this.sqlTran;

                String strSQL = "";
                strSQL += "UPDATE WorkSchedule SET ClientID = @ClientID, JobID = @JobID, ";
                strSQL += "JobCategoryID = @JobCategoryID, Description = @Description, ";
                strSQL += "StartDate = @StartDate, FinishDate = @FinishDate, ";
                strSQL += "OfficeID = @OfficeID, PartnerID = @PartnerID, ";
                strSQL += "DepartmentID = @DepartmentID, ManagerID = @ManagerID, ";
                strSQL += "LeadManagerID = @LeadManagerID, BudFees = @BudFees, ";
                strSQL += "BudWIP = @BudWIP, BudStaffNo = @BudStaffNo, DraftActual = @DraftActual,HeaderNarration=@HeaderNarration, ";
                strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                strSQL += "WHERE ID = @ID ";

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlComm.Parameters["@ClientID"].Value = this.ClientID;
                sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                sqlComm.Parameters["@JobID"].Value = this.JobID;
                sqlComm.Parameters.Add(new SqlParameter("@JobCategoryID", SqlDbType.Int));
                sqlComm.Parameters["@JobCategoryID"].Value = this.JobCategoryID;
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = this.Description;
                sqlComm.Parameters.Add(new SqlParameter("@StartDate", SqlDbType.DateTime));
                if (this.StartDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@StartDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@StartDate"].Value = this.StartDate;
                }
                sqlComm.Parameters.Add(new SqlParameter("@FinishDate", SqlDbType.DateTime));
                if (this.FinishDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@FinishDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@FinishDate"].Value = this.FinishDate;
                }
                sqlComm.Parameters.Add(new SqlParameter("@OfficeID", SqlDbType.Int));
                sqlComm.Parameters["@OfficeID"].Value = this.OfficeID;
                sqlComm.Parameters.Add(new SqlParameter("@PartnerID", SqlDbType.Int));
                sqlComm.Parameters["@PartnerID"].Value = this.PartnerID;
                sqlComm.Parameters.Add(new SqlParameter("@DepartmentID", SqlDbType.Int));
                sqlComm.Parameters["@DepartmentID"].Value = this.DepartmentID;
                sqlComm.Parameters.Add(new SqlParameter("@ManagerID", SqlDbType.Int));
                sqlComm.Parameters["@ManagerID"].Value = this.ManagerID;
                sqlComm.Parameters.Add(new SqlParameter("@LeadManagerID", SqlDbType.Int));
                sqlComm.Parameters["@LeadManagerID"].Value = this.LeadID;
                sqlComm.Parameters.Add(new SqlParameter("@BudFees", SqlDbType.Float));
                sqlComm.Parameters["@BudFees"].Value = this.BudgetedFees;
                sqlComm.Parameters.Add(new SqlParameter("@BudWIP", SqlDbType.Float));
                sqlComm.Parameters["@BudWIP"].Value = this.BudgetedWIP;
                sqlComm.Parameters.Add(new SqlParameter("@BudStaffNo", SqlDbType.Int));
                sqlComm.Parameters["@BudStaffNo"].Value = this.NoOfStaff;
                sqlComm.Parameters.Add(new SqlParameter("@DraftActual", SqlDbType.VarChar));
                sqlComm.Parameters["@DraftActual"].Value = this.DraftActual;
                sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                sqlComm.Parameters["@HeaderNarration"].Value = this.HeaderNarration;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
                sqlComm.Parameters["@LastChangedBy"].Value = this.UserID;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                // LastChangedOn, like CreatedOn on insert, stores today's date at midnight.
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // With WorkScheduleID at 0, for a record never saved, the UPDATE matches no row
                // and raises no error.
                sqlComm.Parameters["@ID"].Value = this.WorkScheduleID;

                sqlComm.ExecuteNonQuery();
                // The parameters are cleared so the next statement starts from an empty collection
                // and declares only the four names it uses.
                sqlComm.Parameters.Clear();

                strSQL = "";
                // Task rows are reached through WorkScheduleDtl: every Task whose PlanID is the ID
                // of a detail row of this schedule takes the header's ClientID, JobID and
                // DraftActual, which keeps them in step with the schedule.
                strSQL += "UPDATE TASK SET ClientID = @ClientID, JobID = @JobID, ";
                strSQL += "DraftActual = @DraftActual ";
                strSQL += "WHERE PlanID IN (SELECT ID FROM WorkScheduleDtl ";
                strSQL += "WHERE WorkScheduleID = @WorkScheduleID)";

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlComm.Parameters["@ClientID"].Value = this.ClientID;
                sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                sqlComm.Parameters["@JobID"].Value = this.JobID;
                sqlComm.Parameters.Add(new SqlParameter("@DraftActual", SqlDbType.VarChar));
                sqlComm.Parameters["@DraftActual"].Value = this.DraftActual;
                sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID", SqlDbType.Int));
                sqlComm.Parameters["@WorkScheduleID"].Value = this.WorkScheduleID;

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                // From this commit on, the schedule and task changes stay saved even if the budget
                // step below fails.
                this.sqlTran.Commit();
                sqlComm.Dispose();
                this.Connection.Close();
                // Budget update
                SqlCommand s = new SqlCommand();
                s.Connection = this.Connection;
                this.Connection.Open();
                // Only the exact text "Actual" starts the roll-up; a "Draft" schedule leaves the
                // Job and Client budgets untouched.
                if (this.DraftActual == "Actual")
                {
                    // StartDate is passed as both the fees budget date and the WIP budget date;
                    // intClientID and intJobID are the fields behind ClientID and JobID.
                    this.UpdateFeesWIPBudget(s, this.intClientID, this.intJobID
                        , this.BudgetedFees, this.StartDate
                        , this.BudgetedWIP, this.StartDate);
                }
                s.Dispose();
                s = null;
                this.Connection.Close();

                Cursor.Current = Cursors.Default;
                return true;

            }
            catch (Exception duplicateException)
            {
                this.strErrMsg = duplicateException.ToString();
                // After Commit the transaction's Connection is null, so this test skips Rollback
                // when the failure came from the budget step, and also when sqlTran is null or
                // left over from an earlier, finished call.
                if (this.sqlTran != null && this.sqlTran.Connection != null) this.sqlTran.Rollback();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Returns a DataTable with one row per WorkSchedule matching the filters, for display in a
        /// grid, or null when a SqlException occurs. ClientID, JobID and JobCategoryID on this
        /// instance act as filters when positive, and so does StaffID; all active filters are
        /// joined with AND. The Staff column is filled afterwards by a second query per row that
        /// lists the distinct staff codes from WorkScheduleDtl.
        /// </summary>
        public DataTable FetchGridData(int StaffID)
        {
            string strSQL, strStaff;
            // blnWhr records whether WHERE has been written, so the first active filter starts
            // with WHERE and each later one with AND.
            bool blnWhr = false;
            SqlDataReader objReader = null;
            DataTable objDT = null;
            int intID;
            object objStartDt, objFinDt;
            double dblBudWIP = 0;

            Cursor.Current = Cursors.WaitCursor;

            strSQL = "Select WS.ID, WS.ClientID, WS.JobID, WS.JobCategoryID, ";
            strSQL += "WS.Description, WS.StartDate, WS.FinishDate, WS.OfficeID, ";
            strSQL += "WS.PartnerID, WS.DepartmentID, WS.ManagerID,WS.LeadManagerID, ";
            strSQL += "WS.BudFees, WS.BudWIP, WS.DraftActual,WS.HeaderNarration, CLN.Name As ClientName, ";
            strSQL += "CL.Code As ClientCode, JB.Code As JobCode, JB.Name As JobName, ";
            strSQL += "JC.Description As JobCatDesc, OC.Description As OfficeDesc, ";
            strSQL += "DP.Description As DepartmentDesc, PT.Code As PartnerCode, ";
            strSQL += "PT.Name As PartnerName, MG.Code As ManagerCode, ";
            strSQL += "MG.Name As ManagerName, LM.Code As LeadManagerCode, ";
            strSQL += "LM.Name As LeadManagerName, SC.Name As CreaterName ";
            strSQL += "From WorkSchedule WS ";
            strSQL += "LEFT OUTER JOIN Client CL ON WS.ClientID = CL.ID ";
            strSQL += "LEFT OUTER JOIN NAME CLN ON CL.NameID = CLN.ID ";
            strSQL += "LEFT OUTER JOIN Job JB ON WS.JobID = JB.ID ";
            strSQL += "LEFT OUTER JOIN JobCategory JC ON WS.JobCategoryID = JC.ID ";
            strSQL += "LEFT OUTER JOIN Office OC ON WS.OfficeID = OC.ID ";
            strSQL += "LEFT OUTER JOIN Department DP ON WS.DepartmentID = DP.ID ";
            strSQL += "LEFT OUTER JOIN Staff PT ON WS.PartnerID = PT.ID ";
            strSQL += "LEFT OUTER JOIN Staff MG ON WS.ManagerID = MG.ID ";
            strSQL += "LEFT OUTER JOIN Staff LM ON WS.LeadManagerID = LM.ID ";
            strSQL += "LEFT OUTER JOIN Staff SC ON WS.CreatedBy = SC.ID ";

            // Example: ClientID 5, JobID 0 and JobCategoryID 3 produce "WHERE WS.ClientID =
            // @ClientID AND WS.JobCategoryID = @JobCategoryID"; with all filters at 0 and StaffID
            // 0 there is no WHERE and every schedule is returned.
            if (this.ClientID > 0)
            {
                blnWhr=true;
                strSQL += "WHERE WS.ClientID = @ClientID ";
            }
            if (this.JobID > 0)
            {
                if (blnWhr)
                {
                    strSQL += "AND WS.JobID = @JobID ";
                }
                else
                {
                    blnWhr = true;
                    strSQL += "WHERE WS.JobID = @JobID ";
                }
            }
            if (this.JobCategoryID > 0)
            {
                if (blnWhr)
                {
                    strSQL += "AND WS.JobCategoryID = @JobCategoryID ";
                }
                else
                {
                    blnWhr = true;
                    strSQL += "WHERE WS.JobCategoryID = @JobCategoryID ";
                }
            }
            // A staff filter keeps schedules where that staff member is partner, manager or lead
            // manager, and also those with all three set to 0; the outer parentheses keep the ORs
            // inside this single condition so it combines correctly with the filters before it.
            if (StaffID > 0)
            {
                if (blnWhr)
                {
                    strSQL += "AND ((WS.PartnerID = @StaffID OR WS.ManagerID = @StaffID OR ";
                    strSQL += "WS.LeadManagerID = @StaffID) ";
                    strSQL += "OR (WS.PartnerID = 0 AND WS.ManagerID = 0 AND WS.LeadManagerID = 0)) ";
                }
                else
                {
                    blnWhr = true;
                    strSQL += "WHERE ((WS.PartnerID = @StaffID OR WS.ManagerID = @StaffID OR ";
                    strSQL += "WS.LeadManagerID = @StaffID) ";
                    strSQL += "OR (WS.PartnerID = 0 AND WS.ManagerID = 0 AND WS.LeadManagerID = 0)) ";
                }
            }
            try
            {
                sqlComm = new SqlCommand();
                objDT = new DataTable();
                sqlComm.Connection = this.Connection;
                sqlComm.CommandText = strSQL;
                // Parameters are added under the same tests as the WHERE clauses, so every
                // placeholder in the text gets a value and no unused parameter is sent.
                if (this.ClientID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                    sqlComm.Parameters["@ClientID"].Value = this.ClientID;
                }
                if (this.JobID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    sqlComm.Parameters["@JobID"].Value = this.JobID;
                }
                if (this.JobCategoryID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@JobCategoryID", SqlDbType.Int));
                    sqlComm.Parameters["@JobCategoryID"].Value = this.JobCategoryID;
                }
                if (StaffID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                    sqlComm.Parameters["@StaffID"].Value = StaffID;
                }

                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }
                objReader = sqlComm.ExecuteReader();
                // Column order must match the positional object array added in the loop below;
                // Staff is the twelfth column and receives an empty string there.
                objDT.Columns.Add("ID", Type.GetType("System.Int32"));
                objDT.Columns.Add("ClientName", Type.GetType("System.String"));
                objDT.Columns.Add("JobName", Type.GetType("System.String"));
                objDT.Columns.Add("Description", Type.GetType("System.String"));
                objDT.Columns.Add("JobCatDesc", Type.GetType("System.String"));
                objDT.Columns.Add("StartDate", Type.GetType("System.DateTime"));
                objDT.Columns.Add("FinishDate", Type.GetType("System.DateTime"));
                objDT.Columns.Add("OfficeDesc", Type.GetType("System.String"));
                objDT.Columns.Add("PartnerName", Type.GetType("System.String"));
                objDT.Columns.Add("ManagerName", Type.GetType("System.String"));
                objDT.Columns.Add("LeadManagerName", Type.GetType("System.String"));
                objDT.Columns.Add("Staff", Type.GetType("System.String"));
                objDT.Columns.Add("ClientCode", Type.GetType("System.String"));
                objDT.Columns.Add("JobCode", Type.GetType("System.String"));
                objDT.Columns.Add("PartnerCode", Type.GetType("System.String"));
                objDT.Columns.Add("DepartmentDesc", Type.GetType("System.String"));
                objDT.Columns.Add("ManagerCode", Type.GetType("System.String"));
                objDT.Columns.Add("LeadManagerCode", Type.GetType("System.String"));
                objDT.Columns.Add("BudFees", Type.GetType("System.Double"));
                objDT.Columns.Add("BudWIP", Type.GetType("System.Double"));
                objDT.Columns.Add("HeaderNarration", Type.GetType("System.String"));
                // CreatedBy is a text column filled with the creator's staff name from the SC
                // join, not the numeric ID.
                objDT.Columns.Add("CreatedBy", Type.GetType("System.String"));
                while (objReader.Read())
                {
                    // dblBudWIP is reset for each row, so a NULL BudWIP shows 0 instead of the
                    // previous row's value.
                    dblBudWIP = 0;
                    // A NULL date becomes null in the value array, so the row takes the column
                    // default, DBNull, instead of a date.
                    if (objReader["StartDate"] == System.DBNull.Value)
                    {
                        objStartDt = null;
                    }
                    else
                    {
                        objStartDt = Convert.ToDateTime(objReader["StartDate"]);
                    }

                    if (objReader["FinishDate"] == System.DBNull.Value)
                    {
                        objFinDt = null;
                    }
                    else
                    {
                        objFinDt = Convert.ToDateTime(objReader["FinishDate"]);
                    }
                    if (objReader["BudWIP"] != System.DBNull.Value)
                    {
                        dblBudWIP = Convert.ToDouble(objReader["BudWIP"]);
                    }
                    // Convert.ToString turns NULL text from an unmatched LEFT JOIN into an empty
                    // string.
                    objDT.Rows.Add(new Object[]{Convert.ToInt32(objReader["ID"]),
                        Convert.ToString(objReader["ClientName"]),
                        Convert.ToString(objReader["JobName"]),
                        Convert.ToString(objReader["Description"]),
                        Convert.ToString(objReader["JobCatDesc"]),                        
                        objStartDt, objFinDt,
                        Convert.ToString(objReader["OfficeDesc"]),
                        Convert.ToString(objReader["PartnerName"]),
                        Convert.ToString(objReader["ManagerName"]),
                        Convert.ToString(objReader["LeadManagerName"]),"",
                        Convert.ToString(objReader["ClientCode"]),
                        Convert.ToString(objReader["JobCode"]),
                        Convert.ToString(objReader["PartnerCode"]),
                        Convert.ToString(objReader["DepartmentDesc"]),
                        Convert.ToString(objReader["ManagerCode"]),
                        Convert.ToString(objReader["LeadManagerCode"]),
                        Convert.ToDouble(objReader["BudFees"]),dblBudWIP
                        ,Convert.ToString(objReader["HeaderNarration"])
                        ,Convert.ToString(objReader["CreaterName"])});
                }
                objReader.Close();

                // With the first reader closed, the same command and open connection serve one
                // staff query per grid row, so n schedules cost n extra round trips.
                foreach (DataRow dr in objDT.Rows)
                {
                    intID = Convert.ToInt32(dr["ID"]);
                    // DISTINCT drops repeated staff codes within the same schedule.
                    strSQL = "SELECT Distinct S.Code FROM WorkScheduleDtl W ";
                    strSQL += "LEFT OUTER JOIN Staff S ON W.StaffID = S.ID ";
                    strSQL += "WHERE W.WorkScheduleID = @WorkScheduleID ";

                    sqlComm.Parameters.Clear();
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID", SqlDbType.Int));
                    sqlComm.Parameters["@WorkScheduleID"].Value = intID;

                    objReader = sqlComm.ExecuteReader();
                    strStaff = "";
                    while (objReader.Read())
                    {
                        // A comma is added only once strStaff holds non-blank text. Example: codes
                        // "AB" and "CD" give "AB,CD"; a NULL code from the LEFT JOIN that arrives
                        // first adds nothing, so NULL then "AB" gives "AB".
                        if (strStaff.Trim() != "")
                        {
                            strStaff += ",";
                        }
                        strStaff += Convert.ToString(objReader["Code"]);
                    }
                    dr["Staff"] = strStaff;
                    objReader.Close();
                }

                sqlComm.Dispose();
                this.Connection.Close();

                Cursor.Current = Cursors.Default;

                return objDT;
            }
            catch (SqlException sqlException)
            {
                // Only SqlException is caught here; the partly built table is dropped and null
                // returned, so a caller has to check for null before binding the result.
                this.ErrorMsg = sqlException.ToString();
                if (objReader != null) objReader.Close();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Loads one WorkSchedule row, with its joined codes and names, into this instance's
        /// properties. The row is chosen by WorkScheduleID when it is positive, otherwise by
        /// ClientID and JobID when both are positive. Returns true when a row was read. With no row
        /// it sets ErrorMsg to "No Record Found" and returns false, and a SqlException also returns
        /// false with its text in ErrorMsg.
        /// </summary>
        public bool FetchData()
        {
            String strSQL;
            SqlDataReader objReader = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;
                strSQL = "Select WS.ID, WS.ClientID, WS.JobID, WS.JobCategoryID, ";
                strSQL += "WS.Description, WS.StartDate, WS.FinishDate, WS.OfficeID, ";
                strSQL += "WS.PartnerID, WS.DepartmentID, WS.ManagerID,WS.LeadManagerID, ";
                strSQL += "WS.BudFees, WS.BudWIP, WS.DraftActual,WS.HeaderNarration, CLN.Name As ClientName, ";
                strSQL += "CL.Code As ClientCode, JB.Code As JobCode, JB.Name As JobName, ";
                strSQL += "JC.Description As JobCatDesc, OC.Description As OfficeDesc, ";
                strSQL += "DP.Description As DepartmentDesc, PT.Code As PartnerCode, ";
                strSQL += "PT.Name As PartnerName, MG.Code As ManagerCode, ";
                strSQL += "MG.Name As ManagerName, LM.Code As LeadManagerCode, ";
                strSQL += "LM.Name As LeadManagerName, WS.BudStaffNo ";
                strSQL += "From WorkSchedule WS ";
                strSQL += "LEFT OUTER JOIN Client CL ON WS.ClientID = CL.ID ";
                strSQL += "LEFT OUTER JOIN NAME CLN ON CL.NameID = CLN.ID ";
                strSQL += "LEFT OUTER JOIN Job JB ON WS.JobID = JB.ID ";
                strSQL += "LEFT OUTER JOIN JobCategory JC ON WS.JobCategoryID = JC.ID ";
                strSQL += "LEFT OUTER JOIN Office OC ON WS.OfficeID = OC.ID ";
                strSQL += "LEFT OUTER JOIN Department DP ON WS.DepartmentID = DP.ID ";
                strSQL += "LEFT OUTER JOIN Staff PT ON WS.PartnerID = PT.ID ";
                strSQL += "LEFT OUTER JOIN Staff MG ON WS.ManagerID = MG.ID ";
                strSQL += "LEFT OUTER JOIN Staff LM ON WS.LeadManagerID = LM.ID ";

                // When neither key is set, no WHERE clause is added, and whichever row the server
                // returns first, in no defined order, is loaded.
                if (WorkScheduleID > 0)
                {
                    strSQL += "WHERE WS.ID = @ID";
                }
                else if (ClientID > 0 && JobID > 0)
                {
                    strSQL += "WHERE WS.ClientID = @CLIENTID AND WS.JOBID = @JOBID";
                }

                sqlComm.CommandText = strSQL;
                if (WorkScheduleID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = WorkScheduleID;
                }
                else if (ClientID > 0 && JobID > 0)
                {   
                    sqlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    sqlComm.Parameters["@CLIENTID"].Value = ClientID;
                    sqlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    sqlComm.Parameters["@JOBID"].Value = JobID;
                }
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }
                objReader = sqlComm.ExecuteReader();

                // Only the first matching row is read, so a client and job with several schedules
                // loads just one of them.
                if (objReader.Read())
                {
                    this.WorkScheduleID = Convert.ToInt32(objReader["ID"]);
                    this.Description = Convert.ToString(objReader["Description"]);
                    this.ClientID = Convert.ToInt32(objReader["ClientID"]);
                    this.ClientCode = Convert.ToString(objReader["ClientCode"]);
                    this.ClientName = Convert.ToString(objReader["ClientName"]);
                    this.JobID = Convert.ToInt32(objReader["JobID"]);
                    this.JobCode = Convert.ToString(objReader["JobCode"]);
                    this.JobName = Convert.ToString(objReader["JobName"]);
                    this.JobCategoryID = Convert.ToInt32(objReader["JobCategoryID"]);
                    this.JobCategoryDesc = Convert.ToString(objReader["JobCatDesc"]);
                    // A NULL date leaves the property as it was rather than resetting it, so a
                    // freshly constructed instance keeps the year-1 value that the write methods
                    // turn back into NULL.
                    if (objReader["StartDate"] != System.DBNull.Value)
                    {
                        this.StartDate = Convert.ToDateTime(objReader["StartDate"]);
                    }
                    if (objReader["FinishDate"] != System.DBNull.Value)
                    {
                        this.FinishDate = Convert.ToDateTime(objReader["FinishDate"]);
                    }
                    this.OfficeID = Convert.ToInt32(objReader["OfficeID"]);
                    this.OfficeDesc = Convert.ToString(objReader["OfficeDesc"]);
                    this.PartnerID = Convert.ToInt32(objReader["PartnerID"]);
                    this.PartnerCode = Convert.ToString(objReader["PartnerCode"]);
                    this.PartnerName = Convert.ToString(objReader["PartnerName"]);
                    this.DepartmentID = Convert.ToInt32(objReader["DepartmentID"]);
                    this.DepartmentDesc = Convert.ToString(objReader["DepartmentDesc"]);
                    this.ManagerID = Convert.ToInt32(objReader["ManagerID"]);
                    this.ManagerCode = Convert.ToString(objReader["ManagerCode"]);
                    this.ManagerName = Convert.ToString(objReader["ManagerName"]);
                    this.LeadID = Convert.ToInt32(objReader["LeadManagerID"]);
                    this.LeadCode = Convert.ToString(objReader["LeadManagerCode"]);
                    this.LeadName = Convert.ToString(objReader["LeadManagerName"]);
                    this.BudgetedFees = Convert.ToDouble(objReader["BudFees"]);
                    // BudWIP is the only amount tested for NULL here; on NULL it keeps its prior
                    // value.
                    if (objReader["BudWIP"] != System.DBNull.Value) this.BudgetedWIP = Convert.ToDouble(objReader["BudWIP"]);
                    this.NoOfStaff = Convert.ToInt32(objReader["BudStaffNo"]);
                    // DraftActual is loaded so that a following UpdateData decides on the budget
                    // roll-up from the stored state.
                    this.DraftActual = Convert.ToString(objReader["DraftActual"]);
                    this.HeaderNarration = Convert.ToString(objReader["HeaderNarration"]);

                    objReader.Close();
                    sqlComm.Dispose();
                    this.Connection.Close();

                    Cursor.Current = Cursors.Default;
                    return true;
                }

                // Reached only when the query matched no row.
                objReader.Close();
                sqlComm.Dispose();
                this.Connection.Close();

                this.ErrorMsg = "No Record Found";
                Cursor.Current = Cursors.Default;
                return false;

            }
            catch (SqlException sqlException)
            {
                this.ErrorMsg = sqlException.ToString();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Removes the schedule identified by WorkScheduleID, together with its detail rows and
        /// their linked Task rows, in one transaction. Returns true after the commit; a
        /// SqlException rolls back, stores its text in ErrorMsg and returns false. The instance's
        /// properties are left as they were.
        /// </summary>
        public bool DeleteData()
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                sqlComm = new SqlCommand();
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }
                this.sqlTran = sqlConn.BeginTransaction();
                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = this.sqlTran;

                // Tasks go first because they are found through WorkScheduleDtl; once the detail
                // rows are deleted, this subquery would match nothing and the tasks would remain.
                string strSQL = "DELETE FROM TASK WHERE PlanID IN (SELECT ID FROM WorkScheduleDtl ";
                strSQL += "WHERE WorkScheduleID = @WorkScheduleID) ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID", SqlDbType.Int));
                sqlComm.Parameters["@WorkScheduleID"].Value = this.WorkScheduleID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                // Detail rows are removed before the header row that they point to through
                // WorkScheduleID.
                strSQL = "DELETE FROM WorkScheduleDtl WHERE WorkScheduleID = @WorkScheduleID";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@WorkScheduleID", SqlDbType.Int));
                sqlComm.Parameters["@WorkScheduleID"].Value = this.WorkScheduleID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                strSQL = "DELETE FROM WorkSchedule WHERE ID = @ID";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = this.WorkScheduleID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                this.sqlTran.Commit();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException sqlException)
            {
                // Rollback undoes whichever of the three deletes already ran, so the schedule is
                // removed completely or not at all.
                this.sqlTran.Rollback();
                this.ErrorMsg = sqlException.ToString();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns a fees budget from WorkSchedule. With a positive JobID it is the BudFees of the
        /// first schedule for that job; otherwise, with a positive ClientID, it is the sum of
        /// BudFees over all the client's schedules. It returns 0 when both IDs are 0 or less, when
        /// no row or a NULL comes back, and on any exception, whose text goes to ErrorMsg, so 0
        /// alone does not tell a failure from an empty budget.
        /// </summary>
        public Double GetFeesBudget(int ClientID,int JobID)
        {
            String strSQL="";
            Double dblFeesBudget=0;
            SqlDataReader objReader = null;

            Cursor.Current = Cursors.WaitCursor;
            
            try
            {
                // This early return happens before any command is made or the connection is
                // touched.
                if (ClientID <= 0 && JobID <= 0)
                {
                    return dblFeesBudget;
                }
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;

                // An open connection is closed and reopened, so the query always starts on a
                // freshly opened connection.
                if (this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                this.Connection.Open();
                
                // JobID takes priority when both are given. Example: ClientID 4 with JobID 9 reads
                // job 9's BudFees, while ClientID 4 with JobID 0 sums BudFees over every schedule
                // of client 4.
                if(JobID > 0)
                {
                    strSQL = "SELECT BudFees FROM WorkSchedule WHERE JobID = @JobID ";
                }
                else if(ClientID > 0)
                {
                    // The alias BudFees lets the single reader lookup below serve both queries;
                    // SUM over no rows yields NULL, which the DBNull test turns into 0.
                    strSQL = "SELECT Sum(BudFees) BudFees FROM WorkSchedule WHERE ClientId = @ClientID ";
                }
                sqlComm.CommandText = strSQL;
                if(JobID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    sqlComm.Parameters["@JobID"].Value = JobID;
                }
                else if (ClientID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                    sqlComm.Parameters["@ClientID"].Value = ClientID;
                }

                objReader = sqlComm.ExecuteReader();

                // Only the first row is read; with several schedules for one job, the one the
                // server returns first supplies the value.
                if (objReader.Read())
                {
                    if (objReader["BudFees"] != System.DBNull.Value)
                    {
                        dblFeesBudget = Convert.ToDouble(objReader["BudFees"]);
                    }
                }

                objReader.Close();
                this.sqlConn.Close();
                sqlComm.Dispose();
                return dblFeesBudget;
            }
            catch (Exception err)
            {
                if (objReader != null) objReader.Close();
                if(this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                sqlComm.Dispose();
                ErrorMsg = err.ToString();
                return dblFeesBudget;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetFeesBudget, but the fallback key is JobTypeID, matched
        /// against WorkSchedule.JobCategoryID, and neither branch sums. It returns the BudFees of
        /// the first matching row, or 0 when there is no row, when the value is NULL, when both IDs
        /// are 0 or less, or on an exception, whose text goes to ErrorMsg.
        /// </summary>
        public Double GetJobFeesBudget(int JobTypeID,int JobID)
        {
            String strSQL="";
            Double dblFeesBudget=0;
            SqlDataReader objReader = null;

            Cursor.Current = Cursors.WaitCursor;
            
            try
            {
                if (JobTypeID <= 0 && JobID <= 0)
                {
                    return dblFeesBudget;
                }
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;

                if (this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                this.Connection.Open();
                
                if(JobID > 0)
                {
                    strSQL = "SELECT BudFees FROM WorkSchedule WHERE JobId = @JobID ";
                }
                else if(JobTypeID > 0)
                {
                    // Example: JobTypeID 2 with JobID 0 returns the BudFees of one schedule in
                    // category 2, not a total over the category.
                    strSQL = "SELECT BudFees FROM WorkSchedule WHERE JobCategoryID = @JobTypeID ";
                }
                sqlComm.CommandText = strSQL;
                if(JobID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    sqlComm.Parameters["@JobID"].Value = JobID;
                }
                else if (JobTypeID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@JobTypeID", SqlDbType.Int));
                    sqlComm.Parameters["@JobTypeID"].Value = JobTypeID;
                }

                objReader = sqlComm.ExecuteReader();

                if (objReader.Read())
                {
                    if (objReader["BudFees"] != System.DBNull.Value)
                    {
                        dblFeesBudget = Convert.ToDouble(objReader["BudFees"]);
                    }
                }

                objReader.Close();
                this.sqlConn.Close();
                sqlComm.Dispose();
                return dblFeesBudget;
            }
            catch (Exception err)
            {
                if (objReader != null) objReader.Close();
                if(this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                sqlComm.Dispose();
                ErrorMsg = err.ToString();
                return dblFeesBudget;
            }
        }

        /// <summary>
        /// Mirrors GetFeesBudget for the BudWIP column: the first schedule's BudWIP for a positive
        /// JobID, otherwise the sum over a positive ClientID's schedules, with 0 for invalid IDs,
        /// no rows, NULL or errors.
        /// </summary>
        public Double GetWIPBudget(int ClientID, int JobID)
        {
            String strSQL = "";
            Double dblWIPBudget = 0;
            SqlDataReader objReader = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (ClientID <= 0 && JobID <= 0)
                {
                    return dblWIPBudget;
                }
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;

                if (this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                this.Connection.Open();

                if (JobID > 0)
                {
                    strSQL = "SELECT BudWIP FROM WorkSchedule WHERE JobID = @JobID ";
                }
                else if (ClientID > 0)
                {
                    // Example: client schedules with BudWIP 300, NULL and 200 sum to 500, since
                    // SUM skips NULLs; a client with no schedules gives NULL and so 0.
                    strSQL = "SELECT Sum(BudWIP) BudWIP FROM WorkSchedule WHERE ClientId = @ClientID ";
                }
                sqlComm.CommandText = strSQL;
                if (JobID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    sqlComm.Parameters["@JobID"].Value = JobID;
                }
                else if (ClientID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                    sqlComm.Parameters["@ClientID"].Value = ClientID;
                }

                objReader = sqlComm.ExecuteReader();

                if (objReader.Read())
                {
                    if (objReader["BudWIP"] != System.DBNull.Value)
                    {
                        dblWIPBudget = Convert.ToDouble(objReader["BudWIP"]);
                    }
                }

                objReader.Close();
                this.sqlConn.Close();
                sqlComm.Dispose();
                return dblWIPBudget;
            }
            catch (Exception err)
            {
                if (objReader != null) objReader.Close();
                if (this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                sqlComm.Dispose();
                ErrorMsg = err.ToString();
                return dblWIPBudget;
            }
        }

        /// <summary>
        /// Mirrors GetJobFeesBudget for BudWIP: JobID first, otherwise the first schedule in
        /// category JobTypeID, with no summing and 0 for invalid IDs, no row, NULL or errors.
        /// </summary>
        public Double GetJobWIPBudget(int JobTypeID, int JobID)
        {
            String strSQL = "";
            Double dblWIPBudget = 0;
            SqlDataReader objReader = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (JobTypeID <= 0 && JobID <= 0)
                {
                    return dblWIPBudget;
                }
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;

                if (this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                this.Connection.Open();

                if (JobID > 0)
                {
                    strSQL = "SELECT BudWIP FROM WorkSchedule WHERE JobID = @JobID ";
                }
                else if (JobTypeID > 0)
                {
                    strSQL = "SELECT BudWIP FROM WorkSchedule WHERE JobCategoryID = @JobTypeID ";
                }
                sqlComm.CommandText = strSQL;
                if (JobID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    sqlComm.Parameters["@JobID"].Value = JobID;
                }
                else if (JobTypeID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@JobTypeID", SqlDbType.Int));
                    sqlComm.Parameters["@JobTypeID"].Value = JobTypeID;
                }

                objReader = sqlComm.ExecuteReader();

                if (objReader.Read())
                {
                    if (objReader["BudWIP"] != System.DBNull.Value)
                    {
                        dblWIPBudget = Convert.ToDouble(objReader["BudWIP"]);
                    }
                }

                objReader.Close();
                this.sqlConn.Close();
                sqlComm.Dispose();
                return dblWIPBudget;
            }
            catch (Exception err)
            {
                if (objReader != null) objReader.Close();
                if (this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                sqlComm.Dispose();
                ErrorMsg = err.ToString();
                return dblWIPBudget;
            }
        }

        /// <summary>
        /// Asks UserLock to record a lock under code "WS" for this WorkScheduleID and UserID, on
        /// this instance's connection, and returns its result. On a false result ErrorMsg becomes
        /// UserLock's message with "Work Schedule" appended; an exception gives false with its
        /// text. WorkScheduleID must hold the record's ID first, since it is the lock key.
        /// </summary>
        public Boolean SetLock()
        {
            try
            {
                bool blnRet;
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = this.Connection;
                objUserLock.UserID = this.UserID;
                objUserLock.LockCode = "WS";
                objUserLock.LockUNO = this.WorkScheduleID;
                blnRet = objUserLock.Insertlock();
                if (!blnRet)
                {
                    // The two texts are joined without a separator, so UserLock's message runs
                    // straight into "Work Schedule".
                    this.ErrorMsg = objUserLock.ErrorMsg + "Work Schedule";
                }
                return blnRet;
            }
            catch (Exception err)
            {
                this.ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Builds the same UserLock key as SetLock (code "WS", WorkScheduleID and UserID) and
        /// returns Releaselock's result, so the code and ID must match those used when locking.
        /// Unlike SetLock, it leaves ErrorMsg alone when the result is false and sets it only on an
        /// exception.
        /// </summary>
        public Boolean ReleaseLock()
        {
            try
            {
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = this.Connection;
                objUserLock.UserID = this.UserID;
                objUserLock.LockCode = "WS";
                objUserLock.LockUNO = this.WorkScheduleID;
                return objUserLock.Releaselock();
            }
            catch (Exception err)
            {
                this.ErrorMsg = err.ToString();
                return false;
            }
        }
        #endregion

        #region Properties

        public int WorkScheduleID
        {
            get { return this.intWorkSchID; }
            set { this.intWorkSchID = value; }
        }

        public string Description
        {
            get { return this.strDescription; }
            set { this.strDescription = value; }
        }

        public int ClientID
        {
            get { return this.intClientID; }
            set { this.intClientID = value; }
        }

        public string ClientCode
        {
            get { return this.strClientCode; }
            set { this.strClientCode = value; }
        }

        public string ClientName
        {
            get { return this.strClientName; }
            set { this.strClientName = value; }
        }

        public int JobID
        {
            get { return this.intJobID; }
            set { this.intJobID = value; }
        }

        public string JobCode
        {
            get { return this.strJobCode; }
            set { this.strJobCode = value; }
        }

        public string JobName
        {
            get { return this.strJobName; }
            set { this.strJobName = value; }
        }

        public int JobCategoryID
        {
            get { return this.intJobCategoryID; }
            set { this.intJobCategoryID = value; }
        }

        public string JobCategoryDesc
        {
            get { return this.strJobCategoryDesc; }
            set { this.strJobCategoryDesc = value; }
        }

        /// <summary>
        /// DateTime.MinValue is read as "no date" by InsertData, UpdateData and AddDateParameter;
        /// UpdateData also passes this date as both budget dates in the Job and Client roll-up.
        /// </summary>
        public DateTime StartDate
        {
            get { return this.dtStartDate; }
            set { this.dtStartDate = value; }
        }

        public DateTime FinishDate
        {
            get { return this.dtFinishDate; }
            set { this.dtFinishDate = value; }
        }

        public int OfficeID
        {
            get { return this.intOfficeID; }
            set { this.intOfficeID = value; }
        }

        public string OfficeDesc
        {
            get { return this.strOfficeDesc; }
            set { this.strOfficeDesc = value; }
        }

        public int PartnerID
        {
            get { return this.intPartnerID; }
            set { this.intPartnerID = value; }
        }

        public string PartnerCode
        {
            get { return this.strPartnerCode; }
            set { this.strPartnerCode = value; }
        }

        public string PartnerName
        {
            get { return this.strPartnerName; }
            set { this.strPartnerName = value; }
        }

        public int DepartmentID
        {
            get { return this.intDepartmentID; }
            set { this.intDepartmentID = value; }
        }

        public string DepartmentDesc
        {
            get { return this.strDepartmentDesc; }
            set { this.strDepartmentDesc = value; }
        }

        public int ManagerID
        {
            get { return this.intManagerID; }
            set { this.intManagerID = value; }
        }

        public string ManagerCode
        {
            get { return this.strManagerCode; }
            set { this.strManagerCode = value; }
        }

        public string ManagerName
        {
            get { return this.strManagerName; }
            set { this.strManagerName = value; }
        }

        /// <summary>
        /// Maps to the LeadManagerID column and to the LM join in the fetch queries.
        /// </summary>
        public int LeadID
        {
            get { return this.intLeadID; }
            set { this.intLeadID = value; }
        }

        public string LeadCode
        {
            get { return this.strLeadCode; }
            set { this.strLeadCode = value; }
        }

        public string LeadName
        {
            get { return this.strLeadName; }
            set { this.strLeadName = value; }
        }

        public Double BudgetedFees
        {
            get { return this.dblBudgetedFees; }
            set { this.dblBudgetedFees = value; }
        }

        public Double BudgetedWIP
        {
            get { return this.dblBudgetedWIP; }
            set { this.dblBudgetedWIP = value; }
        }

        /// <summary>
        /// Stored in BudStaffNo; FetchData loads it, but FetchGridData does not select it.
        /// </summary>
        public int NoOfStaff
        {
            get { return this.intNoOfStaff; }
            set { this.intNoOfStaff = value; }
        }

        public string DraftActual
        {
            get { return this.strDraftActual; }
            set { this.strDraftActual = value; }
        }

        /// <summary>
        /// Written as CreatedBy on insert and as LastChangedBy on update, and used as the lock
        /// owner in SetLock and ReleaseLock.
        /// </summary>
        public int UserID
        {
            set { this.intUserID = value; }
            get { return this.intUserID; }
        }

        /// <summary>
        /// Shared by every data method; each one opens it as needed and closes it before returning,
        /// so it does not stay open after a call.
        /// </summary>
        public SqlConnection Connection 
        { 
            get{ return this.sqlConn; }
            set{ this.sqlConn = value; }
        }

        public string ErrorMsg
        {
            set { this.strErrMsg = value; }
            get { return this.strErrMsg; }
        }

        /// <summary>
        /// Saved to the HeaderNarration column and returned by both FetchData and FetchGridData.
        /// </summary>
        public string HeaderNarration
        {
            get { return strHeaderNarr; }
            set { this.strHeaderNarr = value; }
        }
        #endregion
    }
}
