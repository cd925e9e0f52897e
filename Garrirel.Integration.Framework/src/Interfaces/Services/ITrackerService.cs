using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.Services
{
	/// <remarks>
	/// This interface has been abstracted to clear it of any references to smart client or webservices, 
	/// so that classes that implement this interface are free to choose whether they want to add your 
	/// attributes.
	/// </remarks>
	public interface ITrackerService
    {
		// Retrieve available tasks for Client.
		TrackerMessageBase GetTasks(TrackerMessageBase message);
		// Retrieve available task templates for Client.
		TrackerMessageBase GetTemplates(TrackerMessageBase message);
		// Creates new task in task tracker.
		TrackerMessageBase CreateTask(TrackerMessageBase message);
		/// <summary>
		/// EditTask changes an existing task. InsertTask adds a task at a chosen position.
		/// </summary>
		TrackerMessageBase EditTask(TrackerMessageBase message);
		TrackerMessageBase InsertTask(TrackerMessageBase message);
	}
}
