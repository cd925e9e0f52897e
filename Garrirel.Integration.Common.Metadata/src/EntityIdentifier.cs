using System;
using System.Diagnostics;

using Garrirel.Integration.Common.Xps.DomainModel;
using LogFramework = Garrirel.Integration.Framework;

namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// A generic class that can be used as part of an identification mechanism.
	/// </summary>
	public class EntityIdentifier : IEntityIdentifier
	{
		DomainEntityType m_EntityType;
		string m_EntityId;

		/// <summary>
		/// Leaves EntityType as None and EntityId null; only this path and direct field defaults
		/// produce such an instance, since the setters reject both.
		/// </summary>
		public EntityIdentifier()
		{
		}

		/// <summary>
		/// Goes through the setters, so a source with type None or a null or empty id throws here.
		/// </summary>
		public EntityIdentifier(IEntityIdentifier entityIdentifier)
		{
			EntityType = entityIdentifier.EntityType;
			EntityId = entityIdentifier.EntityId;
		}

		public EntityIdentifier(DomainEntityType type, string id)
		{
			EntityType = type;
			EntityId = id;
		}
		#region Implementation of IEntityIdentifier.

		public DomainEntityType EntityType
		{
			get
			{
				return m_EntityType;
			}
			set
			{
				// None is the default value and means "not set" for RemoteContextSpecified, so it
				// cannot be assigned explicitly.
				if(value == DomainEntityType.None)
				{
					string msg = "Cannot set EntityType to EntityType.None";
					LogFramework.Log. Exception(this, "EntityType.Set", LogFramework.EventType.MethodError, msg);
					throw new ArgumentOutOfRangeException("value", value, msg);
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
				if(value == null)
				{
					string msg = "Cannot set EntityId to null";
					LogFramework.Log. Exception(this, "EntityId.Set", LogFramework.EventType.MethodError, msg);
					throw new ArgumentNullException("value");
				}
				if(value.Length == 0)
				{
					string msg = "Cannot set EntityId to zero-length string";
					LogFramework.Log. Exception(this, "EntityId.Set", LogFramework.EventType.MethodError, msg);
					throw new ArgumentException("value.Length is zero", "value");
				}
				m_EntityId = value;
			}
		}
		#endregion
        #region Interface implementation inherited from System.Object

        /// <summary>
        /// Get an integer value corresponding to the identity of an EntityIdentifier instance.
        /// </summary>
        /// <returns>An integer combining the hash codes of the entity type and entity identifier.</returns>
        /// <remarks>
        /// This implementation override uses simple exclusive-or of the EntityType and EntityId hash codes,
        /// so different-but-related EntityIdentifier instances may collide.
        /// </remarks>
        public override int GetHashCode()
        {
            int type = m_EntityType.GetHashCode();
            // Instances made by the parameterless constructor have a null id; the hash then uses
            // the type alone instead of throwing.
            if(m_EntityId == null)
            {
                LogFramework.Log.Exception(this,"",LogFramework.EventType.MethodError,"EntityIdentifier.GetHashCode called when EntityIdentifier.EntityId is null");
                return type;
            }
            // XOR is symmetric and cheap, so different type/id pairs whose hashes cancel can
            // collide.
            return type ^ m_EntityId.GetHashCode();
        }

        /// <summary>
        /// Attempts to determine whether this instance is equal to another object.
        /// </summary>
        /// <param name="obj">Any object type (ideally of the same type as this instance).</param>
        /// <returns>True if the entity type and identifier for both instances are identical, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            if(obj == null) 
            {
                return false; 
            }
            if(object.ReferenceEquals(this, obj)) 
            {
                return true; 
            }
            // Exact type match is required, so a MetadataItem never equals a plain
            // EntityIdentifier with the same type and id.
            if(this.GetType() != obj.GetType()) 
            { 
                return false; 
            }
            EntityIdentifier ek = obj as EntityIdentifier;
            return (ek.EntityId == this.EntityId) && (ek.EntityType == this.EntityType);
        }

		public override string ToString()
		{
			return string.Format("EntityType = '{0}', EntityId = '{1}'", EntityType, EntityId);
		}
        #endregion
		#region Assertion Methods

		[Conditional("DEBUG")]
		public static void AssertValid(DomainEntityType entityType, string entityId, string paramName)
		{
			if(entityType == DomainEntityType.None)
			{
				// With no paramName the message is just the argument name.
				string msg = paramName != null ? string.Format("{0}.EntityType is None", paramName) : "entityType";
				LogFramework.Log.Exception(null, "", LogFramework.EventType.MethodError, msg, paramName);
			}
			if(entityId == null)
			{
				string msg = paramName != null ? string.Format("{0}.EntityId is null", paramName) : "entityId";
				LogFramework.Log.Exception(null, "", LogFramework.EventType.ArgumentNull, msg, paramName);
				// Returns early so the length check below is never run on null.
				return;
			}
			if(entityId.Length == 0)
			{
				string msg = paramName != null ? string.Format("{0}.EntityId.Length is zero", paramName) : "entityId";
				LogFramework.Log.Exception(null, "", LogFramework.EventType.MethodError, msg, paramName);
			}
		}

		[Conditional("DEBUG")]
		public static void AssertValid(IEntityIdentifier entityIdentifier, string paramName)
		{
			if(entityIdentifier == null)
			{
				string msg = string.Format("{0} is null", paramName != null ? paramName : "entityIdentifier");
				LogFramework.Log.Exception(null, "", LogFramework.EventType.ArgumentNull, msg, paramName);
			}
		}
		#endregion Assertion Methods
	}
}
