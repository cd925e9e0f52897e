/*
 * Pairs an importing entity with the local entity it was matched to. Each side lives in one field
 * and is reached through two properties. The IEntity ones come from the interface and are hidden
 * from XML, while the public Entity-typed ones are what the serializer writes and reads.
 */
using System.Xml.Serialization;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Client.ImportLog
{
	public class EntityMatch : IEntityMatch
	{
		protected IEntity _importingEntity;
		protected IEntity _localEntity;

		[XmlIgnore]
		IEntity IEntityMatch.ImportingEntity
		{
			get{ return _importingEntity; }
			set{ _importingEntity = value; }
		}

		public Entity ImportingEntity	
		{
			// Null when the stored IEntity is not an Entity.
			get{ return _importingEntity as Entity; }
			set{ _importingEntity = value; }
		}

		[XmlIgnore]
		IEntity IEntityMatch.LocalEntity
		{
			get{ return _localEntity; }
			set{ _localEntity = value; }
		}

		public Entity LocalEntity	
		{
			get{ return _localEntity as Entity; }
			set{ _localEntity = value; }
		}

		public EntityMatch() {}

		public EntityMatch(IDomainEntity importingEntity, IDomainEntity localEntity)
		{
			_importingEntity = new Entity(importingEntity);
			_localEntity = new Entity(localEntity);
		}

		public EntityMatch(IEntity importingEntity, IEntity localEntity)
		{
			_importingEntity = importingEntity;
			_localEntity = localEntity;
		}
	}
}
