/*
 * Lists the bank accounts linked to one parent entity through a named DataSet relation, typed as
 * BankAccount. The parent's own row supplies the PracticeDataSet whose BankAccount table is read.
 * Add links an account by writing the parent into its Owner, not by inserting anything itself.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution
{
	using System;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DataSets;
	using Garrirel.Integration.Common.Xps.DomainModel.Activity;
	using DataSetFramework = Garrirel.Integration.Common.Xps.DataSetFramework;
	using DomainModel = Garrirel.Integration.Common.Xps.DomainModel;

	public class BankAccountChildCollection : EntityChildCollectionBase, IBankAccountCollection
	{
		/// <summary>
		/// The parent must be an EntityBase whose row belongs to a PracticeDataSet table; otherwise
		/// a cast here throws.
		/// </summary>
		public BankAccountChildCollection(DomainModel.IDomainEntity domainEntity, string childEntityTableRelationName) : this(domainEntity, childEntityTableRelationName, ((PracticeDataSet) ((EntityBase) domainEntity).EntityRow.Table.DataSet).BankAccount)
		{
		}

		public BankAccountChildCollection(DomainModel.IDomainEntity domainEntity, string childEntityTableRelationName, PracticeDataSet.BankAccountDataTable bankAccountDataTable) : base((EntityBase) domainEntity, bankAccountDataTable, childEntityTableRelationName)
		{ 
		}

		protected override Type EntityType 
		{
			get
			{
				return typeof (BankAccount);
			}
		}

		/// <summary>
		/// Adds a <tt>BankAccount</tt> to the collection of BankAccounts.
		/// </summary>
		/// <param name="bankAccount">a <tt>BankAccount</tt> to add.</param>
		public void Add(IBankAccount bankAccount)
		{
			// Owner stores the parent's DataSetID in the account row. FinancialInstitution passes
			// the relation FinancialInstitution_BankAccount, which is the one BankAccount.Owner
			// follows back to its owner.
			bankAccount.Owner = (DomainModel.IDomainEntity)ParentEntity;
		}

		public new BankAccount[] ToArray()
		{
			// The cast holds only while the base builds its array from EntityType, which is
			// BankAccount here.
			return (BankAccount[]) base.ToArray();
		}
	}
}
