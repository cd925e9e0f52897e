/*
 * Holds plain value classes and three database helpers for a desktop app that talks to SQL Server
 * through ADO.NET. Four record classes pair a field name with a default value and a mandatory
 * flag, and InvNoRecord carries an ID, a description, four prefix strings and four counters. Token
 * keeps four last-used ID counters in the TOKEN table, and its Insert, Update and Fetch methods
 * each call HasData first. SkypeInvoke looks up a Skype ID in the staff, client and supplier
 * tables in that order. SMSGroup reads and writes SMSGroup rows through a connection the caller
 * assigns, and it stores the error text in ErrorMsg instead of throwing.
 */
namespace VelroZo
{
	using System;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using System.Data;

	#region JobMandatoryRecord
	/// <summary>
	/// Pairs a field name with a default value and a mandatory flag; the field name can only be set
	/// through the constructor, while the other two values can be changed later.
	/// </summary>
	public class JobMandatoryRecord
	{
		private string field;
		private string defaultValue;
		private bool mandatory;

		public JobMandatoryRecord(string field_name, string default_value, bool _mandatory)
		{
			field = field_name;
			defaultValue = default_value;
			mandatory = _mandatory;
		}

		public string Field
		{
			get
			{
				return this.field;
			}
		}

		public string DefaultValue
		{
			get
			{
				return defaultValue;
			}
			set
			{
				defaultValue = value;
			}
		}

		public bool Mandatory
		{
			get
			{
				return mandatory;
			}
			set
			{
				mandatory = value;
			}
		}
	}
	#endregion

	#region ClientMandatoryRecord
	/// <summary>
	/// Same shape as JobMandatoryRecord: the field name is fixed at construction, and the default
	/// value and mandatory flag can be set.
	/// </summary>
	public class ClientMandatoryRecord
	{
		private string field;
		private string defaultValue;
		private bool mandatory;

		public ClientMandatoryRecord(string field_name, string default_value, bool _mandatory)
		{
			field = field_name;
			defaultValue = default_value;
			mandatory = _mandatory;
		}

		public string Field
		{
			get
			{
				return this.field;
			}
		}

		public string DefaultValue
		{
			get
			{
				return defaultValue;
			}
			set
			{
				defaultValue = value;
			}
		}

		public bool Mandatory
		{
			get
			{
				return mandatory;
			}
			set
			{
				mandatory = value;
			}
		}
	}
	#endregion

	#region StaffMandatoryRecord
	/// <summary>
	/// Same shape as the other mandatory records: the name is fixed, and the default value and flag
	/// are mutable.
	/// </summary>
	public class StaffMandatoryRecord
	{
		private string field;
		private string defaultValue;
		private bool mandatory;

		public StaffMandatoryRecord(string field_name, string default_value, bool _mandatory)
		{
			field = field_name;
			defaultValue = default_value;
			mandatory = _mandatory;
		}

		public string Field
		{
			get
			{
				return this.field;
			}
		}

		public string DefaultValue
		{
			get
			{
				return defaultValue;
			}
			set
			{
				defaultValue = value;
			}
		}

		public bool Mandatory
		{
			get
			{
				return mandatory;
			}
			set
			{
				mandatory = value;
			}
		}
	}
	#endregion

	#region SupplierMandatoryRecord
	/// <summary>
	/// Same shape as the other mandatory records, with the field name read-only after construction.
	/// </summary>
	public class SupplierMandatoryRecord
	{
		private string field;
		private string defaultValue;
		private bool mandatory;

		public SupplierMandatoryRecord(string field_name, string default_value, bool _mandatory)
		{
			field = field_name;
			defaultValue = default_value;
			mandatory = _mandatory;
		}

		public string Field
		{
			get
			{
				return this.field;
			}
		}

		public string DefaultValue
		{
			get
			{
				return defaultValue;
			}
			set
			{
				defaultValue = value;
			}
		}

		public bool Mandatory
		{
			get
			{
				return mandatory;
			}
			set
			{
				mandatory = value;
			}
		}
	}
	#endregion

