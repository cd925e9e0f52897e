/*
 * Holds change records as a list of IChangeListItem entries and answers queries over them. The Add
 * overloads build a ChangeListItem from a metadata item and state values, then pass it to
 * Add(IChangeListItem). That method replaces any earlier entry with the same entity, relationship
 * and remote context, so the newest record wins. The GetChanges filters and the HasChanges and
 * HasNewChanges flags scan the whole list on every call and skip items whose Relevance is None.
 * The entity lookups, Contains and HasResolveItems do not skip those items.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Xml.Serialization;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Functions;

namespace Garrirel.Integration.Common.Metadata
{
	public sealed class ChangeList : CollectionBase, IChangeList
	{
		public ChangeList()
		{
		}
		
		#region Properties

		/// <summary>
		/// Indicates whether list has new changes or earlier changes that still apply.
		/// </summary>
		[XmlIgnore]
		public bool HasChanges
		{
			// True if HasNewChanges is true, or if any relevant item still has DataChange
			// PreviouslyModified. Each check builds a full array, so one read costs up to four
			// list scans.
			get
			{
				// Are there new changes right now?
				if( HasNewChanges)
				{
					return true;
				}

				// Were changes made some time ago that still apply?
				if( this.GetChanges( DataChangedState.PreviouslyModified).Length > 0)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Indicates whether list has items with unsaved states.
		/// </summary>
		[XmlIgnore]
		public bool HasNewChanges
		{
			// Compares by equality only. An item with UsageChange NowUsed (5) or NoLongerUsed (6)
			// is not matched, nor is a DataChange that ORs Modified with another bit, such as 4|16
			// = 20. Items with Relevance None never count.
			get
			{
				// Look for a modified item
				if( this.GetChanges( DataChangedState.Modified).Length > 0)
				{
					return true;
				}

				// Look for items with usage changed state
				if( this.GetChanges( UsageChangedState.Added).Length > 0)
				{
					return true;
				}

				if( this.GetChanges( UsageChangedState.Removed).Length > 0)
				{
					return true;
				}

				return false;
			}
		}

		public bool HasResolveItems
		{
			get
			{
				// Checks every item regardless of Relevance. Unresolved has the same value as
				// Resolve, so items marked Unresolved also make this true.
				foreach( IChangeListItem item in this)
				{
					if (item.Resolution == EntityResolution.Resolve)
						return true;

				}
				return false;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a new array, possibly empty but never null, of items with exactly this usage
		/// state in list order, leaving out items with Relevance None.
		/// </summary>
		public IChangeListItem[] GetChanges(UsageChangedState changedState)
		{
			ArrayList subsetList	= new ArrayList();

			foreach( IChangeListItem item in this)
			{
				if(item.UsageChange == changedState && item.Relevance != Relevance.None)
				{
					subsetList.Add( item);
				}
			}

			return (IChangeListItem[]) subsetList.ToArray(typeof(IChangeListItem));
		}

		/// <summary>
		/// Same filter on DataChange; for example, asking for PreviouslyModified returns the items
		/// that HasChanges counts.
		/// </summary>
		public IChangeListItem[] GetChanges(DataChangedState changedState)
		{
			ArrayList subsetList	= new ArrayList();

			foreach( IChangeListItem item in this)
			{
				if(item.DataChange == changedState && item.Relevance != Relevance.None)
				{
					subsetList.Add( item);
				}
			}

			return (IChangeListItem[]) subsetList.ToArray(typeof(IChangeListItem));
		}

		/// <summary>
		/// Both states must match; for example, Modified with Failed returns only modified items
		/// whose update failed.
		/// </summary>
		public IChangeListItem[] GetChanges(DataChangedState changedState, SuccessState successState)
		{
			ArrayList subsetList	= new ArrayList();

			foreach( IChangeListItem item in this)
			{
				if(item.DataChange == changedState && item.Succeeded == successState && item.Relevance != Relevance.None)
				{
					subsetList.Add( item);
				}
			}

			return (IChangeListItem[]) subsetList.ToArray(typeof(IChangeListItem));
		}

		/// <summary>
		/// The shorter Add overloads record items as Pending, so asking for Pending also returns
		/// those.
		/// </summary>
		public IChangeListItem[] GetChanges(SuccessState successState)
		{
			ArrayList subsetList	= new ArrayList();

			foreach( IChangeListItem item in this)
			{
				if(item.Succeeded == successState && item.Relevance != Relevance.None)
				{
					subsetList.Add( item);
				}
			}

			return (IChangeListItem[]) subsetList.ToArray(typeof(IChangeListItem));
		}

		/// <summary>
		/// Unlike the state filters, this keeps items with Relevance None. It can return several
		/// items for one entity when they differ in relationship or remote context.
		/// </summary>
		public IChangeListItem[] GetChanges(DomainEntityType entityType, string entityId)
		{
			ArrayList itemList	= new ArrayList();

			foreach( IChangeListItem item in this)
			{
				if( item.EntityType == entityType && item.EntityId == entityId)
				{
					itemList.Add( item);
				}
			}

			return (IChangeListItem[]) itemList.ToArray(typeof(IChangeListItem));
		}

		#endregion

		#region IChangeList Members

		#region Properties

		[XmlIgnore]
		IChangeListItem IChangeList.this[int index]
		{
			get
			{
				return (IChangeListItem) ((IList)this)[index];
			}
		}

		/// <summary>
		/// Typed indexer for callers that hold the concrete class; the cast throws
		/// InvalidCastException if an entry is another IChangeListItem implementation.
		/// </summary>
		public new ChangeListItem this[int index]
		{
			get
			{
				return (ChangeListItem) ((IList)this)[index];
			}
		}

		[XmlIgnore]
		IChangeListItem IChangeList.this[DomainEntityType entityType, string entityId]
		{
			get
			{
				// Returns the first entry in list order for the entity, ignoring relationship,
				// remote context and Relevance, or null when none matches.
				foreach( IChangeListItem item in this)
				{
					if( item.EntityType == entityType && item.EntityId == entityId)
					{
						return item;
					}
				}

				return null;
			}
		}
		
		#endregion

		#region Methods

		public void Add(IChangeListItem item)
		{
			// Make sure that incoming item is valid.
			ChangeListItem.AssertValid( item, "item");

			// Identity is the five-part key below: entity type, entity id, relationship type,
			// remote context type and remote context id. A null RemoteContext on either item
			// throws when the comparison reaches it.
			IChangeListItem existingItem	= null;

			// Check if item is already in list.
			foreach(IChangeListItem item2 in this)
			{
				// In case same item has been added multiple times we need to ignore the older one.
				if( item2.EntityType == item.EntityType &&
					item2.EntityId == item.EntityId &&
					item2.RelationshipType == item.RelationshipType  &&
					item2.RemoteContext.EntityType == item.RemoteContext.EntityType  &&
					item2.RemoteContext.EntityId == item.RemoteContext.EntityId)
				{
					existingItem	= item2;
					// Only the first match is removed; entries added through IList.Add(object)
					// skip this check, so more than one could exist.
					break;
				}
			}

			// Remove existing item, if found.
			if(existingItem != null)
			{
				// InnerList removal bypasses CollectionBase's OnRemove hooks, while the add below
				// goes through IList and runs OnValidate and OnInsert. The replacement ends up at
				// the end of the list, not in the old slot.
				InnerList.Remove( existingItem);
			}

			// Add new item.
			((IList)this).Add( item);
		}

		public void Add(IMetadataItem item, DataChangedState dataChangedState, UsageChangedState usageChangedState)
		{
			// Uses DateTime.MinValue as NewDate, the same value a fresh ChangeListItem holds.
			Add( item, DateTime.MinValue, dataChangedState, usageChangedState);
		}

		public void Add(IMetadataItem item, System.DateTime newDate, DataChangedState dataChangedState, UsageChangedState usageChangedState)
		{
			// Records the change as Pending with no reason.
			this.Add( item, newDate, dataChangedState, usageChangedState, SuccessState.Pending, null);
		}

		public void Add(IMetadataItem item, DateTime newDate, DataChangedState dataChangedState, UsageChangedState usageChangedState, SuccessState successState, string reason)
		{
			// Takes the stored value from the metadata item's own current Value.
			Add(item, newDate, dataChangedState, usageChangedState, successState, reason, item.Value);
		}

		public void Add(IMetadataItem item, DateTime newDate, DataChangedState dataChangedState, UsageChangedState usageChangedState, SuccessState successState, string reason, string dataValue)
		{
			// A new ChangeListItem is built from item, so the states set below go on this new
			// object rather than on item.
			ChangeListItem newItem	= new ChangeListItem( item);

			newItem.NewDate		= newDate;
			newItem.DataChange	= dataChangedState;
			newItem.UsageChange	= usageChangedState;
			newItem.Succeeded	= successState;
			newItem.Reason		= reason;
			// Set after construction, so dataValue replaces whatever Value the new object got from
			// item.
			newItem.Value		= dataValue;
			Add( newItem);
		}

		public bool Contains(DomainEntityType entityType, string entityId)
		{
			// Iterates with a ChangeListItem cast, so an entry of another IChangeListItem type
			// throws InvalidCastException; Relevance is not considered.
			foreach (ChangeListItem item in List)
			{
				if (item.EntityId == entityId && item.EntityType == entityType)
					return true;
			}
			return false;
		}

		public override string ToString()
		{
			// For example, a list with three entries gives the full type name followed by ", Item
			// count: 3".
			return Strings.Append(
				base.ToString(), 
				", Item count: ",
				Count.ToString());
		}

		/// <summary>
		/// Conditional on DEBUG: calls to this method are compiled away in builds without that
		/// symbol, so none of these checks run there.
		/// </summary>
		[Conditional("DEBUG")]
		public static void AssertValid(IChangeList list, string paramName)
		{
			if( list == null)
			{
				string message	= String.Format("{0} is null", paramName);
				// The failure is logged before the ArgumentNullException is thrown, so it is
				// recorded even if the caller swallows the exception.
				Log.Exception( null, "", EventType.ExceptionFatal, message, null, new object[] { paramName});
				throw new ArgumentNullException( paramName, message);
			}

			foreach(IChangeListItem item in list)
			{
				// Each entry is checked under a name such as "list.Item[...]", so a failure points
				// back at the list parameter.
				ChangeListItem.AssertValid( item, String.Format("{0}.Item[...]", paramName));
			}
		}

		#endregion
		
		#endregion
	}
}
