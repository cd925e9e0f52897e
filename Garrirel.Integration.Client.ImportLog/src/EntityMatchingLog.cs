/*
 * Keeps the ordered list of matching sessions, each of which holds its own EntityMatchCollection.
 * It mirrors EntityMatchCollection: it adds and removes through InnerList and pairs an XML-hidden
 * interface indexer with a MatchingSession-typed one.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

using Garrirel.Integration.Common.Xps.DomainModel;
	
namespace Garrirel.Integration.Client.ImportLog
{
	[Serializable]
	public class EntityMatchingLog : CollectionBase, IEntityMatchingLog
	{
		#region Constructors

		public EntityMatchingLog()	{}

		#endregion 

		#region IEntityMatchingLog Members 

		public int Add(IMatchingSession session)
		{
			return InnerList.Add(session);
		}

		public void Remove(IMatchingSession session)
		{
			InnerList.Remove(session);
		}

		[XmlIgnore]
		IMatchingSession IEntityMatchingLog.this[int index]
		{
			get{ return InnerList[index] as IMatchingSession; }
			set{ InnerList[index] = value; }
		}

		public MatchingSession this[int index]
		{
			// Null when the item at index is an IMatchingSession other than MatchingSession.
			get{ return InnerList[index] as MatchingSession; }
			set{ InnerList[index] = value; }
		}

		private bool IsSynchronized
		{
			get{ return InnerList.IsSynchronized; }
		}

		public void CopyTo(Array array, int index)
		{
			InnerList.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get{ return InnerList.SyncRoot; }
		}

		#endregion 
	}
}
