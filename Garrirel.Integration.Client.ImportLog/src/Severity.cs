/*
 * Levels sit 20 apart, from Information 20 up to Fatal 80, so comparisons rank them.
 */
namespace Garrirel.Integration.Client.ImportLog
{
	public enum Severity
	{
		None = 0,
		Information = (Warning - 20),
		Warning = (Error - 20),
		Error = (Fatal - 20),
		Fatal = 80
	}
}
