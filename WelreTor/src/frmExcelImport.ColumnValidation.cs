/*
 * Checks whether a sheet loaded into a DataTable has every column heading that one of five import
 * templates needs (Bill, Client, Staff, Supplier or Job), and writes a message naming any absent
 * ones into the form field strColumn. ValidColumn takes only the first row, picks a heading list
 * by switching on the template name, and probes each heading through the row's string indexer,
 * treating a failed lookup as an absent heading. Missing names are appended to a local string in
 * template order. After the last probe of the chosen list, that string is trimmed, loses its final
 * comma and is joined to a fixed prefix. Besides strColumn, the method shares state with the form
 * through rbtn_Client, whose checked state adds two headings to the Client list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using ExcelDataReader;
using VelroZo;
using NorbeLor;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace WelreTor
{
    public partial class frmExcelImport : Form
    {
        /// <summary>
        /// Reports which headings the template named by option needs but the table lacks. The
        /// result is carried only in strColumn. The method returns true on every path, so a caller
        /// has to read strColumn rather than the return value. strColumn is never cleared here.
        /// When nothing is missing, when the table has no rows, or when option is not recognised,
        /// strColumn keeps whatever it held before the call, and the caller must reset it to avoid
        /// seeing an earlier message.
        /// </summary>
        private bool ValidColumn(string option, System.Data.DataTable dtbl)
        {
            // Builds a list of missing headings in which every entry ends with a comma. So
            // whenever anything was added, the value ends in a comma once trailing spaces are
            // trimmed.
            string strHeader = "";
            // Column names belong to the table, not to a row, so looking them up through one row
            // tests the whole sheet. With zero rows the body never runs: no heading is checked and
            // nothing is reported, even if every heading is absent.
            foreach (DataRow dr in dtbl.Rows)
            {
                // option must equal one of the five case labels exactly, including letter case.
                // Any other value skips every check and still returns true.
                switch (option)
                {
                    #region Bill Import
                    // Bill template: thirteen headings, all required whatever the form state.
                    case "Bill":
                        // Each try block exists only for the column lookup. DataRow's string
                        // indexer throws when the table has no column of that name, and the catch
                        // turns that into a missing-heading entry. The empty if body and the value
                        // test never decide anything. An empty cell reads as DBNull, whose
                        // ToString is an empty string, so blank values pass and only absent
                        // headings are reported. The catch is untyped, so any exception raised
                        // while reading the cell is also reported as that heading missing.
                        try
                        {
                            // The indexer tries an exact name first and then falls back to a
                            // case-insensitive match, so "invoice no" also passes. Spaces and
                            // punctuation get no such allowance: a column named "Invoice No " with
                            // a trailing space is reported missing.
                            if (dr["Invoice No"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Invoice No,"; }
                        // Entries are appended in the order of these blocks, so the message lists
                        // missing headings in template order, not in the order they appear in the
                        // sheet.
                        try
                        {
                            // "Client Code" has a space inside, so a sheet heading "ClientCode" is
                            // reported missing, while "client code" passes through the case
                            // fallback. The Job template probes the same spelling, so one sheet
                            // heading satisfies both. With Invoice No and Client Code both
                            // missing, strHeader becomes "Invoice No,Client Code, " and the
                            // message lists "Invoice No,Client Code".
                            if (dr["Client Code"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Client Code, "; }
                        // The Supplier template probes "Name" and the Client template probes
                        // "NAME". To the indexer these are one heading, since only letter case
                        // differs. Here the label ends in a comma with no space, so the next
                        // missing label follows it directly.
                        try
                        {
                            if (dr["Name"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Name,"; }
                        // "Date" is matched as a whole name, so a sheet heading such as "Bill
                        // Date" or "Invoice Date" does not satisfy it. The Job template also needs
                        // a plain "Date" heading. The cell may hold any text, including something
                        // that is not a date, because its value is never examined.
                        try
                        {
                            if (dr["Date"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Date, "; }
                        // The Job template needs "Job Code" with exactly this spelling, including
                        // the space, so a sheet laid out for one template can carry this heading
                        // for the other.
                        try
                        {
                            if (dr["Job Code"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Job Code, "; }
                        // Only the abbreviated form counts. A sheet heading "Nominal Code" or
                        // "NomCode" is reported as "Nom Code" missing, while "NOM CODE" passes
                        // through the case fallback.
                        try
                        {
                            if (dr["Nom Code"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Nom Code, "; }
                        // This heading has no space, unlike "VAT Rate" just after it. "VatCode" or
                        // "vatcode" passes through the case fallback, but "VAT Code" with a space
                        // does not.
                        try
                        {
                            if (dr["VATCODE"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "VATCODE, "; }
                        // The space is required here, so "VATRate" fails. The Supplier template's
                        // "DefaultVATRate" is a different name and does not satisfy this heading.
                        try
                        {
                            if (dr["VAT Rate"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "VAT Rate, "; }
                        // The three amount headings are probed one by one, and nothing here
                        // compares the net, VAT and gross values with each other. With Net Amount
                        // and VAT Amount both missing, strHeader gains "Net Amount,VAT Amount, ",
                        // which appears in the message as "Net Amount,VAT Amount".
                        try
                        {
                            if (dr["Net Amount"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Net Amount,"; }
                        // A missing "VAT Amount" is reported on its own even when "VAT Rate" and
                        // "Net Amount" are present. No heading is inferred from the others.
                        try
                        {
                            if (dr["VAT Amount"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "VAT Amount, "; }
                        // If only the last three Bill headings are missing, strHeader is "Gross
                        // Amount, Proforma (Yes/No), Ignore WIP(Yes/NO), ", and the message ends
                        // "Gross Amount, Proforma (Yes/No), Ignore WIP(Yes/NO)".
                        try
                        {
                            if (dr["Gross Amount"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Gross Amount, "; }
                        // The reported label is spelled exactly like the lookup, so a heading
                        // copied from the message satisfies this check next time. The slash and
                        // brackets are ordinary characters to the indexer and need no escaping.
                        try
                        {
                            // The bracketed text is part of the heading and has to be present
                            // exactly, including the space before the bracket.
                            if (dr["Proforma (Yes/No)"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Proforma (Yes/No), "; }
                        // When this is the only missing heading, strHeader is "Ignore WIP(Yes/NO),
                        // ". Trimming gives "Ignore WIP(Yes/NO),", and dropping the final
                        // character leaves "Ignore WIP(Yes/NO)" at the end of the message.
                        try
                        {
                            // Unlike the heading above, there is no space before the bracket here,
                            // and it ends in "NO". Because of the case-insensitive fallback, a
                            // sheet heading ending "(Yes/No)" still matches, but "Ignore WIP
                            // (Yes/No)" with a space does not.
                            if (dr["Ignore WIP(Yes/NO)"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Ignore WIP(Yes/NO), "; }
                        // The Trim test is what detects an empty list. Every label contains a
                        // comma, so any missing heading makes the trimmed string non-empty. That
                        // string then ends in a comma, so Substring can safely drop its last
                        // character. Example: with Invoice No, Name and Date missing, strHeader is
                        // "Invoice No,Name,Date, ". Trimmed, that is "Invoice No,Name,Date,", and
                        // the message ends "heading :Invoice No,Name,Date". Labels without a space
                        // after the comma run straight into the next one.
                        if (strHeader.Trim() != "")
                            strColumn = "  New Drive Standard excel import Template Bills invalid heading :" + strHeader.Trim().Substring(0, strHeader.Trim().Length - 1);

                        // This break leaves only the switch. Control then reaches the break that
                        // follows the switch, and that break ends the foreach after the first row.
                        break;
                    #endregion
                    #region Client Import
                    // Client template. Labels here start with a space, except those from
                    // BusinessAddress1 to StatementCounty. Where two spaced labels meet, the
                    // message shows two spaces after the comma. The leading space of the first
                    // entry is removed by Trim.
                    case "Client":
                        // Every Client heading is probed even after earlier ones fail. A sheet
                        // made for another template can therefore produce a message naming most of
                        // the 86 headings that are always checked, or of the 88 checked when
                        // rbtn_Client is on. With only NAME missing, the message ends "heading
                        // :Name".
                        try
                        {
                            // Client headings are written in upper case, but the case-insensitive
                            // fallback lets mixed-case sheet headings such as "Name" or "Code"
                            // satisfy them.
                            if (dr["NAME"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Name, "; }
                        // The Supplier template probes "Code". Since only letter case differs, one
                        // sheet heading satisfies both lookups. The label reports it in mixed case
                        // as "Code", not in the upper-case form that is looked up.
                        try
                        {
                            if (dr["CODE"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Code, "; }
                        // "OtherRef" is one word. A sheet heading "Other Ref" is reported missing,
                        // while "OTHERREF" passes.
                        try
                        {
                            if (dr["OtherRef"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " OtherRef, "; }
                        // TaxRef1 to TaxRef4 are four separate blocks, each reporting its own
                        // name. A sheet with only TaxRef1 and TaxRef2 gets "TaxRef3,  TaxRef4" in
                        // the message, with two spaces because each label starts with one.
                        try
                        {
                            if (dr["TaxRef1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " TaxRef1, "; }
                        try
                        {
                            if (dr["TaxRef2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " TaxRef2, "; }
                        try
                        {
                            if (dr["TaxRef3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " TaxRef3, "; }
                        try
                        {
                            if (dr["TaxRef4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " TaxRef4, "; }
                        // "CLIENTTYPE" is matched as one word. "ClientType" passes through the
                        // case fallback, but "Client Type" with a space is reported missing. The
                        // same holds for ENTITYTYPE just below.
                        try
                        {
                            if (dr["CLIENTTYPE"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " CLIENTTYPE, "; }
                        try
                        {
                            if (dr["ENTITYTYPE"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " ENTITYTYPE, "; }
                        // The eight Business headings, from BusinessAddress1 to BusinessPostCode,
                        // are the same names the Supplier template probes after "Ref. No", with
                        // identical labels. One heading row can satisfy both templates for this
                        // group.
                        try
                        {
                            // From here to StatementCounty the labels have no leading space.
                            // Entries in this range follow the previous one after a single space.
                            if (dr["BusinessAddress1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessAddress1, "; }
                        try
                        {
                            if (dr["BusinessAddress2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessAddress2, "; }
                        try
                        {
                            if (dr["BusinessAddress3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessAddress3, "; }
                        try
                        {
                            if (dr["BusinessAddress4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessAddress4, "; }
                        try
                        {
                            if (dr["BusinessCity"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessCity, "; }
                        try
                        {
                            if (dr["BusinessCounty"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessCounty, "; }
                        // In every address group Country is probed before PostCode, and missing
                        // names appear in that order, so a message may read "BusinessCountry,
                        // BusinessPostCode".
                        try
                        {
                            if (dr["BusinessCountry"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessCountry, "; }
                        try
                        {
                            if (dr["BusinessPostCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessPostCode, "; }
                        // The Registered group repeats the Business pattern under its own prefix:
                        // four numbered address lines, then City, County, Country and PostCode,
                        // eight headings in all.
                        try
                        {
                            if (dr["RegisteredAddress1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "RegisteredAddress1, "; }
                        try
                        {
                            if (dr["RegisteredAddress2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "RegisteredAddress2, "; }
                        try
                        {
                            if (dr["RegisteredAddress3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "RegisteredAddress3, "; }
                        try
                        {
                            if (dr["RegisteredAddress4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "RegisteredAddress4, "; }
                        try
                        {
                            if (dr["RegisteredCity"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "RegisteredCity, "; }
                        try
                        {
                            if (dr["RegisteredCounty"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "RegisteredCounty, "; }
                        try
                        {
                            if (dr["RegisteredCountry"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "RegisteredCountry, "; }
                        try
                        {
                            if (dr["RegisteredPostCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "RegisteredPostCode, "; }
                        // The Billing group has the same eight-heading shape. Each heading is
                        // checked on its own, so a sheet with BillingAddress1 to BillingAddress3
                        // but no BillingAddress4 reports only the fourth.
                        try
                        {
                            if (dr["BillingAddress1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BillingAddress1, "; }
                        try
                        {
                            if (dr["BillingAddress2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BillingAddress2, "; }
                        try
                        {
                            if (dr["BillingAddress3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BillingAddress3, "; }
                        try
                        {
                            if (dr["BillingAddress4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BillingAddress4, "; }
                        try
                        {
                            if (dr["BillingCity"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BillingCity, "; }
                        try
                        {
                            if (dr["BillingCounty"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BillingCounty, "; }
                        try
                        {
                            if (dr["BillingCountry"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BillingCountry, "; }
                        try
                        {
                            if (dr["BillingPostCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BillingPostCode, "; }
                        try
                        {
                            if (dr["StatementAddress1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "StatementAddress1, "; }
                        try
                        {
                            if (dr["StatementAddress2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "StatementAddress2, "; }
                        try
                        {
                            if (dr["StatementAddress3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "StatementAddress3, "; }
                        try
                        {
                            if (dr["StatementAddress4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "StatementAddress4, "; }
                        try
                        {
                            if (dr["StatementCity"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "StatementCity, "; }
                        // With StatementCounty and StatementCountry both missing, the text reads
                        // "StatementCounty,  StatementCountry". The two spaces are the first
                        // label's trailing space plus the second label's leading one.
                        try
                        {
                            if (dr["StatementCounty"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "StatementCounty, "; }
                        try
                        {
                            // From StatementCountry onwards the labels go back to starting with a
                            // space.
                            if (dr["StatementCountry"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " StatementCountry, "; }
                        try
                        {
                            if (dr["StatementPostCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " StatementPostCode, "; }
                        // The Other group here uses an "Other" prefix, from "OtherAddress1" to
                        // "OtherPostCode", while the Supplier template uses suffixes such as
                        // "ADDRESS1_Other1". Headings written for one template do not satisfy the
                        // other for this group.
                        try
                        {
                            if (dr["OtherAddress1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " OtherAddress1, "; }
                        try
                        {
                            if (dr["OtherAddress2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " OtherAddress2, "; }
                        try
                        {
                            if (dr["OtherAddress3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " OtherAddress3, "; }
                        try
                        {
                            if (dr["OtherAddress4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " OtherAddress4, "; }
                        try
                        {
                            if (dr["OtherCity"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " OtherCity, "; }
                        try
                        {
                            if (dr["OtherCounty"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " OtherCounty, "; }
                        try
                        {
                            if (dr["OtherCountry"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " OtherCountry, "; }
                        try
                        {
                            if (dr["OtherPostCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " OtherPostCode, "; }
                        // The phone, mobile, fax, e-mail and web headings are spelled the same in
                        // the Supplier template. Only the labels differ: they start with a space
                        // here and have none there.
                        try
                        {
                            if (dr["PHONE1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " PHONE1, "; }
                        try
                        {
                            if (dr["PHONE2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " PHONE2, "; }
                        try
                        {
                            if (dr["MOBILE1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " MOBILE1, "; }
                        try
                        {
                            if (dr["MOBILE2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " MOBILE2, "; }
                        // FAX is a single heading with no number, while phone, mobile and e-mail
                        // come in numbered pairs. A sheet heading "FAX1" is reported missing here.
                        try
                        {
                            if (dr["FAX"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " FAX, "; }
                        try
                        {
                            if (dr["EMAIL1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " EMAIL1, "; }
                        try
                        {
                            if (dr["EMAIL2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " EMAIL2, "; }
                        try
                        {
                            if (dr["WEB"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " WEB, "; }
                        // CONTACT1 and CONTACT2 match the Supplier template's "Contact1" and
                        // "Contact2" up to letter case. The CONTACT1_EMAIL and CONTACT2_EMAIL
                        // headings likewise match "Contact1_Email" and "Contact2_Email".
                        try
                        {
                            if (dr["CONTACT1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " CONTACT1, "; }
                        try
                        {
                            if (dr["CONTACT2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " CONTACT2, "; }
                        try
                        {
                            if (dr["CONTACT1_EMAIL"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " CONTACT1_EMAIL, "; }
                        try
                        {
                            if (dr["CONTACT2_EMAIL"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " CONTACT2_EMAIL, "; }
                        try
                        {
                            // These two position headings are matched the same way as the
                            // upper-case ones before them. Only letter case differs, so either
                            // form in the sheet passes.
                            if (dr["Contact1_Position"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Contact1_Position, "; }
                        try
                        {
                            if (dr["Contact2_Position"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Contact2_Position, "; }
                        // The six Director headings, a name, position and e-mail for each of two
                        // directors, are probed only in this template. The underscore in names
                        // such as "Director1_Position" must be in the sheet; "Director1 Position"
                        // is reported missing.
                        try
                        {
                            if (dr["Director1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Director1, "; }
                        try
                        {
                            if (dr["Director1_Position"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Director1_Position, "; }
                        try
                        {
                            if (dr["Director1_Email"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Director1_Email, "; }
                        try
                        {
                            if (dr["Director2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Director2, "; }
                        try
                        {
                            if (dr["Director2_Position"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Director2_Position, "; }
                        try
                        {
                            if (dr["Director2_Email"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Director2_Email, "; }
                        // These date headings are single words, so "Annual Return Date" is
                        // reported missing while "AnnualReturnDate" passes through the case
                        // fallback.
                        try
                        {
                            if (dr["ANNUALRETURNDATE"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " ANNUALRETURNDATE, "; }
                        try
                        {
                            if (dr["YEAREND"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " YEAREND, "; }
                        try
                        {
                            if (dr["ReferredBy"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " ReferredBy, "; }
                        // TakeOnDate must likewise be one word. "Take On Date" is reported
                        // missing.
                        try
                        {
                            if (dr["TakeOnDate"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " TakeOnDate, "; }
                        try
                        {
                            if (dr["Source"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Source, "; }
                        try
                        {
                            if (dr["AccountStatus"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " AccountStatus, "; }
                        // BUSINESSTYPE is the last heading before the optional balance pair. When
                        // rbtn_Client is unchecked, the list goes straight from here to PARTNER.
                        try
                        {
                            if (dr["BUSINESSTYPE"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " BUSINESSTYPE, "; }
                        // FEESBALANCE and WIPBALANCE are required only while rbtn_Client is
                        // checked. Otherwise a Client sheet without them passes. The control is
                        // read at call time, so the same table can give a different message
                        // depending on the form state.
                        if (rbtn_Client.Checked)
                        {
                            // The balance pair sits between BUSINESSTYPE and PARTNER, so when
                            // reported the two names appear at that point in the message. The Job
                            // template probes "FeesBalance" and "WipBalance", which differ from
                            // these only in letter case.
                            try
                            {
                                if (dr["FEESBALANCE"].ToString().Trim() != "") { }
                            }
                            catch { strHeader = strHeader + " FEESBALANCE, "; }
                            // With rbtn_Client checked and both balance headings missing,
                            // strHeader gains " FEESBALANCE,  WIPBALANCE, ". If nothing else is
                            // missing, the message ends "FEESBALANCE,  WIPBALANCE".
                            try
                            {
                                if (dr["WIPBALANCE"].ToString().Trim() != "") { }
                            }
                            catch { strHeader = strHeader + " WIPBALANCE, "; }
                        }
                        // PARTNER, MANAGER and LEADSTAFF match the Job template's "Partner",
                        // "Manager" and "Leadstaff", and the Staff template's "Partner" and
                        // "Manager", up to letter case.
                        try
                        {
                            if (dr["PARTNER"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " PARTNER, "; }
                        try
                        {
                            if (dr["MANAGER"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " MANAGER, "; }
                        try
                        {
                            if (dr["LEADSTAFF"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " LEADSTAFF, "; }
                        // Office and Department are spelled the same in the Client, Staff and Job
                        // templates, so these two headings carry over between all three sheets.
                        try
                        {
                            if (dr["Office"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Office, "; }
                        try
                        {
                            if (dr["Department"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Department, "; }
                        // "DefaultBillingCode" is reported under the same name it is looked up by,
                        // unlike the VAT heading that follows.
                        try
                        {
                            if (dr["DefaultBillingCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " DefaultBillingCode, "; }
                        // Client uses "DefaultBillingCode", "DefaultVATCode" and "CostCentre"
                        // without spaces, while the Job template uses the spaced forms. The two
                        // lists cannot share heading text.
                        try
                        {
                            // The message shows this heading as "Default VAT Code", but the lookup
                            // accepts only "DefaultVATCode", up to letter case. A sheet heading
                            // typed as the message shows it is still reported missing.
                            if (dr["DefaultVATCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Default VAT Code, "; }
                        // Currency and CreditTerms are also probed, with the same spelling, by the
                        // Supplier template. "Credit Terms" with a space is reported missing in
                        // both.
                        try
                        {
                            if (dr["Currency"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " Currency, "; }
                        try
                        {
                            if (dr["CreditTerms"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " CreditTerms, "; }
                        // CostCentre is the last Client heading. If it is the only one missing,
                        // strHeader is " CostCentre, " and the message ends "heading :CostCentre".
                        try
                        {
                            if (dr["CostCentre"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + " CostCentre, "; }
                        // Example: with CODE and TaxRef1 missing, strHeader is " Code,  TaxRef1,
                        // ". Trimmed and with the last comma dropped, the message ends "heading
                        // :Code,  TaxRef1".
                        if (strHeader.Trim() != "")
                            strColumn = "  New Drive Standard excel import Template Clients invalid heading :" + strHeader.Trim().Substring(0, strHeader.Trim().Length - 1);
                        // The Client message begins with two spaces, like the Bill and Supplier
                        // messages, while the Staff and Job messages do not. The first characters
                        // of strColumn therefore depend on which template was checked.
                        break;
                    #endregion
                    #region Staff Import
                    // Staff template: every heading is required. Password and the date headings
                    // are checked only for presence, like the rest, and their cell contents are
                    // not read for any decision.
                    case "Staff":
                        // Staff labels have no leading space, so entries are separated by a comma
                        // and a single space.
                        try
                        {
                            // The Staff template checks 44 headings in all. A single missing
                            // heading gives a message ending in its name, for example "heading
                            // :StaffCode".
                            if (dr["StaffCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "StaffCode, "; }
                        try
                        {
                            // "ForeName" is satisfied by "Forename" or "FORENAME" through the case
                            // fallback, but "Fore Name" and "First Name" are reported missing.
                            if (dr["ForeName"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "ForeName, "; }
                        try
                        {
                            if (dr["Surname"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Surname, "; }
                        try
                        {
                            if (dr["Office"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Office, "; }
                        try
                        {
                            if (dr["Department"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Department, "; }
                        try
                        {
                            // "Type" is a whole-name match that the Supplier template also probes.
                            // A heading such as "Staff Type" is reported missing.
                            if (dr["Type"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Type, "; }
                        try
                        {
                            if (dr["Partner"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Partner, "; }
                        try
                        {
                            if (dr["Manager"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Manager, "; }
                        try
                        {
                            if (dr["Grade"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Grade, "; }
                        try
                        {
                            // AccessGroup must be one word. "Access Group" is reported missing.
                            if (dr["AccessGroup"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "AccessGroup, "; }
                        try
                        {
                            if (dr["Password"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Password, "; }
                        try
                        {
                            // DateOfJoining is one word, like DateOfBirth further down. "Date Of
                            // Joining" with spaces is reported missing.
                            if (dr["DateOfJoining"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "DateOfJoining, "; }
                        try
                        {
                            // AccUnits must appear in this abbreviated form. "Acc Units" with a
                            // space is reported missing.
                            if (dr["AccUnits"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "AccUnits, "; }
                        // Each numbered heading has its own block, so all nine CORate headings and
                        // all nine CR headings must be present. A sheet with fewer is reported for
                        // each one missing.
                        try
                        {
                            // With only CORate8 and CORate9 missing, strHeader is "CORate8,
                            // CORate9, " and the message ends "heading :CORate8, CORate9".
                            if (dr["CORate1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CORate1, "; }
                        try
                        {
                            if (dr["CORate2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CORate2, "; }
                        try
                        {
                            if (dr["CORate3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CORate3, "; }
                        try
                        {
                            if (dr["CORate4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CORate4, "; }
                        try
                        {
                            if (dr["CORate5"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CORate5, "; }
                        try
                        {
                            if (dr["CORate6"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CORate6, "; }
                        try
                        {
                            if (dr["CORate7"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CORate7, "; }
                        try
                        {
                            if (dr["CORate8"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CORate8, "; }
                        try
                        {
                            if (dr["CORate9"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CORate9, "; }
                        try
                        {
                            // Names are matched whole, so "CR1" is not satisfied by "CR10" or by
                            // "CORate1". A sheet whose heading is "CR 1", with a space, is
                            // reported missing.
                            if (dr["CR1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CR1, "; }
                        try
                        {
                            if (dr["CR2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CR2, "; }
                        try
                        {
                            if (dr["CR3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CR3, "; }
                        try
                        {
                            if (dr["CR4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CR4, "; }
                        try
                        {
                            if (dr["CR5"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CR5, "; }
                        try
                        {
                            if (dr["CR6"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CR6, "; }
                        try
                        {
                            if (dr["CR7"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CR7, "; }
                        try
                        {
                            if (dr["CR8"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CR8, "; }
                        try
                        {
                            if (dr["CR9"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CR9, "; }
                        try
                        {
                            // Mileage sits between the rate headings and the address group, and a
                            // missing Mileage appears at that point in the message.
                            if (dr["Mileage"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Mileage, "; }
                        // Staff uses plain "Address1" to "Address4", "City", "County", "PostCode"
                        // and "Country", not the Business or Registered prefixes of the Client and
                        // Supplier templates.
                        try
                        {
                            if (dr["Address1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Address1, "; }
                        try
                        {
                            if (dr["Address2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Address2, "; }
                        try
                        {
                            if (dr["Address3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Address3, "; }
                        try
                        {
                            if (dr["Address4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Address4, "; }
                        try
                        {
                            // City, County, PostCode and Country are bare names, so a Client or
                            // Supplier sheet's "BusinessCity" or "CITY_Home" does not satisfy
                            // them.
                            if (dr["City"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "City, "; }
                        try
                        {
                            if (dr["County"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "County, "; }
                        try
                        {
                            if (dr["PostCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "PostCode, "; }
                        try
                        {
                            if (dr["Country"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Country, "; }
                        // Phone and Mobile carry no number here, so the Client and Supplier
                        // spellings "PHONE1" and "MOBILE1" do not satisfy them, and the reverse
                        // also holds.
                        try
                        {
                            if (dr["Phone"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Phone, "; }
                        try
                        {
                            if (dr["Mobile"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Mobile, "; }
                        try
                        {
                            if (dr["DateOfBirth"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "DateOfBirth, "; }
                        try
                        {
                            // Email is the last Staff heading, and "EMAIL1" from the other
                            // templates does not match it. If only Email is missing, the message
                            // ends "heading :Email".
                            if (dr["Email"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Email, "; }
                        // Example: with StaffCode and Grade missing, strHeader is "StaffCode,
                        // Grade, ". The message ends "heading :StaffCode, Grade". This message has
                        // no leading spaces.
                        if (strHeader.Trim() != "")
                            strColumn = "New Drive Standard excel import Template Staff invalid heading :" + strHeader.Trim().Substring(0, strHeader.Trim().Length - 1);
                        // Only one case runs per call, and each case writes strColumn at most
                        // once, only when its list is non-empty. A call therefore leaves at most
                        // one template's message in strColumn.
                        break;
                    #endregion
                    #region Supplier Import
                    // Supplier template: every heading is required. Some of them contain spaces or
                    // a full stop, as in "Ref. No", and those must be matched character for
                    // character.
                    case "Supplier":
                        // The Supplier template checks 55 headings, and none of them depends on
                        // form state. With only Code missing, the message ends "heading :Code".
                        try
                        {
                            if (dr["Code"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Code, "; }
                        try
                        {
                            if (dr["Name"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Name, "; }
                        // "Ref No" without the full stop and "Ref. No." with a trailing one are
                        // both reported missing. The label matches the lookup, so a heading copied
                        // from the message passes.
                        try
                        {
                            if (dr["Ref. No"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Ref. No, "; }
                        try
                        {
                            if (dr["BusinessAddress1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessAddress1, "; }
                        try
                        {
                            if (dr["BusinessAddress2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessAddress2, "; }
                        try
                        {
                            if (dr["BusinessAddress3"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessAddress3, "; }
                        try
                        {
                            if (dr["BusinessAddress4"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessAddress4, "; }
                        try
                        {
                            if (dr["BusinessCity"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessCity, "; }
                        try
                        {
                            if (dr["BusinessCounty"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessCounty, "; }
                        try
                        {
                            if (dr["BusinessCountry"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessCountry, "; }
                        try
                        {
                            if (dr["BusinessPostCode"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BusinessPostCode, "; }
                        // The Supplier address blocks use the suffixes "_Home" and "_Other1",
                        // unlike the prefixed Client blocks. Only letter case can differ from the
                        // sheet.
                        try
                        {
                            if (dr["ADDRESS1_Home"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "ADDRESS1_Home, "; }
                        try
                        {
                            if (dr["ADDRESS2_Home"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "ADDRESS2_Home, "; }
                        try
                        {
                            if (dr["ADDRESS3_Home"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "ADDRESS3_Home, "; }
                        try
                        {
                            if (dr["ADDRESS4_Home"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "ADDRESS4_Home, "; }
                        try
                        {
                            // The suffix is joined by an underscore, so "CITY_HOME" passes through
                            // the case fallback but "CITY Home" or "City-Home" is reported
                            // missing.
                            if (dr["CITY_Home"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CITY_Home, "; }
                        try
                        {
                            if (dr["COUNTY_Home"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "COUNTY_Home, "; }
                        try
                        {
                            if (dr["COUNTRY_Home"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "COUNTRY_Home, "; }
                        try
                        {
                            if (dr["POSTCODE_Home"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "POSTCODE_Home, "; }
                        // Only the "_Other1" suffix is probed, so one Other address group is
                        // required. Columns with any other suffix are neither required nor
                        // checked.
                        try
                        {
                            if (dr["ADDRESS1_Other1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "ADDRESS1_Other1, "; }
                        try
                        {
                            if (dr["ADDRESS2_Other1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "ADDRESS2_Other1, "; }
                        try
                        {
                            if (dr["ADDRESS3_Other1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "ADDRESS3_Other1, "; }
                        try
                        {
                            if (dr["ADDRESS4_Other1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "ADDRESS4_Other1, "; }
                        try
                        {
                            if (dr["CITY_Other1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CITY_Other1, "; }
                        try
                        {
                            if (dr["COUNTY_Other1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "COUNTY_Other1, "; }
                        try
                        {
                            if (dr["COUNTRY_Other1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "COUNTRY_Other1, "; }
                        try
                        {
                            if (dr["POSTCODE_Other1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "POSTCODE_Other1, "; }
                        // Supplier labels have no leading space. With PHONE1 and PHONE2 missing,
                        // the message reads "PHONE1, PHONE2" with one space, where the Client
                        // template would give two.
                        try
                        {
                            if (dr["PHONE1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "PHONE1, "; }
                        try
                        {
                            if (dr["PHONE2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "PHONE2, "; }
                        try
                        {
                            if (dr["MOBILE1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "MOBILE1, "; }
                        try
                        {
                            if (dr["MOBILE2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "MOBILE2, "; }
                        try
                        {
                            if (dr["FAX"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "FAX, "; }
                        try
                        {
                            if (dr["EMAIL1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "EMAIL1, "; }
                        try
                        {
                            if (dr["EMAIL2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "EMAIL2, "; }
                        try
                        {
                            if (dr["WEB"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "WEB, "; }
                        // Here the contact headings run contact by contact, as name, position and
                        // e-mail. The Client template lists both names first, then both e-mails,
                        // then both positions, so the same missing headings are listed in a
                        // different order.
                        try
                        {
                            if (dr["Contact1"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Contact1, "; }
                        try
                        {
                            if (dr["Contact1_Position"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Contact1_Position, "; }
                        try
                        {
                            if (dr["Contact1_Email"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Contact1_Email, "; }
                        try
                        {
                            if (dr["Contact2"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Contact2, "; }
                        try
                        {
                            if (dr["Contact2_Position"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Contact2_Position, "; }
                        try
                        {
                            if (dr["Contact2_Email"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Contact2_Email, "; }
                        // "Type" is also required by the Staff template. The lookup is the same,
                        // so the same sheet heading passes both.
                        try
                        {
                            if (dr["Type"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Type, "; }
                        // STATUS is a separate heading from the Client template's AccountStatus,
                        // and neither satisfies the other.
                        try
                        {
                            if (dr["STATUS"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "STATUS, "; }
                        try
                        {
                            // The lowercase "code" here does not matter for matching because of
                            // the case-insensitive fallback, but the space between the words does.
                            if (dr["Default Nominal code"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Default Nominal code, "; }
                        // DefaultVATRate has no spaces, unlike "Default Nominal code" before it.
                        // Adjacent headings in this template differ in spacing, and each must be
                        // typed as probed.
                        try
                        {
                            if (dr["DefaultVATRate"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "DefaultVATRate, "; }
                        try
                        {
                            if (dr["Balance Date"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Balance Date, "; }
                        // Balance is matched as a whole name, so the "Balance Date" heading does
                        // not satisfy it. Both headings must be present.
                        try
                        {
                            if (dr["Balance"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Balance, "; }
                        try
                        {
                            if (dr["Currency"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Currency, "; }
                        try
                        {
                            if (dr["CreditTerms"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "CreditTerms, "; }
                        // Six bank headings follow. All have spaces except BIC and IBAN, so a
                        // sheet heading "BankName" is reported as "Bank Name" missing.
                        try
                        {
                            if (dr["Bank Name"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Bank Name, "; }
                        try
                        {
                            if (dr["Branch Name"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Branch Name, "; }
                        try
                        {
                            if (dr["Bank Sort Code"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Bank Sort Code, "; }
                        try
                        {
                            if (dr["Bank Account Number"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "Bank Account Number, "; }
                        try
                        {
                            if (dr["BIC"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "BIC, "; }
                        try
                        {
                            if (dr["IBAN"].ToString().Trim() != "") { }
                        }
                        catch { strHeader = strHeader + "IBAN, "; }
                        // Example: with Code and IBAN missing, strHeader is "Code, IBAN, ". The
                        // message ends "heading :Code, IBAN".
                        if (strHeader.Trim() != "")
                            strColumn = "  New Drive Standard excel import Template Supplier invalid heading :" + strHeader.Trim().Substring(0, strHeader.Trim().Length - 1);
                        break;
                    #endregion
                    #region Job Import
                    // Job template: sixteen headings, all required whatever rbtn_Client says,
                    // including the two balance headings that are optional for clients.
                    case "Job":
                        try
                        {
                            // The first four lookups compare ToString without Trim, and the rest
                            // compare against DBNull.Value. In both forms the cell is read only
                            // after the lookup succeeds, so either way only a missing heading is
                            // reported.
                            if (dr["Client Code"].ToString() != "") { }
                        }
                        catch { strHeader = strHeader + " Client Code, "; }
                        // "Job Code" with its space matches the Bill template's heading, so the
                        // same column name serves both sheets.
                        try
                        {
                            if (dr["Job Code"].ToString() != "") { }
                        }
                        catch { strHeader = strHeader + " Job Code, "; }
                        // JobType is one word, unlike "Job Code" beside it. "Job Type" with a
                        // space is reported missing.
                        try
                        {
                            if (dr["JobType"].ToString() != "") { }
                        }
                        catch { strHeader = strHeader + " JobType, "; }
                        // "Date" is the same whole-name heading the Bill template probes.
                        try
                        {
                            if (dr["Date"].ToString() != "") { }
                        }
                        catch { strHeader = strHeader + " Date, "; }
                        try
                        {
                            // Looked up as "Job Description" but reported as "Description". The
                            // sheet must still carry the longer heading.
                            if (dr["Job Description"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Description, "; }
                        try
                        {
                            // The Job template spells this, "Default Vat Code" and "Cost Centre"
                            // with spaces, so the spaceless Client forms do not match here.
                            if (dr["Default Billing Code"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Default Billing Code, "; }
                        // "Default Vat Code" needs both spaces. The Client template's
                        // "DefaultVATCode" fails here, while "DEFAULT VAT CODE" passes through the
                        // case fallback.
                        try
                        {
                            if (dr["Default Vat Code"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Default Vat Code, "; }
                        // Partner and Manager match the Client template's PARTNER and MANAGER and
                        // the Staff template's headings of the same name, up to letter case.
                        try
                        {
                            if (dr["Partner"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Partner, "; }
                        try
                        {
                            if (dr["Manager"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Manager, "; }
                        // Leadstaff matches the Client template's LEADSTAFF up to case. "Lead
                        // Staff" with a space is reported missing.
                        try
                        {
                            if (dr["Leadstaff"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Leadstaff, "; }
                        try
                        {
                            if (dr["Office"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Office, "; }
                        try
                        {
                            if (dr["Department"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Department, "; }
                        try
                        {
                            if (dr["Cost Centre"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Cost Centre, "; }
                        // "WIP Analysis Code" contains two spaces and is probed only in this
                        // template. "WIPAnalysisCode" is reported missing.
                        try
                        {
                            if (dr["WIP Analysis Code"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " WIP Analysis Code, "; }
                        string strWipBalance = "";
                        try
                        {
                            // Looked up as "WipBalance" but reported as "Wip Balance". A sheet
                            // heading copied from the message, with the space, is reported again.
                            if (dr["WipBalance"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Wip Balance, "; }
                        double dblWipBalance = SetDoubleValue(strWipBalance);
                        string strFeesBalance = "";
                        try
                        {
                            // Looked up as "FeesBalance" but reported as "Fees Balance", which has
                            // the same effect as the heading above.
                            if (dr["FeesBalance"] != DBNull.Value) { }
                        }
                        catch { strHeader = strHeader + " Fees Balance, "; }
                        double dblFeesBalance = SetDoubleValue(strFeesBalance);


                        // Example: with Client Code and Job Code missing, strHeader is " Client
                        // Code,  Job Code, ". The message ends "heading :Client Code,  Job Code",
                        // with two spaces between entries.
                        if (strHeader.Trim() != "")
                            strColumn = "New Drive Standard excel import Template Jobs invalid heading :" + strHeader.Trim().Substring(0, strHeader.Trim().Length - 1);
                        // With only Leadstaff missing, strHeader is " Leadstaff, ". Trimming gives
                        // "Leadstaff,", and the message ends "heading :Leadstaff", with no leading
                        // spaces before the message prefix.
                        break;
                        #endregion
                }
                // Leaves the loop after the first row. Every row would give the same answer, and
                // each further pass would append the same missing names again, repeating them in
                // the message once per row.
                break;
            }
            // Returned whether or not headings are missing. strColumn is the only place the
            // outcome can be read.
            return true;
        }
    }
}
