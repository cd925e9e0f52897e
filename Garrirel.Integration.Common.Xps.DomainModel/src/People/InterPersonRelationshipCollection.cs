/*
 * Keeps the interpersonal relationship rows that involve one person, whether that person is the
 * parent or the child side, and presents them as typed relationship entities. The base class gets
 * its rows through ChildRelationRows, which merges the two row sets found through the person's
 * typed row. The Add overloads create a new relationship through a PracticeDomain built over the
 * same dataset as this collection's table, then set the parent person, the relationship type and
 * the child person.
 */
using System;
using System.Collections;
using System.Data;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;
using Garrirel.Integration.Common.Xps.DataSets;

namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	public class InterPersonRelationshipCollection : EntityChildCollectionBase, IPersonInterPersonRelationshipCollection
	{
		/// <summary>
		/// Uses the InterPersonRelationship table of the dataset that holds the parent person's
		/// row, so the collection and the person always work on the same dataset.
		/// </summary>
		public InterPersonRelationshipCollection( Person parentPerson ) : 
			this( 
			parentPerson,
			((PracticeDataSet)parentPerson.EntityRow.Table.DataSet).InterPersonRelationship
			)
		{}
		public InterPersonRelationshipCollection( Person parentPerson, 
			PracticeDataSet.InterPersonRelationshipDataTable interPersonRelationshipTable ) 
			: base ( parentPerson, interPersonRelationshipTable )
		{}

		protected override Type EntityType
		{
			get
			{
				return typeof( InterPersonRelationship );
			} // EntityTpe
		} // interPersonRelationshipEntityType

		public override string ChildEntityTableRelationName
		{
			get
			{
				return "ParentPerson_InterPersonRelationship";
			}
		}

		/// <summary>
		/// Rows where the person is the parent come first, then rows where the person is the child,
		/// so one list holds both sides of every relationship.
		/// </summary>
		protected override DataRow[] ChildRelationRows
		{
			get
			{
				Person person = (Person)ParentEntity;
				ArrayList dataRowPtr = new ArrayList();
				foreach ( PracticeDataSet.InterPersonRelationshipRow dataRow
							  in person.EntityRow.GetInterPersonRelationshipRowsByParentPerson_InterPersonRelationship() )
				{
					dataRowPtr.Add( dataRow );
				}
				foreach ( PracticeDataSet.InterPersonRelationshipRow dataRow
							  in person.EntityRow.GetInterPersonRelationshipRowsByChildPerson_InterPersonRelationship() )
				{
					dataRowPtr.Add( dataRow );
				}
				// The ArrayList is turned into a DataRow[] because the base class expects plain
				// DataRow objects, not the typed InterPersonRelationshipRow.
				return (DataRow[])dataRowPtr.ToArray( typeof( DataRow ) );
			}
		}
		
		/// <summary>
		/// With no relationship type given, the new link is recorded as a sibling.
		/// </summary>
		public void Add( IPerson childRelation ) 
		{
			this.Add( childRelation, RelationshipType.sibling );
		}

		/// <summary>
		/// The cast of childRelation to Person throws InvalidCastException when the argument is
		/// some other IPerson implementation.
		/// </summary>
		public void Add( IPerson childRelation, 
			RelationshipType parentChildRelation ) 
		{
			PracticeDomain practiceDomain = 
				new PracticeDomain( (PracticeDataSet)this.EntityCollectionTable.DataSet );
			IInterPersonRelationship newInterPersonRelationship = 
				practiceDomain.CreateInterPersonRelationship();
			// The parent is always the person who owns this collection, so the new row shows up
			// among that person's parent-side rows.
			newInterPersonRelationship.ParentRelation = (Person)this.ParentEntity;
			newInterPersonRelationship.ParentChildRelation = parentChildRelation;
			newInterPersonRelationship.ChildRelation = (Person)childRelation;
		}

		/// <summary>
		/// The cast succeeds only if the array from the base class has InterPersonRelationship as
		/// its runtime element type; otherwise it throws InvalidCastException.
		/// </summary>
		public new InterPersonRelationship[] ToArray()
		{
			return (InterPersonRelationship[])base.ToArray();
		}
	}
} // Namespace
