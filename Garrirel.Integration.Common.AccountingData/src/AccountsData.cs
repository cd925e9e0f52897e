using System.Xml.Serialization;
using Garrirel.Integration.Common.AccountingData.Interfaces;

namespace Garrirel.Integration.Common.AccountingData
{
	/// <summary>
	/// The core data serialisation class for accounting data
	/// </summary>
	[System.Serializable, XmlInclude(typeof(AccountsDataPeriodCollection))]
	public class AccountsData : IAccountsData
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public AccountsData()
		{
			// Starts with an empty period collection, so Periods is not null on a fresh or
			// deserialised instance.
			_periods = new AccountsDataPeriodCollection();
		}

		/// <summary>
		/// The collection of accounting periods contained in the accounting data
		/// </summary>
		[XmlIgnore]
		IAccountsDataPeriodCollection IAccountsData.Periods
		{
			get { return _periods; }
			set { _periods = value; }
		}
		/// <summary>
		/// The collection of accounting periods contained in the accounting data
		/// </summary>
		public virtual AccountsDataPeriodCollection Periods
		{
			// This concrete property is the one XmlSerializer uses. It throws if the interface
			// setter stored another collection type.
			get { return (AccountsDataPeriodCollection)_periods; }
			set { _periods = value; }
		}

		#region Protected members
		/// <summary>
		/// The collection of accounting data periods
		/// </summary>
		protected IAccountsDataPeriodCollection _periods;
		#endregion
	}
}
