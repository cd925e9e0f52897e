using System;
using Garrirel.Integration.Common.TrackerData.Interfaces;

namespace Garrirel.Integration.Common.TrackerData
{
	/// <summary>
	/// Defines differnet templates for each tracker type.
	/// </summary>
	[Serializable]
	public class TrackerDataTemplate : ITrackerDataTemplate
	{
		#region Private Variables

		/// <summary>
		/// Unique ID (GUID recommended).
		/// </summary>
		protected string _templateID;

		/// <summary>
		/// Name of the task.
		/// </summary>
		protected string _name;

		/// <summary>
		/// Description of this template.
		/// </summary>
		protected string _note;

		/// <summary>
		/// Specific category this template applies too.
		/// </summary>
		protected string _category;

		/// <summary>
		/// Tracker type this template applies too.
		/// </summary>
		protected TrackerType _type = new TrackerType();

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the unique ID (GUID recommended).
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
		/// Gets or sets the category this template affects.
		/// </summary>
		public virtual string Category
		{
			get { return _category; }
			set { _category = value; }
		}

		/// <summary>
		/// Gets or sets the Description of this template.
		/// </summary>
		public virtual string Note
		{
			get { return _note; }
			set { _note = value; }
		}

		/// <summary>
		/// Gets or sets the tracker type this template applies too.
		/// </summary>
		public virtual TrackerType Type
		{
			get	{ return _type; }
			set	{ _type = value; }
		}

		#endregion

		#region Class Constructor Methods

		public TrackerDataTemplate() {}

		/// <summary>
		/// Sets only the ID. All other fields keep their defaults, and Type is 0, which matches no
		/// TrackerType member.
		/// </summary>
		public TrackerDataTemplate(string templateID) : this()
		{
			_templateID = templateID;
		}

		#endregion

		#region Class Methods

		/// <summary>
		/// A null name produces the text Tracker Template ''.
		/// </summary>
		public override string ToString()
		{
			return String.Format("Tracker Template '{0}'", _name);
		}

		#endregion
	}
}
