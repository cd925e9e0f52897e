/*
 * Declares the person record used across the domain: name parts, residence and nationality, and
 * dates of birth, death and blindness. It also carries tax and client identifiers, plus the
 * collections that link a person to relationships, contacts, bank accounts, undertakings,
 * partnerships, officerships and sole trades. It joins the legal, client and taxable entity
 * contracts.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	using System;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
	using Garrirel.Integration.Common.Xps.DomainModel;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
	using Garrirel.Integration.Common.Xps.DomainModel.Contacts;

	/// <summary>
	/// The members its callers use on Person.
	/// </summary>
	public interface IPerson : ILegalEntity, IClientEntity, ITaxableEntity
	{
		string PreferredName { get; set; }

		string Titles { get; set; }

		string GivenNames { get; set; }

		string FamilyName { get; set; }

		string FullName { get; set; }

		string Initials { get; set; }

		string Awards { get; set; }

		string Qualifications { get; set; }

		string CountryOfResidence { get; set; }

		string CountryOfOrdinaryResidence { get; set; }

		string Nationality { get; set; }

		string Domicile { get; set; }

		GenderType Gender { get; set; }

		/// <summary>
		/// Read-only companion to Gender that gives its ValueStatus; MaritalStatus has the same
		/// pairing below.
		/// </summary>
		ValueStatus Gender_ValueStatus { get; }

		MaritalStatusType MaritalStatus { get; set; }

		ValueStatus MaritalStatus_ValueStatus { get; }

		IPersonInterPersonRelationshipCollection Relationships { get; }

		IBankAccountCollection BankAccounts { get; }

		string NINumber { get; set; }

		/// <summary>
		/// Marked new so the contacts come back typed as IPersonPersonContactCollection, whose Add
		/// takes an IContact.
		/// </summary>
		new IPersonPersonContactCollection Contacts { get; }

		/// <summary>
		/// Age and DateOfBirth are both settable and declared separately; nothing in the interface
		/// keeps one derived from the other.
		/// </summary>
		int Age { get; set; }

		DateTime DateOfBirth { get; set; }

		DateTime DateOfDeath { get; set; }

		DateTime DateOfBlindness { get; set; }

		/// <summary>
		/// Redeclares the ITaxableEntity member without new, so a call through IPerson binds to
		/// this one.
		/// </summary>
		string UniqueTaxReference { get; set; }

		string ClientCode { get; set; }

		bool IsClient { get; set; }

		new string DataSetID { get; set; }

		string LegalName { get; set; }

		IActivityParentUndertakingCollection ActivityUndertakings { get; }

		IGeneralPartnerOwnerCollection Partnerships { get; }

		/// <summary>
		/// Typed as IOfficershipOfficerChildCollection, so its Add takes the company the
		/// officership relates to.
		/// </summary>
		IOfficershipOfficerChildCollection Officerships { get; }

		ISoleTradeCollection SoleTrades { get; }
	}
}
