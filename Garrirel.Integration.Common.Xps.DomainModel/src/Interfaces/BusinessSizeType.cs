namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate
{
	/// <summary>
	/// The size of a business (stored as its name).
	/// </summary>
	public enum BusinessSizeType
	{
		Unknown,
		Small,
		Medium,
		Large
	}
}
