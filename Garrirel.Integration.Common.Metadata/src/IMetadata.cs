using System.Xml.Serialization;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IMetadata
	{
		#region Properties

		string ServiceProvider
		{
			get;
			set;
		}

		/// <summary>
		/// Not written by XML serialization, so it resets after a Serialize and CreateFromXml round
		/// trip.
		/// </summary>
		[XmlIgnore]
		bool IsSubject
		{
			get;
			set;
		}

		string LastKnownStateIdentifier
		{
			get;
			set;
		}

		IMetadataItem SubjectItem
		{
			get;
			set;
		}

		IMetadataItemCollection Items
		{
			get;
		}

		/// <summary>
		/// Excluded from XML serialization, unlike Items.
		/// </summary>
		[XmlIgnore]
		IMetadataItemCollection AllItems
		{
			get;
		}

		/// <summary>
		/// The SignificantRelationships property lets you examine the significant relationships for this entity.  These are relationships which warrant the inclusion of more than the
		/// context entity in a metadata adapter response
		/// </summary>
		IMetadataRelationshipCollection SignificantRelationships
		{
			get;
		}

		#endregion

		#region Methods

		IMetadataItem[] GetMetadataItems(IMetadataRelationship metadataRelationship);

		IMetadataItem GetMetadataItem(IEntityIdentifier id);

		IMetadataItem GetMetadataItem(IMetadataItem item);

		IMetadataItem GetMetadataItem(DomainEntityType entityType, string entityId);

		/// <summary>
		/// Serialize and CreateFromXml are meant as a pair for XML round trips.
		/// </summary>
		string Serialize();

		void CreateFromXml(string xml);

		#endregion
	}
}
