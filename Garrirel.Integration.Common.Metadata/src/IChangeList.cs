/*
 * The contract ChangeList implements: an untyped IList extended with change-state queries, entity
 * lookups and Add overloads that build change records from metadata items. In ChangeList these
 * overloads form a chain from fewest to most parameters, each filling in defaults. The chain ends
 * in Add(IChangeListItem), which replaces an earlier entry with the same key.
 */
using System;
using System.Collections;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IChangeList : IList
	{
		#region Properties

		bool HasChanges
		{
			get;
		}

		bool HasNewChanges
		{
			get;
		}

		bool HasResolveItems
		{
			get;
		}

		#endregion

		#region Methods

		IChangeListItem[] GetChanges(DataChangedState changedState);
		IChangeListItem[] GetChanges(DataChangedState changedState, SuccessState successState);
		IChangeListItem[] GetChanges(SuccessState successState);
		IChangeListItem[] GetChanges(DomainEntityType entityType, string entityId);

		#endregion

		#region Interface List<IChangeListItem>

		#region Properties

		/// <summary>
		/// Returns one entry for the entity, or null; ChangeList ignores relationship and Relevance
		/// here.
		/// </summary>
		IChangeListItem this[DomainEntityType entityType, string entityId]
		{
			get;
		}

		#endregion

		#region Methods
		
		void Add(IMetadataItem item, DateTime newDate, DataChangedState dataChangedState, UsageChangedState usageChangedState, SuccessState successState, string reason, string dataValue);
		void Add(IMetadataItem item, DateTime newDate, DataChangedState dataChangedState, UsageChangedState usageChangedState, SuccessState successState, string reason);
		void Add(IMetadataItem item, DateTime newDate, DataChangedState dataChangedState, UsageChangedState usageChangedState);
		void Add(IMetadataItem item, DataChangedState dataChangedState, UsageChangedState usageChangedState);
		void Add(IChangeListItem item);

		bool Contains(DomainEntityType entityType, string entityId);

		#endregion

		#endregion

		#region Interface IList<IChangeListItem>

		#region Properties

		/// <summary>
		/// Typed read-only view over IList's object indexer; setting through IList still accepts
		/// any object.
		/// </summary>
		IChangeListItem this[int index]
		{
			get;
		}
		
		#endregion

		#endregion
	}
}
