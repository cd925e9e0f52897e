using System;

namespace Garrirel.Integration.Common.AccountingData 
{
    #region Item

    /// <summary>
    /// Item provides a constant method for accessing Account Items.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// The private constructor stops anyone creating an instance, and it throws even when
        /// reached by reflection. Item exists only to hold the nested code enums.
        /// </summary>
        private Item()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Predefined constants for Assets Items.
        /// </summary>
        public enum Assets
        {
            Plant = 1,

            OtherFixedAssets = 2,

            Stock = 3,

            Debtors = 4,

            Bank = 5,

            Cash = 6,

            CurrentAssets = 7,

            TradeDebtors = 8,

            Prepayments = 9,

            OtherCurrentAssets = 10
        }

        /// <summary>
        /// Predefined constants for Capital Items.
        /// </summary>
        public enum Capital
        {
            BalanceAtStart = 1,

            NetProfit = 2,

            CapitalIntroduced = 3,

            Drawings = 4
        }

        /// <summary>
        /// Predefined constants for Disallowables Items.
        /// </summary>
        public enum Disallowables
        {
            SalesUK = 1,

            SalesEurope = 2,

            SalesRestOfWorld = 3,

            OtherSalesIncome = 4,

            ExceptionalIncome = 5,

            OpeningStock = 6,

            Purchases = 7,

            ClosingStock = 8,

            EmploymentCosts = 9,

            OtherDirectCosts = 10,

            EstablishmentCosts = 11,

            RepairsAndMaintenance = 12,

            ExceptionalCostOfSales = 13,

            AmortisationOfIntangiblesCOS = 14,

            DepreciationOfTangiblesCOS = 15,

            SaleOfIntangiblesCOS = 16,

            SaleOfTangiblesCOS = 17,

            EmploymentCostsCOS = 18,

            PackagingAndTransportation = 19,

            EstablishmentCostsCOS = 20,

            RepairsAndMaintenanceCOS = 21,

            GeneralDistributionExpenses = 22,

            OtherFinanceChargesDistribution = 23,

            ExceptionalDistributionCosts = 24,

            AmortisationOfIntangiblesDistribution = 25,

            DepreciationOfTangiblesDistribution = 26,

            SaleOfIntangiblesDistribution = 27,

            SaleOfTangiblesDistribution = 28,

            EmploymentCostsDistribution = 29,

            EstablishmentCostsDistribution = 30,

            RepairsAndMaintenanceDistribution = 31,

            GeneralAdminExpenses = 32,

            ResearchCostsNotCapitalised = 33,

            MotorExpenses = 34,

            TravelAndSubsistence = 35,

            Advertising = 36,

            Entertainment = 37,

            ProfessionalCosts = 38,

            BadDebtExpense = 39,

            OtherFinanceChargesAdmin = 40,

            ExceptionalAdminCosts = 41,

            AmortisationOfIntangiblesAdmin = 42,

            DepreciationOfTangiblesAdmin = 43,

            SaleOfIntangiblesAdmin = 44,

            SaleOfTangiblesAdmin = 45,

            SalesOfFixedAssets = 46,

            TerminationOfOperation = 47,

            Reorganisation = 48,

            OtherExceptionalAdmin = 49,

            OtherIncome = 50,

            IncomeFromGroupCompanies = 51,

            IncomeFromParticipatingInterests = 52,

            IncomeFromOtherInvestmentsListed = 53,

            IncomeFromOtherInvestmentsUnlisted = 54,

            InterestReceivable = 55,

            AmountWrittenOffInvestments = 56,

            InterestPayable = 57,

            GroupInterestPayable = 58,

            HPFinanceLeaseInterest = 59,

            Tax = 60,

            ExtraordinaryItem = 61,

            TaxOnExtraordinary = 62,

            OrdinaryDividends = 63,

            PreferenceDividends = 64,

            Suspense = 65,

            JointVentureSalesInTurnover = 66,

            JointVentureSalesContra = 67,

            JointVenture = 68,

            Associates = 69,

            SalesUKDisallowable = 70,

            SalesEuropeDisallowable = 71,

            SalesRestOfWorldDisallowable = 72,

            OtherSalesIncomeDisallowable = 73,

            ExceptionalIncomeDisallowable = 74,

            OpeningStockDisallowable = 75,

            PurchasesDisallowable = 76,

            ClosingStockDisallowable = 77,

            EmploymentCostsDisallowable = 78,

