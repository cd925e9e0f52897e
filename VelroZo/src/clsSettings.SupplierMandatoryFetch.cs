/*
 * Fills a caller-supplied array of 44 supplier field records, each pairing a display label with a
 * value and a flag read from a matching "Mandatory" column. When HasMandatoryData reports stored
 * settings, the method reads every row of the SUPPLIERMANDATORY table through the class's shared
 * Connection. It turns stored IDs into display text through PopulateDescription and
 * GetVATCodeRate, then writes the slots in a fixed label order. Otherwise it writes the same
 * labels with blank or zero values and no field marked mandatory. The array is written in place,
 * so the caller must allocate at least 44 elements before the call, and a SQL error is reported
 * through ErrorMsg rather than thrown.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
    public partial class clsSettings
    {
        #region Settings region
        
        #region Supplier records
        #region FetchSupplierMandatoryData method

        /// <summary>
        /// Fetch mandatory Supplier data.
        /// </summary>
        /// <param name="SupplierMandatoryRecords">SupplierMandatoryRecords</param>
        public void FetchSupplierMandatoryData(ref SupplierMandatoryRecord[] SupplierMandatoryRecords)
        {
            // The wait cursor covers the whole fetch, but it is set back to the default only on
            // the path where reading finishes, not in the catch or finally blocks.
            Cursor.Current = Cursors.WaitCursor;
            
            // Both branches write the same 44 labels at the same indices, so a change to one list
            // has to be matched in the other.
            if (HasMandatoryData("SupplierMandatory"))
            {
                // These five optional IDs are declared outside the row loop, so when a row's value
                // fails to parse, the variable keeps the previous row's value, or 0 on the first
                // row, and that value is then passed to PopulateDescription.
                int lTypeID = 0;
                int lContact1ID = 0;
                int lContact2ID = 0;
                int lPosition1ID = 0;
                int lPosition2ID = 0;
                // Fetch SUPPLIERMANDATORIES
                String SQL = "SELECT * FROM SUPPLIERMANDATORY";

                // The command runs on the shared Connection field, which this method opens if
                // needed but never closes, so the connection stays open after the call.
                SqlCommand Command1 = new SqlCommand(SQL, Connection);
                // Reader starts as null so the finally block can tell whether ExecuteReader ever
                // returned.
                SqlDataReader Reader = null;

                try
                {
                    const string decimalString = "0.00";

                    // Only a Closed connection is opened; a connection in any other state is used
                    // as it is.
                    if (Connection.State == ConnectionState.Closed)
                    {
                        Connection.Open();
                    }

                    // SELECT * returns all columns and the loop reads them by name, so a column
                    // missing from the table makes the reader's indexer throw
                    // IndexOutOfRangeException.
                    Reader = Command1.ExecuteReader();

                    // Every row overwrites the same slots 0 to 43, so with several rows the last
                    // row read wins; with no rows the array is left exactly as the caller passed
                    // it.
                    while (Reader.Read())
                    {
                        // These five numeric columns are parsed without a guard: a NULL becomes an
                        // empty string through DBNull.ToString, and int.Parse then throws
                        // FormatException, which the SqlException handler does not catch, so the
                        // exception leaves the method after the finally block closes the reader.
                        int lNominalID = int.Parse(Reader["NominalID"].ToString());
                        int lVATID = int.Parse(Reader["VATID"].ToString());
                        int lCurrencyID = int.Parse(Reader["CurrencyID"].ToString());
                        int lCreditTermsID = int.Parse(Reader["CreditTermsID"].ToString());
                        int lSettlementDays = int.Parse(Reader["SettlementDays"].ToString());
                        // Each optional ID is parsed inside its own catch-all block, so a NULL or
                        // non-numeric type, contact or position column is passed over and the rest
                        // of the row still loads.
                        try
                        {
                            lTypeID = int.Parse(Reader["TypeID"].ToString());
                        }
                        catch
                        {
                            // Not a number.
                        }
                        try
                        {
                            lContact1ID = int.Parse(Reader["Contact1ID"].ToString());
                        }
                        catch
                        {
                            // Not a number.
                        }
                        try
                        {
                            lPosition1ID = int.Parse(Reader["Position1ID"].ToString());
                        }
                        catch
                        {
                            // Not a number.
                        }
                        try
                        {
                            lContact2ID = int.Parse(Reader["Contact2ID"].ToString());
                        }
                        catch
                        {
                            // Not a number.
                        }
                        try
                        {
                            lPosition2ID = int.Parse(Reader["Position2ID"].ToString());
                        }
                        catch
                        {
                            // Not a number.
                        }
                        // Both amounts are parsed with the current culture, the same culture the
                        // reader's value was turned into text with; a NULL here throws just like
                        // the required IDs above.
                        double lSettlementDisc = double.Parse(Reader["SettlementDisc"].ToString());
                        double lCreditLimit = double.Parse(Reader["CreditLimit"].ToString());
                        // Each ID is passed with a category name to PopulateDescription, and the
                        // returned text, not the ID, is what slots 31 to 39 hold.
                        String lNominal = PopulateDescription("NominalAnalysis", lNominalID);
                        // Only the VAT value goes through GetVATCodeRate instead of
                        // PopulateDescription.
                        String lVAT = GetVATCodeRate(lVATID);
                        String lCurrency = PopulateDescription("Currency", lCurrencyID);
                        String lCreditTerms = PopulateDescription("CreditTerms", lCreditTermsID);
                        String lType = PopulateDescription("SupplierType", lTypeID);
                        // Both contacts resolve against the same "Name" category, and both
                        // positions resolve against "Position".
                        String lContact1 = PopulateDescription("Name", lContact1ID);
                        String lPosition1 = PopulateDescription("Position", lPosition1ID);
                        String lContact2 = PopulateDescription("Name", lContact2ID);
                        String lPosition2 = PopulateDescription("Position", lPosition2ID);

                        // A flag is true only for the exact text "Yes": "yes", "Y" or a NULL
                        // column, which becomes an empty string, all give false. Slots 0 to 30
                        // copy the column text directly, so a NULL value shows up as an empty
                        // string.
                        SupplierMandatoryRecords[0] = new SupplierMandatoryRecord("Ref. No.", Reader["RefNo"].ToString(), Reader["RefNoMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[1] = new SupplierMandatoryRecord("File As", Reader["FileAs"].ToString(), Reader["FileAsMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[2] = new SupplierMandatoryRecord("Business Address1", Reader["Addr11"].ToString(), Reader["Addr11Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[3] = new SupplierMandatoryRecord("Business Address2", Reader["Addr12"].ToString(), Reader["Addr12Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[4] = new SupplierMandatoryRecord("Business Address3", Reader["Addr13"].ToString(), Reader["Addr13Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[5] = new SupplierMandatoryRecord("Business Address4", Reader["Addr14"].ToString(), Reader["Addr14Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[6] = new SupplierMandatoryRecord("Business City", Reader["City1"].ToString(), Reader["City1Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[7] = new SupplierMandatoryRecord("Business County", Reader["County1"].ToString(), Reader["County1Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[8] = new SupplierMandatoryRecord("Business Post Code", Reader["PostCode1"].ToString(), Reader["PostCode1Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[9] = new SupplierMandatoryRecord("Business Country", Reader["Country1"].ToString(), Reader["Country1Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[10] = new SupplierMandatoryRecord("Home Address1", Reader["Addr21"].ToString(), Reader["Addr21Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[11] = new SupplierMandatoryRecord("Home Address2", Reader["Addr22"].ToString(), Reader["Addr22Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[12] = new SupplierMandatoryRecord("Home Address3", Reader["Addr23"].ToString(), Reader["Addr23Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[13] = new SupplierMandatoryRecord("Home Address4", Reader["Addr24"].ToString(), Reader["Addr24Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[14] = new SupplierMandatoryRecord("Home City", Reader["City2"].ToString(), Reader["City2Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[15] = new SupplierMandatoryRecord("Home County", Reader["County2"].ToString(), Reader["County2Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[16] = new SupplierMandatoryRecord("Home Post Code", Reader["PostCode2"].ToString(), Reader["PostCode2Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[17] = new SupplierMandatoryRecord("Home Country", Reader["Country2"].ToString(), Reader["Country2Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[18] = new SupplierMandatoryRecord("Other Address1", Reader["Addr31"].ToString(), Reader["Addr31Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[19] = new SupplierMandatoryRecord("Other Address2", Reader["Addr32"].ToString(), Reader["Addr32Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[20] = new SupplierMandatoryRecord("Other Address3", Reader["Addr33"].ToString(), Reader["Addr33Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[21] = new SupplierMandatoryRecord("Other Address4", Reader["Addr34"].ToString(), Reader["Addr34Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[22] = new SupplierMandatoryRecord("Other City", Reader["City3"].ToString(), Reader["City3Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[23] = new SupplierMandatoryRecord("Other County", Reader["County3"].ToString(), Reader["County3Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[24] = new SupplierMandatoryRecord("Other Post Code", Reader["PostCode3"].ToString(), Reader["PostCode3Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[25] = new SupplierMandatoryRecord("Other Country", Reader["Country3"].ToString(), Reader["Country3Mandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[26] = new SupplierMandatoryRecord("Phone", Reader["Phone"].ToString(), Reader["PhoneMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[27] = new SupplierMandatoryRecord("Mobile", Reader["Mobile"].ToString(), Reader["MobileMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[28] = new SupplierMandatoryRecord("Fax", Reader["Fax"].ToString(), Reader["FaxMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[29] = new SupplierMandatoryRecord("E-Mail", Reader["EMail"].ToString(), Reader["EMailMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[30] = new SupplierMandatoryRecord("Web", Reader["Web"].ToString(), Reader["WebMandatory"].ToString() == "Yes");
                        // From here on, the value is the description resolved above, and the flag
                        // column name carries an "ID" infix, as in Contact1IDMandatory.
                        SupplierMandatoryRecords[31] = new SupplierMandatoryRecord("Contact1", lContact1, Reader["Contact1IDMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[32] = new SupplierMandatoryRecord("Position1", lPosition1, Reader["Position1IDMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[33] = new SupplierMandatoryRecord("Contact2", lContact2, Reader["Contact2IDMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[34] = new SupplierMandatoryRecord("Position2", lPosition2, Reader["Position2IDMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[35] = new SupplierMandatoryRecord("Supplier Type", lType, Reader["TypeIDMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[36] = new SupplierMandatoryRecord("Nominal Code", lNominal, Reader["NominalIDMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[37] = new SupplierMandatoryRecord("VAT", lVAT, Reader["VATIDMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[38] = new SupplierMandatoryRecord("Currency", lCurrency, Reader["CurrencyIDMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[39] = new SupplierMandatoryRecord("Credit Terms", lCreditTerms, Reader["CreditTermsIDMandatory"].ToString() == "Yes");
                        // Settlement days is rebuilt from the parsed int, so a stored "030" or "
                        // 30" is shown as "30".
                        SupplierMandatoryRecords[40] = new SupplierMandatoryRecord("Settlement Days", lSettlementDays.ToString(), Reader["SettlementDaysMandatory"].ToString() == "Yes");
                        // Both amounts use the two-decimal format, so a stored 2.5 becomes "2.50"
                        // and 1500 becomes "1500.00", with the decimal separator taken from the
                        // current culture.
                        SupplierMandatoryRecords[41] = new SupplierMandatoryRecord("Settlement Discount", lSettlementDisc.ToString(decimalString), Reader["SettlementDiscMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[42] = new SupplierMandatoryRecord("Credit Limit", lCreditLimit.ToString(decimalString), Reader["CreditLimitMandatory"].ToString() == "Yes");
                        SupplierMandatoryRecords[43] = new SupplierMandatoryRecord("VAT Number", Reader["VATNumber"].ToString(), Reader["VATNumberMandatory"].ToString() == "Yes");
                    }
                    // The reader is closed before the command is disposed, so the finally block
                    // sees IsClosed as true and skips its own close.
                    Reader.Close();

                    Cursor.Current = Cursors.Default;

                    // The command is disposed here and in the SqlException handler only; an
                    // exception of any other type leaves it undisposed.
                    Command1.Dispose();
                }
                catch (SqlException SQLexc)
                {
                    // The full exception text, stack trace included, goes to the ErrorMsg field
                    // for the caller to inspect. The array keeps whatever slots were written
                    // before the failure, and the wait cursor stays set.
                    ErrorMsg = SQLexc.ToString();

                    Command1.Dispose();
                }
                finally
                {
                    // This covers two cases: ExecuteReader never ran, so Reader is still null, or
                    // an exception left the reader open partway through the loop.
                    if (Reader != null && !Reader.IsClosed)
                    {
                        Reader.Close();
                    }
                }
            }
            else
            {
                // Without stored settings, every field gets an empty value and is marked not
                // mandatory.
                SupplierMandatoryRecords[0] = new SupplierMandatoryRecord("Ref. No.", "", false);
                SupplierMandatoryRecords[1] = new SupplierMandatoryRecord("File As", "", false);
                SupplierMandatoryRecords[2] = new SupplierMandatoryRecord("Business Address1", "", false);
                SupplierMandatoryRecords[3] = new SupplierMandatoryRecord("Business Address2", "", false);
                SupplierMandatoryRecords[4] = new SupplierMandatoryRecord("Business Address3", "", false);
                SupplierMandatoryRecords[5] = new SupplierMandatoryRecord("Business Address4", "", false);
                SupplierMandatoryRecords[6] = new SupplierMandatoryRecord("Business City", "", false);
                SupplierMandatoryRecords[7] = new SupplierMandatoryRecord("Business County", "", false);
                SupplierMandatoryRecords[8] = new SupplierMandatoryRecord("Business Post Code", "", false);
                SupplierMandatoryRecords[9] = new SupplierMandatoryRecord("Business Country", "", false);
                SupplierMandatoryRecords[10] = new SupplierMandatoryRecord("Home Address1", "", false);
                SupplierMandatoryRecords[11] = new SupplierMandatoryRecord("Home Address2", "", false);
                SupplierMandatoryRecords[12] = new SupplierMandatoryRecord("Home Address3", "", false);
                SupplierMandatoryRecords[13] = new SupplierMandatoryRecord("Home Address4", "", false);
                SupplierMandatoryRecords[14] = new SupplierMandatoryRecord("Home City", "", false);
                SupplierMandatoryRecords[15] = new SupplierMandatoryRecord("Home County", "", false);
                SupplierMandatoryRecords[16] = new SupplierMandatoryRecord("Home Post Code", "", false);
                SupplierMandatoryRecords[17] = new SupplierMandatoryRecord("Home Country", "", false);
                SupplierMandatoryRecords[18] = new SupplierMandatoryRecord("Other Address1", "", false);
                SupplierMandatoryRecords[19] = new SupplierMandatoryRecord("Other Address2", "", false);
                SupplierMandatoryRecords[20] = new SupplierMandatoryRecord("Other Address3", "", false);
                SupplierMandatoryRecords[21] = new SupplierMandatoryRecord("Other Address4", "", false);
                SupplierMandatoryRecords[22] = new SupplierMandatoryRecord("Other City", "", false);
                SupplierMandatoryRecords[23] = new SupplierMandatoryRecord("Other County", "", false);
                SupplierMandatoryRecords[24] = new SupplierMandatoryRecord("Other Post Code", "", false);
                SupplierMandatoryRecords[25] = new SupplierMandatoryRecord("Other Country", "", false);
                SupplierMandatoryRecords[26] = new SupplierMandatoryRecord("Phone", "", false);
                SupplierMandatoryRecords[27] = new SupplierMandatoryRecord("Mobile", "", false);
                SupplierMandatoryRecords[28] = new SupplierMandatoryRecord("Fax", "", false);
                SupplierMandatoryRecords[29] = new SupplierMandatoryRecord("E-Mail", "", false);
                SupplierMandatoryRecords[30] = new SupplierMandatoryRecord("Web", "", false);
                SupplierMandatoryRecords[31] = new SupplierMandatoryRecord("Contact1", "", false);
                SupplierMandatoryRecords[32] = new SupplierMandatoryRecord("Position1", "", false);
                SupplierMandatoryRecords[33] = new SupplierMandatoryRecord("Contact2", "", false);
                SupplierMandatoryRecords[34] = new SupplierMandatoryRecord("Position2", "", false);
                SupplierMandatoryRecords[35] = new SupplierMandatoryRecord("Supplier Type", "", false);
                SupplierMandatoryRecords[36] = new SupplierMandatoryRecord("Nominal Code", "", false);
                SupplierMandatoryRecords[37] = new SupplierMandatoryRecord("VAT", "", false);
                SupplierMandatoryRecords[38] = new SupplierMandatoryRecord("Currency", "", false);
                SupplierMandatoryRecords[39] = new SupplierMandatoryRecord("Credit Terms", "", false);
                // The three numeric fields get zero values shaped like the stored path's output,
                // an integer for days and two decimals for the amounts.
                SupplierMandatoryRecords[40] = new SupplierMandatoryRecord("Settlement Days", "0", false);
                SupplierMandatoryRecords[41] = new SupplierMandatoryRecord("Settlement Discount", "0.00", false);
                SupplierMandatoryRecords[42] = new SupplierMandatoryRecord("Credit Limit", "0.00", false);
                SupplierMandatoryRecords[43] = new SupplierMandatoryRecord("VAT Number", "", false);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
