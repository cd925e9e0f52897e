/*
 * Holds a mutable link between a domain entity, given by its type and id, and a local id, exposed
 * through both IEntityIDMapItem and IEntityIdentifier. Unlike EntityIdentifier, none of its
 * setters or constructors validate anything.
 */
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public class EntityIDMapItem: IEntityIDMapItem, IEntityIdentifier
	{

		#region Fields

		protected string _localID;
		protected string _entityId;
		protected DomainEntityType _entityType;

		#endregion Fields
		#region Properties

		public string EntityId
		{
			get { return _entityId; }
			set { _entityId = value; }
		}
		public DomainEntityType EntityType
		{
			get { return _entityType; }
			set { _entityType = value; }
		}
		public string LocalID
		{
			get { return _localID; }
			set { _localID = value; }
		}

		#endregion Properties
		#region Constructors

		public EntityIDMapItem()
		{ }

		/// <summary>
		/// Stores the three values exactly as given, so a null or empty id and
		/// DomainEntityType.None are all accepted here.
		/// </summary>
		public EntityIDMapItem(string entityID, DomainEntityType entityType, string localID) : this()
		{
			_entityId = entityID;
			_entityType = entityType;			
			_localID = localID;
		}

		#endregion Constructors
	}
}
