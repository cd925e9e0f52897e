/*
 * Maps rows of the MailSettings table, one mail account each, to an object and reads and writes
 * those rows over a SqlConnection supplied by the caller. Callers set Connection, fill ID or
 * StaffID, then call a fetch, insert, update, default or delete method. Results come back in the
 * instance fields and in return values, while a caught exception's text is kept for ErrorMsg
 * instead of being thrown. Each database method closes and reopens the shared connection first,
 * and the write methods run inside a transaction held in objTransaction. Yes/No text columns
 * become booleans on read and are written back as Yes/No.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;

namespace VelroZo
{
    /// <summary>
    /// One instance holds the column values of one MailSettings row. ID selects the row for
    /// FetchData, UpdateData, SetAsDefault and the parameterless DeleteData. StaffID scopes
    /// RecordCount, FetchGridData, GetFirstID and the reset of the default flag.
    /// </summary>
    public class MailSettings
    {
        #region "Variables"
        /// <summary>
        /// Reader, command and transaction are per-call scratch objects kept in fields. Each
        /// database method overwrites them, so two calls on one instance must not run at the same
        /// time.
        /// </summary>
        private SqlDataReader objReader;
        private SqlConnection objConnection;
        /// <summary>
        /// Holds the query text of the read methods; the write methods build their text on
        /// objCommand.CommandText instead.
        /// </summary>
        private string strSQL;
        private SqlCommand objCommand;
        /// <summary>
        /// Null until the first write method runs. After a commit it still refers to the finished
        /// transaction, whose Connection is then null, and the rollback guards in the catch blocks
        /// test exactly that.
        /// </summary>
        private SqlTransaction objTransaction;

        /// <summary>
        /// Primary key of the row, filled per row by FetchGridData and by InsertData from the new
        /// identity value.
        /// </summary>
        private int intID;
        /// <summary>
        /// Owner whose accounts are counted, listed and reset when another account becomes the
        /// default.
        /// </summary>
        private int intStaffID;
        private string strAccountName;
        private string strEMail;
        private string strMailUserName;
        private string strMailUserPassword;
        /// <summary>
        /// Incoming and outgoing server kinds; POP3 and SMTP are the fallbacks used whenever the
        /// stored text is blank.
        /// </summary>
        private string strMailServerType;
        private string strMailOutServerType; 
        private string strSMTPUserName;
        private string strSMTPUserPassword;
        private string strPOPServer;
        /// <summary>
        /// Ports are 16-bit, so both fetch methods turn a stored value that does not fit, such as
        /// 70000, into 0.
        /// </summary>
        private Int16 intPOPPort;
        private string strSMTPServer;
        private Int16 intSMTPPort;
        /// <summary>
        /// The only value sent as NText, and the only one that can reach the table as NULL instead
        /// of an empty string.
        /// </summary>
        private string strAttachmentStore;
        private string strKeepMail;
        /// <summary>
        /// Stored as the text Yes or No. InsertData, UpdateData and SetAsDefault set the staff's
        /// other rows to No whenever they mark a row Yes.
        /// </summary>
        private bool boolIsDefault;
        private bool boolIsAuthenticate;
        /// <summary>
        /// Boolean in memory and Yes/No in the table, while the outgoing OutSSL setting is kept as
        /// text.
        /// </summary>
        private bool boolInSSL;
        /// <summary>
        /// Held in memory as SSL or None. UpdateData stores None as Non, and FetchData maps Non
        /// back to None.
        /// </summary>
        private string strOutSSL;
        /// <summary>
        /// Last exception text. Only InitDatabaseFields clears it, so a later successful call
        /// leaves an older message in place.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// Out-of-office values are written only by UpdateData and read only by FetchData;
        /// InsertData and FetchGridData leave them out.
        /// </summary>
        private string strOutOfOffice;
        private string strOutOfOfficeSubject;
        private string strOutOfOfficeMessage;
        /// <summary>
        /// Read by FetchData and written by InsertData and UpdateData, but not part of the grid
        /// columns.
        /// </summary>
        private int intSignatureID;
        /// <summary>
        /// The two tokens are read untrimmed by both fetch methods, and no write method here stores
        /// them.
        /// </summary>
        private bool boolIsUseOAuth;
        private string strOAuthToken;
        private string strRefreshToken;
        #endregion

        #region "Procedures"

        /// <summary>
        /// Resets every value field except intID and intStaffID, so the row key and owner survive a
        /// reset. POP3 and SMTP match the fallbacks FetchData uses for blank columns. ErrorMsg is
        /// cleared here as well.
        /// </summary>
        public void InitDatabaseFields()
        {
            strAccountName = "";
            strEMail = "";
            strMailUserName = "";
            strMailUserPassword = "";
            strMailServerType = "POP3";
            strMailOutServerType = "SMTP";
            strSMTPUserName = "";
            strSMTPUserPassword = "";
            strPOPServer = "";
            intPOPPort = 0;
            strSMTPServer = "";
            intSMTPPort = 0;
            strAttachmentStore = "";
            strKeepMail = "";
            boolIsDefault = false;
            boolIsAuthenticate = false;
            boolInSSL = false;
            strOutSSL = "";
            strErrMsg = "";
            strOutOfOffice = "";
            strOutOfOfficeMessage = "";
            strOutOfOfficeSubject = "";
            intSignatureID = 0;
            boolIsUseOAuth = false;
            strOAuthToken = "";
            strRefreshToken = "";
        }

        public int ID
        {
            get
            {
                return intID;
            }
            set
            {
                intID = value;
            }
        }

        public int SignatureID
        {
            get
            {
                return intSignatureID;
            }
            set
            {
                intSignatureID = value;
            }
        }

        public int StaffID
        {
            get
            {
                return intStaffID;
            }
            set
            {
                intStaffID = value;
            }
        }

        public string AccountName
        {
            get
            {
                return strAccountName;
            }
            set
            {
                strAccountName = value;
            }
        }

        public string Email
        {
            get
            {
                return strEMail;
            }
            set
            {
                strEMail = value;
            }
        }

        public string MailUserName
        {
            get
            {
                return strMailUserName;
            }
            set
            {
                strMailUserName = value;
            }
        }

        public string MailUserPassword
        {
            get
            {
                return strMailUserPassword;
            }
            set
            {
                strMailUserPassword = value;
            }
        }

        /// <summary>
        /// Blank values read from the table are replaced by POP3, while whatever is set here is
        /// written as given.
        /// </summary>
        public string MailServerType
        {
            get
            {
                return strMailServerType;
            }
            set
            {
                strMailServerType = value;
            }
        }

        public string MailOutServerType
        {
            get
            {
                return strMailOutServerType;
            }
            set
            {
                strMailOutServerType = value;
            }
        }

        public string SMTPUserName
        {
            get
            {
                return strSMTPUserName;
            }
            set
            {
                strSMTPUserName = value;
            }
        }

        public string SMTPUserPassword
        {
            get
            {
                return strSMTPUserPassword;
            }
            set
            {
                strSMTPUserPassword = value;
            }
        }

        public string POPServer
        {
            get
            {
                return strPOPServer;
            }
            set
            {
                strPOPServer = value;
            }
        }

        public Int16 POPPort
        {
            get
            {
                return intPOPPort;
            }
            set
            {
                intPOPPort = value;
            }
        }

        public string SMTPServer
        {
            get
            {
                return strSMTPServer;
            }
            set
            {
                strSMTPServer = value;
            }
        }

        public Int16 SMTPPort
        {
            get
            {
                return intSMTPPort;
            }
            set
            {
                intSMTPPort = value;
            }
        }

        public string AttachmentStore
        {
            get
            {
                return strAttachmentStore;
            }
            set
            {
                strAttachmentStore = value;
            }
        }

        public string KeepMail
        {
            get
            {
                return strKeepMail;
            }
            set
            {
                strKeepMail = value;
            }
        }

        /// <summary>
        /// Setting this changes only the object; the table follows on InsertData, UpdateData or
        /// SetAsDefault.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return boolIsDefault;
            }
            set
            {
                boolIsDefault = value;
            }
        }

        public bool IsUseOAuth
        {
            get
            {
                return boolIsUseOAuth;
            }
            set
            {
                boolIsUseOAuth = value;
            }
        }

        public string OAuthToken
        {
            get
            {
                return strOAuthToken;
            }
            set
            {
                strOAuthToken = value;
            }
        }

        public string RefreshToken
        {
            get
            {
                return strRefreshToken;
            }
            set
            {
                strRefreshToken = value;
            }
        }

        public bool IsAuthenticate
        {
            get
            {
                return boolIsAuthenticate;
            }
            set
            {
                boolIsAuthenticate = value;
            }
        }

        public bool InSSL
        {
            get
            {
                return boolInSSL;
            }
            set
            {
                boolInSSL = value;
            }
        }

        public string OutSSL
        {
            get
            {
                return strOutSSL;
            }
            set
            {
                strOutSSL = value;
            }
        }

        /// <summary>
        /// Read-only. Filled by the catch block of each database method with the full exception
        /// text, including its stack trace.
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return strErrMsg;
            }
        }

        public string OutOfOffice
        {
            get
            {
                return strOutOfOffice;
            }
            set
            {
                strOutOfOffice = value;
            }
        }

        public string OutOfOfficeMessage
        {
            get
            {
                return strOutOfOfficeMessage;
            }
            set
            {
                strOutOfOfficeMessage = value;
            }
        }

        public string OutOfOfficeSubject
        {
            get
            {
                return strOutOfOfficeSubject;
            }
            set
            {
                strOutOfOfficeSubject = value;
            }
        }

        /// <summary>
        /// Starts with no transaction, so the rollback guard sees null if a write fails before its
        /// first BeginTransaction. Connection must still be assigned before any database call.
        /// </summary>
        public MailSettings()
        {
            objTransaction = null;
            InitDatabaseFields();
        }

        /// <summary>
        /// Must be set before any data method. If it is unset, objConnection.State throws inside
        /// the try, so the method returns its failure value and the NullReferenceException text
        /// lands in ErrorMsg.
        /// </summary>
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
        /// Adds a VarChar parameter. A null value is sent as an empty string, so text columns
        /// written through this helper get an empty string rather than NULL.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "";
            }
            else
            {
                strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = strValue;
            }
        }

        /// <summary>
        /// A null value goes out as a database NULL with a Char type, and any other string as
        /// NText.
        /// </summary>
        private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
                objCmd.Parameters[strParameterName].Value = Convert.DBNull;
            }
            else
            {
                strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
                objCmd.Parameters[strParameterName].Value = strValue;
            }
        }

        /// <summary>
        /// The Int16 port values are also passed here and widen to int.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = intValue;
        }

        /// <summary>
        /// Counts the rows for intStaffID. Count(*) always yields one row, so the inner catch only
        /// matters for a value that fails to convert. Any failure, including an unset connection,
        /// returns 0, which InsertData treats as no existing accounts.
        /// </summary>
        public int RecordCount()
        {
            int intCount = 0;        
            strSQL = "Select Count(*) as RecordCount FROM MailSettings Where StaffID = @StaffID";

            try
            {
                // Closing an open connection first also closes any reader an earlier call left
                // open, which on a connection without MARS would make the new command fail. The
                // connection stays open after the method returns.
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                objCommand = new SqlCommand(strSQL, objConnection);
                // The count is scoped to intStaffID, so StaffID must be set first.
                AddIntParameter(objCommand, "@StaffID", intStaffID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    try
                    {
                        intCount = Convert.ToInt32(objReader["RecordCount"].ToString());
                    }
                    catch
                    {
                        intCount = 0;
                    }
                    objReader.Close();
                }
                objCommand.Dispose();
            }
            catch (System.Exception e)
            {
                strErrMsg = e.ToString();
            }
            return intCount;
        }

        /// <summary>
        /// Loads the row whose ID equals intID into the fields. Text columns except the two tokens
        /// are trimmed, Yes/No columns become booleans, and numeric columns that are NULL or fail
        /// to convert fall back to 0. Returns true whenever the query runs; if no row matches,
        /// every field keeps its earlier value.
        /// </summary>
        public bool FetchData()
        {
            strSQL = "Select StaffID, AccountName, EMail, MailUserName, MailUserPassword, MailServerType, SMTPUserName, SMTPUserPassword, POPServer, POPPort, ";
            strSQL += "SMTPServer, SMTPPort, AttachmentStore, KeepMail, IsDefault, IsAuthenticate,InSSL,OutSSL,OutOfOffice,OutOfOfficeSubject,OutOfOfficeMessage,SignatureID,IsUseOAuth,OAuthToken,RefreshToken,MailOutServerType ";
            strSQL += "FROM MailSettings Where ID = @ID";
            try
            {
                // Same close-and-reopen step as RecordCount.
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                objCommand = new SqlCommand(strSQL, objConnection);
                // The row is chosen by intID alone; StaffID is read from the row, not used as a
                // filter.
                AddIntParameter(objCommand, "@ID", intID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    try
                    {
                        // Convert.ToInt32 on a DBNull value throws, so a NULL SignatureID becomes
                        // 0 here.
                        intSignatureID = Convert.ToInt32(objReader["SignatureID"]);
                    }
                    catch { intSignatureID = 0; }
                    // A NULL text column reads as an empty string, because DBNull.ToString() is
                    // empty.
                    strAccountName = objReader["AccountName"].ToString().Trim();
                    strEMail = objReader["EMail"].ToString().Trim();
                    strMailUserName = objReader["MailUserName"].ToString().Trim();
                    strMailUserPassword = objReader["MailUserPassword"].ToString().Trim();
                    // A blank MailServerType falls back to POP3, matching the InitDatabaseFields
                    // default.
                    if (objReader["MailServerType"].ToString().Trim().Length > 0)
                        strMailServerType = objReader["MailServerType"].ToString().Trim();
                    else
                        strMailServerType = "POP3";
                    strSMTPUserName = objReader["SMTPUserName"].ToString().Trim();
                    strSMTPUserPassword = objReader["SMTPUserPassword"].ToString().Trim();
                    strPOPServer = objReader["POPServer"].ToString().Trim();
                    strSMTPServer = objReader["SMTPServer"].ToString().Trim();
                    strAttachmentStore = objReader["AttachmentStore"].ToString().Trim();
                    strKeepMail = objReader["KeepMail"].ToString().Trim();
                    strOutOfOffice = objReader["OutOfOffice"].ToString().Trim();
                    strOutOfOfficeMessage = objReader["OutOfOfficeMessage"].ToString().Trim();
                    strOutOfOfficeSubject = objReader["OutOfOfficeSubject"].ToString().Trim();
                    try
                    {
                        // Only the exact text Yes after trimming gives true. No, NULL read as an
                        // empty string, or any other text gives false.
                        if (objReader["IsDefault"].ToString().Trim() == "Yes")
                            boolIsDefault = true;
                        else
                            boolIsDefault = false;
                    }
                    catch
                    {
                        boolIsDefault = false;
                    }
                    try
                    {
                        if (objReader["IsUseOAuth"].ToString().Trim() == "Yes")
                            boolIsUseOAuth = true;
                        else
                            boolIsUseOAuth = false;
                    }
                    catch
                    {
                        boolIsUseOAuth = false;
                    }
                    try
                    {
                        if (objReader["IsAuthenticate"].ToString().Trim() == "Yes")
                            boolIsAuthenticate = true;
                        else
                            boolIsAuthenticate = false;
                    }
                    catch
                    {
                        boolIsAuthenticate = false;
                    }
                    try
                    {
                        if (objReader["InSSL"].ToString().Trim() == "Yes")
                            boolInSSL = true;
                        else
                            boolInSSL = false;
                    }
                    catch
                    {
                        boolInSSL = false;
                    }
                    try
                    {
                        // Yes becomes SSL; Non, No and an empty value become None; any other text
                        // is kept as trimmed. Example: a row saved by UpdateData with None holds
                        // Non and reads back as None.
                        if (objReader["OutSSL"].ToString().Trim() == "Yes")
                            strOutSSL = "SSL";
                        else if (objReader["OutSSL"].ToString().Trim() == "Non")
                            strOutSSL = "None";
                        else if (objReader["OutSSL"].ToString().Trim() == "No" || objReader["OutSSL"].ToString().Trim() == "")
                            strOutSSL = "None";
                        else
                            strOutSSL = objReader["OutSSL"].ToString().Trim();
                    }
                    catch
                    {
                        strOutSSL = "None";
                    }

                    // Each token is reset before its read, so a failing read leaves an empty
                    // string rather than the previous value.
                    strOAuthToken = "";
                    try { strOAuthToken = objReader["OAuthToken"].ToString(); } catch { }
                    strRefreshToken = "";
                    try { strRefreshToken = objReader["RefreshToken"].ToString(); } catch { }

                    try
                    {
                        // StaffID comes from the row, so later RecordCount, FetchGridData or
                        // InsertData calls on this instance work on the owner of the fetched
                        // account.
                        intStaffID = Convert.ToInt32(objReader["StaffID"].ToString());
                    }
                    catch
                    {
                        intStaffID = 0;
                    }
                    try
                    {
                        // Parsing the string form means NULL, read as an empty string, throws
                        // FormatException, and a value above 32767 throws OverflowException; both
                        // give port 0.
                        intPOPPort = Convert.ToInt16(objReader["POPPort"].ToString());
                    }
                    catch
                    {
                        intPOPPort = 0;
                    }
                    try
                    {
                        intSMTPPort = Convert.ToInt16(objReader["SMTPPort"].ToString());
                    }
                    catch
                    {
                        intSMTPPort = 0;
                    }
                    // A blank outgoing type falls back to SMTP, matching the InitDatabaseFields
                    // default.
                    if (objReader["MailOutServerType"].ToString().Trim().Length > 0)
                        strMailOutServerType = objReader["MailOutServerType"].ToString().Trim();
                    else
                        strMailOutServerType = "SMTP";
                    objReader.Close();
                }                
                objCommand.Dispose();
                // Reached even when Read returned false, so true does not prove that the row
                // exists.
                return true;
            }
            catch (System.Exception e)
            {
                strErrMsg = e.ToString();
                return false;
            }
        }

        /// <summary>
        /// Lists every account of intStaffID, ordered by ID, as a DataTable with typed columns and
        /// one row per record. The per-row conversions reuse the instance fields, so afterwards
        /// intID, the ports, the flags, OutSSL, the tokens and both server types hold the last
        /// row's values. With no rows they keep earlier values. On failure, whatever columns and
        /// rows were added so far are returned.
        /// </summary>
        public DataTable FetchGridData()
        {            
            DataTable objTable = new DataTable();
            // Selects ID but neither the out-of-office columns nor SignatureID, matching the
            // DataTable columns built below.
            strSQL = "Select ID, AccountName, EMail, MailUserName, MailUserPassword, MailServerType, SMTPUserName, SMTPUserPassword, POPServer, POPPort, ";
            strSQL += "SMTPServer, SMTPPort, AttachmentStore, KeepMail, IsDefault, IsAuthenticate,InSSL,OutSSL,IsUseOAuth,OAuthToken,RefreshToken,MailOutServerType FROM MailSettings Where StaffID = @StaffID Order By ID";
            try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                objCommand = new SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@StaffID", intStaffID);
                objReader = objCommand.ExecuteReader();

                // Columns are added in the same order as the object array in Rows.Add, which fills
                // them by position, so any column added or moved here needs the same change there.
                objTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
                objTable.Columns.Add("AccountName", System.Type.GetType("System.String"));
                objTable.Columns.Add("EMail", System.Type.GetType("System.String"));
                objTable.Columns.Add("MailUserName", System.Type.GetType("System.String"));
                objTable.Columns.Add("MailUserPassword", System.Type.GetType("System.String"));
                objTable.Columns.Add("MailServerType", System.Type.GetType("System.String"));
                objTable.Columns.Add("SMTPUserName", System.Type.GetType("System.String"));
                objTable.Columns.Add("SMTPUserPassword", System.Type.GetType("System.String"));
                objTable.Columns.Add("POPServer", System.Type.GetType("System.String"));
                objTable.Columns.Add("POPPort", System.Type.GetType("System.Int16"));
                objTable.Columns.Add("SMTPServer", System.Type.GetType("System.String"));
                objTable.Columns.Add("SMTPPort", System.Type.GetType("System.Int16"));
                objTable.Columns.Add("AttachmentStore", System.Type.GetType("System.String"));
                objTable.Columns.Add("KeepMail", System.Type.GetType("System.String"));
                objTable.Columns.Add("IsDefault", System.Type.GetType("System.Boolean"));
                objTable.Columns.Add("IsAuthenticate", System.Type.GetType("System.Boolean"));
                objTable.Columns.Add("InSSL", System.Type.GetType("System.Boolean"));
                objTable.Columns.Add("OutSSL", System.Type.GetType("System.String"));
                objTable.Columns.Add("IsUseOAuth", System.Type.GetType("System.Boolean"));
                objTable.Columns.Add("OAuthToken", System.Type.GetType("System.String"));
                objTable.Columns.Add("RefreshToken", System.Type.GetType("System.String"));
                objTable.Columns.Add("MailOutServerType", System.Type.GetType("System.String"));

                // Each pass overwrites the instance fields used for the derived columns before its
                // row is added.
                while (objReader.Read())
                {
                    try
                    {
                        // The ID is parsed into intID, so the instance ID ends on the last listed
                        // account.
                        intID = Convert.ToInt32(objReader["ID"].ToString());
                    }
                    catch
                    {
                        intID = 0;
                    }
                    try
                    {
                        intPOPPort = Convert.ToInt16(objReader["POPPort"].ToString());
                    }
                    catch
                    {
                        intPOPPort = 0;
                    }
                    try
                    {
                        intSMTPPort = Convert.ToInt16(objReader["SMTPPort"].ToString());
                    }
                    catch
                    {
                        intSMTPPort = 0;
                    }
                    try
                    {
                        intSMTPPort = Convert.ToInt16(objReader["SMTPPort"].ToString());
                    }
                    catch
                    {
                        intSMTPPort = 0;
                    }
                    // Same POP3 fallback for a blank server type as FetchData.
                    if (objReader["MailServerType"].ToString().Trim().Length > 0)
                        strMailServerType = objReader["MailServerType"].ToString().Trim();
                    else
                        strMailServerType = "POP3";
                    try
                    {
                        // Same Yes-only rule as FetchData: any other text or NULL gives false.
                        if (objReader["IsDefault"].ToString().Trim() == "Yes")
                            boolIsDefault = true;
                        else
                            boolIsDefault = false;
                    }
                    catch
                    {
                        boolIsDefault = false;
                    }
                    try
                    {
                        if (objReader["IsUseOAuth"].ToString().Trim() == "Yes")
                            boolIsUseOAuth = true;
                        else
                            boolIsUseOAuth = false;
                    }
                    catch
                    {
                        boolIsUseOAuth = false;
                    }
                    try
                    {
                        if (objReader["IsAuthenticate"].ToString().Trim() == "Yes")
                            boolIsAuthenticate = true;
                        else
                            boolIsAuthenticate = false;
                    }
                    catch
                    {
                        boolIsAuthenticate = false;
                    }
                    try
                    {
                        if (objReader["InSSL"].ToString().Trim() == "Yes")
                            boolInSSL = true;
                        else
                            boolInSSL = false;
                    }
                    catch
                    {
                        boolInSSL = false;
                    }
                    try
                    {
                        // Same SSL/None mapping as FetchData, so Non written by UpdateData appears
                        // as None in the grid.
                        if (objReader["OutSSL"].ToString().Trim() == "Yes")
                            strOutSSL = "SSL";
                        else if (objReader["OutSSL"].ToString().Trim() == "Non")
                            strOutSSL = "None";
                        else if (objReader["OutSSL"].ToString().Trim() == "No" || objReader["OutSSL"].ToString().Trim() == "")
                            strOutSSL = "None";
                        else
                            strOutSSL = objReader["OutSSL"].ToString().Trim();
                    }
                    catch
                    {
                        strOutSSL = "None";
                    }

                    strOAuthToken = "";
                    try { strOAuthToken = objReader["OAuthToken"].ToString(); } catch { }
                    strRefreshToken = "";
                    try { strRefreshToken = objReader["RefreshToken"].ToString(); } catch { }

                    try
                    {
                        // Wrapped in try so that a column that cannot be read also gives SMTP.
                        if (objReader["MailOutServerType"].ToString().Trim().Length > 0)
                            strMailOutServerType = objReader["MailOutServerType"].ToString().Trim();
                        else
                            strMailOutServerType = "SMTP";                        
                    }
                    catch
                    {                       
                            strMailOutServerType = "SMTP";
                    }
                    
                    // Plain text columns are taken straight from the reader, untrimmed, with NULL
                    // shown as an empty string, while derived columns come from the fields just
                    // set. The IsUseOAuth property returns boolIsUseOAuth.
                    objTable.Rows.Add(new Object[] { intID, objReader["AccountName"].ToString(), objReader["EMail"].ToString(), objReader["MailUserName"].ToString(), objReader["MailUserPassword"].ToString(), 
                                                    strMailServerType, objReader["SMTPUserName"].ToString(), objReader["SMTPUserPassword"].ToString(), objReader["POPServer"].ToString(), 
                                                    intPOPPort, objReader["SMTPServer"].ToString(), intSMTPPort, objReader["AttachmentStore"].ToString(), objReader["KeepMail"].ToString(), 
                                                    boolIsDefault, boolIsAuthenticate, boolInSSL, strOutSSL, IsUseOAuth, strOAuthToken, strRefreshToken, strMailOutServerType});
                }
                objReader.Close();
                objCommand.Dispose();
                
            }
            catch (System.Exception e)
            {
                strErrMsg = e.ToString();
            }

            return objTable;
        }

        /// <summary>
        /// Adds a row for intStaffID from the fields and returns its new ID, which is also stored
        /// in intID, or 0 on failure. Out-of-office values and tokens are not part of the insert.
        /// </summary>
        public int InsertData()
        {
            // Counted on its own before the transaction starts. A result of 0, which a failed
            // count also produces, forces the new account to be the default.
            int intMailSettingsCount = RecordCount();
            try
            {
                objReader = null;
                // Example: for a staff's first account, 0 < 1, so IsDefault becomes true whatever
                // the caller set.
                if (intMailSettingsCount < 1)
                    boolIsDefault = true;

                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                // The flag reset and the insert share this transaction, so a failing insert also
                // undoes the reset.
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();

                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                // When the new row will be the default and other rows exist, each of the staff's
                // rows is set to No first. Example: two existing accounts, No and Yes, plus a new
                // default account end as No, No, Yes.
                if (boolIsDefault && (intMailSettingsCount > 0))
                {
                    objCommand.CommandText = "UPDATE MailSettings Set IsDefault = @IsDefault Where StaffID = @StaffID";
                    AddCharParameter(objCommand, "@IsDefault", "No");
                    AddIntParameter(objCommand, "@StaffID", intStaffID);
                    objCommand.ExecuteNonQuery();
                    // Cleared so the insert below can add @StaffID and @IsDefault again under the
                    // same names.
                    objCommand.Parameters.Clear();
                }
                objCommand.CommandText = "INSERT INTO MailSettings (StaffID, AccountName, EMail, MailUserName, MailUserPassword, MailServerType, SMTPUserName, SMTPUserPassword, ";
                objCommand.CommandText += "POPServer, POPPort, SMTPServer, SMTPPort, AttachmentStore, KeepMail, IsDefault, IsAuthenticate,InSSL,OutSSL,SignatureID,IsUseOAuth,MailOutServerType ) VALUES (@StaffID, @AccountName, @EMail, @MailUserName, @MailUserPassword, ";
                // SELECT @@IDENTITY returns the last identity value made in this session, and it
                // is read back through ExecuteReader.
                objCommand.CommandText += "@MailServerType, @SMTPUserName, @SMTPUserPassword, @POPServer, @POPPort, @SMTPServer, @SMTPPort, @AttachmentStore, @KeepMail, @IsDefault, @IsAuthenticate,@InSSL,@OutSSL,@SignatureID,@IsUseOAuth,@MailOutServerType ) SELECT @@IDENTITY AS ID";

                AddIntParameter(objCommand, "@StaffID", intStaffID);
                AddIntParameter(objCommand, "@SignatureID", intSignatureID);
                AddCharParameter(objCommand, "@AccountName", strAccountName);
                AddCharParameter(objCommand, "@EMail", strEMail);
                AddCharParameter(objCommand, "@MailUserName", strMailUserName);
                AddCharParameter(objCommand, "@MailUserPassword", strMailUserPassword);
                AddCharParameter(objCommand, "@MailServerType", strMailServerType);
                AddCharParameter(objCommand, "@SMTPUserName", strSMTPUserName);
                AddCharParameter(objCommand, "@SMTPUserPassword", strSMTPUserPassword);
                AddCharParameter(objCommand, "@POPServer", strPOPServer);
                AddIntParameter(objCommand, "@POPPort", intPOPPort);
                AddCharParameter(objCommand, "@SMTPServer", strSMTPServer);
                AddIntParameter(objCommand, "@SMTPPort", intSMTPPort);
                AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
                AddCharParameter(objCommand, "@KeepMail", strKeepMail);
                if (boolIsDefault)
                    AddCharParameter(objCommand, "@IsDefault", "Yes");
                else
                    AddCharParameter(objCommand, "@IsDefault", "No");
                if (boolIsAuthenticate)
                    AddCharParameter(objCommand, "@IsAuthenticate", "Yes");
                else
                    AddCharParameter(objCommand, "@IsAuthenticate", "No");
                if (boolInSSL)
                    AddCharParameter(objCommand, "@InSSL", "Yes");
                else
                    AddCharParameter(objCommand, "@InSSL", "No");
                // OutSSL is written as held; unlike UpdateData, None is not turned into Non here.
                AddCharParameter(objCommand, "@OutSSL", strOutSSL);

                if (boolIsUseOAuth)
                    AddCharParameter(objCommand, "@IsUseOAuth", "Yes");
                else
                    AddCharParameter(objCommand, "@IsUseOAuth", "No");

                AddCharParameter(objCommand, "@MailOutServerType", strMailOutServerType);
                objReader = objCommand.ExecuteReader();
                // If no row comes back, intID keeps its earlier value, and that is what the method
                // returns.
                if (objReader.Read())
                    intID = Convert.ToInt32(objReader["ID"]);
                // The reader is closed first so the connection is free for the Commit.
                objReader.Close();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return intID;
            }
            catch (System.Exception e)
            {
                strErrMsg = e.ToString();
                // The Connection check skips rollback when objTransaction is null or already
                // finished, for example a transaction committed by an earlier call when this one
                // fails before BeginTransaction.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                // 0 marks failure for callers; ErrorMsg holds the reason.
                return 0;
            }
        }

        /// <summary>
        /// Writes every field except StaffID and the tokens to the row with ID intID in one
        /// transaction, and rolls back and returns false on failure. The affected row count is not
        /// checked, so an ID that matches no row still commits and returns true.
        /// </summary>
        public bool UpdateData()
        {
            try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                // The optional flag reset and the main update share this transaction, so either
                // both apply or neither does.
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();

                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                // Marking this account as default first sets every row of intStaffID to No, so
                // after the update only this row says Yes. The reset is scoped by intStaffID
                // rather than by the row's stored owner, so StaffID must be set first, as
                // FetchData does. With IsDefault false, the other rows are left alone.
                if (boolIsDefault)
                {
                    objCommand.CommandText = "UPDATE MailSettings Set IsDefault = @IsDefault Where StaffID = @StaffID";
                    AddCharParameter(objCommand, "@IsDefault", "No");
                    AddIntParameter(objCommand, "@StaffID", intStaffID);
                    objCommand.ExecuteNonQuery();
                    objCommand.Parameters.Clear();
                }

                objCommand.CommandText = "UPDATE MailSettings Set AccountName = @AccountName, EMail = @EMail, MailUserName = @MailUserName, MailUserPassword = @MailUserPassword, ";
                objCommand.CommandText += " MailServerType = @MailServerType, SMTPUserName = @SMTPUserName, SMTPUserPassword = @SMTPUserPassword, POPServer = @POPServer, POPPort = @POPPort, ";
                objCommand.CommandText += "SMTPServer = @SMTPServer, SMTPPort = @SMTPPort, AttachmentStore = @AttachmentStore, KeepMail = @KeepMail, IsDefault = @IsDefault, IsAuthenticate = @IsAuthenticate,";
                objCommand.CommandText += "InSSL=@InSSL,OutSSL=@OutSSL ,OutOfOffice=@OutOfOffice,OutOfOfficeSubject=@OutOfOfficeSubject,OutOfOfficeMessage=@OutOfOfficeMessage,SignatureID=@SignatureID,IsUseOAuth=@IsUseOAuth,MailOutServerType=@MailOutServerType Where ID = @ID";

                AddIntParameter(objCommand, "@ID", intID);
                AddIntParameter(objCommand, "@SignatureID", intSignatureID);
                AddCharParameter(objCommand, "@AccountName", strAccountName);
                AddCharParameter(objCommand, "@EMail", strEMail);
                AddCharParameter(objCommand, "@MailUserName", strMailUserName);
                AddCharParameter(objCommand, "@MailUserPassword", strMailUserPassword);
                AddCharParameter(objCommand, "@MailServerType", strMailServerType);
                AddCharParameter(objCommand, "@SMTPUserName", strSMTPUserName);
                AddCharParameter(objCommand, "@SMTPUserPassword", strSMTPUserPassword);
                AddCharParameter(objCommand, "@POPServer", strPOPServer);
                AddIntParameter(objCommand, "@POPPort", intPOPPort);
                AddCharParameter(objCommand, "@SMTPServer", strSMTPServer);
                AddIntParameter(objCommand, "@SMTPPort", intSMTPPort);
                AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
                AddCharParameter(objCommand, "@KeepMail", strKeepMail);
                AddCharParameter(objCommand, "@OutOfOfficeSubject", strOutOfOfficeSubject);
                AddCharParameter(objCommand, "@OutOfOfficeMessage", strOutOfOfficeMessage);
                AddCharParameter(objCommand, "@OutOfOffice", strOutOfOffice);
                if (boolIsDefault)
                    AddCharParameter(objCommand, "@IsDefault", "Yes");
                else
                    AddCharParameter(objCommand, "@IsDefault", "No");
                if (boolIsAuthenticate)
                    AddCharParameter(objCommand, "@IsAuthenticate", "Yes");
                else
                    AddCharParameter(objCommand, "@IsAuthenticate", "No");
                if (boolInSSL)
                    AddCharParameter(objCommand, "@InSSL", "Yes");
                else
                    AddCharParameter(objCommand, "@InSSL", "No");
                // None is stored as Non, and the field itself keeps Non after the call; FetchData
                // turns it back into None. Example: None writes Non, while SSL is written
                // unchanged.
                if (strOutSSL == "None")
                    strOutSSL = "Non";

                AddCharParameter(objCommand, "@OutSSL", strOutSSL);

                if (boolIsUseOAuth)
                    AddCharParameter(objCommand, "@IsUseOAuth", "Yes");
                else
                    AddCharParameter(objCommand, "@IsUseOAuth", "No");

                AddCharParameter(objCommand, "@MailOutServerType", strMailOutServerType);

                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (System.Exception e)
            {
                strErrMsg = e.ToString();
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Makes row intID the only default of intStaffID. All of the staff's rows are set to No,
        /// then that row to Yes, in one transaction, so a failure in the second step also undoes
        /// the first.
        /// </summary>
        public bool SetAsDefault()
        {
            try
            {
                // Same close-and-reopen step as RecordCount.
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();

                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                objCommand.CommandText = "UPDATE MailSettings Set IsDefault = @IsDefault Where StaffID = @StaffID";
                AddCharParameter(objCommand, "@IsDefault", "No");
                AddIntParameter(objCommand, "@StaffID", intStaffID);
                objCommand.ExecuteNonQuery();
                // Cleared so the second statement can add @IsDefault again, this time with Yes.
                objCommand.Parameters.Clear();

                objCommand.CommandText = "UPDATE MailSettings Set IsDefault = @IsDefault Where ID = @ID";
                AddCharParameter(objCommand, "@IsDefault", "Yes");
                AddIntParameter(objCommand, "@ID", intID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (System.Exception e)
            {
                strErrMsg = e.ToString();
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Returns the smallest ID among intStaffID's accounts without changing intID. With no
        /// accounts, MIN yields NULL, which reads as an empty string; Convert.ToInt32 of an empty
        /// string throws FormatException, and the inner catch turns that into 0. An outer failure
        /// also returns 0.
        /// </summary>
        public int GetFirstID()
        {
            int intFirstID = 0;
            strSQL = "Select Min(ID) as FirstID FROM MailSettings Where StaffID = @StaffID";

            try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                objCommand = new SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@StaffID", intStaffID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    try
                    {
                        intFirstID = Convert.ToInt32(objReader["FirstID"].ToString());
                    }
                    catch
                    {
                        intFirstID = 0;
                    }
                    objReader.Close();
                }
                objCommand.Dispose();
            }
            catch (System.Exception e)
            {
                strErrMsg = e.ToString();
            }
            return intFirstID;
        }

        /// <summary>
        /// Deletes only the row with ID intID. Other rows keep their IsDefault values, so removing
        /// the default account leaves the staff with no Yes row until SetAsDefault runs. Deleting
        /// an ID that matches no row still returns true.
        /// </summary>
        public bool DeleteData()
        {
            try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();

                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                objCommand.CommandText = "DELETE FROM MailSettings WHERE ID = @ID";
                AddIntParameter(objCommand, "@ID", intID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (System.Exception e)
            {
                strErrMsg = e.ToString();
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Deletes every account of the staff ID given as the argument; the intStaffID field is
        /// neither used nor changed. A staff with no rows still returns true.
        /// </summary>
        public bool DeleteData(int intStfID)
        {
            try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                // A single statement, but the transaction lets the shared catch block roll back in
                // the same way as the other write methods.
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();

                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                objCommand.CommandText = "DELETE FROM MailSettings WHERE StaffID = @StaffID";
                AddIntParameter(objCommand, "@StaffID", intStfID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (System.Exception e)
            {
                strErrMsg = e.ToString();
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }
        
        #endregion
    }
}