            OtherDirectCostsDisallowable = 79,

            EstablishmentCostsDisallowable = 80,

            RepairsAndMaintenanceDisallowable = 81,

            ExceptionalCostOfSalesDisallowable = 82,

            AmortisationOfIntangiblesCOSDisallowable = 83,

            DepreciationOfTangiblesCOSDisallowable = 84,

            SaleOfIntangiblesCOSDisallowable = 85,

            SaleOfTangiblesCOSDisallowable = 86,

            EmploymentCostsCOSDisallowable = 87,

            PackagingAndTransportationDisallowable = 88,

            EstablishmentCostsCOSDisallowable = 89,

            RepairsAndMaintenanceCOSDisallowable = 90,

            GeneralDistributionExpensesDisallowable = 91,

            OtherFinanceChargesDistributionDisallowable = 92,

            ExceptionalDistributionCostsDisallowable = 93,

            AmortisationOfIntangiblesDistributionDisallowable = 94,

            DepreciationOfTangiblesDistributionDisallowable = 95,

            SaleOfIntangiblesDistributionDisallowable = 96,

            SaleOfTangiblesDistributionDisallowable = 97,

            EmploymentCostsDistributionDisallowable = 98,

            EstablishmentCostsDistributionDisallowable = 99,

            RepairsAndMaintenanceDistributionDisallowable = 100,

            GeneralAdminExpensesDisallowable = 101,

            ResearchCostsNotCapitalisedDisallowable = 102,

            MotorExpensesDisallowable = 103,

            TravelAndSubsistenceDisallowable = 104,

            AdvertisingDisallowable = 105,

            EntertainmentDisallowable = 106,

            ProfessionalCostsDisallowable = 107,

            BadDebtExpenseDisallowable = 108,

            OtherFinanceChargesAdminDisallowable = 109,

            ExceptionalAdminCostsDisallowable = 110,

            AmortisationOfIntangiblesAdminDisallowable = 111,

            DepreciationOfTangiblesAdminDisallowable = 112,

            SaleOfIntangiblesAdminDisallowable = 113,

            SaleOfTangiblesAdminDisallowable = 114,

            SalesOfFixedAssetsDisallowable = 115,

            TerminationOfOperationDisallowable = 116,

            ReorganisationDisallowable = 117,

            OtherExceptionalAdminDisallowable = 118,

            OtherIncomeDisallowable = 119,

            IncomeFromGroupCompaniesDisallowable = 120,

            IncomeFromParticipatingInterestsDisallowable = 121,

            IncomeFromOtherInvestmentsListedDisallowable = 122,

            IncomeFromOtherInvestmentsUnlistedDisallowable = 123,

            InterestReceivableDisallowable = 124,

            AmountWrittenOffInvestmentsDisallowable = 125,

            InterestPayableDisallowable = 126,

            GroupInterestPayableDisallowable = 127,

            HPFinanceLeaseInterestDisallowable = 128,

            TaxDisallowable = 129,

            ExtraordinaryItemDisallowable = 130,

            TaxOnExtraordinaryDisallowable = 131,

            OrdinaryDividendsDisallowable = 132,

            PreferenceDividendsDisallowable = 133,

            SuspenseDisallowable = 134,

            JointVentureSalesInTurnoverDisallowable = 135,

            JointVentureSalesContraDisallowable = 136,

            JointVentureDisallowable = 137,

            AssociatesDisallowable = 138
        }

        /// <summary>
        /// Predefined constants for Expenses Items.
        /// </summary>
        public enum Expenses
        {
            CostOfSales = 1,

            SubcontractorCosts = 2,

            OtherDirectCosts = 3,

            EmployeeCosts = 4,

            PremisesCosts = 5,

            Repairs = 6,

            GeneralAdmin = 7,

            MotorExpenses = 8,

            Travel = 9,

            Advertising = 10,

            LegalAndProfessional = 11,

            BadDebts = 12,

            Interest = 13,

            OtherFinanceCharges = 14,

            Depreciation = 15,

            OtherExpenses = 16,

            CostOfSalesDisallowable = 17,

            SubcontractorCostsDisallowable = 18,

            OtherDirectCostsDisallowable = 19,

            EmployeeCostsDisallowable = 20,

            PremisesCostsDisallowable = 21,

            RepairsDisallowable = 22,

            GeneralAdminDisallowable = 23,

            MotorExpensesDisallowable = 24,

