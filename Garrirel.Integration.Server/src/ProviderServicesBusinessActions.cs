/*
 * Server-side business actions for provider services. The constructor only hands the injected
 * facade to the base class, and every operation is inherited from it unchanged.
 */
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Server
{
    public class ProviderServicesBusinessActions : Framework.Base.BusinessActions.ProviderServicesBusinessActionsBase
    {
        public ProviderServicesBusinessActions(IProviderServicesFacade facade)
            : base(facade)
        { }
    }
}
