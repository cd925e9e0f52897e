/*
 * Typed collection over the URIContact table, sorted by Address by default. Members call the base
 * collection and cast the results to URIContact or URIContact[], with EntityType naming the class
 * for the base to build.
 */
using System;
using System.Data;

namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	public class URIContactDomainCollection : DomainEntityCollection
	{
		public URIContactDomainCollection() : this ( new DataSets.PracticeDataSet().URIContact ) {}
		public URIContactDomainCollection( DataSets.PracticeDataSet.URIContactDataTable uriContactDataTable ) : base( uriContactDataTable ) 
		{}

		#region Dynamic Functions

		public URIContact[] GetDomainEntity( string entityID )
		{
			return ( URIContact[] ) base.GetDomainEntity( entityID );
		}

		/// <summary>
		/// Looks up by DataSetID, the Guid string URIContact assigns on creation; a null from the
		/// base stays null through the cast.
		/// </summary>
		public URIContact this[ string DataSetID ] 
		{
			get
			{
				return ( URIContact ) base[ DataSetID ];
			}
		}

		#endregion

		#region EntityCollectionBase overrides

		public override string DefaultSortOrder
		{
			get
			{
				return "Address";
			}
		}

		public new URIContact[] Select( string whereClause ) 
		{
			return ( URIContact[] ) base.Select( whereClause );
		}

		public new URIContact[] Select( string whereClause, string orderBy ) 
		{
			return ( URIContact[] ) base.Select( whereClause, orderBy );
		}

		public new URIContact[] XQuery( string xpath )
		{
			return ( URIContact[] ) base.XQuery( xpath );
		}

		protected override Type EntityType 
		{
			get 
			{ 
				return typeof( URIContact ); 
			}
		}

		#endregion
	}
}
