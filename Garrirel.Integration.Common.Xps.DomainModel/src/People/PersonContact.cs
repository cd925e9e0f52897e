/*
 * Wraps one PersonContact row, the link between a person row and a contact row, with a type, a
 * description and a usage number. The Person and Contact setters store the other entity's
 * DataSetID as a key, and the getters wrap the row reached through the typed row's relation
 * properties. Contact picks the postal, email, telephone or URI row, whichever it finds first, and
 * wraps it as the matching contact class.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;

namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	public class PersonContact : EntityBase, IPersonContact
	{
		/// <summary>
		/// No DataSetID is assigned here, unlike the Person constructor that takes a domain.
		/// </summary>
		public PersonContact( PracticeDomain practiceDomain ) : this( practiceDomain.DomainDataSet.PersonContact.NewPersonContactRow() )
		{}
		public PersonContact( PracticeDataSet.PersonContactRow personContactRow ) : base ( personContactRow )
		{}

		internal new PracticeDataSet.PersonContactRow EntityRow
		{
			get
			{
				return (PracticeDataSet.PersonContactRow)base.EntityRow;
			}
			set
			{
				base.EntityRow = value;
			}
		}

		public IPerson Person
		{
			get
			{
				if ( ! EntityRow.IsPersonNull() )
				{
					// Each read wraps the related parent row in a new Person object.
					return new Person( EntityRow.PersonRow );
				}
				return null;
			}
			set
			{
				if ( value != null )
					EntityRow.Person = value.DataSetID;
				else EntityRow.SetPersonNull();
			}
		} // Person

		public override string ToString()
		{
			if ( Contact != null )
				return ContactType.ToString() + ": " + 
					Contact.ToString().Replace( Environment.NewLine, ", " );
			else return string.Empty;
		}

		public virtual string Description
		{
			get
			{ 
				return ( EntityRow.IsDescriptionNull() ) ? string.Empty : EntityRow.Description;
			}
			set
			{
				EntityRow.Description = value;
			}
		}

		public virtual ContactType ContactType
		{
			get
			{
				return ( EntityRow.IsContactTypeNull() ) ? ContactType.notSpecified : 
					(ContactType)Enums.StringToEnum( typeof( ContactType ), EntityRow.ContactType ); 
			}
			set
			{
				EntityRow.ContactType = value.ToString();
			}
		}

		public ValueStatus ContactType_ValueStatus
		{
			get
			{
				return ( EntityRow.IsContactTypeNull() ) ? ValueStatus.nullValue : ValueStatus.populated;
			}
		}

		public virtual IContact Contact
		{
			get
			{
				if ( EntityRow.IsContactNull() ) return null;
				// The related rows are checked in a fixed order: postal, then email, then
				// telephone, then URI. The first one found decides the wrapper type, and if the
				// key matches no related row the result is null.
				if ( EntityRow.PostalContactRow != null )
					return new PostalContact( EntityRow.PostalContactRow );
				if ( EntityRow.EmailContactRow != null )
					return new EmailContact( EntityRow.EmailContactRow );
				if ( EntityRow.TelephoneContactRow != null )
					return new TelephoneContact( EntityRow.TelephoneContactRow );
				if ( EntityRow.URIContactRow != null )
					return new URIContact( EntityRow.URIContactRow );
				return null;
			}
			set
			{
				if ( value != null )
					EntityRow.Contact = value.DataSetID;
				else EntityRow.SetContactNull();
			}
		}

		public int Usage
		{
			get
			{
				// A null usage reads as 0.
				return ( EntityRow.IsUsageNull() ) ? 0 : EntityRow.Usage;
			}
			set
			{
				EntityRow.Usage = value;
			}
		}

	}
} // Namespace
