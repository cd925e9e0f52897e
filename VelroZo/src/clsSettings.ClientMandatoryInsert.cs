/*
 * Saves one row of client field settings to the ClientMandatory table. Each client field (IDs,
 * dates, money limits, six address blocks, contact details and year-end data) is stored as a value
 * plus a companion string flag. Most values pass through unchanged; only DateTime arguments are
 * checked and may become NULL. The single method builds a fixed INSERT text and binds every value
 * through a typed SqlParameter. It runs the insert in a transaction on the class's shared
 * Connection, opening that connection only when it is closed and leaving it open afterwards. A
 * SqlException is caught, its text kept in ErrorMsg, the transaction rolled back and false
 * returned; other exceptions pass through to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class clsSettings
    {

        /// <summary>
        /// Inserts the settings row and returns true only once the transaction has committed. Each
        /// field arrives as a value followed by its flag string, except intEntityTypeID and
        /// strDefClientType, which have no flag. Values are matched to parameters by name, not by
        /// argument order, so GroupWIPLimit, passed near the end of the signature, still lands in
        /// its column. Connection must refer to a usable SqlConnection before the call. Only
        /// SqlException is turned into false; any other exception reaches the caller after the
        /// cursor and transaction are cleaned up in finally.
        /// </summary>
        public bool InsertClientMandatory(int intParentID, string strParentIDMandatory,
	int intCampaignID, string strCampaignIDMandatory,
	int intClientSourceID, string strClientSourceIDMandatory, 
	int intRefByID, string strRefByIDMandatory,
	int intOrgPartnerID, string strOrgPartnerIDMandatory,
	DateTime dtTakeOnDate, string strTakeOnDateMandatory,
	int intBusinessTypeID, string strBusinessTypeIDMandatory,
	int intNominalID, string strNominalIDMandatory, 
	int intVATID, string strVATIDMandatory,
	int intCurrencyID, string strCurrencyIDMandatory, 
	int intCreditTermsID, string strCreditTermsIDMandatory,
	int intSettlementDays, string strSettlementDaysMandatory,
	double dblSettlementDisc, string strSettlementDiscMandatory,
	int intWIPDiscID,string strWIPDiscIDMandatory,
	double dblFeesLimit, string strFeesLimitMandatory, 
	double dblFeesBudget, string strFeesBudgetMandatory,
	DateTime dtFeesBudgetDt, string strFeesBudgetDtMandatory, 
	double dblFeesProv, string strFeesProvMandatory,
	DateTime dtFeesProvDt, string strFeesProvDtMandatory, 
	double dblWIPLimit, string strWIPLimitMandatory,
	double dblWIPBudget, string strWIPBudgetMandatory,
	DateTime dtWIPBudgetDt, string strWIPBudgetDtMandatory, 
	double dblWIPProv, string strWIPProvMandatory,
	DateTime dtWIPProvDt, string strWIPProvDtMandatory,
	int intOfficeID, string strOfficeIDMandatory,
	int intPartnerID, string strPartnerIDMandatory,
	int intDeptID, string strDeptIDMandatory,
	int intManagerID, string strManagerIDMandatory,
	int intLeadStaffID, string strLeadStaffIDMandatory,
	string strAddr11, string strAddr11Mandatory, 
	string strAddr12, string strAddr12Mandatory,
	string strAddr13, string strAddr13Mandatory, 
	string strAddr14, string strAddr14Mandatory, 
	string strCity1, string strCity1Mandatory, 
	string strCounty1, string strCounty1Mandatory, 
	string strCountry1, string strCountry1Mandatory,
	string strPostCode1, string strPostCode1Mandatory,
	string strAddr21, string strAddr21Mandatory, 
	string strAddr22, string strAddr22Mandatory,
	string strAddr23, string strAddr23Mandatory, 
	string strAddr24, string strAddr24Mandatory, 
	string strCity2, string strCity2Mandatory, 
	string strCounty2, string strCounty2Mandatory, 
	string strCountry2, string strCountry2Mandatory,
	string strPostCode2, string strPostCode2Mandatory,
	string strAddr31, string strAddr31Mandatory, 
	string strAddr32, string strAddr32Mandatory,
	string strAddr33, string strAddr33Mandatory, 
	string strAddr34, string strAddr34Mandatory, 
	string strCity3, string strCity3Mandatory, 
	string strCounty3, string strCounty3Mandatory, 
	string strCountry3, string strCountry3Mandatory,
	string strPostCode3, string strPostCode3Mandatory,
	string strAddr41, string strAddr41Mandatory, 
	string strAddr42, string strAddr42Mandatory,
	string strAddr43, string strAddr43Mandatory, 
	string strAddr44, string strAddr44Mandatory, 
	string strCity4, string strCity4Mandatory, 
	string strCounty4, string strCounty4Mandatory, 
	string strCountry4, string strCountry4Mandatory,
	string strPostCode4, string strPostCode4Mandatory,
	string strAddr51, string strAddr51Mandatory, 
	string strAddr52, string strAddr52Mandatory,
	string strAddr53, string strAddr53Mandatory, 
	string strAddr54, string strAddr54Mandatory, 
	string strCity5, string strCity5Mandatory, 
	string strCounty5, string strCounty5Mandatory, 
	string strCountry5, string strCountry5Mandatory,
	string strPostCode5, string strPostCode5Mandatory,
	string strAddr61, string strAddr61Mandatory, 
	string strAddr62, string strAddr62Mandatory,
	string strAddr63, string strAddr63Mandatory, 
	string strAddr64, string strAddr64Mandatory, 
	string strCity6, string strCity6Mandatory, 
	string strCounty6, string strCounty6Mandatory, 
	string strCountry6, string strCountry6Mandatory,
	string strPostCode6, string strPostCode6Mandatory,
	string strPhone, string strPhoneMandatory,
	string strMobile, string strMobileMandatory,
	string strFax, string strFaxMandatory, 
	string strEMail, string strEMailMandatory,
	string strWeb, string strWebMandatory,
	double dblGroupWIPLimit, string strGroupWIPLimitMandatory,
	string strYearEnd, string strYearEndMandatory, 
	string strARDate, string strARDateMandatory,
	int intEntityTypeID, string strDefClientType,
	int intClientContactPositionID, string strClientContactPositionMandatory)
        {
            // The finally block resets this to Default, so the wait cursor is cleared whether the
            // insert commits, fails with a SqlException, or throws something else.
            Cursor.Current = Cursors.WaitCursor;

            //For MS SQL
            string strSql = "Insert into ClientMandatory(";
            // The column list and the VALUES list are built as two separate runs of text that SQL
            // Server pairs purely by position: the Nth column receives the Nth placeholder. A
            // column added, removed or moved here needs the same edit at the matching spot in the
            // VALUES part. Otherwise values land in the wrong columns, or the statement fails
            // because the counts differ.
            strSql += "ParentID,ParentIDMandatory,CampaignID,CampaignIDMandatory,";
            strSql += "ClientSourceID,ClientSourceIDMandatory,RefByID,RefByIDMandatory,";
            strSql += "OrgPartnerID,OrgPartnerIDMandatory,TakeOnDate,TakeOnDateMandatory,";
            strSql += "BusinessTypeID,BusinessTypeIDMandatory,NominalID,NominalIDMandatory,";
            strSql += "VATID,VATIDMandatory,CurrencyID,CurrencyIDMandatory,CreditTermsID,";
            strSql += "CreditTermsIDMandatory,SettlementDays,SettlementDaysMandatory,";
            strSql += "SettlementDisc,SettlementDiscMandatory,WIPDiscID,WIPDiscIDMandatory,";
            strSql += "FeesLimit,FeesLimitMandatory,FeesBudget,FeesBudgetMandatory,FeesBudgetDt,";
            strSql += "FeesBudgetDtMandatory,FeesProv,FeesProvMandatory,FeesProvDt,FeesProvDtMandatory,";
            // GroupWIPLimit sits here, ahead of WIPLimit, although its arguments come late in the
            // method signature. The VALUES list mirrors this position with @GroupWIPLimit, and
            // binding is by name, so the signature order has no effect on where it is stored.
            strSql += "GroupWIPLimit,GroupWIPLimitMandatory,WIPLimit,WIPLimitMandatory,WIPBudget,WIPBudgetMandatory,WIPBudgetDt,WIPBudgetDtMandatory,";
            strSql += "WIPProv,WIPProvMandatory,WIPProvDt,WIPProvDtMandatory,OfficeID,OfficeIDMandatory,";
            strSql += "PartnerID,PartnerIDMandatory,DeptID,DeptIDMandatory,ManagerID,ManagerIDMandatory,";
            strSql += "LeadStaffID,LeadStaffIDMandatory,Addr11,Addr11Mandatory,Addr12,Addr12Mandatory,";
            strSql += "Addr13,Addr13Mandatory,Addr14,Addr14Mandatory,";
            // The spaces after some commas, here and in later fragments, make no difference to SQL
            // Server; only the commas separate the column names.
            strSql += "City1,City1Mandatory, County1, County1Mandatory,Country1,Country1Mandatory,PostCode1,PostCode1Mandatory,";
            strSql += "Addr21,Addr21Mandatory,Addr22,Addr22Mandatory,Addr23,Addr23Mandatory,Addr24,Addr24Mandatory,";
            strSql += "City2,City2Mandatory,County2,County2Mandatory,";
            strSql += "Country2,Country2Mandatory,PostCode2,PostCode2Mandatory,Addr31,Addr31Mandatory,";
            strSql += "Addr32,Addr32Mandatory,Addr33,Addr33Mandatory,Addr34,Addr34Mandatory,";
            strSql += "City3,City3Mandatory,County3,County3Mandatory,Country3,Country3Mandatory,";
            // Address blocks 4 to 6 are each written on a single line ending in a comma and space.
            // That trailing comma is needed because the next appended fragment starts directly
            // with a column name.
            strSql += "PostCode3,PostCode3Mandatory,Addr41,Addr41Mandatory,Addr42,Addr42Mandatory,Addr43,Addr43Mandatory,Addr44,Addr44Mandatory,City4,City4Mandatory,County4,County4Mandatory,Country4,Country4Mandatory,PostCode4,PostCode4Mandatory, ";
            strSql += "Addr51,Addr51Mandatory,Addr52,Addr52Mandatory,Addr53,Addr53Mandatory,Addr54,Addr54Mandatory,City5,City5Mandatory,County5,County5Mandatory,Country5,Country5Mandatory,PostCode5,PostCode5Mandatory, ";
            strSql += "Addr61,Addr61Mandatory,Addr62,Addr62Mandatory,Addr63,Addr63Mandatory,Addr64,Addr64Mandatory,City6,City6Mandatory,County6,County6Mandatory,Country6,Country6Mandatory,PostCode6,PostCode6Mandatory, ";
            strSql += "Phone,PhoneMandatory,Mobile,MobileMandatory,Fax,FaxMandatory,";
            strSql += "EMail,EMailMandatory,Web,WebMandatory,";
            // EntityTypeID and DefClientType are the only caller-supplied fields here with no
            // Mandatory partner column.
            strSql += "YearEnd,YearEndMandatory,ARDate,ARDateMandatory,EntityTypeID, DefClientType, ";
            // The four audit columns are not supplied by the caller; they are filled further down
            // with a fixed user number and the current local time. This fragment has no trailing
            // comma because the closing parenthesis follows.
            strSql += "CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,ClientContactPositionID,ClientContactPositionMandatory";
            // Everything after this point is placeholders only. No caller value is ever
            // concatenated into the SQL text, so quotes or other characters in address or contact
            // strings reach the database as data through the parameters.
            strSql += ") Values (";
            // Placeholder names must match the names given to cmd.Parameters below exactly,
            // including the @. A placeholder with no matching parameter makes SQL Server reject
            // the statement with a SqlException, which this method turns into a false return.
            strSql += "@ParentID,@ParentIDMandatory,@CampaignID,@CampaignIDMandatory,";
            strSql += "@ClientSourceID,@ClientSourceIDMandatory,@RefByID,@RefByIDMandatory,";
            strSql += "@OrgPartnerID,@OrgPartnerIDMandatory,@TakeOnDate,@TakeOnDateMandatory,";
            strSql += "@BusinessTypeID,@BusinessTypeIDMandatory,@NominalID,@NominalIDMandatory,";
            strSql += "@VATID,@VATIDMandatory,@CurrencyID,@CurrencyIDMandatory,";
            strSql += "@CreditTermsID,@CreditTermsIDMandatory,@SettlementDays,@SettlementDaysMandatory,";
            strSql += "@SettlementDisc,@SettlementDiscMandatory,@WIPDiscID,@WIPDiscIDMandatory,";
            strSql += "@FeesLimit,@FeesLimitMandatory,@FeesBudget,@FeesBudgetMandatory,";
            strSql += "@FeesBudgetDt,@FeesBudgetDtMandatory,@FeesProv,@FeesProvMandatory,";
            // @GroupWIPLimit appears here in the same relative spot as GroupWIPLimit in the column
            // list, which keeps the positional pairing intact.
            strSql += "@FeesProvDt,@FeesProvDtMandatory,@GroupWIPLimit,@GroupWIPLimitMandatory,@WIPLimit,@WIPLimitMandatory,@WIPBudget,@WIPBudgetMandatory,";
            strSql += "@WIPBudgetDt,@WIPBudgetDtMandatory,@WIPProv,@WIPProvMandatory,@WIPProvDt,@WIPProvDtMandatory,";
            strSql += "@OfficeID,@OfficeIDMandatory,@PartnerID,@PartnerIDMandatory,@DeptID,@DeptIDMandatory,";
            strSql += "@ManagerID,@ManagerIDMandatory,@LeadStaffID,@LeadStaffIDMandatory,@Addr11,@Addr11Mandatory,";
            strSql += "@Addr12,@Addr12Mandatory,@Addr13,@Addr13Mandatory,@Addr14,@Addr14Mandatory,";
            strSql += "@City1,@City1Mandatory, @County1, @County1Mandatory,@Country1,@Country1Mandatory,";
            strSql += "@PostCode1,@PostCode1Mandatory,@Addr21,@Addr21Mandatory,@Addr22,@Addr22Mandatory,";
            strSql += "@Addr23,@Addr23Mandatory,@Addr24,@Addr24Mandatory,";
            strSql += "@City2,@City2Mandatory,@County2,@County2Mandatory,@Country2,@Country2Mandatory,";
            strSql += "@PostCode2,@PostCode2Mandatory,@Addr31,@Addr31Mandatory,@Addr32,@Addr32Mandatory,";
            strSql += "@Addr33,@Addr33Mandatory,@Addr34,@Addr34Mandatory,";
            strSql += "@City3,@City3Mandatory,@County3,@County3Mandatory,@Country3,@Country3Mandatory,";
            strSql += "@PostCode3,@PostCode3Mandatory,@Addr41,@Addr41Mandatory,@Addr42,@Addr42Mandatory,@Addr43,@Addr43Mandatory,@Addr44,@Addr44Mandatory,@City4,@City4Mandatory,@County4,@County4Mandatory,@Country4,@Country4Mandatory,@PostCode4,@PostCode4Mandatory, ";
            strSql += "@Addr51,@Addr51Mandatory,@Addr52,@Addr52Mandatory,@Addr53,@Addr53Mandatory,@Addr54,@Addr54Mandatory,@City5,@City5Mandatory,@County5,@County5Mandatory,@Country5,@Country5Mandatory,@PostCode5,@PostCode5Mandatory, ";
            // Like the column list, each single-line block ends in a comma and space so the
            // contact placeholders that follow continue the same list.
            strSql += "@Addr61,@Addr61Mandatory,@Addr62,@Addr62Mandatory,@Addr63,@Addr63Mandatory,@Addr64,@Addr64Mandatory,@City6,@City6Mandatory,@County6,@County6Mandatory,@Country6,@Country6Mandatory,@PostCode6,@PostCode6Mandatory, ";
            strSql += "@Phone,@PhoneMandatory,@Mobile,@MobileMandatory,";
            strSql += "@Fax,@FaxMandatory,@EMail,@EMailMandatory,@Web,@WebMandatory,";
            strSql += "@YearEnd,@YearEndMandatory,@ARDate,@ARDateMandatory,@EntityTypeID, @DefClientType, ";
            // The audit placeholders follow the same order as their columns: creator, creation
            // time, last changer, last change time.
            strSql += "@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn,@ClientContactPositionID,@ClientContactPositionMandatory";
            // Closes the VALUES list; the finished statement inserts exactly one row each time it
            // runs.
            strSql += ")";

            // Declared before the try so that catch and finally can dispose it. It is created as
            // the first statement in the try, before anything talks to the server, so by the time
            // a SqlException can arise it already refers to a command.
            SqlCommand cmd = null;
            // Stays null until BeginTransaction succeeds. If opening the connection or starting
            // the transaction throws, catch and finally see null and skip Rollback and Dispose.
            SqlTransaction myTrans = null;
            try
            {
                // The command is bound to the class's shared Connection member, so it runs on
                // whatever connection that member holds at call time.
                cmd = new SqlCommand(strSql, Connection);
                // Only the Closed state triggers Open; a connection already opened by an earlier
                // call is reused as it is. Nothing in this method closes it, so once opened here
                // it stays open after the method returns.
                if (Connection.State == ConnectionState.Closed)
                {
                    // Open can itself throw a SqlException, for example when the server cannot be
                    // reached. The catch below handles that case with myTrans still null.
                    Connection.Open();
                }
                // BeginTransaction needs an open connection, which is why it comes after the
                // Closed check. It starts a local transaction that the insert and the commit or
                // rollback below all belong to.
                myTrans = Connection.BeginTransaction();
                // On a connection with a pending local transaction, ADO.NET requires each
                // command's Transaction to be that transaction. Without this line, ExecuteNonQuery
                // throws InvalidOperationException, which the catch below does not handle.
                cmd.Transaction = myTrans;
                // Parameters are declared first with an explicit SqlDbType and given values later
                // by name lookup. Each name added here must be looked up with the identical
                // spelling below; looking up a name that was never added throws an exception that
                // is not a SqlException, so it escapes this method.
                cmd.Parameters.Add(new SqlParameter("@ParentID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ParentIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CampaignID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CampaignIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ClientSourceID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ClientSourceIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@RefByID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@RefByIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@OrgPartnerID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@OrgPartnerIDMandatory", System.Data.SqlDbType.VarChar));
                // Date columns are typed DateTime. Their values are set below with a guard that
                // turns an unset date into NULL.
                cmd.Parameters.Add(new SqlParameter("@TakeOnDate", System.Data.SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@TakeOnDateMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@BusinessTypeID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@BusinessTypeIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@NominalIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@VATIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CurrencyID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CurrencyIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CreditTermsID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CreditTermsIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SettlementDays", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SettlementDaysMandatory", System.Data.SqlDbType.VarChar));
                // Money and discount fields are declared Decimal while the arguments are double.
                // The provider converts each double when the command runs, and no size, precision
                // or scale is set here.
                cmd.Parameters.Add(new SqlParameter("@SettlementDisc", System.Data.SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@SettlementDiscMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPDiscID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@WIPDiscIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesLimit", System.Data.SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@FeesLimitMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesBudget", System.Data.SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@FeesBudgetMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesBudgetDt", System.Data.SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@FeesBudgetDtMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesProv", System.Data.SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@FeesProvMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesProvDt", System.Data.SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@FeesProvDtMandatory", System.Data.SqlDbType.VarChar));
                // Declared in the same order as the SQL text, GroupWIPLimit before WIPLimit,
                // although only the names matter for binding.
                cmd.Parameters.Add(new SqlParameter("@GroupWIPLimit", System.Data.SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@GroupWIPLimitMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPLimit", System.Data.SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@WIPLimitMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPBudget", System.Data.SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@WIPBudgetMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPBudgetDt", System.Data.SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@WIPBudgetDtMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPProv", System.Data.SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@WIPProvMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPProvDt", System.Data.SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@WIPProvDtMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@OfficeID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@OfficeIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PartnerID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@PartnerIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@DeptID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DeptIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ManagerID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ManagerIDMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@LeadStaffID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@LeadStaffIDMandatory", System.Data.SqlDbType.VarChar));
                // String parameters are VarChar with no Size given, so each one is sized from the
                // length of the value assigned to it below.
                cmd.Parameters.Add(new SqlParameter("@Addr11", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr11Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr12", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr12Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr13", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr13Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr14", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr14Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City1", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City1Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County1", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County1Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country1", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country1Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode1", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode1Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr21", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr21Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr22", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr22Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr23", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr23Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr24", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr24Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City2", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City2Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County2", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County2Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country2", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country2Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode2", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode2Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr31", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr31Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr32", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr32Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr33", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr33Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr34", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr34Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City3", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City3Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County3", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County3Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country3", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country3Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode3", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode3Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr41", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr41Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr42", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr42Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr43", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr43Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr44", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr44Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City4", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City4Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County4", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County4Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country4", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country4Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode4", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode4Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr51", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr51Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr52", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr52Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr53", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr53Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr54", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr54Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City5", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City5Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County5", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County5Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country5", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country5Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode5", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode5Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr61", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr61Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr62", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr62Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr63", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr63Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr64", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr64Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City6", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City6Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County6", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County6Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country6", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country6Mandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode6", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode6Mandatory", System.Data.SqlDbType.VarChar));
                // Contact fields use the same unsized VarChar declaration as the address lines.
                cmd.Parameters.Add(new SqlParameter("@Phone", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PhoneMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Mobile", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@MobileMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Fax", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FaxMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@EMail", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@EMailMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Web", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WebMandatory", System.Data.SqlDbType.VarChar));
                // YearEnd and ARDate are declared VarChar, not DateTime, so the server receives
                // them as text. The Year check used for the DateTime fields does not apply to
                // them.
                cmd.Parameters.Add(new SqlParameter("@YearEnd", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@YearEndMandatory", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ARDate", System.Data.SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ARDateMandatory", System.Data.SqlDbType.VarChar));
                // EntityTypeID is an Int and DefClientType a plain VarChar value, with no flag
                // parameter beside either.
                cmd.Parameters.Add(new SqlParameter("@EntityTypeID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DefClientType", System.Data.SqlDbType.VarChar));
                // Audit parameters: the two By fields are Int and the two On fields are DateTime,
                // all filled inside the method rather than from arguments.
                cmd.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@ClientContactPositionID", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ClientContactPositionMandatory", System.Data.SqlDbType.VarChar));
                // Value assignment starts here. Int, double and string arguments are stored
                // unchanged; only the DateTime arguments are checked. A null string argument
                // leaves its parameter with a null Value, which ADO.NET treats as not supplied, so
                // SQL Server rejects the command and the method returns false. No string column
                // can be set to NULL through this method.
                cmd.Parameters["@ParentID"].Value = intParentID;
                cmd.Parameters["@ParentIDMandatory"].Value = strParentIDMandatory;
                cmd.Parameters["@CampaignID"].Value = intCampaignID;
                cmd.Parameters["@CampaignIDMandatory"].Value = strCampaignIDMandatory;
                cmd.Parameters["@ClientSourceID"].Value = intClientSourceID;
                cmd.Parameters["@ClientSourceIDMandatory"].Value = strClientSourceIDMandatory;
                cmd.Parameters["@RefByID"].Value = intRefByID;
                cmd.Parameters["@RefByIDMandatory"].Value = strRefByIDMandatory;
                cmd.Parameters["@OrgPartnerID"].Value = intOrgPartnerID;
                cmd.Parameters["@OrgPartnerIDMandatory"].Value = strOrgPartnerIDMandatory;
                // A DateTime cannot be null, so a Year of 1 is sent as DBNull. default(DateTime)
                // and DateTime.MinValue both have Year 1 and become NULL, and since only the year
                // is tested, any other value in Year 1 does too. A value from Year 2 on is stored
                // as given. This also keeps Year 1 values away from SQL Server's datetime type,
                // whose range begins many centuries later.
                cmd.Parameters["@TakeOnDate"].Value = dtTakeOnDate.Year>1?dtTakeOnDate:Convert.DBNull;
                cmd.Parameters["@TakeOnDateMandatory"].Value = strTakeOnDateMandatory;
                cmd.Parameters["@BusinessTypeID"].Value = intBusinessTypeID;
                cmd.Parameters["@BusinessTypeIDMandatory"].Value = strBusinessTypeIDMandatory;
                cmd.Parameters["@NominalID"].Value = intNominalID;
                cmd.Parameters["@NominalIDMandatory"].Value = strNominalIDMandatory;
                cmd.Parameters["@VATID"].Value = intVATID;
                cmd.Parameters["@VATIDMandatory"].Value = strVATIDMandatory;
                cmd.Parameters["@CurrencyID"].Value = intCurrencyID;
                cmd.Parameters["@CurrencyIDMandatory"].Value = strCurrencyIDMandatory;
                cmd.Parameters["@CreditTermsID"].Value = intCreditTermsID;
                cmd.Parameters["@CreditTermsIDMandatory"].Value = strCreditTermsIDMandatory;
                cmd.Parameters["@SettlementDays"].Value = intSettlementDays;
                cmd.Parameters["@SettlementDaysMandatory"].Value = strSettlementDaysMandatory;
                // No rounding or range check is applied here; the double is handed to the Decimal
                // parameter as it is.
                cmd.Parameters["@SettlementDisc"].Value = dblSettlementDisc;
                cmd.Parameters["@SettlementDiscMandatory"].Value = strSettlementDiscMandatory;
                cmd.Parameters["@WIPDiscID"].Value = intWIPDiscID;
                cmd.Parameters["@WIPDiscIDMandatory"].Value = strWIPDiscIDMandatory;
                cmd.Parameters["@FeesLimit"].Value = dblFeesLimit;
                cmd.Parameters["@FeesLimitMandatory"].Value = strFeesLimitMandatory;
                cmd.Parameters["@FeesBudget"].Value = dblFeesBudget;
                cmd.Parameters["@FeesBudgetMandatory"].Value = strFeesBudgetMandatory;
                // Same Year greater than 1 rule as the take-on date. An unset budget date is
                // stored as NULL, while FeesBudget itself, a double, is always stored as a number,
                // even when it is 0.
                cmd.Parameters["@FeesBudgetDt"].Value = dtFeesBudgetDt.Year>1?dtFeesBudgetDt:Convert.DBNull;
                cmd.Parameters["@FeesBudgetDtMandatory"].Value = strFeesBudgetDtMandatory;
                cmd.Parameters["@FeesProv"].Value = dblFeesProv;
                cmd.Parameters["@FeesProvMandatory"].Value = strFeesProvMandatory;
                cmd.Parameters["@FeesProvDt"].Value = dtFeesProvDt.Year>1?dtFeesProvDt:Convert.DBNull;
                cmd.Parameters["@FeesProvDtMandatory"].Value = strFeesProvDtMandatory;
                // GroupWIPLimit is assigned by name, so its place in this block can differ from
                // its place in both the signature and the SQL text.
                cmd.Parameters["@GroupWIPLimit"].Value = dblGroupWIPLimit;
                cmd.Parameters["@GroupWIPLimitMandatory"].Value = strGroupWIPLimitMandatory;
                cmd.Parameters["@WIPLimit"].Value = dblWIPLimit;
                cmd.Parameters["@WIPLimitMandatory"].Value = strWIPLimitMandatory;
                cmd.Parameters["@WIPBudget"].Value = dblWIPBudget;
                cmd.Parameters["@WIPBudgetMandatory"].Value = strWIPBudgetMandatory;
                cmd.Parameters["@WIPBudgetDt"].Value = dtWIPBudgetDt.Year>1?dtWIPBudgetDt:Convert.DBNull;
                cmd.Parameters["@WIPBudgetDtMandatory"].Value = strWIPBudgetDtMandatory;
                cmd.Parameters["@WIPProv"].Value = dblWIPProv;
                cmd.Parameters["@WIPProvMandatory"].Value = strWIPProvMandatory;
                // This is the last DateTime guard. All five caller dates (take-on, fees budget,
                // fees provision, WIP budget and WIP provision) follow the same Year greater than
                // 1 test.
                cmd.Parameters["@WIPProvDt"].Value = dtWIPProvDt.Year>1?dtWIPProvDt:Convert.DBNull;
                cmd.Parameters["@WIPProvDtMandatory"].Value = strWIPProvDtMandatory;
                cmd.Parameters["@OfficeID"].Value = intOfficeID;
                cmd.Parameters["@OfficeIDMandatory"].Value = strOfficeIDMandatory;
                cmd.Parameters["@PartnerID"].Value = intPartnerID;
                cmd.Parameters["@PartnerIDMandatory"].Value = strPartnerIDMandatory;
                cmd.Parameters["@DeptID"].Value = intDeptID;
                cmd.Parameters["@DeptIDMandatory"].Value = strDeptIDMandatory;
                cmd.Parameters["@ManagerID"].Value = intManagerID;
                cmd.Parameters["@ManagerIDMandatory"].Value = strManagerIDMandatory;
                cmd.Parameters["@LeadStaffID"].Value = intLeadStaffID;
                cmd.Parameters["@LeadStaffIDMandatory"].Value = strLeadStaffIDMandatory;
                // Address lines from block 1 onward are copied straight through. No trimming and
                // no conversion to NULL is done for any address field, and each flag string is
                // stored next to its value.
                cmd.Parameters["@Addr11"].Value = strAddr11;
                cmd.Parameters["@Addr11Mandatory"].Value = strAddr11Mandatory;
                cmd.Parameters["@Addr12"].Value = strAddr12;
                cmd.Parameters["@Addr12Mandatory"].Value = strAddr12Mandatory;
                cmd.Parameters["@Addr13"].Value = strAddr13;
                cmd.Parameters["@Addr13Mandatory"].Value = strAddr13Mandatory;
                cmd.Parameters["@Addr14"].Value = strAddr14;
                cmd.Parameters["@Addr14Mandatory"].Value = strAddr14Mandatory;
                cmd.Parameters["@City1"].Value = strCity1;
                cmd.Parameters["@City1Mandatory"].Value = strCity1Mandatory;
                cmd.Parameters["@County1"].Value = strCounty1;
                cmd.Parameters["@County1Mandatory"].Value = strCounty1Mandatory;
                cmd.Parameters["@Country1"].Value = strCountry1;
                cmd.Parameters["@Country1Mandatory"].Value = strCountry1Mandatory;
                cmd.Parameters["@PostCode1"].Value = strPostCode1;
                cmd.Parameters["@PostCode1Mandatory"].Value = strPostCode1Mandatory;
                cmd.Parameters["@Addr21"].Value = strAddr21;
                cmd.Parameters["@Addr21Mandatory"].Value = strAddr21Mandatory;
                cmd.Parameters["@Addr22"].Value = strAddr22;
                cmd.Parameters["@Addr22Mandatory"].Value = strAddr22Mandatory;
                cmd.Parameters["@Addr23"].Value = strAddr23;
                cmd.Parameters["@Addr23Mandatory"].Value = strAddr23Mandatory;
                cmd.Parameters["@Addr24"].Value = strAddr24;
                cmd.Parameters["@Addr24Mandatory"].Value = strAddr24Mandatory;
                cmd.Parameters["@City2"].Value = strCity2;
                cmd.Parameters["@City2Mandatory"].Value = strCity2Mandatory;
                cmd.Parameters["@County2"].Value = strCounty2;
                cmd.Parameters["@County2Mandatory"].Value = strCounty2Mandatory;
                cmd.Parameters["@Country2"].Value = strCountry2;
                cmd.Parameters["@Country2Mandatory"].Value = strCountry2Mandatory;
                cmd.Parameters["@PostCode2"].Value = strPostCode2;
                cmd.Parameters["@PostCode2Mandatory"].Value = strPostCode2Mandatory;
                cmd.Parameters["@Addr31"].Value = strAddr31;
                cmd.Parameters["@Addr31Mandatory"].Value = strAddr31Mandatory;
                cmd.Parameters["@Addr32"].Value = strAddr32;
                cmd.Parameters["@Addr32Mandatory"].Value = strAddr32Mandatory;
                cmd.Parameters["@Addr33"].Value = strAddr33;
                cmd.Parameters["@Addr33Mandatory"].Value = strAddr33Mandatory;
                cmd.Parameters["@Addr34"].Value = strAddr34;
                cmd.Parameters["@Addr34Mandatory"].Value = strAddr34Mandatory;
                cmd.Parameters["@City3"].Value = strCity3;
                cmd.Parameters["@City3Mandatory"].Value = strCity3Mandatory;
                cmd.Parameters["@County3"].Value = strCounty3;
                cmd.Parameters["@County3Mandatory"].Value = strCounty3Mandatory;
                cmd.Parameters["@Country3"].Value = strCountry3;
                cmd.Parameters["@Country3Mandatory"].Value = strCountry3Mandatory;
                cmd.Parameters["@PostCode3"].Value = strPostCode3;
                cmd.Parameters["@PostCode3Mandatory"].Value = strPostCode3Mandatory;
                cmd.Parameters["@Addr41"].Value = strAddr41;
                cmd.Parameters["@Addr41Mandatory"].Value = strAddr41Mandatory;
                cmd.Parameters["@Addr42"].Value = strAddr42;
                cmd.Parameters["@Addr42Mandatory"].Value = strAddr42Mandatory;
                cmd.Parameters["@Addr43"].Value = strAddr43;
                cmd.Parameters["@Addr43Mandatory"].Value = strAddr43Mandatory;
                cmd.Parameters["@Addr44"].Value = strAddr44;
                cmd.Parameters["@Addr44Mandatory"].Value = strAddr44Mandatory;
                cmd.Parameters["@City4"].Value = strCity4;
                cmd.Parameters["@City4Mandatory"].Value = strCity4Mandatory;
                cmd.Parameters["@County4"].Value = strCounty4;
                cmd.Parameters["@County4Mandatory"].Value = strCounty4Mandatory;
                cmd.Parameters["@Country4"].Value = strCountry4;
                cmd.Parameters["@Country4Mandatory"].Value = strCountry4Mandatory;
                cmd.Parameters["@PostCode4"].Value = strPostCode4;
                cmd.Parameters["@PostCode4Mandatory"].Value = strPostCode4Mandatory;
                cmd.Parameters["@Addr51"].Value = strAddr51;
                cmd.Parameters["@Addr51Mandatory"].Value = strAddr51Mandatory;
                cmd.Parameters["@Addr52"].Value = strAddr52;
                cmd.Parameters["@Addr52Mandatory"].Value = strAddr52Mandatory;
                cmd.Parameters["@Addr53"].Value = strAddr53;
                cmd.Parameters["@Addr53Mandatory"].Value = strAddr53Mandatory;
                cmd.Parameters["@Addr54"].Value = strAddr54;
                cmd.Parameters["@Addr54Mandatory"].Value = strAddr54Mandatory;
                cmd.Parameters["@City5"].Value = strCity5;
                cmd.Parameters["@City5Mandatory"].Value = strCity5Mandatory;
                cmd.Parameters["@County5"].Value = strCounty5;
                cmd.Parameters["@County5Mandatory"].Value = strCounty5Mandatory;
                cmd.Parameters["@Country5"].Value = strCountry5;
                cmd.Parameters["@Country5Mandatory"].Value = strCountry5Mandatory;
                cmd.Parameters["@PostCode5"].Value = strPostCode5;
                cmd.Parameters["@PostCode5Mandatory"].Value = strPostCode5Mandatory;
                cmd.Parameters["@Addr61"].Value = strAddr61;
                cmd.Parameters["@Addr61Mandatory"].Value = strAddr61Mandatory;
                cmd.Parameters["@Addr62"].Value = strAddr62;
                cmd.Parameters["@Addr62Mandatory"].Value = strAddr62Mandatory;
                cmd.Parameters["@Addr63"].Value = strAddr63;
                cmd.Parameters["@Addr63Mandatory"].Value = strAddr63Mandatory;
                cmd.Parameters["@Addr64"].Value = strAddr64;
                cmd.Parameters["@Addr64Mandatory"].Value = strAddr64Mandatory;
                cmd.Parameters["@City6"].Value = strCity6;
                cmd.Parameters["@City6Mandatory"].Value = strCity6Mandatory;
                cmd.Parameters["@County6"].Value = strCounty6;
                cmd.Parameters["@County6Mandatory"].Value = strCounty6Mandatory;
                cmd.Parameters["@Country6"].Value = strCountry6;
                cmd.Parameters["@Country6Mandatory"].Value = strCountry6Mandatory;
                cmd.Parameters["@PostCode6"].Value = strPostCode6;
                cmd.Parameters["@PostCode6Mandatory"].Value = strPostCode6Mandatory;
                // Contact fields get no format check here; phone, mobile, fax, e-mail and web
                // strings go to the database exactly as given.
                cmd.Parameters["@Phone"].Value = strPhone;
                cmd.Parameters["@PhoneMandatory"].Value = strPhoneMandatory;
                cmd.Parameters["@Mobile"].Value = strMobile;
                cmd.Parameters["@MobileMandatory"].Value = strMobileMandatory;
                cmd.Parameters["@Fax"].Value = strFax;
                cmd.Parameters["@FaxMandatory"].Value = strFaxMandatory;
                cmd.Parameters["@EMail"].Value = strEMail;
                cmd.Parameters["@EMailMandatory"].Value = strEMailMandatory;
                cmd.Parameters["@Web"].Value = strWeb;
                cmd.Parameters["@WebMandatory"].Value = strWebMandatory;
                cmd.Parameters["@YearEnd"].Value = strYearEnd;
                cmd.Parameters["@YearEndMandatory"].Value = strYearEndMandatory;
                cmd.Parameters["@ARDate"].Value = strARDate;
                cmd.Parameters["@ARDateMandatory"].Value = strARDateMandatory;
                cmd.Parameters["@EntityTypeID"].Value = intEntityTypeID;
                cmd.Parameters["@DefClientType"].Value = strDefClientType;
                // Both user numbers are the constant 0 rather than a value from the caller, so
                // every row written by this method carries 0 as creator and as last changer.
                cmd.Parameters["@CreatedBy"].Value = 0;
                // CreatedOn and LastChangedOn come from two separate DateTime.Now reads in local
                // time, not UTC, so LastChangedOn can be a tick or more later than CreatedOn. The
                // server then rounds each to the precision of its datetime column.
                cmd.Parameters["@CreatedOn"].Value = DateTime.Now;
                cmd.Parameters["@LastChangedBy"].Value = 0;
                cmd.Parameters["@LastChangedOn"].Value = DateTime.Now;
                // ClientContactPositionID pairs with the column and parameter named
                // ClientContactPositionMandatory, the only flag whose name drops the ID suffix of
                // its value column.
                cmd.Parameters["@ClientContactPositionID"].Value = intClientContactPositionID;
                cmd.Parameters["@ClientContactPositionMandatory"].Value = strClientContactPositionMandatory;
                // Runs the single INSERT inside the transaction. Its returned row count is not
                // checked, and any SqlException raised here jumps to the catch before Commit is
                // reached.
                cmd.ExecuteNonQuery();
                // Reached only after ExecuteNonQuery returns; this makes the inserted row
                // permanent. With one statement, the transaction mainly gives the catch block a
                // single point to roll back to.
                myTrans.Commit();
            }
            catch (SqlException myException)
            {
                // ToString keeps the full exception text, including message, SQL error details and
                // stack trace, in the class's ErrorMsg member for the caller to read after a false
                // return. It replaces whatever an earlier call stored there.
                ErrorMsg = myException.ToString();
                // myTrans is null when the failure came from Open or BeginTransaction; in that
                // case there is nothing to roll back.
                if (myTrans != null)
                {
                    // Undoes any work done in the transaction before the exception, so a failed
                    // call leaves no partial row.
                    myTrans.Rollback();
                }
                // The finally block still runs after this return and disposes the command and the
                // transaction as well.
                cmd.Dispose();
                // False signals a database error whose details are in ErrorMsg. Exceptions of
                // other types are not caught here and leave the method without a return value.
                return false;
            }
            finally
            {
                // Runs on every path: after a commit, after the false return, and when an uncaught
                // exception passes through. Each time, the command and transaction are released
                // and the cursor restored; the connection is not closed.
                cmd.Dispose();
                // Disposing a SqlTransaction that was neither committed nor rolled back rolls it
                // back. So an exception of another type after BeginTransaction still leaves no row
                // behind.
                if (myTrans != null)
                {
                    myTrans.Dispose();
                }
                // Restored last, so the wait cursor stays up until all database cleanup has
                // finished.
                Cursor.Current = Cursors.Default;
            }
            // Reached only when no exception occurred, which means Commit has already succeeded.
            return true;
        }
    }
}
