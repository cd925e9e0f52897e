/*
 * Fills a caller-supplied array of ClientMandatoryRecord entries, each built from a label, a
 * display value and a mandatory flag, for client fields from group and billing codes through six
 * address blocks to contact details. When HasMandatoryData reports settings for "ClientMandatory",
 * it reads the CLIENTMANDATORY table on the class's Connection. It turns ID columns into display
 * text with PopulateName, PopulateDescription and GetVATCodeRate, shows money with two decimals
 * and dates in the GetDateFormat layout, and takes each flag from a column named after the field
 * plus "Mandatory". Otherwise it writes fixed defaults that are empty and optional. A SqlException
 * is stored in ErrorMsg rather than thrown, while a failed parse of a strictly read numeric or
 * date column reaches the caller.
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
	    /// /****Retrieves Client Mandatory from the database*****/
	    /// </summary>
	    public void FetchClientMandatoryData(ref ClientMandatoryRecord[] ClientMandatoryRecords)
	    {
		    // The wait cursor is set before any database work. It is put back to the default only
		    // after the reader loop has finished.
		    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

		    // The array is filled by fixed position, so the caller must pass an array of at least
		    // 88 slots. Index 0 is "Group" and index 87 is "Client Contact Position", in both
		    // branches. Code that reads the result relies on these positions, so a new entry has
		    // to be added at the same index in both branches.
		    if (HasMandatoryData("ClientMandatory"))
		    {
			    // The rows are not filtered or ordered. Every row writes the same 88 slots, so if
			    // the table holds several rows, the last one read is the one returned. If the
			    // table holds no rows, the loop never runs and the array is left exactly as the
			    // caller passed it in.
			    string C = "SELECT * FROM CLIENTMANDATORY";

			    // The command is built before the try block, so the catch can dispose it. The
			    // query uses SELECT * and every column below is read by name, so the order of
			    // columns in the table does not matter, but each named column must exist.
			    // SqlDataReader's name indexer throws IndexOutOfRangeException for a missing
			    // column, and the SqlException catch does not handle that exception.
			    var N = new SqlCommand(C, Connection);
			    // Starting the reader as null lets the finally block tell whether ExecuteReader
			    // ever returned, for example when Connection.Open throws first.
			    SqlDataReader reader = null;

			    try
			    {
				    // One format string is shared by every money and discount entry in the loop.
				    // It yields the same "0.00" text that the Group WIP Limit fallback and the
				    // default branch write as a literal.
				    var decimalPlaces = "0.00";

				    // The shared connection is opened only when it is closed. It is not closed
				    // here, so it stays open for whoever owns it.
				    if (Connection.State == ConnectionState.Closed)
				    {
					    // If the open fails with a SqlException, control jumps to the catch with
					    // reader still null, and no slot of the array is touched.
					    Connection.Open();
				    }

				    // ExecuteReader needs an open connection. The check above acts only on the
				    // Closed state, so any other state is used as found.
				    reader = N.ExecuteReader();

				    // Each pass builds all 88 entries from one row. ID and numeric columns are
				    // parsed and resolved to display text first, and only then are array slots
				    // written, so a failed parse in that first part leaves every slot for this row
				    // unwritten.
				    while (reader.Read())
				    {
					    // These columns must hold a non-null integer. DBNull turns into an empty
					    // string, which int.Parse rejects with a FormatException. The catch below
					    // handles only SqlException, so that FormatException reaches the caller.
					    int _ParentID = int.Parse(reader["ParentID"].ToString());
					    // The remaining ID columns follow the ParentID rule: each is parsed once
					    // here, and the number goes only to its lookup below.
					    int _CampaignID = int.Parse(reader["CampaignID"].ToString());
					    int _ClientSourceID = int.Parse(reader["ClientSourceID"].ToString());
					    int _RefByID = int.Parse(reader["RefByID"].ToString());
					    int _OrgPartnerID = int.Parse(reader["OrgPartnerID"].ToString());
					    int _BusinessTypeID = int.Parse(reader["BusinessTypeID"].ToString());
					    int _NominalID = int.Parse(reader["NominalID"].ToString());
					    int _VATID = int.Parse(reader["VATID"].ToString());
					    int _CurrencyID = int.Parse(reader["CurrencyID"].ToString());
					    int _CreditTermsID = int.Parse(reader["CreditTermsID"].ToString());
					    // SettlementDays is parsed as an integer, so a value such as "2.5" stops
					    // the load, even though slot 11 later shows the column's text unchanged.
					    int _SettlementDays = int.Parse(reader["SettlementDays"].ToString());
					    // double.Parse follows the current culture, so the decimal separator
					    // stored in the text must match the machine's settings.
					    double _SettlementDisc = double.Parse(reader["SettlementDisc"].ToString());
					    // The Office, Partner, Department, Manager, Lead Staff and WIP Discount
					    // IDs are parsed the same way. They feed the lookups for slots 24 to 28
					    // and 13.
					    int _OfficeID = int.Parse(reader["OfficeID"].ToString());
					    int _PartnerID = int.Parse(reader["PartnerID"].ToString());
					    int _DeptID = int.Parse(reader["DeptID"].ToString());
					    int _ManagerID = int.Parse(reader["ManagerID"].ToString());
					    int _LeadStaffID = int.Parse(reader["LeadStaffID"].ToString());
					    int _WIPDiscID = int.Parse(reader["WIPDiscID"].ToString());
					    // When EntityTypeID is null or not numeric, it stays 0, and 0 is what gets
					    // passed to the EntityType lookup.
					    int _EntityTypeID = 0;
					    // The DBNull test comes first, so a null column skips the parse. The empty
					    // catch then covers text that is present but not an integer, such as "abc"
					    // or "1.5".
					    if (reader["EntityTypeID"] != System.DBNull.Value)
					    {
						    try
						    {
							    _EntityTypeID = int.Parse(reader["EntityTypeID"].ToString());
						    }
						    catch
						    {
						    }
					    }
					    // A null DefClientType gives an empty string. Any other value has its
					    // surrounding spaces trimmed.
					    string _Type = "";
					    if (reader["DefClientType"] != System.DBNull.Value)
					    {
						    // Trim removes padding from the stored text, so "X  " becomes "X" in
						    // slot 86.
						    _Type = reader["DefClientType"].ToString().Trim();
					    }
					    // FeesLimit, FeesBudget and FeesProv have no fallback. A null value
					    // becomes "", double.Parse throws FormatException on it, and the load ends
					    // with that exception going to the caller.
					    double _FeesLimit = double.Parse(reader["FeesLimit"].ToString());
					    double _FeesBudget = double.Parse(reader["FeesBudget"].ToString());
					    double _FeesProv = double.Parse(reader["FeesProv"].ToString());
					    // When GroupWIPLimit is null or not numeric, it is read as 0 instead of
					    // failing the whole load.
					    double _GroupWIPLimit = 0;
					    try
					    {
						    // For example, a null GroupWIPLimit gives "" here, double.Parse
						    // throws, and the catch sets 0.
						    _GroupWIPLimit = double.Parse(reader["GroupWIPLimit"].ToString());
					    }
					    catch
					    {
						    _GroupWIPLimit = 0;
					    }
					    // WIPLimit, WIPBudget and WIPProv are read as strictly as the Fees
					    // columns, so null or non-numeric text ends the load.
					    double _WIPLimit = double.Parse(reader["WIPLimit"].ToString());
					    double _WIPBudget = double.Parse(reader["WIPBudget"].ToString());
					    double _WIPProv = double.Parse(reader["WIPProv"].ToString());


					    // The Group and Referred By entries both look up a Client name by ID.
					    // Original Partner, Partner, Manager and Lead Staff all look up Staff
					    // names.
					    string _ClientName = PopulateName("Client", _ParentID);
					    // Campaign, EntityType and Position use the overload that names the column
					    // to read, "CampName" or "Description". The other lookups use the shorter
					    // overload.
					    string _CampaignName = PopulateDescription("Campaign", "CampName", _CampaignID);
					    string _SourceDescription = PopulateDescription("ClientSource", _ClientSourceID);
					    string _RefByName = PopulateName("Client", _RefByID);
					    string _OrgPartnerName = PopulateName("Staff", _OrgPartnerID);
					    string _BusinessTypeDescription = PopulateDescription("BusinessType", _BusinessTypeID);
					    // NominalAnalysis supplies the text for slot 7, whose label is "Billing
					    // Code". The table name and the label differ here.
					    string _NominalDescription = PopulateDescription("NominalAnalysis", _NominalID);
					    // The VAT entry shows the text from GetVATCodeRate rather than a
					    // PopulateDescription lookup.
					    string _VATCode = GetVATCodeRate(_VATID);
					    string _CurrencyDescription = PopulateDescription("Currency", _CurrencyID);
					    string _CreditTermsDescription = PopulateDescription("CreditTerms", _CreditTermsID);
					    // The WIPDiscount text is resolved here but written to slot 13, after the
					    // settlement entries.
					    string _WIPDescription = PopulateDescription("WIPDiscount", _WIPDiscID);
					    string _OfficeDescription = PopulateDescription("Office", _OfficeID);
					    string _DeptDescription = PopulateDescription("Department", _DeptID);
					    string _PartnerName = PopulateName("Staff", _PartnerID);
					    string _ManagerName = PopulateName("Staff", _ManagerID);
					    string _LeadStaffName = PopulateName("Staff", _LeadStaffID);
					    string _EntityTypeDescription = PopulateDescription("EntityType", "Description", _EntityTypeID);

                        // Each flag is true only when the column text is exactly "Yes". The
                        // comparison is case-sensitive, and DBNull becomes "", so any other value,
                        // including "yes" or null, gives false.
                        ClientMandatoryRecords[0] =
                            new ClientMandatoryRecord("Group", _ClientName, reader["ParentIDMandatory"].ToString() == "Yes");
					    // Slots 1 to 4 pair a lookup result with a flag column formed by adding
					    // "Mandatory" to the ID column's name, as CampaignID pairs with
					    // CampaignIDMandatory.
					    ClientMandatoryRecords[1] =
						    new ClientMandatoryRecord("Campaign", _CampaignName,
							    reader["CampaignIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[2] =
						    new ClientMandatoryRecord("Client Source", _SourceDescription,
							    reader["ClientSourceIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[3] = new ClientMandatoryRecord("Referred By", _RefByName,
						    reader["RefByIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[4] = new ClientMandatoryRecord("Original Partner", _OrgPartnerName,
						    reader["OrgPartnerIDMandatory"].ToString() == "Yes");
					    // A null date column turns into "", so it takes the else branch and shows
					    // an empty value. A non-empty value is parsed with the current culture and
					    // then shown in the format from GetDateFormat().
					    if (reader["TakeOnDate"].ToString().Length > 0)
					    {
						    // Convert.ToDateTime throws FormatException on non-empty text it
						    // cannot read as a date, and that exception reaches the caller. The
						    // parsed value is then written with the format string, so only the
						    // date and time parts named in that format appear.
						    DateTime takeOnDate = Convert.ToDateTime(reader["TakeOnDate"].ToString());
						    ClientMandatoryRecords[5] =
							    new ClientMandatoryRecord("Take On Date", takeOnDate.ToString(GetDateFormat()),
								    reader["TakeOnDateMandatory"].ToString() == "Yes");
					    }
					    else
					    {
						    // The flag is still read when the date is empty, so a date can be
						    // marked mandatory while its value is blank.
						    ClientMandatoryRecords[5] = new ClientMandatoryRecord("Take On Date", "",
							    reader["TakeOnDateMandatory"].ToString() == "Yes");
					    }

					    ClientMandatoryRecords[6] = new ClientMandatoryRecord("Business Type", _BusinessTypeDescription,
						    reader["BusinessTypeIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[7] = new ClientMandatoryRecord("Billing Code", _NominalDescription,
						    reader["NominalIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[8] = new ClientMandatoryRecord("VAT", _VATCode,
						    reader["VATIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[9] = new ClientMandatoryRecord("Currency", _CurrencyDescription,
						    reader["CurrencyIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[10] = new ClientMandatoryRecord("Credit Terms", _CreditTermsDescription,
						    reader["CreditTermsIDMandatory"].ToString() == "Yes");
					    // Settlement Days is shown as the raw column text, with no number
					    // formatting applied.
					    ClientMandatoryRecords[11] = new ClientMandatoryRecord("Settlement Days",
						    reader["SettlementDays"].ToString(),
						    reader["SettlementDaysMandatory"].ToString() == "Yes");
					    // Money and discount values are shown with two decimals through "0.00".
					    // For example, 12.5 becomes "12.50" and 3 becomes "3.00". The decimal
					    // separator follows the current culture.
					    ClientMandatoryRecords[12] = new ClientMandatoryRecord("Settlement Discount",
						    Convert.ToDouble(reader["SettlementDisc"].ToString()).ToString(decimalPlaces),
						    reader["SettlementDiscMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[13] = new ClientMandatoryRecord("WIP Discount", _WIPDescription,
						    reader["WIPDiscIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[14] = new ClientMandatoryRecord("Fees Limit",
						    Convert.ToDouble(reader["FeesLimit"].ToString()).ToString(decimalPlaces),
						    reader["FeesLimitMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[15] = new ClientMandatoryRecord("Fees Budget",
						    Convert.ToDouble(reader["FeesBudget"].ToString()).ToString(decimalPlaces),
						    reader["FeesBudgetMandatory"].ToString() == "Yes");
					    // Slots 15, 17, 20 and 22 are each followed by a date slot, built with the
					    // same empty-or-parse rule as Take On Date. Fees Limit and WIP Limit have
					    // no date slot.
					    if (reader["FeesBudgetDt"].ToString().Length > 0)
					    {
						    DateTime feesBudgetDt = Convert.ToDateTime(reader["FeesBudgetDt"].ToString());
						    ClientMandatoryRecords[16] =
							    new ClientMandatoryRecord("Fees Budget Date", feesBudgetDt.ToString(GetDateFormat()),
								    reader["FeesBudgetDtMandatory"].ToString() == "Yes");
					    }
					    else
					    {
						    // An empty date still produces a record, so when a row is read, slot
						    // 16 never keeps content from an earlier call.
						    ClientMandatoryRecords[16] = new ClientMandatoryRecord("Fees Budget Date", "",
							    reader["FeesBudgetDtMandatory"].ToString() == "Yes");
					    }

					    ClientMandatoryRecords[17] = new ClientMandatoryRecord("Fees Provision",
						    Convert.ToDouble(reader["FeesProv"].ToString()).ToString(decimalPlaces),
						    reader["FeesProvMandatory"].ToString() == "Yes");
					    if (reader["FeesProvDt"].ToString().Length > 0)
					    {
						    DateTime feesProvDt = Convert.ToDateTime(reader["FeesProvDt"].ToString());
						    ClientMandatoryRecords[18] =
							    new ClientMandatoryRecord("Fees Provision Date", feesProvDt.ToString(GetDateFormat()),
								    reader["FeesProvDtMandatory"].ToString() == "Yes");
					    }
					    else
					    {
						    ClientMandatoryRecords[18] = new ClientMandatoryRecord("Fees Provision Date", "",
							    reader["FeesProvDtMandatory"].ToString() == "Yes");
					    }

					    ClientMandatoryRecords[19] = new ClientMandatoryRecord("WIP Limit",
						    Convert.ToDouble(reader["WIPLimit"].ToString()).ToString(decimalPlaces),
						    reader["WIPLimitMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[20] = new ClientMandatoryRecord("WIP Budget",
						    Convert.ToDouble(reader["WIPBudget"].ToString()).ToString(decimalPlaces),
						    reader["WIPBudgetMandatory"].ToString() == "Yes");
					    if (reader["WIPBudgetDt"].ToString().Length > 0)
					    {
						    DateTime wipBudgetDt = Convert.ToDateTime(reader["WIPBudgetDt"].ToString());
						    ClientMandatoryRecords[21] =
							    new ClientMandatoryRecord("WIP Budget Date", wipBudgetDt.ToString(GetDateFormat()),
								    reader["WIPBudgetDtMandatory"].ToString() == "Yes");
					    }
					    else
					    {
						    ClientMandatoryRecords[21] = new ClientMandatoryRecord("WIP Budget Date", "",
							    reader["WIPBudgetDtMandatory"].ToString() == "Yes");
					    }

					    ClientMandatoryRecords[22] = new ClientMandatoryRecord("WIP Provision",
						    Convert.ToDouble(reader["WIPProv"].ToString()).ToString(decimalPlaces),
						    reader["WIPProvMandatory"].ToString() == "Yes");
					    if (reader["WIPProvDt"].ToString().Length > 0)
					    {
						    DateTime wipProvDt = Convert.ToDateTime(reader["WIPProvDt"].ToString());
						    ClientMandatoryRecords[23] =
							    new ClientMandatoryRecord("WIP Provision Date", wipProvDt.ToString(GetDateFormat()),
								    reader["WIPProvDtMandatory"].ToString() == "Yes");
					    }
					    else
					    {
						    ClientMandatoryRecords[23] = new ClientMandatoryRecord("WIP Provision Date", "",
							    reader["WIPProvDtMandatory"].ToString() == "Yes");
					    }

					    // Slots 24 to 28 hold the office, partner, department, manager and lead
					    // staff text resolved at the top of the loop, in that order.
					    ClientMandatoryRecords[24] = new ClientMandatoryRecord("Office", _OfficeDescription,
						    reader["OfficeIDMandatory"].ToString() == "Yes");

					    ClientMandatoryRecords[25] = new ClientMandatoryRecord("Partner", _PartnerName,
						    reader["PartnerIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[26] = new ClientMandatoryRecord("Department", _DeptDescription,
						    reader["DeptIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[27] = new ClientMandatoryRecord("Manager", _ManagerName,
						    reader["ManagerIDMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[28] = new ClientMandatoryRecord("Lead Staff", _LeadStaffName,
						    reader["LeadStaffIDMandatory"].ToString() == "Yes");
					    // The address blocks follow one column pattern. The first digit after Addr
					    // picks the block (1 Business, 2 Billing, 3 Reg-Office, 4 Statement, 5
					    // Other-1, 6 Other-2) and the second digit picks the line. City, County,
					    // PostCode and Country carry the block digit. For example, "Billing
					    // Address3" reads Addr23 and Addr23Mandatory. These values are shown as
					    // stored, without the Trim used for DefClientType.
					    ClientMandatoryRecords[29] = new ClientMandatoryRecord("Business Address1",
						    reader["Addr11"].ToString(), reader["Addr11Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[30] = new ClientMandatoryRecord("Business Address2",
						    reader["Addr12"].ToString(), reader["Addr12Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[31] = new ClientMandatoryRecord("Business Address3",
						    reader["Addr13"].ToString(), reader["Addr13Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[32] = new ClientMandatoryRecord("Business Address4",
						    reader["Addr14"].ToString(), reader["Addr14Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[33] = new ClientMandatoryRecord("Business City",
						    reader["City1"].ToString(), reader["City1Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[34] = new ClientMandatoryRecord("Business County",
						    reader["County1"].ToString(), reader["County1Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[35] = new ClientMandatoryRecord("Business Post Code",
						    reader["PostCode1"].ToString(), reader["PostCode1Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[36] = new ClientMandatoryRecord("Business Country",
						    reader["Country1"].ToString(), reader["Country1Mandatory"].ToString() == "Yes");
					    // The Billing block reads Addr21 to Addr24, City2, County2, PostCode2 and
					    // Country2 into slots 37 to 44.
					    ClientMandatoryRecords[37] = new ClientMandatoryRecord("Billing Address1",
						    reader["Addr21"].ToString(), reader["Addr21Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[38] = new ClientMandatoryRecord("Billing Address2",
						    reader["Addr22"].ToString(), reader["Addr22Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[39] = new ClientMandatoryRecord("Billing Address3",
						    reader["Addr23"].ToString(), reader["Addr23Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[40] = new ClientMandatoryRecord("Billing Address4",
						    reader["Addr24"].ToString(), reader["Addr24Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[41] = new ClientMandatoryRecord("Billing City",
						    reader["City2"].ToString(), reader["City2Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[42] = new ClientMandatoryRecord("Billing County",
						    reader["County2"].ToString(), reader["County2Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[43] = new ClientMandatoryRecord("Billing Post Code",
						    reader["PostCode2"].ToString(), reader["PostCode2Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[44] = new ClientMandatoryRecord("Billing Country",
						    reader["Country2"].ToString(), reader["Country2Mandatory"].ToString() == "Yes");
					    // The Reg-Office block uses suffix 3 and fills slots 45 to 52.
					    ClientMandatoryRecords[45] = new ClientMandatoryRecord("Reg-Office Address1",
						    reader["Addr31"].ToString(), reader["Addr31Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[46] = new ClientMandatoryRecord("Reg-Office Address2",
						    reader["Addr32"].ToString(), reader["Addr32Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[47] = new ClientMandatoryRecord("Reg-Office Address3",
						    reader["Addr33"].ToString(), reader["Addr33Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[48] = new ClientMandatoryRecord("Reg-Office Address4",
						    reader["Addr34"].ToString(), reader["Addr34Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[49] = new ClientMandatoryRecord("Reg-Office City",
						    reader["City3"].ToString(), reader["City3Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[50] = new ClientMandatoryRecord("Reg-Office County",
						    reader["County3"].ToString(), reader["County3Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[51] = new ClientMandatoryRecord("Reg-Office Post Code",
						    reader["PostCode3"].ToString(), reader["PostCode3Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[52] = new ClientMandatoryRecord("Reg-Office Country",
						    reader["Country3"].ToString(), reader["Country3Mandatory"].ToString() == "Yes");
					    // The Statement block uses suffix 4 and fills slots 53 to 60.
					    ClientMandatoryRecords[53] = new ClientMandatoryRecord("Statement Address1",
						    reader["Addr41"].ToString(), reader["Addr41Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[54] = new ClientMandatoryRecord("Statement Address2",
						    reader["Addr42"].ToString(), reader["Addr42Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[55] = new ClientMandatoryRecord("Statement Address3",
						    reader["Addr43"].ToString(), reader["Addr43Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[56] = new ClientMandatoryRecord("Statement Address4",
						    reader["Addr44"].ToString(), reader["Addr44Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[57] = new ClientMandatoryRecord("Statement City",
						    reader["City4"].ToString(), reader["City4Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[58] = new ClientMandatoryRecord("Statement County",
						    reader["County4"].ToString(), reader["County4Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[59] = new ClientMandatoryRecord("Statement Post Code",
						    reader["PostCode4"].ToString(), reader["PostCode4Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[60] = new ClientMandatoryRecord("Statement Country",
						    reader["Country4"].ToString(), reader["Country4Mandatory"].ToString() == "Yes");
					    // The Other-1 block uses suffix 5 and fills slots 61 to 68.
					    ClientMandatoryRecords[61] = new ClientMandatoryRecord("Other-1 Address1",
						    reader["Addr51"].ToString(), reader["Addr51Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[62] = new ClientMandatoryRecord("Other-1 Address2",
						    reader["Addr52"].ToString(), reader["Addr52Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[63] = new ClientMandatoryRecord("Other-1 Address3",
						    reader["Addr53"].ToString(), reader["Addr53Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[64] = new ClientMandatoryRecord("Other-1 Address4",
						    reader["Addr54"].ToString(), reader["Addr54Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[65] = new ClientMandatoryRecord("Other-1 City",
						    reader["City5"].ToString(), reader["City5Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[66] = new ClientMandatoryRecord("Other-1 County",
						    reader["County5"].ToString(), reader["County5Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[67] = new ClientMandatoryRecord("Other-1 Post Code",
						    reader["PostCode5"].ToString(), reader["PostCode5Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[68] = new ClientMandatoryRecord("Other-1 Country",
						    reader["Country5"].ToString(), reader["Country5Mandatory"].ToString() == "Yes");
					    // The Other-2 block uses suffix 6 and fills slots 69 to 76.
					    ClientMandatoryRecords[69] = new ClientMandatoryRecord("Other-2 Address1",
						    reader["Addr61"].ToString(), reader["Addr61Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[70] = new ClientMandatoryRecord("Other-2 Address2",
						    reader["Addr62"].ToString(), reader["Addr62Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[71] = new ClientMandatoryRecord("Other-2 Address3",
						    reader["Addr63"].ToString(), reader["Addr63Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[72] = new ClientMandatoryRecord("Other-2 Address4",
						    reader["Addr64"].ToString(), reader["Addr64Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[73] = new ClientMandatoryRecord("Other-2 City",
						    reader["City6"].ToString(), reader["City6Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[74] = new ClientMandatoryRecord("Other-2 County",
						    reader["County6"].ToString(), reader["County6Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[75] = new ClientMandatoryRecord("Other-2 Post Code",
						    reader["PostCode6"].ToString(), reader["PostCode6Mandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[76] = new ClientMandatoryRecord("Other-2 Country",
						    reader["Country6"].ToString(), reader["Country6Mandatory"].ToString() == "Yes");
					    // Each contact entry in slots 77 to 81 reads a column and its matching
					    // Mandatory column. For E-Mail, the label differs from the column name,
					    // EMail.
					    ClientMandatoryRecords[77] = new ClientMandatoryRecord("Phone", reader["Phone"].ToString(),
						    reader["PhoneMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[78] = new ClientMandatoryRecord("Mobile", reader["Mobile"].ToString(),
						    reader["MobileMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[79] = new ClientMandatoryRecord("Fax", reader["Fax"].ToString(),
						    reader["FaxMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[80] = new ClientMandatoryRecord("E-Mail", reader["EMail"].ToString(),
						    reader["EMailMandatory"].ToString() == "Yes");
					    ClientMandatoryRecords[81] = new ClientMandatoryRecord("Web", reader["Web"].ToString(),
						    reader["WebMandatory"].ToString() == "Yes");
					    // When GroupWIPLimit cannot be converted, or its flag column cannot be
					    // read, the entry falls back to "0.00" and is not mandatory. Other numeric
					    // columns do not have this fallback.
					    try
					    {
						    ClientMandatoryRecords[82] =
							    new ClientMandatoryRecord("Group WIP Limit",
								    Convert.ToDouble(reader["GroupWIPLimit"].ToString()).ToString(decimalPlaces),
								    reader["GroupWIPLimitMandatory"].ToString() == "Yes");
					    }
					    catch
					    {
						    // The literal "0.00" matches what the "0.00" format gives for 0, so a
						    // failed read looks the same as a stored zero.
						    ClientMandatoryRecords[82] = new ClientMandatoryRecord("Group WIP Limit",
							    "0.00", false);
					    }

					    // Year-End and Annual Return Date are passed through as stored text. The
					    // "(dd/mm)" in the label describes the expected entry format, but no check
					    // is made here.
					    ClientMandatoryRecords[83] = new ClientMandatoryRecord("Year-End (dd/mm)",
						    reader["YearEnd"].ToString(),
						    reader["YearEndMandatory"].ToString() == "Yes");
					    // ARDate is shown under the "Annual Return Date (dd/mm)" label as stored
					    // text, the same way as YearEnd.
					    ClientMandatoryRecords[84] = new ClientMandatoryRecord("Annual Return Date (dd/mm)",
						    reader["ARDate"].ToString(), reader["ARDateMandatory"].ToString() == "Yes");
					    // Entity Type and Client/Prospect are always marked mandatory when
					    // settings exist, whatever the table holds. In the default branch they are
					    // not mandatory.
					    ClientMandatoryRecords[85] = new ClientMandatoryRecord("Entity Type", _EntityTypeDescription, true);
					    // _Type is the trimmed DefClientType, or "" when that column is null. The
					    // true flag applies in both cases.
					    ClientMandatoryRecords[86] = new ClientMandatoryRecord("Client/Prospect", _Type, true);
					    // When ClientContactPositionID is null or not numeric, it stays 0, and 0
					    // is what gets passed to the Position lookup.
					    int _ClientContactPositionID = 0;
					    if (reader["ClientContactPositionID"] != System.DBNull.Value)
					    {
						    try
						    {
							    _ClientContactPositionID = int.Parse(reader["ClientContactPositionID"].ToString());
						    }
						    catch
						    {
						    }
					    }
					    // This lookup runs after slots 0 to 86 are written. If it throws, those
					    // slots already hold this row's values while slot 87 keeps its earlier
					    // content.
					    string _ClientContactPosition = PopulateDescription("Position", "Description", _ClientContactPositionID);
					    // This flag column drops "ID": ClientContactPositionID pairs with
					    // ClientContactPositionMandatory, where the other lookup entries keep "ID"
					    // in their flag names.
					    ClientMandatoryRecords[87] = new ClientMandatoryRecord("Client Contact Position", _ClientContactPosition, reader["ClientContactPositionMandatory"].ToString() == "Yes");

				    }

				    // Closing here ends the result set, so the finally block sees IsClosed and
				    // does not close it again.
				    reader.Close();

				    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				    // Disposing the command after the reader is closed does not close Connection,
				    // which stays open for later use.
				    N.Dispose();
			    }
			    catch (SqlException E1)
			    {
				    // On a database error the text is kept in ErrorMsg and no exception is raised.
				    // The array may then hold a mix of values from this call and values from
				    // before it.
				    ErrorMsg = E1.ToString();

				    // Nothing in this method clears ErrorMsg after a successful load, so text from
				    // an earlier failure stays in place.
				    N.Dispose();
			    }
			    finally
			    {
				    // The guard closes a reader that an exception left open mid-loop, including
				    // exceptions other than SqlException that pass on to the caller. On the normal
				    // path the reader is already closed by this point.
				    if (reader != null && !reader.IsClosed)
				    {
					    reader.Close();
				    }
			    }
		    }
		    else
		    {
			    // These defaults are used when HasMandatoryData reports no settings. Every entry
			    // is optional and empty, numeric entries are "0", and Group WIP Limit is "0.00".
			    ClientMandatoryRecords[0] = new ClientMandatoryRecord("Group", "", false);
			    // Like the loaded branch with at least one row, this branch writes every slot from
			    // 0 to 87, so no slot keeps content from before the call.
			    ClientMandatoryRecords[1] = new ClientMandatoryRecord("Campaign", "", false);
			    ClientMandatoryRecords[2] = new ClientMandatoryRecord("Client Source", "", false);
			    ClientMandatoryRecords[3] = new ClientMandatoryRecord("Referred By", "", false);
			    ClientMandatoryRecords[4] = new ClientMandatoryRecord("Original Partner", "", false);
			    // Date defaults are "", the same text the loaded branch gives for a null date
			    // column.
			    ClientMandatoryRecords[5] = new ClientMandatoryRecord("Take On Date", "", false);
			    ClientMandatoryRecords[6] = new ClientMandatoryRecord("Business Type", "", false);
			    // Some labels here differ from the loaded branch: "Default Billing Code", "Default
			    // VAT", "Default Currency" and "Default WIP" here, against "Billing Code", "VAT",
			    // "Currency" and "WIP Discount" there. Code should match entries by index, not by
			    // label.
			    ClientMandatoryRecords[7] = new ClientMandatoryRecord("Default Billing Code", "", false);
			    ClientMandatoryRecords[8] = new ClientMandatoryRecord("Default VAT", "", false);
			    ClientMandatoryRecords[9] = new ClientMandatoryRecord("Default Currency", "", false);
			    ClientMandatoryRecords[10] = new ClientMandatoryRecord("Credit Terms", "", false);
			    // Here the numeric defaults are "0" rather than the two-decimal form the loaded
			    // branch produces, with Group WIP Limit the only exception.
			    ClientMandatoryRecords[11] = new ClientMandatoryRecord("Settlement Days", "0", false);
			    ClientMandatoryRecords[12] = new ClientMandatoryRecord("Settlement Discount", "0", false);
			    ClientMandatoryRecords[13] = new ClientMandatoryRecord("Default WIP", "", false);
			    ClientMandatoryRecords[14] = new ClientMandatoryRecord("Fees Limit", "0", false);
			    ClientMandatoryRecords[15] = new ClientMandatoryRecord("Fees Budget", "0", false);
			    ClientMandatoryRecords[16] = new ClientMandatoryRecord("Fees Budget Date", "", false);
			    ClientMandatoryRecords[17] = new ClientMandatoryRecord("Fees Provision", "0", false);
			    ClientMandatoryRecords[18] = new ClientMandatoryRecord("Fees Provision Date", "", false);
			    ClientMandatoryRecords[19] = new ClientMandatoryRecord("WIP Limit", "0", false);
			    ClientMandatoryRecords[20] = new ClientMandatoryRecord("WIP Budget", "0", false);
			    ClientMandatoryRecords[21] = new ClientMandatoryRecord("WIP Budget Date", "", false);
			    ClientMandatoryRecords[22] = new ClientMandatoryRecord("WIP Provision", "0", false);
			    ClientMandatoryRecords[23] = new ClientMandatoryRecord("WIP Provision Date", "", false);
			    ClientMandatoryRecords[24] = new ClientMandatoryRecord("Office", "", false);
			    ClientMandatoryRecords[25] = new ClientMandatoryRecord("Partner", "", false);
			    ClientMandatoryRecords[26] = new ClientMandatoryRecord("Department", "", false);
			    ClientMandatoryRecords[27] = new ClientMandatoryRecord("Manager", "", false);
			    ClientMandatoryRecords[28] = new ClientMandatoryRecord("Lead Staff", "", false);
			    ClientMandatoryRecords[29] = new ClientMandatoryRecord("Business Address1", "", false);
			    ClientMandatoryRecords[30] = new ClientMandatoryRecord("Business Address2", "", false);
			    ClientMandatoryRecords[31] = new ClientMandatoryRecord("Business Address3", "", false);
			    ClientMandatoryRecords[32] = new ClientMandatoryRecord("Business Address4", "", false);
			    ClientMandatoryRecords[33] = new ClientMandatoryRecord("Business City", "", false);
			    ClientMandatoryRecords[34] = new ClientMandatoryRecord("Business County", "", false);
			    ClientMandatoryRecords[35] = new ClientMandatoryRecord("Business Post Code", "", false);
			    ClientMandatoryRecords[36] = new ClientMandatoryRecord("Business Country", "", false);
			    ClientMandatoryRecords[37] = new ClientMandatoryRecord("Billing Address1", "", false);
			    ClientMandatoryRecords[38] = new ClientMandatoryRecord("Billing Address2", "", false);
			    ClientMandatoryRecords[39] = new ClientMandatoryRecord("Billing Address3", "", false);
			    ClientMandatoryRecords[40] = new ClientMandatoryRecord("Billing Address4", "", false);
			    ClientMandatoryRecords[41] = new ClientMandatoryRecord("Billing City", "", false);
			    ClientMandatoryRecords[42] = new ClientMandatoryRecord("Billing County", "", false);
			    ClientMandatoryRecords[43] = new ClientMandatoryRecord("Billing Post Code", "", false);
			    ClientMandatoryRecords[44] = new ClientMandatoryRecord("Billing Country", "", false);
			    ClientMandatoryRecords[45] = new ClientMandatoryRecord("Reg-Office Address1", "", false);
			    ClientMandatoryRecords[46] = new ClientMandatoryRecord("Reg-Office Address2", "", false);
			    ClientMandatoryRecords[47] = new ClientMandatoryRecord("Reg-Office Address3", "", false);
			    ClientMandatoryRecords[48] = new ClientMandatoryRecord("Reg-Office Address4", "", false);
			    ClientMandatoryRecords[49] = new ClientMandatoryRecord("Reg-Office City", "", false);
			    ClientMandatoryRecords[50] = new ClientMandatoryRecord("Reg-Office County", "", false);
			    ClientMandatoryRecords[51] = new ClientMandatoryRecord("Reg-Office Post Code", "", false);
			    ClientMandatoryRecords[52] = new ClientMandatoryRecord("Reg-Office Country", "", false);
			    ClientMandatoryRecords[53] = new ClientMandatoryRecord("Statement Address1", "", false);
			    ClientMandatoryRecords[54] = new ClientMandatoryRecord("Statement Address2", "", false);
			    ClientMandatoryRecords[55] = new ClientMandatoryRecord("Statement Address3", "", false);
			    ClientMandatoryRecords[56] = new ClientMandatoryRecord("Statement Address4", "", false);
			    ClientMandatoryRecords[57] = new ClientMandatoryRecord("Statement City", "", false);
			    ClientMandatoryRecords[58] = new ClientMandatoryRecord("Statement County", "", false);
			    ClientMandatoryRecords[59] = new ClientMandatoryRecord("Statement Post Code", "", false);
			    ClientMandatoryRecords[60] = new ClientMandatoryRecord("Statement Country", "", false);
			    ClientMandatoryRecords[61] = new ClientMandatoryRecord("Other-1 Address1", "", false);
			    ClientMandatoryRecords[62] = new ClientMandatoryRecord("Other-1 Address2", "", false);
			    ClientMandatoryRecords[63] = new ClientMandatoryRecord("Other-1 Address3", "", false);
			    ClientMandatoryRecords[64] = new ClientMandatoryRecord("Other-1 Address4", "", false);
			    ClientMandatoryRecords[65] = new ClientMandatoryRecord("Other-1 City", "", false);
			    ClientMandatoryRecords[66] = new ClientMandatoryRecord("Other-1 County", "", false);
			    ClientMandatoryRecords[67] = new ClientMandatoryRecord("Other-1 Post Code", "", false);
			    ClientMandatoryRecords[68] = new ClientMandatoryRecord("Other-1 Country", "", false);
			    ClientMandatoryRecords[69] = new ClientMandatoryRecord("Other-2 Address1", "", false);
			    ClientMandatoryRecords[70] = new ClientMandatoryRecord("Other-2 Address2", "", false);
			    ClientMandatoryRecords[71] = new ClientMandatoryRecord("Other-2 Address3", "", false);
			    ClientMandatoryRecords[72] = new ClientMandatoryRecord("Other-2 Address4", "", false);
			    ClientMandatoryRecords[73] = new ClientMandatoryRecord("Other-2 City", "", false);
			    ClientMandatoryRecords[74] = new ClientMandatoryRecord("Other-2 County", "", false);
			    ClientMandatoryRecords[75] = new ClientMandatoryRecord("Other-2 Post Code", "", false);
			    ClientMandatoryRecords[76] = new ClientMandatoryRecord("Other-2 Country", "", false);
			    ClientMandatoryRecords[77] = new ClientMandatoryRecord("Phone", "", false);
			    ClientMandatoryRecords[78] = new ClientMandatoryRecord("Mobile", "", false);
			    ClientMandatoryRecords[79] = new ClientMandatoryRecord("Fax", "", false);
			    ClientMandatoryRecords[80] = new ClientMandatoryRecord("E-Mail", "", false);
			    ClientMandatoryRecords[81] = new ClientMandatoryRecord("Web", "", false);
			    // This default is the same "0.00" text that the loaded branch's fallback writes
			    // for this slot.
			    ClientMandatoryRecords[82] = new ClientMandatoryRecord("Group WIP Limit", "0.00", false);
			    ClientMandatoryRecords[83] = new ClientMandatoryRecord("Year-End (dd/mm)", "", false);
			    ClientMandatoryRecords[84] = new ClientMandatoryRecord("Annual Return Date (dd/mm)", "", false);
			    ClientMandatoryRecords[85] = new ClientMandatoryRecord("Entity Type", "", false);
			    ClientMandatoryRecords[86] = new ClientMandatoryRecord("Client/Prospect", "", false);
			    // Slot 87 is the last default, matching the highest index the loaded branch
			    // writes.
			    ClientMandatoryRecords[87] = new ClientMandatoryRecord("Client Contact Position", "", false);
		    }
		}

	}
}
