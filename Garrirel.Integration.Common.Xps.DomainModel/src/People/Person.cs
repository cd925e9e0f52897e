/*
 * Wraps one typed PersonRow as a person entity. Each scalar property reads and writes one column,
 * and a null column comes back as a default such as an empty string, zero, a date limit or
 * notSpecified. Several name properties fall back on each other: PreferredName, FullName and
 * LegalName are built from the title, given-name and family-name columns, and Initials and
 * GivenNames stand in for each other when one is null. The collection properties build a new
 * child-collection wrapper over this person on each access, using a relation name to reach the
 * related rows.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
using Garrirel.Integration.Common.Xps.DomainModel.Tax;

namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	public class Person : EntityBase, IPerson
	{
		/// <summary>
		/// Makes a new row through NewPersonRow and gives it a fresh GUID string as its DataSetID;
		/// nothing in this constructor adds the row to the table.
		/// </summary>
		public Person( PracticeDomain practiceDomain ) : this( practiceDomain.DomainDataSet.Person.NewPersonRow() )
		{
			DataSetID = Guid.NewGuid().ToString();
		}
		public Person( PracticeDataSet.PersonRow personRow ) : base( personRow )
		{
		}

		/// <summary>
		/// Hides the base EntityRow with the typed PersonRow. It is internal so that collections in
		/// this assembly can reach the person's table and dataset through it.
		/// </summary>
		internal new PracticeDataSet.PersonRow EntityRow
		{
			get
			{
				return (PracticeDataSet.PersonRow)base.EntityRow;
			}
			set
			{
				base.EntityRow = value;
			}
		}

		public string PreferredName
		{
			get
			{
				// Without a stored preferred name, the value is built from GivenNames and
				// FamilyName and trimmed. For example, GivenNames "John" and no family name give
				// "John", and both empty give "".
				if ( ! EntityRow.IsPreferredNameNull() ) return EntityRow.PreferredName;
				else return String.Format( "{0} {1}", this.GivenNames, this.FamilyName ).Trim();
			}
			set
			{
				EntityRow.PreferredName = value;
			}
		}

		public string Titles
		{
			get
			{
				return ( EntityRow.IsTitlesNull() ) ? string.Empty : EntityRow.Titles;
			}
			set
			{
				EntityRow.Titles = value;
			}
		}

		public string GivenNames
		{
			get
			{
				// Each fallback first checks that the other column is not null. Because of that
				// check, GivenNames and Initials never call each other in a loop: GivenNames calls
				// Initials only when the initials column holds a value, so Initials returns that
				// value directly.
				if ( ! EntityRow.IsGivenNamesNull() ) return EntityRow.GivenNames;
				else if ( ! EntityRow.IsInitialsNull() ) return this.Initials;
				else return string.Empty;
			}
			set
			{
				EntityRow.GivenNames = value;
			}
		}

		public string FamilyName
		{
			get
			{ 
				return ( EntityRow.IsFamilyNameNull() ) ? string.Empty : EntityRow.FamilyName;
			}
			set
			{ 
				EntityRow.FamilyName = value; 
			}
		}

		public string FullName
		{
			get
			{ 
				// Only the ends are trimmed, so blank inner parts leave double spaces. For
				// example, Titles "Dr", no given names and family name "Smith" give "Dr  Smith".
				return String.Format
					( 
						"{0} {1} {2}", 
						this.Titles, 
						this.GivenNames, 
						this.FamilyName
					).Trim(); 
			}
			set
			{
				// Parses the text with FullNameToPersonFullName and overwrites the three name
				// columns. A part that is missing is stored as an empty string, not as null, and
				// Initials, PreferredName and LegalName are left as they were.
				PersonFullName personFullName =
					PersonFullName.FullNameToPersonFullName( value );
				this.Titles = personFullName.Title;
				this.GivenNames = personFullName.GivenNames;
				this.FamilyName = personFullName.FamilyName;
			}
		}

		public string Initials
		{
			get
			{
				// When only given names are stored, the initials are derived from them. For
				// example, "John Paul" gives "J.P.".
				if ( ! EntityRow.IsInitialsNull() ) return EntityRow.Initials;
				else if ( ! EntityRow.IsGivenNamesNull() )
					return PersonFullName.GetInitials( GivenNames );
				else return string.Empty;
			}
			set
			{
				EntityRow.Initials = value;
			}
		} // Initials

		public string Awards
		{
			get
			{
				return ( EntityRow.IsAwardsNull() ) ? string.Empty : EntityRow.Awards;
			}
			set
			{
				EntityRow.Awards = value;
			}
		} // Awards

		public string Qualifications
		{
			get
			{
				return ( EntityRow.IsQualificationsNull() ) ? string.Empty : EntityRow.Qualifications;
			}
			set
			{
				EntityRow.Qualifications = value;
			}
		} // Qualifications

		public string CountryOfResidence
		{
			get
			{
				return ( EntityRow.IsCountryOfResidenceNull() ) ? string.Empty : EntityRow.CountryOfResidence;
			}
			set
			{
				EntityRow.CountryOfResidence = value;
			}
		} // CountryOfResidence

		public string CountryOfOrdinaryResidence
		{
			get
			{
				return ( EntityRow.IsCountryOfOrdinaryResidenceNull() ) ? string.Empty : EntityRow.CountryOfOrdinaryResidence;
			}
			set
			{
				EntityRow.CountryOfOrdinaryResidence = value;
			}
		} // CountryOfOrdinaryResidence

		public string Nationality
		{
			get
			{
				return ( EntityRow.IsNationalityNull() ) ? string.Empty : EntityRow.Nationality;
			}
			set
			{
				EntityRow.Nationality = value;
			}
		} // Nationality

		public string Domicile
		{
			get
			{
				return ( EntityRow.IsDomicileNull() ) ? string.Empty : EntityRow.Domicile;
			}
			set
			{
				EntityRow.Domicile = value;
			}
		} // Domicile

		public GenderType Gender
		{
			get
			{
				// The enum value is stored by name as a string. A null column reads as
				// notSpecified, which looks the same as an explicitly stored notSpecified;
				// Gender_ValueStatus tells the two apart.
				return ( EntityRow.IsGenderNull() ) ? GenderType.notSpecified : 
					(GenderType)Enums.StringToEnum( typeof( GenderType ), EntityRow.Gender );
			}
			set
			{
				EntityRow.Gender = value.ToString();
			}
		}

		public ValueStatus Gender_ValueStatus
		{
			get
			{
				return ( EntityRow.IsGenderNull() ) ? ValueStatus.nullValue : ValueStatus.populated;
			}
		}

		public MaritalStatusType MaritalStatus
		{
			get
			{
				return ( EntityRow.IsMaritalStatusNull() ) ? MaritalStatusType.notSpecified : 
					(MaritalStatusType)Enums.StringToEnum( typeof( MaritalStatusType ), EntityRow.MaritalStatus );
			}
			set
			{
				EntityRow.MaritalStatus = value.ToString();
			}
		}

		public ValueStatus MaritalStatus_ValueStatus
		{
			get
			{
				return ( EntityRow.IsMaritalStatusNull() ) ? ValueStatus.nullValue : ValueStatus.populated;
			}
		}

		public IPersonInterPersonRelationshipCollection Relationships
		{
			get
			{
				// Each read builds a new wrapper, so nothing is cached between calls.
				return new InterPersonRelationshipCollection( this );
			}
		}

		public IBankAccountCollection BankAccounts
		{
			get
			{
				return new BankAccountChildCollection( this, "Person_BankAccount" );
			}
		}

		public string NINumber
		{
			get
			{
				return ( EntityRow.IsNINumberNull() ) ? string.Empty : EntityRow.NINumber;
			}
			set
			{
				EntityRow.NINumber = value;
			}
		}

		public IPersonPersonContactCollection Contacts
		{
			get
			{
				return new PersonPersonContactCollection( this );
			}
		}

		public int Age
		{
			get
			{ 
				// An unset age reads as 0, which cannot be told apart from a stored age of 0.
				return ( EntityRow.IsAgeNull() ) ?
					0 : EntityRow.Age; 
			}
			set
			{ 
				EntityRow.Age = value; 
			}
		}

		public DateTime DateOfBirth
		{
			get
			{ 
				// An unset birth date reads as DateTime.MinValue, while the unset death and
				// blindness dates below read as DateTime.MaxValue. Because of this, a check such
				// as "someDate < DateOfDeath" is true while no death date is recorded.
				return ( EntityRow.IsDateOfBirthNull() ) ? 
					DateTime.MinValue : 
					EntityRow.DateOfBirth; 
			}
			set
			{ 
				EntityRow.DateOfBirth = value; 
			}
		}
		public DateTime DateOfDeath
		{
			get
			{ 
				return ( EntityRow.IsDateOfDeathNull() ) ? 
					DateTime.MaxValue : 
					EntityRow.DateOfDeath; 
			}
			set
			{ 
				EntityRow.DateOfDeath = value; 
			}
		}
		public DateTime DateOfBlindness
		{
			get
			{ 
				return ( EntityRow.IsDateOfBlindnessNull() ) ? 
					DateTime.MaxValue : 
					EntityRow.DateOfBlindness; 
			}
			set
			{ 
				EntityRow.DateOfBlindness = value; 
			}
		}

		public string UniqueTaxReference
		{
			get
			{
				return ( EntityRow.IsUniqueTaxReferenceNull() ) ? string.Empty : EntityRow.UniqueTaxReference;
			}
			set
			{
				EntityRow.UniqueTaxReference = value;
			}
		}

		public DateTime DateModified
		{
			get
			{
				return ( EntityRow.IsDateModifiedNull() ) ? DateTime.MinValue : EntityRow.DateModified;
			}
			set
			{
				EntityRow.DateModified = value;
			}
		}
		public string EntityID
		{
			get
			{
				return ( EntityRow.IsEntityIDNull() ) ? string.Empty : EntityRow.EntityID;
			}
			set
			{
				EntityRow.EntityID = value;
			}
		}
		public DomainEntityType DomainEntityType
		{
			get
			{
				return DomainEntityType.Person;
			}
		}

		/// <summary>
		/// Client specific properties/methods
		/// </summary>
		public string ClientCode
		{
			get
			{
				return ( EntityRow.IsClientCodeNull() ) ? string.Empty : EntityRow.ClientCode;
			}
			set
			{
				EntityRow.ClientCode = value;
			}
		}

		public bool IsClient
		{
			get
			{
				return (EntityRow.IsIsClientNull())?false:EntityRow.IsClient;
			}
			set
			{
				EntityRow.IsClient = value;
			}
		}

		public string DataSetID
		{
			get
			{
				// Unlike the other properties, this one has no null check. The first constructor
				// always sets it; a row loaded from elsewhere must already carry it.
				return EntityRow.DataSetID;
			}
			set
			{
				EntityRow.DataSetID = value;
			}
		} // DataSetID

		public string LegalName
		{
			get
			{
				// Falls back to the composed FullName when no legal name is stored. ToString uses
				// this value.
				if ( EntityRow.IsLegalNameNull() ) return FullName;
				else return EntityRow.LegalName;
			}
			set
			{
				EntityRow.LegalName = value;
			}
		}

		public override string ToString()
		{
			return this.LegalName;
		}

		public IActivityParentUndertakingCollection ActivityUndertakings
		{
			get
			{
				// The relation names passed here and below tell each child collection which
				// dataset relation links this person's row to its related rows.
				return new ActivityParentUndertakingChildCollection
					( 
					this, 
					"Person_ParentOwner" 
					);
			}
		}
		public IGeneralPartnerOwnerCollection Partnerships
		{
			get
			{
				return new GeneralPartnerOwnerChildCollection
					( 
					this, 
					"Person_GeneralPartner" 
					);
			}
		}
		public IOfficershipOfficerChildCollection Officerships
		{
			get
			{			
				return new OfficershipOfficerChildCollection
					( 
					this, 
					"Person_Officership" 
					);
			}
		}
		public ISoleTradeCollection SoleTrades
		{
			get
			{
				return new SoleTradeProprietorChildCollection ( this, "Person_Proprietor" );
			}
		}

		#region IContactableEntity Members

		/// <summary>
		/// The explicit IContactableEntity implementation returns the same kind of collection as
		/// the public Contacts property, typed as the more general interface.
		/// </summary>
		IEntityContactCollection IContactableEntity.Contacts
		{
			get
			{
				return new PersonPersonContactCollection( this );
			}
		}

		#endregion
	}
}
