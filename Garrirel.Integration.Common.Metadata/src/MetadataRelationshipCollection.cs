using System;
using System.Collections;
using Garrirel.Integration.Framework;

namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// Collection of unique metadata relationships.
	/// </summary>
	public sealed class MetadataRelationshipCollection : CollectionBase, IMetadataRelationshipCollection
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MetadataRelationshipCollection()
        {
        }

        #endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Adds electronic metadata relationshi.
		/// </summary>
		/// <param name="item"></param>
		/// <exception cref="ArgumentNullException"> 
		///		Thrown when a null metadata relationship is specified for <paramref name="item"/>.
		///	</exception>
        public void Add(IMetadataRelationship item)
        {
			if (item == null)
			{
				Log.Exception(this, string.Empty, EventType.Warning, 
					"Parameter item to IMetadataRelationship.Add is null");
				throw new ArgumentNullException("item");
			}

			// verify uniqueness of metadata relationship
			foreach (IMetadataRelationship relationship in this)
			{
				// A relationship is keyed by entity type, id and relationship type. Two with the
				// same key must also share the remote context.
				if (relationship.EntityType == item.EntityType &&
					relationship.EntityId == item.EntityId &&
					relationship.RelationshipType == item.RelationshipType)
				{
					// An exact duplicate is dropped silently. The same key with a different remote
					// context throws, so one relationship cannot point to two remote entities.
					if (relationship.RemoteContext.EntityType == item.RemoteContext.EntityType &&
						relationship.RemoteContext.EntityId == item.RemoteContext.EntityId)
					{
						// ignore duplicate adds
						return;
					}
					else
					{
						string msg = string.Format("Metadata relationship with EntityType = '{0}', EntityId = '{1}', EntityRelationship = '{2}' already exists in collection with different remote context",
							item.EntityType, item.EntityId, item.RelationshipType);
						Log.Exception(this, string.Empty, EventType.Warning, msg);
						throw new ArgumentException(msg, "item");
					}
				}
			}

			// not found, so add 
            ((IList)this).Add(item);
        }

        #endregion

		#region PUBLIC PROPERTIES

		/// <summary>
		/// Indexer to retrieve a metadata relationship from this collection by its
		/// numeric index (position).
		/// </summary>
		public MetadataRelationship this[int index]
		{
			get { return (MetadataRelationship)((IList)this)[index]; }
		}

		#endregion
	}
}
