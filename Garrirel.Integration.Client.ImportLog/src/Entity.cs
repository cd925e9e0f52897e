/*
 * Holds a small snapshot of a domain entity: its type, ID and modification date. EntityMatch
 * stores one for each side of a match. The public settable properties and parameterless
 * constructor let XML serialization rebuild it.
 */
using System;
using System.Xml.Serialization;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Client.ImportLog
{
	public class Entity : IEntity
	{
		protected DomainEntityType _entityType;
		protected string _entityID;
		protected DateTime _dateModified;

		public DomainEntityType EntityType
		{
			get{ return _entityType; }
			set{ _entityType = value; }
		}

		public string EntityID
		{
			get{ return _entityID; }
			set{ _entityID = value; }
		}

		public DateTime DateModified
		{
			get{ return _dateModified; }
			set{ _dateModified = value; }
		}

		public Entity()	{}

		/// <summary>
		/// Copies the three values once, so later changes to domainEntity do not show here;
		/// domainEntity must not be null.
		/// </summary>
		public Entity(IDomainEntity domainEntity)
		{
			_entityID = domainEntity.EntityID;
			_entityType = domainEntity.DomainEntityType;
			_dateModified = domainEntity.DateModified;
		}

		/// <summary>
		/// With this overload DateModified stays at its default, DateTime.MinValue.
		/// </summary>
		public Entity(string entityID, DomainEntityType entityType)
		{
			_entityID = entityID;
			_entityType = entityType;
		}

		public Entity(string entityID, DomainEntityType entityType, DateTime dateModified)
		{
			_entityID = entityID;
			_entityType = entityType;
			_dateModified = dateModified;
		}
	}
}
