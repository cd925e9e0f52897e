/*
 * Describes a bank account as a set of settable fields plus links to its owner and its bank. The
 * bank is reachable two ways, through GetBank and through the FinancialInstitution property, and
 * nothing here keeps the two in step.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution
{
	using Garrirel.Integration.Common.Xps.DomainModel;
	using System;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
	using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
	using Garrirel.Integration.Common.Xps.DomainModel.People;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;

	/// <summary>
	/// The members its callers use on BankAccount.
	/// </summary>
	public interface IBankAccount
	{
		DomainModel.IDomainEntity Owner { get; set; }

		/// <summary>
		/// IBAN is a string, unlike the numeric account fields, because an IBAN begins with
		/// letters.
		/// </summary>
		string IBAN { get; set; }

		/// <summary>
		/// SortCode is an int, so leading zeros are lost: a sort code written 012345 reads back as
		/// 12345 and has to be padded to six digits for display. AccountNumber has the same limit.
		/// </summary>
		int SortCode { get; set; }

		int AccountNumber { get; set; }

		string AccountName { get; set; }

		string BuildingSocietyReference { get; set; }

		IFinancialInstitution GetBank();

		IFinancialInstitution FinancialInstitution { get; set; }

		int Usage { get; set; }
	}
}
