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
		CompanyEntity,
		CompanyHouse,
		BusinessEntity,
		Partnership,
		SoleTrade,
		SoleTrader,
		Trade,
		Trust,
		Activity,
		FinancialInstitution,
		BankBranch,
		Bankaccount,
		PostalContact,
		EmailContact,
		TelephoneContact,
		TelephoneNumberContact,
		URIContact,
		Address,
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
		RemittanceTaxDetails
	}
}
