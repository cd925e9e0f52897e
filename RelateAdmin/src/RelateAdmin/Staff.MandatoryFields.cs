/*
 * Loads staff settings from the database into fields shared with the rest of the Staff class: one
 * staff member's new-scanned-document alert flag, and a single set of staff defaults with their
 * mandatory flags from the StaffMandatory table. Both methods use the shared strSQL, objCommand,
 * objReader and objConnection fields in the same order: close the connection if it is not closed,
 * open it, execute, read one row, close the reader, dispose the command. The connection stays open
 * after each read, and the close-if-not-closed check at the start of the next query lets it call
 * Open again. Exceptions are caught and recorded in ErrorMsg and strErrType instead of being
 * thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace RelateAdmin
{
    public partial class Staff
    {
        /// <summary>
        /// Reads ShowNewScannDocAlert for the Staff row whose ID is intID and stores the result in
        /// boolShowNewScannDocAlart. It returns true whenever the query runs, even if no row
        /// matches, and in that case the flag keeps its previous value. It returns false if any
        /// step throws, with the details in ErrorMsg.
        /// </summary>
        public bool FetchScannDocumentSetting()
        {
            strSQL = "SELECT ShowNewScannDocAlert from Staff Where ID = @ID ";
            try
            {
                // A new command replaces the shared objCommand field, so any earlier command held
                // there is no longer referenced by this object.
                objCommand = new SqlCommand(strSQL, objConnection);
                // SqlConnection.Open throws if the connection is already open, for example after
                // an earlier query on this object. Closing it first avoids that exception, which
                // would otherwise end in the catch block and a false result.
                if (objCommand.Connection.State != ConnectionState.Closed)

                {
                    objCommand.Connection.Close();
                }

                // The parameter must be on the command before ExecuteReader runs, or SQL Server
                // reports that @ID was not supplied.
                AddIntParameter(objCommand, "@ID", intID);
                objCommand.Connection.Open();
                // The reader is stored in the shared objReader field, so it must be closed before
                // another method on this object runs a command on the same connection.
                objReader = objCommand.ExecuteReader();
                // Only the first matching row is read. If there is no row, the flag is not
                // assigned.
                if (objReader.Read())
                {
                    // A NULL column turns into an empty string through DBNull.ToString, so NULL,
                    // empty and all-blank values all give false here.
                    if (objReader["ShowNewScannDocAlert"].ToString().Trim().Length > 0)
                    {
                        // The match is exact and case-sensitive after trimming: " Yes " gives
                        // true, while "yes", "Y" and "No" all give false.
                        if (objReader["ShowNewScannDocAlert"].ToString().Trim() == "Yes")
                            boolShowNewScannDocAlart = true;
                        else
                            boolShowNewScannDocAlart = false;

                    }
                    else
                     boolShowNewScannDocAlart = false;
                }

                // Closing the reader frees the connection for the next command. The connection
                // itself is left open and is closed by the next query's state check.
                objReader.Close();
                objCommand.Dispose();
                // True means the query ran, not that a row was found or that the flag is true.
                return true;
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type, message and stack trace. strErrType
                // "System" labels the failure for whatever reads these fields.
                ErrorMsg = ex.ToString();
                strErrType = "System";
                // On failure the flag may still hold its previous value, so callers should check
                // this result before relying on it.
                return false;
            }
        }
        /// <summary>
        /// Fetch Staff Mandatory
        /// </summary>
        public void FetchStaffMandatoryData()
        {
            // This runs before either query. Every ID, number and date field below is assigned
            // only when its column is non-empty, so in all other cases those fields keep the
            // values they have after this call.
            InitDatabaseFields();

            // The row count decides whether the larger joined query runs at all. An empty
            // StaffMandatory table leaves every field as InitDatabaseFields left it.
            strSQL = "SELECT COUNT(*) AS RecCount FROM STAFFMANDATORY";
            // Starting at false means that a failed count query also skips the second query.
            bool isRecords = false;
            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);

                // This has the same purpose as in FetchScannDocumentSetting: Open would throw on a
                // connection that an earlier call left open.
                if (objCommand.Connection.State != ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }

                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                // COUNT(*) always returns exactly one row, so Read normally succeeds. A count of 0
                // gives false and 3 gives true. The else branch only covers an unexpected empty
                // result.
                if (objReader.Read())
                    isRecords = System.Convert.ToInt32(objReader["RecCount"].ToString()) > 0;
                else
                    isRecords = false;

                // The reader must be closed here, because the second query reuses the same
                // connection and objReader field.
                objReader.Close();
                // Any exception from the count query falls into the empty catch that follows. It
                // is discarded without setting ErrorMsg, and isRecords stays false.
                objCommand.Dispose();
            }
            catch
            {
            }

            // The joined query runs only when StaffMandatory holds at least one row. Otherwise the
            // method returns with no further reads.
            if (isRecords)
            {
                // The query selects each default value next to its Mandatory flag, plus
                // descriptions and codes from lookup tables. Left joins keep the StaffMandatory
                // row when an ID is NULL or has no match, and the joined columns then come back
                // NULL. The string before the from clause ends without a space, so the tab at its
                // start is what separates DefCCDesc from "from".
                strSQL = "SELECT S.OfficeID, S.OfficeMandatory, S.DeptID, S.DeptMandatory," +
                    "S.StaffType, S.TypeMandatory, S.PartnerID, S.PartnerMandatory, S.ManagerID," +
                    "S.ManagerMandatory, S.GradeID, S.GradeMandatory, S.Title, S.TitleMandatory," +
                    "S.StatusID, S.StatusMandatory, S.TakeOnDate, S.TakeOnDateMandatory," +
                    "S.LeavingDate, S.LeavingMandatory, S.DefWIPID, S.DefWIPMandatory," +
                    "S.DefNonChWIPID, S.DefNonChWIPMandatory,S.DefCostCentreID," +
                    "S.DefCostCentreMandatory,S.AccUnits, S.AccUnitsMandatory, S.BudgetOn, S.BudgetOnMandatory," +
                    "S.BudgetCh, S.BudgetChMandatory, S.BudgetNonCh, S.BudgetNonChMandatory, S.Addr11, S.Addr11Mandatory, S.Addr12, S.Addr12Mandatory, S.Addr13, S.Addr13Mandatory," +
                    "S.Addr14, S.Addr14Mandatory, S.Addr5, S.Addr5Mandatory, S.City1, S.City1Mandatory," +
                    "S.County1, S.County1Mandatory, S.PostCode1, S.PostCode1Mandatory, S.Country1, S.Country1Mandatory," +
                    "S.Addr21, S.Addr21Mandatory, S.Addr22, S.Addr22Mandatory, S.Addr23, S.Addr23Mandatory," +
                    "S.Addr24, S.Addr24Mandatory, S.City2, S.City2Mandatory," +
                    "S.County2, S.County2Mandatory, S.PostCode2, S.PostCode2Mandatory," +
                    "S.Country2, S.Country2Mandatory, S.Phone, S.PhoneMandatory, S.Mobile, S.MobileMandatory," +
                    "S.Fax, S.FaxMandatory, S.Email, S.EMailMandatory, S.Web, S.WebMandatory," +
                    "S.Cost11Mandatory, S.Cost12Mandatory, S.Cost13Mandatory, S.Cost14Mandatory," +
                    "S.Cost15Mandatory, S.Cost16Mandatory, S.Cost17Mandatory, S.Cost18Mandatory, S.Cost19Mandatory," +
                    "S.Rate11Mandatory, S.Rate12Mandatory, S.Rate13Mandatory, S.Rate14Mandatory," +
                    "S.Rate15Mandatory, S.Rate16Mandatory, S.Rate17Mandatory, S.Rate18Mandatory, S.Rate19Mandatory," +
                    "S.Desc11Mandatory, S.Desc12Mandatory, S.Desc13Mandatory, S.Desc14Mandatory," +
                    "S.Desc15Mandatory, S.Desc16Mandatory, S.Desc17Mandatory, S.Desc18Mandatory, S.Desc19Mandatory," +
                    "S.Mile1Mandatory, S.Tran1Mandatory," +
                    "S.Rate11, S.Rate12, S.Rate13, S.Rate14, S.Rate15, S.Rate16, S.Rate17, S.Rate18, S.Rate19, " +
                    "S.Cost11, S.Cost12, S.Cost13, S.Cost14, S.Cost15, S.Cost16, S.Cost17, S.Cost18, S.Cost19, " +
                    "S.Desc11, S.Desc12, S.Desc13, S.Desc14, S.Desc15, S.Desc16, S.Desc17, S.Desc18, S.Desc19, " +
                    "S.Mile1, S.Tran1," +
                    "O.Description as OfficeDesc,D.Description as DeptDesc, SG.Description as StaffGradeDesc, " +
                    "SS.Description as StaffStatusDesc, WA1.Code as DefWIPCode," +
                    "WA2.Code as DefNonChWIPCode, CC.Code As DefCCCode, CC.Description as DefCCDesc" +
	                "\tfrom StaffMandatory S Left Join Office O on S.OfficeID = O.ID " +
                    " Left Join Department D on S.DeptID = D.ID " +
                    " Left Join StaffGrade SG on S.GradeID = SG.ID " +
                    " Left Join StaffStatus SS on S.StatusID = SS.ID " +
                    " Left Join WIPAnalysis WA1 on S.DefWIPID = WA1.ID " +
                    " Left Join WIPAnalysis WA2 on S.DefNonChWIPID = WA2.ID"+
                    " Left Join CostCentre CC on S.DefCostCentreID = CC.ID ";

                // Errors from here on are recorded in ErrorMsg and strErrType, unlike the silent
                // catch around the count query.
                try
                {
                    objCommand = new SqlCommand(strSQL, objConnection);
                    // The count query left the connection open, so this check always closes it
                    // before the reopen on the next line.
                    if (objCommand.Connection.State != ConnectionState.Closed)
                    {
                        objCommand.Connection.Close();
                    }

                    objCommand.Connection.Open();
                    objReader = objCommand.ExecuteReader();
                    // Only the first row returned is read, and the query has no WHERE or ORDER BY.
                    // When no row comes back, none of the fields below are assigned.
                    if (objReader.Read())
                    {
                        // Each Mandatory flag is true only for the exact, case-sensitive text
                        // "Yes" after trimming. NULL, which becomes an empty string, as well as
                        // "No" or "yes", give false. Unlike the ID and number fields, every flag
                        // is assigned whenever a row is read.
                        if (objReader["TypeMandatory"].ToString().Trim() == "Yes")
                            boolTypeMandatory = true;
                        else
                            boolTypeMandatory = false;

                        if (objReader["TitleMandatory"].ToString().Trim() == "Yes")
                            boolTitleMandatory = true;
                        else
                            boolTitleMandatory = false;
                        if (objReader["DefWIPMandatory"].ToString().Trim() == "Yes")
                            boolDefWIPMandatory = true;
                        else
                            boolDefWIPMandatory = false;

                        if (objReader["DefNonChWIPMandatory"].ToString().Trim() == "Yes")
                            boolDefNonChWIPMandatory = true;
                        else
                            boolDefNonChWIPMandatory = false;

                        if (objReader["DefCostCentreMandatory"].ToString().Trim() == "Yes")
                            boolDefCostCentreMandatory = true;
                        else
                            boolDefCostCentreMandatory = false;

                        if (objReader["BudgetOnMandatory"].ToString().Trim() == "Yes")
                            boolBudgetOnMandatory = true;
                        else
                            boolBudgetOnMandatory = false;

                        if (objReader["BudgetChMandatory"].ToString().Trim() == "Yes")
                            boolBudgetChMandatory = true;
                        else
                            boolBudgetChMandatory = false;

                        if (objReader["BudgetNonChMandatory"].ToString().Trim() == "Yes")
                            boolBudgetNonChMandatory = true;
                        else
                            boolBudgetNonChMandatory = false;

                        if (objReader["AccUnitsMandatory"].ToString().Trim() == "Yes")
                            boolAccUnitsMandatory = true;
                        else
                            boolAccUnitsMandatory = false;

                        // The first address columns Addr11 to Addr14 map to boolAddr1Mandatory to
                        // boolAddr4Mandatory. City1, County1, PostCode1 and Country1 below
                        // likewise map to flags without the 1.
                        if (objReader["Addr11Mandatory"].ToString().Trim() == "Yes")
                            boolAddr1Mandatory = true;
                        else
                            boolAddr1Mandatory = false;

                        if (objReader["Addr12Mandatory"].ToString().Trim() == "Yes")
                            boolAddr2Mandatory = true;
                        else
                            boolAddr2Mandatory = false;

                        if (objReader["Addr13Mandatory"].ToString().Trim() == "Yes")
                            boolAddr3Mandatory = true;
                        else
                            boolAddr3Mandatory = false;

                        if (objReader["Addr14Mandatory"].ToString().Trim() == "Yes")
                            boolAddr4Mandatory = true;
                        else
                            boolAddr4Mandatory = false;

                        if (objReader["City1Mandatory"].ToString().Trim() == "Yes")
                            boolCityMandatory = true;
                        else
                            boolCityMandatory = false;
                        if (objReader["County1Mandatory"].ToString().Trim() == "Yes")
                            boolCountyMandatory = true;
                        else
                            boolCountyMandatory = false;
                        if (objReader["PostCode1Mandatory"].ToString().Trim() == "Yes")
                            boolPostCodeMandatory = true;
                        else
                            boolPostCodeMandatory = false;
                        if (objReader["Country1Mandatory"].ToString().Trim() == "Yes")
                            boolCountryMandatory = true;
                        else
                            boolCountryMandatory = false;
                        // The second address keeps its 2 suffix, so Addr21 maps to
                        // boolAddr21Mandatory and City2 to boolCity2Mandatory.
                        if (objReader["Addr21Mandatory"].ToString().Trim() == "Yes")
                            boolAddr21Mandatory = true;
                        else
                            boolAddr21Mandatory = false;
                        if (objReader["Addr22Mandatory"].ToString().Trim() == "Yes")
                            boolAddr22Mandatory = true;
                        else
                            boolAddr22Mandatory = false;
                        if (objReader["Addr23Mandatory"].ToString().Trim() == "Yes")
                            boolAddr23Mandatory = true;
                        else
                            boolAddr23Mandatory = false;
                        if (objReader["Addr24Mandatory"].ToString().Trim() == "Yes")
                            boolAddr24Mandatory = true;
                        else
                            boolAddr24Mandatory = false;
                        if (objReader["City2Mandatory"].ToString().Trim() == "Yes")
                            boolCity2Mandatory = true;
                        else
                            boolCity2Mandatory = false;
                        if (objReader["County2Mandatory"].ToString().Trim() == "Yes")
                            boolCounty2Mandatory = true;
                        else
                            boolCounty2Mandatory = false;
                        if (objReader["PostCode2Mandatory"].ToString().Trim() == "Yes")
                            boolPostCode2Mandatory = true;
                        else
                            boolPostCode2Mandatory = false;
                        if (objReader["Country2Mandatory"].ToString().Trim() == "Yes")
                            boolCountry2Mandatory = true;
                        else
                            boolCountry2Mandatory = false;
                        if (objReader["PhoneMandatory"].ToString().Trim() == "Yes")
                            boolPhoneMandatory = true;
                        else
                            boolPhoneMandatory = false;
                        if (objReader["MobileMandatory"].ToString().Trim() == "Yes")
                            boolMobileMandatory = true;
                        else
                            boolMobileMandatory = false;
                        if (objReader["FaxMandatory"].ToString().Trim() == "Yes")
                            boolFaxMandatory = true;
                        else
                            boolFaxMandatory = false;
                        if (objReader["EMailMandatory"].ToString().Trim() == "Yes")
                            boolEMailMandatory = true;
                        else
                            boolEMailMandatory = false;
                        if (objReader["WebMandatory"].ToString().Trim() == "Yes")
                            boolWebMandatory = true;
                        else
                            boolWebMandatory = false;
                        // The Office, Dept, Grade and Status flags govern the ID fields that are
                        // read further down. Their display descriptions come from the joined
                        // lookup tables.
                        if (objReader["OfficeMandatory"].ToString().Trim() == "Yes")
                            boolOfficeMandatory = true;
                        else
                            boolOfficeMandatory = false;
                        if (objReader["DeptMandatory"].ToString().Trim() == "Yes")
                            boolDeptMandatory = true;
                        else
                            boolDeptMandatory = false;
                        if (objReader["GradeMandatory"].ToString().Trim() == "Yes")
                            boolGradeMandatory = true;
                        else
                            boolGradeMandatory = false;
                        if (objReader["StatusMandatory"].ToString().Trim() == "Yes")
                            boolStatusMandatory = true;
                        else
                            boolStatusMandatory = false;
                        if (objReader["TakeOnDateMandatory"].ToString().Trim() == "Yes")
                            boolTakeOnDateMandatory = true;
                        else
                            boolTakeOnDateMandatory = false;
                        if (objReader["LeavingMandatory"].ToString().Trim() == "Yes")
                            boolLeavingMandatory = true;
                        else
                            boolLeavingMandatory = false;
                        // Cost11Mandatory to Cost19Mandatory map to boolCostRate11Mandatory to
                        // boolCostRate19Mandatory, one flag per numbered column.
                        if (objReader["Cost11Mandatory"].ToString().Trim() == "Yes")
                            boolCostRate11Mandatory = true;
                        else
                            boolCostRate11Mandatory = false;
                        if (objReader["Cost12Mandatory"].ToString().Trim() == "Yes")
                            boolCostRate12Mandatory = true;
                        else
                            boolCostRate12Mandatory = false;
                        if (objReader["Cost13Mandatory"].ToString().Trim() == "Yes")
                            boolCostRate13Mandatory = true;
                        else
                            boolCostRate13Mandatory = false;
                        if (objReader["Cost14Mandatory"].ToString().Trim() == "Yes")
                            boolCostRate14Mandatory = true;
                        else
                            boolCostRate14Mandatory = false;
                        if (objReader["Cost15Mandatory"].ToString().Trim() == "Yes")
                            boolCostRate15Mandatory = true;
                        else
                            boolCostRate15Mandatory = false;
                        if (objReader["Cost16Mandatory"].ToString().Trim() == "Yes")
                            boolCostRate16Mandatory = true;
                        else
                            boolCostRate16Mandatory = false;
                        if (objReader["Cost17Mandatory"].ToString().Trim() == "Yes")
                            boolCostRate17Mandatory = true;
                        else
                            boolCostRate17Mandatory = false;
                        if (objReader["Cost18Mandatory"].ToString().Trim() == "Yes")
                            boolCostRate18Mandatory = true;
                        else
                            boolCostRate18Mandatory = false;
                        if (objReader["Cost19Mandatory"].ToString().Trim() == "Yes")
                            boolCostRate19Mandatory = true;
                        else
                            boolCostRate19Mandatory = false;
                        // Rate11Mandatory to Rate19Mandatory map to boolChargeOutRate11Mandatory
                        // to boolChargeOutRate19Mandatory, under a different name from the column.
                        if (objReader["Rate11Mandatory"].ToString().Trim() == "Yes")
                            boolChargeOutRate11Mandatory = true;
                        else
                            boolChargeOutRate11Mandatory = false;
                        if (objReader["Rate12Mandatory"].ToString().Trim() == "Yes")
                            boolChargeOutRate12Mandatory = true;
                        else
                            boolChargeOutRate12Mandatory = false;
                        if (objReader["Rate13Mandatory"].ToString().Trim() == "Yes")
                            boolChargeOutRate13Mandatory = true;
                        else
                            boolChargeOutRate13Mandatory = false;
                        if (objReader["Rate14Mandatory"].ToString().Trim() == "Yes")
                            boolChargeOutRate14Mandatory = true;
                        else
                            boolChargeOutRate14Mandatory = false;
                        if (objReader["Rate15Mandatory"].ToString().Trim() == "Yes")
                            boolChargeOutRate15Mandatory = true;
                        else
                            boolChargeOutRate15Mandatory = false;
                        if (objReader["Rate16Mandatory"].ToString().Trim() == "Yes")
                            boolChargeOutRate16Mandatory = true;
                        else
                            boolChargeOutRate16Mandatory = false;
                        if (objReader["Rate17Mandatory"].ToString().Trim() == "Yes")
                            boolChargeOutRate17Mandatory = true;
                        else
                            boolChargeOutRate17Mandatory = false;
                        if (objReader["Rate18Mandatory"].ToString().Trim() == "Yes")
                            boolChargeOutRate18Mandatory = true;
                        else
                            boolChargeOutRate18Mandatory = false;
                        if (objReader["Rate19Mandatory"].ToString().Trim() == "Yes")
                            boolChargeOutRate19Mandatory = true;
                        else
                            boolChargeOutRate19Mandatory = false;
                        // Desc11Mandatory to Desc19Mandatory map to boolRateDesc11Mandatory to
                        // boolRateDesc19Mandatory.
                        if (objReader["Desc11Mandatory"].ToString().Trim() == "Yes")
                            boolRateDesc11Mandatory = true;
                        else
                            boolRateDesc11Mandatory = false;
                        if (objReader["Desc12Mandatory"].ToString().Trim() == "Yes")
                            boolRateDesc12Mandatory = true;
                        else
                            boolRateDesc12Mandatory = false;
                        if (objReader["Desc13Mandatory"].ToString().Trim() == "Yes")
                            boolRateDesc13Mandatory = true;
                        else
                            boolRateDesc13Mandatory = false;
                        if (objReader["Desc14Mandatory"].ToString().Trim() == "Yes")
                            boolRateDesc14Mandatory = true;
                        else
                            boolRateDesc14Mandatory = false;
                        if (objReader["Desc15Mandatory"].ToString().Trim() == "Yes")
                            boolRateDesc15Mandatory = true;
                        else
                            boolRateDesc15Mandatory = false;
                        if (objReader["Desc16Mandatory"].ToString().Trim() == "Yes")
                            boolRateDesc16Mandatory = true;
                        else
                            boolRateDesc16Mandatory = false;
                        if (objReader["Desc17Mandatory"].ToString().Trim() == "Yes")
                            boolRateDesc17Mandatory = true;
                        else
                            boolRateDesc17Mandatory = false;
                        if (objReader["Desc18Mandatory"].ToString().Trim() == "Yes")
                            boolRateDesc18Mandatory = true;
                        else
                            boolRateDesc18Mandatory = false;
                        if (objReader["Desc19Mandatory"].ToString().Trim() == "Yes")
                            boolRateDesc19Mandatory = true;
                        else
                            boolRateDesc19Mandatory = false;
                        // Mile1 and Tran1 are single columns, not numbered sets like the cost and
                        // rate groups. Their flags are boolMileageRate1Mandatory and
                        // boolTransferRate1Mandatory.
                        if (objReader["Mile1Mandatory"].ToString().Trim() == "Yes")
                            boolMileageRate1Mandatory = true;
                        else
                            boolMileageRate1Mandatory = false;
                        if (objReader["Tran1Mandatory"].ToString().Trim() == "Yes")
                            boolTransferRate1Mandatory = true;
                        else
                            boolTransferRate1Mandatory = false;


                        // Every string field is assigned whenever a row is read. A NULL column
                        // becomes an empty string, so these fields are never null after a
                        // successful read.
                        strStaffType = objReader["StaffType"].ToString().Trim();
                        strTitle = objReader["Title"].ToString().Trim();
                        // DefWIPCode and DefNonChWIPCode come from two separate joins on the same
                        // WIPAnalysis table (WA1 and WA2). Each is empty when its ID is NULL or
                        // has no match.
                        strDefWIPCode =objReader["DefWIPCode"].ToString().Trim();
                        strDefNonChWIPCode = objReader["DefNonChWIPCode"].ToString().Trim();
                        // The cost centre code and description both come from the single
                        // CostCentre join on DefCostCentreID.
                        strCostCentreCode = objReader["DefCCCode"].ToString().Trim();
                        strCostCentreName = objReader["DefCCDesc"].ToString().Trim();
                        // BudgetOn is kept as trimmed text. Only BudgetCh, BudgetNonCh and
                        // AccUnits are parsed as numbers.
                        strBudgetOn = objReader["BudgetOn"].ToString().Trim();
                        // The Length check skips NULL, which gives an empty string, and leaves the
                        // field at its earlier value. Otherwise the value is formatted and parsed
                        // back in the current culture, so a stored 12.50 arrives as 12.5.
                        if (objReader["BudgetCh"].ToString().Length > 0)
                            dblBudgetCh = System.Convert.ToDouble(objReader["BudgetCh"].ToString());
                        if (objReader["BudgetNonCh"].ToString().Length > 0)
                            dblBudgetNonCh = System.Convert.ToDouble(objReader["BudgetNonCh"].ToString());
                        if (objReader["AccUnits"].ToString().Length > 0)
                            dblAccUnits = System.Convert.ToDouble(objReader["AccUnits"].ToString());
                        // The first address goes into strAddr11 to strAddr14, strCity1,
                        // strCounty1, strPostCode1 and strCountry1, the same columns whose flags
                        // were read above.
                        strAddr11 = objReader["Addr11"].ToString().Trim();
                        strAddr12 = objReader["Addr12"].ToString().Trim();
                        strAddr13 = objReader["Addr13"].ToString().Trim();
                        strAddr14 = objReader["Addr14"].ToString().Trim();
                        strCity1 = objReader["City1"].ToString().Trim();
                        strCounty1 = objReader["County1"].ToString().Trim();
                        strPostCode1 = objReader["PostCode1"].ToString().Trim();
                        strCountry1 = objReader["Country1"].ToString().Trim();
                        strAddr21 = objReader["Addr21"].ToString().Trim();
                        strAddr22 = objReader["Addr22"].ToString().Trim();
                        strAddr23 = objReader["Addr23"].ToString().Trim();
                        strAddr24 = objReader["Addr24"].ToString().Trim();
                        strCity2 = objReader["City2"].ToString().Trim();
                        strCounty2 = objReader["County2"].ToString().Trim();
                        strPostCode2 = objReader["PostCode2"].ToString().Trim();
                        strCountry2 = objReader["Country2"].ToString().Trim();
                        // The contact columns Phone, Mobile and Email go into fields ending in 1
                        // (strPhone1, strMobile1, strEmail1), while Fax and Web do not.
                        strPhone1 = objReader["Phone"].ToString().Trim();
                        strMobile1 = objReader["Mobile"].ToString().Trim();
                        strFax = objReader["Fax"].ToString().Trim();
                        strEmail1 = objReader["Email"].ToString().Trim();
                        strWeb = objReader["Web"].ToString().Trim();
                        // These descriptions come from the Office, Department, StaffGrade and
                        // StaffStatus joins. Each one is empty when its ID is NULL or unmatched.
                        strOfficeDesc = objReader["OfficeDesc"].ToString().Trim();
                        strDeptDesc = objReader["DeptDesc"].ToString().Trim();
                        strStaffGradeDesc = objReader["StaffGradeDesc"].ToString().Trim();
                        strStaffStatusDesc = objReader["StaffStatusDesc"].ToString().Trim();
                        // Desc11 to Desc19 are text and are assigned unconditionally, unlike the
                        // numeric Rate and Cost columns of the same numbering.
                        strDesc11 = objReader["Desc11"].ToString().Trim();
                        strDesc12 = objReader["Desc12"].ToString().Trim();
                        strDesc13 = objReader["Desc13"].ToString().Trim();
                        strDesc14 = objReader["Desc14"].ToString().Trim();
                        strDesc15 = objReader["Desc15"].ToString().Trim();
                        strDesc16 = objReader["Desc16"].ToString().Trim();
                        strDesc17 = objReader["Desc17"].ToString().Trim();
                        strDesc18 = objReader["Desc18"].ToString().Trim();
                        strDesc19 = objReader["Desc19"].ToString().Trim();


                        // Each ID is assigned only when its column is non-NULL, so a NULL OfficeID
                        // leaves intOfficeID unchanged. If Convert.ToInt32 throws, the catch is
                        // reached: fields assigned before that point keep their new values and
                        // later ones are not touched.
                        if (objReader["OfficeID"].ToString().Length > 0)
                        {
                            intOfficeID = System.Convert.ToInt32(objReader["OfficeID"].ToString());
                        }


                        if (objReader["DeptID"].ToString().Length > 0)
                        {
                            intDeptID = System.Convert.ToInt32(objReader["DeptID"].ToString());
                        }


                        // PartnerID and ManagerID are read as bare IDs. The query joins no table
                        // for their descriptions.
                        if (objReader["PartnerID"].ToString().Length > 0)
                        {
                            intPartnerID = System.Convert.ToInt32(objReader["PartnerID"].ToString());
                        }


                        if (objReader["ManagerID"].ToString().Length > 0)
                        {
                            intManagerID = System.Convert.ToInt32(objReader["ManagerID"].ToString());
                        }


                        if (objReader["GradeID"].ToString().Length > 0)
                        {
                            intGradeID = System.Convert.ToInt32(objReader["GradeID"].ToString());
                        }


                        if (objReader["StatusID"].ToString().Length > 0)
                        {
                            intStatusID = System.Convert.ToInt32(objReader["StatusID"].ToString());
                        }


                        if (objReader["DefWIPID"].ToString().Length > 0)
                        {
                            intDefWIPID = System.Convert.ToInt32(objReader["DefWIPID"].ToString());
                        }


                        if (objReader["DefNonChWIPID"].ToString().Length > 0)
                        {
                            intDefNonChWIPID = System.Convert.ToInt32(objReader["DefNonChWIPID"].ToString());
                        }


                        // DefCostCentreID goes into intCostCentreID, a name without the Def
                        // prefix.
                        if (objReader["DefCostCentreID"].ToString().Length > 0)
                        {
                            intCostCentreID = System.Convert.ToInt32(objReader["DefCostCentreID"].ToString());
                        }


                        // The date is turned into text and parsed back with the current culture.
                        // The time part is kept, and a NULL TakeOnDate leaves dtTakeOnDate
                        // unchanged.
                        if (objReader["TakeOnDate"].ToString().Length > 0)
                        {
                            dtTakeOnDate = System.Convert.ToDateTime(objReader["TakeOnDate"].ToString());
                        }


                        // LeavingDate is read the same way into dtLeavingDate, and a NULL leaves
                        // it unchanged.
                        if (objReader["LeavingDate"].ToString().Length > 0)
                        {
                            dtLeavingDate = System.Convert.ToDateTime(objReader["LeavingDate"].ToString());
                        }

                        // Rate11 to Rate19 are parsed into dblRate11 to dblRate19 only when
                        // non-NULL. Each one's mandatory flag was set earlier from the matching
                        // Rate1xMandatory column.
                        if (objReader["Rate11"].ToString().Length > 0)
                        {
                            dblRate11 = System.Convert.ToDouble(objReader["Rate11"].ToString());
                        }

                        if (objReader["Rate12"].ToString().Length > 0)
                        {
                            dblRate12 = System.Convert.ToDouble(objReader["Rate12"].ToString());
                        }

                        if (objReader["Rate13"].ToString().Length > 0)
                        {
                            dblRate13 = System.Convert.ToDouble(objReader["Rate13"].ToString());
                        }

                        if (objReader["Rate14"].ToString().Length > 0)
                        {
                            dblRate14 = System.Convert.ToDouble(objReader["Rate14"].ToString());
                        }

                        if (objReader["Rate15"].ToString().Length > 0)
                        {
                            dblRate15 = System.Convert.ToDouble(objReader["Rate15"].ToString());
                        }

                        if (objReader["Rate16"].ToString().Length > 0)
                        {
                            dblRate16 = System.Convert.ToDouble(objReader["Rate16"].ToString());
                        }

                        if (objReader["Rate17"].ToString().Length > 0)
                        {
                            dblRate17 = System.Convert.ToDouble(objReader["Rate17"].ToString());
                        }

                        if (objReader["Rate18"].ToString().Length > 0)
                        {
                            dblRate18 = System.Convert.ToDouble(objReader["Rate18"].ToString());
                        }

                        if (objReader["Rate19"].ToString().Length > 0)
                        {
                            dblRate19 = System.Convert.ToDouble(objReader["Rate19"].ToString());
                        }

                        // Cost11 to Cost19 follow the same rule as the rates: NULL skips the
                        // assignment, and any other value is parsed as a double.
                        if (objReader["Cost11"].ToString().Length > 0)
                        {
                            dblCost11 = System.Convert.ToDouble(objReader["Cost11"].ToString());
                        }

                        if (objReader["Cost12"].ToString().Length > 0)
                        {
                            dblCost12 = System.Convert.ToDouble(objReader["Cost12"].ToString());
                        }

                        if (objReader["Cost13"].ToString().Length > 0)
                        {
                            dblCost13 = System.Convert.ToDouble(objReader["Cost13"].ToString());
                        }

                        if (objReader["Cost14"].ToString().Length > 0)
                        {
                            dblCost14 = System.Convert.ToDouble(objReader["Cost14"].ToString());
                        }

                        if (objReader["Cost15"].ToString().Length > 0)
                        {
                            dblCost15 = System.Convert.ToDouble(objReader["Cost15"].ToString());
                        }

                        if (objReader["Cost16"].ToString().Length > 0)
                        {
                            dblCost16 = System.Convert.ToDouble(objReader["Cost16"].ToString());
                        }

                        if (objReader["Cost17"].ToString().Length > 0)
                        {
                            dblCost17 = System.Convert.ToDouble(objReader["Cost17"].ToString());
                        }

                        if (objReader["Cost18"].ToString().Length > 0)
                        {
                            dblCost18 = System.Convert.ToDouble(objReader["Cost18"].ToString());
                        }

                        if (objReader["Cost19"].ToString().Length > 0)
                        {
                            dblCost19 = System.Convert.ToDouble(objReader["Cost19"].ToString());
                        }

                        // Mile1 and Tran1 are the last values read from the row. A NULL in either
                        // leaves dblMile1 or dblTran1 as it was.
                        if (objReader["Mile1"].ToString().Length > 0)
                        {
                            dblMile1 = System.Convert.ToDouble(objReader["Mile1"].ToString());
                        }

                        if (objReader["Tran1"].ToString().Length > 0)
                        {
                            dblTran1 = System.Convert.ToDouble(objReader["Tran1"].ToString());
                        }
                    }

                    // The reader is closed and the command disposed only on this success path. The
                    // connection stays open, and the next query's state check closes it.
                    objReader.Close();
                    objCommand.Dispose();
                }
                catch (Exception ex)
                {
                    // ErrorMsg receives the full exception text and strErrType is set to "System".
                    // The method still returns normally, so callers must inspect these fields to
                    // find out that the read failed partway.
                    ErrorMsg = ex.ToString();
                    strErrType = "System";
                }
            }
        }
    }

}
