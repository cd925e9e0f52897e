using System;
using System.Collections;
using Garrirel.Integration.Framework;

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Defines the basis list of ProviderServer's for a provider
	/// </summary>
	[Serializable()]
	public abstract class ProviderServiceListBase : CollectionBase, ICloneable
	{

		#region Creation methods

		/// <summary>
		/// Creates a new untyped instance of a <see cref="ProviderServiceBase"/> AFL entry.
		/// </summary>
		/// <param name="targetApplicationDomain">The target application domain name this service is for.</param>
		/// <param name="instanceIdentifier">The instance identifier this applies to. Always application-bound.</param>
		/// <param name="instanceName">The application this provider works with.</param>
		/// <param name="service">The service this instance works with.</param>
		/// <param name="transport">The transport this instance is communicating with.</param>
		/// <param name="location">The location of this provider. Differs per transport.</param>
		/// <returns>A new instance.</returns>
		protected abstract ProviderServiceBase Create(string targetApplicationDomain, string instanceIdentifier, string instanceName, IntegrationService service, Transport transport, string location);

		/// <summary>
		/// Untyped list of <see cref="ProviderServiceBase"/> instances contained in this object. This allows the child
		/// provider services to relate their own entries with stronger type-checking of the ProvderServices entries.
		/// </summary>
		public virtual int Add(ProviderServiceBase providerService)
		{
			// No duplicate check is made. Merge and Clone skip duplicates by calling Contains
			// first.
			return InnerList.Add(providerService);
		}

		/// <summary>
		/// Removes the specified entry from this collection.
		/// </summary>
		/// <param name="providerService">The instance to remove.</param>
		public virtual void Remove(ProviderServiceBase providerService)
		{
			// Only the first entry equal to the argument is removed.
			if (Contains(providerService))
				for (int i = 0; i < InnerList.Count; i++)
					if (((ProviderServiceBase)InnerList[i]).Equals(providerService))
					{
						RemoveAt(i);
						return;
					}
		}

		/// <summary>
		/// Inserts the specified entry directly into the collection and ignores any duplicates, overwrites etc.. Use only if you are expected to
		/// manage your own collection.
		/// </summary>
		/// <param name="index">The zero-based index to insert the entry into.</param>
		/// <param name="value">The <see cref="ProviderServiceBase"/> instance to insert into position.</param>
		public virtual void Insert(int index, ProviderServiceBase value)
		{
			InnerList.Insert(index, value);
		}

		/// <summary>
		/// Gets a value to determine whether this provider is contained in this instance supporting the specified service
		/// for the same instance identifier and target application domain.
		/// </summary>
		/// <param name="value">The instance to check the memberof.</param>
		/// <returns>A value.</returns>
		public virtual bool Contains(ProviderServiceBase value)
		{
			// Membership uses ProviderServiceBase.Equals, not reference identity.
			foreach (ProviderServiceBase entry in InnerList)
				if (entry.Equals(value))
					return true;
			return false;
		}

		/// <summary>
		/// Gets a value to determine whether this provider contains an entry supporting the specified service.
		/// </summary>
		/// <param name="service">The service to identify.</param>
		/// <returns>A value.</returns>
		public virtual bool Contains(IntegrationService service)
		{
			// Several entries may support the same service, since Add never replaces. Any match
			// returns true.
			foreach (ProviderServiceBase entry in InnerList)
				if (entry.Service == service)
					return true;
			return false;
		}

		/// <summary>
		/// Gets the zero-based index to the the specified pproviderService entry directly or -1 if not contained.
		/// </summary>
		/// <param name="providerService">The <see cref="ProviderServiceBase"/> to get the index of.</param>
		/// <returns>An integer index.</returns>
		public virtual int IndexOf(ProviderServiceBase providerService)
		{
			return InnerList.IndexOf(providerService);
		}

		/// <summary>
		/// Gets the zero-based index to the service entries that see the specified <see cref="IntegrationService"/> or
		/// -1 if not conatined.
		/// </summary>
		/// <param name="service">The <see cref="IntegrationService"/> to get the index of.</param>
		/// <returns>A integer index.</returns>
		public virtual int IndexOf(IntegrationService service)
		{
			// Returns the position of the first entry for the service, even if later entries also
			// support it.
			foreach (ProviderServiceBase entry in InnerList)
				if (entry.Service == service)
					return IndexOf(entry);
			return -1;
		}

		public void CopyTo(Array array, int index)
		{
			InnerList.CopyTo(array, index);
		}
		#endregion

		/// <summary>
		/// Merges the supplied <see cref="ProviderServiceListBase"/> instance with this list. Ignore duplicates etc.
		/// </summary>
		/// <param name="providerServiceList"></param>
		public void Merge(ProviderServiceListBase providerServiceList)
		{
			// Entries are cloned, so the two lists share no items. An entry already present by
			// Equals is skipped.
			foreach (ProviderServiceBase service in providerServiceList)
				if (!Contains(service))
					this.Add(service.Clone() as ProviderServiceBase);
		}

		/// <summary>
		/// An index indexer to the collection returning the value at the index or setting the value in which case
		/// we'll do some processing first to 1. remove anything else which supports this service and also possibly 2. remove
		/// other services which are supported by this object entry.
		/// </summary>
		public virtual ProviderServiceBase this[int index]
		{
			get { return (ProviderServiceBase)InnerList[index]; }
			// The setter replaces the entry in place with no duplicate or service checks.
			set { InnerList[index] = value; }
		}

		/// <summary>
		/// Clones this sub-class of this object.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// The concrete type needs a public parameterless constructor for Activator. The copy
			// holds clones of the entries, with entries equal by Equals collapsed into one.
			ProviderServiceListBase cloned = System.Activator.CreateInstance(this.GetType()) as ProviderServiceListBase;
			cloned.Merge(this);
			return cloned;
		}
	}
}
