/*
 * Builds a synchronization change list by comparing the dates recorded in a message's metadata
 * bundle with the matching entities of an Xps practice domain, and converts between the sync and
 * Xps entity type enums. BuildChangeList records the subject item first. Then, for each
 * significant relationship, it records every item the bundle lists and every entity the
 * relationship reaches that the bundle does not list. Listed items pass through the AddItemChange
 * overload that picks a collection by type, then through the one that looks up the entity and
 * classifies its change. Results collect in the message's ChangeList and MatchedEntities, and
 * matched entities are copied into the MatchedEntities practice domain.
 */
using System;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DataSets;

namespace Garrirel.Integration.Common.Messages
{

	/// <summary>
	/// Helper methods for building synchronization change lists from an Xps PracticeDataSet.
	/// </summary>
	public class Utilities
	{
		/// <summary>
		/// Finds the single domain entity selected by the message's EntityType and EntityId.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		internal static IDomainEntity GetSelectedEntity( MessageBase message )
		{
			// Message values are read by key. The data set must be a PracticeDataSet or the cast
			// throws, and EntityId becomes null when its stored value is not a string.
			PracticeDomain practiceDomain = new PracticeDomain((PracticeDataSet)message.Get("XpsDataSet"));
			string entityId = message.Get("EntityId") as string;

			// Every case searches one or more collections with the same rule: more than one match
			// throws, exactly one match is returned, and no match gives null.
			switch ((EntityType) message.Get("EntityType"))
			{
				case EntityType.Address:

					// Postal contacts stand for the Address sync type, the same pairing
					// ConvertEntityType uses.
					IDomainEntity[] postalContacts = practiceDomain.PostalContacts.GetDomainEntity(entityId);

					if (postalContacts.Length > 1)
					{
						throw new Exception("More than one entity was found with the EntityId " + entityId);
					}
					else if (postalContacts.Length == 1)
					{
						return postalContacts[0];
					}
					else
						return null;

				case EntityType.LimitedCompany:

					// LimitedCompany is looked up among Companies only; the BodyCorporate case
					// below widens the search to three collections.
					IDomainEntity[] companies = practiceDomain.Companies.GetDomainEntity(entityId);

					if (companies.Length > 1)
					{
						throw new Exception("More than one entity was found with the EntityId " + entityId);
					}
					else if (companies.Length == 1)
					{
						return companies[0];
					}
					else
						return null;

				case EntityType.Person:

					IDomainEntity[] people = practiceDomain.People.GetDomainEntity(entityId);

					if (people.Length > 1)
					{
						throw new Exception("More than one entity was found with the EntityId " + entityId);
					}
					else if (people.Length == 1)
					{
						return people[0];
					}
					else
						return null;

				case EntityType.BodyCorporate:

					// A body corporate may be held as a company, a sole trade or a partnership.

					companies = practiceDomain.Companies.GetDomainEntity(entityId);

					if (companies.Length > 1)
					{
						throw new Exception("More than one entity was found with the EntityId " + entityId);
					}
					else if (companies.Length == 1)
					{
						return companies[0];
					}

					// Sole trades are reached only when Companies held no match, because a single
					// company match returns and several throw.
					IDomainEntity[] soleTrades = practiceDomain.SoleTrades.GetDomainEntity(entityId);

					if (soleTrades.Length > 1)
					{
						throw new Exception("More than one entity was found with the EntityId " + entityId);
					}
					else if (soleTrades.Length == 1)
					{
						return soleTrades[0];
					}

					// Partnerships are searched last. For example, an id absent from Companies and
					// SoleTrades but found once here returns the partnership, and an id found
					// nowhere returns null.
					IDomainEntity[] partnerships = practiceDomain.Partnerships.GetDomainEntity(entityId);

					if (partnerships.Length > 1)
					{
						throw new Exception("More than one entity was found with the EntityId " + entityId);
					}
					else if (partnerships.Length == 1)
					{
						return partnerships[0];
					}
					else
						return null;

				case EntityType.SoleTrade:

					soleTrades = practiceDomain.SoleTrades.GetDomainEntity(entityId);

					if (soleTrades.Length > 1)
					{
						throw new Exception("More than one entity was found with the EntityId " + entityId);
					}
					else if (soleTrades.Length == 1)
					{
						return soleTrades[0];
					}
					else
						return null;

				case EntityType.UnincorporatedPartnership:

					partnerships = practiceDomain.Partnerships.GetDomainEntity(entityId);

					if (partnerships.Length > 1)
					{
						throw new Exception("More than one entity was found with the EntityId " + entityId);
					}
					else if (partnerships.Length == 1)
					{
						return partnerships[0];
					}
					else
						return null;

				// Types without a case, including Null, give null rather than throwing.
				default:
					return null;
			}
		}

		/// <summary>
		/// Converts from the Xps domain entity type to the sync entity type.
		/// </summary>
		/// <param name="entityType"></param>
		/// <returns></returns>
		public static EntityType ConvertEntityType( DomainEntityType entityType )
		{
			// Contact types and FinancialInstitution map to Null. Other types, such as Trade or
			// Unknown, throw ArgumentOutOfRangeException.
			switch ( entityType )
			{
				// BusinessEntity becomes LimitedCompany, never BodyCorporate. As a result, only
				// LimitedCompany, Person, Address, SoleTrade and UnincorporatedPartnership survive
				// a round trip through both conversions.
				case DomainEntityType.BusinessEntity:
					return EntityType.LimitedCompany;
				case DomainEntityType.Person:
					return EntityType.Person;
				case DomainEntityType.PostalContact:
					return EntityType.Address;
				case DomainEntityType.SoleTrade:
					return EntityType.SoleTrade;
				case DomainEntityType.Partnership:
					return EntityType.UnincorporatedPartnership;
				case DomainEntityType.FinancialInstitution:
				case DomainEntityType.EmailContact:
				case DomainEntityType.TelephoneContact:
				case DomainEntityType.URIContact:
					return EntityType.Null;
				default:
					string message = "This synchronization entity type cannot be converted to a valid import entity type";
					// The rejected value is passed to the exception, so it appears alongside the
					// message text.
					throw new ArgumentOutOfRangeException("entityType", entityType, message );
			}
		}

		/// <summary>
		/// To convert from a Sync Entity Type to an Xps DomainEntity Type
		/// </summary>
		/// <param name="entityType"></param>
		/// <returns></returns>
		public static DomainEntityType ConvertEntityType( EntityType entityType )
		{
			// Never throws. BodyCorporate, Null and any other type map to
			// DomainEntityType.Unknown, which the opposite conversion rejects.
			switch( entityType )
			{
				// Each case is the inverse of one case in the overload above. GetSelectedEntity
				// switches on the sync type itself and does not use this conversion.
				case EntityType.LimitedCompany:
					return DomainEntityType.BusinessEntity;
				case EntityType.Person:
					return DomainEntityType.Person;
				case EntityType.Address:
					return DomainEntityType.PostalContact;
				case EntityType.SoleTrade:
					return DomainEntityType.SoleTrade;
				case EntityType.UnincorporatedPartnership:
					return DomainEntityType.Partnership;
				default:
					return DomainEntityType.Unknown;
			}
		}

