/*
 * Exposes the contacts of an activity as a child collection over the ActivityContact table of the
 * activity's own PracticeDataSet. The base class finds the child rows through a relation whose
 * name is picked from the parent's runtime type. Every contact-building Add overload funnels into
 * the four-argument Add. That Add creates an ActivityContact through a PracticeDomain on the same
 * dataset and links it to the parent activity, the contact and the contact type, and optionally to
 * a person and a position.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership;
using Garrirel.Integration.Common.Xps.DomainModel.People;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company;
using Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution;

namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	public class ActivityActivityContactCollection : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityChildCollectionBase, IActivityActivityContactCollection
	{
		/// <summary>
		/// Reads the ActivityContact table from the dataset that holds the parent's row. The parent
		/// must therefore be an EntityBase whose row sits in a PracticeDataSet table, or the casts
		/// throw InvalidCastException.
		/// </summary>
		public ActivityActivityContactCollection( IActivity parentActivity ) : this( parentActivity, ((PracticeDataSet)((Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase)parentActivity).EntityRow.Table.DataSet).ActivityContact ){}

		public ActivityActivityContactCollection( IActivity parentActivity, PracticeDataSet.ActivityContactDataTable activityContactDataTable )
			:base( (Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase)parentActivity, activityContactDataTable )
		{
		}

		#region	EntityChildCollectionBase Member
		protected override System.Type EntityType
		{
			get{ return typeof(ActivityContact);}
		}

		/// <summary>
		/// The checks run in order and the first matching type wins. A Partnership parent, for
		/// example, yields UnincorporatedPartnership_Contact, and any activity type not listed
		/// throws when the name is read.
		/// </summary>
		public override string ChildEntityTableRelationName
		{
			get
			{
				if( this.ParentEntity is Company )
				{
					return "Company_Contact";
				}
				else if( this.ParentEntity is FinancialInstitution )
				{
					return "FinancialInstitution_Contact";
				}
				else if( this.ParentEntity is SoleTrade )
				{
					return "SoleTrade_Contact";
				}
				else if( this.ParentEntity is Partnership )
				{
					return "UnincorporatedPartnership_Contact";
				}
				else
				{
					throw new Exception( "Unhandled relation for IActivity type: " + this.ParentEntity.GetType().ToString() );
				}
			}
		}
		#endregion

		#region	IActivityActivityContactCollection Members
		/// <summary>
		/// Adding consists only of pointing the item's Activity at this collection's parent; no
		/// list is touched here.
		/// </summary>
		public void Add(IActivityContact activityContact)
		{
			activityContact.Activity = (IActivity)this.ParentEntity;
		}
		#endregion

		#region	IEntityContactCollection Members
		/// <summary>
		/// ObjectOriented implementation of the wizards create contact task
		/// </summary>
		public void Add( IContact contact )
		{
			this.Add( contact, ContactType.WORK );
		}

		/// <summary>
		/// ObjectOriented implementation of the wizards create contact task
		/// </summary>
		public void Add( IContact contact, ContactType contactType )
		{
			this.Add( contact, contactType, null, null );
		}

		/// <summary>
		/// ObjectOriented implementation of the wizards create contact task
		/// </summary>
		public void Add( IContact contact, ContactType contactType, IPerson person )
		{
			this.Add( contact, contactType, person, null );
		}

		
		/// <summary>
		/// The person contact's Description is passed on as the position.
		/// </summary>
		public void Add( IPersonContact personContact )
		{
			this.Add( personContact.Contact, personContact.ContactType, personContact.Person, personContact.Description );
		}

		
		/// <summary>
		/// The given position is used in place of the person contact's Description.
		/// </summary>
		public void Add( IPersonContact personContact, string position )
		{
			this.Add( personContact.Contact, personContact.ContactType, personContact.Person, position );
		}

		/// <summary>
		/// ObjectOriented implementation of the wizards create contact task
		/// </summary>
		public void Add( IContact contact, ContactType contactType, IPerson person, string position )
		{
			// The domain wraps the same dataset as this collection's table, so the new contact is
			// built beside the parent's rows.
			PracticeDomain pd = new PracticeDomain( (PracticeDataSet)this.EntityCollectionTable.DataSet );
			IActivityContact entityContact = pd.CreateActivityContact();
			entityContact.Activity = (IActivity)this.ParentEntity;
			entityContact.Contact = contact;
			entityContact.ContactType = contactType;
			// A null person or a null or empty position leaves that field unset. Add(contact)
			// alone therefore gives a WORK contact with only Activity, Contact and ContactType
			// set.
			if( person !=null )
			{
				entityContact.Person = person;
			}

			if( position != string.Empty && position!=null )
			{
				entityContact.Position = position;
			}
		}
		#endregion

		#region	IActivityActivityContactCollection Members
		/// <summary>
		/// The cast succeeds only if the base returns an array whose runtime element type is
		/// ActivityContact.
		/// </summary>
		public new ActivityContact[] ToArray()
		{
			return (ActivityContact[])base.ToArray ();
		}
		#endregion
	}
}
