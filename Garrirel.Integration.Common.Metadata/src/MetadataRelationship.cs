/*
 * Records that an entity, given by type and id, has a relationship of a given type within a remote
 * context entity. Its setters throw on bad input: the entity id must be non-empty, and the entity
 * type may not be Importer, Processor, Sender or Device. AssertValid separately checks whether a
 * relationship type fits an entity type; it runs in DEBUG builds only and logs instead of
 * throwing. RemoteContext uses the same pairing as MetadataItem: a typed property and an interface
 * property over one field, plus a Specified flag.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

using Garrirel.Integration.Common.Xps.DomainModel;
using LogFramework = Garrirel.Integration.Framework;

namespace Garrirel.Integration.Common.Metadata
{
	/// <seealso cref="MetadataItem"/>
	public sealed class MetadataRelationship: IMetadataRelationship
	{
		DomainEntityType m_EntityType;
		string m_EntityId;
		EntityRelationship m_RelationshipType;
		/// <summary>
		/// Defaults to an empty identifier (type None, null id), which makes RemoteContextSpecified
		/// false until a context is set.
		/// </summary>
		IEntityIdentifier m_Context = new EntityIdentifier();

		/// <summary>
		/// Each assignment goes through a validating setter, and the context is built through
		/// EntityIdentifier. A None context type, or a null or empty context id, therefore throws
		/// as well.
		/// </summary>
		public MetadataRelationship(DomainEntityType entityType, string entityId, EntityRelationship relationshipType, DomainEntityType remoteContextEntityType, string remoteContextEntityId)
		{
			EntityType = entityType;
			EntityId = entityId;
			RelationshipType = relationshipType;
			RemoteContext = new EntityIdentifier(remoteContextEntityType, remoteContextEntityId);
		}

		/// <summary>
		/// Uses the entity itself as its own remote context. For example, (Company, "42", Contacts)
		/// gets the context (Company, "42").
		/// </summary>
		public MetadataRelationship(DomainEntityType entityType, string entityId, EntityRelationship relationshipType) : this(entityType, entityId, relationshipType, entityType, entityId)
		{
		}

		/// <summary>
		/// Skips all validation, leaving EntityId null and EntityType at the enum's default value.
		/// </summary>
		public MetadataRelationship()
		{
		}

		public DomainEntityType EntityType
		{
			get
			{
				return m_EntityType;
			}
			set
			{
				// Only these four types are rejected. None and every other value pass, including
				// types that AssertValid would log as unknown.
				if(value == DomainEntityType.Importer || value == DomainEntityType.Processor || value == DomainEntityType.Sender ||value == DomainEntityType.Device)
				{
					string msg = String.Format("MetadataRelationship.EntityType cannot be '{0}' as this type has no related entities",value);
					LogFramework.Log.Exception(this, "", LogFramework.EventType.MethodError, msg);
					throw new ArgumentException(msg, "value");
				}
				m_EntityType = value;
			}
		}

		public string EntityId
		{
			get
			{
				return m_EntityId;
			}
			set
			{
				// Both null and empty ids throw, so after construction through the validating
				// constructors EntityId is always non-empty.
				if(value == null)
				{
					string msg = "value is null";
					LogFramework.Log.Exception(this, "", LogFramework.EventType.ArgumentNull, msg);
					throw new ArgumentNullException("value", msg);
				}
				if(value.Length == 0)
				{
					string msg = "value.Length is zero";
					LogFramework.Log.Exception(this, "", LogFramework.EventType.MethodError, msg);
					throw new ArgumentException(msg, "value");
				}
				m_EntityId = value;
			}
		}

		public EntityRelationship RelationshipType
		{
			get
			{
				return m_RelationshipType;
			}
			set
			{
				m_RelationshipType = value;
			}
		}

		/// <summary>
		/// Gets or sets a reference entity identifier instance.
		/// </summary>
		/// <remarks>
		/// Enables setting a reference interface type which should be provided by the creator (factory method of generic wrapper class).
		/// This supports strict type checking and keeps business logic de-coupled from implementation type.
		/// </remarks>
		[XmlIgnore()]
		IEntityIdentifier IMetadataRelationship.RemoteContext
		{
			// This interface path accepts any IEntityIdentifier, including null.
			get
			{
				return m_Context;
			}
			set
			{
				m_Context = value;
			}
		}

		/// <summary>
		/// Checks whether or not RemoteContext is usable.
		/// </summary>
		/// <remarks>Part of the optimization of xml serialization.</remarks>
		[XmlIgnore()]
		public bool RemoteContextSpecified
		{
			get
			{
				// This is false for a null context, a None type or a null id, and XmlSerializer
				// then omits RemoteContext. Assignments to it are ignored.
				return (this.m_Context != null) && (this.m_Context.EntityType != DomainEntityType.None) && (m_Context.EntityId != null);
			}
			set
			{
				// Do nothing...
			}
		}

		/// <summary>
		/// Gets or sets a strongly typed reference entity identifier instance.
		/// </summary>
		/// <remarks>
		/// Enables setting a reference implementation type to support Xml persistence.
		/// Delegates property get/set methods to interface reference property.
		/// </remarks>
		public EntityIdentifier RemoteContext
		{
			// The cast throws if the context was assigned through the interface as a different
			// IEntityIdentifier implementation.
			get { return (EntityIdentifier)this.m_Context; }
			set
			{
				this.m_Context = value;
			}
		}

		/// <summary>
		/// A DEBUG-only table that checks which relationship types each entity type may have; a
		/// mismatch is logged, never thrown. For example, (Partnership, Partners) returns silently,
		/// while (Partnership, Officers) logs "cannot have a relationship of type".
		/// </summary>
		[Conditional("DEBUG")]
		public static void AssertValid(DomainEntityType entityType, EntityRelationship relationshipType)
		{
			string msg;
			switch(entityType)
			{
				// For nominal ledgers, relationship types such as Advisors, Officers and both
				// address kinds are logged as invalid.
				case DomainEntityType.NominalLedger:
					switch(relationshipType)
					{
						case(EntityRelationship.None):
						case(EntityRelationship.Contacts):
						case(EntityRelationship.ActivityContacts):
						case(EntityRelationship.BankAccounts):
						case(EntityRelationship.Banks):
						case(EntityRelationship.Partnerships):
						case(EntityRelationship.Relationships):
						case(EntityRelationship.Officerships):
						case(EntityRelationship.SoleTrades):
							return;
						case(EntityRelationship.Advisors):
						case(EntityRelationship.Partners):
						case(EntityRelationship.Proprietor):
						case(EntityRelationship.Officers):
						case(EntityRelationship.RegisteredAddress):
						case(EntityRelationship.TradeAddress):
						case(EntityRelationship.Trades):
							msg = String.Format("EntityType '{0}' cannot have a relationship of type '{1}'",entityType,relationshipType);
							LogFramework.Log.Exception(null, "", LogFramework.EventType.MethodError, msg);
							return;
						// A relationship value missing from both lists is accepted without
						// logging; each inner default does the same.
						default:
							return;
					}
				// Persons and companies share one rule set; Partners, Partnerships, Proprietor,
				// Relationships and SoleTrades are logged as invalid for them.
				case DomainEntityType.Person:
				case DomainEntityType.Company:
					switch(relationshipType)
					{
						case(EntityRelationship.None):
						case(EntityRelationship.Contacts):
						case(EntityRelationship.ActivityContacts):
						case(EntityRelationship.BankAccounts):
						case(EntityRelationship.Banks):
						case(EntityRelationship.Officers):
						case(EntityRelationship.Officerships):
						case(EntityRelationship.RegisteredAddress):
						case(EntityRelationship.TradeAddress):
						case(EntityRelationship.Advisors):
						case(EntityRelationship.Trades):
							return;
						case(EntityRelationship.Partners):
						case(EntityRelationship.Partnerships):
						case(EntityRelationship.Proprietor):
						case(EntityRelationship.Relationships):
						case(EntityRelationship.SoleTrades):
							msg = String.Format("EntityType '{0}' cannot have a relationship of type '{1}'",entityType,relationshipType);
							LogFramework.Log.Exception(null, "", LogFramework.EventType.MethodError, msg);
							return;
						default:
							return;
					}
				// A partnership may have Partners but not Proprietor, while a sole trader below
				// allows the reverse.
				case DomainEntityType.Partnership:
					switch(relationshipType)
					{
						case(EntityRelationship.None):
						case(EntityRelationship.ActivityContacts):
						case(EntityRelationship.Banks):
						case(EntityRelationship.Contacts):
						case(EntityRelationship.BankAccounts):
						case(EntityRelationship.Advisors):
						case(EntityRelationship.Partners):
						case(EntityRelationship.Trades):
						case(EntityRelationship.TradeAddress):
							return;
						case(EntityRelationship.Partnerships):
						case(EntityRelationship.Proprietor):
						case(EntityRelationship.Relationships):
						case(EntityRelationship.Officers):
						case(EntityRelationship.Officerships):
						case(EntityRelationship.RegisteredAddress):
						case(EntityRelationship.SoleTrades):
							msg = String.Format("EntityType '{0}' cannot have a relationship of type '{1}'",entityType,relationshipType);
							LogFramework.Log.Exception(null, "", LogFramework.EventType.MethodError, msg);
							return;
						default:
							return;
					}
				case DomainEntityType.SoleTrader:
					switch(relationshipType)
					{
						case(EntityRelationship.None):
						case(EntityRelationship.ActivityContacts):
						case(EntityRelationship.BankAccounts):
						case(EntityRelationship.Banks):
						case(EntityRelationship.Contacts):
						case(EntityRelationship.Advisors):
						case(EntityRelationship.Proprietor):
						case(EntityRelationship.Trades):
						case(EntityRelationship.TradeAddress):
							return;
						case(EntityRelationship.Partners):
						case(EntityRelationship.Partnerships):
						case(EntityRelationship.Relationships):
						case(EntityRelationship.Officers):
						case(EntityRelationship.Officerships):
						case(EntityRelationship.RegisteredAddress):
						case(EntityRelationship.SoleTrades):
							msg = String.Format("EntityType '{0}' cannot have a relationship of type '{1}'",entityType,relationshipType);
							LogFramework.Log.Exception(null, "", LogFramework.EventType.MethodError, msg);
							return;
						default:
							return;
					}
				// These four types are logged whatever the relationship type is, which matches the
				// types the EntityType setter throws on.
				case DomainEntityType.Importer:
				case DomainEntityType.Processor:
				case DomainEntityType.Sender:
				case DomainEntityType.Device:
					msg = String.Format("MetadataRelationship cannot have EntityType '{0}'",entityType);
					LogFramework.Log.Exception(null, "", LogFramework.EventType.MethodError, msg);
					return;
				// Trust accepts every relationship type without any check.
				case DomainEntityType.Trust:
					return;
			}
			// Reached only by entity types that no case lists; for example, DomainEntityType.None
			// falls through to here and is logged as unknown.
			LogFramework.Log.Exception(null, "", LogFramework.EventType.MethodError, "Unknown entity type");
		}
		#region Abstraction methods

		[Conditional("DEBUG")]
		public static void AssertValid(IMetadataRelationship mr, string paramName)
		{
		}
		#endregion
	}
}
