using System;

using Garrirel.Integration.Common.Xps.DataSets;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	/// <summary>
	/// Base DomainModel collection for data associated with the Org Model
	/// </summary>
	public class ActivityContactDomainCollection : DataSetEntityCollection
	{
		#region Constructors

		/// <summary>
		/// With no table given, a new empty PracticeDataSet is created, so the collection starts
		/// empty and is not tied to any existing dataset.
		/// </summary>
		public ActivityContactDomainCollection() : this(new PracticeDataSet().ActivityContact) {}
		public ActivityContactDomainCollection(PracticeDataSet.ActivityContactDataTable activityContactDataTable) : base(activityContactDataTable){}

		#endregion // Constructors

		#region Overloaded Indexors

		/// <summary>
		/// Looks an entry up by its DataSetID and returns it typed.
		/// </summary>
		public new ActivityContact this[ string DataSetID ]
		{
			get { return (ActivityContact) base[DataSetID]; }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Returns the predefined sorting used when filling the collection
		/// </summary>
		public override string DefaultSortOrder { get { return "Activity"; } }

		#endregion // Overrides

		#region Select overloads - type safe methods

		/// <summary>
		/// Selects an array of ActivityContact objects defining specific criteria in database syntax and a specific ordering
		/// </summary>
		/// <param name="whereClause">A database style where clause</param>
		/// <returns>Returns an array of ActivityContacts if valid objects fufill criteria, else empty</returns>
		public new ActivityContact[] Select( string whereClause ) { return(ActivityContact[]) base.Select(whereClause); }
		/// <summary>
		/// Selects an array of ActivityContact objects defining specific criteria in database syntax and a specific ordering
		/// </summary>
		/// <param name="whereClause">A database style where clause</param>
		/// <param name="orderBy">A database style order by clause</param>
		/// <returns>Returns an array of ActivityContacts if valid objects fufill criteria, else empty</returns>
		public new ActivityContact[] Select( string whereClause, string orderBy ) { return(ActivityContact[]) base.Select(whereClause, orderBy); }
		/// <summary>
		/// Selects an array of ActivityContact objects using the specified XPath syntax
		/// </summary>
		/// <param name="xpath">XPath syntax</param>
		/// <returns>Returns an array of ActivityContacts if valid objects fufill criteria, else empty</returns>
		public new ActivityContact[] XQuery( string xpath ) { return(ActivityContact[]) base.XQuery(xpath); }
		#endregion

		#region Methods

		/// <summary>
		/// Returns the contained BO type represented by this collection type.
		/// </summary>
		protected override Type EntityType { get { return typeof( ActivityContact ); } }

		#endregion // Methods
	}
}
