/*
 * Starts separate desktop programs for a client, checks the logged-on staff member's recent weekly
 * timesheets, and provides small SQL Server lookups for the rest of the application. Before
 * launching, the launchers confirm in the database that the client has accounting or tax years.
 * They then read the program path from the current user's registry and pass client, staff, server
 * and database details as command-line arguments. GenerateTS chains TakeDate, MonitoringDate,
 * GetBatchID, GetUnits and GetAccUnits to decide which of up to four past weeks fall short of
 * expected units. Most database methods open their own connection from
 * RelateVariables.ConnectionString, close it before returning, and turn any exception into a
 * default: 0, false, an empty string, or the year-1 date that callers read as unset.
 */
namespace NorbeLor
{
	using Microsoft.Win32;
	using Relate.Controls;
	using VelroZo;
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Diagnostics;

	public partial class RelateFunctions
	{
		/// <summary>
		/// Counts the client's RAPAccountingYear rows. If there are none, or the count query fails,
		/// only a message is shown. Otherwise it reads the program path from the "Application"
		/// value under the current user's RAP registry key and starts that program with five quoted
		/// arguments.
		/// </summary>
		public static void OpenRAP(int intClientID, string strOption)
		{
			int intRecCount = 0;

			// A single double-quote character. It wraps each argument so that values containing
			// spaces, such as a server or database name, reach the program as one argument each.
			string strQoute = ('"').ToString();
			string strDataPath = "";
			// Argument order is client ID, staff ID, server name, database name, option. For
			// client 42 and staff 7 the string begins "42" "7" with each value in its own quotes,
			// separated by single spaces.
			string strCommand = strQoute+intClientID.ToString()+strQoute+" "+strQoute+RelateVariables.StaffID.ToString()+strQoute+" "+strQoute+RelateVariables.DatabaseServerName+strQoute+" "+strQoute+RelateVariables.DatabaseName+strQoute+" "+strQoute+strOption+strQoute;
			// The client ID is an int, so the concatenation can only add digits to the query.
			string strSQL = "SELECT Count(*) as RecCount from RAPAccountingYear Where ClientID = "+intClientID.ToString();

			SqlDataReader objReader = null;
			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);						
			SqlCommand objSQLCommand = new SqlCommand(strSQL,objConnection);

			try
			{
				//set up connection
				if(objConnection.State == ConnectionState.Open) objConnection.Close();
				objConnection.Open();
			
				//set up command
				//get and process data returned
				objReader = objSQLCommand.ExecuteReader();
					
				// Count(*) returns exactly one row, so Read succeeds whenever the query runs. If
				// anything before this throws, intRecCount stays 0.
				if(objReader.Read()) intRecCount = Convert.ToInt32(objReader["RecCount"]);

				//Preform tidy operations 
				objReader.Close();
				objConnection.Close();
				objConnection.Dispose();
				objSQLCommand.Dispose();
			}
			catch(Exception e)
			{
				// Any failure while opening or reading lands here. The count is left at 0, so the
				// user gets the "no accounts" message rather than an error.
				objSQLCommand.Dispose();
				objConnection.Close();
				objConnection.Dispose();
			}
			
			// Zero covers both a client with no accounting years and a failed count query.
			if(intRecCount == 0) RelateMessage.MsgInformation("No set of accounts has been defined for this client");
			else
			{
				RegistryKey objCurrentUser = Registry.CurrentUser;
				// OpenSubKey returns null when the key is absent. The path then stays empty and
				// the install message is shown.
				RegistryKey objRelateKey = objCurrentUser.OpenSubKey(@"Software\Relate Software\RAP\Application");    
								
				// Convert.ToString turns a missing value (null) into an empty string, so the Trim
				// below cannot throw on a missing value.
				if (objRelateKey != null)
					strDataPath = Convert.ToString(objRelateKey.GetValue("Application"));
								
				strDataPath = strDataPath.Trim();
				
				if(strDataPath.Length > 0)
				{
					// Process.Start throws when the file cannot be started, for example when the
					// registered path no longer exists. Every such failure is reported with the
					// same install message.
					try{Process.Start(strDataPath,strCommand);}
					catch{RelateMessage.MsgInformation("Install latest version of Relate Accounts Production");}
				}
				else
					RelateMessage.MsgInformation("Install latest version of Relate Accounts Production");
			}
		}

		/// <summary>
		/// Follows the same steps as OpenRAP, but counts PTAXAccountingYear rows and reads the path
		/// from the "ApplicationPath" value under the Personal Tax registry key.
		/// </summary>
		public static void OpenPTAX(int intClientID, string strOption)
		{
			int intRecCount = 0;

			string strQoute = ('"').ToString();
			string strDataPath = "";
			string strCommand = strQoute + intClientID.ToString() + strQoute+" "+strQoute+RelateVariables.StaffID.ToString()
				+strQoute+" "+strQoute+RelateVariables.DatabaseServerName+strQoute+" "+strQoute+RelateVariables.DatabaseName
				+strQoute+" "+strQoute+strOption+strQoute;

			string strSQL = "SELECT Count(*) as RecCount from PTAXAccountingYear Where ClientID = " + intClientID.ToString();

			SqlDataReader objReader = null;
			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);						
			SqlCommand objSQLCommand = new SqlCommand(strSQL,objConnection);

			try
			{
				//set up connection
				if(objConnection.State == ConnectionState.Open) objConnection.Close();
				objConnection.Open();
			
				//set up command
				//get and process data returned
				objReader = objSQLCommand.ExecuteReader();
					
				if(objReader.Read()) intRecCount = Convert.ToInt32(objReader["RecCount"]);

				//Preform tidy operations 
				objReader.Close();
				objConnection.Close();
				objConnection.Dispose();
				objSQLCommand.Dispose();
			}
			catch(Exception e)
			{
				objSQLCommand.Dispose();
				objConnection.Close();
				objConnection.Dispose();
			}
			
