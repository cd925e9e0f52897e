using System.Collections;
using System.Xml.Serialization;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
	/// <summary>
	/// A collection of accounting data items
	/// </summary>
	public interface IAccountsDataPeriodItemsCollection : IList
	{
		/// <summary>
		/// Retrieve the accounting period group item whose code matches to specified code value
		/// </summary>
		/// <param name="code">The code value of the accounting period group</param>
		/// <returns>The accounting group item matching the specified group value name</returns>
		IAccountsDataPeriodItem		GetItemByCode(string code);
		/// <summary>
		/// Retrieve the accounting period group item whose code matches to specified code value
		/// </summary>
		/// <param name="code">The code value of the accounting period group</param>
		/// <returns>The accounting group item matching the specified group value name</returns>
		IAccountsDataPeriodItem		GetItemByCode(System.Enum code);
		/// <summary>
		/// Retrieve the accounting period group item whose code matches to specified code value, recursing into sub items if so specified
		/// </summary>
		/// <param name="code">The code value of the accounting period group</param>
		/// <param name="recurse">Whether to recurse within sub items</param>
		/// <returns>The accounting group item matching the specified group value name</returns>
		IAccountsDataPeriodItem		GetItemByCode(string code, bool recurse);
		/// <summary>
		/// Retrieve the accounting period group item whose code matches to specified code value, recursing into sub items if so specified
		/// </summary>
		/// <param name="code">The code value of the accounting period group</param>
		/// <param name="recurse">Whether to recurse within sub items</param>
		/// <returns>The accounting group item matching the specified group value name</returns>
		IAccountsDataPeriodItem		GetItemByCode(System.Enum code, bool recurse);

		/// <summary>
		/// Adds the specified account item to this collection, returning the index of the inserted group
		/// </summary>
		/// <param name="item">The accounting period item</param>
		/// <returns>The index of the added item</returns>
		int 						Add(IAccountsDataPeriodItem item);
		/// <summary>
		/// Removes the specified item from the collection
		/// </summary>
		/// <param name="item">The accounting item to remove</param>
		void 						Remove(IAccountsDataPeriodItem item);
		/// <summary>
		/// Inserts the accounting period item at the specified location
		/// </summary>
		/// <param name="index">The location at which to insert the item</param>
		/// <param name="item">The accounting item to insert</param>
		void	 					Insert(int index, IAccountsDataPeriodItem item);
		/// <summary>
		/// Determines if the specified item is in this collection of items
		/// </summary>
		/// <param name="item">The item to search for</param>
		/// <returns>True if the item is found</returns>
		bool 						Contains(IAccountsDataPeriodItem item);
		/// <summary>
		/// Returns the index of the specified item in this collection
		/// </summary>
		/// <param name="item">The item to search for</param>
		/// <returns>The index of the item in this collection</returns>
		int 						IndexOf(IAccountsDataPeriodItem item);
        /// <summary>
        /// Returns the accounting period item at the specified index in the collection
        /// </summary>
        [XmlIgnore]
        IAccountsDataPeriodItem this[int index] { get; }
    }
}
