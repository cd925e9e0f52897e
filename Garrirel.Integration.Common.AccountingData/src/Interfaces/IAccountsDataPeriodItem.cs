using System.Xml.Serialization;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
	/// <summary>
	/// A single account item with a code, name and value, possibly made up of sub items
	/// </summary>
	public interface IAccountsDataPeriodItem
	{
		/// <summary>
		/// The code of the account item
		/// </summary>
		string		Code		{ get; set; }
		/// <summary>
		/// The name of the account item
		/// </summary>
		string		Name		{ get; set; }
		/// <summary>
		/// The value of the account item
		/// </summary>
		decimal 	Value		{ get; set; }
		/// <summary>
		/// The collection of account items grouped under this one
		/// </summary>
		[XmlIgnore]
		IAccountsDataPeriodItemsCollection	SubItems	{ get; set; }
	}
}