		/// <summary>
		/// Builds a list of metadata changes based on the differences between the message's 
		/// Xps data set and its MetadataBundle.
		/// </summary>
		/// <param name="syncMessage">
		/// syncMessage.SubjectEntity.XpsDataSet is the Xps PracticeDataSet.
		/// syncMessage.MetadataBundle is the metadata describing the information an import service needs to know to perform
		///		sync and/or merge operations
		/// </param>
		/// <returns></returns>
		public static EntitySynchronizationMessageBase BuildChangeList( EntitySynchronizationDataMessage syncMessage )
		{
			#region Checks
			// Checks
			if ( syncMessage.SubjectEntity.XpsDataSet == null ) 
			{
				string error = "serviceResponse.XpsDataSet is null";
				Log.Exception( null, "BuildChangeList", EventType.Exception, error );
			}

			// A null data set also fails this type test, so it is logged by both checks.
			if ( !( syncMessage.SubjectEntity.XpsDataSet is PracticeDataSet ) ) 
			{
				string error = "serviceResponse.XpsDataSet is not of type PracticeDataSet.";
				Log.Exception( null, "BuildChangeList", EventType.Exception, error );
			}
			#endregion

			// pd serves the subject item and every item not marked ClientDependent, while
			// ClientDependent items use the practice domain of their matching additional entity.
			// The subject item is processed first and is the only one passed isSubjectItem true.
			// That flag selects LastModifiedAsSubject and lets an empty LocalId take the match
			// path.
			IPracticeDomain pd = new PracticeDomain((PracticeDataSet) syncMessage.SubjectEntity.XpsDataSet);

			// Subject Item
			AddItemChange( ref syncMessage, pd, syncMessage.MetadataBundle.SubjectEntity.SubjectItem, true );

			// Significant Relationships
			foreach ( IMetadataRelationship rel in syncMessage.MetadataBundle.SignificantRelationships )
			{
				// Items are fetched per relationship. An item that appears under two relationships
				// is looked up again on the second pass unless the first pass reported it
				// NotPresentInServer.
				IMetadataItem[] items = syncMessage.MetadataBundle.GetMetadataItems( rel );
					
				foreach ( IMetadataItem item in items )
				{
					if ( item.RelationshipType == EntityRelationship.ClientDependent )
					{
						// An item whose EntityId matches no additional entity adds no change at
						// all, and one that matches several additional entities is processed once
						// for each match.
						foreach ( IEntityData entity in syncMessage.AdditionalEntities )
						{
							if ( entity.EntityId == item.EntityId )
							{
								// Relationship items always go in with isSubjectItem false, so
								// their dates are compared against LastModified.
								AddItemChange( ref syncMessage, entity.PracticeDomain, item, false );
							}
						}
					}
					else
					{
						AddItemChange( ref syncMessage, pd, item, false );
					}
				}
				// Entities that the relationship reaches and its metadata doesn't list yet are reported as new.
				CheckRelationships( ref syncMessage, rel );
			}

			// The same message object is both updated through ref and returned.
			return syncMessage;
		}

