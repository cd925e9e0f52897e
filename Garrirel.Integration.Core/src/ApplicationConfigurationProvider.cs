/*
 * Abstract configuration provider named "application" that ignores attempts to store provider
 * services. When it is disposed or finalized, it disposes the provider it wraps, once.
 */
using System;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Interfaces.ServiceManagers;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Client.UI;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Storage;
using Garrirel.Integration.Common;
using System.Xml.Serialization;

namespace Garrirel.Integration.Core
{
	public abstract class ApplicationConfigurationProvider : ConfigurationProvider
	{
		#region Constructors

		public ApplicationConfigurationProvider()
			: base()
		{
			_name = "application";
		}

		public ApplicationConfigurationProvider(ConfigurationProvider wrappedConfigurationProvider)
			: base(wrappedConfigurationProvider)
		{
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Writes the provider services values to the storage device
		/// </summary>
		protected override void _setProviderServices(ProviderServicesMessage providerServices)
		{
			// Cannot write provider services to this configuration provider
		}

		#endregion

		#region IDispoable members

		public override void Dispose()
		{
			if (!_disposing)
			{
				// Setting the flag before disposing the wrapped provider makes every later call do
				// nothing, including the one the finalizer makes.
				_disposing = true;

				// After an explicit Dispose, the runtime no longer runs the destructor below.
				GC.SuppressFinalize(this);

				if (_wrappedConfigurationProvider != null)
				{
					_wrappedConfigurationProvider.Dispose();
				}
			}
		}

		~ApplicationConfigurationProvider()
		{
			// Finalization goes through Dispose, whose flag keeps the wrapped provider from being
			// disposed a second time.
			Dispose();
		}

		#endregion
	}
}
