/*
 * Handles entity synchronization requests on the server. Entity retrieval is left to the base
 * class, and its result is reshaped into a change list before it is returned to the caller.
 */
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Base;

using Garrirel.Integration.Common.Messages;

namespace Garrirel.Integration.Server
{
    public class CommonEntityBrokerBusinessActions : Framework.Base.BusinessActions.CommonEntityBrokerBusinessActionsBase
    {
        public CommonEntityBrokerBusinessActions(ICommonEntityBrokerFacade facade) : base(facade)
        { }

        public override EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message)
        {
            // Expects the base result to be an EntitySynchronizationMessage; any other non-null
            // type makes this cast throw InvalidCastException. The result is wrapped in a data
            // message before the change list is built.
            return Common.Messages.Utilities.BuildChangeList(new EntitySynchronizationDataMessage((EntitySynchronizationMessage)base.GetEntities(message)));
        }
    }
}
