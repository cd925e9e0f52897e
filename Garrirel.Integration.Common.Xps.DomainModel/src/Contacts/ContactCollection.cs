using System;
using System.Collections;

namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	/// <summary>
	/// All the contacts of a practice domain, whatever their kind: the postal, e-mail, telephone and
	/// URI contact collections seen as one. A contact added here goes to the collection of its kind.
	/// </summary>
	public class ContactCollection : IEntityCollection
	{
		private PracticeDomain practiceDomain;

		public ContactCollection(PracticeDomain practiceDomain)
		{
			this.practiceDomain = practiceDomain;
		}

		/// <summary>
		/// The collections of each kind of contact, in the order they are listed.
		/// </summary>
		private IEntityCollection[] Collections
		{
			get
			{
				return new IEntityCollection[] {
					practiceDomain.PostalContacts, practiceDomain.EmailContacts,
					practiceDomain.TelephoneContacts, practiceDomain.URIContacts };
			}
		}

		/// <summary>
		/// The collection that holds contacts of the given contact's kind.
		/// </summary>
		private IEntityCollection CollectionOf(object entity)
		{
			if (entity is IPostalContact) return practiceDomain.PostalContacts;
			if (entity is IEmailContact) return practiceDomain.EmailContacts;
			if (entity is ITelephoneNumberContact) return practiceDomain.TelephoneContacts;
			if (entity is IURIContact) return practiceDomain.URIContacts;
			throw new ArgumentException("Not a contact: " + (entity == null ? "null" : entity.GetType().ToString()));
		}

		#region IEntityCollection Members

		public void Add(object entity)
		{
			CollectionOf(entity).Add(entity);
		}

		public bool Contains(object entity)
		{
			foreach (IEntityCollection collection in Collections)
				if (collection.Contains(entity)) return true;
			return false;
		}

		public void Clear()
		{
			foreach (IEntityCollection collection in Collections)
				collection.Clear();
		}

		#endregion

		#region ICollection Members

		public int Count
		{
			get
			{
				int count = 0;
				foreach (IEntityCollection collection in Collections)
					count += collection.Count;
				return count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			foreach (object contact in this)
				array.SetValue(contact, index++);
		}

		public bool IsSynchronized { get { return false; } }

		public object SyncRoot { get { return this; } }

		public IEnumerator GetEnumerator()
		{
			ArrayList contacts = new ArrayList();
			foreach (IEntityCollection collection in Collections)
				foreach (object contact in collection)
					contacts.Add(contact);
			return contacts.GetEnumerator();
		}

		#endregion
	}
}
