using System;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Interface definition for the proxy manager, containing the minimum functionality that needs to be exported from a proxy manager
	/// </summary>
	public abstract class ProxyManagerBase : IProxyManager, IIntegrationService, IDisposable
	{
		#region Attributes
		/// <summary>
		/// Reference to the user context for this managed proxy.
		/// </summary>
		protected IUserContextProvider _userContextProvider;
		/// <summary>
		/// Actual user context held by the proxy manager
		/// </summary>
		protected IUserContext _currentUserContext;
		/// <summary>
		/// Indicates if this service has no authentication: whether the user is automatically logged in. If there is no authentication on the service, the user is always logged in.
		/// </summary>
		protected bool _noAuthentication;
		/// <summary>
		/// Indicates if this service has <em>regular</em> authentication: whether the user needs to log in using a username and password.
		/// </summary>
		protected bool _applicationAuthentication;
		/// <summary>
		/// Indicates if this service has Windows Integrated Authentication: the service determines the credentials of the user automatically.
		/// </summary>
		protected bool _windowsIntegratedAuthentication;
		/// <summary>
		/// Refernece to the provider service requesting this proxy manager.
		/// </summary>
		protected ProviderServiceBase _providerService;
		/// <summary>
		/// Reference to the actual proxy.
		/// </summary>
		protected object _proxy;
		/// <summary>
		/// Stored service capabilities result
		/// </summary>
		protected MessageBase _serviceCapabilities = null;
		#endregion

		#region Abstract properties
		/// <summary>
		/// Indicates whether the proxy is loaded properly.
		/// </summary>
		/// <value>True when the proxy is loaded properly</value>
		public abstract bool IsLoaded { get; }
		/// <summary>
		/// Sets the user credentials that need to be used by the proxies
		/// </summary>
		public abstract UserTokenBase UserCredentials { get; set; }
		#endregion

		#region Abstract methods
		/// <summary>
		/// Clears the proxy
		/// </summary>
		public abstract void ClearProxy();
		#endregion

		#region Abstract methods
        /// <summary>
        /// Actually creates the proxy.
        /// </summary>
        /// <returns>the newly created proxy.</returns>
		protected abstract object _createProxy();
        /// <summary>
        /// configures the specified proxy object, using the specified message.
        /// </summary>
        /// <param name="message">message to configure the proxy with.</param>
        /// <returns>configured proxy</returns>
        protected abstract bool _configureProxy(ref MessageBase message);
		#endregion

		#region constructors
        /// <summary>
        /// Constructs a new Proxy Manager.
        /// </summary>
        /// <param name="providerService">the provider service that's requesting this proxy manager</param>
		protected ProxyManagerBase(ProviderServiceBase providerService)
		{
			// Stored without a null check. _setupMessage and the error logging in GetCapabilities
			// and Ping both dereference the provider service, so a null value fails there instead
			// of here.
			_providerService = providerService;

            // Add to disposable objects
            DisposableObjects.Add(this);
		}
		#endregion
		#region IProxyManager Members

		/// <summary>
		/// Indicates if this service has no authentication: whether the user is automatically logged in. If there is no authentication on the service, the user is always logged in.
		/// </summary>
        /// <value>True if a user is automatically logged on.</value>
		public bool NoAuthentication { get { return _noAuthentication; } }
		/// <summary>
		/// Indicates if this service has <em>regular</em> authentication: whether the user needs to log in using a username and password.
		/// </summary>
        /// <value>True if user is required to log in with a username and password</value>
		public bool ApplicationAuthentication { get { return _applicationAuthentication; } }
		/// <summary>
		/// Indicates if this service has Windows Integrated Authentication: the service determines the credentials of the user automatically.
		/// </summary>
        /// <value>True if user is automatically authenticated using the windows credentials.</value>
		public bool WindowsIntegratedAuthentication { get { return _windowsIntegratedAuthentication; } }
		/// <summary>
		/// User context associated with this proxy manager.
		/// </summary>
        /// <value>The <see cref="IUserContextProvider"/> which provides the user context.</value>
		public IUserContextProvider UserContextProvider { get { return _userContextProvider; } set { _userContextProvider = value; } }
        /// <summary>
        /// Reference to the provider service that requested this proxy manager
        /// </summary>
        public ProviderServiceBase ProviderService
        {
            get { return _providerService; }
        }

		/// <summary>
		/// Checks the user context set with the user context provider of this proxy manager.
		/// </summary>
		public void CheckUserContext()
		{
			IUserContext ctx = null; 
			if (UserContextProvider != null)
			{
				ctx = UserContextProvider.CurrentUserContext;				
			}

			// The context is reset when the provider gives no context, when none is held yet, or
			// when the user name differs. With no provider, or a null current context, every call
			// clears the proxy.
			if (ctx == null || _currentUserContext == null || ctx.Username != _currentUserContext.Username)
			{
				// ClearUserContext nulls _currentUserContext, so the new context must be assigned
				// after it. It also drops the proxy, so the proxy is rebuilt for the new user.
				ClearUserContext();
				_currentUserContext = ctx;
			}
		}

		/// <summary>
		/// Clears the proxy
		/// </summary>
		public void ClearUserContext()
		{
			_currentUserContext = null;
			ClearProxy();
		}

		/// <summary>
		/// Sets up the message for use on the proxy: sets the result to pending and resultdata and resultdetails to null.
		/// </summary>
		/// <param name="message"></param>
		protected virtual void _setupMessage(ref MessageBase message)
		{
			// Resets the outcome fields so that a reused message carries no result from an earlier
			// call.
			message.Result = MessageResult.Pending;
			message.ResultData = null;
			message.ResultDetails = null;
            message.ClientTimeStamp = DateTime.Now;
            // MinValue marks the message as not yet processed by a server.
            message.ServerTimeStamp = DateTime.MinValue;
			message.Set("ServiceProviderId", _providerService.InstanceIdentifier);
			message.Set("ClientMachine", Environment.MachineName);
            // Provider properties are copied after ServiceProviderId and ClientMachine. A property
            // with either key therefore overwrites those values.
            foreach (string key in ProviderService.Properties.Keys)
            {
                message[key] = ProviderService.Properties[key];
            }

			// Set last, so a provider property named "Service" never survives here.
			message.Set("Service", ProviderService.Service);
		}

		#region IIntegrationService Members
		/// <summary>
		/// Gets the service capabilities
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public MessageBase GetCapabilities(MessageBase message)
		{
			try
			{
                // The message is set up before the proxy is configured, as in Ping. Any failure is
                // handled by the failure branch below.
                _setupMessage(ref message);
                _configureProxy(ref message);
                MessageBase capabilities = ((IIntegrationService)_proxy).GetCapabilities(message);
                if (capabilities == null)
                {
                    // Ensures a non-null message is always returned, so the flags below are read
                    // from a real message.
                    capabilities = IntegrationManagerBase.Instance.CreateMessage();
                }
				// The flags are overwritten only on success. After an exception they keep their
				// previous values.
				_noAuthentication = _Can("GuestLogon", capabilities);
				_applicationAuthentication = _Can("UserLogon", capabilities);
				_windowsIntegratedAuthentication = _Can("WindowsAuthentication", capabilities);
				return capabilities;
			}
			catch (Exception ex)
			{
				Log.Exception(this, "GetCapabilities", EventType.Error, "Could not get capabilities of service", ex, ProviderService.Location);

				// On failure the incoming message is returned with Failure, "Invoke" and the
				// exception text, so callers must check Result rather than expect a different
				// instance.
				message.Result = MessageResult.Failure;
				message.ResultData = "Invoke";
				message.ResultDetails = ex.Message;
				return message;
			}
		}

		/// <summary>
		/// Checks a capability of the current determined service capababilities
		/// </summary>
		/// <param name="capability">capability to check</param>
		/// <param name="message">message to check on</param>
		/// <returns>true of the service has the capability, false if not</returns>
		protected bool _Can(string capability, MessageBase message)
		{
			// A null message, a missing key, or a value that bool.Parse rejects all give false.
			// Parsing ignores case and surrounding white space, so " True " gives true and "yes"
			// gives false.
			if (message != null && message[capability] != null)
			{
				bool ret = false;
				try { ret = bool.Parse(message.Get(capability).ToString());}
				catch { ret = false; }
				return ret;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Checks if the service has the specified capability
		/// </summary>
		/// <param name="capability"></param>
		/// <returns>True if the service posesses the capability, false if not</returns>
		public bool Can(string capability)
		{
			// Configures the proxy on demand with a fresh message when none exists yet. The check
			// then reads _serviceCapabilities, not the flags set by GetCapabilities.
			if (_proxy == null)
			{
				MessageBase message = IntegrationManagerBase.Instance.CreateMessage();
				_configureProxy(ref message);
			}
			return _Can(capability, _serviceCapabilities);
		}
		
		/// <summary>
		/// Sends a ping message to the service and receives a return message.
		/// </summary>
		/// <param name="message">message to send</param>
		/// <returns>resulting message</returns>
		public MessageBase Ping(MessageBase message)
		{
			try
			{
				// Setup must come before configuration so that the proxy is configured with the
				// reset fields and the provider properties.
				_setupMessage(ref message);
				_configureProxy(ref message);
                return ((IIntegrationService)_proxy).Ping(message);
			}
			catch (Exception ex)
			{
				Log.Exception(this, "Ping", EventType.Error, "Could not ping service", ex, ProviderService.Location);

				message.Result = MessageResult.Failure;
				message.ResultData = "Invoke";
				message.ResultDetails = ex.Message;
				return message;
			}
		}
		#endregion
		#region IDisposable Members

		/// <summary>
        /// Disposes of the proxy manager base instance.
		/// </summary>
		public void Dispose()
		{
			// Also called from the finalizer, and finalization is not suppressed here, so
			// ClearProxy can run twice and implementations must tolerate repeated calls.
			ClearProxy();
		}

		/// <summary>
		/// Dispose on garbage collection.
		/// </summary>
		~ProxyManagerBase()
		{
			Dispose();
		}
        #endregion
        #endregion
    }
}
