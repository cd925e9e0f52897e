/*
 * Fronts the accounts service: Select and the data and period calls return IEntityAccountsData,
 * and ProcessMessage takes it by ref and returns a DialogResult; IWin32Window overloads accept an
 * owner window.
 */
using System.Windows.Forms;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.ServiceManagers
{
	public interface IAccountsServiceManager
	{
		IEntityAccountsData Select(AccountsDataMessageBase message);
		IEntityAccountsData Select(AccountsDataMessageBase message, IWin32Window owner);
		IEntityAccountsData GetAccountsData(AccountsDataMessageBase message);
		IEntityAccountsData GetAccountingPeriods(AccountsDataMessageBase message);
		DialogResult ProcessMessage(ref IEntityAccountsData message);
		DialogResult ProcessMessage(ref IEntityAccountsData message, IWin32Window owner);
	}
}
