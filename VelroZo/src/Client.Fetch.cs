/*
 * Loads client records from SQL Server into the fields of the partial Client class. FetchData runs
 * one wide SELECT keyed on the ID field and joins lookup tables for names and descriptions. It
 * copies the single row into dozens of fields, skipping NULL values for most numeric, date and
 * message fields. GetClientName reads only the name and client type for the same ID, and
 * FetchClientAddressData copies one Address row into one of six numbered address slots, while
 * FetchDataForOutlook lists every client ID in a one-column DataTable. The three ID-based methods
 * share the strSQL, sqlComm and oReader fields and the sqlConn connection, and each closes and
 * reopens that connection, so their calls must not overlap and the ID field must be set before
 * FetchData or GetClientName.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Client
    {
        /// <summary>
        /// Loads the client whose key is in ID into this object's fields after InitDatabaseFields
        /// runs. It returns true whether or not a matching row exists, and false only when a
        /// SqlException is caught, with its message kept in ErrorMsg. A caller cannot tell a
        /// missing client from a found one by the return value alone. Only SqlException is caught,
        /// so a FormatException from one of the int.Parse or Convert calls below passes straight to
        /// the caller.
        /// </summary>
        public bool FetchData()
        {
            //Fetch client details

            InitDatabaseFields();

            // Builds the query as one string over many lines; each piece ends with a space or
            // comma so the joined text stays valid SQL. The aliases given here (Contact1,
            // Position1, Title, EntityType, ClientStatus and the rest) are the names the reader
            // lookups further down must use.
            strSQL = "SELECT C.ID, C.RefID, C.Code, C.NameID, NB.Name, C.ClientType, ";
            strSQL = strSQL + "C.PersonalName, C.TitleID, C.FirstName, C.MiddleName, C.LastName, C.SuffixID, ";
            strSQL = strSQL + "NB.Gender, C.FormalSalutation, C.InformalSalutation, ";
            // Six address ids are selected, but only AddrID1 is joined to Address below; the other
            // five come back only as ids.
            strSQL = strSQL + "C.EntityTypeID, C.FileAs, C.ParentID, C.OtherRef, C.AddrID1, C.AddrID2, C.AddrID3,C.AddrID4,C.AddrID5,C.AddrID6, ";
            // Contact1NameID is the ID of the Name row reached through the Contact row, not a
            // column of Client, and Position1 is the Contact table's CPosition column.
            strSQL = strSQL + "C.Contact1ID, C.Contact1AddrID,NCON1.ID as Contact1NameID, NCON1.Name as Contact1, CON1.CPosition as Position1, ";
            strSQL = strSQL + "C.Contact2ID, C.Contact2AddrID,NCON2.ID as Contact2NameID, NCON2.Name as Contact2, CON2.CPosition as Position2, ";
            strSQL = strSQL + "C.CampaignID, C.ClientSourceID, C.RefByID, C.OrgPartnerID, C.TakeOnDate, ";
            // YearEnd and ARDate are full dates, while YearEndDDMM and ARDateDDMM are read later
            // as plain strings alongside them.
            strSQL = strSQL + "C.BusinessTypeID, C.YearEnd, C.YearEndDDMM, C.ARDate, C.ARDateDDMM, C.NominalID, C.VATID, C.CurrencyID, ";
            strSQL = strSQL + "C.CreditTermsID, C.SettlementDays, C.SettlementDisc, C.WIPDiscID, ";
            // Fees and WIP limits, budgets and provisions are numeric columns that are later
            // parsed to double only when not NULL.
            strSQL = strSQL + "C.GroupFeesLimit, C.FeesLimit,C.StatementMessage, C.FeesBudget, C.FeesBudgetDt, C.FeesProv, C.FeesProvDt, ";
            strSQL = strSQL + "C.StatementMessage1,C.StatementMessage2,C.StatementMessage3,C.StatementMessage4,C.StatementMessage5,C.StatementMessage6,";
            strSQL = strSQL + "C.StatementMessage7,C.StatementMessage8,C.StatementMessage9,C.StatementMessage10,C.StatementMessage11,C.StatementMessage12,";
            strSQL = strSQL + "C.FeesBalance, C.FeesLastYear, C.GroupWIPLimit, C.WIPLimit, C.WIPBudget, C.WIPBudgetDt, C.WIPProv, C.BIC, C.IBAN, ";
            strSQL = strSQL + "C.WIPProvDt, C.WIPBalance, C.WIPLastYear, C.OfficeID, C.PartnerID, C.DeptID, ";
            strSQL = strSQL + "C.ManagerID, C.LeadStaffID, C.ServicesUsed, C.ServicesUsedDesc, C.StatusID, C.Reason, ";
            strSQL = strSQL + "C.SetByID, C.DateSet,  C.Password, C.SendMail,C.Sync_iPhone, C.MaritalStatusID, C.DateOfBirth, C.CreatedOn, C.LastChangedOn, ";
            // From here on most selected columns are descriptions from lookup tables, aliased so
            // they do not clash with Client's own column names.
            strSQL = strSQL + "C.SpouseName,C.SpouseDateOfBirth, C.Categories, C.CategoriesDesc, NT.Description as Title, ";
            strSQL = strSQL + "NS.Description as Suffix, ET.Description as EntityType, PN.Name as ParentName, ";
            strSQL = strSQL + "A.Addr11, A.Addr12, A.Addr13, A.Addr14, A.City1, A.County1, A.PostCode1, A.Country1, ";
            strSQL = strSQL + "C.Phone1, C.Phone2, C.Mobile1, C.Mobile2, C.Fax, C.SkypeID, C.Email1, C.Email2, C.Web, C.Other1, C.Other2, ";
            strSQL = strSQL + "CA.CampName as CampaignName, CS.Description as ClientSource,";
            strSQL = strSQL + "OP.Name as OrgPartnerName, BT.Description as BusinessType, NA.Code as NominalCode, ";
            // VatCode and VatRate are aliased without AS. The reader later asks for VATCode and
            // VATRate, which still resolves because SqlDataReader's name lookup falls back to a
            // case-insensitive match when no exact match exists.
            strSQL = strSQL + "VR.Code VatCode, VR.Rate VatRate, C.VATNumber, CR.Description as Currency, ";
            strSQL = strSQL + "CT.Description as CreditTerms, WD.Discount as WIPDisc, O.Description as OfficeDesc, ";
            strSQL = strSQL + "SP.Name as PartnerName, D.Description as DeptDesc, SM.Name as ManagerName, ";
            strSQL = strSQL + "SL.Name as LeadStaffName, SC.Description as ClientStatus, SS.Name as SetByName, ";
            strSQL = strSQL + "MS.Description as MaritalStatus, ";
            // The last select item has no trailing comma, so FROM can follow directly.
            strSQL = strSQL + "C.RegNo_NI_LLPRegNo_UTR, C.CTRef_UTR, C.PayeRef,C.PassportNumber, CC.Code as CostCentreCode,CC.Description as CostCentreName,C.CostCentreID,C.ChargeInterest ";
            // Every join below is a LEFT JOIN. A client row is returned even when a referenced
            // lookup row is missing or the foreign key is NULL; the joined columns then come back
            // NULL and read as empty strings.
            strSQL = strSQL + "FROM Client C ";
            strSQL = strSQL + "Left Join Name NB on C.NameID = NB.ID "; 
            strSQL = strSQL + "Left Join NameTitle NT on C.TitleID = NT.ID ";
            strSQL = strSQL + "Left Join NameSuffix NS on C.SuffixID = NS.ID ";
            strSQL = strSQL + "Left Join Contact CON1 on C.Contact1ID = CON1.ID ";
            strSQL = strSQL + "Left Join Name NCON1 on NCON1.ID = CON1.NameID ";
            strSQL = strSQL + "Left Join Contact CON2 on C.Contact2ID = CON2.ID ";
            strSQL = strSQL + "Left Join Name NCON2 on NCON2.ID = CON2.NameID ";
            strSQL = strSQL + "Left Join EntityType ET on C.EntityTypeID = ET.ID ";
            // Client is joined to itself as CP so the parent client's display name can be fetched
            // through the parent's own NameID as PN.Name.
            strSQL = strSQL + "Left Join Client CP on C.ParentID = CP.ID ";
            strSQL = strSQL + "Left Join Name PN on CP.NameID = PN.ID ";
            // Only the first address is joined, so Addr11 to PostCode1 describe AddrID1; the other
            // address slots are filled by FetchClientAddressData.
            strSQL = strSQL + "Left Join Address A on C.AddrID1 = A.ID ";
            strSQL = strSQL + "Left Join Campaign CA on C.CampaignID = CA.ID ";
            strSQL = strSQL + "Left Join ClientSource CS on C.ClientSourceID = CS.ID ";
            // Staff is joined five times under different aliases (OP, SP, SM, SL, SS), one per
            // staff role column, so each role gets its own Name column in the result.
            strSQL = strSQL + "Left join STAFF OP on C.OrgPartnerID = OP.ID ";
            strSQL = strSQL + "Left Join BusinessType BT on C.BusinessTypeID = BT.ID ";
            strSQL = strSQL + "Left Join NominalAnalysis NA on C.NominalID = NA.ID ";
            strSQL = strSQL + "Left Join VATRate VR on C.VATID = VR.ID ";
            strSQL = strSQL + "Left Join Currency CR on C.CurrencyID = CR.ID ";
            strSQL = strSQL + "Left Join CreditTerms CT on C.CreditTermsID = CT.ID ";
            strSQL = strSQL + "Left Join WIPDiscount WD on C.WIPDiscID = WD.ID ";
            strSQL = strSQL + "Left Join Office O on C.OfficeID = O.ID ";
            strSQL = strSQL + "Left Join Staff SP on C.PartnerID = SP.ID ";
            strSQL = strSQL + "Left Join Department D on C.DeptID = D.ID ";
            strSQL = strSQL + "Left Join Staff SM on C.ManagerID = SM.ID ";
            strSQL = strSQL + "Left Join Staff SL on C.LeadStaffID = SL.ID ";
            strSQL = strSQL + "Left Join ClientStatus SC on C.StatusID = SC.ID ";
            strSQL = strSQL + "Left Join Staff SS on C.SetByID = SS.ID ";
            strSQL = strSQL + "Left Join MaritalStatus MS on C.MaritalStatusID = MS.ID ";
            strSQL = strSQL + "Left Join CostCentre CC on C.CostCentreID = CC.ID ";
            // ID is bound as a parameter rather than pasted into the text; only the first row the
            // reader returns is used.
            strSQL = strSQL + "Where C.ID = @ID ";

            //open the database and retrieve the client.
            try
            {
                // The command goes into the shared sqlComm field and uses the shared sqlConn
                // connection, so another method of this class called at the same time would
                // replace it.
                sqlComm = new SqlCommand(strSQL, sqlConn);

                // Any state other than Closed, including a connection left open by an earlier
                // call, is closed first, because Open on a connection that is already open throws.
                if (sqlComm.Connection.State != ConnectionState.Closed)
                {
                    //close the connection first
                    sqlComm.Connection.Close();
                }
                sqlComm.Connection.Open();

                // Declared as Int; the value comes from the ID field, which must hold the wanted
                // client key before the call.
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = ID;

                // The reader is kept in the shared oReader field, which GetClientName and
                // FetchClientAddressData also assign.
                oReader = sqlComm.ExecuteReader();

                // Only the first row is read. If none comes back, the else branch returns without
                // touching any field.
                if (oReader.Read())
                {
                    // ID is written back from the row; it equals the value that was searched for.
                    ID = int.Parse(oReader["ID"].ToString());

                    // This is the NULL pattern used throughout. DBNull.ToString() gives an empty
                    // string, so a NULL RefID skips the assignment and RefID keeps its earlier
                    // value. For example, a RefID of 42 reads as "42" and parses to 42, while NULL
                    // reads as "" and is skipped.
                    if (oReader["RefID"].ToString().Length > 0)
                    {
                        RefID = int.Parse(oReader["RefID"].ToString());
                    }
                    // Code is trimmed of surrounding spaces; most other text fields are stored
                    // exactly as returned, with NULL becoming an empty string.
                    Code = oReader["Code"].ToString().Trim();
                    if (oReader["NameID"].ToString().Length > 0)
                    {
                        NameID = int.Parse(oReader["NameID"].ToString());
                    }
                    // Name comes from the joined Name table, so it is empty when NameID is NULL or
                    // points to no row.
                    Name = oReader["Name"].ToString();
                    // address 1
                    Addr11  = oReader["Addr11"].ToString();
                    Addr12 = oReader["Addr12"].ToString();
                    Addr13 = oReader["Addr13"].ToString();
                    Addr14 = oReader["Addr14"].ToString();
                    PostCode1 = oReader["PostCode1"].ToString();
                    // The column is asked for as EMail1 while the query selects Email1; the
                    // reader's case-insensitive fallback still matches it.
                    Email1 = oReader["EMail1"].ToString();
                    Email2 = oReader["EMail2"].ToString();
                    Fax = oReader["Fax"].ToString();
                    SkypeID = oReader["SkypeID"].ToString();
                    Web  = oReader["Web"].ToString();
                    City1 = oReader["City1"].ToString();

                    //contact 1 and 2 ids
                    if (oReader["Contact1ID"].ToString().Length > 0)
                    {
                        // Contact ids are parsed only when present, while the contact names and
                        // positions further down are copied as text and become empty when the
                        // contact or its Name row is missing.
                        Contact1ID = int.Parse(oReader["Contact1ID"].ToString());
                    }
                    if (oReader["Contact1NameID"].ToString().Length > 0)
                    {
                        Contact1NameID = int.Parse(oReader["Contact1NameID"].ToString());
                    }
                    if (oReader["Contact2NameID"].ToString().Length > 0)
                    {
                        Contact2NameID = int.Parse(oReader["Contact2NameID"].ToString());
                    }
                    if (oReader["Contact1AddrID"].ToString().Length > 0)
                    {
                        Contact1AddrID = int.Parse(oReader["Contact1AddrID"].ToString());
                    }
                    if (oReader["Contact2ID"].ToString().Length > 0)
                    {
                        Contact2ID = int.Parse(oReader["Contact2ID"].ToString());
                    }
                    if (oReader["Contact2AddrID"].ToString().Length > 0)
                    {
                        Contact2AddrID = int.Parse(oReader["Contact2AddrID"].ToString());
                    }
                    // These contact-detail columns are copied as text without a NULL test; a NULL
                    // value becomes an empty string and replaces any earlier value.
                    County1 = oReader["County1"].ToString();
                    Country1  = oReader["Country1"].ToString();
                    Phone1 = oReader["Phone1"].ToString();
                    Phone2 = oReader["Phone2"].ToString();
                    Mobile1 = oReader["Mobile1"].ToString();
                    Mobile2 = oReader["Mobile2"].ToString();
                    Other1 = oReader["Other1"].ToString();
                    Other2 = oReader["Other2"].ToString();
                    // Contact1 is the joined Name.Name of the first contact, selected under that
                    // alias.
                    Contact1 = oReader["Contact1"].ToString();
                    if (oReader["EntityTypeID"].ToString().Length > 0)
                    {
                        EntityTypeID = int.Parse(oReader["EntityTypeID"].ToString());
                    }
                    // EntityTypeDesc takes the description aliased EntityType in the query, not
                    // the id read just above.
                    EntityTypeDesc = oReader["EntityType"].ToString();
                    ClientType = oReader["ClientType"].ToString();
                    PersonalName = oReader["PersonalName"].ToString();
                    if (oReader["TitleID"].ToString().Length > 0)
                    {
                        TitleID = int.Parse(oReader["TitleID"].ToString());
                    }
                    // Title and, below, Suffix are the lookup descriptions for TitleID and
                    // SuffixID, empty when the id has no matching row.
                    Title = oReader["Title"].ToString();
                    FirstName = oReader["FirstName"].ToString();
                    MiddleName = oReader["MiddleName"].ToString();
                    LastName = oReader["LastName"].ToString();
                    if (oReader["SuffixID"].ToString().Length > 0)
                    {
                        SuffixID = int.Parse(oReader["SuffixID"].ToString());
                    }
                    Suffix = oReader["Suffix"].ToString();
                    // Gender is read from the client's Name row, not from Client.
                    Gender = oReader["Gender"].ToString();
                    FormalSalutation = oReader["FormalSalutation"].ToString();
                    InformalSalutation = oReader["InformalSalutation"].ToString();
                    FileAs = oReader["FileAs"].ToString();
                    if (oReader["ParentID"].ToString().Length > 0)
                    {
                        ParentID = int.Parse(oReader["ParentID"].ToString());
                    }
                    OtherRef = oReader["OtherRef"].ToString();
                    // All six address ids are parsed the same way, and a NULL id leaves the field
                    // unchanged. This method fills address text only for AddrID1, through the
                    // join.
                    if (oReader["AddrID1"].ToString().Length > 0)
                    {
                        AddrID1 = int.Parse(oReader["AddrID1"].ToString());
                    }
                    if (oReader["AddrID2"].ToString().Length > 0)
                    {
                        AddrID2 = int.Parse(oReader["AddrID2"].ToString());
                    }
                    if (oReader["AddrID3"].ToString().Length > 0)
                    {
                        AddrID3 = int.Parse(oReader["AddrID3"].ToString());
                    }
                    if (oReader["AddrID4"].ToString().Length > 0)
                    {
                        AddrID4 = int.Parse(oReader["AddrID4"].ToString());
                    }
                    if (oReader["AddrID5"].ToString().Length > 0)
                    {
                        AddrID5 = int.Parse(oReader["AddrID5"].ToString());
                    }
                    if (oReader["AddrID6"].ToString().Length > 0)
                    {
                        AddrID6 = int.Parse(oReader["AddrID6"].ToString());
                    }
                    Position1 = oReader["Position1"].ToString();
                    Contact2 = oReader["Contact2"].ToString();
                    Position2 = oReader["Position2"].ToString();
                    // CampaignID and ClientSourceID are loaded here, but their joined CampaignName
                    // and ClientSource columns are not read by this method.
                    if (oReader["CampaignID"].ToString().Length > 0)
                    {
                        CampaignID = int.Parse(oReader["CampaignID"].ToString());
                    }
                    if (oReader["RefByID"].ToString().Length > 0)
                    {
                        RefByID = int.Parse(oReader["RefByID"].ToString());
                    }
                    if (oReader["ClientSourceID"].ToString().Length > 0)
                    {
                        ClientSourceID = int.Parse(oReader["ClientSourceID"].ToString());
                    }
                    if (oReader["OrgPartnerID"].ToString().Length > 0)
                    {
                        OrgPartnerID = int.Parse(oReader["OrgPartnerID"].ToString());
                    }
                    // OrgPartnerName is assigned even when empty, so when OrgPartnerID is NULL the
                    // name is blank while the id keeps any earlier value.
                    OrgPartnerName = oReader["OrgPartnerName"].ToString();
                    if (oReader["TakeOnDate"].ToString().Length > 0)
                    {
                        // Dates are turned into text by ToString and parsed back with
                        // Convert.ToDateTime, so both steps use the current culture's date format.
                        // A NULL date skips the assignment and the field keeps its earlier value.
                        TakeOnDate = System.Convert.ToDateTime(oReader["TakeOnDate"].ToString());
                    }
                    if (oReader["BusinessTypeID"].ToString().Length > 0)
                    {
                        BusinessTypeID = int.Parse(oReader["BusinessTypeID"].ToString());
                    }
                    if (oReader["YearEnd"].ToString().Length > 0)
                    {
                        YearEnd= System.Convert.ToDateTime(oReader["YearEnd"].ToString());
                    }
                    if (oReader["ARDate"].ToString().Length > 0)
                    {
                        ARDate = System.Convert.ToDateTime(oReader["ARDate"].ToString());
                    }
                    // The day-month strings are copied as they are, with NULL becoming an empty
                    // string, whether or not YearEnd or ARDate was parsed.
                    YearEndDayMonth = oReader["YearEndDDMM"].ToString();
                    ARDateDayMonth =oReader["ARDateDDMM"].ToString();
                    if (oReader["NominalID"].ToString().Length > 0)
                    {
                        // NominalID is loaded, but the NominalCode selected from its join is not
                        // read here.
                        NominalID = int.Parse(oReader["NominalID"].ToString());
                    }
                    if (oReader["VATID"].ToString().Length > 0)
                    {
                        VATID = int.Parse(oReader["VATID"].ToString());
                    }
                    VATCode = oReader["VATCode"].ToString();
                    // VATRate is parsed to double through its string form, and NULL leaves it
                    // unchanged. VATCode just above is an empty string when the VAT lookup finds
                    // no row.
                    if (oReader["VATRate"].ToString().Length > 0)
                    {
                        VATRate = System.Convert.ToDouble(oReader["VATRate"].ToString());
                    }
                    VATNumber = oReader["VATNumber"].ToString(); 
                    if (oReader["CurrencyID"].ToString().Length > 0)
                    {
                        CurrencyID = int.Parse(oReader["CurrencyID"].ToString());
                    }
                    if (oReader["CreditTermsID"].ToString().Length > 0)
                    {
                        CreditTermsID = int.Parse(oReader["CreditTermsID"].ToString());
                    }
                    if (oReader["SettlementDays"].ToString().Length > 0)
                    {
                        // SettlementDays is the only one of the credit fields parsed as an
                        // integer; SettlementDisc below becomes a double.
                        SettlementDays = int.Parse(oReader["SettlementDays"].ToString());
                    }
                    if (oReader["SettlementDisc"].ToString().Length > 0)
                    {
                        SettlementDisc = System.Convert.ToDouble(oReader["SettlementDisc"].ToString());
                    }
                    if (oReader["WIPDiscID"].ToString().Length > 0)
                    {
                        WIPDiscID = int.Parse(oReader["WIPDiscID"].ToString());
                    }
                    if (oReader["GroupFeesLimit"].ToString().Length > 0)
                    {
                        // Limits are parsed to double only when present, so a NULL GroupFeesLimit
                        // or FeesLimit keeps the earlier value rather than becoming zero.
                        GroupFeesLimit = System.Convert.ToDouble(oReader["GroupFeesLimit"].ToString());
                    }
                    if (oReader["FeesLimit"].ToString().Length > 0)
                    {
                        FeesLimit = System.Convert.ToDouble(oReader["FeesLimit"].ToString());
                    }
                    // Statement messages are assigned only when non-empty. A blank or NULL message
                    // in the database leaves the previous text in place rather than clearing it.
                    if (oReader["StatementMessage"].ToString().Length > 0)
                    {
                      StatementMessage = oReader["StatementMessage"].ToString();
                    }
                    if (oReader["StatementMessage1"].ToString().Length > 0)
                    {
                        StatementMessage1 = oReader["StatementMessage1"].ToString();
                    }
                    if (oReader["StatementMessage2"].ToString().Length > 0)
                    {
                        StatementMessage2 = oReader["StatementMessage2"].ToString();
                    }
                    if (oReader["StatementMessage3"].ToString().Length > 0)
                    {
                        StatementMessage3 = oReader["StatementMessage3"].ToString();
                    }
                    if (oReader["StatementMessage4"].ToString().Length > 0)
                    {
                        StatementMessage4 = oReader["StatementMessage4"].ToString();
                    }

                    if (oReader["StatementMessage5"].ToString().Length > 0)
                    {
                        StatementMessage5 = oReader["StatementMessage5"].ToString();
                    }

                    if (oReader["StatementMessage6"].ToString().Length > 0)
                    {
                        StatementMessage6 = oReader["StatementMessage6"].ToString();
                    }
                    if (oReader["StatementMessage7"].ToString().Length > 0)
                    {
                        StatementMessage7 = oReader["StatementMessage7"].ToString();
                    }
                    if (oReader["StatementMessage8"].ToString().Length > 0)
                    {
                        StatementMessage8 = oReader["StatementMessage8"].ToString();
                    }

                    if (oReader["StatementMessage9"].ToString().Length > 0)
                    {
                        StatementMessage9 = oReader["StatementMessage9"].ToString();
                    }
                    if (oReader["StatementMessage10"].ToString().Length > 0)
                    {
                        StatementMessage10 = oReader["StatementMessage10"].ToString();
                    }


                    if (oReader["StatementMessage11"].ToString().Length > 0)
                    {
                        StatementMessage11 = oReader["StatementMessage11"].ToString();
                    }
                    if (oReader["StatementMessage12"].ToString().Length > 0)
                    {
                        StatementMessage12 = oReader["StatementMessage12"].ToString();
                    }
                    // BIC and IBAN follow the same rule: an empty or NULL column keeps the prior
                    // BICNo or IBANNo.
                    if (oReader["BIC"].ToString().Length > 0)
                    {
                        BICNo = oReader["BIC"].ToString();
                    }
                    if (oReader["IBAN"].ToString().Length > 0)
                    {
                        IBANNo = oReader["IBAN"].ToString();
                    }
                    if (oReader["FeesBudget"].ToString().Length > 0)
                    {
                        FeesBudget = System.Convert.ToDouble(oReader["FeesBudget"].ToString());
                    }
                    if (oReader["FeesBudgetDt"].ToString().Length > 0)
                    {
                        // Budget and provision dates use the same string round trip as the other
                        // dates and are skipped when NULL.
                        FeesBudgetDt = System.Convert.ToDateTime(oReader["FeesBudgetDt"].ToString());
                    }
                    if (oReader["FeesProv"].ToString().Length > 0)
                    {
                        FeesProv = System.Convert.ToDouble(oReader["FeesProv"].ToString());
                    }
                    if (oReader["FeesProvDt"].ToString().Length > 0)
                    {
                        FeesProvDt = System.Convert.ToDateTime(oReader["FeesProvDt"].ToString());
                    }
                    // FeesBalance and FeesLastYear are converted from the raw column object rather
                    // than its string, after the same empty-string test.
                    if (oReader["FeesBalance"].ToString().Length > 0)
                        FeesBalance = System.Convert.ToDouble(oReader["FeesBalance"]);
                    if (oReader["FeesLastYear"].ToString().Length > 0)
                        FeesLastYear = System.Convert.ToDouble(oReader["FeesLastYear"]);
                    if (oReader["GroupWIPLimit"].ToString().Length > 0)
                    {
                        GroupWIPLimit = System.Convert.ToDouble(oReader["GroupWIPLimit"].ToString());
                    }
                    if (oReader["WIPLimit"].ToString().Length > 0)
                    {
                        WIPLimit = System.Convert.ToDouble(oReader["WIPLimit"].ToString());
                    }
                    if (oReader["WIPBudget"].ToString().Length > 0)
                    {
                        WIPBudget  = System.Convert.ToDouble(oReader["WIPBudget"].ToString());
                    }
                    if (oReader["WIPBudgetDt"].ToString().Length > 0)
                    {
                        WIPBudgetDt = System.Convert.ToDateTime(oReader["WIPBudgetDt"].ToString());
                    }
                    if (oReader["WIPProv"].ToString().Length > 0)
                    {
                        WIPProv = System.Convert.ToDouble(oReader["WIPProv"].ToString());
                    }
                    if (oReader["WIPProvDt"].ToString().Length > 0)
                    {
                        WIPProvDt = System.Convert.ToDateTime(oReader["WIPProvDt"].ToString());
                    }
                    // WIPBalance and WIPLastYear are likewise converted from the column object
                    // directly, while the other WIP amounts above go through their string form.
                    if (oReader["WIPBalance"].ToString().Length > 0)
                        WIPBalance = System.Convert.ToDouble(oReader["WIPBalance"]);
                    if (oReader["WIPLastYear"].ToString().Length > 0)
                        WIPLastYear = System.Convert.ToDouble(oReader["WIPLastYear"]);
                    // Each office, partner, department, manager and lead-staff id is paired with
                    // its joined text, which is assigned even when empty. When an id is NULL, the
                    // text becomes blank while the id keeps its earlier value.
                    if (oReader["OfficeID"].ToString().Length > 0)
                    {
                        OfficeID = int.Parse(oReader["OfficeID"].ToString());
                    }
                    OfficeDesc = oReader["OfficeDesc"].ToString();
                    if (oReader["PartnerID"].ToString().Length > 0)
                    {
                        PartnerID = int.Parse(oReader["PartnerID"].ToString());
                    }
                    PartnerName = oReader["PartnerName"].ToString();
                    if (oReader["DeptID"].ToString().Length > 0)
                    {
                        DeptID = int.Parse(oReader["DeptID"].ToString());
                    }
                    DeptDesc = oReader["DeptDesc"].ToString();
                    if (oReader["ManagerID"].ToString().Length > 0)
                    {
                        ManagerID = int.Parse(oReader["ManagerID"].ToString());
                    }
                    ManagerName = oReader["ManagerName"].ToString();
                    if (oReader["LeadStaffID"].ToString().Length > 0)
                    {
                        LeadStaffID = int.Parse(oReader["LeadStaffID"].ToString());
                    }
                    LeadStaffName = oReader["LeadStaffName"].ToString();
                    ServicesUsed = oReader["ServicesUsed"].ToString();
                    ServicesUsedDesc = oReader["ServicesUsedDesc"].ToString();
                    if (oReader["StatusID"].ToString().Length > 0)
                    {
                        StatusID = int.Parse(oReader["StatusID"].ToString());
                    }
                    ClientStatusDesc = oReader["ClientStatus"].ToString();
                    // Reason, like the other plain text columns, is copied without a NULL test and
                    // so is overwritten with an empty string when NULL.
                    Reason = oReader["Reason"].ToString();
                    if (oReader["SetByID"].ToString().Length > 0)
                    {
                        SetByID = int.Parse(oReader["SetByID"].ToString());
                    }
                    if (oReader["DateSet"].ToString().Length > 0)
                    {
                        DateSet = System.Convert.ToDateTime(oReader["DateSet"].ToString());
                    }
                    Password = oReader["Password"].ToString();
                    SendMail = oReader["SendMail"].ToString();
                    // Sync_iPhone falls back to "No" both when it is NULL and when it holds only
                    // whitespace; otherwise the trimmed text is kept. For example, "  Yes "
                    // becomes "Yes" and "   " becomes "No".
                    if (oReader["Sync_iPhone"] != DBNull.Value)
                    {
                        if (oReader["Sync_iPhone"].ToString().Trim().Length > 0)
                            SynciPhone = oReader["Sync_iPhone"].ToString().Trim();
                        else
                            SynciPhone = "No";
                    }
                    else
                        SynciPhone = "No";
                    // MaritalStatusDesc is set from the join even when MaritalStatusID was NULL
                    // and left unchanged.
                    if (oReader["MaritalStatusID"].ToString().Length > 0)
                    {
                        MaritalStatusID = int.Parse(oReader["MaritalStatusID"].ToString());
                    }
                    MaritalStatusDesc = oReader["MaritalStatus"].ToString();
                    if (oReader["DateOfBirth"].ToString().Length > 0)
                    {
                        DateOfBirth = System.Convert.ToDateTime(oReader["DateOfBirth"].ToString());
                    }

                    // Unlike the other dates, CreatedOn is reset to dtNull when the column is NULL
                    // instead of keeping a prior value.
                    if (oReader["CreatedOn"].ToString().Length > 0)
                        CreatedOn = System.Convert.ToDateTime(oReader["CreatedOn"].ToString());
                    else
                        CreatedOn = dtNull;
                    // A NULL LastChangedOn copies CreatedOn, which was set just above; if both
                    // columns are NULL, LastChangedOn also ends as dtNull. This block must stay
                    // after the CreatedOn block for that fallback to work.
                    if (oReader["LastChangedOn"].ToString().Length > 0)
                        LastChangedOn = System.Convert.ToDateTime(oReader["LastChangedOn"].ToString());
                    else
                        LastChangedOn = CreatedOn;

                    // SpouseName is copied as text, while SpouseDateOfBirth below is parsed only
                    // when present.
                    SpouseName = oReader["SpouseName"].ToString();
                    if (oReader["SpouseDateOfBirth"].ToString().Length > 0)
                    {
                        SpouseDateOfBirth = System.Convert.ToDateTime(oReader["SpouseDateOfBirth"].ToString());
                    }
                    Categories = oReader["Categories"].ToString();
                    CategoriesDesc = oReader["CategoriesDesc"].ToString();
                    // The three reference columns map to ref1, ref2 and ref3 in select order and
                    // are tested against DBNull directly. A NULL column leaves the field as it
                    // was, while an empty string is still assigned.
                    if (!(oReader["RegNo_NI_LLPRegNo_UTR"] == DBNull.Value))
                        ref1 = oReader["RegNo_NI_LLPRegNo_UTR"].ToString();
                    if (!(oReader["CTRef_UTR"] == DBNull.Value))
                        ref2 = oReader["CTRef_UTR"].ToString();
                    if (!(oReader["PayeRef"] == DBNull.Value))
                        ref3 = oReader["PayeRef"].ToString();
                    if (!(oReader["PassportNumber"] == DBNull.Value))
                        PassportNumber = oReader["PassportNumber"].ToString();        
                    if (oReader["CostCentreID"].ToString().Length > 0)
                    {
                        CostCentreID = int.Parse(oReader["CostCentreID"].ToString());
                    }
                    // The cost centre code and name come from the join and are blank when
                    // CostCentreID is NULL or unmatched.
                    CostCentreCode = oReader["CostCentreCode"].ToString();
                    CostCentreName = oReader["CostCentreName"].ToString();
                    // ChargeInterest is first set to "No", so a NULL column yields "No"; any
                    // non-NULL value, even an empty string, replaces it.
                    ChargeInterest = "No";
                    if (!(oReader["ChargeInterest"] == DBNull.Value))
                        ChargeInterest = oReader["ChargeInterest"].ToString();
                    // On a found row the reader, connection and command are released in this order
                    // before returning true.
                    oReader.Close();
                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                    return true;
                }
                else
                {
                    //no record found
                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                    // No matching row still returns true, leaving the fields as InitDatabaseFields
                    // and any earlier values left them.
                    return true;
                }
            }
            catch (SqlException oExc)
            {
                //problem
                ErrorMsg = oExc.Message.ToString();
                // On a SqlException the message is kept, the connection is closed and false is
                // returned. Every SqlException in this try comes from Open, ExecuteReader or Read,
                // which run after sqlComm is assigned, so sqlComm.Connection can be reached here.
                sqlComm.Connection.Close();
                sqlComm.Dispose();
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns a new DataTable with one Int32 column named ID and one row per row of Client, in
        /// whatever order the server returns them. It uses the Connection property rather than the
        /// sqlConn field, shows the wait cursor while reading, and has no catch block, so a
        /// database error reaches the caller.
        /// </summary>
        public DataTable FetchDataForOutlook()
        {
            //fetch ID of every client
            DataTable dtClientIDs = new DataTable();
            // Starts as null and is assigned by ExecuteReader below.
            SqlDataReader drClientID = null;
            // The wait cursor is set before the query and reset to Default only after the reader
            // is closed.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

           // No parameters are needed; the query returns every ID in Client.
           SqlCommand SqlCmd = new SqlCommand("SELECT ID FROM Client",this.Connection);

            // Only an Open connection is closed first, whereas the other methods close any state
            // that is not Closed.
            if (this.Connection.State == ConnectionState.Open)
            {
                this.Connection.Close();
            }
            this.Connection.Open();
            // The connection stays open for the whole loop, because the reader needs it until
            // Close.
            drClientID = SqlCmd.ExecuteReader();
            // Type.GetType with this full name gives the Int32 type, so the column holds integer
            // values.
            dtClientIDs.Columns.Add("ID", Type.GetType("System.Int32"));
            while (drClientID.Read())
            {
                // Each ID goes through ToString and int.Parse; an ID of 17 becomes the string "17"
                // and then the row value 17.
                dtClientIDs.Rows.Add(int.Parse(drClientID["ID"].ToString()));
            }
            // The reader is closed here but the connection stays open. The other methods close any
            // open connection before their own Open.
            drClientID.Close();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // An empty Client table gives a table with the ID column and no rows.
            return dtClientIDs;
        }

        /// <summary>
        /// Loads only Name and ClientType for the client in ID. Unlike FetchData, it returns false
        /// when no row matches, as well as on a SqlException. It does not call InitDatabaseFields,
        /// so every other field is left untouched.
        /// </summary>
        public bool GetClientName()
        {
            //Fetch client name only

            strName = "";

            // Same left join to Name as FetchData, so a client without a Name row still matches
            // and yields an empty Name.
            strSQL = "SELECT NB.Name, C.ClientType ";
            strSQL = strSQL + "FROM Client C ";
            strSQL = strSQL + "Left Join Name NB on C.NameID = NB.ID ";
            strSQL = strSQL + "Where C.ID = @ID ";

            //open the database and retrieve the client.
            try
            {
                // Overwrites the shared strSQL, sqlComm and oReader, so it must not run while
                // FetchData or FetchClientAddressData is still using them.
                sqlComm = new SqlCommand(strSQL, sqlConn);

                // Same close-then-open step as FetchData, because Open throws on a connection that
                // is not closed.
                if (sqlComm.Connection.State != ConnectionState.Closed)
                {
                    //close the connection first
                    sqlComm.Connection.Close();
                }
                sqlComm.Connection.Open();

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // The ID field must be set beforehand; it is bound as an Int parameter.
                sqlComm.Parameters["@ID"].Value = ID;

                oReader = sqlComm.ExecuteReader();

                // Only the first row is read, and Name and ClientType change only when a row
                // exists.
                if (oReader.Read())
                {
                    //get the information from the reader
                    Name = oReader["Name"].ToString();
                    // ClientType is stored as the raw text from Client, with NULL becoming an
                    // empty string.
                    ClientType = oReader["ClientType"].ToString();
                    oReader.Close();

                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                    return true;
                }
                else
                {
                    //no record found
                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                    // Returning false here, unlike FetchData, lets callers detect an unknown ID;
                    // Name and ClientType keep their previous values.
                    return false;
                }
            }
            catch (SqlException oExc)
            {
                //problem
                ErrorMsg = oExc.Message.ToString();
                // As in FetchData, the message is kept in ErrorMsg and the shared connection is
                // closed before returning false.
                sqlComm.Connection.Close();
                sqlComm.Dispose();
                return false;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Reads one Address row by intID and copies its eight columns into the address slot chosen
        /// by intPosition, from 1 to 6. The table columns are named Addr11 to PostCode1 whatever
        /// the slot; for example, intPosition 3 fills Addr31 to Addr34, City3, County3, Country3
        /// and PostCode3. A position outside 1 to 6 still reads the row and returns true while
        /// copying nothing. It returns false if no row matches or a SqlException is caught.
        /// </summary>
        public bool FetchClientAddressData(int intID, int intPosition)
        {
            // The key is the intID argument, not the object's ID field. Some column names here are
            // lower case, and the mixed-case reads below still match them through the reader's
            // case-insensitive lookup.
            strSQL = "select Addr11, addr12, addr13, addr14, city1, county1, country1, postcode1 from address where id= @ID";
            try
            {
                sqlComm = new SqlCommand(strSQL, sqlConn);
                // Same close-then-open step as the other methods on the shared sqlConn connection.
                if (sqlComm.Connection.State != ConnectionState.Closed)
                {
                    //close the connection first
                    sqlComm.Connection.Close();
                }
                sqlComm.Connection.Open();
                // intID is handed to AddIntParameter for the @ID placeholder in the query text
                // above.
                AddIntParameter(sqlComm, "@ID", intID);
                oReader = sqlComm.ExecuteReader();
                // Only the first row is used; if none comes back, no slot is changed.
                if (oReader.Read())
                {
                    //get the information from the reader
                    if (intPosition ==1)
                    {
                        // Slot 1 uses the same fields that FetchData fills through its join on
                        // AddrID1, so position 1 overwrites those values.
                        Addr11 = oReader["Addr11"].ToString();
                        Addr12 = oReader["Addr12"].ToString();
                        Addr13 = oReader["Addr13"].ToString();
                        Addr14 = oReader["Addr14"].ToString();
                        City1 = oReader["City1"].ToString();
                        County1 = oReader["County1"].ToString();
                        Country1 = oReader["Country1"].ToString();
                        PostCode1 = oReader["PostCode1"].ToString();
                    }
                    else if (intPosition == 2)
                    {
                        // Slot 2 reads the same table columns as slot 1 and differs only in the
                        // fields it assigns.
                        Addr21 = oReader["Addr11"].ToString();
                        Addr22 = oReader["Addr12"].ToString();
                        Addr23 = oReader["Addr13"].ToString();
                        Addr24 = oReader["Addr14"].ToString();
                        City2 = oReader["City1"].ToString();
                        County2 = oReader["County1"].ToString();
                        Country2 = oReader["Country1"].ToString();
                        PostCode2 = oReader["PostCode1"].ToString();
                    }
                    else if (intPosition == 3)
                    {
                        Addr31 = oReader["Addr11"].ToString();
                        Addr32 = oReader["Addr12"].ToString();
                        Addr33 = oReader["Addr13"].ToString();
                        Addr34 = oReader["Addr14"].ToString();
                        City3 = oReader["City1"].ToString();
                        County3 = oReader["County1"].ToString();
                        Country3 = oReader["Country1"].ToString();
                        PostCode3 = oReader["PostCode1"].ToString();
                    }
                    else if (intPosition == 4)
                    {
                        Addr41 = oReader["Addr11"].ToString();
                        Addr42 = oReader["Addr12"].ToString();
                        Addr43 = oReader["Addr13"].ToString();
                        Addr44 = oReader["Addr14"].ToString();
                        City4 = oReader["City1"].ToString();
                        County4 = oReader["County1"].ToString();
                        Country4 = oReader["Country1"].ToString();
                        PostCode4 = oReader["PostCode1"].ToString();
                    }
                    else if (intPosition == 5)
                    {
                        Addr51 = oReader["Addr11"].ToString();
                        Addr52 = oReader["Addr12"].ToString();
                        Addr53 = oReader["Addr13"].ToString();
                        Addr54 = oReader["Addr14"].ToString();
                        City5 = oReader["City1"].ToString();
                        County5 = oReader["County1"].ToString();
                        Country5 = oReader["Country1"].ToString();
                        PostCode5 = oReader["PostCode1"].ToString();
                    }
                    else if (intPosition == 6)
                    {
                        Addr61 = oReader["Addr11"].ToString();
                        Addr62 = oReader["Addr12"].ToString();
                        Addr63 = oReader["Addr13"].ToString();
                        Addr64 = oReader["Addr14"].ToString();
                        City6 = oReader["City1"].ToString();
                        County6 = oReader["County1"].ToString();
                        Country6 = oReader["Country1"].ToString();
                        PostCode6 = oReader["PostCode1"].ToString();
                    }
                    // The reader, connection and command are released after any slot is filled,
                    // including when the position matched no slot.
                    oReader.Close();
                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                    return true;
                }
                else
                {
                    //no record found
                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                    // No matching address returns false and leaves every slot unchanged.
                    return false;
                }
            }
            catch (SqlException oExc)
            {
                //problem
                ErrorMsg = oExc.Message.ToString();
                // On a SqlException the message goes to ErrorMsg, the shared connection is closed,
                // and false is returned, the same result as a missing address.
                sqlComm.Connection.Close();
                sqlComm.Dispose();
                return false;
            }
        }
    }
}
