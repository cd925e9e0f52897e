namespace Garrirel.Integration.Common.Xps.DomainModel.Activity
{
	/// <summary>
	/// The kind of an advisor of an activity (stored as its name).
	/// </summary>
	public enum AdvisorType
	{
		Unknown,
		Accountant,
		Solicitor,
		Banker
	}
}
