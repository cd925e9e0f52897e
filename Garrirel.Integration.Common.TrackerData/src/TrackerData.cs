using System;
using System.Xml.Serialization;
using Garrirel.Integration.Common.TrackerData.Interfaces;

namespace Garrirel.Integration.Common.TrackerData
{
	/// <summary>
	/// Defines the top level of tracker data.
	/// </summary>
	[Serializable]
	[XmlIncludeAttribute(typeof(TrackerDataTemplateCollection))]
	public class TrackerData : ITrackerData
	{
		#region Private Variables

		/// <summary>
		/// Holds all template data.
		/// </summary>
		protected ITrackerDataTemplateCollection _templates;

		/// <summary>
		/// Holds all tracker task data.
		/// </summary>
		protected ITrackerDataTaskCollection _tasks;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets an TrackerTemplateCollection holding all templates.
		/// </summary>
		[XmlIgnore]
		ITrackerDataTemplateCollection ITrackerData.Templates
		{
			get { return _templates; }
			set	{ _templates = value; }
		}

		/// <summary>
		/// Gets or sets an TrackerTaskCollection holding all tasks.
		/// </summary>
		[XmlIgnore]
		ITrackerDataTaskCollection ITrackerData.Tasks
		{
			get { return _tasks; }
			set	{ _tasks = value; }
		}

		/// <summary>
		/// Gets or sets an TrackerTemplateCollection holding all templates.
		/// </summary>
		public virtual TrackerDataTemplateCollection Templates
		{
			// The serializer uses this concrete property. If the value set through the interface
			// is some other implementation, this cast throws InvalidCastException.
			get { return (TrackerDataTemplateCollection)_templates; }
			set { _templates = value; }
		}

		/// <summary>
		/// Gets or sets an TrackerTaskCollection holding all tasks.
		/// </summary>
		public virtual TrackerDataTaskCollection Tasks
		{
			get { return (TrackerDataTaskCollection)_tasks; }
			set { _tasks = value; }
		}

		#endregion

		#region Class Constructor Methods

		/// <summary>
		/// Both collections start empty and not null, so callers can add items without creating the
		/// collections first.
		/// </summary>
		public TrackerData()
		{
			_templates = new TrackerDataTemplateCollection();
			_tasks = new TrackerDataTaskCollection();
		}
		
		#endregion
	}
}
