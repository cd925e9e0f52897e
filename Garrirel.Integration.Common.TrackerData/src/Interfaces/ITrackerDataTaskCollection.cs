/*
 * Declares a list of tracker tasks with lookups by ID or by code, each with an overload that can
 * also search sub-task lists, and typed versions of the IList members.
 */
using System.Collections;
using System.Xml.Serialization;

namespace Garrirel.Integration.Common.TrackerData.Interfaces
{
	public interface ITrackerDataTaskCollection : IList 
	{
		ITrackerDataTask GetTaskByID(string id);
		/// <summary>
		/// The recurse flag lets a search go past this list into each task's own sub-task list.
		/// </summary>
		ITrackerDataTask GetTaskByID(string id, bool recurse);

		ITrackerDataTask GetTaskByCode(string code);
		ITrackerDataTask GetTaskByCode(string code, bool recurse);

		int Add(ITrackerDataTask item);
		void Remove(ITrackerDataTask item);
		void Insert(int index, ITrackerDataTask item);
		bool Contains(ITrackerDataTask item);
		int IndexOf(ITrackerDataTask item);

		[XmlIgnore]
		new ITrackerDataTask this[int index] { get; }
	}
}
