using System;
using System.Collections;

namespace Garrirel.Integration.Common.AccountingData.Interfaces
{
    #region IAccountsDataPeriodItemsCollection
    /// <summary>
    /// Contract for a list of coded accounting line items. The typed members work on
    /// IAccountsDataPeriodItem and the object-based IList members take any value. Lookups by code
    /// search the primary items unless recursion is requested.
    /// </summary>
    public interface IAccountsDataPeriodItemsCollection
    {
        #region Properties

        bool IsReadOnly { get; }

        bool IsFixedSize { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        int Count { get; }

        /// <summary>
        /// Read-only positional access. Implementations return null when the slot does not hold an
        /// IAccountsDataPeriodItem, rather than throwing.
        /// </summary>
        Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem this[int index] { get;}

        #endregion Properties

        #region FindMethods

        /// <summary>
        /// Gets an Item using the code from the enum. Only searches the primary, not including subitems.
        /// </summary>
        /// <param name="code">The item code to retrieve.</param>
        /// <returns>A null reference if the item is not found.</returns>
        IAccountsDataPeriodItem GetItemByCode(Enum code);

        /// <summary>
        /// Retreives an item based on the code passed in. Only searches the primary items.
        /// </summary>
        /// <param name="code"></param>
        /// <returns>A null reference if the item is not found.</returns>
        IAccountsDataPeriodItem GetItemByCode(string code);

        /// <summary>
        /// Recursive find code, includes subitems and subitems of all subitems.
        /// </summary>
        /// <param name="code">The item code to retrieve.</param>
        /// <param name="recurse">True: Recurse subitems - False: Primary items only.</param>
        /// <returns>A null reference if the item is not found.</returns>
        IAccountsDataPeriodItem GetItemByCode(Enum code, bool recurse);

        /// <summary>
        /// Recursive find code, includes subitems and subitems of all subitems.
        /// </summary>
        /// <param name="code">The item code to retrieve.</param>
        /// <param name="recurse">True: Recurse subitems - False: Primary items only.</param>
        /// <returns>A null reference if the item is not found.</returns>
        IAccountsDataPeriodItem GetItemByCode(string code, bool recurse);

        #endregion FindMethods

        #region Maintenance

        /// <summary>
        /// Adds an item to the primary collection.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem"/></param>
        /// <returns>The index that the item was added at.</returns>
        int Add(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem item);

        /// <summary>
        /// Inserts an item at a defined location in the primary collection.
        /// </summary>
        /// <param name="index">The index location to insert the item at.</param>
        /// <param name="item">The item to be inserted in the collection.</param>
        void Insert(int index, IAccountsDataPeriodItem item);

        /// <summary>
        /// Removes an item from the collection of primary items.
        /// </summary>
        /// <param name="index">The index of the item to be removed from the collection.</param>
        void RemoveAt(int index);

        /// <summary>
        /// Removes an existing item from the collection of primary items.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem"/></param>
        void Remove(IAccountsDataPeriodItem item);

        /// <summary>
        /// Determines if the item is in the collection of primary items.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem"/></param>
        /// <returns></returns>
        bool Contains(IAccountsDataPeriodItem item);

        /// <summary>
        /// Finds the location of the item in the primary item collection.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem"/></param>
        /// <returns></returns>
        int IndexOf(IAccountsDataPeriodItem item);

        /// <summary>
        /// Removes all primary items from the collection.
        /// </summary>
        void Clear();

        /// <summary>
        /// Copies the collection of primary items to the given array, starting at the particular index.
        /// </summary>
        /// <param name="array">Destination array</param>
        /// <param name="index">Location to start writing from.</param>
        void CopyTo(Array array, int index);

        #endregion Maintenance

        #region Enumeration

        /// <summary>
        /// The enumerator walks the primary items only. Subitems must be reached through each
        /// item's SubItems.
        /// </summary>
        IEnumerator GetEnumerator();

        #endregion Enumeration

        #region IList 

        /// <summary>
        /// The object-based overloads mirror IList. Unlike the typed Add, they do not look at item
        /// codes.
        /// </summary>
        void Insert(int index, object value);

        void Remove(object value);

        bool Contains(object value);

        int IndexOf(object value);

        #endregion IList
    }
    #endregion IAccountsPeriodItemsCollection

    #region IAccountsDataPeriodItem
    /// <summary>
    /// One coded line item. Its SubItems collection makes items form a tree, and a recursive search
    /// by code walks that tree.
    /// </summary>
    public interface IAccountsDataPeriodItem
    {
        #region Properties

