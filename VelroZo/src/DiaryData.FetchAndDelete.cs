/*
 * Loads one TASK row by its ID into this object's properties, and deletes TASK or TASKDETAIL rows,
 * all through the shared Connection property. Each method builds a parameterized SqlCommand, opens
 * Connection only when it is closed, runs the command and sets the Windows Forms cursor back to
 * Default. A SqlException is not rethrown: its message goes into ErrorMsg and the method returns
 * null or false. The delete methods close Connection in finally on every outcome, while the fetch
 * methods leave it open after a successful read. ID must be set before any call except the
 * DeleteTaskDetailData overload that takes its own task id.
 */
using System.Data.SqlClient;
using System;

namespace VelroZo
{
    public partial class DiaryData
    {
        /// <summary>
        /// Returns this after copying the matching row's columns into properties, or null after a
        /// SqlException. If no row matches, it still returns this with every property left as it
        /// was. Only SqlException is caught, so a conversion failure on a column propagates out of
        /// the method.
        /// </summary>
        public DiaryData FetchData()
        {
            // The wait cursor is reset to Default on both the success path and the SqlException
            // path below.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // If several rows had this ID, the loop would copy each in turn and the last row's
            // values would remain.
            string SQLStmt  = @"SELECT * FROM TASK  WHERE ID = @ID ";
            SqlCommand cmd =  new SqlCommand(SQLStmt,Connection);

            // The value is taken from the ID property when the method runs, so ID must be assigned
            // before the call.
            cmd.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
            cmd.Parameters["@ID"].Value = ID;

            try
            {
                if(Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }

                SqlDataReader dr = null;
                dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    // A NULL column gives an empty string from ToString, and Convert.ToInt32("")
                    // throws FormatException. So ID, StaffID, ClientID, JobID, ContactID and
                    // ApprovedBy must be non-NULL in the row, or the read stops here.
                    ID = Convert.ToInt32(dr["ID"].ToString());
                    // A NULL RefID is mapped to 0 rather than left at its previous value.
                    if(!Convert.IsDBNull(dr["RefID"]))
                    {
                        RefID= Convert.ToInt32(dr["RefID"].ToString());
                    }
                    else
                    {
                        RefID = 0;
                    }
                    GDPRRelevant = dr["GDPRRelevant"].ToString();
                    NoEndDate = dr["NoEndDate"].ToString();
                    TaskType = dr["TaskType"].ToString().Trim();
                    StaffID = Convert.ToInt32(dr["StaffID"].ToString());
                    ClientID = Convert.ToInt32(dr["ClientID"].ToString());
                    JobID = Convert.ToInt32(dr["JobID"].ToString());
                    // DBNull converts to an empty string, so the length test maps NULL to 0. For
                    // example, NULL gives "" and then 0, while "17" gives 17.
                    if (dr["SupplierID"].ToString().Length > 0) SupplierID = Convert.ToInt32(dr["SupplierID"].ToString()); else SupplierID = 0;
                    if (dr["AssignToID"].ToString().Length > 0) AssignToID = Convert.ToInt32(dr["AssignToID"].ToString()); else AssignToID = 0;
                    if (dr["FolderID"].ToString().Length > 0) FolderID = Convert.ToInt32(dr["FolderID"].ToString()); else FolderID = 0;
                    if (dr["CallTypeID"].ToString().Length > 0) CallTypeID = Convert.ToInt32(dr["CallTypeID"].ToString()); else CallTypeID = 0;
                    ContactID = Convert.ToInt32(dr["ContactID"].ToString());
                    ContactName = dr["ContactName"].ToString();
                    TaskDesc =dr["TaskDesc"].ToString();
                    // Convert.ToDateTime throws InvalidCastException on DBNull, so StartDateTime
                    // and EndDateTime must be present in the row.
                    StartDateTime = Convert.ToDateTime(dr["StartDateTime"]);
                    EndDateTime = Convert.ToDateTime(dr["EndDateTime"]);
                    TaskStatus = dr["TaskStatus"].ToString().Trim();
                    TaskPriority = dr["TaskPriority"].ToString().Trim();
                    Location = dr["Location"].ToString().Trim();
                    TaskRemind = dr["TaskRemind"].ToString().Trim();
                    AllDay = dr["AllDay"].ToString().Trim();
                    HalfDay = dr["HalfDay"].ToString().Trim();
                    OffSite = dr["OffSite"].ToString().Trim();
                    // An empty or NULL RemindTime column is not converted. The current RemindTime
                    // value is passed to SetBlankDate instead, and RemindTime is not assigned on
                    // this path.
                    if(dr["RemindTime"].ToString() == "")
                    {
                        SetBlankDate(RemindTime);
                    }
                    else
                    {
                        RemindTime = Convert.ToDateTime(dr["RemindTime"]);
                    }
                    TaskNotes = dr["TaskNotes"].ToString();
                    // These eight fields are assigned only when the column is non-NULL. A NULL
                    // column leaves the field holding whatever it had before, unlike RefID, which
                    // is reset to 0. An instance reused for another ID can therefore keep the
                    // earlier task's values.
                    if(dr["WipID"] != System.DBNull.Value) intWIPID = Convert.ToInt32(dr["WipID"]);
                    if(dr["ActivityID"] != System.DBNull.Value) intActivityID = Convert.ToInt32(dr["ActivityID"]);
                    if(dr["CostID"] != System.DBNull.Value) intCostID = Convert.ToInt32(dr["CostID"]);
                    if(dr["Amount"] != System.DBNull.Value) dblAmount = Convert.ToDouble(dr["Amount"]);
                    if(dr["Unit"] != System.DBNull.Value) dblUnit = Convert.ToDouble(dr["Unit"]);
                    if(dr["RateID"] != System.DBNull.Value) intRateID = Convert.ToInt32(dr["RateID"]);
                    if(dr["RateAmount"] != System.DBNull.Value) dblRateAmount = Convert.ToDouble(dr["RateAmount"]);
                    if(dr["WIPRefID"] != System.DBNull.Value) intWIPRefID = Convert.ToInt32(dr["WIPRefID"]);
                    RecDescription = dr["RecDescription"].ToString();
                    Attachments = dr["Attachment"].ToString();
                    HasAttachment = dr["HasAttachment"].ToString();
                    Approved = dr["Approved"].ToString().Trim();
                    // Trimmed before conversion, so padded text such as "12  " still parses; NULL
                    // becomes "" and throws FormatException.
                    ApprovedBy = Convert.ToInt32(dr["ApprovedBy"].ToString().Trim());
                    // Any failure converting CreatedDiaryDate, including NULL, is swallowed, and
                    // the property keeps its previous value.
                    try
                    {
                        CreatedDiaryDate = Convert.ToDateTime(dr["CreatedDiaryDate"]);
                    }
                    catch { }
                }

                // Only the reader is closed on this path; Connection stays open for later calls.
                dr.Close();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return this;
            }
			catch(SqlException SQLex)
            {
                // On a database error, Connection is closed and the command disposed before null
                // signals failure to the caller.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				
				ErrorMsg = SQLex.Message;

                Connection.Close();
                cmd.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Runs the same query and mapping as FetchData but reports success as a bool. It does not
        /// read GDPRRelevant, HalfDay or CreatedDiaryDate, so those properties keep their prior
        /// values.
        /// </summary>
        public bool FetchDataNew()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            string SQLStmt  = @"SELECT * FROM TASK  WHERE ID = @ID ";
            SqlCommand cmd =  new SqlCommand(SQLStmt,Connection);

            cmd.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
            cmd.Parameters["@ID"].Value = ID;

            try
            {
                if(Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }

                SqlDataReader dr = null;
                dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    // Same NULL rules as FetchData: RefID becomes 0, empty ID-like columns become
                    // 0, and NULL in the plain Convert.ToInt32 or ToDateTime columns throws.
                    ID = Convert.ToInt32(dr["ID"].ToString());
                    if(!Convert.IsDBNull(dr["RefID"]))
                    {
                        RefID= Convert.ToInt32(dr["RefID"].ToString());
                    }
                    else
                    {
                        RefID = 0;
                    }
                    NoEndDate = dr["NoEndDate"].ToString();
                    TaskType = dr["TaskType"].ToString().Trim();
                    StaffID = Convert.ToInt32(dr["StaffID"].ToString());
                    ClientID = Convert.ToInt32(dr["ClientID"].ToString());
                    JobID = Convert.ToInt32(dr["JobID"].ToString());
                    if (dr["SupplierID"].ToString().Length > 0) SupplierID = Convert.ToInt32(dr["SupplierID"].ToString()); else SupplierID = 0;
                    if (dr["AssignToID"].ToString().Length > 0) AssignToID = Convert.ToInt32(dr["AssignToID"].ToString()); else AssignToID = 0;
                    if (dr["FolderID"].ToString().Length > 0) FolderID = Convert.ToInt32(dr["FolderID"].ToString()); else FolderID = 0;
                    if (dr["CallTypeID"].ToString().Length > 0) CallTypeID = Convert.ToInt32(dr["CallTypeID"].ToString()); else CallTypeID = 0;
                    ContactID = Convert.ToInt32(dr["ContactID"].ToString());
                    ContactName = dr["ContactName"].ToString();
                    TaskDesc =dr["TaskDesc"].ToString();
                    StartDateTime = Convert.ToDateTime(dr["StartDateTime"]);
                    EndDateTime = Convert.ToDateTime(dr["EndDateTime"]);
                    TaskStatus = dr["TaskStatus"].ToString().Trim();
                    TaskPriority = dr["TaskPriority"].ToString().Trim();
                    Location = dr["Location"].ToString().Trim();
                    TaskRemind = dr["TaskRemind"].ToString().Trim();
                    AllDay = dr["AllDay"].ToString().Trim();
                    OffSite = dr["OffSite"].ToString().Trim();
                    if(dr["RemindTime"].ToString() == "")
                    {
                        SetBlankDate(RemindTime);
                    }
                    else
                    {
                        RemindTime = Convert.ToDateTime(dr["RemindTime"]);
                    }
                    TaskNotes = dr["TaskNotes"].ToString();
                    if(dr["WipID"] != System.DBNull.Value) intWIPID = Convert.ToInt32(dr["WipID"]);
                    if(dr["ActivityID"] != System.DBNull.Value) intActivityID = Convert.ToInt32(dr["ActivityID"]);
                    if(dr["CostID"] != System.DBNull.Value) intCostID = Convert.ToInt32(dr["CostID"]);
                    if(dr["Amount"] != System.DBNull.Value) dblAmount = Convert.ToDouble(dr["Amount"]);
                    if(dr["Unit"] != System.DBNull.Value) dblUnit = Convert.ToDouble(dr["Unit"]);
                    if(dr["RateID"] != System.DBNull.Value) intRateID = Convert.ToInt32(dr["RateID"]);
                    if(dr["RateAmount"] != System.DBNull.Value) dblRateAmount = Convert.ToDouble(dr["RateAmount"]);
                    if(dr["WIPRefID"] != System.DBNull.Value) intWIPRefID = Convert.ToInt32(dr["WIPRefID"]);
                    RecDescription = dr["RecDescription"].ToString();
                    Attachments = dr["Attachment"].ToString();
                    HasAttachment = dr["HasAttachment"].ToString();
                    Approved = dr["Approved"].ToString().Trim();
                    // A NULL ApprovedBy becomes an empty string here and throws FormatException,
                    // which is not caught by this method.
                    ApprovedBy = Convert.ToInt32(dr["ApprovedBy"].ToString().Trim());
                }

                dr.Close();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // True means the query ran, not that a row was found; an unmatched ID still yields
                // true.
                return true;
            }
			catch(SqlException SQLex)
            {
                // Connection is closed only on this error path; the success path above leaves it
                // open.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				
				ErrorMsg = SQLex.Message;

                Connection.Close();
                cmd.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Deletes the TASK row for ID only when its Frequency is an empty string. A row with a
        /// non-empty Frequency is kept, and so is a NULL Frequency, because NULL = '' is not true
        /// in SQL.
        /// </summary>
        public bool DeleteAddNewData()
        {
            string SQLStmt  = @"DELETE FROM TASK WHERE ID = @ID and Frequency=''";
            SqlCommand cmd =  new SqlCommand(SQLStmt,Connection);
            SqlTransaction trn =null;

            cmd.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
            cmd.Parameters["@ID"].Value = ID;

            try
            {
                if(Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }
                // Once a local transaction is open on the connection, ADO.NET requires the command
                // to be enlisted in it, which the next line does before executing.
                trn = Connection.BeginTransaction();
                cmd.Transaction = trn;
                cmd.ExecuteNonQuery();
                trn.Commit();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
			catch(SqlException SQLex)
            {
                // trn is still null if opening the connection or starting the transaction failed,
                // hence the null-conditional calls.
                trn?.Rollback();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				ErrorMsg = SQLex.Message;

                // finally repeats this cleanup after the return. Closing an already closed
                // SqlConnection and disposing objects twice raise no error.
                Connection.Close();
                cmd.Dispose();
                trn?.Dispose();
                return false;
            }
            finally
            {
                // Runs on success and failure, so callers always get Connection back closed. The
                // next call reopens it because of the Closed-state check.
                Connection.Close();
                cmd.Dispose();
                trn?.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            // Returned whenever no SqlException occurred, including when zero rows matched.
            return true;
        }
        /// <summary>
        /// Deletes the TASK row with this ID regardless of its Frequency, inside its own
        /// transaction.
        /// </summary>
        public bool DeleteData()
        {
            string SQLStmt = @"DELETE FROM TASK WHERE ID = @ID";
            SqlCommand cmd =  new SqlCommand(SQLStmt,Connection);
            SqlTransaction trn =null;

            cmd.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
            cmd.Parameters["@ID"].Value = ID;

            try
            {
                if(Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }
                trn = Connection.BeginTransaction();
                cmd.Transaction = trn;
                cmd.ExecuteNonQuery();
                trn.Commit();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
			catch(SqlException SQLex)
            {
                trn?.Rollback();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
           
				ErrorMsg = SQLex.Message;

                Connection.Close();
                cmd.Dispose();
                trn?.Dispose();
                return false;
            }
            finally
            {
                Connection.Close();
                cmd.Dispose();
                trn?.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Removes every TASKDETAIL row whose TASKID equals this object's ID. It runs as a single
        /// statement without an explicit transaction.
        /// </summary>
        public bool DeleteTaskDetailData()
        {
            string SQLStmt = @"DELETE FROM TASKDETAIL WHERE TASKID = @ID";
            SqlCommand cmd =  new SqlCommand(SQLStmt,Connection);

            cmd.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
            cmd.Parameters["@ID"].Value = ID;

            try
            {
                if(Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }
                cmd.ExecuteNonQuery();
                // This method never sets the wait cursor itself; it only resets the cursor to
                // Default.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
			catch(SqlException SQLex)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
           
				ErrorMsg = SQLex.Message;

                Connection.Close();
                cmd.Dispose();
                return false;
            }
            finally
            {
                Connection.Close();
                cmd.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Overload that takes the task id as an argument and ignores the ID property entirely.
        /// </summary>
        public bool DeleteTaskDetailData(int intTaskID)
        {
            string SQLStmt = @"DELETE FROM TASKDETAIL WHERE TASKID = @TASKID";
            SqlCommand cmd =  new SqlCommand(SQLStmt,Connection);

            cmd.Parameters.Add(new SqlParameter("@TASKID",System.Data.SqlDbType.Int));
            cmd.Parameters["@TASKID"].Value = intTaskID;

            try
            {
                if(Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }
                cmd.ExecuteNonQuery();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
			catch(SqlException SQLex)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
           
				ErrorMsg = SQLex.Message;

                Connection.Close();
                cmd.Dispose();
                return false;
            }
            finally
            {
                Connection.Close();
                cmd.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            return true;
        }
        /// <summary>
        /// Chooses its target from ID. When ID is non-zero, it deletes every TASK row whose RefID
        /// equals ID and ignores intID; the row with ID itself is not deleted by this statement.
        /// When ID is 0, it deletes the single row whose ID is intID. For example, ID=42 runs
        /// RefID=42, while ID=0 with intID=7 runs ID=7.
        /// </summary>
        public bool DeleteRecurrenceData(int intID)
        {
            string SQLStmt = @"DELETE FROM TASK WHERE RefID = @RefID";
            if(ID == 0)
            {
                SQLStmt = @"DELETE FROM TASK WHERE ID = @ID";
            }
            SqlCommand cmd =  new SqlCommand(SQLStmt,Connection);
            SqlTransaction trn = null;
            cmd.Parameters.Clear();
            // Tests the same condition as the statement choice above, so the parameter added
            // always matches the placeholder in SQLStmt.
            if(ID == 0)
            {
                cmd.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
                cmd.Parameters["@ID"].Value = intID;
            }
            else
            {
                cmd.Parameters.Add(new SqlParameter("@RefID",System.Data.SqlDbType.Int));
                cmd.Parameters["@RefID"].Value = ID;
            }

            try
            {
                if (Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }
                // The delete runs in a transaction so that a SqlException rolls back any rows
                // already removed by the RefID statement.
                trn = Connection.BeginTransaction();
                cmd.Transaction = trn;
                cmd.ExecuteNonQuery();
                trn.Commit();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
			catch(SqlException SQLex)
            {
                trn?.Rollback();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
           
				ErrorMsg = SQLex.Message;

                Connection.Close();
                cmd.Dispose();
                trn?.Dispose();
                return false;
            }
            finally
            {
                Connection.Close();
                cmd.Dispose();
                trn?.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            // Returns true once the commit succeeds, even if no rows matched.
            return true;
        }
    }
}
