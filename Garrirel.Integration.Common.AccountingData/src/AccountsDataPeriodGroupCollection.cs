using System.Collections;
using System.Xml.Serialization;
using Garrirel.Integration.Common.AccountingData.Interfaces;

namespace Garrirel.Integration.Common.AccountingData
{
	/// <summary>
	/// A collection of accounting data period groups
	/// </summary>
	[System.Serializable, XmlInclude(typeof(AccountsDataPeriodGroup))]
	public sealed class AccountsDataPeriodGroupCollection : IAccountsDataPeriodGroupCollection, IList 
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public AccountsDataPeriodGroupCollection()
		{
			// ArrayList gives no type check, so the typed overloads and the IList overloads both
			// store into the same untyped list.
			_list = new ArrayList();
		}
		#endregion



		#region Public methods on IList
		/// <summary>
		/// Retrieve the accounting period group whose name matches to specified name
		/// </summary>
		/// <param name="groupName">The name of the accounting period group</param>
		/// <returns>The accounting group matching the specified group name</returns>
		public IAccountsDataPeriodGroup GetByName(string groupName) 
		{
			// Not taken under the lock, so a concurrent Add or Remove can make this enumeration
			// throw. The first match in list order wins when names repeat.
			foreach(IAccountsDataPeriodGroup group in _list)
			{
				// String equality is ordinal and case sensitive, and a null groupName matches only
				// a group with a null Name.
				if(group.Name == groupName) return group;
			}
			return null;
		}
		/// <summary>
		/// Retrieve the accounting period group whose name matches to specified group value
		/// </summary>
		/// <param name="groupName">The group value of the accounting period group</param>
		/// <returns>The accounting group matching the specified group value name</returns>
		public IAccountsDataPeriodGroup GetByName(Group groupName)
		{
			foreach(IAccountsDataPeriodGroup group in _list)
			{
				// Matches on the enum member name, so a group built with the same Group value is
				// found, but a group named by the number, such as "3", is not.
				if(group.Name == groupName.ToString()) return group;
			}
			return null;
		}


