/*
 * Reads and saves, for each logged-on staff member, which diary entry types appear in that
 * person's own diary and in other staff diaries, using the DiarySelections table. Callers set
 * Connection and LogonStaffID first. FetchData returns the stored rows as a three-column table.
 * FetchSelection condenses the rows into two quoted lists, read through LogonStaffDiarySelection
 * and OtherStaffDiarySelection. UpdateData replaces the stored rows in one transaction, and
 * failures are caught and recorded in ErrorMsg rather than thrown.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace VelroZo
{
	public class DiarySelections
	{
		#region Database and Dataset
		private SqlConnection objConnection;
		private string strSQL;
		private SqlCommand objCommand;
		private SqlTransaction objTransaction;
		#endregion

		/// <summary>
		/// Scopes every query. The fetch methods skip the database unless this is above zero, and
		/// UpdateData refuses only zero.
		/// </summary>
		private int intLogonStaffID;
		/// <summary>
		/// Working values for UpdateData; after an update they hold the last row written, which the
		/// matching properties then expose.
		/// </summary>
		private string strEntryTypeCode;
		private string strForLogonStaff;
		private string strForOtherStaff;

		/// <summary>
		/// Results of FetchSelection, each a comma-separated list of single-quoted entry type codes
		/// such as 'Task','Meeting'.
		/// </summary>
		private string strLogonStaffDiarySelection;
		private string strOtherStaffDiarySelection;


		/// <summary>
		/// Holds the full text of the last caught exception. Only InitDatabaseFields clears it, so
		/// a stale message can remain after a later success.
		/// </summary>
		private string strErrMsg;

		#region To Initialize the Class Level Parameters
		/// <summary>
		/// To Initialize all the class level parameters
		/// </summary>
		public void InitDatabaseFields()
		{
			intLogonStaffID = 0;
			strEntryTypeCode = "";
			strForLogonStaff = "";
			strForOtherStaff = "";

			strLogonStaffDiarySelection = "";
			strOtherStaffDiarySelection = "";

			strErrMsg = "";
		}
		#endregion


		#region To Set/Read the Database Properties
		public int LogonStaffID
		{
			get { return intLogonStaffID; }
			set { intLogonStaffID = value; }
		}

		public string EntryTypeCode
		{
			get { return strEntryTypeCode; }
			set { strEntryTypeCode = value; }
		}

		public string ForLogonStaff
		{
			get { return strForLogonStaff; }
			set { strForLogonStaff = value; }
		}

		public string ForOtherStaff
		{
			get { return strForOtherStaff; }
			set { strForOtherStaff = value; }
		}

		public string LogonStaffDiarySelection
		{
			get { return strLogonStaffDiarySelection; }		// Read Only property
		}

		public string OtherStaffDiarySelection
		{
			get { return strOtherStaffDiarySelection; }		// Read Only property
		}

		public string ErrorMsg
		{
			get{ return strErrMsg; }						// Read Only property
		}
		#endregion


		#region Class Constructor and Destructor
		public DiarySelections()
		{
			objTransaction = null;
			InitDatabaseFields();
		}
		#endregion


		#region Database and DataSet Registration
		///<summary>
		///Registring the Database properties
		///</summary>
		public SqlConnection Connection
		{
			get { return objConnection; }
			set { objConnection = value; }
		}
		#endregion


		/// <summary>
		/// Adds a VarChar parameter and sends an empty string in place of null.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if(strValue == null)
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
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}

		#region Fetch Functions
		public DataTable FetchData()
		{
			DataTable dtbl = new DataTable();

			// A staff ID of zero or less skips the query and yields an empty table with the same
			// three string columns, so callers get one shape either way.
			if(intLogonStaffID > 0)
			{
				try
				{
					strSQL = "Select EntryTypeCode, ForLogonStaff, ForOtherStaff"
						+ " From DiarySelections Where LogonStaffID = " + intLogonStaffID.ToString();

					// Fill opens a closed connection itself and closes it again, so closing first
					// leaves it closed after the read.
					if(objConnection.State != ConnectionState.Closed)
						objConnection.Close();

					SqlDataAdapter objAdapter = new SqlDataAdapter();
					objAdapter.SelectCommand = new SqlCommand(strSQL, objConnection);
					objAdapter.Fill(dtbl);
					objAdapter.Dispose();
				}
				catch(Exception e)
				{
					// Rows or columns that were partly filled are dropped and the empty
					// three-column shape is rebuilt.
					strErrMsg = e.ToString();
					dtbl.Rows.Clear();
					dtbl.Columns.Clear();
					dtbl.Columns.Add("EntryTypeCode", System.Type.GetType("System.String"));
					dtbl.Columns.Add("ForLogonStaff", System.Type.GetType("System.String"));
					dtbl.Columns.Add("ForOtherStaff", System.Type.GetType("System.String"));
				}
			}
			else
			{
				dtbl.Columns.Add("EntryTypeCode", System.Type.GetType("System.String"));
				dtbl.Columns.Add("ForLogonStaff", System.Type.GetType("System.String"));
				dtbl.Columns.Add("ForOtherStaff", System.Type.GetType("System.String"));
			}

			return dtbl;
		}

		public void FetchSelection(string strRegistrationType)
		{
			string strEntryType = "";

			if(intLogonStaffID > 0)
			{
				DataTable dtbl = new DataTable();

				try
				{
					strSQL = "Select EntryTypeCode, ForLogonStaff, ForOtherStaff"
						+ " From DiarySelections Where LogonStaffID = " + intLogonStaffID.ToString();

					if(objConnection.State != ConnectionState.Closed)
						objConnection.Close();

					SqlDataAdapter objAdapter = new SqlDataAdapter();
					objAdapter.SelectCommand = new SqlCommand(strSQL, objConnection);
					objAdapter.Fill(dtbl);
					objAdapter.Dispose();
				}
				catch(Exception e)
				{
					strErrMsg = e.ToString();
				}

				// The lists are reset only here, so a non-positive staff ID leaves their earlier
				// values in place.
				strLogonStaffDiarySelection = "";
				strOtherStaffDiarySelection = "";
				// With no stored rows, including after a failed read, both views show every entry
				// type. Registration type "Architects" gets 'Project Plan' and any other value
				// gets 'Job Plan'.
				if(dtbl.Rows.Count < 1)
				{
					if(strRegistrationType == "Architects")
					{
						strLogonStaffDiarySelection = "'Task','Event','Meeting','Holiday','TOIL','SLeave','ELeave'"
							+ ",'UDLeave1','UDLeave2','UDLeave3','UDLeave4','UDLeave5','Deadlines','Project Plan','Workflow'";
						strOtherStaffDiarySelection = "'Task','Event','Meeting','Holiday','TOIL','SLeave','ELeave'"
							+ ",'UDLeave1','UDLeave2','UDLeave3','UDLeave4','UDLeave5','Deadlines','Project Plan','Workflow'";
					}
					else
					{
						strLogonStaffDiarySelection = "'Task','Event','Meeting','Holiday','TOIL','SLeave','ELeave'"
							+ ",'UDLeave1','UDLeave2','UDLeave3','UDLeave4','UDLeave5','Deadlines','Job Plan','Workflow'";
						strOtherStaffDiarySelection = "'Task','Event','Meeting','Holiday','TOIL','SLeave','ELeave'"
							+ ",'UDLeave1','UDLeave2','UDLeave3','UDLeave4','UDLeave5','Deadlines','Job Plan','Workflow'";
					}
				}
				else
				{
					// Example: rows Task (Yes, No) and Meeting (Yes, Yes) build
					// "'Task','Meeting'," and "'Meeting',", and the trailing comma is then cut. If
					// no row says Yes, the list stays empty.
					foreach(DataRow drow in dtbl.Select("ForLogonStaff = 'Yes'"))
					{
						strEntryType = drow["EntryTypeCode"].ToString().Trim();
						strLogonStaffDiarySelection = strLogonStaffDiarySelection + "'" + strEntryType + "',";
					}
				
					foreach(DataRow drow in dtbl.Select("ForOtherStaff = 'Yes'"))
					{
						strEntryType = drow["EntryTypeCode"].ToString().Trim();
						strOtherStaffDiarySelection = strOtherStaffDiarySelection + "'" + strEntryType + "',";
					}
					if(strLogonStaffDiarySelection.Length > 0)
						strLogonStaffDiarySelection = strLogonStaffDiarySelection.Substring(0, strLogonStaffDiarySelection.Length - 1);

					if(strOtherStaffDiarySelection.Length > 0)
						strOtherStaffDiarySelection = strOtherStaffDiarySelection.Substring(0, strOtherStaffDiarySelection.Length - 1);
				}
			}
		}
		#endregion


		#region To Update the Information
		public bool UpdateData(DataTable dtblSelections)
		{
			if(dtblSelections == null)
				return false;

			if(dtblSelections.Rows.Count == 0)
				return false;

			// Null or empty input and a zero staff ID return false before the connection is
			// touched.
			if(intLogonStaffID == 0)
				return false;

			try
			{
				// The connection stays open after this method returns; the fetch methods close it
				// again before reading.
				if(objConnection.State == ConnectionState.Open)
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				objCommand.Parameters.Clear();
				// The delete and the inserts share one transaction, so a failure on any row rolls
				// back to the previous selections.
				objCommand.CommandText = "Delete from DiarySelections Where LogonStaffID = " + intLogonStaffID.ToString();
				objCommand.ExecuteNonQuery();

				strSQL = "Insert into DiarySelections (LogonStaffID, EntryTypeCode, ForLogonStaff, ForOtherStaff) " +
					" VALUES (@LogonStaffID, @EntryTypeCode, @ForLogonStaff, @ForOtherStaff) ";
			
				foreach(DataRow drow in dtblSelections.Rows)
				{
					strEntryTypeCode = drow["EntryTypeCode"].ToString().Trim();
					strForLogonStaff = drow["ForLogonStaff"].ToString().Trim();
					strForOtherStaff = drow["ForOtherStaff"].ToString().Trim();

					// Blank codes are skipped. If every row is blank, the delete still commits,
					// and FetchSelection then falls back to the default lists.
					if(strEntryTypeCode.Length == 0)
						continue;

					// Any flag other than exactly "Yes", for example "yes" or empty, is stored as
					// "No".
					if(strForLogonStaff != "Yes")
						strForLogonStaff = "No";
					if(strForOtherStaff != "Yes")
						strForOtherStaff = "No";

					// The command is reused for each row, so its parameters are cleared before
					// each insert to avoid duplicate names.
					objCommand.Parameters.Clear();
					objCommand.CommandText = strSQL;
					AddIntParameter(objCommand, "@LogonStaffID", intLogonStaffID);
					AddCharParameter(objCommand, "@EntryTypeCode", strEntryTypeCode);
					AddCharParameter(objCommand, "@ForLogonStaff", strForLogonStaff);
					AddCharParameter(objCommand, "@ForOtherStaff", strForOtherStaff);
					objCommand.ExecuteNonQuery();
				}

				objTransaction.Commit();
				objCommand.Dispose();

				return true;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString();
				// Rollback errors are swallowed so the original exception text stays in ErrorMsg.
				if(objTransaction != null)
				{
					try { objTransaction.Rollback(); }
					catch(Exception) { }
				}
				if(objCommand != null)
					objCommand.Dispose();
				return false;
			}
		}
		#endregion
	}
}
