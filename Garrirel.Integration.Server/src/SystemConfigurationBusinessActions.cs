/*
 * Server-side business actions for system configuration. The class adds no members of its own, so
 * every operation is inherited from the base class, which is given the facade.
 */
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Server
{
    public class SystemConfigurationBusinessActions : Framework.Base.BusinessActions.SystemConfigurationBusinessActionsBase
    {
        public SystemConfigurationBusinessActions(ISystemConfigurationFacade facade)
            : base(facade)
        { }
    }
}
