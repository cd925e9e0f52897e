/*
 * Wraps one ActivityContact row of a PracticeDataSet, linking a person and a contact detail to an
 * activity. Each reference is stored as the target's DataSetID string. Each getter rebuilds a
 * fresh wrapper from whichever typed parent row the key resolves to, so the first non-null
 * relation decides the returned type. Nullable columns read back as defaults (empty string,
 * Unknown, 0), and assigning null clears the column.
 */
using System;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSetFramework.Utility;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Activity;
using Garrirel.Integration.Common.Xps.DomainModel.People;
using Garrirel.Integration.Common.Xps.DomainModel.Contacts;


namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
    public class ActivityContact : EntityBase, IActivityContact
    {
        #region Constructors

        /// <summary>
        /// Starts from a new row of the domain's ActivityContact table and gives it a fresh GUID
        /// string as its DataSetID, so other rows can reference this contact by that key.
        /// </summary>
        public ActivityContact(PracticeDomain practiceDomain)
            : this(practiceDomain.DomainDataSet.ActivityContact.NewActivityContactRow())
        {
            this.DataSetID = Guid.NewGuid().ToString();
        }
        public ActivityContact(PracticeDataSet.ActivityContactRow activityContactRow)
            : base(activityContactRow)
        {
        }

        #endregion // Constructors

        #region IActivity Members
        /// <summary>
        /// Hides the base row with the typed ActivityContactRow so the typed column and relation
        /// accessors below can be used; the getter cast fails if the base holds another row type.
        /// </summary>
        internal new PracticeDataSet.ActivityContactRow EntityRow
        {
            get { return (PracticeDataSet.ActivityContactRow)base.EntityRow; }
            set { base.EntityRow = value; }
        }

        /// <summary>
        /// Sets or returns the Activity associated with this contact
        /// </summary>
        public IActivity Activity
        {
            get
            {
                // The relations are tried in a fixed order: sole trade, company, financial
                // institution, then partnership. A key that matches none of them, such as an ID
                // whose parent row is absent from the data set, throws InvalidOperationException
                // naming that ID.
                if (EntityRow.IsActivityNull())
                    return null;

                if (EntityRow.SoleTradeRow != null)
                    return new UnincorporatedBody.SoleTrade.SoleTrade(EntityRow.SoleTradeRow);

                if (EntityRow.CompanyRow != null)
                    return new BodyCorporate.Company.Company(EntityRow.CompanyRow);

                if (EntityRow.FinancialInstitutionRow != null)
                    return new BodyCorporate.Company.FinancialInstitution.FinancialInstitution(EntityRow.FinancialInstitutionRow);

                if (EntityRow.UnincorporatedPartnershipRow != null)
                    return new UnincorporatedBody.Partnership.Partnership(EntityRow.UnincorporatedPartnershipRow);

                throw new InvalidOperationException("Unhandled activity type, DataSetID: " + EntityRow.Activity);
            }
            set
            {
                if (value == null)
                    EntityRow.SetActivityNull();
                else
                    this.EntityRow.Activity = value.DataSetID;
            }
        }

        /// <summary>
        /// Sets or returns the predefined Position associated with this contact
        /// </summary>
        public string Position
        {
            get { return (!this.EntityRow.IsPositionNull() ? this.EntityRow.Position : String.Empty); }
            set { this.EntityRow.Position = value; }
        }

        /// <summary>
        /// Sets or returns the DataSetID
        /// </summary>
        public string DataSetID
        {
            get { return this.EntityRow.DataSetID; }
            set { this.EntityRow.DataSetID = value; }
        }
        #endregion

        #region IPersonContact Members

        /// <summary>
        /// Sets or returns the Person associated with this contact
        /// </summary>
        public IPerson Person
        {
            // Returns a new Person wrapper on every read; the setter needs a value that also
            // implements IDataSetEntity, or the cast throws.
            get { return (!this.EntityRow.IsPersonNull() ? new Person(this.EntityRow.PersonRow) : null); }
            set
            {
                if (value == null)
                    this.EntityRow.SetPersonNull();
                else
                    this.EntityRow.Person = ((IDataSetEntity)value).DataSetID;
            }
        }
        #endregion

        #region IContactDetail Members

        /// <summary>
        /// Sets or returns the contact description
        /// </summary>
        public virtual string Description
        {
            get { return (!this.EntityRow.IsDescriptionNull() ? this.EntityRow.Description : String.Empty); }
            set { this.EntityRow.Description = value; }
        }

        /// <summary>
        /// Sets or returns the ContactType type
        /// </summary>
        public virtual Garrirel.Integration.Common.Xps.DomainModel.Contacts.ContactType ContactType
        {
            // Stored as the enum name and parsed back with Enums.StringToEnum; a null column reads
            // as Unknown.
            get { return (!this.EntityRow.IsContactTypeNull() ? (Garrirel.Integration.Common.Xps.DomainModel.Contacts.ContactType)Enums.StringToEnum(typeof(Garrirel.Integration.Common.Xps.DomainModel.Contacts.ContactType), this.EntityRow.ContactType) : Garrirel.Integration.Common.Xps.DomainModel.Contacts.ContactType.Unknown); }
            set { this.EntityRow.ContactType = value.ToString(); }
        }
        /// <summary>
        /// Tells a stored Unknown apart from a column that was never set, which ContactType alone
        /// cannot do.
        /// </summary>
        public ValueStatus ContactType_ValueStatus { get { return (!this.EntityRow.IsContactTypeNull() ? ValueStatus.Assigned : ValueStatus.Undefined); } }

        /// <summary>
        /// Sets or returns the associated contact
        /// </summary>
        public virtual IContact Contact
        {
            get
            {
                if (EntityRow.IsContactNull())
                    return null;

                // Resolved as postal, then email, telephone and URI; a set key that matches none
                // of them throws.
                if (EntityRow.PostalContactRow != null)
                    return new PostalContact(EntityRow.PostalContactRow);
                else if (EntityRow.EmailContactRow != null)
                    return new EmailContact(EntityRow.EmailContactRow);
                else if (EntityRow.TelephoneContactRow != null)
                    return new TelephoneContact(EntityRow.TelephoneContactRow);
                else if (EntityRow.URIContactRow != null)
                    return new URIContact(EntityRow.URIContactRow);

                throw new System.InvalidOperationException("Unhandled contact type");
            }
            set
            {
                if (value == null)
                    EntityRow.SetContactNull();
                else
                    EntityRow.Contact = value.DataSetID;
            }
        }

        /// <summary>
        /// Sets or returns the contact usage
        /// </summary>
        public int Usage
        {
            // A null column reads as 0, so an unset usage and an explicit 0 look the same here.
            get { return !EntityRow.IsUsageNull() ? EntityRow.Usage : 0; }
            set { EntityRow.Usage = value; }
        }
        #endregion

        #region ToString override

        /// <summary>
        /// Outputs a string representation of this object - includes overloaded forms
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Throws NullReferenceException when no person is linked, because Person then returns
            // null.
            return this.Person.ToString();
        }
        #endregion
    }
}
