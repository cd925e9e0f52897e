/*
 * An untyped list of metadata relationships with a typed Add; reads come back as object through
 * IList.
 */
using System.Collections;
using System.Xml.Serialization;

using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IMetadataRelationshipCollection : IList, ICollection, IEnumerable
	{
		#region Methods

		void Add(IMetadataRelationship item);

		#endregion
	}
}