		/// <summary>
		/// Resolves the item in the IDomainEntityCollection using GetDomainEntity, 
		/// then adds its change state to syncMessage.ChangeList.
		/// </summary>
		/// <param name="syncMessage">The metdata message being constructed, e.g. ServiceResponse as constructed for the Request or
		/// SyncAdapter as constructed for the Synchronize. </param>
		/// <param name="collection">
		/// The Collection of items being described by the metadata item, either 
		/// SubjectItem, which that should be synchronized with SubjectEntity.PracticeDomain, or
		/// related entity items, which exist in SubjectEntity.RelatedEntities.
		/// </param>
		/// <param name="item">The metadata item being processed for a change. </param>
		/// <param name="isSubjectItem">
		/// A flag designating whether the IMetadataItem is SubjectEntity.SubjectItem. 
		/// This flag controls whether to compare LastKnown with IMetadataItem.LastModified or IMetadataItem.LastModifiedAsSubject.
		/// </param>
		/// <param name="remoteContextEntity">The entity of the item's remote context, if any.</param>
		private static void AddItemChange( ref EntitySynchronizationDataMessage syncMessage, IDomainEntityCollection collection, 
			IMetadataItem item, bool isSubjectItem, IDomainEntity remoteContextEntity)
		{
			// Checks
			if (collection == null)
			{
				// With no collection to search, the item is reported as missing with
				// Failed. It is stamped with its own LastModified, because there is no
				// server date.
				Log.Exception(null, "AddItemChange", EventType.Error, string.Format("{0} DomainEntityCollection was null", item.EntityType), null, null);
				syncMessage.ChangeList.Add(item, item.LastModified,
					DataChangedState.NotPresentInServer,
					UsageChangedState.NoChange,
					SuccessState.Failed,
					"Data was invalid");
				return;
			}

			// Resolve search for record 
			// And add its change info to the result.
			IDomainEntity[] results = collection.GetDomainEntity(item.EntityId);

			// With no result array there is no server date, so the item's own LastModified stamps
			// the failure.
			if (results == null)
			{
				syncMessage.ChangeList.Add(item, item.LastModified,
					DataChangedState.NotPresentInServer,
					UsageChangedState.NoChange,
					SuccessState.Failed,
					string.Format( "Search on entity of type {0} and identifier {1} returned null array", item.EntityType, item.EntityId));
			}
			else if ( results.Length > 1 )
			{
				// Duplicate matches are not resolved. The item is reported missing with Failed and
				// is stamped with its own LastModified, as above.
				syncMessage.ChangeList.Add( item, item.LastModified,
					DataChangedState.NotPresentInServer,
					UsageChangedState.NoChange,
					SuccessState.Failed,
					string.Format( "Entity of type {0} and identifier {1} is not unique", item.EntityType, item.EntityId));
			}
			else if ( results.Length == 1 )
			{
				// With exactly one match, the remaining steps compare the item's dates against
				// this entity's DateModified.
				IDomainEntity xpsEntity = results[0];
				// A remote context entity is passed only for items that are not ClientDependent
				// and whose remote context was found in the practice domain. The relation test can
				// then report the item Removed before any date check runs.
				if (remoteContextEntity != null)
					if ( !IsRelation(remoteContextEntity, xpsEntity, item.RelationshipType ) )
					{
						syncMessage.ChangeList.Add(item, 
							DataChangedState.NotPresentInServer,
							UsageChangedState.Removed );
						return;
					}

				DateTime dataLastKnown = item.LastKnown;
				// The subject item compares against LastModifiedAsSubject and a related item
				// against LastModified. Shared items overwrite both values below with those of
				// their related entity's subject item.
				DateTime dataLastModified = isSubjectItem ? item.LastModifiedAsSubject : item.LastModified;

				// Taken for every shared item and for a subject item that has no LocalId yet. All
				// other items go on to the first-time check.
				if ( item.IsShared || ( isSubjectItem && ( item.LocalId == null || item.LocalId == string.Empty ) ) )
				{
					// An empty LocalId means there is no local record yet, so the server entity is
					// treated as a match. It is listed in MatchedEntities, copied into the matched
					// practice domain, and reported New and Added with Success, stamped with the
					// server's DateModified regardless of the item's own dates.
					if ( item.LocalId == null || item.LocalId == string.Empty )
					{
						// Is a match
						syncMessage.MatchedEntities.Add( new ImportingEntity( item.EntityId, item.EntityType ) );
						CreateMatchedEntitiesDomainEntity(ref syncMessage, xpsEntity);
						// Setting IsShared changes the metadata item object itself, not only its
						// change list entry.
						if( isSubjectItem )
							item.IsShared = true;
						syncMessage.ChangeList.Add(item, xpsEntity.DateModified,
							DataChangedState.New,
							UsageChangedState.Added,
							SuccessState.Success,
							"");
						return;
					}
						
					// A shared item that already has a LocalId takes its dates from its related
					// entity's own subject item in the bundle, not from this item.
					IMetadataItem relatedEntitySubject = syncMessage.MetadataBundle.GetRelatedEntitySubjectItem( item );

					// This failure is stamped with the server's DateModified, unlike the earlier
					// lookup failures, which use the item's own date.
					if ( relatedEntitySubject == null )
					{
						// If related entity src data was not present in the metadata bundle
						string error = string.Format(
							"Could not find related entity metadata for entity type = '{0}', id = '{1}'"
							+ " in the metadata bundle"
							, item.EntityType
							, item.EntityId );
			
						syncMessage.ChangeList.Add( item, xpsEntity.DateModified,
							DataChangedState.NotPresentInServer,
							UsageChangedState.NoChange,
							SuccessState.Failed,
							error );
						return;
					}

					// A related subject item that was never modified cannot anchor the comparison,
					// so the item is reported Failed here, with an empty message.
					if ( relatedEntitySubject.LastModified == DateTime.MinValue )
					{
						// Should not have DateTime.MinValue

						string error = string.Format(
							"Related entity SubjectItem type = '{0}', id = '{1}' has LastModified = DateTime.MinValue", 
							relatedEntitySubject.EntityType, 
							relatedEntitySubject.EntityId );

						syncMessage.ChangeList.Add( item, xpsEntity.DateModified,
							DataChangedState.NotPresentInServer,
							UsageChangedState.NoChange,
							SuccessState.Failed,
							"" );

						return;
					}
						
					// For example, a shared related item whose related subject item has LastKnown
					// 10:00 and LastModified 09:00 is compared using those two times, whatever its
					// own dates are.
					dataLastKnown = relatedEntitySubject.LastKnown;
					dataLastModified = isSubjectItem ? relatedEntitySubject.LastModifiedAsSubject : relatedEntitySubject.LastModified;
				}
				else if ( item.LastModified == DateTime.MinValue )
				{
					// Only bother if first time through.
					syncMessage.ChangeList.Add(item, xpsEntity.DateModified,
						DataChangedState.New,
						UsageChangedState.Added,
						SuccessState.Success,
						string.Empty);
					return;
				}

				// These checks run only once a last-known date exists. LastKnown must lie between
				// LastModified and the server's DateModified, or the item is reported Unchanged
				// with Failed. For example, LastKnown 10:00 with LastModified 10:05
				// fails, and so does LastKnown 10:00 with DateModified 09:30. Non-shared items get
				// here only with a real LastModified, because a MinValue one was already reported
				// as New.
				if ( dataLastKnown != DateTime.MinValue )
				{
					if ( dataLastKnown < dataLastModified )
					{
						// object state invalid??  The last known date on the data source appears 
						// to have been lost.

						string invalidState = string.Format(
							"Invalid state: IMetadataItem.LastKnown = {0}"
							+ " is earlier than IMetadataItem.LastModified = {1}"
							, dataLastKnown
							, dataLastModified );

						syncMessage.ChangeList.Add( item, xpsEntity.DateModified,
							DataChangedState.Unchanged,
							UsageChangedState.NoChange,
							SuccessState.Failed,
							invalidState);
						return;
					}

					if ( dataLastKnown > xpsEntity.DateModified )
					{
						string laterState = string.Format(
							"IMetadataItem.LastKnown = {0}"
							+ " is later than the service provider's date in IDomainEntity.DateModified = {1}"
							, dataLastKnown
							, xpsEntity.DateModified );

						syncMessage.ChangeList.Add( item, xpsEntity.DateModified,
							DataChangedState.Unchanged,
							UsageChangedState.NoChange,
							SuccessState.Failed,
							laterState);
						return;
					}
				}

				// if "last known modification date" < "last modification date" < "this modification date", there has been changes on other databases
				// if "last known modification date" == "last modification date" != "this modification date", there are changes are on the local database 
				// if "last known modification date" == "last modification date" == "this modification date", there are no changes

				if ( xpsEntity.DateModified > dataLastModified ) 
				{
					// The server copy is newer than the last modification. With no LastKnown, or
					// with the server date equal to LastKnown, the state is PreviouslyModified; otherwise it
					// is Modified. For example, with LastModified 09:00 and LastKnown 10:00, a
					// DateModified of 10:00 gives PreviouslyModified and 11:00 gives Modified.
					if ( dataLastKnown == DateTime.MinValue || xpsEntity.DateModified == dataLastKnown )
					{
						// If modified by someone else.
						syncMessage.ChangeList.Add( item, xpsEntity.DateModified,
							DataChangedState.PreviouslyModified,
							UsageChangedState.NoChange,
							SuccessState.Success,
							string.Empty);
						return;
					}

					syncMessage.ChangeList.Add( item, xpsEntity.DateModified,
						DataChangedState.Modified,
						UsageChangedState.NoChange,
						SuccessState.Success,
						string.Empty);
					return;
				}

				// Equal dates mean neither side has changed since the last sync. For example,
				// LastModified 09:00 and DateModified 09:00 give Unchanged with Success.
				if ( xpsEntity.DateModified == dataLastModified ) 
				{
					// If no changes
					syncMessage.ChangeList.Add( item, xpsEntity.DateModified,
						DataChangedState.Unchanged,
						UsageChangedState.NoChange,
						SuccessState.Success,
						string.Empty);
					return;
				}

				// Everything else.  There is no logical path that should lead to
				// this state.

				string earlierState = string.Format(
					"Modified date in service provider IDomainEntity.DateModified = {0}"
					+ " is earlier local modified date IMetadataItem.LastModified = {1}"
					, xpsEntity.DateModified
					, dataLastModified );

				// Only a server DateModified earlier than dataLastModified gets here, for example
				// 08:00 against 09:00. It is reported as Unchanged with Failed.
				syncMessage.ChangeList.Add( item, xpsEntity.DateModified,
					DataChangedState.Unchanged,
					UsageChangedState.NoChange,
					SuccessState.Failed,
					earlierState);

			}
			else
			{

				// No match means the entity is gone from the server. This shorter Add overload
				// records only the item and its two states, with no date, success state or
				// message.
				syncMessage.ChangeList.Add( item,
					DataChangedState.NotPresentInServer,
					UsageChangedState.Removed);

				return;
		    }
		}

