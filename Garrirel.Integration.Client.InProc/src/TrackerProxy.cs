/*
 * Gives the Tracker service an in-process client surface by passing each interface call by name to
 * the inherited Invoke. The constructors bind the base to IntegrationService.Tracker, with or
 * without a user token. Tracker operations cast Invoke's MessageBase result to TrackerMessageBase.
 */
using System.Xml.Xsl;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Client.InProc
{
    public class TrackerProxy : InProcProxyBase, ITrackerService, IIntegrationService
    {
        /// <summary>
        /// Without a token, the base is created with only the service kind and assembly name.
        /// </summary>
        public TrackerProxy(string assemblyName)
            : base(IntegrationService.Tracker, assemblyName)
        {
        }

        public TrackerProxy(string assemblyName, UserTokenBase userToken)
            : base(IntegrationService.Tracker, assemblyName, userToken)
        {
        }

        #region IIntegrationService Members

        public MessageBase GetCapabilities(MessageBase message)
        {
            // The operation name is a string literal, so renaming this method does not change what
            // is invoked.
            return (Invoke("GetCapabilities", message));
        }

        public MessageBase Ping(MessageBase message)
        {
            return (Invoke("Ping", message));
        }

        #endregion IIntegrationService Members

        #region ITrackerService Members

        public TrackerMessageBase GetTasks(TrackerMessageBase message)
        {
            // The cast throws InvalidCastException if Invoke returns a message that is not a
            // TrackerMessageBase, because nothing here catches it.
            return (TrackerMessageBase) Invoke("GetTasks", message);
        }

        public TrackerMessageBase GetTemplates(TrackerMessageBase message)
        {
            return (TrackerMessageBase) Invoke("GetTemplates", message);
        }

        public TrackerMessageBase CreateTask(TrackerMessageBase message)
        {
            // Like the other tracker calls, this adds no null check or error handling of its own
            // and relies entirely on Invoke.
            return (TrackerMessageBase) Invoke("CreateTask", message);
        }

        public TrackerMessageBase EditTask(TrackerMessageBase message)
        {
            return (TrackerMessageBase) Invoke("EditTask", message);
        }

        public TrackerMessageBase InsertTask(TrackerMessageBase message)
        {
            // InsertTask is a separate operation name from CreateTask, so each literal has to
            // match its own operation.
            return (TrackerMessageBase) Invoke("InsertTask", message);
        }

        #endregion ITrackerService Members
    }
}
