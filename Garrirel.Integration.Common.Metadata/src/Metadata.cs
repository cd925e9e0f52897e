using System;
using System.Diagnostics;
using System.Collections;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Functions;

namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// Serializable object that exposes the current metadata for a domain entity ("subject"):
	/// its subject item, its child items and its 'significant' relationships
	/// </summary>
	/// <remarks>
	/// Serialize/deserialize is for combining metadata with business entity packages over the
	/// wire/store so they can be evaluated at any time later without the Provider online.
	/// </remarks>
	public sealed class Metadata : IMetadata
	{
		#region Member data

		/// <summary>
		/// The name of the class that provides this metadata
		/// </summary>
		private string m_ServiceProvider = null;

		/// <summary>
		/// Specify that this entity is the subject entity for the current 
		/// metadata bundle
		/// </summary>
		private bool m_IsSubject = false;

		/// <summary>
		/// An identifier to a known state of the entity
		///
		///	see also LastKnown (IMetadataItem.LastKnown)
		/// </summary>
		private string m_LastKnownStateIdentifier = null;

		/// <summary>
		/// This entity
		/// </summary>
		private IMetadataItem m_SubjectItem = new MetadataItem();

		/// <summary>
		/// The child items of this entity
		/// </summary>
		private IMetadataItemCollection m_Items = new MetadataItemCollection();

		/// <summary>
		/// The child relationships of this entity
		/// </summary>
		private IMetadataRelationshipCollection m_Relationships = new MetadataRelationshipCollection();

		#endregion

		#region Constructors

		/// <summary>
		/// Public default constructor
		/// </summary>
		public Metadata()
		{ }

		#endregion

		#region PUBLIC PROPERTIES

		/// <summary>
		/// The name of the class that provides this metadata
		/// </summary>
		public string ServiceProvider
		{
			get { return m_ServiceProvider; }
			set 
			{ 
				// Null or empty values are logged but still stored; AssertValid reports them
				// again.
				if (value == null || value.Length == 0) 
				{
					string msg = "value is null or empty";
					Log.Exception(this, string.Empty, EventType.Error, msg);
				}
				m_ServiceProvider = value; 
			}
		}

		/// <summary>
		/// Specify that this entity is the subject entity for a metadata bundle
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public bool IsSubject
		{
			// Hidden from XML, so deserialized metadata always comes back with IsSubject false
			// until the caller sets it.
			get { return this.m_IsSubject; }
			set { this.m_IsSubject = value; }
		}

		/// <summary>
		/// An identifier to a known state of the entity
		///
		/// see also LastKnown (IMetadataItem.LastKnown)
		/// </summary>
		public string LastKnownStateIdentifier
		{
			get { return m_LastKnownStateIdentifier; }
			set 
			{ 
				m_LastKnownStateIdentifier = value; 
			}
		}

		/// <summary>
		/// The SubjectItem is the describing metadata for the domain entity that is the supplied 
		/// subject for this metadata bundle
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		IMetadataItem IMetadata.SubjectItem
		{
			get { return m_SubjectItem; }
			set
			{
				if (value == null)
				{
					Log.Exception(this,"IMetadata.SubjectItem", EventType.Error,"SubjectItem should not be set to null");
				}
				// Null is logged but still accepted, which leaves lookups that read SubjectItem to
				// throw NullReferenceException later.
				m_SubjectItem = value;
			}
		}

		/// <summary>
		/// This property exposes IMetadata.SubjectItem as a class which enables serialization
		/// </summary>
		public MetadataItem SubjectItem
		{
			// Cast throws when the interface setter stored a non-MetadataItem implementation.
			get { return (MetadataItem)m_SubjectItem; }
			set 
			{
				if (value == null)
				{
					Log.Exception(this,"SubjectItem", EventType.Error,"SubjectItem should not be set to null");
				}
				m_SubjectItem = value; 
			}
		}

		/// <summary>
		/// For the Items that this entity contains
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		IMetadataItemCollection IMetadata.Items
		{
			get { return m_Items; }
		}

		/// <summary>
		/// This property exposes the IMetadataItemCollection as a class, a prerequisite for 
		/// serialization of primitive class members
		/// </summary>
		[System.Xml.Serialization.XmlArray]
		public MetadataItemCollection Items
		{
			// Getter only. The serializer fills the existing collection through Add instead of
			// replacing it.
			get { return (MetadataItemCollection)m_Items; }
		}

		/// <summary>
		/// The SubjectItem and all Items
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IMetadataItemCollection AllItems
		{
			// Returns a fresh collection on each call, so adding to it does not change this
			// metadata. An item equal to the subject item replaces it, because the collection's
			// Add removes equal entries.
			get 
			{
				IMetadataItemCollection c = new MetadataItemCollection();
				c.Add(this.m_SubjectItem);
				foreach (IMetadataItem i in this.m_Items)
				{
					c.Add(i);
				}
				return c;
			}
		}

		/// <summary>
		/// For the relationships that this entity contains
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		IMetadataRelationshipCollection IMetadata.SignificantRelationships
		{
			get { return m_Relationships; }
		}

		/// <summary>
		/// This property exposes the IMetadataRelationshipCollection as a class, a prerequisite for 
		/// serialization of primitive class members
		/// </summary>
		[System.Xml.Serialization.XmlArray]
		public MetadataRelationshipCollection SignificantRelationships
		{
			get { return (MetadataRelationshipCollection)m_Relationships; }
		}

		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Get the metadata items contained for a specific relationship from the subject 
		/// entity
		/// </summary>
		/// <param name="metadataRelationship"></param>
		/// <returns></returns>
		public IMetadataItem[] GetMetadataItems(IMetadataRelationship metadataRelationship)
		{
			if (metadataRelationship == null)
			{
				throw new ArgumentNullException("metadataRelationship");
			}

			ArrayList result = new ArrayList();
			foreach (IMetadataItem metadataItem in this.m_Items)
			{
				// An item matches when the relationship type, entity type and entity id of its
				// RemoteContext all agree with the relationship. An item with a null RemoteContext
				// throws here.
				if (metadataItem.RelationshipType == metadataRelationship.RelationshipType &&
					metadataItem.RemoteContext.EntityType == metadataRelationship.EntityType && 
					metadataItem.RemoteContext.EntityId == metadataRelationship.EntityId)
				{
					result.Add(metadataItem);
				}
			}
			// Returns an empty array, never null, when nothing matches.
			return result.ToArray(typeof(IMetadataItem)) as IMetadataItem[];
		}

		/// <summary>
		/// Get the specified item from the subject metadata, when found; null otherwise
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public IMetadataItem GetMetadataItem(IEntityIdentifier id)
		{
			return GetMetadataItem(id.EntityType, id.EntityId);
		}

		/// <summary>
		/// Get the specified item from the subject metadata, when found; null otherwise
		/// </summary>
		/// <param name="entityType"></param>
		/// <param name="entityId"></param>
		/// <returns></returns>
		public IMetadataItem GetMetadataItem(DomainEntityType entityType, string entityId)
		{
			// is entity type+id the subject item?
			if (this.SubjectItem.EntityType == entityType && this.SubjectItem.EntityId == entityId)
			{
				return this.SubjectItem;
			}

			// otherwise find it among the child items
			return this.Items[entityType, entityId];
		}
		
		/// <summary>
		/// Get the Item by comparing its value, even if its in a different entity
		/// </summary>
		/// <param name="metadataitem"></param>
		/// <returns></returns>
		public IMetadataItem GetMetadataItem(IMetadataItem metadataitem)
		{
            foreach (IMetadataItem item in this.AllItems)
            {
                if (metadataitem.Equals(item))
                    return item;
            }
            return null;
        }
        
		#endregion

		#region PRIVATE STATIC METHODS

		/// <summary>
		/// Validate the metadata, logging any problems found
		/// </summary>
		/// <param name="metadata"></param>
		/// <param name="paramName"></param>
		[Conditional("DEBUG")]
		public static void AssertValid(IMetadata metadata, string paramName)
		{
			if (metadata == null)
			{
				string msg = string.Format("{0} is null", paramName);
				Log.Exception(null, string.Empty, EventType.Error, msg);
				return;
			}

			if (metadata.ServiceProvider == null || metadata.ServiceProvider.Length == 0)
			{
				string msg = string.Format("{0}.ServiceProvider is null or zero-length", paramName);
				Log.Exception(null, string.Empty, EventType.Error, msg);
			}

			if (metadata.SubjectItem == null)
			{
				string msg = string.Format("{0}.SubjectItem is null", paramName);
				Log.Exception(null, string.Empty, EventType.Error, msg);
			}
			else 
			{
				if (metadata.SubjectItem.IsShared == true)
				{
					string msg = string.Format("{0}.SubjectItem.IsShared is true; must be false for the subject item", paramName);
					Log.Exception(null, string.Empty, EventType.Warning, msg);
				}

				// DateTime.MinValue is the default for an unset DateTime, so it serves as "unset".
				if (metadata.SubjectItem.LastKnown == DateTime.MinValue)
				{
					string msg = string.Format("{0}.SubjectItem.LastKnown has not been set", paramName);
					Log.Exception(null, string.Empty, EventType.Warning, msg);
				}

				if (metadata.SubjectItem.LastModified == DateTime.MinValue)
				{
					string msg = string.Format("{0}.SubjectItem.LastModified has not been set", paramName);
					Log.Exception(null, string.Empty, EventType.Warning, msg);
				}

				// Example: LastKnown 09:00 with LastModified 10:00 means the known state is older
				// than the last change, so a warning is logged.
				if (metadata.SubjectItem.LastKnown < metadata.SubjectItem.LastModified)
				{
					string msg = string.Format("{0}.SubjectItem.LastKnown < LastModified", paramName);
					Log.Exception(null, string.Empty, EventType.Warning, msg);
				}

				if (metadata.SubjectItem.Usage == null || metadata.SubjectItem.Usage.Length == 0)
				{
					string msg = string.Format("{0}.SubjectItem.Usage is null or zero-length", paramName);
					Log.Exception(null, string.Empty, EventType.Error, msg);
				}
			}

			if (metadata.SignificantRelationships == null)
			{
				string msg = string.Format("{0}.SignificantRelationships is null", paramName);
				Log.Exception(null, string.Empty, EventType.Error, msg);
			}
			else
			{
				// Loop body is empty; it only walks the collection.
				foreach (IMetadataRelationship relationship in metadata.SignificantRelationships)
				{
				}
			}

			// every metadata item should be pointed to by at least one significant relationship
			foreach (IMetadataItem metadataItem in metadata.Items)
			{
				bool found = false;
				foreach (IMetadataRelationship metadataRelationship in metadata.SignificantRelationships)
				{
					if (metadataRelationship.EntityType == metadataItem.RemoteContext.EntityType &&
						metadataRelationship.EntityId == metadataItem.RemoteContext.EntityId &&
						metadataRelationship.RelationshipType == metadataItem.RelationshipType)
					{
						found = true;
						break;
					}
				}
				if (found == false)
				{
					string msg = string.Format("{0}.Items[EntityType={1},EntityId={2},RelationshipType={3}] does not have a corresponding IMetadataRelationship in metadata.SignificantRelationships",
						paramName, metadataItem.EntityType, metadataItem.EntityId, metadataItem.RelationshipType);
					Log.Exception(null, string.Empty, EventType.Warning, msg);
				}
			}
		}

		#endregion

		#region Serialization


		/// <summary>
		/// Serialize this IMetadata instance
		/// </summary>
		/// <returns></returns>
		public string Serialize()
		{
			return Serialization.Serialize(this);
		}

		/// <summary>
		/// Create an IMetadata item from a serialized Metadata
		/// </summary>
		/// <returns></returns>
		public static IMetadata Deserialize(string serializedXml)
		{
			return (Metadata)Serialization.Deserialize(typeof(Metadata), serializedXml);
		}
	
		#endregion

		#region IMetadata

		/// <summary>
		/// Create an object based on IMetadata based on XML created from Serialize method
		/// </summary>
		/// <param name="xml"></param>
		public void CreateFromXml(string xml)
		{
			IMetadata metadata = Deserialize(xml);
			this.ServiceProvider = metadata.ServiceProvider;
			this.LastKnownStateIdentifier = metadata.LastKnownStateIdentifier;
			// Copies IsSubject from an object just deserialized, where IsSubject is not
			// serialized, so this always resets the flag to false.
			this.IsSubject = metadata.IsSubject;
			((IMetadata)this).SubjectItem = metadata.SubjectItem;
			this.Items.Clear();
			foreach (IMetadataItem metadataItem in metadata.Items)
			{
				this.Items.Add(metadataItem);
			}
			this.SignificantRelationships.Clear();
			foreach (IMetadataRelationship metadataRelationship in metadata.SignificantRelationships)
			{
				this.SignificantRelationships.Add(metadataRelationship);
			}
		}

		public override string ToString()
		{
			return Strings.Append("Metadata: ", this.SubjectItem.ToString());
		}
		#endregion
		
	}
}
