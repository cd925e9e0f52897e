using System;
using Garrirel.Integration.Common.Metadata;

namespace Garrirel.Integration.Framework.Base.Messages
{
	/// <summary>
	/// A message class to bundle micro/macro synchronization actions for entities.
	/// </summary>
	[Serializable()]
	[System.Xml.Serialization.XmlRoot(Namespace="http://www.vendor.example/Integration/")]
	public abstract class EntitySynchronizationMessageBase : MessageBase
	{

		#region Properties
		/// <summary>
		/// The subject <see cref="CommonEntityBrokerMessageBase"/> object to hold the implementation
		/// specific entity instance within.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public abstract CommonEntityBrokerMessageBase SubjectEntity
		{
			// Every member here is abstract and excluded from XML, so a derived message writes
			// only the members it declares itself.
			get;
			set;
		}

		/// <summary>
		/// Holds operations for microsynchronization specified by a provider for the <see cref="SubjectEntity"/>.<para/>
		/// <para/>Sending <see cref="EntitySynchronizationMessageBase"/> instances to the provider with the <see cref="MessageDirection.Response"/>
		/// direction will then update the provider from the host with the necessary operations.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public abstract IMetadataBundle MetadataBundle
		{
			get;
			set;
		}

		/// <summary>
		/// Typed only by its interface. Like the other members, it is supplied by derived messages.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public abstract IChangeList ChangeList
		{
			get;
			set;
		}

		/// <summary>
		/// Contains any other entities which have have influenclied the <see cref="MetadataBundle"/>.
		/// </summary>
		/// <seealso cref="AdditionalEntities"/>
		[System.Xml.Serialization.XmlIgnore]
		public abstract Garrirel.Integration.Common.Metadata.MatchedEntities MatchedEntities
		{
			set;
			get;
		}

		/// <summary>
		/// Gets or sets information about additional entities that have been synchronized with other entities.
		/// </summary>
		/// <remarks>
		/// <para>This may included entities that have sub-links to synchronize as well, for example Person's in
		/// a SoleTrade etc..</para>
		/// </remarks>
		[System.Xml.Serialization.XmlIgnore]
		public abstract CommonEntityBrokerMessageBase[] AdditionalEntities
		{
			get;
			set;
		}

		#endregion
	}

}
