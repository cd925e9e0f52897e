/*
 * Reads each row of a spreadsheet-derived DataTable as a job for a client and either checks it or
 * writes it, depending on boolInsert. Each row's cells are taken as trimmed text, checked for
 * required values and lengths, and the client and job are resolved through RelateFunctions lookups
 * on the shared connection RelateVariables.Conn. If no job with that code exists under the client,
 * a new Job is built from the client record; if one exists, it is fetched and refreshed from the
 * client and the row. With boolInsert true the job is saved, and fee postings, a WIP journal and
 * job contacts follow; with it false, each row's error text is appended to strNewLogFile. Repeated
 * (Job Code, Client Code) pairs are listed in strDuplicateLogFile and, if any exist, no row gets
 * its job code set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ExcelDataReader;
using VelroZo;
using NorbeLor;
using System.Data.OleDb;
using System.Data.SqlClient;


namespace WelreTor
{
    public partial class frmExcelImport : Form
    {

        /// <summary>
        /// Processes every row of dtbl in table order, and the only value it returns is true. It is
        /// meant to be run in two passes. With boolInsert false it only builds error text and
        /// appends it to strNewLogFile. With boolInsert true it saves jobs and postings and writes
        /// nothing to that log. New Office and Department rows are inserted in either pass, because
        /// those inserts sit outside the boolInsert checks.
        /// </summary>
        private bool ImportJob(DataTable dtbl, bool boolInsert)
        {
            // These per-row values are declared once and reset at the top of each loop pass, so a
            // client code, date, analysis code or ID from one row never carries into the next.
            string strClientCode = "";
            string strDate = "";
            string strAnalysisCode = "";
            int ClientID = 0;
            int intJobID = 0;
            int Nominal = 0;
            string strDuplicateClient = "";

            // The bar's range is the row count. Value is set before intj is incremented, so it
            // steps from 0 to Count - 1 inside the loop; for 5 rows it shows 0, 1, 2, 3 and then
            // 4. With an empty table the range is 0 to 0 and the loop does not run.
            prgBar.Minimum = 0;
            prgBar.Maximum = dtbl.Rows.Count;
            int intj = 0;

            try
            {

                // Groups rows by the pair (Job Code, Client Code) and keeps only pairs that appear
                // more than once. For example, two rows with job "AUD" under client "C1" give one
                // entry here. Cells are converted to text, so numeric cells are grouped by their
                // text form.
                var distinctRowGroups = (from row in dtbl.AsEnumerable()
                                         let Code = row.IsNull("Job Code") ? null : Convert.ToString(row["Job Code"])
                                         let Clientcode = row.IsNull("Client Code") ? null : Convert.ToString(row["Client Code"])
                                         group row by new { Code, Clientcode } into grp
                                         where grp.Count() > 1
                                         select new { grp.Key.Code, grp.Key.Clientcode }).ToList();
                // Each repeated pair is appended after a "." and a newline, using the anonymous
                // type's ToString. For the pair AUD/C1 this adds ".\n{ Code = AUD, Clientcode = C1
                // }". The finished text is copied to strDuplicateLogFile after the loop.
                foreach (var d2 in distinctRowGroups)
                    strDuplicateClient = strDuplicateClient + "." + '\n' + d2;



                // A row's validation failures never stop later rows, because they only add text to
                // strError. An exception that escapes the per-cell try blocks, however, ends the
                // loop at that row and goes to the outer catch.
                foreach (DataRow dataRow in dtbl.Rows)
                {
                    // The bar is updated before the row is read, so it shows the number of rows
                    // already finished.
                    prgBar.Value = intj;
                    intj = intj + 1;
                    strClientCode = "";
                    strAnalysisCode = "";
                    strDate = "";

                    ClientID = 0;
                    intJobID = 0;
                    Nominal = 0;
                    // Each of these starts empty for every row, so a null cell or an absent column
                    // leaves its value as an empty string rather than one from the previous row.
                    string strError = "", strclientcode = "", strAccName = "", strJobType = "", strJobCode = "", strJobdesc = "", strRenewal_Date = "", strStartDate = "", strDefaultBillingcode = "", strDefaultVatrate = "", strDefaultVatcode = "", strstrPartner = "", strstrManager = "", Department = "", Leadstaff = "", strOffice = "", costCentre = "", strOriginalCode = "", strSREffDate = "";
                    //Client code ###################################################
                    {
                        // Each column is read in its own try block. A DBNull cell is skipped, and
                        // an absent column makes the DataRow indexer throw, which the empty catch
                        // swallows. Either case leaves the value empty, so the validation below
                        // reports a required field as blank and an optional one is simply not
                        // applied. This lets a sheet leave out optional columns such as Office or
                        // Manager.
                        try
                        {
                            if (dataRow["Client Code"] != DBNull.Value)
                            { strClientCode = Convert.ToString(dataRow["Client Code"].ToString().Trim()); }
                        }
                        catch
                        {

                        }
                        //Client name ##################################################
                        try
                        {
                            // The name is used only in the log entry for a row with errors. It
                            // takes no part in validation or in the saved job.
                            if (dataRow["Name"] != DBNull.Value)
                            {
                                strAccName = Convert.ToString(dataRow["Name"].ToString().Trim());
                            }
                        }
                        catch
                        {
                        }
                        //date####################################
                        try
                        {
                            // The date is kept as raw text here. It is parsed later, and only when
                            // the row has a WipBalance or FeesBalance cell, where it becomes the
                            // posting date for both.
                            if (dataRow["Date"] != DBNull.Value)
                            {
                                strDate = dataRow["Date"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }
                        //job type ###################################################
                        try
                        {
                            if (dataRow["JobType"] != DBNull.Value)
                            {
                                // JobType must not be blank. For a new job it is matched against
                                // JobCategory descriptions. For an existing job it is only checked
                                // for blank, and the stored category is kept.
                                strJobType = Convert.ToString(dataRow["JobType"]).Trim();
                            }
                        }
                        catch
                        {
                        }

                        //job code ###################################################
                        try
                        {
                            if (dataRow["Job Code"] != DBNull.Value)
                            {
                                // The job code decides whether a new job is created or an existing
                                // one updated, by matching it against jobs under the resolved
                                // client. It may not be blank, longer than 10 characters, or
                                // contain spaces or apostrophes. It is upper-cased when placed on
                                // the job.
                                strJobCode = Convert.ToString(dataRow["Job Code"]).Trim();
                            }
                        }
                        catch
                        {
                        }

                        // Original Code #####################################################
                        try
                        {
                            if (dataRow["Original Code"] != DBNull.Value)
                            {
                                strOriginalCode = Convert.ToString(dataRow["Original Code"]).Trim();
                            }
                        }
                        catch
                        {
                        }

                        //job description ############################################
                        try
                        {
                            if (dataRow["Job Description"] != DBNull.Value)
                            {
                                strJobdesc = dataRow["Job Description"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }


                        //Renewal Date ############################################
                        try
                        {
                            if (dataRow["Renewal Date"] != DBNull.Value)
                            {
                                // The text is parsed with Convert.ToDateTime in the current
                                // culture and reformatted as month first, with two-digit month and
                                // day and a four-digit year. Text that cannot be parsed throws,
                                // and the empty catch leaves the value empty.
                                strRenewal_Date = (Convert.ToDateTime(dataRow["Renewal Date"].ToString().Trim())).ToString("MM/dd/yyyy");
                            }
                        }
                        catch
                        {
                        }

                        //Start Date ############################################
                        try
                        {
                            if (dataRow["Start Date"] != DBNull.Value)
                            {
                                // Same parsing and month-first formatting as the renewal date. An
                                // unparseable value is left empty.
                                strStartDate = (Convert.ToDateTime(dataRow["Start Date"].ToString().Trim())).ToString("MM/dd/yyyy");
                            }
                        }
                        catch
                        {
                        }

                        //Default billing code ############################################


                        try
                        {
                            if (dataRow["Default Billing Code"] != DBNull.Value)
                            {
                                // The billing code sets the job's NominalID only if it names a
                                // NominalAnalysis row of AccType 'Detail'. It must also exist in
                                // NominalAnalysis before a FeesBalance amount is accepted.
                                strDefaultBillingcode = Convert.ToString(dataRow["Default Billing Code"]).Trim();
                            }
                        }
                        catch
                        {
                        }
                        //Default Vat rate ############################################
                        try
                        {
                            if (dataRow["Default Vat Rate"] != DBNull.Value)
                            {
                                strDefaultVatrate = dataRow["Default Vat Rate"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }
                        //Default Vat Code ###### ################################
                        try
                        {
                            if (dataRow["Default Vat Code"] != DBNull.Value)
                            {
                                // The VAT code is resolved to a VATRate ID and rate when the job
                                // is built. An unknown code adds an error.
                                strDefaultVatcode = dataRow["Default Vat Code"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }
                        //Partner ############################################
                        try
                        {
                            if (dataRow["Partner"] != DBNull.Value)
                            {
                                // Partner, Manager and Leadstaff are staff names. Each is resolved
                                // through GetIbyName and then checked against that staff member's
                                // StaffType. The accepted grades widen in order: partner only,
                                // then manager or partner, then other, manager or partner.
                                strstrPartner = dataRow["Partner"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }
                        //Manager ############################################
                        try
                        {
                            if (dataRow["Manager"] != DBNull.Value)
                            {
                                strstrManager = dataRow["Manager"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }
                        //Leadstaff ###########################################
                        try
                        {
                            if (dataRow["Leadstaff"] != DBNull.Value)
                            {
                                Leadstaff = dataRow["Leadstaff"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }

                        // Office ############################################
                        try
                        {
                            if (dataRow["Office"] != DBNull.Value)
                            {
                                // Office and Department are free text. When no record with a
                                // matching description exists, a new lookup record is created
                                // during the row. Office names are limited to 50 characters and
                                // departments to 30.
                                strOffice = dataRow["Office"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }
                        //Department ###########################################
                        try
                        {
                            if (dataRow["Department"] != DBNull.Value)
                            {
                                Department = dataRow["Department"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }
                        // Cost Centre ############################################
                        try
                        {
                            if (dataRow["Cost Centre"] != DBNull.Value)
                            {
                                // The cost centre is consulted only when
                                // RelateSettings.UseCostCentre is "Yes". In that case a blank cell
                                // falls back to the client's or the stored job's cost centre.
                                costCentre = dataRow["Cost Centre"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }

                        //Analysis code ###################################################
                        try
                        {
                            if (dataRow["WIP Analysis Code"] != DBNull.Value)
                            {
                                // The analysis code is checked against wipanalysis in two places
                                // later. The first runs whenever the code is non-blank. The second
                                // runs whenever the row has a WipBalance and decides whether that
                                // amount is accepted.
                                strAnalysisCode = dataRow["WIP Analysis Code"].ToString().Trim();

                            }
                        }
                        catch
                        {
                        }

                        // Processing WIP values
                        string stringAmt = "";
                        try
                        {
                            if (dataRow["WipBalance"] != DBNull.Value)
                            {
                                stringAmt = dataRow["WipBalance"].ToString().Trim();

                            }
                        }
                        catch
                        {

                        }

                        double doubleAmt = SetDoubleValue(stringAmt);

                        // Processing Fees values
                        string stringfees = "";

                        try
                        {
                            if (dataRow["FeesBalance"] != DBNull.Value)
                            {
                                stringfees = dataRow["FeesBalance"].ToString().Trim();

                            }
                        }
                        catch
                        {

                        }
                        double feesAmt = SetDoubleValue(stringfees);

                        //Check data for validation
                        strError = "";
                        // Errors are collected, not thrown. Each failed check appends a short
                        // phrase ending in a newline, and the combined text becomes one log entry
                        // for the row. For example, a blank client code and a blank job code give
                        // " Client code,\n Job code ,\n", and the row is still processed to the
                        // end.
                        if (strClientCode.Trim() == "")
                        {
                            strError = strError + " Client code," + '\n';
                        }
                        // Values were trimmed on read, so this is the visible length. An
                        // 11-character client code fails and a 10-character one passes. The job
                        // code check below uses the same limit.
                        if (strClientCode.Length > 10)
                        {
                            strError = strError + " Client code not exceed 10 character," + '\n';
                        }
                        if (strJobCode.Trim() == "")
                        {
                            strError = strError + " Job code ," + '\n';
                        }
                        // Every value was trimmed on read, so IsNullOrWhiteSpace here and Trim()
                        // == "" elsewhere both treat an all-space cell as blank.
                        if (string.IsNullOrWhiteSpace(strJobdesc))
                        {
                            strError = strError + " Job description," + '\n';
                        }
                        if (strJobCode.Length > 10)
                        {
                            strError = strError + " Job code not exceed 10 character, ," + '\n';
                        }
                        if (strJobType.Trim() == "")
                        {
                            strError = strError + " Job Type," + '\n';
                        }


                        //If client empty, error
                        //else get clientID

                        if (strClientCode.Trim() != "")
                        {
                            // The space and apostrophe checks only add error text. The client
                            // lookup below still runs, so later checks in the row see whatever
                            // client ID results.
                            if (RelateFunctions.IsSpaceExist(strClientCode))
                                strError = strError + " You cannot put spaces in client Code," + '\n';
                            if (IsApostropheExist(strClientCode))
                                strError = strError + " You cannot put spaces in client Code," + '\n';

                            // GetID maps the code to a Client ID. A result of 0 or less adds "not
                            // exist" to the errors, but processing carries on so that the rest of
                            // the row's errors are still collected.
                            ClientID = RelateFunctions.GetID("Client", "Code", strClientCode);

                            if (Convert.ToInt32(ClientID) <= 0)
                            {
                                strError = strError + " Client code not exist : " + strClientCode + "," + '\n';
                            }


                            // GetClientId receives the found ID. A positive result is reported as
                            // a closed client, and ClientID is left at that result. Otherwise
                            // ClientID is looked up again by the trimmed code.
                            ClientID = GetClientId(ClientID);
                            if (Convert.ToInt32(ClientID) > 0)
                            {
                                strError = strError + " Client code " + strClientCode.Trim() + " is closed," + '\n';
                            }
                            else
                            {
                                ClientID = RelateFunctions.GetID("Client", "Code", strClientCode.Trim());
                            }
                        }
                        // Client and Job both use the shared connection RelateVariables.Conn. The
                        // client is loaded with FetchData only after the new-or-existing branch is
                        // chosen, using the ClientID settled above.
                        Client client = new Client();
                        client.Connection = RelateVariables.Conn;
                        client.InitDatabaseFields();
                        Job job = new Job();
                        job.Connection = RelateVariables.Conn;

                        // checks if the job with the same code under client
                        intJobID = RelateFunctions.GetJobID(ClientID, "Code", strJobCode);

                        //If client, job code doesn't exist then create new job
                        if (intJobID <= 0)
                        {
                            // New-job branch. The client is fetched first because the job's
                            // addresses, phones, emails, web, other fields, reference, both
                            // contacts, year end and credit terms are copied from it.
                            client.InitDatabaseFields();
                            client.ID = ClientID;
                            client.FetchData();
                            job.InitDatabaseFields();

                            job.AddrID1 = client.AddrID1;
                            job.AddrID2 = client.AddrID2;
                            job.AddrID3 = client.AddrID5;
                            job.Phone1 = client.Phone1;
                            job.Phone2 = client.Phone2;
                            job.Mobile1 = client.Mobile1;
                            job.Mobile2 = client.Mobile2;
                            job.Fax = client.Fax;
                            job.Email1 = client.Email1;
                            job.Email2 = client.Email2;
                            job.Web = client.Web;
                            job.Other1 = client.Other1;
                            job.Other2 = client.Other2;
                            job.ClientID = client.ID;
                            // A new job has no previous-year job, schedule, original partner or
                            // campaign, so those IDs are set to 0.
                            job.PrevYrJobID = 0;
                            job.ScheduleID = 0;
                            job.OtherRef = client.OtherRef;

                            job.Contact1ID = client.Contact1ID;
                            job.Contact1 = client.Contact1;
                            job.Position1 = client.Position1;
                            job.Contact2ID = client.Contact2ID;
                            job.Contact2 = client.Contact2;
                            job.Position2 = client.Position2;



                            job.OrgPartnerID = 0;
                            // A non-blank JobType sets CategoryID from JobCategory by description.
                            // An unknown type adds an error and leaves CategoryID at 0 or less,
                            // and that value is replaced with the "Default" category just before
                            // saving.
                            if (strJobType.Trim() != "")
                            {
                                job.CategoryID = RelateFunctions.GetID("JobCategory", "Description", strJobType);
                                if (job.CategoryID <= 0)
                                    strError = strError + " Job type not exist," + '\n';

                            }

                            job.YearEnd = client.YearEnd;
                            job.CampaignID = 0;

                            //Default VAT Code ###############################################################
                            if (strDefaultVatcode != "")
                            {
                                // The rate is read from the VATRate row with this ID, and the
                                // code, ID and rate are all stored on the job together.
                                int vatID = RelateFunctions.GetID("VATRate", "Code", strDefaultVatcode);
                                if (vatID <= 0)
                                    strError = strError + " VAT Code ," + '\n';

                                double vatAmt = RelateFunctions.GetDouble("VATRate", "Rate", vatID);
                                job.VATCode = strDefaultVatcode;
                                job.VATID = vatID;
                                job.VATRate = vatAmt;
                            }
                            //Default Analysis Code ###########################################################
                            if (strDefaultBillingcode != "")
                            {
                                // The billing code is placed inside the where clause with each
                                // apostrophe doubled, so it stays within the quoted literal; for
                                // example, O'K becomes O''K. Only a NominalAnalysis row with
                                // AccType 'Detail' and this code gives a positive NominalID.
                                job.NominalID = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", " where AccType='Detail' and code='" + strDefaultBillingcode.Replace("'", "''") + "'");
                                if (job.NominalID <= 0)
                                {
                                    strError = strError + " Nominal Code/Default billing code " + "" + strDefaultBillingcode + "" + "," + '\n';
                                }
                            }

                            // Credit terms come from the client. Settlement, discount, limit,
                            // budget and provision values start at zero. Every date in this group
                            // is the smallest DateTime value, because new DateTime(0) and new
                            // DateTime(1, 1, 1) are equal.
                            job.CreditTermsID = client.CreditTermsID;
                            job.SettlementDays = 0;
                            job.SettlementDisc = 0;
                            job.WIPDiscID = 0;
                            job.FeesLimit = 0;
                            job.FeesBudget = 0;
                            job.FeesBudgetDt = new DateTime(0);
                            job.FeesProv = 0;
                            job.FeesProvDt = new DateTime(1, 1, 1);
                            job.WIPLimit = 0;
                            job.WIPBudget = 0;
                            job.WIPProv = 0;
                            job.WIPBudgetDt = new DateTime(1, 1, 1);
                            job.WIPProvDt = new DateTime(1, 1, 1);


                            int officeid = 0;
                            if (strOffice.Trim() != "")
                            {
                                // An office name over 50 characters is rejected without a lookup.
                                // A known office sets job.OfficeID. An unknown one is inserted as
                                // a new Office with AddrID1 0, and its ID is read back into
                                // officeid by description.
                                if (strOffice.Length > 50)
                                {
                                    strError = strError + " Office should not exceed 50 character," + '\n';
                                }
                                else
                                {
                                    officeid = RelateFunctions.GetID("Office", "Description", strOffice.Trim());
                                    if (officeid <= 0)
                                    {
                                        Office tempoffice = new Office();
                                        tempoffice.Connection = RelateVariables.Conn;
                                        tempoffice.Description = strOffice;
                                        tempoffice.AddrID1 = 0;
                                        tempoffice.InsertData();
                                        officeid = RelateFunctions.GetID("Office", "Description", strOffice.Trim());
                                    }
                                    else
                                        job.OfficeID = officeid;
                                }
                            }

                            //Department ###########################################

                            int deptid = 0;


                            if (Department != "")
                            {
                                // A department name over 30 characters is rejected. An unknown one
                                // is added through a StandardLookup on the Department table's
                                // Description field and read back. Whichever ID results is set as
                                // job.DeptID.
                                if (Department.Length > 30)
                                {
                                    strError = strError + " Department should not exceed 30 character," + '\n';
                                }
                                else
                                {
                                    deptid = RelateFunctions.GetID("Department", "Description", Department);

                                    if (deptid <= 0)
                                    {
                                        StandardLookup templook = new StandardLookup();
                                        templook.Connection = RelateVariables.Conn;

                                        templook.TableName = "Department";
                                        templook.FieldName = "Description";
                                        templook.Item = Department.Trim();
                                        templook.InsertData();
                                        deptid = RelateFunctions.GetID("Department", "Description", Department.Trim());
                                    }
                                    job.DeptID = deptid;
                                }
                            }

                            int partnerID = 0;
                            //Partner ####################################################
                            if (strstrPartner.Trim() != "")
                            {
                                // The partner name must resolve to a staff ID, and that staff
                                // member's StaffType must be exactly "Partner". Both failures give
                                // the same message, and PartnerID is then not assigned.
                                partnerID = GetIbyName("Staff", "Name", strstrPartner.Trim());

                                if (partnerID > 0)
                                {
                                    Staff tempstaff = new Staff();
                                    tempstaff.Connection = RelateVariables.Conn;
                                    tempstaff.InitDatabaseFields();
                                    tempstaff.ID = partnerID;
                                    tempstaff.FetchData();
                                    if (tempstaff.StaffType == "Partner")
                                        job.PartnerID = partnerID;
                                    else
                                    {
                                        strError = strError + " No staff with name as :" + strstrPartner.Trim() + " with grade as partner is found in database," + '\n';
                                    }
                                }
                                else
                                {
                                    strError = strError + " No staff with name as :" + strstrPartner.Trim() + " with grade as partner is found in database," + '\n';
                                }
                            }
                            int managerID = 0;
                            //Manager ####################################################
                            if (strstrManager.Trim() != "")
                            {
                                // A manager is accepted if the StaffType is "Manager" or
                                // "Partner". An unknown name and any other grade give the same
                                // error.
                                managerID = GetIbyName("Staff", "Name", strstrManager.Trim());

                                if (managerID > 0)
                                {
                                    Staff tempstaff = new Staff();
                                    tempstaff.Connection = RelateVariables.Conn;
                                    tempstaff.InitDatabaseFields();
                                    tempstaff.ID = managerID;
                                    tempstaff.FetchData();
                                    if (tempstaff.StaffType == "Manager" || tempstaff.StaffType == "Partner")
                                        job.ManagerID = managerID;
                                    else
                                    {
                                        strError = strError + " No staff with name as:" + strstrManager.Trim() + " with grade as manager is found in database," + '\n';
                                    }
                                }
                                else
                                {
                                    strError = strError + " No staff with name as:" + strstrManager.Trim() + " with grade as manager is found in database," + '\n';
                                }
                            }

                            int leadstaffId = 0;
                            //Leadstaff ####################################################
                            if (Leadstaff.Trim() != "")
                            {
                                // Lead staff accepts StaffType "Other", "Manager" or "Partner". An
                                // unknown name or any other grade gives the lead-staff error.
                                leadstaffId = GetIbyName("Staff", "Name", Leadstaff.Trim());
                                if (leadstaffId > 0)
                                {
                                    Staff tempstaff = new Staff();
                                    tempstaff.Connection = RelateVariables.Conn;
                                    tempstaff.InitDatabaseFields();
                                    tempstaff.ID = leadstaffId;
                                    tempstaff.FetchData();
                                    if (tempstaff.StaffType == "Other" || tempstaff.StaffType == "Manager" || tempstaff.StaffType == "Partner")
                                        job.LeadStaffID = leadstaffId;
                                    else
                                    {
                                        strError = strError + " No staff with name as:" + Leadstaff.Trim() + " with grade as leadStaff is found in database," + '\n';
                                    }
                                }
                                else
                                {
                                    strError = strError + " No staff with name as:" + Leadstaff.Trim() + " with grade as leadStaff is found in database," + '\n';
                                }
                            }




                            //Remaining job parameters
                            job.ServicesUsed = "";
                            // The new job gets the status whose description is "Active". UserID
                            // and SetByID are 0, and DateSet is the smallest DateTime value.
                            job.StatusID = RelateFunctions.GetID("JobStatus", "Description", "Active");
                            job.StatusDesc = "Active";
                            job.SetByID = 0;
                            job.DateSet = new DateTime(0);
                            job.Password = "";
                            job.Categories = "";
                            job.CategoriesDesc = "";

                            job.UserID = 0;
                            job.LastChangedOn = DateTime.Now;

                            // Cost centre code
                            if (RelateSettings.UseCostCentre == "Yes")
                            {
                                // InsertCostCentre is called for each new-job row while cost
                                // centres are in use, before the lookup. If the cell is blank and
                                // the client has a cost centre code, the job inherits the client's
                                // code and ID. In every other case the cell's code is looked up in
                                // CostCentre, an unknown code is reported, and the code text and
                                // ID come from that lookup.
                                InsertCostCentre();

                                if (costCentre.Trim() == "" && client.CostCentreCode != "")
                                {
                                    job.CostCentreCode = client.CostCentreCode;
                                    job.CostCentreID = client.CostCentreID;
                                }
                                else
                                {
                                    int costCentreVar = RelateFunctions.GetID("CostCentre", "Code", costCentre.Trim());
                                    if (costCentreVar <= 0)
                                    {
                                        strError = strError + "Cost Centre," + '\n';
                                    }
                                    job.CostCentreCode = RelateFunctions.GetString("CostCentre", "Code", costCentreVar);
                                    job.CostCentreID = costCentreVar;
                                }

                            }



                            // Convert.ToDateTime(null) gives the smallest DateTime value. The
                            // postings receive that value when neither balance cell has a value.
                            DateTime postingDate = Convert.ToDateTime(null);

                            // The date is required only when a WipBalance or FeesBalance cell is
                            // non-null. A blank date is then an error, and an unparseable one adds
                            // the parser's message. These cell accesses are outside any try block,
                            // so both columns must exist or the whole import stops at the outer
                            // catch.
                            if (dataRow["WipBalance"] != DBNull.Value || dataRow["FeesBalance"] != DBNull.Value)
                            {
                                try
                                {
                                    if (strDate != "")
                                        postingDate = Convert.ToDateTime(strDate);
                                    else
                                        strError = strError + " Date ," + '\n';
                                }
                                catch (Exception Ex)
                                {
                                    strError = strError + " Date " + Ex.Message.ToString() + '\n';


                                }
                            }
                            //Validating the existence of wipanalysis code - Wipjournal requires it
                            if (strAnalysisCode != "")
                            {
                                // This check runs on its own, so an unknown analysis code is
                                // reported even for a row with no WIP balance.
                                int analysisID = RelateFunctions.GetIntFieldValue("wipanalysis", "ID", "where code='" + strAnalysisCode.Replace("'", "''") + "'");
                                if (analysisID <= 0)
                                {
                                    strError = strError + "WIP analysis code: " + strAnalysisCode + " not exist," + '\n';
                                }
                            }
                            if (dataRow["WipBalance"] != DBNull.Value)
                            {
                                try
                                {
                                    int NominalId = RelateFunctions.GetIntFieldValue("wipanalysis", "ID", "where code='" + strAnalysisCode.Replace("'", "''") + "'");
                                    if (NominalId > 0)
                                    {
                                        doubleAmt = Convert.ToDouble(dataRow["WipBalance"].ToString().Trim());
                                    }
                                    else
                                    {

                                        strError = strError + " WIP analysis code " + strAnalysisCode + " is not setup to post WIP balance" + '\n';

                                    }

                                }
                                catch (Exception Ex)
                                {
                                    strError = strError + " Wip balance " + Ex.Message.ToString() + '\n';

                                }
                            }

                            // validating Nominal analysis code

                            if (strDefaultBillingcode != "")
                            {
                                // These two NominalAnalysis lookups do not filter on AccType. A
                                // code that exists but is not a 'Detail' account passes here, yet
                                // it was already reported when NominalID was set.
                                int Nominalid = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", "where code='" + strDefaultBillingcode.Replace("'", "''") + "'");
                                if (Nominalid <= 0)
                                {
                                    strError = strError + "Nominal Analysis code: " + strDefaultBillingcode + " not exist," + '\n';
                                }
                            }
                            if (dataRow["FeesBalance"] != DBNull.Value)
                            {
                                try
                                {
                                    // A FeesBalance is accepted only when the billing code
                                    // resolves in NominalAnalysis. With a blank billing code, the
                                    // lookup runs with an empty code in the where clause.
                                    int Nominalid = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", "where code='" + strDefaultBillingcode.Replace("'", "''") + "'");
                                    if (Nominalid > 0)
                                        feesAmt = Convert.ToDouble(dataRow["FeesBalance"].ToString().Trim());
                                    else
                                    {
                                        strError = strError + " Nominal Analysis code " + strDefaultBillingcode + " is not setup to post Fees balance" + '\n';
                                    }
                                }
                                catch (Exception Ex)
                                {
                                    strError = strError + " Fees balance " + Ex.Message.ToString() + '\n';
                                }
                            }


                            //Validating for space in code and description
                            if (strJobCode != "")
                            {
                                // A code with a space is reported, and the apostrophe check is
                                // then skipped, so at most one of the two messages appears. A code
                                // that passes both is upper-cased into job.Code, but only when the
                                // sheet has no repeated (Job Code, Client Code) pairs; for
                                // example, "aud" becomes "AUD".
                                if (RelateFunctions.IsSpaceExist(strJobCode))
                                    strError = strError + " You cannot put spaces in job Code," + '\n';
                                else if (IsApostropheExist(strJobCode))
                                    strError = strError + " You cannot put spaces in job Code," + '\n';
                                else
                                {
                                    //if no duplicate rows exist, set the job code
                                    if (distinctRowGroups.Count == 0)
                                    {
                                        job.Code = strJobCode.ToUpper();
                                    }
                                }
                            }


                            // A description of 51 characters or more adds an error and leaves
                            // job.Name unassigned. Up to 50 characters is copied as is.
                            if (strJobdesc.Length > 50)
                                strError = strError + " job description should not exceed 50 character," + '\n';
                            else
                                job.Name = strJobdesc;
                            // Any CategoryID of 0 or less, from a blank or unknown JobType, falls
                            // back to the category described as "Default".
                            if (job.CategoryID <= 0)
                                job.CategoryID = RelateFunctions.GetID("JobCategory", "Description", "Default");

                            // CreatedOn and LastChangedOn both use local time at the moment this
                            // row is processed.
                            job.CreatedOn = DateTime.Now;

                            // Writes happen only in the insert pass. The job ID under this client
                            // and code is read again just before InsertData. The postings and
                            // contacts run only when InsertData returns true, so they receive
                            // job.ID as it stands after the insert.
                            if (boolInsert)
                            {
                                if (RelateFunctions.GetJobID(ClientID, "Code", strJobCode) <= 0)
                                {
                                    if (job.InsertData())
                                    {
                                        // Credit fees, debit fees and the WIP journal are posted
                                        // in that order. Each call receives the client, the amount
                                        // settled above, the job ID and postingDate. The calls are
                                        // made whatever the amount is, including zero.
                                        InsertCreditFees(ClientID, feesAmt, job.ID, strDefaultBillingcode, postingDate);
                                        InsertDebitFees(ClientID, feesAmt, job.ID, strDefaultBillingcode, postingDate);
                                        InsertWIPJournal(ClientID, doubleAmt, strAnalysisCode, job.ID, postingDate);

                                        String forType = "Job";
                                        int id = 0;
                                        // Each of the client's two contact slots with a positive
                                        // contact ID is copied to the job. The name and position
                                        // come from the Client row and the email from the Contact
                                        // row. GetNameID supplies the ID for the IsContactExists
                                        // test, and the contact is inserted with its slot number
                                        // only when that test returns 0 or less.
                                        if (job.Contact1ID > 0)
                                        {
                                            var name = RelateFunctions.GetString("Client", "Contact1", ClientID);
                                            id = GetNameID(ClientID, name);
                                            var email = RelateFunctions.GetString("Contact", "Email1", job.Contact1ID);
                                            var position = RelateFunctions.GetString("Client", "Position1", ClientID);
                                            if (IsContactExists(job.ID, id, forType) <= 0)
                                            {
                                                InsertContactforJob(ClientID, job.ID, name, email, position, 1, forType);

                                            }
                                            
                                        }
                                        // Same steps for the second slot, using Contact2,
                                        // Position2 and slot number 2.
                                        if (job.Contact2ID > 0)
                                        {
                                            var name = RelateFunctions.GetString("Client", "Contact2", ClientID);
                                            id = GetNameID(ClientID, name);
                                            var email = RelateFunctions.GetString("Contact", "Email1", job.Contact2ID);
                                            var position = RelateFunctions.GetString("Client", "Position2", ClientID);
                                            if (IsContactExists(job.ID, id, forType) <= 0)
                                            {
                                                InsertContactforJob(ClientID, job.ID, name, email, position, 2, forType);

                                            }
                                        }
                                    }

                                }
                            }
                        }
                        else
                        {
                            //Existing job is updated from the client and the row
                            client.InitDatabaseFields();
                            // Existing-job branch. The client is fetched so that its current
                            // address, phone, email, contact, year-end and credit-terms values can
                            // overwrite those on the stored job.
                            client.ID = ClientID;
                            client.FetchData();

                            job.InitDatabaseFields();
                            job.ID = intJobID;
                            // FetchData loads the stored job first. Fields the sheet does not
                            // supply, such as CategoryID, and CostCentreID when the cell is blank,
                            // therefore keep their saved values.
                            job.FetchData();
                            job.AddrID1 = client.AddrID1;
                            job.AddrID2 = client.AddrID2;
                            job.AddrID3 = client.AddrID5;
                            job.Phone1 = client.Phone1;
                            job.Phone2 = client.Phone2;
                            job.Mobile1 = client.Mobile1;
                            job.Mobile2 = client.Mobile2;
                            job.Fax = client.Fax;
                            job.Email1 = client.Email1;
                            job.Email2 = client.Email2;
                            job.Web = client.Web;
                            job.Other1 = client.Other1;
                            job.Other2 = client.Other2;
                            job.ClientID = client.ID;
                            job.PrevYrJobID = 0;
                            job.ScheduleID = 0;
                            job.OtherRef = client.OtherRef;

                            job.Contact1ID = client.Contact1ID;
                            job.Contact1 = client.Contact1;
                            job.Position1 = client.Position1;
                            job.Contact2ID = client.Contact2ID;
                            job.Contact2 = client.Contact2;
                            job.Position2 = client.Position2;

                            job.OrgPartnerID = 0;

                            job.YearEnd = client.YearEnd;
                            job.CampaignID = 0;

                            //Default VAT Code ###############################################################
                            if (strDefaultVatcode != "")
                            {
                                // Same VAT handling as for a new job: the code, its VATRate ID and
                                // the rate read for that ID are all stored on the job.
                                int vatID = RelateFunctions.GetID("VATRate", "Code", strDefaultVatcode);
                                if (vatID <= 0)
                                    strError = strError + " VAT Code ," + '\n';

                                double vatAmt = RelateFunctions.GetDouble("VATRate", "Rate", vatID);
                                job.VATCode = strDefaultVatcode;
                                job.VATID = vatID;
                                job.VATRate = vatAmt;
                            }
                            //Default Analysis Code ###########################################################
                            if (strDefaultBillingcode != "")
                            {
                                // Only a 'Detail' NominalAnalysis row with this code gives a
                                // positive NominalID; otherwise the billing code error is added.
                                job.NominalID = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", " where AccType='Detail' and code='" + strDefaultBillingcode.Replace("'", "''") + "'");
                                if (job.NominalID <= 0)
                                {
                                    strError = strError + " Nominal Code/Default billing code " + strDefaultBillingcode + "," + '\n';
                                }
                            }

                            job.CreditTermsID = client.CreditTermsID;
                            job.SettlementDays = 0;
                            job.SettlementDisc = 0;
                            job.WIPDiscID = 0;
                            job.FeesLimit = 0;
                            job.FeesBudget = 0;
                            job.FeesBudgetDt = new DateTime(0);
                            job.FeesProv = 0;
                            job.FeesProvDt = new DateTime(1, 1, 1);
                            job.WIPLimit = 0;
                            job.WIPBudget = 0;
                            job.WIPProv = 0;
                            job.WIPBudgetDt = new DateTime(1, 1, 1);
                            job.WIPProvDt = new DateTime(1, 1, 1);

                            int officeid = 0;
                            if (strOffice.Trim() != "")
                            {
                                // Same 50-character limit as for a new job. A found office sets
                                // job.OfficeID, and an unknown one is inserted and its ID is read
                                // back into officeid.
                                if (strOffice.Length > 50)
                                {
                                    strError = strError + " Office should not exceed 50 character," + '\n';
                                }
                                else
                                {
                                    officeid = RelateFunctions.GetID("Office", "Description", strOffice.Trim());
                                    if (officeid <= 0)
                                    {
                                        Office tempoffice = new Office();
                                        tempoffice.Connection = RelateVariables.Conn;
                                        tempoffice.Description = strOffice;
                                        tempoffice.AddrID1 = 0;
                                        tempoffice.InsertData();
                                        officeid = RelateFunctions.GetID("Office", "Description", strOffice.Trim());
                                    }
                                    else
                                        job.OfficeID = officeid;
                                }
                            }

                            //Department ###########################################
                            int deptid = 0;
                            if (Department != "")
                            {
                                // A found department sets job.DeptID. An unknown one under 31
                                // characters is inserted through StandardLookup, and its new ID is
                                // read into deptid.
                                if (Department.Length > 30)
                                {
                                    strError = strError + " Department should not exceed 30 character," + '\n';
                                }
                                else
                                {
                                    deptid = RelateFunctions.GetID("Department", "Description", Department);

                                    if (deptid <= 0)
                                    {
                                        StandardLookup templook = new StandardLookup();
                                        templook.Connection = RelateVariables.Conn;

                                        templook.TableName = "Department";
                                        templook.FieldName = "Description";
                                        templook.Item = Department.Trim();
                                        templook.InsertData();
                                        deptid = RelateFunctions.GetID("Department", "Description", Department.Trim());
                                    }
                                    else
                                        job.DeptID = deptid;
                                }
                            }

                            //Partner ####################################################
                            if (strstrPartner.Trim() != "")
                            {
                                int partnerID = 0;
                                // Same partner rule as for a new job: the name must resolve, and
                                // StaffType must be "Partner".
                                partnerID = GetIbyName("Staff", "Name", strstrPartner.Trim());

                                if (partnerID > 0)
                                {
                                    Staff tempstaff = new Staff();
                                    tempstaff.Connection = RelateVariables.Conn;
                                    tempstaff.InitDatabaseFields();
                                    tempstaff.ID = partnerID;
                                    tempstaff.FetchData();
                                    if (tempstaff.StaffType == "Partner")
                                        job.PartnerID = partnerID;
                                    else
                                    {
                                        strError = strError + " No staff with name as :" + strstrPartner.Trim() + " with grade as partner is found in database," + '\n';
                                    }
                                }
                                else
                                {
                                    strError = strError + " No staff with name as :" + strstrPartner.Trim() + " with grade as partner is found in database," + '\n';
                                }
                            }
                            //Manager ####################################################
                            if (strstrManager.Trim() != "")
                            {
                                int managerID = 0;
                                // Same manager rule: StaffType "Manager" or "Partner".
                                managerID = GetIbyName("Staff", "Name", strstrManager.Trim());

                                if (managerID > 0)
                                {
                                    Staff tempstaff = new Staff();
                                    tempstaff.Connection = RelateVariables.Conn;
                                    tempstaff.InitDatabaseFields();
                                    tempstaff.ID = managerID;
                                    tempstaff.FetchData();
                                    if (tempstaff.StaffType == "Manager" || tempstaff.StaffType == "Partner")
                                        job.ManagerID = managerID;
                                    else
                                    {
                                        strError = strError + " No staff with name as:" + strstrManager.Trim() + " with grade as manager is found in database," + '\n';
                                    }
                                }
                                else
                                {
                                    strError = strError + " No staff with name as:" + strstrManager.Trim() + " with grade as manager is found in database," + '\n';
                                }
                            }
                            //Leadstaff ####################################################
                            if (Leadstaff.Trim() != "")
                            {
                                int leadstaffId = 0;
                                // Same lead staff rule: StaffType "Other", "Manager" or "Partner".
                                leadstaffId = GetIbyName("Staff", "Name", Leadstaff.Trim());
                                if (leadstaffId > 0)
                                {
                                    Staff tempstaff = new Staff();
                                    tempstaff.Connection = RelateVariables.Conn;
                                    tempstaff.InitDatabaseFields();
                                    tempstaff.ID = leadstaffId;
                                    tempstaff.FetchData();
                                    if (tempstaff.StaffType == "Other" || tempstaff.StaffType == "Manager" || tempstaff.StaffType == "Partner")
                                        job.LeadStaffID = leadstaffId;
                                    else
                                    {
                                        strError = strError + " No staff with name as:" + Leadstaff.Trim() + " with grade as leadStaff is found in database," + '\n';
                                    }
                                }
                                else
                                {
                                    strError = strError + " No staff with name as:" + Leadstaff.Trim() + " with grade as leadStaff is found in database," + '\n';
                                }
                            }

                            //Remaining job parameters
                            job.ServicesUsed = "";
                            // The status is set to "Active" on every update, whatever the stored
                            // status was.
                            job.StatusID = RelateFunctions.GetID("JobStatus", "Description", "Active");
                            job.StatusDesc = "Active";
                            job.SetByID = 0;
                            job.DateSet = new DateTime(0);
                            job.Password = "";
                            job.Categories = "";
                            job.CategoriesDesc = "";

                            job.UserID = 0;
                            job.LastChangedOn = DateTime.Now;

                            // Cost centre code
                            if (RelateSettings.UseCostCentre == "Yes")
                            {
                                // A filled cost centre cell replaces both the code and the ID,
                                // with an error when the code is unknown. A blank cell keeps the
                                // job's stored CostCentreID and refreshes the code text from it.
                                // InsertCostCentre is not called on this path.
                                int costCentreVar = 0;
                                if (costCentre.Trim() != "")
                                {
                                    costCentreVar = RelateFunctions.GetID("CostCentre", "Code", costCentre.Trim());
                                    if (costCentreVar <= 0)
                                    {
                                        strError = strError + "Cost Centre," + '\n';
                                    }
                                    job.CostCentreCode = RelateFunctions.GetString("CostCentre", "Code", costCentreVar);
                                    job.CostCentreID = costCentreVar;
                                }
                                else
                                {
                                    costCentreVar = job.CostCentreID;
                                    job.CostCentreCode = RelateFunctions.GetString("CostCentre", "Code", costCentreVar);
                                }
                            }

                            // The same posting-date rule applies: the smallest DateTime value when
                            // neither balance cell has a value, and the parsed Date cell
                            // otherwise.
                            DateTime postingDate = Convert.ToDateTime(null);

                            if (dataRow["WipBalance"] != DBNull.Value || dataRow["FeesBalance"] != DBNull.Value)
                            {
                                try
                                {
                                    if (strDate != "")
                                        postingDate = Convert.ToDateTime(strDate);
                                    else
                                        strError = strError + " Date ," + '\n';
                                }
                                catch (Exception Ex)
                                {
                                    strError = strError + " Date " + Ex.Message.ToString() + '\n';
                                }
                            }
                            //Validating the existence of wipanalysis code - Wipjournal requires it
                            if (strAnalysisCode != "")
                            {
                                // This independent check reports an unknown analysis code even
                                // when the row has no WIP balance.
                                int analysisID = RelateFunctions.GetIntFieldValue("wipanalysis", "ID", "where code='" + strAnalysisCode.Replace("'", "''") + "'");
                                if (analysisID <= 0)
                                {
                                    strError = strError + "WIP analysis code: " + strAnalysisCode + " not exist," + '\n';
                                }
                            }
                            if (dataRow["WipBalance"] != DBNull.Value)
                            {
                                try
                                {
                                    // The WIP amount is taken from the cell only when the analysis
                                    // code resolves in wipanalysis. A conversion failure becomes a
                                    // "Wip balance" error.
                                    int NominalId = RelateFunctions.GetIntFieldValue("wipanalysis", "ID", "where code='" + strAnalysisCode.Replace("'", "''") + "'");
                                    if (NominalId > 0)
                                    {
                                        doubleAmt = Convert.ToDouble(dataRow["WipBalance"].ToString().Trim());
                                    }
                                    else
                                    {
                                        strError = strError + " WIP analysis code " + strAnalysisCode + " is not setup to post WIP balance" + '\n';
                                    }
                                }
                                catch (Exception Ex)
                                {
                                    strError = strError + " Wip balance " + Ex.Message.ToString() + '\n';
                                }
                            }

                            // validating Nominal analysis code
                            if (strDefaultBillingcode != "")
                            {
                                // This check ignores AccType, so a code that exists but is not a
                                // 'Detail' account passes here.
                                int Nominalid = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", "where code='" + strDefaultBillingcode.Replace("'", "''") + "'");
                                if (Nominalid <= 0)
                                {
                                    strError = strError + "Nominal Analysis code: " + strDefaultBillingcode + " not exist," + '\n';
                                }
                            }
                            if (dataRow["FeesBalance"] != DBNull.Value)
                            {
                                try
                                {
                                    // The fees amount is taken from the cell only when the billing
                                    // code resolves in NominalAnalysis.
                                    int Nominalid = RelateFunctions.GetIntFieldValue("NominalAnalysis", "ID", "where code='" + strDefaultBillingcode.Replace("'", "''") + "'");
                                    if (Nominalid > 0)
                                        feesAmt = Convert.ToDouble(dataRow["FeesBalance"].ToString().Trim());
                                    else
                                    {
                                        strError = strError + " Nominal Analysis code " + strDefaultBillingcode + " is not setup to post Fees balance" + '\n';
                                    }
                                }
                                catch (Exception Ex)
                                {
                                    strError = strError + " Fees balance " + Ex.Message.ToString() + '\n';
                                }
                            }

                            //Validating for space in code and description
                            if (strJobCode != "")
                            {
                                // Same job code rule. When repeated pairs exist anywhere in the
                                // sheet, job.Code keeps the value loaded by FetchData.
                                if (RelateFunctions.IsSpaceExist(strJobCode))
                                    strError = strError + " You cannot put spaces in job Code," + '\n';
                                else if (IsApostropheExist(strJobCode))
                                    strError = strError + " You cannot put spaces in job Code," + '\n';
                                else
                                {
                                    //if no duplicate rows exist, set the job code
                                    if (distinctRowGroups.Count == 0)
                                    {
                                        job.Code = strJobCode.ToUpper();
                                    }
                                }
                            }

                            // A description over 50 characters leaves the stored name in place and
                            // adds an error.
                            if (strJobdesc.Length > 50)
                                strError = strError + " job description should not exceed 50 character," + '\n';
                            else
                                job.Name = strJobdesc;
                            // The stored category is kept unless it is 0 or less. The JobType cell
                            // is never applied to an existing job.
                            if (job.CategoryID <= 0)
                                job.CategoryID = RelateFunctions.GetID("JobCategory", "Description", "Default");

                            // CreatedOn is reset to the current local time on update as well.
                            job.CreatedOn = DateTime.Now;

                            // In the insert pass an existing job is saved with UpdateData. The
                            // same three postings follow only when UpdateData returns true.
                            if (boolInsert)
                            {
                                if (job.UpdateData())
                                {
                                    InsertCreditFees(ClientID, feesAmt, job.ID, strDefaultBillingcode, postingDate);
                                    InsertDebitFees(ClientID, feesAmt, job.ID, strDefaultBillingcode, postingDate);
                                    InsertWIPJournal(ClientID, doubleAmt, strAnalysisCode, job.ID, postingDate);
                                    String forType = "Job";
                                    int id = 0;
                                    // On this path contacts are only updated, never added.
                                    // UpdateContactforJob runs when IsContactExists returns a
                                    // positive value for the GetNameID result, and nothing happens
                                    // for a contact the job does not yet have.
                                    if (job.Contact1ID > 0)
                                    {
                                        var name = RelateFunctions.GetString("Client", "Contact1", ClientID);
                                        id = GetNameID(ClientID, name);
                                        var email = RelateFunctions.GetString("Contact", "Email1", job.Contact1ID);
                                        var position = RelateFunctions.GetString("Client", "Position1", ClientID);
                                        if (IsContactExists(job.ID, id, forType) > 0)
                                        {
                                            UpdateContactforJob(ClientID, job.ID, id, name, email, position, 1, forType);

                                        }
                                    }
                                    if (job.Contact2ID > 0)
                                    {

                                        var name = RelateFunctions.GetString("Client", "Contact2", ClientID);
                                        id = GetNameID(ClientID, name);
                                        var email = RelateFunctions.GetString("Contact", "Email1", job.Contact2ID);
                                        var position = RelateFunctions.GetString("Client", "Position2", ClientID);
                                        if (IsContactExists(job.ID, id, forType) > 0)
                                        {
                                            UpdateContactforJob(ClientID, job.ID, id, name, email, position, 2, forType);

                                        }
                                    }
                                }
                            }

                        }

                    }



                    //end run loop

                    int Index = dtbl.Rows.IndexOf(dataRow) + 1;
                    // Row errors reach the log only in the validation pass. Index is 1-based
                    // within the table, so the first data row is logged as "Line No: 1". Each
                    // entry holds the client code, name and job code, then the collected messages
                    // with the final newline trimmed.
                    if (!boolInsert)
                    {
                        if (strError.Trim().Length > 0)
                        {
                            strNewLogFile = strNewLogFile + " Line No: " + Index + ". client -" + strClientCode.Trim() + ": " + strAccName.Trim() +
                                        " job code: "+ strJobCode + " :- following fields are either blank or Invalid data " +
                                        '\n' + strError.Trim() + '\n' + '\n';
                        }
                    }
                }

                // strDuplicateLogFile is assigned only when at least one repeated pair was found.
                // Otherwise it keeps the value it already had.
                if (strDuplicateClient.Length > 0)
                    strDuplicateLogFile = strDuplicateClient.Trim().ToString();
            }
            catch (Exception Ex)
            {
                // Any exception that escapes the per-cell handlers stops the remaining rows. This
                // includes an absent WipBalance or FeesBalance column. The message is shown
                // prefixed with "Invalid excel", and the method still returns true.
                MessageBox.Show("Invalid excel" + Ex.Message.ToString());
            }
            // The result is the same whether rows had errors or the loop was cut short. Callers
            // learn of problems only through strNewLogFile, strDuplicateLogFile and the message
            // box.
            return true;
        }
    }
}
