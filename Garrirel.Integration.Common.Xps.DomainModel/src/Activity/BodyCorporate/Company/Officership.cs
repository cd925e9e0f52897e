namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The Officership class.
    /// </summary>
    public class Officership : EntityBase, IOfficership
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Officership"/> class.
        /// </summary>
        /// <param name="practiceDomain">The practice domain.</param>
        public Officership(PracticeDomain practiceDomain)
            : this (practiceDomain.DomainDataSet.CompanyOfficer.NewCompanyOfficerRow())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Officership"/> class.
        /// </summary>
        /// <param name="companyOfficerRow">The company officer row.</param>
        public Officership(PracticeDataSet.CompanyOfficerRow companyOfficerRow) 
            : base(companyOfficerRow)
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets the entity row.
        /// </summary>
        /// <value>The entity row.</value>
        internal new PracticeDataSet.CompanyOfficerRow EntityRow
        {
            get { return (PracticeDataSet.CompanyOfficerRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }

        #region IOfficership Members

        /// <summary>
        /// Gets or sets the type of the officer.
        /// </summary>
        /// <value>The type of the officer.</value>
        public OfficerType OfficerType
        {
            // The stored text is parsed back into the enum. Read OfficerType_ValueStatus first,
            // because a null column is not defaulted here the way the other properties are.
            get { return (OfficerType) Enums.StringToEnum(typeof(OfficerType), EntityRow.OfficerType); }
            // Stored as the enum name, so renaming an OfficerType member would leave existing rows
            // unparseable.
            set { EntityRow.OfficerType = value.ToString(); }
        }

        /// <summary>
        /// Gets a value describing the officer type property.
        /// </summary>
        public ValueStatus OfficerType_ValueStatus
        {
            get
            {
                if (!EntityRow.IsOfficerTypeNull())
                {
                    return ValueStatus.HasValue;
                }
                else
                {
                    return ValueStatus.IsNull;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is chair.
        /// </summary>
        /// <value><c>true</c> if this instance is chair; otherwise, <c>false</c>.</value>
        public bool IsChair
        {
            // A null flag reads as false, the same as an explicit false.
            get { return !EntityRow.IsIsChairNull() && EntityRow.IsChair; }
            set { EntityRow.IsChair = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is chief executive.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is chief executive; otherwise, <c>false</c>.
        /// </value>
        public bool IsChiefExecutive
        {
            get { return !EntityRow.IsIsChiefExecutiveNull() && EntityRow.IsChiefExecutive; }
            set { EntityRow.IsChiefExecutive = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is executive.
        /// </summary>
        /// <value><c>true</c> if this instance is executive; otherwise, <c>false</c>.</value>
        public bool IsExecutive
        {
            get { return !EntityRow.IsIsExecutiveNull() && EntityRow.IsExecutive; }
            set { EntityRow.IsExecutive = value; }
        }

        /// <summary>
        /// Gets or sets the Officer.
        /// </summary>
        /// <value>The officer.</value>
        public ILegalEntity Officer
        {
            get
            {
                if (EntityRow.IsOfficerNull())
                {
                    return null;
                }

                // The officer key is tried against companies, then financial institutions, then
                // people; the order decides the type when more than one matches.
                if (EntityRow.CompanyRowByCompany_Officership != null)
                {
                    return new Company(this.EntityRow.CompanyRowByCompany_Officership);
                }

                if (EntityRow.FinancialInstitutionRowByFinancialInstitution_Officership != null)
                {
                    return new Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.FinancialInstitution(this.EntityRow.FinancialInstitutionRowByFinancialInstitution_Officership);
                }

                if (EntityRow.PersonRow != null)
                {
                    return new Garrirel.Integration.Common.Xps.DomainModel.People.Person(this.EntityRow.PersonRow);
                }

                // A key that is set but matches no parent row is an error for the officer link.
                throw new Exception("Unknown Officer type, DataSetID: " + EntityRow.Officer);
            }

            set
            {
                if (value != null)
                {
                    EntityRow.Officer = value.DataSetID;
                }
                else
                {
                    EntityRow.SetOfficerNull();
                }
            }
        }

                /// <summary>
        /// Gets or sets the cessation reason.
        /// </summary>
        /// <value>The cessation reason.</value>
        public string CessationReason
        {
            get { return !EntityRow.IsCessationReasonNull() ? EntityRow.CessationReason : string.Empty; }
            set { EntityRow.CessationReason = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return !EntityRow.IsDescriptionNull() ? EntityRow.Description : string.Empty; }
            set { EntityRow.Description = value; }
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

                // Unlike the officer link, an unresolved company key falls through and returns
                // null rather than throwing.
                if (EntityRow.CompanyRowByCompany_Officer != null)
                {
                    return new Company(this.EntityRow.CompanyRowByCompany_Officer);
                }

                if (EntityRow.FinancialInstitutionRowByFinancialInstitution_Officer != null)
                {
                    return new Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.FinancialInstitution(this.EntityRow.FinancialInstitutionRowByFinancialInstitution_Officer);
                }

                return null;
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
            // Null end reads as MaxValue, so an officer who has not ceased appears current.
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
            // Throws when no officer is linked, since Officer then returns null.
            return this.Officer.LegalName;
        }
    }
}
