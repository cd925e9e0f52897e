/*
 * Fronts tracker operations: task and template queries, and task creation, editing and insertion,
 * each take a TrackerMessageBase and return IEntityTrackerData; overloads with an IWin32Window
 * accept an owner window.
 */
using System.Windows.Forms;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.ServiceManagers
{
    public interface ITrackerServiceManager
    {
		IEntityTrackerData GetTasks(TrackerMessageBase message);
		IEntityTrackerData GetTemplates(TrackerMessageBase message);
		IEntityTrackerData CreateTask(TrackerMessageBase message);
		IEntityTrackerData CreateTask(TrackerMessageBase message, IWin32Window owner);
		IEntityTrackerData EditTask(TrackerMessageBase message);
		IEntityTrackerData EditTask(TrackerMessageBase message, IWin32Window owner);
		IEntityTrackerData InsertTask(TrackerMessageBase message);
		IEntityTrackerData InsertTask(TrackerMessageBase message, IWin32Window owner);
		/// <summary>
		/// ProcessMessage takes the message by ref, so an implementation may replace the caller's
		/// reference, and reports the outcome as a DialogResult.
		/// </summary>
		DialogResult ProcessMessage(ref IEntityTrackerData message);
		DialogResult ProcessMessage(ref IEntityTrackerData message, IWin32Window owner);
	}
}
