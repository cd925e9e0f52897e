namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	/// <summary>
	/// A person's gender (stored as its name). notSpecified is the value when none is stored.
	/// </summary>
	public enum GenderType
	{
		NotSpecified,
		notSpecified = NotSpecified,
		NotKnown,
		Male,
		Female
	}
}
