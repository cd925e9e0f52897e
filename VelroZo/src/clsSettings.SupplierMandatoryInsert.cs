/*
 * Writes one row into the SupplierMandatory table. Each supplier field (reference, name, three
 * address blocks, contact details, lookup IDs, settlement and credit figures, VAT number) is
 * stored beside a companion string in a column with the same name plus Mandatory. The single
 * method builds a parameterized INSERT, opens the shared Connection when it is closed, runs the
 * statement inside a local transaction and commits it. A SqlException rolls back any transaction
 * that was started, stores its text in ErrorMsg and makes the method return false; success returns
 * true. A wait cursor shows during the call, and the finally block resets it on each exit path.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class clsSettings
    {
        /// <summary>
        /// Stores the arguments exactly as given, with no validation or trimming. The 88 arguments
        /// map one to one onto named parameters, and four audit columns are filled inside the
        /// method. Returns true after the commit. Returns false when a SqlException is raised
        /// anywhere in the try block, including while opening the connection. Exceptions of other
        /// types are not caught here: they reach the caller after the finally block has disposed
        /// the command and transaction and reset the cursor, and ErrorMsg is left unchanged for
        /// them.
        /// </summary>
        public bool InsertSupplierMandatory(
            string strRefNo, string strRefNoMandatory,
            string strFileAs, string strFileAsMandatory,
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
            string strPhone, string strPhoneMandatory,
            string strMobile, string strMobileMandatory,
            string strFax, string strFaxMandatory,
            string strEMail, string strEMailMandatory,
            string strWeb, string strWebMandatory,
            int intContact1ID, string strContact1IDMandatory,
            int intPosition1ID, string strPosition1IDMandatory,
            int intContact2ID, string strContact2IDMandatory,
            int intPosition2ID, string strPosition2IDMandatory,
            int intTypeID, string strTypeIDMandatory,
            int intNominalID, string strNominalIDMandatory,
            int intVATID, string strVATIDMandatory,
            int intCurrencyID, string strCurrencyIDMandatory,
            int intCreditTermsID, string strCreditTermMandatory,
            int intSettlementDays, string strSettlementDaysMandatory,
            double dblSettlementDisc, string strSettlementDiscMandatory,
            double dblCreditLimit, string strCreditLimitMandatory,
            string strVATNumber, string strVATNumberMandatory)
        {
            // Set before any database work so the user sees a busy pointer during the insert. The
            // finally block resets it to Cursors.Default on every exit path, including the return
            // false in the catch.
            Cursor.Current = Cursors.WaitCursor;
            // The SQL text is assembled only from fixed literals; no argument value is
            // concatenated into it. All data travels through the @ parameters added below, so
            // quotes or commas inside a supplier's name or address cannot change the statement.
            String strSQL = "Insert into SupplierMandatory(";

            // The order of this column list must match the value list after Values position by
            // position, because SQL Server pairs columns with values by position, not by name.
            // Adding a column means touching four places: this list, the value list, the
            // Parameters.Add calls and the value assignments.
            strSQL += "RefNo,RefNoMandatory,FileAs,FileAsMandatory,Addr11,Addr11Mandatory,";
            strSQL += "Addr12,Addr12Mandatory,Addr13,Addr13Mandatory,Addr14,Addr14Mandatory,";
            // The spaces after some commas are ignored by SQL, so this line parses the same as the
            // unspaced ones around it.
            strSQL += "City1,City1Mandatory, County1, County1Mandatory,Country1,Country1Mandatory,PostCode1,PostCode1Mandatory,";
            strSQL += "Addr21,Addr21Mandatory,Addr22,Addr22Mandatory,Addr23,Addr23Mandatory,Addr24,Addr24Mandatory,";
            strSQL += "City2,City2Mandatory,County2,County2Mandatory,Country2,Country2Mandatory,";
            strSQL += "PostCode2,PostCode2Mandatory,Addr31,Addr31Mandatory,Addr32,Addr32Mandatory,";
            strSQL += "Addr33,Addr33Mandatory,Addr34,Addr34Mandatory,City3,City3Mandatory,";
            strSQL += "County3,County3Mandatory,Country3,Country3Mandatory,PostCode3,PostCode3Mandatory,";
            strSQL += "Phone,PhoneMandatory,Mobile,MobileMandatory,Fax,FaxMandatory,EMail,EMailMandatory,Web,WebMandatory,";
            strSQL += "Contact1ID,Contact1IDMandatory,Position1ID,Position1IDMandatory,";
            strSQL += "Contact2ID,Contact2IDMandatory,Position2ID,Position2IDMandatory,";
            strSQL += "TypeID,TypeIDMandatory,NominalID,NominalIDMandatory,VATID,VATIDMandatory,";
            strSQL += "CurrencyID,CurrencyIDMandatory,CreditTermsID,CreditTermsIDMandatory,";
            strSQL += "SettlementDays,SettlementDaysMandatory,SettlementDisc,SettlementDiscMandatory,";
            strSQL += "CreditLimit,CreditLimitMandatory,VATNumber,VATNumberMandatory,";
            // The audit columns come last in both lists. They are not taken from the arguments but
            // set to fixed values further down.
            strSQL += "CreatedBy,CreatedOn,LastChangedBy,LastChangedOn";

            // Closes the column list and opens the value list. Each @name below is bound by name
            // to a SqlParameter, so its spelling must match the Parameters.Add calls exactly or
            // execution fails.
            strSQL += ") Values (";

            // The placeholders follow the same grouping as the columns: reference and name, then
            // address blocks 1, 2 and 3, each with four lines, city, county, country and post
            // code.
            strSQL += "@RefNo,@RefNoMandatory,@FileAs,@FileAsMandatory,@Addr11,@Addr11Mandatory,";
            strSQL += "@Addr12,@Addr12Mandatory,@Addr13,@Addr13Mandatory,@Addr14,@Addr14Mandatory,";
            strSQL += "@City1,@City1Mandatory, @County1, @County1Mandatory,@Country1,@Country1Mandatory,";
            strSQL += "@PostCode1,@PostCode1Mandatory,@Addr21,@Addr21Mandatory,@Addr22,@Addr22Mandatory,";
            strSQL += "@Addr23,@Addr23Mandatory,@Addr24,@Addr24Mandatory,";
            strSQL += "@City2,@City2Mandatory,@County2,@County2Mandatory,@Country2,@Country2Mandatory,";
            strSQL += "@PostCode2,@PostCode2Mandatory,@Addr31,@Addr31Mandatory,@Addr32,@Addr32Mandatory,";
            strSQL += "@Addr33,@Addr33Mandatory,@Addr34,@Addr34Mandatory,";
            strSQL += "@City3,@City3Mandatory,@County3,@County3Mandatory,@Country3,@Country3Mandatory,";
            strSQL += "@PostCode3,@PostCode3Mandatory,@Phone,@PhoneMandatory,@Mobile,@MobileMandatory,";
            strSQL += "@Fax,@FaxMandatory,@EMail,@EMailMandatory,@Web,@WebMandatory,";
            strSQL += "@Contact1ID,@Contact1IDMandatory,@Position1ID,@Position1IDMandatory,";
            strSQL += "@Contact2ID,@Contact2IDMandatory,@Position2ID,@Position2IDMandatory,";
            strSQL += "@TypeID,@TypeIDMandatory,@NominalID,@NominalIDMandatory,@VATID,@VATIDMandatory,";
            strSQL += "@CurrencyID,@CurrencyIDMandatory,@CreditTermsID,@CreditTermsIDMandatory,";
            strSQL += "@SettlementDays,@SettlementDaysMandatory,@SettlementDisc,@SettlementDiscMandatory,";
            strSQL += "@CreditLimit,@CreditLimitMandatory,@VATNumber,@VATNumberMandatory,";
            // Every earlier fragment ends in a comma so the concatenated lists stay valid; this
            // final entry in each list must not, or the statement fails to parse.
            strSQL += "@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn";
            strSQL += ")";

            // Declared outside the try so that the catch and finally blocks can reach them. Each
            // stays null until the line that assigns it has run.
            SqlCommand oCmd = null;
            SqlTransaction oTransaction = null;
            try
            {
                // Connection is a member of this class that other code can also use; the command
                // is bound to it before it is opened.
                oCmd = new SqlCommand(strSQL, Connection);
                // Only a closed connection is opened; an open one is reused as it is. The method
                // never closes it, so it stays open for later calls on the same object.
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                // BeginTransaction needs an open connection, which is why it follows the Open
                // check. If Open throws, oTransaction stays null and the catch skips the rollback.
                oTransaction = Connection.BeginTransaction();
                // SqlClient requires a command that runs on a connection with a pending local
                // transaction to carry that transaction. Without this assignment, ExecuteNonQuery
                // throws InvalidOperationException.
                oCmd.Transaction = oTransaction;
                // Parameters are declared with a type but no size; for VarChar the size is
                // inferred from each value when the command runs. Declaration and assignment are
                // done in two passes. A name missing from this list makes the indexer lookup below
                // throw IndexOutOfRangeException, which is not a SqlException and is not caught.
                oCmd.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@RefNoMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@FileAs", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@FileAsMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr11", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr11Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr12", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr12Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr13", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr13Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr14", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr14Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@City1", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@City1Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@County1", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@County1Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Country1", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Country1Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@PostCode1", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@PostCode1Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr21", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr21Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr22", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr22Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr23", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr23Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr24", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr24Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@City2", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@City2Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@County2", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@County2Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Country2", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Country2Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@PostCode2", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@PostCode2Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr31", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr31Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr32", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr32Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr33", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr33Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr34", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Addr34Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@City3", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@City3Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@County3", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@County3Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Country3", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Country3Mandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@PostCode3", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@PostCode3Mandatory", SqlDbType.VarChar));
                // The contact details and all Mandatory companions are plain VarChar, so any text,
                // including an empty string, is accepted here.
                oCmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@PhoneMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Mobile", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@MobileMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@FaxMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@EMail", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@EMailMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Web", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@WebMandatory", SqlDbType.VarChar));
                // The ID fields are Int parameters while their companions stay VarChar. The int
                // arguments cannot be null, so a value such as 0 is written as it is.
                oCmd.Parameters.Add(new SqlParameter("@Contact1ID", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@Contact1IDMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Position1ID", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@Position1IDMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Contact2ID", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@Contact2IDMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@Position2ID", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@Position2IDMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@TypeID", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@TypeIDMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@NominalIDMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@VATIDMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@CurrencyID", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@CurrencyIDMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@CreditTermsID", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@CreditTermsIDMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@SettlementDays", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@SettlementDaysMandatory", SqlDbType.VarChar));
                // SettlementDisc and CreditLimit are declared Decimal but receive double
                // arguments, so the provider converts each double when the command executes.
                oCmd.Parameters.Add(new SqlParameter("@SettlementDisc", SqlDbType.Decimal));
                oCmd.Parameters.Add(new SqlParameter("@SettlementDiscMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@CreditLimit", SqlDbType.Decimal));
                oCmd.Parameters.Add(new SqlParameter("@CreditLimitMandatory", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@VATNumber", SqlDbType.VarChar));
                oCmd.Parameters.Add(new SqlParameter("@VATNumberMandatory", SqlDbType.VarChar));
                // CreatedBy and LastChangedBy are Int and the two dates DateTime. All four receive
                // fixed values below rather than arguments.
                oCmd.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                oCmd.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                // Values are assigned straight from the arguments. A string argument that is null
                // leaves its parameter with no value, and SQL Server rejects the statement because
                // that parameter is not supplied; this surfaces as a SqlException and the method
                // returns false. An empty string is stored as an empty string.
                oCmd.Parameters["@RefNo"].Value = strRefNo;
                oCmd.Parameters["@RefNoMandatory"].Value = strRefNoMandatory;
                oCmd.Parameters["@FileAs"].Value = strFileAs;
                oCmd.Parameters["@FileAsMandatory"].Value = strFileAsMandatory;
                oCmd.Parameters["@Addr11"].Value = strAddr11;
                oCmd.Parameters["@Addr11Mandatory"].Value = strAddr11Mandatory;
                oCmd.Parameters["@Addr12"].Value = strAddr12;
                oCmd.Parameters["@Addr12Mandatory"].Value = strAddr12Mandatory;
                oCmd.Parameters["@Addr13"].Value = strAddr13;
                oCmd.Parameters["@Addr13Mandatory"].Value = strAddr13Mandatory;
                oCmd.Parameters["@Addr14"].Value = strAddr14;
                oCmd.Parameters["@Addr14Mandatory"].Value = strAddr14Mandatory;
                oCmd.Parameters["@City1"].Value = strCity1;
                oCmd.Parameters["@City1Mandatory"].Value = strCity1Mandatory;
                oCmd.Parameters["@County1"].Value = strCounty1;
                oCmd.Parameters["@County1Mandatory"].Value = strCounty1Mandatory;
                oCmd.Parameters["@Country1"].Value = strCountry1;
                oCmd.Parameters["@Country1Mandatory"].Value = strCountry1Mandatory;
                oCmd.Parameters["@PostCode1"].Value = strPostCode1;
                oCmd.Parameters["@PostCode1Mandatory"].Value = strPostCode1Mandatory;
                oCmd.Parameters["@Addr21"].Value = strAddr21;
                oCmd.Parameters["@Addr21Mandatory"].Value = strAddr21Mandatory;
                oCmd.Parameters["@Addr22"].Value = strAddr22;
                oCmd.Parameters["@Addr22Mandatory"].Value = strAddr22Mandatory;
                oCmd.Parameters["@Addr23"].Value = strAddr23;
                oCmd.Parameters["@Addr23Mandatory"].Value = strAddr23Mandatory;
                oCmd.Parameters["@Addr24"].Value = strAddr24;
                oCmd.Parameters["@Addr24Mandatory"].Value = strAddr24Mandatory;
                oCmd.Parameters["@City2"].Value = strCity2;
                oCmd.Parameters["@City2Mandatory"].Value = strCity2Mandatory;
                oCmd.Parameters["@County2"].Value = strCounty2;
                oCmd.Parameters["@County2Mandatory"].Value = strCounty2Mandatory;
                oCmd.Parameters["@Country2"].Value = strCountry2;
                oCmd.Parameters["@Country2Mandatory"].Value = strCountry2Mandatory;
                oCmd.Parameters["@PostCode2"].Value = strPostCode2;
                oCmd.Parameters["@PostCode2Mandatory"].Value = strPostCode2Mandatory;
                oCmd.Parameters["@Addr31"].Value = strAddr31;
                oCmd.Parameters["@Addr31Mandatory"].Value = strAddr31Mandatory;
                oCmd.Parameters["@Addr32"].Value = strAddr32;
                oCmd.Parameters["@Addr32Mandatory"].Value = strAddr32Mandatory;
                oCmd.Parameters["@Addr33"].Value = strAddr33;
                oCmd.Parameters["@Addr33Mandatory"].Value = strAddr33Mandatory;
                oCmd.Parameters["@Addr34"].Value = strAddr34;
                oCmd.Parameters["@Addr34Mandatory"].Value = strAddr34Mandatory;
                // The third address block repeats the pattern of the first two, so a change to one
                // block's columns usually needs the same change in the other two.
                oCmd.Parameters["@City3"].Value = strCity3;
                oCmd.Parameters["@City3Mandatory"].Value = strCity3Mandatory;
                oCmd.Parameters["@County3"].Value = strCounty3;
                oCmd.Parameters["@County3Mandatory"].Value = strCounty3Mandatory;
                oCmd.Parameters["@Country3"].Value = strCountry3;
                oCmd.Parameters["@Country3Mandatory"].Value = strCountry3Mandatory;
                oCmd.Parameters["@PostCode3"].Value = strPostCode3;
                oCmd.Parameters["@PostCode3Mandatory"].Value = strPostCode3Mandatory;
                oCmd.Parameters["@Phone"].Value = strPhone;
                oCmd.Parameters["@PhoneMandatory"].Value = strPhoneMandatory;
                oCmd.Parameters["@Mobile"].Value = strMobile;
                oCmd.Parameters["@MobileMandatory"].Value = strMobileMandatory;
                oCmd.Parameters["@Fax"].Value = strFax;
                oCmd.Parameters["@FaxMandatory"].Value = strFaxMandatory;
                oCmd.Parameters["@EMail"].Value = strEMail;
                oCmd.Parameters["@EMailMandatory"].Value = strEMailMandatory;
                oCmd.Parameters["@Web"].Value = strWeb;
                oCmd.Parameters["@WebMandatory"].Value = strWebMandatory;
                // The int arguments are boxed into Value. Nothing here checks that an ID is
                // positive or refers to an existing row.
                oCmd.Parameters["@Contact1ID"].Value = intContact1ID;
                oCmd.Parameters["@Contact1IDMandatory"].Value = strContact1IDMandatory;
                oCmd.Parameters["@Position1ID"].Value = intPosition1ID;
                oCmd.Parameters["@Position1IDMandatory"].Value = strPosition1IDMandatory;
                oCmd.Parameters["@Contact2ID"].Value = intContact2ID;
                oCmd.Parameters["@Contact2IDMandatory"].Value = strContact2IDMandatory;
                oCmd.Parameters["@Position2ID"].Value = intPosition2ID;
                oCmd.Parameters["@Position2IDMandatory"].Value = strPosition2IDMandatory;
                oCmd.Parameters["@TypeID"].Value = intTypeID;
                oCmd.Parameters["@TypeIDMandatory"].Value = strTypeIDMandatory;
                oCmd.Parameters["@NominalID"].Value = intNominalID;
                oCmd.Parameters["@NominalIDMandatory"].Value = strNominalIDMandatory;
                oCmd.Parameters["@VATID"].Value = intVATID;
                oCmd.Parameters["@VATIDMandatory"].Value = strVATIDMandatory;
                oCmd.Parameters["@CurrencyID"].Value = intCurrencyID;
                oCmd.Parameters["@CurrencyIDMandatory"].Value = strCurrencyIDMandatory;
                oCmd.Parameters["@CreditTermsID"].Value = intCreditTermsID;
                // The argument strCreditTermMandatory feeds the CreditTermsIDMandatory parameter.
                // The names differ, but the binding goes only by the parameter name used on this
                // line.
                oCmd.Parameters["@CreditTermsIDMandatory"].Value = strCreditTermMandatory;
                oCmd.Parameters["@SettlementDays"].Value = intSettlementDays;
                oCmd.Parameters["@SettlementDaysMandatory"].Value = strSettlementDaysMandatory;
                // dblSettlementDisc and dblCreditLimit are held as doubles in Value and only
                // converted to the Decimal type declared above when the command is sent.
                oCmd.Parameters["@SettlementDisc"].Value = dblSettlementDisc;
                oCmd.Parameters["@SettlementDiscMandatory"].Value = strSettlementDiscMandatory;
                oCmd.Parameters["@CreditLimit"].Value = dblCreditLimit;
                oCmd.Parameters["@CreditLimitMandatory"].Value = strCreditLimitMandatory;
                oCmd.Parameters["@VATNumber"].Value = strVATNumber;
                oCmd.Parameters["@VATNumberMandatory"].Value = strVATNumberMandatory;
                // Both user audit columns receive 0 on every insert, whoever calls the method.
                oCmd.Parameters["@CreatedBy"].Value = 0;
                // DateTime.Today is the local date at midnight, so a call at 15:30 stores that
                // day's date with time 00:00:00. It is read twice, so CreatedOn and LastChangedOn
                // hold the same date unless the call straddles midnight.
                oCmd.Parameters["@CreatedOn"].Value = DateTime.Today;
                oCmd.Parameters["@LastChangedBy"].Value = 0;
                oCmd.Parameters["@LastChangedOn"].Value = DateTime.Today;

                // Runs the single INSERT inside the transaction; the affected-row count it returns
                // is not used. Constraint violations, a missing column or an unsupplied parameter
                // surface here as a SqlException.
                oCmd.ExecuteNonQuery();
                // Commits only after the insert has succeeded. A SqlException thrown by Commit
                // itself is handled by the same catch below.
                oTransaction.Commit();
            }
            catch (SqlException oMyException)
            {
                // The full exception text, including the stack trace, is kept in ErrorMsg for the
                // caller to read after a false result. This method writes it only on failure and
                // does not clear it on success.
                ErrorMsg = oMyException.ToString();
                // The null check covers failures before BeginTransaction ran, such as
                // Connection.Open throwing, where there is nothing to roll back.
                if (oTransaction != null)
                {
                    oTransaction.Rollback();
                }
                // The return false below takes effect only after the finally block has also run,
                // so the cursor is reset and the transaction disposed before the caller sees the
                // result.
                oCmd.Dispose();
                return false;
            }
            finally
            {
                // Runs after success, after the catch and when an uncaught exception passes
                // through. The command is disposed on each of these paths.
                oCmd.Dispose();
                // A transaction exists only if BeginTransaction ran. After Commit or Rollback,
                // Dispose just releases the object.
                if (oTransaction != null)
                {
                    oTransaction.Dispose();
                }
                // Restores the normal pointer set at the start of the method, including when an
                // exception passes on to the caller.
                Cursor.Current = Cursors.Default;
            }

            // Reached only when the try block completed, meaning the row was inserted and the
            // transaction committed.
            return true;
        }
    }
}
