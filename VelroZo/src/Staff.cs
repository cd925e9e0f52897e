/*
 * Reads staff records from SQL Server into a DataTable for a grid. Each staff row is joined to its
 * address, office, department, grade, status, WIP analysis, marital status, access group, partner
 * and manager. The two grid loaders build the same optional scope filter and fill the same 40
 * output columns, but take rates from different places. FetchGridDataOld chooses between two rate
 * sets stored on the staff or grade row, based on RateDate. FetchGridData joins the ChargeoutRates
 * row that is in effect today. Both use the shared fields objConnection, objCommand, objReader and
 * strSQL, and report failure through strErrMsg and strErrType instead of throwing.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;


namespace VelroZo
{
    public partial class Staff
    {
        /// <summary>
        /// The query is a UNION of two branches. The first takes staff whose UseGradeRate is 'No'
        /// or null, with rates from the Staff row itself. The second takes staff whose UseGradeRate
        /// is 'Yes', with rates from their StaffGrade row. A staff row whose UseGradeRate is any
        /// other value, including an empty string, matches neither WHERE clause and does not
        /// appear. The returned table is empty or partly filled when an exception was caught.
        /// </summary>
        public System.Data.DataTable FetchGridDataOld(bool boolActiveStaffOnly)
        {
            System.Data.DataTable tblOutput = new System.Data.DataTable();
            // These hold the values worked out for the current reader row before they are placed
            // into the output row. The dates are nullable so a blank database date can stay empty.
            double Rate11, Cost11, Mile1, Tran1, AccUnits;
            DateTime? dt11 = null;
            DateTime? dt12 = null;
            DateTime? dtDOB = null;

            // The same strFilter text is put into both WHERE clauses, so each branch of the UNION
            // gets the same scope and status restriction.
            string strFilter = "";
            // A scope filter applies only when intFilterID is positive; zero or a negative value
            // lists staff in every scope. strAccess picks the column to match. For example,
            // "Deptwise" with intFilterID 4 adds "And S.DeptID = @FilterID" with @FilterID bound
            // to 4. Partnerwise and Managerwise also keep the row whose ID equals intID. Any other
            // strAccess leaves strFilter empty, while @FilterID is still bound below.
            if (intFilterID > 0)
            {
                if (strAccess == "Staffwise")
                    strFilter = "And S.ID = @FilterID ";
                else if (strAccess == "Partnerwise")
                    strFilter = "And (S.ID = " + intID.ToString() + " OR S.PartnerID = @FilterID) ";
                else if (strAccess == "Managerwise")
                    strFilter = "And (S.ID = " + intID.ToString() + " OR S.ManagerID = @FilterID) ";
                else if (strAccess == "Deptwise")
                    strFilter = "And S.DeptID = @FilterID ";
                else if (strAccess == "Officewise")
                    strFilter = "And S.OfficeID = @FilterID ";
            }

            // Active-only restricts rows to intStatusID and drops the staff row with Code
            // 'SYSADM'. When a scope filter already exists, a leading space separates the new
            // condition from it.
            if (boolActiveStaffOnly)
            {
                if (strFilter == "")
                {
                    strFilter = "And S.StatusID = @StatusID and S.Code != 'SYSADM'";

                }
                else
                {
                    strFilter += " And S.StatusID = @StatusID and S.Code != 'SYSADM'";
                }

            }



            // Both SELECT lists must keep the same number and order of columns for the UNION to
            // run. In the first branch, RateDate and the Rate11/Rate21, Cost11/Cost21, Mile1/Mile2
            // and Tran1/Tran2 pairs come from S; in the second they come from SG. UNION removes
            // rows that are identical across all selected columns, and the final Order by S.ID
            // sorts the combined result.
            strSQL = "SELECT S.ID, S.Code, S.Name, S.AddrID1, S.OfficeID, S.DeptID, S.StaffType, "
            + "S.GradeID, S.StatusID, S.TakeOnDate, S.LeavingDate, S.DefWIPID, S.AccUnits, S.BudgetOn, "
            + "S.BudgetCh, S.BudgetNonCh, S.UseGradeRate, S.Rate11, S.Cost11, S.RateDate as RateDate, "
            + "S.Rate21, S.Cost21, S.Mile1, S.Tran1,S.Mile2, S.Tran2, "
            + "S.DateOfBirth, S.MaritalStatusID, S.SpouseName, A.Addr11, A.Addr12, A.City1, A.County1, "
            + "A.PostCode1, A.Country1, S.Phone1, S.Mobile1, S.Fax, S.Email1, S.Web, S.Other1, "
            + "O.Description as OfficeDesc, D.Description as DeptDesc, SG.Description as StaffGradeDesc, "
            + "WA.Code as DefWIPCode, SS.Description as StaffStatusDesc, MS.Description as MaritalStatusDesc, "
            + "AG.Description as AccessGroupDesc, SP.Name as PartnerName, SM.Name as ManagerName, Cast(S.CategoriesDesc as varchar(255)) as CategoriesDesc "
            + "from Staff S " +
            "Left Join Address A on S.AddrID1 = A.ID Left Join Office O on S.OfficeID = O.ID " +
            "Left Join Department D on S.DeptID = D.ID Left Join StaffGrade SG on S.GradeID = SG.ID " +
            "Left Join StaffStatus SS on S.StatusID = SS.ID Left Join WIPAnalysis WA on S.DefWIPID = WA.ID " +
            "Left Join MaritalStatus MS on S.MaritalStatusID = MS.ID Left Join AccessGroup AG on S.AccessGrpID = AG.ID " +
            "Left Join Staff SP on S.PartnerID = SP.ID Left Join Staff SM on S.ManagerID = SM.ID Where " +
            "(S.UseGradeRate = 'No' OR S.UseGradeRate IS Null) " + strFilter +

            "Union " + "SELECT S.ID, S.Code, S.Name, S.AddrID1, S.OfficeID, S.DeptID, S.StaffType, " +
            "S.GradeID, S.StatusID, S.TakeOnDate, S.LeavingDate, S.DefWIPID, S.AccUnits, S.BudgetOn, " +
            "S.BudgetCh, S.BudgetNonCh, S.UseGradeRate,  SG.Rate11, SG.Cost11, SG.RateDate as RateDate, " +
            "SG.Rate21, SG.Cost21, SG.Mile1, SG.Tran1,SG.Mile2, SG.Tran2, " +
            "S.DateOfBirth, S.MaritalStatusID, S.SpouseName, A.Addr11, A.Addr12, A.City1, A.County1, " +
            "A.PostCode1, A.Country1, S.Phone1, S.Mobile1, S.Fax, S.Email1, S.Web, S.Other1, " +
            "O.Description as OfficeDesc, D.Description as DeptDesc, SG.Description as StaffGradeDesc, " +
            "WA.Code as DefWIPCode, SS.Description as StaffStatusDesc, MS.Description as MaritalStatusDesc, " +
           "AG.Description as AccessGroupDesc, SP.Name as PartnerName, SM.Name as ManagerName, Cast(S.CategoriesDesc as varchar(255)) as CategoriesDesc " +
            "from Staff S " +
            "Left Join Address A on S.AddrID1 = A.ID Left Join Office O on S.OfficeID = O.ID " +
            "Left Join Department D on S.DeptID = D.ID Left Join StaffGrade SG on S.GradeID = SG.ID " +
            "Left Join StaffStatus SS on S.StatusID = SS.ID Left Join WIPAnalysis WA on S.DefWIPID = WA.ID " +
              "Left Join MaritalStatus MS on S.MaritalStatusID = MS.ID Left Join AccessGroup AG on S.AccessGrpID = AG.ID " +
              "Left Join Staff SP on S.PartnerID = SP.ID Left Join Staff SM on S.ManagerID = SM.ID Where " +
            "S.UseGradeRate = 'Yes' " + strFilter + "Order by S.ID";

            try
            {
                // A connection that is not in the Closed state is closed first, so the Open call
                // below starts from a closed connection whatever state an earlier call left it in.
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                // Parameters are bound under the same conditions that put their placeholders into
                // strFilter, so each placeholder in the SQL has a value.
                if (intFilterID > 0)
                {
                    AddIntParameter(objCommand, "@FilterID", intFilterID);
                }
                if (boolActiveStaffOnly)
                {
                    AddIntParameter(objCommand, "@StatusID", intStatusID);
                }
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                // Rows.Add further down fills columns by position, so this column order must match
                // the object array exactly. The AddrID column receives AddrID1. OfficeID, DeptID,
                // GradeID and other selected ID fields are read but not copied to the table.
                tblOutput.Columns.Add("ID", Type.GetType("System.String"));
                tblOutput.Columns.Add("AddrID", Type.GetType("System.String"));
                tblOutput.Columns.Add("Code", Type.GetType("System.String"));
                tblOutput.Columns.Add("Name", Type.GetType("System.String"));
                tblOutput.Columns.Add("StaffType", Type.GetType("System.String"));
                tblOutput.Columns.Add("TakeOnDate", Type.GetType("System.DateTime"));
                tblOutput.Columns.Add("LeavingDate", Type.GetType("System.DateTime"));
                tblOutput.Columns.Add("DefWIPCode", Type.GetType("System.String"));
                tblOutput.Columns.Add("AccUnits", Type.GetType("System.Double"));
                tblOutput.Columns.Add("BudgetOn", Type.GetType("System.String"));
                tblOutput.Columns.Add("BudgetCh", Type.GetType("System.String"));
                tblOutput.Columns.Add("BudgetNonCh", Type.GetType("System.String"));
                tblOutput.Columns.Add("UseGradeRate", Type.GetType("System.String"));
                tblOutput.Columns.Add("Rate11", Type.GetType("System.Double"));
                tblOutput.Columns.Add("Cost11", Type.GetType("System.Double"));
                tblOutput.Columns.Add("Mile1", Type.GetType("System.Double"));
                tblOutput.Columns.Add("Tran1", Type.GetType("System.Double"));
                tblOutput.Columns.Add("DateOfBirth", Type.GetType("System.DateTime"));
                tblOutput.Columns.Add("SpouseName", Type.GetType("System.String"));
                tblOutput.Columns.Add("Addr11", Type.GetType("System.String"));
                tblOutput.Columns.Add("Addr12", Type.GetType("System.String"));
                tblOutput.Columns.Add("City1", Type.GetType("System.String"));
                tblOutput.Columns.Add("County1", Type.GetType("System.String"));
                tblOutput.Columns.Add("PostCode1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Country1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Phone1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Mobile1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Fax", Type.GetType("System.String"));
                tblOutput.Columns.Add("Email1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Web", Type.GetType("System.String"));
                tblOutput.Columns.Add("Other1", Type.GetType("System.String"));
                tblOutput.Columns.Add("OfficeDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("DeptDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("StaffGradeDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("StaffStatusDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("MaritalStatusDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("AccessGroupDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("PartnerName", Type.GetType("System.String"));
                tblOutput.Columns.Add("ManagerName", Type.GetType("System.String"));
                tblOutput.Columns.Add("CategoriesDesc", Type.GetType("System.String"));
                while (objReader.Read())
                {
                    // A null database value turns into an empty string through ToString, so a
                    // missing RateDate takes the else branch. When RateDate is on or before today,
                    // the second rate set (Rate21, Cost21, Mile2, Tran2) is used. When RateDate is
                    // after today, or missing, the first set is used. For example, a RateDate of
                    // yesterday selects Rate21, and one of tomorrow selects Rate11.
                    if (objReader["RateDate"].ToString().Trim().Length > 0)
                    {
                        if (Convert.ToDateTime(objReader["RateDate"].ToString()) <= DateTime.Today)
                        {
                            // Whichever set is chosen is stored in the Rate11, Cost11, Mile1 and
                            // Tran1 output columns. The grid therefore always shows a single rate
                            // set under those names.
                            Rate11 = ConvertString(objReader["Rate21"].ToString());
                            Cost11 = ConvertString(objReader["Cost21"].ToString());
                            Mile1 = ConvertString(objReader["Mile2"].ToString());
                            Tran1 = ConvertString(objReader["Tran2"].ToString());
                        }
                        else
                        {
                            Rate11 = ConvertString(objReader["Rate11"].ToString());
                            Cost11 = ConvertString(objReader["Cost11"].ToString());
                            Mile1 = ConvertString(objReader["Mile1"].ToString());
                            Tran1 = ConvertString(objReader["Tran1"].ToString());
                        }
                    }
                    else
                    {
                        Rate11 = ConvertString(objReader["Rate11"].ToString());
                        Cost11 = ConvertString(objReader["Cost11"].ToString());
                        Mile1 = ConvertString(objReader["Mile1"].ToString());
                        Tran1 = ConvertString(objReader["Tran1"].ToString());

                    }
                    // AccUnits goes through the same ConvertString helper as the rates, giving a
                    // double for the Double column.
                    AccUnits = ConvertString(objReader["AccUnits"].ToString());

                    // A staff row with no matching AccessGroup comes back with a null description
                    // through the left join. That null becomes an empty string here, and the check
                    // below turns it into "Special". A failed read also ends up as "Special".
                    try
                    {
                        strAccessGrpDesc = objReader["AccessGroupDesc"].ToString().Trim();
                    }
                    catch
                    {
                        strAccessGrpDesc = "";
                    }

                    if (strAccessGrpDesc.Length == 0)
                        strAccessGrpDesc = "Special";

                    // Each date is taken from its string form and parsed back with
                    // Convert.ToDateTime, which uses the current culture. An empty string gives
                    // null, so the DateTime column gets no value for that row.
                    if (objReader["TakeOnDate"].ToString().Trim().Length > 0)
                        dt11 = Convert.ToDateTime(objReader["TakeOnDate"].ToString());
                    else
                        dt11 = null;

                    if (objReader["LeavingDate"].ToString().Trim().Length > 0)
                        dt12 = Convert.ToDateTime(objReader["LeavingDate"].ToString());
                    else
                        dt12 = null;

                    if (objReader["DateOfBirth"].ToString().Trim().Length > 0)
                        dtDOB = Convert.ToDateTime(objReader["DateOfBirth"].ToString());
                    else
                        dtDOB = null;

                    // The values follow the column order declared above, 40 in all.
                    // strAccessGrpDesc is used instead of the raw reader field so that the
                    // "Special" default appears in the grid.
                    tblOutput.Rows.Add(new Object[] { objReader["ID"].ToString(),
                    objReader["AddrID1"].ToString(), objReader["Code"].ToString(),objReader["Name"].ToString(),
                    objReader["StaffType"].ToString(),dt11,dt12, objReader["DefWIPCode"].ToString(),AccUnits,
                    objReader["BudgetOn"].ToString(), objReader["BudgetCh"].ToString(),objReader["BudgetNonCh"].ToString(),
                    objReader["UseGradeRate"].ToString(),Rate11,Cost11, Mile1, Tran1, dtDOB, objReader["SpouseName"].ToString(),
                     objReader["Addr11"].ToString(), objReader["Addr12"].ToString(), objReader["City1"].ToString(), objReader["County1"].ToString(),
                     objReader["PostCode1"].ToString(), objReader["Country1"].ToString(), objReader["Phone1"].ToString(), objReader["Mobile1"].ToString(), objReader["Fax"].ToString(),
                     objReader["Email1"].ToString(), objReader["Web"].ToString(), objReader["Other1"].ToString(), objReader["OfficeDesc"].ToString(), objReader["DeptDesc"].ToString(),
                     objReader["StaffGradeDesc"].ToString(), objReader["StaffStatusDesc"].ToString(), objReader["MaritalStatusDesc"].ToString(),
                     strAccessGrpDesc, objReader["PartnerName"].ToString(), objReader["ManagerName"].ToString(), objReader["CategoriesDesc"].ToString()
                    });
                }
                // The reader is closed and the command disposed. The connection opened above stays
                // as it is here; the next call closes it first if it is not already closed.
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception er)
            {
                // Callers must check strErrMsg to detect failure. The returned table has no
                // columns if the failure came before the columns were added, and it holds the rows
                // added so far if the failure came during reading.
                strErrMsg = er.ToString();
                strErrType = "System";
            }
            return tblOutput;
        }

        public System.Data.DataTable FetchGridData(bool boolActiveStaffOnly)
        {
            System.Data.DataTable tblOutput = new System.Data.DataTable();
            double Rate11, Cost11, Mile1, Tran1, AccUnits;
            DateTime? dt11 = null;
            DateTime? dt12 = null;
            DateTime? dtDOB = null;
            // The scope and active-only filter is built exactly as in FetchGridDataOld. Both UNION
            // branches get it, and @FilterID and @StatusID are bound under the same conditions.
            string strFilter = "";
            if (intFilterID > 0)
            {
                if (strAccess == "Staffwise")
                    strFilter = "And S.ID = @FilterID ";
                else if (strAccess == "Partnerwise")
                    strFilter = "And (S.ID = " + intID.ToString() + " OR S.PartnerID = @FilterID) ";
                else if (strAccess == "Managerwise")
                    strFilter = "And (S.ID = " + intID.ToString() + " OR S.ManagerID = @FilterID) ";
                else if (strAccess == "Deptwise")
                    strFilter = "And S.DeptID = @FilterID ";
                else if (strAccess == "Officewise")
                    strFilter = "And S.OfficeID = @FilterID ";

            }

            if (boolActiveStaffOnly)
            {
                if (strFilter == "")
                {
                    strFilter = "And S.StatusID = @StatusID and S.Code != 'SYSADM'";

                }
                else
                {
                    strFilter += " And S.StatusID = @StatusID and S.Code != 'SYSADM'";
                }

            }

            // ChargeRate1, CostRate1, Mileage and TransferRate replace the staff or grade rate
            // fields. Both branches must still list matching columns in the same order. RateDate
            // is still selected, but the loop below does not read it, because the date range in
            // the join has already chosen the rate row.
            strSQL = "SELECT S.ID, S.Code, S.Name, S.AddrID1, S.OfficeID, S.DeptID, S.StaffType, "
            + "S.GradeID, S.StatusID, S.TakeOnDate, S.LeavingDate, S.DefWIPID, S.AccUnits, S.BudgetOn, "
            + "S.BudgetCh, S.BudgetNonCh, S.UseGradeRate, CO.ChargeRate1, CO.CostRate1, S.RateDate as RateDate, "
            + " CO.Mileage, CO.TransferRate, S.DateOfBirth, S.MaritalStatusID, S.SpouseName, A.Addr11, A.Addr12, A.City1, A.County1, "
            + "A.PostCode1, A.Country1, S.Phone1, S.Mobile1, S.Fax, S.Email1, S.Web, S.Other1, "
            + "O.Description as OfficeDesc, D.Description as DeptDesc, SG.Description as StaffGradeDesc, "
            + "WA.Code as DefWIPCode, SS.Description as StaffStatusDesc, MS.Description as MaritalStatusDesc, "
            + "AG.Description as AccessGroupDesc, SP.Name as PartnerName, SM.Name as ManagerName, Cast(S.CategoriesDesc as varchar(255)) as CategoriesDesc "
            + "from Staff S " +
            "Left Join Address A on S.AddrID1 = A.ID Left Join Office O on S.OfficeID = O.ID " +
            "Left Join Department D on S.DeptID = D.ID Left Join StaffGrade SG on S.GradeID = SG.ID " +
            "Left Join StaffStatus SS on S.StatusID = SS.ID Left Join WIPAnalysis WA on S.DefWIPID = WA.ID " +
            "Left Join MaritalStatus MS on S.MaritalStatusID = MS.ID Left Join AccessGroup AG on S.AccessGrpID = AG.ID " +
            "Left Join Staff SP on S.PartnerID = SP.ID Left Join Staff SM on S.ManagerID = SM.ID Left Join ChargeoutRates CO on S.ID = CO.RefID And CO.RefType='Staff' and ((RateStartDate <=@DT or RateStartDate is null) and (RateEndDate >=@DT or RateEndDate is null))" +
            " Where (S.UseGradeRate = 'No' OR S.UseGradeRate IS Null OR S.UseGradeRate='') " + strFilter +

            "Union " + "SELECT S.ID, S.Code, S.Name, S.AddrID1, S.OfficeID, S.DeptID, S.StaffType, " +
            "S.GradeID, S.StatusID, S.TakeOnDate, S.LeavingDate, S.DefWIPID, S.AccUnits, S.BudgetOn, " +
            "S.BudgetCh, S.BudgetNonCh, S.UseGradeRate,  CO.ChargeRate1, CO.CostRate1, SG.RateDate as RateDate, " +
            "CO.Mileage, CO.TransferRate, S.DateOfBirth, S.MaritalStatusID, S.SpouseName, A.Addr11, A.Addr12, A.City1, A.County1, " +
            "A.PostCode1, A.Country1, S.Phone1, S.Mobile1, S.Fax, S.Email1, S.Web, S.Other1, " +
            "O.Description as OfficeDesc, D.Description as DeptDesc, SG.Description as StaffGradeDesc, " +
            "WA.Code as DefWIPCode, SS.Description as StaffStatusDesc, MS.Description as MaritalStatusDesc, " +
           "AG.Description as AccessGroupDesc, SP.Name as PartnerName, SM.Name as ManagerName, Cast(S.CategoriesDesc as varchar(255)) as CategoriesDesc " +
            "from Staff S " +
            "Left Join Address A on S.AddrID1 = A.ID Left Join Office O on S.OfficeID = O.ID " +
            "Left Join Department D on S.DeptID = D.ID Left Join StaffGrade SG on S.GradeID = SG.ID " +
            "Left Join StaffStatus SS on S.StatusID = SS.ID Left Join WIPAnalysis WA on S.DefWIPID = WA.ID " +
              "Left Join MaritalStatus MS on S.MaritalStatusID = MS.ID Left Join AccessGroup AG on S.AccessGrpID = AG.ID " +
                                "Left Join Staff SP on S.PartnerID = SP.ID Left Join Staff SM on S.ManagerID = SM.ID Left Join ChargeoutRates CO on S.GradeID = CO.RefID And CO.RefType='Grade'  and ((RateStartDate <=@DT or RateStartDate is null) and (RateEndDate >=@DT or RateEndDate is null))" +
              " Where " + "S.UseGradeRate = 'Yes' " + strFilter + " Order by S.ID";

            try
            {
                // The connection is again closed if open before parameters are bound and it is
                // reopened.
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                if (intFilterID > 0)
                {
                    AddIntParameter(objCommand, "@FilterID", intFilterID);
                }
                if (boolActiveStaffOnly)
                {
                    AddIntParameter(objCommand, "@StatusID", intStatusID);
                }
                // Formatting today as a short date and parsing it back gives today's date at
                // midnight. @DT is bound to that value, and a rate row whose RateEndDate is today
                // still matches because of the >= test.
                String strShortDate = DateTime.Today.ToShortDateString();
                DateTime dtDate = Convert.ToDateTime(strShortDate);
                AddDateParameter(objCommand, "@DT", dtDate);
                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                tblOutput.Columns.Add("ID", Type.GetType("System.String"));
                tblOutput.Columns.Add("AddrID", Type.GetType("System.String"));
                tblOutput.Columns.Add("Code", Type.GetType("System.String"));
                tblOutput.Columns.Add("Name", Type.GetType("System.String"));
                tblOutput.Columns.Add("StaffType", Type.GetType("System.String"));
                tblOutput.Columns.Add("TakeOnDate", Type.GetType("System.DateTime"));
                tblOutput.Columns.Add("LeavingDate", Type.GetType("System.DateTime"));
                tblOutput.Columns.Add("DefWIPCode", Type.GetType("System.String"));
                tblOutput.Columns.Add("AccUnits", Type.GetType("System.Double"));
                tblOutput.Columns.Add("BudgetOn", Type.GetType("System.String"));
                tblOutput.Columns.Add("BudgetCh", Type.GetType("System.String"));
                tblOutput.Columns.Add("BudgetNonCh", Type.GetType("System.String"));
                tblOutput.Columns.Add("UseGradeRate", Type.GetType("System.String"));
                tblOutput.Columns.Add("Rate11", Type.GetType("System.Double"));
                tblOutput.Columns.Add("Cost11", Type.GetType("System.Double"));
                tblOutput.Columns.Add("Mile1", Type.GetType("System.Double"));
                tblOutput.Columns.Add("Tran1", Type.GetType("System.Double"));
                tblOutput.Columns.Add("DateOfBirth", Type.GetType("System.DateTime"));
                tblOutput.Columns.Add("SpouseName", Type.GetType("System.String"));
                tblOutput.Columns.Add("Addr11", Type.GetType("System.String"));
                tblOutput.Columns.Add("Addr12", Type.GetType("System.String"));
                tblOutput.Columns.Add("City1", Type.GetType("System.String"));
                tblOutput.Columns.Add("County1", Type.GetType("System.String"));
                tblOutput.Columns.Add("PostCode1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Country1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Phone1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Mobile1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Fax", Type.GetType("System.String"));
                tblOutput.Columns.Add("Email1", Type.GetType("System.String"));
                tblOutput.Columns.Add("Web", Type.GetType("System.String"));
                tblOutput.Columns.Add("Other1", Type.GetType("System.String"));
                tblOutput.Columns.Add("OfficeDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("DeptDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("StaffGradeDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("StaffStatusDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("MaritalStatusDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("AccessGroupDesc", Type.GetType("System.String"));
                tblOutput.Columns.Add("PartnerName", Type.GetType("System.String"));
                tblOutput.Columns.Add("ManagerName", Type.GetType("System.String"));
                tblOutput.Columns.Add("CategoriesDesc", Type.GetType("System.String"));
                while (objReader.Read())
                {
                    // No date test is needed here because the SQL has already picked the rate row
                    // in effect. When no ChargeoutRates row joined, these fields are null and
                    // reach ConvertString as empty strings.
                    Rate11 = ConvertString(objReader["ChargeRate1"].ToString());
                    Cost11 = ConvertString(objReader["CostRate1"].ToString());
                    Mile1 = ConvertString(objReader["Mileage"].ToString());
                    Tran1 = ConvertString(objReader["TransferRate"].ToString());
                    AccUnits = ConvertString(objReader["AccUnits"].ToString());
                    // As in FetchGridDataOld, a blank or unreadable access group description is
                    // shown as "Special".
                    try
                    {
                        strAccessGrpDesc = objReader["AccessGroupDesc"].ToString().Trim();
                    }
                    catch
                    {
                        strAccessGrpDesc = "";
                    }

                    if (strAccessGrpDesc.Length == 0)
                        strAccessGrpDesc = "Special";

                    // Null dates become empty strings and are left as null. Other values are
                    // parsed from text under the current culture.
                    if (objReader["TakeOnDate"].ToString().Trim().Length > 0)
                        dt11 = Convert.ToDateTime(objReader["TakeOnDate"].ToString());
                    else
                        dt11 = null;

                    if (objReader["LeavingDate"].ToString().Trim().Length > 0)
                        dt12 = Convert.ToDateTime(objReader["LeavingDate"].ToString());
                    else
                        dt12 = null;

                    if (objReader["DateOfBirth"].ToString().Trim().Length > 0)
                        dtDOB = Convert.ToDateTime(objReader["DateOfBirth"].ToString());
                    else
                        dtDOB = null;

                    // The object array must stay in the same positional order as the 40 columns
                    // declared above.
                    tblOutput.Rows.Add(new Object[] { objReader["ID"].ToString(),
                    objReader["AddrID1"].ToString(), objReader["Code"].ToString(),objReader["Name"].ToString(),
                    objReader["StaffType"].ToString(),dt11,dt12, objReader["DefWIPCode"].ToString(),AccUnits,
                    objReader["BudgetOn"].ToString(), objReader["BudgetCh"].ToString(),objReader["BudgetNonCh"].ToString(),
                    objReader["UseGradeRate"].ToString(),Rate11,Cost11, Mile1, Tran1, dtDOB, objReader["SpouseName"].ToString(),
                     objReader["Addr11"].ToString(), objReader["Addr12"].ToString(), objReader["City1"].ToString(), objReader["County1"].ToString(),
                     objReader["PostCode1"].ToString(), objReader["Country1"].ToString(), objReader["Phone1"].ToString(), objReader["Mobile1"].ToString(), objReader["Fax"].ToString(),
                     objReader["Email1"].ToString(), objReader["Web"].ToString(), objReader["Other1"].ToString(), objReader["OfficeDesc"].ToString(), objReader["DeptDesc"].ToString(),
                     objReader["StaffGradeDesc"].ToString(), objReader["StaffStatusDesc"].ToString(), objReader["MaritalStatusDesc"].ToString(),
                     strAccessGrpDesc, objReader["PartnerName"].ToString(), objReader["ManagerName"].ToString(), objReader["CategoriesDesc"].ToString()
                    });
                }
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception er)
            {
                // The exception text is stored for the caller, and the table is returned in
                // whatever state it reached before the failure.
                strErrMsg = er.ToString();
                strErrType = "System";
            }
            return tblOutput;
        }

        /// <summary>
        /// Loads the mail settings of staff member intID into tblEMailSettings through MailSettings
        /// on the same connection. When boolAutoSendReceive is false, it clears the frequency and
        /// transfer setting. It then uses MailCheckInfo to decide whether attachments are enabled.
        /// </summary>
        private void FetchEMailData()
        {
            MailSettings clsMailSettings = new MailSettings();
            clsMailSettings.Connection = objConnection;
            clsMailSettings.StaffID = intID;
            tblEMailSettings = clsMailSettings.FetchGridData();

            // Automatic send and receive being off is shown as a frequency of 0 and an empty mail
            // transfer value, whatever the settings contain.
            if (boolAutoSendReceive == false)
            {
                intFrequency = 0;
                strMailTransfer = "";
            }

            MailCheckInfo clsCheckInfo = new MailCheckInfo();
            clsCheckInfo.Connection = objConnection;

            // Attachments end up disabled in only one case: a MailCheckInfo record exists,
            // FetchData returns true, and AttachmentStore is not empty. In that case the store
            // path is copied into strAttachmentStore. In every other case attachments are enabled
            // and strAttachmentStore keeps its previous value.
            if (clsCheckInfo.RecordCount() > 0)
            {
                if (clsCheckInfo.FetchData() == true)
                {
                    if (clsCheckInfo.AttachmentStore.ToString().Length > 0)
                    {
                        boolAttachmentEnabled = false;
                        strAttachmentStore = clsCheckInfo.AttachmentStore;
                    }
                    else
                        boolAttachmentEnabled = true;
                }
                else
                    boolAttachmentEnabled = true;
            }
            else
                boolAttachmentEnabled = true;
        }
    }
}
