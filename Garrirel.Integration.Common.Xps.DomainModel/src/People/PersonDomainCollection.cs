/*
 * A typed collection over a Person table. It gives lookups by entity ID and by DataSetID, queries,
 * and a default sort by given names and then family name, and it returns Person objects or arrays.
 */
using System;
using System.Data;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;

namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	public class PersonDomainCollection : DomainEntityCollection
	{
		/// <summary>
		/// Without a table, it works on the Person table of a new, empty dataset.
		/// </summary>
		public PersonDomainCollection()
			:this(new PracticeDataSet().Person)
		{}
		public PersonDomainCollection( PracticeDataSet.PersonDataTable personDataTable ) : base ( personDataTable )
		{
		}

		public Person[] GetDomainEntity
			( string entityID )
		{
			// Returns every person whose entity ID matches, as an array.
			return (Person[])base.GetDomainEntity( entityID );
		}

		/// <summary>
		/// The key is the DataSetID, which is the GUID string given to new persons.
		/// </summary>
		public new Person this[string DataSetID]
		{
			get
			{
				return (Person)base[ DataSetID ];
			}
		}

		public override string DefaultSortOrder
		{
			get
			{
				return "GivenNames, FamilyName";
			}
		}
		
		public new Person[] Select( string whereClause )
		{
			return (Person[])base.Select( whereClause );
		}
		public new Person[] Select( string whereClause, string orderBy )
		{
			return (Person[])base.Select( whereClause, orderBy );
		}
		public new Person[] XQuery( string xpath )
		{
			return (Person[])base.XQuery( xpath );
		}

		protected override Type EntityType
		{
			get
			{
				return typeof( Person );
			}
		}

	} // PersonDomainCollection
} // Namespace
