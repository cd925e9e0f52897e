namespace Garrirel.Integration.Server.InProc
{
    using Garrirel.Integration.Framework.Interfaces.Services;

    /// <summary>
    /// System configuration endpoint; all behaviour comes from InProcBase.
    /// </summary>
    public abstract class SystemConfigurationBase : InProcBase, ISystemConfigurationService
    {

    }
}
