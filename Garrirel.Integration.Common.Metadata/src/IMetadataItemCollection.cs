/*
 * An untyped list of metadata items with lookups by identifier or by type and id; Find and the
 * type/id indexer take the same pair.
 */
using System.Collections;
using System.Xml.Serialization;

using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IMetadataItemCollection : IList, ICollection, IEnumerable
	{
		#region Properties

		IMetadataItem this[IEntityIdentifier id]
		{
			get;
		}

		IMetadataItem this[DomainEntityType type, string id]
		{
			get;
		}

		#endregion

		#region Methods

		void Add(IMetadataItem item);
		IMetadataItem Find(DomainEntityType type, string id);

		#endregion
	}
}
