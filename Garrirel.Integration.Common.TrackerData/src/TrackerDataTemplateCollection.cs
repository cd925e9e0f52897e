/*
 * Holds templates in a private ArrayList guarded by one static lock that all instances share.
 * Lookups scan only the top-level list, in order: by ID they return the first match or null, and
 * by type they return a new collection of every match. No method checks for duplicate IDs, and the
 * IList members accept objects of any type.
 */
using System;
using System.Collections;
using Garrirel.Integration.Common.TrackerData.Interfaces;
using System.Xml.Serialization;

namespace Garrirel.Integration.Common.TrackerData
{
	[Serializable]
	[XmlInclude(typeof(TrackerDataTemplate))]
	public sealed class TrackerDataTemplateCollection : ITrackerDataTemplateCollection
	{
		/// <summary>
		/// Static, so GetTemplatesByType takes it again when filling the new collection, which a
		/// Monitor lock allows on the same thread.
		/// </summary>
		private static readonly object PADLOCK = new object();	// Used for thread synchronisation

		#region Private Variables

		private ArrayList _list;
		
		#endregion

		public TrackerDataTemplateCollection() 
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
		/// Returns the ArrayList's own sync object, not PADLOCK.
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
		/// A null ID returns null without scanning; otherwise returns the first template in list
		/// order with an equal ID, or null.
		/// </summary>
		public ITrackerDataTemplate GetTemplateByID(string templateID)
		{
			// Check potential error condition
			if (templateID == null) return null;

			lock(PADLOCK)
			{
				foreach(ITrackerDataTemplate template in _list)
				{
					if (template.TemplateID == templateID) return template;
				}
			}

			return null;
		}
		
		/// <summary>
		/// Never returns null: with no match the result is empty. Adding to or removing from the
		/// result leaves this collection unchanged.
		/// </summary>
		public ITrackerDataTemplateCollection GetTemplatesByType(TrackerType type)
		{
			lock(PADLOCK)
			{
				ITrackerDataTemplateCollection list = new TrackerDataTemplateCollection();
				foreach(ITrackerDataTemplate template in _list)
				{
					if (template.Type == type) list.Add(template);
				}
				return list;
			}
		}

		/// <summary>
		/// Unlike the task collection's Add, this makes no duplicate check, so two templates with
		/// the same ID can both be added and GetTemplateByID then finds the first.
		/// </summary>
		public int Add(ITrackerDataTemplate item) 
		{
			lock(PADLOCK)
			{
				return _list.Add(item);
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

		public void Insert(int index, ITrackerDataTemplate item) 
		{
			lock(PADLOCK)
			{
				// Index Count appends to the end; indexes outside 0..Count are ignored.
				if (index >= 0 && index <= _list.Count) _list.Insert(index, item);
			}
		}
		
		/// <summary>
		/// Removes only the first equal element; a missing item does nothing.
		/// </summary>
		public void Remove(ITrackerDataTemplate item) 
		{
			lock(PADLOCK)
			{
				if (_list.Contains(item)) _list.Remove(item);
			}
		}
		
		public bool Contains(ITrackerDataTemplate item) 
		{
			lock(PADLOCK)
			{
				return _list.Contains(item);
			}
		}
		
		public int IndexOf(ITrackerDataTemplate item) 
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
		/// Unlike the typed overload, this passes the index straight through, so out-of-range
		/// values throw.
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
		/// Accepts any object; a non-template element later makes the foreach loops in the lookups
		/// throw InvalidCastException.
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
		ITrackerDataTemplate ITrackerDataTemplateCollection.this[int index] 
		{
			// Returns null for elements that are not templates; an out-of-range index throws.
			get
			{
				lock(PADLOCK)
				{
					return (_list[index] is ITrackerDataTemplate) ? (ITrackerDataTemplate)_list[index] : null;
				}
			}
		}

		public TrackerDataTemplate this[int index] 
		{
			get
			{
				lock(PADLOCK)
				{
					return (_list[index] is TrackerDataTemplate) ? (TrackerDataTemplate)_list[index] : null;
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
			// Replaces the element with no type check.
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
