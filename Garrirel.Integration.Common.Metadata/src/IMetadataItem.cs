/*
 * One entity's entry in a metadata set: its identity and local id, its relationship to a remote
 * context entity, a sharing flag, timestamps, usage, value and relevance.
 */
using System;
using System.Xml.Serialization;
using Garrirel.Integration.Common.Metadata;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IMetadataItem : IEntityIdentifier
	{
		#region Properties

		string LocalId
		{
			get;
			set;
		}

		/// <summary>
		/// With EntityType and EntityId, this and RemoteContext form the key ChangeList.Add uses to
		/// replace an earlier entry.
		/// </summary>
		EntityRelationship RelationshipType
		{
			get;
			set;
		}

		IEntityIdentifier RemoteContext
		{
			get;
			set;
		}

		bool IsShared
		{
			get;
			set;
		}

		DateTime LastModified
		{
			get;
			set;
		}

		DateTime LastModifiedAsSubject
		{
			get;
			set;
		}

		DateTime LastKnown
		{
			get;
			set;
		}

		string Usage
		{
			get;
			set;
		}

		string Value
		{
			get;
			set;
		}

		/// <summary>
		/// ChangeList's state queries skip items whose Relevance is None.
		/// </summary>
		Relevance Relevance
		{
			get;
			set;
		}

		#endregion

		#region Methods

		IMetadataItem Copy();

		/// <summary>
		/// Compare to other IMetadataItem object.
		/// </summary>
		bool Equals(IMetadataItem item);

		#endregion
	}
}
