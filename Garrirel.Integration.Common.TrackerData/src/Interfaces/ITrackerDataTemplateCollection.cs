/*
 * Declares a list of tracker templates with a lookup by template ID, a filter by tracker type, and
 * typed versions of the IList members.
 */
using System.Collections;
using System.Xml.Serialization;

namespace Garrirel.Integration.Common.TrackerData.Interfaces
{
	/// <summary>
	/// Specifies a collection of ITrackerDataTemplate objects.
	/// </summary>
	public interface ITrackerDataTemplateCollection : IList 
	{
		ITrackerDataTemplate GetTemplateByID(string templateID);
		/// <summary>
		/// Returns a collection rather than one item, because several templates can share the same
		/// tracker type.
		/// </summary>
		ITrackerDataTemplateCollection GetTemplatesByType(TrackerType type);
		int Add(ITrackerDataTemplate item);
		void Remove(ITrackerDataTemplate item);
		void Insert(int index, ITrackerDataTemplate item);
		bool Contains(ITrackerDataTemplate item);
		int IndexOf(ITrackerDataTemplate item);

		[XmlIgnore]
		new ITrackerDataTemplate this[int index] { get; }
	}
}
