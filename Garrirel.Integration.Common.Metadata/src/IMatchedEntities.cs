/*
 * Shapes for matching importing entities to local ones. Each importing entity, keyed by type and
 * id, lists its local entities and a CanManage flag. IMatchedEntities collects them under a
 * practice domain.
 */
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IImportingEntity : IEntityIdentifier
	{
		ILocalEntity[] LocalEntities
		{
			get;
			set;
		}

		bool CanManage
		{
			get;
			set;
		}
	}

	public interface ILocalEntity
	{
		string LocalId
		{
			get;
			set;
		}
	}

	public interface IMatchedEntities
	{
		IPracticeDomain PracticeDomain {get;set;}
		bool FindImportingEntity(string entityId);

		IImportingEntity[] ImportingEntities
		{
			get;
			set;
		}
		void Add(ImportingEntity item);
	}
}
