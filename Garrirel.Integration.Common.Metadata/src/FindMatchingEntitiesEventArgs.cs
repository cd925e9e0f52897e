/*
 * Event data carrying an IMatchedEntities result; the constructor's reference is stored as given
 * and can be replaced later through the settable MatchedEntities property.
 */
using System;

namespace Garrirel.Integration.Common.Metadata
{
	public class FindMatchingEntitiesEventArgs : EventArgs, IFindMatchingEntitiesEventArgs
	{
		private IMatchedEntities _matchedEntities;
		public FindMatchingEntitiesEventArgs(IMatchedEntities matchedEntities)
		{
			_matchedEntities = matchedEntities;
		}
		#region IFindMatchingEntitiesEventArgs Members

		public IMatchedEntities MatchedEntities
		{
			get
			{
				return _matchedEntities;
			}
			set
			{
				_matchedEntities = value;
			}
		}
		#endregion
	}
}
