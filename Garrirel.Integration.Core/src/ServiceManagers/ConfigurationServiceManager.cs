using System;
using System.Windows.Forms;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Configuration;
using Garrirel.Integration.Framework.Interfaces.ServiceManagers;
using Garrirel.Integration.Client.UI;

namespace Garrirel.Integration.Core.ServiceManagers
{
	/// <summary>
	/// Configuration specific communication services.  This manager handles communications
	/// of the UI to the configuration providers.
	/// </summary>
	public sealed class ConfigurationServiceManager : IConfigurationServiceManager
	{
		/// <summary>
		/// Prevents a default instance of the <see cref="ConfigurationServiceManager"/> class from being created.  
		/// Callers should access the Manager via the 
		/// <see cref="IntegrationManager.GetConfigurationServiceManager">IntegrationManager.GetConfigurationServiceManager</see> method.
		/// </summary>
		internal ConfigurationServiceManager()
		{
		}

		#region Config UI

		/// <summary>
		/// Shows the configuration options choice dialogue.
		/// </summary>
		public void ShowOptions()
		{
			ShowOptions(null, null);
		}

		/// <summary>
		/// Shows the configuration options choice dialogue.
		/// </summary>
		/// <param name="owner">Window that this dialog is a child of.</param>
		public void ShowOptions(IWin32Window owner)
		{
			ShowOptions(owner, null);
		}

		/// <summary>
		/// Shows the configuration options choice dialogue, and provides the caller with a callback 
		/// to be called once the form instance has been created (and before it is shown).
		/// </summary>
		/// <param name="owner">Window that this dialog is a child of.</param>
		/// <param name="callback">Callback to be called with the form instance.</param>
		public void ShowOptions(IWin32Window owner, FormHandler callback)
		{
			// The dialog works on the current configuration provider, which must be a
			// ConfigurationProvider; any other ConfigurationProviderBase makes this cast throw
			// InvalidCastException.
			using (OptionsDialog optionsDialog = new OptionsDialog(IntegrationManager.Instance, (ConfigurationProvider)GetConfigurationProvider()))
			{
				optionsDialog.UserContextProvider = IntegrationManager.Instance.GetUserContextProvider();
				// Fetches the user context provider a second time for its icon; if that call
				// returns null this throws.
				optionsDialog.Icon = IntegrationManager.Instance.GetUserContextProvider().ProductIcon;

				if (callback != null)
				{
					// Runs after the dialog is set up and before it is shown, so the caller can
					// change the form first.
					callback(optionsDialog);
				}

				optionsDialog.ShowDialog(owner);
			}
		}

		#endregion

		#region Config Providers

		/// <summary>
		/// Sets the configuration provider used to access system and user configuration information.
		/// Other configuration providers can act as wrappers to the core configuration provider if
		/// required 
		/// We strongly recommend that you call <see cref="SetConfigurationProviderAndWrap"/> instead to ensure that the new configuration is wired-up correctly.
		/// </summary>
		/// <param name="configurationProvider">Class overriding the Configuration Provider Base that
		/// provides access to configuration settings</param>
		[Obsolete("Use SetConfigurationProviderAndWrap instead to maintain the configuration stack.")]
		public void SetConfigurationProvider(ConfigurationProviderBase configurationProvider)
		{
			if (configurationProvider == null)
			{
				// A null provider is logged without UI and then thrown to the caller.
				NullReferenceException ex = new NullReferenceException("Parameter configurationProvider cannot be null");
				Log.Exception(this,
					"SetConfigurationProvider", 
					EventType.ExceptionNoUi, 
					"Attempting to set a null configuration provider", ex);
				
				throw ex;
			}

			// Replace configuration provider, but not as wrapped
			IntegrationManager.Instance.SetConfigurationProvider(configurationProvider);
		}

		/// <summary>
		/// Sets the configuration provider used to access system and user configuration information.
		/// Other configuration providers can act as wrappers to the core configuration provider if
		/// required 
		/// </summary>
		/// <param name="configurationProvider">Class overriding the Configuration Provider Base that
		/// provides access to configuration settings</param>
		public void SetConfigurationProviderAndWrap(ConfigurationProviderBase configurationProvider)
		{
			if (configurationProvider == null)
			{
				NullReferenceException ex = new NullReferenceException("Parameter configurationProvider cannot be null");
				Log.Exception(this,
					"SetConfigurationProviderAndWrap", 
					EventType.ExceptionNoUi, 
					"Attempting to set a null configuration provider", ex);
				
				throw ex;
			}

			// The current provider must become the inner one before the swap; after
			// SetConfigurationProvider it could no longer be reached.
			configurationProvider.WrappedConfigurationProvider = IntegrationManager.Instance.GetConfigurationProvider();
			IntegrationManager.Instance.SetConfigurationProvider(configurationProvider);
		}

		/// <summary>
		/// Gets the configuration provider object that gives access to system and user
		/// configuration information.
		/// </summary>
		/// <returns>Configuration Provider</returns>
		public ConfigurationProviderBase GetConfigurationProvider()
		{
			return IntegrationManager.Instance.GetConfigurationProvider();
		}

		#endregion

		#region Config file specific methods

		/// <summary>
		/// Determines the synchronization behaviour of a given synchronization event from the synchronization 
		/// events defined in the system configuration.
		/// If the behaviour is not defined, then <see cref="SynchronizationBehaviour.Automatic">Automatic</see> will be returned.
		/// </summary>
		/// <param name="synchronizationEvent">Event that synchronization behaviour is needed for.</param>
		public SynchronizationBehaviour SynchronizationBehaviour(SynchronizationType synchronizationEvent)
		{
			// Is there a configuration defined and has this event been defined in the event table?
			if (GetConfigurationProvider() != null && 
				GetConfigurationProvider().GetSystemConfiguration() != null)
			{
				SystemConfigurationBase systemConfiguration = GetConfigurationProvider().GetSystemConfiguration();
				// Does the system configuration specify the behaviour?
				if (systemConfiguration.Synchronization != null && 
					systemConfiguration.Synchronization.Behaviour != null &&
					systemConfiguration.Synchronization.Behaviour.SynchronizationEvents != null &&
					systemConfiguration.Synchronization.Behaviour.SynchronizationEvents[synchronizationEvent] != null)
				{
					return systemConfiguration.Synchronization.Behaviour.SynchronizationEvents[synchronizationEvent].SynchronizationBehaviour;
				}
			}

			// Every fall-through is logged as an error before Automatic is returned.
			Log.Exception(this,
				"SynchronizationBehaviour", 
				EventType.Error, 
				"Synchronization Behaviour not defined or configuration not available",
				null,
				null);

			return Garrirel.Integration.Framework.SynchronizationBehaviour.Automatic;
		}

		#endregion

		#region ToString method

		public override string ToString()
		{
			return "Configuration Service Manager";
		}

		#endregion
	}
}
