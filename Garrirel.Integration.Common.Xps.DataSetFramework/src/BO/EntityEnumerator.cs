/*
 * Walks a fixed row array and creates a new entity of the given type around the current row on
 * each read of Current.
 */
using System;
using System.Data;

namespace Garrirel.Integration.Common.Xps.DataSetFramework.BO
{
	public class EntityEnumerator : System.Collections.IEnumerator
	{
		private int index;
		private Type entityType;
		private DataRow[] currentDataRows;

		public EntityEnumerator(DataRow[] currentDataRows, Type entityType)
		{
			this.index = -1;
			this.currentDataRows = currentDataRows;
			this.entityType = entityType;
		}

		public void Reset()
		{
			this.index = -1;
		}

		public object Current
		{
			get { 
				// Reading Current before the first MoveNext uses index -1 and throws.
				return Activator.CreateInstance(entityType, new object[]{this.currentDataRows[this.index]});
			}
		}

		public bool MoveNext()
		{
			// With 3 rows, the index advances through 0, 1 and 2, and the fourth call returns
			// false.
			if (this.currentDataRows.Length-1 > this.index)
			{
				index++;
				return true;
			}
			return false;
		}
	}
}
