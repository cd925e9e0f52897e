/*
 * Reads staff settings from SQL Server into fields of this Staff object; callers read the results
 * from those fields after the call returns. One method reads a single alert flag for the staff row
 * whose ID is in intID. The other reads the first row of the StaffMandatory table, which pairs
 * default values with "Yes"/other flags, and joins lookup tables to get descriptions and codes.
 * Both methods share the instance fields strSQL, objConnection, objCommand and objReader, so each
 * call overwrites what the previous one left. Each closes the connection if it is not closed,
 * opens it, reads, and closes the reader and disposes the command, leaving the connection itself
 * open.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class Staff
	{
		//This function allow to fetch value of ShowNewScannDocAlert setting from
		//database.
        public bool FetchScannDocumentSetting()
		{
			strSQL = " SELECT ShowNewScannDocAlert from Staff ";
			strSQL += " Where ID = @ID ";
            // Everything from building the command to closing the reader sits in one try, so any
            // failure along the way ends in the catch, which returns false.
            try
            {
                // objCommand and objConnection are instance fields that FetchStaffMandatoryData
                // also uses, so this assignment replaces whatever command that method left behind.
                objCommand = new SqlCommand(strSQL , objConnection);
                // SqlConnection.Open throws if the connection is already open. Closing it first
                // lets this method run after an earlier call left it open. The cost is that any
                // reader still using that connection is ended.
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                // intID must already hold the staff row's ID before this method is called. If it
                // is 0 or matches no row, the query returns nothing and the Read check below
                // fails.
                AddIntParameter(objCommand, "@ID", intID);
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                // When no Staff row matches, Read returns false and boolShowNewScannDocAlart keeps
                // whatever value it had before. The method still returns true in that case.
                if (objReader.Read())
                {
                    // A NULL column comes back as DBNull, and its ToString is an empty string. So
                    // NULL lands in the else branch and sets the flag to false, the same as an
                    // empty or blank value.
                    if (objReader["ShowNewScannDocAlert"].ToString().Trim().Length > 0)
                    {
                        // The comparison is exact and case-sensitive after trimming. " Yes " gives
                        // true, while "yes", "YES" or "Y" give false.
                        if (objReader["ShowNewScannDocAlert"].ToString().Trim() == "Yes")
                            boolShowNewScannDocAlart = true;
                        else
                            boolShowNewScannDocAlart = false;
                    }
                    else
                        boolShowNewScannDocAlart = false;
                }
                // The reader is closed and the command disposed, but the connection stays open.
                // The close-if-not-closed check at the start of the next fetch handles that.
                objReader.Close();
                objCommand.Dispose();
                // true only means the query ran without an exception. It does not mean a row was
                // found or that the flag changed.
                return true;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                 strErrType = "System";
                return false;
            }
		}

        /// <summary>
        /// Fills the object's mandatory-flag, default-value and lookup-description fields from the
        /// StaffMandatory table. It returns nothing, so callers detect a failed main query only
        /// through ErrorMsg and strErrType.
        /// </summary>
        public void FetchStaffMandatoryData()
        {
            // InitDatabaseFields runs before any read. Numeric, ID and date fields below are
            // assigned only when their column is non-empty, so NULL columns leave them at whatever
            // this call set.
            this.InitDatabaseFields();
            // Counting first means the large joined query runs only when the table holds at least
            // one row. The count itself has no WHERE clause and no parameters.
            strSQL = " SELECT COUNT(*) AS RecCount FROM STAFFMANDATORY";
            // foundrow is the only link between the two queries. If it stays false, the second
            // query is skipped entirely.
            bool foundrow = false;
            try
            {
                // Same shared-field command setup and close-before-open sequence as in
                // FetchScannDocumentSetting. Running it here also ends any reader that method or
                // an earlier call left on objConnection.
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // COUNT(*) comes back as an integer that is turned into text and parsed back.
                    // For example, 3 rows give "3", then 3 > 0, so foundrow is true; 0 rows give
                    // false.
                    foundrow = Convert.ToInt32(objReader["RecCount"].ToString()) > 0;
                }
                else
                {
                    // An aggregate without GROUP BY returns exactly one row in SQL, so Read
                    // normally succeeds. This branch only keeps foundrow false if it does not.
                    foundrow = false;
                }
                objReader.Close();
                objCommand.Dispose();
            }
            catch
            {

            }
            if (foundrow)
            {
                // The select list pairs each default value with its Mandatory flag column. The
                // Cost, Rate and Desc groups run from 11 to 19, plus Mile1 and Tran1, and the two
                // address groups use 1x and 2x suffixes.
                strSQL = " SELECT S.OfficeID, S.OfficeMandatory, S.DeptID, S.DeptMandatory,";
                strSQL += " S.StaffType, S.TypeMandatory, S.PartnerID, S.PartnerMandatory,";
                strSQL += " S.ManagerID,S.ManagerMandatory, S.GradeID, S.GradeMandatory,";
                strSQL += " S.Title, S.TitleMandatory,S.StatusID, S.StatusMandatory,";
                strSQL += " S.TakeOnDate, S.TakeOnDateMandatory,S.LeavingDate, S.LeavingMandatory,";
                strSQL += " S.DefWIPID, S.DefWIPMandatory,S.DefNonChWIPID, S.DefNonChWIPMandatory,";
                strSQL += " S.DefCostCentreID,S.DefCostCentreMandatory,S.AccUnits, S.AccUnitsMandatory,";
                strSQL += " S.BudgetOn, S.BudgetOnMandatory,";
                strSQL += " S.BudgetCh, S.BudgetChMandatory, S.BudgetNonCh, S.BudgetNonChMandatory,";
                strSQL += " S.Addr11, S.Addr11Mandatory, S.Addr12, S.Addr12Mandatory, S.Addr13, S.Addr13Mandatory,";
                strSQL += " S.Addr14, S.Addr14Mandatory, S.Addr5, S.Addr5Mandatory, S.City1, S.City1Mandatory,";
                strSQL += " S.County1, S.County1Mandatory, S.PostCode1, S.PostCode1Mandatory, S.Country1, S.Country1Mandatory,";
                strSQL += " S.Addr21, S.Addr21Mandatory, S.Addr22, S.Addr22Mandatory, S.Addr23, S.Addr23Mandatory,";
                strSQL += " S.Addr24, S.Addr24Mandatory, S.City2, S.City2Mandatory,";
                strSQL += " S.County2, S.County2Mandatory, S.PostCode2, S.PostCode2Mandatory,";
                strSQL += " S.Country2, S.Country2Mandatory, S.Phone, S.PhoneMandatory, S.Mobile, S.MobileMandatory,";
                strSQL += " S.Fax, S.FaxMandatory, S.Email, S.EMailMandatory, S.Web, S.WebMandatory,";
                strSQL += " S.Cost11Mandatory, S.Cost12Mandatory, S.Cost13Mandatory, S.Cost14Mandatory,";
                strSQL += " S.Cost15Mandatory, S.Cost16Mandatory, S.Cost17Mandatory, S.Cost18Mandatory, S.Cost19Mandatory,";
                strSQL += " S.Rate11Mandatory, S.Rate12Mandatory, S.Rate13Mandatory, S.Rate14Mandatory,";
                strSQL += " S.Rate15Mandatory, S.Rate16Mandatory, S.Rate17Mandatory, S.Rate18Mandatory, S.Rate19Mandatory,";
                strSQL += " S.Desc11Mandatory, S.Desc12Mandatory, S.Desc13Mandatory, S.Desc14Mandatory,";
                strSQL += " S.Desc15Mandatory, S.Desc16Mandatory, S.Desc17Mandatory, S.Desc18Mandatory, S.Desc19Mandatory,";
                strSQL += " S.Mile1Mandatory, S.Tran1Mandatory,";
                strSQL += " S.Rate11, S.Rate12, S.Rate13, S.Rate14, S.Rate15, S.Rate16, S.Rate17, S.Rate18, S.Rate19,";
                strSQL += " S.Cost11, S.Cost12, S.Cost13, S.Cost14, S.Cost15, S.Cost16, S.Cost17, S.Cost18, S.Cost19,";
                strSQL += " S.Desc11, S.Desc12, S.Desc13, S.Desc14, S.Desc15, S.Desc16, S.Desc17, S.Desc18, S.Desc19,";
                strSQL += " S.Mile1, S.Tran1,";
                // These aliased columns come from the joined lookup tables, not from
                // StaffMandatory. They give the reader display descriptions and codes for the
                // stored IDs without extra queries.
                strSQL += " O.Description as OfficeDesc,";
                strSQL += " D.Description as DeptDesc, SG.Description as StaffGradeDesc, ";
                strSQL += " SS.Description as StaffStatusDesc, WA1.Code as DefWIPCode,";
                strSQL += " WA2.Code as DefNonChWIPCode, CC.Code As DefCCCode, CC.Description as DefCCDesc";
                // All joins are LEFT JOINs, so the StaffMandatory row is returned even when an ID
                // is NULL or matches nothing. The joined columns then come back NULL and end up as
                // empty strings in the fields below.
                strSQL += "	from StaffMandatory S ";
                strSQL += " Left Join Office O on S.OfficeID = O.ID ";
                strSQL += " Left Join Department D on S.DeptID = D.ID ";
                strSQL += " Left Join StaffGrade SG on S.GradeID = SG.ID ";
                strSQL += " Left Join StaffStatus SS on S.StatusID = SS.ID ";
                // WIPAnalysis is joined twice, as WA1 for DefWIPID and WA2 for DefNonChWIPID. Each
                // default WIP ID therefore gets its own Code column, DefWIPCode and
                // DefNonChWIPCode, in the same row.
                strSQL += " Left Join WIPAnalysis WA1 on S.DefWIPID = WA1.ID ";
                strSQL += " Left Join WIPAnalysis WA2 on S.DefNonChWIPID = WA2.ID";
                strSQL += " Left Join CostCentre CC on S.DefCostCentreID = CC.ID ";
                try
                {
                    // The command is rebuilt on the same shared connection, closing it first
                    // because the count query left it open.
                    objCommand = new SqlCommand(strSQL, objConnection);
                    if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                    {
                        objCommand.Connection.Close();
                    }
                    objCommand.Connection.Open();
                    objReader = objCommand.ExecuteReader();
                    // Only one row is consumed. If the rows counted earlier are gone by now, Read
                    // returns false and every field keeps the value InitDatabaseFields gave it,
                    // with no error recorded.
                    if (objReader.Read())
                    {
                        // Every flag below follows the same rule: the trimmed column must equal
                        // "Yes" exactly, otherwise the flag is false, and NULL counts as empty.
                        // Each flag is assigned on both branches, so none keeps its value from
                        // before this call.
                        if (objReader["TypeMandatory"].ToString().Trim() == "Yes")
                        { boolTypeMandatory = true; }
                        else
                        { boolTypeMandatory = false; }

                        if (objReader["TitleMandatory"].ToString().Trim() == "Yes")
                        {
                            boolTitleMandatory = true;
                        }
                        else
                        { boolTitleMandatory = false; }

                        if (objReader["DefWIPMandatory"].ToString().Trim() == "Yes")
                        {
                            boolDefWIPMandatory = true;
                        }
                        else
                        { boolDefWIPMandatory = false; }

                        if (objReader["DefNonChWIPMandatory"].ToString().Trim() == "Yes")
                        {
                            boolDefNonChWIPMandatory = true;
                        }
                        else
                        { boolDefNonChWIPMandatory = false; }

                        if (objReader["DefCostCentreMandatory"].ToString().Trim() == "Yes")
                        {
                            boolDefCostCentreMandatory = true;
                        }
                        else
                        { boolDefCostCentreMandatory = false; }

                        if (objReader["BudgetOnMandatory"].ToString().Trim() == "Yes")
                        {
                            boolBudgetOnMandatory = true;
                        }
                        else
                        { boolBudgetOnMandatory = false; }

                        if (objReader["BudgetChMandatory"].ToString().Trim() == "Yes")
                        {
                            boolBudgetChMandatory = true;
                        }
                        else
                        { boolBudgetChMandatory = false; }

                        if (objReader["BudgetNonChMandatory"].ToString().Trim() == "Yes")
                        {
                            boolBudgetNonChMandatory = true;
                        }
                        else
                        { boolBudgetNonChMandatory = false; }

                        if (objReader["AccUnitsMandatory"].ToString().Trim() == "Yes")
                        {
                            boolAccUnitsMandatory = true;
                        }
                        else
                        { boolAccUnitsMandatory = false; }

                        // For the first address group, Addr11 to Addr14 map to boolAddr1Mandatory
                        // to boolAddr4Mandatory. City1, County1, PostCode1 and Country1 map to the
                        // unnumbered City, County, PostCode and Country flags.
                        if (objReader["Addr11Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolAddr1Mandatory = true;
                        }
                        else boolAddr1Mandatory = false;

                        if (objReader["Addr12Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolAddr2Mandatory = true;
                        }
                        else
                        { boolAddr2Mandatory = false; }

                        if (objReader["Addr13Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolAddr3Mandatory = true;
                        }
                        else
                        { boolAddr3Mandatory = false; }

                        if (objReader["Addr14Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolAddr4Mandatory = true;
                        }
                        else
                        { boolAddr4Mandatory = false; }

                        if (objReader["City1Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCityMandatory = true;
                        }
                        else
                        { boolCityMandatory = false; }

                        if (objReader["County1Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCountyMandatory = true;
                        }
                        else
                        { boolCountyMandatory = false; }

                        if (objReader["PostCode1Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolPostCodeMandatory = true;
                        }
                        else
                        { boolPostCodeMandatory = false; }

                        if (objReader["Country1Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCountryMandatory = true;
                        }
                        else
                        { boolCountryMandatory = false; }

                        // The second address group keeps its 2x numbering in the field names:
                        // Addr21 to Addr24, then City2, County2, PostCode2 and Country2.
                        if (objReader["Addr21Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolAddr21Mandatory = true;
                        }
                        else
                        { boolAddr21Mandatory = false; }

                        if (objReader["Addr22Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolAddr22Mandatory = true;
                        }
                        else
                        { boolAddr22Mandatory = false; }

                        if (objReader["Addr23Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolAddr23Mandatory = true;
                        }
                        else
                        { boolAddr23Mandatory = false; }

                        if (objReader["Addr24Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolAddr24Mandatory = true;
                        }
                        else
                        { boolAddr24Mandatory = false; }

                        if (objReader["City2Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCity2Mandatory = true;
                        }
                        else
                        { boolCity2Mandatory = false; }

                        if (objReader["County2Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCounty2Mandatory = true;
                        }
                        else
                        { boolCounty2Mandatory = false; }

                        if (objReader["PostCode2Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolPostCode2Mandatory = true;
                        }
                        else
                        { boolPostCode2Mandatory = false; }

                        if (objReader["Country2Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCountry2Mandatory = true;
                        }
                        else
                        { boolCountry2Mandatory = false; }

                        // The contact flags map one to one: Phone, Mobile, Fax, EMail and Web. The
                        // email flag is read from the column named EMailMandatory, spelled as in
                        // the select list.
                        if (objReader["PhoneMandatory"].ToString().Trim() == "Yes")
                        {
                            boolPhoneMandatory = true;
                        }
                        else
                        { boolPhoneMandatory = false; }

                        if (objReader["MobileMandatory"].ToString().Trim() == "Yes")
                        {
                            boolMobileMandatory = true;
                        }
                        else
                        { boolMobileMandatory = false; }

                        if (objReader["FaxMandatory"].ToString().Trim() == "Yes")
                        {
                            boolFaxMandatory = true;
                        }
                        else
                        { boolFaxMandatory = false; }

                        if (objReader["EMailMandatory"].ToString().Trim() == "Yes")
                        {
                            boolEMailMandatory = true;
                        }
                        else
                        { boolEMailMandatory = false; }

                        if (objReader["WebMandatory"].ToString().Trim() == "Yes")
                        {
                            boolWebMandatory = true;
                        }
                        else
                        { boolWebMandatory = false; }

                        // The office, department, grade, status, take-on and leaving flags are
                        // read here, after the address and contact flags. Their order in the
                        // select list does not matter, because the reader looks columns up by
                        // name.
                        if (objReader["OfficeMandatory"].ToString().Trim() == "Yes")
                        {
                            boolOfficeMandatory = true;
                        }
                        else
                        { boolOfficeMandatory = false; }

                        if (objReader["DeptMandatory"].ToString().Trim() == "Yes")
                        {
                            boolDeptMandatory = true;
                        }
                        else
                        { boolDeptMandatory = false; }

                        if (objReader["GradeMandatory"].ToString().Trim() == "Yes")
                        {
                            boolGradeMandatory = true;
                        }
                        else
                        { boolGradeMandatory = false; }

                        if (objReader["StatusMandatory"].ToString().Trim() == "Yes")
                        {
                            boolStatusMandatory = true;
                        }
                        else
                        { boolStatusMandatory = false; }

                        if (objReader["TakeOnDateMandatory"].ToString().Trim() == "Yes")
                        {
                            boolTakeOnDateMandatory = true;
                        }
                        else
                        { boolTakeOnDateMandatory = false; }

                        if (objReader["LeavingMandatory"].ToString().Trim() == "Yes")
                        {
                            boolLeavingMandatory = true;
                        }
                        else
                        { boolLeavingMandatory = false; }

                        // The Cost11Mandatory to Cost19Mandatory columns set
                        // boolCostRate11Mandatory to boolCostRate19Mandatory, matched one to one
                        // by number.
                        if (objReader["Cost11Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCostRate11Mandatory = true;

                        }
                        else boolCostRate11Mandatory = false;
                        if (objReader["Cost12Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCostRate12Mandatory = true;
                        }
                        else boolCostRate12Mandatory = false;
                        if (objReader["Cost13Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCostRate13Mandatory = true;
                        }
                        else boolCostRate13Mandatory = false;
                        if (objReader["Cost14Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCostRate14Mandatory = true;
                        }
                        else boolCostRate14Mandatory = false;
                        if (objReader["Cost15Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCostRate15Mandatory = true;
                        }
                        else boolCostRate15Mandatory = false;
                        if (objReader["Cost16Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCostRate16Mandatory = true;
                        }
                        else boolCostRate16Mandatory = false;
                        if (objReader["Cost17Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCostRate17Mandatory = true;
                        }
                        else boolCostRate17Mandatory = false;
                        if (objReader["Cost18Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCostRate18Mandatory = true;
                        }
                        else boolCostRate18Mandatory = false;
                        if (objReader["Cost19Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolCostRate19Mandatory = true;
                        }
                        else boolCostRate19Mandatory = false;

                        // The Rate11Mandatory to Rate19Mandatory columns set
                        // boolChargeOutRate11Mandatory to boolChargeOutRate19Mandatory, matched
                        // one to one by number.
                        if (objReader["Rate11Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolChargeOutRate11Mandatory = true;
                        }
                        else boolChargeOutRate11Mandatory = false;

                        if (objReader["Rate12Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolChargeOutRate12Mandatory = true;
                        }
                        else boolChargeOutRate12Mandatory = false;
                        if (objReader["Rate13Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolChargeOutRate13Mandatory = true;
                        }
                        else boolChargeOutRate13Mandatory = false;
                        if (objReader["Rate14Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolChargeOutRate14Mandatory = true;
                        }
                        else boolChargeOutRate14Mandatory = false;
                        if (objReader["Rate15Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolChargeOutRate15Mandatory = true;
                        }
                        else boolChargeOutRate15Mandatory = false;
                        if (objReader["Rate16Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolChargeOutRate16Mandatory = true;
                        }
                        else boolChargeOutRate16Mandatory = false;
                        if (objReader["Rate17Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolChargeOutRate17Mandatory = true;
                        }
                        else boolChargeOutRate17Mandatory = false;
                        if (objReader["Rate18Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolChargeOutRate18Mandatory = true;
                        }
                        else boolChargeOutRate18Mandatory = false;
                        if (objReader["Rate19Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolChargeOutRate19Mandatory = true;
                        }
                        else boolChargeOutRate19Mandatory = false;

                        // The Desc11Mandatory to Desc19Mandatory columns set
                        // boolRateDesc11Mandatory to boolRateDesc19Mandatory, matched one to one
                        // by number.
                        if (objReader["Desc11Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolRateDesc11Mandatory = true;
                        }
                        else boolRateDesc11Mandatory = false;

                        if (objReader["Desc12Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolRateDesc12Mandatory = true;
                        }
                        else boolRateDesc12Mandatory = false;
                        if (objReader["Desc13Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolRateDesc13Mandatory = true;
                        }
                        else boolRateDesc13Mandatory = false;
                        if (objReader["Desc14Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolRateDesc14Mandatory = true;
                        }
                        else boolRateDesc14Mandatory = false;
                        if (objReader["Desc15Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolRateDesc15Mandatory = true;
                        }
                        else boolRateDesc15Mandatory = false;
                        if (objReader["Desc16Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolRateDesc16Mandatory = true;
                        }
                        else boolRateDesc16Mandatory = false;
                        if (objReader["Desc17Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolRateDesc17Mandatory = true;
                        }
                        else boolRateDesc17Mandatory = false;
                        if (objReader["Desc18Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolRateDesc18Mandatory = true;
                        }
                        else boolRateDesc18Mandatory = false;
                        if (objReader["Desc19Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolRateDesc19Mandatory = true;
                        }
                        else boolRateDesc19Mandatory = false;

                        // Mile1Mandatory sets boolMileageRate1Mandatory, and Tran1Mandatory below
                        // sets boolTransferRate1Mandatory. These are the last flags read before
                        // the value fields.
                        if (objReader["Mile1Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolMileageRate1Mandatory = true;
                        }
                        else
                        { boolMileageRate1Mandatory = false; }

                        if (objReader["Tran1Mandatory"].ToString().Trim() == "Yes")
                        {
                            boolTransferRate1Mandatory = true;
                        }
                        else
                        { boolTransferRate1Mandatory = false; }

                        // String fields are assigned without an emptiness check. A NULL column
                        // therefore replaces any earlier value with an empty string, unlike the
                        // numeric, ID and date fields further down.
                        strStaffType = objReader["StaffType"].ToString().Trim();
                        strTitle = objReader["Title"].ToString().Trim();
                        // DefWIPCode and DefNonChWIPCode come from the WA1 and WA2 joins. They are
                        // empty when the stored ID is NULL or has no WIPAnalysis row.
                        strDefWIPCode = objReader["DefWIPCode"].ToString().Trim();
                        strDefNonChWIPCode = objReader["DefNonChWIPCode"].ToString().Trim();
                        strCostCentreCode = objReader["DefCCCode"].ToString().Trim();
                        strCostCentreName = objReader["DefCCDesc"].ToString().Trim();
                        // BudgetOn is kept as text. The two budget amounts after it are parsed as
                        // numbers.
                        strBudgetOn = objReader["BudgetOn"].ToString().Trim();
                        dblBudgetCh = objReader["BudgetCh"].ToString().Length > 0 ? Convert.ToDouble(objReader["BudgetCh"].ToString()) : dblBudgetCh;
                        dblBudgetNonCh = objReader["BudgetNonCh"].ToString().Length > 0 ? Convert.ToDouble(objReader["BudgetNonCh"].ToString()) : dblBudgetNonCh;
                        // AccUnits uses the same keep-or-parse conditional as the two budget
                        // amounts.
                        dblAccUnits = objReader["AccUnits"].ToString().Length > 0 ? Convert.ToDouble(objReader["AccUnits"].ToString()) : dblAccUnits;
                        // The first address group goes into strAddr11 to strAddr14 and strCity1 to
                        // strCountry1, keeping the column numbering here even though the matching
                        // flags above do not.
                        strAddr11 = objReader["Addr11"].ToString().Trim();
                        strAddr12 = objReader["Addr12"].ToString().Trim();
                        strAddr13 = objReader["Addr13"].ToString().Trim();
                        strAddr14 = objReader["Addr14"].ToString().Trim();
                        strCity1 = objReader["City1"].ToString().Trim();
                        strCounty1 = objReader["County1"].ToString().Trim();
                        strPostCode1 = objReader["PostCode1"].ToString().Trim();
                        strCountry1 = objReader["Country1"].ToString().Trim();
                        // The second address group goes into strAddr21 to strAddr24 and strCity2
                        // to strCountry2.
                        strAddr21 = objReader["Addr21"].ToString().Trim();
                        strAddr22 = objReader["Addr22"].ToString().Trim();
                        strAddr23 = objReader["Addr23"].ToString().Trim();
                        strAddr24 = objReader["Addr24"].ToString().Trim();
                        strCity2 = objReader["City2"].ToString().Trim();
                        strCounty2 = objReader["County2"].ToString().Trim();
                        strPostCode2 = objReader["PostCode2"].ToString().Trim();
                        strCountry2 = objReader["Country2"].ToString().Trim();
                        // The contact columns Phone, Mobile and Email load into strPhone1,
                        // strMobile1 and strEmail1. Fax and Web load into fields without a number.
                        strPhone1 = objReader["Phone"].ToString().Trim();
                        strMobile1 = objReader["Mobile"].ToString().Trim();
                        strFax = objReader["Fax"].ToString().Trim();
                        strEmail1 = objReader["Email"].ToString().Trim();
                        strWeb = objReader["Web"].ToString().Trim();
                        // These four descriptions come from the Office, Department, StaffGrade and
                        // StaffStatus joins. Each is empty when its ID is NULL or unmatched.
                        strOfficeDesc = objReader["OfficeDesc"].ToString().Trim();
                        strDeptDesc = objReader["DeptDesc"].ToString().Trim();
                        strStaffGradeDesc = objReader["StaffGradeDesc"].ToString().Trim();
                        strStaffStatusDesc = objReader["StaffStatusDesc"].ToString().Trim();

                        // The Desc11 to Desc19 text values go into strDesc11 to strDesc19, empty
                        // for NULL.
                        strDesc11 = objReader["Desc11"].ToString().Trim();
                        strDesc12 = objReader["Desc12"].ToString().Trim();
                        strDesc13 = objReader["Desc13"].ToString().Trim();
                        strDesc14 = objReader["Desc14"].ToString().Trim();
                        strDesc15 = objReader["Desc15"].ToString().Trim();
                        strDesc16 = objReader["Desc16"].ToString().Trim();
                        strDesc17 = objReader["Desc17"].ToString().Trim();
                        strDesc18 = objReader["Desc18"].ToString().Trim();
                        strDesc19 = objReader["Desc19"].ToString().Trim();
                        if (objReader["OfficeID"].ToString().Length > 0)
                        {
                            intOfficeID = Convert.ToInt32(objReader["OfficeID"].ToString());
                        }
                        if (objReader["DeptID"].ToString().Length > 0)
                        {
                            intDeptID = Convert.ToInt32(objReader["DeptID"].ToString());
                        }
                        // PartnerID and ManagerID are read as plain IDs. No join supplies a
                        // description for them.
                        if (objReader["PartnerID"].ToString().Length > 0)
                        {
                            intPartnerID = Convert.ToInt32(objReader["PartnerID"].ToString());
                        }
                        if (objReader["ManagerID"].ToString().Length > 0)
                        {
                            intManagerID = Convert.ToInt32(objReader["ManagerID"].ToString());
                        }
                        if (objReader["GradeID"].ToString().Length > 0)
                        {
                            intGradeID = Convert.ToInt32(objReader["GradeID"].ToString());
                        }
                        if (objReader["StatusID"].ToString().Length > 0)
                        {
                            intStatusID = Convert.ToInt32(objReader["StatusID"].ToString());
                        }
                        if (objReader["DefWIPID"].ToString().Length > 0)
                        {
                            intDefWIPID = Convert.ToInt32(objReader["DefWIPID"].ToString());
                        }
                        if (objReader["DefNonChWIPID"].ToString().Length > 0)
                        {
                            intDefNonChWIPID = Convert.ToInt32(objReader["DefNonChWIPID"].ToString());
                        }
                        // DefCostCentreID is stored in intCostCentreID, the same ID the CC join
                        // used for strCostCentreCode and strCostCentreName.
                        if (objReader["DefCostCentreID"].ToString().Length > 0)
                        {
                            intCostCentreID = Convert.ToInt32(objReader["DefCostCentreID"].ToString());
                        }
                        // Dates go through text: the reader's DateTime is formatted with the
                        // current culture, then Convert.ToDateTime parses it back with the same
                        // culture. NULL leaves dtTakeOnDate and dtLeavingDate unchanged.
                        if (objReader["TakeOnDate"].ToString().Length > 0)
                        {
                            dtTakeOnDate = Convert.ToDateTime(objReader["TakeOnDate"].ToString());
                        }
                        if (objReader["LeavingDate"].ToString().Length > 0)
                        {
                            dtLeavingDate = Convert.ToDateTime(objReader["LeavingDate"].ToString());
                        }
                        // Rate11 to Rate19 load into dblRate11 to dblRate19. Each is parsed only
                        // when non-empty, using the same current-culture text round trip as the
                        // budget amounts.
                        if (objReader["Rate11"].ToString().Length > 0)
                        {
                            dblRate11 = Convert.ToDouble(objReader["Rate11"].ToString());
                        }
                        if (objReader["Rate12"].ToString().Length > 0)
                        {
                            dblRate12 = Convert.ToDouble(objReader["Rate12"].ToString());
                        }
                        if (objReader["Rate13"].ToString().Length > 0)
                        {
                            dblRate13 = Convert.ToDouble(objReader["Rate13"].ToString());
                        }
                        if (objReader["Rate14"].ToString().Length > 0)
                        {
                            dblRate14 = Convert.ToDouble(objReader["Rate14"].ToString());
                        }
                        if (objReader["Rate15"].ToString().Length > 0)
                        {
                            dblRate15 = Convert.ToDouble(objReader["Rate15"].ToString());
                        }
                        if (objReader["Rate16"].ToString().Length > 0)
                        {
                            dblRate16 = Convert.ToDouble(objReader["Rate16"].ToString());
                        }
                        if (objReader["Rate17"].ToString().Length > 0)
                        {
                            dblRate17 = Convert.ToDouble(objReader["Rate17"].ToString());
                        }
                        if (objReader["Rate18"].ToString().Length > 0)
                        {
                            dblRate18 = Convert.ToDouble(objReader["Rate18"].ToString());
                        }
                        if (objReader["Rate19"].ToString().Length > 0)
                        {
                            dblRate19 = Convert.ToDouble(objReader["Rate19"].ToString());
                        }
                        // Cost11 to Cost19 load into dblCost11 to dblCost19 under the same
                        // non-empty rule.
                        if (objReader["Cost11"].ToString().Length > 0)
                        {
                            dblCost11 = Convert.ToDouble(objReader["Cost11"].ToString());
                        }
                        if (objReader["Cost12"].ToString().Length > 0)
                        {
                            dblCost12 = Convert.ToDouble(objReader["Cost12"].ToString());
                        }
                        if (objReader["Cost13"].ToString().Length > 0)
                        {
                            dblCost13 = Convert.ToDouble(objReader["Cost13"].ToString());
                        }
                        if (objReader["Cost14"].ToString().Length > 0)
                        {
                            dblCost14 = Convert.ToDouble(objReader["Cost14"].ToString());
                        }
                        if (objReader["Cost15"].ToString().Length > 0)
                        {
                            dblCost15 = Convert.ToDouble(objReader["Cost15"].ToString());
                        }
                        if (objReader["Cost16"].ToString().Length > 0)
                        {
                            dblCost16 = Convert.ToDouble(objReader["Cost16"].ToString());
                        }
                        if (objReader["Cost17"].ToString().Length > 0)
                        {
                            dblCost17 = Convert.ToDouble(objReader["Cost17"].ToString());
                        }
                        if (objReader["Cost18"].ToString().Length > 0)
                        {
                            dblCost18 = Convert.ToDouble(objReader["Cost18"].ToString());
                        }
                        if (objReader["Cost19"].ToString().Length > 0)
                        {
                            dblCost19 = Convert.ToDouble(objReader["Cost19"].ToString());
                        }
                        // Mile1 and Tran1 load into dblMile1 and dblTran1 under the same non-empty
                        // rule. These are the last fields set from the row.
                        if (objReader["Mile1"].ToString().Length > 0)
                        {
                            dblMile1 = Convert.ToDouble(objReader["Mile1"].ToString());
                        }
                        if (objReader["Tran1"].ToString().Length > 0)
                        {
                            dblTran1 = Convert.ToDouble(objReader["Tran1"].ToString());
                        }
                    }
                    // The reader is closed and the command disposed only when every read above
                    // succeeded. The connection is left open for the next fetch to close.
                    objReader.Close();
                    objCommand.Dispose();
                }
                catch (Exception e)
                {
                    ErrorMsg = e.ToString();
                    strErrType = "System";
                }
            }
        }
	}
}
