/*
 * Reads or writes system configuration settings: each call records the message in the thread's
 * RequestContext, resolves a provider, signs in through Authenticated, and only then passes the
 * message through business actions built on the provider's facade. Without a provider or a login,
 * the message comes back with only a failure result, if any, and a new time stamp.
 */
namespace Garrirel.Integration.Server.InProc
{
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Interfaces.Facades;
    using Garrirel.Integration.Framework.Interfaces.Services;

    /// <summary>
    /// System configuration endpoint: each call signs the user in to the provider and hands the message to
    /// the provider's business facade through the business actions.
    /// </summary>
    public abstract class SystemConfigurationBase : InProcBase, ISystemConfigurationService
    {
        public SystemConfigurationMessageBase GetSystemConfigurationSettings(SystemConfigurationMessageBase message)
        {
            // Must come before Authenticated, which writes its failure result onto
            // RequestContext.Message.
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    // The cast throws InvalidCastException if the facade does not implement
                    // ISystemConfigurationFacade.
                    SystemConfigurationBusinessActions actions = new SystemConfigurationBusinessActions((ISystemConfigurationFacade)_provider.BusinessFacade);
                    // The returned message replaces the argument, so the time stamp below lands on
                    // the facade's result.
                    message = actions.GetSystemConfigurationSettings(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        public SystemConfigurationMessageBase SetSystemConfigurationSettings(SystemConfigurationMessageBase message)
        {
            // Same order as the getter, so a failed login marks this message.
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    SystemConfigurationBusinessActions actions = new SystemConfigurationBusinessActions((ISystemConfigurationFacade)_provider.BusinessFacade);
                    message = actions.SetSystemConfigurationSettings(message);
                }
            }

            // Stamped on every path, including a missing provider or failed login.
            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }
    }
}
