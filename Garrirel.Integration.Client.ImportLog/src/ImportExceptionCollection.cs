/*
 * Ordered list of ImportException records. Unlike the match collections, Add and Remove go through
 * CollectionBase.List, so its validation and hooks run. The indexer is read-only.
 */
using System.Collections;

namespace Garrirel.Integration.Client.ImportLog
{
	public sealed class ImportExceptionCollection	: CollectionBase
	{
		#region Indexer

		public ImportException this[int index]
		{
			get{ return (ImportException)List[index]; }
		}

		#endregion
		
		#region Methods

		public int Add(ImportException ie)
		{
			return List.Add(ie);
		}

		public void Remove(ImportException ie)
		{
			List.Remove(ie);
		}

		#endregion
	}
}
