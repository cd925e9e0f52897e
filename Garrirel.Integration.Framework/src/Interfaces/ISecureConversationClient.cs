/*
 * Gets a security token using write-only credentials and configures a given proxy object.
 */
namespace Garrirel.Integration.Framework.Interfaces
{
    public interface ISecureConversationClient
    {
        bool GetSecurityToken();
        void ConfigureProxy(object proxy);

        string Username { set; }
        string Password { set; }

    }
}
