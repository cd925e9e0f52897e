namespace Garrirel.Integration.Framework
{
	/// <summary>
	/// An enum for the state of the integration framework, or an integrated application.
	/// </summary>
	public enum IntegrationState
	{
		EntityUpdated = 1,
		EntityLastUpdated = 2,
		EntityUpdating = 3,
		UpdateAvailable = 4,
		Resolutions = 5,
		EntityNotLinked = 6,
		Checking = 7,
		/// <summary>
		/// No member is numbered 8. A cast from 8 compiles but matches no named value.
		/// </summary>
		IntegrationDisabled = 9,
		SynchronizationDisabled = 10,
		EntityDeleted = 11,
		IntegrationIdle = 12,
		LicenceInvalid = 13,
		Readonly = 14
	}
}
