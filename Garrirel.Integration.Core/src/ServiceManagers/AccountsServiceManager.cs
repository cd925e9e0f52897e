using System;
using System.Windows.Forms;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.ServiceManagers;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;
using Garrirel.Integration.Client.UI;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base.Messages;


namespace Garrirel.Integration.Core.ServiceManagers
{
	/// <summary>
	/// Undocumented 
	/// </summary>
	public sealed class AccountsServiceManager : IAccountsServiceManager
	{
		/// <summary>
		/// Prevents a default instance of the <see cref="AccountsServiceManager"/> class from being created.  
		/// Callers should access the Manager via the 
		/// <see cref="IntegrationManager.GetAccountsServiceManager">IntegrationManager.GetAccountsServiceManager</see> method.
		/// </summary>
		internal AccountsServiceManager()
		{
		}

		#region Accounts Selection UI

		/// <summary>
		/// Opens a dialogue for selecting the accounting period.
		/// </summary>
		/// <param name="message">Accounting periods data message</param>
		/// <returns>The selected accounting period.</returns>
		public IEntityAccountsData Select(AccountsDataMessageBase message)
		{
			return Select(message, null);
		}

		/// <summary>
		/// Opens a dialogue for selecting the accounting period.
		/// </summary>
		/// <param name="message">Accounting periods data message</param>
		/// <param name="owner">An <see cref="IWin32Window">IWin32Window</see> that will own the modal dialog 
		/// box.</param>
		/// <returns>The selected accounting period.</returns>
		public IEntityAccountsData Select(AccountsDataMessageBase message, IWin32Window owner)
		{
			if (message == null)
			{
				System.NullReferenceException ex = new System.NullReferenceException("message cannot be null");
				Log.Exception(this,
					"Select", 
					EventType.ExceptionNoUi, 
					"Attempting to use a null message.", 
					ex);
				
				throw ex;
			}

			// With no default AccountsData provider the user sees a warning box, and the message
			// comes back marked ServiceNotAvailable instead of opening the dialog.
			if (IntegrationManager.Instance.GetDefaultProvider(IntegrationService.AccountsData) == null)
			{
				MoreDetailsMessageBox.Show(owner, MessageBoxText.AccountsModuleNotInstalled, MessageBoxExpandedText.AccountsModuleNotInstalled, MessageBoxIcon.Warning, MessageBoxButtons.OK, message);
				message.Result = MessageResult.ServiceNotAvailable;

				message.ResultData = "ServiceNotInstalled";
				message.ResultDetails = Language.GetLocalizedMessageString(MessageBoxText.AccountsModuleNotInstalled);

				// A wrapped message is returned here, never null, so callers must check Result to
				// tell this apart from a selection.
				return new EntityAccountsDataMessage(message);
			}

			using (SelectAccountingPeriod accountsForm = new SelectAccountingPeriod(IntegrationManager.Instance, message))
			{
				accountsForm.ShowDialog(owner);

				// The form can replace the message, so the result is read from the form and not
				// from the argument.
				message = accountsForm.AccountsMessage;

				// Null is returned only when the user cancels.
				if (message.Result == MessageResult.Cancel)
				{
					return null;
				}

				return new EntityAccountsDataMessage(message);
			}
		}

		#endregion

		#region Accounts actions

