using System.Xml.Serialization;
using Garrirel.Integration.Common.AccountingData.Interfaces;

namespace Garrirel.Integration.Common.AccountingData
{
	/// <summary>
	/// Summary description for AccountsDataPeriodItem.
	/// </summary>
	[System.Serializable]
	public class AccountsDataPeriodItem : IAccountsDataPeriodItem
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public AccountsDataPeriodItem()
		{
			// Sub items start as an empty collection, so SubItems is never null unless a caller
			// sets it.
			_subItems = new AccountsDataPeriodItemsCollection();
		}
		/// <summary>
		/// Generic constructor, sets code, name and value
		/// </summary>
		public AccountsDataPeriodItem(string Code, string Name, decimal Value) : this()
		{
			// Code, Name and Value are stored as given. Null and duplicate codes are not checked.
			_code = Code;
			_name = Name;
			_value = Value;
		}
		/// <summary>
		/// Asset based constructor, sets code, name and value
		/// </summary>
		public AccountsDataPeriodItem(Item.Assets Code, string Name, decimal Value) : this(Code.ToString(), Name, Value)
		{
		}
		/// <summary>
		/// Capital based constructor, sets code, name and value
		/// </summary>
		public AccountsDataPeriodItem(Item.Capital Code, string Name, decimal Value) : this(Code.ToString(), Name, Value)
		{
		}
		/// <summary>
		/// Disallowables based constructor, sets code, name and value
		/// </summary>
		public AccountsDataPeriodItem(Item.Disallowables Code, string Name, decimal Value) : this(Code.ToString(), Name, Value)
		{
		}
		/// <summary>
		/// Expenses based constructor, sets code, name and value
		/// </summary>
		public AccountsDataPeriodItem(Item.Expenses Code, string Name, decimal Value) : this(Code.ToString(), Name, Value)
		{
		}
		/// <summary>
		/// Fixed asset based constructor, sets code, name and value
		/// </summary>
		public AccountsDataPeriodItem(Item.FixedAssets Code, string Name, decimal Value) : this(Code.ToString(), Name, Value)
		{
		}
		/// <summary>
		/// Income based constructor, sets code, name and value
		/// </summary>
		public AccountsDataPeriodItem(Item.Income Code, string Name, decimal Value) : this(Code.ToString(), Name, Value)
		{
		}
		/// <summary>
		/// Liabilities based constructor, sets code, name and value
		/// </summary>
		public AccountsDataPeriodItem(Item.Liabilities Code, string Name, decimal Value) : this(Code.ToString(), Name, Value)
		{
		}
		/// <summary>
		/// Profit based constructor, sets code, name and value
		/// </summary>
		public AccountsDataPeriodItem(Item.Profit Code, string Name, decimal Value) : this(Code.ToString(), Name, Value)
		{
		}

		/// <summary>
		/// String representation of the item's code
		/// </summary>
		public virtual string Code
		{
			get { return _code; }
			set { _code = value; }
		}
		/// <summary>
		/// String representation of the item's name
		/// </summary>
		public virtual string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// The monetary value of this account item
		/// </summary>
		public virtual decimal Value
		{
			get { return _value; }
			set { _value = value; }
		}
		/// <summary>
		/// The collection of exact account items represented by this item
		/// </summary>
		[XmlIgnore]
		IAccountsDataPeriodItemsCollection IAccountsDataPeriodItem.SubItems 
		{
			get { return _subItems; }
			set { _subItems = value; }
		}
		/// <summary>
		/// The collection of exact account items represented by this item
		/// </summary>
		public virtual AccountsDataPeriodItemsCollection SubItems
		{
			// Throws InvalidCastException if the interface setter stored another collection type.
			// Serialisation goes through this property.
			get { return (AccountsDataPeriodItemsCollection)_subItems; }
			set { _subItems = value; }
		}

		/// <summary>
		/// Display a string representation of the object
		/// </summary>
		/// <returns>A string representation</returns>
		public override string ToString()
		{
			// The decimal is formatted with the current culture.
			return "Accounting Item '" + _name + "' (" + _value.ToString() + ")";
		}

		#region protected members
		/// <summary>
		/// The code of the account item
		/// </summary>
		protected string _code;
		/// <summary>
		/// The name of the account item
		/// </summary>
		protected string _name;
		/// <summary>
		/// The value of the account item
		/// </summary>
		protected decimal _value;
		/// <summary>
		/// The collection of account items grouped under this one
		/// </summary>
		protected IAccountsDataPeriodItemsCollection _subItems;
		#endregion
	}
}
