/*
 * Holds the PersonContact rows that belong to one person, reached through the Person_PersonContact
 * relation in that person's dataset. The Add overloads either create a new PersonContact through a
 * PracticeDomain over the same dataset and link it to the owning person, or take an existing
 * PersonContact and point it at that person.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;

namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	public class PersonPersonContactCollection : EntityChildCollectionBase, IPersonPersonContactCollection
	{
		/// <summary>
		/// Uses the PersonContact table of the parent person's own dataset, so new links land next
		/// to the person's row.
		/// </summary>
		public PersonPersonContactCollection( Person parentPerson ) : 
			this
			(
			parentPerson,
			((PracticeDataSet)parentPerson.EntityRow.Table.DataSet).PersonContact
			)
		{}
		public PersonPersonContactCollection( Person parentPerson, 
			PracticeDataSet.PersonContactDataTable personContactDataTable ) 
			: base ( parentPerson, personContactDataTable )
		{}

		protected override Type EntityType
		{
			get
			{
				return typeof( PersonContact );
			} // EntityTpe
		} // PersonContactEntityType
		public override string ChildEntityTableRelationName
		{
			get
			{
				return "Person_PersonContact";
			}
		}

		public void Add( IContact contact ) 
		{
			// Without a contact type, the new link is recorded as notSpecified.
			this.Add( contact, ContactType.notSpecified );
		}

		public void Add( IContact contact, ContactType contactType ) 
		{
			PracticeDomain practiceDomain = 
				new PracticeDomain( (PracticeDataSet)this.EntityCollectionTable.DataSet );
			IPersonContact newPersonContact = 
				practiceDomain.CreatePersonContact();
			// The person is set first, then the contact and its type. Each setter writes the other
			// entity's DataSetID, or the enum name, into the new row.
			newPersonContact.Person = (Person)this.ParentEntity;
			newPersonContact.Contact = contact;
			newPersonContact.ContactType = contactType;
		}

		public void Add( IPersonContact personContact ) 
		{
			PracticeDomain practiceDomain = 
				new PracticeDomain( (PracticeDataSet)this.EntityCollectionTable.DataSet );
			// Only the existing contact's Person key is changed, which moves the link to this
			// collection's owner.
			personContact.Person = (Person)this.ParentEntity;
		}

		public new PersonContact[] ToArray()
		{
			return (PersonContact[])base.ToArray();
		}
	}
} // Namespace
