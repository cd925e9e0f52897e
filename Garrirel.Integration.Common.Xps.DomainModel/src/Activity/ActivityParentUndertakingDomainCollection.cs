using System;

using Garrirel.Integration.Common.Xps.DataSets;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	/// <summary>
	/// Base DomainModel collection for data associated with the Org Model
	/// </summary>
	public class ActivityParentUndertakingDomainCollection : PeriodEntityCollection
	{
		#region Constructors

		/// <summary>
		/// With no table given, works over an empty new PracticeDataSet.
		/// </summary>
		public ActivityParentUndertakingDomainCollection() : this( new PracticeDataSet().ActivityParentUndertaking ) {}
		public ActivityParentUndertakingDomainCollection( PracticeDataSet.ActivityParentUndertakingDataTable activityParentUndertakingDataTable ) : base( activityParentUndertakingDataTable ) { }

		#endregion // Constructors

        #region Overrides

		/// <summary>
		/// Returns the predefined sorting used when filling the collection
		/// </summary>
        public override string DefaultSortOrder { get { return "LegalEntity"; } }

		#endregion // Overrides

		#region Select overloads - type safe methods

		/// <summary>
		/// Selects an array of ActivityParentUndertaking objects defining specific criteria in database syntax and a specific ordering
		/// </summary>
		/// <param name="whereClause">A database style where clause</param>
		/// <returns>Returns an array of ActivityParentUndertakings if valid objects fufill criteria, else empty</returns>
		public new ActivityParentUndertaking[] Select( string whereClause ) { return(ActivityParentUndertaking[]) base.Select(whereClause); }
		/// <summary>
		/// Selects an array of ActivityParentUndertaking objects defining specific criteria in database syntax and a specific ordering
		/// </summary>
		/// <param name="whereClause">A database style where clause</param>
		/// <param name="orderBy">A database style order by clause</param>
		/// <returns>Returns an array of ActivityParentUndertakings if valid objects fufill criteria, else empty</returns>
		public new ActivityParentUndertaking[] Select( string whereClause, string orderBy ) { return(ActivityParentUndertaking[]) base.Select(whereClause, orderBy); }
		/// <summary>
		/// Selects an array of ActivityParentUndertaking objects using the specified XPath syntax
		/// </summary>
		/// <param name="xpath">XPath syntax</param>
		/// <returns>Returns an array of ActivityParentUndertakings if valid objects fufill criteria, else empty</returns>
		public new ActivityParentUndertaking[] XQuery( string xpath ) { return(ActivityParentUndertaking[]) base.XQuery(xpath); }
        #endregion

        #region Methods

		/// <summary>
		/// Returns the contained BO type represented by this collection type.
		/// </summary>
		protected override Type EntityType { get { return typeof( ActivityParentUndertaking ); } }

        /// <summary>
        /// Returns undertakings whose period covers the date; null dates count as open ends, per
        /// the StartDate and EndDate getters.
        /// </summary>
        public new ActivityParentUndertaking[] GetIntersection(DateTime date) { return (ActivityParentUndertaking[])base.GetIntersection(date); }

		#endregion // Methods
	}
}
