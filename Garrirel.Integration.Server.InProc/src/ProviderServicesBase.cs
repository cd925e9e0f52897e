namespace Garrirel.Integration.Server.InProc
{
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Interfaces.Facades;
    using Garrirel.Integration.Framework.Interfaces.Services;

    /// <summary>
    /// Provider services endpoint: each call signs the user in to the provider and hands the message to
    /// the provider's business facade through the business actions.
    /// </summary>
    public abstract class ProviderServicesBase : InProcBase, IProviderServicesService
    {
        public ProviderServicesMessageBase GetProviderServices(ProviderServicesMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    ProviderServicesBusinessActions actions = new ProviderServicesBusinessActions((IProviderServicesFacade)_provider.BusinessFacade);
                    message = actions.GetProviderServices(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }
    }
}