        /// <summary>
        /// Returns the number of period groups contained within this collection
        /// </summary>
        public int Count
        {
            get
            {
                lock(PADLOCK) { return _list.Count; }
            }
        }
		/// <summary>
		/// Adds the specified account group to this collection, returning the index of the inserted group
		/// </summary>
		/// <param name="item">The accounting period group</param>
		/// <returns>The index of the added virtual subgroup</returns>
		public int Add(IAccountsDataPeriodGroup item) 
		{
            lock(PADLOCK) {
			    return _list.Add(item);
            }
		}
		/// <summary>
		/// Removes the accounting period group at the specified location
		/// </summary>
		/// <param name="index">The location of the group to remove</param>
		public void RemoveAt(int index) 
		{
            lock(PADLOCK) {
			    // An out of range index is ignored silently rather than throwing, unlike the
			    // list's own RemoveAt.
			    if(index >= 0 && index < _list.Count) 
			    {
				    _list.RemoveAt(index);
			    }
            }
		}
		/// <summary>
		/// Inserts the accounting period group at the specified location
		/// </summary>
		/// <param name="index">The location at which to insert the group</param>
		/// <param name="item">The accounting group to insert</param>
		public void Insert(int index, IAccountsDataPeriodGroup item) 
		{
            lock(PADLOCK) {
			    // Index may equal Count to append. Any other out of range index is dropped without
			    // error.
			    if(index >= 0 && index <= _list.Count) 
			    {
				    _list.Insert(index, item);
			    }
            }
		}
		/// <summary>
		/// Removes the specified group from the collection
		/// </summary>
		/// <param name="item">The accounting group to remove</param>
		public void Remove(IAccountsDataPeriodGroup item) 
		{
            lock (PADLOCK)
            {
                // just try to remove it if it exists
                _list.Remove(item);
            }
		}
		/// <summary>
		/// Determines if the specified group is in this collection of groups
		/// </summary>
		/// <param name="item">The group to search for</param>
		/// <returns>True if the group is found</returns>
		public bool Contains(IAccountsDataPeriodGroup item) 
		{
            lock(PADLOCK) {
			    return _list.Contains(item);
            }
		}
		/// <summary>
		/// Returns the index of the specified group in this collection
		/// </summary>
		/// <param name="item">The group to search for</param>
		/// <returns>The index of the group in this collection</returns>
		public int IndexOf(IAccountsDataPeriodGroup item) 
		{
            lock(PADLOCK) {
			    return _list.IndexOf(item);
            }
		}
		/// <summary>
		/// Clears this collection of groups
		/// </summary>
		public void Clear() {
            lock(PADLOCK) {
			    _list.Clear();
            }
		}
		/// <summary>
		/// Copies the items in the collection to an array, starting at a particular index
		/// </summary>
		/// <param name="array">The array to copy the values into</param>
		/// <param name="index">The index to start copying at</param>
		public void CopyTo(System.Array array, int index) 
		{
            lock (PADLOCK)
            {
                // The check is against the target array; a collection that does not fit from
                // the index throws.
                if (index >= 0 && index < array.Length)
                {
                    _list.CopyTo(array, index);
                }
            }
		}
        /// <summary>
        /// Returns whether or not this collection of groups is read-only
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                lock(PADLOCK) { return _list.IsReadOnly; }
            }
        }
        /// <summary>
        /// Returns whether or not this collection of groups is fixed size
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                lock(PADLOCK) { return _list.IsFixedSize; }
            }
        }
        /// <summary>
        /// Returns whether or not this collection of groups is synchronized
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                lock(PADLOCK) { return _list.IsSynchronized; }
            }
        }
        /// <summary>
        /// Returns an enumerator for this collection
        /// </summary>
        /// <returns>An enumerator object</returns>
		public IEnumerator GetEnumerator() {
            lock(PADLOCK) {
			    // The enumerator is returned after the lock is released, so enumeration is
			    // unprotected and any later change to the list invalidates it.
			    return _list.GetEnumerator();
            }
		}
        #endregion




        #region Public methods on IList
		/// <summary>
		/// Inserts a generic object value at the specified index.
		/// </summary>
		/// <param name="index">The location at which to insert the value</param>
		/// <param name="value">The accounting period group to insert</param>
		public void Insert(int index, object value) {
            lock(PADLOCK) {
			    // Unlike the typed Insert, this passes the index straight through, so an out of
			    // range index throws, and any object type can be stored.
			    _list.Insert(index, value);
            }
		}
		/// <summary>
		/// Removes a generic object from the list. If the value is not in the collection nothing will happen.
		/// </summary>
		/// <param name="value">The accounting period group to remove</param>
		public void Remove(object value) {
            lock (PADLOCK)
            {
                // just try to remove it if it exists
                _list.Remove(value);
            }
		}
		/// <summary>
		/// Determines if a generic object is in the collection.
		/// </summary>
		/// <param name="value">The accounting group to search for</param>
		/// <returns>True if the specified generic object is found in the collection, otherwise false</returns>
		public bool Contains(object value) 
		{
            lock(PADLOCK) {
			    return _list.Contains(value);
            }
		}
		/// <summary>
		/// Returns the index of the specified generic object in this collection.
		/// </summary>
		/// <param name="value">The accounting group to search for</param>
		/// <returns>The index of the specified accounting group in the collection, otherwise -1</returns>
		public int IndexOf(object value) 
		{
            lock(PADLOCK) {
			    return _list.IndexOf(value);
            }
		}
		/// <summary>
		/// Explicit, so callers holding the concrete type reach the typed Add. This one accepts any
		/// object.
		/// </summary>
		int IList.Add(object value) {
            lock(PADLOCK) {
			    return _list.Add(value);
            }
		}
		#endregion



		#region Public properties
        /// <summary>
        /// Returns the accounting period group at the specified index in the collection
        /// </summary>
        [XmlIgnore]
        IAccountsDataPeriodGroup IAccountsDataPeriodGroupCollection.this[int index] {
			get {
                lock(PADLOCK) {
				    // Returns null both for a null slot and for a stored object of another type.
				    // An out of range index still throws.
				    if(_list[index] != null && _list[index] is IAccountsDataPeriodGroup) 
				    {
					    return (IAccountsDataPeriodGroup)_list[index];
                    }
				    return null;
                }
			}
        }
        /// <summary>
        /// Returns the accounting period group at the specified index in the collection
        /// </summary>
		[XmlIgnore]
		public AccountsDataPeriodGroup this[int index] {
			get {
                lock(PADLOCK) {
				    // Needs the concrete class, so an item that only implements the interface
				    // reads as null here though the interface indexer returns it.
				    if(_list[index] != null && _list[index] is AccountsDataPeriodGroup) 
				    {
					    return (AccountsDataPeriodGroup)_list[index];
                    }
				    return null;
                }
			}
		}
		object IList.this[int index] {
			get {
                lock(PADLOCK) {
				    return _list[index];
                }
			}
			set {
                lock(PADLOCK) {
				    _list[index] = value;
                }
			}
        }
        /// <summary>
        /// Returns a synchronised object for this collection
        /// </summary>
        public object SyncRoot
        {
            get
            {
                // This is the inner list's root, not PADLOCK, so locking on it does not exclude
                // the methods of this class.
                lock(PADLOCK) { return _list.SyncRoot; }
            }
        }
        #endregion



		#region Private fields
		/// <summary>
		/// Static, so every instance of this collection in the process shares one lock. Work on one
		/// collection blocks the others.
		/// </summary>
		private static readonly object PADLOCK = new object();
		private ArrayList _list;
		#endregion
	}
}
