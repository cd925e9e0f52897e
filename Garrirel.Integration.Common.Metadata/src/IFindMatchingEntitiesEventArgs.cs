/*
 * Event data carrying a settable IMatchedEntities result for FindMatchingEntitiesEventHandler.
 */
namespace Garrirel.Integration.Common.Metadata
{
	public interface IFindMatchingEntitiesEventArgs
	{
		#region Members

		IMatchedEntities MatchedEntities
		{
			get;
			set;
		}

		#endregion
	}
}
