using System;

namespace Garrirel.Integration.Common.TrackerData.Interfaces
{
	/// <summary>
	/// Exposes the properties of a template item used in the tracker start, completed dates may be through the use of the state pseudo field.
	/// </summary>
	public interface ITrackerDataTemplate
	{
		/// <summary>
		/// Gets or sets the unique template id - should be a GUID.
		/// </summary>
		string TemplateID { get; set; }
		
		/// <summary>
		/// Gets or sets the template name.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets the template category.
		/// </summary>
		string Category { get; set; }
		
		/// <summary>
		/// Gets or sets the template note.
		/// </summary>
		string Note { get; set; }

		/// <summary>
		/// Gets or sets the template type.
		/// </summary>
		TrackerType Type { get; set; }
	}
}
