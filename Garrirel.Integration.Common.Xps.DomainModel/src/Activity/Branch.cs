/*
 * Wraps typed Branch rows of a PracticeDataSet as domain objects and provides a collection over
 * the Branch table. Every property reads or writes the wrapped row directly, so the row holds all
 * the state and nothing is cached. Each read of Activity or BranchAddress builds a fresh wrapper
 * over the related parent row. Links to other rows are stored as DataSetID strings, and null
 * columns read back as an empty name, null links or open-ended dates.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	/// <summary>
	/// Wraps one row of the Branch table: a branch of an activity at its own address.
	/// </summary>
    public class Branch : EntityBase, IBranch
    {
        #region Constructors

        /// <summary>
        /// NewBranchRow only creates a row with the table's schema and does not add it to the table
        /// here. The chained constructor passes the row to the base first, so EntityRow is already
        /// set when the DataSetID setter uses it.
        /// </summary>
        public Branch(PracticeDomain practiceDomain) : this(practiceDomain.DomainDataSet.Branch.NewBranchRow())
        {
            this.DataSetID = Guid.NewGuid().ToString();
        }
        public Branch(PracticeDataSet.BranchRow branchRow) : base(branchRow) { }

        #endregion // Constructors

        /// <summary>
        /// Hides the base property with the typed row. The cast throws InvalidCastException if the
        /// base holds a row from another table.
        /// </summary>
        internal new PracticeDataSet.BranchRow EntityRow
        {
            get { return (PracticeDataSet.BranchRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }

        #region IBranch Members

        public IActivity Activity
        {
            get
            {
                // The Activity column holds the owner's DataSetID, and the four parent relations
                // are tried in order, first match wins. An ID found only among sole trades reads
                // null for Company and partnership and comes back as a SoleTrade. An ID that
                // matches none of the four throws.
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

        public string BranchName
        {
            get { return EntityRow.IsBranchNameNull() ? string.Empty : EntityRow.BranchName; }
            set { EntityRow.BranchName = value; }
        }

        public IPostalContact BranchAddress
        {
            get { return EntityRow.IsBranchAddressNull() ? null : new PostalContact(EntityRow.PostalContactRow); }
            set
            {
                if (value == null)
                    EntityRow.SetBranchAddressNull();
                else
                    EntityRow.BranchAddress = value.DataSetID;
            }
        }

        #endregion

        #region IPeriod Members

        public DateTime EndDate
        {
            // An unset end reads as DateTime.MaxValue and an unset start as DateTime.MinValue, so
            // a branch with neither covers every date.
            get { return (!EntityRow.IsEndDateNull() ? EntityRow.EndDate : DateTime.MaxValue); }
            set { EntityRow.EndDate = value; }
        }

        public DateTime StartDate
        {
            get { return (!EntityRow.IsStartDateNull() ? EntityRow.StartDate : DateTime.MinValue); }
            set { EntityRow.StartDate = value; }
        }
        #endregion

        #region IDataSetEntity Members

        public string DataSetID
        {
            get { return EntityRow.DataSetID; }
            set { EntityRow.DataSetID = value; }
        }

        #endregion

        public override string ToString()
        {
            return this.BranchName;
        }
    }

	/// <summary>
	/// All the branches of a PracticeDataSet.
	/// </summary>
	public class BranchDomainCollection : EntityCollectionBase
	{
		public BranchDomainCollection() : this(new PracticeDataSet().Branch) {}
		public BranchDomainCollection(PracticeDataSet.BranchDataTable branchDataTable) : base(branchDataTable) { }

		public override string DefaultSortOrder { get { return "BranchName"; } }

		/// <summary>
		/// The array cast throws InvalidCastException unless the base returns a Branch[] at run
		/// time.
		/// </summary>
		public new Branch[] Select( string whereClause ) { return(Branch[]) base.Select(whereClause); }
		public new Branch[] Select( string whereClause, string orderBy ) { return(Branch[]) base.Select(whereClause, orderBy); }

		protected override Type EntityType { get { return typeof( Branch ); } }
	}
}
