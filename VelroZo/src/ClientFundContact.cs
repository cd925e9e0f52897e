/*
 * Holds the fields of one ClientFundContact row and moves them to and from SQL Server through
 * ADO.NET: it loads one row by ID, lists the rows for a client and fund pair, and inserts, updates
 * or deletes a row. A caller sets Connection and the field properties, then calls one data method.
 * Each method closes the connection if it is open, reopens it and closes it again before
 * returning. Insert, update and delete each run inside their own transaction. SQL errors come back
 * as a false result or an empty table, with the text in ErrorMsg.
 */
using System;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
	//	<summary>
	//	Business class for ClientFundContact Object (relates to ClientFundContact database table)
	//	</summary>	
	
	public class ClientFundContact
	{
		/// <summary>
		/// The reader, command and transaction fields are shared by every data method and replaced
		/// on each call, so one instance should run one operation at a time.
		/// </summary>
		private SqlDataReader oReader;
		/// <summary>
		/// Set from outside through Connection; the class opens and closes it but never creates or
		/// disposes it.
		/// </summary>
		private SqlConnection sqlConn;		
		private string strSQL ;	
		private SqlCommand sqlComm ;
		private SqlTransaction sqlTran ;
		/// <summary>
		/// No method clears this, so a message from an earlier failure is still here after a later
		/// call succeeds.
		/// </summary>
		private string strErrMsg ;
		
		private int intID ;
		private int intNameID ;
		private string strName ;
		private string strFileAs ;
		private string strPosition ;
		/// <summary>
		/// Year 1 is the empty value for both dates; AddDateParameter writes any date with year 1
		/// as NULL.
		/// </summary>
		private DateTime dtAppointed;
		private DateTime dtResigned;
		private int intFundID ;
		private int intClientID ;
		private int intAddrID1;
		private int intAddrID2;
		private int intAddrID3;
		private string strPhone1 ;
		private string strPhone2 ;
		private string strMobile1 ;
		private string strMobile2 ;
		private string strFax ;
		private string strEmail1 ;
		private string strEmail2 ;
		private string strWeb ;
		private string strOther1 ;
		private string strOther2 ;
		/// <summary>
		/// Written to CreatedBy and LastChangedBy on save; FetchData does not read it back.
		/// </summary>
		private int intUserID ;

		/// <summary>
		/// Resets every row field to 0, "" or 1/1/0001, the values the save helpers treat as empty.
		/// ErrorMsg and Connection are left as they are.
		/// </summary>
		public void InitDatabaseFields()
		{
			intID = 0;
			intNameID = 0;
			strName = "";
			strFileAs = "";
			strPosition = "";
			dtAppointed = new DateTime(1,1,1);
			dtResigned = new DateTime(1,1,1);
			intFundID = 0;
			intClientID = 0;
			intAddrID1 = 0;
			intAddrID2 = 0;
			intAddrID3 = 0;
			strPhone1 = "";
			strPhone2 = "";
			strMobile1 = "";
			strMobile2 = "";
			strFax = "";
			strEmail1 = "";
			strEmail2 = "";
			strWeb = "";
			strOther1 = "";
			strOther2 = "";
			intUserID = 0;
		}
		

	#region "Data Field Attributes"
		//data field attributes
		//--- public methods ---
		//	managed to receive user input - expandable if required		
		public int ID
		{
			get{ return this.intID;}
			set{ this.intID = value;}
		}		

		public int NameID
		{
			get{ return this.intNameID;}
			set{ this.intNameID = value;}
		}
		
		public string	Name
		{
			get{ return this.strName;}
			set{ this.strName = value;}
		}		

		public string	FileAs
		{
			get{ return this.strFileAs;}
			set{ this.strFileAs= value;}
		}		

		public string	Position
		{
			get{ return this.strPosition;}
			set{ this.strPosition = value;}
		}		

		public DateTime Appointed
		{
			get{ return this.dtAppointed;}
			set{ this.dtAppointed= value;}
		}		

		public DateTime Resigned
		{
			get{ return this.dtResigned;}
			set{ this.dtResigned= value;}
		}		

		public int FundID
		{
			get{ return this.intFundID;}
			set{ this.intFundID = value;}
		}		

		public int ClientID
		{
			get{ return this.intClientID;}
			set{ this.intClientID = value;}
		}		

		public int AddrID1
		{
			get{ return this.intAddrID1;}
			set{ this.intAddrID1 = value;}
		}		

		public int AddrID2
		{
			get{ return this.intAddrID2;}
			set{ this.intAddrID2 = value;}
		}		

		public int AddrID3
		{
			get{ return this.intAddrID3;}
			set{ this.intAddrID3 = value;}
		}		

		public string Phone1
		{
			get{ return this.strPhone1;}
			set{ this.strPhone1 = value;}
		}

		public string Phone2
		{
			get{ return this.strPhone2;}
			set{ this.strPhone2 = value;}
		}

		public string Mobile1
		{
			get{ return this.strMobile1;}
			set{ this.strMobile1 = value;}
		}

		public string Mobile2
		{
			get{ return this.strMobile2;}
			set{ this.strMobile2 = value;}
		}

		public string Fax
		{
			get{ return this.strFax;}
			set{ this.strFax = value;}
		}
		
		public string Email1
		{
			get{ return this.strEmail1;}
			set{ this.strEmail1 = value;}
		}

		public string Email2
		{
			get{ return this.strEmail2;}
			set{ this.strEmail2 = value;}
		}

		public string Web
		{
			get{ return this.strWeb;}
			set{ this.strWeb = value;}
		}

		public string Other1
		{
			get{ return this.strOther1;}
			set{ this.strOther1 = value;}
		}

		public string Other2
		{
			get{ return this.strOther2;}
			set{ this.strOther2 = value;}
		}
		
		public int UserID
		{
			get{ return this.intUserID;}
			set{ this.intUserID = value;}
		}		

		//error string when problem occurs in business object
		//	- for receive error information returned from business object
		public string ErrorMsg 
		{
			get { return this.strErrMsg; }
			set { this.strErrMsg = value; }
		}

		//connection property
		public SqlConnection Connection
		{
			get {return this.sqlConn;}
			set {this.sqlConn = value;}
		}

		#endregion
		
		#region "Constructor"
		//--- constructor ---
		public ClientFundContact()
		{
			sqlTran = null;
			InitDatabaseFields();
		}
		#endregion	

		#region "Utility functions"
		//--- common utility functions ---
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{		
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));			
			objCmd.Parameters[strParameterName].Value = (dtValue.Year>1? dtValue : Convert.DBNull);
			
		}
		
		/// <summary>
		/// The value must not be null because Trim is called on it; the NullReferenceException that
		/// would follow is not a SqlException, so the callers' catch blocks would not handle it.
		/// Example: "  Smith " is sent as "Smith", and "   " is sent as "".
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			strValue = strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
			objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : "");
		}
		
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = iValue;		
		}
		#endregion

		#region "Either user control function or utility function"
		
		//--- frequently used function ---
	
		public DataTable	FetchGridData()
		{			
			DataTable oData = new DataTable();

			SqlDataAdapter oAdapter = new SqlDataAdapter();
			
			strSQL = "SELECT * from ClientFundContact where ClientID=@ClientID and FundID=@FundID";									
		
			// The open happens outside the try, so a failure to connect reaches the caller as an
			// exception instead of going to ErrorMsg.
			if (sqlConn.State == ConnectionState.Open)
				sqlConn.Close();			
			sqlConn.Open();		
		
			oAdapter.SelectCommand = new SqlCommand(strSQL, sqlConn);
			oAdapter.SelectCommand.Parameters.Add(new SqlParameter("@ClientID",SqlDbType.Int));
			oAdapter.SelectCommand.Parameters["@ClientID"].Value = ClientID;
			oAdapter.SelectCommand.Parameters.Add(new SqlParameter("@FundID",SqlDbType.Int));
			oAdapter.SelectCommand.Parameters["@FundID"].Value = FundID;
			try
			{
				oAdapter.Fill(oData);
			}
			catch (SqlException Ex)
			{
				ErrorMsg = Ex.Message.ToString();			
			}
			finally
			{			
				sqlConn.Close();
				oAdapter.Dispose();
			}		
			return oData;
		}

		/// <summary>
		/// Loads the row whose ID matches the ID property into the fields. It returns true whether
		/// or not a row was found, and false only on a SqlException.
		/// </summary>
		public bool FetchData()
		{
			try
			{
				if(sqlConn.State == ConnectionState.Open)
					sqlConn.Close();
			
				sqlConn.Open() ;
			
				sqlComm = new SqlCommand();
				
				sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "SELECT * FROM ClientFundContact where ID=@ID";
				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = ID;

				oReader = sqlComm.ExecuteReader();

				// If no row matches, nothing is assigned and the fields keep their earlier values.
				if (oReader.Read())
				{
					Name = oReader["Name"].ToString();
					FileAs = oReader["FileAs"].ToString();
					Position = oReader["Position"].ToString();
					// DBNull.ToString() gives "", so a NULL date or ID column is skipped and the
					// property keeps its previous value instead of being reset.
					if (oReader["Appointed"].ToString().Length>0)
					{
						Appointed = Convert.ToDateTime(oReader["Appointed"].ToString());
					}
					if (oReader["Resigned"].ToString().Length>0)
					{
						Resigned = Convert.ToDateTime(oReader["Resigned"].ToString());
					}
					if(oReader["AddrID1"].ToString().Length > 0) AddrID1 = int.Parse(oReader["AddrID1"].ToString());
					if(oReader["AddrID2"].ToString().Length > 0) AddrID2 = int.Parse(oReader["AddrID2"].ToString());
					if(oReader["AddrID3"].ToString().Length > 0) AddrID3 = int.Parse(oReader["AddrID3"].ToString());
					if(oReader["FundID"].ToString().Length > 0) FundID = int.Parse(oReader["FundID"].ToString());
					if(oReader["ClientID"].ToString().Length > 0) ClientID = int.Parse(oReader["ClientID"].ToString());
					
					// NameID has no empty check: a NULL there makes int.Parse throw
					// FormatException, which the SqlException catch below does not handle.
					NameID = int.Parse(oReader["NameID"].ToString());
					Phone1 = oReader["Phone1"].ToString();
					Phone2 = oReader["Phone2"].ToString();
					Mobile1 = oReader["Mobile1"].ToString();
					Mobile2 = oReader["Mobile2"].ToString();
					Fax= oReader["Fax"].ToString();
					Email1= oReader["Email1"].ToString();
					Email2 = oReader["Email2"].ToString();
					Web = oReader["Web"].ToString();
					Other1 = oReader["Other1"].ToString();
					Other2 = oReader["Other2"].ToString();
				}

				oReader.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch(SqlException e)
			{
				ErrorMsg = e.Message.ToString();
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();
				return false;
			}
			finally
			{}
		}
				
		/// <summary>
		/// Adds a new row from the current fields inside a transaction and returns true after
		/// commit. The ID column is not in the insert list, and the ID property is not updated with
		/// the new row's key.
		/// </summary>
		public bool InsertData()
		{
			try
			{
				if(sqlConn.State == ConnectionState.Open)
					sqlConn.Close();

				sqlConn.Open() ;
			
				// The transaction is opened on the freshly opened connection, and the command must
				// be enlisted in it before it executes.
				sqlTran = sqlConn.BeginTransaction();							
			
				sqlComm = new SqlCommand();

				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				sqlComm.CommandText = "INSERT INTO ClientFundContact(NameID,Name,FileAs,Position,Appointed,Resigned,FundID,ClientID,AddrID1,AddrID2,AddrID3, Phone1,Phone2,Mobile1,Mobile2,Fax,Email1,Email2,Web,Other1,Other2, CreatedBy,CreatedOn,LastChangedBy,LastChangedOn) VALUES(@NameID,@Name,@FileAs,@Position,@Appointed,@Resigned,@FundID,@ClientID,@AddrID1,@AddrID2,@AddrID3, @Phone1,@Phone2,@Mobile1,@Mobile2,@Fax,@Email1,@Email2,@Web,@Other1,@Other2, @CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn) ";

				AddIntParameter(sqlComm, "@NameID", NameID);
				AddCharParameter(sqlComm, "@Name", Name);	
				AddCharParameter(sqlComm, "@FileAs", FileAs);
				AddCharParameter(sqlComm, "@Position", Position);	
				AddIntParameter(sqlComm, "@FundID", FundID);
				AddIntParameter(sqlComm, "@ClientID", ClientID);
				AddDateParameter(sqlComm, "@Appointed", Appointed);
				AddDateParameter(sqlComm, "@Resigned", Resigned);
				AddIntParameter(sqlComm, "@AddrID1", AddrID1);
				AddIntParameter(sqlComm, "@AddrID2", AddrID2);
				AddIntParameter(sqlComm, "@AddrID3", AddrID3);
				AddCharParameter(sqlComm, "@Phone1", Phone1);
				AddCharParameter(sqlComm, "@Phone2", Phone2);
				AddCharParameter(sqlComm, "@Mobile1", Mobile1);
				AddCharParameter(sqlComm, "@Mobile2", Mobile2);
				AddCharParameter(sqlComm, "@Fax", Fax);
				AddCharParameter(sqlComm, "@Email1", Email1);
				AddCharParameter(sqlComm, "@Email2", Email2);
				AddCharParameter(sqlComm, "@Web", Web);
				AddCharParameter(sqlComm, "@Other1", Other1);
				AddCharParameter(sqlComm, "@Other2", Other2);
				AddIntParameter(sqlComm, "@CreatedBy", UserID);	
				// CreatedOn and LastChangedOn come from two separate DateTime.Now calls, so they
				// may differ by a tiny amount.
				AddDateParameter(sqlComm, "@CreatedOn", DateTime.Now);
				AddIntParameter(sqlComm, "@LastChangedBy", UserID);	
				AddDateParameter(sqlComm, "@LastChangedOn", DateTime.Now);
	
				sqlComm.ExecuteNonQuery();

				sqlComm.Parameters.Clear();
				
				// The commit runs only after ExecuteNonQuery succeeds; a SQL error jumps to the
				// catch, which rolls back.
				sqlTran.Commit();

				sqlConn.Close();
				sqlComm.Dispose();
				sqlTran.Dispose();
                
				return true;
			}
			catch (SqlException e)
			{
				// A SqlTransaction's Connection becomes null once it is committed or rolled back,
				// so the guard below also skips a finished transaction left in the field by an
				// earlier call.
				ErrorMsg = e.Message ;
				// Rollback runs only while a transaction is still active. If Open fails first,
				// there is nothing to roll back.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if (sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
			finally
			{}			
		}
		
		/// <summary>
		/// Overwrites every column of the row whose ID matches the ID property with the current
		/// field values. Empty fields are written as 0, "" or NULL, so load the row with FetchData
		/// before changing it. It returns true even when no row matches.
		/// </summary>
		public bool UpdateData()
		{
			try
			{
				if(sqlConn.State == ConnectionState.Open)
					sqlConn.Close();

				sqlConn.Open();

				sqlTran = sqlConn.BeginTransaction();
				
				sqlComm = new SqlCommand();

				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "UPDATE ClientFundContact Set NameID=@NameID,Name=@Name,FileAs=@FileAs,Position=@Position,Appointed=@Appointed,Resigned=@Resigned,FundID=@FundID,ClientID=@ClientID,AddrID1=@AddrId1,AddrID2=@AddrID2,AddrID3=@AddrID3, Phone1=@Phone1,Phone2=@Phone2,Mobile1=@Mobile1,Mobile2=@Mobile2,Fax=@Fax,Email1=@Email1,Email2=@Email2,Web=@Web,Other1=@Other1,Other2=@Other2, LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn Where ID = @ID";

				// ID appears only in the WHERE clause and picks the row; it is never changed.
				AddIntParameter(sqlComm, "@ID", ID);
				AddIntParameter(sqlComm, "@NameID", NameID);
				AddCharParameter(sqlComm, "@Name", Name);	
				AddCharParameter(sqlComm, "@FileAs", FileAs);
				AddCharParameter(sqlComm, "@Position", Position);	
				AddIntParameter(sqlComm, "@FundID", FundID);
				AddIntParameter(sqlComm, "@ClientID", ClientID);
				AddDateParameter(sqlComm, "@Appointed", Appointed);
				AddDateParameter(sqlComm, "@Resigned", Resigned);
				AddIntParameter(sqlComm, "@AddrID1", AddrID1);
				AddIntParameter(sqlComm, "@AddrID2", AddrID2);
				AddIntParameter(sqlComm, "@AddrID3", AddrID3);
				AddCharParameter(sqlComm, "@Phone1", Phone1);
				AddCharParameter(sqlComm, "@Phone2", Phone2);
				AddCharParameter(sqlComm, "@Mobile1", Mobile1);
				AddCharParameter(sqlComm, "@Mobile2", Mobile2);
				AddCharParameter(sqlComm, "@Fax", Fax);
				AddCharParameter(sqlComm, "@Email1", Email1);
				AddCharParameter(sqlComm, "@Email2", Email2);
				AddCharParameter(sqlComm, "@Web", Web);
				AddCharParameter(sqlComm, "@Other1", Other1);
				AddCharParameter(sqlComm, "@Other2", Other2);
				AddIntParameter(sqlComm, "@CreatedBy", UserID);	
				AddDateParameter(sqlComm, "@CreatedOn", DateTime.Now);
				// Only LastChangedBy and LastChangedOn are stamped; the UPDATE text does not set
				// the creation columns, so they keep their stored values.
				AddIntParameter(sqlComm, "@LastChangedBy", UserID);	
				AddDateParameter(sqlComm, "@LastChangedOn", DateTime.Now);
		
				sqlComm.ExecuteNonQuery();

				sqlComm.Parameters.Clear();

				sqlTran.Commit();

				sqlConn.Close();

				sqlComm.Dispose();

				return true;

			}
			catch (SqlException e)
			{
				ErrorMsg = e.Message.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if (sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();	
				return false;			
			
			}
			finally
			{
			}

		}
		
		/// <summary>
		/// Deletes the row whose ID matches the ID property inside a transaction. It returns true
		/// even when no row matched.
		/// </summary>
		public bool DeleteClientFundContact()
		{
			try
			{
				if(sqlConn.State == ConnectionState.Open)
					sqlConn.Close();

				sqlConn.Open() ;

				sqlTran = sqlConn.BeginTransaction();				
			
				sqlComm = new SqlCommand();

				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;

				sqlComm.CommandText = "DELETE FROM ClientFundContact WHERE ID = @ID";
				AddIntParameter(sqlComm, "@ID", ID);	
				
				sqlComm.ExecuteNonQuery();

				sqlComm.Parameters.Clear();

				sqlTran.Commit();

				sqlConn.Close();

				sqlComm.Dispose();

				return true;

			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlConn.Close();
				if (sqlComm != null) sqlComm.Dispose();
				return false;
			}
		}
		
		#endregion
	}
}
