using System;
using System.Timers;
using System.Collections;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework
{
    /// <summary>
    /// Global messge repository that holds the messages used/used in the lifespan of the application.
    /// </summary>
    public class MessageRepository : IMessageRepository, IDisposable
    {
		/// <summary>
		/// Access lock for thread safety concerns.
		/// </summary>
		protected static readonly object ACCESSLOCK = new object();

        /// <summary>
        /// Hashtable with keys and messages
        /// </summary>
        protected Hashtable _messages;
        /// <summary>
        /// Hashtable with states keyed on keys
        /// </summary>
        protected Hashtable _messageStates;
        /// <summary>
        /// Expiry period in minutes. Default one minute.
        /// </summary>
        protected int _expiryPeriod;
        /// <summary>
        /// Timer that defaults to minute inetrvals reminding all new messages to check for expired messages.
        /// </summary>
        protected Timer _expiryTimer;
        /// <summary>
        /// Expiry check time in minutes. default all minute.
        /// </summary>
        protected int _expiryCheck;

        /// <summary>
        /// Event handler fired on new request/response messages being added to the repository.
        /// </summary>
        public event RepositoryUpdated MessageAdded;
        /// <summary>
        /// Event handler fired on messages being marked as read. These events will never be fired for messages added to the repository through AddRequest or AddResponse
        /// </summary>
        public event RepositoryUpdated StateChanged;

        /// <summary>
        /// Property with Expiry Period.
        /// </summary>
        public int ExpiryPeriod
        {
            get 
            {
				// ACCESSLOCK is static, so all repository instances share one lock, and one
				// instance's expiry check blocks the others.
				lock (ACCESSLOCK)
				{
					return _expiryPeriod;
				}
			}
            set 
            {
				lock(ACCESSLOCK)
				{
					_expiryPeriod = value;
				}
			}
        }

		/// <summary>
		/// Property with Expiry Check.
		/// </summary>
		public int ExpiryCheck
		{
			get 
            {
				lock (ACCESSLOCK)
				{
					return _expiryCheck;
				}
			}
			set 
            {
				lock (ACCESSLOCK)
				{
					_expiryCheck = value;
					// Minutes are converted to milliseconds, so 5 gives 300000. Zero or less makes
					// Timer.Interval throw, and from 35792 minutes upward the int product
					// overflows to a negative value.
					_expiryTimer.Interval = _expiryCheck * 60000;
				}
			}
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        public MessageRepository()
        {
            _messages = new Hashtable();
            _messageStates = new Hashtable();
            
            _expiryPeriod = 1;
            _expiryCheck = 1;
            // The timer starts at construction. Elapsed fires on a thread-pool thread, which is
            // why every member takes the lock.
            _expiryTimer = new Timer(_expiryCheck * 60000);
            _expiryTimer.Elapsed += new ElapsedEventHandler(_checkForExpiredMessages);
            _expiryTimer.Enabled = true;
        }

        /// <summary>
        /// Add a request message to the repository.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>key</returns>
        public virtual string AddRequest(MessageBase message)
        {
			lock (ACCESSLOCK)
			{
				// Keys come from the message's EntityId. When no string id is present, a new Guid
				// is generated and written back into the message.
				string key = _getKey(ref message);
				_messages[key] = message;
				// Overwrites any existing state, Read included, and raises no event.
				_messageStates[key] = RepositoryState.Request;
				return key;
			}
        }

        /// <summary>
        /// Add a response message to the repository.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>key</returns>
        public virtual string AddResponse(MessageBase message)
        {
			lock (ACCESSLOCK)
			{
				string key = _getKey(ref message);
				// A response for a key already marked Read is dropped, but its key is still
				// returned.
				if (!_messageStates.ContainsKey(key) || _messageStates[key] == null || (RepositoryState)_messageStates[key] != RepositoryState.Read)
				{
					_messages[key] = message;
					_messageStates[key] = RepositoryState.Unread;
					if (this.MessageAdded != null)
					{
						// Handlers run while the lock is held. Calling back into the repository on
						// the same thread re-enters the lock, but other threads wait until the
						// handler returns.
						this.MessageAdded(this, new MessageRepositoryEventArgs(key, RepositoryState.Unread));
					}
				}
				return key;
			}
        }

		/// <summary>
		/// Gets a message from the respository.
		/// </summary>
		/// <param name="key"></param>
		/// <returns>message</returns>
		/// <remarks>This will mark the message as read.</remarks>
		public virtual Garrirel.Integration.Framework.Base.Messages.MessageBase Get(string key)
		{
			lock (ACCESSLOCK)
			{
				if(_messages[key] != null)
				{
					// Marks the message Read without raising StateChanged.
					_messageStates[key] = RepositoryState.Read;
					return _messages[key] as MessageBase;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Clears all messages
		/// </summary>
		public virtual void ClearAll()
		{
			lock (ACCESSLOCK)
			{
				_messages.Clear();
				_messageStates.Clear();
			}
		}

		/// <summary>
		/// Clears a message.
		/// </summary>
		public virtual void Clear(string key)
		{
			lock (ACCESSLOCK)
			{
				if (_messages.Contains(key))
				{
					// The entry is nulled, not removed, so the key stays. CurrentState reports
					// Empty, the unread list skips it, and the expiry check never removes it.
					_messages[key] = null;
					_messageStates[key] = null;
				}
			}
		}

		/// <summary>
		/// Marks a message as read.
		/// </summary>
		/// <param name="key"></param>
		public virtual void MarkAsRead(string key)
		{
			lock (ACCESSLOCK)
			{
				if(_messages[key] != null)
				{
					// The non-null message check above guarantees a state exists, so this unboxing
					// cast does not meet null.
					if((RepositoryState)_messageStates[key] != RepositoryState.Read)
					{
						_messageStates[key] = RepositoryState.Read;
						if(this.StateChanged != null)
						{
							this.StateChanged(this, new MessageRepositoryEventArgs(key, RepositoryState.Read));
						}
					}
				}
			}
		}

		/// <summary>
		/// Marks a message as unread.
		/// </summary>
		/// <param name="key"></param>
		public virtual void MarkAsUnread(string key)
		{
			lock (ACCESSLOCK)
			{
				if(_messages[key] != null)
				{
					if((RepositoryState)_messageStates[key] != RepositoryState.Unread)
					{
						_messageStates[key] = RepositoryState.Unread;
						if(this.StateChanged != null)
						{
							this.StateChanged(this, new MessageRepositoryEventArgs(key, RepositoryState.Unread));
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets all unread messages.
		/// </summary>
		/// <returns>list of keys that have the repository state set to "unread".</returns>
		public virtual string[] GetUnreadMessageKeys()
		{
			lock (ACCESSLOCK)
			{
				System.Collections.ArrayList foundKeys = new ArrayList();
				foreach (string key in _messages.Keys)
				{
					if (_messageStates[key] != null && (RepositoryState)_messageStates[key] == RepositoryState.Unread)
					{
						foundKeys.Add(key);
					}
				}
				return foundKeys.ToArray(typeof (string)) as string[];
			}
		}

        /// <summary>
        /// Gets the state of the message at the specified key
        /// </summary>
        /// <param name="key">key of the message to check</param>
        /// <returns>state if a state is set, <see cref="RepositoryState.Empty"/> when the state of the specified key is null.</returns>
        public RepositoryState CurrentState(string key)
        {
			lock (ACCESSLOCK)
			{
				object state = _messageStates[key];
				if (state != null)
				{
					return (RepositoryState) state;
				}
				else
				{
					return RepositoryState.Empty;
				}
			}
        }

        /// <summary>
        /// Determines the key for a message.
        /// </summary>
        /// <param name="message">message to determine key for.</param>
        /// <returns>the key for this message.</returns>
        protected virtual string _getKey(ref MessageBase message)
        {
            // A message whose EntityId is missing or not a string gets a new Guid key. A null
            // message passes this check but fails at Set.
            object entityId = message != null ? message.Get("EntityId") : null;

            string storeId = null;
            if (entityId != null && entityId is string)
            {
                storeId = entityId as string;
            }
            if (storeId == null)
            {
                storeId = Guid.NewGuid().ToString();
                message.Set("EntityId", storeId);
            }
            return storeId;
        }

        /// <summary>
        /// Checks the messages for expired messages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void _checkForExpiredMessages(object sender, ElapsedEventArgs e)
        {
			lock (ACCESSLOCK)
			{
				// A list of expired messages.
				ArrayList expiredMessageKeys = new ArrayList();

				// Traverse messages
				foreach (string key in _messages.Keys)
				{
					MessageBase msg = _messages[key] as MessageBase;
					if (msg != null)
					{
						// Read messages never expire. Other messages expire by their client
						// timestamp. With a period of 1 and a check of 1, a message stamped 10:00
						// is removable after 10:01 and is gone by about 10:02.
						if ((RepositoryState) _messageStates[key] != RepositoryState.Read)
						{
							if (msg.ClientTimeStamp.AddMinutes(_expiryPeriod) < DateTime.Now)
							{
								expiredMessageKeys.Add(key);
							}
						}
					}
				}

				// Clean up expired messages.
				if (expiredMessageKeys.Count > 0)
				{
					foreach (string key in expiredMessageKeys)
					{
						_messages.Remove(key);
						_messageStates.Remove(key);
					}
				}
			}
        }

        #region IDisposable Members

        /// <summary>
        /// Garbage collection: disposes of this shared instance.
        /// </summary>
        public void Dispose()
        {
			lock (ACCESSLOCK)
			{
				// Later calls that touch the tables throw, because they are null after this point.
				_messages = null;
				_messageStates = null;
				if(_expiryTimer != null) 
				{ 
					_expiryTimer.Dispose(); 
				}
				// Prevents the finalizer from running Dispose a second time.
				GC.SuppressFinalize(this);
			}
        }

        /// <summary>
        /// Disposes of this shared instance on garbage collection.
        /// </summary>
        ~MessageRepository()
        {
            Dispose();
        }

        /// <summary>
        /// ToString.
        /// </summary>
        /// <returns>string representation of this message repository.</returns>
        public override string ToString()
        {
            // Count is read outside the lock. GetUnreadMessageKeys then takes the lock on its own.
            return Functions.Strings.Append("Message repository with ", _messages.Count.ToString(), " messages, ", GetUnreadMessageKeys().Length.ToString(), " unread");
        }

        #endregion
    }
}
