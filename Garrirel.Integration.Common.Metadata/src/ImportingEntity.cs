using System.Xml.Serialization;

using Garrirel.Integration.Common.Xps.DomainModel;
using LogFramework = Garrirel.Integration.Framework;

namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// Entity about which we are collecting metadata. Contains identifying properties and array of local entity descriptions.
	/// </summary>
	/// <remarks>
	/// The type would serialize automatically to the XML format we need for integration metadata. We just need to provide
	/// the right metadata about it all (i.e. the set of attributes).
	/// </remarks>
	public class ImportingEntity: IImportingEntity
	{
		string _entityId;
		DomainEntityType _entityType;
		bool _canManage;
		/// <summary>
		/// Starts as an empty array, not null, so the property returns an empty list until
		/// something is assigned.
		/// </summary>
		ILocalEntity[] _localEntities = new LocalEntity[0];

		public ImportingEntity()
		{
		}

		public ImportingEntity(string entityId, DomainEntityType entityType)
		{
			// With type None the constructor returns early, leaving the id null too, so the object
			// never carries a None entity with an id.
			if(entityType == DomainEntityType.None)
			{
				// this will be considered corrupt by our import mechanism, it is safest to not create it entirely
				// otherwise it will go into importing files forever and fill up the database.
				return;
			}
			_entityId = entityId;
			_entityType = entityType;
		}
		#region IImportingEntity

		public string EntityId
		{
			get
			{
				return _entityId;
			}
			set
			{
				_entityId = value;
			}
		}

		public DomainEntityType EntityType
		{
			get
			{
				return _entityType;
			}
			set
			{
				_entityType = value;
			}
		}

		public LocalEntity[] LocalEntities
		{
			get
			{
				// Throws InvalidCastException if the interface setter assigned an array that is
				// not a LocalEntity[].
				return (LocalEntity[])_localEntities;
			}
			set
			{
				_localEntities = value;
			}
		}

		[XmlIgnore()]
		ILocalEntity[] IImportingEntity.LocalEntities
		{
			get
			{
				return _localEntities;
			}
			set
			{
				_localEntities = value;
			}
		}

		public bool CanManage
		{
			get
			{
				return _canManage;
			}
			set
			{
				_canManage = value;
			}
		}
		#endregion
	}
}
