/*
 * Holds the synchronization and general settings under the "Synchronization" and "General" keys of
 * the message store. Each getter creates its concrete default on first read and stores it, so
 * changes made to the returned object are kept. The XmlInclude attributes list the concrete
 * setting types to XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Common.Messages
{
	/// <summary>
	/// <para>Holds the synchronization and general configuration.</para>
	/// </summary>
	[Serializable()]	
	[XmlRootAttribute(Namespace="http://www.garrirel.com/Integration/")]
	[XmlInclude(typeof(SynchronizationConfiguration))]
    [XmlInclude(typeof(SynchronizationEventList))]
    [XmlInclude(typeof(GeneralConfiguration))]
	public class SystemConfigurationMessage : SystemConfigurationMessageBase
	{
		/// <summary>
		/// <para>Synchronization configuration.</para>
		/// </summary>
		[XmlIgnore()]
        public override SynchronizationConfigurationBase Synchronization
		{
			get 
			{
                object synchronization = Get("Synchronization");
                if (synchronization == null)
                {
                    synchronization = new SynchronizationConfiguration();
                    Set("Synchronization", synchronization);
                }

                // Throws InvalidCastException if the stored value is a
                // SynchronizationConfigurationBase that is not a SynchronizationConfiguration.
                return (SynchronizationConfiguration)synchronization;
			}
            set { Set("Synchronization", value); }
		}

        [XmlIgnore()]
        public override GeneralConfigurationBase General
        {
            get
            {
                object settings = Get("General");
                if (settings == null)
                {
                    settings = new GeneralConfiguration();
                    Set("General", settings);
                }

                // As above, a stored GeneralConfigurationBase of any other subtype makes this cast
                // throw.
                return (GeneralConfiguration)settings;
            }
            set { Set("General", value); }
        }
	}
}
