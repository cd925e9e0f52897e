using System.Xml.Serialization;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
	/// <summary>
	/// Summary description for AccountsDataPeriod.
	/// </summary>
	public interface IAccountsDataPeriod
	{
		/// <summary>
		/// The accounting period's start date
		/// </summary>
		System.DateTime StartDate { get; set; }
		/// <summary>
		/// The accounting period's end date
		/// </summary>
		System.DateTime EndDate { get; set; }
		/// <summary>
		/// The collection of contained accounting data groups for this accounting period
		/// </summary>
		[XmlIgnore]
		IAccountsDataPeriodGroupCollection Groups { get; set; }
	}
}
