/*
 * Declares the data an entity update message carries, from entity type, id and XPS data set to an
 * import exception log and an entity id map, and ties that data to IEntityUpdateData.
 */
#region USING DIRECTIVES

using System.Data;
using System.Xml.Serialization;

using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Client.ImportLog;

#endregion

namespace Garrirel.Integration.Framework.Base.Messages
{
	public abstract class EntityUpdateMessageBase :
		MessageBase, IEntityUpdateData
	{
		#region PROPERTIES

		[XmlIgnore]
		public abstract EntityType EntityType { get; set; }

		[XmlIgnore]
		public abstract string EntityId { get; set; }

		[XmlIgnore]
		public abstract DataSet XpsDataSet { get; set; }

		[XmlIgnore]
		public abstract ImportExceptionLog Log { get; set; }

		[XmlIgnore]
		public abstract EntityIDMap EntityIDMap { get; set; }

		/// <summary>
		/// The practice domain and the selected entity are read-only here, and XmlIgnore keeps all
		/// of these members out of XML serialization.
		/// </summary>
		[XmlIgnore]
		public abstract IPracticeDomain PracticeDomain { get; }

		[XmlIgnore]
		public abstract IDomainEntity SelectedEntity { get; }

		[XmlIgnore]
		public abstract bool Client { get; set; }

		#endregion

		#region CONSTRUCTORS

		protected EntityUpdateMessageBase() : base()
		{
		}

		#endregion
	}
}
