/*
 * Typed collection over the PostalContact table of a practice data set. Each member forwards to
 * the base collection and casts the result to PostalContact or PostalContact[], while EntityType
 * tells the base which entity class to build. The parameterless constructor works on the table of
 * a new, empty PracticeDataSet.
 */
using System;
using System.Data;

using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	public class PostalContactDomainCollection : DomainEntityCollection
    {
		public PostalContactDomainCollection() : this ( new DataSets.PracticeDataSet().PostalContact ) {}
		public PostalContactDomainCollection( DataSets.PracticeDataSet.PostalContactDataTable postalContactDataTable ) : base( postalContactDataTable ) 
		{}

		#region Dynamic Functions

		public PostalContact[] GetDomainEntity( string entityID )
		{
			return ( PostalContact[] ) base.GetDomainEntity( entityID );
		}

		/// <summary>
		/// Keyed by DataSetID, not EntityID; a null returned by the base passes through the cast as
		/// null.
		/// </summary>
		public PostalContact this[ string DataSetID ] 
		{
			get
			{
				return ( PostalContact ) base[ DataSetID ];
			}
		}

		#endregion

		#region EntityCollectionBase overrides

		public override string DefaultSortOrder
		{
			get
			{
				return "PostCode, Country, County, Town";
			}
		}

		public new PostalContact[] Select( string whereClause ) 
		{
			return ( PostalContact[] ) base.Select( whereClause );
		}

		public new PostalContact[] Select( string whereClause, string orderBy ) 
		{
			return ( PostalContact[] ) base.Select( whereClause, orderBy );
		}

		public new PostalContact[] XQuery( string xpath )
		{
			return ( PostalContact[] ) base.XQuery( xpath );
		}

		protected override Type EntityType 
		{
			get 
			{ 
				return typeof( PostalContact ); 
			}
		}

		#endregion

	}
}
