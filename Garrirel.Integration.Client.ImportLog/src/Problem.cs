/*
 * Kinds of import problem; ImportException spaces a name like TooManyLines into a default
 * description.
 */
namespace Garrirel.Integration.Client.ImportLog
{
	public enum Problem
	{
		TooLong,
		TooManyLines,
		InvalidFormat,
		ValueMissing,
		InvalidValue,
		NoMapping,
		NotUnique,
		NoUniqueValueAvailable,
		Immutable,
		Conflict,
		MultipleChoice,
		SynchronisationFailed,
		Other
	}
}
