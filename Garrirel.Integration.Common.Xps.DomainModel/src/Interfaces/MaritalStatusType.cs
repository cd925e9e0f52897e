namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	/// <summary>
	/// A person's marital status (stored as its name). notSpecified is the value when none is stored.
	/// </summary>
	public enum MaritalStatusType
	{
		notSpecified,
		Undisclosed,
		Single,
		Married,
		Widowed,
		Divorced
	}
}
