/*
 * Keeps an ordered list of entity matches for a matching session, built on CollectionBase. Add and
 * Remove work on InnerList, so CollectionBase's OnInsert and OnRemove hooks are not called.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Client.ImportLog
{
	[Serializable]
	public class EntityMatchCollection	: CollectionBase, IEntityMatchCollection
	{	
		#region Constructors 

		public EntityMatchCollection()	{}

		#endregion Constructors 
	
		#region IEntityMatchCollection Members 

		public int Add(IEntityMatch match) 
		{
			return InnerList.Add(match); 
		}

		public void Remove(IEntityMatch match) 
		{
			// Removing an item that is not in the list does nothing.
			InnerList.Remove(match);
		}

		[XmlIgnore] 
		IEntityMatch IEntityMatchCollection.this[int index]
		{
			get 
			{ 
				return InnerList[index] as IEntityMatch;
			}
			set{ InnerList[index] = value; }
		}

		/// <summary>
		/// Typed indexer for XML serialization; it yields null for an item that is an IEntityMatch
		/// but not an EntityMatch.
		/// </summary>
		public EntityMatch this[int index]
		{
			get{ return InnerList[index] as EntityMatch; }
			set{ InnerList[index] = value; }
		}

		public bool IsSynchronized  
		{
			get{ return InnerList.IsSynchronized; }
		}

		public void CopyTo(Array array, int index) 
		{
			InnerList.CopyTo(array, index);
		}

		object System.Collections.ICollection.SyncRoot
		{
			get{ return InnerList.SyncRoot; }
		}

		#endregion 
	}
}
