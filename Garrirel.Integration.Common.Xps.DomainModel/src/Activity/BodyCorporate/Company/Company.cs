namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
	using System;
	using System.Data;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DataSets;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
	using Garrirel.Integration.Common.Xps.DomainModel;
	using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
    using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
    using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;

	/// <summary>
	/// Wraps one row of the Company table; every property reads and writes that row directly, so
	/// changes land in the shared dataset at once.
	/// </summary>
	public class Company : EntityBase, ICompany, IClientEntity
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="practiceDomain"></param>
		public Company (PracticeDomain practiceDomain)
			: this (practiceDomain.DomainDataSet.Company.NewCompanyRow ())
		{
			// A new row gets a fresh GUID as its DataSetID, which relationship records use to link
			// other entities to this company.
			this.DataSetID = System.Guid.NewGuid ().ToString ();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="companyRow"></param>
		public Company (PracticeDataSet.CompanyRow companyRow) : base (companyRow) {}

		#region IDomainOwnerEntity members

		/// <summary>
		/// The strongly typed DataRow
		/// </summary>
		internal new PracticeDataSet.CompanyRow EntityRow
		{
			get
			{
				return (PracticeDataSet.CompanyRow) base.EntityRow;
			}
			set
			{
				base.EntityRow = value;
			}
		}
		#endregion

		#region ICompany members

		/// <summary>
		/// Is this a holding company
		/// </summary>
		public bool IsHoldingCompany
		{
			get
			{
				// A null column reads as false, so an unset flag and an explicit false look the
				// same to callers.
				return (EntityRow.IsIsHoldingCompanyNull()) ? false : EntityRow.IsHoldingCompany;
			}
			set {EntityRow.IsHoldingCompany = value;}
		}

		/// <summary>
		/// Does this company have shares ?
		/// </summary>
		public bool HasShares
		{
			get
			{
				return (EntityRow.IsHasSharesNull()) ? false : EntityRow.HasShares;
			}
			set {EntityRow.HasShares = value;}
		}

		/// <summary>
		/// Does this company has limited liability
		/// </summary>
		public bool IsLimited
		{
			get
			{
				return (EntityRow.IsHasLimitedLiabilityNull()) ? false : EntityRow.HasLimitedLiability;
			}
			set {EntityRow.HasLimitedLiability = value;}
		}

		public bool IsPublic
		{
			get {return (EntityRow.IsIsPublicNull()) ? false : EntityRow.IsPublic;}
            set { EntityRow.IsPublic = value; }
		}

		/// <summary>
		/// Companys Guaranteeing their memberes debts
		/// </summary>
		public bool IsGuaranteed
		{
			get {return (EntityRow.IsIsGuaranteedNull()) ? false : EntityRow.IsGuaranteed;}
            set { EntityRow.IsGuaranteed = value; }
		}

		public ICompanyShareCapitalCollection ShareCapital
		{
			get {return new CompanyShareCapitalCollection (this);}
		}

		public ICompanyGuarantorCollection Guarantees
		{
            get { return new CompanyGuarantorCollection(this); }
		}

		public IOfficershipCompanyChildCollection Officers
		{
			// Each access builds a new collection over the dataset, so results reflect the rows at
			// the time of the call; the relation name picks which navigation records are followed.
			get {return new OfficershipCompanyChildCollection (this, "Company_Officer");}
		}

		public IOfficershipOfficerChildCollection Officerships
		{
			get {return new OfficershipOfficerChildCollection (this, "Company_Officership");}
		}

		public ICompanyShareMembershipCollection Members
		{
			get {return new CompanyShareMembershipCollection (this);}
		}

		#endregion

        #region ICorporateBodyEntity Members

        /// <summary>
        /// Is the company Section 30 exempt
        /// </summary>
        public bool IsSection30Exempt
        {
            get { return EntityRow.IsIsSection30ExemptNull() ? false : EntityRow.IsSection30Exempt; }
            set { EntityRow.IsSection30Exempt = value; }
        }

        /// <summary>
        /// The status of the corporate body
        /// </summary>
        public BusinessStatusType BusinessStatus
        {
            get
            {
                // A null status reads as Unknown; use BusinessStatus_ValueStatus to tell an unset
                // value from a stored Unknown.
                return EntityRow.IsBusinessStatusNull()
                    ? BusinessStatusType.Unknown
                    : (BusinessStatusType)Enums.StringToEnum(typeof(BusinessStatusType), EntityRow.BusinessStatus);
            }
            // Stored as the enum name text, so renaming an enum member breaks parsing of rows
            // already saved.
            set { EntityRow.BusinessStatus = value.ToString(); }
        }

        /// <summary>
        /// Gets the value status of the Business Status property
        /// </summary>
        public ValueStatus BusinessStatus_ValueStatus
        {
            get
            {
                return EntityRow.IsBusinessStatusNull() ? ValueStatus.Empty : ValueStatus.Set;
            }
        }

        /// <summary>
        /// The size of the business
        /// </summary>
        public BusinessSizeType BusinessSize
        {
            get
            {
                return EntityRow.IsBusinessSizeNull()
                    ? BusinessSizeType.Unknown
                    : (BusinessSizeType)Enums.StringToEnum(typeof(BusinessSizeType), EntityRow.BusinessSize);
            }
            set { EntityRow.BusinessSize = value.ToString(); }
        }

        /// <summary>
        /// Gets the value status of the Business Size property
        /// </summary>
        public ValueStatus BusinessSize_ValueStatus
        {
            get
            {
                return EntityRow.IsBusinessSizeNull() ? ValueStatus.Empty : ValueStatus.Set;
            }
        }

        /// <summary>
        /// The code representing the country of registration
        /// </summary>
        public string CountryOfRegistration
        {
            get { return EntityRow.IsCountryOfRegistrationNull() ? string.Empty : EntityRow.CountryOfRegistration; }
            set { EntityRow.CountryOfRegistration = value; }
        }

        /// <summary>
        /// The date the corporate body was registered
        /// </summary>
        public DateTime RegistrationDate
        {
            // DateTime.MinValue stands for "not set"; callers must test for it rather than for
            // null.
            get { return EntityRow.IsRegistrationDateNull() ? DateTime.MinValue : EntityRow.RegistrationDate; }
            set { EntityRow.RegistrationDate = value; }
        }

        /// <summary>
        /// The corporate body's primary registration address
        /// </summary>
        public IPostalContact RegisteredAddress
        {
            // Returns a new wrapper over the related postal row each time, so two reads give two
            // different objects.
            get { return EntityRow.IsRegisteredAddressNull() ? null : new PostalContact(EntityRow.PostalContactRow); }
            set
            {
                if (value == null)
                {
                    EntityRow.SetRegisteredAddressNull();
                }
                else
                {
                    // Only the address's DataSetID is stored, so the address must be an entity
                    // held in the same dataset for the getter to find its row.
                    EntityRow.RegisteredAddress = value.DataSetID;
                }
            }
        }

        /// <summary>
        /// The UK Companies house reference
        /// </summary>
        public string CompaniesHouseReference
        {
            get { return EntityRow.IsCompaniesHouseReferenceNull() ? string.Empty : EntityRow.CompaniesHouseReference; }
            set { EntityRow.CompaniesHouseReference = value; }
        }

        /// <summary>
        /// The official registration number issued by Companies House
        /// </summary>
        public int RegisteredNumber
        {
            // Zero stands for "not set", so a real number of zero cannot be told apart from a
            // missing one.
            get { return EntityRow.IsRegisteredNumberNull() ? 0 : EntityRow.RegisteredNumber; }
            set { EntityRow.RegisteredNumber = value; }
        }

        public int CharityNumber
        {
            get { return EntityRow.IsCharityNumberNull() ? 0 : EntityRow.CharityNumber; }
            set { EntityRow.CharityNumber = value; }
        }

        /// <summary>
        /// The VAT registration number
        /// </summary>
        public int VATNumber
        {
            get { return EntityRow.IsVATNumberNull() ? 0 : EntityRow.VATNumber; }
            set { EntityRow.VATNumber = value; }
        }

        #endregion

        #region IActivity Members

        public string ActivityName
        {
            get { return EntityRow.IsActivityNameNull() ? string.Empty : EntityRow.ActivityName; }
            set { EntityRow.ActivityName = value; }
        }

        public IActivityActivityContactCollection Contacts
        {
            get { return new ActivityActivityContactCollection(this); }
        }

        /// <summary>
        /// The DUNS number of the business
        /// </summary>
        public int DUNSNumber
        {
            get { return EntityRow.IsDUNSNumberNull() ? 0 : EntityRow.DUNSNumber; }
            set { EntityRow.DUNSNumber = value; }
        }

        /// <summary>
        /// The type of work specialisation carried out primarily by the business
        /// </summary>
        public string PrincipalActivity
        {
            get { return EntityRow.IsPrincipalActivityNull() ? string.Empty : EntityRow.PrincipalActivity; }
            set { EntityRow.PrincipalActivity = value; }
        }

        /// <summary>
        /// A collection of advisors retained by this Activity.
        /// </summary>
        public IActivityAdvisorCollection Advisors
        {
            get { return new ActivityAdvisorCollection(this); }
        }

        public bool IsCharity
        {
            get { return EntityRow.IsIsCharityNull()? false : EntityRow.IsCharity; }
            set { EntityRow.IsCharity = value; }
        }

        /// <summary>
        /// The collection of Trades carried out by this ActivityEntity
        /// </summary>
        public IActivityTradeCollection Trades
        {
            get { return new ActivityTradeCollection(this); }
        }

        /// <summary>
        /// A collection of branches
        /// </summary>
        public IActivityBranchCollection Branches
        {
            get { return new ActivityBranchCollection(this); }
        }

        /// <summary>
        /// A collection of parent undertakings for this Activity
        /// </summary>
        public IActivityActivityParentUndertakingCollection ParentUndertakings
        {
            get { return new ActivityActivityParentUndertakingCollection(this); }
        }

        /// <summary>
        /// A collection of bank accounts of the Corporate body
        /// </summary>
        public IBankAccountCollection BankAccounts
        {
            get { return new BankAccountChildCollection(this, "Company_BankAccount"); }
        }
        /// <summary>
        /// The number of employees associated with this company. If not set
        /// the sum of the number of employees recorded against the associated
        /// trades will be used.
        /// </summary>
        public int NumberOfEmployees
        {
            get
            {
                // When no explicit figure is stored, the count is summed over trades, e.g. trades
                // with 3 and 5 staff give 8; with no trades it is 0.
                if (EntityRow.IsNumberOfEmployeesNull())
                {
                    int numberOfEmployees = 0;
                    foreach (Trade trade in Trades)
                    {
                        numberOfEmployees += trade.NumberOfEmployees;
                    }
                    return numberOfEmployees;
                }
                else
                {
                    return EntityRow.NumberOfEmployees;
                }
            }
            set { EntityRow.NumberOfEmployees = value; }
        }

        /// <summary>
        /// The legal name of the Corporate body
        /// </summary>
        public string LegalName
        {
            // Falls back to ActivityName, so ToString shows the activity name until a legal name
            // is set.
            get { return EntityRow.IsLegalNameNull() ? ActivityName : EntityRow.LegalName; }
            set { EntityRow.LegalName = value; }
        } 

        #endregion

        #region ILegalEntity Members

        public IActivityParentUndertakingCollection ActivityUndertakings
        {
            get { return new ActivityParentUndertakingChildCollection(this, "Company_ParentUndertaking"); }
        }

        public IGeneralPartnerOwnerCollection Partnerships
        {
            get { return new GeneralPartnerOwnerChildCollection(this, "Company_GeneralPartner"); }
        }
        #endregion

        #region Overrides

        public override string ToString() { return LegalName; }

        #endregion

        #region IClientEntity Members

        public DateTime DateModified
        {
            get { return EntityRow.IsDateModifiedNull() ? DateTime.MinValue : EntityRow.DateModified; }
            set { EntityRow.DateModified = value; }
        }

        public string EntityID
        {
            get { return EntityRow.IsEntityIDNull() ? string.Empty : EntityRow.EntityID; }
            set { EntityRow.EntityID = value; }
        }

        public DomainEntityType DomainEntityType
        {
            get { return DomainEntityType.CompanyEntity; }
        }
        #endregion

        #region IDomainOwnerEntity Members

        /// <summary>
        /// The client defined reference for cross-referencing between Clients data systems and Xps.
        /// </summary>
        public string ClientCode
        {
            get { return EntityRow.IsClientCodeNull() ? string.Empty : EntityRow.ClientCode; }
            set { EntityRow.ClientCode = value; }
        }

        /// <summary>
        /// Is the Company a Client of the CPS customer
        /// </summary>
        public bool IsClient
        {
            get { return EntityRow.IsIsClientNull() ? false : EntityRow.IsClient; }
            set { EntityRow.IsClient = value; }
        }

        #endregion

        #region IDataSetEntity Members

        /// <summary>
        /// The unique entity id for the entity within the dataset. This property
        /// is also used to create relationships through data set data navigation records.
        /// </summary>
        public string DataSetID
        {
            get { return EntityRow.DataSetID; }
            set { EntityRow.DataSetID = value; }
        }

        #endregion

        #region ITaxableEntity Members

        /// <summary>
        /// The unique tax reference of the company.
        /// </summary>
        public string UniqueTaxReference
        {
            get { return EntityRow.IsUniqueTaxReferenceNull() ? string.Empty : EntityRow.UniqueTaxReference; }
            set { EntityRow.UniqueTaxReference = value; }
        }

        #endregion

        #region IPeriod Members

        /// <summary>
        /// The date the ActivityEntity ceased operations, otherwise returns DateTime.MaxValue
        /// </summary>
        public DateTime EndDate
        {
            get 
            {
                // With no stored end date, the latest trade end date is used, e.g. trades ending
                // in 2019 and 2021 give 2021; with no trades it is MaxValue, meaning still
                // running.
                if (EntityRow.IsEndDateNull())
                {
                    IEnumerator tradesEnumerator = Trades.GetEnumerator();
                    if (tradesEnumerator.MoveNext())
                    {
                        Trade trade = (Trade)tradesEnumerator.Current;
                        DateTime lastEndDate = trade.EndDate;
                        while (tradesEnumerator.MoveNext())
                        {
                            trade = (Trade)tradesEnumerator.Current;
                            lastEndDate = trade.EndDate > lastEndDate
                                ? trade.EndDate : lastEndDate;
                        }
                        return lastEndDate;
                    }
                    else return DateTime.MaxValue;
                }
                else return EntityRow.EndDate;
            }
            set { EntityRow.EndDate = value; }
        }

        /// <summary>
        /// The date the ActivityEntity was established, otherwise return DateTime.MinValue
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                // With no stored start date, the earliest trade start date is used; with no trades
                // it is MinValue.
                if (EntityRow.IsStartDateNull())
                {
                    IEnumerator tradesEnumerator = Trades.GetEnumerator();
                    if (tradesEnumerator.MoveNext())
                    {
                        Trade trade = (Trade)tradesEnumerator.Current;
                        DateTime firstStartDate = trade.StartDate;
                        while (tradesEnumerator.MoveNext())
                        {
                            trade = (Trade)tradesEnumerator.Current;
                            firstStartDate = trade.StartDate < firstStartDate
                                ? trade.StartDate : firstStartDate;
                        }
                        return firstStartDate;
                    }
                    else return DateTime.MinValue;
                }
                else return EntityRow.StartDate;
            }
            set { EntityRow.StartDate = value; }
        }  
        #endregion

        #region IContactableEntity Members
	    
        /// <summary>
        /// Returns the collection of contacts relevant to this contactable entity.
        /// </summary>
        IEntityContactCollection IContactableEntity.Contacts
        {
            // The contactable-entity view returns the same activity contacts as the public
            // Contacts property.
            get { return new ActivityActivityContactCollection(this); }
        }

        #endregion
    }
}
