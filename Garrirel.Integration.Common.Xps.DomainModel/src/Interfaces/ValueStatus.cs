namespace Garrirel.Integration.Common.Xps.DomainModel
{
	/// <summary>
	/// Whether a property of an entity holds a stored value (Set) or falls back to its default (Empty). The entity classes name the two states in several ways; each name is the one state.
	/// </summary>
	public enum ValueStatus
	{
		Empty,
		Set,
		Assigned = Set,
		HasValue = Set,
		Actual = Set,
		populated = Set,
		Known = Set,
		Undefined = Empty,
		IsNull = Empty,
		Default = Empty,
		nullValue = Empty,
		Null = Empty
	}
}