	#region Invoice Number Record
	/// <summary>
	/// Groups an ID, a description, four prefix strings and four integer counters under one record;
	/// the constructor sets every field.
	/// </summary>
	public class InvNoRecord
	{
		private int intID;
		private string strCodeDesc;
		private string strSInvPrefix;
		private string strPInvPrefix;
		private string strSCrNoPrefix;
		private string strPCrNoPrefix;
		private int intSStandInv;
		private int intSProfInv;
		private int intSStandCr;
		private int intSProfCr;

		public InvNoRecord(int ID, string CodeDesc, string mSInvPrefix, string mPInvPrefix, 
			string mSCrNoPrefix, string mPCrNoPrefix, int SStandInv, int SProfInv, 
			int SStandCr, int SProfCr)
		{
			intID = ID;
			strCodeDesc = CodeDesc;
			strSInvPrefix = mSInvPrefix;
			strPInvPrefix = mPInvPrefix;
			strSCrNoPrefix = mSCrNoPrefix;
			strPCrNoPrefix = mPCrNoPrefix;
			intSStandInv = SStandInv;
			intSProfInv = SProfInv;
			intSStandCr = SStandCr;
			intSProfCr = SProfCr;
		}

		#region Get/Set methods

		/// <summary>
		/// ID and CodeDesc have only getters, so only the constructor sets them; every other
		/// property also has a setter.
		/// </summary>
		public int ID
		{
			get
			{
				return intID;
			}
		}

		public string CodeDesc
		{
			get
			{
				return strCodeDesc;
			}
		}

		public string SInvPrefix
		{
			get
			{
				return strSInvPrefix;
			}
			set
			{
				strSInvPrefix = value;
			}
		}

		public string PInvPrefix
		{
			get
			{
				return strPInvPrefix;
			}
			set
			{
				strPInvPrefix = value;
			}
		}

		public string SCrNoPrefix
		{
			get
			{
				return strSCrNoPrefix;
			}
			set
			{
				strSCrNoPrefix = value;
			}
		}

		public string PCrNoPrefix
		{
			get
			{
				return strPCrNoPrefix;
			}
			set
			{
				strPCrNoPrefix = value;
			}
		}

		public int SStandInv
		{
			get
			{
				return intSStandInv;
			}
			set
			{
				intSStandInv = value;
			}
		}

		public int SProfInv
		{
			get
			{
				return intSProfInv;
			}
			set
			{
				intSProfInv = value;
			}
		}

		public int SStandCr
		{
			get
			{
				return intSStandCr;
			}
			set
			{
				intSStandCr = value;
			}
		}

		public int SProfCr
		{
			get
			{
				return intSProfCr;
			}
			set
			{
				intSProfCr = value;
			}
		}

		#endregion
	}
	#endregion
	#region Token
	/// <summary>
	/// Mirrors the TOKEN table, which HasData and InsertData keep to at most one row. The caller
	/// must assign Connection before calling any public method, because each method uses it
	/// directly.
	/// </summary>
	public class Token
	{
		/// <summary>
		/// Every public method closes this connection if it is open and then reopens it. The
		/// methods leave it open when they return.
		/// </summary>
		private SqlConnection sqlConn;

		private string strErrMsg;
		/// <summary>
		/// Zero stands for "leave unchanged" in UpdateData, which writes only the counters that are
		/// greater than zero.
		/// </summary>
		private int intLastClientID;
		private int intLastJobID;
		private int intLastSupplierID;
		private int intLastStaffID;
		/// <summary>
		/// Written to CreatedBy and LastChangedBy. InitializeVariables does not reset it, so it
		/// keeps its value across FetchData calls.
		/// </summary>
		private int intUserID;

		#region Constructor, Get/Set Methods
		public SqlConnection Connection
		{
			get
			{
				return sqlConn;
			}
			set
			{
				sqlConn = value;
			}
		}

		public string ErrorMsg
		{
			get
			{
				return strErrMsg;
			}
			set
			{
				strErrMsg = value;
			}
		}

		public int LastClientID
		{
			get
			{
				return intLastClientID;
			}
			set
			{
				intLastClientID = value;
			}
		}

