/*
 * Holds one VAT rate record in its properties and reads and writes it in the VATRate table over a
 * connection supplied through Connection. Every method that runs SQL first closes that connection
 * if it is not closed and then opens it itself, so calls run one after another, and a reader still
 * open from FetchData loses its connection at the next call. Writes run in a transaction; on a
 * SqlException they roll back, store the message in ErrorMsg and return false, while the list read
 * returns null and GetMaxID returns -1. UpdateData also copies the new code and rate into rows of
 * other tables that point at this rate, and IsTransactionExist checks such references before a
 * delete.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data; 

namespace VelroZo
{
    public class VATRates
    {
        /// <summary>
        /// Key of the row in VATRate; UpdateData, DeleteData, FetchData(string) and the Nominal
        /// Ledger check select by it. InsertData leaves it unchanged, and GetMaxID reads the
        /// highest key from the table.
        /// </summary>
        private int intID;
        private string strCode;
        /// <summary>
        /// Kept as a Double here but sent as a Decimal parameter on writes and read back through
        /// its string form in FetchData(string).
        /// </summary>
        private Double dblRate;
        private string strDescription;
        private String strNotionalVATCode;
        /// <summary>
        /// Settable only through Connection and read by every data method without a null check, so
        /// it must be set first; closing it here also ends any reader open on it elsewhere.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Set only in catch blocks and never cleared, so after a success it can still hold an
        /// older message; read it only after a false, null or -1 result.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// Written as CreatedBy and LastChangedBy on insert, and as LastChangedBy on update.
        /// </summary>
        private int intUserID;
        /// <summary>
        /// Set only by IsTransactionExist when it returns true; a false result leaves the previous
        /// text in place.
        /// </summary>
        private string strValidMsg;

        public int ID 
        {
            set { intID = value; }
            get { return intID; }
        }

        public string Code 
        {
            set { strCode = value; }
            get { return strCode; }
        }

        public Double Rate
        {
            set { dblRate = value; }
            get { return dblRate; }
        }

        public string Description
        {
            set { strDescription = value; }
            get { return strDescription; }
        }

        public String NotionalVATCode
        {
            get { return strNotionalVATCode; }
            set { strNotionalVATCode = value; }
        }

        public SqlConnection Connection 
        {
            set { sqlConn = value; }
        }

        public string ErrorMsg
        {
            set { strErrMsg = value; }
            get { return strErrMsg; }
        }

        public int UserID
        {
            set { intUserID = value; }
            get { return intUserID; }
        }

        public string ValidationMessage
        {
            set { strValidMsg = value; }
            get { return strValidMsg; }
        } 


        /// <summary>
        /// Adds one VATRate row from the properties inside its own transaction and returns true
        /// after the commit. The new key is not read back into ID.
        /// </summary>
        public bool InsertData()
        {
            Cursor.Current = Cursors.WaitCursor;
            // Open throws when the connection is already open, so state left by an earlier call,
            // such as a reader from FetchData, is ended here first.
            if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();

            string sqlCmdText = "INSERT INTO VATRate (Code,Rate,Description,NotionalVATCode,";
            sqlCmdText += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn)";
            sqlCmdText += "VALUES (@Code,@Rate,@Description,@NotionalVATCode,";
            sqlCmdText += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = sqlCmdText;
            sqlCmd.Connection = sqlConn;

            SqlTransaction trans = null;

            try
            {
                sqlCmd.Connection.Open();
                trans = sqlCmd.Connection.BeginTransaction();
                sqlCmd.Transaction = trans;

                sqlCmd.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Decimal));
                sqlCmd.Parameters.Add(new SqlParameter("@NotionalVATCode", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlCmd.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlCmd.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlCmd.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                sqlCmd.Parameters["@Code"].Value = Code;
                // Description and NotionalVATCode are trimmed, so they must not be null; the
                // NullReferenceException that would follow is not a SqlException and leaves the
                // method after finally has run. Code is stored as given.
                sqlCmd.Parameters["@Description"].Value = Description.Trim();

                sqlCmd.Parameters["@Rate"].Value = Rate;
                sqlCmd.Parameters["@NotionalVATCode"].Value = NotionalVATCode.Trim();
                sqlCmd.Parameters["@CreatedBy"].Value = UserID;
                // CreatedOn and LastChangedOn read the clock separately, so they can differ by the
                // time between these two lines.
                sqlCmd.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                sqlCmd.Parameters["@LastChangedBy"].Value = UserID;
                sqlCmd.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

                sqlCmd.ExecuteNonQuery();
                trans.Commit();
            }
            catch (SqlException se)
            {
                // If Open or BeginTransaction threw, trans is still null, so nothing is rolled back
                // and false is returned.
                if (trans != null && trans.Connection != null) trans.Rollback();
                ErrorMsg = se.Message;
                
                // The finally block below runs after this return as well, so disposal and the
                // cursor reset happen on this path too.
                sqlCmd.Dispose();
                if (trans != null) trans.Dispose();
                return false;
            }
            finally
            {
                sqlCmd.Dispose();
                if (trans != null) trans.Dispose();
                // The cursor set at the start is reset here on every path, including the early
                // return from catch.
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Rewrites the VATRate row with key ID, then copies Code and Rate into the Client, Job,
        /// RecurringJob, DefaultJob and Supplier rows whose VATID equals ID, all in one
        /// transaction, so a SqlException in any of the six statements undoes every change and
        /// returns false. Description and NotionalVATCode go only to VATRate. Example: with ID 7
        /// and Rate changed to 20, every client, job and supplier row with VATID 7 gets VATRate 20
        /// in the same commit.
        /// </summary>
        public bool UpdateData()
        {
            Cursor.Current = Cursors.WaitCursor;
            if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();

            string sqlCmdText = "UPDATE VATRate SET Code=@Code,Rate=@Rate,Description=@Description,NotionalVATCode=@NotionalVATCode,";
            sqlCmdText += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
            sqlCmdText += "WHERE ID=@ID";

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = sqlCmdText;
            sqlCmd.Connection = sqlConn;

            SqlTransaction trans = null;

            try
            {
                sqlCmd.Connection.Open();
                trans = sqlCmd.Connection.BeginTransaction();
                sqlCmd.Transaction = trans;

                sqlCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlCmd.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@NotionalVATCode", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Decimal));
                sqlCmd.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlCmd.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                
                sqlCmd.Parameters["@ID"].Value = ID;
                sqlCmd.Parameters["@Code"].Value = Code;
                sqlCmd.Parameters["@Description"].Value = Description.Trim();
                sqlCmd.Parameters["@Rate"].Value = Rate;
                sqlCmd.Parameters["@NotionalVATCode"].Value = NotionalVATCode.Trim();
                sqlCmd.Parameters["@LastChangedBy"].Value = UserID;
                sqlCmd.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

                sqlCmd.ExecuteNonQuery();
                // The same command is reused for each statement; clearing the list before adding
                // the next three keeps each statement's parameters to the ones it names.
                sqlCmd.Parameters.Clear();

                // A statement that matches no rows is not an error, so a rate that no client uses
                // still commits.
                sqlCmdText = "UPDATE Client SET VATCode=@Code, VATRate=@Rate WHERE VATID=@ID";
                sqlCmd.CommandText = sqlCmdText;
                sqlCmd.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Decimal));
                sqlCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                
                sqlCmd.Parameters["@Code"].Value = Code;
                sqlCmd.Parameters["@Rate"].Value = Rate;
                sqlCmd.Parameters["@ID"].Value = ID;

                sqlCmd.ExecuteNonQuery();
                sqlCmd.Parameters.Clear();

                sqlCmdText = "UPDATE Job SET VATCode=@Code, VATRate=@Rate WHERE VATID=@ID";
                sqlCmd.CommandText = sqlCmdText;
                sqlCmd.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Decimal));
                sqlCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

                sqlCmd.Parameters["@Code"].Value = Code;
                sqlCmd.Parameters["@Rate"].Value = Rate;
                sqlCmd.Parameters["@ID"].Value = ID;

                sqlCmd.ExecuteNonQuery();
                sqlCmd.Parameters.Clear();

                sqlCmdText = "UPDATE RecurringJob SET VATCode=@Code, VATRate=@Rate WHERE VATID=@ID";
                sqlCmd.CommandText = sqlCmdText;
                sqlCmd.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Decimal));
                sqlCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

                sqlCmd.Parameters["@Code"].Value = Code;
                sqlCmd.Parameters["@Rate"].Value = Rate;
                sqlCmd.Parameters["@ID"].Value = ID;

                sqlCmd.ExecuteNonQuery();
                sqlCmd.Parameters.Clear();

                sqlCmdText = "UPDATE DefaultJob SET VATCode=@Code, VATRate=@Rate WHERE VATID=@ID";
                sqlCmd.CommandText = sqlCmdText;
                sqlCmd.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Decimal));
                sqlCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

                sqlCmd.Parameters["@Code"].Value = Code;
                sqlCmd.Parameters["@Rate"].Value = Rate;
                sqlCmd.Parameters["@ID"].Value = ID;

                sqlCmd.ExecuteNonQuery();
                sqlCmd.Parameters.Clear();

                sqlCmdText = "UPDATE Supplier SET VATCode=@Code, VATRate=@Rate WHERE VATID=@ID";
                sqlCmd.CommandText = sqlCmdText;
                sqlCmd.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlCmd.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Decimal));
                sqlCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

                sqlCmd.Parameters["@Code"].Value = Code;
                sqlCmd.Parameters["@Rate"].Value = Rate;
                sqlCmd.Parameters["@ID"].Value = ID;

                sqlCmd.ExecuteNonQuery();

                // Committing only after the last statement makes all six updates visible together.
                trans.Commit();
            }
            catch (SqlException se)
            {
                if (trans != null && trans.Connection != null) trans.Rollback();
                ErrorMsg = se.Message;

                sqlCmd.Dispose();
                if (trans != null) trans.Dispose();
                return false;
            }
            finally
            {
                sqlCmd.Dispose();
                if (trans != null) trans.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Removes the VATRate row with key ID in a transaction and returns true after the commit,
        /// also when no row had that key. It checks no references itself; IsTransactionExist
        /// reports whether other tables still use this rate. The cursor is only reset here, never
        /// set to wait.
        /// </summary>
        public bool DeleteData()
        {
            if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();
            string sqlCmdText = "DELETE FROM VATRate WHERE ID = @ID"; 

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = sqlCmdText;
            sqlCmd.Connection = sqlConn;

            SqlTransaction trans=null;

            // The parameter is bound before try, from the ID held when the method is called.
            sqlCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            sqlCmd.Parameters["@ID"].Value = ID;

            try
            {
                sqlCmd.Connection.Open();
                trans = sqlCmd.Connection.BeginTransaction();
                sqlCmd.Transaction = trans;

                sqlCmd.ExecuteNonQuery();
                trans.Commit();
                Cursor.Current = Cursors.Default;
            }
            catch (SqlException se)
            {
                if (trans != null && trans.Connection != null) trans.Rollback();
                Cursor.Current = Cursors.Default;
                ErrorMsg = se.Message;

                sqlCmd.Dispose();
                if (trans != null) trans.Dispose();
                return false;
            }
            finally 
            {
                sqlCmd.Dispose();
                if (trans != null) trans.Dispose();
            }
            return true;  
        }

        /// <summary>
        /// Returns an open reader over every VATRate row, or null with ErrorMsg set on a
        /// SqlException. The connection stays open for the reader; the caller reads and closes it,
        /// and the next data call on this object closes the connection, which ends the reader.
        /// </summary>
        public SqlDataReader FetchData()
        {
            Cursor.Current = Cursors.WaitCursor;
            if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();

            string sqlCmdText = "SELECT * FROM VATRate ";

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = sqlCmdText;
            sqlCmd.Connection = sqlConn;

            try
            {
                sqlCmd.Connection.Open();
                SqlDataReader sqlReader = null;

                sqlReader = sqlCmd.ExecuteReader();

                Cursor.Current = Cursors.Default;
                sqlCmd.Dispose();
                return sqlReader;
            }
            catch (SqlException se) 
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = se.Message;

                sqlCmd.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Loads Code, Description, Rate and NotionalVATCode of the row with key ID into the
        /// properties; when no row matches they keep their previous values. Nothing is returned,
        /// and a SqlException only sets ErrorMsg.
        /// </summary>
        public void FetchData(string strMode)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();

            string sqlCmdText = "SELECT * FROM VATRATE " + " WHERE ID = @ID ";

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = sqlCmdText;
            sqlCmd.Connection = sqlConn;

            sqlCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            sqlCmd.Parameters["@ID"].Value = ID;

            try
            {
                sqlCmd.Connection.Open();
                SqlDataReader sqlReader = null;
                sqlReader = sqlCmd.ExecuteReader();

                if (sqlReader == null)
                    return;

                while (sqlReader.Read())
                {
                    Code = sqlReader["Code"].ToString();
                    Description = sqlReader["Description"].ToString();
                    Rate = Convert.ToDouble(sqlReader["Rate"].ToString());
                    NotionalVATCode = sqlReader["NotionalVATCode"].ToString();
                }

                // The reader is not closed here; it stays open until the next call on this object
                // closes the connection.
                Cursor.Current = Cursors.Default;
                sqlCmd.Dispose();
            }
            catch (SqlException se)
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = se.Message;

                sqlCmd.Dispose();
            }
        }


        /// <summary>
        /// Returns true and sets ValidationMessage at the first table that still refers to this
        /// rate, checking in the order written: NominalAnalysis by ID through DefVATId, then WIP,
        /// Journal, RecurringJournal, Client and Job by Code through VATCode. Returns false when
        /// none does.
        /// </summary>
        public bool IsTransactionExist()
        {
            // A positive ID selects the integer branch in IsVATExists: ID 7 compares DefVATId with
            // 7. With an ID of 0 or below the text branch binds Code instead; the later checks
            // pass 0, so they always bind Code.
            if (IsVATExists("NominalAnalysis", "DefVATId", ID,""))
            {
                ValidationMessage = "This VAT Code has reference in Nominal Ledger Accounts, cannot delete";
                return true;
            }
            else if (IsVATExists("WIP","VATCode",0,Code))
            {
                ValidationMessage = "Transactions already exist for this VAT Code, cannot delete";
                return true;
            }
            else if (IsVATExists("Journal", "VATCode", 0, Code))
            {
                ValidationMessage = "Transactions already exist for this VAT Code, cannot delete";

                return true;
            }
            else if (IsVATExists("RecurringJournal", "VATCode", 0, Code))
            {
                ValidationMessage = "Transactions already exist for this VAT Code, cannot delete";

                return true;
            }
            else if (IsVATExists("Client", "VATCode", 0, Code))
            {
                ValidationMessage = "This VAT Code has reference in Clients, cannot delete";
                return true;
            }
            else if (IsVATExists("Job","VATCode",0,Code))
            {
                ValidationMessage = "This VAT Code has reference in Jobs, cannot delete";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts rows of strTableName whose strFieldName equals this object's ID or Code and
        /// returns true when the count is above zero. The bound value always comes from the ID and
        /// Code properties: intID only picks between them, and the strCode argument is not read.
        /// Table and column names cannot be SQL parameters, so they are concatenated;
        /// IsTransactionExist passes only fixed names.
        /// </summary>
        private bool IsVATExists(string strTableName,string strFieldName,int intID, string strCode)
        {
            int tot = 0;
            if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();

            string sqlCmdText = "";
            sqlCmdText = "SELECT COUNT(ID) AS CNT from " + strTableName + " Where " + strFieldName + " = @ID";

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = sqlCmdText;
            sqlCmd.Connection = sqlConn;

            if(intID > 0)
            {
                sqlCmd.Parameters.Add(new SqlParameter("@Id", SqlDbType.Int));
                sqlCmd.Parameters["@Id"].Value = ID;
            }
            else
            {
                sqlCmd.Parameters.Add(new SqlParameter("@Id", SqlDbType.VarChar));
                sqlCmd.Parameters["@Id"].Value = Code;
            }

            try
            {
                sqlCmd.Connection.Open();
                SqlDataReader sqlReader = null;
                sqlReader = sqlCmd.ExecuteReader();

                if (sqlReader != null)
                {
                    while (sqlReader.Read())
                    {
                        // COUNT returns one row, so the loop runs once; a CNT of 3 gives true and
                        // a CNT of 0 gives false.
                        tot = Convert.ToInt32(sqlReader["CNT"].ToString());

                    }
                    sqlReader.Close();
                    sqlCmd.Dispose();
                    if (tot > 0)
                        return true;
                    else
                        return false;
                }
            }
            catch (SqlException se)
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = se.Message;

                sqlCmd.Dispose();
                // A query failure returns true, which IsTransactionExist reads as a reference,
                // so DeleteData is not reached; ErrorMsg holds the cause.
                return true;
            }
            finally
            {
                sqlCmd.Dispose();
            }
            // Reached only when ExecuteReader hands back null.
            return true;
        }

        /// <summary>
        /// Returns the highest VATRate ID, or -1 when the table is empty or the query fails; MAX
        /// over no rows gives NULL, which is read as an empty table.
        /// </summary>
        public int GetMaxID()
        {
            int tot = 0;
            if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();

            string sqlCmdText = "";
            sqlCmdText = "SELECT Max(ID) AS CNT from VATRate ";

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = sqlCmdText;
            sqlCmd.Connection = sqlConn;

            try
            {
                sqlCmd.Connection.Open();
                SqlDataReader sqlReader = null;
                sqlReader = sqlCmd.ExecuteReader();

                if (sqlReader != null)
                {
                    while (sqlReader.Read())
                    {
                        if (sqlReader["CNT"] != DBNull.Value)
                            tot = Convert.ToInt32(sqlReader["CNT"].ToString());
                    }
                    sqlReader.Close();
                    sqlCmd.Dispose();
                    // Keys 3, 8 and 12 give 12; a highest key of 0 or below also gives -1, since
                    // only a positive total is returned.
                    if (tot > 0)
                        return tot;
                    else
                        return -1;
                }
            }
            catch (SqlException se)
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = se.Message;

                sqlCmd.Dispose();
                return -1;
            }
            finally
            {
                sqlCmd.Dispose();
            }
            return tot;
        }
    }
}
