/*
 * Typed child collection of the Branch rows that belong to one activity, read from the Branch
 * table of the parent's PracticeDataSet. The relation used to find the children is chosen from the
 * parent's runtime type. Add links a branch by setting its Activity to the parent.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	public class ActivityBranchCollection : EntityChildCollectionBase,IActivityBranchCollection
	{
		#region Constructors

		/// <summary>
		/// Requires the parent to be an EntityBase whose row belongs to a table inside a
		/// PracticeDataSet.
		/// </summary>
		public ActivityBranchCollection( IActivity parentActivity ) : this( parentActivity, ((PracticeDataSet)((EntityBase)parentActivity).EntityRow.Table.DataSet).Branch ) { }
        public ActivityBranchCollection(IActivity parentActivity, PracticeDataSet.BranchDataTable branchDataTable) : base((EntityBase)parentActivity, branchDataTable) { }

		#endregion // Constructor

		#region Overrides

		/// <summary>
		/// Returns the IBranch Type
		/// </summary>
		protected override Type EntityType { get { return typeof( Branch ); } }

		/// <summary>
		/// Returns the ParentRowID based on the type of this EntityCollection
		/// </summary>
		public override string ChildEntityTableRelationName 
		{ 
			get 
			{
                // The checks run in order; a parent of any other type throws, so each new activity
                // kind needs its own relation name here.
                if (base.ParentEntity is BodyCorporate.Company.Company)
                    return "Company_Branch";

                if (base.ParentEntity is BodyCorporate.Company.FinancialInstitution.FinancialInstitution)
                    return "FinancialInstitution_Branch";
                    
                if (base.ParentEntity is UnincorporatedBody.SoleTrade.SoleTrade)
                    return "SoleTrade_Branch";

                if (base.ParentEntity is UnincorporatedBody.Partnership.Partnership)
                    return "UnincorporatedPartnership_Branch";


                throw new Exception("Unhandled relation for IActivity type: " + base.ParentEntity.GetType().ToString());
			}
		}

		#endregion // Overrides


		#region Methods

		/// <summary>
		/// Only sets the branch's Activity to the parent; nothing is held in this object.
		/// </summary>
		public void Add( IBranch branch ){ branch.Activity = (IActivity) this.ParentEntity; }

		/// <summary>
		/// Retrieves the Branches of this Activity as a typed array
		/// </summary>
		/// <returns></returns>
		public Branch[] ToArray() 
		{
			// The cast succeeds only if the base array's element type is Branch, the type that
			// EntityType names.
			return (Branch[])base.ToArray();
		}

		#endregion // Methods
	}
}
