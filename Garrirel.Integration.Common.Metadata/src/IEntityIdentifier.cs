/*
 * The entity type and id pair that the other interfaces use as an entity's key.
 */
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IEntityIdentifier
	{
		DomainEntityType EntityType
		{
			get;
			set;
		}

		string EntityId
		{
			get;
			set;
		}
	}
}
