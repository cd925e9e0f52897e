/*
 * Collection of the matching sessions of a log, with add, remove and indexed access.
 */
using System.Collections;

namespace Garrirel.Integration.Client.ImportLog
{
	public interface IEntityMatchingLog : ICollection
	{
		int Add(IMatchingSession session);
		void Remove(IMatchingSession session);
		IMatchingSession this[int index]
		{
			get;set;
		}
	}
}
