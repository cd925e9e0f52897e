using System;
using System.Xml.Serialization;

namespace Garrirel.Integration.Common.TrackerData.Interfaces
{
	/// <summary>
	/// Exposes properties and methods for individual tasks.
	/// </summary>
	public interface ITrackerDataTask
	{
		/// <summary>
		/// Gets or sets the task id uniquely identifies this task.
		/// </summary>
		string TaskID { get; set; }

		/// <summary>
		/// Gets or sets the task year specifues the task year for this task.
		/// </summary>
		int TaxYear { get; set; }

		/// <summary>
		/// Gets or sets the TemplateID - useful for searching/filtering and colour schemes.
		/// </summary>
		string TemplateID { get; set; }

		/// <summary>
		/// Gets or sets the task code.
		/// </summary>
		string Code { get; set; }

		/// <summary>
		/// Gets or sets the task name.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets the extra note data of this task.
		/// </summary>
		string Note { get; set; }

		/// <summary>
		/// Gets or sets the start date of the task.
		/// </summary>
		DateTime StartDate { get; set; }

		/// <summary>
		/// Gets or sets the completed date of the task.
		/// </summary>
		DateTime CompletedDate { get; set; }

		/// <summary>
		/// Gets or sets the obsoleted date of the task.
		/// </summary>
		DateTime ObsoletedDate { get; set; }

		/// <summary>
		/// Gets or sets the due date of the task.
		/// </summary>
		DateTime DueDate { get; set; }

		/// <summary>
		/// Gets or sets the warning date of the task.
		/// </summary>
		DateTime WarningDate { get; set; }

		/// <summary>
		/// Gets or sets the quick reminder date of the task.
		/// </summary>
		DateTime ReminderDate { get; set; }

		/// <summary>
		/// Gets or sets the ITrackerDataTaskCollection collection.
		/// </summary>
		[XmlIgnore]
		ITrackerDataTaskCollection Tasks { get; set; }
	}
}
