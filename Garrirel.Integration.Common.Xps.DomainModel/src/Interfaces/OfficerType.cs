namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
	/// <summary>
	/// The office an officer holds in a company (stored as its name).
	/// </summary>
	public enum OfficerType
	{
		Unknown,
		Director,
		Secretary,
		OtherOfficer
	}
}