			// Reached both when the client has no tax years and when the count query failed, for
			// example because the PTAX table does not exist in this database.
			if(intRecCount == 0) RelateMessage.MsgInformation("No Tax Year has been defined for this client");
			else
			{
				RegistryKey objCurrentUser = Registry.CurrentUser;
				RegistryKey objRelateKey = objCurrentUser.OpenSubKey(@"Software\Relate Software\Personal Tax\Application");    
								
				if (objRelateKey != null)
					strDataPath = Convert.ToString(objRelateKey.GetValue("ApplicationPath"));
								
				strDataPath = strDataPath.Trim();
				
				if(strDataPath.Length > 0)
				{
					try{Process.Start(strDataPath,strCommand);}
					catch{RelateMessage.MsgInformation("Install latest version of Personal Tax");}
				}
				else
					RelateMessage.MsgInformation("Install latest version of Personal Tax");
			}
		}

		/// <summary>
		/// Unlike the other two launchers, this one does no database check. It falls back to a
		/// fixed install path when the registry gives nothing, and passes the client and staff
		/// codes unquoted.
		/// </summary>
		public static void OpenCoSec(string strClientCode, string strStaffCode)
		{
			// Both codes are trimmed immediately, so callers must pass non-null strings. A null
			// here throws before any launch is attempted.
			strClientCode = strClientCode.Trim();
			strStaffCode = strStaffCode.Trim();

			string strCommand = "";
			string strDataPath = "";

			RegistryKey objCurrentUser = Registry.CurrentUser;
			RegistryKey objRelateKey = objCurrentUser.OpenSubKey(@"Software\Relate Software\Company Scretary");    
								
			if (objRelateKey != null)
			{
				// GetValue returns null when the value is missing. ToString then throws, the empty
				// catch swallows it, and the path stays empty.
				try{strDataPath = objRelateKey.GetValue("ApplicationPath").ToString();}
				catch{}
			}
								
			strDataPath = strDataPath.Trim();

			// An empty registry result leads to the default executable location rather than to an
			// error message.
			if(strDataPath.Length == 0) 
				strDataPath = @"C:\Program Files\Relate Software\Company Secretary\RelateCoSec.exe";	
				
			// The staff code is only sent together with a non-empty client code. With an empty
			// client code the program starts with no arguments at all.
			if(strClientCode.Length > 0) strCommand = strClientCode + " " + strStaffCode;
				
			try{if(strCommand.Length > 0) Process.Start(strDataPath,strCommand); else Process.Start(strDataPath);}
			catch{RelateMessage.MsgInformation("Install latest version of Relate Company Secretary");}
		}

		/// <summary>
		/// Picks a start date from the take-on and monitoring dates. It then steps back from today
		/// a week at a time, up to four weeks, and collects each week batch that is missing or
		/// whose posted units fall below the staff member's expected units. The collected batch
		/// numbers are sorted and reported in a single message.
		/// </summary>
		public static void GenerateTS(bool ShowPrev)
		{
			// Used here only for IsBatchExist, which runs on the shared RelateVariables.Conn
			// connection rather than on a fresh one.
			TimeSheetData objTSData = new TimeSheetData(true);

			objTSData.Connection = RelateVariables.Conn;
			objTSData.TimeUnitType = RelateSettings.TimeUnitType;

			//First date for time posting
			DateTime dtmTakeDate = RelateFunctions.TakeDate();
			DateTime dtmMonDate = RelateFunctions.MonitoringDate();
			// The year-1 date means "not set". It matches what TakeDate, MonitoringDate and
			// SetDateTimeValue return for a missing, NULL or unreadable value.
			DateTime dtmFDate = new DateTime(1,1,1);

			// Convert.ToDateTime(null) gives DateTime.MinValue, the same instant as new
			// DateTime(1,1,1). The checks below run in order and later ones override earlier ones:
			// an unset take-on date selects the monitoring date, and an unset monitoring date
			// selects today.
			if(dtmTakeDate == Convert.ToDateTime(null))
				dtmFDate = dtmMonDate;

			if(dtmMonDate == Convert.ToDateTime(null))
				dtmFDate = DateTime.Today;

			// When both dates are set, the monitoring date wins only if it is later than the
			// take-on date; otherwise the start is today. For example, a monitoring date 14 days
			// ago after the take-on date gives a start 14 days back.
			if(dtmTakeDate != Convert.ToDateTime(null) && dtmMonDate != Convert.ToDateTime(null))
			{
				if(dtmMonDate > dtmTakeDate) dtmFDate = dtmMonDate;
				else dtmFDate = DateTime.Today;
			}

			// A monitoring date of today always forces the start to today, whatever the rules
			// above picked.
			if(dtmMonDate == DateTime.Today)
				dtmFDate = DateTime.Today;
			
			DateTime dtmCurrDate = DateTime.Today;
			
			string strBatchIDs = "";
			
			int intYr;
			int intStaffID;			
			int intBatchID;
			
			double dblUnits;
			double dblAccUnits;					
						
			// Because of the branch below, ts.Days is never negative where it is used. Every start
			// date chosen above is either today or a monitoring date that is not after today.
			TimeSpan ts = dtmCurrDate - dtmFDate;

			// A monitoring date in the future means monitoring has not begun, so nothing is
			// checked and no message appears. An unset monitoring date passes this test with a
			// start of today.
			if(dtmMonDate <= DateTime.Today)
			{
				if(ts.Days > 0)
				{
					// Counts full weeks since the start, capped at four, and adds one for a
					// partial week. For example, 10 days gives 1 full week plus 3 days, so 2 weeks
					// are checked; 21 gives 3; 27 gives 3+1=4; 40 gives 4.
					int intCount = ts.Days / 7;

					if(intCount >= 4) intCount = 4;
					else
					{						
						int intLeftDays = ts.Days % 7;
						if(intLeftDays > 0) intCount = intCount + 1;
					}
												
					for(int i=1; i<=intCount;i++)
					{
						// The first date checked is exactly one week before today. The current
						// week is never examined.
						dtmCurrDate = dtmCurrDate.AddDays(-7);
						// This equality only holds when ts.Days is a multiple of 7 and at most 28.
						// In that case the start week is checked and the loop stops. This branch
						// takes the staff ID from RelateVariables.LogonUser, while the other
						// checks use RelateVariables.StaffID.
						if(dtmCurrDate == dtmFDate)
						{
							intYr = dtmCurrDate.Year;
							intStaffID = RelateVariables.LogonUser.StaffID;
							intBatchID = RelateFunctions.GetBatchID(dtmCurrDate, "Week");

							// A week is flagged when no batch exists for it, or when the units
							// posted are below the expected units. Each flagged batch is appended
							// as "id," for splitting later.
							if(objTSData.IsBatchExist(intStaffID,intYr,intBatchID))
							{
								dblUnits = RelateFunctions.GetUnits(intStaffID,intYr,intBatchID);
								dblAccUnits = RelateFunctions.GetAccUnits(intStaffID,intYr,intBatchID);

								if(dblUnits < dblAccUnits) strBatchIDs = strBatchIDs + intBatchID.ToString() + ",";
							}
							else
								strBatchIDs = strBatchIDs + intBatchID.ToString() + ",";

							break;
						}

						// Ordinary weeks between today and the start date, checked by the same
						// rule as the start week above.
						intYr = dtmCurrDate.Year;
						intStaffID = RelateVariables.StaffID;
						intBatchID = RelateFunctions.GetBatchID(dtmCurrDate, "Week");

						if(objTSData.IsBatchExist(intStaffID,intYr,intBatchID))
						{
							dblUnits = RelateFunctions.GetUnits(intStaffID,intYr,intBatchID);
							dblAccUnits = RelateFunctions.GetAccUnits(intStaffID,intYr,intBatchID);

							if(dblUnits < dblAccUnits) strBatchIDs = strBatchIDs + intBatchID.ToString() + ",";
						}
						else
							strBatchIDs = strBatchIDs + intBatchID.ToString() + ",";
					}
				}
				else
				{
					// Here ts.Days is 0, meaning the start is today. That covers an unset
					// monitoring date, a monitoring date of today, and the take-on-later case, so
					// the four previous weeks are always checked.
					int intCount = 4;
					
					for(int i=1;i<=intCount;i++)
					{
						dtmCurrDate = dtmCurrDate.AddDays(-7);
						
						intYr = dtmCurrDate.Year;
						intStaffID = RelateVariables.StaffID;
						intBatchID = RelateFunctions.GetBatchID(dtmCurrDate, "Week");
						
						if(objTSData.IsBatchExist(intStaffID,intYr,intBatchID))
						{
							dblUnits = RelateFunctions.GetUnits(intStaffID,intYr,intBatchID);
							dblAccUnits = RelateFunctions.GetAccUnits(intStaffID,intYr,intBatchID);
							
							if(dblUnits < dblAccUnits) strBatchIDs = strBatchIDs + intBatchID.ToString() + ",";
						}
						else
							strBatchIDs = strBatchIDs + intBatchID.ToString() + ",";
					}
				}

				//Sort week in ascending order
				strBatchIDs = strBatchIDs.TrimEnd(',');
				string[] arrBatch;
				// RemoveEmptyEntries turns an empty list into a zero-length array. Sorting and
				// rebuilding then do nothing, and no message is shown.
				arrBatch = strBatchIDs.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
				
				int[] iBatch = new int[arrBatch.Length];

				for(int i=0; i<arrBatch.Length; i++)
					iBatch[i] = Convert.ToInt32(arrBatch[i]);

				// Exchange sort into ascending numeric order over at most four entries. Batch IDs
				// are compared as plain numbers only, with no regard to year.
				for(int i=0; i<iBatch.Length-1; i++)
				{
					for(int j=i+1; j<iBatch.Length; j++)
					{
						if(iBatch[i] > iBatch[j])
						{
							int intTemp = iBatch[i];
							iBatch[i] = iBatch[j];
							iBatch[j] = intTemp;
						}
					}
				}

				// Rebuilds the comma list from the sorted numbers. For example, flagged batches
				// 12,10 become "10,11" style text in ascending order, here "10,12".
				strBatchIDs = "";

				for(int i=0; i<iBatch.Length; i++)
					strBatchIDs = strBatchIDs + iBatch[i].ToString().Trim() + ",";
                
				strBatchIDs = strBatchIDs.TrimEnd(',');
				
				// One message lists every flagged week.
				if(strBatchIDs != "")
					RelateMessage.MsgInformation("Your Timesheets (Week "+strBatchIDs+") are not upto date. Please update now.");
			}
		}	

		/// <summary>
		/// Totals the units of the 'Time' wip rows for one staff member, year prefix and batch. In
		/// "Hours and Minutes" mode the running total and each row are converted with
		/// ConvertToDecimalHours, added, and converted back with ConvertToHoursMinutes, so the
		/// total stays in that unit. Any other mode sums the raw values.
		/// </summary>
		public static double GetUnits(int intSID, int intYrP, int intBID)
		{
			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);
			// Open sits outside the try, so a connection failure throws to the caller instead of
			// returning 0.
			objConnection.Open();

			SqlCommand objCommand = new SqlCommand();
			SqlDataReader objReader = null;

			objCommand.Connection = objConnection;
			objCommand.CommandText = "Select units from wip where batchid="+intBID+" and yrprefix ="+intYrP+" and staffid="+intSID+" and trantype='Time'";

			try
			{
				objReader = objCommand.ExecuteReader();

				double dblUnits, dblTotUnits, dblTot;

				dblTotUnits = 0;
				dblTot = 0;

				while(objReader.Read())
				{
					dblUnits = Convert.ToDouble(objReader["units"].ToString());

					if(RelateSettings.TimeUnitType == "Hours and Minutes")
					{
						dblTotUnits = ConvertToDecimalHours(dblTotUnits) + ConvertToDecimalHours(dblUnits);
						dblTotUnits = ConvertToHoursMinutes(dblTotUnits);
						// dblTot carries the running total in this branch, so the value returned
						// matches the unit mode.
						dblTot = dblTotUnits;
					}
					else
					{
						dblTot = dblTot + Convert.ToDouble(objReader["units"].ToString());
					}

				}

				objReader.Close();
				objCommand.Dispose();
				objCommand = null;

				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return dblTot;
			}
			catch(Exception e)
			{
				if(objReader != null) objReader.Close();
				objCommand.Dispose();
				objCommand = null;

				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				// On any query or conversion error the total is 0. In GenerateTS a 0 total is
				// below any positive expected units, so that week is flagged.
				return 0;
			}
		}

		/// <summary>
		/// Reads the column named AccUnits followed by the day number, so 3 reads AccUnits3. A
		/// missing staff row makes ExecuteScalar return null, which converts to 0. A NULL column
		/// throws on conversion and is caught, also giving 0.
		/// </summary>
		public static double GetMaxAccUnits(int intDayofWeek, int StaffID)
		{
			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);
			objConnection.Open();

			SqlCommand objCommand = new SqlCommand();
			SqlDataReader objReader = null;
			
			objCommand.Connection = objConnection;
			objCommand.CommandText = "Select AccUnits"+intDayofWeek.ToString()+" from staff where id="+StaffID;

			try
			{
				object strTmp = objCommand.ExecuteScalar();
				double dblTmp = Convert.ToDouble(strTmp);
				objCommand.Dispose();
				objCommand= null;

				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return dblTmp;
			}
			catch(Exception e)
			{
				objCommand.Dispose();
				objCommand= null;

				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return 0;
			}
	}
		
		/// <summary>
		/// Reads the staff member's accunits column. The query filters only by staff ID, so every
		/// year and batch of that staff member gets the same figure. No row gives 0, and errors
		/// give 0.
		/// </summary>
		public static double GetAccUnits(int intSID, int intYrP, int intBID)
		{
			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);
			objConnection.Open();

			SqlCommand objCommand = new SqlCommand();

			objCommand.Connection = objConnection;
			objCommand.CommandText = "Select accunits from staff where id="+intSID;

			try
			{
				object strTmp = objCommand.ExecuteScalar();
				double dblTmp = Convert.ToDouble(strTmp);

				objCommand.Dispose();
				objCommand= null;

				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;
				
				return dblTmp;
			}
			catch(Exception e)
			{
				objCommand.Dispose();
				objCommand= null;

				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return 0;
			}
		}	

		/// <summary>
		/// Reads TSMonitoringStartDate for RelateVariables.StaffID. A missing row, a NULL value or
		/// any error all come back as the year-1 date, which GenerateTS treats as unset.
		/// </summary>
		public static DateTime MonitoringDate()
		{
			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);
			objConnection.Open();

			SqlCommand objCommand = new SqlCommand();
			
			objCommand.Connection = objConnection;
			
			int intStaff = RelateVariables.StaffID;
			objCommand.CommandText = "Select TSMonitoringStartDate from Staff where ID="+intStaff;

			try
			{
				// SetDateTimeValue absorbs both the null returned for no row and DBNull for a NULL
				// column.
				DateTime dtmTSMonitoringStartDate = SetDateTimeValue(objCommand.ExecuteScalar());
				objCommand.Dispose();
				objCommand = null;

				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return dtmTSMonitoringStartDate;
			}
			catch(Exception e)
			{
				objCommand.Dispose();
				objCommand = null;
				
				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return new DateTime(1, 1, 1);
			}
		}

		/// <summary>
		/// Loads the combo from the given table. The first selected column is ClientID, followed by
		/// the code and description fields. strCondition is inserted as-is after a space, so it
		/// must carry its own WHERE keyword or be empty. Each item reads "[client code]    code
		/// description" with four-space separators. Returns true when at least one item was added.
		/// </summary>
		public static bool PopulateLinkClientJobDescCombo(RelateComboBox objCombo, string strTableName, string strCodeFieldName, string strDescFieldName, string strCondition)
		{			
			string strSQL;
			string strLinkClientName = "";

			DataSet objDS = new DataSet();

			bool blnTmpVal = false;

			strSQL = "SELECT ClientID,"+strCodeFieldName+","+strDescFieldName
				+" FROM "+strTableName
				+" "
				+strCondition
				+" ORDER BY "+strCodeFieldName+","+strDescFieldName;
			
			//set up the connection and the command to be used against DB
			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);
			SqlDataAdapter objDataAdapter = new SqlDataAdapter();
			objDataAdapter.SelectCommand = new SqlCommand (strSQL, objConnection);
			
			try
			{
				//fill up dataset (logical table)
				if(objConnection.State == ConnectionState.Open) objConnection.Close();
				objConnection.Open();
				objDataAdapter.Fill(objDS);
				// The list is cleared only after Fill succeeds. If the query throws, the combo
				// keeps its previous items and the method returns false.
				objCombo.Items.Clear();
				
				if (objDS.Tables[0].Rows.Count > 0)
				{
					//populate combo
					DataRowCollection dTmp = objDS.Tables[0].Rows;
					
					for(int i=0; i<=objDS.Tables[0].Rows.Count - 1;i++)
					{
						DataRow dtRow = dTmp[i];
						
						// The first column is turned into a client code through GetString. The
						// item text starts with that code in square brackets.
						strLinkClientName = RelateFunctions.GetString("Client", "Code", Convert.ToInt32(dtRow[0].ToString()));
						
						string strItemTemp = "["+strLinkClientName+"]    "+dtRow[1].ToString()+"    "+dtRow[2].ToString();
						objCombo.Items.Add(strItemTemp.Trim());
						blnTmpVal = true;
					}
				}
				
				// The typed text is kept only if it exactly matches one of the rebuilt items;
				// otherwise it is cleared.
				if(objCombo.Items.IndexOf(objCombo.Text) < 0) objCombo.Text = "";
				
				objConnection.Close();
				objConnection.Dispose();
				objDataAdapter.Dispose();
				
				return blnTmpVal;
			}
			catch
			{
				objConnection.Close();
				objConnection.Dispose();
				objDataAdapter.Dispose();
				
				return false;
			}

		}	
		
		/// <summary>
		/// Returns the text before the first run of four spaces. For an item "[C1]    J1    Desc"
		/// that is "[C1]", brackets included. If there is no such gap, IndexOf gives -1 and
		/// Substring throws; that case and a null input both return an empty string.
		/// </summary>
		public static string GetClientCodeFromCodeDescCombo(string strCodeDescValue)
		{
			try
			{
				int intPos = strCodeDescValue.IndexOf("    ");
				return strCodeDescValue.Substring(0,intPos);
			}
			catch
			{
				return "";
			}
		}
		
		/// <summary>
		/// Uses the same logic as GetClientCodeFromCodeDescCombo, so for the same input both return
		/// the same first segment.
		/// </summary>
		public static string GetJobCodeFromCodeDescCombo(string strCodeDescValue)
		{
			try
			{
				int intPos = strCodeDescValue.IndexOf("    ");
				return strCodeDescValue.Substring(0,intPos);
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Same pattern as MonitoringDate, but reads TakeOnDate. The year-1 date stands for
		/// missing, NULL or failed.
		/// </summary>
		public static DateTime TakeDate()
		{
			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);
			objConnection.Open();

			SqlCommand objCommand = new SqlCommand();
			
			objCommand.Connection = objConnection;
			
			int intStaff = RelateVariables.StaffID;
			objCommand.CommandText = "Select TakeOnDate from Staff where ID="+intStaff;

			try
			{
				DateTime dtmTakeOnDate = SetDateTimeValue(objCommand.ExecuteScalar());
				objCommand.Dispose();
				objCommand = null;

				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return dtmTakeOnDate;
			}
			catch(Exception e)
			{
				objCommand.Dispose();
				objCommand = null;
				
				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return new DateTime(1, 1, 1);
			}
		}
		
		/// <summary>
		/// Convert.ToDateTime(null) gives DateTime.MinValue, which is the same as year 1. DBNull
		/// and unparsable text throw and are swallowed. Every input that is not a date therefore
		/// ends up as the year-1 date.
		/// </summary>
		public static DateTime SetDateTimeValue(object Val)
		{
			DateTime dTemp = new DateTime(1,1,1);

			try
			{
				dTemp = Convert.ToDateTime(Val);
			}
			catch
			{}

			return dTemp;
		}

		/// <summary>
		/// Unions eight queries: Phone1, Phone2, Mobile1 and Mobile2 from Client, then the same
		/// four columns from Contact joined to its parent client. ContactID 0 marks client rows,
		/// and "/Contact" is appended to ClientType for contact rows. UNION drops rows that are
		/// identical in every column. Only rows whose digits form a positive number are returned,
		/// with the digits in an extra PhoneNumber column.
		/// </summary>
		public static System.Data.DataTable GetAllPhoneNumbers()
		{
			System.Data.DataTable ldt_PhoneNumbers = new System.Data.DataTable();			

			System.Data.DataTable ldt_Temp = new System.Data.DataTable();
			string lstr_PhoneNumber = "";
			long llng_PhoneNumber = 0;

			string lstr_Query = "";

			lstr_Query = lstr_Query + "SELECT ID AS ClientID,0 AS ContactID,ClientType, ";
			lstr_Query = lstr_Query + "FileAs AS Client, '' AS Contact, Phone1 AS Phone ";
			lstr_Query = lstr_Query + "FROM Client WHERE Phone1 is not null and Phone1 != '' ";
			lstr_Query = lstr_Query + "UNION ";
			lstr_Query = lstr_Query + "SELECT ID AS ClientID,0 AS ContactID,ClientType, ";
			lstr_Query = lstr_Query + "FileAs AS Client, '' AS Contact, Phone2 AS Phone ";
			lstr_Query = lstr_Query + "FROM Client WHERE Phone2 is not null and Phone2 != '' ";
			lstr_Query = lstr_Query + "UNION ";
			lstr_Query = lstr_Query + "SELECT ID AS ClientID,0 AS ContactID,ClientType, ";
			lstr_Query = lstr_Query + "FileAs AS Client, '' AS Contact, Mobile1 AS Phone ";
			lstr_Query = lstr_Query + "FROM Client WHERE Mobile1 is not null and Mobile1 != '' ";
			lstr_Query = lstr_Query + "UNION ";
			lstr_Query = lstr_Query + "SELECT ID AS ClientID,0 AS ContactID,ClientType, ";
			lstr_Query = lstr_Query + "FileAs AS Client, '' AS Contact, Mobile2 AS Phone ";
			lstr_Query = lstr_Query + "FROM Client WHERE Mobile2 is not null and Mobile2 != '' ";
			lstr_Query = lstr_Query + "UNION ";
			lstr_Query = lstr_Query + "SELECT Co.RefID AS ClientID, Co.ID AS ContactID,ClientType+'/Contact' AS ClientType, ";
			lstr_Query = lstr_Query + "Cl.FileAs AS Client, Co.FileAs AS Contact, Co.Phone1 AS Phone ";
			lstr_Query = lstr_Query + "FROM Contact Co, Client Cl WHERE Cl.ID = Co.RefID AND Co.Phone1 is not null AND Co.Phone1 != '' ";
			lstr_Query = lstr_Query + "UNION ";
			lstr_Query = lstr_Query + "SELECT Co.RefID AS ClientID,Co.ID AS ContactID,ClientType+'/Contact' AS ClientType, ";
			lstr_Query = lstr_Query + "Cl.FileAs AS Client, Co.FileAs AS Contact, Co.Phone2 AS Phone ";
			lstr_Query = lstr_Query + "FROM Contact Co, Client Cl WHERE Cl.ID = Co.RefID AND Co.Phone2 is not null AND Co.Phone2 != '' ";
			lstr_Query = lstr_Query + "UNION ";
			lstr_Query = lstr_Query + "SELECT Co.RefID AS ClientID,Co.ID AS ContactID,ClientType+'/Contact' AS ClientType, ";
			lstr_Query = lstr_Query + "Cl.FileAs AS Client, Co.FileAs AS Contact, Co.Mobile1 AS Phone ";
			lstr_Query = lstr_Query + "FROM Contact Co, Client Cl WHERE Cl.ID = Co.RefID AND Co.Mobile1 is not null AND Co.Mobile1 != '' ";
			lstr_Query = lstr_Query + "UNION ";
			lstr_Query = lstr_Query + "SELECT Co.RefID AS ClientID,Co.ID AS ContactID,ClientType+'/Contact' AS ClientType, ";
			lstr_Query = lstr_Query + "Cl.FileAs AS Client, Co.FileAs AS Contact, Co.Mobile2 AS Phone ";
			lstr_Query = lstr_Query + "FROM Contact Co, Client Cl WHERE Cl.ID = Co.RefID AND Co.Mobile2 is not null AND Co.Mobile2 != '' ";
			lstr_Query = lstr_Query + "ORDER BY Client ";


			try
			{
				SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);
				SqlDataAdapter objDataAdapter = new SqlDataAdapter();

				objDataAdapter.SelectCommand = new SqlCommand(lstr_Query, objConnection);

				// Fill opens and closes the connection itself when it is closed, so no explicit
				// Open or Close is needed here.
				objDataAdapter.Fill(ldt_Temp);

				objDataAdapter.Dispose();
				objConnection.Dispose();
			}
			catch
			{
				// After a failed query the temporary table is reset to empty. The loop below then
				// adds nothing and the caller gets an empty table with the full column set.
				ldt_Temp.Columns.Clear();
				ldt_Temp.Rows.Clear();
				ldt_Temp.Columns.Add("ClientID",System.Type.GetType("System.Int32"));
				ldt_Temp.Columns.Add("ContactID",System.Type.GetType("System.Int32"));
				ldt_Temp.Columns.Add("ClientType",System.Type.GetType("System.String"));
				ldt_Temp.Columns.Add("Client",System.Type.GetType("System.String"));
				ldt_Temp.Columns.Add("Contact",System.Type.GetType("System.String"));
				ldt_Temp.Columns.Add("Phone",System.Type.GetType("System.String"));
			}

			//Phone Number here does not actually consist number only
			//Some additional characters (Ex:- - () _ empty space) which need to be removed later
			//Then only Phone Number will be imported to the text box

			ldt_PhoneNumbers.Columns.Clear();
			ldt_PhoneNumbers.Rows.Clear();
			ldt_PhoneNumbers.Columns.Add("ClientID",System.Type.GetType("System.Int32"));
			ldt_PhoneNumbers.Columns.Add("ContactID",System.Type.GetType("System.Int32"));
			ldt_PhoneNumbers.Columns.Add("ClientType",System.Type.GetType("System.String"));
			ldt_PhoneNumbers.Columns.Add("Client",System.Type.GetType("System.String"));
			ldt_PhoneNumbers.Columns.Add("Contact",System.Type.GetType("System.String"));
			ldt_PhoneNumbers.Columns.Add("Phone",System.Type.GetType("System.String"));
			ldt_PhoneNumbers.Columns.Add("PhoneNumber",System.Type.GetType("System.String"));

			foreach(System.Data.DataRow ldr_Row in ldt_Temp.Rows)
			{
				lstr_PhoneNumber = ldr_Row["Phone"].ToString().Trim();

				//Remove additional characters and spaces from phone number and 
				//Convert it to a number - the following function will return zero value if unable to convert to a number

				llng_PhoneNumber = RelateFunctions.GetNumberOnly(lstr_PhoneNumber);

				// A value that reduces to no digits, to all zeros, or to more digits than Int64
				// holds becomes 0 and the row is skipped. Leading zeros are lost, so "0123" gives
				// PhoneNumber "123", while the Phone column keeps the text as stored.
				if(llng_PhoneNumber > 0)
				{
					ldt_PhoneNumbers.Rows.Add(new Object [] {Convert.ToInt32(ldr_Row["ClientID"]),Convert.ToInt32(ldr_Row["ContactID"]),ldr_Row["ClientType"].ToString().Trim()
																,ldr_Row["Client"].ToString().Trim(),ldr_Row["Contact"].ToString().Trim(),lstr_PhoneNumber,llng_PhoneNumber.ToString()});
				}
			}

			return ldt_PhoneNumbers;
		}

		/// <summary>
		/// Keeps only the digits. Splitting on the ten digit characters yields the non-digit runs
		/// between them, and each run is then removed from the string. For example, "(01) 234-5"
		/// becomes "(01)234-5" with pieces "(", ")", "-" and empties, then "012345", and finally
		/// 12345. A failed Int64 conversion, such as one from overflow, returns 0.
		/// </summary>
		private static long GetNumberOnly(string strNumber)
		{
			long lngNumber = 0;
			string[] strPieces = null;
			string lstrTemp = "";

			//Remove empty spaces
			strNumber = strNumber.Replace(" ","");
			
			//Remove any additional characters like - () or any other then number
			try
			{
				if(strNumber.Trim() != "")
				{
					strPieces = strNumber.Split(new Char [] {'0','1','2','3','4','5','6','7','8','9'});
					
					foreach(object obj in strPieces)
					{
						lstrTemp = obj.ToString().Trim();
				
						// Empty pieces come from adjacent digits and from the string's ends, and
						// are skipped. Replace removes every occurrence of a piece, not just the
						// one found.
						if(lstrTemp.Length > 0) strNumber = strNumber.Replace(lstrTemp,"");
					}

					strPieces = null;
				}
			}
			catch
			{}

			//Try to convert to a number - if unable to convert (returns zero) then invalid number
			if(strNumber.Trim() != "")
			{
				try{lngNumber = Convert.ToInt64(strNumber);}
				catch{}
			}

			return lngNumber;
		}

		/// <summary>
		/// Returns true when any Task row has this task type. Otherwise it returns true when any
		/// Staff row has a value above 0 in the column named after the type plus "Entitlement", so
		/// type X reads [XEntitlement]. A null type matches no task, and the column name becomes
		/// just "Entitlement".
		/// </summary>
		public static bool IsUserDefinedLeaveUsed(string strUDTaskType)
		{
			int intRecCount = 0;

			string strSQL;
			string strLeaveField = strUDTaskType + "Entitlement";

			strSQL = "Select Count(ID) as RecCount from Task where TaskType = @TaskType";

			SqlConnection		objConnection	= new SqlConnection(RelateVariables.ConnectionString);						
			SqlCommand			objSQLCommand	= new SqlCommand(strSQL,objConnection);
			// A null type is sent as DBNull, so the comparison is TaskType = NULL, which matches
			// no row.
			objSQLCommand.Parameters.AddWithValue("@TaskType", (object)strUDTaskType ?? DBNull.Value);

			try
			{
				//set up connection
				if(objConnection.State == ConnectionState.Closed) objConnection.Open();
			
				//set up command
				//get and process data returned
				SqlDataReader objReader = null;
				objReader =	objSQLCommand.ExecuteReader();
					
				if(objReader.Read())
				{
					try{intRecCount = Convert.ToInt32(objReader["RecCount"]);}
					catch{}
				}

				//Preform tidy operations 
				objReader.Close();
				objReader = null;
				
				//Check the Staff Table
				if(intRecCount == 0)
				{
					// The same command and open connection are reused for the Staff query. The
					// previous reader has already been closed, and the old parameter is dropped
					// because this query has none.
					objSQLCommand.Parameters.Clear();
					// Any ] in the name is doubled inside the brackets, so the name stays one
					// bracketed identifier. A column that does not exist makes this query throw,
					// leaving the result false.
					objSQLCommand.CommandText = "Select Count(ID) as RecCount from Staff where [" + strLeaveField.Replace("]", "]]") + "] > 0 ";
	
					//set up command
					//get and process data returned
					objReader = objSQLCommand.ExecuteReader();
						
					if(objReader.Read())
					{
						try{intRecCount = Convert.ToInt32(objReader["RecCount"]);}
						catch{}
					}

					//Preform tidy operations 
					objReader.Close();
					objReader = null;
				}

				//Preform tidy operations 
				objSQLCommand.Dispose();
				objConnection.Close();
				objConnection.Dispose();
			}
			catch
			{
				objSQLCommand.Dispose();
				objConnection.Close();
				objConnection.Dispose();
			}
			// Only a count from one of the two queries that completed can make this true. Errors
			// leave the count at 0.
			if (intRecCount > 0) return true;
			else return false;
		}

		/// <summary>
		/// Checks whether this database has an object named PTAXAccountingYear by reading its id
		/// from sysobjects. An id above 0 gives true. Open is outside the try, so a connection
		/// failure throws to the caller.
		/// </summary>
		public static bool IsPTAXDB()
		{
			int intRecCount = 0;
			bool blnTemp = false;

			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);
			objConnection.Open();

			SqlCommand objCommand = new SqlCommand();
			SqlDataReader objReader = null;

			objCommand.Connection = objConnection;
			objCommand.CommandText = " Select id from sysobjects where name = 'PTAXAccountingYear' ";

			try
			{
				objReader = objCommand.ExecuteReader();

				if(objReader.Read())
				{
					intRecCount = Convert.ToInt32(objReader["id"].ToString());
				}

				if(intRecCount > 0) blnTemp = true;
				else blnTemp = false;

				//Preform tidy operations 
				objReader.Close();
				objCommand.Dispose();
				objCommand = null;
				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return blnTemp;
			}
			catch(Exception e)
			{
				if(objReader != null) objReader.Close();
				objCommand.Dispose();
				objCommand = null;
				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return blnTemp;
			}

		}

		/// <summary>
		/// Returns true when the client has at least one PTAXAccountingYear row, the same test
		/// OpenPTAX makes before launching. If the table is missing, the query throws and the
		/// result is false.
		/// </summary>
		public static bool IsClientExistInPTAX(int intClientID)
		{
			int intRecCount = 0;
			bool blnTemp = false;

			SqlConnection objConnection = new SqlConnection(RelateVariables.ConnectionString);
			objConnection.Open();

			SqlCommand objCommand = new SqlCommand();
			SqlDataReader objReader = null;

			objCommand.Connection = objConnection;
			objCommand.CommandText = " Select count(*) as Reccount from PTAXAccountingYear where ClientID = " + intClientID;

			try
			{
				objReader = objCommand.ExecuteReader();

				if(objReader.Read())
				{
					intRecCount = Convert.ToInt32(objReader["Reccount"].ToString());
				}

				if(intRecCount > 0) blnTemp = true;
				else blnTemp = false;

				//Preform tidy operations 
				objReader.Close();
				objCommand.Dispose();
				objCommand = null;
				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return blnTemp;
			}
			catch(Exception e)
			{
				if(objReader != null) objReader.Close();
				objCommand.Dispose();
				objCommand = null;
				objConnection.Close();
				objConnection.Dispose();
				objConnection = null;

				return blnTemp;
			}
		}

		/// <summary>
		/// True when any 'Time' wip row is dated before RelateSettings.PracticeYearStart. The date
		/// goes in as a typed parameter rather than as text.
		/// </summary>
		public static bool IsLastYearTimePosted()
		{
			SqlConnection objConn = new SqlConnection(RelateVariables.ConnectionString);
			objConn.Open();

			SqlCommand objCommand = new SqlCommand();
			SqlDataReader objReader = null;

			objCommand.Connection = objConn;
			objCommand.CommandText = "Select count(*) as Cnt from wip where trandate<@trandate and trantype='Time' ";

			objCommand.Parameters.Add(new SqlParameter("@trandate",SqlDbType.DateTime));
			objCommand.Parameters["@trandate"].Value = RelateSettings.PracticeYearStart;

			bool blnTmp = false;

			try
			{
				objReader = objCommand.ExecuteReader();

				while(objReader.Read())
				{
					// The count arrives as text and goes through SetIntegerValue, so unreadable
					// text counts as 0.
					if(SetIntegerValue(objReader["Cnt"].ToString()) > 0) blnTmp = true;
				}

				objReader.Close();
				objCommand.Dispose();
				objCommand = null;

				objConn.Close();
				objConn.Dispose();
				objConn = null;

				return blnTmp;
			}
			catch(Exception e)
			{
				if(objReader != null) objReader.Close();
				objCommand.Dispose();
				objCommand = null;

				objConn.Close();
				objConn.Dispose();
				objConn = null;

				return false;
			}
		}

		/// <summary>
		/// Returns 0 instead of throwing for null, DBNull or text that is not numeric.
		/// </summary>
		private static double SetDoubleValue(object Val)
		{
			double dTemp = 0;

			try
			{
				dTemp = Convert.ToDouble(Val);
			}
			catch
			{}

			return dTemp;
		}

		/// <summary>
		/// Returns 0 for anything Convert.ToInt32 rejects. That includes decimal text such as
		/// "2.5", which throws and is swallowed.
		/// </summary>
		private static int SetIntegerValue(object Val)
		{
			int iTemp = 0;

			try
			{
				iTemp = Convert.ToInt32(Val);
			}
			catch
			{}

			return iTemp;
		}

		//Get the no of working day in a year
		//This value is used to calculate the number of varience hours working day per year as a basic base
		public static double GetTotalWorkingDaysInYear(DataTable dtblPublicHolidays)
		{
			// Counts every day from the year start to the year end inclusive for which IsInHoliday
			// is false. Any error is shown as an error message and the method returns 0.
			double dblTotal = 0;

			//Practice year or calendar year workign day base (as a setting)
			DateTime dtmYearStartDate = new DateTime(1,1,1);
			DateTime dtmDate = new DateTime(1,1,1);
			DateTime dtmYearEndDate = new DateTime(1,1,1);
			
			try
			{
				// Only the exact text "Yes" selects the practice year. Any other value uses the
				// current calendar year, from 1 January to 31 December.
				if(RelateSettings.IsPYearAsBase == "Yes")
				{
					dtmYearStartDate = RelateSettings.PracticeYearStart;
					// Covers one full practice year. A start on the 6th runs to the 5th a year
					// later, which is 365 or 366 days depending on leap years.
					dtmYearEndDate = RelateSettings.PracticeYearStart.AddYears(1).AddDays(-1);
				}
				else
				{
					dtmYearStartDate = new DateTime(DateTime.Now.Year,1,1,8,0,0);
					dtmYearEndDate = new DateTime(DateTime.Now.Year,12,31,8,0,0);
				}

				//Day count

				dtmDate = dtmYearStartDate;
				
				// The comparison includes the end day. Start and end share the same time of day
				// (8:00, or PracticeYearStart's own time), so the last day is reached exactly and
				// counted.
				while(dtmDate <= dtmYearEndDate)
				{
					if(!IsInHoliday(dtmDate,dtblPublicHolidays))
					{
						dblTotal = dblTotal + 1;							
					}

					dtmDate = dtmDate.AddDays(1);
				}
			}
			catch(Exception e)
			{
				RelateMessage.MsgError(e.Message.ToString());
				return 0;
			}

			return dblTotal;
		}
	}
}
