using System;
using System.Collections;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;
namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// MetadataCollection may extend any concept of a collection that is 
	/// appropriate, such as a collection with indefinite size, or conversion
	/// to and from IList or any of its derivatives; it is merely a collection, 
	/// it is not a database of entities - this collection might be used to 
	/// exchange entity metadata among processes during automation.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlInclude(typeof(Metadata))]
	public sealed class MetadataCollection : IMetadataCollection
	{
		#region Member data

		/// <summary>
		/// Hashtable storage of IMetadata objects by entity type and id
		/// </summary>
		private Hashtable m_Hash = new Hashtable();

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public MetadataCollection()
		{ }

		#endregion

		#region PUBLIC PROPERTIES

		/// <summary>
		/// Get/set a member of the collection; replaced existing entries with same type+id
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IMetadata this[IEntityIdentifier id]
		{
			get 
			{ 
				// The key is rebuilt as a concrete EntityIdentifier, so hashing relies on
				// EntityIdentifier's equality. A missing key returns null.
				return (IMetadata)m_Hash[new EntityIdentifier(id.EntityType, id.EntityId)];
			}
			set
			{
				// no null values
				if (value == null)
				{
					string msg = "value is null";
					Log.Exception(this, string.Empty, EventType.Error, msg);
					throw new System.ArgumentNullException("value", msg);
				}

				// must have a valid subject item
				if (value.SubjectItem == null)
				{
					string msg = "value.SubjectItem is null";
					Log.Exception(this, string.Empty, EventType.Error, msg);
					throw new System.ArgumentException(msg, "value");
				}

				// must have a valid subject item identity
				if (value.SubjectItem.EntityType != id.EntityType ||
					value.SubjectItem.EntityId != id.EntityId)
				{
					string msg = "value.SubjectItem.EntityType and value.SubjectItem.EntityId do not match id.EntityType and id.EntityId respectively";
					Log.Exception(this, string.Empty, EventType.Error, msg);
					throw new System.ArgumentException(msg, "value");
				}

				// when the application overwrites a value, that's OK, too
				m_Hash[new EntityIdentifier(id.EntityType, id.EntityId)] = value;
			}
		}

		/// <summary>
		/// Get/set a member of the collection; replaced existing entries with same type+id
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IMetadata this[DomainEntityType entityType, string entityId]
		{
			get
			{
				return this[new EntityIdentifier(entityType, entityId)];
			}
			set
			{
				this[new EntityIdentifier(entityType, entityId)] = value;
			}
		}

		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Adds (or replaces) the given metadata into the collection; replaced existing entries with same type+id
		/// </summary>
		/// <param name="metadata"></param>
		public void Add(IMetadata metadata)
		{
			if (metadata == null)
			{
				string msg = "metadata is null";
				Log.Exception(this, string.Empty, EventType.Error, msg);
				throw new System.ArgumentNullException("metadata", msg);
			}

			// Keyed by the metadata's own SubjectItem; a null SubjectItem makes the indexer throw
			// ArgumentException. An entry with the same type and id is replaced.
			this[metadata.SubjectItem] = metadata;
		}


		/// <summary>
		/// Returns true if the collection contains metadata for the specified entity, false otherwise
		/// </summary>
		/// <param name="entityType"></param>
		/// <param name="entityId"></param>
		/// <returns></returns>
		public bool Contains(DomainEntityType entityType, string entityId)
		{
			return this.Contains(new EntityIdentifier(entityType, entityId));
		}

		/// <summary>
		/// Returns true if the collection contains metadata for the specified entity, false otherwise
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool Contains(IEntityIdentifier id)
		{
			// Passes the caller's object straight to the Hashtable, unlike the indexer, which
			// wraps it in a new EntityIdentifier first.
			return m_Hash.Contains(id);
		}

		#endregion

		#region INTERNAL METHODS

		/// <summary>
		/// Clear the collection
		/// </summary>
		internal void Clear()
		{
			m_Hash.Clear();
		}

		#endregion

		#region IEnumerable

		private class Enumerator : IEnumerator
		{
			private IEnumerator m_Enumerator;

			public Enumerator(IEnumerator enumerator)
			{
				m_Enumerator = enumerator;
			}

			#region IEnumerator Members

			public void Reset()
			{
				m_Enumerator.Reset();
			}

			public object Current
			{
				get
				{
					// Yields the stored IMetadata values instead of the DictionaryEntry pairs, so
					// foreach over the collection sees only metadata.
					return ((DictionaryEntry)m_Enumerator.Current).Value;
				}
			}

			public bool MoveNext()
			{
				return m_Enumerator.MoveNext();
			}

			#endregion
		}

		[System.Xml.Serialization.XmlInclude(typeof(Metadata))]
		public IEnumerator GetEnumerator()
		{
			return new Enumerator(m_Hash.GetEnumerator());
		}

		#endregion

		#region For serialization only

		/// <summary>
		/// For serialization format only (reflection-based serializer likes to use 'Add'), 
		/// just call through to add so it can figure out the class based on the xml metadata 
		/// type annotation
		/// </summary>
		/// <param name="obj"></param>
		public void Add(object obj)
		{
			// Non-IMetadata objects, including null, are ignored silently instead of throwing.
			IMetadata metadata = obj as IMetadata;
			if (metadata != null)
			{
				this.Add(metadata);
			}
		}

 		#endregion

	}
}
