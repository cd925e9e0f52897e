namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IUserContext
    {
        /// <summary>
        /// The username currently used to logon to an online systems, supplied 
        /// either as a windows username or the currently logged on principal.
        /// </summary>
        string Username { get; set; }

    }
}
