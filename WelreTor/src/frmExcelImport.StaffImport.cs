/*
 * Reads staff rows from a DataTable and turns each row into a new or updated staff record, along
 * with its address, lookups and charge-out rates. Each row gets a staff type. Its cells are
 * checked, and grade, office and department are found or added by description. The partner and
 * manager are found by name and checked by their stored type. The staff code then picks the path:
 * no matching staff fills the shared Staff object and inserts it, while a matching staff is
 * fetched, merged with the non-blank cells and updated. Messages build up per row in
 * strErrorMessage and flow into the form's log text.
 */
#region Using

using VelroZo;
using NorbeLor;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

using ExcelDataReader;
using System.Data.Odbc;

#endregion Using

namespace WelreTor
{
    public partial class frmExcelImport : Form
    {
        /// <summary>
        /// Imports every row of dtbl as staff. When boolInsert is false nothing is saved to Staff,
        /// and each row's problems are appended to strNewLogFile instead. Grade, office and
        /// department lookups, and on the update path the address, are still written in that mode.
        /// Any exception escaping a row is shown in a message box and ends the loop. The method
        /// returns true in every case.
        /// </summary>
        private bool InsertStaffimport(DataTable dtbl, bool boolInsert)
        {
            #region variables

            // Reused for every row and cleared before use. Index 0 to 3 maps to Address11 to
            // Address14.
            ArrayList Address = new ArrayList();
            // Raw cell text for the four address lines. On the update path a blank cell is
            // replaced here by the stored line, so the later 50-character checks test whichever
            // text the address ends up with.
            string a1 = "", a2 = "", a3 = "", a4 = "";
            // Forename, one space, then surname. It is built once for the checks and again just
            // before the insert, from the same cells both times.
            string strStaffName = "";

            // Holds the method's return value. It is set only after the loop and the outer catch
            // have finished.
            bool boolSave;
            // intmaxvalue receives the row number written to the log. intminvalue receives each
            // Checklengthbeforedecimal result in turn, and every numeric cell that is checked
            // overwrites it.
            int intmaxvalue, intminvalue;
            // Created once before the loop. Only the insert path writes to it. The update path and
            // the partner and manager checks use their own Staff objects.
            Staff objStaff;
            // Set only from a lookup of Staff by code. It stays 0 when no code was given, the code
            // had spaces, or the code was repeated in the sheet.
            int intstaffID;
            // The code to save on a new staff: a generated code or the upper-cased cell. It stays
            // empty when neither applies, and the insert is then skipped.
            string strCode;
            // IDs for the current row. 0 means a blank cell, a failed lookup, or a failed insert.
            // They are copied to the Staff and Address fields without further checks.
            int iStaffGradeID, iCountryID, iCountyID, iCityID, iOfficeID, iDeptID, iAccessGroupID;
            // Messages are only ever appended, each ending in a newline. One row can therefore
            // list several problems, in the order the checks ran.
            string strErrorMessage;
            // Filled from name lookups. Both stay 0 for a partner, and each is forced to 0 when
            // the named staff has the wrong stored type.
            int iPartnerID, iManagerID;
            // The address ID linked to the staff. It is the ID of a matching stored address, the
            // ID of a newly inserted one, or 0.
            int intCheck;
            // Used only by the grade, office and department inserts. A new connection is created
            // for each insert and disposed straight after.
            SqlConnection objDialog;
            // A new Address object is created for every row that reaches an address step, on
            // either path.
            VelroZo.Address objAddress;
            // Created only when a county name is not found and has to be added.
            County objCounty;
            // Created to add a missing city, or on the insert path to read an existing city's
            // county.
            City objCity;
            #endregion variables

            #region Import staff

            // Rows handled before an uncaught exception keep whatever they wrote to the database.
            // Nothing in this method groups the rows into one unit that could be undone.
            try
            {
                // The progress bar starts from zero for this import. The method itself sets only
                // Minimum and Value.
                prgBar.Minimum = 0;
                // Starts at 0. Each row that finishes sets it to that row's position.
                intmaxvalue = 0;
                prgBar.Value = 0;

                // One Staff object is shared by all new-staff rows. InitDatabaseFields at the
                // insert step resets it for each row.
                objStaff = new Staff();
                // The shared connection serves this object. It also serves the address, country,
                // county and city work and every FetchData below. Only the grade, office and
                // department inserts open connections of their own.
                objStaff.Connection = RelateVariables.Conn;
                // strCode is also cleared at the start of each row, so a row whose code is not
                // resolved leaves it empty.
                strCode = "";

                // Starting values. Every one of these is set again for each row, inside the loop
                // or in the path that uses it.
                intstaffID = 0; iStaffGradeID = 0; iCountryID = 0; iCountyID = 0; iCityID = 0; iOfficeID = 0;
                iDeptID = 0; iAccessGroupID = 0;

                // Each row is handled on its own, and its messages collect in strErrorMessage. A
                // failure inside the row that is not caught locally ends the whole import.
                foreach (DataRow dr in dtbl.Rows)
                {
                    // Per-row state is reset so IDs from the previous row cannot leak into this
                    // one. The country, county and city IDs are reset later, inside each path.
                    a1 = ""; a2 = ""; a3 = ""; a4 = "";
                    intstaffID = 0;
                    iStaffGradeID = 0;
                    iOfficeID = 0;
                    iDeptID = 0;
                    iAccessGroupID = 0;
                    // Starts at 0 for each row. The insert and update paths set it from the
                    // duplicate-address lookup before they use it.
                    intCheck = 0;
                    // Cleared here, so messages from the previous row never reach this row's log
                    // entry.
                    strErrorMessage = "";
                    // Cleared before the code is resolved, so a code from the previous row cannot
                    // be saved on this one.
                    strCode = "";
                    iPartnerID = 0;
                    iManagerID = 0;
                    // Declared inside the loop, so each row starts with no type. It stays empty
                    // for an unrecognised Type cell, and the log heading then shows no type.
                    string StaffType = "";
                    // Type must match "Partner", "Manager" or "Other" exactly, with the same case.
                    // Any other value, blank included, skips all further checks for the row but
                    // still produces a log entry.
                    if (dr["Type"].ToString() == "Partner")
                        StaffType = "Partner";
                    else if (dr["Type"].ToString() == "Manager")
                        StaffType = "Manager";
                    else if (dr["Type"].ToString() == "Other")
                        StaffType = "Other";
                    else
                        strErrorMessage = strErrorMessage + "Staff type are consider 'Partner','Manager','Other'," + '\n';

                    // Guards both the checks and the saving. A row with an unrecognised type is
                    // never inserted or updated, even in import mode.
                    if (StaffType == "Partner" || StaffType == "Manager" || StaffType == "Other")
                    {
                        // Built from trimmed parts, so a row with both names blank yields " ".
                        // IsNullOrWhiteSpace then still catches it.
                        strStaffName = dr["ForeName"].ToString().Trim() + " " + dr["Surname"].ToString().Trim();

                        #region validation

                        if (string.IsNullOrWhiteSpace(strStaffName))
                        {
                            // Only the field name is written. The log heading later says that the
                            // listed fields are blank or invalid.
                            strErrorMessage = strErrorMessage + " Staff name," + '\n';
                        }
                        // Length limits are checked here only to report them. Over-long values are
                        // not cut, and the row still goes on to the save step.
                        if (dr["StaffCode"].ToString().Trim().Length > 10)
                        {
                            // The limit applies to the trimmed code, so spaces around a
                            // 10-character code are not counted.
                            strErrorMessage = strErrorMessage + " Staff Code should not exceed 10 character," + '\n';
                        }
                        // The length is measured after trimming. A 20-character password with
                        // spaces around it passes this check.
                        if (dr["Password"].ToString().Trim().Length > 20)
                        {
                            strErrorMessage = strErrorMessage + " Password should not exceed 20 character," + '\n';
                        }
                        // The length is checked on the trimmed text, but the lookup further down
                        // uses the cell as it stands.
                        if (dr["AccessGroup"].ToString().Trim().Length > 50)
                        {
                            strErrorMessage = strErrorMessage + " Access group should not exceed 50 character," + '\n';
                        }
                        // Grade is the one lookup that is required. An empty grade is reported but
                        // the row carries on with GradeID 0.
                        if (dr["Grade"].ToString() == "")
                        {
                            strErrorMessage = strErrorMessage + " Grade," + '\n';
                        }
                        // Unlike the staff code, the grade is measured untrimmed, so spaces around
                        // it count toward the 30 characters.
                        if (dr["Grade"].ToString().Length > 30)
                        {
                            strErrorMessage = strErrorMessage + " Grade should not exceed 30 character" + '\n';
                        }
                        // Both the lookup and any insert use the untrimmed cell text.
                        if (dr["Grade"].ToString() != "")
                        {
                            // A grade that is not found is added to StaffGrade and then looked up
                            // again, so a non-empty grade always ends with an ID when the insert
                            // succeeds. This happens before and regardless of boolInsert.
                            iStaffGradeID = RelateFunctions.GetID("StaffGrade", "Description", dr["Grade"].ToString());
                            // Not found means any result of 0 or less.
                            if (!(iStaffGradeID > 0))
                            {
                                // Set before the try because the catch block reads this variable,
                                // and C# requires it to be definitely assigned there.
                                objDialog = null;
                                // Each lookup insert uses its own short-lived SqlConnection,
                                // disposed on both success and failure. Errors here are swallowed,
                                // so the ID stays 0 and no message is logged.
                                try
                                {
                                    // A new lookup object is built for each attempt. It is given
                                    // the table, the column and the value to add.
                                    StandardLookup objStandardLookup = new StandardLookup();
                                    // The connection is created from the connection string here.
                                    // This method does not open it.
                                    objDialog = new SqlConnection(RelateVariables.ConnectionString);
                                    objStandardLookup.Connection = objDialog;
                                    objStandardLookup.TableName = "StaffGrade";
                                    objStandardLookup.Item = dr["Grade"].ToString();
                                    objStandardLookup.FieldName = "Description";
                                    // The result of the insert is not checked here. The read-back
                                    // on the next step decides whether an ID was gained.
                                    objStandardLookup.InsertData();
                                    // Looked up again by the same text. A 0 here leaves the row
                                    // with no grade.
                                    iStaffGradeID = RelateFunctions.GetID("StaffGrade", "Description", dr["Grade"].ToString());
                                    // Disposed straight after the read-back, so the connection
                                    // exists only for this one insert.
                                    objDialog.Dispose();
                                }
                                catch { objDialog.Dispose(); }
                            }
                        }
                        // The office limit is 50 characters, measured on the untrimmed text.
                        if (dr["Office"].ToString().Length > 50)
                        {
                            strErrorMessage = strErrorMessage + " Office should not exceed 50 character" + '\n';
                        }
                        if (dr["Office"].ToString() != "")
                        {
                            // Same find-or-add rule as grade. Office is the only lookup inserted
                            // with InsertData(true).
                            iOfficeID = RelateFunctions.GetID("Office", "Description", dr["Office"].ToString());
                            // Not found means any result of 0 or less, as for grade.
                            if (!(iOfficeID > 0))
                            {
                                // Assigned before the try, as in the grade block, because the
                                // catch reads it.
                                objDialog = null;
                                try
                                {
                                    StandardLookup objStandardLookup = new StandardLookup();
                                    objDialog = new SqlConnection(RelateVariables.ConnectionString);
                                    objStandardLookup.Connection = objDialog;
                                    objStandardLookup.TableName = "Office";
                                    objStandardLookup.Item = dr["Office"].ToString();
                                    objStandardLookup.FieldName = "Description";
                                    objStandardLookup.InsertData(true);
                                    // Read back by description after the insert, as for grade.
                                    iOfficeID = RelateFunctions.GetID("Office", "Description", dr["Office"].ToString());
                                    objDialog.Dispose();
                                }
                                catch { objDialog.Dispose(); }
                            }
                        }
                        // The department limit is 30 characters, measured on the untrimmed text.
                        if (dr["Department"].ToString().Length > 30)
                        {
                            strErrorMessage = strErrorMessage + " Department should not exceed 30 character" + '\n';
                        }
                        if (dr["Department"].ToString() != "")
                        {
                            // Same find-or-add rule as grade, for the Department table.
                            iDeptID = RelateFunctions.GetID("Department", "Description", dr["Department"].ToString());
                            // Not found means any result of 0 or less.
                            if (!(iDeptID > 0))
                            {
                                // Assigned before the try, as in the grade block, because the
                                // catch reads it.
                                objDialog = null;
                                try
                                {
                                    StandardLookup objStandardLookup = new StandardLookup();
                                    objDialog = new SqlConnection(RelateVariables.ConnectionString);
                                    objStandardLookup.Connection = objDialog;
                                    objStandardLookup.TableName = "Department";
                                    objStandardLookup.Item = dr["Department"].ToString();
                                    objStandardLookup.FieldName = "Description";
                                    // Department uses InsertData without an argument, the same as
                                    // grade.
                                    objStandardLookup.InsertData();
                                    // Read back by description. A 0 leaves the row with no
                                    // department.
                                    iDeptID = RelateFunctions.GetID("Department", "Description", dr["Department"].ToString());
                                    objDialog.Dispose();
                                }
                                catch { objDialog.Dispose(); }
                            }
                        }

                        // This check also runs for rows that go on to an update. Such a row still
                        // gets a Password message in the log, even though the update keeps the
                        // stored password.
                        if (dr["Password"].ToString().Trim() == "")
                        {
                            strErrorMessage = strErrorMessage + " Password," + '\n';
                        }
                        // Runs even when the password is blank. A blank password gets the
                        // "Password" message from the check above, not this one.
                        if (RelateFunctions.IsSpaceExist(dr["Password"].ToString().Trim()))
                        {
                            strErrorMessage = strErrorMessage + " You cannot put spaces in Password," + '\n';
                        }

                        // Passed only to GenerateAutoStaffCode. It holds the untrimmed Partner
                        // cell once that partner is confirmed, and otherwise stays empty.
                        string HirFrmPartner = "";
                        // Passed only to GenerateAutoStaffCode. It holds the untrimmed Manager
                        // cell once that manager is confirmed, and otherwise stays empty.
                        string HirFrmManager = "";

                        // A partner has no partner or manager above it, so both IDs and both
                        // hierarchy names stay empty.
                        if (StaffType == "Partner")
                        {
                            iPartnerID = 0;
                            iManagerID = 0;
                            HirFrmPartner = "";
                            HirFrmManager = "";
                        }

                        // A manager must name an existing staff member whose stored StaffType is
                        // "Partner". A missing name or any other type logs the same "not found"
                        // message. iPartnerID is then the partner's ID, or 0.
                        if (StaffType == "Manager")
                        {
                            // GetIbyName is given the Staff table, the Name column and the trimmed
                            // Partner cell. A positive result is taken as that staff's ID.
                            iPartnerID = GetIbyName("Staff", "Name", dr["Partner"].ToString().Trim());
                            if (iPartnerID > 0)
                            {
                                // A separate Staff object is used, so the shared objStaff, which
                                // may still hold the previous row's values, is left alone.
                                Staff objPartner = new Staff();
                                objPartner.Connection = RelateVariables.Conn;
                                // Reset first, then the ID is set and the record is read. This is
                                // the same order the other Staff reads in this method use.
                                objPartner.InitDatabaseFields();
                                objPartner.ID = iPartnerID;
                                // Loads the stored record. Its StaffType decides whether this
                                // person can stand as the partner.
                                objPartner.FetchData();
                                if (objPartner.StaffType == "Partner")
                                {
                                    // The lookup is repeated with the same name, so iPartnerID
                                    // does not change here.
                                    iPartnerID = GetIbyName("Staff", "Name", dr["Partner"].ToString().Trim());
                                    // The untrimmed cell text is kept for the auto staff code,
                                    // while the lookup used the trimmed text.
                                    HirFrmPartner = dr["Partner"].ToString();
                                    // A manager has only a partner above it, so the manager link
                                    // is cleared.
                                    iManagerID = 0;
                                    HirFrmManager = "";
                                }
                                else
                                {
                                    // Cleared, so a staff member of another type is not saved as
                                    // this row's partner.
                                    iPartnerID = 0;
                                    strErrorMessage = strErrorMessage + " No staff with name as :" + dr["Partner"].ToString().Trim() + " with grade as partner is found in database," + '\n';
                                }
                            }
                            else
                                strErrorMessage = strErrorMessage + " No staff with name as :" + dr["Partner"].ToString().Trim() + " with grade as partner is found in database," + '\n';
                        }

                        // An "Other" needs both a partner whose type is "Partner" and a manager
                        // whose type is "Manager" or "Partner". Each check logs its own message.
                        if (StaffType == "Other")
                        {
                            // The partner check for an Other is the same as for a manager.
                            iPartnerID = GetIbyName("Staff", "Name", dr["Partner"].ToString().Trim());
                            if (iPartnerID > 0)
                            {
                                // A separate Staff object again, so the shared objStaff is not
                                // touched.
                                Staff objPartner = new Staff();
                                objPartner.Connection = RelateVariables.Conn;
                                objPartner.InitDatabaseFields();
                                objPartner.ID = iPartnerID;
                                objPartner.FetchData();
                                if (objPartner.StaffType == "Partner")
                                {
                                    // Repeats the lookup with the same trimmed name, as in the
                                    // manager branch.
                                    iPartnerID = GetIbyName("Staff", "Name", dr["Partner"].ToString().Trim());
                                    // The untrimmed cell text is kept for the auto staff code.
                                    HirFrmPartner = dr["Partner"].ToString();
                                }
                                else
                                {
                                    // Cleared when the named staff's stored type is not Partner.
                                    iPartnerID = 0;
                                    strErrorMessage = strErrorMessage + " No staff with name as :" + dr["Partner"].ToString().Trim() + " with grade as partner is found in database," + '\n';
                                }
                            }
                            else
                                strErrorMessage = strErrorMessage + " No staff with name as :" + dr["Partner"].ToString().Trim() + " with grade as partner is found in database," + '\n';

                            // Runs whether or not the partner check passed, so one row can report
                            // both problems.
                            iManagerID = GetIbyName("Staff", "Name", dr["Manager"].ToString().Trim());
                            // A positive ID still has to pass the stored-type check below.
                            if (iManagerID > 0)
                            {
                                // Reads the named manager into its own Staff object, in the same
                                // reset, set ID, fetch order as the partner.
                                Staff objManager = new Staff();
                                objManager.Connection = RelateVariables.Conn;
                                objManager.InitDatabaseFields();
                                objManager.ID = iManagerID;
                                objManager.FetchData();
                                // A partner is accepted as the manager too. An Other can then
                                // point at the same partner through both links.
                                if (objManager.StaffType == "Manager" || objManager.StaffType == "Partner")
                                {
                                    iManagerID = GetIbyName("Staff", "Name", dr["Manager"].ToString().Trim());
                                    // The untrimmed Manager cell is kept for the auto staff code,
                                    // in the same way as the partner.
                                    HirFrmManager = dr["Manager"].ToString();
                                }
                                else
                                {
                                    // Cleared, so a staff member whose stored type is Other is not
                                    // saved as this row's manager.
                                    iManagerID = 0;
                                    strErrorMessage = strErrorMessage + " No staff with name as :" + dr["Manager"].ToString().Trim() + " with grade as manager is found in database," + '\n';
                                }
                            }
                            else
                                strErrorMessage = strErrorMessage + " No staff with name as :" + dr["Manager"].ToString().Trim() + " with grade as manager is found in database," + '\n';
                        }

                        // The phone limit is 50 characters, measured untrimmed.
                        if (dr["Phone"].ToString().Length > 50)
                        {
                            strErrorMessage = strErrorMessage + " Phone should not exceed 50 character" + '\n';
                        }
                        // A staff code is required only when codes are not generated
                        // automatically.
                        if (RelateSettings.AutoStaffCode != "Yes" && dr["StaffCode"].ToString().Trim() == "")
                        {
                            strErrorMessage = strErrorMessage + " Staff code," + '\n';
                        }
                        // The mobile limit is 50 characters, measured untrimmed.
                        if (dr["Mobile"].ToString().Length > 50)
                        {
                            strErrorMessage = strErrorMessage + " Mobile should not exceed 50 character" + '\n';
                        }
                        // Measured on the built name, including the one space between the parts.
                        // For example, a 60-character forename and a 40-character surname give
                        // 101, which is reported.
                        if (strStaffName.Length > 100)
                        {
                            strErrorMessage = strErrorMessage + " Staff name should not exceed 100 character" + '\n';
                        }
                        // An access group is never created here. An unknown name is reported and
                        // the ID is forced to 0.
                        if (dr["AccessGroup"].ToString() != "")
                        {
                            // Unlike grade, office and department, the access group is only looked
                            // up here, never added.
                            iAccessGroupID = RelateFunctions.GetID("AccessGroup", "Description", dr["AccessGroup"].ToString());
                            if (!(iAccessGroupID > 0))
                            {
                                iAccessGroupID = 0;
                                strErrorMessage = strErrorMessage + " Access group," + '\n';
                            }
                        }
                        // The email limit is 2048 characters, measured untrimmed. The value saved
                        // later is trimmed.
                        if (dr["Email"].ToString().Length > 2048)
                        {
                            strErrorMessage = strErrorMessage + " Email should not exceed 2048 character " + '\n';
                        }
                        // Staff code resolution. A blank code with auto codes on gets a generated
                        // code and becomes a new staff. A code given with auto codes on updates
                        // the staff holding that code, or else gets a generated code and becomes a
                        // new staff. A code given with auto codes off must be free of spaces and
                        // unique in the sheet.
                        if (dr["StaffCode"].ToString().Trim() == string.Empty)
                        {
                            // With auto codes off and no code given, strCode stays empty. The row
                            // then goes to the insert path, where the empty code stops the insert,
                            // and the Staff code message has already been logged.
                            if (RelateSettings.AutoStaffCode == "Yes")
                            {
                                // intstaffID is 0 here, because this branch only runs when no code
                                // was given.
                                objStaff.Code = GenerateAutoStaffCode(dr["ForeName"].ToString(), dr["Surname"].ToString(), dr["Office"].ToString(), HirFrmPartner, dr["Department"].ToString(), HirFrmManager, intstaffID);
                                // Kept in strCode because the shared object is reset at the insert
                                // step. objStaff.Code is then set again from strCode, so strCode
                                // is what carries the generated code forward.
                                strCode = objStaff.Code;
                                intstaffID = 0;
                            }
                        }
                        else
                        {
                            if (RelateSettings.AutoStaffCode == "Yes")
                            {
                                // With auto codes on, a supplied code is used only to find an
                                // existing staff. It is never saved as given.
                                intstaffID = RelateFunctions.GetID("Staff", "Code", dr["StaffCode"].ToString().Trim());
                                // A positive ID sends the row to the update path. strCode stays
                                // empty there, and the update keeps the stored code.
                                if (!(intstaffID > 0))
                                {
                                    // intstaffID is still 0 here, because the lookup found
                                    // nothing.
                                    objStaff.Code = GenerateAutoStaffCode(dr["ForeName"].ToString(), dr["Surname"].ToString(), dr["Office"].ToString(), HirFrmPartner, dr["Department"].ToString(), HirFrmManager, intstaffID);
                                    strCode = objStaff.Code;
                                    intstaffID = 0;
                                }
                            }
                            else
                            {
                                // A code with spaces skips both the duplicate check and the
                                // lookup. strCode stays empty, intstaffID stays 0, and the row is
                                // not inserted.
                                if (RelateFunctions.IsSpaceExist(dr["StaffCode"].ToString().Trim()))
                                    strErrorMessage = strErrorMessage + " You cannot put spaces in staff code," + '\n';
                                else
                                {
                                    // To identify duplicate records in a DataTable with LINQ
                                    var duplicates = dtbl.AsEnumerable().Select(row => new
                                    {
                                        Code = row.Field<string>("StaffCode"),
                                        row
                                    }).GroupBy(e => new
                                    {
                                        e.Code
                                    }, e => e.row)
                                    .Where(grp => grp.Count() > 1)
                                    .Select(grp => new
                                    {
                                        grp.Key.Code
                                    }).ToList();
                                    // Grouping covers every row of the sheet, not only this one,
                                    // and rows with the same code fall into one group. A row whose
                                    // code is in a group of more than one gets a message for it.
                                    string dupcode = string.Empty;
                                    // Codes are grouped by their exact cell text, so codes that
                                    // differ in case or in surrounding spaces form separate groups
                                    // here. Group keys are distinct, so at most one group can
                                    // match this row.
                                    foreach (var order in duplicates)
                                    {
                                        dupcode = order.Code;
                                        // Compared against the trimmed cell, the same form used in
                                        // the test that follows.
                                        if (dupcode == dr["StaffCode"].ToString().Trim())
                                            strErrorMessage = strErrorMessage + " Duplicate staff code : " + dupcode + '\n';
                                    }
                                    // The existing staff is looked up only when this row's code is
                                    // not repeated in the sheet. A repeated code leaves strCode
                                    // empty and intstaffID at 0, so the staff is not saved.
                                    if (!duplicates.Any(d => d.Code == dr["StaffCode"].ToString().Trim()))
                                    {
                                        // Codes are stored and matched in upper case. For example,
                                        // "ab12" becomes "AB12".
                                        strCode = dr["StaffCode"].ToString().Trim().ToUpper();
                                        // Looked up by the upper-cased code. A positive ID sends
                                        // the row to the update path, and 0 sends it to the insert
                                        // path with this code.
                                        intstaffID = RelateFunctions.GetID("Staff", "Code", strCode.Trim());
                                    }
                                    // Cleared after use. The grouping is rebuilt from the whole
                                    // table for every row that reaches this branch.
                                    duplicates.Clear();
                                }
                            }
                        }
                        // An intstaffID of 0 means a new staff record. A positive ID means the
                        // existing record is updated in the else branch.
                        if (!(intstaffID > 0))
                        {
                            // Emptied before the four lines are added, so indexes 0 to 3 always
                            // hold this row's lines.
                            Address.Clear();

                            // A fresh Address object for each new staff. InitializeFieldValue sets
                            // its defaults before any line is assigned.
                            objAddress = new VelroZo.Address();
                            objAddress.Connection = RelateVariables.Conn;
                            objAddress.InitializeFieldValue();
                            // The raw cell text is kept in a1 to a4, so the 50-character check
                            // below tests the untrimmed length. The address lines themselves are
                            // trimmed and cut to 50.
                            a1 = dr["Address1"].ToString(); a2 = dr["Address2"].ToString(); a3 = dr["Address3"].ToString(); a4 = dr["Address4"].ToString();

                            // Exactly four trimmed entries are added, so the switch below sees
                            // only indexes 0 to 3.
                            Address.Add(a1.Trim()); Address.Add(a2.Trim()); Address.Add(a3.Trim()); Address.Add(a4.Trim());

                            // Each index fills one address line, and each line gets the same trim
                            // and 50-character cut.
                            for (int i = 0; i < Address.Count; i++)
                            {
                                switch (i)
                                {
                                    case 0:
                                        objAddress.Address11 = Address[i].ToString().Trim();
                                        // Cut to 50 characters so the value fits its column. For
                                        // example, a 60-character line keeps its first 50. The
                                        // over-length is still reported below.
                                        if (objAddress.Address11.Trim().Length > 50) objAddress.Address11 = objAddress.Address11.Trim().Substring(0, 50);
                                        break;

                                    case 1:
                                        // The same trim and 50-character cut as the first line,
                                        // applied to the second line.
                                        objAddress.Address12 = Address[i].ToString().Trim();
                                        if (objAddress.Address12.Trim().Length > 50) objAddress.Address12 = objAddress.Address12.Trim().Substring(0, 50);
                                        break;

                                    case 2:
                                        // The same trim and 50-character cut, applied to the third
                                        // line.
                                        objAddress.Address13 = Address[i].ToString().Trim();
                                        if (objAddress.Address13.Trim().Length > 50) objAddress.Address13 = objAddress.Address13.Trim().Substring(0, 50);
                                        break;

                                    case 3:
                                        // The same trim and 50-character cut, applied to the
                                        // fourth line.
                                        objAddress.Address14 = Address[i].ToString().Trim();
                                        if (objAddress.Address14.Trim().Length > 50) objAddress.Address14 = objAddress.Address14.Trim().Substring(0, 50);
                                        break;
                                }
                            }

                            // Records are stamped with the ID of the staff whose code is SYSADM.
                            // That ID is 0 if there is no such staff.
                            objAddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                            // The ID is reset per row, because the ID from the previous row is
                            // still held in this variable.
                            iCountryID = 0;
                            // A blank country leaves iCountryID at 0 and writes an empty country
                            // name to the address below.
                            if (dr["Country"].ToString().Trim() != "")
                            {
                                // An over-long country is reported and no lookup is made.
                                // iCountryID stays 0, and any county or city added on this row is
                                // linked to country 0.
                                if (dr["Country"].ToString().Trim().Length > 30)
                                {
                                    strErrorMessage = strErrorMessage + " Country should not exceed 30 character ," + '\n';
                                }
                                else
                                {
                                    // Country is found or added through StandardLookup on the
                                    // shared connection. The new ID is read back with GetID.
                                    iCountryID = RelateFunctions.GetID("Country", "Description", dr["Country"].ToString().Trim());
                                    // Created whether or not the country exists. It is used only
                                    // when the lookup returns 0 or less.
                                    StandardLookup objSt = new StandardLookup();
                                    if (!(iCountryID > 0))
                                    {
                                        // The country insert runs on the shared connection, unlike
                                        // the grade, office and department inserts.
                                        objSt.Connection = RelateVariables.Conn;
                                        objSt.TableName = "Country";
                                        objSt.FieldName = "Description";
                                        objSt.Item = dr["Country"].ToString().Trim();
                                        // The result of the insert is not checked. The lookup
                                        // object's GetID supplies the new ID.
                                        objSt.InsertData();
                                        // This assignment is replaced by the unconditional
                                        // assignment after the county step, which also covers a
                                        // country that already existed.
                                        iCountryID = objSt.GetID();
                                        objAddress.CountryID1 = iCountryID;
                                    }
                                }
                            }
                            // Reset for each row. A blank or over-long county leaves 0.
                            iCountyID = 0;
                            // A blank county leaves iCountyID at 0.
                            if (dr["County"].ToString().Trim() != "")
                            {
                                // The limit is 30 characters, measured on the trimmed text.
                                if (dr["County"].ToString().Trim().Length > 30)
                                {
                                    strErrorMessage = strErrorMessage + " County should not exceed 30 character ," + '\n';
                                }
                                else
                                {
                                    // The lookup is given only the description, not the country
                                    // found above.
                                    iCountyID = RelateFunctions.GetID("County", "Description", dr["County"].ToString().Trim());

                                    // The county is added only when the lookup gave 0 or less.
                                    if (!(iCountyID > 0))
                                    {
                                        objCounty = new County();
                                        objCounty.Connection = RelateVariables.Conn;
                                        // A new county is linked to the country resolved just
                                        // above. That country is 0 when the Country cell is blank
                                        // or too long.
                                        objCounty.CountryID = iCountryID;
                                        // The trimmed cell is stored as the new county's
                                        // description.
                                        objCounty.Description = dr["County"].ToString().Trim();
                                        // Stamped with the SYSADM staff ID, which is looked up
                                        // again for each new county.
                                        objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        // When InsertData returns false, iCountyID stays 0.
                                        if (objCounty.InsertData())
                                        {
                                            // InsertData does not return the new ID, so it is read
                                            // back by description.
                                            iCountyID = RelateFunctions.GetID("County", "Description", dr["County"].ToString().Trim());
                                        }
                                    }
                                }
                            }
                            // The names come from the trimmed cells, and the IDs from the lookups
                            // above.
                            objAddress.Country1 = dr["Country"].ToString().Trim();
                            objAddress.CountryID1 = iCountryID;
                            // The trimmed County cell becomes the address's county name.
                            objAddress.County1 = dr["County"].ToString().Trim();
                            objAddress.CountyID1 = iCountyID;
                            // Reset for each row. A blank or over-long city leaves 0.
                            iCityID = 0;
                            // A blank city leaves iCityID at 0.
                            if (dr["City"].ToString().Trim() != "")
                            {
                                if (dr["City"].ToString().Trim().Length > 50)
                                {
                                    // This check limits the city to 50 characters, although the
                                    // message text says 30.
                                    strErrorMessage = strErrorMessage + " City should not exceed 30 character ," + '\n';
                                }
                                else
                                {
                                    // As with county, the lookup is given only the description.
                                    iCityID = RelateFunctions.GetID("City", "Description", dr["City"].ToString().Trim());
                                    // The city is added only when the lookup gave 0 or less.
                                    if (!(iCityID > 0))
                                    {
                                        objCity = new City();
                                        objCity.Connection = RelateVariables.Conn;
                                        // A new city is linked to the country and county resolved
                                        // above for this row.
                                        objCity.CountryID = iCountryID;
                                        objCity.CountyID = iCountyID;
                                        objCity.Description = dr["City"].ToString().Trim();
                                        // Stamped with the SYSADM staff ID, like the county.
                                        objCity.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        // When InsertData returns false, iCityID stays 0.
                                        if (objCity.InsertData())
                                        {
                                            iCityID = RelateFunctions.GetID("City", "Description", dr["City"].ToString().Trim());
                                        }
                                    }
                                    else
                                    {
                                        objCity = new City();
                                        objCity.Connection = RelateVariables.Conn;
                                        objCity.ID = iCityID;
                                        // Loads the stored city so that its county ID can be
                                        // copied to the address.
                                        objCity.FetchData();
                                        // For an existing city, the county stored with that city
                                        // replaces the county ID set from the County cell.
                                        objAddress.CountyID1 = objCity.CountyID;
                                    }
                                }
                            }
                            // The trimmed City cell becomes the address's city name, with the ID
                            // resolved above.
                            objAddress.City1 = dr["City"].ToString().Trim();
                            objAddress.CityID1 = iCityID;

                            // The limit is 50 characters, measured on the trimmed text. An
                            // over-long postcode is not assigned, so PostCode1 keeps its
                            // initialized value.
                            if (dr["PostCode"].ToString().Trim().Length > 50)
                            {
                                strErrorMessage = strErrorMessage + " postal code should not exceed 50 character" + '\n';
                            }
                            else
                            {
                                // PostCode is stored untrimmed here. Only its length check uses
                                // the trimmed value.
                                objAddress.PostCode1 = dr["PostCode"].ToString();
                            }
                            // a1 holds the raw cell, so spaces around the text count toward the 50
                            // characters.
                            if (a1.Length > 50)
                                strErrorMessage = strErrorMessage + "Address 1 should not exceed 50 character ," + '\n';
                            if (a2.Length > 50)
                                strErrorMessage = strErrorMessage + " Address 2 should not exceed 50 character ," + '\n';
                            if (a3.Length > 50)
                                strErrorMessage = strErrorMessage + " Address 3 should not exceed 50 character ," + '\n';
                            if (a4.Length > 50)
                                strErrorMessage = strErrorMessage + " Address 4 should not exceed 50 character ," + '\n';

                            // An identical stored address is reused instead of adding a second
                            // copy. In check-only mode intCheck stays at that ID, or 0, and
                            // nothing is inserted.
                            intCheck = objAddress.GetDuplicateAddressID();

                            // Only in import mode can a new address row be written on the insert
                            // path.
                            if (boolInsert)
                            {
                                if (!(intCheck > 0))
                                {
                                    // When the insert fails, intCheck keeps 0 and the staff is
                                    // saved with no address.
                                    if (objAddress.InsertData())
                                    {
                                        // The new row's ID is read from objAddress.ID after a
                                        // successful insert.
                                        intCheck = objAddress.ID;
                                    }
                                }
                            }

                            // The shared Staff object is reset so values from the previous row are
                            // not saved again. Every field set below must come after this call.
                            objStaff.InitDatabaseFields();
                            // Links the address found or inserted above. In check-only mode this
                            // is 0 when no stored address matched.
                            objStaff.AddrID1 = intCheck;
                            // Blank phone and mobile cells leave the reset defaults in place.
                            if (dr["Phone"].ToString() != "")
                                objStaff.Phone1 = dr["Phone"].ToString();
                            // The second phone is always blank for imported staff.
                            objStaff.Phone2 = "";
                            if (dr["Mobile"].ToString() != "")
                                objStaff.Mobile1 = dr["Mobile"].ToString();
                            // The second mobile is always blank for imported staff.
                            objStaff.Mobile2 = "";
                            // The first and last names are stored untrimmed, while Name below is
                            // built from the trimmed parts.
                            objStaff.FirstName = dr["ForeName"].ToString();
                            // The middle name is always blank for imported staff.
                            objStaff.MiddleName = "";
                            objStaff.LastName = dr["Surname"].ToString();

                            // Rebuilt from the same cells, so it equals the value used in the
                            // checks.
                            strStaffName = dr["ForeName"].ToString().Trim() + " " + dr["Surname"].ToString().Trim();

                            // ID 0 marks a new record for InsertData.
                            objStaff.ID = 0;
                            // strCode holds the generated or upper-cased code. If neither was set
                            // for this row, it is empty and the staff is not inserted.
                            objStaff.Code = strCode;
                            // Trimmed again. For example, a row with both name parts blank gives "
                            // ", which becomes an empty Name.
                            objStaff.Name = strStaffName.Trim();
                            // The grade ID from the checks above, or 0 if the cell was blank or
                            // the lookup and insert both failed.
                            objStaff.GradeID = iStaffGradeID;
                            // The office ID from the find-or-add step, or 0.
                            objStaff.OfficeID = iOfficeID;
                            // Always one of Partner, Manager or Other here, since only those types
                            // reach this code.
                            objStaff.StaffType = StaffType;
                            // 0 for a partner, or for a manager or Other whose partner failed the
                            // checks.
                            objStaff.PartnerID = iPartnerID;
                            // 0 for a partner or a manager, or for an Other whose manager failed
                            // the checks.
                            objStaff.ManagerID = iManagerID;
                            // The department ID from the find-or-add step, or 0.
                            objStaff.DeptID = iDeptID;
                            // 0 when the access group cell was blank or not found.
                            objStaff.AccessGrpID = iAccessGroupID;
                            // Access is always by group for imported staff.
                            objStaff.AccessType = "Group";
                            // The trimmed password is stored even when blank. The blank check
                            // above only adds a message.
                            objStaff.Password = dr["Password"].ToString().Trim();
                            // A date is accepted only if Convert.ToDateTime parses it and
                            // IsValidDate approves it. Otherwise only a message is added and the
                            // field keeps its reset value.
                            if (dr["DateOfBirth"].ToString() != "")
                            {
                                try
                                {
                                    // A cell that already holds a DateTime is used as it is. A
                                    // text cell is parsed by Convert.ToDateTime with the current
                                    // culture.
                                    DateTime tstDate = Convert.ToDateTime((dr["DateOfBirth"]));
                                    if (RelateFunctions.IsValidDate(tstDate))
                                    {
                                        // SetDateTimeValue is given the raw cell, not tstDate.
                                        objStaff.DateOfBirth = SetDateTimeValue(dr["DateOfBirth"]);
                                    }
                                    else
                                    {
                                        strErrorMessage = strErrorMessage + " Date of Birth is invalid " + '\n';
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The parser's own message follows a colon in the log.
                                    strErrorMessage = strErrorMessage + " Date of Birth is invalid:" + ex.Message.ToString() + '\n';
                                }
                            }
                            if ((dr["DateOfJoining"].ToString() != ""))
                            {
                                try
                                {
                                    // The joining date goes through the same parse and IsValidDate
                                    // steps as the birth date.
                                    DateTime tstDate = Convert.ToDateTime((dr["DateOfJoining"]));
                                    if (RelateFunctions.IsValidDate(tstDate))
                                    {
                                        // Stored in TakeOnDate from the raw cell.
                                        objStaff.TakeOnDate = SetDateTimeValue(dr["DateOfJoining"]);
                                    }
                                    else
                                    {
                                        strErrorMessage = strErrorMessage + " Date of joining is invalid " + '\n';
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The parser's own message follows a colon in the log.
                                    strErrorMessage = strErrorMessage + " Date of joining is invalid:" + ex.Message.ToString() + '\n';
                                }
                            }
                            // The order check needs both cells to be non-blank.
                            if (dr["DateOfBirth"].ToString() != "" && dr["DateOfJoining"].ToString() != "")
                            {
                                try
                                {
                                    // The cells are parsed again only to confirm that both are
                                    // valid. When both pass, both fields were set above, so the
                                    // comparison uses this row's two dates.
                                    DateTime tstDate = Convert.ToDateTime((dr["DateOfBirth"]));
                                    DateTime tstDate1 = Convert.ToDateTime((dr["DateOfJoining"]));
                                    if (RelateFunctions.IsValidDate(tstDate) && RelateFunctions.IsValidDate(tstDate1))
                                    {
                                        // The compare uses the values stored on objStaff, which
                                        // are set only when each date passed its own check. A
                                        // result above 0 means the birth date is after the joining
                                        // date.
                                        int result = DateTime.Compare(objStaff.DateOfBirth, objStaff.TakeOnDate);
                                        if (result > 0)
                                        {
                                            strErrorMessage = strErrorMessage + " Date of Joining should not be less than Date of Birth " + '\n';
                                        }
                                    }
                                }
                                catch { }
                            }
                            // Convert.ToString turns DBNull into an empty string, so an empty cell
                            // skips this block.
                            if (Convert.ToString(dr["AccUnits"]) != "")
                            {
                                // Only the digits before the decimal point are counted. For
                                // example, "1234.5" gives 1234, whose 4 digits exceed the limit of
                                // 3, while "999.75" passes.
                                intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["AccUnits"]));

                                // The count is taken from the int's text, so a minus sign also
                                // counts. For example, -123 has a length of 4.
                                if (intminvalue.ToString().Length > 3)
                                {
                                    strErrorMessage = strErrorMessage + " Accountable unit should not exceed 3 digit " + '\n';
                                }
                                else
                                {
                                    // A conversion error is caught here and logged under Acc
                                    // units, and the row then carries on to the budget and rates.
                                    try
                                    {
                                        // Negative input is stored as a positive value. For
                                        // example, -7.5 becomes 7.5.
                                        objStaff.AccUnits = Math.Abs(SetDoubleValue(Convert.ToString(dr["AccUnits"])));
                                        // When the converted value is 0, AccUnits stays 0.
                                        if (objStaff.AccUnits > 0)
                                        {
                                            objStaff.AccUnits = Math.Abs(SetDoubleValue(Convert.ToString(dr["AccUnits"])));

                                            // This branch sits inside the AccUnits > 0 check, so
                                            // the per-day defaults from RelateSettings are not
                                            // applied by this code path.
                                            if (objStaff.AccUnits == 0)
                                            {
                                                objStaff.AccUnits = RelateSettings.AccountableUnits;
                                                objStaff.AccUnits1 = RelateSettings.MondayAccountableUnits;
                                                objStaff.AccUnits2 = RelateSettings.TuesdayAccountableUnits;
                                                objStaff.AccUnits3 = RelateSettings.WednesdayAccountableUnits;
                                                objStaff.AccUnits4 = RelateSettings.ThursdayAccountableUnits;
                                                objStaff.AccUnits5 = RelateSettings.FridayAccountableUnits;
                                                objStaff.AccUnits6 = RelateSettings.SaturdayAccountableUnits;
                                                objStaff.AccUnits7 = RelateSettings.SundayAccountableUnits;
                                            }

                                            // Set once more from the cell, which gives the same
                                            // value as above.
                                            objStaff.AccUnits = Math.Abs(SetDoubleValue(Convert.ToString(dr["AccUnits"])));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        strErrorMessage = strErrorMessage + " Acc units " + ex.Message.ToString() + '\n';
                                    }
                                }
                            }
                            // The budget is always on units, fully non-chargeable. BudgetNonCh =
                            // 100 - 0 = 100.
                            objStaff.BudgetOn = "Units";
                            // The chargeable budget is fixed at 0 for every imported staff.
                            objStaff.BudgetCh = 0;
                            objStaff.BudgetNonCh = Math.Abs(SetDoubleValue(Convert.ToString(100 - Convert.ToDouble(objStaff.BudgetCh.ToString().Trim()))));
                            // The email is stored trimmed, although its length was checked
                            // untrimmed.
                            if (dr["Email"].ToString() != "") {
                                objStaff.Email1 = dr["Email"].ToString().Trim();
                            }
                             
                            // The mail user name and password are always blank for imported staff.
                            objStaff.MailUserName = "";
                            objStaff.MailUserPassword = "";
                            // A single try covers all nine rate pairs and mileage. The first
                            // exception logs " Rates ..." and skips every field after it.
                            try
                            {
                                if (Convert.ToString(dr["CORate1"]) != "")
                                {
                                    // Rates and costs allow up to 9 digits before the decimal
                                    // point. For example, "123456789.99" passes and "1234567890"
                                    // is rejected.
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate1"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate1 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        // The absolute value is stored. For example, if
                                        // SetDoubleValue gives -45.5, Rate11 becomes 45.5.
                                        objStaff.Rate11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate1"])));
                                        // Assigned again when positive, with the same value.
                                        if (objStaff.Rate11 > 0)
                                            objStaff.Rate11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate1"])));
                                    }
                                }
                                // Cost rate 1 is handled after charge rate 1, so the check below
                                // sees the Rate11 just set.
                                if (Convert.ToString(dr["CR1"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR1"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR1 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        // Stored as an absolute value. A cost of 0 leaves Cost11
                                        // at 0.
                                        objStaff.Cost11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR1"])));
                                        if (objStaff.Cost11 > 0)
                                        {
                                            objStaff.Cost11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR1"])));
                                            // If a charge rate is set while the cost rate is 0,
                                            // the cost is set to 1.
                                            if (objStaff.Rate11 > 0 && objStaff.Cost11 == 0)
                                            {
                                                objStaff.Cost11 = 1;
                                            }
                                            else
                                            {
                                                objStaff.Cost11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR1"])));
                                            }
                                        }
                                    }
                                }
                                // Every rate description is blank for imported staff.
                                objStaff.Desc11 = "";

                                // Pairs 2 to 9 repeat the steps of pair 1, each with its own
                                // columns and fields: CORate n fills Rate1n, and CR n fills
                                // Cost1n.
                                if (Convert.ToString(dr["CORate2"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate2"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate2 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Rate12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate2"])));
                                        if (objStaff.Rate12 > 0)
                                            objStaff.Rate12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate2"])));
                                    }
                                }
                                // CR2 fills Cost12, which pairs with Rate12 from CORate2.
                                if (Convert.ToString(dr["CR2"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR2"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR2 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        // Stored as an absolute value. For example, if
                                        // SetDoubleValue gives -12, Cost12 becomes 12.
                                        objStaff.Cost12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR2"])));
                                        if (objStaff.Cost12 > 0)
                                        {
                                            objStaff.Cost12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR2"])));
                                            if (objStaff.Rate12 > 0 && objStaff.Cost12 == 0)
                                            {
                                                objStaff.Cost12 = 1;
                                            }
                                            else
                                            {
                                                objStaff.Cost12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR2"])));
                                            }
                                        }
                                    }
                                }

                                // The second rate description is blank.
                                objStaff.Desc12 = "";

                                // CORate3 fills Rate13 under the same 9-digit limit.
                                if (Convert.ToString(dr["CORate3"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate3"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate3 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Rate13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate3"])));
                                        if (objStaff.Rate13 > 0)
                                            objStaff.Rate13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate3"])));
                                    }
                                }
                                // CR3 fills Cost13, which pairs with Rate13.
                                if (Convert.ToString(dr["CR3"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR3"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR3 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Cost13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR3"])));
                                        if (objStaff.Cost13 > 0)
                                        {
                                            objStaff.Cost13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR3"])));
                                            if (objStaff.Rate13 > 0 && objStaff.Cost13 == 0)
                                            {
                                                objStaff.Cost13 = 1;
                                            }
                                            else
                                            {
                                                objStaff.Cost13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR3"])));
                                            }
                                        }
                                    }
                                }

