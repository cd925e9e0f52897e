/*
 * A relationship to an entity: its identity, the relationship kind and a remote context, the same
 * trio IMetadataItem carries.
 */
using System.Xml.Serialization;
using Garrirel.Integration.Common.Metadata;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IMetadataRelationship : IEntityIdentifier
	{
		#region Properties

		EntityRelationship RelationshipType
		{
			get;
			set;
		}

		IEntityIdentifier RemoteContext
		{
			get;
			set;
		}

		#endregion
	}
}
