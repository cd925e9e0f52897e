using System.Xml.Serialization;

namespace Garrirel.Integration.Framework.Base.Messages
{
	/// <summary>
	/// Summary description for SystemConfigurationMessageBase.
	/// </summary>
	public abstract class SystemConfigurationMessageBase : MessageBase
	{
		/// <summary>
		/// Synchronization configuration in this message.
		/// </summary>
		[XmlIgnore]
		public abstract SynchronizationConfigurationBase Synchronization
		{
			// XmlIgnore keeps these properties out of the XML serialization of the message itself.
			get; set;
		}
		/// <summary>
		/// General configuration in this message.
		/// </summary>
		[XmlIgnore]
		public abstract GeneralConfigurationBase General
		{
			get; set;
		}
	}
}
