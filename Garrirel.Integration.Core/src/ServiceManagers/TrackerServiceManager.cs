using System;
using System.Windows.Forms;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.ServiceManagers;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Core.ServiceManagers
{
    /// <summary>
    /// Routes task and template requests to the installed tracker service provider.
    /// </summary>
    public sealed class TrackerServiceManager : ITrackerServiceManager
    {
        #region constructors/destructors
        /// <summary>
        /// Internal so that instances come only from the Integration accessor.
        /// </summary>
        internal TrackerServiceManager()
        {
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns all tasks of requested type filtered by criteria.
        /// </summary>
        /// <param name="message">The message to send to the tracking service. See help for a list of message keys and supported values based on specific service provider functionality.</param>
        /// <returns>Returns task templates specific to requested type.</returns>
        public IEntityTrackerData GetTasks(TrackerMessageBase message)
        {
            // A null message is logged as an argument error before it is thrown; every public
            // method here follows the same pattern.
            if (message == null)
            {
                NullReferenceException exc = new NullReferenceException("message cannot be null");
                Log.Exception(this, "GetTasks", EventType.ArgumentError, "Attempting to use a null message.", exc);
                throw exc;
            }

            //  Retrieve the proxy manager for the provider service, checking if a provider service ID is set in the message.
            MessageBase mbase = message;
            // Passed by ref so that a missing provider can record ServiceNotFound on the caller's
            // message.
            ITrackerService serviceProxy = _getProxyManager(ref mbase);

            //  Call the proxy manager, the Integration, that will make a call to the implementation of the proxy manager and
            //  return the result of the template service
            if (serviceProxy != null)
            {
                // The provider's reply is wrapped so that callers can hand it to ProcessMessage.
                return new EntityTrackerMessage(serviceProxy.GetTasks(message));
            }
            else
            {
                //  Can't process the message, return original message with result data.
                return new EntityTrackerMessage(message);
            }
        }

        /// <summary>
        /// Returns all task template of requested status and type filtered by criteria.
        /// </summary>
        /// <param name="message">The message to send to the tracking service. See help for a list of message keys and supported values based on specific service provider functionality.</param>
        /// <returns>Returns task templates specific to requested status and type.</returns>
        public IEntityTrackerData GetTemplates(TrackerMessageBase message)
        {
            if (message == null)
            {
                NullReferenceException exc = new NullReferenceException("message cannot be null");
                Log.Exception(this, "GetTemplates", EventType.ArgumentError, "Attempting to use a null message.", exc);
                throw exc;
            }

            //  Retrieve the proxy manager for the provider service, checking if a provider service ID is set in the message.
            MessageBase mbase = message;
            ITrackerService serviceProxy = _getProxyManager(ref mbase);

            //  Call the proxy manager, the Integration, that will make a call to the implementation of the proxy manager and
            //  return the result of the template service
            if (serviceProxy != null)
            {
                return new EntityTrackerMessage(serviceProxy.GetTemplates(message));
            }
            else
            {
                //  Can't process the message, return original message with result data.
                return new EntityTrackerMessage(message);
            }
        }

        /// <summary>
        /// A generic method to create a task thru the provider implementation.
        /// </summary>
        /// <param name="message">The message to send to the tracking service. See help for a list of message keys and supported values based on specific service provider functionality.</param>
        /// <returns>Returns new task instance of requested type.</returns>
        public IEntityTrackerData CreateTask(TrackerMessageBase message)
        {
            return CreateTask(message, null);
        }

        /// <summary>
        /// A generic method to create a task thru the provider implementation.
        /// </summary>
        /// <param name="message">The message to send to the tracking service. See help for a list of message keys and supported values based on specific service provider functionality.</param>
        /// <param name="owner">The window to own dialogs presented as the result of processing a message.</param>
        /// <returns>Returns new task instance of requested type.</returns>
        public IEntityTrackerData CreateTask(TrackerMessageBase message, IWin32Window owner)
        {
            if (message == null)
            {
                NullReferenceException exc = new NullReferenceException("message cannot be null");
                Log.Exception(this, "CreateTask", EventType.ArgumentError, "Attempting to use a null message.", exc);
                throw exc;
            }

            //  Retrieve the proxy manager for the provider service, checking if a provider service ID is set in the message.
            MessageBase mbase = message;
            ITrackerService serviceProxy = _getProxyManager(ref mbase);

            //  Call the proxy manager, the Integration, that will make a call to the implementation of the proxy manager and
            //  return the result of the template service
            if (serviceProxy != null)
            {
                if (owner != null)
                {
                    // The owner window handle goes to the provider as an Int32 under
                    // "OwnerHandle", so provider dialogs can be parented to it. It is set only
                    // when a provider was found.
                    message.Set("OwnerHandle", owner.Handle.ToInt32());
                }
                return new EntityTrackerMessage(serviceProxy.CreateTask(message));
            }
            else
            {
                //  Can't process the message, return original message with result data.
                return new EntityTrackerMessage(message);
            }
        }

        /// <summary>
        /// A generic method to edit a task thru the provider implementation.
        /// </summary>
        /// <param name="message">The message to send to the tracking service. See help for a list of message keys and supported values based on specific service provider functionality.</param>
        /// <returns>Returns updated task instance of requested type or empty task template on failure with resultant message.</returns>
        public IEntityTrackerData EditTask(TrackerMessageBase message)
        {
            return EditTask(message, null);
        }

        /// <summary>
        /// A generic method to edit a task thru the provider implementation.
        /// </summary>
        /// <param name="message">The message to send to the tracking service. See help for a list of message keys and supported values based on specific service provider functionality.</param>
        /// <param name="owner">The window to own dialogs presented as the result of processing a message.</param>
        /// <returns>Returns updated task instance of requested type or empty task template on failure with resultant message.</returns>
        public IEntityTrackerData EditTask(TrackerMessageBase message, IWin32Window owner)
        {
            if (message == null)
            {
                NullReferenceException exc = new NullReferenceException("message cannot be null");
                Log.Exception(this, "EditTask", EventType.ArgumentError, "Attempting to use a null message.", exc);
                throw exc;
            }

            //  Retrieve the proxy manager for the provider service, checking if a provider service ID is set in the message.
            MessageBase mbase = message;
            ITrackerService serviceProxy = _getProxyManager(ref mbase);

            //  Call the proxy manager, the Integration, that will make a call to the implementation of the proxy manager and
            //  return the result of the template service
            if (serviceProxy != null)
            {
                if (owner != null)
                {
                    message.Set("OwnerHandle", owner.Handle.ToInt32());
                }
                return new EntityTrackerMessage(serviceProxy.EditTask(message));
            }
            else
            {
                //  Can't process the message, return original message with result data.
                return new EntityTrackerMessage(message);
            }
        }

        /// <summary>
        /// A generic method to insert a task thru the provider implementation.
        /// </summary>
        /// <param name="message">The message to send to the tracking service. See help for a list of message keys and supported values based on specific service provider functionality.</param>
        public IEntityTrackerData InsertTask(TrackerMessageBase message)
        {
            return InsertTask(message, null);
        }

        /// <summary>
        /// A generic method to insert a task thru the provider implementation.
        /// </summary>
        /// <param name="message">The message to send to the tracking service. See help for a list of message keys and supported values based on specific service provider functionality.</param>
        /// <param name="owner">The window to own dialogs presented as the result of processing a message.</param>
        public IEntityTrackerData InsertTask(TrackerMessageBase message, IWin32Window owner)
        {
            // InsertTask checks and routes exactly as CreateTask and EditTask do; only the
            // provider call differs.
            if (message == null)
            {
                NullReferenceException exc = new NullReferenceException("message cannot be null");
                Log.Exception(this, "InsertTask", EventType.ArgumentError, "Attempting to use a null message.", exc);
                throw exc;
            }

            //  Retrieve the proxy manager for the provider service, checking if a provider service ID is set in the message.
            MessageBase mbase = message;
            ITrackerService serviceProxy = _getProxyManager(ref mbase);

            //  Call the proxy manager, the Integration, that will make a call to the implementation of the proxy manager and
            //  return the result of the template service
            if (serviceProxy != null)
            {
                if (owner != null)
                {
                    message.Set("OwnerHandle", owner.Handle.ToInt32());
                }
                return new EntityTrackerMessage(serviceProxy.InsertTask(message));
            }
            else
            {
                //  Can't process the message, return original message with result data.
                return new EntityTrackerMessage(message);
            }
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// A generic pattern to get the serviceProxy for this identifier.
        /// </summary>
        /// <param name="message">The message to send to the tracking service. See help for a list of message keys and supported values based on specific service provider functionality.</param>
        /// <returns>The proxyManager or null if the manager was not found - used to determine whether to continue with call or not.</returns>
        private ITrackerService _getProxyManager(ref MessageBase message)
        {
            //  Retrieve the proxy manager for the provider service, checking if a provider service ID is set in the message.
            ProviderServiceBase providerService = null;
            // A non-empty ServiceProviderId selects that specific tracker provider; a null or
            // empty one falls back to the default tracker provider.
            if (message.ServiceProviderId != null && message.ServiceProviderId != string.Empty)
            {
                providerService = IntegrationManager.Instance.GetProviderService(IntegrationService.Tracker, message.ServiceProviderId);
            }
            else
            {
                providerService = IntegrationManager.Instance.GetDefaultProvider(IntegrationService.Tracker);
            }

            //  Make sure the provider service is still installed.  This can very infrequently happen
            //  when a message returns from a bad client providers while the user is at the windows
            //  during authentication.
            if (providerService == null)
            {
                // The failure is written into the message itself, so the wrapped original message
                // carries ServiceNotFound back to ProcessMessage.
                message.Result = MessageResult.ServiceNotFound;
                message.ResultData = "ServiceNotInstalled";
                message.ResultDetails = Language.GetLocalizedMessageString(MessageBoxText.ServiceNotInstalled);
                return null;
            }

            // Returns null as well if the proxy does not implement ITrackerService, but in that
            // case no result is set on the message.
            return IntegrationManager.Instance.GetProxyManager(providerService) as ITrackerService;
        }
        #endregion private methods

        #region utilities
        public DialogResult ProcessMessage(ref IEntityTrackerData message)
        {
            return ProcessMessage(ref message, null);
        }

        public DialogResult ProcessMessage(ref IEntityTrackerData message, IWin32Window owner)
        {
            if (message == null)
            {
                NullReferenceException exc = new NullReferenceException("message cannot be null");
                Log.Exception(this, "ProcessMessage", EventType.ArgumentError, "Attempting to use a null message.", exc);
                throw exc;
            }

            // The cast throws if the tracker data is not a MessageBase; the reply from
            // ProcessMessage is then handled as for any other message.
            MessageBase mbase = (MessageBase)message;
            return MessageUtilities.ProcessMessage(ref mbase, owner);
        }

        /// <summary>String representation of the tracker service manager</summary>
        /// <returns>String representation of the tracker service manager</returns>
        public override string ToString() {return "Tracker Service Manager";}
        #endregion utilities
    }
}
