/*
 * Wraps one ActivityParentUndertaking row, which records a legal entity owning some share of an
 * activity over a period. The owner and the activity are each stored as a DataSetID. Their getters
 * rebuild a typed wrapper from whichever related parent row the key resolves to. The row reaches
 * the Company and FinancialInstitution tables through two differently named relations each, one
 * for the owner side and one for the activity side. Unset values read back as defaults: Unknown, 0
 * and an open-ended period.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
using Garrirel.Integration.Common.Xps.DomainModel.People;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
    /// <summary>
    /// System object representing an ActivityParentUndertaking instance
    /// </summary>
    public class ActivityParentUndertaking : EntityBase, IActivityParentUndertaking
    {

        #region Constructors

        /// <summary>
        /// Wraps a new row from the domain's ActivityParentUndertaking table; this constructor sets
        /// no column.
        /// </summary>
        public ActivityParentUndertaking(PracticeDomain practiceDomain)
            : this(practiceDomain.DomainDataSet.ActivityParentUndertaking.NewActivityParentUndertakingRow())
        {
        }
        /// <summary>
        /// Wraps an existing row, which must be an ActivityParentUndertakingRow for the typed
        /// EntityRow cast below to succeed.
        /// </summary>
        public ActivityParentUndertaking(PracticeDataSet.ActivityParentUndertakingRow activityParentUndertakingRow) : base(activityParentUndertakingRow) { }

        #endregion // Constructors

        #region IActivityParentUndertaking Members
        internal new PracticeDataSet.ActivityParentUndertakingRow EntityRow
        {
            get { return (PracticeDataSet.ActivityParentUndertakingRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }

        /// <summary>
        /// Gets or returns the Operationg Undertaking type held by the Activity
        /// </summary>
        public ActivityParentUndertakingType UndertakingType
        {
            // Stored as the enum name; a null column reads as Unknown, and
            // UndertakingType_ValueStatus tells that apart from an explicit Unknown.
            get { return !EntityRow.IsUndertakingTypeNull() ? (ActivityParentUndertakingType)Enums.StringToEnum(typeof(ActivityParentUndertakingType), EntityRow.UndertakingType) : ActivityParentUndertakingType.Unknown; }
            set { EntityRow.UndertakingType = value.ToString(); }
        }
        public ValueStatus UndertakingType_ValueStatus { get { return (!EntityRow.IsUndertakingTypeNull() ? ValueStatus.Assigned : ValueStatus.Undefined); } }
        #endregion

        #region IActivityUndertaking Members

        /// <summary>
        /// Gets or returns the Owner of this relationship.
        /// </summary>
        public ILegalEntity Owner
        {
            get
            {
                // Owner candidates are tried as person, then company, then financial institution,
                // through the ParentOwner relations; a partnership or sole trade is never returned
                // as owner. A key that matches none of them throws ArgumentException naming the
                // key.
                if (EntityRow.IsLegalEntityNull())
                    return null;

                if (EntityRow.PersonRow != null)
                    return new Person(EntityRow.PersonRow);

                if (EntityRow.CompanyRowByCompany_ParentOwner != null)
                    return new BodyCorporate.Company.Company(EntityRow.CompanyRowByCompany_ParentOwner);

                if (EntityRow.FinancialInstitutionRowByFinancialInstitution_ParentOwner != null)
                    return new FinancialInstitution(EntityRow.FinancialInstitutionRowByFinancialInstitution_ParentOwner);

                throw new System.ArgumentException("Unknown LegalEntity type, DataSetID: " + EntityRow.LegalEntity);
            }
            set
            {
                if (value != null)
                    this.EntityRow.LegalEntity = value.DataSetID;
                else
                    this.EntityRow.SetLegalEntityNull();
            }
        }
        /// <summary>
        /// Has no backing column: reading always yields null, and assigning anything, even null,
        /// throws NotImplementedException.
        /// </summary>
        public INonLegalEntity NonLegalOwner
        {
            get { return null; }
            set { throw new NotImplementedException("ActivityParentUndertaking cannot have a non-legal owner."); }
        }

        /// <summary>
        /// Gets or returns the Percentage owned by the undertaking
        /// </summary>
        public decimal PercentageOwned
        {
            // A null column reads as 0, the same as an explicit zero share.
            get { return (!EntityRow.IsPercentageOwnedNull() ? EntityRow.PercentageOwned : 0); }
            set { EntityRow.PercentageOwned = value; }
        }

        /// <summary>
        /// Gets or returns the Operationg Activity represented as part of the External Relationship, notionally either a Grouping or an
        /// actual organisational unit reprsenting an ongoing activity. i.e. the Partnership/Sole Trader etc.
        /// </summary>
        public IActivity Activity
        {
            get
            {
                // Resolved through the ParentUndertaking relations for company and financial
                // institution, then partnership, then sole trade; a key that matches none of them
                // throws ArgumentException.
                if (EntityRow.IsActivityNull())
                    return null;

                if (EntityRow.CompanyRowByCompany_ParentUndertaking != null)
                    return new BodyCorporate.Company.Company(EntityRow.CompanyRowByCompany_ParentUndertaking);

                if (EntityRow.FinancialInstitutionRowByFinancialInstitution_ParentUndertaking != null)
                    return new FinancialInstitution(EntityRow.FinancialInstitutionRowByFinancialInstitution_ParentUndertaking);

                if (EntityRow.UnincorporatedPartnershipRow != null)
                    return new UnincorporatedBody.Partnership.Partnership(EntityRow.UnincorporatedPartnershipRow);

                if (EntityRow.SoleTradeRow != null)
                    return new SoleTrade(EntityRow.SoleTradeRow);
                 
                throw new System.ArgumentException("Unknown Activity type, DataSetID: " + EntityRow.Activity);
            }
            set
            {
                if (value != null)
                    this.EntityRow.Activity = value.DataSetID;
                else
                    this.EntityRow.SetActivityNull();
            }
        }
        #endregion

        #region IPeriod Members

        /// <summary>
        /// Gets or returns the end date
        /// </summary>
        public DateTime EndDate
        {
            // A missing end date reads as DateTime.MaxValue and a missing start date as
            // DateTime.MinValue. A row with only a start date therefore reads as open-ended, and
            // one with neither date spans the whole DateTime range.
            get { return !EntityRow.IsEndDateNull() ? EntityRow.EndDate : DateTime.MaxValue; }
            set { EntityRow.EndDate = value; }
        }
        /// <summary>
        /// Gets or returns the start date
        /// </summary>
        public DateTime StartDate
        {
            get { return !EntityRow.IsStartDateNull() ? EntityRow.StartDate : DateTime.MinValue; }
            set { EntityRow.StartDate = value; }
        }
        #endregion

        public override string ToString()
        {
            // Throws NullReferenceException when no owner is set.
            return this.Owner.ToString();
        }
    }
}
