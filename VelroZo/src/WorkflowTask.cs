/*
 * Inserts and deletes rows of WorkFlowTask that pair a workflow ID with a staff ID. Callers set
 * Connection, then WorkflowID and StaffID before InsertData, or WorkflowID alone before
 * DeleteData, which removes every row for that workflow inside a transaction. Each call shows the
 * wait cursor while it runs and closes the connection when it finishes; when it catches an
 * exception it stores the text in ErrorMsg and returns false.
 */
using System;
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
    public class WorkflowTask
    {
        private int intWorkflowID;
        private int intStaffID;

        private SqlConnection sqlConn;
        private SqlCommand sqlComm;
        /// <summary>
        /// Holds the last transaction begun by DeleteData and persists across calls.
        /// </summary>
        private SqlTransaction sqlTran;

        private int intUserID;
        private string strErrMsg;

        public WorkflowTask()
        {
            Initialize();
        }

        /// <summary>
        /// Clears the connection as well as the IDs, so Connection must be assigned after
        /// construction.
        /// </summary>
        private void Initialize()
        {
            WorkflowID = 0;
            StaffID = 0;
            sqlConn = null;
            sqlComm = null;
            sqlTran = null;
            UserID = 0;
            ErrorMsg = "";
        }


        /// <summary>
        /// This procedure is used to validate all the input values.
        /// </summary>
        private bool Validate()
        {
            // Accepts every input; neither InsertData nor DeleteData calls it.
            return true;
        }

        /// <summary>
        /// This procedure is used to save the data stored in the attributes
        /// to SQL database. 
        /// </summary>
        public bool InsertData()
        {
            string strSql;
            SqlDataReader objWorkflow = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // A connection left open is closed so the Open below starts it afresh.
                if (this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                this.Connection.Open();
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;

                strSql = "";
                strSql += "INSERT INTO WorkFlowTask (WorkflowID, StaffID) ";
                strSql += "Values(@WorkflowID, @StaffID) ";

                sqlComm.CommandText = strSql;

                sqlComm.Parameters.Add(new SqlParameter("@WorkflowID", SqlDbType.Int));
                sqlComm.Parameters["@WorkflowID"].Value = WorkflowID;

                sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                sqlComm.Parameters["@StaffID"].Value = StaffID;

                // ExecuteReader runs the INSERT; the reader it returns holds no rows and is closed
                // at once.
                objWorkflow = sqlComm.ExecuteReader();
                objWorkflow.Close();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                // ErrorMsg receives the full exception text, stack trace included, not only the
                // message.
                strErrMsg = ex.ToString();
                if (objWorkflow != null && !objWorkflow.IsClosed)
                {
                    objWorkflow.Close();
                }
                if (sqlComm != null) sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// This procedure is used to delete the records of the workflow
        /// from SQL database. 
        /// </summary>
        /// <returns>True for deleted, false for not deleted.</returns>
        public bool DeleteData()
        {

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                sqlComm = new SqlCommand();
                // Unlike InsertData, an already open connection is used as it stands.
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                // A SqlException before Commit rolls the delete back in the catch below.
                sqlTran = sqlConn.BeginTransaction();

                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = sqlTran;

                string strSql = "DELETE FROM WorkFlowTask WHERE WorkflowID = @WorkflowID";

                sqlComm.CommandText = strSql;

                sqlComm.Parameters.Add(new SqlParameter("@WorkflowID", SqlDbType.Int));
                sqlComm.Parameters["@WorkflowID"].Value = WorkflowID;

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                sqlTran.Commit();

                sqlComm.Dispose();
                this.Connection.Close();

                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here; other exceptions pass to the caller. The
                // Connection check skips Rollback when the transaction has already ended, such as
                // a committed one still held from an earlier call.
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                ErrorMsg = ex.ToString();

                sqlComm.Dispose();
                this.Connection.Close();

                Cursor.Current = Cursors.Default;
                return false;
            }
            finally
            {
            }
        }

        //------------------------Public Properties -------------------------


        public int WorkflowID
        { get { return intWorkflowID; } set { intWorkflowID = value; } }
        public int StaffID
        { get { return intStaffID; } set { intStaffID = value; } }
        public int UserID
        { get { return intUserID; } set { intUserID = value; } }

        public SqlConnection Connection
        { get { return sqlConn; } set { sqlConn = value; } }
        public string ErrorMsg
        { get { return strErrMsg; } set { strErrMsg = value; } }
    }

}
