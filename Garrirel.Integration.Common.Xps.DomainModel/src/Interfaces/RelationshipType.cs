namespace Garrirel.Integration.Common.Xps.DomainModel.People
{
	/// <summary>
	/// How two people are related (stored as its name); Null when none is stored.
	/// </summary>
	public enum RelationshipType
	{
		Null,
		spouse,
		parent,
		child,
		sibling
	}
}
