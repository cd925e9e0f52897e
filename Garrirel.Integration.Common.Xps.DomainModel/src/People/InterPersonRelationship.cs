/*
 * Wraps one InterPersonRelationship row that links a parent person row and a child person row,
 * with the relation kind held as the enum name in text. ParentRelation and ChildRelation follow
 * the row's two person relations and wrap each in a new Person on every read. ToString joins them
 * as parent is relation of child. Unset dates read as an open range: StartDate as
 * DateTime.MinValue, EndDate and DivorceDate as DateTime.MaxValue.
 */
using System;

namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	public class InterPersonRelationship : Garrirel.Integration.Common.Xps.DataSetFramework.BO.EntityBase, IInterPersonRelationship
	{

		public InterPersonRelationship( PracticeDomain practiceDomain ) : this ( practiceDomain.DomainDataSet.InterPersonRelationship.NewInterPersonRelationshipRow() )
		{
			// RelationshipType.Null is written as its name text, so the column is no longer
			// DB-null and ParentChildRelation_ValueStatus reports Known for a new relationship.
			this.ParentChildRelation = RelationshipType.Null;
		}

		public InterPersonRelationship( DataSets.PracticeDataSet.InterPersonRelationshipRow interPersonRelationshipRow ) : base( interPersonRelationshipRow ) 
		{
		}

		internal DataSets.PracticeDataSet.InterPersonRelationshipRow EntityRow 
		{	
			get 
			{
				return ( DataSets.PracticeDataSet.InterPersonRelationshipRow ) base.EntityRow; 
			}
			set 
			{
				base.EntityRow = value; 
			}
		}
	
		#region IInterPersonRelationship Members

		public string Description
		{
			get 
			{
				return ( !this.EntityRow.IsDescriptionNull() ) ? this.EntityRow.Description : string.Empty; 
			}
			set 
			{
				this.EntityRow.Description = value; 
			}
		}

		public IPerson ParentRelation
		{
			get 
			{
				return new Person ( this.EntityRow.PersonRowByParentPerson_InterPersonRelationship );
			}
			// The value must be a Person, since the setter casts to it to reach its row; any other
			// IPerson type throws InvalidCastException.
			set 
			{
				this.EntityRow.PersonRowByParentPerson_InterPersonRelationship = ( ( Person ) value ).EntityRow; 
			}
		}

		public IPerson ChildRelation 
		{
			get 
			{
				return new Person ( this.EntityRow.PersonRowByChildPerson_InterPersonRelationship ); 
			}
			set 
			{
				this.EntityRow.PersonRowByChildPerson_InterPersonRelationship = ( ( Person ) value ).EntityRow; 
			}
		}

		public RelationshipType ParentChildRelation 
		{
			get 
			{
				// A DB-null column reads as RelationshipType.Null; otherwise the stored name is
				// turned back into the enum.
				return !this.EntityRow.IsParentChildRelationNull() ? ( RelationshipType ) Garrirel.Integration.Common.Xps.DataSetFramework.Utility.Enums.StringToEnum( typeof( RelationshipType ), this.EntityRow.ParentChildRelation ) : RelationshipType.Null; 
			}
			set 
			{
				this.EntityRow.ParentChildRelation = value.ToString();
			}
		}

		public ValueStatus ParentChildRelation_ValueStatus
		{
			get
			{
				return !this.EntityRow.IsParentChildRelationNull() ? ValueStatus.Known : ValueStatus.Null; ;
			}
		}


		public DateTime DivorceDate 
		{
			get
			{
				return ( !this.EntityRow.IsDivorceDateNull() ) ? this.EntityRow.DivorceDate : DateTime.MaxValue; 
			}
			set 
			{
				this.EntityRow.DivorceDate = value; 
			}
		}
		#endregion

		#region IPeriod Memberd

		public System.DateTime EndDate
		{
			get 
			{
				return ( !this.EntityRow.IsEndDateNull() ) ? this.EntityRow.EndDate : DateTime.MaxValue; 
			}
			set 
			{
				this.EntityRow.EndDate = value; 
			}
		}

		public System.DateTime StartDate
		{
			get 
			{
				return ( !this.EntityRow.IsStartDateNull() ) ? this.EntityRow.StartDate : DateTime.MinValue; 
			}
			set 
			{
				this.EntityRow.StartDate = value; 
			}
		}

		#endregion

		#region Overrides

		public override string ToString() 
		{
			return this.ParentRelation + " is " + this.ParentChildRelation + " of " + this.ChildRelation;
		}

		#endregion
	}
}
