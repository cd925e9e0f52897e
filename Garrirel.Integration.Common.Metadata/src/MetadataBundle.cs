using System;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Functions;

namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// An (optionally) serializable bundle object containing one subject IMetadata, and 0..n
	/// additional related IMetadata objects representing its 'significant' related entities.
	/// </summary>
	[System.Xml.Serialization.XmlInclude(typeof(MetadataCollection))]
	public sealed class MetadataBundle : IMetadataBundle
	{
		#region Member data

		/// <summary>
		/// Holds a callback only for the duration of SetRelatedEntities, which adds the handler
		/// before the lookup and removes it in a finally block.
		/// </summary>
		private FindMetadataEventHandler m_FindMetadataCallback = null;

		// store privately as IMetadata since we don't want them accessing our Serializable properties directly
		// Subject getter returns the Metadata reference in an interface to hide Serializable helper properties
		private IMetadata m_SubjectEntity = new Metadata();
		/// <summary>
		/// Both fields start as concrete Metadata and MetadataCollection instances, because the
		/// serializable SubjectEntity and RelatedEntities properties cast them to those classes.
		/// Assigning another IMetadata implementation through the interface makes those getters
		/// throw InvalidCastException.
		/// </summary>
		private IMetadataCollection m_RelatedEntities = new MetadataCollection();

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public MetadataBundle()
		{ }

		#endregion

		#region Service Provider, IsSubject, LastKnown, Subject, Items, SignificantRelationships

		/// <summary>
		/// from IMetadataBundle.SubjectEntity
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string ServiceProvider
		{
			// Goes through the Metadata-typed SubjectEntity property, so it fails if the interface
			// setter stored a non-Metadata subject.
			get { return SubjectEntity.ServiceProvider; }
			set { SubjectEntity.ServiceProvider = value; }
		}

		/// <summary>
		/// from IMetadataBundle.SubjectEntity
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public bool IsSubject
		{
			get { return SubjectEntity.IsSubject; }
			set 
			{
				// A bundle's subject can never be flagged as non-subject; only true is accepted,
				// and anything else is logged and rejected before the subject is touched.
				if (value != true)
				{
					string msg = "For a subject entity, IsSubject must be true";
					Garrirel.Integration.Framework.Log.Exception(this,string.Empty,EventType.Error,msg);
					throw new System.ArgumentOutOfRangeException("value", value, msg); 
				}
				SubjectEntity.IsSubject = value; 
			}
		}

		/// <summary>
		/// from IMetadataBundle.SubjectEntity
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string LastKnownStateIdentifier
		{
			get { return SubjectEntity.LastKnownStateIdentifier; }
			set { SubjectEntity.LastKnownStateIdentifier = value; }
		}

		/// <summary>
		/// from IMetadataBundle.SubjectEntity
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IMetadataItem SubjectItem
		{
			get {return SubjectEntity.SubjectItem; }
			set
			{
				// ((IMetadataBundle)this).SubjectEntity.SubjectItem - since this.SubjectItem is a wrapper around the Serializable subject
				((IMetadataBundle)this).SubjectEntity.SubjectItem = value;
			}
		}

		/// <summary>
		/// from IMetadataBundle.SubjectEntity
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IMetadataItemCollection Items
		{
			get { return SubjectEntity.Items; }
		}
		
		/// <summary>
		/// from IMetadataBundle.SubjectEntity
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IMetadataItemCollection AllItems
		{
			// Unlike the other wrappers, this reads the field directly, so it works through the
			// interface type and does not depend on the Metadata cast.
			get 
			{
				// since we are populating the same local variables that the metadata comes from, we can use the object in the bundle directly
				return m_SubjectEntity.AllItems; 				
			}
		}

		/// <summary>
		/// from IMetadataBundle.SubjectEntity
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IMetadataRelationshipCollection SignificantRelationships
		{
			get { return SubjectEntity.SignificantRelationships; }
		}

		#endregion

		#region Serialize, CreateFromXml, IMetadataBundle.SubjectEntity, RelatedEntities

		/// <summary>
		/// Serialize this object into XML; in this case
		/// serialize public properties of IMetadataBundle as well as MetadatRelationship, MetadataItem and
		/// IMetadataItemCollection objects, but not implementers of those interfaces or unpublished interface properties.
		/// </summary>
		/// <returns></returns>
		public string Serialize()
		{
			return Serialization.Serialize(this);
		}

		/// <summary>
		/// Create an object based on IMetadataBundle based on XML created from Serialize method;
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public static IMetadataBundle CreateFromXml(string xml)
		{
			// The serializer may hand back null, for example when the XML does not describe a
			// bundle. The null is passed through to the caller instead of being cast.
			object theNewBundle = Serialization.Deserialize(typeof(MetadataBundle), xml);
			if (theNewBundle != null)
			{
				return (IMetadataBundle)theNewBundle;
			}
			return null;
		}

        #region IMetadata

        /// <summary>
        /// Explicit IMetadata member with an empty body, so calling it through the interface leaves
        /// the bundle unchanged. The static CreateFromXml is the one that builds a bundle.
        /// </summary>
        void IMetadata.CreateFromXml(string xml)
        {
        }
        #endregion


        /// <summary>
		/// Get the metadata items contained for a specific relationship from a 
		/// subject or related entity
		/// </summary>
		/// <param name="metadataRelationship"></param>
		/// <returns></returns>
		public IMetadataItem[] GetMetadataItems(IMetadataRelationship metadataRelationship)
		{
			// All preconditions are checked and logged before any lookup, so a failure never
			// leaves a partial result.
			if (metadataRelationship == null)
			{
				Garrirel.Integration.Framework.Log.Exception(this, string.Empty, EventType.Error,
					"Parameter metadataRelationship passed to IMetadataBundle.GetItems is null");
				throw new System.ArgumentNullException("metadataRelationship");
			}
			if (metadataRelationship.RemoteContext == null)
			{
				string msg = "IMetadataRelationship.RemoteContext has not been set";
				Garrirel.Integration.Framework.Log.Exception(this, string.Empty, EventType.Error, @"IMetadataRelationship.RemoteContext has not been set");
				throw new System.InvalidOperationException(msg);
			}
			if (SubjectEntity == null)
			{
				string msg = "IMetadataBundle.SubjectEntity has not been set";
				Garrirel.Integration.Framework.Log.Exception(this, string.Empty, EventType.Error, msg);
				throw new System.InvalidOperationException(msg);
			}
			if (SubjectEntity.SubjectItem == null)
			{
				string msg = "IMetadataBundle.SubjectEntity.SubjectItem has not been set";
				Garrirel.Integration.Framework.Log.Exception(this, string.Empty, EventType.Error, msg);
				throw new System.InvalidOperationException(msg);
			}

			// search for element in SubjectEntity by default, or in RelatedEntities when not found in SubjectEntity
			IMetadata metadataItem = SubjectEntity;

			// if the remote context is the subject metadata entity
			IEntityIdentifier remote = metadataRelationship.RemoteContext;
			// Both the type and the id must match for the relationship to resolve to the subject.
			// A same-id entity of another type goes to RelatedEntities instead.
			if (remote.EntityType != metadataItem.SubjectItem.EntityType ||
				remote.EntityId != metadataItem.SubjectItem.EntityId)
			{
				// otherwise look it up among the related entities
				metadataItem = RelatedEntities[remote];
				// A relationship whose remote entity was never fetched by SetRelatedEntities ends
				// up here and throws rather than returning an empty array.
				if (metadataItem == null)
				{
					string msg = string.Format("IMetadata with SubjectItem.EntityType='{0}', SubjectItem.EntityId='{1}' not found in IMetadataBundle.RelatedEntities",
						remote.EntityType, remote.EntityId);
					Garrirel.Integration.Framework.Log.Exception(this, string.Empty, EventType.Error, msg);
					throw new System.InvalidOperationException(msg);
				}
			}

			return metadataItem.GetMetadataItems(metadataRelationship);

		}

		/// <summary>
		/// Get the specified item from the subject metadata, when found; null otherwise
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public IMetadataItem GetMetadataItem(IEntityIdentifier id)
		{
			return SubjectEntity.GetMetadataItem(id);
		}

		/// <summary>
		/// Get the specified item from the subject metadata, when found; null otherwise
		/// </summary>
		/// <param name="entityType"></param>
		/// <param name="entityId"></param>
		/// <returns></returns>
		public IMetadataItem GetMetadataItem(DomainEntityType entityType, string entityId)
		{
			return SubjectEntity.GetMetadataItem(entityType, entityId);
		}

		/// <summary>
        /// Get the Item by comparing its value, even if its in a different entity
		/// </summary>
		/// <param name="metadataitem"></param>
		/// <returns></returns>
		public IMetadataItem GetMetadataItem(IMetadataItem metadataitem)
		{
            // Compares with the caller's item's Equals against the subject item first, then the
            // child items, so a match in another entity's instance can still resolve here. Only
            // the subject entity's items are searched, not those of the related entities.
            foreach (IMetadataItem item in this.AllItems)
            {
                if (metadataitem.Equals(item))
                    return item;
            }
            return null;
		}

		/// <summary>
		/// When an item would be found as a related entity in the supplied item, returns the entitie's SubjectItem;
		/// when the supplied item presents the information in the SubjectItem property, returns SubjectItem;
		/// otherwise null; purpose is to help metadata users get the canonical MetadataItem instance given an interesting
		/// IMetadataItem in either the SubjectItem or related entity context
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public IMetadataItem GetRelatedEntitySubjectItem(IMetadataItem item)
		{
			// Subject item is item itself
			if ( item.EntityType == this.SubjectEntity.SubjectItem.EntityType &&
				 item.EntityId   == this.SubjectEntity.SubjectItem.EntityId )
			{
				// Returns the bundle's own instance, not the argument, so callers get the
				// canonical object.
				return this.SubjectEntity.SubjectItem;
			}

			// Non-subject related entity item is in the items of the entity of type 'item' and id 'item'
			IMetadata metadataEntity = this.RelatedEntities[item];
			if ( metadataEntity != null )
			{
				return metadataEntity.SubjectItem;
			}

			// null is returned when not found
			return null;

		}

		#endregion

		#region PUBLIC PROPERTIES

		/// <summary>
		/// The subject entity metadata of this bundle
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		IMetadata IMetadataBundle.SubjectEntity
		{
			get { return m_SubjectEntity; }
			set { m_SubjectEntity = value; }
		}

		/// <summary>
		/// For serialization use only. 
		/// ObjectLevel: Serializes IMetadatBundle.SubjectEntity --> Metadata
		/// </summary>
		public Metadata SubjectEntity
		{
			// Direct cast, which throws when the interface setter stored a different IMetadata
			// implementation. Serialization depends on this property being the concrete class.
			get { return (Metadata)m_SubjectEntity; }
			set { m_SubjectEntity = value; }
		}
	
		/// <summary>
		/// from interface IMetadataBundle
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		IMetadataCollection IMetadataBundle.RelatedEntities
		{
			get {return m_RelatedEntities;}
			set {m_RelatedEntities = value;}
		}

		/// <summary>
		/// For serialization use only. 
		/// ObjectLevel: Serializes IMetadatBundle.RelatedEntities --> MetadataCollection
		/// </summary>
		[System.Xml.Serialization.XmlArray]
		[System.Xml.Serialization.XmlArrayItem(typeof(Metadata), ElementName="SubjectEntity")]
		public MetadataCollection RelatedEntities
		{
			// Same cast rule as SubjectEntity. Elements are written as "SubjectEntity" per the
			// XmlArrayItem attribute, so renaming that element breaks XML that was already
			// exchanged.
			get {return (MetadataCollection)m_RelatedEntities;}
			set {m_RelatedEntities = value;}
		}

		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Sets the subject entity from serialized metadata XML - true on success, 
		/// throws exception on failure
		/// </summary>
		/// <returns></returns>
		public bool SetSubjectEntity(string metadataXml)
		{
			// check the input parameter - throw ArgumentException if null or zero-length
			if (metadataXml == null || metadataXml.Length == 0)
			{
				string msg = "Metadata XML string is null or zero-length";
				Garrirel.Integration.Framework.Log.Exception(this,string.Empty,EventType.Error,msg);
				throw new ArgumentException(msg, "metadataXml");
			}

			// throw exceptions when deserialization went badly
			try
			{
				// Any failure here, including an invalid cast of a non-Metadata result, is wrapped
				// as InvalidOperationException. The current subject stays in place unless all
				// steps succeed.
				Metadata newSubjectMetadata = (Metadata)Metadata.Deserialize(metadataXml);

				// subject entity metadata must have the subject flag set
				newSubjectMetadata.IsSubject = true;
				this.SubjectEntity = newSubjectMetadata;
				return true;
			}
			catch (Exception ex)
			{
				string msg = "An exception occurred in SetSubjectEntity";
				Garrirel.Integration.Framework.Log.Exception(this, string.Empty, EventType.Information, msg, ex);
				throw new InvalidOperationException(msg, ex);
			}
		}

		/// <summary>
		/// Returns true without calling the handler when the type+id pair is already present, so
		/// entities shared by several items or relationships are fetched once. It returns false
		/// only when the handler supplies no XML; deserialization errors propagate to the caller.
		/// </summary>
		private bool FindMetadataInternal(FindMetadataEventHandler handler, object userData, DomainEntityType type, string id)
		{
			// if the bundle has already seen this type+id pair, don't query for more metadata
			if (this.m_RelatedEntities.Contains(type, id) == false)
			{
				// query for metadata pertaining to the new entity
				FindMetadataEventArgs argsEntityMetadata = new FindMetadataEventArgs(type, id, userData);
				// The handler fills argsEntityMetadata.Metadata with the XML; it is read back
				// immediately after the call.
				handler(this, argsEntityMetadata);

				// if metadata not found, record an error and give up
				string relatedMetadataXml = argsEntityMetadata.Metadata;
				if (relatedMetadataXml == null || relatedMetadataXml.Length == 0)
				{
					Log.Exception(this, string.Empty, EventType.Error, string.Format("Could not find metadata for entity type='{0}', id='{1}'",
						type, id));
					return false;
				}

				// deserialization will throw exception when raw XML could not be deserialized; 
				IMetadata relatedMetadata = Metadata.Deserialize(relatedMetadataXml);

				// not a subject for sure, but this will also ensure that no more FindMetadata events are generated for the
				// same metadata during deserialization
				relatedMetadata.IsSubject = false;

				// add the related entity to the bundle
				m_RelatedEntities.Add(relatedMetadata);
			}
			return true;
		}

		/// <summary>
		/// Queries the handler for the metadata of each shared item and of each non-subject entity
		/// referenced by a significant relationship
		/// </summary>
		/// <param name="handler"></param>
		/// <param name="userData"></param>
		/// <returns></returns>
		private bool SetRelatedEntitiesInternal(FindMetadataEventHandler handler, object userData)
		{
			if (handler == null)
			{
				Log.Exception(this, string.Empty, EventType.Error, "SetRelatedEntitiesInternal  handler param was null");
				return false;
			}

			// reinitialize the collection before adding additional metadata
			((MetadataCollection)this.m_RelatedEntities).Clear();

			// try to accumulate all the metadata, but give up if any entity comes back with missing data. 
			try
			{
				// traverse all child items
				foreach (IMetadataItem item in this.SubjectEntity.Items)
				{
					// only related entities are added to the metadata bundle
					if (item.IsShared == true)
					{
						// find metadata and deserialize into member IMetadata object
						if (FindMetadataInternal(handler, userData, item.EntityType, item.EntityId) == false)
						{
							return false;
						}
					}
				}

				// Relationships pointing back to the subject itself are skipped; only foreign
				// remote contexts are fetched.
				foreach (IMetadataRelationship relationship in this.SubjectEntity.SignificantRelationships)
				{
					// non-subject entities in the related metadata list are related entities
					if (relationship.RemoteContext.EntityType != SubjectEntity.SubjectItem.EntityType ||
						relationship.RemoteContext.EntityId != SubjectEntity.SubjectItem.EntityId)
					{
						// find metadata and deserialize into member IMetadata object
						if (FindMetadataInternal(handler, userData, relationship.RemoteContext.EntityType, relationship.RemoteContext.EntityId) == false)
						{
							return false;
						}
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				// Exceptions, including deserialization failures from FindMetadataInternal, are
				// logged and turned into false instead of being rethrown.
				Log.Exception(this, string.Empty, EventType.Warning, "Exception occurred in SetRelatedEntitiesInternal", ex);
				return false;
			}
		}

		/// <summary>
		/// Populate the related entities, using the handler to query the application-specific metadata of each entity
		/// </summary>
		/// <param name="handler"></param>
		/// <param name="userData"></param>
		public bool SetRelatedEntities(FindMetadataEventHandler handler, object userData)
		{
			if (handler == null)
			{
				string msg = "handler parameter is null";
				Log.Exception(this, string.Empty, EventType.Error,msg);
				throw new ArgumentNullException("handler", msg);
			}
			try
			{
				m_FindMetadataCallback += handler;
				// The combined delegate is passed, so anything already attached to
				// m_FindMetadataCallback is invoked too.
				return SetRelatedEntitiesInternal(m_FindMetadataCallback, userData);
			}
			finally
			{
				m_FindMetadataCallback -= handler;	
			}
		}

		#endregion

		#region PRIVATE METHODS

		/// <summary>
		/// Compiled away outside DEBUG builds, so callers must not rely on its exceptions in
		/// release.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void AssertValid(IMetadataBundle bundle, string paramName)
		{
			// no bundle to validate
			if (bundle == null)
			{
				string msg = string.Format("{0} is null", paramName);
				Log.Exception(null, string.Empty, EventType.Error,msg);
				throw new System.ArgumentNullException(paramName, msg);
			}

			// must have a collection of related metadata
			if (bundle.RelatedEntities == null)
			{
				string msg = string.Format("{0}.RelatedEntities is null", paramName);
				Log.Exception(null, string.Empty, EventType.Error,msg);
				throw new System.ArgumentException(msg, paramName);
			}

			// Loop body is empty; enumeration only exercises the collection's enumerator.
			foreach (IMetadata relatedEntity in bundle.RelatedEntities)
			{
			}
		}

		#endregion

	}
}
