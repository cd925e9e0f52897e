/*
 * Typed collection over the InterPersonRelationship table that offers only Select and XQuery, each
 * casting the base result to InterPersonRelationship[]. EntityType names the class the base
 * builds, and the parameterless constructor uses a new, empty PracticeDataSet.
 */
using System;
using System.Data;

namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	public class InterPersonRelationshipDomainCollection : EntityCollectionBase
	{
		public InterPersonRelationshipDomainCollection() : this ( new DataSets.PracticeDataSet().InterPersonRelationship ) {}
		public InterPersonRelationshipDomainCollection( DataSets.PracticeDataSet.InterPersonRelationshipDataTable interPersonRelationshipDataTable ) : base( interPersonRelationshipDataTable ) 
		{
		}

		#region EntityCollectionBase overrides

		public override string DefaultSortOrder
		{
			get
			{
				return "ParentPerson, ParentRelationShipType";
			}
		}

		/// <summary>
		/// Declared with new, so a call through a base-typed reference reaches the untyped base
		/// Select instead.
		/// </summary>
		public new InterPersonRelationship[] Select( string whereClause ) 
		{
			return ( InterPersonRelationship[] ) base.Select( whereClause );
		}

		public new InterPersonRelationship[] Select( string whereClause, string orderBy ) 
		{
			return ( InterPersonRelationship[] ) base.Select( whereClause, orderBy );
		}

		public new InterPersonRelationship[] XQuery( string xpath )
		{
			return ( InterPersonRelationship[] ) base.XQuery( xpath );
		}

		protected override Type EntityType 
		{
			get 
			{ 
				return typeof( InterPersonRelationship ); 
			}
		}

		#endregion

	}
}
