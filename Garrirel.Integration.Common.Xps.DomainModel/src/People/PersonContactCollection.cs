/*
 * A typed collection over a PersonContact table. It sorts by Person, then ContactType, and returns
 * its query results as PersonContact arrays.
 */
using System;
using System.Data;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;

namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	public class PersonContactCollection : EntityCollectionBase
	{
		/// <summary>
		/// The parameterless constructor makes a new, empty PracticeDataSet and works on its
		/// PersonContact table.
		/// </summary>
		public PersonContactCollection()
			:this(new PracticeDataSet().PersonContact)
		{}
		public PersonContactCollection( PracticeDataSet.PersonContactDataTable personContactDataTable ) : base ( personContactDataTable )
		{}

		public override string DefaultSortOrder
		{
			get
			{
				return "Person, ContactType";
			}
		}
		
		public new PersonContact[] Select( string whereClause )
		{
			// Each typed overload casts the base result. The cast throws InvalidCastException
			// unless the base array's runtime element type is PersonContact.
			return (PersonContact[])base.Select( whereClause );
		}
		public new PersonContact[] Select( string whereClause, string orderBy )
		{
			return (PersonContact[])base.Select( whereClause, orderBy );
		}
		public new PersonContact[] XQuery( string xpath )
		{
			return (PersonContact[])base.XQuery( xpath );
		}
		protected override Type EntityType
		{
			get
			{
				return typeof( PersonContact );
			}
		}
	} // PersonContactCollection
} // Namespace
