/*
 * Wraps one Advisor row, which links an activity contact to the activity it advises, typed by
 * AdvisorType and bounded by a period. References are held as DataSetID strings. Getters rebuild a
 * fresh wrapper from whichever typed parent row the key resolves to. Unset columns read as
 * Unknown, null or an open-ended period.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
    public class Advisor : EntityBase, IAdvisor
    {
        #region Constructors

        /// <summary>
        /// Wraps a new row from the domain's Advisor table; this constructor sets no column.
        /// </summary>
        public Advisor(PracticeDomain practiceDomain) : this(practiceDomain.DomainDataSet.Advisor.NewAdvisorRow()) { }
        public Advisor(PracticeDataSet.AdvisorRow advisorRow) : base(advisorRow) { }

        #endregion // Constructors

        #region IAdvisor Members
        internal new PracticeDataSet.AdvisorRow EntityRow
        {
            get { return (PracticeDataSet.AdvisorRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }


        /// <summary>
        /// Gets or sets the associated ActivityContact
        /// </summary>
        public IActivityContact ActivityContact
        {
            // A new ActivityContact wrapper is built on every read, so two reads give distinct
            // objects over the same row.
            get { return !EntityRow.IsActivityContactNull() ? new ActivityContact(EntityRow.ActivityContactRow) : null; }
            set
            {
                if (value != null)
                    this.EntityRow.ActivityContact = value.DataSetID;
                else
                    this.EntityRow.SetActivityContactNull();
            }
        }

        /// <summary>
        /// Gets or sets the Advisor Type
        /// </summary>
        public AdvisorType AdvisorType
        {
            // The name written by ToString is what ActivityAdvisorCollection.GetAdvisors filters
            // on. A null column reads as Unknown, which AdvisorType_ValueStatus tells apart from a
            // stored Unknown.
            get { return !EntityRow.IsAdvisorTypeNull() ? (AdvisorType)Enums.StringToEnum(typeof(AdvisorType), EntityRow.AdvisorType) : AdvisorType.Unknown; }
            set { EntityRow.AdvisorType = value.ToString(); }
        }
        public ValueStatus AdvisorType_ValueStatus { get { return (!EntityRow.IsAdvisorTypeNull() ? ValueStatus.Assigned : ValueStatus.Undefined); } }

        /// <summary>
        /// Gets or sets the advised Activity
        /// </summary>
        public IActivity Activity
        {
            get
            {
                // Tried as company, then partnership, sole trade and financial institution. A set
                // key that matches none of them throws ArgumentException, while a null column
                // returns null.
                if (EntityRow.IsActivityNull() == false)
                {
                    if (EntityRow.CompanyRow != null)
                        return new BodyCorporate.Company.Company(EntityRow.CompanyRow);

                    if (EntityRow.UnincorporatedPartnershipRow != null)
                        return new UnincorporatedBody.Partnership.Partnership(EntityRow.UnincorporatedPartnershipRow);

                    if (EntityRow.SoleTradeRow != null)
                        return new SoleTrade(EntityRow.SoleTradeRow);

                    if (EntityRow.FinancialInstitutionRow != null)
                        return new FinancialInstitution(EntityRow.FinancialInstitutionRow);
                    
                    throw new ArgumentException("Unknown activity type, DataSetID: " + EntityRow.Activity);
                }

                return null;
            }
            set
            {
                if (value == null)
                    this.EntityRow.SetActivityNull();
                else
                    this.EntityRow.Activity = value.DataSetID;
            }
        }
        #endregion

        #region IPeriod Members

        /// <summary>
        /// Gets or returns the end date
        /// </summary>
        public DateTime EndDate
        {
            // A missing end reads as DateTime.MaxValue and a missing start as DateTime.MinValue,
            // so an advisor with no dates spans the whole DateTime range.
            get { return (!EntityRow.IsEndDateNull() ? EntityRow.EndDate : DateTime.MaxValue); }
            set { EntityRow.EndDate = value; }
        }

        /// <summary>
        /// Gets or returns the start date
        /// </summary>
        public DateTime StartDate
        {
            get { return (!EntityRow.IsStartDateNull() ? EntityRow.StartDate : DateTime.MinValue); }
            set { EntityRow.StartDate = value; }
        }
        #endregion

        public override string ToString()
        {
            // Delegates to the contact, which delegates to its person; a missing contact or person
            // throws NullReferenceException.
            return this.ActivityContact.ToString();
        }
    }
}
