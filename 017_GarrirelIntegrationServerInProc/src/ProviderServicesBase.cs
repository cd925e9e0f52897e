namespace Garrirel.Integration.Server.InProc
{
    using Garrirel.Integration.Framework.Interfaces.Services;

    /// <summary>
    /// Provider services endpoint; all behaviour comes from InProcBase.
    /// </summary>
    public abstract class ProviderServicesBase : InProcBase, IProviderServicesService
    {

    }
}
