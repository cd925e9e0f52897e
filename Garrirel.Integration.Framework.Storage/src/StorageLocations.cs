namespace Garrirel.Integration.Framework.Storage
{
	using System;
	using System.IO;

	/// <summary>
	/// tags for locations of various StorageFiles specified in a XML top-level document object
	/// </summary>
	public class StorageLocations
	{
		/// <summary>
		/// A null assigned later reads back as "Default", not as this initial value.
		/// </summary>
		private static string _productName = "DefaultProduct";

		/// <summary>
		/// identifies the product these setting are for
		/// </summary>
		public static string ProductName
		{
			get
			{
				if(_productName == null)
				{
					return "Default";
				}
				else
				{
					return _productName;
				}
			}
			set
			{
				_productName = value;
			}
		}

		/// <summary>
		/// all per-user configuration. not roaming
		/// </summary>
		public static string UserApplicationData = Path.Combine(
			Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ),
			@"Garrirel\Integration\" );

		/// <summary>
		/// all per-machine configuration & cache. not roaming
		/// </summary>
		public static string CommonApplicationData = Path.Combine(
			Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ),
			@"Garrirel\Integration\" );

		/// <summary>
		/// all per-machine configuration & cache. not roaming
		/// </summary>
		public static string ClientData
		{
			get
			{
				// ClientData is per-machine, while ClientCache and LocalUserConfiguration sit
				// under the per-user root.
				return Path.Combine( StorageLocations.CommonApplicationData, @"Client Components" );          
			}
		}

		/// <summary>
		/// all per-machine client configuration. not roaming
		/// </summary>
		public static string ClientConfiguration
		{
			get
			{
				return Path.Combine( StorageLocations.ClientData, "Configuration" );
			}
		}

		/// <summary>
		/// all per-user client cache. not roaming
		/// </summary>
		public static string ClientCache
		{                                                        
			get
			{
				return Path.Combine( StorageLocations.UserApplicationData, @"Client Components\Configuration\Cache" );
			}
		}

		/// <summary>
		/// all per-user client configuration...settings & GUI state
		/// </summary>
		public static string LocalUserConfiguration
		{
			get
			{
				return Path.Combine( StorageLocations.UserApplicationData, @"Client Components\Configuration" );
			}
		}

		/// <summary>
		/// all per-machine server configuration. not roaming
		/// </summary>
		public static string ServerData                       
		{
			get
			{
				return Path.Combine( StorageLocations.CommonApplicationData, @"Central Services\Configuration" );
			}
		}

		/// <summary>
		/// the physical location of the log file
		/// </summary>
		public static string LogFile
		{
			get
			{
				return Path.Combine( StorageLocations.UserApplicationData, "Log.xml" );
			}
		}


		/// <summary>
		/// the physical location of the local provider information
		/// </summary>
		public static string LocalProviders
		{
			get
			{
				return Path.Combine( StorageLocations.ClientConfiguration, "Services.xml" );
			}
		}


		/// <summary>
		/// the physical location of the local configuration information
		/// </summary>
		public static string LocalConfiguration
		{
			get
			{
				return Path.Combine( StorageLocations.ClientConfiguration, "Configuration.xml" );
			}
		}

		/// <summary>
		/// Used by external server/authoritative sources of configuration
		/// </summary>
		public static string CentralServices
		{
			get
			{
				return Path.Combine( StorageLocations.ClientConfiguration, "Central.xml" );
			}
		}


		/// <summary>
		/// the physical location of the cached remote provider information
		/// </summary>
		public static string GlobalProvidersCache
		{
			get
			{
				return Path.Combine( StorageLocations.ClientCache, "Services.xml" );
			}
		}

		/// <summary>
		/// the physical location of the cached remote configuration information
		/// </summary>
		public static string GlobalConfigurationCache
		{
			get
			{
				return Path.Combine( StorageLocations.ClientCache, "Configuration.xml" );
			}
		}

		/// <summary>
		/// the physical location of storage for all window states of the current product
		/// </summary>
		public static string WindowStates
		{
			get
			{
				// For example, with ProductName "DefaultProduct" this is UserApplicationData +
				// Client Components\Configuration\DefaultProduct\WindowState.xml, so each product
				// keeps its own window state.
				return Path.Combine( StorageLocations.LocalUserConfiguration, Path.Combine( StorageLocations.ProductName, "WindowState.xml" ));
			}
		}
	}
}
