using System.Xml.Serialization;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
	/// <summary>
	/// A rounding level of an accounting period group, holding the account items at that rounding
	/// </summary>
	public interface IAccountsDataPeriodGroupRounding
	{
		/// <summary>
		/// The rounding applied to the items
		/// </summary>
		decimal Rounding { get; set; }
		/// <summary>
		/// Whether this is the default rounding
		/// </summary>
		bool Default { get; set; }
		/// <summary>
		/// The collection of account items grouped under this one
		/// </summary>
		[XmlIgnore]
		IAccountsDataPeriodItemsCollection	Items	{ get; set; }
	}
}
