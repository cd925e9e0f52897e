using System.Collections;
using System.Xml.Serialization;
using Garrirel.Integration.Common.AccountingData.Interfaces;

namespace Garrirel.Integration.Common.AccountingData
{
	/// <summary>
	/// A collection of accounting data periods
	/// </summary>
	[System.Serializable, XmlInclude(typeof(AccountsDataPeriod))]
	public sealed class AccountsDataPeriodCollection : IAccountsDataPeriodCollection, IList 
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public AccountsDataPeriodCollection()
		{
			// Untyped storage, so any object can be added through the IList members even though
			// the typed members expect periods.
			_list = new ArrayList();
		}
		#endregion

		#region Public methods on IList
		/// <summary>
		/// Identifies a specific accounting period based on its start date, this is handy if you need to know the period relating to the start of financial year, for example
		/// </summary>
		/// <param name="startDate">The date of when the accounting period should start</param>
		/// <returns>An accounting period starting on the specified date</returns>
		public IAccountsDataPeriod GetPeriodStarting(System.DateTime startDate)
		{
			// Walks the list without PADLOCK, so concurrent changes can throw during the loop. The
			// first matching period wins.
			foreach(IAccountsDataPeriod period in _list) 
			{
				// DateTime equality compares ticks, so a period whose start carries a time part
				// does not match a date at midnight. Kind is ignored.
				if(period.StartDate == startDate) return period;
			}
			return null;
		}
		/// <summary>
		/// Identifies a specific accounting period based on its end date, this is handy if you need to know the period relating to the end of financial year, for example
		/// </summary>
		/// <param name="endDate">The date of when the accounting period should end</param>
		/// <returns>An accounting period ending on the specified date</returns>
		public IAccountsDataPeriod GetPeriodEnding(System.DateTime endDate)
		{
			foreach(IAccountsDataPeriod period in _list) 
			{
				// The same exact tick comparison as the start lookup. Default periods end at
				// DateTime.MaxValue.
				if(period.EndDate == endDate) return period;
			}
			return null;
		}
		/// <summary>
		/// Identifies a specific accounting period based on its start and end dates
		/// </summary>
		/// <param name="startDate">The date of when the accounting period should start</param>
		/// <param name="endDate">The date of when the accounting period should end</param>
		/// <returns>An accounting period starting and ending on the specified dates</returns>
		public IAccountsDataPeriod GetPeriod(System.DateTime startDate, System.DateTime endDate)
		{
			foreach(IAccountsDataPeriod period in _list) 
			{
				// Both dates must match exactly. If duplicates exist, the earliest in list order
				// is returned.
				if(period.StartDate == startDate && period.EndDate == endDate) return period;
			}
			return null;
		}
        /// <summary>
        /// Returns the number of periods contained within the collection
        /// </summary>
        public int Count
        {
            get
            {
                lock(PADLOCK) { return _list.Count; }
            }
        }
		/// <summary>
		/// Inserts the accounting period at the specified index in the collection
		/// </summary>
		/// <param name="index">The index to insert the period</param>
		/// <param name="item">The acocunting period to insert</param>
		public void Insert(int index, IAccountsDataPeriod item) 
		{
            lock(PADLOCK) {
			    // An index from 0 to Count is accepted. Anything else is ignored silently.
			    if(index >= 0 && index <= _list.Count) 
			    {
				    _list.Insert(index, item);
			    }
            }
		}

