namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The Guarantor class.
    /// </summary>
    public class Guarantor : EntityBase, IGuarantor
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Guarantor"/> class.
        /// </summary>
        /// <param name="practiceDomain">The practice domain.</param>
        public Guarantor(PracticeDomain practiceDomain)
            : this(practiceDomain.DomainDataSet.CompanyGuarantor.NewCompanyGuarantorRow())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Guarantor"/> class.
        /// </summary>
        /// <param name="companyGuarantorRow">The company guarantor row.</param>
        public Guarantor(PracticeDataSet.CompanyGuarantorRow companyGuarantorRow) 
            : base(companyGuarantorRow)
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets the entity row.
        /// </summary>
        /// <value>The entity row.</value>
        internal new PracticeDataSet.CompanyGuarantorRow EntityRow
        {
            // The cast assumes the base row was always created from the guarantor table, as both
            // constructors here ensure.
            get { return (PracticeDataSet.CompanyGuarantorRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }
        
        #region IGuarantor Members

        /// <summary>
        /// Gets or sets the Entity.
        /// </summary>
        /// <value>The entity.</value>
        public ILegalEntity Entity
        {
            get
            {
                // A null key means no entity is linked, which is reported as null rather than as
                // an error.
                if (EntityRow.IsEntityNull())
                {
                    return null;
                }

                // The key is tried against people first, then companies, then financial
                // institutions; the first relation that resolves decides the returned type.
                if (EntityRow.PersonRow != null)
                {
                    return new Garrirel.Integration.Common.Xps.DomainModel.People.Person(
                        this.EntityRow.PersonRow);
                }

                if (EntityRow.CompanyRowByCompany_Guarantor != null)
                {
                    return new Company(this.EntityRow.CompanyRowByCompany_Guarantor);
                }

                if (EntityRow.FinancialInstitutionRowByFinancialInstitution_Guarantor != null)
                {
                    return new Garrirel.Integration.Common.Xps.DomainModel.Activity.
                                                                    BodyCorporate.Company.FinancialInstitution.FinancialInstitution(
                        this.EntityRow.FinancialInstitutionRowByFinancialInstitution_Guarantor);
                }

                // Reached when the key is set but matches no row in any of the three parent
                // tables, for example when the linked row was never added to this data set.
                throw new ArgumentException("Unknown LegalEntity type, DataSetID: " + EntityRow.Entity);
            }

            set
            {
                if (value != null)
                {
                    // Only the key is stored, so the linked entity must live in the same data set
                    // for the getter to resolve it later.
                    EntityRow.Entity = value.DataSetID;
                }
                else
                {
                    EntityRow.SetEntityNull();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Guarantee.
        /// </summary>
        /// <value>The guarantee.</value>
        public decimal Guarantee
        {
            // An empty guarantee reads as zero, so callers cannot tell a missing amount from a
            // zero amount.
            get { return !EntityRow.IsGuaranteeNull() ? EntityRow.Guarantee : 0; }
            set { EntityRow.Guarantee = value; }
        }

        /// <summary>
        /// Gets or sets the Company.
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

                // Companies are tried before financial institutions; a key that matches both
                // resolves as a company.
                if (EntityRow.CompanyRowByCompany_Guarantee != null)
                {
                    return new Company(this.EntityRow.CompanyRowByCompany_Guarantee);
                }

                if (EntityRow.FinancialInstitutionRowByFinancialInstitution_Guarantee != null)
                {
                    return new Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.FinancialInstitution(this.EntityRow.FinancialInstitutionRowByFinancialInstitution_Guarantee);
                }

                // Unlike the officer link, a set but unresolved company key raises an error here
                // instead of returning null.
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

        #endregion

        #region IPeriod Members

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime EndDate
        {
            // An open end reads as DateTime.MaxValue so that an unended guarantee counts as still
            // active in date comparisons.
            get { return !EntityRow.IsEndDateNull() ? EntityRow.EndDate : DateTime.MaxValue; }
            set { EntityRow.EndDate = value; }
        }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public DateTime StartDate
        {
            // A missing start reads as DateTime.MinValue, treating the guarantee as active from
            // the earliest date.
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
            // Returns an empty string when no entity is linked, because Entity then
            // returns null.
            ILegalEntity entity = this.Entity;
            return entity != null ? entity.LegalName : string.Empty;
        }
    }
}
