using System;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces
{
    /// <summary>
    /// One live connection to a provider, pairing its authentication with its business facade.
    /// </summary>
    public interface IServiceProviderInstance : IDisposable
    {
        AuthenticationProviderBase AuthenticationProvider { get; }
        Facades.IBusinessFacade BusinessFacade { get; }
        /// <summary>
        /// This method is used to test that the service is alive and well and that 
        /// we can orient to it
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        MessageBase Ping(MessageBase message);
    }
}
