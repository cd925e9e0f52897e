using System.Windows.Forms;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Framework.Interfaces.ServiceManagers
{
	/// <summary>
	/// Configuration entry points, including option dialogs that can be attached to a calling
	/// window.
	/// </summary>
	public interface IConfigurationServiceManager
	{
		/// <summary>
		/// Allows the user of this library to call the options configuration. This takes click-once deployment 
		/// onboard from the implementing application.
		/// </summary>
		void ShowOptions();

		/// <summary>
		/// Allows the user of this library to call the options configuration but passes a window 
		/// reference back to the form handler to allow the Options form to attach itself to the calling form
		/// </summary>
		/// <param name="owner"></param>
		void ShowOptions(IWin32Window owner);

		/// <summary>
		/// The callback lets the caller handle events from the options form.
		/// </summary>
		void ShowOptions(IWin32Window owner, FormHandler callback);

		/// <summary>
		/// Can be used to set the configuration provider via the interface.
		/// </summary>
		void SetConfigurationProvider(ConfigurationProviderBase configurationProvider);

		/// <summary>
		/// Takes a configuration provider like SetConfigurationProvider, but its name says the
		/// provider is wrapped first.
		/// </summary>
		void SetConfigurationProviderAndWrap(ConfigurationProviderBase configurationProvider);

		/// <summary>
		/// Provides the external integrator with access to the configuration provider and through it
		/// access to all the services that can be published by an online provider for example. 
		/// Use this method with caution because it opens the front door into the framework and its internals.
		/// </summary>
		/// <returns></returns>
		ConfigurationProviderBase GetConfigurationProvider();

		/// <summary>
		/// Allows the client applications to determine the behaviour of the synchronization module 
        /// for complex entities which are open on the client side application and being edited (getting modified on the server).
        /// </summary>
		/// <param name="synchronizationEvent"></param>
		/// <returns></returns>
		SynchronizationBehaviour SynchronizationBehaviour(SynchronizationType synchronizationEvent);
    }
}
