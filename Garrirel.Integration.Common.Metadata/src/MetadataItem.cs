/*
 * Describes one piece of metadata about an entity. The entity's type and id come from the
 * EntityIdentifier base and are validated there. This class adds a local id, a relationship type,
 * a remote context identifier, a sharing flag, timestamps, usage, value and relevance. The long
 * constructors chain so that the ten-argument one builds the core and the longer ones add value,
 * relevance and LastModifiedAsSubject on top. Copy builds an independent instance through the copy
 * constructor, and the Specified properties tell XmlSerializer which optional members to write.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;

using Garrirel.Integration.Common.Xps.DomainModel;
using LogFramework = Garrirel.Integration.Framework;

namespace Garrirel.Integration.Common.Metadata
{
	public class MetadataItem : EntityIdentifier, IMetadataItem
	{
		#region Interface Implementation Fields

		string m_LocalId;
		EntityRelationship m_RelationshipType;
		bool m_IsShared;
		DateTime m_LastModified;
		DateTime m_LastKnown;
		string m_Usage;
		string m_Value;
		DateTime m_LastModifiedAsSubject;
		/// <summary>
		/// Starts as an empty identifier with type None and a null id, so RemoteContextSpecified is
		/// false until a real context is assigned.
		/// </summary>
		IEntityIdentifier m_Context = new EntityIdentifier();
		Relevance m_Relevance = Relevance.Normal;

		#endregion
		public MetadataItem()
		{
		}

		/// <summary>
		/// Runs the base setters, so a None type or a null or empty id throws here.
		/// </summary>
		internal MetadataItem(DomainEntityType type, string id): base(type,id){}

		/// <summary>
		/// The ten-argument constructor runs first and does all validation; only the three extra
		/// values are assigned afterwards.
		/// </summary>
		public MetadataItem(string localId, DomainEntityType entityType, string entityId, EntityRelationship relationshipType, DomainEntityType remoteContextType, string remoteContextId, bool isShared, DateTime lastModified, DateTime lastKnown, string usage, string stringValue, Relevance relevance, DateTime lastModifiedAsSubject) : this(localId, entityType, entityId, relationshipType, remoteContextType, remoteContextId, isShared, lastModified, lastKnown, usage)
		{
			Value = stringValue;
			this.Relevance = relevance;
			LastModifiedAsSubject = lastModifiedAsSubject;
		}

		public MetadataItem(string localId, DomainEntityType entityType, string entityId, EntityRelationship relationshipType, DomainEntityType remoteContextType, string remoteContextId, bool isShared, DateTime lastModified, DateTime lastKnown, string usage, string stringValue, Relevance relevance) : this(localId, entityType, entityId, relationshipType, remoteContextType, remoteContextId, isShared, lastModified, lastKnown, usage)
		{
			Value = stringValue;
			this.Relevance = relevance;
			// MinValue is the same as the field's default, so this overload leaves
			// LastModifiedAsSubject unset.
			LastModifiedAsSubject = DateTime.MinValue;
		}

		/// <summary>
		/// The base constructor runs before the body, so an invalid entity type or id throws before
		/// remoteContextId is checked. A None remoteContextType, or an empty remoteContextId, then
		/// throws from the EntityIdentifier setters when RemoteContext is built.
		/// </summary>
		public MetadataItem(string localId, DomainEntityType entityType, string entityId, EntityRelationship relationshipType, DomainEntityType remoteContextType, string remoteContextId, bool isShared, DateTime lastModified, DateTime lastKnown, string usage) : base(entityType, entityId)
		{
			// Checking here makes the exception name remoteContextId; without the check,
			// EntityIdentifier's setter would throw instead, naming only "value".
			if(remoteContextId == null)
			{
				string msg = "remoteContextId is null";
				LogFramework.Log.Exception(this, "", LogFramework.EventType.ArgumentNull, msg);
				throw new ArgumentNullException("remoteContextId", msg);
			}
			// Goes through the setter, so a null local id is stored as an empty string.
			LocalId = localId;
			RelationshipType = relationshipType;
			RemoteContext = new EntityIdentifier(remoteContextType, remoteContextId);
			IsShared = isShared;
			LastModified = lastModified;
			LastKnown = lastKnown;
			Usage = usage;
		}

		/// <summary>
		/// Copy constructor used by Copy.
		/// </summary>
		internal MetadataItem(IMetadataItem item) : base(item.EntityType, item.EntityId)
		{
			LocalId = item.LocalId;
			RelationshipType = item.RelationshipType;			
			// If the source has no context, the field initializer's empty identifier is kept, so a
			// copy never ends up with a null RemoteContext.
			if(item.RemoteContext != null)
			{
				// A None context cannot go through the two-argument EntityIdentifier constructor,
				// because its setter throws on None, so an empty identifier stands in for it.
				if(item.RemoteContext.EntityType == DomainEntityType.None)
				{
					RemoteContext = new EntityIdentifier();
				}
				else
				{
					// Builds a new identifier so that the copy and its source never share one
					// context object.
					RemoteContext = new EntityIdentifier(item.RemoteContext.EntityType, item.RemoteContext.EntityId);
				}
			}
			IsShared = item.IsShared;
			LastModified = item.LastModified;
			LastKnown = item.LastKnown;
			Usage = item.Usage;
			Value = item.Value;
			this.Relevance = item.Relevance;
			LastModifiedAsSubject = item.LastModifiedAsSubject;
		}
		#region IMetadataItem Members

		public string LocalId
		{
			get
			{
				return m_LocalId;
			}
			set
			{
				// Null is normalized to string.Empty, so LocalId never returns null after a set.
				if(value == null)
				{
					value = string.Empty;
				}
				m_LocalId = value;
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
		/// This method cannot be used for Xml serialization as it returns or sets an interface reference.
		/// </remarks>
		[XmlIgnore()]
		IEntityIdentifier IMetadataItem.RemoteContext
		{
			// This interface path accepts any IEntityIdentifier, including null or a type other
			// than EntityIdentifier.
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
				// XmlSerializer omits RemoteContext when this is false, which covers a null
				// context, a None type or a null id. Assignments to it are ignored.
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
			// The cast throws InvalidCastException if the context was assigned through the
			// interface as some other IEntityIdentifier, such as an EntityIDMapItem.
			get { return (EntityIdentifier)this.m_Context; }
			set
			{
				this.m_Context = value;
			}
		}

		public bool IsShared
		{
			get
			{
				return m_IsShared;
			}
			set
			{
				m_IsShared = value;
			}
		}

		public DateTime LastModified
		{
			get
			{
				return m_LastModified;
			}
			set
			{
				m_LastModified = value;
			}
		}

		public DateTime LastModifiedAsSubject
		{
			get
			{
				return m_LastModifiedAsSubject;
			}
			set
			{
				m_LastModifiedAsSubject = value;
			}
		}

		public DateTime LastKnown
		{
			get
			{
				return m_LastKnown;
			}
			set
			{
				m_LastKnown = value;
			}
		}

		public string Usage
		{
			get
			{
				return m_Usage;
			}
			set
			{
				m_Usage = value;
			}
		}
		public string Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				m_Value = value;
			}
		}

		public Relevance Relevance
		{
			get
			{
				return m_Relevance;
			}
			set
			{
				m_Relevance = value;
			}
		}

		public IMetadataItem Copy()
		{
			// The copy has its own RemoteContext instance, but it still shares the string values,
			// which are immutable.
			return new MetadataItem(this);
		}

		/// <summary>
		/// Compares only the entity identity, the relationship type and the remote context.
		/// LocalId, Value, Usage, the timestamps, the flags and Relevance are ignored. Both items
		/// must have a non-null RemoteContext. The inherited Equals(object) is different: it
		/// requires the same runtime type and compares only type and id.
		/// </summary>
		public bool Equals(IMetadataItem item)
		{
			if(item == null)
			{
				return false;
			}
			if(this.EntityId != item.EntityId || this.EntityType != item.EntityType || this.RelationshipType != item.RelationshipType || this.RemoteContext.EntityId != item.RemoteContext.EntityId || this.RemoteContext.EntityType != item.RemoteContext.EntityType)
			{
				return false;
			}
			return true;
		}
		#endregion

		#region Optimization fields

		/// <summary>
		/// Part of the optimization of xml serialization.
		/// </summary>
		[XmlIgnore()]
		public bool LastModifiedSpecified
		{
			get
			{
				// A LastModified of DateTime.MinValue counts as unset and is left out of the XML.
				return this.LastModified != DateTime.MinValue;
			}
			set
			{
				// Do nothing...
			}
		}

		/// <summary>
		/// Part of the optimization of xml serialization.
		/// </summary>
		[XmlIgnore()]
		public bool LastKnownSpecified
		{
			get
			{
				// Uses the same rule as LastModifiedSpecified: MinValue means LastKnown is omitted
				// when serializing.
				return this.LastKnown != System.DateTime.MinValue;
			}
			set
			{
				// Do nothing...
			}
		}
		#endregion Optimization fields

		#region Abstraction methods

		/// <summary>
		/// Exists only in DEBUG builds, and it logs instead of throwing. For example, LastModified
		/// at 10:00 with LastKnown at 09:00 logs "has LastKnown &lt; LastModified", then the Usage
		/// check still runs. A null param logs and returns at once.
		/// </summary>
		[Conditional("DEBUG")]
		public static void AssertValid(bool isSubjectItem, IMetadataItem param, string paramName)
		{
			if(param == null)
			{
				string msg = string.Format("{0} is null", paramName);
				LogFramework.Log.Exception(null, "", LogFramework.EventType.ArgumentNull, msg, param);
				return;
			}
			if(param.LastKnown < param.LastModified)
			{
				string msg = string.Format("{0} has LastKnown < LastModified", paramName);
				LogFramework.Log.Exception(null, "", LogFramework.EventType.MethodError, msg, param);
			}
			if(param.Usage == null || param.Usage.Length == 0)
			{
				string msg = string.Format("{0} has Usage null or zero-length", paramName);
				LogFramework.Log.Exception(null, "", LogFramework.EventType.ArgumentNull, msg, param);
			}
		}
		#endregion
	}
}
