/*
 * Reads and writes rows of the DefaultJob table through one caller-supplied SqlConnection, and
 * holds one record's values in private fields exposed as properties. FetchGridData returns all
 * rows as a DataTable, FetchData loads the row whose ID is set into the properties, and
 * InsertData, UpdateData and DeleteData write changes inside a transaction. Each database method
 * closes the connection if it is open, reopens it, and closes it again when done. The command,
 * reader and SQL fields are reused from call to call, so calls must not overlap. SetLock and
 * ReleaseLock pass the same user, code and ID to UserLock, and IsDuplicateJobCode and
 * IsDuplicateJobName check uniqueness before a save.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// Connection must be assigned before any database method. Code, Name and VATCode must be
	/// non-null before InsertData or UpdateData. After construction they are null until
	/// InitDatabaseFields or a setter assigns them.
	/// </summary>
	public class DefaultJob
	{
		/// <summary>
		/// The command, reader and SQL text are shared by the query methods and replaced on each
		/// call, so one instance serves one call at a time.
		/// </summary>
		private SqlDataReader oReader;
		private SqlConnection sqlConn;
		private string strSQL;
		private SqlCommand objCommand;
		/// <summary>
		/// Set by InsertData, UpdateData and DeleteData. Their catch blocks roll it back only while
		/// it is still bound to a connection.
		/// </summary>
		private SqlTransaction objTransaction;
		/// <summary>
		/// Year-1 date set by the constructor. AddDateParameter sends any date with year 1 as NULL,
		/// so this value marks "no date".
		/// </summary>
		private DateTime dtNull;
		//
		//	Database fields..
		//
		private int intID;
		private int intCategoryID;
		private string strCategoryDesc;
		private string strCode;
		private string strName;
		private int intNominalID;
		private string strNominalCode;
		private int intVATID;
		private string strVATCode;
		private double dblVATRate;
		private int intWIPDiscID;
		private double dblWIPDisc;
		private int intCostCentreID;
		private string strCostCentreCode;
		private string strCostCentreName;
		private int intOfficeID;
		private string strOfficeDesc;
		private int intPartnerID;
		private string strPartnerName;
		private int intDeptID;
		private string strDeptDesc;
		private int intManagerID;
		private string strManagerName;
		private int intLeadStaffID;
		private string strLeadStaffName;
		private int intUserID;
		private DateTime dtCreatedOn;
		private DateTime dtLastChangedOn;
		private string strErrMsg;
		/// <summary>
		/// Resets every record field except intID to zero, "" or the year-1 date. FetchData calls
		/// it first and can still use the ID that was set; any column FetchData finds NULL or does
		/// not read keeps these values.
		/// </summary>
		public void InitDatabaseFields()
		{
			int iDefVal = 0;
			string strDefVal = "";
			double dblDefVal = 0.00;
			DateTime dtDefVal = dtNull;
			intCategoryID = iDefVal;
			strCategoryDesc = strDefVal;
			strCode = strDefVal;
			strName = strDefVal;
			intNominalID = iDefVal;
			strNominalCode = strDefVal;
			intVATID = iDefVal;
			strVATCode = strDefVal;
			dblVATRate = dblDefVal;
			intWIPDiscID = iDefVal;
			dblWIPDisc = dblDefVal;
			intCostCentreID = iDefVal;
			strCostCentreCode = strDefVal;
			strCostCentreName = strDefVal;
			intOfficeID = iDefVal;
			strOfficeDesc = strDefVal;
			intPartnerID = iDefVal;
			strPartnerName = strDefVal;
			intDeptID = iDefVal;
			strDeptDesc = strDefVal;
			intManagerID = iDefVal;
			strManagerName = strDefVal;
			intLeadStaffID = iDefVal;
			strLeadStaffName = strDefVal;
			intUserID = iDefVal;
			dtCreatedOn = dtDefVal;
			dtLastChangedOn = dtDefVal; 
			strErrMsg = strDefVal;
		}
		public int ID
		{
			get{ return intID; }
			set{ intID = value; }
		}
		public int CategoryID
		{
			get{ return intCategoryID; }
			set{ intCategoryID = value; }
		}
		public string CategoryDesc
		{
			get{ return strCategoryDesc; }
			set{ strCategoryDesc = value; }
		}
		public string Code
		{
			get{ return strCode; }
			set{ strCode = value; }
		}
		public string Name
		{
			get{ return strName; }
			set{ strName = value; }
		}
		public int NominalID
		{
			get{ return intNominalID; }
			set{ intNominalID = value; }
		}
		public int VATID
		{
			get{ return intVATID; }
			set{ intVATID = value; }
		}
		public string VATCode
		{
			get{ return strVATCode; }
			set{ strVATCode = value; }
		}
		public double VATRate
		{
			get{ return dblVATRate; }
			set{ dblVATRate = value; }
		}
		public int WIPDiscID
		{
			get{ return intWIPDiscID; }
			set{ intWIPDiscID = value; }
		}
		public int CostCentreID
		{
			get{ return intCostCentreID; }
			set{ intCostCentreID = value; }
		}
		public string CostCentreCode
		{
			get{ return strCostCentreCode; }
			set{ strCostCentreCode = value; }
		}
		public string CostCentreName
		{
			get{ return strCostCentreName; }
			set{ strCostCentreName = value; }
		}
		public int OfficeID
		{
			get{ return intOfficeID; }
			set{ intOfficeID = value; }
		}
		public string OfficeDesc
		{
			get{ return strOfficeDesc; }
			set{ strOfficeDesc = value; }
		}
		public int PartnerID
		{
			get{ return intPartnerID; }
			set{ intPartnerID = value; }
		}
		public string PartnerName
		{
			get{ return strPartnerName; }
			set{ strPartnerName = value; }
		}
		public int DeptID
		{
			get{ return intDeptID; }
			set{ intDeptID = value; }
		}
		public string DeptDesc
		{
			get{ return strDeptDesc; }
			set{ strDeptDesc = value; }
		}
		public int ManagerID
		{
			get{ return intManagerID; }
			set{ intManagerID = value; }
		}
		public string ManagerName
		{
			get{ return strManagerName; }
			set{ strManagerName = value; }
		}
		public int LeadStaffID
		{
			get{ return intLeadStaffID; }
			set{ intLeadStaffID = value; }
		}
		public string LeadStaffName
		{
			get{ return strLeadStaffName; }
			set{ strLeadStaffName = value; }
		}
		public int UserID
		{
			get{ return intUserID; }
			set{ intUserID = value; }
		}
		public DateTime CreatedOn
		{
			get{ return dtCreatedOn; }
			set{ dtCreatedOn = value; }
		}
		public DateTime LastChangedOn
		{
			get{ return dtLastChangedOn; }
			set{ dtLastChangedOn = value; }
		}
		public string ErrorMsg
		{
			get{ return strErrMsg; }
			set{ strErrMsg = value; }
		}
		/// <summary>
		/// Every database method closes and reopens this connection, and leaves it closed when it
		/// finishes normally.
		/// </summary>
		public SqlConnection Connection
		{
			get{ return sqlConn; }
			set{ sqlConn = value; }
		}
		/// <summary>
		/// Returns Insertlock's result. On false, ErrorMsg holds UserLock's message followed by the
		/// job's description; any exception becomes false with its full text in ErrorMsg.
		/// </summary>
		public bool SetLock()
		{
			try
			{
				bool blnRet;
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection;
				objLock.UserID = UserID;
				objLock.LockCode = "DJ";
				objLock.LockUNO = ID;
				// Fetched before Insertlock because GetJobName opens and closes the shared
				// connection itself. The name is "" when no row has this ID.
				string strDefJobName = GetJobName(ID);
				blnRet = objLock.Insertlock();
				if(!blnRet){ ErrorMsg = objLock.ErrorMsg + "Def. Job: " + strDefJobName; } 
				return blnRet;
			}
			catch(Exception err)
			{ 
				ErrorMsg = err.ToString();
				return false;
			}
		}
		/// <summary>
		/// Passes the same user, "DJ" code and ID as SetLock, so ID and UserID must be unchanged
		/// since that call. Exceptions give false with ErrorMsg set.
		/// </summary>
		public bool ReleaseLock()
		{
			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection;
				objLock.UserID = UserID;
				objLock.LockCode = "DJ";
				objLock.LockUNO = ID;
				return objLock.Releaselock();
			}
			catch(Exception err)
			{ 
				ErrorMsg = err.ToString();
				return false;
			}
		}
		public DefaultJob()
		{
			objTransaction = null;
			dtNull = new DateTime(1,1,1);
		}
		/// <summary>
		/// Year 1 means unset. A date left at the year-1 value from InitDatabaseFields is stored as
		/// NULL, while any later date is sent unchanged.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value = dtValue.Year > 1 ? dtValue : Convert.DBNull; 
		}
		/// <summary>
		/// strValue must not be null, or a NullReferenceException is thrown, which the SqlException
		/// handlers in InsertData and UpdateData do not catch.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
			objCmd.Parameters[strParameterName].Value = (strValue.Length>0?strValue:""); 
		}
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = iValue; 
		}
		private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue; 
		}
		/// <summary>
		/// Returns all default jobs ordered by description, with the looked-up category, office,
		/// partner, department, manager and lead staff names. On any exception ErrorMsg gets the
		/// full exception text and the rows read so far are returned, so an empty table can also
		/// mean a failure.
		/// </summary>
		public DataTable FetchGridData()
		{
			DataTable objDataTable = new DataTable();
			strSQL="SELECT J.*, JC.Description as CategoryDesc, O.Description as OfficeName, SP.Name as PartnerName, D.Description as DeptName, SM.Name as ManagerName, LS.Name as LeadStaffName FROM DefaultJob J Left Join JobCategory JC on J.CategoryID = JC.ID Left Join Office O on J.OfficeID = O.ID Left Join Staff SP on J.PartnerID = SP.ID Left Join Department D on J.DeptID = D.ID Left Join Staff SM on J.ManagerID = SM.ID Left Join Staff LS on J.LeadStaffID = LS.ID Order By J.Description";
			try
			{
				objCommand = new SqlCommand(strSQL, sqlConn);
				// Closing first lets Open succeed when an earlier call left the connection open,
				// since opening an open SqlConnection throws.
				if(objCommand.Connection.State != ConnectionState.Closed)
				{ objCommand.Connection.Close(); }  
				objCommand.Connection.Open();
				oReader = objCommand.ExecuteReader();
				// Twenty-one columns are added here. The object array added for each row below
				// must list its values in exactly this order.
				objDataTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("CategoryID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("Code", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("Description", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("CategoryDesc", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("NominalID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("VATID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("VATCode", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("VATRate", System.Type.GetType("System.Double"));
				objDataTable.Columns.Add("WIPDiscID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("CostCentreID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("OfficeID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("OfficeName", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("PartnerID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("PartnerName", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("DeptID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("DeptName", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("ManagerID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("ManagerName", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("LeadStaffID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("LeadStaffName", System.Type.GetType("System.String"));
				int iCCCode = 0;
				while(oReader.Read())
				{
					try { iCCCode = System.Convert.ToInt32(oReader["CostCentreID"].ToString()); }
					catch{ iCCCode = 0; }
					objDataTable.Rows.Add(new object[] { System.Convert.ToInt32(oReader["ID"]), System.Convert.ToInt32(oReader["CategoryID"]), oReader["Code"].ToString(), oReader["Description"].ToString(), oReader["CategoryDesc"].ToString(), System.Convert.ToInt32(oReader["NominalID"]), System.Convert.ToInt32(oReader["VATID"]), oReader["VATCode"].ToString(), System.Convert.ToDouble(oReader["VATRate"]), System.Convert.ToInt32(oReader["WIPDiscID"]), iCCCode, System.Convert.ToInt32(oReader["OfficeID"]), oReader["OfficeName"].ToString(), System.Convert.ToInt32(oReader["PartnerID"]),	oReader["PartnerName"].ToString(), System.Convert.ToInt32(oReader["DeptID"]), oReader["DeptName"].ToString(), System.Convert.ToInt32(oReader["ManagerID"]), oReader["ManagerName"].ToString(), System.Convert.ToInt32(oReader["LeadStaffID"]), oReader["LeadStaffName"].ToString()});
				}
				oReader.Close();
				objCommand.Connection.Close();
				objCommand.Dispose();
			}
			catch(Exception objException)
			{
				objCommand.Connection.Close();
				objCommand.Dispose();
				ErrorMsg= objException.ToString(); 
			}
			return objDataTable;
		}
		/// <summary>
		/// Empty input gives 0. Otherwise the trimmed text is parsed with the current culture, so "
		/// 17.5 " gives 17.5, and non-numeric text throws FormatException.
		/// </summary>
		private double ConvertString(string strValue)
		{
			double dblValue = 0;
			if(strValue.Length>0)
			{ dblValue = System.Convert.ToDouble(strValue.Trim()); }
			return dblValue;
		}
		/// <summary>
		/// Loads the row whose ID equals the ID property into the properties and returns true.
		/// Returns false when no row matches or a SqlException occurs.
		/// </summary>
		public bool FetchData()
		{
			InitDatabaseFields();
			strSQL="SELECT J.*, JC.Description as CategoryDesc, NA.Code as NominalCode, WD.Discount as WIPDisc, CS.Code as CostCentreCode, CS.Description as CostCentreName, O.Description as OfficeDesc, SP.Name as PartnerName, D.Description as DeptDesc, SM.Name as ManagerName, LS.Name as LeadStaffName FROM DefaultJob J Left Join JobCategory JC on J.CategoryID = JC.ID Left Join NominalAnalysis NA on J.NominalID = NA.ID Left Join WIPDiscount WD on J.WIPDiscID = WD.ID Left Join CostCentre CS on J.CostCentreID = CS.ID Left Join Office O on J.OfficeID = O.ID Left Join Staff SP on J.PartnerID = SP.ID Left Join Department D on J.DeptID = D.ID Left Join Staff SM on J.ManagerID = SM.ID Left Join Staff LS on J.LeadStaffID = LS.ID WHERE J.ID = @ID ";
			try
			{
				objCommand = new SqlCommand(strSQL, sqlConn);
				if(objCommand.Connection.State != ConnectionState.Closed)
				{ objCommand.Connection.Close(); }  
				objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objCommand.Parameters["@ID"].Value = ID;
				objCommand.Connection.Open();
				oReader = objCommand.ExecuteReader();
				if(oReader.Read())
				{
					// A NULL column reads as "" through ToString, so each ID is parsed only when
					// text is present. Otherwise it keeps the 0 set by InitDatabaseFields.
					if(oReader["CategoryID"].ToString().Length > 0)
					{ CategoryID = int.Parse(oReader["CategoryID"].ToString()); }
					CategoryDesc = oReader["CategoryDesc"].ToString();
					Code = oReader["Code"].ToString();
					// Name is loaded from, and saved to, the Description column.
					Name = oReader["Description"].ToString();
					if(oReader["NominalID"].ToString().Length > 0)
					{ NominalID = int.Parse(oReader["NominalID"].ToString()); }
					if(oReader["VATID"].ToString().Length > 0)
					{ VATID = int.Parse(oReader["VATID"].ToString()); }
					VATCode = oReader["VATCode"].ToString();
					if(oReader["VATRate"].ToString().Length > 0)
					{ VATRate = System.Convert.ToDouble(oReader["VATRate"].ToString()); }
					if(oReader["WIPDiscID"].ToString().Length > 0)
					{ WIPDiscID = int.Parse(oReader["WIPDiscID"].ToString()); }
					if(oReader["CostCentreID"].ToString().Length > 0)
					{ CostCentreID = int.Parse(oReader["CostCentreID"].ToString()); }
					CostCentreCode = oReader["CostCentreCode"].ToString();
					CostCentreName = oReader["CostCentreName"].ToString();
					if(oReader["OfficeID"].ToString().Length > 0)
					{ OfficeID = int.Parse(oReader["OfficeID"].ToString()); }
					OfficeDesc = oReader["OfficeDesc"].ToString();
					if(oReader["PartnerID"].ToString().Length > 0)
					{ PartnerID = int.Parse(oReader["PartnerID"].ToString()); }
					PartnerName = oReader["PartnerName"].ToString();
					if(oReader["DeptID"].ToString().Length > 0)
					{ DeptID = int.Parse(oReader["DeptID"].ToString()); }
					DeptDesc = oReader["DeptDesc"].ToString();
					if(oReader["ManagerID"].ToString().Length > 0)
					{ ManagerID = int.Parse(oReader["ManagerID"].ToString()); }
					ManagerName = oReader["ManagerName"].ToString();
					if(oReader["LeadStaffID"].ToString().Length > 0)
					{ LeadStaffID = int.Parse(oReader["LeadStaffID"].ToString()); }
					LeadStaffName = oReader["LeadStaffName"].ToString();
					// CreatedOn and LastChangedOn are not read here and stay at the year-1 date.
					oReader.Close();
					objCommand.Connection.Close();
					objCommand.Dispose();
					return true;
				}
				else
				{
					objCommand.Connection.Close();
					objCommand.Dispose();
					return false;
				}
			}
			catch(SqlException objException)
			{
				// Only SqlException is caught: it is shown in a message box and stored in
				// ErrorMsg. A parse failure, such as a FormatException from int.Parse, reaches the
				// caller.
				System.Windows.Forms.MessageBox.Show(objException.Message);
				ErrorMsg = objException.Message.ToString();
				objCommand.Dispose();
				return false;
			}
			finally{}
		}
		/// <summary>
		/// Inserts the current property values as a new row in one transaction and sets ID to the
		/// new key. Returns false with ErrorMsg set when a SqlException occurs.
		/// </summary>
		public bool InsertData()
		{
			try
			{
				SqlDataReader dr = null;
				// Closing an open connection first means the transaction always starts on a
				// freshly opened connection.
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				objTransaction = sqlConn.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = sqlConn;
				objCommand.CommandText = "INSERT INTO DefaultJob (CategoryID, Code, Description, ";
				objCommand.CommandText +="NominalID, VATID, VATCode, VATRate, WIPDiscID, CostCentreID, ";
				objCommand.CommandText +="OfficeID, PartnerID, DeptID, ManagerID, LeadStaffID, ";
				objCommand.CommandText +="CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				objCommand.CommandText +="VALUES (@CategoryID, @Code, @Description, @NominalID, ";
				objCommand.CommandText +="@VATID, @VATCode, @VATRate, @WIPDiscID, @CostCentreID, ";
				objCommand.CommandText +="@OfficeID, @PartnerID, @DeptID, @ManagerID, @LeadStaffID, ";
				objCommand.CommandText +="@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";
				// The batch ends by selecting @@IDENTITY, so the new row's key comes back as a
				// one-row result. That is why ExecuteReader is used here.
				objCommand.CommandText +="SELECT @@IDENTITY AS ID";
				AddIntParameter(objCommand, "@CategoryID", CategoryID);
				AddCharParameter(objCommand, "@Code", Code);
				AddCharParameter(objCommand, "@Description", Name);
				AddIntParameter(objCommand, "@NominalID", NominalID);
				AddIntParameter(objCommand, "@VATID", VATID);
				AddCharParameter(objCommand, "@VATCode", VATCode);
				AddDblParameter(objCommand, "@VATRate", VATRate);
				AddIntParameter(objCommand, "@WIPDiscID", WIPDiscID);
				AddIntParameter(objCommand, "@CostCentreID", CostCentreID);
				AddIntParameter(objCommand, "@OfficeID", OfficeID);
				AddIntParameter(objCommand, "@PartnerID", PartnerID);
				AddIntParameter(objCommand, "@DeptID", DeptID);
				AddIntParameter(objCommand, "@ManagerID", ManagerID);
				AddIntParameter(objCommand, "@LeadStaffID", LeadStaffID);
				// UserID is recorded as both the creator and the last changer.
				AddIntParameter(objCommand, "@CreatedBy", UserID);
				// Dates left at year 1 are written as NULL by AddDateParameter.
				AddDateParameter(objCommand, "@CreatedOn", CreatedOn);
				AddIntParameter(objCommand, "@LastChangedBy", UserID);
				AddDateParameter(objCommand, "@LastChangedOn", LastChangedOn);
				dr = objCommand.ExecuteReader();
				// If no row comes back, ID keeps its previous value.
				if (dr.Read()) ID = Convert.ToInt32(dr["ID"]);
				dr.Close();
				objTransaction.Commit();
				sqlConn.Close();
				objCommand.Dispose();
				objTransaction.Dispose();
				return true;
			}
			catch(SqlException objException)
			{
				ErrorMsg = objException.Message.ToString();
				// After Commit or Rollback the transaction's Connection becomes null, so this
				// check skips the rollback for a transaction that has already completed.
				if(objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				sqlConn.Close();
				if(objCommand != null) objCommand.Dispose();
				if(objTransaction != null) objTransaction.Dispose();
				return false;
			}
			finally{}
		}
		/// <summary>
		/// Writes the properties over the row whose ID equals the ID property, in one transaction;
		/// CreatedBy and CreatedOn keep their stored values. True means no SqlException occurred.
		/// The affected-row count is not checked, so an ID that matches no row still returns true.
		/// </summary>
		public bool UpdateData()
		{
			try
			{
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				objTransaction = sqlConn.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = sqlConn;
				objCommand.CommandText = "UPDATE DefaultJob Set CategoryID = @CategoryID, Code = @Code, ";
				objCommand.CommandText +="Description = @Description, NominalID = @NominalID, ";
				objCommand.CommandText +="VATID = @VATID, VATCode = @VATCode, VATRAte = @VATRate, ";
				objCommand.CommandText +="WIPDiscID = @WIPDiscID, CostCentreID = @CostCentreID, ";
				objCommand.CommandText +="OfficeID = @OfficeID, PartnerID = @PartnerID, DeptID = @DeptID, ";
				objCommand.CommandText +="ManagerID = @ManagerID, LeadStaffID = @LeadStaffID, ";
				objCommand.CommandText +="LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				objCommand.CommandText +="Where ID = @ID";
				// Parameters are matched by name, so adding @ID first does not need to follow
				// their order in the SQL.
				AddIntParameter(objCommand, "@ID", ID);
				AddIntParameter(objCommand, "@CategoryID", CategoryID);
				AddCharParameter(objCommand, "@Code", Code);
				AddCharParameter(objCommand, "@Description", Name);
				AddIntParameter(objCommand, "@NominalID", NominalID);
				AddIntParameter(objCommand, "@VATID", VATID);
				AddCharParameter(objCommand, "@VATCode", VATCode);
				AddDblParameter(objCommand, "@VATRate", VATRate);
				AddIntParameter(objCommand, "@WIPDiscID", WIPDiscID);
				AddIntParameter(objCommand, "@CostCentreID", CostCentreID);
				AddIntParameter(objCommand, "@OfficeID", OfficeID);
				AddIntParameter(objCommand, "@PartnerID", PartnerID);
				AddIntParameter(objCommand, "@DeptID", DeptID);
				AddIntParameter(objCommand, "@ManagerID", ManagerID);
				AddIntParameter(objCommand, "@LeadStaffID", LeadStaffID);
				AddIntParameter(objCommand, "@LastChangedBy", UserID);
				AddDateParameter(objCommand, "@LastChangedOn", LastChangedOn);
				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				sqlConn.Close();
				objCommand.Dispose();
				objTransaction.Dispose();
				return true;
			}
			catch(SqlException objException)
			{
				ErrorMsg = objException.Message.ToString();
				if(objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				sqlConn.Close();
				if(objCommand != null) objCommand.Dispose();
				if(objTransaction != null) objTransaction.Dispose();
				return false;
			}
			finally{}
		}
		/// <summary>
		/// Deletes by the given intJobID, not by the ID property. Every exception type is caught
		/// here, and its full text, not just the message, goes to ErrorMsg.
		/// </summary>
		public bool DeleteData(int intJobID)
		{
			try
			{
				if(sqlConn.State == ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				objTransaction = sqlConn.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = sqlConn;
				objCommand.CommandText = "DELETE FROM DefaultJob WHERE ID = @ID";
				AddIntParameter(objCommand, "@ID", intJobID);
				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				sqlConn.Close();
				objCommand.Dispose();
				objTransaction.Dispose();
				return true;
			}
			catch(Exception objException)
			{
				strErrMsg = objException.ToString();
				if(objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				sqlConn.Close();
				if(objCommand != null) objCommand.Dispose();
				if(objTransaction != null) objTransaction.Dispose();
				return false;
			}
		}
		/// <summary>
		/// Returns the Description of the row with iJobID, or "" when none matches. There is no try
		/// block, so database errors reach the caller, and SetLock catches them.
		/// </summary>
		private string GetJobName(int iJobID)
		{
			string strJobName = "";
			strSQL="SELECT Description from DefaultJob where ID = @ID";
			objCommand = new SqlCommand(strSQL, sqlConn);
			if(objCommand.Connection.State != ConnectionState.Closed)
			{ objCommand.Connection.Close(); }  
			objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objCommand.Parameters["@ID"].Value = iJobID;
			objCommand.Connection.Open();
			oReader = objCommand.ExecuteReader();
			while(oReader.Read())
			{
				strJobName = oReader["Description"].ToString();
			}
			oReader.Close();
			objCommand.Connection.Close();
			objCommand.Dispose();
			return strJobName;
		}
		/// <summary>
		/// Does two lookups: first the PartnerID stored on the given staff row, then that partner's
		/// own Staff row. For example, staff 7 with PartnerID 3 returns staff 3's code and name. A
		/// missing staff row or a NULL PartnerID leaves iStaffID at 0, and the second lookup then
		/// returns "" unless a Staff row has ID 0.
		/// </summary>
		public string GetPartnerCodeAndName(int intStaffID)
		{
			int iStaffID = 0;
			strSQL="SELECT PartnerID from Staff WHERE ID = @ID";
			objCommand = new SqlCommand(strSQL, sqlConn);
			if(objCommand.Connection.State != ConnectionState.Closed)
			{ objCommand.Connection.Close(); }  
			AddIntParameter(objCommand, "@ID", intStaffID);
			objCommand.Connection.Open();
			oReader = objCommand.ExecuteReader();
			while(oReader.Read())
			{ if(oReader["PartnerID"].ToString().Length > 0) iStaffID =  Convert.ToInt32(oReader["PartnerID"].ToString()); }
			oReader.Close();
			objCommand.Connection.Close();
			objCommand.Dispose();
			return GetStaffCodeAndName(iStaffID);
		}
		/// <summary>
		/// Returns the trimmed code, four spaces, then the trimmed name; for example, "P01 " and
		/// "Partner A" give "P01    Partner A". Returns "" when no row matches.
		/// </summary>
		private string GetStaffCodeAndName(int iStaffID)
		{
			string strStaffCodeAndName = "";
			string strStaffCode = "";
			string strStaffName = "";
			strSQL="SELECT S.Code, S.Name from Staff S where S.ID = @ID";
			objCommand = new SqlCommand(strSQL, sqlConn);
			if(objCommand.Connection.State != ConnectionState.Closed)
			{ objCommand.Connection.Close(); }  
			objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objCommand.Parameters["@ID"].Value = iStaffID;
			objCommand.Connection.Open();
			oReader = objCommand.ExecuteReader();
			while(oReader.Read())
			{
				strStaffCode = oReader["Code"].ToString();
				strStaffName = oReader["Name"].ToString();
				strStaffCodeAndName = strStaffCode.Trim() + "    " + strStaffName.Trim();
			}
			oReader.Close();
			objCommand.Connection.Close();
			objCommand.Dispose();
			return strStaffCodeAndName;
		}
		/// <summary>
		/// Returns true when another DefaultJob row already has this code. Pass iJobID 0 for a new
		/// record so every row counts, or the record's ID when editing so the row does not match
		/// itself. A SqlException also yields false with ErrorMsg set, so false alone does not
		/// prove the code is free.
		/// </summary>
		public bool IsDuplicateJobCode (string strJobCode, int iJobID)
		{
			bool blnRet=false;
			// This local strSQL hides the shared field, which this method leaves unchanged.
			string strSQL;
			SqlDataReader dr=null; 
			try
			{
				// Closed first because the command below reopens the connection, and opening an
				// already open SqlConnection throws.
				if (Connection.State== ConnectionState.Open)
				{
					Connection.Close();
				}
				strSQL = "SELECT COUNT(Code) AS CNT FROM DefaultJob WHERE Code = @JobCode ";
				if(iJobID>0) 
				{
					strSQL +=" AND ID " + "!=@JobID";
				}
				
				objCommand = new SqlCommand(strSQL, Connection);
				objCommand.Parameters.Add(new SqlParameter("@JobCode", SqlDbType.VarChar));
				objCommand.Parameters["@JobCode"].Value = strJobCode;
				if(iJobID>0) 
				{
					objCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
					objCommand.Parameters["@JobID"].Value = iJobID;
				}
				objCommand.Connection.Open();
				dr = objCommand.ExecuteReader();
				if(dr!=null)
				{
					if(dr.Read())
					{
						// COUNT always returns one row, so the result depends only on whether the
						// count is at least 1.
						if(Convert.ToInt32(dr["CNT"].ToString()) >= 1)
						{
							blnRet = true;
						}
					}
					dr.Close();
				}
				
				objCommand.Connection.Close();
				objCommand.Dispose();
				sqlConn.Close();
				return blnRet;
			}
			catch(SqlException objSQLException)
			{
				ErrorMsg =  objSQLException.Message;
				sqlConn.Close();
				objCommand.Dispose(); 
				return false;
			}
			finally
			{
			}
		}
		/// <summary>
		/// Runs the same check as IsDuplicateJobCode against the Description column, which holds
		/// Name. An iJobID of 0 counts every row, and a SqlException also returns false.
		/// </summary>
		public bool IsDuplicateJobName (string strJobName, int iJobID)
		{
			bool blnRet=false;
			string strSQL;
			SqlDataReader dr=null; 
			try
			{
				if (Connection.State== ConnectionState.Open)
				{
					Connection.Close();
				}
				// COUNT(Code) counts only rows whose Code is not NULL, so a matching description
				// on a row with a NULL Code is not counted.
				strSQL = "SELECT COUNT(Code) AS CNT FROM DefaultJob WHERE Description = @JobName ";
				if(iJobID>0) 
				{
					strSQL +=" AND ID " + "!=@JobID";
				}
				
				objCommand = new SqlCommand(strSQL, Connection);
				objCommand.Parameters.Add(new SqlParameter("@JobName", SqlDbType.VarChar));
				objCommand.Parameters["@JobName"].Value = strJobName;
				if(iJobID>0) 
				{
					objCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
					objCommand.Parameters["@JobID"].Value = iJobID;
				}
				objCommand.Connection.Open();
				dr = objCommand.ExecuteReader();
				if(dr!=null)
				{
					if(dr.Read())
					{
						if(Convert.ToInt32(dr["CNT"].ToString()) >= 1)
						{
							blnRet = true;
						}
					}
					dr.Close();
				}
				
				objCommand.Connection.Close();
				objCommand.Dispose();
				sqlConn.Close();
				return blnRet;
			}
			catch(SqlException objSQLException)
			{
				ErrorMsg =  objSQLException.Message;
				sqlConn.Close();
				objCommand.Dispose(); 
				return false;
			}
			finally
			{
			}
		}
	}
}
