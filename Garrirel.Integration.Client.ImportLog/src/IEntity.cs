/*
 * Describes one side of an entity match by type, ID and modification date, as Entity implements
 * it.
 */
using System;
using System.Xml.Serialization;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Client.ImportLog
{
	public interface IEntity
	{
		DomainEntityType EntityType
		{
			get;set;
		}

		string EntityID
		{
			get;set;
		}

		DateTime DateModified
		{
			get;set;
		}
	}
}
