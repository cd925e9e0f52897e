/*
 * Holds one row of the WIPAnalysis table in memory and moves it to and from SQL Server through a
 * connection the caller supplies with the write-only Connection property. Callers fill the
 * properties and call InsertData or UpdateData, or set ID and call FetchData to load a row or
 * DeleteData to remove it. IsTransactionExist runs a series of reference counts in other tables
 * through IsWIPAnalysisExists before a delete, and GetMaxID and GetVatRate are standalone lookups.
 * Every database method except GetVatRate first closes the shared connection if it is not closed
 * and then reopens it. SQL errors are caught and reported through ErrorMsg and a return value
 * instead of being thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace VelroZo
{
    public class WIPAnalCode
    {
        /// <summary>
        /// Row key. UpdateData, DeleteData, FetchData and the reference checks all select by it.
        /// InsertData neither sends it nor sets it after the insert.
        /// </summary>
        private int intID;
        /// <summary>
        /// Written to the Code column. InsertData trims it, while UpdateData sends it untrimmed.
        /// </summary>
        private string strWIPCode;
        private string strType;
        /// <summary>
        /// Productive, Chargeable and Recurring are plain strings that are sent as VarChar exactly
        /// as set, with no trimming or checking.
        /// </summary>
        private string strProductive;
        private string strChargeable;
        private string strRecurring;
        private string strDescription;
        /// <summary>
        /// DateTime.MinValue, whose year is 1, stands for "no review date". The save methods write
        /// NULL for it, and FetchData leaves it unchanged when the column is NULL.
        /// </summary>
        private DateTime dtReviewDate;
        private double dblSurchargeBefore;
        private double dblSurchargeAfter;
        private double dblMarkupPercent;
        /// <summary>
        /// Saved to the Cap column. MaxAmount below is saved to AmtAllowed.
        /// </summary>
        private double dblCapChargeout;
        private double dblMaxAmount;
        private string strVATCode;
        /// <summary>
        /// Saved as given. GetVatRate returns a rate but does not write it into this field.
        /// </summary>
        private double dblVATRate;
        /// <summary>
        /// Shared by every database method and supplied only through Connection. It must be set
        /// before any of them runs, because each one reads its State first.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Written only when a SqlException is caught. Nothing here clears it after construction,
        /// so a message from an earlier failure stays after later successful calls.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// Written to CreatedBy and LastChangedBy on insert, and to LastChangedBy only on update.
        /// </summary>
        private int intUserID;
        /// <summary>
        /// Set only by IsTransactionExist when it finds a reference. A false result leaves the
        /// previous text in place.
        /// </summary>
        private string strValidMsg;
        /// <summary>
        /// Stored in the LongDescription column.
        /// </summary>
        private string strNarration;
        /// <summary>
        /// FetchData sets this to 0 when the StatusID column is NULL.
        /// </summary>
        private int intStatusID;
        private string strSIP9Category; 

        public string SIP9Category
        {
            get { return strSIP9Category; }
            set { strSIP9Category = value; }
        }
        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }
        public string WIPCode
        {
            get { return strWIPCode; }
            set { strWIPCode = value; }
        }
        public string Type
        {
            get { return strType; }
            set { strType = value; }
        }
        public string Chargeable
        {
            get { return strChargeable; }
            set { strChargeable = value; }
        }
        public string Productive
        {
            get { return strProductive; }
            set { strProductive = value; }
        }
        public string Recurring
        {
            get { return strRecurring; }
            set { strRecurring = value; }
        }
        public string Description
        {
            get { return strDescription; }
            set { strDescription = value; }
        }
        public DateTime ReviewDate
        {
            get { return dtReviewDate; }
            set { dtReviewDate = value; }
        }
        public double SurchargeBefore
        {
            get { return dblSurchargeBefore; }
            set { dblSurchargeBefore = value; }
        }
        public double SurchargeAfter
        {
            get { return dblSurchargeAfter; }
            set { dblSurchargeAfter = value; }
        }
        public double MarkupPercent
        {
            get { return dblMarkupPercent; }
            set { dblMarkupPercent = value; }
        }
        public double CapChargeout
        {
            get { return dblCapChargeout; }
            set { dblCapChargeout = value; }
        }
        public double MaxAmount
        {
            get { return dblMaxAmount; }
            set { dblMaxAmount = value; }
        }
        public string VATCode
        {
            get { return strVATCode; }
            set { strVATCode = value; }
        }
        public double VATRate
        {
            get { return dblVATRate; }
            set { dblVATRate = value; }
        }
        /// <summary>
        /// Write-only: the class keeps the caller's connection object and never creates or disposes
        /// one itself.
        /// </summary>
        public SqlConnection Connection { set { sqlConn = value; } }
        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }
        public string ValidationMessage
        {
            get { return strValidMsg; }
            set { strValidMsg = value; }
        }
        public string Narration
        {
            get { return strNarration; }
            set { strNarration = value; }
        }
        public int StatusID
        {
            get { return intStatusID; }
            set { intStatusID = value; }
        }

        /// <summary>
        /// Starts every string as empty and every number as 0. Convert.ToDateTime(null) yields
        /// DateTime.MinValue, so a new object has no review date and saving it stores NULL.
        /// </summary>
        public WIPAnalCode()
        {
            intID = 0;
            strWIPCode = "";
            strType = "";
            strProductive = "";
            strChargeable = "";
            strRecurring = "";
            strDescription = "";
            dtReviewDate = Convert.ToDateTime(null);
            dblSurchargeBefore = 0;
            dblSurchargeAfter = 0;
            dblMarkupPercent = 0;
            dblCapChargeout = 0;
            dblMaxAmount = 0;
            strVATCode = "";
            dblVATRate = 0;
            sqlConn = null;
            strErrMsg = "";
            intUserID = 0;
            strValidMsg = "";
            strNarration = "";
            intStatusID = 0;
            strSIP9Category = "";
        }

        /// <summary>
        /// Inserts the current property values as a new row inside a transaction. It returns true
        /// after a commit, or false with ErrorMsg set when a SqlException occurs. Exceptions of
        /// other types propagate after the finally block runs. WIPCode and Description must not be
        /// null, because Trim is called on them.
        /// </summary>
        public bool InsertData()
        {
            Cursor.Current = Cursors.WaitCursor;
            // Open throws on a connection that is already open, so any state other than Closed is
            // closed first.
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            // ID is not among the inserted columns, and the column list must stay in step with the
            // parameters added and filled below.
            string strInsertQuery = "INSERT INTO WIPAnalysis (Code, Type, Productive,Chargeable, Recurring,Description, ";
            strInsertQuery = strInsertQuery + "ReviewDate, LongDescription, ";
            strInsertQuery = strInsertQuery + "SurchargeBefore,SurchargeAfter,Cap,AmtAllowed,VATCode, VATRate,";
            strInsertQuery = strInsertQuery + "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn, StatusID,MarkupPercent,SIP9Category)";
            strInsertQuery = strInsertQuery + "VALUES (@Code, @Type, @Productive,@Chargeable, @Recurring,@Description,";
            strInsertQuery = strInsertQuery + "@ReviewDate, @LongDescription, ";
            strInsertQuery = strInsertQuery + "@SurchargeBefore,@SurchargeAfter,@Cap,@AmtAllowed,@VATCode, @VATRate,";
            strInsertQuery = strInsertQuery + "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn, @StatusID,@MarkupPercent,@SIP9Category)";

            SqlCommand cmdInsert = new SqlCommand();
            cmdInsert.CommandText = strInsertQuery;
            cmdInsert.Connection = sqlConn;
            SqlTransaction trans = null;
            try
            {
                cmdInsert.Connection.Open();
                // The single INSERT is committed only after ExecuteNonQuery returns, so a failing
                // statement leaves no partial row.
                trans = cmdInsert.Connection.BeginTransaction();
                cmdInsert.Transaction = trans;
                cmdInsert.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Productive", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Chargeable", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Recurring", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@ReviewDate", SqlDbType.DateTime));
                cmdInsert.Parameters.Add(new SqlParameter("@LongDescription", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@SurchargeBefore", SqlDbType.Float));
                cmdInsert.Parameters.Add(new SqlParameter("@SurchargeAfter", SqlDbType.Float));
                cmdInsert.Parameters.Add(new SqlParameter("@MarkupPercent", SqlDbType.Float));
                cmdInsert.Parameters.Add(new SqlParameter("@Cap", SqlDbType.Float));
                cmdInsert.Parameters.Add(new SqlParameter("@AmtAllowed", SqlDbType.Float));
                cmdInsert.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                cmdInsert.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                cmdInsert.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                cmdInsert.Parameters.Add(new SqlParameter("@StatusID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@SIP9Category", SqlDbType.VarChar));
                // Only Code and Description are trimmed here. For example, " AB " is stored as
                // "AB", while Type and the other flags keep any spaces they were given.
                cmdInsert.Parameters["@Code"].Value = WIPCode.Trim();
                cmdInsert.Parameters["@Type"].Value = Type;
                cmdInsert.Parameters["@Productive"].Value = Productive;
                cmdInsert.Parameters["@Chargeable"].Value = Chargeable;
                cmdInsert.Parameters["@Recurring"].Value = Recurring;
                cmdInsert.Parameters["@Description"].Value = Description.Trim();
                // DateTime.MinValue has Year 1, so a default date becomes DBNull. Any date from
                // year 2 onward is stored as given.
                cmdInsert.Parameters["@ReviewDate"].Value = ReviewDate.Year > 1 ? ReviewDate : Convert.DBNull;
                cmdInsert.Parameters["@LongDescription"].Value = Narration;
                cmdInsert.Parameters["@SurchargeBefore"].Value = SurchargeBefore;
                cmdInsert.Parameters["@SurchargeAfter"].Value = SurchargeAfter;
                cmdInsert.Parameters["@MarkupPercent"].Value = MarkupPercent;
                cmdInsert.Parameters["@Cap"].Value = CapChargeout;
                cmdInsert.Parameters["@AmtAllowed"].Value = MaxAmount;
                cmdInsert.Parameters["@VatCode"].Value = strVATCode;
                cmdInsert.Parameters["@VATRate"].Value = dblVATRate;

                cmdInsert.Parameters["@CreatedBy"].Value = UserID;
                // DateTime.Now is read separately for CreatedOn and LastChangedOn, in local time,
                // so the two values can differ by a few ticks.
                cmdInsert.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                cmdInsert.Parameters["@LastChangedBy"].Value = UserID;
                cmdInsert.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                cmdInsert.Parameters["@StatusID"].Value = intStatusID;
                cmdInsert.Parameters["@SIP9Category"].Value = strSIP9Category;
                cmdInsert.ExecuteNonQuery();
                trans.Commit();
            }
            catch (SqlException SQLExc)
            {
                // If Open itself throws, trans is still null here, nothing is rolled back and
                // false is returned.
                if (trans != null && trans.Connection != null) trans.Rollback();
                ErrorMsg = SQLExc.Message;
                // The finally block still runs after this return, so the command and transaction
                // are disposed there a second time.
                cmdInsert.Dispose();
                if (trans != null) trans.Dispose();
                return false;
            }
            finally
            {
                // The connection itself is left open after a successful insert. The next method's
                // State check closes it before reopening.
                cmdInsert.Dispose();
                if (trans != null) trans.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Overwrites the row whose ID equals the ID property with the current values, inside a
        /// transaction. CreatedBy and CreatedOn are not touched. If no row has that ID, nothing
        /// changes and true is still returned.
        /// </summary>
        public bool UpdateData()
        {
            Cursor.Current = Cursors.WaitCursor;
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strUpdateCmd = "UPDATE WIPAnalysis SET Code=@Code,Type=@Type,Productive=@Productive,Chargeable=@Chargeable,Recurring=@Recurring, ";
            strUpdateCmd = strUpdateCmd + "Description=@Description, ";
            strUpdateCmd = strUpdateCmd + "ReviewDate=@ReviewDate, LongDescription= @LongDescription, ";
            strUpdateCmd = strUpdateCmd + "SurchargeBefore=@SurchargeBefore,SurchargeAfter=@SurchargeAfter,Cap=@Cap,AmtAllowed=@AmtAllowed,";
            strUpdateCmd = strUpdateCmd + "VATCode = @VATCode, VATRate = @VATRate, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn, StatusID=@StatusID,MarkupPercent=@MarkupPercent,SIP9Category=@SIP9Category ";
            strUpdateCmd = strUpdateCmd + "WHERE ID=@ID";

            SqlCommand cmdUpdate = new SqlCommand();
            cmdUpdate.CommandText = strUpdateCmd;
            cmdUpdate.Connection = sqlConn;
            SqlTransaction trans = null;
            try
            {
                cmdUpdate.Connection.Open();
                trans = cmdUpdate.Connection.BeginTransaction();
                cmdUpdate.Transaction = trans;
                cmdUpdate.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmdUpdate.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@Productive", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@Chargeable", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@Recurring", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@ReviewDate", SqlDbType.DateTime));
                cmdUpdate.Parameters.Add(new SqlParameter("@LongDescription", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@SurchargeBefore", SqlDbType.Float));
                cmdUpdate.Parameters.Add(new SqlParameter("@SurchargeAfter", SqlDbType.Float));
                cmdUpdate.Parameters.Add(new SqlParameter("@MarkupPercent", SqlDbType.Float));
                cmdUpdate.Parameters.Add(new SqlParameter("@Cap", SqlDbType.Float));
                cmdUpdate.Parameters.Add(new SqlParameter("@AmtAllowed", SqlDbType.Float));
                cmdUpdate.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                cmdUpdate.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                cmdUpdate.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                cmdUpdate.Parameters.Add(new SqlParameter("@StatusID", SqlDbType.Int));
                cmdUpdate.Parameters.Add(new SqlParameter("@SIP9Category", SqlDbType.VarChar));
                cmdUpdate.Parameters["@ID"].Value = ID;
                // Unlike InsertData, the code is sent untrimmed, so trailing spaces entered by the
                // caller reach the column.
                cmdUpdate.Parameters["@Code"].Value = WIPCode;
                cmdUpdate.Parameters["@Type"].Value = Type;
                cmdUpdate.Parameters["@Productive"].Value = Productive;
                cmdUpdate.Parameters["@Chargeable"].Value = Chargeable;
                cmdUpdate.Parameters["@Recurring"].Value = Recurring;
                cmdUpdate.Parameters["@Description"].Value = Description.Trim();
                // Same rule as on insert: a year-1 date is stored as NULL.
                cmdUpdate.Parameters["@ReviewDate"].Value = ReviewDate.Year > 1 ? ReviewDate : Convert.DBNull;
                cmdUpdate.Parameters["@LongDescription"].Value = Narration;
                cmdUpdate.Parameters["@SurchargeBefore"].Value = SurchargeBefore;
                cmdUpdate.Parameters["@SurchargeAfter"].Value = SurchargeAfter;
                cmdUpdate.Parameters["@MarkupPercent"].Value = MarkupPercent;
                cmdUpdate.Parameters["@Cap"].Value = CapChargeout;
                cmdUpdate.Parameters["@AmtAllowed"].Value = MaxAmount;
                cmdUpdate.Parameters["@VatCode"].Value = strVATCode;
                cmdUpdate.Parameters["@VATRate"].Value = dblVATRate;
                cmdUpdate.Parameters["@LastChangedBy"].Value = UserID;
                // LastChangedOn always takes the local time of this call, whatever value the row
                // held before.
                cmdUpdate.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                cmdUpdate.Parameters["@StatusID"].Value = intStatusID;
                cmdUpdate.Parameters["@SIP9Category"].Value = SIP9Category;
                cmdUpdate.ExecuteNonQuery();
                trans.Commit();
            }
            catch (SqlException SQLExc)
            {
                if (trans != null && trans.Connection != null) trans.Rollback();
                ErrorMsg = SQLExc.Message;
                cmdUpdate.Dispose();
                if (trans != null) trans.Dispose();
                return false;
            }
            finally
            {
                cmdUpdate.Dispose();
                if (trans != null) trans.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Removes the row whose ID equals the ID property. It does not check for references
        /// itself; IsTransactionExist does that as a separate step. It returns true even when no
        /// row matched. This method never sets the wait cursor but still resets it to the default.
        /// </summary>
        public bool DeleteData()
        {
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strDeleteCmd = "DELETE FROM WIPAnalysis WHERE ID = @ID";

            SqlCommand cmdDelete = new SqlCommand();
            cmdDelete.CommandText = strDeleteCmd;
            cmdDelete.Connection = sqlConn;
            SqlTransaction trans = null;
            // The parameter is bound before the try block, so ID is fixed at its value at this
            // point.
            cmdDelete.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            cmdDelete.Parameters["@ID"].Value = ID;
            try
            {
                cmdDelete.Connection.Open();
                trans = cmdDelete.Connection.BeginTransaction();
                cmdDelete.Transaction = trans;
                // A failure raised by the database, such as a constraint on rows that refer to
                // this one, arrives as a SqlException and is rolled back in the catch.
                cmdDelete.ExecuteNonQuery();
                trans.Commit();
                Cursor.Current = Cursors.Default;
            }
            catch (SqlException SQLExc)
            {
                if (trans != null && trans.Connection != null) trans.Rollback();
                Cursor.Current = Cursors.Default;
                ErrorMsg = SQLExc.Message;
                cmdDelete.Dispose();
                if (trans != null) trans.Dispose();
                return false;
            }
            finally
            {
                cmdDelete.Dispose();
                if (trans != null) trans.Dispose();
            }
            return true;

        }

        /// <summary>
        /// Loads the row with the ID property's key into the properties and returns nothing. When
        /// no row matches, every property keeps its earlier value, so the caller cannot tell a miss
        /// from a hit. When several rows are read, the last one wins. A SqlException only sets
        /// ErrorMsg, and the connection is left open for the next call's State check to close.
        /// </summary>
        public void FetchData()
        {
            Cursor.Current = Cursors.WaitCursor;
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strSQLCmd = "SELECT * FROM WIPAnalysis  WHERE ID = @ID ";
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = strSQLCmd;
            cmd.Connection = sqlConn;
            cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            cmd.Parameters["@ID"].Value = ID;

            try
            {
                cmd.Connection.Open();
                SqlDataReader dr = null;
                dr = cmd.ExecuteReader();
                if (dr == null)
                    return;
                while (dr.Read())
                {
                    WIPCode = dr["Code"].ToString();
                    Type = dr["Type"].ToString();
                    Productive = dr["Productive"].ToString();
                    Chargeable = dr["Chargeable"].ToString();
                    Recurring = dr["Recurring"].ToString();
                    Description = dr["Description"].ToString();
                    // DBNull converts to an empty string, so a NULL ReviewDate skips the
                    // assignment and leaves the current value, which is MinValue on a fresh
                    // object.
                    if (dr["ReviewDate"].ToString().Trim() != "")
                    {
                        ReviewDate = dr.GetDateTime(dr.GetOrdinal("ReviewDate"));
                    }
                    // These values go through ToString and back to double, so a NULL in
                    // SurchargeBefore, SurchargeAfter, Cap or AmtAllowed gives an empty string and
                    // a FormatException. This method does not catch that exception.
                    SurchargeBefore = Convert.ToDouble(dr["SurchargeBefore"].ToString());
                    SurchargeAfter = Convert.ToDouble(dr["SurchargeAfter"].ToString());
                    // MarkupPercent is the one amount checked for NULL; a NULL leaves the previous
                    // value in place.
                    if (dr["MarkupPercent"] != DBNull.Value) MarkupPercent = Convert.ToDouble(dr["MarkupPercent"].ToString());
                    CapChargeout = Convert.ToDouble(dr["Cap"].ToString());
                    MaxAmount = Convert.ToDouble(dr["Amtallowed"].ToString());
                    strVATCode = dr["VATCode"].ToString();
                    // Converted straight from the column value, so a NULL VATRate throws
                    // InvalidCastException. That exception propagates out of the method.
                    dblVATRate= Convert.ToDouble(dr["VATRate"]);
                    Narration = dr["LongDescription"].ToString();
                    // A NULL StatusID becomes 0 rather than keeping the previous value.
                    if (dr["StatusID"]!=DBNull.Value)
                    {
                        intStatusID=Convert.ToInt32(dr["StatusID"].ToString());
                    }
                    else intStatusID=0;
                    // Convert.ToString turns a NULL category into an empty string.
                    SIP9Category = Convert.ToString(dr["SIP9Category"]);
                }
                Cursor.Current = Cursors.Default;
                cmd.Dispose();
            }
            catch (SqlException SQLExc)
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = SQLExc.Message;
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Reports whether the current ID is referenced anywhere that should block deletion. It
        /// checks, in order, the WIP debit and credit columns, WorkScheduleDtl, Staff and Settings,
        /// and stops at the first hit. On a hit it stores a message in ValidationMessage and
        /// returns true. Each check opens and closes its own query, so up to five round trips are
        /// made.
        /// </summary>
        public bool IsTransactionExist()
        {
            if (IsWIPAnalysisExists("WIP", "WIPDrID", ID))
            {
                ValidationMessage = "Transactions already exist for this WIP Analysis Code, cannot delete";
                return true;
            }
            else if (IsWIPAnalysisExists("WIP", "WIPCrID", ID))
            {
                // The credit-side match shares the debit-side message, so the user cannot tell
                // which column held the reference.
                ValidationMessage = "Transactions already exist for this WIP Analysis Code, cannot delete";
                return true;
            }
            else if (IsWIPAnalysisExists("WorkScheduleDtl", "AnalId", ID))
            {
                ValidationMessage = "This WIP Analysis Code has reference in Work Schedule, cannot delete";
                return true;
            }
            else if (IsWIPAnalysisExists("Staff", "DefWIPId", ID))
            {
                ValidationMessage = "This WIP Analysis Code has reference in Staffs, cannot delete";
                return true;
            }
            else if (IsWIPAnalysisExists("Settings", "", ID))
            {
                ValidationMessage = "This WIP Analysis Code has reference in Settings, cannot delete";
                return true;
            }
            else return false;
        }


        /// <summary>
        /// Counts rows in a table that refer to the ID property and returns true when the count is
        /// above zero. A SqlException also returns true and leaves the reason in ErrorMsg.
        /// </summary>
        private bool IsWIPAnalysisExists(string strTableName, string strFieldName, int intID)
        {
            int intCount = 0;
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strSQLCmd = "";
            // Settings has no single column for this code, so a match on any of the seven columns
            // listed in the query counts. The same ID is bound to all seven parameters.
            if (strTableName == "Settings" && strFieldName.Trim() == "")
            {
                strSQLCmd = "SELECT COUNT(*) AS CNT from Settings where (ProdWIPCont=@ProdWIPCont or NonProdWIPCont=@NonProdWIPCont or ";
                strSQLCmd += "BillRaisedCont=@BillRaisedCont or WIPBilledCont=@WIPBilledCont or ";
                strSQLCmd += "ProfitLossCont=@ProfitLossCont or WriteOffCont=@WriteOffCont or AccruedCont=@AccruedCont) ";
            }
            else
            {
                // Table and column names cannot be passed as SQL parameters, so they are joined
                // into the command text. Within this class, IsTransactionExist passes only fixed
                // literals here.
                strSQLCmd = "SELECT COUNT(ID) AS CNT from " + strTableName + " Where " + strFieldName + " = @ID";
            }
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = strSQLCmd;
            cmd.Connection = sqlConn;
            if (strTableName == "Settings" && strFieldName.Trim() == "")
            {
                cmd.Parameters.Add(new SqlParameter("@ProdWIPCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@NonProdWIPCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@BillRaisedCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@WIPBilledCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ProfitLossCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@WriteOffCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@AccruedCont", SqlDbType.Int));
                cmd.Parameters["@ProdWIPCont"].Value = ID;
                cmd.Parameters["@NonProdWIPCont"].Value = ID;
                cmd.Parameters["@BillRaisedCont"].Value = ID;
                cmd.Parameters["@WIPBilledCont"].Value = ID;
                cmd.Parameters["@ProfitLossCont"].Value = ID;
                cmd.Parameters["@WriteOffCont"].Value = ID;
                cmd.Parameters["@AccruedCont"].Value = ID;
            }
            else
            {
                cmd.Parameters.Add(new SqlParameter("@Id", SqlDbType.Int));
                cmd.Parameters["@Id"].Value = ID;
            }
            try
            {
                cmd.Connection.Open();
                SqlDataReader dr = null;
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        // COUNT returns exactly one row. For example, 3 referring rows give
                        // intCount 3, and the method returns true.
                        intCount = Convert.ToInt32(dr["CNT"].ToString());
                    }

                    dr.Close();
                    cmd.Dispose();
                    if (intCount > 0)
                        return true;
                    else
                        return false;
                }
            }
            catch (SqlException SQLExc)
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = SQLExc.Message;
                cmd.Dispose();
                // A SQL error is reported as a reference, so IsTransactionExist blocks the delete;
                // ErrorMsg carries the reason.
                return true;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }


        /// <summary>
        /// Returns the largest ID in WIPAnalysis. It returns -1 for an empty table, for a largest
        /// ID of 0 or below, and for a SqlException. For example, rows with IDs 4, 7 and 9 return
        /// 9.
        /// </summary>
        public int GetMaxID()
        {
            int intCount = 0;
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strSQLCmd = "";
            strSQLCmd = "SELECT Max(ID) AS CNT from WIPAnalysis ";
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = strSQLCmd;
            cmd.Connection = sqlConn;

            try
            {
                cmd.Connection.Open();
                SqlDataReader dr = null;
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        // MAX over an empty table returns NULL, which is skipped so that intCount
                        // stays 0 and -1 is returned.
                        if (dr["CNT"] != DBNull.Value)
                            intCount = Convert.ToInt32(dr["CNT"].ToString());
                    }

                    dr.Close();
                    cmd.Dispose();
                    if (intCount > 0)
                        return intCount;
                    else
                        return -1;
                }
            }
            catch (SqlException SQLExc)
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = SQLExc.Message;
                cmd.Dispose();
                return -1;
            }
            finally
            {
                cmd.Dispose();
            }
            return intCount;
        }

        /// <summary>
        /// Looks up a VAT rate by code or by description, using the strVATCode argument rather than
        /// the field of the same name. It returns the RATE of the last matching row, or 0 when no
        /// row matches or a SqlException occurs. Unlike the other methods, it opens the connection
        /// only if it is closed. It leaves the connection open on success and closes it on error.
        /// </summary>
        public double GetVatRate(string strVATCode, string strCodeDesc)
        {
            double dblVatRate = 0;
            Cursor.Current = Cursors.WaitCursor;
            string strSQLCmd = "";
            // The match against "Code" is exact and case-sensitive. Any other value, including
            // null or "code", searches by DESCRIPTION instead.
            if (strCodeDesc == "Code")
            {
                strSQLCmd = "SELECT RATE FROM VATRATE WHERE CODE = @CODE ";
            }
            else
            {
                strSQLCmd = "SELECT RATE FROM VATRATE WHERE DESCRIPTION = @DESCRIPTION ";
            }

            SqlCommand cmd = new SqlCommand(strSQLCmd, sqlConn);
            if (strCodeDesc == "Code")
            {
                cmd.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
                cmd.Parameters["@Code"].Value = strVATCode;
            }
            else
            {
                cmd.Parameters.Add(new SqlParameter("@DESCRIPTION", SqlDbType.VarChar));
                cmd.Parameters["@DESCRIPTION"].Value = strVATCode;
            }
            try
            {
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                SqlDataReader dr = null;
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Because RATE goes through ToString, a NULL rate gives an empty string and a
                    // FormatException, which the SqlException handler below does not catch.
                    dblVatRate = Convert.ToDouble(dr["RATE"].ToString());
                }
                dr.Close();
                Cursor.Current = Cursors.Default;
                return dblVatRate;
            }
            catch (SqlException SQLExc)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLExc.Message;
                sqlConn.Close();
                cmd.Dispose();
                return dblVatRate;
            }
        }

    }
}
