/*
 * Imports client rows from a DataTable into the database through InsertClient, which runs in one
 * of two modes. With boolInsert false it reads, checks and looks up every row and writes
 * line-numbered errors to strNewLogFile and strOtherLogfile. With boolInsert true the inserts and
 * updates gated on that flag also run. Each row is matched to an existing client by code, by
 * generated code, or by name plus business address; a row that matches nothing becomes a new
 * client with addresses, a Name record and, under rbtn_Client, a default job with opening
 * balances. Contacts, directors and other-info data follow and are keyed on intInsertCode.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using VelroZo;
using NorbeLor;
using DataTable = System.Data.DataTable;
using Size = System.Drawing.Size;
using ExcelDataReader;

namespace WelreTor
{
    public partial class frmExcelImport : Form
    {
        /// <summary>
        /// Walks every row of dtbl once and reaches the final return true in every case, including
        /// when the outer handler has caught an exception. The result therefore says nothing about
        /// success; problems are reported through strNewLogFile, strOtherLogfile and message boxes.
        /// With boolInsert false the pass only reads, looks up, validates and logs. With boolInsert
        /// true the same reads and checks run, and the inserts and updates gated on the flag are
        /// issued. All the locals are declared once here and reset at the top of each row.
        /// </summary>
        private bool InsertClient(DataTable dtbl, bool boolInsert)
        {
            // Receives the sheet's CODE value when a non-empty RAPCode takes the place of the
            // client code for the row. It is not among the values reset per row, so it keeps the
            // last swapped code until another swap happens.
            string strRAPNow = "";
            string strForename = "", strMiddlename = "", strSurname = "";
            string strTitle = "";
            string strClientcode = "", strClientType = "", strCsmsType = "";
            // booInsert keeps the caller's pass flag so it can be copied back into boolInsert at
            // the start of each row, before any per-row decision reads it.
            string strEntityType = ""; bool booInsert = boolInsert;
            string strClientName = "";
            string strRef1 = "", strRef2 = "", strRef3 = "", strRef4 = "", strOtherRef = "";
            string strCorpDate = "", strDOB = "", strGender = "";
            string strCountryRef = "", strTax = "";
            string strCompanyType = "";
            string strBusinessAddress1 = "", strBusinessAddress2 = "", strBusinessAddress3 = "", strBusinessAddress4 = "";
            string strBusinessCity = "", strBusinessCounty = "", strBusinessPostCode = "", strBusinessCountry = "";
            string strBillingAddress1 = "", strBillingAddress2 = "", strBillingAddress3 = "", strBillingAddress4 = "";
            string strBillingCity = "", strBillingCounty = "", strBillingPostCode = "", strBillingCountry = "";
            string strRegisteredAddress1 = "", strRegisteredAddress2 = "", strRegisteredAddress3 = "";
            string strRegisteredAddress4 = "", strRegisteredCity = "", strRegisteredCounty = "";
            string strRegisteredPostCode = "", strRegisteredCountry = "";
            string strStatementAddress1 = "", strStatementAddress2 = "", strStatementAddress3 = "";
            string strStatementAddress4 = "", strStatementCity = "", strStatementCounty = "";
            string strStatementPostCode = "", strStatementCountry = "";
            string strOtherAddress1 = "", strOtherAddress2 = "", strOtherAddress3 = "", strOtherAddress4 = "";
            string strOtherCity = "", strOtherCounty = "", strOtherPostCode = "", strOtherCountry = "";
            string strPhone = "", strPhone2 = "", strMobile = "", strMobile2 = "", strFax = "";
            string strEmail = "", strEmail2 = "", strWeb = "";
            string strContactEmail = "", strContactEmail2 = "";
            string strDirectorEmail = "", strDirectorEmail2 = "";
            string strContact = "", strContact2 = "", strContact1Title = "", strContact1Forename = "", strContact1Surname = "", strContact1Middlename = "";
            string strContact2Title = "", strContact2Forename = "", strContact2Surname = "", strContact2Middlename = "";
            string strAccountsControl = "", strARControl = "", strARDate = "", strTakeOnDate = "";
            string strYearEnd = "";
            string strClientStatus = "";
            string strBusinessType = "";
            // Opening balances read from FEESBALANCE and WIPBALANCE. They stay 0.0 when the cell
            // is blank, missing or not a number. They are posted only for Client rows while
            // rbtn_Client is checked: the fee balance as a credit and a debit fee, the WIP balance
            // as a journal, both against the client's DEF job.
            double dblFeesBalance = 0.0, dblWIPBalance = 0.0;
            string strPartner = "", strManager = "", strLeadStaff = "", strOffice = "",
                strDepartment = "";
            string strDefaultBill = "", strDefaultVAT = "", strCurrency = "", strCostCentre = "",
                strCreditTerms = "", strReferedBy = "", strClientSource = "";
            string strIncorporationDate = "";
            string strFormalSalutation = "";
            string strLogFile = "";
            // Scratch positions for name splitting. intIndex holds the first space of a full name
            // (the title split); intIndex1 to intIndex3, intIndex4 to intIndex6 and intIndex9 to
            // intIndex11 hold the later splits into first, middle and last names. On the
            // existing-client path several of them also hold the country, county and city IDs of
            // the fetched addresses: 15 to 17 for business, 18 to 20 for billing, 21, 8 and 1 for
            // registered, 2 to 4 for statement, and 5 to 7 for other.
            int intIndex = 0, intIndex1 = 0, intIndex2 = 0,
                intIndex3 = 0, intIndex4 = 0, intIndex5 = 0, intIndex6 = 0, intIndex7 = 0, intIndex8 = 0;
            int intIndex9 = 0, intIndex10 = 0, intIndex11 = 0, intIndex12 = 0, intIndex13 = 0, intIndex14 = 0;
            int intIndex15 = 0, intIndex16 = 0, intIndex17 = 0, intIndex18 = 0, intIndex19 = 0, intIndex20 = 0;
            int intIndex21 = 0;
            // Index into one of the address lists. Values 0 to 3 select Address11 to Address14 in
            // the switch statements below; any further entries would match no case and be ignored.
            int intAddressIndex = 0;
            // Address IDs found or inserted for the row: intHID billing, intRID registered, intSID
            // statement and intOID other, with the business ID kept in intBID. intInsertCode is
            // the client ID, either an existing client matched by code or name or the client just
            // inserted. A value of 0 or less means no client, which sends the row down the
            // new-client path.
            int intHID = 0, intRID = 0, intSID = 0, intOID = 0, intNameId = 0, intInsertCode = 0;
            // intName holds the entity type ID when the entity type is refreshed on an existing
            // client. intMenuID holds the Name ID of the contact or director being processed.
            // jobid is the ID of the client's job with code DEF, found after the job is inserted
            // or before it is updated.
            int intName = 0, intMenuID = 0, jobid = 0;
            // Work date for the opening-balance postings. Just before each posting it is set to
            // year 1, month 1, day 1, the same value as DateTime.MinValue, so every posting made
            // here carries that date.
            DateTime workdate = DateTime.MinValue;
            bool BoolCheckName;
            int intNameTitleID = 0;
            string strName = "";
            string strFirstname = "", strMiddlename1 = "", strLastname = "";
            // RAPCode cell of the current row. When non-empty it becomes the client code for every
            // check and lookup, and after a successful insert or update it is passed to
            // UpdateRAPCode together with the client ID.
            string strRAPCode = "";
            // strNewLogFile is a form field rebuilt from empty on each call, so after the write
            // pass it holds only what that pass logged. strOtherLogfile is appended to but not
            // cleared in this method.
            strNewLogFile = "";
            // The progress bar spans 0 to the row count. With an empty table the loop body never
            // runs, and the method returns true with an empty log.
            prgBar.Minimum = 0;
            prgBar.Maximum = dtbl.Rows.Count;
            // i starts at 1 and is set before each row is processed, so the bar counts the current
            // row as done. For three rows the values are 1, 2 and 3, ending exactly at Maximum.
            int i = 1;
            // Scratch lists, one per address type, reused for every row. Each receives the four
            // trimmed lines of its address in order, so list index 0 to 3 matches the switch cases
            // that fill Address11 to Address14. They are cleared at the top of each row and again
            // before each rebuild.
            ArrayList arrayListBusinessAddress = new ArrayList();
            ArrayList arrayListBillingAddress = new ArrayList();
            ArrayList arrayListRegisteredAddress = new ArrayList();
            ArrayList arrayListStatementAddress = new ArrayList();
            ArrayList arrayListOtherAddress = new ArrayList();
            // Single handler around the whole loop. Each column read has its own empty catch, but
            // anything else that throws ends the import at that row: an unwrapped column index, a
            // failed conversion outside a try, or a database call that raises. The catch at the
            // end shows one message box, and later rows are not processed.
            try
            {
            // Rows are handled strictly in table order. For each row the code reads the cells,
            // validates them, matches or creates the client, then attaches contacts, directors and
            // other-info data. Everything attached late in the iteration depends on the
            // intInsertCode produced earlier in the same iteration.
            foreach (DataRow dtrow in dtbl.Rows)
            {
                // The bar is advanced before the row is processed. Application.DoEvents lets the
                // form repaint and respond between rows during what can be a long loop.
                prgBar.Value = i; Application.DoEvents(); i++;
                // Every per-row value is reset because the variables live outside the loop.
                // Without this, a blank or missing cell would keep the previous row's value and be
                // imported onto the wrong client. A few of the names are reset twice in this
                // block, which has no further effect.
                strRAPCode = ""; strForename = ""; strTitle = ""; strMiddlename = ""; strSurname = ""; strClientcode = ""; strClientName = "";
                strCsmsType = ""; strEntityType = ""; strBusinessAddress1 = "";
                strBusinessAddress2 = ""; strBusinessAddress3 = "";
                strBusinessAddress4 = ""; strBusinessCounty = ""; strBusinessCity = "";
                strOtherAddress1 = ""; strOtherAddress2 = "";
                strOtherAddress3 = ""; strOtherAddress4 = ""; strOtherCounty = ""; strOtherCity = "";
                strBusinessPostCode = ""; strOtherPostCode = ""; strBusinessCountry = ""; strOtherCountry = "";
                strBillingAddress1 = ""; strBillingAddress2 = "";
                strBillingAddress3 = ""; strBillingAddress4 = ""; strBillingCounty = ""; strBillingCity = "";
                strStatementAddress1 = ""; strStatementAddress2 = "";
                strStatementAddress3 = ""; strStatementAddress4 = ""; strStatementCounty = ""; strStatementCity = "";
                strRegisteredAddress1 = ""; strRegisteredAddress2 = "";
                strRegisteredAddress3 = ""; strRegisteredAddress4 = "";
                strRegisteredCity = ""; strRegisteredCounty = ""; strIncorporationDate = "";
                strBillingPostCode = ""; strBillingCountry = "";
                strRegisteredPostCode = ""; strRegisteredCountry = "";
                strStatementPostCode = ""; strStatementCountry = ""; strRef1 = ""; strRef2 = "";
                strPhone = ""; strMobile = ""; strFormalSalutation = ""; strContactEmail = ""; strDirectorEmail = "";
                strEmail = ""; strWeb = ""; strRef3 = ""; strRef4 = ""; strOtherRef = "";
                strGender = ""; strDOB = ""; strCorpDate = ""; strCountryRef = ""; strTax = ""; strFax = "";
                strPhone2 = ""; strMobile2 = ""; strEmail2 = ""; strContact = ""; strPartner = ""; strManager = "";
                strContact1Title = ""; strContact1Forename = "";
                strContact1Middlename = ""; strContact1Surname = "";
                strContact2Title = ""; strContact2Forename = "";
                strContact2Middlename = ""; strContact2Surname = "";
                strLeadStaff = ""; strOffice = ""; strARControl = "";
                strAccountsControl = ""; strARDate = ""; strTakeOnDate = ""; strYearEnd = ""; strClientStatus = "";
                strName = ""; strFirstname = ""; strMiddlename1 = ""; strLastname = "";
                strDefaultBill = ""; strDefaultVAT = "";
                strCurrency = ""; strCostCentre = ""; strCreditTerms = ""; strFormalSalutation = "";
                strReferedBy = ""; strClientSource = ""; strBusinessType = ""; dblFeesBalance = 0.0; dblWIPBalance = 0.0;
                // strColumn is a form-level field and is cleared here for each row.
                strColumn = ""; strDepartment = "";
                strClientType = ""; strContact2 = ""; strContactEmail2 = "";
                // intIndex must be 0 at the start of each row. The parts-based title handling
                // calls strClientName.Substring(intIndex) before intIndex is assigned for the row,
                // and with 0 that call only trims the string.
                intIndex = 0; intIndex1 = 0; intIndex2 = 0; intIndex3 = 0; intNameTitleID = 0;
                intHID = 0; intRID = 0; intSID = 0; intOID = 0; intNameId = 0; intInsertCode = 0;

                strRef1 = ""; strRef2 = ""; strRef3 = ""; strRef4 = ""; strOtherRef = ""; strCorpDate = ""; strDOB = ""; strGender = "";
                strCountryRef = ""; strTax = ""; strCompanyType = ""; strIncorporationDate = ""; strName = "";
                // The address lists are emptied per row. The business list is filled again during
                // client matching, then cleared once more before the new-client or update code
                // rebuilds it.
                arrayListBusinessAddress.Clear(); arrayListBillingAddress.Clear(); arrayListRegisteredAddress.Clear();
                arrayListStatementAddress.Clear(); arrayListOtherAddress.Clear();
                strDefaultVAT = ""; strDefaultBill = "";
                strCurrency = ""; strCostCentre = ""; strCreditTerms = ""; strFormalSalutation = "";
                strReferedBy = ""; strClientSource = ""; strRAPCode = ""; strBusinessType = "";
                dblFeesBalance = 0.0; dblWIPBalance = 0.0;
                strContact1Title = ""; strContact1Forename = ""; strContact1Middlename = ""; strContact1Surname = ""; strContact2Title = "";
                strContact2Forename = ""; strContact2Middlename = ""; strContact2Surname = "";

                // Copies the saved flag back. boolInsert is assigned nowhere else in the method,
                // so every row runs in the mode the caller chose: checking only when false,
                // checking and writing when true.
                if (!boolInsert) boolInsert = booInsert;

                // Each cell is read inside its own try. DataRow's string indexer throws
                // ArgumentException when the table has no such column, so a sheet can leave out
                // any of these columns and the matching field stays empty. A column whose name
                // differs only in letter case is still found. DBNull cells are skipped, and every
                // other value is converted with ToString and trimmed.
                try
                {
                    if (dtrow["RAPCode"] != DBNull.Value)
                    {
                        // A non-empty RAPCode replaces the CODE value as the client code further
                        // down, before any code validation runs.
                        strRAPCode = dtrow["RAPCode"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["NAME"] != DBNull.Value)
                    {
                        // NAME holds the client name as one string. When Forename, Middlename or
                        // Surname are also given, those parts win and the stored name is rebuilt
                        // from them. Otherwise individuals and sole traders have this string split
                        // into title, first, middle and last names.
                        strClientName = dtrow["NAME"].ToString().Trim();
                    }
                }   
                catch { }
                try
                {
                    if (dtrow["CODE"] != DBNull.Value)
                    {
                        // CODE is later limited to 10 characters and checked for spaces and
                        // apostrophes. When codes are not generated it is also checked for repeats
                        // across the whole sheet before it is used to find an existing client.
                        strClientcode = dtrow["CODE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["OtherRef"] != DBNull.Value)
                    {
                        // OtherRef is stored on the client only when it is at most 20 characters
                        // after trimming; longer values are reported and left off.
                        strOtherRef = dtrow["OtherRef"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["TaxRef1"] != DBNull.Value)
                    {
                        // TaxRef1 to TaxRef3 go to Ref1 to Ref3 on the client, and TaxRef4 goes to
                        // VATNumber. Each is limited to 50 characters after trimming.
                        strRef1 = dtrow["TaxRef1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["TaxRef2"] != DBNull.Value)
                    {
                        strRef2 = dtrow["TaxRef2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["TaxRef3"] != DBNull.Value)
                    {
                        strRef3 = dtrow["TaxRef3"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["TaxRef4"] != DBNull.Value)
                    {
                        strRef4 = dtrow["TaxRef4"].ToString().Trim();
                    }
                }
                catch { }

                try
                {
                    if (dtrow["CLIENTTYPE"] != DBNull.Value)
                    {
                        // CLIENTTYPE is compared exactly, so only Client, Prospect and Contact
                        // pass the type check. A blank type with a code is later treated as
                        // Client, and Contact rows never keep a code.
                        strClientType = dtrow["CLIENTTYPE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["ENTITYTYPE"] != DBNull.Value)
                    {
                        // ENTITYTYPE drives name handling and the director rules. Individual and
                        // Director split the name into the Name record. Sole Trader and School
                        // also fill the client's personal-name fields. A blank value becomes
                        // Company Limited By Shares, and several types reject any director
                        // columns.
                        strEntityType = dtrow["ENTITYTYPE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BUSINESSADDRESS1"] != DBNull.Value)
                    {
                        // The four business address lines. Every address group in the sheet
                        // (business, billing, registered, statement and other) has the same eight
                        // columns: four lines, city, county, country and post code.
                        strBusinessAddress1 = dtrow["BUSINESSADDRESS1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BUSINESSADDRESS2"] != DBNull.Value)
                    {
                        strBusinessAddress2 = dtrow["BUSINESSADDRESS2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BUSINESSADDRESS3"] != DBNull.Value)
                    {
                        strBusinessAddress3 = dtrow["BUSINESSADDRESS3"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BUSINESSADDRESS4"] != DBNull.Value)
                    {
                        strBusinessAddress4 = dtrow["BUSINESSADDRESS4"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BUSINESSCITY"] != DBNull.Value)
                    {
                        // City, county and country are stored on the address as text, together
                        // with the ID of a matching lookup row. The write pass creates that row
                        // when none exists.
                        strBusinessCity = dtrow["BUSINESSCITY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BUSINESSCOUNTY"] != DBNull.Value)
                    {
                        // A business county is limited to 30 characters on both the new-client and
                        // the existing-client paths.
                        strBusinessCounty = dtrow["BUSINESSCOUNTY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BUSINESSCOUNTRY"] != DBNull.Value)
                    {
                        // A business country is limited to 30 characters; when it is blank on an
                        // existing client, the stored country is kept.
                        strBusinessCountry = dtrow["BUSINESSCOUNTRY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BUSINESSPOSTCODE"] != DBNull.Value)
                    {
                        // Business post code. On a new client, a value over 50 characters is
                        // reported and left off the address.
                        strBusinessPostCode = dtrow["BUSINESSPOSTCODE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BILLINGADDRESS1"] != DBNull.Value)
                    {
                        // Billing address lines. This address goes into the client's second
                        // address slot, and the messages on the existing-client path call it Home.
                        strBillingAddress1 = dtrow["BILLINGADDRESS1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BILLINGADDRESS2"] != DBNull.Value)
                    {
                        strBillingAddress2 = dtrow["BILLINGADDRESS2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BILLINGADDRESS3"] != DBNull.Value)
                    {
                        strBillingAddress3 = dtrow["BILLINGADDRESS3"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BILLINGADDRESS4"] != DBNull.Value)
                    {
                        strBillingAddress4 = dtrow["BILLINGADDRESS4"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BILLINGCITY"] != DBNull.Value)
                    {
                        // Billing city is limited to 30 characters on both paths, while the
                        // business city on the new-client path allows 50.
                        strBillingCity = dtrow["BILLINGCITY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BILLINGCOUNTY"] != DBNull.Value)
                    {
                        strBillingCounty = dtrow["BILLINGCOUNTY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BILLINGCOUNTRY"] != DBNull.Value)
                    {
                        strBillingCountry = dtrow["BILLINGCOUNTRY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BILLINGPOSTCODE"] != DBNull.Value)
                    {
                        strBillingPostCode = dtrow["BILLINGPOSTCODE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["REGISTEREDADDRESS1"] != DBNull.Value)
                    {
                        // Registered address lines, stored in the client's third address slot.
                        strRegisteredAddress1 = dtrow["REGISTEREDADDRESS1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["REGISTEREDADDRESS2"] != DBNull.Value)
                    {
                        strRegisteredAddress2 = dtrow["REGISTEREDADDRESS2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["REGISTEREDADDRESS3"] != DBNull.Value)
                    {
                        strRegisteredAddress3 = dtrow["REGISTEREDADDRESS3"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["REGISTEREDADDRESS4"] != DBNull.Value)
                    {
                        strRegisteredAddress4 = dtrow["REGISTEREDADDRESS4"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["REGISTEREDCITY"] != DBNull.Value)
                    {
                        // Registered city, county and country are each limited to 30 characters.
                        strRegisteredCity = dtrow["REGISTEREDCITY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["REGISTEREDCOUNTY"] != DBNull.Value)
                    {
                        strRegisteredCounty = dtrow["REGISTEREDCOUNTY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["REGISTEREDCOUNTRY"] != DBNull.Value)
                    {
                        strRegisteredCountry = dtrow["REGISTEREDCOUNTRY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["REGISTEREDPOSTCODE"] != DBNull.Value)
                    {
                        strRegisteredPostCode = dtrow["REGISTEREDPOSTCODE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["STATEMENTADDRESS1"] != DBNull.Value)
                    {
                        // Statement address lines, stored in the fourth address slot.
                        strStatementAddress1 = dtrow["STATEMENTADDRESS1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["STATEMENTADDRESS2"] != DBNull.Value)
                    {
                        strStatementAddress2 = dtrow["STATEMENTADDRESS2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["STATEMENTADDRESS3"] != DBNull.Value)
                    {
                        strStatementAddress3 = dtrow["STATEMENTADDRESS3"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["STATEMENTADDRESS4"] != DBNull.Value)
                    {
                        strStatementAddress4 = dtrow["STATEMENTADDRESS4"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["STATEMENTCITY"] != DBNull.Value)
                    {
                        // Statement city, county and country are each limited to 30 characters.
                        strStatementCity = dtrow["STATEMENTCITY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["STATEMENTCOUNTY"] != DBNull.Value)
                    {
                        strStatementCounty = dtrow["STATEMENTCOUNTY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["STATEMENTCOUNTRY"] != DBNull.Value)
                    {
                        strStatementCountry = dtrow["STATEMENTCOUNTRY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["STATEMENTPOSTCODE"] != DBNull.Value)
                    {
                        strStatementPostCode = dtrow["STATEMENTPOSTCODE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["OTHERADDRESS1"] != DBNull.Value)
                    {
                        // Other address lines, stored in the fifth address slot.
                        strOtherAddress1 = dtrow["OTHERADDRESS1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["OTHERADDRESS2"] != DBNull.Value)
                    {
                        strOtherAddress2 = dtrow["OTHERADDRESS2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["OTHERADDRESS3"] != DBNull.Value)
                    {
                        strOtherAddress3 = dtrow["OTHERADDRESS3"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["OTHERADDRESS4"] != DBNull.Value)
                    {
                        strOtherAddress4 = dtrow["OTHERADDRESS4"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["OTHERCITY"] != DBNull.Value)
                    {
                        // Other-address city, county and country are each limited to 30
                        // characters.
                        strOtherCity = dtrow["OTHERCITY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["OTHERCOUNTY"] != DBNull.Value)
                    {
                        strOtherCounty = dtrow["OTHERCOUNTY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["OTHERCOUNTRY"] != DBNull.Value)
                    {
                        strOtherCountry = dtrow["OTHERCOUNTRY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["OTHERPOSTCODE"] != DBNull.Value)
                    {
                        strOtherPostCode = dtrow["OTHERPOSTCODE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["PHONE1"] != DBNull.Value)
                    {
                        // Phone, mobile and fax numbers are each limited to 50 characters after
                        // trimming. An over-length value is reported and not stored.
                        strPhone = dtrow["PHONE1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["PHONE2"] != DBNull.Value)
                    {
                        strPhone2 = dtrow["PHONE2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["MOBILE1"] != DBNull.Value)
                    {
                        strMobile = dtrow["MOBILE1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["MOBILE2"] != DBNull.Value)
                    {
                        strMobile2 = dtrow["MOBILE2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["FAX"] != DBNull.Value)
                    {
                        strFax = dtrow["FAX"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["EMAIL1"] != DBNull.Value)
                    {
                        // Email addresses may be up to 2048 characters; the length is measured
                        // before trimming.
                        strEmail = dtrow["EMAIL1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["EMAIL2"] != DBNull.Value)
                    {
                        strEmail2 = dtrow["EMAIL2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["WEB"] != DBNull.Value)
                    {
                        // The web address may be up to 100 characters.
                        strWeb = dtrow["WEB"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["CONTACT1"] != DBNull.Value)
                    {
                        // These contact strings are read into locals here. The contact rows that
                        // are saved are gathered later by scanning the sheet's CONTACTn columns
                        // directly.
                        strContact = dtrow["CONTACT1"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["CONTACT2"] != DBNull.Value)
                    {
                        strContact2 = dtrow["CONTACT2"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["Contact1_Title"] != DBNull.Value)
                    {
                        strContact1Title = dtrow["Contact1_Title"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["Contact1_Forename"] != DBNull.Value)
                    {
                        strContact1Forename = dtrow["Contact1_Forename"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["Contact1_Middlename"] != DBNull.Value)
                    {
                        strContact1Middlename = dtrow["Contact1_Middlename"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["Contact1_Surname"] != DBNull.Value)
                    {
                        strContact1Surname = dtrow["Contact1_Surname"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["Contact2_Title"] != DBNull.Value)
                    {
                        strContact2Title = dtrow["Contact2_Title"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["Contact2_Forename"] != DBNull.Value)
                    {
                        strContact2Forename = dtrow["Contact2_Forename"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["Contact2_Middlename"] != DBNull.Value)
                    {
                        strContact2Middlename = dtrow["Contact2_Middlename"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["Contact2_Surname"] != DBNull.Value)
                    {
                        strContact2Surname = dtrow["Contact2_Surname"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["CONTACT1_EMAIL"] != DBNull.Value)
                    {
                        strContactEmail = dtrow["CONTACT1_EMAIL"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["CONTACT2_EMAIL"] != DBNull.Value)
                    {
                        strContactEmail2 = dtrow["CONTACT2_EMAIL"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["ANNUALRETURNDATE"] != DBNull.Value)
                    {
                        // The three dates stay as text here. They are parsed with
                        // Convert.ToDateTime, using the current culture, only when the client
                        // object is filled. Text that does not parse adds an Invalid message
                        // instead of a date.
                        strARDate = dtrow["ANNUALRETURNDATE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["TAKEONDATE"] != DBNull.Value)
                    {
                        // TAKEONDATE becomes the client's take-on date, stored as a full date with
                        // no day-month text.
                        strTakeOnDate = dtrow["TAKEONDATE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["YEAREND"] != DBNull.Value)
                    {
                        // YEAREND becomes both a date and a day-month text on the client.
                        strYearEnd = dtrow["YEAREND"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["ACCOUNTSTATUS"] != DBNull.Value)
                    {
                        // ACCOUNTSTATUS must be exactly Active, Closed, Suspend or Suspend
                        // (Override). Anything else, including a blank, is reported, although a
                        // new client with a blank status is then saved as Active.
                        strClientStatus = dtrow["ACCOUNTSTATUS"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["BUSINESSTYPE"] != DBNull.Value)
                    {
                        // BUSINESSTYPE is matched against BusinessType descriptions, and no
                        // message is added when no row matches.
                        strBusinessType = dtrow["BUSINESSTYPE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["FEESBALANCE"] != DBNull.Value)
                    {
                        try
                        {
                            dblFeesBalance = Convert.ToDouble(dtrow["FEESBALANCE"].ToString().Trim());
                        }
                        catch { }
                    }
                }
                catch { }
                try
                {
                    if (dtrow["WIPBALANCE"] != DBNull.Value)
                    {
                        try
                        {
                            // The WIP balance is parsed the same way and stays 0.0 on any failure.
                            dblWIPBalance = Convert.ToDouble(dtrow["WIPBALANCE"].ToString().Trim());
                        }
                        catch { }
                    }
                }
                catch { }
                try
                {
                    // Partner, manager and lead staff are staff names, matched by GetIbyName
                    // against Staff.Name. The staff record's StaffType then decides whether that
                    // person may fill the role.
                    if (dtrow["PARTNER"] != DBNull.Value)
                    {
                        strPartner = dtrow["PARTNER"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["MANAGER"] != DBNull.Value)
                    {
                        strManager = dtrow["MANAGER"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["LEADSTAFF"] != DBNull.Value)
                    {
                        strLeadStaff = dtrow["LEADSTAFF"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["Source"] != DBNull.Value)
                    {
                        // Source must match a ClientSource description exactly; nothing is created
                        // when it does not.
                        strClientSource = dtrow["Source"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["REFERREDBY"] != DBNull.Value)
                    {
                        // REFERREDBY is a name. In the write pass a name that is not yet in the
                        // Name table is created and linked to the client.
                        strReferedBy = dtrow["REFERREDBY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["IncorporationDate"] != DBNull.Value)
                    {
                        strIncorporationDate = dtrow["IncorporationDate"].ToString().Trim();
                    }
                }
                catch { }

                try
                {
                    if (dtrow["Title"] != DBNull.Value)
                    {
                        // Title is used only when separate name parts are given. For a single
                        // NAME, the title is taken from its first word instead.
                        strTitle = dtrow["Title"].ToString().Trim();
                    }
                }
                catch { }

                string strAllNames = "";

                try
                {
                    if (dtrow["Forename"] != DBNull.Value)
                    {
                        strForename = dtrow["Forename"].ToString().Trim(); // FirstName = Forename
                    }
                }
                catch { }

                try
                {
                    if (dtrow["Middlename"] != DBNull.Value)
                    {
                        strMiddlename = dtrow["Middlename"].ToString().Trim();
                    }
                }
                catch { }

                try
                {
                    if (dtrow["Surname"] != DBNull.Value)
                    {
                        // Forename, Middlename and Surname together replace NAME as soon as any
                        // one of them is non-empty.
                        strSurname = dtrow["Surname"].ToString().Trim();
                    }
                }
                catch { }

                try
                {
                    if (dtrow["OFFICE"] != DBNull.Value)
                    {
                        // OFFICE may be up to 50 characters and DEPARTMENT up to 30. In the write
                        // pass either one that is missing from its lookup table is created.
                        strOffice = dtrow["OFFICE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["DEPARTMENT"] != DBNull.Value)
                    {
                        strDepartment = dtrow["DEPARTMENT"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["DEFAULTBILLINGCODE"] != DBNull.Value)
                    {
                        // DEFAULTBILLINGCODE must match the code of a NominalAnalysis row whose
                        // AccType is Detail.
                        strDefaultBill = dtrow["DEFAULTBILLINGCODE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["DefaultVATCode"] != DBNull.Value)
                    {
                        // DefaultVATCode must match a VATRate code; the rate from that row is then
                        // copied to the client.
                        strDefaultVAT = dtrow["DefaultVATCode"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["CURRENCY"] != DBNull.Value)
                    {
                        // CURRENCY is upper-cased and tried first as a currency code and then as a
                        // description.
                        strCurrency = dtrow["CURRENCY"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["COSTCENTRE"] != DBNull.Value)
                    {
                        // COSTCENTRE must match a CostCentre code.
                        strCostCentre = dtrow["COSTCENTRE"].ToString().Trim();
                    }
                }
                catch { }
                try
                {
                    if (dtrow["CREDITTERMS"] != DBNull.Value)
                    {
                        // CREDITTERMS is tried first against the Terms column and then against
                        // Description.
                        strCreditTerms = dtrow["CREDITTERMS"].ToString().Trim();
                    }
                }
                catch { }
                // strMessage gathers this row's problems as short fragments, each ended by a comma
                // and a line break, and becomes one block of the row's log entry. strOtherErrors
                // gathers the problems found in the other-info columns.
                string strMessage = "";
                string strOtherErrors = "";
                // clsclient collects the values for this row. On the new-client path it is filled
                // and inserted. On the existing-client path it is loaded with FetchData and then
                // overwritten field by field before being updated.
                Client clsclient = new Client();
                
                clsclient.Connection = RelateVariables.Conn;
                // A RAPCode takes the place of the sheet code. For example CODE ABC with RAPCode
                // R1 puts ABC in strRAPNow and makes R1 the client code, so the length, space and
                // apostrophe checks and the lookup by code all run against R1.
                if (strRAPCode != "") { strRAPNow = strClientcode; strClientcode = strRAPCode; }
                // A missing code is an error for Client rows only when codes are not generated
                // automatically. Prospect rows may leave it blank.
                if (strClientType == "Client" && RelateSettings.AutoClientCode != "Yes" && strClientcode.Trim() == "")
                {
                    strMessage = strMessage + " Client code" + "," + '\n';
                }
                // A client name is mandatory, and a name made only of spaces counts as missing.
                if (string.IsNullOrWhiteSpace(strClientName) || strClientName == string.Empty)
                {
                    strMessage = strMessage + " Client Name " + "," + '\n';
                }

                // A blank client type is treated like Client for the missing-code check.
                if (strClientType == "" && RelateSettings.AutoClientCode != "Yes" && strClientcode.Trim() == "")
                {
                    strMessage = strMessage + " Client Code" + "," + '\n';
                }
                // The 10-character limit applies to the code as read from the sheet, before any
                // code is generated. An 11-character code is reported, but the row is still
                // processed.
                if (strClientcode.Length > 10)
                {
                    strMessage = strMessage + " Client code should not exceed 10 character "
                                  + "," + '\n';
                }
                // The 100-character limit is reported here. The name itself is cut to 100
                // characters later, when the Name record is built.
                if (strClientName.Length > 100)
                {
                    strMessage = strMessage + " Client name should not exceed 100 character " + "," + '\n';
                }

                // The comparison is case-sensitive, so a blank type or a differently cased one
                // such as client is reported. strCsmsType records the accepted type.
                if (strClientType == "Client")
                    strCsmsType = "Client";
                else if (strClientType == "Prospect")
                    strCsmsType = "Prospect";
                else if (strClientType == "Contact")
                    strCsmsType = "Contact";
                else
                    strMessage = strMessage + " Client type consider 'Client','Prospect','Contact' only " + "," + '\n';

                // Each accepted status maps to itself, so the only effect of this chain is the
                // final branch, which reports any other value, a blank one included.
                if (strClientStatus == "Active")
                    strClientStatus = "Active";
                else if (strClientStatus == "Closed")
                    strClientStatus = "Closed";
                else if (strClientStatus == "Suspend")
                    strClientStatus = "Suspend";
                else if (strClientStatus == "Suspend (Override)")
                    strClientStatus = "Suspend (Override)";
                else
                    strMessage = strMessage + " Account status are consider 'Active','Closed','Suspend',Suspend (Override)," + '\n';

                Int32 intDepartmentID = 0;
                // A department is resolved only when one is given. A value over 30 characters is
                // reported and not looked up.
                if (strDepartment.Trim() != "")
                {
                    if (strDepartment.Length > 30)
                    {
                        strMessage = strMessage + " Department should not exceed 30 character" +
                                     "," + '\n';
                    }
                    else
                    {
                        // The result is treated throughout this method as the matching row's ID,
                        // with 0 or less meaning no match. The ID is not put on the client here;
                        // DeptID is set later from a fresh lookup.
                        intDepartmentID = RelateFunctions.GetID("Department", "Description", strDepartment.Trim());
                        if (boolInsert == true)
                        {
                            // Only the write pass creates a missing department. StandardLookup
                            // inserts the description into the Department table, and GetID reads
                            // the new ID back. In the checking pass the ID stays at 0 or less.
                            if (intDepartmentID <= 0)
                            {
                                StandardLookup InsertDepartment = new StandardLookup();
                                InsertDepartment.Connection = RelateVariables.Conn;
                                InsertDepartment.TableName = "Department";
                                InsertDepartment.FieldName = "Description";
                                InsertDepartment.Item = strDepartment.Trim();
                                InsertDepartment.InsertData();
                                intDepartmentID = InsertDepartment.GetID();
                            }
                        }
                    }
                }

                // The partner must exist and have StaffType Partner; both failures produce the
                // same message. A valid partner is placed on clsclient now, and the ID is assigned
                // again after the client fields are initialised.
                Int32 intPartnerId = 0;
                if (strPartner.Trim() != "")
                {
                    intPartnerId = GetIbyName("Staff", "Name", strPartner.Trim());
                    if (intPartnerId > 0)
                    {
                        // A Staff record is loaded by ID only so that its StaffType can be read.
                        Staff objstaff = new Staff();

                        objstaff.Connection = RelateVariables.Conn;
                        objstaff.InitDatabaseFields();
                        objstaff.ID = intPartnerId;
                        objstaff.FetchData();
                        if (objstaff.StaffType == "Partner")
                            clsclient.PartnerID = intPartnerId;
                        else
                        {
                            strMessage = strMessage + " No staff with name as :" + strPartner.Trim() + " with grade as partner is found in database," + '\n';
                        }
                    }
                    else
                    {
                        strMessage = strMessage + " No staff with name as :" + strPartner.Trim() + " with grade as partner is found in database," + '\n';
                    }
                }

                Int32 intManagerId = 0;
                // The manager role accepts staff whose StaffType is Manager or Partner. Anyone
                // else, or a name that is not found, is reported.
                if (strManager.Trim() != "")
                {
                    intManagerId = GetIbyName("Staff", "Name", strManager.Trim());
                    if (intManagerId > 0)
                    {
                        Staff objmngstaff = new Staff();

                        objmngstaff.Connection = RelateVariables.Conn;
                        objmngstaff.InitDatabaseFields();
                        objmngstaff.ID = intManagerId;
                        objmngstaff.FetchData();
                        if (objmngstaff.StaffType == "Manager" || objmngstaff.StaffType == "Partner")
                            clsclient.ManagerID = intManagerId;
                        else
                        {
                            strMessage = strMessage + " No staff with name as:" + strManager.Trim() + " with grade as manager is found in database," + '\n';
                        }
                    }
                    else
                    {
                        strMessage = strMessage + " No staff with name as:" + strManager.Trim() + " with grade as manager is found in database," + '\n';
                    }
                }
                Int32 intLeadStaffId = 0;
                // Lead staff accepts StaffType Other, Manager or Partner. Any other staff type, or
                // an unknown name, is reported.
                if (strLeadStaff.Trim() != "")
                {
                    intLeadStaffId = GetIbyName("Staff", "Name", strLeadStaff.Trim());
                    if (intLeadStaffId > 0)
                    {
                        Staff objleadstaff = new Staff();

                        objleadstaff.Connection = RelateVariables.Conn;
                        objleadstaff.InitDatabaseFields();
                        objleadstaff.ID = intLeadStaffId;
                        objleadstaff.FetchData();
                        if (objleadstaff.StaffType == "Other" || objleadstaff.StaffType == "Manager" || objleadstaff.StaffType == "Partner")
                            clsclient.LeadStaffID = intLeadStaffId;
                        else
                        {
                            strMessage = strMessage + " No staff with name as:" + strLeadStaff.Trim() + " with grade as leadStaff is found in database," + '\n';
                        }
                    }
                    else
                    {
                        strMessage = strMessage + " No staff with name as:" + strLeadStaff.Trim() + " with grade as leadStaff is found in database," + '\n';
                    }
                }

                Int32 intOfficeId = 0;
                // An office over 50 characters is reported and not looked up.
                if (strOffice.Trim() != "")
                {
                    if (strOffice.Length > 50)
                    {
                        strMessage = strMessage + " Office should not exceed 50 character" +
                                     "," + '\n';
                    }
                    else
                    {
                        intOfficeId = RelateFunctions.GetID("Office", "Description", strOffice.Trim());
                        if (boolInsert == true)
                        {
                            // In the write pass a missing office is inserted with AddrID1 set to
                            // 0. Its ID is then found again by description rather than read from
                            // the object.
                            if (intOfficeId <= 0)
                            {
                                Office objOffice = new Office();
                                objOffice.Connection = RelateVariables.Conn;
                                objOffice.Description = strOffice;
                                objOffice.AddrID1 = 0;
                                objOffice.InsertData();
                                intOfficeId = RelateFunctions.GetID("Office", "Description", strOffice.Trim());
                            }
                        }
                        // The office ID is placed on the client even when it is 0 or less, as
                        // happens for a new office in the checking pass. It is looked up again
                        // after the client fields are initialised.
                        clsclient.OfficeID = intOfficeId;
                    }
                }
                // First gate: the row is handled only if the Name cell is not DBNull or any name
                // part was given. This index is not inside a try, so a sheet with no Name column
                // throws to the outer handler and ends the import. A Name cell holding an empty
                // string passes here and is stopped by the trimmed test below.
                if (dtrow["Name"] != DBNull.Value || strForename.Trim() != ""
                    || strMiddlename.Trim() != "" || strSurname.Trim() != "")
                {
                    // A blank entity type defaults to Company Limited By Shares before its ID is
                    // looked up. Such rows get neither the individual nor the sole-trader name
                    // handling.
                    if (strEntityType.Trim() == "")
                        strEntityType = "Company Limited By Shares";
                    Int32 intEntityType = RelateFunctions.GetID("EntityType", "Description", strEntityType);
                    // Write pass only: UpdateCloneID runs for every row that reaches this point.
                    // For any entity type other than Director, UpdateCopyOfIDforOthers runs first.
                    if (boolInsert == true)
                    {
                        if(strEntityType == "Director")
                            UpdateCloneID();
                        else
                        {
                            UpdateCopyOfIDforOthers();
                            UpdateCloneID();
                        }
                    }

                    // Second gate: at least one of name, surname, middle name or forename must be
                    // non-blank after trimming. Rows that fail are only logged.
                    if (strClientName.TrimStart().TrimEnd() != "" || strSurname.Trim() != ""
                      || strMiddlename.Trim() != "" || strForename.Trim() != "")
                    {

                        // A row with a code but no type is handled as a Client from here on. In
                        // the checking pass the blank type has already been reported above.
                        if (strClientType.Trim() == "" && strClientcode != "")
                            strClientType = "Client";
                        //BUSINESS ADDRESS
                        Address businessaddress = new Address();

                        // This business address is built only to look up an identical address
                        // already stored; its ID is used when matching a client by name. The
                        // new-client path builds a separate Address for inserting.
                        businessaddress.Connection = RelateVariables.Conn;
                        businessaddress.InitializeFieldValue();
                        // The lines are added in a fixed order so that list index 0 to 3 selects
                        // Address11 to Address14 in the switch below.
                        arrayListBusinessAddress.Add(strBusinessAddress1.Trim());
                        arrayListBusinessAddress.Add(strBusinessAddress2.Trim());
                        arrayListBusinessAddress.Add(strBusinessAddress3.Trim());
                        arrayListBusinessAddress.Add(strBusinessAddress4.Trim());
                        for (intAddressIndex = 0; intAddressIndex < arrayListBusinessAddress.Count; intAddressIndex++)
                        {
                            switch (intAddressIndex)
                            {
                                case 0:
                                    businessaddress.Address11 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                    // A line over 50 characters is cut to its first 50, so a
                                    // 62-character line keeps characters 1 to 50. The cut is
                                    // silent here; the over-length messages come later on the
                                    // new-client and existing-client paths.
                                    if (businessaddress.Address11.Trim().Length > 50)
                                        businessaddress.Address11 = businessaddress.Address11.Trim().Substring(0, 50);
                                    break;
                                case 1:
                                    businessaddress.Address12 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                    if (businessaddress.Address12.Trim().Length > 50)
                                        businessaddress.Address12 = businessaddress.Address12.Trim().Substring(0, 50);
                                    break;
                                case 2:
                                    businessaddress.Address13 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                    if (businessaddress.Address13.Trim().Length > 50)
                                        businessaddress.Address13 = businessaddress.Address13.Trim().Substring(0, 50);
                                    break;
                                case 3:
                                    businessaddress.Address14 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                    if (businessaddress.Address14.Trim().Length > 50)
                                        businessaddress.Address14 = businessaddress.Address14.Trim().Substring(0, 50);
                                    break;
                            }
                        }
                        Int32 intBCountry = 0;
                        // Country, county and city are matched by description only. Nothing is
                        // created at this stage, so an unknown value leaves its ID at 0 or less,
                        // which then takes part in the address comparison.
                        if (strBusinessCountry.Trim() != "")
                        {
                            intBCountry = RelateFunctions.GetID("Country", "Description",
                                                                  strBusinessCountry);
                            businessaddress.Country1 = strBusinessCountry;
                            businessaddress.CountryID1 = intBCountry;
                        }

                        Int32 intBCounty = 0;
                        if (strBusinessCounty.Trim() != "")
                        {
                            intBCounty = RelateFunctions.GetID("County", "Description", strBusinessCounty);
                            businessaddress.County1 = strBusinessCounty;
                            businessaddress.CountyID1 = intBCounty;
                        }
                        Int32 intBCity = 0;
                        if (strBusinessCity.Trim() != "")
                        {
                            intBCity = RelateFunctions.GetID("City", "Description", strBusinessCity);
                            businessaddress.City1 = strBusinessCity;
                            businessaddress.CityID1 = intBCity;
                        }
                        // The post code is copied without a length check, since this address is
                        // only used for the duplicate lookup.
                        businessaddress.PostCode1 = strBusinessPostCode;

                        // intBID is the result of GetDuplicateAddressID; a positive value is
                        // treated as an existing identical address. It tells apart clients with
                        // the same name when matching by name below.
                        Int32 intBID = businessaddress.GetDuplicateAddressID();
                        //Check client code Exist
                        if (strClientcode != "" && strClientType != "Contact")
                        {
                            // With codes taken from the sheet, the code must be unique within the
                            // sheet and free of spaces and apostrophes.
                            if (RelateSettings.AutoClientCode != "Yes")
                            {
                                // Groups every row of the sheet by its Code column and keeps the
                                // codes used more than once; the whole sheet is regrouped for each
                                // row. For example codes ABC, XYZ, ABC give the list ABC, so both
                                // ABC rows are reported and neither is matched to a stored client.
                                var dupliate = (from row in dtbl.AsEnumerable()
                                                group row by new { Code = row.Field<string>("Code") } into grp
                                                where grp.Count() > 1
                                                select new { Dupcode = grp.Key.Code }).ToList();

                                string dupcode = string.Empty;
                                foreach (var item in dupliate)
                                {
                                    dupcode = item.Dupcode;
                                    // Group keys are distinct, so a row's code adds at most one
                                    // duplicate message.
                                    if (dupcode == strClientcode)
                                    {
                                        strMessage = strMessage + " Duplicate client code : " + dupcode + '\n';
                                    }
                                }

                                // The client is looked up by code only when this row's code is
                                // not duplicated in the sheet. If it is, intInsertCode stays 0 and
                                // the row goes down the new-client path.
                                if (!dupliate.Any(d => d.Dupcode == strClientcode))
                                {
                                    intInsertCode = RelateFunctions.GetID("Client", "Code", strClientcode);
                                    // The code is stored on the client upper-cased. It is set
                                    // again near the end of the new-client path, after the client
                                    // fields are initialised.
                                    clsclient.Code = strClientcode.Trim().ToUpper();
                                }

                                // The message names Client codes for Client rows and Prospect
                                // codes for any other type.
                                if (RelateFunctions.IsSpaceExist(strClientcode) == true)
                                {
                                    if (strClientType == "Client")
                                        strMessage = strMessage + " You cannot put spaces in Client Code" + "," + '\n';
                                    else
                                        strMessage = strMessage + " You cannot put spaces in Prospect Code" + "," + '\n';
                                }

                                // An apostrophe in the code is reported with the same Client or
                                // Prospect wording.
                                if (IsApostropheExist(strClientcode) == true)
                                {
                                    if (strClientType == "Client")
                                        strMessage = strMessage + " You cannot put apostrophe  in Client Code" + "," + '\n';
                                    else
                                        strMessage = strMessage + " You cannot put apostrophe  in Prospect Code" + "," + '\n';
                                   
                                }

                                
                            }
                            else
                            {
                                // With generated codes, a code given in the sheet that already
                                // exists still matches that client. If it does not exist,
                                // GenerateAutoClientCode produces a replacement and the row
                                // becomes a new client.
                                intInsertCode = RelateFunctions.GetID("Client", "Code", strClientcode);
                                if (intInsertCode <= 0)
                                {
                                    strClientcode = GenerateAutoClientCode(intInsertCode, strClientName, strEntityType,
                                                                    strLastname, strDepartment, strManager, strPartner, strOffice);
                                    clsclient.Code = strClientcode.Trim().ToUpper();

                                    // Reset to 0 so that the row takes the new-client path with
                                    // the generated code.
                                    intInsertCode = 0;
                                }
                            }
                        }
                        else
                        {
                            // Rows without a code, and Contact rows, come here.
                            if (RelateSettings.AutoClientCode == "Yes")
                            {
                                // Contact rows never receive a generated code.
                                if (strClientType != "Contact")
                                {
                                    strClientcode = GenerateAutoClientCode(intInsertCode, strClientName, strEntityType,
                                                                    strLastname, strDepartment, strManager, strPartner, strOffice);
                                    clsclient.Code = strClientcode.Trim().ToUpper();

                                    intInsertCode = 0;
                                }
                            }
                            else
                            {
                                // Without codes, the client is matched by name in three steps.
                                // First the Name row with this exact name, then a Client of the
                                // same ClientType on that Name, and finally
                                // GetDuplicateClientNameID with the business address ID, so two
                                // clients with the same name are told apart by address.
                                // Apostrophes in the type are doubled for the SQL literal.
                                Int32 intNametemp = GetIbyName("Name", "Name", strClientName.Trim());
                                if (intNametemp > 0)
                                {
                                    intInsertCode =
                                        RelateFunctions.GetIntFieldValue("Client", "ID", "Where ClientType='" + strClientType.Replace("'", "''") + "' and NameId=" + intNametemp);
                                    if (intInsertCode > 0)
                                    {
                                        // A match on name and type alone is not enough; the
                                        // address check decides. Anything other than a positive ID
                                        // is turned into 0, which makes the row a new client.
                                        intInsertCode = GetDuplicateClientNameID(intNametemp, intBID, strClientType);
                                        if (intInsertCode <= 0)
                                        {
                                            intInsertCode = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    // No Name row with this text exists, so the row is a new
                                    // client.
                                    intInsertCode = 0;
                                }
                            }
                            
                        }
                        // New-client path, taken whenever no existing client was matched.
                        if ((intInsertCode <= 0) || (intInsertCode <= 0 && strClientType.Trim() == "Contact"))
                        {
                            // Defaults for a new client: type Client and status Active. These
                            // defaults are applied after validation, so the blank values were
                            // still reported in the checking pass.
                            if (strClientType == "")
                                strClientType = "Client";
                            if (strClientStatus == "")
                                strClientStatus = "Active";
                            // All address lists are cleared so each rebuild starts at index 0. The
                            // business list still holds the four lines added for the duplicate
                            // lookup.
                            arrayListBusinessAddress.Clear();
                            //BUSINESS ADDRESS
                            arrayListBusinessAddress.Clear();
                            arrayListBillingAddress.Clear();
                            arrayListRegisteredAddress.Clear();
                            arrayListStatementAddress.Clear();
                            arrayListOtherAddress.Clear();
                            arrayListBusinessAddress.Clear();
                            // The business address to insert. It repeats the line mapping above,
                            // and adds length messages, the SYSADM user ID and, in the write pass,
                            // creation of missing country, county and city rows.
                            Address insertbusinessaddress = new Address();
                            insertbusinessaddress.Connection = RelateVariables.Conn;
                            insertbusinessaddress.InitializeFieldValue();
                            arrayListBusinessAddress.Add(strBusinessAddress1.Trim());
                            arrayListBusinessAddress.Add(strBusinessAddress2.Trim());
                            arrayListBusinessAddress.Add(strBusinessAddress3.Trim());
                            arrayListBusinessAddress.Add(strBusinessAddress4.Trim());
                            // Same mapping of list index to Address11 to Address14, with each line
                            // cut to 50 characters.
                            for (intAddressIndex = 0; intAddressIndex < arrayListBusinessAddress.Count; intAddressIndex++)
                            {
                                switch (intAddressIndex)
                                {
                                    case 0:
                                        insertbusinessaddress.Address11 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                        if (insertbusinessaddress.Address11.Trim().Length > 50)
                                            insertbusinessaddress.Address11 = insertbusinessaddress.Address11.Trim().Substring(0, 50);
                                        break;
                                    case 1:
                                        insertbusinessaddress.Address12 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                        if (insertbusinessaddress.Address12.Trim().Length > 50)
                                            insertbusinessaddress.Address12 = insertbusinessaddress.Address12.Trim().Substring(0, 50);
                                        break;
                                    case 2:
                                        insertbusinessaddress.Address13 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                        if (insertbusinessaddress.Address13.Trim().Length > 50)
                                            insertbusinessaddress.Address13 = insertbusinessaddress.Address13.Trim().Substring(0, 50);
                                        break;
                                    case 3:
                                        insertbusinessaddress.Address14 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                        if (insertbusinessaddress.Address14.Trim().Length > 50)
                                            insertbusinessaddress.Address14 = insertbusinessaddress.Address14.Trim().Substring(0, 50);
                                        break;
                                }
                            }
                            // Every address, county and city created or updated here, and the
                            // client's Name record, is stamped with the ID of the Staff row whose
                            // code is SYSADM. That lookup is repeated for each object.
                            insertbusinessaddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                            Int32 insertintBCountry = 0;
                            if (strBusinessCountry.Trim() != "")
                            {
                                // A business country over 30 characters is reported and its ID
                                // stays 0.
                                if (strBusinessCountry.Length > 30)
                                {
                                    strMessage = strMessage + " Business country should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    insertintBCountry = RelateFunctions.GetID("Country", "Description",
                                                                              strBusinessCountry);
                                    // The lookup object is created in both passes, but it is only
                                    // filled and inserted when the condition below holds.
                                    StandardLookup insertcountry = new StandardLookup();
                                    // A missing country is added to the Country lookup, in the
                                    // insert pass only.
                                    if (boolInsert && insertintBCountry <= 0)
                                    {
                                        insertcountry.Connection = RelateVariables.Conn;
                                        insertcountry.TableName = "Country";
                                        insertcountry.FieldName = "Description";
                                        insertcountry.Item = strBusinessCountry;
                                        insertcountry.InsertData();
                                        insertintBCountry = insertcountry.GetID();
                                        insertbusinessaddress.CountryID1 = insertintBCountry;
                                    }
                                }
                            }
                            Int32 insertintBCounty = 0;
                            if (strBusinessCounty.Trim() != "")
                            {
                                // A business county over 30 characters is reported and its ID
                                // stays 0.
                                if (strBusinessCounty.Length > 30)
                                {
                                    strMessage = strMessage + " Business county should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    insertintBCounty = RelateFunctions.GetID("County", "Description",
                                                                             strBusinessCounty);
                                    // A missing county is prepared under the country just
                                    // resolved. The && short-circuits, so InsertData runs only in
                                    // the write pass; on success the new ID is read back by
                                    // description.
                                    if (insertintBCounty <= 0)
                                    {
                                        County insertcounty = new County();
                                        insertcounty.Connection = RelateVariables.Conn;
                                        // In the checking pass the country ID here can be 0 or
                                        // less for a country not yet stored. The county object is
                                        // not inserted in that pass, so this has no effect there.
                                        insertcounty.CountryID = insertintBCountry;
                                        insertcounty.Description = strBusinessCounty;
                                        insertcounty.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && insertcounty.InsertData() == true)
                                        {
                                            insertintBCounty = RelateFunctions.GetID("County", "Description",
                                                                             strBusinessCounty);
                                        }

                                    }
                                }
                            }
                            // Country and county are written after both lookups so that IDs
                            // created just above are the ones stored.
                            insertbusinessaddress.Country1 = strBusinessCountry;
                            insertbusinessaddress.CountryID1 = insertintBCountry;
                            insertbusinessaddress.County1 = strBusinessCounty;
                            insertbusinessaddress.CountyID1 = insertintBCounty; ;
                            Int32 insertintBCity = 0;
                            if (strBusinessCity.Trim() != "")
                            {
                                // The business city is reported when it is over 50 characters, and
                                // it is then not looked up.
                                if (strBusinessCity.Length > 50)
                                {
                                    strMessage = strMessage + " Business city should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    insertintBCity = RelateFunctions.GetID("City", "Description", strBusinessCity);
                                    // A missing city is prepared under the resolved country and
                                    // county and is created only in the write pass.
                                    if (insertintBCity <= 0)
                                    {
                                        City insertcity = new City();
                                        insertcity.Connection = RelateVariables.Conn;
                                        insertcity.CountryID = insertintBCountry;
                                        insertcity.CountyID = insertintBCounty; ;
                                        insertcity.Description = strBusinessCity;
                                        insertcity.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && insertcity.InsertData() == true)
                                        {
                                            insertintBCity = RelateFunctions.GetID("City", "Description", strBusinessCity);
                                        }
                                    }
                                    else
                                    {
                                        // For a city that already exists, its stored county ID
                                        // replaces the county resolved from the sheet, so the
                                        // address agrees with the city record. For example a city
                                        // saved under county 4 overrides a sheet county that
                                        // resolved to 9.
                                        City city = new City();
                                        city.Connection = RelateVariables.Conn;
                                        city.ID = insertintBCity;
                                        city.FetchData();
                                        insertbusinessaddress.CountyID1 = city.CountyID;
                                    }
                                }
                            }
                            insertbusinessaddress.City1 = strBusinessCity;
                            insertbusinessaddress.CityID1 = insertintBCity;
                            // A post code over 50 characters is reported and left off the address.
                            if (strBusinessPostCode.Length > 50)
                            {
                                strMessage = strMessage + " Business postal should not exceed 50 character "
                                               + "," + '\n';
                            }
                            else
                            {
                                insertbusinessaddress.PostCode1 = strBusinessPostCode;
                            }
                            // These checks only report: the lines were already cut to 50
                            // characters when they were copied into the address.
                            if (strBusinessAddress1.Length > 50)
                                strMessage = strMessage + " Business address 1 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strBusinessAddress2.Length > 50)
                                strMessage = strMessage + " Business address 2 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strBusinessAddress3.Length > 50)
                                strMessage = strMessage + " Business address 3 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strBusinessAddress4.Length > 50)
                                strMessage = strMessage + " Business address 4 should not exceed 50 character "
                                                  + "," + '\n';
                            // An identical stored address is reused. In the write pass a new one
                            // is inserted only when none exists, and intBID takes its ID. In the
                            // checking pass a new address leaves intBID at 0 or less.
                            intBID = insertbusinessaddress.GetDuplicateAddressID();
                            if (boolInsert == true)
                            {
                                if (intBID <= 0)
                                {
                                    if (insertbusinessaddress.InsertData())
                                    {
                                        intBID = insertbusinessaddress.ID;
                                    }
                                }
                            }

                            //BILLING ADDRESS
                            Address billingaddress = new Address();
                            // Billing address, built the same way as the business one. Its ID in
                            // intHID decides how the business and billing IDs are placed in the
                            // client's first two address slots.
                            billingaddress.Connection = RelateVariables.Conn;
                            billingaddress.InitializeFieldValue();
                            arrayListBillingAddress.Add(strBillingAddress1.Trim());
                            arrayListBillingAddress.Add(strBillingAddress2.Trim());
                            arrayListBillingAddress.Add(strBillingAddress3.Trim());
                            arrayListBillingAddress.Add(strBillingAddress4.Trim());

                            for (intAddressIndex = 0; intAddressIndex < arrayListBillingAddress.Count; intAddressIndex++)
                            {
                                switch (intAddressIndex)
                                {
                                    case 0:
                                        billingaddress.Address11 = arrayListBillingAddress[intAddressIndex].ToString().Trim();
                                        if (billingaddress.Address11.Trim().Length > 50)
                                            billingaddress.Address11 = billingaddress.Address11.Trim().Substring(0, 50);
                                        break;
                                    case 1:
                                        billingaddress.Address12 = arrayListBillingAddress[intAddressIndex].ToString().Trim();
                                        if (billingaddress.Address12.Trim().Length > 50)
                                            billingaddress.Address12 = billingaddress.Address12.Trim().Substring(0, 50);
                                        break;
                                    case 2:
                                        billingaddress.Address13 = arrayListBillingAddress[intAddressIndex].ToString().Trim();
                                        if (billingaddress.Address13.Trim().Length > 50)
                                            billingaddress.Address13 = billingaddress.Address13.Trim().Substring(0, 50);
                                        break;
                                    case 3:
                                        billingaddress.Address14 = arrayListBillingAddress[intAddressIndex].ToString().Trim();
                                        if (billingaddress.Address14.Trim().Length > 50)
                                            billingaddress.Address14 = billingaddress.Address14.Trim().Substring(0, 50);
                                        break;
                                }
                            }
                            // Billing lookups follow the business pattern, except that the billing
                            // city limit is 30 characters.
                            billingaddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                            Int32 intHcountry = 0;
                            if (strBillingCountry.Trim() != "")
                            {
                                if (strBillingCountry.Length > 30)
                                {
                                    strMessage = strMessage + " Billing country should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    intHcountry = RelateFunctions.GetID("Country", "Description",
                                                                              strBillingCountry);
                                    StandardLookup country = new StandardLookup();
                                    // In the write pass a missing billing country is created, and
                                    // its ID is read back with GetID.
                                    if (boolInsert && intHcountry <= 0)
                                    {
                                        country.Connection = RelateVariables.Conn;
                                        country.TableName = "Country";
                                        country.FieldName = "Description";
                                        country.Item = strBillingCountry;
                                        country.InsertData();
                                        intHcountry = country.GetID();
                                        billingaddress.CountryID1 = intHcountry;
                                    }
                                }
                            }
                            Int32 intHcounty = 0;
                            if (strBillingCounty.Trim() != "")
                            {
                                if (strBillingCounty.Length > 30)
                                {
                                    strMessage = strMessage + " Billing county should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    intHcounty = RelateFunctions.GetID("County", "Description",
                                                                             strBillingCounty);
                                    // A missing billing county is prepared under the billing
                                    // country and created only in the write pass.
                                    if (intHcounty <= 0)
                                    {
                                        County county = new County();
                                        county.Connection = RelateVariables.Conn;
                                        county.CountryID = intHcountry;
                                        county.Description = strBillingCounty;
                                        county.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && county.InsertData() == true)
                                        {
                                            intHcounty = RelateFunctions.GetID("County", "Description",
                                                                             strBillingCounty);
                                        }
                                    }
                                }
                            }
                            // The billing country and county text and IDs are written after both
                            // lookups.
                            billingaddress.Country1 = strBillingCountry;
                            billingaddress.CountryID1 = intHcountry;
                            billingaddress.County1 = strBillingCounty;
                            billingaddress.CountyID1 = intHcounty;
                            Int32 intHcity = 0;
                            if (strBillingCity.Trim() != "")
                            {
                                if (strBillingCity.Length > 30)
                                {
                                    strMessage = strMessage + " Billing city should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    intHcity = RelateFunctions.GetID("City", "Description", strBillingCity);
                                    if (intHcity <= 0)
                                    {
                                        City city = new City();
                                        city.Connection = RelateVariables.Conn;
                                        city.CountryID = intHcountry;
                                        city.CountyID = intHcounty;
                                        city.Description = strBillingCity;
                                        city.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && city.InsertData() == true)
                                        {
                                            intHcity = RelateFunctions.GetID("City", "Description", strBillingCity);
                                        }
                                    }
                                    else
                                    {
                                        // An existing billing city supplies its own stored county
                                        // ID to the address, replacing the county resolved from
                                        // the sheet.
                                        City city = new City();
                                        city.Connection = RelateVariables.Conn;
                                        city.ID = intHcity;
                                        city.FetchData();
                                        billingaddress.CountyID1 = city.CountyID;
                                    }
                                }
                            }
                            billingaddress.City1 = strBillingCity;
                            billingaddress.CityID1 = intHcity;
                            // A billing post code over 50 characters is reported and left off.
                            if (strBillingPostCode.Length > 50)
                            {
                                strMessage = strMessage + " Billing postal code should not exceed 50 character "
                                               + "," + '\n';
                            }
                            else
                            {
                                billingaddress.PostCode1 = strBillingPostCode;
                            }
                            if (strBillingAddress1.Length > 50)
                                strMessage = strMessage + " Billing address 1 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strBillingAddress2.Length > 50)
                                strMessage = strMessage + " Billing address 2 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strBillingAddress3.Length > 50)
                                strMessage = strMessage + " Billing address 3 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strBillingAddress4.Length > 50)
                                strMessage = strMessage + " Billing address 4 should not exceed 50 character "
                                                  + "," + '\n';
                            // intHID holds an identical stored billing address, or in the write
                            // pass a newly inserted one; it is 0 or less when there is neither. An
                            // entirely blank billing address is still compared and inserted like
                            // any other.
                            intHID = billingaddress.GetDuplicateAddressID();
                            if (boolInsert == true)
                            {
                                if (intHID <= 0)
                                {
                                    if (billingaddress.InsertData())
                                    {
                                        intHID = billingaddress.ID;
                                    }
                                }
                            }


                            //REGISTERED ADDRESS
                            Address regaddress = new Address();
                            // Registered address, built on the same pattern: country, county and
                            // city are limited to 30 characters, lines and post code to 50. Its ID
                            // in intRID goes to the third address slot.
                            regaddress.Connection = RelateVariables.Conn;
                            regaddress.InitializeFieldValue();

                            arrayListRegisteredAddress.Add(strRegisteredAddress1.Trim());
                            arrayListRegisteredAddress.Add(strRegisteredAddress2.Trim());
                            arrayListRegisteredAddress.Add(strRegisteredAddress3.Trim());
                            arrayListRegisteredAddress.Add(strRegisteredAddress4.Trim());
                            for (intAddressIndex = 0; intAddressIndex < arrayListRegisteredAddress.Count; intAddressIndex++)
                            {
                                switch (intAddressIndex)
                                {
                                    case 0:
                                        regaddress.Address11 = arrayListRegisteredAddress[intAddressIndex].ToString().Trim();
                                        if (regaddress.Address11.Trim().Length > 50)
                                            regaddress.Address11 = regaddress.Address11.Trim().Substring(0, 50);
                                        break;
                                    case 1:
                                        regaddress.Address12 = arrayListRegisteredAddress[intAddressIndex].ToString().Trim();
                                        if (regaddress.Address12.Trim().Length > 50)
                                            regaddress.Address12 = regaddress.Address12.Trim().Substring(0, 50);
                                        break;
                                    case 2:
                                        regaddress.Address13 = arrayListRegisteredAddress[intAddressIndex].ToString().Trim();
                                        if (regaddress.Address13.Trim().Length > 50)
                                            regaddress.Address13 = regaddress.Address13.Trim().Substring(0, 50);
                                        break;
                                    case 3:
                                        regaddress.Address14 = arrayListRegisteredAddress[intAddressIndex].ToString().Trim();
                                        if (regaddress.Address14.Trim().Length > 50)
                                            regaddress.Address14 = regaddress.Address14.Trim().Substring(0, 50);
                                        break;
                                }
                            }
                            regaddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                            Int32 regintHcountry = 0;
                            if (strRegisteredCountry.Trim() != "")
                            {
                                if (strRegisteredCountry.Length > 30)
                                {
                                    strMessage = strMessage + " Register country should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    regintHcountry = RelateFunctions.GetID("Country", "Description",
                                                                              strRegisteredCountry);
                                    StandardLookup lookupcountry = new StandardLookup();
                                    // A missing registered country is created only in the write
                                    // pass.
                                    if (boolInsert && regintHcountry <= 0)
                                    {
                                        lookupcountry.Connection = RelateVariables.Conn;
                                        lookupcountry.TableName = "Country";
                                        lookupcountry.FieldName = "Description";
                                        lookupcountry.Item = strRegisteredCountry;
                                        lookupcountry.InsertData();
                                        regintHcountry = lookupcountry.GetID();
                                        regaddress.CountryID1 = regintHcountry;
                                    }
                                }
                            }
                            Int32 regintHcounty = 0;
                            if (strRegisteredCounty.Trim() != "")
                            {
                                if (strRegisteredCounty.Length > 30)
                                {
                                    strMessage = strMessage + " Register county should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    regintHcounty = RelateFunctions.GetID("County", "Description",
                                                                             strRegisteredCounty);
                                    // A missing registered county is prepared under the registered
                                    // country and inserted only in the write pass.
                                    if (regintHcounty <= 0)
                                    {
                                        County county = new County();
                                        county.Connection = RelateVariables.Conn;
                                        county.CountryID = regintHcountry;
                                        county.Description = strRegisteredCounty;
                                        county.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && county.InsertData() == true)
                                        {
                                            regintHcounty = RelateFunctions.GetID("County", "Description",
                                                                             strRegisteredCounty);
                                        }
                                    }
                                }
                            }
                            regaddress.Country1 = strRegisteredCountry;
                            regaddress.CountryID1 = regintHcountry;
                            regaddress.County1 = strRegisteredCounty;
                            regaddress.CountyID1 = regintHcounty;
                            Int32 regintHcity = 0;
                            if (strRegisteredCity.Trim() != "")
                            {
                                if (strRegisteredCity.Length > 30)
                                {
                                    strMessage = strMessage + " Register city should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    regintHcity = RelateFunctions.GetID("City", "Description", strRegisteredCity);
                                    if (regintHcity <= 0)
                                    {
                                        City city = new City();
                                        city.Connection = RelateVariables.Conn;
                                        city.CountryID = regintHcountry;
                                        city.CountyID = regintHcounty;
                                        city.Description = strRegisteredCity;
                                        city.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && city.InsertData() == true)
                                        {
                                            regintHcity = RelateFunctions.GetID("City", "Description", strRegisteredCity);
                                        }
                                    }
                                    else
                                    {
                                        // An existing registered city supplies its own county ID
                                        // to the address.
                                        City city = new City();
                                        city.Connection = RelateVariables.Conn;
                                        city.ID = regintHcity;
                                        city.FetchData();
                                        regaddress.CountyID1 = city.CountyID;
                                    }
                                }
                            }
                            regaddress.City1 = strRegisteredCity;
                            regaddress.CityID1 = regintHcity;
                            // A registered post code over 50 characters is reported and left off.
                            if (strRegisteredPostCode.Length > 50)
                                strMessage = strMessage + " Register postal code should not exceed 50 character "
                                                    + "," + '\n';
                            else
                                regaddress.PostCode1 = strRegisteredPostCode;
                            // The duplicate lookup runs before the line-length messages. The
                            // messages do not change the address, so the order does not affect the
                            // ID.
                            intRID = regaddress.GetDuplicateAddressID();
                            if (strRegisteredAddress1.Length > 50)
                                strMessage = strMessage + " Register address 1 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strRegisteredAddress2.Length > 50)
                                strMessage = strMessage + " Register address 2 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strRegisteredAddress3.Length > 50)
                                strMessage = strMessage + " Register address 3 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strRegisteredAddress4.Length > 50)
                                strMessage = strMessage + " Register address 4 should not exceed 50 character "
                                                  + "," + '\n';
                            // The address is inserted only in the write pass, and only when no
                            // identical registered address is stored.
                            if (boolInsert == true)
                            {
                                if (intRID <= 0)
                                {
                                    if (regaddress.InsertData())
                                    {
                                        intRID = regaddress.ID;
                                    }
                                }
                            }

                            //STATEMENTPOSTCODE
                            Address statementaddress = new Address();
                            // Statement address, built on the same pattern; intSID goes to the
                            // fourth address slot.
                            statementaddress.Connection = RelateVariables.Conn;
                            statementaddress.InitializeFieldValue();

                            arrayListStatementAddress.Add(strStatementAddress1.Trim());
                            arrayListStatementAddress.Add(strStatementAddress2.Trim());
                            arrayListStatementAddress.Add(strStatementAddress3.Trim());
                            arrayListStatementAddress.Add(strStatementAddress4.Trim());
                            for (intAddressIndex = 0; intAddressIndex < arrayListStatementAddress.Count; intAddressIndex++)
                            {
                                switch (intAddressIndex)
                                {
                                    case 0:
                                        statementaddress.Address11 = arrayListStatementAddress[intAddressIndex].ToString().
                                            Trim();
                                        if (statementaddress.Address11.Trim().Length > 50)
                                            statementaddress.Address11 = statementaddress.Address11.Trim().Substring(0, 50);
                                        break;
                                    case 1:
                                        statementaddress.Address12 = arrayListStatementAddress[intAddressIndex].ToString().Trim();
                                        if (statementaddress.Address12.Trim().Length > 50)
                                            statementaddress.Address12 = statementaddress.Address12.Trim().Substring(0, 50);
                                        break;
                                    case 2:
                                        statementaddress.Address13 = arrayListStatementAddress[intAddressIndex].ToString().Trim();
                                        if (statementaddress.Address13.Trim().Length > 50)
                                            statementaddress.Address13 = statementaddress.Address13.Trim().Substring(0, 50);
                                        break;
                                    case 3:
                                        statementaddress.Address14 = arrayListStatementAddress[intAddressIndex].ToString().Trim();
                                        if (statementaddress.Address14.Trim().Length > 50)
                                            statementaddress.Address14 = statementaddress.Address14.Trim().Substring(0, 50);
                                        break;
                                }
                            }
                            statementaddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                            Int32 statementintHcountry = 0;
                            if (strStatementCountry.Trim() != "")
                            {
                                if (strStatementCountry.Length > 30)
                                {
                                    strMessage = strMessage + " Statement country should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    statementintHcountry = RelateFunctions.GetID("Country", "Description",
                                                                              strStatementCountry);
                                    StandardLookup lookupcountry = new StandardLookup();
                                    // A missing statement country is created only in the write
                                    // pass.
                                    if (boolInsert && statementintHcountry <= 0)
                                    {
                                        lookupcountry.Connection = RelateVariables.Conn;
                                        lookupcountry.TableName = "Country";
                                        lookupcountry.FieldName = "Description";
                                        lookupcountry.Item = strStatementCountry;
                                        lookupcountry.InsertData();
                                        statementintHcountry = lookupcountry.GetID();
                                        statementaddress.CountryID1 = statementintHcountry;
                                    }
                                }
                            }
                            Int32 statementintHcounty = 0;
                            if (strStatementCounty.Trim() != "")
                            {
                                if (strStatementCounty.Length > 30)
                                {
                                    strMessage = strMessage + " Statement county should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    statementintHcounty = RelateFunctions.GetID("County", "Description",
                                                                             strStatementCounty);
                                    // A missing statement county is prepared and inserted only in
                                    // the write pass.
                                    if (statementintHcounty <= 0)
                                    {
                                        County county = new County();
                                        county.Connection = RelateVariables.Conn;
                                        county.CountryID = statementintHcountry;
                                        county.Description = strStatementCounty;
                                        county.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && county.InsertData() == true)
                                        {
                                            statementintHcounty = RelateFunctions.GetID("County", "Description",
                                                                             strStatementCounty);
                                        }

                                    }
                                }
                            }
                            statementaddress.Country1 = strStatementCountry;
                            statementaddress.CountryID1 = statementintHcountry;
                            statementaddress.County1 = strStatementCounty;
                            statementaddress.CountyID1 = statementintHcounty;
                            Int32 statementintHcity = 0;
                            if (strStatementCity.Trim() != "")
                            {
                                if (strStatementCity.Length > 30)
                                {
                                    strMessage = strMessage + " Statement city should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    statementintHcity = RelateFunctions.GetID("City", "Description", strStatementCity);
                                    if (statementintHcity <= 0)
                                    {
                                        City city = new City();
                                        city.Connection = RelateVariables.Conn;
                                        city.CountryID = statementintHcountry;
                                        city.CountyID = statementintHcounty;
                                        city.Description = strStatementCity;
                                        city.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && city.InsertData() == true)
                                        {
                                            statementintHcity = RelateFunctions.GetID("City", "Description", strStatementCity);
                                        }

                                    }
                                    else
                                    {
                                        // An existing statement city supplies its own county ID to
                                        // the address.
                                        City city = new City();
                                        city.Connection = RelateVariables.Conn;
                                        city.ID = statementintHcity;
                                        city.FetchData();
                                        statementaddress.CountyID1 = city.CountyID;
                                    }
                                }
                            }
                            statementaddress.City1 = strStatementCity;
                            statementaddress.CityID1 = statementintHcity;
                            if (strStatementPostCode.Length > 50)
                                strMessage = strMessage + " Statement postal code should not exceed 50 character "
                                   + "," + '\n';
                            else
                                statementaddress.PostCode1 = strStatementPostCode;

                            // intSID holds an identical stored statement address, or 0 or less
                            // when there is none.
                            intSID = statementaddress.GetDuplicateAddressID();

                            if (strStatementAddress1.Length > 50)
                                strMessage = strMessage + " Statement address 1 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strStatementAddress2.Length > 50)
                                strMessage = strMessage + " Statement address 2 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strStatementAddress3.Length > 50)
                                strMessage = strMessage + " Statement address 3 should not exceed 50 character "
                                                  + "," + '\n';
                            if (strStatementAddress4.Length > 50)
                                strMessage = strMessage + " Statement address 4 should not exceed 50 character "
                                                  + "," + '\n';
                            else if (boolInsert == true)
                            {
                                if (intSID <= 0)
                                {
                                    if (statementaddress.InsertData())
                                    {
                                        intSID = statementaddress.ID;
                                    }
                                }
                            }


                            //Others
                            Address otheraddress = new Address();
                            // Other address, built on the same pattern; intOID goes to the fifth
                            // address slot. Unlike the other addresses, an existing city does not
                            // replace the county ID here.
                            otheraddress.Connection = RelateVariables.Conn;
                            otheraddress.InitializeFieldValue();

                            arrayListOtherAddress.Add(strOtherAddress1.Trim());
                            arrayListOtherAddress.Add(strOtherAddress2.Trim());
                            arrayListOtherAddress.Add(strOtherAddress3.Trim());
                            arrayListOtherAddress.Add(strOtherAddress4.Trim());
                            for (intAddressIndex = 0; intAddressIndex < arrayListOtherAddress.Count; intAddressIndex++)
                            {
                                switch (intAddressIndex)
                                {
                                    case 0:
                                        otheraddress.Address11 = arrayListOtherAddress[intAddressIndex].ToString().
                                            Trim();
                                        if (otheraddress.Address11.Trim().Length > 50)
                                            otheraddress.Address11 = otheraddress.Address11.Trim().Substring(0, 50);
                                        break;
                                    case 1:
                                        otheraddress.Address12 = arrayListOtherAddress[intAddressIndex].ToString().Trim();
                                        if (otheraddress.Address12.Trim().Length > 50)
                                            otheraddress.Address12 = otheraddress.Address12.Trim().Substring(0, 50);
                                        break;
                                    case 2:
                                        otheraddress.Address13 = arrayListOtherAddress[intAddressIndex].ToString().Trim();
                                        if (otheraddress.Address13.Trim().Length > 50)
                                            otheraddress.Address13 = otheraddress.Address13.Trim().Substring(0, 50);
                                        break;
                                    case 3:
                                        otheraddress.Address14 = arrayListOtherAddress[intAddressIndex].ToString().Trim();
                                        if (otheraddress.Address14.Trim().Length > 50)
                                            otheraddress.Address14 = otheraddress.Address14.Trim().Substring(0, 50);
                                        break;
                                }
                            }
                            otheraddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                            Int32 otherintHcountry = 0;
                            if (strOtherCountry.Trim() != "")
                            {
                                if (strOtherCountry.Length > 30)
                                {
                                    strMessage = strMessage + " Others country should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    otherintHcountry = RelateFunctions.GetID("Country", "Description",
                                                                              strOtherCountry);
                                    StandardLookup lookupcountry = new StandardLookup();
                                    // A missing other-address country is created only in the write
                                    // pass.
                                    if (boolInsert && otherintHcountry <= 0)
                                    {
                                        lookupcountry.Connection = RelateVariables.Conn;
                                        lookupcountry.TableName = "Country";
                                        lookupcountry.FieldName = "Description";
                                        lookupcountry.Item = strOtherCountry;
                                        lookupcountry.InsertData();
                                        otherintHcountry = lookupcountry.GetID();
                                        otheraddress.CountryID1 = otherintHcountry;
                                    }
                                }
                            }
                            Int32 otherintHcounty = 0;
                            if (strOtherCounty.Trim() != "")
                            {
                                if (strOtherCounty.Length > 30)
                                {
                                    strMessage = strMessage + " Others county should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    otherintHcounty = RelateFunctions.GetID("County", "Description",
                                                                             strOtherCounty);
                                    // A missing other-address county is prepared and inserted only
                                    // in the write pass.
                                    if (otherintHcounty <= 0)
                                    {
                                        County county = new County();
                                        county.Connection = RelateVariables.Conn;
                                        county.CountryID = otherintHcountry;
                                        county.Description = strOtherCounty;
                                        county.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && county.InsertData() == true)
                                        {
                                            otherintHcounty = RelateFunctions.GetID("County", "Description",
                                                                             strOtherCounty);
                                        }
                                    }
                                }
                            }
                            otheraddress.Country1 = strOtherCountry;
                            otheraddress.CountryID1 = otherintHcountry;
                            otheraddress.County1 = strOtherCounty;
                            otheraddress.CountyID1 = otherintHcounty;
                            Int32 otherintHcity = 0;
                            if (strOtherCity.Trim() != "")
                            {
                                if (strOtherCity.Length > 30)
                                {
                                    strMessage = strMessage + " Others city should not exceed 30 character "
                                                       + "," + '\n';
                                }
                                else
                                {
                                    otherintHcity = RelateFunctions.GetID("City", "Description", strOtherCity);
                                    if (otherintHcity <= 0)
                                    {
                                        City city = new City();
                                        city.Connection = RelateVariables.Conn;
                                        city.CountryID = otherintHcountry;
                                        city.CountyID = otherintHcounty;
                                        city.Description = strOtherCity;
                                        city.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                        if (boolInsert && city.InsertData() == true)
                                        {
                                            otherintHcity = RelateFunctions.GetID("City", "Description", strOtherCity);
                                        }
                                    }
                                }
                            }
                            otheraddress.City1 = strOtherCity;
                            otheraddress.CityID1 = otherintHcity;
                            // An other-address post code over 50 characters is reported and left
                            // off.
                            if (strOtherPostCode.Length > 50)
                            {
                                strMessage = strMessage + " Others postal code should not exceed 50 character "
                                                   + "," + '\n';
                            }
                            else
                            {
                                otheraddress.PostCode1 = strOtherPostCode;
                            }
                            // intOID holds an identical stored other address. In the write pass
                            // one is inserted below when none exists.
                            intOID = otheraddress.GetDuplicateAddressID();
                            if (strOtherAddress1.Length > 50)
                            {
                                strMessage = strMessage + " Others Address 1 should not exceed 50 character "
                                                  + "," + '\n';
                            }
                            if (strOtherAddress2.Length > 50)
                            {
                                strMessage = strMessage + " Others Address 2 should not exceed 50 character "
                                                  + "," + '\n';
                            }
                            if (strOtherAddress3.Length > 50)
                            {
                                strMessage = strMessage + " Others Address 3 should not exceed 50 character "
                                                  + "," + '\n';
                            }
                            if (strOtherAddress4.Length > 50)
                            {
                                strMessage = strMessage + " Others Address 4 should not exceed 50 character "
                                                  + "," + '\n';
                            }
                            if (boolInsert == true)
                            {
                                if (intOID <= 0)
                                {
                                    if (otheraddress.InsertData())
                                    {
                                        intOID = otheraddress.ID;
                                    }
                                }
                            }

                            // Initialises the client fields after the partner, manager, lead-staff
                            // and office IDs and the code were placed on clsclient above. Each of
                            // those is assigned again further down, so their final values come
                            // from the later lines.
                            clsclient.InitDatabaseFields();
                            clsclient.EntityTypeID = intEntityType;
                            // Every new client is saved with SendMail set to Yes.
                            clsclient.SendMail = "Yes";
                            // objName is the Name record the new client points to through NameID.
                            // It is inserted in the write pass only when no Name row with the
                            // final name text exists yet.
                            NameMaster objName = new NameMaster();
                            objName.Connection = RelateVariables.Conn;
                            objName.InitDatabaseFields();
                            // The name is cut to 100 characters, matching the limit reported
                            // earlier.
                            if (strClientName.Length > 100)
                            {
                                strClientName = strClientName.Substring(0, 100);
                            }
                            // Separate name parts override NAME. The name becomes title, forename,
                            // middle name and surname joined by single spaces, and Trim after each
                            // step removes the leading space left by a blank part. Title Mr,
                            // forename First and surname Last give Mr First Last; a surname alone
                            // gives Last.
                            if (strForename.Trim() != "" || strMiddlename.Trim() != "" || strSurname.Trim() != "")
                            {

                                strClientName = "";
                                if (strTitle != "")
                                    strClientName = strTitle.Trim();

                                if (strForename != "")
                                    strClientName = strClientName + " " + strForename.Trim();

                                if (strMiddlename != "")
                                    strClientName = strClientName + " " + strMiddlename.Trim();

                                strClientName = strClientName.Trim();


                                if (strSurname != "")
                                    strClientName = strClientName + " " + strSurname.Trim();

                                strClientName = strClientName.Trim();

                                strAllNames = strClientName.Trim();

                                objName.Name = strClientName.Trim();
                            }
                            else if (strClientName.Trim() != "")
                            {
                                // With only NAME given, the name is stored as written.
                                strAllNames = strClientName.Trim();

                                objName.Name = strClientName.Trim();
                            }
                            //CREATE NAME FOR INDIVIDUAL
                            if (strEntityType == "Individual" || strEntityType == "Director")
                            {
                                // Individuals and directors get the name split into the Name
                                // record's first, middle and last names and salutations; the
                                // client's own name fields are not touched here.
                                if (strSurname.Trim() != "" || strMiddlename.Trim() != "" || strForename.Trim() != "")
                                {

                                    // The title is normalised before lookup. Dr, Mr, Mrs, Ms and
                                    // Prof gain a full stop, Dr. and Miss stay as they are, and
                                    // any other value is looked up as written. A NameTitle row
                                    // with that description sets TitleID.
                                    if (strTitle.Length > 0)
                                    {
                                        strFormalSalutation = strTitle;
                                        switch (strFormalSalutation)
                                        {
                                            case "Dr": strFormalSalutation = "Dr."; break;
                                            case "Dr.": strFormalSalutation = "Dr."; break;
                                            case "Mr": strFormalSalutation = "Mr."; break;
                                            case "Mrs": strFormalSalutation = "Mrs."; break;
                                            case "Ms": strFormalSalutation = "Ms."; break;
                                            case "Miss": strFormalSalutation = "Miss"; break;
                                            case "Prof": strFormalSalutation = "Prof."; break;
                                        }

                                        intNameTitleID =
                                            RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                        if (intNameTitleID > 0)
                                        {
                                            // intIndex is still 0 on this path, so this call only
                                            // trims; the name is rebuilt from the parts just
                                            // below.
                                            strClientName = strClientName.Substring(intIndex).Trim();
                                            objName.TitleID = intNameTitleID;
                                        }
                                    }
                                    // For individuals the stored name leaves out the title and is
                                    // Forename Middlename Surname, for example First Last.
                                    strClientName = "";
                                    if (strForename != "")
                                        strClientName = strForename.Trim();

                                    if (strMiddlename != "")
                                        strClientName = strClientName + " " + strMiddlename.Trim();

                                    strClientName = strClientName.Trim();

                                    if (strSurname != "")
                                        strClientName = strClientName + " " + strSurname.Trim();

                                    strClientName = strClientName.Trim();

                                    objName.Name = strClientName.Trim();

                                    // The three parts are copied to the Name record as given in
                                    // their own columns.
                                    objName.FirstName = strForename.Trim();
                                    objName.MiddleName = strMiddlename.Trim();
                                    objName.LastName = strSurname.Trim();

                                    // The informal salutation is the forename.
                                    objName.InformalSalutation = strForename.Trim();
                                }
                                else if (strClientName.Trim() != "")
                                {
                                    // Only NAME was given, so it is split. The whole string first
                                    // becomes both Name and FirstName, so a one-word name such as
                                    // Single ends up as the first name only.
                                    if (strClientName.Length > 100)
                                    {
                                        strClientName = strClientName.Substring(0, 100);
                                    }
                                    objName.Name = strClientName.Trim();
                                    strFirstname = strClientName.Trim();
                                    objName.FirstName = strClientName.Trim();

                                    // The first word is tried as a title. For Mr First Middle
                                    // Last, intIndex is 2 and Mr becomes Mr.; if a NameTitle row
                                    // Mr. exists, the title is dropped to leave First Middle Last
                                    // and TitleID is set. If no title matches, the first word
                                    // stays part of the name.
                                    intIndex = strClientName.IndexOf(' ');
                                    if (intIndex > 0)
                                    {
                                        strFormalSalutation = strClientName.Substring(0, intIndex).Trim();
                                        switch (strFormalSalutation)
                                        {
                                            case "Dr": strFormalSalutation = "Dr."; break;
                                            case "Dr.": strFormalSalutation = "Dr."; break;
                                            case "Mr": strFormalSalutation = "Mr."; break;
                                            case "Mrs": strFormalSalutation = "Mrs."; break;
                                            case "Ms": strFormalSalutation = "Ms."; break;
                                            case "Miss": strFormalSalutation = "Miss"; break;
                                            case "Prof": strFormalSalutation = "Prof."; break;
                                        }

                                        intNameTitleID =
                                            RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                        if (intNameTitleID > 0)
                                        {
                                            strClientName = strClientName.Substring(intIndex).Trim();
                                            objName.TitleID = intNameTitleID;
                                        }
                                    }

                                    // The next word becomes the first name and the rest
                                    // provisionally the last name: First Middle Last gives
                                    // FirstName First and LastName Middle Last.
                                    intIndex1 = strClientName.IndexOf(' ');
                                    if (intIndex1 > 0)
                                    {
                                        strClientName = strClientName.Trim();
                                        strFirstname = strClientName.Substring(0, intIndex1).Trim();
                                        strClientName = strClientName.Substring(intIndex1).Trim();
                                        objName.FirstName = strFirstname;
                                        objName.LastName = strClientName;
                                    }
                                    // With another space left, everything before the last space
                                    // becomes the middle name and the final word the last name.
                                    // Middle Last gives Middle and Last; for A B C D, once A is
                                    // taken as the first name, B C is the middle name and D the
                                    // last.
                                    intIndex2 = strClientName.IndexOf(' ');
                                    if (intIndex2 > 0)
                                    {
                                        strClientName = strClientName.Trim();
                                        strMiddlename1 = strClientName.Substring(0, intIndex2).Trim();

                                        intIndex3 = strClientName.LastIndexOf(' ');
                                        if (intIndex3 <= 0)
                                            objName.LastName = strMiddlename1;
                                        else
                                        {
                                            strClientName = strClientName.Trim();
                                            strMiddlename1 = strClientName.Substring(0, intIndex3).Trim();
                                            objName.MiddleName = strMiddlename1;

                                            strClientName = strClientName.Trim();
                                            strLastname = strClientName.Substring(intIndex3).Trim();
                                            objName.LastName = strLastname;
                                        }
                                    }

                                    // The parts are read back from objName and joined again
                                    // without the title, so the stored name is First Middle Last.
                                    strFirstname = objName.FirstName;
                                    strMiddlename1 = objName.MiddleName;
                                    strLastname = objName.LastName;

                                    if (strFirstname != "")
                                        strClientName = strFirstname.Trim();

                                    if (strMiddlename1 != "")
                                        strClientName = strClientName + " " + strMiddlename1.Trim();

                                    strClientName = strClientName.Trim();

                                    if (strLastname != "")
                                        strClientName = strClientName + " " + strLastname.Trim();

                                    strClientName = strClientName.Trim();

                                    objName.Name = strClientName.Trim();

                                    // With a recognised title, the formal salutation is the title
                                    // plus the last name, for example Mr. Last, and the title text
                                    // is stored too.
                                    if (intNameTitleID > 0)
                                    {
                                        objName.FormalSalutation = strFormalSalutation + " " + strLastname;
                                        objName.Title = strFormalSalutation.Trim();
                                    }
                                    // The informal salutation is the first name found by the
                                    // split.
                                    objName.InformalSalutation = strFirstname.Trim();

                                    strFirstname = objName.FirstName;
                                    strMiddlename1 = objName.MiddleName;
                                    strLastname = objName.LastName;
                                }
                            }
                            // Sole traders and schools keep the name parts on the Name record and
                            // also set the client's PersonalName. With only NAME given, they fill
                            // the client's own title and name fields instead.
                            if (strEntityType == "Sole Trader" || strEntityType == "School")
                            {
                                if (strSurname.Trim() != "" || strMiddlename.Trim() != "" || strForename.Trim() != "")
                                {
                                    if (strTitle.Length > 0)
                                    {
                                        strFormalSalutation = strTitle;
                                        switch (strFormalSalutation)
                                        {
                                            case "Dr": strFormalSalutation = "Dr."; break;
                                            case "Dr.": strFormalSalutation = "Dr."; break;
                                            case "Mr": strFormalSalutation = "Mr."; break;
                                            case "Mrs": strFormalSalutation = "Mrs."; break;
                                            case "Ms": strFormalSalutation = "Ms."; break;
                                            case "Miss": strFormalSalutation = "Miss"; break;
                                            case "Prof": strFormalSalutation = "Prof."; break;
                                        }

                                        // The normalised title sets TitleID on the Name record
                                        // when a NameTitle row matches.
                                        intNameTitleID =
                                            RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                        if (intNameTitleID > 0)
                                        {
                                            strClientName = strClientName.Substring(intIndex).Trim();
                                            objName.TitleID = intNameTitleID;
                                        }
                                    }

                                    // Unlike individuals, the title stays in the name here, as in
                                    // Mr First Last. The raw Title cell is used, not the
                                    // normalised form.
                                    if (strTitle != "")
                                        strClientName = strTitle.Trim();

                                    if (strForename != "")
                                        strClientName = strClientName + " " + strForename.Trim();

                                    strClientName = strClientName.Trim();

                                    if (strMiddlename != "")
                                        strClientName = strClientName + " " + strMiddlename.Trim();

                                    strClientName = strClientName.Trim();

                                    if (strSurname != "")
                                        strClientName = strClientName + " " + strSurname.Trim();

                                    strClientName = strClientName.Trim();

                                    objName.Name = strClientName.Trim();

                                    objName.FirstName = strForename.Trim();
                                    objName.MiddleName = strMiddlename.Trim();
                                    objName.LastName = strSurname.Trim();

                                    // PersonalName on the client gets the same text as the Name
                                    // record.
                                    clsclient.PersonalName = strClientName.Trim();
                                }
                                else if (strClientName.Trim() != "")
                                {
                                    // NAME only: the string is split into the client's own fields.
                                    // strFirstname starts as the whole name, so a one-word name
                                    // becomes the first name.
                                    strFirstname = strClientName.Trim();
                                    intIndex = strClientName.Trim().IndexOf(' ');
                                    if (intIndex > 0)
                                    {
                                        // The first word is tried as a title, normalised as for
                                        // individuals.
                                        strFormalSalutation = strClientName.Substring(0, intIndex).Trim();
                                        switch (strFormalSalutation)
                                        {
                                            case "Dr": strFormalSalutation = "Dr."; break;
                                            case "Dr.": strFormalSalutation = "Dr."; break;
                                            case "Mr": strFormalSalutation = "Mr."; break;
                                            case "Mrs": strFormalSalutation = "Mrs."; break;
                                            case "Ms": strFormalSalutation = "Ms."; break;
                                            case "Miss": strFormalSalutation = "Miss"; break;
                                            case "Prof": strFormalSalutation = "Prof."; break;
                                        }

                                        intNameTitleID =
                                            RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                        // When the title is found it is removed, and TitleID and
                                        // FirstName are set on the client. When it is not found,
                                        // strFormalSalutation is cleared, so the name keeps its
                                        // first word and gains no salutation.
                                        if (intNameTitleID > 0)
                                        {
                                            strClientName = strClientName.Substring(intIndex).Trim();
                                            clsclient.TitleID = intNameTitleID;
                                            strFirstname = strClientName;
                                            clsclient.FirstName = strFirstname;

                                        }
                                        else
                                            strFormalSalutation = "";
                                    }


                                    // Splits the first name from the rest, and holds the rest as
                                    // the last name until a further split finds a middle name. Dr
                                    // First Last, once Dr. is removed, gives first name First and
                                    // last name Last.
                                    intIndex4 = strClientName.Trim().IndexOf(' ');
                                    if (intIndex4 > 0)
                                    {
                                        strClientName = strClientName.Trim();
                                        strFirstname = strClientName.Substring(0, intIndex4).Trim();
                                        strClientName = strClientName.Substring(intIndex4).Trim();
                                        clsclient.FirstName = strFirstname;
                                        strLastname = strClientName.Trim();
                                    }
                                    // With a space still left, the words before the last space
                                    // become the middle name and the last word the last name.
                                    intIndex5 = strClientName.Trim().IndexOf(' ');
                                    if (intIndex5 > 0)
                                    {
                                        strClientName = strClientName.Trim();
                                        strMiddlename1 = strClientName.Substring(0, intIndex5).Trim();

                                        intIndex6 = strClientName.Trim().LastIndexOf(' ');
                                        if (intIndex6 <= 0)
                                            clsclient.LastName = strMiddlename1;
                                        else
                                        {
                                            strClientName = strClientName.Trim();
                                            strMiddlename1 = strClientName.Substring(0, intIndex6).Trim();
                                            clsclient.MiddleName = strMiddlename1;

                                            strClientName = strClientName.Trim();
                                            strLastname = strClientName.Substring(intIndex6).Trim();
                                            clsclient.LastName = strLastname;
                                        }
                                    }


                                    // With a recognised title the client gets a formal salutation
                                    // such as Dr. Last, and the title text.
                                    if (intNameTitleID > 0)
                                    {
                                        clsclient.FormalSalutation = strFormalSalutation + " " + strLastname;
                                        clsclient.Title = strFormalSalutation.Trim();
                                    }
                                    clsclient.InformalSalutation = strFirstname.Trim();

                                    // The client name is rebuilt from the first, middle and last
                                    // names. A blank middle name is absorbed by the Trim calls,
                                    // giving for example First Last.
                                    strClientName = strFirstname;
                                    strClientName = strClientName.Trim();
                                    strClientName = strClientName + " " + strMiddlename1;
                                    strClientName = strClientName.Trim();
                                    strClientName = strClientName + " " + strLastname;
                                    strClientName = strClientName.Trim();

                                    clsclient.Name = strClientName;

                                    // PersonalName adds the salutation: Dr. First Last, or just
                                    // First Last when no title matched. strClientName keeps this
                                    // text, so the Name lookup and FileAs below use it.
                                    strClientName = strFormalSalutation + " " + strClientName.Trim();
                                    clsclient.PersonalName = strClientName.Trim();
                                }
                            }


                            // The Name record is stamped with the SYSADM staff ID and the current
                            // time, used for both the created and the last-changed fields.
                            objName.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                            objName.CreatedOn = System.DateTime.Now;
                            objName.LastChangedOn = System.DateTime.Now;
                            // An existing Name row with exactly the final name text is reused.
                            // Only in the write pass, and only when none exists, is objName
                            // inserted, after which its stored parts are read back.
                            intNameId = RelateFunctions.GetID("Name", "Name", strClientName.Trim());
                            if (boolInsert == true)
                            {
                                if (intNameId <= 0)
                                {
                                    if (objName.InsertData())
                                    {
                                        intNameId = objName.ID;
                                        strFirstname = objName.FirstName;
                                        strMiddlename1 = objName.MiddleName;
                                        strLastname = objName.LastName;
                                    }
                                }
                            }
                            // NameID is set even when it is 0 or less, as it is for a new name in
                            // the checking pass.
                            clsclient.NameID = intNameId;

                            // Places the first two addresses. With no billing address (intHID 0)
                            // the business ID goes to AddrID1, or to AddrID2 when AddrID1 already
                            // holds a value; otherwise business goes to slot 1 and billing to slot
                            // 2. For example intBID 40 and intHID 0 with AddrID1 at 0 give AddrID1
                            // 40.
                            if (intHID == 0)
                            {
                                if (clsclient.AddrID1 > 0)
                                    clsclient.AddrID2 = intBID;
                                else
                                    clsclient.AddrID1 = intBID;
                            }
                            else
                            {
                                clsclient.AddrID1 = intBID;
                                clsclient.AddrID2 = intHID;
                            }

                            // Registered, statement and other address IDs go to slots 3 to 5 as
                            // found, including 0 or less when nothing was found or inserted.
                            clsclient.AddrID3 = intRID;
                            clsclient.AddrID4 = intSID;
                            clsclient.AddrID5 = intOID;
                            clsclient.ClientType = strClientType;
                            // Year end and annual return date are stored both as a date and as
                            // text made of the two-digit day and the abbreviated month name
                            // (format dd-MMM, current culture). A date that does not parse adds a
                            // message and leaves the field unchanged.
                            if (strYearEnd.Trim() != "" && strYearEnd.Trim() != null)
                            {
                                try
                                {
                                    clsclient.YearEnd = Convert.ToDateTime(strYearEnd.Trim());
                                    clsclient.YearEndDayMonth = Convert.ToDateTime(strYearEnd.Trim()).ToString("dd-MMM");
                                }
                                catch
                                {
                                    strMessage = strMessage + " Invalid year end" + "," + '\n';
                                }
                            }
                            if (strARDate.Trim() != "" && strARDate.Trim() != null)
                            {
                                try
                                {
                                    clsclient.ARDate = Convert.ToDateTime(strARDate.Trim());
                                    clsclient.ARDateDayMonth = Convert.ToDateTime(strARDate.Trim()).ToString("dd-MMM");
                                }
                                catch
                                {
                                    strMessage = strMessage + " Invalid annual return date" + "," + '\n';
                                }
                            }
                            // The take-on date is stored as a full date only.
                            if (strTakeOnDate.Trim() != "" && strTakeOnDate.Trim() != null)
                            {
                                try
                                {
                                    clsclient.TakeOnDate = Convert.ToDateTime(strTakeOnDate.Trim());
                                }
                                catch
                                {
                                    strMessage = strMessage + " Invalid take on date" + "," + '\n';
                                }
                            }
                            // On the new-client path each contact field is assigned even when
                            // blank, so a blank cell is saved as an empty value.
                            if (strPhone.Trim().Length > 50)
                            {
                                strMessage = strMessage + " Phone 1 should not exceed 50 character" + "," + '\n';
                            }
                            else
                            {
                                clsclient.Phone1 = strPhone.Trim();
                            }
                            if (strPhone2.Trim().Length > 50)
                            {
                                strMessage = strMessage + " Phone 2 should not exceed 50 character" + "," + '\n';
                            }
                            else
                            {
                                clsclient.Phone2 = strPhone2.Trim();
                            }
                            if (strFax.Trim().Length > 50)
                            {
                                strMessage = strMessage + " Fax no should not exceed 50 character" + "," + '\n';
                            }
                            else
                            {
                                clsclient.Fax = strFax.Trim();
                            }
                            if (strMobile.Trim().Length > 50)
                            {
                                strMessage = strMessage + " Mobile 1 should not exceed 50 character" + "," + '\n';
                            }
                            else
                            {
                                clsclient.Mobile1 = strMobile.Trim();
                            }
                            if (strMobile2.Trim().Length > 50)
                            {
                                strMessage = strMessage + " Mobile 2 should not exceed 50 character" + "," + '\n';
                            }
                            else
                            {
                                clsclient.Mobile2 = strMobile2.Trim();
                            }
                            // The email length is checked before trimming, so surrounding spaces
                            // count toward the 2048 limit.
                            if (strEmail.Length > 2048)
                                strMessage = strMessage + " Email 1 should not exceed 2048 character" + "," + '\n';
                            else
                                clsclient.Email1 = strEmail.Trim();

                            if (strEmail2.Length > 2048)
                                strMessage = strMessage + " Email 2 should not exceed 2048 character" + "," + '\n';
                            else
                                clsclient.Email2 = strEmail2.Trim();

                            // A web address over 100 characters is reported and not stored.
                            if (strWeb.Length > 100)
                                strMessage = strMessage + " Web address should not exceed 100 character" + "," + '\n';
                            else
                                clsclient.Web = strWeb.Trim();

                            if (strRef1.Trim().Length > 50)
                            {
                                strMessage = strMessage + " TaxRef1 should not exceed 50 character" + "," + '\n';
                            }
                            else
                            {
                                clsclient.Ref1 = strRef1.Trim();
                            }
                            if (strRef2.Trim().Length > 50)
                            {
                                strMessage = strMessage + " TaxRef2 should not exceed 50 character" + "," + '\n';
                            }
                            else
                            {
                                clsclient.Ref2 = strRef2.Trim();
                            }
                            if (strRef3.Trim().Length > 50)
                            {
                                strMessage = strMessage + " TaxRef3 should not exceed 50 character" + "," + '\n';
                            }
                            else
                            {
                                clsclient.Ref3 = strRef3.Trim();
                            }
                            if (strRef4.Trim().Length > 50)
                            {
                                strMessage = strMessage + " TaxRef4 should not exceed 50 character" + "," + '\n';
                            }
                            else
                            {
                                // TaxRef4 is stored as the VAT number.
                                clsclient.VATNumber = strRef4.Trim();
                            }
                            // OtherRef allows only 20 characters, less than the 50 allowed for the
                            // tax references.
                            if (strOtherRef.Trim().Length > 20)
                            {
                                strMessage = strMessage + " OtherRef should not exceed 20 character" + "," + '\n';
                            }
                            else
                            {
                                clsclient.OtherRef = strOtherRef.Trim();
                            }
                            // FileAs takes the final name text, which for sole traders given only
                            // NAME includes the salutation.
                            clsclient.FileAs = strClientName.Trim();

                            // A blank status becomes Active and is turned into a ClientStatus ID
                            // by description.
                            if (strClientStatus.Trim() == "") strClientStatus = "Active";
                            if (strClientStatus != "")
                            {
                                clsclient.StatusID = RelateFunctions.GetID("ClientStatus", "Description", strClientStatus);
                            }
                            Int32 intBusinessType = 0;
                            if (strBusinessType.Trim() != "")
                            {
                                // A business type without a matching row gives an ID of 0 or less
                                // with no message.
                                intBusinessType = RelateFunctions.GetID("BusinessType", "Description", strBusinessType.Trim());
                                clsclient.BusinessTypeID = intBusinessType;
                            }
                            // Staff IDs are assigned again after InitDatabaseFields, straight from
                            // the name lookup. The role checks above only decide whether a message
                            // is logged.
                            if (strPartner.Trim() != "")
                            {
                                intPartnerId = GetIbyName("Staff", "Name", strPartner.Trim());
                                clsclient.PartnerID = intPartnerId;
                            }
                            if (strManager.Trim() != "")
                            {
                                intManagerId = GetIbyName("Staff", "Name", strManager.Trim());
                                clsclient.ManagerID = intManagerId;
                            }
                            if (strLeadStaff.Trim() != "")
                            {
                                intLeadStaffId = GetIbyName("Staff", "Name", strLeadStaff.Trim());
                                clsclient.LeadStaffID = intLeadStaffId;
                            }
                            if (strOffice.Trim() != "")
                            {
                                intOfficeId = RelateFunctions.GetID("Office", "Description", strOffice.Trim());
                                clsclient.OfficeID = intOfficeId;
                            }
                            if (strDepartment.Trim() != "")
                            {
                                intDepartmentID = RelateFunctions.GetID("Department", "Description", strDepartment.Trim());
                                clsclient.DeptID = intDepartmentID;
                            }
                            // The default billing code must be a detail-level nominal code.
                            // Apostrophes are doubled so that a code such as O'K becomes O''K
                            // inside the SQL literal.
                            Int32 intDefaultBillcode = 0;
                            if (strDefaultBill.Trim() != "")
                            {
                                intDefaultBillcode = 0;
                                intDefaultBillcode = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", " where AccType='Detail' and code='" + strDefaultBill.Replace("'", "''") + "'");
                                if (intDefaultBillcode <= 0)
                                {
                                    strMessage = strMessage + " Default billing code/ nominal code as :" + strDefaultBill.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                    clsclient.NominalID = intDefaultBillcode;
                            }
                            Int32 intDefaultVATCode = 0;
                            if (strDefaultVAT.Trim() != "")
                            {
                                intDefaultVATCode = 0;
                                // A matching VAT code brings its code, its ID and its rate, the
                                // rate read with GetDouble from the VATRate row.
                                intDefaultVATCode = RelateFunctions.GetID("VATRate", "Code", strDefaultVAT.Trim());
                                if (intDefaultVATCode <= 0)
                                {
                                    strMessage = strMessage + " VAT Code  :" + strDefaultVAT.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                {
                                    clsclient.VATCode = strDefaultVAT;
                                    clsclient.VATID = intDefaultVATCode;
                                    clsclient.VATRate = RelateFunctions.GetDouble("VATRate", "Rate", intDefaultVATCode);
                                }
                            }
                            Int32 intCurrency = 0;
                            if (strCurrency.Trim() != "")
                            {
                                // The currency is tried by code and then by description, both
                                // upper-cased; when neither matches, the currency is reported.
                                intCurrency = RelateFunctions.GetID("Currency", "Code", strCurrency.Trim().ToUpper());
                                if (intCurrency <= 0)
                                {
                                    intCurrency = RelateFunctions.GetID("Currency", "Description", strCurrency.Trim().ToUpper());
                                    if (intCurrency <= 0)
                                    {
                                        strMessage = strMessage + " Currency  :" + strCurrency.Trim() + " is not found in the database," + '\n';
                                    }
                                }
                                else
                                    clsclient.CurrencyID = intCurrency;
                            }
                            Int32 intCostCentre = 0;
                            if (strCostCentre.Trim() != "")
                            {
                                intCostCentre = 0;
                                // A matching cost centre stores both its ID and the code as
                                // written in the sheet.
                                intCostCentre = RelateFunctions.GetID("CostCentre", "Code", strCostCentre.Trim());
                                if (intCostCentre <= 0)
                                {
                                    strMessage = strMessage + " Cost centre  :" + strCostCentre.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                {
                                    clsclient.CostCentreID = intCostCentre;
                                    clsclient.CostCentreCode = strCostCentre;
                                }
                            }
                            Int32 intCreditTerms = 0;
                            if (strCreditTerms.Trim() != "")
                            {
                                intCreditTerms = 0;
                                // Credit terms are accepted by their Terms value or by their
                                // Description.
                                intCreditTerms = RelateFunctions.GetID("CreditTerms", "Terms", strCreditTerms.Trim());
                                if (intCreditTerms <= 0)
                                {
                                    intCreditTerms = RelateFunctions.GetID("CreditTerms", "Description", strCreditTerms.Trim());
                                }
                                if (intCreditTerms <= 0)
                                {
                                    strMessage = strMessage + " Credit terms :" + strCreditTerms.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                {
                                    clsclient.CreditTermsID = intCreditTerms;
                                }
                            }
                            Int32 intRefBy = 0;
                            if (strReferedBy.Trim() != "")
                            {
                                intRefBy = 0;
                                // A referrer over 100 characters, or one equal to the final client
                                // name text, is reported. Otherwise it is looked up as a Name and,
                                // in the write pass, created when missing. The equality test is
                                // exact and case-sensitive.
                                if (strReferedBy.Length > 100)
                                {
                                    strMessage = strMessage + " Referred by should not exceed 100 character" + "," + '\n';
                                }
                                else if (strReferedBy == strClientName)
                                {
                                    strMessage = strMessage + " Referred by should not same as client name" + "," + '\n';
                                    
                                }
                                else
                                {
                                    intRefBy = RelateFunctions.GetID("Name", "Name", strReferedBy.Trim());
                                    if (boolInsert == true)
                                    {
                                        if (intRefBy <= 0)
                                        {
                                            // The referrer's Name row is created with only its
                                            // name set, and its new ID is read from the object.
                                            NameMaster obName = new NameMaster();
                                            obName.Connection = RelateVariables.Conn;
                                            obName.Name = strReferedBy.Trim();
                                            obName.InsertData();
                                            intRefBy = obName.ID;
                                        }
                                    }
                                    clsclient.RefByID = intRefBy;
                                }
                            }
                            Int32 intClientSource = 0;
                            if (strClientSource.Trim() != "")
                            {
                                intClientSource = 0;
                                // A source must already exist; nothing is created for it.
                                intClientSource = RelateFunctions.GetID("ClientSource", "Description", strClientSource.Trim());
                                if (intClientSource <= 0)
                                {
                                    strMessage = strMessage + " Source as :" + strClientSource.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                {
                                    clsclient.ClientSourceID = intClientSource;
                                }
                            }
                            // Opening balances apply only when rbtn_Client is checked. These
                            // FEESBALANCE and WIPBALANCE indexes are outside any try, so with this
                            // option the sheet must have both columns or the outer handler stops
                            // the import.
                            if(rbtn_Client.Checked)
                            {
                            if (dtrow["FEESBALANCE"] != DBNull.Value)
                            {
                                try
                                {
                                    // Fees need a NominalAnalysis row with code 0001, as the
                                    // message states. The balance is then parsed again, and a
                                    // parse error becomes a Fees balance message carrying the
                                    // exception text.
                                    Int32 intFeesAnalysis = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", "where code='0001'");
                                    if (intFeesAnalysis > 0)
                                        dblFeesBalance = Convert.ToDouble(dtrow["FEESBALANCE"].ToString().Trim());
                                    else
                                        strMessage = strMessage + " Nominal Analysis code 0001 is not setup to post Fees balance" + '\n';
                                }
                                catch (Exception e)
                                {
                                    strMessage = strMessage + " Fees balance " + e.Message.ToString() + '\n';
                                }
                            }
                            if (dtrow["WIPBALANCE"] != DBNull.Value)
                            {

                                try
                                {
                                    // WIP needs a wipanalysis row with code A000. A parse error
                                    // becomes a WIP balance message.
                                    Int32 intWipAnalysis = RelateFunctions.GetIntFieldValue("wipanalysis", "ID", "where code='A000'");
                                    if (intWipAnalysis > 0)
                                        dblWIPBalance = Convert.ToDouble(dtrow["WIPBALANCE"].ToString().Trim());
                                    else
                                        strMessage = strMessage + " WIP analysis code A000 is not setup to post WIP balance" + '\n';
                                }
                                catch (Exception e)
                                {
                                    strMessage = strMessage + " WIP balance " + e.Message.ToString() + '\n';
                                }

                            }
                            }
                            // Contacts are saved with no code, and the code is cleared so the log
                            // shows none. Other types get the final code, which is applied again
                            // here after InitDatabaseFields.
                            if (strClientcode != "")
                            {
                                if (strClientType == "Contact")
                                {
                                    clsclient.Code = "";
                                    strClientcode = "";
                                }
                                else
                                    clsclient.Code = strClientcode;
                            }
                            // Only the write pass inserts the client.
                            if (boolInsert == true)
                            {
                                if (clsclient.InsertData())
                                {
                                    // After a successful insert the RAP code is recorded against
                                    // the new client ID, and intInsertCode takes that ID so the
                                    // contacts, directors and other-info data below attach to it.
                                    UpdateRAPCode(strRAPCode, clsclient.ID);
                                    intInsertCode = clsclient.ID;
                                    if (strClientType == "Client" || strClientType == "client")
                                    {
                                        // For Client rows under rbtn_Client, InsertJob creates the
                                        // client's job, which is then found by code DEF; its ID is
                                        // used for the opening postings.
                                        if (rbtn_Client.Checked)
                                        {
                                            InsertJob(intInsertCode);
                                            jobid = RelateFunctions.GetIntFieldValue("Job", "ID", "Where Code='DEF' and clientid=" + intInsertCode);
                                            workdate = new DateTime(01, 01, 0001);
                                            // The fee balance is posted twice with the same amount
                                            // and narrative, once through InsertCreditFees and
                                            // once through InsertDebitFees, both dated year 1,
                                            // month 1, day 1.
                                            InsertCreditFees(intInsertCode, dblFeesBalance, jobid, "Opening balance brought forward", workdate); InsertDebitFees(intInsertCode, dblFeesBalance, jobid, "Opening balance brought forward", workdate);
                                            // The WIP balance is posted as a journal on the same
                                            // job and date.
                                            InsertWIPJournal(intInsertCode, dblWIPBalance, "Opening balance brought forward", jobid, workdate);
                                        }
                                    }
                                }
                            }

                        }
                        else//client code
                        {
                            // Existing-client path. The stored client is loaded by ID, replacing
                            // whatever FetchData loads among the values placed on clsclient above,
                            // and its Name record is loaded through the client's NameID. From here
                            // on, only the areas whose checkboxes are ticked are rewritten, plus
                            // the fields applied unconditionally further down.
                            clsclient.ID = intInsertCode;
                            clsclient.FetchData();
                            NameMaster objName = new NameMaster();
                            objName.Connection = RelateVariables.Conn;
                            objName.ID = RelateFunctions.GetIntFieldValue("Client", "NameID", "Where ID=" + intInsertCode);
                            objName.FetchData();
                            intNameId = objName.ID;

                            // Address update. Each of the five stored addresses is loaded from its
                            // slot; sheet values replace stored ones where given, blank cells keep
                            // the stored value, and the result is matched or inserted.
                            if (chk_BusinessAddress.Checked == true)
                            {
                                //Address
                                arrayListBusinessAddress.Clear();
                                arrayListBillingAddress.Clear();
                                arrayListRegisteredAddress.Clear();
                                arrayListStatementAddress.Clear();
                                arrayListOtherAddress.Clear();
                                arrayListBusinessAddress.Clear();
                                Address updateaddress = new Address();
                                updateaddress.Connection = RelateVariables.Conn;
                                // The business address is loaded from slot 1, and its country,
                                // county and city IDs become the starting IDs, so blank cells keep
                                // them.
                                updateaddress.ID = clsclient.AddrID1; updateaddress.FetchData();
                                intIndex15 = updateaddress.CountryID1;
                                intIndex16 = updateaddress.CountyID1;
                                intIndex17 = updateaddress.CityID1;
                                if (strBusinessAddress1.Trim() != "")
                                    arrayListBusinessAddress.Add(strBusinessAddress1.Trim());
                                else
                                {
                                    strBusinessAddress1 = updateaddress.Address11;
                                    arrayListBusinessAddress.Add(strBusinessAddress1.Trim());
                                }

                                if (strBusinessAddress2.Trim() != "")
                                    arrayListBusinessAddress.Add(strBusinessAddress2.Trim());
                                else
                                {
                                    strBusinessAddress2 = updateaddress.Address12;
                                    arrayListBusinessAddress.Add(strBusinessAddress2.Trim());
                                }
                                if (strBusinessAddress3.Trim() != "")
                                    arrayListBusinessAddress.Add(strBusinessAddress3.Trim());
                                else
                                {
                                    strBusinessAddress3 = updateaddress.Address13;
                                    arrayListBusinessAddress.Add(strBusinessAddress3.Trim());
                                }
                                if (strBusinessAddress4.Trim() != "")
                                    arrayListBusinessAddress.Add(strBusinessAddress4.Trim());
                                else
                                {
                                    strBusinessAddress4 = updateaddress.Address14;
                                    arrayListBusinessAddress.Add(strBusinessAddress4.Trim());
                                }
                                for (intAddressIndex = 0; intAddressIndex < arrayListBusinessAddress.Count; intAddressIndex++)
                                {
                                    switch (intAddressIndex)
                                    {
                                        case 0:
                                            updateaddress.Address11 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                            if (updateaddress.Address11.Trim().Length > 50)
                                                updateaddress.Address11 = updateaddress.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            updateaddress.Address12 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                            if (updateaddress.Address12.Trim().Length > 50)
                                                updateaddress.Address12 = updateaddress.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            updateaddress.Address13 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                            if (updateaddress.Address13.Trim().Length > 50)
                                                updateaddress.Address13 = updateaddress.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            updateaddress.Address14 = arrayListBusinessAddress[intAddressIndex].ToString().Trim();
                                            if (updateaddress.Address14.Trim().Length > 50)
                                                updateaddress.Address14 = updateaddress.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                updateaddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                // A given country replaces the stored one, and in the write pass a
                                // missing country is created. A blank country keeps the stored
                                // text and ID.
                                if (strBusinessCountry.Trim() != "")
                                {
                                    if (strBusinessCountry.Length > 30)
                                    {
                                        strMessage = strMessage + " Business country should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex15 = RelateFunctions.GetID("Country", "Description",
                                                                              strBusinessCountry);
                                        StandardLookup country = new StandardLookup();
                                        if (boolInsert && intIndex15 <= 0)
                                        {
                                            country.Connection = RelateVariables.Conn;
                                            country.TableName = "Country";
                                            country.FieldName = "Description";
                                            country.Item = strBusinessCountry;
                                            country.InsertData();
                                            intIndex15 = country.GetID();
                                        }
                                        updateaddress.CountryID1 = intIndex15;
                                    }
                                }
                                else
                                {
                                    strBusinessCountry = updateaddress.Country1;
                                }

                                if (strBusinessCounty.Trim() != "")
                                {
                                    if (strBusinessCounty.Length > 30)
                                    {
                                        strMessage = strMessage + " Business county should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex16 = RelateFunctions.GetID("County", "Description",
                                                                                 strBusinessCounty);
                                        // Here the boolInsert test guards the whole block, so a
                                        // missing county is prepared and inserted only in the
                                        // write pass. Outside that pass the ID stays at 0 or less.
                                        if (boolInsert && intIndex16 <= 0)
                                        {
                                            County county = new County();
                                            county.Connection = RelateVariables.Conn;
                                            county.CountryID = intIndex15;
                                            county.Description = strBusinessCounty;
                                            county.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (county.InsertData() == true)
                                            {
                                                intIndex16 = RelateFunctions.GetID("County", "Description",
                                                                                 strBusinessCounty);
                                            }
                                        }
                                    }
                                    updateaddress.County1 = strBusinessCounty;
                                    updateaddress.CountyID1 = intIndex16;
                                    updateaddress.CountryID1 = intIndex15;
                                }
                                else
                                {
                                    strBusinessCounty = updateaddress.County1;
                                }
                                // The final country and county text and IDs are written once more,
                                // which covers both the given and the kept values.
                                updateaddress.Country1 = strBusinessCountry;
                                updateaddress.CountryID1 = intIndex15;
                                updateaddress.County1 = strBusinessCounty;
                                updateaddress.CountyID1 = intIndex16;
                                if (strBusinessCity.Trim() != "")
                                {
                                    if (strBusinessCity.Length > 30)
                                    {
                                        strMessage = strMessage + " Business city should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex17 = RelateFunctions.GetID("City", "Description", strBusinessCity);
                                        // In the write pass a missing city is created under the
                                        // resolved country and county.
                                        if (boolInsert && intIndex17 <= 0)
                                        {
                                            City city = new City();
                                            city.Connection = RelateVariables.Conn;
                                            city.CountryID = intIndex15;
                                            city.CountyID = intIndex16;
                                            city.Description = strBusinessCity;
                                            city.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (city.InsertData() == true)
                                            {
                                                intIndex17 = RelateFunctions.GetID("City", "Description", strBusinessCity);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    strBusinessCity = updateaddress.City1;
                                }
                                updateaddress.City1 = strBusinessCity;
                                updateaddress.CityID1 = intIndex17;
                                // A given post code replaces the stored one when it is within 50
                                // characters; a blank one keeps the stored value.
                                if (strBusinessPostCode.Trim() != "")
                                {
                                    if (strBusinessPostCode.Length > 50)
                                    {
                                        strMessage = strMessage + " Business postal code should not exceed 50 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        updateaddress.PostCode1 = strBusinessPostCode;
                                    }
                                }
                                else
                                {
                                    strBusinessPostCode = updateaddress.PostCode1;
                                }
                                updateaddress.PostCode1 = strBusinessPostCode;
                                if (strBusinessAddress1.Length > 50)
                                    strMessage = strMessage + " Business address 1 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strBusinessAddress2.Length > 50)
                                    strMessage = strMessage + " Business address 2 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strBusinessAddress3.Length > 50)
                                    strMessage = strMessage + " Business address 3 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strBusinessAddress4.Length > 50)
                                    strMessage = strMessage + " Business address 4 should not exceed 50 character "
                                                      + "," + '\n';
                                // The updated business address is matched against stored
                                // addresses. When none matches, the write pass inserts it as a new
                                // address; this code does not call an update on the address loaded
                                // from slot 1.
                                intBID = updateaddress.GetDuplicateAddressID();
                                // As on the new-client path, the address is inserted only in the
                                // insert pass.
                                if (boolInsert && intBID <= 0)
                                {
                                    if (updateaddress.InsertData())
                                    {
                                        intBID = updateaddress.ID;
                                    }
                                }
                                else
                                    intBID = updateaddress.GetDuplicateAddressID();

                                //HOME

                                Address clientaddress = new Address();
                                clientaddress.Connection = RelateVariables.Conn;
                                // Billing address, loaded from slot 2 and processed like the
                                // business address; its messages call it Home.
                                clientaddress.ID = clsclient.AddrID2; clientaddress.FetchData();
                                intIndex18 = clientaddress.CountryID1;
                                intIndex19 = clientaddress.CountyID1;
                                intIndex20 = clientaddress.CityID1;
                                if (strBillingAddress1.Trim() != "")
                                    arrayListBillingAddress.Add(strBillingAddress1.Trim());
                                else
                                {
                                    strBillingAddress1 = clientaddress.Address11;
                                    arrayListBillingAddress.Add(strBillingAddress1.Trim());
                                }
                                if (strBillingAddress2.Trim() != "")
                                    arrayListBillingAddress.Add(strBillingAddress2.Trim());
                                else
                                {
                                    strBillingAddress2 = clientaddress.Address12;
                                    arrayListBillingAddress.Add(strBillingAddress2.Trim());
                                }
                                if (strBillingAddress3.Trim() != "")
                                    arrayListBillingAddress.Add(strBillingAddress3.Trim());
                                else
                                {
                                    strBillingAddress3 = clientaddress.Address13;
                                    arrayListBillingAddress.Add(strBillingAddress3.Trim());
                                }
                                if (strBillingAddress4.Trim() != "")
                                    arrayListBillingAddress.Add(strBillingAddress4.Trim());
                                else
                                {
                                    strBillingAddress4 = clientaddress.Address14;
                                    arrayListBillingAddress.Add(strBillingAddress4.Trim());
                                }
                                for (intAddressIndex = 0; intAddressIndex < arrayListBillingAddress.Count; intAddressIndex++)
                                {
                                    switch (intAddressIndex)
                                    {
                                        case 0:
                                            clientaddress.Address11 = arrayListBillingAddress[intAddressIndex].ToString().Trim();
                                            if (clientaddress.Address11.Trim().Length > 50)
                                                clientaddress.Address11 = clientaddress.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            clientaddress.Address12 = arrayListBillingAddress[intAddressIndex].ToString().Trim();
                                            if (clientaddress.Address12.Trim().Length > 50)
                                                clientaddress.Address12 = clientaddress.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            clientaddress.Address13 = arrayListBillingAddress[intAddressIndex].ToString().Trim();
                                            if (clientaddress.Address13.Trim().Length > 50)
                                                clientaddress.Address13 = clientaddress.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            clientaddress.Address14 = arrayListBillingAddress[intAddressIndex].ToString().Trim();
                                            if (clientaddress.Address14.Trim().Length > 50)
                                                clientaddress.Address14 = clientaddress.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                clientaddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                if (strBillingCountry.Trim() != "")
                                {
                                    if (strBillingCountry.Length > 30)
                                    {
                                        strMessage = strMessage + " Home country should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex18 = RelateFunctions.GetID("Country", "Description",
                                                                              strBillingCountry);
                                        StandardLookup country = new StandardLookup();
                                        // A missing billing country is created only in the write
                                        // pass.
                                        if (boolInsert && intIndex18 <= 0)
                                        {
                                            country.Connection = RelateVariables.Conn;
                                            country.TableName = "Country";
                                            country.FieldName = "Description";
                                            country.Item = strBillingCountry;
                                            country.InsertData();
                                            intIndex18 = country.GetID();
                                            clientaddress.CountryID1 = intIndex18;
                                        }
                                    }
                                }
                                else
                                {
                                    strBillingCountry = clientaddress.Country1;
                                }

                                if (strBillingCounty.Trim() != "")
                                {
                                    if (strBillingCounty.Length > 30)
                                    {
                                        strMessage = strMessage + " Home county should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex19 = RelateFunctions.GetID("County", "Description",
                                                                                 strBillingCounty);
                                        // A missing billing county is prepared and, in the write
                                        // pass only, inserted.
                                        if (intIndex19 <= 0)
                                        {
                                            County county = new County();
                                            county.Connection = RelateVariables.Conn;
                                            county.CountryID = intIndex18;
                                            county.Description = strBillingCounty;
                                            county.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (boolInsert && county.InsertData() == true)
                                            {
                                                intIndex19 = RelateFunctions.GetID("County", "Description",
                                                                                 strBillingCounty);
                                            }
                                        }
                                        // The text and IDs are written inside this branch and
                                        // again just below.
                                        clientaddress.County1 = strBillingCounty;
                                        clientaddress.CountyID1 = intIndex19;
                                        clientaddress.CountryID1 = intIndex18;
                                    }
                                }
                                else
                                {
                                    strBillingCounty = clientaddress.County1;
                                }
                                clientaddress.Country1 = strBillingCountry;
                                clientaddress.CountryID1 = intIndex18;
                                clientaddress.County1 = strBillingCounty;
                                clientaddress.CountyID1 = intIndex19;
                                if (strBillingCity.Trim() != "")
                                {
                                    if (strBillingCity.Length > 30)
                                    {
                                        strMessage = strMessage + " Home city should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex20 = RelateFunctions.GetID("City", "Description", strBillingCity);
                                        if (intIndex20 <= 0)
                                        {
                                            City city = new City();
                                            city.Connection = RelateVariables.Conn;
                                            city.CountryID = intIndex18;
                                            city.CountyID = intIndex19;
                                            city.Description = strBillingCity;
                                            city.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (boolInsert && city.InsertData() == true)
                                            {
                                                intIndex20 = RelateFunctions.GetID("City", "Description", strBillingCity);
                                            }
                                        }
                                        clientaddress.City1 = strBillingCity;
                                        clientaddress.CityID1 = intIndex20;
                                    }
                                }
                                else
                                {
                                    strBillingCity = clientaddress.City1;
                                }
                                clientaddress.City1 = strBillingCity;
                                clientaddress.CityID1 = intIndex20;
                                if (strBillingPostCode.Trim() != "")
                                {
                                    if (strBillingPostCode.Length > 50)
                                    {
                                        strMessage = strMessage + " Home postal code should not exceed 50 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        clientaddress.PostCode1 = strBillingPostCode;
                                    }
                                }
                                else
                                {
                                    strBillingPostCode = clientaddress.PostCode1;
                                }
                                if (strBillingAddress1.Length > 50)
                                    strMessage = strMessage + " Home address 1 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strBillingAddress2.Length > 50)
                                    strMessage = strMessage + " Home address 2 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strBillingAddress3.Length > 50)
                                    strMessage = strMessage + " Home address 3 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strBillingAddress4.Length > 50)
                                    strMessage = strMessage + " Home address 4 should not exceed 50 character "
                                                      + "," + '\n';
                                intHID = clientaddress.GetDuplicateAddressID();
                                // A new billing address is inserted only in the write pass, and
                                // only when no identical one is stored.
                                if (boolInsert && intHID <= 0)
                                {
                                    if (clientaddress.InsertData())
                                    {
                                        intHID = clientaddress.ID;
                                    }
                                }
                                else
                                    intHID = clientaddress.GetDuplicateAddressID();

                                //REG
                                Address regaddress = new Address();
                                regaddress.Connection = RelateVariables.Conn;
                                // Registered address, loaded from slot 3, on the same pattern.
                                regaddress.ID = clsclient.AddrID3; regaddress.FetchData();
                                intIndex21 = regaddress.CountryID1;
                                intIndex8 = regaddress.CountyID1;
                                intIndex1 = regaddress.CityID1;
                                if (strRegisteredAddress1.Trim() != "")
                                    arrayListRegisteredAddress.Add(strRegisteredAddress1.Trim());
                                else
                                {
                                    strRegisteredAddress1 = regaddress.Address11;
                                    arrayListRegisteredAddress.Add(strRegisteredAddress1.Trim());
                                }
                                if (strRegisteredAddress2.Trim() != "")
                                    arrayListRegisteredAddress.Add(strRegisteredAddress2.Trim());
                                else
                                {
                                    strRegisteredAddress2 = regaddress.Address12;
                                    arrayListRegisteredAddress.Add(strRegisteredAddress2.Trim());
                                }
                                if (strRegisteredAddress3.Trim() != "")
                                    arrayListRegisteredAddress.Add(strRegisteredAddress3.Trim());
                                else
                                {
                                    strRegisteredAddress3 = regaddress.Address13;
                                    arrayListRegisteredAddress.Add(strRegisteredAddress3.Trim());
                                }
                                if (strRegisteredAddress4.Trim() != "")
                                    arrayListRegisteredAddress.Add(strRegisteredAddress4.Trim());
                                else
                                {
                                    strRegisteredAddress4 = regaddress.Address14;
                                    arrayListRegisteredAddress.Add(strRegisteredAddress4.Trim());
                                }
                                for (intAddressIndex = 0; intAddressIndex < arrayListRegisteredAddress.Count; intAddressIndex++)
                                {
                                    switch (intAddressIndex)
                                    {
                                        case 0:
                                            regaddress.Address11 = arrayListRegisteredAddress[intAddressIndex].ToString().Trim();
                                            if (regaddress.Address11.Trim().Length > 50)
                                                regaddress.Address11 = regaddress.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            regaddress.Address12 = arrayListRegisteredAddress[intAddressIndex].ToString().Trim();
                                            if (regaddress.Address12.Trim().Length > 50)
                                                regaddress.Address12 = regaddress.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            regaddress.Address13 = arrayListRegisteredAddress[intAddressIndex].ToString().Trim();
                                            if (regaddress.Address13.Trim().Length > 50)
                                                regaddress.Address13 = regaddress.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            regaddress.Address14 = arrayListRegisteredAddress[intAddressIndex].ToString().Trim();
                                            if (regaddress.Address14.Trim().Length > 50)
                                                regaddress.Address14 = regaddress.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                regaddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                if (strRegisteredCountry.Trim() != "")
                                {
                                    if (strRegisteredCountry.Length > 30)
                                    {
                                        strMessage = strMessage + " Register country should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex21 = RelateFunctions.GetID("Country", "Description",
                                                                              strRegisteredCountry);
                                        StandardLookup country = new StandardLookup();
                                        if (boolInsert && intIndex21 <= 0)
                                        {
                                            country.Connection = RelateVariables.Conn;
                                            country.TableName = "Country";
                                            country.FieldName = "Description";
                                            country.Item = strRegisteredCountry;
                                            country.InsertData();
                                            intIndex21 = country.GetID();
                                            regaddress.CountryID1 = intIndex21;
                                        }
                                    }
                                }
                                else
                                {
                                    strRegisteredCountry = regaddress.Country1;
                                }

                                if (strRegisteredCounty.Trim() != "")
                                {
                                    if (strRegisteredCounty.Length > 30)
                                    {
                                        strMessage = strMessage + " Register county should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex8 = RelateFunctions.GetID("County", "Description",
                                                                                 strRegisteredCounty);
                                        if (intIndex8 <= 0)
                                        {
                                            County county = new County();
                                            county.Connection = RelateVariables.Conn;
                                            county.CountryID = intIndex21;
                                            county.Description = strRegisteredCounty;
                                            county.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (boolInsert && county.InsertData() == true)
                                            {
                                                intIndex8 = RelateFunctions.GetID("County", "Description",
                                                                                 strRegisteredCounty);
                                            }
                                        }
                                        regaddress.County1 = strRegisteredCounty;
                                        regaddress.CountyID1 = intIndex8;
                                        regaddress.CountryID1 = intIndex21;
                                    }
                                }
                                else
                                {
                                    strRegisteredCounty = regaddress.County1;
                                }
                                regaddress.Country1 = strRegisteredCountry;
                                regaddress.CountryID1 = intIndex21;
                                regaddress.County1 = strRegisteredCounty;
                                regaddress.CountyID1 = intIndex8;
                                if (strRegisteredCity.Trim() != "")
                                {
                                    if (strRegisteredCity.Length > 30)
                                    {
                                        strMessage = strMessage + " Register city should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex1 = RelateFunctions.GetID("City", "Description", strRegisteredCity);
                                        if (intIndex1 <= 0)
                                        {
                                            City city = new City();
                                            city.Connection = RelateVariables.Conn;
                                            city.CountryID = intIndex21;
                                            city.CountyID = intIndex8;
                                            city.Description = strRegisteredCity;
                                            city.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (boolInsert && city.InsertData() == true)
                                            {
                                                intIndex1 = RelateFunctions.GetID("City", "Description", strRegisteredCity);
                                            }
                                        }
                                        else
                                        {
                                            // An existing registered city supplies its own county
                                            // ID.
                                            City city = new City();
                                            city.Connection = RelateVariables.Conn;
                                            city.ID = intIndex1;
                                            city.FetchData();
                                            regaddress.CountyID1 = city.CountyID;
                                        }


                                    }
                                }
                                else
                                {
                                    strRegisteredCity = regaddress.City1;
                                }
                                regaddress.City1 = strRegisteredCity;
                                regaddress.CityID1 = intIndex1;
                                if (strRegisteredPostCode.Trim() != "")
                                    if (strRegisteredPostCode.Length > 50)
                                        strMessage = strMessage + " Register postal code should not exceed 50 character "
                                                            + "," + '\n';
                                    else
                                        regaddress.PostCode1 = strRegisteredPostCode;
                                else
                                {
                                    strRegisteredPostCode = regaddress.PostCode1;
                                }
                                regaddress.PostCode1 = strRegisteredPostCode;
                                intRID = regaddress.GetDuplicateAddressID();

                                if (strRegisteredAddress1.Length > 50)
                                    strMessage = strMessage + " Register address 1 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strRegisteredAddress2.Length > 50)
                                    strMessage = strMessage + " Register address 2 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strRegisteredAddress3.Length > 50)
                                    strMessage = strMessage + " Register address 3 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strRegisteredAddress4.Length > 50)
                                    strMessage = strMessage + " Register address 4 should not exceed 50 character "
                                                      + "," + '\n';
                                // A new registered address is inserted only for Client rows (spelt
                                // Client or client) in the write pass; otherwise slot 3 takes the
                                // lookup result.
                                if (boolInsert && intRID <= 0)
                                {
                                    if (strClientType == "Client" || strClientType == "client")
                                    {
                                        if (regaddress.InsertData())
                                        {
                                            intRID = regaddress.ID;
                                            clsclient.AddrID3 = intRID;
                                        }
                                    }
                                }
                                else
                                {
                                    clsclient.AddrID3 = intRID;
                                }

                                //STM
                                Address statementaddress = new Address();
                                statementaddress.Connection = RelateVariables.Conn;
                                // Statement address, loaded from slot 4, on the same pattern.
                                statementaddress.ID = clsclient.AddrID4; statementaddress.FetchData();
                                intIndex2 = statementaddress.CountryID1;
                                intIndex3 = statementaddress.CountyID1;
                                intIndex4 = statementaddress.CityID1;
                                if (strStatementAddress1.Trim() != "")
                                    arrayListStatementAddress.Add(strStatementAddress1.Trim());
                                else
                                {
                                    strStatementAddress1 = statementaddress.Address11;
                                    arrayListStatementAddress.Add(strStatementAddress1.Trim());
                                }
                                if (strStatementAddress2.Trim() != "")
                                    arrayListStatementAddress.Add(strStatementAddress2.Trim());
                                else
                                {
                                    strStatementAddress2 = statementaddress.Address12;
                                    arrayListStatementAddress.Add(strStatementAddress2.Trim());
                                }
                                if (strStatementAddress3.Trim() != "")
                                    arrayListStatementAddress.Add(strStatementAddress3.Trim());
                                else
                                {
                                    strStatementAddress3 = statementaddress.Address13;
                                    arrayListStatementAddress.Add(strStatementAddress3.Trim());
                                }
                                if (strStatementAddress4.Trim() != "")
                                    arrayListStatementAddress.Add(strStatementAddress4.Trim());
                                else
                                {
                                    strStatementAddress4 = statementaddress.Address14;
                                    arrayListStatementAddress.Add(strStatementAddress4.Trim());
                                }
                                for (intAddressIndex = 0; intAddressIndex < arrayListStatementAddress.Count; intAddressIndex++)
                                {
                                    switch (intAddressIndex)
                                    {
                                        case 0:
                                            statementaddress.Address11 = arrayListStatementAddress[intAddressIndex].ToString().
                                                Trim();
                                            if (statementaddress.Address11.Trim().Length > 50)
                                                statementaddress.Address11 = statementaddress.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            statementaddress.Address12 = arrayListStatementAddress[intAddressIndex].ToString().Trim();
                                            if (statementaddress.Address12.Trim().Length > 50)
                                                statementaddress.Address12 = statementaddress.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            statementaddress.Address13 = arrayListStatementAddress[intAddressIndex].ToString().Trim();
                                            if (statementaddress.Address13.Trim().Length > 50)
                                                statementaddress.Address13 = statementaddress.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            statementaddress.Address14 = arrayListStatementAddress[intAddressIndex].ToString().Trim();
                                            if (statementaddress.Address14.Trim().Length > 50)
                                                statementaddress.Address14 = statementaddress.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                statementaddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                if (strStatementCountry.Trim() != "")
                                {
                                    if (strStatementCountry.Length > 30)
                                    {
                                        strMessage = strMessage + " Statement country should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex2 = RelateFunctions.GetID("Country", "Description",
                                                                              strStatementCountry);
                                        StandardLookup country = new StandardLookup();
                                        if (boolInsert && intIndex2 <= 0)
                                        {
                                            country.Connection = RelateVariables.Conn;
                                            country.TableName = "Country";
                                            country.FieldName = "Description";
                                            country.Item = strStatementCountry;
                                            country.InsertData();
                                            intIndex2 = country.GetID();
                                            statementaddress.CountryID1 = intIndex2;
                                        }
                                    }
                                }
                                else
                                {
                                    strStatementCountry = statementaddress.Country1;
                                }
                                if (strStatementCounty.Trim() != "")
                                {
                                    if (strStatementCounty.Length > 30)
                                    {
                                        strMessage = strMessage + " Statement county should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex3 = RelateFunctions.GetID("County", "Description",
                                                                                 strStatementCounty);
                                        if (intIndex3 <= 0)
                                        {
                                            County county = new County();
                                            county.Connection = RelateVariables.Conn;
                                            county.CountryID = intIndex2;
                                            county.Description = strStatementCounty;
                                            county.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (boolInsert && county.InsertData() == true)
                                            {
                                                intIndex3 = RelateFunctions.GetID("County", "Description",
                                                                                 strStatementCounty);
                                            }
                                        }
                                        statementaddress.County1 = strStatementCounty;
                                        statementaddress.CountyID1 = intIndex3;
                                        statementaddress.CountryID1 = intIndex2;

                                    }
                                }
                                else
                                {
                                    strStatementCounty = statementaddress.County1;
                                }
                                statementaddress.Country1 = strStatementCountry;
                                statementaddress.CountryID1 = intIndex2;
                                statementaddress.County1 = strStatementCounty;
                                statementaddress.CountyID1 = intIndex3;
                                if (strStatementCity.Trim() != "")
                                {
                                    if (strStatementCity.Length > 30)
                                    {
                                        strMessage = strMessage + " Statement city should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex4 = RelateFunctions.GetID("City", "Description", strStatementCity);
                                        if (intIndex4 <= 0)
                                        {
                                            City city = new City();
                                            city.Connection = RelateVariables.Conn;
                                            city.CountryID = intIndex2;
                                            city.CountyID = intIndex3;
                                            city.Description = strStatementCity;
                                            city.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (boolInsert && city.InsertData() == true)
                                            {
                                                intIndex4 = RelateFunctions.GetID("City", "Description", strStatementCity);
                                            }
                                        }
                                        else
                                        {
                                            // An existing statement city supplies its own county
                                            // ID.
                                            City city = new City();
                                            city.Connection = RelateVariables.Conn;
                                            city.ID = intIndex4;
                                            city.FetchData();
                                            statementaddress.CountyID1 = city.CountyID;
                                        }
                                    }
                                }
                                else
                                {
                                    strStatementCity = statementaddress.City1;
                                }
                                statementaddress.City1 = strStatementCity;
                                statementaddress.CityID1 = intIndex4;
                                if (strStatementPostCode.Trim() != "")
                                    if (strStatementPostCode.Length > 50)
                                        strMessage = strMessage + " Statement postal code should not exceed 50 character "
                                           + "," + '\n';
                                    else
                                        statementaddress.PostCode1 = strStatementPostCode;
                                else
                                {
                                    strStatementPostCode = statementaddress.PostCode1;
                                }
                                statementaddress.PostCode1 = strStatementPostCode;
                                intSID = statementaddress.GetDuplicateAddressID();
                                if (strStatementAddress1.Length > 50)
                                    strMessage = strMessage + " Statement address 1 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strStatementAddress2.Length > 50)
                                    strMessage = strMessage + " Statement address 2 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strStatementAddress3.Length > 50)
                                    strMessage = strMessage + " Statement address 3 should not exceed 50 character "
                                                      + "," + '\n';
                                if (strStatementAddress4.Length > 50)
                                    strMessage = strMessage + " Statement address 4 should not exceed 50 character "
                                                      + "," + '\n';
                                else if (boolInsert && intSID <= 0)
                                {
                                    if (strClientType == "Client" || strClientType == "client")
                                    {
                                        if (statementaddress.InsertData())
                                        {
                                            intSID = statementaddress.ID;
                                            clsclient.AddrID4 = intSID;
                                        }
                                    }
                                }
                                else
                                {
                                    clsclient.AddrID4 = intSID;
                                }
                                //Others
                                Address otheraddress = new Address();
                                otheraddress.Connection = RelateVariables.Conn;
                                // Other address, loaded from slot 5, on the same pattern.
                                otheraddress.ID = clsclient.AddrID5; otheraddress.FetchData();
                                intIndex5 = otheraddress.CountryID1;
                                intIndex6 = otheraddress.CountyID1;
                                intIndex7 = otheraddress.CityID1;
                                if (strOtherAddress1.Trim() != "")
                                    arrayListOtherAddress.Add(strOtherAddress1.Trim());
                                else
                                {
                                    strOtherAddress1 = otheraddress.Address11;
                                    arrayListOtherAddress.Add(strOtherAddress1.Trim());
                                }
                                if (strOtherAddress2.Trim() != "")
                                    arrayListOtherAddress.Add(strOtherAddress2.Trim());
                                else
                                {
                                    strOtherAddress2 = otheraddress.Address12;
                                    arrayListOtherAddress.Add(strOtherAddress2.Trim());
                                }
                                if (strOtherAddress3.Trim() != "")
                                    arrayListOtherAddress.Add(strOtherAddress3.Trim());
                                else
                                {
                                    strOtherAddress3 = otheraddress.Address13;
                                    arrayListOtherAddress.Add(strOtherAddress3.Trim());
                                }
                                if (strOtherAddress4.Trim() != "")
                                    arrayListOtherAddress.Add(strOtherAddress4.Trim());
                                else
                                {
                                    strOtherAddress4 = otheraddress.Address14;
                                    arrayListOtherAddress.Add(strOtherAddress4.Trim());
                                }
                                for (intAddressIndex = 0; intAddressIndex < arrayListOtherAddress.Count; intAddressIndex++)
                                {
                                    switch (intAddressIndex)
                                    {
                                        case 0:
                                            otheraddress.Address11 = arrayListOtherAddress[intAddressIndex].ToString().
                                                Trim();
                                            if (otheraddress.Address11.Trim().Length > 50)
                                                otheraddress.Address11 = otheraddress.Address11.Trim().Substring(0, 50);
                                            break;
                                        case 1:
                                            otheraddress.Address12 = arrayListOtherAddress[intAddressIndex].ToString().Trim();
                                            if (otheraddress.Address12.Trim().Length > 50)
                                                otheraddress.Address12 = otheraddress.Address12.Trim().Substring(0, 50);
                                            break;
                                        case 2:
                                            otheraddress.Address13 = arrayListOtherAddress[intAddressIndex].ToString().Trim();
                                            if (otheraddress.Address13.Trim().Length > 50)
                                                otheraddress.Address13 = otheraddress.Address13.Trim().Substring(0, 50);
                                            break;
                                        case 3:
                                            otheraddress.Address14 = arrayListOtherAddress[intAddressIndex].ToString().Trim();
                                            if (otheraddress.Address14.Trim().Length > 50)
                                                otheraddress.Address14 = otheraddress.Address14.Trim().Substring(0, 50);
                                            break;
                                    }
                                }
                                otheraddress.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                if (strOtherCountry.Trim() != "")
                                {
                                    if (strOtherCountry.Length > 30)
                                    {
                                        strMessage = strMessage + " Others country should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex5 = RelateFunctions.GetID("Country", "Description",
                                                                              strOtherCountry);
                                        StandardLookup country = new StandardLookup();
                                        if (boolInsert && intIndex5 <= 0)
                                        {
                                            country.Connection = RelateVariables.Conn;
                                            country.TableName = "Country";
                                            country.FieldName = "Description";
                                            country.Item = strOtherCountry;
                                            country.InsertData();
                                            intIndex5 = country.GetID();
                                            otheraddress.CountryID1 = intIndex5;
                                        }
                                    }
                                }
                                else
                                {
                                    strOtherCountry = otheraddress.Country1;
                                }

                                if (strOtherCounty.Trim() != "")
                                {
                                    if (strOtherCounty.Length > 30)
                                    {
                                        strMessage = strMessage + " Others county should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex6 = RelateFunctions.GetID("County", "Description",
                                                                                 strOtherCounty);
                                        if (intIndex6 <= 0)
                                        {
                                            County county = new County();
                                            county.Connection = RelateVariables.Conn;
                                            county.CountryID = intIndex5;
                                            county.Description = strOtherCounty;
                                            county.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (boolInsert && county.InsertData() == true)
                                            {
                                                intIndex6 = RelateFunctions.GetID("County", "Description",
                                                                                 strOtherCounty);
                                            }
                                        }
                                        otheraddress.County1 = strOtherCounty;
                                        otheraddress.CountyID1 = intIndex6;
                                        otheraddress.CountryID1 = intIndex5;
                                    }
                                }
                                else
                                {
                                    strOtherCounty = otheraddress.County1;
                                }
                                otheraddress.Country1 = strOtherCountry;
                                otheraddress.CountryID1 = intIndex5;
                                otheraddress.County1 = strOtherCounty;
                                otheraddress.CountyID1 = intIndex6;
                                if (strOtherCity.Trim() != "")
                                {
                                    if (strOtherCity.Length > 30)
                                    {
                                        strMessage = strMessage + " Others city should not exceed 30 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        intIndex7 = RelateFunctions.GetID("City", "Description", strOtherCity);
                                        if (intIndex7 <= 0)
                                        {
                                            City city = new City();
                                            city.Connection = RelateVariables.Conn;
                                            city.CountryID = intIndex5;
                                            city.CountyID = intIndex6;
                                            city.Description = strOtherCity;
                                            city.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                            if (boolInsert && city.InsertData() == true)
                                            {
                                                intIndex7 = RelateFunctions.GetID("City", "Description", strOtherCity);
                                            }

                                        }
                                    }
                                    otheraddress.City1 = strOtherCity;
                                    otheraddress.CityID1 = intIndex7;
                                }
                                else
                                {
                                    strOtherCity = otheraddress.City1;
                                }
                                otheraddress.City1 = strOtherCity;
                                otheraddress.CityID1 = intIndex7;
                                if (strOtherPostCode.Trim() != "")
                                {
                                    if (strOtherPostCode.Length > 50)
                                    {
                                        strMessage = strMessage + " Others postal code should not exceed 50 character "
                                                           + "," + '\n';
                                    }
                                    else
                                    {
                                        otheraddress.PostCode1 = strOtherPostCode;
                                    }
                                }
                                else
                                {
                                    strOtherPostCode = otheraddress.PostCode1;
                                }
                                intOID = otheraddress.GetDuplicateAddressID();
                                if (strOtherAddress1.Length > 50)
                                {
                                    strMessage = strMessage + " Others Address 1 should not exceed 50 character "
                                                      + "," + '\n';
                                }
                                if (strOtherAddress2.Length > 50)
                                {
                                    strMessage = strMessage + " Others Address 2 should not exceed 50 character "
                                                      + "," + '\n';
                                }
                                if (strOtherAddress3.Length > 50)
                                {
                                    strMessage = strMessage + " Others Address 3 should not exceed 50 character "
                                                      + "," + '\n';
                                }
                                if (strOtherAddress4.Length > 50)
                                {
                                    strMessage = strMessage + " Others Address 4 should not exceed 50 character "
                                                      + "," + '\n';
                                }
                                // The address is inserted only for Client rows in the write pass,
                                // and only when no identical address is stored.
                                if (boolInsert && intOID <= 0)
                                {
                                    if (strClientType == "Client" || strClientType == "client")
                                    {
                                        if (otheraddress.InsertData())
                                        {
                                            intOID = otheraddress.ID;
                                            clsclient.AddrID5 = intOID;
                                        }
                                    }
                                }
                                else
                                {
                                    clsclient.AddrID5 = intOID;
                                }

                                // All five slots are finally set from the IDs computed above,
                                // overriding the conditional assignments. A slot gets 0 or less
                                // when nothing matched and nothing was inserted.
                                clsclient.AddrID1 = intBID;
                                clsclient.AddrID2 = intHID;
                                clsclient.AddrID3 = intRID;
                                clsclient.AddrID4 = intSID;
                                clsclient.AddrID5 = intOID;
                            }

                            // Entity type update. ENTITYTYPE is read again without a try, so with
                            // this box ticked the sheet must have that column.
                            if (chk_EntityType.Checked == true)
                            {
                                intName = 0;
                                strEntityType = dtrow["ENTITYTYPE"].ToString().Trim();
                                // A blank cell keeps the stored entity type ID.
                                if (strEntityType != "")
                                    intName = RelateFunctions.GetID("EntityType", "Description", strEntityType);
                                else
                                    intName = clsclient.EntityTypeID;

                                // Write pass: the same clone and copy updates as on the new-client
                                // path.
                                if (boolInsert == true)
                                {
                                    if (strEntityType == "Director")
                                        UpdateCloneID();
                                    else
                                    {
                                        UpdateCopyOfIDforOthers();
                                        UpdateCloneID();
                                    }
                                }
                                //CREATE NAME FOR INDIVIDUAL
                                if (strEntityType == "Sole Trader" || strEntityType == "School")
                                {
                                    // Only Sole Trader and School names are rebuilt in this block;
                                    // the client's PersonalName and name fields are set as for a
                                    // new sole trader. Individual and Director names are not
                                    // touched here.
                                    if (strSurname.Trim() != "" || strMiddlename.Trim() != "" || strForename.Trim() != "")
                                    {
                                        if (strTitle.Length > 0)
                                        {
                                            strFormalSalutation = strTitle;
                                            switch (strFormalSalutation)
                                            {
                                                case "Dr": strFormalSalutation = "Dr."; break;
                                                case "Dr.": strFormalSalutation = "Dr."; break;
                                                case "Mr": strFormalSalutation = "Mr."; break;
                                                case "Mrs": strFormalSalutation = "Mrs."; break;
                                                case "Ms": strFormalSalutation = "Ms."; break;
                                                case "Miss": strFormalSalutation = "Miss"; break;
                                                case "Prof": strFormalSalutation = "Prof."; break;
                                            }
                                            intNameTitleID =
                                                RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                            if (intNameTitleID > 0)
                                            {
                                                // intIndex is still 0 here, so this call only trims
                                                // the name.
                                                strClientName = strClientName.Substring(intIndex).Trim();
                                                objName.TitleID = intNameTitleID;
                                            }
                                        }

                                        if (strTitle != "")
                                            strClientName = strTitle.Trim();

                                        if (strForename != "")
                                            strClientName = strClientName + " " + strForename.Trim();

                                        strClientName = strClientName.Trim();

                                        if (strMiddlename != "")
                                            strClientName = strClientName + " " + strMiddlename.Trim();

                                        strClientName = strClientName.Trim();

                                        if (strSurname != "")
                                            strClientName = strClientName + " " + strSurname.Trim();

                                        strClientName = strClientName.Trim();

                                        objName.Name = strClientName.Trim();

                                        objName.FirstName = strForename.Trim();
                                        objName.MiddleName = strMiddlename.Trim();
                                        objName.LastName = strSurname.Trim();

                                        clsclient.PersonalName = strClientName.Trim();
                                    }
                                    else if (strClientName.Trim() != "")
                                    {
                                        // NAME only: the name is split into the client's title,
                                        // first, middle and last names exactly as for a new sole
                                        // trader.
                                        strFirstname = strClientName.Trim();
                                        intIndex = strClientName.Trim().IndexOf(' ');
                                        if (intIndex > 0)
                                        {
                                            strFormalSalutation = strClientName.Substring(0, intIndex).Trim();
                                            switch (strFormalSalutation)
                                            {
                                                case "Dr": strFormalSalutation = "Dr."; break;
                                                case "Dr.": strFormalSalutation = "Dr."; break;
                                                case "Mr": strFormalSalutation = "Mr."; break;
                                                case "Mrs": strFormalSalutation = "Mrs."; break;
                                                case "Ms": strFormalSalutation = "Ms."; break;
                                                case "Miss": strFormalSalutation = "Miss"; break;
                                                case "Prof": strFormalSalutation = "Prof."; break;
                                            }

                                            intNameTitleID =
                                                RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                            if (intNameTitleID > 0)
                                            {
                                                strClientName = strClientName.Substring(intIndex).Trim();
                                                clsclient.TitleID = intNameTitleID;
                                                strFirstname = strClientName;
                                                clsclient.FirstName = strFirstname;
                                            }
                                            else
                                                strFormalSalutation = "";
                                        }
                                        intIndex9 = strClientName.Trim().IndexOf(' ');
                                        if (intIndex9 > 0)
                                        {
                                            strClientName = strClientName.Trim();
                                            strFirstname = strClientName.Substring(0, intIndex9).Trim();
                                            strClientName = strClientName.Substring(intIndex9).Trim();
                                            clsclient.FirstName = strFirstname;
                                            strLastname = strClientName.Trim();
                                        }
                                        intIndex10 = strClientName.Trim().IndexOf(' ');
                                        if (intIndex10 > 0)
                                        {
                                            strClientName = strClientName.Trim();
                                            strMiddlename1 = strClientName.Substring(0, intIndex10).Trim();

                                            intIndex11 = strClientName.Trim().LastIndexOf(' ');
                                            if (intIndex11 <= 0)
                                                clsclient.LastName = strMiddlename1;
                                            else
                                            {
                                                strClientName = strClientName.Trim();
                                                strMiddlename1 = strClientName.Substring(0, intIndex11).Trim();
                                                clsclient.MiddleName = strMiddlename1;

                                                strClientName = strClientName.Trim();
                                                strLastname = strClientName.Substring(intIndex11).Trim();
                                                clsclient.LastName = strLastname;
                                            }
                                        }


                                        if (intNameTitleID > 0)
                                        {
                                            clsclient.FormalSalutation = strFormalSalutation + " " + strLastname;
                                            clsclient.Title = strFormalSalutation.Trim();
                                        }
                                        clsclient.InformalSalutation = strFirstname.Trim();

                                        strClientName = strFirstname;
                                        strClientName = strClientName.Trim();
                                        strClientName = strClientName + " " + strMiddlename1;
                                        strClientName = strClientName.Trim();
                                        strClientName = strClientName + " " + strLastname;
                                        strClientName = strClientName.Trim();

                                        clsclient.Name = strClientName;

                                        // PersonalName carries the salutation, and strClientName
                                        // keeps that text for the name update and log below.
                                        strClientName = strFormalSalutation + " " + strClientName.Trim();
                                        clsclient.PersonalName = strClientName.Trim();
                                    }
                                }

                                // The entity type ID is applied last, after the name handling.
                                clsclient.EntityTypeID = intName;
                            }
                            // Name update. A new Name record is built only when no Name row
                            // matches the current name text; when one matches, the client keeps
                            // its stored NameID.
                            if (chk_ClientName.Checked == true)
                            {
                                intNameId = RelateFunctions.GetID("Name", "Name", strClientName.Trim());
                                if (intNameId <= 0)
                                {
                                    if (strClientName.Length > 100)
                                    {
                                        strClientName = strClientName.Substring(0, 100);
                                    }

                                    // The parts-based name is built as on the new-client path,
                                    // into the client's loaded Name object.
                                    if (strForename.Trim() != "" || strMiddlename.Trim() != "" || strSurname.Trim() != "")
                                    {

                                        if (strTitle != "")
                                            strClientName = strTitle.Trim();

                                        if (strForename != "")
                                            strClientName = strClientName + " " + strForename.Trim();

                                        strClientName = strClientName.Trim();

                                        if (strMiddlename != "")
                                            strClientName = strClientName + " " + strMiddlename.Trim();

                                        strClientName = strClientName.Trim();

                                        if (strSurname != "")
                                            strClientName = strClientName + " " + strSurname.Trim();

                                        strClientName = strClientName.Trim();

                                        strAllNames = strClientName.Trim();

                                        objName.Name = strClientName.Trim();
                                    }
                                    else if (strClientName.Trim() != "")
                                    {
                                        strAllNames = strClientName.Trim();

                                        objName.Name = strClientName.Trim();
                                    }

                                    //CREATE NAME FOR INDIVIDUAL
                                    if (strEntityType == "Individual" || strEntityType == "Director")
                                    {
                                        // Individuals and directors are split as on the new-client
                                        // path, and the name is stored without the title.
                                        if (strSurname.Trim() != "" || strMiddlename.Trim() != "" || strForename.Trim() != "")
                                        {

                                            if (strTitle.Length > 0)
                                            {
                                                strFormalSalutation = strTitle;
                                                switch (strFormalSalutation)
                                                {
                                                    case "Dr": strFormalSalutation = "Dr."; break;
                                                    case "Dr.": strFormalSalutation = "Dr."; break;
                                                    case "Mr": strFormalSalutation = "Mr."; break;
                                                    case "Mrs": strFormalSalutation = "Mrs."; break;
                                                    case "Ms": strFormalSalutation = "Ms."; break;
                                                    case "Miss": strFormalSalutation = "Miss"; break;
                                                    case "Prof": strFormalSalutation = "Prof."; break;
                                                }

                                                intNameTitleID =
                                                    RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                                if (intNameTitleID > 0)
                                                {
                                                    strClientName = strClientName.Substring(intIndex).Trim();
                                                    objName.TitleID = intNameTitleID;
                                                }
                                            }
                                            if (strForename != "")
                                                strClientName = strForename.Trim();

                                            if (strMiddlename != "")
                                                strClientName = strClientName + " " + strMiddlename.Trim();

                                            strClientName = strClientName.Trim();

                                            if (strSurname != "")
                                                strClientName = strClientName + " " + strSurname.Trim();

                                            strClientName = strClientName.Trim();

                                            objName.Name = strClientName.Trim();
                                            objName.FirstName = strForename.Trim();
                                            objName.MiddleName = strMiddlename.Trim();
                                            objName.LastName = strSurname.Trim();

                                            objName.InformalSalutation = strForename.Trim();
                                        }
                                        else if (strClientName.Trim() != "")
                                        {
                                            if (strClientName.Length > 100)
                                            {
                                                strClientName = strClientName.Substring(0, 100);
                                            }
                                            // NAME only: the title, first, middle and last names
                                            // are split off as for a new individual.
                                            objName.Name = strClientName.Trim();
                                            strFirstname = strClientName.Trim();
                                            objName.FirstName = strClientName.Trim();

                                            intIndex = strClientName.IndexOf(' ');
                                            if (intIndex > 0)
                                            {
                                                strFormalSalutation = strClientName.Substring(0, intIndex).Trim();
                                                switch (strFormalSalutation)
                                                {
                                                    case "Dr": strFormalSalutation = "Dr."; break;
                                                    case "Dr.": strFormalSalutation = "Dr."; break;
                                                    case "Mr": strFormalSalutation = "Mr."; break;
                                                    case "Mrs": strFormalSalutation = "Mrs."; break;
                                                    case "Ms": strFormalSalutation = "Ms."; break;
                                                    case "Miss": strFormalSalutation = "Miss"; break;
                                                    case "Prof": strFormalSalutation = "Prof."; break;
                                                }

                                                intNameTitleID =
                                                    RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                                if (intNameTitleID > 0)
                                                {
                                                    strClientName = strClientName.Substring(intIndex).Trim();
                                                    objName.TitleID = intNameTitleID;
                                                }
                                            }

                                            intIndex1 = strClientName.IndexOf(' ');
                                            if (intIndex1 > 0)
                                            {

                                                strClientName = strClientName.Trim();
                                                strFirstname = strClientName.Substring(0, intIndex1).Trim();
                                                strClientName = strClientName.Substring(intIndex1).Trim();
                                                objName.FirstName = strFirstname;
                                                objName.LastName = strClientName;
                                            }
                                            intIndex2 = strClientName.IndexOf(' ');
                                            if (intIndex2 > 0)
                                            {
                                                strClientName = strClientName.Trim();
                                                strMiddlename1 = strClientName.Substring(0, intIndex2).Trim();

                                                intIndex3 = strClientName.LastIndexOf(' ');
                                                if (intIndex3 <= 0)
                                                    objName.LastName = strMiddlename1;
                                                else
                                                {
                                                    strClientName = strClientName.Trim();
                                                    strMiddlename1 = strClientName.Substring(0, intIndex3).Trim();
                                                    objName.MiddleName = strMiddlename1;

                                                    strClientName = strClientName.Trim();
                                                    strLastname = strClientName.Substring(intIndex3).Trim();
                                                    objName.LastName = strLastname;
                                                }
                                            }

                                            strFirstname = objName.FirstName;
                                            strMiddlename1 = objName.MiddleName;
                                            strLastname = objName.LastName;

                                            if (strFirstname != "")
                                                strClientName = strFirstname.Trim();

                                            if (strMiddlename1 != "")
                                                strClientName = strClientName + " " + strMiddlename1.Trim();

                                            strClientName = strClientName.Trim();

                                            if (strLastname != "")
                                                strClientName = strClientName + " " + strLastname.Trim();

                                            strClientName = strClientName.Trim();

                                            objName.Name = strClientName.Trim();

                                            if (intNameTitleID > 0)
                                            {
                                                objName.FormalSalutation = strFormalSalutation + " " + strLastname;
                                                objName.Title = strFormalSalutation.Trim();
                                            }
                                            objName.InformalSalutation = strFirstname.Trim();

                                            strFirstname = objName.FirstName;
                                            strMiddlename1 = objName.MiddleName;
                                            strLastname = objName.LastName;
                                        }
                                    }
                                    // Sole traders and schools are handled as on the new-client
                                    // path.
                                    if (strEntityType == "Sole Trader" || strEntityType == "School")
                                    {
                                        if (strSurname.Trim() != "" || strMiddlename.Trim() != "" || strForename.Trim() != "")
                                        {
                                            if (strTitle.Length > 0)
                                            {
                                                strFormalSalutation = strTitle;
                                                switch (strFormalSalutation)
                                                {
                                                    case "Dr": strFormalSalutation = "Dr."; break;
                                                    case "Dr.": strFormalSalutation = "Dr."; break;
                                                    case "Mr": strFormalSalutation = "Mr."; break;
                                                    case "Mrs": strFormalSalutation = "Mrs."; break;
                                                    case "Ms": strFormalSalutation = "Ms."; break;
                                                    case "Miss": strFormalSalutation = "Miss"; break;
                                                    case "Prof": strFormalSalutation = "Prof."; break;
                                                }

                                                intNameTitleID =
                                                    RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                                if (intNameTitleID > 0)
                                                {
                                                    strClientName = strClientName.Substring(intIndex).Trim();
                                                    objName.TitleID = intNameTitleID;
                                                }
                                            }

                                            if (strTitle != "")
                                                strClientName = strTitle.Trim();

                                            if (strForename != "")
                                                strClientName = strClientName + " " + strForename.Trim();

                                            if (strMiddlename != "")
                                                strClientName = strClientName + " " + strMiddlename.Trim();

                                            strClientName = strClientName.Trim();

                                            if (strSurname != "")
                                                strClientName = strClientName + " " + strSurname.Trim();

                                            strClientName = strClientName.Trim();

                                            objName.Name = strClientName.Trim();

                                            objName.FirstName = strForename.Trim();
                                            objName.MiddleName = strMiddlename.Trim();
                                            objName.LastName = strSurname.Trim();

                                            clsclient.PersonalName = strClientName.Trim();
                                        }
                                        else if (strClientName.Trim() != "")
                                        {
                                            strFirstname = strClientName.Trim();
                                            intIndex = strClientName.Trim().IndexOf(' ');
                                            if (intIndex > 0)
                                            {
                                                strFormalSalutation = strClientName.Substring(0, intIndex).Trim();
                                                switch (strFormalSalutation)
                                                {
                                                    case "Dr": strFormalSalutation = "Dr."; break;
                                                    case "Mr": strFormalSalutation = "Mr."; break;
                                                    case "Mrs": strFormalSalutation = "Mrs."; break;
                                                    case "Ms": strFormalSalutation = "Ms."; break;
                                                    case "Miss": strFormalSalutation = "Miss"; break;
                                                    case "Prof": strFormalSalutation = "Prof."; break;
                                                }

                                                intNameTitleID =
                                                    RelateFunctions.GetID("NameTitle", "Description", strFormalSalutation);
                                                if (intNameTitleID > 0)
                                                {
                                                    strClientName = strClientName.Substring(intIndex).Trim();
                                                    clsclient.TitleID = intNameTitleID;
                                                    strFirstname = strClientName;
                                                    clsclient.FirstName = strFirstname;
                                                }
                                                else
                                                    strFormalSalutation = "";
                                            }

                                            intIndex1 = strClientName.Trim().IndexOf(' ');
                                            if (intIndex1 > 0)
                                            {
                                                strClientName = strClientName.Trim();
                                                strFirstname = strClientName.Substring(0, intIndex1).Trim();
                                                strClientName = strClientName.Substring(intIndex1).Trim();
                                                clsclient.FirstName = strFirstname;
                                                strLastname = strClientName.Trim();
                                            }
                                            intIndex2 = strClientName.Trim().IndexOf(' ');
                                            if (intIndex2 > 0)
                                            {
                                                strClientName = strClientName.Trim();
                                                strMiddlename1 = strClientName.Substring(0, intIndex2).Trim();

                                                intIndex3 = strClientName.Trim().LastIndexOf(' ');
                                                if (intIndex3 <= 0)
                                                    clsclient.LastName = strMiddlename1;
                                                else
                                                {
                                                    strClientName = strClientName.Trim();
                                                    strMiddlename1 = strClientName.Substring(0, intIndex3).Trim();
                                                    clsclient.MiddleName = strMiddlename1;

                                                    strClientName = strClientName.Trim();
                                                    strLastname = strClientName.Substring(intIndex3).Trim();
                                                    clsclient.LastName = strLastname;
                                                }
                                            }

                                            if (intNameTitleID > 0)
                                            {
                                                clsclient.FormalSalutation = strFormalSalutation + " " + strLastname;
                                                clsclient.Title = strFormalSalutation.Trim();
                                            }
                                            clsclient.InformalSalutation = strFirstname.Trim();

                                            strClientName = strFirstname;
                                            strClientName = strClientName.Trim();
                                            strClientName = strClientName + " " + strMiddlename1;
                                            strClientName = strClientName.Trim();
                                            strClientName = strClientName + " " + strLastname;
                                            strClientName = strClientName.Trim();

                                            clsclient.Name = strClientName;

                                            strClientName = strFormalSalutation + " " + strClientName.Trim();
                                            clsclient.PersonalName = strClientName.Trim();
                                        }
                                    }


                                    objName.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                    objName.CreatedOn = System.DateTime.Now;
                                    objName.LastChangedOn = System.DateTime.Now;
                                    // The lookup runs again with the rebuilt text. A match
                                    // attaches that Name and sets FileAs from objName; otherwise
                                    // the write pass inserts objName for Client rows and takes its
                                    // ID and parts.
                                    intNameId = RelateFunctions.GetID("Name", "Name", strClientName.Trim());
                                    if (boolInsert == true)
                                    {
                                        if (intNameId <= 0)
                                        {
                                            if (strClientType == "Client" || strClientType == "client")
                                            {
                                                if (objName.InsertData())
                                                {
                                                    intNameId = objName.ID;
                                                    strClientName = objName.Name;
                                                    strFirstname = objName.FirstName;
                                                    strMiddlename1 = objName.MiddleName;
                                                    strLastname = objName.LastName;
                                                    clsclient.NameID = intNameId;
                                                    clsclient.FileAs = objName.Name;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            clsclient.NameID = intNameId;
                                            clsclient.FileAs = objName.Name;
                                        }
                                    }
                                }
                            }
                            // Status update. A non-empty status is turned into a ClientStatus ID;
                            // unlike a new client, a blank status keeps the stored one.
                            if (chk_AccountStatus.Checked == true)
                            {
                                if (strClientStatus == "Active")
                                    strClientStatus = "Active";
                                else if (strClientStatus == "Closed")
                                    strClientStatus = "Closed";
                                else if (strClientStatus == "Suspend")
                                    strClientStatus = "Suspend";
                                else if (strClientStatus == "Suspend (Override)")
                                    strClientStatus = "Suspend (Override)";

                                if (strClientStatus != "")
                                {
                                    clsclient.StatusID = RelateFunctions.GetID("ClientStatus", "Description", strClientStatus);
                                }
                            }
                            // Dates given in the sheet are applied whether or not any checkbox is
                            // ticked.
                            if (strYearEnd.Trim() != "" && strYearEnd.Trim() != null)
                            {
                                try
                                {
                                    clsclient.YearEnd = Convert.ToDateTime(strYearEnd.Trim());
                                    clsclient.YearEndDayMonth = Convert.ToDateTime(strYearEnd.Trim()).ToString("dd-MMM");
                                }
                                catch
                                {
                                    strMessage = strMessage + " Invalid year end" + "," + '\n';
                                }
                            }
                            if (strARDate.Trim() != "" && strARDate.Trim() != null)
                            {
                                try
                                {
                                    clsclient.ARDate = Convert.ToDateTime(strARDate.Trim());
                                    clsclient.ARDateDayMonth = Convert.ToDateTime(strARDate.Trim()).ToString("dd-MMM");
                                }
                                catch
                                {
                                    strMessage = strMessage + " Invalid annual return date" + "," + '\n';
                                }
                            }
                            if (strTakeOnDate.Trim() != "" && strTakeOnDate.Trim() != null)
                            {
                                try
                                {
                                    clsclient.TakeOnDate = Convert.ToDateTime(strTakeOnDate.Trim());
                                }
                                catch
                                {
                                    strMessage = strMessage + " Invalid take on date" + "," + '\n';
                                }
                            }
                            
                            // On the existing-client path each contact field and reference is
                            // written only when its cell is non-empty, so blank cells keep the
                            // stored values.
                            if (strPhone.Trim() != "")
                            {
                                if (strPhone.Trim().Length > 50)
                                {
                                    strMessage = strMessage + " Phone 1 should not exceed 50 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.Phone1 = strPhone.Trim();
                                }
                            }
                            if (strPhone2.Trim() != "")
                            {
                                if (strPhone2.Trim().Length > 50)
                                {
                                    strMessage = strMessage + " Phone 2 should not exceed 50 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.Phone2 = strPhone2.Trim();
                                }
                            }
                            if (strFax.Trim() != "")
                            {
                                if (strFax.Trim().Length > 50)
                                {
                                    strMessage = strMessage + " Fax no should not exceed 50 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.Fax = strFax.Trim();
                                }
                            }
                            if (strMobile.Trim() != "")
                            {
                                if (strMobile.Trim().Length > 50)
                                {
                                    strMessage = strMessage + " Mobile 1 should not exceed 50 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.Mobile1 = strMobile.Trim();
                                }
                            }
                            if (strMobile2.Trim() != "")
                            {
                                if (strMobile2.Trim().Length > 50)
                                {
                                    strMessage = strMessage + " Mobile 2 should not exceed 50 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.Mobile2 = strMobile2.Trim();
                                }
                            }
                            if (strEmail.Trim() != "")
                            {
                                if (strEmail.Length > 2048)
                                    strMessage = strMessage + " Email 1 should not exceed 2048 character" + "," + '\n';
                                else
                                    clsclient.Email1 = strEmail.Trim();
                            }
                            if (strEmail2.Trim() != "")
                            {
                                if (strEmail2.Length > 2048)
                                    strMessage = strMessage + " Email 2 should not exceed 2048 character" + "," + '\n';
                                else
                                    clsclient.Email2 = strEmail2.Trim();

                            }
                            if (strWeb.Trim() != "")
                            {
                                if (strWeb.Length > 100)
                                    strMessage = strMessage + " Web address should not exceed 100 character" + "," + '\n';
                                else
                                    clsclient.Web = strWeb.Trim();

                            }
                            if (strRef1.Trim() != "")
                            {
                                if (strRef1.Trim().Length > 50)
                                {
                                    strMessage = strMessage + " TaxRef1 should not exceed 50 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.Ref1 = strRef1.Trim();
                                }
                            }
                            if (strRef2.Trim() != "")
                            {
                                if (strRef2.Trim().Length > 50)
                                {
                                    strMessage = strMessage + " TaxRef2 should not exceed 50 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.Ref2 = strRef2.Trim();
                                }
                            }
                            if (strRef3.Trim() != "")
                            {
                                if (strRef3.Trim().Length > 50)
                                {
                                    strMessage = strMessage + " TaxRef3 should not exceed 50 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.Ref3 = strRef3.Trim();
                                }
                            }
                            if (strRef4.Trim() != "")
                            {
                                if (strRef4.Trim().Length > 50)
                                {
                                    strMessage = strMessage + " TaxRef4 should not exceed 50 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.VATNumber = strRef4.Trim();
                                }
                            }
                            if (strOtherRef.Trim() != "")
                            {
                                if (strOtherRef.Trim().Length > 20)
                                {
                                    strMessage = strMessage + " OtherRef should not exceed 20 character" + "," + '\n';
                                }
                                else
                                {
                                    clsclient.OtherRef = strOtherRef.Trim();
                                }
                            }

                            // Business type, staff, office and department are applied again
                            // whenever given, independent of the checkboxes.
                            if (strBusinessType.Trim() != "")
                            {
                                Int32 intBusinessType = 0;
                                intBusinessType = RelateFunctions.GetID("BusinessType", "Description", strBusinessType.Trim());
                                clsclient.BusinessTypeID = intBusinessType;
                            }

                            if (strPartner.Trim() != "")
                            {
                                intPartnerId = GetIbyName("Staff", "Name", strPartner.Trim());
                                clsclient.PartnerID = intPartnerId;
                            }
                            if (strManager.Trim() != "")
                            {
                                intManagerId = GetIbyName("Staff", "Name", strManager.Trim());
                                clsclient.ManagerID = intManagerId;
                            }
                            if (strLeadStaff.Trim() != "")
                            {
                                intLeadStaffId = GetIbyName("Staff", "Name", strLeadStaff.Trim());
                                clsclient.LeadStaffID = intLeadStaffId;
                            }
                            if (strOffice.Trim() != "")
                            {
                                intOfficeId = RelateFunctions.GetID("Office", "Description", strOffice.Trim());
                                clsclient.OfficeID = intOfficeId;
                            }
                            if (strDepartment.Trim() != "")
                            {
                                intDepartmentID = RelateFunctions.GetID("Department", "Description", strDepartment.Trim());
                                clsclient.DeptID = intDepartmentID;
                            }
                            // The lookups below repeat the new-client rules for billing code, VAT,
                            // currency, cost centre, credit terms, referrer and source.
                            if (strDefaultBill.Trim() != "")
                            {
                                Int32 intDefaultBillcode = 0;
                                intDefaultBillcode = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", " where AccType='Detail' and code='" + strDefaultBill.Replace("'", "''") + "'");
                                if (intDefaultBillcode <= 0)
                                {
                                    strMessage = strMessage + " Default billing code/ nominal code as :" + strDefaultBill.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                    clsclient.NominalID = intDefaultBillcode;
                            }
                            if (strDefaultVAT.Trim() != "")
                            {
                                Int32 intDefaultVATCode = 0;
                                intDefaultVATCode = RelateFunctions.GetID("VATRate", "Code", strDefaultVAT.Trim());
                                if (intDefaultVATCode <= 0)
                                {
                                    strMessage = strMessage + " VAT Code  :" + strDefaultVAT.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                {
                                    clsclient.VATCode = strDefaultVAT;
                                    clsclient.VATID = intDefaultVATCode;
                                    clsclient.VATRate = RelateFunctions.GetDouble("VATRate", "Rate", intDefaultVATCode);
                                }
                            }
                            if (strCurrency.Trim() != "")
                            {

                                Int32 intCurrency = 0;
                                intCurrency = RelateFunctions.GetID("Currency", "Code", strCurrency.Trim().ToUpper());
                                if (intCurrency <= 0)
                                {
                                    intCurrency = RelateFunctions.GetID("Currency", "Description", strCurrency.Trim().ToUpper());
                                    if (intCurrency <= 0)
                                    {
                                        strMessage = strMessage + " Currency  :" + strCurrency.Trim() + " is not found in the database," + '\n';
                                    }
                                }
                                else
                                    clsclient.CurrencyID = intCurrency;
                            }
                            if (strCostCentre.Trim() != "")
                            {
                                Int32 intCostCentre = 0;
                                intCostCentre = RelateFunctions.GetID("CostCentre", "Code", strCostCentre.Trim());
                                if (intCostCentre <= 0)
                                {
                                    strMessage = strMessage + " Cost centre  :" + strCostCentre.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                {
                                    clsclient.CostCentreID = intCostCentre;
                                    clsclient.CostCentreCode = strCostCentre;
                                }
                            }
                            if (strCreditTerms.Trim() != "")
                            {
                                Int32 intCreditTerms = 0;
                                intCreditTerms = RelateFunctions.GetID("CreditTerms", "Terms", strCreditTerms.Trim());
                                if (intCreditTerms <= 0)
                                {
                                    intCreditTerms = RelateFunctions.GetID("CreditTerms", "Description", strCreditTerms.Trim());
                                }
                                if (intCreditTerms <= 0)
                                {
                                    strMessage = strMessage + " Credit terms :" + strCreditTerms.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                {
                                    clsclient.CreditTermsID = intCreditTerms;
                                }
                            }
                            if (strReferedBy.Trim() != "")
                            {
                                Int32 intRefBy = 0;
                                if (strReferedBy.Length > 100)
                                {
                                    strMessage = strMessage + " Referred by should not exceed 100 character" + "," + '\n';
                                }
                                else if (strReferedBy == strClientName)
                                {
                                    strMessage = strMessage + " Referred by should not same as client name" + "," + '\n';
                                }
                                else
                                {
                                    intRefBy = RelateFunctions.GetID("Name", "Name", strReferedBy.Trim());
                                    if (boolInsert == true)
                                    {
                                        if (intRefBy <= 0)
                                        {
                                            NameMaster obName = new NameMaster();
                                            obName.Connection = RelateVariables.Conn;
                                            obName.Name = strReferedBy.Trim();
                                            obName.InsertData();
                                            intRefBy = obName.ID;
                                        }
                                    }
                                    clsclient.RefByID = intRefBy;
                                }
                            }
                            if (strClientSource.Trim() != "")
                            {
                                Int32 intClientSource = 0;
                                intClientSource = RelateFunctions.GetID("ClientSource", "Description", strClientSource.Trim());
                                if (intClientSource <= 0)
                                {
                                    strMessage = strMessage + " Source as :" + strClientSource.Trim() + " is not found in the database," + '\n';
                                }
                                else
                                {
                                    clsclient.ClientSourceID = intClientSource;
                                }
                            }
                            // Opening balances are read again under the same conditions as for a
                            // new client.
                            if(rbtn_Client.Checked)
                            {
                            if (dtrow["FEESBALANCE"] != DBNull.Value)
                            {
                                try
                                {
                                    Int32 intFeesAnalysis = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", "where code='0001'");
                                    if (intFeesAnalysis > 0)
                                        dblFeesBalance = Convert.ToDouble(dtrow["FEESBALANCE"].ToString().Trim());
                                    else
                                        strMessage = strMessage + " Nominal Analysis code 0001 is not setup to post Fees balance" + '\n';
                                }
                                catch (Exception e)
                                {
                                    strMessage = strMessage + " Fees balance " + e.Message.ToString() + '\n';
                                }
                            }
                            if (dtrow["WIPBALANCE"] != DBNull.Value)
                            {

                                try
                                {
                                    Int32 intWipAnalysis = RelateFunctions.GetIntFieldValue("wipanalysis", "ID", "where code='A000'");
                                    if (intWipAnalysis > 0)
                                        dblWIPBalance = Convert.ToDouble(dtrow["WIPBALANCE"].ToString().Trim());
                                    else
                                        strMessage = strMessage + " WIP analysis code A000 is not setup to post WIP balance" + '\n';
                                }
                                catch (Exception e)
                                {
                                    strMessage = strMessage + " WIP balance " + e.Message.ToString() + '\n';
                                }

                            }
                            }
                            // Write pass only. With any of the four update boxes ticked, Client
                            // rows are saved through UpdateCriticalData; rows of other types are
                            // not saved in that case.
                            if (boolInsert == true)
                            {
                                if (chk_BusinessAddress.Checked == true || chk_ClientName.Checked == true
                                    || chk_EntityType.Checked == true || chk_AccountStatus.Checked == true)
                                {
                                    if (strClientType == "Client" || strClientType == "client")
                                    {
                                        if (clsclient.UpdateCriticalData())
                                        {
                                            // On success the RAP code is stored, and intInsertCode
                                            // takes the client ID for the contact and director
                                            // steps.
                                            UpdateRAPCode(strRAPCode, clsclient.ID);
                                            intInsertCode = clsclient.ID;
                                            if (rbtn_Client.Checked)
                                            {
                                                // Under rbtn_Client the DEF job is looked up and
                                                // refreshed with UpdateJob, and the opening fees and
                                                // WIP are posted again, so each import run over an
                                                // existing client adds another set of postings.
                                                jobid = RelateFunctions.GetIntFieldValue("Job", "ID", "Where Code='DEF' and clientid=" + intInsertCode);
                                                UpdateJob(intInsertCode, jobid);
                                                workdate = new DateTime(01, 01, 0001);
                                                InsertCreditFees(intInsertCode, dblFeesBalance, jobid, "Opening balance brought forward", workdate); InsertDebitFees(intInsertCode, dblFeesBalance, jobid, "Opening balance brought forward", workdate);
                                                InsertWIPJournal(intInsertCode, dblWIPBalance, "Opening balance brought forward", jobid, workdate);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (chk_BusinessAddress.Checked == true && chk_ClientName.Checked == true
                                         && chk_EntityType.Checked == true && chk_AccountStatus.Checked == true)
                                    {
                                        if (strClientType == "Client" || strClientType == "client")
                                        {
                                            if (clsclient.UpdateCriticalData())
                                            {
                                                UpdateRAPCode(strRAPCode, clsclient.ID);
                                                intInsertCode = clsclient.ID;
                                                if (rbtn_Client.Checked)
                                                {
                                                    jobid = RelateFunctions.GetIntFieldValue("Job", "ID", "Where Code='DEF' and clientid=" + intInsertCode);
                                                    UpdateJob(intInsertCode, jobid);
                                                    workdate = new DateTime(01, 01, 0001);
                                                    InsertCreditFees(intInsertCode, dblFeesBalance, jobid, "Opening balance brought forward", workdate); InsertDebitFees(intInsertCode, dblFeesBalance, jobid, "Opening balance brought forward", workdate);
                                                    InsertWIPJournal(intInsertCode, dblWIPBalance, "Opening balance brought forward", jobid, workdate);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With none of the update boxes ticked, the client is
                                        // saved through UpdateData whatever its type. The job
                                        // refresh and postings run only for Client rows under
                                        // rbtn_Client.
                                        if (clsclient.UpdateData())
                                        {
                                            UpdateRAPCode(strRAPCode, clsclient.ID);
                                            intInsertCode = clsclient.ID;
                                            if (rbtn_Client.Checked)
                                            {
                                                if (strClientType == "Client" || strClientType == "client")
                                                {
                                                    jobid = RelateFunctions.GetIntFieldValue("Job", "ID", "Where Code='DEF' and clientid=" + intInsertCode);
                                                    UpdateJob(intInsertCode, jobid);
                                                    workdate = new DateTime(01, 01, 0001);
                                                    InsertCreditFees(intInsertCode, dblFeesBalance, jobid, "Opening balance brought forward", workdate); InsertDebitFees(intInsertCode, dblFeesBalance, jobid, "Opening balance brought forward", workdate);
                                                    InsertWIPJournal(intInsertCode, dblWIPBalance, "Opening balance brought forward", jobid, workdate);
                                                }
                                            }
                                        }
                                    }
                                }
                            }


                        }
                        // Contacts come from the columns CONTACTn, CONTACTn_POSITION and
                        // CONTACTn_EMAIL, one table row per n.
                        DataTable dtblClientContact = new DataTable();
                        dtblClientContact.Clear();
                        dtblClientContact.Columns.Add("ContactIndex", typeof(int));
                        dtblClientContact.Columns.Add("ContactName", typeof(string));
                        dtblClientContact.Columns.Add("ContactPosition", typeof(string));
                        dtblClientContact.Columns.Add("ContactEmail", typeof(string));
                        // Directors come from DIRECTORn, DIRECTORn_POSITION and DIRECTORn_EMAIL in
                        // the same layout.
                        DataTable dtblDirectors = new DataTable();
                        dtblDirectors.Clear();
                        dtblDirectors.Columns.Add("DirectorIndex", typeof(int));
                        dtblDirectors.Columns.Add("DirectorName", typeof(string));
                        dtblDirectors.Columns.Add("DirectorPosition", typeof(string));
                        dtblDirectors.Columns.Add("DirectorEmail", typeof(string));
                        //Contact
                        Int32 j = 1;
                        // j is the next contact number looked for. Column names are trimmed and
                        // upper-cased, so Contact1 matches CONTACT1. The counter advances only on
                        // a match, so numbering must be continuous and each CONTACTn must come
                        // after CONTACTn-1: CONTACT1, CONTACT2 give two contacts, CONTACT1,
                        // CONTACT3 only one, and CONTACT2 placed before CONTACT1 is skipped.
                        foreach (DataColumn dc in dtbl.Columns)
                        {
                            DataRow xRow = dtblClientContact.NewRow();
                            if (dc.ColumnName.Trim().ToUpper() == "CONTACT" + j)
                            {
                                // For contact j every column is checked for its name, position and
                                // email; cells not found stay DBNull in the new row.
                                foreach (DataColumn x1 in dtbl.Columns)
                                {
                                    xRow[0] = j;
                                    if (x1.ColumnName.Trim().ToUpper() == "CONTACT" + j + "_POSITION")
                                    {
                                        xRow[2] = dtrow[x1.ColumnName];
                                    }
                                    else if (x1.ColumnName.Trim().ToUpper() == "CONTACT" + j + "_EMAIL")
                                    {
                                        xRow[3] = dtrow[x1.ColumnName];
                                    }
                                    else if (x1.ColumnName.Trim().ToUpper() == "CONTACT" + j)
                                    {
                                        xRow[1] = dtrow[x1.ColumnName];
                                    }

                                }
                                // The row is added only when CONTACTj was found. Rows created for
                                // other columns are discarded.
                                dtblClientContact.Rows.Add(xRow);
                                j = j + 1;
                            }
                        }
                        //Director
                        j = 1;
                        // Directors are collected the same way; j restarts at 1 and the same
                        // column-order rules apply.
                        foreach (DataColumn dc in dtbl.Columns)
                        {
                            DataRow xRow = dtblDirectors.NewRow();
                            if (dc.ColumnName.Trim().ToUpper() == "DIRECTOR" + j)
                            {
                                foreach (DataColumn x1 in dtbl.Columns)
                                {
                                    xRow[0] = j;
                                    if (x1.ColumnName.Trim().ToUpper() == "DIRECTOR" + j + "_POSITION")
                                    {
                                        xRow[2] = dtrow[x1.ColumnName];
                                    }
                                    else if (x1.ColumnName.Trim().ToUpper() == "DIRECTOR" + j + "_EMAIL")
                                    {
                                        xRow[3] = dtrow[x1.ColumnName];
                                    }
                                    else if (x1.ColumnName.Trim().ToUpper() == "DIRECTOR" + j)
                                    {
                                        xRow[1] = dtrow[x1.ColumnName];
                                    }

                                }
                                dtblDirectors.Rows.Add(xRow);
                                j = j + 1;
                            }
                        }
                        // Convert.ToString returns an empty string for DBNull, so contacts with a
                        // blank name cell are skipped.
                        foreach (DataRow dr in dtblClientContact.Rows)
                        {
                            if (Convert.ToString(dr["ContactName"]) != "")
                            {
                                // intMenuID is the Name ID of the contact name, used to tell
                                // whether the contact is already linked.
                                intMenuID = GetIbyName("Name", "Name", Convert.ToString(dr["ContactName"]).Trim());
                                // Over-long names, positions and emails are reported. These checks
                                // only add messages and do not stop the save.
                                if (Convert.ToString(dr["ContactName"]).Length > 100)
                                {
                                    strMessage = strMessage + " Contact name " + Convert.ToInt32(dr["ContactIndex"]) + " should not exceed 100 character,"  + '\n';
                                }
                                if (Convert.ToString(dr["ContactPosition"]).Length > 60)
                                {
                                    strMessage = strMessage + " Contact position " + Convert.ToInt32(dr["ContactIndex"]) + "  should not exceed 60 character" + '\n';
                                }
                                if (Convert.ToString(dr["ContactEmail"]).Length > 2048)
                                {
                                    strMessage = strMessage + " Contact email " + Convert.ToInt32(dr["ContactIndex"]) + " should not exceed 2048 character,"  + '\n';
                                }
                                // Only the write pass saves contacts. In the checking pass
                                // intInsertCode may be 0, and only the length messages are
                                // produced.
                                if (boolInsert == true)
                                {

                                    // A contact not yet linked to the client is inserted. Under
                                    // rbtn_Client it is also linked to the DEF job when not
                                    // already there. An existing contact is updated on both the
                                    // client and the job.
                                    if (IsContactExists(intInsertCode, intMenuID, "Client") <= 0)
                                    {
                                        InsertContact(intInsertCode, Convert.ToString(dr["ContactName"]), Convert.ToString(dr["ContactEmail"]), Convert.ToString(dr["ContactPosition"]), Convert.ToInt32(dr["ContactIndex"]));
                                        if (rbtn_Client.Checked)
                                        {
                                            if (IsContactExists(intInsertCode, intMenuID, "Job") <= 0)
                                            {
                                                InsertContactforDefaultjob(intInsertCode, RelateFunctions.GetIntFieldValue("Job", "ID", "Where Code='DEF' and clientid=" + intInsertCode), Convert.ToString(dr["ContactName"]), Convert.ToString(dr["ContactEmail"]), Convert.ToString(dr["ContactPosition"]), Convert.ToInt32(dr["ContactIndex"]));
                                            }
                                        }
                                    }
                                    else
                                    {

                                        UpdateContact(intInsertCode, intMenuID, Convert.ToString(dr["ContactName"]), Convert.ToString(dr["ContactEmail"]), Convert.ToString(dr["ContactPosition"]), Convert.ToInt32(dr["ContactIndex"]));
                                        if (rbtn_Client.Checked)
                                        {
                                            UpdateContactforDefaultjob(intInsertCode, intMenuID, RelateFunctions.GetIntFieldValue("Job", "ID", "Where Code='DEF' and clientid=" + intInsertCode), Convert.ToString(dr["ContactName"]), Convert.ToString(dr["ContactEmail"]), Convert.ToString(dr["ContactPosition"]), Convert.ToInt32(dr["ContactIndex"]));
                                        }
                                    }
                                }
                            }

                        }
                        // Directors follow the contact rules, with an extra entity-type check.
                        foreach (DataRow dr in dtblDirectors.Rows)
                        {
                            if (Convert.ToString(dr["DirectorName"]) != "")
                            {
                                intMenuID = GetIbyName("Name", "Name", Convert.ToString(dr["DirectorName"]).Trim());
                                if (Convert.ToString(dr["DirectorName"]).Length > 100)
                                {
                                    strMessage = strMessage + " Director  name " + Convert.ToInt32(dr["DirectorIndex"]) + " should not exceed 100 character," + '\n';
                                }
                                if (Convert.ToString(dr["DirectorPosition"]).Length > 60)
                                {
                                    strMessage = strMessage + " Director position " + Convert.ToInt32(dr["DirectorIndex"]) + " should not exceed 60 character" + '\n';
                                }
                                if (Convert.ToString(dr["DirectorEmail"]).Length > 2048)
                                {
                                    strMessage = strMessage + " Director email " + Convert.ToInt32(dr["DirectorIndex"]) + " should not exceed 2048 character," + '\n';
                                }
                                // These entity types do not take directors. Each non-blank
                                // director adds a message, in both passes, and is not saved.
                                if (strEntityType == "Trust" ||
                                    strEntityType == "Charity" ||
                                    strEntityType == "Club" ||
                                    strEntityType == "Individual" ||
                                    strEntityType == "Limited Liability Partnership" ||
                                    strEntityType == "Partnership" ||
                                    strEntityType == "School" ||
                                    strEntityType == "Sole Trader")
                                {
                                    strMessage = strMessage + " Director " + Convert.ToInt32(dr["DirectorIndex"]) 
                                        + " - " + Convert.ToString(dr["DirectorName"]).Trim() + " entry is not applicable for entity type: " 
                                        + strEntityType + " ," + '\n';
                                }
                                else
                                {
                                    // Write pass: a director not yet linked to the client is
                                    // inserted, otherwise it is updated.
                                    if (boolInsert == true)
                                    {
                                        if (IsDirectorExists(intInsertCode, intMenuID, "Client") <= 0)
                                        {
                                            InsertDirector(intInsertCode, Convert.ToString(dr["DirectorName"]), Convert.ToString(dr["DirectorEmail"]), Convert.ToString(dr["DirectorPosition"]), Convert.ToInt32(dr["DirectorIndex"]));
                                        }
                                        else
                                        {
                                            UpdateDirector(intInsertCode, intMenuID, Convert.ToString(dr["DirectorName"]), Convert.ToString(dr["DirectorEmail"]), Convert.ToString(dr["DirectorPosition"]), Convert.ToInt32(dr["DirectorIndex"]));
                                        }
                                    }
                                }
                            }

                        }
                        // The other-info sheet is read from the file at TxtPath for every row.
                        // When it has rows, this row is validated with
                        // ValidImportClientOthersupdate and, in the write pass, imported against
                        // intInsertCode.
                        DataTable dtblOther = ReadOtherInfoExcel(TxtPath.Text.Trim());
                        if (dtblOther.Rows.Count > 0)
                        {
                            try
                            {
                                
                                strOtherErrorFields = ValidImportClientOthersupdate(dtrow);
                                // Other-info problems are collected separately, each block ended
                                // with a comma, and logged to strOtherLogfile.
                                if (strOtherErrorFields.Length > 0) strOtherErrors = strOtherErrors + strOtherErrorFields + ",";
                                if (boolInsert == true) ImportClientOthersupdate(intInsertCode, dtrow, boolInsert);
                            }
                            catch (Exception e) { MessageBox.Show(e.Message.ToString()); }

                        }
                        // The log line number is the row's 1-based position in dtbl, so the third
                        // data row is Line No: 3.
                        Int32 intRow = dtbl.Rows.IndexOf(dtrow) + 1;
                        // Rows that reach this point are logged only in the checking pass; in the
                        // write pass their messages are dropped.
                        if (!boolInsert)
                        {
                            // Each log entry reads, for example, Line No: 3. Client -ABC :- name
                            // :- following fields are either blank or Invalid data, followed by
                            // the collected messages and a blank line.
                            if (strMessage.Trim().Length > 0)
                            {  strNewLogFile = strNewLogFile + " Line No: "  + intRow + ". " + strClientType.Trim() + " -" + strClientcode.Trim() + 
                                 " :- " + strClientName.Trim() +  " :- following fields are either blank or Invalid data : " + '\n'
                                        + strMessage.Trim() + '\n' + '\n';
                            }

                            // Other-info problems go to strOtherLogfile in the same format.
                            if (strOtherErrors.Length > 0)
                            {    strOtherLogfile = strOtherLogfile + " Line No: "  + intRow + ". " + strClientType.Trim()  + " -" + strClientcode.Trim() + ":- " + strClientName.Trim() + 
                                      ":- following fields are either blank or Invalid data or data type mismatch " + '\n'
                                                                     + strOtherErrors.Trim() + '\n' + '\n';
                            }
                        }
                    }
                    else
                    {
                        // Rows stopped by the second gate are logged in both passes.
                        Int32 intRow = dtbl.Rows.IndexOf(dtrow) + 1;
                        if (strMessage.Trim().Length > 0)
                        {
                            strNewLogFile = strNewLogFile + " Line No: " + intRow + ". " + strClientType.Trim() + " -" + strClientcode.Trim() +
                                    "- " + strClientName.Trim() + ":- following fields are either blank or Invalid data : " + '\n'
                                       + strMessage.Trim() + '\n' + '\n';
                        }
                    }

                }
                else
                {
                    // Rows stopped by the first gate are logged in both passes; their messages
                    // come from the checks made before the gates.
                    Int32 intRow = dtbl.Rows.IndexOf(dtrow) + 1;
                    if (strMessage.Trim().Length > 0)
                    {
                        strNewLogFile = strNewLogFile + " Line No: " + intRow + ". " + strClientType.Trim() + " -" + strClientcode.Trim() +
                                "- " + strClientName.Trim() + ":- following fields are either blank or Invalid data : " + '\n'
                                   + strMessage.Trim() + '\n' + '\n';
                    }
                }
            }
            }

            catch (Exception e)
            {
                // The exception text is shown after Invalid excel, and processing stops at this
                // row.
                MessageBox.Show("Invalid excel" + e.Message.ToString());
            }
            // The method returns true whether or not rows failed or the loop was cut short.
            return true;
        }      
    }
}
