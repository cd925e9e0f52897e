/*
 * Typed collection over the TelephoneContact table. Each member calls the base collection and
 * casts the result to TelephoneContact or TelephoneContact[], and EntityType names the class the
 * base should build. The parameterless constructor starts from the table of a new, empty
 * PracticeDataSet.
 */
using System;
using System.Data;

namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	public class TelephoneContactDomainCollection : DomainEntityCollection
	{
		public TelephoneContactDomainCollection() : this ( new DataSets.PracticeDataSet().TelephoneContact ) {}
		public TelephoneContactDomainCollection( DataSets.PracticeDataSet.TelephoneContactDataTable telephoneContactDataTable ) : base( telephoneContactDataTable ) 
		{}

		#region Dynamic Functions

		public TelephoneContact[] GetDomainEntity( string entityID )
		{
			return ( TelephoneContact[] ) base.GetDomainEntity( entityID );
		}

		public TelephoneContact this[ string DataSetID ] 
		{
			get
			{
				return ( TelephoneContact ) base[ DataSetID ];
			}
		}

		#endregion

		#region EntityCollectionBase overrides

		/// <summary>
		/// Sort columns in priority order: country code first, then national number and extension,
		/// with the two flag columns as the last tie-breakers.
		/// </summary>
		public override string DefaultSortOrder
		{
			get
			{
				return "CountryCode, NationalNumber, ExtensionNumber, IsMobile, IsFax";
			}
		}

		public new TelephoneContact[] Select( string whereClause ) 
		{
			return ( TelephoneContact[] ) base.Select( whereClause );
		}

		public new TelephoneContact[] Select( string whereClause, string orderBy ) 
		{
			return ( TelephoneContact[] ) base.Select( whereClause, orderBy );
		}

		public new TelephoneContact[] XQuery( string xpath )
		{
			return ( TelephoneContact[] ) base.XQuery( xpath );
		}

		protected override Type EntityType 
		{
			get 
			{ 
				return typeof( TelephoneContact ); 
			}
		}

		#endregion
	}
}
