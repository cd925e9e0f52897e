using System;
using System.Collections;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;

namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// Collection of metadata items; adding an item replaces any equal item already present.
	/// </summary>
	public sealed class MetadataItemCollection : CollectionBase, IMetadataItemCollection
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MetadataItemCollection()
        {
        }

        #endregion

        #region PUBLIC METHODS

		/// <summary>
		/// Adds electronic metadata item.
		/// </summary>
		/// <param name="item"></param>
        public void Add(IMetadataItem item)
        {
			// remove matching item if any exists
			foreach (IMetadataItem oldItem in this)
			{
				// Equality is whatever the item's Equals defines; only the first equal item is
				// replaced. The loop breaks before removing anything else, so the enumerator is
				// never advanced after the list changes.
				if (oldItem.Equals(item))
				{
					((IList)this).Remove(oldItem);
					break;
				}
			}

			// add given item with up-to-date information
            ((IList)this).Add(item);               
        }
        #endregion

		#region PUBLIC PROPERTIES

		/// <summary>
		/// Total number of entities in this collection.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public int Count
		{
			get { return base.Count; }
		}

		/// <summary>
		/// Indexer to retrieve a metadata item from this collection by its
		/// numeric index (position).
		/// </summary>
		public MetadataItem this[int index]
		{
			// Throws InvalidCastException for an item that is not a concrete MetadataItem, and
			// ArgumentOutOfRangeException for a bad index.
			get { return (MetadataItem)((IList)this)[index]; }
		}

		/// <summary>
		/// Get the metadata item with the specified identifier
		/// </summary>
		public IMetadataItem this[IEntityIdentifier id]
		{
			get 
			{ 
				return this[id.EntityType, id.EntityId];
			}
		}

		/// <summary>
		/// Get the metadata item with the specified EntityType, EntityId combination, but not a specific
		/// RelationshipType
		/// </summary>
		public IMetadataItem this[DomainEntityType type, string id]
		{
			get
			{
				// find first match
				foreach (IMetadataItem child in this)
				{
					if (child.EntityType == type && child.EntityId == id)
					{
						return child;
					}
				}

				// when not found, null is output
				return null;
			}
		}

		/// <summary>
		/// Find an item whose EntityType_EntityID matches the supplied parameters
		/// </summary>
		/// <param name="type"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		public IMetadataItem Find(DomainEntityType type, string id)
		{
			return this[type, id];
		}

		#endregion
	}
}