		/// <summary>
		/// Retrieves an IntegrationEntity that exists in accounts, from the accounts data service for the chosen provider.
		/// </summary>
		/// <param name="message">Accounts data message.</param>
		/// <returns>IntegrationEntity that exists in accounts.</returns>
		public IEntityAccountsData GetAccountsData(AccountsDataMessageBase message)
		{
			if (message == null)
			{
				NullReferenceException ex = new NullReferenceException("message cannot be null");
				Log.Exception(this,
					"GetAccountsData", 
					EventType.ExceptionNoUi, 
					"Attempting to use a null message.", 
					ex);
				
				throw ex;
			}

			// Same missing-module handling as Select, but with no message box, so it is quiet for
			// non-UI callers.
			if (IntegrationManager.Instance.GetDefaultProvider(IntegrationService.AccountsData) == null)
			{
				message.Result = MessageResult.ServiceNotAvailable;
				message.ResultData = "ServiceNotInstalled";
				message.ResultDetails = Language.GetLocalizedMessageString(MessageBoxText.AccountsModuleNotInstalled);

				return new EntityAccountsDataMessage(message);
			}

			// Throws NullReferenceException if the proxy does not implement IAccountsDataService.
			IAccountsDataService accountsdata = IntegrationManager.Instance.GetProxyManager(IntegrationManager.Instance.GetDefaultProvider(IntegrationService.AccountsData)) as IAccountsDataService;
			AccountsDataMessageBase responseMessage = accountsdata.GetAccountsData(message);

			// A null reply is turned into the request message marked ServiceNotAvailable with
			// ResultData "Null", so callers always get a wrapped message back.
			if (responseMessage == null)
			{
				responseMessage = message;
				message.Result = MessageResult.ServiceNotAvailable;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
			}
			return new EntityAccountsDataMessage(responseMessage);
		}

		/// <summary>
		/// Retrieves available accounting periods from the accounts data service for the chosen provider.
		/// </summary>
		/// <param name="message">Accounts data message.</param>
		/// <returns>IntegrationEntity that exists in accounts.</returns>
		public IEntityAccountsData GetAccountingPeriods(AccountsDataMessageBase message)
		{
			if (message == null)
			{
				NullReferenceException ex = new NullReferenceException("message cannot be null");
				Log.Exception(this,
					"GetAccountingPeriods", 
					EventType.ExceptionNoUi, 
					"Attempting to use a null message.", 
					ex);
				
				throw ex;
			}

			if (IntegrationManager.Instance.GetDefaultProvider(IntegrationService.AccountsData) == null)
			{
				message.Result = MessageResult.ServiceNotAvailable;
				message.ResultData = "ServiceNotInstalled";
				message.ResultDetails = Language.GetLocalizedMessageString(MessageBoxText.AccountsModuleNotInstalled);

				return new EntityAccountsDataMessage(message);
			}

			IAccountsDataService accountsdata = IntegrationManager.Instance.GetProxyManager(IntegrationManager.Instance.GetDefaultProvider(IntegrationService.AccountsData)) as IAccountsDataService;
			AccountsDataMessageBase responseMessage = accountsdata.GetAccountingPeriods(message);

			// Same null-reply handling as GetAccountsData.
			if (responseMessage == null)
			{
				responseMessage = message;
				message.Result = MessageResult.ServiceNotAvailable;
				message.ResultData = "Null";
				message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
			}
			return new EntityAccountsDataMessage(responseMessage);
		}

		#endregion

		#region Process messages

		/// <summary>
		/// Manages accounts specific messages.
		/// </summary>
		/// <param name="message">Message to process.</param>
		public DialogResult ProcessMessage(ref IEntityAccountsData message)
		{
			return ProcessMessage(ref message, null);
		}

		/// <summary>
		/// Manages accounts specific messages.
		/// </summary>
		/// <param name="message">Message to process.</param>
		/// <param name="owner">Dialog owner.</param>
		public DialogResult ProcessMessage(ref IEntityAccountsData message, IWin32Window owner)
		{
			if (message == null)
			{
				NullReferenceException ex = new NullReferenceException("message cannot be null");
				Log.Exception(this, "ProcessMessage", EventType.ExceptionNoUi, "Attempting to use a null message.", ex);
				
				throw ex;
			}

			// Throws InvalidCastException if the implementation is not a MessageBase. Any
			// replacement of messageBase made by the processor is not copied back into message.
			MessageBase messageBase = (MessageBase) message;
			
			return MessageUtilities.ProcessMessage(ref messageBase, owner);
		}

		#endregion

		#region ToString method

		/// <summary>
		/// Return the ToString functionality of this object
		/// </summary>
		public override string ToString()
		{
			return "AccountsData Service Manager";
		}

		#endregion
	}
}
