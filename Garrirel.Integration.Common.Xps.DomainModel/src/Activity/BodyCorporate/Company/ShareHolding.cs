namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The ShareHolding class.
    /// </summary>
    public class ShareHolding : EntityBase, IShareHolding
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareHolding"/> class.
        /// </summary>
        /// <param name="practiceDomain">The practice domain.</param>
        public ShareHolding(PracticeDomain practiceDomain)
            : this(practiceDomain.DomainDataSet.ShareHolding.NewShareHoldingRow())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareHolding"/> class.
        /// </summary>
        /// <param name="shareHoldingRow">The share holding row.</param>
        public ShareHolding(PracticeDataSet.ShareHoldingRow shareHoldingRow)
            : base(shareHoldingRow)
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets the entity row.
        /// </summary>
        /// <value>The entity row.</value>
        internal new PracticeDataSet.ShareHoldingRow EntityRow
        {
            get { return (PracticeDataSet.ShareHoldingRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }

        #region IShareHolding Members

        /// <summary>
        /// Gets or sets the number of shares.
        /// </summary>
        /// <value>The number of shares.</value>
        public int NumberOfShares
        {
            // An empty share count reads as zero.
            get { return !EntityRow.IsNumberOfSharesNull() ? EntityRow.NumberOfShares : 0; }
            set { EntityRow.NumberOfShares = value; }
        }

        /// <summary>
        /// Gets or sets the beneficial shares.
        /// </summary>
        /// <value>The beneficial shares.</value>
        public int BeneficialShares
        {
            // An empty beneficial count reads as zero.
            get { return !EntityRow.IsBeneficialSharesNull() ? EntityRow.BeneficialShares : 0; }
            set { EntityRow.BeneficialShares = value; }
        }

        /// <summary>
        /// Gets or sets the type of the share.
        /// </summary>
        /// <value>The type of the share.</value>
        public IShareClass ShareClass
        {
            get 
            {   
                if (EntityRow.IsShareClassNull())
                {
                    return null;
                }
                else
                {
                    // A set key with no matching class row wraps null and fails only on later
                    // property access.
                    return new ShareClass(EntityRow.CompanyShareClassRow);
                }
            }

            set
            {   
                if (value != null)
                {
                    EntityRow.ShareClass = value.DataSetID;
                }
                else
                {
                    EntityRow.SetShareClassNull();
                }
            }
        }

        /// <summary>
        /// Gets or sets the company membership.
        /// </summary>
        /// <value>The company membership.</value>
        public IShareMembership CompanyMembership
        {
            // Wraps the related member row, or returns null when there is no member row.
            get { return this.EntityRow.CompanyMemberRow != null ? new ShareMembership(this.EntityRow.CompanyMemberRow) : null; }
            set
            {
                if (value != null)
                {
                    // Links by row rather than by key, so the member must belong to the same data
                    // set as this holding.
                    EntityRow.CompanyMemberRow = (PracticeDataSet.CompanyMemberRow)((EntityBase)value).EntityRow;
                }
                else
                {
                    // Clearing the parent row sets the foreign key column to null.
                    EntityRow.CompanyMemberRow = null;
                }
            }
        }
        #endregion

    }
}
