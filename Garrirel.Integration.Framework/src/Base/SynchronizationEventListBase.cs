using System;
using System.Collections;
using Garrirel.Integration.Framework;

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Specifies a list of <see cref="SynchronizationEventBase"/> classes.
	/// </summary>
	[Serializable()]
	public abstract class SynchronizationEventListBase : CollectionBase, ICloneable
	{

		#region Creation methods

		/// <summary>
		/// Implemented by child classes to provide a case-sensitive list of <see cref="SynchronizationEventBase"/> types.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="behaviour"></param>
		/// <returns></returns>
		protected abstract SynchronizationEventBase Create(SynchronizationType type, SynchronizationBehaviour behaviour);

		/// <summary>
		/// Adds the specified <see cref="SynchronizationEventBase"/> class to the list.
		/// </summary>
		/// <param name="synchronizationEvent">The event to be added to the list.</param>
		/// <returns>The index of the new entry within the list</returns>
		public int Add(SynchronizationEventBase synchronizationEvent)
		{
			// Keeps one event per SynchronizationType. An event whose Type is already present
			// leaves the list unchanged, unlike ProviderListBase.Add, which replaces.
			if (Contains(synchronizationEvent))
				return IndexOf(synchronizationEvent.Type);
			else
				return InnerList.Add(synchronizationEvent);
		}

		/// <summary>
		/// Removes the specified <see cref="SynchronizationEventBase"/> from the list.
		/// </summary>
		/// <param name="synchronizationEvent">The <see cref="SynchronizationEventBase"/> to be removed</param>
		public void Remove(SynchronizationEventBase synchronizationEvent)
		{
			if (Contains(synchronizationEvent)) RemoveAt(IndexOf(synchronizationEvent.Type));
		}

		/// <summary>
		/// Inserts the specified <see cref="SynchronizationEventBase"/> into the list at the specified index.
		/// </summary>
		/// <param name="index">Index to place the item at.</param>
		/// <param name="value">The <see cref="SynchronizationEventBase"/> to be inserted</param>
		public void Insert(int index, SynchronizationEventBase value)
		{
			InnerList.Insert(index, value);
		}

		/// <summary>
		/// Determines whether the specified <see cref="SynchronizationEventBase"/> is contained within the list.
		/// </summary>
		/// <param name="value">The <see cref="SynchronizationEventBase"/> to search for</param>
		/// <returns>True if the <see cref="SynchronizationEventBase"/> is in the list</returns>
		public bool Contains(SynchronizationEventBase value)
		{
			// Membership is by Type only, and value must be non-null.
			foreach (SynchronizationEventBase externalCommEndpoint in InnerList)
				if (externalCommEndpoint.Type == value.Type)
					return true;
			return false;
		}

		/// <summary>
		/// Determines whether the specified <see cref="SynchronizationEventBase"/> is contained within the list.
		/// </summary>
		/// <param name="type">The <see cref="SynchronizationType"/> to search for</param>
		/// <returns>True if the <see cref="SynchronizationEventBase"/> is in the list</returns>
		public bool Contains(SynchronizationType type)
		{
			foreach (SynchronizationEventBase externalCommEndpoint in InnerList)
				if (externalCommEndpoint.Type == type)
					return true;
			return false;
		}

		/// <summary>
		/// Gets the index of the specified <see cref="SynchronizationEventBase"/> within the list.
		/// </summary>
		/// <param name="synchronizationEvent">The <see cref="SynchronizationEventBase"/> to get the index for.</param>
		/// <returns>The index within the list</returns>
		public int IndexOf(SynchronizationEventBase synchronizationEvent)
		{
			return InnerList.IndexOf(synchronizationEvent);
		}

		/// <summary>
		/// Gets the index of the specified <see cref="SynchronizationEventBase"/> <see cref="SynchronizationType"/> within the
		/// list.
		/// </summary>
		/// <param name="type">The <see cref="SynchronizationType"/> to get the index for.</param>
		/// <returns>The index within the list or -1 if not specified.</returns>
		public int IndexOf(SynchronizationType type)
		{
			foreach (SynchronizationEventBase externalCommEndpoint in InnerList)
				if (externalCommEndpoint.Type == type)
					return IndexOf(externalCommEndpoint);
			return -1;
		}

		public void CopyTo(Array array, int index)
		{
			InnerList.CopyTo(array, index);
		}

		#endregion

		public void Merge(SynchronizationEventListBase synchronizationEventList)
		{
			// Merge goes through Add, so for a Type already present the current entry wins and the
			// clone is dropped.
			foreach (SynchronizationEventBase eventEntry in synchronizationEventList)
				Add(eventEntry.Clone() as SynchronizationEventBase);
		}

		/// <summary>
		/// Gets the <see cref="SynchronizationEventBase"/> at the corresponding index within the list.
		/// </summary>
		public SynchronizationEventBase this[int index]
		{
			get { return (SynchronizationEventBase)InnerList[index]; }
			// The setter performs no Type check, so it can leave two events with the same Type.
			set { InnerList[index] = value; }
		}

		/// <summary>
		/// Gets the <see cref="SynchronizationEventBase"/> with the corresponding <see cref="SynchronizationType"/>, or inserts the new value.
		/// </summary>
		/// <value></value>
		public SynchronizationEventBase this[SynchronizationType type]
		{
			get 
			{ 
				// Returns null when no event has this Type.
				if(Contains(type))
					return (SynchronizationEventBase)InnerList[IndexOf(type)]; 
				else
					return null;
			}
			set 
			{ 
				// Upsert: replaces the entry for this type or appends. The value's own Type is not
				// checked against the key.
				if (Contains(type))
					InnerList[IndexOf(type)] = value; 
				else
					InnerList.Add(value);
			}
		}

		/// <summary>
		/// Clones this sub-class of this object.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Needs a public parameterless constructor on the concrete type. The copy holds
			// clones, one per Type.
			SynchronizationEventListBase cloned = System.Activator.CreateInstance(this.GetType()) as SynchronizationEventListBase;
			cloned.Merge(this);
			return cloned;
		}
    }
}
