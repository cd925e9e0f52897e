/*
 * Presents all current rows of one DataTable as a collection of entities of EntityType, each built
 * around a row through its DataRow constructor. Enumeration, Count and Select query the table
 * afresh with DataViewRowState.CurrentRows, so deleted rows are skipped. XQuery instead runs XPath
 * over an XmlDataDocument kept per DataSet and maps the matched elements back to rows. Add and
 * Remove act directly on the wrapped rows.
 */
using System;
using System.Collections;
using System.Xml;
using System.Data;
using Garrirel.Integration.Common.Xps.DataSetFramework.BO;

namespace Garrirel.Integration.Common.Xps.DataSetFramework.BO
{
	public abstract class EntityCollectionBase : System.Collections.ICollection
	{
		public EntityCollectionBase(DataTable entityCollectionTable)
		{
			this.entityCollectionTable = entityCollectionTable;
		}
		private DataTable entityCollectionTable;
		private Type entityRowType;
		// A DataSet takes only one XmlDataDocument, so each one's document is kept while it lives.
		private static System.Runtime.CompilerServices.ConditionalWeakTable<DataSet, XmlDataDocument> xmlDocuments = new System.Runtime.CompilerServices.ConditionalWeakTable<DataSet, XmlDataDocument>();

		protected internal abstract Type EntityType {get;}

		protected internal DataTable EntityCollectionTable
		{
			get { return entityCollectionTable; }
			set { entityCollectionTable = value; }
		}

		protected internal EntityBase[] Select(string whereClause, string orderBy)
		{
			ArrayList list = new ArrayList();
			// An empty whereClause selects every current row, and an empty orderBy keeps the
			// table's default order.
			DataRow[] rows1 = EntityCollectionTable.Select(whereClause, orderBy, DataViewRowState.CurrentRows);	
			foreach (DataRow row in rows1)
			{
				list.Add(Activator.CreateInstance(EntityType, new object[]{row}));
			}
			return (EntityBase[])list.ToArray(EntityType);
		}

		public virtual object[] ToArray()
		{
			return this.Select("", "");
		}

		protected internal EntityBase[] XQuery(string xpathCondition)
		{
			ArrayList returnVal = new ArrayList();
			// The first call for a DataSet creates its document, and later calls from any
			// collection on that DataSet reuse it.
			XmlDataDocument xmlDoc = xmlDocuments.GetValue(EntityCollectionTable.DataSet, dataSet => new XmlDataDocument(dataSet));
			XmlNamespaceManager manager1 = new XmlNamespaceManager(new NameTable());
			manager1.AddNamespace(xmlDoc.Prefix, xmlDoc.DocumentElement.NamespaceURI);

			// The XPath is evaluated relative to the document element.
			XmlNodeList nodeList = xmlDoc.DocumentElement.SelectNodes(xpathCondition);
			
			foreach (XmlNode node in nodeList)
			{
				DataRow row = xmlDoc.GetRowFromElement((XmlElement)node);
				// Matched elements may belong to other tables or have no row. Only rows of this
				// collection's row type become entities.
				if (row != null && row.GetType() == this.EntityRowType)
				{
					returnVal.Add(Activator.CreateInstance(EntityType, new object[]{row}));
				}
			}
			return (EntityBase[])returnVal.ToArray(EntityType);
		}

		private Type EntityRowType
		{
			get
			{
				if(entityRowType == null)
				{
					// Requires a parameterless EntityType constructor that sets EntityRow. The
					// resulting row type is cached after the first use.
					entityRowType = ((EntityBase)Activator.CreateInstance(EntityType)).EntityRow.GetType();
				}
				return entityRowType;
			}
		}

		#region ICollection Members

		public IEnumerator GetEnumerator()
		{
			return new EntityEnumerator(EntityCollectionTable.Select("","",DataViewRowState.CurrentRows), EntityType);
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
			// As in the child collection, elements are written in enumeration order starting at
			// array position index.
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
				// Unlike Rows.Count, this leaves out rows marked deleted.
				return EntityCollectionTable.Select("","",DataViewRowState.CurrentRows).Length;
			}
		}

		public void Clear()
		{
			// The rows are copied first because deleting a newly added row removes it from Rows,
			// which would break an enumeration over Rows itself.
			DataRow[] rows = (DataRow[])new ArrayList(EntityCollectionTable.Rows).ToArray(typeof(DataRow));
			foreach(DataRow row in rows)
			{
				row.Delete();
			}
		}

		public void Add(EntityBase entity)
		{
			// Entities from another DataSet are rejected. DataRowCollection.Add also throws if the
			// row already belongs to a table.
			if (EntityCollectionTable.DataSet != entity.EntityRow.Table.DataSet)
			{
				throw new ArgumentOutOfRangeException("entity", "entity's domain DataSet was not the same as the collection to which it was being added");
			}
			EntityCollectionTable.Rows.Add(entity.EntityRow);
		}

		public void Remove(EntityBase entity)
		{
			// Marks the row deleted, or drops it outright if it was only added, so it leaves
			// enumeration and Count.
			entity.EntityRow.Delete();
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

		public bool Contains(object obj)
		{
			if(obj is EntityBase)
			{
				foreach (EntityBase entity in this)
				{
                    // Compares wrapped rows, so separate wrappers around one row match.
                    if (entity.EntityRow.Equals(((EntityBase)obj).EntityRow))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
