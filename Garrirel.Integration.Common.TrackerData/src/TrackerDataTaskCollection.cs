/*
 * Keeps tasks in a private ArrayList and wraps every member in one static lock that all instances
 * share. Searches into sub-task collections therefore take the same lock again on the same thread,
 * which a Monitor lock allows. Lookups scan in list order and return the first match or null. Add
 * refuses a code that already exists anywhere in the tree, while Insert and the IList members
 * store items without that check.
 */
using System;
using System.Collections;
using Garrirel.Integration.Common.TrackerData.Interfaces;
using System.Xml.Serialization;

namespace Garrirel.Integration.Common.TrackerData
{
	[Serializable]
	[XmlInclude(typeof(TrackerDataTask))]
	public sealed class TrackerDataTaskCollection : ITrackerDataTaskCollection
	{
		/// <summary>
		/// Static, so one lock covers every instance, including each task's sub-task collection.
		/// </summary>
		private static readonly object PADLOCK = new object();	// Used for thread synchronisation

		#region Private Variables

		private ArrayList _list;
		
		#endregion

		public TrackerDataTaskCollection() 
		{
			_list = new ArrayList();
		}

		#region Public Properties

		/// <summary>
		/// _list is only ever a new ArrayList, so this property and the next two report false.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				lock(PADLOCK)
				{
					return _list.IsReadOnly;
				}
			}
		}

		public bool IsFixedSize
		{
			get
			{
				lock(PADLOCK)
				{
					return _list.IsFixedSize;
				}
			}
		}

		public bool IsSynchronized
		{
			get
			{
				lock(PADLOCK)
				{
					return _list.IsSynchronized;
				}
			}
		}

		public int Count
		{
			get
			{
				lock(PADLOCK)
				{
					return _list.Count;
				}
			}
		}

		/// <summary>
		/// Returns the ArrayList's own sync object, not PADLOCK, so locking on it does not exclude
		/// this class's members.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				lock(PADLOCK)
				{
					return _list.SyncRoot;
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a TrackerDataTask in this collection by its ID.
		/// </summary>
		public ITrackerDataTask GetTaskByID(string taskID)
		{
			// Check potential error condition
			if (taskID == null) return null;

			lock(PADLOCK)
			{
				foreach(ITrackerDataTask tracker in _list)
				{
					if (tracker.TaskID == taskID) return tracker;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns a TrackerDataTask in this or sub collections by its ID.
		/// </summary>
		public ITrackerDataTask GetTaskByID(string taskID, bool recurse)
		{
			// Check potential error condition
			if (taskID == null) return null;

			lock(PADLOCK)
			{
				// Depth first: each task is compared before its sub-tasks are searched, so with
				// tasks A (sub-task B) then C, the order is A, B, C.
				foreach(ITrackerDataTask tracker in _list)
				{
					if (tracker.TaskID == taskID) return tracker;

					if (recurse)
					{
						ITrackerDataTask sub = tracker.Tasks.GetTaskByID(taskID, recurse);
						if (sub != null) return sub;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns a TrackerDataTask in this collection by its Code.
		/// </summary>
		public ITrackerDataTask GetTaskByCode(string code)
		{
			// Check potential error condition
			if (code == null) return null;

			lock(PADLOCK)
			{
				foreach(ITrackerDataTask tracker in _list)
				{
					if (tracker.Code == code) return tracker;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns a TrackerDataTask in this or sub collections by its Code.
		/// </summary>
		public ITrackerDataTask GetTaskByCode(string code, bool recurse)
		{
			// Check potential error condition
			if (code == null) return null;

			lock(PADLOCK)
			{
				foreach(ITrackerDataTask tracker in _list)
				{
					if (tracker.Code == code) return tracker;

					if (recurse)
					{
						ITrackerDataTask sub = tracker.Tasks.GetTaskByCode(code, recurse);
						if (sub != null) return sub;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns -1 when the same code already exists here or in any sub-task list. For example,
		/// if task X has a sub-task coded Y, adding another task coded Y returns -1. A null code
		/// skips the check, so the item is always added, and a null item throws on item.Code.
		/// </summary>
		public int Add(ITrackerDataTask item) 
		{
			lock(PADLOCK)
			{
				return (GetTaskByCode(item.Code, true) == null) ? _list.Add(item) : -1;
			}
		}

		/// <summary>
		/// Out-of-range indexes are ignored rather than throwing.
		/// </summary>
		public void RemoveAt(int index) 
		{
			lock(PADLOCK)
			{
				if (index >= 0 && index < _list.Count) _list.RemoveAt(index);
			}
		}

		/// <summary>
		/// Index Count appends; indexes outside 0..Count are ignored.
		/// </summary>
		public void Insert(int index, ITrackerDataTask item) 
		{
			lock(PADLOCK)
			{
				// Unlike Add, this skips the duplicate-code check.
				if (index >= 0 && index <= _list.Count) _list.Insert(index, item);
			}
		}
		
		/// <summary>
		/// Removes only the first equal element; a missing item does nothing.
		/// </summary>
		public void Remove(ITrackerDataTask item) 
		{
			lock(PADLOCK)
			{
				if (_list.Contains(item)) _list.Remove(item);
			}
		}
		
		public bool Contains(ITrackerDataTask item) 
		{
			lock(PADLOCK)
			{
				return _list.Contains(item);
			}
		}
		
		public int IndexOf(ITrackerDataTask item) 
		{
			lock(PADLOCK)
			{
				return _list.IndexOf(item);
			}
		}
		
		public void Clear() 
		{
			lock(PADLOCK)
			{
				_list.Clear();
			}
		}
		
		public void CopyTo(Array array, int index) 
		{
			lock(PADLOCK)
			{
				// The check is against the target array; a collection that does not fit from
				// the index throws.
				if (index >= 0 && index < array.Length) _list.CopyTo(array, index);
			}
		}

		public IEnumerator GetEnumerator() 
		{
			lock(PADLOCK)
			{
				return _list.GetEnumerator();
			}
		}
        
		/// <summary>
		/// The index goes to the ArrayList unchecked, so out-of-range values throw, and the value
		/// gets neither a type check nor a code check.
		/// </summary>
		public void Insert(int index, object value) 
		{
			lock(PADLOCK)
			{
				_list.Insert(index, value);
			}
		}
        
		public void Remove(object value) 
		{
			lock(PADLOCK)
			{
				if (_list.Contains(value)) _list.Remove(value);
			}
		}
        
		public bool Contains(object value) 
		{
			lock(PADLOCK)
			{
				return _list.Contains(value);
			}
		}
        
		public int IndexOf(object value) 
		{
			lock(PADLOCK)
			{
				return _list.IndexOf(value);
			}
		}
        
		/// <summary>
		/// Stores any object and skips the duplicate-code check that Add(ITrackerDataTask) makes.
		/// </summary>
		int IList.Add(object value) 
		{
			lock(PADLOCK)
			{
				return _list.Add(value);
			}
		}

		#endregion

		#region Public Indexers

		[XmlIgnore]
		ITrackerDataTask ITrackerDataTaskCollection.this[int index] 
		{
			get
			{
				lock(PADLOCK)
				{
					// Elements that are not ITrackerDataTask give null; an out-of-range index
					// throws from the ArrayList.
					return (_list[index] is ITrackerDataTask) ? (ITrackerDataTask)_list[index] : null;
				}
			}
		}

		/// <summary>
		/// Returns an item by its index.
		/// </summary>
		public TrackerDataTask this[int index] 
		{
			get
			{
				lock(PADLOCK)
				{
					// Non-ITrackerDataTask elements give null; the rest are cast to the concrete
					// TrackerDataTask class.
					return (_list[index] is ITrackerDataTask) ? (TrackerDataTask)_list[index] : null;
				}
			}
		}

		object IList.this[int index] 
		{
			get
			{
				lock(PADLOCK)
				{
					return _list[index];
				}
			}
			// Replaces the element with no type check and no duplicate-code check.
			set
			{
				lock(PADLOCK)
				{
					_list[index] = value;
				}
			}
		}

		#endregion
    }
}
