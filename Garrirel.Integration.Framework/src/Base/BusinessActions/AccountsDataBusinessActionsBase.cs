/*
 * Serves accounts data and accounting period requests by passing each message unchanged to the
 * facade given at construction and returning the facade's reply. Both methods are virtual, so a
 * subclass can add work before or after the facade call.
 */
#region USING DIRECTIVES

using System.Windows.Forms;

using Garrirel.Integration.Common.AccountingData;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Interfaces.Facades;

#endregion

namespace Garrirel.Integration.Framework.Base.BusinessActions
{
	/// <summary>
	/// This is the base accounts data business actions class.
	/// </summary>
	public abstract class AccountsDataBusinessActionsBase : IAccountsDataService
	{
		protected IAccountsDataFacade _accountsDataFacade;

		/// <summary>
		/// The facade is stored as given without a null check, so a null facade only fails once a
		/// request is made.
		/// </summary>
		protected AccountsDataBusinessActionsBase(IAccountsDataFacade facade)
		{
			_accountsDataFacade = facade;
		}

		public virtual AccountsDataMessageBase GetAccountsData(AccountsDataMessageBase message)
		{
			return _accountsDataFacade.GetAccountsData(message);
		}

		public virtual AccountsDataMessageBase GetAccountingPeriods(AccountsDataMessageBase message)
		{
			return _accountsDataFacade.GetAccountingPeriods(message);
		}
	}
}
