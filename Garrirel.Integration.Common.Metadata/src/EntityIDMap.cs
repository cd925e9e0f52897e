using System;
using System.Collections;

namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// Collection of EntityIDMapItem objects.
	/// </summary>
    [Serializable]
	[System.Xml.Serialization.XmlInclude(typeof(EntityIDMapItem))]
    public class EntityIDMap : CollectionBase
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EntityIDMap()
        {
        }
            
        #endregion

        #region Public Methods

        /// <summary>
        /// Add entity ID map item.
        /// </summary>
        /// <param name="entityIDMapItem"></param>
        /// <returns></returns>
        public virtual int Add(EntityIDMapItem entityIDMapItem)
        {
                // No duplicate or null check; the same item can be added more than once.
                return (InnerList.Add(entityIDMapItem));
        }
        
		/// <summary>
		/// Remove entity ID map item.
		/// </summary>
		/// <param name="entityIDMapItem"></param>
        public virtual void Remove(EntityIDMapItem entityIDMapItem)
        {
            // Contains uses Equals, while IndexOf relies on InnerList's own match. Only the first
            // equal entry is removed.
            if (Contains(entityIDMapItem) == true)
            {
	            RemoveAt(IndexOf(entityIDMapItem));
            }
        }

        /// <summary>
        /// Method that indicates whether or not a specified EntityIDMapItem
        /// is contained in this collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Boolean indicating whether or not this collection
        /// contains a specified EntityIDMapItem.</returns>
        public virtual bool Contains(EntityIDMapItem value)
        {
            foreach (IEntityIDMapItem member in InnerList)
            {
                if (member.Equals(value))
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Method that retrieves the numeric index (position) of a specified
        /// EntityIDMapItem in this collection.
        /// </summary>
        /// <param name="entityIDMapItem"></param>
        /// <returns>An integer that represents the index (position) within the
        /// collection where the specified EntityIDMapItem is located.
        /// </returns>
        public virtual int IndexOf(EntityIDMapItem entityIDMapItem)
        {
            return InnerList.IndexOf(entityIDMapItem);
        }

        /// <summary>
        /// Indexer to retrieve an EntityIDMapItem from this collection by its
        /// numeric index (position).  Also is able to set the value of an
        /// EntityIDMapItem in the collection.
        /// </summary>
        public virtual EntityIDMapItem this[int index]
        {
            // Returns null, not an exception, when the slot holds something other than
            // EntityIDMapItem.
            get { return InnerList[index] as EntityIDMapItem; }
            set { InnerList[index] = value; }
        }
 
        #endregion
    }
}
