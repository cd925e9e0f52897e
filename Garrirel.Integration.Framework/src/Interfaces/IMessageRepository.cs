/*
 * Describes a keyed store of messages with read and unread tracking, expiry settings and events
 * for additions and state changes. For any key, CurrentState reports one of Empty, Request, Unread
 * or Read.
 */
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IMessageRepository
    {
        event RepositoryUpdated MessageAdded;
        event RepositoryUpdated StateChanged;

        int ExpiryPeriod { get; set; }
        int ExpiryCheck { get; set; }

        MessageBase Get(string key);
        void ClearAll();
        void Clear(string key);
        void MarkAsRead(string key);
        void MarkAsUnread(string key);
        string[] GetUnreadMessageKeys();
        RepositoryState CurrentState(string key);
    }

    public delegate void RepositoryUpdated(object sender, MessageRepositoryEventArgs e);
}
