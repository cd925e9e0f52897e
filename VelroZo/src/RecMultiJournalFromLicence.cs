/*
 * Holds the values of one recurring licence journal and wraps a SQL Server connection that the
 * caller supplies through Connection. BeginTransaction reopens that connection and binds a shared
 * command to a new transaction, and CommitTransaction or RollbackTransaction must follow to end it
 * and close the connection. SetLock and ReleaseLock pass TranID and LastChangedBy to UserLock to
 * guard one record. FetchPendingData queries ProductLicence joined to client, name and job, and
 * turns each row into a fixed-column DataTable for a bill or direct-debit receipt run. The
 * database and lock methods catch exceptions and put the text into ErrorMsg instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	public class RecMultiJournalFromLicence
	{
        #region Field Variables
        /// <summary>
        /// Holds the SQL text built by FetchPendingData, and keeps it after the call returns.
        /// </summary>
        private string strSQL;
        private int intID;
        private int intTranID;
        private string strTranType;
        private string strTranSubType;
        private string strDocNo;
        private string strRefNo;
        private DateTime dtTranDate;
        private int intNominalID;
        private double dblDebit;
        private double dblCredit;
        private string strHeaderNarration;
        private string strNarration;
        private DateTime dtFirstEntry;
        private DateTime dtPaymentFirstEntry;
        private int intNoOfEntries;
        private string strFrequency;
        private string strPutOnHold;
        private DateTime dtLastEntry;
        private int intEntriesPosted;
        private int intCreatedBy;
        private DateTime dtCreatedOn;
        private int intLastChangedBy;
        private DateTime dtLastChangedOn;
        private string strNominalCode;
        private string strNominalDesc;
        private string strErrMsg;
        private string strErrType;
        private int intCostCentreID;
        private string strCostCentreCode;
        /// <summary>
        /// Set true by BeginTransaction and set false only after a commit or rollback completes
        /// without an exception.
        /// </summary>
        private bool boolInTran;
        #endregion

        /// <summary>
        /// Resets most fields to zero, an empty string or DateTime(0). ID, TranSubType, FirstEntry,
        /// PaymentFirstEntry, NoOfEntries, Frequency, PutOnHold, LastEntry, EntriesPosted and the
        /// connection objects are left as they are.
        /// </summary>
        public void InitDatabaseFields()
        {
            intTranID = 0;
            strTranType = "";
            strDocNo = "";
            strRefNo = "";
            // new DateTime(0) is midnight on 1 January of year 1. AddDateParameter treats any date
            // in year 1 as no date and sends DBNull in its place.
            dtTranDate = new DateTime(0);
            intNominalID = 0;
            dblDebit = 0;
            dblCredit = 0;
            strHeaderNarration = "";
            strNarration = "";
            intCreatedBy = 0;
            dtCreatedOn = new DateTime(0);
            intLastChangedBy = 0;
            dtLastChangedOn = new DateTime(0);
            strNominalCode = "";
            strNominalDesc = "";
            strErrMsg = "";
            strErrType = "";
            intCostCentreID = 0;
            strCostCentreCode = "";
        }

		#region Get/Set Values
		public int ID
		{
			set
			{
				intID = value;
			}
			get
			{
				return intID;
			}
		}
		public int TranID
		{
			set
			{
				intTranID = value;
			}
			get
			{
				return intTranID;
			}
		}
		public string TranType
		{
			set
			{
				strTranType = value;
			}
			get
			{
				return strTranType;
			}
		}
        public string TranSubType
        {
            set
            {
                strTranSubType = value;
            }
            get
            {
                return strTranSubType;
            }
        }
		public string DocNo
		{
			set
			{
				strDocNo = value;
			}
			get
			{
				return strDocNo;
			}
		}
		public string RefNo
		{
			set
			{
				strRefNo = value;
			}
			get
			{
				return strRefNo;
			}
		}
		public DateTime TranDate
		{
			set
			{
				dtTranDate = value;
			}
			get
			{
				return dtTranDate;
			}
		}
		public int NominalID
		{
			set
			{
				intNominalID = value;
			}
			get
			{
				return intNominalID;
			}
		}
		public double Debit
		{
			set
			{
				dblDebit = value;
			}
			get
			{
				return dblDebit;
			}
		}
		public double Credit
		{
			set
			{
				dblCredit = value;
			}
			get
			{
				return dblCredit;
			}
		}
        public string HeaderNarration
        {
            set
            {
                strHeaderNarration = value;
            }
            get
            {
                return strHeaderNarration;
            }
        }
        public string Narration
        {
            set
            {
                strNarration = value;
            }
            get
            {
                return strNarration;
            }
        }
        public DateTime FirstEntry
        {
            set
            {
                dtFirstEntry = value;
            }
            get
            {
                return dtFirstEntry;
            }
        }
        public DateTime PaymentFirstEntry
        {
            set
            {
                dtPaymentFirstEntry = value;
            }
            get
            {
                return dtPaymentFirstEntry;
            }
        }
        public int NoOfEntries
        {
            set
            {
                intNoOfEntries = value;
            }
            get
            {
                return intNoOfEntries;
            }
        }
        public string Frequency
        {
            set
            {
                strFrequency = value;
            }
            get
            {
                return strFrequency;
            }
        }
        public string PutOnHold
        {
            set
            {
                strPutOnHold = value;
            }
            get
            {
                return strPutOnHold;
            }
        }
        public DateTime LastEntry
        {
            set
            {
                dtLastEntry = value;
            }
            get
            {
                return dtLastEntry;
            }
        }
        public int EntriesPosted
        {
            set
            {
                intEntriesPosted = value;
            }
            get
            {
                return intEntriesPosted;
            }
        }
		public int CreatedBy
		{
			set
			{
				intCreatedBy = value;
			}
			get
			{
				return intCreatedBy;
			}
		}
		public DateTime CreatedOn
		{
			set
			{
				dtCreatedOn = value;
			}
			get
			{
				return dtCreatedOn;
			}
		}
		public int LastChangedBy
		{
			set
			{
				intLastChangedBy = value;
			}
			get
			{
				return intLastChangedBy;
			}
		}
		public DateTime LastChangedOn
		{
			set
			{
				dtLastChangedOn = value;
			}
			get
			{
				return dtLastChangedOn;
			}
		}
		public string NominalCode
		{
			set
			{
				strNominalCode = value;
			}
			get
			{
				return strNominalCode;
			}
		}
		public string NominalDesc
		{
			set
			{
				strNominalDesc = value;
			}
			get
			{
				return strNominalDesc;
			}
		}
		/// <summary>
		/// Holds the full exception text from ToString, including the stack trace, or a lock
		/// message built by SetLock.
		/// </summary>
		public string ErrorMsg
		{
			set
			{
				strErrMsg = value;
			}
			get
			{
				return strErrMsg;
			}
		}
		/// <summary>
		/// Set to "System" only when FetchPendingData catches an exception.
		/// </summary>
		public string ErrorType
		{
			set
			{
				strErrType = value;
			}
			get
			{
				return strErrType;
			}
		}
        public int CostCentreID
        {
            set
            {
                intCostCentreID = value;
            }
            get
            {
                return intCostCentreID;
            }
        }
        public string CostCentreCode
        {
            set
            {
                strCostCentreCode = value;
            }
            get
            {
                return strCostCentreCode;
            }
        }
		#endregion

		#region Database Connection
		/// <summary>
		/// These are shared by every method. FetchPendingData replaces sqlComm and sqlReader with
		/// its own objects, and its command is not bound to sqlTran.
		/// </summary>
		SqlDataReader sqlReader = null;
		SqlConnection sqlConn = null;
		SqlCommand sqlComm = null;
		SqlTransaction sqlTran = null;
		/// <summary>
		/// Must be set before any database or lock method is called, because every command and
		/// UserLock here is given this connection.
		/// </summary>
		public SqlConnection Connection
		{
			set {sqlConn = value;}
			get {return sqlConn;}
		}
		/// <summary>
		/// Returns true when the transaction is open. If anything fails, for example when
		/// Connection was never set, it returns false and leaves the exception text in ErrorMsg.
		/// </summary>
		public bool BeginTransaction()
		{
			try
			{
				// An already open connection is closed first, so the transaction always starts on
				// a connection this method has just opened.
				if (sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();
                // SqlClient requires a command to carry the transaction that is pending on its
                // connection, so the shared command gets both before any statement uses it.
                sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.Transaction = sqlTran;
                boolInTran = true;
				return true;
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
				return false;
			}
		}
		/// <summary>
		/// Commits, disposes the shared command and closes the connection. A failure is only
		/// recorded in ErrorMsg, so the caller must check it. If Commit throws, the later steps are
		/// skipped and boolInTran stays true.
		/// </summary>
		public void CommitTransaction()
		{
			try
			{
				sqlTran.Commit();
				sqlComm.Dispose();
				this.Connection.Close();
                boolInTran = false;
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
			}
		}
		/// <summary>
		/// Mirrors CommitTransaction with a rollback. A failure is likewise only written to
		/// ErrorMsg, and it leaves the command and connection as they were.
		/// </summary>
		public void RollbackTransaction()
		{
			try
			{
				sqlTran.Rollback();
				sqlComm.Dispose();
				this.Connection.Close();
                boolInTran = false;
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
			}
		}
		#endregion

		#region New Class Setup
		/// <summary>
		/// Running InitDatabaseFields here means the string properties start as empty strings
		/// rather than null.
		/// </summary>
		public RecMultiJournalFromLicence()
		{
            InitDatabaseFields();
		}
        #endregion

        #region Database functions
        /// <summary>
        /// A date goes to the server only when its year is after 1. Both default(DateTime) and
        /// DateTime(0), as set by InitDatabaseFields, have year 1 and are sent as DBNull.
        /// </summary>
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
            objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1) ? dtValue : Convert.DBNull;
        }
        /// <summary>
        /// A null string is sent as a Char DBNull. Any other string is sent as VarChar with its
        /// outer spaces trimmed, so "  AB " becomes "AB". An empty string stays empty and does not
        /// become NULL.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
                objCmd.Parameters[strParameterName].Value = Convert.DBNull;
            }
            else
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = strValue.Trim();
            }
        }
        /// <summary>
        /// Adds an Int parameter and then sets its value by looking the parameter up again by name.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = intValue;
        }
        /// <summary>
        /// A double is sent as SQL float, so it keeps binary floating-point precision and not a
        /// fixed decimal scale.
        /// </summary>
        private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value = dblValue;
        }
        #endregion

        /// <summary>
        /// TranID, LastChangedBy and Connection must be set first, because UserLock keys the lock
        /// on that record id and user. On failure, ErrorMsg is UserLock's own message followed by
        /// "this Recurring " and TranType. For example, with TranType "Bill" the message ends in
        /// "this Recurring Bill".
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool retValue;

                UserLock objUserLock = new UserLock();
                objUserLock.Connection = this.Connection;
                objUserLock.UserID = LastChangedBy;
                objUserLock.LockUNO = TranID;
                retValue = objUserLock.Insertlock();
                if (!retValue)
                {
                    ErrorMsg = objUserLock.ErrorMsg + "this Recurring " + TranType;
                }
                return retValue;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                return false;
            }
        }
        /// <summary>
        /// Uses the same TranID and LastChangedBy pair that SetLock used. When Releaselock returns
        /// false, ErrorMsg is not changed. It is only set if an exception is thrown.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {

                UserLock objUserLock = new UserLock();
                objUserLock.Connection = this.Connection;
                objUserLock.UserID = LastChangedBy;
                objUserLock.LockUNO = TranID;
                return objUserLock.Releaselock();
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                return false;
            }
        }
        /// <summary>
        /// Builds a grid of recurring licences that are still due. boolBraveVelClient picks one
        /// office (true) or every other office (false). strRecurringType "Receipt" switches to
        /// direct-debit receipts for the month of dtProcessDate. Any other value lists bills.
        /// </summary>
        public DataTable FetchPendingData(int intBraveVelOfficeID, bool boolBraveVelClient, string strRecurringType, DateTime dtProcessDate)
        {
            // The table is returned even after a failure. It then holds its columns and any rows
            // added before the exception, with the error in ErrorMsg.
            DataTable dt = new DataTable();
            object dFirstEntry1;
            object dLastEntry1;
            object dPaymentFirstEntry;
            int intID1;
            int intClientID1;
            int intJobID1;
            int intNominalID1;
            int intBankID1;
            double dblNetAmount;
            double dblVATAmount;
            double dblGrossAmount;
            string strPaymentMethod;
            string strSelected;

            // Only strRecurringType and boolBraveVelClient choose fixed pieces of SQL text.
            // Office, month and year values reach the query only as parameters.
            strSQL = "";
            strSQL = "SELECT RJ.ID, J.CostCentreID, J.OfficeID,RJ.FirstEntry, ";
            strSQL += "RJ.NoOfEntries, RJ.Frequency, RJ.PutOnHold, RJ.Licence_Status, RJ.ProformaBill, ";
            strSQL += "RJ.IgnoreWIP, RJ.AmountBasis, RJ.Notes, RJ.TotalNet AS TotalNetAmount, RJ.TotalVATAmount, RJ.TotalGrossAmount,";
            strSQL += "RJ.LastEntry, RJ.PaymentMethod, RJ.BankID, RJ.Selected, ";
            // For receipts the grid shows one fewer posted entry than stored. A licence with 3
            // entries posted shows EntriesPosted as 2.
            if (strRecurringType=="Receipt")
                strSQL += "RJ.EntriesPosted-1 as EntriesPosted,";
            else
                strSQL += "RJ.EntriesPosted,";
            strSQL += "CL.Code AS ClientCode, CN.Name AS ClientName, J.ID AS JobID, J.Code AS JobCode, J.Name AS JobName, RJ.ClientID, J.NominalID, RJ.PaymentFirstEntry, RJ.Email1, RJ.Email2, RJ.ShowBreakdown ";
            strSQL += "FROM ProductLicence RJ LEFT JOIN Client CL ON (RJ.ClientID = CL.ID) ";
            strSQL += "LEFT JOIN NAME CN ON (CL.NameID = CN.ID) ";
            strSQL += "LEFT JOIN JOB J ON (RJ.JobID = J.ID) ";
            // A licence is kept when its status is NULL, empty, Active, Notice or Locked Out, it
            // still has entries left and its TotalNet is non-zero. Receipts also need Direct
            // Debit. With 12 entries of which 12 are posted, a licence drops out of bills (12 > 12
            // is false) but stays in receipts (12 > 11).
            if (strRecurringType == "Receipt")
                strSQL += "WHERE (RJ.Licence_Status IS NULL OR RJ.Licence_Status='' OR RJ.Licence_Status='Active' OR RJ.Licence_Status='Notice' OR RJ.Licence_Status='Locked Out') AND RJ.NoOfEntries > RJ.EntriesPosted-1 AND RJ.TotalNet<>0 and RJ.PaymentMethod='Direct Debit' ";
            else
                strSQL += "WHERE (RJ.Licence_Status IS NULL OR RJ.Licence_Status='' OR RJ.Licence_Status='Active' OR RJ.Licence_Status='Notice' OR RJ.Licence_Status='Locked Out') AND RJ.NoOfEntries > RJ.EntriesPosted AND RJ.TotalNet<>0 ";
            // J comes from a LEFT JOIN, so a licence with no job has a NULL OfficeID. Such a
            // licence passes neither the = test nor the <> test, and it never appears in either
            // list.
            if (boolBraveVelClient)
                strSQL = strSQL + " and J.OfficeID=@OfficeID";
            else
                strSQL = strSQL + " and J.OfficeID<>@OfficeID";
            // Receipts are limited to licences whose LastEntry falls in the same month and year as
            // dtProcessDate. A process date in March of a year matches only LastEntry values in
            // March of that same year.
            if (strRecurringType == "Receipt")
            {
                strSQL += " and Month(RJ.LastEntry)=@MonthNo and Year(RJ.LastEntry)=@YearNo ";
            }
            // Licences on job code RAP are left out. A NULL job code also fails the <> test.
            strSQL += " and J.CODE <> 'RAP' ";
            strSQL += " ORDER BY CL.Code ";

            try
            {
                // create command object for database work
                sqlComm = new SqlCommand(strSQL, sqlConn);
                // Allows the query up to 300 seconds before the command times out.
                sqlComm.CommandTimeout = 300;

                // @OfficeID is always added because both office branches of the WHERE clause use
                // it. The month and year parameters are only added for receipts, which matches the
                // SQL built above.
                sqlComm.Parameters.Add(new SqlParameter("@OfficeID", SqlDbType.Int));
                sqlComm.Parameters["@OfficeID"].Value = intBraveVelOfficeID;

                if (strRecurringType == "Receipt")
                {
                    sqlComm.Parameters.Add(new SqlParameter("@MonthNo", SqlDbType.Int));
                    sqlComm.Parameters["@MonthNo"].Value = dtProcessDate.Month;

                    sqlComm.Parameters.Add(new SqlParameter("@YearNo", SqlDbType.Int));
                    sqlComm.Parameters["@YearNo"].Value = dtProcessDate.Year;
                }

                // Any open connection is closed and opened again before the reader runs. The
                // connection stays open after the method returns, because only the reader and the
                // command are closed.
                if ((sqlComm.Connection.State != ConnectionState.Closed))
                {
                    sqlComm.Connection.Close();
                }
                sqlComm.Connection.Open();
                sqlReader = sqlComm.ExecuteReader();
                // Rows.Add below fills these columns by position. Adding, removing or moving a
                // column needs the same change in that object array.
                dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("TranID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("TranType", System.Type.GetType("System.String"));
                dt.Columns.Add("TranSubType", System.Type.GetType("System.String"));
                dt.Columns.Add("Amount", System.Type.GetType("System.Decimal"));
                dt.Columns.Add("FirstEntry", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("NoOfEntries", System.Type.GetType("System.Int32"));
                dt.Columns.Add("Frequency", System.Type.GetType("System.String"));
                dt.Columns.Add("PutOnHold", System.Type.GetType("System.String"));
                dt.Columns.Add("Licence_Status", System.Type.GetType("System.String"));
                dt.Columns.Add("DocNo", System.Type.GetType("System.String"));
                dt.Columns.Add("RefNo", System.Type.GetType("System.String"));
                dt.Columns.Add("AutoAllocate", System.Type.GetType("System.String"));
                dt.Columns.Add("ProformaBill", System.Type.GetType("System.String"));
                dt.Columns.Add("IgnoreWIP", System.Type.GetType("System.String"));
                dt.Columns.Add("AmountBasis", System.Type.GetType("System.String"));
                dt.Columns.Add("Narration", System.Type.GetType("System.String"));
                dt.Columns.Add("NetAmount", System.Type.GetType("System.Decimal"));
                dt.Columns.Add("VATAmount", System.Type.GetType("System.Decimal"));
                dt.Columns.Add("GrossAmount", System.Type.GetType("System.Decimal"));
                dt.Columns.Add("AllocAmount", System.Type.GetType("System.Decimal"));
                dt.Columns.Add("Balance", System.Type.GetType("System.Decimal"));
                dt.Columns.Add("DiscAmount", System.Type.GetType("System.Decimal"));
                dt.Columns.Add("LastEntry", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("EntriesPosted", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ClientCode", System.Type.GetType("System.String"));
                dt.Columns.Add("ClientName", System.Type.GetType("System.String"));
                dt.Columns.Add("JobID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("JobCode", System.Type.GetType("System.String"));
                dt.Columns.Add("JobName", System.Type.GetType("System.String"));
                dt.Columns.Add("SupplierName", System.Type.GetType("System.String"));
                dt.Columns.Add("SupplierID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("Number", System.Type.GetType("System.Int32"));
                dt.Columns.Add("Generate", System.Type.GetType("System.Boolean"));
                dt.Columns.Add("CostCentreID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("AnalysisID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("PaymentMethod", System.Type.GetType("System.String"));
                dt.Columns.Add("BankID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("PaymentFirstEntry", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("Selected", System.Type.GetType("System.String"));
                dt.Columns.Add("Email1", System.Type.GetType("System.String"));
                dt.Columns.Add("Email2", System.Type.GetType("System.String"));
                dt.Columns.Add("ShowBreakdown", System.Type.GetType("System.String"));
                
                dt.Columns.Add("OfficeID", System.Type.GetType("System.Int32")); 


                // Each licence row is read once and either added to the grid as one row or
                // skipped.
                while (sqlReader.Read())
                {
                    // Cost Centre
                    try
                    {
                        // This writes the object's own CostCentreID field, so after the loop it
                        // holds the last row's value. A NULL makes Convert.ToInt32 throw on
                        // DBNull, and the catch turns that into 0.
                        intCostCentreID = Convert.ToInt32(sqlReader["CostCentreID"]);
                    }
                    catch
                    {
                        intCostCentreID = 0;
                    }
                    // First Entry
                    if (sqlReader["FirstEntry"].ToString().Length > 0)
                        dFirstEntry1 = Convert.ToDateTime(sqlReader["FirstEntry"]);
                    else
                        dFirstEntry1 = null;
                    // Last Entry
                    if (sqlReader["LastEntry"].ToString().Length > 0)
                        dLastEntry1 = Convert.ToDateTime(sqlReader["LastEntry"]);
                    else
                        dLastEntry1 = null;
                    // Licences with neither a FirstEntry nor a LastEntry produce no grid row.
                    if (dFirstEntry1 == null && dLastEntry1 == null)
                    {
                    }
                    else
                    {
                        // integers
                        if (sqlReader["ID"].ToString().Length > 0) intID1 = Convert.ToInt32(sqlReader["ID"]); else intID1 = 0;
                        if (sqlReader["ClientID"].ToString().Length > 0) intClientID1 = Convert.ToInt32(sqlReader["ClientID"]); else intClientID1 = 0;
                        if (sqlReader["JobID"].ToString().Length > 0) intJobID1 = Convert.ToInt32(sqlReader["JobID"]); else intJobID1 = 0;
                        // Amounts
                        if (sqlReader["TotalNetAmount"].ToString().Length > 0) dblNetAmount = Convert.ToDouble(sqlReader["TotalNetAmount"]); else dblNetAmount = 0;
                        if (sqlReader["TotalVATAmount"].ToString().Length > 0) dblVATAmount = Convert.ToDouble(sqlReader["TotalVATAmount"]); else dblVATAmount = 0;
                        if (sqlReader["TotalGrossAmount"].ToString().Length > 0) dblGrossAmount = Convert.ToDouble(sqlReader["TotalGrossAmount"]); else dblGrossAmount = 0;
                        if (sqlReader["NominalID"].ToString().Length > 0) intNominalID1 = Convert.ToInt32(sqlReader["NominalID"]); else intNominalID1 = 0;
                        if (sqlReader["BankID"].ToString().Length > 0) intBankID1 = Convert.ToInt32(sqlReader["BankID"]); else intBankID1 = 0;
                        strPaymentMethod = sqlReader["PaymentMethod"].ToString();
                        strSelected = sqlReader["Selected"].ToString();
                        // The comparison is case-sensitive. Only the exact value "No" stays "No",
                        // while NULL, "no" or "Y" all become "Yes".
                        if (strSelected != "No") strSelected = "Yes";

                        // The Generate tick box is ticked unless Selected is "No".
                        bool blGenerate = true;
                        if (strSelected == "No") blGenerate = false;
                        // Payment First Entry
                        if (sqlReader["PaymentFirstEntry"].ToString().Length > 0)
                            dPaymentFirstEntry = Convert.ToDateTime(sqlReader["PaymentFirstEntry"]);
                        else
                            dPaymentFirstEntry = null;
                        // A NULL or unreadable OfficeID leaves 0, because the exception is
                        // swallowed.
                        int intOfficeID1 = 0;
                        try
                        {
                            intOfficeID1 = Convert.ToInt32(sqlReader["OfficeID"]);
                        }
                        catch
                        { }

                        // TranType is "Bill" for both recurring types. Amount takes the gross
                        // figure, and TranID, AllocAmount, Balance, DiscAmount, SupplierID and
                        // Number start at 0. The job's NominalID goes into the AnalysisID column,
                        // and DocNo, RefNo, AutoAllocate and SupplierName are empty.
                        dt.Rows.Add(new object[] {
                            intID1,0,"Bill","",dblGrossAmount,
                            dFirstEntry1,Convert.ToInt32(sqlReader["NoOfEntries"]),sqlReader["Frequency"].ToString(),
                            sqlReader["PutOnHold"].ToString(),sqlReader["Licence_Status"].ToString(),"","","",
                            sqlReader["ProformaBill"].ToString(),sqlReader["IgnoreWIP"].ToString(),sqlReader["AmountBasis"].ToString(),
                            sqlReader["Notes"].ToString(),dblNetAmount,dblVATAmount,dblGrossAmount,
                            0,0,0,dLastEntry1,Convert.ToInt32(sqlReader["EntriesPosted"]),
                            intClientID1,sqlReader["ClientCode"].ToString(),sqlReader["ClientName"].ToString(),
                            intJobID1,sqlReader["JobCode"].ToString(),sqlReader["JobName"].ToString(),"",
                            0,0,blGenerate,intCostCentreID,intNominalID1,strPaymentMethod,intBankID1,
                            dPaymentFirstEntry,strSelected,sqlReader["Email1"].ToString(),sqlReader["Email2"].ToString(),sqlReader["ShowBreakdown"].ToString(),intOfficeID1});
                    }
                }
                // This cleanup runs only when every row was read without an exception. The catch
                // below does not close the reader.
                sqlReader.Close();
                sqlComm.Dispose();
            }
            catch (Exception err)
            {
                // The error text goes to the field behind ErrorMsg, and ErrorType marks the error
                // as a system failure.
                strErrMsg = err.ToString();
                strErrType = "System";
            }
            return (dt);
        }
    }
}
