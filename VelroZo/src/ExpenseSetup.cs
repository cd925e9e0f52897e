/*
 * Holds one ExpenseSetup record and reads and writes it through the SqlConnection the caller puts
 * in Connection. The caller sets the key and value properties, then calls InsertData, UpdateData,
 * DeleteData or FetchData; each opens the connection if it is closed, runs one parameterised
 * command and returns true or false, leaving exception text in ErrorMsg on failure. FetchData
 * copies the matched row back into the fields, with staff grade and WIP descriptions from left
 * joins. FetchExpenseGridData returns every row as a DataTable, or null on a SQL error. Each data
 * method shows the wait cursor while it works.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace VelroZo
{
	public class ExpenseData
	{
		public ExpenseData()
		{
		}
	}
	public class ExpenseSetup
	{
		/// <summary>
		/// Row key used in the WHERE clause by UpdateData, DeleteData and FetchData; InsertData
		/// does not send it.
		/// </summary>
		private int intExpenseID;
		private int intStaffGradeID;
		private int intWIPID;
		private double dblControlAmount;
		private string strExpenseAction;
		/// <summary>
		/// This and strWIP are filled only by FetchData from the joined tables; InsertData and
		/// UpdateData never write them.
		/// </summary>
		private string strStaff;
		private string strWIP;
		/// <summary>
		/// Written as CreatedBy on insert and as LastChangedBy on update.
		/// </summary>
		private int intUserID;
		/// <summary>
		/// Set only on failure and never cleared on success, so it can still hold a message from an
		/// earlier call.
		/// </summary>
		private string strErrMsg;
		private SqlConnection sqlConn;
		/// <summary>
		/// Shared by the data methods; each assigns a fresh command here, so its catch block
		/// disposes the one it created.
		/// </summary>
		private SqlCommand  sqlComm;
		public ExpenseSetup()
		{
		}
		public int ExpenseID
		{
			get
			{
				return(intExpenseID);
			}
			set
			{
				intExpenseID = value;
			}
		}
		public int StaffGradeID
		{
			get
			{
				return(intStaffGradeID);
			}
			set
			{
				intStaffGradeID = value;
			}
		}
		public int WIPID
		{
			get
			{
				return(intWIPID);
			}
			set
			{
				intWIPID = value;
			}
		}
		public double ControlAmount
		{
			get
			{
				return(dblControlAmount);
			}
			set
			{
				dblControlAmount = value;
			}
		}
		public string ExpenseAction
		{
			get
			{
				return(strExpenseAction);
			}
			set
			{
				strExpenseAction = value;
			}
		}
		public string StaffDescription
		{
			get
			{
				return(strStaff);
			}
			set
			{
				strStaff = value;
			}
		}
		public string WIPDescription
		{
			get
			{
				return(strWIP);
			}
			set
			{
				strWIP = value;
			}
		}
		public int UserID
		{
			get
			{
				return(intUserID);
			}
			set
			{
				intUserID = value;
			}
		}
		public string ErrorMsg
		{
			get
			{
				return(strErrMsg);
			}
			set
			{
				strErrMsg = value;
			}
		}
		public SqlConnection  Connection
		{
			get
			{
				return(sqlConn);
			}
			set
			{
				sqlConn = value;
			}
		}
		private bool Validate()
		{
			return(true);
		}
		public bool InsertData()
		{
			// Switched back to Cursors.Default on both the success and the catch path.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// The connection is opened only when closed and is closed again after the command,
				// so callers get it back closed.
				if(sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				string strSQL="";
				strSQL+="INSERT INTO ExpenseSetup (StaffGradeID, WIPID, ";
				strSQL+="ControlAmount, ExpenseAction, CreatedBy, CreatedOn) ";
				strSQL+="Values(@StaffGradeID, @WIPID, @ControlAmount, @ExpenseAction, ";
				strSQL+=" @CreatedBy, @CreatedOn) ";

				sqlComm.CommandText = strSQL;

				sqlComm.Parameters.Add(new SqlParameter("@StaffGradeID", SqlDbType.Int));
				sqlComm.Parameters["@StaffGradeID"].Value = intStaffGradeID;
				sqlComm.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
				sqlComm.Parameters["@WIPID"].Value = intWIPID;
				// The double is sent through a Decimal parameter, so the value is converted on the
				// way to the server.
				sqlComm.Parameters.Add(new SqlParameter("@ControlAmount", SqlDbType.Decimal));
				sqlComm.Parameters["@ControlAmount"].Value = dblControlAmount;
				sqlComm.Parameters.Add(new SqlParameter("@ExpenseAction", SqlDbType.VarChar));
				sqlComm.Parameters["@ExpenseAction"].Value = strExpenseAction;
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				sqlComm.Parameters["@CreatedBy"].Value = intUserID;
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				// DateTime.Today has a midnight time part, so only the date of creation is
				// recorded.
				sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;

				sqlComm.ExecuteNonQuery();
				sqlComm.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return(true);

			}
			catch(Exception e)
			{
				// ToString keeps the exception type and stack trace, not just the message.
				strErrMsg = e.ToString();
				
				// Null only if no command has been created on this object yet.
				if(sqlComm != null)
				{
					sqlComm.Dispose();
				}
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return(false);
			}
		}
		/// <summary>
		/// Overwrites every listed column of the row whose ID equals ExpenseID; ExpenseID must be
		/// set before the call.
		/// </summary>
		public bool UpdateData()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if(this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}

				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;
				string strSQL="";
				strSQL+="UPDATE ExpenseSetup SET StaffGradeID = @StaffGradeID, WIPID = @WIPID, ";
				strSQL+="ControlAmount = @ControlAmount, ExpenseAction = @ExpenseAction, ";
				strSQL+="LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				strSQL+="WHERE ID = @ID ";

				sqlComm.CommandText = strSQL;

				sqlComm.Parameters.Add(new SqlParameter("@StaffGradeID", SqlDbType.Int));
				sqlComm.Parameters["@StaffGradeID"].Value = intStaffGradeID;
				sqlComm.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
				sqlComm.Parameters["@WIPID"].Value = intWIPID;
				sqlComm.Parameters.Add(new SqlParameter("@ControlAmount", SqlDbType.Decimal));
				sqlComm.Parameters["@ControlAmount"].Value = dblControlAmount;
				sqlComm.Parameters.Add(new SqlParameter("@ExpenseAction", SqlDbType.VarChar));
				sqlComm.Parameters["@ExpenseAction"].Value = strExpenseAction;
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
				// The integer user ID is passed through a VarChar parameter.
				sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Today;
				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = intExpenseID;


				sqlComm.ExecuteNonQuery();
				sqlComm.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return(true);

			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				
				if(sqlComm != null)
				{
					sqlComm.Dispose();
				}
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return(false);
			}
		}
		/// <summary>
		/// ExpenseID must be set first; on a match every value field is overwritten from the row,
		/// otherwise ErrorMsg becomes "No Record Found" and false is returned.
		/// </summary>
		public bool FetchData()
		{
			string strSQL;
			SqlDataReader dbRead = null;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				strSQL =  "Select Ex.ID, Ex.StaffGradeID, Ex.WIPID, Ex.ControlAmount, ";
				strSQL += "Ex.ExpenseAction, ";
				strSQL += "SG.Description StaffDescription,WIP.Description as WIPDescription ";
				strSQL += "From ExpenseSetup Ex ";
				strSQL += "LEFT OUTER JOIN StaffGrade SG ON Ex.StaffGradeID = SG.ID ";
				strSQL += "LEFT OUTER JOIN WIPAnalysis WIP ON Ex.WIPID = WIP.ID ";
				strSQL += "Where Ex.ID = @ID ";
				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = intExpenseID;

				sqlComm.CommandText = strSQL;
				if(this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				dbRead = sqlComm.ExecuteReader();
				// Only the first row is read; the filter is on ID.
				if (dbRead.Read())
				{
					intExpenseID = Convert.ToInt32(dbRead["ID"]);
					intStaffGradeID = Convert.ToInt32(dbRead["StaffGradeID"]);
					intWIPID = Convert.ToInt32(dbRead["WIPID"]);
					// When the left join finds no StaffGrade row the description is DBNull, and
					// Convert.ToString turns it into an empty string; the same holds for
					// WIPDescription.
					strStaff = Convert.ToString(dbRead["StaffDescription"]);
					strWIP = Convert.ToString(dbRead["WIPDescription"]);
					dblControlAmount = Convert.ToDouble(dbRead["ControlAmount"]);
					strExpenseAction = Convert.ToString(dbRead["ExpenseAction"]);
					
					dbRead.Close();
					sqlComm.Dispose();
					this.Connection.Close();
					Cursor.Current = Cursors.Default;
					return(true);
				}
				else
				{
					dbRead.Close();
					sqlComm.Dispose();
					this.Connection.Close();
					this.ErrorMsg = "No Record Found";
					Cursor.Current = Cursors.Default;
					return(false);
				}
			}
			catch(SqlException e)
			{
				ErrorMsg = e.ToString();
				sqlComm.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return(false);
			}
			finally
			{
				
			}
		}
		/// <summary>
		/// Returns all ExpenseSetup rows with no filter; the fields of this object are not touched.
		/// </summary>
		public DataTable FetchExpenseGridData()
		{
			string strSQL = "";
			Cursor.Current = Cursors.WaitCursor;
			DataTable dbTable = new DataTable();
			strSQL =  "Select Ex.ID, Ex.StaffGradeID, Ex.WIPID, Ex.ControlAmount, ";
			strSQL += "Ex.ExpenseAction, ";
			strSQL += "SG.Description as StaffDescription,WIP.Description as WIPDescription ";
			strSQL += "From ExpenseSetup Ex ";
			strSQL += "LEFT OUTER JOIN StaffGrade SG ON Ex.StaffGradeID = SG.ID ";
			strSQL += "LEFT OUTER JOIN WIPAnalysis WIP ON Ex.WIPID = WIP.ID ";
			SqlCommand dbCmd = new SqlCommand(strSQL, this.Connection);
			SqlDataReader dbRead = null;
			try
			{
				// SqlConnection.Open throws if the connection is already open, so an open
				// connection is closed first, which makes the Open below always start from closed.
				if(this.Connection.State == ConnectionState.Open)
				{
					this.Connection.Close();
				}
				this.Connection.Open();
				dbRead = dbCmd.ExecuteReader();
				// The columns are added after the query runs and in a different order from the
				// SELECT list; the object array below has to follow this column order, not the
				// query's.
				dbTable.Columns.Add("ID",System.Type.GetType("System.Int32"));
				dbTable.Columns.Add("StaffGradeID",System.Type.GetType("System.Int32"));
				dbTable.Columns.Add("WIPID",System.Type.GetType("System.Int32"));
				dbTable.Columns.Add("StaffDescription",System.Type.GetType("System.String"));
				dbTable.Columns.Add("WIPDescription",System.Type.GetType("System.String"));
				dbTable.Columns.Add("ControlAmount",System.Type.GetType("System.Double"));
				dbTable.Columns.Add("ExpenseAction",System.Type.GetType("System.String"));
				// With no rows the loop does not run and an empty table with these seven columns
				// is returned, not null.
				while (dbRead.Read())
				{
					// Values go in by position: ID, StaffGradeID, WIPID, StaffDescription,
					// WIPDescription, ControlAmount, ExpenseAction.
					dbTable.Rows.Add(new object[]{Convert.ToInt32(dbRead["ID"]), Convert.ToInt32(dbRead["StaffGradeID"]),
													 Convert.ToInt32(dbRead["WIPID"]), Convert.ToString(dbRead["StaffDescription"]),
													 Convert.ToString(dbRead["WIPDescription"]), Convert.ToDouble(dbRead["ControlAmount"]),
													 Convert.ToString(dbRead["ExpenseAction"])});
				}
			dbRead.Close();
			dbCmd.Dispose();
			Cursor.Current =Cursors.Default;
			return(dbTable);
			}
			catch (SqlException e)
			{
				Cursor.Current = Cursors.Default;
				// Only the message is kept here, unlike the full ToString stored by the other
				// methods.
				strErrMsg = e.Message;
				this.Connection.Close();
				// The reader is null if the exception came from Open or ExecuteReader.
				if(dbRead != null)
				{
					dbRead.Close();
				}
				dbCmd.Dispose();
				return(null);
			}
		}

		/// <summary>
		/// Deletes the row whose ID equals ExpenseID; the affected-row count from ExecuteNonQuery
		/// is ignored, so true is returned even when no row matched.
		/// </summary>
		public bool DeleteData()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				sqlComm = new SqlCommand();
				if(this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
				sqlComm.Connection = this.Connection;
				string strSQL = "DELETE FROM ExpenseSetup WHERE ID = @ID";
				
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = intExpenseID;
				sqlComm.ExecuteNonQuery();
				sqlComm.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return(true);

			}
			catch(SqlException e)
			{
				ErrorMsg = e.ToString();
				sqlComm.Dispose();
				this.Connection.Close();
				Cursor.Current = Cursors.Default;
				return(false);
			}
			finally
			{
				
			}
		}
		
	
	}
}
