/*
 * Adds lookups by EntityID, where several rows may share one ID.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel
{
	using System;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DomainModel;

	public abstract class DomainEntityCollection : DataSetEntityCollection, IDomainEntityCollection
	{
		#region Constructors

		public DomainEntityCollection(System.Data.DataTable entityDataTable) : base(entityDataTable)
		{
		}

		#endregion

		#region IDomainEntityCollection

		public IDomainEntity[] GetDomainEntity(string EntityID)
		{
			// Quotes are escaped as in the DataSetID lookup, and an empty array comes back when
			// nothing matches.
			return (IDomainEntity[]) this.Select("EntityID = '" + (EntityID == null ? null : EntityID.Replace("'", "''")) + "'", "");
		}

		public IDomainEntity[] GetDomainEntity(string[] EntityIDs)
		{
			ArrayList dmosss = new ArrayList();
			// Results are concatenated in the order of the IDs, so a repeated ID returns its
			// entities twice. A null array throws here.
			foreach(string EntityID in EntityIDs)
			{
				dmosss.AddRange(GetDomainEntity(EntityID));
			}
			return (IDomainEntity[]) dmosss.ToArray(typeof(IDomainEntity));
		}
		#endregion
	}
}
