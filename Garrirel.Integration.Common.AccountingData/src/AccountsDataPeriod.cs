using System;
using System.Xml.Serialization;
using Garrirel.Integration.Common.AccountingData.Interfaces;

namespace Garrirel.Integration.Common.AccountingData
{
	/// <summary>
	/// Summary description for AccountsDataPeriod.
	/// </summary>
	[System.Serializable]
	public class AccountsDataPeriod : IAccountsDataPeriod
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public AccountsDataPeriod()
		{
			// The defaults span the widest range DateTime allows, until a caller sets real dates.
			_startDate = DateTime.MinValue;
			_endDate = DateTime.MaxValue;
			_groups = new AccountsDataPeriodGroupCollection();
		}
		/// <summary>
		/// Exposes the ability to create an Accounting Period that spans the supplied dates
		/// </summary>
		/// <param name="StartDate">The beginning of the accounting period</param>
		/// <param name="EndDate">The end of the accounting period</param>
		public AccountsDataPeriod(DateTime StartDate, DateTime EndDate) : this()
		{
			// No check that StartDate is not after EndDate.
			_startDate = StartDate;
			_endDate = EndDate;
		}


		/// <summary>
		/// Display a string representation of the object
		/// </summary>
		/// <returns>A string representation</returns>
		public override string ToString()
		{
            // ToShortDateString follows the current culture, so this text differs between
            // machines.
            return "Accounting Period " + _startDate.ToShortDateString() + " - " + _endDate.ToShortDateString();
		}

		/// <summary>
		/// The accounting period's start date
		/// </summary>
		public virtual DateTime StartDate
		{
			get { return _startDate; }
			set { _startDate = value; }
		}
		/// <summary>
		/// The accounting period's end date
		/// </summary>
		public virtual DateTime EndDate
		{
			get { return _endDate; }
			set { _endDate = value; }
		}
		/// <summary>
		/// The collection of contained accounting data groups for this accounting period
		/// </summary>
		[XmlIgnore]
		IAccountsDataPeriodGroupCollection IAccountsDataPeriod.Groups 
		{
			// Accepts any implementation, but the public Groups getter casts to the concrete type
			// and throws InvalidCastException if another type was set here.
			get { return _groups; }
			set { _groups = value; }
		}
		/// <summary>
		/// The collection of contained accounting data groups for this accounting period
		/// </summary>
		public virtual AccountsDataPeriodGroupCollection Groups
		{
			// A direct cast: it yields null when _groups is null and throws on a foreign
			// implementation. XmlSerializer reads and writes through this property.
			get { return (AccountsDataPeriodGroupCollection)_groups; }
			set { _groups = value; }
		}

		#region protected members
		/// <summary>
		/// The period start
		/// </summary>
		protected DateTime _startDate;
		/// <summary>
		/// The period end
		/// </summary>
		protected DateTime _endDate;
		/// <summary>
		/// The collection of account groups for this period
		/// </summary>
		protected IAccountsDataPeriodGroupCollection _groups;
		#endregion
	}
}
