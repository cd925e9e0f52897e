/*
 * Inserts one row into the JobMandatory table, pairing each job field's value with a companion
 * "Mandatory" string flag and adding four audit columns. The work runs inside one local
 * transaction on the class's Connection member: build the SQL text, open the connection if it is
 * closed, begin the transaction, declare the parameters, assign their values, execute, then
 * commit. On a SqlException it rolls back, puts the exception text in the ErrorMsg member and
 * returns false; on success it returns true. The wait cursor is shown for the whole call and reset
 * in the finally block, and the connection is left open afterwards.
 */
using System;
using System.Data.SqlTypes;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters;
using System.Data;
using System.Data.SqlClient;
using System.Data.Sql;
namespace VelroZo
{
    public partial class clsSettings
    {
        /// <summary>
        /// The arguments come as 55 value/flag pairs: each value is followed by its string flag and
        /// bound to the columns X and XMandatory. Within each pair the value is typed int, double,
        /// DateTime or string, and every flag is a plain string stored as given. The address fields
        /// repeat in three numbered blocks (Addr?1..Addr?4, City?, County?, Country?, PostCode?).
        /// Adding a column means adding it in four places that must agree: this signature, the
        /// column and VALUES lists in strSql, the Parameters.Add block and the value-assignment
        /// block.
        /// </summary>
        public bool InsertJobMandatory(int intCategoryID,
                                    string strCategoryIDMandatory,
                                    int intPrevYearJobID,
                                    string strPrevYearJobIDMandatory,
                                    DateTime dtStartDate,
                                    string strStartDateMandatory,
                                    int intOrgPartnerID,
                                    string strOrgPartnerIDMandatory,
                                    int intCampaignID,
                                    string strCampaignIDMandatory,
                                    int intNominalID,
                                    string strNominalIDMandatory,
                                    int intVATID,
                                    string strVATIDMandatory,
                                    int intCreditTermsID,
                                    string strCreditTermsIDMandatory,
                                    int intSettlementDays,
                                    string strSettlementDaysMandatory,
                                    double dblSettlementDisc,
                                    string strSettlementDiscMandatory,
                                    int intWIPDiscID,
                                    string strWIPDiscIDMandatory,
                                    double dblFeesLimit,
                                    string strFeesLimitMandatory,
                                    double dblFeesBudget,
                                    string strFeesBudgetMandatory,
                                    DateTime dtFeesBudgetDt,
                                    string strFeesBudgetDtMandatory,
                                    double dblFeesProv,
                                    string strFeesProvMandatory,
                                    DateTime dtFeesProvDt,
                                    string strFeesProvDtMandatory,
                                    double dblWIPLimit,
                                    string strWIPLimitMandatory,
                                    double dblWIPBudget,
                                    string strWIPBudgetMandatory,
                                    DateTime dtWIPBudgetDt,
                                    string strWIPBudgetDtMandatory,
                                    double dblWIPProv,
                                    string strWIPProvMandatory,
                                    DateTime dtWIPProvDt,
                                    string strWIPProvDtMandatory,
                                    int intOfficeID,
                                    string strOfficeIDMandatory,
                                    int intPartnerID,
                                    string strPartnerIDMandatory,
                                    int intDeptID,
                                    string strDeptIDMandatory,
                                    int intManagerID,
                                    string strManagerIDMandatory,
                                    int intLeadStaffID,
                                    string strLeadStaffIDMandatory,
                                    string strAddr11,
                                    string strAddr11Mandatory,
                                    string strAddr12,
                                    string strAddr12Mandatory,
                                    string strAddr13,
                                    string strAddr13Mandatory,
                                    string strAddr14,
                                    string strAddr14Mandatory,
                                    string strCity1,
                                    string strCity1Mandatory,
                                    string strCounty1,
                                    string strCounty1Mandatory,
                                    string strCountry1,
                                    string strCountry1Mandatory,
                                    string strPostCode1,
                                    string strPostCode1Mandatory,
                                    string strAddr21,
                                    string strAddr21Mandatory,
                                    string strAddr22,
                                    string strAddr22Mandatory,
                                    string strAddr23,
                                    string strAddr23Mandatory,
                                    string strAddr24,
                                    string strAddr24Mandatory,
                                    string strCity2,
                                    string strCity2Mandatory,
                                    string strCounty2,
                                    string strCounty2Mandatory,
                                    string strCountry2,
                                    string strCountry2Mandatory,
                                    string strPostCode2,
                                    string strPostCode2Mandatory,
                                    string strAddr31,
                                    string strAddr31Mandatory,
                                    string strAddr32,
                                    string strAddr32Mandatory,
                                    string strAddr33,
                                    string strAddr33Mandatory,
                                    string strAddr34,
                                    string strAddr34Mandatory,
                                    string strCity3,
                                    string strCity3Mandatory,
                                    string strCounty3,
                                    string strCounty3Mandatory,
                                    string strCountry3,
                                    string strCountry3Mandatory,
                                    string strPostCode3,
                                    string strPostCode3Mandatory,
                                    string strPhone,
                                    string strPhoneMandatory,
                                    string strMobile,
                                    string strMobileMandatory,
                                    string strFax,
                                    string strFaxMandatory,
                                    string strEMail,
                                    string strEMailMandatory,
                                    string strWeb,
                                    string strWebMandatory
            )
        {

            // The wait cursor is set before any database work. The finally block resets it to
            // Cursors.Default, so it is restored on success, on the false return and on any
            // exception that escapes.
            Cursor.Current = Cursors.WaitCursor;

            // The statement is built by appending fixed pieces. Every piece ends with a comma
            // except the last one in each list, so the column list and the VALUES list each stay
            // valid. The two lists are matched by position: the Nth column gets the Nth @name.
            // Reordering one list without the other stores values in the wrong columns. Extra
            // spaces inside the pieces, such as after some commas, do not matter to SQL Server.
            string strSql = "Insert into JobMandatory(";
            strSql += "CategoryID,CategoryIDMandatory,PrevYearJobID, PrevYearJobIDMandatory,";
            strSql += "StartDate,StartDateMandatory,OrgPartnerID,OrgPartnerIDMandatory,";
            strSql += "CampaignID,CampaignIDMandatory,NominalID,NominalIDMandatory,";
            strSql += "VATID,VATIDMandatory,CreditTermsID,";
            strSql += "CreditTermsIDMandatory,SettlementDays,SettlementDaysMandatory,";
            strSql += "SettlementDisc,SettlementDiscMandatory,WIPDiscID,WIPDiscIDMandatory,";
            strSql += "FeesLimit,FeesLimitMandatory,FeesBudget,FeesBudgetMandatory,FeesBudgetDt,";
            strSql += "FeesBudgetDtMandatory,FeesProv,FeesProvMandatory,FeesProvDt,FeesProvDtMandatory,";
            strSql += "WIPLimit,WIPLimitMandatory,WIPBudget,WIPBudgetMandatory,WIPBudgetDt,WIPBudgetDtMandatory,";
            strSql += "WIPProv,WIPProvMandatory,WIPProvDt,WIPProvDtMandatory,OfficeID,OfficeIDMandatory,";
            strSql += "PartnerID,PartnerIDMandatory,DeptID,DeptIDMandatory,ManagerID,ManagerIDMandatory,";
            strSql += "LeadStaffID,LeadStaffIDMandatory,Addr11,Addr11Mandatory,Addr12,Addr12Mandatory,";
            strSql += "Addr13,Addr13Mandatory,Addr14,Addr14Mandatory,";
            strSql += "City1,City1Mandatory, County1, County1Mandatory,Country1,Country1Mandatory,PostCode1,PostCode1Mandatory,";
            strSql += "Addr21,Addr21Mandatory,Addr22,Addr22Mandatory,Addr23,Addr23Mandatory,Addr24,Addr24Mandatory,";
            strSql += "City2,City2Mandatory,County2,County2Mandatory,";
            strSql += "Country2,Country2Mandatory,PostCode2,PostCode2Mandatory,Addr31,Addr31Mandatory,";
            strSql += "Addr32,Addr32Mandatory,Addr33,Addr33Mandatory,Addr34,Addr34Mandatory,";
            strSql += "City3,City3Mandatory,County3,County3Mandatory,Country3,Country3Mandatory,";
            strSql += "PostCode3,PostCode3Mandatory,Phone,PhoneMandatory,Mobile,MobileMandatory,Fax,FaxMandatory,";
            strSql += "EMail,EMailMandatory,Web,WebMandatory,";
            // The audit columns close the column list and need no matching method arguments,
            // because their values are set further down inside the method.
            strSql += "CreatedBy,CreatedOn,LastChangedBy,LastChangedOn";
            // From here the VALUES list repeats the column names with an @ prefix, in the same
            // order, giving 114 placeholders for 114 columns.
            strSql += ") Values (";
            strSql += "@CategoryID,@CategoryIDMandatory,@PrevYearJobID, @PrevYearJobIDMandatory,";
            strSql += "@StartDate,@StartDateMandatory,@OrgPartnerID,@OrgPartnerIDMandatory,";
            strSql += "@CampaignID,@CampaignIDMandatory,@NominalID,@NominalIDMandatory,";
            strSql += "@VATID,@VATIDMandatory,";
            strSql += "@CreditTermsID,@CreditTermsIDMandatory,@SettlementDays,@SettlementDaysMandatory,";
            strSql += "@SettlementDisc,@SettlementDiscMandatory,@WIPDiscID,@WIPDiscIDMandatory,";
            strSql += "@FeesLimit,@FeesLimitMandatory,@FeesBudget,@FeesBudgetMandatory,";
            strSql += "@FeesBudgetDt,@FeesBudgetDtMandatory,@FeesProv,@FeesProvMandatory,";
            strSql += "@FeesProvDt,@FeesProvDtMandatory,@WIPLimit,@WIPLimitMandatory,@WIPBudget,@WIPBudgetMandatory,";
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
            strSql += "@PostCode3,@PostCode3Mandatory,@Phone,@PhoneMandatory,@Mobile,@MobileMandatory,";
            strSql += "@Fax,@FaxMandatory,@EMail,@EMailMandatory,@Web,@WebMandatory,";
            // These four placeholders must stay last to line up with CreatedBy, CreatedOn,
            // LastChangedBy and LastChangedOn in the column list.
            strSql += "@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn";
            strSql += ")";

            // Both objects are declared outside the try, as null, so the catch and finally blocks
            // can reach them. If a failure happens before BeginTransaction returns, trans is still
            // null, and the null checks below guard against that.
            SqlCommand cmd = null;
            SqlTransaction trans = null;
            try
            {
                // The command is bound to the shared Connection member rather than to a connection
                // of its own.
                cmd = new SqlCommand(strSql, Connection);
                // Only the Closed state triggers Open. A connection that is already open is reused
                // as it stands, and this method never closes it.
                if (Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }

                // BeginTransaction needs an open connection, so it must come after the Open step.
                // SqlClient refuses to run a command on a connection with a pending local
                // transaction unless the command's Transaction property points at it, so the next
                // assignment is required before ExecuteNonQuery.
                trans = Connection.BeginTransaction();
                cmd.Transaction = trans;
                // Each parameter is declared with an explicit SqlDbType and no size. Its name must
                // match a placeholder in strSql exactly; a placeholder with no parameter makes the
                // server reject the batch, which surfaces as a SqlException.
                cmd.Parameters.Add(new SqlParameter("@CategoryID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CategoryIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PrevYearJobID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@PrevYearJobIDMandatory", SqlDbType.VarChar));
                // DateTime-typed parameters take either a DateTime or DBNull.Value. The assignment
                // block below chooses between them by checking the year.
                cmd.Parameters.Add(new SqlParameter("@StartDate", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@StartDateMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@OrgPartnerID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@OrgPartnerIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CampaignID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CampaignIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@NominalIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@VATIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CreditTermsID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CreditTermsIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SettlementDays", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SettlementDaysMandatory", SqlDbType.VarChar));
                // The double arguments (discount, limits, budgets, provisions) are bound to
                // Decimal-typed parameters, so each is converted from double when the command
                // runs.
                cmd.Parameters.Add(new SqlParameter("@SettlementDisc", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@SettlementDiscMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPDiscID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@WIPDiscIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesLimit", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@FeesLimitMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesBudget", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@FeesBudgetMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesBudgetDt", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@FeesBudgetDtMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesProv", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@FeesProvMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesProvDt", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@FeesProvDtMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPLimit", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@WIPLimitMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPBudget", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@WIPBudgetMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPBudgetDt", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@WIPBudgetDtMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPProv", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@WIPProvMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPProvDt", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@WIPProvDtMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@OfficeID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@OfficeIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PartnerID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@PartnerIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@DeptID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DeptIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ManagerID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ManagerIDMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@LeadStaffID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@LeadStaffIDMandatory", SqlDbType.VarChar));
                // The address and contact values, like all the flags, go out as VarChar with no
                // declared length.
                cmd.Parameters.Add(new SqlParameter("@Addr11", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr11Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr12", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr12Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr13", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr13Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr14", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr14Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City1", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City1Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County1", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County1Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country1", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country1Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode1", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode1Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr21", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr21Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr22", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr22Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr23", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr23Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr24", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr24Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City2", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City2Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County2", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County2Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country2", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country2Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode2", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode2Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr31", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr31Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr32", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr32Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr33", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr33Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr34", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Addr34Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City3", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@City3Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County3", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@County3Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country3", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Country3Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode3", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostCode3Mandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PhoneMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Mobile", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@MobileMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FaxMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@EMail", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@EMailMandatory", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Web", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WebMandatory", SqlDbType.VarChar));
                // The audit parameters are typed Int and DateTime, and their values are set inside
                // the method, not taken from the caller.
                cmd.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                // Values are assigned by looking up the parameter name, so each name here must
                // also appear in the Add block above. Integer IDs are stored as given: a 0 ID
                // becomes 0 in the row, not NULL, unlike the dates.
                cmd.Parameters["@CategoryID"].Value = intCategoryID;
                // Flag strings are passed through unchanged. A null string is not turned into
                // DBNull here, and SqlClient treats a parameter whose Value is null as not
                // supplied, so the server rejects the insert and the method returns false.
                cmd.Parameters["@CategoryIDMandatory"].Value = strCategoryIDMandatory;
                cmd.Parameters["@PrevYearJobID"].Value = intPrevYearJobID;
                cmd.Parameters["@PrevYearJobIDMandatory"].Value = strPrevYearJobIDMandatory;
                // An unset DateTime is default(DateTime), 0001-01-01, whose Year is 1, so it is
                // stored as NULL. For example, new DateTime(2020, 5, 1) has Year 2020 > 1 and is
                // sent as is. Every date in year 1 maps to NULL. A date from year 2 up to 1752
                // passes this check but lies outside SQL datetime's range and fails at the server.
                cmd.Parameters["@StartDate"].Value = dtStartDate.Year > 1 ? dtStartDate : Convert.DBNull;
                cmd.Parameters["@StartDateMandatory"].Value = strStartDateMandatory;
                cmd.Parameters["@OrgPartnerID"].Value = intOrgPartnerID;
                cmd.Parameters["@OrgPartnerIDMandatory"].Value = strOrgPartnerIDMandatory;
                cmd.Parameters["@CampaignID"].Value = intCampaignID;
                cmd.Parameters["@CampaignIDMandatory"].Value = strCampaignIDMandatory;
                cmd.Parameters["@NominalID"].Value = intNominalID;
                cmd.Parameters["@NominalIDMandatory"].Value = strNominalIDMandatory;
                cmd.Parameters["@VATID"].Value = intVATID;
                cmd.Parameters["@VATIDMandatory"].Value = strVATIDMandatory;
                cmd.Parameters["@CreditTermsID"].Value = intCreditTermsID;
                cmd.Parameters["@CreditTermsIDMandatory"].Value = strCreditTermsIDMandatory;
                cmd.Parameters["@SettlementDays"].Value = intSettlementDays;
                cmd.Parameters["@SettlementDaysMandatory"].Value = strSettlementDaysMandatory;
                // The double is converted to a decimal value for the Decimal parameter. Fractions
                // that double cannot hold exactly, such as 0.1, arrive as the nearest double's
                // decimal form.
                cmd.Parameters["@SettlementDisc"].Value = dblSettlementDisc;
                cmd.Parameters["@SettlementDiscMandatory"].Value = strSettlementDiscMandatory;
                cmd.Parameters["@WIPDiscID"].Value = intWIPDiscID;
                cmd.Parameters["@WIPDiscIDMandatory"].Value = strWIPDiscIDMandatory;
                cmd.Parameters["@FeesLimit"].Value = dblFeesLimit;
                cmd.Parameters["@FeesLimitMandatory"].Value = strFeesLimitMandatory;
                cmd.Parameters["@FeesBudget"].Value = dblFeesBudget;
                cmd.Parameters["@FeesBudgetMandatory"].Value = strFeesBudgetMandatory;
                // This uses the same year-1 sentinel as StartDate: an unset FeesBudgetDt is stored
                // as NULL.
                cmd.Parameters["@FeesBudgetDt"].Value = dtFeesBudgetDt.Year > 1 ? dtFeesBudgetDt : Convert.DBNull;
                cmd.Parameters["@FeesBudgetDtMandatory"].Value = strFeesBudgetDtMandatory;
                cmd.Parameters["@FeesProv"].Value = dblFeesProv;
                cmd.Parameters["@FeesProvMandatory"].Value = strFeesProvMandatory;
                // The same year-1 rule applies to FeesProvDt.
                cmd.Parameters["@FeesProvDt"].Value = dtFeesProvDt.Year > 1 ? dtFeesProvDt : Convert.DBNull;
                cmd.Parameters["@FeesProvDtMandatory"].Value = strFeesProvDtMandatory;
                cmd.Parameters["@WIPLimit"].Value = dblWIPLimit;
                cmd.Parameters["@WIPLimitMandatory"].Value = strWIPLimitMandatory;
                cmd.Parameters["@WIPBudget"].Value = dblWIPBudget;
                cmd.Parameters["@WIPBudgetMandatory"].Value = strWIPBudgetMandatory;
                // The same year-1 rule applies to WIPBudgetDt.
                cmd.Parameters["@WIPBudgetDt"].Value = dtWIPBudgetDt.Year > 1 ? dtWIPBudgetDt : Convert.DBNull;
                cmd.Parameters["@WIPBudgetDtMandatory"].Value = strWIPBudgetDtMandatory;
                cmd.Parameters["@WIPProv"].Value = dblWIPProv;
                cmd.Parameters["@WIPProvMandatory"].Value = strWIPProvMandatory;
                // The same year-1 rule applies to WIPProvDt, the last of the five dates that get
                // this NULL mapping.
                cmd.Parameters["@WIPProvDt"].Value = dtWIPProvDt.Year > 1 ? dtWIPProvDt : Convert.DBNull;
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
                // Address, contact and flag strings are stored exactly as passed, with no trimming
                // or empty-to-NULL change. An empty string stays an empty string in the row.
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
                // Both user columns are fixed at 0 here, whoever calls the method.
                cmd.Parameters["@CreatedBy"].Value = 0;
                // CreatedOn and LastChangedOn each read DateTime.Now separately, in local time, so
                // the two values can differ slightly.
                cmd.Parameters["@CreatedOn"].Value = DateTime.Now;
                cmd.Parameters["@LastChangedBy"].Value = 0;
                cmd.Parameters["@LastChangedOn"].Value = DateTime.Now;
                // The returned row count is discarded. Success is judged only by the absence of an
                // exception, so a single insert either completes or throws.
                cmd.ExecuteNonQuery();

                // The commit runs only after ExecuteNonQuery returns without throwing. Until then
                // the row is visible only inside the transaction.
                trans.Commit();
            }
            catch (SqlException SQLexc)
            {
                // ToString keeps the full exception text, including the message and stack trace,
                // in the ErrorMsg member for the caller to read after a false return. Only
                // SqlException is caught here; any other exception propagates to the caller after
                // the finally block runs.
                ErrorMsg = SQLexc.ToString();
                // The rollback is needed only if BeginTransaction succeeded. A failure earlier,
                // such as in Connection.Open, leaves trans null and there is nothing to undo.
                if (trans != null) trans.Rollback();
                cmd.Dispose();
                // The false return still passes through the finally block, which resets the cursor
                // and disposes the transaction.
                return false;
            }
            finally
            {
                // This block runs on every exit path. Disposing a SqlTransaction that was neither
                // committed nor rolled back rolls it back, so an exception other than SqlException
                // after BeginTransaction also leaves no row behind.
                cmd.Dispose();
                if (trans != null) trans.Dispose();
                // This reset pairs with the wait cursor set at the top of the method.
                Cursor.Current = Cursors.Default;
            }
            // This line is reached only when the commit has completed, so true means the row is
            // stored.
            return true;
        }
    }
}
