namespace Garrirel.Integration.Common.AccountingData
{
	/// <summary>
	/// The groups reported by Fission
	/// </summary>
	public enum Group
	{
		/// <summary>
		/// Profit and Loss
		/// </summary>
		Income = 1,
		/// <summary>
		/// Profit and Loss
		/// </summary>
		Expenses = 2,
		/// <summary>
		/// Balance Sheet
		/// </summary>
		Assets = 3,
		/// <summary>
		/// Balance Sheet
		/// </summary>
		Liabilities = 4,
		/// <summary>
		/// Balance Sheet
		/// </summary>
		Capital = 5,
		/// <summary>
		/// Disallowable items
		/// </summary>
		Disallowables = 6,
		/// <summary>
		/// Profit
		/// </summary>
		Profit = 7,
		/// <summary>
		/// Fixed assets
		/// </summary>
        FixedAssets = 8,
        /// <summary>
        /// Analysis group
        /// </summary>
        Ranges = 9,
        /// <summary>
        /// Analysis group
        /// </summary>
        SubRanges = 10,
        /// <summary>
        /// Analysis group
        /// </summary>
        Codes = 11,
        /// <summary>
        /// Analysis group
        /// </summary>
        SubCodes = 12,
        /// <summary>
        /// Analysis group
        /// </summary>
        AnalysisColumns = 13,
        /// <summary>
        /// Analysis group
        /// </summary>
        AnalysisCells = 14
    }


    /// <summary>
    /// Values that can be specified for the period value behaviour
    /// </summary>
    public enum PeriodValueType
    {
        /// <summary>
        /// All values will be real
        /// </summary>
        AllReal = 1,
        /// <summary>
        /// All values will be comparative
        /// </summary>
        AllComparative = 2,
        /// <summary>
        /// An attempt will be made to obtain a previous archived year for the last period
        /// </summary>
        ComparativeToLast = 3
    }
}
