namespace Garrirel.Integration.Common.TrackerData
{
	/// <summary>
	/// Specifies the type of tracker.  
	/// </summary>
	public enum TrackerType
	{
		/// <summary>
		/// A Task tracker.
		/// </summary>
		Task = 1,

		/// <summary>
		/// A List tracker.
		/// </summary>
		List = 2,

		/// <summary>
		/// A Tracker tracker.
		/// </summary>
		Tracker = 3,
	}
}
