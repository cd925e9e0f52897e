/*
 * Gives the EmailContact table a typed face by passing each query to DomainEntityCollection and
 * casting the result to EmailContact or EmailContact[]. The casts only hold if the base builds
 * entities and arrays of the type that EntityType names. The parameterless constructor wraps the
 * table of a new, empty PracticeDataSet.
 */
using System;
using System.Data;

namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	/// <summary>
	/// Typed view over a EmailContact table; each member casts what the base collection returns.
	/// </summary>
	public class EmailContactDomainCollection : DomainEntityCollection
	{
		public EmailContactDomainCollection() : this ( new DataSets.PracticeDataSet().EmailContact ) {}
		public EmailContactDomainCollection( DataSets.PracticeDataSet.EmailContactDataTable emailContactDataTable ) : base( emailContactDataTable ) 
		{}

		#region Dynamic Functions

		public EmailContact[] GetDomainEntity( string entityID )
		{
			return ( EmailContact[] ) base.GetDomainEntity( entityID );
		}

		public EmailContact this[ string DataSetID ] 
		{
			get
			{
				return ( EmailContact ) base[ DataSetID ];
			}
		}

		#endregion

		#region EntityCollectionBase overrides

		public override string DefaultSortOrder
		{
			get
			{
				// Contacts sort by address unless a caller gives another order.
				return "Address";
			}
		}

		public new EmailContact[] Select( string whereClause ) 
		{
			return ( EmailContact[] ) base.Select( whereClause );
		}

		public new EmailContact[] Select( string whereClause, string orderBy ) 
		{
			return ( EmailContact[] ) base.Select( whereClause, orderBy );
		}

		public new EmailContact[] XQuery( string xpath )
		{
			return ( EmailContact[] ) base.XQuery( xpath );
		}

		/// <summary>
		/// The base uses this type for the entities it builds.
		/// </summary>
		protected override Type EntityType 
		{
			get 
			{ 
				return typeof( EmailContact ); 
			}
		}

		#endregion
	}
}
