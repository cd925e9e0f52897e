using System.Collections;
using System.Xml.Serialization;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
	/// <summary>
	/// A collection of accounting data periods
	/// </summary>
	public interface IAccountsDataPeriodCollection : IList
	{
		/// <summary>
		/// Identifies a specific accounting period based on its start date, this is handy if you need to know the period relating to the start of financial year, for example
		/// </summary>
		/// <param name="startDate">The date of when the accounting period should start</param>
		/// <returns>An accounting period starting on the specified date</returns>
		IAccountsDataPeriod			GetPeriodStarting(System.DateTime startDate);
		/// <summary>
		/// Identifies a specific accounting period based on its end date, this is handy if you need to know the period relating to the end of financial year, for example
		/// </summary>
		/// <param name="endDate">The date of when the accounting period should end</param>
		/// <returns>An accounting period ending on the specified date</returns>
		IAccountsDataPeriod			GetPeriodEnding(System.DateTime endDate);
		/// <summary>
		/// Identifies a specific accounting period based on its start and end dates
		/// </summary>
		/// <param name="startDate">The date of when the accounting period should start</param>
		/// <param name="endDate">The date of when the accounting period should end</param>
		/// <returns>An accounting period starting and ending on the specified dates</returns>
		IAccountsDataPeriod			GetPeriod(System.DateTime startDate, System.DateTime endDate);
		/// <summary>
		/// Adds the specified account period to this collection, returning the index of the inserted period
		/// </summary>
		/// <param name="item">The accounting period</param>
		/// <returns>The index of the added group</returns>
		int							Add(IAccountsDataPeriod item);
		/// <summary>
		/// Removes the specified period from the collection
		/// </summary>
		/// <param name="item">The accounting period to remove</param>
		void						Remove(IAccountsDataPeriod item);
		/// <summary>
		/// Inserts the accounting period at the specified index in the collection
		/// </summary>
		/// <param name="index">The index to insert the period</param>
		/// <param name="item">The acocunting period to insert</param>
		void						Insert(int index, IAccountsDataPeriod item);
		/// <summary>
		/// Determines if the specified period is in this collection of periods
		/// </summary>
		/// <param name="item">The accounting period to search for</param>
		/// <returns>True if the period is found</returns>
		bool						Contains(IAccountsDataPeriod item);
		/// <summary>
		/// Returns the index of the specified period in this collection  
		/// </summary>
		/// <param name="item">The accounting period to search for</param>
		/// <returns>The index of the period in this collection</returns>
		int							IndexOf(IAccountsDataPeriod item);
        /// <summary>
        /// Returns the accounting period at the specified index in the collection
        /// </summary>
        [XmlIgnore]
        IAccountsDataPeriod   this[int index] { get; }
    }
}
