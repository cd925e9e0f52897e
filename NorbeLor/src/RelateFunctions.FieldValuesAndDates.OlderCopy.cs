/*
 * Reads single values from the SQL Server database, fills and checks combo boxes, splits personal
 * names into parts, and does date and time-unit arithmetic, all as static helpers on
 * RelateFunctions. Each database helper builds its own SqlConnection from the shared
 * strConnectionString, reads one row, and falls back to a default such as 0, -1, "", null or the
 * year-1 date when no row is found or an exception is caught. Several lookups hand the work to
 * StandardLookup after setting its Connection, TableName, FieldName and Item or ID. SplitName
 * writes the class-level fields strFirstName, strMiddleName, strLastName, strSuffix and strTitle,
 * and GenerateFileAs reads those fields straight after calling it, so the two must run in that
 * order. GetNextDate sends the month-based frequencies through IncreaseMonth, which uses
 * IsLastDayOfMonth to keep later dates on the first entry's day of the month.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using VelroZo;
using Relate.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace NorbeLor
{
	public partial class RelateFunctions
	{
		/// <summary>
		/// Fills the combo through StandardLookup.FillContactTypes using the given type and entity
		/// type, and returns whether that fill succeeded; the connection is disposed on the
		/// success, failure and exception paths alike.
		/// </summary>
		public static bool PopulateContactTypeCombo(RelateComboBox objCombo, string strTableName, 
			string strFieldName, string strType, string strEntityType)
		{
            SqlConnection ocnCSV = null;
            try
            {
                StandardLookup oClients = new StandardLookup();
                ocnCSV = new SqlConnection(strConnectionString);
                oClients.Connection = ocnCSV;
                oClients.TableName = strTableName;
                oClients.FieldName = strFieldName;
                // The items are cleared before the fill, so a fill that fails or throws leaves the
                // combo empty rather than holding the previous list.
                objCombo.Items.Clear();
                if (oClients.FillContactTypes(objCombo,strType,strEntityType,""))
                {
                    // The current text is kept only when it matches one of the newly loaded items;
                    // otherwise it is blanked, so the combo never shows a value that is not in its
                    // list.
                    if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                        objCombo.Text = "";
                    ocnCSV.Dispose();
                    return true;
                }
                ocnCSV.Dispose();
                return false;
            }
            catch
            {
                ocnCSV.Dispose();
                return false;
            }
		}

		/// <summary>
		/// Loads period descriptions in PeriodFromDate order through PopulateCombo, then appends
		/// "Future Period" as the last item; if PopulateCombo throws, the extra item is not added
		/// and false is returned.
		/// </summary>
		public static bool PopulatePeriodCombo(RelateComboBox objCombo)
		{
			try
			{
				RelateFunctions.PopulateCombo(objCombo,"Select PeriodDesc From PeriodsDate Order By PeriodFromDate ");
				objCombo.Items.Add("Future Period");
				return true;
			}
			catch 
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the trimmed DocumentPath of the row whose ID equals intID in the named table, or
		/// "" when no row matches or the read throws.
		/// </summary>
		public static string DocumentPathData(string strTableName, int intID)
		{
			Cursor.Current = Cursors.WaitCursor;
			
			string ReturnVal = "";
			SqlConnection ocnCSV = null;
			ocnCSV = new SqlConnection(RelateFunctions.strConnectionString);
			
			// A newly created connection is always Closed, so this always opens it; because Open
			// sits outside the try, a failure to connect reaches the caller as an exception.
			if(ocnCSV.State == ConnectionState.Closed)
			{
				ocnCSV.Open();
			}

			string strSQL = "SELECT DocumentPath FROM " + strTableName + " Where ID =" + intID.ToString();
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			SqlDataReader dtrDataReader = null;

			try
			{
				dtrDataReader = ocmdCSV.ExecuteReader();
				// If more than one row shares the ID, each pass overwrites ReturnVal, so the last
				// row read is the one returned.
				while (dtrDataReader.Read())  
				{
					ReturnVal = dtrDataReader["DocumentPath"].ToString().Trim();
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocmdCSV.Dispose();
				Cursor.Current = Cursors.Default;
			}
			catch
			{
			}
			return ReturnVal.Trim();
		}

		/// <summary>
		/// Turns a display value into its ID through StandardLookup.GetID. Blank or all-space input
		/// returns 0 without touching the database, and any exception returns -1, so callers can
		/// tell "no value" apart from "lookup failed".
		/// </summary>
		public static int GetID(string strTable, string strField, string strValue)
		{
			if (strValue.Trim() == "") return 0;

			int returnVal = 0;
            SqlConnection ocnCSV = null;
            try
            {
                StandardLookup slkp = new StandardLookup();
                ocnCSV = new SqlConnection(strConnectionString);
                slkp.Connection = ocnCSV;
                slkp.TableName = strTable;
                slkp.Item = strValue;
                slkp.FieldName = strField;
                returnVal = slkp.GetID();
                ocnCSV.Dispose();
                return returnVal;
            }
            catch
            {
                ocnCSV.Dispose();
                return -1;
            }
		}

		/// <summary>
		/// Finds the ID of a Name row by its exact Name text, preferring OldNameID when that ID is
		/// among the matches.
		/// </summary>
		public static int GetNameID(string strValue, int OldNameID)
		{
			if (strValue.Trim() == "") return 0;

			int returnVal = 0;
			SqlConnection ocnCSV = null;
			try
			{
				ocnCSV = new SqlConnection(RelateFunctions.strConnectionString);
				SqlCommand ocmdCSV = new SqlCommand();
				ocmdCSV.Connection = ocnCSV;
				ocnCSV.Open();
				ocmdCSV.CommandText = "Select ID from Name where Name = @Name Order by ID desc";
				// The name goes in as a VarChar(50) parameter, so the text is never spliced into
				// the SQL string.
				ocmdCSV.Parameters.Add("@Name", System.Data.SqlDbType.VarChar, 50);
				ocmdCSV.Parameters["@Name"].Value = strValue;
				SqlDataReader ord = ocmdCSV.ExecuteReader();
				int i = 0;

				// Rows arrive highest ID first. The loop stops on OldNameID if it appears;
				// otherwise i ends on the last row read, which is the lowest matching ID. Example:
				// matches 42, 17, 9 with OldNameID 17 give 17; with OldNameID 5 they give 9; no
				// match gives 0.
				while (ord.Read())
				{

					i =  System.Convert.ToInt32(ord["ID"].ToString());
					if (i == OldNameID)

					{
						break;
					}
					
				}
				
				ord.Close();
				ocmdCSV.Dispose();
				ocnCSV.Close();
				ocnCSV.Dispose();
				return i;
			}
			catch (SqlException scrPErr)
			{
				// Only SqlException is handled here; any other exception, such as a conversion
				// error from Convert.ToInt32, goes up to the caller.
				ocnCSV.Dispose();
				return -1;
			}

		}

		/// <summary>
		/// Returns true when at least one Task row has TaskType 'PHoliday'; Count(*) always yields
		/// exactly one row, so the loop body runs once.
		/// </summary>
		public static bool IsExistPublicHoliday()
		{
			bool returnValue = false;
			SqlConnection ocnCSV = null;
			try
			{
				ocnCSV = new SqlConnection(RelateFunctions.strConnectionString);
				SqlCommand ocmdCSV = new SqlCommand();
				ocmdCSV.Connection = ocnCSV;
				ocnCSV.Open();
				ocmdCSV.CommandText = "Select Count(*) as CNT from Task Where TaskType='PHoliday'";
				SqlDataReader ord = ocmdCSV.ExecuteReader();

				while (ord.Read())
				{
					if(System.Convert.ToInt32(ord["CNT"].ToString()) > 0)
						returnValue =  true;
				}
				
				ord.Close();
				ocmdCSV.Dispose();
				ocnCSV.Close();
				ocnCSV.Dispose();
				return returnValue;
			}
			catch (SqlException scrPErr)
			{
				ocnCSV.Dispose();
				return false;
			}

		}

		/// <summary>
		/// Looks for an exact match on holiday description, StartDateTime and CountryDesc, all
		/// passed as parameters; the date is compared as a full date and time, so the same day at a
		/// different time does not count as a match.
		/// </summary>
		public static bool IsExistPublicHoliday(string strDesc, DateTime dtValue, string strCountryDesc)
		{
			string strSQL = "";
			bool blnReturn = false;
			//Step 1 : Prepare SQL Statement
			
			strSQL = "SELECT COUNT(ID) AS RECCOUNT FROM Task ";
			strSQL += "WHERE TaskType='PHoliday' AND  TaskDesc=@TaskDesc and StartDateTime=@StartDateTime and CountryDesc=@CountryDesc ";
			SqlDataReader dtrDataReader = null;
			SqlConnection ocnCSV = new SqlConnection(strConnectionString);
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			ocmdCSV.Parameters.Add(new SqlParameter("@TaskDesc", System.Data.SqlDbType.VarChar));
			ocmdCSV.Parameters["@TaskDesc"].Value = strDesc;
			ocmdCSV.Parameters.Add(new SqlParameter("@StartDateTime", SqlDbType.DateTime));
			ocmdCSV.Parameters["@StartDateTime"].Value = dtValue;
			ocmdCSV.Parameters.Add(new SqlParameter("@CountryDesc", SqlDbType.VarChar));
			ocmdCSV.Parameters["@CountryDesc"].Value = strCountryDesc;
			try
			{
				//First, make sure the connection is open.
				if (ocnCSV.State == System.Data.ConnectionState.Open) 
				{
					// The connection was created a few lines above and not yet opened, so this
					// branch does not run; Open below always follows.
					ocnCSV.Close();
				}
				ocnCSV.Open();
				dtrDataReader = ocmdCSV.ExecuteReader();
				if (dtrDataReader.Read())  
				{
					if(System.Convert.ToInt32(dtrDataReader["RECCOUNT"]) > 0) 
						blnReturn = true;
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();

			}
			
			catch (Exception scrPerr)
			{
				// Errors are shown through RelateMessage under a period-dates caption, and the
				// method returns whatever blnReturn held when the exception occurred.
				RelateMessage.ShowException("Checking Periods Dates Records", scrPerr.Message);
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return blnReturn;
			}
			return blnReturn;
		}

		/// <summary>
		/// Returns true when a WorkflowType row exists with Type 'Deadline', FieldType 'System' and
		/// the given country; the ID is an int, so its text in the SQL holds only digits and an
		/// optional sign.
		/// </summary>
		public static bool IsExistDeadline(int intCountryID)
		{
			bool returnValue = false;
			SqlConnection ocnCSV = null;
			try
			{
				ocnCSV = new SqlConnection(RelateFunctions.strConnectionString);
				SqlCommand ocmdCSV = new SqlCommand();
				ocmdCSV.Connection = ocnCSV;
				ocnCSV.Open();
				ocmdCSV.CommandText = "Select Count(*) as CNT from WorkflowType Where Type='Deadline' and FieldType='System' and CountryID=" + intCountryID.ToString();
				SqlDataReader ord = ocmdCSV.ExecuteReader();

				while (ord.Read())
				{
					if(System.Convert.ToInt32(ord["CNT"].ToString()) > 0)
						returnValue =  true;
				}
				
				ord.Close();
				ocmdCSV.Dispose();
				ocnCSV.Close();
				ocnCSV.Dispose();
				return returnValue;
			}
			catch (SqlException scrPErr)
			{
				ocnCSV.Dispose();
				return false;
			}

		}

		/// <summary>
		/// Resolves a value to an ID within one client through StandardLookup.GetJobID(ClientID);
		/// unlike GetID, no TableName is set. Blank input returns 0 and any exception returns -1.
		/// </summary>
		public static int GetJobID(int ClientID, string strField, string strValue)
		{
			if (strValue.Trim() == "") return 0;

			int returnVal = 0;
            SqlConnection ocnCSV = null;
            try
            {
                StandardLookup slkp = new StandardLookup();
                ocnCSV = new SqlConnection(strConnectionString);
                slkp.Connection = ocnCSV;
                slkp.Item = strValue;
                slkp.FieldName = strField;
                returnVal = slkp.GetJobID(ClientID);
                ocnCSV.Dispose();
                return returnVal;
            }
            catch
            {
                ocnCSV.Dispose();
                return -1;
            }
		}

		/// <summary>
		/// Reads one field of the row with the given ID through StandardLookup.GetString. An ID of
		/// 0 returns "" without a query, while an exception returns null, so callers have to handle
		/// both "" and null.
		/// </summary>
		public static string GetString(string strTable, string strField, int intID)
		{
			if (intID == 0) return "";
			string returnVal;
            SqlConnection ocnCSV = null;
            try
            {
                StandardLookup slkp = new StandardLookup();
                ocnCSV = new SqlConnection(strConnectionString);
                slkp.Connection = ocnCSV;
                slkp.TableName = strTable;
                slkp.ID = intID;
                slkp.FieldName = strField;
                returnVal = slkp.GetString();
                ocnCSV.Dispose();
                return returnVal.Trim();
            }
            catch
            {
                ocnCSV.Dispose();
                return null;
            }
		}

		/// <summary>
		/// Works like the overload above but takes the key column name from the caller, and builds
		/// the whole statement by joining the field, table and key names; only the first row is
		/// read.
		/// </summary>
		public static string GetString(string strTable, string strField, int intID, string strIDField)
		{
		
			if (intID == 0) return "";
			string strReturnVal = "";
			string strSQL = "";
			SqlDataReader dtrDataReader = null;

			strSQL = "SELECT " + strField + " FROM " + strTable + " ";
			strSQL = strSQL + "WHERE " + strIDField + " = " + intID.ToString() + " ";
			SqlConnection ocnCSV = new SqlConnection(strConnectionString);
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			try
			{
				//First, make sure the connection is open.
				if (ocnCSV.State == System.Data.ConnectionState.Open) 
				{
					ocnCSV.Close();
				}
				ocnCSV.Open();
				dtrDataReader = ocmdCSV.ExecuteReader();
				if (dtrDataReader.Read())  
				{
					// Convert.ToString turns a DBNull field into an empty string, so a NULL column
					// value comes back as "".
					strReturnVal = System.Convert.ToString(dtrDataReader[strField]);
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();

			}
			
			catch (Exception scrPerr)
			{
				// On error the user sees a message through RelateMessage, and "" is returned
				// because strReturnVal has not been set.
				RelateMessage.ShowException("Read ClientMapping", scrPerr.Message);
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
			}
			return strReturnVal.Trim();
		}

		/// <summary>
		/// Returns the Name of the Job with the given Code under the given client. An empty code or
		/// a client ID of 0 returns "" without a query; the code goes in as a parameter and the
		/// client ID as an int.
		/// </summary>
		public static string GetJobName(string strJobCode, int intClientID)
		{
			if (strJobCode.Length == 0) return "";
			if (intClientID == 0) return "";
			string strReturnVal = "";
			string strSQL = "Select Name From Job Where ClientID = " + intClientID.ToString() + " and Code = @Code";
			SqlDataReader dtrDataReader = null;

			SqlConnection ocnCSV = new SqlConnection(strConnectionString);
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			ocmdCSV.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
			ocmdCSV.Parameters["@Code"].Value = strJobCode;
			try
			{
				//First, make sure the connection is open.
				if (ocnCSV.State == System.Data.ConnectionState.Open) 
				{
					ocnCSV.Close();
				}
				ocnCSV.Open();
				dtrDataReader = ocmdCSV.ExecuteReader();
				if (dtrDataReader.Read())  
				{
					strReturnVal = System.Convert.ToString(dtrDataReader["Name"]);
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();

			}
			
			catch (Exception scrPerr)
			{
				RelateMessage.ShowException("Read Job Name", scrPerr.Message);
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
			}
			return strReturnVal.Trim();
		}

		/// <summary>
		/// Reads a numeric field of the row with the given ID through StandardLookup.GetDouble. An
		/// exception returns -1, which looks the same as a stored value of -1.
		/// </summary>
		public static double GetDouble(string strTable, string strField, int intID)
		{
			double returnVal;
            SqlConnection ocnCSV = null;
            try
            {
                StandardLookup slkp = new StandardLookup();
                ocnCSV = new SqlConnection(strConnectionString);
                slkp.Connection = ocnCSV;
                slkp.TableName = strTable;
                slkp.ID = intID;
                slkp.FieldName = strField;
                returnVal = slkp.GetDouble();
                ocnCSV.Dispose();
                return returnVal;
            }
            catch
            {
                ocnCSV.Dispose();
                return -1;
            }
		} 

		/// <summary>
		/// Builds "SELECT field From table " and appends the trimmed condition exactly as given, so
		/// strCondition has to include its own WHERE or ORDER BY keywords; only the first row
		/// returned is used.
		/// </summary>
		public static DateTime GetDateTimeFieldValue(string strTableName, string strFieldName, string strCondition)
		{
			// DateTime(1,1,1) is the blank date that IsBlankDate recognises, and it is returned
			// when no row is read or when the read throws.
			DateTime dtReturn = new DateTime(01,01,01);
			string strSQL = "SELECT " + strFieldName + " From " + strTableName + " ";
			if(strCondition.Trim() != "")
			{
				strSQL += strCondition.Trim();
			}
			SqlConnection ocnCSV = new SqlConnection(strConnectionString);
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			try
			{
				if (ocnCSV.State == System.Data.ConnectionState.Open) 
				{
					ocnCSV.Close();
				}
				ocnCSV.Open();
				SqlDataReader dtrDataReader = null;
				dtrDataReader = ocmdCSV.ExecuteReader();
				if(dtrDataReader.Read())  
				{
					// A NULL column makes Convert.ToDateTime throw, and the catch below turns that
					// into the blank date.
					dtReturn = Convert.ToDateTime(dtrDataReader[strFieldName]);
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return dtReturn;
			}
			catch
			{
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return dtReturn;
			}
		}

		/// <summary>
		/// The integer form of GetDateTimeFieldValue: it returns 0 when no row is read, when the
		/// field is NULL or when the query fails.
		/// </summary>
		public static int GetIntFieldValue(string strTableName, string strFieldName, string strCondition)
		{
			int intReturn = 0;
			string strSQL = "SELECT " + strFieldName + " From " + strTableName + " ";
			if(strCondition.Trim() != "")
			{
				strSQL += strCondition.Trim();
			}
			SqlConnection ocnCSV = new SqlConnection(strConnectionString);
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			try
			{
				if (ocnCSV.State == System.Data.ConnectionState.Open) 
				{
					ocnCSV.Close();
				}
				ocnCSV.Open();
				SqlDataReader dtrDataReader = null;
				dtrDataReader = ocmdCSV.ExecuteReader();
				if(dtrDataReader.Read())  
				{
					intReturn = Convert.ToInt32(dtrDataReader[strFieldName]);
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return intReturn;
			}
			catch
			{
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return 0;
			}
		}

		/// <summary>
		/// Reads an int field from the row whose ID column equals intID. GetID(string, string, int)
		/// and GetStaffID below run the same query, so the three differ only in name. Example:
		/// ("Job", "ClientID", 12) runs SELECT ClientID FROM Job WHERE ID = 12.
		/// </summary>
		public static int GetClientID(string strTableName, string strFieldName, int intID)
		{
			int intReturn = 0;
			string strSQL = "";
			strSQL = "SELECT " + strFieldName + " FROM " + strTableName + " ";
			strSQL = strSQL + "WHERE ID = " + intID.ToString() + " ";
			SqlConnection ocnCSV = new SqlConnection(strConnectionString);
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			try
			{
				if (ocnCSV.State == System.Data.ConnectionState.Open) 
				{
					ocnCSV.Close();
				}
				ocnCSV.Open();
				SqlDataReader dtrDataReader = null;
				dtrDataReader = ocmdCSV.ExecuteReader();
				if(dtrDataReader.Read())  
				{
					intReturn = Convert.ToInt32(dtrDataReader[strFieldName]);
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return intReturn;
			}
			catch
			{
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return 0;
			}
		}

		/// <summary>
		/// This overload works in the opposite direction to GetID(string, string, string): it reads
		/// a field from a known ID rather than finding the ID for a value.
		/// </summary>
		public static int GetID(string strTableName, string strFieldName, int intID)
		{
			int intReturn = 0;
			string strSQL = "";
			strSQL = "SELECT " + strFieldName + " FROM " + strTableName + " ";
			strSQL = strSQL + "WHERE ID = " + intID.ToString() + " ";
			SqlConnection ocnCSV = new SqlConnection(strConnectionString);
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			try
			{
				if (ocnCSV.State == System.Data.ConnectionState.Open) 
				{
					ocnCSV.Close();
				}
				ocnCSV.Open();
				SqlDataReader dtrDataReader = null;
				dtrDataReader = ocmdCSV.ExecuteReader();
				if(dtrDataReader.Read())  
				{
					intReturn = Convert.ToInt32(dtrDataReader[strFieldName]);
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return intReturn;
			}
			catch
			{
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return 0;
			}
		}

		public static int GetStaffID(string strTableName, string strFieldName, int intID)
		{
			int intReturn = 0;
			string strSQL = "";
			strSQL = "SELECT " + strFieldName + " FROM " + strTableName + " ";
			strSQL = strSQL + "WHERE ID = " + intID.ToString() + " ";
			SqlConnection ocnCSV = new SqlConnection(strConnectionString);
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			try
			{
				if (ocnCSV.State == System.Data.ConnectionState.Open) 
				{
					ocnCSV.Close();
				}
				ocnCSV.Open();
				SqlDataReader dtrDataReader = null;
				dtrDataReader = ocmdCSV.ExecuteReader();
				if(dtrDataReader.Read())  
				{
					intReturn = Convert.ToInt32(dtrDataReader[strFieldName]);
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return intReturn;
			}
			catch
			{
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return 0;
			}
		}

		/// <summary>
		/// The double form of GetDateTimeFieldValue: it returns 0 when no row is read, when the
		/// field is NULL or when the query fails.
		/// </summary>
		public static double GetDoubleFieldValue(string strTableName, string strFieldName, string strCondition)
		{
			double dblReturn = 0;
			string strSQL = "SELECT " + strFieldName + " From " + strTableName + " ";
			if(strCondition.Trim() != "")
			{
				strSQL += strCondition.Trim();
			}
			SqlConnection ocnCSV = new SqlConnection(strConnectionString);
			SqlCommand ocmdCSV = new SqlCommand(strSQL, ocnCSV);
			try
			{
				if (ocnCSV.State == System.Data.ConnectionState.Open) 
				{
					ocnCSV.Close();
				}
				ocnCSV.Open();
				SqlDataReader dtrDataReader = null;
				dtrDataReader = ocmdCSV.ExecuteReader();
				if(dtrDataReader.Read())  
				{
					dblReturn = Convert.ToDouble(dtrDataReader[strFieldName]);
				}
				dtrDataReader.Close();
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return dblReturn;
			}
			catch
			{
				ocnCSV.Close();
				ocnCSV.Dispose();
				ocmdCSV.Dispose();
				return 0;
			}
		}

		/// <summary>
		/// Runs on the caller's command, so it uses whatever connection and transaction that
		/// command already carries; the connection has to be open already, and the command's
		/// CommandText is overwritten.
		/// </summary>
		public static int GetIntFieldValue(SqlCommand objCommand, string strTableName, string strFieldName, string strCondition)
		{
			int intReturn = 0;
			string strSQL = "SELECT " + strFieldName + " From " + strTableName + " ";
			if(strCondition.Trim() != "")
			{
				strSQL += strCondition.Trim();
			}
			try
			{
				SqlDataReader dtrDataReader = null;
				objCommand.CommandText = strSQL;
				dtrDataReader = objCommand.ExecuteReader();
				if(dtrDataReader.Read())  
				{
					intReturn = Convert.ToInt32(dtrDataReader[strFieldName]);
				}
				dtrDataReader.Close();
				return intReturn;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Blank text is accepted. Otherwise the text must match a display value in the lookup's
		/// data source, unless NullText is non-empty, in which case any text passes. When the check
		/// fails, focus moves to the control so the user can correct the entry.
		/// </summary>
		public static bool IsValidComboTextEntry(RelateLookUpCombo ocmb)
		{
			if (ocmb.Text.Trim() == "") return true;
			if (ocmb.Properties.GetDataSourceRowByDisplayValue(ocmb.Text) == null && ocmb.Properties.NullText == "")
			{
				ocmb.Focus();
				return false;
			}
			return true;
		}

		public static bool IsValidComboTextEntry(RelateComboBox ocmb)
		{
			if (ocmb.Text.Trim() == "") return true;
			// The trimmed text must match an item exactly, as IndexOf on the item list does; a
			// partial match fails.
			if (ocmb.Items.IndexOf(ocmb.Text.Trim()) < 0)
			{
				ocmb.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only checks that strBatchName is in the items; the combo's own text decides only whether
		/// the check runs at all.
		/// </summary>
		public static bool IsValidComboTextEntry(ComboBox ocmb, string strBatchName)
		{
			if (ocmb.Text.Trim() == "") return true;
			if (ocmb.Items.IndexOf(strBatchName) < 0)
			{
				ocmb.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Matches only midnight on 1 January of year 1, the DateTime(01,01,01) value this class
		/// uses as a blank date; milliseconds are not compared.
		/// </summary>
		public static bool IsBlankDate(DateTime dt)
		{
			if (dt.Year == 01 && dt.Month == 01 && dt.Day == 01 && dt.Hour == 00 && dt.Minute == 00 && dt.Second == 00 )
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Performs the same exact-midnight test as IsBlankDate, but for 1 January 4501.
		/// </summary>
		public static bool IsTaskBlankDate(DateTime dt)
		{
			if (dt.Year == 4501 && dt.Month == 01 && dt.Day == 01 && dt.Hour == 00 && dt.Minute == 00 && dt.Second == 00 )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Blank dates pass. Any other date must have a year from 1753 to 9999.
		/// </summary>
		public static bool IsValidDate(DateTime dtGeneral)
		{
			try
			{
				DateTime dtDate = dtGeneral;
				if(IsBlankDate(dtGeneral)) return true;
				if (dtDate.Date.Year < 1753 || dtDate.Date.Year > 9999)
				{
					return false;
				}
				if (dtDate.Date.Month < 1 || dtDate.Date.Month > 12)
				{
					return false;
				}
				if (dtDate.Date.Day < 1 || dtDate.Date.Day > 31)
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		public static bool IsLastDayOfMonth(DateTime dtInputDate)
		{
			DateTime dtDay = new DateTime(01,01,01);
			int intMonth = dtInputDate.Month;
			int intYear = dtInputDate.Year;
			// Adds one day and checks whether the month or the year went up. Example: 31 Jan
			// becomes 1 Feb and the month goes from 1 to 2; 31 Dec becomes 1 Jan, where the month
			// drops but the year rises. Both return true.
			dtDay = dtInputDate.AddDays(1);
			int intMonth2 = dtDay.Month;
			int intYear2 = dtDay.Year;

			if(intMonth2 > intMonth) return true; //month flipped over. must be last day of month.
			if(intYear2 > intYear) return true; //month flipped over. must be last day of month.

			return false;
		}

		/// <summary>
		/// Adds intIncrement months to dtInputDate, but takes the day of the month from
		/// dtFirstEntry, so a short month does not pull every later date earlier.
		/// </summary>
		public static DateTime IncreaseMonth(DateTime dtInputDate, int intIncrement, DateTime dtFirstEntry)
		{
			DateTime dtReturn = new DateTime(01,01,01);
			bool blnLastDayOfMonth = IsLastDayOfMonth(dtFirstEntry);
			
			if(blnLastDayOfMonth)
			{

				// When the first entry was a month end, each result is moved forward a day at a
				// time until it too is a month end. Example: 30 Apr plus one month is 30 May,
				// which is then stepped to 31 May.
				dtReturn = dtInputDate.AddMonths(intIncrement);
				while(!IsLastDayOfMonth(dtReturn))
				{
					dtInputDate = dtReturn;
					dtReturn = dtInputDate.AddDays(1);
				}
			}
			else
			{
				dtReturn = dtInputDate.AddMonths(intIncrement);
				// Otherwise the first entry's day is restored. Example: first entry 30 Jan, input
				// 28 Feb; adding one month gives 28 Mar, the difference is 2, and the result is 30
				// Mar.
				int intDayDiff = dtFirstEntry.Day - dtReturn.Day;
				int intMonth1 = dtReturn.Month;

				if(intDayDiff != 0)
				{
					dtReturn = dtReturn.AddDays(intDayDiff);
					int intMonth2 = dtReturn.Month;
					// If restoring the day spills into the next month, the result steps back to
					// the last day of the intended month. Example: first entry 30 Jan, input 30
					// Jan; AddMonths gives 28 Feb, adding 2 gives 2 Mar, and taking away 2 days
					// gives 28 Feb.
					if(intMonth2 > intMonth1)
					{
						intDayDiff = dtReturn.Day;
						dtReturn = dtReturn.AddDays(-1*intDayDiff);
					}
				}
			}

			return dtReturn;
		}

		public static DateTime GetNextDate(string strFrequency, DateTime dtInputDate, DateTime dtFirstEntry)
		{
			DateTime dtReturn = new DateTime(01,01,01);

			// An unknown frequency leaves the blank date DateTime(1,1,1), which IsBlankDate can
			// detect. Month-based frequencies go through IncreaseMonth, which keeps to the first
			// entry's day; the others add a fixed number of days or years, and "Annually" and
			// "Yearly" behave the same.
			switch (strFrequency)
			{
				case "Daily": 
					dtReturn = dtInputDate.AddDays(1);
					break;
				case "Weekly": 
					dtReturn = dtInputDate.AddDays(7);
					break;
				case "Fortnightly": 
					dtReturn = dtInputDate.AddDays(14);
					break;
				case "Monthly":
					dtReturn = IncreaseMonth(dtInputDate, 1, dtFirstEntry);
					break;
				case "Bi-Monthly":
					dtReturn = IncreaseMonth(dtInputDate, 2, dtFirstEntry);
					break;
				case "Quarterly":
					dtReturn = IncreaseMonth(dtInputDate, 3, dtFirstEntry);
					break;
				case "Half-Yearly":
					dtReturn = IncreaseMonth(dtInputDate, 6, dtFirstEntry);
					break;
				case "Annually":
					dtReturn = dtInputDate.AddYears(1);
					break;
				case "Yearly":
					dtReturn = dtInputDate.AddYears(1);
					break;
				case "Bi-Annually":
					dtReturn = dtInputDate.AddYears(2);
					break;
			}
			return dtReturn;
		}
		public static DateTime GetDefaultDate()
		{
			DateTime dtStart;
			DateTime dtEnd;
			// Clamps today's date into the practice year from RelateSettings. A date on or before
			// the start gives the start, and a date on or after the end gives the end.
			dtEnd = RelateSettings.PracticeYearEnd;
			dtStart = RelateSettings.PracticeYearStart;
			DateTime dtToday = DateTime.Today;

			if(dtToday <= dtStart){
				return dtStart;
			}else if(dtToday >= dtEnd){
				return dtEnd;
			}else{
				return dtToday;
			}
		}
		
		public static bool CheckValidated(string strTable, string strFieldName, string strFieldValue, int intId)
		{
            SqlConnection ocnCSV = null;
            try
            {
                StandardLookup slkp = new StandardLookup();
                ocnCSV = new SqlConnection(strConnectionString);
                slkp.Connection = ocnCSV;
                int i = 0;
                // The result is true only when FetchSelectedData returns a count below 1; a count
                // of 1 or more, or any exception, gives false.
                i = slkp.FetchSelectedData(strTable, strFieldName, strFieldValue, intId);
                if (i >= 1)
                {
                    ocnCSV.Dispose();
                    return false;
                }
                ocnCSV.Dispose();
                return true;
            }
            catch
            {
                ocnCSV.Dispose();
                return false;
            }
		}



		public static bool IsUnique(string strTable, string strFieldName, int strFieldValue, int intId)
		{
            SqlConnection ocnCSV = null;
            try
            {
                StandardLookup slkp = new StandardLookup();
                ocnCSV = new SqlConnection(strConnectionString);
                slkp.Connection = ocnCSV;
                int i = 0;
                // Follows the same pattern with GetRecCount and an integer value. Because an
                // exception also returns false, a failed check looks the same as "not unique".
                i = slkp.GetRecCount(strTable,strFieldName,strFieldValue,intId);
                if (i >= 1)
                {
                    ocnCSV.Dispose();
                    return false;
                }
                ocnCSV.Dispose();
                return true;
            }
            catch
            {
                ocnCSV.Dispose();
                return false;
            }
		}


		public static void GenerateFileAs(string strFullName,RelateComboBox objFileAs)
		{
			// Builds up to two entries, "First Middle Last Suffix" and, when that has more than
			// one word, "Suffix Last, First Middle"; the title is left out of both. Example: "Mr
			// John Paul Smith" adds "John Paul Smith" and "Smith, John Paul".
			SplitName(strFullName);

			string strFileAs = "";

			strFileAs = strFirstName.Trim();
			if(strMiddleName.Trim().Length > 0)
			{
				strFileAs += " " + strMiddleName.Trim();
			}
			if(strLastName.Trim().Length > 0)
			{
				strFileAs += " " + strLastName.Trim();
			}
			if(strSuffix.Trim().Length > 0)
			{
				strFileAs += " " + strSuffix.Trim();
			}
			if(strFileAs.Trim().Length > 0)
			{
				objFileAs.Items.Add(strFileAs.Trim());
				// The combo text is set only when it is empty, so a value the user has already
				// chosen stays in place.
				if(objFileAs.Text == "")
				{
					objFileAs.Text = strFileAs.Trim();
				}
			}

			// GetWordCount uses the same space-splitting rule as SplitName.
			if(GetWordCount(strFileAs) > 1)
			{
				if(strSuffix.Trim().Length > 0)
					strFileAs = strSuffix.Trim() + " " + strLastName.Trim() + ", ";
				else
					strFileAs = strLastName.Trim() + ", ";
 
				if(strFirstName.Trim().Length > 0)
				{
					strFileAs += strFirstName.Trim() + " ";
				}
				if(strMiddleName.Trim().Length > 0)
				{
					strFileAs += strMiddleName.Trim();
				}
				objFileAs.Items.Add(strFileAs.Trim());
			}
		}

		public static void SplitName(string strFullName)
		{
			// The five shared name fields are reset first, so parts left over from an earlier call
			// never carry into this one.
			strFirstName = "";
			strMiddleName = "";
			strLastName = "";
			strSuffix = "";
			strTitle = "";

			string [] strArray = new string[255];
			char [] charArray = new char[255];
			charArray = strFullName.Trim().ToCharArray(0,strFullName.Trim().Length);
			int End = 0;
			int nxtWord = 0;
			int startWord = 0;
			int endWord = 0;
			int NoOfDeters = 0;
			bool lastname = false;
			string tempWord;
			for(int i = 0 ; i < charArray.Length; i++)
			{
				// A word ends at a space that is followed by a non-space, so when there is a run
				// of spaces, the extra spaces stay on the end of the word before it.
				if(charArray[i] == ' ' && charArray[i+1] != ' ')
				{
					strArray[nxtWord] = strFullName.Substring(startWord,i-startWord);
					
					startWord = i + 1;
					nxtWord ++;
				}
			}
			strArray[nxtWord] = strFullName.Substring(startWord,strFullName.Length - startWord);
			End = nxtWord + 1;
			endWord = nxtWord;
			startWord = 0;
			for(int j = startWord ; j < End; j++)
			{
				// Suffix and title tests compare the word upper-cased and trimmed of trimchars, so
				// case makes no difference to the match.
				tempWord = strArray[j].ToString().ToUpper().Trim(trimchars);
				if(tempWord == "JNR" | tempWord == "JR" | tempWord == "SNR" | tempWord == "SR" | tempWord == "I" | tempWord == "II" | tempWord == "III")
				{
					// Every word from the first suffix word to the end counts as suffix, and each
					// one is counted in NoOfDeters. If the suffix is not the first word, the name
					// words are limited to those before it.
					for (int k = j; k < End; k++)
					{
						strSuffix = strSuffix + strArray[k].ToString() + " ";
						NoOfDeters ++;
					}

					if (j > 0)
					{
						lastname = true;
						startWord = 0;
						endWord = j-1;
					}
					break;
				}
			}

			if(lastname | NoOfDeters < End)
			{
				for (int m = startWord; m <= endWord; m++)
				{
					tempWord = strArray[m].ToString().ToUpper().Trim(trimchars);
					// Every word from the start through the first title word becomes the title,
					// and name words begin after it; if the title takes up all remaining words,
					// lastname is cleared.
					if(tempWord == "MR" | tempWord == "MS" | tempWord == "MISS" | tempWord == "MRS" | tempWord == "DR" | tempWord == "PROF")
					{
						for (int n = 0;n <= m; n++)
						{
							strTitle = strTitle + strArray[n].ToString() + " ";
							NoOfDeters ++;
						}
						startWord = m + 1;
						if(NoOfDeters == End) lastname = false;
						break;
					}
				}
			}

			if(lastname | NoOfDeters < End)
			{
				//
				// At least firstname
				//
				int intAct = End - NoOfDeters;

				// With a title and just one name word left, that word becomes the last name, for
				// example "Dr Smith"; otherwise the first remaining word becomes the first name.
				if(strTitle.Length > 0 && intAct == 1)
				{
					strLastName = strArray[startWord].ToString();
				}
				else
				{
					strFirstName = strArray[startWord].ToString();
				}

				// With two words left they are the first and last names; with more, the words in
				// between become the middle name, each followed by a space. Example: "John Smith
				// Jr" gives suffix "Jr ", first name John and last name Smith.
				switch (intAct)
				{
					case 1: break;
					case 2: strLastName = strArray[startWord+1].ToString();
						break;
					default: 
						for(int d = startWord + 1; d < endWord ; d++)
						{
							strMiddleName = strMiddleName + strArray[d].ToString() + " ";
						}
						strLastName = strArray[endWord].ToString();
						break;
				}
			}
		}

		/// <summary>
		/// Counts words using SplitName's rule; for example "Smith, John Paul" gives 3. Text that
		/// is empty after trimming still counts as one word.
		/// </summary>
		private static int GetWordCount(string strText)
		{
			string [] strArray = new string[255];
			char [] charArray = new char[255];
			charArray = strText.Trim().ToCharArray(0,strText.Trim().Length);
			int End = 0;
			int nxtWord = 0;
			int startWord = 0;

			for(int i = 0 ; i < charArray.Length; i++)
			{
				if(charArray[i] == ' ' && charArray[i+1] != ' ')
				{
					strArray[nxtWord] = strText.Substring(startWord,i-startWord);
					
					startWord = i + 1;
					nxtWord ++;
				}
			}
			strArray[nxtWord] = strText.Substring(startWord,strText.Length - startWord);
			End = nxtWord + 1;
			return End;
		}
		
		public static DateTime GetPracticeStartDate(DateTime dtPracticeEndDate)
		{

			// The argument is not used; the configured practice year start is always returned.
			return RelateSettings.PracticeYearStart;

		}

		/// <summary>
		/// Counts blocks of intBatchSlab days from the first Monday on or after the start date up
		/// to the end date, rounding up, and adds one for the part-week before that Monday.
		/// Example: a Wednesday start moves 5 days ahead to Monday and counts 1; an end 14 days
		/// later adds ceil(14/7) = 2, giving 3. An intBatchSlab of 0 makes Convert.ToInt32 throw an
		/// OverflowException.
		/// </summary>
		public static int GetTotalWeeks(int intBatchSlab, DateTime dtStartDate, DateTime dtEndDate)
		{
			DateTime dtFirstWDay;
			int intWeeks = 0;
			if(dtStartDate.DayOfWeek == DayOfWeek.Monday)
			{
				dtFirstWDay = dtStartDate;
			}
			else
			{
				if(dtStartDate.DayOfWeek < DayOfWeek.Monday)
				{
					// Sunday is the only day below Monday, so this adds exactly one day.
					dtFirstWDay = dtStartDate.AddDays(Math.Abs((int)dtStartDate.DayOfWeek - 1));
				}
				else
				{
					dtFirstWDay = dtStartDate.AddDays(Math.Abs(8 - (int)dtStartDate.DayOfWeek));
				}
				intWeeks++;
			}

			int intDays = (dtEndDate - dtFirstWDay).Days;
			intWeeks += Convert.ToInt32(Math.Ceiling((Convert.ToDouble(intDays) / intBatchSlab)));

			return intWeeks;
		}

		public static string GetMonthName(int intMonth)
		{
			// Maps 1 to 12 to English month names; any other value returns "".
			switch (intMonth)
			{
				case 1 : return "January";
				case 2 : return "February";
				case 3 : return "March";
				case 4 : return "April";
				case 5 : return "May";
				case 6 : return "June";
				case 7 : return "July";
				case 8 : return "August";
				case 9 : return "September";
				case 10 : return "October";
				case 11 : return "November";
				case 12 : return "December";
				default : return "";
			}
		}

		/// <summary>
		/// Convert to Hours with Minutes divided by 60
		/// </summary>
		public static double ConvertToDecimalHours(double dblTime)
		{
			// Reads the input as hours.minutes, with the two-digit fraction taken as minutes, and
			// returns decimal hours, putting the sign back at the end. Example: 1.30 gives 1 +
			// (0.30 / 60) * 100 = 1.5, and -2.45 gives -2.75.
			if(dblTime == 0) return 0;

			double dblHours = Math.Floor(Math.Abs(dblTime));

			double dblMinutes = Math.Abs(dblTime) - dblHours;
			
			// Formatting with "f" rounds the fraction to two decimals before it is parsed back, so
			// a value such as 0.2999999 is treated as 30 minutes.
			dblMinutes = Convert.ToDouble(dblMinutes.ToString("f"));

			if(dblMinutes != 0)
			{
				dblHours	= dblHours + ((dblMinutes / 60) * 100);
				if(dblTime < 0) 
					dblHours = dblHours * -1;
				return dblHours;
			}
			if(dblTime < 0) 
				dblHours = dblHours * -1;
			return dblHours;
		}


		/// <summary>
		/// Convert to Hours with Minutes devided by 100
		/// </summary>
		public static double ConvertToHoursMinutes(double dblTime)
		{
			// Works the other way, from decimal hours to hours.minutes, passing the result to
			// Round with 2. Example: 1.5 gives 1 + (0.50 / 100) * 60 = 1.3.
			if(dblTime == 0) return 0;

			double dblHours = Math.Floor(Math.Abs(dblTime));

			double dblMinutes = Math.Abs(dblTime) - dblHours;
	
			dblMinutes = Convert.ToDouble(dblMinutes.ToString("f"));

			if(dblMinutes != 0)
			{
				dblHours	= dblHours + ((dblMinutes / 100) * 60);
				if(dblTime < 0) 
					dblHours = dblHours * -1;
				dblHours = Round(dblHours,2);
				return dblHours;
			}
			if(dblTime < 0) 
				dblHours = dblHours * -1;
			dblHours = Round(dblHours,2);
			return dblHours;
		}

		/// <summary>
		/// Dependes upon Wip Type return Hours
		/// </summary>

		public static double GetTimeUnits(string strWIPTrType, double dblTime) 
		{
		
			// The hours-and-minutes conversion, the same sum as ConvertToDecimalHours, is applied
			// only for the "Hours and Minutes" type; any other type returns dblTime unchanged, so
			// 1.30 becomes 1.5 in the first case and stays 1.30 in the second.
			if(dblTime == 0) return 0;

			if(strWIPTrType == "Hours and Minutes")
			{
				double dblHours = Math.Floor(Math.Abs(dblTime));
			
				double dblMinutes = Math.Abs(dblTime) - dblHours;
			
				dblMinutes = Convert.ToDouble(dblMinutes.ToString("f"));

				if(dblMinutes != 0)
				{
					dblHours	= dblHours + ((dblMinutes / 60) * 100);
					if(dblTime < 0) 
						dblHours = dblHours * -1;
					return dblHours;
				}
				if(dblTime < 0) 
					dblHours = dblHours * -1;
				return dblHours;
			}
			else
				return dblTime;
		}

	}
}
