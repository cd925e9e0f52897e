/*
 * Presents the rows of a child table that belong to one parent entity as a collection of entities.
 * It works through a named DataRelation in the table's DataSet, which is resolved lazily and must
 * have a single-column key. The parent column value is read from the parent entity's row and
 * matched against the child column through a DataTable.Select filter. Enumeration, Count, Clear,
 * Contains and Select each rerun that filter, so they see the rows as they are at call time. Each
 * element is a new EntityType instance built around a row through its DataRow constructor.
 */
using System;
using System.Data;
using System.Collections;

namespace Garrirel.Integration.Common.Xps.DataSetFramework.BO
{
	public abstract class EntityChildCollectionBase : System.Collections.ICollection
	{
		protected internal DataTable entityCollectionTable;
		protected internal EntityBase parentEntity; 
  
		protected internal DataColumn primaryKey; 
		protected internal DataColumn foreignKey; 
		protected internal DataRelation childEntityTableRelation; 
		protected internal string childEntityTableRelationName; 
		protected internal abstract System.Type EntityType {get;} 

		protected internal EntityChildCollectionBase()
		{
		}
		
		public EntityChildCollectionBase(EntityBase parentEntity, DataTable entityCollectionTable)
			: this(parentEntity, entityCollectionTable, String.Empty)
		{ 
		} 
  
		public EntityChildCollectionBase(EntityBase parentEntity, DataTable entityCollectionTable, string childEntityTableRelationName)
		{ 
			this.childEntityTableRelationName = childEntityTableRelationName;
			this.parentEntity = parentEntity; 
			this.entityCollectionTable= entityCollectionTable; 
			// Only single-column keys are handled. A relation with more than one parent or child
			// column throws, and the message lists both tables and their key column names.
			if (this.ChildEntityTableRelation.ParentColumns.Length > 1 || this.ChildEntityTableRelation.ChildColumns.Length > 1)
			{ 
				string[] parentKeys = new string[this.ChildEntityTableRelation.ParentColumns.Length]; 
				for (int i = 0; i < this.ChildEntityTableRelation.ParentColumns.Length; i++) 
				{ 
					parentKeys[i] = this.ChildEntityTableRelation.ParentColumns[i].ColumnName; 
				} 
      
				string[] childKeys = new string[this.ChildEntityTableRelation.ChildColumns.Length]; 
				for (int i = 0; i < this.ChildEntityTableRelation.ChildColumns.Length; i++) 
				{ 
					childKeys[i] = this.ChildEntityTableRelation.ChildColumns[i].ColumnName; 
				} 
      
				throw new Exception("Compound key not supported, RelationName: " + this.ChildEntityTableRelation.RelationName + "\n\n" + 
					"ParentTable: " + this.ChildEntityTableRelation.ParentTable.TableName + "\n" + 
					"Parent Keys: " + String.Join(",", parentKeys) + "\n\n" + 
					"ChildTable: " + this.ChildEntityTableRelation.ChildTable.TableName + "\n" + 
					"ChildKeys: " + String.Join(",", childKeys) 
					); 
			}
			// Caches the single key columns so that PrimaryKey, ForeignKey and Filter need not
			// consult the relation again.
			this.primaryKey = this.ChildEntityTableRelation.ParentColumns[0]; 
			this.foreignKey = this.ChildEntityTableRelation.ChildColumns[0]; 
		} 
  
		protected internal DataColumn PrimaryKey 
		{ 
			get 
			{ 
				// Falls back to the relation when the field was never set, as after the
				// parameterless constructor.
				if (primaryKey == null) 
				{ 
					this.primaryKey = this.ChildEntityTableRelation.ParentColumns[0]; 
				} 
				return this.primaryKey; 
			} 
		} 
  
		protected internal DataColumn ForeignKey 
		{ 
			get 
			{ 
				if (this.foreignKey == null) 
				{ 
					this.foreignKey = this.ChildEntityTableRelation.ChildColumns[0]; 
				} 
				return this.foreignKey; 
			} 
		} 
  
		public virtual DataRelation ChildEntityTableRelation 
		{ 
			get 
			{ 
				if (this.childEntityTableRelation == null) 
				{ 
					// Looks the relation up by name in the collection table's DataSet and caches
					// it. An unknown name throws instead of leaving the field null.
					childEntityTableRelation = entityCollectionTable.DataSet.Relations[ChildEntityTableRelationName]; 
					if (childEntityTableRelation == null) 
					{ 
						throw new Exception("relation not found: " + ChildEntityTableRelationName); 
					} 
				} 
				return childEntityTableRelation; 
			} 
		} 
  
