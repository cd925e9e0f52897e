/*
 * Exposes the Advisor rows that belong to one activity (company, financial institution, sole trade
 * or partnership) as a typed child collection. The rows come from the Advisor table of the
 * parent's PracticeDataSet. The parent's runtime type picks the relation name that links parent to
 * advisors. The Add methods attach an advisor by pointing its Activity at the parent rather than
 * by storing it in this object.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	public class ActivityAdvisorCollection : EntityChildCollectionBase, IActivityAdvisorCollection
	{
		#region Constructors

		/// <summary>
		/// Finds the Advisor table through the parent's own row, so the parent must be an
		/// EntityBase whose row's table sits in a PracticeDataSet; otherwise a cast or a null
		/// access fails.
		/// </summary>
		public ActivityAdvisorCollection( IActivity parentActivity ) : this( parentActivity, ((PracticeDataSet)((EntityBase)parentActivity).EntityRow.Table.DataSet).Advisor ) { }
		public ActivityAdvisorCollection( IActivity parentActivity, PracticeDataSet.AdvisorDataTable advisorDataTable ) : base( (EntityBase)parentActivity, advisorDataTable ) { }

		#endregion // Constructor

		#region Overrides

		/// <summary>
		/// Returns the IAdvisor Type
		/// </summary>
		protected override Type EntityType { get { return typeof( Advisor ); } }

		/// <summary>
		/// Returns the ParentRowID based on the type of this EntityCollection
		/// </summary>
		public override string ChildEntityTableRelationName 
		{ 
			get 
			{
                // The checks run in order and the first matching type wins; any other parent type
                // throws, so a new activity kind needs its own case here.
                if (base.ParentEntity is BodyCorporate.Company.Company)
                    return "Company_Advisor";

                if (base.ParentEntity is BodyCorporate.Company.FinancialInstitution.FinancialInstitution)
                    return "FinancialInstitution_Advisor";

                if (base.ParentEntity is UnincorporatedBody.SoleTrade.SoleTrade)
                    return "SoleTrade_Advisor";

                if (base.ParentEntity is UnincorporatedBody.Partnership.Partnership)
                    return "UnincorporatedPartnership_Advisor";


                throw new Exception("Unhandled relation for IActivity type: " + base.ParentEntity.GetType().ToString());
			}
		}

		#endregion // Overrides


		#region Methods

        public void Add(IAdvisor advisor) { advisor.Activity = (IActivity)this.ParentEntity; }

        public void Add(IActivityContact activityContact) { Add(activityContact, AdvisorType.Unknown); }
        /// <summary>
        /// Builds a PracticeDomain over the parent's data set to create the advisor from the
        /// contact and type, then links it to the parent through Add(IAdvisor).
        /// </summary>
        public void Add(IActivityContact activityContact, AdvisorType advisorType)
        {
            PracticeDomain practiceDomainObject = new PracticeDomain((PracticeDataSet)this.ParentEntity.EntityRow.Table.DataSet);
            this.Add(practiceDomainObject.CreateAdvisor(activityContact, advisorType));
        }

		/// <summary>
		/// Retrieves the Advisors of this parent IActivity as a typed array
		/// </summary>
		/// <returns></returns>
		public IAdvisor[] ToArray() 
		{
			return (IAdvisor[])base.ToArray();
		}

		#endregion // Methods
        public IAdvisor[] GetAdvisors( AdvisorType advisorType )
        {
            // The filter compares the stored enum name, which the Advisor setter writes with
            // ToString; e.g. AdvisorType.Unknown gives the filter AdvisorType = 'Unknown'.
            return (IAdvisor[])base.Select(string.Format("AdvisorType = '{0}'", advisorType.ToString()), "");
        }
	}
}
