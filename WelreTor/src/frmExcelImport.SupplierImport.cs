/*
 * Walks every row of a spreadsheet DataTable and turns it into one supplier, reading each known
 * column into a local string, checking lengths and required values, and appending messages to a
 * per-row log. For each row with a name, it builds a NameMaster record and resolves or creates
 * SupplierType, Country, County and City lookup rows. It then reuses or inserts the business, home
 * and other addresses, and either inserts a new Supplier or updates the one whose code already
 * exists. Contacts are collected from the CONTACTn columns into a small table and written after
 * the supplier, because they need its ID. All database work goes through RelateVariables.Conn,
 * progress is shown on prgBar, and log text accumulates in strNewLogFile.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Text;
using VelroZo;
using NorbeLor;
using System.Linq;
using ExcelDataReader;
namespace WelreTor
{
    public partial class frmExcelImport : Form
    {
        /// <summary>
        /// Imports or checks every row of the sheet as one supplier. With boolInsert false, it
        /// collects per-row messages into strNewLogFile and does not write Supplier or contact
        /// rows. With boolInsert true, it writes them and ignores the messages. Lookup, name and
        /// address rows can be created in either mode.
        /// </summary>
        private Boolean InsertSupplier(DataTable dtbl, Boolean boolInsert)
        {
            #region GLOBAL VARIABLES
            //string VARIABLES :
            string strTitle = "",
                 strForename = "",
                 strMiddleName = "",
                 strSurName = "",
                 strName = "",
                 strCode = "",
                 strAddress1 = "",
                 strAddress2 = "",
                 strAddress3 = "",
                 strAddress4 = "",
                 strCity = "",
                 strCounty = "",
                 strPostCode = "",
                 strCountry = "",
                 strAddress1_Other1 = "",
                 strAddress2_Other1 = "",
                 strAddress3_Other1 = "",
                 strAddress4_Other1 = "",
                 strCity_Other1 = "",
                 strCounty_Other1 = "",
                 strPostCode_Other1 = "",
                 strCountry_Other1 = "",
                 strAddress1_Home = "",
                 strAddress2_Home = "",
                 strAddress3_Home = "",
                 strAddress4_Home = "",
                 strCity_Home = "",
                 strCounty_Home = "",
                 strPostCode_Home = "",
                 strCountry_Home = "",
                 strPhone1 = "",
                 strPhone2 = "",
                 strMobile1 = "",
                 strMobile2 = "",
                 strFax = "",
                 strEmail1 = "",
                 strEmail2 = "",
                 strWeb = "",
                 strContact1 = "",
                 strContact2 = "",
                 strContact1_Title = "",
                 strContact1_Forename = "",
                 strContact1_MiddleName = "",
                 strContact1_Surname = "",
                 strContact2_Title = "",
                 strContact2_Forename = "",
                 strContact2_MiddleName = "",
                 strContact2_Surname = "",
                 strContact1_Email = "",
                 strContact2_Email = "",
                 strStatus = "",
                 strType = "",
                 strTextbox = "",
                 strNameTitle = "",
                 strFirstName = "",
                 strLastName = "",
                 strEmail1_Code1 = "",
                 strEmail2_Code1 = "",
                 strErrorLog = "",
                 strRefNo = "",
                 strDefaultNominalCode = "",
                 strDefaultVATRate = "",
                 strCurrency = "",
                 strCreditTerms = "",
                 strPosition = "",
                 strEmail = "",
                 strContactName = "",
                 strDirectorName = "",
                 strDirectorPosition = "",
                 strDirectorEmail = "",
                 strBankName = "",
                 strBranchName = "",
                 strBankSortCode = "",
                 strBankAccountNumber = "",
                 strBIC = "",
                 strIBAN = "";
            //Int32 VARIABLES :
            Int32 intIndex = 0,
                intColumnIndex = 0,
                intStreetIndex = 0,
                intCityIndex = 0,
                intCountyIndex = 0,
                intCountryIndex = 0,
                intNameIndex = 0,
                intFirstNameIndex = 0,
                intLastNameIndex = 0,
                intTitleIndex = 0,
                intMiddleNameIndex = 0,
                intCounter = 0,
                intTypeID = 0,
                intSupplierID = 0,
                intVATID = 0,
                intNominalID = 0,
                intCurrencyID = 0,
                intCreditTermsID = 0,
                intNameID = 0,
                intAddrIndex1 = 0,
                intAddrIndex2 = 0,
                intAddrIndex3 = 0,
                intContactNameID = 0;
            //Boolean VARIABLES :
            Boolean boolContactExist = false;
            // Holds the 1-based position of the current row in dtbl for the log header. It is set
            // only after the row's supplier, address and contact work is finished, just before the
            // row's messages are copied into strNewLogFile.
            Int32 intLineNumber = 0;
            //ArrayList VARIABLES : 
            System.Collections.ArrayList arrBusinessAddress = new System.Collections.ArrayList(),
                arrHomeAddress = new System.Collections.ArrayList(),
                arrOtherAddress = new System.Collections.ArrayList(),
                arrErrorLog = new System.Collections.ArrayList(),
                arrErrorNameLog = new System.Collections.ArrayList();

            // These assignments give the same empty strings as the declarations above. The resets
            // inside the loop are what give each row its clean start, so these only matter before
            // the first row is read.
            strNameTitle = "";
            strEmail1_Code1 = "";
            strEmail2_Code1 = "";
            // Receives each duplicated code in turn while the current row's code is compared
            // against the groups of repeated codes found in the whole sheet. It is cleared again
            // before every scan.
            string strDupCode = string.Empty;
            // Collects the messages for one row. Every check appends a short phrase followed by a
            // comma and a line break. The buffer is emptied at the top of each pass of the loop
            // and copied into strNewLogFile only in the validation pass.
            string strLog = "";
            strRefNo = "";
            strIBAN = "";
            strBIC = "";
            strBankAccountNumber = "";
            strBankSortCode = "";
            strBranchName = "";
            strBankName = "";
            #endregion
            // Opening balance taken from the Balance column. It stays 0 when the cell is blank,
            // missing or not numeric. It is reset for every row and passed to
            // InsertPurchaseInvoice once the supplier has been saved.
            Double doubleBalance = 0;
            // Raw text of the Balance Date cell. It is parsed with Convert.ToDateTime only when it
            // is not empty, and only inside the supplier insert or update branch.
            string strBalanceDate = "";
            // The bar runs from 0 to the number of rows, moving one step for each row read.
            prgBar.Minimum = 0;
            // The bar's maximum is the row count, but its value is set before each row, so it ends
            // one short of full.
            prgBar.Maximum = dtbl.Rows.Count;
            // Counts the rows started so far. It is used only to drive prgBar, not to number the
            // rows in the log, which uses the row's index in dtbl instead.
            Int32 count = 0;
            // One try covers the whole loop. An exception that escapes the per-column and per-step
            // handlers stops processing at the current row and reaches the single catch at the
            // end. Work already written to the database for earlier rows, and for the current row
            // up to that point, stays in place.
            try
            {
                // Rows are handled in table order, and each row is finished (name, addresses,
                // supplier, contacts) before the next begins. A lookup row, Name row or address
                // inserted for an earlier row is therefore found by the lookups of later rows
                // instead of being inserted again.
                foreach (DataRow dr in dtbl.Rows)
                {
                    // Progress Bar :
                    prgBar.Value = count;
                    // Incrementing after the assignment means the bar shows the number of rows
                    // already finished. Example: for 5 rows it shows 0, 1, 2, 3 and 4 as each row
                    // starts.
                    count++;
                    // Every per-row field is reset at the top of the loop. A column that is
                    // missing or blank on one row must not carry the previous row's value forward.
                    strRefNo = ""; strCreditTerms = ""; strDefaultVATRate = ""; strCurrency = ""; strDefaultNominalCode = "";
                    #region STRING VARIABLES NULL VALUE
                    // Every text field is set to an empty string rather than null, so later calls
                    // such as Trim, Length and Substring never meet null from this reset. A field
                    // is changed only when its column exists and the cell is not DBNull.
                    strTitle = ""; strForename = ""; strMiddleName = ""; strSurName = ""; strName = ""; strCode = ""; strAddress1 = ""; strAddress2 = ""; strAddress3 = ""; strAddress4 = ""; strCity = "";
                    strCounty = ""; strPostCode = ""; strCountry = ""; strAddress1_Other1 = ""; strAddress2_Other1 = ""; strAddress3_Other1 = ""; strAddress4_Other1 = ""; strCity_Other1 = ""; strCounty_Other1 = "";
                    strPostCode_Other1 = ""; strCountry_Other1 = ""; strAddress1_Home = ""; strAddress2_Home = ""; strAddress3_Home = ""; strAddress4_Home = ""; strCity_Home = ""; strCounty_Home = ""; strPostCode_Home = "";
                    strCountry_Home = ""; strPhone1 = ""; strPhone2 = ""; strMobile1 = ""; strMobile2 = ""; strFax = ""; strEmail1 = ""; strEmail2 = ""; strWeb = ""; strContact1 = ""; strContact2 = ""; strContact1_Title = "";
                    strContact1_Forename = ""; strContact1_MiddleName = ""; strContact1_Surname = ""; strContact2_Title = ""; strContact2_Forename = ""; strContact2_MiddleName = ""; strContact2_Surname = "";
                    strContact1_Email = ""; strContact2_Email = ""; strStatus = ""; strType = ""; strTextbox = ""; strNameTitle = ""; strFirstName = ""; strLastName = ""; strEmail1_Code1 = ""; strEmail2_Code1 = "";
                    strPosition = ""; strEmail = ""; strContactName = ""; strDirectorName = ""; strDirectorPosition = ""; strDirectorEmail = ""; strErrorLog = ""; strDefaultNominalCode = ""; strDefaultVATRate = ""; strCurrency = ""; strCreditTerms = ""; strBankName = ""; strBranchName = ""; strBankSortCode = ""; strBankAccountNumber = ""; strBIC = ""; strIBAN = "";
                    #endregion
                    #region INT32 VARIABLES NULL VALUE
                    // Index and ID variables go back to 0. Many later branches treat a value not
                    // above 0 as "not found" and take the insert path. A stale ID left from the
                    // previous row would otherwise link this row to that row's name, address or
                    // supplier.
                    intIndex = 0; intNameIndex = 0; intColumnIndex = 0; intStreetIndex = 0; intCityIndex = 0; intCountyIndex = 0; intCountryIndex = 0; intFirstNameIndex = 0; intLastNameIndex = 0; intTitleIndex = 0; intMiddleNameIndex = 0; intCounter = 0;
                    intTypeID = 0; intSupplierID = 0; intVATID = 0; intNominalID = 0; intCurrencyID = 0; intCreditTermsID = 0;
                    intNameID = 0; intAddrIndex1 = 0; intAddrIndex2 = 0; intAddrIndex3 = 0;
                    #endregion
                    #region ARRAY LIST CLEAR
                    // The address lists are emptied so that each holds exactly four entries for
                    // this row. The switch statements below map positions 0 to 3 onto Address11 to
                    // Address14, so a leftover entry would shift every line by one slot.
                    arrBusinessAddress.Clear();
                    arrHomeAddress.Clear();
                    arrOtherAddress.Clear();
                    arrErrorLog.Clear();
                    arrErrorNameLog.Clear();
                    #endregion
                    #region BOOLEAN NULL VALUE
                    boolContactExist = false;

                    #endregion
                    #region STRING VARIABLES NULL VALUE
                    // This second block sets the same fields again and also clears strLog,
                    // strBalanceDate and doubleBalance, which the first block leaves alone.
                    // Removing this block would let those three carry over from the previous row.
                    strTitle = "";
                    strForename = "";
                    strMiddleName = "";
                    strSurName = "";
                    strName = "";
                    strCode = "";
                    strAddress1 = "";
                    strAddress2 = "";
                    strAddress3 = "";
                    strAddress4 = "";
                    strCity = "";
                    strCounty = "";
                    strPostCode = "";
                    strCountry = "";
                    strAddress1_Other1 = "";
                    strAddress2_Other1 = "";
                    strAddress3_Other1 = "";
                    strAddress4_Other1 = "";
                    strCity_Other1 = "";
                    strCounty_Other1 = "";
                    strPostCode_Other1 = "";
                    strCountry_Other1 = "";
                    strAddress1_Home = "";
                    strAddress2_Home = "";
                    strAddress3_Home = "";
                    strAddress4_Home = "";
                    strCity_Home = "";
                    strCounty_Home = "";
                    strPostCode_Home = "";
                    strCountry_Home = "";
                    strPhone1 = "";
                    strPhone2 = "";
                    strMobile1 = "";
                    strMobile2 = "";
                    strFax = "";
                    strEmail1 = "";
                    strEmail2 = "";
                    strWeb = "";
                    strContact1 = "";
                    strContact2 = "";
                    strContact1_Title = "";
                    strContact1_Forename = "";
                    strContact1_MiddleName = "";
                    strContact1_Surname = "";
                    strContact2_Title = "";
                    strContact2_Forename = "";
                    strContact2_MiddleName = "";
                    strContact2_Surname = "";
                    strContact1_Email = "";
                    strContact2_Email = "";
                    strStatus = "";
                    strType = "";
                    strTextbox = "";
                    strNameTitle = "";
                    strEmail1_Code1 = "";
                    strEmail2_Code1 = "";
                    strPosition = "";
                    strEmail = "";
                    strContactName = "";
                    strDirectorName = "";
                    strDirectorPosition = "";
                    strDirectorEmail = "";
                    strDefaultNominalCode = "";
                    strDefaultVATRate = "";
                    strCurrency = "";
                    strCreditTerms = "";
                    // Clearing strLog here keeps the messages of one row from being reported under
                    // the next row's line number in strNewLogFile.
                    strLog = "";
                    strBankName = "";
                    strBranchName = "";
                    strBankSortCode = "";
                    strBankAccountNumber = "";
                    strBIC = "";
                    strIBAN = "";
                    strBalanceDate = "";
                    // A blank or missing Balance cell now leaves the opening balance at 0 rather
                    // than the previous row's amount. The value passed to InsertPurchaseInvoice
                    // therefore always comes from this row.
                    doubleBalance = 0;
                    #endregion
                    // Each column is read inside its own try. A column missing from the sheet
                    // throws in the DataRow indexer, and the field then stays empty instead of
                    // ending the import.
                    try
                    {
                        // A DBNull cell is skipped and the field keeps its empty string. Any other
                        // value, including a number or a date, is turned into text with ToString
                        // before trimming.
                        if (dr["NAME"] != DBNull.Value)
                        {
                            // Trim already removes both ends, so the extra calls do not change the
                            // result.
                            strName = Convert.ToString(dr["NAME"].ToString().Trim().TrimStart().TrimEnd());
                        }
                    }
                    catch { }
                    try
                    {
                        // CODE may arrive as a number when the sheet cell is numeric. ToString
                        // gives its text form, and that text is what the length, space, apostrophe
                        // and duplicate checks below work on.
                        if (dr["CODE"] != DBNull.Value)
                        {
                            strCode = Convert.ToString(dr["CODE"].ToString().Trim());
                        }
                    }
                    catch { }
                    try
                    {
                        // The column name must include the full stop and the space. DataRow lookup
                        // forgives differences of case only, so a header such as "Ref No" is not
                        // found and the reference stays empty.
                        if (dr["Ref. No"] != DBNull.Value)
                        {
                            strRefNo = dr["Ref. No"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // The four business lines, with the city, county, country and post code
                        // below, feed the business Address object. On the update path a blank
                        // value here falls back to the line already stored on the supplier's
                        // business address.
                        if (dr["BusinessAddress1"] != DBNull.Value)
                        {
                            strAddress1 = Convert.ToString(dr["BusinessAddress1"].ToString().Trim());
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["BusinessAddress2"] != DBNull.Value)
                        {
                            strAddress2 = dr["BusinessAddress2"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["BusinessAddress3"] != DBNull.Value)
                        {
                            strAddress3 = dr["BusinessAddress3"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["BusinessAddress4"] != DBNull.Value)
                        {
                            strAddress4 = dr["BusinessAddress4"].ToString().Trim();
                        }
                    }
                    catch { }
                    // City, county and country text are later looked up by description and become
                    // new City, County and Country rows when no row with the same description
                    // exists.
                    try
                    {
                        if (dr["BusinessCity"] != DBNull.Value)
                        {
                            strCity = dr["BusinessCity"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["BusinessCounty"] != DBNull.Value)
                        {
                            strCounty = dr["BusinessCounty"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["BusinessCountry"] != DBNull.Value)
                        {
                            strCountry = dr["BusinessCountry"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // The post code is stored as text on the address. It has no lookup table,
                        // only a length check against 50.
                        if (dr["BusinessPostCode"] != DBNull.Value)
                        {
                            strPostCode = dr["BusinessPostCode"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // The home lines feed the second Address object. Its ID decides whether
                        // the business address sits in slot 1 or slot 2 on the supplier.
                        if (dr["ADDRESS1_Home"] != DBNull.Value)
                        {
                            strAddress1_Home = dr["ADDRESS1_Home"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["ADDRESS2_Home"] != DBNull.Value)
                        {
                            strAddress2_Home = dr["ADDRESS2_Home"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["ADDRESS3_Home"] != DBNull.Value)
                        {
                            strAddress3_Home = dr["ADDRESS3_Home"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["ADDRESS4_Home"] != DBNull.Value)
                        {
                            strAddress4_Home = dr["ADDRESS4_Home"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["CITY_Home"] != DBNull.Value)
                        {
                            strCity_Home = dr["CITY_Home"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["COUNTY_Home"] != DBNull.Value)
                        {
                            strCounty_Home = dr["COUNTY_Home"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["COUNTRY_Home"] != DBNull.Value)
                        {
                            strCountry_Home = dr["COUNTRY_Home"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["POSTCODE_Home"] != DBNull.Value)
                        {
                            strPostCode_Home = dr["POSTCODE_Home"].ToString().Trim();
                        }
                    }
                    catch { }
                    // The Other1 lines feed the third Address object, whose ID is always placed in
                    // AddrID3 on the supplier, whether or not any of these cells were filled.
                    try
                    {
                        if (dr["ADDRESS1_Other1"] != DBNull.Value)
                        {
                            strAddress1_Other1 = dr["ADDRESS1_Other1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["ADDRESS2_Other1"] != DBNull.Value)
                        {
                            strAddress2_Other1 = dr["ADDRESS2_Other1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["ADDRESS3_Other1"] != DBNull.Value)
                        {
                            strAddress3_Other1 = dr["ADDRESS3_Other1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["ADDRESS4_Other1"] != DBNull.Value)
                        {
                            strAddress4_Other1 = dr["ADDRESS4_Other1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["CITY_Other1"] != DBNull.Value)
                        {
                            strCity_Other1 = dr["CITY_Other1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["COUNTY_Other1"] != DBNull.Value)
                        {
                            strCounty_Other1 = dr["COUNTY_Other1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["COUNTRY_Other1"] != DBNull.Value)
                        {
                            strCountry_Other1 = dr["COUNTRY_Other1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["POSTCODE_Other1"] != DBNull.Value)
                        {
                            strPostCode_Other1 = dr["POSTCODE_Other1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // The Type text is matched against SupplierType descriptions after
                        // trimming. Its length is checked against 30 characters on the untrimmed
                        // text.
                        if (dr["Type"] != DBNull.Value)
                        {
                            strType = dr["Type"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // Phone, mobile and fax values are stored as text. Only their trimmed
                        // length is checked, against 50, and an overlong value is still copied to
                        // the supplier.
                        if (dr["PHONE1"] != DBNull.Value)
                        {
                            strPhone1 = dr["PHONE1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["PHONE2"] != DBNull.Value)
                        {
                            strPhone2 = dr["PHONE2"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["MOBILE1"] != DBNull.Value)
                        {
                            strMobile1 = dr["MOBILE1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["MOBILE2"] != DBNull.Value)
                        {
                            strMobile2 = dr["MOBILE2"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["FAX"] != DBNull.Value)
                        {
                            strFax = dr["FAX"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // Email values are allowed up to 2048 characters and are copied onto the
                        // supplier only when not blank.
                        if (dr["EMAIL1"] != DBNull.Value)
                        {
                            strEmail1 = dr["EMAIL1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["EMAIL2"] != DBNull.Value)
                        {
                            strEmail2 = dr["EMAIL2"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // WEB is checked against 50 characters further down and copied to the
                        // supplier only when not blank.
                        if (dr["WEB"] != DBNull.Value)
                        {
                            strWeb = dr["WEB"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // These hold the first two contact names. The contact step itself reads
                        // the CONTACTn columns straight from the row through the dC1 table built
                        // below.
                        if (dr["CONTACT1"] != DBNull.Value)
                        {
                            strContact1 = dr["CONTACT1"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["CONTACT2"] != DBNull.Value)
                        {
                            strContact2 = dr["CONTACT2"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // The split contact name fields are read into their own variables.
                        // Contacts are written from dC1, which carries only each contact's name,
                        // position and email.
                        if (dr["Contact1_Title"] != DBNull.Value)
                        {
                            strContact1_Title = dr["Contact1_Title"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Contact1_Forename"] != DBNull.Value)
                        {
                            strContact1_Forename = dr["Contact1_Forename"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Contact1_Middlename"] != DBNull.Value)
                        {
                            strContact1_MiddleName = dr["Contact1_Middlename"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Contact1_Surname"] != DBNull.Value)
                        {
                            strContact1_Surname = dr["Contact1_Surname"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Contact2_Title"] != DBNull.Value)
                        {
                            strContact2_Title = dr["Contact2_Title"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Contact2_Forename"] != DBNull.Value)
                        {
                            strContact2_Forename = dr["Contact2_Forename"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Contact2_Middlename"] != DBNull.Value)
                        {
                            strContact2_MiddleName = dr["Contact2_Middlename"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Contact2_Surname"] != DBNull.Value)
                        {
                            strContact2_Surname = dr["Contact2_Surname"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["CONTACT1_EMAIL"] != DBNull.Value)
                        {
                            strContact1_Email = dr["CONTACT1_EMAIL"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["CONTACT2_EMAIL"] != DBNull.Value)
                        {
                            strContact2_Email = dr["CONTACT2_EMAIL"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // Status text is compared later with exact, case-sensitive string equality
                        // against four accepted values. Example: "active" in lower case adds the
                        // status message.
                        if (dr["STATUS"] != DBNull.Value)
                        {
                            strStatus = dr["STATUS"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // Title is applied only when at least one of Forename, Middlename or
                        // Surname is filled. Otherwise a title is looked for in the first word of
                        // the NAME text.
                        if (dr["Title"] != DBNull.Value)
                        {
                            strTitle = dr["Title"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // Forename, Middlename and Surname together take priority over the NAME
                        // column when any one of them is not blank. The stored name is then
                        // rebuilt from these parts.
                        if (dr["Forename"] != DBNull.Value)
                        {
                            strForename = dr["Forename"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Middlename"] != DBNull.Value)
                        {
                            strMiddleName = dr["Middlename"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Surname"] != DBNull.Value)
                        {
                            strSurName = dr["Surname"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // The nominal code is matched later against NominalAnalysis codes of type
                        // Detail, with single quotes doubled so the text stays inside the query
                        // literal.
                        if (dr["Default Nominal code"] != DBNull.Value)
                        {
                            strDefaultNominalCode = dr["Default Nominal code"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["DefaultVATRate"] != DBNull.Value)
                        {
                            // The test and the read spell the column differently. DataRow column
                            // lookup ignores case when there is no exact match, so both resolve to
                            // the same column.
                            strDefaultVATRate = dr["DEFAULTVATRATE"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // Balance Date is kept as text here and parsed only once the supplier path
                        // is reached, where a parsing failure is caught and logged.
                        if (dr["Balance Date"] != DBNull.Value)
                        {
                            strBalanceDate = dr["Balance Date"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Balance"] != DBNull.Value)
                        {
                            // A balance that is not numeric is left at 0 here. The later
                            // conversion in the supplier section raises and logs the error.
                            doubleBalance = Convert.ToDouble(dr["Balance"]);
                        }
                    }
                    catch { }
                    try
                    {
                        // The currency text is later matched by code and then by description, both
                        // uppercased, so "gbp" and "GBP" are looked up the same way.
                        if (dr["CURRENCY"] != DBNull.Value)
                        {
                            strCurrency = dr["CURRENCY"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // Credit terms text is later matched on the Terms column first and on
                        // Description second, using the trimmed text.
                        if (dr["CreditTerms"] != DBNull.Value)
                        {
                            strCreditTerms = dr["CreditTerms"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        // Bank fields are copied to the supplier as given, after trimming. Each is
                        // checked only against a 50-character limit.
                        if (dr["Bank Name"] != DBNull.Value)
                        {
                            strBankName = dr["Bank Name"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Branch Name"] != DBNull.Value)
                        {
                            strBranchName = dr["Branch Name"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Bank Sort Code"] != DBNull.Value)
                        {
                            strBankSortCode = dr["Bank Sort Code"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["Bank Account Number"] != DBNull.Value)
                        {
                            strBankAccountNumber = dr["Bank Account Number"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["BIC"] != DBNull.Value)
                        {
                            strBIC = dr["BIC"].ToString().Trim();
                        }
                    }
                    catch { }
                    try
                    {
                        if (dr["IBAN"] != DBNull.Value)
                        {
                            strIBAN = dr["IBAN"].ToString().Trim();
                        }
                    }
                    catch { }
                    #region Supplier BLANK VALIDATIONS
                    // A fresh Supplier object is made for every row. InitDatabaseFields sets its
                    // starting values. On the update path FetchData later replaces them with the
                    // stored supplier, so blank sheet fields keep stored values there.
                    Supplier objsupplier = new Supplier();
                    objsupplier.Connection = RelateVariables.Conn;
                    objsupplier.InitDatabaseFields();
                    // intTypeID is cleared again so that a blank or unknown Type gives TypeID 0 on
                    // a new supplier.
                    intTypeID = 0;
                    // Starts as the default DateTime. It is assigned again before use on both
                    // supplier paths.
                    DateTime dateBalanceDate = new DateTime();
                    // Code
                    if (strCode.Trim() == "")
                    {
                        // The log header later reads "either blank or invalid", so a bare field
                        // name means that field is missing.
                        strLog = strLog + " Supplier code " + "," + "\n";
                    }
                    // The limit applies to the code as typed, before it is uppercased for storage.
                    if (strCode.Length > 10)
                    {
                        // Example: a 12-character code such as ABCDEFGHIJKL adds this message. The
                        // code is still used for the Supplier lookup and, in the import pass,
                        // saved in upper case without being shortened.
                        strLog = strLog + " Supplier code should not exceed 10 character" + "," + "\n";

                    }
                    // Phone 1 is checked here for every row. The limits for Phone 2, fax, mobiles,
                    // emails and web are checked only for rows that reach the name block below.
                    if (strPhone1.Trim().Length > 50)
                    {
                        strLog = strLog + " Phone 1 should not exceed 50 character" + "," + "\n";
                    }
                    // Supplier NAME
                    if (string.IsNullOrWhiteSpace(strName) || strName.Trim() == string.Empty)
                    {
                        // A blank NAME adds this message. The row can still be processed when
                        // Forename, Middlename or Surname supply a name, because the name block
                        // accepts any of them.
                        strLog = strLog + " Supplier name" + "," + "\n";
                    }
                    // The length is measured on the trimmed NAME text. The name block later cuts
                    // it to 100 characters before storing it.
                    if (strName.Length > 100)
                    {
                        strLog = strLog + " Supplier name should not exceed 100 character" + "," + "\n";

                    }
                    // A reference over 30 characters is reported but still copied to the supplier,
                    // unchanged apart from trimming.
                    if (strRefNo.Length > 30)
                        strLog = strLog + " Ref.No should not exceed 30 character" + "," + "\n";  
                    //Supplier Status
                    if (strStatus == "Active") strStatus = "Active";
                    else if (strStatus == "Closed") strStatus = "Closed";
                    else if (strStatus == "Suspend") strStatus = "Suspend";
                    else if (strStatus == "Suspend (Override)") strStatus = "Suspend (Override)";
                    else
                        strLog = strLog + " Account status are consider 'Active', 'Closed', 'Suspend', 'Suspend (Override)' ," + "\n";
                    #endregion
                    #region CONTACT COLUMN MAPPING INTO DATATABLE C1

                    // One row per numbered CONTACTn column, holding its index, name, position and
                    // email for the contact step below.
                    DataTable dC1 = new DataTable();
                    // Column 0 holds the contact number n taken from CONTACTn. It appears in the
                    // contact messages and is passed on to the contact insert and update calls.
                    dC1.Columns.Add("ContactIndex", typeof(int));
                    dC1.Columns.Add("ContactName", typeof(string));
                    dC1.Columns.Add("ContactPosition", typeof(string));
                    dC1.Columns.Add("ContactEmail", typeof(string));

                    DataTable dC2 = new DataTable();
                    dC2.Columns.Add("DirectorIndex", typeof(int));
                    dC2.Columns.Add("DirectorName", typeof(string));
                    dC2.Columns.Add("DirectorPosition", typeof(string));
                    dC2.Columns.Add("DirectorEmail", typeof(string));

                    #region CONTACT DETAILS

                    // The series always starts at CONTACT1, so a sheet whose contact columns begin
                    // at another number yields no contacts.
                    Int32 intContactIndex = 1;
                    // Each pass looks only for the next expected column, CONTACT1, then CONTACT2
                    // and so on, and the number moves up only when a match is found. The columns
                    // must therefore appear in the sheet in ascending order. If CONTACT2 sits to
                    // the left of CONTACT1, only CONTACT1 is collected. A gap in the numbering
                    // stops the series: with CONTACT1 and CONTACT3, CONTACT3 is never matched.
                    foreach (DataColumn dcol in dtbl.Columns)
                    {
                        // Example: a header " Contact1 " trims and uppercases to CONTACT1 and
                        // matches when intContactIndex is 1. CONTACT1_EMAIL does not match here,
                        // because the whole name must be equal.
                        if (dcol.ColumnName.Trim().ToUpper() == "CONTACT" + intContactIndex)
                        {
                            // One dC1 row is created for each matched CONTACTn column. Its
                            // position and email are then looked for among all headers.
                            DataRow dtrow = dC1.NewRow();
                            // For each match the whole header list is scanned again to find the
                            // _POSITION and _EMAIL partners of this number. The partner columns
                            // may therefore sit anywhere in the sheet, left or right of the name
                            // column.
                            foreach (DataColumn dcol1 in dtbl.Columns)
                            {
                                // The contact number is written on every pass of the inner loop,
                                // with the same value each time.
                                dtrow[0] = intContactIndex;
                                // Column names are compared after Trim and ToUpper, so
                                // "Contact1_Email" and "CONTACT1_EMAIL" both fill the email slot.
                                // A blank cell copies DBNull into the table. Convert.ToString
                                // turns that into an empty string further down, so a contact
                                // without a name is skipped there.
                                if (dcol1.ColumnName.Trim().ToUpper() == "CONTACT" + intContactIndex + "_POSITION") { dtrow[2] = dr[dcol1.ColumnName]; }
                                else if (dcol1.ColumnName.Trim().ToUpper() == "CONTACT" + intContactIndex + "_EMAIL") { dtrow[3] = dr[dcol1.ColumnName]; }
                                else if (dcol1.ColumnName.Trim().ToUpper() == "CONTACT" + intContactIndex) { dtrow[1] = dr[dcol1.ColumnName]; }
                            }

                            // The row is added even when the contact cell is blank, so dC1 can
                            // hold entries that the contact step later skips.
                            dC1.Rows.Add(dtrow);
                            // The number moves on only after a match. That is why the outer scan
                            // needs the CONTACTn columns in ascending order from left to right.
                            intContactIndex = intContactIndex + 1;

                        }


                    }

                    #endregion

                    #endregion
                    #region Name column import into Name table

                    // Unlike the guarded reads above, this reads dr["Name"] directly. A sheet with
                    // no Name column throws here, which ends the whole run through the outer
                    // catch. A row with no name at all skips supplier and contact handling
                    // entirely.
                    if (dr["Name"] != DBNull.Value || strForename.Trim() != "" || strMiddleName.Trim() != "" || strSurName.Trim() != "")
                    {
                        // Name Validations
                        NameMaster objNameMaster = new NameMaster();
                        // The NameMaster uses the shared connection and starts from the values set
                        // by InitDatabaseFields.
                        objNameMaster.Connection = RelateVariables.Conn;
                        objNameMaster.InitDatabaseFields();
                        // This test uses the trimmed strName, unlike the outer DBNull test. When
                        // NAME holds only spaces and the split fields are blank, the supplier
                        // block is skipped. Only the contact loop below runs, with intSupplierID
                        // still 0 from the reset.
                        if (strName.Trim() != "" || strSurName.Trim() != "" || strMiddleName.Trim() != "" || strForename.Trim() != "")
                        {
                            #region Name is not a mandatory field so check if there is data in name table if not then insert otherwise update the Name table if contact 1 data is different from the contact 2 data then update the  Name table  and the Supplier table. it is therefore a uni-directional relationship
                            ///INSERTION LOGIC

                            // Name
                            if (strName.Length > 100)
                            {
                                // Cut to 100 characters to fit the Name column. The length message
                                // above was already added from the uncut text.
                                strName = strName.Substring(0, 100);
                            }
                            // When any of Forename, Middlename or Surname is given, the split
                            // fields win over the NAME column. A non-empty Title replaces strName
                            // outright. Without a Title, the NAME text is kept and the forename is
                            // appended to it. Example: Title "Mr", Forename "John", Surname
                            // "Smith" gives "Mr John Smith". NAME "Acme" with Forename "John" and
                            // no Title gives "Acme John".
                            if (strForename.Trim() != "" || strMiddleName.Trim() != "" || strSurName.Trim() != "")
                            {
                                if (strTitle != "")
                                    strName = strTitle.Trim();
                                if (strForename != "")
                                    strName = strName + " " + strForename.Trim();
                                if (strMiddleName != "")
                                    strName = strName + " " + strMiddleName.Trim();
                                // The trim removes the leading space left when NAME and Title are
                                // both empty. Example: "" + " " + "John" gives " John", which
                                // trims to "John".
                                strName = strName.Trim();

                                if (strSurName != "")
                                    strName = strName + " " + strSurName.Trim();
                                strName = strName.Trim();
                                // strTextbox keeps a copy of the composed name. The same variable
                                // is reused below as scratch space while the name is split into
                                // parts.
                                strTextbox = strName.Trim();
                                objNameMaster.Name = strName.Trim();
                            }
                            else if (strName.Trim() != "")
                            {
                                strTextbox = strName.Trim();
                                objNameMaster.Name = strName.Trim();
                            }
                            // First name,Middle Name,Last Name, Title, Informal Salutation, Formal Salutation
                            if (strSurName.Trim().TrimEnd().TrimStart() != "" || strMiddleName.Trim().TrimEnd().TrimStart() != "" || strForename.Trim().TrimEnd().TrimStart() != "")
                            {
                                // Title
                                if (strTitle.Length > 0)
                                {
                                    // The title is normalised in a copy, so strTitle itself keeps
                                    // the text as typed from the sheet.
                                    strNameTitle = strTitle;
                                    // Bare abbreviations get a trailing dot so they match the
                                    // NameTitle descriptions. "Miss" is kept without one. Any
                                    // other title is looked up exactly as typed, and a title that
                                    // is not found leaves TitleID unset.
                                    switch (strNameTitle)
                                    {
                                        case "Dr":
                                            strNameTitle = "Dr.";
                                            break;
                                        case "Dr.":
                                            strNameTitle = "Dr.";
                                            break;
                                        case "Mr":
                                            strNameTitle = "Mr.";
                                            break;
                                        case "Mrs":
                                            strNameTitle = "Mrs.";
                                            break;
                                        case "Ms":
                                            strNameTitle = "Ms.";
                                            break;
                                        case "Miss":
                                            strNameTitle = "Miss";
                                            break;
                                        case "Prof":
                                            strNameTitle = "Prof.";
                                            break;

                                    }
                                    // The ID is 0 when the title is not in NameTitle. In that case
                                    // TitleID stays unset and no formal salutation is built.
                                    intTitleIndex = RelateFunctions.GetID("NameTitle", "Description", strNameTitle);
                                    // A result above 0 means the normalised title exists in
                                    // NameTitle. Otherwise TitleID keeps its initial value.
                                    if (intTitleIndex > 0)
                                    {
                                        strName = strName.Substring(intIndex).Trim();
                                        // Only TitleID is set on this path. Title and
                                        // FormalSalutation are filled only on the NAME-parsing
                                        // path below.
                                        objNameMaster.TitleID = intTitleIndex;
                                    }
                                }
                                // The stored name is rebuilt without the title from the forename,
                                // middle name and surname. Example: Mr / John / Smith ends as Name
                                // "John Smith", and the title is kept only through TitleID.
                                if (strForename != "")
                                    strName = strForename.Trim();
                                else
                                    strName = "";
                                if (strMiddleName != "")
                                    strName = strName + " " + strMiddleName.Trim();
                                strName = strName.Trim();
                                if (strSurName != "")
                                    strName = strName + " " + strSurName.Trim();
                                strName = strName.Trim();
                                // The title-free name replaces the composed name set earlier, so
                                // on this path Name never includes the title text.
                                objNameMaster.Name = strName.Trim();
                                // First Name 
                                objNameMaster.FirstName = strForename.Trim();

                                // MiddleName
                                objNameMaster.MiddleName = strMiddleName.Trim();

                                // LastName
                                objNameMaster.LastName = strSurName.Trim();
                                // The informal salutation is the forename alone, for example
                                // "John".
                                objNameMaster.InformalSalutation = strForename.Trim();
                            }
                            else if (strName.Trim() != "")
                            {
                                if (strName.Length > 100)
                                {
                                    strName = strName.Substring(0, 100);
                                }

                                // FirstName starts as the whole name. It is replaced below when
                                // the name contains a space, and kept whole for a single word.
                                objNameMaster.Name = strName.Trim();
                                strTextbox = strName.Trim();
                                objNameMaster.FirstName = strName.Trim();

                                // With no split name fields, the NAME text is parsed by spaces.
                                // The first word is tried as a title. If that word is found in
                                // NameTitle, it is removed. Example: "Mr John Paul Smith" gives
                                // title "Mr." and leaves "John Paul Smith".
                                intFirstNameIndex = strName.IndexOf(' ');
                                // IndexOf returns -1 for a single word, so a one-word name such as
                                // "Acme" skips the title test. The name was trimmed when read, so
                                // the index is never 0 for a real space.
                                if (intFirstNameIndex > 0)
                                {
                                    // Title
                                    strNameTitle = strName.Substring(0, intFirstNameIndex).Trim();
                                    // The first word gets the same normalisation as the Title
                                    // column, so "Mr" becomes "Mr." before the lookup.
                                    switch (strNameTitle)
                                    {
                                        case "Dr":
                                            strNameTitle = "Dr.";
                                            break;
                                        case "Dr.":
                                            strNameTitle = "Dr.";
                                            break;
                                        case "Mr":
                                            strNameTitle = "Mr.";
                                            break;
                                        case "Mrs":
                                            strNameTitle = "Mrs.";
                                            break;
                                        case "Ms":
                                            strNameTitle = "Ms.";
                                            break;
                                        case "Miss":
                                            strNameTitle = "Miss";
                                            break;
                                        case "Prof":
                                            strNameTitle = "Prof.";
                                            break;
                                    }
                                    // Example: "Dr Jane Doe" looks up "Dr.". If NameTitle has no
                                    // such description, "Dr" stays part of the name and becomes
                                    // the first name in the split below.
                                    intTitleIndex = RelateFunctions.GetID("NameTitle", "Description", strNameTitle);
                                    if (intTitleIndex > 0)
                                    {
                                        // The title word is cut from the front. Substring starts
                                        // at the space, and Trim removes it, so "Mr John Smith"
                                        // becomes "John Smith".
                                        strName = strName.Substring(intFirstNameIndex).Trim();
                                        objNameMaster.TitleID = intTitleIndex;
                                    }
                                }
                                // The first remaining word becomes FirstName and the rest
                                // provisionally becomes LastName. Example: "John Paul Smith" gives
                                // FirstName "John" and LastName "Paul Smith". A single word, such
                                // as "Acme", stays whole in FirstName, and LastName is not set.
                                intColumnIndex = strName.IndexOf(' ');
                                // intColumnIndex is measured on the name after any title has been
                                // removed, so the first space now separates the first name from
                                // the rest.
                                if (intColumnIndex > 0)
                                {
                                    strName = strName.Trim();
                                    // strTextbox takes the first word, which becomes FirstName.
                                    // strName is then cut down to the words after it.
                                    strTextbox = strName.Substring(0, intColumnIndex).Trim();

                                    // First Name
                                    strName = strName.Substring(intColumnIndex).Trim();
                                    objNameMaster.FirstName = strTextbox;
                                    // Last Name
                                    objNameMaster.LastName = strName;
                                }

                                // If the remainder still holds a space, it splits at the last
                                // space: the words before it become MiddleName and the final word
                                // becomes LastName. Example: "Paul Smith" gives Middle "Paul" and
                                // Last "Smith". "Acme Trading Ltd" gives First "Acme", Middle
                                // "Trading" and Last "Ltd".
                                intStreetIndex = strName.IndexOf(' ');
                                // The words after the first are examined again. A single word here
                                // means there is no middle name, and LastName stays as set above.
                                if (intStreetIndex > 0)
                                {
                                    strName = strName.Trim();
                                    // The first word of the remainder is held provisionally. It is
                                    // replaced below, because a space is known to be present.
                                    strTextbox = strName.Substring(0, intStreetIndex).Trim();

                                    // Middle Name
                                    intCityIndex = strName.LastIndexOf(' ');
                                    // LastIndexOf finds the last space, so every word except the
                                    // final one becomes the middle name. Example: "Anne Marie
                                    // Jones" gives Middle "Anne Marie" and Last "Jones".
                                    if (intCityIndex > 0)
                                    {
                                        strName = strName.Trim();
                                        strTextbox = strName.Substring(0, intCityIndex).Trim();
                                        // Middle Name
                                        objNameMaster.MiddleName = strTextbox;
                                        strName = strName.Trim();
                                        // Substring from the last space, then Trim, leaves the
                                        // final word alone as the last name.
                                        strTextbox = strName.Substring(intCityIndex).Trim();
                                        // Last Name
                                        objNameMaster.LastName = strTextbox;

                                    }

                                    else
                                        // Last Name
                                        objNameMaster.LastName = strTextbox;
                                }

                                // Formal Salutation and Informal Salutation
                                strFirstName = objNameMaster.FirstName;
                                // strMiddleName, blank on this path, now takes the parsed middle
                                // name. The three parts are then used to rebuild the stored name.
                                strMiddleName = objNameMaster.MiddleName;
                                strLastName = objNameMaster.LastName;

                                // The stored Name is rebuilt from the parsed parts, so a
                                // recognised title is dropped from Name. Example: "Mr John Smith"
                                // is stored as "John Smith".
                                if (strFirstName != "")
                                    strName = strFirstName.Trim();
                                if (strMiddleName != "")
                                    strName = strName + " " + strMiddleName.Trim();
                                strName = strName.Trim();
                                if (strLastName != "")
                                    strName = strName + " " + strLastName.Trim();
                                strName = strName.Trim();

                                // Example: "Dr Jane Anne Doe", with "Dr." in NameTitle, ends as
                                // Name "Jane Anne Doe", FirstName "Jane", MiddleName "Anne" and
                                // LastName "Doe".
                                objNameMaster.Name = strName.Trim();

                                // Formal Salutation
                                if (intTitleIndex > 0)
                                {
                                    // The formal salutation is set only when the title was found
                                    // in NameTitle. It combines the normalised title with the
                                    // surname, for example "Mr." and "Smith" give "Mr. Smith".
                                    objNameMaster.FormalSalutation = strNameTitle + " " + strLastName;
                                    // Title keeps the normalised form, for example "Mr." rather
                                    // than "Mr", matching the NameTitle description that was
                                    // found.
                                    objNameMaster.Title = strNameTitle.Trim();
                                }
                                // Informal Salutation
                                objNameMaster.InformalSalutation = strFirstName.Trim();

                                // The parsed parts are read back into the shared variables after
                                // all properties are set. The formal salutation above used the
                                // last name as it stood.
                                strFirstName = objNameMaster.FirstName;
                                strMiddleName = objNameMaster.MiddleName;
                                strLastName = objNameMaster.LastName;
                            }

                            // Records are stamped as created by the staff member with code SYSADM.
                            objNameMaster.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                            // CreatedOn and LastChangedOn both take the current local time. The
                            // same object may go through InsertData or UpdateData below.
                            objNameMaster.CreatedOn = DateTime.Now;
                            objNameMaster.LastChangedOn = DateTime.Now;


                            #endregion
                            #region  Exception Handling - When we import more than one spreadsheet file, validation should work on all the sheets to avoid duplication

                            // Update

                            intSupplierID = 0;
                            // Names are matched on the exact composed text. An existing Name row
                            // with the same text is reused for this supplier rather than
                            // duplicated.
                            intNameID = RelateFunctions.GetID("Name", "Name", strName.Trim());
                            // A blank code never matches an existing supplier, so the row goes
                            // down the new-supplier path.
                            if (strCode.Trim() != "") intSupplierID = RelateFunctions.GetID("Supplier", "Code", strCode);
                            // For a new supplier, an existing Name row is linked as it stands and
                            // is not updated. Only when the supplier code already exists is a
                            // matching Name row overwritten with the parsed fields.
                            if (!(intSupplierID > 0))
                            {
                                #region  INSERT Name Section


                                // This insert runs in the validation pass as well as the import
                                // pass, because nothing here checks boolInsert.
                                if (!(intNameID > 0))
                                {
                                    // InsertData reports success. Only on success is the new ID
                                    // taken and later linked to the supplier.
                                    if (objNameMaster.InsertData())
                                    {
                                        // If the insert fails, intNameID stays 0, and a new
                                        // supplier is then linked to Name ID 0.
                                        intNameID = objNameMaster.ID;
                                        strFirstName = objNameMaster.FirstName;
                                        strMiddleName = objNameMaster.MiddleName;
                                        strLastName = objNameMaster.LastName;
                                    }
                                }
                            }
                            else
                            {
                                // For an existing supplier whose composed name has no Name row
                                // yet, a new Name row is inserted and becomes its NameID. The
                                // previously linked Name row is left as it is.
                                if (!(intNameID > 0))
                                {
                                    if (objNameMaster.InsertData())
                                    {
                                        intNameID = objNameMaster.ID;
                                        strFirstName = objNameMaster.FirstName;
                                        strMiddleName = objNameMaster.MiddleName;
                                        strLastName = objNameMaster.LastName;
                                    }

                                }
                                else
                                {
                                    // The ID of the row matched by exact text is put on the
                                    // object, so UpdateData writes the freshly parsed parts to
                                    // that row.
                                    objNameMaster.ID = intNameID;
                                    if (objNameMaster.UpdateData())
                                    {
                                        intNameID = objNameMaster.ID;
                                        strFirstName = objNameMaster.FirstName;
                                        strMiddleName = objNameMaster.MiddleName;
                                        strLastName = objNameMaster.LastName;
                                    }
                                }

                            }


                            #endregion
                            #region DUPLICATE CHECKING - SPECIAL CHARACTER CHECK AND DUPLICATE CHECK - WITHIN AND ACROSS THE FILES
                            // DUPLICATE CHECK
                            if (strCode != "")
                            {
                                // Only the first failing rule is reported. A code with a space is
                                // not checked for apostrophes or duplicates until the space is
                                // removed.
                                if (RelateFunctions.IsSpaceExist(strCode)) strLog = strLog + " You cannot put spaces in supplier code" + "," + "\n";
                                else if (IsApostropheExist(strCode)) strLog = strLog + " You cannot put apostrophe  in supplier Code" + "," + "\n";
                                else
                                {
                                    // This scans the whole sheet, not just the current row. It
                                    // groups every row by its raw "Code" cell, with no trimming or
                                    // case folding, so "ab1" and "AB1" do not count as duplicates.
                                    // Every row that shares a code is reported, not only the
                                    // second occurrence. Each Code cell is read as text, so
                                    // numeric cells are compared in their string form.
                                    var duplicates = dtbl.AsEnumerable()
                                                          .Select(row => new { row, Code = Convert.ToString(row["Code"]) })
                                                          .GroupBy(e => new { e.Code }, e => e.row)
                                                          .Where(grp => grp.Count() > 1)
                                                          .Select(grp => new
                                                          {
                                                              Dupcode = grp.Key.Code
                                                          })
                                                          .ToList();
                                    // Cleared before each scan so that no code from an earlier row
                                    // takes part in the comparison.
                                    strDupCode = string.Empty;
                                    // Only groups with more than one row are listed. The current
                                    // code equals at most one group key, so a row gets at most one
                                    // duplicate message.
                                    foreach (var dupcode in duplicates)
                                    {
                                        strDupCode = dupcode.Dupcode;
                                        // Ordinal, case-sensitive equality between the trimmed
                                        // code of this row and the raw text of the group key.
                                        if (strDupCode == strCode)
                                        {
                                            // Example: with two rows coded S100, each of them adds
                                            // " Duplicate supplier code : S100" to its own log, so
                                            // both lines appear in the report.
                                            strLog = strLog + " Duplicate supplier code : " + strDupCode + "\n";
                                        }
                                    }
                                    // The code is looked up again only when the sheet has no
                                    // duplicate codes at all. One duplicate anywhere leaves
                                    // intSupplierID as found earlier by the Supplier lookup.
                                    if (duplicates.Count == 0)
                                    {
                                        // This second lookup replaces the value found before the
                                        // Name step. It decides below whether the insert path or
                                        // the update path runs for this row.
                                        intSupplierID = RelateFunctions.GetID("supplier", "Code", strCode);
                                    }
                                }

                            }

                            // These limits are checked only for rows that reach this block.
                            // Overlong values are still copied to the supplier whole, since the
                            // checks only add messages.
                            if (strPhone2.Trim().Length > 50)
                                strLog = strLog + " Phone 2 should not exceed 50 character" + "," + "\n";
                            if (strFax.Trim().Length > 50)
                                strLog = strLog + " Fax should not  exceed 50 character" + "," + "\n";
                            if (strMobile1.Trim().Length > 50)
                                strLog = strLog + " Mobile 1 should not exceed 50 character" + "," + "\n";
                            if (strMobile2.Trim().Length > 50)
                                strLog = strLog + " Mobile 2 should not exceed 50 character" + "," + "\n";
                            // Email fields allow up to 2048 characters, against 50 for phone and
                            // web fields.
                            if (strEmail1.Trim().Length > 2048)
                                strLog = strLog + " Email 1 should not exceed 2048 character" + "," + "\n";
                            if (strEmail2.Trim().Length > 2048)
                                strLog = strLog + " Email 2 should not exceed 2048 character" + "," + "\n";
                            if (strWeb.Trim().Length > 50)
                                strLog = strLog + " Web should not exceed 50 character" + "," + "\n";


                            // Measured on the untrimmed text, so leading or trailing spaces count
                            // toward the 30-character limit.
                            if (strType.Length > 30)
                            {
                                strLog = strLog + " Type should not exceed 30 character" + "," + "\n";

                            }
                            // The supplier type is created only in the import pass. During
                            // validation an unknown type leaves intTypeID at 0 and produces no
                            // message.
                            if (strType.Trim() != "")
                            {
                                // An existing type is found in both passes. The ID is used only
                                // when the supplier object is filled and saved.
                                intTypeID = RelateFunctions.GetID("SupplierType", "Description", strType.Trim());
                                if (boolInsert)
                                {
                                    // If Not Available, then it is going to insert into Supplier Type table
                                    if (!(intTypeID > 0))
                                    {
                                        // A new SupplierType row is added with the text as typed,
                                        // untrimmed, while both lookups use the trimmed text.
                                        StandardLookup objType = new StandardLookup();
                                        objType.Connection = RelateVariables.Conn;
                                        objType.TableName = "SupplierType";
                                        objType.FieldName = "Description";
                                        objType.Item = strType;
                                        // The result of InsertData is not examined. The ID is
                                        // re-read by description instead, so a failed insert
                                        // leaves intTypeID not above 0.
                                        objType.InsertData();
                                        intTypeID = RelateFunctions.GetID("SupplierType", "Description", strType.Trim());
                                    }
                                }
                            }
                            // Bank details are checked only for length. Their content is not
                            // validated.
                            if (strBankName.Length > 50) strLog = strLog + " Bank name should not exceed 50 character" + "," + "\n";
                            if (strBranchName.Length > 50) strLog = strLog + " Branch name should not exceed 50 character" + "," + "\n";
                            if (strBankSortCode.Length > 50) strLog = strLog + " Bank sort code should not exceed 50 character" + "," + "\n";
                            if (strBankAccountNumber.Length > 50) strLog = strLog + " Bank account number should not exceed 50 character" + "," + "\n";
                            if (strBIC.Length > 50) strLog = strLog + " BIC should not exceed 50 character" + "," + "\n";
                            if (strIBAN.Length > 50) strLog = strLog + " IBAN should not exceed 50 character" + "," + "\n";

                            #endregion
                            #region ADDRESS 1 -INSERT or UPDATE 

                            // ADDRESS 1 -INSERT 

                            if (!(intSupplierID > 0))
                            {
                                ///Start Address 1 Section


                                #region BUISNESS ADDRESS

                                arrBusinessAddress.Clear();
                                // A new business address is built for a supplier whose code was
                                // not found. No stored address is read on this path.
                                Address objAddress2 = new Address();
                                objAddress2.Connection = RelateVariables.Conn;
                                // InitializeFieldValue sets the starting values before the sheet's
                                // lines are written over them.
                                objAddress2.InitializeFieldValue();
                                // Lines go in fixed order. An empty line still takes its slot, so
                                // the third sheet line always lands in Address13.
                                arrBusinessAddress.Add(strAddress1.Trim());
                                arrBusinessAddress.Add(strAddress2.Trim());
                                arrBusinessAddress.Add(strAddress3.Trim());
                                arrBusinessAddress.Add(strAddress4.Trim());
                                // The loop always runs four times, once for each slot filled just
                                // above.
                                for (int i = 0; i < arrBusinessAddress.Count; i++)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            objAddress2.Address11 = arrBusinessAddress[i].ToString().Trim();
                                            // Address lines are cut to 50 characters on the stored
                                            // object. The length messages further down are built
                                            // from the uncut strings, so the row is still
                                            // reported.
                                            if (objAddress2.Address11.Trim().Length > 50) objAddress2.Address11 = objAddress2.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            objAddress2.Address12 = arrBusinessAddress[i].ToString().Trim();
                                            if (objAddress2.Address12.Trim().Length > 50) objAddress2.Address12 = objAddress2.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            objAddress2.Address13 = arrBusinessAddress[i].ToString().Trim();
                                            if (objAddress2.Address13.Trim().Length > 50) objAddress2.Address13 = objAddress2.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            objAddress2.Address14 = arrBusinessAddress[i].ToString().Trim();
                                            if (objAddress2.Address14.Trim().Length > 50) objAddress2.Address14 = objAddress2.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                // The address is stamped with the ID of the staff member coded
                                // SYSADM.
                                objAddress2.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                // Each address starts with no country, so the home and other
                                // addresses never inherit the business country ID.
                                intCountryIndex = 0;
                                if (strCountry.Trim() != "")
                                {
                                    // A country over 30 characters is reported and gets no lookup
                                    // row, which leaves CountryID1 at 0.
                                    if (strCountry.Length > 30)
                                    {
                                        strLog = strLog + " Business country should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        // Country, then county, then city must run in this order.
                                        // Each new county record takes the country ID just
                                        // resolved, and each new city takes both. Reordering the
                                        // steps would store 0 in those links.
                                        intCountryIndex = RelateFunctions.GetID("Country", "Description", strCountry);
                                        StandardLookup objCountry1 = new StandardLookup();
                                        if (!(intCountryIndex > 0))
                                        {

                                            objCountry1.Connection = RelateVariables.Conn;
                                            objCountry1.TableName = "Country";
                                            objCountry1.FieldName = "Description";
                                            objCountry1.Item = strCountry;
                                            objCountry1.InsertData();
                                            // A country that does not exist yet is added as a
                                            // lookup row, even during the validation pass, and its
                                            // new ID is read back.
                                            intCountryIndex = objCountry1.GetID();
                                        }
                                    }
                                    // CountryID1 is set here. The Country1 text is assigned only
                                    // in the county branch below, together with the county.
                                    objAddress2.CountryID1 = intCountryIndex;
                                }
                                // County starts at 0 so that a blank county does not reuse an ID
                                // from an address handled earlier in the row.
                                intCountyIndex = 0;
                                if (strCounty.Trim() != "")
                                {
                                    if (strCounty.Length > 30)
                                    {
                                        strLog = strLog + " Business county should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        // The county is matched by description alone. An existing
                                        // county of the same name is reused whichever country it
                                        // is linked to.
                                        intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty);
                                        if (!(intCountyIndex > 0))
                                        {
                                            County objCounty = new County();
                                            objCounty.Connection = RelateVariables.Conn;
                                            // A new county is linked to the country resolved in
                                            // the step just above. It is 0 when no country was
                                            // given or the country text was too long.
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.Description = strCounty;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {
                                                // After an insert, the ID is read back by
                                                // description, so any existing row with the same
                                                // description is returned.
                                                intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty);

                                            }
                                        }


                                    }
                                    // When a county is given, the country and county text and IDs
                                    // are written together. An overlong county still has its text
                                    // stored, with ID 0.
                                    objAddress2.Country1 = strCountry;
                                    objAddress2.CountryID1 = intCountryIndex;
                                    objAddress2.County1 = strCounty;
                                    objAddress2.CountyID1 = intCountyIndex;
                                }
                                // City starts at 0 for the same reason as country and county.
                                intCityIndex = 0;
                                if (strCity.Trim() != "")
                                {
                                    if (strCity.Length > 30)
                                    {
                                        strLog = strLog + " Business city should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        // Cities are also matched by description alone, regardless
                                        // of the country or county resolved above.
                                        intCityIndex = RelateFunctions.GetID("City", "Description", strCity);
                                        if (!(intCityIndex > 0))
                                        {
                                            City objCounty = new City();
                                            objCounty.Connection = RelateVariables.Conn;
                                            // A new city is linked to the country and county IDs
                                            // resolved just above. Those are 0 when the values
                                            // were blank or too long.
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.CountyID = intCountyIndex;
                                            objCounty.Description = strCity;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");

                                            if (objCounty.InsertData())
                                            {

                                                intCityIndex = RelateFunctions.GetID("City", "Description", strCity);
                                            }
                                        }
                                    }
                                    // An overlong city keeps its text on the address, with CityID1
                                    // 0.
                                    objAddress2.City1 = strCity;
                                    objAddress2.CityID1 = intCityIndex;
                                }
                                if (strPostCode.Trim() != "")
                                {
                                    if (strPostCode.Length > 50)
                                    {
                                        strLog = strLog + " Business postal code should not exceed 50 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        objAddress2.PostCode1 = strPostCode;

                                    }
                                    // The business post code is stored even when it is over 50
                                    // characters. The branch above only adds the message.
                                    objAddress2.PostCode1 = strPostCode;
                                }

                                // The messages use the untrimmed lengths, while the stored lines
                                // were trimmed and cut. Example: a 60-character line is saved as
                                // its first 50 characters and still reported.
                                if (strAddress1.Length > 50)
                                {
                                    strLog = strLog + " Business address 1 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress2.Length > 50)
                                {
                                    strLog = strLog + " Business address 2 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress3.Length > 50)
                                {
                                    strLog = strLog + " Business address 3 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress4.Length > 50)
                                {
                                    strLog = strLog + " Business address 4 should not exceed 50 character " + "," + "\n";
                                }

                                // An identical existing address is reused instead of being
                                // inserted again. The check runs after every field has been set,
                                // so all of them take part in the match.
                                intAddrIndex1 = objAddress2.GetDuplicateAddressID();
                                // A positive result is an identical existing address, whose ID is
                                // used as it stands.
                                if (!(intAddrIndex1 > 0))
                                {
                                    if (objAddress2.InsertData())
                                    {
                                        // On success the new ID links the address. If the insert
                                        // fails, intAddrIndex1 stays 0.
                                        intAddrIndex1 = objAddress2.ID;

                                    }

                                }
                                #endregion
                                #region HOME ADDRESS
                                ///END ADDRESS 1 SECTION

                                arrHomeAddress.Clear();
                                // The home address follows the same steps as the business address,
                                // with a few differences in how country text and post code are
                                // stored.
                                Address objAddress3 = new Address();
                                objAddress3.Connection = RelateVariables.Conn;
                                objAddress3.InitializeFieldValue();
                                arrHomeAddress.Add(strAddress1_Home.Trim());
                                arrHomeAddress.Add(strAddress2_Home.Trim());
                                arrHomeAddress.Add(strAddress3_Home.Trim());
                                arrHomeAddress.Add(strAddress4_Home.Trim());
                                for (int i = 0; i < arrHomeAddress.Count; i++)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            objAddress3.Address11 = arrHomeAddress[i].ToString().Trim();
                                            if (objAddress3.Address11.Trim().Length > 50) objAddress3.Address11 = objAddress3.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            objAddress3.Address12 = arrHomeAddress[i].ToString().Trim();
                                            if (objAddress3.Address12.Trim().Length > 50) objAddress3.Address12 = objAddress3.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            objAddress3.Address13 = arrHomeAddress[i].ToString().Trim();
                                            if (objAddress3.Address13.Trim().Length > 50) objAddress3.Address13 = objAddress3.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            objAddress3.Address14 = arrHomeAddress[i].ToString().Trim();
                                            if (objAddress3.Address14.Trim().Length > 50) objAddress3.Address14 = objAddress3.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                objAddress3.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                // Country resets so that the business country ID does not carry
                                // over to the home address.
                                intCountryIndex = 0;
                                if (strCountry_Home.Trim() != "")
                                {
                                    if (strCountry_Home.Length > 30)
                                    {
                                        strLog = strLog + " Home country should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountryIndex = RelateFunctions.GetID("Country", "Description", strCountry_Home);
                                        if (!(intCountryIndex > 0))
                                        {

                                            StandardLookup objCountry1 = new StandardLookup();
                                            objCountry1.Connection = RelateVariables.Conn;
                                            objCountry1.TableName = "Country";
                                            objCountry1.FieldName = "Description";
                                            objCountry1.Item = strCountry_Home;
                                            objCountry1.InsertData();
                                            intCountryIndex = objCountry1.GetID();
                                            // The ID is set inside the insert branch and again
                                            // just below, so both branches end with the same
                                            // value.
                                            objAddress3.CountryID1 = intCountryIndex;
                                        }
                                        // Unlike the business address, the home country text is
                                        // stored here even when no county is given.
                                        objAddress3.Country1 = strCountry_Home;
                                        objAddress3.CountryID1 = intCountryIndex;
                                    }
                                }
                                intCountyIndex = 0;
                                if (strCounty_Home.Trim() != "")
                                {
                                    if (strCounty_Home.Length > 30)
                                    {
                                        strLog = strLog + " Home county should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty_Home);
                                        if (!(intCountyIndex > 0))
                                        {
                                            County objCounty = new County();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.Description = strCounty_Home;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {

                                                intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty_Home);
                                            }
                                        }

                                    }
                                    // When a county is given, the country text and ID are written
                                    // again with the county. After an overlong country, that text
                                    // is stored with ID 0.
                                    objAddress3.Country1 = strCountry_Home;
                                    objAddress3.CountryID1 = intCountryIndex;
                                    objAddress3.County1 = strCounty_Home;
                                    objAddress3.CountyID1 = intCountyIndex;
                                }
                                intCityIndex = 0;
                                if (strCity_Home.Trim() != "")
                                {
                                    if (strCity_Home.Length > 30)
                                    {
                                        strLog = strLog + " Home city should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCityIndex = RelateFunctions.GetID("City", "Description", strCity_Home);
                                        if (!(intCityIndex > 0))
                                        {
                                            City objCounty = new City();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.CountyID = intCountyIndex;
                                            objCounty.Description = strCity_Home;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {
                                                intCityIndex = RelateFunctions.GetID("City", "Description", strCity_Home);
                                            }
                                        }
                                    }
                                    objAddress3.City1 = strCity_Home;
                                    objAddress3.CityID1 = intCityIndex;
                                }

                                if (strPostCode_Home.Trim() != "")
                                {
                                    // A home post code over 50 characters is reported and not
                                    // stored. The business post code is stored in the same case.
                                    if (strPostCode_Home.Length > 50)
                                    {
                                        strLog = strLog + " Home postal code should not exceed 50 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        objAddress3.PostCode1 = strPostCode_Home;
                                    }
                                }
                                if (strAddress1_Home.Length > 50)
                                {
                                    strLog = strLog + " Home address 1 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress2_Home.Length > 50)
                                {
                                    strLog = strLog + " Home address 2 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress3_Home.Length > 50)
                                {
                                    strLog = strLog + " Home address 3 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress4_Home.Length > 50)
                                {
                                    strLog = strLog + " Home address 4 should not exceed 50 character " + "," + "\n";
                                }
                                // The duplicate check sees the complete home address, with every
                                // line, country, county, city and post code already set.
                                intAddrIndex2 = objAddress3.GetDuplicateAddressID();
                                if (!(intAddrIndex2 > 0))
                                {
                                    if (objAddress3.InsertData())
                                    {
                                        intAddrIndex2 = objAddress3.ID;
                                    }

                                }
                                #endregion
                                #region OTHER ADDRESS

                                // The other address repeats the home address steps, with one extra
                                // rule in the city step.
                                arrOtherAddress.Clear();
                                Address objAddress4 = new Address();
                                objAddress4.Connection = RelateVariables.Conn;
                                objAddress4.InitializeFieldValue();
                                arrOtherAddress.Add(strAddress1_Other1.Trim());
                                arrOtherAddress.Add(strAddress2_Other1.Trim());
                                arrOtherAddress.Add(strAddress3_Other1.Trim());
                                arrOtherAddress.Add(strAddress4_Other1.Trim());
                                for (int i = 0; i < arrOtherAddress.Count; i++)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            objAddress4.Address11 = arrOtherAddress[i].ToString().Trim();
                                            if (objAddress4.Address11.Trim().Length > 50) objAddress4.Address11 = objAddress4.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            objAddress4.Address12 = arrOtherAddress[i].ToString().Trim();
                                            if (objAddress4.Address12.Trim().Length > 50) objAddress4.Address12 = objAddress4.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            objAddress4.Address13 = arrOtherAddress[i].ToString().Trim();
                                            if (objAddress4.Address13.Trim().Length > 50) objAddress4.Address13 = objAddress4.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            objAddress4.Address14 = arrOtherAddress[i].ToString().Trim();
                                            if (objAddress4.Address14.Trim().Length > 50) objAddress4.Address14 = objAddress4.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                objAddress4.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                // Country resets so that neither the business nor the home country
                                // ID is reused for the other address.
                                intCountryIndex = 0;
                                if (strCountry_Other1.Trim() != "")
                                {
                                    if (strCountry_Other1.Length > 30)
                                    {
                                        strLog = strLog + " Other country should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountryIndex = RelateFunctions.GetID("Country", "Description", strCountry_Other1);
                                        if (!(intCountryIndex > 0))
                                        {

                                            StandardLookup objCountry1 = new StandardLookup();
                                            objCountry1.Connection = RelateVariables.Conn;
                                            objCountry1.TableName = "Country";
                                            objCountry1.FieldName = "Description";
                                            objCountry1.Item = strCountry_Other1;
                                            objCountry1.InsertData();
                                            intCountryIndex = objCountry1.GetID();
                                            objAddress4.CountryID1 = intCountryIndex;
                                        }
                                        // As for the home address, the country text is stored even
                                        // when no county follows.
                                        objAddress4.Country1 = strCountry_Other1;
                                        objAddress4.CountryID1 = intCountryIndex;
                                    }
                                }
                                intCountyIndex = 0;
                                if (strCounty_Other1.Trim() != "")
                                {
                                    if (strCounty_Other1.Length > 30)
                                    {
                                        strLog = strLog + " Other county should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty_Other1);
                                        if (!(intCountyIndex > 0))
                                        {
                                            County objCounty = new County();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.Description = strCounty_Other1;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {

                                                intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty_Other1);
                                            }
                                        }

                                    }
                                    objAddress4.Country1 = strCountry_Other1;
                                    objAddress4.CountryID1 = intCountryIndex;
                                    objAddress4.County1 = strCounty_Other1;
                                    // These county values can be replaced in the city step below
                                    // when the city already exists.
                                    objAddress4.CountyID1 = intCountyIndex;

                                }
                                intCityIndex = 0;
                                if (strCity_Other1.Trim() != "")
                                {
                                    if (strCity_Other1.Length > 30)
                                    {
                                        strLog = strLog + " Other city should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCityIndex = RelateFunctions.GetID("City", "Description", strCity_Other1);
                                        if (!(intCityIndex > 0))
                                        {
                                            City objCounty = new City();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.CountyID = intCountyIndex;
                                            objCounty.Description = strCity_Other1;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {
                                                intCityIndex = RelateFunctions.GetID("City", "Description", strCity_Other1);
                                            }
                                        }
                                        else
                                        {
                                            // For an existing "other" city, the county ID stored
                                            // on that city record replaces the county resolved
                                            // from the sheet.
                                            City objCounty = new City();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.ID = intCityIndex;
                                            objCounty.FetchData();
                                            objAddress4.CountyID1 = objCounty.CountyID;
                                        }
                                    }
                                    objAddress4.City1 = strCity_Other1;
                                    objAddress4.CityID1 = intCityIndex;
                                }

                                if (strPostCode_Other1.Trim() != "")
                                {
                                    // As for the home address, an overlong other post code is
                                    // reported and not stored.
                                    if (strPostCode_Other1.Length > 50)
                                    {
                                        strLog = strLog + " Other postal code should not exceed 50 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        objAddress4.PostCode1 = strPostCode_Other1;
                                    }

                                }
                                // The duplicate lookup runs before the length messages. The
                                // messages do not change the object, so this order does not affect
                                // the match.
                                intAddrIndex3 = objAddress4.GetDuplicateAddressID();
                                if (strAddress1_Other1.Length > 50)
                                {
                                    strLog = strLog + " Other Address 1 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress2_Other1.Length > 50)
                                {
                                    strLog = strLog + " Other Address 2 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress3_Other1.Length > 50)
                                {
                                    strLog = strLog + " Other Address 3 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress4_Other1.Length > 50)
                                {
                                    strLog = strLog + " Other Address 4 should not exceed 50 character " + "," + "\n";
                                }

                                // A new other address is inserted only when no identical one
                                // exists. Its ID, or 0 if the insert fails, goes into AddrID3.
                                if (!(intAddrIndex3 > 0))
                                {
                                    if (objAddress4.InsertData())
                                    {
                                        intAddrIndex3 = objAddress4.ID;
                                    }
                                }
                                #endregion
                                #region OBJECT SUPPLIER OBJECT PARAMETER INITIALIZE

                                // A blank code leaves Code at the value set by InitDatabaseFields.
                                if (strCode != "")
                                {
                                    // Codes are stored in upper case. A lowercase code in the
                                    // sheet matches the stored one later only if the Supplier
                                    // lookup ignores case.
                                    objsupplier.Code = strCode.Trim().ToUpper();
                                }
                                // Ref.No
                                if (strRefNo != "") { objsupplier.RefNo = strRefNo.Trim(); }
                                // When the home address has no ID, the business address goes into
                                // slot 1 unless the supplier already has slot 1 filled, in which
                                // case it goes into slot 2.
                                if (intAddrIndex2 == 0)
                                {
                                    if (objsupplier.AddrID1 > 0) objsupplier.AddrID2 = intAddrIndex1;
                                    else objsupplier.AddrID1 = intAddrIndex1;
                                }
                                else
                                {
                                    // With a home address, the business and home addresses go into
                                    // slots 1 and 2, in that order.
                                    objsupplier.AddrID1 = intAddrIndex1;
                                    objsupplier.AddrID2 = intAddrIndex2;
                                }
                                // The "other" address always takes slot 3, even when its ID is 0.
                                objsupplier.AddrID3 = intAddrIndex3;
                                // NameID is the ID found or created in the Name step, or 0 if
                                // neither succeeded.
                                objsupplier.NameID = intNameID;
                                // Each contact value is copied only when not blank. Overlong
                                // values are copied whole, since the length checks above only log.
                                if (strPhone1.Trim() != "")
                                    objsupplier.Phone1 = strPhone1.Trim();
                                if (strPhone2.Trim() != "")
                                    objsupplier.Phone2 = strPhone2.Trim();
                                if (strFax.Trim() != "")
                                    objsupplier.Fax = strFax.Trim();
                                if (strMobile1.Trim() != "")
                                    objsupplier.Mobile1 = strMobile1.Trim();
                                if (strMobile2.Trim() != "")
                                    objsupplier.Mobile2 = strMobile2.Trim();
                                if (strEmail1.Trim() != "")
                                    objsupplier.Email1 = strEmail1.Trim();
                                if (strEmail2.Trim() != "")
                                    objsupplier.Email2 = strEmail2.Trim();
                                if (strWeb.Trim() != "")
                                    objsupplier.Web = strWeb.Trim();
                                // TYPE
                                objsupplier.TypeID = intTypeID;

                                // A blank VAT rate leaves VATID, VATRate and VATCode at their
                                // initial values.
                                if (strDefaultVATRate.Trim() != "")
                                {
                                    intVATID = 0;
                                    // The VAT rate is matched as text against the Rate column, and
                                    // quotes are doubled so the value stays inside the SQL
                                    // literal. Example: "20" gives Where Rate='20'.
                                    intVATID = RelateFunctions.GetIntFieldValue("VATRate", "ID", "Where Rate='" + strDefaultVATRate.Replace("'", "''") + "'");
                                    // An unknown rate is logged with the text as typed. Example:
                                    // "17" gives " VAT rate, 17,".
                                    if (!(intVATID > 0))
                                    {
                                        strLog = strLog + " VAT rate, " + strDefaultVATRate + "," + "\n";                                       
                                    }
                                    else
                                    {
                                        objsupplier.VATID = intVATID;
                                        // The rate is read back from VATRate by ID, so the stored
                                        // value comes from the table rather than from the sheet
                                        // text.
                                        objsupplier.VATRate = RelateFunctions.GetDouble("VATRate", "Rate", objsupplier.VATID);
                                        objsupplier.VATCode = RelateFunctions.GetString("VATRate", "Code", intVATID);
                                    }
                                }

                                if (strCurrency.Trim() != "")
                                {
                                    intCurrencyID = 0;
                                    // A currency is tried first by code and then by description,
                                    // both uppercased. The row is logged only when neither lookup
                                    // finds a match.
                                    intCurrencyID = RelateFunctions.GetID("Currency", "Code", strCurrency.Trim().ToUpper());
                                    // The code lookup is tried first. When it succeeds, CurrencyID
                                    // is set straight away.
                                    if (!(intCurrencyID > 0))
                                    {
                                        intCurrencyID = RelateFunctions.GetID("Currency", "Description", strCurrency.Trim().ToUpper());
                                        if (!(intCurrencyID > 0))
                                        {
                                            strLog = strLog + " Currency  : " + strCurrency.Trim() + " ," + "\n";

                                        }
                                    }
                                    else
                                        objsupplier.CurrencyID = intCurrencyID;
                                }
                                // intNominalID is cleared so that a blank nominal code leaves
                                // NominalID unset on the supplier.
                                intNominalID = 0;
                                if (strDefaultNominalCode.Trim() != "")
                                {
                                    // Only nominal accounts of type Detail are accepted as a
                                    // default nominal code.
                                    intNominalID = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", " where AccType='Detail' and code='" + strDefaultNominalCode.Replace("'", "''") + "'");
                                    // Example: a code 5000 that exists with an AccType other than
                                    // Detail is not accepted and is logged as " Nominal code  :
                                    // 5000 ,".
                                    if (!(intNominalID > 0))
                                    {
                                        strLog = strLog + " Nominal code  : " + strDefaultNominalCode.Trim() + " ," + "\n";

                                    }
                                    else
                                    {
                                        // The nominal account is attached only after it has been
                                        // found as a Detail account.
                                        objsupplier.NominalID = intNominalID;


                                    }
                                }
                                // Convert.ToDateTime(null) returns DateTime.MinValue. That is the
                                // balance date passed on when the cell is blank or cannot be
                                // parsed.
                                dateBalanceDate = Convert.ToDateTime(null);
                                if (strBalanceDate != "")
                                {
                                    try
                                    {
                                        // The text is parsed with the current culture, so
                                        // "03/04/2020" is read as day/month or month/day depending
                                        // on the machine's settings.
                                        dateBalanceDate = Convert.ToDateTime(strBalanceDate);
                                    }
                                    catch (Exception ex)
                                    {
                                        // The parser's own message follows the word "Date" in the
                                        // log. dateBalanceDate keeps its earlier value.
                                        strLog = strLog + " Date " + ex.Message.ToString() + "\n";
                                    }
                                }
                                // The opening balance is posted to the default nominal when that
                                // code is valid. Otherwise it goes to the account with code 0001.
                                // intNominalID is overwritten here, and that value is the one
                                // passed to the invoice.
                                if (!(dr["Balance"] == DBNull.Value))
                                {
                                    // Any failure while converting the balance or looking up the
                                    // nominal account is caught here and logged, so the row
                                    // carries on to credit terms and saving.
                                    try
                                    {
                                        // The default nominal code is looked up again with the
                                        // same query as above. The result replaces the value set a
                                        // few steps earlier.
                                        intNominalID = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", " where AccType='Detail' and code='" + strDefaultNominalCode.Replace("'", "''") + "'");
                                        if (intNominalID > 0)
                                        {
                                            // The sign is dropped: a balance of -250 is posted as
                                            // 250.
                                            doubleBalance = Math.Abs(Convert.ToDouble(dr["Balance"].ToString().Trim()));
                                        }
                                        else
                                        {
                                            // If both the default nominal and 0001 are missing,
                                            // doubleBalance keeps the value read earlier from the
                                            // sheet, with its sign. The only outcome is a message
                                            // in the log.
                                            intNominalID = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", "where code='0001'");
                                            // The fallback account is found by code alone, without
                                            // the Detail account type filter used for the default
                                            // nominal.
                                            if (intNominalID > 0)
                                                doubleBalance = Math.Abs(Convert.ToDouble(dr["Balance"].ToString().Trim()));
                                            else
                                                strLog = strLog + " Nominal Analysis code 0001 is not setup to post balance" + "\n";
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        strLog = strLog + " balance " + ex.Message.ToString() + "\n";
                                    }
                                }

                                // Credit Terms
                                intCreditTermsID = 0;
                                // Credit terms are looked up only when given. A blank value leaves
                                // CreditTermsID at its initial value.
                                if (strCreditTerms.Trim() != "")
                                {
                                    // Credit terms are matched first on the Terms column and then
                                    // on Description.
                                    intCreditTermsID = RelateFunctions.GetID("CreditTerms", "Terms", strCreditTerms.Trim());

                                    if (!(intCreditTermsID > 0))
                                    {
                                        intCreditTermsID = RelateFunctions.GetID("CreditTerms", "Description", strCreditTerms.Trim());

                                    }
                                    // Reached with a value not above 0 only when both the Terms
                                    // and Description lookups have failed.
                                    if (!(intCreditTermsID > 0))
                                    {
                                        strLog = strLog + " Credit terms  : " + strCreditTerms.Trim() + " ," + "\n";

                                    }
                                    else
                                    {
                                        // Only a found credit terms ID is attached to the
                                        // supplier.
                                        objsupplier.CreditTermsID = intCreditTermsID;
                                    }
                                }
                                // Bank values are copied after trimming. A blank one keeps the
                                // initial value.
                                if (strBankName != "")
                                {
                                    objsupplier.BankName = strBankName.Trim();
                                }
                                if (strBranchName != "")
                                {
                                    objsupplier.BranchName = strBranchName.Trim();
                                }
                                if (strBankSortCode != "")
                                {
                                    objsupplier.BankSortCode = strBankSortCode.Trim();
                                }
                                if (strBankAccountNumber != "")
                                {
                                    objsupplier.BankAccountNumber = strBankAccountNumber.Trim();
                                }
                                if (strBIC != "")
                                {
                                    objsupplier.BIC = strBIC.Trim();
                                }
                                if (strIBAN != "")
                                {
                                    objsupplier.IBAN = strIBAN.Trim();
                                }
                                // FileAs takes strName as it stands after name parsing. With a
                                // title present, that is the name without the title.
                                objsupplier.FileAs = strName.Trim();;
                                // Status
                                if (strStatus != "")
                                {
                                    // Status is looked up by its description text. A blank STATUS
                                    // never reaches this lookup, and it has already added the
                                    // status message, because an empty string equals none of the
                                    // four accepted values.
                                    objsupplier.StatusID = RelateFunctions.GetID("SupplierStatus", "Description", strStatus);
                                    if (!(objsupplier.StatusID > 0))
                                    {
                                        // An unrecognised status falls back to Active. strStatus
                                        // changes with it, which matters for the Closed test
                                        // below.
                                        strStatus = "Active";
                                        objsupplier.StatusID = RelateFunctions.GetID("SupplierStatus", "Description", strStatus);
                                    }
                                }

                                #endregion
                                #region INSERT INTO SUPPLIER TABLE - CREATE SUPPLIER OPENING BALANCE
                                // Nothing is written to the Supplier table during the validation
                                // pass. Lookups, names and addresses above may already have been
                                // inserted.
                                if (boolInsert)
                                {
                                    // InsertData is the only write to Supplier on this path. If it
                                    // fails, no invoice is posted and intSupplierID stays 0 for
                                    // the contact step.
                                    if (objsupplier.InsertData())
                                    {
                                        // The new ID is the one the opening balance invoice and
                                        // the contact rows are attached to.
                                        intSupplierID = objsupplier.ID;
                                        // A Closed supplier is created without an opening balance
                                        // invoice.
                                        if (strStatus!="Closed")                                        
                                        InsertPurchaseInvoice(intSupplierID, doubleBalance, 0, intNominalID, dateBalanceDate);
                                    }
                                }
                            }
                            #endregion
                            #region UPDATED SUPPLIER - SUPPLIER ID EXIST

                            else
                            {
                                // The existing supplier is loaded first, so any field left blank
                                // in the sheet keeps its stored value instead of being cleared.
                                objsupplier.ID = intSupplierID;
                                // FetchData loads the stored supplier into the same object,
                                // replacing the values set by InitDatabaseFields.
                                objsupplier.FetchData();

                                // Update the Address 1
                                arrBusinessAddress.Clear();
                                // The business address to be edited is loaded into its own object,
                                // separate from the supplier.
                                Address objAddress1 = new Address();
                                objAddress1.Connection = RelateVariables.Conn;
                                // The business address being edited is the one currently linked as
                                // AddrID1. Its stored country, county and city IDs remain in force
                                // unless the sheet supplies new text.
                                objAddress1.ID = objsupplier.AddrID1;
                                // The business address is loaded from the supplier's stored
                                // AddrID1.
                                objAddress1.FetchData();
                                // These start as the stored IDs. They are replaced only when the
                                // sheet gives new country, county or city text.
                                intCountryIndex = objAddress1.CountryID1;
                                intCountyIndex = objAddress1.CountyID1;
                                intCityIndex = objAddress1.CityID1;
                                // Each line uses the sheet value when it is not blank and the
                                // stored line otherwise.
                                if (strAddress1.Trim() != "")
                                {
                                    arrBusinessAddress.Add(strAddress1.Trim());
                                }
                                else
                                {
                                    // A blank sheet line falls back to the stored line. The four
                                    // slots are therefore always filled, in order, from sheet or
                                    // database.
                                    strAddress1 = objAddress1.Address11;
                                    arrBusinessAddress.Add(strAddress1.Trim());
                                }
                                if (strAddress2.Trim() != "")
                                {
                                    arrBusinessAddress.Add(strAddress2.Trim());
                                }
                                else
                                {
                                    strAddress2 = objAddress1.Address12;
                                    arrBusinessAddress.Add(strAddress2.Trim());
                                }
                                if (strAddress3.Trim() != "")
                                {
                                    arrBusinessAddress.Add(strAddress3.Trim());
                                }
                                else
                                {
                                    strAddress3 = objAddress1.Address13;
                                    arrBusinessAddress.Add(strAddress3.Trim());
                                }
                                if (strAddress4.Trim() != "")
                                {
                                    arrBusinessAddress.Add(strAddress4.Trim());
                                }
                                else
                                {
                                    strAddress4 = objAddress1.Address14;
                                    arrBusinessAddress.Add(strAddress4.Trim());
                                }

                                // The same fixed mapping as on the insert path puts the four lines
                                // into Address11 to Address14, cut to 50 characters.
                                for (int i = 0; i < arrBusinessAddress.Count; i++)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            objAddress1.Address11 = arrBusinessAddress[i].ToString().Trim();
                                            if (objAddress1.Address11.Trim().Length > 50) objAddress1.Address11 = objAddress1.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            objAddress1.Address12 = arrBusinessAddress[i].ToString().Trim();
                                            if (objAddress1.Address12.Trim().Length > 50) objAddress1.Address12 = objAddress1.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            objAddress1.Address13 = arrBusinessAddress[i].ToString().Trim();
                                            if (objAddress1.Address13.Trim().Length > 50) objAddress1.Address13 = objAddress1.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            objAddress1.Address14 = arrBusinessAddress[i].ToString().Trim();
                                            if (objAddress1.Address14.Trim().Length > 50) objAddress1.Address14 = objAddress1.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                // The edited address is stamped with the SYSADM staff ID, as a new
                                // address would be.
                                objAddress1.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                // Unlike the insert path, an overlong country here keeps the
                                // stored CountryID rather than 0, because intCountryIndex was not
                                // cleared.
                                if (strCountry.Trim() != "")
                                {
                                    if (strCountry.Length > 30)
                                    {
                                        strLog = strLog + " Business country should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountryIndex = RelateFunctions.GetID("Country", "Description", strCountry);
                                        if (!(intCountryIndex > 0))
                                        {

                                            StandardLookup objCountry1 = new StandardLookup();
                                            objCountry1.Connection = RelateVariables.Conn;
                                            objCountry1.TableName = "Country";
                                            objCountry1.FieldName = "Description";
                                            objCountry1.Item = strCountry;
                                            objCountry1.InsertData();
                                            intCountryIndex = objCountry1.GetID();
                                            objAddress1.CountryID1 = intCountryIndex;
                                        }

                                    }
                                }
                                else
                                {
                                    // A blank country takes the stored text, which is assigned
                                    // back to the address below.
                                    strCountry = objAddress1.Country1;
                                }
                                if (strCounty.Trim() != "")
                                {
                                    if (strCounty.Length > 30)
                                    {
                                        strLog = strLog + " Business county should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty);
                                        if (!(intCountyIndex > 0))
                                        {
                                            County objCounty = new County();
                                            objCounty.Connection = RelateVariables.Conn;
                                            // A new county takes the country ID now in force: the
                                            // sheet's country, or the stored one when none was
                                            // given.
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.Description = strCounty;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {
                                                intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty);

                                            }
                                        }

                                    }
                                    objAddress1.County1 = strCounty;
                                    objAddress1.CountyID1 = intCountyIndex;
                                    objAddress1.CountryID1 = intCountryIndex;
                                }
                                else
                                {
                                    // A blank county takes the stored text, with the stored county
                                    // ID read when the address was fetched.
                                    strCounty = objAddress1.County1;
                                }
                                // When the sheet gives no country or county, the stored text is
                                // reassigned along with the IDs read when the address was fetched.
                                objAddress1.Country1 = strCountry;
                                // Text and IDs are written whether they came from the sheet or
                                // from the stored address.
                                objAddress1.CountryID1 = intCountryIndex;
                                objAddress1.County1 = strCounty;
                                objAddress1.CountyID1 = intCountyIndex;
                                if (strCity.Trim() != "")
                                {
                                    if (strCity.Length > 30)
                                    {
                                        strLog = strLog + " Business city should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCityIndex = RelateFunctions.GetID("City", "Description", strCity);
                                        if (!(intCityIndex > 0))
                                        {
                                            City objCounty = new City();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.CountryID = intCountryIndex;
                                            // A new city is linked to the country and county in
                                            // force at this point.
                                            objCounty.CountyID = intCountyIndex;
                                            objCounty.Description = strCity;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {

                                                intCityIndex = RelateFunctions.GetID("City", "Description", strCity);

                                            }
                                        }

                                    }
                                    objAddress1.City1 = strCity;
                                    objAddress1.CityID1 = intCityIndex;
                                }
                                else
                                {
                                    // A blank city takes the stored text, together with the stored
                                    // city ID.
                                    strCity = objAddress1.City1;
                                }
                                objAddress1.City1 = strCity;
                                objAddress1.CityID1 = intCityIndex;
                                if (strPostCode.Trim() != "")
                                {
                                    if (strPostCode.Length > 50)
                                    {
                                        strLog = strLog + " Business postal code should not exceed 50 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        objAddress1.PostCode1 = strPostCode;
                                    }
                                }
                                else
                                {
                                    strPostCode = objAddress1.PostCode1;
                                }
                                // Whatever the branch above did, the final post code is
                                // strPostCode, so an overlong business post code is stored whole
                                // here too.
                                objAddress1.PostCode1 = strPostCode;
                                if (strAddress1.Length > 50)
                                {
                                    strLog = strLog + " Business address 1 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress2.Length > 50)
                                {
                                    strLog = strLog + " Business address 2 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress3.Length > 50)
                                {
                                    strLog = strLog + " Business address 3 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress4.Length > 50)
                                {
                                    strLog = strLog + " Business address 4 should not exceed 50 character " + "," + "\n";
                                }


                                // The edited address is matched against existing rows. If an
                                // identical address already exists, its ID is used, and the
                                // address is not changed in place.
                                intAddrIndex1 = objAddress1.GetDuplicateAddressID();
                                if (!(intAddrIndex1 > 0))
                                {
                                    // When no identical address exists, the edited values are
                                    // written with InsertData, and the resulting ID becomes the
                                    // supplier's link.
                                    if (objAddress1.InsertData())
                                    {
                                        intAddrIndex1 = objAddress1.ID;
                                    }
                                }
                                else
                                {
                                    // The same duplicate lookup is repeated and returns the ID
                                    // just found.
                                    intAddrIndex1 = objAddress1.GetDuplicateAddressID();
                                }


                                Address objAddress2 = new Address();
                                objAddress2.Connection = RelateVariables.Conn;
                                // The home address is loaded from AddrID2. If that is 0, the fetch
                                // is for ID 0, so the other fields keep whatever FetchData leaves
                                // on the object.
                                objAddress2.ID = objsupplier.AddrID2;
                                // The home address is loaded so that its stored lines can fill any
                                // blank sheet lines.
                                objAddress2.FetchData();
                                // The stored home IDs stay in force unless the sheet supplies new
                                // text.
                                intCountryIndex = objAddress2.CountryID1;
                                intCountyIndex = objAddress2.CountyID1;
                                intCityIndex = objAddress2.CityID1;
                                // arrHomeAddress was emptied at the start of the row, and nothing
                                // else in this branch adds to it, so it ends with exactly four
                                // lines.
                                if (strAddress1_Home.Trim() != "")
                                {
                                    arrHomeAddress.Add(strAddress1_Home.Trim());
                                }
                                else
                                {
                                    strAddress1_Home = objAddress2.Address11;
                                    arrHomeAddress.Add(strAddress1_Home.Trim());
                                }
                                if (strAddress2_Home.Trim() != "")
                                {
                                    arrHomeAddress.Add(strAddress2_Home.Trim());
                                }
                                else
                                {
                                    strAddress2_Home = objAddress2.Address12;
                                    arrHomeAddress.Add(strAddress2_Home.Trim());
                                }
                                if (strAddress3_Home.Trim() != "")
                                {
                                    arrHomeAddress.Add(strAddress3_Home.Trim());
                                }
                                else
                                {
                                    strAddress3_Home = objAddress2.Address13;
                                    arrHomeAddress.Add(strAddress3_Home.Trim());
                                }
                                if (strAddress4_Home.Trim() != "")
                                {
                                    arrHomeAddress.Add(strAddress4_Home.Trim());
                                }
                                else
                                {
                                    strAddress4_Home = objAddress2.Address14;
                                    arrHomeAddress.Add(strAddress4_Home.Trim());
                                }

                                for (int i = 0; i < arrHomeAddress.Count; i++)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            objAddress2.Address11 = arrHomeAddress[i].ToString().Trim();
                                            if (objAddress2.Address11.Trim().Length > 50) objAddress2.Address11 = objAddress2.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            objAddress2.Address12 = arrHomeAddress[i].ToString().Trim();
                                            if (objAddress2.Address12.Trim().Length > 50) objAddress2.Address12 = objAddress2.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            objAddress2.Address13 = arrHomeAddress[i].ToString().Trim();
                                            if (objAddress2.Address13.Trim().Length > 50) objAddress2.Address13 = objAddress2.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            objAddress2.Address14 = arrHomeAddress[i].ToString().Trim();
                                            if (objAddress2.Address14.Trim().Length > 50) objAddress2.Address14 = objAddress2.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                objAddress2.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                // The home country follows the same rules as the business country
                                // on this path, keeping the stored ID when the text is too long.
                                if (strCountry_Home.Trim() != "")
                                {
                                    if (strCountry_Home.Length > 30)
                                    {
                                        strLog = strLog + " Home country should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountryIndex = RelateFunctions.GetID("Country", "Description", strCountry_Home);
                                        if (!(intCountryIndex > 0))
                                        {

                                            StandardLookup objCountry1 = new StandardLookup();
                                            objCountry1.Connection = RelateVariables.Conn;
                                            objCountry1.TableName = "Country";
                                            objCountry1.FieldName = "Description";
                                            objCountry1.Item = strCountry_Home;
                                            objCountry1.InsertData();
                                            intCountryIndex = objCountry1.GetID();
                                            objAddress2.CountryID1 = intCountryIndex;
                                        }
                                    }
                                }
                                else
                                {
                                    // A blank home country takes the stored text, which is
                                    // assigned back below.
                                    strCountry_Home = objAddress2.Country1;
                                }
                                if (strCounty_Home.Trim() != "")
                                {
                                    if (strCounty_Home.Length > 30)
                                    {
                                        strLog = strLog + " Home county should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty_Home);
                                        if (!(intCountyIndex > 0))
                                        {
                                            County objCounty = new County();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.Description = strCounty_Home;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {

                                                intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty_Home);
                                            }
                                        }

                                    }
                                    // When a county is given, its text, its ID and the country ID
                                    // in force are written together.
                                    objAddress2.County1 = strCounty_Home;
                                    objAddress2.CountyID1 = intCountyIndex;
                                    objAddress2.CountryID1 = intCountryIndex;
                                }
                                else
                                {
                                    strCounty_Home = objAddress2.County1;
                                }
                                // These four assignments run on every row, so sheet values and
                                // stored values end up on the address alike.
                                objAddress2.Country1 = strCountry_Home;
                                objAddress2.CountryID1 = intCountryIndex;
                                objAddress2.County1 = strCounty_Home;
                                objAddress2.CountyID1 = intCountyIndex;
                                if (strCity_Home.Trim() != "")
                                {
                                    if (strCity_Home.Length > 30)
                                    {
                                        strLog = strLog + " Home city should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        // A home city is matched by description only, and a new
                                        // one is linked to the country and county in force.
                                        intCityIndex = RelateFunctions.GetID("City", "Description", strCity_Home);
                                        if (!(intCityIndex > 0))
                                        {
                                            City objCounty = new City();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.CountyID = intCountyIndex;
                                            objCounty.Description = strCity_Home;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {

                                                intCityIndex = RelateFunctions.GetID("City", "Description", strCity_Home);
                                            }
                                        }
                                    }
                                    objAddress2.City1 = strCity_Home;
                                    objAddress2.CityID1 = intCityIndex;
                                }
                                else
                                {
                                    // A blank home city takes the stored text and keeps the stored
                                    // city ID.
                                    strCity_Home = objAddress2.City1;
                                }
                                objAddress2.City1 = strCity_Home;
                                objAddress2.CityID1 = intCityIndex;

                                // The home post code is not reassigned after this block, so an
                                // overlong value leaves the stored post code in place.
                                if (strPostCode_Home.Trim() != "")
                                {
                                    if (strPostCode_Home.Length > 50)
                                    {
                                        strLog = strLog + " Home postal code should not exceed 50 character " + "," + "\n";
                                    }
                                    else
                                    {

                                        objAddress2.PostCode1 = strPostCode_Home;
                                    }

                                }
                                else
                                {
                                    // A blank home post code takes the stored text, and the object
                                    // keeps its fetched value.
                                    strPostCode_Home = objAddress2.PostCode1;
                                }
                                if (strAddress1_Home.Length > 50)
                                {
                                    strLog = strLog + " Home address 1 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress2_Home.Length > 50)
                                {
                                    strLog = strLog + " Home address 2 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress3_Home.Length > 50)
                                {
                                    strLog = strLog + " Home address 3 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress4_Home.Length > 50)
                                {
                                    strLog = strLog + " Home address 4 should not exceed 50 character " + "," + "\n";
                                }


                                // The edited home address is matched against existing addresses,
                                // in the same way as the business address.
                                intAddrIndex2 = objAddress2.GetDuplicateAddressID();
                                if (!(intAddrIndex2 > 0))
                                {
                                    if (objAddress2.InsertData())
                                    {
                                        intAddrIndex2 = objAddress2.ID;
                                    }
                                }
                                else
                                {
                                    // The repeated lookup returns the same existing ID found just
                                    // above.
                                    intAddrIndex2 = objAddress2.GetDuplicateAddressID();
                                }

                                // The other address is loaded from AddrID3 and edited the same way
                                // as the home address.
                                Address objAddress3 = new Address();
                                objAddress3.Connection = RelateVariables.Conn;
                                objAddress3.ID = objsupplier.AddrID3;
                                objAddress3.FetchData();
                                // The stored other-address IDs stay in force unless the sheet
                                // supplies new text.
                                intCountryIndex = objAddress3.CountryID1;
                                intCountyIndex = objAddress3.CountyID1;
                                intCityIndex = objAddress3.CityID1;
                                // Each Other1 line falls back to the stored line when the sheet
                                // cell is blank.
                                if (strAddress1_Other1.Trim() != "")
                                {
                                    arrOtherAddress.Add(strAddress1_Other1.Trim());
                                }
                                else
                                {
                                    strAddress1_Other1 = objAddress3.Address11;
                                    arrOtherAddress.Add(strAddress1_Other1.Trim());
                                }
                                if (strAddress2_Other1.Trim() != "")
                                {
                                    arrOtherAddress.Add(strAddress2_Other1.Trim());
                                }
                                else
                                {
                                    strAddress2_Other1 = objAddress3.Address12;
                                    arrOtherAddress.Add(strAddress2_Other1.Trim());
                                }
                                if (strAddress3_Other1.Trim() != "")
                                {
                                    arrOtherAddress.Add(strAddress3_Other1.Trim());
                                }
                                else
                                {
                                    strAddress3_Other1 = objAddress3.Address13;
                                    arrOtherAddress.Add(strAddress3_Other1.Trim());
                                }
                                if (strAddress4_Other1.Trim() != "")
                                {
                                    arrOtherAddress.Add(strAddress4_Other1.Trim());
                                }
                                else
                                {
                                    strAddress4_Other1 = objAddress3.Address14;
                                    arrOtherAddress.Add(strAddress4_Other1.Trim());
                                }

                                for (int i = 0; i < arrOtherAddress.Count; i++)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            objAddress3.Address11 = arrOtherAddress[i].ToString().Trim();
                                            if (objAddress3.Address11.Trim().Length > 50) objAddress3.Address11 = objAddress3.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            objAddress3.Address12 = arrOtherAddress[i].ToString().Trim();
                                            if (objAddress3.Address12.Trim().Length > 50) objAddress3.Address12 = objAddress3.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            objAddress3.Address13 = arrOtherAddress[i].ToString().Trim();
                                            if (objAddress3.Address13.Trim().Length > 50) objAddress3.Address13 = objAddress3.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            objAddress3.Address14 = arrOtherAddress[i].ToString().Trim();
                                            if (objAddress3.Address14.Trim().Length > 50) objAddress3.Address14 = objAddress3.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                objAddress3.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                // An overlong other country keeps the stored country ID, as on the
                                // rest of this path.
                                if (strCountry_Other1.Trim() != "")
                                {
                                    if (strCountry_Other1.Length > 30)
                                    {
                                        strLog = strLog + " Other country should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountryIndex = RelateFunctions.GetID("Country", "Description", strCountry_Other1);
                                        if (!(intCountryIndex > 0))
                                        {

                                            StandardLookup objCountry1 = new StandardLookup();
                                            objCountry1.Connection = RelateVariables.Conn;
                                            objCountry1.TableName = "Country";
                                            objCountry1.FieldName = "Description";
                                            objCountry1.Item = strCountry_Other1;
                                            objCountry1.InsertData();
                                            intCountryIndex = objCountry1.GetID();
                                            objAddress3.CountryID1 = intCountryIndex;
                                        }
                                    }
                                }
                                else
                                {
                                    strCountry_Other1 = objAddress3.Country1;
                                }
                                if (strCounty_Other1.Trim() != "")
                                {
                                    if (strCounty_Other1.Length > 30)
                                    {
                                        strLog = strLog + " Other county should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty_Other1);
                                        if (!(intCountyIndex > 0))
                                        {
                                            County objCounty = new County();
                                            objCounty.Connection = RelateVariables.Conn;
                                            // A new county takes the country ID in force, from the
                                            // sheet or from the stored address.
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.Description = strCounty_Other1;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {

                                                intCountyIndex = RelateFunctions.GetID("County", "Description", strCounty_Other1);
                                            }
                                        }

                                    }
                                    // The other county's text and ID are set here and written
                                    // again just below.
                                    objAddress3.County1 = strCounty_Other1;
                                    objAddress3.CountyID1 = intCountyIndex;

                                }
                                else
                                {
                                    strCounty_Other1 = objAddress3.County1;
                                }
                                objAddress3.Country1 = strCountry_Other1;
                                objAddress3.CountryID1 = intCountryIndex;
                                objAddress3.County1 = strCounty_Other1;
                                // CountyID1 is set before the city step. For an existing city,
                                // that city's stored county replaces it.
                                objAddress3.CountyID1 = intCountyIndex;
                                if (strCity_Other1.Trim() != "")
                                {
                                    if (strCity_Other1.Length > 30)
                                    {
                                        strLog = strLog + " Other city should not exceed 30 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        intCityIndex = RelateFunctions.GetID("City", "Description", strCity_Other1);
                                        if (!(intCityIndex > 0))
                                        {
                                            City objCounty = new City();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.CountryID = intCountryIndex;
                                            objCounty.CountyID = intCountyIndex;
                                            objCounty.Description = strCity_Other1;
                                            objCounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (objCounty.InsertData())
                                            {
                                                intCityIndex = RelateFunctions.GetID("City", "Description", strCity_Other1);
                                            }
                                        }
                                        else
                                        {
                                            // As on the insert path, an existing city's stored
                                            // county is used in place of the county from the
                                            // sheet.
                                            City objCounty = new City();
                                            objCounty.Connection = RelateVariables.Conn;
                                            objCounty.ID = intCityIndex;
                                            objCounty.FetchData();
                                            objAddress3.CountyID1 = objCounty.CountyID;
                                        }

                                    }
                                    objAddress3.City1 = strCity_Other1;
                                    objAddress3.CityID1 = intCityIndex;
                                }
                                else
                                {
                                    strCity_Other1 = objAddress3.City1;
                                }
                                // CountyID1 is not reassigned here, so the county taken from an
                                // existing city stays on the address.
                                objAddress3.City1 = strCity_Other1;
                                objAddress3.CityID1 = intCityIndex;

                                if (strPostCode_Other1.Trim() != "")
                                {
                                    if (strPostCode_Other1.Length > 50)
                                    {
                                        strLog = strLog + " Other postal code should not exceed 50 character " + "," + "\n";
                                    }
                                    else
                                    {
                                        objAddress3.PostCode1 = strPostCode_Other1;
                                    }
                                }
                                else
                                {
                                    strPostCode_Other1 = objAddress3.PostCode1;
                                }
                                // The other post code is reassigned from strPostCode_Other1, so an
                                // overlong value is stored whole on this path.
                                objAddress3.PostCode1 = strPostCode_Other1;
                                intAddrIndex3 = objAddress3.GetDuplicateAddressID();
                                if (strAddress1_Other1.Length > 50)
                                {
                                    strLog = strLog + " Other Address 1 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress2_Other1.Length > 50)
                                {
                                    strLog = strLog + " Other Address 2 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress3_Other1.Length > 50)
                                {
                                    strLog = strLog + " Other Address 3 should not exceed 50 character " + "," + "\n";
                                }
                                if (strAddress4_Other1.Length > 50)
                                {
                                    strLog = strLog + " Other Address 4 should not exceed 50 character " + "," + "\n";
                                }

                                if (!(intAddrIndex3 > 0))
                                {
                                    if (objAddress3.InsertData())
                                    {
                                        intAddrIndex3 = objAddress3.ID;
                                    }
                                }
                                else
                                {
                                    // The repeated lookup returns the same existing ID found
                                    // above.
                                    intAddrIndex3 = objAddress3.GetDuplicateAddressID();
                                }


                                // The same field rules as the insert path apply here. A blank cell
                                // leaves the stored supplier value untouched.
                                if (strRefNo != "") { objsupplier.RefNo = strRefNo.Trim(); }
                                // The slot rule is the same as for a new supplier. AddrID1 here is
                                // the value loaded by FetchData.
                                if (intAddrIndex2 == 0)
                                {
                                    if (objsupplier.AddrID1 > 0) objsupplier.AddrID2 = intAddrIndex1;
                                    else objsupplier.AddrID1 = intAddrIndex1;
                                }
                                else
                                {
                                    objsupplier.AddrID1 = intAddrIndex1;
                                    objsupplier.AddrID2 = intAddrIndex2;
                                }
                                // The other address always replaces the stored AddrID3, even when
                                // it is 0.
                                objsupplier.AddrID3 = intAddrIndex3;

                                if (strPhone1.Trim() != "")
                                {
                                    objsupplier.Phone1 = strPhone1.Trim();
                                }
                                if (strPhone2.Trim() != "")
                                {
                                    objsupplier.Phone2 = strPhone2.Trim();
                                }
                                if (strFax.Trim() != "")
                                {
                                    objsupplier.Fax = strFax.Trim();
                                }
                                if (strMobile1.Trim() != "")
                                {
                                    objsupplier.Mobile1 = strMobile1.Trim();
                                }
                                if (strMobile2.Trim() != "")
                                {
                                    objsupplier.Mobile2 = strMobile2.Trim();
                                }
                                if (strEmail1.Trim() != "")
                                {
                                    objsupplier.Email1 = strEmail1.Trim();
                                }
                                if (strEmail2.Trim() != "")
                                {
                                    objsupplier.Email2 = strEmail2.Trim();
                                }
                                if (strWeb.Trim() != "")
                                {
                                    objsupplier.Web = strWeb.Trim();
                                }
                                // In the update path the type is looked up but never created, so
                                // an unknown type sets TypeID to 0.
                                if (strType.Trim() != "")
                                {

                                    // Type
                                    intTypeID = RelateFunctions.GetID("SupplierType", "Description", strType.Trim());
                                    objsupplier.TypeID = intTypeID;
                                }
                                if (strDefaultVATRate.Trim() != "")
                                {
                                    intVATID = 0;
                                    // The same VAT match as for a new supplier. An unknown rate
                                    // leaves the stored VAT values in place.
                                    intVATID = RelateFunctions.GetIntFieldValue("VATRate", "ID", "Where Rate='" + strDefaultVATRate.Replace("'", "''") + "'");
                                    if (!(intVATID > 0))
                                    {
                                        strLog = strLog + " VAT rate, " + strDefaultVATRate + "," + "\n";                                       
                                    }
                                    else
                                    {
                                        objsupplier.VATID = intVATID;
                                        objsupplier.VATRate = RelateFunctions.GetDouble("VATRate", "Rate", objsupplier.VATID);
                                        objsupplier.VATCode = RelateFunctions.GetString("VATRate", "Code", intVATID);
                                    }
                                }

                                // The currency lookup follows the insert path. A currency that is
                                // not found leaves the stored CurrencyID unchanged.
                                if (strCurrency.Trim() != "")
                                {
                                    intCurrencyID = 0;
                                    intCurrencyID = RelateFunctions.GetID("Currency", "Code", strCurrency.Trim().ToUpper());
                                    if (!(intCurrencyID > 0))
                                    {
                                        intCurrencyID = RelateFunctions.GetID("Currency", "Description", strCurrency.Trim().ToUpper());
                                        if (!(intCurrencyID > 0))
                                        {
                                            strLog = strLog + " Currency  : " + strCurrency.Trim() + " ," + "\n";

                                        }
                                    }
                                    else
                                        objsupplier.CurrencyID = intCurrencyID;
                                }
                                // The nominal lookup follows the insert path. A blank code leaves
                                // the stored NominalID unchanged.
                                intNominalID = 0;
                                if (strDefaultNominalCode.Trim() != "")
                                {
                                    intNominalID = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", " where AccType='Detail' and code='" + strDefaultNominalCode.Replace("'", "''") + "'");

                                    if (!(intNominalID > 0))
                                    {
                                        strLog = strLog + " Nominal code  : " + strDefaultNominalCode.Trim() + " ," + "\n";

                                    }
                                    else
                                    {
                                        objsupplier.NominalID = intNominalID;
                                    }
                                }
                                // Balance date handling matches the insert path. A blank cell
                                // gives DateTime.MinValue for the invoice.
                                dateBalanceDate = Convert.ToDateTime(null);
                                if (strBalanceDate != "")
                                {
                                    try
                                    {
                                        dateBalanceDate = Convert.ToDateTime(strBalanceDate);
                                    }
                                    catch (Exception ex)
                                    {
                                        strLog = strLog + " Date " + ex.Message.ToString() + "\n";
                                    }
                                }

                                // The opening balance is resolved exactly as for a new supplier,
                                // including the fallback to account 0001.
                                if (!(dr["Balance"] == DBNull.Value))
                                {
                                    try
                                    {
                                        intNominalID = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", " where AccType='Detail' and code='" + strDefaultNominalCode.Replace("'", "''") + "'");
                                        if (intNominalID > 0)
                                        {
                                            doubleBalance = Math.Abs(Convert.ToDouble(dr["Balance"].ToString().Trim()));
                                        }
                                        else
                                        {
                                            intNominalID = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", "where code='0001'");
                                            if (intNominalID > 0)
                                                doubleBalance = Math.Abs(Convert.ToDouble(dr["Balance"].ToString().Trim()));
                                            else
                                                strLog = strLog + " Nominal Analysis code 0001 is not setup to post balance" + "\n";
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        strLog = strLog + " balance " + ex.Message.ToString() + "\n";
                                    }
                                }

                                // Credit Terms
                                if (strCreditTerms.Trim() != "")
                                {
                                    // Credit terms are matched on Terms, then on Description. Only
                                    // a found ID replaces the stored one.
                                    intCreditTermsID = 0;
                                    intCreditTermsID = RelateFunctions.GetID("CreditTerms", "Terms", strCreditTerms.Trim());

                                    if (!(intCreditTermsID > 0))
                                    {
                                        intCreditTermsID = RelateFunctions.GetID("CreditTerms", "Description", strCreditTerms.Trim());

                                    }
                                    if (!(intCreditTermsID > 0))
                                    {
                                        strLog = strLog + " Credit terms  : " + strCreditTerms.Trim() + " ," + "\n";

                                    }
                                    else
                                    {
                                        objsupplier.CreditTermsID = intCreditTermsID;
                                    }
                                }
                                // Bank values replace the stored ones only when the sheet cell is
                                // not blank.
                                if (strBankName != "")
                                {
                                    objsupplier.BankName = strBankName.Trim();
                                }
                                if (strBranchName != "")
                                {
                                    objsupplier.BranchName = strBranchName.Trim();
                                }
                                if (strBankSortCode != "")
                                {
                                    objsupplier.BankSortCode = strBankSortCode.Trim();
                                }
                                if (strBankAccountNumber != "")
                                {
                                    objsupplier.BankAccountNumber = strBankAccountNumber.Trim();
                                }
                                if (strBIC != "")
                                {
                                    objsupplier.BIC = strBIC.Trim();
                                }
                                if (strIBAN != "")
                                {
                                    objsupplier.IBAN = strIBAN.Trim();
                                }
                                // Status
                                if (strStatus != "")
                                {
                                    // Unlike the insert path, there is no fallback to Active here.
                                    // An unknown status is stored as the ID the lookup returns.
                                    objsupplier.StatusID = RelateFunctions.GetID("SupplierStatus", "Description", strStatus);
                                }
                                
                                // In the validation pass the fetched supplier is changed only in
                                // memory and never saved.
                                if (boolInsert)
                                {
                                    // UpdateData writes the merged stored and sheet values back to
                                    // the existing supplier.
                                    if (objsupplier.UpdateData())
                                    {
                                        // The ID does not change on an update. It is reassigned
                                        // from the object before the invoice and the contacts use
                                        // it.
                                        intSupplierID = objsupplier.ID;
                                        // Each import-pass run over an existing supplier posts
                                        // another opening balance invoice, unless the status is
                                        // Closed.
                                        if (strStatus!="Closed")
                                        InsertPurchaseInvoice(intSupplierID, doubleBalance, 0, intNominalID, dateBalanceDate);
                                    }

                                }
                            }
                            #endregion
                            #endregion
                            #endregion
                        }
                        #region CONTACT - INSERT INTO CONTACT SUPPLIER

                        ///CONTACT CODING

                        foreach (DataRow dR1 in dC1.Rows)
                        {
                            // Rows whose contact column is blank or DBNull are skipped, because
                            // Convert.ToString gives an empty string for both.
                            if (Convert.ToString(dR1["ContactName"]) != "")
                            {

                                // This lookup runs before the length checks, so an overlong
                                // contact name is still looked up, and in the import pass still
                                // saved.
                                intContactNameID = GetIbyName("Name", "Name", Convert.ToString(dR1["ContactName"]).Trim());
                                // Lengths are measured on the untrimmed cell text copied into dC1.
                                if (Convert.ToString(dR1["ContactName"]).Length > 100)
                                {
                                    // Example: an overlong first contact gives " Contact name1
                                    // should not exceed 100 character " followed by the name,
                                    // since the number follows the word with no space.
                                    strLog = strLog + " Contact name" + Convert.ToInt32(dR1["ContactIndex"]) + " should not exceed 100 character " + Convert.ToString(dR1["ContactName"]).Trim() + "\n";
                                }
                                // Contact positions are limited to 60 characters. An overlong
                                // position is only reported.
                                if (Convert.ToString(dR1["ContactPosition"]).Length > 60)
                                {
                                    strLog = strLog + " Contact position " + Convert.ToInt32(dR1["ContactIndex"]) + " should not exceed 60 character " + Convert.ToString(dR1["ContactPosition"]) + "\n";
                                }
                                // Contact emails share the 2048-character limit of the supplier
                                // email fields.
                                if (Convert.ToString(dR1["ContactEmail"]).Length > 2048)
                                {
                                    strLog = strLog + " Contact email " + Convert.ToInt32(dR1["ContactIndex"]) + " should not exceed 2048 character" + Convert.ToString(dR1["ContactEmail"]) + "\n";
                                }
                                // Contacts are written only in the import pass. In the validation
                                // pass this step only adds messages.
                                if (boolInsert)
                                {
                                    // Contacts are matched by supplier ID and the ID of the Name
                                    // row with the contact's name. A contact with the same name is
                                    // updated, and a new one is inserted.
                                    if (!(IsSupContactExists(intSupplierID, intContactNameID) > 0))
                                    {
                                        // The name, email and position are passed as read from the
                                        // sheet, untrimmed, along with the contact number and the
                                        // literal "supplier".
                                        InsertContactSuppliers(intSupplierID, Convert.ToString(dR1["ContactName"]), Convert.ToString(dR1["ContactEmail"]), Convert.ToString(dR1["ContactPosition"]), Convert.ToInt32(dR1["ContactIndex"]), "supplier");
                                    }
                                    else
                                    {
                                        // The update passes the matched Name ID, so the existing
                                        // contact row for this supplier and name can be found.
                                        UpdateContactSuppliers(intSupplierID, intContactNameID, Convert.ToString(dR1["ContactName"]), Convert.ToString(dR1["ContactEmail"]), Convert.ToString(dR1["ContactPosition"]), Convert.ToInt32(dR1["ContactIndex"]));
                                    }
                                }
                            }
                        }

                        #endregion
                    }
                    #endregion
                    // The line number counts data rows from 1 and does not include the header.
                    // Example: the first data row is "Line No: 1".
                    intLineNumber = dtbl.Rows.IndexOf(dr) + 1;
                    // Messages go to the log only in the validation pass. In the import pass
                    // strLog is built and then discarded.
                    if (!boolInsert)
                    {
                        // Only rows that produced at least one message appear in the log. A row
                        // that passes every check adds nothing.
                        if (strLog.Length > 0)
                        {
                            // strNewLogFile is a form member and is never reset here. Text from
                            // earlier calls stays in front of this call's lines.
                            strNewLogFile = strNewLogFile + " Line No: " + intLineNumber + " Supplier -" + strCode + " :" + strName + ":-Following field either blank or invalid data " + "\n" + strLog + "\n" + "\n";
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception that is not caught lower down ends the loop. Rows already
                // processed keep their database changes, and the remaining rows are not read.
                MessageBox.Show("Invalid excel" + ex.Message.ToString());
            }
            // The result is always true, whatever rows failed, so callers cannot use it to detect
            // errors.
            return true;
        }
    }
}
