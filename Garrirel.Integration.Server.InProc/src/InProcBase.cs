/*
 * Serves in-process requests. Each call stores its message in a per-thread RequestContext,
 * resolves a service provider from the message, and signs the caller in through that provider's
 * authentication provider. Once signed in, the call runs against the provider, and the message is
 * returned with the server time stamped on it. SetCredentials stores the token that Authenticated
 * later reads to choose a login path. Dispose logs out and disposes the provider that was resolved
 * last.
 */
namespace Garrirel.Integration.Server.InProc
{
    using System;
using Garrirel.Integration.Framework;
    using Garrirel.Integration.Framework.Base;
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

public abstract class InProcBase: IService, IAuthenticate, IIntegrationService, IDisposable
    {
        /// <summary>
        /// Because the field is ThreadStatic, each thread keeps its own context, so requests on
        /// different threads do not see each other's message or user token.
        /// </summary>
        [ThreadStatic]
        public static RequestContext RequestContext;

        /// <summary>
        /// A reference to the service provider instance
        /// </summary>
        protected IServiceProviderInstance _provider;

        /// <summary>
        /// If a derived class returns null here, Ping skips authentication and the provider call,
        /// but it still stamps and returns the message.
        /// </summary>
        public abstract IServiceProviderInstance GetProviderInstance(MessageBase message);

        /// <summary>
        /// Login is tried in this order: an existing session counts as success; otherwise the token
        /// decides between guest, Windows integrated, or user name and password login; with no
        /// token at all, guest login is tried.
        /// </summary>
        public bool Authenticated(AuthenticationProviderBase authentication)
        {
            if (authentication.IsLoggedIn)
            {
                return true;
            }
            else
            {
                if (RequestContext.UserToken != null)
                {
                    if (RequestContext.UserToken.IsGuest)
                    {
                        if (authentication.LoginAsGuest())
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (RequestContext.UserToken.IntegratedWindowsUser)
                        {
                            if (authentication.WindowsIntegratedLogin())
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (authentication.Login(RequestContext.UserToken.UserName, RequestContext.UserToken.Password))
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    if (authentication.LoginAsGuest())
                    {
                        return true;
                    }
                }
            }
            // Every failed login path reaches here and marks the current message AuthenticationFailure,
            // so callers only need to check the returned flag.
            RequestContext.Message.Result = MessageResult.AuthenticationFailure;
            RequestContext.Message.ResultData = "Authentication";
            RequestContext.Message.ResultDetails = Language.GetLocalizedMessageString(MessageBoxText.AuthenticationFailed);
            return false;
        }

        public void SetCredentials(UserTokenBase userToken)
        {
            RequestContext.UserToken = userToken;
        }

public virtual MessageBase GetCapabilities(MessageBase message)
        {
// No provider lookup or authentication happens here; the incoming message only gets the server
// time.
message.ServerTimeStamp = DateTime.Now;
return message;
}

public virtual MessageBase Ping(MessageBase message)
{
RequestContext.Message = message;
// Each call replaces _provider, and Dispose later logs out and disposes whichever provider was
// stored last.
_provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    _provider.Ping(message);
                }
            }
message.ServerTimeStamp = DateTime.Now;
return message;
}
#region IDisposable Members
public virtual void Dispose()
{
try
{
// Logout goes through the provider's authentication provider, so it has to happen before the
// provider itself is disposed.
if (_provider != null && _provider.AuthenticationProvider.IsLoggedIn)
{
_provider.AuthenticationProvider.Logout();
}

if (_provider != null)
{
_provider.Dispose();
}
}
catch (Exception ex)
{
// Exceptions from logout or disposal are logged rather than rethrown.
Log.Exception(this, "Dispose", EventType.Fatal, "Failed to logout and dispose of service provider", ex);
}
}
#endregion
    }
}
