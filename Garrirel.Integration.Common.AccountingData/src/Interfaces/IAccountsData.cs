using System.Xml.Serialization;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
	/// <summary>
	/// Base level interface to implement for an accounts data class
	/// </summary>
	public interface IAccountsData
	{
		/// <summary>
		/// The collection of accounting periods contained in the accounting data
		/// </summary>
		[XmlIgnore]
		IAccountsDataPeriodCollection	Periods			{ get; set; }
	}
}