		/// <summary>
		/// Selects the domain entity collection for the item and adds its change.
		/// </summary>
		/// <param name="syncMessage"></param>
		/// <param name="pd"></param>
		/// <param name="item"></param>
		/// <param name="isSubjectItem"></param>
		private static void AddItemChange( ref EntitySynchronizationDataMessage syncMessage, IPracticeDomain pd, 
			IMetadataItem item, bool isSubjectItem)
		{
			// Check to see if an earlier check indicated this item was missing, in which case
			// no need to repeat.
			IChangeListItem current = syncMessage.ChangeList[item.EntityType, item.EntityId];
			// An item that an earlier call reported NotPresentInServer is not looked up again, so
			// its first failure stays as recorded. Any other earlier state does not prevent a new
			// lookup and a further Add.
			if ( ( current != null ) && ( current.DataChange == DataChangedState.NotPresentInServer ) )
				return;

			IDomainEntityCollection col;
			// Each Xps type reads its own collection of the practice domain. Unknown, and any type
			// without a case, return without adding a change, so such items never appear in
			// ChangeList.
			switch (item.EntityType)
			{
				case DomainEntityType.Person:
					col = pd.People;
					break;
				case DomainEntityType.EmailContact:
					col = pd.EmailContacts;
					break;
				case DomainEntityType.PostalContact:
					col = pd.PostalContacts;
					break;
				case DomainEntityType.TelephoneContact:
					col = pd.TelephoneContacts;
					break;
				case DomainEntityType.URIContact:
					col = pd.URIContacts;
					break;
				case DomainEntityType.BusinessEntity:
					col = pd.Companies;
					break;
				case DomainEntityType.Partnership:
					col = pd.Partnerships;
					break;
				case DomainEntityType.SoleTrade:
					col = pd.SoleTrades;
					break;
				case DomainEntityType.Trade:
					col = pd.Trades;
					break;
				case DomainEntityType.FinancialInstitution:
					col = pd.FinancialInstitutions;
					break;
				case DomainEntityType.Unknown:
				default:
					return;
			}

			// ClientDependent items ignore any remote context, and pd is already the practice
			// domain of their additional entity.
			if ( item.RelationshipType == EntityRelationship.ClientDependent )
				AddItemChange( ref syncMessage, col, item, isSubjectItem, null );

			else if ( ( item.RemoteContext != null ) 
				&& ( item.RemoteContext.EntityId != null )
				&& ( item.RemoteContext.EntityId != string.Empty ) )
			{
				// The remote context is looked up in the same practice domain. When it is absent,
				// the item is reported Removed without the collection being searched.
				IDomainEntity rEntity = pd.GetDomainEntity(item.RemoteContext.EntityType, item.RemoteContext.EntityId);
				if (rEntity != null)
					AddItemChange(ref syncMessage, col, item, isSubjectItem, rEntity);
				else
					syncMessage.ChangeList.Add(item, DataChangedState.NotPresentInServer, UsageChangedState.Removed);
			}
			else
				AddItemChange( ref syncMessage, col, item, isSubjectItem, null );
		}

		/// <summary>
		/// Returns the entities related to the given entity by the relationship, where known.
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="relationship"></param>
		/// <returns></returns>
		private static System.Collections.ICollection GetRelations(IDomainEntity entity, EntityRelationship relationship)
		{
			// A collection is returned only for Advisors of an entity that implements IActivity;
			// any other combination gives null.
			switch (relationship)
			{
				case EntityRelationship.Advisors :
					if (entity is Common.Xps.DomainModel.Activity.IActivity)
						return ((Common.Xps.DomainModel.Activity.IActivity)entity).Advisors;
					break;
			}
			return null;
		}

		private static bool IsRelation(IDomainEntity parent, IDomainEntity child, EntityRelationship relationship)
		{
			return true;
		}

		internal static DomainEntityType GetActivityType(Common.Xps.DomainModel.Activity.IActivity activity)
		{
			// The first matching interface wins. An IPartnership maps to Partnership, and
			// anything else maps to Unknown.
			if (activity is Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany)
				return DomainEntityType.BusinessEntity;
			else if (activity is Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTrade)
				return DomainEntityType.SoleTrade;
			else if (activity is Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IPartnership)
				return DomainEntityType.Partnership;
			// Unknown is passed on to UpdateChangeList, which records the entity under that type.
			return DomainEntityType.Unknown;
		}
		/// <summary>
		/// The tests run in order: ICompany, postal, email, telephone, URI. The first interface the
		/// contact implements decides the type, and a contact matching none gives Unknown.
		/// </summary>
		internal static DomainEntityType GetContactType(Common.Xps.DomainModel.Contacts.IContact contact)
		{
			if (contact is Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany)
				return DomainEntityType.BusinessEntity;
			else if (contact is Common.Xps.DomainModel.Contacts.IPostalContact)
				return DomainEntityType.PostalContact;
			else if (contact is Common.Xps.DomainModel.Contacts.IEmailContact)
				return DomainEntityType.EmailContact;
			else if (contact is Common.Xps.DomainModel.Contacts.ITelephoneNumberContact)
				return DomainEntityType.TelephoneContact;
			else if (contact is Common.Xps.DomainModel.Contacts.IURIContact)
				return DomainEntityType.URIContact;
			return DomainEntityType.Unknown;
		}
		/// <summary>
		/// The tests run in order: ICompany, IFinancialInstitution, IPerson. An object implementing
		/// both of the first two is therefore typed BusinessEntity.
		/// </summary>
		internal static DomainEntityType GetLegalEntityType(Common.Xps.DomainModel.ILegalEntity entity)
		{
			if (entity is Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany)
				return DomainEntityType.BusinessEntity;
			else if (entity is Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution)
				return DomainEntityType.FinancialInstitution;
			else if (entity is Common.Xps.DomainModel.People.IPerson)
				return DomainEntityType.Person;
			return DomainEntityType.Unknown;
		}

