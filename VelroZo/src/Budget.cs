/*
 * Holds one budget header record as properties and reads and writes it in the BudgetHeader table,
 * with related BudgetDetails rows, through a SqlConnection the caller supplies in Connection. The
 * caller sets Connection and ID, and for writes also the record properties and UserID, before
 * calling a database method. Every database method first closes the shared connection if it is
 * open and then opens its own. SQL errors are caught, their text goes to ErrorMsg, and the method
 * returns false or an empty table. Mode changes how IsDuplicate counts matching descriptions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo //To make namespace refer to following compiled module
{
	public  class Budget
	{
		private SqlDataReader  oReader;
		private SqlConnection  sqlConn;
		private string  strSQL;
		private SqlCommand   sqlComm;
		/// <summary>
		/// Kept as a field across calls, so a transaction from an earlier call can still be held
		/// here when a later call fails before starting its own; the rollback guards check its
		/// Connection for that reason.
		/// </summary>
		private SqlTransaction  sqlTran; 
		private string strErrMsg;

		// private variables

		private int    intID;
		private string strDescription;		
		private string strMode;
		private string strBudgetType;
		private string strPeriod;
		private string strAnalysis;
		private string strBudgetBy;		
		private int intUserID;
		
		private DateTime dtCurrentYearDateFrom;
		private DateTime dtCurrentYearDateTo;
		private DateTime dtPreviousYearDateFrom;
        private DateTime dtPreviousYearDateTo;
        /// <summary>
        /// Nothing in the class assigns this field, so it holds default(DateTime), midnight on 1
        /// January of year 1, and InitDatabaseFields uses it as the empty date.
        /// </summary>
        DateTime dtNull;


		/// <summary>
		/// Resets every record field to 0, an empty string or dtNull. The connection, the command
		/// objects and ErrorMsg are left unchanged, so the same object can be reused for another
		/// record.
		/// </summary>
		public void InitDatabaseFields()
		{
			//initialize database fields
			int iNull=0;
			string sNull="";
			intID = iNull;
			strDescription =sNull;
			strBudgetType=sNull;
			strPeriod=sNull;
			strAnalysis=sNull;
			strBudgetBy=sNull;		
			intUserID=iNull;			
			strMode=sNull;
			dtCurrentYearDateFrom=dtNull;
			dtCurrentYearDateTo=dtNull;
			dtPreviousYearDateFrom=dtNull;
			dtPreviousYearDateTo=dtNull;
			
		}

		//CurrentYearDateFrom

		public DateTime CurrentYearDateFrom
		{
			get{return dtCurrentYearDateFrom;}
			set{dtCurrentYearDateFrom=value;}
		}
		//CurrentYearDateTo

		public DateTime CurrentYearDateTo
		{
			get{return dtCurrentYearDateTo;}
			set{dtCurrentYearDateTo=value;}
		}

		//PreviousYearDateFrom

		public DateTime PreviousYearDateFrom
		{
			get{return dtPreviousYearDateFrom;}
			set{dtPreviousYearDateFrom=value;}
		}
		//PreviousYearDateTo

		public DateTime PreviousYearDateTo
		{
			get{return dtPreviousYearDateTo;}
			set{dtPreviousYearDateTo=value;}
		}

		public int ID
		{
			get{return intID;}
			set{intID = value;}
		}

		//Description
		public string Description
		{
			get{return strDescription;}
			set{strDescription= value;}
		}
		//BudgetType
		public string BudgetType
		{
			get{return strBudgetType;}
			set{strBudgetType = value;}
		}
		//Period
		public string Period
		{
			get{return strPeriod;}
			set{strPeriod=value;}
		}
		//Analysis
		public string Analysis
		{
			get {return strAnalysis;}
			set {strAnalysis=value;}
		}		

		//BudgetBy
		public string BudgetBy
		{
			get{return strBudgetBy;}
			set{strBudgetBy=value;}
		}
		//UserID
		//To store UserID in CreatedBy and LastChangedBy fields
		public int UserID
		{
			// Written to CreatedBy on insert and to LastChangedBy on both insert and update.
			get{return intUserID;}
			set{intUserID=value;}
		}

		//Budget - View or Edit Mode
		public string Mode
		{
			// Only the exact, case-sensitive value "Edit" changes behaviour, in IsDuplicate.
			get{return strMode;}
			set{strMode=value;}
		}
		//Error Message
		//Error Message returned from database
		public string ErrorMsg
		{
			// No method clears this on success, so a message from an earlier failed call can still
			// be here after a later call succeeds.
			get { return strErrMsg; }
			set { strErrMsg = value; }
		}
		//Connection
		//SqlConnection object for sqlConn
		public SqlConnection Connection
		{
			// Must be set before any database method, because each one reads its State first.
			get { return sqlConn; }
			set { sqlConn = value; }
		}

		///End set and Get functions


		public Budget()
		{
			sqlTran = null;
			InitDatabaseFields();
		}
		/// <summary>
		/// AddCharParameter - To add Char parameters
		/// </summary>
		/// <param name="objCmd"></param>
		/// <param name="strParameterName"></param>
		/// <param name="strValue"></param>

		private void AddCharParameter(SqlCommand  objCmd, string strParameterName, string strValue)
		{
			strValue.Trim();
			// The parameter gets no Size, so the provider takes the length from the value that is
			// sent.
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Char));
			objCmd.Parameters[strParameterName].Value=(strValue.Length>0? strValue:"");
		}

		/// <summary>
		/// AddIntParameter - To add Int Parameters
		/// </summary>
		/// <param name="objCmd"></param>
		/// <param name="strParameterName"></param>
		/// <param name="iValue"></param>

		private void AddIntParameter(SqlCommand objCmd,string strParameterName,int iValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value=iValue;
		}
        /// <summary>
        /// AddDblParameter - To add float parameters
        /// </summary>
        /// <param name="objCmd"></param>
        /// <param name="strParameterName"></param>
        /// <param name="dblValue"></param>
		private void AddDblParameter(SqlCommand objCmd,string strParameterName,double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value=dblValue;
		}

		//fetch 

		public bool FetchData()
		{ 
			try
			{
				// Closing first means the call always starts from a fresh open, whatever an
				// earlier call left behind.
				if(sqlConn.State==ConnectionState.Open)sqlConn.Close();

				sqlConn.Open();
				sqlComm=new SqlCommand(); //to add parameters
				sqlComm.Connection=sqlConn;
                sqlComm.CommandText = "SELECT ID,Description,BudgetType,Period,Analysis,BudgetBy,CurrentYearDateFrom,CurrentYearDateTo,PreviousYearDateFrom,PreviousYearDateTo FROM BudgetHeader where ID=@ID";
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = ID;

				oReader=sqlComm.ExecuteReader();
				// When no row matches ID, the properties keep their current values and the method
				// still returns true.
				if(oReader.Read())
				{
					Description=oReader["Description"].ToString();
					BudgetType=oReader["BudgetType"].ToString();
					Period=oReader["Period"].ToString();
					Analysis=oReader["Analysis"].ToString();
					BudgetBy=oReader["BudgetBy"].ToString();
					// Convert.ToDateTime throws on a DBNull column, so each empty catch keeps the
					// property's previous value, for example dtNull after InitDatabaseFields.
					try
					{
						CurrentYearDateFrom = Convert.ToDateTime(oReader["CurrentYearDateFrom"]);
					}
					catch{}
					try
					{
						CurrentYearDateTo = Convert.ToDateTime(oReader["CurrentYearDateTo"]);
						}
					catch{}
					try
					{
						PreviousYearDateFrom = Convert.ToDateTime(oReader["PreviousYearDateFrom"]);
						}
					catch{}
					try
					{
						PreviousYearDateTo = Convert.ToDateTime(oReader["PreviousYearDateTo"]);
						}
					catch{}
				}
				oReader.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;

			}
			catch(SqlException Sql_Exc)
			{
				// Only SqlException is caught. Other exceptions reach the caller.
				ErrorMsg=Sql_Exc.Message.ToString();
				sqlConn.Close();
				if(sqlComm!=null)sqlComm.Dispose();
				return false;
			}
		}


		//Fetch data for DataGrid
		public DataTable FetchGridData()
		{
			DataTable objDataTable;			
			SqlDataAdapter objDataAdapter=new SqlDataAdapter();
			//Build your SQL query here

            strSQL = "SELECT ID,Description,BudgetType,Period,Analysis,BudgetBy,CurrentYearDateFrom,CurrentYearDateTo,PreviousYearDateFrom,PreviousYearDateTo ";
            strSQL += "FROM BudgetHeader ";

			//if not closed then close it
			if(sqlConn.State!=ConnectionState.Closed){sqlConn.Close();}

			//set the sql string and connection
			objDataAdapter.SelectCommand=new SqlCommand(strSQL,sqlConn);
			objDataTable=new DataTable();
			try
			{
				// Fill opens the closed connection itself and closes it again afterwards. The
				// finally block closes it again in case Fill fails.
				objDataAdapter.Fill(objDataTable);
			}
			catch(SqlException Sql_Exc)
			{
				// On error the empty table is still returned, so callers can tell failure from "no
				// rows" only through ErrorMsg.
				ErrorMsg=Sql_Exc.Message.ToString();
			}
			finally
			{
				sqlConn.Close();
				objDataAdapter.Dispose();
			}
			return objDataTable;
		}

		public bool InsertData()
		{
			try
			{

				if(sqlConn.State==ConnectionState.Open)sqlConn.Close();
				sqlConn.Open();
				// The insert runs inside this transaction, so a failed insert is rolled back in
				// the catch block.
				sqlTran=sqlConn.BeginTransaction();
				sqlComm=new SqlCommand();
				sqlComm.Transaction=sqlTran;
				sqlComm.Connection=sqlConn;
								
                sqlComm.CommandText = "INSERT INTO BudgetHeader (Description,BudgetType,Period,Analysis,BudgetBy,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,CurrentYearDateFrom,CurrentYearDateTo,PreviousYearDateFrom,PreviousYearDateTo) ";
				sqlComm.CommandText += "VALUES (@Description,@BudgetType,@Period,@Analysis,@BudgetBy,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn,@CurrentYearDateFrom,@CurrentYearDateTo,@PreviousYearDateFrom,@PreviousYearDateTo) ";

                AddCharParameter(sqlComm, "@Description", Description);
                AddCharParameter(sqlComm, "@BudgetType", BudgetType);
                AddCharParameter(sqlComm, "@Period", Period);
                AddCharParameter(sqlComm, "@Analysis", Analysis);
                AddCharParameter(sqlComm, "@BudgetBy", BudgetBy);			
				
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn",SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));

				sqlComm.Parameters["@CreatedBy"].Value=UserID;
				// DateTime.Now is read twice, so CreatedOn and LastChangedOn can differ by a few
				// ticks.
				sqlComm.Parameters["@CreatedOn"].Value=DateTime.Now;
				sqlComm.Parameters["@LastChangedBy"].Value=UserID;
				sqlComm.Parameters["@LastChangedOn"].Value=DateTime.Now;
				
				// AddWithValue infers the SQL type from each DateTime. The four dates are sent as
				// set, including dtNull if they were never assigned.
				sqlComm.Parameters.AddWithValue("@CurrentYearDateFrom", dtCurrentYearDateFrom);				
				sqlComm.Parameters.AddWithValue("@CurrentYearDateTo", dtCurrentYearDateTo);
				sqlComm.Parameters.AddWithValue("@PreviousYearDateFrom", dtPreviousYearDateFrom);				
				sqlComm.Parameters.AddWithValue("@PreviousYearDateTo", dtPreviousYearDateTo);
							
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				

				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();
				sqlTran.Dispose();
				return true;
			}
			catch(SqlException Sql_Exc)
			{
				ErrorMsg=Sql_Exc.Message;
				// A transaction's Connection becomes null once it is committed or rolled back, so
				// this skips a rollback on a transaction that is already finished.
				if(sqlTran!=null && sqlTran.Connection!=null)sqlTran.Rollback();
				if(sqlComm!=null)sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
		}

		public bool UpdateData()
		{
			try
			{
				if(sqlConn.State==ConnectionState.Open)sqlConn.Close();
				sqlConn.Open();
				sqlTran=sqlConn.BeginTransaction();
				sqlComm=new SqlCommand();
				sqlComm.Transaction=sqlTran;
				sqlComm.Connection=sqlConn;

					sqlComm.CommandText = "UPDATE BudgetHeader Set Description=@Description,BudgetType=@BudgetType,Period=@Period,Analysis=@Analysis,BudgetBy=@BudgetBy,";
					// CreatedBy and CreatedOn are not in the SET list, so the creation details
					// stay as the insert wrote them.
					sqlComm.CommandText += "LastChangedBy =@LastChangedBy,LastChangedOn=@LastChangedOn ";
					sqlComm.CommandText += " ,CurrentYearDateFrom=@CurrentYearDateFrom,CurrentYearDateTo=@CurrentYearDateTo,PreviousYearDateFrom=@PreviousYearDateFrom,PreviousYearDateTo=@PreviousYearDateTo ";
					sqlComm.CommandText += "Where ID = @ID";
				AddIntParameter(sqlComm, "@ID", ID);
				AddCharParameter(sqlComm, "@Description", Description);
                AddCharParameter(sqlComm, "@BudgetType", BudgetType);
                AddCharParameter(sqlComm, "@Period", Period);
                AddCharParameter(sqlComm, "@Analysis", Analysis);
                AddCharParameter(sqlComm, "@BudgetBy", BudgetBy);					
				
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));

				sqlComm.Parameters["@LastChangedBy"].Value=UserID;
				sqlComm.Parameters["@LastChangedOn"].Value=DateTime.Now;
				
				sqlComm.Parameters.AddWithValue("@CurrentYearDateFrom", dtCurrentYearDateFrom);
				sqlComm.Parameters.AddWithValue("@CurrentYearDateTo", dtCurrentYearDateTo);
				sqlComm.Parameters.AddWithValue("@PreviousYearDateFrom", dtPreviousYearDateFrom);
				sqlComm.Parameters.AddWithValue("@PreviousYearDateTo", dtPreviousYearDateTo);
				
				// The affected-row count is not checked, so an ID with no row still returns true.
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;

			}
			catch(SqlException Sql_Exc)
			{
				ErrorMsg=Sql_Exc.Message.ToString();
				if(sqlTran!=null && sqlTran.Connection!=null)sqlTran.Rollback();
				if(sqlComm!=null)sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
		}


		public bool DeleteBudget()
		{
			try
			{
				if(sqlConn.State==ConnectionState.Open)sqlConn.Close();
				sqlConn.Open();
				sqlTran=sqlConn.BeginTransaction();
				sqlComm=new SqlCommand();
				sqlComm.Transaction=sqlTran;
				sqlComm.Connection=sqlConn;

				//Delete from Budget Header
				sqlComm.CommandText="DELETE FROM BudgetHeader WHERE ID = @ID";
				AddIntParameter(sqlComm,"@ID",ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				//Delete Transactions
				sqlComm.CommandText="DELETE FROM budgetdetails WHERE BudgetID = @ID";
				// The command is reused, so Clear and then re-adding @ID is needed; adding @ID a
				// second time without Clear would give a duplicate parameter.
				AddIntParameter(sqlComm,"@ID",ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// Both deletes commit together, so the header and its detail rows are removed as
				// one unit or not at all.
				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch(Exception Exc)
			{
				// Any exception is caught here. ErrorMsg gets the full ToString text, with the
				// stack trace, not only the message.
				strErrMsg=Exc.ToString();
				if(sqlTran!=null && sqlTran.Connection!=null)sqlTran.Rollback();
				sqlConn.Close();
				if(sqlComm!=null)sqlComm.Dispose();
				return false;
			}
		}


		/// <summary>
		/// //To check whether the Description already exists
		/// </summary>
		public bool IsDuplicate()
		{
			if(sqlConn.State!=ConnectionState.Closed){sqlConn.Close();}

			string sqlSelect="";
			// In Edit mode the record's own ID is excluded, so saving an unchanged description
			// does not count as a duplicate of itself.
			if(strMode=="Edit")
			{
				sqlSelect="Select Count(*) as Cnt from BudgetHeader where Description=@Description and ID<>@ID";
			}
			else
			{
                sqlSelect = "Select Count(*) as Cnt from BudgetHeader where Description=@Description ";
			}
			SqlCommand sqlComd=new SqlCommand();
			sqlComd.CommandText=sqlSelect;
			sqlComd.Connection =sqlConn;				
			AddCharParameter(sqlComd,"@Description",Description);
			// @ID is added in both modes, although the non-Edit query does not use it.
			AddIntParameter(sqlComd,"@ID",ID);

			try
			{
				sqlComd.Connection.Open();					
				SqlDataReader objdreader=null;
				objdreader=sqlComd.ExecuteReader();
				if(objdreader!=null)
				{
					while(objdreader.Read())
					{
						// The alias is Cnt, but the reader's indexer falls back to a
						// case-insensitive match, so "CNT" finds it. COUNT(*) gives one row, so
						// the first row decides: a count of 1 or more gives true, and 0 gives
						// false.
						return Convert.ToInt32(objdreader["CNT"].ToString())>=1 ;
					}
					objdreader.Close();
					return true;
				}				
			}
			catch(SqlException Sql_Exc)
			{
				// Puts the wait cursor back to the default, since the result is returned early on
				// a SQL error.
				Cursor.Current=Cursors.Default;
				ErrorMsg = Sql_Exc.Message;
				sqlComd.Dispose();
				// A SQL error returns false, the same as "no duplicate", so callers need ErrorMsg
				// to tell the two apart.
				return false;
			}
			finally
			{
				sqlComd.Dispose();
			}
			
			// Reached only when ExecuteReader gives null.
			return false;
		}
		

		public bool IsTransactionExists()
		{
			if(sqlConn.State!=ConnectionState.Closed){sqlConn.Close();}
			bool blnValue=false;
			string sqlSelect="";			
			sqlSelect="Select Count(*) as Cnt from BudgetDetails where BudgetID=@ID ";
			SqlCommand sqlComd=new SqlCommand();
			sqlComd.CommandText=sqlSelect;
			sqlComd.Connection =sqlConn;				
			AddIntParameter(sqlComd,"@ID",ID);
			
			try
			{
				sqlComd.Connection.Open();					
				SqlDataReader objdreader=null;
				objdreader=sqlComd.ExecuteReader();
				if(objdreader!=null)
				{
					while(objdreader.Read())
					{
						// Loops over the single COUNT row. For example, 3 detail rows give Cnt 3
						// and true, and 0 rows leave blnValue false.
						blnValue=Convert.ToInt32(objdreader["CNT"].ToString())>=1 ;
					}
					objdreader.Close();					
				}				
			}
			catch(SqlException Sql_Exc)
			{
				Cursor.Current=Cursors.Default;
				ErrorMsg = Sql_Exc.Message;
				sqlComd.Dispose();	
				return false;
			}
			finally
			{
				// Closes the connection both after success and after a SQL error.
				if(sqlConn.State!=ConnectionState.Closed){sqlConn.Close();}
				sqlComd.Dispose();	
			}
			return blnValue;
		}		
	}
}
