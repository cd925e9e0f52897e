using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;
using Garrirel.Integration.Common.Xps.DomainModel.People;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership
{
	/// <summary>
	/// GeneralPartner is a relationship class which extends the base ActivityUndertaking interface to provide  
	/// further information regarding the intersection of a Partnership and an IActivityOwner interfaces.
	/// </summary>
	public class GeneralPartner : EntityBase, IGeneralPartner
	{
		public GeneralPartner(PracticeDomain practiceDomain) : this(practiceDomain.DomainDataSet.GeneralPartner.NewGeneralPartnerRow()) {}

		public GeneralPartner(PracticeDataSet.GeneralPartnerRow generalPartnerRow) : base(generalPartnerRow) {}

		internal new PracticeDataSet.GeneralPartnerRow EntityRow
		{
			get{ return (PracticeDataSet.GeneralPartnerRow) base.EntityRow;}
			set{ base.EntityRow = value;}
		}

		public ILegalEntity Owner
		{
			get
			{
				// Checks person, then company, then financial institution. An ID that matches none
				// of them throws ArgumentException rather than returning null.
				if (this.EntityRow.IsLegalEntityNull())
					return null;
				else if (this.EntityRow.PersonRow != null) 
					return new People.Person(this.EntityRow.PersonRow);
				else if (this.EntityRow.CompanyRow != null) 
					return new BodyCorporate.Company.Company(this.EntityRow.CompanyRow);
				else if (this.EntityRow.FinancialInstitutionRow != null) 
					return new BodyCorporate.Company.FinancialInstitution.FinancialInstitution(this.EntityRow.FinancialInstitutionRow);
				else throw new ArgumentException("Unknown LegalEntity type, DataSetID: " + this.EntityRow.LegalEntity);
			}
			set
			{
				// Only the DataSetID is stored, so the owner must exist in the same dataset for
				// the getter to resolve it.
				if (value != null)
					this.EntityRow.LegalEntity = value.DataSetID;
				else
					this.EntityRow.SetLegalEntityNull();
			}
		}

		public INonLegalEntity NonLegalOwner
		{
			get
			{
				if (this.EntityRow.IsNonLegalEntityNull())
					return null;
				else if (this.EntityRow.UnincorporatedPartnershipRowByUnincorporatedPartnershipIsPartner_GeneralPartner != null) 
					return new Partnership(this.EntityRow.UnincorporatedPartnershipRowByUnincorporatedPartnershipIsPartner_GeneralPartner);
				else throw new ArgumentException("Unknown NonLegalEntity type, DataSetID: " + this.EntityRow.NonLegalEntity);
			}
			set
			{
				if (value != null)
					this.EntityRow.NonLegalEntity = value.DataSetID;
				else
					this.EntityRow.SetNonLegalEntityNull();
			}
		}

		public decimal PercentageOwned
		{
			// Reads 0 when null, which matches Add skipping the assignment when the percentage is
			// zero.
			get {return (this.EntityRow.IsPercentageOwnedNull() ? 0 : this.EntityRow.PercentageOwned);}
			set {this.EntityRow.PercentageOwned = value;}
		}

		/// <summary>
		/// The Partnership which contains this GeneralPartner
		/// </summary>
		public IPartnership Partnership
		{
			get
			{
				if (this.EntityRow.IsActivityNull())
					return null;
				else if (this.EntityRow.UnincorporatedPartnershipRowByUnincorporatedPartnership_GeneralPartner != null) 
					return new Partnership(this.EntityRow.UnincorporatedPartnershipRowByUnincorporatedPartnership_GeneralPartner);
				else throw new ArgumentException("Unknown Activity type, DataSetID: " + this.EntityRow.Activity);
			}
			set
			{
				if (value != null)
					this.EntityRow.Activity = value.DataSetID;
				else
					this.EntityRow.SetActivityNull();
			}
		}
	
		public DateTime EndDate
		{
			// A null end date reads as DateTime.MaxValue, so a partner with no cessation counts as
			// current.
			get {return (this.EntityRow.IsEndDateNull() ? DateTime.MaxValue : this.EntityRow.EndDate);}
			set {this.EntityRow.EndDate = value;}
		}

		public DateTime StartDate
		{
			// A null start date reads as DateTime.MinValue.
			get {return (this.EntityRow.IsStartDateNull() ? DateTime.MinValue : this.EntityRow.StartDate);}
			set {this.EntityRow.StartDate = value;}
		}
	
		public string CessationReason
		{
			// Reads an empty string when null, so no cessation reason and a blank one look the
			// same.
			get {return (this.EntityRow.IsCessationReasonNull() ? string.Empty : this.EntityRow.CessationReason);}
			set {this.EntityRow.CessationReason = value;}
		}

		public int Usage
		{
			get {return (this.EntityRow.IsUsageNull() ? 0 : this.EntityRow.Usage);}
			set {this.EntityRow.Usage = value;}
		}

		/// <summary>
		/// Provides custom ToString() implementation which delegates call through to associated ActivityOwner
		/// It is ActivityOwner... since this class doesn't subclass Person or Company it will delegate through
		/// to whatever entity class implements the ILegalEntity or INonLegalEntity interfaces
		/// </summary>
		/// <returns>String - representing the owner, e.g. a Persons salutation and surname</returns>
		public override string ToString()
		{
			// Prefers the legal owner, then the non-legal owner, then falls back to the base
			// representation. Each check reads the property again, so a new wrapper is built each
			// time.
			if (this.Owner != null) 
				return this.Owner.ToString();

			if (this.NonLegalOwner != null)
				return this.NonLegalOwner.ToString();

			return base.ToString(); 
		}
	}

	/// <summary>
	/// Base class pre-populated 
	/// </summary>
	public class GeneralPartnerDomainCollection : PeriodEntityCollection
	{
		/// <summary>
		/// The parameterless form works against a fresh, empty dataset.
		/// </summary>
		public GeneralPartnerDomainCollection() : this(new PracticeDataSet().GeneralPartner) {}

		public GeneralPartnerDomainCollection(PracticeDataSet.GeneralPartnerDataTable generalPartnerDataTable)
			: base(generalPartnerDataTable) {}

		/// <summary>
		/// Sorts by the LegalEntity ID column, not by the owner's name.
		/// </summary>
		public override  string DefaultSortOrder {get {return "LegalEntity"; }}

		public new GeneralPartner[] Select(string whereClause)
		{
			return (GeneralPartner[])base.Select(whereClause);
		}

		public new GeneralPartner[] Select(string whereClause, string orderBy)
		{
			return (GeneralPartner[])base.Select(whereClause, orderBy);
		}

		public new GeneralPartner[] XQuery(string xpath)
		{
			return (GeneralPartner[])base.XQuery(xpath);
		}

		protected override Type EntityType {get{return typeof(GeneralPartner);}}
			
		public new GeneralPartner[] GetIntersection(DateTime date) 
		{
			return (GeneralPartner[])base.GetIntersection(date);
		}
	}

	public class GeneralPartnerOwnerChildCollection
		: EntityChildCollectionBase, IGeneralPartnerOwnerCollection
	{
		/// <summary>
		/// The relation name is supplied by the caller, so the same collection serves whichever
		/// owner relation applies.
		/// </summary>
		public GeneralPartnerOwnerChildCollection (ILegalEntity parentOwner, string childEntityTableRelationName) 
			: this(parentOwner, childEntityTableRelationName, ((PracticeDataSet)((EntityBase)parentOwner).EntityRow.Table.DataSet).GeneralPartner) {}

		public GeneralPartnerOwnerChildCollection (ILegalEntity parentOwner, string childEntityTableRelationName, 
			PracticeDataSet.GeneralPartnerDataTable generalPartnerDataTable) : base((EntityBase)parentOwner,  generalPartnerDataTable, childEntityTableRelationName) {}

		/// <summary>
		/// Both parent kinds must actually be EntityBase instances, or the cast throws.
		/// </summary>
		public GeneralPartnerOwnerChildCollection (INonLegalEntity parentOwner, string childEntityTableRelationName) 
			: this(parentOwner, childEntityTableRelationName, ((PracticeDataSet)((EntityBase)parentOwner).EntityRow.Table.DataSet).GeneralPartner) {}

		public GeneralPartnerOwnerChildCollection (INonLegalEntity parentOwner, string childEntityTableRelationName, 
			PracticeDataSet.GeneralPartnerDataTable generalPartnerDataTable) : base((EntityBase)parentOwner,  generalPartnerDataTable, childEntityTableRelationName) {}

		protected override Type EntityType {get{return typeof(GeneralPartner);}}

		public void Add(IPartnership partnership)
		{
			this.Add(partnership, 0m);
		}

		public void Add(IPartnership partnership, decimal percentageOwned)
		{
			// Wraps the collection's own dataset so the new partner row is created alongside its
			// owner.
			PracticeDomain domain = new PracticeDomain((PracticeDataSet) this.EntityCollectionTable.DataSet);
			IGeneralPartner generalPartner = domain.CreateGeneralPartner();
			// A legal parent is set as the owner; any other parent is set as the non-legal owner.
			if (this.ParentEntity is ILegalEntity)
				generalPartner.Owner = (ILegalEntity)this.ParentEntity;
			else
				generalPartner.NonLegalOwner = (INonLegalEntity)this.ParentEntity;
			// A zero percentage leaves the column null instead of storing 0; both read back as 0.
			if (percentageOwned != 0) 
				generalPartner.PercentageOwned = percentageOwned;

			// This will save the general partner record by persisting the properties set on the GeneralPartner object graph
			// Changes to the GeneralPartner object graph all result in a net change which is persisted
			generalPartner.Partnership = partnership;
		}

		/// <summary>
		/// Nothing is inserted here. The existing partner is re-pointed at this owner, replacing
		/// any previous owner of the same kind.
		/// </summary>
		public void Add(IGeneralPartner generalPartner)
		{
			// This will save the general partner record by persisting the properties set on the GeneralPartner object graph
			// Changes to the GeneralPartner object graph all result in a net change which is persisted
			if (this.ParentEntity is ILegalEntity)
				generalPartner.Owner = (ILegalEntity)this.ParentEntity;
			else
				generalPartner.NonLegalOwner = (INonLegalEntity)this.ParentEntity;
		}

		/// <summary>
		/// Create a new GeneralPartner for each row and then return an array of 
		/// GeneralPartner objects
		/// </summary>
		/// <returns></returns>
		public new GeneralPartner[] ToArray()
		{
			return (GeneralPartner[]) base.ToArray();
		}
	}

	public class GeneralPartnerPartnershipChildCollection
		: EntityChildCollectionBase, IGeneralPartnerPartnershipCollection
	{
		public GeneralPartnerPartnershipChildCollection (IPartnership parentPartnership, string childEntityTableRelationName) 
			: this(parentPartnership, childEntityTableRelationName, 
			((PracticeDataSet)((EntityBase)parentPartnership).EntityRow.Table.DataSet).GeneralPartner) {}
		
		public GeneralPartnerPartnershipChildCollection (IPartnership parentPartnership, string childEntityTableRelationName, 
			PracticeDataSet.GeneralPartnerDataTable generalPartnerDataTable) : base((EntityBase)parentPartnership, generalPartnerDataTable, childEntityTableRelationName) {}

		protected override Type EntityType {get{return typeof(GeneralPartner);}}

		public void Add(ILegalEntity partner) 
		{
			// A percentage of 0 means "leave unset", as in CreateNewIGeneralPartner.
			this.Add(partner, 0);
		}

		public void Add(ILegalEntity partner, decimal percentageOwned) 
		{
			// The partnership is linked before the owner is set; see the comment on linking in
			// CreateNewIGeneralPartner.
			IGeneralPartner generalPartner = this.CreateNewIGeneralPartner(percentageOwned);
			generalPartner.Owner = partner;
		}

		public void Add(INonLegalEntity partner) 
		{
			this.Add(partner, 0m);
		}

		public void Add(INonLegalEntity partner, decimal percentageOwned) 
		{
			IGeneralPartner generalPartner = this.CreateNewIGeneralPartner(percentageOwned);
			// Sets only the non-legal owner, so the legal owner stays null and ToString falls
			// through to this partnership.
			generalPartner.NonLegalOwner = partner;
		}

		/// <summary>
		/// Re-points an existing partner at this partnership, replacing its previous one.
		/// </summary>
		public void Add(IGeneralPartner generalPartner) 
		{
			// This will save the general partner record by persisting the properties set on the GeneralPartner object graph
			// Changes to the GeneralPartner object graph all result in a net change which is persisted
			generalPartner.Partnership = (IPartnership)this.ParentEntity;
		}

		private IGeneralPartner CreateNewIGeneralPartner(decimal percentageOwned)
		{
			// A new domain wrapper over the same dataset, so the created row lives beside the
			// parent partnership.
			PracticeDomain domain = new PracticeDomain((PracticeDataSet) this.EntityCollectionTable.DataSet);
			IGeneralPartner generalPartner = domain.CreateGeneralPartner();
			if (percentageOwned != 0) 
				generalPartner.PercentageOwned = percentageOwned;

			// This will save the general partner record by persisting the properties set on the GeneralPartner object graph
			// Changes to the GeneralPartner object graph all result in a net change which is persisted
			generalPartner.Partnership = (IPartnership)this.ParentEntity;
			// Returned so callers can set the owner after the partnership link is in place.
			return generalPartner;
		}

		/// <summary>
		/// Create a new GeneralPartner for each row and then return an array of 
		/// GeneralPartner objects
		/// </summary>
		/// <returns></returns>
		public new GeneralPartner[] ToArray()
		{
			return (GeneralPartner[]) base.ToArray();
		}
	}
}
