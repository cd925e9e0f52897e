using System.Xml.Serialization;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
	/// <summary>
	/// A representation of a group of accounts information, this interface is arguably the most important within the accounting report
	/// </summary>
	public interface IAccountsDataPeriodGroup
	{
		/// <summary>
		/// The collection of roundings for this period group
		/// </summary>
		[XmlIgnore]
		IAccountsDataPeriodGroupRoundingCollection	Roundings	{ get; set; }
		/// <summary>
		/// The name of the accounting group
		/// </summary>
		string			Name		{ get; set; }
	}
}
