/*
 * Wraps one URIContact row as a contact entity whose only payload is Address. AddressLabel and
 * ToString both hand back that same Address, so the label is the stored value itself. Nullable
 * date and ID columns read back as DateTime.MinValue and an empty string.
 */
using System;
using System.Data;

namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	public class URIContact : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase, IURIContact
	{

		/// <summary>
		/// A new contact gets a fresh Guid string as its DataSetID and an empty Address, since the
		/// Address getter reads the column with no null check.
		/// </summary>
		public URIContact( PracticeDomain practiceDomain ) : this ( practiceDomain.DomainDataSet.URIContact.NewURIContactRow() )
		{
			this.DataSetID = System.Guid.NewGuid().ToString();
			this.EntityRow.Address = string.Empty;
		}

		public URIContact( DataRow uriRow ) : base( uriRow ) 
		{}

		internal DataSets.PracticeDataSet.URIContactRow EntityRow 
		{	
			get 
			{
				return ( DataSets.PracticeDataSet.URIContactRow ) base.EntityRow; 
			}
			set 
			{
				base.EntityRow = value; 
			}
		}

		#region IUniversalResourceIdentifier Members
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
				// DateTime.MinValue stands for a modification date that was never set.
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
				return DomainEntityType.URIContact;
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
