namespace NorbeLor
{
	/// <summary>
	/// Named values the screens compare settings with.
	/// </summary>
	public class RelateConstants
	{
		/// <summary>
		/// The values of RelateVariables.RegistrationType.
		/// </summary>
		public class RegistrationType
		{
			public const string Architects = "Architects";
		}
	}
}
