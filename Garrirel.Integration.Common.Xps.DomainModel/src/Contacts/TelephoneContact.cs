/*
 * Wraps one TelephoneContact row of a practice data set as a telephone contact entity, reading and
 * writing each property straight through the typed row. Getters for nullable columns turn DB nulls
 * into defaults: empty strings, false for the flags, and DateTime.MinValue for DateModified.
 * AddressLabel and ToString both show only NationalNumber.
 */
using System;
using System.Data;

namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	public class TelephoneContact : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase, ITelephoneNumberContact
	{

		/// <summary>
		/// Gives the new row a fresh Guid string as its DataSetID, the key the collection indexer
		/// looks up by. It also seeds NationalNumber, because that getter reads the column without
		/// a null check.
		/// </summary>
		public TelephoneContact( PracticeDomain practiceDomain ) : this ( practiceDomain.DomainDataSet.TelephoneContact.NewTelephoneContactRow() )
		{
			this.DataSetID = System.Guid.NewGuid().ToString();
			this.EntityRow.NationalNumber = string.Empty;
		}

		public TelephoneContact( DataRow telephoneNumberRow ) : base( telephoneNumberRow ) 
		{}

		internal DataSets.PracticeDataSet.TelephoneContactRow EntityRow 
		{	
			get 
			{
				return ( DataSets.PracticeDataSet.TelephoneContactRow ) base.EntityRow; 
			}
			set 
			{
				base.EntityRow = value; 
			}
		}

		#region ITelephoneNumber Members

		public string CountryCode 
		{
			get 
			{
				return ( !this.EntityRow.IsCountryCodeNull() ) ? this.EntityRow.CountryCode : string.Empty; 
			}
			set 
			{
				this.EntityRow.CountryCode = value; 
			}
		}

		public string NationalNumber 
		{
			get 
			{
				return this.EntityRow.NationalNumber; 
			}
			set 
			{
				this.EntityRow.NationalNumber = value; 
			}
		}

		public string ExtensionNumber 
		{
			get 
			{
				return ( !this.EntityRow.IsExtensionNumberNull() ) ? this.EntityRow.ExtensionNumber : string.Empty; 
			}
			set 
			{
				this.EntityRow.ExtensionNumber = value; 
			}
		}

		public bool IsMobile 
		{
			get 
			{
				// A null column reads as false, so unset and false look the same here; the setter
				// always writes a non-null value.
				return ( !this.EntityRow.IsIsMobileNull() && this.EntityRow.IsMobile ); 
			}
			set 
			{
				this.EntityRow.IsMobile = value; 
			}
		}

		public bool IsFax 
		{
			get 
			{
				return ( !this.EntityRow.IsIsFaxNull() && this.EntityRow.IsFax ); 
			}
			set 
			{
				this.EntityRow.IsFax = value; 
			}
		}

		#endregion

		#region ITelephoneNumberContact Members
		/// <summary>
		/// Reads and writes NationalNumber directly, so setting the label replaces the number and
		/// leaves CountryCode and ExtensionNumber untouched.
		/// </summary>
		public string AddressLabel
		{
			get
			{
				return NationalNumber;
			}
			set
			{
				NationalNumber = value;
			}        
		}
		#endregion

		#region Overrides

		public override string ToString() 
		{
			return this.AddressLabel;
		}

		#endregion

		#region IDomainEntity Members

		public DateTime DateModified
		{
			get
			{
				return !this.EntityRow.IsDateModifiedNull() ? this.EntityRow.DateModified : DateTime.MinValue;
			}
			set
			{
				this.EntityRow.DateModified = value;
			}
		}

		public string EntityID
		{
			get
			{
				return ( !this.EntityRow.IsEntityIDNull() ) ? this.EntityRow.EntityID : string.Empty;
			}
			set
			{
				this.EntityRow.EntityID = value;
			}
		}

		public DomainEntityType DomainEntityType
		{
			get
			{
				return DomainEntityType.TelephoneContact;
			}
		}

		#endregion

		#region IDataSetEntity Members

		public string DataSetID
		{
			get
			{
				return this.EntityRow.DataSetID; 
			}
			set
			{
				this.EntityRow.DataSetID = value; 
			}
		}

		#endregion
	}
}
