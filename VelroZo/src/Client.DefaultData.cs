/*
 * Loads the defaults a new client starts with, and the flags saying which client fields must be
 * filled in, from the ClientMandatory table into members of the partial Client class.
 * FetchClientDefaultData reads default IDs, amounts, dates, six address blocks and contact
 * details, and uses left joins to pull display names from lookup tables. FetchClientMandatoryData
 * reads one text flag per field from the same table. Both methods reuse the class's shared strSQL,
 * sqlConn, sqlComm and oReader fields. Each resets its members through an Init method, closes any
 * open connection, runs its query, copies only the first row and closes the connection again. A
 * SqlException is stored in ErrorMsg and reported by returning false.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class Client
    {
        /// <summary>
        /// Fills the default-value members from the first ClientMandatory row. Returns true when a
        /// row was read. Returns false when there is no row or a SqlException occurs. Nulls are
        /// handled per column: most ID, number and date members are skipped when null, while text
        /// members are overwritten with an empty string.
        /// </summary>
        public bool FetchClientDefaultData()
        {
            // Runs before the query so that every member this method skips on a null column keeps
            // the value InitDatabaseFields gives it, rather than a value left by an earlier call.
            InitDatabaseFields();
            // The query has no WHERE clause, and only the first row the server returns is read.
            // Left joins keep that row even when an ID is null or matches no lookup row; the
            // joined name columns then come back as DBNull. BIC and IBAN come from the parent
            // Client row joined through ParentID, not from ClientMandatory.
            strSQL = "SELECT C.ParentID,C.CampaignID,C.ClientSourceID,C.RefByID,C.OrgPartnerID,C.TakeOnDate,C.BusinessTypeID," +
                "C.NominalID,C.VATID,C.CurrencyID,C.CreditTermsID,C.SettlementDays,C.SettlementDisc,C.WIPDiscID,C.FeesLimit,C.FeesBudget," +
                "C.FeesBudgetDt,C.FeesProv,C.FeesProvDt,C.GroupWIPLimit,C.WIPLimit,C.WIPBudget,C.WIPBudgetDt,C.WIPProv,C.WIPProvDt,C.OfficeID," +
                "C.PartnerID,C.DeptID,C.ManagerID,C.LeadStaffID, CP.BIC, CP.IBAN, C.Addr11,C.Addr12,C.Addr13,C.Addr14,C.City1,C.County1,C.Country1,C.PostCode1,"+
                "C.Addr21,C.Addr22,C.Addr23,C.Addr24,C.City2,C.County2,C.Country2,C.PostCode2,C.Addr31,C.Addr32,C.Addr33,C.Addr34,C.City3,C.County3,C.Country3,C.PostCode3," +
                "C.Addr41,C.Addr42,C.Addr43,C.Addr44,C.City4,C.County4,C.Country4,C.PostCode4,C.Addr51,C.Addr52,C.Addr53,C.Addr54,C.City5,C.County5,C.Country5,C.PostCode5," +
                "C.Addr61,C.Addr62,C.Addr63,C.Addr64,C.City6,C.County6,C.Country6,C.PostCode6,C.Phone,C.Mobile,C.Fax,C.Email,C.Web, PN.Name as ParentName, CA.CampName as CampaignName, " +
                "CS.Description as ClientSource,ET.Description as EntityTypeDesc, C.EntityTypeID, OP.Name as OrgPartnerName, BT.Description as BusinessType, " +
                "NA.Code as NominalCode, VR.Code VatCode, VR.Rate VatRate, CR.Description as Currency, CT.Description as CreditTerms, WD.Discount as WIPDisc, " +
                "O.Description as OfficeDesc, SP.Name as PartnerName, D.Description as DeptDesc, SM.Name as ManagerName, SL.Name as LeadStaffName, C.YearEnd,C.ARDate, C.DefClientType " +
                "FROM ClientMandatory C " +
                "Left Join Client CP on C.ParentID = CP.ID " +
                "Left Join Name PN on CP.NameID = PN.ID " +
                "Left Join Campaign CA on C.CampaignID = CA.ID " +
                "Left Join EntityType ET on C.EntityTypeID = ET.ID " +
                "Left Join ClientSource CS on C.ClientSourceID = CS.ID " +
                "Left join STAFF OP on C.OrgPartnerID = OP.ID " +
                "Left Join BusinessType BT on C.BusinessTypeID = BT.ID " +
                "Left Join NominalAnalysis NA on C.NominalID = NA.ID " +
                "Left Join VATRate VR on C.VATID = VR.ID " +
                "Left Join Currency CR on C.CurrencyID = CR.ID " +
                "Left Join CreditTerms CT on C.CreditTermsID = CT.ID " +
                "Left Join WIPDiscount WD on C.WIPDiscID = WD.ID " +
                "Left Join Office O on C.OfficeID = O.ID " +
                "Left Join Staff SP on C.PartnerID = SP.ID " +
                "Left Join Department D on C.DeptID = D.ID " +
                "Left Join Staff SM on C.ManagerID = SM.ID " +
                "Left Join Staff SL on C.LeadStaffID = SL.ID";

            try
            {
                // sqlComm is a class field shared with FetchClientMandatoryData, so each call
                // replaces the command built by the previous one.
                sqlComm = new SqlCommand(this.strSQL, this.sqlConn);
                // sqlConn is shared across calls and may still be open. Closing it first means the
                // Open below starts from a closed state.
                if (sqlComm.Connection.State != ConnectionState.Closed)
                {
                    sqlComm.Connection.Close();
                }
                // From here until the return paths, the connection stays open. Each exit path
                // below closes it itself.
                sqlComm.Connection.Open();
                // The reader is also kept in a shared field, oReader, and is not wrapped in a
                // using block. It is closed by hand on the success path.
                oReader = sqlComm.ExecuteReader();

                // Read advances to the first row only. If the table is empty, control goes to the
                // else branch, and every member keeps what InitDatabaseFields set.
                if (oReader.Read())
                {
                    // update member variables with data from DB
                    if (oReader["ParentID"].ToString().Length > 0)
                    { this.ParentID = System.Int32.Parse(oReader["ParentID"].ToString()); }
                    // Same pattern as ParentID above. DBNull.ToString() returns an empty string,
                    // so the length test skips null columns and the member keeps its initialized
                    // value. For example, a null CampaignID leaves CampaignID untouched, while
                    // "12" sets it to 12. Text that Int32.Parse cannot read throws
                    // FormatException. That exception is not a SqlException, so the handler below
                    // does not catch it and it reaches the caller.
                    if (oReader["CampaignID"].ToString().Length > 0)
                    { this.CampaignID = System.Int32.Parse(oReader["CampaignID"].ToString()); }
                    if (oReader["ClientSourceID"].ToString().Length > 0)
                    { this.ClientSourceID = System.Int32.Parse(oReader["ClientSourceID"].ToString()); }
                    if (oReader["RefByID"].ToString().Length > 0)
                    { this.RefByID = System.Int32.Parse(oReader["RefByID"].ToString()); }
                    if (oReader["OrgPartnerID"].ToString().Length > 0)
                    { this.OrgPartnerID = System.Int32.Parse(oReader["OrgPartnerID"].ToString()); }
                    // Name columns from left joins are assigned without a length test. A null
                    // name, such as when OrgPartnerID has no matching Staff row, becomes an empty
                    // string, overwriting any earlier value.
                    this.OrgPartnerName = oReader["OrgPartnerName"].ToString();
                    // The date is converted to text and parsed back with Convert.ToDateTime. Both
                    // steps use the current culture, so the round trip gives back the same date
                    // and time.
                    if (oReader["TakeOnDate"].ToString().Length > 0)
                    { this.TakeOnDate = Convert.ToDateTime(oReader["TakeOnDate"].ToString()); }
                    if (oReader["BusinessTypeID"].ToString().Length > 0)
                    { this.BusinessTypeID = System.Int32.Parse(oReader["BusinessTypeID"].ToString()); }
                    if (oReader["NominalID"].ToString().Length > 0)
                    { this.NominalID = System.Int32.Parse(oReader["NominalID"].ToString()); }
                    if (oReader["VATID"].ToString().Length > 0)
                    { this.VATID = System.Int32.Parse(oReader["VATID"].ToString()); }
                    // The query aliases this column as VatCode, while the code asks for VATCode.
                    // SqlDataReader's name lookup falls back to a case-insensitive match, so both
                    // names find the same column.
                    this.VATCode = oReader["VATCode"].ToString();
                    // The rate is converted to text and back to double, so a null rate leaves
                    // VATRate at its initialized value rather than zero.
                    if (oReader["VATRate"].ToString().Length > 0)
                    { this.VATRate = Convert.ToDouble(oReader["VATRate"].ToString()); }
                    if (oReader["CurrencyID"].ToString().Length > 0)
                    { this.CurrencyID = System.Int32.Parse(oReader["CurrencyID"].ToString()); }
                    if (oReader["CreditTermsID"].ToString().Length > 0)
                    { this.CreditTermsID = System.Int32.Parse(oReader["CreditTermsID"].ToString()); }
                    // SettlementDays is parsed as an integer and SettlementDisc as a double. Each
                    // is skipped independently when null.
                    if (oReader["SettlementDays"].ToString().Length > 0)
                    { this.SettlementDays = System.Int32.Parse(oReader["SettlementDays"].ToString()); }
                    if (oReader["SettlementDisc"].ToString().Length > 0)
                    { this.SettlementDisc = Convert.ToDouble(oReader["SettlementDisc"].ToString()); }
                    if (oReader["WIPDiscID"].ToString().Length > 0)
                    { this.WIPDiscID = System.Int32.Parse(oReader["WIPDiscID"].ToString()); }
                    // The fees and WIP amounts follow: limit, budget with its date, and provision
                    // with its date. Each amount and each date is tested and parsed on its own, so
                    // one null column does not stop the others from loading.
                    if (oReader["FeesLimit"].ToString().Length > 0)
                    { this.FeesLimit = Convert.ToDouble(oReader["FeesLimit"].ToString()); }
                    if (oReader["FeesBudget"].ToString().Length > 0)
                    { this.FeesBudget = Convert.ToDouble(oReader["FeesBudget"].ToString()); }
                    if (oReader["FeesBudgetDt"].ToString().Length > 0)
                    { this.FeesBudgetDt = Convert.ToDateTime(oReader["FeesBudgetDt"].ToString()); }
                    if (oReader["FeesProv"].ToString().Length > 0)
                    { this.FeesProv = Convert.ToDouble(oReader["FeesProv"].ToString()); }
                    if (oReader["FeesProvDt"].ToString().Length > 0)
                    { this.FeesProvDt = Convert.ToDateTime(oReader["FeesProvDt"].ToString()); }
                    // GroupWIPLimit and WIPLimit are read as separate doubles. Neither is derived
                    // from the other here.
                    if (oReader["GroupWIPLimit"].ToString().Length > 0)
                    { this.GroupWIPLimit = Convert.ToDouble(oReader["GroupWIPLimit"].ToString()); }
                    if (oReader["WIPLimit"].ToString().Length > 0)
                    { this.WIPLimit = Convert.ToDouble(oReader["WIPLimit"].ToString()); }
                    if (oReader["WIPBudget"].ToString().Length > 0)
                    { this.WIPBudget = Convert.ToDouble(oReader["WIPBudget"].ToString()); }
                    if (oReader["WIPBudgetDt"].ToString().Length > 0)
                    { this.WIPBudgetDt = Convert.ToDateTime(oReader["WIPBudgetDt"].ToString()); }
                    if (oReader["WIPProv"].ToString().Length > 0)
                    { this.WIPProv = Convert.ToDouble(oReader["WIPProv"].ToString()); }
                    if (oReader["WIPProvDt"].ToString().Length > 0)
                    { this.WIPProvDt = Convert.ToDateTime(oReader["WIPProvDt"].ToString()); }
                    // Each of the office, partner, department, manager and lead staff IDs is
                    // followed by its joined name. The ID is skipped when null, but the name is
                    // always overwritten, so a missing lookup gives an empty name beside the
                    // initialized ID.
                    if (oReader["OfficeID"].ToString().Length > 0)
                    { this.OfficeID = System.Int32.Parse(oReader["OfficeID"].ToString()); }
                    this.OfficeDesc = oReader["OfficeDesc"].ToString();
                    if (oReader["PartnerID"].ToString().Length > 0)
                    { this.PartnerID = System.Int32.Parse(oReader["PartnerID"].ToString()); }
                    this.PartnerName = oReader["PartnerName"].ToString();
                    if (oReader["DeptID"].ToString().Length > 0)
                    { this.DeptID = System.Int32.Parse(oReader["DeptID"].ToString()); }
                    this.DeptDesc = oReader["DeptDesc"].ToString();
                    if (oReader["ManagerID"].ToString().Length > 0)
                    { this.ManagerID = System.Int32.Parse(oReader["ManagerID"].ToString()); }
                    this.ManagerName = oReader["ManagerName"].ToString();
                    if (oReader["LeadStaffID"].ToString().Length > 0)
                    { this.LeadStaffID = System.Int32.Parse(oReader["LeadStaffID"].ToString()); }
                    this.LeadStaffName = oReader["LeadStaffName"].ToString();

                    #region
                    // These three members are reset here on every successful read. A null
                    // EntityTypeID, EntityTypeDesc or DefClientType therefore leaves 0 or an empty
                    // string, not an earlier value.
                    intEntityTypeID = 0;
                    strEntityTypeDesc = "";
                    strClientType = "";
                    // This block tests for DBNull directly instead of testing the string length.
                    // For these columns the outcome is the same.
                    if (oReader["EntityTypeID"] != DBNull.Value)
                    {
                        // If the value is not an integer, the parse error is swallowed and
                        // intEntityTypeID stays 0. Unlike the ID parses above, a bad value here
                        // does not abort the load.
                        try
                        {
                            intEntityTypeID = int.Parse(oReader["EntityTypeID"].ToString());
                        }
                        catch
                        {
                        }
                    }
                    // Descriptions and the client type are trimmed. Fixed-width padding is
                    // removed, unlike the untrimmed address and name members.
                    if (oReader["EntityTypeDesc"] != DBNull.Value)
                    {
                        strEntityTypeDesc = oReader["EntityTypeDesc"].ToString().Trim();
                    }
                    if (oReader["DefClientType"] != DBNull.Value)
                    {
                        strClientType = oReader["DefClientType"].ToString().Trim();
                    }
                    // strBICNo and strIBANNo are not cleared in this block. A null BIC or IBAN
                    // from the parent Client row leaves whatever value they held before this
                    // point.
                    if (oReader["BIC"] != DBNull.Value)
                    {
                        strBICNo = oReader["BIC"].ToString().Trim();
                    }
                    if (oReader["IBAN"] != DBNull.Value)
                    {
                        strIBANNo = oReader["IBAN"].ToString().Trim();
                    }
                    #endregion

                    // First of six address blocks. Each has four address lines plus City, County,
                    // Country and PostCode, with the block number as the digit after Addr or at
                    // the end of the name. Every field is assigned unconditionally, so a null
                    // column becomes an empty string.
                    this.Addr11 = oReader["Addr11"].ToString();
                    this.Addr12 = oReader["Addr12"].ToString();
                    this.Addr13 = oReader["Addr13"].ToString();
                    this.Addr14 = oReader["Addr14"].ToString();
                    this.City1 = oReader["City1"].ToString();
                    this.County1 = oReader["County1"].ToString();
                    this.Country1 = oReader["Country1"].ToString();
                    this.PostCode1 = oReader["PostCode1"].ToString();

                    // Address block 2 uses the same assignment rules as block 1.
                    this.Addr21 = oReader["Addr21"].ToString();
                    this.Addr22 = oReader["Addr22"].ToString();
                    this.Addr23 = oReader["Addr23"].ToString();
                    this.Addr24 = oReader["Addr24"].ToString();
                    this.City2 = oReader["City2"].ToString();
                    this.County2 = oReader["County2"].ToString();
                    this.Country2 = oReader["Country2"].ToString();
                    this.PostCode2 = oReader["PostCode2"].ToString();

                    // Address block 3 uses the same assignment rules.
                    this.Addr31 = oReader["Addr31"].ToString();
                    this.Addr32 = oReader["Addr32"].ToString();
                    this.Addr33 = oReader["Addr33"].ToString();
                    this.Addr34 = oReader["Addr34"].ToString();
                    this.City3 = oReader["City3"].ToString();
                    this.County3 = oReader["County3"].ToString();
                    this.Country3 = oReader["Country3"].ToString();
                    this.PostCode3 = oReader["PostCode3"].ToString();

                    // Address block 4 uses the same assignment rules.
                    this.Addr41 = oReader["Addr41"].ToString();
                    this.Addr42 = oReader["Addr42"].ToString();
                    this.Addr43 = oReader["Addr43"].ToString();
                    this.Addr44 = oReader["Addr44"].ToString();
                    this.City4 = oReader["City4"].ToString();
                    this.County4 = oReader["County4"].ToString();
                    this.Country4 = oReader["Country4"].ToString();
                    this.PostCode4 = oReader["PostCode4"].ToString();

                    // Address block 5 uses the same assignment rules.
                    this.Addr51 = oReader["Addr51"].ToString();
                    this.Addr52 = oReader["Addr52"].ToString();
                    this.Addr53 = oReader["Addr53"].ToString();
                    this.Addr54 = oReader["Addr54"].ToString();
                    this.City5 = oReader["City5"].ToString();
                    this.County5 = oReader["County5"].ToString();
                    this.Country5 = oReader["Country5"].ToString();
                    this.PostCode5 = oReader["PostCode5"].ToString();

                    // Address block 6 uses the same assignment rules.
                    this.Addr61 = oReader["Addr61"].ToString();
                    this.Addr62 = oReader["Addr62"].ToString();
                    this.Addr63 = oReader["Addr63"].ToString();
                    this.Addr64 = oReader["Addr64"].ToString();
                    this.City6 = oReader["City6"].ToString();
                    this.County6 = oReader["County6"].ToString();
                    this.Country6 = oReader["Country6"].ToString();
                    this.PostCode6 = oReader["PostCode6"].ToString();

                    // The column names Phone, Mobile and Email map to members ending in 1. Fax and
                    // Web keep their column names.
                    this.Phone1 = oReader["Phone"].ToString();
                    this.Mobile1 = oReader["Mobile"].ToString();
                    this.Fax = oReader["Fax"].ToString();
                    // The query selects C.Email, while the code asks for "EMail". The
                    // case-insensitive fallback in SqlDataReader resolves it to the same column.
                    this.Email1 = oReader["EMail"].ToString();
                    this.Web = oReader["Web"].ToString();

                    // GetYearEndDate receives the raw column text, which is an empty string when
                    // YearEnd is null. Any exception it throws is discarded, and YearEnd keeps its
                    // earlier value.
                    try
                    { this.YearEnd = this.GetYearEndDate(oReader["YearEnd"].ToString()); }
                    catch { }
                    // ARDate goes through the same GetYearEndDate conversion as YearEnd, with
                    // errors swallowed the same way.
                    try
                    { this.ARDate = this.GetYearEndDate(oReader["ARDate"].ToString()); }
                    catch { }

                    // The reader is closed before the connection. The command is then disposed,
                    // leaving sqlConn closed for the next caller.
                    oReader.Close();
                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                    return true;
                }
                else
                {
                    // No row was found. The connection is closed and false is returned, so callers
                    // can tell an empty table apart from a successful load.
                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                    return false;
                }
            }
            catch (SqlException e)
            {   // Error occured
                // Only SqlException is caught. Its message is kept in ErrorMsg for the caller to
                // read after the false return. Members already copied before the error keep their
                // new values.
                this.ErrorMsg = e.Message.ToString();
                // close datareader and connection
                sqlComm.Connection.Close();
                // Disposing the command does not dispose the shared sqlConn. The connection is
                // closed on the line above and can be opened again by the next call.
                sqlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Fills the per-field mandatory flags from the first ClientMandatory row, along with
        /// ClientContactPositionID. Returns true on success or when the table has no row. Returns
        /// false only after a SqlException.
        /// </summary>
        public bool FetchClientMandatoryData()
        {
            // Resets the flag members first. Any flag whose column is null then keeps the value
            // InitMandatoryVariables sets.
            InitMandatoryVariables();
            // The query has no joins and no WHERE clause. Like FetchClientDefaultData, it reads
            // only the first row the server returns from ClientMandatory.
            strSQL = "SELECT C.ParentIDMandatory,C.CampaignIDMandatory,C.ClientSourceIDMandatory,C.RefByIDMandatory,C.OrgPartnerIDMandatory," +
                "C.TakeOnDateMandatory,C.BusinessTypeIDMandatory,C.NominalIDMandatory,C.VATIDMandatory,C.CurrencyIDMandatory,C.CreditTermsIDMandatory," +
                "C.SettlementDaysMandatory,C.SettlementDiscMandatory,C.WIPDiscIDMandatory,C.FeesLimitMandatory,C.FeesBudgetMandatory," +
                "C.FeesBudgetDtMandatory,C.FeesProvMandatory,C.FeesProvDtMandatory,C.GroupWIPLimitMandatory,C.WIPLimitMandatory," +
                "C.WIPBudgetMandatory,C.WIPBudgetDtMandatory, C.WIPProvMandatory,C.WIPProvDtMandatory,C.OfficeIDMandatory,C.PartnerIDMandatory," +
                "C.DeptIDMandatory,C.ManagerIDMandatory,C.LeadStaffIDMandatory,C.Addr11Mandatory,C.Addr12Mandatory,C.Addr13Mandatory,C.Addr14Mandatory,"+
                "C.City1Mandatory,C.County1Mandatory,C.Country1Mandatory,C.PostCode1Mandatory,C.Addr21Mandatory,C.Addr22Mandatory,C.Addr23Mandatory,C.Addr24Mandatory,"+
                "C.City2Mandatory,C.County2Mandatory,C.Country2Mandatory,C.PostCode2Mandatory,C.Addr31Mandatory,C.Addr32Mandatory,C.Addr33Mandatory,C.Addr34Mandatory,"+
                "C.City3Mandatory,C.County3Mandatory,C.Country3Mandatory,C.PostCode3Mandatory,C.Addr41Mandatory,C.Addr42Mandatory,C.Addr43Mandatory,C.Addr44Mandatory,"+
                "C.City4Mandatory,C.County4Mandatory,C.Country4Mandatory,C.PostCode4Mandatory,C.Addr51Mandatory,C.Addr52Mandatory,C.Addr53Mandatory,C.Addr54Mandatory,"+
                "C.City5Mandatory,C.County5Mandatory,C.Country5Mandatory,C.PostCode5Mandatory,C.Addr61Mandatory,C.Addr62Mandatory,C.Addr63Mandatory,C.Addr64Mandatory,"+
                "C.City6Mandatory,C.County6Mandatory,C.Country6Mandatory,C.PostCode6Mandatory,C.PhoneMandatory,C.MobileMandatory,C.FaxMandatory,C.EmailMandatory,"+
                "C.WebMandatory,C.YearEndMandatory,C.ARDateMandatory,C.ClientContactPositionMandatory,C.ClientContactPositionID FROM ClientMandatory C";

            try
            {
                // The command, connection and reader are shared with FetchClientDefaultData. These
                // two methods must not run at the same time on one Client instance.
                sqlComm = new SqlCommand(this.strSQL, this.sqlConn);
                // The connection is closed first, for the same reason as in
                // FetchClientDefaultData, so that Open starts from a closed state.
                if (sqlComm.Connection.State != ConnectionState.Closed)
                {
                    sqlComm.Connection.Close();
                }
                sqlComm.Connection.Open();
                oReader = sqlComm.ExecuteReader();

                // If there is no row, the else branch runs and the method still reaches the true
                // return below, with every flag left as initialized.
                if (oReader.Read())
                {
                    // Each flag is copied as the text form of its column value, with no
                    // conversion. A null column is skipped by the length test. Member names drop
                    // the "ID" found in column names, so ParentIDMandatory feeds ParentMandatory.
                    if (oReader["ParentIDMandatory"].ToString().Length > 0)
                    { this.ParentMandatory = oReader["ParentIDMandatory"].ToString(); }
                    if (oReader["CampaignIDMandatory"].ToString().Length > 0)
                    { this.CampaignMandatory = oReader["CampaignIDMandatory"].ToString(); }
                    if (oReader["ClientSourceIDMandatory"].ToString().Length > 0)
                    { this.ClientSourceMandatory = oReader["ClientSourceIDMandatory"].ToString(); }
                    if (oReader["RefByIDMandatory"].ToString().Length > 0)
                    { this.RefByMandatory = oReader["RefByIDMandatory"].ToString(); }
                    if (oReader["OrgPartnerIDMandatory"].ToString().Length > 0)
                    { this.OrgPartnerMandatory = oReader["OrgPartnerIDMandatory"].ToString(); }
                    // Flags for columns without "ID" in their names go to members with the same
                    // name as the column.
                    if (oReader["TakeOnDateMandatory"].ToString().Length > 0)
                    { this.TakeOnDateMandatory = oReader["TakeOnDateMandatory"].ToString(); }
                    if (oReader["BusinessTypeIDMandatory"].ToString().Length > 0)
                    { this.BusinessTypeMandatory = oReader["BusinessTypeIDMandatory"].ToString(); }
                    if (oReader["NominalIDMandatory"].ToString().Length > 0)
                    { this.NominalMandatory = oReader["NominalIDMandatory"].ToString(); }
                    if (oReader["VATIDMandatory"].ToString().Length > 0)
                    { this.VATMandatory = oReader["VATIDMandatory"].ToString(); }
                    if (oReader["CurrencyIDMandatory"].ToString().Length > 0)
                    { this.CurrencyMandatory = oReader["CurrencyIDMandatory"].ToString(); }
                    if (oReader["CreditTermsIDMandatory"].ToString().Length > 0)
                    { this.CreditTermsMandatory = oReader["CreditTermsIDMandatory"].ToString(); }
                    if (oReader["SettlementDaysMandatory"].ToString().Length > 0)
                    { this.SettlementDaysMandatory = oReader["SettlementDaysMandatory"].ToString(); }
                    if (oReader["SettlementDiscMandatory"].ToString().Length > 0)
                    { this.SettlementDiscMandatory = oReader["SettlementDiscMandatory"].ToString(); }
                    if (oReader["WIPDiscIDMandatory"].ToString().Length > 0)
                    { this.WIPDiscMandatory = oReader["WIPDiscIDMandatory"].ToString(); }
                    if (oReader["FeesLimitMandatory"].ToString().Length > 0)
                    { this.FeesLimitMandatory = oReader["FeesLimitMandatory"].ToString(); }
                    if (oReader["FeesBudgetMandatory"].ToString().Length > 0)
                    { this.FeesBudgetMandatory = oReader["FeesBudgetMandatory"].ToString(); }
                    if (oReader["FeesBudgetDtMandatory"].ToString().Length > 0)
                    { this.FeesBudgetDtMandatory = oReader["FeesBudgetDtMandatory"].ToString(); }
                    if (oReader["FeesProvMandatory"].ToString().Length > 0)
                    { this.FeesProvMandatory = oReader["FeesProvMandatory"].ToString(); }
                    if (oReader["FeesProvDtMandatory"].ToString().Length > 0)
                    { this.FeesProvDtMandatory = oReader["FeesProvDtMandatory"].ToString(); }
                    if (oReader["GroupWIPLimitMandatory"].ToString().Length > 0)
                    { this.GroupWIPLimitMandatory = oReader["GroupWIPLimitMandatory"].ToString(); }
                    if (oReader["WIPLimitMandatory"].ToString().Length > 0)
                    { this.WIPLimitMandatory = oReader["WIPLimitMandatory"].ToString(); }
                    if (oReader["WIPBudgetMandatory"].ToString().Length > 0)
                    { this.WIPBudgetMandatory = oReader["WIPBudgetMandatory"].ToString(); }
                    if (oReader["WIPBudgetDtMandatory"].ToString().Length > 0)
                    { this.WIPBudgetDtMandatory = oReader["WIPBudgetDtMandatory"].ToString(); }
                    if (oReader["WIPProvMandatory"].ToString().Length > 0)
                    { this.WIPProvMandatory = oReader["WIPProvMandatory"].ToString(); }
                    if (oReader["WIPProvDtMandatory"].ToString().Length > 0)
                    { this.WIPProvDtMandatory = oReader["WIPProvDtMandatory"].ToString(); }
                    if (oReader["OfficeIDMandatory"].ToString().Length > 0)
                    { this.OfficeMandatory = oReader["OfficeIDMandatory"].ToString(); }
                    if (oReader["PartnerIDMandatory"].ToString().Length > 0)
                    { this.PartnerMandatory = oReader["PartnerIDMandatory"].ToString(); }
                    if (oReader["DeptIDMandatory"].ToString().Length > 0)
                    { this.DeptMandatory = oReader["DeptIDMandatory"].ToString(); }
                    if (oReader["ManagerIDMandatory"].ToString().Length > 0)
                    { this.ManagerMandatory = oReader["ManagerIDMandatory"].ToString(); }
                    if (oReader["LeadStaffIDMandatory"].ToString().Length > 0)
                    { this.LeadStaffMandatory = oReader["LeadStaffIDMandatory"].ToString(); }
                    // The address flags follow the same six-block layout as the address members in
                    // FetchClientDefaultData. Each line, city, county, country and postcode has
                    // its own flag.
                    if (oReader["Addr11Mandatory"].ToString().Length > 0)
                    { this.Addr11Mandatory = oReader["Addr11Mandatory"].ToString(); }
                    if (oReader["Addr12Mandatory"].ToString().Length > 0)
                    { this.Addr12Mandatory = oReader["Addr12Mandatory"].ToString(); }
                    if (oReader["Addr13Mandatory"].ToString().Length > 0)
                    { this.Addr13Mandatory = oReader["Addr13Mandatory"].ToString(); }
                    if (oReader["Addr14Mandatory"].ToString().Length > 0)
                    { this.Addr14Mandatory = oReader["Addr14Mandatory"].ToString(); }
                    if (oReader["City1Mandatory"].ToString().Length > 0)
                    { this.City1Mandatory = oReader["City1Mandatory"].ToString(); }
                    if (oReader["County1Mandatory"].ToString().Length > 0)
                    { this.County1Mandatory = oReader["County1Mandatory"].ToString(); }
                    if (oReader["Country1Mandatory"].ToString().Length > 0)
                    { this.Country1Mandatory = oReader["Country1Mandatory"].ToString(); }
                    if (oReader["PostCode1Mandatory"].ToString().Length > 0)
                    { this.PostCode1Mandatory = oReader["PostCode1Mandatory"].ToString(); }
                    if (oReader["Addr21Mandatory"].ToString().Length > 0)
                    { this.Addr21Mandatory = oReader["Addr21Mandatory"].ToString(); }
                    if (oReader["Addr22Mandatory"].ToString().Length > 0)
                    { this.Addr22Mandatory = oReader["Addr22Mandatory"].ToString(); }
                    if (oReader["Addr23Mandatory"].ToString().Length > 0)
                    { this.Addr23Mandatory = oReader["Addr23Mandatory"].ToString(); }
                    if (oReader["Addr24Mandatory"].ToString().Length > 0)
                    { this.Addr24Mandatory = oReader["Addr24Mandatory"].ToString(); }
                    if (oReader["City2Mandatory"].ToString().Length > 0)
                    { this.City2Mandatory = oReader["City2Mandatory"].ToString(); }
                    if (oReader["County2Mandatory"].ToString().Length > 0)
                    { this.County2Mandatory = oReader["County2Mandatory"].ToString(); }
                    if (oReader["Country2Mandatory"].ToString().Length > 0)
                    { this.Country2Mandatory = oReader["Country2Mandatory"].ToString(); }
                    if (oReader["PostCode2Mandatory"].ToString().Length > 0)
                    { this.PostCode2Mandatory = oReader["PostCode2Mandatory"].ToString(); }
                    if (oReader["Addr31Mandatory"].ToString().Length > 0)
                    { this.Addr31Mandatory = oReader["Addr31Mandatory"].ToString(); }
                    if (oReader["Addr32Mandatory"].ToString().Length > 0)
                    { this.Addr32Mandatory = oReader["Addr32Mandatory"].ToString(); }
                    if (oReader["Addr33Mandatory"].ToString().Length > 0)
                    { this.Addr33Mandatory = oReader["Addr33Mandatory"].ToString(); }
                    if (oReader["Addr34Mandatory"].ToString().Length > 0)
                    { this.Addr34Mandatory = oReader["Addr34Mandatory"].ToString(); }
                    if (oReader["City3Mandatory"].ToString().Length > 0)
                    { this.City3Mandatory = oReader["City3Mandatory"].ToString(); }
                    if (oReader["County3Mandatory"].ToString().Length > 0)
                    { this.County3Mandatory = oReader["County3Mandatory"].ToString(); }
                    if (oReader["Country3Mandatory"].ToString().Length > 0)
                    { this.Country3Mandatory = oReader["Country3Mandatory"].ToString(); }
                    if (oReader["PostCode3Mandatory"].ToString().Length > 0)
                    { this.PostCode3Mandatory = oReader["PostCode3Mandatory"].ToString(); }
                    if (oReader["Addr41Mandatory"].ToString().Length > 0)
                    { this.Addr41Mandatory = oReader["Addr41Mandatory"].ToString(); }
                    if (oReader["Addr42Mandatory"].ToString().Length > 0)
                    { this.Addr42Mandatory = oReader["Addr42Mandatory"].ToString(); }
                    if (oReader["Addr43Mandatory"].ToString().Length > 0)
                    { this.Addr43Mandatory = oReader["Addr43Mandatory"].ToString(); }
                    if (oReader["Addr44Mandatory"].ToString().Length > 0)
                    { this.Addr44Mandatory = oReader["Addr44Mandatory"].ToString(); }
                    if (oReader["City4Mandatory"].ToString().Length > 0)
                    { this.City4Mandatory = oReader["City4Mandatory"].ToString(); }
                    if (oReader["County4Mandatory"].ToString().Length > 0)
                    { this.County4Mandatory = oReader["County4Mandatory"].ToString(); }
                    if (oReader["Country4Mandatory"].ToString().Length > 0)
                    { this.Country4Mandatory = oReader["Country4Mandatory"].ToString(); }
                    if (oReader["PostCode4Mandatory"].ToString().Length > 0)
                    { this.PostCode4Mandatory = oReader["PostCode4Mandatory"].ToString(); }
                    if (oReader["Addr51Mandatory"].ToString().Length > 0)
                    { this.Addr51Mandatory = oReader["Addr51Mandatory"].ToString(); }
                    if (oReader["Addr52Mandatory"].ToString().Length > 0)
                    { this.Addr52Mandatory = oReader["Addr52Mandatory"].ToString(); }
                    if (oReader["Addr53Mandatory"].ToString().Length > 0)
                    { this.Addr53Mandatory = oReader["Addr53Mandatory"].ToString(); }
                    if (oReader["Addr54Mandatory"].ToString().Length > 0)
                    { this.Addr54Mandatory = oReader["Addr54Mandatory"].ToString(); }
                    if (oReader["City5Mandatory"].ToString().Length > 0)
                    { this.City5Mandatory = oReader["City5Mandatory"].ToString(); }
                    if (oReader["County5Mandatory"].ToString().Length > 0)
                    { this.County5Mandatory = oReader["County5Mandatory"].ToString(); }
                    if (oReader["Country5Mandatory"].ToString().Length > 0)
                    { this.Country5Mandatory = oReader["Country5Mandatory"].ToString(); }
                    if (oReader["PostCode5Mandatory"].ToString().Length > 0)
                    { this.PostCode5Mandatory = oReader["PostCode5Mandatory"].ToString(); }
                    if (oReader["Addr61Mandatory"].ToString().Length > 0)
                    { this.Addr61Mandatory = oReader["Addr61Mandatory"].ToString(); }
                    if (oReader["Addr62Mandatory"].ToString().Length > 0)
                    { this.Addr62Mandatory = oReader["Addr62Mandatory"].ToString(); }
                    if (oReader["Addr63Mandatory"].ToString().Length > 0)
                    { this.Addr63Mandatory = oReader["Addr63Mandatory"].ToString(); }
                    if (oReader["Addr64Mandatory"].ToString().Length > 0)
                    { this.Addr64Mandatory = oReader["Addr64Mandatory"].ToString(); }
                    if (oReader["City6Mandatory"].ToString().Length > 0)
                    { this.City6Mandatory = oReader["City6Mandatory"].ToString(); }
                    if (oReader["County6Mandatory"].ToString().Length > 0)
                    { this.County6Mandatory = oReader["County6Mandatory"].ToString(); }
                    if (oReader["Country6Mandatory"].ToString().Length > 0)
                    { this.Country6Mandatory = oReader["Country6Mandatory"].ToString(); }
                    if (oReader["PostCode6Mandatory"].ToString().Length > 0)
                    { this.PostCode6Mandatory = oReader["PostCode6Mandatory"].ToString(); }
                    // Phone, Mobile, Fax, Email and Web flags map one-to-one to members ending in
                    // Mandatory, without the 1 suffix used by the contact members.
                    if (oReader["PhoneMandatory"].ToString().Length > 0)
                    { this.PhoneMandatory = oReader["PhoneMandatory"].ToString(); }
                    if (oReader["MobileMandatory"].ToString().Length > 0)
                    { this.MobileMandatory = oReader["MobileMandatory"].ToString(); }
                    if (oReader["FaxMandatory"].ToString().Length > 0)
                    { this.FaxMandatory = oReader["FaxMandatory"].ToString(); }
                    // The test uses "EmailMandatory" and the read uses "EMailMandatory". The
                    // case-insensitive column lookup makes both refer to C.EmailMandatory.
                    if (oReader["EmailMandatory"].ToString().Length > 0)
                    { this.EmailMandatory = oReader["EMailMandatory"].ToString(); }
                    if (oReader["WebMandatory"].ToString().Length > 0)
                    { this.WebMandatory = oReader["WebMandatory"].ToString(); }
                    if (oReader["YearEndMandatory"].ToString().Length > 0)
                    { this.YearEndMandatory = oReader["YearEndMandatory"].ToString(); }
                    // The ARDateMandatory column feeds a member named AnnualReturnMandatory, not
                    // ARDateMandatory.
                    if (oReader["ARDateMandatory"].ToString().Length > 0)
                    { this.AnnualReturnMandatory = oReader["ARDateMandatory"].ToString(); }
                    // This flag has no counterpart among the default values loaded by
                    // FetchClientDefaultData.
                    if (oReader["ClientContactPositionMandatory"].ToString().Length > 0)
                    { this.ClientContactPositionMandatory = oReader["ClientContactPositionMandatory"].ToString(); }
                    // This is the only integer read in this method. The length test already
                    // excludes DBNull, and a value Convert.ToInt32 cannot read is swallowed,
                    // leaving ClientContactPositionID as it was.
                    if (oReader["ClientContactPositionID"].ToString().Length > 0)
                    {
                        if (oReader["ClientContactPositionID"] != DBNull.Value)
                        {
                            try
                            {
                                this.ClientContactPositionID = System.Convert.ToInt32(oReader["ClientContactPositionID"].ToString());
                            }
                            catch { }
                        }
                        
                    }



                    // Reader, then connection, then command are released, matching the cleanup
                    // order in FetchClientDefaultData.
                    oReader.Close();
                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                }
                else
                {
                    // An empty table closes the connection here, but the method still returns true
                    // below.
                    sqlComm.Connection.Close();
                    sqlComm.Dispose();
                }

                // Reached both after a row was copied and when there was no row, so true only
                // means no SqlException occurred.
                return true;
            }
            catch (SqlException e)
            {   // Error occured
                // The SqlException message is stored for the caller. Flags copied before the error
                // keep their new values, and the rest keep their initialized values.
                this.ErrorMsg = e.Message.ToString();
                // close datareader and connection
                sqlComm.Connection.Close();
                // The connection is closed on the line above and the command disposed here,
                // leaving the shared sqlConn closed so the next call can open it again.
                sqlComm.Dispose();
                return false;
            }
        }
    }
}
