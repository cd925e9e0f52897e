/*
 * Reads the job field settings from the JOBMANDATORY table and writes them into the caller's array
 * as 54 records, each holding a label, a display value and a mandatory flag. ID columns become
 * display text through the class's lookup helpers PopulateDescription, PopulateName and
 * GetVATCodeRate. Dates are formatted with the pattern from GetDateFormat, and amounts with a
 * two-place pattern. The result of HasMandatoryData decides between reading the table and writing
 * blank defaults. The query runs on the class's shared Connection, and SQL failures set ErrorMsg
 * instead of throwing, so callers check ErrorMsg after the call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class clsSettings
    {
        #region Job Mandatory Settings

        /// <summary>
        /// Fills a fixed layout of 54 job fields, slots 0 to 53, with each field's default value
        /// and whether it is mandatory. The caller must pass an array of at least 54 elements,
        /// because the method writes into the slots and never allocates the array. Both branches
        /// use the same slot indices, so code that reads a field by index works whichever branch
        /// ran.
        /// </summary>
        public void FetchJobMandatoryData(ref JobMandatoryRecord[] JobMandatoryRecords)
        {
            // The wait cursor is set before the branch test, so it shows during the existence
            // check, the main query and each lookup query made for a row.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // When no settings row exists, the else branch supplies blank defaults, so the caller
            // always receives all 54 slots.
            if (HasMandatoryData("JobMandatory") == true)
            {
                // There is no WHERE clause, so the reader returns every row of the table. Columns
                // are then read by name, so their order in the table does not affect which value
                // lands in which slot.
                string szSQL = "SELECT * FROM JOBMANDATORY";
                // The command is bound to the connection shared across the class. It is disposed
                // explicitly on the success path and in the SqlException handler, not by a using
                // block.
                SqlCommand SqlCommandObj = new SqlCommand(szSQL, this.Connection);
                // The reader is declared outside the try block so the finally block can reach it.
                // It stays null if opening the connection or ExecuteReader throws, and the null
                // test in finally covers that case.
                SqlDataReader myReader = null;

                try
                {
                    // Amounts get two decimal places, for example 12.5 becomes "12.50" and 3
                    // becomes "3.00". The separator comes from the current culture.
                    string szCurrencyFormat = "0.00";

                    // The connection is opened only if it is closed, and it is left open
                    // afterwards for the shared connection's other users.
                    if (this.Connection.State == ConnectionState.Closed)
                        this.Connection.Open();


                    // ExecuteReader is called without a CommandBehavior, so closing the reader
                    // later leaves the connection open.
                    myReader = SqlCommandObj.ExecuteReader();
                    // Every row writes to the same slots, so if the table holds more than one row,
                    // the last row read wins.
                    while (myReader.Read())
                    {
                        // These columns must hold values. A NULL column becomes an empty string,
                        // int.Parse then throws FormatException, and the SqlException handler
                        // below does not catch it.
                        int iJobCategory = int.Parse(myReader["CategoryID"].ToString());
                        // Every ID column is converted through its text form. For example, an
                        // OrgPartnerID of 17 gives "17" and then 17, which is passed to the staff
                        // name lookup below.
                        int iOrgPartnerID = int.Parse(myReader["OrgPartnerID"].ToString());
                        int iCampaignID = int.Parse(myReader["CampaignID"].ToString());
                        int iNominalID = int.Parse(myReader["NominalID"].ToString());
                        int iVATID = int.Parse(myReader["VATID"].ToString());
                        int iCreditTermsID = int.Parse(myReader["CreditTermsID"].ToString());
                        int iSettlementDays = int.Parse(myReader["SettlementDays"].ToString());
                        // The text is parsed with the current culture, so the decimal separator
                        // must match the machine's regional settings.
                        double dSettlementDisc = double.Parse(myReader["SettlementDisc"].ToString());
                        // All of these parses and the lookups that follow run before any slot is
                        // written for the current row, so text that cannot be parsed stops
                        // processing before any slot receives a value from that row.
                        int iOfficeID = int.Parse(myReader["OfficeID"].ToString());
                        int iPartnerID = int.Parse(myReader["PartnerID"].ToString());
                        int iDepartmentID = int.Parse(myReader["DeptID"].ToString());
                        int iManagerID = int.Parse(myReader["ManagerID"].ToString());
                        int iLeadStaffID = int.Parse(myReader["LeadStaffID"].ToString());
                        int iWIPDiscID = int.Parse(myReader["WIPDiscID"].ToString());
                        // The fees and WIP amounts must hold text that double.Parse accepts under
                        // the current culture. For example, "250.5" works on a machine whose
                        // decimal separator is a point.
                        double dFeesLimit = double.Parse(myReader["FeesLimit"].ToString());
                        double dFeesBudget = double.Parse(myReader["FeesBudget"].ToString());
                        double dFeesProvision = double.Parse(myReader["FeesProv"].ToString());
                        double dWIPLimit = double.Parse(myReader["WIPLimit"].ToString());
                        double dWIPBudget = double.Parse(myReader["WIPBudget"].ToString());
                        double dWIPProvision = double.Parse(myReader["WIPProv"].ToString());

                        // There is one display string per looked-up field, and each is assigned by
                        // the lookup calls below before it is used in a slot.
                        string szJobCategory;
                        string szCampaign;
                        string szOrgPartner;
                        string szNominal;
                        string szVATCode;
                        string szCreditTerms;
                        string szWIPDisc;
                        string szOffice;
                        string szDepartment;
                        string szPartner;
                        string szManager;
                        string szLeadStaff;

                        // Each ID is turned into display text through a lookup query, and these
                        // run again for every row the reader returns.
                        szJobCategory = PopulateDescription("JobCategory", iJobCategory);
                        // Campaign is the only lookup here that passes a column name, "CampName",
                        // to PopulateDescription. The other description lookups pass just the
                        // table name and the ID.
                        szCampaign = PopulateDescription("Campaign", "CampName", iCampaignID);
                        // The original partner, partner, manager and lead staff IDs all resolve
                        // against the same "Staff" table through PopulateName, so one staff member
                        // can appear in several of these slots.
                        szOrgPartner = PopulateName("Staff", iOrgPartnerID);
                        szNominal = PopulateDescription("NominalAnalysis", iNominalID);
                        // The VAT text comes from GetVATCodeRate rather than a description lookup,
                        // so slot 5 shows whatever text that method returns for the VAT ID.
                        szVATCode = GetVATCodeRate(iVATID);
                        szCreditTerms = PopulateDescription("CreditTerms", iCreditTermsID);
                        // WIPDiscID is an ID looked up in the "WIPDiscount" table, not an amount,
                        // and its description fills slot 9.
                        szWIPDisc = PopulateDescription("WIPDiscount", iWIPDiscID);
                        szOffice = PopulateDescription("Office", iOfficeID);
                        szDepartment = PopulateDescription("Department", iDepartmentID);
                        szPartner = PopulateName("Staff", iPartnerID);
                        szManager = PopulateName("Staff", iManagerID);
                        szLeadStaff = PopulateName("Staff", iLeadStaffID);

                        // General Info/Control
                        JobMandatoryRecords[0] = new JobMandatoryRecord("Job Type", szJobCategory, myReader["CategoryIDMandatory"].ToString() == "Yes" ? true : false);
                        // A NULL date becomes an empty string through ToString. Such a date is
                        // shown as blank instead of being converted, so no exception is raised.
                        if (myReader["StartDate"].ToString().Length > 0)
                        {
                            // The date is read as text and converted back with Convert.ToDateTime,
                            // which parses using the current culture. The text also came from
                            // ToString under that same culture, so on one machine both steps use
                            // the same date pattern.
                            DateTime dtJobStartDate = System.Convert.ToDateTime(myReader["StartDate"].ToString());
                            // The date is formatted with the application's configured date format,
                            // so it matches the other date displays.
                            JobMandatoryRecords[1] = new JobMandatoryRecord("Start Date", dtJobStartDate.ToString(GetDateFormat()), myReader["StartDateMandatory"].ToString() == "Yes" ? true : false);
                        }
                        else
                        {
                            // The mandatory flag is still read from its own column when the date
                            // itself is empty.
                            JobMandatoryRecords[1] = new JobMandatoryRecord("Start Date", "", myReader["StartDateMandatory"].ToString() == "Yes" ? true : false);
                        }
                        // A field counts as mandatory only when its flag column holds exactly
                        // "Yes". Any other text, a different case or NULL gives false.
                        JobMandatoryRecords[2] = new JobMandatoryRecord("Original Partner", szOrgPartner, myReader["OrgPartnerIDMandatory"].ToString() == "Yes" ? true : false);
                        // The campaign text in slot 3 is the value PopulateDescription looked up
                        // with the CampName column.
                        JobMandatoryRecords[3] = new JobMandatoryRecord("Campaign", szCampaign, myReader["CampaignIDMandatory"].ToString() == "Yes" ? true : false);
                        // Slot 4 is labelled "Billing Code" but holds the description looked up in
                        // "NominalAnalysis" for NominalID.
                        JobMandatoryRecords[4] = new JobMandatoryRecord("Billing Code", szNominal, myReader["NominalIDMandatory"].ToString() == "Yes" ? true : false);
                        // The VAT flag comes only from VATIDMandatory, whatever text
                        // GetVATCodeRate returned for the value.
                        JobMandatoryRecords[5] = new JobMandatoryRecord("VAT", szVATCode, myReader["VATIDMandatory"].ToString() == "Yes" ? true : false);
                        // Credit terms follow the same pattern as the other ID fields: a
                        // description for the ID, plus a flag from the matching Mandatory column.
                        JobMandatoryRecords[6] = new JobMandatoryRecord("Credit Terms", szCreditTerms, myReader["CreditTermsIDMandatory"].ToString() == "Yes" ? true : false);
                        // Settlement days is passed on as the raw column text, not formatted with
                        // the currency pattern.
                        JobMandatoryRecords[7] = new JobMandatoryRecord("Settlement Days", myReader["SettlementDays"].ToString(), myReader["SettlementDaysMandatory"].ToString() == "Yes" ? true : false);
                        // The discount is read again from the column and formatted to two places,
                        // for example 2.5 becomes "2.50".
                        JobMandatoryRecords[8] = new JobMandatoryRecord("Settlement Discount", System.Convert.ToDouble(myReader["SettlementDisc"].ToString()).ToString(szCurrencyFormat), myReader["SettlementDiscMandatory"].ToString() == "Yes" ? true : false);
                        // WIP Discount closes the General Info group at slot 9. The Financial
                        // Status group then runs from slot 10 to slot 19.
                        JobMandatoryRecords[9] = new JobMandatoryRecord("WIP Discount", szWIPDisc, myReader["WIPDiscIDMandatory"].ToString() == "Yes" ? true : false);
                        // Financial Status
                        JobMandatoryRecords[10] = new JobMandatoryRecord("Fees Limit", System.Convert.ToDouble(myReader["FeesLimit"].ToString()).ToString(szCurrencyFormat), myReader["FeesLimitMandatory"].ToString() == "Yes" ? true : false);
                        // The "0.00" pattern has no group separator, so a budget of 1500 is shown
                        // as "1500.00", not "1,500.00".
                        JobMandatoryRecords[11] = new JobMandatoryRecord("Fees Budget", System.Convert.ToDouble(myReader["FeesBudget"].ToString()).ToString(szCurrencyFormat), myReader["FeesBudgetMandatory"].ToString() == "Yes" ? true : false);
                        // The same empty-text test is used for each optional date column.
                        if (myReader["FeesBudgetDt"].ToString().Length > 0)
                        {
                            // FeesBudgetDt is the date for the budget amount in slot 11, and it
                            // goes to slot 12, directly after that amount.
                            DateTime dtFeesBDate = System.Convert.ToDateTime(myReader["FeesBudgetDt"].ToString());
                            JobMandatoryRecords[12] = new JobMandatoryRecord("Fees Budget Date", dtFeesBDate.ToString(GetDateFormat()), myReader["FeesBudgetDtMandatory"].ToString() == "Yes" ? true : false);
                        }
                        else
                        {
                            // A blank budget date still fills slot 12, so the numbering of the
                            // slots after it does not shift.
                            JobMandatoryRecords[12] = new JobMandatoryRecord("Fees Budget Date", "", myReader["FeesBudgetDtMandatory"].ToString() == "Yes" ? true : false);
                        }
                        // Provision follows the same layout as the budget, with the amount in slot
                        // 13 and its date in slot 14.
                        JobMandatoryRecords[13] = new JobMandatoryRecord("Fees Provision", System.Convert.ToDouble(myReader["FeesProv"].ToString()).ToString(szCurrencyFormat), myReader["FeesProvMandatory"].ToString() == "Yes" ? true : false);
                        // FeesProvDt is tested as text, so a NULL column takes the blank branch
                        // instead of reaching Convert.ToDateTime.
                        if (myReader["FeesProvDt"].ToString().Length > 0)
                        {
                            DateTime dtFeesPDate = System.Convert.ToDateTime(myReader["FeesProvDt"].ToString());
                            JobMandatoryRecords[14] = new JobMandatoryRecord("Fees Provision Date", dtFeesPDate.ToString(GetDateFormat()), myReader["FeesProvDtMandatory"].ToString() == "Yes" ? true : false);
                        }
                        else
                        {
                            JobMandatoryRecords[14] = new JobMandatoryRecord("Fees Provision Date", "", myReader["FeesProvDtMandatory"].ToString() == "Yes" ? true : false);
                        }
                        // Slots 15 to 19 repeat the fees layout for WIP: limit, budget, budget
                        // date, provision, provision date. Each WIP slot sits five places after
                        // its fees counterpart, for example fees limit at 10 and WIP limit at 15.
                        JobMandatoryRecords[15] = new JobMandatoryRecord("WIP Limit", System.Convert.ToDouble(myReader["WIPLimit"].ToString()).ToString(szCurrencyFormat), myReader["WIPLimitMandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[16] = new JobMandatoryRecord("WIP Budget", System.Convert.ToDouble(myReader["WIPBudget"].ToString()).ToString(szCurrencyFormat), myReader["WIPBudgetMandatory"].ToString() == "Yes" ? true : false);
                        if (myReader["WIPBudgetDt"].ToString().Length > 0)
                        {
                            // As with the other dates, the stored value is reformatted, so the
                            // display pattern comes from GetDateFormat and not from the text the
                            // database value produced.
                            DateTime dtWIPBDate = System.Convert.ToDateTime(myReader["WIPBudgetDt"].ToString());
                            JobMandatoryRecords[17] = new JobMandatoryRecord("WIP Budget Date", dtWIPBDate.ToString(GetDateFormat()), myReader["WIPBudgetDtMandatory"].ToString() == "Yes" ? true : false);
                        }
                        else
                        {
                            JobMandatoryRecords[17] = new JobMandatoryRecord("WIP Budget Date", "", myReader["WIPBudgetDtMandatory"].ToString() == "Yes" ? true : false);
                        }
                        JobMandatoryRecords[18] = new JobMandatoryRecord("WIP Provision", System.Convert.ToDouble(myReader["WIPProv"].ToString()).ToString(szCurrencyFormat), myReader["WIPProvMandatory"].ToString() == "Yes" ? true : false);
                        if (myReader["WIPProvDt"].ToString().Length > 0)
                        {
                            DateTime dtWIPPDate = System.Convert.ToDateTime(myReader["WIPProvDt"].ToString());
                            JobMandatoryRecords[19] = new JobMandatoryRecord("WIP Provision Date", dtWIPPDate.ToString(GetDateFormat()), myReader["WIPProvDtMandatory"].ToString() == "Yes" ? true : false);
                        }
                        else
                        {
                            JobMandatoryRecords[19] = new JobMandatoryRecord("WIP Provision Date", "", myReader["WIPProvDtMandatory"].ToString() == "Yes" ? true : false);
                        }
                        // Dealt By
                        JobMandatoryRecords[20] = new JobMandatoryRecord("Office", szOffice, myReader["OfficeIDMandatory"].ToString() == "Yes" ? true : false);
                        // Slots 20 to 24 form the Dealt By group. Slots 21, 23 and 24 carry staff
                        // names from PopulateName, while slots 20 and 22 carry descriptions from
                        // "Office" and "Department".
                        JobMandatoryRecords[21] = new JobMandatoryRecord("Partner", szPartner, myReader["PartnerIDMandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[22] = new JobMandatoryRecord("Department", szDepartment, myReader["DeptIDMandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[23] = new JobMandatoryRecord("Manager", szManager, myReader["ManagerIDMandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[24] = new JobMandatoryRecord("Lead Staff", szLeadStaff, myReader["LeadStaffIDMandatory"].ToString() == "Yes" ? true : false);
                        // Business address
                        JobMandatoryRecords[25] = new JobMandatoryRecord("Business Address1", myReader["Addr11"].ToString(), myReader["Addr11Mandatory"].ToString() == "Yes" ? true : false);
                        // Address and comms fields are passed through as stored, and NULL appears
                        // as an empty string.
                        JobMandatoryRecords[26] = new JobMandatoryRecord("Business Address2", myReader["Addr12"].ToString(), myReader["Addr12Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[27] = new JobMandatoryRecord("Business Address3", myReader["Addr13"].ToString(), myReader["Addr13Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[28] = new JobMandatoryRecord("Business Address4", myReader["Addr14"].ToString(), myReader["Addr14Mandatory"].ToString() == "Yes" ? true : false);
                        // City, County, PostCode and Country take the set number as a suffix, so
                        // City1 is the business city and City2 the billing city.
                        JobMandatoryRecords[29] = new JobMandatoryRecord("Business City", myReader["City1"].ToString(), myReader["City1Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[30] = new JobMandatoryRecord("Business County", myReader["County1"].ToString(), myReader["County1Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[31] = new JobMandatoryRecord("Business Post Code", myReader["PostCode1"].ToString(), myReader["PostCode1Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[32] = new JobMandatoryRecord("Business Country", myReader["Country1"].ToString(), myReader["Country1Mandatory"].ToString() == "Yes" ? true : false);
                        // Billing address
                        JobMandatoryRecords[33] = new JobMandatoryRecord("Billing Address1", myReader["Addr21"].ToString(), myReader["Addr21Mandatory"].ToString() == "Yes" ? true : false);
                        // The billing set starts at slot 33, eight slots after the business set.
                        // For example, Addr22 goes to slot 34.
                        JobMandatoryRecords[34] = new JobMandatoryRecord("Billing Address2", myReader["Addr22"].ToString(), myReader["Addr22Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[35] = new JobMandatoryRecord("Billing Address3", myReader["Addr23"].ToString(), myReader["Addr23Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[36] = new JobMandatoryRecord("Billing Address4", myReader["Addr24"].ToString(), myReader["Addr24Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[37] = new JobMandatoryRecord("Billing City", myReader["City2"].ToString(), myReader["City2Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[38] = new JobMandatoryRecord("Billing County", myReader["County2"].ToString(), myReader["County2Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[39] = new JobMandatoryRecord("Billing Post Code", myReader["PostCode2"].ToString(), myReader["PostCode2Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[40] = new JobMandatoryRecord("Billing Country", myReader["Country2"].ToString(), myReader["Country2Mandatory"].ToString() == "Yes" ? true : false);
                        // Reg-office address
                        JobMandatoryRecords[41] = new JobMandatoryRecord("Other Address1", myReader["Addr31"].ToString(), myReader["Addr31Mandatory"].ToString() == "Yes" ? true : false);
                        // These slots are labelled "Other" here and "Reg-Office" in the blank
                        // defaults. The index, not the label, identifies the field.
                        JobMandatoryRecords[42] = new JobMandatoryRecord("Other Address2", myReader["Addr32"].ToString(), myReader["Addr32Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[43] = new JobMandatoryRecord("Other Address3", myReader["Addr33"].ToString(), myReader["Addr33Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[44] = new JobMandatoryRecord("Other Address4", myReader["Addr34"].ToString(), myReader["Addr34Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[45] = new JobMandatoryRecord("Other City", myReader["City3"].ToString(), myReader["City3Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[46] = new JobMandatoryRecord("Other County", myReader["County3"].ToString(), myReader["County3Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[47] = new JobMandatoryRecord("Other Post Code", myReader["PostCode3"].ToString(), myReader["PostCode3Mandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[48] = new JobMandatoryRecord("Other Country", myReader["Country3"].ToString(), myReader["Country3Mandatory"].ToString() == "Yes" ? true : false);
                        // Comms
                        JobMandatoryRecords[49] = new JobMandatoryRecord("Phone", myReader["Phone"].ToString(), myReader["PhoneMandatory"].ToString() == "Yes" ? true : false);
                        // The comms fields fill the last five slots, 49 to 53, in both branches.
                        JobMandatoryRecords[50] = new JobMandatoryRecord("Mobile", myReader["Mobile"].ToString(), myReader["MobileMandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[51] = new JobMandatoryRecord("Fax", myReader["Fax"].ToString(), myReader["FaxMandatory"].ToString() == "Yes" ? true : false);
                        JobMandatoryRecords[52] = new JobMandatoryRecord("E-Mail", myReader["EMail"].ToString(), myReader["EMailMandatory"].ToString() == "Yes" ? true : false);
                        // Slot 53 is the last slot written. The loop then reads the next row, if
                        // there is one, and writes the same slots again.
                        JobMandatoryRecords[53] = new JobMandatoryRecord("Web", myReader["Web"].ToString(), myReader["WebMandatory"].ToString() == "Yes" ? true : false);

                    }
                    // The reader is closed before the command is disposed, so the shared
                    // connection is free for the next command.
                    myReader.Close();
                    // The wait cursor is restored here after a successful read.
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    // The command is disposed only after the reader has been closed, and the
                    // connection itself stays open.
                    SqlCommandObj.Dispose();
                }
                catch (SqlException e)
                {
                    // The full exception text is kept in ErrorMsg and nothing is rethrown. Slots
                    // written before the failure keep their values, so the caller should check
                    // ErrorMsg.
                    this.ErrorMsg = e.ToString();
                    // The command is disposed here as well, because an SqlException thrown inside
                    // the try block skips the Dispose call on the success path.
                    SqlCommandObj.Dispose();
                }
                finally
                {
                    // On the success path the reader is already closed, so IsClosed is true and
                    // nothing more happens. After an exception raised while the reader was open,
                    // this line closes it.
                    if (myReader != null && !myReader.IsClosed)
                        myReader.Close();
                }

            }
            else
            {
                // Blank defaults: text fields are empty, numeric fields are "0" without decimal
                // places, and no field is mandatory.
                JobMandatoryRecords[0] = new JobMandatoryRecord("Job Type", "", false);
                // The blank Start Date is an empty string, the same text the read branch produces
                // for a NULL start date.
                JobMandatoryRecords[1] = new JobMandatoryRecord("Start Date", "", false);
                JobMandatoryRecords[2] = new JobMandatoryRecord("Original Partner", "", false);
                JobMandatoryRecords[3] = new JobMandatoryRecord("Campaign", "", false);
                // This label differs from the "Billing Code" used when settings exist, and the
                // slot index stays 4.
                JobMandatoryRecords[4] = new JobMandatoryRecord("Default Billing Code", "", false);
                // Slot 5 is labelled "Default VAT" here but "VAT" in the read branch.
                JobMandatoryRecords[5] = new JobMandatoryRecord("Default VAT", "", false);
                JobMandatoryRecords[6] = new JobMandatoryRecord("Credit Terms", "", false);
                // The numeric defaults use "0" rather than the "0.00" pattern applied to stored
                // values.
                JobMandatoryRecords[7] = new JobMandatoryRecord("Settlement Days", "0", false);
                JobMandatoryRecords[8] = new JobMandatoryRecord("Settlement Discount", "0", false);
                // Slot 9 is labelled "Default WIP" here, whereas the read branch labels it "WIP
                // Discount".
                JobMandatoryRecords[9] = new JobMandatoryRecord("Default WIP", "", false);
                // Financial amounts default to "0" and their dates to empty strings, keeping the
                // layout of slots 10 to 19 the same as in the read branch.
                JobMandatoryRecords[10] = new JobMandatoryRecord("Fees Limit", "0", false);
                JobMandatoryRecords[11] = new JobMandatoryRecord("Fees Budget", "0", false);
                JobMandatoryRecords[12] = new JobMandatoryRecord("Fees Budget Date", "", false);
                JobMandatoryRecords[13] = new JobMandatoryRecord("Fees Provision", "0", false);
                JobMandatoryRecords[14] = new JobMandatoryRecord("Fees Provision Date", "", false);
                JobMandatoryRecords[15] = new JobMandatoryRecord("WIP Limit", "0", false);
                JobMandatoryRecords[16] = new JobMandatoryRecord("WIP Budget", "0", false);
                JobMandatoryRecords[17] = new JobMandatoryRecord("WIP Budget Date", "", false);
                JobMandatoryRecords[18] = new JobMandatoryRecord("WIP Provision", "0", false);
                JobMandatoryRecords[19] = new JobMandatoryRecord("WIP Provision Date", "", false);
                // The Dealt By slots default to empty text, so no office, department or staff name
                // is preset.
                JobMandatoryRecords[20] = new JobMandatoryRecord("Office", "", false);
                JobMandatoryRecords[21] = new JobMandatoryRecord("Partner", "", false);
                JobMandatoryRecords[22] = new JobMandatoryRecord("Department", "", false);
                JobMandatoryRecords[23] = new JobMandatoryRecord("Manager", "", false);
                JobMandatoryRecords[24] = new JobMandatoryRecord("Lead Staff", "", false);
                // The address slots keep the same set order as the read branch: business in slots
                // 25 to 32, then billing from slot 33.
                JobMandatoryRecords[25] = new JobMandatoryRecord("Business Address1", "", false);
                JobMandatoryRecords[26] = new JobMandatoryRecord("Business Address2", "", false);
                JobMandatoryRecords[27] = new JobMandatoryRecord("Business Address3", "", false);
                JobMandatoryRecords[28] = new JobMandatoryRecord("Business Address4", "", false);
                JobMandatoryRecords[29] = new JobMandatoryRecord("Business City", "", false);
                JobMandatoryRecords[30] = new JobMandatoryRecord("Business County", "", false);
                JobMandatoryRecords[31] = new JobMandatoryRecord("Business Post Code", "", false);
                JobMandatoryRecords[32] = new JobMandatoryRecord("Business Country", "", false);
                // The billing defaults start at slot 33, matching the slots the read branch fills
                // from the Addr2x columns.
                JobMandatoryRecords[33] = new JobMandatoryRecord("Billing Address1", "", false);
                JobMandatoryRecords[34] = new JobMandatoryRecord("Billing Address2", "", false);
                JobMandatoryRecords[35] = new JobMandatoryRecord("Billing Address3", "", false);
                JobMandatoryRecords[36] = new JobMandatoryRecord("Billing Address4", "", false);
                JobMandatoryRecords[37] = new JobMandatoryRecord("Billing City", "", false);
                JobMandatoryRecords[38] = new JobMandatoryRecord("Billing County", "", false);
                JobMandatoryRecords[39] = new JobMandatoryRecord("Billing Post Code", "", false);
                JobMandatoryRecords[40] = new JobMandatoryRecord("Billing Country", "", false);
                // Slots 41 to 48 hold the same fields that the read branch labels "Other".
                JobMandatoryRecords[41] = new JobMandatoryRecord("Reg-Office Address1", "", false);
                // Reg-Office Address2 at slot 42 is the same field that the read branch labels
                // Other Address2 and fills from Addr32.
                JobMandatoryRecords[42] = new JobMandatoryRecord("Reg-Office Address2", "", false);
                JobMandatoryRecords[43] = new JobMandatoryRecord("Reg-Office Address3", "", false);
                JobMandatoryRecords[44] = new JobMandatoryRecord("Reg-Office Address4", "", false);
                JobMandatoryRecords[45] = new JobMandatoryRecord("Reg-Office City", "", false);
                JobMandatoryRecords[46] = new JobMandatoryRecord("Reg-Office County", "", false);
                JobMandatoryRecords[47] = new JobMandatoryRecord("Reg-Office Post Code", "", false);
                JobMandatoryRecords[48] = new JobMandatoryRecord("Reg-Office Country", "", false);
                // The comms defaults run from slot 49 to slot 53, the same final slots the read
                // branch fills.
                JobMandatoryRecords[49] = new JobMandatoryRecord("Phone", "", false);
                JobMandatoryRecords[50] = new JobMandatoryRecord("Mobile", "", false);
                JobMandatoryRecords[51] = new JobMandatoryRecord("Fax", "", false);
                JobMandatoryRecords[52] = new JobMandatoryRecord("E-Mail", "", false);
                JobMandatoryRecords[53] = new JobMandatoryRecord("Web", "", false);
            }
        }

        #endregion
    }
}
