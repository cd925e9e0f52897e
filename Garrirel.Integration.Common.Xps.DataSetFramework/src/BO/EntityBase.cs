/*
 * Wraps one DataRow as the base for entity types and bases equality on that row.
 */
using System;
using System.Data;

namespace Garrirel.Integration.Common.Xps.DataSetFramework.BO
{
	public abstract class EntityBase
	{
		private DataRow entityRow;

		public EntityBase(DataRow entityRow)
		{
			this.entityRow = entityRow;
		}

		public DataRow EntityRow
		{
			set { entityRow = value; }
			get { return entityRow; }
		}

		public override bool Equals(object obj)
		{
			// Two entities are equal when they wrap the same row. If either row is null, this
			// falls back to reference equality.
			if(obj is EntityBase)
			{
				if(EntityRow == null || ((EntityBase)obj).EntityRow == null)
				{
					return base.Equals (obj);
				}
				else
				{
					return EntityRow.Equals(((EntityBase)obj).EntityRow);
				}
			}
			return false;
		}

		public override int GetHashCode()
		{
			return this.EntityRow.GetHashCode ();
		}
	}
}
