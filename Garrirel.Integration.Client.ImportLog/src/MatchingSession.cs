/*
 * Serializable holder for one matching session. EntityMatches starts as an empty collection, so
 * matches can be added at once, though its setter can swap in another collection or null.
 */
using System;
using System.Xml.Serialization;

namespace Garrirel.Integration.Client.ImportLog
{
	[Serializable]
	public sealed class MatchingSession : IMatchingSession
	{
		private EntityMatchCollection _entityMatches = new EntityMatchCollection();

		private DateTime _startDate;
		private string _currentUser;
		

		public DateTime StartDate
		{
			get{ return _startDate;}
			set{ _startDate = value; }
		}

		public string CurrentUser
		{
			get{ return _currentUser; }
			set{ _currentUser = value; }
		}

		public EntityMatchCollection EntityMatches
		{
			get{ return _entityMatches; }
			set{ _entityMatches = value; }
		}

		public MatchingSession() {}
	}
}
