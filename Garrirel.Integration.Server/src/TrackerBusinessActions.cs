/*
 * Server-side business actions for the tracker. The class adds no members of its own, so every
 * operation is inherited from the base class, which receives the facade.
 */
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Server
{
    public class TrackerBusinessActions : Framework.Base.BusinessActions.TrackerBusinessActionsBase
    {
        public TrackerBusinessActions(ITrackerFacade facade) : base(facade) { }
    }
}
