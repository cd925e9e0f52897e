/*
 * Loads and clears the mandatory-field settings kept in SQL Server through the shared Connection,
 * and builds a short date pattern from the current culture. FetchStaffMandatoryData first asks
 * HasMandatoryData whether staff settings exist. If they do, it reads STAFFMANDATORY, turns stored
 * ids into text through PopulateDescription and PopulateName, formats dates with GetDateFormat,
 * and fills 67 fixed array slots. If they don't, it fills the same slots with empty values. Both
 * delete methods open the connection only when it is closed and leave it open afterward. They run
 * one statement inside a transaction and report a SqlException through ErrorMsg and a false
 * return.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

namespace VelroZo
{
  public partial class clsSettings
  {
    /// <summary>
    /// Rebuilds the culture's short date pattern as a fixed three-part pattern with two-digit parts
    /// and a two-digit year. It reads the first character of the pattern and the character just
    /// after each of the first and last separators. For en-US "M/d/yyyy" with "/" this gives "MM/"
    /// then "MM/dd/" then "MM/dd/yy". For "yyyy-MM-dd" it gives "yy-MM-dd". Any other outcome falls
    /// back to day-month-year order with the culture separator.
    /// </summary>
    private string GetDateFormat()
    {
      string currentDateFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
      string separator = DateTimeFormatInfo.CurrentInfo.DateSeparator.ToString();
      // Only a pattern for which GetOccurance returns 2 is broken apart. Any other count goes
      // straight to the default at the else branch.
      if (this.GetOccurance(currentDateFormat, separator) == 2)
      {
        try
        {
          // The first and last indexes mark the two separators. A character is read just after
          // each one, so the three parts may have any width, as in "d" versus "dd".
          int firstSeparator = currentDateFormat.IndexOf(separator);
          int lastSeparator = currentDateFormat.LastIndexOf(separator);
          string format = "";
          // The letter is compared after ToUpper, so "d" and "D" match alike. Only one of these
          // three tests can match a single character, so at most one prefix is set.
          if (currentDateFormat.Substring(0, 1).ToUpper() == "D")
            format = "dd" + separator;
          if (currentDateFormat.Substring(0, 1).ToUpper() == "M")
            format = "MM" + separator;
          if (currentDateFormat.Substring(0, 1).ToUpper() == "Y")
            format = "yy" + separator;
          // Appends the middle part. If that character is none of D, M or Y, nothing is added
          // here, and the check on the return line later rejects the result.
          if (currentDateFormat.Substring(firstSeparator + 1, 1).ToUpper() == "D")
            format = format + "dd" + separator;
          if (currentDateFormat.Substring(firstSeparator + 1, 1).ToUpper() == "M")
            format = format + "MM" + separator;
          if (currentDateFormat.Substring(firstSeparator + 1, 1).ToUpper() == "Y")
            format = format + "yy" + separator;
          // Appends the last part with no trailing separator. If the separator is the last
          // character of the pattern, Substring throws, and the catch below returns the default.
          if (currentDateFormat.Substring(lastSeparator + 1, 1).ToUpper() == "D")
            format += "dd";
          if (currentDateFormat.Substring(lastSeparator + 1, 1).ToUpper() == "M")
            format += "MM";
          if (currentDateFormat.Substring(lastSeparator + 1, 1).ToUpper() == "Y")
            format += "yy";
          // The result is accepted only when it is non-blank and contains "dd", "MM" and "yy". A
          // pattern that repeats one part, such as two day parts, lacks the third token and falls
          // back to "dd" + separator + "MM" + separator + "yy".
          return !(format.Trim() == "") ? (format.IndexOf("dd") >= 0 && format.IndexOf("MM") >= 0 && format.IndexOf("yy") >= 0 ? format : "dd" + separator + "MM" + separator + "yy") : "dd" + separator + "MM" + separator + "yy";
        }
        catch
        {
          // Any exception from the index and substring work, such as reading past the end of the
          // pattern, yields the default day-month-year pattern instead of failing the caller.
          return "dd" + separator + "MM" + separator + "yy";
        }
      }
      else
        return "dd" + separator + "MM" + separator + "yy";
    }

    /// <summary>
    /// Removes every MandatoryFields row whose TYPE equals OptionType and returns true after the
    /// commit. The value goes in as a VarChar parameter, so it is never spliced into the SQL text.
    /// When no rows match, the method still commits and returns true.
    /// </summary>
    public bool DeleteDataToMandatory(string OptionType)
    {
      string cmdText = "DELETE FROM MandatoryFields WHERE TYPE = @TYPE1";
      SqlCommand sqlCommand = new SqlCommand(cmdText, this.Connection);
      SqlTransaction sqlTransaction = null;
      // The parameter is added by name and its value assigned on the next line. Both must happen
      // before ExecuteNonQuery, or the statement runs without a value for its placeholder.
      sqlCommand.Parameters.Add(new SqlParameter("@Type1", SqlDbType.VarChar));
      sqlCommand.Parameters["@Type1"].Value = OptionType;
      try
      {
        // The connection is shared with other members of the class. It is opened only when closed
        // and is not closed here, so a later call can reuse it.
        if (this.Connection.State == ConnectionState.Closed)
          this.Connection.Open();
        // The transaction has to be attached to the command before execution. On an open
        // connection that has a pending transaction, SqlCommand refuses to run a command whose
        // Transaction property is not set.
        sqlTransaction = this.Connection.BeginTransaction();
        sqlCommand.Transaction = sqlTransaction;
        sqlCommand.ExecuteNonQuery();
        sqlTransaction.Commit();
        Cursor.Current = Cursors.Default;
      }
      catch (SqlException ex)
      {
        // Only SqlException is handled here. The full exception text, stack included, goes into
        // ErrorMsg for the caller to read after a false return. Other exception types pass out of
        // the method after the finally block runs.
        this.ErrorMsg = ex.ToString();
        if (sqlTransaction != null)
          sqlTransaction.Rollback();
        sqlCommand.Dispose();
        return false;
      }
      finally
      {
        // Runs on every path, including the early return false. The command and any transaction
        // are released here, but the connection is left open.
        sqlCommand.Dispose();
        if (sqlTransaction != null)
          sqlTransaction.Dispose();
      }
      // Reached only when the delete committed without a SqlException.
      return true;
    }

    /// <summary>
    /// Empties a whole table whose name is given in OptionType, with no WHERE clause, so every row
    /// goes. It uses the same open, transaction, commit and rollback pattern as
    /// DeleteDataToMandatory and returns false on a SqlException.
    /// </summary>
    public bool DeleteMandatoryData(string OptionType)
    {
      // A table name can't be passed as a parameter, so it is bracket-quoted and each "]" is
      // doubled to keep it one identifier. For example, "Staff]X" becomes "[Staff]]X]". A null
      // name becomes "[]", which the server rejects, so the catch handles it as a SqlException.
      string cmdText = "DELETE FROM [" + (OptionType ?? "").Replace("]", "]]") + "]";
      SqlCommand sqlCommand = new SqlCommand(cmdText, this.Connection);
      SqlTransaction sqlTransaction = null;
      try
      {
        // Same rule as the other delete: the shared connection is opened if needed and left open
        // afterward.
        if (this.Connection.State == ConnectionState.Closed)
          this.Connection.Open();
        sqlTransaction = this.Connection.BeginTransaction();
        sqlCommand.Transaction = sqlTransaction;
        sqlCommand.ExecuteNonQuery();
        sqlTransaction.Commit();
        Cursor.Current = Cursors.Default;
      }
      catch (SqlException ex)
      {
        // On failure the partial delete is rolled back. The table keeps its rows, and ErrorMsg
        // holds the exception text.
        this.ErrorMsg = ex.ToString();
        if (sqlTransaction != null)
          sqlTransaction.Rollback();
        sqlCommand.Dispose();
        return false;
      }
      finally
      {
        sqlCommand.Dispose();
        if (sqlTransaction != null)
          sqlTransaction.Dispose();
      }
      return true;
    }

    /// <summary>
    /// Fills StaffMandatoryRecords slots 0 to 66 with one label, one display value and one
    /// mandatory flag per staff field. The caller must pass an array of at least 67 elements, or
    /// the indexing throws. Slot order is fixed, and both branches write the same indexes.
    /// </summary>
    public void FetchStaffMandatoryData(ref StaffMandatoryRecord[] StaffMandatoryRecords)
    {
      // Shows the wait cursor for the database work. It is set back to Default only after the
      // reader loop finishes normally.
      Cursor.Current = Cursors.WaitCursor;
      // When no staff settings exist, the else branch writes empty defaults instead of querying
      // the table.
      if (this.HasMandatoryData("StaffMandatory"))
      {
        // Reads the whole table with "*". Columns are then read by name, so the column order in
        // the table does not matter.
        string cmdText = "SELECT * FROM STAFFMANDATORY";
        SqlCommand sqlCommand = new SqlCommand(cmdText, this.Connection);
        SqlDataReader sqlDataReader = null;
        try
        {
          // The same format is applied to the unit and budget figures. For example, "7.5" shows as
          // "7.50" and "1234.567" shows as "1234.57" under the current culture.
          string format = "0.00";
          if (this.Connection.State == ConnectionState.Closed)
            this.Connection.Open();
          sqlDataReader = sqlCommand.ExecuteReader();
          // Each row overwrites the same 67 slots, so when several rows exist, the last one read
          // wins. When the table returns no rows, the loop never runs and the array keeps whatever
          // the caller put in it.
          while (sqlDataReader.Read())
          {
            // These seven ids must be present and numeric. An empty value, which is what a NULL
            // column gives from ToString, makes int.Parse throw FormatException. The SqlException
            // handler doesn't catch that, so it leaves the method after finally closes the reader.
            int officeId = int.Parse(sqlDataReader["OfficeID"].ToString());
            int deptId = int.Parse(sqlDataReader["DeptID"].ToString());
            int partnerId = int.Parse(sqlDataReader["PartnerID"].ToString());
            int managerId = int.Parse(sqlDataReader["ManagerID"].ToString());
            int gradeId = int.Parse(sqlDataReader["GradeID"].ToString());
            int statusId = int.Parse(sqlDataReader["StatusID"].ToString());
            int defWipId = int.Parse(sqlDataReader["DefWIPID"].ToString());
            // Unlike the seven ids above, these two default to 0 when parsing fails.
            int defNonChWipId = 0;
            int defCostCentreId = 0;
            // The empty catch swallows both a missing column (the reader indexer throws) and an
            // empty or non-numeric value. Either way the id stays 0 and is still passed to
            // PopulateDescription.
            try
            {
              defNonChWipId = int.Parse(sqlDataReader["DefNonChWIPID"].ToString());
            }
            catch
            {
            }
            try
            {
              defCostCentreId = int.Parse(sqlDataReader["DefCostCentreID"].ToString());
            }
            catch
            {
            }
            // Every lookup runs while the reader is still open on the same connection. Each row
            // makes nine extra lookup calls before any slot is written.
            string officeDescription = this.PopulateDescription("Office", officeId);
            string departmentDescription = this.PopulateDescription("Department", deptId);
            string partnerName = this.PopulateName("Staff", partnerId);
            string managerName = this.PopulateName("Staff", managerId);
            string gradeDescription = this.PopulateDescription("StaffGrade", gradeId);
            string statusDescription = this.PopulateDescription("StaffStatus", statusId);
            string defWipDescription = this.PopulateDescription("WIPAnalysis", defWipId);
            string defNonChWipDescription = this.PopulateDescription("WIPAnalysis", defNonChWipId);
            string costCentreDescription = this.PopulateDescription("CostCentre", defCostCentreId);
            // A flag is true only when the column text is exactly "Yes". Comparison is
            // case-sensitive, so "yes", "Y" or an empty value all give false.
            StaffMandatoryRecords[0] = new StaffMandatoryRecord("Office", officeDescription, sqlDataReader["OfficeMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[1] = new StaffMandatoryRecord("Department", departmentDescription, sqlDataReader["DeptMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[2] = new StaffMandatoryRecord("Type", sqlDataReader["StaffType"].ToString(), sqlDataReader["TypeMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[3] = new StaffMandatoryRecord("Partner", partnerName, sqlDataReader["PartnerMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[4] = new StaffMandatoryRecord("Manager", managerName, sqlDataReader["ManagerMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[5] = new StaffMandatoryRecord("Staff Grade", gradeDescription, sqlDataReader["GradeMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[6] = new StaffMandatoryRecord("Title", sqlDataReader["Title"].ToString(), sqlDataReader["TitleMandatory"].ToString() == "Yes");
            // Status is always marked mandatory, whatever the stored settings say. The
            // empty-default branch marks it false.
            StaffMandatoryRecords[7] = new StaffMandatoryRecord("Status", statusDescription, true);
            DateTime dateTime;
            // An empty TakeOnDate gives an empty display value instead of a parse attempt, so a
            // NULL date does not throw.
            if (sqlDataReader["TakeOnDate"].ToString().Length > 0)
            {
              // The stored value is turned to text and parsed back with the current culture, then
              // shown in the GetDateFormat pattern. The displayed year is therefore always two
              // digits. GetDateFormat is worked out again for each date on each row.
              dateTime = Convert.ToDateTime(sqlDataReader["TakeOnDate"].ToString());
              StaffMandatoryRecords[8] = new StaffMandatoryRecord("Date of Joining", dateTime.ToString(this.GetDateFormat()), sqlDataReader["TakeonDateMandatory"].ToString() == "Yes");
            }
            else
              StaffMandatoryRecords[8] = new StaffMandatoryRecord("Date of Joining", "", sqlDataReader["TakeonDateMandatory"].ToString() == "Yes");
            if (sqlDataReader["LeavingDate"].ToString().Length > 0)
            {
              dateTime = Convert.ToDateTime(sqlDataReader["LeavingDate"].ToString());
              StaffMandatoryRecords[9] = new StaffMandatoryRecord("Date of Leaving", dateTime.ToString(this.GetDateFormat()), sqlDataReader["LeavingMandatory"].ToString() == "Yes");
            }
            else
              StaffMandatoryRecords[9] = new StaffMandatoryRecord("Date of Leaving", "", sqlDataReader["LeavingMandatory"].ToString() == "Yes");
            // Slots 10 to 12 show the looked-up descriptions, not the raw ids. That includes the
            // zero ids left by a failed parse above.
            StaffMandatoryRecords[10] = new StaffMandatoryRecord("Default Chargeable WIP Analysis", defWipDescription, sqlDataReader["DefWIPMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[11] = new StaffMandatoryRecord("Def. Non-Chargeable WIP Analysis", defNonChWipDescription, sqlDataReader["DefNonChWIPMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[12] = new StaffMandatoryRecord("Default Cost Centre", costCentreDescription, sqlDataReader["DefCostCentreMandatory"].ToString() == "Yes");
            // Accountable Units and both budgets go through double.Parse and then the "0.00"
            // format. An empty or non-numeric value throws FormatException, which, like the id
            // parses, is not caught here.
            StaffMandatoryRecords[13] = new StaffMandatoryRecord("Accountable Units", double.Parse(sqlDataReader["AccUnits"].ToString()).ToString(format), sqlDataReader["AccUnitsMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[14] = new StaffMandatoryRecord("Budget Based on Units/%", sqlDataReader["BudgetOn"].ToString(), sqlDataReader["BudgetOnMandatory"].ToString() == "Yes");
            // BudgetOn is shown as stored text. Only the two budget amounts on either side of it
            // are reformatted.
            StaffMandatoryRecords[15] = new StaffMandatoryRecord("Chargeable Budget", double.Parse(sqlDataReader["BudgetCh"].ToString()).ToString(format), sqlDataReader["BudgetChMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[16] = new StaffMandatoryRecord("Non-Chargeable Budget", double.Parse(sqlDataReader["BudgetNonCh"].ToString()).ToString(format), sqlDataReader["BudgetNonChMandatory"].ToString() == "Yes");
            // Slots 17 to 32 are two blocks of eight address fields each: four lines, city,
            // county, post code and country. The second block repeats the first with the column
            // suffix 2 in place of 1.
            StaffMandatoryRecords[17] = new StaffMandatoryRecord("Home Address1", sqlDataReader["Addr11"].ToString(), sqlDataReader["Addr11Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[18] = new StaffMandatoryRecord("Home Address2", sqlDataReader["Addr12"].ToString(), sqlDataReader["Addr12Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[19] = new StaffMandatoryRecord("Home Address3", sqlDataReader["Addr13"].ToString(), sqlDataReader["Addr13Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[20] = new StaffMandatoryRecord("Home Address4", sqlDataReader["Addr14"].ToString(), sqlDataReader["Addr14Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[21] = new StaffMandatoryRecord("Home City", sqlDataReader["City1"].ToString(), sqlDataReader["City1Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[22] = new StaffMandatoryRecord("Home County", sqlDataReader["County1"].ToString(), sqlDataReader["County1Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[23] = new StaffMandatoryRecord("Home Post Code", sqlDataReader["PostCode1"].ToString(), sqlDataReader["PostCode1Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[24] = new StaffMandatoryRecord("Home Country", sqlDataReader["Country1"].ToString(), sqlDataReader["Country1Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[25] = new StaffMandatoryRecord("Away Address1", sqlDataReader["Addr21"].ToString(), sqlDataReader["Addr21Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[26] = new StaffMandatoryRecord("Away Address2", sqlDataReader["Addr22"].ToString(), sqlDataReader["Addr22Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[27] = new StaffMandatoryRecord("Away Address3", sqlDataReader["Addr23"].ToString(), sqlDataReader["Addr23Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[28] = new StaffMandatoryRecord("Away Address4", sqlDataReader["Addr24"].ToString(), sqlDataReader["Addr24Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[29] = new StaffMandatoryRecord("Away City", sqlDataReader["City2"].ToString(), sqlDataReader["City2Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[30] = new StaffMandatoryRecord("Away County", sqlDataReader["County2"].ToString(), sqlDataReader["County2Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[31] = new StaffMandatoryRecord("Away Post Code", sqlDataReader["PostCode2"].ToString(), sqlDataReader["PostCode2Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[32] = new StaffMandatoryRecord("Away Country", sqlDataReader["Country2"].ToString(), sqlDataReader["Country2Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[33] = new StaffMandatoryRecord("Phone", sqlDataReader["Phone"].ToString(), sqlDataReader["PhoneMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[34] = new StaffMandatoryRecord("Mobile", sqlDataReader["Mobile"].ToString(), sqlDataReader["MobileMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[35] = new StaffMandatoryRecord("Fax", sqlDataReader["Fax"].ToString(), sqlDataReader["FaxMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[36] = new StaffMandatoryRecord("E-Mail", sqlDataReader["EMail"].ToString(), sqlDataReader["EMailMandatory"].ToString() == "Yes");
            StaffMandatoryRecords[37] = new StaffMandatoryRecord("Web", sqlDataReader["Web"].ToString(), sqlDataReader["WebMandatory"].ToString() == "Yes");
            // The charge-out descriptions, charge-out rates and cost rates run 1 to 9 in slots 38
            // to 46, 47 to 55 and 56 to 64. Rates and costs are copied as raw text with no "0.00"
            // formatting.
            StaffMandatoryRecords[38] = new StaffMandatoryRecord("Charge-Out Desc.1", sqlDataReader["Desc11"].ToString(), sqlDataReader["Desc11Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[39] = new StaffMandatoryRecord("Charge-Out Desc.2", sqlDataReader["Desc12"].ToString(), sqlDataReader["Desc12Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[40] = new StaffMandatoryRecord("Charge-Out Desc.3", sqlDataReader["Desc13"].ToString(), sqlDataReader["Desc13Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[41] = new StaffMandatoryRecord("Charge-Out Desc.4", sqlDataReader["Desc14"].ToString(), sqlDataReader["Desc14Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[42] = new StaffMandatoryRecord("Charge-Out Desc.5", sqlDataReader["Desc15"].ToString(), sqlDataReader["Desc15Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[43] = new StaffMandatoryRecord("Charge-Out Desc.6", sqlDataReader["Desc16"].ToString(), sqlDataReader["Desc16Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[44] = new StaffMandatoryRecord("Charge-Out Desc.7", sqlDataReader["Desc17"].ToString(), sqlDataReader["Desc17Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[45] = new StaffMandatoryRecord("Charge-Out Desc.8", sqlDataReader["Desc18"].ToString(), sqlDataReader["Desc18Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[46] = new StaffMandatoryRecord("Charge-Out Desc.9", sqlDataReader["Desc19"].ToString(), sqlDataReader["Desc19Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[47] = new StaffMandatoryRecord("Charge-Out Rate1", sqlDataReader["Rate11"].ToString(), sqlDataReader["Rate11Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[48] = new StaffMandatoryRecord("Charge-Out Rate2", sqlDataReader["Rate12"].ToString(), sqlDataReader["Rate12Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[49] = new StaffMandatoryRecord("Charge-Out Rate3", sqlDataReader["Rate13"].ToString(), sqlDataReader["Rate13Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[50] = new StaffMandatoryRecord("Charge-Out Rate4", sqlDataReader["Rate14"].ToString(), sqlDataReader["Rate14Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[51] = new StaffMandatoryRecord("Charge-Out Rate5", sqlDataReader["Rate15"].ToString(), sqlDataReader["Rate15Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[52] = new StaffMandatoryRecord("Charge-Out Rate6", sqlDataReader["Rate16"].ToString(), sqlDataReader["Rate16Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[53] = new StaffMandatoryRecord("Charge-Out Rate7", sqlDataReader["Rate17"].ToString(), sqlDataReader["Rate17Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[54] = new StaffMandatoryRecord("Charge-Out Rate8", sqlDataReader["Rate18"].ToString(), sqlDataReader["Rate18Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[55] = new StaffMandatoryRecord("Charge-Out Rate9", sqlDataReader["Rate19"].ToString(), sqlDataReader["Rate19Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[56] = new StaffMandatoryRecord("Cost Rate1", sqlDataReader["Cost11"].ToString(), sqlDataReader["Cost11Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[57] = new StaffMandatoryRecord("Cost Rate2", sqlDataReader["Cost12"].ToString(), sqlDataReader["Cost12Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[58] = new StaffMandatoryRecord("Cost Rate3", sqlDataReader["Cost13"].ToString(), sqlDataReader["Cost13Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[59] = new StaffMandatoryRecord("Cost Rate4", sqlDataReader["Cost14"].ToString(), sqlDataReader["Cost14Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[60] = new StaffMandatoryRecord("Cost Rate5", sqlDataReader["Cost15"].ToString(), sqlDataReader["Cost15Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[61] = new StaffMandatoryRecord("Cost Rate6", sqlDataReader["Cost16"].ToString(), sqlDataReader["Cost16Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[62] = new StaffMandatoryRecord("Cost Rate7", sqlDataReader["Cost17"].ToString(), sqlDataReader["Cost17Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[63] = new StaffMandatoryRecord("Cost Rate8", sqlDataReader["Cost18"].ToString(), sqlDataReader["Cost18Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[64] = new StaffMandatoryRecord("Cost Rate9", sqlDataReader["Cost19"].ToString(), sqlDataReader["Cost19Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[65] = new StaffMandatoryRecord("Mileage", sqlDataReader["Mile1"].ToString(), sqlDataReader["Mile1Mandatory"].ToString() == "Yes");
            StaffMandatoryRecords[66] = new StaffMandatoryRecord("Transfer Rate", sqlDataReader["Tran1"].ToString(), sqlDataReader["Tran1Mandatory"].ToString() == "Yes");
          }
          // Normal exit from the loop: the reader is closed before the cursor is reset. The
          // finally block closes it again, and closing an already closed reader has no further
          // effect.
          sqlDataReader.Close();
          Cursor.Current = Cursors.Default;
          sqlCommand.Dispose();
        }
        catch (SqlException ex)
        {
          // On a SqlException the slots already written keep their values, and the rest keep the
          // caller's contents. The exception text is left in ErrorMsg, and the method returns
          // normally.
          this.ErrorMsg = ex.ToString();
          sqlCommand.Dispose();
        }
        finally
        {
          // The reader is null only if ExecuteReader itself failed. Otherwise it is closed here on
          // every path, which frees the shared connection for other commands.
          if (sqlDataReader != null)
            sqlDataReader.Close();
          sqlCommand.Dispose();
        }
      }
      else
      {
        // With no staff settings, every slot gets an empty value and a false flag, Status
        // included. Callers therefore always find all 67 slots filled after this branch.
        StaffMandatoryRecords[0] = new StaffMandatoryRecord("Office", "", false);
        StaffMandatoryRecords[1] = new StaffMandatoryRecord("Department", "", false);
        StaffMandatoryRecords[2] = new StaffMandatoryRecord("Type", "", false);
        StaffMandatoryRecords[3] = new StaffMandatoryRecord("Partner", "", false);
        StaffMandatoryRecords[4] = new StaffMandatoryRecord("Manager", "", false);
        StaffMandatoryRecords[5] = new StaffMandatoryRecord("Grade", "", false);
        StaffMandatoryRecords[6] = new StaffMandatoryRecord("Title", "", false);
        StaffMandatoryRecords[7] = new StaffMandatoryRecord("Status", "", false);
        StaffMandatoryRecords[8] = new StaffMandatoryRecord("Date of Joining", "", false);
        StaffMandatoryRecords[9] = new StaffMandatoryRecord("Date of Leaving", "", false);
        StaffMandatoryRecords[10] = new StaffMandatoryRecord("Default Chargeable WIP Analysis", "", false);
        StaffMandatoryRecords[11] = new StaffMandatoryRecord("Def. Non-Chargeable WIP Analysis", "", false);
        StaffMandatoryRecords[12] = new StaffMandatoryRecord("Default Cost Centre", "", false);
        StaffMandatoryRecords[13] = new StaffMandatoryRecord("Accountable Units", "", false);
        StaffMandatoryRecords[14] = new StaffMandatoryRecord("Budget Based on Units/%", "", false);
        StaffMandatoryRecords[15] = new StaffMandatoryRecord("Chargeable Budget", "", false);
        StaffMandatoryRecords[16] = new StaffMandatoryRecord("Non-Chargeable Budget", "", false);
        StaffMandatoryRecords[17] = new StaffMandatoryRecord("Business Address1", "", false);
        StaffMandatoryRecords[18] = new StaffMandatoryRecord("Business Address2", "", false);
        StaffMandatoryRecords[19] = new StaffMandatoryRecord("Business Address3", "", false);
        StaffMandatoryRecords[20] = new StaffMandatoryRecord("Business Address4", "", false);
        StaffMandatoryRecords[21] = new StaffMandatoryRecord("Business City", "", false);
        StaffMandatoryRecords[22] = new StaffMandatoryRecord("Business County", "", false);
        StaffMandatoryRecords[23] = new StaffMandatoryRecord("Business Post Code", "", false);
        StaffMandatoryRecords[24] = new StaffMandatoryRecord("Business Country", "", false);
        StaffMandatoryRecords[25] = new StaffMandatoryRecord("Billing Address1", "", false);
        StaffMandatoryRecords[26] = new StaffMandatoryRecord("Billing Address2", "", false);
        StaffMandatoryRecords[27] = new StaffMandatoryRecord("Billing Address3", "", false);
        StaffMandatoryRecords[28] = new StaffMandatoryRecord("Billing Address4", "", false);
        StaffMandatoryRecords[29] = new StaffMandatoryRecord("Billing City", "", false);
        StaffMandatoryRecords[30] = new StaffMandatoryRecord("Billing County", "", false);
        StaffMandatoryRecords[31] = new StaffMandatoryRecord("Billing Post Code", "", false);
        StaffMandatoryRecords[32] = new StaffMandatoryRecord("Billing Country", "", false);
        StaffMandatoryRecords[33] = new StaffMandatoryRecord("Phone", "", false);
        StaffMandatoryRecords[34] = new StaffMandatoryRecord("Mobile", "", false);
        StaffMandatoryRecords[35] = new StaffMandatoryRecord("Fax", "", false);
        StaffMandatoryRecords[36] = new StaffMandatoryRecord("E-Mail", "", false);
        StaffMandatoryRecords[37] = new StaffMandatoryRecord("Web", "", false);
        StaffMandatoryRecords[38] = new StaffMandatoryRecord("Charge-Out Desc.1", "", false);
        StaffMandatoryRecords[39] = new StaffMandatoryRecord("Charge-Out Desc.2", "", false);
        StaffMandatoryRecords[40] = new StaffMandatoryRecord("Charge-Out Desc.3", "", false);
        StaffMandatoryRecords[41] = new StaffMandatoryRecord("Charge-Out Desc.4", "", false);
        StaffMandatoryRecords[42] = new StaffMandatoryRecord("Charge-Out Desc.5", "", false);
        StaffMandatoryRecords[43] = new StaffMandatoryRecord("Charge-Out Desc.6", "", false);
        StaffMandatoryRecords[44] = new StaffMandatoryRecord("Charge-Out Desc.7", "", false);
        StaffMandatoryRecords[45] = new StaffMandatoryRecord("Charge-Out Desc.8", "", false);
        StaffMandatoryRecords[46] = new StaffMandatoryRecord("Charge-Out Desc.9", "", false);
        StaffMandatoryRecords[47] = new StaffMandatoryRecord("Charge-Out Rate1", "", false);
        StaffMandatoryRecords[48] = new StaffMandatoryRecord("Charge-Out Rate2", "", false);
        StaffMandatoryRecords[49] = new StaffMandatoryRecord("Charge-Out Rate3", "", false);
        StaffMandatoryRecords[50] = new StaffMandatoryRecord("Charge-Out Rate4", "", false);
        StaffMandatoryRecords[51] = new StaffMandatoryRecord("Charge-Out Rate5", "", false);
        StaffMandatoryRecords[52] = new StaffMandatoryRecord("Charge-Out Rate6", "", false);
        StaffMandatoryRecords[53] = new StaffMandatoryRecord("Charge-Out Rate7", "", false);
        StaffMandatoryRecords[54] = new StaffMandatoryRecord("Charge-Out Rate8", "", false);
        StaffMandatoryRecords[55] = new StaffMandatoryRecord("Charge-Out Rate9", "", false);
        StaffMandatoryRecords[56] = new StaffMandatoryRecord("Cost Rate1", "", false);
        StaffMandatoryRecords[57] = new StaffMandatoryRecord("Cost Rate2", "", false);
        StaffMandatoryRecords[58] = new StaffMandatoryRecord("Cost Rate3", "", false);
        StaffMandatoryRecords[59] = new StaffMandatoryRecord("Cost Rate4", "", false);
        StaffMandatoryRecords[60] = new StaffMandatoryRecord("Cost Rate5", "", false);
        StaffMandatoryRecords[61] = new StaffMandatoryRecord("Cost Rate6", "", false);
        StaffMandatoryRecords[62] = new StaffMandatoryRecord("Cost Rate7", "", false);
        StaffMandatoryRecords[63] = new StaffMandatoryRecord("Cost Rate8", "", false);
        StaffMandatoryRecords[64] = new StaffMandatoryRecord("Cost Rate9", "", false);
        StaffMandatoryRecords[65] = new StaffMandatoryRecord("Mileage", "", false);
        StaffMandatoryRecords[66] = new StaffMandatoryRecord("Transfer Rate", "", false);
      }
    }
  }
}