		/// <summary>
		/// Adds a New change for an entity reached through rel, unless the bundle already holds
		/// metadata for that type and id. Where the method looks depends on rel's remote context.
		/// If the context is the bundle's subject item, the subject entity's items are searched;
		/// otherwise it searches the related entity keyed by that context.
		/// </summary>
		internal static void UpdateChangeList(ref EntitySynchronizationDataMessage message, DomainEntityType entitytype , string entityid, IMetadataRelationship rel, IDomainEntity entity)
		{
			if (message.MetadataBundle.SubjectEntity.SubjectItem.EntityId == rel.RemoteContext.EntityId 
				&& message.MetadataBundle.SubjectEntity.SubjectItem.EntityType == rel.RemoteContext.EntityType )
			{
				if (message.MetadataBundle.SubjectEntity.GetMetadataItem(entitytype,entityid) != null )
					return;
			}
			else
			{
				// If the bundle has no related entity for this context, the entity counts as
				// unlisted and is added below.
				if (message.MetadataBundle.RelatedEntities.Contains( rel.RemoteContext)  
					&& message.MetadataBundle.RelatedEntities[rel.RemoteContext].GetMetadataItem(entitytype,entityid) != null)
					return;
			}

			// Before the entity is called new, the find-metadata event lets handlers supply stored
			// metadata XML for it. eventargs is passed by ref, so the raise may hand back a
			// different instance.
			IFindMetadataEventArgs eventargs = new FindMetadataEventArgs(entitytype,entityid,null);
			message.Raise_OnFindMetadata( ref eventargs );

			// Metadata found this way supplies the new item's LocalId and IsShared. Both dates
			// start at MinValue, and the change is stamped with DateTime.Now.
			if (eventargs.Metadata != null && eventargs.Metadata != string.Empty)
			{
				Common.Metadata.Metadata m = new Common.Metadata.Metadata();
				m.CreateFromXml( eventargs.Metadata );
				message.ChangeList.Add(
					new MetadataItem(m.SubjectItem.LocalId, entitytype, entityid, rel.RelationshipType, rel.EntityType, rel.EntityId, m.SubjectItem.IsShared,
					DateTime.MinValue, DateTime.MinValue, "This is a new entity for this client which is already used elsewhere in this product.", "(unknown)", Relevance.Normal )
					, DateTime.Now, 
					DataChangedState.New,
					UsageChangedState.Added ,
					SuccessState.Success ,
					"New entity", entity.ToString());
				// This return skips MatchedEntities, so an entity whose metadata was found is
				// reported but not copied into the matched practice domain.
				return;
			}
			else
			{
				// With no metadata, the new item gets an empty LocalId and IsShared true, and is
				// then listed and copied below as a match.
				message.ChangeList.Add(new MetadataItem("", entitytype, entityid, rel.RelationshipType, rel.EntityType, rel.EntityId, true, DateTime.MinValue, DateTime.MinValue, 
					"This is a new entity.", "(unknown)", Relevance.Normal) 
					, DateTime.Now, 
					DataChangedState.New,
					UsageChangedState.Added ,
					SuccessState.Success ,
					"New entity", entity.ToString());
			}
			// Reached only on the no-metadata path.
			message.MatchedEntities.Add( new ImportingEntity( entityid, entitytype ) );
			// entity has the static type IDomainEntity here, so this call resolves to the
			// dispatching overload.
			CreateMatchedEntitiesDomainEntity( ref message, entity);
		}

		internal static void CreateMatchedEntitiesDomainEntity( ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany entity)
		{
			// Each typed overload asks MatchedEntities.PracticeDomain for a new object of its type
			// and copies the source fields onto it one by one.
			Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany c = message.MatchedEntities.PracticeDomain.CreateCompany();
			c.EntityID = entity.EntityID;
			c.ActivityName = entity.ActivityName;
			c.BusinessSize = entity.BusinessSize;
			c.BusinessStatus = entity.BusinessStatus;
			c.CharityNumber = entity.CharityNumber;
			c.CompaniesHouseReference = entity.CompaniesHouseReference;
			c.CountryOfRegistration = entity.CountryOfRegistration;
			c.DUNSNumber = entity.DUNSNumber;
			c.IsCharity = entity.IsCharity;
			c.NumberOfEmployees = entity.NumberOfEmployees;
			c.PrincipalActivity = entity.PrincipalActivity;
			c.RegisteredNumber = entity.RegisteredNumber;
			c.RegistrationDate = entity.RegistrationDate;
			// StartDate is copied only when set; a MinValue start leaves the new object's own
			// value in place.
			if (entity.StartDate != DateTime.MinValue)
				c.StartDate = entity.StartDate;
			c.UniqueTaxReference = entity.UniqueTaxReference;
			c.VATNumber = entity.VATNumber;
			c.ClientCode = entity.ClientCode;
			// DateModified is copied too, so the copy carries the server's modification time.
			c.DateModified = entity.DateModified;
		}
		internal static void CreateMatchedEntitiesDomainEntity( ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.People.IPerson entity)
		{
			// People follow the same pattern, with DateOfBirth skipped when it is MinValue.
			Common.Xps.DomainModel.People.IPerson p = message.MatchedEntities.PracticeDomain.CreatePerson();
			p.EntityID = entity.EntityID;
			p.GivenNames = entity.GivenNames;
			p.FamilyName = entity.FamilyName ;
			p.NINumber = entity.NINumber;
			if (entity.DateOfBirth != DateTime.MinValue)
				p.DateOfBirth = entity.DateOfBirth;
			p.Gender = entity.Gender;
			p.Initials = entity.Initials;
			p.MaritalStatus = entity.MaritalStatus;
			p.Nationality = entity.Nationality;
			p.PreferredName = entity.PreferredName;
			p.Titles = entity.Titles;
			p.UniqueTaxReference = entity.UniqueTaxReference;
			p.ClientCode = entity.ClientCode;
			p.DateModified = entity.DateModified;
		}
		internal static void CreateMatchedEntitiesDomainEntity(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution entity)
		{
			// Copies the same fields as the company overload, onto an object made by
			// CreateFinancialInstitution.
			Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution f = message.MatchedEntities.PracticeDomain.CreateFinancialInstitution();
			f.EntityID = entity.EntityID;
			f.ActivityName = entity.ActivityName;
			f.BusinessSize = entity.BusinessSize;
			f.BusinessStatus = entity.BusinessStatus;
			f.CharityNumber = entity.CharityNumber;
			f.CompaniesHouseReference = entity.CompaniesHouseReference;
			f.CountryOfRegistration = entity.CountryOfRegistration;
			f.DUNSNumber = entity.DUNSNumber;
			f.IsCharity = entity.IsCharity;
			f.NumberOfEmployees = entity.NumberOfEmployees;
			f.PrincipalActivity = entity.PrincipalActivity;
			f.RegisteredNumber = entity.RegisteredNumber;
			f.RegistrationDate = entity.RegistrationDate;
			if (entity.StartDate != DateTime.MinValue)
				f.StartDate = entity.StartDate;
			f.UniqueTaxReference = entity.UniqueTaxReference;
			f.VATNumber = entity.VATNumber;
			f.ClientCode = entity.ClientCode;
			f.DateModified = entity.DateModified;
		}
		internal static void CreateMatchedEntitiesDomainEntity( ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTrade entity)
		{
			// Sole trades also carry a Proprietor, which is assigned directly from the source.
			Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTrade s = message.MatchedEntities.PracticeDomain.CreateSoleTrade();
			s.EntityID = entity.EntityID; 
			s.ActivityName = entity.ActivityName;
			s.DUNSNumber = entity.DUNSNumber;
			s.NumberOfEmployees = entity.NumberOfEmployees;
			s.PrincipalActivity = entity.PrincipalActivity;
			if (entity.StartDate != DateTime.MinValue)
				s.StartDate = entity.StartDate;
			s.VATNumber = entity.VATNumber;
			s.Proprietor = entity.Proprietor;
			s.ClientCode = entity.ClientCode;
			s.DateModified = entity.DateModified;
		}
		internal static void CreateMatchedEntitiesDomainEntity( ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.ITrade entity)
		{
		}
		internal static void CreateMatchedEntitiesDomainEntity( ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IPartnership entity)
		{
			// Partnerships copy the charity, tax and activity fields. The company register,
			// business size, status and registration fields are not copied.
			Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IPartnership p = message.MatchedEntities.PracticeDomain.CreatePartnership();
			p.EntityID = entity.EntityID;
			p.ActivityName = entity.ActivityName;
			p.CharityNumber = entity.CharityNumber;
			p.DUNSNumber = entity.DUNSNumber;
			p.IsCharity = entity.IsCharity;
			p.NumberOfEmployees = entity.NumberOfEmployees;
			p.PrincipalActivity = entity.PrincipalActivity;
			if (entity.StartDate != DateTime.MinValue)
				p.StartDate = entity.StartDate;
			p.UniqueTaxReference = entity.UniqueTaxReference;
			p.VATNumber = entity.VATNumber;
			p.ClientCode = entity.ClientCode;
			p.DateModified = entity.DateModified;
		}

