/*
 * Serves task and template reads and task creation, editing and insertion in process. Each call
 * makes the message the request context's current message, finds the provider instance for it, and
 * keeps that instance in the inherited _provider field. It then signs in through that provider's
 * authentication provider and, if sign-in succeeds, lets TrackerBusinessActions built over the
 * provider's facade produce the message returned. On every path that does not throw, the returned
 * message carries the server time.
 */
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Server.InProc
{
/// <summary>
/// Tracker endpoint: each call signs the user in to the provider and hands the message to
/// the provider's business facade through the business actions.
/// </summary>
public abstract class TrackerBase : InProcBase, ITrackerService
    {
        public TrackerMessageBase GetTasks(TrackerMessageBase message)
        {
            RequestContext.Message = message;
            // _provider is replaced on each call, so it refers only to the provider of the latest
            // request on this instance.
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    // The cast throws InvalidCastException when the provider's facade does not
                    // implement ITrackerFacade, and the exception leaves the method before any
                    // stamp is set.
                    TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)_provider.BusinessFacade);
                    // The action's result replaces message, so a null result makes the stamp below
                    // throw NullReferenceException.
                    message = actions.GetTasks(message);
                }
            }

            // With no provider or a failed sign-in, this stamp is the only change this method
            // makes to the incoming message.
            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        public TrackerMessageBase GetTemplates(TrackerMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)_provider.BusinessFacade);
                    message = actions.GetTemplates(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        public TrackerMessageBase CreateTask(TrackerMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)_provider.BusinessFacade);
                    message = actions.CreateTask(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        public TrackerMessageBase EditTask(TrackerMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)_provider.BusinessFacade);
                    message = actions.EditTask(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        /// <summary>
        /// InsertTask follows the same path as CreateTask and differs only in the action method it
        /// calls.
        /// </summary>
        public TrackerMessageBase InsertTask(TrackerMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)_provider.BusinessFacade);
                    message = actions.InsertTask(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }
    }
}