                                // The third rate description is blank.
                                objStaff.Desc13 = "";

                                // CORate4 fills Rate14 under the same 9-digit limit.
                                if (Convert.ToString(dr["CORate4"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate4"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate4 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Rate14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate4"])));
                                        if (objStaff.Rate14 > 0)
                                            objStaff.Rate14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate4"])));
                                    }
                                }
                                // CR4 fills Cost14, which pairs with Rate14.
                                if (Convert.ToString(dr["CR4"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR4"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR4 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Cost14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR4"])));
                                        if (objStaff.Cost14 > 0)
                                        {
                                            objStaff.Cost14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR4"])));
                                            if (objStaff.Rate14 > 0 && objStaff.Cost14 == 0)
                                            {
                                                objStaff.Cost14 = 1;
                                            }
                                            else
                                            {
                                                objStaff.Cost14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR4"])));
                                            }
                                        }
                                    }
                                }

                                // The fourth rate description is blank.
                                objStaff.Desc14 = "";

                                // CORate5 fills Rate15 under the same 9-digit limit.
                                if (Convert.ToString(dr["CORate5"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate5"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate5 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Rate15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate5"])));
                                        if (objStaff.Rate15 > 0)
                                            objStaff.Rate15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate5"])));
                                    }
                                }
                                // CR5 fills Cost15, which pairs with Rate15.
                                if (Convert.ToString(dr["CR5"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR5"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR5 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Cost15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR5"])));
                                        if (objStaff.Cost15 > 0)
                                        {
                                            objStaff.Cost15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR5"])));
                                            if (objStaff.Rate15 > 0 && objStaff.Cost15 == 0)
                                            {
                                                objStaff.Cost15 = 1;
                                            }
                                            else
                                            {
                                                objStaff.Cost15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR5"])));
                                            }
                                        }
                                    }
                                }
                                // The fifth rate description is blank.
                                objStaff.Desc15 = "";
                                // CORate6 fills Rate16 under the same 9-digit limit.
                                if (Convert.ToString(dr["CORate6"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate6"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate6 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Rate16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate6"])));
                                        if (objStaff.Rate16 > 0)
                                            objStaff.Rate16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate6"])));
                                    }
                                }
                                // CR6 fills Cost16, which pairs with Rate16.
                                if (Convert.ToString(dr["CR6"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR6"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR6 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Cost16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR6"])));
                                        if (objStaff.Cost16 > 0)
                                        {
                                            objStaff.Cost16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR6"])));
                                            if (objStaff.Rate16 > 0 && objStaff.Cost16 == 0)
                                            {
                                                objStaff.Cost16 = 1;
                                            }
                                            else
                                            {
                                                objStaff.Cost16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR6"])));
                                            }
                                        }
                                    }
                                }
                                // The sixth rate description is blank.
                                objStaff.Desc16 = "";
                                // CORate7 fills Rate17 under the same 9-digit limit.
                                if (Convert.ToString(dr["CORate7"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate7"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate7 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Rate17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate7"])));
                                        if (objStaff.Rate17 > 0)
                                            objStaff.Rate17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate7"])));
                                    }
                                }
                                // CR7 fills Cost17, which pairs with Rate17.
                                if (Convert.ToString(dr["CR7"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR7"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR7 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Cost17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR7"])));
                                        if (objStaff.Cost17 > 0)
                                        {
                                            objStaff.Cost17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR7"])));
                                            if (objStaff.Rate17 > 0 && objStaff.Cost17 == 0)
                                            {
                                                objStaff.Cost17 = 1;
                                            }
                                            else
                                            {
                                                objStaff.Cost17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR7"])));
                                            }
                                        }
                                    }
                                }
                                // The seventh rate description is blank.
                                objStaff.Desc17 = "";
                                // CORate8 fills Rate18 under the same 9-digit limit.
                                if (Convert.ToString(dr["CORate8"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate8"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate8 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Rate18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate8"])));
                                        if (objStaff.Rate18 > 0)
                                            objStaff.Rate18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate8"])));
                                    }
                                }
                                // CR8 fills Cost18, which pairs with Rate18.
                                if (Convert.ToString(dr["CR8"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR8"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR8 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Cost18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR8"])));
                                        if (objStaff.Cost18 > 0)
                                        {
                                            objStaff.Cost18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR8"])));
                                            if (objStaff.Rate18 > 0 && objStaff.Cost18 == 0)
                                            {
                                                objStaff.Cost18 = 1;
                                            }
                                            else
                                            {
                                                objStaff.Cost18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR8"])));
                                            }
                                        }
                                    }
                                }
                                // The eighth rate description is blank.
                                objStaff.Desc18 = "";
                                // CORate9 fills Rate19, the last charge rate, under the same
                                // 9-digit limit.
                                if (Convert.ToString(dr["CORate9"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate9"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate9 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Rate19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate9"])));
                                        if (objStaff.Rate19 > 0)
                                            objStaff.Rate19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate9"])));
                                    }
                                }
                                // CR9 fills Cost19, which pairs with Rate19.
                                if (Convert.ToString(dr["CR9"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR9"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR9 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Cost19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR9"])));
                                        if (objStaff.Cost19 > 0)
                                        {
                                            objStaff.Cost19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR9"])));
                                            if (objStaff.Rate19 > 0 && objStaff.Cost19 == 0)
                                            {
                                                objStaff.Cost19 = 1;
                                            }
                                            else
                                            {
                                                objStaff.Cost19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR9"])));
                                            }
                                        }
                                    }
                                }
                                // The ninth rate description is blank.
                                objStaff.Desc19 = "";
                                // Mileage uses the same 9-digit limit and is stored as an absolute
                                // value in Mile1.
                                if (Convert.ToString(dr["Mileage"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["Mileage"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " Mileage should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff.Mile1 = Math.Abs(SetDoubleValue(Convert.ToString(dr["Mileage"])));
                                        if (objStaff.Mile1 > 0)
                                            objStaff.Mile1 = Math.Abs(SetDoubleValue(Convert.ToString(dr["Mileage"])));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Rates set before the failing cell stay on objStaff and are saved
                                // with the staff.
                                strErrorMessage = strErrorMessage + " Rates " + ex.Message.ToString() + '\n';
                            }
                            // Imported staff always use their own rates rather than grade rates,
                            // and are always marked with the "Active" status.
                            objStaff.UseGradeRate = "No";
                            // The Active status ID is looked up again for each row. It is 0 when
                            // no status has that description.
                            objStaff.StatusID = RelateFunctions.GetID("StaffStatus", "Description", "Active");
                            // Charge-out rates are written only after the staff insert returns a
                            // positive ID, so they are keyed on that ID.
                            if (boolInsert && strCode != "")
                            {
                                // The result of InsertData is taken as the new ID. When it is 0 or
                                // less, the row gets no charge-out rates and no message.
                                if (!(objStaff.InsertData() > 0))
                                {
                                }
                                else
                                {
                                    // Built per staff and given the connection string, not the
                                    // shared connection.
                                    ChargeoutRates objChargeout = new ChargeoutRates();
                                    objChargeout.ConnStr = RelateVariables.ConnectionString;
                                    // RefID ties the rates to the staff. It is read from
                                    // objStaff.ID after the insert.
                                    objChargeout.RefID = objStaff.ID;
                                    objChargeout.RefType = "Staff";
                                    // Each Rate1n goes to ChargeRate n. For example, Rate13
                                    // becomes ChargeRate3.
                                    objChargeout.ChargeRate1 = objStaff.Rate11;
                                    objChargeout.ChargeRate2 = objStaff.Rate12;
                                    objChargeout.ChargeRate3 = objStaff.Rate13;
                                    objChargeout.ChargeRate4 = objStaff.Rate14;
                                    objChargeout.ChargeRate5 = objStaff.Rate15;
                                    objChargeout.ChargeRate6 = objStaff.Rate16;
                                    objChargeout.ChargeRate7 = objStaff.Rate17;
                                    objChargeout.ChargeRate8 = objStaff.Rate18;
                                    objChargeout.ChargeRate9 = objStaff.Rate19;
                                    // Each Cost1n goes to CostRate n. For example, Cost17 becomes
                                    // CostRate7.
                                    objChargeout.CostRate1 = objStaff.Cost11;
                                    objChargeout.CostRate2 = objStaff.Cost12;
                                    objChargeout.CostRate3 = objStaff.Cost13;
                                    objChargeout.CostRate4 = objStaff.Cost14;
                                    objChargeout.CostRate5 = objStaff.Cost15;
                                    objChargeout.CostRate6 = objStaff.Cost16;
                                    objChargeout.CostRate7 = objStaff.Cost17;
                                    objChargeout.CostRate8 = objStaff.Cost18;
                                    objChargeout.CostRate9 = objStaff.Cost19;
                                    // All nine charge-out descriptions are blank.
                                    objChargeout.Desc1 = "";
                                    objChargeout.Desc2 = "";
                                    objChargeout.Desc3 = "";
                                    objChargeout.Desc4 = "";
                                    objChargeout.Desc5 = "";
                                    objChargeout.Desc6 = "";
                                    objChargeout.Desc7 = "";
                                    objChargeout.Desc8 = "";
                                    objChargeout.Desc9 = "";
                                    // Mile1 becomes the charge-out mileage.
                                    objChargeout.Mileage = objStaff.Mile1;
                                    // This adds a new charge-out row for the new staff, holding
                                    // the same nine rate and cost pairs and the mileage as the
                                    // staff record.
                                    objChargeout.InsertChargeoutRate();
                                }
                            }
                        }
                        else
                        {
                            // for Update
                            Staff objStaff1 = new Staff();
                            // A new Staff object is read by the matched ID. The update starts from
                            // every stored value and overwrites only what the row supplies.
                            objStaff1.Connection = RelateVariables.Conn;
                            objStaff1.ID = intstaffID;
                            objStaff1.FetchData();
                            // Emptied before the four lines are added, as on the insert path.
                            Address.Clear();

                            // The raw cells are read first. Blank ones are replaced by the stored
                            // lines below.
                            a1 = dr["Address1"].ToString(); a2 = dr["Address2"].ToString(); a3 = dr["Address3"].ToString(); a4 = dr["Address4"].ToString();

                            Address.Clear();

                            objAddress = new VelroZo.Address();
                            objAddress.Connection = RelateVariables.Conn;
                            // Points at the staff's current address row.
                            objAddress.ID = objStaff1.AddrID1;
                            // The staff's current address is the base, and its country, county and
                            // city IDs are kept unless a cell overrides them.
                            objAddress.FetchData();

                            iCountryID = objAddress.CountryID1;
                            iCountyID = objAddress.CountyID1;
                            iCityID = objAddress.CityID1;

                            // A blank address cell keeps the stored line. A filled cell replaces
                            // it.
                            if ((a1.Trim() != ""))
                            {
                                Address.Add(a1.Trim());
                            }
                            else
                            {
                                // a1 takes the stored line, so the 50-character check later tests
                                // that line as well.
                                a1 = objAddress.Address11;
                                Address.Add(a1.Trim());
                            }

                            if ((a2.Trim() != ""))
                            {
                                Address.Add(a2.Trim());
                            }
                            else
                            {
                                // The stored second line is kept when the cell is blank.
                                a2 = objAddress.Address12;
                                Address.Add(a2.Trim());
                            }

                            if ((a3.Trim() != ""))
                            {
                                Address.Add(a3.Trim());
                            }
                            else
                            {
                                // The stored third line is kept when the cell is blank.
                                a3 = objAddress.Address13;
                                Address.Add(a3.Trim());
                            }

                            if ((a4.Trim() != ""))
                            {
                                Address.Add(a4.Trim());
                            }
                            else
                            {
                                // The stored fourth line is kept when the cell is blank.
                                a4 = objAddress.Address14;
                                Address.Add(a4.Trim());
                            }

                            // The same trim and 50-character cut as on the insert path, applied to
                            // the merged lines.
                            for (int i = 0; i < Address.Count; i++)
                            {
                                switch (i)
                                {
                                    case 0:
                                        objAddress.Address11 = Address[i].ToString().Trim();
                                        if (objAddress.Address11.Trim().Length > 50) objAddress.Address11 = objAddress.Address11.Trim().Substring(0, 50);
                                        break;

                                    case 1:
                                        objAddress.Address12 = Address[i].ToString().Trim();
                                        if (objAddress.Address12.Trim().Length > 50) objAddress.Address12 = objAddress.Address12.Trim().Substring(0, 50);
                                        break;

                                    case 2:
                                        objAddress.Address13 = Address[i].ToString().Trim();
                                        if (objAddress.Address13.Trim().Length > 50) objAddress.Address13 = objAddress.Address13.Trim().Substring(0, 50);
                                        break;

                                    case 3:
                                        objAddress.Address14 = Address[i].ToString().Trim();
                                        if (objAddress.Address14.Trim().Length > 50) objAddress.Address14 = objAddress.Address14.Trim().Substring(0, 50);
                                        break;
                                }
                            }
                            // The address is stamped with the SYSADM staff ID again.
                            objAddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                            string Country = "";
                            string County = "";
                            string City = "";
                            string PostCode = "";

                            // Trimmed once here, so both the checks and the stored values use the
                            // trimmed text. On the insert path the postcode is stored untrimmed.
                            Country = dr["Country"].ToString().Trim();
                            County = dr["County"].ToString().Trim();
                            City = dr["City"].ToString().Trim();
                            PostCode = dr["PostCode"].ToString().Trim();

                            // Unlike the insert path, an existing country is also written to the
                            // address here.
                            if (Country.Trim() != "")
                            {
                                // An over-long country is reported, and iCountryID keeps the
                                // stored address's ID.
                                if (Country.Length > 30)
                                {
                                    strErrorMessage = strErrorMessage + " Business country should not exceed 30 character ," + '\n';
                                }
                                else
                                {
                                    iCountryID = RelateFunctions.GetID("Country", "Description", Country);
                                    // Created whether or not the country exists. It is used only
                                    // when the lookup returns 0 or less.
                                    StandardLookup objSt = new StandardLookup();
                                    if (!(iCountryID > 0))
                                    {
                                        objSt.Connection = RelateVariables.Conn;
                                        objSt.TableName = "Country";
                                        objSt.FieldName = "Description";
                                        objSt.Item = Country;
                                        objSt.InsertData();
                                        // The new country's ID comes from the lookup object.
                                        iCountryID = objSt.GetID();
                                    }
                                    objAddress.CountryID1 = iCountryID;
                                }
                            }
                            else
                            {
                                // A blank cell keeps the stored country name. The ID already came
                                // from the stored address.
                                Country = objAddress.Country1;
                            }
                            if (County.Trim() != "")
                            {
                                // An over-long county is reported, and iCountyID keeps the stored
                                // ID.
                                if (County.Length > 30)
                                {
                                    strErrorMessage = strErrorMessage + " Business county should not exceed 30 character ," + '\n';
                                }
                                else
                                {
                                    // A new county is linked to the country ID in effect, which is
                                    // either the imported one or the stored one.
                                    iCountyID = RelateFunctions.GetID("County", "Description", County);
                                    if (!(iCountyID > 0))
                                    {
                                        // Added only when the county name is not found.
                                        objCounty = new VelroZo.County();
                                        objCounty.Connection = RelateVariables.Conn;
                                        objCounty.CountryID = iCountryID;
                                        objCounty.Description = County;
                                        // Stamped with the SYSADM staff ID.
                                        objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (objCounty.InsertData())
                                        {
                                            // When InsertData returns false, iCountyID keeps the 0
                                            // from the lookup, which replaces the stored county
                                            // ID.
                                            iCountyID = RelateFunctions.GetID("County", "Description", County);
                                        }
                                    }
                                }
                                objAddress.County1 = County;
                                objAddress.CountyID1 = iCountyID;
                            }
                            else
                            {
                                // A blank cell keeps the stored county name. iCountyID already
                                // holds the stored ID.
                                County = objAddress.County1;
                            }
                            // Written in every case, so the values chosen above, imported or
                            // stored, end up on the address.
                            objAddress.Country1 = Country;
                            objAddress.CountryID1 = iCountryID;
                            objAddress.County1 = County;
                            objAddress.CountyID1 = iCountyID;
                            if (City.Trim() != "")
                            {
                                // On this path the city is limited to 30 characters, compared with
                                // 50 on the insert path.
                                if (City.Length > 30)
                                {
                                    strErrorMessage = strErrorMessage + " Business city should not exceed 30 character ," + '\n';
                                }
                                else
                                {
                                    iCityID = RelateFunctions.GetID("City", "Description", City);

                                    // Unlike the insert path, an existing city does not replace
                                    // the county ID.
                                    if (!(iCityID > 0))
                                    {
                                        // Added only when the city name is not found. It is linked
                                        // to the country and county IDs in effect.
                                        objCity = new VelroZo.City();
                                        objCity.Connection = RelateVariables.Conn;
                                        objCity.CountryID = iCountryID;
                                        objCity.CountyID = iCountyID;
                                        objCity.Description = City;
                                        // Stamped with the SYSADM staff ID.
                                        objCity.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (objCity.InsertData())
                                        {
                                            // When InsertData returns false, iCityID keeps the 0
                                            // from the lookup, which replaces the stored city ID.
                                            iCityID = RelateFunctions.GetID("City", "Description", City);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A blank cell keeps the stored city name. iCityID already holds
                                // the stored ID.
                                City = objAddress.City1;
                            }
                            objAddress.City1 = City;
                            objAddress.CityID1 = iCityID;
                            // A blank postcode keeps the stored one.
                            if (PostCode.Trim() != "")
                            {
                                if (PostCode.Length > 50)
                                {
                                    strErrorMessage = strErrorMessage + " Business postal code should not exceed 50 character ," + '\n';
                                }
                                else
                                {
                                    objAddress.PostCode1 = PostCode;
                                }
                            }
                            else
                            {
                                // Takes the stored postcode so the assignment below writes it back
                                // unchanged.
                                PostCode = objAddress.PostCode1;
                            }
                            objAddress.PostCode1 = PostCode;
                            // a1 to a4 hold the raw cell or, when the cell was blank, the stored
                            // line.
                            if (a1.Length > 50)
                                strErrorMessage = strErrorMessage + " Business address 1 should not exceed 50 character ," + '\n';
                            if (a2.Length > 50)
                                strErrorMessage = strErrorMessage + " Business address 2 should not exceed 50 character ," + '\n';
                            if (a3.Length > 50)
                                strErrorMessage = strErrorMessage + " Business address 3 should not exceed 50 character ," + '\n';
                            if (a4.Length > 50)
                                strErrorMessage = strErrorMessage + " Business address 4 should not exceed 50 character ," + '\n';
                            // An address with changed lines is stored as a new address row, and
                            // the staff is pointed at it. The old row is left as it is. No
                            // boolInsert check applies here, so this also runs in check-only mode.
                            intCheck = objAddress.GetDuplicateAddressID();
                            if (!(intCheck > 0))
                            {
                                if (objAddress.InsertData())
                                {
                                    // The ID of the newly inserted address.
                                    intCheck = objAddress.ID;
                                }
                            }
                            else
                            {
                                // The duplicate lookup is repeated, so intCheck holds the same ID
                                // as before.
                                intCheck = objAddress.GetDuplicateAddressID();
                            }

                            // When the insert failed, intCheck is 0 and the staff is saved with no
                            // address link.
                            objStaff1.AddrID1 = intCheck;
                            // Phone and mobile are overwritten only when given. The second number
                            // of each is always blanked.
                            if (dr["Phone"].ToString() != "")
                            {
                                objStaff1.Phone1 = dr["Phone"].ToString();
                            }
                            objStaff1.Phone2 = "";
                            if (dr["Mobile"].ToString() != "")
                                objStaff1.Mobile1 = dr["Mobile"].ToString();
                            objStaff1.Mobile2 = "";
                            objStaff1.ID = objStaff1.ID;

                            // Type may be raised, from Other to Manager to Partner, or kept the
                            // same. A downgrade is reported and the stored type is left unchanged.
                            if (StaffType == "Partner")
                            {
                                // Every sub-case sets the same value, so any stored type becomes
                                // Partner.
                                if (objStaff1.StaffType == "Other")
                                {
                                    objStaff1.StaffType = StaffType;
                                }
                                else if (objStaff1.StaffType == "Manager")
                                {
                                    objStaff1.StaffType = StaffType;
                                }
                                else
                                {
                                    objStaff1.StaffType = StaffType;
                                }
                            }
                            else if (StaffType == "Manager")
                            {
                                // A stored Partner is left as it is, and the message is logged.
                                if (objStaff1.StaffType == "Partner")
                                {
                                    strErrorMessage = strErrorMessage + " Type can not be downgraded from Partner to Manager. ," + '\n';
                                }
                                else if (objStaff1.StaffType == "Manager")
                                {
                                    objStaff1.StaffType = StaffType;
                                }
                                else
                                {
                                    objStaff1.StaffType = StaffType;
                                }
                            }
                            else if (StaffType == "Other")
                            {
                                // A stored Partner or Manager is left as it is, with a message for
                                // each case.
                                if (objStaff1.StaffType == "Partner")
                                {
                                    strErrorMessage = strErrorMessage + " Type can not be downgraded from Partner to Other. ," + '\n';
                                }
                                else if (objStaff1.StaffType == "Manager")
                                {
                                    strErrorMessage = strErrorMessage + " Type can not be downgraded from Manager to Other. ," + '\n';
                                }
                                else
                                {
                                    objStaff1.StaffType = StaffType;
                                }
                            }
                            // A blank cell keeps the stored grade, office or department. A filled
                            // cell uses the ID created earlier if the value was missing.
                            if (dr["Grade"].ToString() != "")
                            {
                                // Looked up again from the cell text rather than reusing
                                // iStaffGradeID.
                                objStaff1.GradeID = RelateFunctions.GetID("StaffGrade", "Description", dr["Grade"].ToString());
                            }
                            // Partner and manager are always replaced with what this row resolved,
                            // including 0 for a partner or a failed lookup.
                            objStaff1.PartnerID = iPartnerID;
                            objStaff1.ManagerID = iManagerID;
                            if (dr["Office"].ToString() != "")
                            {
                                // Looked up again by description. A failed lookup writes 0 over
                                // the stored office.
                                objStaff1.OfficeID = RelateFunctions.GetID("Office", "Description", dr["Office"].ToString());
                            }
                            if (dr["Department"].ToString() != "")
                            {
                                // Looked up again by description. A failed lookup writes 0 over
                                // the stored department.
                                objStaff1.DeptID = RelateFunctions.GetID("Department", "Description", dr["Department"].ToString());
                            }
                            // An unknown access group is reported, and the stored group is kept.
                            if (dr["AccessGroup"].ToString() != "")
                            {
                                // Kept in a local variable, so iAccessGroupID from the checks is
                                // not touched.
                                int iImportedGroupID = RelateFunctions.GetID("AccessGroup", "Description", dr["AccessGroup"].ToString());
                                if (iImportedGroupID > 0)
                                {
                                    objStaff1.AccessGrpID = iImportedGroupID;
                                }
                                else
                                {
                                    strErrorMessage = strErrorMessage + " Access group," + '\n';
                                }
                            }
                            // Access is always by group after an update.
                            objStaff1.AccessType = "Group";
                            // A blank password keeps the stored one, so an update does not require
                            // a password.
                            if (dr["Password"].ToString().Trim() != "")
                            {
                                objStaff1.Password = dr["Password"].ToString().Trim();
                            }
                            // The same date rules as the insert path, applied to the fetched
                            // record. A blank cell keeps the stored date.
                            if (dr["DateOfBirth"].ToString() != "")
                            {
                                try
                                {
                                    DateTime tstDate = Convert.ToDateTime((dr["DateOfBirth"]));
                                    if (RelateFunctions.IsValidDate(tstDate))
                                    {
                                        objStaff1.DateOfBirth = SetDateTimeValue(dr["DateOfBirth"]);
                                    }
                                    else
                                    {
                                        strErrorMessage = strErrorMessage + " Date of Birth is invalid " + '\n';
                                    }
                                }
                                catch (Exception ex)
                                {
                                    strErrorMessage = strErrorMessage + " Date of Birth is invalid:" + ex.Message.ToString() + '\n';
                                }
                            }
                            if ((dr["DateOfJoining"].ToString() != ""))
                            {
                                try
                                {
                                    DateTime tstDate = Convert.ToDateTime((dr["DateOfJoining"]));
                                    if (RelateFunctions.IsValidDate(tstDate))
                                    {
                                        objStaff1.TakeOnDate = SetDateTimeValue(dr["DateOfJoining"]);
                                    }
                                    else
                                    {
                                        strErrorMessage = strErrorMessage + " Date of joining is invalid " + '\n';
                                    }
                                }
                                catch (Exception ex)
                                {
                                    strErrorMessage = strErrorMessage + " Date of joining is invalid:" + ex.Message.ToString() + '\n';
                                }
                            }
                            if (dr["DateOfBirth"].ToString() != "" && dr["DateOfJoining"].ToString() != "")
                            {
                                try
                                {
                                    // When both cells parse and pass, both fields were set above,
                                    // so the comparison uses the row's two dates.
                                    DateTime tstDate = Convert.ToDateTime((dr["DateOfBirth"]));
                                    DateTime tstDate1 = Convert.ToDateTime((dr["DateOfJoining"]));
                                    if (RelateFunctions.IsValidDate(tstDate) && RelateFunctions.IsValidDate(tstDate1))
                                    {
                                        int result = DateTime.Compare(objStaff1.DateOfBirth, objStaff1.TakeOnDate);
                                        if (result > 0)
                                        {
                                            strErrorMessage = strErrorMessage + " Date of Joining should not be less than Date of Birth " + '\n';
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            // An empty AccUnits cell keeps the stored accountable units.
                            if (Convert.ToString(dr["AccUnits"]) != "")
                            {
                                intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["AccUnits"]));

                                if (intminvalue.ToString().Length > 3)
                                {
                                    strErrorMessage = strErrorMessage + " Accountable unit should not exceed 3 digit " + '\n';
                                }
                                else
                                {
                                    try
                                    {
                                        // Same rules as the insert path: at most 3 digits before
                                        // the decimal point, and stored as an absolute value.
                                        objStaff1.AccUnits = Math.Abs(SetDoubleValue(Convert.ToString(dr["AccUnits"])));
                                        if (objStaff1.AccUnits > 0)
                                        {
                                            objStaff1.AccUnits = Math.Abs(SetDoubleValue(Convert.ToString(dr["AccUnits"])));

                                            if (objStaff1.AccUnits == 0)
                                            {
                                                objStaff1.AccUnits = RelateSettings.AccountableUnits;
                                                objStaff1.AccUnits1 = RelateSettings.MondayAccountableUnits;
                                                objStaff1.AccUnits2 = RelateSettings.TuesdayAccountableUnits;
                                                objStaff1.AccUnits3 = RelateSettings.WednesdayAccountableUnits;
                                                objStaff1.AccUnits4 = RelateSettings.ThursdayAccountableUnits;
                                                objStaff1.AccUnits5 = RelateSettings.FridayAccountableUnits;
                                                objStaff1.AccUnits6 = RelateSettings.SaturdayAccountableUnits;
                                                objStaff1.AccUnits7 = RelateSettings.SundayAccountableUnits;
                                            }

                                            objStaff1.AccUnits = Math.Abs(SetDoubleValue(Convert.ToString(dr["AccUnits"])));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        strErrorMessage = strErrorMessage + " Acc units " + ex.Message.ToString() + '\n';
                                    }
                                }
                            }
                            objStaff1.BudgetOn = "Units";
                            objStaff1.BudgetCh = 0;
                            // The budget is reset to 0 chargeable and 100 non-chargeable on every
                            // update.
                            objStaff1.BudgetNonCh = Math.Abs(SetDoubleValue(Convert.ToString(100 - Convert.ToDouble(objStaff1.BudgetCh.ToString().Trim()))));
                            // The email is overwritten, trimmed, only when given.
                            if (dr["Email"].ToString() != "")
                            {
                                objStaff1.Email1 = dr["Email"].ToString().Trim();
                            }
                            // The mail credentials are cleared on every update.
                            objStaff1.MailUserName = "";
                            objStaff1.MailUserPassword = "";
                            try
                            {
                                // Only non-empty rate cells overwrite stored rates. Blank cells
                                // keep the current values.
                                if (Convert.ToString(dr["CORate1"]) != "")
                                {
                                    // Uses the same 9-digit limit as the insert path.
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate1"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate1 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Rate11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate1"])));
                                        if (objStaff1.Rate11 > 0)
                                            objStaff1.Rate11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate1"])));
                                    }
                                }
                                // Cost rate 1 is read after charge rate 1, so the check below sees
                                // the Rate11 now in effect, imported or stored.
                                if (Convert.ToString(dr["CR1"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR1"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR1 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Cost11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR1"])));
                                        if (objStaff1.Cost11 > 0)
                                        {
                                            objStaff1.Cost11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR1"])));
                                            if (objStaff1.Rate11 > 0 && objStaff1.Cost11 == 0)
                                            {
                                                objStaff1.Cost11 = 1;
                                            }
                                            else
                                            {
                                                objStaff1.Cost11 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR1"])));
                                            }
                                        }
                                    }
                                }
                                // Rate descriptions are cleared on every update.
                                objStaff1.Desc11 = "";

                                // CORate2 overwrites Rate12 only when given.
                                if (Convert.ToString(dr["CORate2"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate2"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate2 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Rate12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate2"])));
                                        if (objStaff1.Rate12 > 0)
                                            objStaff1.Rate12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate2"])));
                                    }
                                }
                                // CR2 overwrites Cost12 only when given.
                                if (Convert.ToString(dr["CR2"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR2"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR2 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Cost12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR2"])));
                                        if (objStaff1.Cost12 > 0)
                                        {
                                            objStaff1.Cost12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR2"])));
                                            if (objStaff1.Rate12 > 0 && objStaff1.Cost12 == 0)
                                            {
                                                objStaff1.Cost12 = 1;
                                            }
                                            else
                                            {
                                                objStaff1.Cost12 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR2"])));
                                            }
                                        }
                                    }
                                }

                                objStaff1.Desc12 = "";

                                // CORate3 overwrites Rate13 only when given.
                                if (Convert.ToString(dr["CORate3"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate3"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate3 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Rate13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate3"])));
                                        if (objStaff1.Rate13 > 0)
                                            objStaff1.Rate13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate3"])));
                                    }
                                }
                                // CR3 overwrites Cost13 only when given.
                                if (Convert.ToString(dr["CR3"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR3"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR3 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Cost13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR3"])));
                                        if (objStaff1.Cost13 > 0)
                                        {
                                            objStaff1.Cost13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR3"])));
                                            if (objStaff1.Rate13 > 0 && objStaff1.Cost13 == 0)
                                            {
                                                objStaff1.Cost13 = 1;
                                            }
                                            else
                                            {
                                                objStaff1.Cost13 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR3"])));
                                            }
                                        }
                                    }
                                }

                                objStaff1.Desc13 = "";

                                // CORate4 overwrites Rate14 only when given.
                                if (Convert.ToString(dr["CORate4"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate4"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate4 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Rate14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate4"])));
                                        if (objStaff1.Rate14 > 0)
                                            objStaff1.Rate14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate4"])));
                                    }
                                }
                                // CR4 overwrites Cost14 only when given.
                                if (Convert.ToString(dr["CR4"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR4"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR4 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Cost14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR4"])));
                                        if (objStaff1.Cost14 > 0)
                                        {
                                            objStaff1.Cost14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR4"])));
                                            if (objStaff1.Rate14 > 0 && objStaff1.Cost14 == 0)
                                            {
                                                objStaff1.Cost14 = 1;
                                            }
                                            else
                                            {
                                                objStaff1.Cost14 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR4"])));
                                            }
                                        }
                                    }
                                }

                                objStaff1.Desc14 = "";

                                if (Convert.ToString(dr["CORate5"]) != "")
                                {
                                    // The same test as the enclosing one, so this block runs under
                                    // the same condition.
                                    if (Convert.ToString(dr["CORate5"]) != "")
                                    {
                                        intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate5"]));
                                        if (intminvalue.ToString().Length > 9)
                                        {
                                            strErrorMessage = strErrorMessage + " CORate5 should not exceed 9 digit " + '\n';
                                        }
                                        else
                                        {
                                            objStaff1.Rate15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate5"])));
                                            if (objStaff1.Rate15 > 0)
                                                objStaff1.Rate15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate5"])));
                                        }
                                    }
                                }
                                // CR5 overwrites Cost15 only when given.
                                if (Convert.ToString(dr["CR5"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR5"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR5 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Cost15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR5"])));
                                        if (objStaff1.Cost15 > 0)
                                        {
                                            objStaff1.Cost15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR5"])));
                                            if (objStaff1.Rate15 > 0 && objStaff1.Cost15 == 0)
                                            {
                                                objStaff1.Cost15 = 1;
                                            }
                                            else
                                            {
                                                objStaff1.Cost15 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR5"])));
                                            }
                                        }
                                    }
                                }
                                objStaff1.Desc15 = "";
                                // CORate6 overwrites Rate16 only when given.
                                if (Convert.ToString(dr["CORate6"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate6"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate6 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Rate16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate6"])));
                                        if (objStaff1.Rate16 > 0)
                                            objStaff1.Rate16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate6"])));
                                    }
                                }
                                // CR6 overwrites Cost16 only when given.
                                if (Convert.ToString(dr["CR6"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR6"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR6 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Cost16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR6"])));
                                        if (objStaff1.Cost16 > 0)
                                        {
                                            objStaff1.Cost16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR6"])));
                                            if (objStaff1.Rate16 > 0 && objStaff1.Cost16 == 0)
                                            {
                                                objStaff1.Cost16 = 1;
                                            }
                                            else
                                            {
                                                objStaff1.Cost16 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR6"])));
                                            }
                                        }
                                    }
                                }
                                objStaff1.Desc16 = "";
                                // CORate7 overwrites Rate17 only when given.
                                if (Convert.ToString(dr["CORate7"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate7"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate7 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Rate17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate7"])));
                                        if (objStaff1.Rate17 > 0)
                                            objStaff1.Rate17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate7"])));
                                    }
                                }
                                // CR7 overwrites Cost17 only when given.
                                if (Convert.ToString(dr["CR7"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR7"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR7 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Cost17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR7"])));
                                        if (objStaff1.Cost17 > 0)
                                        {
                                            objStaff1.Cost17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR7"])));
                                            if (objStaff1.Rate17 > 0 && objStaff1.Cost17 == 0)
                                            {
                                                objStaff1.Cost17 = 1;
                                            }
                                            else
                                            {
                                                objStaff1.Cost17 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR7"])));
                                            }
                                        }
                                    }
                                }
                                objStaff1.Desc17 = "";
                                // CORate8 overwrites Rate18 only when given.
                                if (Convert.ToString(dr["CORate8"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate8"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate8 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Rate18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate8"])));
                                        if (objStaff1.Rate18 > 0)
                                            objStaff1.Rate18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate8"])));
                                    }
                                }
                                // CR8 overwrites Cost18 only when given.
                                if (Convert.ToString(dr["CR8"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR8"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR8 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Cost18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR8"])));
                                        if (objStaff1.Cost18 > 0)
                                        {
                                            objStaff1.Cost18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR8"])));
                                            if (objStaff1.Rate18 > 0 && objStaff1.Cost18 == 0)
                                            {
                                                objStaff1.Cost18 = 1;
                                            }
                                            else
                                            {
                                                objStaff1.Cost18 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR8"])));
                                            }
                                        }
                                    }
                                }
                                objStaff1.Desc18 = "";
                                // CORate9 overwrites Rate19 only when given.
                                if (Convert.ToString(dr["CORate9"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CORate9"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CORate9 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Rate19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate9"])));
                                        if (objStaff1.Rate19 > 0)
                                            objStaff1.Rate19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CORate9"])));
                                    }
                                }
                                // CR9 overwrites Cost19 only when given.
                                if (Convert.ToString(dr["CR9"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["CR9"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " CR9 should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Cost19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR9"])));
                                        if (objStaff1.Cost19 > 0)
                                        {
                                            objStaff1.Cost19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR9"])));
                                            if (objStaff1.Rate19 > 0 && objStaff1.Cost19 == 0)
                                            {
                                                objStaff1.Cost19 = 1;
                                            }
                                            else
                                            {
                                                objStaff1.Cost19 = Math.Abs(SetDoubleValue(Convert.ToString(dr["CR9"])));
                                            }
                                        }
                                    }
                                }
                                objStaff1.Desc19 = "";
                                // Mileage overwrites Mile1 only when given.
                                if (Convert.ToString(dr["Mileage"]) != "")
                                {
                                    intminvalue = Checklengthbeforedecimal(Convert.ToString(dr["Mileage"]));
                                    if (intminvalue.ToString().Length > 9)
                                    {
                                        strErrorMessage = strErrorMessage + " Mileage should not exceed 9 digit " + '\n';
                                    }
                                    else
                                    {
                                        objStaff1.Mile1 = Math.Abs(SetDoubleValue(Convert.ToString(dr["Mileage"])));
                                        if (objStaff1.Mile1 > 0)
                                            objStaff1.Mile1 = Math.Abs(SetDoubleValue(Convert.ToString(dr["Mileage"])));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Rates set before the failing cell stay on objStaff1 and are
                                // saved.
                                strErrorMessage = strErrorMessage + " Rates " + ex.Message.ToString() + '\n';
                            }
                            objStaff1.UseGradeRate = "No";
                            // Every updated staff is set to the Active status, whatever it held
                            // before.
                            objStaff1.StatusID = RelateFunctions.GetID("StaffStatus", "Description", "Active");
                            // Staff and charge-out rows change only in import mode. The address
                            // insert above has already run either way.
                            if (boolInsert)
                            {
                                // When UpdateData returns false, the charge-out row is not touched
                                // and no message is added.
                                if (objStaff1.UpdateData())
                                {
                                    ChargeoutRates objChargeout = new ChargeoutRates();
                                    objChargeout.ConnStr = RelateVariables.ConnectionString;
                                    // RefID is the updated staff's ID, which is also used below to
                                    // find the existing charge-out row.
                                    objChargeout.RefID = objStaff1.ID;
                                    objChargeout.RefType = "Staff";
                                    // Each Rate1n goes to ChargeRate n, as on the insert path.
                                    objChargeout.ChargeRate1 = objStaff1.Rate11;
                                    objChargeout.ChargeRate2 = objStaff1.Rate12;
                                    objChargeout.ChargeRate3 = objStaff1.Rate13;
                                    objChargeout.ChargeRate4 = objStaff1.Rate14;
                                    objChargeout.ChargeRate5 = objStaff1.Rate15;
                                    objChargeout.ChargeRate6 = objStaff1.Rate16;
                                    objChargeout.ChargeRate7 = objStaff1.Rate17;
                                    objChargeout.ChargeRate8 = objStaff1.Rate18;
                                    objChargeout.ChargeRate9 = objStaff1.Rate19;
                                    objChargeout.CostRate1 = objStaff1.Cost11;
                                    objChargeout.CostRate2 = objStaff1.Cost12;
                                    objChargeout.CostRate3 = objStaff1.Cost13;
                                    objChargeout.CostRate4 = objStaff1.Cost14;
                                    objChargeout.CostRate5 = objStaff1.Cost15;
                                    objChargeout.CostRate6 = objStaff1.Cost16;
                                    objChargeout.CostRate7 = objStaff1.Cost17;
                                    objChargeout.CostRate8 = objStaff1.Cost18;
                                    objChargeout.CostRate9 = objStaff1.Cost19;
                                    objChargeout.Desc1 = "";
                                    objChargeout.Desc2 = "";
                                    objChargeout.Desc3 = "";
                                    objChargeout.Desc4 = "";
                                    objChargeout.Desc5 = "";
                                    objChargeout.Desc6 = "";
                                    objChargeout.Desc7 = "";
                                    objChargeout.Desc8 = "";
                                    objChargeout.Desc9 = "";
                                    // Mile1 becomes the charge-out mileage.
                                    objChargeout.Mileage = objStaff1.Mile1;
                                    // The existing charge-out row is found by RefID = staff ID and
                                    // RefType Staff, and the staff's current rates are written into it.
                                    objChargeout.UpdateChargeoutRate(RelateFunctions.GetIntFieldValue("ChargeoutRates", "ID", "Where RefID=" + objStaff1.ID + " And RefType='Staff'"), "ChargeoutRates");
                                }
                            }
                        }

                        #endregion validation
                    }
                    // The 1-based position of the row in dtbl, used as the line number in the log.
                    intmaxvalue = dtbl.Rows.IndexOf(dr) + 1;
                    // Only check-only runs write to the log, and only for rows that have at least
                    // one message.
                    if (boolInsert == false)
                    {
                        if (strErrorMessage.Length > 0)
                        {
                            // Example: row 3 with code AB12, forename A, surname B and type
                            // Manager gives " Line No: 3.Staff - AB12: A B - Manager :- Following
                            // Field are blank or invalid", then a newline, the messages, and two
                            // newlines.
                            strNewLogFile = strNewLogFile + " Line No: " + intmaxvalue + ".Staff - " + dr["StaffCode"].ToString().Trim() + ": " + dr["ForeName"].ToString() + ' ' + dr["Surname"].ToString() + " - " + StaffType + " :- Following Field are blank or invalid " + '\n' + strErrorMessage + '\n' + '\n';
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Shows the exception text after a fixed prefix.
                MessageBox.Show("Error in Staff import " + ex.Message.ToString());
            }
            #endregion Import staff
            // Always returns true, whether rows failed or the loop stopped on an exception.
            boolSave = true;

            return boolSave;
        }
      
    }
}
