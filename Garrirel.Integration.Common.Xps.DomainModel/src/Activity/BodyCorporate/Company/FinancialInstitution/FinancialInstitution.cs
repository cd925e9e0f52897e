namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution
{
	using System;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DataSetFramework;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DomainModel;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
	using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
	using DataSets = Garrirel.Integration.Common.Xps.DataSets;
	using DataSetFramework = Garrirel.Integration.Common.Xps.DataSetFramework;
	using DomainModel = Garrirel.Integration.Common.Xps.DomainModel;

	/// <summary>
	/// Financial institution entity that also implements ICompany, so it carries full company
	/// details stored on its own row.
	/// </summary>
	public class FinancialInstitution : EntityBase, IFinancialInstitution, Activity.BodyCorporate.Company.ICompany 
	{
		#region Constructors

		/// <summary>	
		/// Initialies the entity.
		/// </summary>
		public FinancialInstitution(DataSets.PracticeDataSet.FinancialInstitutionRow financialInstitutionRow) : base(financialInstitutionRow)
		{
		}

		/// <summary>
		/// Unlike BankAccount, this constructor gives the new row a fresh GUID DataSetID straight
		/// away, so it can be referenced before it is added.
		/// </summary>
		public FinancialInstitution(PracticeDomain practiceDomain) : this(practiceDomain.DomainDataSet.FinancialInstitution.NewFinancialInstitutionRow())
		{
			DataSetID = Guid.NewGuid().ToString();
		}

		#endregion

		#region Entity Row Property

		internal DataSets.PracticeDataSet.FinancialInstitutionRow EntityRow
		{
			get
			{
				return (DataSets.PracticeDataSet.FinancialInstitutionRow) base.EntityRow;
			}
			set
			{
				base.EntityRow = value;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Matches accounts by sort code across the whole DataSet, not through the ownership
		/// relation. The extra "Not(SortCode = 0)" clause keeps an institution with no sort code
		/// from collecting every account whose sort code is 0.
		/// </summary>
		public new IBankAccount[] ClientBankAccounts
		{
			get
			{
				BankAccountDomainCollection bankAccounts = (BankAccountDomainCollection) new DomainModel.PracticeDomain((DataSets.PracticeDataSet) this.EntityRow.Table.DataSet).BankAccounts;
				return bankAccounts.Select("SortCode=" + this.SortCode + " AND Not(SortCode = 0)");
			}
		}

		/// <summary>
		/// Gets and sets the <tt>SortCode</tt>.
		/// </summary>
		/// <value>The <tt>SortCode</tt> of type <tt>Int</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public int SortCode
		{
			get
			{
				if (!EntityRow.IsSortCodeNull())
				{
					return EntityRow.SortCode;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				EntityRow.SortCode = value;
			}
		}

		public bool IsHoldingCompany
		{
			get
			{
				if (!EntityRow.IsIsHoldingCompanyNull())
				{
					return EntityRow.IsHoldingCompany;
				}
				else
				{
					return false;
				}
			}
			set
			{
				EntityRow.IsHoldingCompany = value;
			}
		}		

		/// <summary>
		/// Gets and sets the <tt>HasShares</tt>.
		/// </summary>
		/// <value>The <tt>HasShares</tt> of type <tt>Boolean</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public bool HasShares
		{
			get
			{
				if (!EntityRow.IsHasSharesNull())
				{
					return EntityRow.HasShares;
				}
				else
				{
					return false;
				}
			}
			set
			{
				EntityRow.HasShares = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>IsLimited</tt>.
		/// </summary>
		/// <value>The <tt>IsLimited</tt> of type <tt>Boolean</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public bool IsLimited
		{
			get
			{
				if (!EntityRow.IsHasLimitedLiabilityNull())
				{
					return EntityRow.HasLimitedLiability;
				}
				else
				{
					return false;
				}
			}
			set
			{
				EntityRow.HasLimitedLiability = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>IsPublic</tt>.
		/// </summary>
		/// <value>The <tt>IsPublic</tt> of type <tt>Boolean</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public bool IsPublic
		{
			get
			{
				if (!EntityRow.IsIsPublicNull())
				{
					return EntityRow.IsPublic;
				}
				else
				{
					return false;
				}
			}
			set
			{
				EntityRow.IsPublic = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>IsGuaranteed</tt>.
		/// </summary>
		/// <value>The <tt>IsGuaranteed</tt> of type <tt>Boolean</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public bool IsGuaranteed
		{
			get
			{
				if (!EntityRow.IsIsGuaranteedNull())
				{
					return EntityRow.IsGuaranteed;
				}
				else
				{
					return false;
				}
			}
			set
			{
				EntityRow.IsGuaranteed = value;
			}
		}

		public ICompanyShareCapitalCollection ShareCapital
		{
			get
			{
				return new CompanyShareCapitalCollection(this);
			}
		}

		/// <summary>
		/// Gets the <tt>Guarantees</tt>.
		/// </summary>
		/// <value>The <tt>Guarantees</tt> of type <tt>...ICompanyGuarantorCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public ICompanyGuarantorCollection Guarantees
		{
			get
			{
				return new CompanyGuarantorCollection(this);
			}
		}

		/// <summary>
		/// Gets the <tt>Officers</tt>.
		/// </summary>
		/// <value>The <tt>Officers</tt> of type <tt>...IOfficershipCompanyChildCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public IOfficershipCompanyChildCollection Officers
		{
			get
			{
				// The relation name ties this collection to the FinancialInstitution_Officer
				// relation in the DataSet, so renaming that relation breaks the lookup.
				return new OfficershipCompanyChildCollection(this, "FinancialInstitution_Officer");
			}
		}

		/// <summary>
		/// Gets the <tt>Officerships</tt>.
		/// </summary>
		/// <value>The <tt>Officerships</tt> of type <tt>...IOfficershipOfficerChildCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public IOfficershipOfficerChildCollection Officerships
		{
			get
			{
				return new OfficershipOfficerChildCollection(this, "FinancialInstitution_Officership");
			}
		}

		public ICompanyShareMembershipCollection Members
		{
			get
			{
				return new CompanyShareMembershipCollection(this);
			}
		}

		public bool IsSection30Exempt
		{
			get
			{
				if (!EntityRow.IsIsSection30ExemptNull())
				{
					return EntityRow.IsSection30Exempt;
				}
				else
				{
					return false;
				}
			}
			set
			{
				EntityRow.IsSection30Exempt = value;
			}
		}

		public Activity.BodyCorporate.BusinessStatusType BusinessStatus
		{
			get
			{
				if (!EntityRow.IsBusinessStatusNull())
				{
					// The column stores the enum's name as text. The setter writes
					// value.ToString(), so the two must stay in step.
					return (BusinessStatusType) DataSetFramework.Utility.Enums.StringToEnum(typeof (BusinessStatusType), EntityRow.BusinessStatus);
				}
				else
				{
					// A null column reads as the enum's zero value. Use BusinessStatus_ValueStatus
					// to tell that apart from a stored value.
					return BusinessStatusType.Unknown;
				}
			}
			set
			{
				EntityRow.BusinessStatus = value.ToString();
			}
		}

		/// <summary>
		/// Actual when a value is stored, Default when the getter above is falling back.
		/// </summary>
		public DomainModel.ValueStatus BusinessStatus_ValueStatus
		{
			get
			{
				if (!EntityRow.IsBusinessStatusNull())
				{
					return ValueStatus.Actual;
				}
				else
				{
					return ValueStatus.Default;
				}
			}
		}

		public Activity.BodyCorporate.BusinessSizeType BusinessSize
		{
			get
			{
				if (!EntityRow.IsBusinessSizeNull())
				{
					return (BusinessSizeType) DataSetFramework.Utility.Enums.StringToEnum(typeof (BusinessSizeType), EntityRow.BusinessSize);
				}
				else
				{
					return BusinessSizeType.Unknown;
				}
			}
			set
			{
				EntityRow.BusinessSize = value.ToString();
			}
		}

		public DomainModel.ValueStatus BusinessSize_ValueStatus
		{
			get
			{
				if (!EntityRow.IsBusinessSizeNull())
				{
					return ValueStatus.Actual;
				}
				else
				{
					return ValueStatus.Default;
				}
			}
		}

		/// <summary>
		/// Gets and sets the <tt>CountryOfRegistration</tt>.
		/// </summary>
		/// <value>The <tt>CountryOfRegistration</tt> of type <tt>String</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public string CountryOfRegistration
		{
			get
			{
				if (!EntityRow.IsCountryOfRegistrationNull())
				{
					return EntityRow.CountryOfRegistration;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				EntityRow.CountryOfRegistration = value;
			}
		}

		public DateTime RegistrationDate
		{
			get
			{
				if (!EntityRow.IsRegistrationDateNull())
				{
					return EntityRow.RegistrationDate;
				}
				else
				{
					return DateTime.MinValue;
				}
			}
			set
			{
				EntityRow.RegistrationDate = value;
			}
		}

		public IPostalContact RegisteredAddress
		{
			get
			{
				if (!EntityRow.IsRegisteredAddressNull())
				{
					return new DomainModel.Contacts.PostalContact(EntityRow.PostalContactRow);
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (value != null)
				{
					EntityRow.RegisteredAddress = value.DataSetID;
				}
				else
				{
					EntityRow.SetRegisteredAddressNull();
				}
			}
		}

		/// <summary>
		/// Gets and sets the <tt>CompaniesHouseReference</tt>.
		/// </summary>
		/// <value>The <tt>CompaniesHouseReference</tt> of type <tt>String</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public string CompaniesHouseReference
		{
			get
			{
				if (!EntityRow.IsCompaniesHouseReferenceNull())
				{
					return EntityRow.CompaniesHouseReference;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				EntityRow.CompaniesHouseReference = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>RegisteredNumber</tt>.
		/// </summary>
		/// <value>The <tt>RegisteredNumber</tt> of type <tt>Int</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public int RegisteredNumber
		{
			get
			{
				if (!EntityRow.IsRegisteredNumberNull())
				{
					return EntityRow.RegisteredNumber;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				EntityRow.RegisteredNumber = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>CharityNumber</tt>.
		/// </summary>
		/// <value>The <tt>CharityNumber</tt> of type <tt>Int</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public int CharityNumber
		{
			get
			{
				if (!EntityRow.IsCharityNumberNull())
				{
					return EntityRow.CharityNumber;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				EntityRow.CharityNumber = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>VATNumber</tt>.
		/// </summary>
		/// <value>The <tt>VATNumber</tt> of type <tt>Int</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public int VATNumber
		{
			get
			{
				if (!EntityRow.IsVATNumberNull())
				{
					return EntityRow.VATNumber;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				EntityRow.VATNumber = value;
			}
		}

		public string ActivityName
		{
			get
			{
				if (!EntityRow.IsActivityNameNull())
				{
					return EntityRow.ActivityName;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				EntityRow.ActivityName = value;
			}
		}

		/// <summary>
		/// Gets the <tt>Contacts</tt>.
		/// </summary>
		/// <value>The <tt>Contacts</tt> of type <tt>...IActivityActivityContactCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public new Activity.IActivityActivityContactCollection Contacts
		{
			get
			{
				return new Activity.ActivityActivityContactCollection(this);
			}
		}

		public int DUNSNumber
		{
			get
			{
				if (!EntityRow.IsDUNSNumberNull())
				{
					return EntityRow.DUNSNumber;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				EntityRow.DUNSNumber = value;
			}
		}

		public string PrincipalActivity
		{
			get
			{
				if (!EntityRow.IsPrincipalActivityNull())
				{
					return EntityRow.PrincipalActivity;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				EntityRow.PrincipalActivity = value;
			}
		}

		/// <summary>
		/// Gets the <tt>Advisors</tt>.
		/// </summary>
		/// <value>The <tt>Advisors</tt> of type <tt>...IActivityAdvisorCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public new Activity.IActivityAdvisorCollection Advisors
		{
			get
			{
				return new Activity.ActivityAdvisorCollection(this);
			}
		}

		/// <summary>
		/// Gets and sets the <tt>IsCharity</tt>.
		/// </summary>
		/// <value>The <tt>IsCharity</tt> of type <tt>Boolean</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public new bool IsCharity
		{
			get
			{
				if (!EntityRow.IsIsCharityNull())
				{
					return EntityRow.IsCharity;
				}
				else
				{
					return false;
				}
			}
			set
			{
				EntityRow.IsCharity = value;
			}
		}

		/// <summary>
		/// Gets the <tt>Trades</tt>.
		/// </summary>
		/// <value>The <tt>Trades</tt> of type <tt>...IActivityTradeCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public Activity.IActivityTradeCollection Trades
		{
			get
			{
				return new Activity.ActivityTradeCollection(this);
			}
		}

		/// <summary>
		/// Gets the <tt>Branches</tt>.
		/// </summary>
		/// <value>The <tt>Branches</tt> of type <tt>...IActivityBranchCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public Activity.IActivityBranchCollection Branches
		{
			get
			{
				return new Activity.ActivityBranchCollection(this);
			}
		}

		/// <summary>
		/// Gets the <tt>ParentUndertakings</tt>.
		/// </summary>
		/// <value>The <tt>ParentUndertakings</tt> of type <tt>...IActivityActivityParentUndertakingCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public Activity.IActivityActivityParentUndertakingCollection ParentUndertakings
		{
			get
			{
				return new Activity.ActivityActivityParentUndertakingCollection(this);
			}
		}

		public IBankAccountCollection BankAccounts
		{
			get
			{
				// Lists the accounts that own-link to this institution through
				// FinancialInstitution_BankAccount, not those found by sort code as in
				// ClientBankAccounts.
				return new BankAccountChildCollection(this, "FinancialInstitution_BankAccount");
			}
		}

		public int NumberOfEmployees
		{
			get
			{
				if (!EntityRow.IsNumberOfEmployeesNull())
				{
					return EntityRow.NumberOfEmployees;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				EntityRow.NumberOfEmployees = value;
			}
		}

		public string LegalName
		{
			get
			{
				// Without a legal name this falls back to ActivityName, so ToString is empty only
				// when both are unset.
				if (EntityRow.IsLegalNameNull())
				{
					return this.ActivityName;
				}
				else
				{
					return EntityRow.LegalName;
				}
			}
			set
			{
				EntityRow.LegalName = value;
			}
		}

		/// <summary>
		/// Gets the <tt>ActivityUndertakings</tt>.
		/// </summary>
		/// <value>The <tt>ActivityUndertakings</tt> of type <tt>...IActivityParentUndertakingCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public Activity.IActivityParentUndertakingCollection ActivityUndertakings
		{
			get
			{
				return new ActivityParentUndertakingChildCollection(this, "FinancialInstitution_ParentUndertaking");
			}
		}

		/// <summary>
		/// Gets the <tt>Partnerships</tt>.
		/// </summary>
		/// <value>The <tt>Partnerships</tt> of type <tt>...IGeneralPartnerOwnerCollection</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IGeneralPartnerOwnerCollection Partnerships
		{
			get
			{
				return new GeneralPartnerOwnerChildCollection(this, "FinancialInstitution_GeneralPartner");
			}
		}

		public string ClientCode
		{
			get
			{
				if (!EntityRow.IsClientCodeNull())
				{
					return EntityRow.ClientCode;
				}
				else
				{
					return String.Empty;
				}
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
				if (!EntityRow.IsIsClientNull())
				{
					return EntityRow.IsClient;
				}
				else
				{
					return false;
				}
			}
			set
			{
				EntityRow.IsClient = value;
			}
		}

		/// <summary>
		/// Gets and sets the <tt>DateModified</tt>.
		/// </summary>
		/// <value>The <tt>DateModified</tt> of type <tt>DateTime</tt>.</value>
		/// <remarks>
		///   <para>This supports data binding.</para>
		/// </remarks>
		public DateTime DateModified
		{
			get
			{
				if (!EntityRow.IsDateModifiedNull())
				{
					return EntityRow.DateModified;
				}
				else
				{
					return DateTime.MinValue;
				}
			}
			set
			{
				EntityRow.DateModified = value;
			}
		}

		#region IClientEntity Members

		public string EntityID
		{
			set
			{
				EntityRow.EntityID = value;
			}
			get
			{
				if (!EntityRow.IsEntityIDNull())
				{
					return EntityRow.EntityID;
				}
				else
				{
					return String.Empty;
				}
			}
		}

		public Garrirel.Integration.Common.Xps.DomainModel.DomainEntityType DomainEntityType
		{
			get
			{
				return DomainEntityType.Activity;
			}
		}

		public string DataSetID
		{
			set
			{
				EntityRow.DataSetID = value;
			}
			get
			{
				return EntityRow.DataSetID;
			}
		}

		#endregion

		#region ITaxableEntity Members

		public string UniqueTaxReference
		{
			get
			{
				if (!EntityRow.IsUniqueTaxReferenceNull())
				{
					return EntityRow.UniqueTaxReference;
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				EntityRow.UniqueTaxReference = value;
			}
		}

		#endregion

		#region IPeriod Members

		public DateTime EndDate
		{
			get
			{
				// With no stored end date, the latest trade end date is used. With no trades the
				// result is DateTime.MaxValue, which means open-ended.
				if (EntityRow.IsEndDateNull())
				{
					IEnumerator tradeEnumerator = this.Trades.GetEnumerator();
					if (tradeEnumerator.MoveNext())
					{
						Activity.Trade firstTrade = (Activity.Trade) tradeEnumerator.Current;
						DateTime lastEndDate = firstTrade.EndDate;
						while (tradeEnumerator.MoveNext())
						{
							Activity.Trade nextTrade = (Activity.Trade) tradeEnumerator.Current;
							lastEndDate = (nextTrade.EndDate > lastEndDate ? nextTrade.EndDate : lastEndDate);
						}
						return lastEndDate;
					}
					else
					{
						return DateTime.MaxValue;
					}
				}
				else
				{
					return EntityRow.EndDate;
				}
			}
			set
			{
				EntityRow.EndDate = value;
			}
		}

		public DateTime StartDate
		{
			get
			{
				// With no stored start date, the earliest trade start date is used. With no trades
				// the result is DateTime.MinValue.
				if (EntityRow.IsStartDateNull())
				{
					IEnumerator tradeEnumerator = this.Trades.GetEnumerator();
					if (tradeEnumerator.MoveNext())
					{
						Activity.Trade firstTrade = (Activity.Trade) tradeEnumerator.Current;
						DateTime firstStartDate = firstTrade.StartDate;
						while(tradeEnumerator.MoveNext())
						{
							Activity.Trade nextTrade = (Activity.Trade) tradeEnumerator.Current;
							firstStartDate = (nextTrade.StartDate < firstStartDate ? nextTrade.StartDate : firstStartDate);
						}
						return firstStartDate;
					}
					else
					{
						return DateTime.MinValue;
					}
				}
				else
				{
					return EntityRow.StartDate;
				}
			}
			set
			{
				EntityRow.StartDate = value;
			}
		}

		#endregion

		#region IContactableEntity Members
		Garrirel.Integration.Common.Xps.DomainModel.Contacts.IEntityContactCollection Garrirel.Integration.Common.Xps.DomainModel.Contacts.IContactableEntity.Contacts
		{
			get
			{
				return new Activity.ActivityActivityContactCollection(this);
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Returns the <tt>LegalName</tt> of this <tt>FinancialInstitution</tt>.
		/// </summary>
		/// <returns>a text string</returns>
		public override string ToString()
		{
			return this.LegalName;
		}
	}
}
