namespace Garrirel.Integration.Common.Messages
{
	/// <summary>
	/// Holds no members; instances carry no state.
	/// </summary>
	public class Formatters
	{
		public Formatters()
		{
		}
	}
}
