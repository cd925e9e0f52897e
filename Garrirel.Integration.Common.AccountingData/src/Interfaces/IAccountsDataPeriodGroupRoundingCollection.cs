using System.Collections;
using System.Xml.Serialization;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
	/// <summary>
	/// A collection of accounting data group roundings
	/// </summary>
	public interface IAccountsDataPeriodGroupRoundingCollection : IList
	{
		/// <summary>
		/// Returns the rounding flagged Default, which implementations decide how to choose.
		/// </summary>
		IAccountsDataPeriodGroupRounding GetDefault();
		/// <summary>
		/// Looks up a rounding by its decimal value, which compares numerically, so 1.0 equals 1.
		/// </summary>
		IAccountsDataPeriodGroupRounding GetRounding(decimal rounding);
		/// <summary>
		/// Returns the rounding chosen as finest. The rule for choosing it belongs to the
		/// implementation.
		/// </summary>
		IAccountsDataPeriodGroupRounding GetFinest();
		/// <summary>
		/// Adds the specified rounding to this collection, returning the index of the inserted rounding
		/// </summary>
		/// <param name="item">The accounting period group rounding</param>
		/// <returns>The index of the added rounding</returns>
		int 					Add(IAccountsDataPeriodGroupRounding item);
		/// <summary>
		/// Removes the specified rounding from the collection
		/// </summary>
		/// <param name="item">The rounding to remove</param>
		void 					Remove(IAccountsDataPeriodGroupRounding item);
		/// <summary>
		/// Inserts the rounding at the specified location
		/// </summary>
		/// <param name="index">The location at which to insert the rounding</param>
		/// <param name="item">The rounding to insert</param>
		void	 				Insert(int index, IAccountsDataPeriodGroupRounding item);
		/// <summary>
		/// Determines if the specified rounding is in this collection
		/// </summary>
		/// <param name="item">The rounding to search for</param>
		/// <returns>True if the rounding is found</returns>
		bool 					Contains(IAccountsDataPeriodGroupRounding item);
		/// <summary>
		/// Returns the index of the specified rounding in this collection
		/// </summary>
		/// <param name="item">The rounding to search for</param>
		/// <returns>The index of the rounding in this collection</returns>
		int 					IndexOf(IAccountsDataPeriodGroupRounding item);
        /// <summary>
        /// Returns the rounding at the specified index in the collection
        /// </summary>
        [XmlIgnore]
        IAccountsDataPeriodGroupRounding  this[int index] { get; }
    }
}
