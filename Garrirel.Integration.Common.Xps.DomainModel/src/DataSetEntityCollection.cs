/*
 * Adds a lookup by DataSetID on top of the generic entity collection.
 */
namespace Garrirel.Integration.Common.Xps.DomainModel
{
	using System;
	using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
	using Garrirel.Integration.Common.Xps.DomainModel;

	public abstract class DataSetEntityCollection : EntityCollectionBase, IDataSetEntityCollection
	{
		#region Constructors

		public DataSetEntityCollection(System.Data.DataTable entityDataTable) : base(entityDataTable)
		{
		}

		#endregion

		#region Properties

		public IDataSetEntity this[string DataSetID]
		{
			get
			{
				// Doubling single quotes keeps the ID a single filter literal. For example, O'Neil
				// becomes 'O''Neil'. The empty order skips the default sort, because at most one
				// row is wanted.
				EntityBase[] result = (EntityBase[]) Select("DataSetID = '" + (DataSetID == null ? null : DataSetID.Replace("'", "''")) + "'", "");
				// One match returns the entity, no match returns null, and more than one throws,
				// since DataSetID is expected to be unique.
				if (result.Length == 1)
				{
					return (IDataSetEntity) result[0];
				}
				else
				{
					if (result.Length == 0)
					{
						return null;
					}
					else
					{
						throw new System.InvalidOperationException("Expected only 1 entity but found " + result.Length.ToString() + " with DataSetID: " + DataSetID);
					}
				}
			}
		}

		#endregion
	}
}
