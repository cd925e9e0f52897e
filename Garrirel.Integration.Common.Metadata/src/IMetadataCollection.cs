/*
 * A collection of IMetadata keyed by entity identity. Items can be read, replaced or tested for by
 * an IEntityIdentifier or by a type and id pair. Beyond these, only Add and enumeration are
 * offered.
 */
using System.Collections;
using System.Xml.Serialization;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IMetadataCollection : IEnumerable
	{
		#region Methods

		void Add(IMetadata metadata);

		#endregion

		#region Properties

		IMetadata this[IEntityIdentifier id] {get; set;}

		IMetadata this[DomainEntityType entityType, string entityId] {get; set;}

		#endregion

		#region Interface ICollection

		#region Properties

		bool Contains(DomainEntityType entityType, string entityId);

		bool Contains(IEntityIdentifier id);

		#endregion

		#endregion
	}
}
