namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
    using System;

    using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
    using Garrirel.Integration.Common.Xps.DataSets;
    using Garrirel.Integration.Common.Xps.DomainModel;

    /// <summary>
    /// The ShareClass class.
    /// </summary>
    public class ShareClass : EntityBase, IShareClass
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareClass"/> class.
        /// </summary>
        /// <param name="practiceDomain">The practice domain.</param>
        public ShareClass(PracticeDomain practiceDomain)
            : this(practiceDomain.DomainDataSet.CompanyShareClass.NewCompanyShareClassRow())
        {
            // Only new classes get a fresh GUID key, so that other rows can link to them by
            // DataSetID; classes wrapped from an existing row keep their stored key.
            DataSetID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareClass"/> class.
        /// </summary>
        /// <param name="companyShareClassRow">The company share class row.</param>
        public ShareClass(PracticeDataSet.CompanyShareClassRow companyShareClassRow) 
            : base(companyShareClassRow)
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets the entity row.
        /// </summary>
        /// <value>The entity row.</value>
        internal new PracticeDataSet.CompanyShareClassRow EntityRow
        {
            get { return (PracticeDataSet.CompanyShareClassRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }

        #region IShareClass Members

        /// <summary>
        /// Gets or sets the voting category.
        /// </summary>
        /// <value>The voting category.</value>
        public string VotingCategory
        {
            // An empty voting category reads as an empty string.
            get { return !EntityRow.IsVotingCategoryNull() ? EntityRow.VotingCategory : string.Empty; }
            set { EntityRow.VotingCategory = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is preference.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is preference; otherwise, <c>false</c>.
        /// </value>
        public bool IsPreference
        {
            // A null flag reads as false, so a missing value and an explicit false look the same.
            get { return !EntityRow.IsIsPreferenceNull() && EntityRow.IsPreference; }
            set { EntityRow.IsPreference = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is redeemable.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is redeemable; otherwise, <c>false</c>.
        /// </value>
        public bool IsRedeemable
        {
            get { return !EntityRow.IsIsRedeemableNull() && EntityRow.IsRedeemable; }
            set { EntityRow.IsRedeemable = value; }
        }

        /// <summary>
        /// Gets or sets the preference.
        /// </summary>
        /// <value>The preference.</value>
        public decimal Preference
        {
            // An empty preference amount reads as zero.
            get { return !EntityRow.IsPreferenceNull() ? EntityRow.Preference : 0; }
            set { EntityRow.Preference = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Null reads as empty, so ToString never returns null.
            get { return !EntityRow.IsNameNull() ? EntityRow.Name : string.Empty; }
            set { EntityRow.Name = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deferred.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is deferred; otherwise, <c>false</c>.
        /// </value>
        public bool IsDeferred
        {
            get { return !EntityRow.IsIsDeferredNull() && EntityRow.IsDeferred; }
            set { EntityRow.IsDeferred = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is voting.
        /// </summary>
        /// <value><c>true</c> if this instance is voting; otherwise, <c>false</c>.</value>
        public bool IsVoting
        {
            get { return !EntityRow.IsIsVotingNull() && EntityRow.IsVoting; }
            set { EntityRow.IsVoting = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has pre emption rights.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has pre emption rights; otherwise, <c>false</c>.
        /// </value>
        public bool HasPreEmptionRights
        {
            get { return !EntityRow.IsHasPreEmptionRightsNull() && EntityRow.HasPreEmptionRights; }
            set { EntityRow.HasPreEmptionRights = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cumulative.
        /// </summary>
        /// <value><c>true</c> if this instance is cumulative; otherwise, <c>false</c>.</value>
        public bool IsCumulative
        {
            get { return !EntityRow.IsIsCumulativeNull() && EntityRow.IsCumulative; }
            set { EntityRow.IsCumulative = value; }
        }

        #endregion

        #region IDataSetEntity Members

        /// <summary>
        /// Gets or sets the data set ID.
        /// </summary>
        /// <value>The data set ID.</value>
        public string DataSetID
        {
            // The raw column has no null check; reading an unset key throws.
            get { return EntityRow.DataSetID; }
            set { EntityRow.DataSetID = value; }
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
            // Used as the display text of share capital entries.
            return Name;
        }
    }
}
