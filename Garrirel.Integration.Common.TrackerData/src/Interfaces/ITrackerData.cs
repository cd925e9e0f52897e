using System.Xml.Serialization;

namespace Garrirel.Integration.Common.TrackerData.Interfaces
{
	/// <summary>
	/// Exposes tracker data which facilitates tracking of tasks.
	/// </summary>
	public interface ITrackerData
	{
		/// <summary>
		/// Gets or sets the ITrackerDataTemplateCollection collection.
		/// </summary>
		[XmlIgnore]
		ITrackerDataTemplateCollection Templates { get; set; }

		/// <summary>
		/// Gets or sets the ITrackerDataTaskCollection collection.
		/// </summary>
		[XmlIgnore]
		ITrackerDataTaskCollection Tasks { get; set; }
	}
}
