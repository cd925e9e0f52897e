using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Base.BusinessActions
{
	/// <summary>
	/// Abstract base class for all SystemConfiguration business actions.
	/// </summary>
	public abstract class SystemConfigurationBusinessActionsBase : ISystemConfigurationService
	{
		/// <summary>
		/// reference to the System Configuration facade.
		/// </summary>
		protected ISystemConfigurationFacade _systemConfigurationFacade;

		/// <summary>
		/// Constructor that takes the System configuration accounting facade.
		/// </summary>
		/// <param name="facade"></param>
		protected SystemConfigurationBusinessActionsBase(ISystemConfigurationFacade facade)
		{
			// Stored unchecked. Both actions forward the message and return the facade's result
			// unchanged, so a null facade fails on the first call.
			_systemConfigurationFacade = facade;
		}

		#region ISystemConfigurationService Members

		/// <summary>
		/// Gets the system configuration settings specifief in the message body
		/// </summary>
		/// <param name="message">message containing configuration parameters controlling synchronization behaviour between the source and target system as well as various other settings.</param>
		/// <returns>result of the action</returns>
		public virtual SystemConfigurationMessageBase GetSystemConfigurationSettings(SystemConfigurationMessageBase message)
		{
			// The returned message may be a different instance from the one passed in. Callers
			// should use the return value.
			return _systemConfigurationFacade.GetSystemConfigurationSettings(message);
		}

        /// <summary>
        /// Sets the system configuration settings specifief in the message body
        /// </summary>
		/// <param name="message">message containing configuration parameters controlling synchronization behaviour between the source and target system as well as various other settings.</param>
        /// <returns>result of the action</returns>
        public virtual SystemConfigurationMessageBase SetSystemConfigurationSettings(SystemConfigurationMessageBase message)
        {
            return _systemConfigurationFacade.SetSystemConfigurationSettings(message);
        }
		#endregion
	}
}
