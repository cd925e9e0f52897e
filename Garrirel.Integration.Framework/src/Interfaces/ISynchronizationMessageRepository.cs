/*
 * Mirrors IMessageRepository for synchronization messages, returning IEntitySynchronizationData
 * while keeping the same events, expiry settings and read-state operations.
 */
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface ISynchronizationMessageRepository
    {
        event RepositoryUpdated MessageAdded;
		event RepositoryUpdated StateChanged;

		int ExpiryPeriod { get; set; }
		int ExpiryCheck { get; set; }
		IEntitySynchronizationData Get(string key);
		/// <summary>
		/// This overload takes a message that has already been handled along with the key.
		/// </summary>
		IEntitySynchronizationData Get(string key, IEntitySynchronizationData handledMessage);
		void ClearAll();
		void Clear(string key);
		void MarkAsRead(string key);
		void MarkAsUnread(string key);
		string[] GetUnreadMessageKeys();
		RepositoryState CurrentState(string key);
    }

}
