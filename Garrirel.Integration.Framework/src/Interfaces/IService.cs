/*
 * Resolves the service provider instance that should handle a given message.
 */
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IService
    {
        IServiceProviderInstance GetProviderInstance(MessageBase message);
    }
}
