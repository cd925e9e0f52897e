namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	/// <summary>
	/// How a parent undertaking holds an activity (stored as its name).
	/// </summary>
	public enum ActivityParentUndertakingType
	{
		Unknown,
		Parent,
		UltimateParent
	}
}
