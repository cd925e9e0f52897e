/*
 * Specializes the message repository for entity synchronization messages. Add and get calls cast
 * between IEntitySynchronizationData and MessageBase, and keys are built from each message's
 * subject entity rather than from the message itself.
 */
#region USING DIRECTIVES

using System;
using System.Runtime.CompilerServices;

using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;

using Garrirel.Integration.Framework.Functions;

#endregion

namespace Garrirel.Integration.Framework
{
	/// <summary>
	/// This is the SynchronizationMessageRepository class.
	/// </summary>
	public class SynchronizationMessageRepository : MessageRepository, ISynchronizationMessageRepository
	{
		public SynchronizationMessageRepository()
		{
		}

		/// <summary>
		/// The argument must also be a MessageBase, or the cast throws.
		/// </summary>
		public string AddRequest(IEntitySynchronizationData message)
		{
			return base.AddRequest((MessageBase)message);
		}

		public string AddResponse(IEntitySynchronizationData message)
		{
			return base.AddResponse((MessageBase)message);
		}

		public new IEntitySynchronizationData Get(string key)
		{
			return base.Get(key) as IEntitySynchronizationData;
		}

		/// <summary>
		/// Copies the stored message's Properties and Version onto the caller's message and returns
		/// that message. An unknown key returns null and leaves the caller's message untouched.
		/// </summary>
		public new IEntitySynchronizationData Get(string key, IEntitySynchronizationData handledMessage)
		{
			MessageBase message = base.Get(key);

			if (message != null)
			{
				((MessageBase)handledMessage).Properties = message.Properties;
				((MessageBase)handledMessage).Version = message.Version;
				return handledMessage;
			}

			return null;
		}

		protected override string _getKey(ref MessageBase message)
		{
			// The message must be an EntitySynchronizationMessageBase; the base repository builds
			// the key from its subject entity.
			MessageBase guest = ((EntitySynchronizationMessageBase)message).SubjectEntity;
			
			return base._getKey (ref guest);
		}

		#region BUILT-INS

		public override string ToString()
		{
			// For example, three stored messages with one unread give "Synchronization Message
			// repository with 3 messages, 1 unread".
			return Strings.Append
				(
					"Synchronization Message repository with ",
					_messages.Count.ToString(),
					" messages, ",
					this.GetUnreadMessageKeys().Length.ToString(),
					" unread"
				);
		}

		#endregion
	}
}