            TravelDisallowable = 25,

            AdvertisingDisallowable = 26,

            LegalAndProfessionalDisallowable = 27,

            BadDebtsDisallowable = 28,

            InterestDisallowable = 29,

            OtherFinanceChargesDisallowable = 30,

            DepreciationDisallowable = 31,

            OtherExpensesDisallowable = 32,

            OwnGoods = 33,

            Deductions = 34
        }

        /// <summary>
        /// Predefined constants for Fixed Assets Items.
        /// </summary>
        public enum FixedAssets
        {
            NBVBFwd = 1,

            Additions = 2,

            Revaluations = 3,

            DepreciationEliminatedOnDisposal = 4,

            DisposalsAtCost = 5,

            DepreciationCharge = 6,

            InvestmentCharge = 7,

            Amortisation = 8,

            NBVCFwd = 9
        }

        /// <summary>
        /// Predefined constants for Income Items.
        /// </summary>
        public enum Income
        {

            Turnover = 1,

            OtherIncome = 2
        }

        /// <summary>
        /// Predefined constants for Liabilities Items.
        /// </summary>
        public enum Liabilities
        {
            TradeCreditors = 1,

            Loans = 2,

            OtherLiabilities = 3,

            Creditors = 4,

            Accruals = 5
        }

        /// <summary>
        /// Predefined constants for Profit Items.
        /// </summary>
        public enum Profit
        {
            ProfitLossBeforeTax = 1
        }
    }

    #endregion Item

    #region AccountsDataPeriodItemsCollection

    /// <summary>
    /// A Thread Safe collection of AccountsDataPeriodItems.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(AccountsDataPeriodItem))]
    public sealed class AccountsDataPeriodItemsCollection : Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItemsCollection, System.Collections.IList
    {
        #region Constructor

        public AccountsDataPeriodItemsCollection()
        {
            _list = new System.Collections.ArrayList();
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Always return FALSE.
        /// </summary>
        public bool IsReadOnly
        {
            // ArrayList created by the constructor reports false here, and likewise for
            // IsFixedSize and IsSynchronized below.
            get 
            {
                lock(PADLOCK)
                {
                    return _list.IsReadOnly;
                }
            }
        }

        /// <summary>
        /// Always returns FALSE
        /// </summary>
        public bool IsFixedSize
        {
            get 
            {
                lock(PADLOCK)
				{
					return _list.IsFixedSize;
				}
            }
        }

        /// <summary>
        /// Always returns FALSE
        /// </summary>
        public bool IsSynchronized
        {
            get 
            {
               lock(PADLOCK)
				{
					return _list.IsSynchronized;
				}
            }
        }

        /// <summary>
        /// Returns the number of Primary Items in the collection.
        /// </summary>
        public int Count
        {
            get 
            {
                lock(PADLOCK)
				{
					return _list.Count;
				}
            }
        }

        /// <summary>
        /// Returns the object that is used to synchronize access to the entire collection.
        /// </summary>
        public object SyncRoot
        {
            get 
            {
                // This returns the ArrayList's own SyncRoot, not the PADLOCK object used by this
                // class. Locking on it does not exclude this class's methods.
                lock(PADLOCK)
				{
					return _list.SyncRoot;
				}
            }
        }

        /// <summary>
        /// Indexer: Retrieve an account item at a specific position in the collection.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItemsCollection.this[int index]
        {
            get 
            {
                lock(PADLOCK)
				{
					// A null slot or a slot holding a non-item object yields null. An index
					// outside 0 to Count-1 still throws from ArrayList.
					return (_list[index] != null && _list[index] is Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem) ? ((Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem)_list[index]) : null;
				}
            }
        }

        /// <summary>
        /// Indexer: Retrieve an account item at a specific position in the collection.
        /// </summary>
        public AccountsDataPeriodItem this[int index]
        {
            get
            {
                lock(PADLOCK)
				{
					// The element is checked against the interface but cast to the concrete class.
					// Any other IAccountsDataPeriodItem implementation in the list throws
					// InvalidCastException here.
					return (_list[index] != null && _list[index] is Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem) ? ((AccountsDataPeriodItem)_list[index]) : null;
				}
            }
        }

        object System.Collections.IList.this[int index]
        {
            get 
            {
                lock(PADLOCK)
				{
					return _list[index];
				}
            }
            set
            {
                lock(PADLOCK)
				{
					// The setter stores any object without the duplicate-code check that Add
					// performs.
					_list[index] = value;
				}
            }
        }

        #endregion Properties

        #region Find Methods

        /// <summary>
        /// Gets an Item using the code from the enum. Only searches the primary, not including subitems.
        /// </summary>
        /// <param name="code">The item code to retrieve.</param>
        /// <returns>A null reference if the item is not found.</returns>
        public Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem GetItemByCode(Enum code)
        {
            // The enum is turned into its member name, so Item.Assets.Bank looks for the code
            // "Bank". Members with the same name in different enums match the same item. For
            // example, Income.OtherIncome and Disallowables.OtherIncome both look for
            // "OtherIncome". A null code throws NullReferenceException here.
            return GetItemByCode(code.ToString());
        }

        /// <summary>
        /// Retreives an item based on the code passed in. Only searches the primary items.
        /// </summary>
        /// <param name="code"></param>
        /// <returns>A null reference if the item is not found.</returns>
        public Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem GetItemByCode(string code)
        {
            lock(PADLOCK)
            {
                // Every element is cast to IAccountsDataPeriodItem. An element of another type,
                // added through IList.Add or the object-based Insert, throws InvalidCastException
                // here. A null element throws NullReferenceException when its Code is read.
                foreach(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem accountsDataPeriodItem in _list)
                {
                    // The string comparison is ordinal and case-sensitive. A null code matches an
                    // item whose Code is null. The first match in list order wins.
                    if(accountsDataPeriodItem.Code == code)
                    {
                        return accountsDataPeriodItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Recursive find code, includes subitems and subitems of all subitems.
        /// </summary>
        /// <param name="code">The item code to retrieve.</param>
        /// <param name="recurse">True: Recurse subitems - False: Primary items only.</param>
        /// <returns>A null reference if the item is not found.</returns>
        public Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem GetItemByCode(Enum code, bool recurse)
        {
            return GetItemByCode(code.ToString(), recurse);
        }

        /// <summary>
        /// Recursive find code, includes subitems and subitems of all subitems.
        /// </summary>
        /// <param name="code">The item code to retrieve.</param>
        /// <param name="recurse">True: Recurse subitems - False: Primary items only.</param>
        /// <returns>A null reference if the item is not found.</returns>
        public Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem GetItemByCode(string code, bool recurse)
        {
            // The search is depth-first. Each primary item is tested before its own subitems, and
            // those subitems are tested before the next primary item. Nested collections take the
            // same static lock again on the same thread, which Monitor allows.
            lock(PADLOCK)
            {
                foreach(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem accountsDataPeriodItem in _list)
                {
                    if(accountsDataPeriodItem.Code == code)
                    {
                        return accountsDataPeriodItem;
                    }

                    if(recurse)
                    {
                        // This throws NullReferenceException if an item's SubItems is null while
                        // recurse is true.
                        Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem returnValue = accountsDataPeriodItem.SubItems.GetItemByCode(code, recurse);

                        if(returnValue != null)
                        {
                            return returnValue;
                        }
                    }
                }
            }

            return null;
        }

        #endregion Find Methods

        #region Maintenance

        /// <summary>
        /// Adds an item to the primary collection.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem"/></param>
        /// <returns>The index that the item was added at.</returns>
        public int Add(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem item)
        {
            lock (PADLOCK)
			{
				// The duplicate check searches the whole tree, subitems included. A code already
				// used at any depth makes Add return -1 and leaves the list unchanged. Callers
				// must test for -1, because no exception signals the rejection.
				return (null == GetItemByCode(item.Code, true)) ? _list.Add(item) : -1;
			}
        }

        /// <summary>
        /// Removes an item from the collection of primary items.
        /// </summary>
        /// <param name="index">The index of the item to be removed from the collection.</param>
        public void RemoveAt( int index)
        {
            lock (PADLOCK)
			{
				// An out-of-range index is silently ignored instead of throwing.
				if(index >= 0 && index < _list.Count)
				{
					_list.RemoveAt(index);
				}
			}
        }

        /// <summary>
        /// Inserts an item at a defined location in the primary collection.
        /// </summary>
        /// <param name="index">The index location to insert the item at.</param>
        /// <param name="item">The item to be inserted in the collection.</param>
		public void Insert(int index, Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem item)
        {
            lock (PADLOCK)
			{
				// An index outside 0 to Count is ignored without error. An index equal to Count
				// appends at the end, including on an empty list.
				if(index >= 0 && index <= _list.Count)
				{
					_list.Insert(index, item);
				}
			}
        }

        /// <summary>
        /// Removes an existing item from the collection of primary items.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem"/></param>
        public void Remove(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem item)
        {
            lock (PADLOCK)
			{
				// Contains and Remove use Equals on the stored objects. Only the first occurrence
				// is removed.
				if (_list.Contains(item))
				{
					_list.Remove(item);
				}
			}
        }

        /// <summary>
        /// Determines if the item is in the collection of primary items.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem"/></param>
        /// <returns></returns>
        public bool Contains(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem item)
        {
            lock (PADLOCK)
			{
				return _list.Contains(item);
			}
        }

        /// <summary>
        /// Finds the location of the item in the primary item collection.
        /// </summary>
        /// <param name="item"><see cref="Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem"/></param>
        /// <returns></returns>
        public int IndexOf(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItem item)
        {
            lock (PADLOCK)
			{
				return _list.IndexOf(item);
			}
        }

        /// <summary>
        /// Removes all primary items from the collection.
        /// </summary>
        public void Clear()
        {
            lock (PADLOCK)
			{
				_list.Clear();
			}
        }

        /// <summary>
        /// Copies the collection of primary items to the given array, starting at the particular index.
        /// </summary>
        /// <param name="array">Destination array</param>
        /// <param name="index">Location to start writing from.</param>
        public void CopyTo(System.Array array, int index)
        {
            lock (PADLOCK)
			{
				// The index is checked against the destination array; a list that does not fit
				// from there throws.
				if( index >= 0 && index < array.Length)
				{
					_list.CopyTo(array, index);
				}
			}
        }

        #endregion Maintenance

        #region Enumeration

        /// <summary>
        /// Returns an enumerator over the primary items.
        /// </summary>
        /// <returns>IENumerator</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            lock(PADLOCK)
            {
                // The lock is held only while the enumerator is created. The caller iterates
                // afterwards without the lock, so a concurrent change makes the ArrayList
                // enumerator throw InvalidOperationException.
                return _list.GetEnumerator();
            }
        }

        #endregion Enumeration

        private System.Collections.ArrayList _list;

        /// <summary>
        /// The lock object is static, so all instances of this collection share one lock.
        /// Operations on unrelated collections therefore serialize against each other.
        /// </summary>
        private static readonly object PADLOCK = new object();

        #region IList Methods

        int System.Collections.IList.Add(object value)
        {
            lock(PADLOCK)
            {
                // This path skips the duplicate-code check in the typed Add, so duplicate codes or
                // non-item objects can enter the list this way.
                return _list.Add(value);
            }
        }

        public void Insert(int index, object value)
        {
            lock(PADLOCK)
            {
                // Unlike the typed Insert, there is no range guard here. ArrayList accepts index
                // == Count, which appends, and throws for anything outside 0 to Count.
                _list.Insert(index, value);
            }
        }

        public void Remove(object value)
        {
            lock(PADLOCK)
            {
                if (_list.Contains(value))
                {
                    _list.Remove(value);
                }
            }
        }

        public bool Contains(object value)
        {
            lock(PADLOCK)
            {
                return _list.Contains(value);
            }
        }

        public int IndexOf(object value)
        {
            lock(PADLOCK)
            {
                return _list.IndexOf(value);
            }
        }

        #endregion // IList Methods
    }
    #endregion AccountsDataPeriodItemsCollection

    #region GroupRounding

    /// <summary>
    /// Data conatiner class for a Group Rounding.
    /// </summary>
    public class GroupRounding
    {
        #region Constructors

        /// <summary>
        /// The parameterless constructor gives the group name "(none)" and a rounding step of 1.0.
        /// </summary>
        public GroupRounding()
        {
            _groupName = "(none)";
            _rounding  = 1.0m;
        }

        public GroupRounding(string groupName, decimal rounding)
        {
            _groupName = groupName;
            _rounding  = rounding;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Rounding get/set indexer.
        /// </summary>
        public decimal Rounding
        {
            get { return _rounding; }
            set { _rounding = value; }
        }

        /// <summary>
        /// GroupName get/set indexer.
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        #endregion Properties

        #region Privates

        private decimal _rounding;
        private string  _groupName;

        #endregion Privates
    }

    #endregion GroupRounding

    #region AccountsDataPeriodGroupRoundingCollection

    /// <summary>
    /// A Thread Safe collection of AccountsDataPeriodGroupRoundings.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(AccountsDataPeriodGroupRounding))]
    public sealed class AccountsDataPeriodGroupRoundingCollection : Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRoundingCollection, System.Collections.IList
    {
        #region Constructor

        public AccountsDataPeriodGroupRoundingCollection()
        {
            _list = new System.Collections.ArrayList();
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// True: This interface does NOT provide methods to modify the collection
        /// <p/>Mirrors function of <see cref="IList.IsReadOnly"/></p>
        /// </summary>
        public bool IsReadOnly
        {
            get 
            {
                lock(PADLOCK)
				{
					return _list.IsReadOnly;
				}
            }
        }

        /// <summary>
        /// True: This interface does NOT provide methhods to modify the collection
        /// <p/>Mirrors function of <see cref="IList.IsFixedSize"/></p>
        /// </summary>
        public bool IsFixedSize
        {
            get 
            {
                lock(PADLOCK)
				{
					return _list.IsFixedSize;
				}
            }
        }

        /// <summary>
        /// True: This method is NOT synchronized, use <see cref="AccountsDataPeriodGroupRoundingCollection.SyncRoot"/>
        /// <p/>Mirrors function of <see cref="IList.IsSynchronized"/></p>
        /// </summary>
        public bool IsSynchronized
        {
            get 
            {
               lock(PADLOCK)
				{
					return _list.IsSynchronized;
				}
            }
        }

        /// <summary>
        /// Returns the number of Primary Items in the collection.
        /// </summary>
        public int Count
        {
            get 
            {
                lock(PADLOCK)
				{
					return _list.Count;
				}
            }
        }

        /// <summary>
        /// Returns the object that is used to synchronize access to the entire collection.
        /// </summary>
        public object SyncRoot
        {
            get 
            {
                lock(PADLOCK)
				{
					return _list.SyncRoot;
				}
            }
        }

        /// <summary>
        /// Indexer: Retrieve an account item at a specific position in the collection.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRoundingCollection.this[int index]
        {
            get 
            {
                lock(PADLOCK)
				{
					return (_list[index] != null && _list[index] is Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding) ? ((Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding)_list[index]) : null;
				}
            }
        }

        /// <summary>
        /// Indexer: Retrieve an account item at a specific position in the collection.
        /// </summary>
        public AccountsDataPeriodGroupRounding this[int index]
        {
            get
            {
                lock(PADLOCK)
				{
					// Unlike the interface indexer, this one checks the concrete type, so other
					// implementations come back as null rather than throwing.
					return (_list[index] != null && _list[index] is AccountsDataPeriodGroupRounding) ? ((AccountsDataPeriodGroupRounding)_list[index]) : null;
				}
            }
        }

        object System.Collections.IList.this[int index]
        {
            get 
            {
                lock(PADLOCK)
				{
					return _list[index];
				}
            }
            set
            {
                lock(PADLOCK)
				{
					_list[index] = value;
				}
            }
        }

        #endregion Properties


        /// <summary>
        /// Gets the smallest value rounding value in the collection.
        /// </summary>
        /// <returns>The smallest value as an AccountsPeriodDataGroupRoundingItem OR null if the collection is empty</returns>
        public Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding GetFinest()
        {
            Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding returnValue = null;

            lock(PADLOCK)
            {
                // Every element is cast to IAccountsDataPeriodGroupRounding, so a foreign object
                // added through IList throws InvalidCastException. The strict less-than keeps the
                // first of several equal minima. For example, roundings 1, 0.01, 100 and 0.01 give
                // the first 0.01.
                foreach(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding item in _list)
                {
                    if(returnValue == null)
                    {
                        returnValue = item;
                    }
                    else
                    {
                        if(item.Rounding < returnValue.Rounding)
                        {
                            returnValue = item;
                        }
                    }
                }
            }

            // The result is null when the list is empty.
            return returnValue;
        }

        /// <summary>
        /// Retreives an item based on the rounding that is passed in.
        /// </summary>
        /// <param name="rounding">The rounding to find.</param>
        /// <returns>Returns null if not found.</returns>
        public Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding GetRounding(decimal rounding)
        {
            lock(PADLOCK)
            {
                foreach(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding item in _list)
                {
                    // The comparison is exact decimal equality with no tolerance. For example,
                    // 0.010m matches 0.01m, but 0.0100001m does not.
                    if(item.Rounding == rounding)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Retreives the default item.
        /// </summary>
        /// <returns>Returns null if not found.</returns>
        public Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding GetDefault()
        {
            lock(PADLOCK)
            {
                foreach(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding item in _list)
                {
                    // Only the first flagged group is returned. Items placed through Insert or
                    // IList.Add bypass the single-default rule, so more than one may be flagged.
                    if(item.Default)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        #region Maintenance

        /// <summary>
        /// Adds a new item to the collection.
        /// <p/>Mirrors function of <see cref="IList.Add"/></p>
        /// </summary>
        /// <param name="item">Adds this item to the end of the collection.</param>
        /// <returns>Returns the index at which the item was added to the collection.</returns>
        public int Add(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding item)
        {
            lock(PADLOCK)
            {
                // A rounding value that is already present is not added again. The index of the
                // existing group is returned instead, so callers cannot tell a fresh add from a
                // duplicate by the return value. Decimal equality ignores scale, so 1.0m and 1.00m
                // count as the same rounding.
                if(null == GetRounding(item.Rounding))
                {
                    // Only one default is kept. If one already exists, the incoming item's Default
                    // flag is cleared on the caller's own object before it is stored. For example,
                    // adding 1.0 as default and then 0.01 as default stores 0.01 with Default
                    // false.
                    if((item.Default) 
                        && (GetDefault() != null))
                    {
                        item.Default = false;
                    }

                    return _list.Add(item);
                }
                else
                {
                    // This runs under the lock already held. The static lock is re-entrant for the
                    // same thread, so these nested calls do not deadlock.
                    return IndexOf(GetRounding(item.Rounding));
                }
            }
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// <p/>Mirrors function of <see cref="IList.RemoveAt"/></p>
        /// </summary>
        /// <param name="index">Zero based index of item to be removed.</param>
        public void RemoveAt( int index)
        {
            lock(PADLOCK)
            {
                if(index >= 0 && index < _list.Count)
                {
                    _list.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Inserts the specified item into the collection at the position specified by the index.
        /// <p/>Mirrors function of <see cref="IList.Insert"/></p>
        /// </summary>
        /// <param name="index">Zero based index at which to insert the item.</param>
        /// <param name="item">The item to insert into the collection.</param>
        public void Insert(int index, Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding item)
        {
            lock(PADLOCK)
            {
                // An index outside 0 to Count is silently ignored. An index equal to Count appends,
                // and no duplicate-rounding or default check is made.
                if (index >= 0 && index <= _list.Count)
                {
                    _list.Insert(index, item);
                }
            }
        }

        /// <summary>
        /// Removes the specified item from the collection.
        /// <p/>Mirrors function of <see cref="IList.Remove"/></p>
        /// </summary>
        /// <param name="item">The item to remove from the collection.</param>
        public void Remove(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding item)
        {
            lock(PADLOCK)
            {
                if (_list.Contains(item))
                {
                    _list.Remove(item);
                }
            }
        }

        /// <summary>
        /// Determines if the specified item is in the collection
        /// <p/>Mirrors function of <see cref="IList.Contains"/></p>
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>True: The item is in the collection</returns>
        public bool Contains(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding item)
        {
            lock(PADLOCK)
            {
                return _list.Contains(item);
            }
        }

        /// <summary>
        /// Gets the index of the specified item in the collection.
        /// <p/>Mirrors function of <see cref="IList.IndexOf"/></p>
        /// </summary>
        /// <param name="item">The item to retrieve the index of.</param>
        /// <returns>The 0 based index of the item, or -1 if the item is NOT in in the collection</returns>
        public int IndexOf(Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding item)
        {
            lock(PADLOCK)
            {
                return _list.IndexOf(item);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// <p/>Mirrors function of <see cref="IList.Clear"/></p>
        /// </summary>
        public void Clear()
        {
            lock(PADLOCK)
            {
                _list.Clear();
            }
        }

        /// <summary>
        /// Copies the collection's items to the specified array starting at the specifed index.
        /// <p/>Mirrors function of <see cref="IList.CopyTo"/></p>
        /// </summary>
        /// <param name="array">The array to copy to.</param>
        /// <param name="index">The index location in the specified array to start writing to.</param>
        public void CopyTo(System.Array array, int index)
        {
            lock(PADLOCK)
            {
                // The index is checked against the destination array; a list that does not fit
                // from there throws.
                if( index >= 0 && index < array.Length)
                {
                    _list.CopyTo(array, index);
                }
            }
        }

        #endregion Maintenance

        #region Enumeration

        /// <summary>
        /// Returns an enumerator over the items.
        /// </summary>
        /// <returns>IENumerator</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            lock(PADLOCK)
            {
                // The enumerator is used after the lock is released. Concurrent changes invalidate
                // it.
                return _list.GetEnumerator();
            }
        }

        #endregion // Enumeration

        private System.Collections.ArrayList _list;

        /// <summary>
        /// This static lock is shared by every group rounding collection. It is separate from the
        /// lock used by the item collections.
        /// </summary>
        private static readonly object PADLOCK = new object();

        #region IList Methods

        int System.Collections.IList.Add(object value)
        {
            lock(PADLOCK)
            {
                // This path bypasses both the duplicate-rounding check and the single-default rule
                // in the typed Add.
                return _list.Add(value);
            }
        }

        public void Insert(int index, object value)
        {
            lock(PADLOCK)
            {
                _list.Insert(index, value);
            }
        }

        public void Remove(object value)
        {
            lock(PADLOCK)
            {
                if (_list.Contains(value))
                {
                    _list.Remove(value);
                }
            }
        }

        public bool Contains(object value)
        {
            lock(PADLOCK)
            {
                return _list.Contains(value);
            }
        }

        public int IndexOf(object value)
        {
            lock(PADLOCK)
            {
                return _list.IndexOf(value);
            }
        }

        #endregion // IList Methods
    }
    #endregion AccountsDataPeriodGroupRoundingCollection

    #region AccountsDataPeriodGroupRounding

    /// <summary>
    /// Data conatiner class for a Group Rounding and the items it applies to.
    /// </summary>
    [Serializable]
    public class AccountsDataPeriodGroupRounding : Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding
    {
        #region Constructors

        public AccountsDataPeriodGroupRounding()
        {
            // Every construction path starts with an empty item collection, so Items is never null
            // unless it is set to null later.
            _items  = new AccountsDataPeriodItemsCollection();
        }

        public AccountsDataPeriodGroupRounding( decimal rounding) 
            : this()
        {
            _rounding   = rounding;
        }

        public AccountsDataPeriodGroupRounding(decimal rounding, bool useDefault)
            : this(rounding)
        {
            // The flag is stored as given. The rule of keeping only one default is applied by the
            // collection's Add, not here.
            _default    = useDefault;
        }
        #endregion Constructors

        public override string ToString()
        {
            // For a rounding of 0.01 this produces: Accounting Group Rounding [Rounding='0.01'].
            return string.Format("Accounting Group Rounding [Rounding='{0}']", _rounding);
        }

        #region Properties

        /// <summary>
        /// Sets or Gets the Rounding.
        /// </summary>
        public decimal Rounding
        {
            get 
            {
                return _rounding; 
            }
            set 
            { 
                _rounding = value; 
            }
        }

        /// <summary>
        /// Sets or Gets the Default status.
        /// </summary>
        public bool Default
        {
            get 
            {
                return _default;
            }
            set 
            {
                _default = value;
            }
        }

        /// <summary>
        /// Sets or Gets the Items that this object represents.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItemsCollection Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodGroupRounding.Items
        {
            get 
            {
                return _items;
            }
            // This accepts any IAccountsDataPeriodItemsCollection implementation. If something
            // other than AccountsDataPeriodItemsCollection is stored, the public Items getter
            // throws InvalidCastException.
            set 
            {
                _items = value;
            }
        }

        /// <summary>
        /// Sets or Gets the Items that this object represents.
        /// </summary>
        public virtual AccountsDataPeriodItemsCollection Items
        {
            get 
            {
                // This cast assumes _items holds the concrete collection, or null, which casts to
                // null. The explicit interface property is marked XmlIgnore, so XML serialization
                // goes through this public property.
                return (AccountsDataPeriodItemsCollection)_items;
            }
            set 
            {
                _items = value;
            }
        }

        #endregion Properties

        #region Private Properties

        protected decimal _rounding;
        protected bool _default;
        /// <summary>
        /// These fields are protected so that derived classes can read and write them directly,
        /// bypassing the properties.
        /// </summary>
        protected Garrirel.Integration.Common.AccountingData.Interfaces.IAccountsDataPeriodItemsCollection _items;

        #endregion Private Properties
    }

    #endregion AccountsDataPeriodGroupRounding
}
