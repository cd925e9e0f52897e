/*
 * Declares the data a common entity broker message carries: entity type or types, id, XPS data
 * set, related entities, entity list and a client flag, all left for subclasses to implement.
 */
#region USING DIRECTIVES

using System.Data;
using System.Xml.Serialization;

#endregion

namespace Garrirel.Integration.Framework.Base.Messages
{
	/// <summary>
	/// This is the base common entity broker message class.
	/// </summary>
	[XmlType(Namespace="http://www.garrirel.example/Integration/")]
	public abstract class CommonEntityBrokerMessageBase : MessageBase
	{
		#region PROPERTIES

		/// <summary>
		/// XmlIgnore keeps each of these members out of the XML serializer's output.
		/// </summary>
		[XmlIgnore]
		public abstract EntityType EntityType { get; set; }


		[XmlIgnore]
		public abstract EntityType[] EntityTypes { get; set; }

		[XmlIgnore]
		public abstract string EntityId { get; set; }

		[XmlIgnore]
		public abstract DataSet XpsDataSet { get; set; }

		[XmlIgnore]
		public abstract RelatedEntities RelatedEntities { get; set; }

		[XmlIgnore]
		public abstract DataSet EntityList { get; set; }

		[XmlIgnore]
		public abstract bool Client { get; set; }

		#endregion

		#region CONSTRUCTORS

		protected CommonEntityBrokerMessageBase() : base()
		{
		}

		#endregion
	}
}
