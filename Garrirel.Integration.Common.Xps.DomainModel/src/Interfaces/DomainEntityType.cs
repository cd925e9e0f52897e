namespace Garrirel.Integration.Common.Xps.DomainModel
{
	/// <summary>
	/// The kinds of entity that the domain model and the integration metadata name. The values are
	/// those the domain classes return, the metadata relationships test and the service managers
	/// switch on.
	/// </summary>
	public enum DomainEntityType
	{
		None,
		Unknown,
		Person,
		Company,
		Partnership,
		SoleTrade,
		Trade,
		Trust,
		FinancialInstitution,
		Bankaccount,
		PostalContact,
		EmailContact,
		TelephoneContact,
		URIContact,
		Phone,
		Communications,
		Adjustment,
		Generic,
		NominalLedger,
		Importer,
		Processor,
		Sender,
		Device,
		LumberTally,
		PackageTallySheet,
		SalesBill,
		DeliveryDocket,
		RemittanceTaxDetails,
		// The same kinds under the names other parts give them: the company the domain returns
		// as CompanyEntity is looked up as BusinessEntity and keyed as CompanyHouse, a financial
		// institution returns Activity and is looked up as FinancialInstitution, and so on.
		CompanyEntity = Company,
		CompanyHouse = Company,
		BusinessEntity = Company,
		SoleTrader = SoleTrade,
		TelephoneNumberContact = TelephoneContact,
		Activity = FinancialInstitution,
		BankBranch = FinancialInstitution,
		Address = PostalContact
	}
}