		public int LastJobID
		{
			get
			{
				return intLastJobID;
			}
			set
			{
				intLastJobID = value;
			}
		}

		public int LastSupplierID
		{
			get
			{
				return intLastSupplierID;
			}
			set
			{
				intLastSupplierID = value;
			}
		}

		public int LastStaffID
		{
			get
			{
				return intLastStaffID;
			}
			set
			{
				intLastStaffID = value;
			}
		}

		public int UserID
		{
			get
			{
				return intUserID;
			}
			set
			{
				intUserID = value;
			}
		}

		/// <summary>
		/// Starts with no connection, an empty error text and all counters and the user ID at zero.
		/// </summary>
		public Token()
		{
			sqlConn = null;
			strErrMsg = "";
			intLastClientID = 0;
			intLastJobID = 0;
			intLastSupplierID = 0;
			intLastStaffID = 0;
			intUserID = 0;
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Clears the error text and the four counters before a fetch, so values from an earlier
		/// read cannot remain if no row comes back.
		/// </summary>
		private void InitializeVariables()
		{
			strErrMsg = "";
			intLastClientID = 0;
			intLastJobID = 0;
			intLastSupplierID = 0;
			intLastStaffID = 0;
			//intUserID -> Not initializing due to it should not change after being assigned
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Counts the TOKEN rows and returns true when the count is above zero. On a SqlException
		/// it stores the text in ErrorMsg and returns false, so the return value alone can't tell a
		/// failure apart from an empty table.
		/// </summary>
		public bool HasData()
		{
			Cursor.Current = Cursors.WaitCursor;

			Boolean blnData;
			String strSQL;

			blnData = false;

			strSQL = "SELECT COUNT(*) AS CNT FROM TOKEN";

			SqlCommand sqlCmd = new SqlCommand(strSQL, Connection);

			try
			{
				// Closing first and then opening means the connection always starts this method
				// freshly opened, whatever state it was in.
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				SqlDataReader sqlReader = null;
				sqlReader = sqlCmd.ExecuteReader();

				// COUNT(*) yields exactly one row, so this loop body runs once.
				while (sqlReader.Read())
					blnData = (int.Parse(sqlReader["CNT"].ToString()) > 0);

				sqlReader.Close();

				Cursor.Current = Cursors.Default;
				sqlCmd.Dispose();

				return blnData;
			}
			catch (SqlException SQLexc)
			{
				// Only SqlException is caught; any other exception passes to the caller.
				ErrorMsg = SQLexc.ToString();
				sqlCmd.Dispose();

				return blnData;
			}
		}

		/// <summary>
		/// Adds the single TOKEN row from the current counters and user ID. It refuses, with
		/// ErrorMsg set, when HasData already sees a row.
		/// </summary>
		public bool InsertData()
		{
			// HasData opens and closes its own reader before the insert's transaction begins on
			// the same connection.
			if (HasData())
			{
				ErrorMsg = "Record already exist";
				return false;
			}

			Cursor.Current = Cursors.WaitCursor;

			String strSQL;

			strSQL = "INSERT INTO TOKEN (LastClientID, LastJobID, LastSupplierID, LastStaffID, ";
			strSQL += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
			strSQL += "VALUES (@LastClientID, @LastJobID, @LastSupplierID, @LastStaffID, ";
			strSQL += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";

			SqlCommand sqlCmd = null;
			SqlTransaction sqlTrans = null;

			try
			{
				sqlCmd = new SqlCommand(strSQL, Connection);

				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				// The insert runs inside a transaction, so Commit is the step that makes the row
				// visible; the catch rolls it back.
				sqlTrans = Connection.BeginTransaction();
				sqlCmd.Transaction = sqlTrans;

				sqlCmd.Parameters.Add(new SqlParameter("@LastClientID", SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@LastJobID", SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@LastSupplierID", SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@LastStaffID", SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				sqlCmd.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

				sqlCmd.Parameters["@LastClientID"].Value = LastClientID; 
				sqlCmd.Parameters["@LastJobID"].Value = LastJobID;
				sqlCmd.Parameters["@LastSupplierID"].Value = LastSupplierID;
				sqlCmd.Parameters["@LastStaffID"].Value = LastStaffID;
				sqlCmd.Parameters["@CreatedBy"].Value = UserID;
				// The creation and change timestamps come from separate DateTime.Now reads, so
				// they can differ by a few ticks.
				sqlCmd.Parameters["@CreatedOn"].Value = DateTime.Now;
				sqlCmd.Parameters["@LastChangedBy"].Value = UserID;
				sqlCmd.Parameters["@LastChangedOn"].Value = DateTime.Now;

				sqlCmd.ExecuteNonQuery();
				sqlTrans.Commit();
			}
			catch (SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				// Rolls back only when the transaction still has a connection, which means it has
				// not already been completed.
				if (sqlTrans != null && sqlTrans.Connection != null) sqlTrans.Rollback();
				sqlCmd.Dispose();
				return false;
			}
			finally
			{
				sqlCmd.Dispose();
				if (sqlTrans != null) sqlTrans.Dispose();
				Cursor.Current = Cursors.Default;
			}

			return true;
		}

		/// <summary>
		/// Writes the positive counters, LastChangedBy and LastChangedOn to TOKEN. It fails with
		/// "No Record found" when the table is empty.
		/// </summary>
		public bool UpdateData()
		{
			if (!HasData())
			{
				ErrorMsg = "No Record found";
				return false;
			}

			Cursor.Current = Cursors.WaitCursor;

			String strSQL;
			SqlCommand sqlCmd = null;
			SqlTransaction sqlTrans = null;

			strSQL = "UPDATE TOKEN SET ";

			// With LastClientID = 5 and the other counters at 0, the text becomes "UPDATE TOKEN
			// SET LastClientID = @LastClientID, LastChangedBy = @LastChangedBy, LastChangedOn =
			// @LastChangedOn". The audit columns always come last, so no trailing comma is left.
			if (LastClientID > 0) strSQL += "LastClientID = @LastClientID, ";
			if (LastJobID > 0) strSQL += "LastJobID = @LastJobID, ";
			if (LastSupplierID > 0) strSQL += "LastSupplierID = @LastSupplierID, ";
			if (LastStaffID > 0) strSQL += "LastStaffID = @LastStaffID, ";
			// There is no WHERE clause, so every TOKEN row gets the update; InsertData's check
			// keeps the table at one row.
			strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn";

			try
			{
				sqlCmd = new SqlCommand(strSQL, Connection);

				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				sqlTrans = Connection.BeginTransaction();
				sqlCmd.Transaction = sqlTrans;

				// Each parameter is added under the same "> 0" test that put its placeholder in
				// the SQL, so the placeholders and parameters stay in step.
				if (LastClientID > 0) 
				{
					sqlCmd.Parameters.Add(new SqlParameter("@LastClientID", SqlDbType.Int));
					sqlCmd.Parameters["@LastClientID"].Value = LastClientID;
				}

				if (LastJobID > 0) 
				{
					sqlCmd.Parameters.Add(new SqlParameter("@LastJobID", SqlDbType.Int));
					sqlCmd.Parameters["@LastJobID"].Value = LastJobID;
				}

				if (LastSupplierID > 0) 
				{
					sqlCmd.Parameters.Add(new SqlParameter("@LastSupplierID", SqlDbType.Int));
					sqlCmd.Parameters["@LastSupplierID"].Value = LastSupplierID;
				}

				if (LastStaffID > 0) 
				{
					sqlCmd.Parameters.Add(new SqlParameter("@LastStaffID", SqlDbType.Int));
					sqlCmd.Parameters["@LastStaffID"].Value = LastStaffID;
				}

				sqlCmd.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				sqlCmd.Parameters["@LastChangedBy"].Value = UserID;
				sqlCmd.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				sqlCmd.Parameters["@LastChangedOn"].Value = DateTime.Now;

				sqlCmd.ExecuteNonQuery();
				sqlTrans.Commit();
			}
			catch (SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				if (sqlTrans != null && sqlTrans.Connection != null) sqlTrans.Rollback();
				sqlCmd.Dispose();
				return false;
			}
			finally
			{
				sqlCmd.Dispose();
				if (sqlTrans != null) sqlTrans.Dispose();
				Cursor.Current = Cursors.Default;
			}
			return true;
		}

		/// <summary>
		/// Loads the four counters from TOKEN into this object and returns true. It returns false
		/// when the table is empty or a SqlException occurs.
		/// </summary>
		public Boolean FetchData()
		{
			if (!HasData())
			{
				ErrorMsg = "No Record found";
				return false;
			}

			// This reset happens after the HasData check, so a call that fails with "No Record
			// found" leaves the existing counters untouched.
			this.InitializeVariables();
			Cursor.Current = Cursors.WaitCursor;

			String strSQL;
			strSQL = "SELECT * FROM TOKEN";

			SqlCommand sqlCmd = new SqlCommand(strSQL, Connection);

			sqlCmd = new SqlCommand(strSQL, Connection);

			try
			{
				if (Connection.State == ConnectionState.Open)
				{
					Connection.Close();
				}
				Connection.Open();
				SqlDataReader sqlReader = null;
				sqlReader = sqlCmd.ExecuteReader();

				// Each row read overwrites the counters, so with several rows the last one read
				// wins.
				while (sqlReader.Read())
				{
					// A NULL column would turn into an empty string here, and int.Parse would then
					// throw a FormatException that the SqlException catch below does not handle.
					LastClientID = int.Parse(sqlReader["LastClientID"].ToString());
					LastJobID = int.Parse(sqlReader["LastJobID"].ToString());
					LastSupplierID = int.Parse(sqlReader["LastSupplierID"].ToString());
					LastStaffID = int.Parse(sqlReader["LastStaffID"].ToString());
				}

				sqlReader.Close();

				Cursor.Current = Cursors.Default;
				sqlCmd.Dispose();

				return true;
			}
			catch (SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				sqlCmd.Dispose();
				return false;
			}
		}
		#endregion
	}
	#endregion
	#region Skype Invocation Request
	/// <summary>
	/// Takes a Skype ID and reports which staff, client or supplier record has it, along with that
	/// record's name. The caller sets ConnectionString and SkypeID first; each lookup opens its own
	/// connection.
	/// </summary>
	public class SkypeInvoke
	{
		#region Properties
		public string ConnectionString
		{
			get { return strconnectionstring; }
			set { strconnectionstring = value; }
		}
		public string SkypeID
		{ get { return strSkypeID; } set { strSkypeID = value; } }
		public string Name
		{ get { return strName; } set { strName = value; } }
		#endregion
		#region Local variable
		/// <summary>
		/// strName is written only by a successful lookup in the private GetID, and the public
		/// GetID copies it out.
		/// </summary>
		private string strconnectionstring = "";
		private string strSkypeID = "";
		private string strName = "";
		#endregion
		#region Local Functions
		/// <summary>
		/// function to get the ID from the Skype ID
		/// The entities table is Staff, Client, Supplier
		/// </summary>
		private int GetID(string type)
		{
			// Returns the matching ID, 0 when there is no match, or -1 when the query or the
			// conversion fails. A type other than the three handled leaves the SQL empty, so the
			// command fails, and the catch returns -1.
			string sql = string.Empty;
			int id = 0;

			SqlConnection sqlcon = null;
			SqlCommand sqlcmd = null;
			try
			{
				if (type == "Staff")
					sql = "select ID from staff where SkypeID = @SkypeID";
				if (type == "Client")
					sql = "select ID from Client where SkypeID = @SkypeID";
				if (type == "Supplier")
					sql = "select ID from supplier where SkypeID = @SkypeID";

				sqlcon = new SqlConnection(strconnectionstring);
				sqlcon.Open();
				sqlcmd = new SqlCommand();
				sqlcmd.CommandText = sql;
				sqlcmd.Connection = sqlcon;
				sqlcmd.Parameters.Add(new SqlParameter("@SkypeID", SqlDbType.VarChar));
				// A null SkypeID is sent as DBNull. In SQL an equality test with NULL matches no
				// row, so the result is 0.
				sqlcmd.Parameters["@SkypeID"].Value = (object)strSkypeID ?? DBNull.Value;

				// ExecuteScalar returns null when no row matches, and Convert.ToInt32(null) gives
				// 0. A DBNull ID throws during the conversion and becomes -1.
				object o = sqlcmd.ExecuteScalar();
				try { id = Convert.ToInt32(o); }
				catch { id = -1; }
				// The name query runs only for a positive ID. Staff rows hold Name directly, while
				// Client and Supplier rows reach the Name table through NameID.
				if (id > 0)
				{
					if (type == "Staff")
						sql = "select Name from staff where ID = " + id.ToString() + " ";
					if (type == "Client")
						sql = "Select Name from Name where ID in(select NameID from Client where ID=" + id.ToString() + ") ";
					if (type == "Supplier")
						sql = "Select Name from Name where ID in(select NameID from Supplier where ID=" + id.ToString() + ") ";
					sqlcmd.CommandText = sql;
					o = sqlcmd.ExecuteScalar();
					try { strName = Convert.ToString(o); }
					catch { strName = ""; }
				}
				return id;
			}
			catch
			{
				// Any failure, including opening the connection, comes back as -1 instead of an
				// exception.
				return -1;
			}
			finally
			{
				// Runs on every path, so the connection and command are released after both
				// success and failure.
				if (sqlcon != null)
				{
					sqlcon.Close();
					sqlcon.Dispose();
				}
				sqlcon = null;
				if (sqlcmd != null)
					sqlcmd.Dispose();
				sqlcmd = null;
			}
		}
		#endregion
		#region Public Functions
		/// <summary>
		/// function to find the staff, client or supplier matching the Skype ID
		/// </summary>
		/// <param name="type">will return a string</param>
		public bool GetID(ref string type,ref int id,ref string name)
		{
			// Tries Staff, then Client, then Supplier, and stops at the first positive ID. When
			// none matches, type ends as "Supplier", id holds that last result (0 or -1), and name
			// keeps whatever strName held before the call.
			int res = 0;
			res = GetID("Staff");
			id = res;
			type = "Staff";
			name = strName;
			// When the Staff search finds a positive ID, the method returns true at once, and
			// Client and Supplier are never searched.
			if(res>0)
				return res > 0;

			res = GetID("Client");
			id = res;
			type = "Client";
			name = strName;
			if (res > 0)
				return res > 0;

			res = GetID("Supplier");
			id = res;
			type = "Supplier";
			name = strName;
			if (res > 0)
				return res > 0;
			// Reached only when all three searches gave 0 or -1.
			return false;
		}
		#endregion

		/// <summary>
		/// The fields start as empty strings, so only ConnectionString and SkypeID need to be set
		/// before calling GetID.
		/// </summary>
		public SkypeInvoke()
		{

		}
	}
	#endregion
	#region Public class: SMSGroup
	/// <summary>
	/// Represents one SMSGroup row, made up of an ID, a group name, a contact name and a contact
	/// number. Each method uses the connection the caller assigns and records failures in ErrorMsg.
	/// </summary>
	public class SMSGroup
	{
		#region Private Declaration
		/// <summary>
		/// These command, reader and transaction fields are shared by all the methods and replaced
		/// on each call, so one instance should not run two operations at the same time.
		/// </summary>
		private SqlDataReader objReader;
		private SqlConnection objConnection;
		private string strSQL;
		private SqlCommand objCommand;
		private SqlTransaction objTransaction;

		/// <summary>
		/// ID chooses the row for the single-record fetch, update and delete, and InsertData sets
		/// it to the new or existing row's ID.
		/// </summary>
		private int intID;
		private string strGroupName;
		private string strContactName;
		private string strContactNumber;

		private string strErrMsg;
		#endregion
		#region Local function
		/// <summary>
		/// Function will be used to initialize the private variables 
		/// </summary>
		public void InitDatabaseFields()
		{
			// Resets the row values and the error text but leaves the connection and command
			// objects alone.
			intID = 0;
			strGroupName = "";
			strContactName = "";
			strContactNumber = "";
			strErrMsg = "";
		}
		#endregion
		#region Properties
		public int ID
		{
			get { return intID; }
			set { intID = value; }
		}

		public string GroupName
		{
			get { return strGroupName; }
			set { strGroupName = value; }
		}
		public string ContactName
		{
			get { return strContactName; }
			set { strContactName = value; }
		}
		public string ContactNumber
		{
			get { return strContactNumber; }
			set { strContactNumber = value; }
		}

		/// <summary>
		/// There is no setter, so only this class's methods write the error text.
		/// </summary>
		public string ErrorMsg
		{
			get { return strErrMsg; }
		}
		#endregion
		#region Constructor and Deconstructor
		/// <summary>
		/// Class constructor, initializes the fields
		/// </summary>
		public SMSGroup()
		{
			// Starts with no transaction, so the null checks in the rollback code are false until
			// a method begins one.
			objTransaction = null;
			this.InitDatabaseFields();
		}
		#endregion
		#region Database
		/// <summary>
		/// Connection to let user select which connection to use
		/// </summary>
		public SqlConnection Connection
		{
			set { objConnection = value; }
			get { return objConnection; }
		}

		/// <summary>
		/// Function will be used to add char parameter (for string) 
		/// if the string is null, blank string will be added to connection
		/// </summary>
		/// <param name="objCmd">SQL commands object to be used to add the parameter</param>
		/// <param name="strParameterName">Parameter/Field name for the database field</param>
		/// <param name="strValue">Value of the parameter</param>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			// Sends a null string as an empty VarChar value, so the database gets "" in place of
			// NULL.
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

		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			// Adds the value as an Int parameter under the given name; the name must match a
			// placeholder in the command text.
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}

		#endregion
		#region Public Fuctions
		public DataTable FetchData()
		{
			// Returns every contact in the group named by GroupName as a table of ID, ContactName
			// and ContactNumber. A null or empty name returns an empty table without querying.
			DataTable dt = new DataTable();

			if (strGroupName == null)
				return dt;

			if (strGroupName.Length == 0)
				return dt;

			strSQL = "Select ID, ContactName, ContactNumber From SMSGroup where GroupName = @GroupName";

			try
			{
				SqlDataAdapter sqlDA = new SqlDataAdapter();

				// SqlDataAdapter.Fill opens a closed connection itself and closes it again
				// afterwards, which is why the connection is closed here and not opened.
				if (objConnection.State != ConnectionState.Closed)
					objConnection.Close();

				sqlDA.SelectCommand = new SqlCommand(strSQL, objConnection);
				sqlDA.SelectCommand.Parameters.Add(new SqlParameter("@GroupName", SqlDbType.VarChar));
				sqlDA.SelectCommand.Parameters["@GroupName"].Value = strGroupName;

				sqlDA.Fill(dt);
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();
			}
			return dt;
		}
		public bool FetchData(int intRecID)
		{
			// Stores the requested ID before querying. If no row matches, the other fields keep
			// their earlier values and the method still returns true.
			intID = intRecID;

			strSQL = "Select GroupName, ContactName, ContactNumber From SMSGroup where ID = @ID";

			try
			{
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();
				objCommand = new SqlCommand(strSQL, objConnection);
				this.AddIntParameter(objCommand, "@ID", intID);

				objReader = objCommand.ExecuteReader();
				// ID is the key, so at most the first row is copied into the fields.
				if (objReader.Read())
				{
					strGroupName = objReader["GroupName"].ToString();
					strContactName = objReader["ContactName"].ToString();
					strContactNumber = objReader["ContactNumber"].ToString();
				}
				objReader.Close();
				objCommand.Dispose();

				return true;
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();

				return false;
			}
		}

		public bool InsertData()
		{
			try
			{
				// Looks for a row with the same group, name and number. If one exists, its ID is
				// reused and nothing is inserted; otherwise the method inserts a row and takes the
				// new ID.
				intID = 0;//Initialized to 0
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;

				// The three values are matched exactly, so a contact that differs in any one of
				// them counts as new.
				objCommand.CommandText = "Select ID from SMSGroup Where GroupName = @GroupName and ContactName = @ContactName and ContactNumber = @ContactNumber";
				this.AddCharParameter(objCommand, "@GroupName", strGroupName);
				this.AddCharParameter(objCommand, "@ContactName", strContactName);
				this.AddCharParameter(objCommand, "@ContactNumber", strContactNumber);

				objReader = objCommand.ExecuteReader();
				if (objReader.Read())
					intID = Convert.ToInt32(objReader["ID"].ToString());
				objReader.Close();

				// An ID still below 1 means the lookup found no matching row.
				if (intID < 1)
				{
					objCommand.Parameters.Clear();

					// The INSERT and SELECT @@IDENTITY run as one batch inside the same
					// transaction, so the reader returns the identity that this insert produced.
					objCommand.CommandText = "INSERT INTO SMSGroup (GroupName, ContactName, ContactNumber) VALUES (@GroupName, @ContactName, @ContactNumber) SELECT @@IDENTITY AS ID";
					this.AddCharParameter(objCommand, "@GroupName", strGroupName);
					this.AddCharParameter(objCommand, "@ContactName", strContactName);
					this.AddCharParameter(objCommand, "@ContactNumber", strContactNumber);

					objReader = objCommand.ExecuteReader();
					if (objReader.Read())
						intID = Convert.ToInt32(objReader["ID"]);

				}//if (intID < 1)

				objCommand.Parameters.Clear();
				objReader.Close();
				// The reader is closed before Commit, because the connection can't commit while a
				// reader is still open on it.
				objTransaction.Commit();

				objCommand.Dispose();

				return true;
			}
			catch (Exception ex)
			{
				// The error text is kept, and the command is disposed before false is returned.
				strErrMsg = ex.ToString();

				objCommand.Dispose();
				return false;
			}
		}
		public bool UpdateData()
		{
			try
			{
				// Rewrites all three text columns of the row whose ID is in ID. When no row has
				// that ID, the update changes nothing and still returns true.
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;

				// @ID is added first, but the parameters bind by name, so their order does not
				// matter.
				objCommand.CommandText = "UPDATE SMSGroup Set GroupName = @GroupName, ContactName = @ContactName, ContactNumber = @ContactNumber Where ID = @ID";
				this.AddIntParameter(objCommand, "@ID", intID);
				this.AddCharParameter(objCommand, "@GroupName", strGroupName);
				this.AddCharParameter(objCommand, "@ContactName", strContactName);
				this.AddCharParameter(objCommand, "@ContactNumber", strContactNumber);

				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				objTransaction.Commit();

				objCommand.Dispose();

				return true;
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();
				// Rolls back only a transaction that still has a connection, then returns false
				// with the error text kept.
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				if (objCommand != null) objCommand.Dispose();

				return false;
			}
		}
		public bool DeleteData()
		{
			try
			{
				// Deletes the single row whose ID is in ID. A missing ID deletes nothing and still
				// returns true.
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;

				// The ID comes from the field, so FetchData(int) or an assignment to ID must set
				// it first.
				objCommand.CommandText = "DELETE FROM SMSGroup Where ID = @ID";
				this.AddIntParameter(objCommand, "@ID", intID);

				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				objTransaction.Commit();

				objCommand.Dispose();
				return true;
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();

				if (objCommand != null) objCommand.Dispose();
				return false;
			}
		}

		public bool DeleteData(string strGrpName)
		{
			try
			{
				// Deletes every contact in the named group, using the parameter and not the
				// GroupName field.
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;

				// A null group name is sent as an empty string through AddCharParameter, so it
				// matches only rows whose group name is empty.
				objCommand.CommandText = "DELETE FROM SMSGroup Where GroupName = @GroupName";
				this.AddCharParameter(objCommand, "@GroupName", strGrpName);

				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				objTransaction.Commit();

				objCommand.Dispose();
				return true;
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();

				if (objCommand != null) objCommand.Dispose();
				return false;
			}
		}
		#endregion
	}
	#endregion
}