		/// <summary>
		/// Returns an ennumerator for enumerating the contained elements
		/// </summary>
		/// <returns>An enumerator for this collection</returns>
		public IEnumerator GetEnumerator() 
		{
            lock(PADLOCK) {
			    // The enumerator escapes the lock, so iterating it is not protected against
			    // writers.
			    return _list.GetEnumerator();
            }
		}
		/// <summary>
		/// Adds the specified account period to this collection, returning the index of the inserted period
		/// </summary>
		/// <param name="item">The accounting period</param>
		/// <returns>The index of the added group</returns>
		public int Add(IAccountsDataPeriod item) 
		{
            lock(PADLOCK) {
			    return _list.Add(item);
            }
		}
		/// <summary>
		/// Removes the accounting period at the specified location
		/// </summary>
		/// <param name="index">The location of the period to remove</param>
		public void RemoveAt(int index) 
		{
            lock(PADLOCK) {
			    // Out of range indexes are no-ops here but throw through IList.this.
			    if(index >= 0 && index < _list.Count) 
			    {
				    _list.RemoveAt(index);
			    }
            }
		}
		/// <summary>
		/// Removes the specified period from the collection
		/// </summary>
		/// <param name="item">The accounting period to remove</param>
		public void Remove(IAccountsDataPeriod item) 
		{
            lock (PADLOCK)
            {
                // just try to remove it if it exists
                _list.Remove(item);
            }
		}
		/// <summary>
		/// Determines if the specified period is in this collection of periods
		/// </summary>
		/// <param name="item">The accounting period to search for</param>
		/// <returns>True if the period is found</returns>
		public bool Contains(IAccountsDataPeriod item) 
		{
            lock(PADLOCK) {
			    return _list.Contains(item);
            }
		}
		/// <summary>
		/// Returns the index of the specified period in this collection  
		/// </summary>
		/// <param name="item">The accounting period to search for</param>
		/// <returns>The index of the period in this collection</returns>
		public int IndexOf(IAccountsDataPeriod item) 
		{
            lock(PADLOCK) {
			    return _list.IndexOf(item);
            }
		}
		/// <summary>
		/// Clears this collection of periods
		/// </summary>
		public void Clear() 
		{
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
                // The condition tests the target array's bounds; a collection that does not fit
                // from there throws.
                if (index >= 0 && index < array.Length)
                {
                    _list.CopyTo(array, index);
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
                lock(PADLOCK) { return _list.SyncRoot; }
            }
        }
        /// <summary>
        /// Returns whether or not this collection of periods is read-only
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                lock(PADLOCK) { return _list.IsReadOnly; }
            }
        }
        /// <summary>
        /// Returns whether or not this collection of periods is fixed size
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                lock(PADLOCK) { return _list.IsFixedSize; }
            }
        }
        /// <summary>
        /// Returns whether or not this collection of periods is synchronized
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                lock(PADLOCK) { return _list.IsSynchronized; }
            }
        }
        #endregion

        #region Public methods on IList
		/// <summary>
		/// Inserts a generic object value at the specified index.
		/// </summary>
		/// <param name="index">The location at which to insert the value</param>
		/// <param name="value">The accounting period to insert</param>
		public void Insert(int index, object value) {
            lock(PADLOCK) {
			    // Not range checked and not type checked, unlike the typed Insert.
			    _list.Insert(index, value);
            }
		}
		/// <summary>
		/// Removes a generic object from the list. If the value is not in the collection nothing will happen.
		/// </summary>
		/// <param name="value">The accounting period to remove</param>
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
		/// <param name="value">The accounting period to search for</param>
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
		/// <param name="value">The accounting period to search for</param>
		/// <returns>The index of the specified accounting period in the collection, otherwise -1</returns>
		public int IndexOf(object value) 
		{
            lock(PADLOCK) {
			    return _list.IndexOf(value);
            }
		}
        int IList.Add(object value) {
            lock(PADLOCK) {
			    return _list.Add(value);
            }
		}
		#endregion

		#region Public properties
        /// <summary>
        /// Returns the accounting period account at the specified index in the collection
        /// </summary>
        [XmlIgnore]
        IAccountsDataPeriod IAccountsDataPeriodCollection.this[int index] {
			get {
                lock(PADLOCK) {
				    // A null slot and a slot holding some other type both come back as null. An
				    // out of range index throws.
				    if(_list[index] != null && _list[index] is IAccountsDataPeriod) 
				    {
					    return (IAccountsDataPeriod)_list[index];
                    }
				    return null;
                }
			}
        }
        /// <summary>
        /// Returns the accounting period at the specified index in the collection
        /// </summary>
		public AccountsDataPeriod this[int index] {
			get {
                lock(PADLOCK) {
				    // An object that implements only IAccountsDataPeriod comes back null from this
				    // indexer.
				    if(_list[index] != null && _list[index] is AccountsDataPeriod) 
				    {
					    return (AccountsDataPeriod)_list[index];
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
        #endregion

		#region Private fields
        /// <summary>
        /// Shared by all instances through static, so it guards every period collection in the
        /// process together.
        /// </summary>
        private static readonly object PADLOCK = new object();
		private ArrayList _list;
		#endregion
	}
}