        /// <summary>
        /// This is the lookup key for GetItemByCode. Enum-based lookups compare it against the enum
        /// member name, so codes set from the Item enums should use those names.
        /// </summary>
        string Code { get; set;}

        decimal Amount { get; set;}

        string Comment { get; set;}

        /// <summary>
        /// A recursive lookup calls into this collection for every item it visits, so it needs to
        /// be non-null when recursion is used.
        /// </summary>
        IAccountsDataPeriodItemsCollection SubItems { get; set;}

        #endregion Properties
    }
    #endregion IAccountsDataPeriodItem

    #region IAccountsDataPeriodGroupRoundingCollection
    /// <summary>
    /// Contract for a set of rounding groups. Each group carries a rounding step, an optional
    /// default flag and the items it applies to.
    /// </summary>
    public interface IAccountsDataPeriodGroupRoundingCollection
    {
        #region Properties

        bool IsReadOnly { get; }

        bool IsFixedSize { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        int Count { get; }

        #endregion Properties

        #region FindMethods

        /// <summary>
        /// Returns the group with the smallest Rounding value, or null when the collection is
        /// empty.
        /// </summary>
        IAccountsDataPeriodGroupRounding GetFinest();

        /// <summary>
        /// Returns the first group whose Default flag is set, or null when none is flagged.
        /// </summary>
        IAccountsDataPeriodGroupRounding GetDefault();

        /// <summary>
        /// Looks a group up by exact decimal equality on its Rounding value. Returns null when no
        /// group matches.
        /// </summary>
        IAccountsDataPeriodGroupRounding GetRounding(decimal rounding);

        #endregion FindMethods

        #region Maintenance

        /// <summary>
        /// Adds an item to the primary collection.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding"/></param>
        /// <returns>The index that the item was added at.</returns>
        int Add(IAccountsDataPeriodGroupRounding item);

        /// <summary>
        /// Inserts an item at a defined location in the primary collection.
        /// </summary>
        /// <param name="index">The index location to insert the item at.</param>
        /// <param name="item">The item to be inserted in the collection.</param>
        void Insert(int index, IAccountsDataPeriodGroupRounding item);

        /// <summary>
        /// Removes an item from the collection of primary items.
        /// </summary>
        /// <param name="index">The index of the item to be removed from the collection.</param>
        void RemoveAt(int index);

        /// <summary>
        /// Removes an existing item from the collection of primary items.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding"/></param>
        void Remove(IAccountsDataPeriodGroupRounding item);

        /// <summary>
        /// Determines if the item is in the collection of primary items.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding"/></param>
        /// <returns></returns>
        bool Contains(IAccountsDataPeriodGroupRounding item);

        /// <summary>
        /// Finds the location of the item in the primary item collection.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding"/></param>
        /// <returns></returns>
        int IndexOf(IAccountsDataPeriodGroupRounding item);

        /// <summary>
        /// Removes all primary items from the collection.
        /// </summary>
        void Clear();

        /// <summary>
        /// Copies the collection of primary items to the given array, starting at the particular index.
        /// </summary>
        /// <param name="array">Destination array</param>
        /// <param name="index">Location to start writing from.</param>
        void CopyTo(Array array, int index);

        #endregion Maintenance

        #region Enumeration

        IEnumerator GetEnumerator();

        #endregion Enumeration

        #region IList 

        void Insert(int index, object value);

        void Remove(object value);

        bool Contains(object value);

        int IndexOf(object value);

        #endregion IList

        Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding this[int index]
        {
            get;
        }
    }
    #endregion IAccountsDataPeriodGroupRoundingCollection

    #region IAccountsDataPeriodGroupRounding
    /// <summary>
    /// One rounding group and the items it applies to.
    /// </summary>
    public interface IAccountsDataPeriodGroupRounding
    {
        #region Properties

        /// <summary>
        /// The rounding step for this group. GetFinest and GetRounding both compare on this value.
        /// </summary>
        decimal Rounding { get; set; }

        /// <summary>
        /// At most one group in a collection is expected to carry this flag. The concrete
        /// collection's Add clears it on a newcomer when a default already exists.
        /// </summary>
        bool Default { get; set; }

        /// <summary>
        /// The items that this rounding group applies to.
        /// </summary>
        IAccountsDataPeriodItemsCollection Items { get; set; }

        #endregion Properties
    }
    #endregion IAccountsDataPeriodGroupRounding
}
