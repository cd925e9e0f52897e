/*
 * Message type that joins the accounts data message with the entity accounts data interface, and
 * can be built from a base accounts data message.
 */
using System;
using Garrirel.Integration.Framework.Interfaces;

namespace Garrirel.Integration.Common.Messages
{
	public class EntityAccountsDataMessage : Garrirel.Integration.Common.Messages.AccountsDataMessage, IEntityAccountsData
	{
		public EntityAccountsDataMessage()
		{
		}

		public EntityAccountsDataMessage(Framework.Base.Messages.AccountsDataMessageBase message)
		{
			this.Properties   = message.Properties;
			this.Version      = message.Version;
		}
	}
}
