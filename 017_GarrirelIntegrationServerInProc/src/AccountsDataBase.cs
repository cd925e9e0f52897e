namespace Garrirel.Integration.Server.InProc
{
    using Garrirel.Integration.Framework.Interfaces.Services;

    /// <summary>
    /// Accounts data endpoint; all behaviour comes from InProcBase.
    /// </summary>
    public abstract class AccountsDataBase : InProcBase, IAccountsDataService
    {

    }
}