		public virtual string ChildEntityTableRelationName 
		{ 
			get 
			{ 
				return childEntityTableRelationName; 
			} 
		} 
  
		public virtual EntityBase[] ToArray() 
		{ 
			ArrayList list = new ArrayList(); 
			foreach (EntityBase item in this) 
			{ 
				list.Add(item); 
			} 
			// Builds an array whose element type is EntityType, so callers can cast it to the
			// concrete entity array type.
			return (EntityBase[])list.ToArray(EntityType); 
		} 
  
		protected internal DataTable EntityCollectionTable
		{
			get { return entityCollectionTable; }
			set { entityCollectionTable = value; }
		}

		protected internal EntityBase ParentEntity
		{
			get { return parentEntity; }
			set { parentEntity = value; }
		}

		protected internal virtual DataRow[] ChildEntityRows 
		{ 

			get 
			{ 
				return ChildRelationRows;
			} 
		} 

	
		protected internal virtual DataRow[] ChildRelationRows 
		{ 

			get 
			{ 
				// CurrentRows leaves out deleted rows, so Count and enumeration skip rows already
				// removed through Clear.
				return this.EntityCollectionTable.Select(Filter, String.Empty, DataViewRowState.CurrentRows);
			} 

		} 
  
  
		protected internal virtual string Filter 
		{ 
			get 
			{ 
				// The parent key value is quoted and its single quotes are doubled. For example,
				// ForeignKey OrderRef with a parent value O'Neil gives "OrderRef = 'O''Neil'".
				return this.ForeignKey.ColumnName + " = '" + Convert.ToString(this.ParentEntity.EntityRow[this.PrimaryKey]).Replace("'", "''") + "'"; 
			} 
		} 
  
		#region ICollection Members

		public virtual IEnumerator GetEnumerator()
		{
			return new EntityEnumerator(ChildEntityRows, EntityType);
		}

		public bool IsSynchronized
		{
			get 
			{
				return EntityCollectionTable.Rows.IsSynchronized;
			}
		}

		public void CopyTo(System.Array array, int index)
		{
			IEnumerator ienum = this.GetEnumerator();
			// Elements are written in enumeration order starting at array position index.
			for (int i = index; ienum.MoveNext(); i++)
			{
				array.SetValue(ienum.Current, i);
			}
		}

		public object SyncRoot
		{
			get
			{
				return EntityCollectionTable.Rows.SyncRoot;
			}
		}
		  
		#endregion

		public int Count
		{
			get 
			{
				return this.ChildRelationRows.Length;
			}
		}
		
		public virtual void  Clear()
		{
			// Select returns a separate array, so deleting rows inside the loop does not disturb
			// the iteration.
			foreach (DataRow relationRow in ChildRelationRows)
			{
				relationRow.Delete();
			}
		}

		public override string ToString()
		{
			ArrayList values = new ArrayList();
			IEnumerator enumerator = GetEnumerator();
			while(enumerator.MoveNext())
			{
				values.Add(enumerator.Current.ToString());
			}
			return String.Join(", ", (string[])values.ToArray(typeof(string)));
		}

		public virtual bool Contains(object obj)
		{
			if (obj is EntityBase)
			{
				// Matches on the wrapped row, so a different entity instance around the same row
				// counts as contained.
				foreach (EntityBase entity in this)
				{
					if (entity.EntityRow.Equals(((EntityBase)obj).EntityRow))
					{
						return true;
					}
				}
			}
			return false;
		}

		protected internal EntityBase[] Select(string selectStatement, string orderBy)
		{
			ArrayList list = new ArrayList();
			DataTable table = EntityCollectionTable;
			string filterExpression;
			if (selectStatement.Length <= 0)
			{
				filterExpression = Filter;
			}
			else
			{
				// A caller condition is ANDed with the parent filter. For example, "Qty > 5"
				// becomes "(Qty > 5) AND (OrderRef = '7')", so results never leave this parent's
				// rows.
				filterExpression = "(" + selectStatement + ") AND (" + Filter + ")";
			}
			DataRow[] rows1 = table.Select(filterExpression, orderBy, DataViewRowState.CurrentRows);
			foreach (DataRow row in rows1)
			{
				// EntityType must have a public constructor that takes a single DataRow.
				list.Add(Activator.CreateInstance(EntityType, new object[]{row}));
			}
			return (EntityBase[])list.ToArray(EntityType);
		}
		

	}
}
