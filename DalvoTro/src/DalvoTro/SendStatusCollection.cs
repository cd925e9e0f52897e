/*
 * Typed list of per-recipient send outcomes, returned by QuaneLio's multi-recipient send methods.
 * Its indexer is read-only, so entries are added only through Add or Insert.
 */
using System;
using System.Collections;

namespace DalvoTro
{
	public class SendStatusCollection : CollectionBase
	{
		public int Add(SendStatus item)
		{
			return List.Add (item);
		}
 
		public void Insert(int index, SendStatus item)
		{
			List.Insert (index, item);
		}
 
		public void Remove(SendStatus item)
		{
			List.Remove (item);
		}
 
		public bool Contains(SendStatus item)
		{
			return List.Contains (item);
		}
 
		public int IndexOf(SendStatus item)
		{
			return List.IndexOf (item);
		}
 
		public void CopyTo(SendStatus[] array, int index)
		{
			List.CopyTo (array, index);
		}

		public SendStatus this[int nIdx]
		{
			get { return (SendStatus) List[nIdx]; }
		}
	}
}
