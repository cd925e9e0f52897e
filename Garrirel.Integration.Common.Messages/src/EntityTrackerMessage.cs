namespace Garrirel.Integration.Common.Messages {
    using System;
    using Garrirel.Integration.Framework;
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Functions;
    using Garrirel.Integration.Framework.Interfaces;
    using System.Xml.Serialization;
    using Garrirel.Integration.Common.TrackerData;

	/// <summary>
	/// Message to retrieve and parse Entity Tracker information for Checklist form
	/// population.
	/// </summary>
	public class EntityTrackerMessage : TrackerMessage, IEntityTrackerData {
		#region Constructors
		/// <summary>Default constructor</summary>
		public EntityTrackerMessage() : base() {
		}

		/// <summary>
		/// Constructor to transfer data from parent message
		/// </summary>
		public EntityTrackerMessage(TrackerMessageBase message) : base() {
			// Takes over the property values and version of the given message, so this instance
			// reads the same tracker data.
			Properties = message.Properties;
			Version = message.Version;
        }
		#endregion Constructors
	}
}
