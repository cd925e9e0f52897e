namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// What the synchronisation prompt (ChangesAvailable) offers. The service managers name the
	/// same four cases Standard, Uninstalled, ServiceFailure and NoData.
	/// </summary>
	public enum ChangesAvailableMode
	{
		/// <summary>New data is there to apply.</summary>
		Changes,
		/// <summary>The service is not installed.</summary>
		ServiceUnavailable,
		/// <summary>The service failed to answer.</summary>
		ServiceError,
		/// <summary>The linked client is no longer there.</summary>
		ClientDeleted,
		Standard = Changes,
		Uninstalled = ServiceUnavailable,
		ServiceFailure = ServiceError,
		NoData = ClientDeleted
	}
}
