/*
 * Metadata for one subject entity plus its related entities. SetRelatedEntities fills the related
 * set, taking a FindMetadataEventHandler and caller data.
 */
using System.Xml.Serialization;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IMetadataBundle : IMetadata
	{
		IMetadata SubjectEntity
		{
			get;
			set;
		}

		[XmlIgnore]
		IMetadataCollection RelatedEntities
		{
			get;
			set;
		}

		bool SetSubjectEntity(string metadataXml);

		bool SetRelatedEntities(FindMetadataEventHandler handler, object userData);

		IMetadataItem GetRelatedEntitySubjectItem(IMetadataItem item);
	}
}
