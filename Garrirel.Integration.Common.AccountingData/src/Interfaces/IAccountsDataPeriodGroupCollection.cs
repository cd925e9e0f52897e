using System.Collections;
using System.Xml.Serialization;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
	/// <summary>
	/// A collection of accounting data groups
	/// </summary>
	public interface IAccountsDataPeriodGroupCollection : IList
	{
		/// <summary>
		/// Retrieve the accounting period group whose name matches to specified name
		/// </summary>
		/// <param name="groupName">The name of the accounting period group</param>
		/// <returns>The accounting group matching the specified group name</returns>
		IAccountsDataPeriodGroup GetByName(string groupName);
		/// <summary>
		/// Retrieve the accounting period group whose name matches to specified group value
		/// </summary>
		/// <param name="groupName">The group value of the accounting period group</param>
		/// <returns>The accounting group matching the specified group value name</returns>
		IAccountsDataPeriodGroup GetByName(Group groupName);
		/// <summary>
		/// Adds the specified account group to this collection, returning the index of the inserted group
		/// </summary>
		/// <param name="item">The accounting period group</param>
		/// <returns>The index of the added virtual subgroup</returns>
		int 					Add(IAccountsDataPeriodGroup item);
		/// <summary>
		/// Removes the specified group from the collection
		/// </summary>
		/// <param name="item">The accounting group to remove</param>
		void 					Remove(IAccountsDataPeriodGroup item);
		/// <summary>
		/// Inserts the accounting period group at the specified location
		/// </summary>
		/// <param name="index">The location at which to insert the group</param>
		/// <param name="item">The accounting group to insert</param>
		void	 				Insert(int index, IAccountsDataPeriodGroup item);
		/// <summary>
		/// Determines if the specified group is in this collection of groups
		/// </summary>
		/// <param name="item">The group to search for</param>
		/// <returns>True if the group is found</returns>
		bool 					Contains(IAccountsDataPeriodGroup item);
		/// <summary>
		/// Returns the index of the specified group in this collection
		/// </summary>
		/// <param name="item">The group to search for</param>
		/// <returns>The index of the group in this collection</returns>
		int 					IndexOf(IAccountsDataPeriodGroup item);
        /// <summary>
        /// Returns the accounting period group at the specified index in the collection
        /// </summary>
        [XmlIgnore]
        IAccountsDataPeriodGroup this[int index] { get; }
    }
}
