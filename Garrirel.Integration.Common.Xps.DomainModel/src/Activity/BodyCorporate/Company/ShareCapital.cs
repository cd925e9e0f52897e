namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The ShareCapital class.
    /// </summary>
    public class ShareCapital : EntityBase, IShareCapital
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareCapital"/> class.
        /// </summary>
        /// <param name="practiceDomain">The practice domain.</param>
        public ShareCapital(PracticeDomain practiceDomain)
            : this(practiceDomain.DomainDataSet.CompanyShareCapital.NewCompanyShareCapitalRow())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareCapital"/> class.
        /// </summary>
        /// <param name="companyShareCapitalRow">The company share capital row.</param>
        public ShareCapital(PracticeDataSet.CompanyShareCapitalRow companyShareCapitalRow) 
            : base(companyShareCapitalRow)
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets the entity row.
        /// </summary>
        /// <value>The entity row.</value>
        internal new PracticeDataSet.CompanyShareCapitalRow EntityRow
        {
            get { return (PracticeDataSet.CompanyShareCapitalRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }

        #region IShareCapital Members

        /// <summary>
        /// Gets or sets the number authorised for issue.
        /// </summary>
        /// <value>The number authorised for issue.</value>
        public int NumberAuthorisedForIssue
        {
            get 
            { 
                // When no separate figure is stored for issue, the total authorised number is
                // used.
                if (!EntityRow.IsNumberAuthorisedForIssueNull())
                {
                    return EntityRow.NumberAuthorisedForIssue;
                }
                else
                {
                    // This reads the defaulting property below, so it returns zero when both columns
                    // are null.
                    return NumberAuthorised;
                }
            }
            set { EntityRow.NumberAuthorisedForIssue = value; }
        }

        /// <summary>
        /// Gets or sets the number issued.
        /// </summary>
        /// <value>The number issued.</value>
        public int NumberIssued
        {
            // An empty count reads as zero.
            get { return !EntityRow.IsNumberIssuedNull() ? EntityRow.NumberIssued : 0; }
            set { EntityRow.NumberIssued = value; }
        }

        /// <summary>
        /// Gets or sets the nominal value.
        /// </summary>
        /// <value>The nominal value.</value>
        public decimal NominalValue
        {
            // An empty nominal value reads as zero.
            get { return !EntityRow.IsNominalValueNull() ? EntityRow.NominalValue : 0; }
            set { EntityRow.NominalValue = value; }
        }

        /// <summary>
        /// Gets or sets the number authorised.
        /// </summary>
        /// <value>The number authorised.</value>
        public int NumberAuthorised
        {
            get { return !EntityRow.IsNumberAuthorisedNull() ? EntityRow.NumberAuthorised : 0; }
            set { EntityRow.NumberAuthorised = value; }
        }

        /// <summary>
        /// Gets or sets the date authorised.
        /// </summary>
        /// <value>The date authorised.</value>
        public DateTime DateAuthorised
        {
            // Null reads as MinValue, which callers should treat as unknown rather than as a real
            // date.
            get { return !EntityRow.IsDateAuthorisedNull() ? EntityRow.DateAuthorised : DateTime.MinValue; }
            set { EntityRow.DateAuthorised = value; }
        }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        /// <value>The currency.</value>
        public string Currency
        {
            // An empty currency reads as an empty string, never null.
            get { return !EntityRow.IsCurrencyNull() ? EntityRow.Currency : string.Empty; }
            set { EntityRow.Currency = value; }
        }

        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        /// <value>The company.</value>
        public ICompany Company
        {
            get
            {
                if (EntityRow.IsCompanyNull())
                {
                    return null;
                }

                // Companies are tried before financial institutions.
                if (EntityRow.CompanyRow != null)
                {
                    return new Company(this.EntityRow.CompanyRow);
                }
                
                if (EntityRow.FinancialInstitutionRow != null)
                {
                    return new Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.FinancialInstitution(this.EntityRow.FinancialInstitutionRow);
                }

                // Raised when the company key is set but matches no parent row.
                throw new Exception("Unknown Company type, DataSetID: " + EntityRow.Company);
            }

            set
            {
                if (value != null)
                {
                    EntityRow.Company = value.DataSetID;
                }
                else
                {
                    EntityRow.SetCompanyNull();
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the share.
        /// </summary>
        /// <value>The type of the share.</value>
        public IShareClass ShareClass
        {
            get
            {
                // A null key means no share class is linked, which is reported as null.
                if (EntityRow.IsShareClassNull())
                {
                    return null;
                }
                else
                {
                    // If the key is set but no share class row matches, this wraps a null row and
                    // fails only when a property is read.
                    return new ShareClass(EntityRow.CompanyShareClassRow);
                }
            }

            set
            {
                if (value != null)
                {
                    // Only the key is kept, so the class must exist in the same data set.
                    EntityRow.ShareClass = value.DataSetID;
                }
                else
                {
                    EntityRow.SetShareClassNull();
                }
            }
        }

        #endregion

        #region IPeriod Members

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime EndDate
        {
            // Null end reads as MaxValue, so the capital entry counts as still current.
            get { return !EntityRow.IsEndDateNull() ? EntityRow.EndDate : DateTime.MaxValue; }
            set { EntityRow.EndDate = value; }
        }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public DateTime StartDate
        {
            // Null start reads as MinValue.
            get { return !EntityRow.IsStartDateNull() ? EntityRow.StartDate : DateTime.MinValue; }
            set { EntityRow.StartDate = value; }
        }

        #endregion

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Returns an empty string when no share class is linked.
            IShareClass shareClass = ShareClass;
            return shareClass != null ? shareClass.ToString() : string.Empty;
        }
    }
}
