using System;

using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	/// <summary>
	/// Base DomainModel collection for data associated with the Org Model
	/// </summary>
	public class AdvisorDomainCollection : EntityCollectionBase
	{
		#region Constructors

		/// <summary>
		/// With no table given, starts from an empty new PracticeDataSet.
		/// </summary>
		public AdvisorDomainCollection() : this(new PracticeDataSet().Advisor) {}
		public AdvisorDomainCollection(PracticeDataSet.AdvisorDataTable advisorDataTable) : base(advisorDataTable) { }

		#endregion // Constructors

		#region Overrides

		/// <summary>
		/// Returns the predefined sorting used when filling the collection
		/// </summary>
		public override string DefaultSortOrder { get { return "Activity"; } }

		#endregion // Overrides

		#region Select overloads - type safe methods

		/// <summary>
		/// Selects an array of Advisor objects defining specific criteria in database syntax and a specific ordering
		/// </summary>
		/// <param name="whereClause">A database style where clause</param>
		/// <returns>Returns an array of Advisors if valid objects fufill criteria, else empty</returns>
		public new Advisor[] Select( string whereClause ) { return(Advisor[]) base.Select(whereClause); }
		/// <summary>
		/// Selects an array of Advisor objects defining specific criteria in database syntax and a specific ordering
		/// </summary>
		/// <param name="whereClause">A database style where clause</param>
		/// <param name="orderBy">A database style order by clause</param>
		/// <returns>Returns an array of Advisors if valid objects fufill criteria, else empty</returns>
		public new Advisor[] Select( string whereClause, string orderBy ) { return(Advisor[]) base.Select(whereClause, orderBy); }
		/// <summary>
		/// Selects an array of Advisor objects using the specified XPath syntax
		/// </summary>
		/// <param name="xpath">XPath syntax</param>
		/// <returns>Returns an array of Advisors if valid objects fufill criteria, else empty</returns>
		public new Advisor[] XQuery( string xpath ) { return(Advisor[]) base.XQuery(xpath); }
		#endregion

		#region Methods

		/// <summary>
		/// Returns the contained BO type represented by this collection type.
		/// </summary>
		protected override Type EntityType { get { return typeof( Advisor ); } }

		#endregion // Methods
	}
}
