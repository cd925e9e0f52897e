/*
 * Presents one row of the practice data set's EmailContact table as a domain entity, with every
 * property reading or writing a column of that row. The typed EntityRow casts the row that the
 * base class holds. The domain constructor builds a fresh row with a new GUID identity and an
 * empty address. The DataRow constructor wraps a row that already exists.
 */
using System;
using System.Data;

namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	/// <summary>
	/// Wraps a typed EmailContact row holding a single e-mail address.
	/// </summary>
	public class EmailContact : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase, IEmailContact
	{

		public EmailContact( PracticeDomain practiceDomain ) : this ( practiceDomain.DomainDataSet.EmailContact.NewEmailContactRow() )
		{
			// Each new contact gets a fresh GUID string as its DataSetID, the key the domain
			// collection's indexer looks contacts up by.
			this.DataSetID = System.Guid.NewGuid().ToString();
			this.EntityRow.Address = string.Empty;
		}

		public EmailContact( DataRow emailRow ) : base( emailRow ) 
		{}

		internal DataSets.PracticeDataSet.EmailContactRow EntityRow 
		{	
			get 
			{
				return ( DataSets.PracticeDataSet.EmailContactRow ) base.EntityRow; 
			}
			set 
			{
				base.EntityRow = value; 
			}
		}

		#region IEmailContact Members
		public string Address 
		{
			get 
			{
				return this.EntityRow.Address; 
			}
			set 
			{
				this.EntityRow.Address = value; 
			}
		}
		#endregion

		#region IContact Members
		public string AddressLabel
		{
			get
			{
				return Address;
			}
			set
			{
				Address = value;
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
				// A null DateModified column reads as DateTime.MinValue, since the typed column
				// getter would throw on null.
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
				// A null EntityID reads as an empty string.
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
				return DomainEntityType.EmailContact;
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
