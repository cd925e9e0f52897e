/*
 * Reads single values and existence counts from a SQL Server database, and holds the date, name
 * and time-unit helpers that forms use with them. Each query method opens its own connection from
 * RelateVariables.ConnectionString, reads at most the first row, then closes and disposes
 * everything. Errors become a fallback value (0, -1, "", null, false or the year-1 date) instead
 * of reaching the caller, and some also show a message through RelateMessage. Several lookups go
 * through StandardLookup, which is handed a fresh connection that the calling method disposes
 * afterwards. SplitName fills class-level name fields that GenerateFileAs reads straight after, so
 * those calls must run in that order and must not interleave.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using VelroZo;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        #region methods

        /// <summary>
        /// Finds the ID of a Name row whose Name equals strValue, preferring OldNameID when several
        /// rows share the name. Rows arrive highest ID first and each read overwrites the result,
        /// so the loop stops early only on a match. Example: with IDs 9, 7 and 4 and OldNameID 7,
        /// it reads 9 then 7 and returns 7. With OldNameID 5, it reads all three and returns the
        /// lowest, 4. No matching row returns 0.
        /// </summary>
        public static int GetNameID(string strValue, int OldNameID)
        {
            // Blank or whitespace-only input returns 0 without a query. strValue must not be null,
            // because Trim runs before the try block.
            if (strValue.Trim() == "")
                return 0;


            SqlConnection myConnection = null;

            int intParameter = 0;

            try
            {

                myConnection = new SqlConnection(RelateVariables.ConnectionString);

                SqlCommand cm = new SqlCommand();

                cm.Connection = myConnection;

                myConnection.Open();
                cm.CommandText = "Select ID from Name where Name = @Name Order by ID desc";

                cm.Parameters.Add("@Name", System.Data.SqlDbType.VarChar, 50);
                cm.Parameters["@Name"].Value = strValue;

                SqlDataReader dr = cm.ExecuteReader();

                int intRetValue = 0;

                while (dr.Read())
                {
                    intRetValue = Convert.ToInt32(dr["ID"].ToString());
                    if (intRetValue == OldNameID)
                        break;
                }
                dr.Close();
                cm.Dispose();
                myConnection.Close();
                myConnection.Dispose();

                return intRetValue;

            }
            catch (SqlException)
            {
                // Only SqlException is caught and mapped to -1, which keeps it distinct from the 0
                // returned for blank or unknown names; other exception types reach the caller.
                myConnection.Dispose();
                return -1;
            }
        }



        /// <summary>
        /// Reports whether any Task row of type PHoliday exists at all. A failed query also reports
        /// false, so false can mean either no rows or an error.
        /// </summary>
        public static bool IsExistPublicHoliday()
        {
            bool booFound = false;
            SqlConnection myConnection = null;
            try
            {

                myConnection = new SqlConnection(RelateVariables.ConnectionString);

                SqlCommand cm = new SqlCommand();

                cm.Connection = myConnection;

                myConnection.Open();
                cm.CommandText = "Select Count(*) as CNT from Task Where TaskType='PHoliday'";

                SqlDataReader dr = cm.ExecuteReader();

                while (dr.Read())
                {
                    // COUNT(*) without grouping yields exactly one row, so this test runs once.
                    if (Convert.ToInt32(dr["CNT"].ToString()) > 0)
                        booFound = true;
                }
                dr.Close();
                cm.Dispose();
                myConnection.Close();
                myConnection.Dispose();

                return booFound;

            }
            catch (SqlException)
            {
                myConnection.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Checks for a PHoliday task with exactly this description, start date-time and country
        /// description. StartDateTime is compared for equality, so the time part of dtValue must
        /// match the stored value, not just the day. Any exception is shown through
        /// RelateMessage.ShowException, and the result stays false.
        /// </summary>
        public static bool IsExistPublicHoliday(string strDesc, DateTime dtValue, string strCountryDesc)
        {
            string strMyCmdText = "";
            bool boolFound = false;

            SqlDataReader objReader = null;
            strMyCmdText = "SELECT COUNT(ID) AS RECCOUNT FROM Task ";
            strMyCmdText += "WHERE TaskType='PHoliday' AND  TaskDesc=@TaskDesc and StartDateTime=@StartDateTime and CountryDesc=@CountryDesc ";

            SqlConnection objCon = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand objCommand = new SqlCommand(strMyCmdText, objCon);
            objCommand.Parameters.Add(new SqlParameter("@TaskDesc", System.Data.SqlDbType.VarChar));
            objCommand.Parameters["@TaskDesc"].Value = strDesc;
            objCommand.Parameters.Add(new SqlParameter("@StartDateTime", System.Data.SqlDbType.DateTime));
            objCommand.Parameters["@StartDateTime"].Value = dtValue;
            objCommand.Parameters.Add(new SqlParameter("@CountryDesc", System.Data.SqlDbType.VarChar));
            objCommand.Parameters["@CountryDesc"].Value = strCountryDesc;
            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objReader = objCommand.ExecuteReader();
                // A single count row comes back; a positive RECCOUNT marks the holiday as already
                // present.
                if (objReader.Read())
                {
                    if (Convert.ToInt32(objReader["RECCOUNT"]) > 0) boolFound = true;
                }
                objReader.Close();
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();

            }
            catch (Exception ex)
            {
                RelateMessage.ShowException("Checking Periods Dates Records", ex.Message);
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
            }
            return boolFound;

        }

        /// <summary>
        /// Reports whether the country has a system Deadline row in WorkflowType. The country ID is
        /// an int, so its text in the query holds only digits and an optional minus sign. A
        /// SqlException gives false.
        /// </summary>
        public static bool IsExistDeadline(int intCountryID)
        {
            bool booFound = false;
            SqlConnection myConnection = null;
            try
            {

                myConnection = new SqlConnection(RelateVariables.ConnectionString);

                SqlCommand cm = new SqlCommand();

                cm.Connection = myConnection;

                myConnection.Open();
                cm.CommandText = "Select Count(*) as CNT from WorkflowType Where Type='Deadline' and FieldType='System' and CountryID=" + intCountryID.ToString();

                SqlDataReader dr = cm.ExecuteReader();

                while (dr.Read())
                {
                    if (Convert.ToInt32(dr["CNT"].ToString()) > 0)
                        booFound = true;
                }
                dr.Close();
                cm.Dispose();
                myConnection.Close();
                myConnection.Dispose();

                return booFound;

            }
            catch (SqlException)
            {
                myConnection.Dispose();
                return false;
            }
        }
        
         /// <summary>
         /// Resolves a job ID for the client by handing strValue as Item and strField as FieldName
         /// to StandardLookup.GetJobID. The lookup gets a newly created connection, which this
         /// method disposes once the value is back. Any exception returns -1.
         /// </summary>
         public static int GetJobID(int ClientID, string strField, string strValue)
        {
            // Blank strValue returns 0 before any connection is created; it must not be null.
            if (strValue.Trim() == "")
                return 0;
            StandardLookup so;
            SqlConnection myConnection = null;

            int intParameter = 0;
            
            try
            {

                so = new StandardLookup();

                myConnection = new SqlConnection(RelateVariables.ConnectionString);

                so.Connection = myConnection;
                so.Item = strValue;
                so.FieldName = strField;
                intParameter = so.GetJobID(ClientID);

                myConnection.Dispose();

                return intParameter;

            }
            catch 
            {
                myConnection.Dispose();
                return -1;
            }

        }

        /// <summary>
        /// Reads one field of the row with the given ID from strTable through StandardLookup and
        /// returns it trimmed. ID 0 returns "" without a query, while any exception returns null,
        /// so callers must handle both an empty and a null result.
        /// </summary>
        public static string GetString(string strTable, string strField, int intID)
        {
            if (intID == 0)
                return "";

            StandardLookup so;
            SqlConnection myConnection = null;

            string strParameter = "";

            try
            {

                so = new StandardLookup();

                myConnection = new SqlConnection(RelateVariables.ConnectionString);

                so.Connection = myConnection;
                so.TableName = strTable;
                so.ID = intID;
                so.FieldName = strField;
                strParameter = so.GetString();

                myConnection.Dispose();

                return strParameter.Trim();

            }
            catch
            {
                myConnection.Dispose();
                return null;
            }


        }

        /// <summary>
        /// Keys on a caller-named ID column and queries directly instead of through StandardLookup.
        /// Table, field and ID-column names go into the SQL text as given, so they must be plain
        /// names. strField must also match the column name the reader reports, because the value is
        /// fetched by that name.
        /// </summary>
        public static string GetString(string strTable, string strField, int intID, string strIDField)
        {
            if (intID == 0)
                return "";

            string strParameter = "";
            string strMyCmdText = "";
            SqlDataReader objReader = null;
            // Example: table "Job", field "Name", ID field "ClientID" and ID 12 build "SELECT Name
            // FROM Job WHERE ClientID = 12 ".
            strMyCmdText = "SELECT ";
            strMyCmdText += strField;
            strMyCmdText += " FROM ";
            strMyCmdText += strTable;
            strMyCmdText += " " ;
            strMyCmdText += "WHERE ";
            strMyCmdText += strIDField;
            strMyCmdText += " = ";
            strMyCmdText += intID.ToString();
            strMyCmdText += " ";

            SqlConnection objCon = new SqlConnection(RelateVariables.ConnectionString);

            SqlCommand objCommand = new SqlCommand(strMyCmdText, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // Convert.ToString turns a DBNull field into an empty string, so a NULL value
                    // and a missing row both end as "".
                    strParameter = Convert.ToString(objReader[strField]);            


                }
                objReader.Close();
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, and the method still returns the trimmed value
                // read so far, normally "".
                RelateMessage.ShowException("Read ClientMapping", ex.Message);
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
            }

            return strParameter.Trim();

        }

        /// <summary>
        /// Returns the trimmed Name of the job with this code for the client. The client ID is
        /// written into the SQL as an integer, while the code travels as a VarChar parameter. Only
        /// the first matching row is read. "" comes back when none matches or an error is shown.
        /// </summary>
        public static string GetJobName(string strJobCode, int intClientID)
        {
            // An empty code or client ID 0 returns "" without a query; strJobCode must not be
            // null.
            if (strJobCode.Length == 0)
                return "";

            if (intClientID == 0)
                return "";


            string strParameter = "";
            string strMyCmdText = "";

            SqlDataReader objReader = null;
            strMyCmdText = "Select Name From Job Where ClientID = " + intClientID.ToString() + " and Code = @Code";

            SqlConnection objCon = new SqlConnection(RelateVariables.ConnectionString);

            SqlCommand objCommand = new SqlCommand(strMyCmdText, objCon);
            objCommand.Parameters.Add(new SqlParameter("@Code", System.Data.SqlDbType.VarChar));
            objCommand.Parameters["@Code"].Value = strJobCode;

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    strParameter = Convert.ToString(objReader["Name"]);


                }
                objReader.Close();
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
            }
            catch (Exception ex)
            {
                RelateMessage.ShowException("Read Job Name", ex.Message);
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
            }

            return strParameter.Trim();

        }
        
        
        /// <summary>
        /// Reads a numeric field through StandardLookup.GetDouble for the row with this ID. Unlike
        /// GetString there is no shortcut for ID 0, so the lookup always runs. Any exception
        /// returns -1.
        /// </summary>
        public static double GetDouble(string strTable, string strField, int intID)
        {

            StandardLookup so;
            SqlConnection myConnection = null;
            double dblParameter = 0;

            try
            {

                so = new StandardLookup();

                myConnection = new SqlConnection(RelateVariables.ConnectionString);

                so.Connection = myConnection;
                so.TableName = strTable;
                so.ID = intID;
                so.FieldName = strField;
                dblParameter = so.GetDouble();

                myConnection.Dispose();

                return dblParameter;

            }
            catch 
            {
                myConnection.Dispose();
                return -1;
            }


        }

        /// <summary>
        /// Returns the first row's value of one DateTime column. strCondition is appended verbatim
        /// after the table name, so it must carry its own keyword. Example: field "DueDate", table
        /// "Task" and condition "WHERE ID = 5" build "SELECT DueDate From Task WHERE ID = 5". An
        /// empty condition reads the first row of the whole table.
        /// </summary>
        public static DateTime GetDateTimeFieldValue(string strTableName, string strFieldName, string strCondition)
        {
            // This year-1 default is the value IsBlankDate recognises. It comes back when no row
            // matches, on any error, and on a NULL field, since Convert.ToDateTime throws on
            // DBNull and the catch returns the default.
            DateTime strParameter = new DateTime(1, 1, 1);
            string strMyCmdText = "";

            strMyCmdText = "SELECT ";
            strMyCmdText += strFieldName;
            strMyCmdText += " From ";
            strMyCmdText += strTableName;
            strMyCmdText += " ";

            // Only a non-blank condition is added, after trimming; strCondition must not be null.
            if (strCondition.Trim() != "")
            {
                strMyCmdText += strCondition.Trim();
            }


            SqlConnection objCon = new SqlConnection(RelateVariables.ConnectionString);

            SqlCommand objCommand = new SqlCommand(strMyCmdText, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();

                SqlDataReader objReader = null;
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    strParameter = Convert.ToDateTime(objReader[strFieldName]);


                }
                objReader.Close();
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
                return strParameter;
            }
            catch 
            {
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
                return strParameter;
            }

        }

        /// <summary>
        /// Integer counterpart of GetDateTimeFieldValue, with the same verbatim condition rule. It
        /// returns 0 for no row, a NULL field, an unconvertible value or any error, so 0 also
        /// stands for "not found".
        /// </summary>
        public static int GetIntFieldValue(string strTableName, string strFieldName, string strCondition)
        {
            int iParameter = 0;
            string strMyCmdText = "";

            strMyCmdText = "SELECT ";
            strMyCmdText += strFieldName;
            strMyCmdText += " From ";
            strMyCmdText += strTableName;
            strMyCmdText += " ";

            if (strCondition.Trim() != "")
            {
                strMyCmdText += strCondition.Trim();
            }


            SqlConnection objCon = new SqlConnection(RelateVariables.ConnectionString);

            SqlCommand objCommand = new SqlCommand(strMyCmdText, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();

                SqlDataReader objReader = null;
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    iParameter = Convert.ToInt32(objReader[strFieldName]);


                }
                objReader.Close();
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();

                return iParameter;
            }
            catch 
            {
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
                return 0;
            }


        }
        /// <summary>
        /// Reads one integer column of the row whose ID column equals intID. strFieldName names the
        /// column both in the SQL and in the reader lookup. It returns 0 when the row is missing,
        /// the field is NULL or the query fails.
        /// </summary>
        public static int GetClientID(string strTableName, string strFieldName, int intID)
        {
            int iParameter = 0;
            string strMyCmdText = "";

            strMyCmdText = "SELECT ";
            strMyCmdText += strFieldName;
            strMyCmdText += " FROM ";
            strMyCmdText += strTableName;
            strMyCmdText += " " ;

            strMyCmdText += "WHERE ID = " + intID.ToString() + " ";


            SqlConnection objCon = new SqlConnection(RelateVariables.ConnectionString);

            SqlCommand objCommand = new SqlCommand(strMyCmdText, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();

                SqlDataReader objReader = null;
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    iParameter = Convert.ToInt32(objReader[strFieldName]);


                }
                objReader.Close();
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();

                return iParameter;
            }
            catch 
            {
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
                return 0;
            }


        }

        /// <summary>
        /// Same query and fallbacks as GetClientID: it selects strFieldName from the row whose ID
        /// equals intID and returns 0 on a miss, NULL or error.
        /// </summary>
        public static int GetID(string strTableName, string strFieldName, int intID)
        {
            int iParameter = 0;
            string strMyCmdText = "";

            strMyCmdText = "SELECT ";
            strMyCmdText += strFieldName;
            strMyCmdText += " FROM ";
            strMyCmdText += strTableName;
            strMyCmdText += " " ;

            strMyCmdText += "WHERE ID = " + intID.ToString() + " ";


            SqlConnection objCon = new SqlConnection(RelateVariables.ConnectionString);

            SqlCommand objCommand = new SqlCommand(strMyCmdText, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();

                SqlDataReader objReader = null;
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    iParameter = Convert.ToInt32(objReader[strFieldName]);


                }
                objReader.Close();
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();

                return iParameter;
            }
            catch 
            {
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
                return 0;
            }


        }

        /// <summary>
        /// Same body again as GetClientID and GetID; the three methods differ only in name.
        /// </summary>
        public static int GetStaffID(string strTableName, string strFieldName, int intID)
        {
            int iParameter = 0;
            string strMyCmdText = "";

            strMyCmdText = "SELECT ";
            strMyCmdText += strFieldName;
            strMyCmdText += " FROM ";
            strMyCmdText += strTableName;
            strMyCmdText += " " ;

            strMyCmdText += "WHERE ID = " + intID.ToString() + " ";


            SqlConnection objCon = new SqlConnection(RelateVariables.ConnectionString);

            SqlCommand objCommand = new SqlCommand(strMyCmdText, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();

                SqlDataReader objReader = null;
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    iParameter = Convert.ToInt32(objReader[strFieldName]);


                }
                objReader.Close();
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();

                return iParameter;
            }
            catch 
            {
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
                return 0;
            }


        }


        /// <summary>
        /// Double counterpart of GetIntFieldValue. The condition is appended verbatim, and 0 is
        /// returned for no row, NULL or any failure.
        /// </summary>
        public static double GetDoubleFieldValue(string strTableName, string strFieldName, string strCondition)
        {
            double doubleParameter = 0;
            string strMyCmdText = "";

            strMyCmdText = "SELECT ";
            strMyCmdText += strFieldName;
            strMyCmdText += " From ";
            strMyCmdText += strTableName;
            strMyCmdText += " ";

            if (strCondition.Trim() != "")
            {
                strMyCmdText += strCondition.Trim();
            }


            SqlConnection objCon = new SqlConnection(RelateVariables.ConnectionString);

            SqlCommand objCommand = new SqlCommand(strMyCmdText, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();

                SqlDataReader objReader = null;
                objReader = objCommand.ExecuteReader();

                if (objReader.Read())
                {
                    doubleParameter = Convert.ToDouble(objReader[strFieldName]);


                }
                objReader.Close();
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
                return doubleParameter;
            }
            catch 
            {
                objCon.Close();
                objCon.Dispose();
                objCommand.Dispose();
                return 0;
            }

        }

        /// <summary>
        /// Runs the same kind of query on a command the caller owns instead of a new connection.
        /// The command must already have an open connection, plus any transaction the caller wants.
        /// Its CommandText is overwritten, and existing parameters stay attached. The connection is
        /// neither closed nor disposed here, so the caller keeps control of it. It returns 0 on a
        /// miss, NULL or any error.
        /// </summary>
        public static int GetIntFieldValue(SqlCommand objCommand, string strTableName, string strFieldName, string strCondition)
        {
            int iParameter = 0;
            string strMyCmdText = "";

            strMyCmdText = "SELECT ";
            strMyCmdText += strFieldName;
            strMyCmdText += " From ";
            strMyCmdText += strTableName;
            strMyCmdText += " ";

            if (strCondition.Trim() != "")
            {
                strMyCmdText += strCondition.Trim();
            }

            try
            {
                objCommand.CommandText = strMyCmdText;
                SqlDataReader objReader = null;
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    iParameter = Convert.ToInt32(objReader[strFieldName]);


                }
                objReader.Close();

                return iParameter;
            }
            catch 
            {
                return 0;
            }


        }


        #endregion methods

        /// <summary>
        /// Validates typed text against a lookup combo. Blank text passes, and so does text
        /// matching a display value of some data-source row. A non-empty NullText also lets
        /// unmatched text pass. On failure, focus moves to the combo so the user lands on the field
        /// to correct.
        /// </summary>
        public static bool IsValidComboTextEntry(Relate.Controls.RelateLookUpCombo ocmb)
        {
            if (ocmb.Text.Trim() == "")
                return true;

            if (ocmb.Properties.GetDataSourceRowByDisplayValue(ocmb.Text) == null && ocmb.Properties.NullText == "")
            {
                ocmb.Focus();
                return false;
            }
            return true;

        }
        /// <summary>
        /// Blank text passes; otherwise the trimmed text must be one of the combo's items. On a
        /// miss the combo gets focus and false is returned.
        /// </summary>
        public static bool IsValidComboTextEntry(Relate.Controls.RelateComboBox ocmb)
        {
            if (ocmb.Text.Trim() == "")
                return true;

            if (ocmb.Items.IndexOf(ocmb.Text.Trim()) < 0)
            {
                ocmb.Focus();
                return false;
            }

            return true;

        }
        
        /// <summary>
        /// Here the combo text only decides whether to check at all. Once it is non-blank,
        /// strBatchName, not the text, must be among the items. A blank combo passes whatever
        /// strBatchName holds.
        /// </summary>
        public static bool IsValidComboTextEntry(ComboBox ocmb, string strBatchName)
        {
            if (ocmb.Text.Trim() == "")
                return true;

            if (ocmb.Items.IndexOf(strBatchName) < 0)
            {
                ocmb.Focus();
                return false;
            }

            return true;

        }
        /// <summary>
        /// True only for midnight of new DateTime(1, 1, 1), the default returned by
        /// GetDateTimeFieldValue and GetNextDate; milliseconds are not compared.
        /// </summary>
        public static bool IsBlankDate(DateTime dt)
        {
            if (dt.Year == 1 && dt.Month == 1 && dt.Day == 1 && dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same midnight test, for 1 January of year 4501.
        /// </summary>
        public static bool IsTaskBlankDate(DateTime dt)
        {
            if (dt.Year == 4501 && dt.Month == 1 && dt.Day == 1 && dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The blank date is accepted first, since year 1 would fail the year bounds. Any other
        /// value needs a year from 1753 through 9999 inclusive, and an exception gives false.
        /// </summary>
        public static bool IsValidDate(DateTime dtGeneral)
        {
            try
            {
                DateTime dtDR = dtGeneral;
                if (RelateFunctions.IsBlankDate(dtGeneral)) return true;
                if (dtDR.Date.Year < 1753 || dtDR.Date.Year > 9999)
                {
                    return false;
                }
                else
                {
                    if (dtDR.Date.Month < 1 || dtDR.Date.Month > 12)
                    {
                        return false;
                    }
                    else
                    {
                        if (dtDR.Date.Day < 1 || dtDR.Date.Day > 31)
                        {
                            return false;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;

        }
        // returns true for the last day of month
        public static bool IsLastDayOfMonth(DateTime dtInputDate)
        {
            DateTime newDate = new DateTime(1, 1, 1);

            int iMonth = dtInputDate.Month;
            int iYear = dtInputDate.Year;

            // add 1 day to see whether the month changes
            newDate = dtInputDate.AddDays(1);
            // A rising month number catches the end of January through November. For December the
            // month drops to 1, so the year test catches it. Example: the 30th of a 30-day month
            // becomes the 1st of the next month, so the result is true. The 30th of a 31-day month
            // stays in its month, so the result is false.
            int i = newDate.Month;
            int m = newDate.Year;

            if (i > iMonth)
                return true;

            if (m > iYear)
                return true;

            return false;
        }

        /// <summary>
        /// Advances dtInputDate by intIncrement months while keeping the day anchored to
        /// dtFirstEntry, so a schedule does not drift after passing through a short month.
        /// </summary>
        public static DateTime IncreaseMonth(DateTime dtInputDate, int intIncrement, DateTime dtFirstEntry)
        {
            DateTime newDate = new DateTime(1, 1, 1);
            // When the first entry fell on a month's last day, every result is pushed to the last
            // day of its month: AddMonths, then one day at a time until IsLastDayOfMonth holds.
            // Example: from the 28th of a 28-day month, one month on gives the 28th of a 31-day
            // month, which is walked forward to the 31st.
            bool booLastDayOfMonth = IsLastDayOfMonth(dtFirstEntry);
            if (booLastDayOfMonth)
            {
                newDate = dtInputDate.AddMonths(intIncrement);

                while (IsLastDayOfMonth(newDate) == false)
                {
                    dtInputDate = newDate;
                    newDate = dtInputDate.AddDays(1);
                }
            }
            else
            {
                newDate = dtInputDate.AddMonths(intIncrement);
                // Otherwise mayReduce is the day gap between the first entry and the AddMonths
                // result; a gap appears when a short month clamped the day earlier. Example: first
                // entry on the 30th and input on the 28th; one month on gives the 28th, and
                // mayReduce 2 moves it to the 30th.
                int mayReduce = dtFirstEntry.Day - newDate.Day;
                int iMonth = newDate.Month;
                if (mayReduce != 0)
                {
                    newDate = newDate.AddDays(mayReduce);
                    int iMonthNew = newDate.Month;

                    // If restoring the day spilled into the next month, subtracting the new day
                    // number lands on the previous month's last day. Example: first entry and
                    // input on the 30th, and the target month has 28 days. AddMonths gives the
                    // 28th, adding 2 gives the 2nd of the following month, and subtracting 2
                    // returns to the 28th.
                    if (iMonthNew > iMonth)
                    {
                        mayReduce = newDate.Day;
                        newDate = newDate.AddDays(-mayReduce);
                    }
                }
            }
            return newDate;

        }
        /// <summary>
        /// Maps a frequency name to the occurrence after dtInputDate. Matching is exact and
        /// case-sensitive, and an unknown name returns the year-1 blank date. Day-based frequencies
        /// add fixed day counts, and month-based ones go through IncreaseMonth anchored on
        /// dtFirstEntry. Yearly ones use AddYears, which moves 29 February to 28 February in
        /// non-leap years.
        /// </summary>
        public static DateTime GetNextDate(string strFrequency, DateTime dtInputDate, DateTime dtFirstEntry)
        {
            DateTime nextDate = new DateTime(1, 1, 1);
            switch (strFrequency)
            {
                case "Daily":
                    nextDate = dtInputDate.AddDays(1);
                    break;
                case "Weekly":
                    nextDate = dtInputDate.AddDays(7);
                    break;
                case "Fortnightly":
                    nextDate = dtInputDate.AddDays(14);
                    break;
                case "Monthly":
                    nextDate = IncreaseMonth(dtInputDate, 1, dtFirstEntry);
                    break;
                case "Bi-Monthly":
                    nextDate = IncreaseMonth(dtInputDate, 2, dtFirstEntry);
                    break;
                case "Quarterly":
                    nextDate = IncreaseMonth(dtInputDate, 3, dtFirstEntry);
                    break;
                case "Half-Yearly":
                    nextDate = IncreaseMonth(dtInputDate, 6, dtFirstEntry);
                    break;
                case "Annually":
                    nextDate = dtInputDate.AddYears(1);
                    break;
                case "Yearly":
                    nextDate = dtInputDate.AddYears(1);
                    break;
                case "Bi-Annually":
                    nextDate = dtInputDate.AddYears(2);
                    break;
                
            }
            return nextDate;
        }


        /// <summary>
        /// Clamps today into the practice year from RelateSettings. Before PracticeYearStart it
        /// returns the start, after PracticeYearEnd it returns the end, and otherwise it returns
        /// today at midnight.
        /// </summary>
        public static DateTime GetDefaultDate()
        {
            DateTime dtReturn, dtTmp, dtPracticeStart;
            
            dtTmp = RelateSettings.PracticeYearEnd;
            dtPracticeStart = RelateSettings.PracticeYearStart;

            DateTime dt = System.DateTime.Today;

            // The start check runs first, so a start lying after both today and the end still
            // wins.
            if (dtPracticeStart > dt)
            {
                dtReturn = dtPracticeStart; 
            }
            else
            {
                if (dtTmp < dt)
                {
                    dtReturn = dtTmp;
                }
                else
                {
                    dtReturn = dt;
                }
            }
            return dtReturn;

        }
        /// <summary>
        /// Asks StandardLookup.FetchSelectedData for a count of rows matching strFieldValue in
        /// strFieldName, passing intId along. It returns true only when that count is 0. Any
        /// exception also returns false, so false means either a match or a failure.
        /// </summary>
        public static bool CheckValidated(string strTable, string strFieldName, string strFieldValue, int intId)
        {
            StandardLookup so;
            SqlConnection myConnection = null;

            try
            {

                so = new StandardLookup();

                myConnection = new SqlConnection(RelateVariables.ConnectionString);

                so.Connection = myConnection;
                int iCount = 0;
                iCount = so.FetchSelectedData(strTable, strFieldName, strFieldValue, intId);

                if (iCount >= 1 )
                {
                    myConnection.Dispose();
                    return false;
                }

                myConnection.Dispose();

                return true;

            }
            catch 
            {
                myConnection.Dispose();
                return false;
            }


        }
        /// <summary>
        /// Same shape as CheckValidated, with an integer value and StandardLookup.GetRecCount: true
        /// only for a zero count, and false for one or more or for an exception.
        /// </summary>
        public static bool IsUnique(string strTable, string strFieldName, int strFieldValue, int intId)
        {
            StandardLookup so;
            SqlConnection myConnection = null;

            try
            {

                so = new StandardLookup();

                myConnection = new SqlConnection(RelateVariables.ConnectionString);

                so.Connection = myConnection;
                int iCount = 0;
                iCount = so.GetRecCount(strTable, strFieldName, strFieldValue, intId);

                if (iCount >= 1)
                {
                    myConnection.Dispose();
                    return false;
                }

                myConnection.Dispose();

                return true;

            }
            catch 
            {
                myConnection.Dispose();
                return false;
            }


        }

        /// <summary>
        /// Offers "file as" choices for a full name. SplitName runs first because it resets and
        /// fills the class-level name fields read below. The first choice joins first, middle, last
        /// and suffix, and it becomes the combo text when that is empty. When that choice has more
        /// than one word, a "Last, First Middle" form is added too. Example: "John Paul Smith" adds
        /// "John Paul Smith" and "Smith, John Paul".
        /// </summary>
        public static void GenerateFileAs(string strFullName, Relate.Controls.RelateComboBox objFileAs)

        {
            SplitName(strFullName);
            string strMyValueMemberFieldValue = "";
            strMyValueMemberFieldValue = strFirstName.Trim();

            if (strMiddleName.Trim().Length > 0)
            {
                strMyValueMemberFieldValue = strMyValueMemberFieldValue + " " + strMiddleName.Trim();
            }
            if (strLastName.Trim().Length > 0)
            {
                strMyValueMemberFieldValue = strMyValueMemberFieldValue + " " + strLastName.Trim();
            }
            if (strSuffix.Trim().Length > 0)
            {
                strMyValueMemberFieldValue = strMyValueMemberFieldValue + " " + strSuffix.Trim();
            }

            if (strMyValueMemberFieldValue.Trim().Length > 0)
            {
                objFileAs.Items.Add(strMyValueMemberFieldValue.Trim());
                if (objFileAs.Text == "")
                {
                    objFileAs.Text = strMyValueMemberFieldValue.Trim();
                }
            }
            // GetWordCount splits on spaces the same way SplitName does, so a single-word name
            // gets no reversed form.
            if (GetWordCount(strMyValueMemberFieldValue) > 1)
            {
                // The reversed form leaves out both the suffix and the title.
                strMyValueMemberFieldValue = strLastName.Trim() + ", ";

                if (strFirstName.Trim().Length > 0)
                {
                    strMyValueMemberFieldValue = strMyValueMemberFieldValue + strFirstName.Trim() + " ";
                }

                if (strMiddleName.Trim().Length > 0)
                {
                    strMyValueMemberFieldValue += strMiddleName.Trim();
                }
                objFileAs.Items.Add(strMyValueMemberFieldValue.Trim());

            }

        }


        /// <summary>
        /// Breaks strFullName into title, first, middle and last name, and suffix, writing them to
        /// the class-level fields strTitle, strFirstName, strMiddleName, strLastName and strSuffix.
        /// Title, suffix and middle name keep a trailing space after each piece. Example: "Mr John
        /// Smith Jr" gives title "Mr ", first "John", last "Smith" and suffix "Jr ".
        /// </summary>
        public static void SplitName(string strFullName)
        {

            // Clear Vars
            strFirstName = "";
            strMiddleName = "";
            strLastName = "";
            strSuffix = "";
            strTitle = "";


            // create and clear string array
            string[] strNamePart = new string[255];

            char[] strValue = new char[255];	// character array to hold field name characters

            strValue = strFullName.Trim().ToCharArray(0, strFullName.Trim().Length);

            int i = 0, j = 0, k = 0, m = 0, n = 0;

            bool bKey = false;

            // split the name in to pieces and fill the string array
            for (int q = 0; q < strValue.Length; q++)
            {
                // A piece ends at a space followed by a non-space. A run of spaces therefore
                // splits only once, at its last space, and the piece keeps the earlier spaces; the
                // checks below trim with trimchars before comparing.
                if (strValue[q] == ' ' && strValue[q + 1] != ' ')
                {
                    strNamePart[j] = strFullName.Substring(k, q - k);
                    k = q + 1;
                    j++;
                }
            }

            // pick up the last one
            strNamePart[j] = strFullName.Substring(k, strFullName.Length - k);

            // i = total no of pieces in name = pointer to last array element
            i = j + 1;
            // i is the piece count and n is the index of the last piece that can hold a name; a
            // suffix moves n back to the piece before it.
            n = j;

            // k is the pointer to the name array element from where the name parts start

            k = 0;


            //-------------------------------------------------------//
            // find a Suffix             					         //
            //-------------------------------------------------------//
            for (int q = k; q < i; q++)
            {
                // The suffix scan covers every piece. The first match takes itself and all later
                // pieces into strSuffix, with m counting the pieces used up.
                string strCheckSuffix = strNamePart[q].ToString().ToUpper().Trim(trimchars);

                if (strCheckSuffix == "JNR" | strCheckSuffix == "JR" | strCheckSuffix == "SNR" | strCheckSuffix == "SR" | strCheckSuffix == "I" | strCheckSuffix == "II" | strCheckSuffix == "III")
                {
                    for (int a = q; a < i; a++)
                    {
                        strSuffix = strSuffix + strNamePart[a].ToString() + " ";
                        m++;
                    }
                    // A suffix in the first position leaves bKey false and uses up every piece, so
                    // nothing else is filled: "Jr Smith" yields only the suffix "Jr Smith ".
                    if (q > 0)
                    {
                        bKey = true;
                        k = 0;
                        n = q - 1;
                    }
                    break;
                }
            }
            //-------------------------------------------------------//
            // check for a title and family name                     //
            //-------------------------------------------------------//
            if (bKey == true | m < i)
            {
                // The title scan runs over the pieces before any suffix. The first title found
                // takes every piece from the start through itself, and k moves to the piece after
                // it.
                for (int q = k; q <= n; q++)
                {
                    string strCheckTitle = strNamePart[q].ToString().ToUpper().Trim(trimchars);
                    if (strCheckTitle == "MR" | strCheckTitle == "MS" | strCheckTitle == "MISS" | strCheckTitle == "MRS" | strCheckTitle == "DR" | strCheckTitle == "PROF")
                    {
                        for (int a = 0; a <= q; a++)
                        {
                            strTitle = strTitle + strNamePart[a].ToString() + " ";
                            m++;
                        }

                        k = q + 1;

                        // If title and suffix used up all pieces, bKey is cleared so the name step
                        // below is skipped.
                        if (m == i) bKey = false;

                        break;
                    }
                }
            }

            // update the name elements
            if (bKey == true | m < i)
            {
                // Difference is the number of pieces left for names, starting at k. With a title
                // and one piece left, that piece becomes the last name, so "Mr Smith" gives last
                // "Smith". Otherwise the first remaining piece becomes the first name.
                int Difference = i - m;

                if (strTitle.Length > 0 && (Difference == 1))
                {
                    strLastName = strNamePart[k].ToString();
                }
                else
                {
                    strFirstName = strNamePart[k].ToString();
                }

                // Two remaining pieces give first and last name. Three or more put pieces k+1
                // through n-1 into strMiddleName and piece n into strLastName. One piece adds
                // nothing further.
                switch (Difference)
                {
                    case 1:
                        break;
                    case 2:
                        strLastName = strNamePart[k + 1].ToString();
                        break;
                    default:
                        for (int q = k + 1; q < n; q++)
                        {
                            strMiddleName = strMiddleName + strNamePart[q].ToString() + " ";
                        }
                        strLastName = strNamePart[n].ToString();
                        break;
                }
            }

        }

        /// <summary>
        /// Counts space-separated pieces the way SplitName cuts them, returning one more than the
        /// number of space-to-non-space breaks. An empty string still counts as 1, and "John Paul
        /// Smith" counts 3.
        /// </summary>
        static private int GetWordCount(string strText)
        {
            // create and clear string array
            string[] strNamePart = new string[255];

            char[] strValue = new char[255];	// character array to hold field name characters

            strValue = strText.Trim().ToCharArray(0, strText.Trim().Length);

            int i = 0, j = 0, k = 0;

            // split the name in to pieces and fill the string array
            for (int q = 0; q < strValue.Length; q++)
            {
                if (strValue[q] == ' ' && strValue[q + 1] != ' ')
                {
                    strNamePart[j] = strText.Substring(k, q - k);
                    k = q + 1;
                    j++;
                }
            }

            // pick up the last one
            strNamePart[j] = strText.Substring(k, strText.Length - k);

            // i = total no of pieces in name = pointer to last array element
            i = j + 1;

            return i;


        }

        /// <summary>
        /// Always returns RelateSettings.PracticeYearStart; dtPracticeEndDate does not affect the
        /// result.
        /// </summary>
        public static DateTime GetPracticeStartDate(DateTime dtPracticeEndDate)
        {
            return RelateSettings.PracticeYearStart;

        }

        /// <summary>
        /// Counts batch periods between two dates. A start that is not a Monday first moves to the
        /// next Monday and counts as one part-period. The whole days from that Monday to dtEndDate
        /// are then divided by intBatchSlab and rounded up. Example: a Wednesday start, an end 20
        /// days after the following Monday and a slab of 7 give 1 + ceiling(20 / 7) = 1 + 3 = 4.
        /// </summary>
        public static int GetTotalWeeks(int intBatchSlab, DateTime dtStartDate, DateTime dtEndDate)
        {
            DateTime weekFirst;
            int iWeekCount = 0;

            if (dtStartDate.DayOfWeek == System.DayOfWeek.Monday)
            {
                weekFirst = dtStartDate;
            }
            else if (dtStartDate.DayOfWeek < System.DayOfWeek.Monday)
            {
                // Sunday is the only day with a DayOfWeek value below Monday, so this branch adds
                // one day.
                weekFirst = dtStartDate.AddDays(Math.Abs((int)dtStartDate.DayOfWeek - 1));
                iWeekCount++;
            }
            else
            {
                // Tuesday through Saturday add 8 minus the day value, landing on the next Monday;
                // for example, Wednesday (3) adds 5.
                weekFirst = dtStartDate.AddDays(Math.Abs(8 - (int)dtStartDate.DayOfWeek));
                iWeekCount++;
            }

            TimeSpan ts = dtEndDate - weekFirst;
            double iDays = ts.Days;
            // ts.Days drops any partial day. An end before that Monday gives a negative span,
            // which can lower the count.
            iWeekCount = iWeekCount + Convert.ToInt32(Math.Ceiling(iDays / intBatchSlab));

            return iWeekCount;

        }


        /// <summary>
        /// Returns the English month name for 1 through 12, and "" for any other number.
        /// </summary>
        public static string GetMonthName(int intMonth)
        {
            string strMonth = "";
            
            switch (intMonth)
            {
                case 1:
                    strMonth = "January";
                    break;
                case 2:
                    strMonth = "February";
                    break;
                case 3:
                    strMonth = "March";
                    break;
                case 4:
                    strMonth = "April";
                    break;
                case 5:
                    strMonth = "May";
                    break;
                case 6:
                    strMonth = "June";
                    break;
                case 7:
                    strMonth = "July";
                    break;
                case 8:
                    strMonth = "August";
                    break;
                case 9:
                    strMonth = "September";
                    break;
                case 10:
                    strMonth = "October";
                    break;
                case 11:
                    strMonth = "November";
                    break;
                case 12:
                    strMonth = "December";
                    break;
                
            }

            return strMonth;
        }

        // this function converts 1:30 hours and minutes to 1.50 decimal hours for calculations:
        public static double ConvertToDecimalHours(double dblTime)
        {
            // Zero returns at once; otherwise the sign is set aside for the arithmetic and
            // restored at the end.
            if (dblTime == 0)
                return 0;

            double intUnits;
            intUnits = Math.Floor(Math.Abs(dblTime)); //take whole part here.
            double dblMinutes;
            dblMinutes = Math.Abs(dblTime) - intUnits;
            // The "f" format rounds away floating error in the fraction, using the current
            // culture's default decimal digits for both formatting and parsing. Example: 1.30 - 1
            // gives 0.30000000000000004, which becomes 0.30.
            dblMinutes = Convert.ToDouble(dblMinutes.ToString("f"));
            if (dblMinutes != 0)
            {
                // The fraction holds minutes as hundredths, so minutes / 60 * 100 turns them into
                // hours. Example: 1.30 becomes 1 + 0.30 / 60 * 100 = 1.5, and -2.45 becomes -2.75.
                intUnits += ((dblMinutes / 60) * 100);

                if (dblTime < 0)
                    intUnits = -1 * intUnits;
                return intUnits;
            }
            else
            {
                if (dblTime < 0)
                    intUnits = -1 * intUnits;
                return intUnits;
            }
        }
        // this functio converts 1.50 decimal hours to 1:30 hours and minutes for system usage:
        public static double ConvertToHoursMinutes(double dblTime)
        {


            if (dblTime == 0)
                return 0;

            double intUnits;
            intUnits = Math.Floor(Math.Abs(dblTime)); //take whole part here.
            double dblMinutes;
            dblMinutes = Math.Abs(dblTime) - intUnits;
            dblMinutes = Convert.ToDouble(dblMinutes.ToString("f"));
            if (dblMinutes != 0)
            {
                // The reverse scaling reads the fraction as hundredths of an hour and turns it
                // into minutes. Example: 1.50 becomes 1 + 0.50 / 100 * 60 = 1.30. The result then
                // goes through Round with 2 places.
                intUnits += ((dblMinutes / 100) * 60);

                if (dblTime < 0)
                    intUnits = -1 * intUnits;
                intUnits = Round(intUnits, 2);
                return intUnits;
            }
            else
            {
                if (dblTime < 0)
                    intUnits = -1 * intUnits;
                intUnits = Round(intUnits, 2);
                return intUnits;
            }
        }

        /// <summary>
        /// For the "Hours and Minutes" type this is the same conversion as ConvertToDecimalHours,
        /// so 2.45 becomes 2.75. Any other type string returns dblTime unchanged.
        /// </summary>
        public static double GetTimeUnits(string strWIPTrType, double dblTime)
        {
            if (dblTime == 0)
                return 0;

            if (strWIPTrType == "Hours and Minutes")
            {
                double intUnits;
                intUnits = Math.Floor(Math.Abs(dblTime)); //take whole part here.
                double dblMinutes;
                dblMinutes = Math.Abs(dblTime) - intUnits;
                dblMinutes = Convert.ToDouble(dblMinutes.ToString("f"));
                if (dblMinutes != 0)
                {
                    intUnits += ((dblMinutes / 60) * 100);

                    if (dblTime < 0)
                        intUnits = -1 * intUnits;
                    return intUnits;
                }
                else
                {
                    if (dblTime < 0)
                        intUnits = -1 * intUnits;
                    return intUnits;
                }


            }
            else
                return dblTime;

        }

        /// <summary>
        /// Checks that an hours-and-minutes value has a minutes part from 0 to 59, ignoring the
        /// sign; other types always pass.
        /// </summary>
        public static bool IsValidTimeUnits(string strWIPTrType, double dblTime)
        {
            if (strWIPTrType == "Hours and Minutes")
            {
                dblTime = Math.Abs(dblTime);
                // Below one hour the value itself is the minutes fraction, so 0.59 passes and 0.60
                // fails.
                if (Math.Abs(dblTime) < 1)
                {
                    double dblTmpNow = Math.Abs(dblTime);
                    if (dblTmpNow >= 0.60 )
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    // check if whole and part both are there e.g. 1.20
                    // then decimal point should be digit <=59
                    double dblTmpNow = Math.Floor(dblTime);
                    // From one hour up, the fraction times 100 is rounded with "f" and must lie in
                    // 0..59: 1.59 passes, while 1.60 gives 60 and fails.
                    double dblDec = (dblTime - dblTmpNow) * 100;
                    dblDec = Convert.ToDouble(dblDec.ToString("f"));
                    if (dblDec >= 0 && dblDec <= 59)
                    {
                        return true;
                    }
                }
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Moves dtBatchStartDate to a Monday. A Monday stays put, a Sunday moves one day ahead,
        /// and Tuesday through Saturday skip the nearest Monday and land on the one after it.
        /// boolStart does not change the result.
        /// </summary>
        public static DateTime GetFortnightBatchStartEnd(bool boolStart, DateTime dtBatchStartDate)
        {
            DateTime weekFirst;
            if (dtBatchStartDate.DayOfWeek == System.DayOfWeek.Monday)
            {
                weekFirst = dtBatchStartDate;
            }
            else if (dtBatchStartDate.DayOfWeek < System.DayOfWeek.Monday)
            {
                weekFirst = dtBatchStartDate.AddDays(Math.Abs((int)dtBatchStartDate.DayOfWeek - 1));
            }
            else
            {
                // The offset is 15 minus the day value, so Tuesday (2) adds 13 and Saturday (6)
                // adds 9.
                weekFirst = dtBatchStartDate.AddDays(Math.Abs(15 - (int)dtBatchStartDate.DayOfWeek));
            }
            return weekFirst;

        }



    }

}
