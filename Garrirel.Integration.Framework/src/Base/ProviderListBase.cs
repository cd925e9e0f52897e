using System;
using System.Collections;
using Garrirel.Integration.Framework;

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Defines the basis list of SystemProvider's in SystemConfiguration, which
	/// refer to instance based provider. These providers include IntegratedApplication, Organization
	/// and Application classes.
	/// </summary>
	[Serializable()]
	public abstract class ProviderListBase : CollectionBase, ICloneable
	{

		#region Creation methods

		/// <summary>
		/// Creates a new instance of type T for inheritance that this class will use to create new items.
		/// </summary>
		/// <param name="instanceIdentifier">The instance identifer for the new provider</param>
		/// <param name="service">The service for the new provider</param>
		/// <returns>A new instance of type T</returns>
		protected abstract ProviderBase Create(string instanceIdentifier, IntegrationService service);

		/// <summary>
		/// Adds the specified provider to this list. Sub-classes will have an automatically strong-typed
		/// method to do this. This method will call upon itself <see cref="Remove(ProviderBase)"/> in the instance that the entry 
		/// already exists to remove any possible duplicates.
		/// </summary>
		/// <remarks>If the new provider has the same <see cref="ProviderBase.InstanceIdentifier"/> as another provider, the latter
		/// will replace the existing one.</remarks>
		/// <param name="provider">The <see cref="ProviderBase"/> to add onto this colleciton.</param>
		public virtual int Add(ProviderBase provider)
		{

			// Keeps at most one provider per service. A provider for a service already present
			// replaces that entry in the same position. For example, [A(Tracker)] plus B(Tracker)
			// gives [B] and returns 0.
			if (Contains(provider.Service))
			{
				this[IndexOf(provider.Service)] = provider;
				return IndexOf(provider);
			}
			else
				return InnerList.Add(provider);
		}

		/// <summary>
		/// Removes the specified provider from the list if the provider exists.
		/// </summary>
		/// <param name="provider">The provider to be removed</param>
		public virtual void Remove(ProviderBase provider)
		{
			// Matching is by Equals, not by service, so a different provider for the same service
			// is not removed.
			for (int i = 0; i < InnerList.Count; i++)
				if (((ProviderBase)InnerList[i]).Equals(provider)) { RemoveAt(i); return; }
		}

		/// <summary>
		/// Inserts the specified provider at the specified index within the list.
		/// </summary>
		/// <param name="index">The index to insert the new provider at.</param>
		/// <param name="value">The provider to be inserted</param>
		public virtual void Insert(int index, ProviderBase value)
		{
			InnerList.Insert(index, value);
		}

		/// <summary>
		/// Determines whether the specified provider is contained in the list
		/// </summary>
		/// <param name="value">The provider to look for</param>
		/// <returns>True if the provided appears within the list.</returns>
		public virtual bool Contains(ProviderBase value)
		{
			foreach (ProviderBase externalCommEndpoint in InnerList)
				if (externalCommEndpoint.Equals(value))
					return true;
			return false;
		}

		public virtual bool Contains(IntegrationService service)
		{
			foreach (ProviderBase externalCommEndpoint in InnerList)
				if (externalCommEndpoint.Service == service)
					return true;
			return false;
		}

		/// <summary>
		/// Returns the index of the specifed endpoint within the list.
		/// </summary>
		/// <param name="primaryServiceProvider">An EndPoint to get the index for.</param>
		/// <returns>The index of the provider within the list</returns>
		public virtual int IndexOf(ProviderBase primaryServiceProvider)
		{
			return InnerList.IndexOf(primaryServiceProvider);
		}

		/// <summary>
		/// Returns the first entry for the service, or -1 if none.
		/// </summary>
		public virtual int IndexOf(IntegrationService service)
		{
			foreach (ProviderBase externalCommEndpoint in InnerList)
				if (externalCommEndpoint.Service == service)
					return IndexOf(externalCommEndpoint);
			return -1;
		}

		public void CopyTo(Array array, int index)
		{
			InnerList.CopyTo(array, index);
		}
		#endregion

		/// <summary>
		/// Merges the supplied list with this list.
		/// </summary>
		/// <param name="providerListBase"></param>
		public void Merge(ProviderListBase providerListBase)
		{
			// Because Add replaces by service, an incoming provider that is not Equal to any entry
			// still overwrites the existing provider for its service.
			foreach (ProviderBase service in providerListBase)
				if (!Contains(service))
					this.Add(service.Clone() as ProviderBase);
		}

		/// <summary>
		/// Gets the provider at the corresponding index from the list.
		/// </summary>
		public virtual ProviderBase this[int index]
		{
			get { return (ProviderBase)InnerList[index]; }
			// The setter performs no service check, so it can leave two providers for one service.
			set { InnerList[index] = value; }
		}

		/// <summary>
		/// Clones this sub-class of this object.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Needs a public parameterless constructor on the concrete type. The copy holds
			// clones, one per service.
			ProviderListBase cloned = System.Activator.CreateInstance(this.GetType()) as ProviderListBase;
			cloned.Merge(this);
			return cloned;
		}
	}
}
