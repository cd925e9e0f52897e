namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate
{
	/// <summary>
	/// The trading status of a business (stored as its name).
	/// </summary>
	public enum BusinessStatusType
	{
		Unknown,
		Active,
		Dormant,
		Dissolved
	}
}
