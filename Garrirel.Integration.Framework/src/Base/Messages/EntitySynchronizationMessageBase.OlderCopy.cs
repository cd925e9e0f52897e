#region USING DIRECTIVES

using System.Xml.Serialization;

using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DomainModel;

using Garrirel.Integration.Framework.Interfaces;

#endregion

namespace Garrirel.Integration.Framework.Base.Messages
{
	///<summary>
	///<para>
	///	This is the base class for messages that synchronize a single subject entity.
	///</para>
	///</summary>
	public abstract class EntitySynchronizationMessageBase :
		MessageBase, IEntitySynchronizationData
	{
		#region PROPERTIES

		/// <summary>
		/// Not serialized; subclasses expose the entity through their own members.
		/// </summary>
		[XmlIgnore]
		public abstract MessageBase SubjectEntity { get; set; }

		[XmlIgnore]
		public abstract XSDEntityType SubjectEntityType { get; }

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		///	The default constructor.
		///</summary>
		public EntitySynchronizationMessageBase() : base()
		{
		}

		#endregion
	}
}
