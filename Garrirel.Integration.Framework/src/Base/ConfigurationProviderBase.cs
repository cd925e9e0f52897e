/*
 * Declares what any concrete configuration provider must fill in: reading and writing the system
 * configuration and the list of provider services, disposal, and an optional wrapped provider of
 * the same base type. Each read comes in two overloads, one of which takes a force flag. Beyond
 * the protected disposing flag, the base class holds no data of its own.
 */
#region USING DIRECTIVES

using System;
using Garrirel.Integration.Framework.Interfaces.Configuration;

#endregion

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// This is the configuration provider base class.
	/// </summary>
	public abstract class ConfigurationProviderBase : IConfigurationProvider, IDisposable
	{
		protected bool _disposing = false;

		#region ATTRIBUTES

		public abstract string Name { get; }

		#endregion

		#region PROPERTIES

		public abstract ConfigurationProviderBase WrappedConfigurationProvider
		{
			get;
			set;
		}

		#endregion

		#region CONSTRUCTORS

		protected ConfigurationProviderBase()
		{
			// nothing
		}

		#endregion

		#region METHODS

		public abstract ProviderServiceListBase GetProviderServices();

		public abstract ProviderServiceListBase GetProviderServices(bool force);

		public abstract SystemConfigurationBase GetSystemConfiguration();

		public abstract SystemConfigurationBase GetSystemConfiguration(bool force);

		#endregion

		#region IConfigurationProvider Members

		public abstract void SetSystemConfiguration(SystemConfigurationBase systemConfiguration);

		public abstract void SetProviderServices(ProviderServiceListBase providerServices);

		#endregion

		#region IDisposable Members

		public abstract void Dispose();

		#endregion
	}
}