		internal static void CreateMatchedEntitiesDomainEntity(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Contacts.IPostalContact entity)
		{
			// Contact copies hold only their address or number fields, plus EntityID and
			// DateModified.
			Common.Xps.DomainModel.Contacts.IPostalContact p = message.MatchedEntities.PracticeDomain.CreatePostalContact();
			p.EntityID = entity.EntityID;
			p.AddressLines = entity.AddressLines;
			p.Country = entity.Country;
			p.County = entity.County;
			p.PostCode = entity.PostCode;
			p.Town = entity.Town;
			p.DateModified = entity.DateModified;
		}

		internal static void CreateMatchedEntitiesDomainEntity(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Contacts.IEmailContact entity)
		{
			Common.Xps.DomainModel.Contacts.IEmailContact e = message.MatchedEntities.PracticeDomain.CreateEmailContact();
			e.EntityID = entity.EntityID;
			e.Address = entity.Address;
			e.DateModified = entity.DateModified;
		}

		internal static void CreateMatchedEntitiesDomainEntity(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Contacts.ITelephoneNumberContact entity)
		{
			Common.Xps.DomainModel.Contacts.ITelephoneNumberContact t = message.MatchedEntities.PracticeDomain.CreateTelephoneContact();
			t.EntityID = entity.EntityID;
			t.CountryCode = entity.CountryCode;
			t.ExtensionNumber = entity.ExtensionNumber;
			t.IsFax = entity.IsFax;
			t.IsMobile = entity.IsMobile;
			t.NationalNumber = entity.NationalNumber;
			t.DateModified = entity.DateModified;
		}

		internal static void CreateMatchedEntitiesDomainEntity(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Contacts.IURIContact entity)
		{
			Common.Xps.DomainModel.Contacts.IURIContact u = message.MatchedEntities.PracticeDomain.CreateURIContact();
			u.EntityID = entity.EntityID;
			u.Address = entity.Address;
			u.DateModified = entity.DateModified;
		}

		internal static void CreateMatchedEntitiesDomainEntity(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IBankAccount entity)
		{
		}
		internal static void CreateMatchedEntitiesDomainEntity( ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IGeneralPartner entity)
		{
		}

