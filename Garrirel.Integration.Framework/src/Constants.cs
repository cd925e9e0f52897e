namespace Garrirel.Integration.Framework
{
	/// <summary>
	/// Defines constants for the the Integration.Framework assembly.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// These are compile-time constants, so referencing assemblies keep their own copy until
		/// rebuilt.
		/// </summary>
		public const string SOAPSecurityException = "Could not be authenticated.";
		public const string SOAPSecurityException_Enhanced = "The security token could not be authenticated or authorized";
		public const string SOAPSecurityException_Encrypted = "System.Security.SecurityException: Invalid username or password.";
	}
}
