using System;
using System.Xml.Serialization;
using Garrirel.Integration.Common.TrackerData.Interfaces;

namespace Garrirel.Integration.Common.TrackerData
{
	/// <summary>
	/// Defines a task (item) in the tracker start, completed dates may be through the use of the state pseudo field.
	/// </summary>
	[Serializable]
	public class TrackerDataTask : ITrackerDataTask
	{
		#region Private Variables

		/// <summary>
		/// Unique ID (GUID recommended).
		/// </summary>
		protected string _taskID;

		/// <summary>
		/// Unique code - perhaps used for software linkage purposes.
		/// </summary>
		protected string _code;

		/// <summary>
		/// Name of the task.
		/// </summary>
		protected string _name;

		/// <summary>
		/// Template to be used with this tracker item.
		/// Acts as an important 'pseudo' field to enable colour schemes and limit where 
		/// it is used - assuming the software actually does this.
		/// Can refer to most actions such as:
		/// - Start Date
		/// - Completed Date
		/// - Due Date
		/// - Warning Date
		/// - Reminder Date
		/// Defaults probably exist that are:
		/// - Grey for not started
		/// - Yellow for in progress
		/// - Green for completed
		/// - Amber near due 
		/// - Orange near urgent items
		/// - Red when overdue, suspended indefinately, being advised, etc.
		/// </summary>
		protected string _templateID;

		/// <summary>
		/// Tax Year which this task relates too.  
		/// Can be used to filter.
		/// </summary>
		protected int _taxYear;

		/// <summary>
		/// Other extra notes which may be appropriate.
		/// </summary>
		protected string _note;

		/// <summary>
		/// Start date of the task.  Sometimes the task may not go directly into an 'In Progress' state.
		/// </summary>
		protected DateTime _startDate;

		/// <summary>
		/// Completed date of the task.
		/// </summary>
		protected DateTime _completedDate;

		/// <summary>
		/// Obsoleted date of the task - therefore no longer required.
		/// </summary>
		protected DateTime _obsoletedDate;

		/// <summary>
		/// Due date of the task.
		/// </summary>
		protected DateTime _dueDate;

		/// <summary>
		/// Warning date of the task.
		/// </summary>
		protected DateTime _warningDate;

		/// <summary>
		/// Reminder date of the task.
		/// </summary>
		protected DateTime _reminderDate;

		/// <summary>
		/// Sub-Task Collection of this task.
		/// </summary>
		protected ITrackerDataTaskCollection _tasks;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the unique ID (GUID recommended).
		/// </summary>
		public virtual string TaskID
		{
			get { return _taskID; }
			set { _taskID = value; }
		}

		/// <summary>
		/// Gets or sets the taks code - useful for searching/filtering and software mapping.
		/// </summary>
		public virtual string Code
		{
			get { return _code; }
			set { _code = value; }
		}

		/// <summary>
		/// Gets or sets the TemplateID - useful for searching/filtering and colour schemes.
		/// </summary>
		public virtual string TemplateID
		{
			get { return _templateID; }
			set { _templateID = value; }
		}

		/// <summary>
		/// Gets or sets the Name of the task.
		/// </summary>
		public virtual string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the extra note data of this task.
		/// </summary>
		public virtual string Note
		{
			get { return _note; }
			set { _note = value; }
		}

		/// <summary>
		/// Gets or sets the TaxYear of this task.
		/// </summary>
		public virtual int TaxYear
		{
			get { return _taxYear; }
			set { _taxYear = value; }
		}

		/// <summary>
		/// Gets or sets the start date of the task.
		/// </summary>
		public virtual DateTime StartDate
		{
			get { return _startDate; }
			set { _startDate = value; }
		}

		/// <summary>
		/// Gets or sets the completed date of the task.
		/// </summary>
		public virtual DateTime CompletedDate
		{
			get { return _completedDate; }
			set { _completedDate = value; }
		}

		/// <summary>
		/// Gets or sets the obsoleted date of the task.
		/// </summary>
		public virtual DateTime ObsoletedDate
		{
			get { return _obsoletedDate; }
			set { _obsoletedDate = value; }
		}

		/// <summary>
		/// Gets or sets the due date of the task.
		/// </summary>
		public virtual DateTime DueDate
		{
			get { return _dueDate; }
			set { _dueDate = value; }
		}

		/// <summary>
		/// Gets or sets the warning date of the task.
		/// </summary>
		public virtual DateTime WarningDate
		{
			get { return _warningDate; }
			set { _warningDate = value; }
		}

		/// <summary>
		/// Gets or sets the quick reminder date of the task.
		/// </summary>
		public virtual DateTime ReminderDate
		{
			get { return _reminderDate; }
			set { _reminderDate = value; }
		}

		/// <summary>
		/// Gets or sets the Sub-Tasks of this template.
		/// </summary>
		[XmlIgnore]
		ITrackerDataTaskCollection ITrackerDataTask.Tasks
		{
			get	{ return _tasks; }
			set	{ _tasks = value; }
		}

		/// <summary>
		/// Gets or sets the Sub-Tasks of this template.
		/// </summary>
		public virtual TrackerDataTaskCollection Tasks
		{
			// The cast throws if the interface setter was given another implementation.
			// GetTaskByID and GetTaskByCode with recurse also rely on this never being null.
			get { return (TrackerDataTaskCollection)_tasks; }
			set	{ _tasks = value; }
		}

		#endregion

		#region Class Constructor Methods

		/// <summary>
		/// Creates the sub-task collection so that the recursive searches always find a collection
		/// here. Dates default to DateTime.MinValue, which callers treat as not set.
		/// </summary>
		public TrackerDataTask() 
		{
			_tasks = new TrackerDataTaskCollection();
		}

		/// <summary>
		/// Sets only the ID. Code stays null, so Add allows several such tasks to sit side by side.
		/// </summary>
		public TrackerDataTask(string taskID) : this()
		{
			_taskID = taskID;
		}

		#endregion

		#region Class Methods

		public override string ToString()
		{
			return String.Format("Tracker Item '{0}'", _name);
		}

		#endregion
	}

}