		/// <summary>
		/// Callers holding an IDomainEntity reach this overload by compile-time resolution, and it
		/// picks the typed copy at run time. IFinancialInstitution is tested before ICompany, so an
		/// object implementing both is copied as an institution. An entity matching none of the
		/// listed interfaces is not copied.
		/// </summary>
		internal static void CreateMatchedEntitiesDomainEntity(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.IDomainEntity entity)
		{
			if (entity is Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution)entity);
			else if (entity is Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany)entity);
			else if (entity is Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IPartnership)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IPartnership)entity);
			else if (entity is Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTrade)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTrade)entity);
			else if (entity is Common.Xps.DomainModel.Activity.ITrade)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.Activity.ITrade)entity);
			else if (entity is Common.Xps.DomainModel.People.IPerson)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.People.IPerson)entity);
			else if (entity is Common.Xps.DomainModel.Contacts.IEmailContact)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.Contacts.IEmailContact)entity);
			else if (entity is Common.Xps.DomainModel.Contacts.IPostalContact)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.Contacts.IPostalContact)entity);
			else if (entity is Common.Xps.DomainModel.Contacts.ITelephoneNumberContact)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.Contacts.ITelephoneNumberContact)entity);
			else if (entity is Common.Xps.DomainModel.Contacts.IURIContact)
				CreateMatchedEntitiesDomainEntity(ref message, (Common.Xps.DomainModel.Contacts.IURIContact)entity);
		}
		/// <summary>
		/// Each advisor reports one entity: its contact's person if set, else its activity, else
		/// its contact. Advisors with no activity contact are skipped.
		/// </summary>
		internal static void CheckCollectionItems( ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.IActivityAdvisorCollection col, IMetadataRelationship rel)
		{
			foreach ( Common.Xps.DomainModel.Activity.IAdvisor advisor in col)
			{
				Common.Xps.DomainModel.Activity.IActivityContact ac = advisor.ActivityContact;
				if ( ac == null)
					continue;

				if ( ac.Person != null)
					UpdateChangeList( ref message, DomainEntityType.Person,ac.Person.EntityID, rel, ac.Person);

				else if (ac.Activity != null)
					UpdateChangeList( ref message, GetActivityType(ac.Activity),ac.Activity.EntityID, rel, ac.Activity);

				else if (ac.Contact != null)
					UpdateChangeList( ref message, GetContactType(ac.Contact), ac.Contact.EntityID, rel, ac.Contact);
			}
		}
		internal static void CheckCollectionItems( ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IBankAccountCollection col, IMetadataRelationship rel)
		{
			// Accounts with no financial institution are skipped.
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach ( Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IBankAccount account in col)
			{
				Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution fi = account.FinancialInstitution;
				if (fi != null)
					list.Add(fi);
			}
			// ToArray with an element type builds a typed IFinancialInstitution array from the
			// gathered list, and each institution in it is then reported.
			Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution[] items = (Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution[])list.ToArray(typeof(Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution));
			foreach(Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution fi in items)
			{
				UpdateChangeList(ref message, DomainEntityType.FinancialInstitution , fi.EntityID, rel, fi);
			}
		}
		/// <summary>
		/// Every person contact is reported, typed by GetContactType.
		/// </summary>
		internal static void CheckCollectionItems(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.People.IPersonPersonContactCollection col, IMetadataRelationship rel)
		{
			foreach (Common.Xps.DomainModel.People.IPersonContact pc in col)
			{
				UpdateChangeList(ref message, GetContactType(pc.Contact), pc.Contact.EntityID, rel, pc.Contact);
			}
		}
		/// <summary>
		/// Activity contacts without a Contact are skipped, so only contact entities are reported
		/// from this collection.
		/// </summary>
		internal static void CheckCollectionItems( ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.IActivityActivityContactCollection col, IMetadataRelationship rel)
		{
			foreach ( Common.Xps.DomainModel.Activity.IActivityContact ac in col)
			{
				if ( ac.Contact != null)
					UpdateChangeList( ref message, GetContactType(ac.Contact),
						ac.Contact.EntityID, rel, ac.Contact);
			}
		}
		/// <summary>
		/// Officers are legal entities, so their type comes from GetLegalEntityType; Unknown is
		/// passed on when no interface matches.
		/// </summary>
		internal static void CheckCollectionItems(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.BodyCorporate.Company.IOfficershipCompanyChildCollection col, IMetadataRelationship rel)
		{
			foreach (Common.Xps.DomainModel.Activity.BodyCorporate.Company.IOfficership officership in col)
			{
				UpdateChangeList(ref message, GetLegalEntityType(officership.Officer), officership.Officer.EntityID, rel, officership.Officer);
			}
		}
		internal static void CheckCollectionItems(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.BodyCorporate.Company.IOfficershipOfficerChildCollection col, IMetadataRelationship rel)
		{
			// Each element is an officership; the company it is held in is reported.
			foreach (Common.Xps.DomainModel.Activity.BodyCorporate.Company.IOfficership officership in col)
			{
				UpdateChangeList(ref message, DomainEntityType.BusinessEntity, officership.Company.EntityID, rel, officership.Company);
			}
		}
		/// <summary>
		/// Each general partner entry reports the partnership it belongs to, typed Partnership.
		/// </summary>
		internal static void CheckCollectionItems(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IGeneralPartnerOwnerCollection col, IMetadataRelationship rel)
		{
			foreach (Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IGeneralPartner partner in col)
			{
				UpdateChangeList(ref message, DomainEntityType.Partnership, partner.Partnership.EntityID, rel, partner.Partnership);
			}
		}
		/// <summary>
		/// Each trade in the collection is reported as a Trade.
		/// </summary>
		internal static void CheckCollectionItems(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.IActivityTradeCollection col, IMetadataRelationship rel)
		{
			foreach (Common.Xps.DomainModel.Activity.ITrade entity in col)
			{
				UpdateChangeList(ref message, DomainEntityType.Trade, entity.EntityID, rel, entity);
			}
		}
		/// <summary>
		/// Each inter-person relationship reports its child person.
		/// </summary>
		internal static void CheckCollectionItems(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.People.IPersonInterPersonRelationshipCollection col, IMetadataRelationship rel)
		{
			foreach (Common.Xps.DomainModel.People.IInterPersonRelationship entity in col)
			{
				UpdateChangeList(ref message, DomainEntityType.Person, entity.ChildRelation.EntityID, rel, entity.ChildRelation);
			}
		}
		/// <summary>
		/// Each sole trade in the collection is reported as a SoleTrade.
		/// </summary>
		internal static void CheckCollectionItems(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTradeCollection col, IMetadataRelationship rel)
		{
			foreach (Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTrade entity in col)
			{
				UpdateChangeList(ref message, DomainEntityType.SoleTrade, entity.EntityID, rel, entity);
			}
		}
		/// <summary>
		/// The reverse of the owner collection: each partner entry of a partnership reports its
		/// owner, typed by GetLegalEntityType.
		/// </summary>
		internal static void CheckCollectionItems(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IGeneralPartnerPartnershipCollection col, IMetadataRelationship rel)
		{
			foreach (Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IGeneralPartner partner in col)
			{
				UpdateChangeList(ref message, GetLegalEntityType(partner.Owner), partner.Owner.EntityID, rel, partner.Owner);
			}
		}

		/// <summary>
		/// Takes a single person, as used for a sole trade's proprietor; null adds nothing.
		/// </summary>
		internal static void CheckCollectionItems(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.People.IPerson entity, IMetadataRelationship rel)
		{
			if (entity != null)
				UpdateChangeList(ref message, DomainEntityType.Person, entity.EntityID, rel, entity);
		}

		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany entity, IMetadataRelationship relationship)
		{
			// Selects the company collection that matches the relationship type. Banks and
			// BankAccounts both walk BankAccounts and so report the linked financial institutions.
			// Relationship types without a case add nothing.
			switch (relationship.RelationshipType)
			{
				case EntityRelationship.Advisors:

					CheckCollectionItems(ref message, entity.Advisors, relationship);
					break;

				case EntityRelationship.BankAccounts:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;

				case EntityRelationship.Banks:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;

				case EntityRelationship.Contacts:

					CheckCollectionItems(ref message, entity.Contacts, relationship);
					break;
				case EntityRelationship.Officers :

					CheckCollectionItems(ref message, entity.Officers, relationship);
					break;
				case EntityRelationship.Officerships :

					CheckCollectionItems(ref message, entity.Officerships, relationship);
					break;
				case EntityRelationship.Partnerships :

					CheckCollectionItems(ref message, entity.Partnerships, relationship);
					break;
				case EntityRelationship.Trades :

					CheckCollectionItems(ref message, entity.Trades, relationship);
					break;
			}
		}
		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Contacts.IEmailContact entity, IMetadataRelationship relationship)
		{
		}

		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution entity, IMetadataRelationship relationship)
		{
			// Institutions accept the same relationship types as companies and route them to the
			// same collection handlers.
			switch (relationship.RelationshipType)
			{
				case EntityRelationship.Advisors:

					CheckCollectionItems(ref message, entity.Advisors, relationship);
					break;

				case EntityRelationship.BankAccounts:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;

				case EntityRelationship.Banks:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;
				case EntityRelationship.Contacts:

					CheckCollectionItems(ref message, entity.Contacts, relationship);
					break;
				case EntityRelationship.Officers :

					CheckCollectionItems(ref message, entity.Officers, relationship);
					break;
				case EntityRelationship.Officerships :

					CheckCollectionItems(ref message, entity.Officerships, relationship);
					break;
				case EntityRelationship.Partnerships :

					CheckCollectionItems(ref message, entity.Partnerships, relationship);
					break;
				case EntityRelationship.Trades :

					CheckCollectionItems(ref message, entity.Trades, relationship);
					break;
			}
		}

		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.People.IPerson entity, IMetadataRelationship relationship)
		{
			// People accept bank, contact, relationship and sole trade links. Relationships
			// reports related persons, and SoleTrades reports sole trades.
			switch (relationship.RelationshipType)
			{
				case EntityRelationship.BankAccounts:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;

				case EntityRelationship.Banks:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;

				case EntityRelationship.Contacts:

					CheckCollectionItems(ref message, entity.Contacts, relationship);
					break;

				case EntityRelationship.Relationships:

					CheckCollectionItems(ref message, entity.Relationships, relationship);
					break;

				case EntityRelationship.SoleTrades:

					CheckCollectionItems(ref message, entity.SoleTrades, relationship);
					break;
			}
		}
		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Contacts.IPostalContact entity, IMetadataRelationship relationship)
		{
		}

		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTrade entity, IMetadataRelationship relationship)
		{
			// Proprietor is a single person, passed to the overload that takes an IPerson.
			switch (relationship.RelationshipType)
			{
				case EntityRelationship.Advisors:

					CheckCollectionItems(ref message, entity.Advisors, relationship);
					break;

				case EntityRelationship.BankAccounts:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;

				case EntityRelationship.Banks:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;

				case EntityRelationship.Contacts:

					CheckCollectionItems(ref message, entity.Contacts, relationship);
					break;

				case EntityRelationship.Proprietor :

					CheckCollectionItems(ref message, entity.Proprietor, relationship);
					break;

				case EntityRelationship.Trades :
					CheckCollectionItems(ref message, entity.Trades, relationship);
					break;
			}
		}

		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Contacts.ITelephoneNumberContact entity, IMetadataRelationship relationship)
		{
		}

		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.ITrade entity, IMetadataRelationship relationship)
		{
		}
		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IPartnership entity, IMetadataRelationship relationship)
		{
			// Partners walks the partner entries and reports each owner.
			switch (relationship.RelationshipType)
			{
				case EntityRelationship.Advisors:

					CheckCollectionItems(ref message, entity.Advisors, relationship);
					break;

				case EntityRelationship.BankAccounts:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;

				case EntityRelationship.Banks:

					CheckCollectionItems(ref message, entity.BankAccounts, relationship);
					break;

				case EntityRelationship.Contacts:

					CheckCollectionItems(ref message, entity.Contacts, relationship);
					break;

				case EntityRelationship.Partners :

					CheckCollectionItems(ref message, entity.Partners, relationship);
					break;

				case EntityRelationship.Trades :
					CheckCollectionItems(ref message, entity.Trades, relationship);
					break;
			}
		}
		internal static void CheckCollection(ref EntitySynchronizationDataMessage message, Common.Xps.DomainModel.Contacts.IURIContact entity, IMetadataRelationship relationship)
		{
		}
		/// <summary>
		/// Finds rel's own entity in the subject's practice domain by rel.EntityType and
		/// rel.EntityId. When exactly one entity matches, it walks the collection that rel names;
		/// zero or several matches add nothing. The typed array selects the matching
		/// CheckCollection overload at compile time.
		/// </summary>
		internal static void CheckRelationships(ref EntitySynchronizationDataMessage message, IMetadataRelationship rel)
		{
			switch (rel.EntityType)
			{
				case DomainEntityType.BusinessEntity:
					// The array cast succeeds only if the returned array's own element type
					// converts to ICompany; an IDomainEntity[] array holding companies would throw
					// InvalidCastException.
					Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany[] companies = (Common.Xps.DomainModel.Activity.BodyCorporate.Company.ICompany[])message.SubjectEntity.PracticeDomain.Companies.GetDomainEntity(rel.EntityId);
					if (companies.Length == 1)
						CheckCollection(ref message, companies[0], rel);
					break;
				case DomainEntityType.EmailContact:
					Common.Xps.DomainModel.Contacts.IEmailContact[] emailContacts = (Common.Xps.DomainModel.Contacts.IEmailContact[])message.SubjectEntity.PracticeDomain.EmailContacts.GetDomainEntity(rel.EntityId);
					if (emailContacts.Length == 1)
						CheckCollection(ref message, emailContacts[0], rel);
					break;
				// Financial institutions are looked up in their own collection, separately from
				// Companies.
				case DomainEntityType.FinancialInstitution:
					Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution[] financialInstitution = (Common.Xps.DomainModel.Activity.BodyCorporate.Company.FinancialInstitution.IFinancialInstitution[])message.SubjectEntity.PracticeDomain.FinancialInstitutions.GetDomainEntity(rel.EntityId);
					if (financialInstitution.Length == 1)
						CheckCollection(ref message, financialInstitution[0], rel);
					break;
				case DomainEntityType.Person:
					Common.Xps.DomainModel.People.IPerson[] people = (Common.Xps.DomainModel.People.IPerson[])message.SubjectEntity.PracticeDomain.People.GetDomainEntity(rel.EntityId);
					if (people.Length == 1)
						CheckCollection(ref message, people[0], rel);
					break;
				case DomainEntityType.PostalContact:
					Common.Xps.DomainModel.Contacts.IPostalContact[] postalContacts = (Common.Xps.DomainModel.Contacts.IPostalContact[])message.SubjectEntity.PracticeDomain.PostalContacts.GetDomainEntity(rel.EntityId);
					if (postalContacts.Length == 1)
						CheckCollection(ref message, postalContacts[0], rel);
					break;
				case DomainEntityType.SoleTrade:
					Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTrade[] soleTrades = (Common.Xps.DomainModel.Activity.UnincorporatedBody.SoleTrade.ISoleTrade[])message.SubjectEntity.PracticeDomain.SoleTrades.GetDomainEntity(rel.EntityId);
					if (soleTrades.Length == 1)
						CheckCollection(ref message, soleTrades[0], rel);
					break;
				case DomainEntityType.TelephoneContact:
					Common.Xps.DomainModel.Contacts.ITelephoneNumberContact[] telephoneContacts = (Common.Xps.DomainModel.Contacts.ITelephoneNumberContact[])message.SubjectEntity.PracticeDomain.TelephoneContacts.GetDomainEntity(rel.EntityId);
					if (telephoneContacts.Length == 1)
						CheckCollection(ref message, telephoneContacts[0], rel);
					break;
				case DomainEntityType.Trade:
					Common.Xps.DomainModel.Activity.ITrade[] trades = (Common.Xps.DomainModel.Activity.ITrade[])message.SubjectEntity.PracticeDomain.Trades.GetDomainEntity(rel.EntityId);
					if (trades.Length == 1)
						CheckCollection(ref message, trades[0], rel);
					break;
				case DomainEntityType.Partnership:
					Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IPartnership[] partnerships = (Common.Xps.DomainModel.Activity.UnincorporatedBody.Partnership.IPartnership[])message.SubjectEntity.PracticeDomain.Partnerships.GetDomainEntity(rel.EntityId);
					if (partnerships.Length == 1)
						CheckCollection(ref message, partnerships[0], rel);
					break;
				case DomainEntityType.URIContact:
					Common.Xps.DomainModel.Contacts.IURIContact[] uriContacts = (Common.Xps.DomainModel.Contacts.IURIContact[])message.SubjectEntity.PracticeDomain.URIContacts.GetDomainEntity(rel.EntityId);
					if (uriContacts.Length == 1)
						CheckCollection(ref message, uriContacts[0], rel);
					break;
			}
		}
	}
}
