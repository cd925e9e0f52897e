using System;
using System.Xml.Serialization;
using Garrirel.Integration.Common.AccountingData.Interfaces;

namespace Garrirel.Integration.Common.AccountingData
{
	/// <summary>
	/// Summary description for AccountDataPeriodGroup.
	/// </summary>
	[System.Serializable]
	public class AccountsDataPeriodGroup : IAccountsDataPeriodGroup
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public AccountsDataPeriodGroup()
		{
			// Roundings starts empty, never null, so callers can add to it straight away.
			_roundings = new AccountsDataPeriodGroupRoundingCollection();
		}
		/// <summary>
		/// Exposes the ability to create an AccountsDataPeriodGroup with the specified name
		/// </summary>
		public AccountsDataPeriodGroup(string Name) : this()
		{
			_name = Name;
		}
		/// <summary>
		/// Exposes the ability to create an AccountsDataPeriodGroup with the specified name
		/// </summary>
		public AccountsDataPeriodGroup(Group Name) : this()
		{
			// The name is the enum member name, which is what GetByName(Group) compares against.
			_name = Name.ToString();
		}

		/// <summary>
		/// Display a string representation of the object
		/// </summary>
		/// <returns>A string representation</returns>
		public override string ToString()
		{
            return "Accounting Group '" + _name + "'";
		}

		/// <summary>
		/// The name of the accounting group
		/// </summary>
		public virtual string Name
		{ 
			get { return _name; } 
			set { _name=value; }
		}
		/// <summary>
		/// The collection of roundings for this period group
		/// </summary>
		[XmlIgnore]
		IAccountsDataPeriodGroupRoundingCollection IAccountsDataPeriodGroup.Roundings
		{ 
			get { return _roundings; } 
			set { _roundings=value; }
		}
		/// <summary>
		/// The collection of roundings for this period group
		/// </summary>
		public virtual AccountsDataPeriodGroupRoundingCollection Roundings
		{ 
			// Throws InvalidCastException when the interface setter stored a different
			// implementation.
			get { return (AccountsDataPeriodGroupRoundingCollection)_roundings; } 
			set { _roundings=value; }
		}

		#region protected members
		/// <summary>
		/// The name of this period group
		/// </summary>
		protected string _name;
		/// <summary>
		/// The collection of roundings for this group
		/// </summary>
		protected IAccountsDataPeriodGroupRoundingCollection	_roundings;
		#endregion
	}
}
