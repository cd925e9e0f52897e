namespace Garrirel.Integration.Common.Xps.DomainModel
{
	using System;
	using System.Collections;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DomainModel;

	/// <summary>
	/// Adapts the framework collection to IEntityCollection. Each subclass must name a default sort
	/// order, which the one-argument Select applies.
	/// </summary>
	public abstract class EntityCollectionBase : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityCollectionBase, IEntityCollection
	{
		#region Properties

		public abstract string DefaultSortOrder
		{
			get;
		}

		#endregion

		#region Constructors

		public EntityCollectionBase(System.Data.DataTable entityDataTable) : base(entityDataTable)
		{
		}

		#endregion

		#region IEntityCollection

		/// <summary>
		/// Objects that are not EntityBase are ignored without an error.
		/// </summary>
		public void Add(object entity)
		{
			if (entity is EntityBase)
			{
				base.Add((EntityBase) entity);
			}
		}

		#region Select

		public object[] Select(string whereClause)
		{
			// This is how unsorted queries on every subclass pick up its DefaultSortOrder.
			return base.Select(whereClause, this.DefaultSortOrder);
		}

		public object[] Select(string whereClause, string orderBy)
		{
			return base.Select(whereClause, orderBy);
		}

		#endregion

		#region IEntityCollection, ICollection

		/// <summary>
		/// These explicit members only forward to the framework base, so IEntityCollection callers
		/// get the same behaviour.
		/// </summary>
		bool IEntityCollection.Contains(object entity)
		{
			return base.Contains(entity);
		}

		void IEntityCollection.Clear()
		{
			base.Clear();
		}

		#endregion

		#endregion
	}
}
