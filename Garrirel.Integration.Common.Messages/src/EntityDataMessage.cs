/*
 * Entity broker message that also presents its dataset as a practice domain and names the selected
 * entity, both computed on each read and left out of XML.
 */
using System.Xml.Serialization;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Common.Xps;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DataSets;

namespace Garrirel.Integration.Common.Messages
{
	public class EntityDataMessage : CommonEntityBrokerMessage, Garrirel.Integration.Framework.Interfaces.IEntityData
	{
		public EntityDataMessage()
		{

		}

		public EntityDataMessage(CommonEntityBrokerMessage message)
			: base(message)
		{
		}


		[XmlIgnore]
		public IPracticeDomain PracticeDomain
		{
			// The cast through object throws InvalidCastException at run time unless the dataset
			// is a PracticeDataSet.
			get
			{
				// cast dataset to xpsdataset on call

				return new PracticeDomain((Garrirel.Integration.Common.Xps.DataSets.PracticeDataSet)(object)this.XpsDataSet);
			}
		}

		[XmlIgnore]
		public IDomainEntity SelectedEntity
		{
			get
			{
				return Utilities.GetSelectedEntity(this);
			}
		}

		/// <summary>
		/// Throws InvalidCastException unless the given message is a CommonEntityBrokerMessage.
		/// </summary>
		public EntityDataMessage(Framework.Base.Messages.CommonEntityBrokerMessageBase message)
			: base((CommonEntityBrokerMessage)message)
		{
		}
	}
}
